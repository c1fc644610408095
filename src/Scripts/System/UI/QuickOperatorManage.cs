using UnityEngine;

/// <summary>
/// The quick operation panel of the demo version (UIPrefabs/QuickOpertaorPanel); FindUIObject only creates it.
/// </summary>
public class QuickOperatorManage : MonoBehaviour
{
}
