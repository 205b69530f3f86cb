/*
 * Lists material order states; Closed, at four, has no counterpart among the item states.
 */
namespace Zalronia.Core.Modules.Material
{
    public enum OrderStatusType
    {
        Live,
        OnHold,
        Complete,
        Deleted,
        Closed
    }
}
