using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia.Finance.Posting
{
    /// <summary>
    /// The analysis codes (nominal account, cost centre, department) that invoice items are
    /// posted under: the legacy codes of the account, vehicle, outlet and product, or the codes
    /// of the posting grid.
    /// </summary>
    public static partial class PostingHelper
    {
        /// <summary>
        /// The legacy codes of an item sold on account.
        /// </summary>
        public static PostingBase.AnalysisCode GetInvoiceAnalysisCode(int? productId, int? outletId, int? accountId, int? vehicleId, ZalroniaDataContext dc)
        {
            return GetInvoiceAnalysisCode(productId, outletId, accountId, vehicleId, false, dc);
        }

        /// <summary>
        /// The legacy codes of an item: each code comes from the first of account, vehicle,
        /// outlet and product that has one; a cash sale takes the cash codes of the vehicle and
        /// outlet. A code none has is an empty string.
        /// </summary>
        public static PostingBase.AnalysisCode GetInvoiceAnalysisCode(int? productId, int? outletId, int? accountId, int? vehicleId, bool cashSale, ZalroniaDataContext dc)
        {
            var account = accountId.HasValue ? dc.Accounts.FirstOrDefault(a => a.Id == accountId) : null;
            var vehicle = vehicleId.HasValue ? dc.Vehicles.FirstOrDefault(a => a.Id == vehicleId) : null;
            var outlet = outletId.HasValue ? dc.Outlets.FirstOrDefault(a => a.Id == outletId) : null;
            var product = productId.HasValue ? dc.Products.FirstOrDefault(a => a.Id == productId) : null;

            return new PostingBase.AnalysisCode()
            {
                NominalCode = FirstCode(
                    account == null ? null : account.NominalAccountCode,
                    vehicle == null ? null : (cashSale ? vehicle.NominalAccountCodeCash : vehicle.NominalCode),
                    outlet == null ? null : (cashSale ? outlet.NominalAccountCodeCash : outlet.NominalAccountCode),
                    product == null ? null : product.NominalAccountCode),
                CostCentreCode = FirstCode(
                    account == null ? null : account.NominalCostCentreCode,
                    vehicle == null ? null : (cashSale ? vehicle.NominalCostCentreCodeCash : null),
                    outlet == null ? null : (cashSale ? outlet.NominalCostCentreCodeCash : outlet.NominalCostCentreCode),
                    product == null ? null : product.NominalCostCentreCode),
                DepartmentCode = FirstCode(
                    account == null ? null : account.NominalDepartmentCode,
                    vehicle == null ? null : (cashSale ? vehicle.NominalDepartmentCodeCash : vehicle.NominalDept),
                    outlet == null ? null : (cashSale ? outlet.NominalDepartmentCodeCash : outlet.NominalDepartmentCode)),
            };
        }

        /// <summary>
        /// The grid codes of an invoice item: every grid line (in its order) whose parameters the
        /// item meets gives its codes to each analysis that has a nominal code on the line, with
        /// the item's amount for that analysis (product sales net of haulage, product costs,
        /// haulage sales and costs, tax) and its VAT code. A
        /// line's parameters of one type are alternatives (product A or B), of different types all
        /// apply; a line marked for account or cash sales applies to those only.
        /// </summary>
        public static PostingBase.AnalysisAdvancedCodes GetInvoiceAnalysisCodes(long invoiceItemId, ZalroniaDataContext dc)
        {
            var codes = new PostingBase.AnalysisAdvancedCodes();

            var item = dc.InvoiceItems.FirstOrDefault(a => a.Id == invoiceItemId);
            if (item == null)
            {
                return codes;
            }

            var transaction = item.TransactionItem == null ? null : item.TransactionItem.Transaction;
            bool cashSale = transaction != null && transaction.CashSale == true;
            var values = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
            {
                { "Product", new[] { Convert.ToString(item.ProductId), item.ProductCode } },
                { "Outlet", new[] { Convert.ToString(item.OutletId), item.Outlet } },
                { "Account", new[] { Convert.ToString(item.Invoice.AccountId), item.AccountRef } },
                { "Address", new[] { Convert.ToString(item.AddressId) } },
                { "Vehicle", new[] { transaction == null ? null : Convert.ToString(transaction.VehicleId), item.VehicleReg } },
                { "WasteType", new[] { Convert.ToString(item.WasteTypeId), item.WasteType } },
                { "UnitOfSale", new[] { Convert.ToString(item.UnitOfSaleId), item.UnitOfSaleCode } },
                { "Company", new[] { Convert.ToString(item.CompanyId), item.CompanyCode } },
            };

            var lines = dc.NominalCodes.Where(a => !a.Deleted).OrderBy(a => a.Order).ThenBy(a => a.Id).ToList();
            foreach (var line in lines)
            {
                if (line.ACorCS.HasValue && line.ACorCS.Value == cashSale)
                {
                    continue;
                }

                bool match = line.NominalParamaters
                    .GroupBy(a => a.Type ?? "")
                    .All(g => values.ContainsKey(g.Key)
                        && g.Any(p => values[g.Key].Any(v => !string.IsNullOrEmpty(v) && (string.Equals(v, p.Value, StringComparison.OrdinalIgnoreCase) || string.Equals(v, p.Code, StringComparison.OrdinalIgnoreCase)))));
                if (!match)
                {
                    continue;
                }

                AddCode(codes.ProductSales, line.ProdSaleNomAc, line.ProdSaleNomCC, line.ProdSaleNomDep, (item.TotalPrice ?? 0) - (item.HaulPriceTotal ?? 0), item.VatCode);
                AddCode(codes.ProductCosts, line.ProdCostNomAc, line.ProdCostNomCC, line.ProdCostNomDep, item.CHTotalPrice ?? 0, item.VatCode);
                AddCode(codes.HaulageSales, line.HaulSellNomAc, line.HaulSellNomCC, line.HaulSellNomDep, item.HaulPriceTotal ?? 0, item.VatCode);
                AddCode(codes.HaulageCosts, line.HaulCostNomAc, line.HaulCostNomCC, line.HaulCostNomDep, item.TransactionItem == null ? 0 : (item.TransactionItem.HaulBuyPrice ?? 0), item.VatCode);
                AddCode(codes.TaxSales, line.TaxSellNomAc, line.TaxSellNomCC, line.TaxSellNomDep, item.TransactionItem == null ? 0 : (item.TransactionItem.Tax ?? 0), item.VatCode);
            }

            return codes;
        }

        /// <summary>
        /// The nominal code of a VAT code; an unknown VAT code gives an empty string.
        /// </summary>
        public static string GetVatNominalCode(string vatCode, ZalroniaDataContext dc)
        {
            var code = dc.VATCodes.FirstOrDefault(a => a.Code == vatCode && !a.Deleted);
            return code == null ? "" : (code.NominalCode ?? "");
        }

        private static void AddCode(PostingBase.AnalysisCodes codes, string nominalCode, string costCentreCode, string departmentCode, decimal amount, string vatCode)
        {
            if (!string.IsNullOrWhiteSpace(nominalCode))
            {
                codes.Codes.Add(new PostingBase.AnalysisCode()
                {
                    NominalCode = nominalCode,
                    CostCentreCode = costCentreCode ?? "",
                    DepartmentCode = departmentCode ?? "",
                    Amount = amount,
                    VatCode = vatCode,
                });
            }
        }

        private static string FirstCode(params string[] codes)
        {
            return codes.FirstOrDefault(a => !string.IsNullOrWhiteSpace(a)) ?? "";
        }
    }
}
