/*
 * Lazily created singleton that sequences the hall and case grow animations and reports the end
 * through OnPlayEnd. PlayCaseHallAni stores the two managers and runs LoadAnimate, which branches
 * on whether a grow hall with areas exists and whether grow things exist. With hall areas, the
 * hall tweens play alongside a camera move, and the case animation starts only when that move
 * completes. OnPlayEnd is raised by OnGrowAnimateEnd, which is wired to the case manager's own end
 * event, or called directly when there is nothing to animate.
 */
using System;
using UnityEngine;

public class HallCaseAniManage
{
    /// <summary>
    /// Lock object for the double-checked creation in Instance.
    /// </summary>
    static System.Object syncRoot = new UnityEngine.Object();
    static HallCaseAniManage m_Instance;

    CaseAniManageTime m_casedAniManage;
    HallAniManageTime m_hallAniManage;

    public static HallCaseAniManage Instance
    {
        get
        {
            if (m_Instance == null)
            {
                lock (syncRoot)
                {
                    if (m_Instance == null)
                    {
                        m_Instance = new HallCaseAniManage();
                    }
                }
            }
            return m_Instance;
        }
    }

    public event System.Action OnPlayEnd;

    public void PlayCaseHallAni(CaseAniManageTime caseAniManage = null, HallAniManageTime hallAniManage = null)
    {
        // Earlier OnPlayEnd subscribers are dropped here, so callers must subscribe after this
        // call. A case manager is needed on every path; the hall manager is used only when the
        // hall has areas.
        OnPlayEnd = null;
        m_casedAniManage = caseAniManage;
        m_hallAniManage = hallAniManage;

        LoadAnimate();
    }

    private void LoadAnimate()
    {
        HBLog.Info("== grow animate start");

        HideAreaNodeOfNoAni();
        CameraMoveAni.RemoveCameraAnim();

        // Removing before adding keeps a single subscription when this runs again with the same
        // case manager.
        m_casedAniManage.OnPlayEnd -= OnGrowAnimateEnd;
        m_casedAniManage.OnPlayEnd += OnGrowAnimateEnd;

        if (GrowHallManager.Instance.HasGrowHall)
        {
            if (GrowHallManager.Instance.GetList().Count > 0)
            {
                if (GrowThingManager.Instance.HasGrowThing)
                {
                    m_casedAniManage.InitAnimatTime();
                }

                m_hallAniManage.InitAnimatTime();
                m_hallAniManage.OnComplate(() =>
                {
                    HideAniPlatformNode();
                });

                m_hallAniManage.OnAniPlay();

                // The camera move is initialised with 4.1 and plays together with the hall tweens;
                // the case times were set above, and StartCaseAni plays them once the camera move
                // completes.
                CameraMoveAni.Init(4.1f);
                CameraMoveAni.OnComplete(StartCaseAni);
                CameraMoveAni.Play();
            }
            else
            {
                if (GrowThingManager.Instance.HasGrowThing)
                {
                    m_casedAniManage.InitAnimatTime();
                    m_casedAniManage.OnComplate(() =>
                    {
                        ShowAreaNodeOfNoAni();
                    });

                    m_casedAniManage.OnAniPlay();
                }
                else
                {
                    m_casedAniManage.OnAniPlay();
                }
            }
        }
        else
        {
            if (GrowThingManager.Instance.HasGrowThing)
            {
                m_casedAniManage.InitAnimatTime();
                m_casedAniManage.OnComplate(() =>
                {
                    ShowAreaNodeOfNoAni();
                });

                m_casedAniManage.OnAniPlay();
            }
            else
            {
                // Nothing to animate: the areas are shown and OnPlayEnd fires at once.
                ShowAreaNodeOfNoAni();
                OnGrowAnimateEnd();
            }
        }
    }


    public void OnGrowAnimateEnd()
    {
        if (OnPlayEnd != null)
        {
            OnPlayEnd();
        }
    }

    private void HideAniPlatformNode()
    {
        GrowHallManager.Instance.aniPlatform.SetActive(false);
    }

    private void StartCaseAni()
    {
        if (GrowThingManager.Instance.HasGrowThing)
        {
            m_casedAniManage.OnComplate(() =>
            {
                ShowAreaNodeOfNoAni();
            });

            m_casedAniManage.OnAniPlay();
        }
        else
        {
            ShowAreaNodeOfNoAni();
            OnGrowAnimateEnd();
        }
    }

    private void ShowAreaNodeOfNoAni()
    {
        GrowThingManager.Instance.ShowAllArea(IsAllThings: false, IsShowLightFunc: true);
    }

    public void HideAreaNodeOfNoAni()
    {
        GrowThingManager.Instance.HideAllArea(IsAllThings: false, IsShowLightFunc: true);
    }
}
