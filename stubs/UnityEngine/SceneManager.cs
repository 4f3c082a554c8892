// Stand-in for Unity's UnityEngine.SceneManagement: scenes are names; the host builds their objects on sceneLoaded.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    /// <summary>A loaded scene, identified by its handle.</summary>
    public struct Scene : IEquatable<Scene>
    {
        private readonly int _handle;

        internal Scene(int handle)
        {
            _handle = handle;
        }

        internal int handle => _handle;
        public string name => SceneManager.NameOf(_handle);
        public bool isLoaded => SceneManager.IsLoaded(_handle);
        public int buildIndex => -1;
        public int rootCount => GetRootGameObjects().Length;

        public bool IsValid() => _handle != 0 && SceneManager.NameOf(_handle) != null;

        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in Engine.LiveGameObjects())
                if (go.transform.parent == null && go.SceneHandle == _handle) roots.Add(go);
            return roots.ToArray();
        }

        public static bool operator ==(Scene a, Scene b) => a._handle == b._handle;
        public static bool operator !=(Scene a, Scene b) => a._handle != b._handle;
        public bool Equals(Scene other) => _handle == other._handle;
        public override bool Equals(object obj) => obj is Scene s && Equals(s);
        public override int GetHashCode() => _handle;
    }

    /// <summary>
    /// LoadScene destroys (Single) every object not kept by DontDestroyOnLoad and not a prefab, makes the scene
    /// active and raises sceneLoaded, during which new GameObjects belong to the loading scene. Called from
    /// inside a frame it happens at the end of that frame (as Unity defers it); from the host, at once.
    /// </summary>
    public static class SceneManager
    {
        internal const int DontDestroyOnLoadHandle = 1;
        private const int FirstHandle = 2;

        private static readonly Dictionary<int, string> _scenes = new Dictionary<int, string>();
        private static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> _pending = new List<(string, LoadSceneMode, AsyncOperation)>();
        private static int _nextHandle;
        private static int _active;
        private static int _building;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        static SceneManager()
        {
            Clear();
        }

        public static int sceneCount => _scenes.Count - 1;

        internal static int CurrentBuildHandle => _building != 0 ? _building : _active;

        public static Scene GetActiveScene() => new Scene(_active);

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.IsValid() || scene.handle == DontDestroyOnLoadHandle) return false;
            Scene previous = GetActiveScene();
            _active = scene.handle;
            if (previous != scene) Engine.Guard(() => activeSceneChanged?.Invoke(previous, scene));
            return true;
        }

        public static Scene GetSceneByName(string name)
        {
            foreach (KeyValuePair<int, string> pair in _scenes)
                if (pair.Key != DontDestroyOnLoadHandle && pair.Value == name) return new Scene(pair.Key);
            return new Scene(0);
        }

        public static Scene GetSceneAt(int index)
        {
            int i = 0;
            foreach (KeyValuePair<int, string> pair in _scenes)
            {
                if (pair.Key == DontDestroyOnLoadHandle) continue;
                if (i++ == index) return new Scene(pair.Key);
            }
            throw new ArgumentException("Index out of range");
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (Engine.InFrame) _pending.Add((sceneName, mode, null));
            else Load(sceneName, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            _pending.Add((sceneName, mode, op));
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            return UnloadSceneAsync(GetSceneByName(sceneName));
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (!scene.IsValid()) return null;
            Unload(scene.handle);
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }

        internal static string NameOf(int handle) => _scenes.TryGetValue(handle, out string name) ? name : null;
        internal static bool IsLoaded(int handle) => _scenes.ContainsKey(handle);

        internal static void RunPending()
        {
            for (int guard = 0; guard < 100 && _pending.Count > 0; guard++)
            {
                int index = _pending.FindIndex(p => p.op == null || p.op.allowSceneActivation);
                if (index < 0) return;
                (string name, LoadSceneMode mode, AsyncOperation op) = _pending[index];
                _pending.RemoveAt(index);
                Load(name, mode);
                op?.Complete();
            }
        }

        private static void Load(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (int handle in new List<int>(_scenes.Keys))
                    if (handle != DontDestroyOnLoadHandle) Unload(handle);
            }
            int created = _nextHandle++;
            _scenes[created] = sceneName;
            Scene scene = new Scene(created);
            if (mode == LoadSceneMode.Single)
            {
                Time.LevelLoadTime = Time.time;
                SetActiveScene(scene);
            }
            int previousBuilding = _building;
            _building = created;
            try
            {
                UnityAction<Scene, LoadSceneMode> handlers = sceneLoaded;
                if (handlers != null)
                {
                    foreach (UnityAction<Scene, LoadSceneMode> handler in handlers.GetInvocationList())
                        Engine.Guard(() => handler(scene, mode));
                }
            }
            finally
            {
                _building = previousBuilding;
            }
        }

        private static void Unload(int handle)
        {
            Scene scene = new Scene(handle);
            foreach (GameObject root in scene.GetRootGameObjects())
                Engine.DestroyNow(root);
            _scenes.Remove(handle);
            Engine.Guard(() => sceneUnloaded?.Invoke(scene));
            if (_active == handle) _active = 0;
        }

        internal static void Clear()
        {
            _scenes.Clear();
            _pending.Clear();
            _scenes[DontDestroyOnLoadHandle] = "DontDestroyOnLoad";
            _nextHandle = FirstHandle;
            _active = _nextHandle++;
            _scenes[_active] = "Untitled";
            _building = 0;
        }
    }
}

namespace UnityEngine
{
    /// <summary>Progress of an asynchronous scene operation; a coroutine may yield it.</summary>
    public class AsyncOperation : YieldInstruction
    {
        private Action<AsyncOperation> _completed;

        public bool isDone { get; private set; }
        public float progress => isDone ? 1f : 0.9f;
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone) value(this);
                else _completed += value;
            }
            remove { _completed -= value; }
        }

        internal void Complete()
        {
            isDone = true;
            Action<AsyncOperation> handlers = _completed;
            _completed = null;
            Engine.Guard(() => handlers?.Invoke(this));
        }
    }
}
