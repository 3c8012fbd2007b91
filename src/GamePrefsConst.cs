/*
 * String constants naming stored preference entries, such as guide progress, game completion and
 * insurance; renaming one loses earlier saved values.
 */
using UnityEngine;

public class GamePrefsConst
{
    //引导记录
    public const string PassGuide = "passGuide";
    public const string FinGame = "finGame";
    //商家保险费
    public const string Insurance = "insurance";
    public const string NewGuideFloorTheme = "NewGuideFloorTheme";

    public const string IsGetBB = "IsGetBB";

    public const string GameNews = "News";
    public const string YXHD = "YXHD";
}
