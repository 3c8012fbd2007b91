/*
 * Builds the paged pick list used to compose a product combo, filled either with store products or
 * with combo derived effects depending on the type passed to ShowList. ShowList stores the
 * caller's chosen ids and the type in the fields that RenderUIText and InitData read. InitData
 * clears dataList, fills it through one of three builders, then computes the page count; the
 * builders differ in which already chosen products and combos they exclude. Selection drives the
 * confirm and info buttons, and confirming runs the base handler before hiding the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


/// <summary>
/// 商品组合选择列表ui 选择商品或组合衍生效果
/// </summary>
public class PropsSaleModComboSelectListUI : CommonBaseListUI<PropsSaleModComboSelectItemUI>
{
    /// <summary>
    /// Lazily created single instance shared by every caller of Instance.
    /// </summary>
    private static PropsSaleModComboSelectListUI _Instance;
    public static PropsSaleModComboSelectListUI Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new PropsSaleModComboSelectListUI();
            }
            return _Instance;
        }

    } 

    //外部传入
    private List<int> diyList;

    /// <summary>
    /// 1 and 3 list products, any other value lists combo effects; it also picks the title texts.
    /// </summary>
    private int dataType;


    public void ShowList(List<int> _diyList, int _dataType)
    {
        diyList = _diyList;
        dataType = _dataType;
        base.ShowList();
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();

        // Types 1 and 3 share the product title and description, every other type gets the effect
        // texts, and tips are always empty.
        if (dataType == 1 || dataType == 3)
        {
            listTitle = configMgr.gameTextDic["16_15"];
            listDesc = configMgr.gameTextDic["16_16"];
        }
        else
        {
            listTitle = configMgr.gameTextDic["16_17"];
            listDesc = configMgr.gameTextDic["16_18"];
        }
        listTips = "";
    }


    protected override void InitData()
    {
        dataList.Clear();
        if(dataType == 1)
        { 
            GetPropsData();
        }
        else if (dataType == 3)
        {
            Get3PropsData();
        }
        else
        {
            GetEffData();
        }


        // Rounds up so a partial last page counts: 10 items at 9 per page give 2 pages, and an
        // empty list gives 0 before page 1 is set.
        totalPage = Mathf.CeilToInt((float)dataList.Count / (float)pageCount);
        SetCurrPage(1);
    }

    /// <summary>
    /// Starts from every store product id, drops each product sharing a level 1 combo with any
    /// chosen id, then keeps only products whose IsSign is true.
    /// </summary>
    private void GetPropsData()
    {
        Dictionary<int, StorePropsInfoData> spiDic = BaseSingle<GameManager>.GetInstance().GetStorePropsInfoDic();
        List<PropsComboVO> diyComboList = BaseSingle<OfficeManager>.GetInstance().GetDiyPropsComboList();
        List<int> newList = new List<int>(spiDic.Keys);


        StorePropsInfoData spi;

        if (diyList.Count > 0)
        {
            foreach (int pid in diyList)
            {
                // Entries equal to -1 are skipped and exclude nothing.
                if (pid != -1)
                {
                    // A level 1 combo known for this product removes all its members, so with a
                    // combo {5, 8} choosing 5 removes both 5 and 8.
                    foreach (PropsComboVO comboVO in BaseSingle<PropsComboManager>.GetInstance().GetPropsComboDicWithPID(pid).Values)
                    {
                        if (comboVO.comboLevel == 1)
                        {
                            foreach (int newpid in comboVO.comboIDList)
                            {
                                newList.Remove(newpid);
                            }
                        }
                    }

                    // Player made combos are matched by membership, removing members of any level
                    // 1 combo that contains the chosen id.
                    foreach (PropsComboVO comboVO in diyComboList)
                    {
                        if (comboVO.comboLevel == 1 && comboVO.comboIDList.Contains(pid))
                        {
                            foreach (int newpid in comboVO.comboIDList)
                            {
                                newList.Remove(newpid);
                            }
                        }
                    }
                }
            }
        }

      


        // spiDic is indexed directly; this works because every remaining id came from spiDic's own
        // keys.
        foreach (int pid in newList)
        {
            spi = spiDic[pid];
            if (spi.IsSign)
            {
                dataList.Add(spi);
            }
        }

    }

    /// <summary>
    /// Builds the choices for a third product: removes every chosen id and, when exactly two ids
    /// are given, members of combos already joining them, then applies the same IsSign filter as
    /// GetPropsData.
    /// </summary>
    private void Get3PropsData()
    {
        Dictionary<int, StorePropsInfoData> spiDic = BaseSingle<GameManager>.GetInstance().GetStorePropsInfoDic();
        List<PropsComboVO> diyComboList = BaseSingle<OfficeManager>.GetInstance().GetDiyPropsComboList();
        List<int> newList = new List<int>(spiDic.Keys);


        
        StorePropsInfoData spi;


        foreach (int pid in diyList)
        {
            if (pid != -1)
            {
                newList.Remove(pid);
            }
        }

        

       // With two entries, the first id's level 2 combos that also contain the second id are
       // excluded with all their members.
       if(diyList.Count == 2)
        {
            int fid = diyList[0];
          
            foreach (PropsComboVO comboVO in BaseSingle<PropsComboManager>.GetInstance().GetPropsComboDicWithPID(fid).Values)
            {
                if (comboVO.comboLevel == 2 && comboVO.comboIDList.Contains(diyList[1]))
                {
                    foreach (int newpid in comboVO.comboIDList)
                    {
                        newList.Remove(newpid);
                    }
                }
            }

            // Player made combos holding both ids are excluded at any combo level.
            foreach (PropsComboVO comboVO in diyComboList)
            {
                if (comboVO.comboIDList.Contains(fid)&& comboVO.comboIDList.Contains(diyList[1]))
                {
                    foreach (int newpid in comboVO.comboIDList)
                    {
                        newList.Remove(newpid);
                    }
                }
            }
        }



        foreach (int pid in newList)
        {
            spi = spiDic[pid];
            if (spi.IsSign)
            {
                dataList.Add(spi);
            }
        }

    }


    /// <summary>
    /// 获取商品组合衍生效果list
    /// </summary>
    private void GetEffData()
    {
        // Condition 0 effects are always offered; a returned level of 3 offers all effects,
        // otherwise only those whose condition equals the level, so level 2 offers conditions 0
        // and 2.
        int maxLevel = BaseSingle<StoreEffectExecuteManager>.GetInstance().Get组合商品时可以选择额外的效果等级();
        foreach (PropsComboEffectVO vo in BaseSingle<ConfigManager>.GetInstance().propsComboEffectDic.Values)
        {
            if(vo.condition == 0)
            {
                dataList.Add(vo);
            }
            else if (maxLevel == 3)
            {
                dataList.Add(vo);
            }
            else if (maxLevel == vo.condition)
            {
                dataList.Add(vo);
            }
        }
    }


    protected override void InitList()
    {
        listUI = CommonSignSmallSizeListUI.Instance;
        // Nine items per page, the divisor used for paging here and in the info callback.
        pageCount = 9;
    }

  

    protected override void OnSelectItemInfoClick()
    {
        // Only type 1 lists show details; the list hides while StorePropsInfoUI shows the selected
        // product with the whole data list for browsing.
        if (dataType == 1 && selectItem != null && selectItem.vo != null)
        {
            listUI.HideUI();
            StorePropsInfoUI.ShowPropsInfoUI(selectItem.vo as StorePropsInfoData, false,GetSpiList());
            //打开StorePropsInfoUI时订阅StorePropsInfoUI的隐藏事件   
            StorePropsInfoUI.OnHide.AddListener((e) => {
                listUI.ShowUI();
                //选中最后一次查看详情的item
                int lastIndex = StorePropsInfoUI.GetSelectIndex();
                // Maps the last viewed index back to a page and slot: index 10 at 9 per page gives
                // page 2, slot 1.
                SetCurrPage(lastIndex / pageCount + 1);
                SetSelectItem(listUI.GetItemEntity<PropsSaleModComboSelectItemUI>(lastIndex % pageCount));
                    
            });
        }
    }

    /// <summary>
    /// Casts each entry with as, so it yields products only for product lists; it is called only on
    /// the type 1 path.
    /// </summary>
    private List<StorePropsInfoData> GetSpiList()
    {
        List <StorePropsInfoData> _dataList = new List<StorePropsInfoData>();
        foreach (BaseVO vo in dataList)
        {
            _dataList.Add(vo as StorePropsInfoData);
        }
        return _dataList;
    }


    protected override void SetSelectItem(PropsSaleModComboSelectItemUI item)
    {
        base.SetSelectItem(item);

        // The info button stays hidden unless the selection holds a product; confirm is enabled
        // for any selection carrying data and disabled otherwise.
        SetInfoBtnactive(false);
        if (selectItem != null && selectItem.vo != null)
        {
            listUI.btn_confirm.interactable = true;
            if (selectItem.vo is StorePropsInfoData)
            {
                SetInfoBtnactive(true);
            }
        }
        else
        {
            listUI.btn_confirm.interactable = false;
        }
    }


    /// <summary>
    /// The base handler runs first, then the list closes.
    /// </summary>
    protected override void OnBtnConfirmClickHandle()
    {
        base.OnBtnConfirmClickHandle();
        HideList();
    }



}
