/// <summary>
/// Maps a difficulty level to settings for the five mini-game types. Each getter overwrites the
/// fields of one static settings object per type and returns that same object, so a later call
/// changes what an earlier caller still holds. Levels not matched explicitly, including 0 and
/// negatives, fall to the last branch.
/// </summary>
public class MiniGameLevelDataUtility
{
    /// <summary>
    /// 获得左右小游戏数据
    /// </summary>
    public static MiniGameSettingData_type1 GetMiniGameType1Data(int level)
    {
        // Levels 1 and 2 differ only in isShrink; any other level gets the faster setup with a
        // narrower range.
        if (level == 1)
        {
            gsType1DA.limitTime = 10;
            gsType1DA.speed = 600;
            gsType1DA.respondRangeMax = 100;
            // Min and max are equal, so the respond range is fixed at each level.
            gsType1DA.respondRangeMin = 100;
            gsType1DA.isShrink = false;
        }
        else if (level == 2)
        {
            gsType1DA.limitTime = 10;
            gsType1DA.speed = 600;
            gsType1DA.respondRangeMax = 100;
            gsType1DA.respondRangeMin = 100;
            gsType1DA.isShrink = true;
        }
        else
        {
            gsType1DA.limitTime = 10;
            gsType1DA.speed = 800;
            gsType1DA.respondRangeMax = 80;
            gsType1DA.respondRangeMin = 80;
            gsType1DA.isShrink = true;
        }

        return gsType1DA;
    }
    /// <summary>
    /// 获得上下小游戏数据
    /// </summary>
    public static MiniGameSettingData_type2 GetMiniGameType2Data(int level)
    {
        // Speed rises from 100 to 200 while the frequency range and respond range tighten: 2..4
        // with 160, then 1..3 with 140, then 1..2 with 120.
        if (level == 1)
        {
            gsType2DA.limitTime = 10;
            gsType2DA.speedRangeMin = 100;
            gsType2DA.speedRangeMax = 100;
            gsType2DA.frequencyRangeMin = 2;
            gsType2DA.frequencyRangeMax = 4;
            gsType2DA.respondRangeMin = 160;
            gsType2DA.respondRangeMax = 160;
        }
        else if (level == 2)
        {
            gsType2DA.limitTime = 10;
            gsType2DA.speedRangeMin = 200;
            gsType2DA.speedRangeMax = 200;
            gsType2DA.frequencyRangeMin = 1;
            gsType2DA.frequencyRangeMax = 3;
            gsType2DA.respondRangeMin = 140;
            gsType2DA.respondRangeMax = 140;
        }
        else
        {
            gsType2DA.limitTime = 10;
            gsType2DA.speedRangeMin = 200;
            gsType2DA.speedRangeMax = 200;
            gsType2DA.frequencyRangeMin = 1;
            // For level 3 and above the frequency range narrows to 1..2.
            gsType2DA.frequencyRangeMax = 2f;
            gsType2DA.respondRangeMin = 120;
            gsType2DA.respondRangeMax = 120;
        }

        return gsType2DA;
    }
    /// <summary>
    /// 获得打架小游戏数据
    /// </summary>
    public static MiniGameSettingData_type3 GetMiniGameType3Data(int level)
    {
        
        // Rising levels shorten the time limit from 5 to 4.5 to 4, raise the round count from 1 to
        // 3, and shift the target range up from 5..8 to 7..10.
        if (level == 1)
        {
            gsType3DA.limitTime = 5;
            gsType3DA.roundRangeMin = 1;
            gsType3DA.roundRangeMax = 1;
            gsType3DA.targetRangeMin = 5;
            gsType3DA.targetRangeMax = 8;
        }
        else if (level == 2)
        {
            gsType3DA.limitTime = 4.5f;
            gsType3DA.roundRangeMin = 2;
            gsType3DA.roundRangeMax = 2;
            gsType3DA.targetRangeMin = 6;
            gsType3DA.targetRangeMax = 9;
        }
        else
        {
            gsType3DA.limitTime = 4;
            gsType3DA.roundRangeMin = 3;
            gsType3DA.roundRangeMax = 3;
            gsType3DA.targetRangeMin = 7;
            gsType3DA.targetRangeMax = 10;
        }

        return gsType3DA;
    }
    /// <summary>
    /// 获得打地鼠小游戏数据
    /// </summary>
    public static MiniGameSettingData_type4 GetMiniGameType4Data(int level)
    {
        // gameType is set to 1 on every call, whatever the level.
        gsType4DA.gameType = 1;
        if (level == 1)
        {
            gsType4DA.limitTime = 20;
            // failTime grows with level (1, 1.5, 2) alongside the target score (10, 15, 20), while
            // limitTime stays at 20.
            gsType4DA.failTime = 1;  
            gsType4DA.targetScore = 10;
        }
        else if (level == 2)
        {
            gsType4DA.limitTime = 20;
            gsType4DA.failTime = 1.5f;           
            gsType4DA.targetScore = 15;
        }
        else
        {
            gsType4DA.limitTime = 20;
            gsType4DA.failTime = 2;         
            gsType4DA.targetScore = 20;
        }

        return gsType4DA;
    }
    /// <summary>
    /// 获得翻牌小游戏数据
    /// </summary>
    public static MiniGameSettingData_type5 GetMiniGameType5Data(int level)
    {
        // gameType is fixed at 1; four levels are listed explicitly and every other level gets
        // 20/10 with 2 rounds.
        gsType5DA.gameType = 1;
        if (level == 1)
        {
            gsType5DA.limitTime = 30;
            gsType5DA.preTime = 15f;
            gsType5DA.roundRangeMin = 1;
            gsType5DA.roundRangeMax = 1;
        }
        else if (level == 2)
        {
            gsType5DA.limitTime = 30;
            gsType5DA.preTime = 10f;
            gsType5DA.roundRangeMin = 2;
            gsType5DA.roundRangeMax = 2;
        }
        else if (level == 3)
        {
            gsType5DA.limitTime = 20;
            gsType5DA.preTime = 5;
            gsType5DA.roundRangeMin = 2;
            gsType5DA.roundRangeMax = 2;
        }
        else if (level == 4)
        {
            // Level 4 is the hardest: the shortest limit (15), the shortest preview (5) and 3
            // rounds.
            gsType5DA.limitTime = 15;
            gsType5DA.preTime = 5;
            gsType5DA.roundRangeMin = 3;
            gsType5DA.roundRangeMax = 3;
        }
        else
        {
            gsType5DA.limitTime = 20;
            gsType5DA.preTime = 10;
            gsType5DA.roundRangeMin = 2;
            gsType5DA.roundRangeMax = 2;
        }

        return gsType5DA;
    }
    /// <summary>
    /// 小游戏设置数据
    /// </summary>
    static MiniGameSettingData_type1 gsType1DA = new MiniGameSettingData_type1();
    static MiniGameSettingData_type2 gsType2DA = new MiniGameSettingData_type2();
    static MiniGameSettingData_type3 gsType3DA = new MiniGameSettingData_type3();
    static MiniGameSettingData_type4 gsType4DA = new MiniGameSettingData_type4();
    static MiniGameSettingData_type5 gsType5DA = new MiniGameSettingData_type5();

}
