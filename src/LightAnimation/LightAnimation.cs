using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A moving-head stage light: "Holder" turns about Y, "Holder/Tube" about X, and the light on the tube changes
/// colour and intensity. LightManger fills lightTweenClips; PlayTween plays them as one Sequence, seqItem.
/// </summary>
public class LightAnimation : MonoBehaviour
{
    public enum TweenComponent
    {
        TubeXRotate,
        HodlerYRotate,
        LightColor,
        LightIntensity,
    }

    /// <summary>
    /// One tween of a light: what it moves, when, for how long, and to what.
    /// </summary>
    public class LightItemTween
    {
        public TweenComponent TweenType;
        public float TweenStartTime;
        public float TweenDuration;
        // The delay a light has after the one before it (a wave over the lights).
        public float DelayRange;
        public float RotateAngle;
        public Color ChangeColor = Color.white;
        public float LightInstensity;
        public Ease EaseType = Ease.InOutSine;
    }

    // The light-tween XML files under Resources.
    const string ClipRoot = "LightTween/";

    public LightItemTween[] lightTweenClips = new LightItemTween[0];
    public Sequence seqItem;

    Transform m_Holder;
    Transform m_Tube;
    Light m_Light;
    Quaternion m_HolderRotation;
    Quaternion m_TubeRotation;
    Color m_Color;
    float m_Intensity;

    void Awake()
    {
        // Awake needs "Holder", "Holder/Tube" and a Light below; the rest pose stored here is what
        // InitState returns to.
        m_Holder = transform.Find("Holder");
        m_Tube = transform.Find("Holder/Tube");
        m_Light = GetComponentInChildren<Light>();
        m_HolderRotation = m_Holder.localRotation;
        m_TubeRotation = m_Tube.localRotation;
        m_Color = m_Light.color;
        m_Intensity = m_Light.intensity;
    }

    /// <summary>
    /// Reads a light-tween file: one Clip element a tween, its attributes named as the LightItemTween fields
    /// (ChangeColor "r,g,b,a"). An unknown file gives no tweens.
    /// </summary>
    public static List<LightItemTween> LoadLightTweenFromXml(string xmlName)
    {
        List<LightItemTween> tweens = new List<LightItemTween>();
        TextAsset file = Resources.Load<TextAsset>(ClipRoot + xmlName);
        if (file == null)
        {
            Debug.LogError("light tween file missing: " + xmlName);
            return tweens;
        }
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(file.text);
        foreach (XmlElement clip in doc.DocumentElement.GetElementsByTagName("Clip"))
        {
            LightItemTween tween = new LightItemTween();
            // Enum.Parse throws when TweenType is missing or unknown. EaseType is not read from
            // the file and stays InOutSine.
            tween.TweenType = (TweenComponent)Enum.Parse(typeof(TweenComponent), clip.GetAttribute("TweenType"));
            tween.TweenStartTime = ReadFloat(clip, "TweenStartTime");
            tween.TweenDuration = ReadFloat(clip, "TweenDuration");
            tween.DelayRange = ReadFloat(clip, "DelayRange");
            tween.RotateAngle = ReadFloat(clip, "RotateAngle");
            tween.LightInstensity = ReadFloat(clip, "LightInstensity");
            if (clip.HasAttribute("ChangeColor"))
            {
                // Example: "1,0.5,0" gives orange with alpha 1. A clip without ChangeColor stays
                // white.
                string[] rgba = clip.GetAttribute("ChangeColor").Split(',');
                tween.ChangeColor = new Color(float.Parse(rgba[0], CultureInfo.InvariantCulture), float.Parse(rgba[1], CultureInfo.InvariantCulture),
                    float.Parse(rgba[2], CultureInfo.InvariantCulture), rgba.Length > 3 ? float.Parse(rgba[3], CultureInfo.InvariantCulture) : 1f);
            }
            tweens.Add(tween);
        }
        return tweens;
    }

    static float ReadFloat(XmlElement clip, string name)
    {
        string text = clip.GetAttribute(name);
        // GetAttribute gives an empty string for a missing attribute, so it reads as 0. Invariant
        // culture keeps "0.5" parsing the same under every locale.
        return text.Length > 0 ? float.Parse(text, CultureInfo.InvariantCulture) : 0f;
    }

    /// <summary>
    /// Puts the holder, the tube and the light back as they stood at the start, over duration seconds.
    /// </summary>
    public void InitState(float duration)
    {
        // These tweens run on their own, outside seqItem.
        m_Holder.DOLocalRotate(m_HolderRotation.eulerAngles, duration);
        m_Tube.DOLocalRotate(m_TubeRotation.eulerAngles, duration);
        m_Light.DOColor(m_Color, duration);
        m_Light.DOIntensity(m_Intensity, duration);
    }

    /// <summary>
    /// Builds a new seqItem of the first clipCount clips, each at its start time; looped loopNum times if isLoop.
    /// It is left for the caller to play or nest.
    /// </summary>
    public void PlayTween(bool isLoop, int loopNum, int clipCount)
    {
        seqItem = DOTween.Sequence();
        // A clipCount past the array's end is capped at its length.
        for (int i = 0; i < clipCount && i < lightTweenClips.Length; i++)
        {
            LightItemTween clip = lightTweenClips[i];
            Tween tween = null;
            switch (clip.TweenType)
            {
                case TweenComponent.TubeXRotate:
                    tween = m_Tube.DOLocalRotate(new Vector3(clip.RotateAngle, 0f, 0f), clip.TweenDuration).SetEase(clip.EaseType);
                    break;
                case TweenComponent.HodlerYRotate:
                    tween = m_Holder.DOLocalRotate(new Vector3(0f, clip.RotateAngle, 0f), clip.TweenDuration).SetEase(clip.EaseType);
                    break;
                case TweenComponent.LightColor:
                    tween = m_Light.DOColor(clip.ChangeColor, clip.TweenDuration).SetEase(clip.EaseType);
                    break;
                case TweenComponent.LightIntensity:
                    tween = m_Light.DOIntensity(clip.LightInstensity, clip.TweenDuration).SetEase(clip.EaseType);
                    break;
            }
            // Insert places each clip at an absolute start time, so clips may overlap and the
            // sequence lasts until the latest end.
            seqItem.Insert(clip.TweenStartTime, tween);
        }
        if (isLoop)
        {
            // SetLoops is applied only when isLoop; in DOTween -1 loops without end.
            seqItem.SetLoops(loopNum);
        }
    }
}
