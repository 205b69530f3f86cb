/*
 * Builds credit notes that reverse invoiced charges in four ways: by copying chosen lines of an
 * existing invoice with negated quantities and totals, by creating credit transaction items and
 * passing them to the invoice run helper, by crediting one address-level amount, or by crediting a
 * rebate percentage of transaction items. Each path inserts and submits the invoice header first
 * so its generated id can be set on child rows. It then queues invoice items and credit
 * transaction items, sums net and VAT, and writes the totals in a later submit. When the credit
 * note is authorized, each path except the transaction-item one posts ledger activity.
 * Invoice-based crediting can cascade once into linked self-billed documents. Credit reason lookup
 * and seeding, and a query of credit notes awaiting authorization, complete the set.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Web;
using FenbeNia.Finance;
using Zalronia.Core;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;
using FenbeNia.Invoice;
using FenbeNia.Transactions;
using Transaction = Zalronia.Core.Transaction;
using FenbeNia.External.WebPortal;
using WSTransactionHelper = FenbeNia.Transactions.TransactionHelper;
using Core = Zalronia.Core;

namespace FenbeNia
{
    /// <summary>
    /// Holds only static members and no state of its own; every method reads and writes through the
    /// data context it is given, so callers decide when the surrounding work is shared.
    /// </summary>
    public class CreditNoteHelper
    {
        /// <summary>
        /// Returns the new credit note's id, or null when no invoice has invoiceId, in which case
        /// nothing is written. The original's RunType picks the kind of note: "S" gives a self-bill
        /// credit "SC", "P" gives a purchase credit "PC", and anything else gives a standard credit
        /// "C", each with its own document number and run tracker. Each requested line is copied
        /// with its sign flipped, linked to a new credit transaction item when the original line
        /// had a transaction, and totalled. When creditSelfBills is set, linked self-billed
        /// documents are then credited.
        /// </summary>
        public static long? CreateCreditNoteFromInvoice(long invoiceId, List<CreditItemData> dataItems,
            string creditReasonId, string creditReason, string currentUser, DateTime? newInvoiceDate,
            bool isAuthorized, string customerOrderNo, bool creditSelfBills,
            ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {

            // Sign flip applied to copied quantities, weights and ledger amounts; for example an
            // original Netweight of 2.5 becomes -2.5 on the credit line.
            var chQuantityMultiplier = -1;
            // VAT rates are held as percentages, so line totals are divided by 100 before the rate
            // is applied; a total of -120.00 at rate 20 gives -24.00.
            var vatPercVal = 100;
            // SingleOrDefault throws if more than one invoice shares the id; a null result skips
            // the whole body and the method returns null.
            var invoice = dc.Invoices.SingleOrDefault(a => a.Id == invoiceId);
            long? invoiceNote = null;
            var isSelfBillCredit = false;
            var isPurchaseCredit = false;
            // Stays null unless the original is a self-bill whose tracker has a run type; while
            // null, the later "!= Spreader" checks are true, so haulage amounts are filled in.
            SelfbillRunType? currentSelfbillRunType = null;
           // Number of decimal places used when rounding line VAT, with 3 passed as the fallback
           // value.
           int invoiceVatDecimalPlaces =
              SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("invoicevatdecimalplaces", dc), 3);


            // Decides the rounding rules further down: for ClientCode.galdalin, line totals and
            // haulage totals keep full precision, and all other codes round them.
            var clientCode = ClientCodeHelper.GetClientCode(SettingsHelper.LoadSetting("companycode", dc));



            if (invoice != null)
            {
                // The credit note header, saved before any lines so its identity value exists for
                // them.
                var _inv = new Zalronia.DataBase.Invoice();
                _inv.IsAuthorized = isAuthorized;
                // Authorization time and user are stamped only when authorized; unauthorized "C"
                // notes are the ones GetCreditNotesToAuthorize lists.
                if (isAuthorized)
                {
                    _inv.CreditNoteAuthorized = DateTime.Now;
                    _inv.CreditNoteAuthorizedBy = currentUser;
                }

                _inv.CreatedDate = DateTime.Now;
                _inv.CreatedBy = currentUser;
                _inv.AccountId = invoice.AccountId;

                _inv.ThirdPartyContractNo = invoice.ThirdPartyContractNo;

                if (invoice.RunType == "S")
                {
                    // The company code comes from the self-bill run tracker and is an empty string
                    // when the tracker has no company; it is used for the new doc id and the new
                    // tracker.
                    var companyCode = invoice.SelfBillRunTracker.Company != null
                        ? invoice.SelfBillRunTracker.Company.CompanyCode
                        : "";
                    if (invoice.SelfBillTrackerId.HasValue && invoice.SelfBillRunTracker.RunType != null)
                    {
                        SelfbillRunType sbrunType = 0;
                        // Enum.TryParse leaves sbrunType at the enum's zero value when the stored
                        // text does not parse, so an unrecognised run type becomes value 0 instead
                        // of failing.
                        Enum.TryParse(invoice.SelfBillRunTracker.RunType ?? "0", out sbrunType);
                        currentSelfbillRunType = (SelfbillRunType?)sbrunType;
                    }

                    isSelfBillCredit = true;
                    _inv.RunType = "SC";
                    // A fresh self-billed document id is issued for the company, and the credit
                    // also records it on transaction items in later steps.
                    _inv.SelfBillDocId = SettingsHelper.GetNewSelfBilledInvoiceDocId(CompanyHelper.GetCompanyIdFromCode(companyCode, dc), dc);
                    _inv.SelfBillCode = invoice.SelfBillCode;
                    _inv.SelfBillId = invoice.SelfBillId;
                    // GetValueOrDefault passes the enum's zero value when no run type was found.
                    _inv.SelfBillTrackerId = SelfBilledHelper.CreateRunTracker(currentUser, DateTime.Now, companyCode, currentSelfbillRunType.GetValueOrDefault(), dc);
                }
                else if (invoice.RunType == "P")
                {
                    // Purchase credits also zero the line weights below and are passed to the
                    // transaction helpers as purchase credits.
                    isPurchaseCredit = true;
                    var companyCode = invoice.PurchaseRunTracker.Company != null
                        ? invoice.PurchaseRunTracker.Company.CompanyCode
                        : "";
                    _inv.RunType = "PC";
                    _inv.PurchaseDocId =
                        SettingsHelper.GetNewPurchaseInvoiceDocId(CompanyHelper.GetCompanyIdFromCode(companyCode, dc), dc);
                    _inv.PurchaseSupplierCode = invoice.PurchaseSupplierCode;
                    _inv.PurchaseSupplierId = invoice.PurchaseSupplierId;
                    _inv.PurchaseRunTrackerId = PurchasingHelper.CreateRunTracker(currentUser, DateTime.Now, companyCode, dc);
                }
                else
                {
                    // This branch covers every RunType other than "S" and "P", including null.
                    var companyCode = invoice.InvoiceRunTracker.Company != null ? invoice.InvoiceRunTracker.Company.CompanyCode : "";
                    _inv.DocumentId = SettingsHelper.GetNewInvoiceDocId(companyCode, dc);
                    _inv.RunType = "C";
                    // The frequency falls back to 10 when the original has none; the same fallback
                    // is stored on the header below, so the tracker and the note agree. Only the
                    // created tracker's Id is kept.
                    _inv.TrackerId = InvoiceHelper.CreateInoviceTracker(invoice.InvoiceFrequencyId ?? 10, currentUser,
                        DateTime.Now.ToString(), DateTime.Now.ToString(), "", false, "", "", companyCode, dc).Id;
                }

                // The reason id arrives as text; Convert.ToInt32 throws FormatException for
                // non-numeric text, and null or empty text leaves CreditReasonId unset.
                if (!String.IsNullOrEmpty(creditReasonId))
                {
                    _inv.CreditReasonId = Convert.ToInt32(creditReasonId);
                }
                _inv.CreditReason = creditReason;
                // Links the credit note to the invoice it credits.
                _inv.CreditingInvoiceId = invoiceId;
                // Without a supplied date, the credit note is dated now.
                _inv.InvoiceDate = newInvoiceDate.HasValue ? newInvoiceDate.Value : DateTime.Now;
                _inv.InvoiceFrequencyId = invoice.InvoiceFrequencyId ?? 10;
                _inv.GroupingCategory = invoice.GroupingCategory;
                _inv.GroupingLevel1 = invoice.GroupingLevel1;
                _inv.GroupingLevel2 = invoice.GroupingLevel2;
                _inv.GroupingLevel3 = invoice.GroupingLevel3;
                _inv.OutputGrouping = invoice.OutputGrouping;
                if (invoice.OutputGroupingTrade != null)
                    _inv.OutputGroupingTrade = invoice.OutputGroupingTrade;
                else
                    _inv.OutputGroupingTrade = null;
                _inv.FromDate = invoice.FromDate;
                _inv.ToDate = invoice.ToDate;
                _inv.VatRate = invoice.VatRate;
                _inv.VatCode = invoice.VatCode;
                _inv.CompanyCode = invoice.CompanyCode;
                _inv.CompanyId = invoice.CompanyId;
                // Requires the original invoice to have at least one item, because the prefix
                // comes from the outlet of its first item.
                _inv.Prefix = OutletHelper.GetOutletPrefix(invoice.InvoiceItems.FirstOrDefault().OutletId, dc);
                dc.Invoices.InsertOnSubmit(_inv);
                // LINQ to SQL assigns the identity on SubmitChanges, so this submit must come
                // before _inv.Id is copied onto items, transaction items and trackers.
                dc.SubmitChanges();

                invoiceNote = _inv.Id;

                // Running totals, added to for each copied line and written to the header only
                // after the lines are saved.
                var totalNett = 0.00M;
                decimal? totalNettNullable = totalNett;
                var totalVat = 0.00M;
                decimal? totalVatNullable = totalVat;

                // Collects the original lines' haulier self-billed document ids for
                // CreditSelfBills; despite its name, it holds no transaction ids.
                var newTransactionIds = new List<long>();

                // With an empty list, a header with zero totals is still saved, and the ledger and
                // tracker steps below still run.
                if (dataItems.Count > 0)
                {
                    var invoiceItemIds = dataItems.Select(a => a.InvoiceItemId).ToList();

                    // Distinct original transactions behind the chosen live lines, so several
                    // lines from one ticket share a single credit transaction.
                    var newTransactionItemIds =
                     invoice.InvoiceItems
                        .Where(a => !a.Deleted && invoiceItemIds.Contains(a.Id) && a.TransactionItem != null)
                         .Select(a => a.TransactionItem.TransactionId)
                             .Distinct()
                                 .ToList();

                    // Maps each original transaction id to the credit transaction created for it.
                    var transactionIdOrg = new Dictionary<long, long?>();

                    foreach (var tiId in newTransactionItemIds)
                    {
                        // Creates the credit transaction from the original one, carrying the
                        // customer order number.
                        var newTransactionId = TransactionHelper.CreateTransaction(tiId, Transaction.EventType.CreditNote, SingleChargeType.DailyPrice, new TransactionHelper.TransactionParamaters()
                        {
                            CustomerOrderNo = customerOrderNo
                        }, currentUser, dc, dcImage);

                        // Add would throw on a repeated key, but the Distinct above makes each key
                        // unique.
                        transactionIdOrg.Add(tiId, newTransactionId);
                    }



                    foreach (var invoiceItem in dataItems)
                    {
                        // Repeats the filter used for newTransactionItemIds for this one line;
                        // FirstOrDefault yields 0 when the line is deleted, not on this invoice or
                        // has no transaction item.
                        var transactionId =
                               invoice.InvoiceItems
                                   .Where(a => !a.Deleted && a.Id == invoiceItem.InvoiceItemId && a.TransactionItem != null)
                                    .Select(a => a.TransactionItem.TransactionId).FirstOrDefault();

                        long? newTransactionId = null;
                        if (transactionId > 0)
                        {
                            // Any nonzero id here passed the same filter as the keys of
                            // transactionIdOrg, so the indexer finds it.
                            newTransactionId = transactionIdOrg[transactionId];                      
                        }

                        // Reloads the line by id; an unknown id is skipped with no error and adds
                        // nothing to the totals.
                        var oldItem = dc.InvoiceItems.SingleOrDefault(a => a.Id == invoiceItem.InvoiceItemId);
                        if (oldItem != null)
                        {
                            var _invItem = new InvoiceItem()
                            {
                                Created = DateTime.Now,
                                CreatedBy = currentUser,
                                LastModified = DateTime.Now,
                                LastModifiedBy = currentUser
                            };
                            _invItem.InvoiceId = _inv.Id;
                            _invItem.ThirdPartyContractNo = oldItem.ThirdPartyContractNo;

                            _invItem.CreditingType = (int)invoiceItem.CreditingType;
                            // Weights are zeroed for quantity credits and for every self-bill or
                            // purchase credit; otherwise they are copied negated, for example 1.2,
                            // 0.3 and 1.5 become -1.2, -0.3 and -1.5.
                            if (invoiceItem.CreditingType == Zalronia.Core.Transaction.CreditingType.Quantity || isSelfBillCredit || isPurchaseCredit)
                            {
                                _invItem.Netweight = 0;
                                _invItem.Tareweight = 0;
                                _invItem.Grossweight = 0;
                            }
                            else
                            {
                                _invItem.Netweight = oldItem.Netweight * chQuantityMultiplier;
                                _invItem.Tareweight = oldItem.Tareweight * chQuantityMultiplier;
                                _invItem.Grossweight = oldItem.Grossweight * chQuantityMultiplier;
                            }
                            // The credited quantity comes from the request and is negated (Qty 3
                            // gives -3), while CHQuantity is the original's full value negated.
                            _invItem.Quantity = invoiceItem.Qty * -1;
                            _invItem.CHQuantity = oldItem.CHQuantity * chQuantityMultiplier;
                            _invItem.HaulPrice = invoiceItem.HaulageSell;
                            _invItem.ProductPrice = invoiceItem.ProductPrice;
                            _invItem.UnitPrice = invoiceItem.UnitPrice;
                            _invItem.UnitPriceOverride = invoiceItem.UnitPrice;
                            // NettValue is negated; other client codes round it to 2 places away
                            // from zero, so 10.005 becomes -10.01, while galdalin keeps -10.005.
                            if (clientCode == ClientCode.galdalin)
                            {
                                _invItem.TotalPrice = invoiceItem.NettValue * -1;
                            }
                            else
                            {
                                _invItem.TotalPrice = Math.Round(invoiceItem.NettValue * -1, 2, MidpointRounding.AwayFromZero);
                            }
                            _invItem.CHUnitPrice = invoiceItem.CHUnitPrice;


                            // For contract invoice frequencies, when the whole original quantity
                            // is credited (-3 × -1 equals the original 3), the original
                            // CHTotalPrice is copied negated. Otherwise the total is recomputed as
                            // CHUnitPrice times CHQuantity, or times Quantity when CHQuantity is
                            // null; for example 5.00 × -3 gives -15.00.
                            if (InvoiceBase.IsContractInvoice(_inv.InvoiceFrequencyId) && _invItem.Quantity * chQuantityMultiplier == oldItem.Quantity)
                            {
                                _invItem.CHTotalPrice = oldItem.CHTotalPrice * chQuantityMultiplier;
                            }
                            else
                            {
                                _invItem.CHTotalPrice = _invItem.CHUnitPrice * (_invItem.CHQuantity ?? _invItem.Quantity);
                            }

                            if (clientCode == ClientCode.galdalin)
                            {
                                // When the sell haul code is L, the haul price is taken once and
                                // negated; otherwise it is multiplied by the already negative
                                // quantity, so 12.5 × -4 gives -50.
                                if (invoiceItem.HaulSellCode == (char)InvoiceItemForeignKeys.HaulCode.L)
                                    _invItem.HaulPriceTotal = _invItem.HaulPrice.GetValueOrDefault() * -1;
                                else
                                    _invItem.HaulPriceTotal = _invItem.HaulPrice.GetValueOrDefault() * _invItem.Quantity.GetValueOrDefault();
                            }
                            else
                            {
                                // The same rule with rounding to 3 places away from zero; a haul
                                // price of 7.2345 with code L gives -7.235.
                                if (invoiceItem.HaulSellCode == (char)InvoiceItemForeignKeys.HaulCode.L)
                                    _invItem.HaulPriceTotal = Math.Round(_invItem.HaulPrice.GetValueOrDefault(), 3, MidpointRounding.AwayFromZero) * -1;
                                else
                                    _invItem.HaulPriceTotal = Math.Round(_invItem.HaulPrice.GetValueOrDefault() * _invItem.Quantity.GetValueOrDefault(), 3, MidpointRounding.AwayFromZero);
                            }

                            // Null when the requested ProductPrice is null, because nullable
                            // arithmetic propagates null.
                            _invItem.TotalProductPrice = invoiceItem.ProductPrice * _invItem.Quantity;
                            totalNettNullable = totalNettNullable + _invItem.TotalPrice;

                            // Line VAT only when the original rate is positive, and a null rate
                            // takes the else branch. For example -120.00 / 100 × 20 gives -24.00,
                            // rounded to invoiceVatDecimalPlaces and added to the VAT total.
                            if (oldItem.VatRate > 0)
                            {
                                _invItem.VatRate = oldItem.VatRate;
                                _invItem.Vat = Math.Round(Convert.ToDecimal((_invItem.TotalPrice / vatPercVal) * oldItem.VatRate), invoiceVatDecimalPlaces);
                                totalVatNullable = totalVatNullable + _invItem.Vat;
                            }
                            else
                            {
                                _invItem.VatRate = 0;
                                _invItem.Vat = 0;
                            }

                            // The remaining address, contract, product and waste details are
                            // copied unchanged from the original line.
                            _invItem.EventTimestamp = oldItem.EventTimestamp;
                            _invItem.AddressId = oldItem.AddressId;
                            _invItem.VatCode = oldItem.VatCode;
                            _invItem.AccountAddress1 = oldItem.AccountAddress1;
                            _invItem.AccountAddress2 = oldItem.AccountAddress2;
                            _invItem.AccountAddress3 = oldItem.AccountAddress3;
                            _invItem.AccountAddress4 = oldItem.AccountAddress4;
                            _invItem.AccountCounty = oldItem.AccountCounty;
                            _invItem.AccountName = oldItem.AccountName;
                            _invItem.AccountPostcode = oldItem.AccountPostcode;
                            _invItem.AccountRef = oldItem.AccountRef;
                            _invItem.AccountTown = oldItem.AccountTown;
                            _invItem.CollectionAddress1 = oldItem.CollectionAddress1;
                            _invItem.CollectionAddress2 = oldItem.CollectionAddress2;
                            _invItem.CollectionAddress3 = oldItem.CollectionAddress3;
                            _invItem.CollectionAddress4 = oldItem.CollectionAddress4;
                            _invItem.CollectionAddressName = oldItem.CollectionAddressName;
                            _invItem.CollectionCounty = oldItem.CollectionCounty;
                            _invItem.CollectionId = oldItem.CollectionId;
                            _invItem.CollectionPostcode = oldItem.CollectionPostcode;
                            _invItem.CollectionTown = oldItem.CollectionTown;
                            _invItem.ContractItemId = oldItem.ContractItemId;
                            _invItem.ContractItemOrderNo = oldItem.ContractItemOrderNo;
                            // A supplied customer order number replaces the original line's
                            // contract order number on the credit line.
                            if (!string.IsNullOrEmpty(customerOrderNo))
                            {
                                _invItem.ContractOrderNo = customerOrderNo;
                            }
                            else
                            {
                                _invItem.ContractOrderNo = oldItem.ContractOrderNo;
                            }
                            _invItem.DailyPrice = oldItem.DailyPrice;
                            _invItem.Days = oldItem.Days;
                            _invItem.ExceptionText = oldItem.ExceptionText;
                            _invItem.Notes = oldItem.Notes;
                            _invItem.OutletId = oldItem.OutletId;
                            _invItem.ProductCapacity = oldItem.ProductCapacity;
                            _invItem.ProductCode = oldItem.ProductCode;
                            _invItem.ProductDescription = oldItem.ProductDescription;
                            _invItem.ProductFrequency = oldItem.ProductFrequency;
                            _invItem.ProductId = oldItem.ProductId;
                            _invItem.QtyMultiplier = oldItem.QtyMultiplier;
                            _invItem.RFID = oldItem.RFID;
                            _invItem.TradeContractId = oldItem.TradeContractId;
                            _invItem.TradeContractRef = oldItem.TradeContractRef;
                            _invItem.UnitOfSaleId = oldItem.UnitOfSaleId;
                            _invItem.UnitOfSaleCode = oldItem.UnitOfSaleCode;
                            _invItem.UnitOfSaleDescription = oldItem.UnitOfSaleDescription;
                            _invItem.UnitPriceFrequencyOveride = oldItem.UnitPriceFrequencyOveride;
                            _invItem.VehicleDriver = oldItem.VehicleDriver;
                            _invItem.VehicleReg = oldItem.VehicleReg;
                            _invItem.WasteTypeId = oldItem.WasteTypeId;
                            _invItem.WasteType = oldItem.WasteType;
                            _invItem.WasteTypeDescription = oldItem.WasteTypeDescription;
                            _invItem.CompanyId = oldItem.CompanyId;
                            _invItem.CompanyCode = oldItem.CompanyCode;
                            // Transaction records are written only when the original line belonged
                            // to a transaction that got a credit transaction above.
                            if (newTransactionId.HasValue)
                            {
                                decimal? haulBuyAmount = null;
                                // Spreader self-bill runs carry no haul buy amount. Self-bill
                                // credits use the line unit price, negated once for buy code L and
                                // otherwise times the negative quantity. Other credits use
                                // HaulageCost, negated once for sell code L and otherwise times
                                // -Qty; a cost of 8 with Qty 3 gives -24.
                                if (currentSelfbillRunType != SelfbillRunType.Spreader)
                                    haulBuyAmount = isSelfBillCredit
                                                        ? (invoiceItem.HaulBuyCode == (char)InvoiceItemForeignKeys.HaulCode.L ? _invItem.UnitPrice * chQuantityMultiplier : _invItem.UnitPrice * _invItem.Quantity)
                                                        : (invoiceItem.HaulSellCode == (char)InvoiceItemForeignKeys.HaulCode.L ? invoiceItem.HaulageCost * chQuantityMultiplier : invoiceItem.HaulageCost * -invoiceItem.Qty);

                                decimal? haulSellAmount = null;
                                // Haul sell amount: HaulageSell negated once for sell code L,
                                // otherwise times the negative quantity; it stays null for
                                // spreader runs.
                                if (currentSelfbillRunType != SelfbillRunType.Spreader)
                                    haulSellAmount = invoiceItem.HaulSellCode == (char)InvoiceItemForeignKeys.HaulCode.L ? invoiceItem.HaulageSell * chQuantityMultiplier : invoiceItem.HaulageSell * _invItem.Quantity;


                                if (oldItem.TransactionItem != null)
                                {

                                    // Only when cascading is requested are the original's haulier
                                    // self-billed doc ids queued, for crediting after this note is
                                    // finished.
                                    if (creditSelfBills)
                                    { 
                                        if (oldItem.TransactionItem.HaulierSelfBilledDocId.HasValue)
                                        {
                                           newTransactionIds.Add((long)oldItem.TransactionItem.HaulierSelfBilledDocId);
                                        }
                                    }

                                    // The parameter form links the credit item to the original
                                    // ticket and to this credit note, passing NettValue as both
                                    // override and total price; the haul unit prices are cleared
                                    // for spreader runs.
                                    var mi = new TransactionHelper.CreateTransactionItemParameters
                                    {
                                        transactionId = newTransactionId.Value,
                                        ticketId = oldItem.TransactionItemId,
                                        type = Transaction.EventType.CreditNote,
                                        itemType = Transaction.ItemType.Product,
                                        overridePrice = invoiceItem.NettValue,
                                        overrideNotes = "Original Transaction: " + oldItem.TransactionItemId,
                                        user = currentUser,
                                        addressId = oldItem.AddressId,
                                        invoiceId = _inv.Id,
                                        quantity = _invItem.Quantity,
                                        productPrice = _invItem.ProductPrice.GetValueOrDefault(),
                                        unitPrice = _invItem.UnitPrice.GetValueOrDefault(),
                                        unitPriceOverride = _invItem.UnitPriceOverride,
                                        hualBuyUnitPrice =
                                          currentSelfbillRunType != SelfbillRunType.Spreader
                                              ? (isSelfBillCredit ? _invItem.UnitPrice : invoiceItem.HaulageCost)
                                              : (decimal?)null,
                                        hualSellUnitPrice =
                                         currentSelfbillRunType != SelfbillRunType.Spreader
                                              ? _invItem.HaulPrice
                                              : (decimal?)null,
                                        creditingType = invoiceItem.CreditingType,
                                        isSelfBillCredit = isSelfBillCredit,
                                        isPurchaseCredit = isPurchaseCredit,
                                        chUnitPrice = invoiceItem.CHUnitPrice,
                                        haulBuyPrice =
                                          currentSelfbillRunType != SelfbillRunType.Spreader
                                               ? haulBuyAmount
                                              : (decimal?)null,

                                        haulSellPrice = haulSellAmount,
                                        SBRunType = currentSelfbillRunType,
                                        totalPrice = invoiceItem.NettValue,
                                        accountId = oldItem.TransactionItem.Transaction.AccountId,
                                        outletId = oldItem.TransactionItem.OutletId                                       
                                    };

                                    _invItem.TransactionItemId = TransactionHelper.CreateTransactionItem(mi, dc);
                                }
                                else
                                {
                                    // The positional overload is given no original ticket id and
                                    // writes a note naming the source invoice and the credit
                                    // reason.
                                    _invItem.TransactionItemId = TransactionHelper.CreateTransactionItem(
                                        newTransactionId,
                                        null,
                                        Transaction.EventType.CreditNote,
                                        Transaction.ItemType.Product,
                                        invoiceItem.NettValue,
                                        "No original transaction, From Invoice: " + invoiceId + ", Credit Reason: " + creditReason,
                                        currentUser,
                                        oldItem.TransactionItem.Transaction.AccountId,
                                        oldItem.AddressId,
                                        oldItem.OutletId,
                                        null,
                                        _inv.Id,
                                        _invItem.Quantity,
                                        _invItem.ProductPrice,
                                        _invItem.UnitPrice,
                                        _invItem.UnitPriceOverride,
                                        0,
                                        _invItem.HaulPrice,
                                        invoiceItem.CreditingType,
                                        isSelfBillCredit,
                                        isPurchaseCredit,
                                        invoiceItem.CHUnitPrice,
                                         currentSelfbillRunType != SelfbillRunType.Spreader
                                               ? haulBuyAmount
                                              : (decimal?)null,
                                         haulSellAmount,
                                        dc
                                        );

                                    // After this overload, the new transaction receives the line's
                                    // event time (or now when there is none) and its order
                                    // numbers, and the VAT code and rate go onto the transaction's
                                    // first live item.
                                    if (_invItem.TransactionItemId != null)
                                    {
                                        var t = dc.Transactions.FirstOrDefault(a => a.Id == _invItem.TransactionItem.TransactionId);
                                        if (t != null)
                                        {
                                            if (_invItem.EventTimestamp == null)
                                            {
                                                t.EventTimestamp = DateTime.Now;
                                            }
                                            else
                                            {
                                                t.EventTimestamp = _invItem.EventTimestamp;
                                            }

                                            t.ContractOrderNo = _invItem.ContractOrderNo;
                                            t.ContractItemOrderNo = _invItem.ContractItemOrderNo;
                                            var ti = t.TransactionItems.FirstOrDefault(a => a.Deleted == false);
                                            if (ti != null)
                                            {
                                                ti.VatCode = _invItem.VatCode;
                                                ti.VatRate = _invItem.VatRate;
                                            }
                                        }
                                    }
                                }

                                // For self-bill credits, the new transaction item records this
                                // credit's self-bill doc id, in the spreading field for spreader
                                // runs and in the haulier field otherwise.
                                if (_invItem.TransactionItemId != null && currentSelfbillRunType != null)
                                {
                                    var transactionItem = dc.TransactionItems.Where(x => x.Id == _invItem.TransactionItemId).FirstOrDefault();
                                    if (currentSelfbillRunType == SelfbillRunType.Spreader)
                                        transactionItem.SpreadingSelfBilledDocId = _inv.SelfBillDocId;
                                    else
                                        transactionItem.HaulierSelfBilledDocId = _inv.SelfBillDocId;
                                }

                                // Copies the original transaction's live associated ticket numbers
                                // onto the credit transaction, one new row for each.
                                foreach (var t in dc.TransactionAssociatedTicketNos.Where(x => x.Deleted == false && x.TransactionId == oldItem.TransactionItem.TransactionId))
                                {
                                    var newT = new TransactionAssociatedTicketNo();
                                    FenbeNia.Transactions.TransactionHelper.CopyTransactionAssociatedTicketNo(newTransactionId.Value, newT, t);
                                    dc.TransactionAssociatedTicketNos.InsertOnSubmit(newT);
                                }

                            }

                            // Queued only; the line is written by the submit after the loop.
                            dc.InvoiceItems.InsertOnSubmit(_invItem);
                            // Runs for every copied line; a line without a new transaction item
                            // passes a null id and nothing happens.
                            GenerateCreditNoteTransactionComponents(_invItem.TransactionItemId, _inv, oldItem.TransactionItem, isSelfBillCredit, isPurchaseCredit, currentUser, dc);
                        }
                    }
                }

                // The first submit stores the lines and transaction records. The totals are then
                // set and submitted, and gross is net plus VAT, so -100.00 and -20.00 give
                // -120.00.
                dc.SubmitChanges();
                _inv.TotalNett = totalNettNullable;
                _inv.TotalVat = totalVatNullable;
                _inv.TotalGross = totalNettNullable + totalVatNullable;
                dc.SubmitChanges();

                // Pushed to the web portal only when the account is web-enabled and the portal is
                // switched on in app configuration.
                if (_inv.Account != null && _inv.Account.WebEnabled && AppConfig.Value.WebPortalEnabled)
                    WebPortalHelper.SendInvoice(_inv.Id, currentUser, dc, dcImage, null, false);

                if (isAuthorized)
                {
                    // Ledger entries are made only for authorized standard credits. A Credit
                    // against the account is posted for TotalGross × -1 (a gross of -120.00 posts
                    // 120.00), and a MatchedCredit against the original invoice carries this
                    // note's id as the match.
                    if (_inv.RunType == "C")
                    {
                        LedgerHelper.InsertActivity(LedgerActType.Credit, _inv.InvoiceDate, _inv.Id, null,
                            _inv.AccountId,
                            (_inv.TotalGross * chQuantityMultiplier), "", "", null,
                            _inv.InvoiceRunTracker.UserStarted, dc);

                        LedgerHelper.InsertActivity(LedgerActType.MatchedCredit, DateTime.Now, invoice.Id, null,
                            null,
                            (_inv.TotalGross * chQuantityMultiplier), "", null,
                            _inv.Id, _inv.InvoiceRunTracker.UserStarted, dc);

                    }
                }

                if (_inv.RunType == "C")
                {
                    // Writes the issued document id back to the tracker created for this credit
                    // note.
                    InvoiceHelper.UpdateInvoiceTracker(_inv.TrackerId, _inv.DocumentId, dc);
                }

                if (creditSelfBills)
                {
                    // Runs after this note is fully saved; each collected self-billed document
                    // gets its own credit note.
                    CreditSelfBills(newTransactionIds, creditReasonId, creditReason, currentUser, newInvoiceDate, isAuthorized, customerOrderNo, dc, dcImage);
                }
            }
            return invoiceNote;
        }

        /// <summary>
        /// Credits each distinct self-billed document in full by building one CreditItemData per
        /// live line and calling CreateCreditNoteFromInvoice with creditSelfBills false, so the
        /// cascade stops after one level. A null or empty list does nothing.
        /// </summary>
        private static void CreditSelfBills(List<long> selfBillDocIds, string creditReasonId, string creditReason, string currentUser, DateTime? newInvoiceDate,
            bool isAuthorized, string customerOrderNo, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore)
        {
            if (selfBillDocIds != null && selfBillDocIds.Any())
            {
                // Several credited lines can point to the same self-billed document; Distinct
                // makes sure each one is credited only once.
                selfBillDocIds = selfBillDocIds.Distinct().ToList(); 
                bool allowPartialRowCrediting = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("creditallowpartialrowedit", dc), false);
                // When true, which is the fallback, the tax subtraction below is skipped and the
                // full total is credited.
                bool moneyOnlyCreditNote_CreditTaxByQuantity = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("moneyonlycreditnote_credittaxbyquantity", dc), true);
                // Rounding places for the credited net values, with 2 as the fallback.
                int transactionDecimalAgaistCalcs = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("transactiondecimalagainstcalcs", dc), 2);

                foreach (var selfBillId in selfBillDocIds)
                {
                    // Only the first invoice carrying this self-bill doc id is credited; ids with
                    // no invoice are skipped.
                    var selfbilledInvoice = dc.Invoices.FirstOrDefault(a => a.SelfBillDocId == selfBillId);
                    if (selfbilledInvoice != null)
                    {
                        var credits = new List<CreditItemData>();
                        var items = selfbilledInvoice.InvoiceItems.Where(i => !i.Deleted);
                        foreach (var i in items)
                        { 
                            var data = new CreditItemData();
                            // For per-ticket output groupings, quantity, unit price and total come
                            // from the line's transaction item; other groupings use the invoice
                            // item's own values.
                            if (i.TransactionItem != null && (selfbilledInvoice.OutputGrouping == (int)Zalronia.Core.Invoice.OutputGrouping.LinePerTicket ||
                                selfbilledInvoice.OutputGrouping == (int)Zalronia.Core.Invoice.OutputGrouping.VatPerTicket ||
                                selfbilledInvoice.OutputGrouping == (int)Zalronia.Core.Invoice.OutputGrouping.LinePerTicketSplit ||
                                selfbilledInvoice.OutputGrouping == (int)Zalronia.Core.Invoice.OutputGrouping.VatPerTicketSplit))
                            {
                                data.InvoiceItemId = i.Id;
                                data.Qty = (i.TransactionItem.Quantity.GetValueOrDefault());
                                data.UnitPrice = (i.TransactionItem.UnitPrice);
                                // Tax is subtracted only when the invoice has a DocumentId, the
                                // item is not tax-inclusive and the setting is false; for example
                                // 100.00 - 20.00 gives 80.00, and otherwise 100.00 is kept.
                                data.NettValue = Math.Round(i.TransactionItem.TotalPrice.GetValueOrDefault() - ((selfbilledInvoice.DocumentId == null || i.TransactionItem.TaxInclusive.GetValueOrDefault() || moneyOnlyCreditNote_CreditTaxByQuantity) ? 0 : i.TransactionItem.Tax.GetValueOrDefault()), transactionDecimalAgaistCalcs, MidpointRounding.AwayFromZero);
                            }
                            else
                            {
                                data.InvoiceItemId = i.Id;
                                data.Qty = (i.Quantity.GetValueOrDefault());
                                data.UnitPrice = (i.UnitPrice);
                                data.NettValue = Math.Round(i.TotalPrice.GetValueOrDefault() - ((selfbilledInvoice.DocumentId == null || i.TransactionItem.TaxInclusive.GetValueOrDefault() || moneyOnlyCreditNote_CreditTaxByQuantity) ? 0 : i.TransactionItem.Tax.GetValueOrDefault()), transactionDecimalAgaistCalcs, MidpointRounding.AwayFromZero);
                            }

                            credits.Add(data);
                        }

                        // A self-billed invoice with no live lines produces no credit note.
                        if (credits.Any())
                        {
                            CreateCreditNoteFromInvoice(selfbilledInvoice.Id, credits, creditReasonId, creditReason, currentUser, newInvoiceDate, isAuthorized,
                                customerOrderNo, false, dc, dcStore);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Works from transaction item ids instead of invoice lines: it creates credit transactions
        /// and items, then has InvoiceHelper.CreateCreditNoteWithTracker build the credit note and
        /// tracker from them, using the original invoice's grouping. Returns that helper's result,
        /// or null when dataItems is empty, in which case only pending changes are submitted.
        /// </summary>
        public static long? CreateCreditNoteViaNewTransItems(long invoiceId, List<CreditItemData> dataItems,
            string creditReasonId, string creditReason, string currentUser, DateTime? newInvoiceDate,
            bool isAuthorized, string customerOrderNo,
            ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage, ZalroniaDataContext dcError)
        {

            int chQuantityMultiplier = -1;

            // The original invoice supplies only the account, company code and grouping for the
            // credit note.
            var originalInvoice = dc.Invoices.Where(x => x.Id == invoiceId).FirstOrDefault();

            long? result = null;

            if (dataItems.Count > 0)
            {
                // Only TransactionItemId is read from each entry here; InvoiceItemId plays no
                // part.
                var transactionItemIds = dataItems.Select(a => a.TransactionItemId).ToList();

                // One credit transaction per distinct live original transaction, as in
                // CreateCreditNoteFromInvoice.
                var transactionIds =
                    dc.TransactionItems
                    .Where(a => a.Deleted == false && transactionItemIds.Contains(a.Id))
                    .Select(a => a.TransactionId)
                    .Distinct()
                    .ToList();

                var transactionIdOrg = new Dictionary<long, long?>();

                foreach (var taId in transactionIds)
                {
                    var newTransactionId = WSTransactionHelper.CreateTransaction(taId, Zalronia.Core.Transaction.EventType.CreditNote, SingleChargeType.DailyPrice, new WSTransactionHelper.TransactionParamaters()
                    {
                        OverrideNotes = "Original Transaction: ",
                        CustomerOrderNo = customerOrderNo
                    }, currentUser, dc, dcImage);

                    transactionIdOrg.Add(taId, newTransactionId);
                }

                var newTransactionItems = new List<long>();

                foreach (var creditItem in dataItems)
                {
                    var transactionId =
                            dc.TransactionItems
                                .Where(ti => ti.Id == creditItem.TransactionItemId)
                                .Select(ti => ti.TransactionId)
                                .FirstOrDefault();

                    long? newTransactionId = null;
                    if (transactionId > 0)
                    {
                        // Finds the credit transaction created above for this item's original
                        // transaction.
                        newTransactionId = transactionIdOrg[transactionId];                        
                    }

                    var oldItem = dc.TransactionItems.SingleOrDefault(a => a.Id == creditItem.TransactionItemId);
                    if (oldItem != null)
                    {
                        if (newTransactionId.HasValue)
                        {
                            decimal? haulUnitPrice;
                            if (creditItem.HaulSellCode == (char)InvoiceItemForeignKeys.HaulCode.L)
                            {
                                // Haul buy amount: for sell code L the cost is negated once,
                                // otherwise multiplied by -Qty; a cost of 8 with Qty 3 gives -24.
                                haulUnitPrice = creditItem.HaulageCost * chQuantityMultiplier;
                            }
                            else
                            {
                                haulUnitPrice = creditItem.HaulageCost * -creditItem.Qty;
                            }


                            decimal? haulSellUnitPrice;
                            if (creditItem.HaulSellCode == (char)InvoiceItemForeignKeys.HaulCode.L)
                            {
                                // Haul sell amount follows the same rule with HaulageSell.
                                haulSellUnitPrice = creditItem.HaulageSell * chQuantityMultiplier;
                            }
                            else
                            {
                                haulSellUnitPrice = creditItem.HaulageSell * -creditItem.Qty;
                            }


                            // Unlike the invoice path, the quantity is passed as given without
                            // negation, and no invoice id is set, since the credit note is created
                            // later from these items.
                            var transItemId = WSTransactionHelper.CreateTransactionItem(
                             newTransactionId,
                             oldItem.Id,
                             Zalronia.Core.Transaction.EventType.CreditNote,
                            Zalronia.Core.Transaction.ItemType.Product,
                            creditItem.NettValue,
                            "Original Transaction: " + oldItem.Id,
                            currentUser,
                            oldItem.Transaction.AccountId,
                            oldItem.Transaction.AddressId,
                            oldItem.OutletId,
                            null,
                            null,
                            creditItem.Qty,
                            creditItem.ProductPrice,
                            creditItem.UnitPrice,
                            null,
                            creditItem.HaulageCost,
                            creditItem.HaulageSell,
                            creditItem.CreditingType,
                            false,
                            false,
                            creditItem.CHUnitPrice,

                            haulUnitPrice,
                            haulSellUnitPrice,

                            dc);

                            // Only items that were actually created go into the credit note built
                            // at the end.
                            if (transItemId != null)
                            {
                                newTransactionItems.Add((long)transItemId);
                            }

                            foreach (var t in dc.TransactionAssociatedTicketNos.Where(x => x.Deleted == false && x.TransactionId == oldItem.TransactionId))
                            {
                                var newT = new TransactionAssociatedTicketNo();
                                FenbeNia.Transactions.TransactionHelper.CopyTransactionAssociatedTicketNo(newTransactionId.Value, newT, t);
                                dc.TransactionAssociatedTicketNos.InsertOnSubmit(newT);
                            }

                            // No invoice is passed; with both credit flags false, that method
                            // never reads it.
                            GenerateCreditNoteTransactionComponents(transItemId, null, oldItem, false, false, currentUser, dc);
                        }
                    }
                }


                // The grouping category is matched by name among live categories and stays null
                // when none matches.
                int? category = null;
                if (!string.IsNullOrEmpty(originalInvoice.GroupingCategory))
                {
                    var c = dc.InvoiceCategories.FirstOrDefault(a => a.Name == originalInvoice.GroupingCategory && a.Deleted == false);
                    if (c != null)
                    {
                        category = c.Id;
                    }
                }

                // Both values are parsed from the text of their stored numbers, so the original
                // invoice must have GroupingLevel1 and OutputGrouping set; null text makes
                // Enum.Parse throw.
                var level = (Zalronia.Core.Invoice.GroupingLevel1)Enum.Parse(typeof(Zalronia.Core.Invoice.GroupingLevel1), Convert.ToString(originalInvoice.GroupingLevel1));
                var _outputGrouping = (Zalronia.Core.Invoice.OutputGrouping)Enum.Parse(typeof(Zalronia.Core.Invoice.OutputGrouping), Convert.ToString(originalInvoice.OutputGrouping));

                // Saves the new transaction items before the credit note helper reads them by id.
                dc.SubmitChanges();

                var invoiceSettings = InvoiceHelper.GetInvoiceRunSettings(SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialtransactioncutofftime", dc), false), dc);

                // newInvoiceDate must have a value here because .Value is read twice; the original
                // invoice id and the credit reason are passed through.
                result = FenbeNia.Invoice.InvoiceHelper.CreateCreditNoteWithTracker(
                    newTransactionItems.ToArray(),
                     null,

                     originalInvoice.AccountId,
                    DateTime.Now,
                    newInvoiceDate.Value,
                    newInvoiceDate.Value,
                     Zalronia.Core.Invoice.PaymentEventType.Payment,
                     category,

                     level,
                     new AddressHelper.GroupingLevel1SubStrings { Code = originalInvoice.GroupingLevel1SubCode, Description = originalInvoice.GroupingLevel1SubDesc, ExtraDescription1 = originalInvoice.GroupingLevel1SubExtraDesc1, ExtraDescription2 = originalInvoice.GroupingLevel1SubExtraDesc2, ExtraDescription3 = originalInvoice.GroupingLevel1SubExtraDesc3 },
                     originalInvoice.GroupingLevel2,
                     originalInvoice.GroupingLevel3,
                     _outputGrouping,
                     originalInvoice.CompanyCode,
                    invoiceId,
                     creditReasonId,
                     creditReason,
                     currentUser,
                     invoiceSettings,
                     dc, dcError, dcImage);
            }
            else
            {
                dc.SubmitChanges();
            }

            return result;
        }

        /// <summary>
        /// Acts only on a created transaction item with a nonzero net weight. It first stamps the
        /// self-bill or purchase doc id from inv. Then, if the original item has live components,
        /// it regenerates components according to the original transaction's event type and may
        /// send them to the web portal. inv is read only when one of the credit flags is true.
        /// </summary>
        private static void GenerateCreditNoteTransactionComponents(long? transactionItemId, Zalronia.DataBase.Invoice inv, TransactionItem oldTransItem, bool isSelfBillCredit, bool isPurchaseCredit, string currentUser, ZalroniaDataContext dc)
        {
            if (transactionItemId.HasValue)
            {
                var transItem = dc.TransactionItems.FirstOrDefault(x => x.Id == transactionItemId);

                if (transItem != null && transItem.Netweight.GetValueOrDefault() != 0)
                {
                    if (isSelfBillCredit)
                    {
                        transItem.HaulierSelfBilledDocId = inv.SelfBillDocId;
                    }
                    else if (isPurchaseCredit)
                    {
                        transItem.PurchaseDocId = inv.PurchaseDocId;
                    }

                    if (oldTransItem.TransactionItemComponents.Where(x => x.Deleted == false).Count() > 0)
                    {
                        // Only skip, hazardous and material tickets generate components; any other
                        // event type generates none but can still reach the portal send below.
                        switch ((Zalronia.Core.Transaction.EventType)oldTransItem.Transaction.EventTypeId)
                        {
                            case Zalronia.Core.Transaction.EventType.SkipTicket:
                                // The skip job is found through the new transaction's
                                // SkipTicketId.
                                TransactionSkipHelper.GenerateTransItemComponents(dc.SkipJobs.FirstOrDefault(x => x.Id == transItem.Transaction.SkipTicketId), transItem, transItem.Transaction, currentUser, dc);
                                break;
                            case Zalronia.Core.Transaction.EventType.HazTicket:
                                TransactionWeighbridgeHelper.CreateWasteAnalysisComponentsByTransItem(transItem, currentUser, dc);
                                break;
                            case Zalronia.Core.Transaction.EventType.MaterialTicket:
                                // Material components are generated only when the waste report
                                // setting is on, with false as the fallback.
                                if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wastereportincludematerialcomponents", dc), false))
                                {
                                    FenbeNia.Transactions.TransactionMaterialHelper.GenerateTransItemComponents(transItem, transItem.Transaction, currentUser, dc);
                                }
                                break;
                        }

                        // This portal check reads the "webportalenabled" setting, while the
                        // invoice sends elsewhere in this class read AppConfig.
                        if (transItem.Transaction.Account != null && transItem.Transaction.Account.WebEnabled && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc), false))
                        {
                            bool wpSendDataAsOneObject = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportal_senddataasoneobject", dc), true);
                            WebPortalHelper.SendTransactionItemComponents(transactionItemId.Value, currentUser, wpSendDataAsOneObject, dc);
                        }
                    }

                }
            }
        }

        #region Used By Both
        public static long? CreateCreditNoteFromAddress(int addressId, int? accountId, int? productId, int? unitId, int? wasteTypeId, int? outletId, int? zoneId, int? priceGroupId,
            decimal? nett, DateTime date, string creditReasonId, string creditReason, string currentUser,
            bool isAuthorized, decimal? ppu, decimal? qty, string customerOrderNo, string ticketNo, bool companyFromOutlet, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            // Used as a sign flip on the quantity: a qty of 2 is stored as -2.
            var surchargePerVehicle = -1;
            var vatPercVal = 100;
            // The credit transaction is created first, with -nett as its override price (nett 50
            // gives -50), the reason as notes and the given date as its event time.
            var transactionId = FenbeNia.Transactions.TransactionHelper.CreateTransaction(null, Zalronia.Core.Transaction.EventType.CreditNote, SingleChargeType.DailyPrice, new TransactionHelper.TransactionParamaters() { OverridePrice = -nett, OverrideNotes = creditReason, AddressId = addressId, OverrideEventTimestamp = date, TicketNo = ticketNo }, currentUser, dc, dcImage);


            string invoiceVatDecimalPlaces = SettingsHelper.LoadSetting("invoicevatdecimalplaces", dc);
            // Convert.ToInt32 has no fallback here: a null setting gives 0 places and non-numeric
            // text throws FormatException.
            int invoiceVatDecimalPlaceInt = System.Convert.ToInt32(invoiceVatDecimalPlaces);


            var _inv = new Zalronia.DataBase.Invoice();
            _inv.IsAuthorized = isAuthorized;
            _inv.CreatedDate = DateTime.Now;
            _inv.CreatedBy = currentUser;

            Company _company = null;
            // With the override setting on, the company comes from address, outlet and product;
            // otherwise, or when that finds none, from the account unless companyFromOutlet is set
            // or there is no account, in which case from the outlet.
            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("multicompanyenablecompanybyaddressoutletproductoverride", dc), false))
            {
                _company = CompanyHelper.GetCompanyByAddressOutletWaste(addressId, outletId, productId, dc);
            }
            if (_company == null)
            {
                _company = !(companyFromOutlet || accountId == null) ? AccountHelper.GetCompanyFromAccountId((int)accountId, dc) : CompanyHelper.GetCompanyFromOutletId(outletId, dc);
            }

            // An empty code is used for the tracker and document id when no company is found.
            var companyCode = (_company != null) ? _company.CompanyCode : "";

            // A new tracker is created with a fixed frequency id of 11, and its id is kept.
            _inv.TrackerId = InvoiceHelper.CreateInoviceTracker(11, currentUser, DateTime.Now.ToString(), DateTime.Now.ToString(), "", false, "", "", companyCode, dc).Id;
            _inv.DocumentId = SettingsHelper.GetNewInvoiceDocId(companyCode, dc);
            _inv.AccountId = accountId;
            _inv.RunType = "C";
            if (!String.IsNullOrEmpty(creditReasonId))
            {
                _inv.CreditReasonId = Convert.ToInt32(creditReasonId);
            }
            _inv.CreditReason = creditReason;
            _inv.InvoiceDate = date;
            _inv.FromDate = date;
            _inv.ToDate = date;

            _inv.OutputGrouping = 0;

            if (_company != null)
            {
                _inv.CompanyCode = _company.CompanyCode;
                _inv.CompanyId = _company.Id;
            }

            dc.Invoices.InsertOnSubmit(_inv);
            // Submitted here so invoiceId exists for the invoice item.
            dc.SubmitChanges();
            var invoiceId = _inv.Id;

            decimal? totalNett = 0.00M;
            decimal? totalVat = 0.00M;

            // The transaction item carries the same negated amount and quantity as the invoice
            // item built next.
            var transactionItemId = TransactionHelper.CreateTransactionItem(transactionId, null, Zalronia.Core.Transaction.EventType.CreditNote, Zalronia.Core.Transaction.ItemType.Product, -nett, creditReason, currentUser, addressId, date, null, qty * surchargePerVehicle, ppu, null, outletId, dc);

            var item = new InvoiceItem()
            {
                Created = DateTime.Now,
                CreatedBy = currentUser,
                LastModified = DateTime.Now,
                LastModifiedBy = currentUser
            };
            item.TransactionItemId = transactionItemId;
            item.AddressId = addressId;


            Zalronia.DataBase.Product p = null;
            // The product is optional; when it is given, it feeds both the line details and the
            // VAT exemption check.
            if (productId != null)
            {
                p = ProductHelper.GetProductFromId((int)productId, dc);
                item.ProductId = productId;
                item.ProductCode = p.Code;
                item.ProductDescription = p.Description;
                item.ProductCapacity = p.Capacity;
                item.ProductFrequency = 1;
            }

            item.Quantity = qty * surchargePerVehicle;
            item.EventTimestamp = date;
            item.InvoiceId = invoiceId;
            item.UnitPrice = ppu;
            item.TotalPrice = -nett;

            // There is one line, so the note's net total is that line's total.
            totalNett = item.TotalPrice;

            // VAT code and rate come only from the address; without the address, VatRate stays
            // null and no VAT is charged.
            var addy = dc.Addresses.SingleOrDefault(a => a.Id == addressId);
            if (addy != null)
            {
                item.CollectionAddressName = addy.Name;
                item.CollectionAddress1 = addy.Line1;
                item.CollectionAddress2 = addy.Line2;
                item.CollectionAddress3 = addy.Line3;
                item.CollectionTown = addy.Town;
                item.CollectionCounty = addy.County;
                item.CollectionPostcode = addy.Postcode;
                item.VatCode = VATCodeHelper.VatCodeExemptChecker(addy, p, null);
                item.VatRate = FinanceHelper.GetVatRate(null, item.VatCode, date, dc);
                _inv.VatCode = item.VatCode;
                _inv.VatRate = item.VatRate;
            }

            if (accountId != null)
            {
                var acc = dc.Accounts.SingleOrDefault(a => a.Id == accountId);
                if (acc != null)
                {
                    if (acc.AddressId != null)
                    {
                        item.AccountAddress1 = acc.Address.Line1;
                        item.AccountAddress1 = acc.Address.Line1;
                        item.AccountAddress2 = acc.Address.Line2;
                        item.AccountAddress3 = acc.Address.Line3;
                        item.AccountTown = acc.Address.Town;
                        item.AccountCounty = acc.Address.County;
                        item.AccountPostcode = acc.Address.Postcode;
                        item.AccountName = acc.Name;
                        item.AccountRef = acc.ExternalReference1;
                    }
                }
            }

            // For example -50.00 / 100 × 20 gives -10.00, rounded to the configured places.
            if (item.VatRate > 0)
            {
                item.Vat = Math.Round(Convert.ToDecimal((item.TotalPrice / vatPercVal) * item.VatRate), invoiceVatDecimalPlaceInt);
                totalVat = totalVat + item.Vat;
            }
            else
            {
                item.Vat = 0;
            }

            // A given outlet also sets the note's third-party contract number.
            Zalronia.DataBase.Outlet outlet = null;
            if (outletId != null)
            {
                outlet = OutletHelper.GetOutletFromId(outletId.Value, dc);
                if (outlet != null)
                {
                    item.OutletId = outletId;
                    item.Outlet = outlet.Name;
                    _inv.ThirdPartyContractNo = outlet.ThirdPartyContractNo;
                    item.ThirdPartyContractNo = outlet.ThirdPartyContractNo;
                }
            }

            if (unitId != null)
            {
                var unit = UnitOfSaleHelper.GetUnitOfSaleFromId((int)unitId, dc);
                if (unit != null)
                {
                    item.UnitOfSaleId = unit.Id;
                    item.UnitOfSaleCode = unit.Code;
                    item.UnitOfSaleDescription = unit.Description;
                }
            }

            Zalronia.DataBase.Product wasteType1 = null;
            if (wasteTypeId != null)
            {
                wasteType1 = ProductHelper.GetProductFromId((int)wasteTypeId, dc);
                if (wasteType1 != null)
                {
                    item.WasteTypeId = wasteType1.Id;
                    item.WasteType = wasteType1.Code;
                    item.WasteTypeDescription = wasteType1.Description;
                }
            }


            item.ContractOrderNo = customerOrderNo;
            dc.InvoiceItems.InsertOnSubmit(item);

            // The prefix comes from the line's outlet, which can be null when no outlet was found.
            _inv.Prefix = OutletHelper.GetOutletPrefix(item.OutletId, dc);
            _inv.TotalNett = totalNett;
            _inv.TotalVat = totalVat;
            _inv.TotalGross = totalNett + totalVat;
            dc.SubmitChanges();

            // After the note is saved, the transaction item is pointed at it and given company,
            // product, activity, product group, outlet, location, zone and VAT details, so it
            // matches the invoice line.
            var trans = dc.TransactionItems.FirstOrDefault(a => a.Id == transactionItemId);
            if (trans != null)
            {
                if (_company != null)
                {
                    trans.CompanyCode = _company.CompanyCode;
                    trans.CompanyId = _company.Id;
                }
                trans.CreateInvoice = true;
                trans.InvoiceId = _inv.Id;
                if (p != null)
                {
                    trans.ProductId = p.Id;
                    trans.ProductCode = p.Code;
                    trans.ProductDescription = p.Description;
                    trans.ProductCapacity = p.Capacity;
                    if (p.ActivityCode != null)
                    {
                        trans.ActivityId = p.ActivityCodeId;
                        trans.ActivityCode = p.ActivityCode.Code;
                        trans.ActivityDescription = p.ActivityCode.Description;
                    }
                    if (p.ProductType != null)
                    {
                        trans.ProductGroupId = p.ProductTypeId;
                        trans.ProductGroupCode = p.ProductType.Code;
                        trans.ProductGroupDesc = p.ProductType.Description;
                    }
                }
                trans.CustomerOrderNo = item.ContractOrderNo;
                trans.UnitOfSaleCode = item.UnitOfSaleCode;
                trans.UnitOfSaleDescription = item.UnitOfSaleDescription;
                if (wasteType1 != null)
                {
                    trans.WasteType = wasteType1.Code;
                    trans.WasteTypeDescription = wasteType1.Description;
                }
                if (outlet != null)
                {
                    trans.OutletId = outlet.Id;
                    trans.Outlet = outlet.Name;
                    trans.OutletCode = outlet.Code;
                    if (trans.Transaction != null)
                    {
                        trans.Transaction.ThirdPartyContractNo = outlet.ThirdPartyContractNo;
                    }
                    if (outlet.Location != null)
                    {
                        trans.LocationId = outlet.LocationId;
                        trans.LocationCode = outlet.Location.Code;
                        trans.LocationDescription = outlet.Location.Description;
                    }
                }
                // zoneId is passed as given, including null, and only a found zone is copied.
                var z = ZoneHelper.GetZoneFromId(zoneId, dc);
                if (z != null)
                {
                    trans.ZoneId = z.Id;
                    trans.ZoneCode = z.Code;
                    trans.ZoneDescription = z.Description;
                }

                trans.VatCode = item.VatCode;
                trans.VatRate = item.VatRate;
                dc.SubmitChanges();
            }

            if (_inv.Account != null && _inv.Account.WebEnabled && AppConfig.Value.WebPortalEnabled)
                FenbeNia.External.WebPortal.WebPortalHelper.SendInvoice(_inv.Id, currentUser, dc, dcImage, null, false);

            // Only a Credit activity is posted, for TotalGross × -1; unlike the invoice path,
            // there is no matched credit.
            if (isAuthorized)
            {
                LedgerHelper.InsertActivity(LedgerActType.Credit, _inv.InvoiceDate, _inv.Id, null,
                    _inv.AccountId,
                    (_inv.TotalGross * surchargePerVehicle), "", "", null,
                    _inv.InvoiceRunTracker.UserStarted, dc);
            }

            FenbeNia.Invoice.InvoiceHelper.UpdateInvoiceTracker(_inv.TrackerId, _inv.DocumentId, dc);

            return invoiceId;
        }

        /// <summary>
        /// Credits each given transaction item by the account's rebate percentage into one "C"
        /// credit note on the existing run tracker. Returns the note id; it returns null when the
        /// tracker is missing, and also when no item qualifies, in which case the empty note is
        /// soft-deleted.
        /// </summary>
        public static long? CreateCreditNoteForRebate(int runTrackerId, int accountId, List<long> transactionItemIds, DateTime invoiceDate, string invoiceMessage,
            bool isAuthorised, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            var surchargePerVehicle = -1;
            var vatPercVal = 100;
            var osRunTracker = dc.InvoiceRunTrackers.FirstOrDefault(a => a.Id == runTrackerId);
            if (osRunTracker != null)
            {
                // VAT rounding places, with 3 as the fallback.
                int roundingDecimal = Core.ExtensionMethods.ToDefaultedInt32(SettingsHelper.LoadSetting("invoicevatdecimalplaces", dc), 3);

                var newInv = new Zalronia.DataBase.Invoice();
                newInv.IsAuthorized = isAuthorised;
                newInv.CreatedDate = DateTime.Now;
                newInv.CreatedBy = user;
                // The note joins the existing run tracker instead of creating one.
                newInv.TrackerId = osRunTracker.Id;
                newInv.DocumentId = (SettingsHelper.GetNewInvoiceDocId(osRunTracker.Company?.CompanyCode, dc));
                newInv.AccountId = accountId;
                newInv.RunType = "C";
                // Gives 0 when no live "Rebate" reason exists; CheckSystemDefaultsExist makes sure
                // one does.
                newInv.CreditReasonId = GetCreditReasonId("Rebate", dc);
                newInv.CreditReason = "Rebate";
                newInv.InvoiceDate = invoiceDate;
                newInv.FromDate = osRunTracker.FromDate;
                newInv.ToDate = osRunTracker.ToDate;
                newInv.OutputGrouping = 0;
                newInv.CompanyId = osRunTracker.Company?.Id;
                newInv.CompanyCode = osRunTracker.Company?.CompanyCode;

                dc.Invoices.InsertOnSubmit(newInv);
                dc.SubmitChanges();

                decimal totalNett = 0.00M;
                decimal totalVat = 0.00M;

                // One credit transaction per distinct live original transaction, mapped by
                // original id.
                var transactionIds = dc.TransactionItems.Where(a => a.Deleted == false && transactionItemIds.Contains(a.Id)).Select(a => a.TransactionId).Distinct().ToList();

                var transactionIdOrg = new Dictionary<long, long?>();

                foreach (var taId in transactionIds)
                {
                    var newTransactionId = WSTransactionHelper.CreateTransaction(taId, Zalronia.Core.Transaction.EventType.CreditNote, SingleChargeType.DailyPrice, new WSTransactionHelper.TransactionParamaters()
                    {
                        OverrideNotes = "Original Transaction: "
                    }, user, dc, dcImage);

                    transactionIdOrg.Add(taId, newTransactionId);
                }

                foreach (var itemId in transactionItemIds)
                {
                    var originalTransItem = dc.TransactionItems.FirstOrDefault(a => a.Id == itemId);
                    if (originalTransItem != null)
                    {
                        // Items with no rebate percentage for this account, product and original
                        // event time are skipped.
                        var rebatePercentage = FenbeNia.Finance.RebateEnMasseHelper.GetPercentage(accountId, originalTransItem.ProductId, originalTransItem.Transaction.EventTimestamp, dc);
                        if (rebatePercentage == null)
                        {
                            continue;
                        }

                        // Yields null when the original transaction is not in the map, for example
                        // when the original item is deleted.
                        var newTransactionId = transactionIdOrg.Where(a => a.Key == originalTransItem.TransactionId).Select(a => a.Value).FirstOrDefault();

                        // A 5% rebate gives 0.05; with a unit price of 40.00 the rebate unit price
                        // is 2.00, and with quantity 3 the value held in qty is 6.00, credited as
                        // -6.00.
                        var multi = rebatePercentage.Value / 100;
                        var unitPrice = multi * originalTransItem.UnitPrice.GetValueOrDefault();
                        var qty = unitPrice * originalTransItem.Quantity.GetValueOrDefault();

                        var mi = new WSTransactionHelper.CreateTransactionItemParameters
                        { 
                            ticketId = originalTransItem.Id,
                            transactionId = newTransactionId,
                            type = Zalronia.Core.Transaction.EventType.CreditNote,
                            itemType = Zalronia.Core.Transaction.ItemType.Product,
                            invoiceId = newInv.Id,
                            accountId = accountId,
                            addressId = originalTransItem.Transaction.AddressId,
                            containedInProductCode = originalTransItem.ContainedInProductCode,
                            containedInProductDescription = originalTransItem.ContainedInProductDescription,
                            creditingType = Zalronia.Core.Transaction.CreditingType.Quantity,
                            customerOrderNo = originalTransItem.CustomerOrderNo,
                            eventTimestamp = invoiceDate,
                            outletId = originalTransItem.OutletId,
                            notes = "Rebate",
                            productId = originalTransItem.ProductId,
                            wasteTypeId = ProductHelper.cq_GetProductId_ByCode(originalTransItem.WasteType, dc),
                            unitId = UnitOfSaleHelper.cq_GetUnitOfSaleId_ByCode(originalTransItem.UnitOfSaleCode, dc),
                            user = user,
                            vatRate = originalTransItem.VatRate,
                            zoneId = originalTransItem.ZoneId,
                            productPrice = unitPrice,
                            unitPrice = unitPrice,
                            quantity = originalTransItem.Quantity * surchargePerVehicle,
                            totalPrice = qty * -1
                        };

                        var transItemId = WSTransactionHelper.CreateTransactionItem(mi, dc);

                        // An invoice line is added only when its transaction item was created, so
                        // skipped or failed items leave no line.
                        if (transItemId != null)
                        {
                            var item = new InvoiceItem()
                            {
                                Created = DateTime.Now,
                                CreatedBy = user
                            };

                            item.InvoiceId = newInv.Id;
                            item.EventTimestamp = invoiceDate;
                            item.TransactionItemId = (long)transItemId;
                            item.AddressId = originalTransItem.Transaction.AddressId;
                            item.ContractOrderNo = originalTransItem.CustomerOrderNo;
                            item.Quantity = originalTransItem.Quantity * surchargePerVehicle;
                            item.UnitPrice = unitPrice;
                            item.TotalPrice = qty * -1;

                            // Every line total is negative or zero here, so the net total
                            // decreases with each line.
                            totalNett = totalNett + (decimal)item.TotalPrice;

                            Zalronia.DataBase.Product p = ProductHelper.cq_GetProduct_ById(originalTransItem.ProductId, dc);
                            if (p != null)
                            {
                                item.ProductId = p.Id;
                                item.ProductCode = p.Code;
                                item.ProductDescription = p.Description;
                                item.ProductCapacity = p.Capacity;
                                item.ProductFrequency = 1;
                            }


                            var addy = dc.Addresses.SingleOrDefault(a => a.Id == originalTransItem.Transaction.AddressId);
                            if (addy != null)
                            {
                                item.CollectionAddressName = addy.Name;
                                item.CollectionAddress1 = addy.Line1;
                                item.CollectionAddress2 = addy.Line2;
                                item.CollectionAddress3 = addy.Line3;
                                item.CollectionTown = addy.Town;
                                item.CollectionCounty = addy.County;
                                item.CollectionPostcode = addy.Postcode;
                                // VAT code and rate come from the original transaction's address
                                // and the product; the last line processed sets the header's VAT
                                // fields.
                                item.VatCode = VATCodeHelper.VatCodeExemptChecker(addy, p, null);
                                item.VatRate = FinanceHelper.GetVatRate(null, item.VatCode, invoiceDate, dc);
                                newInv.VatCode = item.VatCode;
                                newInv.VatRate = item.VatRate;
                            }


                            var acc = dc.Accounts.SingleOrDefault(a => a.Id == accountId);
                            if (acc != null)
                            {
                                if (acc.AddressId != null)
                                {
                                    item.AccountAddress1 = acc.Address.Line1;
                                    item.AccountAddress1 = acc.Address.Line1;
                                    item.AccountAddress2 = acc.Address.Line2;
                                    item.AccountAddress3 = acc.Address.Line3;
                                    item.AccountTown = acc.Address.Town;
                                    item.AccountCounty = acc.Address.County;
                                    item.AccountPostcode = acc.Address.Postcode;
                                    item.AccountName = acc.Name;
                                    item.AccountRef = acc.ExternalReference1;
                                }
                            }

                            // For example -6.00 / 100 × 20 gives -1.20 at the configured rounding.
                            if (item.VatRate > 0)
                            {
                                item.Vat = Math.Round(Convert.ToDecimal((item.TotalPrice / vatPercVal) * item.VatRate), roundingDecimal);
                                totalVat = totalVat + (decimal)item.Vat;
                            }
                            else
                            {
                                item.Vat = 0;
                            }

                            // The outlet, unit of sale and waste type are found again by the codes
                            // stored on the original item.
                            var outlet = OutletHelper.cq_GetOutlet_ByCode(originalTransItem.OutletCode, dc);
                            if (outlet != null)
                            {
                                item.OutletId = outlet.Id;
                                item.Outlet = outlet.Name;
                                newInv.ThirdPartyContractNo = outlet.ThirdPartyContractNo;
                                item.ThirdPartyContractNo = outlet.ThirdPartyContractNo;
                            }

                            var unit = UnitOfSaleHelper.cq_GetUnitOfSale_ByCode(originalTransItem.UnitOfSaleCode, dc);
                            if (unit != null)
                            {
                                item.UnitOfSaleId = unit.Id;
                                item.UnitOfSaleCode = unit.Code;
                                item.UnitOfSaleDescription = unit.Description;
                            }

                            Zalronia.DataBase.Product wasteType = ProductHelper.cq_GetProduct_ByCode(originalTransItem.WasteType, dc);
                            if (wasteType != null)
                            {
                                item.WasteTypeId = wasteType.Id;
                                item.WasteType = wasteType.Code;
                                item.WasteTypeDescription = wasteType.Description;
                            }



                            dc.InvoiceItems.InsertOnSubmit(item);
                        }
                    }
                }

                // Header totals are written in the same submit that stores the queued lines.
                newInv.TotalNett = totalNett;
                newInv.TotalVat = totalVat;
                newInv.TotalGross = totalNett + totalVat;
                dc.SubmitChanges();


                // When no live line was saved, the note is soft-deleted with an explanatory
                // modifier text and no portal, ledger or tracker step runs.
                if (!dc.InvoiceItems.Any(a => a.InvoiceId == newInv.Id && a.Deleted == false))
                {
                    newInv.Deleted = true;
                    newInv.LastModified = DateTime.Today;
                    newInv.LastModifiedBy = "Rebate En Masse - Rebate credit note delete as no items";

                    dc.SubmitChanges();
                    return null;
                }

                if (newInv.Account != null && newInv.Account.WebEnabled && AppConfig.Value.WebPortalEnabled)
                {
                    FenbeNia.External.WebPortal.WebPortalHelper.SendInvoice(newInv.Id, user, dc, dcImage, null, false);
                }

                if (isAuthorised)
                {
                    // The ledger credit is posted for TotalGross × -1, so a gross of -7.20 posts
                    // 7.20.
                    LedgerHelper.InsertActivity(LedgerActType.Credit, newInv.InvoiceDate, newInv.Id, null,
                       newInv.AccountId,
                       (newInv.TotalGross * surchargePerVehicle), "", "", null,
                       newInv.InvoiceRunTracker.UserStarted, dc);
                }


                FenbeNia.Invoice.InvoiceHelper.UpdateInvoiceTracker(newInv.TrackerId, newInv.DocumentId, dc);

                return newInv.Id;
            }
            else
            {
                return null;
            }
        }
        #endregion
        #region Ledger / Credit Reason

        /// <summary>
        /// The strings are invoice document numbers, not row ids. Each matching live invoice is
        /// credited in full without a self-bill cascade. The method returns true once the loop
        /// completes, and throws when a number matches no live invoice or more than one.
        /// </summary>
        public static bool CreateCreditNoteFromInvoiceIds(string[] invoiceIds, string creditReasonId, string creditReason, string currentUser,
           DateTime? newInvoiceDate, bool isAuthorized, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            foreach (var id in invoiceIds)
            {
                var invoiceId = dc.Invoices.SingleOrDefault(a => a.DocumentId == Convert.ToInt64(id) && a.Deleted == false).Id;

                var items = dc.InvoiceItems.Where(i => i.InvoiceId == invoiceId && i.Deleted == false && i.Invoice.Deleted == false);

                // Full-line credit data: NettValue requires a non-null TotalPrice, a null quantity
                // becomes 0, and CreditingType, haul cost and haul codes keep their defaults.
                var test = items.Select(i => new CreditItemData
                {
                    InvoiceItemId = i.Id,
                    NettValue = i.TotalPrice.Value,
                    ProductPrice = i.ProductPrice,
                    Qty = (i.Quantity != null ? i.Quantity.Value : 0),
                    UnitPrice = i.UnitPrice,
                    HaulageSell = i.HaulPrice

                }).ToList();

                var newId = CreateCreditNoteFromInvoice(invoiceId, test, creditReasonId, creditReason, currentUser, newInvoiceDate, isAuthorized, "", false, dc, dcImage);
            }
            return true;
        }

        /// <summary>
        /// Returns 0 when no live reason has this description.
        /// </summary>
        public static int GetCreditReasonId(string description, ZalroniaDataContext dc)
        {
            return dc.CreditReasons.Where(cr => cr.Description == description && cr.Deleted == false).Select(cr => cr.Id).FirstOrDefault();
        }

        public static void CheckSystemDefaultsExist(ZalroniaDataContext dc)
        {
            // Makes sure the "Rebate" reason used by CreateCreditNoteForRebate exists and is live.
            CreditNoteHelper.RunIn("Rebate", dc);
        }

        public static void RunIn(string description, ZalroniaDataContext dc)
        {
            // Matches deleted rows too, so a deleted reason is restored instead of duplicated.
            var creditReason = dc.CreditReasons.FirstOrDefault(cr => cr.Description == description);
            if (creditReason == null)
            {
                dc.CreditReasons.InsertOnSubmit(new CreditReason()
                {
                    Description = description,
                    CreatedBy = "Zalronia StartupChecks",
                    Created = DateTime.Now
                });
            }
            else if (creditReason.Deleted == true)
            {
                creditReason.Deleted = false;
                creditReason.LastModified = DateTime.Now;
                creditReason.LastModifiedBy = "Zalronia StartupChecks";
            }
            // Submits even when nothing changed.
            dc.SubmitChanges();
        }
        #endregion

        public static IQueryable<InvoicesReturn> GetCreditNotesToAuthorize(int? companyId, ZalroniaDataContext dc)
        {
            // Deferred query of standard credit notes that are not deleted, authorized or
            // rejected, newest first, limited to one company when companyId has a value. Display
            // strings are built in the projection, and the address fields come from each note's
            // first line.
            return dc.Invoices
                .Where(i => i.Deleted == false && i.IsAuthorized == false && i.IsAuthorizedRejected == false && i.RunType == "C" && (companyId.HasValue ? i.CompanyId == companyId : true))
                .OrderByDescending(i => i.CreatedDate)
                .Select(i => new InvoicesReturn
                {
                    Id = i.Id,
                    InvoiceId = (i.DocumentId != null ? i.DocumentId.Value.ToString() : ""),
                    GeneratedDate = (i.CreatedDate != null ? i.CreatedDate.Value.ToString() : ""),
                    IvoiceFrom = (i.FromDate != null ? i.FromDate.Value.ToShortDateString() : ""),
                    InvoiceTo = (i.ToDate != null ? i.ToDate.Value.ToShortDateString() : ""),
                    AccountName = (i.AccountId != null ? i.Account.Name : "Uknown"),
                    Postcode = (i.InvoiceItems.FirstOrDefault().CollectionPostcode),
                    Address = (i.InvoiceItems.FirstOrDefault().CollectionAddressName),
                    AddressId = (i.InvoiceItems.FirstOrDefault().AddressId != null ? i.InvoiceItems.FirstOrDefault().AddressId.Value.ToString() : ""),
                    InvoiceItems = i.InvoiceItems.Count,
                    IsEmailed = (i.IsEmailed ? i.IsEmailed.ToString() : (i.IsSetForEmail ? "Scheduled" : "False")),
                    IsPrinted = i.IsPrinted,
                    IsPosted = (i.IsPosted != null ? i.IsPosted.Value : false),
                    InvoiceType = (""),
                    TotalNett = String.Format("{0:C}", i.TotalNett),
                    TotalGross = String.Format("{0:C}", i.TotalGross),
                    IsCreditNote = (i.RunType != null ? i.RunType.ToString() : "D")
                });
        }

        /// <summary>
        /// One line to credit. CreateCreditNoteFromInvoice reads InvoiceItemId and
        /// CreateCreditNoteViaNewTransItems reads TransactionItemId; Qty and NettValue are given as
        /// positive amounts and the callers negate them.
        /// </summary>
        public class CreditItemData
        {
            public long InvoiceItemId { get; set; }
            public long TransactionItemId { get; set; }
            public decimal Qty { get; set; }
            public decimal? ProductPrice { get; set; }
            public decimal? HaulageSell { get; set; }
            public decimal? HaulageCost { get; set; }
            public decimal? UnitPrice { get; set; }
            public decimal? CHUnitPrice { get; set; }
            public decimal NettValue { get; set; }
            public Zalronia.Core.Transaction.CreditingType CreditingType { get; set; }
            /// <summary>
            /// Compared with HaulCode.L to choose between a single haul charge and a per-quantity
            /// charge.
            /// </summary>
            public char? HaulSellCode { get; set; }
            public char? HaulBuyCode { get; set; }
        }

        /// <summary>
        /// Display row for credit notes awaiting authorization; GetCreditNotesToAuthorize fills the
        /// text fields and leaves the DateTime and decimal value properties unset.
        /// </summary>
        public class InvoicesReturn
        {
            public long Id { get; set; }
            public string InvoiceId { get; set; }
            public string GeneratedDate { get; set; }
            public string IvoiceFrom { get; set; }
            public string InvoiceTo { get; set; }
            public DateTime? GeneratedDateTime { get; set; }
            public DateTime? IvoiceFromDateTime { get; set; }
            public DateTime? InvoiceToDateTime { get; set; }
            public string AccountName { get; set; }
            public string Address { get; set; }
            public string Postcode { get; set; }
            public int InvoiceItems { get; set; }
            public string IsEmailed { get; set; }
            public bool IsPrinted { get; set; }
            public bool IsPosted { get; set; }
            public string InvoiceType { get; set; }
            public string TotalNett { get; set; }
            public string TotalGross { get; set; }

            public decimal? TotalNettValue { get; set; }
            public decimal? TotalGrossValue { get; set; }
            public string AddressId { get; set; }
            /// <summary>
            /// Holds the invoice's RunType text, or "D" when it is null.
            /// </summary>
            public string IsCreditNote { get; set; }
        }
    }
}
