/*
 * Item views are built from a prefab instance whose root button raises OnClick. ShowUI attaches
 * that handler and HideUI detaches it, and CleanUp empties the click listeners and forgets the
 * last data before the base cleanup runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 通用列表的条目UI。列表按数据逐条创建(构造参数为条目预制体实例), 点击条目时派发 OnClick,
/// 子类重写 SetData / SetSelect 显示数据与选中状态。
/// </summary>
public class CommonBaseListItemUI : BaseCustomUI
{
    protected EventDispatcher<EventData> onClickDispatcher;//点击事件
    public EventDispatcher<EventData> OnClick
    {
        get
        {
            // Created on first access, so an item nobody subscribed to keeps a null dispatcher and
            // OnItemClickHandle skips dispatching.
            if (onClickDispatcher == null)
            {
                onClickDispatcher = new EventDispatcher<EventData>();
            }
            return onClickDispatcher;
        }
    }

    /// <summary>最近一次 SetData 的数据</summary>
    protected BaseVO itemData;
    /// <summary>是否选中</summary>
    protected bool isSelect;
    private Button btn_item;

    public CommonBaseListItemUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        // 条目根节点就是按钮
        btn_item = gameObject.GetComponent<Button>();
        if (btn_item == null)
        {
            // A prefab whose root has no Button still gets one, so btn_item is never null after
            // InitUI.
            btn_item = gameObject.AddComponent<Button>();
        }
    }

    /// <summary>
    /// 点击只在显示时生效, 隐藏的条目不会派发 OnClick。
    /// </summary>
    public override void ShowUI()
    {
        base.ShowUI();
        AddItemListener();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveItemListener();
    }

    private void AddItemListener()
    {
        // 先移除, 重复 ShowUI 不会叠加
        RemoveItemListener();
        btn_item.onClick.AddListener(OnItemClickHandle);
    }

    private void RemoveItemListener()
    {
        btn_item.onClick.RemoveListener(OnItemClickHandle);
    }

    private void OnItemClickHandle()
    {
        UITools.PlayBtnClickSFX();
        if (onClickDispatcher != null)
        {
            // Listeners receive null, not event data, so they must know which item was clicked
            // from their own closure.
            onClickDispatcher.Dispatcher(null);
        }
    }

    /// <summary>
    /// 设置数据, 子类重写以显示
    /// </summary>
    public virtual void SetData(BaseVO data)
    {
        itemData = data;
    }

    /// <summary>
    /// 设置选中状态, 子类重写以显示
    /// </summary>
    public virtual void SetSelect(bool boo)
    {
        isSelect = boo;
    }

    public override void CleanUp()
    {
        if (onClickDispatcher != null)
        {
            onClickDispatcher.RemoveAllListener();
        }
        itemData = null;
        base.CleanUp();
    }
}
