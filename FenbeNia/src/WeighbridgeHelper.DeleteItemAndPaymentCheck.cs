/*
 * Soft-deletes weighbridge job items and builds the payment summary shown before a weighbridge job
 * is completed. Deleting an item marks it deleted, saves it, recalculates the job total and then
 * logs the deletion. The payment check starts with the cash and payment-request flags off. It then
 * takes its figures from a linked skip job, hands off to the material or RMC helper, or works them
 * out from the job's own items and payments. The outstanding value and the currency strings are
 * then derived from whichever branch ran.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia
{

    public partial class WeighbridgeHelper
    {
        public static void DeleteItem(long id, string user, ZalroniaDataContext dc)
        {
            // Only an item not yet deleted is found, so a missing or already deleted id does
            // nothing.
            var item = dc.WeighbridgeJobItems.Where((a) => a.Id == id && a.Deleted == false).FirstOrDefault();
            if (item != null)
            {

                item.Deleted = true;

                item.LastModified = DateTime.Now;
                item.LastModifiedBy = user;
                dc.SubmitChanges();

                WeighbridgeHelper.CalculateWeighbirdgeJobTotal(item.WeighbridgeJobId.Value, dc);

                // The log text ends with the product code when the item has a product, and with
                // nothing after the colon when it does not.
                LoggedDataHelper.Log(LogAction.MarkedAsDeleted, "Job Item Deleted: "+ (item.ProductId.HasValue ? item.Product.Code :"") , item.WeighbridgeJob.AccountId, item.WeighbridgeJob.AddressId, item.Id.ToString(), LogType.WeighbridgeJobItem, dc);
            }
        }

        /// <summary>
        /// When no job matches the id, the returned check has only IsCash and RequestPayment set,
        /// both false.
        /// </summary>
        public static PreCompletePaymentCheckOut CheckJobPaymentStatus(long weighbridgeId, ZalroniaDataContext dc, string user)
        {
            PreCompletePaymentCheckOut check = new PreCompletePaymentCheckOut();
            check.IsCash = false;
            check.RequestPayment = false;

            WeighbridgeJob weighbridge = dc.WeighbridgeJobs.Where(a => a.Id == weighbridgeId).FirstOrDefault();
            if (weighbridge != null)
            {
                check.IsCash = weighbridge.CashSale;

                check.FullPaymentRequired = AppConfig.Value.Weighbridge.CashTicketsCompletionRequireFullPayment;

                check.AccountId = weighbridge.AccountId;

                decimal? totalPaid = 0.00M;

                // The job must have an outlet id, since Value is read without a check.
                check.OutletIsBuy = OutletHelper.IsOutletBuy(weighbridge.OutletId.Value, dc);

                if (weighbridge.SkipJob != null)
                {
                    // Only successful payments that are not deleted are summed; LINQ's Sum over
                    // nullable decimals skips nulls.
                    totalPaid = weighbridge.SkipJob.Payments.Where(a => !a.Deleted && a.Success).Select(a => a.Value).Sum();
                    // take payments from skip job
                    check.TotalTakenValue = totalPaid.GetValueOrDefault();
                    check.NettValue = weighbridge.SkipJob.PaymentNett ?? decimal.Zero;
                    check.VatValue = weighbridge.SkipJob.PaymentVatt ?? decimal.Zero;
                    check.GrossValue = weighbridge.SkipJob.PaymentTotal ?? decimal.Zero;
                    // no payment required on skip
                    check.RequestPayment = false;

                }
                else if (weighbridge.MaterialJob != null)
                {
                    // The helper receives the check already holding IsCash, FullPaymentRequired,
                    // AccountId and OutletIsBuy, and its return value replaces the check.
                    check = MaterialJobHelper.GetPreCompletePaymentCheck(weighbridge, check, dc);
                }
                else if (weighbridge.RMCJob != null)
                {
                    check = FenbeNia.Modules.RMC.RMCJobHelper.GetPreCompletePaymentCheck(weighbridge, check, user, dc);
                }
                else
                {
                    // Only successful, non-deleted payments with a positive value count towards
                    // the amount taken.
                    totalPaid = check.TotalTakenValue + weighbridge.Payments.Where(a => !a.Deleted && a.Value != null && a.Value > decimal.Zero && a.Success).Select(a => a.Value).Sum();
                    check.TotalTakenValue = totalPaid.GetValueOrDefault();

                    check.NettValue = weighbridge.WeighbridgeJobItems.Where(a => !a.Deleted).Select(a => a.NettTotal).Sum() ?? decimal.Zero;

                    Product product = null;
                    if (weighbridge.WeighbridgeJobItems.Any(a => !a.Deleted))
                    {
                        // VAT exemption is decided by the first non-deleted item's product only;
                        // with no non-deleted items, null is passed.
                        product = weighbridge.WeighbridgeJobItems.First(a => !a.Deleted).Product;
                    }
                    var vatCode = VATCodeHelper.VatCodeExemptChecker(weighbridge.Address, product);

                    decimal vatRate = FinanceHelper.GetVatRate(null, vatCode, DateTime.Now.Date, dc);

                    if (vatRate > decimal.Zero)
                    {
                        if (check.NettValue > decimal.Zero)
                        {
                            // For example, a nett of 200 at a rate of 20 gives 200 / 100 * 20 =
                            // 40.00 VAT and a gross of 240.00; a nett of zero or less leaves
                            // VatValue unchanged.
                            check.VatValue = Math.Round(Convert.ToDecimal((check.NettValue / 100) * vatRate), 2);
                        }
                        check.GrossValue = check.NettValue + check.VatValue;
                    }
                    else
                    {
                        check.GrossValue = check.NettValue;
                    }
                        
                    
                    // if ticket is cash and outlet is not buy
                    if (check.IsCash && !check.OutletIsBuy)
                    {
                        // This is the only place in this method where a payment request is turned
                        // on.
                        check.RequestPayment = true;
                    }

                }

                // For example, a gross of 240.00 with 100.00 taken leaves 140.00; an overpaid job
                // gives a negative value.
                check.OutstandingValue = Math.Round(check.GrossValue - check.TotalTakenValue, 2);
                check.Outstanding = String.Format("{0:C}", check.OutstandingValue);
                check.Nett = String.Format("{0:C}", check.NettValue);
                check.Vat = String.Format("{0:C}", check.VatValue);
                check.Gross = String.Format("{0:C}", check.GrossValue);
                check.TotalTaken = String.Format("{0:C}", check.TotalTakenValue);

                // The company code is set only when the setting is on and the outlet's company has
                // a payment service.
                if (AppConfig.Value.Finance.MultiCompany.RetrieveCompanyViaOutletForWeighbridge && weighbridge.Outlet != null && weighbridge.Outlet.Company != null && weighbridge.Outlet.Company.PaymentService.HasValue)
                {
                    check.CompanyCode = weighbridge.Outlet.Company.CompanyCode;
                }

                // Saves any pending changes on the shared data context before the check is
                // returned.
                dc.SubmitChanges();
            }
            return check;
        }
    }
}
