/*
 * Draws a preview line between two canvas points and labels it with its data length. InitData must
 * run first to find the Line and Lable children. The last arguments are kept so SetScaleLineWidth
 * can redraw the line when the canvas zoom changes.
 */
using UnityEngine;
using UnityEngine.UI;

/// 比例线：画线时的预览线，标出线的长度（毫米），坐标为画布（ScreenNode）的局部坐标
public class ScaleLine : MonoBehaviour
{
	RectTransform m_Line;
	Text m_Lable;
	//线宽的比例（画布缩放的倒数），线在屏幕上粗细不变
	float m_WidthScale = 1f;
	Vector2 m_StartPos;
	Vector2 m_EndPos;
	float m_LineWidth;
	bool m_IsFixedWidth;

	/// 初始化数据：放到画布原点
	public void InitData()
	{
		m_Line = transform.Find("Line") as RectTransform;
		m_Lable = transform.Find("Lable").GetComponent<Text>();
		RectTransform rect = transform as RectTransform;
		rect.localScale = Vector3.one;
		rect.localRotation = Quaternion.identity;
		rect.anchoredPosition = Vector2.zero;
	}

	/// 显示比例线，fixedWidth时线宽随画布缩放保持不变
	public void ShowScaleLine(Vector2 start, Vector2 end, float width, bool fixedWidth)
	{
		m_StartPos = start;
		m_EndPos = end;
		m_LineWidth = width;
		m_IsFixedWidth = fixedWidth;
		UILine.LayLine(m_Line, start, end, fixedWidth ? width * m_WidthScale : width);
		m_Lable.transform.localPosition = (start + end) * 0.5f;
		// Canvas length times enlargeConversion, rounded: from (0,0) to (30,40) is 50 units,
		// labelled 2500.
		m_Lable.text = Mathf.RoundToInt((end - start).magnitude * PointLineManage.enlargeConversion).ToString();
	}

	/// 设置线宽的比例
	public void SetScaleLineWidth(float width)
	{
		m_WidthScale = width;
		// A hidden line only stores the scale, which then applies on the next ShowScaleLine.
		if (gameObject.activeSelf)
		{
			ShowScaleLine(m_StartPos, m_EndPos, m_LineWidth, m_IsFixedWidth);
		}
	}
}
