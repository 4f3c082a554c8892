// Stand-in for Unity's UnityEditor.Undo (editor not available here; nothing is recorded).
namespace UnityEditor
{
    public static class Undo
    {
        public static void RecordObject(UnityEngine.Object objectToUndo, string name)
        {
        }

        public static void RegisterCompleteObjectUndo(UnityEngine.Object objectToUndo, string name)
        {
        }

        public static void FlushUndoRecordObjects()
        {
        }
    }
}
