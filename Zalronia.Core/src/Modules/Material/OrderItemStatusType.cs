/*
 * Lists material order item states, from Live at zero through Deleted at three.
 */
namespace Zalronia.Core.Modules.Material
{
    public enum OrderItemStatusType
    {
        Live,
        OnHold,
        Complete,
        Deleted
    }
}
