/// <summary>
/// Controller whose constructor runs an empty AddListener, so creating it subscribes to no events.
/// </summary>
public class GameEventController : BaseController<GameEventController>
{
    public GameEventController()
    {
        AddListener();
    }


    //----------------------------------------Add Listener-----------------------------------------
    protected override void AddListener()
    {

    }
}
