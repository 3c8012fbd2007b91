/// <summary>
/// Effect value with no parameters; its constructor sets nothing.
/// </summary>
public class FinanceEffectValueData_512 : EffectValueData
{
    public FinanceEffectValueData_512()
    {
    }
}
