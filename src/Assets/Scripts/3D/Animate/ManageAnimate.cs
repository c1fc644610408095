/*
 * Builds one master DOTween sequence from the Tweeners of BaseAnimate components, each inserted at
 * its AnimateClass start time. Clear must run first, because it creates the sequence that the
 * other methods use.
 */
using UnityEngine;
using DG.Tweening;
using System;
using AnimatSpace;

public class ManageAnimate: MonoBehaviour
{
    private Sequence m_sequence;

    public void Clear()
    {
        // Kill(true) jumps the old tweens to their end values and fires their completion first.
        m_sequence.Kill(true);
        m_sequence = DOTween.Sequence();
        m_sequence.Pause();
    }

    public virtual void OnAniPlay()
    {//开始动画的统一设置
        m_sequence.Restart();
        m_sequence.Play();
    }
    public float Duration()
    {
        return m_sequence.Duration();
    }
    public float Elapsed()
    {
        return m_sequence.Elapsed();
    }
    public void OnComplate(Action action)
    {
        TweenCallback callback = new TweenCallback(action);
        // Adds to any existing completion callbacks rather than replacing them.
        m_sequence.onComplete += callback;
    }
    public bool IsPlaying()
    {
        return m_sequence == null ? false : m_sequence.IsPlaying();
    }

    public void AddTweener(BaseAnimate baseAnimat, AnimateClass excuteType)
    {//AnimatRoot
        baseAnimat.AddTweener(excuteType);
        if (baseAnimat.m_animatList.ContainsKey(excuteType))
        {
            Tweener tween = baseAnimat.m_animatList[excuteType];
            // Removing before adding keeps the callback attached only once when the same tween is
            // added again.
            tween.onComplete -= excuteType.Callback;
            tween.onComplete += excuteType.Callback;
            float insert = excuteType.StartTime;
            m_sequence.Insert(insert, tween);
        }
    }
}
