/*
 * Represents one clerk in the store: it owns the clerk's image and talk bubble UI, a ClerkData, a
 * logical position and one current behavior from the BaseStoreClerkBehavior pool. Per-frame work
 * runs through the behaviorFun delegate, which Update invokes. It holds the current behavior's
 * Update and, while a bubble is up, WaitTalkOver. Behaviors call back in to change layer, talk,
 * gain experience and spend stamina. Spending stamina into tiredness refreshes the animation and
 * moveSpeed, whose setter pushes the speed to the current behavior.
 */
using UnityEngine;
using System;

public class StoreClerkEntity
{

    /// <summary>
    /// Manager that places this clerk on floors and layers and takes it back on Recovery.
    /// </summary>
    public StoreClerkMgr mgr;
    public ClerkImageUI assets;
    private TalkUI talkUI;

    public ClerkData clerkDA;

    /// <summary>
    /// Logical position, kept apart from the image's anchored position until
    /// ConfirmPositionToAssets copies it across.
    /// </summary>
    private Vector2 currPos;
    private float talkTime;

    /// <summary>
    /// When set, clicks on the clerk are ignored and the fair behavior skips positioning.
    /// </summary>
    public bool isFire;

    private BaseStoreClerkBehavior currBehavior;

    /// <summary>
    /// 层数
    /// </summary>
    public int layerIndex;
    /// <summary>
    /// Floor -1 counts as always visible in IsShowLayer.
    /// </summary>
    public int floorIndex;

    /// <summary>
    /// Default speed, replaced in the constructor by RefreshAssetsState.
    /// </summary>
    private float _moveSpeed = 200;

    /// <summary>
    /// Combined per-frame callbacks; subscribers are added and removed as behaviors and talk
    /// bubbles come and go.
    /// </summary>
    private Action behaviorFun;

    public StoreClerkEntity(ClerkData da, StoreClerkMgr _mgr)
    {
        mgr = _mgr;

        clerkDA = da;
        assets = ClerkImageUI.GetNewEntity();
        assets.SetData(clerkDA);
        assets.btn.onClick.AddListener(OnClerkClickHandle);
        assets.transfrom.localScale = Vector3.one;

        talkUI = TalkUI.GetNewEntity();
        talkUI.SetParent(assets.transfrom);
        talkUI.transfrom.localScale = Vector3.one;
        talkUI.transfrom.anchoredPosition = new Vector2(-50, 100);
        talkUI.HideUI();

        // Runs while currBehavior is still null, so the speed is set without being pushed to any
        // behavior.
        RefreshAssetsState();
    }

    #region 状态机
    public void ChangeBehavior(StoreClerkBehaviorType type)
    {
        if (currBehavior != null)
        {
            // Requesting the current type does nothing, so a running behavior is not restarted or
            // reset.
            if (currBehavior.type == type)
            {
                return;
            }
            // The old behavior is unsubscribed and exited before it goes back to the pool, so a
            // pooled instance is never updated.
            behaviorFun -= currBehavior.Update;
            currBehavior.ExitBehavior();
            BaseStoreClerkBehavior.RecoveryBehavior(currBehavior);
        }
        currBehavior = BaseStoreClerkBehavior.GetBehavior(type);
        behaviorFun += currBehavior.Update;
        currBehavior.EnterBehavior(this);
    }

    public BaseStoreClerkBehavior GetBehavior()
    {
        return currBehavior;
    }

    public StoreClerkBehaviorType GetCurrBehaviorType()
    {
        if (currBehavior == null)
        {
            // With no behavior yet, the clerk reports wait.
            return StoreClerkBehaviorType.wait;
        }
        return currBehavior.type;
    }

    /// <summary>
    /// 修改层数
    /// </summary>
    public void ChangeLayer(int _floor, int _layer)
    {
        mgr.SetClerkLayer(this, _floor, _layer);
    }

    public float GetPropsPosX(StoreCaseBoxEntityData boxEtyDA)
    {
        // Example: an item at X 500 gives 150 for an even caseIndex (500 - 20 - 330) and 480 for
        // an odd one.
        float targetX = boxEtyDA.itemUI.transfrom.anchoredPosition.x - 20f;
        if (boxEtyDA.caseIndex % 2 == 0)
        {
            targetX -= 330;
        }
        return targetX;
    }

    public float GetCasePosX(int caseIndex)
    {
        if (caseIndex % 2 == 0)
        {
            return -150;
        }
        else
        {
            return 150;
        }
    }

    public void Recovery()
    {
        clerkDA.CleanUp();
        mgr.RecoveryClerk(this);
    }

    public void Update()
    {
        if (behaviorFun != null)
        {
            behaviorFun();
        }
    }
    #endregion


    #region 对话
    /// <summary>
    /// 显示对话
    /// </summary>
    public void ShowTalk(int type)
    {
        if (IsShowLayer)
        {
            string str = StoreEntityTalkUtility.GetStoreTalk(type);
            // A returned "0" shows no bubble.
            if (str != "0")
            {
                ShowTalk(str);
            }
        }
    }

    private void ShowTalk(string str)
    {
        talkUI.SetTalkString(str);
        talkUI.ShowUI();

        // Each bubble lasts 1 second; removing before adding keeps WaitTalkOver subscribed once,
        // and a new talk restarts the timer.
        talkTime = 1;
        behaviorFun -= WaitTalkOver;
        behaviorFun += WaitTalkOver;
    }

    private void WaitTalkOver()
    {
        talkTime -= Time.deltaTime;
        if (talkTime <= 0)
        {
            talkUI.HideUI();
            behaviorFun -= WaitTalkOver;
        }
    }
    #endregion

    #region 经验
    /// <summary>
    /// 加经验
    /// </summary>
    public void AddExpWithId(int id)
    {
        int exp = BaseSingle<ConfigManager>.GetInstance().GetClerkExpInfoVO(id).addExp;
        AddExp(exp);
    }

    /// <summary>
    /// 加经验
    /// </summary>
    public void AddExp(int exp)
    {
        if (clerkDA.IsMaxLevel)
        {
            return;
        }
        if (!clerkDA.CanAddExp())
        {
            return;
        }
        // A true result queues a buffered function that shows conversation 117 and calls its
        // continuation only once that talk completes, clearing the completion listeners first.
        if (clerkDA.AddExp(exp))
        {
            new GameFunctionBufferEventData()
            {
                buffName = "StoreClerkEntity line:151",
                buffFun = (fun) =>
                {
                    ConversationUI.ShowConversationUI(clerkDA, 117, null);
                    ConversationUI.OnTalkComplete.AddListener((e) =>
                    {
                        ConversationUI.OnTalkComplete.RemoveAllListener();
                        fun();
                    });
                }
            }.Send();
            if (BaseSingle<GameManager>.GetInstance().HasGameFunction(GameFunctionType.办公室))
            {
                BaseSingle<NoviceManager>.GetInstance().ShowNoviceConv(156);
            }
        }
        else
        {
            if (IsShowLayer)
            {
                // Without a level change, a floating experience tip appears at currPos on the
                // clerk's parent and is returned after 1 second.
                RectTransform rtf = StoreEntityTipsUI.GetExpTipEntity();
                rtf.SetParent(assets.transfrom.parent);
                rtf.anchoredPosition = currPos;
                rtf.localScale = Vector3.one;
                StoreEntityTipsUI.RecoveryTipEntity(rtf, 1f);
            }
        }
    }
    #endregion

    #region 体力
    /// <summary>
    /// 消耗体力
    /// </summary>
    public void MinusHp(int id)
    {
        // The amount comes from the config entry for this id; the look and speed are refreshed
        // only when the clerk ends up tired.
        int miuns = BaseSingle<ConfigManager>.GetInstance().GetClerkHpInfoVO(id).addHP;
        clerkDA.MinusHp(miuns);
        if (clerkDA.IsTired)
        {
            RefreshAssetsState();
        }
    }

    public void RefreshAssetsState()
    {
        if (clerkDA.IsTired)
        {
            // Tired clerks get a separate animator controller from Resources; otherwise the
            // default animation is restored.
            assets.SetAnima(Resources.Load<RuntimeAnimatorController>("Anima/ani_clerkTiired"));
        }
        else
        {
            assets.InitAnima();
        }

        //疲劳时能力加成
        if (clerkDA.Has特殊癖好效果(StoreEffectType.癖好_疲劳时能力加成))
        {
            clerkDA.RefreshSkillEffect();
            clerkDA.RefreshValue();
        }

        //移动速度
        moveSpeed = ClerkFormulaUtility.StoreClerkMoveSpeed(clerkDA);
    }

    /// <summary>
    /// 刷新节日风格
    /// </summary>
    public void RefreshSkin()
    {
        // Checks run in order and the first active event picks the skin; -1 is used when none is
        // active.
        if (BaseSingle<OfficeFinanceExecuteManager>.GetInstance().Has圣诞活动())
        {
            assets.RenderSkin(clerkDA, 1);
        }
        else if (BaseSingle<OfficeFinanceExecuteManager>.GetInstance().Has新年活动())
        {
            assets.RenderSkin(clerkDA, 2);
        }
        else if (BaseSingle<OfficeFinanceExecuteManager>.GetInstance().Has防疫宣传())
        {
            assets.RenderSkin(clerkDA, 3);
        }
        else
        {
            assets.RenderSkin(clerkDA, -1);
        }
    }
    #endregion

    #region 显示
    public void SetParent(RectTransform parent)
    {
        assets.SetParent(parent);
        assets.transfrom.localScale = new Vector3(0.8f, 0.8f, 0.8f);
    }

    public bool IsShowLayer
    {
        get
        {
            // Used to skip talk bubbles and experience tips for clerks on floors not currently
            // shown.
            return floorIndex == -1
                || floorIndex == BaseSingle<MyStoreManager>.GetInstance().CurrFloorIndex;
        }
    }

    public RectTransform transform
    {
        get
        {
            return assets.transfrom;
        }
    }

    public float moveSpeed
    {
        get
        {
            return _moveSpeed;
        }
        set
        {
            _moveSpeed = value;
            // Pushing the change lets a behavior that is already moving use the new speed.
            if (currBehavior != null)
            {
                currBehavior.RefreshMoveSpeed();
            }
        }
    }
    #endregion

    #region 位置

    public void SetCurrPosition(Vector2 pos)
    {
        currPos = pos;
    }

    public Vector2 GetCurrPosition()
    {
        return currPos;
    }

    public void ConfirmPositionToAssets()
    {
        assets.transfrom.anchoredPosition = currPos;
    }
    #endregion


    #region
    private void OnClerkClickHandle()
    {
        if (isFire)
        {
            return;
        }
        EventData eData = new EventData("SHOW_STORE_ENTITY_INFO");
        eData.SetParameter("data", clerkDA);
        eData.Send();
        eData.CleanUp();
    }
    #endregion

    public void CleanUp()
    {
        // The behavior exits while the UI entities still exist, since exits such as the bag
        // behaviors reparent objects away from the clerk's transform.
        if (currBehavior != null)
        {
            currBehavior.ExitBehavior();
            BaseStoreClerkBehavior.RecoveryBehavior(currBehavior);
            currBehavior = null;
        }
        UITools.RecoveryUIEntity(talkUI);
        talkUI = null;
        assets.RecoveryPendant();
        UITools.RecoveryUIEntity(assets);
        assets.btn.onClick.RemoveListener(OnClerkClickHandle);
        assets = null;
        clerkDA = null;
        mgr = null;
        behaviorFun = null;
    }
}
