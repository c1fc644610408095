using UnityEngine;

/// <summary>
/// The share-to-phone panel (UIPrefabs/ShareToPhonePanle); FindUIObject only creates it.
/// </summary>
public class ShareFuctionManage : MonoBehaviour
{
}
