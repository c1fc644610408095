using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades the view out to a colour and back in through a screen overlay; OnFadeComplete is told when a fade ends.
/// </summary>
public class VRCameraFade : MonoBehaviour
{
    public event Action OnFadeComplete;

    [SerializeField] private Color m_FadeColor = Color.black;
    // the overlay over the whole screen
    [SerializeField] private Image m_FadeImage;

    private float m_Alpha;
    private Coroutine m_Fading;

    // to the fade colour
    public void FadeOut(float duration)
    {
        StartFade(1.0f, duration);
    }

    // back to the clear view
    public void FadeIn(float duration)
    {
        StartFade(0.0f, duration);
    }

    private void StartFade(float toAlpha, float duration)
    {
        if (m_Fading != null)
        {
            StopCoroutine(m_Fading);
        }
        m_Fading = StartCoroutine(Fade(toAlpha, duration));
    }

    private IEnumerator Fade(float toAlpha, float duration)
    {
        float fromAlpha = m_Alpha;
        float time = 0.0f;
        while (time < duration)
        {
            SetAlpha(Mathf.Lerp(fromAlpha, toAlpha, time / duration));
            yield return null;
            time += Time.deltaTime;
        }
        SetAlpha(toAlpha);
        m_Fading = null;

        if (OnFadeComplete != null)
        {
            OnFadeComplete();
        }
    }

    private void SetAlpha(float alpha)
    {
        m_Alpha = alpha;
        if (m_FadeImage)
        {
            m_FadeImage.color = new Color(m_FadeColor.r, m_FadeColor.g, m_FadeColor.b, alpha);
        }
    }
}
