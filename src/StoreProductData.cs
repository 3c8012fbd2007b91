/*
 * Describes one product entry by kind, config id and count, and resolves it through ConfigManager
 * for display and trade. Each property switches on the kind to choose the matching config lookup,
 * then reads that value object's icon, name or price. A kind with no case falls through to an
 * empty or zero result. Only the kind, id and count are saved, with the kind stored as its int
 * value.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoreProductData : BaseVO
{
    public StoreProductType type;
    public int productID;
    public int count;

    /// <summary>
    /// The result is typed only as BaseVO, whatever the kind; an unhandled kind gives null.
    /// </summary>
    public BaseVO ProductVO
    {
        get
        {
            switch (type)
            {
                case StoreProductType.设施case:
                    return BaseSingle<ConfigManager>.GetInstance().GetCaseVO(productID);
                case StoreProductType.设计图blueprint:
                    return BaseSingle<ConfigManager>.GetInstance().GetCaseBlueprintVO(productID);
                case StoreProductType.创意idea:
                    return BaseSingle<ConfigManager>.GetInstance().GetIdeaVO(productID);
                case StoreProductType.主题企划书theme:
                    return BaseSingle<ConfigManager>.GetInstance().GetFloorThemeVO(productID);
                case StoreProductType.教材textbook:
                    return BaseSingle<ConfigManager>.GetInstance().GetTextbookVO(productID);
                case StoreProductType.签约商品prop:
                    return BaseSingle<ConfigManager>.GetInstance().GetPropsVO(productID);
                case StoreProductType.财务卡financeCard:
                    return BaseSingle<ConfigManager>.GetInstance().GetFinanceCardVO(productID);

            }
            return null;
        }
    }

    /// <summary>
    /// Joins a per-kind folder with the object's icon field; cases use assets and themes use
    /// productIcon instead. An unhandled kind gives an empty path.
    /// </summary>
    public string ProductIconUrl
    {
        get
        {
            switch (this.type)
            {
                case StoreProductType.设施case:
                    CaseVO caseVO = BaseSingle<ConfigManager>.GetInstance().GetCaseVO(this.productID);
                    return "Image/CaseMini/" + caseVO.assets;
                case StoreProductType.设计图blueprint:
                    CaseBlueprintVO blueprintVO = BaseSingle<ConfigManager>.GetInstance().GetCaseBlueprintVO(this.productID);
                    return "Image/ProductIcon/Blueprint/" + blueprintVO.icon;
                case StoreProductType.创意idea:
                    IdeaVO ideaVO = BaseSingle<ConfigManager>.GetInstance().GetIdeaVO(this.productID);
                    return "Image/ProductIcon/Idea/" + ideaVO.icon;
                case StoreProductType.主题企划书theme:
                    FloorThemeVO floorThemeVO = BaseSingle<ConfigManager>.GetInstance().GetFloorThemeVO(this.productID);
                    return "Image/ProductIcon/Theme/" + floorThemeVO.productIcon;
                case StoreProductType.教材textbook:
                    TextbookVO textbookVO = BaseSingle<ConfigManager>.GetInstance().GetTextbookVO(this.productID);
                    return "Image/ProductIcon/Textbook/" + textbookVO.icon;
                case StoreProductType.签约商品prop:
                    PropsVO propsVO = BaseSingle<ConfigManager>.GetInstance().GetPropsVO(this.productID);
                    return "Image/Props/" + propsVO.icon;
                case StoreProductType.财务卡financeCard:
                    FinanceCardVO financeCardVO = BaseSingle<ConfigManager>.GetInstance().GetFinanceCardVO(this.productID);
                    return "Image/ProductIcon/FinanceCard/" + financeCardVO.icon;
            }
            return "";
        }
    }

    /// <summary>
    /// Most kinds return ColorName; themes return productName and finance cards their plain name.
    /// </summary>
    public string ProductName
    {
        get
        {
            switch (this.type)
            {
                case StoreProductType.设施case:
                    CaseVO caseVO = BaseSingle<ConfigManager>.GetInstance().GetCaseVO(this.productID);
                    return caseVO.ColorName;
                case StoreProductType.设计图blueprint:
                    CaseBlueprintVO blueprintVO = BaseSingle<ConfigManager>.GetInstance().GetCaseBlueprintVO(this.productID);
                    return blueprintVO.ColorName;
                case StoreProductType.创意idea:
                    IdeaVO ideaVO = BaseSingle<ConfigManager>.GetInstance().GetIdeaVO(this.productID);
                    return ideaVO.ColorName;
                case StoreProductType.主题企划书theme:
                    FloorThemeVO floorThemeVO = BaseSingle<ConfigManager>.GetInstance().GetFloorThemeVO(this.productID);
                    return floorThemeVO.productName;
                case StoreProductType.教材textbook:
                    TextbookVO textbookVO = BaseSingle<ConfigManager>.GetInstance().GetTextbookVO(this.productID);
                    return textbookVO.ColorName;
                case StoreProductType.签约商品prop:
                    PropsVO propsVO = BaseSingle<ConfigManager>.GetInstance().GetPropsVO(this.productID);
                    return propsVO.ColorName;
                case StoreProductType.财务卡financeCard:
                    FinanceCardVO financeCardVO = BaseSingle<ConfigManager>.GetInstance().GetFinanceCardVO(this.productID);
                    return financeCardVO.name;
            }
            return "";
        }
    }

    /// <summary>
    /// Buy price: props use price, finance cards cost 0, and the other kinds use productPrice.
    /// </summary>
    public int ProductPrice
    {
        get
        {
            switch (this.type)
            {
                case StoreProductType.设施case:
                    CaseVO caseVO = BaseSingle<ConfigManager>.GetInstance().GetCaseVO(this.productID);
                    return caseVO.productPrice;
                case StoreProductType.设计图blueprint:
                    CaseBlueprintVO blueprintVO = BaseSingle<ConfigManager>.GetInstance().GetCaseBlueprintVO(this.productID);
                    return blueprintVO.productPrice;
                case StoreProductType.创意idea:
                    IdeaVO ideaVO = BaseSingle<ConfigManager>.GetInstance().GetIdeaVO(this.productID);
                    return ideaVO.productPrice;
                case StoreProductType.主题企划书theme:
                    FloorThemeVO floorThemeVO = BaseSingle<ConfigManager>.GetInstance().GetFloorThemeVO(this.productID);
                    return floorThemeVO.productPrice;
                case StoreProductType.教材textbook:
                    TextbookVO textbookVO = BaseSingle<ConfigManager>.GetInstance().GetTextbookVO(this.productID);
                    return textbookVO.productPrice;
                case StoreProductType.签约商品prop:
                    PropsVO propsVO = BaseSingle<ConfigManager>.GetInstance().GetPropsVO(this.productID);
                    return propsVO.price;
                case StoreProductType.财务卡financeCard:
                    return 0;
            }
            return 0;
        }
    }

    /// <summary>
    /// Resale value is 20% of a base price, truncated and never below 1. Cases use their price
    /// field, not the productPrice that ProductPrice reads. Finance cards have no case, so their
    /// base stays 0 and they sell for 1. E.g. base 37 gives 7, and base 4 gives 0.8, which
    /// truncates to 0 and is raised to 1.
    /// </summary>
    public int ProductSellPrice
    {
        get
        {
            int value = 0;
            switch (this.type)
            {
                case StoreProductType.设施case:
                    CaseVO caseVO = BaseSingle<ConfigManager>.GetInstance().GetCaseVO(this.productID);
                    value = caseVO.price;
                    break;
                case StoreProductType.设计图blueprint:
                    CaseBlueprintVO blueprintVO = BaseSingle<ConfigManager>.GetInstance().GetCaseBlueprintVO(this.productID);
                    value = blueprintVO.productPrice;
                    break;
                case StoreProductType.创意idea:
                    IdeaVO ideaVO = BaseSingle<ConfigManager>.GetInstance().GetIdeaVO(this.productID);
                    value = ideaVO.productPrice;
                    break;
                case StoreProductType.主题企划书theme:
                    FloorThemeVO floorThemeVO = BaseSingle<ConfigManager>.GetInstance().GetFloorThemeVO(this.productID);
                    value = floorThemeVO.productPrice;
                    break;
                case StoreProductType.教材textbook:
                    TextbookVO textbookVO = BaseSingle<ConfigManager>.GetInstance().GetTextbookVO(this.productID);
                    value = textbookVO.productPrice;
                    break;
                case StoreProductType.签约商品prop:
                    PropsVO propsVO = BaseSingle<ConfigManager>.GetInstance().GetPropsVO(this.productID);
                    value = propsVO.price;
                    break;
            }
            value = (int)(value * 0.2f);
            value = Mathf.Max(value, 1);
            return value;
        }
    }

    /// <summary>
    /// Builds one line of team-travel text: a label from gameTextDic, a colon and the name, with
    /// the count in brackets for cases, blueprints, ideas and textbooks. Themes omit the count and
    /// the closing punctuation, props give only the name, and finance cards give an empty string. A
    /// missing text key makes the dictionary indexer throw.
    /// </summary>
    public string TeamtravelProductInfo
    {
        get
        {
            ConfigManager cm = BaseSingle<ConfigManager>.GetInstance();
            switch (this.type)
            {
                case StoreProductType.设施case:
                    CaseVO caseVO = cm.GetCaseVO(this.productID);
                    // E.g. a count of 3 ends the line with （× 3）。
                    return string.Concat(cm.gameTextDic["28_60"], "：", caseVO.ColorName, $"（× {this.count}）。");
                case StoreProductType.设计图blueprint:
                    CaseBlueprintVO blueprintVO = cm.GetCaseBlueprintVO(this.productID);
                    return string.Concat(cm.gameTextDic["28_61"], "：", blueprintVO.ColorName, $"（× {this.count}）。");
                case StoreProductType.创意idea:
                    IdeaVO ideaVO = cm.GetIdeaVO(this.productID);
                    return string.Concat(cm.gameTextDic["28_62"], "：", ideaVO.ColorName, $"（× {this.count}）。");
                case StoreProductType.主题企划书theme:
                    FloorThemeVO floorThemeVO = cm.GetFloorThemeVO(this.productID);
                    return cm.gameTextDic["28_63"] + "：" + floorThemeVO.productName;
                case StoreProductType.教材textbook:
                    TextbookVO textbookVO = cm.GetTextbookVO(this.productID);
                    return string.Concat(cm.gameTextDic["28_64"], "：", textbookVO.ColorName, $"（× {this.count}）。");
                case StoreProductType.签约商品prop:
                    PropsVO propsVO = cm.GetPropsVO(this.productID);
                    return propsVO.ColorName;
            }
            return "";
        }
    }

    #region 重写父类方法

    /// <summary>
    /// The kind is written as its int value so EncodeDic can cast it back.
    /// </summary>
    public override string DecodeJson()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("type", ((int)type).ToString());
        dic.Add("productID", productID.ToString());
        dic.Add("count", count.ToString());
        return LitJson.JsonMapper.ToJson(dic);
    }

    public override void EncodeJson(string jsonData)
    {
        Dictionary<string, string> dic = LitJson.JsonMapper.ToObject<Dictionary<string, string>>(jsonData);
        this.EncodeDic(dic);
    }

    /// <summary>
    /// Any int casts into the enum, even one with no named member, and such a kind falls to the
    /// default results above.
    /// </summary>
    public override void EncodeDic(Dictionary<string, string> data)
    {
        this.type = (StoreProductType)int.Parse(data["type"]);
        this.productID = int.Parse(data["productID"]);
        this.count = int.Parse(data["count"]);
    }

    #endregion

}
