/*
 * Registers a Fade as a DOMove to the current position, used only as a timer; on completion the
 * MeshRenderer's enabled flag is set from the bool in paramType, and other animation types are
 * ignored.
 */
using UnityEngine;
using DG.Tweening;

public class RenderAnimate : AnimatSpace.BaseAnimate
{
    void Start()
    {

    }
    public override void AddTweener(AnimatSpace.AnimateClass excuteType)
    {
        if (excuteType.AnimType == AnimatSpace.AnimatExcuteType.Fade)
        {
            GameObject tempNode = gameObject;
            var animate = transform.DOMove(transform.position, excuteType.Duration).SetEase(excuteType.Ease);
            animate.onComplete = () =>
            {
                Hide(tempNode, (bool)excuteType.paramType);
            };

            this.m_animatList.Add(excuteType, animate);
        }

    }

    public void Hide(GameObject go, bool isShow)
    {
        go.GetComponent<MeshRenderer>().enabled = isShow;
    }

    void Update()
    {

    }
}
