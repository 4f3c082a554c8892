using GarnoNo;
using UnityEngine;

/// <summary>
/// Subscribes in Start without a matching unsubscribe, so the GameManager keeps these handlers
/// after this object is destroyed.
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
}
