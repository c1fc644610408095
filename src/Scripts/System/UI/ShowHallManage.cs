using UnityEngine;

/// <summary>
/// The banquet hall panel (UIPrefabs/BanquetHall), where a hall is picked; loadHallType says how the pick loads.
/// </summary>
public class ShowHallManage : MonoBehaviour
{
    public static LoadHallType loadHallType = LoadHallType.FirstLoadHall;

    public void HideHallPanel()
    {
        gameObject.SetActive(false);
    }
}
