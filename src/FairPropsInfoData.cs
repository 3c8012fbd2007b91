/*
 * Runtime state of one fair product. Setting id loads its PropsVO config. OnShelves records the
 * box as "storeIndex,boxIndex" in caseBoxPos and starts the shelf countdown, and OffShelves resets
 * both. IsOnSell, SellStoreIndex and SellBoxIndex are all read from that position string.
 */
using System;


public class FairPropsInfoData : BaseVO
{
    /// <summary>
    /// Hides the base id, so the config lookup happens only when id is assigned through a
    /// FairPropsInfoData reference.
    /// </summary>
    public new int id
    {
        set
        {
            pVO = BaseSingle<ConfigManager>.GetInstance().GetPropsVO(value);
            base.id = value;
        }
        get
        {
            return base.id;
        }
    }
    public PropsVO pVO;//配置数据

    public string caseBoxPos;//在柜台格子中的位置（可能为空）   柜台索引"," 格子索引
    public float shelfTime;//格子倒计时


    public int totalSaleCount;//该商品全周目售出数量，默认为0


    /// <summary>
    /// 商品是否已上架
    /// </summary>
    public bool IsOnSell
    {
        get
        {
            // Any non-empty position string counts as shelved.
            return caseBoxPos != "" ? true : false;
        }
    }

    /// <summary>
    /// 商店的索引
    /// </summary>
    public int SellStoreIndex
    {
        get
        {
            // Only valid while IsOnSell: "2,5" gives store 2 here and box 5 below, while the empty
            // string left by OffShelves cannot be parsed.
            return int.Parse(caseBoxPos.Split(',')[0]);
        }
    }

    /// <summary>
    /// 格子柜子的索引
    /// </summary>
    public int SellBoxIndex
    {
        get
        {
            return int.Parse(caseBoxPos.Split(',')[1]);
        }
    }


    #region 上架下架逻辑
    public void OnShelves(FairStoreBoxEntityData fcbEtyDA)
    {
        caseBoxPos = fcbEtyDA.storeIndex + "," + fcbEtyDA.boxIndex;
        // The countdown started here is consumed by FairStoreBoxEntityData.OpenBox.
        shelfTime = ClerkFormulaUtility.StoreOpenBoxTime();
    }

    public void OffShelves()
    {
        caseBoxPos = "";
        shelfTime = 0.0f;
    }
    #endregion


    #region 继承父类方法
    public override void CleanUp()
    {
        base.CleanUp();
        pVO = null;
    }
    #endregion
}
