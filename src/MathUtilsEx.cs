/*
 * Solves point = x·a + y·b + z·c for x and y by Cramer's rule, then sets z so that the three
 * weights sum to one.
 */
using UnityEngine;

[System.Serializable]
public class MathUtilsEx
{
    public static Vector3 GetBarycentricCoordinates(Vector3 a, Vector3 b, Vector3 c, Vector3 point)
    {
        // Determinant a·(b×c) of the three vertex vectors; it is zero when a, b and c are coplanar
        // with the origin, and the float divisions then give infinity or NaN.
        float fTotalArea = a.x * (b.y * c.z - c.y * b.z) +
        b.x * (c.y * a.z - a.y * c.z) +
        c.x * (a.y * b.z - b.y * a.z);

        Vector3 retVal = new Vector3();
        retVal.x = (b.x * c.y - c.x * b.y) * point.z + point.x * (b.y * c.z - c.y * b.z) + point.y * (c.x * b.z - b.x * c.z);
        retVal.x /= fTotalArea;
        retVal.y = (c.x * a.y - a.x * c.y) * point.z + point.x * (c.y * a.z - a.y * c.z) + point.y * (a.x * c.z - c.x * a.z);
        retVal.y /= fTotalArea;
        retVal.z = 1f - retVal.x - retVal.y;
        return retVal;
    }
}
