// Stand-in for the PlanarReflection script of Unity's Standard Assets (Water): its two matrix helpers.
using UnityEngine;

public static class PlanarReflection
{
    /// <summary>Reflection about the plane (n, d), n of unit length: I - 2nnᵀ with the translation -2dn.</summary>
    public static Matrix4x4 CalculateReflectionMatrix(Matrix4x4 reflectionMat, Vector4 plane)
    {
        for (int row = 0; row < 3; row++)
        {
            for (int column = 0; column < 3; column++)
            {
                reflectionMat[row, column] = (row == column ? 1f : 0f) - 2f * plane[row] * plane[column];
            }
            reflectionMat[row, 3] = -2f * plane[3] * plane[row];
            reflectionMat[3, row] = 0f;
        }
        reflectionMat[3, 3] = 1f;
        return reflectionMat;
    }

    /// <summary>Moves the projection's near plane onto clipPlane (given in camera space), so what lies behind it is clipped.</summary>
    public static Matrix4x4 CalculateObliqueMatrix(Matrix4x4 projection, Vector4 clipPlane)
    {
        Vector4 q = projection.inverse * new Vector4(System.Math.Sign(clipPlane.x), System.Math.Sign(clipPlane.y), 1f, 1f);
        float dot = clipPlane.x * q.x + clipPlane.y * q.y + clipPlane.z * q.z + clipPlane.w * q.w;
        Vector4 c = clipPlane * (2f / dot);
        for (int column = 0; column < 4; column++)
        {
            projection[2, column] = c[column] - projection[3, column];
        }
        return projection;
    }
}
