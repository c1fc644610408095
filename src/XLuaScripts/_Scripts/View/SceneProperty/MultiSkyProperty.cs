/*
 * Builds a ceiling layout as clones under this component's transform. It covers a Length by Width
 * rectangle that runs along local x and toward negative z from the component's localPosition.
 * Copies of a main tile fill the middle, smaller secondary tiles fill the margins, optional
 * decorative strips run between tiles, and stretched filler pieces close any gaps.
 * CreateSkyTemplate calls CalculateSkyBoard, which first deletes every direct child whose name
 * ends in "(Clone)", then places the main tiles according to SortTyle and passes the leftover
 * margins to AllEdgeCreate; that method splits the frame into up to eight rectangles, each built
 * by CreateEdgeTemplate. SplicingStyleTemplate assembles single strips, ChangeFillMaterialTexture
 * rescales filler tiling, and CreateEdgeSpace adds an outer border. The templates are switched on
 * while they are cloned and off again afterwards, and every top-level generated object gets a name
 * ending in "(Clone)" so the next run removes it.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Core.Enums;
using DG.Tweening.Core.Easing;
using DG.Tweening.Plugins.Core.PathCore;
using UnityEngine.Assertions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// All sizes set in the inspector are used as given for spacing and centring, not measured from
/// meshes, so MainLength, MainWidth and the CeilList sizes must match the real footprints of their
/// objects or the pieces will overlap or leave gaps.
/// </summary>
[AddComponentMenu("Effects/MultiSkyProperty")]
public class MultiSkyProperty : MonoBehaviour
{
    //天花板种类
    public enum CeilingSortTyle
    {
        /// <summary>
        /// One main tile centred in the rectangle; the margins around it are filled by the edge
        /// pieces.
        /// </summary>
        Only,
        /// <summary>
        /// A grid of main tiles in both directions, with decorative strips between rows and columns
        /// when both style templates are set.
        /// </summary>
        SquareTiling,
        /// <summary>
        /// A single row of main tiles along x, centred across the width, with strips only between
        /// neighbouring tiles.
        /// </summary>
        TwoTiling,
    }

    /// <summary>
    /// Selects which branch of CalculateSkyBoard lays out the main tiles.
    /// </summary>
    [Header("主天花板摆放方式")]
    public CeilingSortTyle SortTyle = CeilingSortTyle.SquareTiling;

    /// <summary>
    /// Overall size of the area along local x; together with Width it defines the rectangle that
    /// every branch divides into main tiles and margins.
    /// </summary>
    public float Length;
    /// <summary>
    /// Overall size along local z; the layout grows from the component's position toward negative
    /// z, so a larger Width extends the ceiling further in -z.
    /// </summary>
    public float Width;

    [Header("主天花板")]
    public GameObject MainCeilingObj;
    /// <summary>
    /// Footprint of MainCeilingObj along x as used for tile counts, spacing and centring.
    /// </summary>
    public float MainLength;
    /// <summary>
    /// Footprint of the main tile along z, used the same way as MainLength.
    /// </summary>
    public float MainWidth;

    [Header("天花板装饰填充, 可以不存在")]
    public GameObject StyleFillObj;
    [Header("该对象必须和上面对象同时存在")]
    public GameObject StyleEndFillObj;
    /// <summary>
    /// StyleFillWidth is the strip width. The code subtracts space_off from it, so a value of 0.504
    /// gives a spacing of 0.5 between tiles while adjacent pieces overlap by that small amount.
    /// </summary>
    [Header("装饰填充的固定宽度")]
    public float StyleFillWidth;

    /// <summary>
    /// FillObj is sized by setting its localScale x and z to the exact size of each gap, so the
    /// code treats a scale of one as one unit of size. Its x and z scale must be nonzero because
    /// ChangeFillMaterialTexture divides by them.
    /// </summary>
    [Header("天花板缩放填充")]
    public GameObject FillObj;

    /// <summary>
    /// CreateEdgeTemplate tries the CeilList entries in order and keeps the first one in which at
    /// least one tile fits in both directions. If none fits, the last entry's values remain and no
    /// secondary tile is placed.
    /// </summary>
    [Header("数组序列尺寸大到小，必须关联对象")]
    [Header("副天花板, 长宽分别是俯视的X轴和Z轴")]
    [SerializeField]
    public List<SecondaryCeil> CeilList = new List<SecondaryCeil>();

    //重叠处理
    float space_off = 0.004f;

	// Use this for initialization
	void Start ()
    {
        
	}

    // Update is called once per frame
    void Update () {
		
	}

    /// <summary>
    /// Public entry point that regenerates the whole layout for this component. edgeSpace is the
    /// width of the border that CreateEdgeSpace adds outside Length by Width; at 0.001 or less the
    /// left and right border strips are skipped.
    /// </summary>
    public void CreateSkyTemplate(float edgeSpace = 0.2f)
    {
        CalculateSkyBoard(this, edgeSpace);
    }

    //列表都存在内容
    bool IsFullCeilList(List<SecondaryCeil> ceils)
    {
        // Returns true only when the list has at least one entry and every entry has a CeilingObj.
        // CreateEdgeTemplate reads CeilList[0] and instantiates the chosen entry's object without
        // further checks, so this guard must pass before any edge is built.
        if (ceils == null || ceils.Count < 1)
        {
            return false;
        }
        for (int i = 0;i < ceils.Count;i++)
        {
            if (ceils[i].CeilingObj == null)
            {
                return false;
            }
        }
        return true;
    }

    //============== 固定计算过程 ===========================
    //填充材质UV调整
    void ChangeFillMaterialTexture(Transform trans, Vector2 orgSacle, Vector2 scale_xz)
    {
        // Keeps a filler's detail texture density constant after it has been resized. For every
        // material on every MeshRenderer under trans that has the Use_Detail keyword on, the x and
        // y of _Tiling are divided by the scale the piece had before (orgSacle, taken from
        // localScale x and z) and multiplied by the new size. For example, tiling 4 at an original
        // scale of 2 means 2 per unit, so a new size of 0.3 gives tiling 0.6. The z and w
        // components are kept, and materials without the keyword are left untouched.
        MeshRenderer[] rendererArr = trans.GetComponentsInChildren<MeshRenderer>();
        for (int i = 0; i < rendererArr.Length; i++)
        {
            for (int j = 0; j < rendererArr[i].materials.Length; j++)
            {
                Material mat = rendererArr[i].materials[j];
                if (mat.IsKeywordEnabled("Use_Detail"))
                {
                    Vector4 tiling = mat.GetVector("_Tiling");
                    Vector2 texScale = new Vector2(tiling.x / orgSacle.x, tiling.y / orgSacle.y);
                    mat.SetVector("_Tiling", new Vector4(texScale.x * scale_xz.x, texScale.y * scale_xz.y, tiling.z, tiling.w));
                }
            }
        }
    }

    /// <summary>
    /// Regenerates the layout in three steps: it clears the previous clones, checks that the main
    /// tile, a full CeilList and FillObj exist, and then runs the SortTyle branch with the
    /// templates switched on. If the check fails, only a warning is logged, but the old clones are
    /// already gone. A null multiSky only logs a warning.
    /// </summary>
    void CalculateSkyBoard(MultiSkyProperty multiSky, float edgeSpace = 0.2f)
    {
        if (multiSky != null)
        {
            // Clearing first makes repeated calls replace the previous result instead of stacking
            // on it; it runs even when the checks below fail.
            ClearCloneObj(multiSky.transform);
            //前置条件检查
            if (multiSky.MainCeilingObj != null && IsFullCeilList(multiSky.CeilList) && multiSky.FillObj != null)
            {
                // Templates are activated so their clones come out active; they are switched off
                // again after the switch.
                multiSky.MainCeilingObj.SetActive(true);
                for (int i = 0; i < multiSky.CeilList.Count; i++)
                {
                    multiSky.CeilList[i].CeilingObj.SetActive(true);
                }
                multiSky.FillObj.SetActive(true);

                GameObject mainCeilObj = multiSky.MainCeilingObj;
                float mainLength = multiSky.MainLength;
                float mainWidth = multiSky.MainWidth;

                switch (multiSky.SortTyle)
                {
                    case CeilingSortTyle.SquareTiling:
                        // Styled grid: each tile slot is the main tile plus one strip width
                        // (extraSpace), and strips are placed only between tiles, never on the
                        // outer side.
                        if (multiSky.StyleFillObj != null && multiSky.StyleEndFillObj != null)
                        {
                            multiSky.StyleFillObj.SetActive(true);
                            multiSky.StyleEndFillObj.SetActive(true);

                            float toat_length = multiSky.Length;
                            float total_width = multiSky.Width;

                            float extraSpace = multiSky.StyleFillWidth - space_off;
                            float oneLength = mainLength + extraSpace;
                            float oneWidth = mainWidth + extraSpace;

                            // Example: Length 10, MainLength 2 and StyleFillWidth 0.504 give
                            // extraSpace 0.5 and a slot of 2.5, so tileX is 4. Four tiles and
                            // three strips take 9.5, and mod_x is (10 - 10 + 0.5) / 2 = 0.25 on
                            // each side. The extra extraSpace is added back because the last tile
                            // has no trailing strip.
                            int tileX = (int)(toat_length / oneLength);
                            int tileY = (int)(total_width / oneWidth);
                            float mod_x = (toat_length - tileX * oneLength + extraSpace) * 0.5f;
                            float mod_y = (total_width - tileY * oneWidth + extraSpace) * 0.5f;
                            bool x_valid = true;
                            bool y_valid = true;
                            // When the rectangle is not larger than one slot in either direction
                            // (<= here), no main tile is placed and both margins become half
                            // sizes, so AllEdgeCreate covers the whole area with its four corner
                            // pieces alone.
                            if (toat_length <= oneLength)
                            {
                                mod_x = toat_length * 0.5f;
                                mod_y = total_width * 0.5f;
                                x_valid = false;
                            }
                            if (total_width <= oneWidth)
                            {
                                mod_x = toat_length * 0.5f;
                                mod_y = total_width * 0.5f;
                                y_valid = false;
                            }
                            if (x_valid && y_valid)
                            {
                                // Tiles are placed by their centre. The first one sits mainLength
                                // / 2 + mod_x to the right of the component's position and
                                // mainWidth / 2 + mod_y below it in -z. Each step moves by one
                                // slot.
                                Vector3 pos = multiSky.transform.localPosition;
                                pos.z -= mainWidth * 0.5f + mod_y;
                                for (int i = 0; i < tileY; i++)
                                {
                                    // x is reset to the first column at the start of every row.
                                    pos.x = multiSky.transform.localPosition.x + mainLength * 0.5f + mod_x;
                                    for (int j = 0; j < tileX; j++)
                                    {
                                        GameObject objClone = GameObject.Instantiate(mainCeilObj);
                                        objClone.transform.SetParent(multiSky.transform);
                                        objClone.transform.localPosition = pos;
                                        //纵填充
                                        if (i < tileY - 1)
                                        {
                                            // Every row except the last gets a horizontal strip
                                            // under each tile, as long as the tile and centred in
                                            // the gap. SplicingStyleTemplate returns null when
                                            // mainLength is shorter than the strip width, and then
                                            // no strip is placed.
                                            Transform hor = SplicingStyleTemplate(multiSky.StyleFillObj, multiSky.StyleEndFillObj, multiSky.FillObj, mainLength, extraSpace);
                                            if (hor)
                                            {
                                                hor.transform.SetParent(multiSky.transform, false);
                                                hor.transform.localPosition = pos + new Vector3(0, 0, -(mainWidth + extraSpace) * 0.5f);
                                            }
                                            // The cap where a row gap crosses a column gap is
                                            // skipped on the last column so that none lands
                                            // outside the grid.
                                            if (j < tileX - 1)
                                            {
                                                GameObject endObj = GameObject.Instantiate(multiSky.StyleEndFillObj);
                                                endObj.transform.SetParent(multiSky.transform);
                                                endObj.transform.localPosition = pos + new Vector3((mainLength + extraSpace) * 0.5f, 0, -(mainWidth + extraSpace) * 0.5f);
                                            }
                                        }
                                        //横填充
                                        if (j < tileX - 1)
                                        {
                                            // Every column except the last gets a strip of the
                                            // tile's width to its right, rotated 90 degrees about
                                            // y so its local x runs along z.
                                            Transform vec = SplicingStyleTemplate(multiSky.StyleFillObj, multiSky.StyleEndFillObj, multiSky.FillObj, mainWidth, extraSpace);
                                            if (vec)
                                            {
                                                vec.transform.SetParent(multiSky.transform, false);
                                                vec.transform.localRotation = Quaternion.Euler(0, 90, 0);
                                                vec.transform.localPosition = pos + new Vector3((mainLength + extraSpace) * 0.5f, 0, 0);

                                            }
                                        }
                                        pos.x += oneLength;
                                    }
                                    pos.z -= oneWidth;
                                }
                            }
                            // The margins are built with isStyle false even in this styled branch,
                            // so secondary tiles there are packed without strips. Striped fill can
                            // still appear in margin pieces too small for any secondary tile,
                            // because both style templates are set.
                            AllEdgeCreate(mod_x, mod_y, multiSky, false);

                            // The final cleanup after the switch does not touch the style
                            // templates, so they are switched off here.
                            multiSky.StyleFillObj.SetActive(false);
                            multiSky.StyleEndFillObj.SetActive(false);
                        }
                        else
                        {
                            // Plain grid: tiles touch edge to edge and the leftover is split
                            // evenly. For example, Length 7 with MainLength 2 gives three tiles
                            // and mod_x 0.5.
                            float toat_length_s = multiSky.Length;
                            float total_width_s = multiSky.Width;

                            float oneLength_s = mainLength;
                            float oneWidth_s = mainWidth;

                            int tileX_s = (int)(toat_length_s / oneLength_s);
                            int tileY_s = (int)(total_width_s / oneWidth_s);
                            float mod_x = (toat_length_s - tileX_s * oneLength_s) * 0.5f;
                            float mod_y = (total_width_s - tileY_s * oneWidth_s) * 0.5f;
                            bool x_valid = true;
                            bool y_valid = true;
                            // This uses < instead of <=, so an exact fit of one tile still places
                            // it with a margin of zero.
                            if (toat_length_s < oneLength_s)
                            {
                                mod_x = toat_length_s * 0.5f;
                                mod_y = total_width_s * 0.5f;
                                x_valid = false;
                            }
                            if (total_width_s < oneWidth_s)
                            {
                                mod_x = toat_length_s * 0.5f;
                                mod_y = total_width_s * 0.5f;
                                y_valid = false;
                            }
                            if (x_valid && y_valid)
                            {
                                Vector3 pos = multiSky.transform.localPosition;
                                pos.z -= mainWidth * 0.5f + mod_y;
                                for (int i = 0; i < tileY_s; i++)
                                {
                                    pos.x = multiSky.transform.localPosition.x + mainLength * 0.5f + mod_x;
                                    for (int j = 0; j < tileX_s; j++)
                                    {
                                        GameObject objClone = GameObject.Instantiate(mainCeilObj);
                                        objClone.transform.SetParent(multiSky.transform);
                                        objClone.transform.localPosition = pos;
                                        pos.x += oneLength_s;
                                    }
                                    pos.z -= oneWidth_s;
                                }
                            }
                            // Without style templates, CreateEdgeTemplate places neither strips
                            // nor striped fill, only secondary tiles and filler.
                            AllEdgeCreate(mod_x, mod_y, multiSky, false);
                        }
                        //边缘空隙补齐
                        CreateEdgeSpace(edgeSpace, multiSky);
                        break;
                    case CeilingSortTyle.TwoTiling:
                        // Single row: only x is tiled, and the row is centred across Width with
                        // mod_y = (Width - MainWidth) / 2 above and below it.
                        if (multiSky.StyleFillObj != null && multiSky.StyleEndFillObj != null)
                        {
                            multiSky.StyleFillObj.SetActive(true);
                            multiSky.StyleEndFillObj.SetActive(true);

                            float toat_length_t = multiSky.Length;
                            float total_width_t = multiSky.Width;

                            float extraSpace = multiSky.StyleFillWidth - space_off;
                            float oneLength_t = mainLength + extraSpace;

                            // tileX_t is 0 when Length is shorter than one slot. Only the width is
                            // checked below, so in that case the loop places no tile.
                            int tileX_t = (int)(toat_length_t / oneLength_t);

                            float mod_x = (toat_length_t - tileX_t * oneLength_t + extraSpace) * 0.5f;
                            float mod_y = (total_width_t - mainWidth) * 0.5f;
                            bool y_valid = true;
                            // A main tile wider than the area leaves no row, and the whole
                            // rectangle is handed to AllEdgeCreate as four half-size corners.
                            if (mod_y < 0)
                            {
                                mod_x = toat_length_t * 0.5f;
                                mod_y = total_width_t * 0.5f;
                                y_valid = false;
                            }
                            if (y_valid)
                            {
                                Vector3 pos = multiSky.transform.localPosition;
                                pos.x = multiSky.transform.localPosition.x + mainLength * 0.5f + mod_x;
                                // The row's centre in z is the middle of Width; x starts half a
                                // tile plus the margin from the left.
                                pos.z -= total_width_t * 0.5f;
                                for (int i = 0; i < tileX_t; i++)
                                {
                                    GameObject objClone = GameObject.Instantiate(mainCeilObj);
                                    objClone.transform.SetParent(multiSky.transform);
                                    objClone.transform.localPosition = pos;
                                    // Strips go only between tiles; they are rotated to run along
                                    // z and are as long as the tile is wide.
                                    if (i < tileX_t - 1)
                                    {
                                        Transform vec = SplicingStyleTemplate(multiSky.StyleFillObj, multiSky.StyleEndFillObj, multiSky.FillObj, mainWidth, extraSpace);
                                        if (vec)
                                        {
                                            vec.transform.SetParent(multiSky.transform, false);
                                            vec.transform.localRotation = Quaternion.Euler(0, 90, 0);
                                            vec.transform.localPosition = pos + new Vector3((mainLength + extraSpace) * 0.5f, 0, 0);
                                        }
                                    }
                                    pos.x += oneLength_t;
                                }
                            }
                            // Unlike the SquareTiling branch, the margins here are built with
                            // isStyle true, so the secondary tiles in them are also spaced by
                            // strips.
                            AllEdgeCreate(mod_x, mod_y, multiSky, true);

                            multiSky.StyleFillObj.SetActive(false);
                            multiSky.StyleEndFillObj.SetActive(false);
                        }
                        else
                        {
                            // Unstyled single row with touching tiles. For example, Length 9 and
                            // MainLength 2 give four tiles and mod_x 0.5.
                            float toat_length_t = multiSky.Length;
                            float total_width_t = multiSky.Width;

                            float oneLength_t = mainLength;

                            int tileX_t = (int)(toat_length_t / oneLength_t);

                            float mod_x = (toat_length_t - tileX_t * oneLength_t) * 0.5f;
                            float mod_y = (total_width_t - mainWidth) * 0.5f;
                            bool y_valid = true;
                            if (mod_y < 0)
                            {
                                mod_x = toat_length_t * 0.5f;
                                mod_y = total_width_t * 0.5f;
                                y_valid = false;
                            }
                            if (y_valid)
                            {
                                Vector3 pos = multiSky.transform.localPosition;
                                pos.x = multiSky.transform.localPosition.x + mainLength * 0.5f + mod_x;
                                pos.z -= total_width_t * 0.5f;
                                for (int i = 0; i < tileX_t; i++)
                                {
                                    GameObject objClone = GameObject.Instantiate(mainCeilObj);
                                    objClone.transform.SetParent(multiSky.transform);
                                    objClone.transform.localPosition = pos;
                                    pos.x += oneLength_t;
                                }
                            }
                            AllEdgeCreate(mod_x, mod_y, multiSky, false);
                        }
                        //边缘空隙补齐
                        CreateEdgeSpace(edgeSpace, multiSky);
                        break;

                    // One main tile centred in the rectangle, with margins (Length - MainLength) /
                    // 2 and (Width - MainWidth) / 2. For example, a 5 by 4 area with a 3 by 3 tile
                    // gives margins of 1 and 0.5.
                    case CeilingSortTyle.Only:
                        {
                            float total_length = multiSky.Length;
                            float total_width = multiSky.Width;

                            float oneLength = mainLength;
                            float oneWidth = mainWidth;

                            float mod_x_o = (total_length - oneLength) * 0.5f;
                            float mod_y_o = (total_width - oneWidth) * 0.5f;
                            bool x_valid = true;
                            bool y_valid = true;
                            // If the tile is larger than the area in either direction, no tile is
                            // placed and the margins become half sizes, so the corner pieces cover
                            // everything.
                            if (mod_x_o < 0)
                            {
                                mod_x_o = total_length * 0.5f;
                                mod_y_o = total_width * 0.5f;
                                x_valid = false;
                            }
                            if (mod_y_o < 0)
                            {
                                mod_x_o = total_length * 0.5f;
                                mod_y_o = total_width * 0.5f;
                                y_valid = false;
                            }
                            if (x_valid && y_valid)
                            {
                                Vector3 pos = multiSky.transform.localPosition;
                                pos.z -= total_width * 0.5f;
                                pos.x += total_length * 0.5f;
                                GameObject objClone = GameObject.Instantiate(mainCeilObj);
                                objClone.transform.SetParent(multiSky.transform);
                                objClone.transform.localPosition = pos;
                            }
                            //侧面的纵向填充
                            if (multiSky.StyleFillObj != null)
                            {
                                // In this mode StyleFillObj alone turns on strip spacing for the
                                // secondary tiles, but the strips themselves still need
                                // StyleEndFillObj too.
                                AllEdgeCreate(mod_x_o, mod_y_o, multiSky, true);
                            }
                            else
                            {
                                AllEdgeCreate(mod_x_o, mod_y_o, multiSky, false);
                            }
                            CreateEdgeSpace(edgeSpace, multiSky);
                            break;
                        }
                }
                // Templates are hidden again so only the generated clones stay visible; the clones
                // keep the active state they had when they were instantiated.
                multiSky.MainCeilingObj.SetActive(false);
                for (int i = 0; i < multiSky.CeilList.Count; i++)
                {
                    multiSky.CeilList[i].CeilingObj.SetActive(false);
                }
                multiSky.FillObj.SetActive(false);
            }
            else
            {
                // Reached when MainCeilingObj or FillObj is missing, or CeilList is empty or has
                // an entry without an object.
                Debug.LogWarning("不存在排列主要元素");
            }
        }
        else
        {
            Debug.LogWarning("不存在计算元素");
        }
    }

    //===============  拼接模板 ==========
    Transform SplicingStyleTemplate(GameObject styleFill, GameObject styleEndFill, GameObject fill, float length, float fixSpace)
    {
        // Builds one decorative strip of total length `length` along its local x, centred on a new
        // node created at the scene root that the caller must parent and position. fixSpace is
        // both the cap size and the strip's width. If the length exceeds two caps, a stretched
        // middle of xLen = length - 2 * fixSpace is placed with a cap at each end; length 2 and
        // fixSpace 0.5 give a middle of 1 and caps centred at -0.75 and 0.75. If only one cap
        // fits, it goes in the middle and filler takes the rest. Shorter lengths return null.
        float xLen = length - fixSpace * 2;
        if (xLen > 0)
        {
            GameObject node = new GameObject("StyleFillNode(Clone)");
            node.transform.localPosition = Vector3.zero;
            GameObject obj = GameObject.Instantiate(styleFill);
            obj.transform.SetParent(node.transform);
            // A template that has a LayoutDecProperty receives the length through Height, gets
            // ComputePut called, and is placed at -xLen / 2. Without that component, the piece is
            // stretched on x and kept centred.
            LayoutDecProperty ldc = obj.GetComponent<LayoutDecProperty>();
            if (ldc)
            {
                ldc.Height = xLen;
                ldc.ComputePut();
                obj.transform.localPosition = new Vector3(-xLen * 0.5f, 0, 0);
            }
            else
            {
                obj.transform.localScale = new Vector3(xLen, obj.transform.localScale.y, obj.transform.localScale.z);
                obj.transform.localPosition = Vector3.zero;
            }
            //前端
            GameObject obj1 = GameObject.Instantiate(styleEndFill);
            obj1.transform.SetParent(node.transform);
            // Each cap is centred in a fixSpace-wide slot just past the end of the middle, so the
            // whole strip spans exactly `length`.
            obj1.transform.localPosition = new Vector3(-(xLen + fixSpace) * 0.5f, 0, 0);
            //后端
            GameObject obj2 = GameObject.Instantiate(styleEndFill);
            obj2.transform.SetParent(node.transform);
            obj2.transform.localPosition = new Vector3((xLen + fixSpace) * 0.5f, 0, 0);

            return node.transform;
        }
        else if (length >= fixSpace)
        {
            // Example: length 0.8 and fixSpace 0.5 leave 0.3, so each side filler is 0.15 long,
            // centred at ±0.325 and ending at ±0.4. The filler depth is fixSpace plus space_off,
            // matching the strip width with the usual overlap.
            float newLength = (length - fixSpace) * 0.5f;
            GameObject node = new GameObject("StyleFillNode(Clone)");
            node.transform.localPosition = Vector3.zero;

            // The single cap sits at the strip's centre.
            GameObject endObj = GameObject.Instantiate(styleEndFill);
            endObj.transform.SetParent(node.transform);
            endObj.transform.localPosition = new Vector3(0, 0, 0);

            //左填充
            GameObject fillObj_0 = GameObject.Instantiate(fill);
            fillObj_0.transform.SetParent(node.transform);
            Vector2 texScale;
            // The filler's scale before resizing is captured so that ChangeFillMaterialTexture can
            // turn its tiling into a per-unit density.
            texScale = new Vector2(fillObj_0.transform.localScale.x, fillObj_0.transform.localScale.z);
            fillObj_0.transform.localScale = new Vector3(newLength, 1f, fixSpace + space_off);
            ChangeFillMaterialTexture(fillObj_0.transform, texScale, new Vector2(newLength, fixSpace + space_off));   //纹理变化
            fillObj_0.transform.localPosition = new Vector3(-(newLength + fixSpace) * 0.5f, 0, 0);

            //右填充
            GameObject fillObj_1 = GameObject.Instantiate(fill);
            fillObj_1.transform.SetParent(node.transform);
            Vector2 texScale1;
            texScale1 = new Vector2(fillObj_1.transform.localScale.x, fillObj_1.transform.localScale.z);
            fillObj_1.transform.localScale = new Vector3(newLength, 1f, fixSpace + space_off);
            ChangeFillMaterialTexture(fillObj_1.transform, texScale1, new Vector2(newLength, fixSpace + space_off));   //纹理变化
            fillObj_1.transform.localPosition = new Vector3((newLength + fixSpace) * 0.5f, 0, 0);

            return node.transform;
        }
        // Returns null when length is shorter than fixSpace; callers then either skip the strip or
        // put a plain filler in its place.
        return null;
    }

    //边缘空隙补齐
    void CreateEdgeSpace(float edgeSpace, MultiSkyProperty multiSky)
    {
        // Adds a border of width edgeSpace around the Length by Width rectangle, made of stretched
        // FillObj clones. The left and right strips span Width + 2 * edgeSpace, so they also cover
        // the four corners, while the top and bottom strips span only Length. For example, Length
        // 6, Width 4 and edgeSpace 0.2 give side strips 0.204 by 4.4 centred at x -0.1 and 6.1,
        // and top and bottom strips 6 by 0.204 centred at z 0.1 and -4.1.
        Vector3 pos = multiSky.transform.localPosition;
        float total_length = multiSky.Length + edgeSpace * 2;
        float total_width = multiSky.Width + edgeSpace * 2;
        // The side strips are skipped when edgeSpace is 0.001 or less.
        if (edgeSpace > 0.001f)
        {
            //Left面填充左面
            GameObject fillObj = GameObject.Instantiate(multiSky.FillObj);
            fillObj.transform.SetParent(multiSky.transform);
            Vector2 texScale;
            texScale = new Vector2(fillObj.transform.localScale.x, fillObj.transform.localScale.z);
            fillObj.transform.localScale = new Vector3(edgeSpace + space_off, 1f, total_width);
            ChangeFillMaterialTexture(fillObj.transform, texScale, new Vector2(edgeSpace + space_off, total_width));
            fillObj.transform.localPosition = pos + new Vector3(-edgeSpace * 0.5f, 0, -multiSky.Width * 0.5f);
        }
        if (edgeSpace > 0.001f)
        {
            //右面填充右面
            GameObject fillObj = GameObject.Instantiate(multiSky.FillObj);
            fillObj.transform.SetParent(multiSky.transform);
            Vector2 texScale;
            texScale = new Vector2(fillObj.transform.localScale.x, fillObj.transform.localScale.z);
            fillObj.transform.localScale = new Vector3(edgeSpace + space_off, 1f, total_width);
            ChangeFillMaterialTexture(fillObj.transform, texScale, new Vector2(edgeSpace + space_off, total_width));
            fillObj.transform.localPosition = pos + new Vector3(multiSky.Length + edgeSpace * 0.5f, 0, -multiSky.Width * 0.5f);
        }
        // This condition reduces to Length > 0.001 and does not test edgeSpace, so with edgeSpace
        // 0 the top and bottom strips are still created, only space_off deep.
        if (total_length - edgeSpace * 2 > 0.001f)
        {
            //Up面填充上面
            GameObject fillObj = GameObject.Instantiate(multiSky.FillObj);
            fillObj.transform.SetParent(multiSky.transform);
            Vector2 texScale;
            texScale = new Vector2(fillObj.transform.localScale.x, fillObj.transform.localScale.z);
            fillObj.transform.localScale = new Vector3(total_length - edgeSpace * 2, 1f, edgeSpace + space_off);
            ChangeFillMaterialTexture(fillObj.transform, texScale, new Vector2(total_length - edgeSpace * 2, edgeSpace + space_off));
            fillObj.transform.localPosition = pos + new Vector3(multiSky.Length * 0.5f, 0, edgeSpace * 0.5f);
        }
        if (total_length - edgeSpace * 2 > 0.001f)
        {
            //Down面填充下面
            GameObject fillObj = GameObject.Instantiate(multiSky.FillObj);
            fillObj.transform.SetParent(multiSky.transform);
            Vector2 texScale;
            texScale = new Vector2(fillObj.transform.localScale.x, fillObj.transform.localScale.z);
            fillObj.transform.localScale = new Vector3(total_length - edgeSpace * 2, 1f, edgeSpace + space_off);
            ChangeFillMaterialTexture(fillObj.transform, texScale, new Vector2(total_length - edgeSpace * 2, edgeSpace + space_off));
            fillObj.transform.localPosition = pos + new Vector3(multiSky.Length * 0.5f, 0, -multiSky.Width - edgeSpace * 0.5f);
        }
    }

    //边缘创建
    void AllEdgeCreate(float xSpace, float ySpace, MultiSkyProperty multiSky, bool isStyle = false)
    {
        /// 预计整体是横向 1234没拆分 - 左 1/3占长 - 右 2/4占长
        //左中
        if (multiSky.Width - ySpace * 2 > 0.001f)
        {
            // AllEdgeCreate splits the margin frame around the main layout into rectangles built
            // by CreateEdgeTemplate, each with its origin at its own top-left corner and content
            // running toward +x and -z. The left and right columns are xSpace wide and are cut
            // into a top corner, a middle of Width - 2 * ySpace and a bottom corner. The top and
            // bottom middles are Length - 2 * xSpace long. Middles of 0.001 or less are skipped,
            // but corners are always built. Pieces are parented with worldPositionStays false and
            // offset from the component's localPosition.
            GameObject verCenter_left = CreateEdgeTemplate(xSpace, multiSky.Width - ySpace * 2, multiSky, 0, isStyle);
            verCenter_left.transform.SetParent(multiSky.transform, false);
            verCenter_left.transform.localPosition = multiSky.transform.localPosition + new Vector3(0, 0, -ySpace);
        }
        //左上
        GameObject verUp_left = CreateEdgeTemplate(xSpace, ySpace, multiSky, 0, isStyle);
        // Corners take the direction of their column (0 for left, 1 for right), so any striped
        // fill in them runs vertically like the column.
        verUp_left.transform.SetParent(multiSky.transform, false);
        verUp_left.transform.localPosition = multiSky.transform.localPosition;
        //左下
        GameObject verDown_left = CreateEdgeTemplate(xSpace, ySpace, multiSky, 0, isStyle);
        verDown_left.transform.SetParent(multiSky.transform, false);
        // The bottom corner's top-left lies ySpace above the bottom edge at -Width.
        verDown_left.transform.localPosition = multiSky.transform.localPosition + new Vector3(0, 0, -(multiSky.Width - ySpace));

        //右中
        if (multiSky.Width - ySpace * 2 > 0.001f)
        {
            GameObject verCenter_right = CreateEdgeTemplate(xSpace, multiSky.Width - ySpace * 2, multiSky, 1, isStyle);
            verCenter_right.transform.SetParent(multiSky.transform, false);
            // Right-hand pieces start xSpace before the right edge at Length.
            verCenter_right.transform.localPosition = multiSky.transform.localPosition + new Vector3(multiSky.Length - xSpace, 0, -ySpace);
        }
        //右上
        GameObject verUp_right = CreateEdgeTemplate(xSpace, ySpace, multiSky, 1, isStyle);
        verUp_right.transform.SetParent(multiSky.transform, false);
        verUp_right.transform.localPosition = multiSky.transform.localPosition + new Vector3(multiSky.Length - xSpace, 0, 0);
        //右下
        GameObject verDown_right = CreateEdgeTemplate(xSpace, ySpace, multiSky, 1, isStyle);
        verDown_right.transform.SetParent(multiSky.transform, false);
        verDown_right.transform.localPosition = multiSky.transform.localPosition + new Vector3(multiSky.Length - xSpace, 0, -(multiSky.Width - ySpace));

        //中上
        if (multiSky.Length - xSpace * 2 > 0.001f)
        {
            // The top and bottom middles use directions 2 and 3, so when no secondary tile fits,
            // their stripes run along x.
            GameObject horCetner_up = CreateEdgeTemplate(multiSky.Length - xSpace * 2, ySpace, multiSky, 2, isStyle);
            horCetner_up.transform.SetParent(multiSky.transform, false);
            horCetner_up.transform.localPosition = multiSky.transform.localPosition + new Vector3(xSpace, 0, 0);
        }

        //中下
        if (multiSky.Length - xSpace * 2 > 0.001f)
        {
            GameObject horCetner_down = CreateEdgeTemplate(multiSky.Length - xSpace * 2, ySpace, multiSky, 3, isStyle);
            horCetner_down.transform.SetParent(multiSky.transform, false);
            horCetner_down.transform.localPosition = multiSky.transform.localPosition + new Vector3(xSpace, 0, -(multiSky.Width - ySpace));
        }

    }

    //边缘模板，指定整体范围受方向 0左边 1右边 2上边 3下边
    GameObject CreateEdgeTemplate(float toatalLength, float toatalWidth, MultiSkyProperty multiSky, int dir, bool isStyle = false)
    {
        // Fills a toatalLength by toatalWidth rectangle whose origin is its top-left corner and
        // which extends toward +x and -z, on a new root-level node named after dir. It picks a
        // secondary tile from CeilList, centres a grid of it, and fills the leftover margins with
        // FillObj. When no tile fits and both style templates exist, it lays stripes across the
        // piece instead, and dir sets their direction and which of them are styled.
        string objName = "";
        switch (dir)
        {
            case 0:
                objName = "Left(Clone)";
                break;
            case 1:
                objName = "Right(Clone)";
                break;
            case 2:
                objName = "Up(Clone)";
                break;
            case 3:
                objName = "Down(Clone)";
                break;
        }
        // A dir outside 0 to 3 would leave the name empty, and ClearCloneObj would then not remove
        // the piece; AllEdgeCreate passes only 0 to 3.
        GameObject node = new GameObject(objName);
        node.transform.localPosition = Vector3.zero;

        //副天花板
        float oneLength = multiSky.CeilList[0].CeilLength;
        float oneWidth = multiSky.CeilList[0].CeilWidth;
        GameObject ceilObj = multiSky.CeilList[0].CeilingObj;
        //填充
        GameObject fillObj = multiSky.FillObj;
        //侧填充物
        GameObject styleFillObj = multiSky.StyleFillObj;
        GameObject styleEndObj = multiSky.StyleEndFillObj;
        float styleWidth = multiSky.StyleFillWidth - space_off;
        float tempOneLength = 0;
        float tempOneWidth = 0;
        int tempTileX = 0;
        int tempTileY = 0;
        float tempModX = 0;
        float tempModY = 0;
        // The style templates are switched on so that SplicingStyleTemplate clones them active;
        // they are switched off again after the tiles are placed.
        if (styleFillObj != null)
        {
            styleFillObj.SetActive(true);
        }
        if (styleEndObj != null)
        {
            styleEndObj.SetActive(true);
        }
        if (isStyle)
        {
            // Styled search: each slot adds styleWidth, and the extra styleWidth in the margin
            // accounts for the missing strip after the last tile. For example, length 3, tile 1
            // and styleWidth 0.5 give a slot of 1.5, two tiles and a margin of (3 - 3 + 0.5) / 2 =
            // 0.25.
            for (int i = 0; i < multiSky.CeilList.Count; i++)
            {
                ceilObj = multiSky.CeilList[i].CeilingObj;
                oneLength = multiSky.CeilList[i].CeilLength;
                oneWidth = multiSky.CeilList[i].CeilWidth;
                tempOneLength = oneLength + styleWidth;
                tempOneWidth = oneWidth + styleWidth;
                tempTileX = (int)(toatalLength / tempOneLength);
                tempTileY = (int)(toatalWidth / tempOneWidth);
                tempModX = (toatalLength - tempTileX * tempOneLength + styleWidth) * 0.5f;
                tempModY = (toatalWidth - tempTileY * tempOneWidth + styleWidth) * 0.5f;
                // The first entry that fits at least once in both directions wins. If none does,
                // the last entry's values remain with at least one count at zero, so the tile loop
                // further down places nothing.
                if (tempTileX != 0 && tempTileY != 0)
                {
                    break;
                }
            }
        }
        else
        {
            // Unstyled search. For example, a 0.9 by 6 piece with square entries of 1.2 and 0.8
            // skips the first (0 across) and takes the second, giving 1 by 7 tiles and margins of
            // 0.05 and 0.2.
            for (int i = 0; i < multiSky.CeilList.Count; i++)
            {
                ceilObj = multiSky.CeilList[i].CeilingObj;
                oneLength = multiSky.CeilList[i].CeilLength;
                oneWidth = multiSky.CeilList[i].CeilWidth;
                tempOneLength = oneLength;
                tempOneWidth = oneWidth;
                tempTileX = (int)(toatalLength / tempOneLength);
                tempTileY = (int)(toatalWidth / tempOneWidth);
                tempModX = (toatalLength - tempTileX * tempOneLength) * 0.5f;
                tempModY = (toatalWidth - tempTileY * tempOneWidth) * 0.5f;
                if (tempTileX != 0 && tempTileY != 0)
                {
                    break;
                }
            }
        }
        if (styleFillObj != null && styleEndObj != null)
        {
            Vector3 posTemp = Vector3.zero;
            // Striped fill replaces tiles only when no secondary tile fits. The margin values are
            // recomputed for the stripes and then drive the filler at the end.
            if (tempTileX == 0 || tempTileY == 0)
            {
                //纵条摆放
                if (dir == 0 || dir == 1)
                {
                    // Left and right pieces get stripes styleWidth wide, as many as fit across
                    // toatalLength, each running the full toatalWidth along z and rotated 90
                    // degrees. The leftover is split as tempModX; for example, 1.1 across with
                    // styleWidth 0.5 gives two stripes and 0.05 on each side.
                    tempModY = 0;
                    int StylePointZ = (int)(toatalLength / styleWidth);
                    tempModX = (toatalLength - StylePointZ * styleWidth) * 0.5f;
                    Vector3 pos = node.transform.localPosition;
                    pos.x += tempModX + styleWidth * 0.5f;
                    pos.z -= toatalWidth * 0.5f;
                    for (int i = 0; i < StylePointZ; i++)
                    {
                        // Stripes alternate between a styled strip and plain filler. With an odd
                        // count the even indices are styled, so both outer stripes are. With an
                        // even count the left side styles even indices and the right side odd
                        // ones; for four stripes, left styles 0 and 2 and right styles 1 and 3, so
                        // the stripe nearest the outer edge is styled on each side.
                        if (StylePointZ % 2 != 0)
                        {
                            if (i % 2 == 0)
                            {
                                // When the stripe is too short for SplicingStyleTemplate, a plain
                                // filler of the same size takes its place.
                                Transform hor = SplicingStyleTemplate(styleFillObj, styleEndObj, fillObj, toatalWidth, styleWidth);
                                if (hor)
                                {
                                    hor.transform.SetParent(node.transform);
                                    hor.transform.localRotation = Quaternion.Euler(0, 90, 0);
                                    hor.transform.localPosition = pos;
                                }
                                else
                                {
                                    GameObject tempFill = GameObject.Instantiate(fillObj);
                                    tempFill.transform.SetParent(node.transform);
                                    Vector2 texScale = new Vector2(tempFill.transform.localScale.x, tempFill.transform.localScale.z);
                                    // The stripe filler keeps its template's y scale, whereas the
                                    // other fillers set y to 1.
                                    tempFill.transform.localScale = new Vector3(toatalWidth, tempFill.transform.localScale.y, styleWidth + space_off);
                                    ChangeFillMaterialTexture(tempFill.transform, texScale, new Vector2(toatalWidth, styleWidth + space_off));
                                    tempFill.transform.localRotation = Quaternion.Euler(0, 90, 0);
                                    tempFill.transform.localPosition = pos;
                                }
                            }
                            else
                            {
                                GameObject tempFill = GameObject.Instantiate(fillObj);
                                tempFill.transform.SetParent(node.transform);
                                Vector2 texScale = new Vector2(tempFill.transform.localScale.x, tempFill.transform.localScale.z);
                                tempFill.transform.localScale = new Vector3(toatalWidth, tempFill.transform.localScale.y, styleWidth + space_off);
                                ChangeFillMaterialTexture(tempFill.transform, texScale, new Vector2(toatalWidth, styleWidth + space_off));
                                tempFill.transform.localRotation = Quaternion.Euler(0, 90, 0);
                                tempFill.transform.localPosition = pos;
                            }
                        }
                        else
                        {
                            if (dir == 0)
                            {
                                if (i % 2 == 0)
                                {
                                    Transform hor = SplicingStyleTemplate(styleFillObj, styleEndObj, fillObj, toatalWidth, styleWidth);
                                    if (hor)
                                    {
                                        hor.transform.SetParent(node.transform);
                                        hor.transform.localRotation = Quaternion.Euler(0, 90, 0);
                                        hor.transform.localPosition = pos;
                                    }
                                    else
                                    {
                                        GameObject tempFill = GameObject.Instantiate(fillObj);
                                        tempFill.transform.SetParent(node.transform);
                                        Vector2 texScale = new Vector2(tempFill.transform.localScale.x, tempFill.transform.localScale.z);
                                        tempFill.transform.localScale = new Vector3(toatalWidth, tempFill.transform.localScale.y, styleWidth + space_off);
                                        ChangeFillMaterialTexture(tempFill.transform, texScale, new Vector2(toatalWidth, styleWidth + space_off));
                                        tempFill.transform.localRotation = Quaternion.Euler(0, 90, 0);
                                        tempFill.transform.localPosition = pos;
                                    }
                                }
                                else
                                {
                                    GameObject tempFill = GameObject.Instantiate(fillObj);
                                    tempFill.transform.SetParent(node.transform);
                                    Vector2 texScale = new Vector2(tempFill.transform.localScale.x, tempFill.transform.localScale.z);
                                    tempFill.transform.localScale = new Vector3(toatalWidth, tempFill.transform.localScale.y, styleWidth + space_off);
                                    ChangeFillMaterialTexture(tempFill.transform, texScale, new Vector2(toatalWidth, styleWidth + space_off));
                                    tempFill.transform.localRotation = Quaternion.Euler(0, 90, 0);
                                    tempFill.transform.localPosition = pos;
                                }
                            }
                            else if (dir == 1)
                            {
                                if (i % 2 != 0)
                                {
                                    Transform hor = SplicingStyleTemplate(styleFillObj, styleEndObj, fillObj, toatalWidth, styleWidth);
                                    if (hor)
                                    {
                                        hor.transform.SetParent(node.transform);
                                        hor.transform.localRotation = Quaternion.Euler(0, 90, 0);
                                        hor.transform.localPosition = pos;
                                    }
                                    else
                                    {
                                        GameObject tempFill = GameObject.Instantiate(fillObj);
                                        tempFill.transform.SetParent(node.transform);
                                        Vector2 texScale = new Vector2(tempFill.transform.localScale.x, tempFill.transform.localScale.z);
                                        tempFill.transform.localScale = new Vector3(toatalWidth, tempFill.transform.localScale.y, styleWidth + space_off);
                                        ChangeFillMaterialTexture(tempFill.transform, texScale, new Vector2(toatalWidth, styleWidth + space_off));
                                        tempFill.transform.localRotation = Quaternion.Euler(0, 90, 0);
                                        tempFill.transform.localPosition = pos;
                                    }
                                }
                                else
                                {
                                    GameObject tempFill = GameObject.Instantiate(fillObj);
                                    tempFill.transform.SetParent(node.transform);
                                    Vector2 texScale = new Vector2(tempFill.transform.localScale.x, tempFill.transform.localScale.z);
                                    tempFill.transform.localScale = new Vector3(toatalWidth, tempFill.transform.localScale.y, styleWidth + space_off);
                                    ChangeFillMaterialTexture(tempFill.transform, texScale, new Vector2(toatalWidth, styleWidth + space_off));
                                    tempFill.transform.localRotation = Quaternion.Euler(0, 90, 0);
                                    tempFill.transform.localPosition = pos;
                                }
                            }
                        }
                        pos.x += styleWidth;
                    }
                }
                else
                {
                    //横条摆放
                    tempModX = 0;
                    // Top and bottom pieces (any dir other than 0 and 1) get stripes that run
                    // along x over the full toatalLength and stack toward -z. The leftover of
                    // toatalWidth is split as tempModY.
                    int StylePointX = (int)(toatalWidth / styleWidth);
                    tempModY = (toatalWidth - StylePointX * styleWidth) * 0.5f;
                    Vector3 pos = node.transform.localPosition;
                    pos.x += toatalLength * 0.5f;
                    pos.z -= tempModY + styleWidth * 0.5f;
                    for (int i = 0; i < StylePointX; i++)
                    {
                        // Same alternation as for the columns. With an even count, the top piece
                        // styles even indices and the bottom piece odd ones, so the stripe nearest
                        // the outer edge is styled.
                        if (StylePointX % 2 != 0)
                        {
                            if (i % 2 == 0)
                            {
                                Transform hor = SplicingStyleTemplate(styleFillObj, styleEndObj, fillObj, toatalLength, styleWidth);
                                if (hor)
                                {
                                    hor.transform.SetParent(node.transform);
                                    hor.transform.localRotation = Quaternion.Euler(0, 0, 0);
                                    hor.transform.localPosition = pos;
                                }
                                else
                                {
                                    GameObject tempFill = GameObject.Instantiate(fillObj);
                                    tempFill.transform.SetParent(node.transform);
                                    Vector2 texScale = new Vector2(tempFill.transform.localScale.x, tempFill.transform.localScale.z);
                                    tempFill.transform.localScale = new Vector3(toatalLength, tempFill.transform.localScale.y, styleWidth + space_off);
                                    ChangeFillMaterialTexture(tempFill.transform, texScale, new Vector2(toatalLength, styleWidth + space_off));
                                    tempFill.transform.localRotation = Quaternion.Euler(0, 0, 0);
                                    tempFill.transform.localPosition = pos;
                                }
                            }
                            else
                            {
                                GameObject tempFill = GameObject.Instantiate(fillObj);
                                tempFill.transform.SetParent(node.transform);
                                Vector2 texScale = new Vector2(tempFill.transform.localScale.x, tempFill.transform.localScale.z);
                                tempFill.transform.localScale = new Vector3(toatalLength, tempFill.transform.localScale.y, styleWidth + space_off);
                                ChangeFillMaterialTexture(tempFill.transform, texScale, new Vector2(toatalLength, styleWidth + space_off));
                                tempFill.transform.localRotation = Quaternion.Euler(0, 0, 0);
                                tempFill.transform.localPosition = pos;
                            }
                        }
                        else
                        {
                            if (dir == 2)
                            {
                                if (i % 2 == 0)
                                {
                                    Transform hor = SplicingStyleTemplate(styleFillObj, styleEndObj, fillObj, toatalLength, styleWidth);
                                    if (hor)
                                    {
                                        hor.transform.SetParent(node.transform);
                                        hor.transform.localRotation = Quaternion.Euler(0, 0, 0);
                                        hor.transform.localPosition = pos;
                                    }
                                    else
                                    {
                                        GameObject tempFill = GameObject.Instantiate(fillObj);
                                        tempFill.transform.SetParent(node.transform);
                                        Vector2 texScale = new Vector2(tempFill.transform.localScale.x, tempFill.transform.localScale.z);
                                        tempFill.transform.localScale = new Vector3(toatalLength, tempFill.transform.localScale.y, styleWidth + space_off);
                                        ChangeFillMaterialTexture(tempFill.transform, texScale, new Vector2(toatalLength, styleWidth + space_off));
                                        tempFill.transform.localRotation = Quaternion.Euler(0, 0, 0);
                                        tempFill.transform.localPosition = pos;
                                    }
                                }
                                else
                                {
                                    GameObject tempFill = GameObject.Instantiate(fillObj);
                                    tempFill.transform.SetParent(node.transform);
                                    Vector2 texScale = new Vector2(tempFill.transform.localScale.x, tempFill.transform.localScale.z);
                                    tempFill.transform.localScale = new Vector3(toatalLength, tempFill.transform.localScale.y, styleWidth + space_off);
                                    ChangeFillMaterialTexture(tempFill.transform, texScale, new Vector2(toatalLength, styleWidth + space_off));
                                    tempFill.transform.localRotation = Quaternion.Euler(0, 0, 0);
                                    tempFill.transform.localPosition = pos;
                                }
                            }
                            else if (dir == 3)
                            {
                                if (i % 2 != 0)
                                {
                                    Transform hor = SplicingStyleTemplate(styleFillObj, styleEndObj, fillObj, toatalLength, styleWidth);
                                    if (hor)
                                    {
                                        hor.transform.SetParent(node.transform);
                                        hor.transform.localRotation = Quaternion.Euler(0, 0, 0);
                                        hor.transform.localPosition = pos;
                                    }
                                    else
                                    {
                                        GameObject tempFill = GameObject.Instantiate(fillObj);
                                        tempFill.transform.SetParent(node.transform);
                                        Vector2 texScale = new Vector2(tempFill.transform.localScale.x, tempFill.transform.localScale.z);
                                        tempFill.transform.localScale = new Vector3(toatalLength, tempFill.transform.localScale.y, styleWidth + space_off);
                                        ChangeFillMaterialTexture(tempFill.transform, texScale, new Vector2(toatalLength, styleWidth + space_off));
                                        tempFill.transform.localRotation = Quaternion.Euler(0, 0, 0);
                                        tempFill.transform.localPosition = pos;
                                    }
                                }
                                else
                                {
                                    GameObject tempFill = GameObject.Instantiate(fillObj);
                                    tempFill.transform.SetParent(node.transform);
                                    Vector2 texScale = new Vector2(tempFill.transform.localScale.x, tempFill.transform.localScale.z);
                                    tempFill.transform.localScale = new Vector3(toatalLength, tempFill.transform.localScale.y, styleWidth + space_off);
                                    ChangeFillMaterialTexture(tempFill.transform, texScale, new Vector2(toatalLength, styleWidth + space_off));
                                    tempFill.transform.localRotation = Quaternion.Euler(0, 0, 0);
                                    tempFill.transform.localPosition = pos;
                                }
                            }

                        }
                        pos.z -= styleWidth;
                    }
                }
            }
        }

        //副天花板
        Vector3 pos_m = node.transform.localPosition;
        // The secondary tile grid is placed by centre: the first tile sits half a tile plus the
        // margin in from the top-left corner. The node still sits at zero here, so these are
        // offsets within the piece. If either count is zero, the loops place nothing.
        pos_m.z -= oneWidth * 0.5f + tempModY;
        for (int i = 0; i < tempTileY; i++)
        {
            pos_m.x = oneLength * 0.5f + tempModX;
            for (int j = 0; j < tempTileX; j++)
            {
                GameObject objClone = GameObject.Instantiate(ceilObj);
                objClone.transform.SetParent(node.transform);
                objClone.transform.localPosition = pos_m;
                // Strips and corner caps between tiles are added only in styled mode and only when
                // both style templates exist, mirroring the main grid in CalculateSkyBoard.
                if (isStyle)
                {
                    if (styleFillObj != null && styleEndObj != null)
                    {
                        //纵填充
                        if (i < tempTileY - 1)
                        {
                            Transform hor = SplicingStyleTemplate(styleFillObj, styleEndObj, fillObj, oneLength, styleWidth);
                            if (hor)
                            {
                                hor.transform.SetParent(node.transform);
                                hor.transform.localPosition = pos_m + new Vector3(0, 0, -(oneWidth + styleWidth) * 0.5f);
                            }
                            if (j < tempTileX - 1)
                            {
                                //边角填充
                                GameObject endObj = GameObject.Instantiate(styleEndObj);
                                endObj.transform.SetParent(node.transform);
                                endObj.transform.localPosition = pos_m + new Vector3((oneLength + styleWidth) * 0.5f, 0, -(oneWidth + styleWidth) * 0.5f);
                            }
                        }
                        //横填充
                        if (j < tempTileX - 1)
                        {
                            Transform vec = SplicingStyleTemplate(styleFillObj, styleEndObj, fillObj, oneWidth, styleWidth);
                            if (vec)
                            {
                                vec.transform.SetParent(node.transform);
                                vec.transform.localRotation = Quaternion.Euler(0, 90, 0);
                                vec.transform.localPosition = pos_m + new Vector3((oneLength + styleWidth) * 0.5f, 0, 0);
                            }
                        }
                    }
                }
                // Steps by the slot size, which includes styleWidth only in styled mode.
                pos_m.x += tempOneLength;
            }
            pos_m.z -= tempOneWidth;
        }
        // Switched off after use; each CreateEdgeTemplate call switches them on again at its
        // start.
        if (styleFillObj != null)
        {
            styleFillObj.SetActive(false);
        }
        if (styleEndObj != null)
        {
            styleEndObj.SetActive(false);
        }

        //填充
        Vector3 pos_n = node.transform.localPosition;
        //左侧填充
        if (tempModX > 0)
        {
            // Leftover margins get two filler columns tempModX wide, one at each side, spanning
            // the full toatalWidth so they also cover the corners.
            GameObject fillObj_l = GameObject.Instantiate(fillObj);
            fillObj_l.transform.SetParent(node.transform);
            Vector2 texScale_l = new Vector2(fillObj_l.transform.localScale.x, fillObj_l.transform.localScale.z);
            fillObj_l.transform.localScale = new Vector3(tempModX + space_off, 1f, toatalWidth);
            ChangeFillMaterialTexture(fillObj_l.transform, texScale_l, new Vector2(tempModX + space_off, toatalWidth));
            fillObj_l.transform.localPosition = pos_n + new Vector3(tempModX * 0.5f, 0, -toatalWidth * 0.5f);

            GameObject fillObj_2 = GameObject.Instantiate(fillObj);
            fillObj_2.transform.SetParent(node.transform);
            Vector2 texScale_2 = new Vector2(fillObj_2.transform.localScale.x, fillObj_2.transform.localScale.z);
            fillObj_2.transform.localScale = new Vector3(tempModX + space_off, 1f, toatalWidth);
            ChangeFillMaterialTexture(fillObj_2.transform, texScale_2, new Vector2(tempModX + space_off, toatalWidth));
            fillObj_2.transform.localPosition = pos_n + new Vector3((toatalLength - tempModX * 0.5f), 0, -toatalWidth * 0.5f);
        }
        // The rows above and below span only toatalLength - 2 * tempModX, the distance between the
        // two columns, so columns and rows do not double up in the corners.
        if (tempModY > 0)
        {
            GameObject fillObj_l = GameObject.Instantiate(fillObj);
            fillObj_l.transform.SetParent(node.transform);
            Vector2 texScale_l = new Vector2(fillObj_l.transform.localScale.x, fillObj_l.transform.localScale.z);
            fillObj_l.transform.localScale = new Vector3(toatalLength - tempModX * 2, 1f, tempModY + space_off);
            ChangeFillMaterialTexture(fillObj_l.transform, texScale_l, new Vector2(toatalLength - tempModX * 2, tempModY + space_off));
            fillObj_l.transform.localPosition = pos_n + new Vector3(toatalLength * 0.5f, 0, -tempModY * 0.5f);

            GameObject fillObj_2 = GameObject.Instantiate(fillObj);
            fillObj_2.transform.SetParent(node.transform);
            Vector2 texScale_2 = new Vector2(fillObj_2.transform.localScale.x, fillObj_2.transform.localScale.z);
            fillObj_2.transform.localScale = new Vector3(toatalLength - tempModX * 2, 1f, tempModY + space_off);
            ChangeFillMaterialTexture(fillObj_2.transform, texScale_2, new Vector2(toatalLength - tempModX * 2, tempModY + space_off));
            fillObj_2.transform.localPosition = pos_n + new Vector3(toatalLength * 0.5f, 0, -(toatalWidth - tempModY * 0.5f));
        }

        // Returned unparented; AllEdgeCreate parents it with worldPositionStays false and
        // positions it.
        return node;
    }

    //克隆对象清理
    void ClearCloneObj(Transform trans)
    {
        // Removes the generated output: direct children whose names end in "(Clone)" are destroyed
        // immediately. The loop walks the indices backwards so each removal does not shift the
        // children still to be visited. Template objects kept as children must not have names
        // ending that way, or they would be destroyed too.
        for (int i = trans.childCount - 1; i >= 0; i--)
        {
            GameObject obj = trans.GetChild(i).gameObject;
            if (obj.name.EndsWith("(Clone)"))
            {
                DestroyImmediate(trans.GetChild(i).gameObject);
            }
        }
    }

}
