using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 自由模式商品列表面板: the goods list panel of free mode, a CommonPropsListUI on its own prefab
/// whose tabs carry supplier icons (one per open supplier, plus storage) instead of text.
/// StoreCaseSetFreeModePropsListUI borrows it as its list view and its three sort buttons.
/// </summary>
public class FreeModePropsListUI : CommonPropsListUI
{
    private static FreeModePropsListUI _Instance;
    public new static FreeModePropsListUI Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new FreeModePropsListUI(LoadAssets("FreeModePropsListUI"));
                _Instance.SetParent(UITools.PopLayer);
                _Instance.HideUI();
            }
            return _Instance;
        }
    }

    public FreeModePropsListUI(GameObject _assets) : base(_assets)
    {
    }
}
