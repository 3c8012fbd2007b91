/*
 * Phone-chat row: sender type, avatar icon, and a list of messages split from a "|"-separated
 * text. ResfrshConfigText replaces the message list with a new one and leaves type and icon
 * unchanged.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 手机聊天界面配置表
/// </summary>
public class GuideTalkSPVO : BaseConfigVO
{
	/// <summary>
	/// 发送人类型
	/// </summary>
	public int type;

	/// <summary>
	/// 头像
	/// </summary>
	public string icon;

	/// <summary>
	/// 文本
	/// </summary>
	public List<string> text;

	public override void EncodeJson(JsonData jsonData)
	{
		this.id = int.Parse(jsonData["id"].ToString());
		this.type = int.Parse(jsonData["type"].ToString());
		this.icon = jsonData["icon"].ToString();
		// Split always returns at least one element, so an empty text still gives one empty
		// message.
		string[] array = jsonData["text"].ToString().Split(new char[]
		{
			'|'
		});
		this.text = new List<string>();
		for (int i = 0; i < array.Length; i++)
		{
			string text = array[i];
			this.text.Add(text);
		}
	}

	public override void ResfrshConfigText(JsonData jsonData)
	{
		string[] array = jsonData["text"].ToString().Split(new char[]
		{
			'|'
		});
		this.text = new List<string>();
		for (int i = 0; i < array.Length; i++)
		{
			string text = array[i];
			this.text.Add(text);
		}
	}
}
