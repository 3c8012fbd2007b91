/*
 * Manages the single active loan kept on GameManager.CurrLoanData. ReGameLoan deducts the
 * repayment from store money, sends each queued event name through EventManager and clears the
 * loan, so it needs a loan to exist.
 */
using UnityEngine;

public class LoanManager : BaseSingle<LoanManager>
{
    GameManager gameMgr;
    public LoanManager()
    {
        gameMgr = GameManager.GetInstance();
    }

    /// <summary>
    /// Any current loan is cleaned up and replaced. The repayment amount and deadline come from
    /// loanda.lVO, which is read after id is set.
    /// </summary>
    public void CreateNewLoanData(int lID)
    {
        var loanda = gameMgr.CurrLoanData;
        if (loanda != null)
        {
            loanda.CleanUp();
        }
        loanda = new LoanData();
        loanda.id = lID;
        loanda.reLoanTime = loanda.lVO.deadLine;
        loanda.reLoan = loanda.lVO.value;
        gameMgr.CurrLoanData = loanda;
    }

    /// <summary>
    /// Without an active loan the event name is dropped.
    /// </summary>
    public void AddFairCompleteEvent(string str)
    {
        var loanda = gameMgr.CurrLoanData;
        if (loanda != null)
        {
            loanda.completeEvent.Add(str);
        }
    }

    public void ReGameLoan()
    {
        var loanda = gameMgr.CurrLoanData;
        gameMgr.CostStoreCurrency(StoreCurrencyType.金钱, loanda.reLoan);
        foreach (var item in loanda.completeEvent)
        {
            BaseSingle<EventManager>.GetInstance().Send(item);
        }

        loanda.CleanUp();
        gameMgr.CurrLoanData = null;
    }

}
