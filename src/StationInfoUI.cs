/*
 * Shows a travel destination's ratings, budget, ticket cost and team slots, and starts a trip from
 * them. SetData stores the station and prepares the draft trip held in tempTTDA, and RenderPanel
 * shows both. The team button opens StationTeamUPUI on that same draft and re-renders whenever it
 * reports an update. Its confirm starts the trip through StationManager, shows the ticket purchase
 * result, then enters the City scene and plays a conversation with the days left.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StationInfoUI : BaseCustomUI {
  private EventDispatcher<EventData> onClickDispatcher;

  public EventDispatcher<EventData> OnClick {
    get {
      if (onClickDispatcher == null) {
        onClickDispatcher = new EventDispatcher<EventData> ();
        onClickDispatcher.Dispatcher (null);
      }
      return onClickDispatcher;
    }
  }

  public StationInfoUI (GameObject _assets) : base (_assets)
  {
  }

  private Text txt_title;
  private Text txt_costTime;

  private Image img_leader;
  private List<Image> menberList;

  private Button btn_teamUP;

  private Text txt_budget;
  private Text txt_cost;
  private Text txt_costName;

  private Text txt_desc;

  private StarsConUI securityCon;
  private StarsConUI educationCon;
  private StarsConUI resourceCon;
  private StarsConUI trafficCon;
  private StarsConUI cultureCon;
  private StarsConUI tradeCon;

  protected override void InitUI ()
  {
    base.InitUI ();
    txt_title = GetComponentByChild<Text> ("txt_title");
    txt_costTime = GetComponentByChild<Text> ("txt_costTime");

    btn_teamUP = GetComponentByChild<Button> ("btn_teamUP");

    RectTransform pnl = GetComponentByChild<RectTransform> ("teamInfo");
    img_leader = UIUtility.GetComponentByChild<Image> (pnl, "img_clerk1");
    menberList = new List<Image> ();
    menberList.Add (UIUtility.GetComponentByChild<Image> (pnl, "img_clerk2"));
    menberList.Add (UIUtility.GetComponentByChild<Image> (pnl, "img_clerk3"));

    pnl = GetComponentByChild<RectTransform> ("costInfo");
    txt_budget = UIUtility.GetComponentByChild<Text> (pnl, "txt_budget");
    txt_cost = UIUtility.GetComponentByChild<Text> (pnl, "txt_cost");
    txt_costName = UIUtility.GetComponentByChild<Text> (txt_cost.transform, "txt");

    pnl = GetComponentByChild<RectTransform> ("destinationInfo");
    txt_desc = pnl.Find ("txt_desc").GetComponent<Text> ();
    RectTransform star = UIUtility.GetComponentByChild<RectTransform> (pnl, "security");
    securityCon = new StarsConUI (star.Find ("rank").gameObject);
    star = UIUtility.GetComponentByChild<RectTransform> (pnl, "education");
    educationCon = new StarsConUI (star.Find ("rank").gameObject);
    star = UIUtility.GetComponentByChild<RectTransform> (pnl, "resource");
    resourceCon = new StarsConUI (star.Find ("rank").gameObject);
    star = UIUtility.GetComponentByChild<RectTransform> (pnl, "traffic");
    trafficCon = new StarsConUI (star.Find ("rank").gameObject);
    star = UIUtility.GetComponentByChild<RectTransform> (pnl, "culture");
    cultureCon = new StarsConUI (star.Find ("rank").gameObject);
    star = UIUtility.GetComponentByChild<RectTransform> (pnl, "trade");
    tradeCon = new StarsConUI (star.Find ("rank").gameObject);

    // One draft trip is made here and reused across SetData and InitTravelData calls.
    // StationTeamUPUI receives this same object.
    tempTTDA = new TeamtravelData ();
  }

  protected override void RenderUIText () {
    base.RenderUIText ();
    txt_budget.transform.Find ("txt").GetComponent<Text> ().text = configMgr.gameTextDic ["21_8"];
    txt_cost.transform.Find ("txt").GetComponent<Text>().text = configMgr.gameTextDic ["21_9"];
    btn_teamUP.transform.Find ("Text").GetComponent<Text>().text = configMgr.gameTextDic ["21_10"];
  }

  public override void ShowUI () {
    base.ShowUI ();
    AddListener ();
  }

  public override void HideUI () {
    base.HideUI ();
    RemoveListener ();
    siDA = null;
  }

  protected override void AddListener ()
  {
    RemoveListener ();
    btn_teamUP.onClick.AddListener (OnBtnTeamUPClickHandle);
  }

  protected override void RemoveListener ()
  {
    btn_teamUP.onClick.RemoveListener (OnBtnTeamUPClickHandle);
  }

  private void OnBtnTeamUPClickHandle ()
  {
    UITools.PlayBtnClickSFX ();
    // StationTeamUPUI is given the draft and the station, and its updates come back through
    // OnUpdate.
    StationTeamUPUI.ShowStationTeamUPUI (tempTTDA, siDA);

    StationTeamUPUI.OnUpdate.AddListener ((e) => {
      RenderPanel();
    });

    // Confirming starts the trip and then hides this panel. HideUI also sets siDA to null.
    StationTeamUPUI.OnConfirm.AddListener ((e) => {
      OnBtnConfirmClickHandle ();
      HideUI ();
    });
  }

  private void OnBtnConfirmClickHandle ()
  {
    TeamtravelData tempDA = new TeamtravelData ();
    // tempDA is built from the draft's JSON form and passed on to StationManager and the ticket
    // popup.
    tempDA.EncodeJson (tempTTDA.DecodeJson ());
    // Destination ids 999 and 102 go to their own StationManager confirm methods. Every other id
    // uses ConfirmStartTravelInfo.
    if (tempDA.siVO.id == 999)
    {
      BaseSingle<StationManager>.GetInstance ().Confirm新手TravelInfo (tempDA, siDA);
    }
    else if (tempDA.siVO.id == 102)
    { // 元宵节
      BaseSingle<StationManager>.GetInstance ().Confirm新年元宵TravelInfo (tempDA, siDA);
    }
    else
    {
      BaseSingle<StationManager>.GetInstance ().ConfirmStartTravelInfo (tempDA, siDA);
    }


    // The stay length is read now because the callback below runs after HideUI has set siDA to
    // null.
    int day = siDA.StayDay;
    ShowBuyTicketSuccessUI.ShowShowBuyTicketSuccessUI (siDA, tempDA.MemberCount);
    ShowBuyTicketSuccessUI.OnComplete.AddListener ((e) => {

    EventData d = new EventData("ENTER_SCENE");
    d.SetParameter("name", "City");
    d.Send();
    d.CleanUp();

    // A stay of 1 or 2 days uses texts 21_3 and 21_4. Any other value, for example 5, becomes "5"
    // followed by text 21_5.
    string dayString = "";
    if(day == 1) {
      dayString = configMgr.gameTextDic["21_3"];
    } else if(day == 2) {
      dayString = configMgr.gameTextDic["21_4"];
    } else {
      dayString = day + configMgr.gameTextDic["21_5"];
    }
    Dictionary<string, string> dict = new Dictionary<string, string>();
    // Conversation 170 receives this text as the value for its "[leftDays]" placeholder.
    dict["[leftDays]"] = dayString;
    ConversationUI.ShowConversationUI(null, 170, dict);
    ConversationUI.OnHide.AddListener((e2) => {
      // CLERK_MISSION_COMPLETE is sent only after that conversation has been closed.
      eventMgr.Send("CLERK_MISSION_COMPLETE");
    });
    
    });
  }

  private void OnBtnSelectClickHandle ()
  {
    if (onClickDispatcher != null) {
      onClickDispatcher.Dispatcher (null);
    }
  }

  /// <summary>
  /// Clears the draft. Leader and budget are set to -1, the member list is emptied and the
  /// destination VO is set to null.
  /// </summary>
  public void InitTravelData ()
  {
    tempTTDA.leaderId = -1;
    tempTTDA.MemberList.Clear ();
    tempTTDA.siVO = null;
    tempTTDA.budgetId = -1;
  }

  public void SetData (StationInfoData _siDA)
  {
    siDA = _siDA;
    tempTTDA.destinationId = siDA.id;
    tempTTDA.startDay = siDA.startDay;
    // costTime is always set to 86400 here, whatever the station.
    tempTTDA.costTime = 86400;

    // The draft team is trimmed with MinusMember while MemberCount is greater than
    // SurplusTicketCount.
    int max = siDA.SurplusTicketCount;
    while(tempTTDA.MemberCount > max) {
      tempTTDA.MinusMember ();
    }

    RenderPanel ();
  }

  private TeamtravelData tempTTDA;
  private StationInfoData siDA;

  private void RenderPanel () {
    GameManager gm = BaseSingle<GameManager>.GetInstance ();

    securityCon.SetStarsCount (siDA.siVO.security);
    securityCon.SetStarsLevel (siDA.siVO.security);
    educationCon.SetStarsCount (siDA.siVO.education);
    educationCon.SetStarsLevel (siDA.siVO.education);
    resourceCon.SetStarsCount (siDA.siVO.resource);
    resourceCon.SetStarsLevel (siDA.siVO.resource);
    trafficCon.SetStarsCount (siDA.siVO.traffic);
    trafficCon.SetStarsLevel (siDA.siVO.traffic);
    cultureCon.SetStarsCount (siDA.siVO.culture);
    cultureCon.SetStarsLevel (siDA.siVO.culture);
    tradeCon.SetStarsCount (siDA.siVO.trade);
    tradeCon.SetStarsLevel (siDA.siVO.trade);

    txt_desc.text = siDA.siVO.desc;
    txt_title.text = configMgr.gameTextDic ["21_11"] + siDA.siVO.destinationName;
    // The budget value is shown in green when the draft has a budget. Otherwise text 21_12 is
    // shown in red.
    if (tempTTDA.HasBudget ()) {
      txt_budget.text = "" + tempTTDA.sbiVO.budget;
      txt_budget.color = Color.green;
    } else {
      txt_budget.text = configMgr.gameTextDic["21_12"];
      txt_budget.color = Color.red;
    }

    StoreCurrencyData cost = siDA.stiVO.cost;
    int value = cost.value;
    // A cost of zero or less shows text 21_13 instead of a number. Otherwise it shows "value/"
    // plus text 21_14.
    if (value <= 0) {
      txt_cost.text = configMgr.gameTextDic["21_13"];
    } else {
      txt_cost.text = value + "/" + configMgr.gameTextDic["21_14"];
    }
    // The color shows whether the player holds enough of the cost's currency type, checked even
    // for a cost of zero.
    if (gm.HasStoreCurrency (cost.type, value)) {
      txt_cost.color = Color.green;
    } else {
      txt_cost.color = Color.red;
    }
    txt_costName.text = siDA.stiVO.trainName + configMgr.gameTextDic["21_15"];


    // When at most one ticket is left, the empty slots show their img_forbid marker.
    int max = siDA.SurplusTicketCount;

    // A chosen leader shows its head sprite in white. An empty slot shows a placeholder sprite
    // tinted black.
    if (tempTTDA.HasLeader ()) {
      img_leader.transform.Find ("img_forbid").gameObject.SetActive(false);
      img_leader.sprite = Resources.Load<Sprite> ("Image/Clerk/" + gm.GetClerk(tempTTDA.leaderId).headAssets);
      img_leader.SetNativeSize ();
      img_leader.color = Color.white;
    } else {
      img_leader.sprite = Resources.Load<Sprite> ("Image/Clerk/fh6");
      img_leader.SetNativeSize ();
     img_leader.color = Color.black;
      if (max > 1) {
        img_leader.transform.Find("img_forbid").gameObject.SetActive(false);
      } else {
        img_leader.transform.Find("img_forbid").gameObject.SetActive(true);
      }
    }

    // The two member slots fill from MemberList in order. Any slot beyond the list's count gets
    // the empty placeholder.
    for (int i = 0; i < menberList.Count; ++i) {
      if (tempTTDA.MemberList.Count > i) {
        menberList[i].transform.Find("img_forbid").gameObject.SetActive(false);
        menberList[i].sprite = Resources.Load<Sprite> ("Image/Clerk/"+ gm.GetClerk(tempTTDA.MemberList[i]).headAssets);
        menberList[i].SetNativeSize ();
        menberList[i].color = Color.white;
      } else {
        menberList[i].sprite = Resources.Load<Sprite> ("Image/Clerk/mh1");
        menberList[i].SetNativeSize ();
        menberList[i].color = Color.black;
        if (max > 1) {
          menberList[i].transform.Find("img_forbid").gameObject.SetActive(false);
        } else {
          menberList[i].transform.Find("img_forbid").gameObject.SetActive(true);
        } 
      }
    }
  }
}
