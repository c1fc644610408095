/*
 * Static 2D geometry helpers on Vector2 points, with fixed tolerances for comparing values, points
 * and angles. The segment tests share one scheme: IsRectangleOverlap rejects segments whose padded
 * bounding boxes miss, and IsSegmentIntersect classifies by the signs of Cross2D products.
 * LineIntersection or LineIntersection2 then solve for the crossing point. LineIntersection keeps
 * its point in a static field read back through GetLastIntersection, so that read must follow the
 * call before another call overwrites it. Angle helpers measure 0 to 360 between directions
 * through Unity's Vector3.SignedAngle.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FenvoVan
{
    public class CRUtility
    {
        /// <summary>
        /// Read-only tuning values: the static fields are private and exposed only through getters,
        /// in the same units as the point coordinates.
        /// </summary>
        private static float m_adsorptionDistance = 600;
        public static float AdsorptionDistance
        {
            get { return m_adsorptionDistance;  }
        }
        //建筑线的碰撞距离,小于这个距离认为两条墙发生碰撞
        private static float m_collisionDistance = 750;
        public static float CollisionDistance
        {
            get { return m_collisionDistance; }
        }
        private static float m_minLineAngle = 20;
        public static float MinLineAngle
        {
            get { return m_minLineAngle; }
        }
        private static float m_parallelLineAngle = 18;
        public static float ParallelLineAngle
        {
            get { return m_parallelLineAngle; }
        }

        public const float MeterUnit     = 0.001f;  // 1 m
        public const float MeterUnitInv  = 1000.0f; // 1 mm
        public  const float EPSINON = 0.01f;
        public const float PointEPSINON = 1f;
        public const float AngleEPSINON = 1f;

        /// <summary>
        /// Tolerance checks here are open intervals, so the bound itself does not count as equal.
        /// </summary>
        public static bool LikeEqual(float v1, float v2)
        {
            return v1 > v2 - EPSINON && v1 < v2 + EPSINON;
        }
        /// <summary>
        /// Example: PointLikeEqual(5, 5.5) is true, PointLikeEqual(5, 6) is false.
        /// </summary>
        public static bool PointLikeEqual(float v1, float v2)
        {
            return v1 > v2 - PointEPSINON && v1 < v2 + PointEPSINON;
        }
        public static bool PointLikeEqual(Vector2 p1, Vector2 p2)
        {
            return p1.x > p2.x - PointEPSINON && p1.x < p2.x + PointEPSINON
                && p1.y > p2.y - PointEPSINON && p1.y < p2.y + PointEPSINON;
        }
        /// <summary>
        /// The default tolerance is AngleEPSINON; callers may pass a wider one.
        /// </summary>
        public static bool AngleLikeEqual(float v1, float v2, float epsinon = AngleEPSINON)
        {
            return v1 > v2 - epsinon && v1 < v2 + epsinon;
        }
            /// Calculate the intersection of two line segments.
            /// The return value is 1 if the intersection is p1 - p2 and p3 - p4, and the intersection is returned p;
            /// the intersection is 2 if it is coincident, and the intersection is not returned;
            /// the intersection is 0 if it does not intersect, and the intersection is not returned.
        public static int LineIntersection(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
        {
            // Returns 1 with the point stored, 2 for coincident or near-parallel segments, 0
            // otherwise; the stored point is reset to (0,0) first, so after a 0 or 2 result
            // GetLastIntersection reads (0,0).
            int IsIntersect = 0;
            m_tmpIntersection.x = 0;
            m_tmpIntersection.y = 0;

            IsIntersect = IsSegmentIntersect(p1, p2, p3, p4);
            if (IsIntersect == 1)
            {
                float X0 = Cross2D(p1, p2, p3, p4);
                // Crossing segments whose direction cross product is under 1000 in size give 2
                // instead of a division by a near-zero value. Example: (0,0)-(2000,0) and
                // (1000,-1000)-(1000,1000) give X0 = -4000000 and the point (1000,0).
                if (Mathf.Abs(X0) >= CRUtility.MeterUnitInv)
                {
                    m_tmpIntersection.x = ((p2.x - p1.x) * (p4.x - p3.x) * (p3.y - p1.y) + (p2.y - p1.y) * (p4.x - p3.x) * p1.x - (p2.x - p1.x) * (p4.y - p3.y) * p3.x) / X0;
                    m_tmpIntersection.y = -((p2.y - p1.y) * (p4.y - p3.y) * (p3.x - p1.x) + (p2.x - p1.x) * (p4.y - p3.y) * p1.y - (p2.y - p1.y) * (p4.x - p3.x) * p3.y) / X0;
                }
                else
                {
                    IsIntersect = 2;
                }
            }

            return IsIntersect;
        }
        /// <summary>
        /// Shared by every LineIntersection call, not per caller.
        /// </summary>
        private static Vector2 m_tmpIntersection;
        public static Vector2 GetLastIntersection()
        {
            return m_tmpIntersection;
        }

        /// <summary>
        /// Same classification as LineIntersection, but the point comes back through interPoint
        /// instead of shared state.
        /// </summary>
        public static int SegmentIntersection(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4, out Vector2 interPoint)
        {
            int IsIntersect = 0;
            interPoint.x = 0;
            interPoint.y = 0;
            IsIntersect = IsSegmentIntersect(p1, p2, p3, p4);
            if (IsIntersect == 1)
            {
                if (!LineIntersection2(p1, p2, p3, p4, out interPoint))
                {
                    IsIntersect = 2;
                }
            }

            return IsIntersect;
        }

        /// <summary>
        /// Treats both inputs as infinite lines with no segment check; returns false with
        /// interPoint at (0,0) when the directions' cross product is under 1000 in size.
        /// </summary>
        public static bool LineIntersection2(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4, out Vector2 interPoint)
        {
            bool IsIntersect = false;
            interPoint.x = 0;
            interPoint.y = 0;

            float X0 = Cross2D(p1, p2, p3, p4);
            if (Mathf.Abs(X0) >= CRUtility.MeterUnitInv)
            {
                interPoint.x = ((p2.x - p1.x) * (p4.x - p3.x) * (p3.y - p1.y) + (p2.y - p1.y) * (p4.x - p3.x) * p1.x - (p2.x - p1.x) * (p4.y - p3.y) * p3.x) / X0;
                interPoint.y = -((p2.y - p1.y) * (p4.y - p3.y) * (p3.x - p1.x) + (p2.x - p1.x) * (p4.y - p3.y) * p1.y - (p2.y - p1.y) * (p4.x - p3.x) * p3.y) / X0;
                return true;
            }
            return IsIntersect;
        }

        public static int IsSegmentIntersect(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
        {
            int IsIntersect = 0;
            // Cheap rejection first: bounding boxes padded by PointEPSINON must overlap.
            if (!IsRectangleOverlap(p1, p2, p3, p4))
            {
                return 0;
            }

            // v0 and v1 give the sides of p3 and p4 relative to p1-p2, v2 and v3 the sides of p1
            // and p2 relative to p3-p4; values under 1000 in size are snapped to 0, so
            // near-touching counts as touching.
            float v0 = Cross2D(p1, p2, p1, p3);
            float v1 = Cross2D(p1, p2, p1, p4);
            float v2 = Cross2D(p3, p4, p3, p1);
            float v3 = Cross2D(p3, p4, p3, p2);
            if (Mathf.Abs(v0) < CRUtility.MeterUnitInv)
            {
                v0 = 0;
            }
            if (Mathf.Abs(v1) < CRUtility.MeterUnitInv)
            {
                v1 = 0;
            }
            if (Mathf.Abs(v2) < CRUtility.MeterUnitInv)
            {
                v2 = 0;
            }
            if (Mathf.Abs(v3) < CRUtility.MeterUnitInv)
            {
                v3 = 0;
            }
            // coincident
            if (v0 == 0 && v1 == 0)
            {
                // Both ends of the second segment lying on the first line means collinear; with
                // overlapping boxes this is reported as 2.
                IsIntersect = 2;
            }
            // intersection
            else if (v0 * v1 <= CRUtility.EPSINON && v2 * v3 <= CRUtility.EPSINON)
            {
                // Each pair lies on opposite sides or touches, so the segments cross; one end
                // exactly on the other line still counts.
                IsIntersect = 1;
            }

            return IsIntersect;
        }

        public static bool LineParallel(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
        {
            Vector2 v1 = (p2 - p1).normalized;
            Vector2 v2 = (p4 - p3).normalized;
            // Uses unit directions, so this is the sine of the angle between them: below 0.01,
            // about 0.57 degrees either way, counts as parallel.
            if (Mathf.Abs(v1.x * v2.y - v1.y * v2.x) < CRUtility.EPSINON)
            {
                return true;
            }

            return false;
        }

        public static bool IsSlashLine(Vector2 p1, Vector2 p2)
        {
            // False when the segment is within 1 of vertical or horizontal, judged by coordinate
            // differences; true for any other slope.
            if ((p1.x > p2.x - CRUtility.PointEPSINON && p1.x < p2.x + CRUtility.PointEPSINON)
                || (p1.y > p2.y - CRUtility.PointEPSINON && p1.y < p2.y + CRUtility.PointEPSINON))
            {
                return false;
            }

            return true;
        }

        public static bool IsLineNearHorizontal(Vector2 p1, Vector2 p2)
        {
            // An exact 45-degree line is not horizontal here, since the comparison is strict.
            return Mathf.Abs(p1.x - p2.x) > Mathf.Abs(p1.y - p2.y);
        }

        //cross product
        public static float Cross2D(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
        {
            // Equals d1.y*d2.x - d1.x*d2.y, the negative of the usual z cross product: with x
            // right and y up it is negative when the second direction turns counter-clockwise,
            // e.g. (1,0) then (0,1) gives -1.
            return (p2.y - p1.y) * (p4.x - p3.x) - (p2.x - p1.x) * (p4.y - p3.y);
        }

        // i.e. dot_product
        public static float Dot2D(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
        {
            return (p2.x - p1.x) * (p4.x - p3.x) + (p2.y - p1.y) * (p4.y - p3.y);
        }

        /// <summary>
        /// Open box between the two corners, widened by epsinon on each side.
        /// </summary>
        public static bool IsInRectangle(Vector2 p, Vector2 p1, Vector2 p2, float epsinon = CRUtility.PointEPSINON)
        {
            return (p.x > Mathf.Min(p1.x, p2.x) - epsinon && p.x < Mathf.Max(p1.x, p2.x) + epsinon
                && p.y > Mathf.Min(p1.y, p2.y) - epsinon && p.y < Mathf.Max(p1.y, p2.y) + epsinon);
        }

        public static bool IsRectangleOverlap(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
        {
            return Mathf.Min(p1.x, p2.x) < Mathf.Max(p3.x, p4.x) + CRUtility.PointEPSINON 
                && Mathf.Min(p1.y, p2.y) < Mathf.Max(p3.y, p4.y) + CRUtility.PointEPSINON
                    && Mathf.Min(p3.x, p4.x) < Mathf.Max(p1.x, p2.x) + CRUtility.PointEPSINON
                && Mathf.Min(p3.y, p4.y) < Mathf.Max(p1.y, p2.y) + CRUtility.PointEPSINON;
        }

        /// <summary>
        /// Needs at least three vertices; a point left of any edge by Cross2D's sign is outside, so
        /// vertices must run clockwise with y up. Points on an edge count as inside.
        /// </summary>
        public static bool IsInConvexPolygon(List<Vector2> polygon, Vector2 point)
        {
            if (polygon.Count < 3)
            {
                return false;
            }

            for (int i = 0; i < polygon.Count; ++ i)
            {
                Vector2 p1 = polygon[i];
                Vector2 p2 = (i < polygon.Count - 1) ? polygon[i + 1] : polygon[0];
                if (Cross2D(p1, p2, p1, point) < 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Angle at p1, from p1-p2 to p1-p3.
        /// </summary>
        public static float LineAngle(Vector2 p1, Vector2 p2, Vector2 p3, bool bClockwise)
        {
            // 2D points map onto the x-z plane so the angle is measured around Unity's up axis.
            Vector3 v1 = new Vector3(p2.x - p1.x, 0, p2.y - p1.y);
            Vector3 v2 = new Vector3(p3.x - p1.x, 0, p3.y - p1.y);

            return VectorAngle(v1, v2, bClockwise);
        }

        /// <summary>
        /// Angle between the directions of two separate segments; their start points need not
        /// coincide.
        /// </summary>
        public static float LineAngle(Vector2 L1P1, Vector2 L1P2, Vector2 L2P1, Vector2 L2P2, bool bClockwise)
        {
            Vector3 v1 = new Vector3(L1P2.x - L1P1.x, 0, L1P2.y - L1P1.y);
            Vector3 v2 = new Vector3(L2P2.x - L2P1.x, 0, L2P2.y - L2P1.y);

            return VectorAngle(v1, v2, bClockwise);
        }

        /// <summary>
        /// 表示从from到to的顺时针角度范围[0, 360]
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="bClockswise">是否顺时针旋转测量</param>
        /// <returns></returns>
        private static float VectorAngle(Vector3 from, Vector3 to, bool bClockswise)
        {
            /// Returns the signed angle in degrees between from and to.
            /// 该方法的结果是顺时针的结果范围[-180, 180]
            /// Always returns the signed angle assuming from and to are in the same plane, 
            /// based on the angle between them, going counter clockwise around the provided axis. 
            /// 返回符号角度（以度为单位）
            float angle = Vector3.SignedAngle(from, to, Vector3.up);
            // Shifts [-180,180] into [0,360): around up, from 2D (1,0) to (0,1) SignedAngle gives
            // -90, which becomes 270.
            if (angle < 0)
            {
                angle = 360 + angle;
            }
            // That example returns 270 clockwise and 90 otherwise; equal directions return 0
            // clockwise and 360 otherwise.
            return bClockswise ? angle : 360 - angle;
        }

        /// <summary>
        /// Largest axis difference, not Euclidean length: (0,0) to (3,4) gives 4.
        /// </summary>
        public static float LineDistance(Vector2 p1, Vector2 p2)
        {
            return Mathf.Max(Mathf.Abs(p2.x - p1.x), Mathf.Abs(p2.y - p1.y));
        }

        /// <summary>
        /// Squared distance with no square root; compare it against squared thresholds.
        /// </summary>
        public static float SqrDistPoint2Point(Vector2 p1, Vector2 p2)
        {
            return (p1.x - p2.x) * (p1.x - p2.x) + (p1.y - p2.y) * (p1.y - p2.y);
        }
        // 距离
        public static float DistPoint2Line(Vector2 point, Vector2 lineP1, Vector2 lineP2, out Vector2 projectionPoint)
        {
            // Projects onto the infinite line through both points, so projectionPoint can fall
            // outside the segment; the returned value is the perpendicular distance.
            var line = lineP2 - lineP1;
            var proj1 = point - lineP1;
            var proj2 = (Vector2)Vector3.Project(proj1,line);
            var disVec = proj1 - proj2;
            projectionPoint = proj2 + lineP1;
            return disVec.magnitude;
        }
    }
}
