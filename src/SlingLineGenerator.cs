/*
 * Fills the line renderer with a downward half-sine arc whenever inspector values change.
 * pointCount points are spread evenly from -xDistance to xDistance, and y dips to -yDistance at
 * the middle. GetLineWidth reports the renderer's start width.
 */
using UnityEngine;
using System.Collections.Generic;

public class SlingLineGenerator : MonoBehaviour
{
    public float xDistance = 1, yDistance = 1;
    public int pointCount = 10;

    LineRenderer line => _line ?? (_line = GetComponent<LineRenderer>());
    LineRenderer _line;

    void OnValidate()
    {
        UpdateLine();
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public float GetLineWidth()
    {
        return line.startWidth;
    }

    void UpdateLine()
    {
        var points = new List<Vector3>();

        for (int i = 0; i < pointCount; i++)
        {
            var p = new Vector3();
            // Maps i onto 0..1. For example, with pointCount 3, i 1 gives 0.5, so x is 0 and y is
            // sin(PI/2) times -yDistance, which is -yDistance.
            var inverseLerpParam = Mathf.InverseLerp(0, pointCount - 1, i);
            p.x = Mathf.Lerp(-xDistance, xDistance, inverseLerpParam);
            p.y = Mathf.Sin(Mathf.Lerp(0, Mathf.PI, inverseLerpParam)) * -yDistance;

            points.Add(p);
        }

        line.positionCount = points.Count;
        line.SetPositions(points.ToArray());
    }
}
