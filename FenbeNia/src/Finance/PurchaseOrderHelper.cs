/*
 * Creates, updates and gathers purchase orders for skip, raw-material and collection jobs through
 * a LINQ to SQL data context, then emails them to a supplier contact.
 * GetPurchaseOrderAndEmailDetails loads a job by type and fills a PurchaseOrderEmailWrapper: site
 * name, ticket number, status, the supplier contact addresses, the PO data from the job-type
 * helper, and the message text with its @ placeholders replaced. EmailPo sends that wrapper with
 * company-specific mail settings and, only when the send succeeds, calls UpdateAsEmailed to flag
 * each PO. CreatePurchaseOrder returns an existing PO for the same ticket and supplier before
 * inserting one, so repeated calls reuse a single row. The haulier method builds the same details
 * shape from material order items.
 */
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Linq;
using System.Data;
using System.Collections.Generic;
using Zalronia.DataBase;
using Zalronia.Core;
using FenbeNia;
using System.Net.Mail;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using FenbeNia.Modules.Trade;
using FenbeNia.Modules.Skips;
using System.Web.UI;
using System.Data.Linq.Mapping;
using System.Data.Linq.SqlClient;
using System.Web;
using System.Security.Cryptography;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Data.Common;
using System.Reflection.Emit;

namespace FenbeNia.Finance
{
    /// <summary>
    /// Static helpers plus the display and email DTOs they fill; every method takes the caller's
    /// data context, and the ones that write call SubmitChanges on it themselves.
    /// </summary>
    public class PurchaseOrderHelper
    {
        /// <summary>
        /// Returns the id of a purchase order for the ticket and supplier, inserting and saving one
        /// first if none exists. jobId is stored in the column that matches opsType.
        /// </summary>
        public static long CreatePurchaseOrder(int? supplierId, long jobId, string ticketNo, bool setAsPrinted, OperationJobType opsType, string user,
            ZalroniaDataContext dc)
        {
            // Reuse check: a PO that is not deleted and has the same ticket number and supplier id
            // counts as existing. An existing row is returned unchanged, so setAsPrinted and the
            // job link from this call are ignored for it.
            PurchaseOrder order = dc.PurchaseOrders.Where(a => a.Deleted == false && a.TicketNo == ticketNo && a.SupplierId == supplierId).FirstOrDefault();
            if (order != null)
            {
                return order.Id;
            }
            else
            {
                order = new PurchaseOrder
                {
                    Created = DateTime.Now,
                    CreatedBy = user,
                    TicketNo = ticketNo,
                    SupplierId = supplierId,
                    Printed = setAsPrinted
                };

                // Only the Skips, RawMaterial and DZCollection job types link the PO to a job; for
                // any other type, all three job columns stay unset.
                switch (opsType)
                {
                    case OperationJobType.Skips:
                        order.SkipJobId = jobId;
                        break;
                    case OperationJobType.RawMaterial:
                        order.MaterialJobId = jobId;
                        break;
                    case OperationJobType.DZCollection:
                        order.CollectionId = jobId;
                        break;
                }

                dc.PurchaseOrders.InsertOnSubmit(order);
                // Saving here, before the return, is what gives the caller a stored row whose Id
                // can go into links and emails.
                dc.SubmitChanges();

                return order.Id;
            }
        }

        /// <summary>
        /// Flags each listed PO as emailed to emailTo and records who changed it and when. Ids with
        /// no matching row are skipped without error.
        /// </summary>
        public static void UpdateAsEmailed(long[] ids, string emailTo, string user, ZalroniaDataContext dc)
        {
            foreach (long id in ids)
            {
                PurchaseOrder porder = dc.PurchaseOrders.Where(a => a.Id == id).FirstOrDefault();
                if (porder != null)
                {
                    porder.LastModified = DateTime.Now;
                    porder.LastModifiedBy = user;
                    porder.Emailed = true;
                    porder.EmailedTo = emailTo;
                    // SubmitChanges runs once per PO inside the loop, so each update is saved on
                    // its own. If a later save fails, the earlier ones stay saved.
                    dc.SubmitChanges();
                }
            }
        }

        /// <summary>
        /// Records a supplier's confirm or reject reply from the portal on the PO. A missing poId
        /// does nothing.
        /// </summary>
        public static void UpdatePurchaseOrderFromPortalRepsonse(long poId, string supplierResponse, DateTime supplierResponseWebTime, string supplierResponseUser,
            string supplierResponseDescription, string user, ZalroniaDataContext dc)
        {
            PurchaseOrder porder = dc.PurchaseOrders.Where(a => a.Id == poId).FirstOrDefault();
            if (porder != null)
            {
                porder.LastModified = DateTime.Now;
                porder.LastModifiedBy = user;
                porder.SupplierResponse = supplierResponse;
                porder.SupplierResponseDescription = supplierResponseDescription;
                porder.SupplierResponseUser = supplierResponseUser;
                porder.SupplierResponseWebTime = supplierResponseWebTime;
                // Two times are kept: supplierResponseWebTime is the time passed in from the
                // portal side, and the received time is this server's clock at the moment of
                // recording.
                porder.SupplierResponseZalroniaReceivedTime = DateTime.Now;

                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// Display model for one purchase order: the sender, recipient and delivery companies, PO
        /// header text, totals and line items. Date, Time, Qty and Price are preformatted strings,
        /// so callers can print them without formatting them again.
        /// </summary>
        public class PurchaseOrderDetails
        {
            public CompanyInformation CompanyFrom { get; set; }
            public CompanyInformation CompanyTo { get; set; }
            public CompanyInformation EndCompany { get; set; }
            public Account Account { get; set; }
            public long POId { get; set; }
            public string Date { get; set; }
            public string Time { get; set; }
            public string PONumber { get; set; }
            public string PORef { get; set; }
            public string Notes { get; set; }
            public string SiteContactName { get; set; }
            public string SiteContactNo { get; set; }
            public string JobCreatedBy { get; set; }
            public string PORaisedBy { get; set; }
            public string SupplierToContact { get; set; }
            /// <summary>
            /// The totals are nullable, so an order with no priced lines can leave them null
            /// instead of zero.
            /// </summary>
            public decimal? TotalNett { get; set; }
            public decimal? TotalVAT { get; set; }
            public decimal? TotalGross { get; set; }
            public List<PurchaseOrderItemDetails> Items { get; set; }
            public JobStatusType Status { get; set; }
            public string CustomerOrderNo { get; set; }

            /// <summary>
            /// Items starts as an empty list, so callers can add lines or loop over them without a
            /// null check.
            /// </summary>
            public PurchaseOrderDetails()
            {
                this.Items = new List<PurchaseOrderItemDetails>();
            }
        }

        /// <summary>
        /// One printable line of a purchase order. Text fields hold display values, and VAT and
        /// Nett stay numeric for the totals.
        /// </summary>
        public class PurchaseOrderItemDetails
        {
            public string Product { get; set; }
            public string WasteType { get; set; }
            public string Unit { get; set; }
            public string UnitLong { get; set; }
            public string Qty { get; set; }
            /// <summary>
            /// Filled as text; the haulier builder formats it with "F2", so 12.5 becomes "12.50".
            /// </summary>
            public string Price { get; set; }
            public string EWCCode { get; set; }
            public string TonnageCharge { get; set; }
            public string VATCode { get; set; }
            public decimal? VAT { get; set; }
            /// <summary>
            /// Not nullable; the builder stores 0 when either unit price or quantity is missing.
            /// </summary>
            public decimal Nett { get; set; }
            public string Notes { get; set; }

            public PurchaseOrderItemDetails()
            {
            }
        }

        /// <summary>
        /// Builds the PO details for one haulier on one material order, from the items that haulier
        /// carries. If the haulier id is not found, it returns an empty details object whose Items
        /// list is empty.
        /// </summary>
        public static PurchaseOrderDetails GetHaulierPurchaseOrderData(long orderId, int haulierId, string user, CompanyInformation companyInfo,
            ZalroniaDataContext dc)
        {
            PurchaseOrderDetails md = new PurchaseOrderDetails();

            Supplier haulier = SupplierHelper.GetHaulierFromId(haulierId, dc);

            if (haulier != null)
            {
                // The sending company always comes from application config, not from the
                // companyInfo argument.
                md.CompanyFrom = AppConfig.Value.CompanyInformation;

                #region Contact Details

                string contactName = "";
                string contactPhone = "";
                string contactEmail = "";
                string contactFax = "";

                // Picks the first contact that is not deleted, has a non-empty email and receives
                // email invoices. With no such contact, the four contact fields stay empty strings
                // rather than null.
                Contact haulierContact = haulier.Contacts.Where(a => !a.Deleted && a.Email != "" && a.ReceiveEmailInvoices).FirstOrDefault();
                if (haulierContact != null)
                {
                    contactName = haulierContact.FirstName + " " + haulierContact.Surname;
                    contactPhone = haulierContact.OfficeTel;
                    contactEmail = haulierContact.Email;
                    contactFax = haulierContact.Fax;
                }
                #endregion

                md.CompanyTo = new CompanyInformation
                {
                    Name = haulier.Name,
                    Address1 = haulier.Address1,
                    Address2 = haulier.Address2,
                    Address3 = haulier.Address3,
                    Town = haulier.Town,
                    County = haulier.County,
                    Postcode = haulier.Postcode,
                    ContactName = contactName,
                    Phone = contactPhone,
                    Email = contactEmail,
                    Fax = contactFax
                };

                // Deferred query: it is sent to the database again for each Sum, for the order
                // lookup and for the loop below, and not fetched once.
                var haulierItems = from moi in dc.MaterialOrderItems
                                   where moi.MaterialOrderId == orderId && moi.Deleted == false && moi.HaulierId != null && moi.HaulierId == haulierId
                                   select moi;
                if (haulierItems != null)
                {
                    // Totals over the haulier's items. For example, lines of 10.00 × 3 with VAT
                    // 6.00 and 5.00 × 2 with VAT 2.00 give nett 40.00, VAT 8.00 and gross 48.00.
                    md.TotalNett = haulierItems.Sum(s => s.UnitPrice * s.QtyReqd);
                    md.TotalVAT = haulierItems.Sum(s => s.Vat);
                    md.TotalGross = haulierItems.Sum(s => (s.UnitPrice * s.QtyReqd) + s.Vat);

                    // Every item matched carries the same MaterialOrderId, so the first item's
                    // order is the order for the whole PO. With no items, order is null and the
                    // header and lines stay empty while the totals are still assigned.
                    MaterialOrder order = haulierItems.Select(s => s.MaterialOrder).FirstOrDefault();
                    if (order != null)
                    {
                        md.Date = order.Date.HasValue ? order.Date.Value.ToShortDateString() : "";
                        md.PONumber = order.OrderNo.ToString();
                        md.Notes = order.Notes;
                        md.PORef = order.Reference1;

                        // The delivery site becomes the end company. Premises and SIC codes fall
                        // back to empty strings when the linked records are missing.
                        md.EndCompany = new CompanyInformation
                        {
                            Name = order.DeliveryAddressName,
                            Address1 = order.DeliveryAddressLine1,
                            Address2 = order.DeliveryAddressLine2,
                            Address3 = order.DeliveryAddressLine3,
                            Address4 = order.DeliveryAddressLine4,
                            Postcode = order.DeliveryAddressPostcode,
                            ContactName = order.ContactName,
                            Phone = order.ContactMobile,
                            Email = order.ContactEmail,
                            PremisesCode = order.Address != null ? order.Address.WastePremisesCode : "",
                            SicCode = order.SicCode != null ? order.SicCode.Code : ""
                        };

                        foreach (MaterialOrderItem orderItem in haulierItems)
                        {
                            // Each missing related record or value becomes an empty string, and
                            // Nett is unit price times quantity or 0. For example, 12.50 × 4 gives
                            // Nett 50.00 and Price "12.50".
                            md.Items.Add(new PurchaseOrderItemDetails
                            {
                                Product = orderItem.Product != null ? orderItem.Product.Description : "",
                                Qty = orderItem.QtyReqd != null ? orderItem.QtyReqd.ToString() : "",
                                Unit = orderItem.UnitOfSale != null ? orderItem.UnitOfSale.Code : "",
                                UnitLong = orderItem.UnitOfSale != null ? orderItem.UnitOfSale.Description : "",
                                Price = orderItem.UnitPrice != null ? orderItem.UnitPrice.Value.ToString("F2") : "",
                                EWCCode = orderItem.EWCCode != null ? orderItem.EWCCode.Code : "",
                                VATCode = orderItem.VatCodeId != null ? orderItem.VATCode.Code : "",
                                VAT = orderItem.Vat,
                                Nett = (orderItem.UnitPrice != null && orderItem.QtyReqd != null ? orderItem.UnitPrice.Value * orderItem.QtyReqd.Value : 0)
                            });
                        }
                    }
                }
            }

            return md;
        }

        /// <summary>
        /// Everything EmailPo needs for one job's PO email: recipient addresses, subject parts, the
        /// finished message body, the PO data for attachments, and an error flag for jobs that
        /// cannot take a PO.
        /// </summary>
        public class PurchaseOrderEmailWrapper
        {
            public PurchaseOrderEmailWrapper()
            {
                // Data starts empty; job types and paths that produce no PO data return an empty
                // list instead of null.
                this.Data = new List<PurchaseOrderDetails>();
            }

            public OperationJobType Type { get; set; }
            public long? JobId { get; set; }
            public string Msg { get; set; }
            public string ContactEmail { get; set; }
            public string ContactEmailCC { get; set; }
            public string TicketNo { get; set; }
            public string SiteName { get; set; }
            /// <summary>
            /// Set from the generated PO data, so it stays 0 on any path that does not generate
            /// data.
            /// </summary>
            public long PoId { get; set; }
            public long? OrderId { get; set; }
            public long? OrderNo { get; set; }
            public List<PurchaseOrderDetails> Data { get; set; }
            /// <summary>
            /// Set only by the raw-material path when its supplier cannot take a PO; ErrorMessage
            /// holds the text to show.
            /// </summary>
            public bool Errored { get; set; }
            public string ErrorMessage { get; set; }
            public JobStatusType Status { get; set; }
        }

        /// <summary>
        /// Loads the job for opsType and fills the wrapper for emailing. For each type it sets the
        /// identifiers and status, optionally generates the PO data, fills in the placeholders of
        /// purchaseOrderEmailText, and picks the supplier contact. A job that is not found, or a
        /// deleted one, returns a wrapper with only Msg set.
        /// </summary>
        public static PurchaseOrderEmailWrapper GetPurchaseOrderAndEmailDetails(long jobId, OperationJobType opsType, string user,
            string purchaseOrderEmailText, string supplierPOConfirmationUrl, CompanyInformation companyInfo, ZalroniaDataContext dc,
            bool includeData = true)
        {
            PurchaseOrderEmailWrapper wrap = new PurchaseOrderEmailWrapper();
            // Msg starts as the raw template. Each branch below replaces its placeholders only
            // when the template is not null.
            wrap.Msg = purchaseOrderEmailText;

            Collection col;
            SkipJob job;
            MaterialJob mjob;

            switch (opsType)
            {
                case OperationJobType.Skips:
                    // A skip job counts only if it is not deleted. Everything below also needs a
                    // supplier on the job; without one, only the header fields are set.
                    job = dc.SkipJobs.Where(a => a.Id == jobId && a.Deleted == false).FirstOrDefault();
                    if (job != null)
                    {
                        wrap.Type = opsType;
                        wrap.JobId = jobId;
                        wrap.OrderId = job.OrderId;
                        wrap.SiteName = job.SkipOrder.DeliveryAddressName;
                        wrap.TicketNo = job.TicketNo.ToString();
                        wrap.Status = (JobStatusType)job.Status;

                        if (job.Supplier != null)
                        {
                            //Get the PO Data if previously hadn't
                            PurchaseOrderDetails items = null;
                            // PO data is generated only when includeData is true, and that call
                            // can create a new PO. Its POId is copied to wrap.PoId because the
                            // confirm link below embeds it; with includeData false, the link
                            // carries 0.
                            if (includeData)
                            {
                                items = SkipJobHelper.GeneratePOData(jobId, false, user, companyInfo, dc);
                                wrap.PoId = items.POId; //in case a new po is generated on a send!
                                wrap.Data.Add(items);
                            }

                            if (wrap.Msg != null)
                            {
                                string wastetype = ProductHelper.GetProductDescriptionFromId(job.WasteTypeId, dc);
                                wrap.Msg = wrap.Msg.Replace("@ticketno", job.TicketNo.ToString());
                                // job.Date is a nullable DateTime, and its ToString gives an empty
                                // string when it has no value.
                                wrap.Msg = wrap.Msg.Replace("@requesteddate", job.Date.ToString());
                                wrap.Msg = wrap.Msg.Replace("@product", job.Product.Description);
                                wrap.Msg = wrap.Msg.Replace("@wastetype", wastetype);
                                // Portal-created jobs show no user name in the message.
                                wrap.Msg = wrap.Msg.Replace("@user", !job.CreatedFromPortal ? job.CreatedBy : "");
                                wrap.Msg = wrap.Msg.Replace("@typecode", SkipJobHelper.GetJobTypeAsString(job.Type));
                                wrap.Msg = wrap.Msg.Replace("@typelong", SkipJobHelper.GetJobTypeAsLongString(job.Type));
                                // With a confirmation URL configured, @poconfirmurl becomes a link
                                // to the supplier portal; otherwise the placeholder is removed so
                                // it never shows in the email.
                                if (!string.IsNullOrEmpty(supplierPOConfirmationUrl))
                                {
                                    //Generate a portal link
                                    string siteAddress = job.SkipOrder.DeliveryAddressNo +
                                        (!string.IsNullOrEmpty(job.SkipOrder.DeliveryAddressName) ? ", " + job.SkipOrder.DeliveryAddressName : "") +
                                        (!string.IsNullOrEmpty(job.SkipOrder.DeliveryAddressLine1) ? ", " + job.SkipOrder.DeliveryAddressLine1 : "") +
                                        (!string.IsNullOrEmpty(job.SkipOrder.DeliveryAddressLine2) ? ", " + job.SkipOrder.DeliveryAddressLine2 : "") +
                                        (!string.IsNullOrEmpty(job.SkipOrder.DeliveryAddressLine3) ? ", " + job.SkipOrder.DeliveryAddressLine3 : "") +
                                        (!string.IsNullOrEmpty(job.SkipOrder.DeliveryAddressLine4) ? ", " + job.SkipOrder.DeliveryAddressLine4 : "") +
                                        (!string.IsNullOrEmpty(job.SkipOrder.DeliveryAddressPostcode) ? ", " + job.SkipOrder.DeliveryAddressPostcode : "");

                                    // Apostrophes are stripped because the link is written inside
                                    // a single-quoted href; one left in would end the attribute
                                    // early.
                                    siteAddress = siteAddress.Replace("'", "");

                                    // The product is URL-encoded, and apostrophes are stripped for
                                    // the same single-quoted href.
                                    string product = (job.Product != null ? HttpUtility.UrlEncode(job.Product.Description) : "");
                                    product = product.Replace("'", "");

                                    // The address has its ampersands removed so that it cannot
                                    // start a new query-string parameter.
                                    string poConfirmUrl = string.Format("{0}?ticketno={1}&id={2}&product={3}&wastetype={4}&date={5}&address={6}",
                                        supplierPOConfirmationUrl, job.TicketNo, wrap.PoId, product, wastetype, job.Date.Value.ToShortDateString(),
                                        siteAddress.Replace("&", ""));
                                    wrap.Msg = wrap.Msg.Replace("@poconfirmurl", "<a href='" + poConfirmUrl + "'>Click here to confirm/reject job</a>");
                                }
                                else
                                {
                                    wrap.Msg = wrap.Msg.Replace("@poconfirmurl", "");
                                }
                            }

                            // The recipient is the first active supplier contact with an email
                            // that receives email invoices. If there is none, ContactEmail stays
                            // null.
                            Contact primContact = job.Supplier.Contacts.Where(a => !a.Deleted && a.Email != "" && a.ReceiveEmailInvoices).FirstOrDefault();
                            if (primContact != null)
                            {
                                wrap.ContactEmail = primContact.Email;
                                wrap.ContactEmailCC = primContact.EmailCC;
                            }
                        }
                    }
                    break;

                case OperationJobType.RawMaterial:
                    // A material job counts only if it is not deleted and has at least one item
                    // whose ProductPriceBuyOrSell is not 'S'.
                    mjob = dc.MaterialJobs.Where(a => a.Id == jobId && a.Deleted == false && a.MaterialJobItems.Any(ji => ji.ProductPriceBuyOrSell != 'S')).FirstOrDefault();
                    if (mjob != null)
                    {
                        wrap.Type = opsType;
                        wrap.JobId = jobId;
                        // OrderId here is set to the material job's own Id.
                        wrap.OrderId = mjob.Id;
                        wrap.TicketNo = mjob.TicketNo.ToString();
                        wrap.SiteName = mjob.MaterialOrder.DeliveryAddressName;
                        // Status is nullable on material jobs and is read with .Value.
                        wrap.Status = (JobStatusType)mjob.Status.Value;

                        // Three outcomes: an external outlet supplier gets PO data and a contact;
                        // an internal supplier, or an outlet with no supplier, sets Errored with a
                        // message; no outlet sets neither.
                        if (mjob.Outlet != null)
                        {
                            if (mjob.Outlet.Supplier != null)
                            {
                                if (!mjob.Outlet.Supplier.Internal)
                                {
                                    PurchaseOrderDetails items = null;
                                    if (includeData)
                                    {
                                        // Same includeData rule as the skip path; wrap.PoId
                                        // follows the generated PO.
                                        items = MaterialJobHelper.GeneratePOData(jobId, false, user, dc);
                                        wrap.PoId = items.POId; //in case a new po is generated on a send!
                                        wrap.Data.Add(items);
                                    }

                                    if (wrap.Msg != null)
                                    {
                                        // Only the ticket, date and product placeholders are
                                        // filled for material jobs; any other placeholder stays in
                                        // the text as written.
                                        wrap.Msg = wrap.Msg.Replace("@ticketno", mjob.TicketNo.ToString());
                                        wrap.Msg = wrap.Msg.Replace("@requesteddate", mjob.Date.ToString());
                                        // The product text comes from every item on the job
                                        // combined into one string by MaterialJobHelper.
                                        wrap.Msg = wrap.Msg.Replace("@product", MaterialJobHelper.GetMaterialMultipleProductCodesAsString(mjob.MaterialJobItems.ToList()));
                                    }

                                    Contact primContact = mjob.Outlet.Supplier.Contacts.Where(a => !a.Deleted && a.Email != "" && a.ReceiveEmailInvoices).FirstOrDefault();
                                    if (primContact != null)
                                    {
                                        wrap.ContactEmail = primContact.Email;
                                        wrap.ContactEmailCC = primContact.EmailCC;
                                    }
                                }
                                else
                                {
                                    wrap.Errored = true;
                                    wrap.ErrorMessage = "Supplier associated with the job outlet is not marked as 'external' so Purchase Orders cannot be raised";
                                }
                            }
                            else
                            {
                                wrap.Errored = true;
                                wrap.ErrorMessage = "Outlet associated with job does not have a supplier for raising Purchase Orders";
                            }
                        }
                    }
                    break;

                // Haulage returns a wrapper with only Msg set, and Type, JobId and the contact
                // addresses left at their defaults.
                case OperationJobType.Haulage:
                    //Allowed to send Purchase Orders from the resource list
                    break;

                case OperationJobType.DZCollection:

                    // Collections use their own Id as the ticket number and their address name as
                    // the site name, or empty when no address is linked.
                    col = dc.Collections.Where(a => a.Id == jobId && !a.Deleted).FirstOrDefault();
                    if (col != null)
                    {
                        wrap.Type = opsType;
                        wrap.JobId = jobId;
                        wrap.SiteName = col.AddressId.HasValue ? col.Address.Name : "";
                        wrap.TicketNo = col.Id.ToString();

                        // Finds the bin's current product contract: no end date, not deleted and
                        // tied to a trade contract item. The PO goes to that trade contract's
                        // supplier.
                        ProductContract proC = dc.ProductContracts.Where(a => a.BinId == col.BinId && a.ToDate == null && !a.Deleted && a.TradeContractItem != null).FirstOrDefault();
                        wrap.Status = (JobStatusType)col.Status;

                        if (proC != null)
                        {
                            var tp = proC.TradeContractItem.TradeContract;
                            // Unlike the other paths, PO data is generated here whatever
                            // includeData says, so wrap.PoId is always set when the contract has a
                            // supplier.
                            if (tp.SupplierId != null)
                            {
                                var items = TradeContractHelper.GeneratePOData(jobId, false, user, companyInfo, dc);
                                wrap.PoId = items.POId; //in case a new po is generated on a send!
                                wrap.Data.Add(items);

                                if (wrap.Msg != null)
                                {
                                    wrap.Msg = wrap.Msg.Replace("@ticketno", col.Id.ToString());
                                    // The requested date comes from the collection's round when it
                                    // has one, otherwise from its own requested date. If it has
                                    // neither, @requesteddate stays in the text.
                                    if (col.RoundId != null)
                                    {
                                        wrap.Msg = wrap.Msg.Replace("@requesteddate", (col.Round.Date.HasValue ? col.Round.Date.Value.ToShortDateString() : ""));
                                    }
                                    else if (col.RequestedDate != null)
                                    {
                                        wrap.Msg = wrap.Msg.Replace("@requesteddate", (col.RequestedDate.HasValue ? col.RequestedDate.Value.ToShortDateString() : ""));
                                    }
                                    wrap.Msg = wrap.Msg.Replace("@product", col.Product.Description);
                                    if (!string.IsNullOrEmpty(supplierPOConfirmationUrl))
                                    {
                                        //Generate a portal link
                                        string siteAddress = col.Address == null ? "" : col.Address.AddressNo +
                                            (!string.IsNullOrEmpty(col.Address.Name) ? ", " + col.Address.Name : "") +
                                            (!string.IsNullOrEmpty(col.Address.Line1) ? ", " + col.Address.Line1 : "") +
                                            (!string.IsNullOrEmpty(col.Address.Line2) ? ", " + col.Address.Line2 : "") +
                                            (!string.IsNullOrEmpty(col.Address.Line3) ? ", " + col.Address.Line3 : "") +
                                            (!string.IsNullOrEmpty(col.Address.Town) ? ", " + col.Address.Town : "") +
                                            (!string.IsNullOrEmpty(col.Address.Postcode) ? ", " + col.Address.Postcode : "");

                                        siteAddress = siteAddress.Replace("'", "");
                                        string product = (col.Product != null ? HttpUtility.UrlEncode(col.Product.Description) : "");
                                        product = product.Replace("'", "");

                                        // The link's ticketno here is AssociatedTicketNo, not the
                                        // collection Id in wrap.TicketNo, and the date is always
                                        // the requested date, even for round collections.
                                        string poConfirmUrl = supplierPOConfirmationUrl + "?ticketno=" + col.AssociatedTicketNo + "&id=" + wrap.PoId.ToString() + "&product=" + product +
                                            "&date=" + (col.RequestedDate.HasValue ? col.RequestedDate.Value.ToShortDateString() : "") + "&address=" + siteAddress.Replace("&", "");
                                        wrap.Msg = wrap.Msg.Replace("@poconfirmurl", "<a href='" + poConfirmUrl + "'>Click here to confirm/reject job</a>");
                                    }
                                    else
                                    {
                                        wrap.Msg = wrap.Msg.Replace("@poconfirmurl", "");
                                    }
                                }

                                // Same contact rule as the other paths, applied to the trade
                                // contract's supplier.
                                Contact primContact = tp.Supplier.Contacts.Where(a => !a.Deleted && a.Email != "" && a.ReceiveEmailInvoices).FirstOrDefault();
                                if (primContact != null)
                                {
                                    wrap.ContactEmail = primContact.Email;
                                    wrap.ContactEmailCC = primContact.EmailCC;
                                }
                            }
                        }
                    }

                    break;
            }

            return wrap;
        }

        /// <summary>
        /// Sends one email for the given POs to the wrapper's contact and CC, using mail settings
        /// from the job's company code. On success it flags every id as emailed and reports the
        /// recipients; on failure it returns the mail error, and nothing is flagged.
        /// </summary>
        public static OperationsHelper.JobRaisePOOut EmailPo(long[] poIds, PurchaseOrderEmailWrapper wrapper, string PoText, string user,
            List<MailHelper.EmailAttachment> attachments, string from, string noReply, ZalroniaDataContext dc)
        {
            OperationsHelper.JobRaisePOOut poOut = new OperationsHelper.JobRaisePOOut();
            poOut.Sent = false;

            // The subject is "PoText - SiteName - TicketNo", for example "Purchase Order - Depot -
            // 1234". When more than one PO goes out it becomes the plain "Purchase Orders",
            // because one ticket no longer fits.
            string subj = PoText + " - " + wrapper.SiteName + " - " + wrapper.TicketNo;
            if (poIds.Count() > 1)
            {
                subj = "Purchase Orders";
            }

            MailHelper.EmailParameters parameters = new MailHelper.EmailParameters
            {
                LogMailSend = true,
                Type = EmailType.General,
                ToAddressString = wrapper.ContactEmail,
                CCAddressString = wrapper.ContactEmailCC,
                MailMessage = new MailMessage
                {
                    Subject = subj,
                    Body = wrapper.Msg,
                    Priority = MailPriority.Normal,
                },
                User = user
            };

            // wrapper.JobId must have a value here, since .Value is read to find the company.
            MailHelper.EmailSettings settings = MailHelper.GetEmailSettings(GetJobCompanyCode(wrapper.JobId.Value, wrapper.Type, dc), dc);
            if (settings != null)
            {
                // A non-empty from or noReply argument overrides the company's sender and no-reply
                // addresses. This happens only when settings were found; null settings are passed
                // to SendMail as they are.
                if (!String.IsNullOrEmpty(from))
                {
                    settings.SMTPFromAddress = from;
                }
                if (!String.IsNullOrEmpty(noReply))
                {
                    settings.NoReplyAddress = noReply;
                }
            }

            MailHelper.EmailAcknowlegment mailSend = MailHelper.SendMail(parameters, settings, attachments, dc);
            if (mailSend.Sent == true)
            {
                // The emailed flags are written only after a confirmed send, so a failed email
                // leaves the POs unmarked, ready to be sent again.
                UpdateAsEmailed(poIds, wrapper.ContactEmail, user, dc);

                poOut.Sent = true;
                // To lists the main address, then ", " and the CC address when there is one.
                poOut.To = wrapper.ContactEmail + (!string.IsNullOrEmpty(wrapper.ContactEmailCC) ? ", " + wrapper.ContactEmailCC : "");
            }
            else
            {
                poOut.Error = mailSend.FailedMessage;
            }

            return poOut;
        }

        /// <summary>
        /// Looks up the company code used to choose mail settings. The lookup goes through the
        /// helper for the job type.
        /// </summary>
        private static string GetJobCompanyCode(long jobId, OperationJobType type, ZalroniaDataContext dc)
        {
            switch (type)
            {
                case OperationJobType.Skips:
                    return SkipJobHelper.GetCompanyCodeForJob(SkipJobHelper.GetSkipJobById(jobId, dc), dc);
                case OperationJobType.RawMaterial:
                    return MaterialJobHelper.GetCompanyCodeForJob(MaterialJobHelper.GetMaterialJobById(jobId, dc), dc);
                // Trade and DZCollection jobs both resolve through the collection with this id.
                case OperationJobType.Trade:
                case OperationJobType.DZCollection:
                    return TradeHelper.GetCompanyCodeForJob(CollectionHelper.GetCollectionById(jobId, dc), dc);
            }

            // Any other job type gets an empty company code.
            return "";
        }
    }
}
