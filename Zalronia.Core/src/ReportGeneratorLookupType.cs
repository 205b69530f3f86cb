/*
 * Report parameter input kinds numbered 1 to 8, with no member at zero.
 */
namespace Zalronia.Core
{
    public enum ReportGeneratorLookupType
    {
        TextInput = 1,
        Date = 2,
        Vehicle = 3,
        Vehicles = 4,
        Account = 5,
        Address = 6,
        Supplier = 7,
        CheckInput = 8,
    }
}
