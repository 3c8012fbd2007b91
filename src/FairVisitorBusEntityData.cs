/*
 * Carries a list of visitor strings as plain data with no behaviour of its own.
 */
using System.Collections.Generic;


public class FairVisitorBusEntityData : BaseVO
{
    public List<string> visitor;
}
