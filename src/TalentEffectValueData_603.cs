/*
 * Adds the parsed amount to the store's base capacity, then has MyStoreManager refresh the
 * capacity so the new base takes effect.
 */
using UnityEngine;

public class TalentEffectValueData_603 : TalentEffectValueData
{
    public int storageMaxAddValue;
    public override void EncodeString(string str)
    {
        storageMaxAddValue = int.Parse(str);
    }
    public override void ExecuteEffect()
    {
        BaseSingle<GameManager>.GetInstance().StoreBaseCapacity += storageMaxAddValue;
        BaseSingle<MyStoreManager>.GetInstance().RefreshStoreCapacity();
    }
}
