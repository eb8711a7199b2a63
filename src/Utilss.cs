using UnityEngine;

public static class Utilss
{
    /// <summary>
    /// The z rotation in degrees (counter-clockwise positive) that turns "to" onto "from", e.g.
    /// from right to up gives -90: Quaternion.Euler(0, 0, angle) then points the up axis along from.
    /// </summary>
    public static float AngleBetweenVectors(Vector2 from, Vector2 to)
    {
        return Vector2.SignedAngle(to, from);
    }
}
