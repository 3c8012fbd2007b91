/*
 * Holds the running state of one dispatched team: destination and budget rows resolved from ids
 * through ConfigManager, leader and member clerk ids, travel time, queued and passed event points,
 * a bag of products, and two string-keyed stores, dataPrefs for int counters and dataPrefsList for
 * int lists. Money, Coin, TeamLuck, TravelLevel and the list properties are views over those
 * stores, so they persist through DecodeJson and EncodeDic. During travel, counters build up
 * through Add考察团标志; at the end GetTravelInfo builds summary lines and ConfirmTravelReward pays the
 * results into GameManager and other managers. After CleanUp the collections are null, and members
 * that touch them throw NullReferenceException.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamtravelData : BaseVO
{
    //所属数据
    //目的地
    public StationInfoVO siVO;
    /// <summary>
    /// The getter reads siVO directly and so needs it non-null, unlike budgetId; setting -1 clears
    /// it, and any other value looks the row up through ConfigManager.
    /// </summary>
    public int destinationId
    {
        get
        {
            return siVO.id;
        }
        set
        {
            if (value == -1)
            {
                siVO = null;
                return;
            }
            siVO = BaseSingle<ConfigManager>.GetInstance().GetStationInfoVO(value);
        }
    }
    //目的地预算
    public StationBudgetInfoVO sbiVO;
    /// <summary>
    /// Returns -1 when no budget row is set, which round-trips through the save because the setter
    /// maps -1 back to null.
    /// </summary>
    public int budgetId
    {
        get
        {
            if (sbiVO == null)
            { return -1; }
            return sbiVO.id;
        }
        set
        {
            if (value == -1)
            {
                sbiVO = null;
                return;
            }
            sbiVO = BaseSingle<ConfigManager>.GetInstance().GetStationBudgetInfoVO(value);
        }
    }
    //出发时间
    public int startDay;
    //队长
    public int leaderId;
    //路程总时间
    public int costTime;
    //已经走过的路程时间
    public int travelTime;
    //需要处理的事件坐标列表
    public List<int> eventPointList;
    //已经处理的事件坐标列表
    public List<int> passEventPointList;
    //特殊事件点
    public Dictionary<string, int> spEventPointDic;

    /// <summary>
    /// Created and registered on first read, so the returned list is the stored one and changes to
    /// it are saved with dataPrefsList.
    /// </summary>
    public List<int> TravelSignPropsList
    {
        get
        {
            List<int> list;
            if (!dataPrefsList.TryGetValue("TravelSignPropsList", out list))
            {
                list = new List<int>();
                dataPrefsList.Add("TravelSignPropsList", list);
            }

            return list;
        }
    }

    /// <summary>
    /// Stored under "TravelGetFinanceCard", which differs from the property name; saved data uses
    /// that key.
    /// </summary>
    public List<int> TravelGetFinanceCardList
    {
        get
        {
            List<int> list;
            if (!dataPrefsList.TryGetValue("TravelGetFinanceCard", out list))
            {
                list = new List<int>();
                dataPrefsList.Add("TravelGetFinanceCard", list);
            }

            return list;
        }
    }

    public List<int> TravelGetFloorThemeList
    {
        get
        {
            List<int> list;
            if (!dataPrefsList.TryGetValue("TravelGetFloorTheme", out list))
            {
                list = new List<int>();
                dataPrefsList.Add("TravelGetFloorTheme", list);
            }

            return list;
        }
    }

    public List<int> MemberList
    {
        get
        {
            List<int> list;
            if (!dataPrefsList.TryGetValue("MemberList", out list))
            {
                list = new List<int>();
                dataPrefsList.Add("MemberList", list);
            }
            return list;
        }
    }

    public List<int> PassEventList
    {
        get
        {
            List<int> list;
            if (!dataPrefsList.TryGetValue("PassEventList", out list))
            {
                list = new List<int>();
                dataPrefsList.Add("PassEventList", list);
            }
            return list;
        }
    }

    //队员人数（包括队长）
    public int MemberCount
    {
        // The leader counts as one member when leaderId is not -1; MemberList holds only the
        // others.
        get
        {
            int c = 0;
            if (leaderId != -1)
            { c++; }
            return c + MemberList.Count;
        }
    }
    /// <summary>
    /// Sums n + (n-1) + ... + 1, e.g. 3 gives 6, and 0 or less gives 0. BagCount adds
    /// sbiVO.addItemCount and caps the total at 9, so it needs a budget row; e.g. 4 members give
    /// 10, which caps to 9.
    /// </summary>
    public static int GetMemberBagCount(int menberCount)
    {
        int v = 0;
        for (; menberCount > 0; menberCount--)
        {
            v += menberCount;
        }
        return v;
    }
    //物品负重
    public int BagCount
    { get { return Mathf.Min(GetMemberBagCount(MemberCount) + sbiVO.addItemCount, 9); } }
    //剩余的背包格子数
    public int SurplusBagCount
    { get { return BagCount - bagItemList.Count; } }
    //测绘进度
    public float TravelPropgress
    {
        // Float division: costTime 0 gives infinity or NaN rather than throwing, and progress
        // above 1 is possible because AddTravelProgress does not clamp.
        get
        {
            return (float)travelTime / costTime;
        }
    }
    //是否到达 
    public bool IsEndTravel
    { get { return travelTime >= costTime; } }
    //携带物品
    public List<StoreProductData> bagItemList;

    /// <summary>
    /// Int counters and flags keyed by name; a missing key reads as 0 through the properties, which
    /// use TryGetValue.
    /// </summary>
    public Dictionary<string, int> dataPrefs;

    /// <summary>
    /// Int lists keyed by name, filled lazily by the list properties.
    /// </summary>
    public Dictionary<string, List<int>> dataPrefsList;


    //流程步骤
    public List<string> completeEvent;

    //当前考察团剩余幸运值
    public int TeamLuck
    {
        get
        {
            int addLuck;
            dataPrefs.TryGetValue("TeamLuck", out addLuck);
            return addLuck;
        }
        set
        {
            dataPrefs["TeamLuck"] = value;
        }
    }
    /// <summary>
    /// Keys for the accumulated counters in dataPrefs; GetTravelInfo and ConfirmTravelReward test
    /// whether these keys exist, not only their values.
    /// </summary>
    public static string TeamBudgetSign = "TeamBudgetSign";
    public static string TeamHpAddSign = "TeamHpAddSign";
    public static string TeamMoodAddSign = "TeamMoodAddSign";
    public static string TeamNewClerkSign = "TeamNewClerkSign";
    //是否超负荷
    public bool IsOverweight
    { get { if (bagItemList.Count > BagCount) { return true; } return false; } }
    //考察团级别（相当于员工1～10级）
    public int TravelLevel
    {
        get
        {
            int v;
            dataPrefs.TryGetValue("TravelLevel", out v);
            return v;
        }
        set
        {
            dataPrefs["TravelLevel"] = value;
        }
    }
    //当天停留时间
    public int StayDay
    {
        // Positive while startDay lies after the current game day; there is no clamp.
        get { return startDay - BaseSingle<GameManager>.GetInstance().GetCurrDay(); }
    }

    /// <summary>
    /// The setter clamps negatives to 0, e.g. setting -50 stores 0.
    /// </summary>
    public int Money
    {
        get
        {
            int a;
            dataPrefs.TryGetValue("Money", out a);
            return a;
        }
        set
        {
            value = Mathf.Max(value, 0);
            dataPrefs["Money"] = value;
        }
    }
    public int Coin
    {
        get
        {
            int a;
            dataPrefs.TryGetValue("Coin", out a);
            return a;
        }
        set
        {
            value = Mathf.Max(value, 0);
            dataPrefs["Coin"] = value;
        }
    }
    /// <summary>
    /// Every collection is created here because the properties and counters use them without null
    /// checks.
    /// </summary>
    public TeamtravelData()
    {
        eventPointList = new List<int>();
        passEventPointList = new List<int>();
        spEventPointDic = new Dictionary<string, int>();
        bagItemList = new List<StoreProductData>();
        completeEvent = new List<string>();
        dataPrefs = new Dictionary<string, int>();
        dataPrefsList = new Dictionary<string, List<int>>();
    }
    /// <summary>
    /// Each product in the bag gets its own CleanUp before the list is cleared and dropped.
    /// </summary>
    public override void CleanUp()
    {
        base.CleanUp();

        if (eventPointList != null)
        {
            eventPointList.Clear();
            eventPointList = null;
        }
        if (passEventPointList != null)
        {
            passEventPointList.Clear();
            passEventPointList = null;
        }

        if (spEventPointDic != null)
        {
            spEventPointDic.Clear();
            spEventPointDic = null;
        }



        if (bagItemList != null)
        {
            //清理背包产品
            foreach (StoreProductData da in bagItemList)
            {
                da.CleanUp();
            }
            bagItemList.Clear();
            bagItemList = null;
        }

        if (dataPrefs != null)
        {
            dataPrefs.Clear();
            dataPrefs = null;
        }


        if (dataPrefsList != null)
        {
            dataPrefsList.Clear();
            dataPrefsList = null;
        }

        if (completeEvent != null)
        {
            completeEvent.Clear();
            completeEvent = null;
        }

        siVO = null;

    }


    //是否是该点的特殊事件
    public bool IsSpEventPoint(int point)
    {
        // Keys are the decimal string of the point, matching the string-keyed dictionary saved to
        // JSON; call this before GetSpEvent, which throws KeyNotFoundException for an absent
        // point.
        return spEventPointDic.ContainsKey(point.ToString());
    }
    //获得特殊事件点的事件id
    public int GetSpEvent(int point)
    {
        return spEventPointDic[point.ToString()];
    }
    /// <summary>
    /// 移除第一个队员
    /// </summary>
    public void MinusMember()
    {
        // Removes the first non-leader member; only when none remain is the leader removed, and
        // with neither it does nothing.
        if (MemberList.Count > 0)
        { MemberList.RemoveAt(0); }
        else
        {
            if (HasLeader())
            {
                leaderId = -1;
            }
        }
    }
    public bool HasLeader()
    {
        return leaderId != -1;
    }
    public ClerkData GetLeaderData()
    {
        if (HasLeader())
        {
            return BaseSingle<GameManager>.GetInstance().GetClerk(leaderId);
        }
        return null;
    }

    public bool HasBudget()
    {
        return sbiVO != null;
    }
    //获得考察队能力影响力值
    public int GetTeamAbility(ClerkAbilityType type)
    {
        //查找身上能力最高的值
        if (type == ClerkAbilityType.luck)
        { return TeamLuck; }
        // Luck comes from the team's dataPrefs, not from a clerk ability. Otherwise the result is
        // the highest ability over leader and members, e.g. leader 4 and members 6 and 3 give 6;
        // with nobody on the team it is int.MinValue.
        GameManager gm = BaseSingle<GameManager>.GetInstance();
        int v = int.MinValue;
        if (HasLeader())
        { v = gm.GetClerk(leaderId).GetAbility(type); }

        ClerkData na;
        foreach (int id in MemberList)
        {
            na = gm.GetClerk(id);
            if (na.GetAbility(type) > v)
            { v = na.GetAbility(type); }
        }

        return v;
    }

    /// <summary>
    /// Returns false at once for an empty team. The leader is checked first, and a member replaces
    /// the pick only with a strictly higher value, so on a tie the earlier person, leader first, is
    /// kept.
    /// </summary>
    public bool TryGetTeamTopAbilityMember(ClerkAbilityType type, out ClerkData cDA)
    {
        //查找身上能力最高的值
        GameManager gm = BaseSingle<GameManager>.GetInstance();
        cDA = null;
        if (MemberCount <= 0)
        { return false; }

        int v = int.MinValue;
        if (HasLeader())
        {
            cDA = gm.GetClerk(leaderId);
            v = cDA.GetAbility(type);
        }

        ClerkData na;
        foreach (int id in MemberList)
        {
            na = gm.GetClerk(id);
            if (na.GetAbility(type) > v)
            {
                v = na.GetAbility(type);
                cDA = na;
            }
        }
        return cDA != null;
    }

    public void AddTravelProgress(int time)
    {
        // No clamp at costTime, so IsEndTravel stays true once reached.
        travelTime += time;
    }

    /// <summary>
    /// Peeks at the first queued point without removing it; RemoveEventPoint must be called to
    /// advance.
    /// </summary>
    public bool TryGetEventPoint(out int point)
    {
        point = -1;
        if (eventPointList.Count > 0)
        {
            point = eventPointList[0];
            return true;
        }

        return false;
    }

    public void RemoveEventPoint(int point)
    {
        // Removes the first occurrence and records the point as passed even if it was not queued.
        eventPointList.Remove(point);
        passEventPointList.Add(point);
    }


    //是否拥有道具
    public bool HasProduct(StoreProductType type, int pID)
    {
        // Matches on both type and productID, like TryGetProduct.
        foreach (StoreProductData da in bagItemList)
        {
            if (da.type == type && da.productID == pID)
            {
                return true;
            }
        }
        return false;
    }

    public void Add考察团成员体力变化(int addValue)
    {
        Add考察团标志(TeamHpAddSign, addValue);
    }

    public void Add考察团成员心情变化(int addValue)
    {
        Add考察团标志(TeamMoodAddSign, addValue);
    }

    public void Add考察团花费预算(int value)
    {
        Add考察团标志(TeamBudgetSign, value);
    }

    public void Add考察团发现新员工数量(int addValue)
    {
        Add考察团标志(TeamNewClerkSign, addValue);
    }

    /// <summary>
    /// Adds to an existing counter and removes the key when the sum reaches 0, so presence means a
    /// nonzero total; e.g. +5 then -5 leaves no key. A first call with 0 does store a 0 entry.
    /// </summary>
    public void Add考察团标志(string sign, int addValue)
    {
        int c;
        if (dataPrefs.TryGetValue(sign, out c))
        {
            c += addValue;
            if (c != 0)
            {
                dataPrefs[sign] = c;
            }
            else
                dataPrefs.Remove(sign);
        }
        else
        {
            dataPrefs.Add(sign, addValue);
        }
    }

    //添加道具
    public void AddProduct(StoreProductData spDA)
    {
        // Merges the count into an existing entry of the same type and id; otherwise stores a new
        // object that copies only type, productID and count, not the argument itself.
        StoreProductData pDA;
        if (TryGetProduct(spDA.type, spDA.productID, out pDA))
        {
            pDA.count += spDA.count;
        }
        else
        {
            pDA = new StoreProductData();
            pDA.type = spDA.type;
            pDA.productID = spDA.productID;
            pDA.count = spDA.count;

            bagItemList.Add(pDA);

            return;
        }


    }

    //获取道具
    public bool TryGetProduct(StoreProductType type, int pID, out StoreProductData spDA)
    {
        spDA = null;
        foreach (StoreProductData da in bagItemList)
        {
            if (da.type == type && da.productID == pID)
            {
                spDA = da;
                return true;
            }
        }
        return false;
    }

    //获取考察结果的数据
    public List<string> GetTravelInfo()
    {
        // Lines are added in a fixed order: budget, coin, sign props, HP, mood, a product header
        // and the products, then new clerks.
        GameManager gm = BaseSingle<GameManager>.GetInstance();
        ConfigManager cm = BaseSingle<ConfigManager>.GetInstance();
        List<string> infoList = new List<string>();
        string showText;
        // Reads TeamBudgetSign with the indexer, so the key must exist or KeyNotFoundException is
        // thrown.
        int v = dataPrefs[TeamBudgetSign];
        if (BaseSingle<GameManager>.GetInstance().HasGamePrefs(StoreEffectType.发展路线_火车站外派结束时剩下的预算全回收.ToString()))
        {
            v = 0;
        }
        // With the game pref set, the spent budget is treated as 0, so all of Money counts as left
        // over, while the shown spent value still comes from dataPrefs. E.g. Money 500 and 300
        // spent give 200 and the 28_65 line.
        int leaveBudget = Money - v;
        if (leaveBudget > 0)
        {
            showText = cm.gameTextDic["28_65"];
            showText = showText.Replace("[value1]", dataPrefs[TeamBudgetSign].ToString());
            showText = showText.Replace("[value2]", leaveBudget.ToString());
            infoList.Add(showText);
        }
        else
        {
            showText = cm.gameTextDic["28_66"];
            showText = showText.Replace("[value]", dataPrefs[TeamBudgetSign].ToString());
            infoList.Add(showText);
        }

        int addSpend = Coin;
        if (addSpend > 0)
        {
            showText = cm.gameTextDic["28_67"];
            showText = showText.Replace("[value]", addSpend.ToString());
            infoList.Add(showText);
        }


        if (TravelSignPropsList.Count > 0)
        {
            foreach (int signId in TravelSignPropsList)
            {
                showText = cm.gameTextDic["28_68"];
                showText = showText.Replace("[name]", gm.GetStorePropsInfoData(signId).pVO.ColorName);
                infoList.Add(showText);
            }
        }
        else
        {
            infoList.Add(cm.gameTextDic["28_69"]);
        }
        int tmpValue;
        // The HP and mood lines appear only when their counter key exists, with one text for a
        // positive total and another for zero or negative.
        if (dataPrefs.TryGetValue(TeamHpAddSign, out tmpValue))
        {
            if (tmpValue > 0)
            {
                infoList.Add(cm.gameTextDic["28_70"]);
            }
            else
            {
                infoList.Add(cm.gameTextDic["28_71"]);
            }
        }
        if (dataPrefs.TryGetValue(TeamMoodAddSign, out tmpValue))
        {
            if (tmpValue > 0)
            {
                infoList.Add(cm.gameTextDic["28_72"]);
            }
            else
            {
                infoList.Add(cm.gameTextDic["28_73"]);
            }
        }

        infoList.Add(cm.gameTextDic["28_74"]);
        if (bagItemList.Count > 0)
        {
            foreach (StoreProductData pda in bagItemList)
            {
                infoList.Add(pda.TeamtravelProductInfo);
            }
        }
        else
        {
            infoList.Add(cm.gameTextDic["28_75"]);
        }

        // Shows the number of new clerks when that counter exists, or the fallback text otherwise.
        if (dataPrefs.TryGetValue(TeamNewClerkSign, out tmpValue))
        {
            showText = cm.gameTextDic["28_76"];
            showText = showText.Replace("[value]", tmpValue.ToString());
            infoList.Add(showText);
        }
        else
        { infoList.Add(cm.gameTextDic["28_77"]); }

        return infoList;
    }


    /// <summary>
    /// Pays out the trip: leftover Money and Coin as currencies, bag products to the store, then
    /// HP, mood and experience for the team, new sign props, floor themes and finance cards, and
    /// finally increments MissionCount. Like GetTravelInfo, it needs TeamBudgetSign in dataPrefs.
    /// </summary>
    public void ConfirmTravelReward()
    {
        GameManager gm = BaseSingle<GameManager>.GetInstance();
        int budget = dataPrefs[TeamBudgetSign];
        if (BaseSingle<GameManager>.GetInstance().HasGamePrefs(StoreEffectType.发展路线_火车站外派结束时剩下的预算全回收.ToString()))
        {
            budget = 0;
        }
        // Same budget rule as GetTravelInfo: only a positive remainder is paid back.
        int addSpend = Money - budget;
        if (addSpend > 0)
        {
            gm.AddStoreCurrency(StoreCurrencyType.金钱, addSpend);
        }
        int addCaior = Coin;
        if (addCaior > 0)
        {
            gm.AddStoreCurrency(StoreCurrencyType.铜钱, addCaior);
        }

        foreach (StoreProductData pda in bagItemList)
        {
            gm.AddStoreProduct(pda);
        }
        //涨体力
        List<ClerkData> cList = new List<ClerkData>();
        // The leader is added without a check; each loop below skips null entries.
        cList.Add(gm.GetClerk(leaderId));
        foreach (int id in MemberList)
        {
            cList.Add(gm.GetClerk(id));
        }

        int tmpValue;
        if (dataPrefs.TryGetValue(TeamHpAddSign, out tmpValue))
        {
            // AddHp receives MaxHp plus the percentage, e.g. MaxHp 100 with +20 gives 120, while
            // -30 gives 70.
            foreach (ClerkData cData in cList)
            {
                if (cData != null)
                    cData.AddHp(cData.MaxHp + Mathf.CeilToInt(cData.MaxHp * (tmpValue * 1.0f / 100)));
            }
        }

        if (dataPrefs.TryGetValue(TeamMoodAddSign, out tmpValue))
        {
            foreach (ClerkData cData in cList)
            {
                // Positive totals call AddOtherMood with 5 and others with 6, passing the signed
                // total.
                if (cData != null)
                    if (tmpValue > 0)
                    {
                        cData.moodDA.AddOtherMood(5, tmpValue);
                    }
                    else
                    {
                        cData.moodDA.AddOtherMood(6, tmpValue);
                    }
            }
        }

        foreach (ClerkData cData in cList)
        {
            if (cData != null)
                if (cData.CanAddExp())
                {
                    // The experience gain is 10% of MaxExp rounded up, e.g. MaxExp 95 gives 10.
                    cData.AddExp(Mathf.CeilToInt(cData.MaxExp * 0.1f));
                }
        }

        //添加NEW
        foreach (int signId in TravelSignPropsList)
        {
            // Tips are shown only when the add call returns true.
            if (BaseSingle<MyStoreManager>.GetInstance().AddNewSignProps(signId, 0))
            {
                BaseSingle<MyStoreManager>.GetInstance().ShowSignNewPropsTips(signId);
            }
        }
        //主题
        foreach (int themeID in TravelGetFloorThemeList)
        {
            if (BaseSingle<OfficeManager>.GetInstance().AddFloorTheme(themeID))
            {
                BaseSingle<OfficeManager>.GetInstance().ShowGetNewThemeTips(themeID);
            }
        }


        foreach (int cardID in TravelGetFinanceCardList)
        {
            if (BaseSingle<OfficeFinanceExecuteManager>.GetInstance().AddFinanceCard(cardID))
            {
                // Sent as a buffered event whose function shows the card tip and calls the given
                // fun only from the confirm listener, which first removes all confirm listeners.
                GameFunctionBufferEventData pData = new GameFunctionBufferEventData();
                pData.buffName = "GameManager line:728";
                pData.buffFun = delegate (System.Action fun)
                {
                    ShowTipEffUI.ShowNewProduct(BaseSingle<ConfigManager>.GetInstance().GetFinanceCardVO(cardID), 1);
                    ShowTipEffUI.OnConfirm.AddListener(
                    delegate (EventData e)
                    {
                        ShowTipEffUI.OnConfirm.RemoveAllListener();
                        fun();
                    });
                };
                pData.Send();
            }
        }

        gm.MissionCount += 1;
    }

    /// <summary>
    /// Sets a flag to 1 only when it is absent; repeated calls do not increment it.
    /// </summary>
    public void AddDataPrefs(string sign)
    {
        if (!dataPrefs.ContainsKey(sign))
        {
            dataPrefs.Add(sign, 1);
        }
    }

    public bool HasDataPrefs(string sign)
    {
        return dataPrefs.ContainsKey(sign);
    }

    /// <summary>
    /// Builds a flat string-to-string map in which collections are nested JSON strings, and
    /// dataPrefsList becomes a map of key to list JSON. Key names such as "eventPointLsit" must
    /// match EncodeDic exactly.
    /// </summary>
    public override string DecodeJson()
    {

        Dictionary<string, string> saveData = new Dictionary<string, string>();
        saveData.Add("destinationId", destinationId.ToString());
        saveData.Add("budgetId", budgetId.ToString());
        saveData.Add("startDay", startDay.ToString());
        saveData.Add("leaderId", leaderId.ToString());
        saveData.Add("costTime", costTime.ToString());
        saveData.Add("travelTime", travelTime.ToString());
        saveData.Add("eventPointLsit", LitJson.JsonMapper.ToJson(eventPointList));
        saveData.Add("passEventPointList", LitJson.JsonMapper.ToJson(passEventPointList));
        saveData.Add("spEventPointDic", LitJson.JsonMapper.ToJson(spEventPointDic));
        saveData.Add("bagItemList", DecodeJsonList<StoreProductData>(bagItemList));
        saveData.Add("completeEvent", LitJson.JsonMapper.ToJson(completeEvent));
        saveData.Add("dataPrefs", LitJson.JsonMapper.ToJson(dataPrefs));

        //list数组转json
        Dictionary<string, string> dicForData = new Dictionary<string, string>();
        foreach (string key in dataPrefsList.Keys)
        {
            dicForData.Add(key, LitJson.JsonMapper.ToJson(dataPrefsList[key]));
        }
        saveData.Add("dataPrefsList", LitJson.JsonMapper.ToJson(dicForData));


        return LitJson.JsonMapper.ToJson(saveData);
    }

    /// <summary>
    /// Parses the outer JSON as string-to-string and hands it to EncodeDic.
    /// </summary>
    public override void EncodeJson(string jsonData)
    {
        //解开json
        Dictionary<string, string> dataDic = LitJson.JsonMapper.ToObject<Dictionary<string, string>>(jsonData);

        EncodeDic(dataDic);
    }

    /// <summary>
    /// The id setters resolve the config rows, and -1 restores null. Every collection is replaced,
    /// so lists obtained earlier from the properties no longer belong to this object.
    /// </summary>
    public override void EncodeDic(Dictionary<string, string> data)
    {
        //解包数据
        destinationId = int.Parse(data["destinationId"]);
        budgetId = int.Parse(data["budgetId"]);
        startDay = int.Parse(data["startDay"]);
        leaderId = int.Parse(data["leaderId"]);
        costTime = int.Parse(data["costTime"]);
        travelTime = int.Parse(data["travelTime"]);
        eventPointList = GameDataUtility.EncodeJsonIntList(data["eventPointLsit"]);
        passEventPointList = GameDataUtility.EncodeJsonIntList(data["passEventPointList"]);

        spEventPointDic = LitJson.JsonMapper.ToObject<Dictionary<string, int>>(data["spEventPointDic"]);
        bagItemList = GameDataUtility.EncodeJsonList<StoreProductData>(data["bagItemList"]);
        completeEvent = LitJson.JsonMapper.ToObject<List<string>>(data["completeEvent"]);

        dataPrefs = LitJson.JsonMapper.ToObject<Dictionary<string, int>>(data["dataPrefs"]);

        Dictionary<string, string> dicForData = LitJson.JsonMapper.ToObject<Dictionary<string, string>>(data["dataPrefsList"]);

        dataPrefsList = new Dictionary<string, List<int>>();
        foreach (string key in dicForData.Keys)
        {
            dataPrefsList.Add(key, GameDataUtility.EncodeJsonIntList(dicForData[key]));
        }
    }
}
