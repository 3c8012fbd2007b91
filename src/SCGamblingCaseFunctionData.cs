/*
 * Replaces the base exit handling for gambling cases. When a visitor leaves, the case's gambling
 * effect decides a win or a loss, and the outcome is written as feedback, money or coin on the
 * visitor's data. It does not call the base ExitCase, so the generic facility feedback and the
 * coin or purchase effects are not applied to these visitors.
 */
using UnityEngine;

/// <summary>
/// 赌博设施功能数据
/// </summary>
public class SCGamblingCaseFunctionData : SCBaseVisitCaseFunctionData
{
    /// <summary>
    /// 赌博设施功能数据
    /// </summary>
    public SCGamblingCaseFunctionData():base(StoreCaseFunctionType.gamblingCase)
    {
        
    }

    public override void ExitCase(StoreVisitorEntity svEty)
    {
        if (visitorList != null)
        {
            if(visitorList.Remove(svEty))
            {
                slotUI.RemoveVisitor(svEty.svEtyDA);
                // Counts only visitors here, not the overridable total.
                if(visitorList.Count == 0)
                {
                    sicEtyDA.itemUI.ani_using.SetActive(false);
                }

                //反馈赌博结果
                StoreVisitorEntityData visitorEtyDA = svEty.svEtyDA;
			    VisitorVO visitorVO = svEty.svEtyDA.sviDA.vVO;
                int feedbackValue = 0;              //输赢结果反馈固定值
                int cash = 0;                       //赢得金钱数量
                int coin = 0;                       //输掉铜钱数量

                BaseEffectData effectData;
                // Without the gambling effect every result stays 0 and nothing is recorded.
                if(sicEtyDA.TryGetSelfEffectData( StoreEffectType.设施_设施个体_赌博设施 , out effectData))
                {
                    var effectValue = (effectData.effectValue as CaseEffectValueData_23);

                    // Random.Range(0, 100) gives 0 to 99, so a chance of 40 wins on 41 of 100
                    // rolls. A win sets the win feedback and cash; a loss sets the loss feedback
                    // and loseCoin.
                    if (Random.Range(0, 100) <= effectValue.chance)
                    {
                        feedbackValue = effectValue.winFeedback;
                        cash = effectValue.winCash;
                    }
                    else
                    {
                        feedbackValue = effectValue.loseFeedback;
                        coin = effectValue.loseCoin;
                    }
                }

                if(feedbackValue != 0)
                {
                    // The case's feedback text holds the win text before '|' and the loss text
                    // after it. A positive value uses the first part and a negative value the
                    // second.
                    string[] words = sicEtyDA.sciDA.caseVO.feedbackText.Split('|');
                    if (feedbackValue > 0)
                    {
                        BaseSingle<FeedbackManager>.GetInstance().Add赌博Feedback(visitorVO.icon, svEty.svEtyDA.floorIndex, feedbackValue, words[0]);
                    }
                    else
                    {
                        BaseSingle<FeedbackManager>.GetInstance().Add赌博Feedback(visitorVO.icon, svEty.svEtyDA.floorIndex, feedbackValue, words[1]);
                    }
                    visitorEtyDA.SetExecuteData("feedBackValue", feedbackValue);
                }
                // Non-zero checks let negative amounts through, unlike the base exit, which
                // records only positive ones.
                if(coin != 0)
                {
                    visitorEtyDA.SetExecuteData("coin", coin);
                }
                if(cash != 0)
                {
                    visitorEtyDA.SetExecuteData("money", cash);
                }
            }
        }
    }
}
