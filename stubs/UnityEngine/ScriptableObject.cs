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
            Engine.CallAny(instance, "Awake");
            Engine.CallAny(instance, "OnEnable");
            return instance;
        }
    }
}
