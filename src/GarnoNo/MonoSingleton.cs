using System;
using System.Reflection;
using UnityEngine;

namespace GarnoNo
{
    /// <summary>
    /// One instance per type, reached through Instance. A subclass that calls base.Awake() from
    /// its own Awake (RubyFramework) is kept across scene loads, and a second copy of it is
    /// destroyed; the others live and die with their scene.
    /// </summary>
    public class MonoSingleton<T> : RGMonoBehaviour where T : MonoSingleton<T>
    {
        private static T _instance;

        /// <summary>
        /// The registered instance, else the first one in the scene; null when none is alive.
        /// </summary>
        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                }
                return _instance;
            }
        }

        protected void Awake()
        {
            // The engine calls this Awake itself for a subclass that declares none; such a
            // singleton is only registered, so it stays scene-scoped.
            if (!DeclaresOwnAwake())
            {
                if (_instance == null)
                {
                    _instance = (T)this;
                }
                return;
            }

            if (_instance != null && _instance != this)
            {
                Destroy(gameObject);
                return;
            }
            _instance = (T)this;
            DontDestroyOnLoad(gameObject);
        }

        private bool DeclaresOwnAwake()
        {
            MethodInfo awake = GetType().GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return awake.DeclaringType != typeof(MonoSingleton<T>);
        }
    }
}
