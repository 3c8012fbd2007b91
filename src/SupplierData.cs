/*
 * Keeps the saved state of one supplier: its config entry, sell count, flags and prop id lists.
 * Flags live as keys in dataPrefs and lists in dataPrefsList. NewList, SignedList and
 * GetFreeSupplierProps create and store an empty list the first time one is asked for, so changes
 * to the returned list are saved with the object. In story mode the relation level is derived from
 * sellCount and the thresholds in sVO.relation, and it decides which props can be signed; in free
 * mode it is a stored number. DecodeJson and EncodeDic save and restore id, sellCount and both
 * dictionaries as nested JSON strings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
/// <summary>
/// 供应商数据
/// </summary>
public class SupplierData : BaseVO
{
    public SupplierVO sVO;
    /// <summary>
    /// 卖出次数
    /// </summary>
    public int sellCount;

    public Dictionary<string, int> dataPrefs;

    //1新商品列表
    //2已采购道具列表
    public Dictionary<string, List<int>> dataPrefsList;

    /// <summary>
    /// 供应商基本id
    /// </summary>
    public new int id
    {
        get { return base.id; }
        set
        {
            // As a new member, this setter runs only through a SupplierData reference, where it
            // keeps sVO in step with id.
            sVO = BaseSingle<ConfigManager>.GetInstance().GetSupplierVO(value);
            base.id = value;
        }
    }


    public SupplierData()
    {
        dataPrefs = new Dictionary<string, int>();
        dataPrefsList = new Dictionary<string, List<int>>();
    }

    public override void CleanUp()
    {
        base.CleanUp();

        // Both dictionaries are nulled, so the properties and relation methods that read them
        // throw afterwards until EncodeDic assigns new ones.
        dataPrefs.Clear();
        dataPrefs = null;
        dataPrefsList.Clear();
        dataPrefsList = null;
        sVO = null;
    }


    public List<int> NewList
    {
        get
        {
            List<int> result;
            // The list is added to dataPrefsList on first read, so even a read creates a saved
            // empty entry.
            if (!dataPrefsList.TryGetValue("newList",out result)) {
                result = new List<int>();
                dataPrefsList.Add("newList", result);
            }
            return result;
        }
    }

    /// <summary>
    /// 是否是新的供应商
    /// </summary>
    public bool IsNew
    {
        get { return dataPrefs.ContainsKey("isNew"); }
        set
        {
            if (value)
            {
                if (!dataPrefs.ContainsKey("isNew"))
                {
                    dataPrefs.Add("isNew", 0);
                }
            }
            else
            {
                dataPrefs.Remove("isNew");
            }
        }
    }



    public List<int> SignedList {
        get {
            List<int> result;
            if (!dataPrefsList.TryGetValue("signedList", out result))
            {
                result = new List<int>();
                dataPrefsList.Add("signedList", result);
            }
            return result;
        }
    }


    /// <summary>
    /// 签约的道具数量
    /// </summary>
    public int SignCount {
        get {
            // Reading this count may create the empty signedList entry.
            return SignedList.Count;
        }
    }



    public bool IsOpen {
        get { return dataPrefs.ContainsKey("isOpen"); }
        set {
            if (value)
            {
                if (!dataPrefs.ContainsKey("isOpen"))
                {
                    dataPrefs.Add("isOpen", 0);
                }
            }
            else
            {
                dataPrefs.Remove("isOpen");
            }
        }
    }

    /// <summary>
    /// 是否已经和供应商建立了关系
    /// </summary>
    public bool IsCorp
    {
        get { return dataPrefs.ContainsKey("isCorp"); }
        set
        {
            if (value)
            {
                if (!dataPrefs.ContainsKey("isCorp"))
                {
                    dataPrefs.Add("isCorp", 0);
                }
            }
            else
            {
                dataPrefs.Remove("isCorp");
            }
        }
    }

    /// <summary>
    /// 获得在故事模式下的供应商关系等级，只能在故事模式下调用
    /// </summary>
    public int GetStoryRelationLV() {
        // A supplier without cooperation gets level 0. Otherwise levels start at 1, and each
        // threshold in sVO.relation consumes that many sales in turn. With thresholds 10, 20 and
        // 30 and a sellCount of 25, 25 ≥ 10 gives level 2 with 15 left, and 15 < 20 stops, so the
        // result is 2. A sellCount of 60 passes all three thresholds and gives 4.
        if (IsCorp)
        {
            int result = 1;
            int count = sellCount;
            foreach (var lv in sVO.relation)
            {
                if (count < lv) break;

                result++;
                count -= lv;
            }

            return result;
        }

        return 0;
    }


    /// <summary>
    /// 还能签约多少道具
    /// </summary>
    /// <returns></returns>
    public int GetCanSignPropsCount() {
        int result = 0;

        if (IsCorp)
        {
            List<int> signedPropsList= SignedList;

            // The story level is offset by one so it compares with each prop's relation
            // requirement. At level 2, props needing relation 0 or 1 count, unless their id is
            // already in SignedList.
            int relationLV=GetStoryRelationLV()-1;

            List<PropsVO> bList=BaseSingle<ConfigManager>.GetInstance().GetPropsWithSupplier(id);

            foreach (var pVO in bList)
            {
                //等级已经提升 并且没有签约
                if (relationLV >= pVO.relation && (!signedPropsList.Contains(pVO.id)))
                {
                    result++;
                }
            }
        }

        return result;
    }


    /// <summary>
    /// 和供应商关系
    /// </summary>
    /// <returns></returns>
    public string GetRelationString() {
        int lv = 0;
        if (BaseSingle<GameManager>.GetInstance().GameMode == GameModeType.StoryMode)
        {
            lv = GetStoryRelationLV();
        }
        else {
            lv = GetFreeRelationLV();
        }
        // Title rows are looked up at 20 plus the level, so level 0 maps to row 20 and level 2 to
        // row 22.
        return BaseSingle<ConfigManager>.GetInstance().GetGameTitleVO(20 + lv).name;
    }

    /// <summary>
    /// 获得自由模式下的供应商关系等级
    /// </summary>
    /// <returns></returns>
    public int GetFreeRelationLV() {
        int result;
        // TryGetValue leaves result at 0 when no level was stored.
        dataPrefs.TryGetValue("FreeRelationLV", out result);
        return result;
    }

    public void SetFreeRelationLV(int value) {
        dataPrefs["FreeRelationLV"]=value;
    }


    /// <summary>
    /// 只能在自由模式调用,获得特定等级供应商提供的道具id集合
    /// </summary>
    public List<int> GetFreeSupplierProps(int lv) {
        List<int> result;
        // Each level has its own key, such as freeSupplierProps3 for lv 3, and the list is created
        // and stored on first request.
        if (!dataPrefsList.TryGetValue("freeSupplierProps" + lv, out result)) {
            result = new List<int>();
            dataPrefsList.Add("freeSupplierProps" + lv, result);
        }

        return result;
    }



    public override string DecodeJson()
    {
        Dictionary<string, string> result = new Dictionary<string, string>();
        result.Add("id", id.ToString());
        result.Add("sellCount", sellCount.ToString());
        result.Add("dataPrefs", JsonMapper.ToJson(dataPrefs));

        Dictionary<string, string> dataPrefsList1 = new Dictionary<string, string>();
        foreach (var key in dataPrefsList.Keys)
        {
            dataPrefsList1.Add(key, JsonMapper.ToJson(dataPrefsList[key]));
        }
        result.Add("dataPrefsList", JsonMapper.ToJson(dataPrefsList1));

        return JsonMapper.ToJson(result);
    }

    public override void EncodeJson(string jsonData)
    {
        Dictionary<string, string> data = JsonMapper.ToObject<Dictionary<string, string>>(jsonData);
        EncodeDic(data);
    }

    public override void EncodeDic(Dictionary<string, string> data)
    {
        // The id property reloads sVO before the rest is parsed. sellCount and both dictionaries
        // are then replaced from the save, with each list entry parsed back from its JSON string.
        id = int.Parse(data["id"]);
        sellCount = int.Parse(data["sellCount"]);
        dataPrefs = JsonMapper.ToObject<Dictionary<string, int>>(data["dataPrefs"]);

        Dictionary<string, string> dataPrefsList1 = JsonMapper.ToObject<Dictionary<string, string>>(data["dataPrefsList"]);
        dataPrefsList = new Dictionary<string, List<int>>();
        foreach (var key in dataPrefsList1.Keys)
        {
            dataPrefsList.Add(key, GameDataUtility.EncodeJsonIntList(dataPrefsList1[key]));
        }
    }
}
