/*
 * Parses an integer and assigns it to StoreTalent.floorToStorageRatio, replacing the old ratio
 * instead of adding to it.
 */
using UnityEngine;

public class TalentEffectValueData_645 : TalentEffectValueData
{
    public int value;
    public override void EncodeString(string str)
    {
        value = int.Parse(str);
    }

    public override void ExecuteEffect()
    {
        GameManager.GetInstance().StoreTalent.floorToStorageRatio = value;
        // Capacity is refreshed only after the ratio is set, so the refresh reads the new value.
        MyStoreManager.GetInstance().RefreshStoreCapacity();
    }
}
