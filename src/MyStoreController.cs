/*
 * Store controller whose AddListener is empty, so creating it registers no event handlers.
 */
using UnityEngine;

public class MyStoreController : BaseController<MyStoreController>
{
    public MyStoreController()
    {
        AddListener();
    }

    //----------------------------------------Add Listener-----------------------------------------
    protected override void AddListener()
    {
    }

    
}
