/*
 * Gameplay formulas: random symbol strings, visitor spawn intervals for store floors and fairs,
 * visitor move speed, weighted random key picks, outing success percentages, outing mini-game
 * settings and weighted item drops. Get随机掉落物品 calls GetRandomDicKey repeatedly, removing each
 * picked key so that no entry is picked twice. All randomness comes from UnityEngine.Random.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

/// <summary>
/// game formula class
/// </summary>
public class GameFormulaUtility
{
    /// <summary>
    /// The int Range excludes its upper bound, so the string is 5 to 10 symbols long, drawn from
    /// talkStr.
    /// </summary>
    public static string GetTalkString()
    {
        int stringCount = UnityEngine.Random.Range(5, 11);
        string talkString = "";
        int maxLenth = talkStr.Length;
        while (stringCount > 0)
        {
            talkString += talkStr[UnityEngine.Random.Range(0, maxLenth)];
            --stringCount;
        }
        return talkString;
    }
    /// <summary>
    /// A count of zero or less returns an empty string.
    /// </summary>
    public static string GetUnkonwString(int count)
    {
        string unkonwString = "";
        int maxLenth = talkStr.Length;
        while (count > 0)
        {
            unkonwString += talkStr[UnityEngine.Random.Range(0, maxLenth)];
            --count;
        }
        return unkonwString;
    }
    //===Store Crowd
    /// 一天内计算客流量
    public static void OneDayStoreCrowd(StoreFloorEntityData sfEtyDA)
    {
        StoreCrowdData scDA = sfEtyDA.floorSCDA;
        //=时间基准
        int timeCoefficient = sfEtyDA.Pop / 5;
        int morningTime = 660;
        float tempV;
        // Indexed by each VisitorType's integer value, so it must hold an entry for every member
        // of that enum.
        var proDic = sfEtyDA.AudProDic;
        foreach (VisitorType type in System.Enum.GetValues(typeof(VisitorType)))
        {
            var index = (int)type;
            tempV = timeCoefficient * proDic[index];
            if (tempV == 0)
                scDA.crowdFrequency[index] = 0;
            else
                scDA.crowdFrequency[index] = ((int)(morningTime / tempV)) * 60;
        }
    }
    /// 一天内计算客流量
    public static void OneDayFairCrowd(FairStoreEntityData fsEtyDA)
    {
        StoreCrowdData scDA = fsEtyDA.scDA;
        //=时间基准
        int timeCoefficient = fsEtyDA.storeHeat / 2 ;
        int morningTime = 720;
        float tempV;
        var proDic = fsEtyDA.AudProDic;
        foreach (VisitorType type in System.Enum.GetValues(typeof(VisitorType)))
        {
            var index = (int)type;
            tempV = timeCoefficient * proDic[index];
            if (tempV == 0)
                scDA.crowdFrequency[index] = 0;
            else
                scDA.crowdFrequency[index] = ((int)(morningTime / tempV)) * 60;
        }
    }
    public static float StoreVisitorMoveSpeed()
    {
        // The float overload of Range includes both ends, so speeds run from 125 to 175.
        return 75f + UnityEngine.Random.Range(50f, 100f);
    }

    public static string VisitorTypeString(int type)
    {
        return BaseSingle<ConfigManager>.GetInstance().gameTextDic["v_" + type];
    }

    //从某个随机排序中选择一个key
    public static int GetRandomDicKey(Dictionary<int, int> dic)
    {
        // Weighted pick: each key wins with probability weight/sum. Example: {7:1, 9:3} gives a
        // sum of 4 and a roll of 0–3, so key 9 wins 3 times in 4.
        int sumValue = 0;//总和
        foreach (int count in dic.Values)
            sumValue += count;

        int randomValue = UnityEngine.Random.Range(0, sumValue);
        List<int> clerkList = new List<int>(dic.Keys);
        int key;
        while (clerkList.Count > 0)
        {
            // Keys are visited in random order and the roll has each visited weight subtracted.
            // Because the roll is uniform over the whole sum, the order does not change the odds.
            key = clerkList[UnityEngine.Random.Range(0, clerkList.Count)];
            clerkList.Remove(key);
            if (randomValue < dic[key])
                return key;
            randomValue -= dic[key];
        }

        // Reached when the dictionary is empty or every weight is 0. Note that 0 can also be a
        // real key.
        return 0;
    }

    public static float VisitorWaitToPaymentFeedbackTime()
    {
        return 6f;
    }

    public static List<int> Get娱乐设施产出()
    {
        List<int> result = new List<int>();
        result.Add(10);
        result.Add(20);
        result.Add(30);
        result.Add(40);
        return result;
    }

    /// <summary>
    /// Returns a percentage: 0.8 × value/150 plus a shift of -0.2, 0.1 or 0.3 chosen by education
    /// (for eloq) or traffic (for speed) level 1–3, then clamped to 0.2–0.8. Example: value 150 at
    /// level 3 gives 1.1, clamped to 0.8, so 80.
    /// </summary>
    public static int Get外派按属性随概率(StationInfoVO siVO, ClerkAbilityType type, int value) {
        float fixValue = 0;
        float probability = 0;
        if (type == ClerkAbilityType.eloq) {
            switch (siVO.education) {
                case 1:
                    fixValue = -0.2f;
                    break;
                case 2:
                    fixValue = 0.1f;
                    break;
                case 3:
                    fixValue = 0.3f;
                    break;
            }
        } else if (type == ClerkAbilityType.speed) {
            switch (siVO.traffic) {
                case 1:
                    fixValue = -0.2f;
                    break;
                case 2:
                    fixValue = 0.1f;
                    break;
                case 3:
                    fixValue = 0.3f;
                    break;
            }
        } else {
            fixValue = 0;
        }
        probability = 0.8f * (value / 150f) + fixValue;
        if (probability <= 0.2f)
            probability = 0.2f;
        if (probability >= 0.8f)
            probability = 0.8f;
        return (int)(probability * 100);
    }

    /// <summary>
    /// Higher values give a longer limitTime and a narrower target range. The tiers step every 25,
    /// though neighbouring tiers can share the same settings.
    /// </summary>
    public static MiniGameSettingData_type3 Get外派战斗数据(StationInfoVO siVO, int value)
    {
        MiniGameSettingData_type3 gsDA = new MiniGameSettingData_type3();
        SceneNpcVO enemyDa = BaseSingle<ConfigManager>.GetInstance().GetSceneNpcVO(999);
        gsDA.npcDA_right = enemyDa;
        //限时
        if (value <= 25) {
            gsDA.limitTime = 3f;
            gsDA.targetRangeMin = 5;
            gsDA.targetRangeMax = 8;
        } else if (value <= 50) {
            gsDA.limitTime = 3f;
            gsDA.targetRangeMin = 5;
            gsDA.targetRangeMax = 8;
        } else if (value <= 75) {
            gsDA.limitTime = 4f;
            gsDA.targetRangeMin = 4;
            gsDA.targetRangeMax = 6;
        } else if (value <= 100) {
            gsDA.limitTime = 4f;
            gsDA.targetRangeMin = 4;
            gsDA.targetRangeMax = 6;
        } else if (value <= 125) {
            gsDA.limitTime = 5f;
            gsDA.targetRangeMin = 3;
            gsDA.targetRangeMax = 5;
        } else if (value <= 150) {
            gsDA.limitTime = 5f;
            gsDA.targetRangeMin = 3;
            gsDA.targetRangeMax = 5;
        } else {
            gsDA.limitTime = 6f;
            gsDA.targetRangeMin = 3;
            gsDA.targetRangeMax = 3;
        }


        gsDA.roundRangeMin = 1;
        // Integer division: a value of 120 gives a maximum of 4 - 2 = 2 rounds.
        gsDA.roundRangeMax = 4 - value / 50;

        return gsDA;
    }

    /// <summary>
    /// Builds the pool from every drop list whose key is at or below level. It then makes up to
    /// count weighted picks, each from a different entry, so count is capped by the pool size.
    /// </summary>
    public static DropProductPackageData Get随机掉落物品(StationDropListVO sdlVO, int level, int count)
    {
        DropProductPackageData result = new DropProductPackageData();
        List<StationDropVO> productDropList = new List<StationDropVO>();

        //根据员工等级-添加物品池子
        foreach (var key in sdlVO.dropDic.Keys)
        {
            if (level >= key) //满足等级
                productDropList.AddRange(sdlVO.dropDic[key]);
        }

        // Keys are list indices, so a picked key maps straight back into productDropList.
        Dictionary<int, int> dic = new Dictionary<int, int>();
        for (int i = 0; i < productDropList.Count; i++)
            dic.Add(i, productDropList[i].weight);

        for (; count > 0; count--)
        {
            if (dic.Count <= 0)
                break;

            int key = GetRandomDicKey(dic);
            // Removing the picked key stops the same entry from dropping twice in one call.
            dic.Remove(key);
            StationDropVO dropVO = productDropList[key];
            StoreProductData productData = new StoreProductData();
            productData.type = dropVO.dropType;
            productData.productID = dropVO.dropId;
            // The int upper bound is excluded, so +1 lets the amount run from 1 to maxCount.
            productData.count = UnityEngine.Random.Range(1, dropVO.maxCount + 1);
            result.AddDropProduct(productData);
        }

        return result;
    }



    /// <summary>
    /// Symbol pool shared by GetTalkString and GetUnkonwString.
    /// </summary>
    static char[] talkStr = new char[] { '@', '#', '$', '%', '&', '~', '!', '^', '*' };

}
