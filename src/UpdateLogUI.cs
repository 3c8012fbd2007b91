/*
 * Screen with three panels (an update log, a plan view and a proposal form), switched by
 * SetPanelType and tracked in panelType. Tabs 1 and 2 are buttons on the screen, while the
 * proposal panel is reached through an option-bar button registered in opBarHandleDic. Sending
 * writes the text to a uniquely named file under the persistent data path and uploads it with
 * FtpClient. A dialog then appears, and closing it returns to the log tab. HideUI fires the static
 * OnHide dispatcher once and then drops all of its listeners.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class UpdateLogUI : BaseUI
{
    public const string UIName = "UpdateLogUI";

	private static EventDispatcher<EventData> onHideDispatcher;
	/// <summary>
	/// Created on first access and static. HideUI dispatches only if some caller has read this
	/// property.
	/// </summary>
	public static EventDispatcher<EventData> OnHide{
		get   { 
			if(onHideDispatcher==null){
				onHideDispatcher = new EventDispatcher<EventData>();
			}
			return onHideDispatcher;
		}
	}
	
	Dictionary<string,Action> opBarHandleDic;
	private CommonOptionBarUI opBarUI;
	
	private Button btn_type1;
	private Button btn_type2;
	
	private GameObject planCon;
	private GameObject logCon;
	private GameObject proposalCon;

	private Button btn_send;
	private InputField txt;
	///当前页签索引
	int panelType=-1;
    /// <summary>
    /// 初始化
    /// </summary>
    public UpdateLogUI (GameObject _assets) :base(_assets)
    {

    }

    /// <summary>
    /// 界面初始化
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();

        Transform _panel = transfrom.Find("panel");
        planCon = _panel.Find("planCon").gameObject;
        logCon = _panel.Find("logCon").gameObject;
        proposalCon = _panel.Find("proposalCon").gameObject;
        btn_send = proposalCon.transform.Find("btn_send").GetComponent<Button>();
        txt = proposalCon.transform.Find("txt").GetComponent<InputField>();

        Transform _btnCon = transfrom.Find("btnCon");
        btn_type1 = _btnCon.Find("btn_type1").GetComponent<Button>();
        btn_type2 = _btnCon.Find("btn_type2").GetComponent<Button>();

        opBarHandleDic = new Dictionary<string, Action>();
        // The key is the option-bar button label. Its handler opens the proposal panel.
        opBarHandleDic.Add("提意见", OnBtnClick);
    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
		
		// Always opens on the log tab, even if another tab was open at the last hide.
		SetPanelType(1);
		
		if(opBarUI == null)
        {
            opBarUI = CommonOptionBarUI.GetNewEntity();
            opBarUI.SetParent(transfrom);
			opBarUI.transfrom.SetAsLastSibling();
			opBarUI.transfrom.anchoredPosition = Vector2.zero;
			opBarUI.transfrom.localScale = Vector3.one;
            opBarUI.SetButtonHandle(opBarHandleDic);
			opBarUI.SetBackHandle(OnBtnBackClickHandle);

        }
        // Clears the proposal input on every show.
        txt.text = "";


    }
	public override void HideUI()
    {
        base.HideUI();
        RemoveListener();


		if(opBarUI != null)
        {
            UITools.RecoveryUIEntity(opBarUI);
            opBarUI = null;
        }

        // Listeners receive the hide event and are then removed, so each subscription fires at
        // most once.
        if (onHideDispatcher != null)
        {
            onHideDispatcher.Dispatcher(null);
            onHideDispatcher.RemoveAllListener();
        }
    }

    protected override void AddListener()
    {
        RemoveListener();
        this.btn_send.onClick.AddListener(OnBtnSendClickHandle);
        this.btn_type1.onClick.AddListener(OnBtnType1ClickHandle);
        this.btn_type2.onClick.AddListener(OnBtnType2ClickHandle);
    }

    protected override void RemoveListener()
    {
        this.btn_send.onClick.RemoveListener(OnBtnSendClickHandle);
        this.btn_type1.onClick.RemoveListener(OnBtnType1ClickHandle);
        this.btn_type2.onClick.RemoveListener(OnBtnType2ClickHandle);
    }

    void OnBtnType1ClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // Skips the panel switch when the tab is already active, though the click sound still
        // plays.
        if (panelType != 1) {
            SetPanelType(1);
        }
    }
	
    void OnBtnType2ClickHandle()
    {
        UITools.PlayBtnClickSFX();
        if (panelType != 2) {
            SetPanelType(2);
        }
    }
    void OnBtnSendClickHandle()
    {
        // Empty input does nothing: no file, no upload, no sound and no dialog.
        if (txt.text != "")
        {
            byte[] buffer = System.Text.Encoding.UTF8.GetBytes(txt.text);
            // The "N" format gives 32 hex digits with no hyphens. Each send therefore gets its own
            // local file name, and the uploaded name reuses it behind a gqxd_proposal_ prefix.
            string fileName = Guid.NewGuid().ToString("N");
            string localPath = GameConst.persistentDataPath + "/proposal_" + fileName + ".txt";
            File.WriteAllBytes(localPath, buffer);
            FtpClient.UploadFile(localPath, "gqxd_proposal_" + fileName + ".txt", "ftp://ftp.feedback.example:21/proposal/", "FTP_USER", "FTP_PASSWORD");
            // The dialog callback calls OnBtnType1ClickHandle, which switches back to the log tab
            // and plays the click sound.
            DialogUI.ShowDialog("你的宝贵意见已经传达到我们了，\n请愉快游戏！", (obj) => {
                OnBtnType1ClickHandle();
            });

        }
    }
    void OnBtnBackClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // Closes through UIManager by UIName rather than calling HideUI directly.
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }

    void OnBtnClick()
    {
        UITools.PlayBtnClickSFX();
        if (panelType != 3) {
            SetPanelType(3);
        }
    }
	
    void SetPanelType(int type)
    {
		panelType = type;
		// Each case sets both tab sprites and shows exactly one container. The -d sprite marks the
		// active tab, and neither tab gets it in case 3. Any other value leaves everything
		// unchanged except panelType.
		switch (panelType) {
			case 1:
				btn_type1.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab-d");
				btn_type2.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab");
                logCon.SetActive(true);
                planCon.SetActive(false);
                proposalCon.SetActive(false);
                break;
			case 2:
                btn_type1.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab");
                btn_type2.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab-d");
                logCon.SetActive(false);
                planCon.SetActive(true);
                proposalCon.SetActive(false);
				break;
			case 3:
                btn_type1.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab");
                btn_type2.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab");
                logCon.SetActive(false);
                planCon.SetActive(false);
                proposalCon.SetActive(true);
                break;
		}
	}
}
