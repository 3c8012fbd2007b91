/// <summary>
/// 动态条件参数
/// </summary>
public abstract class DynamicConditionData : BaseConditionData
{
    /// <summary>
    /// Created lazily by onReachCondition. Until something reads that property it stays null and
    /// ReachCondition does nothing.
    /// </summary>
    private EventDispatcher<EventData> onReachConditionDispatcher;
    public abstract void RegisterCondition();
    public abstract void UnRegisterCondition();

    public EventDispatcher<EventData> onReachCondition
    {
        get
        {
            if (onReachConditionDispatcher == null)
            {
                onReachConditionDispatcher = new EventDispatcher<EventData>();
            }
            return onReachConditionDispatcher;
        }
    }
    /// <summary>
    /// Dispatches only when the dispatcher exists and MatchCondition currently holds. Subclasses
    /// can therefore call it from any event, and it stays silent while the condition is unmet.
    /// </summary>
    protected void ReachCondition()
    {
        if (onReachConditionDispatcher != null)
        {
            if (MatchCondition())
            {
                onReachConditionDispatcher.Dispatcher();
            }
        }
    }

    /// <summary>
    /// Defaults to met, so a subclass that does not override it fires on every ReachCondition call.
    /// </summary>
    public override bool MatchCondition()
    {
        return true;
    }
}
