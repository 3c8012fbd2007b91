/// <summary>
/// Parses either a percentage into visitorBasicPopAddRate ("10%" gives 0.1) or a flat integer into
/// visitorBasicPopAddValue. When run, it adds both to the store talent's floor popularity fields
/// and then refreshes every floor's values. On a new object the field that was not parsed stays 0,
/// so only the parsed one changes the totals.
/// </summary>
public class TalentEffectValueData_604 : TalentEffectValueData
{
    public int visitorBasicPopAddValue;
    public float visitorBasicPopAddRate;
    public override void EncodeString(string str)
    {
        int charIndex = str.IndexOf('%');
        if (charIndex != -1)
        {
            str = str.Remove(charIndex, 1);
            visitorBasicPopAddRate = float.Parse(str) * 0.01f;
        }
        else
        {
            visitorBasicPopAddValue = int.Parse(str);
        }
    }
    public override void ExecuteEffect()
    {
        StoreTalentData storeTalentData = BaseSingle<GameManager>.GetInstance().StoreTalent;
        storeTalentData.floorPopAddValue += visitorBasicPopAddValue;
        storeTalentData.floorPopAddRate += visitorBasicPopAddRate;
        BaseSingle<MyStoreManager>.GetInstance().RefreshAllFloorValue();
    }
}
