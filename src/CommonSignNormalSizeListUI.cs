/*
 * Instance creates the panel on first access from prefab UI/CommonSignNormalSizeListUI, parents it
 * to UITools.PopLayer and hides it, then returns that same object on every later access.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 单选列表面板, 普通尺寸(每页6个条目的员工、创意、财务卡等列表)。
/// </summary>
public class CommonSignNormalSizeListUI : CommonMultiListContainer
{
    private static CommonSignNormalSizeListUI _Instance;
    public static CommonSignNormalSizeListUI Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new CommonSignNormalSizeListUI(LoadAssets("CommonSignNormalSizeListUI"));
                _Instance.SetParent(UITools.PopLayer);
                _Instance.HideUI();
            }
            return _Instance;
        }
    }

    public CommonSignNormalSizeListUI(GameObject _assets) : base(_assets)
    {
    }
}
