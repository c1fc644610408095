/*
 * Drives a group of child LightAnimation components from a composed XML list of trails. Awake
 * collects the lights. Start parses composeFileTxt into LightTweenInfo entries, loads each entry's
 * clip list through LightAnimation.LoadLightTweenFromXml, and sizes every light's lightTweenClips
 * array to the longest list. It then builds one paused DOTween sequence: PlayAllTween hands each
 * entry to the builder chosen by its Trail value. That builder writes per-light clip values, calls
 * PlayTween and inserts each light's seqItem at the entry's start time, so entries run back to
 * back. OnPlayClick, OnStopClick and OnIsPlaying then control that one shared sequence.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using DG.Tweening;
using FenvoVan;
using UnityEngine;

public class LightManger : MonoBehaviour
{
    /// <summary>
    /// One TweenInfo element of the composed XML: the clip file to load, which builder to use and
    /// how many times each light repeats it; lightTween is replaced by the loaded clips in LoadXml.
    /// </summary>
    class LightTweenInfo
    {
        public string xmlName;
        public string trailName;
        /// <summary>
        /// Kept when the element has no LoopNum child.
        /// </summary>
        public int loopNum = 1;
        public List<LightAnimation.LightItemTween> lightTween = new List<LightAnimation.LightItemTween>();
    }

    /// <summary>
    /// Filled in Awake, so the order GetComponentsInChildren returns decides each light's index i,
    /// which the builders use for stagger, mirroring and the groups of four.
    /// </summary>
    private LightAnimation[] lightArry;
    [SerializeField] [Tooltip("读取合成后的xml文件")]
    public TextAsset composeFileTxt;

    [SerializeField] [Tooltip("混合轨迹动画循环次数(-1无限循环)")]
    private int blendLoopNum = -1;

    /// <summary>
    /// Largest clip count over all entries; every light's clip array gets this length, so any
    /// entry's clip index j stays in range.
    /// </summary>
    private int maxTweenCount;
    private List<LightTweenInfo> lightTweenList = new List<LightTweenInfo>();

    /// <summary>
    /// The single sequence holding all lights for all entries; it stays null when no entry was
    /// read, which OnIsPlaying checks for.
    /// </summary>
    private Sequence seqPlayAllTween;

    void Awake()
    {
        lightArry = this.transform.GetComponentsInChildren<LightAnimation>();
    }

    void Start()
    {
        // Order matters: LoadXml reads the entries LoadComposeXml adds, and the clip arrays below
        // need maxTweenCount from LoadXml before any builder writes into them.
        LoadComposeXml();
        LoadXml();
        for (int i = 0; i < lightArry.Length; i++)
        {
            // Fresh clip objects per light; the builders only set fields on them, so they must
            // exist first.
            lightArry[i].GetComponent<LightAnimation>().lightTweenClips = new LightAnimation.LightItemTween[maxTweenCount];
            for (int j = 0; j < maxTweenCount; j++)
            {
                lightArry[i].GetComponent<LightAnimation>().lightTweenClips[j] = new LightAnimation.LightItemTween();
            }
        }
        // The sequence is built paused, so nothing plays until OnPlayClick.
        PlayAllTween(blendLoopNum);
    }

    /// <summary>
    /// 根据合成后的Xml文件，读取各个效果的bone移动信息
    /// </summary>
    private void LoadXml()
    {
        // Each entry's clips come from the file named in its name element; maxTweenCount grows to
        // the longest list, e.g. lists of 6, 9 and 4 clips give 9.
        if (lightTweenList.Count > 0)
        {
            for (int i = 0; i < lightTweenList.Count; i++)
            {
                LightTweenInfo item = lightTweenList[i];
                List<LightAnimation.LightItemTween> lightTweenItem = LightAnimation.LoadLightTweenFromXml(item.xmlName);
                if (lightTweenItem.Count > maxTweenCount)
                {
                    maxTweenCount = lightTweenItem.Count;
                }

                item.lightTween = lightTweenItem;
            }
        }
    }

    //重置bone状态到初始状态
    private void InitLightState()
    {
        // Skipped when no clips were loaded, which includes the case of no compose asset.
        if (maxTweenCount > 0)
        {
            for (int i = 0; i < lightArry.Length; i++)
            {
                lightArry[i].GetComponent<LightAnimation>().InitState(1);
            }
        }
    }

    void LoadComposeXml()
    {
        // Without a compose asset the list stays empty, LoadXml does nothing and maxTweenCount
        // stays 0.
        if (composeFileTxt == null) return;
        Debug.Log("== to load light compose xml: " + composeFileTxt.name);
        XmlDocument xmlDocument = new XmlDocument();
        // No resolver is set, so external entities or DTDs referenced by the asset are not fetched
        // while parsing.
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(composeFileTxt.text);
        // Expects a LightTween root; only its TweenInfo children become entries, each read from
        // its name, Trail and LoopNum children in any order.
        XmlNode xmlNode = xmlDocument.SelectSingleNode("LightTween");
        foreach (XmlNode subNode in xmlNode)
        {
            if (subNode.Name == "TweenInfo")
            {
                LightTweenInfo tweenInfo = new LightTweenInfo();
                foreach (XmlNode trailInfo in subNode)
                {
                    if (trailInfo.Name == "name")
                    {
                        tweenInfo.xmlName = trailInfo.InnerText;
                    }
                    else if (trailInfo.Name == "Trail")
                    {
                        tweenInfo.trailName = trailInfo.InnerText;
                    }
                    else if (trailInfo.Name == "LoopNum")
                    {
                        // int.Parse throws on a non-numeric LoopNum, which stops the load.
                        tweenInfo.loopNum = int.Parse(trailInfo.InnerText);
                    }
                }
                // Entries keep document order, which PlayAllTween uses as play order.
                lightTweenList.Add(tweenInfo);
            }
        }
    }

    public void PlayAllTween(int allloop)
    {
        if (lightTweenList.Count > 0)
        {
            // Created paused so that building it does not start playback.
            seqPlayAllTween = DOTween.Sequence().Pause();
            Debug.Log("light tween nums: "+lightTweenList.Count);
            // Offset for the next entry: after each builder it becomes the sequence's total
            // duration so far, so entries play one after another, e.g. a first entry lasting 4 s
            // puts the second at 4 s.
            float startTime = 0;
            for (int j = 0; j < lightTweenList.Count; j++)
            {
                LightTweenInfo item = lightTweenList[j];
                // An entry whose Trail matches none of these four names adds nothing and leaves
                // startTime unchanged.
                switch (item.trailName)
                {
                    case "Curve":
                        if (startTime == 0)
                        {
                            TrailTween(j, ref seqPlayAllTween, 0, item.loopNum);
                        }
                        else
                        {
                            TrailTween(j, ref seqPlayAllTween, startTime, item.loopNum);
                        }
                        startTime = seqPlayAllTween.Duration();
                        break;
                    case "Across":
                        if (startTime == 0)
                        {
                            AcrossTween(j, ref seqPlayAllTween, 0, item.loopNum);
                        }
                        else
                        {
                            AcrossTween(j, ref seqPlayAllTween, startTime, item.loopNum);
                        }
                        startTime = seqPlayAllTween.Duration();
                        break;
                    case "DualLightAcross":
                        if (startTime == 0)
                        {
                            DualLightAcrossTween(j, ref seqPlayAllTween, 0, item.loopNum);
                        }
                        else
                        {
                            DualLightAcrossTween(j, ref seqPlayAllTween, startTime, item.loopNum);
                        }
                        startTime = seqPlayAllTween.Duration();
                        break;
                    case "FourLightTween":
                        if (startTime == 0)
                        {
                            FourLightTween(j, ref seqPlayAllTween, 0, item.loopNum);
                        }
                        else
                        {
                            FourLightTween(j, ref seqPlayAllTween, startTime, item.loopNum);
                        }
                        startTime = seqPlayAllTween.Duration();
                        break;
                }
            }
        }
        // An allloop of -1 repeats the whole chain without end, as the blendLoopNum tooltip says;
        // other values give a finite number of passes.
        seqPlayAllTween.SetLoops(allloop);
    }

    /// <summary>
    /// 流线轨迹动画-根据“Curve.xml”表数据，循环播放 
    /// </summary>
    /// <param name="index"> 轨迹索引数，合成后的xml文件可有多个循环轨迹动画 </param>
    /// <param name="seq"> 循环动画数组 </param>
    /// <param name="startTime"> 轨迹动画播放起始时间 </param>
    /// <param name="loopNum"> 轨迹动画循环次数 </param>
    public void TrailTween(int index, ref Sequence seq, float startTime, int loopNum)
    {
        //挨个计算每个灯
        for (int i = 0; i < lightArry.Length; i++)
        {
            // Per-type stagger for this light, with -1 meaning not yet set; the first clip of each
            // of the four types fixes it as that clip's DelayRange times the light index, and
            // later clips of the same type reuse it.
            float startDelayTyoe1 = -1;
            float startDelayTyoe2 = -1;
            float startDelayTyoe3 = -1;
            float startDelayTyoe4 = -1;

            List<LightAnimation.LightItemTween> curveTween = lightTweenList[index].lightTween;
            for (int j = 0; j < curveTween.Count; j++)
            {
                switch (curveTween[j].TweenType)
                {
                    case LightAnimation.TweenComponent.TubeXRotate:
                        if (startDelayTyoe1 < 0)
                        {
                            startDelayTyoe1 = curveTween[j].DelayRange * i;
                        }
                        // Example: DelayRange 0.2 and a clip start of 1 s give light 0 a start of
                        // 1 s and light 3 a start of 1.6 s, so the motion sweeps along the lights.
                        lightArry[i].lightTweenClips[j].TweenStartTime = startDelayTyoe1 + curveTween[j].TweenStartTime;
                        lightArry[i].lightTweenClips[j].RotateAngle = curveTween[j].RotateAngle;
                        break;
                    case LightAnimation.TweenComponent.HodlerYRotate:
                        if (startDelayTyoe2 < 0)
                        {
                            startDelayTyoe2 = curveTween[j].DelayRange * i;
                        }
                        lightArry[i].lightTweenClips[j].TweenStartTime = startDelayTyoe2 + curveTween[j].TweenStartTime;
                        lightArry[i].lightTweenClips[j].RotateAngle = curveTween[j].RotateAngle;
                        break;
                    case LightAnimation.TweenComponent.LightColor:
                        if (startDelayTyoe3 < 0)
                        {
                            startDelayTyoe3 = curveTween[j].DelayRange * i;
                        }
                        lightArry[i].lightTweenClips[j].TweenStartTime = startDelayTyoe3 + curveTween[j].TweenStartTime;
                        lightArry[i].lightTweenClips[j].ChangeColor = curveTween[j].ChangeColor;
                        break;
                    case LightAnimation.TweenComponent.LightIntensity:
                        if (startDelayTyoe4 < 0)
                        {
                            startDelayTyoe4 = curveTween[j].DelayRange * i;
                        }
                        lightArry[i].lightTweenClips[j].TweenStartTime = startDelayTyoe4 + curveTween[j].TweenStartTime;
                        lightArry[i].lightTweenClips[j].LightInstensity = curveTween[j].LightInstensity;
                        break;
                    default:
                        Debug.LogError("Not know type of LightAnimation.TweenComponent.");
                        break;
                }
                // Type, duration and easing are copied for every clip, including one whose type
                // reached the error branch.
                lightArry[i].lightTweenClips[j].TweenType = curveTween[j].TweenType;
                lightArry[i].lightTweenClips[j].TweenDuration = curveTween[j].TweenDuration;
                lightArry[i].lightTweenClips[j].EaseType = Ease.InOutSine;
            }
            //每个灯播放设置的动画次数
            lightArry[i].PlayTween(true, loopNum, curveTween.Count);
            // PlayTween gets the repeat count and this entry's clip count; the light's seqItem is
            // then placed at startTime, so all lights of an entry begin together and differ only
            // through their clip times.
            seq.Insert(startTime, lightArry[i].seqItem);
        }
    }

    /// <summary>
    /// 横线流动播放 - 根据 Across.xml 表数据，循环播放
    /// </summary>
    /// <param name="index"> 轨迹索引数，合成后的xml文件可有多个循环轨迹动画 </param>
    /// <param name="seq"> 循环动画数组 </param>
    /// <param name="startTime"> 轨迹动画播放起始时间 </param>
    /// <param name="loopNum"> 轨迹动画循环次数 </param>
    public void AcrossTween(int index, ref Sequence seq, float startTime, int loopNum)
    {
        //挨个计算每个灯
        for (int i = 0; i < lightArry.Length; i++)
        {
            // No stagger here: every light keeps the file's start times, and only the holder
            // rotation differs per light.
            float DValue = 0;
            List<LightAnimation.LightItemTween> acrossTween = lightTweenList[index].lightTween;
            for (int j = 0; j < acrossTween.Count; j++)
            {
                switch (acrossTween[j].TweenType)
                {
                    case LightAnimation.TweenComponent.TubeXRotate:
                        lightArry[i].lightTweenClips[j].RotateAngle = acrossTween[j].RotateAngle;
                        break;
                    case LightAnimation.TweenComponent.HodlerYRotate:
                        // Even-indexed lights get the angle negated and odd ones keep it, so
                        // neighbours turn in opposite directions, e.g. 30 gives -30, 30, -30, 30
                        // for lights 0 to 3.
                        if (i % 2 == 0)
                        {
                            DValue = -acrossTween[j].RotateAngle;
                        }
                        else
                        {
                            DValue = acrossTween[j].RotateAngle;
                        }
                        lightArry[i].lightTweenClips[j].RotateAngle = DValue;
                        break;
                    case LightAnimation.TweenComponent.LightColor:
                        lightArry[i].lightTweenClips[j].ChangeColor = acrossTween[j].ChangeColor;
                        break;
                    case LightAnimation.TweenComponent.LightIntensity:
                        lightArry[i].lightTweenClips[j].LightInstensity = acrossTween[j].LightInstensity;
                        break;
                    default:
                        Debug.LogError("Not know type of LightAnimation.TweenComponent.");
                        break;
                }
                lightArry[i].lightTweenClips[j].TweenStartTime = acrossTween[j].TweenStartTime;
                lightArry[i].lightTweenClips[j].TweenType = acrossTween[j].TweenType;
                lightArry[i].lightTweenClips[j].TweenDuration = acrossTween[j].TweenDuration;
                lightArry[i].lightTweenClips[j].EaseType = Ease.InOutSine;
            }
            //每个灯播放设置的动画次数
            lightArry[i].PlayTween(true, loopNum, acrossTween.Count);
            seq.Insert(startTime, lightArry[i].seqItem);
        }
    }

    /// <summary>
    /// 双灯横线 - 根据 DualLightAcross.xml 表数据，循环播放
    /// </summary>
    /// <param name="index"> 轨迹索引数，合成后的xml文件可有多个循环轨迹动画 </param>
    /// <param name="seq"> 循环动画数组 </param>
    /// <param name="startTime"> 轨迹动画播放起始时间 </param>
    /// <param name="loopNum"> 轨迹动画循环次数 </param>
    public void DualLightAcrossTween(int index, ref Sequence seq, float startTime, int loopNum)
    {
        // Indices of the tube and holder rotation clips in file order; below, only the last index
        // of each list is used, to single out the final clip of that type. Any other clip type
        // logs an error in this pass.
        List<int> hodleIndexArr = new List<int>();
        List<int> tubeIndexArr = new List<int>();
        List<LightAnimation.LightItemTween> positionXmlDataArry = lightTweenList[index].lightTween;
        for (int i = 0; i < positionXmlDataArry.Count; i++)
        {
            switch (positionXmlDataArry[i].TweenType)
            {
                case LightAnimation.TweenComponent.TubeXRotate:
                    tubeIndexArr.Add(i);
                    break;
                case LightAnimation.TweenComponent.HodlerYRotate:
                    hodleIndexArr.Add(i);
                    break;
                default:
                    Debug.LogError("Not know type of LightAnimation.TweenComponent.");
                    break;
            }
        }

        //挨个计算每个灯
        float middleAng = -60;
        // Lights are handled in groups of four by i % 4; DValueX and DValueY live per light, so a
        // value set by one clip carries into a later clip of the same light when a branch leaves
        // it unset.
        for (int i = 0; i < lightArry.Length; i++)
        {
            float DValueX = 0;
            float DValueY = 0;
            for (int j = 0; j < positionXmlDataArry.Count; j++)
            {
                switch (positionXmlDataArry[j].TweenType)
                {
                    case LightAnimation.TweenComponent.TubeXRotate:
                        // Lights 1 and 3 of each group take the tube angle unchanged.
                        if (i % 4 == 1 || i % 4 == 3) //位于垂直底座的两个灯
                        {
                            DValueX = positionXmlDataArry[j].RotateAngle;
                        }
                        else if (i % 4 == 0 || i % 4 == 2) //位于水平底座的两个灯
                        {
                            //此处处理水平底座上的两灯，区分好偏移角度超过60度的灯
                            if (positionXmlDataArry[j].RotateAngle < middleAng)
                            {
                                // For lights 0 and 2, angles below -60 are halved and the rest
                                // doubled, e.g. -80 gives -40 and -20 gives -40; the last tube
                                // clip keeps its raw angle. tubeIndexArr is never empty here,
                                // because the current clip is a tube clip.
                                DValueX = 0.5f * positionXmlDataArry[j].RotateAngle;
                            }
                            else
                            {
                                DValueX = 2 * positionXmlDataArry[j].RotateAngle;
                            }
                            if (j == tubeIndexArr[tubeIndexArr.Count - 1])
                            {
                                DValueX = positionXmlDataArry[j].RotateAngle;
                            }
                        }
                        lightArry[i].lightTweenClips[j].RotateAngle = DValueX;
                        break;
                    case LightAnimation.TweenComponent.HodlerYRotate:
                        if (i % 4 == 1 || i % 4 == 2) //位于垂直底座的两个灯
                        {
                            if (i % 4 == 1)
                            {
                                // Light 1 negates the holder angle and light 2 keeps it, but for
                                // the final holder clip neither assigns, so it repeats the value
                                // from this light's previous holder clip, or 0 if there was none.
                                if (j < hodleIndexArr[hodleIndexArr.Count -1])
                                {
                                    DValueY = -positionXmlDataArry[j].RotateAngle;
                                }
                            }
                            else
                            {
                                if (j < hodleIndexArr[hodleIndexArr.Count -1])
                                {
                                    DValueY = positionXmlDataArry[j].RotateAngle;
                                }
                                
                            }
                        }
                        else if (i % 4 == 0 || i % 4 == 3) //位于水平底座的两个灯
                        {
                            // Light 0 keeps the holder angle and light 3 negates it, for every
                            // holder clip including the last.
                            if (i % 4 == 0)
                            {
                                DValueY = positionXmlDataArry[j].RotateAngle;
                            }
                            else
                            {
                                DValueY = -positionXmlDataArry[j].RotateAngle;
                            }
                        }
                        lightArry[i].lightTweenClips[j].RotateAngle = DValueY;
                        break;
                    case LightAnimation.TweenComponent.LightColor:
                        lightArry[i].lightTweenClips[j].ChangeColor = positionXmlDataArry[j].ChangeColor;
                        lightArry[i].lightTweenClips[j].TweenStartTime = positionXmlDataArry[j].TweenStartTime;
                        break;
                    case LightAnimation.TweenComponent.LightIntensity:
                        lightArry[i].lightTweenClips[j].LightInstensity = positionXmlDataArry[j].LightInstensity;
                        lightArry[i].lightTweenClips[j].TweenStartTime = positionXmlDataArry[j].TweenStartTime;
                        break;
                    default:
                        Debug.LogError("Not know type of LightAnimation.TweenComponent.");
                        break;
                }
                // Start times are copied unchanged for all clip types, so this pattern has no
                // per-light stagger.
                lightArry[i].lightTweenClips[j].TweenStartTime = positionXmlDataArry[j].TweenStartTime;
                lightArry[i].lightTweenClips[j].TweenType = positionXmlDataArry[j].TweenType;
                lightArry[i].lightTweenClips[j].TweenDuration = positionXmlDataArry[j].TweenDuration;
                lightArry[i].lightTweenClips[j].EaseType = Ease.InOutSine;
            }
            //每个灯播放设置的动画次数
            lightArry[i].PlayTween(true, loopNum, positionXmlDataArry.Count);
            seq.Insert(startTime, lightArry[i].seqItem);
        }
    }

    private void FourLightTween(int index, ref Sequence seq, float startTime, int loopNum)
    {
        // Fixed offsets used only by the holder formulas below; the tube formulas ignore them.
        float xOffSet = 180;
        float yOffSet = 23;
        List<float> hodleAngArr = new List<float>();
        List<float> hodleIndexArr = new List<float>();
        List<float> tubeAngXArr = new List<float>();
        List<float> tubeIndexArr = new List<float>();
        List<LightAnimation.LightItemTween> positionXmlDataArry = lightTweenList[index].lightTween;
        // Collects the angles and indices of tube and holder clips in file order, so each clip can
        // be matched to its mirrored position; other types are ignored in this pass.
        for (int i = 0; i < positionXmlDataArry.Count; i++)
        {
            switch (positionXmlDataArry[i].TweenType)
            {
                case LightAnimation.TweenComponent.TubeXRotate:
                    tubeAngXArr.Add(positionXmlDataArry[i].RotateAngle);
                    tubeIndexArr.Add(i);
                    break;
                case LightAnimation.TweenComponent.HodlerYRotate:
                    hodleAngArr.Add(positionXmlDataArry[i].RotateAngle);
                    hodleIndexArr.Add(i);
                    break;
                default:
                    break;
            }
        }

        // Only light indices 0 to 3 receive rotation angles; other lights get color, intensity and
        // timing but no rotation assignment here.
        for (int i = 0; i < lightArry.Length; i++)
        {
            for (int j = 0; j < positionXmlDataArry.Count; j++)
            {
                float DValue = 0;
                switch (positionXmlDataArry[j].TweenType)
                {
                    case LightAnimation.TweenComponent.TubeXRotate:
                        if (i == 0 || i == 3)
                        {
                            lightArry[i].lightTweenClips[j].RotateAngle = positionXmlDataArry[j].RotateAngle;
                        }
                        else if (i == 1 || i == 2)
                        {
                            // With more than two tube clips, lights 1 and 2 play all but the last
                            // in reverse: position l takes the angle at count-2-l, e.g. a0, a1,
                            // a2, a3 become a2, a1, a0, a3. With two or fewer they use the file
                            // angle.
                            if (tubeIndexArr.Count > 2)
                            {
                                for (int l = 0; l < tubeIndexArr.Count; l++)
                                {
                                    if (j == tubeIndexArr[l] && l != tubeIndexArr.Count - 1)
                                    {
                                        DValue = tubeAngXArr[tubeIndexArr.Count - 2 - l];
                                        break;
                                    }
                                    else if (j == tubeIndexArr[l] && l == tubeIndexArr.Count - 1)
                                    {
                                        DValue = tubeAngXArr[tubeIndexArr.Count - 1];
                                    }
                                }
                            }
                            else
                            {
                                DValue = positionXmlDataArry[j].RotateAngle;
                            }
                            lightArry[i].lightTweenClips[j].RotateAngle = DValue;
                        }
                        break;
                    case LightAnimation.TweenComponent.HodlerYRotate:
                        // The same reversal, minus 23, applies to holder angles when there are
                        // more than two holder clips; with two or fewer, DValue stays 0 for lights
                        // 1 and 2.
                        if (hodleAngArr.Count > 2)
                        {
                            for (int l = 0; l < hodleIndexArr.Count; l++)
                            {
                                if (j == hodleIndexArr[l] && l != hodleIndexArr.Count - 1)
                                {
                                    DValue = hodleAngArr[hodleIndexArr.Count - 2 - l] - yOffSet;
                                    break;
                                }
                                else if (j == hodleIndexArr[l] && l == hodleIndexArr.Count - 1)
                                {
                                    DValue = hodleAngArr[hodleIndexArr.Count - 1] - yOffSet;
                                }
                            }
                        }
                        else if (i == 0)
                        {
                            DValue = positionXmlDataArry[j].RotateAngle - yOffSet;
                        }
                        if (i == 0)
                        {
                            // Light 0 always keeps the file angle.
                            lightArry[i].lightTweenClips[j].RotateAngle = positionXmlDataArry[j].RotateAngle;
                        }
                        else if (i == 1)
                        {
                            // With reversed angle a, light 1 gets -23 - (a - 23) = -a; with two or
                            // fewer holder clips it gets -23.
                            lightArry[i].lightTweenClips[j].RotateAngle = -yOffSet - DValue;
                        }
                        else if (i == 2)
                        {
                            // Light 2 gets 203 + (a - 23) = 180 + a, or 203 with two or fewer
                            // holder clips.
                            lightArry[i].lightTweenClips[j].RotateAngle = yOffSet + xOffSet + DValue;
                        }
                        else if (i == 3)
                        {
                            DValue = positionXmlDataArry[j].RotateAngle - yOffSet;
                            // Light 3 always uses its own clip's angle: 157 - (angle - 23) = 180 -
                            // angle, e.g. 40 gives 140.
                            lightArry[i].lightTweenClips[j].RotateAngle = xOffSet - yOffSet - DValue;
                        }
                        break;
                    case LightAnimation.TweenComponent.LightColor:
                        lightArry[i].lightTweenClips[j].ChangeColor = positionXmlDataArry[j].ChangeColor;
                        break;
                    case LightAnimation.TweenComponent.LightIntensity:
                        lightArry[i].lightTweenClips[j].LightInstensity = positionXmlDataArry[j].LightInstensity;
                        break;
                    default:
                        Debug.LogError("Not know type of LightAnimation.TweenComponent.");
                        break;
                }
                lightArry[i].lightTweenClips[j].TweenStartTime = positionXmlDataArry[j].TweenStartTime;
                lightArry[i].lightTweenClips[j].TweenType = positionXmlDataArry[j].TweenType;
                lightArry[i].lightTweenClips[j].TweenDuration = positionXmlDataArry[j].TweenDuration;
                lightArry[i].lightTweenClips[j].EaseType = Ease.InOutSine;
            }
            //每个灯播放设置的动画次数
            lightArry[i].PlayTween(true, loopNum, positionXmlDataArry.Count);
            seq.Insert(startTime, lightArry[i].seqItem);
        }
    }

    public void OnPlayClick()
    {
        // Rewinds the whole chain to its beginning, counting delays, then makes sure it runs.
        seqPlayAllTween.Restart(true);
        seqPlayAllTween.Play();
    }

    public void OnStopClick()
    {
        // Pausing leaves the tweens where they are; InitLightState then resets every light, and
        // the next OnPlayClick starts over from the beginning.
        seqPlayAllTween.Pause();
        InitLightState();
    }

    public bool OnIsPlaying()
    {
        // Reports false before any sequence exists.
        bool flag = false;
        if (seqPlayAllTween != null)
        {
            flag = seqPlayAllTween.IsPlaying();
        }
        return flag;
    }
    // Update is called once per frame
    void Update()
    {

    }
}
