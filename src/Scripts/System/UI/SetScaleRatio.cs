using UnityEngine;

/// <summary>
/// The 2D hall's scale ratio panel (2DHall/UIPrefabe/SetScaleRatioNode).
/// </summary>
public class SetScaleRatio : MonoBehaviour
{
    public void InitData()
    {
        // No other member of the panel is called: nothing to prepare.
    }
}
