/*
 * A value object of debug switches and test settings for effects, tips, news lenses and printing;
 * its CleanUp only calls the base version and touches none of its own fields.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

//debug配置


public class DebugConfigVO : BaseVO
{

    public override void CleanUp()
    {	
        base.CleanUp();
	
    }

    #region 属性
	//[0,1]是否开起顾客移动粒子效果
    public bool isOpenVisitorMoveEffect;
    //[0,1]是否开起被打断时，提示框提示
    public bool isShowTipsWhenInterrupt;
    //[0,多少镜头,分别对应股票走向[1跌,2持平,3涨,4大涨,5暴涨,6跌停]]，选择
    public int newsLensId;
    //[0,1]测试setcost的时候，调用的buff是否会删除buffvo
    public bool testSetCostBuff;
    //[0,1]是否开启打印数据的接口
    public bool openPrint;
    //[,]显示粒子
    public string ShowEffectScene;


    #endregion

}
