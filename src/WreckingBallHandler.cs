using GarnoNo;
using UnityEngine;

/// <summary>
/// A ball hanging from a chain. When a chain link's joint breaks (ChainHandler reports it), the
/// ball lets go of the rest of the chain and falls free under gravity.
/// </summary>
public class WreckingBallHandler : RGMonoBehaviour
{
    // ================================================
    // INSPECTOR VARIABLES
    // ================================================
    [SerializeField]
    private Rigidbody2D ball;
    [SerializeField]
    private float fallGravityScale = 1;

    private bool isFree;

    public void OnJointBreak()
    {
        // Every link whose joint breaks reports; the ball is freed only once.
        if (isFree)
        {
            return;
        }
        isFree = true;

        foreach (Joint2D joint in ball.GetComponents<Joint2D>())
        {
            joint.enabled = false;
        }

        ball.transform.SetParent(transform.parent, true);
        ball.bodyType = RigidbodyType2D.Dynamic;
        ball.gravityScale = fallGravityScale;
    }
}
