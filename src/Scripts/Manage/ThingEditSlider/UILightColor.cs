using UnityEngine;
using UnityEngine.UI;

// The colour row of the light settings: shows the selected light's colour.
public class UILightColor : MonoBehaviour
{
    private Image m_ColorImage;

    public void InitData()
    {
        m_ColorImage = transform.Find("Color").GetComponent<Image>();
    }

    public void ShowLightColor(ThingObject thingObject)
    {
        // A null or non-light thing leaves the swatch showing the previous colour.
        if (thingObject != null && thingObject.IsLight)
        {
            m_ColorImage.color = thingObject.thingLight.color;
        }
    }
}
