// Stand-in for UnityEngine.Quaternion (Unity is not here). Euler angles in Unity's order: Z, then X, then Y.
using System;

namespace UnityEngine
{
  public struct Quaternion
  {
    public float x;
    public float y;
    public float z;
    public float w;

    public Quaternion( float x , float y , float z , float w )
    {
      this.x = x;
      this.y = y;
      this.z = z;
      this.w = w;
    }

    public static Quaternion identity { get { return new Quaternion( 0f , 0f , 0f , 1f ); } }

    public static Quaternion AngleAxis( float angle , Vector3 axis )
    {
      Vector3 n = axis.normalized;
      double half = angle * Math.PI / 360.0;
      float s = (float)Math.Sin( half );
      return new Quaternion( n.x * s , n.y * s , n.z * s , (float)Math.Cos( half ) );
    }

    public static Quaternion Euler( float x , float y , float z )
    {
      return AngleAxis( y , Vector3.up ) * AngleAxis( x , Vector3.right ) * AngleAxis( z , Vector3.forward );
    }

    public static Quaternion Euler( Vector3 euler ) { return Euler( euler.x , euler.y , euler.z ); }

    public static Quaternion Inverse( Quaternion q ) { return new Quaternion( -q.x , -q.y , -q.z , q.w ); }

    // Rotation whose forward is the given direction and whose up is as near the given up as it can be.
    public static Quaternion LookRotation( Vector3 forward , Vector3 upwards )
    {
      Vector3 f = forward.normalized;
      if( f.sqrMagnitude < 1e-10f )
      {
        // A zero forward gives identity silently, whereas Unity also returns identity but logs
        // that the look rotation viewing vector is zero.
        return identity;
      }
      Vector3 r = Vector3.Cross( upwards , f ).normalized;
      if( r.sqrMagnitude < 1e-10f )
      {
        r = Vector3.Cross( Vector3.forward , f ).normalized;
      }
      Vector3 u = Vector3.Cross( f , r );
      float trace = r.x + u.y + f.z;
      Quaternion q;
      if( trace > 0f )
      {
        float s = (float)Math.Sqrt( trace + 1f ) * 2f;
        q = new Quaternion( ( u.z - f.y ) / s , ( f.x - r.z ) / s , ( r.y - u.x ) / s , 0.25f * s );
      }
      else if( r.x > u.y && r.x > f.z )
      {
        float s = (float)Math.Sqrt( 1f + r.x - u.y - f.z ) * 2f;
        q = new Quaternion( 0.25f * s , ( u.x + r.y ) / s , ( f.x + r.z ) / s , ( u.z - f.y ) / s );
      }
      else if( u.y > f.z )
      {
        float s = (float)Math.Sqrt( 1f + u.y - r.x - f.z ) * 2f;
        q = new Quaternion( ( u.x + r.y ) / s , 0.25f * s , ( f.y + u.z ) / s , ( f.x - r.z ) / s );
      }
      else
      {
        float s = (float)Math.Sqrt( 1f + f.z - r.x - u.y ) * 2f;
        q = new Quaternion( ( f.x + r.z ) / s , ( f.y + u.z ) / s , 0.25f * s , ( r.y - u.x ) / s );
      }
      return q;
    }

    // Euler angles in degrees, each in [0, 360).
    public Vector3 eulerAngles
    {
      get
      {
        Vector3 f = this * Vector3.forward;
        Vector3 u = this * Vector3.up;
        Vector3 r = this * Vector3.right;
        double ex = Math.Asin( Math.Max( -1.0 , Math.Min( 1.0 , -f.y ) ) );
        double ey, ez;
        if( Math.Abs( f.y ) < 0.9999 )
        {
          ey = Math.Atan2( f.x , f.z );
          ez = Math.Atan2( r.y , u.y );
        }
        else
        {
          ey = Math.Atan2( -r.z , r.x );
          ez = 0;
        }
        return new Vector3( Wrap( ex ) , Wrap( ey ) , Wrap( ez ) );
      }
      set { this = Euler( value ); }
    }

    private static float Wrap( double radians )
    {
      double d = radians * 180.0 / Math.PI;
      d %= 360.0;
      if( d < 0 ) d += 360.0;
      if( d >= 359.9995 ) d = 0;
      return (float)d;
    }

    public static Quaternion operator *( Quaternion a , Quaternion b )
    {
      return new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y ,
        a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z ,
        a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x ,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z );
    }

    public static Vector3 operator *( Quaternion q , Vector3 v )
    {
      float x2 = q.x * 2f, y2 = q.y * 2f, z2 = q.z * 2f;
      float xx = q.x * x2, yy = q.y * y2, zz = q.z * z2;
      float xy = q.x * y2, xz = q.x * z2, yz = q.y * z2;
      float wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
      return new Vector3(
        ( 1f - ( yy + zz ) ) * v.x + ( xy - wz ) * v.y + ( xz + wy ) * v.z ,
        ( xy + wz ) * v.x + ( 1f - ( xx + zz ) ) * v.y + ( yz - wx ) * v.z ,
        ( xz - wy ) * v.x + ( yz + wx ) * v.y + ( 1f - ( xx + yy ) ) * v.z );
    }

    public static bool operator ==( Quaternion a , Quaternion b )
    {
      // Because of the absolute value, q and -q compare equal here; Unity compares the plain dot
      // product against the same threshold, so there they are unequal.
      return Math.Abs( a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w ) > 0.999999f;
    }

    public static bool operator !=( Quaternion a , Quaternion b ) { return !( a == b ); }

    public override bool Equals( object other ) { return other is Quaternion && this == (Quaternion)other; }

    public override int GetHashCode() { return x.GetHashCode() ^ ( y.GetHashCode() << 2 ) ^ ( z.GetHashCode() >> 2 ) ^ ( w.GetHashCode() >> 1 ); }

    public override string ToString()
    {
      return string.Format( System.Globalization.CultureInfo.InvariantCulture , "({0:F1}, {1:F1}, {2:F1}, {3:F1})" , x , y , z , w );
    }
  }
}
