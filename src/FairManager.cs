/*
 * Runs the fair event: it creates each day's fair entry (a scripted story fair or a randomly
 * generated free fair) and stores it in GameManager.GameFair. It checks on the fair day whether
 * the player can take part, and builds four stores (the player's at index 0, three opponents at 1
 * to 3) with their boxes, clerks, props and combos. While the fair runs, it turns box audiences
 * into crowd shares, visitor arrival timers, purchases and rankings. CleanFairStoreData closes the
 * fair; it reads the player's rank before it clears storeList, so InitFairStoreData must run first
 * and all per-store calls need storeList to be non-null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FairManager : BaseSingle<FairManager>
{
    /// <summary>
    /// Null until InitFairStoreData builds it. CleanFairStoreData sets it back to null, so the
    /// lookups below need an active fair.
    /// </summary>
    public List<FairStoreEntityData> storeList;
    /// <summary>
    /// Copied into the player's store by InitMyFairStoreData, so it has to be filled before
    /// InitFairStoreData runs.
    /// </summary>
    public List<ClerkData> attendClerkList = new List<ClerkData>();
    public List<PropsComboVO> propsComboList = new List<PropsComboVO>();

    GameManager gameMgr;

    public FairManager()
    {
        gameMgr = BaseSingle<GameManager>.GetInstance();
    }

    public void InitFreeModeData()
    {

    }

    /// <summary>
    /// In story mode a free fair is only offered once the scene has NPC 3 and no guide is active.
    /// In other modes it is offered every day.
    /// </summary>
    public void CheckGameFairInNewDay()
    {
        if (gameMgr.GameMode == GameModeType.StoryMode)
        {
            if (BaseSingle<SceneManager>.GetInstance().HasSceneNpc(3) && !gameMgr.HasGuide())
            {
                CreateFreeFairData();
            }
        }
        else
        {
            CreateFreeFairData();
        }
    }

    /// <summary>
    /// Joining is possible when no fair exists or the current one is not yet signed.
    /// </summary>
    public bool CanJoinFair()
    {
        GameFairData gfDA = gameMgr.GameFair;
        return gfDA == null || !gfDA.IsSign;
    }

    /// <summary>
    /// Returns true only for a signed fair whose start time has passed and which has at least one
    /// clerk in the store and not resting. Every other path clears the fair. If the fair was signed
    /// but no clerk is available, a buffered dialog is queued first, and its callback resumes the
    /// buffer queue when dismissed.
    /// </summary>
    public bool IsJoinFair()
    {
        GameFairData gfDA = gameMgr.GameFair;
        if (gfDA != null)
        {
            if (gfDA.IsSign && gameMgr.GameTime >= gfDA.StartTime)
            {
                foreach (ClerkData clerk in gameMgr.GetClerkDic().Values)
                {
                    if (clerk.IsInStore && !clerk.IsRest)
                    {
                        return true;
                    }
                }

                new GameFunctionBufferEventData()
                {
                    buffFun = delegate(Action fun)
                    {
                        DialogUI.ShowDialog("提示", "因缺少人手，所以不能参加本次剁手节!",
                            delegate(DialogUIResult res)
                            {
                                fun();
                            }
                        );
                    },
                    buffName = "FairManager line:65"
                }.Send();
            }
            gfDA.CleanUp();
            gameMgr.GameFair = null;
        }
        return false;
    }

    /// <summary>
    /// Replaces any current fair with a signed story fair built from config entry sfID. The fee is
    /// charged immediately, and the conversation is queued at the end.
    /// </summary>
    public void CreateStoryFairData(int sfID)
    {
        GameFairData gfDA = gameMgr.GameFair;
        if (gfDA != null)
        {
            gfDA.CleanUp();
        }

        gfDA = new GameFairData();
        gameMgr.GameFair = gfDA;

        StoryFairVO sfVO = BaseSingle<ConfigManager>.GetInstance().GetStoryFairVO(sfID);
        gameMgr.CostStoreCurrency(StoreCurrencyType.金钱, sfVO.cost);

        // Rounds down to the start of the current 86400-second day, then adds one day. For
        // example, GameTime 100000 gives 86400 + 86400 = 172800, so the fair starts on the next
        // day.
        gfDA.StartTime = gameMgr.GameTime - gameMgr.GameTime % 86400 + 86400;
        gfDA.IsSign = true;
        gfDA.Supplier = sfVO.supplierID;
        gfDA.Cost = sfVO.cost;
        gfDA.PopMax = sfVO.popMax;
        gfDA.PopMin = sfVO.popInit;
        gfDA.SetFairProps(sfVO.propsList);

        Dictionary<string, int> rewardD;
        string[] res;
        // Each rank's reward is a string of "key,amount" pairs separated by '|'. For example,
        // "1,500|2,5" gives {"1":500, "2":5}. A key repeated within one rank makes Add throw, and
        // a pair without a comma makes res[1] throw.
        foreach (int rank in sfVO.rewardDic.Keys)
        {
            rewardD = new Dictionary<string, int>();
            foreach (string detal in sfVO.rewardDic[rank].Split('|'))
            {
                res = detal.Split(',');
                rewardD.Add(res[0], int.Parse(res[1]));
            }

            gfDA.SetFairReward(rank, rewardD);
        }

        foreach (int order in sfVO.oppDic.Keys)
        {
            gfDA.SetOpponentClerk(order, sfVO.oppDic[order]);
        }

        // The story ID and completion event are kept on the fair data. CleanFairStoreData later
        // sends every entry of completeEvent.
        gfDA.SetFairPrefs("StoryID", sfID.ToString());
        gfDA.completeEvent.Add("COMPLETE_STORY_FAIR");

        new GameFunctionBufferEventData()
        {
            buffFun = delegate (Action fun)
            {
                ConversationUI.ShowConversationUI(null, 174, null);
                // The listener removes all OnTalkComplete listeners before resuming the buffer
                // queue, so it fires only once.
                ConversationUI.OnTalkComplete.AddListener(delegate (EventData e)
                {
                    ConversationUI.OnTalkComplete.RemoveAllListener();
                    fun();
                });
            },
            buffName = "FairManager line:37"
        }.Send();
    }

    /// <summary>
    /// A signed fair is left alone. An unsigned one is replaced by a new, unsigned offer with a
    /// fixed cost and popularity range.
    /// </summary>
    public void CreateFreeFairData()
    {
        GameFairData gfDA = gameMgr.GameFair;
        if (gfDA != null)
        {
            if (gfDA.IsSign)
            {
                return;
            }
            gfDA.CleanUp();
        }

        gfDA = new GameFairData();
        gameMgr.GameFair = gfDA;

        gfDA.StartTime = gameMgr.GameTime - gameMgr.GameTime % 86400 + 86400;
        gfDA.IsSign = false;
        gfDA.Cost = 1000;
        gfDA.PopMax = 400;
        gfDA.PopMin = 50;

        List<int> pList = new List<int>();
        SupplierData sData;
        foreach (var item in gameMgr.GetSupplierDic().Values)
        {
            sData = item as SupplierData;
            if (sData.IsCorp)
            {
                pList.Add(sData.id);
            }
        }

        // Picks a random supplier whose IsCorp is set. If no supplier has IsCorp, pList is empty
        // and indexing it throws.
        int supplierID = pList[UnityEngine.Random.Range(0, pList.Count)];
        gfDA.Supplier = supplierID;

        pList.Clear();
        List<PropsVO> propsList = new List<PropsVO>(BaseSingle<ConfigManager>.GetInstance().GetPropsWithSupplier(supplierID));
        int count = 5;
        PropsVO tempVO;
        // Draws props without replacement until five of level 1 are chosen or the pool runs out.
        // Drawn props of other levels are discarded, so the fair can end up with fewer than five.
        while (count > 0)
        {
            if (propsList.Count <= 0)
            {
                break;
            }
            tempVO = propsList[UnityEngine.Random.Range(0, propsList.Count)];
            propsList.Remove(tempVO);
            if (tempVO.level == 1)
            {
                pList.Add(tempVO.id);
                count -= 1;
            }
        }
        gfDA.SetFairProps(pList);

        // Ranks 1 to 3 get fixed amounts under keys "1" and "2", which rise from rank 3 to rank 1.
        // Ranks 1 and 2 also get a random extra item, and rank 4 gets only key "3" with value 1.
        Dictionary<string, int> reward = new Dictionary<string, int>();
        reward["3"] = 1;
        gfDA.SetFairReward(4, reward);

        reward = new Dictionary<string, int>();
        reward["1"] = 1000;
        reward["2"] = 10;
        gfDA.SetFairReward(3, reward);

        reward = new Dictionary<string, int>();
        reward["1"] = 2000;
        reward["2"] = 20;
        Random二等奖奖品(reward);
        gfDA.SetFairReward(2, reward);

        reward = new Dictionary<string, int>();
        reward["1"] = 3000;
        reward["2"] = 30;
        Random一等奖奖品(reward);
        gfDA.SetFairReward(1, reward);

        List<int> opponentIDList = new List<int>(BaseSingle<ConfigManager>.GetInstance().opponentDic.Keys);
        // Opponent 1 is removed so that no opponent gets id 1, the id InitMyFairStoreData gives
        // the player's store. The rank comparers break ties by id.
        opponentIDList.Remove(1);

        count = 3;
        int id;
        List<int> cList;
        List<FairClerkVO> fcList;
        FairClerkVO tempFC;
        int x;
        // Picks up to three distinct opponents. Each gets distinct clerks drawn from its own pool.
        for (; count > 0; count -= 1)
        {
            if (opponentIDList.Count <= 0)
            {
                break;
            }
            id = opponentIDList[UnityEngine.Random.Range(0, opponentIDList.Count)];
            opponentIDList.Remove(id);

            cList = new List<int>();
            fcList = new List<FairClerkVO>(BaseSingle<ConfigManager>.GetInstance().GetFairClerkListWithOpponent(id));
            // The int overload of Random.Range excludes its upper bound, so x always starts at 3.
            // Fewer clerks are chosen only if the pool is smaller.
            for (x = UnityEngine.Random.Range(3, 4); x > 0; x -= 1)
            {
                if (fcList.Count <= 0)
                {
                    break;
                }
                tempFC = fcList[UnityEngine.Random.Range(0, fcList.Count)];
                fcList.Remove(tempFC);

                cList.Add(tempFC.id);
            }

            gfDA.SetOpponentClerk(id, cList);
        }
    }

    /// <summary>
    /// Adds one random level-2 item to the reward, chosen with equal chance among three kinds. Each
    /// kind goes under its own key ("3", "6" or "7"). Each config list must be non-empty.
    /// </summary>
    private void Random二等奖奖品(Dictionary<string, int> reward)
    {
        int type = UnityEngine.Random.Range(0, 3);

        List<CaseVO> caseList;
        List<CaseBlueprintVO> cbList;
        List<TextbookVO> tbList;
        if (type == 0)
        {
            caseList = BaseSingle<ConfigManager>.GetInstance().GetCaseListWithLevel(2);
            reward["3"] = caseList[UnityEngine.Random.Range(0, caseList.Count)].id;
        }
        else if (type == 1)
        {
            cbList = BaseSingle<ConfigManager>.GetInstance().GetCaseBlueprintWhitLevel(2);
            reward["6"] = cbList[UnityEngine.Random.Range(0, cbList.Count)].id;
        }
        else
        {
            tbList = BaseSingle<ConfigManager>.GetInstance().GetTextbookWithLevel(2);
            reward["7"] = tbList[UnityEngine.Random.Range(0, tbList.Count)].id;
        }
    }

    /// <summary>
    /// Adds one level-3 reward item, with equal chance among three branches. When the floor-theme
    /// or finance-card manager returns -1, that branch falls back to a random level-3 case under
    /// key "3".
    /// </summary>
    private void Random一等奖奖品(Dictionary<string, int> reward)
    {
        int type = UnityEngine.Random.Range(0, 3);

        if (type == 0)
        {
            List<CaseVO> caseList = BaseSingle<ConfigManager>.GetInstance().GetCaseListWithLevel(3);
            reward["3"] = caseList[UnityEngine.Random.Range(0, caseList.Count)].id;
        }
        else if (type == 1)
        {
            int fthmID = BaseSingle<OfficeManager>.GetInstance().GetRandomFloorTheme();
            if (fthmID != -1)
            {
                reward["5"] = fthmID;
            }
            else
            {
                List<CaseVO> caseList = BaseSingle<ConfigManager>.GetInstance().GetCaseListWithLevel(3);
                reward["3"] = caseList[UnityEngine.Random.Range(0, caseList.Count)].id;
            }
        }
        else
        {
            int fnID = BaseSingle<OfficeFinanceExecuteManager>.GetInstance().GetRandomFinanceCard();
            if (fnID != -1)
            {
                reward["4"] = fnID;
            }
            else
            {
                List<CaseVO> caseList = BaseSingle<ConfigManager>.GetInstance().GetCaseListWithLevel(3);
                reward["3"] = caseList[UnityEngine.Random.Range(0, caseList.Count)].id;
            }
        }
    }

    /// <summary>
    /// Builds the four fair stores from the current fair data. Each store starts with three empty
    /// boxes (propsID -1, incomplete) and heat equal to the fair's minimum popularity. It expects
    /// the fair's opponent list to hold at least three IDs, used for stores 1 to 3.
    /// </summary>
    public void InitFairStoreData()
    {
        GameFairData gfDA = gameMgr.GameFair;
        storeList = new List<FairStoreEntityData>();

        FairStoreEntityData fsDA;
        FairStoreBoxEntityData fsbDA;
        List<int> oppIDList = gfDA.GetOppList();
        for (int i = 0; i < 4; i++)
        {
            fsDA = new FairStoreEntityData();
            fsDA.storeIndex = i;

            // 初始化 fsDA.scDA
            fsDA.scDA = new StoreCrowdData();
            foreach (VisitorType type in Enum.GetValues(typeof(VisitorType)))
            {
                fsDA.scDA.crowdPassTime[(int)type] = 0;
            }

            // 初始化 fsDA.boxList
            fsDA.boxList = new List<FairStoreBoxEntityData>();
            for (int ii = 0; ii < 3; ii++)
            {
                fsbDA = new FairStoreBoxEntityData();
                fsbDA.propsID = -1;
                fsbDA.storeIndex = i;
                fsbDA.boxIndex = ii;
                fsbDA.isInComplete = true;
                fsbDA.isFix = false;
                fsbDA.isDestroy = false;
                fsDA.boxList.Add(fsbDA);
            }

            if (i == 0)
            {
                InitMyFairStoreData(fsDA, gfDA);
            }
            else
            {
                InitOppFairStoreData(fsDA, oppIDList[i - 1]);
            }

            fsDA.popMax = gfDA.PopMax;
            fsDA.popInit = gfDA.PopMin;
            fsDA.storeHeat = gfDA.PopMin;

            storeList.Add(fsDA);
            // Runs after the store is added to storeList and its boxes exist, because it reads the
            // boxes and the audience data.
            RefreshStoreCrowd(fsDA);
        }

        // Combos depend only on the fair's props, so they are built once for all stores.
        InitPropsCombo(gfDA);

        BaseSingle<VisitorManager>.GetInstance().ClassifyFairVisitor();
    }

    /// <summary>
    /// The order matters here. Completion events and the join and win counters run first, while
    /// storeList still holds the player's store, because GetMyFairStoreData reads it. A sellRank of
    /// 1 counts as a win.
    /// </summary>
    public void CleanFairStoreData()
    {
        GameFairData gfDA = gameMgr.GameFair;
        foreach (string e in gfDA.completeEvent)
        {
            BaseSingle<EventManager>.GetInstance().Send(e);
        }
        gameMgr.FairJoinCount += 1;
        if (GetMyFairStoreData().sellRank == 1)
        {
            gameMgr.FairWinCount += 1;
        }

        gfDA.CleanUp();
        gameMgr.GameFair = null;

        attendClerkList.Clear();

        foreach (FairStoreEntityData fDA in storeList)
        {
            fDA.CleanUp();
        }
        storeList.Clear();
        storeList = null;
        
        propsComboList.Clear();
    }

    /// <summary>
    /// Keeps every combo linked to any fair prop whose full comboIDList is among the fair's props.
    /// Contains skips combos reached through more than one prop. For example, with props [10, 11],
    /// a combo needing [10, 12] is dropped.
    /// </summary>
    private void InitPropsCombo(GameFairData gfDA)
    {
        propsComboList.Clear();
        PropsComboManager pcMgr = BaseSingle<PropsComboManager>.GetInstance();

        List<int> id = gfDA.GetFairProps();
        foreach (int i in id)
        {
            foreach (PropsComboVO item in pcMgr.GetPropsComboDicWithPID(i).Values)
            {
                if (propsComboList.Contains(item))
                {
                    continue;
                }
                bool allIn = true;
                foreach (int c in item.comboIDList)
                {
                    if (!id.Contains(c))
                    {
                        allIn = false;
                        break;
                    }
                }
                if (allIn)
                {
                    propsComboList.Add(item);
                }
            }
        }
    }

    private void InitMyFairStoreData(FairStoreEntityData fsDA, GameFairData gfDA)
    {
        fsDA.id = 1;

        //人员列表
        fsDA.clerkList = new List<ClerkData>(attendClerkList);

        //初始化fsDA.propsList
        fsDA.propsList = new List<FairPropsInfoData>();
        FairPropsInfoData fpiDA;
        foreach (int id in gfDA.GetFairProps())
        {
            fpiDA = new FairPropsInfoData();
            fpiDA.id = id;
            fpiDA.caseBoxPos = "";
            fsDA.propsList.Add(fpiDA);
        }

        foreach (ClerkData clerk in fsDA.clerkList)
        {
            clerk.AddDuty(ClerkDutyType.剁手节_安保);
            clerk.AddDuty(ClerkDutyType.剁手节_搞事);
            clerk.AddDuty(ClerkDutyType.剁手节_收银);
            clerk.AddDuty(ClerkDutyType.剁手节_补货);
        }
    }

    /// <summary>
    /// Opponent clerks are new ClerkData objects built from config. They take every ability except
    /// luck from fcVO, get a potential of 150, start at full hp, and have their skill effects and
    /// values refreshed before their duties are added.
    /// </summary>
    private void InitOppFairStoreData(FairStoreEntityData fsDA, int oppID)
    {
        fsDA.id = oppID;

        //人员列表
        List<FairClerkVO> clerkList = gameMgr.GameFair.GetOpponentClerk(oppID);
        fsDA.clerkList = new List<ClerkData>();
        ClerkData tempData;
        //初始化ClerkData
        foreach (FairClerkVO fcVO in clerkList)
        {
            tempData = new ClerkData();
            tempData.name = fcVO.name;
            tempData.headAssets = "fh" + fcVO.image;
            tempData.bodyAssets = "fb" + fcVO.image;
            foreach (ClerkAbilityType abtype in Enum.GetValues(typeof(ClerkAbilityType)))
            {
                if (abtype != ClerkAbilityType.luck)
                {
                    tempData.SetBaseAbility(abtype, fcVO.ability[abtype]);
                    tempData.potentialDic[abtype.ToString()] = 150;
                }
                
            }
            // MaxHp is read after the abilities are set.
            tempData.hp = tempData.MaxHp;
            foreach (int skillID in fcVO.skills)
            {
                tempData.skills.Add(skillID);
            }
            tempData.RefreshSkillEffect();
            tempData.RefreshValue();
            foreach (ClerkDutyType dtype in fcVO.dutyList)
            {
                tempData.AddDuty(dtype);
            }
            fsDA.clerkList.Add(tempData);
        }

        //初始化fsDA.propsList
        List<int> id = gameMgr.GameFair.GetFairProps();
        fsDA.propsList = new List<FairPropsInfoData>();
        FairPropsInfoData fpiDA;
        foreach (int i in id)
        {
            fpiDA = new FairPropsInfoData();
            fpiDA.id = i;
            fpiDA.caseBoxPos = "";
            fsDA.propsList.Add(fpiDA);
        }
    }

    /// <summary>
    /// Returns one "storeIndex,visitorType" string per visitor to spawn. For example, store 2 with
    /// two type-3 visitors adds "2,3" twice.
    /// </summary>
    public List<string> GetFairBusVisitorList()
    {
        List<string> busVIDList = new List<string>();
        Dictionary<int, int> busVCDic;
        string vStrD;
        int vCount;
        foreach (FairStoreEntityData fsDA in storeList)
        {
            busVCDic = this.GetGetFairBusVisitorCount(fsDA);
            foreach (int vType in busVCDic.Keys)
            {
                vCount = busVCDic[vType];
                vStrD = fsDA.storeIndex + "," + vType;
                for (; vCount > 0; vCount--)
                {
                    busVIDList.Add(vStrD);
                }
            }
        }
        return busVIDList;
    }

    private Dictionary<int, int> GetGetFairBusVisitorCount(FairStoreEntityData fsDA)
    {
        // The visitor cap is a quarter of store heat, rounded up. Heat 50 gives 13, which is then
        // split by the audience shares of the active boxes. Each share is rounded up, so the total
        // can exceed the cap: shares of 1:3 give 4 + 10 = 14. With no active boxes every count is
        // 0.
        int visitorMaxCount = Mathf.CeilToInt(fsDA.storeHeat * 0.25f);
        Dictionary<int, int> audencecDic = new Dictionary<int, int>();
        audencecDic[1] = 0;
        audencecDic[2] = 0;
        audencecDic[3] = 0;
        audencecDic[4] = 0;

        PropsVO pVO;
        foreach (var b in fsDA.boxList)
        {
            if (b.IsActivity)
            {
                // Audience keys are assumed to be 1 to 4, since only those keys are pre-set. Any
                // other key makes += throw.
                pVO = fsDA.GetFairPropsInfoData(b.propsID).pVO;
                foreach (int audType in pVO.audience.Keys)
                {
                    audencecDic[audType] += pVO.audience[audType];
                }
            }
        }
        int totalAudience = audencecDic[1] + audencecDic[2] + audencecDic[3] + audencecDic[4];
        float audience31 = 0;
        float audience32 = 0;
        float audience33 = 0;
        float audience34 = 0;
        if (totalAudience != 0)
        {
            audience31 = audencecDic[1] / (float)totalAudience;
            audience32 = audencecDic[2] / (float)totalAudience;
            audience33 = audencecDic[3] / (float)totalAudience;
            audience34 = audencecDic[4] / (float)totalAudience;
        }
        int w1 = Mathf.CeilToInt(visitorMaxCount * audience31);
        int w2 = Mathf.CeilToInt(visitorMaxCount * audience32);
        int w3 = Mathf.CeilToInt(visitorMaxCount * audience33);
        int w4 = Mathf.CeilToInt(visitorMaxCount * audience34);
        Dictionary<int, int> dic = new Dictionary<int, int>();
        dic.Add(1, w1);
        dic.Add(2, w2);
        dic.Add(3, w3);
        dic.Add(4, w4);
        return dic;
    }

    public FairStoreEntityData GetMyFairStoreData()
    {
        foreach (FairStoreEntityData fsDA in storeList)
        {
            if (fsDA.storeIndex == 0)
            {
                return fsDA;
            }
        }
        return null;
    }

    public FairStoreEntityData GetFairStoreData(int storeIndex)
    {
        foreach (FairStoreEntityData fsDA in storeList)
        {
            if (fsDA.storeIndex == storeIndex)
            {
                return fsDA;
            }
        }
        return null;
    }

    public FairStoreEntityData GetFairStoreDataWithStoreID(int storeID)
    {
        foreach (FairStoreEntityData fsDA in storeList)
        {
            if (fsDA.oppVO.id == storeID)
            {
                return fsDA;
            }
        }
        return null;
    }

    public FairStoreBoxEntityData GetFairCaseBoxData(string pos)
    {
        if (pos == "")
        {
            return null;
        }

        string[] arr = pos.Split(',');
        int storeIndex = int.Parse(arr[0]);
        int boxIndex = int.Parse(arr[1]);

        FairStoreEntityData stoEty = GetFairStoreData(storeIndex);
        if (stoEty == null)
        {
            return null;
        }
        if (boxIndex >= stoEty.boxList.Count)
        {
            return null;
        }

        return stoEty.boxList[boxIndex];
    }

    public void RefreshStoreRank()
    {
        // Ranks a copy of storeList, so the stores' own order is kept. The rank fields are written
        // onto the shared store objects.
        List<FairStoreEntityData> tempStoreList = new List<FairStoreEntityData>(storeList);

        int temp = -1;
        int pos = 0;

        tempStoreList.Sort(CompareStoreRankWithSell);
        foreach (var store in tempStoreList)
        {
            if (store.sellRank > temp)
            {
                pos += 1;
            }
            store.sellRank = pos;
        }

        temp = -1;
        pos = 0;
        tempStoreList.Sort(CompareStoreRankWithHeat);
        foreach (var store in tempStoreList)
        {
            if (store.storeHeat > temp)
            {
                pos += 1;
            }
            store.heatRank = pos;
        }
    }

    /// <summary>
    /// Sorts nulls first, then by descending sellCount, with ties broken by ascending id so the
    /// order is stable between refreshes.
    /// </summary>
    private static int CompareStoreRankWithSell(FairStoreEntityData x, FairStoreEntityData y)
    {
        if (x == null)
        {
            if (y == null)
            {
                return 0;
            }
            return -1;
        }
        if (y == null)
        {
            return 1;
        }
        float xScore = x.sellCount;
        float yScore = y.sellCount;

        if (xScore == yScore)
        {
            return x.id.CompareTo(y.id);
        }
        return yScore.CompareTo(xScore);
    }

    /// <summary>
    /// Same ordering as the sell comparer, but by descending storeHeat.
    /// </summary>
    private static int CompareStoreRankWithHeat(FairStoreEntityData x, FairStoreEntityData y)
    {
        if (x == null)
        {
            if (y == null)
            {
                return 0;
            }
            return -1;
        }
        if (y == null)
        {
            return 1;
        }
        float xScore = x.storeHeat;
        float yScore = y.storeHeat;

        if (xScore == yScore)
        {
            return x.id.CompareTo(y.id);
        }
        return yScore.CompareTo(xScore);
    }

    /// <summary>
    /// Recomputes a store's audience per visitor type from its active boxes, then each type's share
    /// of the total. For example, counts 2 and 6 give 0.25 and 0.75, and no active boxes gives all
    /// zeros. The formula utility then uses these shares.
    /// </summary>
    public void RefreshStoreCrowd(FairStoreEntityData fsEtyDA)
    {
        var crowdNumDic = fsEtyDA.Audience;
        var crowdPercentDic = fsEtyDA.AudProDic;
        int type;
        int allAudience = 0;
        foreach (VisitorType vt in Enum.GetValues(typeof(VisitorType)))
        {
            type = (int)vt;
            crowdNumDic[type] = 0;
        }

        foreach (var b in fsEtyDA.boxList)
        {
            if (b.IsActivity)
            {
                PropsVO pVO = b.fpiDA.pVO;
                foreach (int audType in pVO.audience.Keys)
                {
                    crowdNumDic[audType] += pVO.audience[audType];
                    allAudience += pVO.audience[audType];
                }
            }
        }

        float percent = 0;
        if (allAudience != 0)
        {
            foreach (VisitorType vt in Enum.GetValues(typeof(VisitorType)))
            {
                type = (int)vt;
                percent = crowdNumDic[type] / (float)allAudience;
                crowdPercentDic[type] = Mathf.Clamp01(percent);
            }
        }
        else
        {
            foreach (VisitorType vt in Enum.GetValues(typeof(VisitorType)))
            {
                type = (int)vt;
                crowdPercentDic[type] = 0;
            }
        }
        GameFormulaUtility.OneDayFairCrowd(fsEtyDA);
    }

    /// <summary>
    /// Advances each store's arrival timers by sec. A visitor type with frequency f arrives once
    /// every 2f seconds, and the remainder carries over. For example, with f = 30 (period 60), a
    /// stored 50 plus sec 80 makes 130: two visitors are queued and 10 is kept. Types with
    /// frequency 0 or less never spawn.
    /// </summary>
    public void AddStoreCrowdPassTime(int sec)
    {
        StoreCrowdData scDA;
        int lastPassTime; int sumPassTime;
        foreach (FairStoreEntityData fsDA in storeList)
        {
            scDA = fsDA.scDA;
            for (int i = 1; i <= 4; i++)
            {
                sumPassTime = scDA.crowdFrequency[i];
                sumPassTime *= 2;
                if (sumPassTime > 0)
                {
                    lastPassTime = scDA.crowdPassTime[i];
                    lastPassTime += sec;
                    for (; lastPassTime >= sumPassTime; lastPassTime -= sumPassTime)
                    {
                        fsDA.readyVisitorList.Add(i);
                    }
                    scDA.crowdPassTime[i] = lastPassTime;
                }
            }
        }
    }

    /// <summary>
    /// The int Random.Range returns 0 to TotalAudience-1, so a box is bought from with chance
    /// (Audience[type]+1)/TotalAudience, capped at 1. With TotalAudience 10 and Audience 3, four of
    /// ten draws pass. The result maps each chosen box to its propsID.
    /// </summary>
    public Dictionary<FairStoreBoxEntityData, int> CheckFairCrowdBuyProps(int type, FairStoreEntityData fsDA)
    {
        Dictionary<FairStoreBoxEntityData, int> buyPropsDic = new Dictionary<FairStoreBoxEntityData, int>();
        foreach (var b in fsDA.boxList)
        {
            if (b.IsActivity && UnityEngine.Random.Range(0, b.TotalAudience) <= b.Audience[type])
            {
                buyPropsDic.Add(b, b.propsID);
            }
        }
        return buyPropsDic;
    }

    /// <summary>
    /// Reapplies the combo effect and store values before recomputing the crowd, so the crowd
    /// reflects the updated values.
    /// </summary>
    public void RefreshPropsToPropsCombo(int storeIndex)
    {
        FairStoreEntityData fDA = GetFairStoreData(storeIndex);
        fDA.RefreshPropsToPropsComboEffect();
        fDA.RefreshValue();
        RefreshStoreCrowd(fDA);
    }
}
