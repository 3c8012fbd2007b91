/*
 * Renders one row of the fair sales chart. SetRank chooses a medal or a plain number for the
 * position, and SetData fills name, sales and heat and highlights the row whose storeIndex is 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class FairChartItemUI : BaseUI
{
    
    private Image icon_medal;
    private Text txt_rank;
    private Text txt_rank2;
    private Text txt_name;
    private Text txt_sale;
    private Text txt_pop;
    private Animator animator;

    public static FairChartItemUI GetNewEntity()
    {
        // Loads the prefab from Resources and instantiates a fresh copy on each call.
        return new FairChartItemUI(MonoBehaviour.Instantiate(Resources.Load<GameObject>("UI/FairChartItemUI")));
    }

    public FairChartItemUI(GameObject _assets) : base(_assets)
    {

    }

    protected override void InitUI()
    {
        base.InitUI();
        RectTransform medalTra = GetComponentByChild<RectTransform>("MedalItemUI");
        icon_medal = medalTra.GetComponentByChild<Image>("icon_medal");
        txt_rank = medalTra.GetComponentByChild<Text>("txt_rank");
        txt_rank2 = medalTra.GetComponentByChild<Text>("txt_rank2");
        txt_name = GetComponentByChild<Text>("txt_name");
        txt_sale = GetComponentByChild<Text>("txt_sale");
        txt_pop = GetComponentByChild<Text>("txt_pop");
        animator = gameObject.GetComponent<Animator>();
    }

    public void SetRank(int i)
    {
        // Values up to 3, including 0 and negatives, show the medal sprite and txt_rank; e.g. 2
        // loads Image/Icon/medal_2. Higher values use txt_rank2 alone.
        if (i <= 3) {
            icon_medal.gameObject.SetActive(true);
            icon_medal.sprite = Resources.Load<Sprite>("Image/Icon/medal_"+ i);
            txt_rank.gameObject.SetActive(true);
            txt_rank2.gameObject.SetActive(false);
            txt_rank.text = i+"";
        }
        else {
            icon_medal.gameObject.SetActive(false);
            txt_rank.gameObject.SetActive(false);
            txt_rank2.gameObject.SetActive(true);
            txt_rank2.text = i+"";
        }
    }

    public void SetData(FairStoreEntityData fsDA)
    {

        txt_name.text = fsDA.Name;
        txt_sale.text = fsDA.sellCount+"";
        txt_pop.text = fsDA.storeHeat+"";
        // Looked up on each SetData call rather than cached in InitUI.
        Image cover = GetComponentByChild<Image>("cover");
        // Only storeIndex 0 gets a running animator and a white cover; other rows disable the
        // animator and make the cover transparent.
        if (fsDA.storeIndex == 0) {
            animator.enabled = true;
            cover.color = Color.white;
        }
        else {
            animator.enabled = false;
            cover.color = Color.clear;
        }
    }
}
