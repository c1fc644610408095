/*
 * Turns Move, Rotate and Scale requests into DOTween tweens on this transform and stores them in
 * the base list keyed by their AnimateClass; a key already present is skipped and other types are
 * ignored.
 */
using UnityEngine;
using DG.Tweening;

public class TransformAnimate : AnimatSpace.BaseAnimate
{
    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// paramType must hold a Vector3: a world position for Move, local Euler angles for Rotate, a
    /// local scale for Scale.
    /// </summary>
    public override void AddTweener(AnimatSpace.AnimateClass excuteType)
    {
        switch (excuteType.AnimType)
        {
            case AnimatSpace.AnimatExcuteType.Move:
                if (!this.m_animatList.ContainsKey(excuteType))
                {
                    this.m_animatList.Add(excuteType, transform.DOMove((Vector3)excuteType.paramType, excuteType.Duration).SetEase(excuteType.Ease));
                }
                break;
            case AnimatSpace.AnimatExcuteType.Rotate:
                if (!this.m_animatList.ContainsKey(excuteType))
                {
                    this.m_animatList.Add(excuteType, transform.DOLocalRotate((Vector3)excuteType.paramType, excuteType.Duration).SetEase(excuteType.Ease));
                }
                break;
            case AnimatSpace.AnimatExcuteType.Scale:
                if (!this.m_animatList.ContainsKey(excuteType))
                {
                    this.m_animatList.Add(excuteType, transform.DOScale((Vector3)excuteType.paramType, excuteType.Duration).SetEase(excuteType.Ease));
                }
                break;
        }
    }
}
