// Stand-in for Unity's UnityEngine.Camera (engine not available here).
namespace UnityEngine
{
    /// <summary>
    /// A camera looking down +z from its transform. Screen points map onto the view rect over
    /// Screen.width x Screen.height (or the target texture's size): orthographic cameras span
    /// 2 * orthographicSize vertically, perspective ones 2 * depth * tan(fieldOfView / 2).
    /// Cameras are orthographic unless told otherwise, as a 2D project makes them.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        [SerializeField] private bool m_Orthographic = true;
        [SerializeField] private float m_OrthographicSize = 5f;
        [SerializeField] private float m_FieldOfView = 60f;
        [SerializeField] private bool m_UsePhysicalProperties;
        [SerializeField] private Color m_BackgroundColor = new Color(0.192f, 0.302f, 0.475f, 0f);
        [SerializeField] private float m_Depth;
        [SerializeField] private RenderTexture m_TargetTexture;

        /// <summary>The first enabled camera tagged MainCamera, else the first enabled camera.</summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (!camera.enabled)
                    {
                        continue;
                    }
                    if (camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                    first = first ?? camera;
                }
                return first;
            }
        }

        public float fieldOfView
        {
            get => m_FieldOfView;
            set => m_FieldOfView = value;
        }

        public bool usePhysicalProperties
        {
            get => m_UsePhysicalProperties;
            set => m_UsePhysicalProperties = value;
        }

        public float depth
        {
            get => m_Depth;
        }

        public RenderTexture targetTexture
        {
            get => m_TargetTexture;
            set => m_TargetTexture = value;
        }

        public int pixelWidth => m_TargetTexture != null ? m_TargetTexture.width : Screen.width;
        public int pixelHeight => m_TargetTexture != null ? m_TargetTexture.height : Screen.height;
        public float aspect => pixelHeight > 0 ? pixelWidth / (float)pixelHeight : 1f;

        /// <summary>Clears the target texture to the background colour; there is no scene to draw.</summary>
        public void Render()
        {
            if (m_TargetTexture != null)
            {
                m_TargetTexture.Fill(m_BackgroundColor);
            }
        }

        private float HalfHeightAt(float distance)
        {
            return m_Orthographic ? m_OrthographicSize : distance * Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        /// <summary>position.z is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 viewport = ScreenToViewportPoint(position);
            float halfHeight = HalfHeightAt(position.z);
            Vector3 local = new Vector3((viewport.x - 0.5f) * 2f * halfHeight * aspect, (viewport.y - 0.5f) * 2f * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }

        /// <summary>The result's z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = HalfHeightAt(local.z);
            if (halfHeight == 0f)
            {
                return new Vector3(pixelWidth * 0.5f, pixelHeight * 0.5f, local.z);
            }
            float viewportX = local.x / (2f * halfHeight * aspect) + 0.5f;
            float viewportY = local.y / (2f * halfHeight) + 0.5f;
            return new Vector3(viewportX * pixelWidth, viewportY * pixelHeight, local.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
        }
    }
}
