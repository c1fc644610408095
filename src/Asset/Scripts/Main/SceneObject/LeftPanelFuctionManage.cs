using UnityEngine;

/// <summary>
/// The left panel of the 3D scene (3DUIRoot/LeftPanel): the category menu (FirstMenuManage) over the things of
/// the category selected (ShowImageManage).
/// </summary>
public class LeftPanelFuctionManage : MonoBehaviour
{
    public static ClassifyType classifyType = ClassifyType.SOURCE;
    public static OneMenuItem currSelectItem;
    public static OneMenuItem preSelectItem;
    public static int oneMenuId;
    public static ShowImageManage showImageManage;

    public void InitData()
    {
        showImageManage = transform.Find("ShowImage").GetComponent<ShowImageManage>();
        // The menu finds its grid here, before its Start loads the categories.
        transform.Find("FirstMenu").GetComponent<FirstMenuManage>().InitData();
    }
}
