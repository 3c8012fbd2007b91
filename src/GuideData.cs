/*
 * Tracks progress toward one guide. Setting id loads its GuideVO, and dataDic keeps a recorded int
 * per item type. Each item is judged against the GuideVO condition for that type, with special
 * rules for some types. The guide is complete when every item listed in the GuideVO content
 * passes. Only id and dataDic are saved.
 */
using System.Collections.Generic;

public class GuideData : BaseVO
{
	public GuideVO gVO;

	public Dictionary<string, int> dataDic;

	public new int id
	{
		get
		{
			return base.id;
		}
		set
		{
			gVO = BaseSingle<ConfigManager>.GetInstance().GetGuideVO(value);
			base.id = value;
		}
	}

	/// <summary>
	/// Item types are stored under their decimal text, so type 6 is the key "6"; an unrecorded type
	/// reads as 0.
	/// </summary>
	public void SetData(int type, int value)
	{
		dataDic[type.ToString()] = value;
	}

	public int GetData(int type)
	{
		int value = 0;
		dataDic.TryGetValue(type.ToString(), out value);
		return value;
	}

	/// <summary>
	/// The condition is read for every type, even those whose rule ignores it. Type 8 compares
	/// yesterday's FixedTurnover with the condition, types 6 and 7 need a recorded 1, and type 15
	/// needs 2. Any other type needs its recorded value to reach the condition, for example 5
	/// against 4 passes.
	/// </summary>
	public bool IsGuideItemComplete(int type)
	{
		int data = GetData(type);
		int num = gVO.condition[type];
		if (type == 8)
		{
			return BaseSingle<GameManager>.GetInstance().GetYesterdayIncomeData().FixedTurnover >= num;
		}
		if (type == 6 || type == 7)
		{
			return data >= 1;
		}
		if (type == 15)
		{
			return data >= 2;
		}
		return data >= num;
	}

	public bool IsGuideComplete()
	{
		// The keys come from gVO.content, while each check reads gVO.condition, so every content
		// key needs a matching condition entry.
		foreach (int key in gVO.content.Keys)
		{
			if (!IsGuideItemComplete(key))
			{
				return false;
			}
		}
		return true;
	}

	public override void CleanUp()
	{
		base.CleanUp();
		gVO = null;
		dataDic.Clear();
		dataDic = null;
	}

	public override string DecodeJson()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("id", id.ToString());
		dictionary.Add("dataDic", LitJson.JsonMapper.ToJson(dataDic));
		return LitJson.JsonMapper.ToJson(dictionary);
	}

	public override void EncodeJson(string jsonData)
	{
		Dictionary<string, string> data = LitJson.JsonMapper.ToObject<Dictionary<string, string>>(jsonData);
		EncodeDic(data);
	}

	public override void EncodeDic(Dictionary<string, string> data)
	{
		// Setting id first loads gVO through the property, and the saved map then replaces
		// dataDic.
		id = int.Parse(data["id"]);
		dataDic = LitJson.JsonMapper.ToObject<Dictionary<string, int>>(data["dataDic"]);
	}
}
