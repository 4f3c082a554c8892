// Stand-in for Unity's UnityEditor.Selection (editor not available here; the host sets the selection).
namespace UnityEditor
{
    public static class Selection
    {
        public static UnityEngine.Object activeObject { get; set; }
    }
}
