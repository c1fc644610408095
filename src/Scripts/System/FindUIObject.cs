/*
 * Builds the application's UI at startup and publishes each panel, node and manager through static
 * fields, so any script can reach them without its own lookup. Awake creates the WeddingManager
 * singleton and the shader property table, then InitFindObject finds child objects by hierarchy
 * path, instantiates prefabs from Resources, and wires the 3D interface before the 2D hall-drawing
 * interface. Start then runs as a coroutine that loads the halo common data and afterwards the
 * style data. The static helpers switch between the 3D scene UI and the 2D drawing UI, open the 2D
 * save prompts and check for an anchor object. All of them read statics that stay null until
 * InitFindObject has run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FindUIObject : MonoBehaviour
{
    public CONTROL_EVENT cONTROL_EVENT;
    public static Transform sceneObjParentNode;
    public static InputSliderManage bottomPanelInputSlider;
    public static Transform axisTrans;
    public static ColorPicker colorPicker;
    public static Transform sorptionNode;
    public static MouseRightShowPanel mouseRightShowPanel;
    public static UpLoadCombinObjectPanel upLoadCombinObjectPanel;
    public static UpdatingTipPanel updatingTipPanel;
    public static LoadingProgress loadingProgress;
    public static LoadingWait loadingWait;
    public static TopFuctionPanelManage topPanelManage;
    public static CaseFuctionManage casePanelManage;
    public static CaseSaveUpLoading caseSaveUpLoading;
    public static bool isShowCaseHallCloseBut = true;
    public static Transform mesuringDistaneTran;
    public static TopMiddlePanelManage topMiddlePanelManage;
    public static BottomMiddlePanelManage bottomMiddleManage;
    public static ShowHallManage showHallManage;
    public static MessageTipShow messageTipShow;
    private static ShowObectListManage obectListManage;
    public static MouseRightMenu mouseRightMenu;
    public static MouseControl mouseControl;
    public static QuickCombineManage quickCombine;
    public static Color copyColor;
    /// <summary>
    /// Reset to false at the start of InitFindObject, while copyColor keeps whatever value it
    /// already had.
    /// </summary>
    public static bool copyColorState = false;
    public static LeftPanelFuctionManage leftPanelFuction;
    public static ShareFuctionManage shareFuctionManage;
    public static CookieShowManage cookieShowManage;
    public static ShortCutManage shortCutManage;
    public static GameObject uI3DRootObj;
    public static GameObject ui2DRootObj;
    public static GameObject topShadowObj;
    public static HelpPanelManange helpPanelManage;
    public static QuickOperatorManage quickOperatorManange;
    /// <summary>
    /// Set per instance in the Inspector; helpPanelManage and quickOperatorManange are assigned
    /// only when this is true.
    /// </summary>
    public bool isDemoVersion;
    public static CaseAniManageTime animateTime;
    public static HallAniManageTime hallAniManage;
    public static RectTransform uiRoot;
    public static OperationControll operationControll;
    public static RectTransform pointAreaRect;
    public static RectTransform lineAreaRect;
    public static RectTransform planeAreaRect;
    public static RectTransform thingElement;
    public static RectTransform showCopyImageRect;
    public static ScalePointManage scalePointManage;
    public static RectTransform screenNode;
    public static RectTransform screenNodeParent;
    public static Show2DPropertyManage show2DProperty;
    /// <summary>
    /// These label lists are static and mutable, so a change made by any caller is seen by every
    /// other reader for the rest of the session.
    /// </summary>
    public static List<string> areaList = new List<string> { "未命名", "宴会厅", "迎宾区" };
    public static List<string> wallList = new List<string> { "普通", "虚拟墙", "隐形墙" };
    public static Save2DHall save2DHall;
    public static ScreenShowLine screenShowLine;
    public static TipLableMessage tipLable;
    public static DrawClassifManage drawClassicManage;
    public static GameObject ui2DPlaneRooot;
    public const float constSpace = 0.1f;
    public static UIMeasuring uIMeasuring;
    public static SetScaleRatio setScaleRatio;
    public static bool IsHallCopyImage = false;
    public static bool IsShowCopyImage = false;
    public static float copyImageAlpha = 0.4f;
    public static bool isBestTable = true;
    public static int pillarSpaceWall = 1;
    public static StyleManange styleManange;
    public static DrawLineUtility.DrawLineType drawLineType = DrawLineUtility.DrawLineType.HouseType;
    public static GameObject layoutNode;
    public static GameObject skyDivideNode;
    public static RectTransform skyDivPointRect;
    public static RectTransform skyDivLineRect;
    public static RectTransform skyDivPlaneRect;

    /// <summary>
    /// Another object's Awake can run before this one and will then find these statics still null,
    /// because Unity does not order Awake calls across objects by default.
    /// </summary>
    private void Awake()
    {
        WeddingManager.CreateSingleton();
        ShaderPropertyTable.InitShaderProperty();
        InitFindObject();
    }

    /// <summary>
    /// Start returns IEnumerator, so Unity runs it as a coroutine: LoadStyleData begins only after
    /// LoadHaloCommon has finished.
    /// </summary>
    private IEnumerator Start()
    {
        yield return ThingManager.LoadHaloCommon();
        yield return UtilityStruct.Instance.LoadStyleData();
    }

    /// <summary>
    /// Each call instantiates new copies of every prefab and reassigns all the statics.
    /// </summary>
    public void InitFindObject()
    {
        copyColorState = false;
        // transform.Find matches a relative child path, so renaming or moving a child in the
        // hierarchy makes it return null, and the following .gameObject or GetComponent call then
        // throws.
        topShadowObj = transform.Find("TopShadow").gameObject;

        topPanelManage = transform.Find("TopPanel").GetComponent<TopFuctionPanelManage>();
        topPanelManage.InitData();
        // Unlike the path lookups, this searches the whole scene and returns the first active
        // MouseControl it finds.
        mouseControl = FindObjectOfType<MouseControl>();
        topMiddlePanelManage = transform.Find("TopPanel/ControllFuction/3DSceene/TopMiddlePanel").GetComponent<TopMiddlePanelManage>();

        // Must be assigned before the next lookups, because the left, bottom-middle and right
        // panels are found under this root.
        uI3DRootObj = transform.Find("3DUIRoot").gameObject;

        leftPanelFuction = uI3DRootObj.transform.Find("LeftPanel").GetComponent<LeftPanelFuctionManage>();
        leftPanelFuction.InitData();
        bottomMiddleManage = uI3DRootObj.transform.Find("BottomMiddlePanel").GetComponent<BottomMiddlePanelManage>();
        bottomPanelInputSlider = uI3DRootObj.transform.Find("RightPanel/ViewPort/BottomPanel").GetComponent<InputSliderManage>();
        bottomPanelInputSlider.InitData();
        obectListManage = uI3DRootObj.transform.Find("RightPanel/ViewPort/TopPanel").GetComponent<ShowObectListManage>();
        obectListManage.InitData();

        // GameObject.Find only finds active objects. Resetting this node to the origin keeps the
        // axis and measuring line, parented under it next, in unshifted world coordinates.
        sceneObjParentNode = GameObject.Find("Environmental").transform;
        sceneObjParentNode.transform.position = Vector3.zero;

        // The coordinate axis and measuring line are world objects rather than UI. They are
        // created hidden so nothing shows until a tool activates them.
        axisTrans = Instantiate(Resources.Load<GameObject>("UIPrefabs/CoordAxis")).transform;
        axisTrans.SetParent(sceneObjParentNode);
        axisTrans.gameObject.SetActive(false);

        mesuringDistaneTran = Instantiate(Resources.Load<GameObject>("UIPrefabs/MeasuringLine")).transform;
        mesuringDistaneTran.SetParent(sceneObjParentNode);
        mesuringDistaneTran.gameObject.SetActive(false);

        // SetParentAndAnchors places the panel under this canvas, stretches it to fill it and
        // hides it.
        colorPicker = Instantiate(Resources.Load<GameObject>("UIPrefabs/Picker")).GetComponent<ColorPicker>();
        SetParentAndAnchors(colorPicker.transform);

        cookieShowManage = Instantiate(Resources.Load<GameObject>("UIPrefabs/CookieShowPanle")).GetComponent<CookieShowManage>();
        SetParentAndAnchors(cookieShowManage.transform);

        // The right-click panel and menu are only reparented, not stretched, so they keep the
        // RectTransform size from their prefabs and start hidden.
        mouseRightShowPanel = Instantiate(Resources.Load<GameObject>("UIPrefabs/MousRightShow")).GetComponent<MouseRightShowPanel>();
        mouseRightShowPanel.transform.SetParent(transform);
        mouseRightShowPanel.gameObject.SetActive(false);

        mouseRightMenu = Instantiate(Resources.Load<GameObject>("UIPrefabs/MouseRightTipMenu")).GetComponent<MouseRightMenu>();
        mouseRightMenu.transform.SetParent(transform);
        mouseRightMenu.gameObject.SetActive(false);

        shortCutManage = transform.Find("ShortCutPanle").GetComponent<ShortCutManage>();
        shortCutManage.HidePlane();

        upLoadCombinObjectPanel = Instantiate(Resources.Load<GameObject>("UIPrefabs/UpLoadPanel")).GetComponent<UpLoadCombinObjectPanel>();
        SetParentAndAnchors(upLoadCombinObjectPanel.transform);

        showHallManage = Instantiate(Resources.Load<GameObject>("UIPrefabs/BanquetHall")).GetComponent<ShowHallManage>();
        SetParentAndAnchors(showHallManage.transform);

        caseSaveUpLoading = Instantiate(Resources.Load<GameObject>("UIPrefabs/SaveCasePanel")).GetComponent<CaseSaveUpLoading>();
        SetParentAndAnchors(caseSaveUpLoading.transform);

        quickCombine = Instantiate(Resources.Load<GameObject>("UIPrefabs/QuickCombineManage")).GetComponent<QuickCombineManage>();
        SetParentAndAnchors(quickCombine.transform);

        shareFuctionManage = Instantiate(Resources.Load<GameObject>("UIPrefabs/ShareToPhonePanle")).GetComponent<ShareFuctionManage>();
        SetParentAndAnchors(shareFuctionManage.transform);

        updatingTipPanel = Instantiate(Resources.Load<GameObject>("UIPrefabs/UpdatingTip")).GetComponent<UpdatingTipPanel>();
        SetParentAndAnchors(updatingTipPanel.transform);

        // Although this prefab comes from the 2D hall folder, it is parented to this 3D-side
        // canvas, so it stays visible while the 2D root is hidden.
        save2DHall = Instantiate(Resources.Load<GameObject>("2DHall/UIPrefabe/Save2DHallPanel")).GetComponent<Save2DHall>();
        SetParentAndAnchors(save2DHall.transform);


        if (isDemoVersion)
        {
            helpPanelManage = Instantiate(Resources.Load<GameObject>("UIPrefabs/HelpPanel")).GetComponent<HelpPanelManange>();
            helpPanelManage.InitData();
            SetParentAndAnchors(helpPanelManage.transform);
            quickOperatorManange = Instantiate(Resources.Load<GameObject>("UIPrefabs/QuickOpertaorPanel")).GetComponent<QuickOperatorManage>();
            SetParentAndAnchors(quickOperatorManange.transform);
        }

        // SetParent appends each panel as the last sibling, and later siblings render on top in
        // UGUI. The loading panels and messageTipShow are created last, so they draw above every
        // panel created before them.
        loadingProgress = Instantiate(Resources.Load<GameObject>("UIPrefabs/loadingProgress")).GetComponent<LoadingProgress>();
        SetParentAndAnchors(loadingProgress.transform);

        loadingWait = Instantiate(Resources.Load<GameObject>("UIPrefabs/LoadingWaitPanel")).GetComponent<LoadingWait>();
        SetParentAndAnchors(loadingWait.transform);

        sorptionNode = GameObject.Find("Environmental/SorptionNode").transform;

        casePanelManage = transform.Find("CaseShowPanel").GetComponent<CaseFuctionManage>();
        messageTipShow = Instantiate(Resources.Load<GameObject>("UIPrefabs/MessageTipShow")).GetComponent<MessageTipShow>();
        SetParentAndAnchors(messageTipShow.transform);

        // Both components are read from this same GameObject; GetComponent returns null if one is
        // absent.
        animateTime = GetComponent<CaseAniManageTime>();
        hallAniManage = GetComponent<HallAniManageTime>();
        // Runs last, after messageTipShow and the 3D panels exist.
        InitDrawHallData();       
    }

    //显示2D的画厅初始化代码
    void InitDrawHallData()
    {
        // The 2D drawing branch hangs off its own root, so Show3DSceneUIPlane can switch the whole
        // branch on and off with a single SetActive call.
        ui2DRootObj = transform.Find("2DDrawHall").gameObject;

        uiRoot = ui2DRootObj.transform.Find("UIRoot").GetComponent<RectTransform>();
        ui2DPlaneRooot = uiRoot.transform.Find("UIPlaneRoot").gameObject;
        operationControll = uiRoot.GetComponent<OperationControll>();

        screenShowLine = uiRoot.Find("ScreenLine").GetComponent<ScreenShowLine>();
        screenShowLine.InitData();
        screenShowLine.gameObject.SetActive(false);


        // The scaling parent is kept separately from ScreenNode, so the layout content and the
        // node that scales it are both reachable.
        screenNode = ui2DRootObj.transform.Find("UIRoot/ScaleParentNode/ScreenNode").GetComponent<RectTransform>();
        screenNodeParent = ui2DRootObj.transform.Find("UIRoot/ScaleParentNode").GetComponent<RectTransform>();
        layoutNode = screenNode.Find("LayoutNode").gameObject;
        skyDivideNode = screenNode.Find("SkyDivideNode").gameObject;


        thingElement = screenNode.Find("LayoutNode/ThingElement").GetComponent<RectTransform>();


        pointAreaRect = screenNode.Find("LayoutNode/PointArea").GetComponent<RectTransform>();
        lineAreaRect = screenNode.Find("LayoutNode/LineArea").GetComponent<RectTransform>();
        planeAreaRect = screenNode.Find("LayoutNode/PlaneArea").GetComponent<RectTransform>();
        showCopyImageRect = screenNode.Find("LayoutNode/CopyImage").GetComponent<RectTransform>();

        skyDivPointRect = screenNode.Find("SkyDivideNode/PointArea").GetComponent<RectTransform>();
        skyDivLineRect = screenNode.Find("SkyDivideNode/LineArea").GetComponent<RectTransform>();
        skyDivPlaneRect = screenNode.Find("SkyDivideNode/PlaneArea").GetComponent<RectTransform>();
        
        // Needs all seven area rects assigned above. They are sized from the screen at this
        // moment; in a 1920×1080 window each gets a sizeDelta of 1920×1080, and nothing shown here
        // recomputes it after a resize.
        SetNodeSize();

        scalePointManage = Instantiate(Resources.Load<GameObject>("2DHall/UIPrefabe/ControllPoint")).GetComponent<ScalePointManage>();
        scalePointManage.InitData();
        scalePointManage.HideDragPoint();
        // The drag handles, and the measuring tool below, become children of thingElement, so they
        // move and scale with the layout content.
        scalePointManage.transform.SetParent(thingElement);

        uIMeasuring = Instantiate(Resources.Load<GameObject>("2DHall/UIPrefabe/UIMeasuring")).GetComponent<UIMeasuring>();
        uIMeasuring.InitData();
        uIMeasuring.Hide();
        uIMeasuring.transform.SetParent(thingElement);


        //画厅比例设置设置
        setScaleRatio = Instantiate(Resources.Load<GameObject>("2DHall/UIPrefabe/SetScaleRatioNode")).GetComponent<SetScaleRatio>();
        setScaleRatio.InitData();
        // Stretched to fill uiRoot and hidden. SetAsLastSibling makes it draw above the other
        // children uiRoot has at this point.
        Set2DParentAnchors(setScaleRatio.transform, uiRoot);
        setScaleRatio.transform.SetAsLastSibling();


        // Unlike the prefabs, the attribute plane and ShowUIThing already exist in the scene and
        // are only looked up.
        show2DProperty = ui2DRootObj.transform.Find("UIRoot/UIPlaneRoot/AttributePlane").GetComponent<Show2DPropertyManage>();
        show2DProperty.InitData();
        show2DProperty.HideAtrribute();


        drawClassicManage = ui2DRootObj.transform.Find("UIRoot/UIPlaneRoot/ShowUIThing").GetComponent<DrawClassifManage>();
        drawClassicManage.InitData();

        styleManange = Instantiate(Resources.Load<GameObject>("2DHall/UIPrefabe/StyleShowPanle")).GetComponent<StyleManange>();
        // Parented after setScaleRatio, so it becomes a later sibling and draws above it.
        Set2DParentAnchors(styleManange.transform, uiRoot);

        //鼠标提示信息
        tipLable = Instantiate(Resources.Load<GameObject>("2DHall/UIPrefabe/LableTipMessage")).GetComponent<TipLableMessage>();
        // Only reparented, not stretched, so the tooltip keeps its prefab size and starts hidden.
        tipLable.transform.SetParent(uiRoot);
        tipLable.gameObject.SetActive(false);
    }

    void Update()
    {
    }

    //显示帮助文档
    public void ShowHelpPanel()
    {
        // helpPanelManage is assigned only in InitFindObject, and only when isDemoVersion is true.
        helpPanelManage.ShowPanel();
    }

    /// <summary>
    /// Same full-stretch setup as SetParentAndAnchors, but under an explicit parent and always left
    /// hidden.
    /// </summary>
    private void Set2DParentAnchors(Transform trans, Transform parent)
    {
        trans.SetParent(parent);
        RectTransform tranRect = trans.GetComponent<RectTransform>();
        tranRect.anchoredPosition = new Vector2(0, 0); //设置坐标点
        tranRect.anchorMin = new Vector2(0, 0); //锚点钳，最小
        tranRect.anchorMax = new Vector2(1, 1);
        // Anchors at 0..1 with zero offsets make the rect fill its parent exactly.
        tranRect.offsetMin = new Vector2(0, 0);
        tranRect.offsetMax = new Vector2(0, 0);
        // SetParent keeps the world transform by default, which can change localScale under a
        // scaled canvas; resetting it to one undoes that.
        tranRect.localScale = Vector3.one;
        trans.gameObject.SetActive(false);
    }

    /// <summary>
    /// 设置node的大小
    /// </summary>
    private static void SetNodeSize() {
        // Called once from InitDrawHallData.
        pointAreaRect.sizeDelta = new Vector2(Screen.width , Screen.height);
        lineAreaRect.sizeDelta = new Vector2(Screen.width , Screen.height);
        planeAreaRect.sizeDelta = new Vector2(Screen.width , Screen.height );
        showCopyImageRect.sizeDelta = new Vector2(Screen.width, Screen.height);
        skyDivPointRect.sizeDelta = new Vector2(Screen.width, Screen.height);
        skyDivLineRect.sizeDelta = new Vector2(Screen.width , Screen.height);
        skyDivPlaneRect.sizeDelta = new Vector2(Screen.width , Screen.height );
    }

    /// <summary>
    /// Every call shown passes only the transform, so each of these panels starts hidden.
    /// </summary>
    private void SetParentAndAnchors(Transform trans,bool isShow =false)
    {
        trans.SetParent(transform);
        RectTransform tranRect = trans.GetComponent<RectTransform>();
        tranRect.anchoredPosition = new Vector2(0, 0); //设置坐标点
        tranRect.anchorMin = new Vector2(0, 0); //锚点钳，最小
        tranRect.anchorMax = new Vector2(1, 1);
        tranRect.offsetMin = new Vector2(0, 0);
        tranRect.offsetMax = new Vector2(0, 0);
        tranRect.localScale = Vector3.one;
        trans.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// 显示3D场景界面
    /// </summary>
    public static void Show3DSceneUIPlane(bool value = true, string copyImageUrl = "")
    {
        // Refreshes the 2D/3D toggle before the roots are swapped, so it runs even when switching
        // back to 3D.
        ShowToggle2DAnd3D();
        // Exactly one root is active afterwards: true shows the 3D interface, false shows the 2D
        // drawing interface.
        uI3DRootObj.gameObject.SetActive(value);
        ui2DRootObj.gameObject.SetActive(!value);
        topPanelManage.controllFuction.Show2DHallOr3DHall(value, copyImageUrl);
    }

    /// <summary>
    /// 显示 切换2d和3d按钮
    /// </summary>
    static void ShowToggle2DAnd3D()
    {
        topMiddlePanelManage.SetAreaShowHide();
        // Outside hall-layout mode the 2D/3D toggle node is hidden. In hall-layout mode it is
        // shown and the table toggle is reset to its initial best state.
        if (!WeddingManager.Instance.IsHallLayout)
        {
            topPanelManage.controllFuction.modle2DAnd3DNode.SetActive(false);
        }
        else
        {
            topPanelManage.controllFuction.modle2DAnd3DNode.SetActive(true);
            //切换到2D界面刷新一下数据
            show2DProperty.tableGenerate.SetInitBestToggle();
        }
    }

    /// <summary>
    /// 显示2D的画草图的界面
    /// </summary>
    public static void Show2DOr3DUIPlaneNode(bool value = true)
    {      
        // Swaps the two roots only, skipping the toggle refresh and the controllFuction update
        // that Show3DSceneUIPlane performs.
        uI3DRootObj.gameObject.SetActive(value);
        ui2DRootObj.gameObject.SetActive(!value);
    }
    //提示保存2D画图数据
    public static void TipSave2DDrawHall()
    {
        // Switches to the 2D interface with the stored copy URL, opens the save panel in
        // Save2DHall mode and closes the message tip. TipSaveAs2DDrawHall differs only in passing
        // SaveAs2DHall.
        Show3DSceneUIPlane(false, topPanelManage.controllFuction.copyUrl);
        save2DHall.ShowSaveCasePanel(UpdataDataType.Save2DHall);
        messageTipShow.HidePanel();
    }

    //增加2D的另存为
    public static void TipSaveAs2DDrawHall()
    {
        Show3DSceneUIPlane(false, topPanelManage.controllFuction.copyUrl);
        save2DHall.ShowSaveCasePanel(UpdataDataType.SaveAs2DHall);
        messageTipShow.HidePanel();
    }

    /// <summary>
    /// 检查金色锚点对象是否已经被加载
    /// </summary>
    public static bool CheckAnchorLoad(FenvoVan.CRThingType type,bool isShowMessage=false,string message="")
    {
        // Returns true whenever an anchor thing of this type exists, whether or not a message is
        // shown. The message panel, whose button closes it, is filled only when isShowMessage is
        // true.
        FenvoVan.CRThing crThing = FenvoVan.CloseRegionManager.Instance.GetThingAnchor(type,true);
        if (crThing != null)
        {
            if (isShowMessage)
            {
                messageTipShow.ShowButnAndAddEvent(messageTipShow.HidePanel, false, null, 460f, 200f);
                messageTipShow.SetShowLable(message, "确定", "取消", "提示");
            }
            return true;
        }
        return false;
    }
}
