using UnityEngine;

/// <summary>
/// The quick combine panel (UIPrefabs/QuickCombineManage); FindUIObject only creates it.
/// </summary>
public class QuickCombineManage : MonoBehaviour
{
}
