/*
 * Runs a two-step PR search dialog. Step 1 picks a region in StoreOfficePRRegionMapRegionUI, and
 * step 2 sets search options in StoreOfficePRRegionMapSettingUI. Both sit in one content
 * container, which slides horizontally between x = 0 and x = -650. A GameRunner calls the current
 * slide step each tick until that step clears fun. Confirm on step 1 renders the settings for the
 * chosen region and slides across. Confirm on step 2 spends 铜钱, marks the region as searching with
 * the chosen rate and closes the dialog. Rate events from either child refresh the manager's line
 * and the confirm button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreOfficePRRegionMapUI : BaseCustomUI
{
    public const string UIName = "StoreOfficePRRegionMapUI";

    #region UI Var

    Text txt_mgr;

    Button btn_confirm;

    Transform clerkCon;
    ClerkImageUI clerkUI;

    TalkUI talkUI;

    Text txt_title;
    Text txt_1;

    RectTransform panelCon;
    StoreOfficePRRegionMapRegionUI regionUI;
    StoreOfficePRRegionMapSettingUI settingUI;

    CommonOptionBarUI opBarUI;

    #endregion

    /// <summary>
    /// 1 means the region step and 2 means the settings step; RenderPanel resets it to 1.
    /// </summary>
    int panelType;

    GameRunner runner;

    /// <summary>
    /// The slide step for the runner to call; it is null when no slide is in progress.
    /// </summary>
    Action fun;

    ClerkData mgrCDA;
    public StoreOfficePRRegionMapUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();

        Transform panelTF = transfrom.Find("panel");

        #region UI Init
        txt_title = panelTF.Find("txt_title").GetComponent<Text>();

        txt_1 = panelTF.Find("mapCon").Find("txt_1").GetComponent<Text>();

        txt_mgr = panelTF.Find("managerCon").Find("txt_content").GetComponent<Text>();

        btn_confirm = panelTF.Find("btn_confirm").GetComponent<Button>();

        clerkCon = panelTF.Find("ClerkImageUI");

        talkUI = new TalkUI(panelTF.Find("TalkUI").gameObject);

        panelCon = panelTF.Find("mapCon").Find("img_mapBG").Find("content") as RectTransform;
        regionUI = new StoreOfficePRRegionMapRegionUI(panelCon.Find("regionCon").gameObject);
        settingUI = new StoreOfficePRRegionMapSettingUI(panelCon.Find("settingCon").gameObject);
        #endregion

        // When a slide step sets fun to null, the next tick stops the runner. Starting the runner
        // again after assigning fun resumes sliding.
        runner = new GameRunner(delegate (float t)
        {
            if(fun != null)
            {
                fun();
            }
            else
            {
                runner.Stop();
            }
        }, 0, 0);
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_title.text = configMgr.gameTextDic["23_31"];
        txt_1.text = configMgr.gameTextDic["23_33"];
        btn_confirm.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["23_32"];
    }

    public override void ShowUI()
    {
        base.ShowUI();

        AddListener();

        // The clerk image and option bar are taken from the UI entity pool on show and returned in
        // HideUI, so each show gets fresh ones.
        if (clerkUI == null)
        {
            clerkUI = UITools.GetUIEntity<ClerkImageUI>("ClerkImageUI");
            clerkUI.SetParent(clerkCon);
            clerkUI.transfrom.anchoredPosition = Vector2.zero;
            clerkUI.transfrom.localScale = Vector3.one;
        }

        if(opBarUI == null)
        {
            opBarUI = CommonOptionBarUI.GetNewEntity();
            opBarUI.SetParent(transfrom);
            // The option bar is moved last among its siblings so it is drawn above the panel; its
            // back button drives step navigation.
            opBarUI.transfrom.SetAsLastSibling();
            opBarUI.transfrom.anchoredPosition = Vector2.zero;
            opBarUI.transfrom.localScale = Vector3.one;
            opBarUI.SetTip(configMgr.gameTextDic["23_34"]);
            opBarUI.SetBackHandle(OnBtnBackClickHandle);
        }

        // txt_mgr is updated only when a 首席公关官 manager exists.
        if (BaseSingle<ClerkManager>.GetInstance().TryGetStoreMgr(ClerkJobType.首席公关官, out mgrCDA))
        {
            if (mgrCDA.HasMgrSkill())
            {
                var skillVo = BaseSingle<ConfigManager>.GetInstance().GetManagerSkillVO(mgrCDA.mgrSkill);
                // The skill description appears plain when its effect targets the 首席公关官 office and
                // in grey #aaaaaa otherwise.
                if ( (skillVo.effect.effectValue as ManagerEffectValueData).officeType == ClerkJobType.首席公关官)
                {
                    txt_mgr.text = skillVo.desc;
                }
                else
                {
                    txt_mgr.text = $"<color=#aaaaaa>{skillVo.desc}</color>";
                }
            }
            else
            {
                txt_mgr.text = configMgr.gameTextDic["c_1"];
            }
        }

        regionUI.ShowUI();
        settingUI.ShowUI();

        // AddListener has already run, so the first-entry selection inside RenderPanel reaches
        // OnSearchRateChangeHandle and sets up the talk text and the confirm button.
        RenderPanel();
    }

    public override void HideUI()
    {
        base.HideUI();

        RemoveListener();

        if (clerkUI != null)
        {
            UITools.RecoveryUIEntity(clerkUI);
            clerkUI = null;
        }
        if (opBarUI != null)
        {
            UITools.RecoveryUIEntity(opBarUI);
            opBarUI = null;
        }

        mgrCDA = null;

        regionUI.HideUI();
        settingUI.HideUI();
    }

    protected override void AddListener()
    {
        // Removes before adding, so repeated shows keep one handler per event.
        RemoveListener();
        btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
        regionUI.onSearchRateChange.AddListener(OnSearchRateChangeHandle);
        settingUI.onSearchRateChange.AddListener(OnSearchRateChangeHandle);
    }

    protected override void RemoveListener()
    {
        btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
        regionUI.onSearchRateChange.RemoveListener(OnSearchRateChangeHandle);
        settingUI.onSearchRateChange.RemoveListener(OnSearchRateChangeHandle);
    }

    void OnBtnBackClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // On step 2, back slides to step 1 and re-enables confirm, which step 2 may have disabled
        // for lack of 铜钱. On step 1, back closes the dialog.
        if (panelType == 2)
        {
            panelType = 1;
            fun = ToPanel1;
            btn_confirm.interactable = true;
            runner.Start();
        }
        else
        {
            BaseSingle<UIManager>.GetInstance().HideUI(UIName);
        }
    }

    void OnBtnConfirmClickHandle()
    {
        UITools.PlayBtnClickSFX();
        if (panelType == 1)
        {
            panelType = 2;
            fun = ToPanel2;
            // The settings are rendered for the manager and the selected region before the slide
            // starts; the return keeps the dialog open.
            settingUI.RenderPanel(mgrCDA, regionUI.GetAdvData());
            runner.Start();
            return;
        }
        else
        {
            // The cost is deducted before the region is marked as searching with the settings
            // rate.
            BaseSingle<GameManager>.GetInstance().CostStoreCurrency(StoreCurrencyType.铜钱, settingUI.GetSearchCost());

            StoreOfficeAdvData advDA = regionUI.GetAdvData();

            advDA.SearchRate = settingUI.GetSearchRate();
            advDA.IsFinding = true;
            ShowFindVisitorBeginUI.ShowShowFindVisitorBeginUI(mgrCDA);
            // The completion handler removes every OnComplete listener, so it runs once. It then
            // opens conversation 189 with "[regionName]" replaced by the region's name.
            ShowFindVisitorBeginUI.OnComplete.AddListener((e) => {
                ShowFindVisitorBeginUI.OnComplete.RemoveAllListener();

                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic["[regionName]"] = advDA.GetRegionName();

                ConversationUI.ShowConversationUI(null, 189, dic);
            });
        }

        // Only a step 2 confirm reaches this line, because step 1 returns earlier.
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }

    void OnSearchRateChangeHandle(EventData e)
    {
        // On step 1, confirm requires the selected region to still have unfound visitors. On step
        // 2, confirm requires enough 铜钱 to pay the search cost.
        if(panelType == 1)
        {
            RenderMgrTalk(regionUI.GetSearchRate());
            if(regionUI.GetAdvData().GetUnFindVisitorList().Count > 0)
            {
                btn_confirm.interactable = true;
            }
            else
            {
                btn_confirm.interactable = false;
            }
        }
        else
        {
            RenderMgrTalk(settingUI.GetSearchRate());
            if(BaseSingle<GameManager>.GetInstance().HasStoreCurrency(StoreCurrencyType.铜钱, settingUI.GetSearchCost()))
            {
                btn_confirm.interactable = true;
            }
            else
            {
                btn_confirm.interactable = false;
            }
        }
    }

    void RenderMgrTalk(int rate)
    {
        string mgrTalk = "";
        // A rate below 40 uses text "23_35", a rate from 40 to 69 uses "23_36", and a rate of 70
        // or more uses "23_37". A rate of 55, for example, picks "23_36", with "[name]" replaced
        // by the selected region's name.
        if(rate < 40)
        {
            mgrTalk = configMgr.gameTextDic["23_35"].Replace("[name]", regionUI.GetAdvData().GetRegionName());
        }
        else if(rate < 70)
        {
            mgrTalk = configMgr.gameTextDic["23_36"].Replace("[name]", regionUI.GetAdvData().GetRegionName());
        }
        else
        {
            mgrTalk = configMgr.gameTextDic["23_37"].Replace("[name]", regionUI.GetAdvData().GetRegionName());
        }
        talkUI.SetTalkString(mgrTalk, 30, 20);
    }


    #region 
    void RenderPanel()
    {
        clerkUI.SetData(mgrCDA);
        clerkUI.StopAnima();//如果正在说话动画，直接停止

        // Resets to step 1 and snaps the container to x = 0 without animation.
        panelType = 1;
        regionUI.RenderPanel(mgrCDA);
        panelCon.anchoredPosition = Vector2.zero;
    }
    #endregion

    void ToPanel1()
    {
        Vector2 normalPos = panelCon.anchoredPosition;
        // The container moves 6500 units per second on unscaled time, so the slide ignores
        // Time.timeScale. Going from -650 to 0 takes about 650 / 6500 = 0.1 s. The value is
        // clamped at 0, and clearing fun ends the slide.
        normalPos.x += Time.unscaledDeltaTime * 6500f;
        if (normalPos.x >= 0f)
        {
            normalPos.x = 0f;
            fun = null;
        }
        panelCon.anchoredPosition = normalPos;
    }

    void ToPanel2()
    {
        Vector2 normalPos = panelCon.anchoredPosition;
        normalPos.x -= Time.unscaledDeltaTime * 6500f;
        // Mirrors ToPanel1: the container moves left and is clamped at -650.
        if (normalPos.x <= -650f)
        {
            normalPos.x = -650f;
            fun = null;
        }
        panelCon.anchoredPosition = normalPos;
    }

}
