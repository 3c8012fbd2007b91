/*
 * Tracks one stocked product: its config, warehouse and shelf counts, sales tallies, target
 * purchase amount and shelf position. Flags and the supplier id live as named ints in dataPrefs,
 * where the flags count only by key presence. Sale price, sign cost and buying cost are recomputed
 * on each read from the config values, store effects, office finance effects and supplier news.
 * OnShelves and OffShelves write the position string that IsOnSell and the Sell*Index properties
 * read.
 */
using System.Collections.Generic;
using UnityEngine;

public class StorePropsInfoData : BaseVO
{
    public PropsVO pVO;
    public int storeCount;//仓库中存在的数量
    public int caseCount;//货架上存在的数量

    public int oneDaySaleCount;//当天售卖的数量
    public int oneDaySaleProfit;//当天售卖赚来的钱
    public int totalSaleCount;//当前游戏总共售卖出去的数量

    public int purchaseCount;//预计的采购量
    public string caseBoxPos;//摆放的位置
    public float shelfTime;//摆到货架的时间

    public Dictionary<string, int> dataPrefs;

    /// <summary>
    /// Setting the id also looks up pVO from config, so every path that sets it, EncodeDic
    /// included, refreshes pVO.
    /// </summary>
    public new int id
    {
        get
        {
            return base.id;
        }
        set
        {
            this.pVO = BaseSingle<ConfigManager>.GetInstance().GetPropsVO(value);
            base.id = value;
        }
    }

    public bool IsNew
    {
        get
        {
            return dataPrefs.ContainsKey("isNew");
        }
        // Setting true keeps any existing entry; only the key's presence is read, never its value.
        set
        {
            if (value == true)
            {
                if (!dataPrefs.ContainsKey("isNew"))
                {
                    dataPrefs["isNew"] = 0;
                }
            }
            else
                dataPrefs.Remove("isNew");
        }
    }

    public bool IsSign
    {
        get
        {
            return dataPrefs.ContainsKey("IsSign");
        }
        set
        {
            // The ContainsKey check is needed because Dictionary.Add throws on a duplicate key.
            if (value == true)
            {
                if (!dataPrefs.ContainsKey("IsSign"))
                {
                    dataPrefs.Add("IsSign", 0);
                }
            }
            else
            {
                dataPrefs.Remove("IsSign");
            }
        }
    }

    public int Supplier
    {
        get
        {
            // A missing supplier reads as 0.
            int value;
            dataPrefs.TryGetValue("Supplier", out value);
            return value;
        }

        set
        {
            dataPrefs["Supplier"] = value;
        }
    }

    public bool IsOnSell
    {
        get
        {
            // An empty or null position means off the shelf.
            if (!string.IsNullOrEmpty(caseBoxPos))
                return true;
            else
                return false;
        }
    }

    public bool IsSaleOut
    {
        get
        {
            if (caseCount <= 0 &&
                storeCount <= 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// caseBoxPos holds "floor,case,box" as written by OnShelves. These properties each parse one
    /// part and throw when the position is empty, so check IsOnSell first.
    /// </summary>
    public int SellFloorIndex
    {
        get
        {
            return int.Parse(caseBoxPos.Split(',')[0]);
        }
    }

    public int SellCaseIndex
    {
        get
        {
            return int.Parse(caseBoxPos.Split(',')[1]);
        }
    }

    public int SellBoxIndex
    {
        get
        {
            return int.Parse(caseBoxPos.Split(',')[2]);
        }
    }

    public bool IsStopPurchase
    {
        get
        {
            return dataPrefs.ContainsKey("IsStopPurchase");
        }
        set
        {
            if (value == true)
            {
                if (!dataPrefs.ContainsKey("IsStopPurchase"))
                {
                    dataPrefs.Add("IsStopPurchase", 0);
                }
            }
            else
            {
                dataPrefs.Remove("IsStopPurchase");
            }
        }
    }

    /// <summary>
    /// E.g. a target of 50 with 20 stored needs 30; with 60 stored the result is 0.
    /// </summary>
    public int PurchaseCount
    {
        get
        {
            int value = purchaseCount - storeCount;//需要采购的量 = 预计充足的量-仓库里的量
            value = Mathf.Max(0, value);
            return value;
        }
    }

    #region 售卖信息

    /// <summary>
    /// Can be negative when effects push the cost above the sale price.
    /// </summary>
    public int Profit
    {
        get
        {
            return this.Price - this.Cost;
        }
    }

    public int Price
    {
        get
        {
            // Here the ratio starts at 0 and is added to 1 below, unlike SignCost and Cost, where
            // it is the multiplier itself. E.g. an effect ratio of 0.25 plus supplier news of 0.25
            // and a flat +5 on a base of 100 gives 155.
            float ratio = 0;
            int value = 0;
            BaseSingle<StoreEffectExecuteManager>.GetInstance().Get商品售价变化(ref value, ref ratio);
            ratio += BaseSingle<NewsManager>.GetInstance().Get供应商售价(this.Supplier);
            return Mathf.Max((int)(this.pVO.price * (1 + ratio)) + value, 0);
        }
    }

    public int SignCost
    {
        get
        {
            // The ratio starts at 1 and multiplies signCost directly before the flat change is
            // added; the result is floored at 0.
            float ratio = 1;
            int value = 0;
            BaseSingle<StoreEffectExecuteManager>.GetInstance().Get签约商品消耗的铜币变化(ref value, ref ratio);
            return Mathf.Max((int)(this.pVO.signCost * ratio) + value, 0);
        }
    }

    public int Cost
    {
        get
        {
            OfficeFinanceExecuteManager ofem = BaseSingle<OfficeFinanceExecuteManager>.GetInstance();
            float ratio = 1;
            int value = 0;
            // The finance manager receives this instance, so its change can depend on the product,
            // and supplier news then adds to the ratio. E.g. base cost 80 at ratio 1.25 with a
            // flat -10 gives 90.
            ofem.Get商品进货价变化(this, ref value, ref ratio);
            ratio += BaseSingle<NewsManager>.GetInstance().Get供应商进货价(this.Supplier);
            return Mathf.Max((int)(this.pVO.cost * ratio) + value, 0);
        }
    }

    public bool IsStopSupply
    {
        get
        {
            if (BaseSingle<NewsManager>.GetInstance().Get停供供应商().Contains(this.Supplier))
            {
                return true;
            }
            return false;
        }
    }

    public bool IsInBox
    {
        get
        {
            // A positive shelfTime marks the product as placed; OffShelves resets it to 0.
            if (shelfTime > 0)
                return true;
            return false;
        }
    }

    #endregion

    public StorePropsInfoData()
    {
        dataPrefs = new Dictionary<string, int>();
    }

    public override void CleanUp()
    {
        // dataPrefs is nulled, so the flag and supplier properties throw until EncodeDic assigns a
        // new map.
        base.CleanUp();
        pVO = null;
        dataPrefs.Clear();
        dataPrefs = null;
    }

    #region 相关逻辑
    /// <summary>
    /// Records the box position and a shelf time from ClerkFormulaUtility, and starts the shelf
    /// count at 0.
    /// </summary>
    public void OnShelves(StoreCaseBoxEntityData scbEtyDA)
    {
        this.caseBoxPos = scbEtyDA.floorIndex + "," + scbEtyDA.caseIndex + "," + scbEtyDA.boxIndex;
        this.shelfTime = ClerkFormulaUtility.StoreOpenBoxTime();
        this.caseCount = 0;
    }

    /// <summary>
    /// Clearing the position and time makes IsOnSell and IsInBox false; warehouse stock is left
    /// alone.
    /// </summary>
    public void OffShelves()
    {
        this.caseBoxPos = "";
        this.caseCount = 0;
        this.shelfTime = 0;
    }

    /// <summary>
    /// Adds to the day's totals, the product's total and the game-wide sale count, so calling it
    /// twice counts a sale twice.
    /// </summary>
    public void AddSaleCount(int count, int profit)
    {
        this.oneDaySaleCount += count;
        this.oneDaySaleProfit += profit;
        this.totalSaleCount += count;
        BaseSingle<GameManager>.GetInstance().TotalSaleCount += count;
    }

    public string SupplierName
    {
        get
        {
            return BaseSingle<ConfigManager>.GetInstance().GetSupplierVO(this.Supplier).name;
        }
    }
    #endregion

    #region 重写父类方法

    public override string DecodeJson()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("id", id.ToString());
        dic.Add("storeCount", storeCount.ToString());
        dic.Add("caseCount", this.caseCount.ToString());
        dic.Add("oneDaySaleCount", this.oneDaySaleCount.ToString());
        dic.Add("oneDaySaleProfit", this.oneDaySaleProfit.ToString());
        dic.Add("totalSaleCount", this.totalSaleCount.ToString());
        dic.Add("purchaseCount", purchaseCount.ToString());
        dic.Add("caseBoxPos", caseBoxPos);
        dic.Add("shelfTime", this.shelfTime.ToString());
        dic.Add("dataPrefs", LitJson.JsonMapper.ToJson(this.dataPrefs));
        return LitJson.JsonMapper.ToJson(dic);
    }

    public override void EncodeJson(string jsonData)
    {
        Dictionary<string, string> dic = LitJson.JsonMapper.ToObject<Dictionary<string, string>>(jsonData);
        this.EncodeDic(dic);
    }

    /// <summary>
    /// The id is set first through its property, which also resolves pVO before any price property
    /// is read.
    /// </summary>
    public override void EncodeDic(Dictionary<string, string> data)
    {
        this.id = int.Parse(data["id"]);
        this.storeCount = int.Parse(data["storeCount"]);
        this.caseCount = int.Parse(data["caseCount"]);
        this.oneDaySaleCount = int.Parse(data["oneDaySaleCount"]);
        this.oneDaySaleProfit = int.Parse(data["oneDaySaleProfit"]);
        this.totalSaleCount = int.Parse(data["totalSaleCount"]);
        this.purchaseCount = int.Parse(data["purchaseCount"]);
        this.caseBoxPos = data["caseBoxPos"];
        this.shelfTime = float.Parse(data["shelfTime"]);
        this.dataPrefs = LitJson.JsonMapper.ToObject<Dictionary<string, int>>(data["dataPrefs"]);
    }

    #endregion
}
