using UnityEngine;
using UnityEngine.UI;

namespace GarnoNo.UIGradient
{
    /// <summary>
    /// Text (advanced) gradient.
    /// </summary>
    [AddComponentMenu("UI/Effects/Text Gradient")]
    public class UITextGradient : BaseMeshEffect
    {
        /// <summary>
        /// Angle value of the gradient.
        /// </summary>
        [Range(-180, 180)]
        public float m_angle;


        /// <summary>
        /// Inner color value.
        /// </summary>
        public Color m_color1 = Color.white;

        /// <summary>
        /// Outer color value.
        /// </summary>
        public Color m_color2 = Color.white;


        /// <summary>
        /// Modify the (vertice) mesh. 
        /// </summary>
        public override void ModifyMesh(VertexHelper vh)
        {
            // If component is disabled, return
            if (!enabled)
                return;

            // Traverse and modify the vertices
            Rect bounds = graphic.rectTransform.rect;
            UIVertex vertex = new UIVertex();

            Vector2 dir = UIGradientUtils.RotationDir(m_angle);
            // A unit rect maps the corner positions into 0..1 along the gradient direction.
            var localPositionMatrix = UIGradientUtils.LocalPositionMatrix(new Rect(0, 0, 1, 1), dir);

            for (int i = 0; i < vh.currentVertCount; i++)
            {
                vh.PopulateUIVertex(ref vertex, i);

                // Each group of four vertices is treated as one quad, so the gradient spans every
                // quad (for text, every glyph), not the whole rect.
                Vector2 position = UIGradientUtils.VerticePositions[i % 4];
                Vector2 pos = localPositionMatrix * position;
                // pos.y of 0 gives m_color2 and 1 gives m_color1. The result multiplies the
                // existing vertex colour, so the text's own colour still tints it.
                vertex.color = vertex.color * Color.Lerp(m_color2, m_color1, pos.y);

                vh.SetUIVertex(vertex, i);
            }
        }
    }
}
