/*
 * Skip order states, valued 0 (Active) to 6 (Cancelled) by position.
 */
namespace Zalronia.Core.Modules.Skip
{
    public enum OrderStatusType
    {
        Active,
        Complete,
        Deleted,
        Closed,
        UnacceptedPortal,
        Hold,
        Cancelled
    }
}
