// Stand-in for Cinemachine's CinemachineBrain (the Cinemachine package is not here): the component on the main
// camera that lets virtual cameras drive it. While enabled, after the frame's updates it puts its camera where the
// live virtual camera is: at its Follow target, looking at its LookAt target (no blends, no damping). Disabled,
// it leaves the camera where it is.
using UnityEngine;

namespace Cinemachine
{
  public class CinemachineBrain : MonoBehaviour
  {
    private void LateUpdate()
    {
      CinemachineVirtualCamera live = FindObjectOfType<CinemachineVirtualCamera>();
      if( live == null || !live.enabled )
      {
        return;
      }
      if( live.m_Follow != null )
      {
        transform.position = live.m_Follow.position;
      }
      if( live.m_LookAt != null )
      {
        transform.LookAt( live.m_LookAt );
      }
    }
  }
}
