/*
 * Runs the top-surface drawing canvas while FindUIObject.drawLineType is SkyDivide: the mouse
 * wheel zooms, the middle button pans, Delete removes a selected roof line, and Ctrl+Z and Ctrl+Y
 * call Undo and Redo. Zoom is kept in the static scaleVaule, which ScaleCanvas clamps to the range
 * 0.3 to 3 and mirrors into mesh width, scale-line width, measuring width and the percent label.
 * On frames with no scrolling, the canvas parent's pivot is moved under the cursor while the grid
 * stays in place, so the next zoom centres on the mouse. The same frames record the snapping
 * preview's direction and length, which the zoom branch uses to put SkyDivideManage.vectors back
 * on the line. The static helpers reset, clear, measure, centre and fit the canvas.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;
using FenvoVan;

/// <summary>
/// 线绘制控制器
/// </summary>
public class SkyDivideControll : MonoBehaviour
{
    public Texture2D moveTexture;//拖动画布时，鼠标图标

    /// <summary>
    /// Pixels of pan for each unit of the "Mouse X" or "Mouse Y" axis in a frame.
    /// </summary>
    private float speed = 20f;
    /// <summary>
    /// hpos and vpos take the grid position when the middle button is pressed and add up the mouse
    /// deltas while it is held.
    /// </summary>
    private float hpos;
    private float vpos;
    /// <summary>
    /// Static, so every instance shares it; InitGridBack resets it to 1 and ScaleCanvas writes the
    /// clamped value back into it.
    /// </summary>
    private static float scaleVaule = 1f;//画布缩放值

    private Vector3 screenPos = Vector3.zero;//移动时的宫格画布位置
    /// <summary>
    /// dir and perDis are measured on frames without scrolling and used on the next zoom to rebuild
    /// the preview line.
    /// </summary>
    private Vector2 dir = Vector2.zero;//当前吸附线的方向
    private float perDis;//勾三股四弦五的弦
    private Vector2 startPos;//拖动时的起始点

    private void Start()
    {

    }

    private void Update()
    {
        if (FindUIObject.drawLineType == DrawLineUtility.DrawLineType.SkyDivide)
        {
            OnScrollWheelControll();
            OnMoveMeshBackGround();

            // Left Control must be held, and Z or Y must be pressed in that same frame.
            if (Input.GetKey(KeyCode.LeftControl))
            {
                if (Input.GetKeyDown(KeyCode.Z))
                {
                    Undo();
                }

                if (Input.GetKeyDown(KeyCode.Y))
                {
                    Redo();
                }
            }

            if (Input.GetKeyDown(KeyCode.Delete))
            {
                OnDeleteObj();
            }
        }
    }

    /// <summary>
    /// DELET函数
    /// </summary>
    public static void OnDeleteObj()
    {
        // Delete does nothing while the point-line or copy-measuring brush is active.
        if (SkyDivideManage.brushType == SkyDivideManage.BrushType.PointLine ||
            SkyDivideManage.brushType == SkyDivideManage.BrushType.CopyMeasuring)
        {
            return;
        }

        // The root object is excluded, so Delete with only the empty canvas under the pointer just
        // hides the panel.
        if (SkyDivideManage.colliderObj != null && SkyDivideManage.colliderObj != FindUIObject.uiRoot.gameObject)
        {
            //删除墙体
            if (SkyDivideManage.colliderObj.GetComponent<UILine>())
            {
                var line = SkyDivideManage.colliderObj.GetComponent<UILine>();
                if (line && line.Crline != null)
                {
                    // Only roof lines are removed, and only when a roof region exists.
                    if (line.Crline.isRoof)
                    {
                        if(SkyDivideManage.regionRoof != null)
                        {
                            SkyDivideManage.regionRoof.RemoveLine(line.Crline, true);
                        }
                    }
                }
            }
            else if (SkyDivideManage.colliderObj.GetComponent<UIPlane>())
            {

            }
        }

        // The property panel is hidden whether or not anything was removed.
        FindUIObject.show2DProperty.HideAtrribute();
    }

    /// <summary>
    /// 上一步
    /// </summary>
    public static void Undo()
    {

    }

    /// <summary>
    /// 下一步
    /// </summary>
    public static void Redo()
    {

    }

    /// <summary>
    /// 设置背景网格--矫正出现的偏移
    /// </summary>
    public static void InitGridBack()
    {
        // Puts the canvas back to scale 1 at the origin, with widths of 1 and a zoom label of
        // "100".
        FindUIObject.screenNodeParent.localScale = Vector3.one;
        FindUIObject.screenNodeParent.anchoredPosition = Vector2.zero;
        FindUIObject.screenNode.anchoredPosition = Vector2.zero;

        DrawLineMesh meshObjLine = FindUIObject.screenNode.GetComponent<DrawLineMesh>();
        meshObjLine.Setting.meshWidth = 1f;
        SkyDivideManage.scaleLine.SetScaleLineWidth(1 / 1f);

        FindUIObject.uIMeasuring.SetLineWidth(1 / 1f);
        FindUIObject.drawClassicManage.SetShowLable("100");
        scaleVaule = 1f;
    }

    /// <summary>
    /// 视觉画布大于实视画布
    /// </summary>
    /// <param name="op1"></param>
    /// <param name="op2"></param>
    /// <param name="lp1"></param>
    /// <param name="lp2"></param>
    /// <returns></returns>
    private bool IsEnlarge(Vector2 op1, Vector2 op2,Vector2 lp1,Vector2 lp2)
    {
        // Compares the lengths of the two segments; op1-op2 of length 3 against lp1-lp2 of length
        // 5 returns true.
        float length = Mathf.Sqrt((op1.x - op2.x) * (op1.x - op2.x) + (op1.y - op2.y) * (op1.y - op2.y));
        float last = Mathf.Sqrt((lp1.x - lp2.x) * (lp1.x - lp2.x) + (lp1.y - lp2.y) * (lp1.y - lp2.y));

        if (length < last)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 缩放拖拽控制
    /// </summary>
    public void OnScrollWheelControll()
    {
        if (Input.GetAxis("Mouse ScrollWheel") != 0)//鼠标滚轮滚动
        {
            // Zoom happens only when SkyDivideManage.CheckIsDrawLine accepts the mouse position.
            if (SkyDivideManage.CheckIsDrawLine(Input.mousePosition, false))
            {
                //缩放倍数
                scaleVaule += Input.GetAxis("Mouse ScrollWheel");

                //缩放画布
                ScaleCanvas(scaleVaule);

                // With no current point, vectors[0] is placed perDis along dir from vectors[1],
                // worked out in scale-line space and then converted back with LinePointToPoint.
                if (SkyDivideManage.currPoint == null)//地图居中，缩放
                {
                    Vector2 pos = SkyDivideManage.PointToScaleLine(SkyDivideManage.vectors[1]) + this.dir * this.perDis;///鼠标点到垂直点之间的距离+perDis等于视觉画布长度
                    SkyDivideManage.vectors[0] = SkyDivideManage.LinePointToPoint(pos);
                }
                else
                {
                    /////1.永远的保证以当前的点作为垂足
                    SkyDivideManage.vectors[0] = SkyDivideManage.currPoint.transform.position;

                    /////2.以垂足点作为吸附终点，在这条吸附线上--perDis这段距离就是预览线的长度
                    SkyDivideManage.vectors[1] = SkyDivideManage.PointToScaleLine(SkyDivideManage.vectors[0]) - this.dir * this.perDis;
                }

                // With one click recorded, the scale-line width is set again from the new zoom.
                if (SkyDivideManage.ClickCount == 1)
                {
                    SkyDivideManage.scaleLine.SetScaleLineWidth(1 / scaleVaule);
                }
            }
        }
        else
        {
            // On a 1920x1080 screen with the mouse at (1060, 540), the parent's anchor moves to
            // (100, 0), and restoring the grid's world position keeps the drawing from jumping.
            screenPos = FindUIObject.screenNode.position;
            FindUIObject.screenNodeParent.anchoredPosition = new Vector2(Input.mousePosition.x - Screen.width * 0.5f, Input.mousePosition.y - Screen.height * 0.5f);
            FindUIObject.screenNode.position = screenPos;/////放大位置不动

            //计算改变后的方向向量---鼠标点--吸附到的那个点。重新计算完方向后，将垂足点的位置移动到对应的位置上
            SkyDivideManage.vectors[1] = SkyDivideManage.GetDeshedLineExtendDir(SkyDivideManage.vectors[0], SkyDivideManage.vectors[1]);
            this.dir = (SkyDivideManage.vectors[0] - SkyDivideManage.vectors[1]).normalized;

            //根据当前垂足点调整垂线的实际长度
            if (Vector3.Cross(Vector2.right, this.dir).sqrMagnitude <= 0.001f)//向右或向左，垂线的偏移需要用x
            {
                this.perDis = Mathf.Abs(SkyDivideManage.PointToScaleLine(SkyDivideManage.vectors[0]).x - SkyDivideManage.PointToScaleLine(SkyDivideManage.vectors[1]).x);
            }

            if (Vector3.Cross(Vector2.up, this.dir).sqrMagnitude <= 0.001f)//向上或向下，垂线的偏移需要用y
            {
                this.perDis = Mathf.Abs(SkyDivideManage.PointToScaleLine(SkyDivideManage.vectors[0]).y - SkyDivideManage.PointToScaleLine(SkyDivideManage.vectors[1]).y);
            }

            // ScaleCanvas sets this flag to true on zoom frames and idle frames clear it, so it
            // marks a frame that zoomed.
            UILableChange.IsChange = false;
        }
    }

    /// <summary>
    /// 缩放画布
    /// </summary>
    /// <param name="value"></param>
    public static void ScaleCanvas(float value)
    {
        DrawLineMesh mesh = FindUIObject.screenNode.GetComponent<DrawLineMesh>();

        // Values under 0.3 become 0.3 and values over 3 become 3; widths are set to 1/value, so at
        // scale 2 a width of 0.5 still looks 1 unit thick.
        if (value < 1)
        {
            if (value < 0.3f)
            {
                value = 0.3f;
            }

            FindUIObject.screenNodeParent.localScale = new Vector3(value, value, 1);
            mesh.Setting.meshWidth = 1 / value;
            SkyDivideManage.scaleLine.SetScaleLineWidth(1 / value);

            FindUIObject.uIMeasuring.SetLineWidth(1 / value);
        }
        else if (value >= 1)
        {
            if (value > 3.0f)
            {
                value = 3.0f;
            }

            mesh.Setting.meshWidth = 1 / value;
            SkyDivideManage.scaleLine.SetScaleLineWidth(1 / value);

            FindUIObject.uIMeasuring.SetLineWidth(1 / value);

            FindUIObject.screenNodeParent.localScale = new Vector3(value, value, 1);
        }

        UILableChange.IsChange = true;

        //底部画布缩放倍数
        FindUIObject.drawClassicManage.SetShowLable(((int)(value * 100)).ToString());
        scaleVaule = value;
    }

    /// <summary>
    /// 移动宫格画布
    /// </summary>
    public void OnMoveMeshBackGround()
    {
        // Pressing the middle button over the drawing area sets the move cursor with its hotspot
        // at the image centre and records where the grid and preview start.
        if (Input.GetMouseButtonDown(2))
        {
            if (SkyDivideManage.CheckIsDrawLine(Input.mousePosition, false))
            {
                //移动图标---以图片中心为鼠标中心点
                Cursor.SetCursor(moveTexture, new Vector2(moveTexture.width * 0.5f, moveTexture.height * 0.5f), CursorMode.Auto);
                hpos = FindUIObject.screenNode.position.x;
                vpos = FindUIObject.screenNode.position.y;

                this.startPos = SkyDivideManage.PointToScaleLine(SkyDivideManage.vectors[0]);
            }
        }
        else if (Input.GetMouseButton(2))//移动画布
        {
            ///移动鼠标吸附线还原
            if (SkyDivideManage.ClickCount == 1)
            {
                SkyDivideManage.vectors[0] = SkyDivideManage.LinePointToPoint(this.startPos);
            }

            if (SkyDivideManage.CheckIsDrawLine(Input.mousePosition, false))
            {
                // A "Mouse X" value of 0.5 in a frame moves the grid 10 pixels right.
                hpos += Input.GetAxis("Mouse X") * speed;
                vpos += Input.GetAxis("Mouse Y") * speed;

                // The position is written only in frames where the mouse moved.
                if ((Input.GetAxis("Mouse X") != 0) || (Input.GetAxis("Mouse Y") != 0))
                {
                    FindUIObject.screenNode.position = new Vector3(hpos, vpos, 0);
                }
            }

        }
        else if (Input.GetMouseButtonUp(2))
        {
            // On release, the default cursor comes back with no brush and the drawing cursor with
            // the two drawing brushes; any other brush keeps the move cursor.
            if (SkyDivideManage.brushType == SkyDivideManage.BrushType.None)
            {
                Cursor.SetCursor(null, new Vector2(moveTexture.width * 0.5f, moveTexture.height * 0.5f), CursorMode.Auto);
            }
            else if (SkyDivideManage.brushType == SkyDivideManage.BrushType.PointLine ||
                SkyDivideManage.brushType == SkyDivideManage.BrushType.CopyMeasuring)
            {
                Cursor.SetCursor(SkyDivideManage.drawLineTexture, new Vector2(SkyDivideManage.drawLineTexture.width * 0.5f, SkyDivideManage.drawLineTexture.height * 0.5f), CursorMode.Auto);
            }
        }
    }

    /// <summary>
    /// 清除画布
    /// </summary>
    public static void ClearCanvas()
    {
        FindUIObject.show2DProperty.HideAtrribute();

        // The children are collected first, because DestroyImmediate takes each one out of the
        // hierarchy at once and would shift the child indexes during a direct loop.
        ArrayList list = new ArrayList();

        for (int i = 0; i < FindUIObject.skyDivPointRect.childCount; i++)
        {
            GameObject pointObj = FindUIObject.skyDivPointRect.GetChild(i).gameObject;
            list.Add(pointObj);
        }

        for (int i = 0; i < FindUIObject.skyDivLineRect.childCount; i++)
        {
            GameObject lineObj = FindUIObject.skyDivLineRect.GetChild(i).gameObject;
            list.Add(lineObj);
        }
       
        for(int i = 0; i < FindUIObject.skyDivPlaneRect.childCount; i++)
        {
            GameObject lineObj = FindUIObject.skyDivPlaneRect.GetChild(i).gameObject;
            list.Add(lineObj);
        }

        foreach (var o in list)
        {
            DestroyImmediate((UnityEngine.Object)o);
        }
    }

    public static Vector2 GetAllPointMinPos()
    {
        // With no points this returns (float.MaxValue, float.MaxValue), and GetAllPointMaxPos
        // returns the float.MinValue pair in the same case.
        Vector2 minValue = new Vector2(float.MaxValue, float.MaxValue);
        for (int i = 0; i < FindUIObject.pointAreaRect.childCount; i++)
        {
            Transform tempPoint = FindUIObject.pointAreaRect.GetChild(i);

            if (minValue.x > tempPoint.position.x)
            {
                minValue = new Vector2(tempPoint.position.x, minValue.y);
            }

            if (minValue.y > tempPoint.position.y)
            {
                minValue = new Vector2(minValue.x, tempPoint.position.y);
            }
        }

        return minValue;
    }

    public static Vector2 GetAllPointMaxPos()
    {
        Vector2 maxValue = new Vector2(float.MinValue, float.MinValue);
        for (int i = 0; i < FindUIObject.pointAreaRect.childCount; i++)
        {
            Transform tempPoint = FindUIObject.pointAreaRect.GetChild(i);

            if (maxValue.x < tempPoint.position.x)
            {
                maxValue = new Vector2(tempPoint.position.x, maxValue.y);
            }

            if (maxValue.y < tempPoint.position.y)
            {
                maxValue = new Vector2(maxValue.x, tempPoint.position.y);
            }
        }

        return maxValue;
    }

    /// <summary>
    /// 二维视图画点后，对视图中心的矫正
    /// </summary>
    public static void Focus2DDrawCenter()
    {
        ///所有点相加除于总点数的平均值
        Vector3 center = Vector3.zero;

        // With no points nothing moves; otherwise the grid is shifted so the average point
        // position lands 20 pixels from the screen centre.
        int sum = FindUIObject.pointAreaRect.childCount;

        if (sum > 0)
        {
            for (int i = 0; i < sum; i++)
            {
                Transform tem = FindUIObject.pointAreaRect.GetChild(i);
                center += tem.position;
            }
            center /= sum;

            // Average (1000, 600) on a 1920x1080 screen gives an offset of (60, 80), so the grid
            // moves by (-60, -80).
            center = new Vector3(center.x - Screen.width * 0.5f + 20, center.y - Screen.height * 0.5f + 20);

            FindUIObject.screenNode.position = new Vector3(FindUIObject.screenNode.position.x - center.x, FindUIObject.screenNode.position.y - center.y, FindUIObject.screenNode.position.z);

            // Moving the parent's anchor to the offset while restoring the grid's world position
            // puts the zoom pivot on the drawing's centre.
            Vector2 nodeScreenPos = FindUIObject.screenNode.position;
            FindUIObject.screenNodeParent.anchoredPosition = new Vector2(center.x, center.y);
            FindUIObject.screenNode.position = nodeScreenPos;/////放大位置不动
        }
    }

    public static void FocusScale2DDrawHallCenter()
    {
        ///求绘制的所有的点的最小值和最大值
        Vector2 minVector2 = PointLineManage.PointToLinePoint(SkyDivideControll.GetAllPointMinPos());
        // The bounds are turned into line coordinates before the screen is divided by the
        // drawing's size.
        Vector2 maxVector2 = PointLineManage.PointToLinePoint(SkyDivideControll.GetAllPointMaxPos());

        float sqX = (Mathf.Abs(maxVector2.x - minVector2 .x));
        float sqY = (Mathf.Abs(maxVector2.y - minVector2.y));

        ///对比当前画布与计算出来的缩放比--注意分母绝对值不能为0
        float ratioX = Screen.width / sqX;
        float ratioY = Screen.height / sqY;

        ///求出缩放比例取小
        float tempRatio = ratioX > ratioY ? ratioY : ratioX;

        // Ratios of 2.4 and 1.8 give 1.8 - 0.5 = 1.3, and a ratio of 0.8 gives 0.7, which leaves a
        // margin around the drawing.
        if (tempRatio > 1f)
        {
            tempRatio -= 0.5f;
        }
        else
        {
            tempRatio -= 0.1f;
        }

        ///以画布中心为中心聚焦
        SkyDivideControll.Focus2DDrawCenter();
        ///缩放画布
        SkyDivideControll.ScaleCanvas(tempRatio);
    }
}
