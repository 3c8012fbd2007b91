/*
 * Per-floor visitor condition that counts goods on shelves. EncodeString parses floor, supplier,
 * level, count and comparison type. MatchCondition counts matching active boxes on the active
 * shelves of a non-building floor and passes the total to CompareValue. GetConditionInfo fills a
 * text template with the same parameters.
 */
using System;

public class VisitorConditionData_500 : VisitorConditionData
{
	private int supplierID;
	private int level;
	private int count;
	private ConditionCompareType compareType;

	public override void EncodeString(string str)
	{
		// The config form is "floor_supplier^level^count^compare". For example, "1_-1^2^3^0" gives
		// floorIndex 1, any supplier, level 2, count 3 and compare type 0.
		string[] args = str.Split('_');
		floorIndex = Int32.Parse(args[0]);

		args = args[1].Split('^');
		supplierID = int.Parse(args[0]);
		level = int.Parse(args[1]);
		count = int.Parse(args[2]);
		compareType = (ConditionCompareType)int.Parse(args[3]);
	}

	public override bool MatchCondition(StoreFloorEntityData sfEtyDA, StoreVisitorInfoData sviDA)
	{
		// A floor that is still building keeps the count at 0, and that 0 is still passed to
		// CompareValue.
		int currCount = 0;
		//非建设
		if (!sfEtyDA.IsBuilding)
		{
			foreach(StoreInsideCaseEntityData iCEDA in sfEtyDA.caseEtyList)
			{
				//如果设施可用，且是商品货架
				if (iCEDA.IsActivity && iCEDA.IsShelf)
				{
					SCBaseShelfFunctionData function = iCEDA.function as SCBaseShelfFunctionData;
					foreach(StoreCaseBoxEntityData bCEDA in function.boxList)
					{
						//是否是可用
						if (bCEDA.IsActivity)
						{
							StorePropsInfoData spiDA = bCEDA.spiDA;
							// -1 is a wildcard for supplier and for level. For example, supplier
							// -1 and level 2 over active boxes of levels 2, 2 and 3 count 2.
							if (supplierID == -1)
							{
								if (level == -1)
								{
									currCount += 1;
								}
								else if (level == spiDA.pVO.level)
								{
									currCount += 1;
								}
							}
							else
							{
								if (supplierID == spiDA.Supplier)
								{
									if (level == -1)
									{
										currCount += 1;
									}
									else if (level == spiDA.pVO.level)
									{
										currCount += 1;
									}
								}
							}
						}
					}
				}
			}
		}

		return CompareValue(currCount, count, compareType);
	}

	public override string GetConditionInfo()
	{
		string info = BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_14"];
		// floorIndex -1, 0 and 1 each fill the placeholder. Any other value leaves the placeholder
		// in the text.
		if (floorIndex == -1)
		{
			info = info.Replace("[floorIndex]", BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_15"]);
		}
		else if (floorIndex == 0)
		{
			info = info.Replace("[floorIndex]", BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_16"]);
		}
		else if (floorIndex == 1)
		{
			info = info.Replace("[floorIndex]", "");
		}

        if (supplierID == -1)
		{
			info = info.Replace("[supplier]", "");
		}
		else
		{
			info = info.Replace("[supplier]", BaseSingle<ConfigManager>.GetInstance().GetSupplierVO(supplierID).name);
		}
        if (level == -1)
		{
			info = info.Replace("[propsLevel]", "");
		}
		else
		{
			// The level text comes from the game title entry at level + 60.
			info = info.Replace("[propsLevel]", BaseSingle<ConfigManager>.GetInstance().GetGameTitleVO(level + 60).name);
		}

		info = info.Replace("[compareType]", CompareString(compareType));
		info = info.Replace("[count]", count + "");

		return info;
	}
}
