using UnityEngine;

/// <summary>
/// The case save panel (UIPrefabs/SaveCasePanel); FindUIObject only creates it.
/// </summary>
public class CaseSaveUpLoading : MonoBehaviour
{
}
