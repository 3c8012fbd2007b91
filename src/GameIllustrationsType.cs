/// <summary>
/// Illustration book sections; saved as int keys in GlobalData.
/// </summary>
public enum GameIllustrationsType
{
    props = 1,
    storeCase = 2,
    clerk = 3,
    visitor = 4,
    theme = 5,
}
