// Stand-in for Unity's UnityEditor.AssetDatabase (editor not available here; the host registers assets).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEditor
{
    /// <summary>
    /// Assets by path, as the host registers them (a destroyed one is gone). A ".cs" path that
    /// nobody registered loads as a MonoScript of the loaded class named as the file.
    /// </summary>
    public static class AssetDatabase
    {
        private static readonly Dictionary<string, UnityEngine.Object> assets = new Dictionary<string, UnityEngine.Object>();

        static AssetDatabase()
        {
            UnityEngine.Engine.Resetting += () => assets.Clear();
        }

        /// <summary>
        /// Stub-only: makes obj the asset at path (a GameObject becomes a prefab asset).
        /// </summary>
        public static void Register(string path, UnityEngine.Object obj)
        {
            if (obj is UnityEngine.GameObject prefab)
                UnityEngine.Engine.MakePrefab(prefab);
            assets[path] = obj;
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
        /// GUIDs (here their paths) of the registered assets whose file name holds every word of the
        /// filter (case-insensitive); "t:Prefab" keeps GameObjects.
        /// </summary>
        public static string[] FindAssets(string filter)
        {
            string[] words = filter.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            return assets
                .Where(pair => pair.Value != null && words.All(word => Matches(pair.Key, pair.Value, word)))
                .Select(pair => pair.Key)
                .ToArray();
        }

        public static string GUIDToAssetPath(string guid)
        {
            return guid != null && assets.ContainsKey(guid) ? guid : string.Empty;
        }

        private static bool Matches(string path, UnityEngine.Object asset, string word)
        {
            if (word.Equals("t:Prefab", StringComparison.OrdinalIgnoreCase))
                return asset is UnityEngine.GameObject;
            return Path.GetFileNameWithoutExtension(path).IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private static Type FindClass(string className)
        {
            Type found = null;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (Type type in assembly.GetTypes())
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
