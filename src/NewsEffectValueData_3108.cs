/*
 * Parses "region^value" as two integers, e.g. "2^100" gives region 2 and value 100.
 */
using System;

public class NewsEffectValueData_3108 : EffectValueData
{
    public int region;
    public int value;

    public override void EncodeString(string str)
    {
        string[] empData = str.Split('^');
        region = int.Parse(empData[0]);
        value = int.Parse(empData[1]);
    }
}
