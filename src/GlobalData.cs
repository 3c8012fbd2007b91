/*
 * Holds data shared across games: string preferences, int lists per GameIllustrationsType and int
 * lists per named unlock group. InitGlobalData builds fresh empty collections, and EncodeDic
 * rebuilds them from saved data, so one of the two must run before use. Saving turns enum keys
 * into their int values as text, and every list into a nested JSON string.
 */
using LitJson;
using System;
using System.Collections.Generic;

public class GlobalData : BaseVO
{
	public Dictionary<string, string> globalPrefs;

	public Dictionary<GameIllustrationsType, List<int>> gameIllustrationsDic;

	public Dictionary<string, List<int>> gameUnlockDataDic;

	public void InitGlobalData()
	{
		globalPrefs = new Dictionary<string, string>();
		gameIllustrationsDic = new Dictionary<GameIllustrationsType, List<int>>();
		// Every enum value gets its own empty list, so lookups by any GameIllustrationsType
		// succeed after initialisation.
		GameIllustrationsType[] values = (GameIllustrationsType[])Enum.GetValues(typeof(GameIllustrationsType));
		foreach (GameIllustrationsType key in values)
		{
			gameIllustrationsDic.Add(key, new List<int>());
		}
		gameUnlockDataDic = new Dictionary<string, List<int>>();
	}

	public override string DecodeJson()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("globalPrefs", JsonMapper.ToJson(globalPrefs));
		Dictionary<string, string> dictionary2 = new Dictionary<string, string>();
		foreach (GameIllustrationsType key in gameIllustrationsDic.Keys)
		{
			// Enum keys are written as their numeric value, for example a value of 2 becomes the
			// key "2", which EncodeDic parses back and casts.
			dictionary2.Add(((int)key).ToString(), JsonMapper.ToJson(gameIllustrationsDic[key]));
		}
		dictionary.Add("glDic", JsonMapper.ToJson(dictionary2));
		Dictionary<string, string> dictionary3 = new Dictionary<string, string>();
		foreach (string key2 in gameUnlockDataDic.Keys)
		{
			dictionary3.Add(key2, JsonMapper.ToJson(gameUnlockDataDic[key2]));
		}
		dictionary.Add("unlockDic", JsonMapper.ToJson(dictionary3));
		return JsonMapper.ToJson(dictionary);
	}

	public override void EncodeJson(string jsonData)
	{
		Dictionary<string, string> data = LitJson.JsonMapper.ToObject<Dictionary<string, string>>(jsonData);
		EncodeDic(data);
	}

	public override void EncodeDic(Dictionary<string, string> data)
	{
		globalPrefs = LitJson.JsonMapper.ToObject<Dictionary<string, string>>(data["globalPrefs"]);
		Dictionary<string, string> dictionary = LitJson.JsonMapper.ToObject<Dictionary<string, string>>(data["glDic"]);
		gameIllustrationsDic = new Dictionary<GameIllustrationsType, List<int>>();
		// Only the types present in the saved data get a list, so a type with no saved entry has
		// no key after loading.
		foreach (string key in dictionary.Keys)
		{
			gameIllustrationsDic.Add((GameIllustrationsType)int.Parse(key), GameDataUtility.EncodeJsonIntList(dictionary[key]));
		}
		Dictionary<string, string> dictionary2 = LitJson.JsonMapper.ToObject<Dictionary<string, string>>(data["unlockDic"]);
		gameUnlockDataDic = new Dictionary<string, List<int>>();
		foreach (string key2 in dictionary2.Keys)
		{
			gameUnlockDataDic.Add(key2, GameDataUtility.EncodeJsonIntList(dictionary2[key2]));
		}
		// Older or fresh saves without passGuide get "0", so later reads of this key find a value.
		if (!globalPrefs.ContainsKey("passGuide"))
		{
			globalPrefs.Add("passGuide", "0");
		}
	}
}
