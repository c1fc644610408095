using UnityEngine;

/// <summary>
/// The updating tip (UIPrefabs/UpdatingTip); FindUIObject only creates it.
/// </summary>
public class UpdatingTipPanel : MonoBehaviour
{
}
