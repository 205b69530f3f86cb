/*
 * Turns local records into name/value exchange records for the web portal and queues them for the
 * website, and applies inbound portal messages to payment and card-transaction rows. Each outbound
 * method builds a header with CreateHeaderSection from a record id, a record-type name and an
 * update, delete or normal action, adds one item per field, and hands the result to SaveToQue with
 * TargetType.Website. The inbound methods load a queued ExternalMsg by id and look for an existing
 * row carrying the same portal id. They then copy fields from the message items by lowercased key,
 * insert the row if it is new, submit, and send a message back to the portal. Any exception in the
 * inbound methods is logged with its message and stack trace and is not rethrown.
 */
using System;
using Zalronia.Core.External;
using Zalronia.DataBase;
using System.Linq;
using ZalroniaStoreDatabase;
using FenbeNia.Encryption;

namespace FenbeNia.External.WebPortal
{
    public partial class WebPortalHelper : ExternalBase
    {

        #region Outbound

        /// <summary>
        /// Queues a full snapshot of the supplier as a "w5portalsupplier" update keyed by the
        /// supplier id. Booleans go out through ToString, so Live = true is sent as "True". Absent
        /// nullable values mostly go out as null, but "wcidexpiry" goes out as an empty string.
        /// </summary>
        public static void SendSupplier(Supplier supplier, string wscreatedby, ZalroniaDataContext dc)
        {
            var ei = CreateHeaderSection(supplier.Id, "w5portalsupplier", DataType.Update);
            ei.Items.Add(new ExchangeRecordItem { Name = "wid", Value = supplier.Id.ToString() });
            ei.Items.Add(new ExchangeRecordItem { Name = "code", Value = supplier.Code });
            ei.Items.Add(new ExchangeRecordItem { Name = "name", Value = supplier.Name });
            ei.Items.Add(new ExchangeRecordItem { Name = "shortname", Value = supplier.ShortName });
            ei.Items.Add(new ExchangeRecordItem { Name = "address1", Value = supplier.Address1 });
            ei.Items.Add(new ExchangeRecordItem { Name = "address2", Value = supplier.Address2 });
            ei.Items.Add(new ExchangeRecordItem { Name = "address3", Value = supplier.Address3 });
            ei.Items.Add(new ExchangeRecordItem { Name = "town", Value = supplier.Town });
            ei.Items.Add(new ExchangeRecordItem { Name = "county", Value = supplier.County });
            ei.Items.Add(new ExchangeRecordItem { Name = "postcode", Value = supplier.Postcode });
            ei.Items.Add(new ExchangeRecordItem { Name = "live", Value = supplier.Live.ToString() });
            ei.Items.Add(new ExchangeRecordItem { Name = "internal", Value = supplier.Internal.ToString() });
            ei.Items.Add(new ExchangeRecordItem { Name = "goodsprovider", Value = supplier.GoodsProvider.ToString() });
            ei.Items.Add(new ExchangeRecordItem { Name = "haulier", Value = supplier.Haulier.ToString() });
            ei.Items.Add(new ExchangeRecordItem { Name = "agent", Value = supplier.Agent.ToString() });
            ei.Items.Add(new ExchangeRecordItem { Name = "spreader", Value = supplier.Spreader.ToString() });
            ei.Items.Add(new ExchangeRecordItem { Name = "notes", Value = supplier.Notes });
            ei.Items.Add(new ExchangeRecordItem { Name = "defaultpaycode", Value = supplier.DefaultPayCode });
            ei.Items.Add(new ExchangeRecordItem { Name = "wastecarrierswid", Value = supplier.WasteCarriersId });
            // ToShortDateString uses the current culture's short date pattern, so the text sent
            // depends on the culture of the machine that queues the record.
            ei.Items.Add(new ExchangeRecordItem { Name = "wcidexpiry", Value = supplier.WCIdExpiry == null ? "" : supplier.WCIdExpiry.Value.ToShortDateString() });
            ei.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = supplier.Deleted.ToString() });
            ei.Items.Add(new ExchangeRecordItem { Name = "wcidissuedby", Value = supplier.WCIdIssuedBy });
            ei.Items.Add(new ExchangeRecordItem { Name = "suppliersgroup", Value = supplier.SupplierGroup });
            ei.Items.Add(new ExchangeRecordItem { Name = "createinvoiceselfbill", Value = supplier.CreateInvoiceSelfBill.ToString() });
            ei.Items.Add(new ExchangeRecordItem { Name = "vatregno", Value = supplier.VatRegNo });
            ei.Items.Add(new ExchangeRecordItem { Name = "nopost", Value = supplier.NoPost.ToString() });
            ei.Items.Add(new ExchangeRecordItem { Name = "supplierselfbill", Value = supplier.SupplierSelfBill == null ? null : supplier.SupplierSelfBill.Value.ToString() });
            ei.Items.Add(new ExchangeRecordItem { Name = "selfbillnooftickets", Value = supplier.SelfBillNoOfTickets == null ? null : supplier.SelfBillNoOfTickets.Value.ToString() });
            ei.Items.Add(new ExchangeRecordItem { Name = "vatcodewid", Value = supplier.VatCodeId == null ? null : supplier.VatCodeId.Value.ToString() });
            ei.Items.Add(new ExchangeRecordItem { Name = "zalroniaaccountid", Value = supplier.AccountId == null ? null : supplier.AccountId.Value.ToString() });
            ei.Items.Add(new ExchangeRecordItem { Name = "invoicing", Value = supplier.Invoicing == null ? null : supplier.Invoicing.Value.ToString() });
            // Unlike "wcidexpiry", this is sent through DateTime.ToString, so it carries a time
            // part as well as the date, in the current culture's format.
            ei.Items.Add(new ExchangeRecordItem { Name = "insurancedate", Value = supplier.InsuranceDate == null ? null : supplier.InsuranceDate.Value.ToString() });
            ei.Items.Add(new ExchangeRecordItem { Name = "latitude", Value = supplier.Latitude == null ? null : supplier.Latitude.Value.ToString() });
            ei.Items.Add(new ExchangeRecordItem { Name = "longitude", Value = supplier.Longitude == null ? null : supplier.Longitude.Value.ToString() });
            ei.Items.Add(new ExchangeRecordItem { Name = "insurance", Value = supplier.Insurance });
            ei.Items.Add(new ExchangeRecordItem { Name = "insuranceexpiry", Value = supplier.InsuranceExpiry });
            ei.Items.Add(new ExchangeRecordItem { Name = "ref1", Value = supplier.Ref1 });
            ei.Items.Add(new ExchangeRecordItem { Name = "ref2", Value = supplier.Ref2 });
            ei.Items.Add(new ExchangeRecordItem { Name = "ref3", Value = supplier.Ref3 });
            // The supplier id is passed again as the queue's reference value, alongside the header
            // id set above.
            SaveToQue(TargetType.Website, ei, supplier.Id.ToString(), wscreatedby, dc);

        }

        /// <summary>
        /// Queues a portal login as a "w5portaluser" update. The dates use Nullable.ToString, so a
        /// null date becomes "" and a set date becomes culture-formatted date-time text.
        /// </summary>
        public static void SendPortalUser(WebPortalUser user, string wscreatedby, ZalroniaDataContext dc)
        {
            // A user whose username is null, empty or whitespace is skipped silently, and nothing
            // is queued for it.
            if (!string.IsNullOrWhiteSpace(user.Username))
            {
                var ei = CreateHeaderSection(user.Id, "w5portaluser", DataType.Update);
                ei.Items.Add(new ExchangeRecordItem { Name = "id", Value = user.Id.ToString() });
                ei.Items.Add(new ExchangeRecordItem { Name = "username", Value = user.Username });
                ei.Items.Add(new ExchangeRecordItem { Name = "password", Value = user.Password });

                ei.Items.Add(new ExchangeRecordItem { Name = "enabled", Value = user.Enabled.ToString() });
                ei.Items.Add(new ExchangeRecordItem { Name = "mayuploaddocs", Value = user.MayUploadDocs.ToString() });
                ei.Items.Add(new ExchangeRecordItem { Name = "mayviewinvoices", Value = user.MayViewInvoices.ToString() });
                ei.Items.Add(new ExchangeRecordItem { Name = "type", Value = user.Type.ToString() });
                ei.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = user.Deleted.ToString() });
                ei.Items.Add(new ExchangeRecordItem { Name = "restrictdates", Value = user.RestrictDates.ToString() });
                ei.Items.Add(new ExchangeRecordItem { Name = "fromdate", Value = user.FromDate == null ? "" : user.FromDate.ToString() });
                ei.Items.Add(new ExchangeRecordItem { Name = "todate", Value = user.ToDate == null ? "" : user.ToDate.ToString() });
                ei.Items.Add(new ExchangeRecordItem { Name = "supplierid", Value = user.SupplierId == null ? null : user.SupplierId.Value.ToString() });

                SaveToQue(TargetType.Website, ei, user.Id.ToString(), wscreatedby, dc);
            }
        }

        /// <summary>
        /// Queues the link between a portal user and a local account, address and area as a
        /// "w5portaluseraccount" update.
        /// </summary>
        public static void SendPortalUserAccountLink(WebPortalUserAccount userAccount, string wscreatedby, ZalroniaDataContext dc)
        {
            var ei = CreateHeaderSection(userAccount.Id, "w5portaluseraccount", DataType.Update);
            ei.Items.Add(new ExchangeRecordItem { Name = "id", Value = userAccount.Id.ToString() });
            // The user id is read through the WebPortalUser navigation property rather than a
            // stored key, so that related row must be reachable from userAccount.
            ei.Items.Add(new ExchangeRecordItem { Name = "userwid", Value = userAccount.WebPortalUser.Id.ToString() });
            ei.Items.Add(new ExchangeRecordItem { Name = "accountwid", Value = userAccount.AccountId.ToString() });
            ei.Items.Add(new ExchangeRecordItem { Name = "addresswid", Value = userAccount.AddressId.ToString() });
            ei.Items.Add(new ExchangeRecordItem { Name = "areawid", Value = userAccount.AreaId.ToString() });
            // When AreaId is null an empty area code is sent. Otherwise the code is read from the
            // related AreaCode row.
            ei.Items.Add(new ExchangeRecordItem { Name = "areacode", Value = userAccount.AreaId == null ? "" : userAccount.AreaCode.Code });
            ei.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = userAccount.Deleted.ToString() });
            SaveToQue(TargetType.Website, ei, userAccount.Id.ToString(), wscreatedby, dc);
        }

        /// <summary>
        /// Queues a stored document, including its binary content, as a "document" update keyed by
        /// the document id.
        /// </summary>
        public static void SendFile(ZalroniaStoreDatabase.Document document, bool sendNotificationEmail, string wscreatedby, ZalroniaDataContext dc)
        {
            var ei = CreateHeaderSection(document.Id, "document", DataType.Update);
            ei.Items.Add(new ExchangeRecordItem { Name = "wid", Value = document.Id.ToString() });
            ei.Items.Add(new ExchangeRecordItem { Name = "type", Value = document.Type.ToString() });
            ei.Items.Add(new ExchangeRecordItem { Name = "lookupwid", Value = document.LookupId });
            ei.Items.Add(new ExchangeRecordItem { Name = "name", Value = document.Name });
            ei.Items.Add(new ExchangeRecordItem { Name = "filename", Value = document.Filenname });
            ei.Items.Add(new ExchangeRecordItem { Name = "contenttype", Value = document.ContentType });
            ei.Items.Add(new ExchangeRecordItem { Name = "virtualpath", Value = document.VirtualPath });
            // The file content travels in ImageDataField rather than in the string Value that
            // every other item uses.
            ei.Items.Add(new ExchangeRecordItem { Name = "data", ImageDataField = document.Data });
            // The "sendnotificationemail" item is added only when requested. When
            // sendNotificationEmail is false the item is left out altogether rather than sent as
            // "false".
            if (sendNotificationEmail)
            {
                ei.Items.Add(new ExchangeRecordItem { Name = "sendnotificationemail", Value = "true" });
            }

            SaveToQue(TargetType.Website, ei, document.Id.ToString(), wscreatedby, dc);
        }

        /// <summary>
        /// Tells the portal which local document id matches one of its own document ids. This uses
        /// the Normal action rather than Update, and both the header and the queue reference use
        /// the portal id.
        /// </summary>
        public static void SendFileIDLink(long portalId, long zalroniaId, string wscreatedby, ZalroniaDataContext dc)
        {
            var ei = CreateHeaderSection(portalId, "documentsaveconfirmation", DataType.Normal);
            ei.Items.Add(new ExchangeRecordItem { Name = "portalid", Value = portalId.ToString() });
            ei.Items.Add(new ExchangeRecordItem { Name = "wid", Value = zalroniaId.ToString() });
            SaveToQue(TargetType.Website, ei, portalId.ToString(), wscreatedby, dc);
        }


        /// <summary>
        /// Queues a delete for a "document" record. The message carries only the id, so the
        /// receiving side works from "wid" alone.
        /// </summary>
        public static void DeleteFile(int id, string wscreatedby, ZalroniaDataContext dc)
        {
            var ei = CreateHeaderSection(id, "document", DataType.Delete);
            ei.Items.Add(new ExchangeRecordItem { Name = "wid", Value = id.ToString() });
            SaveToQue(TargetType.Website, ei, id.ToString(), wscreatedby, dc);
        }

        /// <summary>
        /// Works in the same way as DeleteFile but for the "image" record type.
        /// </summary>
        public static void DeleteImage(int id, string wscreatedby, ZalroniaDataContext dc)
        {
            var ei = CreateHeaderSection(id, "image", DataType.Delete);
            ei.Items.Add(new ExchangeRecordItem { Name = "wid", Value = id.ToString() });
            SaveToQue(TargetType.Website, ei, id.ToString(), wscreatedby, dc);
        }


        #endregion //Outbound

        #region Update to DB From Que


        /// <summary>
        /// Inserts or updates a Payment from a queued portal message, then confirms the save back
        /// to the portal using the portal id and the local id. A missing or deleted message id
        /// makes this method do nothing.
        /// </summary>
        public static void CreatePayment(long msgId, string user, ZalroniaDataContext dc)
        {
            try
            {
                var msg = dc.ExternalMsgs.Where(a => a.Deleted == false && a.Id == msgId).FirstOrDefault();
                if (msg != null)
                {
                    var create = false;
                    long? PortalId = null;
                    // This lookup matches the key "portalpaymentid" exactly, while the loop below
                    // lowercases keys. A key in any other casing is still applied in the loop, but
                    // it is not used to find an existing payment here.
                    var item = msg.ExternalMsgItems.Where(a => a.Deleted == false && a.Key == "portalpaymentid").Select(x => x.Value).FirstOrDefault();
                    // A value that is not numeric throws FormatException, which goes to the catch
                    // block, so nothing is saved for this message.
                    if (!string.IsNullOrEmpty(item))
                        PortalId = Convert.ToInt64(item);

                    //Check it hasn't already been created.
                    var thePayment = dc.Payments.Where(x => x.PortalId == PortalId && x.Deleted == false).FirstOrDefault();
                    // A new payment gets only Created and CreatedBy here, and the loop fills in
                    // the rest. An existing payment is updated in place, and no modified stamp is
                    // set.
                    if (thePayment == null)
                    {
                        thePayment = new Payment
                        {
                            Created = DateTime.Now,
                            CreatedBy = user
                        };
                        create = true;
                    }

                    // Items are applied in the order the collection yields them. If a key appears
                    // twice, the later value overwrites the earlier one.
                    foreach (var itm in msg.ExternalMsgItems.Where(a => a.Deleted == false))
                    {
                        // Keys are compared in lowercase, so "PortalPaymentId" and
                        // "portalpaymentid" both reach the first case.
                        switch (itm.Key.ToLower())
                        {
                            case "portalpaymentid":
                                // Setting PortalCreated marks the row as having come from the
                                // portal.
                                thePayment.PortalId = Convert.ToInt32(itm.Value);
                                thePayment.PortalCreated = true;
                                break;
                            case "skipjobid":
                                // The message carries the portal's job and account ids. Helper
                                // lookups turn them into local ids before they are stored.
                                thePayment.SkipJobId = SkipJobHelper.GetJobIdFromJobPortalId(Convert.ToInt64(itm.Value), dc);
                                break;
                            case "accountid":
                                thePayment.AccountId = AccountHelper.GetAccountIdFromPortalId(Convert.ToInt32(itm.Value), dc);
                                break;
                            case "date":
                                // Empty values leave the existing field as it was. The text fields
                                // below, such as name and reference, are assigned directly, so an
                                // empty or null value overwrites them.
                                if (!string.IsNullOrEmpty(itm.Value))
                                {
                                    thePayment.Date = Convert.ToDateTime(itm.Value);
                                }
                                break;
                            case "paymenttypeid":
                                if (!string.IsNullOrEmpty(itm.Value))
                                {
                                    thePayment.PaymentTypeId = Convert.ToInt32(itm.Value);
                                }
                                break;
                            case "name":
                                thePayment.Name = itm.Value;
                                break;
                            case "reference":
                                thePayment.Reference = itm.Value;
                                break;
                            case "value":
                                if (!string.IsNullOrEmpty(itm.Value))
                                {
                                    // Convert.ToDecimal parses with the current culture, so
                                    // "12.50" becomes 12.50m where the decimal separator is a dot.
                                    thePayment.Value = Convert.ToDecimal(itm.Value);
                                }
                                break;
                            case "success":
                                if (!string.IsNullOrEmpty(itm.Value))
                                {
                                    // Convert.ToBoolean(string) accepts only "true" or "false" in
                                    // any casing. A value such as "1" throws and ends processing
                                    // through the catch block.
                                    thePayment.Success = Convert.ToBoolean(itm.Value);
                                }
                                break;
                            case "bounced":
                                if (!string.IsNullOrEmpty(itm.Value))
                                {
                                    thePayment.Bounced = Convert.ToBoolean(itm.Value);
                                }
                                break;
                            case "bouncedvalue":
                                if (!string.IsNullOrEmpty(itm.Value))
                                {
                                    // Unlike "value", this goes through GetNullDecimal, and only
                                    // for non-empty text.
                                    thePayment.BouncedValue = GetNullDecimal(itm.Value);
                                }
                                break;
                            case "description":
                                thePayment.Description = itm.Value;
                                break;
                            default:
                                break;
                        }
                    }

                    //Update or Save.
                    if (create)
                        dc.Payments.InsertOnSubmit(thePayment);

                    // SubmitChanges comes before the confirmation, so the Id sent back is the one
                    // saved for this payment. If it throws, nothing from this message is stored.
                    dc.SubmitChanges();

                    // The confirmation is sent only when a portal id was set, either by this
                    // message or on the stored row.
                    if (thePayment.PortalId != null)
                    {
                        //Send back confirmation.
                        SendRowConfirmationReceived("payment", thePayment.PortalId.Value, thePayment.Id, user, dc);
                    }

                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the caller cannot tell success from failure.
                // An exception raised after SubmitChanges, such as during the confirmation, leaves
                // the payment saved.
                LogHelper.LogErrorTo4Net(string.Format("An unexpected error occurred in the inbound Website updater. Message: {0}, Stack: {1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Inserts or updates a CreditCardTransaction from a queued portal message. When the row is
        /// new, the saved transaction is sent back out through SendCreditCardTransaction.
        /// </summary>
        public static void CreateCreditCardTransaction(long msgId, string user, ZalroniaDataContext dc)
        {
            try
            {
                var msg = dc.ExternalMsgs.Where(a => a.Deleted == false && a.Id == msgId).FirstOrDefault();
                if (msg != null)
                {
                    var create = false;
                    long? PortalId = null;
                    // As with payments, this exact-key lookup finds an existing row. When the key
                    // is absent, PortalId stays null and the query compares against null.
                    var item = msg.ExternalMsgItems.Where(a => a.Deleted == false && a.Key == "portalcreditcardtransactionid").Select(x => x.Value).FirstOrDefault();
                    if (!string.IsNullOrEmpty(item))
                        PortalId = Convert.ToInt64(item);

                    //Check it hasn't already been created.
                    var theCCT = dc.CreditCardTransactions.Where(x => x.PortalId == PortalId && x.Deleted == false).FirstOrDefault();
                    if (theCCT == null)
                    {
                        string line = "portalPayment";
                        // A new row is given the encrypted constant text "portalPayment" in every
                        // card field. No card details from the message are stored in those fields.
                        theCCT = new CreditCardTransaction
                        {
                            Created = DateTime.Now,
                            CardType = RijndaelHelper.Encrypt(line),
                            CardNumber = RijndaelHelper.Encrypt(line),
                            NameOnCard = RijndaelHelper.Encrypt(line),
                            CardStartDate = RijndaelHelper.Encrypt(line),
                            CardEndDate = RijndaelHelper.Encrypt(line),
                        };
                        create = true;
                    }
                    else
                    {
                        // Only existing rows are stamped as modified. New rows rely on Created,
                        // which may itself be replaced by a "created" item below.
                        theCCT.LastModified = DateTime.Now;
                        theCCT.LastModifiedBy = user;
                    }

                    foreach (var itm in msg.ExternalMsgItems.Where(a => a.Deleted == false))
                    {
                        switch (itm.Key.ToLower())
                        {
                            case "portalcreditcardtransactionid":
                                // This sets PortalCreated, which decides whether the "accountid"
                                // and "paymentid" cases below take effect.
                                theCCT.PortalId = Convert.ToInt64(itm.Value);
                                theCCT.PortalCreated = true;
                                break;
                            case "success":
                                if (!string.IsNullOrEmpty(itm.Value))
                                {
                                    theCCT.Success = Convert.ToBoolean(itm.Value);
                                }
                                break;
                            case "currency":
                                theCCT.Currency = itm.Value;
                                break;
                            case "firstname":
                                theCCT.Firstname = itm.Value;
                                break;
                            case "surname":
                                theCCT.Surname = itm.Value;
                                break;
                            case "line1":
                                theCCT.Line1 = itm.Value;
                                break;
                            case "line2":
                                theCCT.Line2 = itm.Value;
                                break;
                            case "line3":
                                theCCT.Line3 = itm.Value;
                                break;
                            case "city":
                                theCCT.City = itm.Value;
                                break;
                            case "postcode":
                                theCCT.Postcode = itm.Value;
                                break;
                            case "status":
                                theCCT.Status = itm.Value;
                                break;
                            case "statusdetail":
                                theCCT.StatusDetail = itm.Value;
                                break;
                            case "statusdbdetail":
                                theCCT.StatusDBDetail = itm.Value;
                                break;
                            case "vendortxcode":
                                theCCT.VendorTxCode = itm.Value;
                                break;
                            case "vpstxid":
                                theCCT.VPSTxId = itm.Value;
                                break;
                            case "txauthno":
                                theCCT.TxAuthNo = itm.Value;
                                break;
                            case "securitykey":
                                theCCT.SecurityKey = itm.Value;
                                break;
                            case "validationerrors":
                                theCCT.ValidationErrors = itm.Value;
                                break;
                            case "threedsecurestatus":
                                theCCT.ThreeDSecureStatus = itm.Value;
                                break;
                            case "avscv2result":
                                theCCT.AVSCV2Result = itm.Value;
                                break;
                            case "addressresult":
                                theCCT.AddressResult = itm.Value;
                                break;
                            case "cv2result":
                                theCCT.CV2Result = itm.Value;
                                break;
                            case "accountid":
                                // The account is linked only when PortalCreated is already true,
                                // either on a stored row or because a
                                // "portalcreditcardtransactionid" item came earlier in this loop.
                                // If that item comes later, the account item is ignored for a new
                                // row.
                                if (theCCT.PortalCreated)
                                {
                                    theCCT.AccountId = AccountHelper.GetAccountIdFromPortalId(Convert.ToInt32(itm.Value), dc);
                                }
                                break;
                            case "paymentid":
                                if (theCCT.PortalCreated)
                                {
                                    // When no Payment has this portal id, FirstOrDefault returns
                                    // the default for the Id type. That default is stored rather
                                    // than leaving the field untouched.
                                    theCCT.PaymentId = dc.Payments.Where(x => x.PortalId == Convert.ToInt64(itm.Value)).Select(x => x.Id).FirstOrDefault();
                                }
                                break;
                            case "created":
                                // Unlike the guarded fields, this converts without an emptiness
                                // check, so an empty value raises FormatException and ends
                                // processing through the catch block.
                                theCCT.Created = Convert.ToDateTime(itm.Value);
                                break;
                            default:
                                break;
                        }
                    }

                    //Update or Save.
                    if (create)
                    {
                        dc.CreditCardTransactions.InsertOnSubmit(theCCT);
                    }

                    // Both inserts and updates are written in one SubmitChanges call. A new row's
                    // Id is read only after this call.
                    dc.SubmitChanges();

                    // Only newly created transactions are sent back out. Updates to rows that
                    // already exist are saved locally but produce no outbound message.
                    if (create)
                    {
                        SendCreditCardTransaction(theCCT.Id, user, dc);
                    }
                    
                }
            }
            catch (Exception ex)
            {
                // This logs in the same way as CreatePayment and does not rethrow, so an outbound
                // send that fails after the save leaves the transaction stored.
                LogHelper.LogErrorTo4Net(string.Format("An unexpected error occurred in the inbound Website updater. Message: {0}, Stack: {1}", ex.Message, ex.StackTrace));
            }
        }

        #endregion //Update to DB From Que

    }
}
