// Stand-in for UnityEngine.Screen and Cursor (Unity is not here): the host sets the screen size.
namespace UnityEngine
{
  public static class Screen
  {
    public static int width = 1280;
    public static int height = 720;
  }

  public static class Cursor
  {
    public static Texture2D current { get; private set; }

    public static void SetCursor( Texture2D texture , Vector2 hotspot , CursorMode cursorMode )
    {
      current = texture;
    }
  }

  public enum CursorMode
  {
    Auto = 0,
    ForceSoftware = 1,
  }
}
