/*
 * Owns the row of display slots belonging to one shelf case. SetCaseData must run first: it
 * records the host case and builds one slot per configured shelf count, each pointing back to this
 * object. OffShelvesAddProps returns displayed items and empties their slots but keeps the slots.
 * CleanCaseBox and CleanUp release the slots entirely.
 */
using System.Collections.Generic;

/// <summary>
/// 货架公共数据
/// </summary>
public class SCBaseShelfFunctionData : BaseStoreCaseFunctionData
{
    /// <summary>
    /// 格子列表
    /// </summary>
    public List<StoreCaseBoxEntityData> boxList;
    
    /// <summary>
    /// 货架
    /// </summary>
    public StoreInsideCaseEntityData hostEtyDA;

    public SCBaseShelfFunctionData(StoreCaseFunctionType type) : base(type)
    {
    }

    /// <summary>
    /// 设置货架
    /// </summary>
    /// <param name="caseDA">货架实体</param>
    public void SetCaseData(StoreInsideCaseEntityData caseDA)
    {
        hostEtyDA = caseDA;
        boxList = new List<StoreCaseBoxEntityData>();

        StoreCaseBoxEntityData boxDataDA;
        // Slots start empty, marked by a props id of -1, and copy the host's floor and case index.
        // A case with shelfCount 4 gets slots 0 to 3.
        for (int i = 0; i < caseDA.sciDA.caseVO.shelfCount; i++)
        {
            boxDataDA = new StoreCaseBoxEntityData();
            boxDataDA.propsID = -1;
            boxDataDA.boxIndex = i;
            boxDataDA.floorIndex = caseDA.floorIndex;
            boxDataDA.caseIndex = caseDA.caseIndex;
            boxDataDA.shelfFDA = this;
            boxList.Add(boxDataDA);
        }
    }

    /// <summary>
    /// 数据初始化
    /// </summary>
    public void CleanCaseBox()
    {
        // Can be called repeatedly or before SetCaseData, because the list is nulled after
        // clearing.
        if (boxList != null)
        {
            foreach (var boxEtyDA in boxList)
            {
                boxEtyDA.CleanUp();
            }
            boxList.Clear();
            boxList = null;
        }
    }

    /// <summary>
    /// 下架陈列道具
    /// </summary>
    public void OffShelvesAddProps()
    {
        if (boxList != null)
        {
            foreach (var boxEtyDA in boxList)
            {
                if (boxEtyDA.HasProps())
                {
                    boxEtyDA.spiDA.OffShelves();
                    boxEtyDA.UnSetProps();
                    // Each emptied slot's UI entry is also taken out of the store-wide
                    // emptyCaseBoxList.
                    BaseSingle<MyStoreManager>.GetInstance().emptyCaseBoxList.Remove(boxEtyDA.itemUI);
                }
            }
        }
    }

    public override void CleanUp()
    {
        CleanCaseBox();
        hostEtyDA = null;
        base.CleanUp();
    }
}
