// Stand-in for Unity's UnityEngine.RectTransform (engine not available here).
namespace UnityEngine
{
    /// <summary>
    /// A Transform with a rectangle laid out in its parent's rectangle. The anchors are fractions
    /// of the parent rect; anchoredPosition is the pivot's offset from the anchor point, so it
    /// moves localPosition; sizeDelta is the size beyond the anchors' span. Without a parent
    /// RectTransform the parent rect is empty, and anchoredPosition is localPosition.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        [SerializeField] private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 m_SizeDelta = new Vector2(100f, 100f);
        [SerializeField] private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        public RectTransform()
        {
        }

        private Rect parentRect
        {
            get
            {
                RectTransform parentRectTransform = parent as RectTransform;
                return parentRectTransform != null ? parentRectTransform.rect : new Rect(0f, 0f, 0f, 0f);
            }
        }

        /// <summary>Where the pivot sits, in the parent's space, when anchoredPosition is zero.</summary>
        private Vector2 anchorReference
        {
            get
            {
                Rect area = parentRect;
                Vector2 anchor = m_AnchorMin + Vector2.Scale(m_AnchorMax - m_AnchorMin, m_Pivot);
                return new Vector2(area.x + anchor.x * area.width, area.y + anchor.y * area.height);
            }
        }

        public Vector2 anchoredPosition
        {
            get
            {
                Vector3 local = localPosition;
                return new Vector2(local.x, local.y) - anchorReference;
            }
            set
            {
                Vector2 reference = anchorReference;
                localPosition = new Vector3(reference.x + value.x, reference.y + value.y, localPosition.z);
            }
        }

        public Vector2 sizeDelta
        {
            get => m_SizeDelta;
            set => m_SizeDelta = value;
        }

        /// <summary>The lower left corner relative to the lower left anchor.</summary>
        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot);
            set
            {
                Vector2 change = value - offsetMin;
                m_SizeDelta -= change;
                anchoredPosition += Vector2.Scale(change, Vector2.one - m_Pivot);
            }
        }

        /// <summary>The upper right corner relative to the upper right anchor.</summary>
        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot);
            set
            {
                Vector2 change = value - offsetMax;
                m_SizeDelta += change;
                anchoredPosition += Vector2.Scale(change, m_Pivot);
            }
        }

        /// <summary>The rectangle in this transform's own space, the pivot at the origin.</summary>
        public Rect rect
        {
            get
            {
                Rect area = parentRect;
                float width = m_SizeDelta.x + (m_AnchorMax.x - m_AnchorMin.x) * area.width;
                float height = m_SizeDelta.y + (m_AnchorMax.y - m_AnchorMin.y) * area.height;
                return new Rect(-m_Pivot.x * width, -m_Pivot.y * height, width, height);
            }
        }
    }
}
