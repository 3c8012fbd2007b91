/// <summary>
/// Effect value without parameters; the constructor is empty.
/// </summary>
public class FloorThemeEffectValueData_204 : EffectValueData
{
	public FloorThemeEffectValueData_204()
    {
    }
}
