using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The top panel's tools (TopPanel/ControllFuction): the 3D scene tools with the day and night toggles,
/// the 2D hall tools, and the 2D/3D switch of a layout hall.
/// </summary>
public class ControllFuctionManage : MonoBehaviour
{
    public GameObject modle2DAnd3DNode;
    // The copy (tracing) image of the 2D hall shown last.
    public string copyUrl = string.Empty;
    public Toggle dayToggle;
    public Toggle nightToggle;

    private GameObject m_3DSceneNode;
    private GameObject m_2DHallNode;
    private Toggle m_3DToggle;
    private Toggle m_2DToggle;

    public void InitData()
    {
        m_3DSceneNode = transform.Find("3DSceene").gameObject;
        m_2DHallNode = transform.Find("2DHall").gameObject;
        dayToggle = m_3DSceneNode.transform.Find("DayNight/DayToggle").GetComponent<Toggle>();
        nightToggle = m_3DSceneNode.transform.Find("DayNight/NightToggle").GetComponent<Toggle>();
        modle2DAnd3DNode = transform.Find("Modle2DAnd3D").gameObject;
        m_3DToggle = modle2DAnd3DNode.transform.Find("3DToggle").GetComponent<Toggle>();
        m_2DToggle = modle2DAnd3DNode.transform.Find("2DToggle").GetComponent<Toggle>();
        m_3DToggle.onValueChanged.AddListener(On3DToggle);
        m_2DToggle.onValueChanged.AddListener(On2DToggle);
    }

    // The switch clicked: the 3D scene, or the 2D hall over the copy image shown last.
    private void On3DToggle(bool isOn)
    {
        if (isOn && !m_3DSceneNode.activeSelf)
        {
            FindUIObject.Show3DSceneUIPlane(true, copyUrl);
        }
    }

    private void On2DToggle(bool isOn)
    {
        if (isOn && !m_2DHallNode.activeSelf)
        {
            FindUIObject.Show3DSceneUIPlane(false, copyUrl);
        }
    }

    /// <summary>
    /// Shows the tools of the 3D scene (is3D) or of the 2D hall drawn over the copy image copyImageUrl.
    /// </summary>
    public void Show2DHallOr3DHall(bool is3D, string copyImageUrl)
    {
        copyUrl = copyImageUrl;
        m_3DSceneNode.SetActive(is3D);
        m_2DHallNode.SetActive(!is3D);
        m_3DToggle.isOn = is3D;
        m_2DToggle.isOn = !is3D;
    }
}
