/*
 * Lists invoice grouping levels; Undefined is last at four, and Account at zero is the default.
 */
namespace Zalronia.Core.Invoice
{
    public enum GroupingLevel1
    {
        Account,
        Site,
        Contract,
        Skip,
        Undefined
    }
}
