/*
 * Writes material jobs and their items through the shared ZalroniaDataContext, and reads them back
 * for weighbridge payment checks and purchase orders. CreateUpdateJob and AddMaterialJobItem save
 * and log their changes. Complete then recomputes the job's payment totals from its live items and
 * sets its status; for a full completion it also has TransactionHelper create the material ticket
 * transaction. GetPreCompletePaymentCheck only reads the job, while GeneratePOData reads it and
 * has the purchase order created. Rows flagged Deleted are filtered out throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenbeNia.Transactions;
using Zalronia.Core;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;

namespace FenbeNia
{
    public partial class MaterialJobHelper
    {
        /// <summary>
        /// Creates a job for the order (jobId null) or updates the job, and adds its items from the
        /// order items. Returns the job id, or null when the order is not found. A new job with no
        /// ticket number takes its id as ticket number.
        /// </summary>
        public static long? CreateUpdateJob(PaymentMethodType paymentMethodType, long? jobId, long? orderId, string ticketNo, string ticketGuid,
            List<JobItem> items, JobStatusType status, string date, string shortNotes, string notes, string vehicle, decimal? loadSize, decimal? qty,
            decimal? tax, decimal? nett, decimal? vatt, decimal? total, bool minMaxPriceAdjusted, string outletCode, string haulierCode, string user,
            string custOrderNo, string vehicleTypeCode, string haulierRef, string driver, int? driverId, ZalroniaDataContext dc,
            int? priceBandingId = null, MaterialJobSources? jobSource = null)
        {
            // A missing or deleted order returns null before anything is changed or saved.
            MaterialOrder order = dc.MaterialOrders.FirstOrDefault(a => a.Id == orderId && a.Deleted == false);
            if (order == null)
            {
                return null;
            }

            MaterialJob job;
            if (jobId.HasValue)
            {
                // A deleted job is treated as missing, so updating it returns null and leaves the
                // order untouched.
                job = dc.MaterialJobs.FirstOrDefault(a => a.Id == jobId && a.Deleted == false);
                if (job == null)
                {
                    return null;
                }
            }
            else
            {
                // The caller's ticketGuid is kept when given, otherwise a new one is made. The job
                // is only queued here; nothing reaches the database until SubmitChanges below.
                job = new MaterialJob
                {
                    Created = DateTime.Now,
                    MaterialOrderId = order.Id,
                    Guid = string.IsNullOrEmpty(ticketGuid) ? System.Guid.NewGuid().ToString() : ticketGuid,
                    CreatedByWeighbridge = false
                };
                dc.MaterialJobs.InsertOnSubmit(job);
            }

            // An empty ticketNo keeps the current number. A new job without one takes its id as
            // ticket number after the first save.
            if (!string.IsNullOrEmpty(ticketNo))
            {
                job.TicketNo = ticketNo;
            }

            DateTime jobDate;
            // A parsed value is split into Date at midnight and Time as short time text in the
            // current culture. An empty or unparsable date keeps the stored one; a new job then
            // gets today.
            if (!string.IsNullOrEmpty(date) && DateTime.TryParse(date, out jobDate))
            {
                job.Date = jobDate.Date;
                job.Time = jobDate.ToShortTimeString();
            }
            else if (job.Date == null)
            {
                job.Date = DateTime.Today;
            }

            job.Status = (int)status;
            job.PaymentType = (int)paymentMethodType;
            // Null keeps the stored notes, but an empty string overwrites them. Vehicle and driver
            // below differ: an empty string there keeps the stored value.
            job.ShortNotes = shortNotes ?? job.ShortNotes;
            job.Notes = notes ?? job.Notes;
            if (!string.IsNullOrEmpty(vehicle))
            {
                job.Vehicle = vehicle;
            }
            if (!string.IsNullOrEmpty(driver))
            {
                job.Driver = driver;
            }
            // qty wins over loadSize, and loadSize over the stored quantity. For example, qty null
            // with loadSize 8 stores 8.
            job.Qty = qty ?? loadSize ?? job.Qty;
            // Falls back to the order's customer order number on every call, so an empty
            // custOrderNo resets the job to the order's value.
            job.CustOrderNo = !string.IsNullOrEmpty(custOrderNo) ? custOrderNo : order.CustOrderNo;
            job.HaulierRef = haulierRef ?? job.HaulierRef;
            job.MinMaxPriceAdjusted = minMaxPriceAdjusted;
            // The payment amounts are always overwritten, including with null. Complete later
            // replaces them with the sums of the items.
            job.PaymentNett = nett;
            job.PaymentVatt = vatt;
            job.PaymentTotal = total;
            if (jobSource.HasValue)
            {
                job.Source = (int)jobSource.Value;
            }

            if (!string.IsNullOrEmpty(outletCode))
            {
                // An outlet code that matches no active outlet keeps the job's current outlet.
                // Without a code, the order's outlet is used only when the job has none yet.
                job.OutletId = dc.Outlets.Where(a => a.Code == outletCode && a.Deleted == false).Select(a => (int?)a.Id).FirstOrDefault() ?? job.OutletId;
            }
            else if (job.OutletId == null)
            {
                job.OutletId = order.OutletId;
            }

            if (!string.IsNullOrEmpty(vehicleTypeCode))
            {
                job.VehicleTypeId = dc.VehicleTypes.Where(a => a.Code == vehicleTypeCode).Select(a => (int?)a.Id).FirstOrDefault() ?? job.VehicleTypeId;
            }

            if (!string.IsNullOrEmpty(haulierCode))
            {
                job.HaulierIdSetOnVehicleAssign = dc.Suppliers.Where(a => a.Code == haulierCode && a.Deleted == false).Select(a => (int?)a.Id).FirstOrDefault() ?? job.HaulierIdSetOnVehicleAssign;
            }

            job.LastModified = DateTime.Now;
            job.LastModifiedBy = user;

            // Items are appended to those the job already has; none are matched, replaced or
            // removed.
            if (items != null)
            {
                foreach (JobItem jobItem in items)
                {
                    // The order item is matched by id alone. When none matches, the item gets no
                    // order item link and its product comes from ProductCode instead.
                    var orderItem = dc.MaterialOrderItems.FirstOrDefault(a => a.Id == jobItem.MaterialOrderItemId);

                    var item = new MaterialJobItem
                    {
                        Created = DateTime.Now,
                        CreatedBy = user,
                        LastUpdated = DateTime.Now,
                        LastUpdatedBy = user,
                        MaterialOrderItemId = orderItem != null ? (long?)orderItem.Id : null,
                        Qty = jobItem.Qty,
                        HaulageCostUnitCode = jobItem.HaulageCostUnitCode,
                        HaulageCostUnitCost = jobItem.HaulageCostUnitCost,
                        CustomerOrderNo = jobItem.CustomerOrderNo,
                        Nett = jobItem.Nett,
                        Vatt = jobItem.Vatt,
                        Total = jobItem.Total,
                        RebateHidden = jobItem.RebateHidden,
                        PriceBandingId = jobItem.PriceBandingId ?? priceBandingId,
                        ProductPriceBuyOrSell = 'S'
                    };

                    if (orderItem != null)
                    {
                        item.ProductId = orderItem.ProductId;
                        item.UnitId = orderItem.UnitId;
                        item.EWCCodeId = orderItem.EWCCodeId;
                        item.VehicleTypeId = orderItem.VehicleTypeId;
                        item.PenId = orderItem.PenId;
                    }
                    else if (!string.IsNullOrEmpty(jobItem.ProductCode))
                    {
                        item.ProductId = dc.Products.Where(a => a.Code == jobItem.ProductCode && a.Deleted == false).Select(a => (int?)a.Id).FirstOrDefault();
                    }

                    if (!string.IsNullOrEmpty(jobItem.PenCode))
                    {
                        // A matching pen code overrides the pen copied from the order item. An
                        // unknown code keeps that pen, or leaves none.
                        item.PenId = dc.Pens.Where(a => a.Code == jobItem.PenCode).Select(a => (int?)a.Id).FirstOrDefault() ?? item.PenId;
                    }

                    job.MaterialJobItems.Add(item);
                }
            }

            // This first save gives a new job its database id, which the ticket number and the log
            // entry below both need.
            dc.SubmitChanges();

            if (string.IsNullOrEmpty(job.TicketNo))
            {
                // A second save stores the id-based ticket number; job id 1234 gives ticket
                // "1234".
                job.TicketNo = job.Id.ToString();
                dc.SubmitChanges();
            }

            LoggedDataHelper.Log(jobId.HasValue ? LogAction.Updated : LogAction.Created, string.Format("Material job {0} {1}", job.TicketNo, jobId.HasValue ? "updated" : "created"),
                order.AccountId, order.AddressId, job.Id.ToString(), LogType.MaterialJob, user, dc, false);

            return job.Id;
        }

        /// <summary>
        /// Adds an item with its own prices to a job (extras). The product, unit, EWC, tax and VAT
        /// codes are looked up; unknown codes leave their ids empty.
        /// </summary>
        public static long AddMaterialJobItem(long jobId, MaterialJobItemAddParams param, bool webPortalEnabled, string user, ZalroniaDataContext dc)
        {
            // Each code is looked up on its own, and an unknown or empty code leaves that id null.
            // jobId is stored as given without a lookup, and the prices are copied from param
            // unchanged.
            var item = new MaterialJobItem
            {
                Created = DateTime.Now,
                CreatedBy = user,
                LastUpdated = DateTime.Now,
                LastUpdatedBy = user,
                MaterialJobId = jobId,
                ProductId = string.IsNullOrEmpty(param.Product) ? null : dc.Products.Where(a => a.Code == param.Product && a.Deleted == false).Select(a => (int?)a.Id).FirstOrDefault(),
                UnitId = string.IsNullOrEmpty(param.Unit) ? null : dc.UnitOfSales.Where(a => a.Code == param.Unit).Select(a => (int?)a.Id).FirstOrDefault(),
                EWCCodeId = string.IsNullOrEmpty(param.EWC) ? null : dc.EWCCodes.Where(a => a.Code == param.EWC).Select(a => (int?)a.Id).FirstOrDefault(),
                TaxCodeId = string.IsNullOrEmpty(param.TaxCode) ? null : dc.TaxCodes.Where(a => a.Code == param.TaxCode).Select(a => (int?)a.Id).FirstOrDefault(),
                VatCodeId = string.IsNullOrEmpty(param.VATCode) ? null : dc.VATCodes.Where(a => a.Code == param.VATCode).Select(a => (int?)a.Id).FirstOrDefault(),
                Qty = param.Qty,
                CustomerOrderNo = param.CustomerOrderNo,
                Notes = param.Notes,
                PriceId = param.PriceId,
                PriceLevel = param.PriceLevel,
                ProductPrice = param.ProductPrice,
                ProductPriceBuyOrSell = param.ProductPriceBuyOrSell,
                UnitPrice = param.UnitPrice,
                HaulageCostUnitCost = param.HaulageCostUnitCost,
                HaulageCostUnitCode = param.HaulageCostUnitCode,
                HaulierSellUnitPrice = param.HaulierSellUnitPrice,
                HaulierSellCode = param.HaulierSellCode,
                SupplierBuy = param.SupplierBuy,
                SupplierUnitCost = param.SupplierUnitCost,
                SupplierHaulBuy = param.SupplierHaulBuy,
                SupplierHaulSell = param.SupplierHaulSell,
                Nett = param.Nett,
                Vatt = param.Vatt,
                Total = param.Total
            };

            dc.MaterialJobItems.InsertOnSubmit(item);
            // Saving here is what gives the new item the id that is returned.
            dc.SubmitChanges();

            // Logged against the job with no account or address, because the order is not loaded
            // here.
            LoggedDataHelper.Log(LogAction.Added, string.Format("Item {0} x {1} added", param.Qty, param.Product), null, null, jobId.ToString(), LogType.MaterialJob, user, dc, false);

            return item.Id;
        }

        /// <summary>
        /// The payment state of a weighbridge ticket's material job: what its items come to, what
        /// was taken against it, and whether a cash job still has to be paid.
        /// </summary>
        public static WeighbridgeHelper.PreCompletePaymentCheckOut GetPreCompletePaymentCheck(WeighbridgeJob weighbridge, WeighbridgeHelper.PreCompletePaymentCheckOut check, ZalroniaDataContext dc)
        {
            // The weighbridge ticket must already have a material job; the job's members are read
            // without a null check.
            MaterialJob job = weighbridge.MaterialJob;

            // Only payments that are not deleted, succeeded and are above zero count toward the
            // amount taken. An empty set gives 0.
            decimal? totalPaid = job.Payments.Where(a => !a.Deleted && a.Success && a.Value != null && a.Value > decimal.Zero).Select(a => a.Value).Sum();
            check.TotalTakenValue = totalPaid.GetValueOrDefault();

            var items = job.MaterialJobItems.Where(a => !a.Deleted).ToList();
            check.NettValue = items.Sum(a => a.Nett) ?? job.PaymentNett ?? decimal.Zero;
            check.VatValue = items.Sum(a => a.Vatt) ?? job.PaymentVatt ?? decimal.Zero;
            // Gross is worked out as Nett plus VAT rather than summed from the item totals: a Nett
            // of 100 and VAT of 20 give 120.
            check.GrossValue = check.NettValue + check.VatValue;

            bool isCash = job.MaterialOrder != null && job.MaterialOrder.CashSale;
            // The caller's IsCash and RequestPayment are only ever raised here, never cleared. A
            // cash sale at an outlet marked as buying does not request payment.
            check.IsCash = check.IsCash || isCash;
            if (isCash && !check.OutletIsBuy)
            {
                check.RequestPayment = true;
            }

            return check;
        }

        /// <summary>
        /// Completes a job. An automatic completion (or one whose transaction is already made)
        /// sets it Complete; otherwise it is left weighbridge complete for the office to finish.
        /// Unless transactionCreated, a Complete job gets its material ticket transaction.
        /// </summary>
        public static MaterialJobComplete Complete(long jobId, string user, bool autoComplete, bool transactionCreated, long? transactionId, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            // Complete stays false on every early return, and Message says why.
            var result = new MaterialJobComplete { Complete = false };

            MaterialJob job = dc.MaterialJobs.FirstOrDefault(a => a.Id == jobId && a.Deleted == false);
            if (job == null)
            {
                result.Message = "Job not found";
                return result;
            }

            // An invoiced job is left unchanged and is reported as not completed.
            if (job.Status == (int)Statuses.Invoiced)
            {
                result.Message = "Job already invoiced";
                return result;
            }

            // With autoComplete false and transactionCreated false, the job becomes
            // WeighbridgeComplete and no transaction is made.
            bool complete = autoComplete || transactionCreated;

            job.Status = complete ? (int)JobStatusType.Complete : (int)JobStatusType.WeighbridgeComplete;
            job.TimeComplete = DateTime.Now;
            job.LastModified = DateTime.Now;
            job.LastModifiedBy = user;

            // Replaces the amounts stored by CreateUpdateJob with sums over the non-deleted items.
            // Items with a null amount add nothing to the sum.
            job.PaymentNett = job.MaterialJobItems.Where(a => !a.Deleted).Sum(a => a.Nett);
            job.PaymentVatt = job.MaterialJobItems.Where(a => !a.Deleted).Sum(a => a.Vatt);
            job.PaymentTotal = job.MaterialJobItems.Where(a => !a.Deleted).Sum(a => a.Total);

            // The job is saved first, so its status and totals are stored before CreateTransaction
            // runs; that call receives only the job id.
            dc.SubmitChanges();

            if (complete && !transactionCreated)
            {
                TransactionHelper.CreateTransaction(job.Id, Zalronia.Core.Transaction.EventType.MaterialTicket, SingleChargeType.None, new TransactionHelper.TransactionParamaters(), user, dc, dcImage);
            }

            LoggedDataHelper.Log(LogAction.Completed, string.Format("Material job {0} {1}", job.TicketNo, complete ? "completed" : "weighbridge completed"),
                job.MaterialOrder != null ? job.MaterialOrder.AccountId : null, job.MaterialOrder != null ? job.MaterialOrder.AddressId : null, job.Id.ToString(), LogType.MaterialJob, user, dc, false);

            // Reports success for both Complete and WeighbridgeComplete.
            result.Complete = true;
            // The ticket email is offered only for a full completion of a job with an order, and
            // only when the setting is on (it defaults to false). SendEmail is set only when an
            // address was found.
            if (complete && job.MaterialOrder != null && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("sendmailticketonmaterialjobcomplete", dc), false))
            {
                result.EmailAddress = GetOrderEmailAddresses(job.MaterialOrder, dc);
                result.SendEmail = !string.IsNullOrEmpty(result.EmailAddress);
            }

            return result;
        }

        /// <summary>
        /// The purchase order for the material job's outlet supplier: the order is raised (or the
        /// one already raised is taken), to the supplier, for the delivery site, with a line for
        /// each of the job's bought items at the supplier's unit cost. An unknown job, or one
        /// whose outlet has no supplier, gives an empty order.
        /// </summary>
        public static FenbeNia.Finance.PurchaseOrderHelper.PurchaseOrderDetails GeneratePOData(long jobId, bool setAsPrinted, string user, ZalroniaDataContext dc)
        {
            var poData = new FenbeNia.Finance.PurchaseOrderHelper.PurchaseOrderDetails();
            MaterialJob job = dc.MaterialJobs.FirstOrDefault(a => a.Id == jobId && a.Deleted == false);
            if (job == null || job.Outlet == null || job.Outlet.Supplier == null)
            {
                return poData;
            }

            MaterialOrder order = job.MaterialOrder;
            Supplier supplier = job.Outlet.Supplier;
            // Called before any field is filled, so the purchase order is raised even if the job
            // has no bought items.
            poData.POId = FenbeNia.Finance.PurchaseOrderHelper.CreatePurchaseOrder(supplier.Id, job.Id, job.TicketNo, setAsPrinted, OperationJobType.RawMaterial, user, dc);
            poData.JobCreatedBy = job.CreatedBy;
            poData.PORaisedBy = user;
            poData.SupplierToContact = supplier.Code;
            poData.SiteContactName = order != null ? order.ContactName : "";
            poData.SiteContactNo = order != null ? order.ContactTel : "";
            poData.CustomerOrderNo = !string.IsNullOrEmpty(job.CustOrderNo) ? job.CustOrderNo : (order != null ? order.CustOrderNo : "");
            // A job with no status is shown as Active.
            poData.Status = job.Status.HasValue ? (JobStatusType)job.Status.Value : JobStatusType.Active;

            string contactName = "";
            string contactNumber = "";
            string contactEmail = "";
            string contactFax = "";
            // Takes the first live contact that has an email and receives email invoices. Without
            // one, the contact fields stay empty strings.
            var contact = supplier.Contacts.Where(a => !a.Deleted && a.Email != "" && a.ReceiveEmailInvoices).FirstOrDefault();
            if (contact != null)
            {
                contactName = contact.FirstName + " " + contact.Surname;
                contactNumber = contact.OfficeTel;
                contactEmail = contact.Email;
                contactFax = contact.Fax;
            }
            poData.CompanyTo = new CompanyInformation
            {
                Name = supplier.Name,
                Address1 = supplier.Address1,
                Address2 = supplier.Address2,
                Address3 = supplier.Address3,
                Town = supplier.Town,
                County = supplier.County,
                Postcode = supplier.Postcode,
                ContactName = contactName,
                Phone = contactNumber,
                Email = contactEmail,
                Fax = contactFax
            };

            poData.Date = job.Date.HasValue ? job.Date.Value.ToShortDateString() : "";
            poData.Time = job.Time;
            poData.PONumber = job.TicketNo;
            poData.Notes = job.Notes;
            // Without an order, EndCompany is left as the new PurchaseOrderDetails set it.
            if (order != null)
            {
                poData.EndCompany = new CompanyInformation
                {
                    Name = order.DeliveryAddressName,
                    Address1 = order.DeliveryAddressLine1,
                    Address2 = order.DeliveryAddressLine2,
                    Address3 = order.DeliveryAddressLine3,
                    County = order.DeliveryAddressCounty,
                    Postcode = order.DeliveryAddressPostcode,
                    ContactName = order.ContactName,
                    Phone = order.ContactTel,
                    PremisesCode = "",
                    SicCode = ""
                };
            }

            // Only items not marked 'S' become order lines, so the items created by
            // CreateUpdateJob never appear here.
            foreach (var item in job.MaterialJobItems.Where(a => !a.Deleted && a.ProductPriceBuyOrSell != 'S'))
            {
                // SupplierUnitCost wins over SupplierBuy. With SupplierUnitCost null, SupplierBuy
                // 12.50 and Qty 4, Price is "12.50" and Nett is 50.00. With both costs null, the
                // line has a blank price and a Nett of 0.
                decimal? unitCost = item.SupplierUnitCost ?? item.SupplierBuy;
                poData.Items.Add(new FenbeNia.Finance.PurchaseOrderHelper.PurchaseOrderItemDetails
                {
                    Product = item.Product != null ? item.Product.Description : "",
                    WasteType = "",
                    Qty = Convert.ToString(item.Qty ?? 0),
                    Unit = item.UnitOfSale != null ? item.UnitOfSale.Code : "",
                    UnitLong = item.UnitOfSale != null ? item.UnitOfSale.Description : "",
                    EWCCode = "",
                    TonnageCharge = "",
                    Price = unitCost.HasValue ? unitCost.ToString() : "",
                    Nett = (unitCost ?? 0) * (item.Qty ?? 0)
                });
            }
            // The total is the sum of the line Netts alone, with no VAT added.
            poData.TotalNett = poData.Items.Sum(a => a.Nett);

            return poData;
        }
    }
}
