/*
 * Shows a sized message box and wires its buttons. Awake caches the background, texts and buttons
 * by their child paths. ShowButnAndAddEvent opens and sizes the box and replaces the button
 * handlers, SetShowLable fills in the texts, and HidePanel closes it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The message box (UIPrefabs/MessageTipShow): a title, a message, an OK and an optional cancel button.
/// </summary>
public class MessageTipShow : MonoBehaviour
{
    private RectTransform m_BackRect;
    private Text m_TitleText;
    private Text m_MessageText;
    private Button m_OkButton;
    private Button m_CancelButton;

    private void Awake()
    {
        m_BackRect = transform.Find("BackGround").GetComponent<RectTransform>();
        m_TitleText = m_BackRect.Find("Title").GetComponent<Text>();
        m_MessageText = m_BackRect.Find("Message").GetComponent<Text>();
        m_OkButton = m_BackRect.Find("OkButton").GetComponent<Button>();
        m_CancelButton = m_BackRect.Find("CancelButton").GetComponent<Button>();
    }

    /// <summary>
    /// Shows the box width x height, OK calling okCall, and the cancel button (calling cancelCall) when isShowCancel.
    /// </summary>
    public void ShowButnAndAddEvent(UnityAction okCall, bool isShowCancel, UnityAction cancelCall, float width, float height)
    {
        // Activating first makes Unity run Awake on the first showing, so the cached parts used
        // below are set; SetShowLable uses them too, so it needs the box to have been shown once
        // before.
        gameObject.SetActive(true);
        m_BackRect.sizeDelta = new Vector2(width, height);

        // Clearing first stops handlers from an earlier showing from firing as well; with a null
        // okCall the OK button does nothing.
        m_OkButton.onClick.RemoveAllListeners();
        if (okCall != null)
        {
            m_OkButton.onClick.AddListener(okCall);
        }

        m_CancelButton.onClick.RemoveAllListeners();
        m_CancelButton.gameObject.SetActive(isShowCancel);
        if (cancelCall != null)
        {
            m_CancelButton.onClick.AddListener(cancelCall);
        }
    }

    public void SetShowLable(string message, string okLable, string cancelLable, string title)
    {
        m_MessageText.text = message;
        m_OkButton.transform.Find("Text").GetComponent<Text>().text = okLable;
        m_CancelButton.transform.Find("Text").GetComponent<Text>().text = cancelLable;
        m_TitleText.text = title;
    }

    public void HidePanel()
    {
        gameObject.SetActive(false);
    }
}
