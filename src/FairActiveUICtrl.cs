/*
 * Slides the fair screen's option bar and button container between fixed y positions. Callers add
 * or drop integer flags: the bar shows while any flag is set, and the container lowers while any
 * flag is set. Each change stores a speed and target in moveDic and starts the runner. The runner
 * calls RunnerFun every tick until every target is reached, then stops itself on the tick after
 * fun is cleared.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class FairActiveUICtrl
{
    private RectTransform optionBar;
    private RectTransform btnCon;
    private Dictionary<int,List<int>> hideFlagDic;
    /// <summary>
    /// x is a signed speed in units per second; y is the target anchored y.
    /// </summary>
    private Dictionary<RectTransform,Vector2> moveDic;
    private GameRunner runner;
    private Action fun;

    public FairActiveUICtrl(FairUI fairUI)
    {
        optionBar = fairUI.optionBar;
        btnCon = fairUI.btnCon;
        hideFlagDic = new Dictionary<int, List<int>>();
        hideFlagDic.Add(1,new List<int>());
        hideFlagDic.Add(2,new List<int>());
        hideFlagDic.Add(3,new List<int>());
        moveDic = new Dictionary<RectTransform, Vector2>();
        runner = new GameRunner(RunnerHandle, 0f, 0f);
    }

    public void InitState()
    {
        runner.Stop();
        fun = null;
        moveDic.Clear();
        var temp =  optionBar.anchoredPosition;
        // The bar rests hidden at -105 and the container shown at 0, matching the targets used
        // below.
        temp.y = -105f;
        optionBar.anchoredPosition = temp;

        temp = btnCon.anchoredPosition;
        temp.y = 0f;
        btnCon.anchoredPosition = temp;
    }
    private void RunnerHandle(float t)
    {
        if (fun!=null)
        {
            fun();
        }
        else
        {
            // RunnerFun clears fun after the last move finishes, so the runner halts on the next
            // tick.
            runner.Stop();
        }
    }

    public void SetOptionBarShowActive(bool boo,int flag)
    {
        // Adding a flag twice does nothing, and removing an absent flag leaves the list unchanged.
        var list = hideFlagDic[1];
        if (boo)
        {
            if (!list.Contains(flag))
            {
                list.Add(flag);
            }
        }
        else
        {
            list.Remove(flag);
        }

        Vector2 move;
        moveDic.TryGetValue(optionBar, out move);
        // With a flag set and the bar away from 0, it is activated first and rises at 400 per
        // second; from -105 it arrives in about 0.26 s.
        if (list.Count > 0 && optionBar.anchoredPosition.y != 0 )
        {
            move.x = 400f;
            move.y = 0f;
            moveDic[optionBar] = move;
            optionBar.gameObject.SetActive(true);
        }
        else if (list.Count <= 0 && optionBar.anchoredPosition.y != -105f)
        {
            move.x = -400f;
            move.y = -105f;
            moveDic[optionBar] = move;
        }
        else
        {
            // Already at the target, so any pending move for the bar is dropped.
            moveDic.Remove(optionBar);
        }

        if (moveDic.Count > 0)
        {
            fun = RunnerFun;
            runner.Start();
        }
        
    }

    public void SetBtnConShowActive(bool boo,int flag)
    {
        var list = hideFlagDic[3];
        if (boo)
        {
            if (!list.Contains(flag))
            {
                list.Add(flag);
            }
        }
        else
        {
            list.Remove(flag);
        }

        Vector2 move;
        moveDic.TryGetValue(btnCon, out move);
        // Reverse of the bar: flags lower the container to -65, and no flags raise it back to 0.
        if (list.Count > 0 && btnCon.anchoredPosition.y != -65f)
        {
            move.x = -400f;
            move.y = -65f;
            moveDic[btnCon] = move;
        }
        else if (list.Count <= 0 && btnCon.anchoredPosition.y != 0)
        {
            move.x = 400f;
            move.y = 0f;
            moveDic[btnCon] = move;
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

    private void RunnerFun()
    {
        // The keys are copied because finished entries are removed inside the loop.
        foreach (var rect in new List<RectTransform>(moveDic.Keys))
        {
            Vector2 d = moveDic[rect];
            Vector2 p = rect.anchoredPosition;
            // Only y moves; overshooting the target clamps to it and ends that entry.
            p.y += d.x * Time.unscaledDeltaTime;
            if (d.x > 0)
            {
                if (p.y > d.y)
                {
                    p.y = d.y;
                    moveDic.Remove(rect);
                }
            }
            else
            {
                if (p.y < d.y)
                {
                    p.y = d.y;
                    moveDic.Remove(rect);
                    if (rect == optionBar)
                    {
                        // The bar is deactivated only after it finishes sliding down.
                        optionBar.gameObject.SetActive(false);
                    }
                }
            }
            
            rect.anchoredPosition = p;
        }

        if (moveDic.Count <= 0)
        {
            fun = null;
        }
    }
}
