/*
 * Takes cash sale data from the web portal and saves it into the local database. For part 1, the
 * skip order and then each of its charges is looked up by portal id among rows that are not
 * deleted, and a new row is created when none is found. The row's fields are then overwritten from
 * the payload and saved, and a response entry carrying the database id is returned. The charges
 * step reads the skip order id from the response, so the skip order must be created first. For
 * part 2, a stored external message is deserialized and passed through a fixed chain of create
 * steps that share the same data context and a growing response, which is then sent back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;
using FenbeNia.Lookups;
using ZalroniaStoreDatabase;
using Zalronia.DataBase;
using LanbeZo;

namespace FenbeNia.External.WebPortal
{
    public partial class WebPortalHelper : ExternalBase
    {
        #region Create Cash Sales Part 1 Objects.

        /// <summary>
        /// Upserts the portal skip order and returns its portal id, database id and order number.
        /// Plain fields always take the payload value, while id fields are filled only when nothing
        /// is stored yet.
        /// </summary>
        private static CashSalesPart1ResponseSkipOrder CreateSkipOrderForCashSalesPart1(CashSalesPart1 cashSalesPart1, 
            CashSalesPart1Response cashSalesPart1Response, string user, ZalroniaDataContext dc, 
            ZalroniaStoreDataContext dcImage)
        {
            // Marks a row built here so that only new rows are queued with InsertOnSubmit; a row
            // found by the lookup is already tracked and is saved by SubmitChanges alone.
            bool insertNew = false;

            long? portalId = cashSalesPart1.SkipOrder.OrderId;

            // Soft-deleted rows are skipped, so if the only order with this portal id is marked
            // deleted, a new row is created.
            var skipOrder = dc.SkipOrders.FirstOrDefault(a => a.PortalId == portalId && a.Deleted == false);

            #region You've got a fresh one.

            if (skipOrder == null)
            {
                skipOrder = new SkipOrder
                {
                    PortalId = portalId,
                    Created = DateTime.Now,
                    CreatedBy = user
                };

                insertNew = true;
            }

            #endregion

            #region This will identify it as the right book.

            // This is set on every pass, so an existing order that is matched here also gets the
            // flag.
            skipOrder.PortalCreated = true;

            #endregion

            #region Is this a new skip order.

            // A number is only generated when neither the portal nor the stored order has one. A
            // number sent by the portal is copied onto an order that has none stored.
            if (string.IsNullOrEmpty(cashSalesPart1.SkipOrder.OrderNo) && string.IsNullOrEmpty(skipOrder.OrderNo))
            {
                // The next number comes from the settings store through the same context and is
                // converted to a string for the OrderNo field.
                skipOrder.OrderNo = Convert.ToString(SettingsHelper.GetNextSkipOrderNo(dc));
            }
            else if (string.IsNullOrEmpty(skipOrder.OrderNo))
            {
                skipOrder.OrderNo = cashSalesPart1.SkipOrder.OrderNo;
            }

            #endregion

            #region Simple asset hops.

            // These assignments overwrite unconditionally, nulls included, so each message fully
            // replaces these values on an existing order.
            skipOrder.CashSale = cashSalesPart1.SkipOrder.CashSale;
            skipOrder.ContactEmail = cashSalesPart1.SkipOrder.ContactEmail;
            skipOrder.ContactEmailSend = cashSalesPart1.SkipOrder.ContactEmailSend;
            skipOrder.ContactName = cashSalesPart1.SkipOrder.ContactName;
            skipOrder.ContactSMSSend = cashSalesPart1.SkipOrder.ContactSMSSend;
            skipOrder.ContactTel = cashSalesPart1.SkipOrder.ContactTel;
            skipOrder.ContainerNo = cashSalesPart1.SkipOrder.ContainerNo;
            skipOrder.CustOrderNo = cashSalesPart1.SkipOrder.CustOrderNo;
            skipOrder.Date = cashSalesPart1.SkipOrder.DeliveryDate;
            skipOrder.DeliveryAddressName = cashSalesPart1.SkipOrder.DeliveryAddressName;
            skipOrder.DeliveryAddressNo = cashSalesPart1.SkipOrder.DeliveryAddressNo;
            skipOrder.DeliveryAddressLine1 = cashSalesPart1.SkipOrder.DeliveryAddress1;
            skipOrder.DeliveryAddressLine2 = cashSalesPart1.SkipOrder.DeliveryAddress2;
            skipOrder.DeliveryAddressLine3 = cashSalesPart1.SkipOrder.DeliveryAddress3;
            skipOrder.DeliveryAddressLine4 = cashSalesPart1.SkipOrder.DeliveryAddressTown;
            skipOrder.DeliveryAddressPostcode = cashSalesPart1.SkipOrder.DeliveryAddressPostCode;
            skipOrder.DeliveryPrice = cashSalesPart1.SkipOrder.DeliveryPrice;
            skipOrder.ExchangePrice = cashSalesPart1.SkipOrder.ExchangePrice;
            skipOrder.CollectionPrice = cashSalesPart1.SkipOrder.CollectionPrice;
            skipOrder.WaitandLoadPrice = cashSalesPart1.SkipOrder.WaitAndLoadPrice;
            skipOrder.RepositionPrice = cashSalesPart1.SkipOrder.RepositionPrice;
            skipOrder.Directions = cashSalesPart1.SkipOrder.Directions;
            skipOrder.Notes = cashSalesPart1.SkipOrder.Notes;
            skipOrder.OrderedBy = cashSalesPart1.SkipOrder.OrderedBy;
            skipOrder.OrderedByEmail = cashSalesPart1.SkipOrder.OrderedByEmail;
            skipOrder.OrderedByEmailSend = cashSalesPart1.SkipOrder.OrderedByEmailSend;
            skipOrder.OrderedBySMSSend = cashSalesPart1.SkipOrder.OrderedBySMSSend;
            skipOrder.OrderedByTel = cashSalesPart1.SkipOrder.OrderedByTel;

            // Id fields follow a fill-once rule: they are written only when the payload has a
            // value and the stored id is null or 0. For example, with a stored OutletId of 5 and
            // an incoming 7, the OutletId stays 5.
            if (cashSalesPart1.SkipOrder.OutletZalroniaId.HasValue && skipOrder.OutletId.GetValueOrDefault() == 0)
            {
                // Convert.ToInt32 throws OverflowException when the incoming value is outside the
                // int range.
                skipOrder.OutletId = Convert.ToInt32(cashSalesPart1.SkipOrder.OutletZalroniaId.Value);
            }

            skipOrder.PermitRequired = cashSalesPart1.SkipOrder.PermitRequired;
            skipOrder.ShortNotes = cashSalesPart1.SkipOrder.ShortNotes;
            skipOrder.Status = cashSalesPart1.SkipOrder.Status;

            skipOrder.Time = cashSalesPart1.SkipOrder.DeliveryTime;

            skipOrder.TimeType = cashSalesPart1.SkipOrder.TimeType;

            // Only a positive incoming product id counts; 0 or a negative value leaves the stored
            // product untouched.
            if (cashSalesPart1.SkipOrder.ProductZalroniaId > 0 && skipOrder.ProductId.GetValueOrDefault() == 0)
            {
                skipOrder.ProductId = cashSalesPart1.SkipOrder.ProductZalroniaId;
            }

            // The EWC code is worked out only when the waste type is first assigned, so an order
            // that already has a waste type keeps its existing EWC code.
            if (cashSalesPart1.SkipOrder.WasteTypeZalroniaId > 0 && skipOrder.WasteTypeId.GetValueOrDefault() == 0)
            {
                skipOrder.WasteTypeId = cashSalesPart1.SkipOrder.WasteTypeZalroniaId;

                // AddressId is read here before the response address id is copied in further down,
                // so the response address id is used when none is stored yet.
                int? addressId = skipOrder.AddressId.GetValueOrDefault() == 0 && cashSalesPart1Response.Address.ZalroniaId.HasValue
                    ? Convert.ToInt32(cashSalesPart1Response.Address.ZalroniaId.Value)
                    : skipOrder.AddressId;
                // The waste stream lookup is tried first with the address, and the second lookup,
                // keyed on the waste type id alone, is the fallback. If both lookups return
                // nothing, EWCCodeId is set to null.
                int? ewcId = EWCHelper.GetEWCCodeIdFromWasteStream(skipOrder.WasteTypeId, addressId, dc);
                if (!ewcId.HasValue)
                {
                    ewcId = ProductHelper.GetEWCCodeIdForProductId(skipOrder.WasteTypeId, dc);
                }

                skipOrder.EWCCodeId = ewcId;
            }

            // The account and address ids come from the response object rather than the payload,
            // so Account and Address must already be set on the response before this runs.
            if (cashSalesPart1Response.Account.ZalroniaId.HasValue && skipOrder.AccountId.GetValueOrDefault()==0)
            {
                skipOrder.AccountId = Convert.ToInt32(cashSalesPart1Response.Account.ZalroniaId.Value);
            }
            if (cashSalesPart1Response.Address.ZalroniaId.HasValue && skipOrder.AddressId.GetValueOrDefault() == 0)
            {
                skipOrder.AddressId = Convert.ToInt32(cashSalesPart1Response.Address.ZalroniaId.Value);
            }

            if (cashSalesPart1.SkipOrder.ZoneCodeTypeId > 0 && skipOrder.ZoneId.GetValueOrDefault() == 0)
            {
                skipOrder.ZoneId = cashSalesPart1.SkipOrder.ZoneCodeTypeId;
            }
            if (cashSalesPart1.SkipOrder.AreaCodeTypeId > 0 && skipOrder.AreaId.GetValueOrDefault() == 0)
            {
                skipOrder.AreaId = cashSalesPart1.SkipOrder.AreaCodeTypeId;
            }

            // The portal's deleted flag is copied as sent. Once it is true, later lookups by this
            // portal id no longer match this row, and the next message creates a fresh one.
            skipOrder.Deleted = cashSalesPart1.SkipOrder.Deleted;

            if (cashSalesPart1Response.Quote.ZalroniaId.HasValue && skipOrder.QuouteId.GetValueOrDefault() == 0)
            {
                skipOrder.QuouteId = Convert.ToInt32(cashSalesPart1Response.Quote.ZalroniaId.Value);
            }

            // The modified stamp and user are taken from the portal's edit details, not from the
            // local clock or the user parameter.
            skipOrder.LastModified = cashSalesPart1.SkipOrder.LastEdited;
            skipOrder.LastModifiedBy = cashSalesPart1.SkipOrder.EditedBy;

            #endregion

            #region Insert/commit.

            // Created and CreatedBy are written again just before queuing, with the same kind of
            // values as the initializer.
            if (insertNew)
            {
                skipOrder.Created = DateTime.Now;
                skipOrder.CreatedBy = user;

                dc.SkipOrders.InsertOnSubmit(skipOrder);
            }

            // Saving here assigns skipOrder.Id for new rows, and that id is both returned and used
            // by the charges step.
            dc.SubmitChanges();

            #endregion

            #region Set the area if one is not there.

            // The area fallback runs after the first save and only when no area came from the
            // payload. If there is no postcode or no code is found, AreaId stays null and no
            // second save happens.
            if (!skipOrder.AreaId.HasValue)
            {
                if(!string.IsNullOrEmpty(skipOrder.DeliveryAddressPostcode))
                {
                    // Just in case they can't figure out the address.
                    string areaPostCode = AreaPostcodeHelper.GetAreaCodeFromPostcode(skipOrder.DeliveryAddressPostcode, dc);

                    if (!string.IsNullOrEmpty(areaPostCode))
                    {
                        skipOrder.AreaId = AreaHelper.GetAreaIdFromCode(areaPostCode, dc);
                        dc.SubmitChanges();
                    }
                }
            }

            #endregion

            #region Prepare the bounce back information.

            // ZalroniaId is the database id assigned by SubmitChanges above.
            CashSalesPart1ResponseSkipOrder cashSalesPart1ResponseSkipOrder = new CashSalesPart1ResponseSkipOrder
            {
                PortalId = portalId,
                ZalroniaId = skipOrder.Id,
                OrderNo = skipOrder.OrderNo
            };

            #endregion

            return cashSalesPart1ResponseSkipOrder;
        }

        /// <summary>
        /// Upserts each posted charge in payload order and returns one response entry per charge,
        /// so an empty charge list gives an empty result. The charges are linked to the skip order
        /// id that is already stored on the response.
        /// </summary>
        private static List<CashSalesPart1ResponseSkipOrderCharge> CreateSkipOrderChargesForCashSalesPart1(CashSalesPart1 cashSalesPart1,
            CashSalesPart1Response cashSalesPart1Response, string user, ZalroniaDataContext dc,
            ZalroniaStoreDataContext dcImage)
        {
            #region Grab the posted bundle of joy.

            List<CashSalesPart1ResponseSkipOrderCharge> cashSalesPart1ResponseSkipOrderCharges = new List<CashSalesPart1ResponseSkipOrderCharge>();

            foreach (CashSalesPart1SkipOrderCharge cashSalesPart1SkipOrderCharge in cashSalesPart1.SkipOrderCharges)
            {
                // This flag is reset for each charge, so a mix of new and existing charges is
                // handled one by one.
                bool insertNew = false;

                long? portalId = cashSalesPart1SkipOrderCharge.SkipOrderChargeId;

                var skipOrderCharge = dc.SkipOrderCharges.FirstOrDefault(a => a.PortalId == portalId && a.Deleted == false);

                #region Nope, new job.

                if (skipOrderCharge == null)
                {
                    // Unlike skip orders, charges get no CreatedBy value.
                    skipOrderCharge = new SkipOrderCharge
                    {
                        PortalId = portalId,
                        Created = DateTime.Now
                    };

                    insertNew = true;
                }

                #endregion

                #region Mark it.

                skipOrderCharge.PortalCreated = true;

                #endregion

                #region Easy ones.

                skipOrderCharge.AssociatedDate = cashSalesPart1SkipOrderCharge.AssociatedDate;
                skipOrderCharge.CHPPU = cashSalesPart1SkipOrderCharge.CHPPU;
                skipOrderCharge.LookupCode = cashSalesPart1SkipOrderCharge.LookupCode;
                // This links the charge to the skip order saved in the first step. A charge that
                // already has an order keeps it, and cashSalesPart1Response.SkipOrder must be
                // non-null here.
                if (cashSalesPart1Response.SkipOrder.ZalroniaId.HasValue && skipOrderCharge.OrderId.GetValueOrDefault() == 0)
                {
                    skipOrderCharge.OrderId = cashSalesPart1Response.SkipOrder.ZalroniaId.Value;
                }

                if (cashSalesPart1SkipOrderCharge.OutletId.HasValue && skipOrderCharge.OutletId.GetValueOrDefault() == 0)
                {
                    skipOrderCharge.OutletId = Convert.ToInt32(cashSalesPart1SkipOrderCharge.OutletId.Value);
                }

                skipOrderCharge.PPU = cashSalesPart1SkipOrderCharge.PPU;
                // A null flag from the portal is stored as false, and the same applies to
                // RequiredCharge below.
                skipOrderCharge.PreviousSystemPermit = cashSalesPart1SkipOrderCharge.PreviousSystemPermit.HasValue ? cashSalesPart1SkipOrderCharge.PreviousSystemPermit.Value : false;
                if (cashSalesPart1SkipOrderCharge.ProductId.HasValue && skipOrderCharge.ProductId.GetValueOrDefault() == 0)
                {
                    skipOrderCharge.ProductId = Convert.ToInt32(cashSalesPart1SkipOrderCharge.ProductId.Value);
                }

                skipOrderCharge.Qty = cashSalesPart1SkipOrderCharge.Qty;
                skipOrderCharge.Ref = cashSalesPart1SkipOrderCharge.Ref;
                skipOrderCharge.RequiredCharge = cashSalesPart1SkipOrderCharge.RequiredCharge.HasValue ? cashSalesPart1SkipOrderCharge.RequiredCharge.Value : false;
                skipOrderCharge.Total = cashSalesPart1SkipOrderCharge.Total;
                if (cashSalesPart1SkipOrderCharge.UnitOfSaleId.HasValue && skipOrderCharge.UnitOfSaleId.GetValueOrDefault() == 0)
                {
                    skipOrderCharge.UnitOfSaleId = Convert.ToInt32(cashSalesPart1SkipOrderCharge.UnitOfSaleId.Value);
                }
                skipOrderCharge.Deleted = cashSalesPart1SkipOrderCharge.Deleted;

                skipOrderCharge.LastModified = cashSalesPart1SkipOrderCharge.LastEdited;
                skipOrderCharge.LastModifiedBy = cashSalesPart1SkipOrderCharge.EditedBy;

                #endregion

                #region Insert / commit.

                if (insertNew)
                {
                    skipOrderCharge.Created = DateTime.Now;

                    dc.SkipOrderCharges.InsertOnSubmit(skipOrderCharge);
                }

                // Each charge is saved on its own, so an exception part way through leaves the
                // earlier charges committed.
                dc.SubmitChanges();

                #endregion

                #region Prepare the bounce back information.

                // SkipOrderWid echoes the order id the charge ends up linked to, which may be the
                // previously stored one rather than the current response's order.
                CashSalesPart1ResponseSkipOrderCharge cashSalesPart1ResponseSkipOrderCharge = new CashSalesPart1ResponseSkipOrderCharge
                {
                    PortalId = portalId,
                    ZalroniaId = skipOrderCharge.Id,
                    SkipOrderWid = skipOrderCharge.OrderId
                };

                cashSalesPart1ResponseSkipOrderCharges.Add(cashSalesPart1ResponseSkipOrderCharge);

                #endregion
            }

            #endregion

            return cashSalesPart1ResponseSkipOrderCharges;
        }

        #endregion

        #region Create Cash Sales Part 2 objects.

        /// <summary>
        /// Loads the non-deleted external message with the given id and its CashSalesPart2 item,
        /// and returns quietly if either is missing. It then runs the create steps in a fixed order
        /// and sends the assembled response. Any exception is logged and not rethrown, so the
        /// caller never sees the failure and no response is sent.
        /// </summary>
        public static void ProcessCashSalesPart2Data(
            long msgId,
            string user,
            ZalroniaDataContext dc,
            ZalroniaStoreDataContext dcImage)
        {
            try
            {
                ExternalMsg externalMsg = dc.ExternalMsgs.FirstOrDefault(extMess => extMess.Deleted == false && extMess.Id == msgId);

                if (externalMsg != null)
                {
                    ExternalMsgItem cashSalesDataExternalMsgItem =
                        externalMsg.ExternalMsgItems.FirstOrDefault(
                            c => c.Deleted == false && c.Key == "CashSalesPart2");

                    // Problem with lookup.
                    if (cashSalesDataExternalMsgItem == null) return;

                    // If the stored value does not deserialize to a CashSalesPart2, the cast
                    // throws and control goes to the catch block below.
                    CashSalesPart2 cashSalesPart2 = (CashSalesPart2)SerializationHelper.DeSerializeAnObject(cashSalesDataExternalMsgItem.Value, "CashSalesPart2");

                    CashSalesPart2Response cashSalesPart2Response = new CashSalesPart2Response();

                    // SkipJob (to reply with Id).
                    CashSalesPart2ResponseSkipJob skipJob = CreateSkipJobForCashSalesPart2(cashSalesPart2, user, dc,
                        dcImage);
                    // The skip job is created first and without the response object; every later
                    // step is handed the response holding all results assigned before it.
                    cashSalesPart2Response.SkipJob = skipJob;

                    // Permits
                    List<CashSalesPart2ResponsePermit> permits = CreatePermitsForCashSalesPart2(cashSalesPart2,
                        cashSalesPart2Response, user, dc,
                        dcImage);
                    // Each step's result is put on the response before the next call, so
                    // reordering these blocks changes what the later steps receive.
                    cashSalesPart2Response.Permits = permits;

                    // SkipJobCharges
                    List<CashSalesPart2ResponseSkipJobCharge> skipJobCharges =
                        CreateSkipJobChargesForCashSalesPart2(cashSalesPart2,
                            cashSalesPart2Response, user, dc,
                            dcImage);
                    cashSalesPart2Response.SkipJobCharges = skipJobCharges;

                    // Payment
                    CashSalesPart2ResponsePayment payment = CreatePaymentForCashSalesPart2(cashSalesPart2,
                        cashSalesPart2Response, user, dc,
                        dcImage);
                    // Payment comes after permits and job charges and before the card transaction,
                    // keeping the order in which the response is filled.
                    cashSalesPart2Response.Payment = payment;

                    // CreditCardTransaction
                    CashSalesPart2ResponseCreditCardTransaction creditCardTransaction =
                        CreateCreditCardTransactionForCashSalesPart2(cashSalesPart2,
                            cashSalesPart2Response, user, dc,
                            dcImage);
                    cashSalesPart2Response.CreditCardTransaction = creditCardTransaction;

                    // Transaction
                    CashSalesPart2ResponseTransaction transaction = CreateTransactionForCashSalesPart2(cashSalesPart2,
                        cashSalesPart2Response, user, dc,
                        dcImage);
                    cashSalesPart2Response.Transaction = transaction;

                    // TransactionItems
                    List<CashSalesPart2ResponseTransactionItem> transactionItems =
                        CreateTransactionItemsForCashSalesPart2(cashSalesPart2,
                            cashSalesPart2Response, user, dc,
                            dcImage);
                    cashSalesPart2Response.TransactionItems = transactionItems;

                    // Invoice
                    CashSalesPart2ResponseInvoice invoice = CreateInvoiceForCashSalesPart2(cashSalesPart2,
                        cashSalesPart2Response, user,
                        dc,
                        dcImage);
                    cashSalesPart2Response.Invoice = invoice;

                    // InvoiceItems
                    List<CashSalesPart2ResponseInvoiceItem> invoiceItems = CreateInvoiceItemsForCashSalesPart2(
                        cashSalesPart2,
                        cashSalesPart2Response, user,
                        dc,
                        dcImage);
                    // The invoice items step is last, and it receives a response that already has
                    // the invoice and all the earlier results.
                    cashSalesPart2Response.InvoiceItems = invoiceItems;

                    // CashSalesPart2Response.
                    SendCashSalesPart2Response(cashSalesPart2Response, "Portal User", dc, dcImage);
                }
            }
            catch (Exception ex)
            {
                 // Only the message and stack trace are logged. Work already saved by the earlier
                 // steps through their own SubmitChanges calls is not rolled back here.
                 LogHelper.LogErrorTo4Net(string.Format("An unexpected error occurred in the inbound Website updater. Message: {0}, Stack: {1}", ex.Message, ex.StackTrace));
            }
        }

        #endregion
    }
}
