/*
 * Pays the store money on a game-time interval while the entertainment case is occupied. The first
 * visitor to enter starts the runner and sets the next payout time. Each tick compares that time
 * with the game clock, pays the production-table amount for the current number of occupants, and
 * reschedules. The runner stops when the last occupant leaves.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 娱乐设施处理
/// </summary>
public class SCEntertainmentCaseFunctionData : SCBaseVisitCaseFunctionData
{
    private static List<int> ProduceList = GameFormulaUtility.Get娱乐设施产出();

    /// <summary>
    /// Measured against GameManager.GameTime.
    /// </summary>
    private static int Interval = 600;

    private GameRunner runner;

    private int gameTimeFlag;

    private GameManager gameMgr;

    public SCEntertainmentCaseFunctionData():base(StoreCaseFunctionType.entertainmentCase)
    {
    }

    public override void SetCaseData(StoreInsideCaseEntityData caseDA)
    {
        base.SetCaseData(caseDA);
        runner = new GameRunner(RunnerHandle);
        gameMgr = BaseSingle<GameManager>.GetInstance();
    }

    public override bool EnterCase(StoreVisitorEntity ety)
    {
        // Only the first occupant starts the timer; later entries keep the existing schedule.
        if (GetVisitorCount() <= 0)
        {
            runner.Start();
            gameTimeFlag = (gameMgr.GameTime + Interval);
        }
        return base.EnterCase(ety);
    }

    public override void ExitCase(StoreVisitorEntity ety)
    {
        base.ExitCase(ety);
        if (GetVisitorCount() <= 0)
        {
            runner.Stop();
        }
    }

    private void RunnerHandle(float t)
    {
        int diff = gameTimeFlag - gameMgr.GameTime;
        if (diff <= 0)
        {
            // The payout is indexed by occupant count minus one, so two occupants take
            // ProduceList[1]. The table therefore needs an entry for every count the case can
            // reach.
            int index = GetVisitorCount() - 1;
            AddProduceDic(ProduceList[index]);
            //重计时
            gameTimeFlag += (Interval + diff);
        }
    }

    private void AddProduceDic(int money)
    {
        if (sicEtyDA.IsEnhancementUseEffect)
        {
            // Enhanced cases double the payout before it is added and shown.
            money *= 2;
        }

        gameMgr.AddStoreCurrency(StoreCurrencyType.金钱, money);
        RectTransform tipsEntity = StoreEntityTipsUI.GetNewCashTipEntity(money);
        tipsEntity.SetParent(sicEtyDA.itemUI.transfrom);
        tipsEntity.anchoredPosition = new Vector2(0, 50);
        tipsEntity.localScale = Vector3.one;
        StoreEntityTipsUI.RecoveryTipEntity(tipsEntity);
    }

    public override void CleanUp()
    {
        runner.Stop();
        runner.CleanUp();
        runner = null;
        gameMgr = null;
        base.CleanUp();
    }
}
