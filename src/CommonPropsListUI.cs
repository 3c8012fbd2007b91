/*
 * Adds the sort buttons found under sortCon and three static comparers for StorePropsInfoData
 * entries; all three comparers run through one helper that reads an int from each entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 商品列表面板: 多页签列表面板加上三个排序按钮(sortBtnDic 键 1-3)。
/// CompareProps1-3 是三个按钮对应的排序: 1 等级, 2 利润, 3 库存, 都是从高到低, 相同时按 id。
/// </summary>
public class CommonPropsListUI : CommonMultiListContainer
{
    private static CommonPropsListUI _Instance;
    public static CommonPropsListUI Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new CommonPropsListUI(LoadAssets("CommonPropsListUI"));
                _Instance.SetParent(UITools.PopLayer);
                _Instance.HideUI();
            }
            return _Instance;
        }
    }

    /// <summary>排序按钮, 键 1-3</summary>
    public Dictionary<int, Button> sortBtnDic;

    public CommonPropsListUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        RectTransform sortCon = GetComponentByChild<RectTransform>("sortCon");
        sortBtnDic = new Dictionary<int, Button>();
        for (int i = 1; i <= 3; i++)
        {
            // Expects children btn_sort1 to btn_sort3 under sortCon.
            sortBtnDic.Add(i, UIUtility.GetComponentByChild<Button>(sortCon, "btn_sort" + i));
        }
    }

    #region 排序
    /// <summary>等级从高到低</summary>
    public static int CompareProps1(BaseVO x, BaseVO y)
    {
        return CompareProps(x, y, p => p.pVO.level);
    }

    /// <summary>利润(售价-进价)从高到低</summary>
    public static int CompareProps2(BaseVO x, BaseVO y)
    {
        return CompareProps(x, y, p => p.Profit);
    }

    /// <summary>库存从高到低</summary>
    public static int CompareProps3(BaseVO x, BaseVO y)
    {
        return CompareProps(x, y, p => p.storeCount);
    }

    /// <summary>
    /// Entries that are not StorePropsInfoData are treated as null here.
    /// </summary>
    private static int CompareProps(BaseVO x, BaseVO y, Func<StorePropsInfoData, int> getValue)
    {
        StorePropsInfoData px = x as StorePropsInfoData;
        StorePropsInfoData py = y as StorePropsInfoData;
        // 空数据排在最后
        if (px == null || py == null)
        {
            if (px == py)
            {
                return 0;
            }
            // Example: x null and y set returns 1, so x goes after y.
            return px == null ? 1 : -1;
        }
        // The arguments are swapped to sort descending: values 5 and 2 give 2.CompareTo(5) = -1,
        // so the entry with 5 comes first.
        int result = getValue(py).CompareTo(getValue(px));
        if (result == 0)
        {
            // Equal values fall back to ascending id, which gives ties a fixed order.
            result = px.id.CompareTo(py.id);
        }
        return result;
    }
    #endregion
}
