/*
 * Shows a pooled "+score" label at a world position that pops in, drifts upward and shrinks away
 * before calling Deactivate. The static RubyTextAt sets the text and position before Initialize
 * starts the tweens.
 */
using System;
using DG.Tweening;
using UnityEngine;
using GarnoNo;
using TMPro;
public class HitRubyText : PoolableObject
{
    [SerializeField]
    private TextMeshPro scoreText;
    public static void RubyTextAt(Vector3 pos, int score)
    {
        HitRubyText hitRubyText = ObjectPooler.Instance.GetPooledObject<HitRubyText>(string.Empty);
        hitRubyText.scoreText.text = string.Format("+{0}", score);
        hitRubyText.transform.position = pos;
        hitRubyText.Initialize();
    }
    private void Initialize()
    {
        // The pop-in chains into OnScaleInComplete, so the full scale cycle lasts 0.25 + 0.25 =
        // 0.5 seconds, matching the rise.
        transform.DOScale(1f, 0.25f)
            .SetEase(Ease.OutBack)
            .OnComplete(OnScaleInComplete)
            .Play()
            ;

        // SetRelative makes the random value an offset, so a label at y = 2 ends between y = 2.5
        // and y = 3.5.
        this.transform.DOMoveY(UnityEngine.Random.Range(0.5f, 1.5f), 0.5f)
            .SetEase(Ease.OutSine)
            .SetRelative()
            .Play()
            ;
    }
    private void OnScaleInComplete()
    {
        // Deactivate runs only after this shrink finishes, which ends the label's visible life.
        this.transform.DOScale(0f, 0.25f)
            .SetEase(Ease.InBack)
            .OnComplete(Deactivate)
            .Play()
            ;
    }
    public override void CleanUp()
    {
    }
    public override void Init()
    {
    }
}
