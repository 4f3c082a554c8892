// Stand-in for Unity's UnityEngine.LayerMask: layer names come from ProjectSettings/TagManager.asset.
using System;

namespace UnityEngine
{
    /// <summary>A bit mask of layers; converts to and from int.</summary>
    [Serializable]
    public struct LayerMask
    {
        [SerializeField] private int m_Mask;

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        /// <summary>The index of the named layer, -1 when no layer has that name.</summary>
        public static int NameToLayer(string layerName) => ProjectSettings.NameToLayer(layerName);

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames)
            {
                int layer = NameToLayer(layerName);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
