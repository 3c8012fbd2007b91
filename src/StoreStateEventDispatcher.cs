/*
 * Static event channels, one for each store counter or statistic. Any code can subscribe or send
 * through them without holding a reference. Being static, a listener stays registered for the life
 * of the program unless it is removed.
 */
using UnityEngine;

public class StoreStateEventDispatcher
{
    public static EventDispatcher<EventData> onMissionCountChange = new EventDispatcher<EventData>();

    public static EventDispatcher<EventData> onFairWinCountChange = new EventDispatcher<EventData>();
    public static EventDispatcher<EventData> onFairJoinCountChange = new EventDispatcher<EventData>();

    public static EventDispatcher<EventData> onGameCurrencyChange = new EventDispatcher<EventData>();
    public static EventDispatcher<EventData> onTotalTurnoverChange = new EventDispatcher<EventData>();

    public static EventDispatcher<EventData> onInterviewCountChange = new EventDispatcher<EventData>();

    public static EventDispatcher<EventData> onSetCaseModCountChange = new EventDispatcher<EventData>();
    public static EventDispatcher<EventData> onTrainClerkCountChange = new EventDispatcher<EventData>();
    public static EventDispatcher<EventData> onClerkDesignCountChange = new EventDispatcher<EventData>();

    public static EventDispatcher<EventData> onTotalSaleCountChange = new EventDispatcher<EventData>();
}
