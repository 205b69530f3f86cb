using System;
using System.Collections.Generic;
using System.IO;
using Zalronia.DataBase;

namespace FenbeNia.Finance.Posting
{
    /// <summary>
    /// What the ledger exports share: the CSV files a posting run builds (invoices in CsvCreator,
    /// credit notes in CsvCreator1), the counts of the records written, the ids of the invoices
    /// posted, and writing the files out.
    /// </summary>
    public class PostingBase
    {
        public static CsvBuilder CsvCreator = new CsvBuilder();
        public static CsvBuilder CsvCreator1 = new CsvBuilder();
        public static bool CsvCreatorHasData = false;
        public static bool CsvCreatorHasData1 = false;
        public static bool FirstRecord = true;
        public static int SIRecords = 0;
        public static int JDRecords = 0;
        public static int JCRecords = 0;
        public static string invoiceIds = string.Empty;

        /// <summary>
        /// An invoice as a ledger export reads it.
        /// </summary>
        public class InvoicePostOut
        {
            public long Id { get; set; }
            public long? DocumentId { get; set; }
            public int? AccountId { get; set; }
            public string AccountCode { get; set; }
            public decimal? Nett { get; set; }
            public string VatCode { get; set; }
            public decimal? VatRate { get; set; }
            public decimal? Vat { get; set; }
            public decimal? TotalGross { get; set; }
            public DateTime? InvoiceDate { get; set; }
            public string RunType { get; set; }
            public int? InvoiceFrequency { get; set; }
            public long? TradeContractId { get; set; }
            public string TicketNo { get; set; }
            public string ProductCode { get; set; }
            public string ProductDescription { get; set; }
            public string AddressName { get; set; }
            public string AddressLine1 { get; set; }
            public string CompanyCode { get; set; }
            public long? PurchaseDocumentId { get; set; }
            public int? SupplierId { get; set; }
            public string SupplierCode { get; set; }
            public bool CashSale { get; set; }
            public bool InvoiceGroupingLevel3 { get; set; }
            public string IECustomer { get; set; }
        }

        /// <summary>
        /// An invoice item as a ledger export posts it: its amounts, what its analysis codes are
        /// found from, and the codes found (sales, costs, haulage and tax).
        /// </summary>
        public class InvoiceItem
        {
            public long InvoiceId { get; set; }
            public long? InvoicePurchaseId { get; set; }
            public long ItemId { get; set; }
            public DateTime? InvoiceDate { get; set; }
            public decimal? Nett { get; set; }
            public decimal? Vat { get; set; }
            public decimal? VatRate { get; set; }
            public string VatCode { get; set; }
            public decimal Tax { get; set; }
            public decimal HaulagePriceTotal { get; set; }
            public int? ProductId { get; set; }
            public string ProductCode { get; set; }
            public int? OutletId { get; set; }
            public int? AccountId { get; set; }
            public int? VehicleId { get; set; }
            public bool CashSale { get; set; }
            public string NominalCode { get; set; }
            public string CostCentreCode { get; set; }
            public string DepartmentCode { get; set; }
            public string NominalCostCode { get; set; }
            public string CostCentreCostCode { get; set; }
            public string DepartmentCostCode { get; set; }
            public string HaulageNominalCode { get; set; }
            public string HaulageCostCentreCode { get; set; }
            public string HaulageDepartmentCode { get; set; }
            public string HaulageNominalCostCode { get; set; }
            public string HaulageCostCentreCostCode { get; set; }
            public string HaulageDepartmentCostCode { get; set; }
            public string TaxNominalCode { get; set; }
            public string TaxCostCentreCode { get; set; }
            public string TaxDepartmentCode { get; set; }
        }

        /// <summary>
        /// The analysis codes of an invoice item, one set for each analysis: product sales and
        /// costs, haulage sales and costs, tax sales.
        /// </summary>
        public class AnalysisAdvancedCodes
        {
            public AnalysisCodes ProductSales { get; set; }
            public AnalysisCodes ProductCosts { get; set; }
            public AnalysisCodes HaulageSales { get; set; }
            public AnalysisCodes HaulageCosts { get; set; }
            public AnalysisCodes TaxSales { get; set; }

            public AnalysisAdvancedCodes()
            {
                ProductSales = new AnalysisCodes();
                ProductCosts = new AnalysisCodes();
                HaulageSales = new AnalysisCodes();
                HaulageCosts = new AnalysisCodes();
                TaxSales = new AnalysisCodes();
            }
        }

        /// <summary>
        /// The codes found for one analysis, the first being the one posted.
        /// </summary>
        public class AnalysisCodes
        {
            public List<AnalysisCode> Codes { get; set; }

            public AnalysisCodes()
            {
                Codes = new List<AnalysisCode>();
            }
        }

        /// <summary>
        /// One analysis: nominal account, cost centre and department, with the item's amount for
        /// that analysis and its VAT code.
        /// </summary>
        public class AnalysisCode
        {
            public string NominalCode { get; set; }
            public string CostCentreCode { get; set; }
            public string DepartmentCode { get; set; }
            public decimal Amount { get; set; }
            public string VatCode { get; set; }
        }

        /// <summary>
        /// Puts the date (ddMMMyyyy) in place of @date and the time (hhmmss) in place of @time in
        /// a configured file name.
        /// </summary>
        public static string ReplaceFilenamePlaceholder(string fileName)
        {
            DateTime now = DateTime.Now;
            return fileName.Replace("@date", string.Format("{0:ddMMMyyyy}", now)).Replace("@time", string.Format("{0:hhmmss}", now));
        }

        /// <summary>
        /// Creates the folder when it is missing.
        /// </summary>
        public static void CheckDirectoryExists(string path)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }

        /// <summary>
        /// Writes a built CSV into the folder under the file name, appending to a file of that
        /// name when append is set, otherwise replacing it.
        /// </summary>
        public static void WriteFile(string path, CsvBuilder csv, string fileName, bool append, ZalroniaDataContext dc)
        {
            CheckDirectoryExists(path);
            string fullName = Path.Combine(path, fileName);
            if (append)
            {
                File.AppendAllText(fullName, csv.ToString());
            }
            else
            {
                File.WriteAllText(fullName, csv.ToString());
            }
        }
    }
}
