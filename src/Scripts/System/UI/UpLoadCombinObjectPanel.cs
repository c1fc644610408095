using UnityEngine;

/// <summary>
/// The upload panel of a combined thing (UIPrefabs/UpLoadPanel); FindUIObject only creates it.
/// </summary>
public class UpLoadCombinObjectPanel : MonoBehaviour
{
}
