/*
 * Hosts the daily income, cost and profit sections and runs them as one sequence. InitUI builds
 * one section object per named child, and ShowUI and HideUI pass through to all three. RenderPanel
 * fills all three at once, then starts a coroutine that waits, plays the profit chart animation
 * and then signals onComplete.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DailyIncomeUI : BaseUI, IDailyUIPanelUI
{
    public static DailyIncomeUI GetNewEntity()
    {
        return UITools.GetUIEntity<DailyIncomeUI>("DailyIncomeUI");
    }

    //================================================

    public DailyIncomeUI(GameObject _assets) : base(_assets)
    {
    }

    private EventDispatcher<EventData> onCompleteDispatcher;
    /// <summary>
    /// The dispatcher is created on first access, so listeners subscribe through this property.
    /// </summary>
    public EventDispatcher<EventData> onComplete
    {
        get
        {
            if(onCompleteDispatcher == null)
            {
                onCompleteDispatcher = new EventDispatcher<EventData>();
            }
            return onCompleteDispatcher;
        }
    }

    DailyIncomeUI_income incomeUI;
    DailyIncomeUI_cost costUI;
    DailyIncomeUI_profit profitUI;
    protected override void InitUI()
    {
        base.InitUI();

        incomeUI = new DailyIncomeUI_income(this.transfrom.Find("income").gameObject);
        costUI = new DailyIncomeUI_cost(this.transfrom.Find("cost").gameObject);
        profitUI = new DailyIncomeUI_profit(this.transfrom.Find("profit").gameObject);
    }

    public override void ShowUI()
    {
        base.ShowUI();
        incomeUI.ShowUI();
        costUI.ShowUI();
        profitUI.ShowUI();
    }

    public override void HideUI()
    {
        base.HideUI();
        incomeUI.HideUI();
        costUI.HideUI();
        profitUI.HideUI();
    }

    public void RenderPanel()
    {
        incomeUI.RenderPanel();
        costUI.RenderPanel();
        profitUI.RenderPanel();

        // The wait and the animation run as a coroutine on the main runner, so RenderPanel returns
        // at once.
        GameRunner.CurrMainRunner.StartCoroutine(WaitToRenderPanel());
    }

    IEnumerator WaitToRenderPanel()
    {
        // This is a realtime wait, so the two-second pause still passes while the game's time
        // scale is zero.
        yield return new WaitForSecondsRealtime(2f);
        // Yielding the nested enumerator resumes here only after the profit animation ends;
        // listeners then get null as the event data.
        yield return profitUI.RunnerChange();

        onCompleteDispatcher.Dispatcher(null);
    }
}
