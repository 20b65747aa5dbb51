using UnityEngine;

/// <summary>
/// Finds the ground under a point.
/// </summary>
public static class SetGroundPosition
{
    /// <summary>
    /// Casts down from offset above pos; the hit point, else pos.
    /// </summary>
    public static Vector3 GetGroundPosition(Vector3 pos, float offset, LayerMask layer)
    {
        RaycastHit hit;
        if (Physics.Raycast(pos + Vector3.up * offset, -Vector3.up, out hit, float.PositiveInfinity, layer))
        {
            return hit.point;
        }
        return pos;
    }
}
