using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bottom toolbar of the 3D scene (3DUIRoot/BottomMiddlePanel), with the toggle of the lights' icons.
/// </summary>
public class BottomMiddlePanelManage : MonoBehaviour
{
    /// <summary>
    /// Sets the light icon toggle to what the scene shows: on while a light's icon is shown.
    /// </summary>
    public static void GetIconShowState()
    {
        Toggle lightIconToggle = FindUIObject.bottomMiddleManage.transform.Find("LightIcon").GetComponent<Toggle>();
        lightIconToggle.isOn = GameObject.FindGameObjectsWithTag(MyGlobal.LightIcon).Length > 0;
    }
}
