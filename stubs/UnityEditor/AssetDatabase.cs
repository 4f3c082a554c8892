// Stand-in for Unity's UnityEditor.AssetDatabase (editor not available here; the host registers assets).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace UnityEditor
{
    /// <summary>
    /// Assets by path, as the host registers them (a destroyed one is gone). A ".cs" path that
    /// nobody registered loads as a MonoScript of the loaded class named as the file.
    /// </summary>
    public static class AssetDatabase
    {
        private static readonly Dictionary<string, UnityEngine.Object> assets = new Dictionary<string, UnityEngine.Object>();
        private static readonly Dictionary<string, string> pathsByGuid = new Dictionary<string, string>();

        static AssetDatabase()
        {
            UnityEngine.Engine.Resetting += () =>
            {
                assets.Clear();
                pathsByGuid.Clear();
            };
        }

        /// <summary>
        /// Stub-only: makes obj the asset at path (a GameObject becomes a prefab asset).
        /// </summary>
        public static void Register(string path, UnityEngine.Object obj)
        {
            if (obj is UnityEngine.GameObject prefab)
                UnityEngine.Engine.MakePrefab(prefab);
            assets[path] = obj;
            pathsByGuid[Guid(path)] = path;
        }

        public static T LoadAssetAtPath<T>(string assetPath) where T : UnityEngine.Object
        {
            if (string.IsNullOrEmpty(assetPath))
                return null;
            if (assets.TryGetValue(assetPath, out UnityEngine.Object asset) && asset != null)
                return asset as T;
            if (typeof(T).IsAssignableFrom(typeof(MonoScript)) && assetPath.EndsWith(".cs", StringComparison.Ordinal))
            {
                Type scriptClass = FindClass(Path.GetFileNameWithoutExtension(assetPath));
                return scriptClass == null ? null : new MonoScript(scriptClass) as T;
            }
            return null;
        }

        /// <summary>
        /// GUIDs of the registered assets whose file name holds every word of the filter
        /// (case-insensitive); "t:Prefab" keeps GameObjects, "t:Name" assets of that type.
        /// </summary>
        public static string[] FindAssets(string filter)
        {
            string[] words = filter.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            return assets
                .Where(pair => pair.Value != null && words.All(word => Matches(pair.Key, pair.Value, word)))
                .Select(pair => Guid(pair.Key))
                .ToArray();
        }

        public static string GUIDToAssetPath(string guid)
        {
            return guid != null && pathsByGuid.TryGetValue(guid, out string path) ? path : string.Empty;
        }

        private static bool Matches(string path, UnityEngine.Object asset, string word)
        {
            if (word.StartsWith("t:", StringComparison.OrdinalIgnoreCase))
            {
                string typeName = word.Substring(2);
                if (typeName.Equals("Prefab", StringComparison.OrdinalIgnoreCase))
                    return asset is UnityEngine.GameObject;
                for (Type type = asset.GetType(); type != null; type = type.BaseType)
                {
                    if (type.Name.Equals(typeName, StringComparison.OrdinalIgnoreCase))
                        return true;
                }
                return false;
            }
            return Path.GetFileNameWithoutExtension(path).IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        // Unity's GUIDs are 32 hex digits; this one is derived from the path.
        private static string Guid(string path)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(path));
                return string.Concat(hash.Select(b => b.ToString("x2")));
            }
        }

        private static Type FindClass(string className)
        {
            Type found = null;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (System.Reflection.ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                foreach (Type type in types)
                {
                    if (type.Name != className || type.IsNested)
                        continue;
                    // A script's class is a MonoBehaviour or ScriptableObject: prefer an engine object.
                    if (typeof(UnityEngine.Object).IsAssignableFrom(type))
                        return type;
                    found = found ?? type;
                }
            }
            return found;
        }
    }
}
