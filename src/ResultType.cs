/// <summary>
/// Results of dialogs, mini games and actions. success and 败一般 are other names of Success
/// and Fail: callers send one name and test the other.
/// </summary>
public enum ResultType
{
    Success = 1,
    Fail = 2,
    Confirm = 3,
    Cancel = 4,
    Close = 5,
    success = Success,
    败一般 = Fail,
}
