// Stand-in for Unity's MeshFilter and renderers: Renderer, MeshRenderer, SpriteRenderer, LineRenderer, TrailRenderer (engine not available here).
namespace UnityEngine
{
    /// <summary>
    /// Holds the mesh a MeshRenderer draws. mesh gives this filter's own copy of the shared mesh
    /// (made on first use, as in Unity); sharedMesh is the asset itself.
    /// </summary>
    public sealed class MeshFilter : Component
    {
        [SerializeField] private Mesh m_Mesh;

        public Mesh sharedMesh
        {
            get => m_Mesh;
            set => m_Mesh = value;
        }

        public Mesh mesh
        {
            get
            {
                if (m_Mesh != null && m_Mesh.instanceOwner != this)
                {
                    m_Mesh = m_Mesh.Copy();
                    m_Mesh.instanceOwner = this;
                }
                return m_Mesh;
            }
            set => m_Mesh = value;
        }
    }

    /// <summary>Draws with materials; sharedMaterial is the first one, the asset itself.</summary>
    public class Renderer : Component
    {
        [SerializeField] private Material[] m_Materials = new Material[0];

        public Material sharedMaterial
        {
            get => m_Materials != null && m_Materials.Length > 0 ? m_Materials[0] : null;
            set
            {
                if (m_Materials == null || m_Materials.Length == 0)
                {
                    m_Materials = new Material[1];
                }
                m_Materials[0] = value;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = Color.white;

        public Sprite sprite
        {
            get => m_Sprite;
            set => m_Sprite = value;
        }

        public Color color
        {
            get => m_Color;
            set => m_Color = value;
        }
    }

    /// <summary>
    /// A polyline through positionCount points. The width follows widthCurve from its first key
    /// (start) to its last key (end).
    /// </summary>
    public sealed class LineRenderer : Renderer
    {
        [SerializeField] private Vector3[] m_Positions = new Vector3[0];
        [SerializeField] private float m_StartWidth = 1f;
        [SerializeField] private float m_EndWidth = 1f;
        [SerializeField] private AnimationCurve m_WidthCurve;
        [SerializeField] private Color m_StartColor = Color.white;
        [SerializeField] private Color m_EndColor = Color.white;

        public int positionCount
        {
            get => m_Positions.Length;
            set
            {
                Vector3[] next = new Vector3[Mathf.Max(0, value)];
                System.Array.Copy(m_Positions, next, Mathf.Min(next.Length, m_Positions.Length));
                m_Positions = next;
            }
        }

        public Vector3 GetPosition(int index)
        {
            return m_Positions[index];
        }

        /// <summary>Sets the first positions; positionCount stays as it is.</summary>
        public void SetPositions(Vector3[] positions)
        {
            System.Array.Copy(positions, m_Positions, Mathf.Min(positions.Length, m_Positions.Length));
        }

        public float startWidth
        {
            get => m_StartWidth;
        }

        public float endWidth
        {
            get => m_EndWidth;
        }

        public AnimationCurve widthCurve
        {
            get => m_WidthCurve ?? new AnimationCurve(new Keyframe(0f, m_StartWidth), new Keyframe(1f, m_EndWidth));
            set
            {
                m_WidthCurve = value;
                Keyframe[] keys = value != null ? value.keys : new Keyframe[0];
                if (keys.Length > 0)
                {
                    m_StartWidth = keys[0].value;
                    m_EndWidth = keys[keys.Length - 1].value;
                }
            }
        }

        public Color startColor
        {
            get => m_StartColor;
            set => m_StartColor = value;
        }

        public Color endColor
        {
            get => m_EndColor;
            set => m_EndColor = value;
        }
    }

    /// <summary>A trail behind its object while emitting; nothing here reads its points, so it keeps none.</summary>
    public sealed class TrailRenderer : Renderer
    {
        [SerializeField] private bool m_Emitting = true;

        public bool emitting
        {
            get => m_Emitting;
            set => m_Emitting = value;
        }

        public void Clear()
        {
        }
    }
}
