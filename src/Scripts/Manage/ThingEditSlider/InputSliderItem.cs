using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

// A value row of the 3D properties panel (TransShow): shows the selected thing's position, angle, scale or size
// as the panel sends it (onChangeTranform), and gives the panel a value typed in.
public class InputSliderItem : MonoBehaviour
{
    public TransformTypeValue typeValue;

    private InputSliderManage m_Manage;
    private InputField m_Input;

    private void Awake()
    {
        m_Manage = GetComponentInParent<InputSliderManage>();
        // Needs a child named "InputField".
        m_Input = transform.Find("InputField").GetComponent<InputField>();
        m_Input.onEndEdit.AddListener(OnEndEdit);
        m_Manage.onChangeTranform.AddListener(OnChangeTranform);
    }

    private void OnDestroy()
    {
        m_Input.onEndEdit.RemoveListener(OnEndEdit);
        m_Manage.onChangeTranform.RemoveListener(OnChangeTranform);
    }

    private void OnChangeTranform(Transform trans)
    {
        // The invariant culture keeps "." as the separator. 1.5 shows as "1.5" and 2 as "2".
        m_Input.text = GetValue().ToString("0.##", CultureInfo.InvariantCulture);
    }

    // A number goes to the panel; anything else shows the value again.
    private void OnEndEdit(string text)
    {
        float value;
        if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
        {
            m_Manage.AssignTranformValue(typeValue, value);
        }
        // Rewrites the field from the panel's value, so text that is not a number is replaced.
        OnChangeTranform(null);
    }

    private float GetValue()
    {
        switch (typeValue)
        {
            case TransformTypeValue.X: return m_Manage.Xpos;
            case TransformTypeValue.Y: return m_Manage.Ypos;
            case TransformTypeValue.Z: return m_Manage.Zpos;
            case TransformTypeValue.XScale: return m_Manage.XScale;
            case TransformTypeValue.YScale: return m_Manage.YScale;
            case TransformTypeValue.ZScale: return m_Manage.ZScale;
            case TransformTypeValue.XAngle: return m_Manage.XAngle;
            case TransformTypeValue.YAngle: return m_Manage.YAngle;
            case TransformTypeValue.ZAngle: return m_Manage.ZAngle;
            case TransformTypeValue.Length: return m_Manage.Length;
            case TransformTypeValue.Width: return m_Manage.Width;
            // Covers the height member.
            default: return m_Manage.Height;
        }
    }
}
