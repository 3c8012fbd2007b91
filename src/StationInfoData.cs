/*
 * Describes one train at a station: setting id loads the station config and setting tId loads the
 * train config. These configs drive the colored train labels. Remaining tickets fall linearly from
 * ticketCount to zero over sellOutTime game-time units after createTime, unless sellOutTime is -1.
 * Every field except IsStory is saved as a string.
 */
using System.Collections.Generic;
using UnityEngine;

public class StationInfoData : BaseVO
{
	public StationInfoVO siVO;

	public StationTrainInfoVO stiVO;

	public int trainNo;

	public int createTime;

	public int startDay;

	public int ticketCount;

	public int sellOutTime;

	public bool IsStory;

	public new int id
	{
		get
		{
			return base.id;
		}
		set
		{
			siVO = BaseSingle<ConfigManager>.GetInstance().GetStationInfoVO(value);
			base.id = value;
		}
	}

	/// <summary>
	/// -1 stands for no train config in both directions: the getter returns it when stiVO is null,
	/// and the setter clears stiVO for it.
	/// </summary>
	public int tId
	{
		get
		{
			if (stiVO == null)
			{
				return -1;
			}
			return stiVO.id;
		}
		set
		{
			if (value == -1)
			{
				stiVO = null;
			}
			else
			{
				stiVO = BaseSingle<ConfigManager>.GetInstance().GetStationTrainInfoVO(value);
			}
		}
	}

	/// <summary>
	/// Wraps the train code and number in a Unity rich-text color tag chosen by the train's level;
	/// level 1 and any unlisted level share the same color. For example, code "G", number 12 and
	/// level 3 give "&lt;color=#ffcc00&gt;G12&lt;/color&gt;".
	/// </summary>
	public string TrainCode
	{
		get
		{
			string text = $"{stiVO.trainCode}{trainNo}";
			switch (stiVO.level)
			{
			case 1:
				return "<color=#00ff00>" + text + "</color>";
			case 2:
				return "<color=#00ffde>" + text + "</color>";
			case 3:
				return "<color=#ffcc00>" + text + "</color>";
			default:
				return "<color=#00ff00>" + text + "</color>";
			}
		}
	}

	/// <summary>
	/// Builds the same colored label as TrainCode, with the train name appended after a space.
	/// </summary>
	public string TrainName
	{
		get
		{
			string text = $"{stiVO.trainCode}{trainNo} {stiVO.trainName}";
			switch (stiVO.level)
			{
			case 1:
				return "<color=#00ff00>" + text + "</color>";
			case 2:
				return "<color=#00ffde>" + text + "</color>";
			case 3:
				return "<color=#ffcc00>" + text + "</color>";
			default:
				return "<color=#00ff00>" + text + "</color>";
			}
		}
	}

	/// <summary>
	/// With ticketCount 100 and sellOutTime 50, after 20 units of game time the result is round((1
	/// - 0.4) * 100) = 60. From 50 units on, the result stays at 0.
	/// </summary>
	public int SurplusTicketCount
	{
		get
		{
			if (sellOutTime == -1)
			{
				return ticketCount;
			}
			int num = BaseSingle<GameManager>.GetInstance().GameTime - createTime;
			return Mathf.Max(Mathf.RoundToInt((1f - (float)num / (float)sellOutTime) * (float)ticketCount), 0);
		}
	}

	/// <summary>
	/// Days left until the start day; the value is negative once that day has passed.
	/// </summary>
	public int StayDay => startDay - BaseSingle<GameManager>.GetInstance().GetCurrDay();

	/// <summary>
	/// IsStory is not written here, so it is lost between saves.
	/// </summary>
	public override string DecodeJson()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("id", id.ToString());
		dictionary.Add("tId", tId.ToString());
		dictionary.Add("trainNo", trainNo.ToString());
		dictionary.Add("createTime", createTime.ToString());
		dictionary.Add("startDay", startDay.ToString());
		dictionary.Add("ticketCount", ticketCount.ToString());
		dictionary.Add("sellOutTime", sellOutTime.ToString());
		return LitJson.JsonMapper.ToJson(dictionary);
	}

	public override void EncodeJson(string jsonData)
	{
		Dictionary<string, string> data = LitJson.JsonMapper.ToObject<Dictionary<string, string>>(jsonData);
		EncodeDic(data);
	}

	public override void EncodeDic(Dictionary<string, string> data)
	{
		// id and tId both pass through their setters, so the two config records are reloaded
		// before the remaining fields are parsed.
		id = int.Parse(data["id"]);
		tId = int.Parse(data["tId"]);
		trainNo = int.Parse(data["trainNo"]);
		createTime = int.Parse(data["createTime"]);
		startDay = int.Parse(data["startDay"]);
		ticketCount = int.Parse(data["ticketCount"]);
		sellOutTime = int.Parse(data["sellOutTime"]);
	}
}
