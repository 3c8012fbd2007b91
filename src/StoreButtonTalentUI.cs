/*
 * Shows a fill bar for the current talent's progress in game time, or hides it and waits for
 * START_STPRE_TALENT when no talent is running. The fill is 1 minus (completeTime − GameTime) /
 * totalTime and is refreshed on every game-time change. When it reaches 1, TalentManager is asked
 * to finish the talent, and on success the view is rendered again. StartStore and OpenStore render
 * the view, while StopStore and CloseStore remove both listeners.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreButtonTalentUI : BaseUI
{
    GameObject obj;
    Image sld;
    GameObject ani_new;

    GameManager gameMgr;

    public StoreButtonTalentUI(GameObject _assets)
        : base(_assets)
    {

    }

    protected override void InitUI()
    {
        base.InitUI();
        obj = transfrom.Find("sld").gameObject;
        // The Image is taken from a child named "sld" under the "sld" object.
        sld = UIUtility.GetComponentByChild<Image>(obj.transform, "sld");
        ani_new = transfrom.Find("ani_new").gameObject;

        gameMgr = GameManager.Instance;
    }

    public void StartStore()
    {
        RenderView();
    }

    public void StopStore()
    {
        RemoveListener();
    }

    public void OpenStore() 
    {
        RenderView();
    }

    public void CloseStore() 
    {
        RemoveListener();
    }

    public override void ShowUI()
    {
        base.ShowUI();
    }

    public override void HideUI()
    {
        base.HideUI();
    }

    protected override void RemoveListener()
    {
        gameMgr.onGameTimeChange.RemoveListener(OnGameTimeChangeHandle);
        eventMgr.RemoveListener(EventConst.START_STPRE_TALENT, OnStartStoreTalentHandle);
    }

    void RenderView()
    {
        TalentData data = gameMgr.CurrTalentData;
        if (data == null)
        {
            obj.SetActive(false);
            eventMgr.AddListener(EventConst.START_STPRE_TALENT, OnStartStoreTalentHandle);
            return;
        }

        obj.SetActive(true);
        float f = data.totalTime;
        // Example: totalTime 100, completeTime 500 and GameTime 450 give (500 − 450) / 100 = 0.5,
        // so the fill is 0.5. Dividing by the float f keeps the result fractional.
        f = (data.completeTime - gameMgr.GameTime) / f;
        f = 1 - f;
        sld.fillAmount = f;

        gameMgr.onGameTimeChange.AddListener(OnGameTimeChangeHandle);
    }

    void OnGameTimeChangeHandle(EventData e)
    {
        TalentData data = gameMgr.CurrTalentData;
        float f = data.totalTime;
        f = (data.completeTime - gameMgr.GameTime) / f;
        f = 1 - f;
        sld.fillAmount = f;

        if (sld.fillAmount >= 1)
        {
            // The time listener is removed only when finishing succeeds; otherwise it stays and
            // retries on the next time change.
            if (TalentManager.Instance.FinishStoreTalent())
            {
                gameMgr.onGameTimeChange.RemoveListener(OnGameTimeChangeHandle);
                RenderView();
            }
        }
    }

    void OnStartStoreTalentHandle(EventData e)
    {
        // The handler removes itself first, so one start event is handled once per wait.
        eventMgr.RemoveListener(EventConst.START_STPRE_TALENT, OnStartStoreTalentHandle);

        obj.SetActive(true);

        gameMgr.onGameTimeChange.AddListener(OnGameTimeChangeHandle);

        TalentData data = gameMgr.CurrTalentData;
        float f = data.totalTime;
        f = (data.completeTime - gameMgr.GameTime) / f;
        f = 1 - f;

        sld.fillAmount = f;
    }
}
