/*
 * Applies one price-update run to skip orders and their extra charges, records every change, and
 * emails the outcome of the run. UpdateSkipOrderPriceValue and UpdateSkipOrderChargePriceValue
 * read the current price and get the new one from CalculatePriceChange. Only when the value
 * actually differs do they log the field change, write it and submit, then append a run item
 * through SaveRunItemLog, keyed by the price update id and run stamp. The entity edit and the run
 * item are saved by separate SubmitChanges calls on the shared data context.
 * SendPriceIncreaseCompleteEmail builds a summary mail for a completed or failed run.
 */
using System;
using System.Linq;
using Zalronia.Core.Modules.Skip;
using Zalronia.DataBase;
using System.Web.Security;
using Zalronia.Core;
using System.Net.Mail;

namespace FenbeNia.Prices
{
    public partial class PriceIncrease2Helper
    {
        public static void SendPriceIncreaseCompleteEmail(PriceUpdate2 priceUpdate, bool success, string user, ZalroniaDataContext dc, string errorMsg = "")
        {
            // When EmailTo is null or empty, the mail goes to the membership email of the user
            // running the price update.
            string toEmail = priceUpdate.EmailTo != null && priceUpdate.EmailTo != "" ? priceUpdate.EmailTo : Membership.GetUser(user).Email;
            string emailSubject = string.Format("Price Increase {0}", success ? "Completed Successfully" : "Failed");
            string emailMsg = "";
            if (success)
            {
                // StartDate.Value requires StartDate to be set, both here and in the failure
                // branch.
                emailMsg = string.Format("Price run: {0}, Type: {1}, Increase date: {2}", priceUpdate.Description, priceUpdate.Type,
                    priceUpdate.StartDate.Value.ToShortDateString());
            }
            else
            {
                // The error text follows the date after a single space, with no other separator.
                emailMsg = string.Format("Price run: {0}, Type: {1}, Increase date: {2} Error {3}", priceUpdate.Description, priceUpdate.Type,
                    priceUpdate.StartDate.Value.ToShortDateString(), errorMsg);
            }
            // Failed runs are sent with high priority. LogMailSend asks MailHelper to record the
            // send.
            MailHelper.EmailParameters ep = new MailHelper.EmailParameters
            {
                Type = EmailType.PriceIncrease2Complete,
                ToAddressString = toEmail,
                User = user,
                LogMailSend = true,
                MailMessage = new MailMessage
                {
                    Subject = emailSubject,
                    Body = emailMsg,
                    Priority = success ? MailPriority.Normal : MailPriority.High
                }
            };
            MailHelper.SendMail(ep, dc);
        }
        
        public static void UpdateSkipOrderPriceValue(PriceUpdate2 priceEntry, SkipOrder order, JobType jobType, string runStamp,
            string user, ZalroniaDataContext dc)
        {
            decimal newPriceVal = 0;
            decimal? oldPrice = null;
            // Any JobType other than these five leaves oldPrice null, so the order is left
            // untouched.
            switch (jobType)
            {
                case JobType.Delivery:
                    oldPrice = order.DeliveryPrice;
                    break;
                case JobType.Exchange:
                    oldPrice = order.ExchangePrice;
                    break;
                case JobType.Collection:
                    oldPrice = order.CollectionPrice;
                    break;
                case JobType.Reposition:
                    oldPrice = order.RepositionPrice;
                    break;
                case JobType.WaitNLoad:
                    oldPrice = order.WaitandLoadPrice;
                    break;
            }
            // Null and zero prices are skipped, so a job priced at zero is never changed, not even
            // by "Goto Value".
            if (oldPrice != null && oldPrice != 0)
            {
                // NewPriceValue must have a value here, or .Value throws.
                newPriceVal = CalculatePriceChange(priceEntry.Type, priceEntry.NewPriceType, oldPrice.Value, priceEntry.NewPriceValue.Value);
                // For "Increase Value" on a tonnage-charged order, the increase is also added once
                // per tonne over. For example, old 200, value 10 and TonnageOverTNS 3 give 210 +
                // 30 = 240.
                if (priceEntry.OrderAddTonnage && priceEntry.NewPriceType == "Increase Value" && order.TonnageCharge && order.TonnageOverTNS != null)
                {
                    newPriceVal = newPriceVal + priceEntry.NewPriceValue.Value * order.TonnageOverTNS.Value;
                }
                // The comparison runs after rounding, so a price that comes out unchanged writes
                // no log entry and no run item.
                if(oldPrice != newPriceVal)
                {
                    LoggedDataHelper.LogValue(LogTableType.SkipOrder, order.Id.ToString(), jobType + " Price",
                        oldPrice.ToString(), newPriceVal.ToString(), user, dc);
                    switch (jobType)
                    {
                        case JobType.Delivery:
                            order.DeliveryPrice = newPriceVal;
                            break;
                        case JobType.Exchange:
                            order.ExchangePrice = newPriceVal;
                            break;
                        case JobType.Collection:
                            order.CollectionPrice = newPriceVal;
                            break;
                        case JobType.Reposition:
                            order.RepositionPrice = newPriceVal;
                            break;
                        case JobType.WaitNLoad:
                            order.WaitandLoadPrice = newPriceVal;
                            break;
                        default:
                            break;
                    }
                    // ExternalRef3 is overwritten with this marker on every updated order.
                    order.ExternalRef3 = "Price Sys Order Update - col";
                    order.LastModified = DateTime.Now;
                    order.LastModifiedBy = user;
                    // The order change is submitted first. SaveRunItemLog then submits the run
                    // item in a second call.
                    dc.SubmitChanges();
                    // The text is "AccountNo, AddressNo", with an empty part wherever the account
                    // or the address is missing.
                    string oldNewChangeVal = string.Format("{0}, {1}", order.Account != null ? order.Account.AccountNo : "",
                        order.Address != null ? order.Address.AddressNo : "");
                    // The arguments are positional. Old and new price fill the first pair, and the
                    // update type and job type come next. The account/address text goes into
                    // Reference2, followed by the order id and order number. The item is flagged
                    // as not a price-band item.
                    SaveRunItemLog(priceEntry.Id, runStamp, oldPrice, newPriceVal, null, null, null, null, null, null, null, null, null, null, null, null,
                        null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
                        null, priceEntry.NewPriceType, jobType.ToString(), oldNewChangeVal, order.Id.ToString(), order.OrderNo, false, user, dc);
                }
            }
        }

        public static void UpdateSkipOrderChargePriceValue(PriceUpdate2 priceEntry, long skipOrderChargeId, string runStamp, string user,
            ZalroniaDataContext dc)
        {
            decimal newPriceVal = 0;
            decimal newPriceTotal = 0;
            // A charge id that is not found returns silently, with nothing logged.
            SkipOrderCharge charge = dc.SkipOrderCharges.FirstOrDefault(soc => soc.Id == skipOrderChargeId);
            if (charge == null) return;
            decimal? oldPPU = charge.PPU;
            decimal? oldQty = charge.Qty;
            decimal? oldTotal = charge.Total;
            // Only the unit price is changed. Qty is kept, and Total is derived from both.
            if (oldPPU != null && oldPPU != 0)
            {
                // Charges use SkipOrderChargesPPU rather than NewPriceValue, and they get no
                // tonnage addition.
                newPriceVal = CalculatePriceChange(priceEntry.Type, priceEntry.NewPriceType, oldPPU.Value, priceEntry.SkipOrderChargesPPU.Value);
                if (oldPPU != newPriceVal)
                {
                    LoggedDataHelper.LogValue(LogTableType.SkipOrder, charge.SkipOrder.Id.ToString(), "Extra Charge PPU Price Change",
                        oldPPU.ToString(), newPriceVal.ToString(), user, dc);
                    charge.PPU = newPriceVal;
                    // Total is rebuilt from the new PPU. For example, PPU 12.50 raised by 10%
                    // gives 13.75, and with Qty 4 the Total is 55.00. A null Qty makes Total null.
                    charge.Total = newPriceVal*charge.Qty;
                    charge.LastModified = DateTime.Now;
                    charge.LastModifiedBy = user;
                    // The table change log is taken while the edits are still pending, before
                    // SubmitChanges.
                    LogHelper.LogAllTableChanges(charge.SkipOrder.Id, LogTableType.SkipOrderCharge, null, dc);
                    dc.SubmitChanges();
                    // The PPU pair fills both the general price slots and the PPU slots. Old and
                    // new totals are recorded, while the quantity slots stay null. The charge id
                    // is passed both as the skip order charge id and as the order id.
                    SaveRunItemLog(priceEntry.Id, runStamp, oldPPU, newPriceVal, null, null, null, null, null, null, null, null, null, null, null, null,
                        null, null, null, null, null, null, null, null, null, null, oldPPU, newPriceVal, null, null, oldTotal, charge.Total,
                        charge.Id.ToString(), priceEntry.NewPriceType, null, null, charge.Id.ToString(), charge.SkipOrder.OrderNo, false, user, dc);
                }
            }
        }

        /// <summary>
        /// Derives a new price from oldPrice according to priceType. The percentage types round to
        /// 2 decimals, away from zero, except for the two trade pay-by-weights update types, which
        /// keep full precision. For example, 19.99 raised by 5% gives 0.9995 + 19.99 = 20.9895,
        /// which is stored as 20.99.
        /// </summary>
        public static decimal CalculatePriceChange(string updateType, string priceType, decimal oldPrice, decimal newPriceValue)
        {
            decimal newPriceVal = 0;

            switch (priceType)
            {
                case "Increase Percentage":
                    if (updateType == "Trade Pay By Weights" || updateType == "Trade PBW Price Bands")
                        newPriceVal = (oldPrice / 100) * newPriceValue + oldPrice;
                    else
                        newPriceVal = Math.Round((oldPrice / 100) * newPriceValue + oldPrice, 2, MidpointRounding.AwayFromZero);
                    break;
                // Both spellings select the decrease rule. For example, 100 decreased by 12.5%
                // gives 87.50.
                case "Descrease Percentage":
                case "Decrease Percentage":
                    if (updateType == "Trade Pay By Weights" || updateType == "Trade PBW Price Bands")
                        newPriceVal = oldPrice - (oldPrice / 100) * newPriceValue;
                    else
                        newPriceVal = Math.Round(oldPrice - (oldPrice / 100) * newPriceValue, 2, MidpointRounding.AwayFromZero);
                    break;
                // The value adjustments are not rounded, so they keep whatever precision
                // newPriceValue has.
                case "Increase Value":
                    newPriceVal = oldPrice + newPriceValue;
                    break;
                case "Decrease Value":
                    newPriceVal = oldPrice - newPriceValue;
                    break;
                // The old price is ignored, and the new price is set outright.
                case "Goto Value":
                    newPriceVal = newPriceValue;
                    break;
                // An unrecognised price type returns the old price unchanged, so callers see no
                // difference and skip the update.
                default:
                    newPriceVal = oldPrice;
                    break;
            }
            return newPriceVal;
        }

        /// <summary>
        /// Maps each argument onto one PriceUpdate2RunItem and saves it at once. Many adjacent
        /// decimal? parameters share one type, so a call that puts a value in the wrong position
        /// still compiles and files the value under the wrong field.
        /// </summary>
        public static void SaveRunItemLog(int priceEntryId, string runStamp, decimal? oldPrice, decimal? newPrice, decimal? oldPrice1, decimal? newPrice1, 
            decimal? oldPrice2,
            decimal? newPrice2, decimal? oldPrice3, decimal? newPrice3, decimal? oldPrice4, decimal? newPrice4, decimal? oldPrice5,
            decimal? newPrice5, decimal? oldPrice6, decimal? newPrice6, decimal? oldPrice7, decimal? newPrice7, decimal? oldPrice8,
            decimal? newPrice8, decimal? oldPrice9, decimal? newPrice9, decimal? oldPrice10, decimal? newPrice10,
            decimal? oldPBWAboveValue, decimal? newPBWAboveValue, decimal? oldPPU, decimal? newPPU, decimal? oldQty, decimal? newQty, decimal? oldTotal, decimal? newTotal, string skipOrderChargeId, string updateType,
            string reference, string reference2, string orderId, string orderNo, bool isPriceBandItem, string user, ZalroniaDataContext dc)
        {
            PriceUpdate2RunItem newLogData = new PriceUpdate2RunItem
            {
                Created = DateTime.Now,
                CreatedBy = user,
                PriceUpdate2Id = priceEntryId,
                RunStamp = runStamp,
                OldPrice = oldPrice,
                NewPrice = newPrice,
                OldPrice1 = oldPrice1,
                NewPrice1 = newPrice1,
                OldPrice2 = oldPrice2,
                NewPrice2 = newPrice2,
                OldPrice3 = oldPrice3,
                NewPrice3 = newPrice3,
                OldPrice4 = oldPrice4,
                NewPrice4 = newPrice4,
                OldPrice5 = oldPrice5,
                NewPrice5 = newPrice5,
                OldPrice6 = oldPrice6,
                NewPrice6 = newPrice6,
                OldPrice7 = oldPrice7,
                NewPrice7 = newPrice7,
                OldPrice8 = oldPrice8,
                NewPrice8 = newPrice8,
                OldPrice9 = oldPrice9,
                NewPrice9 = newPrice9,
                OldPrice10 = oldPrice10,
                NewPrice10 = newPrice10,
                IsPriceBandItem = isPriceBandItem,
                NewPBWAboveValue = newPBWAboveValue,
                OldPBWAboveValue = oldPBWAboveValue,
                OldPPU = oldPPU,
                NewPPU = newPPU,
                OldQty = oldQty,
                NewQty = newQty,
                OldTotal = oldTotal,
                NewTotal = newTotal,
                UpdateType = updateType,
                Reference = reference,
                Reference2 = reference2,
                OrderId = orderId,
                OrderNo = orderNo,
                SkipOrderChargeId = skipOrderChargeId
            };
            // SubmitChanges here also flushes any other changes still pending on the same data
            // context.
            dc.PriceUpdate2RunItems.InsertOnSubmit(newLogData);
            dc.SubmitChanges();
        }
    }
}
