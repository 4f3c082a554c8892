// Stand-in for Unity's UnityEditor.Selection (editor not available here; the host sets the selection).
using UnityEngine;

namespace UnityEditor
{
    public static class Selection
    {
        static Selection()
        {
            Engine.Resetting += () => activeObject = null;
        }

        public static Object activeObject { get; set; }
    }
}
