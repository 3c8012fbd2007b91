/*
 * Builds random product combos for free mode from products grouped by supplier, in three passes
 * that share per-product quotas. comboCount holds each product's target and GetHasComboCount
 * counts the combos already holding it, so each pass fills only what earlier passes left. All
 * working state is static and reset at the start of each call, so the private helpers work only
 * while CreateFreePropsCombo runs.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 自由模式随机道具组合生成器(开启随机组合时，按自由模式重新分配后的供应商生成)。
/// Works like PropsComboCreator's first stages on the free mode's supplier groups: pairs within
/// one supplier, then pairs across suppliers, then a few triples; the result is the combo table
/// as JSON (the propsCombo table's format), which PropsComboManager reads back.
/// </summary>
public class FreePropsComboCreator
{
    /// <summary>
    /// 按供应商的效果
    /// </summary>
    private static Dictionary<int, string> effectDic;
    /// <summary>
    /// 三件组合的效果
    /// </summary>
    private static List<string> effectList;

    /// <summary>
    /// Combos keyed by their sorted id string, which is how duplicates are rejected.
    /// </summary>
    private static Dictionary<string, PropsComboVO> comboDic;
    /// <summary>
    /// Target number of combos per product id, raised between passes.
    /// </summary>
    private static Dictionary<int, int> comboCount;
    /// <summary>
    /// Last combo id handed out; ids start at 1 on each call.
    /// </summary>
    private static int index;

    /// <summary>
    /// 生成自由模式道具组合，返回组合表JSON
    /// </summary>
    /// <param name="classifyPropsDic"><供应商ID, 该供应商的商品></param>
    public static string CreateFreePropsCombo(Dictionary<int, List<StorePropsInfoData>> classifyPropsDic)
    {
        comboDic = new Dictionary<string, PropsComboVO>();
        comboCount = new Dictionary<int, int>();
        index = 0;

        // Effect strings keyed by supplier id. A cross-supplier pair uses one of its two
        // suppliers' entries, and only when both are missing does it get the string the
        // same-supplier pass uses.
        effectDic = new Dictionary<int, string>();
        effectDic.Add(1, "301,20");
        effectDic.Add(2, "304,1_20");
        effectDic.Add(3, "304,2_20");
        effectDic.Add(4, "304,4_20");
        effectDic.Add(5, "304,3_20");
        effectDic.Add(6, "302,5");
        effectDic.Add(7, "303,2");

        effectList = new List<string>();
        effectList.Add("301,40");
        effectList.Add("302,10");
        effectList.Add("303,4");

        // Every product with its (free mode) supplier.
        Dictionary<int, int> supplierOf = new Dictionary<int, int>();
        Dictionary<int, PropsVO> voOf = new Dictionary<int, PropsVO>();
        List<int> allList = new List<int>();
        foreach (KeyValuePair<int, List<StorePropsInfoData> > pair in classifyPropsDic)
        {
            foreach (StorePropsInfoData spiDA in pair.Value)
            {
                // Products without pVO are left out, and a product listed under several suppliers
                // keeps the supplier met first in this loop.
                if (spiDA.pVO == null || voOf.ContainsKey(spiDA.id))
                {
                    continue;
                }
                supplierOf[spiDA.id] = pair.Key;
                voOf[spiDA.id] = spiDA.pVO;
                allList.Add(spiDA.id);
            }
        }

        // 同供应商两两组合：正品最多4个，次品最多3个，废品不参加
        foreach (KeyValuePair<int, List<StorePropsInfoData> > pair in classifyPropsDic)
        {
            List<int> ids = new List<int>();
            foreach (StorePropsInfoData spiDA in pair.Value)
            {
                if (voOf.ContainsKey(spiDA.id))
                {
                    ids.Add(spiDA.id);
                    comboCount[spiDA.id] = GetTarget(voOf[spiDA.id].level, 4, 3);
                }
            }
            // The supplier's own ids serve as both products and partners, so this pass never pairs
            // across suppliers.
            CreatePairCombo(ids, ids, supplierOf, true);
        }

        // 不同供应商交叉组合：正品总数到10，次品到6
        foreach (int id in allList)
        {
            // These targets are totals: a level 1 product already in 4 same-supplier pairs may
            // join up to 6 more here.
            comboCount[id] = GetTarget(voOf[id].level, 10, 6);
        }
        CreatePairCombo(allList, allList, supplierOf, false);

        // 三件组合：每个正品再加1个
        foreach (int id in allList)
        {
            if (voOf[id].level == 1)
            {
                // Only level 1 products get one more slot; level 2 partners in triples need room
                // left over from the pair passes.
                comboCount[id] = comboCount[id] + 1;
            }
        }
        CreateTripleCombo(allList, voOf);

        List<PropsComboVO> list = new List<PropsComboVO>(comboDic.Values);
        // Sorting by id puts the combos in the order they were created.
        list.Sort((a, b) => a.id.CompareTo(b.id));
        string str = GameDataUtility.DecodeJsonList(list);
        comboDic = null;
        comboCount = null;
        return str;
    }

    private static int GetTarget(int level, int lv1, int lv2)
    {
        if (level == 1)
        {
            return lv1;
        }
        if (level == 2)
        {
            return lv2;
        }
        return 0;
    }

    /// <summary>
    /// 两两组合；sameSupplier为真时只配同供应商，否则只配不同供应商
    /// </summary>
    private static void CreatePairCombo(List<int> pList, List<int> partnerList, Dictionary<int, int> supplierOf, bool sameSupplier)
    {
        List<int> ids = new List<int>();
        foreach (int p in pList)
        {
            // Remaining slots are the target minus the combos already holding p; this can already
            // be zero when partners used up p's slots earlier.
            int count = comboCount[p] - GetHasComboCount(p);
            List<int> tmpList = new List<int>(partnerList);
            tmpList.Remove(p);
            while (count > 0 && tmpList.Count > 0)
            {
                // Each candidate is tried once per product, whether it is taken or not.
                int pid = tmpList[UnityEngine.Random.Range(0, tmpList.Count)];
                tmpList.Remove(pid);
                // A partner with no free slots, or on the wrong side of the supplier test, is
                // dropped for this product.
                if (comboCount[pid] <= GetHasComboCount(pid) || (supplierOf[pid] == supplierOf[p]) != sameSupplier)
                {
                    continue;
                }
                ids.Clear();
                ids.Add(p);
                ids.Add(pid);
                string effect;
                if (sameSupplier)
                {
                    effect = "301,10";
                }
                else
                {
                    effect = GetEffectStr(supplierOf[p], supplierOf[pid]);
                }
                // count drops only when a new combo is stored; a pair already created in the other
                // order is skipped without using a slot.
                if (AddCombo(ids, effect))
                {
                    count--;
                }
            }
        }
    }

    /// <summary>
    /// 三件组合：一个正品与另外两个有余量的商品
    /// </summary>
    private static void CreateTripleCombo(List<int> allList, Dictionary<int, PropsVO> voOf)
    {
        List<int> ids = new List<int>();
        foreach (int p in allList)
        {
            if (voOf[p].level != 1)
            {
                continue;
            }
            // Only level 1 products start triples; partners must not be level 3 and must have
            // slots left when the candidate list is built.
            int count = comboCount[p] - GetHasComboCount(p);
            List<int> tmpList = new List<int>();
            foreach (int pid in allList)
            {
                if (pid != p && voOf[pid].level != 3 && comboCount[pid] > GetHasComboCount(pid))
                {
                    tmpList.Add(pid);
                }
            }
            // Each loop pass removes one candidate, so the loop ends after count triples or when
            // fewer than two candidates remain.
            while (count > 0 && tmpList.Count >= 2)
            {
                int pid1 = tmpList[UnityEngine.Random.Range(0, tmpList.Count)];
                // pid1 is removed so that pid2 differs from it; pid2 stays in the list and can be
                // picked again for a later triple.
                tmpList.Remove(pid1);
                int pid2 = tmpList[UnityEngine.Random.Range(0, tmpList.Count)];
                ids.Clear();
                ids.Add(p);
                ids.Add(pid1);
                ids.Add(pid2);
                if (AddCombo(ids, effectList[UnityEngine.Random.Range(0, effectList.Count)]))
                {
                    count--;
                }
            }
        }
    }

    /// <summary>
    /// 添加组合；同一组合已存在时不加
    /// </summary>
    private static bool AddCombo(List<int> ids, string effect)
    {
        List<int> comboIDList = new List<int>(ids);
        // Sorted so the flag does not depend on the order of the products.
        comboIDList.Sort();
        // Example: products 7, 3 and 5 in any order sort to 3, 5, 7, so the same three products
        // always map to one key.
        string flag = BaseVO.ListToString<int>(comboIDList, ",");
        if (comboDic.ContainsKey(flag))
        {
            return false;
        }
        index++;
        PropsComboVO vo = new PropsComboVO();
        vo.id = index;
        vo.comboIDList = comboIDList;
        vo.comboFlag = flag;
        vo.effect = new BaseEffectData();
        vo.effect.EncodeEffectValue(effect);
        comboDic.Add(flag, vo);
        return true;
    }

    /// <summary>
    /// 两个供应商的效果中随机一个
    /// </summary>
    private static string GetEffectStr(int id1, int id2)
    {
        List<string> tmpList = new List<string>();
        string str;
        if (effectDic.TryGetValue(id1, out str))
        {
            tmpList.Add(str);
        }
        if (effectDic.TryGetValue(id2, out str))
        {
            tmpList.Add(str);
        }
        // When neither supplier has an entry, the pair gets the same effect as same-supplier
        // pairs.
        if (tmpList.Count <= 0)
        {
            return "301,10";
        }
        return tmpList[UnityEngine.Random.Range(0, tmpList.Count)];
    }

    /// <summary>
    /// 已经包含该道具的组合数量
    /// </summary>
    private static int GetHasComboCount(int pID)
    {
        int c = 0;
        foreach (PropsComboVO vo in comboDic.Values)
        {
            if (vo.comboIDList.Contains(pID))
            {
                c++;
            }
        }
        return c;
    }
}
