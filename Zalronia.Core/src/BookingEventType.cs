namespace Zalronia.Core
{
    /// <summary>
    /// Booking events as kept in Transaction.EventTypeId. Refund has no code in Transaction.EventType
    /// and takes the next free one after its last member.
    /// </summary>
    public enum BookingEventType
    {
        Refund = Transaction.EventType.EmptyTicket + 1
    }
}
