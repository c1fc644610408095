using UnityEngine;

/// <summary>
/// The right-click menu (UIPrefabs/MouseRightTipMenu); FindUIObject only creates it.
/// </summary>
public class MouseRightMenu : MonoBehaviour
{
}
