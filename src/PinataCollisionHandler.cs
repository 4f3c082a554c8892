/*
 * Relays every 2D collision on this object to the assigned pinata handler.
 */
using UnityEngine;
using GarnoNo;

public class PinataCollisionHandler : RGMonoBehaviour
{
    [SerializeField] private PinataHandler pinataHandler;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        pinataHandler.OnCollision(collision);
    }
}
