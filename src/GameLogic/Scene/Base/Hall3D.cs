/*
 * Turns the 2D floor-plan model held by CloseRegionManager into a 3D hall of instantiated prefabs.
 * That model is a set of regions with outline points plus "things" such as doors and pillars, and
 * its plan values are multiplied by 0.001 for the scene. MakeHall3D drives the build: it rebuilds
 * the layer roots, then makes walls edge by edge (split around doors, with corner fillers),
 * pillars and doors, then ceilings, floor tiles and point lights for each rectangle of each
 * region, and finally centres the hall root on the combined mesh bounds. Prefabs are picked from
 * UtilityStruct style tables with a default-style fallback and loaded by LoadNewPrefab from the
 * asset root or Resources. Walls, fillers, pillars, doors, ceilings and floor nodes are also
 * registered with GrowHallManager through AddHallTempList. Start must have run before MakeHall3D,
 * because every later step hangs its objects on the hall root that Start creates.
 */
using System.Collections.Generic;
using UnityEngine;
using FenvoVan;
using System;
using System.Linq;
using AnimatSpace;

public class Hall3D : MonoBehaviour
{ 
    //-------------缓存--------------
    Transform hall3DRoot;//厅层根节点
    /// <summary>
    /// The layer roots below are replaced by InitNode on each ClearHall3D(true), so these fields
    /// point at the newest set. Wall pieces and corner fillers go under this one.
    /// </summary>
    Transform wall3DRoot;//墙层根节点
    /// <summary>
    /// Receives the door models made by CreatDoorByTemplate.
    /// </summary>
    Transform door3DRoot;//门层根节点
    /// <summary>
    /// Receives free-standing pillars from CreatePillarByTemplate; pillar pieces embedded in walls
    /// go under the wall root instead.
    /// </summary>
    Transform pillar3DRoot;//立柱层根节点
    /// <summary>
    /// Ceiling pieces from MaxAreaCalculationTitlePos are parented here.
    /// </summary>
    Transform skyFloor3DRoot;//天花板地板层根节点
    /// <summary>
    /// Holds one "floorNode" for each rectangle that gets built, each filled with floor tiles.
    /// </summary>
    Transform floor3DRoot;
    /// <summary>
    /// Holds the point lights. MaxAreaCalculationTitlePos scans all of its children when it removes
    /// lights that sit too close together.
    /// </summary>
    Transform lightRoot;
    /// <summary>
    /// Scene-level root, not parented to this object, for the outside view model loaded in
    /// MakeHall3D.
    /// </summary>
    Transform outViewRoot;
    /// <summary>
    /// Scene-level root handed to GrowHallManager for every object registered through
    /// AddHallTempList.
    /// </summary>
    Transform aniRoot;

    /// <summary>
    /// Door height, in scene units, given to the generated door leaves in CreatDoorByTemplate.
    /// </summary>
    const float UnitDoorH = 3f;//过门高度
    /// <summary>
    /// Inset applied on every side of a ceiling rectangle and also passed to
    /// MultiSkyProperty.CreateSkyTemplate; a 5-unit-wide rectangle yields a 4.4-unit ceiling.
    /// </summary>
    const float WallThickness = 0.3f;//墙体厚度

    /// <summary>
    /// Static, so it is shared across instances. MakeHall3D overwrites it with the hall's renderer
    /// bounds and OnDestroy resets it to a unit box at the origin.
    /// </summary>
    public static Bounds bounds_3D = new Bounds(Vector3.zero, Vector3.one);

    /// <summary>
    /// Offset that MakeHall3D applied to the hall root to centre it; it stays zero until the first
    /// build.
    /// </summary>
    public Vector3 hallRootPosition
    {
        get
        {
            return rootPosition;
        }
    }

    /// <summary>
    /// Running key into dicSaveRect. CreateHotalSkyAndFloor resets it to 0 and
    /// MaxAreaCalculationTitlePos advances it once per rectangle.
    /// </summary>
    int saveIndex = 0;

    /// <summary>
    /// Yaw rotations that turn wall, filler and door prefabs to the edge direction codes: code 0
    /// uses 180°, 1 uses identity, 2 uses 90° and 3 uses 270°.
    /// </summary>
    Quaternion rotate90 = Quaternion.AngleAxis(90f, Vector3.up);
    Quaternion rotate180 = Quaternion.AngleAxis(180f, Vector3.up);
    Quaternion rotate270 = Quaternion.AngleAxis(270f, Vector3.up);

    /// <summary>
    /// Rectangles already handled in the current ceiling/floor pass, one per key. A rectangle equal
    /// to any stored one is skipped, so overlapping regions do not get doubled ceilings, floors or
    /// lights.
    /// </summary>
    Dictionary<int, List<Rect>> dicSaveRect = new Dictionary<int, List<Rect>>();
    Vector3 rootPosition = UnityEngine.Vector3.zero;
    /// <summary>
    /// Creates the persistent roots. The layer roots under the hall root are not made here;
    /// InitNode makes them during MakeHall3D.
    /// </summary>
    void Start ()
    {
        hall3DRoot = new GameObject("hall").transform;
        hall3DRoot.SetParent(transform);
        hall3DRoot.position = Vector3.zero;
        transform.position = Vector3.zero;
        // The outView and AniRoot objects get no parent, so they sit at the scene root and are not
        // destroyed together with this object's children.
        outViewRoot = new GameObject("outView").transform;
        outViewRoot.position = Vector3.zero;
        aniRoot = new GameObject("AniRoot").transform;
        aniRoot.position = Vector3.zero;
    }
	
    /// <summary>
    /// Creates the six empty layer roots under the hall root, each at the world origin. It does
    /// nothing when Start has not yet created the hall root.
    /// </summary>
    void InitNode()
    {
        if (hall3DRoot != null)
        {
            wall3DRoot = new GameObject("wall").transform;
            wall3DRoot.SetParent(hall3DRoot);
            wall3DRoot.position = Vector3.zero;

            door3DRoot = new GameObject("door").transform;
            door3DRoot.SetParent(hall3DRoot);
            door3DRoot.position = Vector3.zero;

            pillar3DRoot = new GameObject("pillar").transform;
            pillar3DRoot.SetParent(hall3DRoot);
            pillar3DRoot.position = Vector3.zero;

            skyFloor3DRoot = new GameObject("skyFloor").transform;
            skyFloor3DRoot.SetParent(hall3DRoot);
            skyFloor3DRoot.position = Vector3.zero;

            floor3DRoot = new GameObject("floor").transform;
            floor3DRoot.SetParent(hall3DRoot);
            floor3DRoot.position = Vector3.zero;

            lightRoot = new GameObject("light").transform;
            lightRoot.SetParent(hall3DRoot);
            lightRoot.position = Vector3.zero;
        }
    }

    void Update ()
    {


    }
    /// <summary>
    /// Resets the shared static bounds so a later instance starts from the default unit box, then
    /// clears this instance's generated objects and the GrowHallManager state.
    /// </summary>
    void OnDestroy()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        bounds_3D.center = Vector3.zero;
        bounds_3D.size = Vector3.one;
        ClearHall3D();

    }

    /// <summary>
    /// 清空大厅
    /// </summary>
    public void ClearHall3D(bool isInit = false)
    {
        // GrowHallManager is cleared before any object is destroyed.
        GrowHallManager.Instance.OnClear();

        if (hall3DRoot != null)
        {
            hall3DRoot.position = Vector3.zero;
            // Unity's Destroy takes effect at the end of the frame, so childCount does not change
            // during this loop and every child is visited.
            for (int i = 0; i < hall3DRoot.childCount; ++i)
            {
                Destroy(hall3DRoot.GetChild(i).gameObject);
            }
        }
        if (outViewRoot != null)
        {
            for (int i = 0; i < outViewRoot.childCount; ++i)
            {
                Destroy(outViewRoot.GetChild(i).gameObject);
            }
        }
        if (aniRoot != null)
        {
            for (int i = 0; i < aniRoot.childCount; ++i)
            {
                Destroy(aniRoot.GetChild(i).gameObject);
            }
        }
        // The new layer roots are created at once, while the old children still exist until the
        // frame ends. Because the fields are replaced, later steps only see the new roots.
        if (isInit)
        {
            InitNode();
        }
    }
    /// <summary>
    /// Entry point for a full rebuild. The order matters: doors read the door counters that the
    /// wall pass decrements, and the bounds are only complete once walls, ceilings and floors
    /// exist.
    /// </summary>
    public void MakeHall3D()
    {
        ClearHall3D(true);
        
        // Lets CloseRegionManager prepare its region and thing lists before the builders below
        // read them.
        CloseRegionManager.Instance.PrepareFor3DHall();
        // Walls come first; this call also builds the pillars and, at its end, all the doors.
        CreateHotalWall(wall3DRoot);
        CreateHotalSkyAndFloor(skyFloor3DRoot, floor3DRoot);
        // Bounds of every renderer under the hall root, measured before the shift below.
        Bounds hallBounds = GetMeshBounds(hall3DRoot.gameObject);
        // Negating the bounds centre in X and Z centres the hall and leaves its height alone; a
        // centre of (12, 1.5, -8) gives rootPosition (-12, 0, 8).
        rootPosition = new Vector3(-hallBounds.center.x, 0, -hallBounds.center.z);
        hall3DRoot.localPosition = rootPosition;
        // bounds_3D receives the bounds measured before the shift.
        bounds_3D = hallBounds;
        // Only the first style of the Outside element is used for the outside view. Nothing is
        // built when that list is empty or its prefab fails to load.
        StyleHallTyple temp = UtilityStruct.Instance.GetHallTyple(HallElementType.Outside);
        if (temp.multiStyles.Count > 0)
        {
            GameObject skyLineTemp = LoadNewPrefab(temp.multiStyles[0].template1Path);
            if (skyLineTemp)
            {
                GameObject obj = GameObject.Instantiate(skyLineTemp);
                // The outside model is placed 0.1 below floor level under the outView root.
                obj.transform.position = new Vector3(0, -0.1f, 0);
                obj.transform.SetParent(outViewRoot);
            }
        }

        // When a grow hall exists, GrowHallManager receives the hall bounds, the animation root
        // and the hall root's position after centring. The camera animation receives the hall
        // size.
        if (GrowHallManager.Instance.HasGrowHall)
        {
            GrowHallManager.Instance.CreatePlatemBox(bounds_3D, aniRoot, hall3DRoot.position);
            CameraMoveAni.GetHallSize(bounds_3D);
            GrowHallManager.Instance.OnHide();
        }
    }

    /// <summary>
    /// 添加动画模型
    /// </summary>
    public void AddHallTempList(HallAreaType type, GameObject obj, float length = 0, float width = 0, int colNum = 0 )
    {
        GrowHallManager.Instance.AddHallTempList(type, aniRoot, obj, length, width, colNum);
    }

    /// <summary>
    /// 墙
    /// </summary>
    private void CreateHotalWall(Transform parent)
    {
        List<CRThing> things = CloseRegionManager.Instance.thingList;//门list
        List<CRRegion> regions = CloseRegionManager.Instance.regionList;

        foreach (CRRegion region in regions)
        {
            //遍历每一个区域
            int preWallDir = -1;
            // True while the walk is inside a run of deco 1 or 2 edges; it decides where corner
            // fillers go at the start and end of such a run.
            bool preIsSkyLineWall = false;
            // Whether the region is of class HALL; it selects the Hall or Corridor layer for every
            // piece of this region.
            bool preIsHall = false;
            if (region.hallClass == (int)HouseAreaClass.HALL)
            {
                preIsHall = true;
            }
            // Region height in scene units; a hallHeight of 2800 gives 2.8.
            float height = region.hallHeight * 0.001f;

            GrowHallManager.Instance.CreateHallAreaAni(region);
            for (int i = 0; i < region.withPoints.Count; i++)
            {
                //遍历每条墙线
                CRPoint pointa = region.withPoints[i];
                // The last edge wraps back to the first point, which closes the outline.
                CRPoint pointb = (i < region.withPoints.Count - 1) ? region.withPoints[i + 1] : region.withPoints[0];
                Vector2 dir = pointb.point - pointa.point;
                // Scene position of the edge start on the floor plane; plan y becomes scene z.
                Vector3 startPos = new Vector3(pointa.x, 0f, pointa.y) * 0.001f;
                int currDir = 0;
                Vector2 vecDir = Vector2.zero;
                //墙的方向
                if (Mathf.Abs(dir.x) > Mathf.Abs(dir.y))
                {
                    // x轴方向
                    if (dir.x > 0)
                    {
                        currDir = 0;
                        vecDir.x = 1f;
                    }
                    else
                    {
                        currDir = 1;
                        vecDir.x = -1f;
                    }
                }
                else
                {
                    //y轴方向
                    if (dir.y > 0)
                    {
                        currDir = 2;
                        vecDir.y = 1f;
                    }
                    else
                    {
                        currDir = 3;
                        vecDir.y = -1f;
                    }
                }
                // A corner filler is requested when the turn from the previous solid wall is 1→3,
                // 0→2, 2→1 or 3→0, the four left (counter-clockwise) turns in plan coordinates.
                // Straight runs, right turns and the first edge of a region get none.
                bool isAddConern = false;
                if (preWallDir != -1)
                {
                    if (preWallDir == 1)
                    {
                        //这堵墙的前一堵为Right
                        if (currDir == 3)
                        {
                            isAddConern = true;
                        }
                    }
                    else if (preWallDir == 0)
                    {
                        //这堵墙的前一堵为Left
                        if (currDir == 2)
                        {
                            isAddConern = true;
                        }
                    }
                    else if (preWallDir == 2)
                    {
                        //这堵墙的前一堵为Up
                        if (currDir == 1)
                        {
                            isAddConern = true;
                        }
                    }
                    else if (preWallDir == 3)
                    {
                        //这堵墙的前一堵为Down
                        if (currDir == 0)
                        {
                            isAddConern = true;
                        }
                    }
                }
                int deco = 0;
                // GetWallDecoStyle returns this edge's style name and, through deco, its kind.
                // Edges of kind 1 or 2 build no wall models; any other value is a plain wall.
                string strStyle = CloseRegionManager.Instance.GetWallDecoStyle(pointa, pointb, out deco);
                bool isSkyBlockWall = deco == 1;
                bool isSkyLineWall = deco == 2;
                if (isSkyBlockWall || isSkyLineWall)
                {
                    if (isSkyLineWall)
                    {
                        // Invisible collider for a deco 2 edge, centred at the edge midpoint at
                        // half height, with X and Z sizes taken from the edge vector. An edge from
                        // (0,0) to (4000,0) at height 2.8 gives position (2, 1.4, 0) and size (4,
                        // 2.8, 0). It is parented to the hall root, not the wall root.
                        Vector3 boxPos = new Vector3((pointa.x + pointb.x) * 0.5f, 0, (pointa.y + pointb.y) * 0.5f) * 0.001f;
                        boxPos.y = height * 0.5f;
                        Vector3 boxSize = (Vector3)(dir * 0.001f);
                        boxSize.z = boxSize.y;
                        boxSize.y = height;
                        CreateCollisionBox(hall3DRoot, boxPos, boxSize, "InvisibleWall");
                    }//线墙生产碰撞盒子
                    // When a decorated run begins right after a solid wall built in another
                    // direction, a corner filler goes at this edge's start, using the previous
                    // wall's direction and shifted by 0.2.
                    if (!preIsSkyLineWall)
                    {
                        if (preWallDir != currDir && preWallDir != -1)
                        {
                            FillVisableAndInVisableCorner(strStyle, parent, startPos, height, preWallDir, preIsHall, true);
                        }
                    }
                    preIsSkyLineWall = true;
                    // continue skips the door split and the preWallDir update, so the next solid
                    // wall compares its direction with the last solid wall before the run.
                    continue;
                }
                else
                {
                    // On leaving a decorated run, if the direction differs from the last solid
                    // wall, a corner filler goes at the start of this wall using its own
                    // direction, and the run flag is cleared.
                    if (preIsSkyLineWall)
                    {
                        if (preWallDir != currDir && preWallDir != -1)
                        {
                            preIsSkyLineWall = false;
                            FillVisableAndInVisableCorner(strStyle, parent, startPos, height, currDir, preIsHall, false);
                        }
                    }
                }
                preWallDir = currDir;
                List<CRThing> regionDoors = new List<CRThing>();
                //遍历所有门(过门，门)找到在墙线上的门
                for (int j = 0; j < things.Count; j++)
                {
                    if (things[j].type == CRThingType.DoorOpening || things[j].type == CRThingType.DoubleDoor || things[j].type == CRThingType.SingleDoor || things[j].type == CRThingType.MultipDoor)
                    {
                        CRThing doorPoint = things[j];

                        // tempNum acts as a remaining-claim counter on the shared CRThing. Each
                        // edge that claims the door decrements it, so at most its starting count
                        // of edges can claim the door. CreatDoorByTemplate later reads the value
                        // left here.
                        if (doorPoint.tempNum > 0 && CRUtility.IsInRectangle(doorPoint.position, pointa.point, pointb.point))
                        {
                            regionDoors.Add(doorPoint);
                            doorPoint.tempNum--;
                        }
                    }
                }
                if (regionDoors.Count > 0)
                {
                    // Doors are bubble-sorted by distance from the edge start, and their original
                    // indices move with them; distances [3000, 800, 1500] give the order [1, 2,
                    // 0].
                    float[] vals = new float[regionDoors.Count];
                    int[] indexs = new int[regionDoors.Count];
                    for (int j = 0; j < regionDoors.Count; j++)
                    {
                        indexs[j] = j;
                        vals[j] = Vector2.Distance(pointa.point, regionDoors[j].position);
                    }
                    // 找到距离起始顶点从近到远的门
                    for (int j = 0; j < vals.Length; j++)
                    {
                        for (int k = 0; k < vals.Length - 1 - j; k++)
                        {
                            if (vals[k] > vals[k + 1])
                            {
                                float tempDist = vals[k + 1];
                                vals[k + 1] = vals[k];
                                vals[k] = tempDist;
                                int tempIndex = indexs[k + 1];
                                indexs[k + 1] = indexs[k];
                                indexs[k] = tempIndex;
                            }
                        }
                    }
                    // 排序后的门列表
                    List<CRThing> horDoors = new List<CRThing>();
                    for (int j = 0; j < indexs.Length; j++)
                    {
                        int index = indexs[j];
                        horDoors.Add(regionDoors[index]);
                    }


                    //遍历门列表
                    Vector2 wallptA = pointa.point;
                    float wallLength = 0;
                    //找到线形墙段（包括阳台段）
                    for (int j = 0; j < horDoors.Count; j++)
                    {
                        CRThing doorPoint = horDoors[j];
                        // Worked case: start x 0 and a door of size 900 centred at 2000 along +x.
                        // The door begins at 1550, so a 1.55 segment is built, and the next
                        // segment starts at 2450.
                        Vector2 doorbegin = doorPoint.position - vecDir * (doorPoint.size * 0.5f);
                        wallLength = CRUtility.LineDistance(wallptA, doorbegin) * 0.001f;

                        CreateWallByTemplate(strStyle, parent, startPos, wallLength, height, currDir, preIsHall, isAddConern);

                        Vector2 doorEnd = doorbegin + vecDir * doorPoint.size;
                        wallptA = doorEnd;
                        // startPos follows the current point in scene units, so the next segment
                        // is built from the door's far side.
                        startPos.x = wallptA.x * 0.001f;
                        startPos.z = wallptA.y * 0.001f;
                    }
                    // The final segment to the edge end is measured directly in scene units, since
                    // startPos is already scaled.
                    wallLength = CRUtility.LineDistance(new Vector2(startPos.x, startPos.z), (pointb.point) * 0.001f);
                    CreateWallByTemplate(strStyle, parent, startPos, wallLength, height, currDir, preIsHall, isAddConern);
                }
                else
                {
                    // An edge without doors is built as one segment of full length.
                    float len = CRUtility.LineDistance(pointa.point, pointb.point) * 0.001f;
                    CreateWallByTemplate(strStyle, parent, startPos, len, height, currDir, preIsHall, isAddConern);
                }
            }
            // A pillar is built only while processing the region that GetRegionIncludePoint
            // reports for its position. It is therefore placed once, with that region's height and
            // layer.
            for (int j = 0; j < things.Count; j++)
            {
                CRThing currthing = things[j];
                if (currthing != null)
                {
                    if (things[j].type == CRThingType.Pillar)
                    {
                        //遍历立柱
                        CRRegion otherRegion = CloseRegionManager.Instance.GetRegionIncludePoint(currthing.position);
                        if (otherRegion == region)
                            CreatePillarByTemplate(pillar3DRoot, currthing, height, preIsHall, currthing.decoStyle);
                    }
                }
            }
        }
        //门
        CreateHotalDoor();
    }


    /// <summary>
    /// 墙角填充物
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="startPos"></param>
    /// <param name="height"></param>
    /// <param name="dir"></param>
    /// <param name="isHall"></param>
    private void FillVisableAndInVisableCorner(string styleName, Transform parent, Vector3 startPos, float height, int dir, bool isHall, bool isAfterInVisabl = false)
    {
        GameObject visableConnTemp = null;

        StyleHallTyple temp = UtilityStruct.Instance.GetHallTyple(HallElementType.Wall);
        if (temp != null)
        {
            StylePrefab style = temp.GetStylePrefab(styleName);
            if (style != null)
            {
                visableConnTemp = LoadNewPrefab(style.fillTempPath);
            }
            if (visableConnTemp == null)
            {
                // A second lookup with an empty name and true serves as the fallback when the
                // named style has no loadable prefab; every builder here follows the same pattern.
                style = temp.GetStylePrefab(string.Empty, true);
                if (style != null)
                {
                    visableConnTemp = LoadNewPrefab(style.fillTempPath);
                }
            }
        }
        // Same direction-to-rotation mapping as in the wall and door builders.
        Quaternion rot = Quaternion.identity;
        if (dir == 0)
        {
            rot = rotate180;
        }
        else if (dir == 1)
        {
            rot = Quaternion.identity;
        }
        else if (dir == 2)
        {
            rot = rotate90;
        }
        else if (dir == 3)
        {
            rot = rotate270;
        }



        if (visableConnTemp != null)
        {
            // Instantiated at the parent origin with the rotation and laid out for the height,
            // then resized below.
            GameObject visableConnObj = ComputeLayoutProperty(visableConnTemp, parent, rot, height, isHall);
            // The original X scale is read before narrowing, so the texture tiling can be rescaled
            // in proportion.
            float orgScaleX = visableConnObj.transform.localScale.x;
            visableConnObj.transform.localScale = new Vector3(0.2f, visableConnObj.transform.localScale.y, visableConnObj.transform.localScale.z);
            ChangeFillMaterialTexture(visableConnObj.transform, orgScaleX, 0.2f);
            // Once a decorated run has started, the filler is shifted 0.2 along the parent's X
            // axis, whatever the wall direction.
            if (isAfterInVisabl)
            {
                visableConnObj.transform.localPosition = startPos + new Vector3(0.2f, 0, 0);
            }
            else
            {
                visableConnObj.transform.localPosition = startPos;
            }
            //动画
            AddHallTempList(HallAreaType.WallFill, visableConnObj);
        }
    }

    /// <summary>
    /// 按X方向缩放调整填充材质贴图平铺
    /// </summary>
    private void ChangeFillMaterialTexture(Transform trans, float orgSacle, float xScale)
    {
        MeshRenderer[] renderers = trans.GetComponentsInChildren<MeshRenderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            // Renderer.materials returns per-renderer instances, so these edits leave the shared
            // material assets untouched.
            Material[] mats = renderers[i].materials;
            for (int j = 0; j < mats.Length; j++)
            {
                Material mat = mats[j];
                if (mat.IsKeywordEnabled("Use_Detail"))
                {
                    Vector4 tiling = mat.GetVector("_Tiling");
                    float perUnit = tiling.x / orgSacle;
                    mat.SetVector("_Tiling", new Vector4(perUnit * xScale, tiling.y, tiling.z, tiling.w));
                }
            }
        }
    }

    /// <summary>
    /// 按立柱缩放调整材质贴图平铺
    /// </summary>
    private void ChangePillarMaterialTexture(Transform trans, Vector2 orgSacle, Vector2 scale_xz)
    {
        MeshRenderer[] renderers = trans.GetComponentsInChildren<MeshRenderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            Material[] mats = renderers[i].materials;
            for (int j = 0; j < mats.Length; j++)
            {
                Material mat = mats[j];
                if (mat.IsKeywordEnabled("Use_Detail"))
                {
                    Vector4 tiling = mat.GetVector("_Tiling");
                    Vector2 perUnit = new Vector2(tiling.x / orgSacle.x, tiling.y / orgSacle.y);
                    mat.SetVector("_Tiling", new Vector4(perUnit.x * scale_xz.x, tiling.y, tiling.z, tiling.w));
                }
            }
        }
    }

    /// <summary>
    /// 门
    /// </summary>
    private void CreateHotalDoor()
    {
        List<CRThing> things = CloseRegionManager.Instance.thingList;
        List<CRRegion> regions = CloseRegionManager.Instance.regionList;

        foreach (CRRegion region in regions)
        {
            bool isHall = false;
            if (region.hallClass == (int)HouseAreaClass.HALL)
            {
                isHall = true;
            }
            float height = region.hallHeight * 0.001f;

            // CreateHallAreaAni is called again for each region here, as in the wall and ceiling
            // passes.
            GrowHallManager.Instance.CreateHallAreaAni(region);
            for (int i = 0; i < region.withPoints.Count; i++)
            {
                CRPoint pointa = region.withPoints[i];
                CRPoint pointb = (i < region.withPoints.Count - 1) ? region.withPoints[i + 1] : region.withPoints[0];
                Vector2 dir = pointb.point - pointa.point;
                int currDir = 0;
                //墙的方向
                if (Mathf.Abs(dir.x) > Mathf.Abs(dir.y))
                {
                    // Same direction codes as in CreateHotalWall.
                    currDir = dir.x > 0 ? 0 : 1;
                }
                else
                {
                    currDir = dir.y > 0 ? 2 : 3;
                }
                for (int j = 0; j < things.Count; j++)
                {
                    CRThing doorPoint = things[j];
                    if (doorPoint != null)
                    {
                        if (doorPoint.type == CRThingType.DoorOpening || doorPoint.type == CRThingType.DoubleDoor || doorPoint.type == CRThingType.SingleDoor || doorPoint.type == CRThingType.MultipDoor)
                        {
                            if (CRUtility.IsInRectangle(doorPoint.position, pointa.point, pointb.point))
                            {
                                CreatDoorByTemplate(door3DRoot, doorPoint, height, currDir, isHall, doorPoint.decoStyle);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 仅支持旋转
    /// </summary>
    /// <param name="go"></param>
    /// <param name="rot"></param>
    /// <returns></returns>
    private GameObject ComputeLayoutProperty(GameObject go, Transform parent, Quaternion rot, float height, bool isHall)
    {


        GameObject newPrefab = GameObject.Instantiate(go, parent);
        LayoutDecProperty ledp = newPrefab.GetComponent<LayoutDecProperty>();
        // The height is set and the transform reset before ComputePut, so the layout starts from a
        // known origin. Callers position the result afterwards.
        ledp.Height = height;
        ledp.transform.localPosition = Vector3.zero;
        ledp.transform.localRotation = rot;
        ledp.ComputePut();

        if (isHall)
        {
            SetAllChildrenLayer(newPrefab.transform, MyGlobal.Layer_Hall);
        }
        else
        {
            SetAllChildrenLayer(newPrefab.transform, MyGlobal.Layer_Corrider);
        }
        return newPrefab;
    }
    /// <summary>
    /// Tries ThingManager's asset loader under AssetRoot first. For a non-empty name it falls back
    /// to Resources at ResRoot plus the name. It returns null when both fail, and callers treat
    /// that as a missing template.
    /// </summary>
    GameObject LoadNewPrefab(string name)
    {
        GameObject tempObj= ThingManager.LoadHouseThingFromAsset(name,UtilityStruct.Instance.AssetRoot);
        if (tempObj == null)
        {
            if (!string.IsNullOrEmpty(name))
            {
                tempObj = Resources.Load<GameObject>(UtilityStruct.Instance.ResRoot + name);
            }
        }
        return tempObj;
    }
    /// <summary>
    /// Pair of points ordered by CompareEnlarge.
    /// </summary>
    struct MinMaxValue
    {
        public UnityEngine.Vector3 min;
        public UnityEngine.Vector3 max;
    }
    /// <summary>
    /// Orders two points by X when they differ by at least 0.1 in X, otherwise by Z. For (1, 0, 5)
    /// and (1.05, 0, 2) the X difference is 0.05, so Z decides and the second point becomes min.
    /// Min and max are whole points, not per-axis extremes.
    /// </summary>
    MinMaxValue CompareEnlarge(UnityEngine.Vector3 p0, UnityEngine.Vector3 p1)
    {
        MinMaxValue values;
        if (Mathf.Abs(p0.x - p1.x) >= 0.1f)
        {
            if (p0.x < p1.x)
            {
                values.min = p0;
                values.max = p1;
            }
            else
            {
                values.min = p1;
                values.max = p0;
            }
        }
        else
        {
            if (p0.z < p1.z)
            {
                values.min = p0;
                values.max = p1;
            }

            else
            {
                values.min = p1;
                values.max = p0;
            }
        }
        return values;
    }
    /// <summary>
    /// Scales the points by 0.001 and reduces them pair by pair with CompareEnlarge to the lowest
    /// and highest point under that ordering. Fewer than two points return the default, both zeros.
    /// With an odd count the pairs come first and the last point is compared alone; five points
    /// give pairs (0,1) and (2,3), then point 4.
    /// </summary>
    MinMaxValue GetMinMaxVect(List<UnityEngine.Vector3> points)
    {
        if (points.Count < 2)
        {
            return default(MinMaxValue);
        }

        MinMaxValue returnvalue = CompareEnlarge(points[0] * 0.001f, points[1] * 0.001f);

        if (points.Count % 2 == 0)
        {
            for (int i = 2; i < points.Count; i = i + 2)
            {
                MinMaxValue p = CompareEnlarge(points[i] * 0.001f, points[i + 1] * 0.001f);
                MinMaxValue checkminvalue = CompareEnlarge(returnvalue.min, p.min);
                MinMaxValue checkmaxvalue = CompareEnlarge(returnvalue.max, p.max);
                returnvalue.min = checkminvalue.min;
                returnvalue.max = checkmaxvalue.max;
            }
        }
        else
        {
            for (int i = 2; i < points.Count - 1; i = i + 2)
            {
                MinMaxValue p = CompareEnlarge(points[i] * 0.001f, points[i + 1] * 0.001f);
                MinMaxValue checkminvalue = CompareEnlarge(returnvalue.min, p.min);
                MinMaxValue checkmaxvalue = CompareEnlarge(returnvalue.max, p.max);
                returnvalue.min = checkminvalue.min;
                returnvalue.max = checkmaxvalue.max;
            }

            MinMaxValue checkminvalue_ = CompareEnlarge(returnvalue.min, points[points.Count - 1] * 0.001f);
            MinMaxValue checkmaxvalue_ = CompareEnlarge(returnvalue.max, points[points.Count - 1] * 0.001f);
            returnvalue.min = checkminvalue_.min;
            returnvalue.max = checkmaxvalue_.max;
        }
        return returnvalue;
    }
    /// <summary>
    /// True when any listed point lies within 0.1 of pos in both X and Z. Y is ignored, and a null
    /// list gives false.
    /// </summary>
    public static bool IsContain(List<Vector3> lists, Vector3 pos)
    {
        if (lists == null)
        {
            return false;
        }
        for (int i = 0; i < lists.Count; i++)
        {
            if (Mathf.Abs(lists[i].x - pos.x) <= 0.1f)
            {
                if (Mathf.Abs(lists[i].z - pos.z) <= 0.1f)
                {
                    return true;
                }
            }

        }
        return false;
    }
    /// <summary>
    /// Tests whether the span between the area's lowest and highest points (from GetMinPos and
    /// GetMaxPos) overlaps, in X and Z, the span of any saved list. Spans that only touch do not
    /// count, and empty lists are skipped. The keys must run from 0 to Count-1, because they are
    /// looked up by index.
    /// </summary>
    private bool IsContainRectangle(Dictionary<int, List<Vector3>> dicSaves, List<Vector3> area)
    {
        Vector3 areaMin = GetMinPos(area);
        Vector3 areaMax = GetMaxPos(area);
        for (int i = 0; i < dicSaves.Count; i++)
        {
            if (dicSaves[i].Count > 0)
            {
                Vector3 min = GetMinPos(dicSaves[i]);
                Vector3 max = GetMaxPos(dicSaves[i]);
                if (((areaMin.x >= max.x) || (areaMax.x <= min.x) || (areaMin.z >= max.z)) || (areaMax.z <= min.z))
                {

                }
                else
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// True when both points fall inside the X-Z bounding box of the same edge of the closed
    /// outline; the last edge joins the final point to the first.
    /// </summary>
    public static bool IsPointInAreaLine(List<Vector3> areas, Vector3 p1, Vector3 p2)
    {
        for (int i = 0; i < areas.Count; i++)
        {
            Vector3 pointA = areas[i];
            Vector3 pointB = (i < areas.Count - 1) ? areas[i + 1] : areas[0];
            if (IsInLine(p1, pointA, pointB) && IsInLine(p2, pointA, pointB))
            {
                return true;
            }
        }
        return false;



    }
    /// <summary>
    /// Inclusive bounding-box test in X and Z with no tolerance; Y is ignored.
    /// </summary>
    static bool IsInLine(Vector3 p, Vector3 p1, Vector3 p2)
    {
        return p.x >= Mathf.Min(p1.x, p2.x) && p.x <= Mathf.Max(p1.x, p2.x) && p.z >= Mathf.Min(p1.z, p2.z) && p.z <= Mathf.Max(p1.z, p2.z);
    }
    /// <summary>
    /// Returns the point with the smallest X. A point that is not smaller in X but lies within 0.1
    /// of the current minimum is compared by Z instead; (2,0,5) then (2.05,0,1) returns (2.05,0,1).
    /// An empty list returns a vector of float.MaxValue.
    /// </summary>
    public static Vector3 GetMinPos(List<Vector3> points)
    {
        Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
        for (int i = 0; i < points.Count; i++)
        {
            if (points[i].x < min.x)
            {
                min = points[i];
            }
            else if (Mathf.Abs(points[i].x - min.x) < 0.1f)
            {
                if (points[i].z < min.z)
                {
                    min = points[i];
                }
            }
        }
        return min;
    }
    /// <summary>
    /// Mirror of GetMinPos: the largest X, with Z breaking near ties upward. An empty list returns
    /// float.MinValue components.
    /// </summary>
    public static Vector3 GetMaxPos(List<Vector3> points)
    {
        Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
        for (int i = 0; i < points.Count; i++)
        {
            if (points[i].x > max.x)
            {
                max = points[i];
            }
            else if (Mathf.Abs(points[i].x - max.x) < 0.1f)
            {
                if (points[i].z > max.z)
                {
                    max = points[i];
                }
            }
        }
        return max;
    }
    /// <summary>
    /// 包含在区域高度
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public static float GetHeightContainPosWithRegion(Vector3 pos)
    {
        CRRegion containRegion = CloseRegionManager.Instance.GetRegionIncludePoint(pos);
        if (containRegion != null)
        {
            return containRegion.hallHeight;
        }
        return CloseRegionManager.Instance.regionList[0].hallHeight;
    }

    /// <summary>
    /// 设置所有子节点的层
    /// </summary>
    private void SetAllChildrenLayer(Transform node, int layer, bool isSetTag = false)
    {
        foreach (Transform child in node.GetComponentsInChildren<Transform>())
        {
            child.gameObject.layer = layer;
            if (isSetTag)
            {
                child.gameObject.tag = "hallroof";
            }
        }
    }

    /// <summary>
    /// 创建碰撞盒
    /// </summary>
    private GameObject CreateCollisionBox(Transform parent, Vector3 pos, Vector3 size, string name = "CollisionBox")
    {
        GameObject box = new GameObject(name);
        box.AddComponent<BoxCollider>();
        box.transform.parent = parent;
        box.transform.localPosition = pos;
        box.transform.localScale = size;
        return box;
    }

    /// <summary>
    /// 创建立柱模型
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="rThing"></param>
    /// <param name="height"></param>
    private void CreatePillarByTemplate(Transform parent, CRThing rThing, float height, bool isHall, string stylePillar)
    {

        GameObject temp = null;

        StyleHallTyple ht = UtilityStruct.Instance.GetHallTyple(HallElementType.Pillar);
        if (ht != null)
        {
            StylePrefab style = ht.GetStylePrefab(stylePillar);
            if (style != null)
            {
                temp = LoadNewPrefab(style.template1Path);
            }
            if (temp == null)
            {
                style = ht.GetStylePrefab(string.Empty, true);
                if (style != null)
                {
                    temp = LoadNewPrefab(style.template1Path);
                }
            }
        }

        if (temp != null)
        {
            Vector3 pos = new Vector3(rThing.position.x, 0, rThing.position.y) * 0.001f;
            Vector3 sacle = new Vector3(rThing.size * 0.001f, 1, rThing.size * 0.001f);
            GameObject newPrefab = GameObject.Instantiate(temp, parent);
            LayoutDecProperty ledp_1 = newPrefab.GetComponent<LayoutDecProperty>();
            ledp_1.Height = height;
            ledp_1.transform.localPosition = Vector3.zero;
            ledp_1.transform.localScale = Vector3.one;
            ledp_1.transform.localRotation = Quaternion.identity;
            ledp_1.ComputePut();
            ledp_1.transform.localPosition = pos;
            // The scale produced by ComputePut is kept so the texture tiling can follow the new
            // footprint.
            Vector2 orgScale = new Vector2(ledp_1.transform.localScale.x, ledp_1.transform.localScale.z);
            ledp_1.transform.localScale = sacle;
            ChangePillarMaterialTexture(ledp_1.transform, orgScale, new Vector2(sacle.x, sacle.z));
            if (isHall)
            {
                SetAllChildrenLayer(ledp_1.transform, MyGlobal.Layer_Hall);
            }
            else
            {
                SetAllChildrenLayer(ledp_1.transform, MyGlobal.Layer_Corrider);
            }
            //加入动画list
            AddHallTempList(HallAreaType.Pillar, ledp_1.gameObject);
        }
    }

    /// <summary>
    /// 生成天花板和地板
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="floorParent"></param>
    private void CreateHotalSkyAndFloor(Transform parent, Transform floorParent)
    {
        List<CRRegion> regions = CloseRegionManager.Instance.regionList;
        //按面积从大到小排序
        for (int i = 0; i < regions.Count; i++)
        {
            for (int j = regions.Count - 1; j > i; j--)
            {
                if (regions[j].area > regions[j - 1].area)
                {
                    CRRegion tempRegion = regions[j];
                    regions[j] = regions[j - 1];
                    regions[j - 1] = tempRegion;
                }
            }
        }
        // The record of handled rectangles and its key are reset for this pass.
        dicSaveRect.Clear();
        saveIndex = 0;
        foreach (CRRegion region in regions)
        {
            bool isHall = false;
            if (region.hallClass == (int)HouseAreaClass.HALL)
            {
                isHall = true;
            }
            MaxAreaCalculationTitlePos(region, parent, isHall, floorParent);
        }
    }

    /// <summary>
    /// Point-in-polygon test against a region's outline. Both the outline and the point are scaled
    /// by 0.001 before MathUtility.InPolygon.
    /// </summary>
    private static bool IsContainPointWithArea(CRRegion cRRegion, Vector2 pos)
    {
        List<Vector2> polygon = new List<Vector2>();
        for (int i = 0; i < cRRegion.withPoints.Count; i++)
        {
            polygon.Add(cRRegion.withPoints[i].point * 0.001f);
        }
        if (MathUtility.InPolygon(pos * 0.001f, polygon))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 查找完全包含该区域的区域
    /// </summary>
    public static CRRegion GetAreaContainSkyLine(CRRegion rRegion)
    {
        List<CRRegion> regions = CloseRegionManager.Instance.regionList;
        foreach (CRRegion region in regions)
        {
            Vector2 center = (rRegion.boxMax + rRegion.boxMin) * 0.5f;
            CRRegion includeRegion = CloseRegionManager.Instance.GetRegionIncludePoint(center);
            if (includeRegion == region)
            {
                bool isContain = true;
                for (int i = 0; i < rRegion.withPoints.Count; i++)
                {
                    Vector2 point = rRegion.withPoints[i].point;
                    if (!IsContainPointWithArea(region, point))
                    {
                        isContain = false;
                    }
                }
                if (isContain)
                {
                    return region;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// True when the outline has at least four points and each point lies on at least one side of
    /// the region's bounding box; outCount reaches 4 only for a point on no side. An L-shaped
    /// outline has an inner corner on no side, so it returns false.
    /// </summary>
    private bool IsRectShapeWithArea(CRRegion r1)
    {
        Vector2 min = r1.boxMin * 0.001f;
        Vector2 max = r1.boxMax * 0.001f;
        Vector2 leftTop = new Vector2(min.x, max.y);
        Vector2 rightBottom = new Vector2(max.x, min.y);
        if (r1.withPoints.Count < 4)
        {
            return false;
        }
        for (int i = 0; i < r1.withPoints.Count; i++)
        {
            Vector2 point = r1.withPoints[i].point * 0.001f;
            int outCount = 0;
            if (!MathUtility.IsOnline(point, min, leftTop))
            {
                outCount++;
            }
            if (!MathUtility.IsOnline(point, leftTop, max))
            {
                outCount++;
            }
            if (!MathUtility.IsOnline(point, max, rightBottom))
            {
                outCount++;
            }
            if (!MathUtility.IsOnline(point, rightBottom, min))
            {
                outCount++;
            }
            if (outCount > 3)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 替换天花板
    /// </summary>
    /// <param name="r1"></param>
    /// <param name="parent"></param>
    /// <param name="isHall"></param>
    public void MaxAreaCalculationTitlePos(CRRegion r1, Transform parent, bool isHall, Transform floorParent)
    {
        GameObject skyLineTemp = null;
        GameObject floorTemp = null;
        // Tiling mode used when no ceiling style provides one.
        SortTyple skyLineSort = SortTyple.SquareTiling;
        GrowHallManager.Instance.CreateHallAreaAni(r1);
        //天花板
        StyleHallTyple ht = UtilityStruct.Instance.GetHallTyple(HallElementType.SkyBoard);
        if (ht != null)
        {
            StylePrefab style = ht.GetStylePrefab(r1.decoStyleTop);
            if (style != null)
            {
                skyLineTemp = LoadNewPrefab(style.template1Path);
                skyLineSort = style.sortTyple;
            }
            if (skyLineTemp == null)
            {
                style = ht.GetStylePrefab(string.Empty, true);
                if (style != null)
                {
                    skyLineTemp = LoadNewPrefab(style.template1Path);
                    skyLineSort = style.sortTyple;
                }
            }
        }
        //地板
        StyleHallTyple hrf = UtilityStruct.Instance.GetHallTyple(HallElementType.Floor);
        if (hrf != null)
        {
            StylePrefab style = hrf.GetStylePrefab(r1.floorStyle);
            if (style != null)
            {
                floorTemp = LoadNewPrefab(style.template1Path);
            }
            if (floorTemp == null)
            {
                style = hrf.GetStylePrefab(string.Empty, true);
                if (style != null)
                {
                    floorTemp = LoadNewPrefab(style.template1Path);
                }
            }
        }
        //矩形剖分
        if (saveIndex == 0)
        {
            if (!dicSaveRect.ContainsKey(saveIndex))
            {
                dicSaveRect[saveIndex] = new List<Rect>();
            }
        }
        List<Rect> rectList = CloseRegionManager.Instance.SplitRegionToRectangles(r1);
        foreach (Rect item in rectList)
        {
            // List.Contains compares Rect values, so a rectangle is skipped only when its position
            // and size exactly equal one stored earlier in this pass.
            if (!dicSaveRect.Values.Any(saved => saved.Contains(item)))
            {
                // Ceiling rectangle at the region height, inset by WallThickness on every side.
                // For xMin 0, xMax 5000, yMin 0, yMax 4000 and hallHeight 2800: min (0.3, 2.8,
                // 0.3), max (4.7, 2.8, 3.7), length 4.4, width 3.4, anchor (0.3, 2.8, 3.7).
                Vector3 minValue = new Vector3(item.xMin, r1.hallHeight, item.yMin) * 0.001f + new Vector3(WallThickness, 0, WallThickness);//福角+（墙厚度）
                Vector3 maxValue = new Vector3(item.xMax, r1.hallHeight, item.yMax) * 0.001f - new Vector3(WallThickness, 0, WallThickness);//为角-（墙厚度）
                float skyLineLength = Mathf.Abs(minValue.x - maxValue.x);                   //长
                float skyLineWidth = Mathf.Abs(minValue.z - maxValue.z);                    //宽
                // The ceiling is anchored at the min-X, max-Z corner.
                Vector3 skyLinePos = new Vector3(minValue.x, minValue.y, maxValue.z);       //左上角位置

                if (skyLineTemp)
                {
                    GameObject newPrefab = GameObject.Instantiate(skyLineTemp, parent);
                    // The ceiling prefab must carry a MultiSkyProperty. Length and Width are set
                    // before CreateSkyTemplate, and the position after it.
                    MultiSkyProperty lndp = newPrefab.GetComponent<MultiSkyProperty>();

                    switch (skyLineSort)
                    {
                        case SortTyple.SquareTiling:
                            lndp.SortTyle = MultiSkyProperty.CeilingSortTyle.SquareTiling;
                            lndp.Length = skyLineLength;
                            lndp.Width = skyLineWidth;
                            lndp.CreateSkyTemplate(WallThickness);
                            lndp.transform.localPosition = skyLinePos;
                            break;
                        // TwoTiling keeps Length as the longer side. When the rectangle is deeper
                        // than it is wide, the sizes are swapped, the panel is turned 90° and it
                        // is anchored at the max-X, max-Z corner instead; a 3 × 6 rectangle gets
                        // Length 6 and Width 3.
                        case SortTyple.TwoTiling:
                            lndp.SortTyle = MultiSkyProperty.CeilingSortTyle.TwoTiling;
                            if (skyLineLength > skyLineWidth)
                            {
                                lndp.Length = skyLineLength;
                                lndp.Width = skyLineWidth;
                                lndp.CreateSkyTemplate(WallThickness);
                                lndp.transform.localPosition = skyLinePos;
                            }
                            else
                            {
                                lndp.Length = skyLineWidth;
                                lndp.Width = skyLineLength;
                                lndp.CreateSkyTemplate(WallThickness);
                                lndp.transform.localRotation = Quaternion.Euler(0, 90, 0);
                                lndp.transform.localPosition = new Vector3(maxValue.x, minValue.y, maxValue.z);
                            }
                            break;
                        case SortTyple.Only:
                            lndp.SortTyle = MultiSkyProperty.CeilingSortTyle.Only;
                            lndp.Length = skyLineLength;
                            lndp.Width = skyLineWidth;
                            lndp.CreateSkyTemplate(WallThickness);
                            lndp.transform.localPosition = skyLinePos;
                            break;
                    }
                    if (isHall)
                    {
                        // Ceiling pieces get the region's layer and the "hallroof" tag.
                        SetAllChildrenLayer(lndp.transform, MyGlobal.Layer_Hall, true);
                    }
                    else
                    {
                        SetAllChildrenLayer(lndp.transform, MyGlobal.Layer_Corrider, true);
                    }
                    //添加动画list
                    AddHallTempList(HallAreaType.SkyBoard, lndp.gameObject);
                }
                //在此处根据小矩形实际大小创建地板，不如别接创建，省去了计算v_v
                if (floorTemp)
                {
                    // The floor uses the un-inset rectangle at height 0. These reassigned values
                    // are also the ones the light layout below uses.
                    minValue = new Vector3(item.xMin, 0, item.yMin) * 0.001f;
                    maxValue = new Vector3(item.xMax, 0, item.yMax) * 0.001f;
                    skyLineLength = Mathf.Abs(minValue.x - maxValue.x);
                    skyLineWidth = Mathf.Abs(minValue.z - maxValue.z);

                    // One container per rectangle, anchored at its min-X, max-Z corner; tiles
                    // extend from there toward +X and -Z.
                    GameObject floorNode = new GameObject("floorNode");
                    floorNode.transform.SetParent(floorParent);
                    floorNode.transform.localPosition = new Vector3(minValue.x, 0, maxValue.z);
                    // Tile size is taken from the renderer bounds of the template.
                    Vector3 floorSize = GetMeshSize(floorTemp);
                    // Whole tiles and leftover length on each axis. Length 4.5 with 0.6 tiles
                    // gives 7 whole tiles and a 0.3 remainder, so the extra column is scaled to
                    // 0.5.
                    int floorNumX = (int)(skyLineLength / floorSize.x);
                    int floorNumZ = (int)(skyLineWidth / floorSize.z);
                    float yuzhiFloorX = skyLineLength - floorNumX * floorSize.x;
                    float yuzhiFloorZ = skyLineWidth - floorNumZ * floorSize.z;

                    // Centre of the first tile, half a tile in from the corner.
                    Vector3 perOrgPos = new Vector3(floorSize.x * 0.5f, 0f, -floorSize.z * 0.5f);

                    Vector3 perFloorPos = perOrgPos;
                    // One extra row and one extra column beyond the whole tiles hold the trimmed
                    // remainder tiles.
                    for (int k = 0; k < floorNumZ + 1; k++)
                    {
                        perFloorPos.z = perOrgPos.z - floorSize.z * k;
                        for (int j = 0; j < floorNumX + 1; j++)
                        {
                            perFloorPos.x = perOrgPos.x + floorSize.x * j;
                            // Whole tiles go where both indices are below the whole-tile counts.
                            if (j < floorNumX && k < floorNumZ)
                            {
                                GameObject go = GameObject.Instantiate(floorTemp, floorNode.transform);
                                if (isHall)
                                {
                                    SetAllChildrenLayer(go.transform, MyGlobal.Layer_Hall, true);
                                }
                                else
                                {
                                    SetAllChildrenLayer(go.transform, MyGlobal.Layer_Corrider, true);
                                }
                                go.transform.localPosition = perFloorPos;
                            }
                            float xpercet = yuzhiFloorX / floorSize.x;
                            float zpercet = yuzhiFloorZ / floorSize.z;
                            // Remainder column: scaled in X by the remainder fraction and pulled
                            // back against the last whole tile. With the numbers above its centre
                            // is 4.5 - 0.3 + 0.15 = 4.35, covering 4.2 to 4.5.
                            if (j == floorNumX && k < floorNumZ)
                            {
                                //缩放Xfloor在最后1列增加一个
                                GameObject go = GameObject.Instantiate(floorTemp, floorNode.transform);
                                if (isHall)
                                {
                                    SetAllChildrenLayer(go.transform, MyGlobal.Layer_Hall, true);
                                }
                                else
                                {
                                    SetAllChildrenLayer(go.transform, MyGlobal.Layer_Corrider, true);
                                }
                                Vector3 orgscal = go.transform.localScale;
                                go.transform.localScale = new Vector3(xpercet, orgscal.y, orgscal.z);
                                go.transform.localPosition = new Vector3(perFloorPos.x - floorSize.x * 0.5f + yuzhiFloorX * 0.5f, perFloorPos.y, perFloorPos.z);
                            }
                            // Remainder row: scaled in Z the same way. The cell that is in both
                            // the extra row and the extra column is scaled on both axes.
                            if (k == floorNumZ)
                            {
                                //缩放Zfloor在最后1行增加一个和缩放的点
                                GameObject go = GameObject.Instantiate(floorTemp, floorNode.transform);
                                if (isHall)
                                {
                                    SetAllChildrenLayer(go.transform, MyGlobal.Layer_Hall, true);
                                }
                                else
                                {
                                    SetAllChildrenLayer(go.transform, MyGlobal.Layer_Corrider, true);
                                }
                                Vector3 orgscal = go.transform.localScale;
                                if (j == floorNumX)
                                {
                                    go.transform.localScale = new Vector3(xpercet, orgscal.y, zpercet);
                                    go.transform.localPosition = new Vector3(perFloorPos.x - floorSize.x * 0.5f + yuzhiFloorX * 0.5f, perFloorPos.y, perFloorPos.z + floorSize.z * 0.5f - yuzhiFloorZ * 0.5f);
                                }
                                else
                                {
                                    //缩放Zfloor在最后1行增加一个
                                    go.transform.localScale = new Vector3(orgscal.x, orgscal.y, zpercet);
                                    go.transform.localPosition = new Vector3(perFloorPos.x, perFloorPos.y, perFloorPos.z + floorSize.z * 0.5f - yuzhiFloorZ * 0.5f);
                                }

                            }
                        }
                    }
                    // The floor node is registered with the rectangle size and a column count that
                    // includes the remainder column.
                    AddHallTempList(HallAreaType.Floor, floorNode, skyLineLength, skyLineWidth, floorNumX + 1);
                    // Lights are laid out on a 10-unit grid at half the region height. Both sides
                    // under 10 give one centred light, one side under 10 gives a centred line, and
                    // otherwise a centred grid is used.
                    float distRage = 10;
                    float halfRage = distRage * 0.5f;
                    int Xnum = (int)(skyLineLength / distRage);
                    int Znum = (int)(skyLineWidth / distRage);
                    float lightPosY = r1.hallHeight * 0.001f * 0.5f;
                    Vector3 lightPos = new Vector3(minValue.x, lightPosY, maxValue.z);
                    if (skyLineLength < distRage || skyLineWidth < distRage)
                    {
                        if (skyLineLength < distRage && skyLineWidth < distRage)
                        {
                            CreatePointLight(lightRoot, lightPos + new Vector3(skyLineLength * 0.5f, 0, -skyLineWidth * 0.5f), lightPosY);
                        }
                        else if (skyLineLength < distRage)
                        {
                            // Worked case, length 8 and width 25: Znum is 2 and marginZ 2.5, so
                            // the lights sit 7.5 and 17.5 back from the anchor in Z, centred in X.
                            float marginZ = (skyLineWidth - Znum * distRage) * 0.5f;
                            Vector3 transPos = lightPos + new Vector3(skyLineLength * 0.5f, 0, -(marginZ + halfRage));
                            for (int i2 = 0; i2 < Znum; i2++)
                            {
                                CreatePointLight(lightRoot, transPos, lightPosY);
                                transPos.z = transPos.z - distRage;
                            }
                        }
                        else
                        {
                            float marginX = (skyLineLength - Xnum * distRage) * 0.5f;
                            Vector3 transPos = lightPos + new Vector3(marginX + halfRage, 0, -skyLineWidth * 0.5f);
                            for (int i1 = 0; i1 < Xnum; i1++)
                            {
                                CreatePointLight(lightRoot, transPos, lightPosY);
                                transPos.x = transPos.x + distRage;
                            }
                        }
                    }
                    else
                    {
                        // The margins centre the grid; a 25 × 12 rectangle gives 2 × 1 lights with
                        // margins 2.5 and 1.
                        float marginX = (skyLineLength - Xnum * distRage) * 0.5f;
                        float marginZ = (skyLineWidth - Znum * distRage) * 0.5f;
                        Vector3 transPos = lightPos;
                        transPos.z = transPos.z - (marginZ + halfRage);
                        for (int i2 = 0; i2 < Znum; i2++)
                        {
                            transPos.x = lightPos.x + marginX + halfRage;
                            for (int i1 = 0; i1 < Xnum; i1++)
                            {
                                CreatePointLight(lightRoot, transPos, lightPosY);
                                transPos.x = transPos.x + distRage;
                            }
                            transPos.z = transPos.z - distRage;
                        }
                    }

                    // Across all lights under the light root, including those from earlier
                    // rectangles and regions, any light within 5 units of an earlier sibling is
                    // marked and destroyed. The earlier light is kept.
                    List<GameObject> nearLights = new List<GameObject>();

                    for (int i = 0; i < lightRoot.childCount; i++)
                    {
                        Transform lightTrans1 = lightRoot.GetChild(i);
                        for (int j = i + 1; j < lightRoot.childCount; j++)
                        {
                            Transform lightTrans2 = lightRoot.GetChild(j);
                            float pos = Vector3.Distance(lightTrans1.position, lightTrans2.position);
                            if (pos < halfRage)
                            {
                                if (!nearLights.Contains(lightTrans2.gameObject))
                                {
                                    nearLights.Add(lightTrans2.gameObject);
                                }
                            }
                        }
                    }
                    // Destroy takes effect at the end of the frame, so child indices stay valid
                    // during this loop.
                    for (int i = lightRoot.childCount - 1; i >= 0; i--)
                    {
                        Transform lightTrans1 = lightRoot.GetChild(i);
                        if (nearLights.Contains(lightTrans1.gameObject))
                        {
                            Destroy(lightTrans1.gameObject);
                        }
                    }
                    nearLights.Clear();
                }
            }
            // Every rectangle, whether built or skipped, is recorded under the current key, and a
            // fresh list opens under the next key, so each key holds one rectangle.
            dicSaveRect[saveIndex].Add(item);
            saveIndex++;
            if (!dicSaveRect.ContainsKey(saveIndex))
            {
                dicSaveRect[saveIndex] = new List<Rect>();
            }
        }
    }

    /// <summary>
    /// 创建点光源
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="pos"></param>
    void CreatePointLight(Transform parent, Vector3 pos, float height)
    {
        GameObject goLigt = new GameObject("Point");
        goLigt.transform.SetParent(parent);
        Light lt = goLigt.AddComponent<Light>();
        lt.type = LightType.Point;
        lt.renderMode = LightRenderMode.ForceVertex;
        float colorR = 0.5f;
        float colorG = 0.5f;
        float colorB = 0.5f;

        // Luminance-weighted grey; the weights sum to 1, so with every channel at 0.5 the result
        // stays 0.5.
        float lightgray = 0.212671f * colorR + 0.71516f * colorG + 0.072169f * colorB;

        colorB = lightgray;
        colorG = lightgray;
        colorR = lightgray;
        lt.color = new Color(colorR, colorG, colorB, 1f);
        lt.intensity = height / 5;
        // Restricts which layers this light affects.
        lt.cullingMask = 768;
        goLigt.transform.localPosition = pos;

    }
    /// <summary>
    /// Size of a box that starts with zero size at the origin and grows to enclose every renderer,
    /// so the result also spans the origin. A null object or one without renderers gives zero.
    /// </summary>
    Vector3 GetMeshSize(GameObject go)
    {
        if (go == null)
        {
            return Vector3.zero;
        }
        Bounds bd;
        bd = new Bounds();
        Renderer[] rds = go.transform.GetComponentsInChildren<Renderer>();
        if (rds != null)
        {
            foreach (var item in rds)
            {
                bd.Encapsulate(item.bounds);
            }
        }
        return bd.size;
    }
    /// <summary>
    /// 获取大厅的整体包围和
    /// </summary>
    Bounds GetMeshBounds(GameObject go)
    {
        if (go == null)
        {
            return new Bounds(Vector3.zero, Vector3.one);
        }
        Bounds bd = new Bounds(Vector3.zero, Vector3.one);

        Renderer[] rds = go.transform.GetComponentsInChildren<Renderer>();
        if (rds != null && rds.Length > 0)
        {
            bd = rds[0].bounds;
            foreach (var item in rds)
            {
                bd.Encapsulate(item.bounds);
            }
        }
        return bd;
    }

    /// <summary>
    /// 替换门的创建方式
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="crThing"></param>
    /// <param name="height"></param>
    /// <param name="dir"></param>
    /// <param name="isHall">是厅不是入户门</param>
    private void CreatDoorByTemplate(Transform parent, CRThing crThing, float height, int dir, bool isHall, string styleDoor)
    {
        GameObject temp = null;

        StyleHallTyple ht = UtilityStruct.Instance.GetHallTyple(HallElementType.Door);
        if (ht != null)
        {
            StylePrefab style = ht.GetStylePrefab(styleDoor);
            if (style != null)
            {
                temp = LoadNewPrefab(style.template1Path);
            }
            if (temp == null)
            {
                style = ht.GetStylePrefab(string.Empty, true);
                if (style != null)
                {
                    temp = LoadNewPrefab(style.template1Path);
                }
            }
        }

        if (crThing != null && temp != null)
        {
            // Rotation from the wall's direction code.
            Quaternion rot = Quaternion.identity;
            if (dir == 0)
            {
                rot = rotate180;
            }
            else if (dir == 1)
            {
                rot = Quaternion.identity;
            }
            else if (dir == 2)
            {
                rot = rotate90;
            }
            else if (dir == 3)
            {
                rot = rotate270;
            }
            // realDir is the door's own facing as a direction code, read from its angle within a
            // narrow window: about 0° gives 1, 90° gives 2, 180° gives 0 and 270° gives 3. An
            // angle of -90 becomes 270 and gives 3; an angle outside every window keeps 0.
            int realDir = 0;
            float angle = crThing.rotateAngle;
            if (angle < 0)
            {
                angle += 360;
            }
            //判断过门的正确朝向
            if (angle <= 0.1f || angle >= 359.1f)
            {
                realDir = 1;
            }
            else if (angle >= 89.9f && angle <= 90.1f)
            {
                realDir = 2;
            }
            else if (angle >= 179.1f && angle <= 180.1f)
            {
                realDir = 0;
            }
            else if (angle >= 269.1f && angle <= 270.1f)
            {
                realDir = 3;
            }



            Vector3 pos = new Vector3(crThing.position.x, 0, crThing.position.y) * 0.001f;
            GameObject newPrefab = GameObject.Instantiate(temp, parent);
            if (isHall)
            {
                SetAllChildrenLayer(newPrefab.transform, MyGlobal.Layer_Hall);
            }
            else
            {
                SetAllChildrenLayer(newPrefab.transform, MyGlobal.Layer_Corrider);
            }
            // The template must carry a MultiDoorProperty. Its transform is reset with the wall
            // rotation before setup, and set again together with the position after
            // CreateMultiDoorData.
            MultiDoorProperty mdp = newPrefab.GetComponent<MultiDoorProperty>();
            mdp.transform.localPosition = Vector3.zero;
            mdp.transform.localRotation = rot;
            mdp.Height = height;

            switch (crThing.type)
            {
                case CRThingType.DoorOpening:
                    mdp.doorHeight = UnitDoorH;
                    mdp.doorType = MultiDoorProperty.DoorType.SingleDoor;

                    // A tempNum of 0, as left by the wall pass, selects an open leaf; any other
                    // value closes it.
                    if (crThing.tempNum == 0)
                    {
                        // scale.y near 1 swings the leaf -90°, otherwise it swings +90°.
                        if (Mathf.Abs(crThing.scale.y - 1) <= 0.01f)
                        {
                            mdp.singleDoor.openDoorType = DoorProperty.OpenDoorType.Door_Minus90;
                        }
                        else
                        {
                            mdp.singleDoor.openDoorType = DoorProperty.OpenDoorType.Door_Plus90;
                        }


                        // The leaf is mirrored exactly when "scale.x near 1" and "facing is 2 or
                        // 3" are both true or both false. For example, scale.x 1 with realDir 0
                        // gives no mirror.
                        if (Mathf.Abs(crThing.scale.x - 1) <= 0.01f)
                        {
                            if (realDir == 2 || realDir == 3)
                            {
                                mdp.singleDoor.isMirror = true;
                            }
                            else
                            {
                                mdp.singleDoor.isMirror = false;
                            }
                        }
                        else
                        {
                            if (realDir == 2 || realDir == 3)
                            {
                                mdp.singleDoor.isMirror = false;
                            }
                            else
                            {
                                mdp.singleDoor.isMirror = true;
                            }
                        }
                        // When the door's facing differs from the wall direction, the open-leaf
                        // object is hidden.
                        if (realDir != dir)
                        {
                            mdp.singleDoor.openDoorObj.SetActive(false);
                        }
                    }
                    else
                    {
                        mdp.singleDoor.openDoorType = DoorProperty.OpenDoorType.Close;
                    }

                    mdp.CreateMultiDoorData();
                    mdp.transform.localPosition = pos;
                    mdp.transform.localRotation = rot;
                    break;
                // A single door follows the same rules as the opening above.
                case CRThingType.SingleDoor:
                    mdp.doorHeight = UnitDoorH;
                    mdp.doorType = MultiDoorProperty.DoorType.SingleDoor;
                    if (crThing.tempNum == 0)
                    {
                        if (Mathf.Abs(crThing.scale.y - 1) <= 0.01f)
                        {
                            mdp.singleDoor.openDoorType = DoorProperty.OpenDoorType.Door_Minus90;

                        }
                        else
                        {
                            mdp.singleDoor.openDoorType = DoorProperty.OpenDoorType.Door_Plus90;
                        }
                        if (Mathf.Abs(crThing.scale.x - 1) <= 0.01f)
                        {
                            if (realDir == 2 || realDir == 3)
                            {
                                mdp.singleDoor.isMirror = true;
                            }
                            else
                            {
                                mdp.singleDoor.isMirror = false;
                            }
                        }
                        else
                        {

                            if (realDir == 2 || realDir == 3)
                            {
                                mdp.singleDoor.isMirror = false;
                            }
                            else
                            {
                                mdp.singleDoor.isMirror = true;
                            }
                        }
                        if (realDir != dir)
                        {
                            mdp.singleDoor.openDoorObj.SetActive(false);
                        }
                    }
                    else
                    {
                        mdp.singleDoor.openDoorType = DoorProperty.OpenDoorType.Close;
                    }
                    mdp.CreateMultiDoorData();
                    mdp.transform.localPosition = pos;
                    mdp.transform.localRotation = rot;
                    break;
                // Double door: the first leaf swings -90° exactly when "scale.y near 1" and
                // "facing is 2 or 3" are both true or both false. The second leaf always swings
                // the other way.
                case CRThingType.DoubleDoor:
                    // Only the second height field is set for this door type.
                    mdp.doorHeight_1 = UnitDoorH;
                    mdp.doorType = MultiDoorProperty.DoorType.DualDoor;
                    if (crThing.tempNum == 0)
                    {
                        if (Mathf.Abs(crThing.scale.y - 1) <= 0.01f)
                        {
                            if (realDir == 2 || realDir == 3)
                            {
                                mdp.twoDoor.openDoorType = DoorProperty.OpenDoorType.Door_Minus90;
                                mdp.twoDoor.openDoorType_1 = DoorProperty.OpenDoorType.Door_Plus90;
                            }
                            else
                            {
                                mdp.twoDoor.openDoorType = DoorProperty.OpenDoorType.Door_Plus90;
                                mdp.twoDoor.openDoorType_1 = DoorProperty.OpenDoorType.Door_Minus90;
                            }
                        }
                        else
                        {
                            if (realDir == 2 || realDir == 3)
                            {
                                mdp.twoDoor.openDoorType = DoorProperty.OpenDoorType.Door_Plus90;
                                mdp.twoDoor.openDoorType_1 = DoorProperty.OpenDoorType.Door_Minus90;
                            }
                            else
                            {
                                mdp.twoDoor.openDoorType = DoorProperty.OpenDoorType.Door_Minus90;
                                mdp.twoDoor.openDoorType_1 = DoorProperty.OpenDoorType.Door_Plus90;
                            }
                        }
                        if (realDir != dir)
                        {
                            mdp.twoDoor.openDoorObj.SetActive(false);
                            mdp.twoDoor.openDoorObj_1.SetActive(false);
                        }
                    }
                    else
                    {
                        mdp.twoDoor.openDoorType = DoorProperty.OpenDoorType.Close;
                        mdp.twoDoor.openDoorType_1 = DoorProperty.OpenDoorType.Close;
                    }

                    mdp.CreateMultiDoorData();
                    mdp.transform.localPosition = pos;
                    mdp.transform.localRotation = rot;
                    break;
                case CRThingType.MultipDoor:
                    mdp.doorHeight = UnitDoorH;
                    mdp.doorHeight_1 = UnitDoorH;
                    // The leaf count is the door size divided by the standard leaf length,
                    // truncated; the two 0.001 factors cancel, so 2400 over 800 gives 3.
                    mdp.doorNum = (int)(crThing.size * 0.001f / (Show2DPropertyManage.doorLength * 0.001f));
                    mdp.doorType = MultiDoorProperty.DoorType.MultiDoor;
                    if (crThing.tempNum == 0)
                    {
                        //门方向和过门方向存在180°关系
                        if (Mathf.Abs(crThing.scale.y - 1) <= 0.01f)
                        {
                            mdp.singleDoor.openDoorType = DoorProperty.OpenDoorType.Door_Minus90;
                            if (realDir == 2 || realDir == 3)
                            {
                                mdp.twoDoor.openDoorType = DoorProperty.OpenDoorType.Door_Minus90;
                                mdp.twoDoor.openDoorType_1 = DoorProperty.OpenDoorType.Door_Plus90;
                            }
                            else
                            {
                                mdp.twoDoor.openDoorType = DoorProperty.OpenDoorType.Door_Plus90;
                                mdp.twoDoor.openDoorType_1 = DoorProperty.OpenDoorType.Door_Minus90;
                            }
                        }
                        else
                        {
                            mdp.singleDoor.openDoorType = DoorProperty.OpenDoorType.Door_Plus90;
                            if (realDir == 2 || realDir == 3)
                            {
                                mdp.twoDoor.openDoorType = DoorProperty.OpenDoorType.Door_Plus90;
                                mdp.twoDoor.openDoorType_1 = DoorProperty.OpenDoorType.Door_Minus90;
                            }
                            else
                            {
                                mdp.twoDoor.openDoorType = DoorProperty.OpenDoorType.Door_Minus90;
                                mdp.twoDoor.openDoorType_1 = DoorProperty.OpenDoorType.Door_Plus90;
                            }
                        }

                        // The single leaf is mirrored by the same rule as a single door.
                        if (Mathf.Abs(crThing.scale.x - 1) <= 0.01f)
                        {
                            if (realDir == 2 || realDir == 3)
                            {
                                mdp.singleDoor.isMirror = true;
                            }
                            else
                            {
                                mdp.singleDoor.isMirror = false;
                            }
                        }
                        else
                        {

                            if (realDir == 2 || realDir == 3)
                            {
                                mdp.singleDoor.isMirror = false;
                            }
                            else
                            {
                                mdp.singleDoor.isMirror = true;
                            }
                        }


                        // A facing that differs from the wall direction hides all three open-leaf
                        // objects.
                        if (realDir != dir)
                        {
                            mdp.singleDoor.openDoorObj.SetActive(false);
                            mdp.twoDoor.openDoorObj.SetActive(false);
                            mdp.twoDoor.openDoorObj_1.SetActive(false);
                        }
                    }
                    else
                    {
                        mdp.singleDoor.openDoorType = DoorProperty.OpenDoorType.Close;

                        mdp.twoDoor.openDoorType = DoorProperty.OpenDoorType.Close;
                        mdp.twoDoor.openDoorType_1 = DoorProperty.OpenDoorType.Close;
                    }
                    mdp.CreateMultiDoorData();
                    mdp.transform.localPosition = pos;
                    mdp.transform.localRotation = rot;
                    break;
            }

            //加入动画list
            AddHallTempList(HallAreaType.Door, newPrefab);
        }
    }
    /// <summary>
    /// 生成墙模型
    /// </summary>
    /// <param name="styleName"></param>
    /// <param name="parent"></param>
    /// <param name="startPos"></param>
    /// <param name="length"></param>
    /// <param name="height"></param>
    /// <param name="dir"></param>
    /// <param name="isHall">是厅不是入户门</param>
    private void CreateWallByTemplate(string styleName, Transform parent, Vector3 startPos, float length, float height, int dir, bool isHall, bool isAddConern)
    {
        GameObject Tpl1 = null;
        GameObject Tpl2 = null;
        GameObject pillarTpl1 = null;
        GameObject pillarTpl2 = null;
        GameObject filltemple = null;

        StyleHallTyple ht = UtilityStruct.Instance.GetHallTyple(HallElementType.Wall);
        if (ht != null)
        {
            StylePrefab style = ht.GetStylePrefab(styleName);
            if (style != null)
            {
                Tpl1 = LoadNewPrefab(style.template1Path);
                Tpl2 = LoadNewPrefab(style.template2Path);
                pillarTpl1 = LoadNewPrefab(style.pillarTemp1Path);
                pillarTpl2 = LoadNewPrefab(style.pillarTemp2Path);
                filltemple = LoadNewPrefab(style.fillTempPath);
            }
            // Only template 1, pillar template 1 and the fill template fall back to the default
            // style; template 2 and pillar template 2 come from the named style alone.
            if (Tpl1 == null)
            {
                style = ht.GetStylePrefab(string.Empty, true);
                if (style != null)
                {
                    Tpl1 = LoadNewPrefab(style.template1Path);
                }
            }
            if (pillarTpl1 == null)
            {
                style = ht.GetStylePrefab(string.Empty, true);
                if (style != null)
                {
                    pillarTpl1 = LoadNewPrefab(style.pillarTemp1Path);
                }
            }
            if (filltemple == null)
            {
                style = ht.GetStylePrefab(string.Empty, true);
                if (style != null)
                {
                    filltemple = LoadNewPrefab(style.fillTempPath);
                }
            }
        }

        // Nothing is built unless template 1, the fill and pillar template 1 have all loaded.
        if (Tpl1 != null && filltemple != null && pillarTpl1 != null)
        {
            Quaternion rot = Quaternion.identity;
            if (dir == 0)
            {
                rot = rotate180;
            }
            else if (dir == 1)
            {
                rot = Quaternion.identity;
            }
            else if (dir == 2)
            {
                rot = rotate90;
            }
            else if (dir == 3)
            {
                rot = rotate270;
            }
            // One-template layout.
            if (Tpl2 == null)
            {
                // Width of one tile, from the template's LayoutDecProperty.
                float w1 = Tpl1.GetComponent<LayoutDecProperty>().Width;//墙砖宽度(一砖)
                // Whole tiles and leftover length. Length 5.0 with tile width 1.2 gives 4 tiles
                // and a 0.2 remainder, split into two 0.1 fills.
                int num = (int)(length / w1);
                float subValue = length - num * w1;
                if (num > 0)
                {
                    GameObject newPrefab = ComputeLayoutProperty(Tpl1, parent, rot, height, isHall);
                    GameObject visableConnObj = ComputeLayoutProperty(filltemple, parent, rot, height, isHall);
                    float orgScaleX = visableConnObj.transform.localScale.x;
                    visableConnObj.transform.localScale = new Vector3(subValue * 0.5f, visableConnObj.transform.localScale.y, visableConnObj.transform.localScale.z);
                    ChangeFillMaterialTexture(visableConnObj.transform, orgScaleX, subValue * 0.5f);
                    // The first half-remainder fill sits at offset 0.1 in that example.
                    visableConnObj.transform.localPosition = startPos - visableConnObj.transform.right * subValue * 0.5f;

                    AddHallTempList(HallAreaType.Wall, visableConnObj);
                    //柱子 
                    GameObject newPillarPrefab = null;
                    int count = 0;
                    // Pillars are used only with at least two tiles, so a pillar always has a seam
                    // to sit on.
                    if (num > 1)
                    {
                        newPillarPrefab = ComputeLayoutProperty(pillarTpl1, parent, rot, height, isHall);
                    }
                    // currValue is the running offset from startPos. The first tile centre follows
                    // the half remainder, at 0.1 + 0.6 = 0.7 in the example, and the later centres
                    // fall at 1.9, 3.1 and 4.3.
                    float currValue = (subValue + w1) * 0.5f;
                    for (int i = 0; i < num; i++)
                    {
                        //相同的砖按照顺序创建 
                        if (i == 0)
                        {
                            if (isAddConern)
                            {
                                GameObject visableConnObj1 = GameObject.Instantiate(visableConnObj, parent);
                                float orgScaleX1 = visableConnObj1.transform.localScale.x;
                                visableConnObj1.transform.localScale = new Vector3(0.2f, visableConnObj1.transform.localScale.y, visableConnObj1.transform.localScale.z);
                                ChangeFillMaterialTexture(visableConnObj1.transform, orgScaleX1, 0.2f);
                                visableConnObj1.transform.localPosition = startPos;

                                AddHallTempList(HallAreaType.WallFill, visableConnObj1);
                            }
                            // The first tile reuses the instance from ComputeLayoutProperty; later
                            // tiles are clones of it.
                            newPrefab.transform.localPosition = startPos - newPrefab.transform.right * currValue;

                            AddHallTempList(HallAreaType.Wall, newPrefab);
                            currValue += w1;
                            if (newPillarPrefab != null)
                            {
                                // The first pillar goes on the seam between tiles 0 and 1, at 1.3
                                // in the example.
                                newPillarPrefab.transform.localPosition = startPos - newPrefab.transform.right * (currValue - w1 * 0.5f) + newPrefab.transform.forward * 0.2f;
                                count++;
                                AddHallTempList(HallAreaType.WallPillar, newPillarPrefab);
                            }
                        }
                        else
                        {
                            Transform tempObj = GameObject.Instantiate(newPrefab.gameObject, parent).transform;
                            tempObj.transform.localPosition = startPos - newPrefab.transform.right * currValue;

                            AddHallTempList(HallAreaType.Wall, tempObj.gameObject);

                            // After the last tile, currValue moves to that tile's far edge (4.9 in
                            // the example), where the closing fill starts.
                            if (i == (num - 1))
                            {
                                currValue += w1 * 0.5f;
                            }
                            else
                            {
                                currValue += w1;
                                if (newPillarPrefab != null)
                                {
                                    // Further pillars go on seams whose running count is a
                                    // multiple of FindUIObject.pillarSpaceWall. The count is
                                    // already 1 after the first pillar.
                                    if (count % FindUIObject.pillarSpaceWall == 0)
                                    {
                                        Transform tempObj1 = GameObject.Instantiate(newPillarPrefab, parent).transform;
                                        tempObj1.localPosition = startPos - newPrefab.transform.right * (currValue - w1 * 0.5f) + newPrefab.transform.forward * 0.2f;

                                        AddHallTempList(HallAreaType.WallPillar, tempObj1.gameObject);
                                    }
                                    count++;
                                }
                            }
                        }
                    }
                    // With a single tile the loop added a full width, so half of it is taken back
                    // to reach the tile's far edge.
                    if (num == 1)
                    {
                        currValue -= w1 * 0.5f;
                    }
                    GameObject visableConnObj2 = ComputeLayoutProperty(filltemple, parent, rot, height, isHall);
                    float orgScaleX2 = visableConnObj2.transform.localScale.x;
                    visableConnObj2.transform.localScale = new Vector3(subValue * 0.5f, visableConnObj2.transform.localScale.y, visableConnObj2.transform.localScale.z);
                    ChangeFillMaterialTexture(visableConnObj2.transform, orgScaleX2, subValue * 0.5f);
                    // Closing half-remainder fill after the last tile, at 4.9 + 0.1 = 5.0 in the
                    // example.
                    visableConnObj2.transform.localPosition = startPos - visableConnObj2.transform.right * currValue - newPrefab.transform.right * subValue * 0.5f;

                    AddHallTempList(HallAreaType.Wall, visableConnObj2);
                }
                else
                {
                    // A segment shorter than one tile gets a single fill stretched over its whole
                    // length, plus the corner filler when requested.
                    GameObject visableConnObj2 = ComputeLayoutProperty(filltemple, parent, rot, height, isHall);
                    float orgScaleX2 = visableConnObj2.transform.localScale.x;
                    visableConnObj2.transform.localScale = new Vector3(length, visableConnObj2.transform.localScale.y, visableConnObj2.transform.localScale.z);
                    ChangeFillMaterialTexture(visableConnObj2.transform, orgScaleX2, length);
                    visableConnObj2.transform.localPosition = startPos - visableConnObj2.transform.right * length;
                    AddHallTempList(HallAreaType.Wall, visableConnObj2);
                    if (isAddConern)
                    {
                        //添加角上模型
                        //创建墙体修补角填充砖
                        GameObject visableConnObj1 = GameObject.Instantiate(visableConnObj2, parent);
                        float orgScaleX1 = visableConnObj1.transform.localScale.x;
                        visableConnObj1.transform.localScale = new Vector3(0.2f, visableConnObj1.transform.localScale.y, visableConnObj1.transform.localScale.z);
                        ChangeFillMaterialTexture(visableConnObj1.transform, orgScaleX1, 0.2f);
                        visableConnObj1.transform.localPosition = startPos;
                        AddHallTempList(HallAreaType.WallFill, visableConnObj1);
                    }
                }
            }
            else
            {
                // Two-template layout. One pair is one tile of each template, and num counts the
                // whole pairs that fit.
                float w1 = Tpl1.GetComponent<LayoutDecProperty>().Width;//墙砖单位长度
                float w2 = Tpl2.GetComponent<LayoutDecProperty>().Width;//墙砖单位长度

                float w = w1 + w2;//合并长度

                int num = (int)(length / w);
                float surplusWall = 0;
                if (num > 0)
                {
                    GameObject newPillarPrefab_1 = null;
                    GameObject newPillarPrefab_2 = null;
                    int count = 0;
                    // Pillar template 1 is instantiated whenever at least one pair fits.
                    if (num > 0)
                    {
                        newPillarPrefab_1 = ComputeLayoutProperty(pillarTpl1, parent, rot, height, isHall);
                    }

                    //出尽还是有余
                    if (num % 2 == 0)
                    {
                        // The extra template-1 tile is added only when it fits with room left
                        // over.
                        float tempLength = (num) * w + w1;
                        if (tempLength < length)
                        {
                            //出尽有余
                            surplusWall = w1;
                        }

                        //剩余
                        float wallSubValue = length - ((num) * w + surplusWall);

                        GameObject newPrefab_1 = ComputeLayoutProperty(Tpl1, parent, rot, height, isHall);
                        GameObject newPrefab_2 = ComputeLayoutProperty(Tpl2, parent, rot, height, isHall);
                        GameObject visableConnObj = ComputeLayoutProperty(filltemple, parent, rot, height, isHall);
                        float orgScaleX = visableConnObj.transform.localScale.x;
                        visableConnObj.transform.localScale = new Vector3(wallSubValue * 0.5f, visableConnObj.transform.localScale.y, visableConnObj.transform.localScale.z);
                        ChangeFillMaterialTexture(visableConnObj.transform, orgScaleX, wallSubValue * 0.5f);
                        visableConnObj.transform.localPosition = startPos - visableConnObj.transform.right * wallSubValue * 0.5f;

                        AddHallTempList(HallAreaType.Wall, visableConnObj);
                        //余数 start
                        float currValue = (wallSubValue + w1) * 0.5f;
                        // withceil and withfloor are the two halves of the pair count, which are
                        // equal for an even count.
                        int withceil = num / 2;
                        int withfloor = num - withceil;
                        // Pillar template 2 is used only when the first half has more than one
                        // pair.
                        if (withceil > 1)
                        {
                            newPillarPrefab_2 = ComputeLayoutProperty(pillarTpl2, parent, rot, height, isHall);
                        }
                        for (int j = 0; j < withceil; j++)
                        {
                            //相同的砖按照顺序创建 
                            if (j == 0)
                            {
                                if (isAddConern)
                                {
                                    GameObject visableConnObj1 = GameObject.Instantiate(visableConnObj, parent);
                                    float orgScaleX1 = visableConnObj1.transform.localScale.x;
                                    visableConnObj1.transform.localScale = new Vector3(0.2f, visableConnObj1.transform.localScale.y, visableConnObj1.transform.localScale.z);
                                    ChangeFillMaterialTexture(visableConnObj1.transform, orgScaleX1, 0.2f);
                                    visableConnObj1.transform.localPosition = startPos;
                                    AddHallTempList(HallAreaType.WallFill, visableConnObj1);
                                }

                                newPrefab_1.transform.localPosition = startPos - newPrefab_1.transform.right * currValue;

                                AddHallTempList(HallAreaType.Wall, newPrefab_1);


                                if (newPillarPrefab_1 != null)
                                {
                                    newPillarPrefab_1.transform.localPosition = startPos - newPillarPrefab_1.transform.right * (currValue + w1 * 0.5f) + newPillarPrefab_1.transform.forward * 0.2f;

                                    AddHallTempList(HallAreaType.WallPillar, newPillarPrefab_1);
                                }
                                // Template 2 follows template 1 directly. Its centre lies half a
                                // pair width beyond the template-1 centre, at 0.6 + 0.75 = 1.35 in
                                // the example, covering 1.1 to 1.6.
                                newPrefab_2.transform.localPosition = startPos - newPrefab_1.transform.right * (currValue + w * 0.5f);

                                AddHallTempList(HallAreaType.Wall, newPrefab_2);
                                currValue += w;
                            }
                            else
                            {
                                Transform tempObj1 = GameObject.Instantiate(newPrefab_1.gameObject, parent).transform;
                                tempObj1.transform.localPosition = startPos - newPrefab_1.transform.right * (currValue);
                                AddHallTempList(HallAreaType.Wall, tempObj1.gameObject);
                                //遵循剩余在最后一次带上的机制
                                Transform tempObj2 = GameObject.Instantiate(newPrefab_2.gameObject, parent).transform;
                                tempObj2.transform.localPosition = startPos - newPrefab_1.transform.right * (currValue + w * 0.5f);
                                AddHallTempList(HallAreaType.Wall, tempObj2.gameObject);

                                // On the last pair of this half, currValue moves to the seam after
                                // template 2 instead of to the next template-1 centre.
                                if (j == (withceil - 1))
                                {
                                    if (newPillarPrefab_2 != null)
                                    {
                                        // On the second pair the pillar template 2 instance itself
                                        // is moved; from the third pair on, clones are placed.
                                        if (j > 1)
                                        {
                                            GameObject newPillarPrefab = GameObject.Instantiate(newPillarPrefab_2, parent);

                                            newPillarPrefab.transform.localPosition = startPos - newPillarPrefab.transform.right * (currValue - w1 * 0.5f) + newPillarPrefab.transform.forward * 0.2f;
                                            AddHallTempList(HallAreaType.WallPillar, newPillarPrefab);
                                            count++;
                                        }
                                        else
                                        {
                                            newPillarPrefab_2.transform.localPosition = startPos - newPillarPrefab_2.transform.right * (currValue - w1 * 0.5f) + newPillarPrefab_2.transform.forward * 0.2f;

                                            AddHallTempList(HallAreaType.WallPillar, newPillarPrefab_2);
                                            count++;
                                        }

                                    }
                                    if (newPillarPrefab_1 != null)
                                    {
                                        GameObject newPillarPrefab = GameObject.Instantiate(newPillarPrefab_1, parent);

                                        newPillarPrefab.transform.localPosition = startPos - newPillarPrefab.transform.right * (currValue + w1 * 0.5f) + newPillarPrefab.transform.forward * 0.2f;
                                        AddHallTempList(HallAreaType.WallPillar, newPillarPrefab);
                                    }
                                    currValue += w1 * 0.5f + w2;
                                }
                                else
                                {
                                    if (newPillarPrefab_2 != null)
                                    {
                                        if (j > 1)
                                        {
                                            GameObject newPillarPrefab = GameObject.Instantiate(newPillarPrefab_2, parent);

                                            newPillarPrefab.transform.localPosition = startPos - newPillarPrefab.transform.right * (currValue - w1 * 0.5f) + newPillarPrefab.transform.forward * 0.2f;
                                            AddHallTempList(HallAreaType.WallPillar, newPillarPrefab);
                                            count++;
                                        }
                                        else
                                        {
                                            newPillarPrefab_2.transform.localPosition = startPos - newPillarPrefab_2.transform.right * (currValue - w1 * 0.5f) + newPillarPrefab_2.transform.forward * 0.2f;
                                            AddHallTempList(HallAreaType.WallPillar, newPillarPrefab_2);
                                            count++;
                                        }

                                    }
                                    if (newPillarPrefab_1 != null)
                                    {
                                        GameObject newPillarPrefab = GameObject.Instantiate(newPillarPrefab_1, parent);

                                        newPillarPrefab.transform.localPosition = startPos - newPillarPrefab.transform.right * (currValue + w1 * 0.5f) + newPillarPrefab.transform.forward * 0.2f;
                                        AddHallTempList(HallAreaType.WallPillar, newPillarPrefab);
                                    }
                                    currValue += w;
                                }
                            }

                        }
                        //余数 ending

                        //柱子1添加
                        if (withceil == 1)
                        {
                            currValue -= w1 * 0.5f;
                        }
                        // The extra template-1 tile goes in the middle, with a pillar on its near
                        // seam. In the example it is centred at 2.1, after which currValue is 2.6.
                        if (tempLength < length)
                        {

                            if (newPillarPrefab_1 != null)
                            {
                                GameObject newPillarPrefab = GameObject.Instantiate(newPillarPrefab_1, parent);

                                newPillarPrefab.transform.localPosition = startPos - newPillarPrefab.transform.right * currValue + newPillarPrefab.transform.forward * 0.2f;

                                AddHallTempList(HallAreaType.WallPillar, newPillarPrefab);
                            }
                            Transform newPrefab_3 = GameObject.Instantiate(newPrefab_1.gameObject, parent).transform;
                            newPrefab_3.transform.localPosition = startPos - newPrefab_1.transform.right * (currValue + w1 * 0.5f);

                            AddHallTempList(HallAreaType.Wall, newPrefab_3.gameObject);
                            currValue += w1;
                        }
                        // Second half of pairs in reverse order, template 2 then template 1, with
                        // pillars on the seams. In the example template 2 is centred at 2.85 and
                        // template 1 at 3.6, ending at 4.1.
                        for (int k = 0; k < withfloor; k++)
                        {
                            if (newPillarPrefab_2 != null)
                            {
                                // Pillar template 2's own instance is moved on first use if no
                                // template-2 pillar was counted in the first half; otherwise
                                // clones are placed.
                                if (count > 0)
                                {
                                    GameObject newPillarPrefab = GameObject.Instantiate(newPillarPrefab_2, parent);
                                    newPillarPrefab.transform.localPosition = startPos - newPillarPrefab.transform.right * currValue + newPillarPrefab.transform.forward * 0.2f;
                                    AddHallTempList(HallAreaType.WallPillar, newPillarPrefab);
                                }
                                else
                                {
                                    newPillarPrefab_2.transform.localPosition = startPos - newPillarPrefab_2.transform.right * currValue + newPillarPrefab_2.transform.forward * 0.2f;
                                    AddHallTempList(HallAreaType.WallPillar, newPillarPrefab_2);
                                }
                            }
                            if (newPillarPrefab_1 != null)
                            {
                                GameObject newPillarPrefab = GameObject.Instantiate(newPillarPrefab_1, parent);

                                newPillarPrefab.transform.localPosition = startPos - newPillarPrefab.transform.right * (currValue + w2) + newPillarPrefab.transform.forward * 0.2f;

                                AddHallTempList(HallAreaType.WallPillar, newPillarPrefab);
                            }
                            Transform newPrefab_4 = GameObject.Instantiate(newPrefab_2.gameObject, parent).transform;
                            newPrefab_4.transform.localPosition = startPos - newPrefab_1.transform.right * (currValue + w2 * 0.5f);
                            AddHallTempList(HallAreaType.Wall, newPrefab_4.gameObject);
                            Transform newPrefab_5 = GameObject.Instantiate(newPrefab_1.gameObject, parent).transform;
                            newPrefab_5.transform.localPosition = startPos - newPrefab_1.transform.right * (currValue + w2 + w1 * 0.5f);
                            AddHallTempList(HallAreaType.Wall, newPrefab_5.gameObject);
                            currValue += w;
                        }
                        // The closing fill is a clone of the opening fill, placed half the
                        // remainder past the last tile: 4.1 + 0.1 = 4.2 in the example.
                        GameObject visableConnObj2 = GameObject.Instantiate(visableConnObj, parent);
                        visableConnObj2.transform.localPosition = startPos - visableConnObj2.transform.right * currValue - newPrefab_2.transform.right * wallSubValue * 0.5f;

                        AddHallTempList(HallAreaType.Wall, visableConnObj2);
                    }
                    else
                    {
                        //创建2种砖相同的解决思路为轮流创建，最后一次创建使用剩余，剩余始终小于2块砖的长度
                        //创建柱子
                        if (num > 1)
                        {
                            // Odd pair count: the pairs run in order 1-2 throughout and may be
                            // followed by an extra template-1 tile, so 3 pairs with room give 1 2
                            // 1 2 1 2 1. Pillar template 2 is used only with more than one pair.
                            newPillarPrefab_2 = ComputeLayoutProperty(pillarTpl2, parent, rot, height, isHall);
                        }
                        // Same extra-tile test and remainder as in the even case.
                        float tempLength = (num) * w + w1;
                        if (tempLength < length)
                        {
                            //出尽有余
                            surplusWall = w1;
                        }
                        float wallSubValue = length - ((num) * w + surplusWall);//多余的值

                        GameObject newPrefab_1 = ComputeLayoutProperty(Tpl1, parent, rot, height, isHall);
                        GameObject newPrefab_2 = ComputeLayoutProperty(Tpl2, parent, rot, height, isHall);


                        GameObject visableConnObj = ComputeLayoutProperty(filltemple, parent, rot, height, isHall);
                        float orgScaleX = visableConnObj.transform.localScale.x;
                        visableConnObj.transform.localScale = new Vector3(wallSubValue * 0.5f, visableConnObj.transform.localScale.y, visableConnObj.transform.localScale.z);
                        ChangeFillMaterialTexture(visableConnObj.transform, orgScaleX, wallSubValue * 0.5f);

                        visableConnObj.transform.localPosition = startPos - visableConnObj.transform.right * wallSubValue * 0.5f;
                        AddHallTempList(HallAreaType.Wall, visableConnObj);
                        // Same running offset as the even case: the first template-1 centre
                        // follows half the remainder, and each pair advances currValue by w.
                        float currValue = (wallSubValue + w1) * 0.5f;

                        for (int i = 0; i < num; i++)
                        {
                            if (i == 0)
                            {
                                if (isAddConern)
                                {
                                    GameObject visableConnObj1 = GameObject.Instantiate(visableConnObj, parent);
                                    float orgScaleX1 = visableConnObj1.transform.localScale.x;
                                    visableConnObj1.transform.localScale = new Vector3(0.2f, visableConnObj1.transform.localScale.y, visableConnObj1.transform.localScale.z);
                                    ChangeFillMaterialTexture(visableConnObj1.transform, orgScaleX1, 0.2f);
                                    visableConnObj1.transform.localPosition = startPos;
                                    AddHallTempList(HallAreaType.WallFill, visableConnObj1);
                                }

                                newPrefab_1.transform.localPosition = startPos - newPrefab_1.transform.right * currValue;
                                AddHallTempList(HallAreaType.Wall, newPrefab_1);


                                if (newPillarPrefab_1 != null)
                                {
                                    newPillarPrefab_1.transform.localPosition = startPos - newPillarPrefab_1.transform.right * (currValue + w1 * 0.5f) + newPillarPrefab_1.transform.forward * 0.2f;

                                    AddHallTempList(HallAreaType.WallPillar, newPillarPrefab_1);
                                }
                                newPrefab_2.transform.localPosition = startPos - newPrefab_1.transform.right * (currValue + w * 0.5f);
                                AddHallTempList(HallAreaType.Wall, newPrefab_2);

                                currValue += w;
                            }
                            else
                            {
                                Transform tempObj1 = GameObject.Instantiate(newPrefab_1.gameObject, parent).transform;
                                tempObj1.transform.localPosition = startPos - newPrefab_1.transform.right * (currValue);
                                AddHallTempList(HallAreaType.Wall, tempObj1.gameObject);

                                Transform tempObj2 = GameObject.Instantiate(newPrefab_2.gameObject, parent).transform;
                                tempObj2.transform.localPosition = startPos - newPrefab_1.transform.right * (currValue + w * 0.5f);
                                AddHallTempList(HallAreaType.Wall, tempObj2.gameObject);
                                // The last pair moves currValue to the seam after its template-2
                                // tile.
                                if (i == num - 1)
                                {
                                    if (newPillarPrefab_2 != null)
                                    {
                                        GameObject newPillarPrefab = GameObject.Instantiate(newPillarPrefab_2, parent);

                                        newPillarPrefab.transform.localPosition = startPos - newPillarPrefab.transform.right * (currValue - w1 * 0.5f) + newPillarPrefab.transform.forward * 0.2f;
                                        AddHallTempList(HallAreaType.WallPillar, newPillarPrefab);
                                    }
                                    if (newPillarPrefab_1 != null)
                                    {
                                        GameObject newPillarPrefab = GameObject.Instantiate(newPillarPrefab_1, parent);

                                        newPillarPrefab.transform.localPosition = startPos - newPillarPrefab.transform.right * (currValue + w1 * 0.5f) + newPillarPrefab.transform.forward * 0.2f;

                                        AddHallTempList(HallAreaType.WallPillar, newPillarPrefab);
                                    }
                                    currValue += w1 * 0.5f + w2;
                                }
                                else
                                {
                                    if (newPillarPrefab_2 != null)
                                    {
                                        // On the second pair the pillar template 2 instance itself
                                        // is moved; later pairs place clones.
                                        if (i > 1)
                                        {
                                            GameObject newPillarPrefab = GameObject.Instantiate(newPillarPrefab_2, parent);

                                            newPillarPrefab.transform.localPosition = startPos - newPillarPrefab.transform.right * (currValue + -w1 * 0.5f) + newPillarPrefab.transform.forward * 0.2f;
                                            AddHallTempList(HallAreaType.WallPillar, newPillarPrefab);
                                        }
                                        else
                                        {
                                            newPillarPrefab_2.transform.localPosition = startPos - newPillarPrefab_2.transform.right * (currValue + -w1 * 0.5f) + newPillarPrefab_2.transform.forward * 0.2f;

                                            AddHallTempList(HallAreaType.WallPillar, newPillarPrefab_2);
                                        }

                                    }
                                    if (newPillarPrefab_1 != null)
                                    {
                                        GameObject newPillarPrefab = GameObject.Instantiate(newPillarPrefab_1, parent);

                                        newPillarPrefab.transform.localPosition = startPos - newPillarPrefab.transform.right * (currValue + w1 * 0.5f) + newPillarPrefab.transform.forward * 0.2f;

                                        AddHallTempList(HallAreaType.WallPillar, newPillarPrefab);
                                    }
                                    currValue += w;
                                }
                            }
                        }
                        // With one pair, half a template-1 width is taken back to reach the seam
                        // after template 2.
                        if (num == 1)
                        {
                            currValue -= w1 * 0.5f;
                        }
                        // The extra template-1 tile goes at the end, with a pillar on its near
                        // seam.
                        if (tempLength < length)
                        {
                            if (newPillarPrefab_1 != null)
                            {
                                GameObject newPillarPrefab = GameObject.Instantiate(newPillarPrefab_1, parent);

                                newPillarPrefab.transform.localPosition = startPos - newPillarPrefab.transform.right * currValue + newPillarPrefab.transform.forward * 0.2f;

                                AddHallTempList(HallAreaType.WallPillar, newPillarPrefab);
                            }
                            Transform newPrefab_3 = GameObject.Instantiate(newPrefab_1.gameObject, parent).transform;
                            newPrefab_3.transform.localPosition = startPos - newPrefab_1.transform.right * (currValue + w1 * 0.5f);

                            AddHallTempList(HallAreaType.Wall, newPrefab_3.gameObject);
                            currValue += w1;


                        }
                        GameObject visableConnObj2 = GameObject.Instantiate(visableConnObj, parent);
                        // Closing fill, placed half the remainder past the last tile.
                        visableConnObj2.transform.localPosition = startPos - visableConnObj2.transform.right * currValue - newPrefab_1.transform.right * wallSubValue * 0.5f;

                        AddHallTempList(HallAreaType.Wall, visableConnObj2);
                    }
                }
                else
                {
                    // No whole pair fits. A single template-1 tile, centred between two
                    // half-remainder fills, is used if it fits; otherwise a single template-2
                    // tile; otherwise one stretched fill. Length 1.0 with w1 0.8 puts the tile
                    // centre at 0.5 with a 0.1 fill on each side.
                    if (w1 < length)
                    {
                        float wallSubValue = length - w1;
                        GameObject newPrefab_1 = ComputeLayoutProperty(Tpl1, parent, rot, height, isHall);
                        GameObject visableConnObj = ComputeLayoutProperty(filltemple, parent, rot, height, isHall);
                        float orgScaleX = visableConnObj.transform.localScale.x;
                        visableConnObj.transform.localScale = new Vector3(wallSubValue * 0.5f, visableConnObj.transform.localScale.y, visableConnObj.transform.localScale.z);
                        ChangeFillMaterialTexture(visableConnObj.transform, orgScaleX, wallSubValue * 0.5f);
                        visableConnObj.transform.localPosition = startPos - visableConnObj.transform.right * wallSubValue * 0.5f;

                        AddHallTempList(HallAreaType.Wall, visableConnObj);
                        float currValue = (wallSubValue + w1) * 0.5f;
                        newPrefab_1.transform.localPosition = startPos - newPrefab_1.transform.right * currValue;

                        AddHallTempList(HallAreaType.Wall, newPrefab_1);
                        currValue += w1 * 0.5f;

                        GameObject visableConnObj1 = GameObject.Instantiate(visableConnObj, parent);
                        visableConnObj1.transform.localPosition = startPos - visableConnObj1.transform.right * currValue - newPrefab_1.transform.right * wallSubValue * 0.5f;

                        AddHallTempList(HallAreaType.Wall, visableConnObj1);
                        if (isAddConern)
                        {
                            // Corner filler cloned from the opening fill, narrowed to 0.2 and
                            // placed at startPos.
                            GameObject visableConnObj2 = GameObject.Instantiate(visableConnObj, parent);
                            visableConnObj2.transform.localScale = new Vector3(0.2f, visableConnObj2.transform.localScale.y, visableConnObj2.transform.localScale.z);
                            visableConnObj2.transform.localPosition = startPos;
                            AddHallTempList(HallAreaType.WallFill, visableConnObj2);
                        }
                    }
                    else if (w2 < length)
                    {
                        // Template 2 alone, centred the same way, used when it fits but template 1
                        // does not.
                        float wallSubValue = length - w2;
                        GameObject newPrefab_2 = ComputeLayoutProperty(Tpl2, parent, rot, height, isHall);
                        GameObject visableConnObj = ComputeLayoutProperty(filltemple, parent, rot, height, isHall);
                        float orgScaleX = visableConnObj.transform.localScale.x;
                        visableConnObj.transform.localScale = new Vector3(wallSubValue * 0.5f, visableConnObj.transform.localScale.y, visableConnObj.transform.localScale.z);
                        ChangeFillMaterialTexture(visableConnObj.transform, orgScaleX, wallSubValue * 0.5f);
                        visableConnObj.transform.localPosition = startPos - visableConnObj.transform.right * wallSubValue * 0.5f;

                        AddHallTempList(HallAreaType.Wall, visableConnObj);
                        float currValue = (wallSubValue + w2) * 0.5f;
                        newPrefab_2.transform.localPosition = startPos - newPrefab_2.transform.right * currValue;

                        AddHallTempList(HallAreaType.Wall, newPrefab_2);
                        currValue += w2 * 0.5f;

                        GameObject visableConnObj1 = GameObject.Instantiate(visableConnObj, parent);
                        visableConnObj1.transform.localPosition = startPos - visableConnObj1.transform.right * currValue - newPrefab_2.transform.right * wallSubValue * 0.5f;

                        AddHallTempList(HallAreaType.Wall, visableConnObj1);

                        if (isAddConern)
                        {
                            GameObject visableConnObj2 = GameObject.Instantiate(visableConnObj, parent);
                            float orgScaleX2 = visableConnObj2.transform.localScale.x;
                            visableConnObj2.transform.localScale = new Vector3(0.2f, visableConnObj2.transform.localScale.y, visableConnObj2.transform.localScale.z);
                            ChangeFillMaterialTexture(visableConnObj2.transform, orgScaleX2, 0.2f);
                            visableConnObj2.transform.localPosition = startPos;
                            AddHallTempList(HallAreaType.WallFill, visableConnObj2);
                        }


                    }
                    else
                    {
                        // Neither tile fits, so one fill is stretched over the whole length.
                        GameObject visableConnObj2 = ComputeLayoutProperty(filltemple, parent, rot, height, isHall);
                        float orgScaleX2 = visableConnObj2.transform.localScale.x;
                        visableConnObj2.transform.localScale = new Vector3(length, visableConnObj2.transform.localScale.y, visableConnObj2.transform.localScale.z);
                        ChangeFillMaterialTexture(visableConnObj2.transform, orgScaleX2, length);
                        visableConnObj2.transform.localPosition = startPos - visableConnObj2.transform.right * length;

                        AddHallTempList(HallAreaType.Wall, visableConnObj2);
                        if (isAddConern)
                        {
                            GameObject visableConnObj1 = GameObject.Instantiate(visableConnObj2, parent);
                            float orgScaleX1 = visableConnObj1.transform.localScale.x;
                            visableConnObj1.transform.localScale = new Vector3(0.2f, visableConnObj1.transform.localScale.y, visableConnObj1.transform.localScale.z);
                            ChangeFillMaterialTexture(visableConnObj1.transform, orgScaleX1, 0.2f);
                            visableConnObj1.transform.localPosition = startPos;
                            AddHallTempList(HallAreaType.WallFill, visableConnObj1);
                        }
                    }
                }
            }
        }
    }
}
