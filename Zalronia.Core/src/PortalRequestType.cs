/*
 * Portal request kinds numbered 1 to 9 with no zero member, so a default value names no request.
 */
namespace Zalronia.Core
{
    public enum PortalRequestType
    {
        TradeContractItem = 1,
        Collections = 2,
        PortalStatsAccount = 3,
        PortalStatsAddress = 4,
        TradeContract = 5,
        NewTradeContractItem = 6,
        NewSuspension = 7,
        PortalUsersReport = 8,
        NewOneOffCollection = 9,
    }
}
