/*
 * Turns the selected element a quarter turn: the button writes the panel's Angle plus 90, wrapped
 * by modulo 360, back through AssignmentValue, so 270 becomes 0.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 二维属性面板上的旋转按钮：选中的元素转90度
/// </summary>
public class UI2DRotate : MonoBehaviour
{
    private Show2DPropertyManage m_Property;

    void Awake()
    {
        m_Property = GetComponentInParent<Show2DPropertyManage>();
        transform.Find("Rotate").GetComponent<Button>().onClick.AddListener(OnRotate);
    }

    private void OnRotate()
    {
        m_Property.AssignmentValue(ShowValueType.Angle, (m_Property.Angle + 90) % 360);
    }
}
