/*
 * Renders one feedback row from the '|'-joined key that FeedbackInfoUI builds (type, icon,
 * content, floor) and the row's summed score. SetData fills the floor label and signed score. The
 * type field then picks both the face folder, Npc or Clerk, and the dialog source: a fixed config
 * text for most types, the content field itself for some, or a config record looked up by it.
 * GetNewEntity builds each row from a prefab named after its FeedbackItemType.
 */
using UnityEngine;
using UnityEngine.UI;

public class FeedbackItemUI :BaseCustomUI{
    private Text txt_floor;
    private Image img_face;
    TalkUI talkUI;
    Text txt_rate;
    public static FeedbackItemUI GetNewEntity(FeedbackItemType type) {
        // The prefab path is UI/FeedbackItemUI_ plus the enum name, so each FeedbackItemType value
        // needs a matching prefab under Resources.
        return new FeedbackItemUI(Object.Instantiate(Resources.Load<GameObject>("UI/FeedbackItemUI_" + type.ToString())));
    }
    public FeedbackItemUI(GameObject _assets) : base(_assets) {
    }

    protected override void InitUI() {
        base.InitUI();
        RectTransform pRect = GetComponentByChild<RectTransform>("panel");
        txt_floor = UIUtility.GetComponentByChild<Text>(pRect, "txt_floor");
        img_face = UIUtility.GetComponentByChild<Image>(pRect, "img_face");
        talkUI = new TalkUI(pRect.Find("TalkUI").gameObject);

        txt_rate = UIUtility.GetComponentByChild<Text>(UIUtility.GetComponentByChild<RectTransform>(pRect, "eva"), "txt_rate");
    }

    public override void HideUI() {
        base.HideUI();
    }

    public void SetData(string content, int score) {
        // Expects at least four fields. The content field must not itself contain '|', or the
        // floor would be read from the wrong position.
        string[] arr = content.Split('|');
        int floor = int.Parse(arr[3]);
        // Floor 0 shows no label; floor 3 shows 3F.
        if(floor != 0) {
            txt_floor.text = floor + "F";
        } else {
            txt_floor.text = "";
        }
        // Only positive scores get an explicit +, so a score of 0 shows as 0.
        if(score > 0) {
            txt_rate.text = "+" + score;
        } else {
            txt_rate.text = score + "";
        }
        string resource = "";
        string dialog = "";
        // arr[0] holds the type's name as written by ToString in FeedbackInfoUI, so Enum.Parse
        // turns it back into the same value.
        switch((FeedBackType)System.Enum.Parse(typeof(FeedBackType), arr[0])) {
            case FeedBackType.排队结账:
                dialog = configMgr.gameTextDic["12_8"];
                resource = "Image/Npc/" + arr[1];
                break;
            case FeedBackType.购物数量:
                dialog = configMgr.gameTextDic["12_9"];
                resource = "Image/Npc/" + arr[1];
                break;
            case FeedBackType.商品种类:
                dialog = configMgr.gameTextDic["12_10"];
                resource = "Image/Npc/" + arr[1];
                break;
            case FeedBackType.设施加成:
                // Here arr[2] is a numeric id passed to GetCaseVO, and that record's feedbackText
                // plus an exclamation mark becomes the dialog.
                dialog = configMgr.GetCaseVO(int.Parse(arr[2])).feedbackText + "！";
                resource = "Image/Npc/" + arr[1];
                break;
            case FeedBackType.员工疲劳:
                resource = "Image/Clerk/" + arr[1];
                dialog = configMgr.gameTextDic["12_11"];
                break;
            case FeedBackType.员工薪资:
                resource = "Image/Clerk/" + arr[1];
                // In this case and the last one, the content field itself is the dialog text.
                dialog = arr[2];
                break;
            case FeedBackType.升职:
                resource = "Image/Clerk/" + arr[1];
                dialog = configMgr.gameTextDic["12_12"];
                break;
            case FeedBackType.新入职:
                resource = "Image/Clerk/" + arr[1];
                dialog = configMgr.gameTextDic["12_13"];
                break;
            case FeedBackType.辞职:
                resource = "Image/Clerk/" + arr[1];
                dialog = configMgr.gameTextDic["12_14"];
                break;
            case FeedBackType.不能辞职:
                resource = "Image/Clerk/" + arr[1];
                dialog = configMgr.gameTextDic["12_20"];
                break;
            case FeedBackType.喜欢工作:
                resource = "Image/Clerk/" + arr[1];
                dialog = configMgr.gameTextDic["12_15"];
                break;
            case FeedBackType.讨厌工作:
                resource = "Image/Clerk/" + arr[1];
                dialog = configMgr.gameTextDic["12_16"];
                break;
            case FeedBackType.楼层主题:
                resource = "Image/Npc/" + arr[1];
                // This case alone depends on the score: a positive score picks one text, and zero
                // or negative picks another.
                if(score > 0) {
                    dialog = configMgr.gameTextDic["12_17"];
                } else {
                    dialog = configMgr.gameTextDic["12_18"];
                }
                break;
            case FeedBackType.商品满意:
                resource = "Image/Npc/" + arr[1];
                dialog = configMgr.gameTextDic["12_19"];
                break;
            case FeedBackType.赌博:
                resource = "Image/Npc/" + arr[1];
                dialog = arr[2];
                break;
        }
        img_face.sprite = Resources.Load<Sprite>(resource);
        // Resizes the image to the loaded sprite's own pixel size, since faces differ per icon.
        img_face.SetNativeSize();
        talkUI.SetTalkString(dialog, 40, 30);
    }
}
