using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The top panel (TopPanel under the main canvas): its tools and the title of the case being edited.
/// </summary>
public class TopFuctionPanelManage : MonoBehaviour
{
    public ControllFuctionManage controllFuction;

    private Text m_NameText;

    public void InitData()
    {
        controllFuction = transform.Find("ControllFuction").GetComponent<ControllFuctionManage>();
        controllFuction.InitData();
        m_NameText = transform.Find("CaseName").GetComponent<Text>();
        m_NameText.text = string.Empty;
    }

    /// <summary>
    /// The title: "case name|hall name", or the hall name alone for a new case.
    /// </summary>
    public void SetCaseOrThingName()
    {
        RDCaseItem caseItem = WeddingManager.Instance.CaseItem;
        m_NameText.text = string.IsNullOrEmpty(caseItem.name) ? caseItem.hallItem.name : caseItem.name + "|" + caseItem.hallItem.name;
    }
}
