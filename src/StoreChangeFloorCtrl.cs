/*
 * Turns a short vertical pointer drag into a floor change on the store UI. After AddListener, the
 * runner calls RunnerHandle each tick, and RunnerHandle calls whichever step `fun` holds. Fun1
 * waits for a press, and Fun2 then watches for up to 0.1 seconds of unscaled time. Once the
 * pointer has moved more than 100 pixels, Fun2 moves to the previous floor on an upward drag or
 * the next floor on a downward one.
 */
using UnityEngine;

public class StoreChangeFloorCtrl
{
    StoreUI storeUI;
    public StoreChangeFloorCtrl(StoreUI storeUI)
    {
        this.storeUI = storeUI;
        runner = new GameRunner(RunnerHandle,0, 0);
    }

    public void AddListener()
    {
        runner.Start();
        // Resetting to Fun1 drops any drag that was half-tracked when the runner was last stopped.
        fun = Fun1;
    }
    public void RemoveListener()
    {
        runner.Stop();
    }

    Vector2 downPoint;
    float time;
    GameRunner runner;
    System.Action fun;
    private void RunnerHandle(float t)
    {
        if(fun != null)
        {
            fun();
        }
    }
    

    private void Fun1()
    {
        //判断是否开启新手引导
        if (GameManager.GetInstance().HasGuide()) return;

        if (Input.GetMouseButtonDown(0))
        {
            // A press counts only when no popup is open or the store UI itself is the one entry.
            if (storeUI.popUIList.Count <= 0 || (storeUI.popUIList.Count == 1 && storeUI.popUIList.Contains(storeUI)))
            {
                downPoint = Input.mousePosition;
                time = 0.1f;
                fun = Fun2;
            }
        }

    }

    private void Fun2()
    {
        time -= Time.unscaledDeltaTime;
        if (Input.GetMouseButtonUp(0) || time <= 0)
        {
            fun = Fun1;
        }
        else
        {
            if (Vector2.Distance(downPoint, Input.mousePosition) > 100f)
            {
                if (downPoint.y < Input.mousePosition.y)
                {
                    storeUI.OnBtnPrevFloorClickHandle();
                }
                else
                {
                    storeUI.OnBtnNextFloorClickHandle();
                }
                fun = Fun1;
            }
        }
    }
}
