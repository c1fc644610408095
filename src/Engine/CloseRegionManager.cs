using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

namespace FenvoVan
{
    /// <summary>
    /// The house plan that the viewer and the editor share: regions, the walls and points that close them,
    /// the things placed in it, and the ceiling's roof lines. Coordinates are in mm, y up; regions run clockwise.
    /// </summary>
    public class CloseRegionManager
    {
        private static CloseRegionManager m_Instance;

        List<CRRegion> m_RegionList = new List<CRRegion>();
        // The walls: the regions' edges.
        List<CRLine> m_LineList = new List<CRLine>();
        List<CRThing> m_ThingList = new List<CRThing>();
        List<CRThing> m_TableList = new List<CRThing>();
        List<CRThing> m_TableMaxList = new List<CRThing>();
        // One object for the plan's life: the sky-divide UI registers on it once.
        CRRegionRoof m_RoofShape = new CRRegionRoof();

        // The wall being dragged and the things standing on it.
        CRLine m_MoveLine;
        List<CRThing> m_MoveThings = new List<CRThing>();

        // A roof point is a point that a roof line meets: kept so as roof lines are drawn, removed and rebuilt.
        private CloseRegionManager()
        {
            m_RoofShape.RegisterLineEvent(OnRoofLine, "Plan");
        }

        private static void OnRoofLine(CRLine line, CREventType type)
        {
            line.p1.isRoof = line.p1.RoofLineCount > 0;
            line.p2.isRoof = line.p2.RoofLineCount > 0;
        }

        public static CloseRegionManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new CloseRegionManager();
                }
                return m_Instance;
            }
        }

        public List<CRRegion> regionList
        {
            get { return m_RegionList; }
        }

        // Doors, pillars, stage, welcome, sign, food and truss lights.
        public List<CRThing> thingList
        {
            get { return m_ThingList; }
        }

        // The tables laid out for the usual number of guests.
        public List<CRThing> tableList
        {
            get { return m_TableList; }
        }

        // The tables laid out for the most guests the hall takes.
        public List<CRThing> tableMaxList
        {
            get { return m_TableMaxList; }
        }

        // The ceiling plan: the house regions' edges and the roof lines drawn over them, with the regions they close.
        public CRRegionRoof roofShape
        {
            get { return m_RoofShape; }
        }

        /// <summary>
        /// Reads the plan from the children of a hall file's WeddingHall element, one element a record:
        /// point, line (a roof line has isRoof="true"), region, thing, table, maxTable; points come before
        /// the lines and regions that name them. Other children are left to their readers.
        /// clearAll: the plan held before is dropped.
        /// </summary>
        public void LoadFromXml(XmlNodeList nodeList, bool clearAll)
        {
            if (clearAll)
            {
                m_RegionList.Clear();
                m_LineList.Clear();
                m_ThingList.Clear();
                m_TableList.Clear();
                m_TableMaxList.Clear();
                m_MoveLine = null;
                foreach (CRLine line in m_RoofShape.lineList.ToArray())
                {
                    if (line.isRoof)
                    {
                        m_RoofShape.RemoveLine(line, false);
                    }
                }
            }

            Dictionary<string, CRPoint> points = new Dictionary<string, CRPoint>();
            foreach (XmlNode node in nodeList)
            {
                XmlElement xe = node as XmlElement;
                if (xe == null)
                {
                    continue;
                }
                switch (xe.Name)
                {
                    case "point":
                        points[xe.GetAttribute("name")] = new CRPoint(ReadFloat(xe, "x", 0), ReadFloat(xe, "y", 0), xe.GetAttribute("name"));
                        break;
                    case "line":
                        ReadLine(xe, points[xe.GetAttribute("p1")], points[xe.GetAttribute("p2")]);
                        break;
                    case "region":
                        m_RegionList.Add(ReadRegion(xe, points));
                        break;
                    case "thing":
                        m_ThingList.Add(ReadThing(xe));
                        break;
                    case "table":
                        m_TableList.Add(ReadThing(xe));
                        break;
                    case "maxTable":
                        m_TableMaxList.Add(ReadThing(xe));
                        break;
                }
            }
            StartRoof();
        }

        private void ReadLine(XmlElement xe, CRPoint p1, CRPoint p2)
        {
            if (xe.GetAttribute("isRoof") == "true")
            {
                m_RoofShape.AddLine(m_RoofShape.AddPoint(p1.x, p1.y), m_RoofShape.AddPoint(p2.x, p2.y), true, xe.GetAttribute("name"));
                return;
            }
            CRLine line = new CRLine(p1, p2, xe.GetAttribute("name"));
            line.wallType = (int)ReadFloat(xe, "wallType", 0);
            line.decoStyle = xe.GetAttribute("decoStyle");
            line.decoStyle2 = xe.GetAttribute("decoStyle2");
            m_LineList.Add(line);
        }

        private static CRRegion ReadRegion(XmlElement xe, Dictionary<string, CRPoint> points)
        {
            CRRegion region = new CRRegion(xe.GetAttribute("name"));
            foreach (string name in xe.GetAttribute("withPoints").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                region.AddPoint(points[name]);
            }
            region.hallClass = (int)ReadFloat(xe, "hallClass", 0);
            region.hallHeight = ReadFloat(xe, "hallHeight", region.hallHeight);
            region.decoStyleTop = xe.GetAttribute("decoStyleTop");
            region.floorStyle = xe.GetAttribute("floorStyle");
            region.BlendNum = (int)ReadFloat(xe, "BlendNum", 0);
            region.IsStyle = (int)ReadFloat(xe, "IsStyle", 0);
            region.IsChangePos = (int)ReadFloat(xe, "IsChangePos", 0);
            region.SortNum = (int)ReadFloat(xe, "SortNum", 0);
            region.MainSize = (int)ReadFloat(xe, "MainSize", 0);
            region.SecondSize = (int)ReadFloat(xe, "SecondSize", 0);
            region.CalculateArea();
            return region;
        }

        // A size left out is the thing's rule size.
        private static CRThing ReadThing(XmlElement xe)
        {
            CRThing thing = new CRThing();
            thing.type = (CRThingType)Enum.Parse(typeof(CRThingType), xe.GetAttribute("type"));
            Vector3 rule = CRThingRule.GetThingRuleSize(thing.type);
            thing.position = ReadVector2(xe, "position", Vector2.zero);
            thing.size = ReadFloat(xe, "size", rule.x);
            thing.height = ReadFloat(xe, "height", rule.y);
            thing.width = ReadFloat(xe, "width", rule.z);
            thing.number = (int)ReadFloat(xe, "number", 0);
            thing.decoStyle = xe.GetAttribute("decoStyle");
            thing.rotateAngle = ReadFloat(xe, "rotateAngle", 0);
            thing.scale = ReadVector2(xe, "scale", thing.scale);
            return thing;
        }

        private static float ReadFloat(XmlElement xe, string name, float defaultValue)
        {
            string text = xe.GetAttribute(name);
            return text.Length > 0 ? float.Parse(text, CultureInfo.InvariantCulture) : defaultValue;
        }

        // Written "x,y".
        private static Vector2 ReadVector2(XmlElement xe, string name, Vector2 defaultValue)
        {
            string[] parts = xe.GetAttribute(name).Split(',');
            if (parts.Length != 2)
            {
                return defaultValue;
            }
            return new Vector2(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture));
        }

        // The roof shape started again from the house regions, keeping its roof lines.
        private void StartRoof()
        {
            m_RoofShape.StartWithRegion(m_RegionList);
        }

        /// <summary>
        /// The largest hall region (isHall), or the largest other region; null when there is none.
        /// </summary>
        public CRRegion GetRegionWithType(bool isHall)
        {
            CRRegion found = null;
            foreach (CRRegion region in m_RegionList)
            {
                if ((region.hallClass == (int)HouseAreaClass.HALL) == isHall && (found == null || region.area > found.area))
                {
                    found = region;
                }
            }
            return found;
        }

        /// <summary>
        /// The region the point (mm) lies in, a point on an edge counting as in; null when it is outside the plan.
        /// </summary>
        public CRRegion GetRegionIncludePoint(Vector2 point)
        {
            foreach (CRRegion region in m_RegionList)
            {
                List<Vector2> polygon = new List<Vector2>();
                foreach (CRPoint p in region.withPoints)
                {
                    polygon.Add(p.point);
                }
                if (MathUtility.InPolygon(point, polygon))
                {
                    return region;
                }
            }
            return null;
        }

        /// <summary>
        /// The wall the point (mm, e.g. a door's position) stands on; null when it stands on none.
        /// </summary>
        public CRLine GetLineIncludePoint(Vector2 point)
        {
            foreach (CRLine line in m_LineList)
            {
                if (IsOnLine(line, point))
                {
                    return line;
                }
            }
            return null;
        }

        private static bool IsOnLine(CRLine line, Vector2 point)
        {
            Vector2 projection;
            return CRUtility.IsInRectangle(point, line.p1.point, line.p2.point)
                && CRUtility.DistPoint2Line(point, line.p1.point, line.p2.point, out projection) < CRUtility.PointEPSINON;
        }

        /// <summary>
        /// The style of the wall a-b on the side of the region that runs from a to b: decoStyle when the wall
        /// runs the same way, decoStyle2 otherwise. deco is its wallType: 0 a wall, 1 a virtual wall (nothing built),
        /// 2 an invisible wall (a collider only).
        /// </summary>
        public string GetWallDecoStyle(CRPoint a, CRPoint b, out int deco)
        {
            CRLine line = a.GetLine(b);
            if (line == null)
            {
                deco = 0;
                return string.Empty;
            }
            deco = line.wallType;
            return line.p1 == a ? line.decoStyle : line.decoStyle2;
        }

        /// <summary>
        /// Readies the things for Hall3D: a door cuts the wall on both its sides, and Hall3D counts the sides down
        /// in tempNum as it builds them; a door with a side left (on an outside wall) is built closed.
        /// </summary>
        public void PrepareFor3DHall()
        {
            foreach (CRThing thing in m_ThingList)
            {
                bool isDoor = thing.type == CRThingType.DoorOpening || thing.type == CRThingType.DoubleDoor
                    || thing.type == CRThingType.SingleDoor || thing.type == CRThingType.MultipDoor;
                thing.tempNum = isDoor ? 2 : 0;
            }
        }

        /// <summary>
        /// Axis-aligned rectangles (mm) covering a rectilinear region exactly: the rectangle hanging from the
        /// top-left corner (CRRegion.GetFirstRect, cut short where the outline reaches into it) is cut off, and again.
        /// </summary>
        public List<Rect> SplitRegionToRectangles(CRRegion region)
        {
            List<Rect> rects = new List<Rect>();
            List<Vector2> outline = new List<Vector2>();
            float turn = 0;
            for (int i = 0; i < region.withPoints.Count; i++)
            {
                Vector2 p = region.withPoints[i].point;
                Vector2 q = region.withPoints[(i + 1) % region.withPoints.Count].point;
                turn += p.x * q.y - q.x * p.y;
                outline.Add(p);
            }
            if (turn > 0)
            {
                // GetFirstRect walks clockwise.
                outline.Reverse();
            }

            float eps = CRUtility.PointEPSINON;
            List<List<Vector2>> parts = CleanOutline(outline);
            // A rectilinear outline never takes this many cuts; the guard ends the loop on a slanted one.
            int guard = 4 * region.withPoints.Count;
            while (parts.Count > 0 && guard-- > 0)
            {
                List<Vector2> part = parts[parts.Count - 1];
                parts.RemoveAt(parts.Count - 1);
                CRRegion piece = new CRRegion();
                foreach (Vector2 p in part)
                {
                    piece.AddPoint(new CRPoint(p.x, p.y));
                }
                // x, y: the top-left corner; the height runs down.
                Rect first = piece.GetFirstRect();
                float left = first.x, right = first.x + first.width, top = first.y, bottom = first.y - first.height;
                foreach (Vector2 p in part)
                {
                    if (p.x > left + eps && p.x < right - eps && p.y > bottom && p.y < top - eps)
                    {
                        bottom = p.y;
                    }
                }
                if (right - left < eps || top - bottom < eps)
                {
                    continue;
                }
                rects.Add(new Rect(left, bottom, right - left, top - bottom));
                parts.AddRange(CleanOutline(CutTopLeft(part, left, right, top, bottom)));
            }
            return rects;
        }

        // The clockwise outline without the rectangle [left, right] x [bottom, top] at its top-left corner.
        private static List<Vector2> CutTopLeft(List<Vector2> outline, float left, float right, float top, float bottom)
        {
            float eps = CRUtility.PointEPSINON;
            int n = outline.Count;
            int start = outline.FindIndex(p => CRUtility.PointLikeEqual(p, new Vector2(left, top)));
            // Back down the left side to the first point at or below the cut.
            int a = start;
            while (CRUtility.PointLikeEqual(outline[a].x, left) && outline[a].y > bottom + eps)
            {
                a = (a + n - 1) % n;
            }
            // Along the top, then down the right side to the first point at or below the cut.
            int b = (start + 1) % n;
            while (CRUtility.PointLikeEqual(outline[b].y, top))
            {
                b = (b + 1) % n;
            }
            while (CRUtility.PointLikeEqual(outline[b].x, right) && outline[b].y > bottom + eps)
            {
                b = (b + 1) % n;
            }
            List<Vector2> rest = Cycle(outline, b, a);
            rest.Add(new Vector2(left, bottom));
            rest.Add(new Vector2(right, bottom));
            return rest;
        }

        // The outline without repeated and in-line points, parted where it touches itself; outlines of no area are dropped.
        private static List<List<Vector2>> CleanOutline(List<Vector2> outline)
        {
            List<List<Vector2>> result = new List<List<Vector2>>();
            for (int i = 0; i < outline.Count && outline.Count >= 3; i++)
            {
                Vector2 prev = outline[(i + outline.Count - 1) % outline.Count];
                Vector2 p = outline[i];
                Vector2 next = outline[(i + 1) % outline.Count];
                bool inLine = (CRUtility.PointLikeEqual(prev.x, p.x) && CRUtility.PointLikeEqual(p.x, next.x))
                    || (CRUtility.PointLikeEqual(prev.y, p.y) && CRUtility.PointLikeEqual(p.y, next.y));
                if (inLine || CRUtility.PointLikeEqual(p, next))
                {
                    outline.RemoveAt(i);
                    i = -1;
                }
            }
            if (outline.Count < 4)
            {
                return result;
            }
            int n = outline.Count;
            for (int a = 0; a < n; a++)
            {
                for (int k = 0; k < n; k++)
                {
                    if (k != a && k != (a + 1) % n && CRUtility.IsInRectangle(outline[k], outline[a], outline[(a + 1) % n]))
                    {
                        result.AddRange(CleanOutline(Cycle(outline, (a + 1) % n, k)));
                        result.AddRange(CleanOutline(Cycle(outline, k, a)));
                        return result;
                    }
                }
            }
            result.Add(outline);
            return result;
        }

        // The points from index from to index to, both in, going round.
        private static List<Vector2> Cycle(List<Vector2> outline, int from, int to)
        {
            List<Vector2> part = new List<Vector2>();
            for (int i = from; ; i = (i + 1) % outline.Count)
            {
                part.Add(outline[i]);
                if (i == to)
                {
                    return part;
                }
            }
        }

        /// <summary>
        /// The first thing of the type placed in the plan (a wedding area's anchor), looked for among the tables
        /// too when withTables; null when there is none.
        /// </summary>
        public CRThing GetThingAnchor(CRThingType type, bool withTables)
        {
            CRThing found = m_ThingList.Find(t => t.type == type);
            if (found == null && withTables)
            {
                found = m_TableList.Find(t => t.type == type);
            }
            return found;
        }

        /// <summary>
        /// Takes a thing or a table out of the plan; false when it is not in it. setEdit marks the hall edited.
        /// </summary>
        public bool DeleteThing(CRThing thing, bool setEdit)
        {
            bool removed = m_ThingList.Remove(thing) | m_TableList.Remove(thing) | m_TableMaxList.Remove(thing);
            SetEdited(setEdit && removed);
            return removed;
        }

        /// <summary>
        /// Removes a house point: a loose one, or a straight joint whose two walls become one (the first keeps
        /// its styles). False, and nothing done, for a corner or a point joining more walls.
        /// </summary>
        public bool RemovePoint(CRPoint point, bool setEdit)
        {
            if (!point.CanDelete())
            {
                return false;
            }
            if (point.withLines.Count == 2)
            {
                CRLine kept = point.withLines[0];
                CRLine removed = point.withLines[1];
                CRPoint other = removed.p1 == point ? removed.p2 : removed.p1;
                m_LineList.Remove(removed);
                removed.p1.RemoveLine(removed);
                removed.p2.RemoveLine(removed);
                if (kept.p1 == point)
                {
                    kept.ChangeP1(other);
                }
                else
                {
                    kept.ChangeP2(other);
                }
            }
            foreach (CRRegion region in m_RegionList)
            {
                if (region.RemovePoint(point))
                {
                    region.CalculateArea();
                }
            }
            StartRoof();
            SetEdited(setEdit);
            return true;
        }

        /// <summary>
        /// Starts dragging a wall; the things standing on it go with it.
        /// </summary>
        public void StartMoveLine(CRLine line)
        {
            m_MoveLine = line;
            m_MoveThings.Clear();
            foreach (CRThing thing in m_ThingList)
            {
                if (IsOnLine(line, thing.position))
                {
                    m_MoveThings.Add(thing);
                }
            }
        }

        /// <summary>
        /// Drags the wall by delta mm along its normal (along x for an upright wall, y for a lying one): its end
        /// points move, and with them the walls joined there and the regions on both sides.
        /// </summary>
        public void MovingLine(float delta)
        {
            if (m_MoveLine == null)
            {
                return;
            }
            bool lying = m_MoveLine.IsHorizontal();
            Vector2 end1, end2;
            m_MoveLine.VerticalMoving(lying ? 0 : delta, lying ? delta : 0, out end1, out end2);
            Vector2 offset = end1 - m_MoveLine.p1.point;
            m_MoveLine.p1.SetPoint(end1.x, end1.y);
            m_MoveLine.p2.SetPoint(end2.x, end2.y);
            foreach (CRThing thing in m_MoveThings)
            {
                thing.position = thing.position + offset;
            }
            foreach (CRRegion region in m_RegionList)
            {
                if (region.HasPoint(m_MoveLine.p1) >= 0 || region.HasPoint(m_MoveLine.p2) >= 0)
                {
                    region.CalculateArea();
                }
            }
        }

        /// <summary>
        /// Ends the drag: the roof shape follows the moved wall. Nothing happens when no drag was started.
        /// </summary>
        public void EndMoveLine(bool setEdit)
        {
            if (m_MoveLine == null)
            {
                return;
            }
            m_MoveLine = null;
            m_MoveThings.Clear();
            StartRoof();
            SetEdited(setEdit);
        }

        // The hall (plan and ceiling) is saved as one, so the roof shape's edit mark is the plan's too.
        private void SetEdited(bool setEdit)
        {
            if (setEdit)
            {
                m_RoofShape.SetEdited();
            }
        }
    }
}
