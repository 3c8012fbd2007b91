/*
 * Places one store logo on the fair rank bar by its sell rank and slides it to a new slot when the
 * rank changes. Moves are stepped through the owning FairRankUI's updateFun, so they advance only
 * while that panel's Update is being called.
 */
using UnityEngine;
using UnityEngine.UI;

public class FairRankItemUI : BaseUI
{
    private FairRankUI rankUI;

    private Image icon;

    private float time;
    private float prePos;
    private float tarPos;

    private FairStoreEntityData fsDA;

    public FairRankItemUI(GameObject _assets, FairRankUI _rankUI) : base(_assets)
    {
        rankUI = _rankUI;
    }

    protected override void InitUI()
    {
        base.InitUI();
        icon = GetComponentByChild<Image>("img_logo");
    }

    public void InitFairData(FairStoreEntityData _fsDA)
    {
        fsDA = _fsDA;
        icon.sprite = Resources.Load<Sprite>("Image/Logo/" + fsDA.oppVO.logo);

        Vector2 pos = transfrom.anchoredPosition;
        // Each rank step sits 45 units left of the previous one: rank 1 is at x 0 and rank 3 at
        // -90.
        pos.x = -45 * (fsDA.sellRank - 1);
        transfrom.anchoredPosition = pos;
    }

    public void CleanFairData()
    {
        fsDA = null;
    }

    public void StartFair()
    {
        fsDA.OnSellRankChange.AddListener(OnSellRankChangeHandle);
    }

    public void StopFair()
    {
        fsDA.OnSellRankChange.RemoveListener(OnSellRankChangeHandle);
    }

    private void OnSellRankChangeHandle(EventData e)
    {
        tarPos = -45 * (fsDA.sellRank - 1);
        prePos = transfrom.anchoredPosition.x;
        if (prePos != tarPos)
        {
            time = Time.unscaledTime;
            // Registers for per-frame stepping only when the slot actually differs.
            rankUI.updateFun += MoveToRankPos;
        }
    }

    private void MoveToRankPos()
    {
        Vector2 pos = transfrom.anchoredPosition;
        // Lerp clamps its factor to 1, so the move lasts half a second of unscaled time; after
        // that x equals the target and the step unhooks itself.
        pos.x = Mathf.Lerp(prePos, tarPos, (Time.unscaledTime - time) / 0.5f);
        transfrom.anchoredPosition = pos;

        if (pos.x == tarPos)
        {
            rankUI.updateFun -= MoveToRankPos;
        }
    }
}
