/*
 * Lets the user draw sky-divide lines on a 2D UI screen and mirrors a roof geometry model
 * (CRRegionRoof) into UIPoint, UILine and UIPlane objects. With the PointLine brush, Update takes
 * left clicks: the first click fixes a start point, snapped to nearby existing points. While that
 * start is pending, each frame locks the end to a horizontal or vertical direction. The second
 * click hands the segment to regionRoof.StartLine in model units. The model reports changes
 * through the PointEvent, LineEvent and PlaneEvent callbacks registered in InitData, and those
 * create, move or destroy the UI children under the FindUIObject containers. The drawing state
 * (clickCount, vectors, currPoint, colliderObj, isRepeatLine, brushType) is static, is shared by
 * all these methods, and is reset by InitDrawState and CancleDrawControll.
 */
using FenvoVan;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// 天际线管理类
public class SkyDivideManage : MonoBehaviour
{
	//画笔画线的类型：无   画点画线  拷贝测量线
	public enum BrushType{
		/// <summary>
		/// Only PointLine is acted on in ManageDrawPointAndLine; with any other value left clicks
		/// draw nothing, and CancleDrawControll sets the brush back to None.
		/// </summary>
		None = 0,
		PointLine,
		CopyMeasuring,
	}

	//辅助提示显示同轴线的方向
	public enum SameAxisTipLineType{
		/// <summary>
		/// Set by CheckSameAxisLine each frame and read in LateUpdate: YAxis shows a vertical tip
		/// line through the pending end point's x, XAxis a horizontal one through its y.
		/// </summary>
		None = 0,
		XAxis,
		YAxis,
	}

	//天际线预制体
	static GameObject linePrefab;
	/// <summary>
	/// Like the line prefab, the point and plane prefabs are filled from Resources by InitData and
	/// stay null until it has run; they are static so the static CreatUIPlane can instantiate
	/// planes.
	/// </summary>
	static GameObject pointPrefab;
	static GameObject planePrefab;

	//比例折线
	public static ScaleLine scaleLine;
	//画线的材质
	Material material;
	//所有点和线段坐标，有数量限制
	public static Vector2[] vectors = new Vector2[2];
	//上一次点击次数
	static int clickCount = 0;
	//当前选中的点
	public static UIPoint currPoint;
	//设置光标的贴图
	public Texture2D CursorTexture;
	//画线的贴图
	public static Texture2D drawLineTexture;
	//判断是否是线段的重复性
	public static bool isRepeatLine = false;
	//当前节点和天际线第一个点的间距最小范围,菜单改变的话先改这里
	static float minPointSpacing = 18f;

	//创建天际线点的宽度
	public static float PointWidth = 12f;

	/// <summary>
	/// Passed to UIPoint.SetID for every point created in CreateUIPoint.
	/// </summary>
	public bool isShowPointText;//是否启用点的显示文本。踏板模式下：不显示、一般模式下：显示。

	/// <summary>
	/// Taken from CloseRegionManager.Instance.roofShape in InitData; while it is null, no events
	/// are registered and MouseDrawLine creates no model lines.
	/// </summary>
	public static CRRegionRoof regionRoof;

	/// <summary>
	/// The UIRayCastCollider object hit by the last click that CheckIsDrawLine accepted; it keeps
	/// its selection colour until CancleSelectState resets it.
	/// </summary>
	public static GameObject colliderObj = null;
	//设置比例尺的大小(放大一倍数据缩小一倍规则)
	public static float enlargeConversion = 50f;
	/// <summary>
	/// Reciprocal of enlargeConversion, so narrowing an enlarged value gives it back: 3 line units
	/// become 150 model units and then 3 again.
	/// </summary>
	public static float narrowConversion = 0.02f;

	//设置画笔类型
	public static BrushType brushType = BrushType.None;
	//辅助提示线的类型
	SameAxisTipLineType sameAxisTipLine = SameAxisTipLineType.None;
	/// <summary>
	/// 0 means no start point is fixed yet; 1 means a start is fixed and the end is being placed.
	/// </summary>
	public static int ClickCount
	{ 
		get
		{
			return clickCount;
		}
	}

	void Start()
	{
		InitData();
	}

	/// 初始化数据
	public void InitData()
	{
		// The material is created only on the first call, so repeated InitData calls reuse it.
		if (material == null)
		{
		material = new Material(Shader.Find("Custom/DrawLine"));
		}
		//天际线的对象
		linePrefab = Resources.Load<GameObject>(DrawClassifManage.prefabeDirectory2DPath + "line");
		pointPrefab = Resources.Load<GameObject>(DrawClassifManage.prefabeDirectory2DPath + "Point");
		planePrefab = Resources.Load<GameObject>(DrawClassifManage.prefabeDirectory2DPath + "Plane");

		//比例显示画线
		scaleLine = GameObject.Instantiate(Resources.Load<GameObject>(DrawClassifManage.prefabeDirectory2DPath + "ScaleLine")).GetComponent<ScaleLine>();
		// Parenting under screenNode matches PointToScaleLine, which converts positions into
		// screenNode space for this scale line.
		scaleLine.transform.SetParent(FindUIObject.screenNode);
		scaleLine.InitData();

		// Must follow the scale line's creation, because InitState deactivates scaleLine.
		InitState();

		//此处添加绘制天际线的功能
		regionRoof = CloseRegionManager.Instance.roofShape;
		// The "SkyUI" key used here must match the one OnDestroy passes when unregistering.
		if (regionRoof != null)
		{
			regionRoof.RegisterLineEvent(LineEvent, "SkyUI");
			regionRoof.RegisterPointEvent(PointEvent, "SkyUI");
			regionRoof.RegisterRegionEvent(PlaneEvent, "SkyUI");
		}
	}

	/// 初始化状态
	public void InitState()
	{
		// Copies the inspector texture into a static so that static methods can set the cursor; it
		// must be set before InitDrawState, which reads its size.
		drawLineTexture = CursorTexture;
		//坐标尺的透明度
		scaleLine.gameObject.SetActive(false);
		InitDrawState();
	    // InitDrawState has just set the drawing cursor; passing null here restores the system
	    // cursor, so the idle state shows the default pointer.
	    Cursor.SetCursor(null, new Vector2(drawLineTexture.width * 0.5f, drawLineTexture.height * 0.5f), CursorMode.Auto);
	}

	//未选择画线的状态
	public static void SetNotDrawLineState()
	{
		//坐标尺的透明度
		scaleLine.gameObject.SetActive(false);
		//辅助提示线
		FindUIObject.screenShowLine.gameObject.SetActive(false);
		InitDrawState();
        Cursor.SetCursor(null, new Vector2(drawLineTexture.width * 0.5f, drawLineTexture.height * 0.5f), CursorMode.Auto);
    }

    /// 初始化绘制状态
    public static void InitDrawState()
	{
		// Returns the drawing to "no start point", as if no click had happened.
		clickCount = 0;
		//当前选择点也要清空，否则重绘后之前点的属性会显示在当前选择对象的属性中
		currPoint = null;
		vectors[0] = vectors[1] = Vector2.zero;
		isRepeatLine = false;
		// The colour reset and hiding of the property panel happen only when something is
		// selected.
		if (colliderObj != null)
		{
			CancleSelectState(colliderObj);
			//隐藏属性
			if (FindUIObject.show2DProperty != null)
			{
				FindUIObject.show2DProperty.HideAtrribute();
			}
		}
		colliderObj = null;

		// The hotspot is the texture centre: a 32x32 cursor gets hotspot (16,16).
		Cursor.SetCursor(drawLineTexture, new Vector2(drawLineTexture.width * 0.5f, drawLineTexture.height * 0.5f), CursorMode.Auto);

	}

	void Update ()
	{
		ManageDrawPointAndLine();
	}

	/// <summary>
	/// InitState clears the drawing state and cursor before the callbacks are detached with the
	/// same "SkyUI" key used to register them.
	/// </summary>
	void OnDestroy()
	{
		InitState();
		if (regionRoof != null)
		{
			regionRoof.UnregisterLineEvent(LineEvent, "SkyUI");
			regionRoof.UnregisterPointEvent(PointEvent, "SkyUI");
			regionRoof.UnregisterRegionEvent(PlaneEvent, "SkyUI");
		}
	}

	/// 检查是否有绘制的交互
	public static bool CheckIsDrawLine(Vector2 screenPos, bool isChange = true)
	{
		//创建点击事件
		PointerEventData eventData = new PointerEventData(EventSystem.current);
		// Builds a synthetic pointer event at screenPos so the EventSystem's UI raycasters can be
		// queried without a real click.
		eventData.position = screenPos;
		eventData.pressPosition = screenPos;
		//创建点击结果数组
		List<RaycastResult> results = new List<RaycastResult>();
		//向点击处投射射线
		EventSystem.current.RaycastAll(eventData, results);
		//遍历点击到的UI对象
		if (results != null && results.Count > 0)
		{
			//只有本身带有ray cast component的组件才处理
			if (results[0].gameObject.GetComponent<UIRayCastCollider>())
			{
				// With isChange false the hit is only tested, and the selection stays as it was.
				if (isChange == true)
				{
					// The old object is restored only when a different object is hit, so clicking
					// the same object again keeps its selection.
					if (colliderObj != results[0].gameObject)
					{
						CancleSelectState(colliderObj);
					}
					colliderObj = results[0].gameObject;
				}
				return true;
			}
		}
		return false;
	}

	/// 取消选择状态上一个
	public static void CancleSelectState(GameObject colliderObj)
	{
		if (colliderObj != null)
		{
			// Restores the resting colour by component type, tested in the order plane, line,
			// point.
			if (colliderObj.GetComponent<UIPlane>())
			{
				UIPlane uip = colliderObj.GetComponent<UIPlane>();
				uip.SetColor(uip.NormalColor);
			}
			else if (colliderObj.GetComponent<UILine>())
			{
				UILine uip = colliderObj.GetComponent<UILine>();
				if (uip.Crline != null)
				{
					// Non-roof lines map wallType 0, 1 and 2 to normal, hidden-wall and
					// no-show-wall colours; any other wallType, or a null Crline, leaves the
					// colour unchanged. Roof lines get skyDivideColor.
					if (!uip.Crline.isRoof)
					{
						if (uip.Crline.wallType == 0)
						{
							uip.SetColor(uip.normalColor);
						}
						else if (uip.Crline.wallType == 1)
						{
							uip.SetColor(uip.hideWallColor);
						}
						else if (uip.Crline.wallType == 2)
						{
							uip.SetColor(uip.noShowWallColor);
						}
					}
					else
					{
						uip.SetColor(uip.skyDivideColor);
					}
				}
			}
			else if (colliderObj.GetComponent<UIPoint>())
			{
				UIPoint uip = colliderObj.GetComponent<UIPoint>();
				uip.SetColor(uip.normalColor);
			}
		}
	}

	void ManageDrawPointAndLine()
	{
		// Input is handled only while the sky-divide draw mode is active.
		if (FindUIObject.drawLineType != DrawLineUtility.DrawLineType.SkyDivide)
		{
			return;
		}

		// A left click that misses a UIRayCastCollider is ignored for the whole frame, including
		// the direction lock below.
		if (Input.GetMouseButtonDown(0) && CheckIsDrawLine(Input.mousePosition) == false)
		{
			return;
		}       

		if (brushType == BrushType.PointLine)
		{
			if (Input.GetMouseButtonDown(0))
			{
				DrawPointAndLine();
			}
			else if (Input.GetMouseButtonUp(1))
			{
				// Releasing the right button ends the current chain, or leaves the brush when no
				// start point is set.
				CancleDrawControll();
			}
		}
		
		//画线限制方向
		DrawLineLimitDirection();
	}

	/// <summary>
	/// Touch version of the same two-step drawing: a single touch beginning fixes the start, and
	/// its end draws the line. Unlike DrawPointAndLine, the start step advances clickCount whether
	/// or not a point was hit.
	/// </summary>
	void TouchDrawLine()
	{
		if (Input.touchCount == 1 && isRepeatLine == false)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
				if (clickCount == 0)
				{
					vectors[0] = CheckExistPointPosWithMinSpacing(Input.mousePosition);

					if (colliderObj != null)
					{
						UIPoint uip = colliderObj.GetComponent<UIPoint>();
						if (uip)
						{
							currPoint = uip;
							vectors[0] = currPoint.transform.position;
						}
					}
					clickCount++;
				}
			}
			else if (Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				if (clickCount == 1)
				{
					MouseDrawLine();
				}
			}
		}

		if (Input.GetMouseButtonUp(1))
		{
			CancleDrawControll();
		}
	}

	void LateUpdate()
	{
		if (FindUIObject.drawLineType != DrawLineUtility.DrawLineType.SkyDivide)
		{
			return;
		}

		// The tip line is hidden at the start of every frame in both branches, so it is visible
		// only when it is switched back on below.
		if (sameAxisTipLine == SameAxisTipLineType.None)
		{
			if (FindUIObject.screenShowLine.gameObject.activeSelf)
			{
				FindUIObject.screenShowLine.gameObject.SetActive(false);
			}
			return;
		}
		else
		{
			if (FindUIObject.screenShowLine.gameObject.activeSelf)
			{
				FindUIObject.screenShowLine.gameObject.SetActive(false);
			}
		}

		if (clickCount == 1)
		{
			if (sameAxisTipLine == SameAxisTipLineType.YAxis)
			{
				FindUIObject.screenShowLine.gameObject.SetActive(true);
				// Subtracting half the screen moves pixel coordinates into a centre-origin space:
				// with Screen.width 1920 and x 1000 the tip line sits at x 40, and the ±4000 ends
				// reach past the screen edges.
				FindUIObject.screenShowLine.SetLine(new Vector2(vectors[1].x - Screen.width * 0.5f, -4000), new Vector2(vectors[1].x - Screen.width * 0.5f, 4000), 1);
			}
			else if (sameAxisTipLine == SameAxisTipLineType.XAxis)
			{
				FindUIObject.screenShowLine.gameObject.SetActive(true);
				FindUIObject.screenShowLine.SetLine(new Vector2(-4000, vectors[1].y - Screen.height * 0.5f), new Vector2(4000, vectors[1].y - Screen.height * 0.5f), 1);
			}
		}
	}

	/// 画线限制线的方向
	void DrawLineLimitDirection()
	{
		// While a start point is pending, this runs each frame: it locks the end point to an axis,
		// checks for a duplicate direction and redraws the scale line.
		if (clickCount == 1 && brushType == BrushType.PointLine)
		{
			// Snaps the mouse to the axis nearest the drawing direction, so vectors[1] always
			// shares x or y with vectors[0].
			vectors[1] = GetDeshedLineExtendDir(vectors[0], Input.mousePosition);
			CheckSameAxisLine();

			//角度限制
			if (currPoint != null)
			{
				//判断当前线的角度
				Vector2 dir = (vectors[1] - vectors[0]).normalized;
				List<UILine> uis = currPoint.GetLineList();
				for (int i = 0; i < uis.Count; i++)
				{
					Vector2 dir1 = Vector2.zero;
					if (uis[i].StartPoint != null && uis[i].EndPoint != null)
					{
						if (currPoint == uis[i].StartPoint)
						{
							dir1 = (uis[i].EndPoint.transform.position - currPoint.transform.position).normalized;
						}
						else if (currPoint == uis[i].EndPoint)
						{
							dir1 = (uis[i].StartPoint.transform.position - currPoint.transform.position).normalized;
						}
						float angle1 = Mathf.Acos(Vector2.Dot(dir, dir1)) * Mathf.Rad2Deg;

						//两个天际线重合
						if (Mathf.Abs(angle1) <= 0.001f)
						{
							isRepeatLine = true;
							break;
						}
						else
						{
							isRepeatLine = false;
						}
					}
					else
					{
						Debug.Log("____StartPoint and EndPoint is null.");
					}
				}
			}

			//比例折线
			scaleLine.gameObject.SetActive(true);
			//比例绘线宽度固定
			scaleLine.ShowScaleLine(PointToScaleLine(vectors[0]), PointToScaleLine(vectors[1]), PointWidth, true);
		}
	}

	/// 检查是否同轴线
	void CheckSameAxisLine()
	{
		// Reset to None each call, so the tip shows only while a match exists in the current
		// frame; nothing is checked when currPoint is null.
		sameAxisTipLine = SameAxisTipLineType.None;

		for (int i = 0; i < FindUIObject.skyDivPointRect.childCount; i++)
		{
			Transform tf = FindUIObject.skyDivPointRect.GetChild(i);
			Vector2 pos = tf.position;
			if (currPoint != null)
			{
				//不检查当前画线的点
				if (currPoint.transform != tf)
				{				
					//当前画线满足间距时才检查
					if ((Mathf.Abs(vectors[1].x - vectors[0].x) >= minPointSpacing * FindUIObject.skyDivPointRect.lossyScale.x)
						|| (Mathf.Abs(vectors[1].y - vectors[0].y) >= minPointSpacing * FindUIObject.skyDivPointRect.lossyScale.x))
					{
						//检查已有的UIPoint是否共轴和满足间距
						if ((Mathf.Abs(vectors[1].x - pos.x) < minPointSpacing * FindUIObject.skyDivPointRect.lossyScale.x)
						|| (Mathf.Abs(vectors[1].y - pos.y) < minPointSpacing * FindUIObject.skyDivPointRect.lossyScale.x))
						{
							// The threshold scales with the container: 18 at lossyScale 0.5
							// becomes 9 pixels. If the end point is within 9 pixels of another
							// point's x and the line spans at least 9 pixels in x, a vertical tip
							// is chosen; the first matching point wins.
							if (Mathf.Abs(vectors[1].x - pos.x) < minPointSpacing * FindUIObject.skyDivPointRect.lossyScale.x)
							{
								//如果不是同一个点
								if (Mathf.Abs(vectors[1].x - vectors[0].x) >= minPointSpacing * FindUIObject.skyDivPointRect.lossyScale.x)
								{
									sameAxisTipLine = SameAxisTipLineType.YAxis;
									break;
								}
							}
							if (Mathf.Abs(vectors[1].y - pos.y) < minPointSpacing * FindUIObject.skyDivPointRect.lossyScale.x)
							{
								//如果不是同一个点
								if (Mathf.Abs(vectors[1].y - vectors[0].y) >= minPointSpacing * FindUIObject.skyDivPointRect.lossyScale.x)
								{
									sameAxisTipLine = SameAxisTipLineType.XAxis;
									break;
								}
							}
						}
						else
						{
							sameAxisTipLine = SameAxisTipLineType.None;
						}
					}
				}		
			}
		}
	}
	
	//用于对起始点的自动吸附，是和之前的点的自动吸附
	/// 检查已有点的位置和满足间距
	Vector3 CheckExistPointPosWithMinSpacing(Vector2 pos)
	{
		// A value of 0 here means that no coordinate was found to snap to.
		float xskyPos = 0;
		float yskyPos = 0;

		for (int i = 0; i < FindUIObject.skyDivPointRect.childCount; i++)
		{
			Transform tf = FindUIObject.skyDivPointRect.GetChild(i);
			// Points exactly at pos are skipped. A point within the threshold on both axes
			// supplies both coordinates, and one close on only one axis supplies that coordinate.
			// Because the loop uses continue, later children override earlier ones.
			if (pos != new Vector2(tf.position.x, tf.position.y))
			{
				Vector2 vect = tf.position;
				//检查已有的SkyPoint是否满足间距
				if (Mathf.Abs(pos.x - vect.x) < (minPointSpacing * FindUIObject.skyDivPointRect.lossyScale.x) && Mathf.Abs(pos.y - vect.y) < (minPointSpacing * FindUIObject.skyDivPointRect.lossyScale.x))
				{
					xskyPos = vect.x;
					yskyPos = vect.y;
					continue;
				}
				
				//检查已有的SkyPoint是否共轴
				if (Mathf.Abs(pos.x - vect.x) < (minPointSpacing * FindUIObject.skyDivPointRect.lossyScale.x))
				{
					xskyPos = vect.x;
					continue;
				}
				else if (Mathf.Abs(pos.y - vect.y) < (minPointSpacing * FindUIObject.skyDivPointRect.lossyScale.x))
				{
					yskyPos = vect.y;
					continue;
				}
			}
		}

		//自动吸附
		if (currPoint != null)
		{
			//如果画线的两个点共轴（y轴）的，就取对应的y轴数据
			if (Mathf.Abs(vectors[0].x - vectors[1].x) <= 0.1f)
			{
				if (yskyPos != 0)
				{
					pos = new Vector2(pos.x, yskyPos);
				}
			}
			//如果画线的两个点共轴（x轴）的，就取对应的x轴数据
			else if (Mathf.Abs(vectors[0].y - vectors[1].y) <= 0.1f)
			{
				if (xskyPos != 0)
				{
					pos = new Vector2(xskyPos, pos.y);
				}
			}
		}
		else
		{
			// Without a start point, both coordinates snap independently to whatever was found.
			if (xskyPos != 0)
			{
				pos = new Vector2(xskyPos, pos.y);
			}
			if (yskyPos != 0)
			{				
				pos = new Vector2(pos.x, yskyPos);
			}
		}

		return pos;
	}

	/// 绘制点和线
	void DrawPointAndLine()
	{
		// No click is accepted while the pending direction repeats an existing line.
		if (isRepeatLine == false)
		{
			if (clickCount == 0)
			{
				// The start is the snapped mouse position, replaced by the exact position when a
				// UIPoint was clicked. Clicking a UILine also advances, keeping the snapped
				// position; clicking a plane or empty space does not.
				vectors[0] = CheckExistPointPosWithMinSpacing(Input.mousePosition);

				if (colliderObj != null)
				{
					UIPoint uip = colliderObj.GetComponent<UIPoint>();
					UILine uil = colliderObj.GetComponent<UILine>();
					if (uip || uil)
					{
						if (uip)
						{
							currPoint = uip;
							vectors[0] = currPoint.transform.position;
						}
						clickCount++;
					}
				}
			}
			else if (clickCount == 1)
			{
				if (brushType == BrushType.PointLine)
				{
					//已经画了起点，现在画终点
					if (colliderObj != null)
					{
						UIPoint uip = colliderObj.GetComponent<UIPoint>();
						UILine uil = colliderObj.GetComponent<UILine>();
						if (uip || uil)
						{
							MouseDrawLine();
						}
					}
				}
			}
		}
	}


	void MouseDrawLine()
	{
		// vectors[1] is already axis-locked by DrawLineLimitDirection and is snapped once more to
		// nearby points.
		vectors[1] = CheckExistPointPosWithMinSpacing(vectors[1]);

		//设置最小间距来限制线段不能太短
		if ((Mathf.Abs(vectors[1].x - vectors[0].x) < minPointSpacing) && (Mathf.Abs(vectors[1].y - vectors[0].y) < minPointSpacing))
		{
			return;
		}

		// Screen position, then container-local line units, then model units. With the container
		// at (960,540) and scale 0.5, (1060,540) gives (200,0) and then (10000,0).
		Vector2 start = PointToLinePoint(vectors[0]);
		Vector2 end = PointToLinePoint(vectors[1]);

		Vector2 start1 = EnlargeUnitConvsion(start);
		Vector2 end1 = EnlargeUnitConvsion(end);

		CRLine skyLine = null;
		//创建线数据
		if (regionRoof != null)
		{
			//返回CRLine==null即为不满足画线，数据在回调中创建
			skyLine = regionRoof.StartLine(start1.x, start1.y, end1.x, end1.y, true, true);
		}
		// The end becomes the next start while clickCount stays 1, so successive clicks draw a
		// connected polyline.
		vectors[0] = vectors[1];

		if (skyLine != null)
		{
			//自动吸附
			CRPoint cRPoint = skyLine.p2;
			UIPoint uIPoint = null;
			// If the new end landed on a point that already has more than one line, the chain
			// joined the existing network and drawing stops. Otherwise drawing continues from that
			// point.
			if (IsUIPointContainCRPoint(cRPoint, out uIPoint))
			{
				//如果自动吸附了原有线段的端点
				if (uIPoint.GetLineList().Count > 1)
				{
					clickCount = 0;
					currPoint = null;
					scaleLine.gameObject.SetActive(false);
				}
				else
				{
					currPoint = uIPoint;
				}
			}		
		}
	}

	/// 逻辑到物理比例尺转换
    static Vector2 EnlargeUnitConvsion(Vector2 vect)
    {
		// Model value = line value × 50, for example (4, 2) becomes (200, 100).
		return new Vector2(vect.x * SkyDivideManage.enlargeConversion, vect.y * SkyDivideManage.enlargeConversion);
    }

	/// 物理到逻辑比例尺转换
	static Vector2 NarrowUnitConvsion(Vector2 vect)
	{
		return new Vector2(vect.x * SkyDivideManage.narrowConversion, vect.y * SkyDivideManage.narrowConversion);
	}

	/// 是否存在CRPoint
	static bool IsUIPointContainCRPoint(CRPoint interPoint, out UIPoint endPoint)
	{
		// Linear search of the point container for the UIPoint whose crpoint is the same
		// reference; it returns false with a null out value when none matches.
		endPoint = null;

		for (int i = 0; i < FindUIObject.skyDivPointRect.childCount; i++)
		{
			UIPoint uip = FindUIObject.skyDivPointRect.GetChild(i).GetComponent<UIPoint>();
			if (uip.crpoint == interPoint)
			{
				endPoint = uip;
				return true;
			}
		}
		return false;
	}
	/// 是否存在CRLine
	public static bool IsUILineContainCRLine(CRLine cRLine, out UILine uILine)
	{
		// Same reference search as the point lookup, over the line container and Crline.
		uILine = null;

		for (int i = 0; i < FindUIObject.skyDivLineRect.childCount; i++)
		{
			UILine uip = FindUIObject.skyDivLineRect.GetChild(i).GetComponent<UILine>();
			if (uip.Crline == cRLine)
			{
				uILine = uip;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Same reference search over the plane container and cregion.
	/// </summary>
	bool IsUIPlaneContainCRRegin(CRRegion cRRegion, out UIPlane uIPlane)
	{
		uIPlane = null;

		for (int i = 0; i < FindUIObject.skyDivPlaneRect.childCount; i++)
		{
			UIPlane uip = FindUIObject.skyDivPlaneRect.GetChild(i).GetComponent<UIPlane>();
			if (uip.cregion == cRRegion)
			{
				uIPlane = uip;
				return true;
			}
		}
		return false;
	}

	//右键强制取消画线 
	public static void CancleDrawControll()
	{
		//画点-线状态
		if (brushType == BrushType.PointLine)
		{
			// With the PointLine brush, a right click with a chain in progress only ends the
			// chain. A right click with no start point also leaves the brush, so two right clicks
			// exit drawing.
			clickCount = 0;
			//如果左键没点起点，则取消画点线状态
			if (currPoint == null)
			{
				brushType = BrushType.None;
				Cursor.SetCursor(null, new Vector2(drawLineTexture.width * 0.5f, drawLineTexture.height * 0.5f), CursorMode.Auto);
				FindUIObject.drawClassicManage.tipControllNode.SetActive(false);
			}
			currPoint = null;
			isRepeatLine = false;
		}
		else
		{
			clickCount = 0;
			currPoint = null;
			isRepeatLine = false;

			brushType = BrushType.None;
			Cursor.SetCursor(null, new Vector2(drawLineTexture.width * 0.5f, drawLineTexture.height * 0.5f), CursorMode.Auto);
			FindUIObject.drawClassicManage.tipControllNode.SetActive(false);
		}

		//坐标尺的透明度
		scaleLine.gameObject.SetActive(false);
	}


	/// 点的事件
	/// <param name="data">UI数据</param>
	/// <param name="type">事件类型</param>
	void PointEvent(CRPoint crpoint, CREventType type)
	{
		if (FindUIObject.drawLineType != DrawLineUtility.DrawLineType.SkyDivide)
		{
			return;
		}

		switch (type)
		{
			case CREventType.Add:
				{
					//添加一个点、创建一个UIPoint
					UIPoint uip = CreateUIPoint(crpoint);
					// CreateUIPoint returns the existing UIPoint if there is one, so an Add for a
					// known point only recolours it and selects it.
					if (uip)
					{
						if (crpoint.isRoof)
						{
							uip.SetColor(uip.skyDivideColor);
						}
						uip.crpoint = crpoint;
						// The newest point becomes currPoint, which the angle check and snapping
						// use on the next frames.
						currPoint = uip;
					}
				}
				break;
			case CREventType.Delete:
				{
					//删除一个点
					UIPoint uip = null;
					if (IsUIPointContainCRPoint(crpoint, out uip))
					{
						// DestroyImmediate removes the child at once, so container searches later
						// in the same frame no longer find it.
						GameObject.DestroyImmediate(uip.gameObject);
					}
				}
				break;
			case CREventType.Modify:
				{
					//修改一个点
					//修改点位置
					UIPoint uip = null;
					if (IsUIPointContainCRPoint(crpoint, out uip))
					{
						// Model position ×0.02 gives line units, which LinePointToPoint turns back
						// into screen position.
						Vector2 p = NarrowUnitConvsion(crpoint.point);
						uip.transform.position = LinePointToPoint(p);

						// Every line attached to the moved point has both ends rebuilt from its
						// model endpoints, narrowed to line units.
						for (int i = 0; i < uip.GetLineList().Count; i++)
						{
							UILine uiline = uip.GetLineList()[i].GetComponent<UILine>();
							Vector2 sp = NarrowUnitConvsion(uiline.Crline.p1.point);
							Vector2 ep = NarrowUnitConvsion(uiline.Crline.p2.point);

							if (uiline.StartPoint == uip)
							{
								//修改线的位置
								uiline.SetLineEndPoint(sp, ep, uiline.Width);
							}
							else if (uiline.EndPoint == uip)
							{
								//修改线的位置
								uiline.SetLineEndPoint(sp, ep, uiline.Width);
							}
						}
					}
				}
				break;
		}
	}

	UIPoint CreateUIPoint(CRPoint rPoint)
	{
		UIPoint uip = null;

		//检查当前是否已经有对应CRPoint的UIPoint了
		if (IsUIPointContainCRPoint(rPoint, out uip) == false)
		{
			uip = Instantiate(pointPrefab).GetComponent<UIPoint>();
			uip.transform.SetParent(FindUIObject.skyDivPointRect);
			uip.transform.localScale = Vector2.one;
			// Drops the first character of the model name and parses the rest, so "P12" gives ID
			// 12; a non-numeric remainder makes int.Parse throw.
			int pointID = int.Parse(rPoint.name.Substring(1, rPoint.name.Length - 1));
			uip.SetID(pointID, isShowPointText);

			Vector2 vector2 = NarrowUnitConvsion(new Vector2(rPoint.x, rPoint.y));
			Vector2 vect = LinePointToPoint(vector2);
			uip.transform.position = vect;
		}
		return uip;
	}

	/// 面的事件
	/// <param name="data">UI数据</param>
	/// <param name="type">事件类型</param>
	void PlaneEvent(CRRegion cRRegion, CREventType type)
	{
		if (FindUIObject.drawLineType != DrawLineUtility.DrawLineType.SkyDivide)
		{
			return;
		}

		switch (type)
		{
			case CREventType.Add:
				{
					List<UIPoint> uIPoints = new List<UIPoint>();
					// Only region points that already have a UIPoint are collected; a plane is
					// built only when more than two are found.
					for (int i = 0; i < cRRegion.withPoints.Count; i++)
					{
						UIPoint uip = null;
						if (IsUIPointContainCRPoint(cRRegion.withPoints[i], out uip))
						{
							uIPoints.Add(uip);
						}
					}

					//可能出现（2,3），（2,4）（0，1）三个点云
					UIPlane uIPlane = CreatUIPlane(uIPoints, cRRegion);
					if (uIPlane)
					{
						uIPlane.SetData();
						// Each new plane triggers a re-sort of the whole plane container's drawing
						// order.
						SortUIPlane();
					}
				}
				break;
			case CREventType.Delete:
				{
					UIPlane uIPlane = null;
					if (IsUIPlaneContainCRRegin(cRRegion, out uIPlane))
					{
						GameObject.DestroyImmediate(uIPlane.gameObject);
					}
				}
				break;
			case CREventType.Modify:
				{
					UIPlane uIPlane = null;
					if (IsUIPlaneContainCRRegin(cRRegion, out uIPlane))
					{
						List<UIPoint> uIPoints = new List<UIPoint>();
						for (int i = 0; i < cRRegion.withPoints.Count; i++)
						{
							UIPoint uip = null;
							if (IsUIPointContainCRPoint(cRRegion.withPoints[i], out uip))
							{
								// Points newly in the region are added to the plane's list before
								// its shape is rebuilt from the current point set.
								if (!uIPlane.PointList.Contains(uip))
								{
									uIPlane.PointList.Add(uip);
								}
								uIPoints.Add(uip);
							}
						}
						uIPlane.SetPlanePoint(uIPoints, cRRegion);
					}
				}
				break;
		}
	}

	#region 点、线、面的创建

	//创建天际线面
	static UIPlane CreatUIPlane(List<UIPoint> points, CRRegion cRRegion)
	{
		UIPlane uIPlane = null;
		// Fewer than three points cannot form an area, so null is returned and the Add case does
		// nothing.
		if (points.Count > 2)
		{
			uIPlane = Instantiate(planePrefab).GetComponent<UIPlane>();
			RectTransform rect = uIPlane.GetComponent<RectTransform>();
			rect.SetParent(FindUIObject.skyDivPlaneRect);
			rect.localScale = Vector2.one;
			rect.anchoredPosition = Vector2.zero;
			// The plane is sized to the full screenNode rect, so it fills the drawing area.
			rect.sizeDelta = new Vector2(FindUIObject.screenNode.rect.width, FindUIObject.screenNode.rect.height);
			uIPlane.SetPlanePoint(points, cRRegion);
		}
		return uIPlane;
	}
	
	/// 线事件
	/// <param name="data">UI数据</param>
	/// <param name="type">事件类型</param>
	void LineEvent(CRLine cRLine, CREventType type)
	{
		if (FindUIObject.drawLineType != DrawLineUtility.DrawLineType.SkyDivide)
		{
			return;
		}

		switch (type)
		{
			case CREventType.Add:
				{
					//创建线
					UILine uil = CreateUILine(cRLine.p1.point, cRLine.p2.point);
					if (uil)
					{
						uil.name = cRLine.name;
						uil.Crline = cRLine;

						UIPoint uip1 = null;
						// The line and its end points are linked both ways. This relies on
						// PointEvent having already created UIPoints for p1 and p2; otherwise the
						// ends stay null, and later Delete or Modify only log.
						if (IsUIPointContainCRPoint(cRLine.p1, out uip1))
						{
							uil.StartPoint = uip1;
							uil.StartPoint.AddLine(uil);
						}

						UIPoint uip2 = null;
						if (IsUIPointContainCRPoint(cRLine.p2, out uip2))
						{
							uil.EndPoint = uip2;
							uil.EndPoint.AddLine(uil);
						}
						
						if (cRLine.isRoof)
						{
							uil.SetColor(uil.skyDivideColor);
						}
					}
				}
				break;
			case CREventType.Delete:
				{
					UILine uILine = null;
					if (IsUILineContainCRLine(cRLine, out uILine))
					{
						if (uILine.StartPoint != null && uILine.EndPoint != null)
						{
							uILine.StartPoint.RemoveLine(uILine);
							uILine.EndPoint.RemoveLine(uILine);

							//线删除的时候所有的门、窗也被删除
							foreach (RectTransform item in uILine.DoorList)
							{
								UIThingElement uIThingElement = item.GetComponent<UIThingElement>();

								//在删除线的时候先把线上的门删除
								CRLine crLine = CloseRegionManager.Instance.GetLineIncludePoint(uIThingElement.CrThing.position);
								if (crLine == null)
								{
									CloseRegionManager.Instance.DeleteThing(uIThingElement.CrThing, true);
									//删除UI
									GameObject.DestroyImmediate(item.gameObject);
								}
							}
							uILine.DoorList.Clear();

							//删除UI
							GameObject.DestroyImmediate(uILine.gameObject);
						}
						else
						{
							Debug.Log("_____uILine.StartPoint and uILine.EndPoint is null.");
						}
					}
				}
				break;
			case CREventType.Modify:
				{
					//修改线
					UILine uILine = null;
					if (IsUILineContainCRLine(cRLine, out uILine))
					{
						if (uILine.StartPoint != null && uILine.EndPoint != null)
						{
							UIPoint preUip = null;
							//切换点
							if (uILine.StartPoint.crpoint != cRLine.p1 && uILine.StartPoint.crpoint != cRLine.p2)
							{
								CRPoint prePoint = cRLine.p1;
								if (uILine.EndPoint.crpoint == cRLine.p1)
								{
									prePoint = cRLine.p2;
								}

								if (IsUIPointContainCRPoint(prePoint, out preUip))
								{
									uILine.StartPoint.RemoveLine(uILine);
									uILine.StartPoint = preUip;
									uILine.StartPoint.AddLine(uILine);
								}
							}
							else if (uILine.EndPoint.crpoint != cRLine.p1 && uILine.EndPoint.crpoint != cRLine.p2)
							{
								CRPoint prePoint = cRLine.p1;
								if (uILine.StartPoint.crpoint == cRLine.p1)
								{
									prePoint = cRLine.p2;
								}

								if (IsUIPointContainCRPoint(prePoint, out preUip))
								{
									uILine.EndPoint.RemoveLine(uILine);
									uILine.EndPoint = preUip;
									uILine.EndPoint.AddLine(uILine);
								}
							}
							
							//修改线位置
							uILine.SetLineEndPoint(PointToLinePoint(uILine.StartPos), PointToLinePoint(uILine.EndPos), uILine.Width);
							
							//UI墙移动后 门也要跟着变位置
							List<RectTransform> list = new List<RectTransform>();
							// Iterates a snapshot of DoorList and gives each door to the model
							// wall that now contains its position.
							for (int i = 0; i < uILine.DoorList.Count; i++)
							{
								list.Add(uILine.DoorList[i]);
							}
							for (int i = 0; i < list.Count; i++)
							{
								UIThingElement uite = list[i].GetComponent<UIThingElement>();
								CRLine tmpWall = CloseRegionManager.Instance.GetLineIncludePoint(uite.CrThing.position);
								if (tmpWall != null)//tmpWall是门窗所在的墙，如果没有找到这个依附墙，则为null
								{
									UILine t = null;
									if (IsUILineContainCRLine(tmpWall, out t))
									{
										t.AddDoorList(uILine.DoorList[i]);
									}
								}
							}
						}
						else
						{
							Debug.Log("_____uILine.StartPoint and uILine.EndPoint is null.");
						}
					}
				}
				break;
		}
	}
	
	UILine CreateUILine(Vector2 start, Vector2 end)
	{
		// The new line is parented under the line container and sized to the full screen rect,
		// like planes.
		UILine uIline = Instantiate(linePrefab).GetComponent<UILine>();
		RectTransform rect = uIline.GetComponent<RectTransform>();
		rect.SetParent(FindUIObject.skyDivLineRect);
		rect.localScale = Vector2.one;
		rect.anchoredPosition = Vector2.zero;
		Vector2 vec1 = NarrowUnitConvsion(start);
		Vector2 vec2 = NarrowUnitConvsion(end);
		uIline.SetLineEndPoint(vec1, vec2, PointWidth);
		rect.sizeDelta = new Vector2(FindUIObject.screenNode.rect.width, FindUIObject.screenNode.rect.height);
		return uIline;
	}


	//坐标尺坐标系
	public static Vector2 PointToScaleLine(Vector2 point)
	{
		// Screen position relative to screenNode, divided by its scale: node at (960,540), scale
		// 0.5, point (1060,640) gives (200,200).
		Vector2 pos = new Vector2(FindUIObject.screenNode.position.x, FindUIObject.screenNode.position.y);
		return (point - pos) / FindUIObject.screenNode.lossyScale.x;
	}

	//天际线坐标系
	public static Vector2 PointToLinePoint(Vector2 point)
	{
		// Screen position into the point container's units; LinePointToPoint below is its exact
		// inverse.
		Vector2 pos = new Vector2(FindUIObject.skyDivPointRect.position.x, FindUIObject.skyDivPointRect.position.y);
		return (point - pos) / FindUIObject.skyDivPointRect.lossyScale.x;
	}

	//天际线坐标系
	public static Vector2 LinePointToPoint(Vector2 linePoint)
	{
		Vector2 pos = new Vector2(FindUIObject.skyDivPointRect.position.x, FindUIObject.skyDivPointRect.position.y);
		// Example: (200,0) at scale 0.5 with the container at (960,540) gives (1060,540).
		return linePoint * FindUIObject.skyDivPointRect.lossyScale.x + pos;
	}
	#endregion

	///第二个点的位置
	public static Vector2 GetDeshedLineExtendDir(Vector2 startPos, Vector2 endPos)
	{
		// Picks the axis with the smallest angle to the drag direction. For start (0,0) and end
		// (10,3), right is about 16.7° away, so the result is (10,0). At exactly 45° the
		// horizontal test comes first and wins.
		Vector2 dir = (endPos - startPos).normalized;
		float angle = 0;

		float angle1 = Mathf.Acos(Vector2.Dot(dir, -Vector2.right)) * Mathf.Rad2Deg;
		angle = angle1;

		float angle2 = Mathf.Acos(Vector2.Dot(dir, Vector2.right)) * Mathf.Rad2Deg;
		angle = angle < angle2 ? angle : angle2;

		float angle3 = Mathf.Acos(Vector2.Dot(dir, Vector2.up)) * Mathf.Rad2Deg;
		angle = angle < angle3 ? angle : angle3;

		float angle4 = Mathf.Acos(Vector2.Dot(dir, -Vector2.up)) * Mathf.Rad2Deg;
		angle = angle < angle4 ? angle : angle4;

		//x轴（上下）方向辅助线
		if (angle == angle1 || angle == angle2)
		{
			return new Vector2(endPos.x, startPos.y);
		}
		//y轴（左右）方向辅助线
		else if (angle == angle3 || angle == angle4)
		{
			return new Vector2(startPos.x, endPos.y);
		}

		return Vector2.zero;
	}
	/// 对UIPlane进行排序
	public static void SortUIPlane()
	{
		// Bubble sort by IsLessThenLayer moves lower planes toward the front of the list.
		// SetAsLastSibling in list order then draws lower planes first, so later planes render on
		// top.
		List<UIPlane> uIPlanes = new List<UIPlane>();

		for (int i = 0; i < FindUIObject.skyDivPlaneRect.childCount; i++)
		{
			UIPlane uip = FindUIObject.skyDivPlaneRect.GetChild(i).GetComponent<UIPlane>();
			uIPlanes.Add(uip);
		}

		//排序
		for (int i = 0; i < uIPlanes.Count; i++)
		{
			for (int j = uIPlanes.Count - 1; j > i; j--)
			{
				//向底层排序
				if (uIPlanes[j].IsLessThenLayer(uIPlanes[j - 1]))
				{
					UIPlane a = uIPlanes[j];
					uIPlanes[j] = uIPlanes[j - 1];
					uIPlanes[j - 1] = a;
				}
			}
		}

		for (int i = 0; i < uIPlanes.Count; i++)
		{
			uIPlanes[i].transform.SetAsLastSibling();
		}
	}
}
