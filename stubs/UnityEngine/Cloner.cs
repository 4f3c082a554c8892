// Stand-in for Unity's Instantiate: copies objects the way Unity's serializer does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Clones a GameObject hierarchy. User scripts get their serialized fields
    /// (public or [SerializeField]) copied; engine components get all their state copied. References to
    /// objects inside the cloned hierarchy are pointed at the clones.
    /// </summary>
    internal sealed class Cloner
    {
        private static readonly Assembly EngineAssembly = typeof(Object).Assembly;
        private static readonly Dictionary<Type, bool> PlainTypes = new Dictionary<Type, bool>();
        private readonly Dictionary<object, object> _map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace)
        {
            if (ReferenceEquals(original, null) || original.IsDestroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            Cloner cloner = new Cloner();
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Only GameObjects and components can be cloned in this stub; Unity's Instantiate also
            // copies other Objects, such as ScriptableObjects.
            if (source == null) throw new ArgumentException("Cannot instantiate " + original.GetType().Name);

            GameObject clone = cloner.CloneHierarchy(source, null);
            clone.ObjectName = source.ObjectName + "(Clone)";
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(cloner._map))
                if (pair.Key is Component from) cloner.CopyFields(from, pair.Value);

            Transform t = clone.transform;
            Transform s = source.transform;
            if (parent != null)
            {
                t.AttachRaw(parent);
                if (worldSpace)
                {
                    t.position = s.position;
                    t.rotation = s.rotation;
                }
            }
            else
            {
                t.LocalPosition = s.position;
                t.LocalRotation = s.rotation;
            }
            clone.Building = false;
            Engine.Sync(clone);
            return (Object)cloner._map[original];
        }

        private GameObject CloneHierarchy(GameObject source, Transform parent)
        {
            GameObject clone = new GameObject(source.ObjectName);
            clone.Building = parent == null;
            clone.CopySettingsFrom(source);
            _map[source] = clone;
            Transform s = source.transform;
            if (s.GetType() != typeof(Transform)) Engine.AddComponent(clone, s.GetType(), false);
            Transform t = clone.transform;
            _map[s] = t;
            t.LocalPosition = s.LocalPosition;
            t.LocalRotation = s.LocalRotation;
            t.LocalScale = s.LocalScale;
            if (parent != null) t.AttachRaw(parent);
            foreach (Component c in source.Components)
            {
                if (c is Transform || c.IsDestroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Owner = clone;
                if (copy is Behaviour b) b.Enabled = ((Behaviour)c).Enabled;
                clone.Components.Add(copy);
                Engine.Register(copy);
                _map[c] = copy;
            }
            foreach (Transform child in s.Children)
                CloneHierarchy(child.Owner, t);
            return clone;
        }

        // ==== Field copying

        private void CopyFields(object from, object to)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object) && !IsBase(t); t = t.BaseType)
            {
                bool engine = t.Assembly == EngineAssembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (engine)
                    {
                        if (typeof(Delegate).IsAssignableFrom(f.FieldType) && f.GetValue(from) == null) continue;
                    }
                    else if (!IsSerializedField(f))
                    {
                        continue;
                    }
                    f.SetValue(to, CloneValue(f.GetValue(from)));
                }
            }
        }

        private static bool IsBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(Transform);
        }

        /// <summary>True for the fields Unity serializes: public or [SerializeField], writable, of a serializable type.</summary>
        internal static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
            return IsSerializableType(f.FieldType);
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsPointer) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableElement(t.GetGenericArguments()[0]);
            if (t.Assembly == EngineAssembly) return true;
            if (t.IsGenericTypeDefinition || t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract;
        }

        private static bool IsSerializableElement(Type t)
        {
            if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return false;
            return IsSerializableType(t);
        }

        private object CloneValue(object value)
        {
            if (value == null) return null;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || value is decimal) return value;
            if (value is Object o) return _map.TryGetValue(o, out object mapped) ? mapped : o;
            if (t.IsValueType)
            {
                // value is a fresh box (from GetValue): its fields are replaced by their clones in place.
                if (!IsPlain(t)) CopyFields(value, value);
                return value;
            }
            // Through _map, a plain serializable object that two fields share is copied once, and
            // both clones then share that copy. Unity serializes such objects by value, so its
            // clones get separate copies.
            if (_map.TryGetValue(value, out object done)) return done;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                _map[value] = copy;
                for (int i = 0; i < array.Length; i++) copy.SetValue(CloneValue(array.GetValue(i)), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                _map[value] = list;
                foreach (object item in (IList)value) list.Add(CloneValue(item));
                return list;
            }
            if (t.Assembly == EngineAssembly || t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = Activator.CreateInstance(t, true);
                _map[value] = copy;
                CopyFields(value, copy);
                return copy;
            }
            return value;
        }

        private static bool IsPlain(Type t)
        {
            lock (PlainTypes)
            {
                if (PlainTypes.TryGetValue(t, out bool plain)) return plain;
                PlainTypes[t] = true;
                plain = true;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    Type ft = f.FieldType;
                    if (ft.IsPrimitive || ft.IsEnum || ft.IsValueType && IsPlain(ft)) continue;
                    plain = false;
                    break;
                }
                PlainTypes[t] = plain;
                return plain;
            }
        }
    }
}
