/*
 * Row of star images cloned on demand from a hidden template child named stars and pooled in
 * starList. Callers set how many stars show, how many look earned, and which sprite they use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StarsConUI : BaseUI
{

	private Image star;
	private List<Image> starList;

	public StarsConUI(GameObject _assets) : base(_assets)
	{

	}

	private Sprite sprite;
	protected override void InitUI()
	{
		base.InitUI();

		star = GetComponentByChild<Image>("stars");
		sprite = star.sprite;
		// The template stays hidden and serves only as the source for clones.
		star.gameObject.SetActive(false);

		starList = new List<Image>();
	}

	/// <summary>
	/// 设置星星的 总数量。
	/// </summary>
	/// <param name="count"></param>
	public void SetStarsCount(int count)
	{
		Image i;
		var index = 0;
		for (int j = 0; j < count; j++)
		{
			// Pooled stars are reused before any are cloned. With 5 pooled and count 3, stars 0 to
			// 2 are shown and stars 3 and 4 are hidden below.
			if (index >= starList.Count)
			{
				i = GameObject.Instantiate(star.gameObject).GetComponent<Image>();
				i.sprite = this.sprite;
				i.SetNativeSize();
				i.transform.SetParent(this.transfrom);
				i.transform.localScale = Vector3.one;
				starList.Add(i);
			}
			else
			{
				i = starList[index];
			}

			i.gameObject.SetActive(true);
			index++;
		}

		if (starList.Count > index)
		{
			for (int j = index; j < starList.Count; j++)
			{
				starList[j].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// 设置当前获得星星的数量。
	/// </summary>
	/// <param name="lv"></param>
	public void SetStarsLevel(int lv)
	{
		for (int i = 0; i < starList.Count; i++)
		{
			// Loops over the whole pool, hidden stars included: the first lv stars get no material
			// and the rest get the gray material from Resources.
			if (i < lv)
			{
				starList[i].material = null;
			}
			else
			{
				starList[i].material = Resources.Load<Material>("Shader/DefaultGray");
			}
		}
	}

	/// <summary>
	/// 设置星星的 图片。主要用于 每天的 星星，和副本不同
	/// </summary>
	/// <param name="sp"></param>
	public void SetStarImage(Sprite sp)
	{
		// Stored so that stars cloned later by SetStarsCount use the same sprite.
		this.sprite = sp;
		for (int i = 0; i < starList.Count; i++)
		{
			starList[i].sprite = this.sprite;
			starList[i].SetNativeSize();
		}
	}

}
