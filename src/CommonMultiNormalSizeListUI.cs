/*
 * Instance creates the panel on first access from prefab UI/CommonMultiNormalSizeListUI, parents
 * it to UITools.PopLayer and hides it, then returns that same object on every later access.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 多页签列表面板, 普通尺寸条目(设施、办公室产品等列表)。
/// </summary>
public class CommonMultiNormalSizeListUI : CommonMultiListContainer
{
    private static CommonMultiNormalSizeListUI _Instance;
    public static CommonMultiNormalSizeListUI Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new CommonMultiNormalSizeListUI(LoadAssets("CommonMultiNormalSizeListUI"));
                _Instance.SetParent(UITools.PopLayer);
                _Instance.HideUI();
            }
            return _Instance;
        }
    }

    public CommonMultiNormalSizeListUI(GameObject _assets) : base(_assets)
    {
    }
}
