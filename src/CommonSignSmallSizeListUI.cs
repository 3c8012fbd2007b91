/*
 * Instance creates the panel on first access from prefab UI/CommonSignSmallSizeListUI, parents it
 * to UITools.PopLayer and hides it, then returns that same object on every later access.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 单选列表面板, 小尺寸条目(每页9个的商品组合选择、预算选择等)。
/// </summary>
public class CommonSignSmallSizeListUI : CommonMultiListContainer
{
    private static CommonSignSmallSizeListUI _Instance;
    public static CommonSignSmallSizeListUI Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new CommonSignSmallSizeListUI(LoadAssets("CommonSignSmallSizeListUI"));
                _Instance.SetParent(UITools.PopLayer);
                _Instance.HideUI();
            }
            return _Instance;
        }
    }

    public CommonSignSmallSizeListUI(GameObject _assets) : base(_assets)
    {
    }
}
