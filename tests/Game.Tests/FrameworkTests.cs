/*
 * Checks that UIManager returns the same LoginUI object before and after ShowUI, and that
 * EventManager calls a listener added twice only once, and not at all after RemoveListener.
 */
using Xunit;

public class FrameworkTests
{
    [Fact]
    public void ScreensAreMadeOnceAndEventsReachEachListenerOnce()
    {
        GameHost.EnterLogin();
        UIManager ui = BaseSingle<UIManager>.GetInstance();
        BaseUI first = ui.GetUIByName("LoginUI");
        ui.ShowUI("LoginUI");
        Assert.Same(first, ui.GetUIByName("LoginUI"));

        int calls = 0;
        EventDelegate listener = e => calls += e.GetParameter<int>("n");
        EventManager events = BaseSingle<EventManager>.GetInstance();
        events.AddListener("TEST_EVENT", listener);
        events.AddListener("TEST_EVENT", listener);
        EventData data = new EventData("TEST_EVENT");
        data.SetParameter("n", 2);
        data.Send();
        events.RemoveListener("TEST_EVENT", listener);
        data.Send();
        // One call with n = 2 gives 2; a duplicate call or one after removal would give 4 or more.
        Assert.Equal(2, calls);
    }
}
