/*
 * Plays sound effects through pooled SoundObjects. PlaySound takes the clip and mixer group at the
 * index equal to the AudioTypes value, so both inspector lists must follow the enum order. It
 * records each sound's last start time in milliseconds and drops repeats that come within
 * timeLimit milliseconds. Mute is persisted in PlayerPrefs and applied to AudioListener.volume
 * when set and on Start.
 */
using System.Collections.Generic;
using GarnoNo;
using UnityEngine;

[System.Serializable]
public class ReorderableList_AudioClip : ReorderableList<AudioClip> { }

[System.Serializable]
public class ReorderableList_AudioMixerGroup : ReorderableList<UnityEngine.Audio.AudioMixerGroup> { }

public class SoundManager : MonoSingleton<SoundManager>
{
    [SerializeField]
    ReorderableList_AudioClip clips;

    [SerializeField]
    ReorderableList_AudioMixerGroup groups;

    public static bool Mute
    {
        get => PlayerPrefs.GetInt(SoundSettingKey, 0) == 1;
        set
        {
            PlayerPrefs.SetInt(SoundSettingKey, value ? 1 : 0);
            AudioListener.volume = value ? 0 : 1;
        }
    }

    const string SoundSettingKey = "soundSetting";

    Dictionary<AudioTypes, float> dict = new Dictionary<AudioTypes, float>();

    void Awake() { }

    void Start()
    {
        AudioListener.volume = Mute ? 0 : 1;
    }

    public static SoundObject PlaySound(AudioTypes sound, float pitch = 1f, float timeLimit = 60, bool loop = false)
    {
        var newTime = Time.time * 1000;

        // For example, a sound played at 1000 ms and requested again at 1050 ms with a limit of 60
        // is dropped, since 50 < 60. Callers then receive null.
        if (Instance.dict.ContainsKey(sound) && (newTime - Instance.dict[sound]) < timeLimit)
            return null; //too soon

        var index = (int)sound;
        var so = MonoSingleton<ObjectPooler>.Instance.GetPooledObject<SoundObject>(string.Empty);
        so.AudioType = sound;
        so.transform.position = Instance.transform.position;
        so.volume = 1;
        so.pitch = pitch;
        so.Loop(loop);
        so.Play(Instance.clips[index], Instance.groups[index]);
        // The timestamp updates only when the sound actually plays, so dropped calls do not extend
        // the wait.
        Instance.dict[sound] = newTime;
        return so;
    }
}
