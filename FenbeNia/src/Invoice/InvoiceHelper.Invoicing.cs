/*
 * Turns transaction items that have not been invoiced into invoice and credit-note documents, and
 * builds the query that picks the items an invoice run should take. CreateInvoiceWithTracker and
 * CreateCreditNoteWithTracker both pass their items to CreateDocument. CreateDocument saves a
 * header, writes one line per item, stamps each item with the new invoice id and totals the
 * header; the public methods then add the ledger, web portal and tracker steps.
 * FilterPreInvoiceData relies on that stamp, so an item that carries an InvoiceId never shows up
 * again. GenerateInvoiceEntriesForMail queues a finished run's invoices for email, and
 * GetBELREVIOCreditNoteArrearsBasedOnTransactions reads back the items stamped with one invoice,
 * all through the data context passed in.
 */
namespace FenbeNia.Invoice
{
    #region Using directives
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Zalronia.Core;
    using Zalronia.Core.Invoice;
    using Zalronia.DataBase;
    using ZalroniaStoreDatabase;
    #endregion

    /// <summary>
    /// Invoicing: invoices and credit notes raised from transaction items on a run tracker, the
    /// selection of the items a run invoices, and the mail entries of a finished run.
    /// </summary>
    public partial class InvoiceHelper
    {
        /// <summary>
        /// One invoice of the BELREVIO export with the transaction lines it was raised from.
        /// </summary>
        public class InvoiceItemsReturn
        {
            public long InvoiceId { get; set; }
            public int? AccountId { get; set; }
            /// <summary>
            /// Filled from transaction items whose InvoiceId is this invoice, ordered by event
            /// time.
            /// </summary>
            public List<InvoiceTransactionReturn> Transactions { get; set; }
        }

        /// <summary>
        /// A transaction line of an invoice: Net is the price per unit, TotalPriceRaw the line
        /// total as stored.
        /// </summary>
        public class InvoiceTransactionReturn
        {
            /// <summary>
            /// The transaction item id, not a transaction id.
            /// </summary>
            public long Id { get; set; }
            public int? AccountId { get; set; }
            public int? ProductId { get; set; }
            public int? OutletId { get; set; }
            public string ProductDescription { get; set; }
            public string UnitOfSaleCode { get; set; }
            public string UnitOfSaleDesc { get; set; }
            public string Address { get; set; }
            /// <summary>
            /// Read from the address's ExternalReference1; empty text when the transaction has no
            /// address.
            /// </summary>
            public string AddressExtRef { get; set; }
            public string ExternalReference4 { get; set; }
            public DateTime? EventTimestamp { get; set; }
            public decimal? Quantity { get; set; }
            public decimal? Net { get; set; }
            public decimal? TotalPriceRaw { get; set; }
            public string Vat { get; set; }
            public decimal? NetWeight { get; set; }
            public decimal? GrossWeight { get; set; }
            public decimal? TareWeight { get; set; }
            public string Vehicle { get; set; }
        }

        /// <summary>
        /// An invoice to be queued for email, with the contacts that receive email invoices.
        /// </summary>
        public class InvoiceEmailDataItem
        {
            /// <summary>
            /// Built in GenerateInvoiceEntriesForMail from contacts already filtered to live ones
            /// that receive email invoices and have a non-empty email.
            /// </summary>
            public long InvoiceId { get; set; }
            public int? AccountId { get; set; }
            public int? AddressId { get; set; }
            public List<Contact> Contacts { get; set; }

            public string Email
            {
                get
                {
                    // Joins the distinct non-empty addresses with ";", so two contacts with the
                    // same email plus one other give two entries; a null list gives empty text
                    // rather than null.
                    return Contacts == null ? "" : string.Join(";", Contacts.Where(c => !string.IsNullOrEmpty(c.Email)).Select(c => c.Email).Distinct());
                }
            }

            public string EmailCc
            {
                get
                {
                    // Built the same way as Email but from EmailCC, so CC addresses are
                    // de-duplicated on their own and may repeat addresses in Email.
                    return Contacts == null ? "" : string.Join(";", Contacts.Where(c => !string.IsNullOrEmpty(c.EmailCC)).Select(c => c.EmailCC).Distinct());
                }
            }
        }

        /// <summary>
        /// Raises one invoice (run type "D") for the account from the transaction items given, on
        /// the tracker given or, without one, on a new tracker of an individual run. Items that are
        /// deleted or already invoiced are left out. Returns the new invoice id, or null when no
        /// item was left to invoice.
        /// </summary>
        public static long? CreateInvoiceWithTracker(long[] transactionItemIds, int? trackerId, int? accountId, DateTime fromDate, DateTime toDate, DateTime invoiceDate,
            PaymentEventType paymentEventType, int? invoiceCategoryId, GroupingLevel1 groupingLevel1, FenbeNia.AddressHelper.GroupingLevel1SubStrings groupingLevel1Sub,
            bool groupingLevel2, bool groupingLevel3, OutputGrouping outputGrouping, string companyCode, string thirdPartyContractNo, string user,
            InvoiceRunSettings invoiceRunSettings, ZalroniaDataContext dc, ZalroniaDataContext dcError, ZalroniaStoreDataContext dcImage)
        {
            // CreateDocument has already saved the header, the lines and the stamped items by the
            // time it returns, so each later step works on a saved invoice.
            var invoice = CreateDocument("D", transactionItemIds, trackerId, accountId, fromDate, toDate, invoiceDate, invoiceCategoryId, groupingLevel1, groupingLevel1Sub,
                groupingLevel2, groupingLevel3, outputGrouping, companyCode, thirdPartyContractNo, user, dc);
            // Null covers an empty id array, and also ids that all point at deleted or
            // already-invoiced items; in that case no tracker, ledger entry or portal call is
            // made.
            if (invoice == null)
            {
                return null;
            }

            // The debit is for the gross total, nett plus VAT, as summed by CreateDocument.
            LedgerHelper.InsertActivity(LedgerActType.Debit, invoice.InvoiceDate, invoice.Id, null, invoice.AccountId, invoice.TotalGross, "", "", null, user, dc);

            // The portal send needs both the account flag and the application setting; an invoice
            // with no account is never sent.
            if (invoice.Account != null && invoice.Account.WebEnabled && AppConfig.Value.WebPortalEnabled)
            {
                FenbeNia.External.WebPortal.WebPortalHelper.SendInvoice(invoice.Id, user, dc, dcImage, null, false);
            }

            // Runs last so the tracker is updated with the document id of an invoice that is
            // already complete.
            UpdateInvoiceTracker(invoice.TrackerId, invoice.DocumentId, dc);
            return invoice.Id;
        }

        /// <summary>
        /// Raises a credit note (run type "C") crediting the invoice given, from credit transaction
        /// items already made, on the tracker given or a new one. The note is left for
        /// authorisation, so nothing reaches the ledger here. Returns the note id, or null when no
        /// item was left.
        /// </summary>
        public static long? CreateCreditNoteWithTracker(long[] transactionItemIds, int? trackerId, int? accountId, DateTime fromDate, DateTime toDate, DateTime invoiceDate,
            PaymentEventType paymentEventType, int? invoiceCategoryId, GroupingLevel1 groupingLevel1, FenbeNia.AddressHelper.GroupingLevel1SubStrings groupingLevel1Sub,
            bool groupingLevel2, bool groupingLevel3, OutputGrouping outputGrouping, string companyCode, long creditingInvoiceId, string creditReasonId, string creditReason,
            string user, InvoiceRunSettings invoiceRunSettings, ZalroniaDataContext dc, ZalroniaDataContext dcError, ZalroniaStoreDataContext dcImage)
        {
            // Read before the note is built so its third-party contract number can be copied; if
            // no invoice has this id, null is passed on and the note keeps the individual
            // frequency.
            var original = dc.Invoices.FirstOrDefault(a => a.Id == creditingInvoiceId);
            // Run type "C" makes CreateDocument save the note with IsAuthorized false.
            var note = CreateDocument("C", transactionItemIds, trackerId, accountId, fromDate, toDate, invoiceDate, invoiceCategoryId, groupingLevel1, groupingLevel1Sub,
                groupingLevel2, groupingLevel3, outputGrouping, companyCode, original?.ThirdPartyContractNo, user, dc);
            if (note == null)
            {
                return null;
            }

            // These credit fields are set after CreateDocument has saved the note, so they need
            // the SubmitChanges below.
            note.CreditingInvoiceId = creditingInvoiceId;
            if (!string.IsNullOrEmpty(creditReasonId))
            {
                // The reason id must be numeric text, because Convert.ToInt32 throws on anything
                // else; empty or null leaves CreditReasonId unset.
                note.CreditReasonId = Convert.ToInt32(creditReasonId);
            }
            note.CreditReason = creditReason;
            // Copying the frequency replaces the individual frequency that CreateDocument gave the
            // note.
            if (original != null)
            {
                note.InvoiceFrequencyId = original.InvoiceFrequencyId;
            }
            // Saves the crediting link, the reason and the frequency in one submit.
            dc.SubmitChanges();

            // Same portal rule as for invoices: the account must be web enabled and the portal
            // switched on in the app settings.
            if (note.Account != null && note.Account.WebEnabled && AppConfig.Value.WebPortalEnabled)
            {
                FenbeNia.External.WebPortal.WebPortalHelper.SendInvoice(note.Id, user, dc, dcImage, null, false);
            }

            // Updated only after the note's own fields are saved.
            UpdateInvoiceTracker(note.TrackerId, note.DocumentId, dc);
            return note.Id;
        }

        /// <summary>
        /// Writes the header and one line per transaction item, stamps each item with the new
        /// document and totals the header. Lines take the VAT of their item (or the rate of its
        /// code on the event date), rounded to the invoice VAT decimal places.
        /// </summary>
        private static Zalronia.DataBase.Invoice CreateDocument(string runType, long[] transactionItemIds, int? trackerId, int? accountId, DateTime fromDate, DateTime toDate,
            DateTime invoiceDate, int? invoiceCategoryId, GroupingLevel1 groupingLevel1, FenbeNia.AddressHelper.GroupingLevel1SubStrings groupingLevel1Sub,
            bool groupingLevel2, bool groupingLevel3, OutputGrouping outputGrouping, string companyCode, string thirdPartyContractNo, string user, ZalroniaDataContext dc)
        {
            // The divisor that turns a VAT rate held as a percentage into a fraction; see the VAT
            // step below.
            var vatPercVal = 100;
            // Checked before any query or tracker work, so an empty request writes nothing at all.
            if (transactionItemIds == null || transactionItemIds.Length == 0)
            {
                return null;
            }

            // Ids that match no item, deleted items and items already stamped with an invoice are
            // dropped without notice, and a repeated id still gives one line. Ordering by event
            // time sets the line order and decides which item supplies the prefix.
            var transItems = dc.TransactionItems
                .Where(a => transactionItemIds.Contains(a.Id) && a.Deleted == false && a.InvoiceId == null)
                .OrderBy(a => a.Transaction.EventTimestamp)
                .ToList();
            // Returning here, before the tracker step, means no tracker is created for a request
            // with nothing left to invoice.
            if (transItems.Count == 0)
            {
                return null;
            }

            // Falls back to 3 decimal places when the setting is missing or cannot be read as a
            // number.
            int vatDecimalPlaces = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("invoicevatdecimalplaces", dc), 3);

            // A tracker id that is given but matches no tracker is treated the same as no id, and
            // a new tracker is made.
            var tracker = trackerId.HasValue ? dc.InvoiceRunTrackers.FirstOrDefault(a => a.Id == trackerId.Value) : null;
            if (tracker == null)
            {
                // The new tracker records the dates as text in the current culture's default
                // format and is marked as an individual run.
                tracker = CreateInoviceTracker((int)FrequencyType.Individual, user, fromDate.ToString(), toDate.ToString(), "", false, "",
                    invoiceDate.ToString(), companyCode, dc);
            }

            // When no live company has this code, CompanyId stays null but the code given is still
            // stored on the header.
            var company = string.IsNullOrEmpty(companyCode) ? null : dc.Companies.FirstOrDefault(a => a.CompanyCode == companyCode && !a.Deleted);
            var category = invoiceCategoryId.HasValue ? dc.InvoiceCategories.FirstOrDefault(a => a.Id == invoiceCategoryId.Value) : null;

            // IsAuthorized is true for every run type except "C", so invoices are final here and
            // credit notes wait for authorisation. DocumentId is drawn once per document, and
            // Prefix comes from the outlet of the earliest item.
            var invoice = new Zalronia.DataBase.Invoice()
            {
                CreatedDate = DateTime.Now,
                CreatedBy = user,
                LastModified = DateTime.Now,
                LastModifiedBy = user,
                IsAuthorized = runType != "C",
                RunType = runType,
                TrackerId = tracker.Id,
                DocumentId = SettingsHelper.GetNewInvoiceDocId(companyCode, dc),
                AccountId = accountId,
                InvoiceDate = invoiceDate,
                FromDate = fromDate,
                ToDate = toDate,
                InvoiceFrequencyId = (int)FrequencyType.Individual,
                GroupingCategory = category != null ? category.Name : null,
                GroupingLevel1 = (int)groupingLevel1,
                GroupingLevel2 = groupingLevel2,
                GroupingLevel3 = groupingLevel3,
                OutputGrouping = (int)outputGrouping,
                ThirdPartyContractNo = thirdPartyContractNo,
                CompanyId = company != null ? company.Id : (int?)null,
                CompanyCode = company != null ? company.CompanyCode : companyCode,
                Prefix = OutletHelper.GetOutletPrefix(transItems.First().OutletId, dc),
            };
            // Without a sub-grouping the five sub-grouping fields stay unset.
            if (groupingLevel1Sub != null)
            {
                invoice.GroupingLevel1SubCode = groupingLevel1Sub.Code;
                invoice.GroupingLevel1SubDesc = groupingLevel1Sub.Description;
                invoice.GroupingLevel1SubExtraDesc1 = groupingLevel1Sub.ExtraDescription1;
                invoice.GroupingLevel1SubExtraDesc2 = groupingLevel1Sub.ExtraDescription2;
                invoice.GroupingLevel1SubExtraDesc3 = groupingLevel1Sub.ExtraDescription3;
            }
            dc.Invoices.InsertOnSubmit(invoice);
            // Saved now so that the lines and the stamped items can take the new id.
            dc.SubmitChanges();

            // Both totals are summed from the rounded line values, so the header always matches
            // the sum of its lines.
            decimal totalNett = 0;
            decimal totalVat = 0;
            // Each line takes a copy of the account, collection address, vehicle and contract
            // details from its transaction at the moment of invoicing.
            foreach (var ti in transItems)
            {
                var t = ti.Transaction;
                var item = new InvoiceItem()
                {
                    Created = DateTime.Now,
                    CreatedBy = user,
                    LastModified = DateTime.Now,
                    LastModifiedBy = user,
                    InvoiceId = invoice.Id,
                    TransactionItemId = ti.Id,
                    EventTimestamp = t.EventTimestamp,
                    CompanyId = ti.CompanyId,
                    CompanyCode = ti.CompanyCode,
                    AccountName = t.AccountName,
                    AccountRef = t.AccountRef,
                    AccountAddressName = t.AccountAddressName,
                    AccountAddress1 = t.AccountAddress1,
                    AccountAddress2 = t.AccountAddress2,
                    AccountAddress3 = t.AccountAddress3,
                    AccountAddress4 = t.AccountAddress4,
                    AccountTown = t.AccountTown,
                    AccountCounty = t.AccountCounty,
                    AccountPostcode = t.AccountPostcode,
                    AddressId = t.AddressId,
                    CollectionAddressName = t.CollectionAddressName,
                    CollectionAddress1 = t.CollectionAddress1,
                    CollectionAddress2 = t.CollectionAddress2,
                    CollectionAddress3 = t.CollectionAddress3,
                    CollectionAddress4 = t.CollectionAddress4,
                    CollectionTown = t.CollectionTown,
                    CollectionCounty = t.CollectionCounty,
                    CollectionPostcode = t.CollectionPostcode,
                    ProductId = ti.ProductId,
                    ProductCode = ti.ProductCode,
                    ProductDescription = ti.ProductDescription,
                    ProductCapacity = ti.ProductCapacity,
                    ProductFrequency = 1,
                    WasteType = ti.WasteType,
                    WasteTypeDescription = ti.WasteTypeDescription,
                    UnitOfSaleCode = ti.UnitOfSaleCode,
                    UnitOfSaleDescription = ti.UnitOfSaleDescription,
                    Outlet = ti.Outlet,
                    OutletId = ti.OutletId,
                    Quantity = ti.Quantity,
                    CHQuantity = ti.CHQuantity,
                    UnitPrice = ti.UnitPrice,
                    UnitPriceOverride = ti.UnitPriceOverride,
                    CHUnitPrice = ti.CHUnitPrice,
                    ProductPrice = ti.ProductPrice,
                    HaulPrice = ti.HaulSellUnitPrice,
                    Grossweight = ti.Grossweight,
                    Tareweight = ti.Tareweight,
                    Netweight = ti.Netweight,
                    VehicleReg = t.VehicleReg,
                    VehicleDriver = t.VehicleDriver,
                    TradeContractId = t.TradeContractId,
                    TradeContractRef = t.TradeContractRef,
                    CollectionId = t.CollectionId,
                    ContractOrderNo = string.IsNullOrEmpty(ti.CustomerOrderNo) ? t.CustomerOrderNo : ti.CustomerOrderNo,
                    ContractItemOrderNo = t.ContractItemOrderNo,
                    ThirdPartyContractNo = t.ThirdPartyContractNo,
                    InvoiceNotes = ti.InvoiceNotes,
                    Notes = ti.Notes,
                    VatCode = ti.VatCode,
                    CreditingType = ti.CreditingType,
                };
                // Rounds to pennies with midpoints away from zero, so a stored 2.345 becomes 2.35
                // and -2.345 becomes -2.35; a null price stays null.
                item.TotalPrice = ti.TotalPrice.HasValue ? Math.Round(ti.TotalPrice.Value, 2, MidpointRounding.AwayFromZero) : (decimal?)null;
                // Uses the item's own rate first, then the rate for its VAT code on the event
                // date; with neither a rate nor a timestamp the rate stays null.
                item.VatRate = ti.VatRate ?? (t.EventTimestamp.HasValue ? FinanceHelper.GetVatRate(null, ti.VatCode, t.EventTimestamp.Value, dc) : (decimal?)null);
                // A null or zero rate fails this test, as does a missing price, and the line gets
                // zero VAT.
                if (item.VatRate > 0 && item.TotalPrice.HasValue)
                {
                    // For example, a 123.46 line at rate 20 gives 123.46 / 100 * 20 = 24.692, kept
                    // at the default 3 places. Math.Round with only a digit count rounds midpoints
                    // to even, unlike the price above.
                    item.Vat = Math.Round(Convert.ToDecimal((item.TotalPrice / vatPercVal) * item.VatRate), vatDecimalPlaces);
                    // Overwritten by each taxed line, so the header ends up with the code and rate
                    // of the latest taxed item in event order.
                    invoice.VatCode = item.VatCode;
                    invoice.VatRate = item.VatRate;
                }
                else
                {
                    // Zero rather than null, so untaxed lines still add a defined value to the VAT
                    // total.
                    item.Vat = 0;
                }

                // A line without a price counts as zero in the nett total.
                totalNett += item.TotalPrice ?? 0;
                totalVat += item.Vat ?? 0;
                dc.InvoiceItems.InsertOnSubmit(item);

                // Stamping the item takes it out of every later invoice.
                ti.InvoiceId = invoice.Id;
                ti.CreateInvoice = true;
            }

            // Example: lines of 10.00 and 5.00 at rate 20 give nett 15.00, VAT 3.000 and gross
            // 18.000.
            invoice.TotalNett = totalNett;
            invoice.TotalVat = totalVat;
            invoice.TotalGross = totalNett + totalVat;
            // One submit saves the lines, the stamped items and the header totals together.
            dc.SubmitChanges();

            // Returned as saved, with its Id, TrackerId and DocumentId, which the callers use
            // next.
            return invoice;
        }

        /// <summary>
        /// The transaction items waiting to be invoiced (live, not invoiced, flagged to invoice, not
        /// in query, of an account that takes invoices or of none) whose event falls between the dates given as text, narrowed by every filter
        /// given. Address types listed are left out; letter ranges ("A-F,T") select accounts by
        /// the first letter of their name; credit controllers are a comma list of ids.
        /// </summary>
        public static IQueryable<TransactionItem> FilterPreInvoiceData(string startDate, string endDate, List<int> eventTypeIds, int? accountId, int? addressId,
            int? productId, string invoiceFrequency, string accountType, int? activityId, int? locationId, List<int> outletIds, List<int> excludedAddressTypeIds,
            int? categoryId, bool onHold, string ticketNo, string customerOrderNo, string contractOrderNo, int? zoneId, int? companyId, int? salesRepId,
            string letterRanges, int? tradeContractId, int? accountManagerId, string creditControllerIds, ZalroniaDataContext dc)
        {
            // The base filter always applies. Items whose event type id is 2 never appear, and
            // items without an event time never appear. onHold selects one side of TBC: false
            // returns only items not flagged TBC, and true returns only flagged ones.
            IQueryable<TransactionItem> transItems = dc.TransactionItems.Where(ti => ti.Deleted == false &&
                                                                  ti.Transaction.Deleted == false &&
                                                                  ti.Transaction.EventTypeId != 2 &&
                                                                  ti.InvoiceId == null &&
                                                                  ti.CreateInvoice &&
                                                                  (ti.Transaction.Account == null || ti.Transaction.Account.CreateInvoices) &&
                                                                  ti.InQueryTypeId == null &&
                                                                  ti.TBC == onHold &&
                                                                  ti.Transaction.EventTimestamp != null);

            // Text that cannot be parsed in the current culture simply drops the start bound, and
            // the same holds for the end bound below.
            DateTime from;
            if (DateTime.TryParse(startDate, out from))
            {
                transItems = transItems.Where(ti => ti.Transaction.EventTimestamp >= from.Date);
            }
            DateTime to;
            if (DateTime.TryParse(endDate, out to))
            {
                // The end bound is exclusive and moved to the next midnight, so every event on the
                // end day counts, including one late in the evening.
                var toNext = to.Date.AddDays(1);
                transItems = transItems.Where(ti => ti.Transaction.EventTimestamp < toNext);
            }
            // A null or empty list means every event type, apart from id 2, which is already
            // excluded.
            if (eventTypeIds != null && eventTypeIds.Count > 0)
            {
                transItems = transItems.Where(ti => eventTypeIds.Contains(ti.Transaction.EventTypeId.Value));
            }
            if (accountId != null)
            {
                transItems = transItems.Where(ti => ti.Transaction.AccountId == accountId);
            }
            if (addressId != null)
            {
                transItems = transItems.Where(ti => ti.Transaction.AddressId == addressId);
            }
            if (productId != null)
            {
                transItems = transItems.Where(ti => ti.ProductId == productId);
            }
            // The frequency narrows the query only when it maps to a contract invoice type; any
            // other frequency text adds no filter.
            if (!string.IsNullOrEmpty(invoiceFrequency))
            {
                var frequencyId = InvoiceBase.GetInvoiceFrequencyType(invoiceFrequency);
                if (InvoiceBase.IsContractInvoice(frequencyId))
                {
                    transItems = transItems.Where(ti => ti.Transaction.ContractInvoiceTypeId == frequencyId);
                }
            }
            // Only the exact strings "Cash" and "Credit" filter; any other value, including null,
            // keeps both kinds of account.
            if (accountType == "Cash")
            {
                transItems = transItems.Where(ti => ti.Transaction.Account.CashSalesAc);
            }
            else if (accountType == "Credit")
            {
                transItems = transItems.Where(ti => !ti.Transaction.Account.CashSalesAc);
            }
            if (activityId != null)
            {
                transItems = transItems.Where(ti => ti.ActivityId == activityId);
            }
            if (locationId != null)
            {
                transItems = transItems.Where(ti => ti.LocationId == locationId);
            }
            // Items with no outlet are left out whenever an outlet list is given.
            if (outletIds != null && outletIds.Count > 0)
            {
                transItems = transItems.Where(ti => ti.OutletId != null && outletIds.Contains(ti.OutletId.Value));
            }
            // The list excludes rather than selects: items whose collection address has no type
            // are always kept.
            if (excludedAddressTypeIds != null && excludedAddressTypeIds.Count > 0)
            {
                transItems = transItems.Where(ti => ti.Transaction.CollectionAddressTypeId == null || !excludedAddressTypeIds.Contains(ti.Transaction.CollectionAddressTypeId.Value));
            }
            if (categoryId != null)
            {
                transItems = transItems.Where(ti => ti.Transaction.Account.InvoiceCategoryId == categoryId);
            }
            if (!string.IsNullOrEmpty(ticketNo))
            {
                transItems = transItems.Where(ti => ti.Transaction.TicketNo == ticketNo);
            }
            if (!string.IsNullOrEmpty(customerOrderNo))
            {
                transItems = transItems.Where(ti => ti.CustomerOrderNo == customerOrderNo || ti.Transaction.CustomerOrderNo == customerOrderNo);
            }
            if (!string.IsNullOrEmpty(contractOrderNo))
            {
                transItems = transItems.Where(ti => ti.Transaction.ContractOrderNo == contractOrderNo);
            }
            if (zoneId != null)
            {
                transItems = transItems.Where(ti => ti.ZoneId == zoneId);
            }
            if (companyId != null)
            {
                transItems = transItems.Where(ti => ti.CompanyId == companyId);
            }
            if (salesRepId != null)
            {
                transItems = transItems.Where(ti => ti.Transaction.SalesRepId == salesRepId);
            }
            // Builds the set of first letters from the ranges, then keeps accounts whose name
            // starts with one of them after upper-casing.
            if (!string.IsNullOrEmpty(letterRanges))
            {
                var letters = new List<string>();
                foreach (var range in letterRanges.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // A part with no dash has one end, so "T" is both the first and the last
                    // letter; input is upper-cased first, so "a-c" works like "A-C".
                    var ends = range.Trim().ToUpperInvariant().Split('-');
                    // An empty part gives '\0', which stops the loop below at once, so a stray
                    // space adds no letters.
                    char first = ends[0].FirstOrDefault();
                    char last = ends[ends.Length - 1].FirstOrDefault();
                    // "A-F" adds A through F. A reversed range such as "F-A" or an open one such
                    // as "A-" adds nothing, because the loop test fails at its first check.
                    for (char c = first; c != '\0' && c <= last; c++)
                    {
                        letters.Add(c.ToString());
                    }
                }
                // When every part adds nothing, the letter list is empty and no item matches.
                transItems = transItems.Where(ti => letters.Contains(ti.Transaction.AccountName.Substring(0, 1).ToUpper()));
            }
            if (tradeContractId != null)
            {
                transItems = transItems.Where(ti => ti.Transaction.TradeContractId == tradeContractId);
            }
            if (accountManagerId != null)
            {
                transItems = transItems.Where(ti => ti.Transaction.Account.AccountManagerId == accountManagerId);
            }
            // Selects accounts whose credit controller is one of the listed ids; accounts with no
            // credit controller never match.
            if (!string.IsNullOrEmpty(creditControllerIds))
            {
                // "3, x,5" gives ids 3 and 5: entries are trimmed and those CastAsInt gives no
                // value for are dropped. If none is left, the filter matches nothing.
                var ids = creditControllerIds.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(a => a.Trim().CastAsInt(null)).Where(a => a.HasValue).Select(a => a.Value).ToList();
                transItems = transItems.Where(ti => ti.Transaction.Account.CreditControlId != null && ids.Contains(ti.Transaction.Account.CreditControlId.Value));
            }

            // Returned as a query that has not run, so callers can add filters or paging before
            // anything is read.
            return transItems;
        }

        /// <summary>
        /// Queues for email every live invoice of the run whose account takes email invoices and has
        /// a contact receiving them, in one mail run made with the template of the run's frequency and
        /// company. Message tells how many emails are scheduled; without a template nothing is
        /// queued and Message is empty.
        /// </summary>
        public static GenericResponse GenerateInvoiceEntriesForMail(int invoiceRunTrackerId, string trackerRunType, string username, ZalroniaDataContext dc)
        {
            // This response is returned unchanged when there is no template: Success false and an
            // empty Message.
            var response = new GenericResponse() { Success = false, Message = "" };
            // The run-type text picks the template's frequency.
            int? paymentType = InvoiceBase.GetInvoiceFrequencyType(trackerRunType);

            var invoiceRunTracker = dc.InvoiceRunTrackers.FirstOrDefault(a => a.Id == invoiceRunTrackerId);
            // A tracker id that matches nothing gives a null company, and the template is then
            // looked up without one.
            int? companyId = invoiceRunTracker?.CompanyId;
            MailTemplate template = MailRunTrackerHelper.GetMailTemplate(paymentType, MailTrackerRunType.Invoice, companyId, dc);
            if (template == null)
            {
                return response;
            }

            // The contacts are read in the same query, then turned into InvoiceEmailDataItem in
            // memory, where Email and EmailCc are worked out. Accounts that are deleted, that do
            // not take email invoices or that have no qualifying contact are left out here.
            var invoicesForEmail = dc.Invoices
                .Where(i => !i.Deleted && i.TrackerId == invoiceRunTrackerId && i.Account != null && !i.Account.Deleted && i.Account.EmailInvoices &&
                            i.Account.Contacts.Any(e => e.Deleted == false && e.ReceiveEmailInvoices == true && e.Email != ""))
                .Select(i => new
                {
                    i.Id,
                    i.AccountId,
                    Contacts = i.Account.Contacts.Where(e => e.Deleted == false && e.ReceiveEmailInvoices == true && e.Email != "").ToList()
                })
                .ToList()
                .Select(i => new InvoiceEmailDataItem
                {
                    InvoiceId = i.Id,
                    AccountId = i.AccountId,
                    Contacts = i.Contacts
                })
                .ToList();

            // The mail run is created only when the first qualifying invoice is reached, so a run
            // with no emailable invoices leaves no empty mail run behind.
            long? runTrackerId = null;
            foreach (var inv in invoicesForEmail)
            {
                // Every later invoice is added to the same mail run.
                if (runTrackerId == null)
                {
                    runTrackerId = MailRunTrackerHelper.CreateRunTracker(invoiceRunTrackerId, null, template.Id, username, MailTrackerRunType.Invoice, dc);
                }
                // One queue entry per invoice and account in this mail run.
                if (!dc.MailQues.Any(a => a.InvoiceId == inv.InvoiceId && a.MailRunTrackerId == runTrackerId && a.Deleted == false && a.AccountId == inv.AccountId))
                {
                    // The recipients are the joined Email and EmailCc lists, and the link points
                    // to the invoice's view page.
                    MailRunTrackerHelper.AddMailItem(runTrackerId.Value, inv.InvoiceId, inv.AccountId, null, null, null, null, inv.Email, inv.EmailCc, "",
                        "/Finance/Invoicing/ViewInvoice.ashx?id=" + inv.InvoiceId, dc);
                }
            }

            // Counts every live entry in this mail run, and 0 when no mail run was created.
            int count = runTrackerId == null ? 0 : dc.MailQues.Count(a => a.MailRunTrackerId == runTrackerId && a.Deleted == false);
            response.Success = true;
            // The message carries only the count, for example "4 emails scheduled, ".
            response.Message = count + " emails scheduled, ";
            return response;
        }

        /// <summary>
        /// The lines of the credit note given, read from the transaction items it was raised from,
        /// as one entry for the note.
        /// </summary>
        public static List<InvoiceItemsReturn> GetBELREVIOCreditNoteArrearsBasedOnTransactions(long invoiceId, ZalroniaDataContext dc)
        {
            var result = new List<InvoiceItemsReturn>();
            // A missing or deleted invoice gives an empty list. The run type is not checked, so
            // this works for any live invoice id, not only credit notes.
            var invoice = dc.Invoices.FirstOrDefault(a => a.Id == invoiceId && a.Deleted == false);
            if (invoice == null)
            {
                return result;
            }

            // Reads back the items that CreateDocument stamped with this invoice id, leaving out
            // deleted items and items whose transaction is deleted, in event order.
            var transactions = dc.TransactionItems
                .Where(ti => ti.InvoiceId == invoiceId && ti.Deleted == false && ti.Transaction.Deleted == false)
                .OrderBy(ti => ti.Transaction.EventTimestamp)
                .Select(ti => new InvoiceTransactionReturn
                {
                    Id = ti.Id,
                    AccountId = ti.Transaction.AccountId,
                    ProductId = ti.ProductId,
                    OutletId = ti.OutletId,
                    ProductDescription = ti.ProductDescription,
                    UnitOfSaleCode = ti.UnitOfSaleCode,
                    UnitOfSaleDesc = ti.UnitOfSaleDescription,
                    Address = ti.Transaction.CollectionAddressName ?? "",
                    AddressExtRef = ti.Transaction.Address != null ? ti.Transaction.Address.ExternalReference1 : "",
                    ExternalReference4 = ti.Transaction.Address != null ? ti.Transaction.Address.ExternalReference4 : "",
                    EventTimestamp = ti.Transaction.EventTimestamp,
                    Quantity = ti.Quantity,
                    Net = ti.UnitPriceOverride ?? ti.UnitPrice,
                    TotalPriceRaw = ti.TotalPrice,
                    Vat = ti.VatCode,
                    NetWeight = ti.Netweight,
                    GrossWeight = ti.Grossweight,
                    TareWeight = ti.Tareweight,
                    Vehicle = ti.Transaction.VehicleReg
                })
                .ToList();

            // Always exactly one entry once the invoice exists, and its transaction list may be
            // empty.
            result.Add(new InvoiceItemsReturn
            {
                InvoiceId = invoice.Id,
                AccountId = invoice.AccountId,
                Transactions = transactions
            });
            return result;
        }
    }
}
