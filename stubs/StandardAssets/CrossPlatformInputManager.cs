// Stand-in for Unity Standard Assets' CrossPlatformInputManager (the package is not here): with no virtual
// (touch) controls, its axes are Unity's input axes.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
  public static class CrossPlatformInputManager
  {
    public static float GetAxis( string name )
    {
      return Input.GetAxis( name );
    }
  }
}
