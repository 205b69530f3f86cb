/*
 * Creates and soft-deletes duty of care records for a site (address), trade contract or skip
 * order, and keeps the parent's due dates and charge in step with them. Each CreateDoc overload
 * prices the period, inserts and saves the record to get its id, copies the parent's current due
 * dates into the Previous* fields, moves the parent's dates to the end of the new period, then
 * raises a charge transaction and sends to the web portal when enabled. DeleteDutyOfCare reverses
 * this: it flags the record deleted, writes the Previous* dates back, and flags the matching
 * charge deleted unless it has been invoiced. Site-level records also move the dates of the site's
 * trade contracts, which deletion rolls back. Every step works through the one context dc and
 * saves several times, so an exception part way leaves the earlier saves in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;
using Zalronia.Core;
using FenbeNia.Transactions;
using ZalroniaStoreDatabase;


namespace FenbeNia.Modules.DutyOfCare
{
    using FenbeNia.External.WebPortal;
    using Zalronia.Core.Transaction;

    public partial class DutyofCareHelper {

        /// <summary>
        /// Deletes a Duty of Care. Need to check if transaction has been invoiced and cancel if so.
        /// </summary>
        /// <param name="docId"></param>
        /// <param name="ModuleType"></param>
        /// <param name="username"></param>
        /// <param name="dc"></param>
        public static void DeleteDutyOfCare(int docId, OperationJobType ModuleType, string username, ZalroniaDataContext dc)
        {
            // SingleOrDefault gives null for an unknown id, so nothing happens, and throws if two
            // rows share the id.
            DutyofCare doc = dc.DutyofCares.SingleOrDefault(a => a.Id == docId);

            if (doc != null)
            {
                // Soft delete: the row is kept and flagged and stamped with time and user. Nothing
                // is written until SubmitChanges further down.
                doc.Deleted = true;
                doc.LastModified = DateTime.Now;
                doc.LastModifiedBy = username;

                Transaction transaction = null;

                // Site level DOC
                if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("enablesiteleveldoc", dc), false) && doc.Address != null)
                {
                    // A monthly record only moved the payment due date when it was created, so
                    // only that date is restored, even when no previous payment date was stored.
                    if (doc.PeriodType != null && doc.PeriodType.Value == (char)PeriodType.Month)
                    {
                        doc.Address.DutyOfCarePaymentDue = doc.PreviousDutyOfCarePaymentDue;
                    }
                    else
                    {
                        // Unlike the trade and skip branches, a null previous value is written
                        // too, so the site's date becomes empty when CreateDoc stored none. For
                        // example, a non-monthly record made without a charge never set
                        // PreviousDutyOfCarePaymentDue.
                        doc.Address.DutyOfCarePaymentDue = doc.PreviousDutyOfCarePaymentDue == null ? (DateTime?)null : doc.PreviousDutyOfCarePaymentDue;
                        doc.Address.DutyOfCareDue = doc.PreviousDutyOfCareDue == null ? (DateTime?)null : doc.PreviousDutyOfCareDue;
                    }

                    // Every trade contract linked to the site gets the stored previous dates. This
                    // undoes the dates UpdateTradeContractDutyOfCarePaymentDueForAddress moved
                    // when the site record was created.
                    RollBackTradeContractDOCDatesForAddress(doc.Address.TradeContracts.Select(t => t.Id).ToList(), doc.PreviousDutyOfCarePaymentDue, doc.PreviousDutyOfCareDue, dc);

                    // Line items are only flagged here, at site level, since CreateDoc calls
                    // SetDocumentItems only for site records.
                    var dutyOfCareItems = dc.DutyOfCareItems.Where(a => a.DOCId == docId).ToList();
                    if (dutyOfCareItems != null)
                    {
                        foreach (var doci in dutyOfCareItems)
                        {
                            doci.LastModified = DateTime.Now;
                            doci.LastModifiedBy = username;
                            doci.Deleted = true;
                        }
                    }
                    
                    // The charge is found by event type plus a CollectionId equal to the record
                    // id, the id CreateDoc passes to CreateTransaction. If several match, only the
                    // first is handled.
                    transaction = dc.Transactions.FirstOrDefault(a => a.EventTypeId == (int)EventType.DutyOfCareCharge && a.CollectionId == doc.Id);


                }
                // Trade Level
                else if (ModuleType == OperationJobType.Inbound)
                {
                    // Trade level restores only non-null previous dates, so a contract keeps its
                    // current date where none was stored.
                    if (doc.PreviousDutyOfCarePaymentDue != null && doc.PeriodType != null && doc.PeriodType.Value == (char)PeriodType.Month)
                    {
                        doc.TradeContract.DutyOfCarePaymentDue = doc.PreviousDutyOfCarePaymentDue;
                    }
                    else
                    {
                        if (doc.PreviousDutyOfCarePaymentDue != null)
                            doc.TradeContract.DutyOfCarePaymentDue = doc.PreviousDutyOfCarePaymentDue;
                        if (doc.PreviousDutyOfCareDue != null)
                            doc.TradeContract.DutyOfCareDue = doc.PreviousDutyOfCareDue;
                    }

                    // Same lookup as the site branch, repeated per level.
                    transaction = dc.Transactions.FirstOrDefault(a => a.EventTypeId == (int)EventType.DutyOfCareCharge && a.CollectionId == doc.Id);

                }
                // Skip Level
                else if (ModuleType == OperationJobType.Skip)
                {
                    // Mirrors the trade-level rules, but on the skip order.
                    if (doc.PreviousDutyOfCarePaymentDue != null && doc.PeriodType != null && doc.PeriodType.Value == (char)PeriodType.Month)
                        doc.SkipOrder.DutyOfCarePaymentDue = doc.PreviousDutyOfCarePaymentDue;
                    else
                    {
                        if (doc.PreviousDutyOfCarePaymentDue != null)
                            doc.SkipOrder.DutyOfCarePaymentDue = doc.PreviousDutyOfCarePaymentDue;
                        if (doc.PreviousDutyOfCareDue != null)
                            doc.SkipOrder.DutyOfCareDue = doc.PreviousDutyOfCareDue;
                    }

                    transaction = dc.Transactions.FirstOrDefault(a => a.EventTypeId == (int)EventType.DutyOfCareCharge && a.CollectionId == doc.Id);

                }
                

                // When no branch ran, because this is not a site record and ModuleType is neither
                // Inbound nor Skip, transaction stays null and only the record's own fields are
                // saved.
                if (transaction != null)
                {
                    // An invoiced charge ends the method here, before SubmitChanges and the web
                    // update. The changes made above stay only as pending changes on dc.
                    if (transaction.TransactionItems[0].InvoiceId != null)
                        return;

                    // Only the first transaction item is flagged, so this code relies on the
                    // charge having at least one item.
                    transaction.Deleted = true;
                    transaction.LastModified = DateTime.Now;
                    transaction.LastModifiedBy = username;

                    transaction.TransactionItems[0].Deleted = true;
                    transaction.TransactionItems[0].LastModified = DateTime.Now;
                    transaction.TransactionItems[0].LastModifiedBy = username;
                }
                // One save covers the record, the restored parent dates, the items and the
                // transaction.
                dc.SubmitChanges();

                // Update web
                if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc), false))
                {
                    // Only a record with a trade contract whose account is web-enabled is sent.
                    // Site or skip records without a trade contract are not resent from here.
                    if (doc.TradeContract != null && doc.TradeContract.Account != null && doc.TradeContract.Account.WebEnabled)
                    {
                        WebPortalHelper.SendDutyOfCare(doc.Id, username, dc);
                        WebPortalHelper.SendTradeContract((int)doc.ContractId, username, dc);
                    }
                }
            }
        }
        /// <summary>
        ///Wrapper for create doc trade level
        /// </summary>
        private static int? CreateDoc(long referenceId, string contractRef, DateTime fromDate, DateTime toDate, decimal runPrice, int trackerId, char periodType, bool charge, string username, DutyOfCareType dOCType, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            try
            {
                // Trade-level creation. Unlike the other overload, it switches charging off when
                // the period is already paid, and it always writes the trade contract's dates.
                var documentOfCare = new DutyofCare { Created = DateTime.Now, CreatedBy = username };

                documentOfCare.DocRunTrackerId = trackerId;

                // referenceId is stored as the contract id whatever dOCType is. The same id is
                // used below to look up both an address and a contract.
                documentOfCare.ContractId = (int)referenceId;
                documentOfCare.ContractRef = contractRef;

                documentOfCare.DateFrom = fromDate;
                documentOfCare.DateTo = toDate;
                documentOfCare.PeriodType = periodType;

                var address = dc.Addresses.SingleOrDefault(a => a.Id == referenceId);
                // Either lookup can be null. dOCType decides which one is read, and reading a null
                // one throws.
                var contract = dc.TradeContracts.SingleOrDefault(a => a.Id == referenceId);

                // Monthly pricing: a site takes runPrice as the whole charge, while other levels
                // charge per day.
                if(periodType == (char)PeriodType.Month)
                {
                    if(dOCType == DutyOfCareType.Site)
                    {
                        documentOfCare.PriceAtRun = runPrice;
                    }
                    else
                    {
                        // The day count includes both ends. From 1 June to 30 June gives 29 + 1 =
                        // 30 days, and at a rate of 2.50 that is a price of 75.00. TimeSpan.Days
                        // drops part days, so times of day on the dates can lower the count.
                        TimeSpan result = toDate.Subtract(fromDate);
                        documentOfCare.Days = result.Days + 1;
                        documentOfCare.DayRate = runPrice;

                        // A toDate before fromDate gives zero or fewer days, and the price is then
                        // 0 rather than negative.
                        if (documentOfCare.Days > 0)
                            documentOfCare.PriceAtRun = (Decimal)documentOfCare.Days * runPrice;
                        else
                            documentOfCare.PriceAtRun = (Decimal)0;
                    }
                }
                else
                {
                    // Non-monthly: when the parent is already paid up to the period end, no charge
                    // is raised. With payment due on 31 December and DateTo on 31 December, 31 Dec
                    // >= 31 Dec, so charge becomes false.
                    if (dOCType == DutyOfCareType.Site)
                    {
                        if (address.DutyOfCarePaymentDue != null && address.DutyOfCarePaymentDue.Value >= documentOfCare.DateTo)
                        {
                            charge = false;
                        }
                    }
                    else
                    {
                        if (contract.DutyOfCarePaymentDue != null && contract.DutyOfCarePaymentDue.Value >= documentOfCare.DateTo)
                        {
                            charge = false;
                        }
                    }

                    // Without a charge, PriceAtRun is left as the new record's default.
                    if (charge)
                    {
                        documentOfCare.PriceAtRun = runPrice;
                    }
                }
                dc.DutyofCares.InsertOnSubmit(documentOfCare);
                // The record is saved before the dates and reference are set. If a later step
                // throws, it stays in the database and the exception reaches the caller.
                dc.SubmitChanges();

                // Site Level Only
                documentOfCare.DOCRef = dOCType == DutyOfCareType.Site && address != null ? address.AddressNo + "-" + GetYearIdentifier(fromDate, dc) : contract.ContractNo + "-" + GetYearIdentifier(fromDate, dc);

                // Monthly
                if (periodType == (char)PeriodType.Month)
                {
                    // Site Level only
                    documentOfCare.PreviousDutyOfCarePaymentDue = dOCType == DutyOfCareType.Site && address != null ? address.DutyOfCarePaymentDue : contract.DutyOfCarePaymentDue;
                    // The previous payment date is captured on the line above before it is
                    // overwritten, which lets DeleteDutyOfCare restore it. The next payment falls
                    // the day after the period: DateTo of 30 June gives 1 July. This writes to the
                    // record's trade contract even for a site record.
                    documentOfCare.TradeContract.DutyOfCarePaymentDue = documentOfCare.DateTo.Value.AddDays(1);

                }
                else
                {
                    // Non-monthly runs move the due date to the period end, after first keeping
                    // the old value.
                    documentOfCare.PreviousDutyOfCareDue = dOCType == DutyOfCareType.Site && address != null ? address.DutyOfCareDue : contract.DutyOfCareDue;
                    documentOfCare.TradeContract.DutyOfCareDue = documentOfCare.DateTo;

                    // The payment date moves only when a charge is raised.
                    // PreviousDutyOfCarePaymentDue is then set too, and otherwise it stays unset.
                    if (charge)
                    {
                        // Site Level only
                        documentOfCare.PreviousDutyOfCarePaymentDue = dOCType == DutyOfCareType.Site && address != null ? address.DutyOfCarePaymentDue : contract.DutyOfCarePaymentDue;
                        documentOfCare.TradeContract.DutyOfCarePaymentDue = documentOfCare.DateTo;
                    }


                }
                // The parent's current charge becomes this record's price, whatever was left there
                // when no charge was raised.
                documentOfCare.TradeContract.DutyOfCareCharge = documentOfCare.PriceAtRun;

                // Second save, for the reference, the previous dates and the parent's new dates.
                dc.SubmitChanges();

                if (charge)
                {
                    // The new record's id and EventType.DutyOfCareCharge are what DeleteDutyOfCare
                    // later uses to find this charge. The account and address come from the trade
                    // contract.
                    TransactionHelper.CreateTransaction(documentOfCare.Id, EventType.DutyOfCareCharge, SingleChargeType.DutyOfCareCharge, new TransactionHelper.TransactionParamaters { AccountId = documentOfCare.TradeContract.AccountId, AddressId = documentOfCare.TradeContract.AddressId }, username, dc, dcImage);
                }

                //WEB
                if(SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc), false) )
                {
                    // Sends the record and its contract only when the portal setting is on and the
                    // contract's account is web-enabled.
                    if(documentOfCare.TradeContract != null && documentOfCare.TradeContract.Account != null && documentOfCare.TradeContract.Account.WebEnabled)
                    {
                        WebPortalHelper.SendDutyOfCare(documentOfCare.Id, username, dc);
                        WebPortalHelper.SendTradeContract((int)documentOfCare.ContractId, username, dc);
                    }
                }

                // The id was assigned by the first SubmitChanges.
                return documentOfCare.Id;
            }
            catch (Exception ex)
            {
                // Every failure, including a missing address or contract, is passed on to the
                // caller.
                throw;
            }
        }

        /// <summary>
        /// Wrapper for create doc for Site, Contract and Skip levels
        /// </summary>
        /// <param name="referenceId">Id of the Site, Contract, Skip</param>
        private static int? CreateDoc(long referenceId, string referenceNo, OperationJobType ModuleType, DateTime fromDate, DateTime toDate, decimal runPrice, int trackerId, char periodType, bool charge, string username, DutyOfCareType dOCType, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            // General creation for site, contract and skip records. It trusts the charge flag as
            // passed and has no paid-up check.
            try
            {

                var documentOfCare = new DutyofCare { Created = DateTime.Now, CreatedBy = username };

                documentOfCare.DocRunTrackerId = trackerId;

                // This switch links the record to its parent and sets RunType. Any other
                // DutyOfCareType leaves no parent, and the lookups further down find nothing.
                switch (dOCType)
                {
                    case DutyOfCareType.Site:
                        // Convert.ToInt32 throws for an id outside the int range. The catch passes
                        // that on to the caller.
                        documentOfCare.AddressId = Convert.ToInt32(referenceId);
                        // RunType holds the enum's numeric value. The site branch converts with
                        // ToInt16 and the others with ToUInt16.
                        documentOfCare.RunType = Convert.ToInt16(dOCType);
                        break;
                    case DutyOfCareType.Contract:
                        documentOfCare.ContractId = Convert.ToInt32(referenceId);
                        documentOfCare.ContractRef = referenceNo;
                        documentOfCare.RunType = Convert.ToUInt16(DutyOfCareType.Contract);
                        break;
                    case DutyOfCareType.Skip:
                        // SkipOrderId takes the long id directly, with no range conversion.
                        documentOfCare.SkipOrderId = referenceId;
                        documentOfCare.SkipOrderNo = referenceNo;
                        documentOfCare.RunType = Convert.ToUInt16(DutyOfCareType.Skip);
                        break;
                }

                documentOfCare.DateFrom = fromDate;
                documentOfCare.DateTo = toDate;
                documentOfCare.PeriodType = periodType;

                // Same pricing as the trade-level overload: a flat price for monthly site records,
                // and days times rate for other monthly records.
                if (periodType == (char)PeriodType.Month)
                {
                    if (dOCType == DutyOfCareType.Site)
                    {
                        documentOfCare.PriceAtRun = runPrice;
                    }
                    else
                    {
                        TimeSpan result = toDate.Subtract(fromDate);
                        documentOfCare.Days = result.Days + 1;
                        documentOfCare.DayRate = runPrice;

                        if (documentOfCare.Days > 0)
                            documentOfCare.PriceAtRun = (Decimal)documentOfCare.Days * runPrice;
                        else
                            documentOfCare.PriceAtRun = (Decimal)0;
                    }
                }
                else
                {
                    // Any non-monthly charge is flat. When charge is false, PriceAtRun is left
                    // unset and no transaction follows.
                    if (charge)
                    {
                        documentOfCare.PriceAtRun = runPrice;
                    }
                }

                dc.DutyofCares.InsertOnSubmit(documentOfCare);
                // This save assigns the id. Everything after it works on a record already stored.
                dc.SubmitChanges();

                switch (dOCType)
                {
                    // Site Level
                    case DutyOfCareType.Site:
                        // An unknown id gives null here, so the next line throws after the record
                        // was already saved.
                        var address = dc.Addresses.SingleOrDefault(a => a.Id == referenceId);
                        // The reference is the address number, a dash, then GetYearIdentifier for
                        // fromDate.
                        documentOfCare.DOCRef = address.AddressNo + "-" + GetYearIdentifier(fromDate, dc);
                        if (periodType == (char)PeriodType.Month)
                        {
                            documentOfCare.PreviousDutyOfCarePaymentDue = address.DutyOfCarePaymentDue;
                            // Monthly: the site's payment date moves to the day after the period,
                            // so DateTo of 31 March gives 1 April. The old value was stored on the
                            // line above for DeleteDutyOfCare.
                            documentOfCare.Address.DutyOfCarePaymentDue = documentOfCare.DateTo.Value.AddDays(1);
                        }
                        else
                        {
                            documentOfCare.PreviousDutyOfCareDue = address.DutyOfCareDue;
                            // Non-monthly: the due date moves to the period end, and the payment
                            // date moves too only when charged.
                            documentOfCare.Address.DutyOfCareDue = documentOfCare.DateTo;
                            if (charge)
                            {
                                documentOfCare.PreviousDutyOfCarePaymentDue = address.DutyOfCarePaymentDue;
                                documentOfCare.Address.DutyOfCarePaymentDue = documentOfCare.DateTo;
                            }
                        }
                        // The site's current charge becomes this record's price.
                        documentOfCare.Address.DutyOfCareCharge = documentOfCare.PriceAtRun;
                        break;
                    // Contract Level
                    case DutyOfCareType.Contract:
                        // Contract level follows the same date rules on the trade contract. An
                        // unknown id gives null, and the next line throws.
                        var contract = dc.TradeContracts.SingleOrDefault(a => a.Id == referenceId);
                        documentOfCare.DOCRef = contract.ContractNo + "-" + GetYearIdentifier(fromDate, dc);
                        if (periodType == (char)PeriodType.Month)
                        {
                            documentOfCare.PreviousDutyOfCarePaymentDue = contract.DutyOfCarePaymentDue;
                            documentOfCare.TradeContract.DutyOfCarePaymentDue = documentOfCare.DateTo.Value.AddDays(1);
                        }
                        else
                        {
                            documentOfCare.PreviousDutyOfCareDue = contract.DutyOfCareDue;
                            documentOfCare.TradeContract.DutyOfCareDue = documentOfCare.DateTo;
                            if (charge)
                            {
                                documentOfCare.PreviousDutyOfCarePaymentDue = contract.DutyOfCarePaymentDue;
                                documentOfCare.TradeContract.DutyOfCarePaymentDue = documentOfCare.DateTo;
                            }
                        }
                        documentOfCare.TradeContract.DutyOfCareCharge = documentOfCare.PriceAtRun;
                        break;
                    // Skip Level
                    case DutyOfCareType.Skip:
                        // Skip level follows the same date rules on the skip order.
                        var skip = dc.SkipOrders.SingleOrDefault(a => a.Id == referenceId);
                        documentOfCare.DOCRef = skip.OrderNo + "-" + GetYearIdentifier(fromDate, dc);
                        if (periodType == (char)PeriodType.Month)
                        {
                            documentOfCare.PreviousDutyOfCarePaymentDue = skip.DutyOfCarePaymentDue;
                            documentOfCare.SkipOrder.DutyOfCarePaymentDue = documentOfCare.DateTo.Value.AddDays(1);
                        }
                        else
                        {
                            documentOfCare.PreviousDutyOfCareDue = skip.DutyOfCareDue;
                            documentOfCare.SkipOrder.DutyOfCareDue = documentOfCare.DateTo;
                            if (charge)
                            {
                                documentOfCare.PreviousDutyOfCarePaymentDue = skip.DutyOfCarePaymentDue;
                                documentOfCare.SkipOrder.DutyOfCarePaymentDue = documentOfCare.DateTo;
                            }
                        }
                        documentOfCare.SkipOrder.DutyOfCareCharge = documentOfCare.PriceAtRun;
                        break;
                }
                // Second save, for references, previous dates and parent dates.
                dc.SubmitChanges();

                switch (dOCType)
                {
                    // Site level
                    case DutyOfCareType.Site:
                        // The account is taken from the site's first account link that has no
                        // EndDate. It is null when there is no such link or the link has no
                        // account.
                        if (charge)
                        {
                            TransactionHelper.CreateTransaction(documentOfCare.Id, EventType.DutyOfCareCharge, SingleChargeType.DutyOfCareAddressCharge, new TransactionHelper.TransactionParamaters { AddressId = documentOfCare.AddressId, AccountId = documentOfCare.Address.AccountAddresses.FirstOrDefault(a => !a.EndDate.HasValue) == null || documentOfCare.Address.AccountAddresses.FirstOrDefault(a => !a.EndDate.HasValue).Account == null ? (int?)null : documentOfCare.Address.AccountAddresses.FirstOrDefault(a => !a.EndDate.HasValue).Account.Id }, username, dc, dcImage);
                        }

                        //WEB
                        if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc), false) && documentOfCare.Address != null && documentOfCare.Address.AccountAddresses.FirstOrDefault(a => !a.EndDate.HasValue) != null && documentOfCare.Address.AccountAddresses.FirstOrDefault(a => !a.EndDate.HasValue).Account != null && documentOfCare.Address.AccountAddresses.FirstOrDefault(a => !a.EndDate.HasValue).Account.WebEnabled)
                        {
                            // Sent only when the portal setting is on and that same open account
                            // link points at a web-enabled account.
                            WebPortalHelper.SendDutyOfCare(documentOfCare.Id, username, dc);
                            WebPortalHelper.SendAddress((int)documentOfCare.AddressId, username, dc);
                        }


                        // Create Document Line Items
                        SetDocumentItems(documentOfCare, username, ModuleType, dc);

                        // The address is read again to pass every linked trade contract id on.
                        // Both branches make the same call, and periodType decides inside which
                        // dates move.
                        var dbAddress = dc.Addresses.SingleOrDefault(a => a.Id == referenceId);
                        if (periodType == (char)PeriodType.Month)
                        {
                            UpdateTradeContractDutyOfCarePaymentDueForAddress(dbAddress.TradeContracts.Select(t => t.Id).ToList(), documentOfCare.DateTo, charge, periodType, dc);
                        }
                        else
                        {
                            UpdateTradeContractDutyOfCarePaymentDueForAddress(dbAddress.TradeContracts.Select(t => t.Id).ToList(), documentOfCare.DateTo, charge, periodType, dc);
                        }

                        break;
                    // Contract Level
                    case DutyOfCareType.Contract:
                        // Charge billed to the trade contract's account and address.
                        if (charge)
                        {
                            TransactionHelper.CreateTransaction(documentOfCare.Id, EventType.DutyOfCareCharge, SingleChargeType.DutyOfCareCharge, new TransactionHelper.TransactionParamaters { AccountId = documentOfCare.TradeContract.AccountId, AddressId = documentOfCare.TradeContract.AddressId }, username, dc, dcImage);
                        }

                        //WEB
                        if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc), false) && documentOfCare.TradeContract != null && documentOfCare.TradeContract.Account != null && documentOfCare.TradeContract.Account.WebEnabled)
                        {
                            // Sent only when the contract's account is web-enabled.
                            WebPortalHelper.SendDutyOfCare(documentOfCare.Id, username, dc);
                            WebPortalHelper.SendTradeContract((int)documentOfCare.ContractId, username, dc);
                        }

                        break;
                    // Skip Level
                    case DutyOfCareType.Skip:
                        // Charge billed to the skip order's account and address.
                        if (charge)
                        {
                            TransactionHelper.CreateTransaction(documentOfCare.Id, EventType.DutyOfCareCharge, SingleChargeType.DutyOfCareSkipCharge, new TransactionHelper.TransactionParamaters { AccountId = documentOfCare.SkipOrder.AccountId, AddressId = documentOfCare.SkipOrder.AddressId }, username, dc, dcImage);
                        }
                        //WEB
                        if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc), false) && documentOfCare.SkipOrder != null && documentOfCare.SkipOrder.Account != null && documentOfCare.SkipOrder.Account.WebEnabled)
                        {
                            WebPortalHelper.SendDutyOfCare(documentOfCare.Id, username, dc);
                            // SkipOrderId.Value is set here, because the record was created with
                            // the Skip type.
                            WebPortalHelper.SendSkipOrder(documentOfCare.SkipOrderId.Value, username, dc);
                        }

                        break;
                }

                

                // The id returned is the one assigned by the first save. Failures are passed on by
                // the catch below.
                return documentOfCare.Id;
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        /// <summary>
        /// Moves the duty of care dates of the site's trade contracts on to the new site level DOC.
        /// </summary>
        private static void UpdateTradeContractDutyOfCarePaymentDueForAddress(List<int> tradeContractIds, DateTime? dateTo, bool charge, char periodType, ZalroniaDataContext dc)
        {
            // Contains on the id list becomes a database IN query. An empty list matches no
            // contracts, and SubmitChanges still runs.
            var tradeContracts = dc.TradeContracts.Where(t => tradeContractIds.Contains(t.Id)).ToList();

            if (tradeContracts != null)
            {
                foreach (var tc in tradeContracts)
                {
                    // Monthly moves only the payment date, to the day after dateTo, so 30 June
                    // gives 1 July. dateTo must have a value here.
                    if (periodType == (char)PeriodType.Month)
                    {
                        tc.DutyOfCarePaymentDue = dateTo.Value.AddDays(1);
                    }
                    else
                    {
                        // Non-monthly copies dateTo to the due date, and copies it to the payment
                        // date as well when a charge was raised.
                        tc.DutyOfCareDue = dateTo;
                        if (charge)
                        {
                            tc.DutyOfCarePaymentDue = dateTo;
                        }
                    }
                }

                // One save covers every changed contract.
                dc.SubmitChanges();
            }

            
        }
    }
}
