/*
 * Static helpers for the 2D floor-plan canvas. They clear it, reset zoom and pan, and redraw and
 * centre the plan. They also copy the canvas's guest desks back into one of the manager's two
 * table lists. Each call works on the shared canvas containers found through FindUIObject.
 */
using System.Collections.Generic;
using FenvoVan;
using UnityEngine;

/// 二维画布控制器（户型）：清空画布、复位缩放、居中，保存桌子
public class OperationControll : MonoBehaviour
{
	/// 画布上的桌子写回户型的最佳桌数或最多桌数
	public static void SaveTableData(bool isBest, bool isMax)
	{
		// isBest wins when both flags are set; with neither, tables stays null and nothing is
		// touched.
		List<CRThing> tables = null;
		if (isBest)
		{
			tables = CloseRegionManager.Instance.tableList;
		}
		else if (isMax)
		{
			tables = CloseRegionManager.Instance.tableMaxList;
		}
		if (tables == null)
		{
			return;
		}

		// The list is rebuilt in canvas child order, so desks removed from the canvas also leave
		// the data.
		tables.Clear();
		for (int i = 0; i < FindUIObject.thingElement.childCount; i++)
		{
			UIThingElement element = FindUIObject.thingElement.GetChild(i).GetComponent<UIThingElement>();
			if (element && element.elementType == UIThingElement.ElementType.GuestDesk)
			{
				tables.Add(element.CrThing);
			}
		}
	}

	/// 清除户型和天际线画布
	public static void ClearCanvas()
	{
		SkyDivideControll.ClearCanvas();

		// Objects are gathered first and destroyed afterwards, because DestroyImmediate detaches a
		// child at once and would shift the indices being walked.
		List<GameObject> list = new List<GameObject>();
		foreach (RectTransform area in new RectTransform[] { FindUIObject.pointAreaRect, FindUIObject.lineAreaRect, FindUIObject.planeAreaRect })
		{
			for (int i = 0; i < area.childCount; i++)
			{
				list.Add(area.GetChild(i).gameObject);
			}
		}
		// Only children carrying UIThingElement are removed from the element container; any other
		// child stays.
		for (int i = 0; i < FindUIObject.thingElement.childCount; i++)
		{
			if (FindUIObject.thingElement.GetChild(i).GetComponent<UIThingElement>())
			{
				list.Add(FindUIObject.thingElement.GetChild(i).gameObject);
			}
		}
		foreach (GameObject go in list)
		{
			DestroyImmediate(go);
		}
		// The selection is dropped since its object may have just been destroyed.
		PointLineManage.colliderObj = null;
		FindUIObject.uIMeasuring.Hide();
	}

	/// 复位缩放和平移
	public static void InitGridBack()
	{
		SkyDivideControll.ScaleCanvas(1f);
		SkyDivideControll.InitGridBack();
	}

	/// 画出户型，画布以户型为中心
	public static void Focus2DDrawCenter()
	{
		PointLineManage.ShowHousePlan();
		SkyDivideControll.Focus2DDrawCenter();
	}
}
