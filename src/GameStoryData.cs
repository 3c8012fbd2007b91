/*
 * Holds the progress of one story: its config id, with the matching StoryVO loaded whenever the id
 * is set, and a string map of story state. DecodeJson and EncodeDic save and restore the id and
 * that map.
 */
using System.Collections.Generic;

public class GameStoryData : BaseVO
{
	public StoryVO storyVO;

	public Dictionary<string, string> storyData;

	/// <summary>
	/// Only the presence of the key matters; the "1" stored by the setter is never read.
	/// </summary>
	public bool IsStartTalked
	{
		get
		{
			return storyData.ContainsKey("IsStartTalked");
		}
		set
		{
			if (value)
			{
				storyData["IsStartTalked"] = "1";
			}
			else
			{
				storyData.Remove("IsStartTalked");
			}
		}
	}

	public new int id
	{
		get
		{
			return base.id;
		}
		// The StoryVO is loaded from ConfigManager before the id is stored, so restoring id during
		// loading also restores storyVO.
		set
		{
			storyVO = BaseSingle<ConfigManager>.GetInstance().GetStoryVO(value);
			base.id = value;
		}
	}

	public GameStoryData()
	{
		storyData = new Dictionary<string, string>();
	}

	public override void CleanUp()
	{
		if (storyData != null)
		{
			storyData.Clear();
			storyData = null;
		}
	}

	public override string DecodeJson()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("id", id.ToString());
		dictionary.Add("storyData", LitJson.JsonMapper.ToJson(storyData));
		return LitJson.JsonMapper.ToJson(dictionary);
	}

	public override void EncodeJson(string jsonData)
	{
		Dictionary<string, string> data = LitJson.JsonMapper.ToObject<Dictionary<string, string>>(jsonData);
		EncodeDic(data);
	}

	public override void EncodeDic(Dictionary<string, string> data)
	{
		id = int.Parse(data["id"]);
		storyData = LitJson.JsonMapper.ToObject<Dictionary<string, string>>(data["storyData"]);
	}
}
