/*
 * Keeps the store's customer roster. Per-visitor records live in GameManager, and this class sorts
 * the obtained ones by type into visitorTypeDic, hands them out at random and takes them back.
 * ClassifyStoreVisitor rebuilds that pool from the records, so it must run after records change,
 * as InitStoreVisitor and the new-day refresh do. Each new day resets visit allowances, may drop
 * customers or win a new one based on the feedback level, and queues news and dialog steps through
 * GameFunctionBufferEventData. A separate pool holds every configured visitor id by type, obtained
 * or not.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class VisitorManager : BaseSingle<VisitorManager>
{
    /// <summary>
    /// Maps each type to the obtained visitors that can currently be drawn.
    /// GetRandomVisitorWithType removes entries and RecoveryVisitor returns them, so between
    /// rebuilds it is not the full roster.
    /// </summary>
    public Dictionary<int, List<StoreVisitorInfoData>> visitorTypeDic;// 种类数量
    /// <summary>
    /// Built only by ClassifyFairVisitor and null until then, so GetRandomFairVisitorIdWithType
    /// must not be called first.
    /// </summary>
    private Dictionary<int, List<int>> fairVisitorTypeDic;// 种类数量

    public VisitorManager()
    {
        visitorTypeDic = new Dictionary<int, List<StoreVisitorInfoData>>();
    }

    /// <summary>
    /// Sets the starting roster: every visitor of every region whose condition is -1 is marked
    /// obtained before the pool is built.
    /// </summary>
    public void InitStoreVisitor()
    {
        ConfigManager cm = BaseSingle<ConfigManager>.GetInstance();

        foreach (var id in cm.regionDic.Keys)
        {
            List<VisitorVO> list = cm.GetVisitorWithRegion(id);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].condition == -1)
                {
                    AddNewVisitor(list[i]);
                }
            }
        }
        ClassifyStoreVisitor();
    }
    
    public void ClassifyStoreVisitor()
    {
        // Clears first, so entries removed by draws or added by RecoveryVisitor are replaced by
        // exactly one entry per obtained record.
        visitorTypeDic.Clear();
        List<StoreVisitorInfoData> list = null;
        foreach (StoreVisitorInfoData sviDA in BaseSingle<GameManager>.GetInstance().GetStoreVisitorInfoDic().Values)
        {
            if (sviDA.IsGet)
            {
                if (!visitorTypeDic.TryGetValue(sviDA.vVO.type, out list))
                {
                    list = new List<StoreVisitorInfoData>();
                    visitorTypeDic.Add(sviDA.vVO.type, list);
                }
                list.Add(sviDA);
            }
        }
    }

    public void AddNewVisitor(int id)
    {
        AddNewVisitor(BaseSingle<ConfigManager>.GetInstance().GetVisitorVO(id));
    }

    /// <summary>
    /// Marks the stored record obtained and zeroes its counters but leaves visitorTypeDic alone;
    /// the visitor becomes drawable only after ClassifyStoreVisitor runs.
    /// </summary>
    public void AddNewVisitor(VisitorVO vVO)
    {
        StoreVisitorInfoData sviDA = BaseSingle<GameManager>.GetInstance().GetStoreVisitorInfoData(vVO.id);
        sviDA.IsGet = true;
        sviDA.Feedback = 0;
        sviDA.WaitPaymentCount = 0;
        sviDA.CantBuyPropscCount = 0;
    }

    public void VisitorComeInStore(StoreVisitorInfoData sviDA)
    {
        // 首次进店特效或者对话
        if (sviDA.IsNew)
        {
            // IsNew is cleared first, so the introduction, illustration entry and GET_NEW_VISITOR
            // event happen once per visitor.
            sviDA.IsNew = false;
            VisitorVO vVO = sviDA.vVO;

            // When novice conversation 179 is shown, the visitor popup waits until the
            // conversation UI hides; otherwise it is queued at once.
            if (BaseSingle<NoviceManager>.GetInstance().ShowNoviceConv(179, vVO))
            {
                ConversationUI.OnHide.AddListener(
                    e => { ShowNewVisitor(vVO); }
                );
            }
            else
            {
                ShowNewVisitor(vVO);
            }

            BaseSingle<GlobalDataManager>.GetInstance().AddVisitorIllustrations(sviDA.id);
            BaseSingle<EventManager>.GetInstance().Send("GET_NEW_VISITOR");
        }
    }

    private void ShowNewVisitor(VisitorVO vVO)
    {
        new GameFunctionBufferEventData()
        {
            // fun is called only after the popup completes, the first-visit cash from
            // TalentManager is added and the optional help tip is added.
            buffFun = fun =>
           {
               ShowNewVisitorUI.ShowShowNewVisitorUI(vVO);
               ShowNewVisitorUI.OnComplete.AddListener(e =>
               {
                   ShowNewVisitorUI.OnComplete.RemoveAllListener();
                   BaseSingle<GameManager>.GetInstance().AddStoreCurrency(StoreCurrencyType.金钱, BaseSingle<TalentManager>.GetInstance().Get顾客首次进店赠予的现金());
                   if (BaseSingle<NoviceManager>.GetInstance().ShowNoviceConvSP(11))
                   {
                       BaseSingle<NoviceManager>.GetInstance().AddHelpTips(1);
                   }
                   fun();
               });
           },
            buffName = "VisitorManager line:103"
        }.Send();
    }

    public StoreVisitorInfoData GetRandomVisitorWithType(int type)
    {
        List<StoreVisitorInfoData> list;
        if (visitorTypeDic.TryGetValue(type, out list) && list.Count > 0)
        {
            StoreVisitorInfoData sviDA = list[UnityEngine.Random.Range(0, list.Count)];
            // A visitor with visits left is taken out of the pool and charged one visit, so it
            // can't be drawn again until RecoveryVisitor returns it. One with VisitTimeMax of 0 or
            // less stays in the pool and is returned without a charge.
            if (sviDA.VisitTimeMax > 0)
            {
                sviDA.VisitTimeMax--;
                list.Remove(sviDA);
            }
            return sviDA;
        }
        return null;
    }

    public void RecoveryVisitor(StoreVisitorInfoData sviDA)
    {
        // Only visitors with visits left go back; e.g. VisitTimeMax 2 is drawn down to 1 and
        // returned, then drawn to 0 and left out, for two visits in total.
        if (sviDA.VisitTimeMax > 0)
        {
            List<StoreVisitorInfoData> list;
            if (!visitorTypeDic.TryGetValue(sviDA.vVO.type, out list))
            {
                list = new List<StoreVisitorInfoData>();
                visitorTypeDic.Add(sviDA.vVO.type, list);
            }
            list.Add(sviDA);
        }
    }

    public void RefreshVisitorStateInNewDay()
    {
        Dictionary<int, StoreVisitorInfoData> sviDic = BaseSingle<GameManager>.GetInstance().GetStoreVisitorInfoDic();
        List<StoreVisitorInfoData> isLostList = new List<StoreVisitorInfoData>();
        StoreVisitorInfoData sviDA;
        // Copies the region ids and walks them backward, so RemoveAt does not skip entries,
        // keeping only regions with Has地区顾客流失保护.
        List<int> allRegion = new List<int>(BaseSingle<ConfigManager>.GetInstance().regionDic.Keys);
        for (int i = allRegion.Count - 1; i >= 0; i--)
        {
            if (!BaseSingle<StoreEffectExecuteManager>.GetInstance().Has地区顾客流失保护(allRegion[i]))
            {
                allRegion.RemoveAt(i);
            }
        }
        int lastCount = 0;
        foreach (var sviDA2 in sviDic.Values)
        {
            // Obtained visitors in kept regions get a fresh VisitTimeMax and are counted at once;
            // the rest become loss candidates in isLostList.
            if (sviDA2.IsGet)
            {
                if (!allRegion.Contains(sviDA2.vVO.region))
                {
                    isLostList.Add(sviDA2);
                }
                else
                {
                    sviDA2.VisitTimeMax = sviDA2.vVO.visitTimeMax;
                    lastCount++;
                }
            }
        }

        // Story mode acts only when CurrGuideData is null; free mode is gated by the IsLostVisitor
        // and IsGetVisitor flags instead of difficulty.
        if(BaseSingle<GameManager>.GetInstance().GameMode == GameModeType.StoryMode && BaseSingle<GameManager>.GetInstance().CurrGuideData == null)
        {
            int fLevel = BaseSingle<FeedbackManager>.GetInstance().GetFeedbackLevel();
            if (fLevel < 0)
            {
                // 根据评价流失顾客
                if (BaseSingle<GameManager>.GetInstance().StoryDifficulty != StoryDifficultyType.轻松)
                {
                    // The effect is added to the negative level, and one random candidate is lost
                    // per step still below zero; e.g. level -3 with effect 1 loses up to two
                    // visitors. On 轻松 none are lost.
                    fLevel += BaseSingle<StoreEffectExecuteManager>.GetInstance().Get差评流失顾客的效果();
                    for (; fLevel < 0; fLevel++)
                    {
                        if (isLostList.Count <= 0)
                            break;
                        sviDA = isLostList[UnityEngine.Random.Range(0, isLostList.Count)];
                        isLostList.Remove(sviDA);
                        sviDA.IsGet = false;
                        LoseVisitor(sviDA.vVO);
                    }
                }
            }
            else if (fLevel > 0)
            {
                // 根据评价吸引新顾客
                int v1 = fLevel * 30 + BaseSingle<StoreEffectExecuteManager>.GetInstance().Get好评吸引新顾客的几率();
                // The chance in percent is fLevel * 30 plus Get好评吸引新顾客的几率, halved with integer
                // division on 困难; e.g. level 2 with bonus 10 gives 70, or 35 on 困难, and 100 or
                // more always succeeds.
                if (BaseSingle<GameManager>.GetInstance().StoryDifficulty == StoryDifficultyType.困难)
                {
                    v1 = v1 / 2;
                }
                if (UnityEngine.Random.Range(0, 100) < v1)
                {
                    // At most one visitor is gained per day; a null pick means no candidate
                    // exists, and nothing happens.
                    VisitorVO vVO = FinVisitor();
                    if (vVO != null)
                    {
                        BaseSingle<VisitorManager>.GetInstance().AddNewVisitor(vVO);
                        GetVisitor(vVO);
                    }
                }
            }
        }
        else if(BaseSingle<GameManager>.GetInstance().GameMode == GameModeType.FreeMode)
        {
            int fLevel = BaseSingle<FeedbackManager>.GetInstance().GetFeedbackLevel();
            GameFreeModeData gFreeData = BaseSingle<GameManager>.GetInstance().GameFree;
            if (gFreeData.IsLostVisitor && fLevel < 0)
            {
                // 根据评价流失顾客
                fLevel += BaseSingle<StoreEffectExecuteManager>.GetInstance().Get差评流失顾客的效果();
                for (; fLevel < 0; fLevel++)
                {
                    if (isLostList.Count <= 0)
                        break;
                    sviDA = isLostList[UnityEngine.Random.Range(0, isLostList.Count)];
                    isLostList.Remove(sviDA);
                    sviDA.IsGet = false;
                    LoseVisitor(sviDA.vVO);
                }
            }
            else if(gFreeData.IsGetVisitor && fLevel > 0)
            {
                // 根据评价吸引新顾客
                int v1 = fLevel * 30 + BaseSingle<StoreEffectExecuteManager>.GetInstance().Get好评吸引新顾客的几率();
                if (UnityEngine.Random.Range(0, 100) < v1)
                {
                    VisitorVO vVO = FinVisitor();
                    if (vVO != null)
                    {
                        BaseSingle<VisitorManager>.GetInstance().AddNewVisitor(vVO);
                        GetVisitor(vVO);
                    }
                }
            }
        }

        // Candidates that were not lost stay: they get a fresh VisitTimeMax and join lastCount.
        // lastCount thus ends as the number of obtained visitors kept, not counting a newly gained
        // one.
        foreach (var sviDA2 in isLostList)
        {
            sviDA2.VisitTimeMax = sviDA2.vVO.visitTimeMax;
            lastCount++;
        }

		// The pool is rebuilt last, so lost visitors leave it and a gained one enters it.
		ClassifyStoreVisitor();

        //主线模式
        if(BaseSingle<GameManager>.GetInstance().GameMode == GameModeType.StoryMode)
        {
            // With at least 30 kept visitors in story mode, supplier 7 opens; removing scene NPC
            // 110 stops this from firing again while that NPC is absent.
            if(lastCount >= 30)
            {
                //开放新的供应商
                if (BaseSingle<SceneManager>.GetInstance().HasSceneNpc(110))
                {
                    BaseSingle<GameManager>.GetInstance().OpenNewSupplier(7);
                    BaseSingle<SceneManager>.GetInstance().RemoveSceneNpc(110);
                }
            }
        }
        
    }

    /// <summary>
    /// Candidates are configured visitors that have a record but are not obtained, plus visitors
    /// with no record whose purchaseLv is 1 or matches the discovery level; level 5 admits every
    /// unrecorded visitor. E.g. level 3 admits unrecorded visitors of level 1 and 3. Returns a
    /// uniform random pick, or null.
    /// </summary>
    private VisitorVO FinVisitor()
    {
        List<VisitorVO> allCanUseList = new List<VisitorVO>();
        Dictionary<int, VisitorVO> visitorList = BaseSingle<ConfigManager>.GetInstance().visitorDic;
        Dictionary<int, StoreVisitorInfoData> sviDic = BaseSingle<GameManager>.GetInstance().GetStoreVisitorInfoDic();
        int level = BaseSingle<StoreEffectExecuteManager>.GetInstance().Get发掘顾客等级等级();
        StoreVisitorInfoData sviDA;
        foreach(var vVO in visitorList.Values)
        {
            if(!sviDic.TryGetValue(vVO.id, out sviDA))
            {
                // 不再storevistor中，
                if (vVO.purchaseLv == 1)
                {
                    // 默认拿取等级为1的
                    allCanUseList.Add(vVO);
                }
                else
                {
                    if (level == 5 || vVO.purchaseLv == level)
                    {
                        allCanUseList.Add(vVO);
                    }
                }
            }
            else
            {
                // 在
                if (!sviDA.IsGet)
                {
                    allCanUseList.Add(vVO);
                }
            }
        }

        if (allCanUseList.Count > 0)
        {
            return allCanUseList[UnityEngine.Random.Range(0, allCanUseList.Count)];
        }

        return null;
    }

    private void LoseVisitor(VisitorVO vVO)
    {
        ConfigManager cm = BaseSingle<ConfigManager>.GetInstance();
        // Opponent id 1 is left out of the draw, while GetVisitor always uses it as the shop name.
        List<int> allOpponent = new List<int>(BaseSingle<ConfigManager>.GetInstance().opponentDic.Keys);
        allOpponent.Remove(1);
        NewsVO nVO = cm.GetNewsVO(9999);
        RegionVO rVO = cm.GetRegionVO(vVO.region);
        OpponentVO oVO = cm.GetOpponentVO(allOpponent[UnityEngine.Random.Range(0, allOpponent.Count)]);
        // Two steps are queued in order: the news popup with its placeholders filled from the
        // region, visitor and opponent names, then a dialog whose endTips text has [shopName]
        // replaced. Each step calls fun when it completes.
        new GameFunctionBufferEventData()
        {
            buffFun = fun =>
            {
                Dictionary<string, string> ks = new Dictionary<string, string>();
                ks["[regionName]"] = rVO.name;
                ks["[newVisitorName]"] = vVO.name;
                ks["[shopName]"] = oVO.name;
                NewsUI.ShowNewsUI(nVO, ks);
                NewsUI.SetVisitorImage(vVO.icon);
                NewsUI.OnComplete.AddListener((e) =>
                {
                    NewsUI.OnComplete.RemoveAllListener();
                    fun();
                });
            },
            buffName = "OfficeAdvExecuteManager line:126"
        }.Send();

        string tipStr = nVO.endTips;
        tipStr = tipStr.Replace("[shopName]", oVO.name);

        new GameFunctionBufferEventData()
        {
            buffFun = fun =>
            {
                DialogUI.ShowDialog(BaseSingle<ConfigManager>.GetInstance().gameTextDic["c_52"], tipStr,
                       obj =>
                       {
                           fun();
                       });
            },
            buffName = "OfficeAdvExecuteManager line:145"
        }.Send();
    }

    /// <summary>
    /// Mirrors LoseVisitor for a gained visitor: same news entry, opponent 1 as the shop name, and
    /// beginTips instead of endTips.
    /// </summary>
    private void GetVisitor(VisitorVO vVO)
    {
        ConfigManager cm = BaseSingle<ConfigManager>.GetInstance();
        NewsVO nVO = cm.GetNewsVO(9999);
        RegionVO rVO = cm.GetRegionVO(vVO.region);
        OpponentVO oVO = cm.GetOpponentVO(1);
        new GameFunctionBufferEventData()
        {
            buffFun = fun =>
            {
                Dictionary<string, string> ks = new Dictionary<string, string>();
                ks["[regionName]"] = rVO.name;
                ks["[newVisitorName]"] = vVO.name;
                ks["[shopName]"] = oVO.name;
                NewsUI.ShowNewsUI(nVO, ks);
                NewsUI.SetVisitorImage(vVO.icon);
                NewsUI.OnComplete.AddListener((e) =>
                {
                    NewsUI.OnComplete.RemoveAllListener();
                    fun();
                });
            },
            buffName = "OfficeAdvExecuteManager line:126"
        }.Send();

        string tipStr = nVO.beginTips;
        tipStr = tipStr.Replace("[shopName]", oVO.name);

        new GameFunctionBufferEventData()
        {
            buffFun = fun =>
            {
                DialogUI.ShowDialog(BaseSingle<ConfigManager>.GetInstance().gameTextDic["c_52"], tipStr,
                       obj =>
                       {
                           fun();
                       });
            },
            buffName = "OfficeAdvExecuteManager line:145"
        }.Send();
    }

    /// <summary>
    /// Replaces the pool on each call, grouping every configured visitor id by type, whether
    /// obtained or not.
    /// </summary>
    public void ClassifyFairVisitor()
    {
        Dictionary<int, VisitorVO> visitorList = BaseSingle<ConfigManager>.GetInstance().visitorDic;
        fairVisitorTypeDic = new Dictionary<int, List<int>>();
        List<int> list = null;
        foreach (VisitorVO vVO in visitorList.Values)
        {
            if (!fairVisitorTypeDic.TryGetValue(vVO.type, out list))
            {
                list = new List<int>();
                fairVisitorTypeDic.Add(vVO.type, list);
            }
            list.Add(vVO.id);
        }
    }

    public int GetRandomFairVisitorIdWithType(int type)
    {
        List<int> list;
        // Returns 0 for an unknown type. A present list is never empty, since lists are created
        // only when an id is added to them.
        if (fairVisitorTypeDic.TryGetValue(type, out list))
        {
            return list[UnityEngine.Random.Range(0, list.Count)];
        }
        return 0;
    }
}
