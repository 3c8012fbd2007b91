/*
 * One fair visitor. Setting id loads its VisitorVO. The visitor also holds a store index, a map of
 * target boxes keyed by box entity, an integer shopping map and a purchase count. CleanUp clears
 * and drops either map only when it exists.
 */
using System.Collections.Generic;

public class FairVisitorEntityData : BaseVO
{
    /// <summary>
    /// Hides the base id, so VisitorVO is loaded only when id is assigned through this type.
    /// </summary>
    public new int id
    {
        set
        {
            vVO = BaseSingle<ConfigManager>.GetInstance().GetVisitorVO(value);
            base.id = value;
        }
        get
        {
            return base.id;
        }
    }
    public VisitorVO vVO;//配置数据

    public int storeIndex;
    public Dictionary<FairStoreBoxEntityData, int> targetDic;
    public Dictionary<int, int> shoppingDic;


    /// <summary>
    /// 购物数量
    /// </summary>
    public int purchase;

    #region 继承父类方法
    public override void CleanUp()
    {
        base.CleanUp();
        if (shoppingDic != null)
        {
            shoppingDic.Clear();
            shoppingDic = null;
        }

        if (targetDic != null)
        {
            targetDic.Clear();
            targetDic = null;
        }
    }
    #endregion
}
