/*
 * Keeps a label in step with the panel's StypeType: while enabled it listens to the parent
 * Show2DPropertyManage's onPropertyChange and copies the style name on each change.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 二维属性面板上的风格一行：显示选中对象的风格名
/// </summary>
public class UI2DStyle : MonoBehaviour
{
    private Show2DPropertyManage m_Property;
    private Text m_StyleName;

    void Awake()
    {
        m_Property = GetComponentInParent<Show2DPropertyManage>();
        m_StyleName = transform.Find("Text").GetComponent<Text>();
    }

    void OnEnable()
    {
        m_Property.onPropertyChange.AddListener(OnPropertyChange);
    }

    void OnDisable()
    {
        m_Property.onPropertyChange.RemoveListener(OnPropertyChange);
    }

    /// <summary>
    /// The Transform passed in is not used.
    /// </summary>
    private void OnPropertyChange(Transform trans)
    {
        m_StyleName.text = m_Property.StypeType;
    }
}
