using UnityEngine;
using UnityEngine.UI;

namespace GarnoNo.UIGradient
{
    /// <summary>
    /// If the Graphic in a scene is dirty it will continue to re-calculate the vertices. For example: text scene, counting points.
    /// </summary>
    public class SetDirty : MonoBehaviour
    {
        public Graphic m_graphic;

        /// <summary>
        /// Reset to default values.
        /// </summary>
        private void Reset()
        {
            m_graphic = GetComponent<Graphic>();
        }

        /// <summary>
        /// Updated is called once per frame
        /// </summary>
        private void Update()
        {
            // Marks the vertices dirty every frame, so mesh effects on this Graphic run again each
            // frame even when nothing else changed.
            m_graphic.SetVerticesDirty();
        }
    }
}
