// Stand-in for Cinemachine's CinemachineBrain (the Cinemachine package is not here): the component on the main
// camera that lets virtual cameras drive it. Nothing is computed here; the game only turns it on and off and
// moves the camera's transform itself.
using UnityEngine;

namespace Cinemachine
{
  public class CinemachineBrain : MonoBehaviour
  {
  }
}
