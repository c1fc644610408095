using UnityEngine;

/// <summary>
/// The 2D hall's style panel (2DHall/UIPrefabe/StyleShowPanle); FindUIObject only creates it.
/// </summary>
public class StyleManange : MonoBehaviour
{
}
