/*
 * Switches the 2D editor between drawing the floor plan and drawing the sky divide. InitData finds
 * the tip, the scale label and the two buttons and wires the buttons, so it must run before
 * SetShowLable. Each button hides the other mode's tools, sets FindUIObject.drawLineType and swaps
 * which of the layout and sky-divide nodes is shown.
 */
using FenvoVan;
using UnityEngine;
using UnityEngine.UI;

/// 二维绘制工具栏：户型绘制和顶面（天际线）绘制的切换、画线提示、画布缩放比例
public class DrawClassifManage : MonoBehaviour
{
	//二维预制体的目录
	public static string prefabeDirectory2DPath = "2DHall/UIPrefabe/";

	//画线时的操作提示（右键取消）
	public GameObject tipControllNode;
	//画布缩放比例
	Text m_ScaleLable;

	/// 初始化数据
	public void InitData()
	{
		tipControllNode = transform.Find("TipControll").gameObject;
		tipControllNode.SetActive(false);
		m_ScaleLable = transform.Find("ScaleLable").GetComponent<Text>();
		transform.Find("HouseType").GetComponent<Button>().onClick.AddListener(OnHouseType);
		transform.Find("SkyDivide").GetComponent<Button>().onClick.AddListener(OnSkyDivide);
	}

	/// 显示画布缩放比例
	public void SetShowLable(string percent)
	{
		// The value comes without the sign: "150" shows as "150%".
		m_ScaleLable.text = percent + "%";
	}

	/// 户型绘制：画出户型，墙体、区域、元素可以选中，墙可以拖动
	void OnHouseType()
	{
		FindUIObject.show2DProperty.HideAtrribute();
		SkyDivideManage.brushType = SkyDivideManage.BrushType.None;
		SkyDivideManage.SetNotDrawLineState();
		// The hint belongs to line drawing, so it goes away with the sky-divide brush.
		tipControllNode.SetActive(false);

		FindUIObject.drawLineType = DrawLineUtility.DrawLineType.Classic;
		FindUIObject.layoutNode.SetActive(true);
		FindUIObject.skyDivideNode.SetActive(false);
		PointLineManage.ShowHousePlan();
	}

	/// 顶面绘制：画出天际线和顶面区域，拿起画线的画笔
	void OnSkyDivide()
	{
		// ClearCanvas and the roof rebuild run only when coming from another mode; a second click
		// only picks up the brush again.
		if (FindUIObject.drawLineType != DrawLineUtility.DrawLineType.SkyDivide)
		{
			FindUIObject.show2DProperty.HideAtrribute();
			FindUIObject.scalePointManage.HideDragPoint();
			FindUIObject.uIMeasuring.Hide();

			FindUIObject.drawLineType = DrawLineUtility.DrawLineType.SkyDivide;
			FindUIObject.layoutNode.SetActive(false);
			FindUIObject.skyDivideNode.SetActive(true);

			//由户型区域和已有的天际线重新生成顶面，界面在回调中创建
			SkyDivideControll.ClearCanvas();
			CloseRegionManager.Instance.roofShape.StartWithRegion(CloseRegionManager.Instance.regionList);
			//天际线上的点（顶面点）用顶面色
			for (int i = 0; i < FindUIObject.skyDivPointRect.childCount; i++)
			{
				UIPoint uip = FindUIObject.skyDivPointRect.GetChild(i).GetComponent<UIPoint>();
				// Points not on the roof keep the colour they already have.
				if (uip.crpoint.isRoof)
				{
					uip.SetColor(uip.skyDivideColor);
				}
			}
		}

		SkyDivideManage.brushType = SkyDivideManage.BrushType.PointLine;
		SkyDivideManage.InitDrawState();
		tipControllNode.SetActive(true);
	}
}
