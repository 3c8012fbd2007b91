/*
 * Lazily creates a list of signed props so the player can pick one for slot index of diyList.
 * InitData fills tab 1 with props not on sale, tab 2 with props on sale, and allList with both.
 * InitSearchData filters allList into tab 3. ShowList stores the slot list and index, and
 * RenderItem later reads both to show whether the candidate would complete a combo with its
 * neighbours. HideList empties allList.
 */
using UnityEngine;
using System.Collections.Generic;


public class PropsShelfRegisterSelectPropsListUI : PropsListUI<StorePropsListItemUI>
{
    private static PropsShelfRegisterSelectPropsListUI _Instance;
    public static PropsShelfRegisterSelectPropsListUI Instance {
        get {
            if (_Instance == null) {
                _Instance = new PropsShelfRegisterSelectPropsListUI ();
                // A new instance is hidden at once. Its HideList also clears allList.
                _Instance.HideList ();
            }
            return _Instance;
        }
    }

    /// <summary>
    /// Holds the ids of every signed prop, including those already placed, and is passed to each
    /// item.
    /// </summary>
    private List<int> signList;
    //置きたい商品リスト
    private List<int> diyList;

    /// <summary>
    /// Holds the signed props that are not yet in diyList. It is the source for the search filter.
    /// </summary>
    private List<StorePropsInfoData> allList;

    public static void ShowPSRSelectPropsList(List<int> diyList, int index)
    {
        Instance.ShowList(diyList, index);
    }

    protected override void InitList ()
    {
    	base.InitList ();

        signList = new List<int>();
        allList = new List<StorePropsInfoData>();
    }

    /// <summary>
    /// The position in diyList that the chosen prop would fill.
    /// </summary>
    int index;
    public void ShowList(List<int> _diyList, int _index)
    {
        diyList = _diyList;
        index = _index;
        
    	base.ShowList ();

    	SetSortType (1);
        SetListType (1);
    }

    public override void HideList ()
    {
    	base.HideList ();

        // InitData appends to allList without clearing it, so allList is emptied here.
        allList.Clear();
    }

    protected override void RenderUIText ()
    {
    	base.RenderUIText ();
        
     	listTitle = configMgr.gameTextDic["16_15"];
    	listDesc = "";
    	listTips = configMgr.gameTextDic["16_22"];
        listUI.SetButtonText(configMgr.gameTextDic["16_20"]);        
    }

    protected override void InitData ()
    {
        // signList is rebuilt on every InitData call.
        signList.Clear ();
        Dictionary<int, StorePropsInfoData> dic = BaseSingle<GameManager> .GetInstance().GetStorePropsInfoDic();//自己所有的道具
        List<BaseVO> sellList = GetList (2);
        List<BaseVO> unSellList = GetList (1);
        
        foreach (StorePropsInfoData spiDA in dic.Values)
        {//只找签约过的道具
            if(spiDA.IsSign) {
                signList.Add(spiDA.id);

                    // Props already placed somewhere in diyList are left out of the choices but
                    // stay in signList.
                    if (!diyList.Contains(spiDA.id)) {
                        if (spiDA.IsOnSell) {
                            sellList.Add (spiDA);//可以贩卖的
                        } else {
                            unSellList.Add (spiDA);
                    }
                        allList.Add(spiDA);
                }
            }
        }
    }

    protected override void InitSearchData ()
    {
        List<BaseVO> filterList = GetList (3);
        filterList.Clear ();


        foreach (StorePropsInfoData spiDA in allList)
        {

            //进行筛选
            if (PropsFilterUI.AccordWithFilter (spiDA))
            {
                filterList.Add (spiDA);
            }
        }
    }

    protected override void RenderItem (StorePropsListItemUI item, BaseVO data)
    {
        StorePropsInfoData spiDA = data as StorePropsInfoData;

        item.SetStorePropsInfo (spiDA, signList);

		PropsComboVO pcVO = CheckHasCombo (spiDA.id);
        if (pcVO != null)
        {
			item.SetCombo (pcVO);
        }
        else
        {
			item.SetCombo (null);
        }

        item.SetNew (false);
    }

    private PropsComboVO CheckHasCombo(int pID)
    {
        PropsComboManager pcMgr = BaseSingle<PropsComboManager>.GetInstance ();
        Dictionary<string, PropsComboVO> pcVODic;

        List<PropsComboVO> diyCombos = BaseSingle<OfficeManager>.GetInstance().GetDiyPropsComboList();//拥有的combo

        List<int> pIDsWithCombo = new List<int> ();
        // A combo spans at most three consecutive slots, so only windows that start two slots
        // before index or later can contain it. For example, index 4 starts the scan at slot 2.
        int max = Mathf.Max (0, index - 2);
        for (int i = max; i < diyList.Count; i++)
        {
            pIDsWithCombo.Clear ();

            //逐个取出相关的商品
            int itemID;
            // The target slot is treated as if it already held the candidate pID.
            if (i == index) {
                itemID = pID;
            } else if (diyList [i] == pID) {
                itemID = -1;
            } else {
                itemID = diyList [i];
            }
            if (itemID == -1)
            {
                continue;
            }
            pIDsWithCombo.Add (itemID);


            // Combos are looked up under the window's first item.
            pcVODic = pcMgr.GetPropsComboDicWithPID (itemID);

            // The window grows to two items and then to three. Each size is checked on its own.
            for (int j = 1; j <= 2; j++)
            {
                if (i + j >= diyList.Count)
                    break;
                
                if (i + j == index) {
                	itemID = pID;
                } else {
                    // The window stops at another slot that holds the candidate.
                    if (diyList [i + j] == pID)
                        break;
                    itemID = diyList [i + j];
                }
                
                pIDsWithCombo.Add (itemID);

                // Only windows that contain the candidate are checked. For example, with diyList
                // [7,3,9,0], index 2 and pID 5, the window from slot 0 becomes [7,3,5].
                if (pIDsWithCombo.IndexOf(pID) != -1)
                {
                    //组合格式确定
                    pIDsWithCombo.Sort ();
                    // The ids were sorted first, so the key does not depend on slot order.
                    string flag = BaseVO.ListToString<int> (pIDsWithCombo, ",");

                    //首先看是否存在
                    if (pcVODic.TryGetValue (flag, out PropsComboVO pcVO))
                    {
                        return pcVO;
                    }

                    foreach (PropsComboVO dCVO in diyCombos)
                    {
                        if (dCVO.comboFlag == flag)
                        {
                            return dCVO;
                        }
                    }
                }
            }
        }

        return null;
    }
}
