/*
 * Finds the target whose projected screen rectangle lies nearest the aim point and returns a unit
 * direction toward it, or zero. Each call scans GameMode's target list and skips targets that are
 * not in camera or that lie farther than the radius fixed at construction. It measures each
 * distance as the gap from the aim point to the rectangle's edge.
 */
using UnityEngine;
using _3DArmory;

public class AimingHelper
{
    float _autoAimRadius;

    public AimingHelper(float aimRadius)
    {
        _autoAimRadius = aimRadius;
    }

    #region Public

    public Vector2 CalculateAutoaim()
    {
        if (IsThereTargets())
            return GetClosestToAimDirection().normalized;

        return Vector2.zero;
    }

    #endregion

    #region Private

    private bool IsThereTargets()
    {
        return GameMode.instance.Targets.Count > 0;
    }

    private Vector2 GetClosestToAimDirection()
    {
        var targetables = GameMode.instance.Targets;
        var result = Vector2.zero;

        // The -1 sentinel makes the first in-range target the initial best. An aim point inside a
        // rectangle gives distance 0, which wins and yields a zero result.
        float closestAimDistance = -1;

        for (int i = 0; i < targetables.Count; i++)
        {
            var targetable = targetables[i];

            if (!targetable.IsFitsInCamera)
                continue;

            Rect projRect = targetable.BoundsProjectionToMainScreen;
            Vector2 direction = CalculateDirection(projRect);

            if (direction.magnitude > _autoAimRadius)
                continue;

            float distance = direction.magnitude;

            if (closestAimDistance < 0 || distance < closestAimDistance)
            {
                closestAimDistance = distance;
                result = direction;
            }
        }

        return result;
    }

    private Vector2 CalculateDirection(Rect projection)
    {
        Vector2 aimPoint = Utilities.GetAimPoint();

        if (projection.Contains(aimPoint))
            return Vector3.zero;

        // Aim point within the rectangle's height: only the horizontal gap to the nearer side
        // counts. Example: rectangle x 100–200, y 100–200, aim (250,150) gives (-50,0).
        if (aimPoint.y > projection.yMin && aimPoint.y < projection.yMax)
        {
            if (aimPoint.x > projection.xMax)
                return new Vector2(projection.xMax - aimPoint.x, 0);
            else if (aimPoint.x < projection.xMin)
                return new Vector2(projection.xMin - aimPoint.x, 0);
        }
        else
        {
            // Above or below: X aims at the box centre, Y is the gap to the nearest horizontal
            // edge, with the sign as edge minus aim.
            if (aimPoint.y > projection.yMax)
                return new Vector2(projection.center.x - aimPoint.x, projection.yMax - aimPoint.y);
            else if (aimPoint.y < projection.yMin)
                return new Vector2(projection.center.x - aimPoint.x, projection.yMin - aimPoint.y);
        }

        // Reached when the aim point sits exactly on a boundary line that the strict comparisons
        // above exclude; it returns the vector to the centre.
        return projection.center - aimPoint;
    }

    #endregion
}
