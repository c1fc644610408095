// Stand-in for DOTween's Transform and Light shortcuts (DG.Tweening; the DOTween package is not here). Each makes a tweener
// that plays on the next update and takes its start value when it starts, not here.
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
  public static class ShortcutExtensions
  {
    // World position; to the current position it still lasts the duration.
    public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove( this Transform target , Vector3 endValue , float duration )
    {
      return DOTween.To( Vector3Plugin.instance , () => target.position , x => target.position = x , endValue , duration , target );
    }

    public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveX( this Transform target , float endValue , float duration )
    {
      return MoveAxis( target , new Vector3( endValue , 0f , 0f ) , duration , AxisConstraint.X );
    }

    public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY( this Transform target , float endValue , float duration )
    {
      return MoveAxis( target , new Vector3( 0f , endValue , 0f ) , duration , AxisConstraint.Y );
    }

    public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveZ( this Transform target , float endValue , float duration )
    {
      return MoveAxis( target , new Vector3( 0f , 0f , endValue ) , duration , AxisConstraint.Z );
    }

    private static TweenerCore<Vector3, Vector3, VectorOptions> MoveAxis( Transform target , Vector3 endValue , float duration , AxisConstraint axis )
    {
      TweenerCore<Vector3, Vector3, VectorOptions> t = DOMove( target , endValue , duration );
      t.plugOptions.axisConstraint = axis;
      return t;
    }

    // Local euler angles, each axis the short way round.
    public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate( this Transform target , Vector3 endValue , float duration )
    {
      return DOTween.To( QuaternionPlugin.instance , () => target.localRotation , x => target.localRotation = x , endValue , duration , target );
    }

    // Local scale.
    public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale( this Transform target , Vector3 endValue , float duration )
    {
      return DOTween.To( Vector3Plugin.instance , () => target.localScale , x => target.localScale = x , endValue , duration , target );
    }

    // A light's colour and intensity.
    public static TweenerCore<Color, Color, ColorOptions> DOColor( this Light target , Color endValue , float duration )
    {
      return DOTween.To( ColorPlugin.instance , () => target.color , x => target.color = x , endValue , duration , target );
    }

    public static TweenerCore<float, float, FloatOptions> DOIntensity( this Light target , float endValue , float duration )
    {
      return DOTween.To( FloatPlugin.instance , () => target.intensity , x => target.intensity = x , endValue , duration , target );
    }
  }
}
