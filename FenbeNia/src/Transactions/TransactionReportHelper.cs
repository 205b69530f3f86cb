using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Zalronia.Core.Transaction;

namespace FenbeNia.Transactions
{
    /// <summary>
    /// Output types of the transaction reports (sales, turnover, weights, waste, debits) and the
    /// display text of transaction and item types.
    /// </summary>
    public class TransactionReportHelper
    {
        /// <summary>
        /// A report: its rows grouped by the report's grouping.
        /// </summary>
        public class ReportDataOut
        {
            public List<GroupedHeaderOut> Data { get; set; }

            public ReportDataOut()
            {
                Data = new List<GroupedHeaderOut>();
            }
        }

        /// <summary>
        /// One group of a report (a product, account or waste type) with its totals, its
        /// transactions and, for the waste report, its components.
        /// </summary>
        public class GroupedHeaderOut
        {
            public string GroupedName { get; set; }
            public string GroupedName1 { get; set; }
            public string EwcCode { get; set; }
            public int Quantity { get; set; }
            public decimal? TareWeight { get; set; }
            public decimal? GrossWeight { get; set; }
            public decimal? NetWeight { get; set; }
            public decimal? NetAvgWeight { get; set; }
            public string Nett { get; set; }
            public decimal? NettValue { get; set; }
            public decimal? CHNettValue { get; set; }
            public List<TransactionItemOut> Transactions { get; set; }
            public List<TransactionItemComponentOut> Components { get; set; }

            public GroupedHeaderOut()
            {
                Transactions = new List<TransactionItemOut>();
                Components = new List<TransactionItemComponentOut>();
            }
        }

        /// <summary>
        /// One customer's waste type on the daily customer transactions report, with its tonnes
        /// and its tickets.
        /// </summary>
        public class DailyCustomerTransactions
        {
            public string AccountName { get; set; }
            public string WasteType { get; set; }
            public string EwcCode { get; set; }
            public decimal? TotalTonnes { get; set; }
            public List<DailyCustomerTransaction> Transactions { get; set; }

            public DailyCustomerTransactions()
            {
                Transactions = new List<DailyCustomerTransaction>();
            }
        }

        /// <summary>
        /// One ticket of the daily customer transactions report.
        /// </summary>
        public class DailyCustomerTransaction
        {
            public DateTime? Date { get; set; }
            public string Ticket { get; set; }
            public string RegNo { get; set; }
            public string Container { get; set; }
            public string Product { get; set; }
            public decimal? Tonnes { get; set; }
            public decimal? UnitPrice { get; set; }
            public decimal? TotalPrice { get; set; }
        }

        /// <summary>
        /// One transaction item as a report row.
        /// </summary>
        public class TransactionItemOut
        {
            public long TicketId { get; set; }
            public string TicketNo { get; set; }
            public string TicketType { get; set; }
            public string TransactionType { get; set; }
            public string Date { get; set; }
            public DateTime? DateIn { get; set; }
            public string CompanyCode { get; set; }
            public int? AccountId { get; set; }
            public string AccountNo { get; set; }
            public string AccountName { get; set; }
            public int? AddressId { get; set; }
            public string AddressNo { get; set; }
            public string AddressName { get; set; }
            public string AddressLine1 { get; set; }
            public string AddressPostcode { get; set; }
            public bool Invoiced { get; set; }
            public string ContractOrderNo { get; set; }
            public string OrderNo { get; set; }
            public string CustomerOrderNo { get; set; }
            public string ItemCustomerOrderNo { get; set; }
            public string ThirdPartyContractNo { get; set; }
            public decimal? Quantity { get; set; }
            public decimal? TareWeight { get; set; }
            public decimal? GrossWeight { get; set; }
            public decimal? NetWeight { get; set; }
            public string Outlet { get; set; }
            public string UnitofSale { get; set; }
            public string Product { get; set; }
            public string EwcCode { get; set; }
            public string WasteType { get; set; }
            public string ZoneCode { get; set; }
            public string Registration { get; set; }
            public string Driver { get; set; }
            public string ProductPrice { get; set; }
            public string HaulageSellPrice { get; set; }
            public string PPU { get; set; }
            public string Nett { get; set; }
            public decimal? PPUValue { get; set; }
            public decimal? NettValue { get; set; }
            public decimal? GrossValue { get; set; }
            public string PaymentType { get; set; }
            public string InvoiceNotes { get; set; }
            public string CurrencySymbol { get; set; }
            public string CreditController { get; set; }
        }

        /// <summary>
        /// One component (e.g. a recycled material) of a waste type, for the waste report.
        /// </summary>
        public class TransactionItemComponentOut
        {
            public string Name { get; set; }
            public decimal? Quantity { get; set; }
            public bool Recycled { get; set; }
            public decimal? RecycledAmount { get; set; }
        }

        /// <summary>
        /// One transaction item of the transactions page's PDF export: its account, address and
        /// product ids (the export groups by them) and the values it prints.
        /// </summary>
        public class TransactionReportSlimOut
        {
            public string TicketNo { get; set; }
            public DateTime? Date { get; set; }
            public int? AccountId { get; set; }
            public string AccountCode { get; set; }
            public string AccountName { get; set; }
            public int? AddressId { get; set; }
            public string AddressNo { get; set; }
            public string Address { get; set; }
            public string Address1 { get; set; }
            public string Address2 { get; set; }
            public string Address3 { get; set; }
            public int? ProductId { get; set; }
            public string Product { get; set; }
            public string Unit { get; set; }
            public string Contents { get; set; }
            public string Round { get; set; }
            public string Vehicle { get; set; }
            public decimal? Qty { get; set; }
            public decimal? Weight { get; set; }
            public decimal? PPU { get; set; }
            public decimal? Total { get; set; }
        }

        /// <summary>
        /// One debit of the debits broken down by stage report.
        /// </summary>
        public class DebitItems
        {
            public string TicketNo { get; set; }
            public string AddressName { get; set; }
            public string OrderNo { get; set; }
            public string Type { get; set; }
            public DateTime? JobDate { get; set; }
            public string ProductDescription { get; set; }
            public string UnitOfSale { get; set; }
            public string Outlet { get; set; }
            public decimal? Total { get; set; }
        }

        /// <summary>
        /// A turnover line (account, address or product) with the lines it breaks down into.
        /// </summary>
        public class Turnover
        {
            public string Code { get; set; }
            public string Description { get; set; }
            public decimal Quantity { get; set; }
            public decimal Total { get; set; }
            public List<Turnover> TurnoverDetails { get; set; }

            public Turnover()
            {
                TurnoverDetails = new List<Turnover>();
            }
        }

        /// <summary>
        /// Gets the display text of a transaction's event type, e.g. "Skip Ticket".
        /// </summary>
        public static string GetTextTransactionType(EventType eventType)
        {
            return SplitWords(eventType.ToString());
        }

        /// <summary>
        /// Gets the display text of a transaction's event type id; empty when there is none.
        /// </summary>
        public static string GetTextTransactionType(int? eventTypeId)
        {
            if (!eventTypeId.HasValue)
            {
                return string.Empty;
            }

            return GetTextTransactionType((EventType)eventTypeId.Value);
        }

        /// <summary>
        /// Gets the display text of a transaction item's type, e.g. "Extra Charge".
        /// </summary>
        public static string GetTextTransactionItemType(ItemType itemType)
        {
            return SplitWords(itemType.ToString());
        }

        /// <summary>
        /// Puts a space before each capital that follows a lower-case letter. A value outside the
        /// enum stays its number.
        /// </summary>
        private static string SplitWords(string name)
        {
            var text = new StringBuilder();
            for (int i = 0; i < name.Length; i++)
            {
                if (i > 0 && char.IsUpper(name[i]) && char.IsLower(name[i - 1]))
                {
                    text.Append(' ');
                }
                text.Append(name[i]);
            }

            return text.ToString();
        }
    }
}
