/*
 * Shows how many tables stand in one hall region and switches between two table sets, best count
 * or max count, chosen by the shared flag FindUIObject.isBestTable. InitData must run first to
 * find the child controls and wire the toggles. ShowHallTableManage then keeps the region's plane,
 * syncs the toggles and counts.
 */
using System.Collections.Generic;
using FenvoVan;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 宴会厅区域的桌子面板：最佳桌数和最多桌数两套桌子的切换，显示厅内的桌数
/// </summary>
public class TableGenerateManage : MonoBehaviour
{
    private Toggle m_BestToggle;
    private Toggle m_MaxToggle;
    private Text m_TableNum;
    private UIPlane m_HallPlane;

    /// <summary>
    /// 初始化数据
    /// </summary>
    public void InitData()
    {
        m_BestToggle = transform.Find("BestToggle").GetComponent<Toggle>();
        m_MaxToggle = transform.Find("MaxToggle").GetComponent<Toggle>();
        m_TableNum = transform.Find("TableNum").GetComponent<Text>();
        m_BestToggle.onValueChanged.AddListener(OnBestToggle);
        m_MaxToggle.onValueChanged.AddListener(OnMaxToggle);
    }

    /// <summary>
    /// 按当前的桌数类型设置开关
    /// </summary>
    public void SetInitBestToggle()
    {
        // Setting isOn fires the listeners on a change, but both toggles agree with the flag, so
        // ChangeTables returns early and nothing is saved or redrawn.
        m_BestToggle.isOn = FindUIObject.isBestTable;
        m_MaxToggle.isOn = !FindUIObject.isBestTable;
    }

    /// <summary>
    /// 显示宴会厅区域的桌子面板
    /// </summary>
    public void ShowHallTableManage(UIPlane uIPlane)
    {
        m_HallPlane = uIPlane;
        SetInitBestToggle();
        ShowTableNum();
    }

    private void OnBestToggle(bool isOn)
    {
        // Only the toggle switched on acts; its false call when switched off is ignored.
        if (isOn)
        {
            ChangeTables(true);
        }
    }

    private void OnMaxToggle(bool isOn)
    {
        if (isOn)
        {
            ChangeTables(false);
        }
    }

    //保存当前的桌子，画出另一套
    private void ChangeTables(bool isBest)
    {
        if (FindUIObject.isBestTable == isBest)
        {
            return;
        }
        // SaveTableData is given the old flag and its opposite, so it must run before the flag
        // changes.
        OperationControll.SaveTableData(FindUIObject.isBestTable, !FindUIObject.isBestTable);
        FindUIObject.isBestTable = isBest;
        PointLineManage.ShowTables();
        ShowTableNum();
    }

    //厅内的桌数
    private void ShowTableNum()
    {
        // Without a plane or its region, the label keeps its last number.
        if (m_HallPlane == null || m_HallPlane.cregion == null)
        {
            return;
        }
        // Counts the current set's tables whose position lies in the region: with 12 tables and 5
        // inside, the label shows 5.
        List<CRThing> tables = FindUIObject.isBestTable ? CloseRegionManager.Instance.tableList : CloseRegionManager.Instance.tableMaxList;
        int count = 0;
        foreach (CRThing table in tables)
        {
            if (m_HallPlane.cregion.IsInRegion(table.position))
            {
                count++;
            }
        }
        m_TableNum.text = count.ToString();
    }
}
