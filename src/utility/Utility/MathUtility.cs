/*
 * Tests 2D points against polygons and segments with one fixed tolerance; InPolygon checks each
 * edge with IsOnline first, so a point on the boundary returns true before the crossing count
 * decides.
 */
using System.Collections.Generic;
using UnityEngine;

public static class MathUtility
{
    private const float OnlineEpsilon = 0.001f;

    /// <summary>
    /// Point in polygon (even-odd rule); a point on an edge counts as inside.
    /// </summary>
    public static bool InPolygon(Vector2 point, List<Vector2> polygon)
    {
        bool inside = false;
        for (int i = 0, j = polygon.Count - 1; i < polygon.Count; j = i++)
        {
            Vector2 a = polygon[i];
            Vector2 b = polygon[j];
            if (IsOnline(point, a, b))
            {
                return true;
            }
            // Flips for each edge that straddles the point's height and crosses its row to the
            // right; straddling keeps b.y - a.y nonzero.
            if ((a.y > point.y) != (b.y > point.y)
                && point.x < (b.x - a.x) * (point.y - a.y) / (b.y - a.y) + a.x)
            {
                inside = !inside;
            }
        }
        return inside;
    }

    /// <summary>
    /// Is the point on the segment a-b.
    /// </summary>
    public static bool IsOnline(Vector2 point, Vector2 a, Vector2 b)
    {
        Vector2 ab = b - a;
        Vector2 ap = point - a;
        float length = ab.magnitude;
        if (length < OnlineEpsilon)
        {
            return ap.magnitude < OnlineEpsilon;
        }
        float cross = ab.x * ap.y - ab.y * ap.x;
        float dot = ab.x * ap.x + ab.y * ap.y;
        // Cross over length is the distance from the line; dot must lie within 0 and length
        // squared, widened by epsilon times length.
        return Mathf.Abs(cross) / length < OnlineEpsilon && dot >= -OnlineEpsilon * length && dot <= length * length + OnlineEpsilon * length;
    }
}
