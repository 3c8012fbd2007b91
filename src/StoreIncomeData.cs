/*
 * Reports a store's daily income as two sets of figures, stored and live. The fixed fields keep a
 * day's costs as saved numbers, and FixedTurnover and FixedTotalCost read only those. CaseRent,
 * FloorRent, ClerkSalary and Tax recompute costs from current game state and effect managers on
 * every read, and Tax gets its rate from the bracket GetTaxInfoVO picks with the same live costs.
 * The JSON methods save and load only the stored fields.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoreIncomeData : BaseVO
{
    public int date;
    public int propsProfit;
    public int propsCost;
    public int fixedCaseRent;
    public int fixedFloorRent;
    public int fixedClerkSalary;
    public int fixedTax;

    /// <summary>
    /// Uses only saved costs, so the result does not change when game state changes later.
    /// </summary>
    public int FixedTurnover
    {
        get { return propsProfit - FixedTotalCost; }
    }

    /// <summary>
    /// Uses live costs, so two reads can differ if floors, cases, clerks or effects change in
    /// between.
    /// </summary>
    public int Turnover
    {
        get { return propsProfit - TotalCost; }
    }

    public int FixedTotalCost
    {
        get { return fixedCaseRent + fixedFloorRent + fixedClerkSalary + fixedTax + propsCost; }
    }

    public int TotalCost
    {
        get { return CaseRent + FloorRent + ClerkSalary + propsCost + Tax; }
    }

    public int Tax
    {
        get
        {//每类税种单独进行计算，只计算营业额（售货带来的利润）
            // Zero or negative sales profit pays no tax. Otherwise the bracket rate is adjusted by
            // store effects, clamped to [0, 0.95] and applied to profit minus live costs,
            // truncated and floored at 0; e.g. 400 taxable at an adjusted rate of 1.2 is clamped
            // to 0.95 and gives 380.
            if (propsProfit <= 0)
            {
                return 0;
            }
            int value = propsProfit - (CaseRent + FloorRent + ClerkSalary + propsCost);
            float tc = GetTaxInfoVO().taxRate;
            BaseSingle<StoreEffectExecuteManager>.GetInstance().Get总税费变化(ref tc);
            tc = Mathf.Clamp(tc, 0, 0.95f);
            return Mathf.Max((int)(value * tc), 0);
        }
    }

    /// <summary>
    /// Walks taxInfoDic in its enumeration order: an entry with profitValue -1 is returned as soon
    /// as it is reached, an entry at or below the amount clears the pick, and an entry above it is
    /// picked if nothing is picked yet, or ends the walk if something is. With thresholds 100, 500,
    /// 1000 and an amount of 300, 100 clears, 500 is picked and 1000 ends the walk, returning 500's
    /// entry. Returns null for an empty table or when the walk ends on a cleared pick.
    /// </summary>
    public TaxInfoVO GetTaxInfoVO()
    {
        int value = propsProfit - (CaseRent + FloorRent + ClerkSalary + propsCost);
        TaxInfoVO vo = null;
        foreach (TaxInfoVO tivo in BaseSingle<ConfigManager>.GetInstance().taxInfoDic.Values)
        {
            if (tivo.profitValue == -1)
            {
                vo = tivo;
                break;
            }
            else if (value < tivo.profitValue)
            {
                if (vo != null)
                {
                    break;
                }
                else
                {
                    vo = tivo;
                }
            }
            else
            {
                vo = null;
            }
        }
        return vo;
    }

    public int CaseRent
    {
        get
        {
            GameManager gm = BaseSingle<GameManager>.GetInstance();
            int rent = 0;
            // Every floor's case rent counts, but a front case's upkeep counts only while it is
            // active; the sum is floored at 0.
            foreach (StoreFloorEntityData sfeData in gm.GetStoreFloorEtyList())
            {
                rent += sfeData.CaseRent;
            }
            foreach (StoreFrontCaseEntityData sfceData in gm.GetStoreFrontCaseEtyList())
            {
                if (sfceData.IsActivity)
                {
                    rent += sfceData.Maintain;
                }
            }
            rent = Mathf.Max(rent, 0);
            return rent;
        }
    }

    public int ClerkSalary
    {
        get
        {
            List<ClerkData> clerkDataList = new List<ClerkData>(BaseSingle<GameManager>.GetInstance().GetClerkDic().Values);
            int salary = 0;
            foreach (ClerkData cdData in clerkDataList)
            {
                salary += cdData.Salary;
            }
            // The ratio starts at 1 as a multiplier the effect manager may change; e.g. total
            // salary 300 at a ratio of 0.8 rounds to 240.
            float ratio = 1;
            BaseSingle<StoreEffectExecuteManager>.GetInstance().Get人力成本变化(ref ratio);
            salary = Mathf.RoundToInt(salary * ratio);
            salary = Mathf.Max(salary, 0);
            return salary;
        }
    }

    public int FloorRent
    {
        get
        {
            GameManager gm = BaseSingle<GameManager>.GetInstance();
            int floorCount = gm.GetStoreFloorEtyList().Count;
            //建造楼层如果被限定到当前楼层，那进行-1操作
            if (BaseSingle<MyStoreManager>.GetInstance().GetBuildingStoreFloorEtyData() != null)
            {
                floorCount--;
            }
            // Tiers are read in dictionary order. Each tier whose floorCount is within the count
            // adds its rent once, and a higher tier stops the walk. The -1 tier charges its rent
            // for every floor beyond dic.Count - 1: with tiers 1, 2, 3, -1 and 5 floors, three
            // tiers add once and the -1 tier adds 2 times its rent.
            Dictionary<int, FloorInfoVO> dic = BaseSingle<ConfigManager>.GetInstance().floorInfoDic;
            int value = 0;
            foreach (FloorInfoVO vo in dic.Values)
            {
                if (floorCount >= vo.floorCount)
                {
                    if (vo.floorCount == -1)
                    {
                        value += (floorCount - (dic.Count - 1)) * vo.rentCost;
                        break;
                    }
                    else
                    {
                        value += vo.rentCost;
                    }
                }
                else
                {
                    break;
                }
            }
            float ratio = 1;
            int fixedValue = 0;
            BaseSingle<StoreEffectExecuteManager>.GetInstance().Get楼层总租金变化(ref fixedValue, ref ratio);
            // Effects scale the rent and then add a flat amount; e.g. 1000 at ratio 1.1 with -50
            // gives 1050. The hard-story doubling below comes after the floor at 0.
            value = (int)(value * ratio) + fixedValue;
            value = Mathf.Max(value, 0);
            //困难级别【双倍租金】
            if (BaseSingle<GameManager>.GetInstance().GameMode == GameModeType.StoryMode && BaseSingle<GameManager>.GetInstance().StoryDifficulty == StoryDifficultyType.困难)
            {
                value *= 2;
            }
            return value;
        }
    }

    /// <summary>
    /// Writes only the stored fields as strings; the live cost properties are not saved.
    /// </summary>
    public override string DecodeJson()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("date", date.ToString());
        dic.Add("propsProfit", this.propsProfit.ToString());
        dic.Add("fixedCaseRent", this.fixedCaseRent.ToString());
        dic.Add("fixedFloorRent", this.fixedFloorRent.ToString());
        dic.Add("fixedClerkSalary", this.fixedClerkSalary.ToString());
        dic.Add("fixedTax", this.fixedTax.ToString());
        dic.Add("propsCost", this.propsCost.ToString());
        return LitJson.JsonMapper.ToJson(dic);
    }

    public override void EncodeJson(string jsonData)
    {
        Dictionary<string, string> dic = LitJson.JsonMapper.ToObject<Dictionary<string, string>>(jsonData);
        this.EncodeDic(dic);
    }

    /// <summary>
    /// Every key must be present and parse as an int, or the indexer or int.Parse throws.
    /// </summary>
    public override void EncodeDic(Dictionary<string, string> data)
    {
        this.date = int.Parse(data["date"]);
        this.propsProfit = int.Parse(data["propsProfit"]);
        this.fixedCaseRent = int.Parse(data["fixedCaseRent"]);
        this.fixedFloorRent = int.Parse(data["fixedFloorRent"]);
        this.fixedClerkSalary = int.Parse(data["fixedClerkSalary"]);
        this.fixedTax = int.Parse(data["fixedTax"]);
        this.propsCost = int.Parse(data["propsCost"]);
    }

}
