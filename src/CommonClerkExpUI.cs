/*
 * Shows a clerk's experience as a fill bar. SetData fills it to exp / MaxExp, or, at max level,
 * fills it completely in red and shows the max label; the up and down arrows are toggled together
 * on their own.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommonClerkExpUI : BaseCustomUI
{
    public Image img_progress;
    public GameObject txt_max;
    public GameObject img_up;
    public GameObject img_down;

    Text txt_1;

    public static CommonClerkExpUI GetNewEntity ()
    {
        return new CommonClerkExpUI (GameObject.Instantiate<GameObject> (Resources.Load<GameObject> ("UI/CommonClerkExpUI")));
    }

    public CommonClerkExpUI (GameObject _assets) : base(_assets)
    {
    }
        
    protected override void InitUI ()
    {
        base.InitUI ();
        img_progress = GetComponentByChild<Image> ("img_progress");
        txt_max = transfrom.Find ("txt_max").gameObject;
        img_up = transfrom.Find ("img_up").gameObject;
        img_down = transfrom.Find ("img_down").gameObject;
        txt_1 = transfrom.Find ("txt_1").GetComponent<Text>();
    }

    protected override void RenderUIText ()
    {
        base.RenderUIText ();
        txt_1.text = configMgr.gameTextDic ["c_11"]; 
    }

    public void SetData (ClerkData cDA)
    {
        if (cDA.IsMaxLevel) {
            img_progress.fillAmount = 1;
            txt_max.SetActive (true);           
            img_progress.color = Color.red;
        } else {
            // The float cast avoids integer division; e.g. exp 30 out of MaxExp 120 gives 0.25.
            img_progress.fillAmount = (float)cDA.exp / cDA.MaxExp;
            txt_max.SetActive (false);
            img_progress.color = new Color (0f, 1f, 222f / 255f);
        }
    }

    public void SetImgStateActive (bool boo)
    {
        img_up.SetActive (boo);
        img_down.SetActive (boo);
    }
}
