/*
 * Builds the first-level category menu inside Viewport/GridGroup. InitData caches the grid
 * layout's top padding, row spacing and cell height, and it must run before Start, because loading
 * clears and fills that grid. Loading destroys the old items first. A coroutine then picks
 * categories for the current classify type and instantiates one OneMenuItem prefab per category.
 * Finally it selects the first item and stretches the grid to fit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FirstMenuManage : MonoBehaviour
{
    private Transform gridGroupTran;
    private float topHeight;
    private float spaceHeight;
    private float cellHeight;

    public List<ThingCategoryItem> gridItemList = new List<ThingCategoryItem>();
    public void InitData()
    {
        gridGroupTran = transform.Find("Viewport/GridGroup");
        GridLayoutGroup gridLayoutGroup = gridGroupTran.GetComponent<GridLayoutGroup>();
        topHeight = gridLayoutGroup.padding.top;
        spaceHeight = gridLayoutGroup.spacing.y;
        cellHeight = gridLayoutGroup.cellSize.y;

    }
    void Start()
    {
        LoadMenuCategoryData();
    }

    void Update()
    {

    }

    public void LoadMenuCategoryData()
    {
        // gridItemList is rebuilt from scratch on each load and drives the height calculation.
        gridItemList.Clear();
        ClearPreData();

        StartCoroutine(LoadCategory());
    }

    IEnumerator LoadCategory()
    {
        if (LeftPanelFuctionManage.classifyType != ClassifyType.COLLECTSOURCE)
        {
            // The category request is awaited before reading; classify types other than SOURCE,
            // MYSOURCE and MYDESIGN then add no items.
            yield return ThingCategoryManager.RequestAllCategory();
            if (LeftPanelFuctionManage.classifyType == ClassifyType.SOURCE || LeftPanelFuctionManage.classifyType == ClassifyType.MYSOURCE)
            {
                LoadOneMenuUI(ThingCategoryManager.GetCategoryList());
            }
            else if (LeftPanelFuctionManage.classifyType == ClassifyType.MYDESIGN)
            {
                LoadOneMenuUI(ThingCategoryManager.GetRawCategoryList());
            }
        }
        else
        {
            // The collect view uses one local category labelled 所有 with id 0, highlighted without
            // becoming the selection.
            List<ThingCategoryItem> collectList = new List<ThingCategoryItem>();
            ThingCategoryItem collectAll = new ThingCategoryItem("所有", 0);
            collectList.Add(collectAll);
            LoadOneMenuUI(collectList);
        }

        ChangeGridGroupHeight();
    }

    void LoadOneMenuUI(List<ThingCategoryItem> categoryList)
    {
        for (int index = 0; index < categoryList.Count; index++)
        {
            GameObject menuItem = Instantiate(Resources.Load<GameObject>("UIPrefabs/OneMenuItem"));
            if (menuItem)
            {
                menuItem.transform.SetParent(gridGroupTran);
                menuItem.transform.localScale = Vector3.one;
                OneMenuItem item = menuItem.GetComponent<OneMenuItem>();
                item.thingCategoryItem = categoryList[index];
                item.SetText(categoryList[index].Name);

                if (LeftPanelFuctionManage.classifyType == ClassifyType.COLLECTSOURCE)
                {
                    item.ShowHightLight();
                }
                else if (index == 0)
                {
                    // Outside the collect view, the first item becomes both the current and
                    // previous selection and sets the menu id; LoadThingDataAndShowImageItem is
                    // then called for its id with 1 and an empty string.
                    LeftPanelFuctionManage.currSelectItem = item;
                    LeftPanelFuctionManage.preSelectItem = item;
                    LeftPanelFuctionManage.oneMenuId = item.thingCategoryItem.Id;
                    LeftPanelFuctionManage.showImageManage.LoadThingDataAndShowImageItem(item.thingCategoryItem.Id, 1, string.Empty);
                    item.ShowHightLight();
                }
            }

            gridItemList.Add(categoryList[index]);
        }
    }

    private void ClearPreData()
    {
        // Children are gathered first and destroyed afterwards, because DestroyImmediate removes
        // them from the transform at once, which would shift indices inside the loop.
        ArrayList levelDisposeList = new ArrayList();
        for (int index = 0; index < gridGroupTran.childCount; index++)
        {
            levelDisposeList.Add(gridGroupTran.GetChild(index).gameObject);
        }
        foreach (GameObject obj in levelDisposeList)
        {
            DestroyImmediate(obj);
        }
    }

    //计算菜单的总高度
    private void ChangeGridGroupHeight()
    {
        if (gridItemList.Count > 0)
        {
            // Each item counts as one row: with cellHeight 60, spacing 10, top padding 5 and 3
            // items the height is 3 × 70 + 5 + 20 = 235. Only the height changes, the width is
            // kept, and an empty list leaves the size as it was.
            float totalHeight = gridItemList.Count * (cellHeight + spaceHeight) + topHeight + 20;
            RectTransform rect = gridGroupTran.GetComponent<RectTransform>();
            rect.sizeDelta = new Vector2(rect.rect.width, totalHeight);
        }

    }
}
