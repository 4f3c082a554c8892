// Stand-in for Unity's UnityEngine.Component (engine not available here).
using System;

namespace UnityEngine
{
    /// <summary>Something attached to a GameObject; forwards the GameObject's lookups.</summary>
    public class Component : Object
    {
        internal GameObject Owner;
        internal bool Awoken;
        internal bool EnableSent;
        internal bool Started;

        public GameObject gameObject => Owner;
        public Transform transform => Owner?.transform;

        /// <summary>
        /// This property is read-only in this stub. Unity's Component.tag can also be set, and
        /// setting it sets the GameObject's tag.
        /// </summary>
        public string tag
        {
            get { return Owner.tag; }
        }

        internal override string GetObjectName() => Owner != null ? Owner.name : ObjectName;

        internal override void SetObjectName(string value)
        {
            if (Owner != null) Owner.name = value;
            else ObjectName = value ?? "";
        }

        public bool CompareTag(string tag) => Owner.CompareTag(tag);

        public T GetComponent<T>() => Owner.GetComponent<T>();
        public Component GetComponent(Type type) => Owner.GetComponent(type);
        public T[] GetComponents<T>() => Owner.GetComponents<T>();
        public T GetComponentInChildren<T>() => Owner.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => Owner.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => Owner.GetComponentInParent<T>();
        public T[] GetComponentsInParent<T>() => Owner.GetComponentsInParent<T>();

        public void SendMessage(string methodName, object value) => Owner.SendMessage(methodName, value);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => Owner.SendMessage(methodName, value, options);
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
