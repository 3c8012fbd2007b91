/*
 * Shows a supplier's relation as text and a row of stars, choosing the star count and level by the
 * current game mode. Story mode uses the supplier's own relation table and counts a level only for
 * suppliers flagged IsCorp. Free mode uses a global maximum level. In any other mode the display
 * is left unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 通用的供应商关系星星1
/// </summary>
public class CommonSupplierRelation1UI : BaseCustomUI
{
    #region 实例对象，初始化
    public static CommonSupplierRelation1UI GetNewEntity() {
        return UITools.GetUIEntity<CommonSupplierRelation1UI>("CommonSupplierRelation1UI");
    }

    public CommonSupplierRelation1UI(GameObject _assets) : base(_assets) { }
    #endregion

    private StarsConUI startUI;
    private Text txt_relation;//关系文本

    protected override void InitUI() {
        base.InitUI();
        txt_relation = GetComponentByChild<Text>("txt_relation");
        startUI = new StarsConUI(transfrom.Find("starCon").gameObject);
    }

    public void SetData(SupplierData suppDA)
    {
        GameModeType gmType = BaseSingle<GameManager>.GetInstance().GameMode;
        if (gmType == GameModeType.StoryMode)
        {
            txt_relation.text = configMgr.gameTextDic["c_15"].Replace("[text]",suppDA.GetRelationString()) ;
            // One star per relation entry; with 5 entries and story relation level 3, 5 stars are
            // set and level 2 is passed on.
            startUI.SetStarsCount(suppDA.sVO.relation.Count);
            if (suppDA.IsCorp) {
                startUI.SetStarsLevel(suppDA.GetStoryRelationLV() - 1);
            }
            else {
                startUI.SetStarsLevel(0);
            }
        }
        else if (gmType == GameModeType.FreeMode) {
            txt_relation.text = configMgr.gameTextDic["c_15"].Replace("[text]", suppDA.GetRelationString());
            startUI.SetStarsCount(BaseSingle<GameManager>.GetInstance().FreeModeSupplierMaxLV);
            startUI.SetStarsLevel(suppDA.GetFreeRelationLV());
        }
    }
}
