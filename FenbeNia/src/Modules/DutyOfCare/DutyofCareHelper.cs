/*
 * Static helpers that read and create duty-of-care records through a ZalroniaDataContext that each
 * method receives from its caller. One path gathers unsigned, undeleted documents for the trade or
 * skip-hire module. It filters them by contract or order state and by company, and can drop those
 * superseded by a later signed document. It then links the rest to one new run tracker and passes
 * that tracker to the email entry generator. Another path re-queues email for a run's
 * still-unsigned documents by duplicating its latest mail run and copying the matching queue items
 * into it. CreateDutyofCare takes the reference, dates and price from an address, trade contract
 * or skip order, using the SetDOCCreateDetails builders for the first two, and passes them to a
 * lower-level overload.
 */
namespace FenbeNia.Modules.DutyOfCare
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Zalronia.DataBase;
	using ZalroniaStoreDatabase;
	
	public partial class DutyofCareHelper
	{
        /// <summary>
        /// Returns the DOCRef of the document with this id, or null when no document matches.
        /// </summary>
        public static string GetRef(int docId, ZalroniaDataContext dc)
        {
            return dc.DutyofCares.Where(d => d.Id == docId).Select(d => d.DOCRef).FirstOrDefault();
        }

        /// <summary>
        /// Re-sends email for a run's documents that are still unsigned and returns the new mail
        /// run id. It returns 0 when the tracker, its latest mail run, or any undeleted,
        /// email-flagged unsigned document is missing. If DuplicateRunTracker returns 0, that 0 is
        /// returned and no items are copied.
        /// </summary>
        public static long CreateNewMailRunForUnsigned(int docRunTrackerId, string username, ZalroniaDataContext dc)
        {
            // SingleOrDefault throws if more than one tracker has this id.
            var docRunTracker = dc.DocRunTrackers.SingleOrDefault(t => t.Id == docRunTrackerId);
            // Only the most recently created mail run linked to the tracker is used as the source
            // of queue items.
            var rvMailRun = dc.MailRunTrackers.Where(m => m.DutyOfCareRunTrackerId == docRunTrackerId).OrderByDescending(m => m.Created).FirstOrDefault();

            if (docRunTracker != null && rvMailRun != null)
            {
                // Only ids are kept so the queue filter below can test membership; queue rows for
                // signed or unflagged documents are left out.
                var docsUnsigned = docRunTracker.DutyofCares.Where(d => d.Deleted == false && d.IsSetForEmail == true && d.Signed == false).Select(d =>  d.Id).ToList();
                if(docsUnsigned != null && docsUnsigned.Count() > 0)
                {
                    //create new mailrun and copy all outstanding docs from original over
                    long newMailRunId = MailRunTrackerHelper.DuplicateRunTracker(null, (long)rvMailRun.DutyOfCareRunTrackerId, username, dc);
                    if (newMailRunId != 0)
                    {
                        // Each undeleted queue item whose document is in the unsigned list is
                        // copied with its account, address, recipients and attachment, and the
                        // remaining id arguments are passed as null.
                        var mailQues = rvMailRun.MailQues.Where(q => q.Deleted == false && q.DutyOfCareId.HasValue && docsUnsigned.Contains((int)q.DutyOfCareId.Value));
                        if (mailQues != null)
                        {
                            foreach (var mailQue in mailQues)
                            {
                                MailRunTrackerHelper.AddMailItem(newMailRunId, null, mailQue.AccountId, mailQue.AddressId, null, mailQue.DutyOfCareId, null, mailQue.To, mailQue.Cc, mailQue.BCC, mailQue.AttachmentUrl, dc);
                            }
                        }
                    }
                    return newMailRunId;
                }
            }
            return 0;
        }

        /// <summary>
        /// Create a doc run and entries for unsigned doc objects
        /// </summary>
        public static void CreateNewDutyOfCareRunForUnsigned(bool onlyCreateEntryIfLatestUnsigned, bool onlyCreateForActiveContract, string username, int? userCompanyId,
            bool retrieveCompanyViaOutletForTrade, bool retrieveCompanyViaOutletForSkip, ZalroniaDataContext dc)
        {
              // Forwards with the Trade module type.
              CreateNewDutyOfCareRunForUnsigned(onlyCreateEntryIfLatestUnsigned, onlyCreateForActiveContract, username, Zalronia.Core.OperationJobType.Trade, userCompanyId,
            retrieveCompanyViaOutletForTrade, retrieveCompanyViaOutletForSkip, dc);
        }

        /// <summary>
        /// Documents are chosen by module, company and supersession, linked to one new tracker,
        /// then turned into email entries; nothing is created when no document qualifies.
        /// </summary>
        public static void CreateNewDutyOfCareRunForUnsigned(bool onlyCreateEntryIfLatestUnsigned, bool onlyCreateForActiveContract, string username, Zalronia.Core.OperationJobType moduleType, int? userCompanyId, 
            bool retrieveCompanyViaOutletForTrade, bool retrieveCompanyViaOutletForSkip, ZalroniaDataContext dc)
        {
            var docsQuery = dc.DutyofCares.Where(a => a.Deleted == false && a.Signed == false);
            
            // Module types other than Trade and SkipHire add no filter here.
            switch (moduleType)
            {
                case Zalronia.Core.OperationJobType.Trade:
                    // Because && binds tighter than the conditional operator, the first branch
                    // applies only to documents with an address when onlyCreateForActiveContract
                    // is true. It requires items and a date window that contains now. Every other
                    // document needs an undeleted trade contract, which must also be live and end
                    // after now when onlyCreateForActiveContract is true.
                    docsQuery = docsQuery.Where(a => (a.AddressId.HasValue) && onlyCreateForActiveContract == true ? a.DutyOfCareItems != null && a.DateFrom < DateTime.Now && a.DateTo >= DateTime.Now 
                        : a.TradeContract != null && a.TradeContract.Deleted == false && (onlyCreateForActiveContract == true ? a.TradeContract != null && a.TradeContract.Live == true && a.TradeContract.EndDate > DateTime.Now : true));
                    break;
                case Zalronia.Core.OperationJobType.SkipHire:
                    // Same shape for skip hire, where the active check is the skip order's status
                    // equal to Active.
                    docsQuery = docsQuery.Where(a => (a.AddressId.HasValue) && onlyCreateForActiveContract == true ? a.DutyOfCareItems != null && a.DateFrom < DateTime.Now && a.DateTo >= DateTime.Now 
                        : a.SkipOrder != null && a.SkipOrder.Deleted == false && (onlyCreateForActiveContract == true ? a.SkipOrder != null && a.SkipOrder.Status == (int)Zalronia.Core.Modules.Skip.OrderStatusType.Active : true));
                    break;
            }

            if (userCompanyId.HasValue)
            {
                // For a trade document, with retrieveCompanyViaOutletForTrade set, the contract
                // needs at least one undeleted item whose outlet company matches; an item without
                // an outlet company counts as a match. Otherwise the contract account's company
                // must match, and a contract without an account passes. Skip orders use the
                // order's own outlet or account the same way, and documents with neither link
                // pass.
                docsQuery = docsQuery.Where(a => (a.TradeContract != null ? (retrieveCompanyViaOutletForTrade ? a.TradeContract.TradeContractItems.Any(i =>i.Deleted == false && ((i.Outlet != null && i.Outlet.CompanyId.HasValue) ? i.Outlet.CompanyId == userCompanyId : true)) : a.TradeContract.Account != null ?  a.TradeContract.Account.CompanyId == userCompanyId : true) : 
                    (a.SkipOrder != null ?
                    (retrieveCompanyViaOutletForSkip ? a.SkipOrder.Outlet != null && a.SkipOrder.Outlet.CompanyId.HasValue ? a.SkipOrder.Outlet.CompanyId == userCompanyId : true : a.SkipOrder.Account != null ? a.SkipOrder.Account.CompanyId == userCompanyId : true) : true)));
            }

            // Sorts numerically by contract number for Trade and by skip order number for other
            // modules.
            var docsOrderedQuery = docsQuery.OrderBy(a => (int)moduleType == (int)Zalronia.Core.OperationJobType.Trade ? Convert.ToInt32(a.TradeContract.ContractNo) : Convert.ToInt32(a.SkipOrder.OrderNo));
            List<DutyofCare> docs = new List<DutyofCare>();

            if (onlyCreateEntryIfLatestUnsigned)
            {
                foreach(var doc in docsOrderedQuery)
                {
                    // A candidate is dropped when another undeleted, signed document for the same
                    // contract, skip order or address has a later DateTo. One query runs per
                    // candidate.
                    var latestDoc = dc.DutyofCares.Where(a => a.Deleted == false && ((a.ContractId.HasValue && a.ContractId == doc.ContractId) || (a.SkipOrderId.HasValue && a.SkipOrderId == doc.SkipOrderId) || (a.AddressId.HasValue && a.AddressId == doc.AddressId)) 
                         && a.Id != doc.Id && a.Signed == true && a.DateTo > doc.DateTo).FirstOrDefault();
                    if(latestDoc == null)
                    {
                        docs.Add(doc);
                    }
                }
            } else
            {
                // Without the supersession check, every filtered document is taken in number
                // order.
                docs = docsOrderedQuery.ToList();
            }

            if (docs.Any())
            {
                // One tracker, with now passed for both dates, is shared by every link row created
                // below.
                var newDOCTrack = CreateDocTracker(moduleType, null, username, DateTime.Now, DateTime.Now, 'U', dc);

                foreach (var f in docs)
                {
                    var runUnsinged = new DutyofCareUnsigned();
                    runUnsinged.Created = DateTime.Now;
                    runUnsinged.CreatedBy = username;
                    runUnsinged.DocRunTrackerId = newDOCTrack.Id;
                    runUnsinged.DutyofCareId = f.Id;
                    dc.DutyofCareUnsigneds.InsertOnSubmit(runUnsinged);
                    // Each link row is submitted as it is added, so a failure partway leaves the
                    // earlier rows stored.
                    dc.SubmitChanges();
                }

                // Called once, after every link row has been submitted, with only the tracker id.
                GenerateDutyOfCareEntriesForEmailForUnsignedRun(newDOCTrack.Id, username, dc);
            }
        }

        public static DutyofCareHelper.DOCReturnObject CreateDutyofCare(long referenceId, DateTime fromDate, DateTime toDate, int trackerId, char periodType, bool charge, bool advance,
            bool existingDocsChargeUptoEndDate, string username, Zalronia.Core.DutyOfCareType dOCType, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            // Forwards with the Trade module type.
            return CreateDutyofCare(Zalronia.Core.OperationJobType.Trade, referenceId, fromDate, toDate, trackerId, periodType, charge, advance, existingDocsChargeUptoEndDate, username, dOCType, dc, dcImage);
        }

        /// <summary>
        /// For a recurring site hazard charge, referenceId is an address id; otherwise it is a
        /// contract or skip order id. The reference, dates and price are then handed to an overload
        /// that takes them explicitly.
        /// </summary>
        public static DutyofCareHelper.DOCReturnObject CreateDutyofCare(Zalronia.Core.OperationJobType moduleType, long referenceId, DateTime fromDate, DateTime toDate, int trackerId, char periodType, bool charge, bool advance,
            bool existingDocsChargeUptoEndDate, string username, Zalronia.Core.DutyOfCareType dOCType, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            SkipOrder b = null;
            decimal charge2 = 0;
            string refNo = "";

            if (dOCType == Zalronia.Core.DutyOfCareType.SiteHazardChargeRecurring)
            {
                var address = dc.Addresses.Where(a => a.Id == referenceId).FirstOrDefault();
                decimal docDailyOrMonthlyChargeRate = 0;
                if (address != null)
                {
                    switch (moduleType)
                    {
                        case Zalronia.Core.OperationJobType.Trade:
                            // Site details are built with the ContractGeneratedCharge type, but
                            // the document is still created with the caller's dOCType. The
                            // caller's charge, advance and existingDocsChargeUptoEndDate are
                            // replaced by the address's payment flag, true and false.
                            DOCCreateDetails dOCCreateDetails = SetDOCCreateDetailsBySite(address, toDate, fromDate, periodType, Zalronia.Core.DutyOfCareType.ContractGeneratedCharge, dc);
                            return CreateDutyofCare(Convert.ToUInt32(address.Id), moduleType, 
                                dOCCreateDetails.FromDate, dOCCreateDetails.ToDate, dOCCreateDetails.RefNo, dOCCreateDetails.Price, true, trackerId, periodType, address.DutyOfCarePaymentRequired, true, false, username, dOCType, dc, dcImage);
                        default:
                            // Other modules keep the caller's dates and use the address number
                            // with a zero rate.
                            return CreateDutyofCare(Convert.ToUInt32(address.Id), moduleType, fromDate, toDate, address.AddressNo, docDailyOrMonthlyChargeRate, true, trackerId, periodType, address.DutyOfCarePaymentRequired, true, false, username, dOCType, dc, dcImage);
                    }
                }
                // No address has this id, so no document is created.
                return new DOCReturnObject { CreatedDoc = false };
            }
            else
            {
                switch (moduleType)
                {
                    case Zalronia.Core.OperationJobType.Trade:
                        // The contract supplies the adjusted dates, reference and price, while the
                        // caller's charge, advance and existingDocsChargeUptoEndDate flags pass
                        // through unchanged.
                        DOCCreateDetails dOCCreateDetails = SetDOCCreateDetailsTrade(referenceId, toDate, fromDate, periodType, Zalronia.Core.DutyOfCareType.ContractGeneratedCharge, dc);
                        return CreateDutyofCare(referenceId, dOCCreateDetails.FromDate, dOCCreateDetails.ToDate, dOCCreateDetails.RefNo, dOCCreateDetails.Price, 
                            true, trackerId, periodType, charge, advance, existingDocsChargeUptoEndDate, username, dOCType, dc, dcImage);
                        
                    case Zalronia.Core.OperationJobType.SkipHire:
                        b = dc.SkipOrders.Where(a => a.Id == referenceId).FirstOrDefault();
                        // Skip orders keep the caller's dates, force period type 'Y', use the
                        // order's charge or 0, and take the payment flag from the order.
                        return CreateDutyofCare(b.Id, moduleType, fromDate, toDate, b.OrderNo, b.DutyOfCareCharge.HasValue ? b.DutyOfCareCharge.Value : 0, true, trackerId, 'Y',
                            b.DutyOfCarePaymentRequired, true, false, username, dOCType, dc, dcImage);
                }
                // Any other module gets an empty reference and a zero price.
                return CreateDutyofCare(referenceId, fromDate, toDate, refNo, charge2, true, trackerId, periodType, charge, advance, existingDocsChargeUptoEndDate, username, dOCType, dc, dcImage);
            }
        }


        /// <summary>
        /// Builds the dates, reference, charge flag and price for a trade contract. The dates start
        /// as given, and only the 'M' period changes them.
        /// </summary>
        private static DOCCreateDetails SetDOCCreateDetailsTrade(long referenceId, DateTime toDate, DateTime fromDate, char periodType, Zalronia.Core.DutyOfCareType dOCType, ZalroniaDataContext dc)
        {
            var con = dc.TradeContracts.FirstOrDefault(a => a.Id == referenceId);
              
            DOCCreateDetails dOCCreateDetails = new DOCCreateDetails();
            dOCCreateDetails.Charge = con.DutyOfCarePaymentRequired;
            dOCCreateDetails.RefNo = con.ContractNo;
            dOCCreateDetails.FromDate = fromDate;
            dOCCreateDetails.ToDate = toDate;
            
            switch (periodType)
            {
                case 'M':
                    //repeat contracts cause a problem on the second date, so always get start and end dates 
                    fromDate = con.DutyOfCarePaymentDue ?? con.InvoiceFrom ?? con.StartDate.Value;
                    DateTime toDateUpper = con.InvoiceTo ?? con.EndDate.Value;

                    // The end is capped at InvoiceTo, or EndDate when InvoiceTo is null, so a
                    // requested end later than that bound becomes the bound.
                    if (toDateUpper < toDate)
                        dOCCreateDetails.ToDate = toDateUpper;

                    // Monthly periods use the configured daily price, not the contract's recurring
                    // charge.
                    dOCCreateDetails.Price = AppConfig.Value.Trade.DutyOfCareDailyPrice;
                    dOCCreateDetails.FromDate = fromDate;
                    break;
                case 'Y':
                    // The setting is a comma-separated price list, indexed by how many charged
                    // documents the site already has in the period.
                    var docGroupingValues = SettingsHelper.LoadSetting("docgroupingvalues", dc);
                    if (!string.IsNullOrEmpty(docGroupingValues))
                    {
                        string[] docGroupingValuesSplitArray = docGroupingValues.Split(new char[] { ',' });
                        if (docGroupingValuesSplitArray != null && docGroupingValuesSplitArray.Count() > 0)
                        {
                            //Get the number of existing charged docs for this site in the period
                            var contractDOCsCount = dc.DutyofCares.Count(d => d.Deleted == false && d.TradeContract != null && !d.TradeContract.Deleted && d.TradeContract.AddressId == con.AddressId &&
                                d.PriceAtRun != null && d.PriceAtRun > 0 && d.DateFrom >= Convert.ToDateTime(fromDate) && d.DateTo <= Convert.ToDateTime(toDate));

                            int docGroupingValuesSplitArrayCount = docGroupingValuesSplitArray.Count();
                            // The entry at the index equal to the count is used, and the last
                            // entry once the count reaches or passes it. For "50,30,10", counts 0,
                            // 1 and 4 give 50, 30 and 10. A zero entry does not end the loop, so
                            // "0,30" with count 0 gives 30.
                            for (int i = 0; i < docGroupingValuesSplitArrayCount; i++)
                            {
                                //If the docGroupingValues setting only consists of 1 number then always use that price
                                if (i == docGroupingValuesSplitArrayCount - 1)
                                {
                                    dOCCreateDetails.Price = Convert.ToDecimal(docGroupingValuesSplitArray[i]);
                                }
                                else if (contractDOCsCount == i)
                                {
                                    dOCCreateDetails.Price = Convert.ToDecimal(docGroupingValuesSplitArray[i]);
                                }
                                //Cancel out the FOR statement if the rate has been set
                                if (dOCCreateDetails.Price != 0)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without the setting, the contract's recurring charge takes precedence
                        // over the configured price.
                        if (con.DutyOfCareChargeRecurring != null)
                        {
                            dOCCreateDetails.Price = con.DutyOfCareChargeRecurring.Value;
                        }
                        else
                        {
                            dOCCreateDetails.Price = AppConfig.Value.Trade.DutyOfCarePrice;
                        }
                    }

                    break;
                default:
                    // Any other period type is priced like 'Y' without the grouping setting.
                    if (con.DutyOfCareChargeRecurring != null)
                    {
                        dOCCreateDetails.Price = con.DutyOfCareChargeRecurring.Value;
                    }
                    else
                    {
                        dOCCreateDetails.Price = AppConfig.Value.Trade.DutyOfCarePrice;
                    }
                    break;
            }

            return dOCCreateDetails;
        }

        /// <summary>
        /// Builds the details for a site from its address alone; a missing price becomes 0 rather
        /// than a configured price.
        /// </summary>
        private static DOCCreateDetails SetDOCCreateDetailsBySite(Address address, DateTime toDate, DateTime fromDate, char periodType, Zalronia.Core.DutyOfCareType dOCType, ZalroniaDataContext dc)
        {
            DOCCreateDetails dOCCreateDetails = new DOCCreateDetails();
            dOCCreateDetails.Charge = address.DutyOfCarePaymentRequired;
            dOCCreateDetails.RefNo = address.AddressNo;
            dOCCreateDetails.FromDate = fromDate;
            dOCCreateDetails.ToDate = toDate;

            switch (periodType)
            {
                case 'M':
                    // Monthly periods move the start to DutyOfCarePaymentDue, then DutyOfCareDue,
                    // then the given date, and leave the end as given.
                    dOCCreateDetails.FromDate = address.DutyOfCarePaymentDue ?? (address.DutyOfCareDue ?? fromDate);
                    dOCCreateDetails.Price = address.DutyOfCareMonthyPrice.GetValueOrDefault();
                    break;
                case 'Y':
                    dOCCreateDetails.Price = address.DutyOfCareChargeRecurring.GetValueOrDefault();
                    break;
                default:
                    dOCCreateDetails.Price = address.DutyOfCareChargeRecurring.GetValueOrDefault();
                    break;
            }

            return dOCCreateDetails;
        }
	}
}
