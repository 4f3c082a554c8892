// Stand-in for Unity's UnityEditor.PrefabUtility (editor not available here).
using UnityEngine;

namespace UnityEditor
{
    public static class PrefabUtility
    {
        /// <summary>
        /// True for a GameObject registered as an asset, or anything in its hierarchy.
        /// </summary>
        public static bool IsPartOfPrefabAsset(Object componentOrGameObject)
        {
            GameObject gameObject = componentOrGameObject as GameObject;
            if (gameObject == null && componentOrGameObject is Component component && component != null)
                gameObject = component.gameObject;
            if (gameObject == null)
                return false;
            for (Transform t = gameObject.transform; t != null; t = t.parent)
            {
                if (AssetDatabase.IsAsset(t.gameObject))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Nothing to record: field changes made here stay on the object itself.
        /// </summary>
        public static void RecordPrefabInstancePropertyModifications(Object targetObject)
        {
        }
    }
}
