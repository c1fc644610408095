/*
 * Handles pointer and drag events on drawing objects (points, lines, planes) and on the canvas
 * root, in both the Classic and SkyDivide drawing modes. Hovering over a point or line highlights
 * it and can show a delete tip for points; leaving it restores a colour chosen from the point's
 * line count or the wall type. A left click selects the object and opens or hides the property
 * panel, and a double click removes a point that can be deleted. In Classic mode, dragging a
 * vertical or horizontal line moves it through CloseRegionManager, from StartMoveLine through
 * MovingLine to EndMoveLine. The static isDrag flag is shared by all instances, so while anything
 * is dragged, hover, exit and click are ignored everywhere.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using FenvoVan;


/// <summary>
/// 射线对撞检测
/// </summary>
public class UIRayCastCollider : MonoBehaviour , IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler,
                                                 IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// OnBeginDrag clears the flag, so the first SetPosition of a drag goes down the start-move
    /// branch, and OnDrag sets it for the frames after that.
    /// </summary>
    private static bool isDrag = false;
    /// <summary>
    /// Per-instance follow switch for line dragging; it starts off, so the line moves only after
    /// the pointer comes within 30 units of the line's start point.
    /// </summary>
    private bool isFllower = false;

    /// <summary>
    /// Hover tint, the same value as UIPoint's default heightColor.
    /// </summary>
    private Color heightColor = new Color(194 / 255f, 222 / 255f, 1, 1);
    /// <summary>
    /// The delete tip appears 30 pixels to the right of the cursor and 10 pixels below it.
    /// </summary>
    private Vector2 offPos = new Vector2(30, 10);

    public void OnBeginDrag(PointerEventData eventData)
    {
        isDrag = false;
        SetPosition(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        isDrag = true;

        if (FindUIObject.drawLineType == DrawLineUtility.DrawLineType.Classic)
        {
            // In Classic mode, every drag frame marks a line as moving, and OnEndDrag clears the
            // mark.
            PointLineManage.isMoveLine = true;
        }

        //鼠标左键才能移动
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            // isDrag is set for any mouse button, but only the left button moves the line.
            SetPosition(eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (FindUIObject.drawLineType == DrawLineUtility.DrawLineType.Classic)
        {
            PointLineManage.isMoveLine = false;
        }

        // This last SetPosition still runs with isDrag true, and the flag is cleared only after
        // it.
        SetPosition(eventData);
        isDrag = false;

        UILine line = this.GetComponent<UILine>();

        if (line)
        {
            // The move is finished for any line at drag end, in either mode.
            CloseRegionManager.Instance.EndMoveLine(true);
        }
    }

    private void SetPosition(PointerEventData eventData)
    {
        if (FindUIObject.drawLineType == DrawLineUtility.DrawLineType.Classic)
        {
            // Nothing moves while a drawing brush is active or more than one finger touches the
            // screen.
            if (PointLineManage.brushType == PointLineManage.BrushType.PointLine ||
            PointLineManage.brushType == PointLineManage.BrushType.CopyMeasuring || Input.touchCount > 1)
            {
                return;
            }
        }
        else if (FindUIObject.drawLineType == DrawLineUtility.DrawLineType.SkyDivide)
        {
            if (SkyDivideManage.brushType == SkyDivideManage.BrushType.PointLine || 
                SkyDivideManage.brushType == SkyDivideManage.BrushType.CopyMeasuring || Input.touchCount > 1)
            {
                return;
            }
        }
        RectTransform rectTran = this.GetComponent<RectTransform>();
        
        Vector3 uiPos = Vector3.zero;
        UILine line = this.GetComponent<UILine>();

        //将屏幕坐标转为世界坐标
        if (line && RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTran, eventData.position, eventData.pressEventCamera, out uiPos))
        {
            if (isDrag)///移动墙体
            {
                //该代码必须有，removevertex中必须要。用来判断是否拖动了墙体，当拖动墙体时，才去扩展墙体，否则这里有容错判断，当起点=终点时，会有异常

                if (line.StartPoint != null && line.EndPoint != null)
                {
                    Vector3 startPos = line.StartPoint.transform.position;
                    Vector3 endPos = line.EndPoint.transform.position;

                   if(FindUIObject.drawLineType == DrawLineUtility.DrawLineType.Classic)
                    {
                        //竖着的x值相等，但recttransform的x值改变
                        if (Mathf.Abs(startPos.x - endPos.x) <= 0.1f)
                        {
                            if (isFllower)
                            {
                                CloseRegionManager.Instance.MovingLine(eventData.delta.x / FindUIObject.pointAreaRect.lossyScale.x * PointLineManage.enlargeConversion);
                            }

                            //竖着的墙，x方向滑到最顶端或其他墙时，松开鼠标，拉出来的墙体会和原始的竖墙角度会有错误。
                            if (Mathf.Abs(uiPos.x - startPos.x) > 120)///拉出距离大于120时就不跟着移动了
                            {
                                isFllower = false;
                            }
                            else if (Mathf.Abs(uiPos.x - startPos.x) <= 30)///再拉回时，又能移动该线
                            {
                                isFllower = true;
                            }
                        }
                        //横着的
                        else if (Mathf.Abs(startPos.y - endPos.y) <= 0.1f)
                        {
                            if (isFllower)
                            {
                                // A horizontal line moves by the pointer's y delta, with the same
                                // 120 and 30 limits.
                                CloseRegionManager.Instance.MovingLine(eventData.delta.y / FindUIObject.pointAreaRect.lossyScale.x * PointLineManage.enlargeConversion);
                            }

                            if (Mathf.Abs(uiPos.y - startPos.y) > 120)///拉出距离大于120时就不跟着移动了
                            {
                                isFllower = false;
                            }
                            else if (Mathf.Abs(uiPos.y - startPos.y) <= 30)///再拉回时，又能移动该线
                            {
                                isFllower = true;
                            }
                        }
                    }
                }
                else
                {
                    Debug.Log("____line.StartPoint and line.EndPoint is null.");
                }
            }
            else///移动单线 = 拖出第一个顶点
            {
                if(FindUIObject.drawLineType == DrawLineUtility.DrawLineType.Classic)
                {
                    // On the first call of a drag, the Classic-mode move starts with the line's
                    // data object.
                    CloseRegionManager.Instance.StartMoveLine(line.Crline);
                }
            }
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Both managers' brushes are checked whatever the current mode, so a drawing brush in
        // either one blocks clicks.
        if (isDrag || PointLineManage.brushType == PointLineManage.BrushType.PointLine ||
            PointLineManage.brushType == PointLineManage.BrushType.CopyMeasuring ||
            SkyDivideManage.brushType == SkyDivideManage.BrushType.PointLine ||
            SkyDivideManage.brushType == SkyDivideManage.BrushType.CopyMeasuring)
        {
            return;
        }

        if (eventData.button == PointerEventData.InputButton.Left)
        {
            //绘制单线,为了显示属性面板
            if(FindUIObject.drawLineType == DrawLineUtility.DrawLineType.Classic)
            {
                // A click on the root hides the panel and drag points only if the root is also the
                // stored collider object.
                if (this.gameObject == FindUIObject.uiRoot.gameObject)
                {
                    GameObject gameObj = PointLineManage.colliderObj;

                    if(gameObj == FindUIObject.uiRoot.gameObject)//单线或观察者中心
                    {
                        FindUIObject.show2DProperty.HideAtrribute();
                        FindUIObject.scalePointManage.HideDragPoint();
                    }
                }
                else
                {
                    //缩放点隐藏
                    FindUIObject.scalePointManage.HideDragPoint();

                    if (this.GetComponent<UILine>())
                    {
                        UILine tempLine = this.GetComponent<UILine>();
                        FindUIObject.show2DProperty.ShowAttributPlane(tempLine.transform);
                        tempLine.SetColor(tempLine.selectColor);
                    }
                    else if (this.GetComponent<UIPoint>())
                    {
                        UIPoint point = this.GetComponent<UIPoint>();
                        point.SetColor(point.selectColor);
                        FindUIObject.show2DProperty.HideAtrribute();

                        // A double click removes the point only when its data says it can be
                        // deleted, and then the tip is hidden.
                        if (eventData.clickCount == 2)
                        {
                            if (point.crpoint != null && point.crpoint.CanDelete())
                            {
                                CloseRegionManager.Instance.RemovePoint(point.crpoint, true);
                                FindUIObject.tipLable.HidePlane();
                            }
                        }
                    }
                    else if (this.GetComponent<UIPlane>())
                    {
                        var plane = this.GetComponent<UIPlane>();
                        plane.SetColor(plane.HeightColor);
                        FindUIObject.show2DProperty.ShowAttributPlane(plane.transform);
                    }
                }
            }//绘制顶部
            else if (FindUIObject.drawLineType == DrawLineUtility.DrawLineType.SkyDivide)
            {
                if (this.gameObject == FindUIObject.uiRoot.gameObject)
                {
                    GameObject gameObj = SkyDivideManage.colliderObj;

                    if (gameObj == FindUIObject.uiRoot.gameObject)//单线或观察者中心
                    {
                        FindUIObject.show2DProperty.HideAtrribute();
                    }
                }
                else if (this.GetComponent<UILine>())
                {
                    UILine tempLine = this.GetComponent<UILine>();

                    // In SkyDivide mode, only roof lines open the property panel, but any line
                    // gets the selected colour.
                    if (tempLine.Crline.isRoof)
                    { 
                        FindUIObject.show2DProperty.ShowAttributPlane(tempLine.transform);
                    }   
                    tempLine.SetColor(tempLine.selectColor);
                }
                else if (this.GetComponent<UIPoint>())
                {
                    UIPoint point = this.GetComponent<UIPoint>();
                    point.SetColor(point.selectColor);
                    FindUIObject.show2DProperty.HideAtrribute();

                    // A double click on a roof point removes it through the roof region, when that
                    // region exists.
                    if (point.crpoint.isRoof && eventData.clickCount == 2)
                    {
                       if (point.crpoint != null && point.crpoint.CanDelete())
                       {
                            if (SkyDivideManage.regionRoof != null)
                            {
                                SkyDivideManage.regionRoof.RemovePoint(point.crpoint, true);
                            }
                            
                            FindUIObject.tipLable.HidePlane();
                       }
                    }
                }
                else if (this.GetComponent<UIPlane>())
                {
                    var plane = this.GetComponent<UIPlane>();
                    plane.SetColor(plane.HeightColor);
                    FindUIObject.show2DProperty.ShowAttributPlane(plane.transform);
                }
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (isDrag || PointLineManage.brushType == PointLineManage.BrushType.PointLine ||
            PointLineManage.brushType == PointLineManage.BrushType.CopyMeasuring ||
            SkyDivideManage.brushType == SkyDivideManage.BrushType.PointLine ||
            SkyDivideManage.brushType == SkyDivideManage.BrushType.CopyMeasuring)
        {
            return;
        }

        // The root and planes get no hover effect.
        if (this.gameObject != FindUIObject.uiRoot.gameObject && !this.GetComponent<UIPlane>())
        {
            if (this.GetComponent<UIPoint>())
            {
                UIPoint point = this.GetComponent<UIPoint>();

                // The delete tip is shown only for deletable points that belong to the current
                // mode: non-roof points in Classic and roof points in SkyDivide.
                if (point.crpoint.CanDelete())
                {
                    ///非顶面(或顶面点数大于1个)，非边界点的双击删除提示
                    if (FindUIObject.drawLineType == DrawLineUtility.DrawLineType.Classic)
                    {
                        if (!point.crpoint.isRoof)
                        {
                            Vector2 pos = new Vector2(Input.mousePosition.x + offPos.x, Input.mousePosition.y - offPos.y);
                            FindUIObject.tipLable.ShowPlane(pos, "双击这里可以删除改点");
                        }
                    }
                    else if (FindUIObject.drawLineType == DrawLineUtility.DrawLineType.SkyDivide)
                    {
                        if (point.crpoint.isRoof)
                        {
                            Vector2 pos = new Vector2(Input.mousePosition.x + offPos.x, Input.mousePosition.y - offPos.y);
                            FindUIObject.tipLable.ShowPlane(pos, "双击这里可以删除改点");
                        }
                    }
                }
            }

            // The object stored as colliderObj for the current mode is skipped, so its current
            // colour is left as it is.
            GameObject gameObj = FindUIObject.drawLineType == DrawLineUtility.DrawLineType.SkyDivide ? SkyDivideManage.colliderObj : PointLineManage.colliderObj;//鼠标移动得很快时，鼠标去点没有获取已经在线上时，但点已经知道了。

            if (gameObj != this.gameObject)//不大区域，放大镜放大后增加的覆盖物
            {
                if (this.GetComponent<UIPoint>())
                {
                    UIPoint point = this.GetComponent<UIPoint>();
                    point.SetColor(heightColor);
                }
                else if(this.GetComponent<UILine>())
                {
                    UILine line = this.GetComponent<UILine>();
                    line.SetColor(heightColor);
                }
            }
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (isDrag || PointLineManage.brushType == PointLineManage.BrushType.PointLine ||
            PointLineManage.brushType == PointLineManage.BrushType.CopyMeasuring ||
            SkyDivideManage.brushType == SkyDivideManage.BrushType.PointLine ||
            SkyDivideManage.brushType == SkyDivideManage.BrushType.CopyMeasuring)
        {
            return;
        }

        if (this.gameObject != FindUIObject.uiRoot.gameObject && !this.GetComponent<UIPlane>())
        {
            if (this.GetComponent<UIPoint>())
            {
                // The delete tip is hidden whenever the pointer leaves any point.
                FindUIObject.tipLable.HidePlane();
            }

            // In any other mode gameObj stays null, so the colour below is always restored.
            GameObject gameObj = null;
            if(FindUIObject.drawLineType == DrawLineUtility.DrawLineType.Classic)
            {
                gameObj = PointLineManage.colliderObj;
            }
            else if(FindUIObject.drawLineType == DrawLineUtility.DrawLineType.SkyDivide)
            {
                gameObj = SkyDivideManage.colliderObj;
            }

            if (gameObj != this.gameObject)
            {
                if (this.GetComponent<UIPoint>())
                {
                    UIPoint point = this.GetComponent<UIPoint>();

                    // Non-roof points go back to heightColor with fewer than two lines and to
                    // normalColor otherwise, the same rule as UIPoint.AddLine; roof points go back
                    // to skyDivideColor.
                    if (!point.crpoint.isRoof)
                    {
                        if (point.GetLineList().Count < 2)
                        {
                            point.SetColor(point.heightColor);
                        }
                        else
                        {
                            point.SetColor(point.normalColor);
                        }
                    }
                    else
                    {
                        point.SetColor(point.skyDivideColor);
                    }
                }
                else if (this.GetComponent<UILine>())
                {
                    UILine line = this.GetComponent<UILine>();

                    if(line.Crline != null)
                    {
                        if (!line.Crline.isRoof)
                        {
                            // Wall types 0, 1 and 2 map to the normal, hidden and no-show colours;
                            // any other value keeps the hover tint.
                            if (line.Crline.wallType == 0)
                            {
                                line.SetColor(line.normalColor);
                            }
                            else if (line.Crline.wallType == 1)
                            {
                                line.SetColor(line.hideWallColor);
                            }
                            else if (line.Crline.wallType == 2)
                            {
                                line.SetColor(line.noShowWallColor);
                            }
                        }
                        else
                        {
                            line.SetColor(line.skyDivideColor);
                        }
                    }
                }
            }
        }
    }
}
