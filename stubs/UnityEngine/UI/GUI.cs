// Stand-in for UnityEngine.GUI and GUIStyle, the immediate-mode GUI (Unity is not here). Nothing is drawn; a button
// answers the host's mouse. GUI rects have their origin at the top left with y down, the mouse y up.
namespace UnityEngine
{
  public static class GUI
  {
    private static Color s_Color = Color.white;

    public static Color color { get { return s_Color; } set { s_Color = value; } }

    // True in the frame the host lets go of the left mouse button inside the rect.
    public static bool Button( Rect position , Texture image , GUIStyle style )
    {
      Vector3 mouse = Input.mousePosition;
      return Input.GetMouseButtonUp( 0 ) && position.Contains( new Vector2( mouse.x , Screen.height - mouse.y ) );
    }
  }

  public class GUIStyle
  {
  }
}
