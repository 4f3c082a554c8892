// Stand-in for Unity's UnityEditor.MonoScript (a script asset and the class it declares).
using System;

namespace UnityEditor
{
    public class MonoScript : UnityEngine.Object
    {
        private readonly Type scriptClass;

        internal MonoScript(Type scriptClass)
        {
            this.scriptClass = scriptClass;
            name = scriptClass.Name;
        }

        public Type GetClass()
        {
            return scriptClass;
        }
    }
}
