/*
 * Renders one clerk row for team setup, with the job label and three ability lines (eloq, speed,
 * carry). RenderAddition compares each ability with the highest value already in the team. A line
 * is green with "↑" when the clerk beats that value or the team is empty, and grey otherwise.
 * Ability display names come from config entries 1, 4 and 5.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class StationTeamUPListItemUI : ClerkBaseListItemUI
{
	private Text txt_eloq;
	private Text txt_speed;
	private Text txt_carry;

    private Text txt_label;
    
	public StationTeamUPListItemUI(GameObject _assets) : base(_assets)
    {
	}
    
	protected override void InitUI() {
		base.InitUI ();

		txt_eloq = GetComponentByChild<Text> ("txt_eloq");
		txt_speed = GetComponentByChild<Text> ("txt_speed");
		txt_carry = GetComponentByChild<Text> ("txt_carry");

        txt_label = GetComponentByChild<Text> ("txt_label");
    }

	 public override void SetData(BaseVO data)
     {
        base.SetData(data);

        // clerkDA is read only after base.SetData has run.
        txt_label.text = clerkDA.JobName;
     }

	public void RenderAddition(ClerkData _leaderCDA, List<ClerkData> _memCDAList)
	{
		ClerkData cDA;
		string avility = ConfigManager.GetInstance ().GetClerkAbilityInfoVO (1).name;
		if (TryGetTeamTopValue (ClerkAbilityType.eloq, out cDA, _leaderCDA, _memCDAList))
		{
			// The comparison is strict, so a tie shows grey. For example, eloq 8 against a team
			// top of 8 gives a grey "8", and 9 gives a green "9↑".
			if (clerkDA.GetAbility (ClerkAbilityType.eloq) > cDA.GetAbility (ClerkAbilityType.eloq))
			{
				txt_eloq.text = "<color=#00ff00>" + avility + " " + clerkDA.GetAbility (ClerkAbilityType.eloq) + "↑</color>";
				}
			else
			{
				txt_eloq.text = "<color=#aaaaaa>" + avility + " " + clerkDA.GetAbility (ClerkAbilityType.eloq) + "</color>";
				}
			}
		else
		{
			// With no leader and no members there is nothing to compare against, so the ability
			// counts as an improvement.
			txt_eloq.text = "<color=#00ff00>" + avility + " " + clerkDA.GetAbility (ClerkAbilityType.eloq) + "↑</color>";
			}

		avility = ConfigManager.GetInstance ().GetClerkAbilityInfoVO (4).name;
		if (TryGetTeamTopValue (ClerkAbilityType.speed, out cDA, _leaderCDA, _memCDAList))
		{
			if (clerkDA.GetAbility (ClerkAbilityType.speed) > cDA.GetAbility (ClerkAbilityType.speed))
			{
				txt_speed.text = "<color=#00ff00>" + avility + " " + clerkDA.GetAbility (ClerkAbilityType.speed) + "↑</color>";
			}
			else
			{
				txt_speed.text = "<color=#aaaaaa>" + avility + " " + clerkDA.GetAbility (ClerkAbilityType.speed) + "</color>";
				}
			}
		else
		{
			txt_speed.text = "<color=#00ff00>" + avility + " " + clerkDA.GetAbility (ClerkAbilityType.speed) + "↑</color>";
			}

		avility = ConfigManager.GetInstance ().GetClerkAbilityInfoVO (5).name;
		if (TryGetTeamTopValue(ClerkAbilityType.carry, out cDA, _leaderCDA, _memCDAList))
		{
			if (clerkDA.GetAbility (ClerkAbilityType.carry) > cDA.GetAbility (ClerkAbilityType.carry))
			{
				txt_carry.text = "<color=#00ff00>" + avility + " " + clerkDA.GetAbility (ClerkAbilityType.carry) + "↑</color>";
			}
			else
			{
				txt_carry.text = "<color=#aaaaaa>" + avility + " " + clerkDA.GetAbility (ClerkAbilityType.carry) + "</color>";
				}
			}
		else
		{
			txt_carry.text = "<color=#00ff00>" + avility + " " + clerkDA.GetAbility (ClerkAbilityType.carry) + "↑</color>";
		}
	}
		

	/// <summary>
	/// The leader sets the first value, and a member replaces it only with a strictly greater
	/// value, so ties keep the leader or the earlier member. The member list must not be null. The
	/// result is false when there is no leader and no member beats int.MinValue.
	/// </summary>
	private bool TryGetTeamTopValue(ClerkAbilityType type, out ClerkData cDA, ClerkData _leaderCDA, List<ClerkData> _memCDAList)
	{
		cDA = null;
		int max = int.MinValue;
		if (_leaderCDA != null)
        {
			cDA = _leaderCDA;
			max = _leaderCDA.GetAbility (type);
			}
        foreach (ClerkData _cDA in _memCDAList)
        {
            if (_cDA.GetAbility (type) > max){
				max = _cDA.GetAbility (type);
				cDA = _cDA;
				}
			}

		return cDA != null;
	}
}
