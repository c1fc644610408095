/*
 * Shows one drawing point on the UI as a small circle Image with a Text label, and keeps the
 * CRPoint it stands for and the UILine objects attached to it. The circle's colour follows how
 * many lines are attached: exactly one gives heightColor, more than one gives normalColor. SetID
 * writes the index into the label, sizes the label to the text width and renames the GameObject,
 * and GetID reads that label back. Awake must run before any other call, because it finds the
 * Image and Text the other methods use.
 */
using System.Collections.Generic;
using UnityEngine;
using FenvoVan;
using UnityEngine.UI;

public class UIPoint : MonoBehaviour
{
    /// <summary>
    /// Backing field for crpoint; the setter stores the value without any check.
    /// </summary>
    private FenvoVan.CRPoint m_crpoint;
    /// <summary>
    /// 点的实例解析，跟踪到墙体下
    /// </summary>
    public FenvoVan.CRPoint crpoint
    {
        get
        {
            return m_crpoint;
        }
        set
        {
            m_crpoint = value;
        }
    }


    private Image showImage;   //小圆球
    private Text showId;       //id标识
    /// <summary>
    /// AddLine and RemoveLine keep this list free of duplicates, and its count drives the point
    /// colour.
    /// </summary>
    private List<UILine> lines = new List<UILine>();  //与这个点相关联的墙体

    /// <summary>
    ///  高度颜色  只有一条线时，这个颜色
    /// </summary>
    public Color heightColor = new Color(194 / 255f, 222 / 255f, 1, 1);

    /// <summary>
    /// 普通颜色
    /// </summary>
    [HideInInspector]
    public Color normalColor = Color.white;

    /// <summary>
    /// 选中颜色
    /// </summary>
    public Color selectColor = new Color(100 / 255f, 155 / 255f, 248 / 255f, 1);

    /// <summary>
    /// 顶面绘制点的颜色
    /// </summary>
    public Color skyDivideColor = Color.white;

    void Awake()
    {
        InitData();
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    private void InitData()
    {
        showId = transform.Find("Text").GetComponent<Text>();
        showImage = transform.GetComponent<Image>();
        // The colour the prefab's Image starts with replaces any normalColor set in code, so later
        // resets go back to the original circle colour.
        normalColor = showImage.color;
    }

    /// <summary>
    /// 设置点的颜色
    /// </summary>
    /// <param name="color"></param>
    public void SetColor(Color color)
    {
        showImage.color = color;
    }

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// 获取当前墙体链接数量
    /// </summary>
    public int LineCount
    {
        get
        {
            return lines.Count;
        }
    }

    /// <summary>
    /// 获取当前的墙体集合数据
    /// </summary>
    /// <returns></returns>
    public List<UILine> GetLineList()
    {
        // Returns the list itself, so a caller that changes it also changes LineCount and what
        // AddLine and RemoveLine see.
        return lines;
    }

    /// <summary>
    /// 设置点标识
    /// </summary>
    /// <param name="index"></param>
    /// <param name="isShow">是否显示文本标识</param>
    public void SetID(int index, bool isShow = true)
    {
        // Hiding the label does not skip the steps below, so the text and width are still set and
        // GetID still works.
        showId.gameObject.SetActive(isShow);

        RectTransform showText = showId.GetComponent<RectTransform>();

        // CalculatTextWidth also writes the text into the label, so the label holds the index
        // after this call.
        float sizeX = CalculatTextWidth(index.ToString());
        showText.sizeDelta = new Vector2(sizeX, showText.sizeDelta.y);

        this.gameObject.name = index.ToString();
    }

    /// <summary>
    /// 获取当前点的id
    /// </summary>
    /// <returns></returns>
    public int GetID()
    {
        // Depends on SetID having put a number in the label first; int.Parse throws on text that
        // is not an integer.
        return int.Parse(showId.text);
    }

    /// <summary>
    /// Width is the sum of each glyph's advance at the label's size and style; for "12" with
    /// advances of 7 and 8 the label becomes 15 wide.
    /// </summary>
    private float CalculatTextWidth(string textLable)
    {
        showId.text = textLable;

        Font font = showId.font;
        // The glyphs must be requested into the font texture first, or GetCharacterInfo may return
        // no data for them.
        font.RequestCharactersInTexture(showId.text, showId.fontSize, showId.fontStyle);

        float totalLength = 0;
        char[] arrayCharacters = showId.text.ToCharArray();

        CharacterInfo characterInfo = new CharacterInfo();

        foreach (char c in arrayCharacters)
        {
            font.GetCharacterInfo(c, out characterInfo, showId.fontSize);
            totalLength += characterInfo.advance;
        }

        return totalLength;
    }

    /// <summary>
    /// 向点对象身上添加墙体链接
    /// </summary>
    /// <param name="lineItem"></param>
    public void AddLine(UILine lineItem)
    {
        if(lineItem == null)
        {
            Debug.LogError("Add lineItem is not exist.");
            return;
        }
        // Adding a line that is already present changes nothing in the list, but the colour below
        // is still refreshed.
        if (!lines.Contains(lineItem))
        {
            lines.Add(lineItem);
        }

        // A point with one line is tinted heightColor, and one with two or more goes back to
        // normalColor.
        if (lines.Count == 1)
        {
            showImage.color = heightColor;
        } 
        else if(lines.Count > 1)
        {
            showImage.color = normalColor;
        }
    }

    /// <summary>
    /// 移除点身上的墙体链接
    /// </summary>
    /// <param name="lineItem"></param>
    public void RemoveLine(UILine lineItem)
    {
        if (lineItem == null)
        {
            Debug.LogError("Add lineItem is not exist.");
            return;
        }
        if (lines.Contains(lineItem))
        {
            lines.Remove(lineItem);
        }
       
        // After removal, one remaining line gives heightColor, and zero or two or more give
        // normalColor.
        if (lines.Count == 1)
        {
            showImage.color = heightColor;
        }
        else
        {
            showImage.color = normalColor;
        }
    }
}
