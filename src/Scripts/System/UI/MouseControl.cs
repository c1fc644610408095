using UnityEngine;

/// <summary>
/// The editor camera's mouse control in the scene; FindUIObject only finds it.
/// </summary>
public class MouseControl : MonoBehaviour
{
}
