/*
 * Conversation row whose "content" field is parsed in one of two shapes, chosen by type. Type 1
 * fills contentList with alternative groups of lines, using "@" between groups and "|" between
 * lines. Any other type fills the flat optionList instead, and the unused list stays null.
 * nextList holds follow-up row ids, and GetRandomConvContent picks one group from contentList.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 交流会谈内容数据
/// </summary>
public class ConvContentVO : BaseConfigVO
{
	/// <summary>
	/// 内容类型
	/// </summary>
	public int type;

	/// <summary>
	/// Set only for type 1 rows; each inner list is one group of lines.
	/// </summary>
	public List<List<string>> contentList;

	/// <summary>
	/// Set only for rows whose type is not 1.
	/// </summary>
	public List<string> optionList;

	/// <summary>
	/// 下一组交流内容id
	/// </summary>
	public List<int> nextList;

	public override void EncodeJson(JsonData jsonData)
	{
		this.id = int.Parse(jsonData["id"].ToString());
		this.type = int.Parse(jsonData["type"].ToString());
		// Example: type 1 with "a|b@c" gives [[a,b],[c]], and type 2 with "x|y" gives [x,y].
		if (this.type == 1)
		{
			this.contentList = new List<List<string>>();
			string[] array = jsonData["content"].ToString().Split(new char[]
			{
				'@'
			});
			for (int i = 0; i < array.Length; i++)
			{
				string text = array[i];
				List<string> list = new List<string>();
				string[] array2 = text.Split(new char[]
				{
					'|'
				});
				for (int j = 0; j < array2.Length; j++)
				{
					string item = array2[j];
					list.Add(item);
				}
				this.contentList.Add(list);
			}
		}
		else
		{
			this.optionList = new List<string>();
			string[] array3 = jsonData["content"].ToString().Split(new char[]
			{
				'|'
			});
			for (int k = 0; k < array3.Length; k++)
			{
				string item2 = array3[k];
				this.optionList.Add(item2);
			}
		}
		this.nextList = new List<int>();
		// nextID has no "-1" check; every "|" segment must parse as an int.
		string[] array4 = jsonData["nextID"].ToString().Split(new char[]
		{
			'|'
		});
		for (int i = 0; i < array4.Length; i++)
		{
			string text2 = array4[i];
			this.nextList.Add(int.Parse(text2));
		}
	}

	/// <summary>
	/// Rebuilds only the text list that matches the type stored by EncodeJson; type and nextList
	/// are kept, so EncodeJson must have run first.
	/// </summary>
	public override void ResfrshConfigText(JsonData jsonData)
	{
		if (this.type == 1)
		{
			this.contentList = new List<List<string>>();
			string[] array = jsonData["content"].ToString().Split(new char[]
			{
				'@'
			});
			for (int i = 0; i < array.Length; i++)
			{
				string text = array[i];
				List<string> list = new List<string>();
				string[] array2 = text.Split(new char[]
				{
					'|'
				});
				for (int j = 0; j < array2.Length; j++)
				{
					string item = array2[j];
					list.Add(item);
				}
				this.contentList.Add(list);
			}
		}
		else
		{
			this.optionList = new List<string>();
			string[] array3 = jsonData["content"].ToString().Split(new char[]
			{
				'|'
			});
			for (int k = 0; k < array3.Length; k++)
			{
				string item2 = array3[k];
				this.optionList.Add(item2);
			}
		}
	}

	public List<string> GetRandomConvContent()
	{
		// Picks one group uniformly at random; valid only for type 1 rows, because other rows
		// leave contentList null.
		return this.contentList[UnityEngine.Random.Range(0, this.contentList.Count)];
	}
}
