/*
 * Lists RMC order states; unlike the material version, it has no Closed member.
 */
namespace Zalronia.Core.Modules.RMC
{
    public enum OrderStatusType
    {
        Live,
        OnHold,
        Complete,
        Deleted
    }
}
