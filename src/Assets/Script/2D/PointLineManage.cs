/*
 * Draws the 2D floor plan from CloseRegionManager's data as UI objects under the canvas
 * containers: one point per distinct data point, a plane per region, a line per wall and an
 * element per thing or table. Positions are the data scaled by narrowConversion. Each frame in
 * Classic draw mode, Update picks the clicked object as the shared selection. It also repositions
 * everything from the data while a wall is dragged, and rebuilds the whole plan when a selected
 * point loses its walls in the data. ShowHousePlan clears the canvas first, so it can be called
 * repeatedly.
 */
using System.Collections.Generic;
using FenvoVan;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// 户型（墙体）绘制管理：画笔、选中对象、比例换算，画出二维户型，拖墙和删点时画面跟着户型数据走
public class PointLineManage : MonoBehaviour
{
	//画笔画线的类型：无   画点画线  拷贝测量线
	public enum BrushType
	{
		None = 0,
		PointLine,
		CopyMeasuring,
	}

	//设置画笔类型
	public static BrushType brushType = BrushType.None;
	//当前选中的对象
	public static GameObject colliderObj = null;
	//设置比例尺的大小(放大一倍数据缩小一倍规则)
	public static float enlargeConversion = 50f;
	/// <summary>
	/// The two factors are inverses: a data length of 5000 becomes 100 canvas units (×0.02), and
	/// 100 units read back as 5000 (×50).
	/// </summary>
	public static float narrowConversion = 0.02f;
	//是否正在拖动墙体
	public static bool isMoveLine = false;

	//上一帧是否在拖动墙体
	bool m_WasMoveLine = false;

	void Update()
	{
		// Outside Classic drawing mode neither selection nor syncing happens.
		if (FindUIObject.drawLineType != DrawLineUtility.DrawLineType.Classic)
		{
			return;
		}

		if (Input.GetMouseButtonDown(0))
		{
			SelectColliderObj(Input.mousePosition);
		}

		//拖墙时（和松开后的一帧）点、线、门跟着数据走
		if (isMoveLine || m_WasMoveLine)
		{
			RefreshHousePlan();
		}
		// Remembering the flag gives one more refresh on the frame after dragging stops, so the
		// final data position is shown.
		m_WasMoveLine = isMoveLine;

		//双击删掉的点已不在墙上：重画户型
		UIPoint point = colliderObj != null ? colliderObj.GetComponent<UIPoint>() : null;
		// The UI point still has line objects while its data point has none, so the walls on
		// screen no longer match the data and the plan is rebuilt.
		if (point && point.crpoint != null && point.LineCount > 0 && point.crpoint.withLines.Count == 0)
		{
			ShowHousePlan();
		}
	}

	/// 鼠标按下的对象成为选中对象
	static void SelectColliderObj(Vector2 screenPos)
	{
		PointerEventData eventData = new PointerEventData(EventSystem.current);
		eventData.position = screenPos;
		List<RaycastResult> results = new List<RaycastResult>();
		EventSystem.current.RaycastAll(eventData, results);
		// Only the topmost raycast hit counts, and only if it carries UIRayCastCollider; a click
		// on anything else keeps the current selection.
		if (results.Count > 0 && results[0].gameObject.GetComponent<UIRayCastCollider>())
		{
			// A different object unselects the previous one first; clicking the same object again
			// leaves its state alone.
			if (colliderObj != results[0].gameObject)
			{
				SkyDivideManage.CancleSelectState(colliderObj);
			}
			colliderObj = results[0].gameObject;
		}
	}

	//户型坐标系
	public static Vector2 PointToLinePoint(Vector2 point)
	{
		// World position relative to the point area, divided by its x scale only: an area at
		// (100,50) with scale 2 maps (300,150) to (100,50).
		Vector2 pos = new Vector2(FindUIObject.pointAreaRect.position.x, FindUIObject.pointAreaRect.position.y);
		return (point - pos) / FindUIObject.pointAreaRect.lossyScale.x;
	}

	/// 按户型数据画出二维户型：区域、墙、点和元素
	public static void ShowHousePlan()
	{
		OperationControll.ClearCanvas();

		// Keyed by data point so a corner shared by two regions gets one UI point; ids run 0, 1,
		// 2… in first-seen order.
		Dictionary<CRPoint, UIPoint> points = new Dictionary<CRPoint, UIPoint>();
		foreach (CRRegion region in CloseRegionManager.Instance.regionList)
		{
			List<UIPoint> planePoints = new List<UIPoint>();
			foreach (CRPoint p in region.withPoints)
			{
				if (!points.ContainsKey(p))
				{
					points[p] = CreatePoint(p, points.Count);
				}
				planePoints.Add(points[p]);
			}
			UIPlane plane = Instantiate(LoadPrefab("Plane")).GetComponent<UIPlane>();
			SetInArea(plane.transform, FindUIObject.planeAreaRect);
			plane.SetPlanePoint(planePoints, region);
			plane.SetData();
		}

		// A wall appears in both endpoints' withLines, so the list keeps it from being drawn
		// twice; walls with an endpoint outside every region are skipped.
		List<CRLine> lines = new List<CRLine>();
		foreach (CRPoint p in points.Keys)
		{
			foreach (CRLine line in p.withLines)
			{
				if (!lines.Contains(line) && points.ContainsKey(line.p1) && points.ContainsKey(line.p2))
				{
					lines.Add(line);
					CreateLine(line, points[line.p1], points[line.p2]);
				}
			}
		}

		foreach (CRThing thing in CloseRegionManager.Instance.thingList)
		{
			CreateThing(thing);
		}
		// Tables are drawn last, and ShowTables first removes any GuestDesk elements CreateThing
		// made from thingList.
		ShowTables();
	}

	/// 画出桌子：最佳桌数或最多桌数
	public static void ShowTables()
	{
		// Walks backwards because DestroyImmediate removes the child at once and would shift later
		// indices.
		for (int i = FindUIObject.thingElement.childCount - 1; i >= 0; i--)
		{
			UIThingElement element = FindUIObject.thingElement.GetChild(i).GetComponent<UIThingElement>();
			if (element && element.elementType == UIThingElement.ElementType.GuestDesk)
			{
				DestroyImmediate(element.gameObject);
			}
		}
		// FindUIObject.isBestTable picks which of the two table lists is shown; SaveTableData
		// writes into the same two lists.
		List<CRThing> tables = FindUIObject.isBestTable ? CloseRegionManager.Instance.tableList : CloseRegionManager.Instance.tableMaxList;
		foreach (CRThing table in tables)
		{
			CreateThing(table);
		}
	}

	/// 拖墙后按数据摆放点、墙和元素
	static void RefreshHousePlan()
	{
		// Reuses the existing objects instead of rebuilding, moving each point, wall and element
		// to its data position times narrowConversion; each wall keeps its current width.
		for (int i = 0; i < FindUIObject.pointAreaRect.childCount; i++)
		{
			UIPoint uip = FindUIObject.pointAreaRect.GetChild(i).GetComponent<UIPoint>();
			uip.transform.localPosition = uip.crpoint.point * narrowConversion;
		}
		for (int i = 0; i < FindUIObject.lineAreaRect.childCount; i++)
		{
			UILine uil = FindUIObject.lineAreaRect.GetChild(i).GetComponent<UILine>();
			uil.SetLineEndPoint(uil.Crline.p1.point * narrowConversion, uil.Crline.p2.point * narrowConversion, uil.Width);
		}
		for (int i = 0; i < FindUIObject.thingElement.childCount; i++)
		{
			UIThingElement element = FindUIObject.thingElement.GetChild(i).GetComponent<UIThingElement>();
			if (element)
			{
				element.transform.localPosition = element.CrThing.position * narrowConversion;
			}
		}
	}

	static GameObject LoadPrefab(string name)
	{
		// Prefabs load from Resources under the 2D prefab folder by name, such as "Point", "line",
		// "Plane", "Stage" or "Thing".
		return Resources.Load<GameObject>(DrawClassifManage.prefabeDirectory2DPath + name);
	}

	//铺满画布区域
	static void SetInArea(Transform trans, RectTransform area)
	{
		// The object is parented, unscaled, centred and sized like the area.
		RectTransform rect = trans as RectTransform;
		rect.SetParent(area);
		rect.localScale = Vector3.one;
		rect.anchoredPosition = Vector2.zero;
		rect.sizeDelta = area.sizeDelta;
	}

	static UIPoint CreatePoint(CRPoint p, int id)
	{
		UIPoint uip = Instantiate(LoadPrefab("Point")).GetComponent<UIPoint>();
		uip.transform.SetParent(FindUIObject.pointAreaRect);
		uip.transform.localScale = Vector3.one;
		uip.transform.localPosition = p.point * narrowConversion;
		// The id is the point's creation order from ShowHousePlan.
		uip.SetID(id);
		uip.crpoint = p;
		return uip;
	}

	static void CreateLine(CRLine line, UIPoint start, UIPoint end)
	{
		UILine uil = Instantiate(LoadPrefab("line")).GetComponent<UILine>();
		SetInArea(uil.transform, FindUIObject.lineAreaRect);
		uil.name = line.name;
		uil.Crline = line;
		// wallType is clamped into wallList: with three names, 7 picks index 2 and -1 picks index
		// 0.
		uil.WallName = FindUIObject.wallList[Mathf.Clamp(line.wallType, 0, FindUIObject.wallList.Count - 1)];
		uil.StartPoint = start;
		// Both end points register this UI line before it is laid out with the shared point width.
		uil.StartPoint.AddLine(uil);
		uil.EndPoint = end;
		uil.EndPoint.AddLine(uil);
		uil.SetLineEndPoint(line.p1.point * narrowConversion, line.p2.point * narrowConversion, SkyDivideManage.PointWidth);
		//按墙体类型上色
		SkyDivideManage.CancleSelectState(uil.gameObject);
	}

	static void CreateThing(CRThing thing)
	{
		UIThingElement.ElementType type;
		// Things whose type is outside the mapped set are not drawn.
		if (!GetElementType(thing.type, out type))
		{
			return;
		}
		UIThingElement element = Instantiate(LoadPrefab(type == UIThingElement.ElementType.Stage ? "Stage" : "Thing")).GetComponent<UIThingElement>();
		element.transform.SetParent(FindUIObject.thingElement);
		element.elementType = type;
		element.CrThing = thing;
		element.transform.localPosition = thing.position * narrowConversion;
		bool isDoor = type == UIThingElement.ElementType.DoorWay || type == UIThingElement.ElementType.DoubleDoor
			|| type == UIThingElement.ElementType.SingDoor || type == UIThingElement.ElementType.MultiDoor;
		// Only doors keep the data scale; every other element uses (1,1).
		element.SetThingLengthAndScale(thing.size * narrowConversion, thing.width * narrowConversion, isDoor ? thing.scale : Vector2.one);
		element.Angle = thing.rotateAngle;
		element.Height = thing.height * narrowConversion;

		if (isDoor)
		{
			//门依附在墙上
			CRLine wall = CloseRegionManager.Instance.GetLineIncludePoint(thing.position);
			for (int i = 0; i < FindUIObject.lineAreaRect.childCount; i++)
			{
				UILine uil = FindUIObject.lineAreaRect.GetChild(i).GetComponent<UILine>();
				if (wall != null && uil.Crline == wall)
				{
					uil.AddDoorList(element.transform as RectTransform);
				}
			}
		}
		else if (type == UIThingElement.ElementType.GuestDesk)
		{
			Text number = element.transform.Find("Text").GetComponent<Text>();
			number.text = thing.number.ToString();
			// A desk number of 0 hides the label.
			number.gameObject.SetActive(thing.number != 0);
		}
		else if (type == UIThingElement.ElementType.Stage)
		{
			//舞台前的T台
			UIThingElement tStage = element.transform.Find("TStage").GetComponent<UIThingElement>();
			RectTransform rectTStage = tStage.transform as RectTransform;
			// The T-stage size vector supplies z as length, x as width and y as height, all scaled
			// to canvas units.
			Vector3 tStageSize = thing.GetTStageSize() * narrowConversion;
			tStage.SetThingLengthAndScale(tStageSize.z, tStageSize.x, Vector2.one);
			// Offset downward by half the stage's Width plus half its own height, e.g. Width 4 and
			// height 2 give y = -3.
			rectTStage.anchoredPosition = new Vector2(0, -(element.Width + rectTStage.rect.height) * 0.5f);
			tStage.Height = tStageSize.y;
		}
	}

	static bool GetElementType(CRThingType thingType, out UIThingElement.ElementType type)
	{
		switch (thingType)
		{
			case CRThingType.DoorOpening: type = UIThingElement.ElementType.DoorWay; return true;
			case CRThingType.DoubleDoor: type = UIThingElement.ElementType.DoubleDoor; return true;
			case CRThingType.SingleDoor: type = UIThingElement.ElementType.SingDoor; return true;
			case CRThingType.MultipDoor: type = UIThingElement.ElementType.MultiDoor; return true;
			case CRThingType.Pillar: type = UIThingElement.ElementType.Pillar; return true;
			case CRThingType.Stage: type = UIThingElement.ElementType.Stage; return true;
			case CRThingType.TrussLight: type = UIThingElement.ElementType.TrussLight; return true;
			// Main and guest tables both become GuestDesk elements.
			case CRThingType.MainTable:
			case CRThingType.GuestTable: type = UIThingElement.ElementType.GuestDesk; return true;
		}
		// The out value is only a placeholder; callers must check the false return.
		type = UIThingElement.ElementType.DoorWay;
		return false;
	}
}
