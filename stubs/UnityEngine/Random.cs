// Stand-in for UnityEngine.Random (Unity is not here): a fixed seed, so runs repeat.
namespace UnityEngine
{
  public static class Random
  {
    private static System.Random s_random = new System.Random( 12345 );

    // Float range, both ends included.
    public static float Range( float min , float max ) { return min + (float)s_random.NextDouble() * ( max - min ); }

    // Int range, max excluded.
    public static int Range( int min , int max ) { return max > min ? s_random.Next( min , max ) : min; }

    public static float value { get { return (float)s_random.NextDouble(); } }
  }
}
