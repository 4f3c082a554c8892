/*
 * A target that records its starting scale and position, tints its child mesh, and exposes hit and
 * drop callbacks plus a stuck test based on vertical speed.
 */
using UnityEngine;
using GarnoNo;
using DG.Tweening;

public class TargetHandler : BaseItemHandler
{
    [SerializeField]
    protected MeshFilter childMesh;
    public bool IsSleeping = true;
    public ObjectTargetType Type;

    public bool IsStuck { get { return Mathf.Abs(rigidbody2d.velocity.y) < 1; } }

    protected void Awake()
    {
        InitialScale = transform.localScale;
        InitialPos = transform.localPosition;
        childMesh.ChangeMeshColor(spriteRenderer.color);
    }

    public void SetColor()
    {
        // Skips recoloring when CurrentLevel+1 is a multiple of LevelsPerBoss+1. For example, with
        // 4 levels per boss, CurrentLevel 4 gives 5 % 5 == 0, so the color is kept.
        if ((MonoSingleton<UserDataManager>.Instance.CurrentLevel + 1) % (SettingsManager.Settings.LevelsPerBoss + 1) == 0) {
            return;
        }

        childMesh.ChangeMeshColor(MonoSingleton<LevelColorManager>.Instance.GetNewTargetColor());
    }

    public UnityEngine.Events.UnityAction<TargetHandler> OnTargetHit;
    public UnityEngine.Events.UnityAction<TargetHandler> OnTargetDrop;

    public virtual void Intervened()
    {
    }
}
