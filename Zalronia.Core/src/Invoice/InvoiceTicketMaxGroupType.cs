/*
 * Offers two ways to handle extra tickets that are found: add them to the current invoice or start
 * the next invoice.
 */
namespace Zalronia.Core.Invoice
{
    public enum InvoiceTicketMaxGroupType
    {
        FindMoreAddToCurrent,
        FindMoreCreateNextInvoice
    }
}
