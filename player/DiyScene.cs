// The "diy" scene (the viewer) as the Unity scene held it, with only what the code finds (Resources/Scenes/diy.txt):
// "LoadDiyScene" (the loader: its canvas with the loading group, title, text, slider and the error text),
// "gameplay" (the disabled diyScene; Player, tagged, with MovePath, FPSController with FirstPersonController and
// camerarotate, and its camera, tagged MainCamera, with CinemachineBrain and VRCameraFade; the music; the canvas with Largemap,
// SmallMap, TipGroup, MobileSingleStickControl and the fade overlay), "VirtualCamera" for the grow animation, and the EventSystem.
// LoadDiyScene wakes at once and loads the case (prefs diycaseid ...) from the first frame on.
using UnityEngine;

public static class DiyScene
{
  public static void Build()
  {
    GameObject scene = Object.Instantiate( Resources.Load<GameObject>( "Scenes/diy" ) );
    // its children are the scene's root objects
    foreach( Transform root in scene.transform )
    {
      root.SetParent( null );
    }
    Object.DestroyImmediate( scene );
  }
}
