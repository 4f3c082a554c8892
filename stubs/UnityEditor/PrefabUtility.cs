// Stand-in for Unity's UnityEditor.PrefabUtility (editor not available here).
using UnityEngine;

namespace UnityEditor
{
    public static class PrefabUtility
    {
        /// <summary>
        /// True for anything in a prefab asset's hierarchy (Engine.MakePrefab, or registered with AssetDatabase).
        /// </summary>
        public static bool IsPartOfPrefabAsset(Object componentOrGameObject)
        {
            GameObject gameObject = componentOrGameObject as GameObject;
            if (gameObject == null && componentOrGameObject is Component component && component != null)
                gameObject = component.gameObject;
            return gameObject != null && gameObject.Root.IsPrefab;
        }

        /// <summary>
        /// Nothing to record: field changes made here stay on the object itself.
        /// </summary>
        public static void RecordPrefabInstancePropertyModifications(Object targetObject)
        {
        }
    }
}
