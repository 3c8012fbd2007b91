/*
 * Lists a visitor's conditions and skill, tinting both by whether the conditions are met.
 * Conditions come grouped under the keys -1, 0 and 1, are written in that order with one condition
 * per line, and any other key is not shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 通用的观察预约条件
/// </summary> 
public class CommonVisitorConditionUI : BaseCustomUI
{
    #region 实例对象，初始化
    public static CommonVisitorConditionUI GetNewEntity() {

        return new CommonVisitorConditionUI(GameObject.Instantiate(Resources.Load<GameObject>("UI/CommonVisitorConditionUI")));
    }

    public CommonVisitorConditionUI(GameObject _assets) : base(_assets) { }
    #endregion

    private Text txt_cond;
    private Text txt_skill;
    protected override void InitUI() {
        base.InitUI();
        txt_cond = transfrom.Find("txt_cond").GetComponent<Text>();
        txt_skill = transfrom.Find("skillCon").Find("txt_skill").GetComponent<Text>();
    }

    public void SetData(VisitorVO vVO) {
        string condText = "";
        bool condition;
        var dic = vVO.getConditionDic;
        // An empty condition map counts as not met and shows the 9_2 game text instead of a list.
        if (dic.Count > 0) {
            condition = vVO.IsSuccessCondition;
            List<VisitorConditionData> list;
            if (dic.TryGetValue(-1, out list)) {
                foreach (var item in list) {
                    condText += "·" + item.GetConditionInfo() + "\n";
                }
            }
            if (dic.TryGetValue(0, out list)) {
                foreach (var item in list) {
                    condText += "·" + item.GetConditionInfo() + "\n";
                }
            }
            // Group 1 gets the 9_1 heading line, and its entries get an arrow prefix instead of a
            // dot, which sets them apart from groups -1 and 0.
            if (dic.TryGetValue(1, out list)) {
                condText +=configMgr.gameTextDic["9_1"] + "\n";
                foreach (var item in list) {
                    condText += "->" + item.GetConditionInfo() + "\n";
                }
            }
        }
        else {
            condition = false;
            condText = configMgr.gameTextDic["9_2"];
        }
        // Met conditions colour the list gold and leave the skill text as it is; otherwise both
        // are greyed.
        if (condition) {
            condText = "<color=#ffcc00>" + condText + "</color>";
            txt_skill.text = vVO.skillDesc;
        }
        else {
            condText = "<color=#aaaaaa>" + condText + "</color>";
            txt_skill.text = "<color=#aaaaaa>" + vVO.skillDesc + "</color>";
        }
        txt_cond.text = condText;
    }
}
