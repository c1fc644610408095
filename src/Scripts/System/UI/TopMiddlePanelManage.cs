using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The area toggles of the 3D scene (TopPanel/ControllFuction/3DSceene/TopMiddlePanel), one a wedding area,
/// each named by its WeddingAreaType.
/// </summary>
public class TopMiddlePanelManage : MonoBehaviour
{
    /// <summary>
    /// Shows the toggle of each area the case has in this hall.
    /// </summary>
    public void SetAreaShowHide()
    {
        WeddingAreaCase caseArea = WeddingManager.Instance.CaseArea;
        foreach (Transform child in transform)
        {
            WeddingAreaType areaType;
            if (Enum.TryParse(child.name, out areaType))
            {
                WeddingArea area = caseArea.GetArea(areaType);
                child.gameObject.SetActive(area != null && area.IsAreaExist);
            }
        }
    }

    /// <summary>
    /// Selects the whole hall, the editor's scene platform, as the area shown.
    /// </summary>
    public void OnShowEditorScenePlatform()
    {
        transform.Find(WeddingAreaType.Hall.ToString()).GetComponent<Toggle>().isOn = true;
    }
}
