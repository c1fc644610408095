using UnityEngine;

/// <summary>
/// The case panel (CaseShowPanel under the main canvas), where a case is picked.
/// </summary>
public class CaseFuctionManage : MonoBehaviour
{
    public void HideCasePanle()
    {
        gameObject.SetActive(false);
    }
}
