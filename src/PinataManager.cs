/*
 * Spawns a random pinata template as a child at start and flashes a shared material whenever it is
 * hit; each frame it scrolls the rainbow material's texture vertically.
 */
using System.Collections.Generic;
using DG.Tweening;
using GarnoNo;
using UnityEngine;

public class PinataManager : MonoSingleton<PinataManager>
{
    [SerializeField] private Material rainbowPinataMat;
    [SerializeField] private Material pinataFlashMat;
    [SerializeField] private List<PinataHandler> pinataTemplates;
    
    private PinataHandler currentPinata;
    private Tween currentTween;
    
    [SerializeField] private float rainbowSpeed = 1;
    public bool WillLoad;

    private void Awake()
    {
    }

    private void Start()
    {
        var newPinata = pinataTemplates.GetRandom();
        currentPinata = Instantiate(newPinata);
        currentPinata.transform.SetParent(transform);
        currentPinata.Initialize();
        currentPinata.OnPinataHit += FlashEffect;
    }

    private void Update()
    {
        // Mathf.Repeat wraps the offset into 0–1; time 2.5 at speed 1 gives 0.5.
        rainbowPinataMat.SetTextureOffset("_MainTex", new Vector2(0, Mathf.Repeat(Time.time * rainbowSpeed, 1)));
    }   

    public void DisableEverything()
    {
        currentPinata.gameObject.SetActive(false);
    }

    private void FlashEffect()
    {
        // Killing a running flash first keeps two tweens from writing the alpha at once.
        if (currentTween != null && currentTween.active)
        {
            currentTween.Kill();
        }
        
        // Restarts the flash at half alpha, easing to zero over 0.25 seconds.
        currentTween = DOTween.To(ChangeFlashAlpha, 0.5f, 0, .25f).SetEase(Ease.OutSine).Play();
    }

    private void ChangeFlashAlpha(float a)
    {
        pinataFlashMat.color = pinataFlashMat.color.ChangeAlpha(a);
    }
}
