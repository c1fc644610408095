using UnityEngine;

/// <summary>
/// A beam (moving-head) light thing. Its first child is the motor, which turns about y; the motor's first child is the link,
/// which tilts about x; the link's first child is the beam effect, whose renderers draw the flare and the beam's particles.
/// </summary>
public class BeamLightManage : MonoBehaviour
{
    [SerializeField] private float m_HandlerAngle;
    [SerializeField] private float m_TuberAngle;
    [SerializeField] private Color m_LenFareColor = Color.white;
    [SerializeField] private Color m_ParticleStartColor = Color.white;
    [SerializeField] private Color m_ParticleEndColor = Color.white;

    public float LightHandlerAngle
    {
        get { return m_HandlerAngle; }
        set
        {
            m_HandlerAngle = value;
            TurnPart(1, Quaternion.Euler(0f, value, 0f));
        }
    }

    public float LightTuberAngle
    {
        get { return m_TuberAngle; }
        set
        {
            m_TuberAngle = value;
            TurnPart(2, Quaternion.Euler(value, 0f, 0f));
        }
    }

    public Color LenFareColor
    {
        get { return m_LenFareColor; }
        set
        {
            m_LenFareColor = value;
            SetEffectColor("_FlareColor", value);
        }
    }

    public Color ParticleStartColor
    {
        get { return m_ParticleStartColor; }
        set
        {
            m_ParticleStartColor = value;
            SetEffectColor("_StartColor", value);
        }
    }

    public Color ParticleEndColor
    {
        get { return m_ParticleEndColor; }
        set
        {
            m_ParticleEndColor = value;
            SetEffectColor("_EndColor", value);
        }
    }

    //depth 1: motor, 2: link, 3: effect (first child at each level)
    private Transform Part(int depth)
    {
        Transform part = transform;
        for (int i = 0; i < depth; ++i)
        {
            if (part.childCount == 0)
            {
                return null;
            }
            part = part.GetChild(0);
        }
        return part;
    }

    private void TurnPart(int depth, Quaternion rotation)
    {
        Transform part = Part(depth);
        if (part)
        {
            part.localRotation = rotation;
        }
    }

    private void SetEffectColor(string property, Color color)
    {
        Transform effect = Part(3);
        if (effect)
        {
            foreach (Renderer renderer in effect.GetComponentsInChildren<Renderer>())
            {
                foreach (Material material in renderer.materials)
                {
                    material.SetColor(property, color);
                }
            }
        }
    }
}
