// Stand-in for Unity Standard Assets' FirstPersonController (the package is not here): while enabled, it walks
// its transform on the horizontal plane from the "Horizontal"/"Vertical" axes and turns it about the vertical
// axis with "Mouse X", as the real one does (without its character controller, gravity, jumping and head bob).
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityStandardAssets.Characters.FirstPerson
{
  public class FirstPersonController : MonoBehaviour
  {
    [SerializeField] private float m_WalkSpeed = 5f;
    [SerializeField] private float m_XSensitivity = 2f;

    private void Update()
    {
      float yRot = CrossPlatformInputManager.GetAxis( "Mouse X" ) * m_XSensitivity;
      transform.localRotation = transform.localRotation * Quaternion.Euler( 0f , yRot , 0f );

      float h = CrossPlatformInputManager.GetAxis( "Horizontal" );
      float v = CrossPlatformInputManager.GetAxis( "Vertical" );
      Vector3 forward = transform.forward;
      Vector3 right = transform.right;
      forward.y = 0f;
      right.y = 0f;
      Vector3 move = forward.normalized * v + right.normalized * h;
      if( move.sqrMagnitude > 1f )
      {
        move = move.normalized;
      }
      transform.position = transform.position + move * m_WalkSpeed * Time.deltaTime;
    }
  }
}
