/*
 * Tracks one project by its config id and decides whether the project is complete from live game
 * state. Setting id also loads the matching ProjectInfoVO, so loading restores piVO as well. Only
 * id and completeEvent are saved; completion is always recomputed.
 */
using System.Collections.Generic;

public class GameProjectData : BaseVO
{
	public ProjectInfoVO piVO;

	public List<string> completeEvent;

	/// <summary>
	/// For ProjectType.销售目标, each condition key is looked up with GetStorePropsInfoData, and its
	/// totalSaleCount must reach the mapped value. For ProjectType.楼层主题目标, GetFloorThemeReachCount
	/// must reach it. An empty condition map counts as complete, and every other project type reads
	/// as incomplete.
	/// </summary>
	public bool IsCompleteProject
	{
		get
		{
			if (piVO.type == ProjectType.销售目标)
			{
				GameManager instance = BaseSingle<GameManager>.GetInstance();
				foreach (int key in piVO.condition.Keys)
				{
					if (instance.GetStorePropsInfoData(key).totalSaleCount < piVO.condition[key])
					{
						return false;
					}
				}
				return true;
			}
			if (piVO.type == ProjectType.楼层主题目标)
			{
				MyStoreManager instance2 = BaseSingle<MyStoreManager>.GetInstance();
				foreach (int key2 in piVO.condition.Keys)
				{
					if (instance2.GetFloorThemeReachCount(key2) < piVO.condition[key2])
					{
						return false;
					}
				}
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// This hides BaseVO.id, so only writes made through a GameProjectData reference refresh piVO;
	/// writes through a BaseVO reference skip the lookup.
	/// </summary>
	public new int id
	{
		get
		{
			return base.id;
		}
		set
		{
			piVO = BaseSingle<ConfigManager>.GetInstance().GetProjectInfoVO(value);
			base.id = value;
		}
	}

	public GameProjectData()
	{
		completeEvent = new List<string>();
	}

	public override void CleanUp()
	{
		base.CleanUp();
		if (completeEvent != null)
		{
			completeEvent.Clear();
			completeEvent = null;
		}
	}

	public override string DecodeJson()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("id", id.ToString());
		dictionary.Add("completeEvent", LitJson.JsonMapper.ToJson(completeEvent));
		return LitJson.JsonMapper.ToJson(dictionary);
	}

	public override void EncodeJson(string jsonData)
	{
		Dictionary<string, string> data = LitJson.JsonMapper.ToObject<Dictionary<string, string>>(jsonData);
		EncodeDic(data);
	}

	public override void EncodeDic(Dictionary<string, string> data)
	{
		// Parsing id goes through the property above, which sets piVO before completion can be
		// checked.
		id = int.Parse(data["id"]);
		completeEvent = LitJson.JsonMapper.ToObject<List<string>>(data["completeEvent"]);
	}
}
