/*
 * Keeps two colour sets and paints the group's beam lights with them in turn. SetColor stores one
 * set and pushes it only to the lights of that set's parity. The properties only store a colour,
 * so the lights change only through SetColor.
 */
using UnityEngine;

/// <summary>
/// A group of beam lights: its children named "light-*" are BeamLightManage lights. The lights take two colour sets in turn:
/// set 1 the first, third ... light, set 2 the second, fourth ...
/// </summary>
public class BeamLightGroup : MonoBehaviour
{
    [SerializeField] private Color m_Color1LenFare = Color.white;
    [SerializeField] private Color m_Color1ParticleStart = Color.white;
    [SerializeField] private Color m_Color1ParticleEnd = Color.white;
    [SerializeField] private Color m_Color2LenFare = Color.white;
    [SerializeField] private Color m_Color2ParticleStart = Color.white;
    [SerializeField] private Color m_Color2ParticleEnd = Color.white;

    public Color color1LenFare { get { return m_Color1LenFare; } set { m_Color1LenFare = value; } }
    public Color color1ParticleStart { get { return m_Color1ParticleStart; } set { m_Color1ParticleStart = value; } }
    public Color color1ParticleEnd { get { return m_Color1ParticleEnd; } set { m_Color1ParticleEnd = value; } }
    public Color color2LenFare { get { return m_Color2LenFare; } set { m_Color2LenFare = value; } }
    public Color color2ParticleStart { get { return m_Color2ParticleStart; } set { m_Color2ParticleStart = value; } }
    public Color color2ParticleEnd { get { return m_Color2ParticleEnd; } set { m_Color2ParticleEnd = value; } }

    //keeps the set and gives it to its lights
    public void SetColor(Color lenFare, Color particleStart, Color particleEnd, bool first)
    {
        if (first)
        {
            m_Color1LenFare = lenFare;
            m_Color1ParticleStart = particleStart;
            m_Color1ParticleEnd = particleEnd;
        }
        else
        {
            m_Color2LenFare = lenFare;
            m_Color2ParticleStart = particleStart;
            m_Color2ParticleEnd = particleEnd;
        }
        // lightIndex counts only the children named "light-*", so other children do not shift the
        // alternation. With children light-a, base, light-b and light-c, the lights get indices 0,
        // 1 and 2, so set 1 goes to light-a and light-c and set 2 to light-b.
        int lightIndex = 0;
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform child = transform.GetChild(i);
            if (child.name.IndexOf("light-") != 0)
            {
                continue;
            }
            BeamLightManage blm = child.GetComponent<BeamLightManage>();
            // A "light-*" child without BeamLightManage still advances lightIndex below, so each
            // light keeps its set by position.
            if (blm && (lightIndex % 2 == 0) == first)
            {
                blm.LenFareColor = lenFare;
                blm.ParticleStartColor = particleStart;
                blm.ParticleEndColor = particleEnd;
            }
            ++lightIndex;
        }
    }
}
