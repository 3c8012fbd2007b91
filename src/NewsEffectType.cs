/*
 * Lists the news effect kinds as explicit codes 1 to 4, so the default value 0 matches no member.
 */
using UnityEngine;

// ---------- Enums ----------

public enum NewsEffectType
{
    供应商停供 = 1,
    供应商流行 = 2,
    顾客比例上升 = 3,
    家具城打折 = 4,
}
