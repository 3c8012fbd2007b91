/*
 * Reads three integers from "office_slotType_max", e.g. "1_2_3" sets financeCardSlotType 2 and
 * setFinanceCardSlotMaxCount 3.
 */
using System;

public class ManagerEffectValueData_908 : ManagerEffectValueData
{
    public int financeCardSlotType;
    public int setFinanceCardSlotMaxCount;

    public override void EncodeString(string str)
    {
        string[] empData = str.Split('_');

        officeType = (ClerkJobType)int.Parse(empData[0]);
        financeCardSlotType = int.Parse(empData[1]);
        setFinanceCardSlotMaxCount = int.Parse(empData[2]);
    }
}
