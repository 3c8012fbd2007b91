/*
 * Keeps the saved state of one fair in a single string-to-string map, dataPrefs. The typed
 * properties and Get/Set pairs turn ints, flags, int lists and reward maps into string entries
 * under fixed or per-index keys, and turn them back on read. Each opponent id has its own clerk
 * list, and OppList records which ids have one. DecodeJson nests completeEvent and dataPrefs as
 * JSON strings inside a flat JSON object, and EncodeDic parses them back, replacing both
 * collections.
 */
using System.Collections.Generic;

public class GameFairData : BaseVO
{
	public List<string> completeEvent;

	public Dictionary<string, string> dataPrefs;

	/// <summary>
	/// If no start time is stored, the getter returns the GameManager's current GameTime without
	/// saving it, so reads before the first set follow the game clock.
	/// </summary>
	public int StartTime
	{
		get
		{
			if (!dataPrefs.TryGetValue("StartTime", out string val))
			{
				return BaseSingle<GameManager>.GetInstance().GameTime;
			}
			return int.Parse(val);
		}
		set
		{
			// Each int property stores its value as decimal text, which the matching getter reads
			// back with int.Parse.
			dataPrefs["StartTime"] = $"{value}";
		}
	}

	public int Supplier
	{
		get
		{
			// Supplier, Cost, PopMax and PopMin must be set before they are read, because a
			// missing key leaves val null for int.Parse.
			dataPrefs.TryGetValue("Supplier", out string val);
			return int.Parse(val);
		}
		set
		{
			dataPrefs["Supplier"] = $"{value}";
		}
	}

	/// <summary>
	/// The flag is true when the key is present; its stored value is an empty string and is never
	/// read.
	/// </summary>
	public bool IsSign
	{
		get
		{
			return dataPrefs.ContainsKey("IsSign");
		}
		set
		{
			if (value)
			{
				if (!dataPrefs.ContainsKey("IsSign"))
				{
					dataPrefs.Add("IsSign", "");
				}
			}
			else
			{
				dataPrefs.Remove("IsSign");
			}
		}
	}

	public int Cost
	{
		get
		{
			dataPrefs.TryGetValue("Cost", out string val);
			return int.Parse(val);
		}
		set
		{
			dataPrefs["Cost"] = $"{value}";
		}
	}

	public int PopMax
	{
		get
		{
			dataPrefs.TryGetValue("PopMax", out string val);
			return int.Parse(val);
		}
		set
		{
			dataPrefs["PopMax"] = $"{value}";
		}
	}

	public int PopMin
	{
		get
		{
			dataPrefs.TryGetValue("PopMin", out string val);
			return int.Parse(val);
		}
		set
		{
			dataPrefs["PopMin"] = $"{value}";
		}
	}

	public GameFairData()
	{
		completeEvent = new List<string>();
		dataPrefs = new Dictionary<string, string>();
	}

	public override void CleanUp()
	{
		base.CleanUp();
		if (completeEvent != null)
		{
			completeEvent.Clear();
			completeEvent = null;
		}
		if (dataPrefs != null)
		{
			dataPrefs.Clear();
			dataPrefs = null;
		}
	}

	/// <summary>
	/// Clerks are returned only for opponent ids already listed in OppList; any other id gives an
	/// empty list. Each stored int id becomes a clerk record through ConfigManager.GetFairClerkVO.
	/// </summary>
	public List<FairClerkVO> GetOpponentClerk(int oppID)
	{
		ConfigManager instance = BaseSingle<ConfigManager>.GetInstance();
		List<FairClerkVO> list = new List<FairClerkVO>();
		if (GetOppList().Contains(oppID))
		{
			dataPrefs.TryGetValue($"OpponetClerkData{oppID}", out string json);
			foreach (int item in GameDataUtility.EncodeJsonIntList(json))
			{
				list.Add(instance.GetFairClerkVO(item));
			}
		}
		return list;
	}

	/// <summary>
	/// Reduces the clerk records to their ids and stores them through the int overload.
	/// </summary>
	public void SetOpponentClerk(int oppID, List<FairClerkVO> list)
	{
		List<int> list2 = new List<int>();
		foreach (FairClerkVO item in list)
		{
			list2.Add(item.id);
		}
		SetOpponentClerk(oppID, list2);
	}

	/// <summary>
	/// Overwrites the opponent's clerk list and adds the id to OppList only the first time, so a
	/// second call for id 3 replaces its clerks without listing 3 twice.
	/// </summary>
	public void SetOpponentClerk(int oppID, List<int> list)
	{
		dataPrefs[$"OpponetClerkData{oppID}"] = LitJson.JsonMapper.ToJson(list);
		List<int> list2 = GetOppList();
		if (!list2.Contains(oppID))
		{
			list2.Add(oppID);
			SetOppList(list2);
		}
	}

	/// <summary>
	/// Each reward index has its own entry holding a JSON object of string keys and int amounts.
	/// </summary>
	public Dictionary<string, int> GetFairReward(int index)
	{
		dataPrefs.TryGetValue($"RewardkData{index}", out string json);
		return LitJson.JsonMapper.ToObject<Dictionary<string, int>>(json);
	}

	public void SetFairReward(int index, Dictionary<string, int> rewardDic)
	{
		dataPrefs[$"RewardkData{index}"] = LitJson.JsonMapper.ToJson(rewardDic);
	}

	public List<int> GetFairProps()
	{
		dataPrefs.TryGetValue("FairProps", out string json);
		return GameDataUtility.EncodeJsonIntList(json);
	}

	public void SetFairProps(List<int> list)
	{
		dataPrefs["FairProps"] = LitJson.JsonMapper.ToJson(list);
	}

	public List<int> GetOppList()
	{
		dataPrefs.TryGetValue("OppList", out string json);
		return GameDataUtility.EncodeJsonIntList(json);
	}

	public void SetOppList(List<int> list)
	{
		dataPrefs["OppList"] = LitJson.JsonMapper.ToJson(list);
	}

	/// <summary>
	/// Raw access to any key in dataPrefs; a missing key returns null, the default for string.
	/// </summary>
	public string GetFairPrefs(string name)
	{
		dataPrefs.TryGetValue(name, out string val);
		return val;
	}

	public void SetFairPrefs(string name, string str)
	{
		dataPrefs[name] = str;
	}

	public override string DecodeJson()
	{
		// Both collections are serialized to JSON text first, so the result is a JSON object whose
		// values are themselves JSON strings.
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("id", id.ToString());
		dictionary.Add("completeEvent", LitJson.JsonMapper.ToJson(completeEvent));
		dictionary.Add("dataPrefs", LitJson.JsonMapper.ToJson(dataPrefs));
		return LitJson.JsonMapper.ToJson(dictionary);
	}

	public override void EncodeJson(string jsonData)
	{
		Dictionary<string, string> data = LitJson.JsonMapper.ToObject<Dictionary<string, string>>(jsonData);
		EncodeDic(data);
	}

	/// <summary>
	/// Every key read here must be present in data; id is parsed as an int, and the two collections
	/// are built as new instances in place of the existing ones.
	/// </summary>
	public override void EncodeDic(Dictionary<string, string> data)
	{
		id = int.Parse(data["id"]);
		completeEvent = LitJson.JsonMapper.ToObject<List<string>>(data["completeEvent"]);
		dataPrefs = LitJson.JsonMapper.ToObject<Dictionary<string, string>>(data["dataPrefs"]);
	}
}
