/*
 * Builds the combined order list for the skip, material, RMC and trade modules, checks whether an
 * order's jobs are paid, routes order detail requests, and accepts or rejects portal skip orders.
 * GetOrders turns OrderArguments into resolved ids, product ids and dates. It then runs one query
 * for each installed and selected module, projecting every row into OrderOut with links and
 * display flags. The private product helpers build the product and waste type cells, which are a
 * plain code or an HTML tooltip. HasFullPayment totals each job into HasFullPaymentOut and reduces
 * those totals to a HasFullPaymentReturn. Every method works through the ZalroniaDataContext it is
 * given, and the accept and reject methods commit with SubmitChanges.
 */
using LumenWorks.Framework.IO.Csv;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Text;
using FenbeNia.Modules.RMC;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia
{
    /// <summary>
    /// Every method is static and no fields are shared between calls, so each result depends only
    /// on the arguments and the data context passed in.
    /// </summary>
    public class OrderHelper
    {
        /// <summary>
        /// Filter and link settings for GetOrders. A null or empty filter field means that filter
        /// is not applied.
        /// </summary>
        public class OrderArguments
        {
            /// <summary>
            /// The four Installed flags gate whole modules. When a flag is false, GetOrders skips
            /// that module's query whatever Type says.
            /// </summary>
            public Boolean SkipInstalled { get; set; }
            public Boolean MaterialInstalled { get; set; }
            public Boolean RMCInstalled { get; set; }
            public Boolean TradeInstalled { get; set; }
            public Boolean ServiceNotOnSite { get; set; }
            /// <summary>
            /// The InputScreen values are URL prefixes. GetOrders appends "?orderId=" and the id
            /// for skip and material, "/" and the id for RMC, and "?Id=" and the id for trade.
            /// </summary>
            public String InputScreenSkip { get; set; }
            public String InputScreenMaterial { get; set; }
            public String InputScreenRMC { get; set; }
            public String InputScreenTrade { get; set; }
            /// <summary>
            /// FromDate and ToDate are parsed in GetOrders, and both bounds are inclusive. They are
            /// compared with the order Date, or with StartDate for trade contracts.
            /// </summary>
            public String FromDate { get; set; }
            public String ToDate { get; set; }
            public Int32? SupplierId { get; set; }
            /// <summary>
            /// When AccountNo or AddressNo is not blank, its lookup result replaces AccountId or
            /// AddressId in GetOrders, even if that result is null.
            /// </summary>
            public String AccountNo { get; set; }
            public Int32? AccountId { get; set; }
            public Int32? AddressId { get; set; }
            public String AddressNo { get; set; }
            public String ProductCode { get; set; }
            /// <summary>
            /// WasteCode is resolved through the product lookup. When it resolves, every material
            /// and RMC order is excluded, skip orders match on their WasteTypeId, and trade
            /// contracts match on any item's WasteTypeId.
            /// </summary>
            public String WasteCode { get; set; }
            /// <summary>
            /// Type selects the modules: "all", or exactly one of "skip", "material", "rmc" or
            /// "trade".
            /// </summary>
            public String Type { get; set; }
            /// <summary>
            /// GetClosedOrders flips the status test. True returns only closed skip orders,
            /// complete material and RMC orders, and trade contracts that are not live. False
            /// returns all the others.
            /// </summary>
            public Boolean GetClosedOrders { get; set; }

        }

        /// <summary>
        /// Returns whether every live, uncancelled job on an account order is covered by its
        /// payments, together with the tickets that are not. Material and skip jobs are totalled in
        /// different ways, and the same comparison then runs on both.
        /// </summary>
        public static HasFullPaymentReturn HasFullPayment(Int64 orderId, OperationJobType type, ZalroniaDataContext dc)
        {
            List<HasFullPaymentOut> tickets = new List<HasFullPaymentOut>();

            switch (type)
            {
                // TotalPaymentsOut takes the breakdown payment total only when it equals the
                // breakdown refund and is not zero. Otherwise it takes the plain refund total. The
                // breakdown refund adds up the same refunds as the plain one, but it is 0 unless
                // the job's payment has a live breakdown. Example: payments 0, breakdown payments
                // 50 and refunds 50 with a breakdown present give in 50 and out 50, so the net is
                // 0 and a required 50 is unpaid.
                case OperationJobType.MATERIAL:

                    // Only live jobs on orders with an account are checked, and jobs with status 2
                    // or 4 are left out. The sums run in SQL, and the netting and rounding run in
                    // memory after ToList.
                    tickets = dc.MaterialJobs.Where(mj => mj.MaterialOrderId == orderId && mj.MaterialOrder.Account != null && mj.Deleted == false && (mj.Status != (int)JobStatusType.Deleted && mj.Status != (int)JobStatusType.Cancelled))
                        .Select(mj => new
                        {
                            Id = mj.Id,
                            TicketNo = mj.TicketNo,
                            PaymentTotal = mj.PaymentTotal,
                            MaterialPayment = mj.Payments.Where(x => x.Deleted == false && x.Success == true).Sum(x => x.Value) ?? 0,
                            MaterialBPPayment = mj.PaymentBreakdowns.Where(x => x.Deleted == false && x.Payment.Success == true).Sum(x => x.Value) ?? 0,
                            MaterialRefund = mj.Payment.CreditCardTransactions.Where(x => x.Deleted == false && x.Success == true && x.Refund == true).Sum(x => x.RefundAmount) ?? 0,
                            MaterialBPRefund = mj.Payment.CreditCardTransactions.Where(x => x.Deleted == false && x.Success == true && x.Refund == true
                            && mj.Payment.PaymentBreakdowns.Any(y => y.Deleted == false)
                            ).Sum(x => x.RefundAmount) ?? 0
                        }).ToList().Select(mj => new HasFullPaymentOut()
                        {
                            TicketNo = mj.TicketNo,
                            TotalRequired = mj.PaymentTotal ?? 0,
                            TotalPaymentsIn = Math.Round(mj.MaterialPayment + mj.MaterialBPPayment, 2, MidpointRounding.AwayFromZero),
                            TotalPaymentsOut = Math.Round((mj.MaterialBPPayment == mj.MaterialBPRefund && mj.MaterialBPPayment != 0 ? mj.MaterialBPPayment : mj.MaterialRefund), 2, MidpointRounding.AwayFromZero)
                        }).ToList();
                    break;

                // Payments in come from the job's loaded Payments collection. Payments out come
                // from successful, live refund transactions whose payment points at the job.
                // Example: required 120, payments of 100 and 20, and one refund of 20 give a net
                // of 100, so the ticket is listed as unpaid.
                case OperationJobType.SKIP:

                    // The refund total is a separate query for each job, run after ToList, so a
                    // skip order with many jobs makes many round trips. Skip totals are not
                    // rounded.
                    tickets = dc.SkipJobs.Where(sj => sj.OrderId == orderId && sj.Deleted == false && sj.SkipOrder.Account != null && (sj.Status != (int)JobStatusType.Deleted && sj.Status != (int)JobStatusType.Cancelled)).Select(sj => new { Id = sj.Id, TicketNo = sj.TicketNo, PaymentTotal = sj.PaymentTotal, Payments = sj.Payments }).ToList().Select(sj => new HasFullPaymentOut()
                    {
                        TicketNo = sj.TicketNo,
                        TotalRequired = sj.PaymentTotal ?? 0,
                        TotalPaymentsIn = sj.Payments.Where(t => t.Deleted == false && t.Success == true).Sum(t => t.Value) ?? 0,
                        TotalPaymentsOut = dc.CreditCardTransactions.Where(r => r.Payment.SkipJobId == sj.Id && r.Deleted == false && r.Success == true && r.Refund == true).Sum(r => r.RefundAmount) ?? 0
                    }).ToList();

                    break;
            }

            // A job counts as unpaid only when its required total is strictly greater than
            // payments in minus refunds. An exact match or an overpayment passes. If no jobs
            // qualify, or the type is neither MATERIAL nor SKIP, the list is empty and
            // HasFullPayment comes back true.
            tickets = tickets.Where(mj => mj.TotalRequired > mj.TotalPayments).ToList();
            // Both fields come from the same filtered list, so HasFullPayment is false exactly
            // when at least one ticket number is returned. Ticket numbers are not deduplicated.
            var ret = new HasFullPaymentReturn() { HasFullPayment = !tickets.Any(), TicketNosWithoutPayment = tickets.Select(a => a.TicketNo).ToList() };
            return ret;
        }

        /// <summary>
        /// TotalPayments treats a null in or out as zero, so a job with no payments nets to 0.
        /// </summary>
        private class HasFullPaymentOut
        {
            public String TicketNo { get; set; }
            public Decimal TotalRequired { get; set; }
            /// <summary>
            /// Example: in 150.00 and out null give 150.00. In null and out 25 give -25, so any
            /// positive required total counts as unpaid.
            /// </summary>
            public Decimal TotalPayments { get { return ((TotalPaymentsIn ?? 0) - (TotalPaymentsOut ?? 0)); } }
            public Decimal? TotalPaymentsIn { get; set; }
            public Decimal? TotalPaymentsOut { get; set; }
        }

        /// <summary>
        /// TicketNosWithoutPayment lists the tickets behind a false HasFullPayment and is empty
        /// when it is true.
        /// </summary>
        public class HasFullPaymentReturn
        {
            public Boolean HasFullPayment { get; set; }
            public List<String> TicketNosWithoutPayment { get; set; }
        }

        /// <summary>
        /// Holds one row of the combined order grid. Several fields hold display values rather than
        /// data: CSS display words, a JavaScript link and a "Yes" or "No" text.
        /// </summary>
        public class OrderOut
        {
            public Int64 Id { get; set; }
            /// <summary>
            /// OrderNo is text for every module. Skip orders keep their stored text. Material and
            /// RMC numbers are converted from a nullable number, with "" when it is missing. Trade
            /// rows use the contract number.
            /// </summary>
            public String OrderNo { get; set; }
            public String OrderNoUrl { get; set; }
            public Int32? AccountId { get; set; }
            public Int32? AddressId { get; set; }
            public String AccountCode { get; set; }
            public String AccountName { get; set; }
            public String DeliveryName { get; set; }
            public String DeliveryLine1 { get; set; }
            public String Product { get; set; }
            public String WasteType { get; set; }
            public String Outlet { get; set; }
            public DateTime? Created { get; set; }
            /// <summary>
            /// JobCount counts live jobs for skip, material and RMC orders, but live contract items
            /// for trade contracts.
            /// </summary>
            public Int32 JobCount { get; set; }
            /// <summary>
            /// GetOrders sets EnableDelete to true on every row it builds.
            /// </summary>
            public Boolean EnableDelete { get; set; }
            public String Type { get; set; }
            public String Supplier { get; set; }
            /// <summary>
            /// GetOrders sets EnableCreate to "" on every row it builds.
            /// </summary>
            public String EnableCreate { get; set; }
            /// <summary>
            /// CreateLink is a javascript: URL that calls showOrderDetails with the enum name and
            /// the id, for example "javascript: showOrderDetails('SKIP',42)" for skip order 42.
            /// </summary>
            public String CreateLink { get; set; }
            /// <summary>
            /// ShowTradeLive and Flagged hold CSS display values, "block" or "none". Only trade
            /// rows get "block" for ShowTradeLive, and trade rows always get "none" for Flagged.
            /// </summary>
            public String ShowTradeLive { get; set; }
            /// <summary>
            /// OnSite is set only on skip rows, from FormatType. Rows from the other modules leave
            /// it null.
            /// </summary>
            public String OnSite { get; set; }
            public String Flagged { get; set; }
            /// <summary>
            /// ContractLive is set only on trade rows, from the contract's Live flag.
            /// </summary>
            public Boolean ContractLive { get; set; }
            /// <summary>
            /// Trade rows carry the data context that was passed to GetOrders. Rows from the other
            /// modules leave it null.
            /// </summary>
            public ZalroniaDataContext dc { get; set; }
        }

        

        /// <summary>
        /// Returns order rows for every installed module that Type selects. They are appended in
        /// the order skip, material, RMC, trade, with no sort across modules. Each module is a
        /// separate query that runs at its own ToList, so the list holds plain objects. Every
        /// module applies the same shared rules: the row is not deleted, the account is active, the
        /// address is not deleted, and the optional id and date filters match.
        /// </summary>
        public static List<OrderOut> GetOrders(OrderArguments args, ZalroniaDataContext dc)
        {
            

            // The company code setting chooses the skip job rule below. With the aws client code,
            // any job that is not COMPLETED qualifies. Otherwise only PENDING or CLEANED jobs
            // qualify.
            Boolean isAWS = ClientCodeHelper.GetClientCode(SettingsHelper.LoadSetting("companycode", dc)) == ClientCode.aws;
            // These are copied into locals so that the number lookups below can replace them
            // without changing args.
            Int32? addressId = args.AddressId;
            Int32? accountId = args.AccountId;

            List<OrderOut> orders = new List<OrderOut>();

            // Null means no bound, and each date filter below checks for null before it compares.
            DateTime? fromDate = null;
            DateTime? toDate = null;

            // Convert.ToDateTime parses with the current culture and throws FormatException on
            // text it cannot read.
            if (String.IsNullOrEmpty(args.FromDate) == false)
            {
                fromDate = Convert.ToDateTime(args.FromDate);
            }
            if (String.IsNullOrEmpty(args.ToDate) == false)
            {
                toDate = Convert.ToDateTime(args.ToDate);
            }
            // An address or account number, when given, overrides the matching id passed in args.
            if (String.IsNullOrWhiteSpace(args.AddressNo) == false)
            {
                addressId = AddressHelper.GetAddressIdFromAddressNo(args.AddressNo, dc);
            }
            if (String.IsNullOrWhiteSpace(args.AccountNo) == false)
            {
                accountId = AccountHelper.GetAccountIdFromAccountNo(args.AccountNo, dc, false);
            }

            // Whenever the lookup returns null, the product filter is left off for every module.
            Int32? productId = ProductHelper.GetProductIdFromCode(args.ProductCode, dc);
            // The waste code is resolved through the same product lookup as the product code.
            Int32? wasteTypeId = ProductHelper.GetProductIdFromCode(args.WasteCode, dc);

            // Type must be exactly "all", "skip", "material", "rmc" or "trade". The comparison is
            // case-sensitive, so any other value returns nothing for that module.
            if ((args.SkipInstalled == true) && (args.Type == "all" || args.Type == "skip"))
            {
                // Pairs each skip order with the Type of its latest qualifying job. Jobs are
                // ordered by vehicle schedule date, or by job date when there is no schedule, then
                // by collated time, type, ticket number and id, all descending. With
                // ServiceNotOnSite set, not-on-site jobs are not considered. OnSite then formats
                // that type, or the order's ImportJobType when no job qualifies. WasteType is
                // looked up through ProductHelper for each row.
                orders.AddRange(dc.SkipOrders.Select(et => new
                {
                    et = et,
                    lastJob = et.SkipJobs.Where(m => (args.ServiceNotOnSite == true ? m.Type != (int)SkipOrderType.NOTONSITE : true)
                        && m.Deleted == false
                        && (isAWS ? m.Status != (int)SkipOrderJobStatus.COMPLETED : (m.Status == (int)SkipOrderJobStatus.PENDING) || (m.Status == (int)SkipOrderJobStatus.CLEANED)))
                        .OrderByDescending(k => k.VehicleSchedule != null ? k.VehicleSchedule.Date.Value : k.Date.Value)
                        .ThenByDescending(k => k.TimeCollated)
                        .ThenByDescending(k => k.Type)
                        .ThenByDescending(k => k.TicketNo)
                        .ThenByDescending(k => k.Id)
                        .Select(k => (int?)k.Type)
                        .FirstOrDefault()
                }).Where(row => row.et.Deleted == false && ((args.GetClosedOrders == true ? row.et.Status == (int)Zalronia.Core.Modules.Skip.OrderStatusType.Closed : row.et.Status != (int)Zalronia.Core.Modules.Skip.OrderStatusType.Closed)) && row.et.Account.Active == true && row.et.Address.Deleted == false && (addressId.HasValue ? row.et.AddressId == addressId : true) && (accountId.HasValue ? row.et.AccountId == accountId : true) && (args.SupplierId.HasValue ? row.et.SupplierId == args.SupplierId : true) && (fromDate != null ? row.et.Date >= fromDate : true) && (toDate != null ? row.et.Date <= toDate : true) && (productId.HasValue ? row.et.ProductId == productId : true) && (wasteTypeId.HasValue ? row.et.WasteTypeId == wasteTypeId : true)).Select(row => new OrderOut()
                {
                    Id = row.et.Id,
                    OrderNo = row.et.OrderNo,
                    OrderNoUrl = args.InputScreenSkip + "?orderId=" + row.et.Id,
                    AccountId = row.et.AccountId,
                    AddressId = row.et.AddressId,
                    AccountCode = row.et.AccountId.HasValue ? row.et.Account.AccountNo : "",
                    AccountName = row.et.AccountId.HasValue ? row.et.Account.Name : "",
                    DeliveryName = row.et.DeliveryAddressName,
                    DeliveryLine1 = row.et.DeliveryAddressLine1,
                    Product = row.et.ProductId.HasValue ? row.et.Product.Code : "",
                    WasteType = ProductHelper.GetProductCode(row.et.WasteTypeId, dc),
                    Outlet = row.et.OutletId.HasValue ? row.et.Outlet.Code : "",
                    Created = row.et.Created,
                    JobCount = row.et.SkipJobs.Count(a => a.Deleted == false),
                    EnableDelete = true,
                    Type = OperationJobType.SKIP.ToString(),
                    Supplier = row.et.Supplier != null ? row.et.Supplier.Code : "",
                    EnableCreate = "",
                    CreateLink = "javascript: showOrderDetails('" + OperationJobType.SKIP.ToString() + "'," + row.et.Id + ")",
                    ShowTradeLive = "none",
                    OnSite = OrderHelper.FormatType(row.lastJob != null ? row.lastJob : row.et.ImportJobType),
                    Flagged = row.et.Flagged ? "block" : "none"
                }).ToList());
            }

            // A material order matches a product when any of its items has that product. A
            // resolved waste code excludes every material order because that clause becomes false.
            // Product shows one code or an HTML tooltip from GetProductCode. WasteType and OnSite
            // are left null.
            if ((args.MaterialInstalled == true) && (args.Type == "all" || args.Type == "material"))
            {
                orders.AddRange(
                    dc.MaterialOrders.Where(et => et.Deleted == false && ((args.GetClosedOrders == true ? et.Status == (int)Zalronia.Core.Modules.Material.OrderStatusType.Complete : et.Status != (int)Zalronia.Core.Modules.Material.OrderStatusType.Complete)) && et.Account.Active == true && et.Address.Deleted == false && (addressId.HasValue ? et.AddressId == addressId : true) && (accountId.HasValue ? et.AccountId == accountId : true) && (args.SupplierId.HasValue ? et.SupplierId == args.SupplierId : true) && (fromDate != null ? et.Date >= fromDate : true) && (toDate != null ? et.Date <= toDate : true) && (productId.HasValue ? et.MaterialOrderItems.Any(oi => oi.ProductId == productId) : true)
                            && (wasteTypeId.HasValue ? false : true)
                        ).Select(et => new OrderOut()
                        {
                            Id = et.Id,
                            OrderNo = et.OrderNo.HasValue ? et.OrderNo.Value.ToString() : "",
                            OrderNoUrl = args.InputScreenMaterial + "?orderId=" + et.Id,
                            AccountId = et.AccountId,
                            AddressId = et.AddressId,
                            AccountCode = et.AccountId.HasValue ? et.Account.AccountNo : "",
                            AccountName = et.AccountId.HasValue ? et.Account.Name : "",
                            DeliveryName = et.DeliveryAddressName,
                            DeliveryLine1 = et.DeliveryAddressLine1,
                            Product = GetProductCode(et),
                            Outlet = et.OutletId.HasValue ? et.Outlet.Code : "",
                            Created = et.Created,
                            JobCount = et.MaterialJobs.Count(a => a.Deleted == false),
                            EnableDelete = true,
                            Type = OperationJobType.MATERIAL.ToString(),
                            Supplier = et.Supplier != null ? et.Supplier.Code : "",
                            EnableCreate = "",
                            CreateLink = "javascript: showOrderDetails('" + OperationJobType.MATERIAL.ToString() + "'," + et.Id + ")",
                            ShowTradeLive = "none",
                            Flagged = et.Flagged ? "block" : "none"
                        }).ToList()
                );
            }

            // RMC orders are filtered like material orders, and a resolved waste code likewise
            // excludes them all. The link adds the id as a path segment, and Product comes from
            // the first live item only, through GetRMCProductCode.
            if ((args.RMCInstalled == true) && (args.Type == "all" || args.Type == "rmc"))
            {
                orders.AddRange(
                    dc.RMCOrders.Where(et => et.Deleted == false && ((args.GetClosedOrders == true ? et.Status == (int)Zalronia.Core.Modules.RMC.OrderStatusType.Complete : et.Status != (int)Zalronia.Core.Modules.RMC.OrderStatusType.Complete)) && et.Account.Active == true && et.Address.Deleted == false && (addressId.HasValue ? et.AddressId == addressId : true) && (accountId.HasValue ? et.AccountId == accountId : true) && (args.SupplierId.HasValue ? et.SupplierId == args.SupplierId : true) && (fromDate != null ? et.Date >= fromDate : true) && (toDate != null ? et.Date <= toDate : true) && (productId.HasValue ? et.RMCOrderItems.Any(oi => oi.ProductId == productId) : true)
                    && (wasteTypeId.HasValue ? false : true)
                        ).Select(et => new OrderOut()
                        {
                            Id = et.Id,
                            OrderNo = et.OrderNo.HasValue ? et.OrderNo.Value.ToString() : "",
                            OrderNoUrl = args.InputScreenRMC + "/" + et.Id,
                            AccountId = et.AccountId,
                            AddressId = et.AddressId,
                            AccountCode = et.AccountId.HasValue ? et.Account.AccountNo : "",
                            AccountName = et.AccountId.HasValue ? et.Account.Name : "",
                            DeliveryName = et.DeliveryAddressName,
                            DeliveryLine1 = et.DeliveryAddressLine1,
                            Product = GetRMCProductCode(et.RMCOrderItems.FirstOrDefault(r => r.Deleted == false)),
                            Outlet = et.OutletId.HasValue ? et.Outlet.Code : "",
                            Created = et.Created,
                            JobCount = et.RMCJobs.Count(a => a.Deleted == false),
                            EnableDelete = true,
                            Type = OperationJobType.RMC.ToString(),
                            Supplier = et.Supplier != null ? et.Supplier.Code : "",
                            EnableCreate = "",
                            CreateLink = "javascript: showOrderDetails('" + OperationJobType.RMC.ToString() + "'," + et.Id + ")",
                            ShowTradeLive = "none",
                            Flagged = et.Flagged ? "block" : "none"
                        }).ToList()
                );
            }

            // Trade contracts use Live instead of a status and StartDate for the date range. They
            // match both product and waste type through their contract items. DeliveryName and
            // DeliveryLine1 come from the linked address, with "" when there is none. Outlet is
            // always "". WasteType is filled only when exactly one live item has a waste type.
            if ((args.TradeInstalled == true) && (args.Type == "all" || args.Type == "trade"))
            {
                orders.AddRange(
                    dc.TradeContracts.Where(et => et.Deleted == false
                        && ((args.GetClosedOrders == true ? et.Live == false : et.Live == true)) && et.Account.Active == true && et.Address.Deleted == false && (addressId.HasValue ? et.AddressId == addressId : true) && (accountId.HasValue ? et.AccountId == accountId : true) && (args.SupplierId.HasValue ? et.SupplierId == args.SupplierId : true) && (fromDate != null ? et.StartDate >= fromDate : true) && (toDate != null ? et.StartDate <= toDate : true) && (productId.HasValue ? et.TradeContractItems.Any(oi => oi.ProductId == productId) : true) && (wasteTypeId.HasValue ? et.TradeContractItems.Any(oi => oi.WasteTypeId == wasteTypeId) : true)
                        ).Select(et => new OrderOut()
                        {
                            Id = et.Id,
                            OrderNo = et.ContractNo,
                            OrderNoUrl = args.InputScreenTrade + "?Id=" + et.Id,
                            AccountId = et.AccountId,
                            AddressId = et.AddressId,
                            AccountCode = et.AccountId.HasValue ? et.Account.AccountNo : "",
                            AccountName = et.AccountId.HasValue ? et.Account.Name : "",
                            DeliveryName = et.Address != null ? et.Address.Name : "",
                            DeliveryLine1 = et.Address != null ? et.Address.Line1 : "",
                            Product = GetTradeProductCode(et, dc),
                            WasteType = GetTradeWasteTypeCode(et, dc),
                            Outlet = "",
                            Created = et.Created,
                            JobCount = et.TradeContractItems.Count(a => a.Deleted == false),
                            EnableDelete = true,
                            Type = OperationJobType.TRADE.ToString(),
                            Supplier = et.Supplier != null ? et.Supplier.Code : "",
                            EnableCreate = "",
                            CreateLink = "javascript: showOrderDetails('" + OperationJobType.TRADE.ToString() + "'," + et.Id + ")",
                            ShowTradeLive = "block",
                            ContractLive = et.Live,
                            dc = dc,
                            Flagged = "none"
                        }).ToList()
                );
            }

            // The list is never null. It is empty when no module was both installed and selected,
            // or when no rows matched.
            return orders;
        }

        /// <summary>
        /// Returns "No" for null and for a value equal to the COMPLETED or VOID job status or to
        /// the NOTONSITE job type. Any other value gives "Yes".
        /// </summary>
        public static string FormatType(int? type)
        {
            // GetOrders passes either a skip job Type or the order's ImportJobType. The single
            // number is checked against the status and type constants alike.
            var retStr = (type == null || type == (int)SkipOrderJobStatus.COMPLETED || type == (int)SkipOrderJobStatus.VOID || type == (int)SkipOrderType.NOTONSITE) ? "No" : "Yes";
            return retStr;
        }

        /// <summary>
        /// Shows the product description when the product has an RMC aggregate type, otherwise the
        /// product code. With no item or no product it returns "".
        /// </summary>
        private static String GetRMCProductCode(RMCOrderItem item)
        {
            // The description is used only when Product, its RMCProduct and the aggregate type are
            // all present. A missing RMCProduct falls back to the product code, and a missing
            // Product gives "".
            if (item != null)
                return item.Product != null && item.Product.RMCProduct != null && item.Product.RMCProduct.AggregateTypeId != null ? item.Product.Description : item.Product != null ? item.Product.Code : "";
            else
                return "";
        }

        /// <summary>
        /// One visible item returns its plain product code. Several items return an info icon whose
        /// title holds an HTML table sorted by description, outlet and unit. Hidden and deleted
        /// items are skipped, and none returns "".
        /// </summary>
        private static String GetProductCode(MaterialOrder item)
        {
            if (item != null)
            {
                // Filters the order's item collection. Requiring a Product means the reads of
                // description and code below always have a Product to read.
                var items = item.MaterialOrderItems.Where(a => a.Deleted == false && a.Product != null && a.Hidden == false);
                // The branch follows the number of live items: 0 gives "", 1 gives the plain
                // product code, and 2 or more give the tooltip.
                if (items.Any())
                    if (items.Count() == 1)
                    {
                        return items.First().Product.Code;
                    }
                    else
                    {
                        // The markup uses single quotes because it is embedded inside the
                        // double-quoted title attribute below.
                        var str = "<div id='orderPopDetails' class='orderPopDetailsHeader'><span class='popProduct'>Product</span><span class='popUnitPrice'>Unit Price</span><span class='popQty'>Qty</span><span class='popUnit'>Unit</span><span class='popOutlet'>Outlet</span></div>";
                        // The sort keys treat a missing outlet or unit as "", so those items come
                        // before items that have a code.
                        foreach (var i in items.OrderBy(a => a.Product.Description).ThenBy(a => a.Outlet != null ? a.Outlet.Code : "").ThenBy(a => a.UnitOfSale != null ? a.UnitOfSale.Code : ""))
                        {
                            // Only the description is HTML-encoded here. The price is formatted as
                            // currency in the current culture, and a missing unit or outlet shows
                            // as a non-breaking space.
                            str += "<div id='orderPopDetails'><span class='popProduct'>" + System.Net.WebUtility.HtmlEncode(i.Product.Description) + "</span>" +
                            "<span class='popUnitPrice'>" + String.Format("{0:C}", i.UnitPrice) + "</span>" +
                            "<span class='popQty'>" + i.QtyReqd.ToString() + "</span>" +
                            "<span class='popUnit'>" + (i.UnitOfSale != null ? i.UnitOfSale.Code : "&nbsp;") + "</span>" +
                            "<span class='popOutlet'>" + (i.Outlet != null ? i.Outlet.Code : "&nbsp;") + "</span></div>";
                        }
                        if (String.IsNullOrEmpty(str))
                        {
                            return "";
                        }
                        else
                        {
                            // The whole inner markup is HTML-encoded again so that its quotes and
                            // angle brackets survive inside the title attribute.
                            return @"<i class='fa fa-info-circle prodqtip' aria-hidden='true' title=""" + System.Net.WebUtility.HtmlEncode(str) + @"""></i>";
                        }
                    }
                else
                    return "";
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Works like the material version but adds a waste type column. It also reads items
        /// without checking Hidden.
        /// </summary>
        private static String GetTradeProductCode(TradeContract item, ZalroniaDataContext dc)
        {
            if (item != null)
            {
                var items = item.TradeContractItems.Where(a => a.Deleted == false && a.Product != null);
                if (items.Any())
                    if (items.Count() == 1)
                    {
                        return items.First().Product.Code;
                    }
                    else
                    {
                        var str = "<div id='orderPopDetails' class='orderPopDetailsHeader'><span class='popProduct'>Product</span><span class='popUnitPrice'>Unit Price</span><span class='popQty'>Qty</span><span class='popUnit'>Unit</span><span class='popOutlet'>Outlet</span>" +
                            "<span class='popWasteType'>Waste Type</span>" +
                            "</div>";
                        // Uses the same sort as the material tooltip. The waste type cell is
                        // looked up through ProductHelper for each item that has a waste type, so
                        // a contract with many such items makes one lookup per item.
                        foreach (var i in items.OrderBy(a => a.Product.Description).ThenBy(a => a.Outlet != null ? a.Outlet.Code : "").ThenBy(a => a.UnitOfSale != null ? a.UnitOfSale.Code : ""))
                        {
                            // Items already have a Product because of the filter above, so the
                            // description branch is the one taken. The description span also
                            // carries a trailing space.
                            str += "<div id='orderPopDetails'><span class='popProduct'>" + (i.Product != null ? System.Net.WebUtility.HtmlEncode(i.Product.Description) : "&nbsp;") + " </span>" +
                            "<span class='popUnitPrice'>" + String.Format("{0:C}", i.PricePerUnit) + "</span>" +
                            "<span class='popQty'>" + i.QtyOfBins.ToString() + "</span>" +
                            "<span class='popUnit'>" + (i.UnitOfSale != null ? i.UnitOfSale.Code : "&nbsp;") + "</span>" +
                            "<span class='popOutlet'>" + (i.Outlet != null ? i.Outlet.Code : "&nbsp;") + "</span>" +
                            "<span class='popWasteType'>" + (i.WasteTypeId.HasValue ? ProductHelper.GetProductCode(i.WasteTypeId, dc) : "&nbsp;") + "</span></div>";
                        }
                        if (String.IsNullOrEmpty(str))
                        {
                            return "";
                        }
                        else
                        {
                            // Uses the same second encoding as the material tooltip, so the table
                            // fits inside the title attribute.
                            return @"<i class='fa fa-info-circle prodqtip' aria-hidden='true' title=""" + System.Net.WebUtility.HtmlEncode(str) + @"""></i>";
                        }
                    }
                else
                    return "";
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// A waste type is shown only when exactly one live item has one. With none, or with
        /// several, the result is "".
        /// </summary>
        private static String GetTradeWasteTypeCode(TradeContract item, ZalroniaDataContext dc)
        {
            if (item != null)
            {
                // Counts only live items that have a waste type. A contract with one such item and
                // several items without one still shows that waste type.
                var items = item.TradeContractItems.Where(a => a.Deleted == false && a.WasteTypeId != null);

                // Example: two items that both have waste type 5 give a count of 2, so the result
                // is "" even though the codes match.
                if (items.Count() == 1)
                {
                    return ProductHelper.GetProductCode(items.First().WasteTypeId, dc);
                }
            }
            return "";
        }

        /// <summary>
        /// Types without a case here give an empty string.
        /// </summary>
        public static String GetOrderDetails(OperationJobType type, Int64 id, System.Resources.ResourceManager globalRes, bool ViewPricesInAccountAddressOrders, ZalroniaDataContext dc)
        {
            System.Text.StringBuilder returnString = new System.Text.StringBuilder();

            // Each module helper builds the full details text. This method only routes by type,
            // passing the id, the resource manager and the price visibility flag through
            // unchanged.
            switch (type)
            {
                case OperationJobType.SKIP:
                    returnString.Append(SkipOrderHelper.GetOrderDetailsString(id, globalRes, ViewPricesInAccountAddressOrders, dc));
                    break;
                case OperationJobType.MATERIAL:
                    returnString.Append(MaterialOrderHelper.GetOrderDetailsString(id, globalRes, ViewPricesInAccountAddressOrders, dc));
                    break;
                case OperationJobType.TRADE:
                    returnString.Append(TradeContractHelper.GetContractDetailsString(id, globalRes, ViewPricesInAccountAddressOrders, dc));
                    break;
                case OperationJobType.RMC:
                    returnString.Append(RMCOrderHelper.GetOrderDetailsString(id, globalRes, ViewPricesInAccountAddressOrders, dc));
                    break;
            }

            return returnString.ToString();
        }

        //accept
        public static void AcceptPortalOrder(Int32 skipOrderId, ZalroniaDataContext dc)
        {
            // FirstOrDefault returns null when no order has this id, and the method then returns
            // without changing anything.
            SkipOrder order = dc.SkipOrders.FirstOrDefault(so => so.Id == skipOrderId);
            if (order == null) return;

            // Takes the next number from the skip order sequence each time, so accepting an order
            // that already has a number replaces that number. An unknown id is ignored without
            // error.
            order.OrderNo = SettingsHelper.GetNextSkipOrderNo(dc).ToString();
            // SubmitChanges saves the new number along with any other changes already pending on
            // this data context. Nothing is returned, so a caller that needs the number reads it
            // from the order.
            dc.SubmitChanges();
        }

        //Reject
        public static void RejectPortalOrders(Int32 skipOrderId, ZalroniaDataContext dc)
        {
            // Uses the same lookup and the same silent return as AcceptPortalOrder.
            SkipOrder order = dc.SkipOrders.FirstOrDefault(so => so.Id == skipOrderId);
            if (order == null) return;

            // This is a soft delete: the row stays and is only marked Deleted, which the order
            // lists filter out.
            order.Deleted = true;

            // Saves the Deleted flag along with any other changes already pending on this data
            // context.
            dc.SubmitChanges();
        }
    }
}
