/*
 * Keeps the saved profile of one visitor type: its config entry, level, feedback, purchase value,
 * counters and flags. Setting id loads vVO from ConfigManager, and everything else lives in
 * dataPrefs, where boolean flags are stored as the presence of a key and numbers as values.
 * AddFeedback raises the level once gathered feedback reaches the threshold from the config for
 * the next level. Each level-up adds 5 to the stored purchase value, which Purchase then adjusts
 * through StoreEffectExecuteManager. DecodeJson and EncodeDic save and restore id and both
 * dictionaries as nested JSON strings.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
/// <summary>
/// 店铺顾客数据
/// 购买力小于0时不会考虑购买 purchase
/// </summary>

public class StoreVisitorInfoData : BaseVO
{
	public VisitorVO vVO;
    public Dictionary<string, int> dataPrefs;
    //补充记录列表
    public Dictionary<string, List<int>> dataPrefsList;

    /// <summary>
    /// 顾客功能数据基本id
    /// </summary>
    public new int id { 
        get { return base.id; }
        // The new modifier hides BaseVO.id, so this setter and its config lookup run only when id
        // is assigned through a StoreVisitorInfoData reference. Assigning through a BaseVO
        // reference leaves vVO unchanged.
        set { 
			vVO = BaseSingle<ConfigManager>.GetInstance().GetVisitorVO(value);
			base.id = value; } 
	}


    public StoreVisitorInfoData()
    {
        dataPrefs = new Dictionary<string, int>();
        dataPrefsList = new Dictionary<string, List<int>>();
    }

    public override void CleanUp() {
        base.CleanUp();
        if (dataPrefs != null) {
            dataPrefs.Clear();
            dataPrefs = null;
        }
        if (dataPrefsList != null) {
            dataPrefsList.Clear();
            dataPrefsList = null;
        }

        vVO = null;
    }


    /// <summary>
    /// 是否是新的顾客信息
    /// </summary>
    public bool IsNew
    {
        // The flag is the key itself. Its value 0 is never read, so IsNew is true whenever the key
        // exists, and IsGet and IsFinsh follow the same pattern.
        get { return dataPrefs.ContainsKey("isNew"); }
        set {
            if (value) {
                if (!dataPrefs.ContainsKey("isNew")) {
                    dataPrefs.Add("isNew", 0);
                }
            } else {
                dataPrefs.Remove("isNew");
            }
        }
    }

    /// <summary>
    /// 是否是可获得的顾客信息
    /// </summary>
    public bool IsGet
    {
        get { return dataPrefs.ContainsKey("IsGet"); }
        set
        {
            if (value)
            {
                if (!dataPrefs.ContainsKey("IsGet"))
                {
                    dataPrefs.Add("IsGet", 0);
                }
            }
            else
            {
                dataPrefs.Remove("IsGet");
            }
        }
    }

    /// <summary>
    /// 顾客信息等级
    /// </summary>
    public int Level
    {
        // The indexer throws KeyNotFoundException until level has been set or loaded.
        get { return dataPrefs["level"]; }
        set { dataPrefs["level"] = value; }
    }

    /// <summary>
    /// (实际计算的)购买力
    /// </summary>
    public int Purchase {
        get {
            // Only the base value lives in dataPrefs. The effect manager fills a flat bonus and a
            // multiplier, applied as base times rate, truncated, then plus the bonus, and never
            // below 0. Base 20, rate 1.5 and bonus -3 give 30 - 3 = 27. Base 20, rate 0.5 and
            // bonus -15 give max(10 - 15, 0) = 0.
            int tempValue = dataPrefs["purchase"];
            float tempRate = 1;
            int tempValueBonus = 0;
            BaseSingle<StoreEffectExecuteManager>.GetInstance().Get顾客购买力变化(this, ref tempValueBonus, ref tempRate);
            return Mathf.Max((int)(tempValue * tempRate) + tempValueBonus, 0);
        }
        set { dataPrefs["purchase"] = value; }
    }


    /// <summary>
    /// 访问次数上限
    /// </summary>
    public int VisitTimeMax
    {
        get { return dataPrefs["visitTimeMax"]; }
        set { dataPrefs["visitTimeMax"] = value; }
    }


    /// <summary>
    /// 反馈值
    /// </summary>
    public int Feedback
    {
        get { return dataPrefs["feedback"]; }
        set { dataPrefs["feedback"] = value; }
    }

   

    /// <summary>
    /// 是否是完成任务的客人
    /// </summary>
    public bool IsFinsh
    {
        get { return dataPrefs.ContainsKey("IsFinsh"); }
        set
        {
            if (value)
            {
                if (!dataPrefs.ContainsKey("IsFinsh"))
                {
                    dataPrefs.Add("IsFinsh", 0);
                }
            }
            else
            {
                dataPrefs.Remove("IsFinsh");
            }
        }
    }

    /// <summary>
    /// 等待结账的次数
    /// </summary>
    public int WaitPaymentCount {
        get { 
			int value=0;
			dataPrefs.TryGetValue("WaitPaymentCount",out value);
			return value;
		}
        set { dataPrefs["WaitPaymentCount"] = value; }
    }

    /// <summary>
    /// 买不起的道具的次数
    /// </summary>
    public int CantBuyPropscCount {
        get {
            int value = 0;
            dataPrefs.TryGetValue("CantBuyPropscCount", out value);
            return value;
        }
        set { dataPrefs["CantBuyPropscCount"] = value; }
    }


    /// <summary>
    /// 等级提升的反馈值
    /// </summary>
    public int LevelUpFeedacck
    {
        // This reads the threshold from the config row for Level + 1, so it is the feedback needed
        // to leave the current level.
        get { return BaseSingle<ConfigManager>.GetInstance().GetVisitorLvInfoVO(Level + 1).expLimit; }
    }


    /// <summary>
    /// 是最高级了吗
    /// </summary>
    public bool IsMaxLevel {
        get { return Level >= vVO.lvMax; }
    }


    /// <summary>
    /// 这个顾客信息是否拥有任务
    /// </summary>
    public bool HasTask()
    {
        // A task exists only for an obtained visitor at or above max level that has not yet
        // finished.
        return IsGet && IsMaxLevel&&(!IsFinsh);
    }


    /// <summary>
    /// 是否还能增加反馈值(未满级)
    /// </summary>
    public bool CanAddFeedback() {
        if (Level >= MaxLevel)//满级了
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 增加反馈值后 是否有等级攀升
    /// </summary>
    public bool AddFeedback(int fb) {
        // A call raises at most one level, and AddFeedback does not check CanAddFeedback itself.
        // Example: Feedback 80, fb 30 and a threshold of 100 give 110. Feedback then resets to 0,
        // dropping the extra 10, Level goes up by one, and the stored purchase rises by 5.
        int feedback = Feedback;
        feedback += fb;

        int levelUpFeedback=LevelUpFeedacck;
        if (feedback >= levelUpFeedback)
        {
            Feedback = 0;
            Level += 1;

            //提升购买力
            int purchaseA=  dataPrefs["purchase"];
            purchaseA += 5;
            dataPrefs["purchase"] = purchaseA;

			return true;
        }
        else
        {
            Feedback = feedback;
			return false;
        }
        
    }




    public int MaxLevel {
        get {
            return vVO.lvMax;
        }
    }




	

	/// <summary>
	/// JSON序列化方法
	/// </summary>
    public override string DecodeJson()
    {
        

        Dictionary<string, string> result = new Dictionary<string, string>();
        // Only id is saved for the config link, and vVO is rebuilt from it on load.
        result.Add("id", id.ToString());
		
        result.Add("dataPrefs", JsonMapper.ToJson(dataPrefs));

        Dictionary<string, string> dataPrefsList1 = new Dictionary<string, string>();
        foreach (var key in dataPrefsList.Keys)
        {
            dataPrefsList1.Add(key, JsonMapper.ToJson(dataPrefsList[key]));
        }
        result.Add("dataPrefsList", JsonMapper.ToJson(dataPrefsList1));

        return JsonMapper.ToJson(result);
    }

    /// <summary>
    /// JSON反序列化方法
    /// </summary>
    public override void EncodeJson(string jsonData)
    {
        Dictionary<string, string> data = JsonMapper.ToObject<Dictionary<string, string>>(jsonData);

        EncodeDic(data);
    }

    /// <summary>
    /// Dic反序列化方法
    /// </summary>
    public override void EncodeDic(Dictionary<string, string> data)
    {
        // Assigning through the id property reloads vVO from ConfigManager before the dictionaries
        // are replaced.
        id = int.Parse(data["id"]);
        // Both dictionaries are replaced, not merged. Any key missing from the save disappears,
        // and its indexer-based property throws until the key is set again.
        dataPrefs = JsonMapper.ToObject<Dictionary<string, int>>(data["dataPrefs"]);


        Dictionary<string, string> dataPrefsList1 = JsonMapper.ToObject<Dictionary<string, string>>(data["dataPrefsList"]);
        dataPrefsList = new Dictionary<string, List<int>>();
        foreach (var key in dataPrefsList1.Keys)
        {
            dataPrefsList.Add(key, GameDataUtility.EncodeJsonIntList(dataPrefsList1[key]));
        }
    }
}
