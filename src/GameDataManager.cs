/*
 * Keeps up to three save slots in memory, keyed 1 to 3, and mirrors them to files whose paths come
 * from GameConst.GetGamedataPath. LoadAllGameData must run first, because it creates the slot
 * dictionary that the other methods read. A slot holds null when its file is absent, and a
 * GameData flagged Error when the file cannot be parsed. Removing a slot cleans up the object and
 * deletes its file, and adding a save to an occupied slot goes through that removal. Saving turns
 * the save into UTF-8 text with GameDataUtility, and UpdateGameData uploads a slot file and
 * reports a short receipt number.
 */
using System;
using System.Text;

using System.Collections.Generic;

using UnityEngine;

using System.IO;

public class GameDataManager : BaseSingle<GameDataManager>
{
    /// <summary>
    /// Maps a slot index to its loaded save; values may be null, so readers check before using
    /// them.
    /// </summary>
    private Dictionary<int, GameData> gameDataFileDic;

    public void CleanAndInitGameData()
    {
        // Keys are copied first because RemoveGameData removes entries while this loop runs. Each
        // call also deletes the slot's file on disk, not only the in-memory entry.
        var keys = new List<int>(gameDataFileDic.Keys);
        foreach (var key in keys)
        {
            RemoveGameData(key);
        }
    }

    public void LoadAllGameData()
    {
        gameDataFileDic = new Dictionary<int, GameData>();

        //加载存档数据
        for (var i = 1; i <= 3; i++)
        {
            var data = LoadGameData(i);

            // Added even when null, so each of slots 1 to 3 has a key after loading.
            gameDataFileDic.Add(i, data);

            if (data != null && !data.Error)
            {
                // If any slot holds "finGame", the "finGame" global pref is set. An unreadable
                // slot (Error) has no prefs.
                if (data.gamePrefs.ContainsKey("finGame"))
                {
                    GlobalDataManager.GetInstance().AddGlobalPrefs("finGame", 0);
                }
            }
        }
    }

    /// <summary>
    /// 获取存档
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public GameData GetLoadGameData(int index)
    {
        // TryGetValue leaves gameDA null for an unknown index, so a missing slot and an empty slot
        // both return null.
        gameDataFileDic.TryGetValue(index, out GameData gameDA);
        return gameDA;
    }

    /// <summary>
    /// 创建新存档
    /// </summary>
    public GameData CreateNewGameData(int index, GameModeType mode)
    {
        // The new save is returned without being stored in any slot.
        var gameDA = new GameData();
        gameDA.dataIndex = index;
        gameDA.gameMode = mode;

        gameDA.time = ConfigManager.defaultStartTime;

        gameDA.gameCurrency = new Dictionary<StoreCurrencyType, int>();
        gameDA.storePropsInfoDic = new Dictionary<int, StorePropsInfoData>();
        gameDA.storeCaseInfoDic = new Dictionary<int, StoreCaseInfoData>();
        gameDA.storeVisitorDic = new Dictionary<int, StoreVisitorInfoData>();
        gameDA.storeFloorEtyList = new List<StoreFloorEntityData>();
        gameDA.storeFrontCaseEtyList = new List<StoreFrontCaseEntityData>();
        gameDA.storeClerkDic = new Dictionary<int, ClerkData>();
        gameDA.outClerkDic = new Dictionary<ClerkData, int>();
        gameDA.deadClerkList = new List<ClerkData>();
        gameDA.supplierDic = new Dictionary<int, SupplierData>();
        gameDA.caseSupplierDic = new Dictionary<int, CaseSupplierData>();
        gameDA.todayFeedbackList = new List<FeedbackData>();
        gameDA.yesterdayFeedbackList = new List<FeedbackData>();
        gameDA.incomeList = new List<StoreIncomeData>();
        gameDA.gamePrefs = new Dictionary<string, int>();
        gameDA.gamePrefsList = new Dictionary<string, List<int>>();
        gameDA.storeReputationDic = new Dictionary<string, int>();
        gameDA.newsList = new List<NewsData>();

        gameDA.propsShelfRegisterList = new List<PropsShelfRegisterData>();
        // The shelf register list starts with 80 default entries rather than empty.
        for (int i = 0; i < 80; i++)
        {
            gameDA.propsShelfRegisterList.Add(new PropsShelfRegisterData());
        }

        return gameDA;
    }

    /// <summary>
    /// 移除存档
    /// </summary>
    /// <param name="index"></param>
    public void RemoveGameData(int index)
    {
        var gameDA = GetLoadGameData(index);
        // The file is deleted only when a loaded save existed, but the slot entry is removed
        // either way.
        if (gameDA != null)
        {
            gameDA.CleanUp();

            var path = GameConst.GetGamedataPath(index);
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        gameDataFileDic.Remove(index);
    }

    /// <summary>
    /// 添加存档
    /// </summary>
    /// <param name="gameDA"></param>
    public void AddGameData(GameData gameDA)
    {
        // Replacing a slot goes through RemoveGameData, which deletes the old file on disk; the
        // new save reaches disk only when SaveGameData is called.
        if (gameDataFileDic.ContainsKey(gameDA.dataIndex))
        {
            RemoveGameData(gameDA.dataIndex);
        }
        gameDataFileDic.Add(gameDA.dataIndex, gameDA);
    }

    /// <summary>
    /// 保存存档
    /// </summary>
    /// <param name="gameDA"></param>
    public void SaveGameData(GameData gameDA)
    {
        var contents = GameDataUtility.DecodeGameData(gameDA);
        var bytes = Encoding.UTF8.GetBytes(contents);

        var path = GameConst.GetGamedataPath(gameDA.dataIndex);
        // A failed write is not rethrown; the player sees a dialog asking them to check storage
        // space.
        try
        {
            File.WriteAllBytes(path, bytes); //改写文件
        }
        catch (Exception e)
        {
            DialogUI.ShowDialog("错误", "保存异常\n请检查是否有足够的储存空间");
        }
    }

    /// <summary>
    /// 加载存档
    /// </summary>
    /// <param name="index"></param>
    public GameData LoadGameData(int index)
    {
        GameData gameDA = null;

        var path = GameConst.GetGamedataPath(index);

        // In debug builds, slot 1 comes from the bundled Resources text asset instead of the file
        // on disk.
        if (GameConst.IsDebug && index == 1)
        {
            path = GameConst.LOCAL_URL + "/StreamingAssets/sd_test.json";
            gameDA = new GameData();

            gameDA = GameDataUtility.EncodeGameData(Resources.Load<TextAsset>("SaveData/gameData_re_1").text);

            return gameDA;
        }

        // With no file, the method returns null, and the callers store that as an empty slot.
        if (File.Exists(path))
        {
            // The whole file is read into one buffer sized by the stream length and then decoded
            // as UTF-8.
            var fs = new FileStream(path, FileMode.Open);
            var bytes = new byte[fs.Length];
            fs.Read(bytes, 0, bytes.Length);
            fs.Close();

            var contents = Encoding.UTF8.GetString(bytes);

            // A parse failure yields a GameData with Error set instead of an exception, so a
            // damaged slot still shows as occupied.
            try
            {
                gameDA = new GameData();
                gameDA = GameDataUtility.EncodeGameData(contents);
            }
            catch (Exception e)
            {
                gameDA = new GameData();
                gameDA.Error = true;
            }
        }

        return gameDA;
    }

    /// <summary>
    /// 备份存档
    /// </summary>
    /// <param name="index"></param>
    private void CopyGameData(int index, byte[] bytes)
    {
        var nowTime = DateTime.Now;
        // The backup name holds the slot and the time down to the minute, and FileMode.Create
        // replaces an existing file, so two backups of one slot within the same minute keep only
        // the later one.
        var path = Application.dataPath + "/StreamingAssets/备份存档_" + index + "_" + nowTime.ToString("yyyy-MM-dd HH-mm") +
                   ".json";
        var fs = new FileStream(path, FileMode.Create);

        fs.Write(bytes, 0, bytes.Length);
        fs.Flush();
        fs.Close();
        fs.Dispose();
    }

    /// <summary>
    /// 重载存档
    /// </summary>
    /// <param name="index"></param>
    public void ReLoadGameData(int index)
    {
        if (gameDataFileDic.TryGetValue(index, out GameData gameDA))
        {
            // The null-conditional is needed because an empty slot is stored as null.
            gameDA?.CleanUp();
            gameDataFileDic.Remove(index);
        }

        gameDataFileDic.Add(index, LoadGameData(index));
    }

    public void UpdateGameData(int index)
    {
        LoadUI.ShowLoadingUI("上传中");
        // The upload runs in a callback passed to GameRunner.AddMainThreadRunner, after the
        // loading UI is shown.
        GameRunner.AddMainThreadRunner(() =>
        {
            // The receipt is the milliseconds since startup modulo 10000. For example, 123.4567 s
            // gives 123456 ms and receipt 3456. It names the uploaded file and is shown to the
            // player.
            string errorCode = ((int)(Time.realtimeSinceStartup * 1000) % 10000) + "";

            var path = GameConst.GetGamedataPath(index);
            if (File.Exists(path))
            {
                var str = FtpClient.UploadFile(path, "gqxd_" + errorCode + ".sd", "ftp://ftp.example:21/gameData/", "FTP_USER", "FTP_PASSWORD");
                // An empty return from UploadFile counts as success; any other text is shown to
                // the player as the message.
                if (string.IsNullOrEmpty(str))
                {
                    DialogUI.ShowDialog("上传完成！\n请把存档回执：<color=#ffcc00>" + errorCode + "</color> 和问题发给开发人员。");
                }
                else
                {
                    DialogUI.ShowDialog(str);
                }

            }

            // The loading UI is hidden whether or not the file existed and whatever UploadFile
            // returned.
            LoadUI.HideLoadingUI();
        });
    }
}
