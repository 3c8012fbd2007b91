/// <summary>
/// 具备功能 的pc体的数据
/// </summary>
public class BaseStoreCaseFunctionData : BaseVO
{
    public StoreCaseFunctionType SCType;

    /// <summary>
    /// Maps a raw integer function type to its function-data object. Shelf and fish pond share one
    /// class, and so do entrance and gate; these receive the type itself, while the other specific
    /// classes are built with no argument.
    /// </summary>
    public static BaseStoreCaseFunctionData GetStoreCaseFunction(int type)
    {
        switch (type)
        {
            // Cases that fall through to the same return share one class. The enum is cast back
            // from the integer, so the object records which of the paired types it was made for.
            case((int)StoreCaseFunctionType.shelf):
            case((int)StoreCaseFunctionType.fishPond):
                return new SCBaseShelfFunctionData((StoreCaseFunctionType)type);
            case ((int)StoreCaseFunctionType.portableCounter):
            case ((int)StoreCaseFunctionType.fixedCounter):
                return new SCManualCounterFunctionData();
            case ((int)StoreCaseFunctionType.autoCounter):
                return new SCAutoCounterFunctionData();
            case ((int)StoreCaseFunctionType.entrance):
            case ((int)StoreCaseFunctionType.gate):
                return new SCBaseVisitCaseFunctionData((StoreCaseFunctionType)type);
            case ((int)StoreCaseFunctionType.ttreatment):
                return new SCEntertainmentCaseFunctionData();
            case ((int)StoreCaseFunctionType.roulette):
                return new SCGamblingCaseFunctionData();
            case ((int)StoreCaseFunctionType.arbitraryGate):
                return new SCArbitraryGateFunctionData();
            case ((int)StoreCaseFunctionType.smoking):
                return new SCSmokingCaseFunctionData();
            case ((int)StoreCaseFunctionType.lounge):
                return new SCClerkLoungeFunctionData();
            default:
                // Any other value, including one outside the enum, falls back to the base class
                // with the cast type, so the method never returns null.
                return new BaseStoreCaseFunctionData((StoreCaseFunctionType)type);
        }
    }

    public BaseStoreCaseFunctionData(StoreCaseFunctionType type) : base()
    {
        this.SCType = type;
    }

    public override void CleanUp()
    {
        base.CleanUp();
    }
}
