/*
 * Lists credit control events for jobs and for committed, WIP and invoice transitions, valued zero
 * to thirteen by position, so inserting a member shifts every later value.
 */
namespace Zalronia.Core.CreditControl
{
    public enum CreditControlType
    {
        JobCreated,
        JobAssigned,
        JobUnAssigned,
        JobCompleted,
        JobInvoiced,
        JobPosted,
        JobDeleted,
        CommittedAdd,
        CommittedRemove,
        CommittedToWIP,
        WIPToCommitted,
        WIPToNotInvoiced,
        NotInvoiceToNotPostedInvoice,
        NotPostedInvoicePosted
    }
}
