// Stand-in for Unity's UnityEngine.Object (engine not available here).
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object. Compares equal to null once destroyed, as in Unity.
    /// </summary>
    public class Object
    {
        private static int _nextId;

        internal readonly int InstanceId = ++_nextId;
        internal bool IsDestroyed;
        internal string ObjectName = "";

        public string name
        {
            get { return GetObjectName(); }
            set { SetObjectName(value); }
        }

        internal virtual string GetObjectName() => ObjectName;

        internal virtual void SetObjectName(string value)
        {
            ObjectName = value ?? "";
        }

        // ==== Destroy

        /// <summary>Destroys the object at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.IsDestroyed) return;
            Engine.ScheduleDestroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.IsDestroyed) return;
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.SceneHandle = SceneManager.DontDestroyOnLoadHandle;
        }

        // ==== Instantiate

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, false);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, false);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, worldPositionStays);
        }

        // ==== Find

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Object o in Engine.FindLive(typeof(T)))
                return (T)o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (Object o in Engine.FindLive(typeof(T)))
                found.Add((T)o);
            return found.ToArray();
        }

        // ==== Null semantics

        private static bool IsAlive(Object o) => !ReferenceEquals(o, null) && !o.IsDestroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = ReferenceEquals(x, null);
            bool yNull = ReferenceEquals(y, null);
            if (xNull && yNull) return true;
            if (yNull) return !IsAlive(x);
            if (xNull) return !IsAlive(y);
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object exists) => IsAlive(exists);

        public override bool Equals(object other)
        {
            if (other is Object o) return this == o;
            return other == null && IsDestroyed;
        }

        public override int GetHashCode() => InstanceId;

        public override string ToString() => IsDestroyed ? "null" : $"{name} ({GetType().FullName})";
    }
}
