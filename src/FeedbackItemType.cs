/// <summary>
/// Good or bad feedback row.
/// </summary>
public enum FeedbackItemType
{
    good,
    bad,
}
