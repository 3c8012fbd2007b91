/*
 * Renders one honor slot in the achievement grid: an embedded AchievementItemUI placed in the
 * "HonorItemUI" child, a "CommonSelect" highlight, and a button whose clicks are re-raised through
 * OnClick so the owning list can track selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreAchievementItemUI:BaseUI {
    public static StoreAchievementItemUI GetNewEntity() {
        return UITools.GetUIEntity<StoreAchievementItemUI>("StoreAchievementItemUI");
    }


    #region EVENT
    /// <summary>
    /// Created lazily by OnClick, so a listener must subscribe through that property before any
    /// click is forwarded.
    /// </summary>
    EventDispatcher<EventData> onClickDispatcher;
    public EventDispatcher<EventData> OnClick {
        get {
            if (onClickDispatcher == null) {
                onClickDispatcher = new EventDispatcher<EventData>();
            }
            return onClickDispatcher;
        }
    }
    #endregion

    Image bg;
    AchievementItemUI itemUI;

    GameObject select;

    Button btn;

    public HonorVO hVO;

    public StoreAchievementItemUI(GameObject _assets) : base(_assets) { }
    protected override void InitUI() {
        base.InitUI();
        bg = gameObject.GetComponent<Image>();
        itemUI = AchievementItemUI.GetNewEntity();
        itemUI.SetParent(transfrom.Find("HonorItemUI"));
        itemUI.transfrom.anchoredPosition = Vector2.zero;
        itemUI.transfrom.localScale = Vector3.one;

        select = transfrom.Find("CommonSelect").gameObject;

        btn = gameObject.GetComponent<Button>();
        btn.onClick.AddListener(OnBtnClickHandle);
    }

    /// <summary>
    /// Empty slots, where SetData was given null, swallow clicks so that blank grid cells cannot be
    /// selected; the event carries no data, so listeners identify the slot themselves.
    /// </summary>
    void OnBtnClickHandle() {
        if (hVO != null) {
            onClickDispatcher.Dispatcher(null);
        }
    }


    public void SetSelect(bool boo) {
        select.SetActive(boo);
    }

    /// <summary>
    /// A null honor hides the inner item and resets the background to white; an honor not yet
    /// obtained keeps its icon but greys the background.
    /// </summary>
    public void SetData(HonorVO _hVO) {
        hVO = _hVO;
        if (hVO == null) {
            itemUI.HideUI();
            bg.color = Color.white;
        } else {
            itemUI.ShowUI();
            itemUI.SetData(hVO);
            if (hVO.IsGet) {
                bg.color = Color.white;
            } else {
                bg.color = Color.gray;
            }
        }
    }

}
