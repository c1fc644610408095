/*
 * Keeps an editable planar graph of CRPoint vertices, CRLine edges and the closed CRRegion
 * polygons they bound, and reports each add, modify or delete to registered handlers. Drawing goes
 * through StartLine, which splits every crossed line at the crossing, chains the new segment
 * through those points as roof lines, and then re-traces the affected regions with
 * FindAllCloseRegions. Region tracing uses per-line scratch fields: tempNum is how many more
 * region sides a line may still bound, and tempSet labels its connected group. Dangling lines are
 * pruned before faces are walked by smallest turning angle. StartWithRegion rebuilds the graph
 * from given polygons as house lines and re-casts the former roof lines onto them.
 */
using System.Collections.Generic;
using UnityEngine;
using FenvoVan;

public class CRRegionRoof
{
    /// <summary>
    /// 点的事件处理
    /// </summary>
    /// <param name="point"></param>
    /// <param name="eventType"></param>
    public delegate void CRPointEventHandler(CRPoint point, CREventType type);
    /// <summary>
    /// 线的事件处理
    /// </summary>
    /// <param name="line"></param>
    /// <param name="eventType"></param>
    public delegate void CRLineEventHandler(CRLine line, CREventType type);
    /// <summary>
    /// 区域的事件处理
    /// </summary>
    /// <param name="region"></param>
    /// <param name="eventType"></param>
    public delegate void CRRegionEventHandler(CRRegion region, CREventType type);

    /// <summary>
    /// Counter behind the automatic point names "p0", "p1" and so on; StartWithRegion resets it to
    /// 0, so names are only distinct among points created since that reset.
    /// </summary>
    private int m_tmpPointIdx = 0;
    /// <summary>
    /// End point of the last segment drawn, the anchor for ContinueLine; StartLine sets it and
    /// EndLine clears it.
    /// </summary>
    private CRPoint m_tmpLastPoint = null;

    // 点列表
    private List<CRPoint> m_PointList = new List<CRPoint>();
    // 线列表
    private List<CRLine> m_LineList = new List<CRLine>();
    // 区域列表
    private List<CRRegion> m_RegionList = new List<CRRegion>();

    // 刷新用区域列表临时
    private List<CRRegion> tempRegionList = new List<CRRegion>();
    // 是否被修改的标志
    private bool m_IsEdited = false;

    public CRRegionRoof()
    {
    }
    // 点列表访问器
    public List<CRPoint> pointList { get { return m_PointList; } }
    // 线列表访问器
    public List<CRLine> lineList { get { return m_LineList; } }
    // 区域列表访问器
    public List<CRRegion> regionList { get { return m_RegionList; } }
    // 是否被修改访问器
    public bool isEdited { get { return m_IsEdited; } }


    // 设置修改标志
    public void SetEdited()
    {
        m_IsEdited = true;
    }

    // 点事件
    private event CRPointEventHandler m_PointEvent;
    // 注册点事件处理
    public void RegisterPointEvent(CRPointEventHandler handler, string name)
    {
        // The name is only logged; adding the same handler twice makes it run twice per event, as
        // with any C# multicast delegate.
        m_PointEvent += handler;
        Debug.Log("[+] Point Event: " + name);
    }
    // 注销点事件处理
    public void UnregisterPointEvent(CRPointEventHandler handler, string name)
    {
        // Removing a handler that was never registered leaves the event unchanged.
        m_PointEvent -= handler;
        Debug.Log("[-] Point Event: " + name);
    }
    // 执行点事件
    private void DoPointEvent(CRPoint point, CREventType type, bool showDebug = true)
    {
        // The showDebug flag lets callers such as ModifyPoint suppress this log line.
        if (showDebug)
        {
            Debug.Log("point event: " + type + " - " + point.ToString());
        }
        // An event with no subscribers is null, so it is checked before invoking.
        if (m_PointEvent != null)
        {
            m_PointEvent(point, type);
        }
    }

    // 线事件
    private event CRLineEventHandler m_LineEvent;
    // 注册线事件处理
    public void RegisterLineEvent(CRLineEventHandler handler, string name)
    {
        m_LineEvent += handler;
        Debug.Log("[+] Line Event: " + name);
    }
    // 注销线事件处理
    public void UnregisterLineEvent(CRLineEventHandler handler, string name)
    {
        m_LineEvent -= handler;
        Debug.Log("[-] Line Event: " + name);
    }
    // 执行线事件
    public void DoLineEvent(CRLine line, CREventType type, bool showDebug = true)
    {
        if (showDebug)
        {
            Debug.Log("line event: " + type + " - " + line.ToString());
        }
        if (m_LineEvent != null)
        {
            m_LineEvent(line, type);
        }
    }

    // 区域事件
    private event CRRegionEventHandler m_RegionEvent;
    // 注册区域事件处理
    public void RegisterRegionEvent(CRRegionEventHandler handler, string name)
    {
        m_RegionEvent += handler;
        Debug.Log("[+] Region Event: " + name);
    }
    // 注销区域事件处理
    public void UnregisterRegionEvent(CRRegionEventHandler handler, string name)
    {
        m_RegionEvent -= handler;
        Debug.Log("[-] Region Event: " + name);
    }
    // 执行区域事件
    private void DoRegionEvent(CRRegion region, CREventType type, bool showDebug = true)
    {
        if (showDebug)
        {
            Debug.Log("region event: " + type + " - " + region.ToString());
        }
        // Area is recomputed before handlers run for Add, Modify and Moving, so handlers and
        // RemoveLine's size comparison see the current value; Delete leaves it as it was.
        if (type == CREventType.Add || type == CREventType.Modify || type == CREventType.Moving)
        {
            region.CalculateArea();
        }
       
        if (m_RegionEvent != null)
        {
            m_RegionEvent(region, type);
        }
    }

    // 从区域生成线
    public void StartWithRegion(List<CRRegion> regions)
    {
        // Point names restart at "p0" for the rebuilt graph.
        m_tmpPointIdx = 0;

        // Roof lines are set aside so they can be replayed after the rebuild; they keep their old
        // CRPoint ends, which are read only for coordinates and RoofLineCount.
        List<CRLine> houseLines = new List<CRLine>();
        List<CRLine> roofLines = new List<CRLine>();
        foreach (CRLine line in m_LineList)
        {
            if (line.isRoof)
            {
                roofLines.Add(line);
            }
            else
            {
                houseLines.Add(line);
            }
        }
       
        // The old regions are copied before the lists are cleared so their attributes can be
        // handed to the matching new regions at the end.
        List<CRRegion> oldRegions = new List<CRRegion>(m_RegionList);
        m_RegionList.Clear();
        m_LineList.Clear();
        m_PointList.Clear();

        // Each polygon is joined vertex to vertex, and the last vertex wraps to the first; a
        // square A,B,C,D gives AB, BC, CD, DA. AddPoint snaps shared corners and AddLine reuses
        // shared edges, so neighbouring polygons share them. These house lines bypass intersection
        // handling.
        foreach (CRRegion region in regions)
        {
            CRPoint p1 = null;
            for (int i = 0; i < region.withPoints.Count; i++)
            {
                CRPoint p2;
                if (i < region.withPoints.Count - 1)
                {
                    p2 = region.withPoints[i + 1];
                }
                else
                {
                    p2 = region.withPoints[0];
                }
                if (p1 == null)
                {
                    CRPoint p = region.withPoints[i];
                    p1 = AddPoint(p.x, p.y);
                }
                CRPoint pt = AddPoint(p2.x, p2.y);
                AddLine(p1, pt, false);
                p1 = pt;
            }
        }

        // Each old roof line is replayed according to whether RoofLineCount on its two old
        // endpoints is zero.
        foreach (CRLine line in roofLines)
        {
            Vector2 newP2;
            // When both counts are zero, two rays are cast from the line's midpoint, one toward
            // each end, and a roof line is drawn to each house line that is hit.
            if (line.p1.RoofLineCount == 0 && line.p2.RoofLineCount == 0)
            {
                Vector2 centerPoint = (line.p1.point + line.p2.point) * 0.5f;
                if (RayLineCollideWithHouseLine(centerPoint, line.p1.point, out newP2))
                {
                    // setEdit and doRegion are false, so crossings are split here but region
                    // tracing waits for the single pass after the loop.
                    StartLine(centerPoint.x, centerPoint.y, newP2.x, newP2.y, false, false);
                }
                if (RayLineCollideWithHouseLine(centerPoint, line.p2.point, out newP2))
                {
                    StartLine(centerPoint.x, centerPoint.y, newP2.x, newP2.y, false, false);
                }
            }
            else if (line.p1.RoofLineCount > 0 && line.p2.RoofLineCount > 0)
            {
                // When both counts are nonzero, the line is redrawn between the same coordinates.
                StartLine(line.p1.x, line.p1.y, line.p2.x, line.p2.y, false, false);
            }
            else
            {
                // Exactly one count is zero here; the ray starts at the end whose count is nonzero
                // and heads toward the other. If p1 has 0 and p2 has 2, the ray runs from p2
                // toward p1.
                Vector2 startPoint = line.p1.RoofLineCount == 0 ? line.p2.point : line.p1.point;
                Vector2 endPoint = line.p1.RoofLineCount == 0 ? line.p1.point : line.p2.point;
                if (RayLineCollideWithHouseLine(startPoint, endPoint, out newP2))
                {
                    StartLine(startPoint.x, startPoint.y, newP2.x, newP2.y, false, false);
               }
            }
        }

        // One full trace finds all regions of the rebuilt graph, and only then are the old
        // attributes copied onto them.
        FindAllCloseRegions();
        CopCRRegionAttribute(m_RegionList, oldRegions);
    }

    private void CopCRRegionAttribute(List<CRRegion> newRegions, List<CRRegion> attRegions)
    {
        // A new region takes the six attributes of each old region whose vertices all lie inside
        // it, so when several old regions qualify, the last one in attRegions wins. An old region
        // with no vertices qualifies for every new region.
        for (int i = 0; i < newRegions.Count; i++)
        {
            CRRegion newRegion = newRegions[i];
            for (int j = 0; j < attRegions.Count; j++)
            {
                CRRegion oldRegion = attRegions[j];
                bool judgeIsContainCount = true;
                for (int n = 0; n < oldRegion.withPoints.Count; n++)
                {
                    Vector2 pOld = oldRegion.withPoints[n].point;
                    if (!IsContainPointWithArea(newRegion, pOld))
                    {
                        judgeIsContainCount = false;
                        break;
                    }
                }

                if(judgeIsContainCount)
                {
                    newRegion.BlendNum = oldRegion.BlendNum;
                    newRegion.IsStyle  = oldRegion.IsStyle;
                    newRegion.IsChangePos = oldRegion.IsChangePos;
                    newRegion.SortNum = oldRegion.SortNum;
                    newRegion.MainSize = oldRegion.MainSize;
                    newRegion.SecondSize = oldRegion.SecondSize;
                }  
            }
        }
    }

    private bool IsContainPointWithArea(CRRegion cRRegion,Vector2 pos)
    {
        // Both the polygon and the point are scaled by MeterUnit before InPolygon, so the test
        // runs in one unit.
        List<Vector2> lisPos = new List<Vector2>();
        for(int i =0;i< cRRegion.withPoints.Count;i++)
        {
            lisPos.Add(cRRegion.withPoints[i].point * CRUtility.MeterUnit);
        }
        if (MathUtility.InPolygon(pos * CRUtility.MeterUnit,lisPos))
        {      
            return true;
        }
        return false;
    }

    /// <summary>
    /// 射线与线段碰撞，取最短的交点
    /// </summary>
    /// <param name="startPoint"></param>
    /// <param name="endPoint"></param>
    /// <param name="interPoint"></param>
    /// <returns></returns>
    private bool RayLineCollideWithHouseLine(Vector2 startPoint, Vector2 endPoint,out Vector2 interPoint)
    {
        // Finds the nearest house line hit by the ray from startPoint through endPoint and returns
        // that hit in interPoint; it returns false, with interPoint at (0,0), when nothing is hit.
        bool bHasItem = false;
        interPoint.x = 0.0f;
        interPoint.y = 0.0f;

        // isRight means the ray runs toward larger x for a near-horizontal ray, or toward larger y
        // otherwise.
        bool isNearHorizontal = CRUtility.IsLineNearHorizontal(startPoint, endPoint);
        bool isRight = isNearHorizontal ? endPoint.x > startPoint.x : endPoint.y > startPoint.y;
        Vector2 ip;
        // The start value of 100 is no limit, because the first accepted hit is always taken while
        // bHasItem is false.
        float minDistance = 100;
        foreach (CRLine line in m_LineList)
        {
            // Only house lines are targets; roof lines are skipped.
            if (line.isRoof)
            {
                continue;
            }

            //过直线垂直方向上的点不检测
            bool preCondition = false;
            // For a near-horizontal ray, lines lying wholly above or wholly below the start's y
            // are skipped, and so are lines wholly behind the start. For a ray from (5,0) toward
            // (9,0.1), a line from (1,-1) to (2,1) crosses y=0 but has both x below 5, so it is
            // skipped.
            if (isNearHorizontal)
            {
                if ((line.p1.y > startPoint.y && line.p2.y > startPoint.y) 
                    || (line.p1.y < startPoint.y && line.p2.y < startPoint.y))
                {
                    preCondition = true; //跳过
                }
                else if (isRight)
                {
                    if (line.p1.x < startPoint.x && line.p2.x < startPoint.x)
                    {
                        preCondition = true; //跳过
                    }
                }
                else
                {
                    if (line.p1.x > startPoint.x && line.p2.x > startPoint.x)
                    {
                        preCondition = true; //跳过
                    }
                }
            }
            else
            {
                // The same filter with the axes swapped, for rays that are not near horizontal.
                if ((line.p1.x > startPoint.x && line.p2.x > startPoint.x) 
                    || (line.p1.x < startPoint.x && line.p2.x < startPoint.x))
                {
                    preCondition = true; //跳过
                }
                else if (isRight)
                {
                    if (line.p1.y < startPoint.y && line.p2.y < startPoint.y)
                    {
                        preCondition = true; //跳过
                    }
                }
                else
                {
                    if (line.p1.y > startPoint.y && line.p2.y > startPoint.y)
                    {
                        preCondition = true; //跳过
                    }
                }
            }
            if(preCondition)
            {
                continue;
            }

            // A hit counts only if it matches an end of the house line on both coordinates within
            // PointLikeEqual, or if Dot2D of the hit against the two ends is negative.
            if (CRUtility.LineIntersection2(startPoint, endPoint, line.p1.point, line.p2.point, out ip))
            {
                bool interInLinePoint = false;
                if (CRUtility.PointLikeEqual(ip.x, line.p1.point.x))
                {
                    if(CRUtility.PointLikeEqual(ip.y, line.p1.point.y))
                    {
                        interInLinePoint = true;
                    }
                }
                if (CRUtility.PointLikeEqual(ip.x, line.p2.point.x))
                {
                    if(CRUtility.PointLikeEqual(ip.y, line.p2.point.y))
                    {
                        interInLinePoint = true;
                    }
                }
                if(interInLinePoint||CRUtility.Dot2D(ip,line.p1.point,ip,line.p2.point)<0)
                {
                    // The accepted hit closest to the start, by LineDistance, is kept.
                    float dis = CRUtility.LineDistance(ip, startPoint);
                    if (!bHasItem || dis < minDistance)
                    {
                        bHasItem = true;
                        minDistance = dis;
                        interPoint = ip;
                    }
                }
            }
        }
        return bHasItem;
    }

    // 开始画线
    public CRLine StartLine(float startX, float startY, float endX, float endY, bool setEdit = true, bool doRegion = true)
    {
        // Both ends go through AddPoint, so coordinates near an existing point snap to it.
        CRPoint p1 = AddPoint(startX, startY);
        CRPoint p2 = AddPoint(endX, endY);

        return StartLine(p1, p2, setEdit, doRegion);
    }
    // 开始画线
    public CRLine StartLine(CRPoint p1, CRPoint p2, bool setEdit = true, bool doRegion = true)
    {
        // The end is remembered before intersection handling, so ContinueLine always resumes from
        // p2.
        m_tmpLastPoint = p2;
        CRLine retLine = DoLineWithIntersection(p1, p2, doRegion);
       
        if (setEdit)
        {
            SetEdited();
        }

        return retLine;
    }
    // 继续画线
    public CRLine ContinueLine(float endX, float endY)
    {
        // Without a prior StartLine, or after EndLine, nothing is created and null is returned.
        if (m_tmpLastPoint == null)
        {
            return null;
        }
        // The continued segment uses the default setEdit and doRegion, so it is marked edited and
        // regions are re-traced.
        CRPoint p2 = AddPoint(endX, endY);
        return StartLine(m_tmpLastPoint, p2);
    }
    // 继续画线
    public CRLine ContinueLine(CRPoint p2)
    {
        if (m_tmpLastPoint == null)
        {
            return null;
        }
        return StartLine(m_tmpLastPoint, p2);
    }

    // 结束画线
    public void EndLine()
    {
        m_tmpLastPoint = null;
    }
    // 删除线
    public bool RemoveLine(CRLine line, bool setEdit = true)
    {
        // DeleteLine may drop endpoints from the point list, but the regions still hold those
        // CRPoints, so HasLine on the removed line's ends still finds the regions it bordered.
        bool ret = DeleteLine(line);
        if (ret)
        {
            List<CRRegion> adjoinRegion = new List<CRRegion>();

            foreach (CRRegion region in m_RegionList)
            {
                if (region.HasLine(line.p1, line.p2) >= 0)
                {
                    adjoinRegion.Add(region);
                }
            }

            // With three or more adjoining regions, no region is changed here.
            if (adjoinRegion.Count > 0)
            {
                if (adjoinRegion.Count == 1)
                {
                    // A line bounding a single region opens it, so that region is deleted.
                    m_RegionList.Remove(adjoinRegion[0]);

                    DoRegionEvent(adjoinRegion[0], CREventType.Delete);
                }
                else if (adjoinRegion.Count == 2)
                {
                    // A line shared by two regions merges them: the larger one, r1, is kept (on
                    // equal area the first found), and the smaller one is removed. Its remaining
                    // edges are then flagged isNewLine, and r1 is re-traced across the freed area
                    // before a search for new regions.
                    CRRegion r1 = adjoinRegion[0];
                    CRRegion r2 = adjoinRegion[1];
                    if (adjoinRegion[0].area < adjoinRegion[1].area)
                    {
                        r1 = adjoinRegion[1];
                        r2 = adjoinRegion[0];
                    }

                    // 删除小的区域
                    m_RegionList.Remove(r2);
                    DoRegionEvent(r2, CREventType.Delete);

                    // 设置变化的区域线
                    for (int i = 0; i < r2.withPoints.Count; i++)
                    {
                        // Flagging these edges as new keeps their tempNum at least 1 in
                        // FindAllCloseRegions, so r1 can be re-traced across them.
                        CRPoint p1 = r2.withPoints[i];
                        CRLine l;
                        if (i < r2.withPoints.Count - 1)
                        {
                            l = p1.GetLine(r2.withPoints[i + 1]);
                        }
                        else
                        {
                            l = p1.GetLine(r2.withPoints[0]);
                        }
                        if (l != null && l != line)
                        {
                            l.isNewLine = true;
                        }
                    }

                    // 相应区域改变
                    FindChangeCloseRegions(r1);
                    // 新的封闭区域
                    FindNewCloseRegions();
                }
            }

            if (setEdit)
            {
                SetEdited();
            }
        }

        return ret;
    }
    // 分割线
    public void SplitLine(CRLine line, bool setEdit = true)
    {
        // The midpoint goes through AddPoint and may snap to an existing point within
        // AdsorptionDistance; for (0,0)-(4,2) it is (2,1).
        CRPoint newPoint = AddPoint((line.p1.x + line.p2.x) * 0.5f, (line.p1.y + line.p2.y) * 0.5f);
        CRPoint p1 = line.p1;
        CRPoint p2 = line.p2;

        // The new half is built from line.p2 before ModifyLine moves that end to newPoint, so the
        // original line ends up as p1-newPoint. p1 and p2 were saved so the region lookup below
        // still uses the original ends.
        AddLine(newPoint, line.p2, line.isRoof);
        ModifyLine(line, line.p2, newPoint);

        foreach (CRRegion region in m_RegionList)
        {
            if (region.HasLine(p1, p2) >= 0)
            {
                // A region gets a Modify event only if the point was actually inserted.
                if (region.InsertPoint(p1, p2, newPoint))
                {
                    DoRegionEvent(region, CREventType.Modify);
                }
            }
        }

        if (setEdit)
        {
            SetEdited();
        }
    }
    // 删除点
    public bool RemovePoint(CRPoint p, bool setEdit = true)
    {
        // The point is removed from the graph first; only then is it removed from up to two
        // regions that contain it.
        bool ret = DeletePoint(p);
        if (ret)
        {
            int n = 0;
            foreach (CRRegion region in m_RegionList)
            {
                if (region.HasPoint(p) >= 0)
                {
                    // ret takes the result of the last region.RemovePoint, and the loop stops
                    // after the second matching region.
                    ret = region.RemovePoint(p);
                    DoRegionEvent(region, CREventType.Modify);
                    if (++n > 1)
                    {
                        break;
                    }
                }
            }

            if (setEdit)
            {
                SetEdited();
            }
        }

        return ret;
    }

    // 添加点
    public CRPoint AddPoint(float x, float y, string name = "")
    {
        // Snapping picks the first point, in list order, within AdsorptionDistance on both axes (a
        // square, not a circle). An existing point is returned as is, with no event, and the name
        // argument is ignored.
        CRPoint p = GetPointFromXY(x, y);
        if (p == null)
        {
            if (string.IsNullOrEmpty(name))
            {
                // Automatic names come from the shared counter, for example "p7".
                name = "p" + m_tmpPointIdx++;
            }
            p = new CRPoint(x, y, name);

            m_PointList.Add(p);
            DoPointEvent(p, CREventType.Add);
        }
        return p;
    }

    // 添加点不检测是否吸附
    public CRPoint AddPointNoAdsorption(float x, float y, string name = "")
    {
        // Unlike AddPoint, this always creates a point, so several points can share coordinates;
        // later AddPoint calls snap to whichever comes first in the list.
        if (string.IsNullOrEmpty(name))
        {
            name = "p" + m_tmpPointIdx++;
        }
        CRPoint p = new CRPoint(x, y, name);

        m_PointList.Add(p);
        DoPointEvent(p, CREventType.Add);
        return p;
    }


    // 删除点
    private bool DeletePoint(CRPoint p)
    {
        // Only points with no lines, or with exactly two, are changed.
        if (p.CanDelete())
        {
            if (p.withLines.Count == 0)
            {
                if (m_PointList.Remove(p))
                {
                    DoPointEvent(p, CREventType.Delete);
                }
            }
            else if (p.withLines.Count == 2)
            {
                // A point joining two lines is dissolved: line1's end at p moves to the far end of
                // line2, and line2 is deleted, so A-p-B becomes one line A-B.
                CRLine line1 = p.withLines[0];
                CRLine line2 = p.withLines[1];
                CRPoint pNew = (line2.p1 == p) ? line2.p2 : line2.p1;

                ModifyLine(line1, p, pNew);
                DeleteLine(line2);
            }
            // Any point that CanDelete accepts returns true, even with one line or three or more
            // lines and nothing changed.
            return true;
        }
        return false;
    }
    // 修改点
    private bool ModifyPoint(CRPoint point, float x, float y, bool showDebug = true)
    {
        // The Modify event fires only when SetPoint reports a change.
        if (point.SetPoint(x, y))
        {
            DoPointEvent(point, CREventType.Modify, showDebug);
            return true;
        }
        return false;
    }
    // 通过坐标点查找点
    public CRPoint GetPointFromXY(float x, float y, CRPoint ignorePoint = null)
    {
        CRPoint retPoint = null;
        foreach (CRPoint point in m_PointList)
        {
            // ignorePoint lets a caller look for some other point near a point's own coordinates.
            if (ignorePoint == point)
            {
                continue;
            }
            if (Mathf.Abs(point.x - x) < CRUtility.AdsorptionDistance
                && Mathf.Abs(point.y - y) < CRUtility.AdsorptionDistance)
            {
                retPoint = point;
                break;
            }
        }
        return retPoint;
    }

    // 添加线
    public CRLine AddLine(CRPoint p1, CRPoint p2, bool isRoof = false, string name = "", bool doEvent = true)
    {
        // An existing line between the same points, in either direction, is returned unchanged
        // with no event; its isRoof and name are kept.
        CRLine line = GetLineFromPoint(p1, p2);
        if (line == null)
        {
            if (string.IsNullOrEmpty(name))
            {
                // The default name joins the endpoint names, for example "Lp0-p3".
                name = "L" + p1.name + "-" + p2.name;
            }
            line = new CRLine(p1, p2, name, isRoof);

            m_LineList.Add(line);
            if (doEvent)
            {
                DoLineEvent(line, CREventType.Add);
            }
        }
        return line;
    }
    // 删除线
    private bool DeleteLine(CRLine line)
    {
        // A line not in the list is ignored with false. Otherwise it is detached from both ends,
        // its Delete event fires, and any endpoint left without lines is dropped with its own
        // Delete event.
        if (m_LineList.Remove(line))
        {
            line.p1.RemoveLine(line);
            line.p2.RemoveLine(line);

            DoLineEvent(line, CREventType.Delete);

            if (line.p1.withLines.Count == 0)
            {
                m_PointList.Remove(line.p1);
                DoPointEvent(line.p1, CREventType.Delete);
            }
            if (line.p2.withLines.Count == 0)
            {
                m_PointList.Remove(line.p2);
                DoPointEvent(line.p2, CREventType.Delete);
            }

            return true;
        }
        return false;
    }
    // 线的端点修改
    private bool ModifyLine(CRLine line, CRPoint oldPoint, CRPoint newPoint)
    {
        // Only one end is replaced; if both ends are oldPoint, only p1 changes. Returns false when
        // oldPoint is not an end.
        if (line.p1 == oldPoint || line.p2 == oldPoint)
        {
            if (line.p1 == oldPoint)
            {
                line.ChangeP1(newPoint);
            }
            else
            {
                line.ChangeP2(newPoint);
            }
            DoLineEvent(line, CREventType.Modify);

            return true;
        }
        return false;
    }
    // 通过端点查找线
    public CRLine GetLineFromPoint(CRPoint p1, CRPoint p2)
    {
        CRLine retLine = null;
        foreach (CRLine line in m_LineList)
        {
            // The first line joining the two points in either orientation is returned.
            if ((line.p1 == p1 && line.p2 == p2) || (line.p1 == p2 && line.p2 == p1))
            {
                retLine = line;
                break;
            }
        }
        return retLine;
    }

    // 添加区域
    public bool AddRegion(CRRegion region)
    {
        // Duplicates are checked by reference only; geometric duplicates are caught by
        // HasSameRegion.
        if (!m_RegionList.Contains(region))
        {
            m_RegionList.Add(region);
            DoRegionEvent(region, CREventType.Add);
            return true;
        }
        return false;
    }
    // 检查区域是否重复
    private CRRegion HasSameRegion(CRRegion region)
    {
        return HasSameRegion(m_RegionList, region);
    }

    // 检查区域重复
    private CRRegion HasSameRegion(List<CRRegion> regionArray, CRRegion region)
    {
        // A match needs the same vertex count and the same cyclic order in the same direction,
        // starting wherever the candidate's first vertex sits. Item [A,B,C,D] matches [C,D,A,B],
        // since C is at index 2 and D, A, B follow with wraparound. The reversed [A,D,C,B] does
        // not match.
        CRRegion finded = null;
        foreach (CRRegion item in regionArray)
        {
            if (item.withPoints.Count == region.withPoints.Count)
            {
                int index = item.HasPoint(region.withPoints[0]);
                if (index >= 0)
                {
                    finded = item;

                    index++;
                    int n = 1;
                    while (n < item.withPoints.Count)
                    {
                        if (index > item.withPoints.Count - 1)
                        {
                            index = 0;
                        }
                        if (item.withPoints[index] != region.withPoints[n])
                        {
                            finded = null;
                            break;
                        }
                        ++n;
                        ++index;
                    }
                }
            }
            if (finded != null)
            {
                break;
            }
        }
        return finded;
    }

    // 刷新区域
    public void FindAllCloseRegions(CRRegion r1 = null, bool bResetAll = false)
    {
        // A full reset forgets all regions and flags every line as new, so the whole graph is
        // searched again.
        if (bResetAll)
        {
            m_RegionList.Clear();
            foreach (CRLine line in m_LineList)
            {
                line.isNewLine = true;
            }
        }

        Debug.Log("--- FindAllCloseRegions: " + m_RegionList.Count + "  pc: " + m_PointList.Count + "  lc: " + m_LineList.Count + "  r1: " + ((r1 != null) ? r1.ToString() : string.Empty));
        System.DateTime startTime = System.DateTime.Now;

        bool addNew = false;

        // Every line starts able to bound two regions, one on each side, and with no group label.
        foreach (CRLine line in m_LineList)
        {
            line.tempNum = 2;
            line.tempSet = 0;
        }

        // Each existing region uses up one side of each of its edges, so an edge shared by two
        // regions drops to 0 and is not walked again.
        if (r1 == null)
        {
            foreach (CRRegion region in m_RegionList)
            {
                for (int i = 0; i < region.withPoints.Count; i++)
                {
                    CRPoint p1 = region.withPoints[i];
                    CRLine line;
                    if (i < region.withPoints.Count - 1)
                    {
                        line = p1.GetLine(region.withPoints[i + 1]);
                    }
                    else
                    {
                        line = p1.GetLine(region.withPoints[0]);
                    }
                    if (line != null)
                    {
                        line.tempNum--;
                    }
                }
            }
        }
        else
        {
            // When re-tracing r1, the other regions use up sides, never below 0, but edges flagged
            // new keep at least 1.
            foreach (CRRegion region in m_RegionList)
            {
                if (region != r1)
                {
                    for (int i = 0; i < region.withPoints.Count; i++)
                    {
                        CRPoint p1 = region.withPoints[i];
                        CRLine line;
                        if (i < region.withPoints.Count - 1)
                        {
                            line = p1.GetLine(region.withPoints[i + 1]);
                        }
                        else
                        {
                            line = p1.GetLine(region.withPoints[0]);
                        }
                        if (line != null)
                        {
                            if (line.tempNum > 0)
                            {
                                line.tempNum--;
                            }
                            if (line.isNewLine && line.tempNum < 1)
                            {
                                line.tempNum = 1;
                            }
                        }
                    }
                }
            }
            // r1's own edges get at least 1 so that r1 can be traced again.
            for (int i = 0; i < r1.withPoints.Count; i++)
            {
                CRPoint p1 = r1.withPoints[i];
                CRLine line;
                if (i < r1.withPoints.Count - 1)
                {
                    line = p1.GetLine(r1.withPoints[i + 1]);
                }
                else
                {
                    line = p1.GetLine(r1.withPoints[0]);
                }
                if (line != null)
                {
                    if (line.tempNum < 1)
                    {
                        line.tempNum = 1;
                    }
                }
            }
        }

        // Lines hanging from a point with only one usable line cannot bound a region and are
        // zeroed first.
        SetLineWithIsolatedPoint();

        int setValue = 0;
        // For r1, only the group reached from the first r1 vertex that has a usable line is
        // labelled; finding none leaves setValue at 0 and logs a warning.
        if (r1 != null)
        {
            for (int i = 0; i < r1.withPoints.Count; i++)
            {
                foreach (CRLine line in r1.withPoints[i].withLines)
                {
                    if (line.tempNum > 0)
                    {
                        setValue++;
                        RecursiveLineSet(line, setValue);
                        break;
                    }
                }
                if (setValue > 0)
                {
                    break;
                }
            }

            if (setValue == 0)
            {
                Debug.LogWarning("Warnning: invalid region " + r1.ToString());
            }
        }
        else
        {
            // Otherwise, only groups reached from new lines are labelled, and their isNewLine
            // flags are cleared, so untouched parts of the graph are not traced again.
            foreach (CRLine line in m_LineList)
            {
                if (line.isNewLine)
                {
                    line.isNewLine = false;
                    if (line.tempSet == 0 && line.tempNum > 0)
                    {
                        setValue++;
                        RecursiveLineSet(line, setValue);
                    }
                }
            }
        }

        // Each labelled group is traced on its own.
        for (int n = 1; n <= setValue; n++)
        {
            bool changed = false;
            // From the group's lowest-leftmost point, the outer boundary is traced first. One side
            // of each outer edge is used up, because the unbounded outside lies on that side.
            CRPoint p0 = FindMinPoint(n);
            if (p0 != null)
            {
                CRRegion outside = FindCloseRegion(p0, false);
                for (int j = 0; j < outside.withPoints.Count; j++)
                {
                    CRPoint p1 = outside.withPoints[j];
                    CRPoint p2;
                    if (j < outside.withPoints.Count - 1)
                    {
                        p2 = outside.withPoints[j + 1];
                    }
                    else
                    {
                        p2 = outside.withPoints[0];
                    }

                    CRLine line = p1.GetLine(p2);
                    if (line != null)
                    {
                        if (line.tempNum > 0)
                        {
                            line.tempNum--;
                            if (line.isNewLine && line.tempNum < 1)
                            {
                                line.tempNum = 1;
                            }
                            if (line.tempNum == 0)
                            {
                                changed = true;
                            }
                        }
                    }
                }
            }
            // If an outer edge dropped to 0, the pruning is redone, since its neighbours may now
            // dangle.
            if (changed)
            {
                SetLineWithIsolatedPoint();
            }

            List<CRRegion> tempCAdd = new List<CRRegion>();
            // Smallest faces are traced from the current leftmost point. FindCloseRegion uses up
            // the sides it walks, so the loop moves forward. An unclosed result uses up nothing
            // and would return the same p0 forever, so it ends the loop.
            while (p0 != null)
            {
                p0 = FindMinPoint(n);
                if (p0 != null)
                {
                    bool bBreak = false;
                    CRRegion region = FindCloseRegion(p0, true);
                    if (region.withPoints.Count > 0)
                    {
                        // Faces with fewer than four vertices are ignored, and faces equal to an
                        // existing region or to one already collected are skipped.
                        if (region.withPoints.Count >= 4)
                        {
                            CRRegion finded = HasSameRegion(region);
                            if (finded == null)
                            {
                                if (HasSameRegion(tempCAdd, region) == null)
                                {
                                    tempCAdd.Add(region);
                                    addNew = true;
                                }
                            }
                            else if (finded == r1)
                            {
                                // Finding r1 itself unchanged ends the search in this group.
                                bBreak = true; // r1 is the region of line which will be removed
                            }
                        }
                    }
                    else
                    {
                        bBreak = true;
                    }
                    if (bBreak)
                    {
                        break;
                    }
                }
            }

            // When re-tracing r1, the first new face is copied into r1, so the same object and its
            // attributes survive with a Modify event; the others are added as new regions.
            if (tempCAdd.Count > 0)
            {
                for (int k = 0; k < tempCAdd.Count; k++)
                {
                    CRRegion item = tempCAdd[k];

                    // update when modifying the line
                    if (r1 != null && k == 0)
                    {
                        r1.ClonePoints(item);
                        DoRegionEvent(r1, CREventType.Modify);
                    }
                    else
                    {
                        AddRegion(item);
                    }
                }
            }
            else if (r1 != null && r1.edited)
            {
                // No new face was found, but r1 is flagged edited, so handlers still hear a
                // Modify.
                DoRegionEvent(r1, CREventType.Modify);
            }
        } //--for set

        if (addNew || r1 != null)
        {
            System.DateTime endTime = System.DateTime.Now;
            int ts = (int)(endTime - startTime).TotalMilliseconds;
            Debug.Log("*** close region num: " + m_RegionList.Count + "  pc: " + m_PointList.Count + "  lc: " + m_LineList.Count + "  used time: " + (ts / 1000.0f));
        }
    }

    // 重设包含孤立点的线的临时值
    private bool SetLineWithIsolatedPoint()
    {
        // Each pass zeroes the usable line at every point that has exactly one, so a dangling path
        // A-B-C hanging off a polygon at C loses A-B and then B-C. Passes repeat until one changes
        // nothing, up to 100. The result is true when at least one pass changed something.
        int n = 0;
        while (n++ < 100)
        {
            int num = 0;
            foreach (CRPoint point in m_PointList)
            {
                int setCount = 0;
                foreach (CRLine line in point.withLines)
                {
                    if (line.tempNum > 0)
                    {
                        setCount++;
                    }
                }
                if (setCount > 0 && setCount < 2)
                {
                    foreach (CRLine line in point.withLines)
                    {
                        if (line.tempNum > 0)
                        {
                            line.tempNum = 0;
                            num++;
                        }
                    }
                }
            }
            if (num == 0)
            {
                break;
            }
        }
        return n > 1;
    }

    // 为了找到更小区域而更新
    private void FindChangeCloseRegions(CRRegion r1)
    {
        FindAllCloseRegions(r1);
    }
    // 可能的新增区域
    private void FindNewCloseRegions()
    {
        FindAllCloseRegions(null);
    }
    // 将所有相连的线临时值一致
    private bool RecursiveLineSet(CRLine line, int setValue)
    {
        // The label spreads through shared endpoints to every connected line, including lines
        // whose tempNum is already 0. Recursion depth grows with the size of the group.
        if (line.tempSet == 0)
        {
            line.tempSet = setValue;
            foreach (CRLine l1 in line.p1.withLines)
            {
                RecursiveLineSet(l1, setValue);
            }
            foreach (CRLine l2 in line.p2.withLines)
            {
                RecursiveLineSet(l2, setValue);
            }
            return true;
        }
        return false;
    }

    // 查找包含某个点的区域
    private CRRegion FindCloseRegion(CRPoint p0, bool minRegion)
    {
        // The outer trace (minRegion false) turns with the direction flag true after the first
        // step; the smallest-face trace turns with it false.
        bool anticlockwise = minRegion ? false : true; // 较小区域(内侧)顺时针
        bool resetLine = minRegion ? true : false; // 重设线状态

        // A virtual previous point one unit below p0 sets the first reference direction straight
        // down, which suits p0 being the lowest-leftmost point.
        CRPoint pre = new CRPoint(p0.x, p0.y - 1, string.Empty);
        CRPoint self = p0;
        CRPoint next = FindNextLinePoint(pre, self, true);
        CRRegion region = new CRRegion(minRegion ? "close" : "outside");
        region.AddPoint(p0);
        self = p0;
        int overlapNode = -1;
        int overlapIndex = -1;
        while (next != p0 && next != null)
        {
            // When the walk reaches a vertex it already visited, the loop's start index and the
            // current length are recorded; only the last such repeat is kept.
            int overlapIdx = region.HasPoint(next);
            if (overlapIdx >= 0)
            {
                overlapNode = overlapIdx;
                overlapIndex = region.withPoints.Count;
            }

            region.AddPoint(next);
            pre = self;
            self = next;
            next = FindNextLinePoint(pre, self, anticlockwise);
        }

        // For [A,B,C,D] with next = B, overlapNode is 1 and overlapIndex is 4, so B, C and D are
        // removed before the repeated B, dropping the detour.
        if (overlapIndex > overlapNode && minRegion) // remove the wrong loop
        {
            region.withPoints.RemoveRange(overlapNode, overlapIndex - overlapNode);
        }

        // A closed smallest face uses up one side of each of its edges. An unclosed walk is
        // cleared, so its count of 0 tells callers it failed.
        if (next == p0)
        {
            if (resetLine) // clear the polygon
            {
                for (int i = 0; i < region.withPoints.Count; i++)
                {
                    CRPoint p1 = region.withPoints[i];
                    CRLine line;
                    if (i < region.withPoints.Count - 1)
                    {
                        line = p1.GetLine(region.withPoints[i + 1]);
                    }
                    else
                    {
                        line = p1.GetLine(region.withPoints[0]);
                    }

                    if (line != null && line.tempNum > 0)
                    {
                        line.tempNum--;
                    }
                }
            }

            Debug.Log("region of " + region.name + " : " + region.ToString());
        }
        else
        {
            region.Clear();
        }

        return region;
    }

    // 寻找x最小点
    private CRPoint FindMinPoint(int setValue)
    {
        // Among points with a usable line in the given group, the smallest x wins, with ties
        // within PointLikeEqual going to the smaller y; null means the group is used up.
        CRPoint minp = null;
        for (int i = 0; i < m_PointList.Count; i++)
        {
            CRPoint p = m_PointList[i];
            bool hasLine = false;
            foreach (CRLine line in p.withLines)
            {
                if (line.tempNum > 0 && line.tempSet == setValue)
                {
                    hasLine = true;
                    break;
                }
            }
            if (hasLine)
            {
                if (minp == null)
                {
                    minp = p;
                }
                else if (p.x < minp.x)
                {
                    minp = p;
                }
                else if (CRUtility.PointLikeEqual(p.x, minp.x) && p.y < minp.y)
                {
                    minp = p;
                }
            }
        }
        return minp;
    }

    /// <summary>
    /// From p2, among usable lines that do not lead back to p1, the neighbour with the smallest
    /// LineAngle in the given direction is chosen. Angles of 0.01 or less are ignored, and angles
    /// of 360 or more can never win. Null marks a dead end.
    /// </summary>
    private CRPoint FindNextLinePoint(CRPoint p1, CRPoint p2, bool bClockwise)
    {
        CRPoint minp = null;
        List<CRLine> lines = p2.withLines;
        float minValue = 360;
        foreach (CRLine line in lines)
        {
            if (line.tempNum < 1)
            {
                continue;
            }

            CRPoint p = line.p1;
            if (p == p2)
            {
                p = line.p2;
            }
            if (p == p1)
            {
                continue;
            }

            float d = CRUtility.LineAngle(p2.point, p1.point, p.point, bClockwise);
            if (d > 0.01f && d < minValue)
            {
                minValue = d;
                minp = p;
            }
        }
        return minp;
    }

    // 进行线条相交处理
    private CRLine DoLineWithIntersection(CRPoint LP1, CRPoint LP2, bool doRegion = true)
    {
        // Splits the new segment LP1-LP2 and every line it meets at their shared points, links the
        // pieces as roof lines, and then, if asked, re-traces the regions touching those points.
        Vector2 LP1P = LP1.point;
        Vector2 LP2P = LP2.point;

        List<CRPoint> tempPoints = new List<CRPoint>();
        List<CRLine> tempLines = new List<CRLine>();

        CRLine retLine = null;
        bool delStart = false;
        bool delEnd = false;
        Vector2[] tempIP = new Vector2[4];
        int n = 0;

        int realNum;
        foreach (CRLine line in m_LineList)
        {
            // The line that already joins LP1 and LP2 is not tested against itself.
            if (!line.HasPoint(LP1) || !line.HasPoint(LP2))
            {
                n = 0;
                realNum = CRUtility.LineIntersection(LP1P, LP2P, line.p1.point, line.p2.point);

                // With one crossing, the point is taken from GetLastIntersection.
                if (realNum == 1)
                {
                    tempIP[0] = CRUtility.GetLastIntersection();
                    n = 1;
                }
                else if (realNum == 2)
                {
                    // When LineIntersection reports 2, ends of the existing line inside the new
                    // segment's box (tolerance 1) become split points. Ends of the new segment
                    // inside the existing line's box, unless they belong to that line, are marked
                    // for deletion.
                    if (CRUtility.IsInRectangle(line.p1.point, LP1P, LP2P, 1))
                    {
                        tempIP[n++] = line.p1.point;
                    }
                    if (CRUtility.IsInRectangle(line.p2.point, LP1P, LP2P, 1))
                    {
                        tempIP[n++] = line.p2.point;
                    }

                    if (CRUtility.IsInRectangle(LP1P, line.p1.point, line.p2.point, 1) && !line.HasPoint(LP1))
                    {
                        delStart = true;
                    }
                    if (CRUtility.IsInRectangle(LP2P, line.p1.point, line.p2.point, 1) && !line.HasPoint(LP2))
                    {
                        delEnd = true;
                    }
                }

                for (int i = 0; i < n; i++)
                {
                    Vector2 tempIP1 = tempIP[i];
                    // A point is skipped only when it is an end of both segments, where they just
                    // touch.
                    if ((tempIP1 != LP1P && tempIP1 != LP2P) || (tempIP1 != line.p1.point && tempIP1 != line.p2.point))
                    {
                        // AddPoint snaps the point, and each point is kept once, paired with the
                        // line it splits.
                        CRPoint interP = AddPoint(tempIP1.x, tempIP1.y);
                        if (!tempPoints.Contains(interP))
                        {
                            tempPoints.Add(interP);
                            tempLines.Add(line);
                        }
                    }
                }
            }
        }

        // Ends lying on existing lines are deleted; DeletePoint only acts on points with no lines
        // or with two.
        if (delStart)
        {
            DeletePoint(LP1);
        }
        if (delEnd)
        {
            DeletePoint(LP2);
        }

        if (tempPoints.Count > 0)
        {
            for (int i = 0; i < tempPoints.Count; i++)
            {
                // A crossed line is replaced by two halves through the point, keeping its isRoof.
                if (tempPoints[i] != tempLines[i].p1 && tempPoints[i] != tempLines[i].p2)
                {
                    CRPoint interP = tempPoints[i];
                    AddLine(tempLines[i].p1, interP, tempLines[i].isRoof);
                    AddLine(interP, tempLines[i].p2, tempLines[i].isRoof);
                    DeleteLine(tempLines[i]);
                }
            }

            // 对相交的线条点排序
            Vector2 sortOrg = new Vector2(LP1P.x, LP1P.y);
            // Points are ordered by distance from LP1 with an index-tracking bubble sort;
            // distances 3, 1, 2 give the index order 1, 2, 0.
            float[] distance1 = new float[tempPoints.Count];
            int[] index1 = new int[tempPoints.Count];
            for (int i = 0; i < tempPoints.Count; i++)
            {
                index1[i] = i;
                distance1[i] = Vector2.Distance(sortOrg, new Vector2(tempPoints[i].x, tempPoints[i].y));
            }
            for (int i = 0; i < distance1.Length; i++)
            {
                for (int j = 0; j < distance1.Length - 1 - i; j++)
                {
                    if (distance1[j] > distance1[j + 1])
                    {
                        float dTemp = distance1[j + 1];
                        distance1[j + 1] = distance1[j];
                        distance1[j] = dTemp;
                        int nTemp = index1[j + 1];
                        index1[j + 1] = index1[j];
                        index1[j] = nTemp;
                    }
                }
            }
            List<CRPoint> tempPsSoted = new List<CRPoint>();
            for (int i = 0; i < index1.Length; i++)
            {
                int index = index1[i];
                tempPsSoted.Add(tempPoints[index]);
            }
            List<CRPoint> tempPs = new List<CRPoint>();
            foreach (CRPoint point in tempPsSoted)
            {
                // Points at the segment's own end coordinates are dropped, because the chain
                // already starts and ends there.
                if (point.point != LP1P && point.point != LP2P)
                {
                    tempPs.Add(point);
                }
            }
            if (tempPs.Count > 0)
            {
                // The chain links LP1, X, Y, LP2 as LP1-X, X-Y, Y-LP2. delStart skips LP1-X, and
                // delEnd skips Y-LP2 and leaves retLine null.
                CRPoint lastP = LP1;
                CRPoint s = LP2;
                for (int i = 0; i < tempPs.Count; i++)
                {
                    if (i > 0 || !delStart)
                    {
                        AddLine(lastP, tempPs[i], true);
                    }
                    lastP = tempPs[i];
                }

                if (!delEnd)
                {
                    retLine = AddLine(lastP, s, true);
                }
            }

            string strInsert = string.Empty;
            for (int i = 0; i < tempPoints.Count; i++)
            {
                strInsert = strInsert + tempLines[i].name + "|" + tempPoints[i].name + "  ";
            }
            Debug.Log("intersect: " + LP1.ToString() + " - " + LP2.ToString() + " -> " + strInsert);

            // 检查并修正多边形中变化的边
            foreach (CRRegion region in m_RegionList)
            {
                // Any region edge that was just split gets the new point inserted, so its polygon
                // keeps following the lines.
                for (int i = 0; i < tempPoints.Count; i++)
                {
                    if (region.HasLine(tempLines[i].p1, tempLines[i].p2) >= 0)
                    {
                        region.InsertPoint(tempLines[i].p1, tempLines[i].p2, tempPoints[i]);
                    }
                }
            }
        }

        // With no crossings, the segment becomes a single roof line unless an end was deleted.
        if (retLine == null && !delStart && !delEnd)
        {
            retLine = AddLine(LP1, LP2, true);
        }

        // The segment's own ends join the split points for the region check below.
        if (!tempPoints.Contains(LP1) && !delStart)
        {
            tempPoints.Add(LP1);
        }
        if (!tempPoints.Contains(LP2) && !delEnd)
        {
            tempPoints.Add(LP2);
        }

        // With doRegion false the caller traces regions later; StartWithRegion relies on this.
        if (!doRegion)
        {
            return retLine;
        }

        // 检查闭合区域
        List<CRRegion> tempAdd = new List<CRRegion>();
        List<float> tempCAreaAdd = new List<float>();
        // A region with at least two of these points as vertices or inside it is re-traced. These
        // regions are kept in ascending order of bounding-box area, so bounding-box areas 12 then
        // 4 are handled as 4, then 12, and a tie goes after the earlier region.
        foreach (CRRegion region in m_RegionList)
        {
            int n1 = 0;
            for (int i = 0; i < tempPoints.Count; i++)
            {
                if (region.HasPoint(tempPoints[i]) >= 0 || region.IsInRegion(tempPoints[i].point))
                {
                    ++n1;
                    if (n1 > 1)
                    {
                        break;
                    }
                }
            }
            if (n1 > 1)
            {
                Vector2 range = region.boxMax - region.boxMin;
                float r = Mathf.Abs(range.x * range.y);

                int addPos = tempAdd.Count;
                for (int i = 0; i < tempCAreaAdd.Count; i++)
                {
                    if (r < tempCAreaAdd[i])
                    {
                        addPos = i;
                        break;
                    }
                }
                tempAdd.Insert(addPos, region);
                tempCAreaAdd.Insert(addPos, r);
            }
            else if (region.edited)
            {
                // Regions not touched by the segment but flagged edited still get a Modify event.
                DoRegionEvent(region, CREventType.Modify);
            }
        }

        foreach (CRRegion region in tempAdd)
        {
            FindChangeCloseRegions(region);
        }
        // After the affected regions are re-traced, the new lines are searched for regions not
        // seen before.
        FindNewCloseRegions();

        return retLine;
    }
}
