// Stand-in for Unity's UnityEngine.JsonUtility: System.Text.Json over the fields Unity serializes.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    /// <summary>
    /// JSON of an object's serialized fields (public or [SerializeField], not static, readonly or
    /// [NonSerialized]); properties are not written. Engine object references are left out.
    /// </summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions Compact = MakeOptions(false);
        private static readonly JsonSerializerOptions Pretty = MakeOptions(true);

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            // Top-level primitives and arrays are serialized here like any System.Text.Json value,
            // though Unity's JsonUtility does not support passing them directly.
            return JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? Pretty : Compact);
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            return JsonSerializer.Deserialize(json, type, Compact);
        }

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                chain.Insert(0, t);
            HashSet<string> seen = new HashSet<string>();
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Cloner.IsSerializedField(f) || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                    if (seen.Add(f.Name)) yield return f;
                }
            }
        }

        private static JsonSerializerOptions MakeOptions(bool indented)
        {
            DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(UseSerializedFields);
            return new JsonSerializerOptions
            {
                WriteIndented = indented,
                TypeInfoResolver = resolver,
                NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals
            };
        }

        private static void UseSerializedFields(JsonTypeInfo info)
        {
            // Collection and dictionary types keep System.Text.Json's own handling, so a
            // dictionary reaching this point is written as a JSON object, which Unity's serializer
            // does not do.
            if (info.Kind != JsonTypeInfoKind.Object) return;
            info.Properties.Clear();
            foreach (FieldInfo field in SerializedFields(info.Type))
            {
                FieldInfo f = field;
                JsonPropertyInfo property = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                property.Get = obj => f.GetValue(obj);
                property.Set = (obj, value) => f.SetValue(obj, value);
                info.Properties.Add(property);
            }
            if (info.CreateObject == null && !info.Type.IsAbstract && !info.Type.IsInterface)
            {
                Type type = info.Type;
                info.CreateObject = () => Activator.CreateInstance(type, true);
            }
        }
    }
}
