/*
 * Shows a pooled "+score" label attached to a given transform. It pops in from zero scale, drifts
 * upward, then shrinks away and returns to the pool. On return, CleanUp moves it back under the
 * pooler.
 */
using DG.Tweening;
using GarnoNo;
using TMPro;
using UnityEngine;

public class ExtraBallBonus : PoolableObject
{
    [SerializeField]
    private TextMeshProUGUI scoreText;

    public static void ScoreTextAt(Transform pos, int score)
    {
        ExtraBallBonus bonus = ObjectPooler.Instance.GetPooledObject<ExtraBallBonus>();
        // Passing false keeps the local values, which the next two lines reset to the parent's
        // origin and zero scale.
        bonus.transform.SetParent(pos, false);
        bonus.transform.localPosition = Vector3.zero;
        bonus.transform.localScale = Vector3.zero;
        bonus.scoreText.text = $"+{score}";
        bonus.Initialize();
    }

    private void Initialize()
    {
        transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack).OnComplete(OnScaleInComplete).Play();
        // Rises 2 units over 0.5 s, covering the time of the 0.25 s pop-in followed by the 0.25 s
        // shrink.
        transform.DOMoveY(2f, 0.5f).SetEase(Ease.OutSine).SetRelative().Play();
    }

    private void OnScaleInComplete()
    {
        transform.DOScale(0f, 0.25f).SetEase(Ease.InSine).OnComplete(Deactivate);
    }

    public override void CleanUp()
    {
        transform.SetParent(ObjectPooler.Instance.transform, false);
    }

    public override void Init()
    {

    }
}
