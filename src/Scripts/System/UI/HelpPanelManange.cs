using UnityEngine;

/// <summary>
/// The help panel of the demo version (UIPrefabs/HelpPanel).
/// </summary>
public class HelpPanelManange : MonoBehaviour
{
    public void InitData()
    {
        // ShowPanel needs nothing prepared.
    }

    public void ShowPanel()
    {
        gameObject.SetActive(true);
    }
}
