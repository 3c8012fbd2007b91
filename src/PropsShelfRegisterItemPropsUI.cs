/*
 * Fills one props slot of a shelf-register item. An id of -1 shows only the unlock text. Any other
 * id loads the icon, name, price and heat for that store props entry. Price and heat are adjusted
 * by the summed effects of each combo in the given list whose id list contains the id. SetData
 * relies on the widgets looked up in InitUI.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;

public class PropsShelfRegisterItemPropsUI : BaseUI
{
    public PropsShelfRegisterItemPropsUI(GameObject _assets) : base(_assets)
    {
    }

    private Image img_props;
    private Text txt_unlock;
    private Text txt_name;

    private PopProcessUI popUI;

    private Text txt_price;
    protected override void InitUI()
    {
        base.InitUI();
        img_props = GetComponentByChild<Image>("icon_props");
        txt_unlock = GetComponentByChild<Text>("txt_unlock");
        txt_name = GetComponentByChild<Text>("txt_name");
        txt_price = GetComponentByChild<Text>("txt_price");
        // popUI wraps the "heat" child: it is hidden for an empty slot, shown otherwise, and
        // receives the final heat value.
        popUI = new PopProcessUI(transfrom.Find("heat").gameObject);
    }

    public void SetData(int id, List<PropsComboVO> pcList)
    {
        // -1 marks an empty slot: only the unlock text stays visible, and the early return skips
        // the data lookup entirely.
        if (id == -1)
        {
            img_props.gameObject.SetActive(false);
            txt_name.gameObject.SetActive(false);
            txt_unlock.gameObject.SetActive(true);
            txt_price.gameObject.SetActive(false);
            popUI.HideUI();
            return;
        }

        img_props.gameObject.SetActive(true);
        txt_name.gameObject.SetActive(true);
        txt_unlock.gameObject.SetActive(false);
        txt_price.gameObject.SetActive(true);
        popUI.ShowUI();

        StorePropsInfoData data = BaseSingle<GameManager>.GetInstance().GetStorePropsInfoData(id);

        img_props.sprite = Resources.Load<Sprite>("Image/Props/" + data.pVO.icon);
        img_props.SetNativeSize();

        txt_name.text = data.pVO.ColorName;

        // The shown price is Price before any combo effects.
        int _price = data.Price;
        // Base heat is the props' own heat plus the value NewsManager returns for this entry's
        // supplier.
        int _heat = data.pVO.heat + BaseSingle<NewsManager>.GetInstance().Get供应商流行热度(data.Supplier);

        int _heatValue = 0;
        float _heatRate = 0;
        int _priceValue = 0;
        float _priceRate = 0;
        // Only combos whose comboIDList contains this id contribute. Values and rates of matching
        // effects are summed per kind, so two combos each with rate 0.25 give a total rate of 0.5.
        foreach (PropsComboVO pv in pcList)
        {
            if (pv.comboIDList.Contains(id))
            {
                var effect = pv.effect;

                if (effect.type == StoreEffectType.商品组合_商品热度变化)
                {
                    var eff = (effect.effectValue as PropsComboEffectValueData_301);
                    _heatValue += eff.value;
                    _heatRate += eff.rate;
                }
                else if (effect.type == StoreEffectType.商品组合_商品售价变化)
                {
                    var eff = (effect.effectValue as PropsComboEffectValueData_302);
                    _priceValue += eff.value;
                    _priceRate += eff.rate;
                }
            }
        }

        // Rates scale first, then flat values are added, and the int cast truncates toward zero:
        // price 100, rate sum 0.5 and value 5 give (int)(150) + 5 = 155. Heat follows the same
        // rule.
        _price = (int)(_price * (1 + _priceRate)) + _priceValue;
        _heat = (int)(_heat * (1 + _heatRate)) + _heatValue;

        popUI.SetPop(_heat);

        txt_price.text = _price + "";

    }
}
