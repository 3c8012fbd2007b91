/*
 * Holds the state of one front-of-store facility slot and reacts when a facility is placed there,
 * finishes building or is removed. The left and right neighbours are fetched lazily from
 * MyStoreManager by index and cached, with the shared DefaultStoreFrontCaseEtyData instance
 * meaning "not looked up yet". Placing a counter gives that counter a back-reference to this slot.
 * Finishing a build may refresh the queue-complaint timer, register a manual counter as free, or
 * set up an automatic counter. Removal refreshes that timer when the removed facility carried the
 * matching effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class StoreFrontCaseEntityData : StoreBaseCaseEntityData
{
    /// <summary>
    /// 设施显示UI
    /// </summary>
    public StoreFrontCaseItemUI itemUI;


    /// <summary>
    /// 左侧其他设施个体数据
    /// </summary>
    public StoreFrontCaseEntityData leftCaseEtyDA
    {
        get
        {
            // Once a lookup runs, its result is cached, even a null one. CleanUp sets the field to
            // null, so no lookup happens again until InitEntityData puts the marker back.
            if (_leftCaseEtyDA == DefaultStoreFrontCaseEtyData)
            {
                // The neighbour on the left is the slot one index lower; for example, slot 3 looks
                // up slot 2.
                _leftCaseEtyDA = BaseSingle<MyStoreManager>.GetInstance().GetStoreFrontCaseEtyData(caseIndex - 1);
            }
            return _leftCaseEtyDA;
        }
    }
    private StoreFrontCaseEntityData _leftCaseEtyDA = StoreFrontCaseEntityData.DefaultStoreFrontCaseEtyData;

    /// <summary>
    /// 右侧其他设施个体数据
    /// </summary>
    public StoreFrontCaseEntityData rightCaseEtyDA
    {
        get
        {
            if (_rightCaseEtyDA == DefaultStoreFrontCaseEtyData)
            {
                _rightCaseEtyDA = BaseSingle<MyStoreManager>.GetInstance().GetStoreFrontCaseEtyData(caseIndex + 1);
            }
            return _rightCaseEtyDA;
        }
    }
    private StoreFrontCaseEntityData _rightCaseEtyDA = StoreFrontCaseEntityData.DefaultStoreFrontCaseEtyData;



    /// <summary>
    /// 是否是收银台（假的收银台也是收银台）
    /// 假的收银台也可提供导购服务
    /// </summary>
    public bool IsCounter
    {
        get
        {
            return function != null && function is SCBaseCounterFunctionData;
        }
    }

    /// <summary>
    /// 是否是手动收银台
    /// </summary>
    public bool IsManualCounter
    {
        get
        {
            return function != null && function is SCManualCounterFunctionData;
        }
    }

    /// <summary>
    /// 默认的前台设施个体数据（用于标记未获取的相邻设施）
    /// </summary>
    public static StoreFrontCaseEntityData DefaultStoreFrontCaseEtyData = new StoreFrontCaseEntityData();

    // ========================================== Function ==========================================
    public override void CleanUp()
    {
        base.CleanUp();
        itemUI = null;
        _leftCaseEtyDA = null;
        _rightCaseEtyDA = null;
    }

    public override void InitEntityData()
    {
        base.InitEntityData();
        itemUI = null;
        // Resetting to the marker keeps a pooled instance from reusing a neighbour from its
        // previous slot.
        _leftCaseEtyDA = DefaultStoreFrontCaseEtyData;
        _rightCaseEtyDA = DefaultStoreFrontCaseEtyData;
    }
    public override void SetCase(StoreCaseInfoData sciDA)
    {
        base.SetCase(sciDA);
        // Checked after base.SetCase, so the test applies to whatever function the base call left
        // in place.
        if (function is SCBaseCounterFunctionData)
        {
            (function as SCBaseCounterFunctionData).sfcEtyDA = this;
        }

        if (onCaseChangeDispatcher != null)
        {
            onCaseChangeDispatcher.Dispatcher(null);
        }
    }
    public override void UnSetCase()
    {
        if (HasCase())
        {
            MyStoreManager storeMgr = BaseSingle<MyStoreManager>.GetInstance();

            // Copied before base.UnSetCase, so the check below still sees the removed facility's
            // effects while the timer refresh runs after the removal.
            List<StoreEffectType> l1 = null;
            if (selfEffectDic != null)
            {
                l1 = new List<StoreEffectType>(selfEffectDic.Values);
            }

            base.UnSetCase();

            if (l1 != null)
            {
                if (l1.Contains(StoreEffectType.设施_前台设施_延长排队产生差评的时间))
                {
                    storeMgr.RefreshPaymentFeedbackTime();
                }
            }
        }
    }
    public override bool BuildingCase(float t)
    {
        bool isSuccess = base.BuildingCase(t);
        if (isSuccess)
        {
            if (selfEffectDic != null)
            {
                // Only a facility whose own effects include the extended queue-complaint time
                // triggers the payment feedback timer refresh.
                if (selfEffectDic.ContainsValue(StoreEffectType.设施_前台设施_延长排队产生差评的时间))
                {
                    BaseSingle<MyStoreManager>.GetInstance().RefreshPaymentFeedbackTime();
                }
            }
            // A manual counter is added to the manager's free list and the method returns here, so
            // the automatic-counter setup below is skipped for it.
            if (IsManualCounter)
            {
                SCManualCounterFunctionData sfDA = function as SCManualCounterFunctionData;
                BaseSingle<MyStoreManager>.GetInstance().freeCounterList.Add(sfDA);
                return isSuccess;
            }
            if (GetCaseFunctionType() == StoreCaseFunctionType.autoCounter)
            {
                (function as SCAutoCounterFunctionData).SetupCounter();
            }
        }
        return isSuccess;
    }
}
