/*
 * Item kinds tracked in a run, from Account (0) to Suspension (4).
 */
namespace Zalronia.Core
{
    public enum RunTrackerItemType
    {
        Account = 0,
        Address = 1,
        TradeContract = 2,
        TradeContractItem = 3,
        Suspension = 4,
    }
}
