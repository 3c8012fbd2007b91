/*
 * Draws the store building at a world position: a skin image, a stack of floor tiles and a crane
 * while a floor is being built. RenderFloor fills a growing pool of StoreViewFloorItemUI from
 * GameManager's floor list in reverse order and hides any leftover tiles. selectItem is either the
 * store itself or one floor tile. Tapping the selected one again opens StoreSetSkinUI or
 * StoreFloorInfoUI. The static helpers act on Instance, which InitUI sets, so the UI must have
 * been created before they are called.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class StoreViewUI : BaseCustomUI {
    private static StoreViewUI Instance;

    public const string UIName = "StoreViewUI";

    private RectTransform floorLayer;
    private RectTransform frontLayer;
    private RectTransform topLayer;

    private GameObject img_crane;
    private Image img_skin;
    private GameObject select;
    private Button btn;

    private List<StoreViewFloorItemUI> floorItemList;

    /// <summary>
    /// Holds the prefab's initial localScale times the aspect factor from InitUI. ShowStoreViewUI
    /// reapplies it on every call.
    /// </summary>
    private Vector2 scale;

    /// <summary>
    /// Holds either this view (the store itself) or a StoreViewFloorItemUI, or null when nothing is
    /// selected.
    /// </summary>
    private BaseUI selectItem;

    /// <summary>
    /// With isActivice false the view is shown, then its selection and every listener are removed,
    /// leaving a display-only view.
    /// </summary>
    public static void ShowStoreViewUI(bool isActivice = true) {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.SceneLayer);
        if (!isActivice) {
            Instance.SetSelectItem(null);
            Instance.RemoveListener();
        }

        Instance.transfrom.localScale = Instance.scale;
    }

    /// <summary>
    /// Clears every tile's click listeners and highlight, then plays the crane arrival animation.
    /// </summary>
    public static void ShowStartBuilding() {
        Instance.InitFloorItem();
        Instance.img_crane.GetComponent<Animator>().Play("ani_buildingCarComing");
    }

    /// <summary>
    /// Converts a world point to screen pixels, then to canvas reference units. Pads use the height
    /// ratio and other screens the width ratio. For example, with a 750 by 1334 reference on a 1080
    /// by 1920 screen, scale is 750/1080 ≈ 0.694, so the screen point (540, 960) becomes (375,
    /// 667).
    /// </summary>
    public static void RefreshPosition(Vector3 pos) {
        Vector2 v2 = RectTransformUtility.WorldToScreenPoint(Camera.main, pos);

        Vector2 referenceResolution = BaseSingle<UIManager>.GetInstance().canvasScaler.referenceResolution;
        float scale;
        if (UITools.IsPadScreen) {
            scale = referenceResolution.y / Screen.height;
        } else {
            scale = referenceResolution.x / Screen.width;
        }
        v2.x = Mathf.RoundToInt(v2.x * scale);
        v2.y = Mathf.RoundToInt(v2.y * scale);
        Instance.transfrom.anchoredPosition = v2;
    }

    public StoreViewUI(GameObject _assets) : base(_assets) {

    }

    protected override void InitUI() {
        base.InitUI();

        floorLayer = GetComponentByChild<RectTransform>("floorLayer");
        frontLayer = GetComponentByChild<RectTransform>("frontLayer");
        topLayer = GetComponentByChild<RectTransform>("topLayer");
        
        btn = frontLayer.GetComponent<Button>();
        img_skin = frontLayer.Find("img_skin").GetComponent<Image>();
        select = frontLayer.Find("img_select").gameObject;
        img_crane = frontLayer.Find("img_crane").gameObject;

        // The factor is refX·screenH / (refY·screenW), which equals 1 when the screen matches the
        // reference aspect. For example, a 750 by 1334 reference on a 1125 by 2436 screen gives
        // 1,827,000 / 1,500,750 ≈ 1.217.
        Vector2 referenceResolution = BaseSingle<UIManager>.GetInstance().canvasScaler.referenceResolution;
        float scale = referenceResolution.x * Screen.height / (referenceResolution.y * Screen.width);

        this.scale = transfrom.localScale;
        this.scale = this.scale * scale;

        floorItemList = new List<StoreViewFloorItemUI>();
        Instance = this;
    }

    protected override void RenderUIText() {
        base.RenderUIText();

        select.transform.Find("point").Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["24_7"];
    }

    public override void ShowUI() {
        base.ShowUI();

        // RenderFloor runs before AddListener, so tiles created for this render are in
        // floorItemList when AddListener gives them click listeners.
        RenderFloor();
        RenderSkin();
        AddListener();
    }

    public override void HideUI() {
        base.HideUI();

        RemoveListener();

        SetSelectItem(null);
    }

    protected override void AddListener() {
        RemoveListener();
        btn.onClick.AddListener(OnBtnClickHandle);

        // Every pooled tile gets a listener, including tiles hidden because there are fewer
        // floors.
        foreach (StoreViewFloorItemUI item in floorItemList) {
            AddFloorItemListener(item);
        }

        eventMgr.AddListener("STORE_FLOOR_THEME_CHANGE", new EventDelegate(OnFloorThemeChangeHandle));
        BaseSingle<GameManager>.GetInstance().OnStoreSkinChange.AddListener(OnStoreSkinChangeHandle);
        eventMgr.AddListener("SHOW_SHARE_UI", new EventDelegate(OnShowShareUIHandle));
        eventMgr.AddListener("HIDE_SHARE_UI", new EventDelegate(OnHideShareUIHandle));
    }

    protected override void RemoveListener() {
        btn.onClick.RemoveListener(OnBtnClickHandle);

        foreach (StoreViewFloorItemUI item in floorItemList) {
            // RemoveAllListener clears every click listener on each tile, including any that other
            // code attached to OnClick.
            item.OnClick.RemoveAllListener();
        }

        eventMgr.RemoveListener("STORE_FLOOR_THEME_CHANGE", new EventDelegate(OnFloorThemeChangeHandle));
        BaseSingle<GameManager>.GetInstance().OnStoreSkinChange.RemoveListener(OnStoreSkinChangeHandle);
        eventMgr.RemoveListener("SHOW_SHARE_UI", new EventDelegate(OnShowShareUIHandle));
        eventMgr.RemoveListener("HIDE_SHARE_UI", new EventDelegate(OnHideShareUIHandle));
    }

    /// <summary>
    /// Hides the current highlight during a share without changing selectItem. OnHideShareUIHandle
    /// restores it afterwards.
    /// </summary>
    private void OnShowShareUIHandle(EventData e) {
        if (selectItem != null) {
            if (selectItem == this) {
                select.SetActive(false);
            } else {
                (selectItem as StoreViewFloorItemUI).SetSelect(false);
            }
        }
    }

    private void OnHideShareUIHandle(EventData e) {
        if (selectItem != null) {
            if (selectItem == this) {
                select.SetActive(true);
            } else {
                (selectItem as StoreViewFloorItemUI).SetSelect(true);
            }
        }
    }

    private void OnStoreSkinChangeHandle(EventData e) {
        RenderSkin();

        // The loop runs from 0 to 10 inclusive, so 11 blink effects appear. Each sits at an
        // integer offset from -200 to 199 in x and -100 to 99 in y, and is recycled after 0.5 ×
        // Time.timeScale.
        for (int i = 0; i <= 10; i++) {
            RectTransform eff = StoreEntityTipsUI.GetTipEntity("ani_Blink");
            eff.SetParent(frontLayer);
            eff.localScale = Vector3.one;

            eff.anchoredPosition = new Vector2(Random.Range(-200, 200), Random.Range(-100, 100));

            StoreEntityTipsUI.RecoveryTipEntity(eff, 0.5f * Time.timeScale);
        }
    }

    private void OnBtnClickHandle() {
        UITools.PlayBtnClickSFX();
        // The first tap selects the store; a second tap on the already selected store opens
        // StoreSetSkinUI through SetSelectItem.
        SetSelectItem(this);
    }

    private void OnFloorThemeChangeHandle(EventData e) {
        RenderFloor();
    }

    private void InitFloorItem() {
        foreach (StoreViewFloorItemUI item in floorItemList) {
            item.OnClick.RemoveAllListener();
            item.SetSelect(false);
        }
    }

    private void RenderSkin() {
        StoreSkinVO st = BaseSingle<ConfigManager>.GetInstance().GetStoreSkinVO(BaseSingle<GameManager>.GetInstance().UseingStoreSkin);
        img_skin.sprite = Resources.Load<Sprite>("Image/StoreSkin/" + st.assets);
        img_skin.SetNativeSize();
    }

    private void RenderFloor() {
        // Data index Count-1-i is drawn on tile i, so the last entry comes first. For example,
        // with floors [A, B, C], tiles 0, 1 and 2 show C, B and A. The tile for A, the last one
        // drawn, gets one lantern pair and the others get two.
        List<StoreFloorEntityData> storeFloorList = BaseSingle<GameManager>.GetInstance().GetStoreFloorEtyList();

        int index = 0;
        StoreViewFloorItemUI item;
        bool isBuilding = false;

        for (int i = 0; i < storeFloorList.Count; i++) {
            StoreFloorEntityData etyDA = storeFloorList[storeFloorList.Count - 1 - i];
            item = GetFloorItem(index);
            item.ShowUI();
            item.SetData(etyDA);
            item.SetSelect(false);

            // Floors under construction get no lanterns and switch the view into crane mode below.
            if (etyDA.IsBuilding) {
                isBuilding = true;
                item.HideLantern();
            } else {
                if (i == storeFloorList.Count - 1) {
                    item.SetLanternCount(1);
                } else {
                    item.SetLanternCount(2);
                }
            }

            index++;
        }

        // Pooled tiles beyond the current floor count are hidden, not destroyed, so a later render
        // can reuse them.
        for (int i = index; i < floorItemList.Count; i++) {
            floorItemList[i].HideUI();
        }

        if (isBuilding) {
            topLayer.gameObject.SetActive(false);
            img_crane.SetActive(true);
            img_crane.GetComponent<Animator>().Play("ani_buildingCarIdle");
        } else {
            topLayer.gameObject.SetActive(true);
            img_crane.SetActive(false);

            //　解決シンプル動画遅い時の　ズレ問題
            GameRunner.AddMainThreadRunner(() => {
                Vector2 v2 = topLayer.anchoredPosition;
                v2.x = -5;
                v2.y = floorLayer.sizeDelta.y + 154;
                topLayer.anchoredPosition = v2;
            });
        }

        // Every render resets the selection to the store itself.
        // When the store is already selected it stays so; SetSelectItem would take that as a second tap.
        if (selectItem != this) {
            SetSelectItem(this);
        }
    }

    /// <summary>
    /// The pool only grows by one at a time, so index must not exceed floorItemList.Count.
    /// RenderFloor asks for indices in order from 0.
    /// </summary>
    private StoreViewFloorItemUI GetFloorItem(int index) {
        StoreViewFloorItemUI item;
        if (index >= floorItemList.Count) {
            item = StoreViewFloorItemUI.GetNewEntity();
            item.SetParent(floorLayer);
            floorItemList.Add(item);
        } else {
            item = floorItemList[index];
        }
        return item;
    }

    private void AddFloorItemListener(StoreViewFloorItemUI item) {
        item.OnClick.AddListener((EventData e) => {
            UITools.PlayBtnClickSFX();
            SetSelectItem(item);
        });
    }

    /// <summary>
    /// Passing the item that is already selected counts as a second tap. The store opens
    /// StoreSetSkinUI, and a floor tile with data opens StoreFloorInfoUI. Otherwise the old
    /// highlight is cleared, the new item is stored and highlighted, and null simply clears the
    /// selection.
    /// </summary>
    private void SetSelectItem(BaseUI item) {
        if (selectItem == item) {
            if (item != null) {
                if (item == this) {
                    BaseSingle<UIManager>.GetInstance().ShowUI("StoreSetSkinUI");
                } else {
                    if (selectItem is StoreViewFloorItemUI) {
                        StoreFloorEntityData etyDA = (selectItem as StoreViewFloorItemUI).sfEtyDA;
                        if (etyDA != null) {
                            StoreFloorInfoUI.ShowFloorInfoUI(etyDA);
                            StoreFloorInfoUI.OnHide.AddListener((EventData e2) => {
                                // The info panel's index runs the other way from the tiles: with 4
                                // tiles in the pool, index 0 maps to tile 3.
                                int index = StoreFloorInfoUI.GetSelectIndex();
                                index = floorItemList.Count - 1 - index;

                                // The check keeps the same tile from being passed again, which
                                // would count as a second tap and reopen the info panel.
                                if (selectItem != floorItemList[index]) {
                                    SetSelectItem(floorItemList[index]);
                                }
                            });
                        }
                    }
                }
            }
            return;
        }

        if (selectItem != null) {
            if (selectItem == this) {
                select.SetActive(false);
            } else {
                (selectItem as StoreViewFloorItemUI).SetSelect(false);
            }
        }

        selectItem = item;

        if (selectItem != null) {
            if (selectItem == this) {
                select.SetActive(true);
            } else {
                (selectItem as StoreViewFloorItemUI).SetSelect(true);
            }
        }
    }
}
