using System;
using System.Collections.Generic;

/// <summary>
/// 道具组合管理：当前存档生效的商品组合表。
/// Story mode uses the propsCombo config table; free mode with random combos uses the table the
/// save holds (GameFreeModeData.randomPCData). RegisterPropsCombo must run when a save is set up.
/// </summary>
public class PropsComboManager : BaseSingle<PropsComboManager>
{
    /// <summary>
    /// <组合标识, 组合>
    /// </summary>
    public Dictionary<string, PropsComboVO> propsComboDic;

    /// <summary>
    /// <道具ID, <组合标识, 组合>>
    /// </summary>
    private Dictionary<int, Dictionary<string, PropsComboVO>> propsComboWithPIDDic;

    private static readonly Dictionary<string, PropsComboVO> emptyDic = new Dictionary<string, PropsComboVO>();

    public PropsComboManager()
    {
        propsComboDic = new Dictionary<string, PropsComboVO>();
        propsComboWithPIDDic = new Dictionary<int, Dictionary<string, PropsComboVO>>();
    }

    /// <summary>
    /// 统一注册道具组合
    /// </summary>
    public void RegisterPropsCombo()
    {
        propsComboDic = new Dictionary<string, PropsComboVO>();
        propsComboWithPIDDic = new Dictionary<int, Dictionary<string, PropsComboVO>>();

        GameManager gameMgr = BaseSingle<GameManager>.GetInstance();
        IEnumerable<PropsComboVO> comboList = BaseSingle<ConfigManager>.GetInstance().propsComboDic.Values;
        if (gameMgr.GameMode == GameModeType.FreeMode && gameMgr.GameFree != null
            && gameMgr.GameFree.IsRandomPC && !string.IsNullOrEmpty(gameMgr.GameFree.randomPCData))
        {
            comboList = GameDataUtility.EncodeJsonToDic<PropsComboVO>(gameMgr.GameFree.randomPCData).Values;
        }

        foreach (PropsComboVO vo in comboList)
        {
            // A repeated flag keeps the first combo.
            if (propsComboDic.ContainsKey(vo.comboFlag))
            {
                continue;
            }
            propsComboDic.Add(vo.comboFlag, vo);
            foreach (int pID in vo.comboIDList)
            {
                Dictionary<string, PropsComboVO> dic;
                if (!propsComboWithPIDDic.TryGetValue(pID, out dic))
                {
                    dic = new Dictionary<string, PropsComboVO>();
                    propsComboWithPIDDic.Add(pID, dic);
                }
                dic[vo.comboFlag] = vo;
            }
        }
    }

    /// <summary>
    /// 获得包含该道具的所有组合；没有时返回空表(不为null)
    /// </summary>
    public Dictionary<string, PropsComboVO> GetPropsComboDicWithPID(int pID)
    {
        Dictionary<string, PropsComboVO> dic;
        if (propsComboWithPIDDic.TryGetValue(pID, out dic))
        {
            return dic;
        }
        // Shared and never written to, so callers can read it as "no combos".
        return emptyDic;
    }

    /// <summary>
    /// 按组合标识(排序后的道具ID,逗号分隔)获得组合；没有时为null
    /// </summary>
    public PropsComboVO GetPropsComboWithFlag(string flag)
    {
        PropsComboVO vo;
        propsComboDic.TryGetValue(flag, out vo);
        return vo;
    }
}
