/*
 * Wraps an AudioSource as a pooled object. Play assigns the clip and mixer group and starts
 * playback. For a non-looping sound, a coroutine waits until playback ends and then returns the
 * object to the pool through Deactivate. A looping sound stays active until Stop is called.
 * CleanUp turns looping off, so a reused object plays once unless Loop is set again.
 */
using System.Collections;
using GarnoNo;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundObject : PoolableObject
{

    public AudioTypes AudioType;
    AudioSource source => _source ?? (_source = GetComponent<AudioSource>());
    AudioSource _source;

    public AudioClip Clip
    {
        get => source.clip;
        set => source.clip = value;
    }

    public UnityEngine.Audio.AudioMixerGroup Group
    {
        get => source.outputAudioMixerGroup;
        set => source.outputAudioMixerGroup = value;
    }

    public float volume { get => source.volume; set => source.volume = value; }
    public float pitch { get => source.pitch; set => source.pitch = value; }

    public void Play(AudioClip clip, UnityEngine.Audio.AudioMixerGroup group)
    {
        Clip = clip;
        Group = group;
        source.Play();
        if (!source.loop)
            StartCoroutine(CleanupRoutine());
    }

    public void Stop()
    {
        source.Stop();
        Deactivate();
    }

    IEnumerator CleanupRoutine()
    {
        // Waits one frame before polling isPlaying.
        yield return null;

        while (source.isPlaying)
            yield return null;

        Deactivate();
    }

    public override void CleanUp()
    {
        Loop(false);
    }

    public override void Init()
    {
    }

    public void VolumeControl(float val)
    {
        volume = val;
    }

    /// <summary>
    /// Returns this so the call can be chained.
    /// </summary>
    public SoundObject Loop(bool val)
    {
        source.loop = val;
        return this;
    }

}
