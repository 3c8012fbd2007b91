/*
 * Salary-mood row: a salary bound, a mood weight, a retention-feedback loss and two display texts.
 * EncodeJson parses every field, and ResfrshConfigText replaces only attitudeText and
 * feedbackText.
 */
using LitJson;
using UnityEngine;

/// <summary>
/// 店员工资折损配置数据
/// </summary>
public class ClerkSalaryMoodVO : BaseConfigVO
{
	/// <summary>
	/// 对薪资满意度描述文本
	/// </summary>
	public string attitudeText;

	/// <summary>
	/// 溢出薪资情况下权重
	/// </summary>
	public int mood;

	/// <summary>
	/// 界限值
	/// </summary>
	public int salaryBound;

	/// <summary>
	/// 留用意见折损值
	/// </summary>
	public int feedback;

	/// <summary>
	/// 留用情况描述文本
	/// </summary>
	public string feedbackText;

	public override void EncodeJson(JsonData jsonData)
	{
		this.id = int.Parse(jsonData["id"].ToString());
		this.attitudeText = jsonData["attitudeText"].ToString();
		this.mood = int.Parse(jsonData["mood"].ToString());
		this.salaryBound = int.Parse(jsonData["salaryBound"].ToString());
		this.feedback = int.Parse(jsonData["feedback"].ToString());
		this.feedbackText = jsonData["feedbackText"].ToString();
	}

	/// <summary>
	/// The numeric fields are left untouched and keep their EncodeJson values.
	/// </summary>
	public override void ResfrshConfigText(JsonData jsonData)
	{
		this.attitudeText = jsonData["attitudeText"].ToString();
		this.feedbackText = jsonData["feedbackText"].ToString();
	}
}
