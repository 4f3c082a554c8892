// Stand-in for Unity's UnityEngine.Transform (engine not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> Children = new List<Transform>();
        internal Vector3 LocalPosition;
        internal Quaternion LocalRotation = Quaternion.identity;
        internal Vector3 LocalScale = Vector3.one;
        private Transform _parent;

        protected internal Transform()
        {
        }

        // ==== Local values

        public Vector3 localPosition
        {
            get { return LocalPosition; }
            set { LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return LocalRotation; }
            set { LocalRotation = value.normalized; }
        }

        public Vector3 localScale
        {
            get { return LocalScale; }
            set { LocalScale = value; }
        }

        /// <summary>
        /// Get-only here, whereas Unity's localEulerAngles can also be set.
        /// </summary>
        public Vector3 localEulerAngles
        {
            get { return LocalRotation.eulerAngles; }
        }

        // ==== World values

        public Vector3 position
        {
            get { return _parent == null ? LocalPosition : _parent.TransformPoint(LocalPosition); }
            set { LocalPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? LocalRotation : _parent.rotation * LocalRotation; }
            set { LocalRotation = (_parent == null ? value : Quaternion.Inverse(_parent.rotation) * value).normalized; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale => _parent == null ? LocalScale : Vector3.Scale(_parent.lossyScale, LocalScale);

        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 local = LocalPosition + LocalRotation * Vector3.Scale(LocalScale, point);
            return _parent == null ? local : _parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 inParent = _parent == null ? point : _parent.InverseTransformPoint(point);
            Vector3 unrotated = Quaternion.Inverse(LocalRotation) * (inParent - LocalPosition);
            return new Vector3(Divide(unrotated.x, LocalScale.x), Divide(unrotated.y, LocalScale.y), Divide(unrotated.z, LocalScale.z));
        }

        private static float Divide(float a, float b) => b == 0f ? 0f : a / b;

        // ==== Hierarchy

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t._parent != null) t = t._parent;
                return t;
            }
        }

        public int childCount => Children.Count;

        public Transform GetChild(int index) => Children[index];

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, _parent)) return;
            if (parent != null && parent.IsChildOf(this))
            {
                Debug.LogError("Cannot parent a Transform to itself or one of its children.");
                return;
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            if (_parent != null)
            {
                Owner.SceneHandle = root.Owner.SceneHandle;
                _parent.Children.Remove(this);
            }
            _parent = parent;
            if (parent != null) parent.Children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = parent == null ? Vector3.one : parent.lossyScale;
                LocalScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
            Owner.IsPrefab = false; // only a root marks a prefab asset; a child is what its root is
            Engine.Sync(Owner);
        }

        internal bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t._parent)
                if (ReferenceEquals(t, parent)) return true;
            return false;
        }

        /// <summary>
        /// Matches only a direct child's exact name; Unity's Find also accepts a path of names
        /// separated by '/'.
        /// </summary>
        public Transform Find(string n)
        {
            foreach (Transform child in Children)
                if (child.Owner.ObjectName == n) return child;
            return null;
        }

        /// <summary>
        /// A root Transform gives 0 here, whereas Unity gives a root's index among the root objects
        /// of its scene.
        /// </summary>
        public int GetSiblingIndex() => _parent == null ? 0 : _parent.Children.IndexOf(this);

        internal void AttachRaw(Transform parent)
        {
            _parent = parent;
            parent?.Children.Add(this);
        }

        internal void DetachRaw()
        {
            _parent?.Children.Remove(this);
            _parent = null;
        }

        internal void TakeOver(Transform old)
        {
            LocalPosition = old.LocalPosition;
            LocalRotation = old.LocalRotation;
            LocalScale = old.LocalScale;
            _parent = old._parent;
            if (_parent != null) _parent.Children[_parent.Children.IndexOf(old)] = this;
            Children.AddRange(old.Children);
            foreach (Transform child in Children) child._parent = this;
            old.Children.Clear();
            old._parent = null;
        }
    }
}
