/*
 * Builds named, string-valued exchange records from company, skip order and material order data
 * and queues them for the website target. Each Send method finds its entity (or uses one passed
 * in), starts the record with CreateHeaderSection, adds one ExchangeRecordItem per field, and
 * hands the record to SaveToQue keyed by the entity id. SendOrdersAndJobs and SendJobs walk an
 * account's non-deleted orders and their non-deleted jobs, queueing each job followed by its
 * images. SendOrdersAndJobs pages through them 100 at a time and also queues each order, while
 * SendJobs can limit jobs by creation date. The data context passed in is used both for lookups
 * and by SaveToQue.
 */
using System;
using System.Linq;
using Zalronia.DataBase;
using Zalronia.Core;
using Zalronia.Core.External;
using ZalroniaStoreDatabase;

namespace FenbeNia.External.WebPortal
{
    public partial class WebPortalHelper : ExternalBase
    {
        /// <summary>
        /// Queues one "company" record for the given id; if no company has that id, nothing is
        /// queued and no error is raised.
        /// </summary>
        public static void SendCompany(int companyId, string wscreatedby, ZalroniaDataContext dc)
        {
            // FirstOrDefault yields null rather than throwing when the id is not found, which the
            // null check below relies on.
            Zalronia.DataBase.Company cCompany = 
                dc.Companies
                .Where(a => a.Id == companyId)
                .FirstOrDefault();

            if (cCompany != null)
            {
                // The header is tied to the company id under the record type "company", and the
                // same id is used below as the queue key.
                ExchangeItem ei = CreateHeaderSection(cCompany.Id, "company", DataType.Normal);

                // "wid" repeats the local id inside the field list, the same convention the order
                // records below follow.
                ei.Items.Add(new ExchangeRecordItem() { Name = "wid", Value = cCompany.Id.ToString() });

                ei.Items.Add(new ExchangeRecordItem() { Name = "AccountCodeAutoPreFixOut", Value = cCompany.AccountCodeAutoPreFixOut });
                ei.Items.Add(new ExchangeRecordItem() { Name = "AddressLine1", Value = cCompany.AddressLine1 });
                ei.Items.Add(new ExchangeRecordItem() { Name = "AddressLine2", Value = cCompany.AddressLine2 });
                ei.Items.Add(new ExchangeRecordItem() { Name = "AddressLine3", Value = cCompany.AddressLine3 });
                ei.Items.Add(new ExchangeRecordItem() { Name = "AddressLine4", Value = cCompany.AddressLine4 });
                ei.Items.Add(new ExchangeRecordItem() { Name = "AddressPostcode", Value = cCompany.AddressPostcode });
                ei.Items.Add(new ExchangeRecordItem() { Name = "AttachImagesToTicket", Value = cCompany.AttachImagesToTicket.ToString() });
                ei.Items.Add(new ExchangeRecordItem() { Name = "AttachTicketsToEmailInvoice", Value = cCompany.AttachTicketsToEmailInvoice.ToString() });
                ei.Items.Add(new ExchangeRecordItem() { Name = "AttachTicketsToInvoice", Value = cCompany.AttachTicketsToInvoice.ToString() });
                ei.Items.Add(new ExchangeRecordItem() { Name = "CompanyCode", Value = cCompany.CompanyCode });
                ei.Items.Add(new ExchangeRecordItem() { Name = "CompanyName", Value = cCompany.CompanyName });
                ei.Items.Add(new ExchangeRecordItem() { Name = "CreditControlSystem", Value = cCompany.CreditControlSystem.ToString() });
                ei.Items.Add(new ExchangeRecordItem() { Name = "CreditControlVersion", Value = cCompany.CreditControlVersion });
                ei.Items.Add(new ExchangeRecordItem() { Name = "Email", Value = cCompany.Email });
                ei.Items.Add(new ExchangeRecordItem() { Name = "Fax", Value = cCompany.Fax });
                ei.Items.Add(new ExchangeRecordItem() { Name = "ImageDocImageId", Value = cCompany.ImageDocImageId.ToString() });
                ei.Items.Add(new ExchangeRecordItem() { Name = "ImageInvoiceFooterId", Value = cCompany.ImageInvoiceFooterId.ToString() });
                ei.Items.Add(new ExchangeRecordItem() { Name = "ImageInvoiceHeaderId", Value = cCompany.ImageInvoiceHeaderId.ToString() });
                ei.Items.Add(new ExchangeRecordItem() { Name = "ImageInvoiceSubFooterImageId", Value = cCompany.ImageInvoiceSubFooterImageId.ToString() });
                ei.Items.Add(new ExchangeRecordItem() { Name = "ImageRollPrinterHeaderId", Value = cCompany.ImageRollPrinterHeaderId.ToString() });
                ei.Items.Add(new ExchangeRecordItem() { Name = "ImageSignatureImageId", Value = cCompany.ImageSignatureImageId.ToString() });
                ei.Items.Add(new ExchangeRecordItem() { Name = "ImageTicketImageId", Value = cCompany.ImageTicketImageId.ToString() });
                ei.Items.Add(new ExchangeRecordItem() { Name = "ImageWasteReportImageId", Value = cCompany.ImageWasteReportImageId.ToString() });
                ei.Items.Add(new ExchangeRecordItem() { Name = "ImageWeighbridgeSignatureId", Value = cCompany.ImageWeighbridgeSignatureId.ToString() });
                // Field names are sent exactly as written, so this lowercase key and the
                // mixed-case keys around it must keep their spelling and case.
                ei.Items.Add(new ExchangeRecordItem() { Name = "invoicefootermessage", Value = cCompany.InvoiceFooterMessage });
                ei.Items.Add(new ExchangeRecordItem() { Name = "InvoiceNo", Value = cCompany.InvoiceNo });
                ei.Items.Add(new ExchangeRecordItem() { Name = "LicenseNo", Value = cCompany.LicenseNo });
                ei.Items.Add(new ExchangeRecordItem() { Name = "PermitNo", Value = cCompany.PermitNo });
                ei.Items.Add(new ExchangeRecordItem() { Name = "Telephone", Value = cCompany.Telephone });
                ei.Items.Add(new ExchangeRecordItem() { Name = "AlternativeTelephone", Value = cCompany.AlternativeTelephone });
                ei.Items.Add(new ExchangeRecordItem() { Name = "VatReg", Value = cCompany.VatReg });
                ei.Items.Add(new ExchangeRecordItem() { Name = "WasteCarrierNo", Value = cCompany.WasteCarrierNo });
                ei.Items.Add(new ExchangeRecordItem() { Name = "Website", Value = cCompany.Website });
                ei.Items.Add(new ExchangeRecordItem() { Name = "ExternalReference1", Value = cCompany.ExternalReference1 });
                ei.Items.Add(new ExchangeRecordItem() { Name = "ExternalReference2", Value = cCompany.ExternalReference2 });
                ei.Items.Add(new ExchangeRecordItem() { Name = "ExternalReference3", Value = cCompany.ExternalReference3 });
                ei.Items.Add(new ExchangeRecordItem() { Name = "ExternalReference4", Value = cCompany.ExternalReference4 });
                ei.Items.Add(new ExchangeRecordItem() { Name = "RegistrationNo", Value = cCompany.RegistrationNo });
                // Convert.ToString is used here instead of calling ToString on the value.
                ei.Items.Add(new ExchangeRecordItem() { Name = "ImageCompanyLogoId", Value = Convert.ToString(cCompany.ImageCompanyLogoId) });
                ei.Items.Add(new ExchangeRecordItem() { Name = "invoiceemail_attachimages_skip", Value = cCompany.InvoiceEmail_AttachImages_Skip.ToString() });
                // No Deleted filter is applied when loading, so a soft-deleted company is still
                // queued, carrying its Deleted flag in this field.
                ei.Items.Add(new ExchangeRecordItem() { Name = "Deleted", Value = cCompany.Deleted.ToString() });

                //Save
                SaveToQue(TargetType.Website, ei, cCompany.Id.ToString(), wscreatedby, dc);
            }
        }

        /// <summary>
        /// Queues every non-deleted skip order of the account with its non-deleted jobs and their
        /// images, then does the same for material orders. Orders and jobs are read in pages of 100
        /// so that only one page at a time is loaded into a list.
        /// </summary>
        public static void SendOrdersAndJobs(long accountId, string wscreatedby, int greaterThan, DateTime? fromDate, DateTime? toDate, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            // The query is deferred; it runs once for Count and again for each page taken below.
            var skipOrders = dc.SkipOrders.Where(a => !a.Deleted && a.AccountId == accountId);

            int pageSize = 100;
            decimal rowCount = skipOrders.Count();
            // Ceiling division done in decimal: for 250 orders, 250/100 = 2.5 truncates to 2, the
            // remainder 50 is non-zero so one page is added, giving 3; for 200 orders the
            // remainder is 0, giving 2; for no orders it gives 0 and the loop below never runs.
            int pages = (int)(rowCount / pageSize) + ((rowCount % pageSize) != decimal.Zero ? 1 : 0);

            for (int page = 0; page <= (pages - 1); page++)
            {
                // Each page is materialised with ToList before any record is sent, so the sends
                // below work on a fixed list of at most 100 orders.
                var orders = skipOrders
                    .Skip(page * pageSize)
                    .Take(pageSize)
                    .ToList();

                foreach (var order in orders)
                {
                    // The loaded order is passed in so SendSkipOrder does not look it up again; it
                    // also queues the order's address before the order.
                    SendSkipOrder(order.Id, wscreatedby, dc, order);

                    // Only this order's jobs that are not flagged Deleted are sent.
                    var skipJobs = order.SkipJobs.Where(a => !a.Deleted);

                    // Jobs use the same page size as orders, 100, and the same ceiling
                    // calculation.
                    int pageSizeJob = pageSize;
                    decimal rowCountJob = skipJobs.Count();
                    int pagesJob = (int)(rowCountJob / pageSizeJob) + ((rowCountJob % pageSizeJob) != decimal.Zero ? 1 : 0);

                    for (int pageJob = 0; pageJob <= (pagesJob - 1); pageJob++)
                    {
                        var jobs = skipJobs
                            .Skip(pageJob * pageSizeJob)
                            .Take(pageSizeJob)
                            .ToList();

                        foreach (var skipJob in jobs)
                        {
                            // The job entity is passed so it is not looked up again; the job is
                            // queued before its images.
                            SendSkipJob(skipJob.Id, wscreatedby, false, dc, skipJob);
                            SendSkipJobImages(skipJob.Id, wscreatedby, dc, dcImage);
                        }
                    }
                }
            }

            // Material orders are only processed once all skip orders and their jobs have been
            // queued.
            var materialOrders = dc.MaterialOrders.Where(a => !a.Deleted && a.AccountId == accountId);

            // The page variables from the skip order pass are reused with the same page size of
            // 100.
            pageSize = 100;
            rowCount = materialOrders.Count();
            pages = (int)(rowCount / pageSize) + ((rowCount % pageSize) != decimal.Zero ? 1 : 0);

            for (int page = 0; page <= (pages - 1); page++)
            {
                var orders = materialOrders.Skip(page * pageSize)
                    .Take(pageSize)
                    .ToList();

                foreach (var order in orders)
                {
                    // The loaded material order is passed in to avoid a second lookup by id.
                    SendMaterialOrder(order.Id, wscreatedby, true, dc, order);

                    var materialJobs = order.MaterialJobs.Where(a => !a.Deleted);

                    int pageSizeJob = pageSize;
                    decimal rowCountJob = materialJobs.Count();
                    int pagesJob = (int)(rowCountJob / pageSizeJob) + ((rowCountJob % pageSizeJob) != decimal.Zero ? 1 : 0);

                    for (int pageJob = 0; pageJob <= (pagesJob - 1); pageJob++)
                    {
                        var jobs = materialJobs
                            .Skip(pageJob * pageSizeJob)
                            .Take(pageSizeJob)
                            .ToList();

                        foreach (var mJob in jobs)
                        {
                            // Each material job is queued with its entity passed in, then its
                            // images are queued.
                            SendMaterialJob(mJob.Id, wscreatedby, true, false, dc, mJob);
                            SendMaterialJobImages(mJob.Id, wscreatedby, dc, dcImage);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Queues only jobs and their images, not the orders themselves, for the account's
        /// non-deleted skip and material orders. Orders and jobs are enumerated straight from their
        /// queries without paging.
        /// </summary>
        public static void SendJobs(long accountId, string wscreatedby, int greaterThan, DateTime? fromDate, DateTime? toDate, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            var skipOrders = dc.SkipOrders.Where(a => !a.Deleted && a.AccountId == accountId);
            // The order query is enumerated directly, so the sends inside run while it is being
            // read.
            foreach (var order in skipOrders)
            {
                
                // A null fromDate or toDate removes that bound. The upper bound is the day after
                // toDate, exclusive: when toDate falls at midnight on some day D, every job
                // created at any time on D still passes, and the first job excluded is one created
                // at midnight starting D + 1.
                var skipJobs = order.SkipJobs.Where(a => !a.Deleted && (fromDate.HasValue == false || a.Created >= fromDate) && (toDate.HasValue == false || (a.Created < toDate.Value.AddDays(1))));
                foreach (var skipJob in skipJobs)
                {
                    // No entity is passed here, so SendSkipJob has to find the job by its id
                    // itself.
                    SendSkipJob(skipJob.Id, wscreatedby, false, dc);
                    SendSkipJobImages(skipJob.Id, wscreatedby, dc, dcImage);
                }
            }

            var materialOrders = dc.MaterialOrders.Where(a => !a.Deleted && a.AccountId == accountId);
            foreach (var order in materialOrders)
            {

                // Material jobs use the same deleted and date rules as the skip jobs above.
                var materialJobs = order.MaterialJobs.Where(a => !a.Deleted && (fromDate.HasValue == false || a.Created >= fromDate) && (toDate.HasValue == false || (a.Created < toDate.Value.AddDays(1))));
                foreach (var mJob in materialJobs)
                {
                    SendMaterialJob(mJob.Id, wscreatedby, true, false, dc);
                    SendMaterialJobImages(mJob.Id, wscreatedby, dc, dcImage);
                }
            }
        }

        /// <summary>
        /// Queues one "skiporder" record. Callers that already hold the order can pass it to skip
        /// the lookup; otherwise it is found by orderId, and if none exists nothing is queued.
        /// </summary>
        public static void SendSkipOrder(long orderId, string wscreatedby, ZalroniaDataContext dc, SkipOrder order = null)
        {
            if (order == null)
            {
                order = dc.SkipOrders
                    .Where(a => a.Id == orderId)
                    .FirstOrDefault();
            }

            if (order != null)
            {
                // The order's address record is queued first, ahead of the order that refers to it
                // through "addresswid".
                if (order.AddressId != null)
                {
                    SendAddress(order.AddressId.Value, wscreatedby, dc);
                }

                ExchangeItem ei = CreateHeaderSection(order.Id, "skiporder", DataType.Normal);

                ei.Items.Add(new ExchangeRecordItem() { Name = "wid", Value = order.Id.ToString() });
                ei.Items.Add(new ExchangeRecordItem() { Name = "orderno", Value = order.OrderNo });
                ei.Items.Add(new ExchangeRecordItem() { Name = "accountwid", Value = order.AccountId.ToString() });
                // AddressId is nullable, and a nullable with no value converts to an empty string,
                // so "addresswid" is empty for an order without an address.
                ei.Items.Add(new ExchangeRecordItem() { Name = "addresswid", Value = order.AddressId.ToString() });
                ei.Items.Add(new ExchangeRecordItem() { Name = "productwid", Value = order.ProductId.ToString() });
                ei.Items.Add(new ExchangeRecordItem() { Name = "wastetypewid", Value = order.WasteTypeId.ToString() });
                // Related lookups are sent by their Code, with an empty string when the order has
                // no related row.
                ei.Items.Add(new ExchangeRecordItem() { Name = "zone", Value = order.Zone != null ? order.Zone.Code : "" });
                ei.Items.Add(new ExchangeRecordItem() { Name = "area", Value = order.AreaCode != null ? order.AreaCode.Code : "" });
                ei.Items.Add(new ExchangeRecordItem() { Name = "outletwid", Value = order.OutletId.ToString() });
                ei.Items.Add(new ExchangeRecordItem() { Name = "orderedby", Value = order.OrderedBy });
                ei.Items.Add(new ExchangeRecordItem() { Name = "orderedbyemail", Value = order.OrderedByEmail });
                ei.Items.Add(new ExchangeRecordItem() { Name = "orderedbytel", Value = order.OrderedByTel });
                ei.Items.Add(new ExchangeRecordItem() { Name = "addressname", Value = order.DeliveryAddressName });
                ei.Items.Add(new ExchangeRecordItem() { Name = "address1", Value = order.DeliveryAddressLine1 });
                ei.Items.Add(new ExchangeRecordItem() { Name = "address2", Value = order.DeliveryAddressLine2 });
                ei.Items.Add(new ExchangeRecordItem() { Name = "address3", Value = order.DeliveryAddressLine3 });
                ei.Items.Add(new ExchangeRecordItem() { Name = "contact", Value = order.ContactName });
                ei.Items.Add(new ExchangeRecordItem() { Name = "contacttel", Value = order.ContactTel });
                ei.Items.Add(new ExchangeRecordItem() { Name = "contactemail", Value = order.ContactEmail });
                ei.Items.Add(new ExchangeRecordItem() { Name = "contactemailsend", Value = order.ContactEmailSend.ToString() });
                // The "town" key carries the fourth delivery address line; the postcode goes
                // separately under "postcode".
                ei.Items.Add(new ExchangeRecordItem() { Name = "town", Value = order.DeliveryAddressLine4 });
                ei.Items.Add(new ExchangeRecordItem() { Name = "postcode", Value = order.DeliveryAddressPostcode });
                ei.Items.Add(new ExchangeRecordItem() { Name = "siccode", Value = order.SicCode != null ? order.SicCode.Code : "" });
                // When set, the date is written with ToString's default format, which follows the
                // current culture; a missing date becomes an empty string.
                ei.Items.Add(new ExchangeRecordItem() { Name = "datestart", Value = order.Date != null ? order.Date.ToString() : "" });
                // Each optional price is sent as an empty string when it has no value, so the
                // receiver sees an empty field rather than a zero.
                ei.Items.Add(new ExchangeRecordItem() { Name = "delprice", Value = order.DeliveryPrice != null ? order.DeliveryPrice.ToString() : "" });
                ei.Items.Add(new ExchangeRecordItem() { Name = "excprice", Value = order.ExchangePrice != null ? order.ExchangePrice.ToString() : "" });
                ei.Items.Add(new ExchangeRecordItem() { Name = "colprice", Value = order.CollectionPrice != null ? order.CollectionPrice.ToString() : "" });
                ei.Items.Add(new ExchangeRecordItem() { Name = "repprice", Value = order.RepositionPrice != null ? order.RepositionPrice.ToString() : "" });
                ei.Items.Add(new ExchangeRecordItem() { Name = "walprice", Value = order.WaitandLoadPrice != null ? order.WaitandLoadPrice.ToString() : "" });
                ei.Items.Add(new ExchangeRecordItem() { Name = "tonnagecharge", Value = order.TonnageCharge.ToString() });
                ei.Items.Add(new ExchangeRecordItem() { Name = "tonnagechargevalue", Value = order.TonnageChargeValue != null ? order.TonnageChargeValue.ToString() : "" });
                ei.Items.Add(new ExchangeRecordItem() { Name = "tonnagebuysell", Value = order.TonnageBuySell != null ? order.TonnageBuySell.ToString() : "" });
                ei.Items.Add(new ExchangeRecordItem() { Name = "tonnageovertns", Value = order.TonnageOverTNS != null ? order.TonnageOverTNS.ToString() : "" });
                ei.Items.Add(new ExchangeRecordItem() { Name = "custorderno", Value = order.CustOrderNo });
                // Expiry of the customer order number is sent both as a date and as a job count,
                // each empty when not set.
                ei.Items.Add(new ExchangeRecordItem() { Name = "custordernoexpiry", Value = order.CustOrderNoExpiresDate != null ? order.CustOrderNoExpiresDate.ToString() : "" });
                ei.Items.Add(new ExchangeRecordItem() { Name = "custordernotranscount", Value = order.CustOrderNoExpiresJobCount != null ? order.CustOrderNoExpiresJobCount.ToString() : "" });
                ei.Items.Add(new ExchangeRecordItem() { Name = "permitrequired", Value = order.PermitRequired.ToString() });
                // Status is converted with Convert.ToString rather than a null check.
                ei.Items.Add(new ExchangeRecordItem() { Name = "status", Value = Convert.ToString(order.Status) });
                ei.Items.Add(new ExchangeRecordItem() { Name = "deleted", Value = order.Deleted.ToString() });
                ei.Items.Add(new ExchangeRecordItem() { Name = "createdby", Value = order.CreatedBy });
                ei.Items.Add(new ExchangeRecordItem() { Name = "temppeproductid", Value = Convert.ToString(order.TempPEProductId) });
                // The supplier is sent by its Code, or an empty string when the order has no
                // supplier.
                ei.Items.Add(new ExchangeRecordItem() { Name = "suppliercode", Value = order.Supplier != null ? order.Supplier.Code : "" });

                //Save
                SaveToQue(TargetType.Website, ei, order.Id.ToString(), wscreatedby, dc);
            }
        }

        /// <summary>
        /// Queues a reduced "skiporder" record carrying only the id and the given order number. No
        /// lookup is made and there is no check that the order exists; the header type and queue
        /// key match those SendSkipOrder uses for the same id.
        /// </summary>
        public static void SendOrderNumberToPortal(long orderId, string wscreatedby, ZalroniaDataContext dc, string orderNumber)
        {
            ExchangeItem ei = CreateHeaderSection(orderId, "skiporder", DataType.Normal);

            ei.Items.Add(new ExchangeRecordItem() { Name = "orderno", Value = orderNumber });
            ei.Items.Add(new ExchangeRecordItem() { Name = "wid", Value = orderId.ToString() });

            // Queued under the same target and key as a full skip order record for this id.
            SaveToQue(TargetType.Website, ei, orderId.ToString(), wscreatedby, dc);
        }
    }
}
