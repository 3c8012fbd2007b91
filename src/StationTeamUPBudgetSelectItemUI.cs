/*
 * Renders one selectable row for a station budget option, showing its name, budget and "+" item
 * count. The budget turns red when the player lacks that much 金钱. A lock overlay appears when the
 * station budget level is below the option's condition. SetData stores sbiVO first because
 * HasBudget and IsLock both read it.
 */
using UnityEngine;
using UnityEngine.UI;

public class StationTeamUPBudgetSelectItemUI : CommonBaseListItemUI
{
    private GameObject img_select;
    
    private Text txt_name;
    private Text txt_budget;
    private Text txt_itemCount;

    private GameObject lockObj;
    private Text txt_unable;

    public StationBudgetInfoVO sbiVO;

    public StationTeamUPBudgetSelectItemUI(object _assets) : base(_assets as GameObject)
    {
    }

    protected override void InitUI() {
        base.InitUI ();
        img_select = transfrom.Find ("img_select").gameObject;

        txt_name = GetComponentByChild<Text> ("txt_name");
        txt_budget = GetComponentByChild<Text> ("txt_budget");
        txt_itemCount = GetComponentByChild<Text> ("txt_itemCount");
        lockObj = transfrom.Find ("lockObj").gameObject;
        txt_unable = lockObj.transform.Find ("txt_unable").GetComponent<Text> ();
    }

     public override void SetData(BaseVO data)
     {
         sbiVO = data as StationBudgetInfoVO;

         txt_name.text = sbiVO.name;
         // Concatenating with "" turns the numeric budget into text.
         txt_budget.text = "" + sbiVO.budget;
        txt_itemCount.text = "+" + sbiVO.addItemCount;

        if (HasBudget())
        {
                txt_budget.color = Color.white;
        }
        else
        {
            txt_budget.color = Color.red;
        }

        if (IsLock())
        {
            lockObj.SetActive(true);
            txt_unable.text = configMgr.gameTextDic["3_5"];
            // The lock message rect is sized to the text's preferred width.
            Vector2 rtSizeDelta = txt_unable.rectTransform.sizeDelta;
            rtSizeDelta.x = txt_unable.preferredWidth;
            txt_unable.rectTransform.sizeDelta = rtSizeDelta;
        }
        else
        {
            lockObj.SetActive(false);
        }
     }

    public bool HasBudget()
    {
        return GameManager.GetInstance().HasStoreCurrency(StoreCurrencyType.金钱, sbiVO.budget);
        }

    public bool IsLock()
    {
        // The option is locked only when the level is strictly below condition. For example, level
        // 2 with condition 3 is locked, and level 3 is not.
        return StoreEffectExecuteManager.GetInstance().Get火车站预算等级() < sbiVO.condition;
        }

    public override void SetSelect(bool boo)
    {
        img_select.SetActive(boo);
    }
}
