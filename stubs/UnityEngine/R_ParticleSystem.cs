// Stand-in for Unity's UnityEngine.ParticleSystem (engine not available here).
namespace UnityEngine
{
    /// <summary>
    /// Play makes isPlaying true for main.duration seconds of Time.time (for good when m_Loop is
    /// set); deactivation ends it. Systems here do not loop unless told to.
    /// </summary>
    public sealed class ParticleSystem : Component
    {
        [SerializeField] private float m_Duration = 5f;
        [SerializeField] private bool m_Loop;
        [SerializeField] private MinMaxGradient m_StartColor = new MinMaxGradient(Color.white);
        [System.NonSerialized] private bool _playing;
        [System.NonSerialized] private float _playStartTime;

        /// <summary>Unity's module handle: a view onto its system's settings.</summary>
        public struct MainModule
        {
            private readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system)
            {
                m_System = system;
            }

            public float duration
            {
                get => m_System.m_Duration;
                set => m_System.m_Duration = value;
            }

            public MinMaxGradient startColor
            {
                get => m_System.m_StartColor;
                set => m_System.m_StartColor = value;
            }
        }

        [System.Serializable]
        public struct MinMaxGradient
        {
            [SerializeField] private Color m_Color;

            public MinMaxGradient(Color color)
            {
                m_Color = color;
            }

            public Color color
            {
                get => m_Color;
            }

            public static implicit operator MinMaxGradient(Color color)
            {
                return new MinMaxGradient(color);
            }
        }

        public MainModule main => new MainModule(this);

        public bool isPlaying => _playing && (m_Loop || Time.time - _playStartTime < m_Duration) && gameObject.activeInHierarchy;

        public void Play()
        {
            Play(true);
        }

        /// <summary>Playing an already playing system carries on from where it is.</summary>
        public void Play(bool withChildren)
        {
            foreach (ParticleSystem system in Affected(withChildren))
            {
                if (!system.isPlaying)
                {
                    system._playing = true;
                    system._playStartTime = Time.time;
                }
            }
        }

        private void OnDisable()
        {
            _playing = false;
        }

        private ParticleSystem[] Affected(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
        }
    }
}
