/*
 * Drives a loading progress panel while a hall or case is loaded through WeddingManager. A
 * ShowLoadingProgressPanel overload looks up and resets the bar's UI children. The overload that
 * takes an item also sets isStartLoad and calls UpdateProgress, which starts one coroutine chosen
 * from the data type and ShowHallManage.loadHallType. While isStartLoad is true, Update polls
 * WeddingManager's hall and things progress into the slider and label. Each coroutine waits for
 * its loading calls, refreshes scene UI, pauses one second, clears isStartLoad, unloads unused
 * assets, runs GC, hides the bar and plays the hall animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Scene;
using UnityEngine;
using UnityEngine.UI;

public class LoadingProgress : MonoBehaviour
{
    private Slider lodingProgress;
    private Text progressValue;
    private Text showTipText;
    private bool isStartLoad;
    private RequestDataItem requestDataItem;
    private WaitForSeconds waitForSeconds;
    private GameObject backObj;

    private void Start()
    {
        // Cached once and yielded by every load coroutine as the one-second pause before the bar
        // is hidden; OnDestroy drops it.
        waitForSeconds = new WaitForSeconds(1);
    }

    private void OnEnable()
    {
        // Paired with the unregister in OnDisable under the same name, so thing events reach this
        // handler only while the object is enabled.
        ThingManager.RegisterThingEvent(OnThingEventHandler, nameof(LoadingProgress));
    }

    private void OnDisable()
    {
        ThingManager.UnregisterThingEvent(OnThingEventHandler, nameof(LoadingProgress));
    }

    private void Update()
    {
        if (isStartLoad)
        {
            if (WeddingManager.Instance)
            {
                // Both checks run every frame, so while neither hall nor things are done the
                // things progress is written last and wins for that frame.
                if (!WeddingManager.Instance.IsHallLoadDone())
                {
                    showTipText.text = "加载宴会厅....";
                    SetProgressValue(WeddingManager.Instance.GetHallLoadProgress());
                }

                if (!WeddingManager.Instance.IsThingsLoadDone())
                {
                    showTipText.text = "加载婚礼素材....";
                    SetProgressValue(WeddingManager.Instance.GetThingsLoadProgress());
                }
            }
        }
    }

    // ThingEventType
    private void OnThingEventHandler(ThingObject to, ThingObject parent, ThingEventType type)
    {
        switch (type)
        {
            case ThingEventType.Create:
                // The last argument is !isStartLoad, so things created while a load is running
                // pass false and things created afterwards pass true.
                ShowObectListManage.CreateUIItemDependentThingObject(to, true, !this.isStartLoad);
                break;
        }
    }

    /// <summary>
    /// 初始化加载进度条信息
    /// </summary>
    private void InitLodingProgressData()
    {
        // Must run before SetProgressValue or HideLoadingProgressPanel, because it assigns the
        // fields they use; the paths have to match the panel's child hierarchy.
        backObj     = transform.Find("ProgressBackGrond").gameObject;
        progressValue   = transform.Find("ProgressBackGrond/ShowText/LoadingRate").GetComponent<Text>();
        showTipText = transform.Find("ProgressBackGrond/ShowText/Name").GetComponent<Text>();
        lodingProgress = transform.Find("ProgressBackGrond/ShowSlider/Slider").GetComponent<Slider>();

        progressValue.text = 0 + "%";
        lodingProgress.value = 0.0f;
    }

    /// <summary>
    /// 显示主进度条界面
    /// </summary>
    public void ShowLoadingProgressPanel()
    {
        gameObject.SetActive(true);
        
        InitLodingProgressData();
        backObj.SetActive(true);
    }

    /// <summary>
    /// 显示加载进度界面
    /// </summary>
    /// <param name="item">RDHallItem or RDCaseItem</param>
    /// <param name="type"></param>
    public void ShowLoadingProgressPanel(RequestDataItem item,LoadProgressDataType type)
    {
        gameObject.SetActive(true);

        InitLodingProgressData();
        backObj.SetActive(true);

        // Turns on progress polling in Update; only the load coroutines clear it, after their
        // one-second wait.
        isStartLoad = true;

        requestDataItem = item;

        // For OnlyCase the hall is kept, so the switch-hall confirm button and grid background are
        // left alone.
        if(ShowHallManage.loadHallType != LoadHallType.OnlyCase)
        {
            //去掉切换宴会厅时的 确认按钮
            OperationControll.ClearCanvas();

            //去掉切换宴会厅的网格背景
            OperationControll.InitGridBack();
        }
        
        FindUIObject.topPanelManage.controllFuction.Show2DHallOr3DHall(true,string.Empty);

        UpdateProgress(requestDataItem, type);
    }

    /// <summary>
    /// 更新加载项处理
    /// </summary>
    /// <param name="item"></param>
    public void UpdateProgress(RequestDataItem item, LoadProgressDataType type)
    {
        // LOAD_HALL runs OnLoadHall for FirstLoadHall and OnChangeHall for ChangeHall; LOAD_CASE
        // runs OnLoadCase for CaseAndHall and OnLoadCase with bSwitchCase true for OnlyCase. Any
        // other pairing starts no coroutine, so isStartLoad stays true and the bar stays shown.
        switch (type)
        {
            case LoadProgressDataType.LOAD_HALL:
                {
                    // The as cast yields null when item is not an RDHallItem.
                    RDHallItem rDHallItem = item as RDHallItem;

                    if (ShowHallManage.loadHallType == LoadHallType.FirstLoadHall)
                    {
                        StartCoroutine(OnLoadHall(rDHallItem));        
                    }
                    else if (ShowHallManage.loadHallType == LoadHallType.ChangeHall)
                    {
                        StartCoroutine(OnChangeHall(rDHallItem));
                    }
                }
                break;
            case LoadProgressDataType.LOAD_CASE:
                {
                    RDCaseItem rDCaseItem = item as RDCaseItem;                    

                    if(ShowHallManage.loadHallType == LoadHallType.CaseAndHall)
                    {
                        StartCoroutine(OnLoadCase(rDCaseItem));
                    }
                    else if(ShowHallManage.loadHallType == LoadHallType.OnlyCase)
                    {
                        StartCoroutine(OnLoadCase(rDCaseItem,true));
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 调用协程切换婚礼大厅
    /// </summary>
    /// <param name="rDHallItem"></param>
    /// <returns></returns>
    private IEnumerator OnChangeHall(RDHallItem rDHallItem)
    {
        yield return WeddingManager.Instance.SwitchHall(rDHallItem);        

        // Waits one frame after the switch before the UI reads the new hall's data.
        yield return null;

        yield return waitForSeconds;        

        // Cleared before hiding so Update stops writing progress into the bar that is about to be
        // reset.
        isStartLoad = false;

        FindUIObject.Show3DSceneUIPlane(true,rDHallItem.painting_file);

        ShowObectListManage.SetEnvironProperty();        

        FindUIObject.showHallManage.HideHallPanel();

        // Runs only after the old content is replaced, so its assets are no longer referenced when
        // unloaded and collected.
        Resources.UnloadUnusedAssets();

        System.GC.Collect();

        OperationControll.Focus2DDrawCenter();

        HideLoadingProgressPanel();

        HallCaseAniManage.Instance.PlayCaseHallAni(FindUIObject.animateTime,FindUIObject.hallAniManage);
    }

    /// <summary>
    /// 调用协程加载新的大厅
    /// </summary>
    /// <param name="rDHallItem"></param>
    /// <returns></returns>
    private IEnumerator OnLoadHall(RDHallItem rDHallItem)
    {
        FindUIObject.topMiddlePanelManage.OnShowEditorScenePlatform();

        // Thing UI under the platform node is destroyed before any new content is loaded.
        ShowObectListManage.DestroyALLThingUIOfPaltformNode();
        
        // NewCase completes before LoadHall begins.
        yield return WeddingManager.Instance.NewCase();

        yield return WeddingManager.Instance.LoadHall(rDHallItem, true);
            
        yield return null;

        FindUIObject.Show3DSceneUIPlane(true,rDHallItem.painting_file);

        // Table clone nodes are created only after the hall has loaded and the 3D scene plane is
        // shown.
        ShowObectListManage.CreateMainAndGusetTableCloneNode();

        yield return waitForSeconds;
           
        isStartLoad = false;

        FindUIObject.isShowCaseHallCloseBut = true;

        ShowObectListManage.SetEnvironProperty();
        
        FindUIObject.topPanelManage.SetCaseOrThingName();
        
        FindUIObject.showHallManage.HideHallPanel();

        Resources.UnloadUnusedAssets();

        System.GC.Collect();

        OperationControll.Focus2DDrawCenter();

        HideLoadingProgressPanel();

        HallCaseAniManage.Instance.PlayCaseHallAni(FindUIObject.animateTime,FindUIObject.hallAniManage);
    }

    /// <summary>
    /// 调用协程加载新的方案
    /// </summary>
    /// <param name="rDCaseItem"></param>
    /// <returns></returns>
    private IEnumerator OnLoadCase(RDCaseItem rDCaseItem,bool bSwitchCase = false)
    {
        FindUIObject.topMiddlePanelManage.OnShowEditorScenePlatform();

        ShowObectListManage.DestroyALLThingUIOfPaltformNode();
        
        // A fresh case load goes through LoadCaseHall, while an OnlyCase switch uses SwitchCase
        // and keeps the current hall setup.
        if(bSwitchCase == false)
        {
            yield return WeddingManager.Instance.LoadCaseHall(rDCaseItem);
        }
        else
        {
            yield return WeddingManager.Instance.SwitchCase(rDCaseItem, false);
        }

        yield return null;

        FindUIObject.Show3DSceneUIPlane(true,rDCaseItem.hallItem.painting_file);

        // Setting isOn on a Unity Toggle raises its onValueChanged when the value changes, so the
        // day or night handlers follow IsLightOff.
        if(WeddingManager.Instance.IsLightOff == false)
        {
            FindUIObject.topPanelManage.controllFuction.dayToggle.isOn = true;
        }
        else
        {
            FindUIObject.topPanelManage.controllFuction.nightToggle.isOn = true;
        }

        FindUIObject.casePanelManage.HideCasePanle();

        ShowObectListManage.CreateMainAndGusetTableCloneNode();

        // Case things load after the hall; during this wait Update shows the things progress.
        yield return WeddingManager.Instance.LoadCaseThings(rDCaseItem);

        yield return null;

        FindUIObject.isShowCaseHallCloseBut = true;

        //设置左侧工具栏显示状态
        BottomMiddlePanelManage.GetIconShowState();

        //获取场景显示状态
        ShowObectListManage.SetEnvironProperty();

        //设置标题显示 方案名|大厅名
        FindUIObject.topPanelManage.SetCaseOrThingName();

        //取消物体选中
        SelectThing.HideAllSelectState();

        // The pause comes after the toolbar, title and selection are updated, so the bar is still
        // visible while they settle.
        yield return waitForSeconds;

        isStartLoad = false;

        //清除无用资源
        Resources.UnloadUnusedAssets();

        //GC回收
        System.GC.Collect();

        OperationControll.Focus2DDrawCenter();
  
        HideLoadingProgressPanel();

        HallCaseAniManage.Instance.PlayCaseHallAni(FindUIObject.animateTime,FindUIObject.hallAniManage);
    }

    /// <summary>
    /// 设置进度值
    /// </summary>
    /// <param name="value"></param>
    public void SetProgressValue(float value)
    {
        lodingProgress.value = value;
        // The cast truncates, so 0.999 shows 99% and only a full 1.0 shows 100%; value is treated
        // as a 0–1 fraction.
        progressValue.text = (int)(value * 100) + "%";
    }

    /// <summary>
    /// 隐藏进度条界面
    /// </summary>
    public void HideLoadingProgressPanel()
    {
        // Only the background child is hidden; the component stays active, so its thing-event
        // registration is kept.
        backObj.SetActive(false);
        lodingProgress.value = 0.0f;
        progressValue.text = 0 + "%";
    }

    private void OnDestroy()
    {
        waitForSeconds = null;
    }
}
