/*
 * Static helpers for weighbridge jobs, each working through a caller-supplied ZalroniaDataContext.
 * Several methods first work out what a job is linked to (a skip job, a material job or, for
 * payments, an RMC job) and fall back to the weighbridge job itself; they then query or update the
 * matching transaction rows to check invoicing, copy signatures or attach a payment. ResetToActive
 * runs a fixed series of status checks and uses JobIsInvoiced as its last guard before it reopens
 * a job. AddMultiLoadCost prices a charge item, adds it through CreateUpdateJobItem and adjusts
 * the job totals in memory without calling SubmitChanges itself. The two GetMaterialStats
 * overloads fill web labels from query delegates that take the data context.
 */
using LumenWorks.Framework.IO.Csv;
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using FenbeNia.Finance;
using FenbeNia.Finance.Invoice;
using FenbeNia.Messaging;
using FenbeNia.Prices;
using Zalronia.Core;
using Zalronia.Core.External;
using Zalronia.Core.Modules.Weighbridge;
using Zalronia.DataBase;
using System.Data;
using FenbeNia.Finance.Payment;

namespace FenbeNia
{
    public partial class WeighbridgeHelper
    {
        /// <summary>
        /// Returns the job's outlet code, or an empty string when the job has no outlet; when no
        /// job has that id, FirstOrDefault gives null instead.
        /// </summary>
        static public string GetOutletCodeFromWeighbridgeJobId(long weighbridgeJobId, ZalroniaDataContext dc)
        {
            return dc.WeighbridgeJobs.Where(x => x.Id == weighbridgeJobId).Select(x => x.OutletId.HasValue ? x.Outlet.Code : "").FirstOrDefault();
        }

        /// <summary>
        /// Only one link is checked, in priority order: skip job, then material job, then the
        /// weighbridge ticket itself. A job with both SkipJobId and MaterialJobId set is judged by
        /// its skip ticket alone. Deleted transactions and deleted items are ignored, unlike
        /// JobIsInvoiced.
        /// </summary>
        static public bool HasWeighbridgeJobBeenInvoice(long weighbridgeJobId, ZalroniaDataContext dc)
        {
            WeighbridgeJob job = dc.WeighbridgeJobs.FirstOrDefault(a => a.Id == weighbridgeJobId);

            if (job != null)
            {
                if (job.SkipJobId != null)
                {
                    return dc.TransactionItems
                              .Where(a => a.Transaction.SkipTicketId == job.SkipJobId && a.Transaction.Deleted == false && a.Deleted == false && a.InvoiceId != null)
                              .Select(a => a.Id)
                              .Any();
                }

                if (job.MaterialJobId != null)
                {
                    return dc.TransactionItems
                             .Where(a => a.Transaction.MaterialTicketId == job.MaterialJobId && a.Transaction.Deleted == false && a.Deleted == false && a.InvoiceId != null)
                             .Select(a => a.Id)
                             .Any();
                }

                return dc.TransactionItems
                        .Where(a => a.Transaction.WeighbridgeTicketId == job.Id && a.Transaction.Deleted == false && a.Deleted == false && a.InvoiceId != null)
                        .Select(a => a.Id)
                        .Any();
            }
            // An unknown job id counts as not invoiced.
            return false;
        }

        /// <summary>
        /// Stores operator and driver signatures on the job only where none is stored yet, so an
        /// existing signature is never replaced. Any newly stored signature is then copied to the
        /// first matching transaction for the job's skip ticket, material ticket or weighbridge
        /// ticket. Two SubmitChanges calls are made: the first saves the job, the second saves the
        /// transaction changes.
        /// </summary>
        static public void SavePostComplete(long weighbridgeJobId, byte[] signOperator, byte[] signDriver, string user, ZalroniaDataContext dc)
        {
            WeighbridgeJob job = dc.WeighbridgeJobs.FirstOrDefault(a => a.Id == weighbridgeJobId);
            if (job != null)
            {
                bool saveDriver = false;
                bool saveOps = false;

                // A null argument, or a signature already on the job, leaves the field and the
                // modified stamp unchanged and writes no log entry.
                if (signOperator != null && job.OperatorSignature == null)
                {
                    job.OperatorSignature = signOperator;
                    job.LastModified = DateTime.Now;
                    job.LastModifiedBy = user;
                    saveOps = true;
                    LoggedDataHelper.Log(LogAction.Ticket_Updated, string.Format("Weighbridge {0} ops signature updated on SavePostComplete()", job.TicketNo), job.AccountId, job.AddressId, job.Id.ToString(), LogType.WeighbridgeJob, dc, true);
                }

                if (signDriver != null && job.DriverSignature == null)
                {
                    job.DriverSignature = signDriver;
                    job.LastModified = DateTime.Now;
                    job.LastModifiedBy = user;
                    saveDriver = true;
                    LoggedDataHelper.Log(LogAction.Ticket_Updated, string.Format("Weighbridge {0} driver signature updated on SavePostComplete()", job.TicketNo), job.AccountId, job.AddressId, job.Id.ToString(), LogType.WeighbridgeJob, dc, true);
                }

                // Saves the job signatures before the transaction lookups, so they are persisted
                // even when no linked transaction is found.
                dc.SubmitChanges();

                // The transaction copy is skipped entirely when neither signature was new on this
                // call.
                if (saveOps || saveDriver)
                {
                    #region "Save to Skip Transaction, MaterialTicket or Transaction"

                    // For skip tickets the signatures go to the "To" pair of transaction fields,
                    // and each transaction field is filled only while it is still empty.
                    if (job.SkipJobId != null)
                    {
                        // Takes the parent transaction of the first non-deleted item found. If
                        // several transactions match, which one is chosen depends on query order.
                        Transaction transaction = dc.TransactionItems
                                                    .Where(a => a.Transaction.SkipTicketId == job.SkipJobId && a.Transaction.Deleted == false && a.Deleted == false)
                                                    .Select(a => a.Transaction)
                                                    .FirstOrDefault();

                        if (transaction != null)
                        {
                            if (saveOps && transaction.ToEmployeeSignature == null)
                            {
                                transaction.ToEmployeeSignature = job.OperatorSignature;
                            }
                            if (saveDriver && transaction.ToOtherSignature == null)
                            {
                                transaction.ToOtherSignature = job.DriverSignature;
                            }
                        }
                    }
                    else if (job.MaterialJobId != null)
                    {
                        Transaction transaction = dc.TransactionItems
                                                    .Where(a => a.Transaction.MaterialTicketId == job.MaterialJobId && a.Transaction.Deleted == false && a.Deleted == false)
                                                    .Select(a => a.Transaction)
                                                    .FirstOrDefault();

                        if (transaction != null)
                        {
                            // The material job's traffic direction decides which side of the
                            // transaction is signed. If the material job record cannot be loaded,
                            // nothing is copied.
                            var materialJob = dc.MaterialJobs.FirstOrDefault(a => a.Id == job.MaterialJobId);
                            if (materialJob != null)
                            {
                                if (materialJob.TrafficDirection == TrafficDirection.Outbound)
                                {
                                    //tonnage from the site, save to from signature
                                    if (saveOps && transaction.FromEmployeeSignature == null)
                                    {
                                        transaction.FromEmployeeSignature = job.OperatorSignature;
                                    }
                                    if (saveDriver && transaction.FromOtherSignature == null)
                                    {
                                        transaction.FromOtherSignature = job.DriverSignature;
                                    }
                                }
                                else
                                {
                                    //tonnage to the site, save to to signature
                                    if (saveOps && transaction.ToEmployeeSignature == null)
                                    {
                                        transaction.ToEmployeeSignature = job.OperatorSignature;
                                    }
                                    if (saveDriver && transaction.ToOtherSignature == null)
                                    {
                                        transaction.ToOtherSignature = job.DriverSignature;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // For plain weighbridge tickets the "From" pair is filled from whatever
                        // the job now holds, not only from this call's new signatures. For
                        // example, if the operator signed earlier and the driver signs now, both
                        // empty From fields are filled.
                        Transaction transaction = dc.TransactionItems
                                                    .Where(a => a.Transaction.WeighbridgeTicketId == job.Id && a.Transaction.Deleted == false && a.Deleted == false)
                                                    .Select(a => a.Transaction)
                                                    .FirstOrDefault();

                        if (transaction != null)
                        {
                            if (transaction.FromEmployeeSignature == null && job.OperatorSignature != null)
                            {
                                transaction.FromEmployeeSignature = job.OperatorSignature;
                            }
                            if (transaction.FromOtherSignature == null && job.DriverSignature != null)
                            {
                                transaction.FromOtherSignature = job.DriverSignature;
                            }
                        }
                    }
                    #endregion
                }
                // Persists the transaction changes; it also runs when nothing new was stored, in
                // which case there is nothing pending from this method.
                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// Reopens a cancelled or completed weighbridge job and returns a message for the user. The
        /// checks run in order: mobile complete or cancelled, complete skip job, complete material
        /// job, and then invoicing. The first check that fails decides the message. When the id is
        /// unknown, an empty string is returned.
        /// </summary>
        static public string ResetToActive(long id, string user, ZalroniaDataContext dc)
        {
            var job = dc.WeighbridgeJobs.FirstOrDefault(j => j.Id == id);
            string retVal;

            if (job != null)
            {
                // The job status is compared here against JobStatusType values, while the reset on
                // success writes a WeighbridgeJobStatus value.
                if (job.Status == (int)JobStatusType.MobileComplete || job.Status == (int)JobStatusType.MobileCancelled)
                {
                    retVal = "Ticket cannot be reset because it is mobile complete or cancelled";
                }
                else if (job.SkipJob != null && job.SkipJob.Status == (int)SkipJobStatus.Complete)
                {
                    retVal = "Ticket cannot be reset because the associated Skip Job is complete";
                }
                else if (job.MaterialJob != null && job.MaterialJob.Status == (int)MaterialJobStatus.Complete)
                {
                    retVal = "Ticket cannot be reset because the associated Material Job is complete";
                }
                else if (!JobIsInvoiced(id, dc))
                {
                    // Finds a single non-deleted product line on the weighbridge ticket's
                    // transactions. Only that item's CreateInvoice flag is turned off, and any
                    // other product lines are left as they were.
                    var transaction = dc.TransactionItems.FirstOrDefault(ti =>
                        ti.Deleted == false &&
                        ti.EventItemTypeId == (int)Zalronia.Core.Transaction.ItemType.Product &&
                        ti.Transaction.WeighbridgeTicketId == id);
                    if (transaction != null)
                    {
                        transaction.LastModifiedBy = user;
                        transaction.LastModified = DateTime.Now;
                        transaction.CreateInvoice = false;
                    }

                    // Undeletes the job and clears its cancellation details along with setting it
                    // active.
                    job.Deleted = false;
                    job.Status = (int)WeighbridgeJobStatus.Active;
                    job.CancellationType = null;
                    job.CancellationNotes = "";
                    job.LastModified = DateTime.Now;
                    job.LastModifiedBy = user;

                    // Every deleted item on the job is restored, whenever and however it was
                    // deleted.
                    foreach (var item in job.WeighbridgeJobItems.Where(a => a.Deleted == true))
                    {
                        item.Deleted = false;
                        item.LastModified = DateTime.Now;
                        item.LastModifiedBy = user;
                    }

                    // If the linked skip job's mobile status is MobileComplete, its main status is
                    // set to that value; otherwise it is set back to active.
                    if (job.SkipJob != null)
                    {
                        if (job.SkipJob.StatusMobile == (int)WeighbridgeJobStatus.MobileComplete)
                        {
                            job.SkipJob.Status = (int)WeighbridgeJobStatus.MobileComplete;
                        }
                        else
                        {
                            job.SkipJob.Status = (int)SkipJobStatus.Active;
                        }
                    }

                    // A single save commits the item, job, job item and skip job changes together;
                    // the log entry follows only after it succeeds.
                    dc.SubmitChanges();

                    LogHelper.Log(LogAction.Ticket_Updated, "Weighbridge job reset to active", job.AccountId, job.AddressId, id.ToString(), LogType.Weighbridge, dc);
                    retVal =
                        $"Weighbridge Ticket {job.TicketNo} has been reset, its transactions Create Invoice flag has been set to No and if there is an associated Skip Job its Status has been updated accordingly";
                }
                else
                {
                    retVal = "Ticket cannot be reset as it has already been invoiced.";
                }
            }
            else
            {
                retVal = "";
            }

            return retVal;
        }

        /// <summary>
        /// Adds a one-off MULTILOAD charge to a weighbridge job. All of these must hold: the job
        /// exists, it has a material job, it has more than one non-deleted item, it has an outlet,
        /// and OutletHelper.IsOutletOut is true for that outlet. If any one fails, the method does
        /// nothing.
        /// </summary>
        static public void AddMultiLoadCost(long weighbridgeId, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            int qty = 1;
            var job = dc.WeighbridgeJobs.FirstOrDefault(a => a.Id == weighbridgeId);

            if (job != null && job.MaterialJob != null && job.WeighbridgeJobItems.Count(a => a.Deleted == false) > 1 && job.Outlet != null && OutletHelper.IsOutletOut(job.Outlet.Code, dc))
            {
                // The product is resolved by its code through ProductHelper; if no product comes
                // back, no charge is added.
                var prod = ProductHelper.GetOrCreateProductFromCode("MULTILOAD", "Multi Load Charge", "EACH", user, dc);
                if (prod != null)
                {
                    // The price lookup gets only the product, its sale unit, the job's outlet and
                    // today's date; account, address, zone, waste type and price group are left
                    // null.
                    var ppu = new PriceHelper.ProductPriceArguments
                    {
                        ProductId = prod.Id,
                        UnitId = prod.UnitOfSaleId,
                        WasteTypeId = null,
                        AddressId = null,
                        AccountId = null,
                        OutletId = job.OutletId,
                        ZoneId = null,
                        PriceGroupId = null,
                        IsSupplierId = null,
                        CheckOnlyAccAddValues = false,
                        JobDate = DateTime.Today
                    };

                    PriceHelper helper = new PriceHelper();
                    var priceResult = helper.GetProductPrice(ppu, dc);

                    if (priceResult != null && (priceResult.PriceCash != null || priceResult.PriceAccount != null))
                    {
                        // A cash-sale job takes PriceCash and an account job takes PriceAccount,
                        // with a missing price counting as 0. For example, an account job where
                        // PriceAccount is null and PriceCash is 25 gets 0, and the guard below
                        // then adds nothing.
                        var productPrice = (!job.CashSale ? priceResult.PriceAccount ?? 0M : priceResult.PriceCash ?? 0M);
                        // The haulage buy values use PriceBand1 of the haulage cost, or 0 when
                        // there is no haulage cost.
                        var haulCharge = (priceResult.HaulageCost == null ? 0M : priceResult.HaulageCost.PriceBand1);

                        if (productPrice > 0)
                        {
                            // Numeric values are passed as strings. JobItemId comes from the job's
                            // first item, deleted or not; the earlier count check guarantees at
                            // least one item exists.
                            var wbJobData = new WeighbridgeHelper.UpdateJobItemParams
                            {
                                WeighbridgeJobItemId = null,
                                WeighbridgeJobId = weighbridgeId,
                                JobItemId = Convert.ToString(job.WeighbridgeJobItems.FirstOrDefault().MaterialJobItemId),
                                ProductId = prod.Id,
                                EwcCodeId = prod.EWCCodeId,
                                UnitId = prod.UnitOfSaleId,
                                ContainerId = null,
                                PenId = null,
                                LoadingPointId = null,
                                Quantity = qty,
                                RequestedQuantity = qty,
                                Type = OperationJobType.MaterialJob,
                                Value1 = "",
                                Value2 = "",
                                NetWeight = "",
                                ProductPrice = productPrice.ToString(),
                                PPU = productPrice.ToString(),
                                HaulBuy = haulCharge.ToString(),
                                HaulBuyUnit = haulCharge.ToString(),
                                PPUPriceId = "",
                                PPUPriceLevel = "",
                                PPUModified = "0",
                                Tax = "0",
                                PaymentNet = productPrice.ToString(),
                                InputTypeValue1 = WeightInputType.NotSet,
                                InputTypeValue2 = WeightInputType.NotSet,
                                TareWeightFileWeight = "",
                                TareWeightFileDate = "",
                                WeighbridgeDeviceId = "",
                                WeighbridgeTallyNo1 = "",
                                WeighbridgeTallyNo2 = "",
                                Direction = Direction.In,
                                ContractNo = "",
                                MinPrice = "",
                                MaxPrice = "",
                                OriginalPrice = "",
                                GenerateWasteAnalysisTicket = false,
                                ProductPriceBuyOrSell = "S"
                            };

                            CreateUpdateJobItem(wbJobData, user, null, dc, mc);


                            // Totals change only on the in-memory job entity; no SubmitChanges
                            // follows in this method.
                            job.PaymentTotal += productPrice;

                            decimal vatRate = FinanceHelper.GetVatRate(prod.VATCodeId, "", DateTime.Now, dc);

                            if (vatRate > 0)
                            {
                                // VAT is the price times the percentage rate, rounded to two
                                // places. For example, a price of 40 at a rate of 20 gives 40 /
                                // 100 * 20 = 8.00, so PaymentVatt rises by 8.00 and PaymentTotal
                                // by 48.00 in all.
                                var totalTax = System.Math.Round(Convert.ToDecimal(productPrice / 100m * vatRate), 2);
                                job.PaymentVatt += totalTax;
                                job.PaymentTotal += totalTax;
                            }

                            // The {0:C} format renders the price in the current thread culture's
                            // currency format.
                            LoggedDataHelper.Log(LogAction.Ticket_Created, string.Format("MULTILOAD item added to weighbridge job {0} value {1}", job.TicketNo, String.Format("{0:C}", productPrice)), job.AccountId, job.AddressId, job.Id.ToString(), LogType.WeighbridgeJobItem, dc, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Attaches a payment to the first linked job found, in the order skip, material, RMC, and
        /// otherwise to the weighbridge job itself. Each branch tests the navigation property and
        /// then casts the matching nullable id to long. Nothing happens for an unknown id.
        /// </summary>
        static public void AssignPaymentIdToJob(long weighbridgeId, long paymentId, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            var job = dc.WeighbridgeJobs.Where(a => a.Id == weighbridgeId).FirstOrDefault();

            if (job != null)
            {
                if (job.SkipJob != null)
                {
                    PaymentHelper.AssociatePaymentToJob(true, (long)job.SkipJobId, paymentId, OperationJobType.SkipJob, dc, mc);
                }
                else if (job.MaterialJob != null)
                {
                    PaymentHelper.AssociatePaymentToJob(true, (long)job.MaterialJobId, paymentId, OperationJobType.MaterialJob, dc, mc);
                }
                else if (job.RMCJob != null)
                {
                    PaymentHelper.AssociatePaymentToJob(true, (long)job.RMCJobId, paymentId, OperationJobType.RMC, dc, mc);
                }
                else
                {
                    PaymentHelper.AssociatePaymentToJob(true, job.Id, paymentId, OperationJobType.WeighbridgeJob, dc, mc);
                }
            }
        }

        /// <summary>
        /// Check if a job is invoiced
        /// </summary>
        /// <param name="id"></param>
        /// <param name="dc"></param>
        /// <returns></returns>
        static public bool JobIsInvoiced(long id, ZalroniaDataContext dc)
        {
            // Matches any transaction item linked by WeighbridgeTicketId that has an InvoiceId,
            // without filtering on the Deleted flags.
            return (dc.TransactionItems.Any(x => x.Transaction.WeighbridgeTicketId == id && x.InvoiceId != null));
        }


        /// <summary>
        /// Fills order statistics labels for one order and product code. The "today" labels are set
        /// only when their load count is above zero; otherwise they keep whatever text they already
        /// had. Null tonnage sums show as "0.00". The total labels are written only when showTotals
        /// is true.
        /// </summary>
        static public void GetMaterialStats(long orderId, bool showTotals, string productCode, System.Web.UI.WebControls.Label lblLoadsOrderedToday, System.Web.UI.WebControls.Label lblTonnesOrderedToday, System.Web.UI.WebControls.Label lblLoadsCompletedToday, System.Web.UI.WebControls.Label lblTonnesCompletedToday, System.Web.UI.WebControls.Label lblLoadsTotalOrdered, System.Web.UI.WebControls.Label lblTonnesTotalOrdered, ZalroniaDataContext dc)
        {
            int loadsToday = GetMaterialLoadsOrderedToday.Invoke(dc, orderId, productCode);
            if (loadsToday > 0)
            {
                lblLoadsOrderedToday.Text = loadsToday.ToString();
                lblTonnesOrderedToday.Text = GetMaterialTonnesOrderedToday.Invoke(dc, orderId, productCode).GetValueOrDefault().ToString("0.00");
            }

            int loadsComplete = GetMaterialLoadsCompleteToday.Invoke(dc, orderId, productCode);
            if (loadsComplete > 0)
            {
                lblLoadsCompletedToday.Text = loadsComplete.ToString();
                lblTonnesCompletedToday.Text = GetMaterialTonnesCompleteToday.Invoke(dc, orderId, productCode).GetValueOrDefault().ToString("0.00");
            }

            if (showTotals)
            {
                lblLoadsTotalOrdered.Text = GetMaterialJobCount.Invoke(dc, orderId, productCode).ToString();
                lblTonnesTotalOrdered.Text = GetMaterialJobTonnesSum.Invoke(dc, orderId, productCode).GetValueOrDefault().ToString("0.00");
            }
        }

        /// <summary>
        /// Returns 0 when the job is unknown, is deleted, or has no skip job.
        /// </summary>
        static public long GetSkipJobIdByWeighbridgeId(long jobId, ZalroniaDataContext dc)
        {
            return dc.WeighbridgeJobs.Where(w => w.Id == jobId && w.Deleted == false).Select(w => w.SkipJobId).FirstOrDefault() ?? 0L;
        }

        /// <summary>
        /// This overload filters the ordered-today and total queries by materialOrderItemId, but
        /// the completed-today queries by itemProductId. The label rules are the same as in the
        /// product-code overload: zero counts leave the labels untouched, and totals are written
        /// only when showTotals is true.
        /// </summary>
        static public void GetMaterialStats(long orderId, long materialOrderItemId, bool showTotals, long itemProductId, System.Web.UI.WebControls.Label lblLoadsOrderedToday, System.Web.UI.WebControls.Label lblTonnesOrderedToday, System.Web.UI.WebControls.Label lblLoadsCompletedToday, System.Web.UI.WebControls.Label lblTonnesCompletedToday, System.Web.UI.WebControls.Label lblLoadsTotalOrdered, System.Web.UI.WebControls.Label lblTonnesTotalOrdered, ZalroniaDataContext dc)
        {
            int loadsToday = GetMaterialLoadsOrderedTodayWithItemId.Invoke(dc, orderId, materialOrderItemId);
            if (loadsToday > 0)
            {
                lblLoadsOrderedToday.Text = loadsToday.ToString();
                lblTonnesOrderedToday.Text = GetMaterialTonnesOrderedTodayWithItemId.Invoke(dc, orderId, materialOrderItemId).GetValueOrDefault().ToString("0.00");
            }

            int loadsComplete = GetMaterialLoadsCompleteTodayWithItemId.Invoke(dc, orderId, itemProductId);
            if (loadsComplete > 0)
            {
                lblLoadsCompletedToday.Text = loadsComplete.ToString();
                lblTonnesCompletedToday.Text = GetMaterialTonnesCompleteTodayWithItemId.Invoke(dc, orderId, itemProductId).GetValueOrDefault().ToString("0.00");
            }

            if (showTotals)
            {
                lblLoadsTotalOrdered.Text = GetMaterialJobCountWithItemId.Invoke(dc, orderId, materialOrderItemId).ToString();
                lblTonnesTotalOrdered.Text = GetMaterialJobTonnesSumWithItemId.Invoke(dc, orderId, materialOrderItemId).GetValueOrDefault().ToString("0.00");
            }
        }

        /// <summary>
        /// Check if a job is complete
        /// </summary>
        /// <param name="id"></param>
        /// <param name="dc"></param>
        /// <returns></returns>
        static public bool JobIsComplete(long id, ZalroniaDataContext dc)
        {
            // Returns false for an unknown id and for any status other than
            // WeighbridgeJobStatus.Complete.
            return (dc.WeighbridgeJobs.Any(x => x.Id == id && x.Status == (int)WeighbridgeJobStatus.Complete));
        }

        public static bool IsType(long id, WeighbridgeJobType _type, ZalroniaDataContext dc)
        {
            // The job type is stored as an int, so the enum is cast for the comparison; an unknown
            // id returns false.
            return dc.WeighbridgeJobs.Any(x => x.Id == id && x.WeighbridgeJobType == (int)_type);
        }
    }
}
