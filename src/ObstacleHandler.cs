/*
 * Holds an obstacle kinematic from Awake and records its starting scale and position; RevertBack
 * restores the scale and original body type.
 */
using UnityEngine;
using DG.Tweening;
using GarnoNo;

public class ObstacleHandler : BaseItemHandler
{
    private RigidbodyType2D initialBodyType;
    
    [SerializeField] private MeshFilter childMesh;
    
    private void Awake ()
    {
        if (rigidbody2d != null)
        {
            initialBodyType = rigidbody2d.bodyType;
            rigidbody2d.bodyType = RigidbodyType2D.Kinematic;
        }

        InitialScale = transform.localScale;
        InitialPos = transform.localPosition;

        // Obstacles without a child mesh keep their own colour; others take the level's bar
        // colour.
        if (childMesh == null) return;
        childMesh.ChangeMeshColor(MonoSingleton<LevelColorManager>.Instance.GetBarColor());
    }

    public void RevertBack()
    {
        transform.localScale = InitialScale;
        
        if (rigidbody2d != null)
        {
            rigidbody2d.bodyType = initialBodyType;
        }
    }
}
