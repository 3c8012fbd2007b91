/*
 * Slides three store UI parts between two y positions: the store option bar, the main UI's "panel"
 * child, and btnCon. Each part has a list of integer flags in hideFlagDic under keys 1, 2 and 3;
 * while any flag is held the part moves to one y, and when the list empties it moves back to its
 * resting y. Pending moves sit in moveDic as a signed speed in x and a target y in y. A GameRunner
 * calls RunnerFun each tick until every target is reached, then stops on the following tick.
 * InitState snaps all three to their resting positions and cancels movement.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class StoreActiveUICtrl
{
    RectTransform optionBar;
    RectTransform mainUIPanel;
    RectTransform btnCon;
    Dictionary<int, List<int>> hideFlagDic;
    Dictionary<RectTransform, Vector2> moveDic;

    GameRunner runner;
    System.Action fun;

    public StoreActiveUICtrl(StoreUI storeUI)
    {
        optionBar = storeUI.optionBar;
        btnCon = storeUI.btnCon;
        // MainUI must already be available from UIManager when this controller is constructed.
        mainUIPanel = BaseSingle<UIManager>.GetInstance().GetUIByName(MainUI.UIName).transfrom.Find("panel") as RectTransform;

        hideFlagDic = new Dictionary<int, List<int>>();
        hideFlagDic.Add(1, new List<int>());
        hideFlagDic.Add(2, new List<int>());
        hideFlagDic.Add(3, new List<int>());

        moveDic = new Dictionary<RectTransform, Vector2>();

        runner = new GameRunner(RunnerHandle, 0f, 0f);
    }

    public void InitState()
    {
        // Stopping the runner and clearing moveDic first keeps a pending tick from moving the
        // parts after they are snapped.
        runner.Stop();
        fun = null;
        moveDic.Clear();

        // Resting positions are y -105 for the option bar and y 0 for the other two; the flag
        // lists are not cleared here.
        Vector2 vec2 = optionBar.anchoredPosition;
        vec2.y = -105;
        optionBar.anchoredPosition = vec2;


        vec2 = mainUIPanel.anchoredPosition;
        vec2.y = 0;
        mainUIPanel.anchoredPosition = vec2;

        vec2 = btnCon.anchoredPosition;
        vec2.y = 0;
        btnCon.anchoredPosition = vec2;

    }

    void RunnerHandle(float t)
    {
        // Once RunnerFun finishes every move it sets fun to null, so the next tick lands here and
        // stops the runner.
        if (fun != null)
        {
            fun();
        }
        else 
        {
            runner.Stop();
        }
    }

    public void SetOptionBarShowActive(bool boo, int flag)
    {
        List<int> ls = hideFlagDic[1];
        if (boo)
        {
            // A duplicate flag is ignored and removing an absent flag changes nothing, so each
            // flag counts once.
            if (!ls.Contains(flag))
            {
                ls.Add(flag);
            }
        }
        else
        {
            ls.Remove(flag);
        }

        Vector2 vec2;
        // vec2 stays zero when no move is pending; both fields are overwritten below in every
        // branch that stores it.
        moveDic.TryGetValue(optionBar, out vec2);
        // Example: one flag held with the bar at y -105 queues speed 400 toward y 0, about 0.26 s
        // of unscaled time. The bar is activated first so it is visible while it rises.
        if (ls.Count > 0 && optionBar.anchoredPosition.y != 0)
        {
            vec2.x = 400;
            vec2.y = 0;
            moveDic[optionBar] = vec2;
            optionBar.gameObject.SetActive(true);
        }
        else if (ls.Count <= 0 && optionBar.anchoredPosition.y != -105) 
        {
            vec2.x = -400;
            vec2.y = -105;
            moveDic[optionBar] = vec2;
        }
        else
        {
            // The part is already at the right y, so any pending move for it is dropped, including
            // one heading the other way.
            moveDic.Remove(optionBar);
        }

        if (moveDic.Count > 0)
        {
            fun = RunnerFun;
            runner.Start();
        }

    }

    public void SetMainUIPanelShowActive(bool boo, int flag)
    {
        List<int> ls = hideFlagDic[2];
        if (boo)
        {
            if (!ls.Contains(flag))
            {
                ls.Add(flag);
            }
        }
        else
        {
            ls.Remove(flag);
        }

        Vector2 vec2;
        moveDic.TryGetValue(mainUIPanel, out vec2);
        // Moving at 152 per second, the 38-unit trip takes 0.25 s.
        if (ls.Count > 0 && mainUIPanel.anchoredPosition.y != 38)
        {
            vec2.x = 152;
            vec2.y = 38;
            moveDic[mainUIPanel] = vec2;
        }
        else if (ls.Count <= 0 && mainUIPanel.anchoredPosition.y != 0) 
        {
            vec2.x = -152;
            vec2.y = 0;
            moveDic[mainUIPanel] = vec2;
        }
        else
        {
            moveDic.Remove(mainUIPanel);
        }

        if (moveDic.Count > 0)
        {
            fun = RunnerFun;
            runner.Start();
        }
    }


    public void SetBtnConShowActive(bool boo, int flag)
    {
        List<int> ls = hideFlagDic[3];
        if (boo)
        {
            if (!ls.Contains(flag))
            {
                ls.Add(flag);
            }
        }
        else
        {
            ls.Remove(flag);
        }

        Vector2 vec2;
        moveDic.TryGetValue(btnCon, out vec2);
        // A negative speed moves the part down: -400 toward y -90 takes about 0.225 s.
        if (ls.Count > 0 && btnCon.anchoredPosition.y != -90)
        {
            vec2.x = -400;
            vec2.y = -90;
            moveDic[btnCon] = vec2;
        }
        else if (ls.Count <= 0 && btnCon.anchoredPosition.y != 0)
        {
            vec2.x = 400;
            vec2.y = 0;
            moveDic[btnCon] = vec2;
        }
        else
        {
            moveDic.Remove(btnCon);
        }

        if (moveDic.Count > 0)
        {
            fun = RunnerFun;
            runner.Start();
        }
    }

    void RunnerFun()
    {
        Vector2 speed, anchor;
        // Loops over a copy of the keys because finished entries are removed from moveDic inside
        // the loop.
        foreach (var rt in new List<RectTransform>(moveDic.Keys))
        {
            speed = moveDic[rt];
            anchor = rt.anchoredPosition;
            // Uses unscaledDeltaTime, so the slide keeps running when Time.timeScale is 0; at 60
            // fps a speed of 400 moves about 6.7 units per tick.
            anchor.y += speed.x * Time.unscaledDeltaTime;
            if (speed.x > 0)
            {
                // An overshoot is clamped to the target, and the entry is dropped so the part
                // stops there.
                if (anchor.y > speed.y)
                {
                    anchor.y = speed.y;
                    moveDic.Remove(rt);
                }
            } 
            else
            {
                if (anchor.y < speed.y)
                {
                    anchor.y = speed.y;
                    moveDic.Remove(rt);
                    // Only the option bar is deactivated, and only after it finishes moving down
                    // to its resting y.
                    if (rt == optionBar)
                    {
                        optionBar.gameObject.SetActive(false);
                    }
                }
            }

            rt.anchoredPosition = anchor;
        }

        if (moveDic.Count <= 0)
        {
            fun = null;
        }
    }
}
