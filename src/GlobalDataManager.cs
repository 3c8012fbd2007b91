/*
 * Keeps the save data shared across playthroughs in one GlobalData object that is loaded from and
 * saved to a JSON file. That data covers unlocked store skins and honours, collected illustrations
 * in five categories, and string-keyed preferences. LoadGlobalData must run first: it parses the
 * file or builds defaults, binds the cached illustration lists and registers unlock conditions for
 * whatever is still locked. Each mutator changes the data under lock(globalDA) and sets a
 * ManualResetEvent. A thread started in the constructor waits on that event, serialises the whole
 * object under the same lock and writes it to disk. Completing the props, case, clerk or visitor
 * collection sends a GET_ALL_ILL event.
 */
using System.IO;
using System.Text;
using System.Threading;
using System;
using UnityEngine;
using System.Collections.Generic;

public class GlobalDataManager : BaseSingle<GlobalDataManager>
{
    public bool isLoadingGlobalData;
    /// <summary>
    /// The single object that gets serialised. The cached illustration lists and the unlock lists
    /// are references into it, so when it is replaced RegisterGameIllustrations must bind them
    /// again.
    /// </summary>
    GlobalData globalDA;
    /// <summary>
    /// 道具插图的存储
    /// </summary>
    List<int> glPropsList;
    /// <summary>
    /// 收纳箱插图的存储
    /// </summary>
    List<int> glCaseList;
    /// <summary>
    /// 店员插图的存储
    /// </summary>
    List<int> glClerkList;
    /// <summary>
    /// 访客插图的存储
    /// </summary>
    List<int> glVisitorList;
    /// <summary>
    /// 楼层主题插图的存储
    /// </summary>
    List<int> glThemeList;

    Thread saveGlobalDataThread;
    /// <summary>
    /// Each change sets this event and the saver resets it. It stays set until a save has taken its
    /// snapshot, so several changes in a row collapse into one write.
    /// </summary>
    ManualResetEvent saveGlobalDataThreadEvent;


    /// <summary>
    /// The saver thread blocks on the event from the start, so it reads globalDA only after a
    /// mutator has signalled. Mutators need globalDA, which exists only after LoadGlobalData or
    /// CleanAndInitGlobalData.
    /// </summary>
    public GlobalDataManager()
    {
        saveGlobalDataThread = new Thread(SaveGlobalDataFun);
        saveGlobalDataThreadEvent = new ManualResetEvent(false);
        saveGlobalDataThread.Start();
    }

    /// <summary>
    /// Discards all global progress. It cleans the old object (so one must already exist), deletes
    /// the file, then rebuilds defaults and re-binds and re-registers in the same order as loading.
    /// Nothing here signals the saver, so the fresh data reaches disk only when the next change
    /// sets the event.
    /// </summary>
    public void CleanAndInitGlobalData()
    {
        globalDA.CleanUp();
        var path = GameConst.GLOBAL_DATA_URL;
        if (File.Exists(path))
        {
            File.Delete(path);
        }
        globalDA = new GlobalData();
        InitGlobalData();
        RegisterGameIllustrations();
        RegisterGameHonor();
        RegisterStoreSkin();
    }

    public void LoadGlobalData()
    {
        globalDA = new GlobalData();
        var path = GameConst.GLOBAL_DATA_URL;

        if (File.Exists(path))
        {
            // The file is read in one block and decoded as UTF-8, matching how the saver writes
            // it.
            var file = new FileStream(path, FileMode.Open);
            byte[] bytes = new byte[file.Length];
            file.Read(bytes, 0, bytes.Length);
            file.Close();
            string str = Encoding.UTF8.GetString(bytes);
            try
            {
                // EncodeJson fills globalDA from the text. If it throws, the file is deleted and
                // defaults are built on the same object instead.
                globalDA.EncodeJson(str);
            }
            catch (Exception)
            {
                File.Delete(path);
                InitGlobalData();
            }
        }
        else
        {
            InitGlobalData();
        }
        // If binding or registration fails on the loaded data, everything is wiped and rebuilt
        // through CleanAndInitGlobalData.
        try
        {
            RegisterGameIllustrations();
            RegisterGameHonor();
            RegisterStoreSkin();
        }
        catch (Exception)
        {
            CleanAndInitGlobalData();
        }
    }

    void CopyGlobalData(byte[] bytes)
    {
        DateTime now = DateTime.Now;

        var file = new FileStream(Application.dataPath + "/StreamingAssets/备份存档_global.json", FileMode.OpenOrCreate);
        file.Write(bytes, 0, bytes.Length);
        file.Flush();
        file.Close();
        file.Dispose();
    }

    /// <summary>
    /// Builds the default data, then marks each store skin whose condition is "-1" as unlocked from
    /// the start.
    /// </summary>
    void InitGlobalData()
    {
        globalDA.InitGlobalData();

        Dictionary<int, StoreSkinVO> skinDatas = BaseSingle<ConfigManager>.GetInstance().storeSkinDic;
        List<int> skinUnLockDatas = UnLockStoreSkinList;
        foreach (StoreSkinVO skin in skinDatas.Values)
        {
            if (skin.condition == "-1")
            {
                skinUnLockDatas.Add(skin.id);
            }
        }
    }

    /// <summary>
    /// Every honour's condition is unregistered first, and only honours not in the unlock list are
    /// registered again. Unlocked honours therefore end up unregistered, and each locked one holds
    /// a single fresh registration after a load or reset.
    /// </summary>
    public void RegisterGameHonor()
    {
        Dictionary<int, HonorVO> honorDatas = BaseSingle<ConfigManager>.GetInstance().honorDic;
        List<int> honorUnLockDatas = UnLockHonorList;
        foreach (HonorVO honor in honorDatas.Values)
        {
            //防止重复注册
            honor.UnRegisterCondition();
            if (!honorUnLockDatas.Contains(honor.id))
            {
                honor.RegisterCondition();
            }
        }
    }

	/// <summary>
	/// 注册未解锁的店铺罩
	/// </summary>
    public void RegisterStoreSkin()
    {
        //防止重复注册
        var skins = BaseSingle<ConfigManager>.GetInstance().storeSkinDic;
        // Same pattern as honours: skins already in the unlock list stay unregistered, and all
        // others are registered again.
        List<int> unlocks = UnLockStoreSkinList;
        foreach (StoreSkinVO skin in skins.Values)
        {
			skin.UnRegisterCondition();
			if (!unlocks.Contains(skin.id))
            {
                skin.RegisterCondition();
            }
        }
    }

    /// <summary>
    /// 注册收集插图信息
    /// </summary>
    void RegisterGameIllustrations()
    {
        //道具GameIllustrationsType.props
        if (!globalDA.gameIllustrationsDic.TryGetValue(GameIllustrationsType.props, out glPropsList))
        {
            // A missing category gets an empty list that is also put into the dictionary. The
            // field and the serialised data then share one list, so later Add calls on the field
            // are saved.
            glPropsList = new List<int>();
            globalDA.gameIllustrationsDic.Add(GameIllustrationsType.props, glPropsList);
        }

        //饱饱盒GameIllustrationsType.storeCase
        if (!globalDA.gameIllustrationsDic.TryGetValue(GameIllustrationsType.storeCase, out glCaseList))
        {
            glCaseList = new List<int>();
            globalDA.gameIllustrationsDic.Add(GameIllustrationsType.storeCase, glCaseList);
        }

        //店员GameIllustrationsType.clerk
        if (!globalDA.gameIllustrationsDic.TryGetValue(GameIllustrationsType.clerk, out glClerkList))
        {
            glClerkList = new List<int>();
            globalDA.gameIllustrationsDic.Add(GameIllustrationsType.clerk, glClerkList);
        }

        //来宾GameIllustrationsType.visitor
        if (!globalDA.gameIllustrationsDic.TryGetValue(GameIllustrationsType.visitor, out glVisitorList))
        {
            glVisitorList = new List<int>();
            globalDA.gameIllustrationsDic.Add(GameIllustrationsType.visitor, glVisitorList);
        }

        //楼层主题GameIllustrationsType.theme
        if (!globalDA.gameIllustrationsDic.TryGetValue(GameIllustrationsType.theme, out glThemeList))
        {
            glThemeList = new List<int>();
            globalDA.gameIllustrationsDic.Add(GameIllustrationsType.theme, glThemeList);
        }
    }

    /// <summary>
    /// 获得商店皮肤
    /// </summary>
    public void GetStoreSkin(int id)
    {
        // The duplicate check runs before taking the lock, while the add and the save signal
        // happen under it. Only the unlock list changes here; the skin's condition registration is
        // left as it is.
        List<int> skins = UnLockStoreSkinList;
        if (!skins.Contains(id))
        {
            lock (globalDA)
            {
                skins.Add(id);
                saveGlobalDataThreadEvent.Set();
            }
        }
    }

	/// <summary>
	/// 获得荣誉
	/// </summary>
    public void GetGameHonor(int id)
    {
        // A new honour is first shown through HonorGainUI and reported through IOSManager with its
        // id as a string, then stored and saved. An id already in the list does nothing.
        List<int> honors = UnLockHonorList;
        if (!honors.Contains(id))
        {
            HonorGainUI.AddNewHonor(id);
            //上传ios成就信息
            BaseSingle<IOSManager>.GetInstance().ReportAchievement(id.ToString());
            lock (globalDA)
            {
                honors.Add(id);
                saveGlobalDataThreadEvent.Set();
            }
        }
    }

    public bool HasGlobalPrefs(string str)
    {
        if (globalDA.globalPrefs.ContainsKey(str))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Values are stored as the decimal text of the int, e.g. 5 becomes "5". An existing key is
    /// overwritten.
    /// </summary>
    public void AddGlobalPrefs(string str, int value = 0)
    {
        // The change is made under the lock the saver holds while serialising, as skins and honours are.
        lock (globalDA)
        {
            if (!globalDA.globalPrefs.ContainsKey(str))
            {
                globalDA.globalPrefs.Add(str, value.ToString());
            }
            else
            {
                globalDA.globalPrefs[str] = value.ToString();
            }
            saveGlobalDataThreadEvent.Set();
        }
    }

    /// <summary>
    /// Removing an absent key leaves the dictionary unchanged but still triggers a save.
    /// </summary>
    public void RemoveGlobalPrefs(string str)
    {
        lock (globalDA)
        {
            globalDA.globalPrefs.Remove(str);
            saveGlobalDataThreadEvent.Set();
        }
    }

    /// <summary>
    /// Returns 0 both when the key is missing and when its text does not parse as an int, e.g. a
    /// stored "abc" gives 0. Use HasGlobalPrefs or TryGetGlobalPrefs to tell absence from a stored
    /// zero.
    /// </summary>
    public int GetGlobalPrefs(string str)
    {
        string s;
        int i = 0;
        if (globalDA.globalPrefs.TryGetValue(str, out s))
        {
            int.TryParse(s, out i);
        }
        return i;
    }

    /// <summary>
    /// Gives the raw stored text, without the int parsing that GetGlobalPrefs does.
    /// </summary>
    public bool TryGetGlobalPrefs(string str,out string s)
    {
        return globalDA.globalPrefs.TryGetValue(str, out s);
    }

    /// <summary>
    /// These checks read the cached lists without locking, and they need RegisterGameIllustrations
    /// to have bound the lists.
    /// </summary>
    public bool HasCaseIllustrations(int id)
    {
        return glCaseList.Contains(id);
    }

    public bool HasPropsIllustrations(int id)
    {
        return glPropsList.Contains(id);
    }

    public bool HasClerkIllustrations(int id)
    {
        return glClerkList.Contains(id);
    }

    public bool HasVisitorIllustrations(int id)
    {
        return glVisitorList.Contains(id);
    }

    public bool HasFloorThemeIllustrations(int id)
    {
        return glThemeList.Contains(id);
    }

    /// <summary>
    /// Counts are of distinct ids, since every Add method skips ids that are already present.
    /// </summary>
    public int GetCaseIllustrationsCount()
    {
        return glCaseList.Count;
    }

    public int GetPropsIllustrationsCount()
    {
        return glPropsList.Count;
    }

    public int GetClerkIllustrationsCount()
    {
        return glClerkList.Count;
    }

    public int GetVisitorIllustrationsCount()
    {
        return glVisitorList.Count;
    }

    public int GetFloorThemeIllustrationsCount()
    {
        return glThemeList.Count;
    }

    /// <summary>
    /// Creates and stores an empty list under its key on first access, so the result is never null
    /// and is the live list inside globalDA. This lazy insert does not signal a save.
    /// </summary>
    public List<int> UnLockStoreSkinList
    {
        get
        {
            List<int> skins;
            if (!globalDA.gameUnlockDataDic.TryGetValue("UnLockStoreSkinList", out skins))
            {
                skins = new List<int>();
                globalDA.gameUnlockDataDic.Add("UnLockStoreSkinList", skins);
            }
            return skins;
        }
    }

    /// <summary>
    /// Same lazy creation as the skin list, under its own key.
    /// </summary>
    public List<int> UnLockHonorList
    {
        get
        {
            List<int> honors;
            if (!globalDA.gameUnlockDataDic.TryGetValue("UnLockHonorList", out honors))
            {
                honors = new List<int>();
                globalDA.gameUnlockDataDic.Add("UnLockHonorList", honors);
            }
            return honors;
        }
    }

    /// <summary>
    /// Adds a new case id and saves. Once the list holds at least as many ids as caseDic has
    /// entries, GET_ALL_ILL is sent with type 2. Because the test is &gt;=, it fires on the
    /// addition that reaches the total and on any later new id; with 10 configured cases, adding
    /// the tenth distinct id sends it.
    /// </summary>
    public void AddCaseIllustrations(int id)
    {
        if (!HasCaseIllustrations(id))
        {
            lock (globalDA)
            {
                glCaseList.Add(id);
                saveGlobalDataThreadEvent.Set();
                if (glCaseList.Count >= BaseSingle<ConfigManager>.GetInstance().caseDic.Count)
                {
                    DispatchGetAllIll(2);
                }
            }
        }
    }

    /// <summary>
    /// Props work the same way, comparing with propsDic and sending type 1.
    /// </summary>
    public void AddPropsIllustrations(int id)
    {
        if (!HasPropsIllustrations(id))
        {
            lock (globalDA)
            {
                glPropsList.Add(id);
                saveGlobalDataThreadEvent.Set();
                if (glPropsList.Count >= BaseSingle<ConfigManager>.GetInstance().propsDic.Count)
                {
                    DispatchGetAllIll(1);
                }
            }
        }
    }

    /// <summary>
    /// Batch form: all new ids are added under one lock, the save is signalled once, and the
    /// completion check runs only if at least one id was new. With ids [3, 3, 7] and 3 already
    /// present, only 7 is added.
    /// </summary>
    public void AddPropsIllustrations(List<int> ids)
    {
        lock (globalDA)
        {
            bool isUpdate = false;
            foreach (var item in ids)
            {
                if (!HasPropsIllustrations(item))
                {
                    glPropsList.Add(item);
                    isUpdate = true;
                }
            }
            if (isUpdate)
            {
                saveGlobalDataThreadEvent.Set();
                if (glPropsList.Count >= BaseSingle<ConfigManager>.GetInstance().propsDic.Count)
                {
                    DispatchGetAllIll(1);
                }
            }
        }
    }

    /// <summary>
    /// Clerks compare with clerkSPInfoDic and send type 3.
    /// </summary>
    public void AddClerkIllustrations(int id)
    {
        if (!HasClerkIllustrations(id))
        {
            lock (globalDA)
            {
                glClerkList.Add(id);
                saveGlobalDataThreadEvent.Set();
                if (glClerkList.Count >= BaseSingle<ConfigManager>.GetInstance().clerkSPInfoDic.Count)
                {
                    DispatchGetAllIll(3);
                }
            }
        }
    }

    /// <summary>
    /// Visitors compare with visitorDic and send type 4.
    /// </summary>
    public void AddVisitorIllustrations(int id)
    {
        if (!HasVisitorIllustrations(id))
        {
            lock (globalDA)
            {
                glVisitorList.Add(id);
                saveGlobalDataThreadEvent.Set();
                if (glVisitorList.Count >= BaseSingle<ConfigManager>.GetInstance().visitorDic.Count)
                {
                    DispatchGetAllIll(4);
                }
            }
        }
    }

    /// <summary>
    /// Floor themes are stored and saved like the other categories but have no completion event.
    /// </summary>
    public void AddFloorThemeIllustrations(int id)
    {
        if (!HasFloorThemeIllustrations(id))
        {
            lock (globalDA)
            {
                glThemeList.Add(id);
                saveGlobalDataThreadEvent.Set();
            }
        }
    }

    /// <summary>
    /// Each string goes through int.Parse, so a non-numeric entry throws FormatException. Ids added
    /// before that entry stay in the list, the lock is released and no save is signalled for them.
    /// </summary>
    public void AddFloorThemeIllustrations(List<string> ids)
    {
        lock (globalDA)
        {
            bool isUpdate = false;
            foreach (var item in ids)
            {
                var i = int.Parse(item);
                if (!HasFloorThemeIllustrations(i))
                {
                    glThemeList.Add(i);
                    isUpdate = true;
                }
            }
            if (isUpdate)
            {
                saveGlobalDataThreadEvent.Set();
            }
        }
    }

    /// <summary>
    /// Runs forever on the saver thread. The snapshot is taken and the event reset inside the lock,
    /// so any change made after that sets the event again and causes another pass. Encoding and the
    /// file write happen outside the lock, so mutators are not held during disk I/O, and each pass
    /// replaces the whole file.
    /// </summary>
    void SaveGlobalDataFun()
    {
        while (true)
        {
            saveGlobalDataThreadEvent.WaitOne();
            string str;
            lock (globalDA)
            {
                //序列化json
                str = globalDA.DecodeJson();
                saveGlobalDataThreadEvent.Reset();
            }
            //获取字节
            byte[] bytes = Encoding.UTF8.GetBytes(str);
            //写入文件
            File.WriteAllBytes(GameConst.GLOBAL_DATA_URL, bytes);
        }
    }

    /// <summary>
    /// Sends the event with an int type code (1 props, 2 case, 3 clerk, 4 visitor as used above)
    /// and cleans the EventData after sending.
    /// </summary>
    private void DispatchGetAllIll(int type)
    {
        var ed = new EventData("GET_ALL_ILL");
        ed.SetParameter("type", type);
        ed.Send();
        ed.CleanUp();
    }
}
