// Stand-in for Unity's UnityEngine.SceneManagement: scenes are names; the host builds their objects on sceneLoaded.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        private readonly int _handle;

        internal Scene(int handle)
        {
            _handle = handle;
        }

        public string name => SceneManager.NameOf(_handle);
    }

    /// <summary>
    /// LoadScene destroys (Single) every object not kept by DontDestroyOnLoad and not a prefab, makes a Single
    /// scene active and raises sceneLoaded, during which new GameObjects belong to the loading scene. Called
    /// inside a frame it happens at the end of that frame (Unity defers it too); from the host, at once.
    /// Engine.Reset drops every scene and every sceneLoaded handler.
    /// </summary>
    public static class SceneManager
    {
        internal const int DontDestroyOnLoadHandle = 1;

        private static readonly Dictionary<int, string> _scenes = new Dictionary<int, string>();
        private static readonly List<(string name, LoadSceneMode mode)> _pending = new List<(string, LoadSceneMode)>();
        private static int _nextHandle;
        private static int _active;
        private static int _building;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        static SceneManager()
        {
            Clear();
        }

        /// <summary>The scene a new GameObject belongs to: the loading one during sceneLoaded, else the active one.</summary>
        internal static int CurrentBuildHandle => _building != 0 ? _building : _active;

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (Engine.InFrame) _pending.Add((sceneName, mode));
            else Load(sceneName, mode);
        }

        internal static string NameOf(int handle) => _scenes.TryGetValue(handle, out string name) ? name : null;

        internal static void RunPending()
        {
            for (int guard = 0; guard < 100 && _pending.Count > 0; guard++)
            {
                (string name, LoadSceneMode mode) = _pending[0];
                _pending.RemoveAt(0);
                Load(name, mode);
            }
        }

        private static void Load(string sceneName, LoadSceneMode mode)
        {
            Engine.EnsureContext();
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in new List<GameObject>(Engine.LiveGameObjects()))
                    if (!go.IsDestroyed && go.transform.parent == null && go.SceneHandle != DontDestroyOnLoadHandle) Engine.DestroyNow(go);
                _scenes.Clear();
                _scenes[DontDestroyOnLoadHandle] = "DontDestroyOnLoad";
            }
            int created = _nextHandle++;
            _scenes[created] = sceneName;
            if (mode == LoadSceneMode.Single) _active = created;
            Scene scene = new Scene(created);
            int previousBuilding = _building;
            _building = created;
            try
            {
                UnityAction<Scene, LoadSceneMode> handlers = sceneLoaded;
                if (handlers == null) return;
                foreach (UnityAction<Scene, LoadSceneMode> handler in handlers.GetInvocationList())
                    Engine.Guard(() => handler(scene, mode));
            }
            finally
            {
                _building = previousBuilding;
            }
        }

        internal static void Clear()
        {
            sceneLoaded = null;
            _scenes.Clear();
            _pending.Clear();
            _scenes[DontDestroyOnLoadHandle] = "DontDestroyOnLoad";
            _nextHandle = DontDestroyOnLoadHandle + 1;
            _active = _nextHandle++;
            _scenes[_active] = "Untitled";
            _building = 0;
        }
    }
}
