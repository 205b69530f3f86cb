/*
 * Turns inbound web portal messages into invoices and invoice items, and queues outbound records
 * back to the portal. Each inbound message is an ExternalMsg holding key/value ExternalMsgItems.
 * CreateInvoice and CreateInvoiceItem find a row by its portal id or create a new one. They then
 * apply every non-deleted item by its lower-cased key and save through the shared data context.
 * CreateInvoice also records a run tracker, queues a row confirmation and hands the saved invoice
 * to SendInvoice. The outbound methods build an ExchangeItem with CreateHeaderSection, add named
 * values and queue it with SaveToQue for the WebPortal target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Zalronia.Core;
using Zalronia.Core.External;
using FenbeNia.Invoice;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;

namespace FenbeNia.External.WebPortal
{
    public partial class WebPortalHelper : ExternalBase
    {
        #region Inbound
        /// <summary>
        /// Builds or updates one invoice from a stored portal message. It then saves it, ties a new
        /// tracker's document range to it, confirms receipt to the portal and passes the invoice on
        /// to SendInvoice.
        /// </summary>
        public static void CreateInvoice(long msgId, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore)
        {
            // Any exception here, including FormatException from the Convert calls on a malformed
            // value, is logged and swallowed, so the caller gets no signal. Anything already
            // submitted before the failure stays saved.
            try
            {
                // Only a non-deleted message with this id is processed. An unknown or deleted id
                // makes the method return without doing anything.
                var msg = dc.ExternalMsgs.Where(a => a.Deleted == false && a.Id == msgId).FirstOrDefault();
                if (msg != null)
                {
                    long? PortalId = null;
                    bool ins = false;
                    // This key match is case-sensitive, unlike the lower-cased switch below. An
                    // item keyed "PortalInvoiceId" would leave PortalId null here but would still
                    // be applied in the loop.
                    string id = msg.ExternalMsgItems.Where(a => a.Deleted == false && a.Key == "portalinvoiceid").Select(x => x.Value).FirstOrDefault();
                    if (!String.IsNullOrEmpty(id)) PortalId = Convert.ToInt64(id);
                    string invDate = msg.ExternalMsgItems.Where(a => a.Deleted == false && a.Key == "invoicedate").Select(x => x.Value).FirstOrDefault();
                    // The tracker dates are the invoice date, or today when none is sent, as a
                    // short date string in the current culture. For example "2020-03-05T10:00"
                    // becomes the culture's short form of that day.
                    string date = String.IsNullOrEmpty(invDate) ? DateTime.Now.ToShortDateString() : Convert.ToDateTime(invDate).ToShortDateString();
                    // The company id is matched case-insensitively. When it is missing, the
                    // company code stays "" for both the tracker and document id allocation.
                    string companyid = msg.ExternalMsgItems.Where(a => a.Deleted == false && a.Key.ToLower() == "companyid").Select(x => x.Value).FirstOrDefault();
                    string companycode = "";
                    if (!String.IsNullOrEmpty(companyid))
                    {
                        companycode = CompanyHelper.GetCompanyCodeFromId(Convert.ToInt32(companyid), dc);
                    }
                    // A tracker is created on every call, even when an existing invoice is only
                    // being updated. Only a newly created invoice is linked to it through
                    // TrackerId.
                    InvoiceRunTracker tracker = InvoiceHelper.CreateInoviceTracker((int)Zalronia.Core.Invoice.FrequencyType.Individual, user, date, date, "", false, "", date.ToString(), companycode, dc);
                    Zalronia.DataBase.Invoice rec = null;
                    // Existing invoices are matched on portal id among non-deleted rows. A match
                    // is updated in place, and no match leads to a new record.
                    rec = (from x in dc.Invoices where x.PortalId == PortalId && x.Deleted == false select x).FirstOrDefault();
                    if (rec == null)
                    {
                        rec = new Zalronia.DataBase.Invoice();
                        // New portal invoices start authorized and belong to this call's tracker.
                        rec.IsAuthorized = true;
                        rec.TrackerId = tracker.Id;
                        ins = true;
                    }
                    // Items are applied in stored order, so a repeated key overwrites the earlier
                    // value. Keys not listed in the switch are ignored.
                    foreach (ExternalMsgItem item in msg.ExternalMsgItems.Where(a => a.Deleted == false))
                    {
                        switch (item.Key.ToLower())
                        {

                            case "portalinvoiceid":
                                rec.PortalId = Convert.ToInt64(item.Value);
                                rec.PortalCreated = true;
                                // A document number and company are assigned only when creating,
                                // so an update keeps the invoice's existing number. A new invoice
                                // whose message lacks this key gets no document id.
                                if (ins)
                                {
                                    rec.DocumentId =  SettingsHelper.GetNewInvoiceDocId(companycode, dc);
                                    if (!string.IsNullOrEmpty(companyid))
                                    {
                                        rec.CompanyId = Convert.ToInt32(companyid);
                                        rec.CompanyCode = companycode;
                                    }
                                }
                                break;
                            case "account_accountid":
                                // Empty or "0" means no account. The lookup maps a portal account
                                // id to the local id, and FirstOrDefault yields 0 on no match,
                                // which leaves AccountId unchanged. For example, portal id 42 held
                                // locally as Id 7 sets AccountId to 7.
                                if (!string.IsNullOrEmpty(item.Value) && item.Value != "0")
                                {
                                    int id1 = (from x in dc.Accounts where x.PortalId == Convert.ToInt64(item.Value) && x.Deleted == false select x.Id).FirstOrDefault();
                                    if (id1 != 0) rec.AccountId = id1;
                                }
                                break;
                            case "invoicedate":
                                if (!string.IsNullOrEmpty(item.Value))
                                {
                                    rec.InvoiceDate = Convert.ToDateTime(item.Value);
                                }
                                break;
                            case "isemailed":
                                if (!string.IsNullOrEmpty(item.Value))
                                {
                                    rec.IsEmailed = Convert.ToBoolean(item.Value);
                                }
                                break;
                            case "issetforemail":
                                if (!string.IsNullOrEmpty(item.Value))
                                {
                                    rec.IsSetForEmail = Convert.ToBoolean(item.Value);
                                }
                                break;
                            case "runtype":
                                // Unlike the typed fields, run type is copied even when null or
                                // empty, so an empty item clears it.
                                rec.RunType = item.Value;
                                break;
                            case "todate":
                                if (!string.IsNullOrEmpty(item.Value))
                                {
                                    rec.ToDate = Convert.ToDateTime(item.Value);
                                }
                                break;
                            case "totalgross":
                                if (!string.IsNullOrEmpty(item.Value))
                                {
                                    rec.TotalGross = Convert.ToDecimal(item.Value);
                                }
                                break;
                            case "totalnett":
                                if (!string.IsNullOrEmpty(item.Value))
                                {
                                    rec.TotalNett = Convert.ToDecimal(item.Value);
                                }
                                break;
                            case "totalvat":
                                if (!string.IsNullOrEmpty(item.Value))
                                {
                                    rec.TotalVat = Convert.ToDecimal(item.Value);
                                }
                                break;
                            case "vatrate":
                                if (!string.IsNullOrEmpty(item.Value)) rec.VatRate = Convert.ToDecimal(item.Value);
                                break;
                            case "vatcode":
                                rec.VatCode = item.Value;
                                break;
                            //Base    
                            case "deleted":
                                // A "true" value marks the invoice deleted, but it is still saved,
                                // confirmed and sent below. Convert.ToBoolean accepts only
                                // true/false text in any case, so "1" throws and ends up in the
                                // catch.
                                if (!string.IsNullOrEmpty(item.Value)) rec.Deleted = Convert.ToBoolean(item.Value);
                                break;
                            case "createdby":
                                rec.CreatedBy = item.Value;
                                break;
                            case "created":
                                // This date has no empty check. A null value gives
                                // DateTime.MinValue, and an empty string throws FormatException,
                                // which abandons the whole message.
                                rec.CreatedDate = Convert.ToDateTime(item.Value);
                                break;
                            case "editedby":
                                rec.LastModifiedBy = item.Value;
                                break;
                            case "lastedited":
                                rec.LastModified = Convert.ToDateTime(item.Value);
                                break;
                        }
                    }
                    // Only a new record needs InsertOnSubmit, because an existing one is already
                    // tracked by the context and saved by SubmitChanges.
                    if (ins) dc.Invoices.InsertOnSubmit(rec);
                    // The invoice is saved before the tracker is updated and before rec.Id is read
                    // for the confirmation and SendInvoice.
                    dc.SubmitChanges();
                    // The tracker covers exactly one document, so its start and end are both this
                    // invoice's document id. The second submit persists that range.
                    tracker.InvoiceStartId = rec.DocumentId;
                    tracker.InvoiceEndId = rec.DocumentId;
                    dc.SubmitChanges();

                    // A confirmation is queued only when a portal id is known, pairing the
                    // "invoice" table and portal id with the local id.
                    if (rec.PortalId.HasValue)
                    {
                        WebPortalHelper.SendRowConfirmationReceived("invoice", rec.PortalId.Value, rec.Id, user, dc);
                    }
                    // The fixed "Portal User" name is passed instead of the user argument. This is
                    // the only place the store context is used.
                    SendInvoice(rec.Id, "Portal User", dc, dcStore, null, false);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogErrorTo4Net(String.Format("An unexpected error occurred in the inbound Website updater. Message: {0}, Stack: {1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Builds or updates one invoice item from a stored portal message. Linked address, invoice
        /// and transaction item are resolved from their portal ids. It neither creates a tracker
        /// nor queues a confirmation.
        /// </summary>
        public static void CreateInvoiceItem(long msgId, string user, ZalroniaDataContext dc)
        {
            try
            {
                var msg = dc.ExternalMsgs.Where(a => a.Deleted == false && a.Id == msgId).FirstOrDefault();
                if (msg != null)
                {
                    long? PortalId = null;
                    bool ins = false;
                    // This key match is case-sensitive, while the switch below lower-cases keys. A
                    // missing or differently cased id leaves PortalId null for the lookup.
                    string id = msg.ExternalMsgItems.Where(a => a.Deleted == false && a.Key == "portalinvoiceitemid").Select(x => x.Value).FirstOrDefault();
                    if (!String.IsNullOrEmpty(id)) PortalId = Convert.ToInt64(id);
                    InvoiceItem rec = null;
                    // Only a non-deleted item with the same portal id is reused. Otherwise a new
                    // item is built.
                    rec = (from x in dc.InvoiceItems where x.PortalId == PortalId && x.Deleted == false select x).FirstOrDefault();
                    if (rec == null)
                    {
                        rec = new InvoiceItem();
                        ins = true;
                    }
                    foreach (ExternalMsgItem item in msg.ExternalMsgItems.Where(a => a.Deleted == false))
                    {
                        switch (item.Key.ToLower())
                        {
                            case "portalinvoiceitemid":
                                // Setting PortalCreated here enables the foreign key cases below,
                                // so for a new item this key must come before them in the message.
                                rec.PortalId = Convert.ToInt64(item.Value);
                                rec.PortalCreated = true;
                                break;
                            case "accountname":
                                rec.AccountName = item.Value;
                                break;
                            case "address_addressid":
                                // This runs only once PortalCreated is true. That is either an
                                // existing portal-created item, or a new one whose portal id item
                                // came earlier. An address item sent first on a new record is
                                // skipped.
                                if (rec.PortalCreated == true)
                                {
                                    if (!string.IsNullOrEmpty(item.Value))
                                    {
                                        // The portal address id maps to the local address id. A
                                        // result of 0 means no non-deleted match, and AddressId is
                                        // then left alone.
                                        int id1 = (from x in dc.Addresses where x.PortalId == Convert.ToInt64(item.Value) && x.Deleted == false select x.Id).FirstOrDefault();
                                        if (id1 != 0) rec.AddressId = id1;
                                    }
                                }
                                break;
                            case "collectionaddressname":
                                rec.CollectionAddressName = item.Value;
                                break;
                            case "invoice_invoiceid":
                                if (rec.PortalCreated == true)
                                {
                                    if (!string.IsNullOrEmpty(item.Value))
                                    {
                                        // The portal invoice id is translated to the local invoice
                                        // id. It must be processed before the transaction item
                                        // case, which copies rec.InvoiceId onto the transaction
                                        // item.
                                        long id1 = (from x in dc.Invoices where x.PortalId == Convert.ToInt64(item.Value) && x.Deleted == false select x.Id).FirstOrDefault();
                                        if (id1 != 0) rec.InvoiceId = id1;
                                    }
                                }
                                break;
                            case "transactionitem_transactionitemid":
                                if (rec.PortalCreated == true)
                                {
                                    if (!string.IsNullOrEmpty(item.Value))
                                    {
                                        // The matched transaction item is flagged for invoicing
                                        // (TBC off, CreateInvoice on) and given this item's
                                        // current InvoiceId. Being tracked, these changes are
                                        // saved by the same SubmitChanges as the item.
                                        TransactionItem ti = (from x in dc.TransactionItems where x.PortalId == Convert.ToInt64(item.Value) && x.Deleted == false select x).FirstOrDefault();
                                        if (ti != null)
                                        {
                                            rec.TransactionItemId = ti.Id;
                                            ti.TBC = false;
                                            ti.CreateInvoice = true;
                                            ti.InvoiceId = rec.InvoiceId;
                                        }
                                    }
                                }
                                break;
                            case "notes":
                                rec.Notes = item.Value;
                                break;
                            case "outletname":
                                rec.Outlet = item.Value;
                                // The outlet and company come from the transaction item already
                                // linked by local id. This only works if the transaction item key
                                // appeared earlier; otherwise nothing matches and only the outlet
                                // name is set.
                                TransactionItem tra = (from x in dc.TransactionItems where x.Id == rec.TransactionItemId && x.Deleted == false select x).FirstOrDefault();
                                if (tra != null)
                                {
                                    rec.OutletId = tra.OutletId;
                                    // Company fields are copied only when the transaction item has
                                    // a company, so an existing company on the item is not
                                    // cleared.
                                    if (tra.CompanyId.HasValue)
                                    {
                                        rec.CompanyId = tra.CompanyId;
                                        rec.CompanyCode = tra.CompanyCode;
                                    }
                                }
                                break;
                            case "productcode":
                                rec.ProductCode = item.Value;
                                // The product id is resolved from the code each time the code is
                                // applied.
                                rec.ProductId = ProductHelper.GetProductIdFromCode(rec.ProductCode, dc);
                                break;
                            case "productdescription":
                                rec.ProductDescription = item.Value;
                                break;
                            case "quantity":
                                if (!string.IsNullOrEmpty(item.Value))
                                {
                                    rec.Quantity = Convert.ToDecimal(item.Value);
                                }
                                break;
                            case "totalprice":
                                if (!string.IsNullOrEmpty(item.Value))
                                {
                                    rec.TotalPrice = Convert.ToDecimal(item.Value);
                                }
                                break;
                            case "unitofsalecode":
                                rec.UnitOfSaleCode = item.Value;
                                break;
                            case "unitofsaledescription":
                                rec.UnitOfSaleDescription = item.Value;
                                break;
                            case "unitprice":
                                if (!string.IsNullOrEmpty(item.Value))
                                {
                                    rec.UnitPrice = Convert.ToDecimal(item.Value);
                                }
                                break;
                            case "unitpriceoverride":
                                if (!string.IsNullOrEmpty(item.Value))
                                {
                                    rec.UnitPriceOverride = Convert.ToDecimal(item.Value);
                                }
                                break;
                            case "vatrate":
                                if (!string.IsNullOrEmpty(item.Value))
                                {
                                    rec.VatRate = Convert.ToDecimal(item.Value);
                                }
                                break;
                            case "vat":
                                if (!string.IsNullOrEmpty(item.Value))
                                {
                                    rec.Vat = Convert.ToDecimal(item.Value);
                                }
                                break;
                            case "eventtimestamp":
                                if (!string.IsNullOrEmpty(item.Value))
                                {
                                    rec.EventTimestamp = Convert.ToDateTime(item.Value);
                                }
                                break;
                            case "wastetype":
                                rec.WasteType = item.Value;
                                break;
                            case "vatcode":
                                rec.VatCode = item.Value;
                                break;
                            case "collectionaddress1":
                                rec.CollectionAddress1 = item.Value;
                                break;
                            case "collectionaddress2":
                                rec.CollectionAddress2 = item.Value;
                                break;
                            case "collectionaddress3":
                                rec.CollectionAddress3 = item.Value;
                                break;
                            case "collectionaddresstown":
                                rec.CollectionTown = item.Value;
                                break;
                            case "collectionaddresscounty":
                                rec.CollectionCounty = item.Value;
                                break;
                            case "collectionaddresspostcode":
                                rec.CollectionPostcode = item.Value;
                                break;
                            case "accountaddress1":
                                rec.AccountAddress1 = item.Value;
                                break;
                            case "accountaddress2":
                                rec.AccountAddress2 = item.Value;
                                break;
                            case "accountaddress3":
                                rec.AccountAddress3 = item.Value;
                                break;
                            case "accountaddresstown":
                                rec.AccountTown = item.Value;
                                break;
                            case "accountaddresscounty":
                                rec.AccountCounty = item.Value;
                                break;
                            case "accountaddresspostcode":
                                rec.AccountPostcode = item.Value;
                                break;
                            //Base    
                            case "deleted":
                                // As with invoices, "true" marks the item deleted but it is still
                                // saved, and non-true/false text throws.
                                if (!string.IsNullOrEmpty(item.Value)) rec.Deleted = Convert.ToBoolean(item.Value);
                                break;
                        }
                    }
                    // New items are inserted. Existing ones are already tracked.
                    if (ins)
                    {
                        dc.InvoiceItems.InsertOnSubmit(rec);
                    }
                    // One submit saves the item together with any transaction item flags changed
                    // above.
                    dc.SubmitChanges();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged with the same text as CreateInvoice, so the log does not show
                // which of the two methods failed.
                LogHelper.LogErrorTo4Net(String.Format("An unexpected error occurred in the inbound Website updater. Message: {0}, Stack: {1}", ex.Message, ex.StackTrace));
            }
        }
        #endregion
        #region Outbound
        /// <summary>
        /// Queues a "rowconfirmation" message telling the portal which local id ("wid") a portal
        /// row received in the given table. The portal id serves as both the header id and the
        /// queue key.
        /// </summary>
        public static void SendRowConfirmationReceived(string table, long portalId, long zalroniaId, string wscreatedby, ZalroniaDataContext dc)
        {
            ExchangeItem rec = ExternalBase.CreateHeaderSection(portalId, "rowconfirmation", DataType.Normal);
            rec.Items.Add(new ExchangeRecordItem() { Name = "table", Value = table });
            rec.Items.Add(new ExchangeRecordItem() { Name = "portalid", Value = portalId.ToString() });
            rec.Items.Add(new ExchangeRecordItem() { Name = "wid", Value = zalroniaId.ToString() });
            ExternalBase.SaveToQue(TargetType.WebPortal, rec, portalId.ToString(), wscreatedby, dc);
        }
        /// <summary>
        /// Like the row confirmation but of Update type and without a table name. It reports the
        /// local id that a portal document was saved under.
        /// </summary>
        public static void SendDocumentReceived( long portalId, long zalroniaId, string wscreatedby, ZalroniaDataContext dc)
        {
            ExchangeItem rec = ExternalBase.CreateHeaderSection(portalId, "documentsaveconfirmation" , DataType.Update);
            rec.Items.Add(new ExchangeRecordItem() { Name = "portalid", Value = portalId.ToString() });
            rec.Items.Add(new ExchangeRecordItem() { Name = "wid", Value = zalroniaId.ToString() });
            ExternalBase.SaveToQue(TargetType.WebPortal, rec, portalId.ToString(), wscreatedby, dc);
        }

        /// <summary>
        /// Queues the full state of one collection for the portal. A deleted collection is sent
        /// instead as a Delete message carrying only its id and flag. An unknown id queues nothing.
        /// </summary>
        public static void SendCollection(long collectionId,string user, ZalroniaDataContext dc)
        {
            // SingleOrDefault throws if more than one row matches. There is no Deleted filter, so
            // deleted collections are found and reach the delete branch below.
            Zalronia.DataBase.Collection rec = (from r in dc.Collections where r.Id == collectionId select r).SingleOrDefault();
            if (rec != null)
            {
                // The local collection id is used as the header id, the "wid" value and the queue
                // key.
                long wid = rec.Id;
                ExchangeItem item = ExternalBase.CreateHeaderSection(wid, "collection", DataType.Normal);
                item.Items.Add(new ExchangeRecordItem() { Name = "wid", Value = wid.ToString() });
                if (!rec.Deleted)
                {
                    item.Items.Add(new ExchangeRecordItem() { Name = "accountwid", Value = GetString(rec.AccountId) });
                    item.Items.Add(new ExchangeRecordItem() { Name = "addresswid", Value = GetString(rec.AddressId) });
                    item.Items.Add(new ExchangeRecordItem() { Name = "binwid", Value = GetString(rec.BinId) });
                    item.Items.Add(new ExchangeRecordItem() { Name = "productwid", Value = GetString(rec.ProductId) });
                    item.Items.Add(new ExchangeRecordItem() { Name = "wastetypewid", Value = GetString(rec.WasteTypeId) });
                    item.Items.Add(new ExchangeRecordItem() { Name = "unitofsalewid", Value = GetString(rec.UnitOfSaleId) });
                    // Optional related records are null-checked, and each sends "" when absent
                    // rather than failing.
                    item.Items.Add(new ExchangeRecordItem() { Name = "rounddesc", Value = rec.Round != null ? rec.Round.Description : "" });
                    item.Items.Add(new ExchangeRecordItem() { Name = "driver", Value = rec.Driver != null ? rec.Driver.Name : "" });
                    item.Items.Add(new ExchangeRecordItem() { Name = "exceptiontype", Value = rec.ExceptionType != null ? rec.ExceptionType.Description : "" });
                    item.Items.Add(new ExchangeRecordItem() { Name = "exceptiontext", Value = rec.ExceptionText });
                    item.Items.Add(new ExchangeRecordItem() { Name = "sealno", Value = rec.SealNo });
                    item.Items.Add(new ExchangeRecordItem() { Name = "status", Value = JobHelper.GetStatusTypeText(rec.Status) });
                    // When the collection is on a round, the round's date is sent as the timestamp
                    // in place of the collection's own timestamp.
                    item.Items.Add(new ExchangeRecordItem() { Name = "timestamp", Value = GetString(rec.Round != null ? rec.Round.Date : rec.Timestamp) });
                    item.Items.Add(new ExchangeRecordItem() { Name = "mobiletimeonsite", Value = GetString(rec.MobileTimeOnSite) });
                    item.Items.Add(new ExchangeRecordItem() { Name = "mobiletimecompleted", Value = GetString(rec.MobileTimeComplete) });
                    item.Items.Add(new ExchangeRecordItem() { Name = "mobiletimecancelled", Value = GetString(rec.MobileTimeCancelled) });
                    item.Items.Add(new ExchangeRecordItem() { Name = "completed", Value = GetString(rec.Completed) });
                    item.Items.Add(new ExchangeRecordItem() { Name = "scheduled", Value = GetString(rec.Scheduled) });
                    item.Items.Add(new ExchangeRecordItem() { Name = "oneoff", Value = GetString(rec.OneOff) });
                    item.Items.Add(new ExchangeRecordItem() { Name = "collected", Value = GetString(rec.Collected) });
                    item.Items.Add(new ExchangeRecordItem() { Name = "netweight", Value = GetString(rec.NetWeight) });
                    // This is true exactly when a completed collection id is set. The id itself is
                    // sent separately as "completedcollectionwid".
                    item.Items.Add(new ExchangeRecordItem() { Name = "collectioncompleted", Value = GetString(rec.CompletedCollectionId.HasValue) });
                    // Inside this branch the deleted flag is always false.
                    item.Items.Add(new ExchangeRecordItem() { Name = "deleted", Value = GetString(rec.Deleted) });
                    item.Items.Add(new ExchangeRecordItem() { Name = "rounddate", Value = rec.Round != null ? GetString(rec.Round.Date) : "" });
                    item.Items.Add(new ExchangeRecordItem() { Name = "requesteddate", Value = GetString(rec.RequestedDate) });
                    item.Items.Add(new ExchangeRecordItem() { Name = "rounddriver", Value = rec.Round != null && rec.Round.Driver != null ? rec.Round.Driver.Name : "" });
                    item.Items.Add(new ExchangeRecordItem() { Name = "notes", Value = rec.Notes });
                    item.Items.Add(new ExchangeRecordItem() { Name = "customerorderno", Value = rec.CustomerOrderNo });
                    item.Items.Add(new ExchangeRecordItem() { Name = "grossweight", Value = GetString(rec.GrossWeight) });
                    item.Items.Add(new ExchangeRecordItem() { Name = "tareweight", Value = GetString(rec.TareWeight) });
                    item.Items.Add(new ExchangeRecordItem() { Name = "roundwid", Value = GetString(rec.RoundId) });
                    item.Items.Add(new ExchangeRecordItem() { Name = "vehiclewid", Value = GetString(rec.VehicleId) });
                    item.Items.Add(new ExchangeRecordItem() { Name = "roundvehiclewid", Value = rec.Round != null ? GetString(rec.Round.VehicleId) : "" });
                    item.Items.Add(new ExchangeRecordItem() { Name = "ewccodewid", Value = GetString(rec.EWCCodeId) });
                    item.Items.Add(new ExchangeRecordItem() { Name = "outletwid", Value = GetString(rec.OutletId) });
                    item.Items.Add(new ExchangeRecordItem() { Name = "completedcollectionwid", Value = GetString(rec.CompletedCollectionId) });
                    item.Items.Add(new ExchangeRecordItem() { Name = "order", Value = GetString(rec.Order) });
                    // This sends the same exception type description as "exceptiontype", under a
                    // second name.
                    item.Items.Add(new ExchangeRecordItem() { Name = "exceptiontypedescription", Value = rec.ExceptionType != null ? rec.ExceptionType.Description : "" });
                    item.Items.Add(new ExchangeRecordItem() { Name = "qty", Value = GetString(rec.Qty) });
                    // The trade contract item id is sent as "" when the collection has none.
                    TradeContractItem ti = CollectionHelper.GetTradeContractItem(rec.Id, dc);
                    item.Items.Add(new ExchangeRecordItem() { Name = "tradecontractitemwid", Value = ti != null ? ti.Id.ToString() : "" });
                }
                else
                {
                    // Switching the type to Delete tells the receiver to remove the row. Only
                    // "deleted" ("True") is added after the "wid" value.
                    item.Type = DataType.Delete;
                    item.Items.Add(new ExchangeRecordItem() { Name = "deleted", Value = rec.Deleted.ToString() });
                }
                // Both branches are queued the same way, keyed by the local collection id and
                // attributed to the given user.
                ExternalBase.SaveToQue(TargetType.WebPortal, item, wid.ToString(), user, dc);
            }
        }
        #endregion

    }
}
