/*
 * Stocks a store's boxes and plans its attacks on other stores during a fair. StartFair first
 * fills boxes with props, then subscribes to box-fix results and to the store's sell and heat rank
 * changes; StopFair removes those subscriptions. Each rank change rebuilds the target in
 * waitToRobGuestList or waitToDestructionBoxList and asks the execute manager to act on it.
 * Stocked or fixed boxes are queued in emptyCaseBoxList and ExecuteShelves is called so clerks can
 * shelve them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 仓库配置管理
/// </summary>
public class FairStoreDeployMgr
{
    private EventManager eventMgr;
    private FairStoreEntity storeEty;
    public FairStoreDeployMgr(FairStoreEntity _storeEty)
    {
        storeEty = _storeEty;
        eventMgr = BaseSingle<EventManager>.GetInstance();
       
    }
    public void StartFair()
    {
        InitStoreBox();
        eventMgr.AddListener("FAIR_FIX_BOX_RESULT", OnFixBoxResultHandle);
        storeEty.data.OnSellRankChange.AddListener(OnSellRankChnageHandle);
        storeEty.data.OnStoreHeatChange.AddListener(OnHeatRankChangeHandle);
    }
    public void StopFair()
    {
        eventMgr.RemoveListener("FAIR_FIX_BOX_RESULT", OnFixBoxResultHandle);
        storeEty.data.OnSellRankChange.RemoveListener(OnSellRankChnageHandle);
        storeEty.data.OnStoreHeatChange.RemoveListener(OnHeatRankChangeHandle);
    }

    /// <summary>
    /// 销量变化了
    /// </summary>
    private void OnSellRankChnageHandle(EventData e)
    {
        DeployAttackStore();
        storeEty.executeMgr.ExecuteAttackStore();
    }

    /// <summary>
    /// 热度变化了
    /// </summary>
    private void OnHeatRankChangeHandle(EventData e)
    {
        DeployAttackStore();
        storeEty.executeMgr.ExecuteAttackStore();
    }

    /// <summary>
    /// 修好了商品盒处理
    /// </summary>
    private void OnFixBoxResultHandle(EventData e)
    {
        FairStoreBoxEntityData boxEtyDA = e.GetParameter<FairStoreBoxEntityData>("fsbDA");
        // Only fixes in this store matter; the first props not yet on sale go into the fixed box,
        // which is queued for shelving.
        if (boxEtyDA.storeIndex == storeEty.data.storeIndex)
        {
            foreach (FairPropsInfoData item in storeEty.data.propsList)
            {
                if (!item.IsOnSell)
                {
                    item.OnShelves(boxEtyDA);
                    boxEtyDA.SetProps(item);
                    storeEty.data.emptyCaseBoxList.Add(boxEtyDA.itemUI);
                    storeEty.executeMgr.ExecuteShelves();
                    break;
                }
            }
        }
    }
    /// <summary>
    /// 初始化货柜售卖的商品
    /// </summary>
    private void InitStoreBox()
    {
        // A copy is consumed so the store's own props list stays intact. Boxes and props are
        // paired in order until props run out: 3 boxes and 2 props stock the first two boxes and
        // leave the third untouched.
        List<FairPropsInfoData> propsList = new List<FairPropsInfoData>(storeEty.data.propsList);
        FairPropsInfoData _props;
        foreach (var item in storeEty.data.boxList)
        {
            if(propsList.Count <= 0)
            {
                break;
            }
            _props = propsList[0];
            propsList.Remove(_props);
            _props.OnShelves(item);
            item.SetProps(_props);
            storeEty.data.emptyCaseBoxList.Add(item.itemUI);
            
        }
        // Called once, after all stocked boxes are queued.
        storeEty.executeMgr.ExecuteShelves();
    }

    /// <summary>
    /// 部署攻击店铺
    /// </summary>
    public void DeployAttackStore()
    {
        // Both target lists are cleared, so only the newly drawn target remains.
        storeEty.data.waitToDestructionBoxList.Clear();
        storeEty.data.waitToRobGuestList.Clear();
        int sellStoreRank = storeEty.data.sellRank;
        int heatStoreRank = storeEty.data.heatRank;
        // A smaller sell rank number than heat rank number leads to robbing guests; an equal or
        // larger one leads to destroying a box.
        if (sellStoreRank < heatStoreRank)
        {
            DeployRobGuest();
        }
        else
        {
            DeployDestructionBox();
        }
    }
    /// <summary>
    /// 部署抢顾客任务
    /// </summary>
    private void DeployRobGuest()
    {
        Dictionary<int, int> storeRankDic = new Dictionary<int, int>();
        storeRankDic[1] = 65;
        storeRankDic[2] = 20;
        storeRankDic[3] = 10;
        storeRankDic[4] = 5;
        // The roll from 0 to 99 is walked through weights 65, 20, 10 and 5 for ranks 1 to 4. A
        // roll of 70 passes rank 1 (70 ≥ 65), drops to 5 and picks rank 2; rolls 0 to 64 pick rank
        // 1, and rolls 95 to 99 pick rank 4.
        int randomValue = UnityEngine.Random.Range(0, 100);
        int storeRank = 0;
        foreach(var storeRankKey in storeRankDic.Keys)
        {
            if(randomValue < storeRankDic[storeRankKey])
            {
                storeRank = storeRankKey;
                break;
            }
            randomValue -= storeRankDic[storeRankKey];
        }

        // Drawing the store's own heat rank means no target this time; the check also keeps the
        // store itself out of the filtered list.
        if(storeRank != storeEty.data.heatRank)
        {
            //打算从该等级的做过店铺中选择,但是该店铺已经在防御则排除
            List<FairStoreEntityData> storeList = new List<FairStoreEntityData>(BaseSingle<FairManager>.GetInstance().storeList);
            for(int i = storeList.Count - 1; i >= 0; i--)
            {
                if(storeList[i].heatRank != storeRank)
                {
                    storeList.RemoveAt(i);
                }
            }
            FairStoreEntityData _da;
            // Random stores already marked isRobGuest are discarded one by one; at most one store
            // is queued, and none if all are taken.
            while(storeList.Count > 0)
            {
                _da = storeList[UnityEngine.Random.Range(0, storeList.Count)];
                if (!_da.isRobGuest)
                {
                    storeEty.data.waitToRobGuestList.Add(_da);
                    break;
                }
                else
                {
                    storeList.Remove(_da);
                }
            }
        }
    }
    /// <summary>
    /// 部署拆掉货柜
    /// </summary>
    private void DeployDestructionBox()
    {
        Dictionary<int, int> storeRankDic = new Dictionary<int, int>();
        storeRankDic[1] = 65;
        storeRankDic[2] = 20;
        storeRankDic[3] = 10;
        storeRankDic[4] = 5;
        int randomValue = UnityEngine.Random.Range(0, 100);
        int storeRank = 0;
        foreach (var storeRankKey in storeRankDic.Keys)
        {
            if (randomValue < storeRankDic[storeRankKey])
            {
                storeRank = storeRankKey;
                break;
            }
            randomValue -= storeRankDic[storeRankKey];
        }

        // As with robbing, but by sell rank; a roll equal to this store's sell rank yields no
        // target.
        if(storeRank != storeEty.data.sellRank)
        {
            //打算从该等级的做过店铺中选择,但是该店铺已经在防御则排除
            List<FairStoreEntityData> storeList = new List<FairStoreEntityData>(BaseSingle<FairManager>.GetInstance().storeList);
            for (int i = storeList.Count - 1; i >= 0; i--)
            {
                if (storeList[i].sellRank != storeRank)
                {
                    storeList.RemoveAt(i);
                }
            }
            FairStoreEntityData _da;
            if (storeList.Count > 0)
            {
                List<FairStoreBoxEntityData> boxList;
                FairStoreBoxEntityData boxDA;
                // Only one random store is tried. Within it, random boxes are drawn until one is
                // incomplete and not destroyed; otherwise nothing is queued.
                _da = storeList[UnityEngine.Random.Range(0, storeList.Count)];
                boxList = new List<FairStoreBoxEntityData>(_da.boxList);
                while(boxList.Count > 0)
                {
                    boxDA = boxList[UnityEngine.Random.Range(0, boxList.Count)];
                    if(boxDA.isInComplete && !boxDA.isDestroy)
                    {
                        storeEty.data.waitToDestructionBoxList.Add(boxDA);
                        break;
                    }
                    else
                    {
                        boxList.Remove(boxDA);
                    }
                }
            }           
        }
    }
}
