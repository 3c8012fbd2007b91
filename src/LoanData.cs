/*
 * Holds one loan: its config id, with the matching LoanVO loaded when the id is set, three int
 * amounts or times, and a list of completed event names. All fields are saved as strings in one
 * JSON object and parsed back by EncodeDic.
 */
using System.Collections.Generic;

public class LoanData : BaseVO
{
	public LoanVO lVO;

	public List<string> completeEvent;

	public int loan;

	public int reLoan;

	public int reLoanTime;

	public new int id
	{
		get
		{
			return base.id;
		}
		// The LoanVO is fetched before the id is stored, so assigning id in EncodeDic restores
		// lVO.
		set
		{
			lVO = BaseSingle<ConfigManager>.GetInstance().GetLoanVO(value);
			base.id = value;
		}
	}

	public LoanData()
	{
		completeEvent = new List<string>();
	}

	/// <summary>
	/// CleanUp clears completeEvent and sets it to null, so the object cannot be used afterwards.
	/// </summary>
	public override void CleanUp()
	{
		completeEvent.Clear();
		completeEvent = null;
		lVO = null;
	}

	public override string DecodeJson()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("loan", loan.ToString());
		dictionary.Add("reLoan", reLoan.ToString());
		dictionary.Add("reLoanTime", reLoanTime.ToString());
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
		// Each key must be present and hold integer text, or int.Parse fails.
		loan = int.Parse(data["loan"]);
		reLoan = int.Parse(data["reLoan"]);
		reLoanTime = int.Parse(data["reLoanTime"]);
		id = int.Parse(data["id"]);
		completeEvent = LitJson.JsonMapper.ToObject<List<string>>(data["completeEvent"]);
	}
}
