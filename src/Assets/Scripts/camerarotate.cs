using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Mouse look up and down for the first-person player (the controller turns the body with "Mouse X"): turns the
/// player's camera about its x axis with "Mouse Y", within the limits; still while the player may not move.
/// </summary>
public class camerarotate : MonoBehaviour
{
    [SerializeField] private float m_Sensitivity = 2.0f;
    [SerializeField] private float m_MinAngle = -80.0f;
    [SerializeField] private float m_MaxAngle = 80.0f;

    private Transform m_Camera;

    void Start()
    {
        Camera cam = GetComponentInChildren<Camera>();
        if (cam)
        {
            m_Camera = cam.transform;
        }
    }

    void Update()
    {
        float mouseY = CrossPlatformInputManager.GetAxis("Mouse Y");
        if (m_Camera == null || HtcInput.DisablePlayerMove || mouseY == 0.0f)
        {
            return;
        }
        // the present angle, as others (the tour, the grow animation) may have set the camera
        float angle = m_Camera.localEulerAngles.x;
        if (angle > 180.0f)
        {
            angle -= 360.0f;
        }
        angle = Mathf.Clamp(angle - mouseY * m_Sensitivity, m_MinAngle, m_MaxAngle);
        m_Camera.localRotation = Quaternion.Euler(angle, 0.0f, 0.0f);
    }
}
