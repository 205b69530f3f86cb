/*
 * Builds and maintains billing transactions and their items in the LINQ to SQL context.
 * CreateTransaction either reuses a non-deleted transaction already stored for the same ticket or
 * starts a fresh one. It hands that row to a per-event-type helper, or fills it itself for credit
 * notes and address duty of care, then inserts it if new, submits, and optionally pushes it to the
 * web portal. Every CreateTransactionItem overload funnels into one parameter-object version,
 * which builds an item by event type, submits it, then adds its price to the parent header's total
 * in a second submit. Failures in both creation paths are caught and written as
 * TransactionException rows through a second data context on the same connection, so the caller
 * gets null instead of an exception. The update helpers submit their own changes, while the copy
 * helpers only set fields and leave submitting to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;
using System.Web;
using System.Web.Security;
using System.IO;
using System.Net.Mail;
using ZalroniaStoreDatabase;
using Zalronia.Core;
using FenbeNia.External.WebPortal;
using Transaction = Zalronia.Core.Transaction;

namespace FenbeNia.Transactions
{
    /// <summary>
    /// Exposes only static members plus nested parameter and result classes; instances carry no
    /// state, so every method works through the data context passed in.
    /// </summary>
    public class TransactionHelper : TransactionBase
    {
        #region Transaction Creation

        /// <summary>
        /// Returns the saved transaction's Id. It returns null when a ticket-keyed type gets a null
        /// ticketId, or when an exception is thrown before the submit. ticketId means different
        /// things by type: for reuse lookups it is the batch, skip, material, weighbridge, RMC or
        /// collection ticket id. For a credit note it is the transaction to copy from, and for the
        /// AddressDOC duty of care handled here it is the DutyofCare record id.
        /// </summary>
        public static long? CreateTransaction(long? ticketId, Transaction.EventType type, SingleChargeType schType, TransactionHelper.TransactionParamaters paramaters, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            // Used only as a sign multiplier: the credit-note branch multiplies OverridePrice by
            // it, so an override of 50 is stored as a header total of -50.
            int completedCount = -1;
            long? retValue = null;
            // Becomes true when an existing transaction for the same ticket is reused; the helpers
            // receive it, and the final step skips InsertOnSubmit because the reused row is
            // already tracked.
            bool updateMode = false;
            // Read once, so the P-numbered benchmark log entries are all on or all off for this
            // call; ticketId.ToString() in them yields an empty string when ticketId is null.
            bool logBenchMarks = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("logginextendedenabled", dc));
            try
            {
                if (logBenchMarks)
                {
                    LoggedDataHelper.Log(LogAction.Update, string.Format("P1 Trans, ticketno {0}", ticketId), null, null, ticketId.ToString(), LogType.Trans, dc);
                }

                // Starts as a new unsaved row with audit fields stamped; when a reusable stored
                // row is found it replaces this one, and these stamps are discarded with it.
                Zalronia.DataBase.Transaction transNew = new Zalronia.DataBase.Transaction
                {
                    EventTypeId = (int)type,
                    Created = DateTime.Now,
                    CreatedBy = user,
                    LastModified = DateTime.Now,
                    LastModifiedBy = user
                };
                Zalronia.DataBase.Transaction transOld;

                // The reuse lookup runs for every type except CreditNote, DisposalTicket and
                // SingleCharge, but SingleCharge comes back in when schType is RebateIfPossible,
                // DiscountIfPossbile or BinCompletion. For example, SingleCharge with
                // BinCompletion searches by RMCTicketId, while a CreditNote always gets a fresh
                // row and may have a null ticketId.
                if (!((type == Transaction.EventType.SingleCharge || type == Transaction.EventType.CreditNote || type == Transaction.EventType.DisposalTicket)
                    && !(type == Transaction.EventType.SingleCharge && schType == SingleChargeType.RebateIfPossible)
                    && !(type == Transaction.EventType.SingleCharge && schType == SingleChargeType.DiscountIfPossbile)
                    && !(type == Transaction.EventType.SingleCharge && schType == SingleChargeType.BinCompletion)))
                {
                    // Every type that reaches the lookup needs a ticket. A null ticketId returns
                    // null here before anything is logged or saved. DutyofCare also lands here and
                    // so needs a ticket, but it has no lookup case and always gets a fresh row.
                    if (ticketId != null)
                    {
                        transOld = null;
                        // Each case matches only non-deleted rows of the same event type on the
                        // column that holds this kind of ticket, so calling again for the same
                        // ticket updates rather than duplicates. Types without a case, such as
                        // DutyofCare, AdditionalTransactionItem or HazTicket, leave transOld null.
                        switch (type)
                        {
                            case Transaction.EventType.BatchTicket:
                                transOld = dc.Transactions.FirstOrDefault(a => a.Deleted == false && a.EventTypeId == (int)type && a.BatchTicketId == ticketId);
                                break;
                            case Transaction.EventType.SkipTicket:
                                transOld = dc.Transactions.FirstOrDefault(a => a.Deleted == false && a.EventTypeId == (int)type && a.SkipTicketId == ticketId);
                                break;
                            case Transaction.EventType.MaterialTicket:
                                transOld = dc.Transactions.FirstOrDefault(a => a.Deleted == false && a.EventTypeId == (int)type && a.MaterialTicketId == ticketId);
                                break;
                            case Transaction.EventType.WeighbridgeTicket:
                                // In separation mode a weighbridge ticket can have one transaction
                                // per address, so the match also requires AddressId from
                                // paramaters; without that mode the first transaction for the
                                // ticket is reused whatever its address.
                                if (paramaters != null && paramaters.WeighbridgeItemSeperationMode)
                                {
                                    transOld = dc.Transactions.FirstOrDefault(a => a.Deleted == false && a.EventTypeId == (int)type && a.WeighbridgeTicketId == ticketId && a.AddressId == paramaters.AddressId);
                                }
                                else
                                {
                                    transOld = dc.Transactions.FirstOrDefault(a => a.Deleted == false && a.EventTypeId == (int)type && a.WeighbridgeTicketId == ticketId);
                                }
                                break;
                            // All collection-style completions key on CollectionId. Because
                            // EventTypeId is matched too, a BinCompletion and an EmptyBinCharge
                            // for the same collection stay separate transactions.
                            case Transaction.EventType.TradeCollection:
                            case Transaction.EventType.SingleCollectionCompletion:
                            case Transaction.EventType.BinCompletion:
                            case Transaction.EventType.BinCompletionOverweight:
                            case Transaction.EventType.BinCompletionCharge:
                            case Transaction.EventType.EmptyBinCharge:
                                transOld = dc.Transactions.FirstOrDefault(a => a.Deleted == false && a.EventTypeId == (int)type && a.CollectionId == ticketId);
                                break;
                            // Only these three schType values let SingleCharge into the lookup,
                            // and each searches a different ticket column: material for rebates,
                            // skip for discounts and RMC for bin completion.
                            case Transaction.EventType.SingleCharge:
                                if (schType == SingleChargeType.RebateIfPossible)
                                {
                                    transOld = dc.Transactions.FirstOrDefault(a => a.Deleted == false && a.EventTypeId == (int)type && a.MaterialTicketId == ticketId);
                                }
                                else if (schType == SingleChargeType.DiscountIfPossbile)
                                {
                                    transOld = dc.Transactions.FirstOrDefault(a => a.Deleted == false && a.EventTypeId == (int)type && a.SkipTicketId == ticketId);
                                }
                                else if (schType == SingleChargeType.BinCompletion)
                                {
                                    transOld = dc.Transactions.FirstOrDefault(a => a.Deleted == false && a.EventTypeId == (int)type && a.RMCTicketId == ticketId);
                                }
                                break;
                            case Transaction.EventType.RMCTicket:
                                transOld = dc.Transactions.FirstOrDefault(a => a.Deleted == false && a.EventTypeId == (int)type && a.RMCTicketId == ticketId);
                                break;
                            default:
                                break;
                        }
                        // Reusing the found row means the helpers overwrite its fields and items
                        // in place; it is already tracked by dc, so only SubmitChanges is needed
                        // later.
                        if (transOld != null)
                        {
                            transNew = transOld;
                            updateMode = true;
                        }
                    }
                    else
                    {
                        // Leaves through the try without touching dc, so neither the catch nor the
                        // exception log is involved.
                        return null;
                    }
                }
                if (logBenchMarks)
                {
                    LoggedDataHelper.Log(LogAction.Update, string.Format("P2 Trans, ticketno {0}", ticketId), null, null, ticketId.ToString(), LogType.Trans, dc);
                }
                // Dispatches by event type to the code that fills header fields and items. All
                // receive the same transNew, updateMode and dc; the skip, material and RMC helpers
                // also get the image store context, and the weighbridge helper gets the benchmark
                // flag.
                switch (type)
                {
                    case Transaction.EventType.BatchTicket:
                        TransactionBatchHelper.Create(updateMode, transNew, ticketId, type, schType, paramaters, user, dc);
                        break;
                    case Transaction.EventType.CreditNote:
                        // paramaters must be non-null for credit notes, since its fields are read
                        // directly. The event time is the override when given, else now.
                        transNew.EventTimestamp = paramaters.OverrideEventTimestamp != null ? paramaters.OverrideEventTimestamp : DateTime.Now;
                        if (ticketId != null)
                        {
                            // With a ticketId, the header is cloned from the transaction whose Id
                            // equals ticketId, including its ticket number. The TotalPrice,
                            // EventTypeId and Notes copied there are overwritten just below.
                            CopyTransactionData(transNew, ticketId.Value, true, dc);
                        }
                        else
                        {
                            // custom credit added to address
                            if (paramaters.AddressId != null)
                            {
                                // Without a source transaction the header is built from the
                                // address alone: ticket number and address id come from
                                // paramaters, then the address record and its account link are
                                // used if they exist.
                                transNew.TicketNo = paramaters.TicketNo;
                                transNew.AddressId = paramaters.AddressId;
                                var add = dc.Addresses.SingleOrDefault(a => a.Id == paramaters.AddressId);
                                if (add != null)
                                {
                                    // The address type code falls back to an empty string when the
                                    // address has no type.
                                    SetCollectionAddressValues(transNew, paramaters.AddressId, add.AddressNo, add.Name, add.Line1, add.Line2, add.Line3, add.Town, add.County, add.Postcode, add.AddressType != null ? add.AddressType.Code : "", add.AddressTypeId);
                                }
                                // Takes the first account link for the address that has no
                                // EndDate; an address with no such link gets no account fields.
                                var a1 = dc.AccountAddresses.Where(a => a.AddressId == paramaters.AddressId && a.EndDate.HasValue==false).FirstOrDefault();
                                if (a1 != null)
                                {
                                    if (a1.AccountId != null)
                                    {
                                        transNew.AccountId = a1.Account.Id;
                                        transNew.AccountName = a1.Account.Name;
                                        transNew.AccountCode = a1.Account.AccountNo;
                                        transNew.AccountRef = a1.Account.ExternalReference1;
                                        // The account's own address is copied only when the
                                        // account has one, so the Account address fields stay null
                                        // otherwise.
                                        if (a1.Account.AddressId != null)
                                        {
                                            transNew.AccountAddressName = a1.Account.Address.Name;
                                            transNew.AccountAddress1 = a1.Account.Address.Line1;
                                            transNew.AccountAddress2 = a1.Account.Address.Line2;
                                            transNew.AccountAddress3 = a1.Account.Address.Line3;
                                            transNew.AccountTown = a1.Account.Address.Town;
                                            transNew.AccountCounty = a1.Account.Address.County;
                                            transNew.AccountPostcode = a1.Account.Address.Postcode;
                                        }
                                    }
                                }
                            }
                        }
                        // Restores the credit-note event type, which CopyTransactionData replaced
                        // with the source transaction's type.
                        transNew.EventTypeId = (int)type;
                        // The sign flips through completedCount: an OverridePrice of 80 gives -80.
                        // A null OverridePrice gives a null total, replacing whatever total
                        // CopyTransactionData copied from the source.
                        transNew.TotalPrice = (paramaters.OverridePrice * completedCount);
                        transNew.Notes = paramaters.OverrideNotes;
                        //only update address from override routine paramateres
                        if (paramaters.AddressId != null)
                        {
                            // Applied after any copy, so an address passed in paramaters wins over
                            // the one copied from the source transaction.
                            transNew.AddressId = paramaters.AddressId;
                        }
                        // A customer order number replaces the copied one only when it is
                        // non-empty.
                        if (!string.IsNullOrEmpty(paramaters.CustomerOrderNo))
                        {
                            transNew.CustomerOrderNo = paramaters.CustomerOrderNo;
                        }
                        break;
                    case Transaction.EventType.SingleCharge:
                        TransactionSingleChargeHelper.Create(updateMode, transNew, ticketId, type, schType, paramaters, user, dc);
                        break;
                    case Transaction.EventType.SkipTicket:
                        TransactionSkipHelper.Create(updateMode, transNew, ticketId, type, schType, paramaters, user, dc, dcImage);
                        break;
                    case Transaction.EventType.MaterialTicket:
                        TransactionMaterialHelper.Create(updateMode, transNew, ticketId, type, schType, paramaters, user, dc, dcImage);
                        break;
                    case Transaction.EventType.WeighbridgeTicket:
                        TransactionWeighbridgeHelper.Create(updateMode, transNew, ticketId, type, schType, paramaters, logBenchMarks, user, dc);
                        break;


                    // Trade
                    case Transaction.EventType.TradeCollection:
                    case Transaction.EventType.SingleCollectionCompletion:
                    case Transaction.EventType.BinCompletion:
                    case Transaction.EventType.BinCompletionOverweight:
                    case Transaction.EventType.BinCompletionCharge:
                    case Transaction.EventType.EmptyBinCharge:
                        TransactionTradeHelper.CreateBinCompletion(updateMode, transNew, ticketId, type, schType, paramaters, user, dc);
                        break;

                    // Duty
                    case Transaction.EventType.DutyofCare:
                        // Duty of care splits on schType into three creators. Any other schType
                        // adds nothing, yet the bare row is still inserted and submitted below.
                        switch (schType)
                        {
                            case SingleChargeType.DutyOfCareCharge:
                                TransactionTradeHelper.CreateDutyOfCare(updateMode, transNew, ticketId, type, schType, paramaters, user, dc);
                                break;
                            case SingleChargeType.SkipDOC:
                                TransactionSkipHelper.CreateDutyOfCare(updateMode, transNew, ticketId, type, schType, paramaters, user, dc);
                                break;
                            case SingleChargeType.AddressDOC:
                                // Address-level duty of care is built by the private
                                // CreateDutyOfCare in this class, where ticketId is a DutyofCare
                                // record id.
                                CreateDutyOfCare(updateMode, transNew, ticketId, type, schType, paramaters, user, dc);
                                break;
                            default:
                                break;
                        }
                        break;

                    // Disposal
                    case Transaction.EventType.DisposalTicket:
                        TransactionDisposalHelper.Create(updateMode, transNew, ticketId, type, schType, paramaters, user, dc);
                        break;
                    case Transaction.EventType.RMCTicket:
                        TransactionRMCHelper.Create(updateMode, transNew, ticketId, type, schType, paramaters, user, dc, dcImage);
                        break;



                    // Types with no case here, such as AdditionalTransactionItem or HazTicket,
                    // fall through with only the stamps set at creation and are still saved.
                    default:
                        break;
                }


                // Only a fresh row is queued for insert, because a reused row is already tracked.
                // SubmitChanges then writes the header and any items the helpers added, and fills
                // in the Id read next.
                if (!updateMode)
                {
                    dc.Transactions.InsertOnSubmit(transNew);
                }
                dc.SubmitChanges();
                retValue = transNew.Id;

                if (logBenchMarks)
                {
                    LoggedDataHelper.Log(LogAction.Update, string.Format("P4 Trans, ticketno {0}", ticketId), null, null, ticketId.ToString(), LogType.Trans, dc);
                }
                // The portal push happens after the submit so it can use the saved Id. It needs
                // both the row's WebEnabled flag and the webportalenabled setting.
                if (transNew.WebEnabled && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc)))
                {
                    WebPortalHelper.SendTransaction(transNew.Id, false, user, dc, dcImage, null); 
                }



                if (logBenchMarks)
                {
                    LoggedDataHelper.Log(LogAction.Update, string.Format("P5 Trans, ticketno {0}", ticketId), null, null, ticketId.ToString(), LogType.Trans, dc);
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged rather than rethrown, including one from the portal push
                // after the submit; a null ticketId is logged as 0. If the submit already
                // succeeded, retValue still holds the Id, so the caller gets it despite the log
                // entry.
                LogTransactionException(ticketId ?? 0, type, ex, paramaters != null ? paramaters.OverrideNotes : null, dc);
            }
            return retValue;
        }
        /// <summary>
        /// Fills transNew for the duty-of-care record whose Id equals ticketId, adding one product
        /// item priced at PriceAtRun. Nothing is set when the record is missing or its address has
        /// no account link without an EndDate. In that case the caller still inserts the bare
        /// header.
        /// </summary>
        private static void CreateDutyOfCare(bool updateMode, Zalronia.DataBase.Transaction transNew, long? ticketId, Transaction.EventType type, SingleChargeType schType, TransactionHelper.TransactionParamaters paramaters, string user, ZalroniaDataContext dc)
        {
            // Quantity is fixed at one, so every price on the item equals PriceAtRun.
            int itemQty = 1;
            var dutyOfCare = dc.DutyofCares.FirstOrDefault(a => a.Id == ticketId);
            if (dutyOfCare != null)
            {
                // The guard requires an account link with no EndDate. The repeated FirstOrDefault
                // calls below query that same link again, so inside this block only the Account
                // null checks in the ternaries can change their outcome.
                if (dutyOfCare.Address.AccountAddresses.FirstOrDefault(a => a.EndDate.HasValue == false) != null)
                {
                    // The duty-of-care id is stored both as CollectionId and as the ticket number
                    // text; for example, id 4521 gives TicketNo "4521".
                    transNew.CollectionId = ticketId;
                    transNew.TicketNo = ticketId.ToString();

                    transNew.TicketCreated = dutyOfCare.Created;
                    transNew.TicketCreatedBy = dutyOfCare.CreatedBy;
                    // The event timestamp is the start of the covered period, DateFrom, not the
                    // record's creation time.
                    transNew.EventTimestamp = dutyOfCare.DateFrom;
                    transNew.WebEnabled = dutyOfCare.Address.AccountAddresses.FirstOrDefault(a => a.EndDate.HasValue == false) != null
                                          && dutyOfCare.Address.AccountAddresses.FirstOrDefault(a => a.EndDate.HasValue == false).Account != null
                        ? dutyOfCare.Address.AccountAddresses.FirstOrDefault(a => a.EndDate.HasValue == false).Account.WebEnabled
                        : false;
                    transNew.Broker = dutyOfCare.Address.AccountAddresses.FirstOrDefault(a => a.EndDate.HasValue == false) != null
                                      && dutyOfCare.Address.AccountAddresses.FirstOrDefault(a => a.EndDate.HasValue == false).Account != null
                        ? dutyOfCare.Address.AccountAddresses.FirstOrDefault(a => a.EndDate.HasValue == false).Account.Broker
                        : false;
                    // SicCode is empty when the record has no address id or the address has no SIC
                    // code id.
                    transNew.SicCode = dutyOfCare.AddressId != null ? (dutyOfCare.Address.SicCodeId != null ? dutyOfCare.Address.SicCode.Code : "") : "";

                    // Create account address infomration
                    AddAccountAddress(transNew, dutyOfCare.Address.AccountAddresses.FirstOrDefault(a => a.EndDate.HasValue == false).Account, dutyOfCare.AddressId, dc);

                    // add address info
                    SetCollectionAddressValues(transNew, 
                        dutyOfCare.AddressId, 
                        dutyOfCare.Address != null ? dutyOfCare.Address.AddressNo : "", 
                        dutyOfCare.Address != null ? dutyOfCare.Address.Name : "", 
                        dutyOfCare.Address != null ? dutyOfCare.Address.Line1 : "",
                        dutyOfCare.Address != null ? dutyOfCare.Address.Line2 : "",
                        dutyOfCare.Address != null ? dutyOfCare.Address.Line3 : "",
                        dutyOfCare.Address != null ? dutyOfCare.Address.Town : "", 
                        dutyOfCare.Address != null ? dutyOfCare.Address.County : "", 
                        dutyOfCare.Address != null ? dutyOfCare.Address.Postcode : "",
                        dutyOfCare.Address != null ? (dutyOfCare.Address.AddressType != null ? dutyOfCare.Address.AddressType.Code : "") : "", 
                        dutyOfCare.Address != null ? dutyOfCare.Address.AddressTypeId : null);

                    // The item is attached through transNew.TransactionItems.Add at the end.
                    // CreateInvoice is true when there is no linked account or the account has
                    // CreateInvoices set.
                    var transItem = new TransactionItem()
                    {
                        TransactionId = transNew.Id,
                        Created = DateTime.Now,
                        CreatedBy = user,
                        Quantity = itemQty,
                        EventItemTypeId = (int)Transaction.ItemType.Product,
                        CreateInvoice = dutyOfCare.Address.AccountAddresses.FirstOrDefault(a => a.EndDate.HasValue == false) == null
                                        || dutyOfCare.Address.AccountAddresses.FirstOrDefault(a => a.EndDate.HasValue == false).Account == null 
                                        || dutyOfCare.Address.AccountAddresses.FirstOrDefault(a => a.EndDate.HasValue == false).Account.CreateInvoices
                    };

                    // The product is fetched by code DOC, with a description and creator name
                    // passed for when it has to be made. If it still comes back null, the item
                    // keeps no product fields and null is passed to the VAT check.
                    var prod = ProductHelper.GetOrCreateProductFromCode("DOC", "Duty of care", "transgenerator", dc);
                    if (prod != null)
                    {
                        transItem.ProductCode = prod.Code;
                        transItem.ProductDescription = prod.Description;
                        transItem.ProductCapacity = prod.Capacity;
                        transItem.ProductId = prod.Id;
                        transItem.SingleInvoiceType = prod.SingleInvoiceType;
                        transItem.ProductGroupCode = prod.ProductType != null ? prod.ProductType.Code : "";
                        transItem.ProductGroupDesc = prod.ProductType != null ? prod.ProductType.Description : "";
                        transItem.ProductGroupId = prod.ProductTypeId;
                    }
                    // The unit of sale is the one with code EACH, when one exists.
                    var unitOfSale = UnitOfSaleHelper.GetUnitOfSaleFromCode("EACH", dc);
                    if (unitOfSale != null)
                    {
                        transItem.UnitOfSaleCode = unitOfSale.Code;
                        transItem.UnitOfSaleDescription = unitOfSale.Description;
                    }

                    // Outlet
                    int? outletId = dutyOfCare.DocRunTrackerId != null ? dutyOfCare.DocRunTracker.OutletId : null;
                    // The outlet comes first from the run tracker linked to the record, then from
                    // the first outlet linked to the address; without either, the item has no
                    // outlet fields.
                    if (outletId == null)
                    {
                        outletId = (dutyOfCare.Address != null && dutyOfCare.Address.AddressOutlets.FirstOrDefault() != null) ? dutyOfCare.Address.AddressOutlets.FirstOrDefault().OutletId : (int?)null;
                    }
                    if (outletId != null)
                    {
                        var outlet = OutletHelper.GetOutletFromId((int)outletId, dc);
                        if (outlet != null)
                        {
                            transItem.OutletId = outlet.Id;
                            transItem.Outlet = outlet.Name;
                            transItem.OutletCode = outlet.Code;
                            transItem.OutletType = outlet.Type;
                        }
                    }
                    // A PeriodType of 'Y', or no PeriodType, gives a note with the covered dates
                    // and the address number. Any other value adds Days and DayRate. DateFrom and
                    // DateTo must both be set, as their Value is read in every branch.
                    if (dutyOfCare.PeriodType != null)
                    {
                        if (dutyOfCare.PeriodType.Value == 'Y')
                        {
                            transItem.Notes = string.Format("Duty of care covers {0} to {1}  for order {2}", dutyOfCare.DateFrom.Value.ToShortDateString(), dutyOfCare.DateTo.Value.ToShortDateString(), dutyOfCare.Address.AddressNo);
                        }
                        else
                        {
                            transItem.Notes = string.Format("Duty of care covers {0} to {1}  for order {2}, days {3}, daily rate {4}",
                               dutyOfCare.DateFrom.Value.ToShortDateString(), dutyOfCare.DateTo.Value.ToShortDateString(), dutyOfCare.Address.AddressNo, dutyOfCare.Days, dutyOfCare.DayRate);
                        }
                    }
                    else
                    {
                        transItem.Notes = string.Format("Duty of care covers {0} to {1}  for order {2}", dutyOfCare.DateFrom.Value.ToShortDateString(), dutyOfCare.DateTo.Value.ToShortDateString(), dutyOfCare.Address.AddressNo);
                    }

                    // Product, unit and total price all equal PriceAtRun because the quantity is
                    // one.
                    transItem.Quantity = itemQty;
                    transItem.ProductPrice = dutyOfCare.PriceAtRun;
                    transItem.UnitPrice = dutyOfCare.PriceAtRun;
                    transItem.TotalPrice = dutyOfCare.PriceAtRun;

                    // Adds to the header total instead of replacing it, with a null header total
                    // counted as 0; a PriceAtRun of 35 on a fresh row gives 35.
                    transNew.TotalPrice = transItem.TotalPrice + (transNew.TotalPrice ?? 0);

                    // The VAT code comes from the address and product through the exemption check.
                    // The rate is looked up for the record's Created date, which must be set.
                    transItem.VatCode = VATCodeHelper.VatCodeExemptChecker(dutyOfCare.Address, prod, null);
                    transItem.VatRate = FinanceHelper.GetVatRate(null, transItem.VatCode, dutyOfCare.Created.Value, dc);

                    // ProductPrice is PriceAtRun here, so this equals PriceAtRun times 1; the
                    // UnitPrice fallback applies only when ProductPrice is null.
                    transItem.TotalProductPrice = (transItem.ProductPrice ?? transItem.UnitPrice) * transItem.Quantity;
                    transNew.TransactionItems.Add(transItem);
                }
            }
        }
        /// <summary>
        /// Writes the failure to TransactionExceptions and emails support. It uses a new context on
        /// dc's connection, so the log row is submitted without the failed pending changes that dc
        /// still tracks.
        /// </summary>
        private static void LogTransactionException(long ticketId, Transaction.EventType type, Exception ex, string notes, ZalroniaDataContext dc)
        {
            var dc2 = new ZalroniaDataContext(dc.Connection);

            var exLog = new TransactionException();
            exLog.TransactionTimestamp = DateTime.Now;
            exLog.LookUpId = ticketId.ToString();
            // ticketNo is resolved only for skip, material and weighbridge tickets, through their
            // job helpers using dc, and for the completion types, where the id itself is the
            // number. Other types log an empty ticket number.
            string ticketNo = "";
            switch (type)
            {
                case Transaction.EventType.SkipTicket:
                    ticketNo = SkipJobHelper.GetTicketNoFromJobId(ticketId, dc);
                    break;
                case Transaction.EventType.MaterialTicket:
                    ticketNo = MaterialJobHelper.GetTicketNoFromJobId(ticketId, dc);
                    break;
                case Transaction.EventType.WeighbridgeTicket:
                    ticketNo = WeighbridgeHelper.GetTicketNoFromJobId(ticketId, dc);
                    break;
                case Transaction.EventType.SingleCollectionCompletion:
                case Transaction.EventType.BinCompletion:
                case Transaction.EventType.BinCompletionOverweight:
                case Transaction.EventType.BinCompletionCharge:
                    ticketNo = ticketId.ToString();
                    break;
                default:
                    break;
            }
            exLog.EventTypeId = (int)type;
            // Message and Source are joined with no separator; a null ex gives empty text.
            exLog.Exception = ex != null ? ex.Message + ex.Source : "";
            exLog.Notes = string.Format("{0} {1}", ticketNo, notes);
            exLog.Stacktrace = ex != null ? ex.StackTrace : "";
            dc2.TransactionExceptions.InsertOnSubmit(exLog);
            dc2.SubmitChanges();

            // email
            string stringVal = SettingsHelper.LoadSetting("supportemailaddress", dc);
            // When the internal support address is set, it is the recipient and the general
            // address goes in BCC; otherwise the general address is the only recipient. For
            // example, an empty internal setting gives To as the general address and an empty BCC.
            string stringVal2 = SettingsHelper.LoadSetting("supportemailaddressinternal", dc);
            MailHelper.EmailParameters emailParams = new MailHelper.EmailParameters
            {
                Type = EmailType.InfoOnly,
                ToAddressString = string.IsNullOrEmpty(stringVal2) ? stringVal : stringVal2,
                BCCAddressString = string.IsNullOrEmpty(stringVal2) ? "" : stringVal,
                MailMessage = new MailMessage
                {
                    Subject = string.Format("Transaction error raised on ticketId '{0}', {1}", ticketId.ToString(), type.ToString()),
                    Body = (ex != null ? "Message : " + ex.Message + " : Stack : " + ex.StackTrace + " : Source : " + ex.Source : "") + notes,
                    Priority = MailPriority.High
                }
            };
            // Sent at high priority with the ticket id and type in the subject. The ticket number
            // resolved above goes only into the logged notes, not into the email.
            MailHelper.SendMail(emailParams, "", dc);
        }
        #endregion

        #region Transaction item creation
        /// <summary>
        /// Convenience overload that maps account, outlet, haulage and crediting arguments onto the
        /// full version. overridePrice becomes totalPrice and overrideNotes becomes notes, so the
        /// parameter object's own overridePrice and overrideNotes stay null. Null productPrice,
        /// unitPrice and qty become 0.
        /// </summary>
        public static long? CreateTransactionItem(long? transactionId, long? ticketId, Transaction.EventType type,
            Transaction.ItemType itemType, decimal? overridePrice, string overrideNotes, string user,
            int? accountId, int? addressId, int? outletId, DateTime? overrideEventTimestamp, long? invoiceId,
            decimal? qty, decimal? productPrice, decimal? unitPrice, decimal? unitPriceOverride,
            decimal? haulBuyUnitPrice, decimal? haulSellUnitPrice, Transaction.CreditingType creditingType, bool isSelfBillCredit, bool isPurchaseCredit,
            decimal? chUnitPrice, decimal? haulBuyPrice, decimal? haulSellPrice, ZalroniaDataContext dc)
        {
            return CreateTransactionItem(transactionId, ticketId, type,
            itemType, user, accountId, addressId, overrideNotes, overrideEventTimestamp, null, null, outletId, null, null, null, "", productPrice ?? 0, unitPrice ?? 0, unitPriceOverride, haulBuyUnitPrice, haulBuyPrice, haulSellUnitPrice, haulSellPrice
            , null, (qty ?? 0), overridePrice, null, null, invoiceId, creditingType, isSelfBillCredit, isPurchaseCredit, chUnitPrice, null, "", null, null, null, dc);
        }
        /// <summary>
        /// Shorter overload for callers without account, outlet or haulage data. productPrice is 0,
        /// creditingType is null, so a credit note defaults to Both, and both credit flags are
        /// false. A null qty or unitPrice becomes 0.
        /// </summary>
        public static long? CreateTransactionItem(long? transactionId, long? ticketId, Transaction.EventType type,
            Transaction.ItemType itemType, decimal? overridePrice, string overrideNotes, string user,
            int? addressId, DateTime? overrideEventTimestamp, long? invoiceId,
            decimal? qty, decimal? unitPrice, decimal? unitPriceOverride, ZalroniaDataContext dc)
        {
            return CreateTransactionItem(transactionId, ticketId, type,
            itemType, user, null, addressId, overrideNotes, overrideEventTimestamp, null, null, null, null, null, null, "", 0, unitPrice ?? 0, unitPriceOverride, null, null, null, null
            , null, (qty ?? 0), overridePrice, null, null, invoiceId, null, false, false, null, null, "", null, null, null, dc);
        }
        /// <summary>
        /// Same as the previous overload but forwards outletId. That id also feeds company
        /// selection and the outlet fields of additional and single-charge items.
        /// </summary>
        public static long? CreateTransactionItem(long? transactionId, long? ticketId, Transaction.EventType type,
            Transaction.ItemType itemType, decimal? overridePrice, string overrideNotes, string user,
            int? addressId, DateTime? overrideEventTimestamp, long? invoiceId,
            decimal? qty, decimal? unitPrice, decimal? unitPriceOverride, int? outletId, ZalroniaDataContext dc)
        {

            return CreateTransactionItem(transactionId, ticketId, type,
            itemType, user, null, addressId, overrideNotes, overrideEventTimestamp, null, null, outletId, null, null, null, "", 0, unitPrice ?? 0, unitPriceOverride, null, null, null, null
            , null, (qty ?? 0), overridePrice, null, null, invoiceId, null, false, false, null, null, "", null, null, null, dc);
        }
        /// <summary>
        /// Full positional overload that adds an empty free-form product text and a false free-form
        /// flag.
        /// </summary>
        public static long? CreateTransactionItem(long? transactionId, long? ticketId, Transaction.EventType type,
            Transaction.ItemType itemType, string user, int? accountId, int? addressId, string notes, DateTime? eventTimestamp,
            int? productId, int? unitId, int? outletId, int? supplierId, int? wasteTypeId, int? zoneId, string customerOrderNo, decimal productPrice, decimal unitPrice, decimal? unitPriceOverride, decimal? hualBuyUnitPrice, decimal? haulBuyPrice,
            decimal? hualSellUnitPrice, decimal? haulSellPrice, decimal? vatRate, decimal? quantity, decimal? totalPrice, decimal? tax, bool? taxInclusive, long? invoiceId, Transaction.CreditingType? creditingType, bool isSelfBillCredit, bool isPurchaseCredit, decimal? chUnitPrice, int? tradeContractItemId, string invoiceItemNotes, char? haulBuyUnitCode, char? haulSellUnitCode, decimal? costPPU, ZalroniaDataContext dc)
        {
            return CreateTransactionItem(transactionId, ticketId, type, itemType, user, accountId, addressId, notes, eventTimestamp,
            productId, unitId, outletId, supplierId, wasteTypeId, zoneId, customerOrderNo, productPrice, unitPrice, unitPriceOverride, hualBuyUnitPrice, haulBuyPrice,
            hualSellUnitPrice, haulSellPrice, vatRate, quantity, totalPrice, tax, taxInclusive, invoiceId, creditingType, isSelfBillCredit, isPurchaseCredit, chUnitPrice, tradeContractItemId, invoiceItemNotes, haulBuyUnitCode, haulSellUnitCode, costPPU, "", false, dc);
        }

        public static long? CreateTransactionItem(long? transactionId, long? ticketId, Transaction.EventType type,
           Transaction.ItemType itemType, string user, int? accountId, int? addressId, string notes, DateTime? eventTimestamp,
           int? productId, int? unitId, int? outletId, int? supplierId, int? wasteTypeId, int? zoneId, string customerOrderNo, decimal productPrice, decimal unitPrice, decimal? unitPriceOverride, decimal? hualBuyUnitPrice, decimal? haulBuyPrice,
           decimal? hualSellUnitPrice, decimal? haulSellPrice, decimal? vatRate, decimal? quantity, decimal? totalPrice, decimal? tax, bool? taxInclusive, long? invoiceId, Transaction.CreditingType? creditingType, bool isSelfBillCredit, bool isPurchaseCredit, decimal? chUnitPrice, int? tradeContractItemId, string invoiceItemNotes, char? haulBuyUnitCode, char? haulSellUnitCode, decimal? costPPU, string productFreeText, bool productFreeForm, ZalroniaDataContext dc)
        {
            // Packs every argument into the parameter object. Fields with no positional
            // counterpart, such as SBRunType, the weights, ExtReference1, the contained-in product
            // fields and overridePrice, stay null.
            var param = new CreateTransactionItemParameters
            {
                transactionId = transactionId,
                ticketId = ticketId,
                type = type,
                itemType = itemType,
                user = user,
                accountId = accountId,
                addressId = addressId,
                notes = notes,
                eventTimestamp = eventTimestamp,
                productId = productId,
                unitId = unitId,
                outletId = outletId,
                supplierId = supplierId,
                wasteTypeId = wasteTypeId,
                zoneId = zoneId,
                customerOrderNo = customerOrderNo,
                productPrice = productPrice,
                unitPrice = unitPrice,
                unitPriceOverride = unitPriceOverride,
                hualBuyUnitPrice = hualBuyUnitPrice,
                haulBuyPrice = haulBuyPrice,
                hualSellUnitPrice = hualSellUnitPrice,
                haulSellPrice = haulSellPrice,
                vatRate = vatRate,
                quantity = quantity,
                totalPrice = totalPrice,
                tax = tax,
                taxInclusive = taxInclusive,
                invoiceId = invoiceId,
                creditingType = creditingType,
                isSelfBillCredit = isSelfBillCredit,
                isPurchaseCredit = isPurchaseCredit,
                chUnitPrice = chUnitPrice,
                tradeContractItemId = tradeContractItemId,
                invoiceItemNotes = invoiceItemNotes,
                haulBuyUnitCode = haulBuyUnitCode,
                haulSellUnitCode = haulSellUnitCode,
                costPPU = costPPU,
                productFreeText = productFreeText,
                productFreeForm = productFreeForm
            };
            return CreateTransactionItem(param, dc);
        }

        /// <summary>
        /// Builds one item for the transaction in param.transactionId and fills it by param.type.
        /// It inserts and submits the item, then adds param.totalPrice to the parent header and
        /// submits again. Returns the new item Id, or null when anything throws; that failure is
        /// logged to TransactionExceptions without the email the header path sends.
        /// </summary>
        public static long? CreateTransactionItem(CreateTransactionItemParameters param, ZalroniaDataContext dc)
        {
            long? retValue = null;
            // Sign multiplier for the goods credit-note path: copied weights are multiplied by it,
            // so a net weight of 2.5 becomes -2.5.
            int completedCount = -1;
            try
            {
                // A null transactionId makes this cast throw, which lands in the catch and returns
                // null.
                var transItem = new TransactionItem
                {
                    TransactionId = (long)param.transactionId,
                    Created = DateTime.Now,
                    CreatedBy = param.user,
                    EventItemTypeId = (int)param.itemType,
                    LastModified = DateTime.Now,
                    LastModifiedBy = param.user
                };

                // Set basic company info
                var company = GetCompanyForTransactionItem(param.accountId, param.addressId, param.outletId, param.productId, dc);
                // The company comes from the settings-driven rules in
                // GetCompanyForTransactionItem; when nothing matches, the item keeps no company.
                if (company != null)
                {
                    transItem.CompanyId = company.Id;
                    transItem.CompanyCode = company.CompanyCode;
                }

                // BatchTicket, SkipTicket and unlisted types add nothing, so their item is
                // inserted with only the stamps, company and free-form fields.
                switch (param.type)
                {
                    case Transaction.EventType.BatchTicket:
                        break;
                    case Transaction.EventType.CreditNote:
                        // For credit notes, ticketId is the item being credited. Its fields are
                        // copied first, then the steps below overwrite prices, quantities, tax and
                        // notes.
                        if (param.ticketId != null)
                        {
                            CopyTransactionItemData(transItem, param.ticketId.Value, dc);
                        }
                        // A Rebate item type is restored after the copy, which replaced
                        // EventItemTypeId with the credited item's type; other item types keep the
                        // copied type.
                        if (param.itemType == Transaction.ItemType.Rebate)
                        {
                            transItem.EventItemTypeId = (int)Transaction.ItemType.Rebate;
                        }

                        transItem.InvoiceId = param.invoiceId;
                        // A missing crediting type is stored as Both.
                        if (param.creditingType == null)
                        {
                            transItem.CreditingType = (int)Transaction.CreditingType.Both;
                        }
                        else
                        {
                            transItem.CreditingType = (int)param.creditingType;
                        }
                        transItem.UnitPrice = param.unitPrice;
                        transItem.ProductPrice = param.productPrice;
                        transItem.UnitPriceOverride = param.unitPriceOverride;
                        transItem.CHUnitPrice = param.chUnitPrice;
                        // CHBuyPrice is the CH unit price times the requested quantity, worked out
                        // before the goods path negates the quantity: 1.2 times 5 gives 6.
                        if (transItem.CHUnitPrice != null && param.quantity != null)
                        {
                            transItem.CHBuyPrice = transItem.CHUnitPrice * param.quantity.Value;
                        }

                        // Money-only, self-bill and purchase credits zero the weights and keep the
                        // quantity positive. Every other credit takes the goods path below, which
                        // negates quantity and weights.
                        if (param.creditingType == Transaction.CreditingType.Money || param.isSelfBillCredit || param.isPurchaseCredit)
                        {
                            transItem.Tareweight = 0;
                            transItem.Grossweight = 0;
                            transItem.Netweight = 0;

                            // Purchase credits set both quantity fields and mark the item as a buy
                            // item with 'B'.
                            if (param.isPurchaseCredit)
                            {
                                transItem.Quantity = param.quantity;
                                transItem.CreditedQuantity = param.quantity;
                                transItem.ProductPriceBuyOrSell = 'B';
                            }
                            else if (param.isSelfBillCredit || param.isPurchaseCredit)
                            {
                                transItem.Quantity = param.quantity;
                            }
                            else
                            {
                                // Money-only credits record the amount in CreditedQuantity and set
                                // Quantity to 0, so nothing is credited as goods.
                                transItem.CreditedQuantity = param.quantity;
                                transItem.Quantity = 0;
                            }
                            transItem.TaxLiable = 0;

                            // The setting defaults to true when absent. Tax is the copied TaxRate
                            // times the quantity, so a TaxRate of 2 and quantity 5 give 10.
                            // Tax-inclusive items or a false setting get 0, and a null rate or
                            // quantity gives null.
                            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("moneyonlycreditnote_credittaxbyquantity", dc), true) && (!transItem.TaxInclusive.GetValueOrDefault()))
                            {
                                transItem.Tax = transItem.TaxRate * param.quantity;
                            }
                            else
                            {
                                transItem.Tax = 0;
                            }
                            // Credit totals are stored negative: 120 becomes -120, while a zero,
                            // negative or null total is kept as it is.
                            if (param.totalPrice > 0)
                            {
                                param.totalPrice = -param.totalPrice;
                            }
                            transItem.TotalPrice = param.totalPrice;
                        }
                        else
                        {
                            // Goods credits flip the copied weights; a missing weight counts as 0
                            // first.
                            transItem.Tareweight = (transItem.Tareweight ?? 0) * completedCount;
                            transItem.Grossweight = (transItem.Grossweight ?? 0) * completedCount;
                            transItem.Netweight = (transItem.Netweight ?? 0) * completedCount;
                            // Quantity is made negative the same way as totals, so 3 becomes -3; a
                            // null quantity becomes 0 on both quantity fields.
                            if (param.quantity > 0)
                            {
                                param.quantity = -param.quantity;
                            }
                            transItem.CreditedQuantity = (param.quantity ?? 0);
                            transItem.Quantity = (param.quantity ?? 0);
                            if (param.totalPrice > 0)
                            {
                                param.totalPrice = -param.totalPrice;
                            }
                            transItem.TotalPrice = param.totalPrice;
                            // Tax-inclusive items record only TaxLiable. Others set Tax and
                            // TaxLiable to the same signed amount, so -3 with a TaxRate of 2 gives
                            // -6; a null rate counts as 0.
                            if (transItem.TaxInclusive != null && transItem.TaxInclusive.Value)
                            {
                                transItem.TaxLiable = transItem.CreditedQuantity * (transItem.TaxRate ?? 0);
                            }
                            else
                            {
                                transItem.Tax = transItem.CreditedQuantity * (transItem.TaxRate ?? 0);
                                transItem.TaxLiable = transItem.Tax;
                            }
                        }
                        // Haulage prices are set only when a quantity was passed. Haul sell prices
                        // come from param unless the credit is self-bill or no haul sell unit
                        // price was given; in those cases both are zeroed.
                        if (param.quantity != null)
                        {
                            if (!(param.isSelfBillCredit) && param.hualSellUnitPrice != null)
                            {
                                transItem.HaulSellUnitPrice = param.hualSellUnitPrice;
                                transItem.HaulSellPrice = param.haulSellPrice;
                            }
                            else
                            {
                                transItem.HaulSellUnitPrice = 0;
                                transItem.HaulSellPrice = 0;
                            }
                            // Spreader self-bill runs clear the haul buy prices and carry
                            // unitPrice as the spreading rate. Otherwise the haul buy prices are
                            // replaced only when a unit price is passed, leaving the copied values
                            // in place. SBRunType is set only by callers that build the parameter
                            // object themselves.
                            if (param.isSelfBillCredit && param.SBRunType == SelfbillRunType.Spreader)
                            {
                                transItem.HaulBuyUnitPrice = null;
                                transItem.HaulBuyPrice = null;
                                transItem.SpreadingUnitRate = param.unitPrice;
                            }
                            else if (param.hualBuyUnitPrice != null)
                            {
                                transItem.HaulBuyUnitPrice = param.hualBuyUnitPrice;
                                transItem.HaulBuyPrice = param.haulBuyPrice;
                            }
                            // A self-bill credit of an item that had no sale total but a positive
                            // haul buy price credits no sale value, so its price fields are
                            // zeroed. Purchase credits are zeroed the same way. Here
                            // param.ticketId is the credited item's Id.
                            if (param.isSelfBillCredit && dc.TransactionItems.Where(a =>
                                    a.Id == param.ticketId &&
                                    (a.TotalPrice == null ||
                                    a.TotalPrice == 0) &&
                                    a.HaulBuyPrice != null &&
                                    a.HaulBuyPrice > 0).Any())
                            {
                                transItem.TotalPrice = 0;
                                transItem.UnitPrice = 0;
                                transItem.UnitPriceOverride = null;
                            }
                            else
                            {
                                if (param.isPurchaseCredit)
                                {
                                    transItem.TotalPrice = 0;
                                    transItem.UnitPrice = 0;
                                    transItem.UnitPriceOverride = null;
                                }
                            }
                            // Money credits price by CreditedQuantity, others by Quantity. With a
                            // ProductPrice of 10, a money credit of 4 gives 40, while a goods
                            // credit of 4, stored as -4, gives -40.
                            if (param.creditingType == Transaction.CreditingType.Money)
                            {
                                transItem.TotalProductPrice = (transItem.ProductPrice ?? 0) * (transItem.CreditedQuantity ?? 0);
                            }
                            else
                            {
                                transItem.TotalProductPrice = (transItem.ProductPrice ?? 0) * (transItem.Quantity ?? 0);
                            }
                        }
                        // overrideNotes wins when it has non-whitespace text; the overloads leave
                        // it null, so their notes argument is the one used.
                        if (!string.IsNullOrWhiteSpace(param.overrideNotes))
                        {
                            transItem.Notes = param.overrideNotes;
                        }
                        else
                        {
                            transItem.Notes = param.notes;
                        }

                        // Links the credit item back to the item it credits.
                        transItem.CreditTransactionItemId = param.ticketId;
                        break;
                    case Transaction.EventType.SkipTicket:
                        break;
                    case Transaction.EventType.AdditionalTransactionItem:
                        // Here ticketId names an existing item whose zone, area, invoice flags,
                        // TBC and purchase supplier are inherited. The new item's own product,
                        // outlet and prices come from param.
                        transItem.EventItemTypeId = (int)param.itemType;
                        var oldTransItem = dc.TransactionItems.FirstOrDefault(a => a.Id == param.ticketId);
                        if (oldTransItem != null)
                        {
                            transItem.ZoneId = oldTransItem.ZoneId;
                            transItem.ZoneCode = oldTransItem.ZoneCode;
                            transItem.ZoneDescription = oldTransItem.ZoneDescription;
                            transItem.CreateInvoice = oldTransItem.CreateInvoice;
                            transItem.CreateInvoiceSelfBill = oldTransItem.CreateInvoiceSelfBill;
                            transItem.TBC = oldTransItem.TBC;
                            transItem.AreaId = oldTransItem.AreaId;
                            transItem.AreaCode = oldTransItem.AreaCode;
                            transItem.AreaDescription = oldTransItem.AreaDescription;
                            transItem.PurchaseSupplierId = oldTransItem.PurchaseSupplierId;
                            transItem.PurchaseSupplierCode = oldTransItem.PurchaseSupplierCode;
                            transItem.PurchaseSupplierName = oldTransItem.PurchaseSupplierName;
                        }

                        transItem.Quantity = param.quantity;
                        transItem.VatRate = param.vatRate;

                        Product product = null;
                        if (param.productId != null)
                        {
                            product = ProductHelper.GetProductFromId((int)param.productId, dc);
                        }
                        // The VAT check reads the address of the existing item's transaction, so
                        // this type needs that item to exist; otherwise the resulting exception is
                        // logged and null is returned.
                        transItem.VatCode = VATCodeHelper.VatCodeExemptChecker(oldTransItem.Transaction.Address, product, null);

                        if (product != null)
                        {
                            transItem.ProductId = product.Id;
                            transItem.ProductCode = product.Code;
                            transItem.ProductDescription = product.Description;
                            transItem.SingleInvoiceType = product.SingleInvoiceType;
                            transItem.EWCCode = product.EWCCode != null ? product.EWCCode.Code : "";
                            if (product.ProductType != null)
                            {
                                transItem.ProductGroupId = product.ProductTypeId;
                                transItem.ProductGroupCode = product.ProductType.Code;
                                transItem.ProductGroupDesc = product.ProductType.Description;
                            }
                            if (product.TaxCode != null)
                            {
                                // The tax rate is looked up for the product's tax code at the
                                // event time, or now, and the outlet. TaxLiable is quantity times
                                // that rate, so 4 times 3 gives 12. Tax and TaxInclusive are taken
                                // from param as given, and only when a product was found.
                                transItem.TaxRate = FinanceHelper.GetTaxRate(null, product.TaxCode.Code, param.eventTimestamp != null ? ((DateTime)param.eventTimestamp) : DateTime.Now, param.outletId, dc);
                                transItem.TaxCode = product.TaxCode.Code;
                                transItem.TaxCodeId = product.TaxCodeId;
                                if (transItem.TaxRate != null)
                                {
                                    transItem.TaxLiable = transItem.Quantity * transItem.TaxRate;
                                }
                            }
                            transItem.TaxInclusive = param.taxInclusive;
                            transItem.Tax = param.tax;
                        }

                        // UOS
                        if (param.unitId != null)
                        {
                            var unitOfSale = UnitOfSaleHelper.GetUnitOfSaleFromId((int)param.unitId, dc);
                            if (unitOfSale != null)
                            {
                                transItem.UnitOfSaleCode = unitOfSale.Code;
                                transItem.UnitOfSaleDescription = unitOfSale.Description;
                            }
                        }

                        // Outlet
                        if (param.outletId != null)
                        {
                            var itemOutlet = OutletHelper.GetOutletFromId((int)param.outletId, dc);
                            if (itemOutlet != null)
                            {
                                transItem.Outlet = itemOutlet.Name;
                                transItem.OutletCode = itemOutlet.Code;
                                transItem.OutletId = (int)param.outletId;
                                // Location and activity fields are copied from the outlet only
                                // when it has them.
                                if (itemOutlet.Location != null)
                                {
                                    transItem.LocationId = itemOutlet.LocationId;
                                    transItem.LocationCode = itemOutlet.Location.Code;
                                    transItem.LocationDescription = itemOutlet.Location.Description;
                                }
                                if (itemOutlet.ActivityCode != null)
                                {
                                    transItem.ActivityId = itemOutlet.ActivityId;
                                    transItem.ActivityCode = itemOutlet.ActivityCode.Code;
                                    transItem.ActivityDescription = itemOutlet.ActivityCode.Description;
                                }
                            }
                        }

                        // Waste Type
                        if (param.wasteTypeId != null)
                        {
                            // wasteTypeId is a product id: the waste type fields take that
                            // product's code and description.
                            var wasteProduct = ProductHelper.GetProductFromId((int)param.wasteTypeId, dc);
                            if (wasteProduct != null)
                            {
                                transItem.WasteType = wasteProduct.Code;
                                transItem.WasteTypeDescription = wasteProduct.Description;
                            }
                        }
                        transItem.InvoiceId = param.invoiceId;

                        transItem.UnitPrice = param.unitPrice;
                        transItem.UnitPriceOverride = param.unitPriceOverride;
                        transItem.ProductPrice = param.productPrice;

                        // Haul units, prices and unit prices are taken as passed, nulls included,
                        // whereas the credit path keeps the copied values when none are passed.
                        transItem.HaulBuyUnit = param.haulBuyUnitCode;
                        transItem.HaulBuyPrice = param.haulBuyPrice;
                        transItem.HaulBuyUnitPrice = param.hualBuyUnitPrice;

                        transItem.HaulSellUnit = param.haulSellUnitCode;
                        transItem.HaulSellPrice = param.haulSellPrice;
                        transItem.HaulSellUnitPrice = param.hualSellUnitPrice;

                        transItem.CHUnitPrice = param.chUnitPrice;
                        if (transItem.CHUnitPrice != null && transItem.Quantity != null)
                        {
                            transItem.CHBuyPrice = transItem.CHUnitPrice * transItem.Quantity;
                        }
                        // TotalPrice is param.totalPrice as given, which is also added to the
                        // header afterwards. TotalProductPrice is null when either factor is null.
                        transItem.TotalPrice = param.totalPrice;
                        transItem.Notes = param.notes;
                        transItem.InvoiceNotes = param.invoiceItemNotes;
                        transItem.TotalProductPrice = transItem.ProductPrice * transItem.Quantity;
                        break;
                    case Transaction.EventType.SingleCharge:
                        // Single charges use unitPrice as both product and unit price;
                        // param.productPrice is not read here.
                        transItem.Quantity = param.quantity;
                        transItem.ProductPrice = param.unitPrice;
                        transItem.UnitPrice = param.unitPrice;
                        transItem.TotalPrice = param.totalPrice;
                        transItem.Notes = param.notes;
                        transItem.CustomerOrderNo = param.customerOrderNo;
                        transItem.ContractItemId = param.tradeContractItemId;
                        transItem.CHUnitPrice = param.chUnitPrice;
                        if (transItem.CHUnitPrice != null && transItem.Quantity != null)
                        {
                            transItem.CHBuyPrice = transItem.CHUnitPrice * transItem.Quantity;
                        }

                        // Trade contract
                        if (param.tradeContractItemId != null)
                        {
                            // A contract item stamps its contract references onto the parent
                            // header, loaded by transactionId. The sales rep comes from the
                            // contract item, else from the contract, else the header keeps its
                            // own. The contract item's order number replaces the header's only
                            // when it is non-empty.
                            var contractItem = dc.TradeContractItems.FirstOrDefault(a => a.Id == param.tradeContractItemId);
                            if (contractItem != null)
                            {
                                var contractTrans = dc.Transactions.FirstOrDefault(a => a.Id == param.transactionId);
                                if (contractTrans != null)
                                {
                                    if (!string.IsNullOrEmpty(contractItem.CustomerOrderNo))
                                    {
                                        contractTrans.ContractItemOrderNo = contractItem.CustomerOrderNo;
                                    }
                                    contractTrans.TradeContractId = contractItem.ContractId;
                                    contractTrans.TradeContractRef = contractItem.TradeContract.CustomerOrderRef;
                                    contractTrans.ManualContractNo = contractItem.TradeContract.ManuelContractRef;
                                    contractTrans.ContractOrderNo = contractItem.TradeContract.ContractNo;
                                    if (contractItem.SalesRep != null)
                                    {
                                        contractTrans.SalesRepId = contractItem.SalesRepId;
                                        contractTrans.SalesRepCode = contractItem.SalesRep.Code;
                                        contractTrans.SalesRepName = contractItem.SalesRep.Name;
                                    }
                                    else if (contractItem.TradeContract != null && contractItem.TradeContract.SalesRep != null)
                                    {
                                        contractTrans.SalesRepId = contractItem.TradeContract.SalesRepId;
                                        contractTrans.SalesRepCode = contractItem.TradeContract.SalesRep.Code;
                                        contractTrans.SalesRepName = contractItem.TradeContract.SalesRep.Name;
                                    }
                                }
                            }
                        }

                        // Account
                        if (param.accountId != null)
                        {
                            // The account sets CreateInvoice and the purchase supplier, and an
                            // account without a supplier clears the supplier fields. With no
                            // accountId, or an unknown one, CreateInvoice keeps its default.
                            var account = AccountHelper.GetAccountFromAccountId((int)param.accountId, dc);
                            if (account != null)
                            {
                                transItem.CreateInvoice = account.CreateInvoices;
                                if (account.Supplier != null)
                                {
                                    transItem.PurchaseSupplierId = account.Supplier.Id;
                                    transItem.PurchaseSupplierCode = account.Supplier.Code;
                                    transItem.PurchaseSupplierName = account.Supplier.Name;
                                }
                                else
                                {
                                    transItem.PurchaseSupplierId = null;
                                    transItem.PurchaseSupplierCode = null;
                                    transItem.PurchaseSupplierName = null;
                                }
                            }
                        }

                        // Product
                        Product product2 = null;
                        if (param.productId != null)
                        {
                            // Product, group and activity fields come from productId. product2 is
                            // reused for the VAT check further down and stays null when no product
                            // is found.
                            product2 = ProductHelper.GetProductFromId((int)param.productId, dc);
                            if (product2 != null)
                            {
                                transItem.ProductId = (int)param.productId;
                                transItem.ProductCode = product2.Code;
                                transItem.ProductDescription = product2.Description;
                                transItem.ProductCapacity = product2.Capacity;
                                transItem.SingleInvoiceType = product2.SingleInvoiceType;
                                if (product2.ProductType != null)
                                {
                                    transItem.ProductGroupId = product2.ProductTypeId;
                                    transItem.ProductGroupCode = product2.ProductType.Code;
                                    transItem.ProductGroupDesc = product2.ProductType.Description;
                                }
                                if (product2.ActivityCode != null)
                                {
                                    transItem.ActivityId = product2.ActivityCodeId;
                                    transItem.ActivityCode = product2.ActivityCode.Code;
                                    transItem.ActivityDescription = product2.ActivityCode.Description;
                                }
                            }
                        }

                        // Outlet
                        Outlet outlet = null;
                        if (param.outletId != null)
                        {
                            outlet = OutletHelper.GetOutletFromId((int)param.outletId, dc);
                            if (outlet != null)
                            {
                                transItem.OutletId = (int)param.outletId;
                                transItem.OutletCode = outlet.Code;
                                transItem.Outlet = outlet.Name;
                                if (outlet.Location != null)
                                {
                                    transItem.LocationId = outlet.LocationId;
                                    transItem.LocationCode = outlet.Location.Code;
                                    transItem.LocationDescription = outlet.Location.Description;
                                }
                            }
                        }

                        // UOS
                        if (param.unitId != null)
                        {
                            var unitOfSale = UnitOfSaleHelper.GetUnitOfSaleFromId((int)param.unitId, dc);
                            if (unitOfSale != null)
                            {
                                transItem.UnitOfSaleCode = unitOfSale.Code;
                                transItem.UnitOfSaleDescription = unitOfSale.Description;
                            }
                        }


                        // Waste type
                        if (param.wasteTypeId != null)
                        {
                            var product3 = ProductHelper.GetProductFromId((int)param.wasteTypeId, dc);
                            if (product3 != null)
                            {
                                transItem.WasteType = product3.Code;
                                transItem.WasteTypeDescription = product3.Description;
                            }
                        }

                        // GetZoneFromId receives a possibly null zoneId; zone fields are filled
                        // only when a zone comes back.
                        var zone = ZoneHelper.GetZoneFromId(param.zoneId, dc);
                        if (zone != null)
                        {
                            transItem.ZoneId = param.zoneId;
                            transItem.ZoneCode = zone.Code;
                            transItem.ZoneDescription = zone.Description;
                        }

                        // VAT needs an address: without addressId, no VAT code or rate is set. The
                        // rate date is the date part of the event timestamp, or today.
                        if (param.addressId != null)
                        {
                            transItem.VatCode = VATCodeHelper.VatCodeExemptChecker(AddressHelper.GetAddressFromAddressId((int)param.addressId, dc), product2, null);
                            transItem.VatRate = FinanceHelper.GetVatRate(null, transItem.VatCode, param.eventTimestamp != null ? ((DateTime)param.eventTimestamp).Date : DateTime.Now.Date, dc);

                        }

                        // The cost total is cost per unit times quantity, with nulls as 0: 2.5
                        // times 4 gives 10.
                        transItem.TotalCostPrice = (param.costPPU ?? 0) * (transItem.Quantity ?? 0);

                        // TotalProductPrice stays null when the quantity is null.
                        transItem.TotalProductPrice = transItem.ProductPrice * transItem.Quantity;
                        transItem.InvoiceNotes = param.invoiceItemNotes;
                        // The contained-in product, skip collected number, weights and external
                        // reference come only from param fields that the positional overloads
                        // never set, so they are filled only for callers that build the parameter
                        // object directly.
                        transItem.ContainedInProductCode = param.containedInProductCode;
                        transItem.ContainedInProductDescription = param.containedInProductDescription;

                        transItem.SkipCollectedNo = param.SkipCollectedNo;
                        transItem.Grossweight = param.GrossWeight;
                        transItem.Tareweight = param.TareWeight;
                        transItem.Netweight = param.NettWeight;
                        transItem.ExternalRef1 = param.ExtReference1;

                        break;
                    default:
                        break;
                }
                // The free-form product fields apply to every event type, after the switch.
                transItem.ProductFreeForm = param.productFreeForm;
                transItem.ProductFreeFormText = param.productFreeText;
                // This first submit gives the item its Id and its Transaction link, which the
                // header update after it relies on.
                dc.TransactionItems.InsertOnSubmit(transItem);
                dc.SubmitChanges();
                // Update transaction Header with extra Cost
                transItem.Transaction.TotalPrice = (transItem.Transaction.TotalPrice ?? 0) + (param.totalPrice ?? 0);
                // The header total grows by param.totalPrice, with null as 0. A header at 200 and
                // a credit total of -120 give 80. The item's own TotalPrice is not consulted.
                dc.SubmitChanges();


                // Portal sync needs the header's account to be web-enabled and the portal enabled
                // in app config; the one-object setting defaults to true.
                if (transItem.Transaction.Account != null && transItem.Transaction.Account != null && transItem.Transaction.Account.WebEnabled
                    && AppConfig.Value.WebPortalEnabled)
                {
                    // Send the trans item for sync with the management portal
                    bool staticAsOne = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportal_senddataasoneobject", dc), true);
                    WebPortalHelper.SendTransactionItem(transItem.Id, false, param.user, staticAsOne, dc);
                }
                retValue = transItem.Id;
            }
            catch (Exception ex)
            {
                // The failure is logged with the ticket id, type and notes through a second
                // context on the same connection, so dc's failed changes are not resubmitted with
                // it. Unlike LogTransactionException, this sends no email and records no stack
                // trace.
                var exLog = new TransactionException();
                exLog.TransactionTimestamp = DateTime.Now;
                exLog.LookUpId = param.ticketId.ToString();
                exLog.EventTypeId = (int)param.type;
                exLog.Exception = ex.Message + ex.Source;
                exLog.Notes = param.notes;
                var dc2 = new ZalroniaDataContext(dc.Connection);
                dc2.TransactionExceptions.InsertOnSubmit(exLog);
                dc2.SubmitChanges();
            }
            return retValue;
        }
        #endregion

        #region functions
        public static string GetCompanyCodeFromTransItemId(long id, ZalroniaDataContext dc)
        {
            // Returns null when the item is missing or deleted.
            return dc.TransactionItems.Where(a => a.Deleted == false && a.Id == id).Select(a => a.CompanyCode).FirstOrDefault();
        }
        /// <summary>
        /// Company rules in order: when the override setting is on, try address, outlet and product
        /// together. If that finds nothing, use the outlet when retrievecompanyviaselectedoutlet is
        /// on, which is the default, else the account when accountId is set. For example, both
        /// settings off with a null accountId returns null.
        /// </summary>
        public static Company GetCompanyForTransactionItem(int? accountId, int? addressId, int? outletId, int? productId, ZalroniaDataContext dc)
        {
            Company company = null;
            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("multicompanyenablecompanybyaddressoutletproductoverride", dc)))
            {
                company = CompanyHelper.GetCompanyByAddressOutletWaste(addressId, outletId, productId, dc);
            }

            bool labelDataViaOutlet = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("retrievecompanyviaselectedoutlet", dc), true);
            if (company == null)
            {
                if (labelDataViaOutlet) // company retrieval via outlet
                {
                    company = CompanyHelper.GetCompanyFromOutletId(outletId, dc);
                }
                else
                {
                    if (accountId != null) // company retrieval via account
                    {
                        company = AccountHelper.GetCompanyFromAccountId((int)accountId, dc);
                    }
                }

            }
            return company;
        }
        public static List<long> GetTransItemIdsForAccountFromList(int? id, long[] selectedIds, ZalroniaDataContext dc)
        {
            // Filters selectedIds down to items whose transaction belongs to account id; deleted
            // items are not excluded.
            return dc.TransactionItems.Where(a => selectedIds.Contains(a.Id) && a.Transaction.Account.Id == id).Select(a => a.Id).ToList();
        }
        public static void CopyTransactionData(Zalronia.DataBase.Transaction transNew, long transOld, bool copyTicketNo, ZalroniaDataContext dc, string user = "")
        {
            // Copies header fields from transaction transOld onto transNew without touching its
            // items, Id or Deleted flag. Creation and modification stamps are reset to now and
            // user, and TicketNo is copied only when copyTicketNo is true. A missing source leaves
            // transNew unchanged.
            var old = dc.Transactions.FirstOrDefault(a => a.Id == transOld);
            if (old != null)
            {
                transNew.AccountAddressName = old.AccountAddressName;
                transNew.AccountAddress1 = old.AccountAddress1;
                transNew.AccountAddress2 = old.AccountAddress2;
                transNew.AccountAddress3 = old.AccountAddress3;
                transNew.AccountAddress4 = old.AccountAddress4;
                transNew.AccountCode = old.AccountCode;
                transNew.AccountCounty = old.AccountCounty;
                transNew.AccountId = old.AccountId;
                transNew.AccountName = old.AccountName;
                transNew.AccountPostcode = old.AccountPostcode;
                transNew.AccountRef = old.AccountRef;
                transNew.AccountTown = old.AccountTown;
                transNew.AddressId = old.AddressId;
                transNew.AddressInvoiceGroupType = old.AddressInvoiceGroupType;
                transNew.CashSale = old.CashSale;
                transNew.CollectionAddressNo = old.CollectionAddressNo;
                transNew.CollectionAddress1 = old.CollectionAddress1;
                transNew.CollectionAddress2 = old.CollectionAddress2;
                transNew.CollectionAddress3 = old.CollectionAddress3;
                transNew.CollectionAddress4 = old.CollectionAddress4;
                transNew.CollectionAddressName = old.CollectionAddressName;
                transNew.CollectionCounty = old.CollectionCounty;
                transNew.CollectionId = old.CollectionId;
                transNew.CollectionPostcode = old.CollectionPostcode;
                transNew.CollectionTown = old.CollectionTown;
                transNew.ContactName = old.ContactName;
                transNew.ContactTel = old.ContactTel;
                transNew.ContractInvoiceType = old.ContractInvoiceType;
                transNew.ContractItemOrderNo = old.ContractItemOrderNo;
                transNew.ContractOrderNo = old.ContractOrderNo;
                transNew.CustomerOrderNo = old.CustomerOrderNo;
                transNew.Entry = old.Entry;
                transNew.EventTypeId = old.EventTypeId;
                transNew.EWCCode = old.EWCCode;
                transNew.ExcemptNo = old.ExcemptNo;
                transNew.EventTimestamp = old.EventTimestamp;
                transNew.ExceptionText = old.ExceptionText;
                transNew.HaulierId = old.HaulierId;
                transNew.HaulierCode = old.HaulierCode;
                transNew.HaulierName = old.HaulierName;
                transNew.HaulierRef = old.HaulierRef;
                transNew.HaulierInternal = old.HaulierInternal;
                transNew.HaulierSelfBilled = old.HaulierSelfBilled;
                transNew.SupplierFromInvoiceName = old.SupplierFromInvoiceName;
                transNew.SupplierFromName = old.SupplierFromName;
                transNew.SupplierFromId = old.SupplierFromId;
                transNew.SupplierFromTicketNo = old.SupplierFromTicketNo;
                transNew.InSuspension = old.InSuspension;
                transNew.InSuspensionStillInvoice = old.InSuspensionStillInvoice;
                transNew.Latitude = old.Latitude;
                transNew.Longitude = old.Longitude;
                transNew.OnStop = old.OnStop;
                transNew.SicCode = old.SicCode;
                transNew.TimeOffSite = old.TimeOffSite;
                transNew.TimeOnSite = old.TimeOnSite;
                transNew.TotalPrice = old.TotalPrice;
                transNew.TradeContractId = old.TradeContractId;
                transNew.TradeContractRef = old.TradeContractRef;
                transNew.VehicleDriver = old.VehicleDriver;
                transNew.VehicleReg = old.VehicleReg;
                transNew.VehicleId = old.VehicleId;
                transNew.TipOutletCode = old.TipOutletCode;
                transNew.TipOutletId = old.TipOutletId;
                transNew.TippTicketNo = old.TippTicketNo;
                transNew.NotesMobile = old.NotesMobile;
                transNew.NotesWeighbridge = old.NotesWeighbridge;
                transNew.SmallNotes = old.SmallNotes;
                transNew.Notes = old.Notes;
                transNew.HasParsedThroughWeighbridge = old.HasParsedThroughWeighbridge;
                transNew.FromEmployeeSignature = old.FromEmployeeSignature;
                transNew.FromEmployeeSignatureSignedBy = old.FromEmployeeSignatureSignedBy;
                transNew.FromOtherSignature = old.FromOtherSignature;
                transNew.FromOtherSignatureSignedBy = old.FromOtherSignatureSignedBy;
                transNew.ToEmployeeSignature = old.ToEmployeeSignature;
                transNew.ToEmployeeSignatureSignedBy = old.ToEmployeeSignatureSignedBy;
                transNew.ToOtherSignature = old.ToOtherSignature;
                transNew.ToOtherSignatureSignedBy = old.ToOtherSignatureSignedBy;
                transNew.BatchId = old.BatchId;
                transNew.BatchTicketId = old.BatchTicketId;
                transNew.MaterialTicketId = old.MaterialTicketId;
                transNew.MaterialOrderId = old.MaterialOrderId;
                transNew.SkipTicketId = old.SkipTicketId;
                transNew.SkipOrderId = old.SkipOrderId;
                transNew.WeighbridgeTicketId = old.WeighbridgeTicketId;
                transNew.WasteAnalysisViaSkipJobSystem = old.WasteAnalysisViaSkipJobSystem;
                transNew.WasteAnalysisViaStandaloneSystem = old.WasteAnalysisViaStandaloneSystem;
                transNew.WasteTypeConfCode = old.WasteTypeConfCode;
                transNew.WasteTypeConfDesc = old.WasteTypeConfDesc;
                transNew.WebEnabled = old.WebEnabled;
                transNew.Cancelled = old.Cancelled;
                transNew.CancelledReason = old.CancelledReason;
                transNew.CarrierId = old.CarrierId;
                transNew.Broker = old.Broker;
                transNew.ProjectPhaseId = old.ProjectPhaseId;
                transNew.ProjectPhaseCode = old.ProjectPhaseCode;
                transNew.ProjectPhaseDescription = old.ProjectPhaseDescription;
                transNew.ProjectPhaseSmartWasteId = old.ProjectPhaseSmartWasteId;
                transNew.ThirdPartyContractNo = old.ThirdPartyContractNo;
                transNew.LastModified = DateTime.Now;
                transNew.LastModifiedBy = user;
                transNew.Created = DateTime.Now;
                transNew.CreatedBy = user;
                transNew.LicenceNumber = old.LicenceNumber;
                if (copyTicketNo)
                {
                    transNew.TicketNo = old.TicketNo;
                }
            }
        }

        public static string GetTicketNoFromAccountAndItems(int? id, long[] selectedIds, ZalroniaDataContext dc)
        {
            // Returns the ticket number of the first matching item's transaction, or null when
            // none of the ids belong to the account.
            return dc.TransactionItems.Where(a => selectedIds.Contains(a.Id) && a.Transaction.Account.Id == id).Select(a => a.Transaction.TicketNo).FirstOrDefault();
        }

        public static DateTime GetLatestEventTimeStampDate(List<long> itemIds, ZalroniaDataContext dc)
        {

            // Event timestamps are read into memory and sorted there. If no item matches, or any
            // timestamp is null, reading .Value throws.
            return dc.TransactionItems.Where(a => itemIds.Contains(a.Id)).Select(a => a.Transaction.EventTimestamp).ToList().OrderByDescending(a => a.Value).FirstOrDefault().Value;
        }
        public static DateTime GetEarliestEventTimeStampDate(List<long> itemIds, ZalroniaDataContext dc)
        {
            // Mirror of the latest-date lookup, sorted ascending, with the same throwing cases.
            return dc.TransactionItems.Where(a => itemIds.Contains(a.Id)).Select(a => a.Transaction.EventTimestamp).ToList().OrderBy(a => a.Value).FirstOrDefault().Value;
        }

        public static void CopyTransactionItemData(TransactionItem transItemNew, long transItemOld, ZalroniaDataContext dc)
        {
            // Copies item fields from item transItemOld onto transItemNew and recomputes
            // CHBuyPrice from the copied CH unit price and quantity. Invoice links,
            // CreditedQuantity, the deletion flag and stamps are not copied. A missing source
            // leaves transItemNew unchanged.
            var old = dc.TransactionItems.FirstOrDefault(a => a.Id == transItemOld);
            if (old != null)
            {
                transItemNew.EventItemTypeId = old.EventItemTypeId;
                transItemNew.AreaCode = old.AreaCode;
                transItemNew.AreaDescription = old.AreaDescription;
                transItemNew.AreaId = old.AreaId;
                transItemNew.Grossweight = old.Grossweight;
                transItemNew.Netweight = old.Netweight;
                transItemNew.LocationCode = old.LocationCode;
                transItemNew.LocationDescription = old.LocationDescription;
                transItemNew.LocationId = old.LocationId;
                transItemNew.Outlet = old.Outlet;
                transItemNew.OutletCode = old.OutletCode;
                transItemNew.OutletId = old.OutletId;
                transItemNew.ProductCapacity = old.ProductCapacity;
                transItemNew.ProductCode = old.ProductCode;
                transItemNew.ProductDescription = old.ProductDescription;
                transItemNew.ProductId = old.ProductId;
                transItemNew.Quality = old.Quality;
                transItemNew.Quantity = old.Quantity;
                transItemNew.Tonnes = old.Tonnes;
                transItemNew.Tareweight = old.Tareweight;
                transItemNew.UnitOfSaleCode = old.UnitOfSaleCode;
                transItemNew.UnitOfSaleDescription = old.UnitOfSaleDescription;
                transItemNew.ProductPrice = old.ProductPrice;
                transItemNew.ProductPriceBuyOrSell = old.ProductPriceBuyOrSell;
                transItemNew.UnitPrice = old.UnitPrice;
                transItemNew.UnitPriceOverride = old.UnitPriceOverride;
                transItemNew.Volume = old.Volume;
                transItemNew.WasteType = old.WasteType;
                transItemNew.WasteTypeDescription = old.WasteTypeDescription;
                transItemNew.ZoneCode = old.ZoneCode;
                transItemNew.ZoneDescription = old.ZoneDescription;
                transItemNew.ZoneId = old.ZoneId;
                transItemNew.HaulBuyUnit = old.HaulBuyUnit;
                transItemNew.HaulBuyUnitPrice = old.HaulBuyUnitPrice;
                transItemNew.HaulBuyPrice = old.HaulBuyPrice;
                transItemNew.HaulSellUnitPrice = old.HaulSellUnitPrice;
                transItemNew.HaulSellPrice = old.HaulSellPrice;
                transItemNew.HaulSellUnit = old.HaulSellUnit;
                transItemNew.Tax = old.Tax;
                transItemNew.TaxCode = old.TaxCode;
                transItemNew.TaxCodeId = old.TaxCodeId;
                transItemNew.TaxInclusive = old.TaxInclusive;
                transItemNew.TaxLiable = old.TaxLiable;
                transItemNew.TaxRate = old.TaxRate;
                transItemNew.VatCode = old.VatCode;
                transItemNew.VatRate = old.VatRate;
                transItemNew.ActivityCode = old.ActivityCode;
                transItemNew.ActivityDescription = old.ActivityDescription;
                transItemNew.ActivityId = old.ActivityId;
                transItemNew.CreateInvoice = old.CreateInvoice;
                transItemNew.EWCCode = old.EWCCode;
                transItemNew.TippNett = old.TippNett;
                transItemNew.Notes = old.Notes;
                transItemNew.Signature1 = old.Signature1;
                transItemNew.Signature1SignedBy = old.Signature1SignedBy;
                transItemNew.Signature2 = old.Signature2;
                transItemNew.Signature2SignedBy = old.Signature2SignedBy;
                transItemNew.QuantityRequired = old.QuantityRequired;
                transItemNew.TareDateTime = old.TareDateTime;
                transItemNew.GrossDateTime = old.GrossDateTime;
                transItemNew.TareType = old.TareType;
                transItemNew.GrossType = old.GrossType;
                transItemNew.ProductGroupId = old.ProductGroupId;
                transItemNew.ProductGroupDesc = old.ProductGroupDesc;
                transItemNew.ProductGroupCode = old.ProductGroupCode;
                transItemNew.CompanyId = old.CompanyId;
                transItemNew.CompanyCode = old.CompanyCode;
                transItemNew.CHUnitPrice = old.CHUnitPrice;
                transItemNew.TotalProductPrice = old.TotalProductPrice;
                transItemNew.OriginalUnitPrice = old.OriginalUnitPrice;
                if (transItemNew.CHUnitPrice != null && transItemNew.Quantity != null)
                {
                    transItemNew.CHBuyPrice = transItemNew.CHUnitPrice * transItemNew.Quantity;
                }
                transItemNew.PurchaseSupplierId = old.PurchaseSupplierId;
                transItemNew.PurchaseSupplierCode = old.PurchaseSupplierCode;
                transItemNew.PurchaseSupplierName = old.PurchaseSupplierName;
                transItemNew.CreateInvoiceSelfBill = old.CreateInvoiceSelfBill;
                transItemNew.CreateSpreaderSelfBill = old.CreateSpreaderSelfBill;
                transItemNew.SpreadingSupplierId = old.SpreadingSupplierId;
                transItemNew.SpreadingUnitRate = old.SpreadingUnitRate;
                transItemNew.CreateInvoicePurchase = old.CreateInvoicePurchase;
            }
        }
        public static void CopyTransactionItemComponentData(TransactionItemComponent transItemNew, TransactionItemComponent itemOld)
        {

            // Copies a component including its audit stamps and Deleted flag, so the copy keeps
            // the original's creation details; a null itemOld leaves the target untouched.
            if (itemOld != null)
            {
                transItemNew.Calculated = itemOld.Calculated;
                transItemNew.Cost = itemOld.Cost;
                transItemNew.Created = itemOld.Created;
                transItemNew.CreatedBy = itemOld.CreatedBy;
                transItemNew.Deleted = itemOld.Deleted;
                transItemNew.Description = itemOld.Description;
                transItemNew.LastModified = itemOld.LastModified;
                transItemNew.LastModifiedBy = itemOld.LastModifiedBy;
                transItemNew.Name = itemOld.Name;
                transItemNew.ProductId = itemOld.ProductId;
                transItemNew.Quantity = itemOld.Quantity;
                transItemNew.RecycledAmount = itemOld.RecycledAmount;
                transItemNew.RecycledPercentage = itemOld.RecycledPercentage;
                transItemNew.Recyle = itemOld.Recyle;
                transItemNew.Sell = itemOld.Sell;
                transItemNew.UnitOfSaleCode = itemOld.UnitOfSaleCode;
                transItemNew.UnitOfSaleDescription = itemOld.UnitOfSaleDescription;
                transItemNew.ValueOf = itemOld.ValueOf;
            }
        }
        public static void CopyTransactionAssociatedTicketNo(long newTransId, TransactionAssociatedTicketNo transItemNew, TransactionAssociatedTicketNo transItemOld)
        {
            // Re-points a ticket number entry at newTransId while keeping the original's stamps
            // and Deleted flag; transItemOld must not be null.
            transItemNew.TransactionId = newTransId;
            transItemNew.Created = transItemOld.Created;
            transItemNew.CreatedBy = transItemOld.CreatedBy;
            transItemNew.Deleted = transItemOld.Deleted;
            transItemNew.LastModified = transItemOld.LastModified;
            transItemNew.LastModifiedBy = transItemOld.LastModifiedBy;
            transItemNew.Location = transItemOld.Location;
            transItemNew.Value = transItemOld.Value;
            transItemNew.LocationType = transItemOld.LocationType;
            transItemNew.MaterialJobItemId = transItemOld.MaterialJobItemId;
        }
        public static void DeleteBulk(DateTime? fromDate, DateTime? toDate,
            string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore)
        {
            // Soft-deletes non-deleted transactions created within the range, together with their
            // live items and components. A null bound leaves that side open, so two nulls mark
            // every live transaction deleted; both bounds are inclusive.
            var oldTrans = dc.Transactions.Where(a => a.Deleted == false
                && (fromDate != null ? a.Created >= fromDate : true)
                && (toDate != null ? a.Created <= toDate : true));
            foreach (var itemOLD in oldTrans)
            {
                // Mark trans as deleted
                itemOLD.LastModified = DateTime.Now;
                itemOLD.LastModifiedBy = user;
                itemOLD.Deleted = true;
                // then all associated items
                foreach (var itemOldItem in itemOLD.TransactionItems.Where(a => a.Deleted == false))
                {
                    itemOldItem.LastModified = DateTime.Now;
                    itemOldItem.LastModifiedBy = user;
                    itemOldItem.Deleted = true;

                    // then all associated item component types
                    foreach (var itemOldCompType in itemOldItem.TransactionItemComponents.Where(a => a.Deleted == false))
                    {
                        itemOldCompType.LastModified = DateTime.Now;
                        itemOldCompType.LastModifiedBy = user;
                        itemOldCompType.Deleted = true;
                    }
                }
                // Each transaction is submitted on its own before its portal push, so earlier ones
                // stay deleted if a later push throws.
                dc.SubmitChanges();
                if (itemOLD.Account != null && itemOLD.Account.WebEnabled && AppConfig.Value.WebPortalEnabled)  WebPortalHelper.SendTransaction(itemOLD.Id, false, user, dc, dcStore);
            }
        }
        public static void DeleteTransactionItem(long id,
            int? reasonId, string deleteNotes, string user,
            ZalroniaDataContext dc)
        {
            // Only a live, uninvoiced item can be deleted; an invoiced or unknown id does nothing,
            // not even a log entry.
            var item = dc.TransactionItems.Where(a => a.Deleted == false
                && a.InvoiceId == null
                && a.Id == id).FirstOrDefault();
            if (item != null)
            {
                item.Deleted = true;
                item.LastModified = DateTime.Now;
                item.LastModifiedBy = user;
                dc.SubmitChanges();

                // When this was the last live item, the transaction is soft-deleted as well.
                var itemCount = item.Transaction.TransactionItems.Where(x => x.Deleted == false).Count();
                if (itemCount == 0)
                {
                    item.Transaction.Deleted = true;
                    item.Transaction.LastModified = DateTime.Now;
                    item.Transaction.LastModifiedBy = user;
                    dc.SubmitChanges();
                }

                // Portal sync needs an account on the transaction, the transaction's WebEnabled
                // flag and the app config switch.
                if (item.Transaction.Account != null && item.Transaction.WebEnabled && AppConfig.Value.WebPortalEnabled)
                {
                    // Send the trans item for sync with the management portal
                    bool staticAsOne = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportal_senddataasoneobject", dc), true);
                    WebPortalHelper.SendTransactionItem(item.Id, false, user, staticAsOne, dc);
                }
                // The reason id and notes are written into the log text together with the ticket
                // number.
                LoggedDataHelper.Log(LogAction.Delete, "Transaction item deleted " + item.Transaction.TicketNo + ", ReasonId: " + reasonId + ", Notes: " + deleteNotes, item.Transaction.AccountId, item.Transaction.AddressId, item.Transaction.TicketNo.ToString(), LogType.Trans, dc);
            }
        }
        public static void UpdateInQueryTransactionItem(long id,
            int? reasonId, string notes, string user,
            ZalroniaDataContext dc)
        {
            // Marks a live, uninvoiced item as in query with reason, notes, time and user, then
            // logs it; other ids are ignored.
            var item = dc.TransactionItems.Where(a => a.Deleted == false
               && a.InvoiceId == null
               && a.Id == id).FirstOrDefault();
            if (item != null)
            {
                item.InQueryNotes = notes;
                item.InQueryTypeId = reasonId;
                item.InQueryActivated = DateTime.Now;
                item.InQueryActivatedBy = user;
                item.LastModified = DateTime.Now;
                item.LastModifiedBy = user;
                dc.SubmitChanges();

                LoggedDataHelper.Log(LogAction.Update, "Transaction item In Query updated " + item.Transaction.TicketNo + ", ReasonId: " + reasonId + ", Notes: " + notes, item.Transaction.AccountId, item.Transaction.AddressId, item.Transaction.TicketNo.ToString(), LogType.Trans, dc);
            }
        }
        public static void DeleteUnInvoicedTransactions(int? accountId, int? addressId,
            string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore)
        {
            // Soft-deletes live, uninvoiced items and their whole transactions. Each id test
            // yields false when its id is null, so an item matches only when both ids are given
            // and both match; with either id null, nothing is deleted.
            if (accountId != null || addressId != null)
            {
                var transItems = dc.TransactionItems.Where(a => a.Deleted == false
                    && a.InvoiceId == null
                    && (accountId != null ? a.Transaction.AccountId == accountId : false)
                    && (addressId != null ? a.Transaction.AddressId == addressId : false));
                foreach (var item in transItems)
                {
                    item.LastModified = DateTime.Now;
                    item.LastModifiedBy = user;
                    item.Deleted = true;
                    item.Transaction.LastModified = DateTime.Now;
                    item.Transaction.LastModifiedBy = user;
                    item.Transaction.Deleted = true;
                    // Submits once per item, so a transaction with several items is marked again
                    // and pushed to the portal once per item.
                    dc.SubmitChanges();
                    if (item.Transaction.Account != null && item.Transaction.Account.WebEnabled && AppConfig.Value.WebPortalEnabled) WebPortalHelper.SendTransaction(item.Transaction.Id, false, user, dc, dcStore);
                }
            }
        }
        public static void SaveModificationEntry(long transactionId, string user, ZalroniaDataContext dc)
        {
            // Records who changed the item and when. The transactionId argument is stored as
            // TransactionItemId, and the callers here pass an item Id. The submit saves the whole
            // context, so any pending edits in dc are saved with it.
            var mod = new TransactionModified()
            {
                Date = DateTime.Now,
                User = user,
                TransactionItemId = transactionId
            };
            dc.TransactionModifieds.InsertOnSubmit(mod);
            dc.SubmitChanges();
        }
        public static void UpdateCreateInvoicesFlag(int accountId, bool createInvoices, bool inclBuyTrans, DateTime? fromDate, DateTime? toDate,
            string user, ZalroniaDataContext dc)
        {
            // Moving toDate on one day and comparing with < makes the end day inclusive: a toDate
            // of the 10th at midnight keeps items up to midnight starting the 11th.
            if (toDate.HasValue)
            {
                toDate = toDate.Value.AddDays(1);
            }
            // Targets the account's live, uninvoiced items in the event-date range. Buy items
            // marked 'B' are skipped unless inclBuyTrans is true. Each change is logged with its
            // old and new value, and one submit saves them all.
            var transItems = dc.TransactionItems.Where(a => a.Deleted == false
                    && a.InvoiceId.HasValue == false
                    && a.Transaction.AccountId == accountId
                    && (inclBuyTrans ? true : a.ProductPriceBuyOrSell != 'B')
                    && (fromDate != null ? a.Transaction.EventTimestamp >= fromDate : true)
                    && (toDate != null ? a.Transaction.EventTimestamp < toDate : true));
            foreach (var transItem in transItems)
            {
                bool old = transItem.CreateInvoice;
                transItem.CreateInvoice = createInvoices;
                transItem.LastModified = DateTime.Now;
                transItem.LastModifiedBy = user;
                LoggedDataHelper.LogValue(LogTableType.TransItem, transItem.Id.ToString(), "Create Invoices by account", old ? "Yes" : "No", createInvoices ? "Yes" : "No", user, dc);
            }
            dc.SubmitChanges();
            LoggedDataHelper.Log(LogAction.Update, "Account switched create invoice to " + createInvoices.ToString(), accountId, null, "", LogType.Account, dc);
        }
        public static void UpdateNotInvoicedInvoiceTypes(int contractId, int contractInvoiceTypeId, ZalroniaDataContext dc)
        {
            // Contract invoice types copy the type id and its frequency text onto each uninvoiced
            // item's transaction; other types clear both. A transaction with several items is set
            // once per item with the same values.
            bool IsContractInvoice = FenbeNia.Invoice.InvoiceBase.IsContractInvoice(contractInvoiceTypeId);
            string type = FenbeNia.Invoice.InvoiceBase.GetInvoiceFrequencyType(contractInvoiceTypeId);
            var transItems = dc.TransactionItems.Where(t => t.Deleted == false 
                                                           && t.InvoiceId.HasValue == false
                                                           && t.Transaction.TradeContractId != null
                                                           && t.Transaction.TradeContractId.Value == contractId);

            foreach (var transItem in transItems)
            {
                if (IsContractInvoice)
                {
                    transItem.Transaction.ContractInvoiceType = type;
                    transItem.Transaction.ContractInvoiceTypeId = contractInvoiceTypeId;
                }
                else
                {
                    transItem.Transaction.ContractInvoiceType = "";
                    transItem.Transaction.ContractInvoiceTypeId = null;
                }
            }
            dc.SubmitChanges();
        }
        public static Transaction.EventType GetEventTypeAsType(string type)
        {
            // Maps display names to event types by exact, case-sensitive match; unknown text,
            // including null, yields BatchTicket.
            switch (type)
            {
                case "Batch Ticket":
                    return Transaction.EventType.BatchTicket;
                case "Single Charge":
                    return Transaction.EventType.SingleCharge;
                case "Credit Note":
                    return Transaction.EventType.CreditNote;
                case "Skip Ticket":
                    return Transaction.EventType.SkipTicket;
                case "Material Ticket":
                    return Transaction.EventType.MaterialTicket;
                case "Trade Collection":
                    return Transaction.EventType.TradeCollection;
                case "Weighbridge Ticket":
                    return Transaction.EventType.WeighbridgeTicket;
                case "Additional Transaction Item":
                    return Transaction.EventType.AdditionalTransactionItem;
                case "Single Collection Completion":
                    return Transaction.EventType.SingleCollectionCompletion;
                case "Bin Completion":
                    return Transaction.EventType.BinCompletion;
                case "Bin Completion Overweight":
                    return Transaction.EventType.BinCompletionOverweight;
                case "Bin Completion Charge":
                    return Transaction.EventType.BinCompletionCharge;
                case "Duty of Care":
                    return Transaction.EventType.DutyofCare;
                case "Empty Bin Charge":
                    return Transaction.EventType.EmptyBinCharge;
                case "Disposal Ticket":
                    return Transaction.EventType.DisposalTicket;
                case "Rmc Ticket":
                    return Transaction.EventType.RMCTicket;
                case "Haz Ticket":
                    return Transaction.EventType.HazTicket;
                default:
                    return Transaction.EventType.BatchTicket;
            }
        }
        public static string GetItemTypeAsString(Transaction.ItemType itemType)
        {
            // Display name for an item type; unmapped values give an empty string. The names match
            // GetItemTypeAsType, so the two round-trip.
            switch (itemType)
            {
                case Transaction.ItemType.Product:
                    return "Product";
                case Transaction.ItemType.Surcharge:
                    return "Surcharge";
                case Transaction.ItemType.ExtraCharge:
                    return "Extra Charge";
                case Transaction.ItemType.CancellationCharge:
                    return "Cancellation Charge";
                case Transaction.ItemType.DeAssignCharge:
                    return "De-Assign Charge";
                case Transaction.ItemType.AdditionalTransactionItem:
                    return "Additional Transaction Item";
                case Transaction.ItemType.AddressCreditNote:
                    return "Address Credit Note";
                case Transaction.ItemType.SelfContainedCharge:
                    return "Self Contained Charge";
                case Transaction.ItemType.Rebate:
                    return "Rebate";
                case Transaction.ItemType.Disposal:
                    return "Disposal";
                case Transaction.ItemType.HazWaste:
                    return "Hazardous Waste";
                default:
                    return "";
            }
        }
        public static Transaction.ItemType GetItemTypeAsType(string itemType)
        {
            // Inverse of GetItemTypeAsString; unknown or null text yields Product.
            switch (itemType)
            {
                case "Product":
                    return Transaction.ItemType.Product;
                case "Surcharge":
                    return Transaction.ItemType.Surcharge;
                case "Extra Charge":
                    return Transaction.ItemType.ExtraCharge;
                case "Cancellation Charge":
                    return Transaction.ItemType.CancellationCharge;
                case "De-Assign Charge":
                    return Transaction.ItemType.DeAssignCharge;
                case "Additional Transaction Item":
                    return Transaction.ItemType.AdditionalTransactionItem;
                case "Address Credit Note":
                    return Transaction.ItemType.AddressCreditNote;
                case "Self Contained Charge":
                    return Transaction.ItemType.SelfContainedCharge;
                case "Rebate":
                    return Transaction.ItemType.Rebate;
                case "Disposal":
                    return Transaction.ItemType.Disposal;
                case "Hazardous Waste":
                    return Transaction.ItemType.HazWaste;
                default:
                    return Transaction.ItemType.Product;
            }
        }

        public static void RollOutTradeItemPriceUpdate(int contractItemId, decimal? unitPrice, decimal? unitPriceOverride, decimal? emptyPPU, decimal? completePPU, decimal? pbwprice, decimal? pbwvalue, string user, ZalroniaDataContext dc)
        {
            // Pushes new contract prices to the live, uninvoiced items of one contract item,
            // choosing the rule by the transaction's event type. It then recomputes each
            // TotalPrice and records a modification entry. The transaction's EventTypeId must be
            // set, since its Value is read.
            var items = dc.TransactionItems.Where(t => t.Deleted == false
                                        && t.InvoiceId.HasValue == false
                                        && t.ContractItemId == contractItemId);
            foreach (var item in items)
            {
                switch ((Transaction.EventType)item.Transaction.EventTypeId.Value)
                {
                    case Transaction.EventType.SingleCollectionCompletion:
                    case Transaction.EventType.BinCompletion:
                        item.ProductPrice = unitPrice;
                        item.UnitPrice = unitPrice;
                        item.UnitPriceOverride = unitPriceOverride;
                        break;
                    case Transaction.EventType.BinCompletionOverweight:
                        #region Poundbywweight 
                        // Overweight items are repriced only when both threshold and rate are
                        // given. The excess is net weight minus pbwvalue, times pbwprice: net 150,
                        // threshold 100 and rate 0.5 give 25. Netweight must be set.
                        if (pbwvalue != null && pbwprice != null)
                        {
                            var overWeightOfTotalLift = item.Netweight.Value - pbwvalue.Value;
                            var cost = overWeightOfTotalLift * pbwprice.Value;
                            item.Notes = string.Format("Bin overweight by {0}, total nett lift was {1}, rate: {2} * {0}={3}", overWeightOfTotalLift, item.Netweight.Value, pbwprice, string.Format("{0:C}", cost));
                            item.ProductPrice = cost;
                            item.UnitPrice = cost;
                            item.UnitPriceOverride = cost;
                        }
                        #endregion

                        break;
                    case Transaction.EventType.BinCompletionCharge:
                        #region Bin Completion
                        // A missing completion price becomes 0, so the charge and its note are
                        // rewritten to zero.
                        var pbc = completePPU.HasValue ? completePPU.Value : 0;
                        item.Notes = string.Format("Bin completion charge {0}", string.Format("{0:C}", pbc));
                        item.ProductPrice = pbc;
                        item.UnitPrice = pbc;
                        item.UnitPriceOverride = pbc;
                        #endregion
                        break;
                    case Transaction.EventType.EmptyBinCharge:
                        // Empty bin charges take emptyPPU as given, null included.
                        item.ProductPrice = emptyPPU;
                        item.UnitPrice = emptyPPU;
                        item.UnitPriceOverride = emptyPPU;
                        break;
                    default:
                        break;
                }

                decimal? total;
                decimal? upwp;
                decimal qty;
                // The total is the override price, or else the unit price, times the quantity with
                // null as 1, plus HaulSellPrice: 25 times 1 plus 5 gives 30. A null HaulSellPrice
                // or price makes the total null through nullable arithmetic.
                upwp = item.UnitPriceOverride ?? item.UnitPrice;
                qty = item.Quantity ?? 1;
                total = upwp * qty;
                item.TotalPrice = total + item.HaulSellPrice;
                // SaveModificationEntry submits dc, so each item's price changes are saved as it
                // is processed; the final submit covers anything left.
                SaveModificationEntry(item.Id, user, dc);
            }
            dc.SubmitChanges();
        }

        public static ReportFileParams GetCompanyCodeForTicket(long ticketId, ZalroniaDataContext dc)
        {
            ReportFileParams retVal = new ReportFileParams();
            // Returns the company and outlet codes of the first live item of a live transaction
            // for skip ticket ticketId, or an empty result object when none matches.
            var transItem = dc.TransactionItems.Where(a => a.Deleted == false
                                                          && a.Transaction != null && a.Transaction.Deleted == false
                                                          && a.Transaction.SkipTicketId == ticketId)
                                                          .FirstOrDefault();
            if (transItem != null)
            {
                retVal.CompanyId = transItem.CompanyId;
                retVal.CompanyCode = transItem.CompanyCode;
                retVal.Outlet = transItem.OutletCode;

            }
            return retVal;
        }

        public static bool CanEditTransaction(TransactionItem ti, bool memberOfUpdateTransaction, bool purchasingEnabled)
        {
            // Editable only with a non-null item and update membership. With purchasing on, a buy
            // item without a purchase document passes, as does any item with no invoice and no
            // haulier or spreading self-bill document. With purchasing off, only the second test
            // applies. For example, an invoiced buy item with no purchase document is editable
            // only when purchasing is on.
            if (ti != null && memberOfUpdateTransaction == true)
            {
                if (purchasingEnabled)
                {
                    if ((!ti.PurchaseDocId.HasValue && ti.ProductPriceBuyOrSell == 'B') || (!ti.InvoiceId.HasValue && !ti.HaulierSelfBilledDocId.HasValue && !ti.SpreadingSelfBilledDocId.HasValue))
                    {
                        return true;
                    }
                }
                else
                {
                    if (!ti.InvoiceId.HasValue && !ti.HaulierSelfBilledDocId.HasValue && !ti.SpreadingSelfBilledDocId.HasValue)
                    {
                        return true;
                    }
                }


            }
            return false;
        }

        public static void ConfirmPreInvoiceChecked(List<long> transactionItemIdList, bool itemChecked, ZalroniaDataContext dc)
        {
            // Sets PreInvoiceChecked on every listed item, deleted or not; ids with no item are
            // ignored, and one submit saves them all.
            var transItemsToSetPreCheckInvoiceFlag = dc.TransactionItems.Where(x => transactionItemIdList.Contains(x.Id));

            foreach (var a in transItemsToSetPreCheckInvoiceFlag)
            {
                a.PreInvoiceChecked = itemChecked;
            }

            dc.SubmitChanges();
        }
        public static JobPopDetails GetTransactionItemPopDetails(long transactionItemId, ZalroniaDataContext dc)
        {
            JobPopDetails retValue = new JobPopDetails();

            // Returns popup details for an item, or an empty object when it is not found.
            var ti = dc.TransactionItems.FirstOrDefault(a => a.Id == transactionItemId);
            if (ti != null)
            {
                retValue.TicketNo = ti.Transaction.TicketNo;
                retValue.Id = ti.Id;
                retValue.OrderNo = ti.Transaction.ContractOrderNo;
                retValue.CustomerOrderNo = ti.CustomerOrderNo;
                retValue.Product = ti.ProductDescription;
                retValue.Outlet = ti.Outlet;
                retValue.TipOutlet = ti.Transaction.TipOutletCode;
                retValue.WasteType = ti.Transaction.WasteTypeConfDesc;
                // Header and item notes are joined with a comma only when the header notes are
                // non-empty: "Gate code" and "Rear" give "Gate code, Rear".
                retValue.Notes = ti.Transaction.Notes + (!string.IsNullOrEmpty(ti.Transaction.Notes) ? ", " : "") + ti.Notes;
                retValue.ShortNotes = ti.Transaction.SmallNotes;
            }
            return retValue;
        }
        #endregion

        #region objects
        /// <summary>
        /// Argument bag for the main CreateTransactionItem. Which fields are read depends on the
        /// type. Credit notes use the pricing, crediting and haulage fields. Additional items add
        /// product, unit, outlet, waste type and tax fields, and single charges add account,
        /// contract, zone, cost and weight fields.
        /// </summary>
        public class CreateTransactionItemParameters
        {
            public long? transactionId { get; set; }
            public long? ticketId { get; set; }
            public Transaction.EventType type { get; set; }
            public Transaction.ItemType itemType { get; set; }
            public string user { get; set; }
            public int? accountId { get; set; }
            public int? addressId { get; set; }
            public string notes { get; set; }
            public DateTime? eventTimestamp { get; set; }
            public int? productId { get; set; }
            public int? unitId { get; set; }
            public int? outletId { get; set; }
            public int? supplierId { get; set; }
            public int? wasteTypeId { get; set; }
            public int? zoneId { get; set; }
            public string customerOrderNo { get; set; }
            /// <summary>
            /// productPrice and unitPrice are non-nullable, so an unset value is 0 rather than
            /// null.
            /// </summary>
            public decimal productPrice { get; set; }
            public decimal unitPrice { get; set; }
            public decimal? unitPriceOverride { get; set; }
            public decimal? hualBuyUnitPrice { get; set; }
            public decimal? haulBuyPrice { get; set; }
            public decimal? hualSellUnitPrice { get; set; }
            public decimal? haulSellPrice { get; set; }
            public decimal? vatRate { get; set; }
            /// <summary>
            /// The credit-note paths may negate quantity and totalPrice in place, so after the call
            /// the object holds the signed values.
            /// </summary>
            public decimal? quantity { get; set; }
            public decimal? totalPrice { get; set; }
            public decimal? tax { get; set; }
            public bool? taxInclusive { get; set; }
            public long? invoiceId { get; set; }
            public Transaction.CreditingType? creditingType { get; set; }
            public bool isSelfBillCredit { get; set; }
            public bool isPurchaseCredit { get; set; }
            public decimal? chUnitPrice { get; set; }
            public int? tradeContractItemId { get; set; }
            public string invoiceItemNotes { get; set; }
            public char? haulBuyUnitCode { get; set; }
            public char? haulSellUnitCode { get; set; }
            public decimal? costPPU { get; set; }
            public string productFreeText { get; set; }
            public bool productFreeForm { get; set; }
            public decimal? overridePrice { get; set; }
            public string overrideNotes { get; set; }
            public string ExtReference1 { get; set; }

            /// <summary>
            /// Read only for self-bill credits, where Spreader moves the haul buy fields over to a
            /// spreading rate.
            /// </summary>
            public SelfbillRunType? SBRunType { get; set; }

            public string containedInProductCode { get; set; }
            public string containedInProductDescription { get; set; }

            public string SkipCollectedNo { get; set; }
            public decimal? GrossWeight { get; set; }
            public decimal? TareWeight { get; set; }
            public decimal? NettWeight { get; set; }
        }
        /// <summary>
        /// Options for CreateTransaction and its per-type helpers. Credit notes read
        /// OverrideEventTimestamp, OverridePrice, OverrideNotes, AddressId, TicketNo and
        /// CustomerOrderNo. Weighbridge reuse lookups read the separation flag together with
        /// AddressId.
        /// </summary>
        public class TransactionParamaters
        {
            public int? AccountId { get; set; }
            public int? AddressId { get; set; }
            public int? OutletId { get; set; }
            public int? WasteTypeId { get; set; }
            public long? CollectionId { get; set; }
            public decimal? OverrideQty { get; set; }
            public decimal? OverrideWeightTare { get; set; }
            public decimal? OverrideWeightGross { get; set; }
            public decimal? OverrideWeightNet { get; set; }
            public decimal? OverridePrice { get; set; }
            public decimal? OverrideUnitPrice { get; set; }
            public decimal? OverrideCHUnitPrice { get; set; }
            public bool FromWeighbridge { get; set; }
            public string OverrideNotes { get; set; }
            public string InvoiceItemNotes { get; set; }
            public DateTime? OverrideEventTimestamp { get; set; }
            public string CustomerOrderNo { get; set; }
            public string TicketNo { get; set; }
            public string ThirdPartyContractNo { get; set; }
            public bool IsBandedPrice { get; set; }
            public int CompletedCount { get; set; }
            public string Driver { get; set; }
            public string TimeOnSite { get; set; }
            public string TimeOffSite { get; set; }
            public string VehicleReg { get; set; }
            public int? VehicleId { get; set; }
            public int? HaulierId { get; set; }
            public string HaulierCode { get; set; }
            public string HaulierName { get; set; }
            public bool HaulierInteral { get; set; }
            public bool IsHaz { get; set; }

            public bool WeighbridgeItemSeperationMode { get; set; }
            public List<long> WeighbridgeJobItemIds { get; set; }

            /// <summary>
            /// Turns separation mode off and starts with an empty id list, so WeighbridgeJobItemIds
            /// is never null for a new instance.
            /// </summary>
            public TransactionParamaters()
            {
                this.WeighbridgeItemSeperationMode = false;
                this.WeighbridgeJobItemIds = new List<long>();
            }
        }
        /// <summary>
        /// Holds one nullable id per ticket kind alongside the transaction, account and address
        /// ids.
        /// </summary>
        public class TransactionEmailDataItem
        {
            public int? AccountId { get; set; }
            public int? AddressId { get; set; }
            public long TransactionId { get; set; }
            public int? TicketType { get; set; }
            public long? SkipTicketId { get; set; }
            public long? MaterialTicketId { get; set; }
            public long? WeighbridgeTicketId { get; set; }
            public long? CollectionTicketId { get; set; }
            public long? RoundId { get; set; }
            public long? RMCTicketId { get; set; }
        }

        /// <summary>
        /// Filled by GetTransactionItemPopDetails, which leaves OrderId and PrivateNotes at their
        /// defaults.
        /// </summary>
        public class JobPopDetails
        {
            public long Id { get; set; }
            public long OrderId { get; set; }
            public string TicketNo { get; set; }
            public string OrderNo { get; set; }
            public string Product { get; set; }
            public string Outlet { get; set; }
            public string TipOutlet { get; set; }
            public string WasteType { get; set; }
            public string CustomerOrderNo { get; set; }
            public string Notes { get; set; }
            public string PrivateNotes { get; set; }
            public string ShortNotes { get; set; }
        }

        #endregion
    }
}
