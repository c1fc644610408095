using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using System;
using DG;

namespace AnimatSpace
{
    public class HallAreaAni
    {
        /// <summary>
        /// Records of the real scene objects, keyed by area type.
        /// </summary>
        Dictionary<HallAreaType, List<HallAniThing>> halldivGroups = new Dictionary<HallAreaType, List<HallAniThing>>();
        /// <summary>
        /// Generated animation cubes, keyed by the same area types.
        /// </summary>
        Dictionary<HallAreaType, List<HallAniThing>> aniThingGroups = new Dictionary<HallAreaType, List<HallAniThing>>();
        private FenvoVan.CRRegion m_cRRegion;
        public FenvoVan.CRRegion cRRegion { get { return m_cRRegion; } set { m_cRRegion = value; } }

        public void Clear()
        {
            halldivGroups.Clear();
            aniThingGroups.Clear();
        }
        /// <summary>
        /// Returns the stored list itself, so callers that change it change this instance. A
        /// missing type gets a new empty list that is not stored.
        /// </summary>
        public List<HallAniThing> GetHallTemplateList(HallAreaType type, bool isAniThing = true)
        {
            if (isAniThing)
            {
                if (aniThingGroups.ContainsKey(type))
                {

                    return aniThingGroups[type];
                }
                return new List<HallAniThing>();
            }
            if (halldivGroups.ContainsKey(type))
            {

                return halldivGroups[type];
            }
            return new List<HallAniThing>();
        }
        /// <summary>
        /// Merges the seven listed area types in a fixed order. A null source does nothing.
        /// </summary>
        public void CopyListData(HallAreaAni hallArea)
        {
            if (hallArea != null)
            {
                HallAreaType type = HallAreaType.WallPillar;
                CopyData(hallArea, type);
                type = HallAreaType.Pillar;
                CopyData(hallArea, type);
                type = HallAreaType.Wall;
                CopyData(hallArea, type);
                type = HallAreaType.WallFill;
                CopyData(hallArea, type);
                type = HallAreaType.Door;
                CopyData(hallArea, type);
                type = HallAreaType.Floor;
                CopyData(hallArea, type);
                type = HallAreaType.SkyBoard;
                CopyData(hallArea, type);
            }
        }
        /// <summary>
        /// Appends, so merging the same source twice duplicates its entries. A type missing from
        /// the source still gets a key here with an empty list.
        /// </summary>
        private void CopyData(HallAreaAni hallArea, HallAreaType typ)
        {
            List<HallAniThing> aniThings = hallArea.GetHallTemplateList(typ);
            List<HallAniThing> halldivs = hallArea.GetHallTemplateList(typ, false);
            if (halldivGroups.ContainsKey(typ))
            {
                halldivGroups[typ].AddRange(halldivs);
            }
            else
            {
                // The new list copies the element references, so later adds to the source list do
                // not show here, but the HallAniThing objects are shared.
                halldivGroups.Add(typ, new List<HallAniThing>(halldivs));
            }
            if (aniThingGroups.ContainsKey(typ))
            {
                aniThingGroups[typ].AddRange(aniThings);
            }
            else
            {
                aniThingGroups.Add(typ, new List<HallAniThing>(aniThings));
            }
        }
        
        /// <summary>
        /// 隐藏所有装修物
        /// </summary>
        public void HideAllThing()
        {
            // Deactivates both the generated cubes and the recorded real objects.
            foreach (HallAreaType keys in aniThingGroups.Keys)
            {
                for (int i = 0; i < aniThingGroups[keys].Count; i++)
                {
                    aniThingGroups[keys][i].baseObj.SetActive(false);
                }
            }
            foreach (HallAreaType keys in halldivGroups.Keys)
            {
                for (int i = 0; i < halldivGroups[keys].Count; i++)
                {
                    halldivGroups[keys][i].baseObj.SetActive(false);
                }
            }
        }
        /// <summary>
        /// 添加厅
        /// </summary>
        /// <param name="type">左地?右地? 左天花? 右天花?</param>
        /// <param name="length">沿纵向长度</param>
        /// <param name="width">沿横向长度</param>
        public void AddHallTempList(HallAreaType type,
                                    Transform parent,
                                    GameObject obj,
                                    float length = 0, float width = 0, int colNum = 0)
        {

            // A null object returns before any key is created.
            if (obj == null)
            {
                return;
            }

            // Both keys are created for every area type, so doors, sky boards and floors end up
            // with empty cube lists.
            if (!halldivGroups.ContainsKey(type))
            {
                halldivGroups.Add(type, new List<HallAniThing>());
            }
            if (!aniThingGroups.ContainsKey(type))
            {
                aniThingGroups.Add(type, new List<HallAniThing>());
            }

            switch (type)
            {
                case HallAreaType.Wall:
                    LayoutDecProperty wallProperty = obj.GetComponent<LayoutDecProperty>();
                    if (wallProperty)
                    {
                        HallAniThing hallAniData = new HallAniThing();
                        Vector3 tempScale = wallProperty.transform.localScale;
                        // An x scale within 0.01 of 1 means the wall is unscaled: width comes from
                        // the property and the cube stays centered on x. A scale.x of 3.5 gives
                        // width 3.5 and a cube pivoted at its left edge.
                        bool xCenter = Mathf.Abs(tempScale.x - 1) < 0.01f;
                        hallAniData.width = xCenter ? wallProperty.Width : tempScale.x;
                        hallAniData.height = wallProperty.Height;
                        hallAniData.pos = wallProperty.transform.localPosition;
                        hallAniData.baseObj = obj;
                        hallAniData.areaType = type;
                        halldivGroups[type].Add(hallAniData);
                        HallAniThing aniThing = new HallAniThing();
                        GameObject item = CreatAniThing("Wall", xCenter);
                        item.transform.SetParent(parent);
                        item.gameObject.SetActive(false);
                        aniThing.width = hallAniData.width;
                        aniThing.height = hallAniData.height;
                        // Width and height go on the holder, whose z scale is kept. The 0.2 depth
                        // of the child cube sets the thickness.
                        item.transform.localScale = new Vector3(aniThing.width, aniThing.height, item.transform.localScale.z);
                        item.transform.localRotation = wallProperty.transform.localRotation;
                        // Placed at the real object's local position and rotation, under the given
                        // parent.
                        item.transform.localPosition = hallAniData.pos;
                        aniThing.pos = item.transform.localPosition;
                        aniThing.baseObj = item;
                        aniThing.hallAni = HallAniType.Scale_DU;
                        aniThingGroups[type].Add(aniThing);
                        hallAniData.relatObj = item;
                    }
                    break;
                case HallAreaType.WallPillar:
                case HallAreaType.Pillar:
                    LayoutDecProperty pillarProperty = obj.GetComponent<LayoutDecProperty>();
                    if (pillarProperty)
                    {
                        HallAniThing hallAniData1 = new HallAniThing();
                        // Pillar width is taken from the x scale, never from the property as for
                        // walls.
                        hallAniData1.width = pillarProperty.transform.localScale.x;
                        hallAniData1.height = pillarProperty.Height;
                        hallAniData1.pos = pillarProperty.transform.localPosition;
                        hallAniData1.baseObj = obj;
                        hallAniData1.areaType = type;
                        halldivGroups[type].Add(hallAniData1);
                        HallAniThing aniThing = new HallAniThing();
                        if (type == HallAreaType.WallPillar)
                        {
                            GameObject item = CreatAniThing("WallPillar", true);
                            item.transform.SetParent(parent);
                            item.gameObject.SetActive(false);
                            aniThing.width = hallAniData1.width;
                            aniThing.height = hallAniData1.height;
                            item.transform.localScale = new Vector3(aniThing.width, aniThing.height, item.transform.localScale.z);
                            item.transform.localRotation = pillarProperty.transform.localRotation;
                            item.transform.localPosition = hallAniData1.pos;
                            aniThing.pos = item.transform.localPosition;
                            aniThing.baseObj = item;
                            aniThing.hallAni = HallAniType.Scale_DU;
                            hallAniData1.relatObj = item;
                            
                        }
                        else
                        {//柱子特殊
                            // A centered unit cube. Its z scale is set to the width on the next
                            // lines, which gives a square footprint that rises from y 0.
                            GameObject item = CreatAniThing("Pillar", true, true, true);//立方体中心埋进去显示
                            item.transform.SetParent(parent);
                            item.gameObject.SetActive(false);
                            aniThing.width = hallAniData1.width;
                            aniThing.height = hallAniData1.height;
                            item.transform.localScale = new Vector3(aniThing.width, aniThing.height, hallAniData1.width);
                            item.transform.localRotation = pillarProperty.transform.localRotation;
                            item.transform.localPosition = hallAniData1.pos;
                            aniThing.pos = item.transform.localPosition;
                            aniThing.baseObj = item;
                            aniThing.hallAni = HallAniType.Scale_DU;
                            hallAniData1.relatObj = item;
                            
                        }
                        // A single add covers both pillar branches.
                        aniThingGroups[type].Add(aniThing);
                    }
                    break;
                case HallAreaType.WallFill:
                    LayoutDecProperty wallFillProperty = obj.GetComponent<LayoutDecProperty>();
                    if (wallFillProperty)
                    {
                        HallAniThing hallAniData3 = new HallAniThing();
                        hallAniData3.width = wallFillProperty.transform.localScale.x;
                        hallAniData3.height = wallFillProperty.Height;
                        hallAniData3.pos = wallFillProperty.transform.localPosition;
                        hallAniData3.baseObj = obj;
                        hallAniData3.areaType = type;
                        halldivGroups[type].Add(hallAniData3);

                        HallAniThing aniThing1 = new HallAniThing();
                        GameObject item = CreatAniThing("WallFill", false);
                        item.transform.SetParent(parent);
                        item.gameObject.SetActive(false);
                        aniThing1.width = hallAniData3.width;
                        aniThing1.height = hallAniData3.height;
                        item.transform.localScale = new Vector3(aniThing1.width, aniThing1.height, item.transform.localScale.z);
                        item.transform.localRotation = wallFillProperty.transform.localRotation;
                        item.transform.localPosition = hallAniData3.pos;
                        aniThing1.pos = item.transform.localPosition;
                        aniThing1.baseObj = item;
                        // Fills are tagged Fade, while walls and pillars use Scale_DU.
                        aniThing1.hallAni = HallAniType.Fade;
                        aniThingGroups[type].Add(aniThing1);
                        hallAniData3.relatObj = item;
                    }
                    break;
                case HallAreaType.Door:
                    MultiDoorProperty doorProperty = obj.GetComponent<MultiDoorProperty>();
                    if (doorProperty)
                    {
                        HallAniThing hallAniData4 = new HallAniThing();
                        hallAniData4.baseObj = obj;
                        hallAniData4.height = doorProperty.Height;
                        hallAniData4.pos = doorProperty.transform.localPosition;
                        hallAniData4.areaType = type;
                        // The width depends on the door type, and any other type leaves it 0. For
                        // example, MultiDoor with singleWidth 1.2 and doorNum 3 gives 3.6.
                        switch (doorProperty.doorType)
                        {
                            case MultiDoorProperty.DoorType.SingleDoor:
                                hallAniData4.width = doorProperty.singleWidth;
                                break;
                            case MultiDoorProperty.DoorType.DualDoor:
                                hallAniData4.width = doorProperty.twoDoorWidth;
                                break;
                            case MultiDoorProperty.DoorType.MultiDoor:
                                hallAniData4.width = doorProperty.singleWidth * doorProperty.doorNum;
                                break;
                            default:
                                break;
                        }
                        // Doors get a record only, with no cube.
                        halldivGroups[type].Add(hallAniData4);
                    }
                    break;
                case HallAreaType.SkyBoard:
                    MultiSkyProperty skyProperty = obj.GetComponent<MultiSkyProperty>();
                    if (skyProperty)
                    {
                        HallAniThing hallAniData6 = new HallAniThing();
                        hallAniData6.baseObj = obj;
                        // Both sizes are padded by 0.3. Length is stored as width and Width as
                        // height.
                        hallAniData6.width = skyProperty.Length + 0.3f;
                        hallAniData6.height = skyProperty.Width + 0.3f;
                        hallAniData6.pos = skyProperty.transform.localPosition;
                        hallAniData6.areaType = type;
                        for (int j = 0; j < obj.transform.childCount; j++)
                        {//创建天花灯管
                            Transform go = obj.transform.GetChild(j);
                            // Unity adds "(Clone)" to instantiated objects, so only spawned
                            // children are collected.
                            bool isClone = go.name.EndsWith("(Clone)");
                            if (isClone)
                            {
                                hallAniData6.objlist.Add(go.gameObject);
                            }
                        }
                        halldivGroups[type].Add(hallAniData6);
                    }
                    break;
                // Floors need no property component. They take the given length, width and colNum
                // and collect every child.
                case HallAreaType.Floor:
                    HallAniThing subAniData = new HallAniThing();
                    subAniData.baseObj = obj;
                    subAniData.width = length;
                    subAniData.height = width;
                    subAniData.pos = obj.transform.localPosition;
                    subAniData.colNum = colNum;
                    subAniData.areaType = HallAreaType.Floor;
                    for (int j = 0; j < obj.transform.childCount; j++)
                    {//创建地板管
                        Transform go = obj.transform.GetChild(j);
                        subAniData.objlist.Add(go.gameObject);
                    }
                    halldivGroups[type].Add(subAniData);
                    break;
                default:
                    // The error is logged after both empty lists were already added for this type.
                    Debug.LogError("HallElementType is not exist");
                    break;
            }
        }
        
        //天花左右2个面长宽高
        private List<GameObject> AreaDiveAniList(HallAniThing tempItem, Transform parent, bool isLeft, bool isSky = true)
        {
            List<GameObject> skyDouList = new List<GameObject>();
            float y = -0.1f;
            Vector3 temppos = new Vector3(0, 0, 0);
            float dwidth = tempItem.width + 0.3f;
            float dheight = tempItem.height + 0.3f;

            float blockWidth = dwidth;
            float partWidth = 2;
            // Sky strips are 0.1 thick above the holder's origin, and others are 0.1 thick below
            // it.
            if (isSky)
            {
                y = -y;

            }
            // The right side puts the origin at the far edge and negates x scale. The strip then
            // spans back toward 0, mirrored.
            if (!isLeft)
            {
                temppos = new Vector3(blockWidth, 0, 0);//中心位置-对称另一侧

                blockWidth = -blockWidth;
            }
            int bolckNum = (int)(dheight / partWidth);
            float num = dheight - bolckNum * partWidth;
            for (int i = 0; i < bolckNum; i++)
            {//重复铺设

                GameObject itemGo = new GameObject("skyItem");
                itemGo.transform.SetParent(parent);
                GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
                cube.GetComponent<BoxCollider>().enabled = false;
                Material mat = new Material(Shader.Find("Standard"));
                // Tiles the texture once per unit of padded width.
                mat.SetTextureScale("_MainTex", new Vector2(dwidth, 1));
                Texture2D goTex = Resources.Load<Texture2D>("Textures/tex001_d");
                mat.mainTexture = goTex;
                cube.GetComponent<MeshRenderer>().material = mat;
                cube.transform.SetParent(itemGo.transform);
                cube.transform.localScale = new Vector3(1, y, 1);
                // The unit cube sits in x 0..1 and z -1..0, so the holder's scale stretches it to
                // blockWidth by partWidth from its origin.
                cube.transform.localPosition = new Vector3(0.5f, y * 0.5f, -0.5f);
                itemGo.transform.localPosition = temppos;
                itemGo.transform.localScale = new Vector3(blockWidth, 1, partWidth);
                skyDouList.Add(itemGo);
                temppos = temppos + new Vector3(0, 0, -partWidth);//每层高度
            }
            GameObject itemGo1 = new GameObject("skyItem_1");
            itemGo1.transform.SetParent(parent);
            GameObject cube1 = GameObject.CreatePrimitive(PrimitiveType.Cube);
            cube1.GetComponent<BoxCollider>().enabled = false;
            Material mat1 = new Material(Shader.Find("Standard"));
            Texture2D goTex1 = Resources.Load<Texture2D>("Textures/tex001_d");
            mat1.mainTexture = goTex1;
            mat1.SetTextureScale("_MainTex", new Vector2(dwidth, 1));
            cube1.GetComponent<MeshRenderer>().material = mat1;
            cube1.transform.SetParent(itemGo1.transform);
            cube1.transform.localScale = new Vector3(1, y, 1);
            cube1.transform.localPosition = new Vector3(0.5f, y * 0.5f, -0.5f);
            itemGo1.transform.localPosition = temppos;
            itemGo1.transform.localScale = new Vector3(blockWidth, 1, num);//不满足的部分.可能0~分割
            skyDouList.Add(itemGo1);
            return skyDouList;
        }

        //创建动画物体
        private GameObject CreatAniThing(string name,bool xCenter,bool zCenter=false,bool isPillar=false)
        {
            // The empty holder is what callers scale and position. The cube child gives it its
            // pivot.
            GameObject itemGo = new GameObject(name);
            GameObject item = GameObject.CreatePrimitive(PrimitiveType.Cube);
            item.transform.SetParent(itemGo.transform);
            // Raises the cube by half a unit, so the holder's origin is its base and y scale grows
            // it upward.
            item.transform.localPosition = new Vector3(0, 0.5f, 0);
            Material mat = new Material(Shader.Find("Standard"));
            Texture2D goTex1 = Resources.Load<Texture2D>("Textures/tex001_d");
            mat.mainTexture = goTex1;
            item.GetComponent<MeshRenderer>().material = mat;
            if (!isPillar)
            {
                item.transform.localScale = new Vector3(1, 1, 0.2f);
            }
            else
            {
                item.transform.localScale = Vector3.one;
            }
            if (!xCenter)
            {
                // A non-centered cube spans x 0..1, so width grows from one edge.
                item.transform.localPosition = new Vector3(0.5f, 0.5f, 0);
            }
            if (!zCenter)
            {
                // Moves the thickness to z 0..0.2 behind the pivot and keeps the x chosen above.
                item.transform.localPosition = new Vector3(item.transform.localPosition.x, 0.5f, 0.1f);
            }
            return itemGo;
        }
    }

    /// <summary>
    /// 动画需要的物体：益于动画的物体
    /// </summary>
    public class HallAniThing
    {
        public HallAreaType areaType;
        public HallAniType hallAni;
        public float width;
        public float height;
        public int colNum;
        public Vector3 pos;
        /// <summary>
        /// The real scene object for records, or the holder for generated cubes.
        /// </summary>
        public GameObject baseObj;//***目前是主要
        public GameObject relatObj;//***目前是相关联的动画物体
        /// <summary>
        /// Created up front so that sky and floor children can be added without a null check.
        /// </summary>
        public List<GameObject> objlist = new List<GameObject>();
        public HallAniThing()
        {
            // Only generated cubes get an animation type. Records stay None.
            hallAni = HallAniType.None;
        }
    }
    public abstract class BaseAnimate: MonoBehaviour
    {
        /// <summary>
        /// Filled by subclasses in AddTweener, then read by ManageAnimate for the same key.
        /// </summary>
        public Dictionary<AnimateClass, Tweener> m_animatList = new Dictionary<AnimateClass, Tweener>();
        public virtual void AddTweener(AnimateClass excuteType)
        {
            
        }
        public Dictionary<AnimateClass, Tweener> GetTweener()
        {
            return m_animatList;
        }
        public void Clear()
        {
            // Only forgets the references and does not kill the tweens.
            m_animatList.Clear();
        }
    }
}
