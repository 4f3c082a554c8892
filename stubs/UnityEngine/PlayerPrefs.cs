// Stand-in for Unity's UnityEngine.PlayerPrefs: kept in memory, optionally saved to a JSON file.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Key/value preferences. FilePath (stub-only) names a file: setting it loads the file, Save writes it.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        private static string _filePath;

        public static string FilePath
        {
            get { return _filePath; }
            set
            {
                // A non-null path first drops every value held in memory, even when the file does
                // not exist, so keys set before choosing a file are lost.
                _filePath = value;
                if (value != null) Load(value);
            }
        }

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => _values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue) => _values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => _values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        public static void SetInt(string key, int value) => _values[key] = value;
        public static void SetFloat(string key, float value) => _values[key] = value;
        public static void SetString(string key, string value) => _values[key] = value ?? "";

        public static bool HasKey(string key) => _values.ContainsKey(key);
        public static void DeleteAll() => _values.Clear();

        public static void Save()
        {
            // With no FilePath, Save writes nothing; Unity's Save always writes to platform
            // storage, and Unity also saves on quit.
            if (_filePath == null) return;
            Dictionary<string, Dictionary<string, object>> data = new Dictionary<string, Dictionary<string, object>>
            {
                ["int"] = new Dictionary<string, object>(),
                ["float"] = new Dictionary<string, object>(),
                ["string"] = new Dictionary<string, object>()
            };
            foreach (KeyValuePair<string, object> pair in _values)
                data[pair.Value is int ? "int" : pair.Value is float ? "float" : "string"][pair.Key] = pair.Value;
            string folder = Path.GetDirectoryName(Path.GetFullPath(_filePath));
            if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
            File.WriteAllText(_filePath, JsonSerializer.Serialize(data, new JsonSerializerOptions { WriteIndented = true }));
        }

        private static void Load(string path)
        {
            _values.Clear();
            if (!File.Exists(path)) return;
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
            {
                JsonElement root = doc.RootElement;
                if (root.TryGetProperty("int", out JsonElement ints))
                    foreach (JsonProperty p in ints.EnumerateObject()) _values[p.Name] = p.Value.GetInt32();
                if (root.TryGetProperty("float", out JsonElement floats))
                    foreach (JsonProperty p in floats.EnumerateObject()) _values[p.Name] = p.Value.GetSingle();
                if (root.TryGetProperty("string", out JsonElement strings))
                    foreach (JsonProperty p in strings.EnumerateObject()) _values[p.Name] = p.Value.GetString();
            }
        }
    }
}
