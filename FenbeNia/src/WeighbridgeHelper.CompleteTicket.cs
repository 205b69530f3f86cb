/*
 * Completes a weighbridge ticket: it loads the job by id, records signatures, completion or
 * bad-debt status, off-site time, batch ticket number and payout details, and saves them. It then
 * takes one branch by the job's first linked record (skip job, material job, RMC job, or none) to
 * push weights, totals and notes into that job, complete it, and raise transactions or an invoice.
 * Stock entries for the outlet may be posted afterwards, and a loading ticket message may be sent
 * at the end. Every step shares one data context, `dc`, and the steps depend on `SubmitChanges`
 * calls placed between them. The returned result holds the completion flag, email details, invoice
 * id and any trade round links.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenbeNia
{
    public partial class WeighbridgeHelper
    {
        /// <summary>
        /// Returns a result whose `Complete` flag is false if the job is missing, deleted or
        /// already at status 1 or 8. `badDebt` together with `bdName`, `bdTel` and `bdNotes`
        /// switches the job to the bad-debt path. `outletBatchTicketNo` can override the outlet
        /// batch number. `hazFull` sends skip jobs to the haz waste update and turns off stock
        /// control. `dcImage` may be null. `wSetting` supplies most switches, but some are read
        /// directly through `SettingsHelper.LoadSetting`.
        /// </summary>
        public static WeighbridgeHelper.WeighbridgeJobComplete CompleteTicket(long id, byte[] signOperator, byte[] signDriver, string carrierId, string user, bool badDebt, string bdName, string bdTel, string bdNotes, string outletBatchTicketNo, bool isTradeModuleInstalled, WeighbridgeHelper.WeighbridgeCompleteSettings wSetting, Zalronia.DataBase.ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage, FenbeNia.Messaging.ZalroniaMessageContext mc, bool hazFull = false)
        {
            // Divisor for the percent case of the stock component financial value, where NettTotal
            // / 100 × ValueOf gives the share of the line value.
            int percentDivisor = 100;
            // Set to true only when loading-list messaging is on and the job is outgoing or linked
            // to a material job. The material branch reads it before calling `SetMatJobId`.
            bool loadingListEnabled = false;
            FenbeNia.Messaging.LoadingListSendCommandData loadingListSendCommandData = null;
            // The LINQ to SQL command timeout is in seconds, so each query and submit here gets up
            // to 600 seconds. Completion can touch transactions, invoices and stock in one call.
            dc.CommandTimeout = 600;
            if (dcImage != null)
                dcImage.CommandTimeout = 600;
            // When true, numbered checkpoint entries (P1, P2, P3, P4-x) are written to the logged
            // data so a stalled completion can be traced to its last step.
            bool extendedLogging = wSetting.ExtendedLogging;
            // All flags start false. Only a branch that finishes its work sets `Complete`, so a
            // missing or already completed job returns this unchanged object.
            WeighbridgeHelper.WeighbridgeJobComplete weighbridgeJobComplete = new WeighbridgeHelper.WeighbridgeJobComplete() { Complete = false, SendEmail = false, SendMaterialEmail = false };
            // Soft-deleted jobs are excluded, so a deleted ticket id behaves the same as an
            // unknown one.
            Zalronia.DataBase.WeighbridgeJob weighbridgeJob = dc.WeighbridgeJobs.Where(a => a.Id == id && !a.Deleted).FirstOrDefault();
            if (weighbridgeJob != null)
            {
                // Both the mobile messenger switch and the loading-list switch must be on.
                // Otherwise the command data is cleared and no loading ticket can be sent at the
                // end.
                if (ServiceSettingsHelper.GetSettingsInstance(false, dc).EnableMobileMessengerServerMessages && ServiceSettingsHelper.GetSettingsInstance(false, dc).MobileEnableLoadingList)
                {
                    // Direction is stored as a nullable int, so the `Out` enum value is converted
                    // to int for the comparison. A null direction counts as not outgoing.
                    bool isOutgoing = weighbridgeJob.Direction.HasValue && weighbridgeJob.Direction.Value == Zalronia.Core.ExtensionMethods.ToInt32(Zalronia.Core.Modules.Weighbridge.Direction.Out, default(int?));
                    // If messaging is on but the job is neither outgoing nor linked to a material
                    // job, the command data stays null and nothing is sent at the end.
                    if (isOutgoing || weighbridgeJob.MaterialJobId.HasValue)
                    {
                        loadingListSendCommandData = new FenbeNia.Messaging.LoadingListSendCommandData();
                        loadingListEnabled = true;
                        loadingListSendCommandData.wbj = weighbridgeJob;
                    }
                }
                else
                {
                    loadingListSendCommandData = null;
                    loadingListEnabled = false;
                }
                // Status 1 is set for normal completion and 8 for bad debt, both below. A job
                // already in either state is skipped entirely, so calling this again does not
                // repeat ledger, transaction or invoice side effects.
                if (weighbridgeJob.Status != 1 && weighbridgeJob.Status != 8)
                {
                    // Null signatures leave any existing stored signature in place rather than
                    // clearing it.
                    if (signOperator != null)
                        weighbridgeJob.OperatorSignature = signOperator;
                    if (signDriver != null)
                        weighbridgeJob.DriverSignature = signDriver;
                    // Stays empty on the normal path. On the bad-debt path it holds the
                    // outstanding amount text that the branch logs quote as "unpaid …".
                    string outstanding = "";
                    if (!badDebt)
                    {
                        weighbridgeJob.Status = new int?(1);
                    }
                    else
                    {
                        weighbridgeJob.Status = new int?(8);
                        weighbridgeJob.BadDebt = true;
                        weighbridgeJob.BadDebtContact = bdName;
                        weighbridgeJob.BadDebtTel = bdTel;
                        weighbridgeJob.BadDebtNotes = bdNotes;
                        // Fetches the job's payment position so the bad-debt ledger entry is
                        // written for the outstanding value. If no check result comes back, the
                        // value is 0 and the text is "0".
                        WeighbridgeHelper.PreCompletePaymentCheckOut paymentCheckOut = badDebt ? WeighbridgeHelper.CheckJobPaymentStatus(id, dc, user) : null;
                        decimal? outstandingValue = new decimal?(paymentCheckOut != null ? paymentCheckOut.OutstandingValue : 0.0M);
                        outstanding = paymentCheckOut != null ? paymentCheckOut.Outstanding : "0";
                        // Records the bad debt against the job's account with the current time and
                        // the ticket number as reference. The other ids are passed as empty
                        // nullables.
                        LedgerHelper.InsertActivity(Zalronia.Core.LedgerActType.BadDebt, new DateTime?(DateTime.Now), new long?(), new long?(), weighbridgeJob.AccountId, outstandingValue, bdNotes, weighbridgeJob.TicketNo.ToString(), new long?(), user, dc);
                    }
                    DateTime? overrideDate = weighbridgeJob.OverrideDate;
                    // Off-site time is stored as text. An override date takes priority over the
                    // current time, so back-dated tickets keep their back date here.
                    weighbridgeJob.TimeOffSite = overrideDate.HasValue ? overrideDate.ToString() : DateTime.Now.ToString();
                    weighbridgeJob.LastModified = new DateTime?(DateTime.Now);
                    weighbridgeJob.LastModifiedBy = user;
                    // The carrier override is always assigned, so a null `carrierId` clears any
                    // earlier override.
                    weighbridgeJob.CarrierIdOverride = carrierId;
                    // Batch numbering applies only to outlets flagged for batch ticket numbers. If
                    // no number is supplied and none is stored, the next one is allocated. If a
                    // different number is supplied, the outlet counter is moved to it. If the
                    // supplied number is empty but one is already stored, or the supplied number
                    // equals the stored one, nothing changes.
                    if (weighbridgeJob.OutletId.HasValue && OutletHelper.IsOutletUsingBatchTicketNos(weighbridgeJob.Outlet.Code, dc))
                    {
                        if (string.IsNullOrEmpty(outletBatchTicketNo) && string.IsNullOrEmpty(weighbridgeJob.BatchTicketNo))
                        {
                            weighbridgeJob.BatchTicketNo = OutletHelper.GetNextBatchTicketNo(weighbridgeJob.Outlet.Code, user, dc).ToString();
                            // The message joins code and number with no separator, for example
                            // "Outlet: W1BatchTicketNo: 42".
                            LogHelper.Log(Zalronia.Core.LogAction.Create, "Outlet: " + weighbridgeJob.Outlet.Code + "BatchTicketNo: " + weighbridgeJob.BatchTicketNo, new int?(), new int?(), weighbridgeJob.Id.ToString(), Zalronia.Core.LogType.Weighbridge, dc);
                        }
                        else if (!string.IsNullOrEmpty(outletBatchTicketNo) && weighbridgeJob.BatchTicketNo != outletBatchTicketNo)
                        {
                            LogHelper.Log(Zalronia.Core.LogAction.Update, "Old: " + weighbridgeJob.BatchTicketNo + " New: " + outletBatchTicketNo, new int?(), new int?(), weighbridgeJob.Id.ToString(), Zalronia.Core.LogType.Weighbridge, dc);
                            // The supplied number must parse as an int. `Convert.ToInt32` throws
                            // on non-numeric text before the job's number is changed.
                            OutletHelper.UpdateBatchTicketNo(weighbridgeJob.Outlet.Code, Convert.ToInt32(outletBatchTicketNo), user, dc);
                            weighbridgeJob.BatchTicketNo = outletBatchTicketNo;
                        }
                    }
                    // Payout details are captured only for buy outlets and only when the setting
                    // is on. Account and address ids are passed as strings to the lookup.
                    if (wSetting.SaveBankDetailsOnComplete && weighbridgeJob.OutletId.HasValue && OutletHelper.IsOutletBuy(weighbridgeJob.OutletId.Value, dc))
                    {
                        FenbeNia.Finance.Payment.PaymentHelper.PayOutDetails payOutDetails = FenbeNia.Finance.Payment.PaymentHelper.RetrievePayOutDetails(weighbridgeJob.AccountId.ToString(), weighbridgeJob.AddressId.ToString(), dc);
                        if (payOutDetails != null)
                        {
                            // Only non-empty values overwrite the stored fields, and each is
                            // encrypted with the Rijndael helper before being stored on the
                            // ticket.
                            if (!string.IsNullOrEmpty(payOutDetails.PaymentOutAccountNo))
                                weighbridgeJob.PaymentOutAccountNo = Encryption.RijndaelHelper.Encrypt(payOutDetails.PaymentOutAccountNo);
                            if (!string.IsNullOrEmpty(payOutDetails.PaymentOutSortCode))
                                weighbridgeJob.PaymentOutAccountSortCode = Encryption.RijndaelHelper.Encrypt(payOutDetails.PaymentOutSortCode);
                        }
                        // An existing payout type is kept. Otherwise the address default wins over
                        // the account default, and the payout date is stamped only if one of them
                        // yielded a type.
                        if (string.IsNullOrEmpty(weighbridgeJob.PaymentOutType))
                        {
                            if (weighbridgeJob.Address != null && weighbridgeJob.Address.PaymentTypeOutDefaultId.HasValue)
                            {
                                weighbridgeJob.PaymentOutType = FenbeNia.Finance.Payment.PaymentHelper.GetPaymentType(weighbridgeJob.Address.PaymentTypeOutDefaultId.Value);
                            }
                            else
                            {
                                if (weighbridgeJob.Account != null && weighbridgeJob.Account.PaymentTypeOutDefaultId.HasValue)
                                    weighbridgeJob.PaymentOutType = FenbeNia.Finance.Payment.PaymentHelper.GetPaymentType(weighbridgeJob.Account.PaymentTypeOutDefaultId.Value);
                            }
                            if (!string.IsNullOrEmpty(weighbridgeJob.PaymentOutType))
                                weighbridgeJob.PaymentOutDate = new DateTime?(DateTime.Now);
                        }
                    }
                    // Persists status, signatures, bad-debt fields, batch number and payout
                    // details before the job total is recalculated by id and before any branch
                    // reads the job back.
                    dc.SubmitChanges();
                    LoggedDataHelper.Log(Zalronia.Core.LogAction.Update, "Weighbridge Job Complete, ticketno " + weighbridgeJob.TicketNo.ToString(), weighbridgeJob.AccountId, weighbridgeJob.AddressId, id.ToString(), Zalronia.Core.LogType.Weighbridge, dc, true);
                    WeighbridgeHelper.CalculateWeighbirdgeJobTotal(weighbridgeJob.Id, dc);
                    if (extendedLogging)
                        LoggedDataHelper.Log(Zalronia.Core.LogAction.Update, "P1 Weighbridge, ticketno " + weighbridgeJob.TicketNo.ToString(), weighbridgeJob.AccountId, weighbridgeJob.AddressId, id.ToString(), Zalronia.Core.LogType.Weighbridge, dc, true);
                    // The branches are exclusive and checked in order: skip job, then material
                    // job, then RMC job, then a standalone ticket. A job linked to both a skip job
                    // and a material job takes only the skip path.
                    if (weighbridgeJob.SkipJobId.HasValue)
                    {
                        // With `hazFull` set, the skip ticket fill, transaction, bad-debt status
                        // and disposal message are all bypassed, and only the haz waste stream
                        // items are updated. The call still reports `Complete`.
                        if (!hazFull)
                        {
                            WeighbridgeHelper.FillSkipTicketDetails(weighbridgeJob, dc, user);
                            FenbeNia.Transactions.TransactionHelper.CreateTransaction(new long?(weighbridgeJob.Id), Zalronia.Core.Transaction.EventType.WeighbridgeTicket, Zalronia.Core.SingleChargeType.None, new FenbeNia.Transactions.TransactionHelper.TransactionParamaters(), user, dc, dcImage);
                            if (badDebt)
                            {
                                // Status 8 mirrors the bad-debt status on the linked skip job. Its
                                // log entry is filed under the skip job id, not the ticket id.
                                weighbridgeJob.SkipJob.Status = 8;
                                LoggedDataHelper.Log(Zalronia.Core.LogAction.Update, "Job set to bad debt status, unpaid " + outstanding, weighbridgeJob.AccountId, weighbridgeJob.AddressId, weighbridgeJob.SkipJobId.ToString(), Zalronia.Core.LogType.SkipJob, dc, true);
                            }
                            FenbeNia.External.ExternalMQSkipHelper.SendDisposalComplete(weighbridgeJob.Id, user, dc, mc);
                        }
                        else
                            FenbeNia.Modules.Haz.HazWasteJobsHelper.UpdateHazWasteStreamItems(weighbridgeJob, user, dc);
                        weighbridgeJobComplete.Complete = true;
                    }
                    else if (weighbridgeJob.MaterialJobId.HasValue)
                    {
                        // The weighbridge private notes are appended to the material job's notes,
                        // with a blank-line separator when the material notes are not empty. Any
                        // copy of the existing material notes inside the weighbridge notes is
                        // removed first. Example: material "A", weighbridge "A check seal" gives
                        // "A\n\n check seal", not a second "A".
                        if (!string.IsNullOrWhiteSpace(weighbridgeJob.NotesPrivate) && wSetting.AppendPvtNotesToJobs)
                        {
                            string separator = "";
                            if (!string.IsNullOrEmpty(weighbridgeJob.MaterialJob.NotesPrivate))
                                separator = "\n\n";
                            weighbridgeJob.MaterialJob.NotesPrivate = weighbridgeJob.MaterialJob.NotesPrivate + separator + (!string.IsNullOrWhiteSpace(weighbridgeJob.MaterialJob.NotesPrivate) ? weighbridgeJob.NotesPrivate.Replace(weighbridgeJob.MaterialJob.NotesPrivate, "") : weighbridgeJob.NotesPrivate);
                        }
                        if (extendedLogging)
                            LoggedDataHelper.Log(Zalronia.Core.LogAction.Update, "P2 Weighbridge, ticketno " + weighbridgeJob.TicketNo.ToString(), weighbridgeJob.AccountId, weighbridgeJob.AddressId, id.ToString(), Zalronia.Core.LogType.Weighbridge, dc, true);
                        // Links the material job back to this ticket before its items are
                        // synchronised and it is completed.
                        weighbridgeJob.MaterialJob.WeighbridgeJobId = new long?(weighbridgeJob.Id);
                        // For type 7 jobs the payment totals are not copied here. Other types copy
                        // them rounded to 2 places with `Math.Round`'s default banker's rounding,
                        // so 12.345 becomes 12.34 and a missing value becomes 0.
                        if (weighbridgeJob.Type != 7)
                        {
                            weighbridgeJob.MaterialJob.PaymentTotal = new decimal?(weighbridgeJob.PaymentTotal.HasValue ? Math.Round(weighbridgeJob.PaymentTotal.Value, 2) : 0.0M);
                            weighbridgeJob.MaterialJob.PaymentVatt = new decimal?(weighbridgeJob.PaymentVatt.HasValue ? Math.Round(weighbridgeJob.PaymentVatt.Value, 2) : 0.0M);
                            weighbridgeJob.MaterialJob.PaymentNett = new decimal?(weighbridgeJob.PaymentNett.HasValue ? Math.Round(weighbridgeJob.PaymentNett.Value, 2) : 0.0M);
                        }
                        if (loadingListEnabled)
                            loadingListSendCommandData.SetMatJobId(weighbridgeJob.MaterialJobId, dc);
                        // Only waste-in or recycling-in outlets record this ticket as the material
                        // job's tipping ticket and outlet.
                        if (weighbridgeJob.Outlet != null && OutletHelper.IsOutletWasteInOrRecyclingIn(weighbridgeJob.Outlet.Code, dc))
                        {
                            weighbridgeJob.MaterialJob.TippOutletId = weighbridgeJob.OutletId;
                            weighbridgeJob.MaterialJob.TippTicketNo = weighbridgeJob.TicketNo.ToString();
                        }
                        // A non-empty override wins. Otherwise the linked vehicle registration or
                        // driver name is used, and an empty string is used when there is no link.
                        if (!string.IsNullOrEmpty(weighbridgeJob.VehicleOverride))
                            weighbridgeJob.MaterialJob.Vehicle = weighbridgeJob.VehicleOverride;
                        else
                            weighbridgeJob.MaterialJob.Vehicle = weighbridgeJob.Vehicle != null ? weighbridgeJob.Vehicle.Registration : "";
                        if (!string.IsNullOrEmpty(weighbridgeJob.DriverOverride))
                            weighbridgeJob.MaterialJob.Driver = weighbridgeJob.DriverOverride;
                        else
                            weighbridgeJob.MaterialJob.Driver = weighbridgeJob.Driver != null ? weighbridgeJob.Driver.Name : "";
                        // Saves the material job header before its items are matched, created or
                        // completed.
                        dc.SubmitChanges();
                        if (extendedLogging)
                            LoggedDataHelper.Log(Zalronia.Core.LogAction.Update, "P3 Weighbridge, ticketno " + weighbridgeJob.TicketNo.ToString(), weighbridgeJob.AccountId, weighbridgeJob.AddressId, id.ToString(), Zalronia.Core.LogType.Weighbridge, dc, true);
                        // Type 7 pairs only the first non-deleted material item with the first
                        // non-deleted weighbridge item and passes true to the detail update. If
                        // either side has no item, nothing is linked.
                        if (weighbridgeJob.Type == 7)
                        {
                            Zalronia.DataBase.MaterialJobItem materialJobItem = weighbridgeJob.MaterialJob.MaterialJobItems.Where(a => !a.Deleted).FirstOrDefault();
                            Zalronia.DataBase.WeighbridgeJobItem weighbridgeJobItem = weighbridgeJob.WeighbridgeJobItems.Where(a => !a.Deleted).FirstOrDefault();
                            if (materialJobItem != null && weighbridgeJobItem != null)
                            {
                                materialJobItem.WeighbridgeJobItem = weighbridgeJobItem;
                                WeighbridgeHelper.UpdateMaterialItemDetails(materialJobItem, weighbridgeJobItem, true, user, dc);
                            }
                            if (extendedLogging)
                                LoggedDataHelper.Log(Zalronia.Core.LogAction.Update, "P4-1 Weighbridge, ticketno " + weighbridgeJob.TicketNo.ToString(), weighbridgeJob.AccountId, weighbridgeJob.AddressId, id.ToString(), Zalronia.Core.LogType.Weighbridge, dc, true);
                        }
                        else
                        {
                            // Each live weighbridge item is matched to a material item with the
                            // same product, unit and buy-or-sell flag. A new material item is
                            // created when none matches, so two weighbridge lines with the same
                            // keys update the same material item.
                            foreach (Zalronia.DataBase.WeighbridgeJobItem current in dc.WeighbridgeJobItems.Where(a => !a.Deleted && a.WeighbridgeJobId == weighbridgeJob.Id))
                            {
                                Zalronia.DataBase.MaterialJobItem materialJobItem = weighbridgeJob.MaterialJob.MaterialJobItems.Where(a => !a.Deleted && a.ProductId == current.ProductId && a.UnitId == current.UnitId && a.ProductPriceBuyOrSell == current.ProductPriceBuyOrSell).FirstOrDefault();
                                if (materialJobItem == null)
                                {
                                    // `FirstOrDefault` on the projected id yields 0 when the order
                                    // has no matching line. The `wballowmaterialadditems` setting
                                    // also forces 0, so the created item is never tied to an order
                                    // line.
                                    long materialOrderItemId = weighbridgeJob.MaterialJob.MaterialOrder.MaterialOrderItems.Where(a => !a.Deleted && a.ProductId == current.ProductId && a.UnitId == current.UnitId && a.ProductPriceBuyOrSell == current.ProductPriceBuyOrSell).Select(a => a.Id).FirstOrDefault();
                                    if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wballowmaterialadditems", dc), false))
                                        materialOrderItemId = 0L;
                                    if (extendedLogging)
                                        LoggedDataHelper.Log(Zalronia.Core.LogAction.Update, "P4-2-1 Weighbridge, ticketno " + weighbridgeJob.TicketNo.ToString(), weighbridgeJob.AccountId, weighbridgeJob.AddressId, id.ToString(), Zalronia.Core.LogType.Weighbridge, dc, true);
                                    // The weighbridge item's quantity is passed to the new item,
                                    // which is created against the material job and this
                                    // weighbridge item.
                                    materialJobItem = MaterialJobHelper.CreateJobItemFromWeighbridge(weighbridgeJob.MaterialJobId.Value, new long?(materialOrderItemId), current.Id, current.QtyUnits, user, dc);
                                }
                                if (materialJobItem != null)
                                {
                                    if (extendedLogging)
                                        LoggedDataHelper.Log(Zalronia.Core.LogAction.Update, "P4-2-3 Weighbridge, ticketno " + weighbridgeJob.TicketNo.ToString(), weighbridgeJob.AccountId, weighbridgeJob.AddressId, id.ToString(), Zalronia.Core.LogType.Weighbridge, dc, true);
                                    WeighbridgeHelper.UpdateMaterialItemDetails(materialJobItem, current, false, user, dc);
                                }
                                if (extendedLogging)
                                    LoggedDataHelper.Log(Zalronia.Core.LogAction.Update, "P4-2 Weighbridge, ticketno " + weighbridgeJob.TicketNo.ToString(), weighbridgeJob.AccountId, weighbridgeJob.AddressId, id.ToString(), Zalronia.Core.LogType.Weighbridge, dc, true);
                            }
                        }
                        // Passed to the material job completion. It becomes false when the
                        // material job was created by the weighbridge or when
                        // `wbautocompletematerialticket` is on, and stays true otherwise.
                        bool autoComplete = true;
                        if (weighbridgeJob.MaterialJob.CreatedByWeighbridge || SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbautocompletematerialticket", dc), false))
                            autoComplete = false;
                        // When syncing is on, every material item linked to a deleted weighbridge
                        // item is deleted, with "SyncWBwithMJ" plus the user as the reason.
                        if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbsyncweighbridgeitemswithmaterialitems", dc), false))
                        {
                            foreach (Zalronia.DataBase.WeighbridgeJobItem weighbridgeJobItem in weighbridgeJob.WeighbridgeJobItems.Where(a => a.Deleted && a.MaterialJobItem != null))
                            {
                                MaterialJobHelper.DeleteJobItem(weighbridgeJobItem.MaterialJobItemId.Value, "SyncWBwithMJ " + user, dc);
                            }
                        }
                        if (extendedLogging)
                            LoggedDataHelper.Log(Zalronia.Core.LogAction.Update, "P4-3 Weighbridge, ticketno " + weighbridgeJob.TicketNo.ToString(), weighbridgeJob.AccountId, weighbridgeJob.AddressId, id.ToString(), Zalronia.Core.LogType.Weighbridge, dc, true);
                        // The material job completion supplies the email flag, address and invoice
                        // id copied into the result. The weighbridge ticket itself does not raise
                        // an invoice on this path.
                        MaterialJobHelper.MaterialJobComplete materialJobComplete = MaterialJobHelper.Complete(weighbridgeJob.MaterialJobId.Value, user, autoComplete, false, new long?(), dc, dcImage);
                        if (extendedLogging)
                            LoggedDataHelper.Log(Zalronia.Core.LogAction.Update, "P4-4 Weighbridge, ticketno " + weighbridgeJob.TicketNo.ToString(), weighbridgeJob.AccountId, weighbridgeJob.AddressId, id.ToString(), Zalronia.Core.LogType.Weighbridge, dc, true);
                        weighbridgeJobComplete.SendEmail = materialJobComplete.SendEmail;
                        weighbridgeJobComplete.EmailAddress = materialJobComplete.EmailAddress;
                        weighbridgeJobComplete.InvoiceId = materialJobComplete.InvoiceId;
                        if (extendedLogging)
                            LoggedDataHelper.Log(Zalronia.Core.LogAction.Update, "P4-5 Weighbridge, ticketno " + weighbridgeJob.TicketNo.ToString(), weighbridgeJob.AccountId, weighbridgeJob.AddressId, id.ToString(), Zalronia.Core.LogType.Weighbridge, dc, true);
                        // The bad-debt status is set after completion, so it replaces whatever
                        // status the completion left on the material job.
                        if (badDebt && weighbridgeJob.MaterialJobId.HasValue)
                        {
                            weighbridgeJob.MaterialJob.Status = new int?(8);
                            LoggedDataHelper.Log(Zalronia.Core.LogAction.Update, "Job set to bad debt status, unpaid " + outstanding, weighbridgeJob.AccountId, weighbridgeJob.AddressId, weighbridgeJob.MaterialJobId.ToString(), Zalronia.Core.LogType.MaterialJob, dc, true);
                        }
                        if (weighbridgeJob.MaterialJobId.HasValue && weighbridgeJob.MaterialJob != null)
                            FenbeNia.External.ExternalMaterialJobHelper.SendWeighbridgeComplete(weighbridgeJob, weighbridgeJob.MaterialJob, user, dc, mc);
                        // A transaction is raised for waste-in outlets unless
                        // `wbgeneratematerialwasteintransaction` is off (it defaults to on). It is
                        // raised for recycling-in outlets only if
                        // `wbgeneratematerialrecyclingintransaction` is on (it defaults to off).
                        // It is always raised for type 7 regardless of outlet.
                        bool createTransaction = (weighbridgeJob.Outlet != null && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbgeneratematerialwasteintransaction", dc), true) && OutletHelper.IsOutletWasteIn(weighbridgeJob.Outlet.Code, dc))
                            || (weighbridgeJob.Outlet != null && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbgeneratematerialrecyclingintransaction", dc), false) && OutletHelper.IsRecyclingWasteIn(weighbridgeJob.Outlet.Code, dc))
                            || weighbridgeJob.Type == 7;
                        if (createTransaction)
                            FenbeNia.Transactions.TransactionHelper.CreateTransaction(new long?(weighbridgeJob.Id), Zalronia.Core.Transaction.EventType.WeighbridgeTicket, Zalronia.Core.SingleChargeType.None, new FenbeNia.Transactions.TransactionHelper.TransactionParamaters(), user, dc, dcImage);
                        if (extendedLogging)
                            LoggedDataHelper.Log(Zalronia.Core.LogAction.Update, "P4-6 Weighbridge, ticketno " + weighbridgeJob.TicketNo.ToString(), weighbridgeJob.AccountId, weighbridgeJob.AddressId, id.ToString(), Zalronia.Core.LogType.Weighbridge, dc, true);
                        // This flag comes only from the setting and is independent of the
                        // `SendEmail` flag returned by the material completion.
                        weighbridgeJobComplete.SendMaterialEmail = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("MaterialJobWeighbridgeCompleteEmailEnable", dc), false);
                        weighbridgeJobComplete.Complete = true;
                    }
                    else if (weighbridgeJob.RMCJobId.HasValue)
                    {
                        // This note merge follows the same rule as the material branch, but its
                        // switch is read from the `wbappendprivatenotestojobs` setting instead of
                        // `wSetting`.
                        if (!string.IsNullOrWhiteSpace(weighbridgeJob.NotesPrivate) && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbappendprivatenotestojobs", dc), false))
                        {
                            string separator = "";
                            if (!string.IsNullOrEmpty(weighbridgeJob.RMCJob.NotesPrivate))
                                separator = "\n\n";
                            weighbridgeJob.RMCJob.NotesPrivate = weighbridgeJob.RMCJob.NotesPrivate + separator + (!string.IsNullOrWhiteSpace(weighbridgeJob.RMCJob.NotesPrivate) ? weighbridgeJob.NotesPrivate.Replace(weighbridgeJob.RMCJob.NotesPrivate, "") : weighbridgeJob.NotesPrivate);
                        }
                        weighbridgeJob.RMCJob.WeighbridgeJobId = new long?(weighbridgeJob.Id);
                        // The RMC job always receives the rounded totals, with no type exception,
                        // so 12.345 is stored as 12.34 and a null is stored as 0.
                        weighbridgeJob.RMCJob.PaymentTotal = new decimal?(weighbridgeJob.PaymentTotal.HasValue ? Math.Round(weighbridgeJob.PaymentTotal.Value, 2) : 0.0M);
                        weighbridgeJob.RMCJob.PaymentVatt = new decimal?(weighbridgeJob.PaymentVatt.HasValue ? Math.Round(weighbridgeJob.PaymentVatt.Value, 2) : 0.0M);
                        weighbridgeJob.RMCJob.PaymentNett = new decimal?(weighbridgeJob.PaymentNett.HasValue ? Math.Round(weighbridgeJob.PaymentNett.Value, 2) : 0.0M);
                        if (!string.IsNullOrEmpty(weighbridgeJob.VehicleOverride))
                            weighbridgeJob.RMCJob.Vehicle = weighbridgeJob.VehicleOverride;
                        else
                            weighbridgeJob.RMCJob.Vehicle = weighbridgeJob.Vehicle != null ? weighbridgeJob.Vehicle.Registration : "";
                        if (!string.IsNullOrEmpty(weighbridgeJob.DriverOverride))
                            weighbridgeJob.RMCJob.Driver = weighbridgeJob.DriverOverride;
                        else
                            weighbridgeJob.RMCJob.Driver = weighbridgeJob.Driver != null ? weighbridgeJob.Driver.Name : "";
                        foreach (Zalronia.DataBase.WeighbridgeJobItem current in dc.WeighbridgeJobItems.Where(a => !a.Deleted && a.WeighbridgeJobId == weighbridgeJob.Id))
                        {
                            // RMC items are matched on product and unit only. When no line
                            // matches, the order item id falls back to 0 through `FirstOrDefault`
                            // on the projected id.
                            Zalronia.DataBase.RMCJobItem rmcJobItem = weighbridgeJob.RMCJob.RMCJobItems.Where(a => !a.Deleted && a.ProductId == current.ProductId && a.UnitId == current.UnitId).FirstOrDefault();
                            if (rmcJobItem == null)
                            {
                                long rmcOrderItemId = weighbridgeJob.RMCJob.RMCOrder.RMCOrderItems.Where(a => !a.Deleted && a.ProductId == current.ProductId && a.UnitId == current.UnitId).Select(a => a.Id).FirstOrDefault();
                                rmcJobItem = FenbeNia.Modules.RMC.RMCJobHelper.CreateJobItemFromWeighbridge(weighbridgeJob.RMCJobId.Value, new long?(rmcOrderItemId), current.Id, current.QtyUnits, user, dc);
                            }
                            if (rmcJobItem != null)
                            {
                                // The link is made in both directions, and tare, gross and net
                                // weights with their times, types, users and tallies are copied.
                                // `QtyRecorded` always takes the weighed quantity. `Qty` is only
                                // filled when it was empty, so a quantity keyed earlier is kept.
                                rmcJobItem.WeighbridgeJobItemId = new long?(current.Id);
                                current.RMCJobItemId = new long?(rmcJobItem.Id);
                                rmcJobItem.TareWeight = current.TareWeight;
                                rmcJobItem.TareWeightDateTime = current.TareWeightDateTime;
                                rmcJobItem.TareWeightType = current.TareWeightType;
                                rmcJobItem.TareWeightUser = current.TareWeightUser;
                                rmcJobItem.TareTally = current.TareTally;
                                rmcJobItem.GrossWeight = current.GrossWeight;
                                rmcJobItem.GrossWeightDateTime = current.GrossWeightDateTime;
                                rmcJobItem.GrossWeightType = current.GrossWeightType;
                                rmcJobItem.GrossWeightUser = current.GrossWeightUser;
                                rmcJobItem.GrossTally = current.GrossTally;
                                rmcJobItem.NetWeight = current.NettWeight;
                                rmcJobItem.QtyRecorded = current.QtyUnits;
                                if (!rmcJobItem.Qty.HasValue)
                                    rmcJobItem.Qty = current.QtyUnits;
                                // Each item is saved before the web portal message, which is sent
                                // only when the order's account is web enabled and refers to the
                                // item by id.
                                dc.SubmitChanges();
                                if (rmcJobItem.RMCJob.RMCOrder.Account.WebEnabled)
                                    FenbeNia.External.WebPortal.WebPortalHelper.SendRMCJobItem(rmcJobItem.Id, user, dc, null);
                            }
                        }
                        // When syncing is on, RMC items still linked by id to deleted weighbridge
                        // items are deleted, with "SyncWBwithRMCJ" plus the user as the reason.
                        if (wSetting.SyncWeighbridgeItemsWithRMCItems)
                        {
                            foreach (Zalronia.DataBase.WeighbridgeJobItem weighbridgeJobItem in weighbridgeJob.WeighbridgeJobItems.Where(a => a.Deleted && a.RMCJobItems != null && a.RMCJobItemId.HasValue))
                            {
                                FenbeNia.Modules.RMC.RMCJobHelper.DeleteJobItem(weighbridgeJobItem.RMCJobItemId.Value, "SyncWBwithRMCJ " + user, dc);
                            }
                        }
                        // Status 9 is set and saved before the optional auto-complete, so the RMC
                        // job keeps status 9 when auto-complete is off or the plant has not
                        // finished.
                        weighbridgeJob.RMCJob.Status = new int?(9);
                        dc.SubmitChanges();
                        if (wSetting.RMCAutoCompleteFromWeighbridge)
                        {
                            // Auto-complete runs when the job was never sent to plant, or when it
                            // was sent and has both a completion time and a quantity. A job sent
                            // but with either value missing is left at status 9.
                            bool plantFinished = weighbridgeJob.RMCJob.SentToPlant.HasValue && weighbridgeJob.RMCJob.PlantCompleted.HasValue && weighbridgeJob.RMCJob.PlantQty.HasValue;
                            if (plantFinished || !weighbridgeJob.RMCJob.SentToPlant.HasValue)
                            {
                                FenbeNia.Modules.RMC.RMCJobHelper.RMCJobComplete rmcJobComplete = FenbeNia.Modules.RMC.RMCJobHelper.Complete(weighbridgeJob.RMCJob, user, dc, dcImage);
                                // A null completion result leaves the email and invoice fields of
                                // the result untouched, though `Complete` is still set below.
                                if (rmcJobComplete != null)
                                {
                                    weighbridgeJobComplete.SendEmail = rmcJobComplete.SendEmail;
                                    weighbridgeJobComplete.EmailAddress = rmcJobComplete.EmailAddress;
                                    weighbridgeJobComplete.InvoiceId = rmcJobComplete.InvoiceId;
                                }
                            }
                        }
                        if (badDebt)
                        {
                            weighbridgeJob.RMCJob.Status = new int?(8);
                            LoggedDataHelper.Log(Zalronia.Core.LogAction.Update, "Job set to bad debt status, unpaid " + outstanding, weighbridgeJob.AccountId, weighbridgeJob.AddressId, weighbridgeJob.RMCJobId.ToString(), Zalronia.Core.LogType.RMCJob, dc, true);
                        }
                        weighbridgeJobComplete.Complete = true;
                    }
                    else
                    {
                        // A standalone ticket has no linked job to mark, so the bad-debt entry is
                        // logged against the ticket itself.
                        if (badDebt)
                            LoggedDataHelper.Log(Zalronia.Core.LogAction.Update, "Job set to bad debt status, unpaid " + outstanding, weighbridgeJob.AccountId, weighbridgeJob.AddressId, id.ToString(), Zalronia.Core.LogType.Weighbridge, dc, true);
                        // If any live item has a live customer link, the load is split into
                        // separate transactions per customer, and no transaction or invoice is
                        // created here.
                        if (weighbridgeJob.WeighbridgeJobItems.Any(a => !a.Deleted && a.WeighbridgeJobItemCustomerLinks.Any(t => !t.Deleted)))
                        {
                            WeighbridgeHelper.CreateLoadAnalysisTransactionSeperations(weighbridgeJob.Id, user, dc, dcImage, mc);
                        }
                        else
                        {
                            long? transId = FenbeNia.Transactions.TransactionHelper.CreateTransaction(new long?(weighbridgeJob.Id), Zalronia.Core.Transaction.EventType.WeighbridgeTicket, Zalronia.Core.SingleChargeType.None, new FenbeNia.Transactions.TransactionHelper.TransactionParamaters(), user, dc, dcImage);
                            // An immediate invoice is raised only for cash sales that produced a
                            // transaction, when `invoicecreatecashjobfullpayment` is not off (it
                            // defaults to on), the type is not 4 or 5, and the account is absent
                            // or allows invoices.
                            bool createInvoice = weighbridgeJob.Type != 4 && weighbridgeJob.Type != 5 && weighbridgeJob.CashSale && transId.HasValue && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("invoicecreatecashjobfullpayment", dc), true)
                                && (weighbridgeJob.Account == null || weighbridgeJob.Account.CreateInvoices);
                            if (createInvoice)
                            {
                                // Every item of the new transaction goes on the invoice. Grouping
                                // level 1 is left undefined, and the other grouping options come
                                // from the account, with false or 0 when there is no account.
                                long[] transactionItemIds = dc.TransactionItems.Where(a => a.TransactionId == transId).Select(a => a.Id).ToArray();
                                Zalronia.Core.Invoice.GroupingLevel1 invoiceGrouping = Zalronia.Core.Invoice.GroupingLevel1.Undefined;
                                AddressHelper.GroupingLevel1SubStrings level1SubStrings = AddressHelper.Get_GroupingLevel1SubStrings(weighbridgeJob.Address, null);
                                int? invoiceCategoryId = weighbridgeJob.Account != null ? weighbridgeJob.Account.InvoiceCategoryId : new int?();
                                bool groupLevel2 = weighbridgeJob.Account != null && weighbridgeJob.Account.InvoiceGroupLevel2;
                                bool groupLevel3 = weighbridgeJob.Account != null && weighbridgeJob.Account.InvoiceGroupLevel3;
                                Zalronia.Core.Invoice.OutputGrouping outputGrouping = (Zalronia.Core.Invoice.OutputGrouping)(weighbridgeJob.Account != null ? weighbridgeJob.Account.InvoiceOutputGrouping : 0);
                                string companyCode = "";
                                // The company code comes either from the outlet or from the
                                // account's company, depending on the setting. It is an empty
                                // string when the account or company is missing.
                                if (wSetting.RetrieveCompanyViaOutletForWeighbridge)
                                    companyCode = CompanyHelper.GetCompnayCodeFromOutletId(weighbridgeJob.OutletId, dc);
                                else
                                    companyCode = weighbridgeJob.Account?.Company?.CompanyCode ?? "";
                                FenbeNia.Invoice.InvoiceHelper.InvoiceRunSettings invoiceRunSettings = FenbeNia.Invoice.InvoiceHelper.GetInvoiceRunSettings(SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialtransactioncutofftime", dc), false), dc);
                                // The job `Date` must have a value, because it is read with
                                // `.Value` for all three invoice dates. Reading it when empty
                                // throws before any invoice is made.
                                weighbridgeJobComplete.InvoiceId = FenbeNia.Invoice.InvoiceHelper.CreateInvoiceWithTracker(transactionItemIds, new int?(), weighbridgeJob.AccountId, weighbridgeJob.Date.Value, weighbridgeJob.Date.Value, weighbridgeJob.Date.Value, Zalronia.Core.Invoice.PaymentEventType.Weighbridge, invoiceCategoryId, invoiceGrouping, level1SubStrings, groupLevel2, groupLevel3, outputGrouping, companyCode, weighbridgeJob.ThirdPartyContractNo, user, invoiceRunSettings, dc, dc, dcImage);
                                // Only the first successful, live payment with a positive value is
                                // allocated, and the whole value goes to the new invoice.
                                Zalronia.DataBase.Payment payment = weighbridgeJob.Payments.FirstOrDefault(a => a.Success && a.Value > 0 && !a.Deleted);
                                if (payment != null)
                                {
                                    // Each allocation is "invoiceId|amount". For example, invoice
                                    // 5012 with a payment of 40.00 gives "5012|40.00".
                                    string[] allocations = new string[1]
                                    {
                                        weighbridgeJobComplete.InvoiceId.ToString() + "|" + payment.Value.ToString()
                                    };
                                    FenbeNia.Finance.Payment.PaymentHelper.AllocatePaymentFunds(new long?(payment.Id), new long?(), allocations, user, dc);
                                }
                                weighbridgeJobComplete.EmailAddress = weighbridgeJob.ContactEmail;
                                // An email is flagged only when the ticket has a contact address.
                                weighbridgeJobComplete.SendEmail = !string.IsNullOrEmpty(weighbridgeJob.ContactEmail);
                            }
                        }
                        weighbridgeJobComplete.Complete = true;
                        // Saves the standalone ticket's results before the trade disposal entries,
                        // which look the job up by id.
                        dc.SubmitChanges();
                        if (isTradeModuleInstalled && wSetting.AutoCreateTradeDisposal && weighbridgeJob.VehicleId.HasValue)
                        {
                            // A ticket with a round is posted straight to it. Otherwise the
                            // vehicle's rounds for the override date, then the job date, then
                            // today are searched.
                            if (weighbridgeJob.RoundId.HasValue)
                            {
                                RoundHelper.AddWeighbridgeDisposalEntry(weighbridgeJob.Id, weighbridgeJob.RoundId.Value, user, dc, dcImage);
                            }
                            else
                            {
                                DateTime roundDate = weighbridgeJob.OverrideDate ?? weighbridgeJob.Date ?? DateTime.Today;
                                List<Zalronia.DataBase.Round> rounds = RoundHelper.GetRoundsForVehicleForDate(weighbridgeJob.VehicleId.Value, roundDate, dc);
                                // Exactly one round gets the entry directly. Several rounds return
                                // links in `TradeRounds` so a choice can be made. No rounds means
                                // no entry is added.
                                if (rounds.Count() == 1)
                                    RoundHelper.AddWeighbridgeDisposalEntry(weighbridgeJob.Id, rounds.First().Id, user, dc, dcImage);
                                else if (rounds.Count() > 1)
                                    weighbridgeJobComplete.TradeRounds = WeighbridgeHelper.GenerateTradeDisposalLinks(weighbridgeJob.Id, rounds, user, dc, dcImage);
                            }
                        }
                    }
                    // Stock is posted for every branch except `hazFull` completions, and only when
                    // the job has an outlet and stock control is enabled.
                    if (wSetting.StockControlEnabled && weighbridgeJob.OutletId.HasValue && !hazFull)
                    {
                        List<StockControlHelper.StockEntry> stockItems = new List<StockControlHelper.StockEntry>();
                        bool useLoadNetWeight = wSetting.StockControlUseLoadNetWeight;
                        // Items without a product, unit or quantity are skipped, because each
                        // entry needs all three.
                        foreach (Zalronia.DataBase.WeighbridgeJobItem itm in weighbridgeJob.WeighbridgeJobItems.Where(a => !a.Deleted && a.ProductId.HasValue && a.UnitId.HasValue && a.QtyUnits.HasValue))
                        {
                            int? unitId = new int?(itm.UnitId.Value);
                            decimal qty = itm.QtyUnits.Value;
                            if (useLoadNetWeight)
                            {
                                // A load-based line with a non-zero net weight is posted in the KG
                                // unit instead, as net weight / 1000. For example, 2500 becomes
                                // 2.5. If no KG unit is found, the original unit and quantity are
                                // kept.
                                bool isLoadUnit = itm.NettWeight.HasValue && itm.NettWeight != 0 && itm.UnitOfSale != null && (itm.UnitOfSale.Code == "LOAD" || itm.UnitOfSale.IsLoad);
                                if (isLoadUnit)
                                {
                                    int? kgUnitId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode("KG", dc, true);
                                    if (kgUnitId.HasValue)
                                    {
                                        unitId = new int?(kgUnitId.Value);
                                        qty = Convert.ToDecimal(itm.NettWeight.Value) / 1000M;
                                    }
                                }
                            }
                            // Products without stock control post nothing. Products with live
                            // stock-control components post one entry per component in place of
                            // the product itself.
                            if (itm.Product != null && itm.Product.StockControl)
                            {
                                // The check above tests fewer conditions than this filter. A
                                // product whose stock-control components lack a value, component
                                // id or unit therefore posts nothing at all.
                                if (itm.Product.ProductComponents.Any(a => !a.Deleted && a.IsStockControl))
                                {
                                    foreach (Zalronia.DataBase.ProductComponent productComponent in itm.Product.ProductComponents.Where(a => !a.Deleted && a.IsStockControl && a.ValueOf.HasValue && a.ProductComponentId.HasValue && a.UnitOfSaleId.HasValue))
                                    {
                                        decimal? stockValue = new decimal?(0.0M);
                                        decimal? financialValue = new decimal?(0.0M);
                                        string calculationUnitCode = UnitOfSaleHelper.GetUnitOfSaleCodeFromId(productComponent.StockCalculationUnitId, dc);
                                        // The calculation unit code is compared in lower case.
                                        // "unit" multiplies the quantity by the component value
                                        // and leaves the financial value at 0. Any other or empty
                                        // code is treated as a percentage.
                                        switch (string.IsNullOrEmpty(calculationUnitCode) ? "" : calculationUnitCode.ToLower())
                                        {
                                            case "unit":
                                                stockValue = qty * productComponent.ValueOf;
                                                break;
                                            case "percent":
                                            default:
                                                // For example, qty 2.5 at a component value of 40
                                                // gives 2.5 / 100 × 40 = 1.0 in stock, and a
                                                // NettTotal of 200 gives 200 / 100 × 40 = 80 in
                                                // financial value.
                                                stockValue = qty / 100M * productComponent.ValueOf;
                                                financialValue = itm.NettTotal / percentDivisor * productComponent.ValueOf;
                                                break;
                                        }
                                        stockItems.Add(new StockControlHelper.StockEntry()
                                        {
                                            ProductId = productComponent.ProductComponentId.Value,
                                            UnitId = productComponent.UnitOfSaleId.Value,
                                            Value = stockValue.HasValue ? stockValue.Value : 0.0M,
                                            FinancialValue = financialValue,
                                            BayId = itm.BayId
                                        });
                                    }
                                }
                                else
                                {
                                    // A product without components posts its own id with the
                                    // possibly converted unit and quantity and the full line net
                                    // total.
                                    stockItems.Add(new StockControlHelper.StockEntry()
                                    {
                                        ProductId = itm.ProductId.Value,
                                        UnitId = unitId.Value,
                                        Value = qty,
                                        FinancialValue = itm.NettTotal,
                                        BayId = itm.BayId
                                    });
                                }
                            }
                        }
                        // All entries are posted in one call, keyed by outlet and ticket number.
                        // Nothing is posted when the list is empty.
                        if (stockItems.Count > 0)
                            StockControlHelper.AddStockItems(weighbridgeJob.OutletId.Value, weighbridgeJob.TicketNo.ToString(), stockItems, Zalronia.Core.StockEnteredAt.Weighbridge, new long?(weighbridgeJob.Id), null, user, dc);
                    }
                }
            }
            // The loading ticket is sent only after a successful completion and only when the
            // command data has `SendTheCommand` set to true. A null or false flag sends nothing.
            if (weighbridgeJobComplete.Complete && loadingListSendCommandData != null && loadingListSendCommandData.SendTheCommand.HasValue && loadingListSendCommandData.SendTheCommand.Value)
                FenbeNia.External.ExternalBanksmanHelper.SendLoadingTicketForAWeighbridgeJob(loadingListSendCommandData, dc, mc);
            // The same result object is returned whether the job was completed, already complete
            // or not found. `Complete` tells these cases apart.
            return weighbridgeJobComplete;
        }
    }
}
