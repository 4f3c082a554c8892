using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace GarnoNo
{
    /// <summary>
    /// Number formatting and the small extension methods shared by the game's scripts.
    /// </summary>
    public static class RubyExtensionMethods
    {
        private static readonly string[] abbreviations = { "", "K", "M", "B", "T" };

        /// <summary>
        /// Shortens a number with a K/M/B/T suffix and at most one decimal, cut rather than
        /// rounded: 1500 gives "1.5K", 2000000 gives "2M", 999 stays "999".
        /// </summary>
        public static string AbbrivateNum(double num)
        {
            int index = 0;
            double value = Math.Abs(num);
            while (value >= 1000 && index < abbreviations.Length - 1)
            {
                value /= 1000;
                index++;
            }
            value = index == 0 ? Math.Floor(value) : Math.Floor(value * 10) / 10;
            return (num < 0 ? "-" : "") + value.ToString("0.#", CultureInfo.InvariantCulture) + abbreviations[index];
        }

        // ================================================
        // Colours
        // ================================================

        public static Color ChangeAlpha(this Color color, float alpha)
        {
            color.a = alpha;
            return color;
        }

        /// <summary>
        /// Reads 0xRRGGBBAA.
        /// </summary>
        public static Color ToColor(this uint rgba)
        {
            return new Color(
                ((rgba >> 24) & 0xff) / 255f,
                ((rgba >> 16) & 0xff) / 255f,
                ((rgba >> 8) & 0xff) / 255f,
                (rgba & 0xff) / 255f);
        }

        /// <summary>
        /// Paints every vertex of the filter's own mesh instance in one colour.
        /// </summary>
        public static void ChangeMeshColor(this MeshFilter meshFilter, Color color)
        {
            Mesh mesh = meshFilter.mesh;
            Color[] colors = new Color[mesh.vertexCount];
            for (int i = 0; i < colors.Length; i++)
            {
                colors[i] = color;
            }
            mesh.colors = colors;
        }

        /// <summary>
        /// The colour of the first vertex, or white for a mesh without vertex colours.
        /// </summary>
        public static Color GetMeshColor(this MeshFilter meshFilter)
        {
            Color[] colors = meshFilter.mesh.colors;
            return colors != null && colors.Length > 0 ? colors[0] : Color.white;
        }

        // ================================================
        // Vectors
        // ================================================

        public static Vector2 xy(this Vector3 vector)
        {
            return new Vector2(vector.x, vector.y);
        }

        public static Vector3 xy0(this Vector2 vector)
        {
            return new Vector3(vector.x, vector.y, 0f);
        }

        // ================================================
        // Collections
        // ================================================

        /// <summary>
        /// Fisher-Yates shuffle in place.
        /// </summary>
        public static void Shuffle<T>(this IList<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                T temp = list[i];
                list[i] = list[j];
                list[j] = temp;
            }
        }

        public static T GetRandom<T>(this IList<T> list)
        {
            return list[UnityEngine.Random.Range(0, list.Count)];
        }

        // ================================================
        // Currency
        // ================================================

        /// <summary>
        /// The symbol of an ISO 4217 code from .NET's region data ("USD" gives "$"); an unknown
        /// code is returned as it is.
        /// </summary>
        public static string ToCurrencySymbol(this string isoCurrencyCode)
        {
            if (string.IsNullOrEmpty(isoCurrencyCode))
            {
                return isoCurrencyCode;
            }

            // Most codes begin with their home region ("US" for USD), whose symbol is the usual one.
            if (isoCurrencyCode.Length >= 2)
            {
                RegionInfo home = TryGetRegion(isoCurrencyCode.Substring(0, 2));
                if (home != null && string.Equals(home.ISOCurrencySymbol, isoCurrencyCode, StringComparison.OrdinalIgnoreCase))
                {
                    return home.CurrencySymbol;
                }
            }

            foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
            {
                RegionInfo region = TryGetRegion(culture.Name);
                if (region != null && string.Equals(region.ISOCurrencySymbol, isoCurrencyCode, StringComparison.OrdinalIgnoreCase))
                {
                    return region.CurrencySymbol;
                }
            }
            return isoCurrencyCode;
        }

        private static RegionInfo TryGetRegion(string name)
        {
            try
            {
                return new RegionInfo(name);
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        // ================================================
        // Editor
        // ================================================

        /// <summary>
        /// Records the edits made to each component of a prefab instance, so they persist.
        /// </summary>
        public static void RecordPrefabInstancePropertyModifications(this GameObject gameObject)
        {
            foreach (Component component in gameObject.GetComponents<Component>())
            {
                UnityEditor.PrefabUtility.RecordPrefabInstancePropertyModifications(component);
            }
        }
    }
}
