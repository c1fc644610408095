// Stand-in for DOTween's value plugins and their options (DG.Tweening.Plugins*; the DOTween package is not here):
// how a Vector3 (position, scale, one axis of them), a rotation given in euler angles, a colour and a float are
// interpolated.
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Plugins.Core
{
  internal abstract class ABSTweenPlugin<T1, T2, TPlugOptions> where TPlugOptions : struct
  {
    internal abstract T2 ConvertToStartValue( T1 value );

    internal abstract void SetChangeValue( TweenerCore<T1, T2, TPlugOptions> t );

    // Sets startValue + changeValue * easeVal (easeVal may leave 0..1, as OutBack does).
    internal abstract void EvaluateAndApply( TweenerCore<T1, T2, TPlugOptions> t , float easeVal );
  }
}

namespace DG.Tweening.Plugins.Options
{
  // DOMoveX/Y/Z tween one axis and leave the others as they are at each step.
  internal enum AxisConstraint
  {
    None = 0,
    X = 2,
    Y = 4,
    Z = 8,
  }

  /// <summary>
  /// DOTween's VectorOptions also carries a snapping flag that rounds values to whole numbers; this
  /// stub keeps only the axis constraint, so its vectors are never rounded.
  /// </summary>
  public struct VectorOptions
  {
    internal AxisConstraint axisConstraint;
  }

  // Only DOTween's default RotateMode.Fast is used: the shortest way to the end angles, so no option is kept.
  public struct QuaternionOptions
  {
  }

  /// <summary>
  /// DOTween's ColorOptions holds alphaOnly, which makes a tween change only alpha; this stub has
  /// none, so every colour tween changes all four channels.
  /// </summary>
  public struct ColorOptions
  {
  }

  /// <summary>
  /// DOTween's FloatOptions has a snapping flag for whole-number values; here floats are never
  /// rounded.
  /// </summary>
  public struct FloatOptions
  {
  }
}

namespace DG.Tweening.Plugins
{
  using DG.Tweening.Plugins.Core;
  using DG.Tweening.Plugins.Options;

  internal sealed class Vector3Plugin : ABSTweenPlugin<Vector3, Vector3, VectorOptions>
  {
    internal static readonly Vector3Plugin instance = new Vector3Plugin();

    internal override Vector3 ConvertToStartValue( Vector3 value ) { return value; }

    internal override void SetChangeValue( TweenerCore<Vector3, Vector3, VectorOptions> t )
    {
      Vector3 change = t.endValue - t.startValue;
      switch( t.plugOptions.axisConstraint )
      {
        case AxisConstraint.X: change = new Vector3( change.x , 0f , 0f ); break;
        case AxisConstraint.Y: change = new Vector3( 0f , change.y , 0f ); break;
        case AxisConstraint.Z: change = new Vector3( 0f , 0f , change.z ); break;
      }
      t.changeValue = change;
    }

    internal override void EvaluateAndApply( TweenerCore<Vector3, Vector3, VectorOptions> t , float easeVal )
    {
      Vector3 value = t.startValue + t.changeValue * easeVal;
      if( t.plugOptions.axisConstraint != AxisConstraint.None )
      {
        Vector3 now = t.getter();
        switch( t.plugOptions.axisConstraint )
        {
          case AxisConstraint.X: now.x = value.x; break;
          case AxisConstraint.Y: now.y = value.y; break;
          case AxisConstraint.Z: now.z = value.z; break;
        }
        value = now;
      }
      t.setter( value );
    }
  }

  // Start and end are euler angles; each axis turns the short way (at most 180 degrees).
  internal sealed class QuaternionPlugin : ABSTweenPlugin<Quaternion, Vector3, QuaternionOptions>
  {
    internal static readonly QuaternionPlugin instance = new QuaternionPlugin();

    internal override Vector3 ConvertToStartValue( Quaternion value ) { return value.eulerAngles; }

    internal override void SetChangeValue( TweenerCore<Quaternion, Vector3, QuaternionOptions> t )
    {
      Vector3 change = new Vector3( Wrap( t.endValue.x ) , Wrap( t.endValue.y ) , Wrap( t.endValue.z ) ) - t.startValue;
      t.changeValue = new Vector3( Shortest( change.x ) , Shortest( change.y ) , Shortest( change.z ) );
    }

    private static float Wrap( float angle ) { return angle > 360f ? angle % 360f : angle; }

    private static float Shortest( float change )
    {
      float abs = change > 0f ? change : -change;
      if( abs > 180f )
      {
        return change > 0f ? -( 360f - abs ) : 360f - abs;
      }
      return change;
    }

    internal override void EvaluateAndApply( TweenerCore<Quaternion, Vector3, QuaternionOptions> t , float easeVal )
    {
      t.setter( Quaternion.Euler( t.startValue + t.changeValue * easeVal ) );
    }
  }

  internal sealed class ColorPlugin : ABSTweenPlugin<Color, Color, ColorOptions>
  {
    internal static readonly ColorPlugin instance = new ColorPlugin();

    internal override Color ConvertToStartValue( Color value ) { return value; }

    internal override void SetChangeValue( TweenerCore<Color, Color, ColorOptions> t )
    {
      t.changeValue = new Color( t.endValue.r - t.startValue.r , t.endValue.g - t.startValue.g , t.endValue.b - t.startValue.b , t.endValue.a - t.startValue.a );
    }

    internal override void EvaluateAndApply( TweenerCore<Color, Color, ColorOptions> t , float easeVal )
    {
      Color s = t.startValue, c = t.changeValue;
      t.setter( new Color( s.r + c.r * easeVal , s.g + c.g * easeVal , s.b + c.b * easeVal , s.a + c.a * easeVal ) );
    }
  }

  internal sealed class FloatPlugin : ABSTweenPlugin<float, float, FloatOptions>
  {
    internal static readonly FloatPlugin instance = new FloatPlugin();

    internal override float ConvertToStartValue( float value ) { return value; }

    internal override void SetChangeValue( TweenerCore<float, float, FloatOptions> t ) { t.changeValue = t.endValue - t.startValue; }

    internal override void EvaluateAndApply( TweenerCore<float, float, FloatOptions> t , float easeVal )
    {
      t.setter( t.startValue + t.changeValue * easeVal );
    }
  }
}
