/*
 * Builds a random table of prop combos and hands it to ConfigManager. Each combo is a pair or
 * triple of prop ids with one effect. CreatePropsCombo resets the shared static state, adds five
 * fixed pairs, then runs the generator methods in a fixed order over the props grouped by supplier
 * in ConfigManager.propsSupplierDic. Before each pass it sets per-prop quotas in comboCount. Every
 * generator picks random partners, keys a candidate by its sorted ids, skips keys already in
 * comboDic, and adds new combos with ids from GetComboIndex. Where a pass subtracts
 * GetHasComboCount, the quota caps a prop's total across all passes so far, not just that pass.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 道具组合生成器
/// </summary>
public class PropsComboCreator
{
    /// <summary>
    /// 字典，<组合标识,PropsComboVO>
    /// </summary>
    private static Dictionary<string, PropsComboVO> comboDic;

    /// <summary>
    /// 道具与出现组合次数
    /// </summary>
    private static Dictionary<int, int> comboCount;

    /// <summary>
    /// 道具ID索引
    /// </summary>
    private static int index;

    /// <summary>
    /// 按类型(利损型)随机效果
    /// </summary>
    private static Dictionary<int, string> effectDIc;
    /// <summary>
    /// 按类型(牺牲型)随机效果
    /// </summary>
    private static List<string> effectList;

    /// <summary>
    /// Entry point, and it must run before any other member here, since it creates comboDic and
    /// comboCount and resets index. Each call builds a fresh random table and replaces the contents
    /// of ConfigManager.propsComboDic.
    /// </summary>
    public static void CreatePropsCombo()
    {
        comboDic = new Dictionary<string, PropsComboVO>();
        comboCount = new Dictionary<int, int>();
        // Resetting index makes the next id 1, so the five default combos take ids 1 to 5.
        index = 0;

        // Keyed by supplier id: CreatePropsCombo2 looks up both partners' supplier ids here, and
        // CreatePropsCombo6 draws from all seven values at random.
        effectDIc = new Dictionary<int, string>();
        effectDIc.Add(1, "301,20");
        effectDIc.Add(2, "304,1_20");
        effectDIc.Add(3, "304,2_20");
        effectDIc.Add(4, "304,4_20");
        effectDIc.Add(5, "304,3_20");
        effectDIc.Add(6, "302,5");
        effectDIc.Add(7, "303,2");

        // Pool for the triple generators CreatePropsCombo3, 5 and 7, which each draw one of these
        // three strings at random per combo.
        effectList = new List<string>();
        effectList.Add("301,40");
        effectList.Add("302,10");
        effectList.Add("303,4");



        //创建默认组合，
        CreateDefaultPropsCombo();

        //获取所有道具 <供应商，List<道具>>
        Dictionary<int, List<PropsVO>> pDic = BaseSingle<ConfigManager>.GetInstance().propsSupplierDic;

        // tmpList and allList are scratch lists reused by every pass below. Each pass clears and
        // refills them, and CreatePropsCombo3 removes items from tmpList, so their contents only
        // hold within one pass.
        List<PropsVO> tmpList = new List<PropsVO>();

        List<PropsVO> allList = new List<PropsVO>();

        //暗器合同6+ 新增组合
        foreach (int key in pDic.Keys)
        {
            //去除废品组
            if (key <= 0)
            {
                continue;
            }

            //获取所有供应商同品道具
            tmpList.Clear();
            tmpList.AddRange(pDic[key]);
            foreach (PropsVO vo in tmpList)
            {
                // These quotas are totals. CreatePropsCombo subtracts the combos that already
                // contain the prop, defaults included, so a level-1 prop already in one default
                // pair can join at most three more.
                if (vo.level == 1)
                {
                    //单一供应商同品数量最多4个
                    comboCount[vo.id] = 4;
                }
                else if (vo.level == 2)
                {
                    //单一供应商同品数量最多3个
                    comboCount[vo.id] = 3;
                }
                else
                {
                    //单一供应商废品数量为0
                    comboCount[vo.id] = 0;
                }
            }

            // Pairs props of this one supplier with each other. The method works on a copy, so
            // tmpList is unchanged when it is appended to allList.
            CreatePropsCombo(tmpList);

            allList.AddRange(tmpList);
        }
        //暗器合同7，新增组合
        //所有供应商正品和次品交叉生成
        foreach (PropsVO pvo in allList)
        {
            // Quotas of 10 and 6 give room on top of the pairs already made. A level-3 quota of 0
            // keeps those props out both as owner and as partner, because 0 is never above an
            // existing count.
            if (pvo.level == 1)
            {
                comboCount[pvo.id] = 10;
            }
            else if (pvo.level == 2)
            {
                comboCount[pvo.id] = 6;
            }
            else
            {
                comboCount[pvo.id] = 0;
            }
        }
        // allList now holds every prop of all positive-key suppliers, and CreatePropsCombo2 only
        // pairs props from different suppliers.
        CreatePropsCombo2(allList);

        //暗器合同8，新增组合
        //供应商同品和不同供应商同品合成，
        //如上条同品存在，废品不能出现在上条中
        //类型为减速
        foreach (int key in pDic.Keys)
        {
            //去除废品组
            if (key <= 0)
            {
                continue;
            }

            //获取所有供应商同品道具
            tmpList.Clear();
            tmpList.AddRange(pDic[key]);
            // allList is refilled per supplier with that supplier's level-3 props only; they
            // become the triple owners.
            allList.Clear();
            foreach (PropsVO vo in tmpList)
            {
                if (vo.level == 1)
                {
                    // Indexing without a check works because every prop of a positive-key supplier
                    // got an entry in the two passes above. The +1 opens room for one more combo:
                    // a level-1 prop that reached 10 in the cross-supplier pass can join one
                    // triple here.
                    comboCount[vo.id] = comboCount[vo.id] + 1;
                }
                else if (vo.level == 2)
                {
                    comboCount[vo.id] = comboCount[vo.id] + 1;
                }
                else
                {
                    // The level-3 quota is set, not raised, to 2, so each such prop anchors at
                    // most two triples.
                    comboCount[vo.id] = 2;
                    allList.Add(vo);
                }
            }
            // CreatePropsCombo3 strips the level-3 props from tmpList, leaving only this
            // supplier's level 1 and 2 props as partners.
            CreatePropsCombo3(allList, tmpList);
        }

        //暗器合同9，新增组合
        //供应商正品与不同供应商正品合成
        //类型为攻击
        foreach (int key in pDic.Keys)
        {
            //去除废品组
            if (key <= 0)
            {
                continue;
            }

            //获取所有供应商同品道具
            tmpList.Clear();
            tmpList.AddRange(pDic[key]);
            allList.Clear();
            foreach (PropsVO vo in tmpList)
            {
                //检索正品
                if (vo.level == 1)
                {
                    // Only level-1 props are passed. Quotas stay as the previous pass left them,
                    // so a prop joins a triple here only if it still has room under 11.
                    allList.Add(vo);
                }
            }
            CreatePropsCombo4(allList);
        }

        //暗器合同10，新增组合
        //正品和次品交叉生成，存在任何正品都可加成
        //类型为锁格子
        allList.Clear();
        foreach (int key in pDic.Keys)
        {
            //去除废品组
            if (key <= 0)
            {
                continue;
            }

            //获取所有供应商同品道具
            tmpList.Clear();
            tmpList.AddRange(pDic[key]);
            allList.AddRange(tmpList);

            // After this loop the totals are 10+1+2 = 13 for level 1, 6+1 = 7 for level 2 and 2+3
            // = 5 for level 3.
            foreach (PropsVO vo in tmpList)
            {
                if (vo.level == 1)
                {
                    comboCount[vo.id] = comboCount[vo.id] + 2;
                }
                else if (vo.level == 2)
                {

                }
                else if (vo.level == 3)
                {
                    comboCount[vo.id] = comboCount[vo.id] + 3;
                }
            }
        }
        // Builds triples whose three props come from three different suppliers, drawn from all
        // positive-key props.
        CreatePropsCombo5(allList);


        //暗器合同11，新增组合
        //所有道具生成组合，主副道具均为暗器或废品
        //所有类型
        allList.Clear();
        tmpList.Clear();
        // Props under keys of 0 or below, skipped by every pass so far, go to allList as owners.
        // All other props go to tmpList as partners.
        foreach (int key in pDic.Keys)
        {
            if (key <= 0)
            {
                allList.AddRange(pDic[key]);
            }
            else
            {
                tmpList.AddRange(pDic[key]);
            }
        }
        // For CreatePropsCombo6 these values are the number of new pairs to add per owner, not a
        // cap on its total, because that method does not subtract existing combos.
        foreach (PropsVO vo in allList)
        {
            if (vo.level == 1)
            {
                comboCount[vo.id] = 20;
            }
            else if (vo.level == 2)
            {
                comboCount[vo.id] = 15;
            }
            else if (vo.level == 3)
            {
                comboCount[vo.id] = 0;
            }
        }
        CreatePropsCombo6(allList, tmpList);

        //暗器合同12，新增组合
        //废品主副with废品主副
        //类型为守护特殊
        for (int i = allList.Count - 1; i >= 0; i--)
        {
            if (allList[i].level == 3)
            {
                comboCount[allList[i].id] = 5;
                continue;
            }
            allList.RemoveAt(i);
        }
        //49个， 3/7为暗器和废品固定组合，不需要配置
        CreatePropsCombo7(allList, tmpList);



        // Drops the combos flagged "1,2", "1,3" and "2,3" if they exist; Dictionary.Remove returns
        // false instead of throwing on an absent key. Removed combos leave gaps in the id
        // sequence.
        comboDic.Remove("1,2");
        comboDic.Remove("1,3");
        comboDic.Remove("2,3");

        Dictionary<int, PropsComboVO> d2 = BaseSingle<ConfigManager>.GetInstance().propsComboDic;
        // The config table is cleared and refilled keyed by combo id. GetComboIndex never repeats
        // an id within a run, so Add meets no duplicate, and CreatePropsComboUtility runs only
        // once the table is complete.
        d2.Clear();
        foreach (PropsComboVO cvo in comboDic.Values)
        {
            d2.Add(cvo.id, cvo);
        }
        BaseSingle<ConfigManager>.GetInstance().CreatePropsComboUtility();
    }

    /// <summary>
    /// 创建默认道具组合
    /// </summary>
    public static void CreateDefaultPropsCombo()
    {
        // One BaseEffectData instance is shared by all five default combos, so a change to it
        // through one combo shows in all of them.
        BaseEffectData effectData = new BaseEffectData();
        effectData.EncodeEffectValue("301,10");

        //基础组合，4+5，5+7，12+13，13+14，13+15
        PropsComboVO vo = new PropsComboVO();
        // Relies on comboDic having been created by CreatePropsCombo. Add throws on a repeated
        // flag, so these five pairs must stay distinct.
        vo.id = GetComboIndex();
        vo.comboIDList = new List<int>();
        vo.comboIDList.Add(4);
        vo.comboIDList.Add(5);
        vo.comboIDList.Sort();
        vo.comboFlag = BaseVO.ListToString<int>(vo.comboIDList, ",");
        vo.effect = effectData;
        comboDic.Add(vo.comboFlag, vo);

        vo = new PropsComboVO();
        vo.id = GetComboIndex();
        vo.comboIDList = new List<int>();
        vo.comboIDList.Add(5);
        vo.comboIDList.Add(7);
        vo.comboIDList.Sort();
        vo.comboFlag = BaseVO.ListToString<int>(vo.comboIDList, ",");
        vo.effect = effectData;
        comboDic.Add(vo.comboFlag, vo);


        vo = new PropsComboVO();
        vo.id = GetComboIndex();
        vo.comboIDList = new List<int>();
        vo.comboIDList.Add(13);
        vo.comboIDList.Add(12);
        // Sorting turns 13,12 into 12,13. This matches the order every generator uses when it
        // checks for an existing flag.
        vo.comboIDList.Sort();
        vo.comboFlag = BaseVO.ListToString<int>(vo.comboIDList, ",");
        vo.effect = effectData;
        comboDic.Add(vo.comboFlag, vo);

        vo = new PropsComboVO();
        vo.id = GetComboIndex();
        vo.comboIDList = new List<int>();
        vo.comboIDList.Add(13);
        vo.comboIDList.Add(14);
        vo.comboIDList.Sort();
        vo.comboFlag = BaseVO.ListToString<int>(vo.comboIDList, ",");
        vo.effect = effectData;
        comboDic.Add(vo.comboFlag, vo);

        vo = new PropsComboVO();
        vo.id = GetComboIndex();
        vo.comboIDList = new List<int>();
        vo.comboIDList.Add(13);
        vo.comboIDList.Add(15);
        vo.comboIDList.Sort();
        vo.comboFlag = BaseVO.ListToString<int>(vo.comboIDList, ",");
        vo.effect = effectData;
        comboDic.Add(vo.comboFlag, vo);
    }

    /// <summary>
    /// 暗器合同6，新增组合
    /// </summary>
    public static void CreatePropsCombo(List<PropsVO> pList)
    {
        PropsComboVO vo;
        List<PropsVO> tmpList;
        PropsVO pvo;
        int count;

        List<int> ids = new List<int>();


        // All pairs made by one call share this single effect instance.
        BaseEffectData effectData = new BaseEffectData();
        effectData.EncodeEffectValue("301,10");

        foreach (PropsVO p in pList)
        {
            // count is the room left under the prop's total quota. It is zero or negative when
            // earlier combos have used it up, and then the loop does not run.
            count = comboCount[p.id] - GetHasComboCount(p.id);

            // Candidates are a copy without p, so a prop never pairs with itself and pList is left
            // unchanged.
            tmpList = new List<PropsVO>(pList);
            tmpList.Remove(p);

            // Each round removes one candidate, so the loop ends when count new pairs exist or
            // when the candidates run out; the second case is logged.
            while (count > 0)
            {
                if (tmpList.Count <= 0)
                {
                    Debug.Log("(1)id: " + p.id + "   count: " + GetHasComboCount(p.id) + "/" + comboCount[p.id] + "   lv: " + p.level);
                    break;
                }

                //随机一个道具ID，根据规则判断是否为有效组合
                //不需要存在与数值类型相关的规则
                pvo = tmpList[UnityEngine.Random.Range(0, tmpList.Count)];
                // The candidate is removed whether or not it is used, so it is tried at most once
                // for this owner.
                tmpList.Remove(pvo);
                ids.Clear();
                // The partner also needs room under its own quota. The count is taken live, so
                // pairs made earlier in this same call are included.
                if (comboCount[pvo.id] <= GetHasComboCount(pvo.id))
                {
                    continue;
                }

                ids.Add(p.id);
                ids.Add(pvo.id);
                // Sorting makes the flag independent of pick order, so A with B and B with A map
                // to the same key.
                ids.Sort();
                if (comboDic.ContainsKey(BaseVO.ListToString<int>(ids, ",")))
                {
                    continue;
                }


                vo = new PropsComboVO();
                vo.id = GetComboIndex();
                vo.comboIDList = new List<int>();
                vo.comboIDList.Add(p.id);
                vo.comboIDList.Add(pvo.id);
                vo.comboIDList.Sort();
                vo.comboFlag = BaseVO.ListToString<int>(vo.comboIDList, ",");
                vo.effect = effectData;

                comboDic.Add(vo.comboFlag, vo);

                count--;
            }
        }
    }
    /// <summary>
    /// 暗器合同7，新增组合
    /// </summary>
    public static void CreatePropsCombo2(List<PropsVO> pList)
    {
        PropsComboVO vo;
        List<PropsVO> tmpList;
        PropsVO pvo;
        int count;

        List<int> ids = new List<int>();


        foreach (PropsVO p in pList)
        {
            count = comboCount[p.id] - GetHasComboCount(p.id);

            tmpList = new List<PropsVO>(pList);
            tmpList.Remove(p);

            while (count > 0)
            {
                if (tmpList.Count <= 0)
                {
                    Debug.Log("(2)id: " + p.id + "   count: " + GetHasComboCount(p.id) + "/" + comboCount[p.id] + "   lv: " + p.level);
                    break;
                }

                //随机一个道具ID，根据规则判断是否为有效组合
                //需要存在与数值类型相关的规则
                pvo = tmpList[UnityEngine.Random.Range(0, tmpList.Count)];
                tmpList.Remove(pvo);
                ids.Clear();
                // Same-supplier partners are rejected here; those pairs came from CreatePropsCombo
                // in the earlier pass.
                if (comboCount[pvo.id] <= GetHasComboCount(pvo.id) || pvo.supplierID == p.supplierID)
                {
                    continue;
                }

                ids.Add(p.id);
                ids.Add(pvo.id);
                ids.Sort();
                if (comboDic.ContainsKey(BaseVO.ListToString<int>(ids, ",")))
                {
                    continue;
                }


                vo = new PropsComboVO();
                vo.id = GetComboIndex();
                vo.comboIDList = new List<int>();
                vo.comboIDList.Add(p.id);
                vo.comboIDList.Add(pvo.id);
                vo.comboIDList.Sort();
                vo.comboFlag = BaseVO.ListToString<int>(vo.comboIDList, ",");

                BaseEffectData effectData = new BaseEffectData();
                // Each combo gets its own effect. Its string comes at random from the effectDIc
                // entry of either prop's supplier.
                effectData.EncodeEffectValue(GetEffectStr(p.supplierID, pvo.supplierID));
                vo.effect = effectData;

                comboDic.Add(vo.comboFlag, vo);

                count--;
            }
        }
    }
    /// <summary>
    /// 暗器合同8，新增组合
    /// </summary>
    private static void CreatePropsCombo3(List<PropsVO> pList, List<PropsVO> pList2)
    {
        PropsComboVO vo;
        List<PropsVO> tmpList;
        List<PropsVO> tmpList2;
        PropsVO pvo;
        PropsVO pvo2;
        int count;

        // Removes the owners from pList2, which is the caller's list and not a copy. Afterwards it
        // holds only partner candidates.
        for (int i = 0; i < pList.Count; i++)
        {
            pList2.Remove(pList[i]);
        }


        List<int> ids = new List<int>();

        foreach (PropsVO p in pList)
        {
            count = comboCount[p.id] - GetHasComboCount(p.id);

            tmpList = new List<PropsVO>(pList2);

            // Every failed round removes pvo from tmpList, either at once or when no second
            // partner fits, so the loop ends. After a success pvo stays in tmpList and can be
            // picked again with a different second partner.
            while (count > 0)
            {
                if (tmpList.Count <= 0)
                {
                    Debug.Log("(3)id: " + p.id + "   count: " + GetHasComboCount(p.id) + "/" + comboCount[p.id] + "   lv: " + p.level);
                    break;
                }

                ids.Clear();
                ids.Add(p.id);

                pvo = tmpList[UnityEngine.Random.Range(0, tmpList.Count)];
                //防止重复取值，无论是否符合生成规则
                if (comboCount[pvo.id] <= GetHasComboCount(pvo.id))
                {
                    tmpList.Remove(pvo);
                    continue;
                }

                ids.Add(pvo.id);
                // The second partner comes from the candidates other than pvo. A rejected one is
                // dropped from tmpList2 only, so it stays available for later first picks.
                tmpList2 = new List<PropsVO>(tmpList);
                tmpList2.Remove(pvo);
                while (true)
                {
                    if (tmpList2.Count <= 0)
                    {
                        tmpList.Remove(pvo);
                        // The jump skips creating the combo and decrementing count, and returns to
                        // the outer loop with pvo gone.
                        goto continueFirst;
                    }

                    pvo2 = tmpList2[UnityEngine.Random.Range(0, tmpList2.Count)];
                    //防止重复取值，无论是否符合生成规则
                    if (comboCount[pvo2.id] <= GetHasComboCount(pvo2.id))
                    {
                        tmpList2.Remove(pvo2);
                        continue;
                    }

                    ids.Add(pvo2.id);
                    // ids now holds p, pvo and pvo2 sorted. If that triple already exists, pvo2 is
                    // taken back out by value and another is tried.
                    ids.Sort();
                    if (comboDic.ContainsKey(BaseVO.ListToString<int>(ids, ",")) == false)
                    {
                        break;
                    }
                    ids.Remove(pvo2.id);
                    tmpList2.Remove(pvo2);
                }


                vo = new PropsComboVO();
                vo.id = GetComboIndex();
                vo.comboIDList = new List<int>();
                // ids is already sorted, so comboIDList and the flag keep the same order the
                // duplicate check used.
                vo.comboIDList.AddRange(ids);
                vo.comboFlag = BaseVO.ListToString<int>(vo.comboIDList, ",");

                BaseEffectData effectData = new BaseEffectData();
                // Each triple draws its own effect from effectList.
                effectData.EncodeEffectValue(effectList[UnityEngine.Random.Range(0, effectList.Count)]);
                vo.effect = effectData;

                comboDic.Add(vo.comboFlag, vo);

                count--;

            continueFirst:
                continue;
            }
        }
    }
    /// <summary>
    /// 暗器合同9，新增组合
    /// </summary>
    private static void CreatePropsCombo4(List<PropsVO> pList)
    {
        PropsComboVO vo;
        List<PropsVO> tmpList;
        List<PropsVO> tmpList2;
        PropsVO pvo;
        PropsVO pvo2;
        int count;

        // All triples from one call share this one effect instance.
        BaseEffectData effectData = new BaseEffectData();
        effectData.EncodeEffectValue("302,10");

        List<int> ids = new List<int>();

        foreach (PropsVO p in pList)
        {
            count = comboCount[p.id] - GetHasComboCount(p.id);

            // Owner and partners all come from the same list, here the level-1 props of one
            // supplier.
            tmpList = new List<PropsVO>(pList);
            tmpList.Remove(p);

            while (count > 0)
            {
                if (tmpList.Count <= 0)
                {
                    Debug.Log("(4)id: " + p.id + "   count: " + GetHasComboCount(p.id) + "/" + comboCount[p.id] + "   lv: " + p.level);
                    break;
                }

                ids.Clear();
                ids.Add(p.id);

                pvo = tmpList[UnityEngine.Random.Range(0, tmpList.Count)];
                //防止重复取值，无论是否符合生成规则
                if (comboCount[pvo.id] <= GetHasComboCount(pvo.id))
                {
                    tmpList.Remove(pvo);
                    continue;
                }

                ids.Add(pvo.id);
                tmpList2 = new List<PropsVO>(tmpList);
                tmpList2.Remove(pvo);
                // Same triple search as CreatePropsCombo3, but both partners come from pList too.
                while (true)
                {
                    if (tmpList2.Count <= 0)
                    {
                        tmpList.Remove(pvo);
                        goto continueFirst;
                    }

                    pvo2 = tmpList2[UnityEngine.Random.Range(0, tmpList2.Count)];
                    //防止重复取值，无论是否符合生成规则
                    if (comboCount[pvo2.id] <= GetHasComboCount(pvo2.id))
                    {
                        tmpList2.Remove(pvo2);
                        continue;
                    }

                    ids.Add(pvo2.id);
                    ids.Sort();
                    if (comboDic.ContainsKey(BaseVO.ListToString<int>(ids, ",")) == false)
                    {
                        break;
                    }
                    ids.Remove(pvo2.id);
                    tmpList2.Remove(pvo2);
                }


                vo = new PropsComboVO();
                vo.id = GetComboIndex();
                vo.comboIDList = new List<int>();
                vo.comboIDList.AddRange(ids);
                vo.comboFlag = BaseVO.ListToString<int>(vo.comboIDList, ",");
                vo.effect = effectData;

                comboDic.Add(vo.comboFlag, vo);

                count--;

            continueFirst:
                continue;
            }
        }
    }
    /// <summary>
    /// 暗器合同10，新增组合
    /// </summary>
    private static void CreatePropsCombo5(List<PropsVO> pList)
    {
        PropsComboVO vo;
        List<PropsVO> tmpList;
        List<PropsVO> tmpList2;
        PropsVO pvo;
        PropsVO pvo2;
        int count;

        List<int> ids = new List<int>();
        List<int> ids2 = new List<int>();


        foreach (PropsVO p in pList)
        {
            count = comboCount[p.id] - GetHasComboCount(p.id);

            tmpList = new List<PropsVO>(pList);
            tmpList.Remove(p);

            while (count > 0)
            {
                if (tmpList.Count <= 0)
                {
                    Debug.Log("(5)id: " + p.id + "   count: " + GetHasComboCount(p.id) + "/" + comboCount[p.id] + "   lv: " + p.level);
                    break;
                }

                ids.Clear();
                ids.Add(p.id);

                ids2.Clear();
                // ids2 collects the supplier ids of the props chosen so far. Both partners must
                // come from suppliers not yet in it, so each triple spans three suppliers.
                ids2.Add(p.supplierID);

                pvo = tmpList[UnityEngine.Random.Range(0, tmpList.Count)];
                //防止重复取值，无论是否符合生成规则
                if (comboCount[pvo.id] <= GetHasComboCount(pvo.id) || ids2.Contains(pvo.supplierID))
                {
                    tmpList.Remove(pvo);
                    continue;
                }
                //组合中不能有两个不同的暗器
                if (p.level == 3 && pvo.level == 3)
                {
                    tmpList.Remove(pvo);
                    continue;
                }

                // Here pvo has a new supplier and, when p is level 3, is not level 3 itself.
                // Adding its supplier to ids2 forces pvo2 to differ from both.
                ids.Add(pvo.id);
                ids2.Add(pvo.supplierID);
                tmpList2 = new List<PropsVO>(tmpList);
                tmpList2.Remove(pvo);
                while (true)
                {
                    if (tmpList2.Count <= 0)
                    {
                        // ids2 is cleared and refilled at the top of the loop, so the supplier
                        // added for a discarded pvo does not carry over.
                        tmpList.Remove(pvo);
                        goto continueFirst;
                    }

                    pvo2 = tmpList2[UnityEngine.Random.Range(0, tmpList2.Count)];
                    //防止重复取值，无论是否符合生成规则
                    if (comboCount[pvo2.id] <= GetHasComboCount(pvo2.id) || ids2.Contains(pvo2.supplierID))
                    {
                        tmpList2.Remove(pvo2);
                        continue;
                    }
                    //组合中不能有两个不同的暗器
                    if (p.level == 3 && pvo2.level == 3)
                    {
                        tmpList2.Remove(pvo2);
                        continue;
                    }

                    ids.Add(pvo2.id);
                    ids.Sort();
                    if (comboDic.ContainsKey(BaseVO.ListToString<int>(ids, ",")) == false)
                    {
                        break;
                    }
                    ids.Remove(pvo2.id);
                    tmpList2.Remove(pvo2);
                }


                vo = new PropsComboVO();
                vo.id = GetComboIndex();
                vo.comboIDList = new List<int>();
                vo.comboIDList.AddRange(ids);
                vo.comboFlag = BaseVO.ListToString<int>(vo.comboIDList, ",");

                BaseEffectData effectData = new BaseEffectData();
                effectData.EncodeEffectValue(effectList[UnityEngine.Random.Range(0, effectList.Count)]);
                vo.effect = effectData;

                comboDic.Add(vo.comboFlag, vo);

                count--;

            continueFirst:
                continue;
            }
        }
    }
    /// <summary>
    /// 暗器合同11，新增组合
    /// </summary>
    private static void CreatePropsCombo6(List<PropsVO> pList, List<PropsVO> pList2)
    {
        PropsComboVO vo;
        List<PropsVO> tmpList;
        PropsVO pvo;
        int count;

        List<int> ids = new List<int>();

        List<string> effectValueList = new List<string>(effectDIc.Values);


        foreach (PropsVO p in pList)
        {
            // count is the quota itself, not quota minus existing combos. Each owner tries to add
            // that many new pairs however many it already has.
            count = comboCount[p.id];

            // Partners come from pList2, the positive-key props, and their own quotas are not
            // checked here.
            tmpList = new List<PropsVO>(pList2);

            while (count > 0)
            {
                if (tmpList.Count <= 0)
                {
                    Debug.Log("(6)id: " + p.id + "   count: " + GetHasComboCount(p.id) + "/" + comboCount[p.id] + "   lv: " + p.level);
                    break;
                }

                //随机一个道具ID，根据规则判断是否为有效组合
                pvo = tmpList[UnityEngine.Random.Range(0, tmpList.Count)];
                tmpList.Remove(pvo);
                // Level-3 partners are skipped. The candidate has already been removed, so it is
                // not drawn again.
                if (pvo.level == 3)
                {
                    continue;
                }

                ids.Clear();
                ids.Add(p.id);
                ids.Add(pvo.id);
                ids.Sort();
                if (comboDic.ContainsKey(BaseVO.ListToString<int>(ids, ",")))
                {
                    continue;
                }


                vo = new PropsComboVO();
                vo.id = GetComboIndex();
                vo.comboIDList = new List<int>();
                vo.comboIDList.Add(p.id);
                vo.comboIDList.Add(pvo.id);
                vo.comboIDList.Sort();
                vo.comboFlag = BaseVO.ListToString<int>(vo.comboIDList, ",");

                BaseEffectData effectData = new BaseEffectData();
                // The effect is drawn from all effectDIc values, with no regard to supplier.
                effectData.EncodeEffectValue(effectValueList[UnityEngine.Random.Range(0, effectValueList.Count)]);
                vo.effect = effectData;

                comboDic.Add(vo.comboFlag, vo);

                count--;
            }
        }
    }
    /// <summary>
    /// 暗器合同12，新增组合
    /// </summary>
    private static void CreatePropsCombo7(List<PropsVO> pList, List<PropsVO> pList2)
    {
        PropsComboVO vo;
        List<PropsVO> tmpList;
        List<PropsVO> tmpList2;
        PropsVO pvo;
        PropsVO pvo2;
        int count;

        List<int> ids = new List<int>();

        foreach (PropsVO p in pList)
        {
            // As in CreatePropsCombo6, count is the number of new triples to add, not a total cap.
            count = comboCount[p.id];

            tmpList = new List<PropsVO>(pList2);

            while (count > 0)
            {
                if (tmpList.Count <= 0)
                {
                    Debug.Log("(7)id: " + p.id + "   count: " + GetHasComboCount(p.id) + "/" + comboCount[p.id] + "   lv: " + p.level);
                    break;
                }
                ids.Clear();
                ids.Add(p.id);

                pvo = tmpList[UnityEngine.Random.Range(0, tmpList.Count)];
                //防止重复取值，无论是否符合生成规则
                if (pvo.level == 3)
                {
                    tmpList.Remove(pvo);
                    continue;
                }

                ids.Add(pvo.id);
                // Same search as CreatePropsCombo3. The only filter on both partners is that they
                // are not level 3; neither quota nor supplier is checked.
                tmpList2 = new List<PropsVO>(tmpList);
                tmpList2.Remove(pvo);
                while (true)
                {
                    if (tmpList2.Count <= 0)
                    {
                        tmpList.Remove(pvo);
                        goto continueFirst;
                    }

                    pvo2 = tmpList2[UnityEngine.Random.Range(0, tmpList2.Count)];
                    //防止重复取值，无论是否符合生成规则
                    if (pvo2.level == 3)
                    {
                        tmpList2.Remove(pvo2);
                        continue;
                    }

                    ids.Add(pvo2.id);
                    ids.Sort();
                    if (comboDic.ContainsKey(BaseVO.ListToString<int>(ids, ",")) == false)
                    {
                        break;
                    }
                    ids.Remove(pvo2.id);
                    tmpList2.Remove(pvo2);
                }


                vo = new PropsComboVO();
                vo.id = GetComboIndex();
                vo.comboIDList = new List<int>();
                vo.comboIDList.AddRange(ids);
                vo.comboFlag = BaseVO.ListToString<int>(vo.comboIDList, ",");

                BaseEffectData effectData = new BaseEffectData();
                // Each triple draws its own effect from effectList.
                effectData.EncodeEffectValue(effectList[UnityEngine.Random.Range(0, effectList.Count)]);
                vo.effect = effectData;

                comboDic.Add(vo.comboFlag, vo);

                count--;

            continueFirst:
                continue;
            }
        }
    }





    /// <summary>
    /// Returns effectDIc[id1] or effectDIc[id2], picked at random. If a lookup throws, the pair is
    /// logged as id1_id2 and the pick is made from the entries added before the failure. A failed
    /// id1 lookup means id2 is never looked up.
    /// </summary>
    private static string GetEffectStr(int id1, int id2)
    {
        List<string> tmpList = new List<string>();
        try
        {
            tmpList.Add(effectDIc[id1]);
            tmpList.Add(effectDIc[id2]);
        }
        catch (Exception)
        {
            Debug.Log(id1 + "_" + id2);
        }

        return tmpList[UnityEngine.Random.Range(0, tmpList.Count)];
    }

    /// <summary>
    /// 获取组合索引
    /// </summary>
    private static int GetComboIndex()
    {
        // Pre-increment: after the reset to 0 in CreatePropsCombo the first id is 1. Ids follow
        // creation order and are not reused within one run.
        index++;
        return index;
    }

    /// <summary>
    /// 获取已经包含有道具的组合数量
    /// </summary>
    private static int GetHasComboCount(int pID)
    {
        // Scans every combo on each call, so the count includes the defaults and all earlier
        // passes. A combo counts once even if the id were listed twice, and the cost grows with
        // the table because callers invoke this inside their loops.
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
