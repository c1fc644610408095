/*
 * Plays a camera intro with DOTween and Cinemachine, using static state that the last Awake fills.
 * GetHallSize must run before Init, because Init reads m_bounds and minDistan. Init builds a
 * paused sequence that puts the camera at a high corner aimed at a center point, then moves the
 * tracked target down and toward a stored eye position. Play starts the sequence, and when the Z
 * tween ends the brain is disabled.
 */
using DG.Tweening;
using UnityEngine;
using Cinemachine;
using System.Collections.Generic;
public class CameraMoveAni : MonoBehaviour
{//镜头动画
    static List<Vector3> movePaths = new List<Vector3>();
    public static Transform target = null;
    public static Transform centerTran = null;
    static Sequence sequence = null;
    static Bounds m_bounds = new Bounds(Vector3.zero, Vector3.one);
    /// <summary>
    /// Stays 0 until GetHallSize runs, so Init would then start the flight at the origin.
    /// </summary>
    static float minDistan = 0;
    static Vector3 camerPos = Vector3.zero;
    static float fixedHeight = 1.5f;
    static CinemachineBrain cinemachineBrain;
    private void Awake()
    {
        target = GameObject.Find("VirtualCamera/CameraTarget").transform;
        centerTran = GameObject.Find("VirtualCamera/CameraCenter").transform;
        cinemachineBrain = FindObjectOfType<CinemachineBrain>();
    }
    void Update()
    {
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public static void Init(float duration = 4.1f)
    {
        // Kill(false) stops the old sequence where it is, without jumping to its end or firing its
        // completion callback.
        sequence.Kill(false);
        sequence = DOTween.Sequence();
        if (target != null && centerTran != null)
        {
            // Paused so that OnComplete can be attached before Play starts it.
            sequence.Pause();

            // Runs first because it snaps target to (-d, d, -d), and the next line reads that
            // corner.
            AddLookAt();
            float start = 0;
            Vector3 dis = target.position;
            // With minDistan 10 and duration 4.1, this moves from y 10 to y 4 over 1.968 s.
            Tween tween1 = target.DOMove(new Vector3(dis.x, dis.y - minDistan * 0.6f, dis.z), duration * 0.48f);//功能:.向下看一眼
            sequence.Insert(start, tween1);

            // The second phase starts at 1.64 s, so it overlaps the last 0.08×duration of the
            // downward move.
            start += duration * 0.4f;
            Tween tweenLCenter = centerTran.DOMove(new Vector3(0, centerTran.position.y, centerTran.position.z + m_bounds.extents.z), duration * 0.6f);
            sequence.Insert(start, tweenLCenter);

            // X settles at 0.8×duration with OutQuint, while Y and Z run until the full duration.
            Tween tween2 = target.transform.DOMoveX(camerPos.x, duration * 0.4f).SetEase(Ease.OutQuint);
            sequence.Insert(start, tween2);

            Tween tween3 = target.transform.DOMoveY(camerPos.y, duration * 0.6f);
            sequence.Insert(start, tween3);


            Tween tween4 = target.transform.DOMoveZ(camerPos.z, duration * 0.6f).OnComplete(RemoveCameraAnim);
            sequence.Insert(start, tween4);

        }
        else
        {
            RemoveCameraAnim();
            Camera.main.transform.localRotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// 添加动画完成回调
    /// </summary>
    public static void OnComplete(TweenCallback callback)
    {
        sequence.OnComplete(callback);
    }

    public static void GetHallSize(Bounds bound)
    {//计算相机位置
        m_bounds = bound;
        float halfDiagonal = bound.extents.magnitude;
        Camera cameraA = cinemachineBrain.GetComponent<Camera>();
        // Extents (6,2,8) give a magnitude of about 10.2, and a 60° field of view gives tan 30° ≈
        // 0.577, so minDistan ≈ 10.2 / 1.155 ≈ 8.83.
        minDistan = halfDiagonal / (2 * Mathf.Tan(0.5f * cameraA.fieldOfView * Mathf.Deg2Rad));

    }
    private static void AddLookAt()
    {//保证视野全局-先视野从最大-再到视野
        cinemachineBrain.enabled = true;
        // Keeps the camera's current x and z at fixedHeight as the end point, before the next line
        // moves the camera.
        camerPos = new Vector3(cinemachineBrain.transform.position.x, fixedHeight, cinemachineBrain.transform.position.z);
        cinemachineBrain.transform.position = new Vector3(-minDistan, minDistan, -minDistan);
        target.position = new Vector3(-minDistan, minDistan, -minDistan);
        centerTran.position = new Vector3(0, fixedHeight, 0);
        cinemachineBrain.transform.LookAt(centerTran);
    }
    /// <summary>
    /// 移除相机虚拟对象
    /// </summary>
    public static void RemoveCameraAnim()
    {
        cinemachineBrain.enabled = false;
    }
    
    static void ChangeLookPoint()
    {
        centerTran.position = movePaths[movePaths.Count - 1];
    }

    /// <summary>
    /// 高清图-开始动画
    /// </summary>
    public static void Play()
    {
        sequence.Play();
    }



}
