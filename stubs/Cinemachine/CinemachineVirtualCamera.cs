// Stand-in for Cinemachine's CinemachineVirtualCamera (the Cinemachine package is not here): a camera pose for the
// CinemachineBrain, set in the scene: the target it follows (held, as "hard lock to target") and the one it aims at.
using UnityEngine;

namespace Cinemachine
{
  /// <summary>
  /// This stub only holds the two targets; in Cinemachine this class also drives the camera's pose.
  /// </summary>
  public class CinemachineVirtualCamera : MonoBehaviour
  {
    public Transform m_LookAt;
    public Transform m_Follow;
  }
}
