/*
 * Shows a relation value as a progress bar over 0 to 100 with the c_15 text, and shows a max
 * marker once the value reaches 100. Only the integer overload changes the display.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 通用的供应商关系文字
/// </summary>
public class CommonSupplierRelation2UI : BaseCustomUI
{
    #region 实例对象，初始化
    public static CommonSupplierRelation2UI GetNewEntity() {
        return UITools.GetUIEntity<CommonSupplierRelation2UI>("CommonSupplierRelation2UI");
    }

    public CommonSupplierRelation2UI(GameObject _assets) : base(_assets) { }
    #endregion

    private Image img_progress;
    private Text txt_relation;
    private GameObject txt_max;

    protected override void InitUI() {
        base.InitUI();
        img_progress = transfrom.Find("img_progress").GetComponent<Image>();
        txt_relation = transfrom.Find("txt_relation").GetComponent<Text>();
        txt_max = transfrom.Find("txt_max").gameObject;
    }

    public void SetData(SupplierData suppDA) {
        
    }

    public void SetData(int value) {
        // At 100 or more the bar is full and the text reads 100+ in green. Below that, a value of
        // 45 gives a fill of 0.45 and shows the value in white.
        if (value >= 100) {
            img_progress.fillAmount = 1f;
            txt_relation.text = configMgr.gameTextDic["c_15"].Replace("[text]", "<color=#00ff00>100+</color>");
            txt_max.SetActive(true);
        }
        else {
            img_progress.fillAmount = value / 100f;
            txt_max.SetActive(false);
            txt_relation.text = configMgr.gameTextDic["c_15"].Replace("[text]", "<color=#ffffff>" + value + "</color>");
        }
    }
}
