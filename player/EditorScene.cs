// The "editor" scene (the editor) as the Unity scene held it, with only what the code finds (Resources/Scenes/editor.txt):
// the main camera, the grow animation's "VirtualCamera", "Environmental" with "SorptionNode", the EventSystem, and
// the main canvas with FindUIObject, whose Awake finds the panels and starts the editor. The 3D properties panel is a
// prefab of its own (UIPrefabs/BottomPanel) put in the canvas first.
using UnityEngine;

public static class EditorScene
{
  public static void Build()
  {
    GameObject scene = Object.Instantiate( Resources.Load<GameObject>( "Scenes/editor" ) );
    // Put in while the root is still inactive, so the panel is already there when the canvas wakes
    // and FindUIObject's Awake looks for it.
    Object.Instantiate( Resources.Load<GameObject>( "UIPrefabs/BottomPanel" ) , scene.transform.Find( "Canvas/3DUIRoot/RightPanel/ViewPort" ) ).name = "BottomPanel";
    // its children are the scene's root objects; each wakes as it leaves the inactive root, the canvas last
    foreach( Transform root in scene.transform )
    {
      root.SetParent( null );
    }
    // Only the emptied holder is left to destroy.
    Object.DestroyImmediate( scene );
  }
}
