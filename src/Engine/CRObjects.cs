/*
 * Models a 2D floor plan as a graph. CRPoint vertices keep the CRLine edges that touch them, and a
 * CRLine registers itself with both endpoints when it is built or re-pointed, so adjacency is
 * recorded on both sides. CRRegion holds an ordered ring of points in which each point and its
 * successor (wrapping to the first) form an edge. It edits that ring by inserting and replacing
 * points, splitting along a path of points, or merging with a neighbour across a shared line.
 * Closeness tests use a one-unit box or CRUtility tolerances, and CRUndoRegion and CRUndoSlice are
 * plain snapshot holders.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FenvoVan
{
    public class CRPoint
    {
        /// <summary>
        /// Position of the point; after construction it changes only through SetPoint.
        /// </summary>
        Vector2 m_point;
        /// <summary>
        /// Lines touching this point. CRLine's constructor and ChangeP1/ChangeP2 add to it through
        /// WithLine, and ChangeP1/ChangeP2 remove from it through RemoveLine.
        /// </summary>
        List<CRLine> m_Lines = new List<CRLine>();
        string m_name;
        public bool debugShow = false;
        public int tempIdx;
        public bool m_isRoof = false;
        /// <summary>
        /// Number of lines in m_Lines whose isRoof was set when they were attached or removed;
        /// WithLine and RemoveLine maintain it and it never drops below zero.
        /// </summary>
        public int m_roofLineCount = 0;

        public CRPoint(float X, float Y, string Name = "", bool IsRoof = false)
        {
            m_point.x = X;
            m_point.y = Y;
            m_name = Name;
            m_isRoof = IsRoof;
        }

        public float x
        {
            get { return m_point.x; }
        }

        public float y
        {
            get { return m_point.y; }
        }

        public Vector2 point
        {
            get
            {
                return m_point;
            }
        }

        public string name
        {
            get { return m_name; }
        }

        public bool isRoof
        {
            get { return m_isRoof; }
            set { m_isRoof = value; }
        }

        public int RoofLineCount
        {
            get { return m_roofLineCount; }
        }

        /// <summary>
        /// Compares the coordinates exactly and returns true only when at least one actually
        /// changed, so callers can tell whether the point moved.
        /// </summary>
        public bool SetPoint(float X, float Y)
        {
            if (m_point.x != X || m_point.y != Y)
            {
                m_point.x = X;
                m_point.y = Y;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Treats two points as the same when both axis differences are strictly under one unit,
        /// which is a square window rather than a radius. For example, (0,0) against (0.9,-0.5) is
        /// true, but against (1,0) it is false.
        /// </summary>
        public bool LikeEqual(CRPoint p2)
        {
            return m_point.x > p2.x - 1 && m_point.x < p2.x + 1 && m_point.y > p2.y - 1 && m_point.y < p2.y + 1;
        }

        public bool LikeEqual(Vector2 p2)
        {
            return m_point.x > p2.x - 1 && m_point.x < p2.x + 1 && m_point.y > p2.y - 1 && m_point.y < p2.y + 1;
        }

        /// <summary>
        /// Scans this point's lines and returns the first one with p2 at either end, or null when
        /// no line connects them.
        /// </summary>
        public CRLine GetLine(CRPoint p2)
        {
            CRLine otherLine = null;
            foreach (CRLine Line in withLines)
            {
                if (Line.p1 == p2 || Line.p2 == p2)
                {
                    otherLine = Line;
                    break;
                }
            }
            return otherLine;
        }

        
        /// <summary>
        /// A point may be removed when it has no lines, or when it has exactly two lines whose far
        /// ends lie nearly opposite, within CRUtility.ParallelLineAngle of 180 degrees. That is the
        /// case for a point sitting in the middle of a straight wall; any other line count returns
        /// false.
        /// </summary>
        public bool CanDelete()
        {
            if (withLines.Count <= 0)
            {
                return true;
            }

            if (withLines.Count == 2)
            {
                CRLine L1 = m_Lines[0];
                CRLine L2 = m_Lines[1];
                CRPoint p1 = L1.p1 == this ? L1.p2 : L1.p1;
                CRPoint p2 = L2.p1 == this ? L2.p2 : L2.p1;
                float angle = CRUtility.LineAngle(this.point, p1.point, p2.point, true);
                return CRUtility.AngleLikeEqual(angle, 180, CRUtility.ParallelLineAngle);
            }

            return false;
        }
        
        public List<CRLine> withLines
        {
            get { return m_Lines; }
        }

        /// <summary>
        /// Adds the line only once, so repeated registration from constructors or ChangeP1/ChangeP2
        /// cannot double it or the roof count.
        /// </summary>
        public void WithLine(CRLine Line)
        {
            bool bExist = false;
            foreach (CRLine L in m_Lines)
            {
                if (L == Line)
                {
                    bExist = true;
                    break;
                }
            }

            if (!bExist)
            {
                m_Lines.Add(Line);
                if (Line.isRoof)
                {
                    m_roofLineCount++;
                }
            }
        }

        /// <summary>
        /// Decrements the roof count only when the line was actually in the list and is marked as
        /// roof.
        /// </summary>
        public void RemoveLine(CRLine line)
        {
            if(m_Lines.Remove(line))
            {
                if (line.isRoof)
                {
                    if(m_roofLineCount > 0)
                        m_roofLineCount--;
                }
            }
        }

        /// <summary>
        /// Among this point's lines other than ignoreLine, picks the one whose far end gives the
        /// smallest angle against the direction lineP1→lineP2, as measured by CRUtility.LineAngle
        /// in the requested rotation. minAngle starts at 360, so it stays 360 and the result is
        /// null when nothing qualifies.
        /// </summary>
        public CRLine GetLineWithMinAngle(Vector2 lineP1, Vector2 lineP2, bool bClockwise, CRLine ignoreLine, out float minAngle)
        {
            CRLine otherLine = null;
            minAngle = 360;
            foreach (CRLine Line in withLines)
            {
                if (ignoreLine != null && ignoreLine != Line)
                {
                    CRPoint p = (Line.p1 == this ? Line.p2 : Line.p1);
                    float angle = CRUtility.LineAngle(lineP1, lineP2, this.point, p.point, bClockwise);
                    if (angle < minAngle)
                    {
                        minAngle = angle;
                        otherLine = Line;
                    }
                }
            }
            return otherLine;
        }

        public override string ToString()
        {
            return name + "(" + x + "," + y + ")";
        }
    }

    public class CRLine
    {
        CRPoint m_p1, m_p2;
        string m_name;
        int m_WallType;
        string m_DecoStyle;
        string m_DecoStyle2;

        public int tempNum;
        public int tempSet = 0;
        public bool m_isRoof = false;
        public bool isNewLine = true;

        /// <summary>
        /// The constructor attaches the new line to both endpoints straight away, so a point's
        /// withLines list includes every line built on it.
        /// </summary>
        public CRLine(CRPoint P1, CRPoint P2, string Name = "", bool IsRoof = false)
        {
            m_p1 = P1;
            m_p2 = P2;
            m_name = Name;
            m_isRoof = IsRoof;
            m_p1.WithLine(this);
            m_p2.WithLine(this);
        }

        public CRPoint p1
        {
            get { return m_p1; }
        }

        public CRPoint p2
        {
            get { return m_p2; }
        }

        public string name
        {
            get { return m_name; }
        }

        public int wallType
        {
            get { return m_WallType; }
            set { m_WallType = value; }
        }

        public string decoStyle
        {
            get { return m_DecoStyle; }
            set { m_DecoStyle = value; }
        }

        public string decoStyle2
        {
            get { return m_DecoStyle2; }
            set { m_DecoStyle2 = value; }
        }

        public bool isRoof
        {
            get { return m_isRoof; }
            set { m_isRoof = value; }
        }

        /// <summary>
        /// Detaches this line from the old endpoint before attaching it to the new one, which keeps
        /// both points' line lists and roof counts consistent; passing the current endpoint does
        /// nothing.
        /// </summary>
        public void ChangeP1(CRPoint P1)
        {
            if (m_p1 != P1)
            {
                m_p1.RemoveLine(this);
                m_p1 = P1;
                m_p1.WithLine(this);
            }
        }

        public void ChangeP2(CRPoint P2)
        {
            if (m_p2 != P2)
            {
                m_p2.RemoveLine(this);
                m_p2 = P2;
                m_p2.WithLine(this);
            }
        }

        public bool HasPoint(CRPoint P)
        {
            return m_p1 == P || m_p2 == P;
        }

        /// <summary>
        /// A line counts as horizontal when its x extent is larger than its y extent; an exact
        /// 45-degree line reports false.
        /// </summary>
        public bool IsHorizontal()
        {
            return Mathf.Abs(m_p1.x - m_p2.x) > Mathf.Abs(m_p1.y - m_p2.y);
        }

        /// <summary>
        /// A line is degenerate when both its x and y extents are under
        /// CRUtility.AdsorptionDistance, meaning its endpoints have effectively collapsed together.
        /// </summary>
        public bool IsInvalid()
        {
            return Mathf.Abs(m_p1.x - m_p2.x) < CRUtility.AdsorptionDistance && Mathf.Abs(m_p1.y - m_p2.y) < CRUtility.AdsorptionDistance;
        }

        /// <summary>
        /// Projects the movement (mx,my) onto the line's normal and returns both endpoints shifted
        /// by that projection, so the line slides sideways without changing its length or
        /// direction. A horizontal line moves only by my, and a vertical one only by mx. For
        /// p1(0,0), p2(10,10) with mx=2, my=0: a becomes -10, c2=200, v=1 and u=-1, so the
        /// endpoints shift by (1,-1).
        /// </summary>
        public void VerticalMoving(float mx, float my, out Vector2 endP1, out Vector2 endP2)
        {
            float a = Mathf.Abs(m_p2.x - m_p1.x);
            float b = Mathf.Abs(m_p2.y - m_p1.y);
            float c2 = a * a + b * b;

            // When x and y both rise together (or both fall), the sign of a is flipped so that (b,
            // a) stays perpendicular to the line's direction.
            if ((m_p2.x > m_p1.x && m_p2.y > m_p1.y) || (m_p2.x < m_p1.x && m_p2.y < m_p1.y))
            {
                a = -a;
            }

            float v = (mx * b + my * a) * b / c2;
            float u = (mx * b + my * a) * a / c2;
            endP1.x = m_p1.x + v;
            endP1.y = m_p1.y + u;
            endP2.x = m_p2.x + v;
            endP2.y = m_p2.y + u;
        }

        /// <summary>
        /// At the chosen end (p1 when bP1, otherwise p2), finds the other line that turns least
        /// from this line in the given rotation. It skips any line leading back to this line's
        /// other end, and any line whose endpoints are within one unit of each other. The result is
        /// null, and minAngle stays 360, when there is no candidate.
        /// </summary>
        public CRLine GetLineWithMinAngle(bool bP1, bool bClockwise, out float minAngle)
        {
            CRLine otherLine = null;
            minAngle = 360;
            CRPoint P1 = bP1 ? p1 : p2;
            CRPoint P2 = bP1 ? p2 : p1;
            foreach (CRLine Line in P1.withLines)
            {
                CRPoint P3 = (Line.p1 == P1 ? Line.p2 : Line.p1);
                if (P3 == P2)
                {
                    continue;
                }
                if (Line.p1.LikeEqual(Line.p2))
                {
                    continue;
                }
                float angle = CRUtility.LineAngle(P1.point, P2.point, P3.point, bClockwise);
                if (angle < minAngle)
                {
                    minAngle = angle;
                    otherLine = Line;
                }
            }
            return otherLine;
        }

        public override string ToString()
        {
            return "[" + p1.ToString() + ", " + p2.ToString() + "]";
        }
    }

    public class CRRegion
    {
        /// <summary>
        /// The region's outline in order; entry i and entry i+1 (the last wrapping to the first)
        /// are expected to be joined by a CRLine.
        /// </summary>
        List<CRPoint> m_Points = new List<CRPoint>();
        string m_name;
        float m_area;
        Vector2 m_boxMin;
        Vector2 m_boxMax;
        /// <summary>
        /// Set when the region is created and on every InsertPoint call; cleared by CalculateArea.
        /// </summary>
        bool m_edited;
        int m_HallClass;
        float m_HallHeight = 5000;
        string m_DecoStyleTop;
        string m_FloorStyle;
        int blendNum;
        int isStyle;
        int isChangePos;
        int sortNum;
        int mainSize;
        int secondSize;

        public List<CRRegion> skyDivAreas = new List<CRRegion>();

        public CRRegion(string Name = "")
        {
            m_name = Name;
            m_area = 0;
            m_edited = true;
        }

        public List<CRPoint> withPoints
        {
            get { return m_Points; }
        }

        public string name
        {
            get { return m_name; }
        }

        public float area
        {
            get { return m_area; }
        }

        public Vector2 boxMin
        {
            get { return m_boxMin; }
        }

        public Vector2 boxMax
        {
            get { return m_boxMax; }
        }

        public bool edited
        {
            get { return m_edited; }
            set { m_edited = value; }
        }

        public int hallClass
        {
            get { return m_HallClass; }
            set { m_HallClass = value; }
        }

        public float hallHeight
        {
            get { return m_HallHeight; }
            // Clamps the height into 3000..10000, so 2000 is stored as 3000 and 12000 as 10000.
            // The 5000 default does not pass through this setter.
            set { m_HallHeight = Mathf.Max(3000, Mathf.Min(value, 10000)); }
        }

        public string decoStyleTop
        {
            get { return m_DecoStyleTop; }
            set { m_DecoStyleTop = value; }
        }

        public string floorStyle
        {
            get { return m_FloorStyle; }
            set { m_FloorStyle = value; }
        }

        public int BlendNum
        {
            get { return blendNum; }
            set { blendNum = value; }
        }

        public int IsStyle
        {
            get { return isStyle; }
            set { isStyle = value; }
        }

        public int IsChangePos
        {
            get { return isChangePos; }
            set { isChangePos = value; }
        }

        public int SortNum
        {
            get { return sortNum; }
            set { sortNum = value; }
        }

        public int MainSize
        {
            get { return mainSize; }
            set { mainSize = value; }
        }

        public int SecondSize
        {
            get { return secondSize; }
            set { secondSize = value; }
        }

        public void Clear()
        {
            m_Points.Clear();
        }

        public void AddPoint(CRPoint P)
        {
            withPoints.Add(P);
        }

        /// <summary>
        /// Copies references rather than points, so both regions then share the same CRPoint
        /// objects.
        /// </summary>
        public void ClonePoints(CRRegion R1)
        {
            m_Points.Clear();
            foreach (CRPoint point in R1.withPoints) 
            {
                m_Points.Add(point);
            }
        }

        /// <summary>
        /// Returns the ring index of P, or -1 when P is not in the ring.
        /// </summary>
        public int HasPoint(CRPoint P)
        {
            int index = -1;
            for (int i = 0; i < m_Points.Count; i++)
            {
                if (m_Points[i] == P)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// Returns the index i such that the edge from i to i+1 (wrapping) joins p1 and p2, or -1.
        /// For ring [A,B,C,D], HasLine(B,C) gives 1, and HasLine(D,A) finds A at 0, sees that B
        /// does not match, checks the last entry D and gives 3. The argument order does not matter.
        /// </summary>
        public int HasLine(CRPoint p1, CRPoint p2)
        {
            int n1 = -1;
            int n2 = -1;
            for (int i = 0; i < m_Points.Count; i++)
            {
                if (m_Points[i] == p1 || m_Points[i] == p2)
                {
                    n2 = i;
                    break;
                }
            }
            if (n2 >= 0 && n2 < m_Points.Count - 1) {
                if (m_Points[n2 + 1] == p1 || m_Points[n2 + 1] == p2)
                {
                    n1 = n2;
                }
                else if(n2 == 0)
                {
                    if (m_Points[m_Points.Count - 1] == p1 || m_Points[m_Points.Count - 1] == p2)
                    {
                        n1 = m_Points.Count - 1;
                    }
                }

            }
            return n1;
        }

        public bool RemovePoint(CRPoint P)
        {
            return m_Points.Remove(P);
        }

        /// <summary>
        /// p2 takes p1's position in the ring. If p2 is already present, p1 is only removed.
        /// Returns false when p1 is absent.
        /// </summary>
        public bool ReplacePoint(CRPoint p1, CRPoint p2)
        {
            int index = HasPoint(p1);
            if (index >= 0)
            {
                if (HasPoint(p2) < 0)
                {
                    m_Points.Insert(index, p2);
                }
                m_Points.Remove(p1);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Refuses a point within one unit of either endpoint. Otherwise it inserts just after the
        /// edge's start index, which for the wrap edge appends at the end, between the last and
        /// first points. m_edited is set even when the edge is not found.
        /// </summary>
        public bool InsertPoint(CRPoint p1, CRPoint p2, CRPoint newPoint)
        {
            if (p1.LikeEqual(newPoint) || p2.LikeEqual(newPoint))
            {
                return false;
            }
            int index = HasLine(p1, p2);
            if (index >= 0)
            {
                m_Points.Insert(index + 1, newPoint);
            }
            m_edited = true;
            return index >= 0;
        }

        /// <summary>
        /// Threads pointList into the ring between the two endpoints of an existing edge. Each pass
        /// takes the first remaining point that has a line to the current front end (inserted after
        /// it, becoming the new front) or to the current back end (inserted before it, becoming the
        /// new back). It stops when a pass attaches nothing. For edge A-B with lines A-X, X-Y, Y-B,
        /// the ring goes [A,B] → [A,X,B] → [A,X,Y,B]. Points that never connect are left out.
        /// </summary>
        public bool AddPointsWithLine(CRPoint LP1, CRPoint LP2, List<CRPoint> pointList)
        {
            int index = HasLine(LP1, LP2);
            if (index < 0)
            {
                return false;
            }
            // p1 is whichever edge endpoint comes first in ring order, not necessarily LP1.
            CRPoint p1 = m_Points[index];
            CRPoint p2 = index < withPoints.Count - 1 ? m_Points[index + 1] : m_Points[0];
            List<CRPoint> newList = new List<CRPoint>();
            newList.AddRange(pointList);
            while (true)
            {
                bool added = false;
                for (int i = 0; i < newList.Count; i++)
                {
                    int n1 = HasPoint(p1);
                    if (n1 >= 0 && newList[i].GetLine(p1) != null)
                    {
                        withPoints.Insert(n1 + 1, newList[i]);
                        p1 = newList[i];
                        added = true;
                    }
                    else
                    {
                        int n2 = HasPoint(p2);
                        if (n2 >= 0 && newList[i].GetLine(p2) != null)
                        {
                            withPoints.Insert(n2, newList[i]);
                            p2 = newList[i];
                            added = true;
                        }
                    }
                    if (added)
                    {
                        newList.RemoveAt(i);
                        break;
                    }
                }
                if (!added)
                {
                    break;
                }
            }
            return true;
        }

        /// <summary>
        /// Cuts pieces off the region along pointList. It sorts the ring indices of the given
        /// points that lie in the region, and each adjacent pair of those indices that is not
        /// already an edge yields a new region of the ring slice between them, both ends included.
        /// For [A,B,C,D,E,F] split at B and E, the result is [B,C,D,E]. This region then drops C
        /// and D when C lies outside [A,B,E,F].
        /// </summary>
        public List<CRRegion> SplitRegion(List<CRPoint> pointList)
        {
            List<CRRegion> result = new List<CRRegion>();
            int[] sortKeys = new int[pointList.Count];
            int keyCount = 0;
            List<CRPoint> sortPoints = new List<CRPoint>();
            for (int i = 0; i < pointList.Count; i++)
            {
                int index = HasPoint(pointList[i]);
                if (index >= 0)
                {
                    sortKeys[keyCount++] = index;
                    sortPoints.Add(pointList[i]);
                }
            }
            int[] sortIdx = new int[sortPoints.Count];
            for (int n = 0; n < sortPoints.Count; n++)
            {
                sortIdx[n] = n;
            }
            // Bubble sort on the ring indices; sortIdx is swapped alongside so it still maps each
            // key to its point in sortPoints.
            for (int n = 0; n < keyCount; n++)
            {
                for (int j = 0; j < keyCount - 1 - n; j++)
                {
                    if (sortKeys[j] > sortKeys[j + 1])
                    {
                        int temp = sortKeys[j + 1];
                        sortKeys[j + 1] = sortKeys[j];
                        sortKeys[j] = temp;
                        int temp2 = sortIdx[j + 1];
                        sortIdx[j + 1] = sortIdx[j];
                        sortIdx[j] = temp2;
                    }
                }
            }
            List<CRPoint> validPoints = new List<CRPoint>();
            for (int i = 0; i < sortIdx.Length; i++)
            {
                int index = sortIdx[i];
                validPoints.Add(sortPoints[index]);
            }

            if (keyCount > 1)
            {
                CRRegion mainRegion = new CRRegion();
                foreach (CRPoint point in m_Points)
                {
                    mainRegion.AddPoint(point);
                }

                // Pairs are handled from the highest indices down, so removing a slice never
                // shifts the lower indices that later pairs still use.
                for (int m = keyCount - 1; m > 0; m--)
                {
                    int index1 = sortKeys[m - 1];
                    int index2 = sortKeys[m];
                    if (-1 == HasLine(m_Points[index1], m_Points[index2]))
                    {
                        CRRegion newRegion = new CRRegion();
                        for (int i = index1; i <= index2; i++)
                        {
                            newRegion.AddPoint(m_Points[i]);
                        }
                        result.Add(newRegion);

                        mainRegion.withPoints.RemoveRange(index1 + 1, index2 - index1 - 1);
                        // m_Points is still unchanged here, so index1+1 is the first point of the
                        // cut-off slice. The slice is removed from this region only when that
                        // point lies outside the trimmed outline.
                        if (!mainRegion.IsInRegion(m_Points[index1 + 1].point))
                        {
                            m_Points.RemoveRange(index1 + 1, index2 - index1 - 1);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Absorbs neighbour R2 across removedLine, which must be an edge of both rings. n1 is the
        /// edge's index in this ring, and n2 is where R2 holds m_Points[n1] with the line's other
        /// end just before it. Returns false, leaving both rings unchanged, when either lookup
        /// fails.
        /// </summary>
        public bool MergeRegion(CRRegion R2, CRLine removedLine)
        {
            CRPoint p3 = removedLine.p1;
            CRPoint p4 = removedLine.p2;
            int n1 = HasLine(p3, p4);
            int n2 = -1;
            List<CRPoint> Points2 = R2.withPoints;
            if (n1 >= 0)
            {
                CRPoint p1 = m_Points[n1];
                for (int i = 0; i < Points2.Count; i++)
                {
                    if (Points2[i] == p1)
                    {
                        if (i >= 0)
                        {
                            int ip = (i > 0 ? i - 1 : Points2.Count - 1);
                            if (Points2[ip] == p3 || Points2[ip] == p4)
                            {
                                n2 = i;
                            }
                        }
                        break;
                    }
                }
            }
            if (n1 >= 0 && n2 >= 0)
            {
                int minIndex = n1;
                int maxIndex = n1 + 1;
                int n5 = n2 + 1;
                int n6 = n2 + Points2.Count - 1;
                bool bMatched = true;
                // Walks R2 from just after n2 around to just before it, wrapping. R2 points at the
                // start of the walk that this region also holds advance the copy start n5, and
                // once a point not in this region appears, later shared points pull the copy end
                // n6 back. minIndex and maxIndex track the indices in this ring that bound the
                // stretch to replace.
                for (int k = n5; k < n6; k++)
                {
                    int kk = k >= Points2.Count ? k - Points2.Count : k;
                    CRPoint point = Points2[kk];
                    int n3 = HasPoint(point);
                    if (n3 >= 0)
                    {
                        if (bMatched)
                        {
                            if (n3 < minIndex)
                            {
                                minIndex = n3;
                                n5 = k + 1;
                            }
                            else if (n3 > maxIndex)
                            {
                                minIndex = n3;
                                n5 = k + 1;
                            }
                        }
                        else
                        {
                            if (n3 > maxIndex)
                            {
                                maxIndex = n3;
                                n6 = k;
                            }
                            else if (n3 < minIndex)
                            {
                                maxIndex = n3;
                                n6 = k;
                            }
                        }
                    }
                    else
                    {
                        bMatched = false;
                    }
                }
                // Removes this ring's points strictly between minIndex and maxIndex. When the
                // stretch wraps past the end of the list, it removes the tail after minIndex and
                // the head before maxIndex instead.
                if (maxIndex > minIndex)
                {
                    if (maxIndex > minIndex + 1)
                    {
                        m_Points.RemoveRange(minIndex + 1, maxIndex - minIndex - 1);
                    }
                }
                else if (maxIndex < n5)
                {
                    if (withPoints.Count > minIndex + 1) 
                    {
                        m_Points.RemoveRange(minIndex + 1, withPoints.Count - minIndex - 1);
                    }
                    if (maxIndex > 0)
                    {
                        m_Points.RemoveRange(0, maxIndex);
                    }
                }
                // R2's remaining points from n5 up to, but not including, n6 are inserted in order
                // right after minIndex, capped at the list length after the removals above.
                n1 = Mathf.Min(minIndex + 1, m_Points.Count);
                for (int m = n5; m < n6; m++)
                {
                    int mm = m >= Points2.Count ? m - Points2.Count : m;
                    m_Points.Insert(n1++, Points2[mm]);
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Recomputes the area with the shoelace formula and the bounding box, and clears m_edited.
        /// With fewer than four points it only logs a warning and leaves the area and box at zero.
        /// For the square (0,0),(10,0),(10,10),(0,10), the terms sum to 0+100+100+0=200, giving an
        /// area of 100.
        /// </summary>
        public float CalculateArea()
        {
            m_area = 0;
            m_boxMin = Vector2.zero;
            m_boxMax = Vector2.zero;
            m_edited = false;
            if (m_Points.Count >= 4)
            {
                for (int i = 0, j = 0; i < m_Points.Count; ++i)
                {
                    j = i + 1;
                    if (j >= m_Points.Count) {
                        j = 0;
                    }
                    m_area += m_Points[i].x * m_Points[j].y - m_Points[j].x * m_Points[i].y;
                }
                m_area = Mathf.Abs(0.5f * m_area);

                m_boxMin = m_Points[0].point;
                m_boxMax = m_boxMin;

                // The box starts at the first point, so a coordinate below the minimum can never
                // also exceed the maximum, which is why else-if is enough.
                for (int i = 1; i < m_Points.Count; i++)
                {
                    Vector2 p = m_Points[i].point;
                    if (p.x < m_boxMin.x)
                    {
                        m_boxMin.x = p.x;
                    }
                    else if (p.x > m_boxMax.x)
                    {
                        m_boxMax.x = p.x;
                    }
                    if (p.y < m_boxMin.y)
                    {
                        m_boxMin.y = p.y;
                    }
                    else if (p.y > m_boxMax.y)
                    {
                        m_boxMax.y = p.y;
                    }
                }

                // Logs one warning when any consecutive pair of ring points has no CRLine joining
                // them; the area is still returned.
                for (int i = 0; i < withPoints.Count; i++)
                {
                    CRPoint p1 = withPoints[i];
                    CRPoint p2 = (i < withPoints.Count - 1) ? withPoints[i + 1] : withPoints[0];
                    if (p1.GetLine(p2) == null)
                    {
                        Debug.LogWarning("Error: invalid region " + this.ToString());
                        break;
                    }
                }
            }
            else
            {
                Debug.LogWarning("Error: invalid region " + this.ToString());
            }
            return m_area;
        }

        /// <summary>
        /// Casts a ray in +x and counts crossings, but only with edges whose ends share an x value
        /// within CRUtility.PointLikeEqual. An odd count means inside. The half-open y test keeps a
        /// vertex shared by two edges from being counted twice.
        /// </summary>
        public bool IsInRegion(Vector2 point)
        {
            int count = 0;
            for (int i = 0; i < withPoints.Count; i++)
            {
                Vector2 p1 = withPoints[i].point;
                Vector2 p2 = (i < withPoints.Count - 1) ? withPoints[i + 1].point : withPoints[0].point;

                if (CRUtility.PointLikeEqual(p1.x, p2.x) && point.y >= Mathf.Min(p1.y, p2.y) && point.y < Mathf.Max(p1.y, p2.y) && point.x < p1.x)
                {
                    count++;
                }
            }
            return count % 2 == 1;
        }

        public override string ToString()
        {
            string ret = string.Empty;
            foreach (CRPoint p in withPoints)
            {
                ret += p.ToString() + ", ";
            }
            return "[" + ret + "] c:" + hallClass + " h:" + hallHeight;
        }

        /// <summary>
        /// Bounding rectangle of all points, with x set to the minimum x, y set to the maximum y,
        /// and a positive width and height. An empty ring gives a zero rect at the origin.
        /// </summary>
        public Rect GetMaxBox() 
        {
            Vector2 b1 = withPoints.Count > 0 ? withPoints[0].point : Vector2.zero;
            Vector2 b2 = b1;
            foreach (CRPoint p in withPoints)
            {
                if (p.x < b1.x)
                {
                    b1.x = p.x;
                }
                else if (p.x > b2.x)
                {
                    b2.x = p.x;
                }
                if (p.y < b1.y)
                {
                    b1.y = p.y;
                }
                else if (p.y > b2.y)
                {
                    b2.y = p.y;
                }
            }
            Rect rect = new Rect(b1.x, b2.y, b2.x - b1.x, b2.y - b1.y);
            return rect;
        }

        /// <summary>
        /// Finds the top-left point p0: the highest y, with ties broken by smaller x. It walks
        /// forward past points on p0's row to get p1, and backward past points on p0's column. For
        /// the ring (0,10),(10,10),(10,0),(0,0), p0 is (0,10), p1 is (10,0) and p2 is (0,0), giving
        /// a rect at (0,10) of size (10,10).
        /// </summary>
        public Rect GetFirstRect()
        {
            // select first point
            CRPoint p0 = withPoints[0];
            for (int i = 1; i < withPoints.Count; i++)
            {
                CRPoint p = withPoints[i];
                if (p.y > p0.y) {
                    p0 = p;
                } else if (CRUtility.PointLikeEqual(p.y, p0.y) && p.x < p0.x) {
                    p0 = p;
                }
            }

            int index = HasPoint(p0);
            int i1 = index < withPoints.Count - 1 ? index + 1 : 0;
            CRPoint p1 = withPoints[i1];
            while (CRUtility.PointLikeEqual(p1.y, p0.y))
            {
                i1 = i1 < withPoints.Count - 1 ? i1 + 1 : 0;
                p1 = withPoints[i1];
            }
            int i2 = index > 0 ? index - 1 : withPoints.Count - 1;
            CRPoint p2 = withPoints[i2];
            while (CRUtility.PointLikeEqual(p2.x, p0.x))
            {
                i2 = i2 > 0 ? i2 - 1 : withPoints.Count - 1;
                p2 = withPoints[i2];
            }
            // Steps forward by one, so p2 is the last point of the column run below p0 rather than
            // the first point off it.
            p2 = i2 < withPoints.Count - 1 ? withPoints[i2 + 1] : withPoints[0];
            Rect rect = new Rect(p0.point, new Vector2(p1.x - p0.x, p0.y - Mathf.Max(p1.y, p2.y)));

            return rect;
        }
    }

    /// <summary>
    /// Snapshot of one region: point references stored as integers, plus the hall class and height.
    /// </summary>
    public class CRUndoRegion
    {
        public int[] m_points;
        public int m_HallClass;
        public float m_HallHeight;
    }

    public class CRUndoSlice
    {
        public Vector2[] m_points;
        public int[] m_linesP1;
        public int[] m_linesP2;
        public CRUndoRegion[] m_regions;
        public CRThing[] m_things;
        public CRThing[] m_tables;
        public CRThing[] m_maxTables;

        /// <summary>
        /// Reports a snapshot as usable only when it records at least one line start.
        /// </summary>
        public bool isValid
        {
            get { return m_linesP1.Length > 0; }
        }
    }
}
