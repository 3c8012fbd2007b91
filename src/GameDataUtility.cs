/*
 * Converts a GameData save into one flat JSON object whose values are all strings, and rebuilds a
 * GameData from such a string. DecodeGameData turns each field into text: numbers and enums become
 * integer text, lists go through BaseVO.DecodeJsonList, and nested objects use their own
 * DecodeJson. EncodeGameData reads the same keys back and rebuilds the id-keyed dictionaries from
 * their list form. Absent optional objects are written as "-1" and checked for on load, and three
 * keys may be missing from a save and fall back to defaults. The static list helpers turn JSON
 * arrays of per-item JSON strings into typed lists or id-keyed dictionaries.
 */
using System.Collections.Generic;

using LitJson;
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// 游戏数据解加密在这里
/// </summary>
public class GameDataUtility
{
    /// <summary>
    /// Each value is stored as a string, so nested data ends up as JSON text inside the outer JSON
    /// object. Members that are dereferenced without a null check, such as storeOfficeDA or
    /// gameCurrency, throw if null; only the members tested against null are written as "-1".
    /// </summary>
    public static string DecodeGameData(GameData gameDA)
    {
        Dictionary<string, string> dataDic = new Dictionary<string, string>();

        dataDic.Add("dataIndex", gameDA.dataIndex.ToString());
        // Enums are stored by their integer value and EncodeGameData casts them back, so
        // renumbering an enum changes what existing saves load as.
        dataDic.Add("gameMode", ((int)gameDA.gameMode).ToString());

        dataDic.Add("time", gameDA.time.ToString());
        dataDic.Add("addTime", gameDA.addTime.ToString());
        dataDic.Add("storyDifficulty", ((int)gameDA.storyDifficulty).ToString());
        dataDic.Add("incomeList", BaseVO.DecodeJsonList<StoreIncomeData>(gameDA.incomeList));

        // Currency enum keys become integer text (a key with value 2 becomes "2") so that
        // EncodeGameData can int.Parse them back into StoreCurrencyType.
        Dictionary<string, int> gameCDic = new Dictionary<string, int>();
        foreach (var key in gameDA.gameCurrency.Keys)
            gameCDic.Add(((int)key).ToString(), gameDA.gameCurrency[key]);
        dataDic.Add("gameCurrency", JsonMapper.ToJson(gameCDic));

        // Only the dictionary values are saved. EncodeGameData rebuilds the keys from each item's
        // id, so every key here must equal its item's id or the loaded dictionary will differ.
        List<StorePropsInfoData> spiList = new List<StorePropsInfoData>(gameDA.storePropsInfoDic.Values);
        dataDic.Add("spiList", BaseVO.DecodeJsonList<StorePropsInfoData>(spiList));

        List<StoreCaseInfoData> sciList = new List<StoreCaseInfoData>(gameDA.storeCaseInfoDic.Values);
        dataDic.Add("sciList", BaseVO.DecodeJsonList<StoreCaseInfoData>(sciList));

        dataDic.Add("storeFloorEtyList", BaseVO.DecodeJsonList<StoreFloorEntityData>(gameDA.storeFloorEtyList));
        dataDic.Add("storeFrontCaseEtyList", BaseVO.DecodeJsonList<StoreFrontCaseEntityData>(gameDA.storeFrontCaseEtyList));

        List<ClerkData> clerkList = new List<ClerkData>(gameDA.storeClerkDic.Values);
        dataDic.Add("clerkList", BaseVO.DecodeJsonList<ClerkData>(clerkList));

        Dictionary<string, string> outClerkDic = new Dictionary<string, string>();
        // Each key is a whole ClerkData serialized to JSON text, paired with its int value as
        // text. On load, new ClerkData instances are built from that text, so the restored keys
        // are not the same objects as any in storeClerkDic.
        foreach (var clerkDA in gameDA.outClerkDic.Keys)
            outClerkDic.Add(clerkDA.DecodeJson(), gameDA.outClerkDic[clerkDA].ToString());
        dataDic.Add("outClerkDic", JsonMapper.ToJson(outClerkDic));

        dataDic.Add("deadClerkList", BaseVO.DecodeJsonList<ClerkData>(gameDA.deadClerkList));

        List<SupplierData> suppList = new List<SupplierData>(gameDA.supplierDic.Values);
        dataDic.Add("suppList", BaseVO.DecodeJsonList<SupplierData>(suppList));

        List<CaseSupplierData> caseSuppList = new List<CaseSupplierData>(gameDA.caseSupplierDic.Values);
        dataDic.Add("caseSuppList", BaseVO.DecodeJsonList<CaseSupplierData>(caseSuppList));

        List<StoreVisitorInfoData> sviList = new List<StoreVisitorInfoData>(gameDA.storeVisitorDic.Values);
        dataDic.Add("sviList", BaseVO.DecodeJsonList<StoreVisitorInfoData>(sviList));

        dataDic.Add("yesterdayFeedbackList", BaseVO.DecodeJsonList<FeedbackData>(gameDA.yesterdayFeedbackList));
        dataDic.Add("todayFeedbackList", BaseVO.DecodeJsonList<FeedbackData>(gameDA.todayFeedbackList));

        // "-1" marks a null guide; EncodeGameData compares against this exact text.
        if (gameDA.currGuide == null)
            dataDic.Add("currGuide", "-1");
        else
            dataDic.Add("currGuide", gameDA.currGuide.DecodeJson());
        dataDic.Add("newsList", BaseVO.DecodeJsonList<NewsData>(gameDA.newsList));

        dataDic.Add("gamePrefs", JsonMapper.ToJson(gameDA.gamePrefs));
        // Each List<int> is serialized on its own, and the resulting strings are then wrapped in
        // one more JSON object; EncodeJsonIntList undoes the inner layer.
        Dictionary<string, string> gamePrefsList = new Dictionary<string, string>();
        foreach (var key in gameDA.gamePrefsList.Keys)
            gamePrefsList.Add(key, JsonMapper.ToJson(gameDA.gamePrefsList[key]));
        dataDic.Add("gamePrefsList", JsonMapper.ToJson(gamePrefsList));

        if (gameDA.currLoan == null)
            dataDic.Add("currLoan", "-1");
        else
            dataDic.Add("currLoan", gameDA.currLoan.DecodeJson());

        dataDic.Add("storeOfficeDA", gameDA.storeOfficeDA.DecodeJson());
        dataDic.Add("storeTalentDA", gameDA.storeTalentDA.DecodeJson());
        dataDic.Add("gameStationDA", gameDA.gameStationDA.DecodeJson());
        dataDic.Add("storeReputationDic", JsonMapper.ToJson(gameDA.storeReputationDic));

        // Only the object for the current mode is written, under its own key. EncodeGameData reads
        // that key under the same mode test, and for any other mode neither key is written or
        // read.
        if (gameDA.gameMode == GameModeType.StoryMode)
        {
            if(gameDA.gameStoryDA != null)
                dataDic.Add("gameStoryDA", gameDA.gameStoryDA.DecodeJson());
            else
                dataDic.Add("gameStoryDA", "-1");
        }
        else if (gameDA.gameMode == GameModeType.FreeMode)
        {
            if(gameDA.gameFreeModeDA != null)
                dataDic.Add("gameFreeModeDA", gameDA.gameFreeModeDA.DecodeJson());
            else
                dataDic.Add("gameFreeModeDA", "-1");
        }

        if (gameDA.gameFairDA != null)
            dataDic.Add("gameFairDA", gameDA.gameFairDA.DecodeJson());
        else
            dataDic.Add("gameFairDA", "-1");

        if (gameDA.gameProjectDA != null)
            dataDic.Add("gameProjectDA", gameDA.gameProjectDA.DecodeJson());
        else
            dataDic.Add("gameProjectDA", "-1");

        dataDic.Add("propsShelfRegisterList", BaseVO.DecodeJsonList<PropsShelfRegisterData>(gameDA.propsShelfRegisterList));

        // Records the running app version; on load it goes into gameDA.version.
        dataDic.Add("version", Application.version);


        return JsonMapper.ToJson(dataDic);
    }
    /// <summary>
    /// Keys are read with the indexer, so a missing key throws. The exceptions are
    /// propsShelfRegisterList, storyDifficulty and deadClerkList, which are checked with
    /// ContainsKey first. Numeric text that does not parse makes int.Parse throw.
    /// </summary>
    public static GameData EncodeGameData(string jsonData)
    {
        GameData gameDA = new GameData();

        var dataDic = JsonMapper.ToObject<Dictionary<string, string>>(jsonData);
        gameDA.version = dataDic["version"];
        gameDA.dataIndex = int.Parse(dataDic["dataIndex"]);
        gameDA.gameMode = (GameModeType)int.Parse(dataDic["gameMode"]);
        gameDA.time = int.Parse(dataDic["time"]);
        gameDA.addTime = int.Parse(dataDic["addTime"]);
        gameDA.incomeList = EncodeJsonList<StoreIncomeData>(dataDic["incomeList"]);

        // Reverses the currency step in DecodeGameData: "2" → 2 → StoreCurrencyType. A number with
        // no matching member is still cast and stored.
        Dictionary<string, int> gameCDic = JsonMapper.ToObject<Dictionary<string, int>>(dataDic["gameCurrency"]);
        gameDA.gameCurrency = new Dictionary<StoreCurrencyType, int>();
        foreach (var key in gameCDic.Keys)
            gameDA.gameCurrency.Add((StoreCurrencyType)int.Parse(key), gameCDic[key]);

        List<StorePropsInfoData> spiList = EncodeJsonList<StorePropsInfoData>(dataDic["spiList"]);
        gameDA.storePropsInfoDic = new Dictionary<int, StorePropsInfoData>();
        // Dictionary.Add throws on a repeated id, so a save holding two items with the same id
        // fails to load. The same holds for the clerk, supplier, case supplier and visitor loops
        // below.
        foreach (var spiData in spiList)
            gameDA.storePropsInfoDic.Add(spiData.id, spiData);

        List<StoreCaseInfoData> sciList = EncodeJsonList<StoreCaseInfoData>(dataDic["sciList"]);
        gameDA.storeCaseInfoDic = new Dictionary<int, StoreCaseInfoData>();
        foreach (var sciData in sciList)
            gameDA.storeCaseInfoDic.Add(sciData.id, sciData);

        gameDA.storeFloorEtyList = EncodeJsonList<StoreFloorEntityData>(dataDic["storeFloorEtyList"]);
        gameDA.storeFrontCaseEtyList = EncodeJsonList<StoreFrontCaseEntityData>(dataDic["storeFrontCaseEtyList"]);

        List<ClerkData> clerkList = EncodeJsonList<ClerkData>(dataDic["clerkList"]);
        gameDA.storeClerkDic = new Dictionary<int, ClerkData>();
        foreach (var clerkData in clerkList)
            gameDA.storeClerkDic.Add(clerkData.id, clerkData);

        gameDA.outClerkDic = new Dictionary<ClerkData, int>();
        // Keys are the ClerkData JSON texts written by DecodeGameData, and values are int text.
        var outClerkDic = JsonMapper.ToObject<Dictionary<string, string>>(dataDic["outClerkDic"]);
        foreach (var key in outClerkDic.Keys)
        {
            ClerkData clerkDA = new ClerkData();
            clerkDA.EncodeJson(key);
            gameDA.outClerkDic.Add(clerkDA, int.Parse(outClerkDic[key]));
        }

        List<SupplierData> suppList = EncodeJsonList<SupplierData>(dataDic["suppList"]);
        gameDA.supplierDic = new Dictionary<int, SupplierData>();
        foreach (var suppData in suppList)
            gameDA.supplierDic.Add(suppData.id, suppData);

        List<CaseSupplierData> caseSuppList = EncodeJsonList<CaseSupplierData>(dataDic["caseSuppList"]);
        gameDA.caseSupplierDic = new Dictionary<int, CaseSupplierData>();
        foreach (var suppData in caseSuppList)
            gameDA.caseSupplierDic.Add(suppData.id, suppData);

        List<StoreVisitorInfoData> sviList = EncodeJsonList<StoreVisitorInfoData>(dataDic["sviList"]);
        gameDA.storeVisitorDic = new Dictionary<int, StoreVisitorInfoData>();
        foreach (var sviData in sviList)
            gameDA.storeVisitorDic.Add(sviData.id, sviData);

        gameDA.yesterdayFeedbackList = EncodeJsonList<FeedbackData>(dataDic["yesterdayFeedbackList"]);
        gameDA.todayFeedbackList = EncodeJsonList<FeedbackData>(dataDic["todayFeedbackList"]);
        // When the text is "-1", currGuide keeps whatever value the new GameData starts with.
        if (dataDic["currGuide"] != "-1")
        {
            gameDA.currGuide = new GuideData();
            gameDA.currGuide.EncodeJson(dataDic["currGuide"]);
        }
        gameDA.newsList = EncodeJsonList<NewsData>(dataDic["newsList"]);
        gameDA.gamePrefs = JsonMapper.ToObject<Dictionary<string, int>>(dataDic["gamePrefs"]);
        Dictionary<string, string> gamePrefsList = JsonMapper.ToObject<Dictionary<string, string>>(dataDic["gamePrefsList"]);
        gameDA.gamePrefsList = new Dictionary<string, List<int>>();
        foreach (var key in gamePrefsList.Keys)
            gameDA.gamePrefsList.Add(key, EncodeJsonIntList(gamePrefsList[key]));

        if (dataDic["currLoan"] != "-1")
        {
            gameDA.currLoan = new LoanData();
            gameDA.currLoan.EncodeJson(dataDic["currLoan"]);
        }

        gameDA.storeOfficeDA = new StoreOfficeData();
        gameDA.storeOfficeDA.EncodeJson(dataDic["storeOfficeDA"]);
        gameDA.storeTalentDA = new StoreTalentData();
        gameDA.storeTalentDA.EncodeJson(dataDic["storeTalentDA"]);
        gameDA.gameStationDA = new GameStationData();
        gameDA.gameStationDA.EncodeJson(dataDic["gameStationDA"]);
        gameDA.storeReputationDic = JsonMapper.ToObject<Dictionary<string, int>>(dataDic["storeReputationDic"]);

        // Mirrors the mode-specific write in DecodeGameData; the other mode's object is left
        // unset.
        if (gameDA.gameMode == GameModeType.StoryMode)
        {
            if (dataDic["gameStoryDA"] != "-1")
            {
                gameDA.gameStoryDA = new GameStoryData();
                gameDA.gameStoryDA.EncodeJson(dataDic["gameStoryDA"]);
            }
        }
        else if (gameDA.gameMode == GameModeType.FreeMode)
        {
            if (dataDic["gameFreeModeDA"] != "-1")
            {
                gameDA.gameFreeModeDA = new GameFreeModeData();
                gameDA.gameFreeModeDA.EncodeJson(dataDic["gameFreeModeDA"]);
            }
        }

        if (dataDic["gameFairDA"] != "-1")
        {
            gameDA.gameFairDA = new GameFairData();
            gameDA.gameFairDA.EncodeJson(dataDic["gameFairDA"]);
        }

        if (dataDic["gameProjectDA"] != "-1")
        {
            gameDA.gameProjectDA = new GameProjectData();
            gameDA.gameProjectDA.EncodeJson(dataDic["gameProjectDA"]);
        }

        // A save without this key, or with "-1", gets 80 default PropsShelfRegisterData entries
        // instead of an empty list.
        if (dataDic.ContainsKey("propsShelfRegisterList") && dataDic["propsShelfRegisterList"] != "-1")
            gameDA.propsShelfRegisterList = EncodeJsonList<PropsShelfRegisterData>(dataDic["propsShelfRegisterList"]);
        else
        {
            gameDA.propsShelfRegisterList = new List<PropsShelfRegisterData>();
            for (int i = 0; i < 80; i++)
                gameDA.propsShelfRegisterList.Add(new PropsShelfRegisterData());
        }

        //==老数据要兼容
        if (gameDA.gameMode == GameModeType.StoryMode) {
            // storyDifficulty is only restored in story mode, even though DecodeGameData always
            // writes it; other modes keep the GameData default.
            if (dataDic.ContainsKey("storyDifficulty")) {
                gameDA.storyDifficulty = (StoryDifficultyType)int.Parse(dataDic["storyDifficulty"]);
            }else {
                // Saves written without storyDifficulty load as 普通.
                gameDA.storyDifficulty = StoryDifficultyType.普通;
            }
        }

        // A missing key or "-1" gives an empty list, so deadClerkList is not left null.
        if (dataDic.ContainsKey("deadClerkList") && dataDic["deadClerkList"] != "-1")
            gameDA.deadClerkList = EncodeJsonList<ClerkData>(dataDic["deadClerkList"]);
        else
            gameDA.deadClerkList = new List<ClerkData>();


        return gameDA;
    }

    /// <summary>
    /// Parses a JSON array of numbers; each element is turned to text and then int-parsed, e.g.
    /// "[3,5]" → [3, 5]. Null or empty input gives an empty list.
    /// </summary>
    public static List<int> EncodeJsonIntList(string jsonStr)
    {
        List<int> dataList = new List<int>();
        if (!string.IsNullOrEmpty(jsonStr))
        {
            JsonData date = JsonMapper.ToObject(jsonStr);
            int listCount = date.Count;
            for (int i = 0; i < listCount; i++)
                dataList.Add(int.Parse(date[i].ToString()));
        }
        return dataList;
    }

    /// <summary>
    /// Expects a JSON array of strings, each of which is the JSON of one item. An empty string
    /// gives an empty list, which matches the "" that DecodeJsonList writes for an empty list.
    /// </summary>
    public static List<T> EncodeJsonList<T>(string jsonStr)
    {
        List<T> dataList = null;
        if (jsonStr != "")
        {
            List<string> strList = JsonMapper.ToObject<List<string>>(jsonStr);
            var list = EncodeJsonList(typeof(T), strList);
            // The helper returns null for types it does not handle, and the caller then falls back
            // to an empty list. OfType keeps only the elements that really are T.
            if (list != null)
                dataList = ((System.Collections.IEnumerable)list).OfType<T>().ToList();
        }

        if (dataList == null)
            dataList = new List<T>();

        return dataList;
    }
    /// <summary>
    /// Chooses the conversion by the runtime type: int and float are parsed, string is copied, and
    /// a BaseVO subclass is created and then filled through EncodeJson. Any other type returns
    /// null.
    /// </summary>
    static object EncodeJsonList(Type type, List<string> dataList)
    {
        object obj = null;
        int dataCount = dataList.Count;

        if (type == typeof(int))
        {
            List<int> dataIntList = new List<int>();
            for (int i = 0; i < dataCount; i++)
                dataIntList.Add(int.Parse(dataList[i]));
            obj = dataIntList;

        }
        else if (type == typeof(float))
        {
            List<float> dataFloatList = new List<float>();
            for (int i = 0; i < dataCount; i++)
                dataFloatList.Add(float.Parse(dataList[i]));
            obj = dataFloatList;

        }
        else if (type == typeof(string))
        {
            List<string> dataStringList = new List<string>();
            for (int i = 0; i < dataCount; i++)
                dataStringList.Add(dataList[i]);
            obj = dataStringList;

        }
        else if (type.IsSubclassOf(typeof(BaseVO)))
        {
            List<object> dataDaList = new List<object>();
            for (int i = 0; i < dataCount; i++)
            {
                // Activator.CreateInstance needs a public parameterless constructor on the type.
                object dataDa = Activator.CreateInstance(type);
                (dataDa as BaseVO).EncodeJson(dataList[i]);
                dataDaList.Add(dataDa);
            }
            obj = dataDaList;
        }
        return obj;
    }

    public static string DecodeJsonList<T>(List<T> dataList) where T : BaseVO
    {
        // An empty list is written as "" rather than "[]", and EncodeJsonList maps "" back to an
        // empty list.
        if (dataList.Count <= 0) return "";
        JsonData date = new JsonData();
        for (int i = 0; i < dataList.Count; i++)
            date.Add((dataList[i] as PropsComboVO).DecodeJson2()); 

        return JsonMapper.ToJson(date);
    }
    /// <summary>
    /// Parses a JSON array and fills a new T from each element through the JsonData overload of
    /// EncodeJson, keying it by the item's id. An empty string gives an empty dictionary.
    /// </summary>
    public static Dictionary<int, T> EncodeJsonToDic<T>(string jsonStr) where T : BaseVO, new()
    {
        Dictionary<int, T> dataDic = new Dictionary<int, T>();
        if (jsonStr != "")
        {
            JsonData dataDa = JsonMapper.ToObject(jsonStr);
            int dataCount = dataDa.Count;
            for (int i = 0; i < dataCount; i++)
            {
                T tempDa = new T();
                tempDa.EncodeJson(dataDa[i]);
                // A repeated id makes Dictionary.Add throw.
                dataDic.Add(tempDa.id, tempDa);
            }
        }
        return dataDic;
    }

}
