/// <summary>
/// Marker effect value with no fields; nothing is parsed for it.
/// </summary>
public class ClerkPreferenceEffectValueData_2019 : EffectValueData
{
    public ClerkPreferenceEffectValueData_2019()
    {
    }
}
