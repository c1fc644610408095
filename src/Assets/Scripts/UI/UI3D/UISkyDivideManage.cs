/*
 * Drives a panel that edits settings on the region of a bound UIPlane through a single/blend
 * toggle pair, two option toggles, two size dropdowns and a grid of ten numbered sky-line items.
 * InitData must run first: it finds the child widgets, caches the grid's cell, spacing and padding
 * sizes, wires the listeners and builds the items. ShowPanle then binds a plane and copies its
 * region values into the widgets while isListen is false, so the handlers this triggers update
 * visuals but skip their region writes. Later user changes go through the handlers into
 * curruIPlane.cregion, and OnDestroy removes the listeners.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISkyDivideManage : MonoBehaviour {

    private Toggle siggleToggle;
    private Toggle blendToggle;
    private Text siggleLable;
    private Text blendLable;

    //标签高亮色
    private Color togHeightColor = Color.white;
    //标签字号正常颜色
    private Color normalColor = Color.white;
    //是否监听消息
    private bool isListen = true;
    //混合类型关闭排序的条数
    private int blendOffCount = 2;

    /// <summary>
    /// Normal button color of the item prefab, captured in LoadSortItem and restored by
    /// SetItemNormalColor when an item loses selection.
    /// </summary>
    private Color itemNormalColor;

    private Toggle styleFillTog;
    private Toggle modeChangeTog;

    /// <summary>
    /// Resized by OnChangeShowImagePanleSize to the same sizeDelta as contentRect.
    /// </summary>
    private RectTransform showSortNode;

    private RectTransform contentRect;
    private GridLayoutGroup gridLayout;

    private Dropdown mainDrop;
    private Dropdown ceilDrop;

    /// <summary>
    /// Cell, spacing and padding sizes cached from the GridLayoutGroup in InitData, used to compute
    /// columns and content height.
    /// </summary>
    private float imageWidth;
    private float imageHeight;
    private float spaceWidth;
    private float spaceHeight;
    private float lefteSpace;
    private float topSpace;

    //当前选中的天际线ICON显示GameObject体
    private GameObject currSelect;
    //显示缩略图列表
    private List<RectTransform> showItemList = new List<RectTransform>();
    //默认平面
    private UIPlane curruIPlane;

    public void InitData()
    {
        // Once items exist a second call returns here, so listeners are not added twice and the
        // grid is not rebuilt.
        if (showItemList.Count>0)
        {
            return;
        }
        isListen = true;
        siggleToggle = transform.Find("ThingType/SingleThing").GetComponent<Toggle>();
        blendToggle = transform.Find("ThingType/BlendThing").GetComponent<Toggle>();
        siggleLable = siggleToggle.transform.Find("Label").GetComponent<Text>();
        blendLable = blendToggle.transform.Find("Label").GetComponent<Text>();

        // The single label's designer color becomes the color both labels return to when their
        // toggle turns off.
        normalColor = siggleLable.color;

        siggleToggle.onValueChanged.AddListener(OnSiggleChange);
        blendToggle.onValueChanged.AddListener(OnBlendChange);

        styleFillTog = transform.Find("SortParam/StyleFill").GetComponent<Toggle>();
        modeChangeTog = transform.Find("SortParam/ChangeAB").GetComponent<Toggle>();
        styleFillTog.onValueChanged.AddListener(OnStyleFillChange);
        modeChangeTog.onValueChanged.AddListener(OnModeChangePos);

        showSortNode = transform.Find("ShowSortNode").GetComponent<RectTransform>();

        contentRect = transform.Find("ShowSortNode/Viewport/Content").GetComponent<RectTransform>();
        gridLayout = contentRect.GetComponent<GridLayoutGroup>();
        imageWidth = gridLayout.cellSize.x;
        imageHeight = gridLayout.cellSize.y;
        spaceWidth = gridLayout.spacing.x;
        spaceHeight = gridLayout.spacing.y;
        lefteSpace = gridLayout.padding.left;
        topSpace = gridLayout.padding.top;

        mainDrop = transform.Find("SizeNode/MainSize/Dropdown").GetComponent<Dropdown>();
        ceilDrop = transform.Find("SizeNode/CeilSize/Dropdown").GetComponent<Dropdown>();
        mainDrop.onValueChanged.AddListener(OnMainDropDown);
        ceilDrop.onValueChanged.AddListener(OnCeilDropDown);

        LoadSortItem();
        // Runs after LoadSortItem because the toggle handler calls HideBlendSort, which needs
        // showItemList filled; Unity's Toggle only fires onValueChanged when the value actually
        // changes.
        siggleToggle.isOn = true;
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

    }

    private void OnDestroy()
    {
        // If InitData never ran the widget fields are null and no listeners were added.
        if (siggleToggle == null) return;
        siggleToggle.onValueChanged.RemoveListener(OnSiggleChange);
        blendToggle.onValueChanged.RemoveListener(OnBlendChange);
        styleFillTog.onValueChanged.RemoveListener(OnStyleFillChange);
        modeChangeTog.onValueChanged.RemoveListener(OnModeChangePos);

        mainDrop.onValueChanged.RemoveListener(OnMainDropDown);
        ceilDrop.onValueChanged.RemoveListener(OnCeilDropDown);
    }

    /// <summary>
    /// When turned on, highlights the label, writes OnlyThing to the region while listening, and
    /// hides the blend-only items; when off, only restores the label color.
    /// </summary>
    public void OnSiggleChange(bool value)
    {
        if (value)
        {
            siggleLable.color = togHeightColor;
            if (isListen)
            {
                if ((curruIPlane != null) && (curruIPlane.cregion != null))
                {
                    curruIPlane.cregion.BlendNum = (int)DrawLineUtility.FillThingType.OnlyThing;
                }
            }
            // Called even when isListen is false, so during ShowPanle the visible list still
            // matches the region's type.
            HideBlendSort(false);
        }
        else
        {
            siggleLable.color = normalColor;
        }
    }

    /// <summary>
    /// Mirror of OnSiggleChange: writes BlendThing and shows the blend-only items.
    /// </summary>
    public void OnBlendChange(bool value)
    {
        if (value)
        {
            blendLable.color = togHeightColor;
            if (isListen)
            {
                if ((curruIPlane != null) && (curruIPlane.cregion != null))
                {
                    curruIPlane.cregion.BlendNum = (int)DrawLineUtility.FillThingType.BlendThing;
                }
            }

            HideBlendSort(true);
        }
        else
        {
            blendLable.color = normalColor;
        }

    }

    /// <summary>
    /// The dropdown index itself is stored as MainSize; OnCeilDropDown stores its index as
    /// SecondSize the same way.
    /// </summary>
    public void OnMainDropDown(int value)
    {
        if (isListen)
        {
            if ((curruIPlane != null) && (curruIPlane.cregion != null))
            {
                curruIPlane.cregion.MainSize = value;
            }
        }
    }
    public void OnCeilDropDown(int value)
    {
        if (isListen)
        {
            if ((curruIPlane != null) && (curruIPlane.cregion != null))
            {
                curruIPlane.cregion.SecondSize = value;
            }
        }
    }

    //清除所有物体
    private void ClearThingList()
    {
        // Children are gathered first because destroying by index while looping would shift the
        // remaining children; DestroyImmediate detaches them at once so only the new items remain.
        ArrayList arr = new ArrayList();
        for (int i = 0; i < contentRect.childCount; i++)
        {
            GameObject go = contentRect.GetChild(i).gameObject;
            arr.Add(go);
        }
        foreach (GameObject go in arr)
        {
            DestroyImmediate(go);
        }
    }

    //加载所有天际线列表
    private void LoadSortItem()
    {
        currSelect = null;
        ClearThingList();
        showItemList.Clear();
        int beginIndex = 0;
        // With beginIndex 0 and creatCount 9 the inclusive loop creates ten items, named "0" to
        // "9" and labelled "1" to "10".
        int creatCount = 9;
        for (int i = beginIndex, ctr = creatCount + beginIndex; i <= ctr; i++)
        {
            GameObject item = Object.Instantiate(Resources.Load<GameObject>("2DHall/UIPrefabe/SkyLineItem"));
            if (i == beginIndex)
            {
                // The first item becomes the selection but is not highlighted here; ShowPanle
                // applies the highlight.
                currSelect = item;
            }
            // The name holds the index that OnSkyItemEvent parses back into SortNum.
            item.name = i.ToString();
            Text num = item.transform.Find("Lable").GetComponent<Text>();
            item.transform.SetParent(contentRect);
            num.text = (i + 1).ToString();
            Button btn = item.GetComponent<Button>();
            // Overwritten on every pass; every item comes from the same prefab.
            itemNormalColor = btn.colors.normalColor;
            // item is declared inside the loop, so each button's closure reports its own item.
            btn.onClick.AddListener(delegate ()
            {
                OnSkyItemEvent(item);
            });
            // Kept in child order so HideBlendSort can address the last blendOffCount entries.
            showItemList.Add(item.GetComponent<RectTransform>());
        }
    }

    public void ShowPanle(UIPlane uIPlane)
    {
        // Suppresses region writes from the toggle and dropdown handlers fired by the assignments
        // below.
        isListen = false;
        curruIPlane = uIPlane;
        if ((curruIPlane != null) && (curruIPlane.cregion != null))
        {
            if (curruIPlane.cregion.BlendNum == (int)DrawLineUtility.FillThingType.OnlyThing)
            {
                siggleToggle.isOn = true;
            }
            else
            {
                blendToggle.isOn = true;
            }

            styleFillTog.isOn = curruIPlane.cregion.IsStyle == 0 ? false : true;
            modeChangeTog.isOn = curruIPlane.cregion.IsChangePos == 0 ? false : true;
            int skySortID = curruIPlane.cregion.SortNum;
            bool isFindSky = false;

            // SortNum is matched against child index while inactive children are skipped, so in
            // single mode a SortNum of 8 or 9 (hidden items) finds no match.
            for (int i = 0; i < contentRect.childCount; i++)
            {
                GameObject go = contentRect.GetChild(i).gameObject;
                if(!go.activeSelf)
                {
                    continue;
                }
                if (skySortID == i)
                {
                    isFindSky = true;
                    SetItemNormalColor(currSelect);
                    currSelect = go;
                    SetItemHeightColor(currSelect);
                    break;
                }
            }
            // Falls back to the first item and writes SortNum 0 to the region, a write that does
            // not depend on isListen.
            if (!isFindSky)
            {
                SetItemNormalColor(currSelect);
                currSelect = contentRect.GetChild(0).gameObject;
                curruIPlane.cregion.SortNum = 0;
                SetItemHeightColor(currSelect);
            }
            GetSkySize(uIPlane);
        }
        // Re-enables region writes for user changes.
        isListen = true;
    }

    //获取天际线高度
    private void GetSkySize(UIPlane uIPlane)
    {
        // Looks up the region containing the sky line, then loads the SkyBoard template for its
        // decoStyleTop, falling back to the default style prefab when that yields nothing.
        if (uIPlane != null)
        {
            FenvoVan.CRRegion region = Hall3D.GetAreaContainSkyLine(uIPlane.cregion);
            if (region == null)
            {
                return;
            }
            GameObject topTemplate = null;
            StyleHallTyple hallTyple = UtilityStruct.Instance.GetHallTyple(HallElementType.SkyBoard);
            if (hallTyple != null)
            {
                StylePrefab stylePrefab = hallTyple.GetStylePrefab(region.decoStyleTop, false);
                if (stylePrefab != null)
                {
                    topTemplate = LoadNewPrefab(stylePrefab.template1Path);
                }
                //加载失败，加载默认
                if (topTemplate == null)
                {
                    stylePrefab = hallTyple.GetStylePrefab(string.Empty, true);
                    if (stylePrefab != null)
                    {
                        topTemplate = LoadNewPrefab(stylePrefab.template1Path);
                    }
                }
            }
            
            GameObject go = topTemplate;
            if (go)
            {
            }
            // Asks Unity to release loaded assets that are no longer referenced.
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// Tries ThingManager with AssetRoot first; if that returns null and the name is non-empty,
    /// loads from Resources under ResRoot, and otherwise returns null.
    /// </summary>
    private GameObject LoadNewPrefab(string name)
    {
        GameObject topTemplate = ThingManager.LoadHouseThingFromAsset(name, UtilityStruct.Instance.AssetRoot);
        if (topTemplate == null)
        {
            if (!string.IsNullOrEmpty(name))
            {
                topTemplate = Resources.Load<GameObject>(UtilityStruct.Instance.ResRoot + name);
            }
        }
        return topTemplate;
    }

    //天际线Item Icon点击事件
    private void OnSkyItemEvent(GameObject go)
    {
        // TryParse skips items whose name is not a number; clicking the already selected item
        // changes nothing.
        int skyID = 0;
        if (int.TryParse(go.name, out skyID))
        {
            if (currSelect != go)
            {
                SetItemNormalColor(currSelect);
                currSelect = go;
                if ((curruIPlane != null) && (curruIPlane.cregion != null))
                {
                    // Written without checking isListen since this path is reached only through a
                    // button click.
                    curruIPlane.cregion.SortNum = skyID;
                }
                SetItemHeightColor(currSelect);
            }
        }
    }

    public void OnStyleFillChange(bool value)
    {
        if (isListen)
        {
            if ((curruIPlane != null) && (curruIPlane.cregion != null))
            {
                // Reads the toggle's isOn rather than the passed value; OnModeChangePos does the
                // same for IsChangePos.
                curruIPlane.cregion.IsStyle = styleFillTog.isOn ? 1 : 0;
            }
        }
    }

    public void OnModeChangePos(bool value)
    {
        if (isListen)
        {
            if ((curruIPlane != null) && (curruIPlane.cregion != null))
            {
                curruIPlane.cregion.IsChangePos = modeChangeTog.isOn ? 1 : 0;
            }
        }
    }

    //设置item到达高亮颜色
    private void SetItemHeightColor(GameObject go)
    {
        if (go)
        {
            Button btn = go.GetComponent<Button>();
            // A new ColorBlock starts all zero, so every field is set; copying highlightedColor
            // into normalColor keeps the selected item looking hovered.
            ColorBlock pcb = new ColorBlock();
            pcb.normalColor = btn.colors.highlightedColor;
            pcb.highlightedColor = btn.colors.highlightedColor;
            pcb.pressedColor = btn.colors.pressedColor;
            pcb.disabledColor = btn.colors.disabledColor;
            pcb.colorMultiplier = 1;
            pcb.fadeDuration = 0.1f;
            btn.colors = pcb;
        }
    }
    //设置item到达正常颜色
    private void SetItemNormalColor(GameObject go)
    {
        if (go)
        {
            Button btn = go.GetComponent<Button>();
            ColorBlock pcb = new ColorBlock();
            // Restores the prefab's captured normal color so the item looks unselected.
            pcb.normalColor = itemNormalColor;
            pcb.highlightedColor = btn.colors.highlightedColor;
            pcb.pressedColor = btn.colors.pressedColor;
            pcb.disabledColor = btn.colors.disabledColor;
            pcb.colorMultiplier = 1;
            pcb.fadeDuration = 0.1f;
            btn.colors = pcb;
        }
    }

    private void OnChangeShowImagePanleSize(bool isBlend = true)
    {
        // Blend mode counts all ten items, single mode eight (ten minus blendOffCount).
        int creatCount = isBlend ? showItemList.Count : showItemList.Count - blendOffCount;
        if (creatCount > 0)
        {
            // Prevents division by zero when cell width plus spacing is not positive.
            if (imageWidth + spaceWidth > 0)
            {
                // Example: width 500, left 10, cell 100, spacing 20 gives (500-10+20)/120 = 4
                // columns; ten items then need (10-1)/4+1 = 3 rows.
                int clous = (int)((contentRect.rect.width - lefteSpace + spaceWidth)/ (imageWidth + spaceWidth));
                if (clous <= 0)
                {
                    // At least one column when the content is narrower than one cell.
                    clous = 1;
                }
                int rows = (creatCount - 1) / clous + 1;

                // Example: cell height 100, spacing 20, top 10 and 3 rows give (100+20)*3+10 =
                // 370.
                float contentHeight = (imageHeight + spaceHeight) * rows + topSpace;
                contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x, contentHeight);
                showSortNode.sizeDelta = contentRect.sizeDelta;
            }
        }
    }


    private void HideBlendSort(bool isBlend = true)
    {
        // With more than blendOffCount items, shows or hides the last two and resizes the content
        // for the new visible count.
        if(showItemList.Count > blendOffCount)
        {
            for (int i = showItemList.Count - blendOffCount, ctr = showItemList.Count - 1; i <= ctr; i++)
            {
                showItemList[i].gameObject.SetActive(isBlend);
            }
            OnChangeShowImagePanleSize(isBlend);
        }
    }

}
