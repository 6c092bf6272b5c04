/*
 * Holds four control points and evaluates the cubic curve they define, along with its velocity and
 * direction at parameter t.
 */
using UnityEngine;

public class BezierCurve : MonoBehaviour
{
    public Vector3[] points;

    public Vector3 GetPoint(float t)
    {
        return Bezier.GetPoint(points[0], points[1], points[2], points[3], t);
    }

    public Vector3 GetVelocity(float t)
    {
        // Subtracting transform.position keeps only the rotation and scale applied by
        // TransformPoint, which turns the derivative into a world-space direction.
        return transform.TransformPoint(Bezier.GetFirstDerivative(points[0], points[1], points[2], points[3], t)) - transform.position;
    }

    public Vector3 GetDirection(float t)
    {
        return GetVelocity(t).normalized;
    }

    public void Reset()
    {
        points = new Vector3[]
 {
   new Vector3(1f, 0f, 0f),
   new Vector3(2f, 0f, 0f),
   new Vector3(3f, 0f, 0f),
   new Vector3(4f, 0f, 0f)
 };
    }
}
