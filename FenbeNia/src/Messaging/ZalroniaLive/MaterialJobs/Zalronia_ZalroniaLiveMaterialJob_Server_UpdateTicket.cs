/*
 * Public class with no members, so it carries no data or behaviour.
 */
namespace FenbeNia.Messaging.ZalroniaLive.MaterialJobs
{
    public class Zalronia_ZalroniaLiveMaterialJob_Server_UpdateTicket
    {
    }
}
