using GarnoNo;
using UnityEngine;

/// <summary>
/// Subscribes the camera's Shake to the GameManager's shake events while this object lives.
/// </summary>
[RequireComponent(typeof(Shake))]
public class ShakeHandler : RGMonoBehaviour
{
    Shake shake => _shake ?? (_shake = GetComponent<Shake>());
    Shake _shake;

    // ================================================
    // UNITY EVENTS
    // ================================================
    void Start()
    {
        MonoSingleton<GameManager>.Instance.OnCameraShake += shake.StartShake;
        MonoSingleton<GameManager>.Instance.OnCameraShakeAdd += shake.AddShake;
    }

    void OnDestroy()
    {
        // The manager may already be gone when the scene is unloaded.
        if (MonoSingleton<GameManager>.Instance != null)
        {
            MonoSingleton<GameManager>.Instance.OnCameraShake -= shake.StartShake;
            MonoSingleton<GameManager>.Instance.OnCameraShakeAdd -= shake.AddShake;
        }
    }
}
