// Stand-in for UnityEngine.Time (Unity is not here): advanced by Engine.Frame with a fixed step.
namespace UnityEngine
{
  public static class Time
  {
    public static float deltaTime { get; private set; }
    public static float time { get; private set; }
    public static int frameCount { get; private set; }
    public static float timeScale { get; set; }

    static Time()
    {
      timeScale = 1f;
    }

    internal static void Advance( float step )
    {
      frameCount++;
      deltaTime = step;
      time += step;
    }
  }
}
