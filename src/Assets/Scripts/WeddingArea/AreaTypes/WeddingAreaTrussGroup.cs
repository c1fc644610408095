/*
 * Manages one truss-light area made of original light objects and clone anchor nodes that receive
 * copies of the first light. AddTrussLight registers the originals, and SetAreaAnchorFromPosition
 * creates empty clone nodes under this area's object. Toggle fills each clone node whose HasEdited
 * flag is false with a scaled copy, then sets the flag so the node is not filled twice.
 * ClearThings either deletes the clone nodes or only empties them so the next Toggle rebuilds the
 * copies. A light must be registered and a node created before Toggle can produce any copies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;


//节点文件不包含灯架节点

public class WeddingAreaTrussGroup : WeddingArea
{
    /// <summary>
    /// Only index 0 is used as the template for copies, while every entry is shown or hidden by
    /// ClearCloneThings.
    /// </summary>
    public List<GameObject> m_TrussLights = new List<GameObject>(); //灯


    /// <summary>
    /// Each entry is a child node of this area; its HasEdited flag marks that it already holds a
    /// light copy.
    /// </summary>
    private List<WeddingArea> m_CloneTrussLights = new List<WeddingArea>(); //灯, 克隆出来的

    /// <summary>
    /// With removeNode true the clone nodes go and the originals are hidden; with false the nodes
    /// stay but lose their copies. The originals list is emptied either way.
    /// </summary>
    public override void ClearThings(bool removeNode = true)
    {
        if (removeNode)
        {
            ClearCloneThings(true);
        }
        else
        {
            ClearCloneTables();
        }

        m_TrussLights.Clear();
    }

    public void ClearCloneThings(bool bHallLayout)
    {
        foreach (var node in m_CloneTrussLights)
        {
            RemoveThing(node, true);
        }

        m_CloneTrussLights.Clear();

        //复原机有灯的显示,删除克隆出来的灯架,  晚宴要大厅才有灯架显示
        foreach (var light in m_TrussLights)
        {
            // bHallLayout true hides the originals, false shows them again.
            light.SetActive(!bHallLayout);
        }
    }

    private void ClearCloneTables()
    {
        foreach (var node in m_CloneTrussLights)
        {
            ArrayList objs = new ArrayList();
            // Children are gathered before any is destroyed, so the index loop runs over an
            // unchanged child list.
            for (int i = 0; i < node.gameOjbect.transform.childCount; i++)
            {
                objs.Add(node.gameOjbect.transform.GetChild(i).gameObject);
            }

            foreach (GameObject clone in objs)
            {
                GameObject.DestroyImmediate(clone);
            }

            // Resetting the flag lets the next Toggle put a new copy into this node.
            node.HasEdited = false;
        }
    }


    public void AddTrussLight(GameObject trussLight)
    {
        m_TrussLights.Add(trussLight);
    }


    public override void Toggle(bool isOn, bool useAnchor = false)
    {
        gameOjbect.SetActive(isOn && IsAreaExist);
        if (isOn && IsAreaExist)
        {
            // Copies need both a template light and at least one node, otherwise this block does
            // nothing.
            if (m_TrussLights.Count > 0 && m_CloneTrussLights.Count > 0)
            {
                var light = m_TrussLights[0];
                for (int i = 0; i < m_CloneTrussLights.Count; i++)
                {
                    var tableNode = m_CloneTrussLights[i];
                    if (!tableNode.HasEdited)
                    {
                        var parentNode = tableNode.gameOjbect;
                        var clone = GameObject.Instantiate(light);
                        clone.transform.parent = parentNode.transform;
                        clone.transform.localPosition = Vector3.zero;
                        clone.transform.localRotation = Quaternion.identity;
                        clone.transform.localScale = Vector3.one;

                        //处理缩放问题
                        var scale_x = tableNode.areaAnchor.scale.x;
                        var scale_y = tableNode.areaAnchor.scale.y;
                        BeamLightManage[] beamLightManages = clone.GetComponentsInChildren<BeamLightManage>();
                        foreach (var child in beamLightManages)
                        {
                            var localScale = child.transform.localScale;
                            // Dividing by the node's anchor scale cancels the scale inherited from
                            // the node: anchor x 2 and beam local x 1 gives 0.5.
                            localScale.x = localScale.x / scale_x;
                            localScale.y = localScale.y / scale_y;
                            child.transform.localScale = localScale;
                        }

                        //粒子缩放
                        scale_y = scale_y * 0.9f;
                        ParticleSystem[] pas = clone.GetComponentsInChildren<ParticleSystem>(true);
                        foreach (ParticleSystem pa in pas)
                        {
                            var main = pa.main;
                            main.startSize = main.startSize.mode == ParticleSystemCurveMode.Constant ? new ParticleSystem.MinMaxCurve(main.startSize.constant * scale_y)
                                : new ParticleSystem.MinMaxCurve(main.startSize.constantMin * scale_y, main.startSize.constantMax * scale_y);
                        }

                        clone.SetActive(true);
                        m_CloneTrussLights[i].HasEdited = true;
                    }
                }
            }

            //不管是全灯还是机器灯，都可以进行指示
            if (GrowThingManager.Instance.GetThingArea(WeddingAreaType.TrussLight).GetGrowThingCount() == 0 && useAnchor && m_TrussLights.Count > 0)
            {

                GrowThingManager.Instance.SetWeddingArea(WeddingAreaType.TrussLight, this.gameObject);
                if (GrowThingManager.Instance.HasGrowThing)
                {
                    if (m_CloneTrussLights.Count > 0)
                    {
                        foreach (var node in m_CloneTrussLights)
                        {
                            GrowThingManager.Instance.AddGrowThing(node.gameObject, GrowThingType.Truss, false, 1, GrowAniType.MoveUp, true);
                        }
                    }
                    else
                    {
                        foreach (var light in m_TrussLights)
                        {
                            GrowThingManager.Instance.AddGrowThing(light.gameObject, GrowThingType.Truss, false, 1, GrowAniType.MoveUp, true);
                        }
                    }
                }
            }
        }
    }

    public override void ForceResetWithLight(bool forChilds = true)
    {
        // Each ThingObject under each clone node is reset, and false is passed on to the child
        // call.
        for (int i = 0; i < m_CloneTrussLights.Count; i++)
        {
            var tableNode = m_CloneTrussLights[i];
            var parentNode = tableNode.gameOjbect;

            ThingObject[] childThings = parentNode.GetComponentsInChildren<ThingObject>();
            foreach (var child in childThings)
            {
                child.ForceResetWithLight(false);
            }
        }
    }

    public void SetAreaAnchorFromNode(Transform anchor, bool isClone)
    {

    }

    public void SetAreaAnchorFromPosition(Vector3 position, float rotateYAngle, Vector3 scale)
    {
        Vector3 angle = new Vector3(0, rotateYAngle, 0); ;


        string areaName = "CloneTruss";
        GameObject ob = new GameObject(areaName);
        WeddingArea tableNode = ob.AddComponent<WeddingArea>();
        // The alias gets the next count, so the third clone is named AliasName followed by 3.
        tableNode.InitArea(areaName, AliasName + (m_CloneTrussLights.Count + 1), AreaType);
        tableNode.ParentThing = this;
        tableNode.gameObject.transform.parent = gameOjbect.transform;
        tableNode.areaAnchor.position = position;
        // Only the Y rotation is set; X and Z stay zero.
        tableNode.areaAnchor.rotation = angle;
        tableNode.areaAnchor.scale = scale;
        tableNode.areaAnchor.ToObject(tableNode.gameObject.transform);

        m_CloneTrussLights.Add(tableNode);
    }

    public override XmlElement SaveToXml(XmlDocument xmlDoc)
    {
        // Only an empty element with this area's Name is written; no clone nodes or lights are
        // stored.
        XmlElement element = xmlDoc.CreateElement(Name);
        return element;
    }

    public override XmlElement SaveAnchorToXml(XmlDocument xmlDoc)
    {
        XmlElement areaElement = xmlDoc.CreateElement(Name);
        return areaElement;
    }

}
