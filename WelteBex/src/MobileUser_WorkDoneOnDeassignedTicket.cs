/*
 * Declares an empty class that has no members and no behaviour.
 */
namespace Zalronia.MobileMessageServer
{
    public class MobileUser_WorkDoneOnDeassignedTicket
    {
    }
}
