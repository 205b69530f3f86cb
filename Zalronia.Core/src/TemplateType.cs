/*
 * Lists document template kinds, from Letter at zero through TradeRoundsheet at five.
 */
namespace Zalronia.Core
{
    public enum TemplateType
    {
        Letter,
        Invoice,
        PurchaseOrder,
        Quote,
        DutyOfCare,
        TradeRoundsheet
    }
}
