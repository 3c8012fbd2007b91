/*
 * FeedbackData saves one visitor feedback entry as a flat string dictionary, storing its enum type
 * as an integer, and rebuilds it through EncodeJson/EncodeDic. GameData is the save's root
 * container of collections and sub-objects for every game system. It declares fields only and
 * overrides none of the JSON methods that FeedbackData overrides.
 */
using System.Collections.Generic;

public class FeedbackData : BaseVO
{
    public FeedBackType type;
    public int score;
    public string icon;
    public string content;
    public int floorIndex;

    public override string DecodeJson()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        // The enum is written as its integer value, and EncodeDic casts it back. Unknown integers
        // are kept as they are, without a check.
        dic.Add("type", ((int)type).ToString());
        dic.Add("score", score.ToString());
        dic.Add("icon", icon);
        dic.Add("content", content);
        dic.Add("floorIndex", floorIndex.ToString());
        string jsonData = LitJson.JsonMapper.ToJson(dic);

        return jsonData;
    }

    public override void EncodeJson(string jsonData)
    {
        Dictionary<string, string> dic = LitJson.JsonMapper.ToObject<Dictionary<string, string>>(jsonData);
        EncodeDic(dic);
    }

    /// <summary>
    /// All five keys are required. A missing key or a non-integer value throws.
    /// </summary>
    public override void EncodeDic(Dictionary<string, string> data)
    {
        type = (FeedBackType)int.Parse(data["type"]);
        score = int.Parse(data["score"]);
        icon = data["icon"];
        content = data["content"];
        floorIndex = int.Parse(data["floorIndex"]);
    }
}

public class GameData : BaseVO
{
    public string version;   //存档版本号

    public int dataIndex;   //金手指变化dataindex要加1

    public GameModeType gameMode;   //游戏模式

    public StoryDifficultyType storyDifficulty;  //剧情模式 难度

    public int time;  //时间 主线中表示 开始日期+gametime， 月表示时间必须>0；

    public int addTime; //额外增加的时间

    public List<StoreIncomeData> incomeList; //收支列表

    public Dictionary<StoreCurrencyType, int> gameCurrency;  //游戏中各种道具 

    public Dictionary<int, StorePropsInfoData> storePropsInfoDic; //库存道具列表

    public Dictionary<int, StoreCaseInfoData> storeCaseInfoDic;  //库存柜台列表

    public List<StoreFloorEntityData> storeFloorEtyList;  //楼层数据

    public List<StoreFrontCaseEntityData> storeFrontCaseEtyList; //门面柜台

    public Dictionary<int, ClerkData> storeClerkDic;  //雇佣员工列表

    /// <summary>
    /// Keyed by ClerkData instances rather than by clerk id.
    /// </summary>
    public Dictionary<ClerkData, int> outClerkDic; //淘汰员工 保留一天 和每天体力上限

    public List<ClerkData> deadClerkList;  //死亡员工原因
    public Dictionary<int, SupplierData> supplierDic;  //供应商列表

    public Dictionary<int, CaseSupplierData> caseSupplierDic;  //柜台供应商列表

    public Dictionary<int, StoreVisitorInfoData> storeVisitorDic; //库存观众列表

    public List<FeedbackData> yesterdayFeedbackList; //昨天的用户反馈
    public List<FeedbackData> todayFeedbackList; //今天的用户反馈

    public GuideData currGuide;//引导数据
    public List<NewsData> newsList;  //目前的新闻列表

    public Dictionary<string, int> gamePrefs;  //存储游戏偏好设置开关信息
    public Dictionary<string, List<int>> gamePrefsList;  //存储游戏偏好设置开关信息

    public LoanData currLoan;  //当前贷款信息

    public StoreOfficeData storeOfficeDA; //办公室相关数据

    public StoreTalentData storeTalentDA;  //游戏内天赋系统
    public GameStationData gameStationDA;   // 进度地图流程相关
    public Dictionary<string, int> storeReputationDic; //店铺商业声誉
    public GameStoryData gameStoryDA;

    public GameFairData gameFairDA;
    public GameProjectData gameProjectDA; // 进度

    public List<PropsShelfRegisterData> propsShelfRegisterList; //库管塔库存上架记录

    public GameFreeModeData gameFreeModeDA;//自由经营模式相关数据

    public bool Error;  //表示存档数据非法
}
