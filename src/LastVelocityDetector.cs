/*
 * Records the body's velocity on every physics step for later reads.
 */
using UnityEngine;
using GarnoNo;
public class LastVelocityDetector : RGMonoBehaviour
{
    public Vector2 LastVelocity { get; set; }

    private void FixedUpdate()
    {
        LastVelocity = rigidbody2d.velocity;
    }
}
