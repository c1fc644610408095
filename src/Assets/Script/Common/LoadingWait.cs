/*
 * Shows a spinning wait indicator that also acts as a request timeout. Each frame it shows either
 * the middle image or the left image and rotates it at speedAngel degrees per second.
 * ShowLoadingPanel starts the timer and HideLoadingPanel stops it. While timing, Update
 * accumulates deltaTime. When endTime passes, the panel deactivates itself, shows a timeout
 * message and reports an exception to WeddingManager.
 */
using UnityEngine;
using UnityEngine.Events;

public class LoadingWait : MonoBehaviour
{
    private Transform imageTrans;
    private Transform imageLeftTrans;
    private float currTime;
    private bool isStartTiming;
    /// <summary>
    /// Degrees per second, so 100 gives one full turn in 3.6 seconds.
    /// </summary>
    private float speedAngel = 100.0f;
    private bool isMiddleAnim = true;
    /// <summary>
    /// Timeout in seconds since ShowLoadingPanel was called.
    /// </summary>
    private float endTime = 60;

    // Use this for initialization
    private void Awake()
    {
        imageTrans = transform.Find("RotateImage");
        imageLeftTrans = transform.Find("Node/RotateImage_Left");

    }

    // Use this for initialization
    private void Start()
    {
    }

    private void OnDestroy()
    {
        SetTimingState(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (isMiddleAnim)
        {
            imageLeftTrans.gameObject.SetActive(false);
            imageTrans.gameObject.SetActive(true);
            imageTrans.Rotate(imageTrans.transform.forward, Time.deltaTime * speedAngel);
        }
        else
        {
            imageLeftTrans.gameObject.SetActive(true);
            imageTrans.gameObject.SetActive(false);
            // The left image turns around the middle image's forward axis.
            imageLeftTrans.Rotate(imageTrans.transform.forward, Time.deltaTime * speedAngel);
        }

        if (isStartTiming)
        {
            currTime += Time.deltaTime;

            // A strict comparison, so the timeout fires on the first frame past 60 seconds.
            if (currTime > endTime)
            {
                // Stopping the timer first and deactivating the object ensure the timeout message
                // is shown only once.
                SetTimingState(false);
                gameObject.SetActive(false);
                UnityAction okCall = FindUIObject.messageTipShow.HidePanel;
                FindUIObject.messageTipShow.ShowButnAndAddEvent(okCall,false, null, 460f, 200f);
                FindUIObject.messageTipShow.SetShowLable("请求超时，加载失败", "确定", "取消", "提示");

                if(WeddingManager.Instance != null)
                {
                    WeddingManager.Instance.SubmitException();
                }
            }
        }
    }

    private void SetTimingState(bool isTiming = false)
    {
        isStartTiming = isTiming;
        // Both starting and stopping reset the elapsed time, so each ShowLoadingPanel begins a
        // fresh 60-second window.
        currTime = 0;
    }

    /// <summary>
    /// 显示加载等待面板
    /// </summary>
    public void ShowLoadingPanel(bool middleAnim = true)
    {
        SetTimingState(true);
        isMiddleAnim = middleAnim;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 隐藏加载等待面板
    /// </summary>
    public void HideLoadingPanel()
    {
        SetTimingState(false);
        gameObject.SetActive(false);
    }
}
