/*
 * Shows a pooled "+score" label that scales up, rises and scales back down. ScoreTextAt fills in
 * the text and position, and the tweens it starts end by calling Deactivate. The behaviour matches
 * HitRubyText line for line.
 */
using System;
using DG.Tweening;
using UnityEngine;
using GarnoNo;
using TMPro;
public class HitScoreText : PoolableObject
{
    [SerializeField]
    private TextMeshPro scoreText;
    public static void ScoreTextAt(Vector3 pos, int score)
    {
        HitScoreText hitScore = ObjectPooler.Instance.GetPooledObject<HitScoreText>(string.Empty);
        // Score 25 displays as "+25".
        hitScore.scoreText.text = string.Format("+{0}", score);
        hitScore.transform.position = pos;
        hitScore.Initialize();
    }

    private void Initialize()
    {
        transform.DOScale(1f, 0.25f)
            .SetEase(Ease.OutBack)
            .OnComplete(OnScaleInComplete)
            .Play()
            ;

        // Rises a random 0.5 to 1.5 units relative to the start over 0.5 seconds, while the scale
        // tweens run.
        this.transform.DOMoveY(UnityEngine.Random.Range(0.5f, 1.5f), 0.5f)
            .SetEase(Ease.OutSine)
            .SetRelative()
            .Play()
            ;
    }

    /// <summary>
    /// Chained from the scale-in, so the label vanishes 0.5 seconds after spawning.
    /// </summary>
    private void OnScaleInComplete()
    {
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
