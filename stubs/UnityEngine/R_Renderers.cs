// Stand-in for Unity's MeshFilter and renderers: Renderer, MeshRenderer, SpriteRenderer, LineRenderer, TrailRenderer (engine not available here).
using System.Collections.Generic;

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

    /// <summary>
    /// Draws with materials. material gives this renderer's own copy of the first shared material
    /// (made on first use, as in Unity); sharedMaterial is the asset itself.
    /// </summary>
    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material[] m_Materials = new Material[0];
        [System.NonSerialized] private Material _instancedMaterial;

        public bool enabled
        {
            get => m_Enabled;
            set => m_Enabled = value;
        }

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

        public Material material
        {
            get
            {
                Material shared = sharedMaterial;
                if (shared != null && !ReferenceEquals(shared, _instancedMaterial))
                {
                    _instancedMaterial = new Material(shared);
                    _instancedMaterial.name = shared.name + " (Instance)";
                    sharedMaterial = _instancedMaterial;
                }
                return sharedMaterial;
            }
            set => sharedMaterial = value;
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

        public void SetPosition(int index, Vector3 position)
        {
            m_Positions[index] = position;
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
            set
            {
                m_StartWidth = value;
                m_WidthCurve = null;
            }
        }

        public float endWidth
        {
            get => m_EndWidth;
            set
            {
                m_EndWidth = value;
                m_WidthCurve = null;
            }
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

    /// <summary>
    /// Leaves a trail of the positions its object passed through while emitting, each kept for
    /// time seconds; they are sampled once a frame.
    /// </summary>
    public sealed class TrailRenderer : Renderer
    {
        [SerializeField] private float m_Time = 5f;
        [SerializeField] private bool m_Emitting = true;
        [System.NonSerialized] private readonly List<KeyValuePair<float, Vector3>> _points = new List<KeyValuePair<float, Vector3>>();

        public TrailRenderer()
        {
            Engine.Updated -= SampleAll;
            Engine.Updated += SampleAll;
        }

        public float time
        {
            get => m_Time;
            set => m_Time = value;
        }

        public bool emitting
        {
            get => m_Emitting;
            set => m_Emitting = value;
        }

        public int positionCount => _points.Count;

        public Vector3 GetPosition(int index)
        {
            return _points[index].Value;
        }

        public void Clear()
        {
            _points.Clear();
        }

        private static void SampleAll()
        {
            foreach (TrailRenderer trail in FindObjectsOfType<TrailRenderer>())
            {
                trail.Sample();
            }
        }

        private void Sample()
        {
            float now = Time.time;
            _points.RemoveAll(p => now - p.Key > m_Time);
            if (m_Emitting && enabled)
            {
                _points.Add(new KeyValuePair<float, Vector3>(now, transform.position));
            }
        }
    }
}
