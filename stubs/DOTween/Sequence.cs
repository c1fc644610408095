// Stand-in for DOTween's Sequence (DG.Tweening; the DOTween package is not here): tweens inserted at times on one
// timeline. A nested tween runs only through its Sequence, starts (takes its start values) when the timeline first
// reaches its insert time, and fires its own onComplete when the timeline reaches or passes its end.
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using DG.Tweening.Core.Enums;

namespace DG.Tweening
{
  public sealed class Sequence : Tween
  {
    // By insert time (stable), once the Sequence has started.
    internal readonly List<Tween> sequencedTweens = new List<Tween>();

    internal Sequence()
    {
      easeType = Ease.Linear;
    }

    internal void DoInsert( Tween t , float atPosition )
    {
      TweenManager.AddActiveTweenToSequence( t );
      t.isSequenced = t.creationLocked = true;
      if( t.loops == -1 )
      {
        t.loops = 1;
      }
      t.autoKill = false;
      t.sequencedPosition = atPosition;
      t.sequencedEndPosition = atPosition + t.duration * t.loops;
      if( t.sequencedEndPosition > duration )
      {
        duration = t.sequencedEndPosition;
      }
      sequencedTweens.Add( t );
    }

    // An empty Sequence without a callback does not start (and is killed).
    internal override bool Startup()
    {
      if( sequencedTweens.Count == 0 && onComplete == null )
      {
        return false;
      }
      startupDone = true;
      for( int i = 1; i < sequencedTweens.Count; i++ )
      {
        Tween t = sequencedTweens[i];
        int j = i - 1;
        while( j >= 0 && sequencedTweens[j].sequencedPosition > t.sequencedPosition )
        {
          sequencedTweens[j + 1] = sequencedTweens[j];
          j--;
        }
        sequencedTweens[j + 1] = t;
      }
      return true;
    }

    // Plays the timeline from the previous position to the new one; each loop passed is played to its end, then
    // the nested tweens are rewound for the next loop.
    internal override bool ApplyTween( float prevPosition , int prevCompletedLoops , int newCompletedSteps , UpdateMode updateMode )
    {
      float prevPos = prevPosition;
      float newPos = position;
      if( easeType != Ease.Linear )
      {
        prevPos = duration * EaseManager.Evaluate( easeType , prevPos , duration , easeOvershootOrAmplitude );
        newPos = duration * EaseManager.Evaluate( easeType , newPos , duration , easeOvershootOrAmplitude );
      }
      float from = prevPos;
      float to = 0f;
      if( newCompletedSteps > 0 )
      {
        if( updateMode == UpdateMode.Update )
        {
          int loopsBefore = completedLoops;
          float positionBefore = position;
          for( int i = 0; i < newCompletedSteps; i++ )
          {
            if( i > 0 )
            {
              from = to;
            }
            to = duration;
            if( ApplyInternalCycle( from , to , updateMode ) )
            {
              return true;
            }
          }
          // A callback moved the Sequence: stop here.
          if( loopsBefore != completedLoops || positionBefore != position )
          {
            return !active;
          }
        }
        else
        {
          newCompletedSteps = 0;
        }
      }
      if( newCompletedSteps == 1 && isComplete )
      {
        return false;
      }
      if( newCompletedSteps > 0 && !isComplete )
      {
        from = 0f;
        if( to > 0f )
        {
          ApplyInternalCycle( duration , 0f , UpdateMode.Goto );
        }
        // A step landing exactly on a loop's end (frequent with the fixed frame step) leaves the position at the
        // end; the new loop is at its start, not played through a second time.
        if( position >= duration )
        {
          newPos = 0f;
        }
      }
      return ApplyInternalCycle( from , newPos , updateMode );
    }

    // Sends every nested tween whose span the move touches to its own time; backwards in reverse order.
    private bool ApplyInternalCycle( float fromPos , float toPos , UpdateMode updateMode )
    {
      bool wasPlaying = isPlaying;
      bool backwards = toPos < fromPos;
      int count = sequencedTweens.Count;
      for( int n = 0; n < count; n++ )
      {
        if( !active )
        {
          return true;
        }
        if( !isPlaying && wasPlaying )
        {
          return false;
        }
        int i = backwards ? count - 1 - n : n;
        Tween t = sequencedTweens[i];
        if( !t.active )
        {
          continue;
        }
        if( backwards )
        {
          if( t.sequencedEndPosition < toPos || t.sequencedPosition > fromPos || !t.startupDone )
          {
            continue;
          }
        }
        else if( t.sequencedPosition > toPos || ( t.sequencedPosition > 0f ? t.sequencedEndPosition <= fromPos : t.sequencedEndPosition < fromPos ) )
        {
          continue;
        }
        float gotoPos = toPos - t.sequencedPosition;
        if( !backwards && toPos >= t.sequencedEndPosition )
        {
          // Past its end (the subtraction can fall a hair short of it on the fixed frame step): at its end.
          gotoPos = t.duration * t.loops;
        }
        if( TweenManager.Goto( t , gotoPos < 0f ? 0f : gotoPos , updateMode ) )
        {
          // A nested tween failed (its target is gone): DOTween keeps the Sequence going without it, unless
          // it was all the Sequence held.
          if( count == 1 && onComplete == null )
          {
            return true;
          }
          TweenManager.Despawn( t );
          sequencedTweens.RemoveAt( i );
          count--;
          n--;
        }
      }
      return false;
    }
  }
}
