/// <summary>
/// Two modes have values 1 and 2, so zero, the default value, names neither mode.
/// </summary>
public enum UIScreenMode
{
    Smooth = 1,
    Fringe = 2,
}
