// Stand-in for DOTween's entry points (DG.Tweening; the DOTween package is not here): Sequence() and the
// defaults every new tween gets, as in DOTween's defaults: autoplay, autokill, OutQuad (Linear for sequences).
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core;

namespace DG.Tweening
{
  public delegate void TweenCallback();

  public static class DOTween
  {
    /// <summary>
    /// Fixed here; in DOTween these defaults are settable static fields.
    /// </summary>
    internal const Ease defaultEaseType = Ease.OutQuad;
    internal const float defaultEaseOvershootOrAmplitude = 1.70158f;

    // A new empty Sequence; it plays on the next update unless paused.
    public static Sequence Sequence()
    {
      var s = new Sequence();
      TweenManager.AddActiveTween( s );
      return s;
    }

    // A tweener from the getter's value (read when it starts) to endValue, playing on the next update.
    internal static TweenerCore<T1, T2, TPlugOptions> To<T1, T2, TPlugOptions>( ABSTweenPlugin<T1, T2, TPlugOptions> plugin , Func<T1> getter , Action<T1> setter , T2 endValue , float duration , object target )
      where TPlugOptions : struct
    {
      var t = new TweenerCore<T1, T2, TPlugOptions>( plugin , getter , setter , endValue , duration , target );
      TweenManager.AddActiveTween( t );
      return t;
    }
  }

  // The eases the game names, with DOTween's numbering.
  public enum Ease
  {
    Linear = 1,
    OutSine = 3,
    InOutSine = 4,
    OutQuad = 6,
    InOutQuad = 7,
    InCubic = 8,
    OutQuart = 12,
    OutQuint = 15,
    InExpo = 17,
    OutExpo = 18,
    InOutExpo = 19,
    OutCirc = 21,
    OutBack = 27,
  }
}
