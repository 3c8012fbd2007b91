/*
 * Holds a truck's prop list and an isDC flag. CleanUp empties and drops the list only when it
 * exists.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 店铺卡车实体数据
/// </summary>

public class StoreTruckEntityData : BaseVO
{
    public List<PropsData> props;
    public bool isDC;

    public override void CleanUp()
    {
        base.CleanUp();
        if (props != null)
        {
            props.Clear();
            props = null;
        }
    }
}
