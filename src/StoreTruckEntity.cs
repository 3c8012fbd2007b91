/*
 * Represents one delivery truck: its image, a speech bubble and its data. It runs a single pooled
 * behavior. ChangeBehavior swaps behaviors by unhooking and exiting the old one before taking,
 * hooking and entering the new one. Update calls the combined frame delegate, which holds the
 * behavior's Update and, while a message is showing, the talk timer. Recovery passes control to
 * the manager, which removes the data from the store list and then calls CleanUp.
 */
using UnityEngine;

/// <summary>
/// 店铺卡车实体
/// </summary>
public class StoreTruckEntity
{
    // 管理器
    private StoreTruckMgr mgr;

    // 卡车资源
    private TruckImageUI assets;
    // 说话界面
    private TalkUI talkUI;
    // 卡车数据
    public StoreTruckEntityData data;
    // 说话时间
    private float talkTime;
    // 当前行为类型
    private BaseStoreTruckBehavior currBehavior;
    // 行为函
    private System.Action behaviorFun;

    // 移动速度
    public float moveSpeed = 200;

    public StoreTruckEntity(StoreTruckEntityData da, StoreTruckMgr _mgr)
    {
        mgr = _mgr;
        data = da;

        // 生成卡车形象
        assets = TruckImageUI.GetNewEntity();
        assets.SetAssets("catTruck");

        // 添加对话UI
        talkUI = TalkUI.GetNewEntity();
        talkUI.SetParent(assets.transfrom);
        talkUI.transfrom.localScale = Vector3.one;
        // The bubble is a child of the truck image, so it moves with the truck. It starts hidden.
        talkUI.transfrom.anchoredPosition = new Vector2(102, 135);
        talkUI.HideUI();
    }

    // 设置行为类型
    public void ChangeBehavior(StoreTruckBehaviorType type)
    {
        if (currBehavior != null)
        {
            // 防止 相同类型 行为
            if (currBehavior.type == type)
            {
                return;
            }

            // 清理当前行为
            behaviorFun -= currBehavior.Update;
            currBehavior.ExitBehavior();
            BaseStoreTruckBehavior.RecoveryBehavior(currBehavior);
        }

        // 获得新的行为
        currBehavior = BaseStoreTruckBehavior.GetBehavior(type);
        // 添加新行为的执行函数
        behaviorFun += currBehavior.Update;
        // 执行新行为的初始化
        currBehavior.EnterBehavior(this);
    }

    // 获得行为类型
    public StoreTruckBehaviorType GetCurrBehaviorType()
    {
        if (currBehavior == null)
        {
            // Reports wait when no behavior is set, such as before the first ChangeBehavior or
            // after CleanUp.
            return StoreTruckBehaviorType.wait;
        }

        return currBehavior.type;
    }

    // 说话
    public void ShowTalk(string str)
    {
        talkUI.SetTalkString(str);
        talkUI.ShowUI();

        // Each call restarts the timer at 1 second.
        talkTime = 1;

        // Removing first means repeated calls leave exactly one WaitTalkOver in the delegate.
        behaviorFun -= WaitTalkOver;
        behaviorFun += WaitTalkOver;
    }

    // 等待对白结束
    private void WaitTalkOver()
    {
        talkTime -= Time.deltaTime;
        if(talkTime <= 0)
        {
            talkUI.HideUI();

            behaviorFun -= WaitTalkOver;
        }
    }

    // 更新
    public void Update()
    {
        if(behaviorFun != null)
        {
            behaviorFun();
        }
    }

    // 设置父节点
    public void SetParent(RectTransform parent)
    {
        assets.SetParent(parent);
        assets.transfrom.localScale = Vector3.one;
    }

    // NPC行为结束了  直接回收
    public void Recovery()
    {
        // The manager removes this truck's data from the store list before calling CleanUp, which
        // nulls data.
        mgr.RecoveryTruck();
    }


    #region 数据层   属性  清理对象

    // 获得Transform
    public RectTransform transform
    {
        get
        {
            return assets.transfrom;
        }
    }

    // 清理对象
    public void CleanUp()
    {
        // 销毁当前行为
        if (currBehavior != null)
        {
            // The behavior exits first, because its exit may still use this truck, for example to
            // unsubscribe a listener. The UI and data are released after that.
            currBehavior.ExitBehavior();
            BaseStoreTruckBehavior.RecoveryBehavior(currBehavior);
            currBehavior = null;
        }

        // 销毁对白UI
        UITools.RecoveryUIEntity(talkUI);
        talkUI = null;

        // 销毁形象资源
        UITools.RecoveryUIEntity(assets);
        assets = null;

        // 清理卡车状态数据

        data.CleanUp();
        data = null;

        mgr = null;
        behaviorFun = null;
    }

    #endregion
}
