/*
 * Collects dropped store products and merges duplicates by product type and product id. The first
 * product object seen for a type/id pair is stored both in a nested dictionary for lookup and in a
 * list that keeps arrival order. Later arrivals only add their count to that stored object.
 * GetDropList hands out the live list, and CleanUp cleans every stored product through the
 * dictionary before dropping both collections.
 */
using System.Collections.Generic;

public class DropProductPackageData : BaseVO
{
    private List<StoreProductData> list = null;
    private Dictionary<StoreProductType, Dictionary<int, StoreProductData>> dic = null;

    public DropProductPackageData()
    {
        list = new List<StoreProductData>();
        dic = new Dictionary<StoreProductType, Dictionary<int, StoreProductData>>();
    }

    public override void CleanUp()
    {
        // The list holds the same objects as the dictionary, so the products are cleaned only
        // once, through the dictionary.
        list.Clear();
        list = null;

        //向下递归清空
        foreach (Dictionary<int, StoreProductData> d in dic.Values)
        {
            foreach (StoreProductData pDA in d.Values)
            {
                pDA.CleanUp();
            }
            d.Clear();
        }

        dic.Clear();
        dic = null;
    }

    /// <summary>
    /// 添加一个掉落的商品
    /// </summary>
    public void AddDropProduct(StoreProductData _pDA)
    {
        Dictionary<int, StoreProductData> pDic = null;

        if (!dic.TryGetValue(_pDA.type, out pDic))
        {
            pDic = new Dictionary<int, StoreProductData>();
            dic.Add(_pDA.type, pDic);
        }


        StoreProductData pDA = null;
        if (!pDic.TryGetValue(_pDA.productID, out pDA))
        {
            pDic.Add(_pDA.productID, _pDA);
            list.Add(_pDA);
        }
        else
        {
            // The incoming duplicate is not kept. Example: adding A with count 2 and then A' with
            // count 3 leaves one list entry, A, with count 5.
            pDA.count += _pDA.count;
        }
    }

    /// <summary>
    /// 获得掉落的列表
    /// </summary>
    /// <returns></returns>
    public List<StoreProductData> GetDropList()
    {
        // Returns the internal list itself, in first-arrival order, so later AddDropProduct calls
        // show up in it.
        return list;
    }
}
