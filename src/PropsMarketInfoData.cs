/*
 * Keeps a heat level, a pending heat change and a short history of heat values for the market.
 */
using System.Collections.Generic;
using UnityEngine;

public class PropsMarketInfoData : BaseVO
{
	public List<float> trendList;

	public float heat;

	public float addHeat;

	public int refreshTime;

	/// <summary>
	/// Adds the pending change, clamps heat to 0–100 and resets the change. For example, heat 95
	/// plus 10 becomes 100. The history keeps the last four values by dropping the oldest before a
	/// fifth is appended.
	/// </summary>
	public void ApplyHeat()
	{
		heat += addHeat;
		heat = Mathf.Clamp(heat, 0f, 100f);
		if (trendList.Count >= 4)
		{
			trendList.RemoveAt(0);
		}
		trendList.Add(heat);
		addHeat = 0f;
	}
}
