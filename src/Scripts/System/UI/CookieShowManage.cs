using UnityEngine;

/// <summary>
/// The cookie (light pattern) panel (UIPrefabs/CookieShowPanle); FindUIObject only creates it.
/// </summary>
public class CookieShowManage : MonoBehaviour
{
}
