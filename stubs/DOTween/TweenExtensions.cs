// Stand-in for DOTween's settings and control extensions (DG.Tweening; the DOTween package is not here). As in
// DOTween, a null or killed receiver is tolerated (nothing happens), and a nested tween is controlled only
// through its Sequence.
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
  public static class TweenSettingsExtensions
  {
    public static T SetEase<T>( this T t , Ease ease ) where T : Tween
    {
      if( Valid( t ) )
      {
        t.easeType = ease;
      }
      return t;
    }

    // Total runs (1 = once, -1 = forever); 0 counts as 1. Refused once the tween has started or is nested.
    public static T SetLoops<T>( this T t , int loops ) where T : Tween
    {
      if( Valid( t ) && !t.creationLocked )
      {
        t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
      }
      return t;
    }

    // Replaces onComplete.
    public static T OnComplete<T>( this T t , TweenCallback action ) where T : Tween
    {
      if( Valid( t ) )
      {
        t.onComplete = action;
      }
      return t;
    }

    // Nests t at the time atPosition; the Sequence's duration grows to cover it. Refused (with DOTween's error)
    // for a null, killed or already nested tween, or when the Sequence has started.
    public static Sequence Insert( this Sequence s , float atPosition , Tween t )
    {
      if( !Valid( s ) )
      {
        return s;
      }
      string refusal = s.creationLocked ? "the Sequence has started and is now locked"
        : ReferenceEquals( t , null ) ? "the tween you're trying to add is NULL"
        : !t.active ? "the tween you're trying to add has been killed"
        : t.isSequenced ? "the tween you're trying to add is already nested inside a Sequence" : null;
      if( refusal != null )
      {
        Debug.LogError( "DOTween: " + refusal );
        return s;
      }
      s.DoInsert( t , atPosition );
      return s;
    }

    internal static bool Valid( Tween t )
    {
      return !ReferenceEquals( t , null ) && t.active;
    }
  }

  public static class TweenExtensions
  {
    // With complete, jumps to the end first (onComplete fires); an endless tween is only killed.
    public static void Kill( this Tween t , bool complete = false )
    {
      if( !Controllable( t ) )
      {
        return;
      }
      if( complete )
      {
        TweenManager.Complete( t );
        if( t.autoKill && t.loops >= 0 )
        {
          return;
        }
      }
      TweenManager.Despawn( t );
    }

    // Rewinds to the start and plays.
    public static void Restart( this Tween t , bool includeDelay = true )
    {
      // includeDelay is ignored here; in DOTween, false restarts the tween without its delay.
      if( Controllable( t ) )
      {
        TweenManager.Restart( t );
      }
    }

    public static T Pause<T>( this T t ) where T : Tween
    {
      if( Controllable( t ) )
      {
        TweenManager.Pause( t );
      }
      return t;
    }

    // Does nothing on a completed tween.
    public static T Play<T>( this T t ) where T : Tween
    {
      if( Controllable( t ) )
      {
        TweenManager.Play( t );
      }
      return t;
    }

    public static bool IsPlaying( this Tween t )
    {
      return TweenSettingsExtensions.Valid( t ) && t.isPlaying;
    }

    public static float Duration( this Tween t , bool includeLoops = true )
    {
      if( !TweenSettingsExtensions.Valid( t ) )
      {
        return 0f;
      }
      if( includeLoops )
      {
        return t.loops == -1 ? float.PositiveInfinity : t.duration * t.loops;
      }
      return t.duration;
    }

    // The time played, over the completed loops too.
    public static float Elapsed( this Tween t , bool includeLoops = true )
    {
      if( !TweenSettingsExtensions.Valid( t ) )
      {
        return 0f;
      }
      if( includeLoops )
      {
        int loopsToCount = t.position >= t.duration ? t.completedLoops - 1 : t.completedLoops;
        return loopsToCount * t.duration + t.position;
      }
      return t.position;
    }

    private static bool Controllable( Tween t )
    {
      return TweenSettingsExtensions.Valid( t ) && !t.isSequenced;
    }
  }
}
