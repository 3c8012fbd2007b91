/*
 * Shows a "design begins" popup with the manager and team member images for 3 seconds of unscaled
 * time, then fires OnComplete and hides. RenderPanel fills item views by index. It reuses items
 * created earlier, instantiates new ones from a Resources prefab when the list is too short, and
 * hides any leftovers. Hiding stops the countdown runner and removes all OnComplete listeners, so
 * subscriptions last for one showing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShowDesignBeginUI : BaseCustomUI
{
    private static ShowDesignBeginUI Instance = null;

    private static EventDispatcher<EventData> onCompleteDispatcher = null;
    public static EventDispatcher<EventData> OnComplete
    {
        get
        {
            if (onCompleteDispatcher == null)
                onCompleteDispatcher = new EventDispatcher<EventData>();
            return onCompleteDispatcher;
        }
    }

    public const string UIName = "ShowDesignBeginUI";

    public static void ShowShowDesignBeginUI(ClerkData mgrCDA, List<ClerkData> menberList)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);

        // ShowUI runs first; Instance comes from InitUI, so it must be set before RenderPanel is
        // called through it.
        Instance.RenderPanel(mgrCDA, menberList);
    }




    Text txt;
    /// <summary>
    /// The list only grows; items beyond the current team size are hidden and reused on later
    /// showings.
    /// </summary>
    List<ShowDesignBeginItemUI> clerkList;

    RectTransform clerkCon;

    GameRunner runner;

    public ShowDesignBeginUI(GameObject _assets) : base(_assets) { }
    protected override void InitUI()
    {
        base.InitUI();
        txt = transfrom.Find("Begin").Find("txt").GetComponent<Text>();

        clerkCon = GetComponentByChild<RectTransform>("Begin").GetComponentByChild<RectTransform>("clerkCon");

        clerkList = new List<ShowDesignBeginItemUI>();

        runner = new GameRunner(RunnerHandle, 0f, 0f);

        Instance = this;
    }
    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt.text = configMgr.gameTextDic["20_5"];
    }

    public override void ShowUI()
    {
        base.ShowUI();

        BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect("sfx_processing");
    }

    public override void HideUI()
    {
        base.HideUI();
        runner.Stop();

        if (onCompleteDispatcher != null)
            onCompleteDispatcher.RemoveAllListener();
    }

    void RenderPanel(ClerkData mgrCDA, List<ClerkData> menberList)
    {
        // The manager takes index 0 and members follow. For example, a manager with 2 members and
        // 5 cached items fills items 0–2 and hides items 3 and 4.
        var i = 0;
        GetItem(i).SetData(mgrCDA);
        ++i;

        foreach (var item in menberList)
        {
            GetItem(i).SetData(item);
            ++i;
        }

        var max = clerkList.Count;
        for (int j = i; j < max; j++)
        {
            clerkList[j].HideUI();
        }
        // The popup stays up for 3 seconds, counted down by RunnerHandle.
        time = 3;

        runner.Start();
    }

    //获取一个item
    ShowDesignBeginItemUI GetItem(int index)
    {
        ShowDesignBeginItemUI item;
        // Indices arrive in order from 0, so a missing index always equals Count and the new item
        // lands at that position.
        if (index >= clerkList.Count)
        {
            item = new ShowDesignBeginItemUI(GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("UI/ani_clerkDesigning")));
            item.SetParent(clerkCon);
            clerkList.Add(item);
        }
        else
            item = clerkList[index];

        // ShowUI runs on every fetch, reactivating items hidden by an earlier, larger team.
        item.ShowUI();
        return item;
    }

    float time;
    void RunnerHandle(float t)
    {
        time -= Time.unscaledDeltaTime;
        if (time <= 0)
        {
            // The dispatch happens before the hide request, so listeners run before HideUI clears
            // them.
            if (onCompleteDispatcher != null)
                onCompleteDispatcher.Dispatcher(null);

            BaseSingle<UIManager>.GetInstance().HideUI(UIName);
        }
    }
}


/// <summary>
/// Shows one clerk's portrait. Special clerks use a single image from the SP folder, and others use
/// separate head and body images.
/// </summary>
public class ShowDesignBeginItemUI : BaseUI
{

    RawImage img_head;
    RawImage img_body;
    RawImage img_sp;

    public ShowDesignBeginItemUI(GameObject _assets) : base(_assets) { }

    protected override void InitUI()
    {
        base.InitUI();

        var tempT = GetComponentByChild<RectTransform>("ClerkImageUI");

        img_head = tempT.GetComponentByChild<RawImage>("img_head");
        img_body = tempT.GetComponentByChild<RawImage>("img_body");

        img_sp = transfrom.Find("img_sp").GetComponent<RawImage>();
    }

    public void SetData(ClerkData cDA)
    {
        // The special-clerk path returns early, so only one of the two image setups is ever
        // active.
        if (cDA.IsSPClerk)
        {
            img_sp.gameObject.SetActive(true);
            img_head.gameObject.SetActive(false);
            img_body.gameObject.SetActive(false);


            img_sp.texture = Resources.Load<Texture>("Image/Clerk/SP/" + cDA.bodyAssets);
            // SetNativeSize resizes each image to the pixel size of its loaded texture.
            img_sp.SetNativeSize();
            return;
        }

        img_sp.gameObject.SetActive(false);
        img_head.gameObject.SetActive(true);
        img_body.gameObject.SetActive(true);

        img_head.texture = Resources.Load<Texture>("Image/Clerk/" + cDA.headAssets);
        img_head.SetNativeSize();
        img_body.texture = Resources.Load<Texture>("Image/Clerk/" + cDA.bodyAssets);
        img_body.SetNativeSize();

    }
}
