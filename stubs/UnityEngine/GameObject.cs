// Stand-in for Unity's UnityEngine.GameObject (engine not available here).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool ActiveSelf = true;
        // Set on a root only: a prefab asset's (Engine.MakePrefab), a clone's while Instantiate builds it.
        internal bool IsPrefab;
        internal bool Building;
        internal int SceneHandle;
        private Transform _transform;
        private int _layer;
        private string _tag = "Untagged";

        public GameObject(string name)
        {
            ObjectName = name ?? "";
            SceneHandle = SceneManager.CurrentBuildHandle;
            _transform = new Transform();
            _transform.Owner = this;
            Components.Add(_transform);
            Engine.Register(this);
            Engine.Register(_transform);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type type in components)
                AddComponent(type);
        }

        public Transform transform => _transform;
        internal GameObject Root => _transform.root.Owner;

        public bool activeSelf => ActiveSelf;

        public bool activeInHierarchy => IsLive && ActiveInTree;

        /// <summary>In the scene: not destroyed, not in a prefab asset, not in a clone still being built.</summary>
        internal bool IsLive
        {
            get
            {
                GameObject root = Root;
                return !IsDestroyed && !root.IsPrefab && !root.Building;
            }
        }

        /// <summary>activeSelf here and on every parent; the component lookups test this, so they search prefab assets too.</summary>
        internal bool ActiveInTree => ActiveSelf && (_transform.parent == null || _transform.parent.Owner.ActiveInTree);

        public int layer
        {
            get { return _layer; }
            // Any int is stored here, while Unity rejects a layer outside 0 to 31 with an error.
            set { _layer = value; }
        }

        public string tag
        {
            get { return _tag; }
            // Any string is stored here, while Unity raises an error when the tag is not defined
            // in the project's tag list.
            set { _tag = value; }
        }

        public bool CompareTag(string tag)
        {
            if (!ProjectSettings.IsTag(tag)) Debug.LogError("Tag: " + tag + " is not defined.");
            return _tag == tag;
        }

        public void SetActive(bool value)
        {
            if (IsDestroyed || ActiveSelf == value) return;
            ActiveSelf = value;
            Engine.Sync(this);
        }

        internal void ReplaceTransform(Transform replacement)
        {
            Components[Components.IndexOf(_transform)] = replacement;
            _transform = replacement;
        }

        // ==== Components

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return Engine.AddComponent(this, componentType, true);
        }

        public T GetComponent<T>()
        {
            object found = GetComponent(typeof(T));
            return found == null ? default(T) : (T)found;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in Components)
                if (!c.IsDestroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>() => AllOf<T>(new[] { this });

        public T GetComponentInChildren<T>()
        {
            object found = GetComponentInChildren(typeof(T), false);
            return found == null ? default(T) : (T)found;
        }

        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);

        public Component GetComponentInChildren(Type type, bool includeInactive) => FirstOf(type, SelfAndChildren(includeInactive));

        public T[] GetComponentsInChildren<T>() => AllOf<T>(SelfAndChildren(false));

        public T GetComponentInParent<T>()
        {
            object found = FirstOf(typeof(T), SelfAndParents());
            return found == null ? default(T) : (T)found;
        }

        public T[] GetComponentsInParent<T>() => AllOf<T>(SelfAndParents());

        /// <summary>This object and those below it, depth first, skipping inactive ones unless asked.</summary>
        private IEnumerable<GameObject> SelfAndChildren(bool includeInactive)
        {
            foreach (GameObject go in Engine.Hierarchy(this))
                if (includeInactive || go.ActiveInTree) yield return go;
        }

        /// <summary>This object and those above it, nearest first, skipping inactive ones.</summary>
        private IEnumerable<GameObject> SelfAndParents()
        {
            for (Transform t = _transform; t != null; t = t.parent)
                if (t.Owner.ActiveInTree) yield return t.Owner;
        }

        private static Component FirstOf(Type type, IEnumerable<GameObject> objects)
        {
            foreach (GameObject go in objects)
            {
                Component found = go.GetComponent(type);
                if (found != null) return found;
            }
            return null;
        }

        private static T[] AllOf<T>(IEnumerable<GameObject> objects)
        {
            List<T> results = new List<T>();
            foreach (GameObject go in objects)
                foreach (Component c in go.Components)
                    if (!c.IsDestroyed && c is T t) results.Add(t);
            return results.ToArray();
        }

        // ==== Messages

        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            bool received = Engine.SendMessageTo(this, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // ==== Find

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            foreach (GameObject go in Engine.LiveGameObjects())
                if (go.ObjectName == name && go.activeInHierarchy) return go;
            return null;
        }

        internal void CopySettingsFrom(GameObject other)
        {
            ActiveSelf = other.ActiveSelf;
            _layer = other._layer;
            _tag = other._tag;
        }
    }
}
