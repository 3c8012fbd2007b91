using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 界面管理：画布 "Canvas"（场景里有就用，没有就创建）和它下面的各层，
/// 按名字创建（通过 UITools 注册的创建方法，每个名字只创建一次）、显示、隐藏界面。
/// 层（从后到前）：SceneLayer, UILayer, PopLayer, TipsLayer, BlackScreenLayer, PoolLayer
/// （UITools.InitUITools 再调整 PoolLayer/SceneLayer 到最后面，TipsLayer/BlackScreenLayer 到最前面）。
/// </summary>
public class UIManager : BaseSingle<UIManager>
{
    public static readonly string[] LayerNames = { "SceneLayer", "UILayer", "PopLayer", "TipsLayer", "BlackScreenLayer", "PoolLayer" };

    /// <summary>
    /// The canvas design size (portrait).
    /// </summary>
    public static readonly Vector2 ReferenceResolution = new Vector2(720f, 1280f);

    private RectTransform canvas;
    public CanvasScaler canvasScaler;

    public RectTransform UILayer;
    public RectTransform PopLayer;

    private Dictionary<string, RectTransform> layerDic = new Dictionary<string, RectTransform>();
    private Dictionary<string, BaseUI> uiDic = new Dictionary<string, BaseUI>();
    private Func<string, BaseUI> createUIDelegate;

    public UIManager()
    {
        InitCanvas();
    }

    private void InitCanvas()
    {
        GameObject canvasObj = GameObject.Find("Canvas");
        if (canvasObj == null)
        {
            canvasObj = new GameObject("Canvas", typeof(RectTransform));
        }
        if (canvasObj.GetComponent<Canvas>() == null)
        {
            canvasObj.AddComponent<Canvas>();
        }
        canvasScaler = canvasObj.GetComponent<CanvasScaler>();
        if (canvasScaler == null)
        {
            canvasScaler = canvasObj.AddComponent<CanvasScaler>();
            canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
            canvasScaler.referenceResolution = ReferenceResolution;
        }
        canvas = canvasObj.transform as RectTransform;
        if (canvas == null)
        {
            canvas = canvasObj.AddComponent<RectTransform>();
        }

        foreach (string name in LayerNames)
        {
            Transform t = canvas.Find(name);
            RectTransform layer = t as RectTransform;
            if (layer == null)
            {
                // Each layer fills the whole canvas.
                GameObject go = new GameObject(name, typeof(RectTransform));
                layer = go.transform as RectTransform;
                layer.SetParent(canvas, false);
                layer.anchorMin = Vector2.zero;
                layer.anchorMax = Vector2.one;
                layer.anchoredPosition = Vector2.zero;
                layer.sizeDelta = Vector2.zero;
                layer.localScale = Vector3.one;
            }
            layerDic[name] = layer;
        }
        UILayer = layerDic["UILayer"];
        PopLayer = layerDic["PopLayer"];
    }

    /// <summary>
    /// The named layer under the canvas, or null for an unknown name.
    /// </summary>
    public RectTransform GetLayer(string name)
    {
        RectTransform layer;
        layerDic.TryGetValue(name, out layer);
        return layer;
    }

    /// <summary>
    /// fun(name) builds the screen called name; UITools registers its CreateUI here.
    /// </summary>
    public void RegisteredUICreateDelegate(Func<string, BaseUI> fun)
    {
        createUIDelegate = fun;
    }

    /// <summary>
    /// Shows the screen: made on the first call (hung under UILayer when no layer is given), moved
    /// under layer when one is given, put in front of its siblings and shown.
    /// </summary>
    public void ShowUI(string name)
    {
        ShowUI(name, null);
    }

    public void ShowUI(string name, Transform layer)
    {
        BaseUI ui;
        if (!uiDic.TryGetValue(name, out ui))
        {
            if (createUIDelegate == null)
            {
                throw new Exception("UI Error : no create delegate registered, cannot create \"" + name + "\"");
            }
            ui = createUIDelegate(name);
            if (ui == null)
            {
                throw new Exception("UI Error : cannot create \"" + name + "\"");
            }
            uiDic.Add(name, ui);
            if (layer == null)
            {
                layer = UILayer;
            }
        }
        if (layer != null && ui.parent != layer)
        {
            ui.SetParent(layer);
        }
        ui.transfrom.SetAsLastSibling();
        ui.ShowUI();
    }

    /// <summary>
    /// Hides the screen if it exists and is shown.
    /// </summary>
    public void HideUI(string name)
    {
        BaseUI ui;
        if (uiDic.TryGetValue(name, out ui) && IsShowing(ui))
        {
            ui.HideUI();
        }
    }

    //隐藏所有显示中的界面
    public void HideAllUI()
    {
        List<BaseUI> list = new List<BaseUI>(uiDic.Values);
        foreach (BaseUI ui in list)
        {
            if (IsShowing(ui))
            {
                ui.HideUI();
            }
        }
    }

    /// <summary>
    /// The screen made under name, or null if it was never shown.
    /// </summary>
    public BaseUI GetUIByName(string name)
    {
        BaseUI ui;
        uiDic.TryGetValue(name, out ui);
        return ui;
    }

    private static bool IsShowing(BaseUI ui)
    {
        // Some screens switch their object on and off themselves instead of through BaseUI.
        return ui.isShow || (ui.gameObject != null && ui.gameObject.activeSelf);
    }
}
