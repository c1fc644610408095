// Stand-in for DOTween's EaseManager (DG.Tweening.Core.Easing; the DOTween package is not here): the eases the
// game uses, by the standard (Penner) formulas that DOTween uses, from the time and the duration.
using System;

namespace DG.Tweening.Core.Easing
{
  internal static class EaseManager
  {
    private const float PiOver2 = (float)( Math.PI * 0.5 );

    // 0 at time 0 and 1 at the duration; OutBack overshoots past 1 by overshootOrAmplitude.
    internal static float Evaluate( Ease easeType , float time , float duration , float overshootOrAmplitude )
    {
      float t = time / duration;
      switch( easeType )
      {
        case Ease.Linear:
          return t;
        case Ease.OutSine:
          return (float)Math.Sin( t * PiOver2 );
        case Ease.InOutSine:
          return (float)( -0.5 * ( Math.Cos( Math.PI * t ) - 1 ) );
        case Ease.InOutQuad:
          t *= 2f;
          if( t < 1f )
          {
            return 0.5f * t * t;
          }
          t -= 1f;
          return -0.5f * ( t * ( t - 2f ) - 1f );
        case Ease.InCubic:
          return t * t * t;
        case Ease.OutQuart:
          t -= 1f;
          return -( t * t * t * t - 1f );
        case Ease.OutQuint:
          t -= 1f;
          return t * t * t * t * t + 1f;
        case Ease.InExpo:
          return time == 0f ? 0f : (float)Math.Pow( 2 , 10 * ( t - 1 ) );
        case Ease.OutExpo:
          return time == duration ? 1f : (float)( -Math.Pow( 2 , -10 * t ) + 1 );
        case Ease.InOutExpo:
          if( time == 0f )
          {
            return 0f;
          }
          if( time == duration )
          {
            return 1f;
          }
          t *= 2f;
          if( t < 1f )
          {
            return (float)( 0.5 * Math.Pow( 2 , 10 * ( t - 1 ) ) );
          }
          return (float)( 0.5 * ( -Math.Pow( 2 , -10 * ( t - 1 ) ) + 2 ) );
        case Ease.OutCirc:
          t -= 1f;
          return (float)Math.Sqrt( 1 - t * t );
        case Ease.OutBack:
          t -= 1f;
          return t * t * ( ( overshootOrAmplitude + 1f ) * t + overshootOrAmplitude ) + 1f;
        default:
          // OutQuad, DOTween's default ease.
          return -t * ( t - 2f );
      }
    }
  }
}
