// "dump [PATH]": the scene tree as text, the stand-in for a screen: names, active state, components, positions,
// sizes, and the values a player would see (texts, slider values, toggles) or hear (music).
using System;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Dump
{
  /// <summary>
  /// With a null path every root the engine returns is printed with its subtree; otherwise
  /// GameObject.Find resolves the path, and a miss prints a notice instead of throwing.
  /// </summary>
  public static void Print( string path )
  {
    if( path == null )
    {
      foreach( GameObject root in Engine.Roots() )
      {
        Print( root.transform , 0 );
      }
      return;
    }
    GameObject go = GameObject.Find( path );
    if( go == null )
    {
      Console.WriteLine( "no object " + path );
      return;
    }
    Print( go.transform , 0 );
  }

  /// <summary>
  /// Writes one line for t, then recurses into each child one level deeper, so each level indents
  /// two more spaces: a grandchild of a root starts with four.
  /// </summary>
  private static void Print( Transform t , int depth )
  {
    var line = new StringBuilder();
    line.Append( new string( ' ' , depth * 2 ) ).Append( t.gameObject.name );
    if( !t.gameObject.activeSelf )
    {
      line.Append( " [inactive]" );
    }
    // UI objects report anchored position, rect size and world position cut to x and y; other
    // objects report world position and local rotation.
    var rt = t as RectTransform;
    if( rt != null )
    {
      line.Append( " pos=" ).Append( rt.anchoredPosition ).Append( " size=" ).Append( rt.rect.size ).Append( " screen=" ).Append( (Vector2)rt.position );
    }
    else
    {
      line.Append( " pos=" ).Append( t.position ).Append( " rot=" ).Append( t.localEulerAngles );
    }
    foreach( Component c in t.gameObject.GetComponents<Component>() )
    {
      // RectTransform derives from Transform, so this skips it too; its data is already on the
      // line.
      if( c is Transform )
      {
        continue;
      }
      line.Append( " | " ).Append( c.GetType().Name );
      var b = c as Behaviour;
      if( b != null && !b.enabled )
      {
        line.Append( "(disabled)" );
      }
      Values( c , line );
    }
    Console.WriteLine( line.ToString() );
    foreach( Transform child in t )
    {
      Print( child , depth + 1 );
    }
  }

  /// <summary>
  /// Finds public instance properties named text, value or isOn by reflection and prints only those
  /// of primitive or string type, in invariant culture, so a Slider at half prints "value=0.5"
  /// whatever the locale.
  /// </summary>
  private static void Values( Component c , StringBuilder line )
  {
    foreach( string name in new[] { "text" , "value" , "isOn" } )
    {
      PropertyInfo p = c.GetType().GetProperty( name , BindingFlags.Instance | BindingFlags.Public );
      if( p != null && p.CanRead && ( p.PropertyType.IsPrimitive || p.PropertyType == typeof( string ) ) )
      {
        line.Append( " " ).Append( name ).Append( "=" ).Append( Convert.ToString( p.GetValue( c , null ) , System.Globalization.CultureInfo.InvariantCulture ) );
      }
    }
    // a see-through graphic (a fade overlay)
    var graphic = c as UnityEngine.UI.Graphic;
    // Only partly transparent graphics print alpha, with two decimals: 0.5 gives "alpha=0.50".
    if( graphic != null && graphic.color.a < 1f )
    {
      line.Append( " alpha=" ).Append( graphic.color.a.ToString( "0.00" , System.Globalization.CultureInfo.InvariantCulture ) );
    }
    // what a listener would hear
    var audio = c as AudioSource;
    if( audio != null )
    {
      line.Append( " clip=" ).Append( audio.clip != null ? audio.clip.name : "none" ).Append( audio.isPlaying ? " playing" : string.Empty );
    }
  }
}
