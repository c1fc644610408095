using UnityEngine;

/// <summary>
/// A light thing's lights: the main Light, which lights the things, and the optional "LightHall" Light, which lights the hall itself.
/// </summary>
public class LightProperty
{
    //false while the hall's own lights are on: the things' lights stay dark (diyScene switches it)
    public static bool enableLight = true;

    private Light m_Light;
    private Light m_LightHall;

    public LightProperty(Light light, Light lightHall)
    {
        m_Light = light;
        m_LightHall = lightHall;
    }

    public void setEnabled(bool enabled)
    {
        bool on = enabled && enableLight;
        m_Light.enabled = on;
        if (m_LightHall)
        {
            m_LightHall.enabled = on;
        }
    }

    //mask: a bit for each logical layer (-1: every layer); the hall light keeps its own mask
    public void SetCullingMask(int mask, bool isInHall)
    {
        if (mask == -1)
        {
            m_Light.cullingMask = -1;
            return;
        }
        int cullingMask = 0;
        for (int i = 0; i < LayerProperty.LayerCount; ++i)
        {
            if ((mask & (1 << i)) != 0)
            {
                cullingMask |= 1 << LayerProperty.layerValue(i, isInHall);
            }
        }
        m_Light.cullingMask = cullingMask;
    }

    public LightType type
    {
        get { return m_Light.type; }
    }

    public Color color
    {
        get { return m_Light.color; }
        set { m_Light.color = value; }
    }

    public float range
    {
        get { return m_Light.range; }
        set { m_Light.range = value; }
    }

    public float intensity
    {
        get { return m_Light.intensity; }
        set { m_Light.intensity = value; }
    }

    public float spotAngle
    {
        get { return m_Light.spotAngle; }
        set { m_Light.spotAngle = value; }
    }
}
