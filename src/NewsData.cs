/*
 * Holds one news item: its config id, with the matching NewsVO loaded when the id is set, an end
 * time and an effect time. IsTakeEffect compares the effect time with the current GameTime.
 */
using System.Collections.Generic;

public class NewsData : BaseVO
{
	public NewsVO nVO;

	public int endTime;

	public int effectTime;

	/// <summary>
	/// The check is inclusive: with effectTime 100, the news takes effect once GameTime reaches
	/// 100.
	/// </summary>
	public bool IsTakeEffect => BaseSingle<GameManager>.GetInstance().GameTime >= effectTime;

	public new int id
	{
		get
		{
			return base.id;
		}
		set
		{
			nVO = BaseSingle<ConfigManager>.GetInstance().GetNewsVO(value);
			base.id = value;
		}
	}

	public override void CleanUp()
	{
		base.CleanUp();
		nVO = null;
	}

	public override string DecodeJson()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("id", id.ToString());
		dictionary.Add("endTime", endTime.ToString());
		dictionary.Add("effectTime", effectTime.ToString());
		return LitJson.JsonMapper.ToJson(dictionary);
	}

	public override void EncodeJson(string jsonData)
	{
		Dictionary<string, string> data = LitJson.JsonMapper.ToObject<Dictionary<string, string>>(jsonData);
		EncodeDic(data);
	}

	/// <summary>
	/// Setting id first loads nVO, and the two times are then parsed from their saved text.
	/// </summary>
	public override void EncodeDic(Dictionary<string, string> data)
	{
		id = int.Parse(data["id"]);
		endTime = int.Parse(data["endTime"]);
		effectTime = int.Parse(data["effectTime"]);
	}
}
