// Stand-in for Unity's UnityEngine.ScriptableObject (engine not available here).
using System;

namespace UnityEngine
{
    /// <summary>A data asset; CreateInstance runs its Awake and OnEnable.</summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
            instance.Wake();
            return instance;
        }

        /// <summary>Awake then OnEnable, as a created instance gets them.</summary>
        internal void Wake()
        {
            Engine.Call(this, "Awake");
            Engine.Call(this, "OnEnable");
        }
    }
}
