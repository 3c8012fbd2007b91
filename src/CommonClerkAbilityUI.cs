/*
 * Shows a clerk's ability stats as one panel per ability type. Each panel's name and value texts
 * and its max, value, add and potential bars are found once by enum name and stored in parallel
 * dictionaries keyed by type. SetData, SetDataWithAddValue and SetDataWithTrain fill every found
 * panel from a ClerkData; they differ in which add widgets they show and which potential they
 * draw. SetAddValue and SetAddPotential then overlay a preview change on one ability. Every bar
 * width maps a value on a 0–150 scale onto 230 units plus a fixed base offset.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class CommonClerkAbilityUI : BaseCustomUI
{
    /// <summary>
    /// These dictionaries only hold types whose panel child exists, so any code that indexes them
    /// directly needs that panel to be present.
    /// </summary>
    public Dictionary<ClerkAbilityType, Text> nameDic;

    public Dictionary<ClerkAbilityType, Text> valueDic;

    // 属性增减提示文本
    public Dictionary<ClerkAbilityType, Text> addDic;
    // 属性升级
    public Dictionary<ClerkAbilityType, Text> lvUpDic;
    // 属性max底图
    public Dictionary<ClerkAbilityType, RectTransform> imgMaxDic;
    // 属性潜力底图
    public Dictionary<ClerkAbilityType, RectTransform> imgPtlDic;      
    // 属性value底图     
    public Dictionary<ClerkAbilityType, RectTransform> imgValueDic;
    // 属性add底图
    public Dictionary<ClerkAbilityType, RectTransform> imgAddDic;

    public static CommonClerkAbilityUI GetNewEntity ()
    {
        return new CommonClerkAbilityUI (GameObject.Instantiate<GameObject> (Resources.Load<GameObject> ("UI/CommonClerkAbilityUI")));
    }

    public CommonClerkAbilityUI (GameObject _assets) : base(_assets)
    {
    }
        
    protected override void InitUI ()
    {
        base.InitUI ();
        nameDic = new Dictionary<ClerkAbilityType, Text> ();
        valueDic = new Dictionary<ClerkAbilityType, Text> ();
        addDic = new Dictionary<ClerkAbilityType, Text> ();
        lvUpDic = new Dictionary<ClerkAbilityType, Text> ();
        imgMaxDic = new Dictionary<ClerkAbilityType, RectTransform> ();
        imgValueDic = new Dictionary<ClerkAbilityType, RectTransform> ();
        imgAddDic = new Dictionary<ClerkAbilityType, RectTransform> ();
        imgPtlDic = new Dictionary<ClerkAbilityType, RectTransform> ();

        // Each enum value is looked up as a child named by its ToString; if that child is missing,
        // the type is left out of every dictionary.
        foreach (ClerkAbilityType type in Enum.GetValues(typeof(ClerkAbilityType))) {
            Transform panelT = transfrom.Find (type.ToString ());
            if (panelT != null) {
                nameDic.Add (type, panelT.Find ("txt_name").GetComponent<Text> ());
                Transform valueT = panelT.Find ("txt_value");
                valueDic.Add (type, valueT.GetComponent<Text> ());
                lvUpDic.Add (type, valueT.Find ("txt_lvUp").GetComponent<Text> ());
                addDic.Add (type, valueT.Find ("txt_add").GetComponent<Text> ());
                // valueT is reused for img_max; the value, add and potential bars are found as
                // children of img_max, not of the panel.
                valueT = panelT.Find ("img_max");
                imgMaxDic.Add (type, valueT as RectTransform);
                imgValueDic.Add (type, valueT.Find ("img_value2") as RectTransform);
                imgAddDic.Add (type, valueT.Find ("img_value1") as RectTransform);
                imgPtlDic.Add (type, valueT.Find ("img_ptl") as RectTransform);
            }
        }
        // Level-up texts start hidden and are only shown through SetLvUpTexttActive.
        SetLvUpTexttActive (false);
    }

    /// <summary>
    /// Indexes nameDic directly for six types, so each of those must have a panel or this throws
    /// KeyNotFoundException.
    /// </summary>
    protected override void RenderUIText ()
    {
        base.RenderUIText ();
        nameDic [ClerkAbilityType.eloq].text = configMgr.gameTextDic ["c_2"]; 
        nameDic [ClerkAbilityType.cashier].text = configMgr.gameTextDic ["c_3"];
        nameDic [ClerkAbilityType.speed].text = configMgr.gameTextDic ["c_7"]; 
        nameDic [ClerkAbilityType.restock].text = configMgr.gameTextDic ["c_4"]; 
        nameDic [ClerkAbilityType.carry].text = configMgr.gameTextDic ["c_10"]; 
        nameDic [ClerkAbilityType.build].text = configMgr.gameTextDic ["c_5"]; 
    }

    /// <summary>
    /// Like SetData, but it also shows the add text from GetAddAbility and draws the value bar from
    /// GetAbility rather than the base ability, so the bar can differ from the number shown.
    /// </summary>
    public void SetDataWithAddValue (ClerkData clerkDA)
    {
        SetTxtAddActive (true);
        SetImgAddActive (false);
        foreach (ClerkAbilityType type in Enum.GetValues(typeof(ClerkAbilityType))) {
            Text txt;
            if (valueDic.TryGetValue (type, out txt)) {
                int baseAbility = clerkDA.GetBaseAbility (type);
                txt.text = ClerkFormulaUtility.AddClerkScoreRankColor (baseAbility, baseAbility.ToString ()); 
                // Sets the text box to its preferred width so it matches the coloured number.
                Vector2 size = txt.rectTransform.sizeDelta;
                size.x = txt.preferredWidth;
                txt.rectTransform.sizeDelta = size;
                int n = clerkDA.GetAddAbility (type);
                txt = addDic [type];
                // A positive delta shows as "+n" in green and a negative one as n in red (ToString
                // supplies the minus sign); zero clears the text.
                if (n > 0) {
                    txt.text = "+" + n;
                    txt.color = Color.green;
                } else if (n < 0) {
                    txt.text = n.ToString ();
                    txt.color = Color.red;
                } else {
                    txt.text = "";
                }
                              

                // 设置最大值
                RectTransform rect = imgMaxDic [type];
                size = rect.sizeDelta;
                // The float cast keeps the ratio fractional: a base potential of 75 gives 25 + 0.5
                // * 230 = 140, whereas integer division would give 25.
                size.x = 25 + (float)clerkDA.GetBasePotential (type) / 150 * 230;
                rect.sizeDelta = size;
                baseAbility = clerkDA.GetAbility (type);
                rect = imgValueDic [type];
                size = rect.sizeDelta;
                size.x = 20 + (float)baseAbility / 150 * 230;
                rect.sizeDelta = size;
                rect = imgPtlDic [type];
                size = rect.sizeDelta;
                // For your own clerks the potential bar comes from GetPotential; for other clerks
                // it comes from the base potential.
                if (clerkDA.IsMyClerk) {
                    size.x = 25 + (float)clerkDA.GetPotential (type) / 150 * 230;
                } else {
                    size.x = 25 + (float)clerkDA.GetBasePotential (type) / 150 * 230;
                }                
                rect.sizeDelta = size;
            }
        }
    }

    /// <summary>
    /// Plain display: add texts and bars are hidden, and both the number and the value bar use the
    /// base ability.
    /// </summary>
    public void SetData (ClerkData clerkDA)
    {
        SetTxtAddActive (false);
        SetImgAddActive (false);
        foreach (ClerkAbilityType type in Enum.GetValues(typeof(ClerkAbilityType))) {
            Text txt;
            if (valueDic.TryGetValue (type, out txt)) {
                int baseAbility = clerkDA.GetBaseAbility (type);
                txt.text = ClerkFormulaUtility.AddClerkScoreRankColor (baseAbility, baseAbility.ToString ()); 
                Vector2 size = txt.rectTransform.sizeDelta;
                size.x = txt.preferredWidth;
                txt.rectTransform.sizeDelta = size;

                // 设置最大值
                RectTransform rect = imgMaxDic [type];
                size = rect.sizeDelta;
                size.x = 25 + (float)clerkDA.GetBasePotential (type) / 150 * 230;
                rect.sizeDelta = size;
                rect = imgValueDic [type];
                size = rect.sizeDelta;
                // Value bars use an offset of 20 instead of 25, so an ability of 150 gives 20 +
                // 230 = 250.
                size.x = 20 + (float)baseAbility / 150 * 230;
                rect.sizeDelta = size;
                rect = imgPtlDic [type];
                size = rect.sizeDelta;
                if (clerkDA.IsMyClerk) {
                    size.x = 25 + (float)clerkDA.GetPotential (type) / 150 * 230;
                } else {
                    size.x = 25 + (float)clerkDA.GetBasePotential (type) / 150 * 230;
                }
                rect.sizeDelta = size;
            }
        }
    }

    /// <summary>
    /// Training view: the max bar and the potential bar both use GetPotential for every clerk,
    /// whatever IsMyClerk says.
    /// </summary>
    public void SetDataWithTrain (ClerkData clerkDA)
    {
        SetTxtAddActive (false);
        SetImgAddActive (false);
        bool myClerk = clerkDA.IsMyClerk;
        foreach (ClerkAbilityType type in Enum.GetValues(typeof(ClerkAbilityType))) {
            Text txt;
            if (valueDic.TryGetValue (type, out txt)) {
                int baseAbility = clerkDA.GetBaseAbility (type);
                txt.text = ClerkFormulaUtility.AddClerkScoreRankColor (baseAbility, baseAbility.ToString ()); 
                Vector2 size = txt.rectTransform.sizeDelta;
                size.x = txt.preferredWidth;
                txt.rectTransform.sizeDelta = size;

                // 设置最大值
                RectTransform rect = imgMaxDic [type];
                size = rect.sizeDelta;
                size.x = 25 + (float)clerkDA.GetPotential (type) / 150 * 230;
                rect.sizeDelta = size;
                rect = imgValueDic [type];
                size = rect.sizeDelta;
                size.x = 20 + (float)baseAbility / 150 * 230;
                rect.sizeDelta = size;
                rect = imgPtlDic [type];
                size = rect.sizeDelta;
                size.x = 25 + (float)clerkDA.GetPotential (type) / 150 * 230;
                rect.sizeDelta = size;
            }
        }
    }

    /// <summary>
    /// Previews a change of addValue on a single ability; other ability types are left as they are.
    /// </summary>
    public void SetAddValue (ClerkData clerkDA, ClerkAbilityType type, int addValue)
    {
        Text txt;
        if (addDic.TryGetValue (type, out txt)) {
            txt.gameObject.SetActive (true);
            if (addValue > 0) {
                txt.text = "+" + addValue;
                txt.color = Color.green;
            } else if (addValue < 0) {
                txt.text = addValue.ToString ();
                txt.color = Color.red;
            } else {
                txt.text = "";
            }

            RectTransform img;
            int currentValue = clerkDA.GetBaseAbility (type) + addValue;
            // The previewed value is kept between 1 and the clerk's potential; e.g. base 60 plus
            // 50 with potential 100 becomes 100.
            currentValue = Mathf.Clamp (currentValue, 1, clerkDA.GetPotential (type));          
            img = imgAddDic [type];
            img.gameObject.SetActive (true);
            // A gain stretches the add bar to the new value behind the unchanged value bar. A loss
            // or zero gives the add bar the old value-bar width and shrinks the value bar, so the
            // add bar shows the lost part; e.g. base 60 with -15 gives a value bar of 20 +
            // 45/150*230 = 89.
            if (addValue > 0) {
                Vector2 size = img.sizeDelta;
                size.x = 20 + (float)currentValue / 150 * 230;
                img.sizeDelta = size;
            } else {
                Vector2 size = imgValueDic [type].sizeDelta;
                img.sizeDelta = size;
                size.x = 20 + (float)currentValue / 150 * 230;
                imgValueDic [type].sizeDelta = size;
            }
        }
    }

    /// <summary>
    /// Previews a potential increase: the add text shows "+n" in a fixed hex colour, and the
    /// potential bar is drawn for potential + addValue, e.g. 100 + 20 gives 25 + 120/150*230 = 209.
    /// </summary>
    public void SetAddPotential (ClerkData clerkDA, ClerkAbilityType type, int addValue)
    {
        Text txt;
        if (addDic.TryGetValue (type, out txt)) {
            txt.gameObject.SetActive (true);
            txt.text = "<color=#ffcc00>+" + addValue + "</color>";
          
            int currentValue = clerkDA.GetBaseAbility (type) + addValue;
            currentValue = Mathf.Clamp (currentValue, 1, clerkDA.GetPotential (type));
            RectTransform rect = imgPtlDic [type];
            Vector2 size = rect.sizeDelta;
            size.x = 25 + ((float)clerkDA.GetPotential (type) + addValue) / 150 * 230;
            rect.sizeDelta = size;
        }
    }

    /// <summary>
    /// This toggle and the two below act on every registered panel at once.
    /// </summary>
    public void SetImgAddActive (bool boo)
    {
        foreach (RectTransform rect in imgAddDic.Values) {
            rect.gameObject.SetActive (boo);
        }
    }

    public void SetTxtAddActive (bool boo)
    {
        foreach (Text txt in addDic.Values) {
            txt.gameObject.SetActive (boo);
        }
    }

    public void SetLvUpTexttActive (bool boo)
    {
        foreach (Text txt in lvUpDic.Values) {
            txt.gameObject.SetActive (boo);
        }
    }
}
