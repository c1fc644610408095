using UnityEngine;

/// <summary>
/// The colour picker panel (UIPrefabs/Picker); FindUIObject only creates it.
/// </summary>
public class ColorPicker : MonoBehaviour
{
}
