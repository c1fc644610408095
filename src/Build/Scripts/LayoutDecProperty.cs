using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

/// <summary>
/// 综合布局属性设置
/// </summary>
[AddComponentMenu("Effects/LayoutDecProperty")]
public class LayoutDecProperty : MonoBehaviour
{
    [Header("整体高度")]
    public float Height;

    [Header("整体宽度")]
    public float Width = 5;

    [Header("整体厚度")]
    public float Thick = 1;

    /// <summary>
    /// 上节点名称
    /// </summary>
    private string topNode = "Top";

    /// <summary>
    /// 中节点名称
    /// </summary>
    private string middleNode = "Middle";

    /// <summary>
    /// 下节点名称
    /// </summary>
    private string bottomNode = "Bottom";

    /// <summary>
    /// 初始旋转角度
    /// </summary>
    private Quaternion startRotate = Quaternion.identity;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    /// <summary>
    /// 计算摆放
    /// </summary>
    public void ComputePut()
    {
        startRotate = this.transform.rotation;
        this.transform.rotation = Quaternion.identity;

        //节点初始化
        if (this.transform.childCount == 3)
        {
            for (int i = 0; i < this.transform.childCount; i++)
            {
                Transform node = this.transform.GetChild(i);
                if (node.name == topNode)
                {
                    node.localPosition = new Vector3(0, Height, 0);
                }
                else if (node.name == middleNode)
                {
                    node.localPosition = new Vector3(0, 0, 0);
                }
                else if (node.name == bottomNode)
                {
                    node.localPosition = new Vector3(0, 0, 0);
                }
                node.localRotation = Quaternion.identity;
                node.localScale = Vector3.one;
            }
        }
        Transform node_middle = this.transform.Find(middleNode);
        if (node_middle)
        {
            for (int i = 0; i < node_middle.childCount; i++)
            {
                MiddleProperty middleProperty = node_middle.GetChild(i).GetComponent<MiddleProperty>();
                if (middleProperty)
                {
                    switch (middleProperty.direction)
                    {
                        case MiddleProperty.DirectionType.XAxis:
                            ComputXAxisSort(middleProperty, this);
                            break;
                        case MiddleProperty.DirectionType.YAxis:
                            ComputeSortPut(middleProperty, this);
                            break;
                    }
                }
            }
        }
        else
        {
            Debug.LogWarning("中层节点不存在");
        }
        this.transform.rotation = startRotate;
    }



    public void ComputXAxisSort(MiddleProperty property, LayoutDecProperty layoutDec, bool IsEditor = false)
    {
        ClearMiddleCloneObj(property.transform);
        MiddleProperty.LayoutStruct layoutStruct = property.layoutStruct;
        float remainHeight = layoutDec.Height - layoutStruct.top - property.transform.localPosition.x;
        switch (property.layoutType)
        {
            case MiddleProperty.LayoutType.Fixed:
                if (layoutStruct.FixedObj != null && layoutStruct.fillObj != null)
                {
                    for (int i = 0; i < property.transform.childCount; i++)
                    {
                        GameObject child = property.transform.GetChild(i).gameObject;
                        if (layoutStruct.FixedObj == child || layoutStruct.fillObj == child)
                        {
                            child.SetActive(true);
                        }
                        else
                        {
                            child.SetActive(false);
                        }
                    }
                    float fixSize = layoutStruct.fixedSize;
                    float fixSpace = layoutStruct.fixedSpace;
                    int fixNum = (int)(remainHeight / (fixSize + fixSpace));
                    float remainSize = remainHeight - fixNum * (fixSize + fixSpace);
                    float containHeight = 0f;
                    for (int i = 0; i < fixNum; i++)
                    {
                        if (i == 0)
                        {
                            layoutStruct.FixedObj.transform.localPosition = new Vector3(containHeight, 0, 0);
                            containHeight += fixSize + fixSpace;
                        }
                        else
                        {
                            GameObject Fix = MonoBehaviour.Instantiate(layoutStruct.FixedObj, property.transform);
                            Fix.transform.localPosition = new Vector3(containHeight, 0, 0);
                            containHeight += fixSize + fixSpace;
                        }
                    }
                    if (remainSize > 0)
                    {
                        Vector3 orgScale = layoutStruct.fillObj.transform.localScale;
                        layoutStruct.fillObj.transform.localScale = new Vector3(remainSize, 1, 1);
                        //计算材质球上的贴图TSET调节
                        SetMaterialTexture(layoutStruct.fillObj.transform, orgScale, new Vector3(remainSize, 1, 1), IsEditor);
                        layoutStruct.fillObj.transform.localPosition = new Vector3(containHeight, 0, 0);
                    }
                    else
                    {
                        layoutStruct.fillObj.SetActive(false);
                    }
                    if (fixNum == 0)
                    {
                        layoutStruct.FixedObj.SetActive(false);
                    }
                }
                else
                {
                    Debug.LogError("请检测【" + property.transform.name + "】对象FixedObj、ChangeObj、fillObj不存在");
                }
                break;
            case MiddleProperty.LayoutType.Change:
                if (layoutStruct.ChangeObj != null && layoutStruct.fillObj != null)
                {
                    for (int i = 0; i < property.transform.childCount; i++)
                    {
                        GameObject child = property.transform.GetChild(i).gameObject;
                        if (layoutStruct.ChangeObj == child || layoutStruct.fillObj == child)
                        {
                            child.SetActive(true);
                        }
                        else
                        {
                            child.SetActive(false);
                        }
                    }
                    float changeSize = layoutStruct.changSize;
                    float changeSpace = layoutStruct.changSpace;
                    int changeNum = (int)(remainHeight / (changeSize + changeSpace));
                    float remainSize = remainHeight - changeNum * (changeSize + changeSpace);
                    float containHeight = 0f;
                    for (int i = 0; i < changeNum; i++)
                    {
                        if (i == 0)
                        {
                            layoutStruct.ChangeObj.transform.localPosition = new Vector3(containHeight, 0, 0);
                            containHeight += changeSize + changeSpace;
                        }
                        else
                        {
                            GameObject Change = MonoBehaviour.Instantiate(layoutStruct.ChangeObj, property.transform);
                            Change.transform.localPosition = new Vector3(containHeight, 0, 0);
                            containHeight += changeSize + changeSpace;
                        }
                    }
                    if (changeNum == 0)
                    {
                        layoutStruct.ChangeObj.SetActive(false);
                    }

                    float changeNum_live = remainSize / layoutStruct.changSize;
                    float changeSize_live = changeNum_live * layoutStruct.changSize;

                    if (changeSize_live >= layoutStruct.min)
                    {
                        if (layoutStruct.isLimiteMax)
                        {
                            if (changeSize_live <= layoutStruct.max)
                            {
                                if (changeNum_live > 0)
                                {
                                    GameObject changeTemp = MonoBehaviour.Instantiate(layoutStruct.ChangeObj, property.transform);
                                    changeTemp.SetActive(true);
                                    Vector3 orgScale = changeTemp.transform.localScale;
                                    changeTemp.transform.localScale = new Vector3(changeNum_live, 1, 1);
                                    //计算材质球上的贴图TSET调节
                                    SetMaterialTexture(changeTemp.transform, orgScale, new Vector3(changeNum_live, 1, 1), IsEditor);
                                    changeTemp.transform.localPosition = new Vector3(containHeight, 0, 0);
                                }
                                layoutStruct.fillObj.SetActive(false);
                            }
                            else
                            {
                                if (remainSize > 0)
                                {
                                    Vector3 orgScale = layoutStruct.fillObj.transform.localScale;
                                    layoutStruct.fillObj.transform.localScale = new Vector3(remainSize, 1, 1);
                                    //计算材质球上的贴图TSET调节
                                    SetMaterialTexture(layoutStruct.fillObj.transform, orgScale, new Vector3(remainSize, 1, 1), IsEditor);
                                    layoutStruct.fillObj.transform.localPosition = new Vector3(containHeight, 0, 0);
                                }
                                else
                                {
                                    layoutStruct.fillObj.SetActive(false);
                                }
                            }
                        }
                        else
                        {
                            if (changeNum_live > 0)
                            {
                                GameObject changeTemp = MonoBehaviour.Instantiate(layoutStruct.ChangeObj, property.transform);
                                changeTemp.SetActive(true);
                                Vector3 orgScale = changeTemp.transform.localScale;
                                changeTemp.transform.localScale = new Vector3(changeNum_live, 1, 1);
                                //计算材质球上的贴图TSET调节
                                SetMaterialTexture(changeTemp.transform, orgScale, new Vector3(changeNum_live, 1, 1), IsEditor);
                                changeTemp.transform.localPosition = new Vector3(containHeight, 0, 0);
                            }
                            layoutStruct.fillObj.SetActive(false);
                        }
                    }
                    else
                    {
                        if (remainSize > 0)
                        {
                            Vector3 orgScale = layoutStruct.fillObj.transform.localScale;
                            layoutStruct.fillObj.transform.localScale = new Vector3(remainSize, 1, 1);
                            //计算材质球上的贴图TSET调节
                            SetMaterialTexture(layoutStruct.fillObj.transform, orgScale, new Vector3(remainSize, 1, 1), IsEditor);
                            layoutStruct.fillObj.transform.localPosition = new Vector3(containHeight, 0, 0);
                        }
                        else
                        {
                            layoutStruct.fillObj.SetActive(false);
                        }
                    }
                }
                else
                {
                    Debug.LogError("请检测【" + property.transform.name + "】对象FixedObj、ChangeObj、fillObj不存在");
                }
                break;
            case MiddleProperty.LayoutType.OnlyChange:
                if (layoutStruct.ChangeObj != null && layoutStruct.fillObj != null)
                {
                    for (int i = 0; i < property.transform.childCount; i++)
                    {
                        GameObject child = property.transform.GetChild(i).gameObject;
                        if (layoutStruct.ChangeObj == child || layoutStruct.fillObj == child)
                        {
                            child.SetActive(true);
                        }
                        else
                        {
                            child.SetActive(false);
                        }
                    }
                    float changeNum = remainHeight / layoutStruct.changSize;
                    float changeSize = changeNum * layoutStruct.changSize;
                    if (!layoutStruct.isLimiteMax)
                    {
                        if (changeSize < layoutStruct.min)
                        {
                            float changeNum_min = layoutStruct.min / layoutStruct.changSize;

                            if (changeNum_min > 0)
                            {
                                Vector3 orgScale = layoutStruct.ChangeObj.transform.localScale;
                                layoutStruct.ChangeObj.transform.localScale = new Vector3(changeNum_min, 1, 1);
                                //计算材质球上的贴图TSET调节
                                SetMaterialTexture(layoutStruct.ChangeObj.transform, orgScale, new Vector3(changeNum_min, 1, 1), IsEditor);
                            }
                            else
                            {
                                layoutStruct.ChangeObj.SetActive(false);
                            }
                        }
                        else
                        {
                            if (changeNum > 0)
                            {
                                Vector3 orgScale = layoutStruct.ChangeObj.transform.localScale;
                                layoutStruct.ChangeObj.transform.localScale = new Vector3(changeNum, 1, 1);
                                //计算材质球上的贴图TSET调节
                                SetMaterialTexture(layoutStruct.ChangeObj.transform, orgScale, new Vector3(changeNum, 1, 1), IsEditor);
                            }
                            else
                            {
                                layoutStruct.ChangeObj.SetActive(false);
                            }
                        }
                        layoutStruct.fillObj.SetActive(false);
                    }
                    else
                    {
                        if (changeSize < layoutStruct.min)
                        {
                            layoutStruct.ChangeObj.SetActive(false);
                            if (changeNum > 0)
                            {
                                Vector3 orgScale = layoutStruct.fillObj.transform.localScale;
                                layoutStruct.fillObj.transform.localScale = new Vector3(remainHeight, 1, 1);
                                //计算材质球上的贴图TSET调节
                                SetMaterialTexture(layoutStruct.fillObj.transform, orgScale, new Vector3(remainHeight, 1, 1), IsEditor);
                                layoutStruct.fillObj.transform.localPosition = new Vector3(0, 0, 0);
                            }
                            else
                            {
                                layoutStruct.fillObj.SetActive(false);
                            }
                        }
                        else if (changeSize > layoutStruct.max)
                        {
                            float changeNum_max = layoutStruct.max / layoutStruct.changSize;
                            if (changeNum_max > 0)
                            {
                                Vector3 orgScale = layoutStruct.ChangeObj.transform.localScale;
                                layoutStruct.ChangeObj.transform.localScale = new Vector3(changeNum_max, 1, 1);
                                //计算材质球上的贴图TSET调节
                                SetMaterialTexture(layoutStruct.ChangeObj.transform, orgScale, new Vector3(changeNum_max, 1, 1), IsEditor);
                            }
                            else
                            {
                                layoutStruct.ChangeObj.SetActive(false);
                            }

                            float fillNum = remainHeight - layoutStruct.max;
                            if (fillNum > 0)
                            {
                                Vector3 orgScale = layoutStruct.fillObj.transform.localScale;
                                layoutStruct.fillObj.transform.localScale = new Vector3(fillNum, 1, 1);
                                //计算材质球上的贴图TSET调节
                                SetMaterialTexture(layoutStruct.fillObj.transform, orgScale, new Vector3(fillNum, 1, 1), IsEditor);
                                layoutStruct.fillObj.transform.localPosition = new Vector3(layoutStruct.max, 0, 0);
                            }
                            else
                            {
                                layoutStruct.fillObj.SetActive(false);
                            }
                        }
                        else
                        {
                            if (changeNum > 0)
                            {
                                Vector3 orgScale = layoutStruct.ChangeObj.transform.localScale;
                                layoutStruct.ChangeObj.transform.localScale = new Vector3(changeNum, 1, 1);
                                //计算材质球上的贴图TSET调节
                                SetMaterialTexture(layoutStruct.ChangeObj.transform, orgScale, new Vector3(changeNum, 1, 1), IsEditor);
                            }
                            else
                            {
                                layoutStruct.ChangeObj.SetActive(false);
                            }
                            layoutStruct.fillObj.SetActive(false);
                        }
                    }
                    layoutStruct.ChangeObj.transform.localPosition = new Vector3(0, 0, 0);
                }
                else
                {
                    Debug.LogError("请检测【" + property.transform.name + "】对象FixedObj、ChangeObj、fillObj不存在");
                }
                break;
            case MiddleProperty.LayoutType.Across:
                if (layoutStruct.FixedObj != null && layoutStruct.ChangeObj != null && layoutStruct.fillObj != null)
                {
                    for (int i = 0; i < property.transform.childCount; i++)
                    {
                        GameObject child = property.transform.GetChild(i).gameObject;
                        if (layoutStruct.ChangeObj == child || layoutStruct.fillObj == child 
                            || layoutStruct.FixedObj == child )
                        {
                            child.SetActive(true);
                        }
                        else
                        {
                            child.SetActive(false);
                        }
                    }
                    float fixSize = layoutStruct.fixedSize;
                    float changeSize = layoutStruct.changSize;
                    float changeSpace = layoutStruct.changSpace;
                    int link_num = (int)(remainHeight / (fixSize + changeSize + changeSpace));

                    float remainSize = remainHeight - link_num * (fixSize + changeSize + changeSpace);
                    float containHeight = 0f;
                    //固定件优先
                    if (layoutStruct.isFixedFirst)
                    {
                        for (int i = 0; i < link_num; i++)
                        {
                            if (i == 0)
                            {
                                layoutStruct.FixedObj.transform.localPosition = new Vector3(containHeight, 0, 0);
                                layoutStruct.ChangeObj.transform.localPosition = new Vector3(containHeight + layoutStruct.fixedSize, 0, 0);
                                containHeight += fixSize + changeSize + changeSpace;
                            }
                            else
                            {
                                GameObject Fix = MonoBehaviour.Instantiate(layoutStruct.FixedObj, property.transform);
                                GameObject Change = MonoBehaviour.Instantiate(layoutStruct.ChangeObj, property.transform);
                                Fix.transform.localPosition = new Vector3(containHeight, 0, 0);
                                Change.transform.localPosition = new Vector3(containHeight + layoutStruct.fixedSize, 0, 0);
                                containHeight += fixSize + changeSize + changeSpace;
                            }
                        }
                        //link对象最后一个单位换不满一个
                        if (link_num == 0)
                        {
                            if (remainSize > fixSize)
                            {
                                //剩余要大于最小值
                                if (remainSize > fixSize + layoutStruct.min)
                                {
                                    layoutStruct.FixedObj.SetActive(true);
                                    layoutStruct.ChangeObj.SetActive(true);
                                    layoutStruct.FixedObj.transform.localPosition = new Vector3(containHeight, 0, 0);
                                    containHeight = containHeight + fixSize;
                                    float changeNum_live = (remainSize - fixSize) / layoutStruct.changSize;
                                    if (changeNum_live > 0)
                                    {
                                        Vector3 orgScale = layoutStruct.ChangeObj.transform.localScale;
                                        layoutStruct.ChangeObj.transform.localScale = new Vector3(changeNum_live, 1, 1);
                                        //计算材质球上的贴图TSET调节
                                        SetMaterialTexture(layoutStruct.ChangeObj.transform, orgScale, new Vector3(changeNum_live, 1, 1), IsEditor);
                                        layoutStruct.ChangeObj.transform.localPosition = new Vector3(containHeight, 0, 0);
                                    }
                                    else
                                    {
                                        layoutStruct.ChangeObj.SetActive(false);
                                    }
                                    layoutStruct.fillObj.SetActive(false);
                                }
                                else
                                {
                                    layoutStruct.FixedObj.SetActive(true);
                                    layoutStruct.ChangeObj.SetActive(false);
                                    layoutStruct.FixedObj.transform.localPosition = new Vector3(containHeight, 0, 0);
                                    containHeight = containHeight + fixSize;
                                    if (remainSize - fixSize > 0)
                                    {
                                        Vector3 orgScale = layoutStruct.fillObj.transform.localScale;
                                        layoutStruct.fillObj.transform.localScale = new Vector3(remainSize - fixSize, 1, 1);
                                        //计算材质球上的贴图TSET调节
                                        SetMaterialTexture(layoutStruct.fillObj.transform, orgScale, new Vector3(remainSize - fixSize, 1, 1), IsEditor);
                                        layoutStruct.fillObj.transform.localPosition = new Vector3(containHeight, 0, 0);
                                    }
                                    else
                                    {
                                        layoutStruct.fillObj.SetActive(false);
                                    }
                                }
                            }
                            else
                            {
                                layoutStruct.FixedObj.SetActive(false);
                                layoutStruct.ChangeObj.SetActive(false);
                                if (remainSize > 0)
                                {
                                    Vector3 orgScale = layoutStruct.fillObj.transform.localScale;
                                    layoutStruct.fillObj.transform.localScale = new Vector3(remainSize, 1, 1);
                                    //计算材质球上的贴图TSET调节
                                    SetMaterialTexture(layoutStruct.fillObj.transform, orgScale, new Vector3(remainSize, 1, 1), IsEditor);
                                    layoutStruct.fillObj.transform.localPosition = new Vector3(containHeight, 0, 0);
                                }
                                else
                                {
                                    layoutStruct.fillObj.SetActive(false);
                                }
                            }
                        }
                        else
                        {
                            if (remainSize > 0)
                            {
                                Vector3 orgScale = layoutStruct.fillObj.transform.localScale;
                                layoutStruct.fillObj.transform.localScale = new Vector3(remainSize, 1, 1);
                                //计算材质球上的贴图TSET调节
                                SetMaterialTexture(layoutStruct.fillObj.transform, orgScale, new Vector3(remainSize, 1, 1), IsEditor);
                                layoutStruct.fillObj.transform.localPosition = new Vector3(containHeight, 0, 0);
                            }
                            else
                            {
                                layoutStruct.fillObj.SetActive(false);
                            }
                        }
                    }
                    //变动件优先
                    else if (layoutStruct.isChangeFirst)
                    {
                        for (int i = 0; i < link_num; i++)
                        {
                            if (i == 0)
                            {
                                layoutStruct.ChangeObj.transform.localPosition = new Vector3(containHeight, 0, 0);
                                layoutStruct.FixedObj.transform.localPosition = new Vector3(containHeight + layoutStruct.changSize, 0, 0);
                                containHeight += fixSize + changeSize + changeSpace;
                            }
                            else
                            {
                                GameObject Change = MonoBehaviour.Instantiate(layoutStruct.ChangeObj, property.transform);
                                GameObject Fix = MonoBehaviour.Instantiate(layoutStruct.FixedObj, property.transform);
                                Change.transform.localPosition = new Vector3(containHeight, 0, 0);
                                Fix.transform.localPosition = new Vector3(containHeight + layoutStruct.changSize, 0, 0);
                                containHeight += fixSize + changeSize + changeSpace;
                            }
                        }
                        //link对象最后一个单位换不满一个
                        if (link_num == 0)
                        {
                            if (remainSize < layoutStruct.min)
                            {
                                layoutStruct.FixedObj.SetActive(false);
                                layoutStruct.ChangeObj.SetActive(false);
                                if (remainSize > 0)
                                {
                                    Vector3 orgScale = layoutStruct.fillObj.transform.localScale;
                                    layoutStruct.fillObj.transform.localScale = new Vector3(remainSize, 1, 1);
                                    //计算材质球上的贴图TSET调节
                                    SetMaterialTexture(layoutStruct.fillObj.transform, orgScale, new Vector3(remainSize, 1, 1), IsEditor);
                                    layoutStruct.fillObj.transform.localPosition = new Vector3(containHeight, 0, 0);
                                }
                                else
                                {
                                    layoutStruct.fillObj.SetActive(false);
                                }
                            }
                            else if (remainSize < layoutStruct.min + layoutStruct.fixedSize)
                            {
                                if (remainSize > layoutStruct.max)
                                {
                                    layoutStruct.FixedObj.SetActive(false);
                                    layoutStruct.ChangeObj.SetActive(true);
                                    float changeNum_last = layoutStruct.max / layoutStruct.changSize;
                                    if (changeNum_last > 0)
                                    {
                                        Vector3 orgScale = layoutStruct.ChangeObj.transform.localScale;
                                        layoutStruct.ChangeObj.transform.localScale = new Vector3(changeNum_last, 1, 1);
                                        //计算材质球上的贴图TSET调节
                                        SetMaterialTexture(layoutStruct.ChangeObj.transform, orgScale, new Vector3(changeNum_last, 1, 1), IsEditor);
                                        layoutStruct.ChangeObj.transform.localPosition = new Vector3(containHeight, 0, 0);
                                        containHeight += layoutStruct.max;
                                    }
                                    else
                                    {
                                        layoutStruct.ChangeObj.SetActive(false);
                                    }
                                    if (remainSize - containHeight > 0)
                                    {
                                        Vector3 orgScale = layoutStruct.fillObj.transform.localScale;
                                        layoutStruct.fillObj.transform.localScale = new Vector3(remainSize - containHeight, 1, 1);
                                        //计算材质球上的贴图TSET调节
                                        SetMaterialTexture(layoutStruct.fillObj.transform, orgScale, new Vector3(remainSize - containHeight, 1, 1), IsEditor);
                                        layoutStruct.fillObj.transform.localPosition = new Vector3(containHeight, 0, 0);
                                    }
                                    else
                                    {
                                        layoutStruct.fillObj.SetActive(false);
                                    }
                                }
                                else
                                {
                                    layoutStruct.FixedObj.SetActive(false);
                                    layoutStruct.ChangeObj.SetActive(true);
                                    float changeNum_last = remainSize / layoutStruct.changSize;
                                    if (changeNum_last > 0)
                                    {
                                        Vector3 orgScale = layoutStruct.ChangeObj.transform.localScale;
                                        layoutStruct.ChangeObj.transform.localScale = new Vector3(changeNum_last, 1, 1);
                                        //计算材质球上的贴图TSET调节
                                        SetMaterialTexture(layoutStruct.ChangeObj.transform, orgScale, new Vector3(changeNum_last, 1, 1), IsEditor);
                                        layoutStruct.ChangeObj.transform.localPosition = new Vector3(containHeight, 0, 0);
                                    }
                                    else
                                    {
                                        layoutStruct.ChangeObj.SetActive(false);
                                    }
                                    layoutStruct.fillObj.SetActive(false);
                                }
                            }
                            else
                            {
                                layoutStruct.FixedObj.SetActive(true);
                                layoutStruct.ChangeObj.SetActive(true);
                                float changeNum_last_num = remainSize - layoutStruct.fixedSize;
                                float changeNum_last = changeNum_last_num / layoutStruct.changSize;
                                if (changeNum_last > 0)
                                {
                                    Vector3 orgScale = layoutStruct.ChangeObj.transform.localScale;
                                    layoutStruct.ChangeObj.transform.localScale = new Vector3(changeNum_last, 1, 1);
                                    //计算材质球上的贴图TSET调节
                                    SetMaterialTexture(layoutStruct.ChangeObj.transform, orgScale, new Vector3(changeNum_last, 1, 1), IsEditor);
                                    layoutStruct.ChangeObj.transform.localPosition = new Vector3(containHeight, 0, 0);
                                    containHeight += changeNum_last_num;
                                }
                                else
                                {
                                    layoutStruct.ChangeObj.SetActive(false);
                                }
                                layoutStruct.FixedObj.transform.localPosition = new Vector3(containHeight, 0, 0);
                                layoutStruct.fillObj.SetActive(false);
                            }
                        }
                        else
                        {
                            float changeNum_live = remainSize / layoutStruct.changSize;
                            float changeSize_live = changeNum_live * layoutStruct.changSize;
                            if (changeSize_live >= layoutStruct.min)
                            {
                                if (layoutStruct.isLimiteMax)
                                {
                                    if (changeSize_live <= layoutStruct.max)
                                    {
                                        if (changeNum_live > 0)
                                        {
                                            GameObject changeTemp = MonoBehaviour.Instantiate(layoutStruct.ChangeObj, property.transform);
                                            Vector3 orgScale = changeTemp.transform.localScale;
                                            changeTemp.transform.localScale = new Vector3(changeNum_live, 1, 1);
                                            //计算材质球上的贴图TSET调节
                                            SetMaterialTexture(changeTemp.transform, orgScale, new Vector3(changeNum_live, 1, 1), IsEditor);
                                            changeTemp.transform.localPosition = new Vector3(containHeight, 0, 0);
                                        }
                                        layoutStruct.fillObj.SetActive(false);
                                    }
                                    else
                                    {
                                        if (remainSize > 0)
                                        {
                                            Vector3 orgScale = layoutStruct.fillObj.transform.localScale;
                                            layoutStruct.fillObj.transform.localScale = new Vector3(remainSize, 1, 1);
                                            //计算材质球上的贴图TSET调节
                                            SetMaterialTexture(layoutStruct.fillObj.transform, orgScale, new Vector3(remainSize, 1, 1), IsEditor);
                                            layoutStruct.fillObj.transform.localPosition = new Vector3(containHeight, 0, 0);
                                        }
                                        else
                                        {
                                            layoutStruct.fillObj.SetActive(false);
                                        }
                                    }
                                }
                                else
                                {
                                    if (changeNum_live > 0)
                                    {
                                        GameObject changeTemp = MonoBehaviour.Instantiate(layoutStruct.ChangeObj, property.transform);
                                        Vector3 orgScale = changeTemp.transform.localScale;
                                        changeTemp.transform.localScale = new Vector3(changeNum_live, 1, 1);
                                        //计算材质球上的贴图TSET调节
                                        SetMaterialTexture(changeTemp.transform, orgScale, new Vector3(changeNum_live, 1, 1), IsEditor);
                                        changeTemp.transform.localPosition = new Vector3(containHeight, 0, 0);
                                    }
									
									layoutStruct.fillObj.SetActive(false);
								}

							}
                            else
                            {
                                if (remainSize > 0)
                                {
                                    Vector3 orgScale = layoutStruct.fillObj.transform.localScale;
                                    layoutStruct.fillObj.transform.localScale = new Vector3(remainSize, 1, 1);
                                    //计算材质球上的贴图TSET调节
                                    SetMaterialTexture(layoutStruct.fillObj.transform, orgScale, new Vector3(remainSize, 1, 1), IsEditor);
                                    layoutStruct.fillObj.transform.localPosition = new Vector3(containHeight, 0, 0);
                                }
                                else
                                {
                                    layoutStruct.fillObj.SetActive(false);
                                }
                            }
                        }
                    }
                }
                else
                {
                    Debug.LogError("请检测【" + property.transform.name + "】对象FixedObj、ChangeObj、fillObj不存在");
                }
                break;
            case MiddleProperty.LayoutType.Fill:
                if (layoutStruct.fillObj != null)
                {
                    for (int i = 0; i < property.transform.childCount; i++)
                    {
                        GameObject child = property.transform.GetChild(i).gameObject;
                        if (layoutStruct.fillObj == child)
                        {
                            child.SetActive(true);
                        }
                        else
                        {
                            child.SetActive(false);
                        }
                    }
                    float containHeight = 0f;
                    if (remainHeight > 0)
                    {
                        Vector3 orgScale = layoutStruct.fillObj.transform.localScale;
                        layoutStruct.fillObj.transform.localScale = new Vector3(remainHeight, 1, 1);
                        //计算材质球上的贴图TSET调节
                        SetMaterialTexture(layoutStruct.fillObj.transform, orgScale, new Vector3(remainHeight, 1, 1), IsEditor);
                        layoutStruct.fillObj.transform.localPosition = new Vector3(containHeight, 0, 0);
                    }
                    else
                    {
                        layoutStruct.fillObj.SetActive(false);
                    }
                }
                else
                {
                    Debug.LogError("请检测【" + property.transform.name + "】对象fillObj不存在");
                }
                break;
            case MiddleProperty.LayoutType.TwoEdgeFill:
                if (layoutStruct.FixedObj != null && layoutStruct.fillObj != null)
                {
                    for (int i = 0; i < property.transform.childCount; i++)
                    {
                        GameObject child = property.transform.GetChild(i).gameObject;
                        if (layoutStruct.FixedObj == child || layoutStruct.fillObj == child)
                        {
                            child.SetActive(true);
                        }
                        else
                        {
                            child.SetActive(false);
                        }
                    }
                    float fixSize = layoutStruct.fixedSize;
                    float fixSpace = layoutStruct.fixedSpace;
                    int fixNum = (int)(remainHeight / (fixSize + fixSpace));
                    float perfillNum = remainHeight - fixNum * (fixSize + fixSpace);
                    perfillNum = perfillNum * 0.5f;
                    float containHeight = 0f;
                    if (perfillNum > 0)
                    {
                        Vector3 orgScale = layoutStruct.fillObj.transform.localScale;
                        layoutStruct.fillObj.transform.localScale = new Vector3(perfillNum, 1, 1);
                        //计算材质球上的贴图TSET调节
                        SetMaterialTexture(layoutStruct.fillObj.transform, orgScale, new Vector3(perfillNum, 1, 1), IsEditor);
                        layoutStruct.fillObj.transform.localPosition = new Vector3(containHeight, 0, 0);
                        containHeight = containHeight + perfillNum;
                    }
                    else
                    {
                        layoutStruct.fillObj.SetActive(false);
                    }

                    for (int i = 0; i < fixNum; i++)
                    {
                        if (i == 0)
                        {
                            layoutStruct.FixedObj.transform.localPosition = new Vector3(containHeight, 0, 0);
                            containHeight = containHeight + fixSize + fixSpace;
                        }
                        else
                        {
                            GameObject Fix = MonoBehaviour.Instantiate(layoutStruct.FixedObj, property.transform);
                            Fix.transform.localPosition = new Vector3(containHeight, 0, 0);
                            containHeight = containHeight + fixSize + fixSpace;
                        }
                    }
                    if (perfillNum > 0)
                    {
                        GameObject fillTemp = MonoBehaviour.Instantiate(layoutStruct.fillObj, property.transform);
                        Vector3 orgScale = layoutStruct.fillObj.transform.localScale;
                        fillTemp.transform.localScale = new Vector3(perfillNum, 1, 1);
                        //计算材质球上的贴图TSET调节
                        SetMaterialTexture(layoutStruct.fillObj.transform, orgScale, new Vector3(perfillNum, 1, 1), IsEditor);
                        fillTemp.transform.localPosition = new Vector3(containHeight, 0, 0);
                    }
                    if (fixNum == 0)
                    {
                        layoutStruct.FixedObj.SetActive(false);
                    }
                }
                else
                {
                    Debug.LogError("请检测【" + property.transform.name + "】对象FixedObj、ChangeObj、fillObj不存在");
                }
                break;
        }
    }



    public void ComputeSortPut(MiddleProperty property, LayoutDecProperty layoutDec, bool IsEditor = false)
    {
        ClearMiddleCloneObj(property.transform);
        MiddleProperty.LayoutStruct layoutStruct = property.layoutStruct;
        float remainHeight = layoutDec.Height - layoutStruct.top - property.transform.localPosition.y;
        switch (property.layoutType)
        {
            case MiddleProperty.LayoutType.Fixed:
                if (layoutStruct.FixedObj != null && layoutStruct.fillObj != null)
                {
                    for (int i = 0; i < property.transform.childCount; i++)
                    {
                        GameObject child = property.transform.GetChild(i).gameObject;
                        if (layoutStruct.FixedObj == child || layoutStruct.fillObj == child)
                        {
                            child.SetActive(true);
                        }
                        else
                        {
                            child.SetActive(false);
                        }
                    }
                    float fixSize = layoutStruct.fixedSize;
                    float fixSpace = layoutStruct.fixedSpace;
                    int fixNum = (int)(remainHeight / (fixSize + fixSpace));
                    float remainSize = remainHeight - fixNum * (fixSize + fixSpace);
                    float containHeight = 0f;
                    for (int i = 0; i < fixNum; i++)
                    {
                        if (i == 0)
                        {
                            layoutStruct.FixedObj.transform.localPosition = new Vector3(0, containHeight, 0);
                            containHeight += fixSize + fixSpace;
                        }
                        else
                        {
                            GameObject Fix = MonoBehaviour.Instantiate(layoutStruct.FixedObj, property.transform);
                            Fix.transform.localPosition = new Vector3(0, containHeight, 0);
                            containHeight += fixSize + fixSpace;
                        }
                    }
                    if (remainSize > 0)
                    {
                        Vector3 orgScale = layoutStruct.fillObj.transform.localScale;
                        layoutStruct.fillObj.transform.localScale = new Vector3(1, remainSize, 1);
                        //计算材质球上的贴图TSET调节
                        SetMaterialTexture(layoutStruct.fillObj.transform, orgScale, new Vector3(1, remainSize, 1), IsEditor);
                        layoutStruct.fillObj.transform.localPosition = new Vector3(0, containHeight, 0);
                    }
                    else
                    {
                        layoutStruct.fillObj.SetActive(false);
                    }
                    if (fixNum == 0)
                    {
                        layoutStruct.FixedObj.SetActive(false);
                    }
                }
                else
                {
                    Debug.LogError("请检测【" + property.transform.name + "】对象FixedObj、ChangeObj、fillObj不存在");
                }
                break;
            case MiddleProperty.LayoutType.Change:
                if (layoutStruct.ChangeObj != null && layoutStruct.fillObj != null)
                {
                    for (int i = 0; i < property.transform.childCount; i++)
                    {
                        GameObject child = property.transform.GetChild(i).gameObject;
                        if (layoutStruct.ChangeObj == child || layoutStruct.fillObj == child)
                        {
                            child.SetActive(true);
                        }
                        else
                        {
                            child.SetActive(false);
                        }
                    }
                    float changeSize = layoutStruct.changSize;
                    float changeSpace = layoutStruct.changSpace;
                    int changeNum = (int)(remainHeight / (changeSize + changeSpace));
                    float remainSize = remainHeight - changeNum * (changeSize + changeSpace);
                    float containHeight = 0f;
                    for (int i = 0; i < changeNum; i++)
                    {
                        if (i == 0)
                        {
                            layoutStruct.ChangeObj.transform.localPosition = new Vector3(0, containHeight, 0);
                            containHeight += changeSize + changeSpace;
                        }
                        else
                        {
                            GameObject Change = MonoBehaviour.Instantiate(layoutStruct.ChangeObj, property.transform);
                            Change.transform.localPosition = new Vector3(0, containHeight, 0);
                            containHeight += changeSize + changeSpace;
                        }
                    }
                    if (changeNum == 0)
                    {
                        layoutStruct.ChangeObj.SetActive(false);
                    }

                    float changeNum_live = remainSize / layoutStruct.changSize;
                    float changeSize_live = changeNum_live * layoutStruct.changSize;

                    if (changeSize_live >= layoutStruct.min)
                    {
                        if (layoutStruct.isLimiteMax)
                        {
                            if (changeSize_live <= layoutStruct.max)
                            {
                                if (changeNum_live > 0)
                                {
                                    GameObject changeTemp = MonoBehaviour.Instantiate(layoutStruct.ChangeObj, property.transform);
                                    changeTemp.SetActive(true);
                                    Vector3 orgScale = changeTemp.transform.localScale;
                                    changeTemp.transform.localScale = new Vector3(1, changeNum_live, 1);
                                    //计算材质球上的贴图TSET调节
                                    SetMaterialTexture(changeTemp.transform, orgScale, new Vector3(1, changeNum_live, 1), IsEditor);
                                    changeTemp.transform.localPosition = new Vector3(0, containHeight, 0);
                                }
                                layoutStruct.fillObj.SetActive(false);
                            }
                            else
                            {
                                if (remainSize > 0)
                                {
                                    Vector3 orgScale = layoutStruct.fillObj.transform.localScale;
                                    layoutStruct.fillObj.transform.localScale = new Vector3(1, remainSize, 1);
                                    //计算材质球上的贴图TSET调节
                                    SetMaterialTexture(layoutStruct.fillObj.transform, orgScale, new Vector3(1, remainSize, 1), IsEditor);
                                    layoutStruct.fillObj.transform.localPosition = new Vector3(0, containHeight, 0);
                                }
                                else
                                {
                                    layoutStruct.fillObj.SetActive(false);
                                }
                            }
                        }
                        else
                        {
                            if (changeNum_live > 0)
                            {
                                GameObject changeTemp = MonoBehaviour.Instantiate(layoutStruct.ChangeObj, property.transform);
                                changeTemp.SetActive(true);
                                Vector3 orgScale = changeTemp.transform.localScale;
                                changeTemp.transform.localScale = new Vector3(1, changeNum_live, 1);
                                //计算材质球上的贴图TSET调节
                                SetMaterialTexture(changeTemp.transform, orgScale, new Vector3(1, changeNum_live, 1), IsEditor);
                                changeTemp.transform.localPosition = new Vector3(0, containHeight, 0);
                            }
                            layoutStruct.fillObj.SetActive(false);
                        }
                    }
                    else
                    {
                        if (remainSize > 0)
                        {
                            Vector3 orgScale = layoutStruct.fillObj.transform.localScale;
                            layoutStruct.fillObj.transform.localScale = new Vector3(1, remainSize, 1);
                            //计算材质球上的贴图TSET调节
                            SetMaterialTexture(layoutStruct.fillObj.transform, orgScale, new Vector3(1, remainSize, 1), IsEditor);
                            layoutStruct.fillObj.transform.localPosition = new Vector3(0, containHeight, 0);
                        }
                        else
                        {
                            layoutStruct.fillObj.SetActive(false);
                        }
                    }
                }
                else
                {
                    Debug.LogError("请检测【" + property.transform.name + "】对象FixedObj、ChangeObj、fillObj不存在");
                }
                break;
            case MiddleProperty.LayoutType.OnlyChange:
                if (layoutStruct.ChangeObj != null && layoutStruct.fillObj != null)
                {
                    for (int i = 0; i < property.transform.childCount; i++)
                    {
                        GameObject child = property.transform.GetChild(i).gameObject;
                        if (layoutStruct.ChangeObj == child || layoutStruct.fillObj == child)
                        {
                            child.SetActive(true);
                        }
                        else
                        {
                            child.SetActive(false);
                        }
                    }
                    float changeNum = remainHeight / layoutStruct.changSize;
                    float changeSize = changeNum * layoutStruct.changSize;
                    if (!layoutStruct.isLimiteMax)
                    {
                        if (changeSize < layoutStruct.min)
                        {
                            float changeNum_min = layoutStruct.min / layoutStruct.changSize;

                            if (changeNum_min > 0)
                            {
                                Vector3 orgScale = layoutStruct.ChangeObj.transform.localScale;
                                layoutStruct.ChangeObj.transform.localScale = new Vector3(1, changeNum_min, 1);
                                //计算材质球上的贴图TSET调节
                                SetMaterialTexture(layoutStruct.ChangeObj.transform, orgScale, new Vector3(1, changeNum_min, 1), IsEditor);
                            }
                            else
                            {
                                layoutStruct.ChangeObj.SetActive(false);
                            }
                        }
                        else
                        {
                            if (changeNum > 0)
                            {
                                Vector3 orgScale = layoutStruct.ChangeObj.transform.localScale;
                                layoutStruct.ChangeObj.transform.localScale = new Vector3(1, changeNum, 1);
                                //计算材质球上的贴图TSET调节
                                SetMaterialTexture(layoutStruct.ChangeObj.transform, orgScale, new Vector3(1, changeNum, 1), IsEditor);
                            }
                            else
                            {
                                layoutStruct.ChangeObj.SetActive(false);
                            }
                        }
                        layoutStruct.fillObj.SetActive(false);
                    }
                    else
                    {
                        if (changeSize < layoutStruct.min)
                        {
                            layoutStruct.ChangeObj.SetActive(false);
                            if (changeNum > 0)
                            {
                                Vector3 orgScale = layoutStruct.fillObj.transform.localScale;
                                layoutStruct.fillObj.transform.localScale = new Vector3(1, remainHeight, 1);
                                //计算材质球上的贴图TSET调节
                                SetMaterialTexture(layoutStruct.fillObj.transform, orgScale, new Vector3(1, remainHeight, 1), IsEditor);
                                layoutStruct.fillObj.transform.localPosition = new Vector3(0, 0, 0);
                            }
                            else
                            {
                                layoutStruct.fillObj.SetActive(false);
                            }
                        }
                        else if (changeSize > layoutStruct.max)
                        {
                            float changeNum_max = layoutStruct.max / layoutStruct.changSize;
                            if (changeNum_max > 0)
                            {
                                Vector3 orgScale = layoutStruct.ChangeObj.transform.localScale;
                                layoutStruct.ChangeObj.transform.localScale = new Vector3(1, changeNum_max, 1);
                                //计算材质球上的贴图TSET调节
                                SetMaterialTexture(layoutStruct.ChangeObj.transform, orgScale, new Vector3(1, changeNum_max, 1), IsEditor);
                            }
                            else
                            {
                                layoutStruct.ChangeObj.SetActive(false);
                            }

                            float fillNum = remainHeight - layoutStruct.max;
                            if (fillNum > 0)
                            {
                                Vector3 orgScale = layoutStruct.fillObj.transform.localScale;
                                layoutStruct.fillObj.transform.localScale = new Vector3(1, fillNum, 1);
                                //计算材质球上的贴图TSET调节
                                SetMaterialTexture(layoutStruct.fillObj.transform, orgScale, new Vector3(1, fillNum, 1), IsEditor);
                                layoutStruct.fillObj.transform.localPosition = new Vector3(0, layoutStruct.max, 0);
                            }
                            else
                            {
                                layoutStruct.fillObj.SetActive(false);
                            }
                        }
                        else
                        {
                            if (changeNum > 0)
                            {
                                Vector3 orgScale = layoutStruct.ChangeObj.transform.localScale;
                                layoutStruct.ChangeObj.transform.localScale = new Vector3(1, changeNum, 1);
                                //计算材质球上的贴图TSET调节
                                SetMaterialTexture(layoutStruct.ChangeObj.transform, orgScale, new Vector3(1, changeNum, 1), IsEditor);
                            }
                            else
                            {
                                layoutStruct.ChangeObj.SetActive(false);
                            }
                            layoutStruct.fillObj.SetActive(false);
                        }
                    }
                    layoutStruct.ChangeObj.transform.localPosition = new Vector3(0, 0, 0);
                }
                else
                {
                    Debug.LogError("请检测【" + property.transform.name + "】对象FixedObj、ChangeObj、fillObj不存在");
                }
                break;
            case MiddleProperty.LayoutType.Across:
                if (layoutStruct.FixedObj != null && layoutStruct.ChangeObj != null && layoutStruct.fillObj != null)
                {
                    for (int i = 0; i < property.transform.childCount; i++)
                    {
                        GameObject child = property.transform.GetChild(i).gameObject;
                        if (layoutStruct.ChangeObj == child || layoutStruct.fillObj == child 
                            || layoutStruct.FixedObj == child)
                        {
                           child.SetActive(true);
                        }
                        else
                        {
                            child.SetActive(false);
                        }
                    }
                    float fixSize = layoutStruct.fixedSize;
                    float changeSize = layoutStruct.changSize;
                    float changeSpace = layoutStruct.changSpace;
                    int link_num = (int)(remainHeight / (fixSize + changeSize + changeSpace));
                    
                    float remainSize = remainHeight - link_num * (fixSize + changeSize + changeSpace);
                    float containHeight = 0f;
                    //固定件优先
                    if (layoutStruct.isFixedFirst)
                    {
                        for (int i = 0; i < link_num; i++)
                        {
                            if (i == 0)
                            {
                                layoutStruct.FixedObj.transform.localPosition = new Vector3(0, containHeight, 0);
                                layoutStruct.ChangeObj.transform.localPosition = new Vector3(0, containHeight + layoutStruct.fixedSize, 0);
                                containHeight += fixSize + changeSize + changeSpace;
                            }else
                            {
                                GameObject Fix = MonoBehaviour.Instantiate(layoutStruct.FixedObj, property.transform);
                                GameObject Change = MonoBehaviour.Instantiate(layoutStruct.ChangeObj, property.transform);
                                Fix.transform.localPosition = new Vector3(0, containHeight, 0);
                                Change.transform.localPosition = new Vector3(0, containHeight + layoutStruct.fixedSize, 0);
                                containHeight += fixSize + changeSize + changeSpace;
                            }
                        }
                        //link对象最后一个单位换不满一个
                        if (link_num == 0)
                        {
                            if (remainSize > fixSize)
                            {
                                //剩余要大于最小值
                                if(remainSize > fixSize + layoutStruct.min)
                                {
                                    layoutStruct.FixedObj.SetActive(true);
                                    layoutStruct.ChangeObj.SetActive(true);
                                    layoutStruct.FixedObj.transform.localPosition = new Vector3(0, containHeight, 0);
                                    containHeight = containHeight + fixSize;
                                    float changeNum_live = (remainSize - fixSize) / layoutStruct.changSize;
                                    if (changeNum_live > 0)
                                    {
                                        Vector3 orgScale = layoutStruct.ChangeObj.transform.localScale;
                                        layoutStruct.ChangeObj.transform.localScale = new Vector3(1, changeNum_live, 1);
                                        //计算材质球上的贴图TSET调节
                                        SetMaterialTexture(layoutStruct.ChangeObj.transform, orgScale, new Vector3(1, changeNum_live, 1), IsEditor);
                                        layoutStruct.ChangeObj.transform.localPosition = new Vector3(0, containHeight, 0);
                                    }
                                    else
                                    {
                                        layoutStruct.ChangeObj.SetActive(false);
                                    }
                                    layoutStruct.fillObj.SetActive(false);
                                }
                                else
                                {
                                    layoutStruct.FixedObj.SetActive(true);
                                    layoutStruct.ChangeObj.SetActive(false);
                                    layoutStruct.FixedObj.transform.localPosition = new Vector3(0, containHeight, 0);
                                    containHeight = containHeight + fixSize;
                                    if (remainSize - fixSize > 0)
                                    {
                                        Vector3 orgScale = layoutStruct.fillObj.transform.localScale;
                                        layoutStruct.fillObj.transform.localScale = new Vector3(1, remainSize - fixSize, 1);
                                        //计算材质球上的贴图TSET调节
                                        SetMaterialTexture(layoutStruct.fillObj.transform, orgScale, new Vector3(1, remainSize - fixSize, 1), IsEditor);
                                        layoutStruct.fillObj.transform.localPosition = new Vector3(0, containHeight, 0);
                                    }
                                    else
                                    {
                                        layoutStruct.fillObj.SetActive(false);
                                    }
                                }
                            }
                            else
                            {
                                layoutStruct.FixedObj.SetActive(false);
                                layoutStruct.ChangeObj.SetActive(false);
                                if (remainSize > 0)
                                {
                                    Vector3 orgScale = layoutStruct.fillObj.transform.localScale;
                                    layoutStruct.fillObj.transform.localScale = new Vector3(1, remainSize, 1);
                                    //计算材质球上的贴图TSET调节
                                    SetMaterialTexture(layoutStruct.fillObj.transform, orgScale, new Vector3(1, remainSize, 1), IsEditor);
                                    layoutStruct.fillObj.transform.localPosition = new Vector3(0, containHeight, 0);
                                }
                                else
                                {
                                    layoutStruct.fillObj.SetActive(false);
                                }
                            }
                            
                        }
                        else
                        {
                            if (remainSize > 0)
                            {
                                Vector3 orgScale = layoutStruct.fillObj.transform.localScale;
                                layoutStruct.fillObj.transform.localScale = new Vector3(1, remainSize, 1);
                                //计算材质球上的贴图TSET调节
                                SetMaterialTexture(layoutStruct.fillObj.transform, orgScale, new Vector3(1, remainSize, 1), IsEditor);
                                layoutStruct.fillObj.transform.localPosition = new Vector3(0, containHeight, 0);
                            }
                            else
                            {
                                layoutStruct.fillObj.SetActive(false);
                            }
                        }
                    }
                    //变动件优先
                    else if (layoutStruct.isChangeFirst)
                    {
                        for (int i = 0; i < link_num; i++)
                        {
                            if (i == 0)
                            {
                                layoutStruct.ChangeObj.transform.localPosition = new Vector3(0, containHeight, 0);
                                layoutStruct.FixedObj.transform.localPosition = new Vector3(0, containHeight + layoutStruct.changSize, 0);
                                containHeight += fixSize + changeSize + changeSpace;
                            }
                            else
                            {
                                GameObject Change = MonoBehaviour.Instantiate(layoutStruct.ChangeObj, property.transform);
                                GameObject Fix = MonoBehaviour.Instantiate(layoutStruct.FixedObj, property.transform);
                                Change.transform.localPosition = new Vector3(0, containHeight, 0);
                                Fix.transform.localPosition = new Vector3(0, containHeight + layoutStruct.changSize, 0);
                                containHeight += fixSize + changeSize + changeSpace;
                            }
                        }
                        //link对象最后一个单位换不满一个
                        if (link_num == 0)
                        {
                            if (remainSize < layoutStruct.min)
                            {
                                layoutStruct.FixedObj.SetActive(false);
                                layoutStruct.ChangeObj.SetActive(false);
                                if (remainSize > 0)
                                {
                                    Vector3 orgScale = layoutStruct.fillObj.transform.localScale;
                                    layoutStruct.fillObj.transform.localScale = new Vector3(1, remainSize, 1);
                                    //计算材质球上的贴图TSET调节
                                    SetMaterialTexture(layoutStruct.fillObj.transform, orgScale, new Vector3(1, remainSize, 1), IsEditor);
                                    layoutStruct.fillObj.transform.localPosition = new Vector3(0, containHeight, 0);
                                }
                                else
                                {
                                    layoutStruct.fillObj.SetActive(false);
                                }
                            }
                            else if (remainSize < layoutStruct.min + layoutStruct.fixedSize)
                            {
                                if (remainSize > layoutStruct.max)
                                {
                                    layoutStruct.FixedObj.SetActive(false);
                                    layoutStruct.ChangeObj.SetActive(true);
                                    float changeNum_last = layoutStruct.max / layoutStruct.changSize;
                                    if (changeNum_last > 0)
                                    {
                                        Vector3 orgScale = layoutStruct.ChangeObj.transform.localScale;
                                        layoutStruct.ChangeObj.transform.localScale = new Vector3(1, changeNum_last, 1);
                                        //计算材质球上的贴图TSET调节
                                        SetMaterialTexture(layoutStruct.ChangeObj.transform, orgScale, new Vector3(1, changeNum_last, 1), IsEditor);
                                        layoutStruct.ChangeObj.transform.localPosition = new Vector3(0, containHeight, 0);
                                        containHeight += layoutStruct.max;
                                    }
                                    else
                                    {
                                        layoutStruct.ChangeObj.SetActive(false);
                                    }
                                    if (remainSize - containHeight > 0)
                                    {
                                        Vector3 orgScale = layoutStruct.fillObj.transform.localScale;
                                        layoutStruct.fillObj.transform.localScale = new Vector3(1, remainSize - containHeight, 1);
                                        //计算材质球上的贴图TSET调节
                                        SetMaterialTexture(layoutStruct.fillObj.transform, orgScale, new Vector3(1, remainSize - containHeight, 1), IsEditor);
                                        layoutStruct.fillObj.transform.localPosition = new Vector3(0, containHeight, 0);
                                    }
                                    else
                                    {
                                        layoutStruct.fillObj.SetActive(false);
                                    }
                                }
                                else
                                {
                                    layoutStruct.FixedObj.SetActive(false);
                                    layoutStruct.ChangeObj.SetActive(true);
                                    float changeNum_last = remainSize / layoutStruct.changSize;
                                    if (changeNum_last > 0)
                                    {
                                        Vector3 orgScale = layoutStruct.ChangeObj.transform.localScale;
                                        layoutStruct.ChangeObj.transform.localScale = new Vector3(1, changeNum_last, 1);
                                        //计算材质球上的贴图TSET调节
                                        SetMaterialTexture(layoutStruct.ChangeObj.transform, orgScale, new Vector3(1, changeNum_last, 1), IsEditor);
                                        layoutStruct.ChangeObj.transform.localPosition = new Vector3(0, containHeight, 0);
                                    }
                                    else
                                    {
                                        layoutStruct.ChangeObj.SetActive(false);
                                    }
                                    layoutStruct.fillObj.SetActive(false);
                                }
                            }
                            else
                            {
                                layoutStruct.FixedObj.SetActive(true);
                                layoutStruct.ChangeObj.SetActive(true);
                                float changeNum_last_num = remainSize - layoutStruct.fixedSize;
                                float changeNum_last = changeNum_last_num / layoutStruct.changSize;
                                if (changeNum_last > 0)
                                {
                                    Vector3 orgScale = layoutStruct.ChangeObj.transform.localScale;
                                    layoutStruct.ChangeObj.transform.localScale = new Vector3(1, changeNum_last, 1);
                                    //计算材质球上的贴图TSET调节
                                    SetMaterialTexture(layoutStruct.ChangeObj.transform, orgScale, new Vector3(1, changeNum_last, 1), IsEditor);
                                    layoutStruct.ChangeObj.transform.localPosition = new Vector3(0, containHeight, 0);
                                    containHeight += changeNum_last_num;
                                }
                                else
                                {
                                    layoutStruct.ChangeObj.SetActive(false);
                                }
                                layoutStruct.FixedObj.transform.localPosition = new Vector3(0, containHeight, 0);
                                layoutStruct.fillObj.SetActive(false);
                            }
                        }
                        else
                        {
                            float changeNum_live = remainSize / layoutStruct.changSize;
                            float changeSize_live = changeNum_live * layoutStruct.changSize;
                            if (changeSize_live >= layoutStruct.min)
                            {
                                if (layoutStruct.isLimiteMax)
                                {
                                    if (changeSize_live <= layoutStruct.max)
                                    {
                                        if (changeNum_live > 0)
                                        {
                                            GameObject changeTemp = MonoBehaviour.Instantiate(layoutStruct.ChangeObj, property.transform);
                                            Vector3 orgScale = changeTemp.transform.localScale;
                                            changeTemp.transform.localScale = new Vector3(1, changeNum_live, 1);
                                            //计算材质球上的贴图TSET调节
                                            SetMaterialTexture(changeTemp.transform, orgScale, new Vector3(1, changeNum_live, 1), IsEditor);
                                            changeTemp.transform.localPosition = new Vector3(0, containHeight, 0);
                                        }
                                        layoutStruct.fillObj.SetActive(false);
                                    }
                                    else
                                    {
                                        if (remainSize > 0)
                                        {
                                            Vector3 orgScale = layoutStruct.fillObj.transform.localScale;
                                            layoutStruct.fillObj.transform.localScale = new Vector3(1, remainSize, 1);
                                            //计算材质球上的贴图TSET调节
                                            SetMaterialTexture(layoutStruct.fillObj.transform, orgScale, new Vector3(1, remainSize, 1), IsEditor);
                                            layoutStruct.fillObj.transform.localPosition = new Vector3(0, containHeight, 0);
                                        }
                                        else
                                        {
                                            layoutStruct.fillObj.SetActive(false);
                                        }
                                    }
                                }
                                else
                                {
                                    if (changeNum_live > 0)
                                    {
                                        GameObject changeTemp = MonoBehaviour.Instantiate(layoutStruct.ChangeObj, property.transform);
                                        Vector3 orgScale = changeTemp.transform.localScale;
                                        changeTemp.transform.localScale = new Vector3(1, changeNum_live, 1);
                                        //计算材质球上的贴图TSET调节
                                        SetMaterialTexture(changeTemp.transform, orgScale, new Vector3(1, changeNum_live, 1), IsEditor);
                                        changeTemp.transform.localPosition = new Vector3(0, containHeight, 0);
                                    }
                                    layoutStruct.fillObj.SetActive(false);
                                }

                            }
                            else
                            {
                                if (remainSize > 0)
                                {
                                    Vector3 orgScale = layoutStruct.fillObj.transform.localScale;
                                    layoutStruct.fillObj.transform.localScale = new Vector3(1, remainSize, 1);
                                    //计算材质球上的贴图TSET调节
                                    SetMaterialTexture(layoutStruct.fillObj.transform, orgScale, new Vector3(1, remainSize, 1), IsEditor);
                                    layoutStruct.fillObj.transform.localPosition = new Vector3(0, containHeight, 0);
                                }
                                else
                                {
                                    layoutStruct.fillObj.SetActive(false);
                                }
                            }
                        }
                    }
                }
                else
                {
                    Debug.LogError("请检测【" + property.transform.name + "】对象FixedObj、ChangeObj、fillObj不存在");
                }
                break;
            case MiddleProperty.LayoutType.Fill:
                if (layoutStruct.fillObj != null)
                {
                    for (int i = 0; i < property.transform.childCount; i++)
                    {
                        GameObject child = property.transform.GetChild(i).gameObject;
                        if (layoutStruct.fillObj == child)
                        {
                            child.SetActive(true);
                        }
                        else
                        {
                            child.SetActive(false);
                        }
                    }
                    float containHeight = 0f;
                    if (remainHeight > 0)
                    {
                        Vector3 orgScale = layoutStruct.fillObj.transform.localScale;
                        layoutStruct.fillObj.transform.localScale = new Vector3(1, remainHeight, 1);
                        //计算材质球上的贴图TSET调节
                        SetMaterialTexture(layoutStruct.fillObj.transform, orgScale, new Vector3(1, remainHeight, 1), IsEditor);
                        layoutStruct.fillObj.transform.localPosition = new Vector3(0, containHeight, 0);
                    }
                    else
                    {
                        layoutStruct.fillObj.SetActive(false);
                    }
                }
                else
                {
                    Debug.LogError("请检测【" + property.transform.name + "】对象fillObj不存在");
                }
                break;
            case MiddleProperty.LayoutType.TwoEdgeFill:
                if (layoutStruct.FixedObj != null && layoutStruct.fillObj != null)
                {
                    for (int i = 0; i < property.transform.childCount; i++)
                    {
                        GameObject child = property.transform.GetChild(i).gameObject;
                        if (layoutStruct.FixedObj == child || layoutStruct.fillObj == child)
                        {
                            child.SetActive(true);
                        }
                        else
                        {
                            child.SetActive(false);
                        }
                    }
                    float fixSize = layoutStruct.fixedSize;
                    float fixSpace = layoutStruct.fixedSpace;
                    int fixNum = (int)(remainHeight / (fixSize + fixSpace));
                    float perfillNum = remainHeight - fixNum * (fixSize + fixSpace);
                    perfillNum = perfillNum * 0.5f;
                    float containHeight = 0f;
                    if (perfillNum > 0)
                    {
                        Vector3 orgScale = layoutStruct.fillObj.transform.localScale;
                        layoutStruct.fillObj.transform.localScale = new Vector3(1, perfillNum, 1);
                        //计算材质球上的贴图TSET调节
                        SetMaterialTexture(layoutStruct.fillObj.transform, orgScale, new Vector3(1, perfillNum, 1), IsEditor);
                        layoutStruct.fillObj.transform.localPosition = new Vector3(0, containHeight, 0);
                        containHeight = containHeight + perfillNum;
                    }
                    else
                    {
                        layoutStruct.fillObj.SetActive(false);
                    }

                    for (int i = 0; i < fixNum; i++)
                    {
                        if (i == 0)
                        {
                            layoutStruct.FixedObj.transform.localPosition = new Vector3(0, containHeight, 0);
                            containHeight = containHeight + fixSize + fixSpace;
                        }
                        else
                        {
                            GameObject Fix = MonoBehaviour.Instantiate(layoutStruct.FixedObj, property.transform);
                            Fix.transform.localPosition = new Vector3(0, containHeight, 0);
                            containHeight = containHeight + fixSize + fixSpace;
                        }
                    }
                    if (perfillNum > 0)
                    {
                        GameObject fillTemp = MonoBehaviour.Instantiate(layoutStruct.fillObj, property.transform);
                        Vector3 orgScale = layoutStruct.fillObj.transform.localScale;
                        fillTemp.transform.localScale = new Vector3(1, perfillNum, 1);
                        //计算材质球上的贴图TSET调节
                        SetMaterialTexture(layoutStruct.fillObj.transform, orgScale, new Vector3(1, perfillNum, 1), IsEditor);
                        fillTemp.transform.localPosition = new Vector3(0, containHeight, 0);
                    }
                    if (fixNum == 0)
                    {
                        layoutStruct.FixedObj.SetActive(false);
                    }
                }
                else
                {
                    Debug.LogError("请检测【" + property.transform.name + "】对象FixedObj、ChangeObj、fillObj不存在");
                }
                break;
        }
    }


    /// <summary>
    /// 设置材质的贴图缩放
    /// </summary>
    /// <param name="trans">材质对象</param>
    /// <param name="orgScale">原始缩放比例</param>
    /// <param name="scale">缩放比例</param>
    /// <param name="isEditor">是否启用编辑器模式SetMaterial会保存数据到材质，使用sharedMaterials 不会保存数据，运行效果有一点区别</param>
    private void SetMaterialTexture(Transform trans, Vector3 orgScale, Vector3 scale, bool isEditor = true)
    {
        MeshRenderer[] meshRenderers = trans.GetComponentsInChildren<MeshRenderer>();
        if (isEditor)
        {
            for (int i = 0; i < meshRenderers.Length; i++)
            {
                for (int j = 0; j < meshRenderers[i].sharedMaterials.Length; j++)
                {
                    Material material = meshRenderers[i].sharedMaterials[j];
                    if (material.IsKeywordEnabled("Use_Detail"))
                    {
                        Vector4 tiling = material.GetVector("_Tiling");
                        Vector2 orgTiling = new Vector2(tiling.x / orgScale.x, tiling.y / orgScale.y);//获得本身的tiling
                        material.SetVector("_Tiling", new Vector4(orgTiling.x * scale.x, orgTiling.y * scale.y, tiling.z, tiling.w));//设置材质球的tilling
                    }

                }
            }
        }
        else
        {
            for (int i = 0; i < meshRenderers.Length; i++)
            {
                for (int j = 0; j < meshRenderers[i].materials.Length; j++)
                {
                    Material material = meshRenderers[i].materials[j];
                    if (material.IsKeywordEnabled("Use_Detail"))
                    {
                        Vector4 tiling = material.GetVector("_Tiling");
                        Vector2 orgTiling = new Vector2(tiling.x / orgScale.x, tiling.y / orgScale.y);//获得本身的tiling
                        material.SetVector("_Tiling", new Vector4(orgTiling.x * scale.x, orgTiling.y * scale.y, tiling.z, tiling.w));//设置材质球的tilling
                    }

                }
            }
        }

    }



    private void ClearMiddleCloneObj(Transform trans)
    {
        for (int i = trans.childCount - 1; i >= 0; i--)
        {
            GameObject child = trans.GetChild(i).gameObject;
            if (child.name.EndsWith("(Clone)"))
            {
                GameObject.DestroyImmediate(trans.GetChild(i).gameObject);
            }
            else
            {
                child.transform.rotation = Quaternion.identity;
            }
        }
    }


}
