/*
 * Applies one set of bulk edits to each selected skip job: it resolves the job by Id, then copies
 * each field whose Apply flag is set. Changes to date, outlet, product, waste type, order number
 * and (when logging is on) notes are written into an HTML change log. When the product changes,
 * prices, tonnage surcharges and payment totals can be recalculated. After each job is saved, the
 * job may be pushed to the web portal and to mobile ops screens. The return value gathers delete
 * errors and the list of updated tickets for the caller to show.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Mvc;
using Zalronia.DataBase;
using Zalronia.Core;
using ZalroniaStoreDatabase;
using FenbeNia.Messaging;

namespace FenbeNia.Modules
{
    public class UpdateJobsForOrderSkipHelper
    {
        /// <summary>
        /// The settings object supplies every client-specific switch read below, such as logging,
        /// zero-price and tonnage rules and the client code.
        /// </summary>
        public UpdateJobsForOrderSkipHelper(UpdateJobsForOrderHelper.Settings settings)
        {
            Settings = settings;
        }

        private UpdateJobsForOrderHelper.Settings Settings { get; set; }

        /// <summary>
        /// Old and new values go into log text that is HTML, so each value is encoded before it is
        /// inserted.
        /// </summary>
        private static string HtmlText(string value)
        {
            return System.Net.WebUtility.HtmlEncode(value);
        }

        /// <summary>
        /// Returns a message string rather than throwing: delete failures become HTML paragraphs,
        /// followed by a plain-text list of the tickets that were selected and found.
        /// </summary>
        public string UpdateJobDetails(UpdateJobsForOrderHelper.UpdateDetails details, List<UpdateJobsForOrderHelper.PageData> data, string user,
           ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore, ZalroniaMessageContext dcMessage)
        {
            string sError = "";
            List<string> ticketsSelectedList = new List<string>();
            List<string> ticketsNotUpdatedList = new List<string>();

            foreach (var jobData in data)
            {
                if (jobData.Selected)
                {
                    // Rows whose Id does not match a job give null here and are passed over
                    // without any message.
                    var jobId = jobData.JobId.ToNullInt64();
                    var sj = dc.SkipJobs.SingleOrDefault(j => j.Id == jobId);
                    if (sj != null)
                    {
                        // The ticket is recorded as updated as soon as the job is found, before
                        // any field is applied.
                        ticketsSelectedList.Add(sj.TicketNo);
                        var sbShiftOrder = new List<string>();
                        // These two opening entries mean the joined log text is never empty, so a
                        // log entry is written for every job found, even when no field changed.
                        sbShiftOrder.Add(string.Format("Skip Ticket {0} updated via 'Update All Jobs'", sj.TicketNo));
                        sbShiftOrder.Add("<blockquote><span class=smallSideTextLeft>");

                        if (details.ApplyJobDate)
                        { 
                            if (!string.IsNullOrWhiteSpace(details.JobDate))
                            {
                                // The old value is logged before it is overwritten, and only when
                                // a date was actually supplied.
                                sbShiftOrder.Add(string.Format("Date: {0:dd/MM/yyyy} To: {1:dd/MM/yyyy}<br />", sj.Date, details.JobDate.ToNullDateTime()));
                                sj.Date = details.JobDate.ToNullDateTime();
                            }
                        }
                        // Time changes are saved but not logged. Because this runs after the date
                        // step, a custom time is joined to the newly applied date.
                        if (details.ApplyTime)
                        { 
                            int? timeType = details.TimeType.ToNullInt32();
                            if(timeType.HasValue)
                            { 
                                sj.TimeType = timeType.Value;
                                sj.Time = details.Time;

                                // For a custom time, the job's short date string and the time text
                                // (for example "14:30") are joined and parsed again, so the time
                                // of day ends up inside Date.
                                if (timeType == (int)TimeType.Custom && sj.Date != null)
                                {
                                    string select = string.Format(sj.Date.Value.ToShortDateString() + " " + sj.Time);
                                    sj.Date = select.ToNullDateTime();
                                }
                                // A slot Id is kept only for slot timing; any other time type
                                // clears it so a stale slot does not remain.
                                if (timeType.Value == (int)TimeType.Slot)
                                {
                                    sj.TimeSlotId = details.TimeSlotId.ToNullInt32();
                                }
                                else
                                {
                                    sj.TimeSlotId = null;
                                }
                            }
                        }
                        if (details.ApplyOutlet && !string.IsNullOrWhiteSpace(details.Outlet))
                        {
                            sbShiftOrder.Add(string.Format("Outlet: {0} To: {1}<br />", HtmlText(sj.Outlet != null ? sj.Outlet.Code : ""), HtmlText(details.Outlet)));
                            sj.Outlet = OutletHelper.GetOutletFromCode(details.Outlet, dc);
                        }
                        if (details.ApplyProduct && !string.IsNullOrWhiteSpace(details.Product))
                        {
                            sbShiftOrder.Add(string.Format("Product: {0} To: {1}<br />", HtmlText(sj.Product != null ? sj.Product.Code : ""), HtmlText(details.Product)));
                            sj.Product = ProductHelper.GetProductFromCode(details.Product, dc);
                        }
                        if (details.ApplyWasteType && !string.IsNullOrWhiteSpace(details.WasteType))
                        {
                            // The old waste type shown in the log comes from the conf code when
                            // that code resolves to an Id, and otherwise from the stored
                            // WasteTypeId.
                            int? wasteTypeId = ProductHelper.GetProductIdFromCode(sj.WasteTypeConfCode, dc);
                            var finalWasteTypeId = wasteTypeId.HasValue ? wasteTypeId : sj.WasteTypeId;
                            var wasteType = ProductHelper.GetProductCode(finalWasteTypeId, dc);
                            sbShiftOrder.Add(string.Format("Waste Type: {0} To: {1}<br />", HtmlText(Convert.ToString(wasteType)), HtmlText(details.WasteType)));
                            sj.WasteTypeId = ProductHelper.GetProductIdFromCode(details.WasteType, dc);
                        }
                        if (details.ApplyCustomerOrderNo)
                        {
                            sbShiftOrder.Add(string.Format("Customer Order No: {0} To: {1}<br />", HtmlText(Convert.ToString(sj.CustOrderNo)), HtmlText(Convert.ToString(details.CustomerOrderNo))));
                            sj.CustOrderNo = details.CustomerOrderNo;
                        }
                        if (details.ApplyShortNotes)
                        {
                            // The new value is always assigned when the flag is set; only the log
                            // line depends on the setting and on the value differing.
                            if (Settings.LogShortNoteChanges && details.ShortNotes != sj.ShortNotes)
                            {
                                sbShiftOrder.Add(string.Format("Short Notes: {0} To: {1}<br />", HtmlText(Convert.ToString(sj.ShortNotes)), HtmlText(Convert.ToString(details.ShortNotes))));
                            }
                            sj.ShortNotes = details.ShortNotes;
                        }
                        if (details.ApplyNotes)
                        {
                            if (Settings.LogNoteChanges && details.Notes != sj.Notes)
                            {
                                sbShiftOrder.Add(string.Format("Notes: {0} To: {1}<br />", HtmlText(Convert.ToString(sj.Notes)), HtmlText(Convert.ToString(details.Notes))));
                            }
                            sj.Notes = details.Notes;
                        }
                        // Recalculation runs after every field above, so it prices the new
                        // product, waste type and date. The same list is passed by ref, so payment
                        // log lines are appended to this job's entry.
                        if (details.ApplyProduct) //if change the product have to update the price too...
                        {
                            if (details.UpdatePrice || details.UpdateHaulage)
                            {
                                sj = SkipCalculateCost(sj, details.UpdatePrice, details.UpdateHaulage, ref sbShiftOrder, dc);
                            }
                        }
                        // A delete is attempted only when the reason text resolves to a
                        // cancellation Id; any message it returns is added to the result instead
                        // of stopping the loop.
                        if(details.ApplyDeleted && !string.IsNullOrWhiteSpace(details.CancelReason))
                        {
                            int? cancelReasonId = Lookups.CancellationTypeHelper.GetCancellationIdFromString(details.CancelReason, dc);
                            if(cancelReasonId.HasValue)
                            {
                                var result = SkipJobHelper.DeleteJob(sj.Id, cancelReasonId, details.CancelNotes, user, dc, dcStore, false);
                                if (!string.IsNullOrEmpty(result.Message))
                                    sError += string.Format("<p>Ticket No: {0} - {1}</p>", sj.TicketNo, result.Message);
                            }
                        }
                        // The closing tags are appended here to match the opening blockquote and
                        // span added at the start.
                        var sChanges = string.Join("", sbShiftOrder);
                        if(!string.IsNullOrEmpty(sChanges))
                        {
                            LogHelper.Log(LogAction.Update, sChanges + "</span></blockquote>", null, null, sj.Id.ToString(), LogType.SkipJob, dc);
                        }
                        // The job is saved before its Id is handed to the portal and ops-screen
                        // helpers below.
                        dc.SubmitChanges();

                        // The job is pushed to the portal only when the feature is on and the
                        // job's order has an account that is web enabled; the null checks stop a
                        // job without an order or account from failing.
                        if (Settings.WebPortalEnabled
                            && sj.SkipOrder != null 
                            && sj.SkipOrder.Account != null 
                            && sj.SkipOrder.Account.WebEnabled)
                        {
                            External.WebPortal.WebPortalHelper.SendSkipJob(sj.Id, user, false, dc);
                        }

                        // Only jobs scheduled on a mobile vehicle send updates to the ops screens.
                        if (sj.VehicleSchedule != null && sj.VehicleSchedule.Vehicle != null && sj.VehicleSchedule.Vehicle.IsMobile)
                        {
                            External.ExternalSkipHelper.SendOpsScreenUpdates(sj.Id, user, dc, dcMessage);
                        }
                    }
                }
            }
            // A final save after the loop covers any changes still pending on the context.
            dc.SubmitChanges();

            //remove any tickets that were not updated from the selected list
            ticketsSelectedList = ticketsSelectedList.Where(x => !ticketsNotUpdatedList.Contains(x)).ToList();

            // A blank line separates any error paragraphs from the summary; for example, two found
            // jobs give "Tickets updated: T1, T2".
            sError += (!string.IsNullOrEmpty(sError) ? "\n\n" : "") + "Tickets updated: " + string.Join(", ", ticketsSelectedList);
            if (ticketsNotUpdatedList.Count > 0)
            {
                sError += string.Format("{0} {1}", "\n\n The follwing jobs are associated with completed weighbridge tickets. You will need to use the outstanding ticket screen to update these:\n\n", string.Join(", ", ticketsNotUpdatedList));
            }
            return sError;
        }

        /// <summary>
        /// Background Method to recalculate the cost for all the job types for a single skip job
        /// </summary>
        private SkipJob SkipCalculateCost(SkipJob skipJob, bool calcPrice, bool calHaulage, ref List<string> sb, ZalroniaDataContext dc)
        {
            // VAT rates are divided by this value, so the rate is a percentage: a 50.00 charge at
            // rate 20 gives 50 / 100 * 20 = 10.00.
            int roundingValue = 100;

            // A job with no order is returned unchanged.
            if (skipJob != null && skipJob.SkipOrder != null)
            {
                if (calcPrice || calHaulage)
                {
                    if (skipJob.Product != null)
                    {
                        // The pricing date is the schedule date when there is one, else the job
                        // date, else the order date, else today.
                        DateTime jobDate = (skipJob.VehicleSchedule != null && skipJob.VehicleSchedule.Date != null) ? skipJob.VehicleSchedule.Date.Value :
                            ((skipJob.Date == null) ? ((skipJob.SkipOrder.Date == null) ? DateTime.Today : skipJob.SkipOrder.Date.Value) : skipJob.Date.Value);

                        bool isCashSale = skipJob.SkipOrder.CashSale;

                        if (calcPrice)
                        {

                        // A job type gets a price only when its unit of sale is chargeable for
                        // this cash or account order; otherwise the price is cleared.
                        if (UnitOfSaleHelper.GetUnitOfSaleChargableFromCode("DEL", isCashSale, dc))
                        {
                            skipJob.DeliveryPrice = SkipCalculateCostForJobType(skipJob, "DEL", "EACH", jobDate, dc);
                        }
                        else
                        {
                            skipJob.DeliveryPrice = null;
                        }

                        if (UnitOfSaleHelper.GetUnitOfSaleChargableFromCode("EXC", isCashSale, dc))
                        {
                            skipJob.ExchangePrice = SkipCalculateCostForJobType(skipJob, "EXC", "EACH", jobDate, dc);
                        }
                        else
                        {
                            skipJob.ExchangePrice = null;
                        }

                        if (UnitOfSaleHelper.GetUnitOfSaleChargableFromCode("COL", isCashSale, dc))
                        {
                            skipJob.CollectionPrice = SkipCalculateCostForJobType(skipJob, "COL", "EACH", jobDate, dc);
                        }
                        else
                        {
                            // For the EvteNor client, a collection price that is not chargeable is
                            // left as it was instead of being cleared.
                            if (Settings.ClientCode != ClientCode.EvteNor)
                                skipJob.CollectionPrice = null;
                        }

                        // The setting decides whether wait-and-load falls back to the EACH unit of
                        // sale or has no fallback.
                        if (Settings.UseEachForWLPrices)
                        {
                            skipJob.WaitandLoadPrice = SkipCalculateCostForJobType(skipJob, "WL", "EACH", jobDate, dc);
                        }
                        else
                        {
                            skipJob.WaitandLoadPrice = SkipCalculateCostForJobType(skipJob, "WL", null, jobDate, dc);
                        }

                        // Reposition is priced every time prices are recalculated, with no
                        // chargeable check and no fallback.
                        skipJob.RepositionPrice = SkipCalculateCostForJobType(skipJob, "REP", null, jobDate, dc);
                        }

                        //calculate tonnage charges
                        if (calHaulage)
                        {                           
                            // Tonnage charges apply to account orders, and to cash orders only
                            // when the setting allows it.
                            if (Settings.CashTicketsAllowTonnageCharge || isCashSale == false)
                            {
                                // The old surcharge values are cleared first (except for EvteNor),
                                // so if no tonnage cost is found they stay null instead of keeping
                                // the previous product's values.
                                if (Settings.ClientCode != ClientCode.EvteNor)
                                {
                                    skipJob.Surcharge = null;
                                    skipJob.SurchargeAmountOver = null;
                                    skipJob.SurchargeMin = null;
                                    skipJob.SurchargeMax = null;
                                }

                                var tonnageCost = Prices.SkipPriceHelper.CalculateTonnageCost(skipJob.ProductId, skipJob.WasteTypeId, null, skipJob.SkipOrder.ZoneId, skipJob.SkipOrder.OutletId, skipJob.SkipOrder.AddressId, skipJob.SkipOrder.AccountId, false, false,
                                            isCashSale, jobDate, Settings.AllowZeroPriceSkipTonnages, dc);

                                // The surcharge fields are overwritten only when a cost value was
                                // found; a missing buy-or-sell flag defaults to 'S'.
                                if (tonnageCost != null && tonnageCost.Value != null)
                                {
                                    skipJob.Surcharge = tonnageCost.Value.Value;
                                    skipJob.SurchargeAmountOver = tonnageCost.OverTonnes.ToNullDecimal();
                                    skipJob.SurchargeMin = tonnageCost.MinQty.ToNullDecimal();
                                    skipJob.SurchargeMax = tonnageCost.MaxQty.ToNullDecimal();
                                    skipJob.SurchargeBuyOrSell = tonnageCost.BuyOrSell.ToDefaultedChar('S');
                                }
                            }
                            else
                            {
                                // When tonnage charges do not apply, the surcharge fields are
                                // cleared and the flag is reset to 'S', again except for EvteNor.
                                if (Settings.ClientCode != ClientCode.EvteNor)
                                {
                                    skipJob.Surcharge = null;
                                    skipJob.SurchargeAmountOver = null;
                                    skipJob.SurchargeMin = null;
                                    skipJob.SurchargeMax = null;
                                    skipJob.SurchargeBuyOrSell = 'S';
                                }
                            }                            

                            // The surcharge and tip weight are passed as strings, so a null value
                            // becomes an empty string.
                            SkipJobHelper.CalculateSurcharge(new SkipJobHelper.PriceCalcsOut(), skipJob.Id, Convert.ToString(skipJob.Surcharge), Convert.ToString(skipJob.TippWeight), "", dc);
                        }
                    }
                }

                //calculate payment total
                if (calcPrice || calHaulage)
                {
                    // The payment net starts from the job's own price for its job type, with
                    // charges and VAT built on top of it.
                    decimal? dJobCost = SkipJobHelper.GetJobPrice(skipJob.Type, skipJob);
                    decimal? dJobPaymentChargesCost = 0;
                    decimal? dJobPaymentVatCost = 0;
                    // This uses the schedule Date when there is one, else the job Date, then the
                    // order date, then today.
                    var goalDate = (skipJob.VehicleSchedule != null && skipJob.VehicleSchedule.Date != null) ? skipJob.VehicleSchedule.Date.Value.Date :
                        (skipJob.Date ?? skipJob.SkipOrder.Date ?? DateTime.Today).Date;

                    // Only charges that are not deleted count toward the payment figures.
                    foreach (var charge in skipJob.SkipJobCharges.Where(a => !a.Deleted))
                    {
                        // A permit supplies its own quantity; otherwise an override quantity takes
                        // the place of the order charge quantity.
                        decimal? qty = charge.Permit == null ? (charge.OverrideQty == null ? charge.SkipOrderCharge.Qty : charge.OverrideQty) : charge.Permit.Qty;
                        // A permit with no price per unit falls back to its permit area's Charge1.
                        decimal? ppu = charge.Permit == null ? charge.SkipOrderCharge.PPU : (charge.Permit.PPU == null ? charge.Permit.PermitArea.Charge1 : charge.Permit.PPU);
                        // If either value is null the product is null and counts as zero, so qty 2
                        // and ppu 25 add 50 while a missing ppu adds nothing.
                        var chargesSum = (qty * ppu);
                        dJobPaymentChargesCost += (chargesSum == null ? 0 : chargesSum.Value);

                        //payment vat calc
                        var vatcodeExceptionCalc = VATCodeHelper.VatCodeExemptChecker(skipJob.SkipOrder.Address, charge.SkipOrderCharge.Product);
                        decimal? vatRate = FinanceHelper.GetVatRate(null, vatcodeExceptionCalc, goalDate, dc);
                        decimal? VatVal = 0;
                        // A null rate fails this comparison as well, so null and zero rates both
                        // add no VAT.
                        if (vatRate > 0)
                        {
                            var calcTotal = chargesSum / roundingValue;
                            VatVal = Math.Round(Convert.ToDecimal(calcTotal * vatRate), 2);
                        }
                        dJobPaymentVatCost += VatVal;
                    }

                    //payment logs
                    sb.Add(string.Format("Payment Net: {0:C2} to {1:C2}<br />", skipJob.PaymentNett, (dJobCost + dJobPaymentChargesCost)));
                    // If the job price is null, the net becomes null as well, because nullable
                    // addition is null when either side is null.
                    skipJob.PaymentNett = dJobCost + dJobPaymentChargesCost;

                    //get the vat settings for ticket and then calc the amount and add to the total
                    var vatcodeException = VATCodeHelper.VatCodeExemptChecker(skipJob.SkipOrder.Address, skipJob.Product);
                    // Ticket VAT uses the job's main product for the exemption check and is
                    // charged only on the job price; VAT on charges was summed separately above.
                    decimal? vatRateTicket = FinanceHelper.GetVatRate(null, vatcodeException, goalDate, dc);
                    decimal? TotalVat = 0;
                    if (vatRateTicket > 0)
                    {
                        // For example, a job price of 120.00 at rate 20 gives 120 / 100 * 20 =
                        // 24.00, rounded to two places.
                        var calcTotal = dJobCost / roundingValue;
                        TotalVat = Math.Round(Convert.ToDecimal(calcTotal * vatRateTicket), 2);
                    }

                    //calc payment vat
                    sb.Add(string.Format("Payment Vat: {0:C2} to {1:C2}<br />", skipJob.PaymentVatt, (TotalVat + dJobPaymentVatCost)));
                    skipJob.PaymentVatt = TotalVat + dJobPaymentVatCost;

                    //set the total
                    sb.Add(string.Format("Payment Total: {0:C2} to {1:C2}<br />", skipJob.PaymentTotal, (skipJob.PaymentNett + skipJob.PaymentVatt)));
                    // The total is worked from the two values just assigned, so it always matches
                    // the logged net plus VAT.
                    skipJob.PaymentTotal = skipJob.PaymentNett + skipJob.PaymentVatt;
                }
            }
            return skipJob;
        }


        /// <summary>
        /// Prices one job type from the job's product, waste type and supplier and the order's
        /// zone, outlet, address, account and cash-sale flag; the unit-of-sale code is turned into
        /// an Id, and the fallback code is passed as it is.
        /// </summary>
        private decimal? SkipCalculateCostForJobType(SkipJob skipJob, string unitOfSale, string fallbackUnitOfSale, DateTime? fromDate, ZalroniaDataContext dc)
        {
            if (skipJob != null && skipJob.SkipOrder != null)
            {
                var price = Prices.SkipPriceHelper.CalculateSkipCost(fallbackUnitOfSale, skipJob.ProductId, skipJob.WasteTypeId, skipJob.SupplierId, skipJob.SkipOrder.ZoneId, skipJob.SkipOrder.OutletId,
                    UnitOfSaleHelper.GetUnitOfSaleIdFromCode(unitOfSale, dc, true),
                    skipJob.SkipOrder.AddressId, skipJob.SkipOrder.AccountId, false, false, skipJob.SkipOrder.CashSale, fromDate, Settings.AllowZeroPrices, dc);
                return (price.Value);
            }

            // Null is returned when there is no job or no order, and the caller stores it as an
            // empty price.
            return null;
        }

    }
}
