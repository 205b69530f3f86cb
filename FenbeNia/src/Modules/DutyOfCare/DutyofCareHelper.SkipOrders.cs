/*
 * Builds the data behind duty of care documents and queues their emails.
 * SetSkipOrderGroupedProductsForPeriod and SetSkipItemProducts turn skip jobs into distinct
 * product rows. One row is kept for each unique mix of product code, EWC code and description,
 * waste type and container flag. The query methods pick the trade contracts and skip orders a duty
 * of care run should cover, by address and date. GenerateDutyOfCareEntriesForEmail queues mail
 * items for a run's duty of care records in two passes, account contacts and then address
 * contacts. Both passes share one mail run tracker, which is created only when the first pass with
 * matching records needs it.
 */
#region Using Directives
using System;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Net.Security;
using System.Net.Mail;
//Zalronia
using Zalronia.DataBase;
using Zalronia.Core;
#endregion
namespace FenbeNia.Modules.DutyOfCare
{
    public partial class DutyofCareHelper
    {
        #region Skip Functions
        /// <summary>
        /// Returns an empty list when the order has no waste type or its waste type product is not
        /// found. Otherwise it covers every skip order at the same address up to dateTo, not just
        /// this one. For example, two jobs at the address with the same product code, EWC code and
        /// waste type, both in the waste type's RepGroup, come back as a single row.
        /// </summary>
        private static List<PDFDutyofcareItem.Product> SetSkipOrderGroupedProductsForPeriod(SkipOrder skipOrder, DateTime? dateTo, ZalroniaDataContext dc)
        {
            if (skipOrder.WasteTypeId != null)
            {
                Product docWasteTypeGroup = ProductHelper.GetProductFromId((int)skipOrder.WasteTypeId, dc);

                if (docWasteTypeGroup != null)
                {
                    // Loads candidate jobs: not deleted, with a waste type, on an undeleted skip
                    // order at the same address dated on or before dateTo. ToList runs the query
                    // here, so the filtering after it runs in memory.
                    List<SkipJob> sjobs = dc.SkipJobs.Where(sj =>
                                                        sj.WasteTypeId != null &&
                                                        sj.SkipOrder != null &&
                                                        sj.SkipOrder.AddressId == skipOrder.AddressId &&
                                                        sj.Deleted == false &&
                                                        sj.SkipOrder.Deleted == false &&
                                                        sj.SkipOrder.Date <= dateTo).ToList();

                    // Keeps only jobs whose waste type product has the same RepGroup as this
                    // order's waste type, and drops jobs whose product code is in excludeProds.
                    // The product lookup runs once for each loaded job.
                    List<SkipJob> templist = sjobs.Select(sj => new { sj, wt = dc.Products.SingleOrDefault(p => p.Id == sj.WasteTypeId) })
                                        .Where(a => a.wt.RepGroup == docWasteTypeGroup.RepGroup && !(a.sj.Product != null && excludeProds.Contains(a.sj.Product.Code))).Select(a => a.sj).ToList();

                    // Anonymous type keys compare by value, so jobs with equal fields fall into
                    // one group and become one product row. A missing product or EWC code gives
                    // empty strings and a false container flag. The EWC code is trimmed, so codes
                    // that differ only by surrounding spaces share a group.
                    var grouped = templist.GroupBy(sj => new
                    {
                        Product = sj.ProductId != null ? sj.Product.Code : "",
                        EWCCode = sj.SkipOrder.EWCCodeId != null ? sj.SkipOrder.EWCCode.Code.Trim() : "",
                        EWCDescription = sj.SkipOrder.EWCCodeId != null ? sj.SkipOrder.EWCCode.Description : "",
                        WasteType = ProductHelper.GetProductCode(sj.WasteTypeId, dc),
                        WasteTypeDesc = ProductHelper.GetProductDescriptionFromId(sj.WasteTypeId, dc),
                        IsContainer = sj.ProductId != null ? sj.Product.Container : false,
                    }).Select(g => new PDFDutyofcareItem.Product
                    {
                        Name = g.Key.Product,
                        EWCCode = g.Key.EWCCode,
                        EWCDescription = g.Key.EWCDescription,
                        WasteType = g.Key.WasteType,
                        WasteTypeDescription = g.Key.WasteTypeDesc,
                        IsContainer = g.Key.IsContainer
                    }).ToList();

                    return grouped;
                }
            }
            return new List<PDFDutyofcareItem.Product>();
        }

        /// <summary>
        /// Works only on the jobs of the given skip order, with no address or date range. It yields
        /// the same product row shape and grouping key as the period version.
        /// </summary>
        private static List<PDFDutyofcareItem.Product> SetSkipItemProducts(SkipOrder skipOrder, ZalroniaDataContext dc)
        {
            // The excludeProds filter applies only to jobs that are not deleted and have a
            // product. Deleted jobs are left out, and jobs without a product always pass through
            // to the grouping.
            var grouped = skipOrder.SkipJobs.Where(p => !p.Deleted && (p.Product == null || !excludeProds.Contains(p.Product.Code))).GroupBy(p => new
            {
                Product = p.ProductId != null ? p.Product.Code : "",
                EWCCode = p.SkipOrder.EWCCodeId != null ? p.SkipOrder.EWCCode.Code.Trim() : "",
                EWCDescription = p.SkipOrder.EWCCodeId != null ? p.SkipOrder.EWCCode.Description : "",
                WasteType = ProductHelper.GetProductCode(p.WasteTypeId, dc),
                WasteTypeDesc = ProductHelper.GetProductDescriptionFromId(p.WasteTypeId, dc),
                IsContainer = (p.ProductId != null ? p.Product.Container : false)
            }).Select(g => new PDFDutyofcareItem.Product
            {
                Name = g.Key.Product,
                EWCCode = g.Key.EWCCode,
                EWCDescription = g.Key.EWCDescription,
                WasteType = g.Key.WasteType,
                WasteTypeDescription = g.Key.WasteTypeDesc,
                IsContainer = g.Key.IsContainer
            }).ToList();

            return grouped;
        }
        #endregion

        #region Trade Contract
        //Trade Contract
        private static List<TradeContract> GetDOCContractsForAddress(int? addressId, DateTime? dateFrom, DateTime? dateTo, ZalroniaDataContext dc)
        {
            List<Zalronia.DataBase.TradeContract> contractList = new List<Zalronia.DataBase.TradeContract>();
            // Picks contracts at the address that are not deleted, live and not excluded from site
            // level duty of care, and that end after dateFrom. A contract's duty of care due date,
            // when set, must fall before its end date. The contract needs at least one undeleted
            // item whose last rental date is on or after dateFrom, or is unset.
            contractList = dc.TradeContracts.Where(c => c.Deleted == false &&
                                                        c.AddressId == addressId &&
                                                        c.ExcludeFromSiteLevelDOC == false &&
                                                        c.Live == true &&
                                                        c.EndDate > Convert.ToDateTime(dateFrom) &&
                                                        (c.DutyOfCareDue != null ? c.DutyOfCareDue < c.EndDate : true) &&
                                                        c.TradeContractItems.Any(i => !i.Deleted && (i.LastRentalDate != null ? i.LastRentalDate >= Convert.ToDateTime(dateFrom) : true))).ToList();
            return contractList;
        }
        #endregion

        /// <summary>
        /// Runs two queries. The first gets the skip order ids from the undeleted items of the duty
        /// of care record. The second loads those orders, so an item that points at a deleted skip
        /// order adds nothing.
        /// </summary>
        public static List<SkipOrder> GetDOCSkipOrdersByDocId(int docId, ZalroniaDataContext dc)
        {
            List<long?> skipOrderIds;
            skipOrderIds = dc.DutyOfCareItems.Where(s => s.DOCId == docId && s.Deleted == false && s.SkipOrderId != null).Select(s => s.SkipOrderId).ToList();
            return dc.SkipOrders.Where(s => s.Deleted == false && skipOrderIds.Contains(s.Id)).ToList();
        }

        private static List<long> GetDOCSkipOrderIdsForAddress(int? addressId, DateTime? dateFrom, DateTime? dateTo, ZalroniaDataContext dc)
        {
            // Both date bounds are inclusive: an order due exactly on dateFrom or dateTo is
            // included. Orders must also be flagged as needing duty of care and not be excluded
            // from site level duty of care.
            return dc.SkipOrders.Where(s => s.Deleted == false &&
                                            s.AddressId == addressId &&
                                            s.DutyOfCareDue >= dateFrom &&
                                            s.DutyOfCareDue <= dateTo &&
                                            s.ExcludeFromSiteLevelDOC == false &&
                                            s.DutyOfCareRequired).Select(s => s.Id).ToList();
        }

        #region Email Functionality
        /// <summary>
        /// Returns an empty string when no DocEmail mail template is found for the run's company.
        /// If the run tracker is not found, companyId stays null and the template lookup is made
        /// with a null company. Otherwise it returns a count message for the mail run tracker this
        /// call created.
        /// </summary>
        public static string GenerateDutyOfCareEntriesForEmail(int docRunTrackerId, string username, ZalroniaDataContext dc)
        {
            int? companyId = null;
            DocRunTracker docRunTracker = dc.DocRunTrackers.FirstOrDefault(a => a.Deleted == false && a.Id == docRunTrackerId);

            if (docRunTracker != null)
            {
                companyId = CompanyHelper.GetCompanyIdFromOutletId(docRunTracker.OutletId, dc);
            }

            MailTemplate mailTemplate = MailRunTrackerHelper.GetMailTemplate(null, MailTrackerRunType.DocEmail, companyId, dc);

            if (mailTemplate != null)
            {
                int templateId = mailTemplate.Id;
                // Starts as null and is set only by the CreateRunTracker calls below. The tracker
                // is therefore always new to this call, and the second pass reuses it.
                long? mailRunTrackerId = null;

                // The first pass uses account contacts. The source is chosen in this order: the
                // trade contract's account, then the skip order's account, then the account of the
                // address's first account link with no end date. A record qualifies only if that
                // account has EmailInvoices set and at least one undeleted contact that receives
                // email documents and has a non-empty email. The Select takes the first such
                // contact.
                var dutyOfCaresForContracts = dc.DutyofCares.Where(doc => doc.DocRunTrackerId == docRunTrackerId &&
                                                                doc.Deleted == false &&
                                                                (doc.ContractId != null || doc.SkipOrderId != null || doc.AddressId != null) &&
                                                                (doc.ContractId != null ? doc.TradeContract.Account != null &&
                                                                doc.TradeContract.Account.EmailInvoices == true &&
                                                                doc.TradeContract.Account.Contacts.Any(c => c.Deleted == false && c.ReceiveEmailDocs == true && c.Email != "") :
                                                                doc.SkipOrder != null ? doc.SkipOrder.Account != null &&
                                                                doc.SkipOrder.Account.EmailInvoices == true &&
                                                                doc.SkipOrder.Account.Contacts.Any(c => c.Deleted == false && c.ReceiveEmailDocs == true && c.Email != "") :
                                                                doc.AddressId != null ? doc.Address.AccountAddresses != null &&
                                                                                        doc.Address.AccountAddresses.FirstOrDefault(a => a.EndDate == null) != null && doc.Address.AccountAddresses.FirstOrDefault(a => a.EndDate == null).Account != null && doc.Address.AccountAddresses.FirstOrDefault(a => a.EndDate == null).Account.EmailInvoices == true &&
                                                                                        doc.Address.AccountAddresses.FirstOrDefault(a => a.EndDate == null).Account.Contacts.Any(c => c.Deleted == false && c.ReceiveEmailDocs == true && c.Email != "") : false))
                                                     .Select(doc => new DoCEmailDataItem
                                                     {
                                                         AccountId = (doc.TradeContract != null ? doc.TradeContract.AccountId : doc.SkipOrder != null ? doc.SkipOrder.AccountId : doc.Address.AccountAddresses.FirstOrDefault(a => a.EndDate == null) != null ? doc.Address.AccountAddresses.FirstOrDefault(a => a.EndDate == null).AccountId : null),
                                                         AddressId = doc.AddressId,
                                                         DutyOfCareId = doc.Id,
                                                         Contact = doc.TradeContract != null ? doc.TradeContract.Account.Contacts.FirstOrDefault(c => c.Deleted == false && c.ReceiveEmailDocs == true && c.Email != "") :
                                                                   doc.SkipOrder != null ? doc.SkipOrder.Account.Contacts.FirstOrDefault(c => c.Deleted == false && c.ReceiveEmailDocs == true && c.Email != "") :
                                                                   doc.Address != null ? doc.Address.AccountAddresses != null && doc.Address.AccountAddresses.FirstOrDefault(a => a.EndDate == null) != null && doc.Address.AccountAddresses.FirstOrDefault(a => a.EndDate == null).Account != null ? doc.Address.AccountAddresses.FirstOrDefault(a => a.EndDate == null).Account.Contacts.FirstOrDefault(c => c.Deleted == false && c.ReceiveEmailDocs == true && c.Email != "") : null : null
                                                     }).Distinct();

                // Count runs the query against the database, and the foreach below runs it again.
                int numAccountCount = dutyOfCaresForContracts.Count();
                if (numAccountCount > 0)
                {
                    // mailRunTrackerId is still null at this point, so the first pass always
                    // creates a tracker when it has rows.
                    if (!mailRunTrackerId.HasValue)
                    {
                        mailRunTrackerId = MailRunTrackerHelper.CreateRunTracker(null, docRunTrackerId, templateId, username, MailTrackerRunType.DocEmail, dc);
                    }

                    foreach (DoCEmailDataItem doc in dutyOfCaresForContracts)
                    {
                        // Skips a record already queued on this tracker for the same duty of care
                        // record and account. Running the loop twice over the same data does not
                        // queue it twice.
                        int numDoCInQueue = dc.MailQues.Where(mq => mq.MailRunTrackerId == mailRunTrackerId && mq.DutyOfCareId == doc.DutyOfCareId && mq.AccountId == doc.AccountId && mq.Deleted == false).Count();

                        if (numDoCInQueue == 0)
                        {
                            // The attachment path points at the print handler, with the duty of
                            // care id as docid.
                            MailRunTrackerHelper.AddMailItem(mailRunTrackerId.Value, null, doc.AccountId, null, null, doc.DutyOfCareId, null,
                                                                                        doc.Email, doc.EmailCc, "", "/Modules/ViewDutyOfCarePrint.ashx?docid=" + doc.DutyOfCareId.ToString(), dc);
                        }
                    }
                }

                // The second pass uses contacts held on the address, not the account. The address
                // comes from the trade contract first, then the skip order, then the record's own
                // address. Each case needs an undeleted contact that receives email documents and
                // has a non-empty email.
                var dutyOfCaresForAddresses = dc.DutyofCares.Where(doc => doc.DocRunTrackerId == docRunTrackerId &&
                                                                doc.Deleted == false &&
                                                                (doc.ContractId != null || doc.SkipOrderId != null || doc.AddressId != null) &&
                                                                (doc.ContractId != null ? doc.TradeContract.Address != null &&
                                                                doc.TradeContract.Address.Contacts.Any(c => c.Deleted == false && c.ReceiveEmailDocs == true && c.Email != "") :
                                                                doc.SkipOrderId != null ? doc.SkipOrder.Address != null &&
                                                                doc.SkipOrder.Address.Contacts.Any(c => c.Deleted == false && c.ReceiveEmailDocs == true && c.Email != "") :
                                                                doc.AddressId != null ? doc.Address.Contacts != null &&
                                                                doc.Address.Contacts.Any(c => c.Deleted == false && c.ReceiveEmailDocs == true && c.Email != "") : false))
                                                     .Select(doc => new DoCEmailDataItem
                                                     {
                                                         AccountId = (doc.TradeContract != null ? doc.TradeContract.AccountId : doc.SkipOrder.AccountId),
                                                         AddressId = (doc.TradeContract != null ? doc.TradeContract.AddressId : doc.SkipOrder != null ? doc.SkipOrder.AddressId : doc.AddressId),
                                                         DutyOfCareId = doc.Id,
                                                         Contact = doc.TradeContract != null ? doc.TradeContract.Address.Contacts.FirstOrDefault(c => c.Deleted == false && c.ReceiveEmailDocs == true && c.Email != "") :
                                                                   doc.SkipOrder != null ? doc.SkipOrder.Address.Contacts.FirstOrDefault(c => c.Deleted == false && c.ReceiveEmailDocs == true && c.Email != "") :
                                                                   doc.Address != null ? doc.Address.Contacts.FirstOrDefault() != null ? doc.Address.Contacts.FirstOrDefault(c => c.Deleted == false && c.ReceiveEmailDocs == true && c.Email != "") : null : null
                                                     }).Distinct();

                int numAddressCount = dutyOfCaresForAddresses.Count();
                if (numAddressCount > 0)
                {
                    // Creates the tracker only when the first pass had no rows and so did not
                    // create one.
                    if (!mailRunTrackerId.HasValue)
                    {
                        mailRunTrackerId = MailRunTrackerHelper.CreateRunTracker(null, docRunTrackerId, templateId, username, MailTrackerRunType.DocEmail, dc);
                    }

                    foreach (DoCEmailDataItem doc in dutyOfCaresForAddresses)
                    {
                        // This duplicate check is not limited to the current run tracker. It skips
                        // a record already queued anywhere for the same duty of care id with a
                        // matching address or account. This includes records the account pass just
                        // queued.
                        int numDoCInQueue = dc.MailQues.Where(mq => mq.DutyOfCareId == doc.DutyOfCareId && (mq.AddressId == doc.AddressId || mq.AccountId == doc.AccountId) && mq.Deleted == false).Count();

                        if (numDoCInQueue == 0)
                        {
                            MailRunTrackerHelper.AddMailItem(mailRunTrackerId.Value, null, doc.AccountId, doc.AddressId, null, doc.DutyOfCareId, null,
                                                                                        doc.Email, doc.EmailCc, "", "/Modules/ViewDutyOfCarePrint.ashx?docid=" + doc.DutyOfCareId.ToString(), dc);
                        }
                    }
                }

                // Counts undeleted queue rows on this call's tracker, which covers the items added
                // by both passes.
                int numItemsToEmail = dc.MailQues.Where(a => a.MailRunTrackerId == mailRunTrackerId && a.Deleted == false).Count();
                // For example, 1 gives "1 email scheduled" and 3 gives "3 emails scheduled". The
                // plural "s" is added only when the count is above 1, so 0 gives "0 email
                // scheduled".
                return numItemsToEmail.ToString() + " email" + ((numItemsToEmail > 1) ? "s" : "") + " scheduled";
            }
            else
            {
                return "";
            }
        }
        #endregion
    }
}
