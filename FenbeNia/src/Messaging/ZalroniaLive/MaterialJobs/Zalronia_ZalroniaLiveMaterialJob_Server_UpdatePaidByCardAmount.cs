/*
 * Internal class with no members, so it carries no data or behaviour.
 */
namespace FenbeNia.Messaging.ZalroniaLive.MaterialJobs
{
    class Zalronia_ZalroniaLiveMaterialJob_Server_UpdatePaidByCardAmount
    {
    }
}
