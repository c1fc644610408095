// Stand-in for DOTween's TweenerCore (DG.Tweening.Core; the DOTween package is not here): a tweener of one
// value, read and written through a getter and a setter, computed by its plugin.
using System;
using DG.Tweening.Core.Easing;
using DG.Tweening.Core.Enums;
using DG.Tweening.Plugins.Core;

namespace DG.Tweening.Core
{
  public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
  {
    internal T2 startValue;
    internal T2 endValue;
    internal T2 changeValue;
    internal TPlugOptions plugOptions;
    internal Func<T1> getter;
    internal Action<T1> setter;
    internal ABSTweenPlugin<T1, T2, TPlugOptions> tweenPlugin;

    internal TweenerCore( ABSTweenPlugin<T1, T2, TPlugOptions> plugin , Func<T1> getter , Action<T1> setter , T2 endValue , float duration , object target )
    {
      tweenPlugin = plugin;
      this.getter = getter;
      this.setter = setter;
      this.endValue = endValue;
      this.duration = duration;
      this.target = target;
    }

    // The start value is the target's value now, when the tween starts, not when it was created.
    internal override bool Startup()
    {
      if( TargetMissing() )
      {
        return false;
      }
      startupDone = true;
      startValue = tweenPlugin.ConvertToStartValue( getter() );
      tweenPlugin.SetChangeValue( this );
      return true;
    }

    internal override bool ApplyTween( float prevPosition , int prevCompletedLoops , int newCompletedSteps , UpdateMode updateMode )
    {
      if( TargetMissing() )
      {
        return true;
      }
      float easeVal = duration <= 0f ? 1f : EaseManager.Evaluate( easeType , position , duration , easeOvershootOrAmplitude );
      tweenPlugin.EvaluateAndApply( this , easeVal );
      return false;
    }
  }
}
