/*
 * Property panel for the current 2D selection, which can be a wall line, an area plane or a placed
 * element. ShowAttributPlane takes a new selection, shows only the rows that apply to it, sizes
 * the panel through SetShowNode and loads the object's values into backing fields through
 * SetDataProperty. Edits come in through AssignmentValue or the public properties. Each setter
 * stores the value, and a Set* method writes it to the selected UI component and its data record
 * (Crline, cregion, CrThing), converting units with narrowConversion or enlargeConversion, then
 * raises onPropertyChange. InitData must run first to locate the child nodes, and in SkyDivide
 * mode only areas get a panel, through UISkyDivideManage.
 */
using UnityEngine;
using UnityEngine.UI;

public class Show2DPropertyManage : MonoBehaviour
{
    /// <summary>
    /// Chooses the section that SetShowNode shows: None hides the rows, and UILine, UIElement and
    /// UIArea show the wall, element and area sections.
    /// </summary>
    public enum UISelectType
    {
        None,
        UILine,
        UIElement,
        UIArea,
    }

    /// <summary>
    /// AssignmentValue returns at once while this is null; ShowAttributPlane replaces it and
    /// HideAtrribute clears it.
    /// </summary>
    private Transform currentTrans;
    /// <summary>
    /// Backing values shown in the panel. SetDataProperty fills them straight from the selection
    /// without calling the setters, while the public properties store a value and push it to the
    /// selection. Fields that are not read for the current kind of object keep their earlier
    /// values.
    /// </summary>
    private string m_name;
    private float m_length;
    private float m_width;
    private float m_height;
    private float m_angle;
    private float m_xScale;
    private float m_yScale;
    private int m_doorNum;

    /// <summary>
    /// Guest desk number and two style slots; what each style slot means depends on the selected
    /// kind, as SetStyle shows.
    /// </summary>
    private int m_tableId;
    private string m_styleType;
    private string m_styleType1;

    /// <summary>
    /// Panel nodes that InitData looks up by path. propertyNode's height is recomputed for each
    /// selection, and backNodeNode holds the line, element and area sections.
    /// </summary>
    private RectTransform propertyNode;
    private RectTransform backNodeNode;
    private RectTransform skyDivideNode;
    private Text skyNameText;
    private UISkyDivideManage skyDivideManage;
    private RectTransform nameNode;
    private RectTransform lineNode;
    private RectTransform elementNode;
    private RectTransform areaNode;
    private RectTransform rect;
    private RectTransform areaHallNode;

    /// <summary>
    /// Table layout manager found on the hall node in InitData; it is shown only for hall areas.
    /// </summary>
    [HideInInspector]
    public TableGenerateManage tableGenerate;    
    private Text showText;
    private UISelectType uISelectType;
    /// <summary>
    /// Raised with currentTrans after a change is written to the selection and after
    /// SetDataProperty loads values.
    /// </summary>
    public OnPropertyChange onPropertyChange = new OnPropertyChange();
    private float fixedHeight = 15;//每条属性的固定高度
    /// <summary>
    /// Length of one door leaf in the units of CrThing.size. SetMultiDoorNum multiplies by it, and
    /// SetDataProperty divides CrThing.size by it to get the door count.
    /// </summary>
    public static float doorLength = 1500;

    /// <summary>
    /// Read-only from outside; it changes only through ShowAttributPlane and HideAtrribute.
    /// </summary>
    public Transform CurrentTrans
    {
        get { return currentTrans; }
    }

    /// <summary>
    /// Each setter stores the value first and then runs its Set* method, which reads the field and
    /// applies it to the selection. Setting a property can therefore raise onPropertyChange.
    /// </summary>
    public string Name
    {
        get { return m_name; }
        set { m_name = value; SetName(); }
    }

    public float Length
    {
        get { return m_length; }
        set { m_length = value; SetRectTransform(); }
    }

    public float Width
    {
        get { return m_width; }
        set { m_width = value; SetRectTransform(); }
    }

    public float Height
    {
        get { return m_height; }
        set { m_height = value; SetHeight(); }
    }

    public float Angle
    {
        get { return m_angle; }
        set { m_angle = value; SetAngle(); }
    }

    public float XScale
    {
        get { return m_xScale; }
        set { m_xScale = value; SetXScale(); }
    }

    public float YScale
    {
        get { return m_yScale; }
        set { m_yScale = value; SetYScale(); }
    }

    public int DoorNum
    {
        get { return m_doorNum; }
        set { m_doorNum = value; SetMultiDoorNum(); }
    }

    public int TableId
    {
        get { return m_tableId; }
        set { m_tableId = value; SetTableID(); }
    }

    public string StypeType
    {
        get { return m_styleType; }
        set { m_styleType = value; SetStyle(); }
    }

    public string StypeType1
    {
        get { return m_styleType1; }
        set { m_styleType1 = value; SetStyle(); }
    }

    /// <summary>
    /// Applies a chosen name to an area or a wall. The name also sets a class from its index in the
    /// global list: a name third in FindUIObject.areaList gives region class 2, and a name missing
    /// from the list gives 0.
    /// </summary>
    private void SetName()
    {
        if (currentTrans != null)
        {
            if (currentTrans.GetComponent<UIPlane>())
            {
                UIPlane uiPlane = currentTrans.GetComponent<UIPlane>();
                if (uiPlane)
                {
                    uiPlane.AreaName = m_name;
                    int region = 0;
                    for (int i = 0; i < FindUIObject.areaList.Count; i++)
                    {
                        if (m_name == FindUIObject.areaList[i])
                        {
                            region = i;
                            break;
                        }
                    }
                    uiPlane.cregion.hallClass = region;
                    // Redisplays the plane after hallClass changed, because ShowAttributPlane uses
                    // hallClass to decide whether the hall table section is shown.
                    FindUIObject.show2DProperty.ShowAttributPlane(uiPlane.transform);
                    OnSendEvent();
                }
            }
            else if (currentTrans.GetComponent<UILine>())
            {
                UILine uiLine = currentTrans.GetComponent<UILine>();
                if (uiLine)
                {
                    int wallType = 0;
                    for (int i = 0; i < FindUIObject.wallList.Count; i++)
                    {
                        if (m_name == FindUIObject.wallList[i])
                        {
                            wallType = i;
                            break;
                        }
                    }
                    uiLine.WallName = m_name;
                    uiLine.Crline.wallType = wallType;
                    // Wall types 0, 1 and 2 each get their own colour; any other index leaves the
                    // line's colour unchanged.
                    if (uiLine.Crline.wallType == 0)
                    {
                        uiLine.SetColor(uiLine.normalColor);
                    }
                    else if (uiLine.Crline.wallType == 1)
                    {
                        uiLine.SetColor(uiLine.hideWallColor);
                    }
                    else if (uiLine.Crline.wallType == 2)
                    {
                        uiLine.SetColor(uiLine.noShowWallColor);
                    }
                    OnSendEvent();
                }
            }
        }
    }

    /// <summary>
    /// Applies m_length to an element, or m_length and m_width to an area as table spacing. The
    /// element's display length is stored as is and its data size is converted with
    /// enlargeConversion. Width and height do not come from the panel; they are recomputed from the
    /// data record with narrowConversion.
    /// </summary>
    private void SetRectTransform()
    {
        if (currentTrans != null)
        {
            if (currentTrans.GetComponent<UIThingElement>())
            {
                UIThingElement uiThing = currentTrans.GetComponent<UIThingElement>();
                // Doors and doorways take only the length.
                if (uiThing.elementType == UIThingElement.ElementType.DoorWay
                    || uiThing.elementType == UIThingElement.ElementType.DoubleDoor
                    || uiThing.elementType == UIThingElement.ElementType.SingDoor
                    || uiThing.elementType == UIThingElement.ElementType.MultiDoor)
                {
                    uiThing.Length = m_length;
                    uiThing.CrThing.size = m_length * PointLineManage.enlargeConversion;
                }
                else
                {
                    uiThing.Length = m_length;
                    uiThing.CrThing.size = m_length * PointLineManage.enlargeConversion;

                    // TrussLight keeps its current width.
                    if (uiThing.elementType != UIThingElement.ElementType.TrussLight)
                    {
                        uiThing.Width = uiThing.CrThing.width * PointLineManage.narrowConversion;
                    }

                    if (uiThing.elementType == UIThingElement.ElementType.Pillar)
                    {
                        UIPlane uiPlane = uiThing.GetInsidePlane();
                        if (uiPlane)
                        {
                            // This goes through the Height property, so SetHeight also runs and
                            // raises an event for the element. The pillar takes the hallHeight of
                            // the plane returned by GetInsidePlane.
                            Height = uiPlane.cregion.hallHeight * PointLineManage.narrowConversion;
                            uiThing.Height = Height;
                        }
                    }
                    else if(uiThing.CrThing!=null)
                    {
                        uiThing.Height = uiThing.CrThing.height * PointLineManage.narrowConversion;
                    }

                    if (uiThing.elementType == UIThingElement.ElementType.Stage)
                    {
                        // A stage has a child named TStage. Its size comes from GetTStageSize in
                        // data units: z and x are passed as its size with unit scale, and y
                        // becomes its height.
                        UIThingElement uiTStage = currentTrans.Find("TStage").GetComponent<UIThingElement>();
                        RectTransform rectTStage = uiTStage.transform as RectTransform;
                        RectTransform rectTransform = currentTrans.GetComponent<RectTransform>();
                        Vector3 tStageSize = uiThing.CrThing.GetTStageSize() * PointLineManage.narrowConversion;
                        uiTStage.SetThingLengthAndScale(tStageSize.z, tStageSize.x, new Vector2(1, 1));
                        // Places the child below its parent. With a parent height of 100 and a
                        // child height of 40 the offset is -70, so with centred pivots the child's
                        // top edge meets the parent's bottom edge.
                        rectTStage.anchoredPosition = new Vector2(0, -(rectTransform.rect.height + rectTStage.rect.height) * 0.5f);
                        uiTStage.Height = tStageSize.y;
                    }
                }
                // Measurements are refreshed for every element branch, doors included.
                FindUIObject.uIMeasuring.ShowMeasuring(currentTrans as RectTransform);
                OnSendEvent();
            }
            else if(currentTrans.GetComponent<UIPlane>())
            {
                // For areas the two values are table spacings, and this branch raises no event.
                UIPlane uiPlane = currentTrans.GetComponent<UIPlane>();
                uiPlane.TableHSpace = m_length;
                uiPlane.TableVSpace = m_width;
            }
        }
    }

    /// <summary>
    /// Only an area stores the height: in display units on the plane, and converted to hallHeight
    /// in data units. For an element the value stays in m_height and only the event is raised,
    /// which is what happens when SetRectTransform sets a pillar's height.
    /// </summary>
    private void SetHeight()
    {
        if (currentTrans != null)
        {
            if (currentTrans.GetComponent<UIPlane>())
            {
                UIPlane uiPlane = currentTrans.GetComponent<UIPlane>();
               
                uiPlane.Height = m_height;
                uiPlane.cregion.hallHeight = uiPlane.Height * PointLineManage.enlargeConversion;    
                OnSendEvent();
            }
            else if (currentTrans.GetComponent<UIThingElement>())
            {
                OnSendEvent();
            }
        }
    }

    /// <summary>
    /// Only guest desks take a number. It goes into CrThing.number and into the child Text label,
    /// which is hidden for 0; for example, 12 shows "12" while 0 hides the label.
    /// </summary>
    private void SetTableID()
    {
        if (currentTrans != null)
        {
            UIThingElement uiThing = currentTrans.GetComponent<UIThingElement>();
            if (uiThing && uiThing.elementType == UIThingElement.ElementType.GuestDesk)
            {
                uiThing.CrThing.number = m_tableId;
                Text txt_Number = uiThing.transform.Find("Text").GetComponent<Text>();
                txt_Number.text = m_tableId.ToString();
                if (m_tableId == 0)
                {
                    txt_Number.gameObject.SetActive(false);
                }
                else
                {
                    txt_Number.gameObject.SetActive(true);
                }
                OnSendEvent();
            }
        }
    }

    /// <summary>
    /// Writes both style fields on every call, so setting either style property also re-applies the
    /// other from its backing field. Lines get both decoration styles, elements only the first, and
    /// areas a top decoration and a floor style.
    /// </summary>
    private void SetStyle()
    {
        if (currentTrans.GetComponent<UILine>())
        {
            UILine uILine = currentTrans.GetComponent<UILine>();
            uILine.Crline.decoStyle = m_styleType;
            uILine.Crline.decoStyle2 = m_styleType1;
            OnSendEvent();
        }
        else if (currentTrans.GetComponent<UIThingElement>())
        {
            UIThingElement thing = currentTrans.GetComponent<UIThingElement>();
            thing.CrThing.decoStyle = m_styleType;
            OnSendEvent();
        }
        else if (currentTrans.GetComponent<UIPlane>())
        {
            UIPlane plane = currentTrans.GetComponent<UIPlane>();
            plane.cregion.decoStyleTop = m_styleType;
            plane.cregion.floorStyle = m_styleType1;
            OnSendEvent();
        }
    }

    /// <summary>
    /// Doors and doorways keep their rotation, but the event is raised for every element type.
    /// </summary>
    private void SetAngle()
    {
        if (currentTrans != null)
        {
            UIThingElement uiThing = currentTrans.GetComponent<UIThingElement>();
            if (uiThing)
            {
                if (uiThing.elementType != UIThingElement.ElementType.DoorWay
                    && uiThing.elementType != UIThingElement.ElementType.DoubleDoor
                    && uiThing.elementType != UIThingElement.ElementType.SingDoor
                    && uiThing.elementType != UIThingElement.ElementType.MultiDoor)
                {
                    uiThing.Angle = m_angle;
                    uiThing.CrThing.rotateAngle = m_angle;
                    FindUIObject.uIMeasuring.ShowMeasuring(currentTrans as RectTransform);
                }
                OnSendEvent();
            }
        }
    }

    /// <summary>
    /// Only single doors take an X scale, and the data scale keeps its Y. The event fires for any
    /// element.
    /// </summary>
    private void SetXScale()
    {
        if (currentTrans != null)
        {
            UIThingElement uiThing = currentTrans.GetComponent<UIThingElement>();
            if (uiThing)
            {
                if (uiThing.elementType == UIThingElement.ElementType.SingDoor)
                {
                    uiThing.XScale = m_xScale;
                    uiThing.CrThing.scale = new Vector2(m_xScale, uiThing.CrThing.scale.y);
                }
                OnSendEvent();
            }
        }
    }

    /// <summary>
    /// Double, single and multi doors take a Y scale but doorways do not, and the data scale keeps
    /// its X.
    /// </summary>
    private void SetYScale()
    {
        if (currentTrans != null)
        {
            UIThingElement uiThing = currentTrans.GetComponent<UIThingElement>();
            if (uiThing)
            {
                if (uiThing.elementType == UIThingElement.ElementType.DoubleDoor
                    || uiThing.elementType == UIThingElement.ElementType.SingDoor
                    || uiThing.elementType == UIThingElement.ElementType.MultiDoor)
                {
                    uiThing.YScale = m_yScale;
                    uiThing.CrThing.scale = new Vector2(uiThing.CrThing.scale.x, m_yScale);
                }
                OnSendEvent();
            }
        }
    }

    /// <summary>
    /// For a multi door the count sets the length. Three doors give 3 * doorLength *
    /// narrowConversion in display units, which is stored in m_length and converted back with
    /// enlargeConversion for CrThing.size. Other elements ignore the count and raise no event.
    /// </summary>
    private void SetMultiDoorNum()
    {
        if (currentTrans != null)
        {
            UIThingElement uiThing = currentTrans.GetComponent<UIThingElement>();
            if (uiThing && uiThing.elementType == UIThingElement.ElementType.MultiDoor)
            {
                m_length = m_doorNum * (doorLength * PointLineManage.narrowConversion);
                uiThing.Length = m_length;
                uiThing.CrThing.size = m_length * PointLineManage.enlargeConversion;
                OnSendEvent();
            }
        }
    }

    /// <summary>
    /// Entry point for the panel rows: it routes each value type to its property so the matching
    /// Set* method runs. The value is unboxed with a direct cast, so it must be boxed as exactly
    /// the string, float or int its type expects; a boxed int for Length throws
    /// InvalidCastException. Types not listed are ignored.
    /// </summary>
    public void AssignmentValue(ShowValueType type, object value)
    {
        if (currentTrans == null) return;
        switch (type) {
            case ShowValueType.Name:
                Name = (string)value;
                break;
            case ShowValueType.Length:
                Length = (float)value;
                break;
            case ShowValueType.Width:
                Width = (float)value;
                break;
            case ShowValueType.Height:
                Height = (float)value;
                break;
            case ShowValueType.Angle:
                Angle = (float)value;
                break;
            case ShowValueType.XScale:
                XScale = (float)value;
                break;
            case ShowValueType.YScale:
                YScale = (float)value;
                break;
            case ShowValueType.DoorNum:
                DoorNum = (int)value;
                break;
            case ShowValueType.TableId:
                TableId = (int)value;
                break;
            case ShowValueType.Style1:
                StypeType = (string)value;
                break;
            case ShowValueType.Style2:
                StypeType1 = (string)value;
                break;
        }       
    }

    /// <summary>
    /// Loads the selection's values into the backing fields without going through the properties,
    /// so nothing is written back, then raises one event. Walls give styles and name, areas give
    /// name, height and styles, and elements give length plus fields that depend on their type.
    /// </summary>
    public void SetDataProperty()
    {
        if(currentTrans!=null)
        {
            if (currentTrans.GetComponent<UILine>())
            {
                UILine uiLine = currentTrans.GetComponent<UILine>();
                m_styleType = uiLine.Crline.decoStyle;
                m_styleType1 = uiLine.Crline.decoStyle2;
                m_name = uiLine.WallName;
                OnSendEvent();
            }
            else if (currentTrans.GetComponent<UIPlane>())
            {
                UIPlane uiPlane = currentTrans.GetComponent<UIPlane>();
                m_name = uiPlane.AreaName;
                m_height = uiPlane.Height;
                m_styleType = uiPlane.cregion.decoStyleTop;
                m_styleType1 = uiPlane.cregion.floorStyle;
                OnSendEvent();
            }
            else if (currentTrans.GetComponent<UIThingElement>())
            {
                UIThingElement uiThing = currentTrans.GetComponent<UIThingElement>();
                if (uiThing.elementType == UIThingElement.ElementType.DoorWay)
                {
                    m_length = uiThing.Length;
                    m_styleType = uiThing.CrThing.decoStyle;
                }
                else if (uiThing.elementType == UIThingElement.ElementType.DoubleDoor 
                    || uiThing.elementType == UIThingElement.ElementType.SingDoor 
                    || uiThing.elementType == UIThingElement.ElementType.MultiDoor)
                {
                    m_length = uiThing.Length;
                    m_xScale = uiThing.XScale;
                    m_yScale = uiThing.YScale;
                    if (uiThing.elementType == UIThingElement.ElementType.MultiDoor)
                    {
                        // The integer cast truncates: with doorLength 1500, a size of 4500 gives 3
                        // and a size of 4400 gives 2.
                        m_doorNum = (int)(uiThing.CrThing.size / doorLength);
                    }
                    m_styleType = uiThing.CrThing.decoStyle;
                }
                else
                {
                    // Other elements show length, width and angle. Of these, only guest desks also
                    // load the table number and only pillars load a style.
                    m_length = uiThing.Length;
                    m_width = uiThing.Width;
                    m_angle = uiThing.Angle;

                    if (uiThing.elementType == UIThingElement.ElementType.GuestDesk)
                    {
                        m_tableId = uiThing.CrThing.number;
                    }
                    else if (uiThing.elementType == UIThingElement.ElementType.Pillar)
                    {
                        m_styleType = uiThing.CrThing.decoStyle;
                    }
                }
                OnSendEvent();
            }
        }
    }

    public void OnSendEvent()
    {     
        onPropertyChange.Invoke(currentTrans);
    }

    /// <summary>
    /// Must run before any selection is shown, because ShowAttributPlane, SetShowNode and
    /// HideAtrribute use these nodes. Each lookup is by child path, so a renamed node makes Find
    /// return null and the following GetComponent throw. The hall table manager is initialised
    /// here, and the sky-divide section starts hidden.
    /// </summary>
    public void InitData()
    {
        rect = transform as RectTransform;
        propertyNode = transform.Find("BackGround/Property").GetComponent<RectTransform>();
        backNodeNode = propertyNode.Find("BackNode").GetComponent<RectTransform>();
        nameNode = backNodeNode.Find("NameNode").GetComponent<RectTransform>();
        lineNode = backNodeNode.Find("LineNode").GetComponent<RectTransform>();
        elementNode = backNodeNode.Find("ElementNode").GetComponent<RectTransform>();
        areaNode = backNodeNode.Find("AreaNode").GetComponent<RectTransform>();
        showText = nameNode.Find("Name").GetComponent<Text>();

        areaHallNode = areaNode.Find("HallNode").GetComponent<RectTransform>();
        tableGenerate = areaHallNode.GetComponent<TableGenerateManage>();
        tableGenerate.InitData();
        skyDivideNode = propertyNode.Find("SkyDivNode").GetComponent<RectTransform>();
        skyNameText = skyDivideNode.Find("NameNode/Name").GetComponent<Text>();
        skyDivideManage = skyDivideNode.Find("AreaNode").GetComponent<UISkyDivideManage>();
        skyDivideNode.gameObject.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Makes trans the current selection and rebuilds the panel for it. In Classic mode it does
    /// nothing while the point-line or copy-measuring brush is active. Otherwise it saves hall
    /// table data for the previous selection, picks the section by component, shows only the
    /// element rows that apply, then sizes the panel and loads values. In SkyDivide mode only areas
    /// get the sky-divide panel.
    /// </summary>
    public void ShowAttributPlane(Transform trans)
    {
        if (FindUIObject.drawLineType == DrawLineUtility.DrawLineType.Classic)
        {
            if (PointLineManage.brushType == PointLineManage.BrushType.PointLine
                || PointLineManage.brushType == PointLineManage.BrushType.CopyMeasuring)
                return;

            skyDivideNode.gameObject.SetActive(false);
            // Runs while currentTrans still refers to the previous selection, and saves only when
            // that selection was a hall area.
            if (currentTrans != null)
            {
                UIPlane uiPlane = currentTrans.GetComponent<UIPlane>();
                if (uiPlane && uiPlane.cregion.hallClass == (int)FenvoVan.HouseAreaClass.HALL)
                {
                    //保存桌子数据
                    OperationControll.SaveTableData(FindUIObject.isBestTable, !FindUIObject.isBestTable);
                }
            }
            currentTrans = trans;

            uISelectType = UISelectType.None;
            if (currentTrans != null)
            {
                if (currentTrans.GetComponent<UILine>())
                {
                    uISelectType = UISelectType.UILine;
                    // Section title for walls; areas get their own title and elements use their
                    // Name.
                    showText.text = "墙体";
                }
                else if (currentTrans.GetComponent<UIPlane>())
                {
                    uISelectType = UISelectType.UIArea;
                    showText.text = "区域";
                    UIPlane uIPlane = currentTrans.GetComponent<UIPlane>();
                    // Only hall areas show the table layout section, which is filled from this
                    // plane.
                    if (uIPlane.cregion.hallClass == (int)FenvoVan.HouseAreaClass.HALL)
                    {
                        areaHallNode.gameObject.SetActive(true);
                        tableGenerate.ShowHallTableManage(uIPlane);
                    }
                    else
                    {
                        areaHallNode.gameObject.SetActive(false);
                    }
                }
                else if (currentTrans.GetComponent<UIThingElement>())
                {
                    uISelectType = UISelectType.UIElement;
                    UIThingElement uiThing = currentTrans.GetComponent<UIThingElement>();
                    showText.text = uiThing.Name;
                    //属性行在面板激活后才初始化
                    backNodeNode.gameObject.SetActive(true);

                    // Every row is hidden first and re-enabled only if it applies, so rows from
                    // the previous element do not stay visible.
                    for (int i = 0; i < elementNode.childCount; i++)
                    {
                        Transform child = elementNode.GetChild(i);
                        child.gameObject.SetActive(false);
                        if (child.GetComponent<UI2DRange>())
                        {
                            UI2DRange uI2DRange = child.GetComponent<UI2DRange>();
                            // Doors and doorways show the length row with IsDisable(true), and
                            // show the door count row only for multi doors.
                            if (uiThing.elementType == UIThingElement.ElementType.DoorWay 
                                || uiThing.elementType == UIThingElement.ElementType.DoubleDoor
                                || uiThing.elementType == UIThingElement.ElementType.SingDoor
                                || uiThing.elementType == UIThingElement.ElementType.MultiDoor)
                            {                              
                                if (uI2DRange.type == ShowValueType.Length)
                                {
                                    child.gameObject.SetActive(true);
                                    uI2DRange.IsDisable(true);
                                } else if (uI2DRange.type == ShowValueType.DoorNum ){
                                    if (uiThing.elementType == UIThingElement.ElementType.MultiDoor )
                                    {
                                        child.gameObject.SetActive(true);
                                    }
                                }
                            }
                            else
                            {
                                // For other elements the length row is always shown, with
                                // IsDisable(true) only for TStage. Width and height rows are shown
                                // with IsDisable(true) for all but TrussLight, the table number
                                // row only for guest desks, and other range rows stay hidden.
                                if (uI2DRange.type == ShowValueType.Length)
                                {
                                    if(uiThing.elementType == UIThingElement.ElementType.TStage)
                                    {
                                        child.gameObject.SetActive(true);
                                        uI2DRange.IsDisable(true);
                                    }
                                    else
                                    {
                                        child.gameObject.SetActive(true);
                                        uI2DRange.IsDisable(false);
                                    }
                                }
                                else if (uI2DRange.type == ShowValueType.Width || uI2DRange.type == ShowValueType.Height)
                                {
                                    if (uiThing.elementType != UIThingElement.ElementType.TrussLight)
                                    {
                                        child.gameObject.SetActive(true);
                                        uI2DRange.IsDisable(true);
                                    }
                                }
                                else if (uI2DRange.type == ShowValueType.TableId) {
                                    if (uiThing.elementType == UIThingElement.ElementType.GuestDesk)
                                    {
                                        child.gameObject.SetActive(true);
                                    }
                                    else {
                                        child.gameObject.SetActive(false);
                                    }
                                }
                                else
                                {
                                    child.gameObject.SetActive(false);
                                }
                            }
                        }
                        else if (child.GetComponent<UI2DStyle>())
                        {
                            // Style rows apply to doors, doorways and pillars; rotate rows apply
                            // only to TrussLight.
                            if (uiThing.elementType == UIThingElement.ElementType.DoorWay
                                || uiThing.elementType == UIThingElement.ElementType.DoubleDoor
                                || uiThing.elementType == UIThingElement.ElementType.SingDoor
                                || uiThing.elementType == UIThingElement.ElementType.MultiDoor
                                || uiThing.elementType == UIThingElement.ElementType.Pillar)
                            {
                                child.gameObject.SetActive(true);
                            }
                        }
                        else if(child.GetComponent<UI2DRotate>())
                        {
                            if (uiThing.elementType == UIThingElement.ElementType.TrussLight)
                            {
                                child.gameObject.SetActive(true);
                            }
                        }
                        else if (uiThing.elementType == UIThingElement.ElementType.DoubleDoor
                            || uiThing.elementType == UIThingElement.ElementType.SingDoor
                            || uiThing.elementType == UIThingElement.ElementType.MultiDoor)
                        {
                            child.gameObject.SetActive(true);
                            if (uiThing.elementType == UIThingElement.ElementType.DoubleDoor 
                                || uiThing.elementType == UIThingElement.ElementType.MultiDoor)
                            {
                                child.Find("Node/left").gameObject.SetActive(false);
                            }
                            else
                            {
                                child.Find("Node/left").gameObject.SetActive(true);
                            }
                        }
                    }
                }

                // Sizing runs after row visibility is set, because it sums only the active rows.
                SetShowNode(uISelectType);
                SetDataProperty();
            }
        }
        else if (FindUIObject.drawLineType == DrawLineUtility.DrawLineType.SkyDivide)
        {
            // In SkyDivide mode the classic rows are hidden. Anything but an area leaves the type
            // as None, which hides the sky-divide section.
            if (SkyDivideManage.brushType == SkyDivideManage.BrushType.PointLine || SkyDivideManage.brushType == SkyDivideManage.BrushType.CopyMeasuring)
                return;

            backNodeNode.gameObject.SetActive(false);
            currentTrans = trans;

            uISelectType = UISelectType.None;
            if (currentTrans != null)
            {
                if (currentTrans.GetComponent<UIPlane>())
                {
                    skyDivideNode.gameObject.SetActive(true);
                    uISelectType = UISelectType.UIArea;
                    skyNameText.text = "区域";
                }              

                SetSkyLineNode(uISelectType);
                SetSkyLineProperty(uISelectType);
            }
        }
    }

    /// <summary>
    /// Shows and re-initialises the sky-divide section for an area, and hides it for None.
    /// </summary>
    private void SetSkyLineNode(UISelectType type)
    {
        if (currentTrans != null)
        {
            switch (type)
            {
                case UISelectType.None:
                    skyDivideNode.gameObject.SetActive(false);
                    break;
                case UISelectType.UIArea:
                    skyDivideNode.gameObject.SetActive(true);
                    skyDivideManage.InitData();
                    break;
            }
        }
    }

    /// <summary>
    /// Fills the sky-divide section from the selected plane.
    /// </summary>
    private void SetSkyLineProperty(UISelectType type)
    {
        if (currentTrans != null)
        {
            if(currentTrans.GetComponent<UIPlane>())
            {
                UIPlane uiPlane = currentTrans.GetComponent<UIPlane>();
                skyDivideManage.ShowPanle(uiPlane);
            }
        }
    }

    /// <summary>
    /// Shows one section and sets the property node's height to fit its visible rows. Each active
    /// row adds its height plus fixedHeight, and then the section's vertical offset is added: two
    /// active rows of 30 in a section at y -40 give 2 * (30 + 15) + 40 = 130. The outer panel then
    /// grows to that height plus the property node's own offset.
    /// </summary>
    private void SetShowNode(UISelectType type)
    {
        if (currentTrans != null)
        {
            switch (type)
            {
                case UISelectType.None:
                    backNodeNode.gameObject.SetActive(false);
                    break;
                case UISelectType.UILine:
                    backNodeNode.gameObject.SetActive(true);
                    lineNode.gameObject.SetActive(true);
                    float lineHeight = 0;
                    for (int i = 0; i < lineNode.childCount; i++)
                    {
                        RectTransform child = lineNode.GetChild(i).GetComponent<RectTransform>();
                        if (child.gameObject.activeSelf)
                        {
                            lineHeight += child.rect.height + fixedHeight;
                        }
                    }
                    lineHeight += Mathf.Abs(lineNode.anchoredPosition.y);
                    propertyNode.sizeDelta = new Vector2(propertyNode.sizeDelta.x, lineHeight);

                    elementNode.gameObject.SetActive(false);
                    areaNode.gameObject.SetActive(false);
                    break;
                case UISelectType.UIElement:
                    backNodeNode.gameObject.SetActive(true);
                    lineNode.gameObject.SetActive(false);
                    elementNode.gameObject.SetActive(true);
                    float elementHeight = 0;
                    for (int i = 0; i < elementNode.childCount; i++)
                    {
                        RectTransform child = elementNode.GetChild(i).GetComponent<RectTransform>();
                        if (child.gameObject.activeSelf)
                        {
                            elementHeight += child.rect.height + fixedHeight;
                        }
                    }
                    elementHeight += Mathf.Abs(elementNode.anchoredPosition.y);
                    propertyNode.sizeDelta = new Vector2(propertyNode.sizeDelta.x, elementHeight);
                   
                    areaNode.gameObject.SetActive(false);
                    break;
                case UISelectType.UIArea:
                    backNodeNode.gameObject.SetActive(true);
                    lineNode.gameObject.SetActive(false);
                    elementNode.gameObject.SetActive(false);
                    areaNode.gameObject.SetActive(true);
                    float areaHeight = 0;
                    for (int i = 0; i < areaNode.childCount; i++)
                    {
                        RectTransform child = areaNode.GetChild(i).GetComponent<RectTransform>();
                        if (child.gameObject.activeSelf)
                        {
                            areaHeight += child.rect.height + fixedHeight;
                        }
                    }
                    areaHeight += Mathf.Abs(areaNode.anchoredPosition.y);
                    propertyNode.sizeDelta = new Vector2(propertyNode.sizeDelta.x, areaHeight);
                    break;
            }
            // Runs after every case; for None the property node keeps its earlier height.
            float scaleY = Mathf.Abs(propertyNode.anchoredPosition.y) + propertyNode.rect.height;
            rect.sizeDelta = new Vector2(rect.sizeDelta.x, scaleY);
        }
    }

    /// <summary>
    /// Clears the selection. In Classic mode the property node shrinks to a fixed 80, the outer
    /// panel follows and the rows are hidden; in SkyDivide mode only the sky section is hidden.
    /// currentTrans is cleared in either mode, so later edits through AssignmentValue do nothing.
    /// </summary>
    public void HideAtrribute()
    {
        if (FindUIObject.drawLineType == DrawLineUtility.DrawLineType.Classic)
        {
            float propertyHeight = 80;
            propertyNode.sizeDelta = new Vector2(propertyNode.sizeDelta.x, propertyHeight);
            float scaleY = Mathf.Abs(propertyNode.anchoredPosition.y) + propertyNode.rect.height;
            rect.sizeDelta = new Vector2(rect.sizeDelta.x, scaleY);
            backNodeNode.gameObject.SetActive(false);
        }
        else if(FindUIObject.drawLineType == DrawLineUtility.DrawLineType.SkyDivide)
        {
            skyDivideNode.gameObject.SetActive(false);
        }
        currentTrans = null;
    }
}
