/*
 * A log viewer window. It shows every line collected in OCLog as one scrolling text block. Showing
 * the window sends a PAUSE_GAME event and hiding it sends PLAY_GAME, both carrying the window as
 * "ui", so the two always come in pairs. Its buttons either close the window through UIManager or
 * call GameManager.UploadGame.
 */
using UnityEngine;

using UnityEngine.UI;

public class OCLogUI : BaseUI

{

    public const string UIName = "OCLogUI";



    private Button btn_confirm;



    private Button btn_upload;



    private ScrollRect Scroll;

    private RectTransform Content;

    Text txt;



    public OCLogUI(GameObject _assets) : base(_assets)

    {

    }



    protected override void InitUI()

    {

        base.InitUI();



        btn_confirm = GetComponentByChild<Button>("btn_confirm");



        btn_upload = GetComponentByChild<Button>("btn_upload");



        Scroll = GetComponentByChild<ScrollRect>("scrView");

        // The text object is itself the scroll content, so sizing its RectTransform sets how far
        // the view can scroll.
        Content = Scroll.transform.GetComponentByChild<RectTransform>("txt_info");

        txt = Content.GetComponent<Text>();



        btn_confirm.onClick.AddListener(OnCloseHandle);



        btn_upload.onClick.AddListener(OnBtnUpLoadHandle);

    }



    public override void ShowUI()

    {

        base.ShowUI();

        // The text is rebuilt each time the window opens, so lines logged while it was closed
        // appear.
        RenderLog();

        EventData pauseGameED = new EventData("PAUSE_GAME");

        pauseGameED.SetParameter("ui", this);

        pauseGameED.Send();

        pauseGameED.CleanUp();

    }



    public override void HideUI()

    {

        base.HideUI();

        EventData playGameED = new EventData("PLAY_GAME");

        playGameED.SetParameter("ui", this);

        playGameED.Send();

        playGameED.CleanUp();

    }



    private void RenderLog()

    {

        string msg = "";

        // Each line is followed by two newlines; for example, lines "a" and "b" become
        // "a\n\nb\n\n".
        for(int i = 0; i < OCLog.mLines.Count; i++)

        {

            msg += OCLog.mLines[i] + "\n\n";

        }



        txt.text = msg;



        Vector2 sizeDelta = Content.sizeDelta;

        // Setting the height to preferredHeight makes the content exactly as tall as the laid-out
        // text.
        sizeDelta.y = txt.preferredHeight;

        Content.sizeDelta = sizeDelta;



        //自动滚动

        Scroll.verticalNormalizedPosition = 1f;

    }



    // 关闭界面

    void OnCloseHandle()

    {

        BaseSingle<UIManager>.GetInstance().HideUI(UIName);

    }





    void OnBtnUpLoadHandle()

    {

        BaseSingle<GameManager>.GetInstance().UploadGame();

    }

}
