// Stand-in for Unity's audio: AudioSource, AudioClip, AudioListener, UnityEngine.Audio.AudioMixerGroup (engine not available here).
using UnityEngine.Audio;

namespace UnityEngine
{
    /// <summary>A sound of length seconds; nothing is decoded here.</summary>
    public sealed class AudioClip : Object
    {
        private AudioClip(string name, int lengthSamples, int frequency)
        {
            this.name = name;
            samples = lengthSamples;
            this.frequency = frequency;
        }

        public int samples { get; }
        public int frequency { get; }
        public float length => frequency > 0 ? samples / (float)frequency : 0f;

        /// <summary>E.g. Create("Click", 22050, 1, 44100, false) is half a second long.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip(name, lengthSamples, frequency);
        }
    }

    /// <summary>The ears of the scene; volume scales every sound (0 mutes).</summary>
    public static class AudioListener
    {
        private static float _volume = 1f;

        static AudioListener()
        {
            Engine.Resetting += () => _volume = 1f;
        }

        public static float volume
        {
            get => _volume;
            set => _volume = Mathf.Clamp01(value);
        }
    }

    /// <summary>
    /// Play makes isPlaying true while the clip lasts at this pitch (clip.length / |pitch| seconds,
    /// for good when loop), until Stop or until the source is disabled.
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private AudioMixerGroup m_OutputAudioMixerGroup;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private float m_Pitch = 1f;
        [SerializeField] private bool m_Loop;
        [System.NonSerialized] private AudioClip _playingClip;
        [System.NonSerialized] private float _playStartTime;

        public AudioClip clip
        {
            get => m_Clip;
            set => m_Clip = value;
        }

        public AudioMixerGroup outputAudioMixerGroup
        {
            get => m_OutputAudioMixerGroup;
            set => m_OutputAudioMixerGroup = value;
        }

        public float volume
        {
            get => m_Volume;
            set => m_Volume = Mathf.Clamp01(value);
        }

        public float pitch
        {
            get => m_Pitch;
            set => m_Pitch = Mathf.Clamp(value, -3f, 3f);
        }

        public bool loop
        {
            get => m_Loop;
            set => m_Loop = value;
        }

        public bool isPlaying
        {
            get
            {
                if (_playingClip == null || !isActiveAndEnabled)
                {
                    return false;
                }
                if (m_Loop)
                {
                    return true;
                }
                float speed = Mathf.Abs(m_Pitch);
                return speed > 0f && (Time.unscaledTime - _playStartTime) * speed < _playingClip.length;
            }
        }

        /// <summary>Starts the clip from the beginning; without a clip nothing plays.</summary>
        public void Play()
        {
            _playingClip = m_Clip;
            _playStartTime = Time.unscaledTime;
        }

        public void Stop()
        {
            _playingClip = null;
        }

        private void OnDisable()
        {
            Stop();
        }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>A mixer channel sounds are routed to. Stand-in only: made with new.</summary>
    public class AudioMixerGroup : Object
    {
    }
}
