using UnityEngine;

/// <summary>
/// The shortcut keys panel (ShortCutPanle under the main canvas).
/// </summary>
public class ShortCutManage : MonoBehaviour
{
    public void HidePlane()
    {
        gameObject.SetActive(false);
    }
}
