using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The save panel of the 2D hall layout (2DHall/UIPrefabe/Save2DHallPanel).
/// </summary>
public class Save2DHall : MonoBehaviour
{
    /// <summary>
    /// Shows the panel to save the layout under its name, or to save it as a new one.
    /// </summary>
    public void ShowSaveCasePanel(UpdataDataType type)
    {
        gameObject.SetActive(true);
        bool isSave = type == UpdataDataType.Save2DHall;
        transform.Find("BackGround/Title").GetComponent<Text>().text = isSave ? "保存户型" : "另存户型";
        transform.Find("BackGround/NameInput").GetComponent<InputField>().text = isSave ? WeddingManager.Instance.CaseItem.hallItem.name : string.Empty;
    }
}
