/*
 * Lists RMC order item states; it has the same members as the material version.
 */
namespace Zalronia.Core.Modules.RMC
{
    public enum OrderItemStatusType
    {
        Live,
        OnHold,
        Complete,
        Deleted
    }
}
