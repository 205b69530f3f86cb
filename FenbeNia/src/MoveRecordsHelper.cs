/*
 * Counts, per record type, the rows tied to one address that pass a shared set of filters in
 * SearchParams. Each private base method builds an unexecuted IQueryable from the data context:
 * the row's address must equal param.AddressId, and most methods add an optional soft-delete
 * filter, an optional lower date bound and sometimes a type-specific status rule. GetCounts calls
 * these methods in turn and runs Count() on each, so each count is a separate query against the
 * same context. The only shared state is the param object, and TransactionBaseQuery writes
 * AccountId into it as a side effect.
 */
using System;
using System.Linq;
using log4net;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia
{
    public partial class MoveRecordsHelper
    {
        /// <summary>
        /// Builds the account filter. When IncludeDeleted is true the middle clause is true for
        /// every row; otherwise only rows with Deleted false pass. A null FromDate removes the date
        /// bound, and a set one keeps rows created on or after it.
        /// </summary>
        private static IQueryable<Account> AccountsBaseQuery(SearchParams param, ZalroniaDataContext dc)
        {
            var query = dc.Accounts
                .Where(x => x.AddressId == param.AddressId
                            && (param.IncludeDeleted ? true : x.Deleted == false)
                            && (param.FromDate.HasValue ? x.Created >= param.FromDate : true));
            return query;
        }
        /// <summary>
        /// Matches on DeliveryAddressId rather than AddressId. With ExcludeConvertedQuotes set, a
        /// quote is dropped when all its items are Converted; All is true for an empty set, so a
        /// quote with no items is also dropped. A quote with three items, one unconverted, is kept.
        /// </summary>
        private static IQueryable<Quote> QuoteBaseQuery(SearchParams param, ZalroniaDataContext dc)
        {
            var query = dc.Quotes
                .Where(x => x.DeliveryAddressId == param.AddressId
                            && (param.IncludeDeleted ? true : x.Deleted == false)
                            && (param.ExcludeConvertedQuotes ? x.QuoteItems.All(qi => qi.Converted) == false : true)
                            && (param.FromDate.HasValue ? x.StartDate >= param.FromDate : true));
            return query;
        }
        /// <summary>
        /// With ExcludeClosedSkipOrders set, orders whose integer Status equals the Closed enum
        /// value are left out; any other status passes.
        /// </summary>
        private static IQueryable<SkipOrder> SkipOrderBaseQuery(SearchParams param, ZalroniaDataContext dc)
        {
            var query = dc.SkipOrders
                .Where(x => x.AddressId == param.AddressId
                            && (param.IncludeDeleted ? true : x.Deleted == false)
                            && (param.ExcludeClosedSkipOrders ? x.Status != (int)Zalronia.Core.Modules.Skip.OrderStatusType.Closed : true)
                            && (param.FromDate.HasValue ? x.Date >= param.FromDate : true));
            return query;
        }
        /// <summary>
        /// Same pattern as the skip orders. The flag ExcludeCompletedMaterialOrders drops rows
        /// whose Status equals the Complete enum value of the material module.
        /// </summary>
        private static IQueryable<MaterialOrder> MaterialOrderBaseQuery(SearchParams param, ZalroniaDataContext dc)
        {
            var query = dc.MaterialOrders
                .Where(x => x.AddressId == param.AddressId
                            && (param.IncludeDeleted ? true : x.Deleted == false)
                            && (param.ExcludeCompletedMaterialOrders ? x.Status != (int)Zalronia.Core.Modules.Material.OrderStatusType.Complete : true)
                            && (param.FromDate.HasValue ? x.Date >= param.FromDate : true));
            return query;
        }
        /// <summary>
        /// With ShowOnlyLiveTradeContracts set, only contracts with Live true pass; otherwise Live
        /// is ignored. The date bound applies to StartDate.
        /// </summary>
        private static IQueryable<TradeContract> TradeContractBaseQuery(SearchParams param, ZalroniaDataContext dc)
        {
            var query = dc.TradeContracts
                .Where(x => x.AddressId == param.AddressId
                            && (param.IncludeDeleted ? true : x.Deleted == false)
                            && (param.ShowOnlyLiveTradeContracts ? x.Live == true : true)
                            && (param.FromDate.HasValue ? x.StartDate >= param.FromDate : true));
            return query;
        }
        private static IQueryable<Transaction> TransactionBaseQuery(SearchParams param, ZalroniaDataContext dc)
        {
            // Overwrites param.AccountId before the filter is built, so the caller's param keeps
            // this value after the call. GetCounts calls this method, so the field is set once
            // GetCounts returns.
            param.AccountId = AccountAddressHelper.GetAccountIdForAddress(param.AddressId, dc);
            // A transaction must match both the address and that account. It is kept only if none
            // of its items references an invoice, a self-billed document or a purchase document.
            // All is true for an empty set, so a transaction with no items passes.
            var transquery = dc.Transactions
                .Where(t => t.AddressId == param.AddressId
                            && t.AccountId == param.AccountId
                            && t.TransactionItems.All(ti => ti.InvoiceId == null && ti.HaulierSelfBilledDocId == null && ti.PurchaseDocId == null)
                            && (param.IncludeDeleted ? true : t.Deleted == false)
                            && (param.FromDate.HasValue ? t.EventTimestamp >= param.FromDate : true));
            return transquery;
        }
        /// <summary>
        /// Counts invoice items, not invoices, so an invoice with four matching items adds four.
        /// The invoice must not be emailed or printed, and IsPosted may be false or null. With
        /// IncludeDeleted false, both the item and its invoice must be undeleted. The date bound
        /// reads the invoice's InvoiceDate.
        /// </summary>
        private static IQueryable<InvoiceItem> InvoiceItemBaseQuery(SearchParams param, ZalroniaDataContext dc)
        {
            var query = dc.InvoiceItems
                .Where(x => x.AddressId == param.AddressId
                            && x.Invoice.IsEmailed == false
                            && x.Invoice.IsPrinted == false
                            && (x.Invoice.IsPosted == false || x.Invoice.IsPosted == null)
                            && (param.IncludeDeleted ? true : (x.Deleted == false && x.Invoice.Deleted == false))
                            && (param.FromDate.HasValue ? x.Invoice.InvoiceDate >= param.FromDate : true));
            return query;
        }
        /// <summary>
        /// Prices are bounded by DateFrom, so a price starting before FromDate is excluded even if
        /// it is still in force after it.
        /// </summary>
        private static IQueryable<Price> PriceBaseQuery(SearchParams param, ZalroniaDataContext dc)
        {
            var query = dc.Prices.Where(p => p.AddressId == param.AddressId && (param.IncludeDeleted ? true : p.Deleted == false)
                                                && (param.FromDate.HasValue ? p.DateFrom >= param.FromDate : true));
            return query;
        }
        /// <summary>
        /// Weighbridge templates use the standard address, soft-delete and Created bounds only.
        /// </summary>
        private static IQueryable<WeighbridgeTemplate> WeighbridgeTemplateBaseQuery(SearchParams param, ZalroniaDataContext dc)
        {
            var query = dc.WeighbridgeTemplates.Where(wt => wt.AddressId == param.AddressId
                                                            && (param.IncludeDeleted ? true : wt.Deleted == false)
                                                            && (param.FromDate.HasValue ? wt.Created >= param.FromDate : true));
            return query;
        }
        /// <summary>
        /// Jobs whose Status equals JobStatusType.Complete are always excluded, whatever the flags.
        /// The date bound uses the job Date.
        /// </summary>
        private static IQueryable<WeighbridgeJob> WeighbridgeJobBaseQuery(SearchParams param, ZalroniaDataContext dc)
        {
            var query = dc.WeighbridgeJobs.Where(wj => wj.AddressId == param.AddressId && wj.Status != (int)JobStatusType.Complete && (param.IncludeDeleted ? true : wj.Deleted == false)
                                                        && (param.FromDate.HasValue ? wj.Date >= param.FromDate : true));
            return query;
        }
        /// <summary>
        /// Filters contacts, despite the method name, with the standard address, soft-delete and
        /// Created bounds.
        /// </summary>
        private static IQueryable<Contact> ContactJobBaseQuery(SearchParams param, ZalroniaDataContext dc)
        {
            var query = dc.Contacts.Where(c => c.AddressId == param.AddressId && (param.IncludeDeleted ? true : c.Deleted == false)
                                                && (param.FromDate.HasValue ? c.Created >= param.FromDate : true));
            return query;
        }
        /// <summary>
        /// Complete is nullable. The ?? false treats null as not complete, so both null and false
        /// rows pass, and only true is excluded. The date bound uses TicketDate.
        /// </summary>
        private static IQueryable<Batch> BatchBaseQuery(SearchParams param, ZalroniaDataContext dc)
        {
            var query = dc.Batches.Where(b => b.AddressId == param.AddressId && (param.IncludeDeleted ? true : b.Deleted == false)
                                        && (param.FromDate.HasValue ? b.TicketDate >= param.FromDate : true) && (b.Complete ?? false) == false);
            return query;
        }
        /// <summary>
        /// Vehicle owners use the standard address, soft-delete and Created bounds.
        /// </summary>
        private static IQueryable<VehicleOwner> VehicleOwnerBaseQuery(SearchParams param, ZalroniaDataContext dc)
        {
            var query = dc.VehicleOwners.Where(vo => vo.AddressId == param.AddressId
                                            && (param.IncludeDeleted ? true : vo.Deleted == false)
                                            && (param.FromDate.HasValue ? vo.Created >= param.FromDate : true));
            return query;
        }
        /// <summary>
        /// Web portal user accounts use the same standard filters on Created.
        /// </summary>
        private static IQueryable<WebPortalUserAccount> WebPortalUserAccountBaseQuery(SearchParams param, ZalroniaDataContext dc)
        {
            var query = dc.WebPortalUserAccounts.Where(pu => pu.AddressId == param.AddressId && (param.IncludeDeleted ? true : pu.Deleted == false)
                                                            && (param.FromDate.HasValue ? pu.Created >= param.FromDate : true));
            return query;
        }
        /// <summary>
        /// The date bound applies to the suspension's From value, so one that began before FromDate
        /// is excluded.
        /// </summary>
        private static IQueryable<Suspension> SuspensionBaseQuery(SearchParams param, ZalroniaDataContext dc)
        {
            var query = dc.Suspensions.Where(s => s.AddressId == param.AddressId && (param.IncludeDeleted ? true : s.Deleted == false)
                                                    && (param.FromDate.HasValue ? s.From >= param.FromDate : true));
            return query;
        }
        /// <summary>
        /// RMC orders use the standard filters, with the date bound on Date.
        /// </summary>
        private static IQueryable<RMCOrder> RMCOrderBaseQuery(SearchParams param, ZalroniaDataContext dc)
        {
            var query = dc.RMCOrders.Where(ro => ro.AddressId == param.AddressId && (param.IncludeDeleted ? true : ro.Deleted == false)
                                                    && (param.FromDate.HasValue ? ro.Date >= param.FromDate : true));
            return query;
        }
        /// <summary>
        /// Keeps only collections that are not Completed and not linked to a trade contract item.
        /// </summary>
        private static IQueryable<Collection> CollectionBaseQuery(SearchParams param, ZalroniaDataContext dc)
        {
            // Status must be one of the three literal values 0, 2 or 4; any other value is
            // excluded even when every other clause matches.
            var query = dc.Collections.Where(c => c.AddressId == param.AddressId && c.Completed == false && c.TradeContractItemId == null
                                                && (c.Status == 0 || c.Status == 4 || c.Status == 2)
                                                && (param.IncludeDeleted ? true : c.Deleted == false) && (param.FromDate.HasValue ? c.Timestamp >= param.FromDate : true));
            return query;
        }
        /// <summary>
        /// Product components use the standard address, soft-delete and Created bounds.
        /// </summary>
        private static IQueryable<ProductComponent> ProductComponentBaseQuery(SearchParams param, ZalroniaDataContext dc)
        {
            var query = dc.ProductComponents.Where(pc => pc.AddressId == param.AddressId && (param.IncludeDeleted ? true : pc.Deleted == false)
                                                    && (param.FromDate.HasValue ? pc.Created >= param.FromDate : true));
            return query;
        }
        /// <summary>
        /// Cases use the standard address, soft-delete and Created bounds.
        /// </summary>
        private static IQueryable<Case> CaseBaseQuery(SearchParams param, ZalroniaDataContext dc)
        {
            var query = dc.Cases.Where(c => c.AddressId == param.AddressId && (param.IncludeDeleted ? true : c.Deleted == false)
                                                && (param.FromDate.HasValue ? c.Created >= param.FromDate : true));
            return query;
        }
        /// <summary>
        /// Events are bounded by ActionDate, not by a creation time.
        /// </summary>
        private static IQueryable<Event> EventBaseQuery(SearchParams param, ZalroniaDataContext dc)
        {
            var query = dc.Events.Where(e => e.AddressId == param.AddressId && (param.IncludeDeleted ? true : e.Deleted == false)
                                                && (param.FromDate.HasValue ? e.ActionDate >= param.FromDate : true));
            return query;
        }
        /// <summary>
        /// Risk assessments use the standard filters on Created.
        /// </summary>
        private static IQueryable<AddressRiskAssessment> AddressRiskAssessmentBaseQuery(SearchParams param, ZalroniaDataContext dc)
        {
            var query = dc.AddressRiskAssessments.Where(ara => ara.AddressId == param.AddressId && (param.IncludeDeleted ? true : ara.Deleted == false)
                                                && (param.FromDate.HasValue ? ara.Created >= param.FromDate : true));
            return query;
        }
        /// <summary>
        /// Project phases are bounded by their own FromDate, compared with param.FromDate using
        /// &gt;=.
        /// </summary>
        private static IQueryable<AddressProjectPhase> AddressProjectPhaseBaseQuery(SearchParams param, ZalroniaDataContext dc)
        {
            var query = dc.AddressProjectPhases.Where(app => app.AddressId == param.AddressId && (param.IncludeDeleted ? true : app.Deleted == false)
                                                && (param.FromDate.HasValue ? app.FromDate >= param.FromDate : true));
            return query;
        }
        /// <summary>
        /// Only mail with a null SentDateTime is kept, so mail that already has a send time is
        /// never counted, even with IncludeDeleted set.
        /// </summary>
        private static IQueryable<MailQue> MailQueBaseQuery(SearchParams param, ZalroniaDataContext dc)
        {
            var query = dc.MailQues.Where(m => m.AddressId == param.AddressId && m.SentDateTime == null && (param.IncludeDeleted ? true : m.Deleted == false)
                                                && (param.FromDate.HasValue ? m.Created >= param.FromDate : true));
            return query;
        }
        /// <summary>
        /// Outlet product company links use the standard filters on Created.
        /// </summary>
        private static IQueryable<AddressOutletProductCompany> AddressOutletProductCompanyBaseQuery(SearchParams param, ZalroniaDataContext dc)
        {
            var query = dc.AddressOutletProductCompanies.Where(x => x.AddressId == param.AddressId
                                                                && (param.IncludeDeleted ? true : x.Deleted == false)
                                                                && (param.FromDate.HasValue ? x.Created >= param.FromDate : true));
            return query;
        }
        /// <summary>
        /// Outlet zone links use the standard filters on Created.
        /// </summary>
        private static IQueryable<AddressOutletZone> AddressOutletZoneBaseQuery(SearchParams param, ZalroniaDataContext dc)
        {
            var query = dc.AddressOutletZones.Where(x => x.AddressId == param.AddressId
                                                            && (param.IncludeDeleted ? true : x.Deleted == false)
                                                            && (param.FromDate.HasValue ? x.Created >= param.FromDate : true));
            return query;
        }
        /// <summary>
        /// Has no date clause, so param.FromDate has no effect here. Only the address and the
        /// IncludeDeleted flag apply.
        /// </summary>
        private static IQueryable<TransactionReportParam> TransactionReportParamBaseQuery(SearchParams param, ZalroniaDataContext dc)
        {
            var query = dc.TransactionReportParams.Where(x => x.AddressId == param.AddressId && (param.IncludeDeleted ? true : x.Deleted == false));
            return query;
        }
        /// <summary>
        /// The date bound is on ValidTo, so a certificate is kept when it is valid on or after
        /// FromDate, however early it started.
        /// </summary>
        private static IQueryable<TaxExcemptionCertificate> TaxExcemptionCertificateBaseQuery(SearchParams param, ZalroniaDataContext dc)
        {
            var query = dc.TaxExcemptionCertificates.Where(x => x.AddressId == param.AddressId
                                                                && (param.IncludeDeleted ? true : x.Deleted == false)
                                                                && (param.FromDate.HasValue ? x.ValidTo >= param.FromDate : true));
            return query;
        }
        /// <summary>
        /// Returns one RecordsCountsOut filled with a count per record type. Each property comes
        /// from its own base query, so a call runs one database query per line below, in this
        /// order.
        /// </summary>
        public static RecordsCountsOut GetCounts(SearchParams param, ZalroniaDataContext dc)
        {
            var outRecordsCount = new RecordsCountsOut();
            // Count() runs the query at once, so each figure reflects the data at the moment of
            // its own query, not one shared snapshot.
            outRecordsCount.QuotesCount = QuoteBaseQuery(param, dc).Count();
            outRecordsCount.SkipOrdersCount = SkipOrderBaseQuery(param, dc).Count();
            outRecordsCount.MaterialOrdersCount = MaterialOrderBaseQuery(param, dc).Count();
            outRecordsCount.TradeContractsCount = TradeContractBaseQuery(param, dc).Count();
            // This call also sets param.AccountId as a side effect, before the transaction count
            // is taken.
            outRecordsCount.TransactionsCount = TransactionBaseQuery(param, dc).Count();
            // This figure is a number of invoice items, not of distinct invoices.
            outRecordsCount.InvoicesCount = InvoiceItemBaseQuery(param, dc).Count();
            outRecordsCount.PricesCount = PriceBaseQuery(param, dc).Count();
            outRecordsCount.WeighbridgeTemplatesCount = WeighbridgeTemplateBaseQuery(param, dc).Count();
            outRecordsCount.WeighbridgeJobsCount = WeighbridgeJobBaseQuery(param, dc).Count();
            outRecordsCount.ContactsCount = ContactJobBaseQuery(param, dc).Count();
            outRecordsCount.BatchesCount = BatchBaseQuery(param, dc).Count();
            outRecordsCount.VehicleOwnersCount = VehicleOwnerBaseQuery(param, dc).Count();
            outRecordsCount.WebPortalUserAccountsCount = WebPortalUserAccountBaseQuery(param, dc).Count();
            outRecordsCount.SuspensionsCount = SuspensionBaseQuery(param, dc).Count();
            outRecordsCount.RMCOrdersCount = RMCOrderBaseQuery(param, dc).Count();
            outRecordsCount.CollectionsCount = CollectionBaseQuery(param, dc).Count();
            outRecordsCount.ProductComponentsCount = ProductComponentBaseQuery(param, dc).Count();
            outRecordsCount.CasesCount = CaseBaseQuery(param, dc).Count();
            outRecordsCount.EventsCount = EventBaseQuery(param, dc).Count();
            outRecordsCount.AddressRiskAssessmentsCount = AddressRiskAssessmentBaseQuery(param, dc).Count();
            outRecordsCount.AddressProjectPhasesCount = AddressProjectPhaseBaseQuery(param, dc).Count();
            outRecordsCount.MailQuesCount = MailQueBaseQuery(param, dc).Count();
            outRecordsCount.AddressOutletProductCompanyCount = AddressOutletProductCompanyBaseQuery(param, dc).Count();
            outRecordsCount.AddressOutletZoneCount = AddressOutletZoneBaseQuery(param, dc).Count();
            outRecordsCount.TransactionReportParamCount = TransactionReportParamBaseQuery(param, dc).Count();
            outRecordsCount.TaxExemptionCertificateCount = TaxExcemptionCertificateBaseQuery(param, dc).Count();
            // The returned object is built fresh on each call. The param object passed in is
            // changed only in its AccountId.
            return outRecordsCount;
        }
    }
}
