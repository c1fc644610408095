/*
 * Holds the fixed settings of one tween step: execution type, start time, duration, an untyped
 * parameter, a DOTween Ease curve and an optional completion callback. Every value is set once in
 * the constructor and exposed only through read-only getters, so an instance cannot change after
 * it is built.
 */
using UnityEngine;
using DG.Tweening;


namespace AnimatSpace
{
    /// <summary>
    /// type：动画的类型
    /// duration：动画的持续时间
    /// paramType：参数类型
    /// statTime：动画的开始时间
    /// </summary>
    public class AnimateClass
    {
        AnimatExcuteType m_excuteType;
        float m_startTime;
        float m_duratTime;
        object m_paramType;
        Ease m_ease;
        TweenCallback m_callback;

        /// <summary>
        /// When ease and callback are omitted, the step uses Ease.InCubic and has no completion
        /// callback (null).
        /// </summary>
        public AnimateClass(AnimatExcuteType type, float duratTime, object param, float startTime,Ease ease = Ease.InCubic,TweenCallback callback=null)
        {
            m_excuteType = type;
            m_duratTime = duratTime;
            m_startTime = startTime;
            m_paramType = param;
            m_ease = ease;
            m_callback = callback;
        }

        public AnimatExcuteType AnimType
        {
            get
            {
                return m_excuteType;
            }
        }
        public float StartTime
        {
            get
            {
                return m_startTime;
            }
        }
        public float Duration
        {
            get
            {
                return m_duratTime;
            }
        }
        /// <summary>
        /// The parameter is stored as object, so the reader must cast it to whatever type its
        /// AnimType expects.
        /// </summary>
        public object paramType
        {
            get
            {
                return m_paramType;
            }
        }

        public Ease Ease
        {
            get
            {
                return m_ease;
            }
        }
        public TweenCallback Callback
        {
            get
            {
                return m_callback;
            }
        }
    }
}
