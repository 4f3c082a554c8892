/*
 * A point on an aim path: a plain Vector3 converts to a shown, unforced point and converts back to
 * its position.
 */
using UnityEngine;

public struct AimPathPoint
{

    public Vector3 pos;
    public bool isShown;
    public bool isForced;

    public static implicit operator AimPathPoint(Vector3 v) => new AimPathPoint()
    {
        pos = v,
        isShown = true
    };
    public static implicit operator Vector3(AimPathPoint a) => a.pos;

}
