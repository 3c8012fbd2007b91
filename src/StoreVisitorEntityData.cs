/*
 * Carries the live state of one visitor in the store and routes that visitor's effects.
 * InitVisitorEffect reads the effects configured on sviDA.vVO and subscribes each one's
 * ExecuteEffect to one of four delegate slots by trigger id. The four Execute methods then run a
 * slot with this visitor as the argument and report whether any handler was bound.
 * effectExecuteData is a string-keyed store for intermediate values during effect execution.
 * InitVisitorEffect must run before HasVisitorEffect or any execute-data method, since it creates
 * the list and dictionary they use.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
/// <summary>
/// 店铺顾客实体数据
/// </summary>
public class StoreVisitorEntityData : BaseVO
{
    public StoreVisitorInfoData sviDA;

    /// <summary>
    /// 当前楼层
    /// </summary>
    public int floorIndex;

    /// <summary>
    /// 当前层里面的具体位置
    /// </summary>
    public int layerIndex;


    /// <summary>
    /// 等待结账时间
    /// </summary>
    public float paymentTime;

    /// <summary>
    /// 购买力，假如0完全不会购买
    /// </summary>
    public int purchase;

    /// <summary>
    /// None of these collections is created in this class. CleanUp clears and drops each one that
    /// is non-null.
    /// </summary>
    public List<StoreCaseBoxEntityData> targetList;
    public Dictionary<int, int> shoppingDic;
    public Dictionary<int, int> failDic;
    public Dictionary<StoreInsideCaseEntityData, int> visitCaseDic;
    public List<FeedbackData> feedbackList;



    /// <summary>
    /// Each slot is a multicast delegate, so several effects with the same trigger all run, in the
    /// order InitVisitorEffect added them.
    /// </summary>
    private Action<StoreVisitorEntityData> createFun;
    private Action<StoreVisitorEntityData> shoppingFun;
    private Action<StoreVisitorEntityData> visitCaseFun;
    private Action<StoreVisitorEntityData> paymentFun;


    private Dictionary<string, object> effectExecuteData;
    private List<StoreEffectType> effectTypeList;

    private EventDispatcher<EventData> onCleanUpDispatcher;
    public EventDispatcher<EventData> OnCleanUp
    {
        get
        {
            // The dispatcher is created lazily on first access, so it exists only if some code has
            // read OnCleanUp, and CleanUp fires it only then.
            if (onCleanUpDispatcher == null)
            {
                onCleanUpDispatcher = new EventDispatcher<EventData>();
            }
			
			return onCleanUpDispatcher;
		}
	}
	
	
    private EventDispatcher<EventData> onStateUpdateDispatcher;
    public EventDispatcher<EventData> OnStateUpdate
    {
        get
        {
            if (onStateUpdateDispatcher == null)
            {
                onStateUpdateDispatcher = new EventDispatcher<EventData>();
            }

            return onStateUpdateDispatcher;
        }
    }


    /// <summary>
    /// 驱动状态更新
    /// </summary>
    public void DispatcherStateUpdate()
    {
        // This checks the field rather than the OnStateUpdate property, so updating without any
        // listener does not create a dispatcher. With no listener, the call does nothing.
        if (onStateUpdateDispatcher != null)
        {
            onStateUpdateDispatcher.Dispatcher(null);
        }
    }


    /// <summary>
    /// 初始化顾客特有的效果
    /// </summary>
    public void InitVisitorEffect()
    {
        // Resetting the slots first makes a repeat call replace earlier bindings instead of adding
        // the same handlers twice.
        createFun = null;
        shoppingFun = null;
        visitCaseFun = null;
        paymentFun = null;

        effectExecuteData = new Dictionary<string, object>();
        effectTypeList = new List<StoreEffectType>();

        // When the condition fails, the list stays empty and no slot is bound, so every Execute
        // method and HasVisitorEffect returns false.
        if (sviDA.vVO.IsSuccessCondition)//带效果
        {

            //初始化触发行为
            foreach (var baseEff in sviDA.vVO.effectList)
            {

                // The type is recorded before the trigger switch, so an effect whose triggerID is
                // not 1 to 4 still counts for HasVisitorEffect but runs on no trigger.
                effectTypeList.Add(baseEff.type);

                VisitorEffectValueData visitorEffect = baseEff.effectValue as VisitorEffectValueData;
                switch (visitorEffect.triggerID)
                {
                    case 1:
                        createFun += visitorEffect.ExecuteEffect;
                        break;
                    case 2:
                        shoppingFun += visitorEffect.ExecuteEffect;
                        break;
                    case 3:
                        visitCaseFun += visitorEffect.ExecuteEffect;
                        break;
                    case 4:
                        paymentFun += visitorEffect.ExecuteEffect;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// 执行创建时的行为
    /// </summary>
    public bool ExecuteCreateFun()
    {
        // The result is true when at least one handler was bound, not whether the effect changed
        // anything. The other three Execute methods work the same way.
        if (createFun != null)
        {
            createFun(this);

            return true;
        }

        return false;
    }
    /// <summary>
    /// 执行选择商品时行为
    /// </summary>
    public bool ExecuteShoppingFun() {
        if (shoppingFun != null)
        {
            shoppingFun(this);

            return true;
        }

        return false;
    }

    /// <summary>
    /// 执行选择到道具架时行为
    /// </summary>
    public bool ExecuteVisitCaseFun()
    {
        if (visitCaseFun != null)
        {
            visitCaseFun(this);

            return true;
        }

        return false;
    }

    /// <summary>
    /// 执行结账时行为
    /// </summary>
    public bool ExecutePaymentFun()
    {
        if (paymentFun != null)
        {
            paymentFun(this);

            return true;
        }

        return false;
    }


    /// <summary>
    /// 是否拥有一个触发效果
    /// </summary>
    public bool HasVisitorEffect(StoreEffectType type)
    {
        return effectTypeList.Contains(type);
    }


    /// <summary>
    /// 设置执行中间数据
    /// </summary>
    public void SetExecuteData(string key, object value)
    {
        // This overwrites an existing key instead of throwing as Dictionary.Add would on a
        // duplicate.
        if (effectExecuteData.ContainsKey(key))
        {
            effectExecuteData[key] = value;
        }
        else
        {
            effectExecuteData.Add(key, value);
        }
    }

    /// <summary>
    /// 是否拥有执行数据
    /// </summary>
    public bool HasExecuteData(string key)
    {
        return effectExecuteData.ContainsKey(key);
    }

    /// <summary>
    /// 获得执行中间数据
    /// </summary>
    public T GetExecuteData<T>(string key)
    {
        object result;
        if (!effectExecuteData.TryGetValue(key, out result))
        {
            // A missing key gives default(T), which can't be told apart from a stored default.
            // TryGetExecuteData separates the two cases.
            return default(T);
        }

        // The cast throws InvalidCastException when the stored object is not a T. A boxed value
        // type must be read back as its exact type, so an int stored here can't be read as a
        // float.
        return (T)result;
    }

    /// <summary>
    /// 获得执行中间数据
    /// </summary>
    public bool TryGetExecuteData<T>(string key, out T value)
    {
        object result;
        if (!effectExecuteData.TryGetValue(key, out result))
        {
            value = default(T);

            return false;
        }

        value = (T)result;

        return true;
    }

    /// <summary>
    /// 移除执行数据
    /// </summary>
    public void RemoveExecuteData(string key)
    {
        if (effectExecuteData.ContainsKey(key))
        {
            effectExecuteData.Remove(key);
        }
    }


    /// <summary>
    /// 清除访问数据
    /// </summary>
    public void CleanUpExecuteData() {
        effectExecuteData.Clear();
    }


    public override void CleanUp()
    {
        base.CleanUp();
        if (shoppingDic != null)
        {
            shoppingDic.Clear();
            shoppingDic = null;
        }

        if (targetList != null)
        {
            targetList.Clear();
            targetList = null;
        }

        if (visitCaseDic != null)
        {
            visitCaseDic.Clear();
            visitCaseDic = null;
        }

        if (failDic != null)
        {
            failDic.Clear();
            failDic = null;
        }

        if (feedbackList != null) {
            feedbackList.Clear();
            feedbackList = null;
        }

        sviDA = null;
        createFun = null;
        shoppingFun = null;
        visitCaseFun = null;
        paymentFun = null;

        if (effectExecuteData!=null) {
            effectExecuteData.Clear();
            effectExecuteData = null;
        }

        if (effectTypeList != null) {
            effectTypeList.Clear();
            effectTypeList = null;
        }

        // The state-update dispatcher is cleaned up without being fired.
        if (onStateUpdateDispatcher != null) {
            onStateUpdateDispatcher.CleanUp();
            onStateUpdateDispatcher = null;
        }


        // This fires after every other field is cleared and before its own dispatcher is dropped.
        // Listeners are told once, with null event data, and see the visitor already emptied.
        if (onCleanUpDispatcher != null) {
            onCleanUpDispatcher.Dispatcher(null);
            onCleanUpDispatcher.CleanUp();
            onCleanUpDispatcher = null;
        }

    }
}
