/*
 * Report parameter names valued 0 to 14 by position; adding a member anywhere but the end shifts
 * the values after it.
 */
namespace Zalronia.Core.Reports
{
    public enum ReportParameter
    {
        FromDate,
        ToDate,
        AccountNo,
        AddressNo,
        MultiAddressNo,
        Invoiced,
        OutletCode,
        MultiOutletCode,
        UnitOfSaleCode,
        VehicleReg,
        SalesRepCode,
        VehicleType,
        SupplierCode,
        VehicleInternal,
        MultiAddressReportGroup
    }
}
