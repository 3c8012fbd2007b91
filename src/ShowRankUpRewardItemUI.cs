/*
 * Displays one reward line in the rank-up panel by activating one of several prebuilt children
 * under rewardType, each with a txt label and a txt_content value. InitUI caches every child and
 * its texts. The currency and product SetData overloads, SetUnlockCase and SetUnlockSupplier each
 * pick a child, fill its texts and record it in currObj. HideUI deactivates only that recorded
 * child. Reuse therefore depends on the owner hiding the item before setting it again, as
 * ShowProfitRecordUI does.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowRankUpRewardItemUI : BaseCustomUI
{
	//========= 静态变量 ===========

	//====== 布局 ========
	private GameObject cash;
	private Text txt_cash;
	private GameObject coin;
	private Text txt_coin;
	private GameObject talentPoint;
	private Text txt_talentPoint;
	
	private GameObject storeCase;
	private Text txt_case;
	private GameObject idea;
	private Text txt_idea;
	private GameObject textbook;
	private Text txt_textbook;
	private GameObject blueprint;
	private Text txt_blueprint;

	private GameObject unlockCase;
	private Text txt_unlockCase;
	private GameObject unlockTheme;
	private Text txt_unlockTheme;
	private GameObject unlockSupplier;
	private Text txt_unlockSupplier;
	private GameObject unlockFinanceCard;
	private Text txt_unlockFinanceCard;

	/// <summary>
	/// The child activated by the last setter; HideUI turns it off and clears the field.
	/// </summary>
	private GameObject currObj;
	//======== 静态函数 =========

	//========== 构造与析构 =================
	public ShowRankUpRewardItemUI(GameObject _assets) : base(_assets)
	{
	}

	//============ 重载函数 =============

	protected override void InitUI()
	{
		base.InitUI();

		//容器
		Transform rewardType = transfrom.Find("rewardType");

		// Every child must exist under rewardType with a txt_content child, or Find returns null
		// and the GetComponent call fails.
		cash = rewardType.Find("cash").gameObject;
		txt_cash = cash.transform.Find("txt_content").GetComponent<Text>();
		coin = rewardType.Find("coin").gameObject;
		txt_coin = coin.transform.Find("txt_content").GetComponent<Text>();
		talentPoint = rewardType.Find("talentPoint").gameObject;
		txt_talentPoint = talentPoint.transform.Find("txt_content").GetComponent<Text>();

		storeCase = rewardType.Find("case").gameObject;
		txt_case = storeCase.transform.Find("txt_content").GetComponent<Text>();
		idea = rewardType.Find("idea").gameObject;
		txt_idea = idea.transform.Find("txt_content").GetComponent<Text>();
		textbook = rewardType.Find("textbook").gameObject;
		txt_textbook = textbook.transform.Find("txt_content").GetComponent<Text>();
		blueprint = rewardType.Find("blueprint").gameObject;
		txt_blueprint = blueprint.transform.Find("txt_content").GetComponent<Text>();

		unlockCase = rewardType.Find("unlockCase").gameObject;
		txt_unlockCase = unlockCase.transform.Find("txt_content").GetComponent<Text>();
		unlockTheme = rewardType.Find("unlockTheme").gameObject;
		txt_unlockTheme = unlockTheme.transform.Find("txt_content").GetComponent<Text>();
		unlockSupplier = rewardType.Find("unlockSupplier").gameObject;
		txt_unlockSupplier = unlockSupplier.transform.Find("txt_content").GetComponent<Text>();
		unlockFinanceCard = rewardType.Find("unlockFinanceCard").gameObject;
		txt_unlockFinanceCard = unlockFinanceCard.transform.Find("txt_content").GetComponent<Text>();

	}
	public override void ShowUI()
	{
		base.ShowUI();
	}
	public override void HideUI()
	{
		base.HideUI();
		// Null when nothing has been set since the last hide.
		if(currObj != null)
		{
			currObj.SetActive(false);
			currObj = null;
		}
	}

	public void SetData(StoreCurrencyData scDA)
	{
		// Currency values are shown uncoloured, and the txt label is read again from gameTextDic
		// on every call.
		switch(scDA.type)
		{
			case StoreCurrencyType.金钱:
				currObj = cash;
				txt_cash.text = scDA.value+"";
				currObj.transform.Find("txt").GetComponent<Text>().text = configMgr.gameTextDic["20_45"];
			break;
			case StoreCurrencyType.铜钱:
				currObj = coin;
				txt_coin.text = scDA.value+"";
				currObj.transform.Find("txt").GetComponent<Text>().text = configMgr.gameTextDic["20_46"];
			break;
		}
		// The previous child is not deactivated here, so the owner hides the item between uses.
		currObj.SetActive(true);
	}

	public void SetData(StoreProductData spDA)
	{
		switch(spDA.type)
		{
			case StoreProductType.设施case:
				currObj = storeCase;
				// Rich-text tags colour the line green; a product named Lamp with count 2 reads
				// Lamp × 2.
				txt_case.text = "<color=#00ff00>"+spDA.ProductName + " × " + spDA.count+"</color>";
				currObj.transform.Find("txt").GetComponent<Text>().text = configMgr.gameTextDic["20_48"];
			break;
			case StoreProductType.创意idea:
				currObj = idea;
				txt_idea.text = "<color=#00ff00>"+spDA.ProductName + " × " + spDA.count+"</color>";
				currObj.transform.Find("txt").GetComponent<Text>().text = configMgr.gameTextDic["20_49"];
			break;
			case StoreProductType.教材textbook:
				currObj = textbook;
				txt_textbook.text = "<color=#00ff00>"+spDA.ProductName + " × " + spDA.count+"</color>";
				currObj.transform.Find("txt").GetComponent<Text>().text = configMgr.gameTextDic["20_50"];
			break;
			case StoreProductType.设计图blueprint:
				currObj = blueprint;
				txt_blueprint.text = "<color=#00ff00>"+spDA.ProductName + " × " + spDA.count+"</color>";
				currObj.transform.Find("txt").GetComponent<Text>().text = configMgr.gameTextDic["20_51"];
			break;
			// Theme and finance-card rewards show the name only, without a count.
			case StoreProductType.主题企划书theme:
				currObj = unlockTheme;
				txt_unlockTheme.text = "<color=#00ff00>"+spDA.ProductName +"</color>";
				currObj.transform.Find("txt").GetComponent<Text>().text = configMgr.gameTextDic["20_53"];
			break;
			case StoreProductType.财务卡financeCard:
				currObj = unlockFinanceCard;
				txt_unlockFinanceCard.text = "<color=#00ff00>"+spDA.ProductName +"</color>";
				currObj.transform.Find("txt").GetComponent<Text>().text = configMgr.gameTextDic["20_55"];
			break;
		}
		currObj.SetActive(true);
	}
	/// <summary>
	/// Case and supplier unlocks take an id and show the name configured for it in ConfigManager.
	/// </summary>
	public void SetUnlockCase(int id)
	{
		currObj = unlockCase;
		txt_unlockCase.text = "<color=#00ff00>"+ConfigManager.GetInstance().GetCaseVO(id).name+ "</color>";
		currObj.transform.Find("txt").GetComponent<Text>().text = configMgr.gameTextDic["20_52"];
		currObj.SetActive(true);
	}
	public void SetUnlockSupplier(int id)
	{
		currObj = unlockSupplier;
		txt_unlockSupplier.text = "<color=#00ff00>"+ConfigManager.GetInstance().GetSupplierVO(id).name+ "</color>";
		currObj.transform.Find("txt").GetComponent<Text>().text = configMgr.gameTextDic["20_54"];
		currObj.SetActive(true);
	}
}
