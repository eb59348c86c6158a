/*
 * Static 2D angle helpers that work in degrees, plus cached zero and one vectors.
 */
using UnityEngine;

public class Utilities
{
    public static readonly Vector2 v2_zero = Vector2.zero;
    public static readonly Vector3 v3_zero = Vector3.zero;
    public static readonly Vector2 v2_one = Vector2.one;
    public static readonly Vector3 v3_one = Vector3.one;

    public static float DegFromVector2(Vector2 p_vector2)
    {
        // For example, (0, 1) gives 90 and (-1, 0) gives 180; results fall between -180 and 180.
        return Mathf.Atan2(p_vector2.y, p_vector2.x) * Mathf.Rad2Deg;
    }

    public static Vector2 DegtoVector2(float angle)
    {
        return new Vector2(Mathf.Cos(Mathf.Deg2Rad * angle), Mathf.Sin(Mathf.Deg2Rad * angle));
    }

    /// <summary>
    /// Rotates counter-clockwise using the standard 2D rotation matrix, so (1, 0) rotated by 90
    /// becomes about (0, 1).
    /// </summary>
    public static Vector2 Rotate(Vector2 rotationVector, float degrees)
    {
        var sin = Mathf.Sin(degrees * Mathf.Deg2Rad);
        var cos = Mathf.Cos(degrees * Mathf.Deg2Rad);

        var tx = rotationVector.x;
        var ty = rotationVector.y;
        rotationVector.x = cos * tx - sin * ty;
        rotationVector.y = sin * tx + cos * ty;

        return rotationVector;
    }

    public static float Angle(Vector2 vec1, Vector2 vec2)
    {
        // Subtracting 180 turns the vec2-to-vec1 direction into vec1-to-vec2, and adding 360 to
        // negative results maps the range to 0 up to just under 360. For vec1 (0, 0) and vec2 (1,
        // 0): Atan2(0, -1) is 180, and 180 minus 180 gives 0.
        float angle = Mathf.Atan2(vec1.y - vec2.y, vec1.x - vec2.x) * Mathf.Rad2Deg - 180;
        if (angle < 0) angle += 360;
        return angle;
    }
}
