// Stand-in for UnityEngine.Mathf (Unity is not here).
using System;

namespace UnityEngine
{
  public static class Mathf
  {
    public static float Abs( float f ) { return Math.Abs( f ); }
    public static float Min( float a , float b ) { return a < b ? a : b; }
    public static int Min( int a , int b ) { return a < b ? a : b; }
    public static float Max( float a , float b ) { return a > b ? a : b; }
  }
}
