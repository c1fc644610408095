using UnityEngine;

/// <summary>
/// The right-click panel (UIPrefabs/MousRightShow); FindUIObject only creates it.
/// </summary>
public class MouseRightShowPanel : MonoBehaviour
{
}
