// Stand-in for the Unity player loop: the host drives frames through this class (stub-only API).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The frame loop and object registry. The host calls Step/Tick; Reset clears everything between tests.
    /// </summary>
    public static class Engine
    {
        public static event Action<float> FixedStepped;
        public static event Action Updated;
        public static event Action Resetting;

        private static readonly List<GameObject> _gameObjects = new List<GameObject>();
        private static readonly List<Component> _components = new List<Component>();
        private static readonly List<Object> _pendingDestroys = new List<Object>();
        private static readonly List<InvokeEntry> _invokes = new List<InvokeEntry>();
        private static readonly Dictionary<(Type, string), MethodInfo> _parameterless = new Dictionary<(Type, string), MethodInfo>();
        private static readonly FrameSynchronizationContext _context = new FrameSynchronizationContext();

        internal static bool InFrame;

        static Engine()
        {
            SynchronizationContext.SetSynchronizationContext(_context);
        }

        // ==== Host API

        public static void Step(float dt = 1f / 60f)
        {
            EnsureContext();
            InFrame = true;
            try
            {
                Input.BeginFrame();
                Time.unscaledDeltaTime = dt;
                Time.unscaledTime += dt;
                Time.deltaTime = Math.Min(dt, Time.MaximumDeltaTime) * Time.timeScale;
                Time.time += Time.deltaTime;
                Time.frameCount++;

                RunStarts();
                RunFixedSteps();
                Broadcast("Update");
                RunInvokes();
                Coroutines.RunFrame();
                Guard(() => Updated?.Invoke());
                Broadcast("LateUpdate");
                Coroutines.RunEndOfFrame();
                // Pending Destroy calls run only after the end-of-frame coroutines, so those
                // coroutines still see objects destroyed earlier in the same frame. Unity finishes
                // such destruction before rendering, and rendering comes ahead of
                // WaitForEndOfFrame.
                RunDestroys();
                SceneManager.RunPending();
            }
            finally
            {
                InFrame = false;
            }
            _context.RunPosted();
        }

        public static void Tick(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds * 60f - 0.001f));
            for (int i = 0; i < frames; i++)
                Step(1f / 60f);
        }

        public static void Reset()
        {
            EnsureContext();
            for (int pass = 0; pass < 10 && _gameObjects.Count > 0; pass++)
            {
                foreach (GameObject go in _gameObjects.ToArray())
                    if (!go.IsDestroyed && go.transform.parent == null) DestroyNow(go);
            }
            foreach (GameObject go in _gameObjects) go.IsDestroyed = true;
            foreach (Component c in _components) c.IsDestroyed = true;
            _gameObjects.Clear();
            _components.Clear();
            _pendingDestroys.Clear();
            _invokes.Clear();
            Coroutines.Clear();
            _context.Clear();
            Guard(() => Resetting?.Invoke());
            Time.Clear();
            Input.Clear();
            Screen.Clear();
            SceneManager.Clear();
            PlayerPrefs.FilePath = null;
            PlayerPrefs.DeleteAll();
            Debug.ErrorCount = 0;
        }

        public static GameObject MakePrefab(GameObject go)
        {
            go.transform.DetachRaw();
            go.IsPrefab = true;
            Sync(go);
            return go;
        }

        /// <summary>Installs the engine's SynchronizationContext on the calling thread.</summary>
        internal static void EnsureContext()
        {
            if (SynchronizationContext.Current != _context) SynchronizationContext.SetSynchronizationContext(_context);
        }

        // ==== Registry

        internal static void Register(GameObject go)
        {
            EnsureContext();
            _gameObjects.Add(go);
        }

        internal static void Register(Component c)
        {
            _components.Add(c);
        }

        internal static IEnumerable<GameObject> LiveGameObjects()
        {
            foreach (GameObject go in _gameObjects.ToArray())
                if (go.IsLive) yield return go;
        }

        /// <summary>Live objects of a type on active GameObjects (prefabs excluded), in creation order.</summary>
        internal static IEnumerable<Object> FindLive(Type type)
        {
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                foreach (GameObject go in LiveGameObjects())
                    if (go.activeInHierarchy) yield return go;
                if (type == typeof(GameObject)) yield break;
            }
            foreach (Component c in _components.ToArray())
                if (!c.IsDestroyed && type.IsInstanceOfType(c) && c.Owner.activeInHierarchy) yield return c;
        }

        internal static IEnumerable<GameObject> Hierarchy(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.Children.ToArray())
                foreach (GameObject go in Hierarchy(child.Owner))
                    yield return go;
        }

        // ==== Components and activation

        internal static Component AddComponent(GameObject go, Type type, bool sync)
        {
            if (go.IsDestroyed)
            {
                Debug.LogError("Cannot add a component to a destroyed GameObject.");
                return null;
            }
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + type);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(go.transform)) return go.transform;
                Transform replacement = (Transform)Activator.CreateInstance(type, true);
                Transform old = go.transform;
                replacement.Owner = go;
                replacement.TakeOver(old);
                go.ReplaceTransform(replacement);
                old.IsDestroyed = true;
                _components.Remove(old);
                _components.Add(replacement);
                return replacement;
            }
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                Type required = require.m_Type0;
                if (required != null && !required.IsAbstract && go.GetComponent(required) == null)
                    AddComponent(go, required, sync);
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            component.Owner = go;
            go.Components.Add(component);
            _components.Add(component);
            if (sync) SyncComponent(component);
            return component;
        }

        /// <summary>Brings every component under go to the state its activation asks for.</summary>
        internal static void Sync(GameObject go)
        {
            foreach (GameObject member in Hierarchy(go))
            {
                if (member.IsDestroyed) continue;
                bool active = member.activeInHierarchy;
                foreach (Component c in member.Components.ToArray())
                {
                    // Deactivating the object stops its coroutines; disabling one behaviour does not.
                    if (!active && c is MonoBehaviour mb) Coroutines.StopAll(mb);
                    SyncComponent(c);
                }
            }
        }

        internal static void SyncComponent(Component c)
        {
            if (c.IsDestroyed) return;
            if (!c.Awoken && c.Owner.activeInHierarchy)
            {
                c.Awoken = true;
                Call(c, "Awake");
            }
            SendEnabled(c, !c.IsDestroyed && c.Awoken && c.Owner.activeInHierarchy && (!(c is Behaviour b) || b.Enabled));
        }

        /// <summary>Sends OnEnable or OnDisable if the component's enabled state changes.</summary>
        private static void SendEnabled(Component c, bool enabled)
        {
            if (c.EnableSent == enabled) return;
            c.EnableSent = enabled;
            Call(c, enabled ? "OnEnable" : "OnDisable");
        }

        // ==== Destroy

        internal static void ScheduleDestroy(Object target)
        {
            _pendingDestroys.Add(target);
        }

        private static void RunDestroys()
        {
            Object[] due = _pendingDestroys.ToArray();
            _pendingDestroys.Clear();
            foreach (Object o in due)
                if (!o.IsDestroyed) DestroyNow(o);
        }

        internal static void DestroyNow(Object target)
        {
            if (target.IsDestroyed) return;
            if (target is GameObject go)
            {
                List<GameObject> members = new List<GameObject>(Hierarchy(go));
                foreach (GameObject member in members)
                    foreach (Component c in member.Components.ToArray())
                        SendEnabled(c, false);
                foreach (GameObject member in members)
                    foreach (Component c in member.Components.ToArray())
                        if (c.Awoken && !c.IsDestroyed) Call(c, "OnDestroy");
                go.transform.DetachRaw();
                foreach (GameObject member in members)
                {
                    foreach (Component c in member.Components)
                        Forget(c);
                    member.IsDestroyed = true;
                    _gameObjects.Remove(member);
                }
            }
            else if (target is Transform t)
            {
                if (t.Owner != null && !t.Owner.IsDestroyed)
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (target is Component c)
            {
                SendEnabled(c, false);
                if (c.Awoken) Call(c, "OnDestroy");
                c.Owner?.Components.Remove(c);
                Forget(c);
            }
            else if (target is ScriptableObject so)
            {
                Call(so, "OnDisable");
                Call(so, "OnDestroy");
                so.IsDestroyed = true;
            }
            else
            {
                target.IsDestroyed = true;
            }
        }

        private static void Forget(Component c)
        {
            c.IsDestroyed = true;
            _components.Remove(c);
            if (c is MonoBehaviour mb)
            {
                Coroutines.StopAll(mb);
                CancelInvokes(mb);
            }
        }

        // ==== Frame phases

        // Sync keeps EnableSent true exactly while the component is enabled on an active object.
        private static bool Runs(Component c) => !c.IsDestroyed && c.EnableSent;

        private static void RunStarts()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                bool any = false;
                foreach (Component c in _components.ToArray())
                {
                    if (c.Started || !Runs(c)) continue;
                    c.Started = true;
                    any = true;
                    Call(c, "Start");
                }
                if (!any) break;
            }
        }

        private static void RunFixedSteps()
        {
            float frameDelta = Time.deltaTime;
            Time.FixedAccumulator += frameDelta;
            while (Time.FixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                Time.FixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                try
                {
                    Broadcast("FixedUpdate");
                    float step = Time.fixedDeltaTime;
                    Guard(() => FixedStepped?.Invoke(step));
                }
                finally
                {
                    Time.deltaTime = frameDelta;
                }
            }
        }

        private static void Broadcast(string method)
        {
            foreach (Component c in _components.ToArray())
                if (c.Started && Runs(c)) Call(c, method);
        }

        // ==== Invoke

        private sealed class InvokeEntry
        {
            public MonoBehaviour Target;
            public string Method;
            public float Time;
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay)
        {
            _invokes.Add(new InvokeEntry { Target = target, Method = method, Time = Time.time + Math.Max(0f, delay) });
        }

        private static void CancelInvokes(MonoBehaviour target)
        {
            _invokes.RemoveAll(e => ReferenceEquals(e.Target, target));
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry entry in _invokes.ToArray())
            {
                // Remove is false for an entry cancelled earlier in this pass.
                if (entry.Time > Time.time || !_invokes.Remove(entry) || entry.Target.IsDestroyed) continue;
                MethodInfo m = Parameterless(entry.Target.GetType(), entry.Method);
                if (m == null)
                    Debug.LogError("Trying to Invoke method: " + entry.Target.GetType().Name + "." + entry.Method + " couldn't be called.");
                else
                    Invoke(entry.Target, m, null);
            }
        }

        // ==== Reflection calls

        /// <summary>
        /// Finds a method by name from the most derived type up (private allowed); first match wins. With
        /// takesArgument a one-parameter method the argument fits matches too (null fits a reference type).
        /// </summary>
        private static MethodInfo FindMethod(Type type, string name, object argument, bool takesArgument)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                MethodInfo zero = null;
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 && zero == null) zero = m;
                    if (ps.Length != 1 || !takesArgument) continue;
                    if (argument != null && ps[0].ParameterType.IsInstanceOfType(argument)) return m;
                    if (argument == null && zero == null && !ps[0].ParameterType.IsValueType) zero = m;
                }
                if (zero != null) return zero;
            }
            return null;
        }

        /// <summary>The parameterless method a lifecycle message or Invoke calls (cached).</summary>
        private static MethodInfo Parameterless(Type type, string name)
        {
            if (!_parameterless.TryGetValue((type, name), out MethodInfo m))
                _parameterless[(type, name)] = m = FindMethod(type, name, null, false);
            return m;
        }

        /// <summary>Sends a lifecycle message; a MonoBehaviour's message that returns an IEnumerator runs as a coroutine.</summary>
        internal static void Call(Object target, string name)
        {
            MethodInfo m = Parameterless(target.GetType(), name);
            if (m == null) return;
            object result = Invoke(target, m, null);
            // Any message that returns an IEnumerator is started as a coroutine here, Update
            // included. Unity accepts coroutine messages only for some of them, such as Start, and
            // reports an error for an Update that is a coroutine.
            if (result is IEnumerator routine && target is MonoBehaviour mb && !mb.IsDestroyed)
                Coroutines.Start(mb, routine);
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        internal static bool SendMessageTo(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (Component c in go.Components.ToArray())
            {
                if (c.IsDestroyed || !(c is MonoBehaviour)) continue;
                MethodInfo m = FindMethod(c.GetType(), name, value, true);
                if (m == null) continue;
                received = true;
                object[] args = m.GetParameters().Length == 1 ? new[] { value } : null;
                Invoke(c, m, args);
            }
            return received;
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // ==== SynchronizationContext

        private sealed class FrameSynchronizationContext : SynchronizationContext
        {
            private readonly Queue<(SendOrPostCallback callback, object state)> _queue = new Queue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state)
            {
                lock (_queue) _queue.Enqueue((d, state));
            }

            public override SynchronizationContext CreateCopy() => this;

            internal void RunPosted()
            {
                int count;
                lock (_queue) count = _queue.Count;
                for (int i = 0; i < count; i++)
                {
                    (SendOrPostCallback callback, object state) item;
                    lock (_queue) item = _queue.Dequeue();
                    Guard(() => item.callback(item.state));
                }
            }

            internal void Clear()
            {
                lock (_queue) _queue.Clear();
            }
        }
    }
}
