/*
 * Stores free-mode state in two maps: dataPrefs holds int counters and presence flags, and
 * dataPrefsList holds named int lists. randomPCData is kept as a string as it is. The flag
 * properties treat the presence of a key as true and store 0 only as a placeholder value.
 * DecodeJson writes each list as its own JSON string inside a nested object. EncodeDic clears both
 * maps before refilling them from whichever keys the saved data has.
 */
using System.Collections.Generic;

public class GameFreeModeData : BaseVO
{
	public Dictionary<string, int> dataPrefs;

	public Dictionary<string, List<int>> dataPrefsList;

	public string randomPCData;

	public bool IsLostVisitor
	{
		get
		{
			return dataPrefs.ContainsKey("IsLostVisitor");
		}
		// Setting true adds the key only when it is absent, and setting false removes it, so
		// repeated sets leave one entry.
		set
		{
			if (value)
			{
				if (!dataPrefs.ContainsKey("IsLostVisitor"))
				{
					dataPrefs["IsLostVisitor"] = 0;
				}
			}
			else
			{
				dataPrefs.Remove("IsLostVisitor");
			}
		}
	}

	public bool IsGetVisitor
	{
		get
		{
			return dataPrefs.ContainsKey("IsGetVisitor");
		}
		set
		{
			if (value)
			{
				if (!dataPrefs.ContainsKey("IsGetVisitor"))
				{
					dataPrefs["IsGetVisitor"] = 0;
				}
			}
			else
			{
				dataPrefs.Remove("IsGetVisitor");
			}
		}
	}

	/// <summary>
	/// An unset count reads as 0, because TryGetValue leaves value at the int default;
	/// NewsCountLevel and NewsTimeLevel behave the same way.
	/// </summary>
	public int MaxTalentCount
	{
		get
		{
			dataPrefs.TryGetValue("MaxTalentCount", out int value);
			return value;
		}
		set
		{
			dataPrefs["MaxTalentCount"] = value;
		}
	}

	public bool IsRandomPC
	{
		get
		{
			return dataPrefs.ContainsKey("IsRandomPC");
		}
		set
		{
			if (value)
			{
				if (!dataPrefs.ContainsKey("IsRandomPC"))
				{
					dataPrefs["IsRandomPC"] = 0;
				}
			}
			else
			{
				dataPrefs.Remove("IsRandomPC");
			}
		}
	}

	public bool IsClerkDead
	{
		get
		{
			return dataPrefs.ContainsKey("IsClerkDead");
		}
		set
		{
			if (value)
			{
				if (!dataPrefs.ContainsKey("IsClerkDead"))
				{
					dataPrefs["IsClerkDead"] = 0;
				}
			}
			else
			{
				dataPrefs.Remove("IsClerkDead");
			}
		}
	}

	public int NewsCountLevel
	{
		get
		{
			dataPrefs.TryGetValue("NewsCountLevel", out int value);
			return value;
		}
		set
		{
			dataPrefs["NewsCountLevel"] = value;
		}
	}

	public int NewsTimeLevel
	{
		get
		{
			dataPrefs.TryGetValue("NewsTimeLevel", out int value);
			return value;
		}
		set
		{
			dataPrefs["NewsTimeLevel"] = value;
		}
	}

	public GameFreeModeData()
	{
		dataPrefs = new Dictionary<string, int>();
		dataPrefsList = new Dictionary<string, List<int>>();
	}

	public override void CleanUp()
	{
		base.CleanUp();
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
	}

	public override string DecodeJson()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("id", id.ToString());
		dictionary.Add("randomPCData", randomPCData);
		dictionary.Add("dataPrefs", LitJson.JsonMapper.ToJson(dataPrefs));
		Dictionary<string, string> dictionary2 = new Dictionary<string, string>();
		// Each list is serialized on its own, so dataPrefsList is saved as a JSON object whose
		// values are JSON array strings.
		foreach (string key in dataPrefsList.Keys)
		{
			dictionary2.Add(key, LitJson.JsonMapper.ToJson(dataPrefsList[key]));
		}
		dictionary.Add("dataPrefsList", LitJson.JsonMapper.ToJson(dictionary2));
		return LitJson.JsonMapper.ToJson(dictionary);
	}

	public override void EncodeJson(string jsonData)
	{
		Dictionary<string, string> data = LitJson.JsonMapper.ToObject<Dictionary<string, string>>(jsonData);
		EncodeDic(data);
	}

	public override void EncodeJson(LitJson.JsonData jsonData)
	{
	}

	public override void EncodeDic(Dictionary<string, string> data)
	{
		id = int.Parse(data["id"]);
		// Unlike the two maps, randomPCData is read without a presence check, so saved data must
		// always carry this key.
		randomPCData = data["randomPCData"];
		// When dataPrefs is absent from the saved data, the map stays empty. When it is present, a
		// freshly parsed dictionary replaces the instance instead of filling the cleared one.
		dataPrefs.Clear();
		if (data.ContainsKey("dataPrefs"))
		{
			dataPrefs = LitJson.JsonMapper.ToObject<Dictionary<string, int>>(data["dataPrefs"]);
		}
		dataPrefsList.Clear();
		if (data.ContainsKey("dataPrefsList"))
		{
			Dictionary<string, string> dictionary = LitJson.JsonMapper.ToObject<Dictionary<string, string>>(data["dataPrefsList"]);
			foreach (string key in dictionary.Keys)
			{
				// Each nested value is a JSON array string, parsed back into an int list by
				// GameDataUtility.EncodeJsonIntList.
				dataPrefsList.Add(key, GameDataUtility.EncodeJsonIntList(dictionary[key]));
			}
		}
	}
}
