// Stand-in for UnityEngine.Color (Unity is not here). ToString gives "RGBA(r, g, b, a)" with 3 decimals, as Unity does.
namespace UnityEngine
{
  public struct Color
  {
    public float r;
    public float g;
    public float b;
    public float a;

    public Color( float r , float g , float b , float a )
    {
      this.r = r;
      this.g = g;
      this.b = b;
      this.a = a;
    }

    public Color( float r , float g , float b ) : this( r , g , b , 1f )
    {
    }

    public static Color white { get { return new Color( 1f , 1f , 1f , 1f ); } }
    public static Color black { get { return new Color( 0f , 0f , 0f , 1f ); } }

    public static Color operator *( Color c , float d ) { return new Color( c.r * d , c.g * d , c.b * d , c.a * d ); }
    public static Color operator *( Color a , Color b ) { return new Color( a.r * b.r , a.g * b.g , a.b * b.b , a.a * b.a ); }

    public static bool operator ==( Color a , Color b )
    {
      return new Vector4( a.r , a.g , a.b , a.a ) == new Vector4( b.r , b.g , b.b , b.a );
    }

    public static bool operator !=( Color a , Color b ) { return !( a == b ); }

    /// <summary>
    /// Equals goes through == here; Unity's Color.Equals compares each channel exactly.
    /// </summary>
    public override bool Equals( object other ) { return other is Color && this == (Color)other; }

    public override int GetHashCode() { return r.GetHashCode() ^ ( g.GetHashCode() << 2 ) ^ ( b.GetHashCode() >> 2 ) ^ ( a.GetHashCode() >> 1 ); }

    public override string ToString()
    {
      return string.Format( System.Globalization.CultureInfo.InvariantCulture , "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})" , r , g , b , a );
    }
  }
}
