/*
 * Records the props ids registered on a shelf, and the shelf counts as created once the list has
 * any entry. Only the list is saved, as a JSON string nested inside a JSON object.
 */
using LitJson;
using System.Collections.Generic;

public class PropsShelfRegisterData : BaseVO
{
	public List<int> propsList;

	public bool IsCreated
	{
		get
		{
			return propsList.Count > 0;
		}
	}

	public PropsShelfRegisterData()
	{
		propsList = new List<int>();
	}

	public override void CleanUp()
	{
		base.CleanUp();
		if (propsList != null)
		{
			propsList.Clear();
			propsList = null;
		}
	}

	public override string DecodeJson()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("propsList", JsonMapper.ToJson(propsList));
		return JsonMapper.ToJson(dictionary);
	}

	public override void EncodeJson(string jsonData)
	{
		// The text is parsed into a JsonData tree and handed to the JsonData overload.
		EncodeJson(JsonMapper.ToObject(jsonData));
	}

	public override void EncodeJson(JsonData jsonData)
	{
		// DecodeJson stores the list as a JSON string, so this entry is a string node, and
		// ToString gives that inner array text for EncodeJsonIntList.
		propsList = GameDataUtility.EncodeJsonIntList(jsonData["propsList"].ToString());
	}
}
