/*
 * Applies a mobile disposal-complete message to the skip job it carries. It copies the disposal
 * outlet, waste type, disposal ticket number, KG unit of sale, EWC code, weights, print-out and
 * notes onto the job. Each step looks up referenced rows through the shared data context and
 * writes to the application log; changes and problems are also appended to a result text builder.
 * Changes are submitted once, after all steps. The collected text is then recorded as a SEND
 * history entry against the job, and against its order's account and address when a skip order
 * exists.
 */
using System.Linq;
using System.Text;
using Zalronia.Core;
using FenbeNia.Messaging.ZalroniaLive.Skips;
using FenbeNia.Messaging;
using FenbeNia.External;
using FenbeNia;
using Zalronia.DataBase;

namespace Zalronia.MobileMessageServer.MessageProcessing.ZalroniaLive.Skips
{
    class DisposalCompleteMessageProcessor
    {
        /// <summary>
        /// The job is taken from message.skipJob rather than looked up, and SkipJobId appears only
        /// in log text. No step here calls SubmitChanges itself; the single call runs after all of
        /// them.
        /// </summary>
        internal static void Zalronia_ZalroniaLiveSkip_Mobile_DisposalComplete(Zalronia_ZalroniaLiveSkip_Mobile_DisposalComplete message, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // Kilograms per tonne: the net weight arrives in kg and TippQty is stored as the
            // weight divided by this, e.g. 2500 kg becomes 2500 / 1000 tonnes.
            int conversion = 1000;
            // Collects the lines for the job's history entry written after SubmitChanges; "already
            // set" notes go to the application log only.
            var resultLog = new StringBuilder();

            if (message.skipJob != null)
            {
                WelteBexLogHelper.Log.InfoFormat("Recording disposal on SkipJob Id {0} (Ticket No {1}). " +
                    "TimeOnDisposalSite: {2} TimeOffDisposalSite: {3} DisposalOutletId: {4} DisposalTicketNumber: {5} " +
                    "WasteTypeId: {6} NetWeight: {7} Kg",
                    message.SkipJobId, message.skipJob.TicketNo, message.TimeOnDisposalSite, message.TimeOffDisposalSite, message.DisposalOutletId, message.DisposalTicketNumber,
                    message.WasteTypeId, message.NetWeight);

                // This line is appended whenever a job exists, so the history text checked after
                // SubmitChanges is never empty in that case.
                resultLog.AppendLine(string.Format("SkipJob Ticket {0} DISPOSED. TimeOnDisposalSite: {1} TimeOffDisposalSite: {2}. ",
                    message.skipJob.TicketNo, message.TimeOnDisposalSite, message.TimeOffDisposalSite));


                // SingleOrDefault returns null for an unknown outlet Id and throws if more than
                // one outlet shares the Id.
                var disposalOutlet = dc.Outlets.SingleOrDefault(o => o.Id == message.DisposalOutletId);
                if (disposalOutlet != null)
                {
                    // First assignment, a different outlet and the same outlet are logged
                    // differently, but each case ends with the message's outlet written to the
                    // job.
                    if (!message.skipJob.TippOutletId.HasValue)
                    {
                        var txt = string.Format("TippOutlet: {0} ({1}). ", disposalOutlet.Code, disposalOutlet.Id);
                        WelteBexLogHelper.Log.Info(txt);
                        resultLog.AppendLine(txt);
                    }
                    else if (disposalOutlet.Id != message.skipJob.TippOutletId)
                    {
                        // Fetches only the old outlet's code for the log text, and yields the
                        // default value if no outlet has the old Id.
                        var codeExisting = dc.Outlets.Where(o => o.Id == message.skipJob.TippOutletId).Select(o => o.Code).SingleOrDefault();

                        var txt = string.Format("Handheld changed TippOutletId from {0} ({1}) to {2} ({3}). ", 
                            message.skipJob.TippOutletId, codeExisting, disposalOutlet.Id, disposalOutlet.Code);
                        WelteBexLogHelper.Log.Info(txt);
                        resultLog.AppendLine(txt);
                    }
                    else
                    {
                        WelteBexLogHelper.Log.InfoFormat("TippOutletId already set to '{0}'.", disposalOutlet.Id);
                    }

                    message.skipJob.TippOutletId = disposalOutlet.Id;
                }
                else
                {
                    // An unknown outlet leaves TippOutletId unchanged, and the remaining steps
                    // still run.
                    var txt = string.Format("Unable to set TippOutletId on SkipJob. Outlet Id '{0}' does not exist. ", message.DisposalOutletId);
                    WelteBexLogHelper.Log.Warn(txt);
                    resultLog.AppendLine(txt);
                }

                // WasteType
                var product = dc.Products.FirstOrDefault(p => p.Id == message.WasteTypeId);
                // The waste type is a Products row. If the Id is unknown, FirstOrDefault gives
                // null and the job's tip waste type stays as it was.
                if (product != null)
                {
                    // A product not flagged as a waste type only produces a warning; it is still
                    // assigned below.
                    if (!product.WasteType)
                    {
                        var txt = string.Format("ProductId {0} ({1}) is not a waste type. (Product.WasteType = false)", product.Id, product.Description);
                        WelteBexLogHelper.Log.Warn(txt);
                        resultLog.AppendLine(txt);
                    }

                    string log;
                    if (message.skipJob.TippWasteTypeId.HasValue)
                    {
                        if (message.skipJob.TippWasteTypeId != product.Id)
                        {
                            log = string.Format("Changing SkipJob.TippWasteTypeId from {0} to {1} ({2}). ",
                                message.skipJob.TippWasteTypeId,
                                product.Id,
                                product.Description);
                        }
                        else
                        {
                            log = string.Format("TippWasteType: {0} ({1}). ", product.Code, product.Description);
                        }
                    }
                    else
                    {
                        log = string.Format("TippWasteType: {0} ({1}). ", product.Code, product.Description);
                    }
                    WelteBexLogHelper.Log.Info(log);
                    resultLog.AppendLine(log);

                    message.skipJob.TippWasteTypeId = product.Id;

                    // Compares the reported waste type with the job's WasteTypeId, not with the
                    // TippWasteTypeId just set, so the email goes out on each such message while
                    // they differ.
                    if (message.WasteTypeId != message.skipJob.WasteTypeId)
                    {
                        // The email is sent only when this setting is enabled; false is passed to
                        // CastAsBool as the default.
                        if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting ("mobilewasteconfirmationdiffalertenable", dc), false))
                        {
                            CompleteTicketMessageProcessor.SendJobWasteDifferenceEmail(message.skipJob, product.Code, user, dc);
                        }
                    }

                }
                else
                {
                    var txt = string.Format("There is no Product (WasteType) with Id {0}. The waste type does not exist. ", message.WasteTypeId);
                    WelteBexLogHelper.Log.Warn(txt);
                    resultLog.AppendLine(txt);
                }

                // A blank ticket number never clears an existing TippTicketNo; only a non-blank
                // value overwrites it.
                if (!string.IsNullOrWhiteSpace(message.DisposalTicketNumber))
                {
                    if (string.IsNullOrWhiteSpace(message.skipJob.TippTicketNo))
                    {
                        var txt = string.Format("SkipJob.TippTicketNo '{0}'. ", message.DisposalTicketNumber);
                        WelteBexLogHelper.Log.Warn(txt);
                        resultLog.AppendLine(txt);
                    }
                    else if (message.skipJob.TippTicketNo != message.DisposalTicketNumber)
                    {
                        var txt = string.Format("Changing SkipJob.TippTicketNo from '{0}' to '{1}'. ", message.skipJob.TippTicketNo, message.DisposalTicketNumber);
                        WelteBexLogHelper.Log.Warn(txt);
                        resultLog.AppendLine(txt);
                    }

                    message.skipJob.TippTicketNo = message.DisposalTicketNumber;
                }
                else
                {
                    var txt = string.Format("No disposal ticket number (TippTicketNo) was recorded. ");
                    WelteBexLogHelper.Log.Warn(txt);
                    resultLog.AppendLine(txt);
                }

                string kgCode = "KG";
                // The tip unit of sale is set to the KG unit whenever that code resolves, matching
                // the kilogram weights below.
                var unitOfSaleIdKG = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(kgCode, dc);
                if (unitOfSaleIdKG.HasValue)
                {
                    // Lifted nullable comparison: a job with no unit of sale (null) differs from
                    // the KG Id and is updated, while an equal Id is left alone and not logged.
                    if (message.skipJob.TippUnitOfSaleId != unitOfSaleIdKG)
                    {
                        var txt = string.Format("Setting tip unit of sale to 'KG'. Changing SkipJob.TippUnitOfSaleId from '{0}' to '{1}'.",
                            message.skipJob.TippUnitOfSaleId, unitOfSaleIdKG);
                        WelteBexLogHelper.Log.Warn(txt);
                        resultLog.AppendLine(txt);
                        message.skipJob.TippUnitOfSaleId = unitOfSaleIdKG;
                    }
                }
                else
                {
                    var txt = string.Format("Unable to set SkipJob.TippUnitOfSaleId. There is no UnitOfSale with code 'KG'.");
                    WelteBexLogHelper.Log.Info(txt);
                    resultLog.AppendLine(txt);
                }

                // The EWC code is optional. With no Id, EWCConfCode is not touched, and a missing
                // row or empty code only logs a warning.
                if (message.EWCCodeId.HasValue)
                {
                    var ewcCode = dc.EWCCodes.FirstOrDefault(e => e.Id == message.EWCCodeId);
                    if (ewcCode != null && !string.IsNullOrEmpty(ewcCode.Code))
                    {
                        message.skipJob.EWCConfCode = ewcCode.Code;
                    }
                    else
                    {
                        var txt = string.Format("Unable to set SkipJob.EWCConfCode because no ewc code found.", message.EWCCodeId);
                        WelteBexLogHelper.Log.Warn(txt);
                        resultLog.AppendLine(txt);
                    }
                }

                // A zero or negative net weight skips every weight field, including tare and
                // gross, and the charge recalculation.
                if (message.NetWeight > 0)
                {
                    message.skipJob.TipTareWeight = message.TareWeight;
                    message.skipJob.TipGrossWeight = message.GrossWeight;
                    message.skipJob.TippWeight = message.NetWeight;
                    if (message.skipJob.TippWeight > 0)
                        message.skipJob.TippQty = message.skipJob.TippWeight / conversion;

                    // External skip - set customer charges based on weighbridge tonnages
                    if (message.skipJob.SkipOrder != null)
                    {
                        // Recalculates customer charges from the weights just copied, so it must
                        // run after them.
                        ExternalSkipHelper.ApplyTippingAndSurcharge(message.skipJob, dc);
                    }
                    else
                    {
                        var txt = string.Format("The SkipJob does not have a SkipOrder order associated with it.");
                        WelteBexLogHelper.Log.Info(txt);
                        resultLog.AppendLine(txt);
                    }
                }
                else
                {
                    var txt = string.Format("No weight information was available.");
                    WelteBexLogHelper.Log.Info(txt);
                    resultLog.AppendLine(txt);
                }
                // print out
                if (!string.IsNullOrEmpty(message.PrintOut))
                {
                    WelteBexLogHelper.Log.InfoFormat("Storing disposal ticket print out from mobile.");
                    // Stored as a document keyed by the job Id string, under the
                    // DisposalTicketPrint store type.
                    MobilePrintOutHelper.StoreTicketPrintAsDocument("DisposalTicketPrint", message.skipJob.Id.ToString(), StoreType.DisposalTicketPrint, message.PrintOut, user, dc);
                }

                // Non-empty notes replace DisposalNotes outright; empty notes leave the existing
                // ones in place.
                if (!string.IsNullOrEmpty(message.Notes))
                {
                    message.skipJob.DisposalNotes = message.Notes;
                }

                // Both branches write the same history entry and differ only in whether the driver
                // name is passed. The formatted text goes to the application log, not into
                // resultLog.
                if (message.MetaData != null)
                {
                    var txt = string.Format("Disposal completed by {0} at {1:HH:mm} on {1:dd/MM/yyyy}", message.MetaData.DriverName, message.TimeOffDisposalSite);
                    WelteBexLogHelper.Log.Info(txt);
                    LoggedDataHelper.Log(Zalronia.Core.LogAction.UPDATE, "Disposal completed ", null, null, message.skipJob.Id.ToString(), LogType.SKIPJOB, message.MetaData.DriverName, dc, false);
                }
                else
                {
                    var txt = string.Format("Disposal completed at {0:HH:mm} on {0:dd/MM/yyyy}", message.TimeOffDisposalSite);
                    WelteBexLogHelper.Log.Info(txt);
                    LoggedDataHelper.Log(Zalronia.Core.LogAction.UPDATE, "Disposal completed ", null, null, message.skipJob.Id.ToString(), LogType.SKIPJOB, dc, false);
                }
            }
            else
            {
                var txt = string.Format("SkipJob Id {0} does not exist.", message.SkipJobId);
                WelteBexLogHelper.Log.Info(txt);
                resultLog.AppendLine(txt);
            }

            // Runs even when the job is missing, and comes before the history entry below.
            dc.SubmitChanges();

            var txtLogAction = resultLog.ToString();
            // Because the header line is always appended when a job exists, this acts as a
            // null-job check.
            if (!string.IsNullOrWhiteSpace(txtLogAction) && message.skipJob != null)
            {
                // With a skip order, the entry is also tied to its account and address. Either way
                // it is attributed to DriverHandheldActual.
                if (message.skipJob.SkipOrder != null)
                {
                    LoggedDataHelper.Log(Zalronia.Core.LogAction.SEND, txtLogAction, message.skipJob.SkipOrder.AccountId, message.skipJob.SkipOrder.AddressId, message.skipJob.Id.ToString(),
                        LogType.SKIPJOB, message.skipJob.DriverHandheldActual, dc, false);
                }
                else
                {
                    LoggedDataHelper.Log(Zalronia.Core.LogAction.SEND, txtLogAction, null, null, message.skipJob.Id.ToString(),
                        LogType.SKIPJOB, message.skipJob.DriverHandheldActual, dc, false);
                }
            }
        }    
    }
}
