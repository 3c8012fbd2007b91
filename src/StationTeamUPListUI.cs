/*
 * Picks a clerk as team leader or member, listing only clerks who are neither the current leader
 * nor a member, not managers and not resting. ShowList resolves the leader and member ids to clerk
 * objects before the base list opens, each rendered item receives them, and HideList drops them so
 * the next opening starts clean.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


/// <summary>
///  4.1余罪---队长和团员挑选ui
/// </summary>
public class StationTeamUPListUI : ClerkBaseListUI<StationTeamUPListItemUI>
{   
    private static StationTeamUPListUI _Instance;
    public static StationTeamUPListUI Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new StationTeamUPListUI();
            }
            return _Instance;
        }

    }

    // manager传入数据
    private ClerkData leaderCDA;
    /// <summary>
    /// Emptied and refilled on each ShowList and emptied again by HideList.
    /// </summary>
    private List<ClerkData> memCDAList =  new List<ClerkData>();




    private bool isLeader;

    /// <summary>
    /// isLeader only selects the title and description texts; the exclusion filter is the same for
    /// both.
    /// </summary>
    public void ShowList(bool _isLeader,int _leaderID,List<int> _memberList)
    {
        isLeader = _isLeader;
        leaderCDA = BaseSingle<GameManager>.GetInstance().GetClerk(_leaderID);
        memCDAList.Clear();
        foreach(int i in _memberList)
        {
            memCDAList.Add(BaseSingle<GameManager>.GetInstance().GetClerk(i));
        }
        base.ShowList();
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();

        if (isLeader)
        {
            listTitle = configMgr.gameTextDic["16_26"];
            listDesc = configMgr.gameTextDic["16_27"];
        }
        else
        {
            listTitle = configMgr.gameTextDic["16_28"];
            listDesc = configMgr.gameTextDic["16_29"];
        }
        listTips = "";
    }


    public override void HideList()
    {
        base.HideList();
        leaderCDA = null;
        // Clearing here keeps earlier clerks from being excluded or handed to items the next time
        // the list opens.
        memCDAList.Clear();
    }

    protected override void InitList()
    {
        base.InitList();
        listTips = "";
    }




    protected override void InitData()
    {
        Dictionary<int, ClerkData> CDic = BaseSingle<GameManager>.GetInstance().GetClerkDic();
        dataList.Clear();
        foreach (ClerkData cda in CDic.Values)
        {
            if (cda != leaderCDA && !memCDAList.Contains(cda) && !cda.IsMgr &&!cda.IsRest)  //不是队长 也不是团员 不是主管 且不在休息
            {
                dataList.Add(cda);
            }
        }
        totalPage = Mathf.CeilToInt((float)dataList.Count / (float)pageCount);
        SetCurrPage(1);

       
    }

    protected override void RenderItem(StationTeamUPListItemUI item, BaseVO data)
    {
        base.RenderItem(item, data);
        // After base rendering the item also receives the current leader and member list.
        item.RenderAddition(leaderCDA, memCDAList);
    }


    protected override void OnBtnConfirmClickHandle()
    {
        base.OnBtnConfirmClickHandle();
        HideList();
    }
}
