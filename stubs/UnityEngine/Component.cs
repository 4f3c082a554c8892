// Stand-in for Unity's UnityEngine.Component (engine not available here).
using System;
using System.Collections.Generic;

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

        public string tag
        {
            get { return Owner.tag; }
            set { Owner.tag = value; }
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
        public Component GetComponent(string type) => Owner.GetComponent(type);
        public bool TryGetComponent<T>(out T component) => Owner.TryGetComponent(out component);
        public T[] GetComponents<T>() => Owner.GetComponents<T>();
        public void GetComponents<T>(List<T> results) => Owner.GetComponents(results);
        public Component[] GetComponents(Type type) => Owner.GetComponents(type);
        public T GetComponentInChildren<T>() => Owner.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => Owner.GetComponentInChildren<T>(includeInactive);
        public Component GetComponentInChildren(Type type) => Owner.GetComponentInChildren(type);
        public T[] GetComponentsInChildren<T>() => Owner.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Owner.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => Owner.GetComponentInParent<T>();
        public T[] GetComponentsInParent<T>() => Owner.GetComponentsInParent<T>();
        public T[] GetComponentsInParent<T>(bool includeInactive) => Owner.GetComponentsInParent<T>(includeInactive);

        public void SendMessage(string methodName) => Owner.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => Owner.SendMessage(methodName, value);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => Owner.SendMessage(methodName, value, options);
        public void SendMessage(string methodName, SendMessageOptions options) => Owner.SendMessage(methodName, options);
        public void BroadcastMessage(string methodName) => Owner.BroadcastMessage(methodName);
        public void BroadcastMessage(string methodName, object parameter) => Owner.BroadcastMessage(methodName, parameter);
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) => Owner.BroadcastMessage(methodName, parameter, options);
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
