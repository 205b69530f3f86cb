/*
 * Builds supplier purchase invoices from transaction items that have not yet been invoiced, and
 * manages the runs that group those invoices. GetTransactionsForInvoiceRun is the one selection
 * query, and GetSupplierIds, Get_DataForInvoiceRun and GetPreInvoicingReport all build on it.
 * Get_DataForInvoiceRun splits the selected rows into groups per company, account and supplier,
 * which GenerateInvoices turns into invoices. A run is a PurchaseRunTracker: CreateRunTracker
 * creates it, GenerateRun or GenerateInvoices fills it, and CompleteRun closes it and can queue
 * supplier emails. Items are claimed by writing the invoice's PurchaseDocId onto them, and the
 * delete methods clear it again so the items return to the next selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using System.Data;
using System.Security.Cryptography;

using Zalronia.DataBase;
using Zalronia.Core;
using System.Web;
using LinqKit;
using ZalroniaStoreDatabase;
using FenbeNia.Invoice;
using FenbeNia.External.WebPortal;
using static FenbeNia.Invoice.InvoiceHelper;
using System.Data.Linq;

namespace FenbeNia.Finance
{
    /// <summary>
    /// All methods are static and hold no state between calls; each one reads and writes through
    /// the data context it is given and saves with SubmitChanges.
    /// </summary>
    public class PurchasingHelper
    {
        

        /// <summary>
        /// Row shape for the list of purchase runs that GetRunTrackersOut returns.
        /// </summary>
        public class PurchaseRunTrackerOut
        {
            public long Id { get; set; }
            public DateTime? DateRun { get; set; }
            public string RunBy { get; set; }
            public DateTime? UpToDate { get; set; }
            public int InvoiceCount { get; set; }
            public string CompanyCode { get; set; }
            /// <summary>
            /// CSS display value, "block" or "none", which is the same for every row and decides
            /// whether a delete button is shown.
            /// </summary>
            public string EnableDelete { get; set; }
        }
        /// <summary>
        /// Lists runs not marked deleted, newest first by highest Id. CompanyCode is "" for a run
        /// with no company, and InvoiceCount counts only invoices not marked deleted.
        /// </summary>
        public static List<PurchaseRunTrackerOut> GetRunTrackersOut(bool enableDelete, ZalroniaDataContext dc)
        {
            string showDeleteBtn = enableDelete ? "block" : "none";

            return dc.PurchaseRunTrackers.Where(p => !p.Deleted)
                .OrderByDescending(p => p.Id)
                .Select(p => new PurchaseRunTrackerOut
                {
                    Id = p.Id,
                    DateRun = p.Created,
                    RunBy = p.CreatedBy,
                    UpToDate = p.UpToDate,                     
                    CompanyCode = p.Company != null ? p.Company.CompanyCode : "",                    
                    InvoiceCount = p.Invoices.Count(i => !i.Deleted),
                    EnableDelete = showDeleteBtn
                }).ToList();

            
        }
        /// <summary>
        /// Saves a new run tracker and returns its database Id, which LINQ to SQL fills in during
        /// SubmitChanges. The tracker is marked Completed from the start, and CompleteRun sets the
        /// flag again when the run is closed.
        /// </summary>
        public static long CreateRunTracker(string username, DateTime toDate, string companyCode, ZalroniaDataContext dc)
        {
            PurchaseRunTracker crt = new PurchaseRunTracker();
            crt.Created = DateTime.Now;
            crt.CreatedBy = username;
            crt.UpToDate = toDate;
            crt.Completed = true;
            crt.CompanyId = CompanyHelper.GetCompanyIdFromCode(companyCode, dc);
            dc.PurchaseRunTrackers.InsertOnSubmit(crt);
            dc.SubmitChanges();

            return crt.Id;
        }
        /// <summary>
        /// Returns each distinct supplier that has open items up to the given date, limited to the
        /// company's items that are not on hold, under the default zero-price rule. An item's own
        /// PurchaseSupplierId takes precedence over the supplier of its transaction's account.
        /// </summary>
        public static int[] GetSupplierIds(DateTime upToDate, string companyCode, ZalroniaDataContext dc)
        {
            int? companyId = CompanyHelper.GetCompanyIdFromCode(companyCode, dc);

            IQueryable<TransactionItem> transItems = GetTransactionsForInvoiceRun(upToDate, companyId, null, null, "", dc);                                                   

            // SupplierId.Value is read only when PurchaseSupplierId is null, and in that case the
            // query filter already requires the account to have a live supplier, so the value is
            // present.
            return transItems.Select(ti => ti.PurchaseSupplierId ?? ti.Transaction.Account.SupplierId.Value).Distinct().ToArray();
        }
        /// <summary>
        /// One invoice's worth of work: the transaction items that share a company, an account and
        /// a supplier.
        /// </summary>
        public class PurchaseRunData
        {            
            public int? CompanyId { get; set; }
            public int? AccountId { get; set; }
            public int? SupplierId { get; set; }            
            public IEnumerable<TransactionItem> TransactionItems { get; set; }
        }
        /// <summary>
        /// Runs the selection query and splits the result into one group per company, account and
        /// supplier, the same key that one invoice is built for. ToList runs the query once, and
        /// each group's items are ordered by event time so invoice lines follow transaction order.
        /// Example: two items on account 5 with account supplier 9 and one item on account 5 with
        /// supplier override 12 give two groups.
        /// </summary>
        public static List<PurchaseRunData> Get_DataForInvoiceRun(DateTime upToDate, int? companyId, bool? onHold, int? supplierId, string zeroValueProdPrice, ZalroniaDataContext dc)
        {
            IQueryable<TransactionItem> transItems = GetTransactionsForInvoiceRun(upToDate, companyId, onHold, supplierId, zeroValueProdPrice, dc);            

            var result = transItems
                    .GroupBy(ti => new { 
                        ti.CompanyId, 
                        AccountId = ti.Transaction.AccountId, 
                        SupplierId = ti.PurchaseSupplierId ?? ti.Transaction.Account.SupplierId
                    })
                    .Select(g => new PurchaseRunData
                    {
                        CompanyId = g.Key.CompanyId,
                        AccountId = g.Key.AccountId,
                        SupplierId = g.Key.SupplierId,
                        TransactionItems = g.OrderBy(ti => ti.Transaction.EventTimestamp) 
                    })
                    .ToList();         

            return result;
        }


        /// <summary>
        /// Builds the query of transaction items still open for purchase invoicing but does not run
        /// it; each later Where adds a condition to the SQL. The base filter keeps live items on
        /// live transactions and accounts, dated no later than upToDate, with no purchase document
        /// yet, flagged CreateInvoicePurchase and with ProductPriceBuyOrSell equal to 66. It also
        /// requires either a supplier override on the item or a live supplier on the account.
        /// </summary>
        public static IQueryable<TransactionItem> GetTransactionsForInvoiceRun(DateTime upToDate, int? companyId, bool? onHold, int? supplierId, string zeroValueProdPrice, ZalroniaDataContext dc)
        {
            IQueryable<TransactionItem> transItems =
                      dc.TransactionItems.Where(ti => ti.Deleted == false &&
                                                       ti.Transaction.Deleted == false &&
                                                       ti.Transaction.EventTypeId != 2 && //Waste Transfers are never invoiced
                                                       ti.Transaction.Account != null && ti.Transaction.Account.Deleted == false &&
                                                       ti.Transaction.EventTimestamp != null && ti.Transaction.EventTimestamp.Value <= upToDate &&  // don't include if later than the invoicing up to date
                                                       ti.PurchaseDocId == null && ti.CreateInvoicePurchase && ti.ProductPriceBuyOrSell == 66 && (ti.PurchaseSupplierId != null || (ti.Transaction.Account.Supplier != null && ti.Transaction.Account.Supplier.Deleted == false)));

            // The supplier filter uses the same precedence as the grouping: an item's
            // PurchaseSupplierId is matched when it is set, and the account's supplier otherwise.
            if (supplierId != null)
            {
                transItems = transItems.Where(ti => ti.PurchaseSupplierId != null ? ti.PurchaseSupplierId == supplierId : ti.Transaction.Account.SupplierId == supplierId);
            }
            // A null companyId selects only items that have no company; it does not select the
            // items of every company.
            if (companyId != null)
            {
                transItems = transItems.Where(ti => ti.CompanyId == companyId);
            }
            else
            {
                transItems = transItems.Where(ti => ti.CompanyId == null);
            }
            // With no onHold value, only items not on hold are taken. True or false selects
            // exactly that state, which the pre-invoicing report uses to list held items.
            if (onHold != null)
            {
                transItems = transItems.Where(ti => ti.OnHoldPurchase == onHold.Value);
            }
            else
            {
                transItems = transItems.Where(ti => ti.OnHoldPurchase == false);
            }
            // Any value other than "Only" or "Include", including "" and null, drops items whose
            // price is null or 0 unless InvoiceIncludeOverride is set. "Only" keeps just the
            // zero-price items and ignores the override, and "Include" adds no filter.
            switch (zeroValueProdPrice)
            {
                case "Exclude":
                default:
                    // A null price counts as 0 here, so an item with no price passes only through
                    // the override.
                    transItems = transItems.Where(ti => (ti.ProductPrice ?? 0) != 0 || ti.InvoiceIncludeOverride == true);
                    break;
                case "Only":
                    transItems = transItems.Where(ti => (ti.ProductPrice ?? 0) == 0);
                    break;
                case "Include":
                    break;
            }
            return transItems;
        }


        /// <summary>
        /// Invoices one supplier's open items that are not on hold, for the given company up to
        /// upToDate, under an existing tracker. A supplierId of 0 does nothing, and the method
        /// returns 0 in every case, so the Ids of created invoices are not passed back.
        /// </summary>
        public static int GenerateRun(int supplierId, long trackerId, DateTime upToDate, string invoiceDate, string companyCode, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore)
        {
            if (supplierId != 0)
            {
                int? companyId = CompanyHelper.GetCompanyIdFromCode(companyCode, dc);
                // Passes "" as the zero-price option, so zero-price items are left out unless they
                // are overridden.
                GenerateInvoices(trackerId, invoiceDate, companyId, supplierId, user, Get_DataForInvoiceRun(upToDate, companyId, null, supplierId, "", dc), dc, dcStore);
            }
            return 0;
        }

        /// <summary>
        /// Creates one purchase invoice per group and returns the new invoice Ids in creation
        /// order, or an empty list when no group has any items. Each invoice header is saved first
        /// to get its Id, then its lines are added and its totals written. A second SubmitChanges
        /// then stores the lines, the totals and the claimed transaction items together.
        /// </summary>
        public static List<long> GenerateInvoices(long trackerId, string invoiceDate, int? companyId, int? supplierId, string user, List<PurchaseRunData> purchaseRunData, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore)
        {
            // VAT rates are percentages, so a line total is divided by 100 before the rate is
            // applied.
            int VatPrecision = 100;

            List<long> createdPIds = new List<long>();

            if (purchaseRunData.Count() > 0 && purchaseRunData.Any(d => d.TransactionItems.Any()))
            {
                // Number of decimal places used to round both line totals and line VAT.
                int vatDecimalPlaces = AppConfig.Value.Invoice.VatDecimalPlaces;
                // The setting is read once per call, so every invoice created in the call uses the
                // same value.
                bool webPortalEnabled = AppConfig.Value.WebPortalEnabled;

                #region Create Invoice Headers

                // The tracker supplies the up-to date stored on each invoice, which is also the
                // default invoice date.
                PurchaseRunTracker tracker = dc.PurchaseRunTrackers.FirstOrDefault(a => a.Id == trackerId);

                // comp and sup come from the arguments when given. Otherwise the first group that
                // carries a value sets them, and once set they are kept for every later group in
                // the loop.
                Company comp = null;
                if (companyId != null)
                {
                    comp = CompanyHelper.GetCompanyFromId(companyId.Value, dc);
                }
                
                Supplier sup = null;
                if (supplierId != null)
                {
                    sup = SupplierHelper.GetSupplierFromId(supplierId.Value, dc);
                }
                

                foreach (PurchaseRunData data in purchaseRunData)
                {
                    if (comp == null && data.CompanyId != null)
                    {
                        comp = CompanyHelper.GetCompanyFromId(data.CompanyId.Value, dc);
                    }                   

                    if (sup == null && data.SupplierId != null)
                    {
                        sup = SupplierHelper.GetSupplierFromId(data.SupplierId.Value, dc);
                    }

                    // A group for which no supplier is found is skipped and produces no invoice.
                    if(sup != null)
                    { 
                        decimal? nett = 0;
                        decimal? totalVat = 0;

                        // RunType "P" is written for run-built invoices, while
                        // DeletePurchaseInvoice treats "PC" differently. Every invoice takes a new
                        // purchase document number from SettingsHelper, and its totals start at
                        // zero until the lines are summed.
                        Zalronia.DataBase.Invoice invoice = new Zalronia.DataBase.Invoice
                        {
                            CreatedBy = user,
                            CreatedDate = DateTime.Now,
                            IsAuthorized = true,
                            RunType = "P",                           
                            PurchaseRunTrackerId = trackerId,
                            PurchaseDocId = SettingsHelper.GetNewPurchaseInvoiceDocId(companyId, dc),                           
                            ToDate = tracker.UpToDate,
                                                        
                            AccountId = data.AccountId,

                            PurchaseSupplierId = sup.Id,
                            PurchaseSupplierCode = sup.Code,

                            TotalGross = 0,
                            TotalNett = 0,
                            TotalVat = 0
                        };
                        // Without a company, the invoice's company fields are left unset.
                        if (comp != null)
                        {
                            invoice.CompanyId = comp.Id;
                            invoice.CompanyCode = comp.CompanyCode;
                        }

                        // A given invoice date string is parsed by Convert.ToDateTime using the
                        // current culture; an empty one falls back to the run's up-to date.
                        if (!string.IsNullOrEmpty(invoiceDate))
                        {
                            invoice.InvoiceDate = Convert.ToDateTime(invoiceDate);
                        }
                        else
                        {
                            invoice.InvoiceDate = tracker.UpToDate;
                        }

                        // Saving here gives the invoice its database Id, which every line below
                        // needs as its InvoiceId.
                        dc.Invoices.InsertOnSubmit(invoice);
                        dc.SubmitChanges();
                        #endregion



                        #region Create Invoice Items
                        // Lines follow the group's event-time order. Each line copies the
                        // transaction's account, collection address, product, vehicle and contract
                        // details, so the invoice keeps its own copy of them.
                        foreach (TransactionItem det in data.TransactionItems)
                        {
                            InvoiceItem item = new InvoiceItem
                            {
                                InvoiceId = invoice.Id,
                                TransactionItemId = det.Id,                        
                                EventTimestamp = det.Transaction.EventTimestamp,
                                CompanyId = det.CompanyId,
                                CompanyCode = det.CompanyCode,

                                AccountName = det.Transaction.AccountName,
                                AccountRef = det.Transaction.AccountRef,
                                AccountAddressName = det.Transaction.AccountAddressName,
                                AccountAddress1 = det.Transaction.AccountAddress1,
                                AccountAddress2 = det.Transaction.AccountAddress2,
                                AccountAddress3 = det.Transaction.AccountAddress3,
                                AccountTown = det.Transaction.AccountTown,
                                AccountCounty = det.Transaction.AccountCounty,
                                AccountPostcode = det.Transaction.AccountPostcode,
                                AddressId = det.Transaction.AddressId,


                                CollectionAddressName = det.Transaction.CollectionAddressName,
                                CollectionAddress1 = det.Transaction.CollectionAddress1,
                                CollectionAddress2 = det.Transaction.CollectionAddress2,
                                CollectionAddress3 = det.Transaction.CollectionAddress3,
                                CollectionTown = det.Transaction.CollectionTown,
                                CollectionCounty = det.Transaction.CollectionCounty,
                                CollectionPostcode = det.Transaction.CollectionPostcode,


                                ProductCode = det.ProductCode,
                                ProductDescription = det.ProductDescription,
                                ProductCapacity = det.ProductCapacity,
                                ProductId = det.ProductId,
                                WasteType = det.WasteType,
                                WasteTypeDescription = det.WasteTypeDescription,
                                UnitOfSaleCode = det.UnitOfSaleCode,
                                UnitOfSaleDescription = det.UnitOfSaleDescription,
                                Outlet = det.Outlet,
                                OutletId = det.OutletId,
                                Quantity = det.Quantity ?? 1,//Can only happen for garage customers

                                VehicleReg = det.Transaction.VehicleReg,
                                VehicleDriver = det.Transaction.VehicleDriver,
                                TradeContractId = det.Transaction.TradeContractId,
                                ContractItemId = null,//Will not be implemented for Finance bookings
                                CollectionId = det.Transaction.CollectionId,
                                ContractOrderNo = det.Transaction.ContractOrderNo,
                                ContractItemOrderNo = det.Transaction.ContractItemOrderNo,
                                TradeContractRef = det.Transaction.TradeContractRef,
                                Notes = det.Transaction.Notes,

                                ProductPrice = det.ProductPrice,
                            };
                            // A null price gives a null total through lifted multiplication, and
                            // that line then adds nothing to the net. Example: a price of 1.333
                            // times a quantity of 3 is 3.999, which Math.Round with 2 places
                            // stores as 4.00.
                            item.TotalPrice = item.ProductPrice * item.Quantity;

                            //Round the item total price now
                            if (item.TotalPrice != null)
                            {
                                item.TotalPrice = Math.Round(item.TotalPrice.Value, vatDecimalPlaces);
                            }

                            // The net is the sum of the line totals after rounding, so it matches
                            // the lines as they are stored.
                            nett += item.TotalPrice ?? 0;

                            item.VatCode = det.VatCode;

                            // The rate is looked up by VAT code and the line's event time. The
                            // Value call is covered for items from the selection query, which
                            // requires a timestamp.
                            item.VatRate = FinanceHelper.GetVatRate(null, item.VatCode, item.EventTimestamp.Value, dc);


                            // A null rate fails the first test, so only positive rates go on. The
                            // invoice takes the code and rate of the last such line, overwriting
                            // earlier ones.
                            if (item.VatRate > 0 && item.VatRate != null)
                            {
                                invoice.VatRate = item.VatRate;
                                invoice.VatCode = item.VatCode;

                                // Example: a line total of 7.50 at rate 20 gives (7.50 / 100) * 20
                                // = 1.50 VAT. VAT is rounded per line, and the invoice VAT is the
                                // sum of these rounded values.
                                if (item.TotalPrice != null)//Can only happen for garage customers
                                    item.Vat = Math.Round(Convert.ToDecimal((((item.TotalPrice / VatPrecision) * item.VatRate))), vatDecimalPlaces);

                                totalVat += item.Vat ?? 0;
                            }
                            else
                                item.Vat = 0;//Can only happen for garage customers

                            dc.InvoiceItems.InsertOnSubmit(item);

                            // Writing the document number onto the transaction item claims it. The
                            // selection query requires a null PurchaseDocId, so later runs skip
                            // the item until a delete clears the number again.
                            det.PurchaseDocId = invoice.PurchaseDocId;
                        }

                        #endregion

                        #region Update Invoice Header



                        // Example: a net of 7.50 and VAT of 1.50 give a gross of 9.00.
                        invoice.TotalNett = nett;
                        invoice.TotalVat = totalVat;
                        invoice.TotalGross = nett + totalVat;

                        // This single save stores the lines, the header totals and the claimed
                        // transaction items.
                        dc.SubmitChanges();

                        // Sending to the portal happens after the save, so the portal gets the
                        // stored invoice with its totals. It requires the portal switch to be on
                        // and the account to be web-enabled.
                        if (webPortalEnabled && invoice.Account != null && invoice.Account.WebEnabled)
                        {
                            WebPortalHelper.SendInvoice(invoice.Id, user, dc, dcStore);
                        }

                        createdPIds.Add(invoice.Id);
                    }
                }
                #endregion
            }

            return createdPIds;
        }

        /// <summary>
        /// Result returned to the caller when a run is closed; PurchaseInvoiceCount holds a
        /// ready-made summary text.
        /// </summary>
        public class PurchasingRunCompleteOut
        {            
            public int TrackerId { get; set; }
            public DateTime FinishedDate { get; set; }
            public bool RunStopped { get; set; }
            public string PurchaseInvoiceCount { get; set; }
        }
        /// <summary>
        /// Closes a run: unless the run was stopped, it queues emails when asked, then marks the
        /// tracker Completed and reports counts. It returns null when no tracker has that Id.
        /// Example summary: "Invoices 3, For email 2 emails scheduled, , transactions invoices 14",
        /// which counts every invoice linked to the tracker and adds up their transaction items.
        /// </summary>
        public static PurchasingRunCompleteOut CompleteRun(int invoiceTracker, bool runStopped, bool buildEmailRun, string user, ZalroniaDataContext dc)
        {
            PurchaseRunTracker tracker = dc.PurchaseRunTrackers.SingleOrDefault(a => a.Id == invoiceTracker);
            string invMessage = "";
            // Emails are built before the tracker is saved, and only when the run was not stopped
            // and the tracker exists.
            if (buildEmailRun && !runStopped && tracker != null)
            {
                invMessage = GeneratePurchasingEntriesForMail(invoiceTracker, tracker.RunType, user, dc);
            }
            if (tracker != null)
            {
                tracker.Completed = true;
                dc.SubmitChanges();
                PurchasingRunCompleteOut vm = new PurchasingRunCompleteOut
                {
                    TrackerId = invoiceTracker,
                    RunStopped = runStopped,
                    FinishedDate = DateTime.Now,
                    PurchaseInvoiceCount = string.Format("Invoices {0}, For email {1}, transactions invoices {2}",
                                    tracker.Invoices.Count.ToString(), invMessage,
                                    tracker.Invoices.Sum(a => a.TransactionItems.Count()))
                };
                return vm;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Queues one email per invoice of the run for suppliers that have a contact set to receive
        /// email invoices. It returns a count text such as "4 emails scheduled, ", or "" when no
        /// mail template matches. The template is chosen by the frequency type derived from the
        /// tracker's run type, the purchasing mail type and the run's company.
        /// </summary>
        public static string GeneratePurchasingEntriesForMail(int invoiceRunTrackerId, string trackerRunType, string username, ZalroniaDataContext dc)
        {
            MailTrackerRunType mailRunType = MailTrackerRunType.Purchasing;
            int? paymentType = FenbeNia.Invoice.InvoiceBase.GetInvoiceFrequencyType(trackerRunType);
            string messageResult;

            PurchaseRunTracker invoiceRunTracker = dc.PurchaseRunTrackers.FirstOrDefault(a => a.Deleted == false && a.Id == invoiceRunTrackerId);

            // A missing or deleted tracker leaves the company null, and the template is then
            // looked up without a company.
            int? companyId = invoiceRunTracker?.CompanyId;
            MailTemplate template = MailRunTrackerHelper.GetMailTemplate(paymentType, mailRunType, companyId, dc);
            if (template != null)
            {
                int templateId = template.Id;
                // The value stays null until there is something to send, so no empty mail run is
                // created.
                long? runTrackerId = null;

                //Build the email run
                var invoicesForEmail = dc.InvoiceItems
                                        .Join(dc.Suppliers, ii => ii.Invoice.PurchaseSupplierId, s => s.Id, (ii, s) =>new { ii = ii, s = s })
                                        .Where(h=> !h.ii.Deleted &&                                                       
                                                  !h.ii.Invoice.Deleted &&                                                   
                                                  !h.ii.TransactionItem.Deleted &&
                                                  !h.ii.TransactionItem.Transaction.Deleted &&
                                                  !h.s.Deleted &&
                                                  h.ii.Invoice.PurchaseRunTrackerId == invoiceRunTrackerId &&
                                                  h.s.Contacts.Any(e => e.Deleted == false && e.ReceiveEmailInvoices == true && e.Email != ""))
                                                .Select(h => new InvoiceEmailDataItem
                                                {
                                                    AccountId = h.ii.Invoice.AccountId,                                                    
                                                    AddressId = h.ii.AddressId,
                                                    InvoiceId = h.ii.InvoiceId,
                                                    Contacts = h.s.Contacts.Where(e => e.Deleted == false && e.ReceiveEmailInvoices == true && e.Email != "").ToList(),                                                                                              
                                                })
                                                .Distinct();

                // The query joins each live invoice line of this run to its invoice's supplier. It
                // keeps only suppliers with at least one live contact that takes email invoices
                // and has a non-empty address. Count runs the query here, and the foreach runs it
                // again.
                if (invoicesForEmail.Count() > 0)
                {
                    if (runTrackerId == null)
                    {
                        runTrackerId = MailRunTrackerHelper.CreateRunTracker(invoiceRunTrackerId, null, templateId, username, MailTrackerRunType.Purchasing, dc);
                    }
                    foreach (InvoiceEmailDataItem inv in invoicesForEmail)
                    {
                        // An invoice already queued for this account in this mail run is not
                        // queued a second time.
                        int emailCount = dc.MailQues.Where(a => a.InvoiceId == inv.InvoiceId && a.MailRunTrackerId == runTrackerId && a.Deleted == false && a.AccountId == inv.AccountId).Count();
                        if (emailCount == 0)
                        {
                            // The mail item links to the purchase invoice viewer page for this
                            // invoice Id.
                            MailRunTrackerHelper.AddMailItem(runTrackerId.Value, inv.InvoiceId, inv.AccountId, null, null, null, null, inv.Email, inv.EmailCc, "", "/Finance/Purchasing/ViewInvoice.ashx?id=" + inv.InvoiceId, dc);
                        }
                    }
                }
                // The count covers every live entry in the mail run, not only the entries added by
                // this call.
                int count = dc.MailQues.Where(a => a.MailRunTrackerId == runTrackerId && a.Deleted == false).Count();
                messageResult = count + " emails scheduled, ";
            }
            else
                messageResult = "";
            return messageResult;
        }

        /// <summary>
        /// Deletes a whole run unless any invoice in it has been emailed or posted, in which case
        /// it returns a message naming the tracker. It returns "" otherwise, including when no
        /// tracker has that Id.
        /// </summary>
        public static string DeletePurchasingRun(int trackerId, string user, bool enableEmailInvoices, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore)
        {
            PurchaseRunTracker tracker = dc.PurchaseRunTrackers.SingleOrDefault(a => a.Id == trackerId);
            if (tracker != null)
            {
                tracker.Deleted = true;                                

                bool hasMailedInvoices = false;
                if (enableEmailInvoices)
                {
                    // An invoice counts as mailed when there is a live queue entry with a non-zero
                    // status under a live purchasing mail run of this tracker. This check runs
                    // only when email invoicing is on.
                    hasMailedInvoices = dc.MailQues.Any(a => a.MailRunTracker.InvoiceRunTrackerId == trackerId && a.MailRunTracker.Deleted == false && a.Deleted == false
                    && a.Status != 0
                    && a.MailRunTracker.RunType == (int)MailTrackerRunType.Purchasing);
                }

                // Only invoices not marked deleted count as posted.
                bool hasPostedInvoices = tracker.Invoices.Any(a => a.Deleted == false && a.IsPosted == true);

                // The emailed check comes first, so its message is returned when both checks
                // apply.
                if (hasMailedInvoices)
                {
                    return "Delete run stopped as there are emailed invoices in the Batch: " + trackerId;
                }
                if (hasPostedInvoices)
                {
                    return "Delete run stopped as there are posted invoices in the Batch: " + trackerId;
                }

                // The run's mail entries are removed before the invoices are marked deleted.
                if (enableEmailInvoices)
                {
                    MailRunTrackerHelper.DeleteRun(trackerId, user, MailTrackerRunType.Purchasing, dc);
                }

                // Invoices are processed from the highest purchase document number down. For each
                // one, lines are marked deleted and their transaction items released by clearing
                // PurchaseDocId, so the next selection picks them up again. The invoice then loses
                // its number and is saved before the portal is told.
                foreach (Zalronia.DataBase.Invoice p in tracker.Invoices.OrderByDescending(a => a.PurchaseDocId))
                {
                    p.Deleted = true;
                    
                    foreach (var item in p.InvoiceItems)
                    {
                        item.Deleted = true;
                        item.TransactionItem.PurchaseDocId = null;                        
                    }
                    p.PurchaseDocId = null; 
                    dc.SubmitChanges();

                    if (p.Account != null && p.Account.WebEnabled && AppConfig.Value.WebPortalEnabled)
                    {
                        WebPortalHelper.SendInvoice(p.Id, user, dc, dcStore);
                    }   
                }
                // Stores the tracker's Deleted flag, which no earlier save covers when the run has
                // no invoices.
                dc.SubmitChanges();
            }
            return "";
        }

        /// <summary>
        /// Deletes one purchase invoice unless it has been emailed or posted, returning a message
        /// with its document number when it stops. It returns "" when it proceeds or when no
        /// invoice has that Id.
        /// </summary>
        public static string DeletePurchaseInvoice(long invoiceId, string user, bool enableEmailInvoices, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore)
        {
            Zalronia.DataBase.Invoice invoice = dc.Invoices.FirstOrDefault(a => a.Id == invoiceId);
            if (invoice != null)
            {
                bool hasMailedInvoices = dc.MailQues.Any(a => a.InvoiceId == invoiceId && a.Deleted == false && a.Status != 0
                && a.MailRunTracker.RunType == (int)MailTrackerRunType.Purchasing);

                bool hasPostedInvoices = invoice.IsPosted == true;

                if (hasMailedInvoices)
                {
                    return "Delete stopped as the invoice has been emailed: " + invoice.PurchaseDocId;
                }
                if (hasPostedInvoices)
                {
                    return "Delete stopped as the invoice is posted: " + invoice.PurchaseDocId;
                }

                //Delete any email entries that were attached to the purchase run                       
                if (enableEmailInvoices)
                    MailRunTrackerHelper.DeleteInvoice(invoiceId, user, MailTrackerRunType.Purchasing, dc);

                // Invoices of type "PC" have transaction items linked through InvoiceId. Those
                // items and their transactions are deleted and unlinked as well.
                if (invoice.RunType == "PC")
                {
                    //Delete the created transaction
                    foreach (TransactionItem transItem in dc.TransactionItems.Where(transItem => transItem.InvoiceId == invoiceId && transItem.Deleted == false).ToList())
                    {
                        transItem.Deleted = true;
                        transItem.Transaction.Deleted = true;
                        transItem.InvoiceId = null;
                    }
                }

                // Each line is marked deleted and its transaction item released, so the item is
                // open for purchase invoicing again.
                invoice.Deleted = true;
                foreach (var item in invoice.InvoiceItems)
                {
                    item.Deleted = true;
                    item.TransactionItem.PurchaseDocId = null;
                }

                invoice.PurchaseDocId = null; 

                /* Clean up the run */
                if (invoice.PurchaseRunTracker.Invoices.Count(a => !a.Deleted) == 0)
                {
                    // Invoices is an in-memory set here, and this invoice's Deleted flag is
                    // already true, so the count finds only other live invoices. When none remain,
                    // the run is marked deleted too.
                    invoice.PurchaseRunTracker.Deleted = true;
                }
                dc.SubmitChanges();

                // The portal is notified after the save, so it sees the deleted state.
                if (invoice.Account != null && invoice.Account.WebEnabled && AppConfig.Value.WebPortalEnabled)
                {
                    WebPortalHelper.SendInvoice(invoice.Id, user, dc, dcStore);
                }
            }

            return "";

        }

        /// <summary>
        /// Pre-invoicing report entry for one group: supplier details plus that group's
        /// transactions. Total, TotalDecimal and Count are worked out from Transactions on every
        /// read.
        /// </summary>
        public class AccountOut
        {
            public List<TransactionOut> Transactions;

            public string SupplierCode { get; set; }
            public string SupplierName { get; set; }
            public string Total
            {
                get
                {
                    // The C format uses the current culture's currency symbol and decimal places.
                    return string.Format("{0:C}", TotalDecimal);
                }
            }

            public decimal? TotalDecimal
            {
                get
                {
                    // A missing Net counts as 0; for example, nets of 10, null and 2.5 give 12.5.
                    return Transactions.Sum(t => t.Net ?? 0);
                }
            }
            public long Count
            {
                get
                {
                    return Transactions.Count();
                }
            }
        }

        /// <summary>
        /// Display row for one transaction item in the pre-invoicing report.
        /// </summary>
        public class TransactionOut
        {
            public long Id { get; set; }
            public string Ticket { get; set; }
            public DateTime? DateIn { get; set; }
            public string Date
            {
                get
                {
                    // Short date in the current culture, or "" when there is no date.
                    return DateIn?.ToShortDateString() ?? "";
                }
            }

            public string Account { get; set; }
            public string AccountNo { get; set; }
            public string AddressNo { get; set; }
            public string Address { get; set; }
            public int? AccountId { get; set; }
            public int? AddressId { get; set; }

            public string Outlet { get; set; }
            public string Product { get; set; }
            public string WasteType { get; set; }
            public string UnitofSale { get; set; }
            public decimal? Quantity { get; set; }
            public decimal? PPU { get; set; }
            public decimal? Net { get; set; }
            public string Total { get; set; }

            public string Type { get; set; }
            public int? TypeQuery { get; set; }

            public string Zone { get; set; }

            public bool OnHoldPurchase{ get; set; }

            public string OnHoldPurchaseStatus { get; set; }
        }       

        /// <summary>
        /// Shows what a purchase run would invoice, using the same selection and grouping as the
        /// run but with an explicit on-hold state: true lists only held items and false only
        /// released ones. Each non-empty group becomes one entry, so a supplier with several
        /// accounts or companies appears more than once. Entries are sorted by supplier code, then
        /// by name.
        /// </summary>
        public static List<AccountOut> GetPreInvoicingReport(DateTime upToDate, bool onHold, string companyCode, int? supplierId, string zeroValueProdPrice, ZalroniaDataContext dc)
        {                        
            int? companyId = CompanyHelper.GetCompanyIdFromCode(companyCode, dc);

            List<PurchaseRunData> purchaseRunData = Get_DataForInvoiceRun(upToDate, companyId, onHold, supplierId, zeroValueProdPrice, dc);

            List<AccountOut> retVal = new List<AccountOut>();

            foreach (PurchaseRunData rData in purchaseRunData.Where(p=>p.TransactionItems.Any()))
            {                
                // Supplier code and name are fetched for each group by its SupplierId.
                SupplierHelper.BasicDetails sup = SupplierHelper.Get_BasicDetails_FromId(rData.SupplierId, dc);
                // Type is "TransType" followed by the event type Id, for example "TransType3", or
                // just "TransType" when there is none. Net is the item's stored TotalProductPrice,
                // not a recomputed price times quantity.
                retVal.Add(new AccountOut
                {      
                    SupplierCode = sup.Code,
                    SupplierName = sup.Name,
                    Transactions = rData.TransactionItems.Select(ti => new TransactionOut
                    {
                        Account = ti.Transaction.AccountName,
                        AccountNo = ti.Transaction.AccountCode,
                        AddressNo = ti.Transaction.CollectionAddressNo,
                        Address = ti.Transaction.CollectionAddressName,
                        DateIn = ti.Transaction.EventTimestamp,
                        Outlet = ti.Outlet,
                        Product = ti.ProductCode,
                        UnitofSale = ti.UnitOfSaleCode,
                        Quantity = ti.Quantity,
                        PPU = ti.ProductPrice,
                        Net = ti.TotalProductPrice,
                        Id = ti.Id,
                        Ticket = ti.Transaction.TicketNo,
                        Type = "TransType" + (ti.Transaction.EventTypeId.HasValue ? ti.Transaction.EventTypeId.Value.ToString() : ""),                       
                        Zone = ti.ZoneCode,                        
                        OnHoldPurchase = ti.OnHoldPurchase,
                        OnHoldPurchaseStatus = (ti.OnHoldPurchase == true ? "true" : "false")
                    }).ToList()
                });                
            }

            List<AccountOut> aggregatedOutputs = retVal
                .OrderBy(a => a.SupplierCode)
                .ThenBy(a => a.SupplierName)
                .ToList();

            return aggregatedOutputs;
        }

        /// <summary>
        /// Editable price fields of one transaction item; PPU is carried as text.
        /// </summary>
        public class PurchaseDetails
        {
            public string PPU { get; set; }
            public decimal? Net { get; set; }
            public decimal Qty { get; set; }
        }
   
        /// <summary>
        /// Returns null when no item has that Id. A null quantity is returned as 0, and the price
        /// is converted to text by the query.
        /// </summary>
        public static PurchaseDetails GetPurchaseDetails(long id, ZalroniaDataContext dc)
        {
            return dc.TransactionItems
                .Where(ti => ti.Id == id)
                .Select(ti => new PurchaseDetails
                {
                    PPU = Convert.ToString(ti.ProductPrice),
                    Net = ti.TotalProductPrice,
                    Qty = (ti.Quantity ?? 0)
                }).FirstOrDefault();           
        }

        /// <summary>
        /// Writes the edited price and net back to the item and records who changed it; an unknown
        /// Id does nothing. Net is stored as given and is not recomputed from PPU and quantity.
        /// </summary>
        public static void UpdatePurchaseDetails(long id, PurchaseDetails details, string username, ZalroniaDataContext dc)
        {
            TransactionItem item = dc.TransactionItems.SingleOrDefault(ti => ti.Id == id);
            if (item != null)
            {
                item.ProductPrice = details.PPU.ToNullDecimal();                 
                item.TotalProductPrice = details.Net;	
                item.LastModified = DateTime.Now;
                item.LastModifiedBy = username;
                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// Returns the invoice's purchase document number, or null when the invoice does not exist
        /// or has none, for example after a delete cleared it.
        /// </summary>
        public static long? GetDocumentId(long invoiceId, ZalroniaDataContext dc)
        {
            return dc.Invoices.Where(a => a.Id == invoiceId).Select(a => a.PurchaseDocId).FirstOrDefault();

        }        
    }
}
