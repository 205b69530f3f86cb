/*
 * Creates and removes duty of care records and the run trackers that group them. A caller creates
 * a tracker with CreateDocTracker and then calls CreateDutyofCare for each skip order, trade
 * contract or address in the run. Each CreateDutyofCare call first looks for an overlapping
 * record. It then either declines, continues from where that record ends, or starts a fresh period
 * that the rolling-year settings may move to the entity's due date. DeleteRunTracker soft-deletes
 * a run and undoes it: it reverts uninvoiced charges and the due dates each record had replaced,
 * withdraws still-active queued emails, and pushes changes to the web portal for web-enabled
 * accounts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.Core;
using Zalronia.Core.Transaction;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;
using EventType = Zalronia.Core.Transaction.EventType;

namespace FenbeNia.Modules.DutyOfCare
{
  public partial class DutyofCareHelper
    {
      /// <summary>
      /// Create duty of care for skip,trade or address
      /// Duty of care records will be created for the previous year if one already exists
      /// </summary>
      public static DOCReturnObject CreateDutyofCare(long referenceId, OperationJobType ModuleType, DateTime fromDate, DateTime toDate, string refNo,
         decimal runPrice, bool includeAddress, int trackerId, char periodType, bool charge, bool advance, bool existingDocsChargeUptoEndDate, string username,
          DutyOfCareType dOCType, Zalronia.DataBase.ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
      {
          // Stays null when a branch returns before CreateDoc is called, so a caller can tell from
          // Id alone that nothing was written.
          int? docId;
          docId = null;

          // Never reassigned in this method, so every returned object carries an empty
          // AddressName.
          string address = "";

          //New logic Created to resolve minus docs: Do not create a new duty of care if one already exists for the period
          Zalronia.DataBase.DutyofCare existingDoc = dc.DutyofCares.Where(d => d.Deleted == false && ((d.DateFrom <= fromDate && d.DateTo >= fromDate) ||
                 (d.DateFrom <= toDate && d.DateTo >= toDate) || (d.DateFrom <= fromDate && d.DateTo <= toDate && d.DateTo > fromDate)) &&
                     (dOCType == DutyOfCareType.Address ? d.AddressId == referenceId : dOCType == DutyOfCareType.Trade ? d.ContractId == referenceId : dOCType == DutyOfCareType.Skip ? d.SkipOrderId == referenceId : false) &&
                     d.PeriodType == (int)periodType).OrderByDescending(d => d.DateTo).FirstOrDefault();

          //check for existing year - if they exist then extend to end of current year 
          //unless the setting in config is set to zalronia config === Rolling Year
          if (existingDoc != null && (existingDoc.DateTo >= toDate ||(!AppConfig.Value.Skip.RollingYear && !advance)))
          {
              return new DOCReturnObject
              {
                  CreatedDoc = false,
                  AddressName = address
              };
          }
          else if (existingDoc != null)
          {
              // Reached only when a record overlaps but ends before toDate, and either rolling
              // year is on or the run is an advance run.
              switch (periodType)
              {
                  case 'M'://monthly need to create a new record
                      // Example: the existing record ends on the 15th, and the run asks for the
                      // 1st to the 31st. The new record then spans the 15th to the 31st, starting
                      // at the same instant the old one ended rather than the day after.
                      if (existingDoc.DateTo > fromDate)
                      {
                          fromDate = existingDoc.DateTo.Value;
                      }
                      docId = CreateDoc(referenceId, refNo, ModuleType, fromDate, toDate, runPrice, trackerId, periodType, charge, username, dOCType, dc, dcImage);

                      return new DOCReturnObject
                      {
                          Id = docId,
                          FromDate = fromDate,
                          ToDate = toDate,
                          ExtendedDoc = true,
                          AddressName = address
                      };
                  case 'Y': //yearly an update to existing record to period+1 year for yearly
                  default:
                      // Any period type other than 'M' is handled as yearly. The new record starts
                      // where the old one ended and by default ends at the requested toDate.
                      DateTime existingDocFromDate = existingDoc.DateTo.Value;
                      DateTime existingDocToDate = toDate;

                      // Skipped when the old record ends on the 1st or rolling year is on. In that
                      // case the new record starts exactly at the old end instant.
                      if ((existingDoc.DateTo.Value.Day != 1) && !AppConfig.Value.Skip.RollingYear)
                      {
                          // Moves to the following day and drops the time of day by formatting and
                          // reparsing the date. Example: an old record ending on the 31st of a
                          // month at 23:59 gives a start of the 1st of the next month at 00:00.
                          DateTime start = Convert.ToDateTime((existingDoc.DateTo.Value.AddDays(1).ToShortDateString()) + " 00:00:00");
                          existingDocFromDate = start;
                      }

                      // With existingDocsChargeUptoEndDate false, the caller's toDate is ignored
                      // and the new record runs a full year from its start. With it true, the
                      // record ends at the run's toDate.
                      if (!existingDocsChargeUptoEndDate)
                      {
                          existingDocToDate = existingDocFromDate.AddYears(1);
                      }

                      docId = CreateDoc(referenceId, refNo, ModuleType, existingDocFromDate, existingDocToDate, runPrice, trackerId, periodType, charge, username, dOCType, dc, dcImage);

                      return new DOCReturnObject
                      {
                          Id = docId,
                          FromDate = existingDocFromDate,
                          ToDate = existingDocToDate,
                          ExtendedDoc = true,
                          AddressName = address
                      };
              }
          }
          // No overlapping record exists. With the rolling-year setting on, the period is
          // re-anchored on the entity's own dates and made exactly one year long.
          if (dOCType == DutyOfCareType.Address)
          {
              Address addr = dc.Addresses.FirstOrDefault(a => a.Id == referenceId);
              // The address branch reads the Trade rolling-year setting rather than the Skip one.
              // If DutyOfCareDue is null, the caller's fromDate is kept but toDate is still reset
              // to one year after it.
              if (AppConfig.Value.Trade.RollingYear && addr != null)
              {
                  if (addr.DutyOfCareDue != null)
                  {
                      fromDate = addr.DutyOfCareDue.Value;
                  }
                  toDate = fromDate.AddYears(1);
              }
          }
          else if (dOCType == DutyOfCareType.Trade)
          {
              // Order of preference for the start: the contract's DutyOfCareDue, then its
              // StartDate, then the caller's fromDate. Example: a due date of the 1st of April
              // gives a span from that day to the 1st of April a year later.
              TradeContract tc = dc.TradeContracts.FirstOrDefault(a => a.Id == referenceId);
              if (AppConfig.Value.Trade.RollingYear && tc != null)
              {
                  if (tc.DutyOfCareDue != null)
                  {
                      fromDate = tc.DutyOfCareDue.Value;
                  }
                  else if (tc.StartDate != null)
                  {
                      fromDate = tc.StartDate.Value;
                  }
                  toDate = fromDate.AddYears(1);
              }
          }
          else if (dOCType == DutyOfCareType.Skip)
          {
              // Order of preference for the start: DutyOfCareDue, then the order's
              // CreatedUserDate, then the caller's fromDate.
              SkipOrder so = dc.SkipOrders.FirstOrDefault(a => a.Id == referenceId);
              if (AppConfig.Value.Skip.RollingYear && so != null)
              {
                  if (so.DutyOfCareDue != null)
                  {
                      fromDate = (DateTime)so.DutyOfCareDue;
                  }
                  else if (so.CreatedUserDate != null)
                  {
                      fromDate = so.CreatedUserDate.Value;
                  }
                  toDate = fromDate.AddYears(1);
              }
          }

          // This is the only path that reports ExtendedDoc as false, marking a fresh period rather
          // than a continuation of an existing record.
          docId = CreateDoc(referenceId, refNo, ModuleType, fromDate, toDate, runPrice, trackerId, periodType, charge, username, dOCType, dc, dcImage);

          return new DOCReturnObject
              {
                  Id = docId,
                  FromDate = fromDate,
                  ToDate = toDate,
                  ExtendedDoc = false,
                  AddressName = address
              };
      }

      /// <summary>
      /// Create duty of care for customer or trade
      /// Duty of care records will be created for the previous year if one already exists
      /// </summary>
      public static DOCReturnObject CreateDutyofCare(long referenceId, DateTime fromDate, DateTime toDate, string refNo,
         decimal runPrice, bool includeAddress, int trackerId, char periodType, bool charge, bool advance, bool existingDocsChargeUptoEndDate, string username,
          DutyOfCareType DOCType, Zalronia.DataBase.ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
      {
          // Forwards with the Customer module type to the contract-only overload, which matches
          // existing records by ContractId whatever dOCType says.
          return CreateDutyofCare(OperationJobType.Customer, referenceId, fromDate, toDate, refNo, runPrice, includeAddress, trackerId, periodType, charge, advance,
              existingDocsChargeUptoEndDate, username, DOCType, dc, dcImage);
      }

      /// <summary>
      /// Create duty of care for customer or trade
      /// Duty of care records will be created for the previous year if one already exists
      /// </summary>
      public static DOCReturnObject CreateDutyofCare(OperationJobType ModuleType,long referenceId, DateTime fromDate, DateTime toDate, string contractRef,
        decimal runPrice, bool includeAddress, int trackerId, char periodType, bool charge, bool advance, bool existingDocsChargeUptoEndDate, string username, DutyOfCareType dOCType, 
          Zalronia.DataBase.ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
      {
          int? docId;
          docId = null;

          // Always empty in the result, as in the overload above.
          string address = "";

          //Do not create a new duty of care if one already exists for the period
          Zalronia.DataBase.DutyofCare existingDoc = dc.DutyofCares.Where(d => d.Deleted == false && ((d.DateFrom <= fromDate && d.DateTo >= fromDate) ||
             (d.DateFrom <= toDate && d.DateTo >= toDate) || (d.DateFrom <= fromDate && d.DateTo <= toDate && d.DateTo > fromDate)) &&
                 d.ContractId == referenceId && d.PeriodType == (int)periodType).OrderByDescending(d => d.DateTo).FirstOrDefault();

          //check for existing year - if they exist then extend to end of current year unless the setting in config is set to zalronia config === Rolling Year
          if (existingDoc != null && (existingDoc.DateTo >= toDate ||(!AppConfig.Value.Trade.RollingYear && !advance)))
          {
              return new DOCReturnObject
              {
                  CreatedDoc = false,
                  AddressName = address
              };
          }
          else if (existingDoc != null)
          {
              switch (periodType)
              {
                  case 'M'://monthly need to create a new record
                      // Same continuation as the general overload: the new record starts at the
                      // instant the existing one ends, if that is after fromDate.
                      if (existingDoc.DateTo > fromDate)
                      {
                          fromDate = existingDoc.DateTo.Value;
                      }
                      // Calls the CreateDoc overload that takes no module type, so ModuleType has
                      // no effect on what this overload writes.
                      docId = CreateDoc(referenceId, contractRef, fromDate, toDate, runPrice, trackerId, periodType, charge, username, dOCType, dc, dcImage);

                      return new DOCReturnObject
                      {
                          Id = docId,
                          FromDate = fromDate,
                          ToDate = toDate,
                          ExtendedDoc = true,
                          AddressName = address
                      };
                  case 'Y': //yearly an update to existing record to period+1 year for yearly
                  default:
                      DateTime existingDocFromDate = existingDoc.DateTo.Value;
                      DateTime existingDocToDate = toDate;

                      // Moves a start that is not on the 1st to midnight of the following day,
                      // unless trade rolling year is on.
                      if ((existingDoc.DateTo.Value.Day != 1) && !AppConfig.Value.Trade.RollingYear)
                      {
                          DateTime start = Convert.ToDateTime((existingDoc.DateTo.Value.AddDays(1).ToShortDateString()) + " 00:00:00");
                          existingDocFromDate = start;
                      }

                      // A full year from the start, unless the caller asked to charge only up to
                      // the run's end date.
                      if (!existingDocsChargeUptoEndDate)
                      {
                          existingDocToDate = existingDocFromDate.AddYears(1);
                      }

                      docId = CreateDoc(referenceId, contractRef, existingDocFromDate, existingDocToDate, runPrice, trackerId, periodType, charge, username, dOCType, dc, dcImage);

                      return new DOCReturnObject
                      {
                          Id = docId,
                          FromDate = existingDocFromDate,
                          ToDate = existingDocToDate,
                          ExtendedDoc = true,
                          AddressName = address
                      };
              }
          }

          // With trade rolling year on, the start becomes DutyOfCareDue, else StartDate, else the
          // caller's date, and the end is one year later.
          TradeContract tc = dc.TradeContracts.FirstOrDefault(a => a.Id == referenceId);
          if (AppConfig.Value.Trade.RollingYear && tc != null)
          {
              if (tc.DutyOfCareDue != null)
              {
                  fromDate = tc.DutyOfCareDue.Value;
              }
              else if (tc.StartDate != null)
              {
                  fromDate = tc.StartDate.Value;
              }
              toDate = fromDate.AddYears(1);
          }

          docId = CreateDoc(referenceId, contractRef, fromDate, toDate, runPrice, trackerId, periodType, charge, username, dOCType, dc, dcImage);

          return new DOCReturnObject
          {
              Id = docId,
              FromDate = fromDate,
              ToDate = toDate,
              ExtendedDoc = false,
              AddressName = address
          };
      }

      /// <summary>
      /// Create a duty run tracker for a complete run.
      /// </summary>
      public static Zalronia.DataBase.DocRunTracker CreateDocTracker(int? outletId, string username, DateTime fromDate, DateTime toDate, char periodType, Zalronia.DataBase.ZalroniaDataContext dc)
      {
          // Records the run under the Customer module type.
          return CreateDocTracker(OperationJobType.Customer, outletId, username, fromDate, toDate, periodType, dc);
      }

      /// <summary>
      /// Create a duty run tracker for a complete run.
      /// </summary>
      public static Zalronia.DataBase.DocRunTracker CreateDocTracker(OperationJobType ModuleType,int? outletId, string username, DateTime fromDate, DateTime toDate, char periodType, Zalronia.DataBase.ZalroniaDataContext dc)
      {
          // Created and RunDate each read the clock separately, so they may differ by a few ticks.
          Zalronia.DataBase.DocRunTracker tracker = new Zalronia.DataBase.DocRunTracker
          {
              Created = DateTime.Now,
              CreatedBy = username
          };

          tracker.RunDate = DateTime.Now;
          tracker.UserStarted = username;
          tracker.FromDate = fromDate;
          tracker.ToDate = toDate;
          tracker.OutletId = outletId;
          // The tracker is marked completed the moment it is created, before any duty of care
          // records are attached to it.
          tracker.Completed = true;
          tracker.PeriodType = periodType;
          tracker.ModuleTypeId = (int)ModuleType;

          dc.DocRunTrackers.InsertOnSubmit(tracker);
          // Submitting here gives the tracker its database Id, which callers need as the trackerId
          // passed to CreateDutyofCare.
          dc.SubmitChanges();

          return tracker;
      }
      /// <summary>
      /// Get the duty of care ids belonging to a run tracker.
      /// </summary>
      public static List<int> GetRunTrackerDocIds(int trackerId, Zalronia.DataBase.ZalroniaDataContext dc)
      {
          Zalronia.DataBase.DocRunTracker tracker = dc.DocRunTrackers.FirstOrDefault(a => a.Id == trackerId);
          // An unknown trackerId skips this branch and falls through to the plain query below.
          if (tracker != null && tracker.PeriodType == 'U')
          {
              // Runs of period type 'U' reach their records through the unsigned link rows. The
              // result excludes a link if either the link or its duty of care is deleted, and is
              // ordered by when each link was created.
              return dc.DutyofCareUnsigneds.Where(a => a.Deleted == false && a.DutyofCare != null && a.DutyofCare.Deleted == false && a.DocRunTrackerId == trackerId).OrderBy(a => a.Created).Select(a => a.DutyofCareId.Value).ToList();
          }
          else
          {
              // Other runs select directly on DocRunTrackerId, with no ordering applied.
              return  dc.DutyofCares.Where(a => a.Deleted == false && a.DocRunTrackerId == trackerId).Select(a => a.Id).ToList();
          }
      }

      /// <summary>
      /// Soft-deletes a run and each of its duty of care records that can still be reverted, then
      /// withdraws the run's queued emails. The mail cleanup and the final submit also run when no
      /// tracker matches runId.
      /// </summary>
      public static void DeleteRunTracker(int runId, string username, Zalronia.DataBase.ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore)
      {
          Zalronia.DataBase.DocRunTracker tracker = dc.DocRunTrackers.SingleOrDefault(a => a.Id == runId);

          if (tracker != null)
          {
              // The portal setting gates only the trade-contract branch below. Skip and address
              // records check their account's WebEnabled flag directly.
              bool webPortalEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc), false);
              tracker.Deleted = true;
              tracker.LastModified = DateTime.Now;
              tracker.LastModifedBy = username;
              foreach (Zalronia.DataBase.DutyofCare doc in tracker.DutyofCares)
              {
                  bool isWebEnabled;
                  // A record is classed by the first link found, in the order trade contract, skip
                  // order, address. With the portal setting off, a trade record with no skip order
                  // or address link gets false.
                  if (webPortalEnabled && doc.TradeContract != null)
                  {
                      isWebEnabled = doc.TradeContract.Account == null ? false : doc.TradeContract.Account.WebEnabled;
                  }
                  else if (doc.SkipOrder != null)
                  {
                      isWebEnabled = doc.SkipOrder.Account == null ? false : doc.SkipOrder.Account.WebEnabled;
                  }
                  else if (doc.Address != null)
                  {
                      // For an address, the account comes from its first address-account link with
                      // no end date. If that link or its account is missing, the record is not
                      // web-enabled.
                      isWebEnabled = doc.Address.AccountAddresses.FirstOrDefault(a => a.EndDate == null) == null ? false : 
                          doc.Address.AccountAddresses.FirstOrDefault(a => a.EndDate == null).Account == null ? false :
                          doc.Address.AccountAddresses.FirstOrDefault(a => a.EndDate == null).Account.WebEnabled;
                  }
                  else
                  {
                      isWebEnabled = false;
                  }

                  // Looks for the charge raised for this record: a transaction of the duty of care
                  // event type whose CollectionId is the record's Id.
                  Zalronia.DataBase.Transaction t = dc.Transactions.FirstOrDefault(a => a.EventTypeId == (int)EventType.DutyofCare && a.CollectionId == doc.Id);
                  if (t != null)//transaction for charge
                  {
                      Zalronia.DataBase.TransactionItem ti = t.TransactionItems.FirstOrDefault(a => !a.Deleted);
                      // Only the first non-deleted item is checked. If it is already on an
                      // invoice, or there is no live item, the record, transaction and due dates
                      // are all left untouched.
                      if (ti != null && (ti.InvoiceId == null))//not sent on invoice, only then can we revert the changes including transactions and item lines
                      {
                          doc.Deleted = true;
                          doc.LastModified = DateTime.Now;
                          doc.LastModifiedBy = username;

                          //Clear Transaction and transaction items
                          t.Deleted = true;
                          t.LastModified = DateTime.Now;
                          t.LastModifiedBy = username;
                          ti.Deleted = true;
                          ti.LastModified = DateTime.Now;
                          ti.LastModifiedBy = username;

                          //Revert DOC dates to what they were before the doc record was created.
                          if (doc.TradeContract != null)
                          {
                              // For trade and skip records, a due date is restored only when a
                              // previous value was saved. The address branch below restores both
                              // dates even when the saved value is null.
                              if (doc.PreviousDutyOfCarePaymentDue != null)
                                  doc.TradeContract.DutyOfCarePaymentDue = doc.PreviousDutyOfCarePaymentDue;

                              if (doc.PreviousDutyOfCareDue != null)
                                  doc.TradeContract.DutyOfCareDue = doc.PreviousDutyOfCareDue;
                          }
                          else if (doc.SkipOrder != null)
                          {
                              if (doc.PreviousDutyOfCarePaymentDue != null)
                                  doc.SkipOrder.DutyOfCarePaymentDue = doc.PreviousDutyOfCarePaymentDue;

                              if (doc.PreviousDutyOfCareDue != null)
                                  doc.SkipOrder.DutyOfCareDue = doc.PreviousDutyOfCareDue;
                          }
                          //update address only if its address docs
                          else if (doc.Address != null)
                          {
                              doc.Address.DutyOfCarePaymentDue = doc.PreviousDutyOfCarePaymentDue ?? null;
                              doc.Address.DutyOfCareDue = doc.PreviousDutyOfCareDue ?? null;

                              // Every trade contract linked to the address gets the same previous
                              // dates, and the record's items are soft-deleted.
                              RollBackTradeContractDOCDatesForAddress(doc.Address.TradeContracts.Select(a => a.Id).ToList(), doc.PreviousDutyOfCarePaymentDue, doc.PreviousDutyOfCareDue, dc);
                              DeleteDutyOfCareFromTracker(doc.Id, username, dc);
                          }

                          // Submitted per record, so records handled before a failure stay
                          // deleted.
                          dc.SubmitChanges();

                          //If Web is enabled send transaction deleted
                          if (isWebEnabled)
                          {
                              // Sends the deleted transaction to the portal, and only after the
                              // deletion has been saved.
                              FenbeNia.External.WebPortal.WebPortalHelper.SendTransaction(t.Id, false, username, dc, dcStore, t);
                          }
                      }
                  }
                  else
                  {
                      // With no charge transaction, the record is deleted outright. Unlike the
                      // charged path, this path does not stamp LastModified or LastModifiedBy.
                      doc.Deleted = true;
                      //Revert DOC dates to what they were before the doc record was created.
                      if (doc.TradeContract != null)
                      {
                          if (doc.PreviousDutyOfCarePaymentDue != null)
                              doc.TradeContract.DutyOfCarePaymentDue = doc.PreviousDutyOfCarePaymentDue;

                          if (doc.PreviousDutyOfCareDue != null)
                              doc.TradeContract.DutyOfCareDue = doc.PreviousDutyOfCareDue;
                      }
                      else if (doc.SkipOrder != null)
                      {
                          if (doc.PreviousDutyOfCarePaymentDue != null)
                              doc.SkipOrder.DutyOfCarePaymentDue = doc.PreviousDutyOfCarePaymentDue;

                          if (doc.PreviousDutyOfCareDue != null)
                              doc.SkipOrder.DutyOfCareDue = doc.PreviousDutyOfCareDue;
                      }
                      //update address only if its address docs
                      else if (doc.Address != null)
                      {
                          doc.Address.DutyOfCarePaymentDue = doc.PreviousDutyOfCarePaymentDue ?? null;
                          doc.Address.DutyOfCareDue = doc.PreviousDutyOfCareDue ?? null;

                          RollBackTradeContractDOCDatesForAddress(doc.Address.TradeContracts.Select(a => a.Id).ToList(), doc.PreviousDutyOfCarePaymentDue, doc.PreviousDutyOfCareDue, dc);
                          DeleteDutyOfCareFromTracker(doc.Id, username, dc);
                      }

                      dc.SubmitChanges();
                  }

                  //trade and skip doc's will have been a transaction so sending on Web. For Address docs no transactions are created.
                  if (isWebEnabled)
                  {
                      // Runs for each web-enabled record linked to a trade contract, including one
                      // kept above because its charge was already invoiced.
                      if (doc.TradeContract != null)
                      {
                          FenbeNia.External.WebPortal.WebPortalHelper.SendDutyOfCare(doc.Id, username, dc);
                          FenbeNia.External.WebPortal.WebPortalHelper.SendTradeContract((int)doc.ContractId, username, dc, doc.TradeContract);
                      }
                  }
              }
          }
          //Delete Email records for Monthly Email Send
          Zalronia.DataBase.MailRunTracker mailRunTracker = dc.MailRunTrackers.FirstOrDefault(a => a.Deleted == false && a.DutyOfCareRunTrackerId == runId);
          // The mail tracker is found by the duty of care run's Id. Only its non-deleted queued
          // emails are considered.
          if (mailRunTracker != null)
          {
              bool hasDeletedEmails = false;
              foreach (Zalronia.DataBase.MailQue mq in mailRunTracker.MailQues.Where(a => a.Deleted == false))
              {
                  // An email no longer in the Active status is left as it is and sets the flag.
                  // Active emails are soft-deleted.
                  if (mq.Status != (int)MailStatus.Active)
                  {
                      hasDeletedEmails = true;
                  }
                  else
                  {
                      mq.Deleted = true;
                      mq.LastModified = DateTime.Now;
                      mq.LastModifiedBy = username;
                  }
              }

              //if there are none sent or in any other status we delete the run tracker
              if (!hasDeletedEmails)
              {
                  mailRunTracker.Deleted = true;
                  mailRunTracker.LastUpdated = DateTime.Now;
                  mailRunTracker.LastUpdatedBy = username;
              }
          }

          // Saves the tracker flag and the mail changes. Per-record changes were already submitted
          // inside the loop.
          dc.SubmitChanges();
      }

      /// <summary>
      /// Sets trade contract's duty of care contract payment / invoice dates for all associated trade contracts, for a specific address.
      /// </summary>
      private static void RollBackTradeContractDOCDatesForAddress(List<int> tradeContractIds, DateTime? previousDutyOfCarePaymentDue, DateTime? previousDutyOfCareDue, Zalronia.DataBase.ZalroniaDataContext dc)
      {
          // Loads every contract whose Id is in the list in one query. An empty list loads none,
          // but SubmitChanges still runs.
          List<Zalronia.DataBase.TradeContract> tradeContracts = dc.TradeContracts.Where(t => tradeContractIds.Contains(t.Id)).ToList();

          if (tradeContracts != null)
          {
              foreach (Zalronia.DataBase.TradeContract tc in tradeContracts)
              {
                  // Overwrites both dates on each contract, clearing them when the previous value
                  // is null.
                  tc.DutyOfCarePaymentDue = previousDutyOfCarePaymentDue ?? null;
                  tc.DutyOfCareDue = previousDutyOfCareDue ?? null;
              }
              dc.SubmitChanges();
          }
      }

      /// <summary>
      /// Once dutyOfCare record is deleted, clear it's association with the run tracker.
      /// </summary>
      private static void DeleteDutyOfCareFromTracker(int id, string username, Zalronia.DataBase.ZalroniaDataContext dc)
      {
          // Soft-deletes each item row of the given record and stamps the user and time on it.
          // Nothing on the tracker itself is changed.
          List<Zalronia.DataBase.DutyOfCareItem> docItems = dc.DutyOfCareItems.Where(a => a.DOCId == id).ToList();

          if(docItems != null)
          {
              foreach (Zalronia.DataBase.DutyOfCareItem doc in docItems)
              {
                  doc.LastModified = DateTime.Now;
                  doc.LastModifiedBy = username;
                  doc.Deleted = true;
              }
          }
          dc.SubmitChanges();
      }

      /// <summary>
      /// Delete a duty of care
      /// </summary>
      public static void DeleteDutyOfCare(int docId, string username, Zalronia.DataBase.ZalroniaDataContext dc)
      {
          // Forwards with the Customer module type to the overload that takes one.
          DeleteDutyOfCare(docId, OperationJobType.Customer, username, dc);
      }
    }
}
