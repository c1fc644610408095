/*
 * Binds one row of the 2D property panel, picked by type, to the parent Show2DPropertyManage.
 * While enabled it copies the matching panel value into its input field on each onPropertyChange,
 * and edits from the user go back through AssignmentValue. Name, Style1 and Style2 go back as
 * text; the other rows go back only when the text parses as a number.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 二维属性面板上的一行数值：显示选中对象的值，输入的值写回属性面板
/// </summary>
public class UI2DRange : MonoBehaviour
{
    public ShowValueType type;

    private Show2DPropertyManage m_Property;
    private InputField m_Input;
    //正在显示选中对象的值，不写回
    private bool m_IsShowing = false;

    void Awake()
    {
        m_Property = GetComponentInParent<Show2DPropertyManage>();
        m_Input = transform.Find("InputField").GetComponent<InputField>();
        m_Input.onValueChanged.AddListener(OnInputChange);
    }

    void OnEnable()
    {
        // Listening only while enabled, and removing the listener in OnDisable, keeps a hidden row
        // from updating.
        m_Property.onPropertyChange.AddListener(OnPropertyChange);
    }

    void OnDisable()
    {
        m_Property.onPropertyChange.RemoveListener(OnPropertyChange);
    }

    /// <summary>
    /// 是否禁止编辑
    /// </summary>
    public void IsDisable(bool disable)
    {
        m_Input.interactable = !disable;
    }

    private void OnPropertyChange(Transform trans)
    {
        object value = null;
        switch (type)
        {
            case ShowValueType.Name: value = m_Property.Name; break;
            case ShowValueType.Length: value = m_Property.Length; break;
            case ShowValueType.Width: value = m_Property.Width; break;
            case ShowValueType.Height: value = m_Property.Height; break;
            case ShowValueType.Angle: value = m_Property.Angle; break;
            case ShowValueType.XScale: value = m_Property.XScale; break;
            case ShowValueType.YScale: value = m_Property.YScale; break;
            case ShowValueType.DoorNum: value = m_Property.DoorNum; break;
            case ShowValueType.TableId: value = m_Property.TableId; break;
            case ShowValueType.Style1: value = m_Property.StypeType; break;
            case ShowValueType.Style2: value = m_Property.StypeType1; break;
        }
        // Setting text fires onValueChanged, so this flag makes OnInputChange skip it instead of
        // writing the shown value back.
        m_IsShowing = true;
        // Invariant culture writes 2.5 rather than 2,5, which matches the parse in OnInputChange.
        m_Input.text = System.Convert.ToString(value, CultureInfo.InvariantCulture);
        m_IsShowing = false;
    }

    private void OnInputChange(string text)
    {
        if (m_IsShowing)
        {
            return;
        }
        if (type == ShowValueType.Name || type == ShowValueType.Style1 || type == ShowValueType.Style2)
        {
            m_Property.AssignmentValue(type, text);
            return;
        }
        float value;
        // Text that does not parse, such as an empty field or a lone minus sign, writes nothing.
        if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
        {
            if (type == ShowValueType.DoorNum || type == ShowValueType.TableId)
            {
                // The cast drops the fraction toward zero: 2.7 gives 2 and -1.5 gives -1.
                m_Property.AssignmentValue(type, (int)value);
            }
            else
            {
                m_Property.AssignmentValue(type, value);
            }
        }
    }
}
