/*
 * Controller whose AddListener registers nothing, so creating it subscribes to no events.
 */
using UnityEngine;

public class ActivityController : BaseController<ActivityController>
{
    public ActivityController()
    {
        AddListener();
    }

    //----------------------------------------Add Listener-----------------------------------------
    protected override void AddListener()
    {
    }

}
