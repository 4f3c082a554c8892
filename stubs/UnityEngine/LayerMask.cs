// Stand-in for Unity's UnityEngine.LayerMask: layer names come from ProjectSettings/TagManager.asset.
namespace UnityEngine
{
    public struct LayerMask
    {
        /// <summary>The index of the named layer, -1 when no layer has that name.</summary>
        public static int NameToLayer(string layerName) => ProjectSettings.NameToLayer(layerName);
    }
}
