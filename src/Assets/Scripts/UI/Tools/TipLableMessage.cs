/*
 * Shows a message in the "Text" child at a screen position and hides it again.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 鼠标提示信息
/// </summary>
public class TipLableMessage : MonoBehaviour
{
    private Text m_Text;

    void Awake()
    {
        m_Text = transform.Find("Text").GetComponent<Text>();
    }

    /// <summary>
    /// 在屏幕位置显示提示
    /// </summary>
    public void ShowPlane(Vector2 pos, string message)
    {
        gameObject.SetActive(true);
        // Made the last sibling so the tip draws over the other UI under the same parent.
        transform.SetAsLastSibling();
        transform.position = pos;
        m_Text.text = message;
    }

    /// <summary>
    /// 隐藏提示
    /// </summary>
    public void HidePlane()
    {
        gameObject.SetActive(false);
    }
}
