/*
 * Builds and keeps the train station's list of station offers, and runs a team trip from
 * confirmation to its final report. FillGameStation draws station config entries by weight into
 * the shared gameMgr.GameStation.stationList until it holds four or the pool runs out.
 * CheckGameStationInNewDay first drops expired or sold-out offers and then refills the list.
 * GetStationList returns a copy with pinned entries added in story mode. A Confirm...TravelInfo
 * method charges costs, stores the trip in GameStation.travelDA and schedules event times.
 * AddTravelProgress then fires due events through TriggerEvent, and ReportTravelInfo settles
 * rewards and clears travelDA, so a confirm call must come before both.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StationManager : BaseSingle<StationManager>
{
    private ConfigManager configMgr;
    private GameManager gameMgr;

    /// <summary>
    /// Caches the GameManager and ConfigManager singletons once, so every later method reads the
    /// same game state and config tables through these two fields.
    /// </summary>
    public StationManager()
    {
        gameMgr = BaseSingle<GameManager>.GetInstance();
        configMgr = BaseSingle<ConfigManager>.GetInstance();
    }


    /// <summary>
    /// Replaces any existing station data with a fresh GameStationData and fills it right away, so
    /// the list is populated before the first GetStationList call.
    /// </summary>
    public void InitGameStation()
    {
        GameStationData da = new GameStationData();
        gameMgr.GameStation = da;
        FillGameStation();
    }


    //通过这个方法来获取火车站里显示的groupset
    public List<StationInfoData> GetStationList()
    {
        //当剧情进行到一定时候，火车站里的groupset必须按制度，而非随机
        List<StationInfoData> res = new List<StationInfoData>(gameMgr.GameStation.stationList);
        // Outside story mode the stored list comes back unchanged; the changes below act only on
        // the copy in res, never on the stored stationList.
        if (gameMgr.GameMode == GameModeType.StoryMode)
        {
            GameStoryData storyDA = BaseSingle<GameManager>.GetInstance().GameStory;            
            // While guide step 8 is current, the copy is cleared and only this single fixed entry
            // is shown, and the story and activity entries in the else branch are skipped.
            if (gameMgr.CurrGuideData != null && gameMgr.CurrGuideData.id == 8)
            {
				res.Clear();
				StationInfoData da = new StationInfoData();
                da.id = 999;
                da.tId = 4;
				da.trainNo = 999;
				da.createTime = gameMgr.GameTime;
				da.startDay = gameMgr.GetCurrDay() + 1;
				// A sellOutTime of -1 and a fixed ticketCount of 100 are used for every pinned
				// entry built in this method, unlike the random values from CreateStationData.
				da.sellOutTime = -1;
				da.ticketCount = 100;
				da.IsStory = false;
                res.Insert(0, da);
            }
            else
            {
				//如果处于旅行剧情中，则将配置信息插入groupset中置顶，需要用到数据库
				if (storyDA != null && storyDA.storyVO.functionType == StoryFunctionType.火车站任务)
				{
					// The cast assumes this story function type always carries
					// StoryFunctionData_4; the station and train ids come from that story config,
					// and IsStory true later makes ConfirmStartTravelInfo add the story event.
					StoryFunctionData_4 da0 = storyDA.storyVO.functionData as StoryFunctionData_4;
					StationInfoData da = new StationInfoData();
					da.id = da0.stationID;
					da.tId = da0.trainID;
					da.trainNo = 100;
					da.createTime = gameMgr.GameTime;
					da.startDay = gameMgr.GetCurrDay() + 1;
					da.sellOutTime = -1;
					da.ticketCount = 100;
					da.IsStory = true;
					res.Insert(0, da);
				}
				// This check runs after the story entry, so when both apply, this entry is
				// inserted at index 0 and the story entry moves to index 1.
				if ((BaseSingle<ActivityManager>.GetInstance().IsNewYear)&&(BaseSingle<ActivityManager>.GetInstance().Has元宵门票()))
				{
					StationInfoData da = new StationInfoData();
					da.id = 102;
					da.tId = 102;
					da.trainNo = 2019;
					da.createTime = gameMgr.GameTime;
					da.startDay = gameMgr.GetCurrDay() + 1;
					da.sellOutTime = -1;
					da.ticketCount = 100;
					da.IsStory = false;
					res.Insert(0, da);
				}
            }
        }//end 剧情判断

        return res;
    }


    /// <summary>
    /// 检查今天火车站的数据
    /// </summary>
    public void CheckGameStationInNewDay()
    {
        // Works on the stored list itself, not a copy, so removals here change what later calls
        // see.
        List<StationInfoData> dataList = gameMgr.GameStation.stationList;
        //清理过时的数据
        for (int i = dataList.Count - 1; i >= 0; i--)
        {
            StationInfoData siDA = dataList[i];
            //清理时间倒计时为0的 或者票数为0的
            if (siDA.StayDay <= 0 || siDA.SurplusTicketCount <= 0)
            {
                dataList.RemoveAt(i);
                // CleanUp runs only after the entry has left the list.
                siDA.CleanUp();
            }
        }

        //然后随机数据
        FillGameStation();
    }

    /// <summary>
    /// 当火车站的数据少于4条时，随机数据添加
    /// </summary>
    private void FillGameStation()
    {
        List<StationInfoData> dataList = gameMgr.GameStation.stationList;
        // Copies the config values so the pruning below does not touch configMgr.stationInfoDic.
        List<StationInfoVO> voList = new List<StationInfoVO>(configMgr.stationInfoDic.Values);
        //先剔除掉概率为0的数据
        for (int i = voList.Count - 1; i >= 0; i--)
        {
            if (voList[i].weight <= 0)
            {
                voList.RemoveAt(i);
            }
        }

        //然后剔除掉已包含的数据
        foreach (StationInfoData siDA in dataList)
        {
            // Drops configs already on offer, so no station appears twice; this relies on
            // siDA.siVO being equal to the matching config object.
            voList.Remove(siDA.siVO);
        }

        //如果剔除完，还可以随机数据，则进行随机
        //只生成4条


        //下面就是按权重随机数据。因为是一条一条来随机，所以sd一个一个生成。
        Dictionary<int, int> weightDic = new Dictionary<int, int>();
        // Draws one entry per pass and removes its config from the pool each time. The list
        // therefore grows to at most four, and stops early when fewer unused configs with positive
        // weight remain.
        while (dataList.Count < 4)
        {
            if (voList.Count <= 0)
            {
                break;
            }

            weightDic.Clear();
            //清空后，将配置的权重信息传进字典
            foreach (StationInfoVO siVO in voList)
            {
                // weightDic is rebuilt on each pass from the shrinking voList, so a drawn id
                // cannot be drawn again.
                weightDic.Add(siVO.id, siVO.weight);
            }
            //通过字典生成
            int id = GameFormulaUtility.GetRandomDicKey(weightDic);
            StationInfoData siDA = CreateStationData(id);
            dataList.Add(siDA);
            //剔除已经包含的数据，以免重复随机添加
            voList.Remove(siDA.siVO);

            // Stores the preference key with value 0 each time an entry is added.
            BaseSingle<GameManager>.GetInstance().AddGamePrefs("newScene_12", 0);
        }

        // Reorders the whole list after filling, so new entries sit among the older ones by level.
        dataList.Sort(CompareGameStationWithLevel);
    }

    /// <summary>
    /// Sort comparer: null entries come first, then the train config level ascending, then the
    /// remaining StayDay ascending for equal levels.
    /// </summary>
    private int CompareGameStationWithLevel(StationInfoData x, StationInfoData y)
    {
        //从小到大排序
        if (x == null)
        {
            if (y == null)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }
        else
        {
            if (y == null)
            {
                return 1;
            }
            else
            {
                int xLevel = x.stiVO.level;
                int yLevel = y.stiVO.level;

                if (xLevel == yLevel)
                {
                    return x.StayDay.CompareTo(y.StayDay);
                }

                return xLevel.CompareTo(yLevel);
            }
        }
    }

    /// <summary>
    /// Builds one offer for station config id. The train id is a weighted draw over all train
    /// configs, and the train number, start day, sale window and ticket count are random values.
    /// </summary>
    private StationInfoData CreateStationData(int id)
    {
        StationInfoData res = new StationInfoData();
        res.id = id;

        //随机旅行团id
        Dictionary<int, int> weightDic = new Dictionary<int, int>();
        foreach (StationTrainInfoVO stiVO in configMgr.stationTrainInfoDic.Values)
        {
            weightDic.Add(stiVO.id, stiVO.weight);
        }
        res.tId = GameFormulaUtility.GetRandomDicKey(weightDic);

        //根据旅行团等级随机列车号
		res.trainNo = UnityEngine.Mathf.RoundToInt(UnityEngine.Random.Range(UnityEngine.Mathf.Pow(10f, (float)res.stiVO.level), UnityEngine.Mathf.Pow(10f, (float)res.stiVO.level) * 9f));

        res.createTime = gameMgr.GameTime;
        // The integer Range excludes its upper bound, so startDayTime is 1 or 2.
        int startDayTime = UnityEngine.Random.Range(1, 3);
        res.startDay = gameMgr.GetCurrDay() + startDayTime;//可以出发的时间范围
        // The window is whole days in seconds and never exceeds startDayTime. With startDayTime 1
        // it is 86400 s; with startDayTime 2 it is 86400 or 172800 s.
        res.sellOutTime = UnityEngine.Random.Range(1,(startDayTime+1)) * 3600 * 24;

        // The ticket count is between 100 and 299, because the upper bound is excluded.
        res.ticketCount = UnityEngine.Random.Range(100, 300);

        return res;
    }



    //确认旅行信息 不检查
    public void ConfirmStartTravelInfo(TeamtravelData ttDA,StationInfoData siDA)
    {
        // Applies no affordability check. The budget is recorded on the team, then charged in
        // money together with the train cost per member; for example, a cost value of 50 with 4
        // members charges 200.
        ttDA.Add考察团花费预算(ttDA.sbiVO.budget);
        ttDA.Money = ttDA.sbiVO.budget;
        ttDA.TravelLevel = siDA.stiVO.level;
        // Luck is the leader's mood times 1.5, truncated, so a mood of 7 gives a luck of 10.
        ttDA.TeamLuck = (int)(ttDA.GetLeaderData().Mood* 1.5f);
        //扣费
        gameMgr.CostStoreCurrency(StoreCurrencyType.金钱, ttDA.sbiVO.budget);
        gameMgr.CostStoreCurrency(siDA.stiVO.cost.type, siDA.stiVO.cost.value*ttDA.MemberCount);
        
        //判断下站点类型是否是火车站任务，决定事件随机还是指定
        gameMgr.GameStation.travelDA = ttDA;
        //随机事件
        int eventPointNum = UnityEngine.Random.Range(ttDA.sbiVO.checkPointNum.x, ttDA.sbiVO.checkPointNum.y);
        //在考察过程中，会在随机时间点生成事件
        AddRandomEventPoints(ttDA, eventPointNum);

        // The sort keeps event times ascending, so index Count - 1 below is the latest point of
        // the trip.
        ttDA.eventPointList.Sort();

        //通过目的地类型随机购物事件
        ttDA.spEventPointDic = new Dictionary<string, int>();
        List<int> shopEventList = GetEventShopWithDestination(siDA.siVO.type);
        int shopNum = siDA.siVO.shopCount;
        // Shop events go only to points not already special, and each success lowers shopNum. The
        // loop keeps drawing until shopCount points are filled, so it needs at least that many
        // free points and a non-empty shop list.
        while (shopNum > 0)
        {
            int tempTime = ttDA.eventPointList[UnityEngine.Random.Range(0, ttDA.eventPointList.Count)];
            //shop不会和剧情冲突
            if (!ttDA.IsSpEventPoint(tempTime))
            {
                ttDA.spEventPointDic.Add(tempTime.ToString(), shopEventList[UnityEngine.Random.Range(0, shopEventList.Count)]);
                shopNum--;
            }
        }
        //剧情事件生成
        if (siDA.IsStory)
        {
            StoryFunctionData_4 sfDa = gameMgr.GameStory.storyVO.functionData as StoryFunctionData_4;
            // The story event overwrites whatever sits at the last point, including a shop placed
            // there above.
            ttDA.spEventPointDic[ttDA.eventPointList[ttDA.eventPointList.Count - 1].ToString()] = sfDa.eventID;
            ttDA.completeEvent.Add("COMPLETE_STORY_TRAVEL");
        }
    }


    /// <summary>
    /// Adds eventPointNum event times, in seconds from [3600, costTime), at least an hour apart: the
    /// sorted draws are shifted by an hour per earlier point, so they fit whenever costTime allows.
    /// </summary>
    private void AddRandomEventPoints(TeamtravelData ttDA, int eventPointNum)
    {
        // Integer Range excludes its upper bound. For example, with costTime 36000 and 3 points,
        // draws fall in [3600, 28800); after sorting and adding 0, 1 and 2 hours, they stay below
        // 36000 and at least an hour apart.
        List<int> drawList = new List<int>();
        for (int i = 0; i < eventPointNum; i++)
        {
            drawList.Add(UnityEngine.Random.Range(GameConst.OneHourSec, ttDA.costTime - (eventPointNum - 1) * GameConst.OneHourSec));
        }
        drawList.Sort();
        for (int i = 0; i < eventPointNum; i++)
        {
            ttDA.eventPointList.Add(drawList[i] + i * GameConst.OneHourSec);
        }
    }

	//确认旅行信息 只为新手指路
	public void Confirm新手TravelInfo(TeamtravelData ttDA,StationInfoData siDA)
	{
		// Same charging as ConfirmStartTravelInfo. The schedule is fixed instead of random: three
		// points with preset events, the last one a random shop for the destination.
		ttDA.Add考察团花费预算(ttDA.sbiVO.budget);
		ttDA.Money = ttDA.sbiVO.budget;
		ttDA.TravelLevel = siDA.stiVO.level;
        ttDA.TeamLuck = (int)(ttDA.GetLeaderData().Mood* 1.5f);
		//扣费
		gameMgr.CostStoreCurrency(StoreCurrencyType.金钱, ttDA.sbiVO.budget);
		gameMgr.CostStoreCurrency(siDA.stiVO.cost.type, siDA.stiVO.cost.value*ttDA.MemberCount);
		gameMgr.GameStation.travelDA = ttDA;

		//三个普通事件
		ttDA.eventPointList.Add (10800);		//3小时
		// The middle point sits at half the trip. For costTime 36000 the points are 10800, 18000
		// and 25200, which stay ascending only while costTime is above 21600.
		ttDA.eventPointList.Add (ttDA.costTime/2);	
		ttDA.eventPointList.Add (ttDA.costTime - 10800);

		//通过目的地类型随机购物事件
		List<int> shopEventList = GetEventShopWithDestination(siDA.siVO.type);
		ttDA.spEventPointDic = new Dictionary<string, int>();
		// Keys are the times as strings, which is how spEventPointDic stores event points.
		ttDA.spEventPointDic.Add (ttDA.eventPointList [0].ToString (), 103);
		ttDA.spEventPointDic.Add (ttDA.eventPointList [1].ToString (), 17);
		ttDA.spEventPointDic.Add (ttDA.eventPointList [2].ToString (), shopEventList [UnityEngine.Random.Range (0, shopEventList.Count)]);
	}

	public void Confirm新年元宵TravelInfo(TeamtravelData ttDA,StationInfoData siDA)
	{
		ttDA.Add考察团花费预算(ttDA.sbiVO.budget);
		ttDA.Money = ttDA.sbiVO.budget;
		ttDA.TravelLevel = siDA.stiVO.level;
        ttDA.TeamLuck = (int)(ttDA.GetLeaderData().Mood* 1.5f);
		//扣费
		gameMgr.CostStoreCurrency(StoreCurrencyType.金钱, ttDA.sbiVO.budget);
		gameMgr.CostStoreCurrency(siDA.stiVO.cost.type, siDA.stiVO.cost.value*ttDA.MemberCount);

		gameMgr.GameStation.travelDA = ttDA;
		//随机事件
		int eventPointNum = UnityEngine.Random.Range(ttDA.sbiVO.checkPointNum.x, ttDA.sbiVO.checkPointNum.y)/2;
		//在考察过程中，会在随机时间点生成事件
		AddRandomEventPoints(ttDA, eventPointNum);

		ttDA.eventPointList.Sort();

		ttDA.spEventPointDic = new Dictionary<string, int>();
		// The pool comes from the team's own destination type (ttDA.siVO), not from siDA.
		List<StationEventInfoVO> staList = new List<StationEventInfoVO>(BaseSingle<ConfigManager>.GetInstance ().GetStationEventInfoListWithEventType (ttDA.siVO.type));
		int eventID;
		Dictionary<int, int> weightDic = new Dictionary<int, int>();
		foreach (StationEventInfoVO stiVO in staList)
		{
			weightDic.Add(stiVO.id, stiVO.weight);
		}
		// Every point except the last gets a distinct weighted event, since each drawn id leaves
		// weightDic. The last point always gets event 10201, so the pool needs one event fewer
		// than the number of points.
		for (int i = 0; i < ttDA.eventPointList.Count; i++) 
		{
			if (i == ttDA.eventPointList.Count - 1) 
			{
				ttDA.spEventPointDic.Add(ttDA.eventPointList[i].ToString(), 10201);
				continue;
			}
				
			eventID = GameFormulaUtility.GetRandomDicKey(weightDic);
			weightDic.Remove (eventID);
			ttDA.spEventPointDic.Add(ttDA.eventPointList[i].ToString(), eventID);
		}
	}



    //返回值为是否触发事件
    public bool AddTravelProgress(int time)
    {
        // Returns true when at least one event point fired during this call.
        bool isTrigger = false;
        TeamtravelData da = gameMgr.GameStation.travelDA;
        //如果没结束旅行，增加进度
        if (!da.IsEndTravel)
        {
            // Progress is added before the checks, so one large time step can pass several points.
            da.AddTravelProgress(time);
            //如果有事件触发检验
            while(true)
            {
                int point;
                //如果返回值为true并且当前进度已到达事件点表示触发事件
                if (da.TryGetEventPoint(out point) && da.travelTime >= point)
                {
                    TriggerEvent(point);
                    da.RemoveEventPoint(point);
                    isTrigger = true;
                }
                else
                {
                    break;
                }
            }

            //如果旅行结束，展示旅行结束界面
            if (da.IsEndTravel)
            {
				//处理火车站缓冲做成

				GameFunctionBufferEventData ed = new GameFunctionBufferEventData();
				// buffFun receives a continuation, fun. It calls fun only after the end screen is
				// confirmed, and OVER_TRAVEL is sent before fun.
				ed.buffFun = (Action fun)=>{
					ShowTripEndUI.ShowShowTripEndUI();
					ShowTripEndUI.OnConfirm.AddListener((e) => {
						// Clearing the listeners first keeps one confirm from running handlers
						// left over from earlier screens.
						ShowTripEndUI.OnConfirm.RemoveAllListener();
						BaseSingle<EventManager>.GetInstance().Send("OVER_TRAVEL");
						fun.Invoke();
					});
				};
				ed.buffName = "StationManager line:135";
				ed.Send();
            }
        }

        return isTrigger;
    }


    /// <summary>
    /// 触发游戏的火车站事件
    /// </summary>
    /// <param name="point"></param>
    private void TriggerEvent(int point)
    {
        StationEventInfoVO sevVO;
        TeamtravelData da = gameMgr.GameStation.travelDA;
        //如果是特殊事件点，则直接取出事件数据
        if (da.IsSpEventPoint(point))
        {
            // Special points use their preset event id directly and skip the repeat bookkeeping
            // below.
            sevVO = BaseSingle<ConfigManager>.GetInstance().GetStationEventInfoVO(da.GetSpEvent(point));
        }
        else
        {
            // The random pool is the destination's events plus the type 0 events.
            List<StationEventInfoVO> sceList = new List<StationEventInfoVO>(BaseSingle<ConfigManager>.GetInstance().GetStationEventInfoListWithEventType(da.siVO.type));
            //随机事件里包含0类型事件
            sceList.AddRange(BaseSingle<ConfigManager>.GetInstance().GetStationEventInfoListWithEventType(0));

            //剔除已经触发且不可重复的事件
            List<int> passList = da.PassEventList;
            Dictionary<int, int> weightDic = new Dictionary<int, int>();
            foreach (StationEventInfoVO sceVO in sceList)
            {
                // Repeatable events always stay in the pool. A non-repeatable event stays only
                // until its id is in passList.
                if (sceVO.repeat || !passList.Contains(sceVO.id))
                {
                    weightDic.Add(sceVO.id, sceVO.weight);
                }
            }
            //取出随机事件
            sevVO = BaseSingle<ConfigManager>.GetInstance().GetStationEventInfoVO(GameFormulaUtility.GetRandomDicKey(weightDic));

            //如果不可重复出现，则添加到已经验证列表中去
            if (!sevVO.repeat)
            {
                // Records the id so later random draws in this trip exclude it.
                passList.Add(sevVO.id);
            }
        }

		GameFunctionBufferEventData ed = new GameFunctionBufferEventData();
		ed.buffName = "StationManager line:173";
		// The checkpoint screen shows the chosen event, and the continuation runs only after the
		// player confirms it.
		ed.buffFun = (Action fun)=>{
			StationReportCheckPointUI.ShowStationReportCheckPointUI(sevVO);
			StationReportCheckPointUI.OnConfirm.AddListener((e)=> {
				StationReportCheckPointUI.OnConfirm.RemoveAllListener();
				fun.Invoke();
			});
		};
		ed.Send();
    }


    /// <summary>
    /// 执行考察事件选项
    /// </summary>
    /// <param name="seoiVO"></param>
    public void ExecuteEventOption(StationEventOptionInfoVO seoiVO,Action<ResultType> callback)
    {
        TeamtravelData da = gameMgr.GameStation.travelDA;
        ClerkData npcDA;
        // function is a comma-separated string. Field 0 is the option type, and the later fields
        // are read differently for each case below.
        string[] dataSplit = seoiVO.function.Split(',');
        StationEventOptionFunctionType functionType = (StationEventOptionFunctionType)Int32.Parse(dataSplit[0]);
        switch (functionType)
        {
            case StationEventOptionFunctionType.固定概率成功:
                //固定概率成功并触发效果
                if (UnityEngine.Random.Range(0, 100) <= Int32.Parse(dataSplit[1].Replace("%", "")))
                {
                    callback(ResultType.Success);
                }
                else
                {
                    callback(ResultType.Fail);
                }
                break;
            case StationEventOptionFunctionType.按属性随概率:
                //根据属性类型，和参数类型结果的对比，概率成功
                int ability = 0;
                ClerkAbilityType abilityType = (ClerkAbilityType)Int32.Parse(dataSplit[1]);
                // Luck comes from the team's own TeamLuck. Any other ability is taken from the
                // member with the highest value for it.
                if (abilityType == ClerkAbilityType.luck)
                {
                    ability = da.TeamLuck;
                }
                else
                {
                    da.TryGetTeamTopAbilityMember(abilityType, out npcDA);
                    ability = npcDA.GetAbility(abilityType);
                }
                if (UnityEngine.Random.Range(0, 100) <= GameFormulaUtility.Get外派按属性随概率(da.siVO, abilityType, ability))
                {
                    callback(ResultType.Success);
                }
                else
                {
                    callback(ResultType.Fail);
                }
                break;
            case StationEventOptionFunctionType.触发战斗:
                // The fight uses the member with the highest carry; fight settings come from the
                // destination and that member's carry value.
                da.TryGetTeamTopAbilityMember(ClerkAbilityType.carry, out npcDA);
                MiniGameSettingData_type3 da3 = GameFormulaUtility.Get外派战斗数据(da.siVO, npcDA.GetAbility(ClerkAbilityType.carry));
                da3.npcDA_left = npcDA;
                BaseMiniGameUI bUI = BaseMiniGameUI.ShowMiniGame(MiniGameType.打架);
                bUI.InitGame(da3);
                // da3 is cleaned up right after InitGame and before the game starts.
                da3.CleanUp();
                bUI.StartGame();
                // The callback fires only when the mini game completes, so for this option it runs
                // after ExecuteEventOption has returned.
                bUI.OnComplete.AddListener((e2) => {
                    if (e2.res == ResultType.Success)
                    {
                        callback(ResultType.Success);
                    }
                    else
                    {
                        callback(ResultType.Fail);
                    }
                });
                break;
            case StationEventOptionFunctionType.触发购物:
                // The field is split on '^' into a drop list id and a min and max for the item
                // count. The max is exclusive, so "5^2^4" draws 2 or 3 items from list 5.
                string[] dropSplit = dataSplit[1].Split('^');
                StationDropListVO sdVO = configMgr.GetStationDropListVO(Int32.Parse(dropSplit[0]));
                DropProductPackageData de = GameFormulaUtility.Get随机掉落物品(sdVO, da.TravelLevel,UnityEngine.Random.Range(Int32.Parse(dropSplit[1]), Int32.Parse(dropSplit[2])));
                StationReportCheckPointStoreUI.ShowStationReportCheckPointStore(de.GetDropList(), StationReportCheckPointStoreType.Transaction);
                StationReportCheckPointStoreUI.OnConfirm.AddListener((e3) =>
                {
                    StationReportCheckPointStoreUI.OnConfirm.RemoveAllListener();
                    // Passes the store screen's own "res" result through as the option outcome.
                    callback(e3.GetParameter<ResultType>("res"));
                });
                // de is cleaned up right after its drop list is handed to the store screen.
                de.CleanUp();
                break;
            default:
                // Any option type not handled above counts as a failure.
                callback(ResultType.Fail);
                break;
        }
    }


    /// <summary>
    /// 上报旅行信息
    /// </summary>
    public void ReportTravelInfo()
    {

		GameFunctionBufferEventData ed = new GameFunctionBufferEventData();
		ed.buffName = "StationManager line:258";
		ed.buffFun = (Action fun)=>{
			ShowStationReportEndUI.ShowShowStationReportEndUI();
			ShowStationReportEndUI.OnConfirm.AddListener((e) => {
				ShowStationReportEndUI.OnConfirm.RemoveAllListener();
				// travelDA is read at confirm time, not when ReportTravelInfo is called.
				TeamtravelData da = gameMgr.GameStation.travelDA;

				da.ConfirmTravelReward();

				// completeEvent names are sent after rewards are applied, including
				// COMPLETE_STORY_TRAVEL when a story trip added it.
				foreach (string eName in da.completeEvent)
				{
					BaseSingle<EventManager>.GetInstance().Send(eName);
				}
				da.CleanUp();
				// Clearing travelDA ends the trip; AddTravelProgress reads this field without a
				// null check, so it must not run again until a new trip is confirmed.
				gameMgr.GameStation.travelDA = null;
				fun.Invoke();
			});
		};
		ed.Send ();

    }

    /// <summary>
    /// 获取特定目的地的商店
    /// </summary>
    /// <param name="des"></param>
    /// <returns></returns>
    private List<int> GetEventShopWithDestination(int des)
    {
        // Keeps only the shop-type events of this destination and returns their ids; the list is
        // empty when there are none.
        List<StationEventInfoVO> sdVOList = BaseSingle<ConfigManager>.GetInstance().GetStationEventInfoListWithEventType(des);
        List<int> res = new List<int>();
        foreach (StationEventInfoVO sdVO in sdVOList)
        {
            if (sdVO.eventType == StationEventType.shop)
            {
                res.Add(sdVO.id);
            }
        }
        return res;
    }
}
