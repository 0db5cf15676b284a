/*
 * Tests vectors for approximate equality: two points match when their squared distance is below
 * 0.001, that is, closer than about 0.0316 units. The Transform overload compares world x and y
 * only.
 */
using UnityEngine;

public static class VectorHelper
{
    public static bool V2Equal(Vector2 v1, Vector2 v2)
    {
        return Vector2.SqrMagnitude(v1 - v2) < 0.001f;
    }

    public static bool V2Equal(Transform t1, Transform t2)
    {
        var v1 = new Vector2(t1.position.x, t1.position.y);
        var v2 = new Vector2(t2.position.x, t2.position.y);
        return Vector2.SqrMagnitude(v1 - v2) < 0.001f;
    }

    public static bool V3Equal(Vector3 v1, Vector3 v2)
    {
        return Vector3.SqrMagnitude(v1 - v2) < 0.001f;
    }
}
