/*
 * Stores scale and position vectors and exposes the inherited 2D rigidbody.
 */
using GarnoNo;
using UnityEngine;

public class BaseItemHandler : RGMonoBehaviour
{
    public Vector3 InitialScale;
    public Vector3 InitialPos;
    public Vector3 ModifiedPos;
    
    public Rigidbody2D GetRigidBody2D()
    {
        return rigidbody2d;
    }
}
