/*
 * Shows one selectable option at a station-event checkpoint: the clerk's head, name, an optional
 * leader tag, the option text and, for ability-limited options, the required ability comparison.
 * SetData decides whether the option is locked by comparing the clerk's ability, or the team's
 * luck, with the required value, and greys the entry out when it is locked. A click plays a sound
 * but reaches OnClick subscribers only when the option is unlocked. ShowUI and HideUI add and
 * remove the button listener, and HideUI also drops the clerk and option data. SetEnable greys and
 * disables the button on its own, separate from the lock.
 */
using UnityEngine;
using UnityEngine.UI;

public class StationReportCheckPointOptionItemUI : BaseCustomUI
{
    public static StationReportCheckPointOptionItemUI GetNewEntity()
    {
        // Loads the prefab from Resources and instantiates a new copy on every call.
        return new StationReportCheckPointOptionItemUI(GameObject.Instantiate(Resources.Load<GameObject>("UI/StationReportCheckPointOptionItemUI")));
    }

    private EventDispatcher<EventData> onClickDispatcher;
    public EventDispatcher<EventData> OnClick
    {
        get
        {
            // The dispatcher exists only after OnClick has been read; until then OnBtnClickHandle
            // dispatches nothing.
            if (onClickDispatcher == null)
            {
                onClickDispatcher = new EventDispatcher<EventData>();
            }
            return onClickDispatcher;
        }
    }

    //----------------------------------
    private Button btn;
    private GameObject select;
    private Image img_clerkHead;
    private Text txt_content;
    private Text txt_ability;
    private Image img_isLeader;
    private Text txt_name;
    /// <summary>
    /// Written only by SetData. If the comparison type matches no case in its switch, the value
    /// from the previous SetData call is kept.
    /// </summary>
    private bool isLock;

    //---------------------------------
    public StationReportCheckPointOptionItemUI(GameObject _assets) : base(_assets)
    {
    }
    protected override void InitUI()
    {
        base.InitUI();
        btn = GetComponentByChild<Button>("btn");
        select = transfrom.Find("select").gameObject;
        img_clerkHead = GetComponentByChild<Image>("img_clerkHead");
        txt_content = GetComponentByChild<Text>("txt_content");
        txt_ability = GetComponentByChild<Text>("txt_ability");
        RectTransform rtfName = GetComponentByChild<RectTransform>("name");
        img_isLeader = rtfName.Find("img_isLeader").GetComponent<Image>();
        txt_name = UIUtility.GetComponentByChild<Text>(rtfName, "txt_name");
    }
    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
    }
    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
        clerkDA = null;
        seoiVO = null;
    }

    //--------------------------------
    protected override void AddListener()
    {
        // Removing first keeps repeated ShowUI calls from adding the handler twice.
        RemoveListener();
        btn.onClick.AddListener(OnBtnClickHandle);
    }
    protected override void RemoveListener()
    {
        btn.onClick.RemoveListener(OnBtnClickHandle);
    }
    private void OnBtnClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // A locked option still plays the click sound but dispatches nothing.
        if (!isLock && onClickDispatcher != null)
        {
            onClickDispatcher.Dispatcher(null);
        }
    }

    //----------------------------------
    public void SetEnable(bool boo)
    {
        if (boo)
        {
            btn.image.material = null;
            btn.interactable = true;
        }
        else
        {
            // Disabling also clears the selection highlight; enabling again does not restore it.
            btn.image.material = AssetsManager.DefaultGray;
            btn.interactable = false;
            SetSelect(false);
        }

    }

    public StationEventOptionInfoVO seoiVO;
    public ClerkData clerkDA;
    public void SetData(TeamtravelData _ttDA, StationEventOptionInfoVO _seoiVO, ClerkData _clerkDA, bool isLeader)
    {
        clerkDA = _clerkDA;
        seoiVO = _seoiVO;

        if (seoiVO.optionConditionType == OptionConditionType.能力限定)
        {
            // The condition string holds ability type, comparison type and value separated by '^',
            // e.g. "2^3^50" means ability 2, comparison 3, value 50. A string with fewer than
            // three parts, or a part that is not a number, makes indexing or Parse throw.
            string[] temps = seoiVO.optionConditionContent.Split('^');
            ClerkAbilityType cat = (ClerkAbilityType)int.Parse(temps[0]);
            ConditionCompareType cct = (ConditionCompareType)int.Parse(temps[1]);
            int val = int.Parse(temps[2]);

            txt_ability.text = BaseSingle<ConfigManager>.GetInstance().GetClerkAbilityInfoVO((int)cat).name;

            int checkVal;

           
            // Luck is read from the team travel data, while every other ability comes from the
            // clerk.
            if (cat == ClerkAbilityType.luck)
            {
                checkVal = _ttDA.TeamLuck;
            }
            else
            {
                checkVal = clerkDA.GetAbility(cat);
            }

            // Each case locks when its condition fails, e.g. for 大于等于 with val 50, a checkVal of
            // 49 locks and 50 unlocks. The label shows only > or <, although those two tests
            // include equality.
            switch (cct)
            {
                case ConditionCompareType.等于:
                    txt_ability.text += ":=";
                    isLock = checkVal != val;
                    break;
                case ConditionCompareType.不等于:
                    txt_ability.text += ":!=";
                    isLock = checkVal == val;
                    break;
                case ConditionCompareType.大于等于:
                    txt_ability.text += ":>";
                    isLock = checkVal < val;
                    break;
                case ConditionCompareType.小于等于:
                    txt_ability.text += ":<";
                    isLock = checkVal > val;
                    break;
            }

            // Appends the raw third part, so a value of "50" gives a label ending in :>50.
            txt_ability.text += temps[2];
        }
        else
        {
            txt_ability.text = "";
            isLock = false;
        }

        // clerkDA is dereferenced here and below without a null check, so SetData needs a non-null
        // clerk.
        img_clerkHead.sprite = Resources.Load<Sprite>("Image/Clerk/"+clerkDA.headAssets);


        if (isLeader)
        {
            img_isLeader.gameObject.SetActive(true);
            txt_name.text = clerkDA.name+"("+ configMgr.gameTextDic["c_47"] + ")：";
        }
        else
        {
            img_isLeader.gameObject.SetActive(false);
            txt_name.text = clerkDA.name+"：";
        }

        // Replaces every [clerkName] placeholder with the clerk's coloured name.
        string str = seoiVO.optionText.Replace("[clerkName]",clerkDA.ColorName);

        txt_content.text = str;

        // The colour tags wrap the texts already built, so any tags inside optionText or ColorName
        // end up nested within them.
        if (isLock)
        {
            txt_ability.text = "<color=#aaaaaa>"+txt_ability.text+ "</color>";
            txt_name.text = "<color=#aaaaaa>" + txt_name.text + "</color>";
            txt_content.text = "<color=#aaaaaa>" + txt_content.text + "</color>";
            // Materials are set in both branches so that a reused entry does not keep the grey
            // material from an earlier locked state.
            img_isLeader.material = AssetsManager.DefaultGray;
            img_clerkHead.material = AssetsManager.DefaultGray;
        }
        else
        {
            txt_ability.text = "<color=#00ffde>" + txt_ability.text + "</color>";
            txt_name.text = "<color=#ffcc00>" + txt_name.text + "</color>";
            txt_content.text = "<color=#ffffff>" + txt_content.text + "</color>";
            img_isLeader.material = null;
            img_clerkHead.material = null;
        }
    }

    public void SetSelect(bool boo)
    {
        select.SetActive(boo);
    }
}
