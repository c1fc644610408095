/*
 * InitData must run first: it finds the swatch and ties each button under "Colors" to its own
 * image colour. ShowSelectColorPanle binds the thing and paints the swatch; OnSelectColor writes
 * the picked colour into the single light or into one of the group's two colour sets, then
 * repaints through ShowSelectColorPanle. A thing with both components is handled as a single beam
 * light.
 */
using UnityEngine;
using UnityEngine.UI;

// The colour row of a beam light (or of one colour set of a beam light group): shows its colour, and a click
// on one of the colour buttons gives that colour to the flare and the particles, each keeping its alpha.
public class UIBeamLightSelectColor : MonoBehaviour
{
    public bool isFirstColor = true;

    private Image m_ColorImage;
    private ThingObject m_CurrentThing;

    public void InitData()
    {
        m_ColorImage = transform.Find("Color").GetComponent<Image>();
        Button[] buttons = transform.Find("Colors").GetComponentsInChildren<Button>(true);
        foreach (Button button in buttons)
        {
            // The colour is read once here, so each click passes the colour the button's image had
            // when InitData ran.
            Color color = button.GetComponent<Image>().color;
            // Clearing first lets InitData run again without a click calling OnSelectColor twice.
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() => OnSelectColor(color));
        }
    }

    public void ShowSelectColorPanle(ThingObject thingObject)
    {
        m_CurrentThing = thingObject;
        // A null thing is still stored, so later clicks return at once until another thing is
        // shown.
        if (m_CurrentThing == null)
        {
            return;
        }
        BeamLightManage beamLight = m_CurrentThing.GetComponent<BeamLightManage>();
        BeamLightGroup beamGroup = m_CurrentThing.GetComponent<BeamLightGroup>();
        if (beamLight)
        {
            m_ColorImage.color = beamLight.LenFareColor;
        }
        else if (beamGroup)
        {
            m_ColorImage.color = isFirstColor ? beamGroup.color1LenFare : beamGroup.color2LenFare;
        }
    }

    private void OnSelectColor(Color color)
    {
        if (m_CurrentThing == null)
        {
            return;
        }
        BeamLightManage beamLight = m_CurrentThing.GetComponent<BeamLightManage>();
        BeamLightGroup beamGroup = m_CurrentThing.GetComponent<BeamLightGroup>();
        if (beamLight)
        {
            beamLight.LenFareColor = WithAlpha(color, beamLight.LenFareColor);
            beamLight.ParticleStartColor = WithAlpha(color, beamLight.ParticleStartColor);
            beamLight.ParticleEndColor = WithAlpha(color, beamLight.ParticleEndColor);
        }
        else if (beamGroup && isFirstColor)
        {
            beamGroup.color1LenFare = WithAlpha(color, beamGroup.color1LenFare);
            beamGroup.color1ParticleStart = WithAlpha(color, beamGroup.color1ParticleStart);
            beamGroup.color1ParticleEnd = WithAlpha(color, beamGroup.color1ParticleEnd);
            // The group's fields are set first and then applied by SetColor; true marks the first
            // colour set, false the second.
            beamGroup.SetColor(beamGroup.color1LenFare, beamGroup.color1ParticleStart, beamGroup.color1ParticleEnd, true);
        }
        else if (beamGroup)
        {
            beamGroup.color2LenFare = WithAlpha(color, beamGroup.color2LenFare);
            beamGroup.color2ParticleStart = WithAlpha(color, beamGroup.color2ParticleStart);
            beamGroup.color2ParticleEnd = WithAlpha(color, beamGroup.color2ParticleEnd);
            beamGroup.SetColor(beamGroup.color2LenFare, beamGroup.color2ParticleStart, beamGroup.color2ParticleEnd, false);
        }
        // Repaints the swatch from the values just stored.
        ShowSelectColorPanle(m_CurrentThing);
    }

    private static Color WithAlpha(Color color, Color old)
    {
        // Example: picking (1, 0, 0, 1) over an old (0.2, 0.4, 0.6, 0.3) gives (1, 0, 0, 0.3).
        return new Color(color.r, color.g, color.b, old.a);
    }
}
