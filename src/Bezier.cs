using UnityEngine;

/// <summary>
/// A cubic curve from p0 to p3; each handle is an offset from its own end point.
/// </summary>
public class Bezier {
    public Vector3 p0;
    public Vector3 p1;
    public Vector3 p2;
    public Vector3 p3;

    public Bezier(Vector3 start, Vector3 startHandle, Vector3 endHandle, Vector3 end) {
        p0 = start;
        p1 = startHandle;
        p2 = endHandle;
        p3 = end;
    }

    public Vector3 GetPointAtTime(float t) {
        float u = 1 - t;
        return p0 * (u * u * u) + (p0 + p1) * (3 * u * u * t) + (p3 + p2) * (3 * u * t * t) + p3 * (t * t * t);
    }
}
