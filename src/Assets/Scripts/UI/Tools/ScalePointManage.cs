/*
 * Collects the drag points as this object's direct children and hides them; InitData must run
 * again after points are added or removed, as HideDragPoint touches only the collected list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 二维元素的缩放拖拽点
/// </summary>
public class ScalePointManage : MonoBehaviour
{
    private List<GameObject> m_DragPoints = new List<GameObject>();

    /// <summary>
    /// 初始化数据：找到各个拖拽点
    /// </summary>
    public void InitData()
    {
        m_DragPoints.Clear();
        foreach (Transform child in transform)
        {
            m_DragPoints.Add(child.gameObject);
        }
    }

    /// <summary>
    /// 隐藏拖拽点
    /// </summary>
    public void HideDragPoint()
    {
        foreach (GameObject point in m_DragPoints)
        {
            point.SetActive(false);
        }
    }
}
