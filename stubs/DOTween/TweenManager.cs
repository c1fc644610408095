// Stand-in for DOTween's TweenManager (DG.Tweening.Core; the DOTween package is not here): the playing tweens,
// moved on once a frame by the player loop (Engine.Frame), and the jumps that the control methods make.
using System;
using System.Collections.Generic;
using DG.Tweening.Core.Enums;

namespace DG.Tweening.Core
{
  internal static class TweenManager
  {
    // Tweens that run on their own: not nested in a Sequence, not killed.
    private static List<Tween> s_activeTweens = new List<Tween>();

    internal static void AddActiveTween( Tween t )
    {
      s_activeTweens.Add( t );
    }

    // The tween now runs inside a Sequence only.
    internal static void AddActiveTweenToSequence( Tween t )
    {
      s_activeTweens.Remove( t );
    }

    // One step of the player loop: every playing tween advances by deltaTime; the completed ones are killed.
    internal static void Update( float deltaTime )
    {
      if( deltaTime <= 0f )
      {
        return;
      }
      foreach( Tween t in s_activeTweens.ToArray() )
      {
        if( !t.active || !t.isPlaying )
        {
          continue;
        }
        t.creationLocked = true;
        if( !t.startupDone && !t.Startup() )
        {
          Despawn( t );
          continue;
        }
        float toPosition = t.position;
        bool wasEndPosition = toPosition >= t.duration;
        int toCompletedLoops = t.completedLoops;
        if( t.duration <= 0f )
        {
          toPosition = 0f;
          toCompletedLoops = t.loops == -1 ? t.completedLoops + 1 : t.loops;
        }
        else
        {
          toPosition += deltaTime;
          while( toPosition >= t.duration && ( t.loops == -1 || toCompletedLoops < t.loops ) )
          {
            toPosition -= t.duration;
            toCompletedLoops++;
          }
          if( wasEndPosition )
          {
            toCompletedLoops--;
          }
          if( t.loops != -1 && toCompletedLoops >= t.loops )
          {
            toPosition = t.duration;
          }
        }
        if( DoGoto( t , toPosition , toCompletedLoops , UpdateMode.Update ) )
        {
          Despawn( t );
        }
      }
    }

    // Puts the tween at a position of a loop; true when it must be killed (completed with autoKill, or failed).
    internal static bool DoGoto( Tween t , float toPosition , int toCompletedLoops , UpdateMode updateMode )
    {
      if( !t.startupDone && !t.Startup() )
      {
        return true;
      }
      float prevPosition = t.position;
      int prevCompletedLoops = t.completedLoops;
      bool wasComplete = t.isComplete;
      t.completedLoops = toCompletedLoops;
      if( t.loops != -1 )
      {
        t.isComplete = t.completedLoops == t.loops;
      }
      int newCompletedSteps = 0;
      if( updateMode == UpdateMode.Update )
      {
        newCompletedSteps = Math.Max( 0 , t.completedLoops - prevCompletedLoops );
      }
      else if( t is Sequence )
      {
        newCompletedSteps = Math.Abs( prevCompletedLoops - toCompletedLoops );
      }
      t.position = toPosition;
      if( t.position > t.duration )
      {
        t.position = t.duration;
      }
      else if( t.position <= 0f )
      {
        t.position = t.completedLoops > 0 || t.isComplete ? t.duration : 0f;
      }
      if( t.isPlaying )
      {
        t.isPlaying = !t.isComplete;
      }
      if( t.ApplyTween( prevPosition , prevCompletedLoops , newCompletedSteps , updateMode ) )
      {
        return true;
      }
      if( t.isComplete && !wasComplete && t.onComplete != null )
      {
        OnTweenCallback( t.onComplete );
      }
      return t.autoKill && t.isComplete;
    }

    // Sends a tween (a nested one) to a time counted over all its loops; it is left not playing.
    internal static bool Goto( Tween t , float to , UpdateMode updateMode )
    {
      t.isPlaying = false;
      int toCompletedLoops = t.duration <= 0f ? 1 : (int)Math.Floor( to / t.duration );
      float toPosition = t.duration <= 0f ? 0f : to % t.duration;
      if( t.loops != -1 && ( toCompletedLoops >= t.loops || to >= t.duration * t.loops ) )
      {
        toCompletedLoops = t.loops;
        toPosition = t.duration;
      }
      else if( toPosition >= t.duration )
      {
        toPosition = 0f;
      }
      return DoGoto( t , toPosition , toCompletedLoops , updateMode );
    }

    // Jumps to the end of the last loop (the nested tweens and the tween fire onComplete), then kills it if autoKill.
    internal static bool Complete( Tween t )
    {
      if( t.loops == -1 || t.isComplete )
      {
        return false;
      }
      DoGoto( t , t.duration , t.loops , UpdateMode.Goto );
      t.isPlaying = false;
      if( t.autoKill )
      {
        Despawn( t );
      }
      return true;
    }

    // Back to the start (a tween that never started takes its start values now), not playing.
    internal static void Restart( Tween t )
    {
      t.isPlaying = false;
      if( t.position > 0f || t.completedLoops > 0 || !t.startupDone )
      {
        DoGoto( t , 0f , 0 , UpdateMode.Goto );
      }
      t.isPlaying = true;
    }

    internal static void Play( Tween t )
    {
      if( !t.isPlaying && !t.isComplete )
      {
        t.isPlaying = true;
      }
    }

    internal static void Pause( Tween t )
    {
      t.isPlaying = false;
    }

    // Kills the tween and, for a Sequence, the tweens nested in it.
    internal static void Despawn( Tween t )
    {
      t.active = false;
      t.isPlaying = false;
      s_activeTweens.Remove( t );
      var s = t as Sequence;
      if( s != null )
      {
        foreach( Tween nested in s.sequencedTweens )
        {
          Despawn( nested );
        }
      }
    }

    // DOTween's safe mode: an exception in a callback does not stop the tweens; here it is logged as an error.
    internal static void OnTweenCallback( TweenCallback callback )
    {
      try
      {
        callback();
      }
      catch( Exception e )
      {
        UnityEngine.Engine.LogException( e );
      }
    }
  }
}

namespace DG.Tweening.Core.Enums
{
  // Update: a step of the player loop, every loop passed is played through. Goto: a jump (Restart, Complete).
  internal enum UpdateMode
  {
    Update,
    Goto,
  }
}
