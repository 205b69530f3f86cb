/*
 * Lists invoice output groupings, with None at zero as the default and Address last at ten.
 */
namespace Zalronia.Core.Invoice
{
    public enum OutputGrouping
    {
        None,
        Merged,
        MergedByDate,
        Global,
        MergedByAddressProductUnitOfSaleUnitPrice,
        Invoice,
        LinePerTicket,
        LinePerTicketSplit,
        VatPerTicket,
        VatPerTicketSplit,
        Address
    }
}
