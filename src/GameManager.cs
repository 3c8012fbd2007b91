/*
 * Holds the save data for the game in progress and exposes it to the rest of the game through one
 * singleton. Every accessor reads or writes the single `gameData` object. Most integer settings
 * live in the string-keyed `gamePrefs` dictionary, where a missing key reads as 0. Id lists live
 * in `gamePrefsList` and are created the first time they are read. Either `StartNewGame` or
 * `LoadGame` must run before other members are used, since they dereference `gameData` without a
 * null check. `AddGameTime` only queues time into `addTime`; `PlayerStateRunnerHandle` later fires
 * the time and day events and moves the queued time into `time`.
 */
using System;
using System.Collections.Generic;

public class GameManager:BaseSingle<GameManager>
{
    /// <summary>
    /// The save for the game in progress. It is null before `StartNewGame` or `LoadGame` and again
    /// after `OverGame`. Only `UploadGame`, `HasGameData`, `HasGuide` and `OverGame` check it for
    /// null; everything else throws `NullReferenceException` while no game is active.
    /// </summary>
    private GameData gameData;

    /// <summary>
    /// Built once in the constructor and started again by each `AddGameTime` call. It runs
    /// `PlayerStateRunnerHandle`, which reads `gameData` when it runs, so one runner serves every
    /// game loaded into this manager.
    /// </summary>
    private GameRunner playerStateRunner;
    /// <summary>
    /// These dispatchers are created lazily by the `OnStoreSkinChange` and `OnMyClerkChange`
    /// getters. Setters that notify skip the dispatch while the field is still null, so nothing is
    /// sent until some code has read the property.
    /// </summary>
    private EventDispatcher<EventData> onStoreSkinChangeDispatcher;
    private EventDispatcher<EventData> onMyClerkChangeDispatcher;

    public GameManager()
    {
        // Creating the runner here, rather than per game, keeps it alive across `StartNewGame`,
        // `LoadGame` and `OverGame` calls.
        playerStateRunner=new GameRunner(PlayerStateRunnerHandle,0f,0f,1);
    }

    public void StartNewGame(EventData e)
    {
        // "index" is the save slot. It is used to create the data and, at the end, to replace
        // whatever save already sits in that slot.
        int index=e.GetParameter<int>("index");
        GameModeType mode=e.GetParameter<GameModeType>("mode");
        // This must come first, because every property setter below writes into
        // `gameData.gamePrefs` and would throw while `gameData` is null.
        gameData=BaseSingle<GameDataManager>.GetInstance().CreateNewGameData(index,mode);

        //初始化基础数据
        UseingStoreSkin=1;
        // Writing explicit zeros creates the keys, so `HasGamePrefs` reports them as present even
        // though their getters would already read 0 if the keys were missing.
        StoreSaleCount=0;
        //店铺基础仓库
        StoreBaseCapacity=ConfigManager.storeBaseCapacity;
        //职员id
        ClerkIdNumber=0;
        ClerkInitSoure=0;
        //应聘者 
        ClerkRefreshInterval=ConfigManager.clerkRefreshInterval;
        // The countdown starts at one full refresh interval, so the first applicant refresh comes
        // a whole period after the game starts.
        ClerkRefreshTime=ClerkRefreshInterval;
        InterviewerLifeTimeMin=ConfigManager.interviewerLifeTimeMin;
        InterviewerLifeTimeMax=ConfigManager.interviewerLifeTimeMax;
        //员工上限
        MaxClerkCount=ConfigManager.defaultClerkCount;
        // Unlike the neighbouring values, this one is looked up by key in the configuration
        // dictionary instead of being read from a static field.
        DefaultChangeFinanceCardCount=BaseSingle<ConfigManager>.GetInstance().configDic["DefaultChangeFinanceCardCount"];
        //开启第一天账简
        CreateStoreIncomeDataInNewDay();
        
        //初始化GameMode数据
        if(mode==GameModeType.StoryMode)
        {
            // Only story mode sets a starting rank. In other modes the key stays missing and
            // `StoreRank` reads 0.
            StoreRank=1000;

            // The "diff" parameter is read only in story mode, and `StoryDifficulty` returns the
            // stored value only when the mode is story mode.
            gameData.storyDifficulty=e.GetParameter<StoryDifficultyType>("diff");
            // With "passGuide" set, the guide is skipped: no-guide currency amounts are granted,
            // every `GameFunctionType` is unlocked, all help tips are added and the story starts
            // at once.
            if(e.GetParameter<bool>("passGuide"))
            {
                // The new save has no currency entries yet, so these additions set the starting
                // balances directly (a missing entry counts as 0).
                AddStoreCurrency(StoreCurrencyType.金钱,ConfigManager.defaultNoGuideMoney);
                AddStoreCurrency(StoreCurrencyType.铜钱,ConfigManager.defaultNoGuideCoin);
                //开启所有功能
                foreach (GameFunctionType type in Enum.GetValues(typeof(GameFunctionType)))
                {
                    // `AddGameFunction` ignores values already in the list, so unlocking every
                    // enum value cannot create duplicates.
                    AddGameFunction(type);
                }
                // `OpenNewCaseSupplier` later tests this pref to decide whether a supplier sells
                // all of its cases or only those with condition 0.
                AddGamePrefs("passGuide");
                //开启所有帮助
                BaseSingle<NoviceManager>.GetInstance().AddAllHelpTip();
                BaseSingle<StoryManager>.GetInstance().StartGameStory();
                AddGamePrefs(NoviceManager.guideOpenFrontCase);
                AddGamePrefs("NewGuideFloorTheme");
            }
            else
            {
                // Guided start: it records the "newOutCity" pref, grants the default currency
                // amounts and initialises the guide instead of unlocking functions.
                AddGamePrefs("newOutCity");
                AddStoreCurrency(StoreCurrencyType.金钱,ConfigManager.defaultMoney);
                AddStoreCurrency(StoreCurrencyType.铜钱,ConfigManager.defaultCoin);
                BaseSingle<NoviceManager>.GetInstance().InitGameGuide();
            }
        }
        else
        {
            // Non-story modes grant fixed amounts (15000 and 50) instead of configuration values.
            // They also set the guide-related prefs and unlock every function, just as the
            // skip-guide branch does.
            AddStoreCurrency(StoreCurrencyType.金钱,15000);
            AddStoreCurrency(StoreCurrencyType.铜钱,50);
            //更改门面
            AddGamePrefs("SetStoreSkin");
            AddGamePrefs(NoviceManager.guideOpenFrontCase);
            AddGamePrefs("NewGuideFloorTheme");
            foreach (GameFunctionType type in Enum.GetValues(typeof(GameFunctionType)))
            {
                AddGameFunction(type);
            }

            // The whole start event is passed on, so the free-mode setup reads its own parameters
            // from it.
            BaseSingle<FreeModeManager>.GetInstance().InitFreeModeData(e);
        }

        
        // These setup calls run only after `gameData` exists and the mode-specific currency, prefs
        // and functions are in place.
        BaseSingle<SceneManager>.GetInstance().InitGameScene();
        //入职考核
        BaseSingle<TalentManager>.GetInstance().InitStoreTalent();
        BaseSingle<VisitorManager>.GetInstance().InitStoreVisitor();

        //游戏资讯刷新
        BaseSingle<NewsManager>.GetInstance().InitGameNews();

        BaseSingle<OfficeManager>.GetInstance().InitStoreOffice();
        BaseSingle<MyStoreManager>.GetInstance().InitNewStoreInfo();

        BaseSingle<ClerkManager>.GetInstance().InitGameClerkInfo();

        BaseSingle<StationManager>.GetInstance().InitGameStation();
        BaseSingle<FeedbackManager>.GetInstance().ConfirmTodayFeedbackEffect();

        // Removing before adding replaces any save already held in this slot. Saving afterwards
        // writes the fresh data to storage straight away.
        BaseSingle<GameDataManager>.GetInstance().RemoveGameData(index);
        BaseSingle<GameDataManager>.GetInstance().AddGameData(gameData);
        BaseSingle<GameDataManager>.GetInstance().SaveGameData(gameData);

        // The global "passGuide" pref is added after every new game, whichever branch was taken
        // above.
        BaseSingle<GlobalDataManager>.GetInstance().AddGlobalPrefs("passGuide");
    }

    public void LoadGame(int index)
    {
        BaseSingle<GameDataManager>.GetInstance().ReLoadGameData(index);
        // `ReLoadGameData` runs before the data is fetched, so the current game takes the freshly
        // reloaded copy. The floor-theme illustrations are registered after that because
        // `StoreOffice` reads through `gameData`.
        gameData=BaseSingle<GameDataManager>.GetInstance().GetLoadGameData(index);

        //加载地板墙纸图鉴
        BaseSingle<GlobalDataManager>.GetInstance().AddFloorThemeIllustrations(StoreOffice.floorThemeList);
    }

    public void SaveGame()
    {
        // Throws if no game is active, because `gameData` is not checked here.
        BaseSingle<GameDataManager>.GetInstance().SaveGameData(gameData);
    }

    public void UploadGame()
    {
        if(gameData!=null)
        {
            // Pushes the save by its own `dataIndex`. With no active game this does nothing.
            BaseSingle<GameDataManager>.GetInstance().UpdateGameData(gameData.dataIndex);
        }
    }

    public bool HasGameData()
    {
        return gameData!=null;
    }

    public void FinGameAndSaveGame()
    {
        // Moves the committed time forward to the next day boundary of `GamePassTime`. Example:
        // with time 90000 and addTime 0, 90000 % 86400 = 3600, so 82800 is added and time becomes
        // 172800, the start of day 2. A time exactly on a boundary gains a full 86400.
        gameData.time=gameData.time+(86400-GamePassTime%86400);
        BaseSingle<GameDataManager>.GetInstance().SaveGameData(gameData);
    }

    public void OverGame()
    {
        if(gameData!=null)
        {
            // Reloads the slot through `GameDataManager` and then drops the reference, so
            // `HasGameData` returns false afterwards.
            BaseSingle<GameDataManager>.GetInstance().ReLoadGameData(gameData.dataIndex);
            gameData=null;
        }
    }


//任务模式数据
    //任务模式类型
    public GameModeType GameMode
    {
        get{return gameData.gameMode;}
    }
    public StoryDifficultyType StoryDifficulty
    {
        get
        {
            // Outside story mode the stored difficulty is ignored and 普通 is returned.
            if(GameMode==GameModeType.StoryMode)
            {
                return gameData.storyDifficulty;
            }
            else
            {
                return StoryDifficultyType.普通;
            }
        }
    }

    //项目赛
    public GameProjectData GameProject
    {
        get
        {
            return gameData.gameProjectDA;
        }
        set
        {
            gameData.gameProjectDA=value;
        }
    }
    //评奖赛
    public GameFairData GameFair
    {
        get{return gameData.gameFairDA;}
        set{gameData.gameFairDA=value;}
    }
    //剧情模式
    public GameStoryData GameStory
    {
        get
        {
            return gameData.gameStoryDA;
        }
        set
        {
            gameData.gameStoryDA=value;
        }
    }
    //自由模式
    public GameFreeModeData GameFree
    {
        get
        {
            return gameData.gameFreeModeDA;
        }
        set
        {
            gameData.gameFreeModeDA=value;
        }
    }



    //正在使用的店铺皮肤
    public EventDispatcher<EventData> OnStoreSkinChange
    {
        get
        {
            // Lazy creation means subscribers must go through this property. The `UseingStoreSkin`
            // setter dispatches only after the dispatcher exists.
            if(onStoreSkinChangeDispatcher==null)
            onStoreSkinChangeDispatcher=new EventDispatcher<EventData>();
            return onStoreSkinChangeDispatcher;
        }
    }
    public int UsedTalentPoint
    {
        get
        {
            int tp;
            // `TryGetValue` sets the out value to 0 when the key is missing, so unset prefs read
            // as 0. Every int pref property below uses the same pattern.
            gameData.gamePrefs.TryGetValue("UsedTalentPoint",out tp);
            return tp;
        }
        // Stored as given. Only `MaxTalentPoint` is clamped.
        set{gameData.gamePrefs["UsedTalentPoint"]=value;}
    }
    public int MaxTalentPoint
    {
        get
        {
            int tp;
            gameData.gamePrefs.TryGetValue("MaxTalentPoint",out tp);
            return tp;
        }
        set
        {
            int mtp=value;
            // Values are capped at `LimitTalentPoint`. Example: in story mode on 轻松 the limit is
            // 29, so setting 35 stores 29. Values at or below the limit are kept as they are.
            if(mtp>LimitTalentPoint)mtp=LimitTalentPoint;
            gameData.gamePrefs["MaxTalentPoint"]=mtp;
        }
    }
    public int LimitTalentPoint
    {
        get
        {
            // The limit is 29 for story mode on 轻松 and 20 for other story difficulties. Free mode
            // reads it from `GameFree.MaxTalentCount`, and any other mode gets 20.
            if(GameMode==GameModeType.StoryMode)
            {
                if(StoryDifficulty==StoryDifficultyType.轻松)return 29;
                else return 20;
            }
            else if(GameMode==GameModeType.FreeMode)
            {
                return GameFree.MaxTalentCount;
            }else return 20;
        }
    }

    //供货商快速补货价格 -----------
    public int FreeModeSupplierMaxLV
    {
        // Levels 0 to 5 have prices in `FreeModeSupplierCost`, which is six levels.
        get{return 6;}
    }
    public int FreeModeSupplierCost(int lv)
    {
        // The price doubles from 5 to 80 over levels 0 to 4, and level 5 costs 150. Any other
        // level, including 6 or a negative value, returns 0.
        switch (lv)
        {
            case 0:return 5;
            case 1:return 10;
            case 2:return 20;
            case 3:return 40;
            case 4:return 80;
            case 5:return 150;

            default:return 0;
        }
    }
    //正在使用的店铺皮肤
    public int UseingStoreSkin
    {
        get
        {
            int id;
            gameData.gamePrefs.TryGetValue("UseingStoreSkin",out id);
            return id;
        }
        set
        {
            // The new value is written before the dispatch, so listeners read the updated skin.
            // The dispatch carries null event data.
            gameData.gamePrefs["UseingStoreSkin"]=value;
            if(onStoreSkinChangeDispatcher!=null)
            onStoreSkinChangeDispatcher.Dispatcher(null);
        }
    }
    //今日已售出出的数量
    public int StoreSaleCount
    {
        get
        {
            int id;
            gameData.gamePrefs.TryGetValue("StoreSaleCount",out id);
            return id;
        }
        set
        {
            gameData.gamePrefs["StoreSaleCount"]=value;
        }
    }

    //店铺声誉信息
    public Dictionary<string,int> StoreReputation
    {
        get{return gameData.storeReputationDic;}
        set{gameData.storeReputationDic=value;}
    }
    public int GetStoreReputation(ReputationType type)
    {
        // The key is the enum's numeric value as a string. The `Dictionary` indexer throws
        // `KeyNotFoundException` for a missing type, unlike the int prefs, which default to 0.
        return gameData.storeReputationDic[((int)type).ToString()];
    }

    //游戏职务数据
    public GameStationData GameStation
    {
        get{return gameData.gameStationDA;}
        set{gameData.gameStationDA=value;}
    }

    //店铺开局天赋
    public StoreTalentData StoreTalent
    {
        get{return gameData.storeTalentDA;}
        set{gameData.storeTalentDA=value;}
    }

    //游戏办公室数据类
    public StoreOfficeData StoreOffice
    {
        get{return gameData.storeOfficeDA;}
        set{gameData.storeOfficeDA=value;}
    }

    //是否含有GamePrefs
    public bool HasGamePrefs(string str)
    {
        // This is the only way to tell a missing pref from one stored as 0, because `GetGamePrefs`
        // returns 0 in both cases.
        if(gameData.gamePrefs.ContainsKey(str))return true;
        else return false;
    }
    //添加GamePrefs
    public void AddGamePrefs(string str,int value=0)
    {
        // Acts as insert-or-overwrite. With the default value of 0, flags such as "passGuide" are
        // stored as 0 and tested by presence through `HasGamePrefs`.
        if(!gameData.gamePrefs.ContainsKey(str))
        gameData.gamePrefs.Add(str,value);
        else
        gameData.gamePrefs[str]=value;
    }
    //删除GamePrefs
    public void RemoveGamePrefs(string str)
    {
        // Removing a key that does not exist does nothing.
        gameData.gamePrefs.Remove(str);
    }
    //获取GamePrefs
    public int GetGamePrefs(string str)
    {
        int gp;
        if(!gameData.gamePrefs.TryGetValue(str,out gp))gp=0;
        return gp;
    }

    public bool TryGetGamePrefs(string str ,out int value)
    {
        // Unlike `GetGamePrefs`, this reports through its return value whether the key exists.
        return gameData.gamePrefs.TryGetValue(str,out value);
    }

    //游戏功能
    //是否含有GAMEFunction适配
    public bool HasGameFunction(GameFunctionType type)
    {
        // Reading `OpenFunctionList` creates and stores an empty "openFunction" list if none
        // exists, so even this check can add an entry to the save.
        if(OpenFunctionList.Contains((int)type))return true;
        else return false;
    }
    //添加GameFunction
    public void AddGameFunction(GameFunctionType type)
    {
        AddGameFunction((int)type);
    }
    public void AddGameFunction(int value)
    {
        List<int> funList=OpenFunctionList;
        // The list is searched linearly to avoid duplicates, so each function id appears at most
        // once.
        if(!funList.Contains(value))funList.Add(value);
    }
    //删除GameFunction
    public void RemoveGameFunction(GameFunctionType type)
    {
        RemoveGameFunction((int)type);
    }
    public void RemoveGameFunction(int value)
    {
        // `List.Remove` drops only the first match. That is enough because `AddGameFunction` never
        // adds duplicates.
        OpenFunctionList.Remove(value);
    }

    //开放的store功能--------------
    private List<int> OpenFunctionList
    {
        get
        {
            string funName="openFunction";
            List<int> funList;
            // Creates the list and stores it under the key the first time it is read. The returned
            // list is the stored instance, so callers that modify it change the save directly. The
            // news, scene, novice and help-tip lists below work the same way.
            if(!gameData.gamePrefsList.TryGetValue(funName,out funList))
            {
                funList=new List<int>();
                gameData.gamePrefsList.Add(funName,funList);
            }
            return funList;
        }
    }

    //金融卡每日更换次数
    public int DefaultChangeFinanceCardCount
    {
        get
        {
            int dcfcc;
            gameData.gamePrefs.TryGetValue("DefaultChangeFinanceCardCount",out dcfcc);
            return dcfcc;
        }
        set
        {
            gameData.gamePrefs["DefaultChangeFinanceCardCount"]=value;
        }
    }


    //职员刷新倒计时
    public int ClerkRefreshTime
    {
        get
        {
            int id;
            gameData.gamePrefs.TryGetValue("ClerkRefreshTime",out id);
            return id;
        }
        set
        {
            // This is the countdown that starts at `ClerkRefreshInterval` in `StartNewGame`.
            gameData.gamePrefs["ClerkRefreshTime"]=value;
        }
    }

    //职员刷新周期
    public int ClerkRefreshInterval
    {
        get
        {
            int id;
            gameData.gamePrefs.TryGetValue("ClerkRefreshInterval",out id);
            return id;
        }
        set
        {
            gameData.gamePrefs["ClerkRefreshInterval"]=value;
        }
    }

    //应聘者持续时间
    public int InterviewerLifeTimeMin
    {
        get
        {
            int id;
            gameData.gamePrefs.TryGetValue("InterviewerLifeTimeMin",out id);
            return id;
        }
        set
        {
            gameData.gamePrefs["InterviewerLifeTimeMin"]=value;
        }
    }
    public int InterviewerLifeTimeMax
    {
        get
        {
            int id;
            gameData.gamePrefs.TryGetValue("InterviewerLifeTimeMax",out id);
            return id;
        }
        set
        {
            gameData.gamePrefs["InterviewerLifeTimeMax"]=value;
        }
    }


    //店铺基础仓库
    public int StoreBaseCapacity
    {
        get
        {
            int nsb;
            gameData.gamePrefs.TryGetValue("StoreBaseCapacity",out nsb);
            return nsb;
        }
        set
        {
            gameData.gamePrefs["StoreBaseCapacity"]=value;
        }
    }


    //游戏中的资讯-------------
    public List<int> OpenNewsList
    {
        get
        {
            string funName="openNewsList";
            List<int> funList;
            // Stored under "openNewsList". Like the other lists, the first read creates it.
            if(!gameData.gamePrefsList.TryGetValue(funName,out funList))
            {
                funList=new List<int>();
                gameData.gamePrefsList.Add(funName,funList);
            }
            return funList;
        }
    }

    //游戏财务局
    public LoanData CurrLoanData
    {
        get{return gameData.currLoan;}
        set{gameData.currLoan=value;}
    }

    public List<NewsData> GetNewsList()
    {
        // Returns the stored list itself, not a copy.
        return gameData.newsList;
    }

    //游戏入职考核
    public TalentData CurrTalentData
    {
        // This goes through `storeTalentDA`, so it throws if that object was never set.
        get{return gameData.storeTalentDA.currTalent;}
        set{gameData.storeTalentDA.currTalent=value;}
    }
    public Dictionary<string,TalentData> GetStoreTalentDic()
    {
        return gameData.storeTalentDA.storeTalentDic;
    }


    //游戏引导系统
    public GuideData CurrGuideData
    {
        get{return gameData.currGuide;}
        set{gameData.currGuide=value;}
    }
    public bool HasGuide()
    {
        // Safe to call with no active game: it returns false when either `gameData` or the current
        // guide is null.
        if(gameData!=null && gameData.currGuide!=null)return true;
        return false;
    }


    //开放的地区------------
    public List<int> OpenSceneList
    {
        get
        {
            string funName="openSceneList";
            List<int> funList;
            if(!gameData.gamePrefsList.TryGetValue(funName,out funList))
            {
                funList=new List<int>();
                gameData.gamePrefsList.Add(funName,funList);
            }
            return funList;
        }
    }

    //游戏反馈系统
    public List<FeedbackData> TodayFeedbackList
    {
        get
        {
            return gameData.todayFeedbackList;
        }
        set
        {
            // The setter replaces the whole list object in the save.
            gameData.todayFeedbackList=value;
        }
    }
    public List<FeedbackData> YesterdayFeedbackList
    {
        get
        {
            return gameData.yesterdayFeedbackList;
        }
        set
        {
            gameData.yesterdayFeedbackList=value;
        }
    }

    //游戏访客数据
    public Dictionary<int,StoreVisitorInfoData> GetStoreVisitorInfoDic()
    {
        return gameData.storeVisitorDic;
    }

    /// <summary>
    /// Keyed by `ClerkData` objects, so lookups use that type's equality (reference equality unless
    /// the type overrides it).
    /// </summary>
    public Dictionary<ClerkData,int> OutClerkDic
    {
        get{return gameData.outClerkDic;}
        set{gameData.outClerkDic=value;}
    }

    //游戏小贴士
    public List<int> NoviceList
    {
        get
        {
            string funName="noviceList";
            List<int> funList;
            if(!gameData.gamePrefsList.TryGetValue(funName,out funList))
            {
                funList=new List<int>();
                gameData.gamePrefsList.Add(funName,funList);
            }
            return funList;
        }
    }
    //新手帮助系统
    public List<int> HelpTipsList
    {
        get
        {
            string funName="helpTipsList";
            List<int> funList;
            if(!gameData.gamePrefsList.TryGetValue(funName,out funList))
            {
                funList=new List<int>();
                gameData.gamePrefsList.Add(funName,funList);
            }
            return funList;
        }
    }
    public List<int> HelpTipsNewList
    {
        get
        {
            // The key's capitalisation differs from "helpTipsList", and dictionary keys are
            // case-sensitive, so the two are separate lists.
            string funName="HelpTipsNewList";
            List<int> funList;
            if(!gameData.gamePrefsList.TryGetValue(funName,out funList))
            {
                funList=new List<int>();
                gameData.gamePrefsList.Add(funName,funList);
            }
            return funList;
        }
    }

    //职员id计数
    public int ClerkIdNumber
    {
        get
        {
            int id;
            gameData.gamePrefs.TryGetValue("ClerkIdNumber",out id);
            return id;
        }
        set
        {
            // Holds the next clerk id. `AddNewClerk` reads it and then advances it.
            gameData.gamePrefs["ClerkIdNumber"]=value;
        }
    }
    //职员来源计数
    public int ClerkInitSoure
    {
        get
        {
            int id;
            gameData.gamePrefs.TryGetValue("ClerkInitSoure",out id);
            return id;
        }
        set
        {
            gameData.gamePrefs["ClerkInitSoure"]=value;
        }
    }
    public int MaxClerkCount
    {
        get
        {
            int id;
            gameData.gamePrefs.TryGetValue("MaxClerkCount",out id);
            return id;
        }
        set
        {
            // The new cap is stored before the clerk-change dispatch, so listeners read the
            // updated limit.
            gameData.gamePrefs["MaxClerkCount"]=value;
            if(onMyClerkChangeDispatcher!=null)
            onMyClerkChangeDispatcher.Dispatcher(null);
        }
    }

    //供货商列表
    public Dictionary<int,SupplierData> GetSupplierDic()
    {
        return gameData.supplierDic;
    }
    //获取供货商(不存在自动创建)
    public SupplierData GetSupplier(int id)
    {
        SupplierData spDA;
        // A miss creates and stores a new supplier with `sellCount` 0 and `IsNew` true, so a
        // lookup alone adds an entry to the save.
        if(!gameData.supplierDic.TryGetValue(id,out spDA))
        {
            spDA=new SupplierData();
            spDA.id=id;
            spDA.sellCount=0;
            spDA.IsNew=true;
            gameData.supplierDic.Add(id,spDA);
        }
        return spDA;
    }

    //设施供货商列表
    public Dictionary<int,CaseSupplierData> GetCaseSupplierDic()
    {
        return gameData.caseSupplierDic;
    }

    //获取设施供货商(不存在自动创建)
    public CaseSupplierData GetCaseSupplier(int id)
    {
        CaseSupplierData caseSpDA;
        // A miss creates and stores a supplier with only its id set; `IsOpen` is left as the
        // type's default until `OpenNewCaseSupplier` sets it.
        if (!(gameData.caseSupplierDic.TryGetValue(id, out caseSpDA)))
        {
            caseSpDA = new CaseSupplierData();
            caseSpDA.id = id;
            gameData.caseSupplierDic.Add(id, caseSpDA);
        }
        return caseSpDA;
    }

    public List<StoreFrontCaseEntityData> GetStoreFrontCaseEtyList()
    {
        return gameData.storeFrontCaseEtyList;
    }

    public List<StoreFloorEntityData> GetStoreFloorEtyList()
    {
        return gameData.storeFloorEtyList;
    }

    public Dictionary<int,StorePropsInfoData> GetStorePropsInfoDic()
    {
        return gameData.storePropsInfoDic;
    }
    public Dictionary<int,StoreCaseInfoData> GetStoreCaseInfoDic()
    {
        return gameData.storeCaseInfoDic;
    }
    

    public EventDispatcher<EventData> OnMyClerkChange
    {
        get
        {
            if(onMyClerkChangeDispatcher==null)
            onMyClerkChangeDispatcher=new EventDispatcher<EventData>();
            return onMyClerkChangeDispatcher;
        }
    }

    public Dictionary<int,ClerkData> GetClerkDic()
    {
        return gameData.storeClerkDic;
    }


    public void AddNewClerk(ClerkData cDA)
    {
        // The id comes from the running counter. For non-SP clerks, the body asset depends on
        // whether `headAssets` contains the character 'w' anywhere: if so, "wb1", otherwise "mb1".
        cDA.id=ClerkIdNumber;
        if(!cDA.IsSPClerk )
        {
            if(cDA.headAssets.IndexOf('w')!=-1)
            {cDA.bodyAssets="wb1";}
            else
            {cDA.bodyAssets="mb1";}
        }
        // Duties, skill effects, mood and value are refreshed before the clerk is stored and
        // announced.
        cDA.AddAllDuty();
        cDA.RefreshSkillEffect();
        cDA.RefreshMood();
        cDA.RefreshValue();
        // The counter moves to id + 1. Example: counter 7 gives this clerk id 7 and leaves the
        // counter at 8. Ids are not reused after `RemoveClerk`.
        ClerkIdNumber=cDA.id+1;
        // `Dictionary.Add` throws `ArgumentException` if a clerk with this id is already stored.
        gameData.storeClerkDic.Add(cDA.id,cDA);
        // The change event is dispatched before `SetJob(0)` runs and before `entryDay` is set.
        if(onMyClerkChangeDispatcher!=null)
        onMyClerkChangeDispatcher.Dispatcher(null);
        //自用岗位
        cDA.SetJob(0);
        //记录入职时间
        cDA.entryDay=GetCurrDay();
        //反馈效果
        BaseSingle<FeedbackManager>.GetInstance().Add员工入职Feedback(cDA.headAssets);
     }

    public void FireClerk(ClerkData cDA)
    {
        // The FIRE_CLERK event is sent and cleaned up before `RemoveClerk`, so the clerk is still
        // in the clerk dictionary when the send happens.
        EventData eda = new EventData("FIRE_CLERK");
        eda.SetParameter("clerkDA", cDA);
        eda.Send();
        eda.CleanUp();
        RemoveClerk(cDA);
    }

    public void DeadClerk(ClerkData cDA)
    {
        EventData eda = new EventData("DEAD_CLERK");
        eda.SetParameter("clerkDA", cDA);
        eda.Send();
        eda.CleanUp();
        RemoveClerk(cDA);
        // Dead clerks are kept in `deadClerkList` after removal; fired clerks are not kept
        // anywhere here.
        gameData.deadClerkList.Add(cDA);
    }


    public void RemoveClerk(ClerkData cDA)
    {
        // Removal is by id. A missing id changes nothing, but the change event is still
        // dispatched.
        gameData.storeClerkDic.Remove(cDA.id);
        if(onMyClerkChangeDispatcher!=null)
        onMyClerkChangeDispatcher.Dispatcher(null);
    }

    public ClerkData GetClerk(int id)
    {
        ClerkData cDA=null;
        // Returns null when no clerk has this id.
        gameData.storeClerkDic.TryGetValue(id,out cDA);
        return cDA;
    }

    public List<ClerkData> GetDeadClerkList()
    {
        return gameData.deadClerkList;
    }






//############################
    //游戏时间
    private EventDispatcher<EventData> onGameDayChangeDispatcher;
    private EventDispatcher<EventData> onGameTimeChangeDispatcher;

    public EventDispatcher<EventData> onGameDayChange
    {
        get
        {
            if(onGameDayChangeDispatcher==null)
            onGameDayChangeDispatcher=new EventDispatcher<EventData>();
            return onGameDayChangeDispatcher;
        }
    }
    public EventDispatcher<EventData> onGameTimeChange
    {
        get
        {
            if(onGameTimeChangeDispatcher==null)
            onGameTimeChangeDispatcher=new EventDispatcher<EventData>();
            return onGameTimeChangeDispatcher;
        }
    }

    public int GameTime
    {
        // This is the committed time only; queued time in `addTime` is not included until the
        // runner handler runs.
        get{return gameData.time;}
    }
    // 增加时间
    public bool AddGameTime(int t)
    {
        // Only adds to the pending amount and starts the runner; the commit and events happen in
        // `PlayerStateRunnerHandle`. It returns true in every case.
        gameData.addTime+=t;
        playerStateRunner.Start();
        return true;
    }

    public int GamePassTime
    {
        // Includes pending time, so the date and time getters already show the advanced time
        // before it is committed.
        get{return gameData.time+gameData.addTime;}
    }
     //全局时间
    public int AddTime
    {
        get{return gameData.addTime;}
    }


    //玩家货币
    public void AddStoreCurrency(StoreCurrencyData scDA)
    {
        AddStoreCurrency(scDA.type,scDA.value);
    }
    public void AddStoreCurrency(StoreCurrencyType type,int value)
    {
        int c;
        // A missing currency counts as 0, so the first addition creates the entry.
        gameData.gameCurrency.TryGetValue(type,out c);
        c+=value;
        gameData.gameCurrency[type]=c;

        StoreStateEventDispatcher.onGameCurrencyChange.Dispatcher(null);
    }

    public void CostStoreCurrency(StoreCurrencyData costDA)
    {
        CostStoreCurrency(costDA.type,costDA.value);
    }
    public void CostStoreCurrency(StoreCurrencyType type,int value)
    {
        int c;
        gameData.gameCurrency.TryGetValue(type,out c);
        // No balance check is made here. `HasStoreCurrency` is the separate check, and a cost
        // larger than the balance leaves a negative amount.
        c-=value;
        gameData.gameCurrency[type]=c;
        StoreStateEventDispatcher.onGameCurrencyChange.Dispatcher(null);
    }
    public bool HasStoreCurrency(StoreCurrencyData costDA)
    {
        return HasStoreCurrency(costDA.type,costDA.value);
    }
    public bool HasStoreCurrency(StoreCurrencyType type,int value)
    {
        // A zero cost passes even when the currency has no entry. Otherwise the balance must be at
        // least the cost: a balance of 100 passes a cost of 100 and fails a cost of 101.
        if(value==0)return true;
        int c;
        gameData.gameCurrency.TryGetValue(type,out c);
        if(c>=value)return true;
        return false;
    }

    public int GetStoreCurrency(StoreCurrencyType type)
    {
        int c;
        gameData.gameCurrency.TryGetValue(type,out c);
        return c;
    }

    //添加道具对应物品进入商店
    public void AddStoreProductAndShowTip(StoreProductData spDA)
    {
        // The item is added to inventory at once, and the tip is queued through a
        // `GameFunctionBufferEventData`. Its `buffFun` receives a continuation, `fun`, which runs
        // when the player confirms.
        if(spDA.type==StoreProductType.设施case)
        {
            BaseSingle<MyStoreManager>.GetInstance().AddStoreCase(spDA.productID,spDA.count);
            GameFunctionBufferEventData gfBuff=new GameFunctionBufferEventData();
            gfBuff.buffFun=(fun)=>
            {
                ShowTipEffUI.ShowNewCase(spDA.ProductVO as CaseVO,spDA.count);
                ShowTipEffUI.OnConfirm.AddListener((data)=>
                {
                    // Clearing all confirm listeners before calling `fun` stops this handler from
                    // running again on a later confirm.
                    ShowTipEffUI.OnConfirm.RemoveAllListener();
                    fun();
                });
            };
            gfBuff.buffName="GameManager line:773";
            gfBuff.Send();
        }
        else
        {
            // Types without a case here, such as 签约商品prop, add nothing in this method but still
            // queue the tip below.
            switch (spDA.type)
            {

                case StoreProductType.主题企划书theme:
                BaseSingle<OfficeManager>.GetInstance().AddFloorTheme(spDA.productID);
                break;
                case StoreProductType.创意idea:
                BaseSingle<OfficeManager>.GetInstance().AddIdea(spDA.productID,spDA.count);
                break;
                case StoreProductType.教材textbook:
                BaseSingle<OfficeManager>.GetInstance().AddTextbook(spDA.productID,spDA.count);
                break;
                case StoreProductType.设计图blueprint:
                BaseSingle<OfficeManager>.GetInstance().AddCaseBlueprint(spDA.productID,spDA.count);
                break;
                case StoreProductType.财务卡financeCard:
                BaseSingle<OfficeFinanceExecuteManager>.GetInstance().AddFinanceCard(spDA.productID);
                break;
            }
            GameFunctionBufferEventData gfBuff=new GameFunctionBufferEventData();
            gfBuff.buffFun=(fun)=>
            {
                ShowTipEffUI.ShowNewProduct(spDA.ProductVO,spDA.count);
                ShowTipEffUI.OnConfirm.AddListener((data)=>
                {
                    ShowTipEffUI.OnConfirm.RemoveAllListener();
                    fun();
                });
            };
            gfBuff.buffName="GameManager line:744";
            gfBuff.Send();
        }
    }

    public void AddStoreProduct(StoreProductData spDA)
    {
        OfficeManager oM=BaseSingle<OfficeManager>.GetInstance();
        MyStoreManager mSM=BaseSingle<MyStoreManager>.GetInstance();
        // Same grants as `AddStoreProductAndShowTip`, but with no tip UI. This method also handles
        // 签约商品prop, passing 0 as the second argument of `AddNewSignProps`.
        switch (spDA.type)
        {
            case StoreProductType.主题企划书theme:
            oM.AddFloorTheme(spDA.productID);
            break;
            case StoreProductType.创意idea:
            oM.AddIdea(spDA.productID,spDA.count);
            break;
            case StoreProductType.教材textbook:
            oM.AddTextbook(spDA.productID,spDA.count);
            break;
            case StoreProductType.设计图blueprint:
            oM.AddCaseBlueprint(spDA.productID,spDA.count);
            break;
            case StoreProductType.财务卡financeCard:
            BaseSingle<OfficeFinanceExecuteManager>.GetInstance().AddFinanceCard(spDA.productID);
            break;
            case StoreProductType.设施case:

            mSM.AddStoreCase(spDA.productID,spDA.count);
            break;
            case StoreProductType.签约商品prop:
            mSM.AddNewSignProps(spDA.productID,0);
            break;
        }
    }
    

    //游戏参数

    //店铺排名
    public int StoreRank
    {
        get
        {
            int id;
            gameData.gamePrefs.TryGetValue("StoreRank",out id);
            return id;
        }
        set
        {
            gameData.gamePrefs["StoreRank"]=value;
        }
    }
    //设计大赛赢得数量
    public int FairWinCount
    {
        get
        {
            int id;
            gameData.gamePrefs.TryGetValue("FairWinCount",out id);
            return id;
        }
        set
        {
            gameData.gamePrefs["FairWinCount"]=value;
            // The value is written first and then the global event is dispatched, so listeners
            // read the new count. The counters below follow the same order.
            StoreStateEventDispatcher.onFairWinCountChange.Dispatcher(null);
        }
    }
    //设计大赛参加数量
    public int FairJoinCount
    {
        get
        {
            int id;
            gameData.gamePrefs.TryGetValue("FairJoinCount",out id);
            return id;
        }
        set
        {
            gameData.gamePrefs["FairJoinCount"]=value;
            StoreStateEventDispatcher.onFairJoinCountChange.Dispatcher(null);
        }
    }
    //挖矿数量
    public int MissionCount
    {
        get
        {
            int id;
            gameData.gamePrefs.TryGetValue("MissionCount",out id);
            return id;
        }
        set
        {
            gameData.gamePrefs["MissionCount"]=value;
            StoreStateEventDispatcher.onMissionCountChange.Dispatcher(null);
        }
    }
    //面试数量
    public int InterviewCount
    {
        get
        {
            int id;
            gameData.gamePrefs.TryGetValue("InterviewCount",out id);
            return id;
        }
        set
        {
            gameData.gamePrefs["InterviewCount"]=value;
            StoreStateEventDispatcher.onInterviewCountChange.Dispatcher(null);
        }
    }
    //布局图数量
    public int SetCaseModCount
    {
        get
        {
            int id;
            gameData.gamePrefs.TryGetValue("SetCaseModCount",out id);
            return id;
        }
        set
        {
            gameData.gamePrefs["SetCaseModCount"]=value;
            StoreStateEventDispatcher.onSetCaseModCountChange.Dispatcher(null);
        }
    }

    //培训员工数量
    public int TrainClerkCount
    {
        get
        {
            int id;
            gameData.gamePrefs.TryGetValue("TrainClerkCount",out id);
            return id;
        }
        set
        {
            gameData.gamePrefs["TrainClerkCount"]=value;
            StoreStateEventDispatcher.onTrainClerkCountChange.Dispatcher(null);
        }
    }

    //员工设计图纸数量
    public int ClerkDesignCount
    {
        get
        {
            int id;
            gameData.gamePrefs.TryGetValue("ClerkDesignCount",out id);
            return id;
        }
        set
        {
            gameData.gamePrefs["ClerkDesignCount"]=value;
            StoreStateEventDispatcher.onClerkDesignCountChange.Dispatcher(null);
        }
    }
    //商店总销售量
    public int TotalSaleCount
    {
        get
        {
            int id;
            gameData.gamePrefs.TryGetValue("TotalSaleCount",out id);
            return id;
        }
        set
        {
            gameData.gamePrefs["TotalSaleCount"]=value;
            StoreStateEventDispatcher.onTotalSaleCountChange.Dispatcher(null);
        }
    }



    //获取游戏年月
    public string GetCurrDate()
    {
        return DateTimeUtility.FormatDate(GamePassTime);
    }
    //获取游戏时间
    public string GetCurrTime()
    {
        return DateTimeUtility.FormatTime(GamePassTime);
    }

    //获取小时
    public int GetCurrHour()
    {
        // Hour of the current day. Example: `GamePassTime` 100000 gives 100000 % 86400 = 13600,
        // and 13600 / 3600 = 3.
        return GamePassTime%86400
        /3600;
    }

    //获取天
    public int GetCurrDay()
    {
        // Whole days since time 0, so the first day is day 0.
        return GamePassTime/86400;
    }
    //一年里的第几周
    public int GetCurrWeek()
    {
        // Whole weeks of 604800 seconds (7 × 86400) counted from time 0.
        return GamePassTime/604800;
    }
    //一周里的第几天
    public int GetCurrWeekDay()
    {
        // Maps the day onto 1 to 7: day 0 gives 1, day 6 gives 7 and day 7 gives 1 again.
        return GetCurrDay()%7+1;
    }





    //游戏时间-player状态更新机制,危险!!!!!
    public void PlayerStateRunnerHandle(float t)
    {
        // Runs when the runner ticks. It does nothing until time has been queued, then fires
        // events by comparing committed time with committed plus pending time.
        if(gameData.addTime!=0)//addTime相应后执行
        {
            // The day check runs only if the hour index rose. Example: time 3500 plus addTime 200
            // gives 3700 / 3600 = 1 against 0, so an hour was crossed. A day can only be crossed
            // if an hour was.
            int cmp1=(GamePassTime/3600)-(gameData.time/3600)>0?1:0;
            bool isCmpD=false,isCmpW=false ;
            if(cmp1!=0)
            {
                isCmpD=((GamePassTime/86400)-(gameData.time/86400))>0?true:false;
                 if(isCmpD)
                isCmpW=(GamePassTime/604800)-(gameData.time/604800)>0?true:false;
            }

            // The time event fires for any nonzero pending time, even one that crosses no hour.
            if(onGameTimeChangeDispatcher!=null)
            onGameTimeChangeDispatcher.Dispatcher(null);

            // The day event fires once per commit, even when the pending time spans several days.
            // Example: time 0 plus addTime 200000 reaches day 2 but dispatches once.
            if(isCmpD && onGameDayChangeDispatcher!=null)
            onGameDayChangeDispatcher.Dispatcher(null);

            // The commit happens after the dispatches, so listeners see `GameTime` still at the
            // old value while `GamePassTime` already shows the new one.
            gameData.time+=gameData.addTime;
            gameData.addTime=0;
        }
    }




    //玩家家当前商店正在售卖的默认商品-------
    public StorePropsInfoData GetStorePropsInfoData(int id)
    {
        StorePropsInfoData spiDA;
        // A miss creates and stores an entry with `purchaseCount` 5, zeroed sales and profit
        // figures and an empty `caseBoxPos`.
        if(!gameData.storePropsInfoDic.TryGetValue(id,out spiDA))
        {
            spiDA=new StorePropsInfoData();
            spiDA.id=id;
            spiDA.purchaseCount=5;
            spiDA.oneDaySaleCount=0;
            spiDA.oneDaySaleProfit=0;
            spiDA.totalSaleCount=0;
            spiDA.caseBoxPos="";
            gameData.storePropsInfoDic.Add(id,spiDA);
        }
        return spiDA;
    }

    public void SetStorePropsInfoData(StorePropsInfoData spiDA)
    {
        // Indexer assignment inserts a new entry or replaces the existing one with the same id.
        gameData.storePropsInfoDic[spiDA.id]=spiDA;
    }

    //玩家家当前商店正在售卖的设施商品信息
    public StoreCaseInfoData GetStoreCaseInfoData(int id)
    {
        StoreCaseInfoData sciDA;
        // A miss creates and stores an entry with `storeCount` 0, an empty position list and
        // `isNew` set to true.
        if(!gameData.storeCaseInfoDic.TryGetValue(id,out sciDA))
        {
            sciDA=new StoreCaseInfoData();
            sciDA.id=id;
            sciDA.storeCount=0;
            sciDA.casePosList=new List<string>();
            sciDA.isNew=true;
            gameData.storeCaseInfoDic.Add(id,sciDA);
        }
        return sciDA;
    }

    //访客信息
    public StoreVisitorInfoData GetStoreVisitorInfoData(int id)
    {
        StoreVisitorInfoData sviDA=null;
        if(!gameData.storeVisitorDic.TryGetValue(id,out sviDA))
        {
            sviDA=new StoreVisitorInfoData();
            sviDA.id=id;
            sviDA.IsNew=true ;
            sviDA.Level=0;
            sviDA.Feedback=0;
            // The visitor's id is set before `Purchase` and `VisitTimeMax` are copied from
            // `sviDA.vVO`.
            sviDA.Purchase=sviDA.vVO.purchase;
            sviDA.VisitTimeMax=sviDA.vVO.visitTimeMax;
            gameData.storeVisitorDic.Add(id,sviDA);
        }
        return sviDA;
    }
    public bool TryGetStoreVisitorInfoData(int id ,out StoreVisitorInfoData sviDA)
    {
        // Unlike `GetStoreVisitorInfoData`, this creates nothing on a miss.
        return gameData.storeVisitorDic.TryGetValue(id,out sviDA);
    }


    //游戏账本
    public List<StoreIncomeData> GetStoreIncomeList()
    {
        return gameData.incomeList;
    }
    public StoreIncomeData GetTodayIncomeData()
    {
        // The last entry is today's. `StartNewGame` creates the first entry, and an empty list
        // would throw `ArgumentOutOfRangeException`.
        return gameData.incomeList[gameData.incomeList.Count-1];
    }
    public StoreIncomeData GetYesterdayIncomeData()
    {
        // Returns null until at least two days have been recorded.
        if(gameData.incomeList.Count>=2)
        return gameData.incomeList[gameData.incomeList.Count-2];
        return null;
    }
    public void CreateStoreIncomeDataInNewDay()
    {
        StoreIncomeData eDateDA=new StoreIncomeData();
        // The date uses `GetCurrDay`, which includes pending time.
        eDateDA.date=GetCurrDay();
        eDateDA.fixedCaseRent=0;
        eDateDA.fixedClerkSalary=0;
        eDateDA.propsProfit=0;
        eDateDA.fixedFloorRent=0;
        eDateDA.fixedTax=0;
        eDateDA.propsCost=0;
        gameData.incomeList.Add(eDateDA);
        //账本数量限制
        while(gameData.incomeList.Count>20)
        {
            // The oldest entries are trimmed so at most 20 days remain. Adding the 21st day
            // removes index 0.
            gameData.incomeList.RemoveAt(0);
        }
    }
    //增加店铺收益
    public void AddStoreProfit(int value)
    {
        // Profit always goes to the last entry, which is the most recently created day.
        GetTodayIncomeData().propsProfit+=value;
    }


    //总体营业额经验(主类型--体现经营能力)
    public int TotalTurnoverExp
    {
        get
        {
            int id;
            gameData.gamePrefs.TryGetValue("TotalTurnoverExp",out id);
            return id;
        }
        set
        {
            gameData.gamePrefs["TotalTurnoverExp"]=value;
            StoreStateEventDispatcher.onTotalTurnoverChange.Dispatcher(null);
        }
    }

//添加新供货商
    public void OpenNewSupplier(int sID)
    {
        SupplierData spDA=GetSupplier(sID);
        // Runs only the first time a supplier is opened. Later calls for the same id do nothing.
        if(!spDA.IsOpen)
        {
            spDA.IsOpen=true;

            //台词提示
            SupplierVO supplVO=spDA.sVO;
            SceneVO sceneVO=BaseSingle<ConfigManager>.GetInstance().GetSceneVO(supplVO.location);
            GameFunctionBufferEventData gfBuffe1=new GameFunctionBufferEventData();
            gfBuffe1.buffFun=(fun)=>
            {
                Dictionary<string,string> otherMeaningDic=new Dictionary<string, string>();
                // Fills the [supplier] and [location] placeholders with the supplier's name and
                // the name of the scene at its location.
                otherMeaningDic["[supplier]"]=supplVO.name;
                otherMeaningDic["[location]"]=sceneVO.name;
                ConversationUI.ShowConversationUI(supplVO, 107,otherMeaningDic);
                ConversationUI.OnTalkComplete.AddListener((eda2)=>{
                    ConversationUI.OnTalkComplete.RemoveAllListener();
                    fun();
                });
            };
            gfBuffe1.buffName="GameManager line:989";
            // The conversation buffer is sent before the unlock-effect buffer.
            gfBuffe1.Send();
            //供货商解锁效果
            GameFunctionBufferEventData gfBuff=new GameFunctionBufferEventData();
            gfBuff.buffFun=(fun)=>
            {
                ShowSaleLvUPUI.ShowShowSaleLvUPUI(supplVO);
                ShowSaleLvUPUI.OnComplete.AddListener((eda2)=>{
                    ShowSaleLvUPUI.OnComplete.RemoveAllListener();
                    // The unlock panel is hidden before the continuation runs.
                    BaseSingle<UIManager>.GetInstance().HideUI("ShowSaleLvUPUI");
                    fun();
                });
            };
            gfBuff.buffName="GameManager line:1002";
            gfBuff.Send();


            //供货商开启新闻
            BaseSingle<NewsManager>.GetInstance().OpenSupplierNews(sID);
        }
    }

    //添加新设施供应商
    public void OpenNewCaseSupplier(int csID)
    {
        CaseSupplierData caseSpDA = GetCaseSupplier(csID);
        // Runs only the first time a case supplier is opened.
        if (!caseSpDA.IsOpen)
        {
            caseSpDA.IsOpen = true;

            //发售指定设施供货商零件设施
            List<CaseVO> initCaseList = new List<CaseVO>(BaseSingle<ConfigManager>.GetInstance().GetCaseListWithSupplier(csID));
            // If "passGuide" is set, every case of this supplier is put on sale. Otherwise only
            // cases whose `condition` is 0 are.
            if (BaseSingle<GameManager>.GetInstance().HasGamePrefs("passGuide"))
            {
                foreach (CaseVO caseVO in initCaseList)
                {
                    caseSpDA.AddSellCase(caseVO.id, -1);
                    caseSpDA.AddNewCase(caseVO.id);
                }
            }
            else
            {
                foreach (CaseVO caseVO in initCaseList)
                {
                    if (caseVO.condition == 0)
                    {
                        caseSpDA.AddSellCase(caseVO.id, -1);
                        caseSpDA.AddNewCase(caseVO.id);
                    }
                }
            }
        }
    }

    public void AddNewSellCase(int id)
    {
        // Looks up the case's supplier from configuration, creating the supplier entry if needed,
        // but does not change its `IsOpen` flag.
        CaseVO caVO=BaseSingle<ConfigManager>.GetInstance().GetCaseVO(id);
        CaseSupplierData caseSpDA=GetCaseSupplier(caVO.caseSupplierID);
        caseSpDA.AddSellCase(id, -1);
        caseSpDA.AddNewCase(id);
    }

    //游戏网购订单
    public List<PropsShelfRegisterData> GetPropsShelfRegisterList()
    {
        // Returns the stored list itself, so changes made by callers go straight into the save.
        return gameData.propsShelfRegisterList;
    }

}
