// Stand-in for Unity's project settings: reads ProjectSettings/*.asset (Unity YAML) found above the working folder.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>Product name, version, identifier, tags and layers from the ProjectSettings folder.</summary>
    internal static class ProjectSettings
    {
        private static readonly string[] BuiltInTags = { "Untagged", "Respawn", "Finish", "EditorOnly", "MainCamera", "Player", "GameController" };
        private static readonly string[] BuiltInLayers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        private static bool _loaded;
        private static string _productName = "";
        private static string _version = "";
        private static string _identifier = "";
        private static readonly List<string> _tags = new List<string>();
        private static readonly string[] _layers = new string[32];

        internal static string ProductName { get { Load(); return _productName; } }
        internal static string Version { get { Load(); return _version; } }
        internal static string Identifier { get { Load(); return _identifier; } }

        internal static bool IsTag(string tag)
        {
            Load();
            return Array.IndexOf(BuiltInTags, tag) >= 0 || _tags.Contains(tag);
        }

        internal static int NameToLayer(string layerName)
        {
            Load();
            if (string.IsNullOrEmpty(layerName)) return -1;
            return Array.IndexOf(_layers, layerName);
        }

        private static void Load()
        {
            if (_loaded) return;
            _loaded = true;
            for (int i = 0; i < BuiltInLayers.Length; i++) _layers[i] = BuiltInLayers[i];
            string folder = FindFolder();
            if (folder == null) return;
            string settings = Path.Combine(folder, "ProjectSettings.asset");
            if (File.Exists(settings)) ReadPlayerSettings(File.ReadAllLines(settings));
            string tagManager = Path.Combine(folder, "TagManager.asset");
            if (File.Exists(tagManager)) ReadTagManager(File.ReadAllLines(tagManager));
        }

        /// <summary>
        /// A Unity player has these settings built in; here they come from the first
        /// ProjectSettings folder holding either asset, searched upward from the working folder and
        /// then from the app folder, and with none found the name, version and identifier stay
        /// empty and only the built-in tags and layers exist.
        /// </summary>
        private static string FindFolder()
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    string candidate = Path.Combine(dir.FullName, "ProjectSettings");
                    if (File.Exists(Path.Combine(candidate, "ProjectSettings.asset")) || File.Exists(Path.Combine(candidate, "TagManager.asset")))
                        return candidate;
                }
            }
            return null;
        }

        private static void ReadPlayerSettings(string[] lines)
        {
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                if (Value(line, "productName", out string product)) _productName = product;
                else if (Value(line, "bundleVersion", out string version)) _version = version;
                else if (Value(line, "applicationIdentifier", out string direct))
                {
                    if (direct.Length > 0)
                    {
                        _identifier = direct;
                        continue;
                    }
                    int indent = Indent(lines[i]);
                    for (int j = i + 1; j < lines.Length && Indent(lines[j]) > indent; j++)
                    {
                        string entry = lines[j].Trim();
                        // Among per-platform identifiers the Android entry wins wherever it
                        // appears, else the first entry listed is kept, whatever platform runs;
                        // Unity's Application.identifier reports the running platform's entry.
                        if (Value(entry, "Android", out string android)) _identifier = android;
                        else if (_identifier.Length == 0 && entry.Contains(":")) _identifier = entry.Substring(entry.IndexOf(':') + 1).Trim();
                    }
                }
            }
        }

        private static void ReadTagManager(string[] lines)
        {
            string section = null;
            int layer = 0;
            foreach (string raw in lines)
            {
                string line = raw.Trim();
                if (line == "tags:" || line == "tags: []")
                {
                    section = "tags";
                    continue;
                }
                if (line == "layers:")
                {
                    section = "layers";
                    layer = 0;
                    continue;
                }
                if (line.StartsWith("-") && section != null)
                {
                    string name = line.Substring(1).Trim();
                    if (section == "tags" && name.Length > 0) _tags.Add(name);
                    else if (section == "layers" && layer < 32) _layers[layer++] = name;
                }
                else if (line.Length > 0)
                {
                    section = null;
                }
            }
        }

        private static int Indent(string line) => line.Length - line.TrimStart().Length;

        private static bool Value(string line, string key, out string value)
        {
            value = null;
            if (!line.StartsWith(key + ":")) return false;
            value = line.Substring(key.Length + 1).Trim().Trim('"', '\'');
            return true;
        }
    }
}
