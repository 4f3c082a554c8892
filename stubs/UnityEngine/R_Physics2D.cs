// Stand-in for Unity's 2D physics: Physics2D, Rigidbody2D, colliders, joints, Collision2D, ContactPoint2D (engine not available here).
namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Kinematic = 1,
        Static = 2
    }

    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    public static class Physics2D
    {
        private static readonly Vector2 DefaultGravity = new Vector2(0f, -9.81f);

        static Physics2D()
        {
            Engine.Resetting += () => gravity = DefaultGravity;
        }

        public static Vector2 gravity { get; set; } = DefaultGravity;
    }

    /// <summary>
    /// Moves its transform each fixed step: a Dynamic body under gravity * gravityScale and the
    /// forces added since the last step, a Kinematic one under its velocity alone; a Static one
    /// stays put, and so does a Dynamic one an enabled Joint2D holds. There is no collision detection: contacts reach scripts as the messages the
    /// host sends.
    /// </summary>
    public sealed class Rigidbody2D : Component
    {
        [SerializeField] private RigidbodyType2D m_BodyType = RigidbodyType2D.Dynamic;
        [SerializeField] private float m_Mass = 1f;
        [SerializeField] private float m_GravityScale = 1f;
        [SerializeField] private bool m_Simulated = true;
        [System.NonSerialized] private Vector2 _velocity;
        [System.NonSerialized] private float _angularVelocity;
        [System.NonSerialized] private Vector2 _force;
        [System.NonSerialized] private float _torque;

        static Rigidbody2D()
        {
            Engine.FixedStepped += StepAll;
        }

        /// <summary>A Static body has no motion: making a body Static stops it.</summary>
        public RigidbodyType2D bodyType
        {
            get => m_BodyType;
            set
            {
                m_BodyType = value;
                if (value == RigidbodyType2D.Static)
                {
                    _velocity = Vector2.zero;
                    _angularVelocity = 0f;
                }
            }
        }

        public Vector2 velocity
        {
            get => _velocity;
            set
            {
                if (m_BodyType != RigidbodyType2D.Static)
                {
                    _velocity = value;
                }
            }
        }

        /// <summary>Degrees per second, counter-clockwise.</summary>
        public float angularVelocity
        {
            get => _angularVelocity;
            set
            {
                if (m_BodyType != RigidbodyType2D.Static)
                {
                    _angularVelocity = value;
                }
            }
        }

        public float mass
        {
            get => m_Mass;
            set => m_Mass = Mathf.Max(0.0001f, value);
        }

        public float gravityScale
        {
            get => m_GravityScale;
            set => m_GravityScale = value;
        }

        /// <summary>From the first circle or box collider on the body (a unit point mass without one).</summary>
        public float inertia
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                CircleCollider2D circle = GetComponent<CircleCollider2D>();
                if (circle != null)
                {
                    float r = circle.radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
                    return Mathf.Max(0.0001f, 0.5f * m_Mass * r * r);
                }
                BoxCollider2D box = GetComponent<BoxCollider2D>();
                if (box != null)
                {
                    float w = box.size.x * scale.x;
                    float h = box.size.y * scale.y;
                    return Mathf.Max(0.0001f, m_Mass * (w * w + h * h) / 12f);
                }
                return m_Mass;
            }
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (m_BodyType != RigidbodyType2D.Dynamic)
            {
                return;
            }
            if (mode == ForceMode2D.Impulse)
            {
                _velocity += force / m_Mass;
            }
            else
            {
                _force += force;
            }
        }

        /// <summary>A force off the centre also turns the body.</summary>
        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force)
        {
            if (m_BodyType != RigidbodyType2D.Dynamic)
            {
                return;
            }
            Vector2 arm = position - (Vector2)transform.position;
            float torque = arm.x * force.y - arm.y * force.x;
            AddForce(force, mode);
            if (mode == ForceMode2D.Impulse)
            {
                _angularVelocity += torque / inertia * Mathf.Rad2Deg;
            }
            else
            {
                _torque += torque;
            }
        }

        private static void StepAll(float dt)
        {
            foreach (Rigidbody2D body in FindObjectsOfType<Rigidbody2D>())
            {
                body.Step(dt);
            }
        }

        private void Step(float dt)
        {
            if (m_Simulated && m_BodyType == RigidbodyType2D.Dynamic && HeldByJoint())
            {
                _velocity = Vector2.zero;
                _angularVelocity = 0f;
            }
            else if (m_Simulated && m_BodyType != RigidbodyType2D.Static)
            {
                if (m_BodyType == RigidbodyType2D.Dynamic)
                {
                    _velocity += (Physics2D.gravity * m_GravityScale + _force / m_Mass) * dt;
                    _angularVelocity += _torque / inertia * Mathf.Rad2Deg * dt;
                }
                Vector3 position = transform.position;
                transform.position = new Vector3(position.x + _velocity.x * dt, position.y + _velocity.y * dt, position.z);
                if (_angularVelocity != 0f)
                {
                    transform.rotation = Quaternion.Euler(0f, 0f, _angularVelocity * dt) * transform.rotation;
                }
            }
            _force = Vector2.zero;
            _torque = 0f;
        }

        /// <summary>Moves with the first enabled joint's connected body (or stays put without one).</summary>
        private bool HeldByJoint()
        {
            foreach (Joint2D joint in GetComponents<Joint2D>())
            {
                if (joint.enabled)
                {
                    joint.Hold(this);
                    return true;
                }
            }
            return false;
        }
    }

    public class Collider2D : Behaviour
    {
        [SerializeField] private bool m_IsTrigger;

        public bool isTrigger
        {
            get => m_IsTrigger;
            set => m_IsTrigger = value;
        }

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
    }

    public sealed class CircleCollider2D : Collider2D
    {
        [SerializeField] private float m_Radius = 0.5f;

        public float radius
        {
            get => m_Radius;
            set => m_Radius = value;
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        [SerializeField] private Vector2 m_Size = Vector2.one;

        public Vector2 size
        {
            get => m_Size;
            set => m_Size = value;
        }
    }

    /// <summary>
    /// Holds its Dynamic body at the offset from its connected body (or from the world without
    /// one) it had when the holding began; breaking is the host's call (OnJointBreak2D), disabling
    /// frees it.
    /// </summary>
    public class Joint2D : Behaviour
    {
        [SerializeField] private Rigidbody2D m_ConnectedRigidBody;
        [System.NonSerialized] private bool _holding;
        [System.NonSerialized] private Vector3 _offset;

        internal void Hold(Rigidbody2D body)
        {
            Vector3 anchor = m_ConnectedRigidBody != null ? m_ConnectedRigidBody.transform.position : Vector3.zero;
            if (!_holding)
            {
                _holding = true;
                _offset = body.transform.position - anchor;
            }
            body.transform.position = anchor + _offset;
        }

        private void OnDisable()
        {
            _holding = false;
        }
    }

    /// <summary>
    /// One contact of a collision. Settable here so a host can describe the contact it reports.
    /// </summary>
    public struct ContactPoint2D
    {
        public Vector2 point { get; set; }
    }

    /// <summary>
    /// What OnCollisionEnter2D receives. collider/rigidbody are the incoming (other) object's, as in
    /// Unity; rigidbody is the collider's body.
    /// </summary>
    public class Collision2D
    {
        private ContactPoint2D[] _contacts = new ContactPoint2D[0];

        public Collision2D(Collider2D collider, params ContactPoint2D[] contacts)
        {
            this.collider = collider;
            this.contacts = contacts;
        }

        public Collider2D collider { get; set; }

        public Rigidbody2D rigidbody
        {
            get => collider != null ? collider.attachedRigidbody : null;
        }

        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider != null ? collider.gameObject : null;

        public ContactPoint2D[] contacts
        {
            get => _contacts;
            set => _contacts = value ?? new ContactPoint2D[0];
        }
    }
}
