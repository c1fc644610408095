// Stand-in for DOTween's Tween and Tweener (DG.Tweening; the DOTween package is not here). The state that
// DOTween keeps for every tween; TweenManager moves it on, Tweener and Sequence apply it.
using DG.Tweening.Core.Enums;

namespace DG.Tweening
{
  public abstract class Tween
  {
    // Called once when the tween completes (after the nested tweens' own, for a Sequence).
    public TweenCallback onComplete;

    internal object target;
    internal float duration;
    internal int loops = 1;
    internal Ease easeType;
    internal float easeOvershootOrAmplitude = DOTween.defaultEaseOvershootOrAmplitude;
    internal bool autoKill = true;
    internal bool active = true;
    internal bool isPlaying = true;
    internal bool isComplete;
    internal bool startupDone;
    internal bool creationLocked;
    internal bool isSequenced;
    internal float position;
    internal int completedLoops;
    internal float sequencedPosition;
    internal float sequencedEndPosition;

    // Takes the start values; false when the tween cannot run (its target is gone, an empty Sequence).
    internal abstract bool Startup();

    // Applies the tween at its position; true when it failed and must be killed.
    internal abstract bool ApplyTween( float prevPosition , int prevCompletedLoops , int newCompletedSteps , UpdateMode updateMode );
  }

  public abstract class Tweener : Tween
  {
    internal Tweener()
    {
      easeType = DOTween.defaultEaseType;
    }

    // DOTween's safe mode: a tween whose Unity target was destroyed stops without an error.
    internal bool TargetMissing()
    {
      var obj = target as UnityEngine.Object;
      if( ReferenceEquals( obj , null ) || obj )
      {
        return false;
      }
      UnityEngine.Debug.LogWarning( "DOTween: the target of a tween was destroyed; the tween is killed" );
      return true;
    }
  }
}
