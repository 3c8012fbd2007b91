/// <summary>
/// Marker effect value without parameters or parsing.
/// </summary>
public class NewsEffectValueData_3114 : EffectValueData
{
    public NewsEffectValueData_3114()
    {
    }
}
