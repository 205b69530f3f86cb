/*
 * Applies an inbound web-portal message, stored as an ExternalMsg with key/value ExternalMsgItems,
 * to a local Transaction or TransactionItem row. Each method first looks for a non-deleted row
 * carrying the message's portal id and starts a new row if none is found. It then copies each
 * recognised key onto that row, turning portal foreign ids and codes into local ids with lookups,
 * and submits. Rows that have a portal id are then confirmed back to the portal. Because items
 * find their parent transaction by its portal id, a transaction message has to be applied before
 * its item messages for that link to be set.
 */
namespace FenbeNia.External.WebPortal
{
    using Zalronia.DataBase;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using FenbeNia;
    using ZalroniaStoreDatabase;

    public partial class WebPortalHelper : ExternalBase
    {
        /// <summary>
        /// Upserts one Transaction from message msgId, then hands the saved row to SendTransaction;
        /// user is used only for the portal confirmation.
        /// </summary>
        public static void CreateTransaction(long msgId, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext idc)
        {
            try
            {
                // A missing or soft-deleted message makes the whole method do nothing, with no log
                // entry.
                var item = dc.ExternalMsgs.Where(a => a.Deleted == false && (a.Id == msgId)).FirstOrDefault();

                if (item != null)
                {
                    long? PortalId = null;
                    bool create = false;
                    // This pre-lookup compares the key exactly, while the switch below lowercases
                    // keys. A key sent as "PortalTransactionId" would still set PortalId in the
                    // loop, but it would not be used here to find an existing row.
                    var ExternalString = item.ExternalMsgItems.Where(a => !a.Deleted && a.Key == "portaltransactionid").Select(x => x.Value).FirstOrDefault();
                    // A non-numeric value throws here and ends up in the catch below, so nothing
                    // is saved.
                    if (!string.IsNullOrEmpty(ExternalString)) PortalId = Convert.ToInt64(ExternalString);

                    Transaction d = null;

                    // A match means the message updates that row in place instead of inserting a
                    // duplicate.
                    d = dc.Transactions.Where(x => x.PortalId == PortalId && x.Deleted == false).FirstOrDefault();

                    if (d == null)
                    {
                        d = new Transaction();
                        create = true;
                    }

                    // Items are applied in stored order, so if a key repeats, the last value wins.
                    // Keys not listed in the switch are ignored.
                    foreach (var property in item.ExternalMsgItems.Where(a => !a.Deleted))
                    {
                        switch (property.Key.ToLower())
                        {
                            // Setting PortalCreated here is what enables the foreign-id lookups
                            // below. On a new row, those lookups only run if this item has already
                            // been processed earlier in the loop.
                            case "portaltransactionid": d.PortalId = Convert.ToInt64(property.Value); d.PortalCreated = true; break;
                            case "account_accountid":
                                // The account is resolved by its portal id, not taken as a local
                                // id. If no non-deleted account matches, AccountId and AccountCode
                                // keep their previous values.
                                if (d.PortalCreated == true && !string.IsNullOrEmpty(property.Value))
                                {
                                    var account = dc.Accounts.Where(x => x.PortalId == Convert.ToInt64(property.Value) && x.Deleted == false).Select(x => new { Id = x.Id, AccountNo = x.AccountNo }).FirstOrDefault();
                                    if (account != null)
                                    {
                                        d.AccountId = account.Id;
                                        d.AccountCode = account.AccountNo;
                                    }
                                }
                                break;
                            case "accountname": d.AccountName = property.Value; break;
                            case "address_addressid":
                                // The same portal-id resolution as for the account. It fills both
                                // the local address id and its number.
                                if (d.PortalCreated == true && !string.IsNullOrEmpty(property.Value))
                                {
                                    var address = dc.Addresses.Where(x => x.PortalId == Convert.ToInt64(property.Value) && x.Deleted == false).Select(x => new { Id = x.Id, AddressNo = x.AddressNo }).FirstOrDefault();
                                    if (address != null)
                                    {
                                        d.AddressId = address.Id;
                                        d.CollectionAddressNo = address.AddressNo;
                                    }
                                }
                                break;
                            // Convert.ToBoolean accepts only "true"/"false" text (any case), so a
                            // value such as "1" throws and aborts the whole message.
                            case "cashsale": if (!string.IsNullOrEmpty(property.Value)) d.CashSale = Convert.ToBoolean(property.Value); break;
                            case "collectionaddressname": d.CollectionAddressName = property.Value; break;
                            case "collectionaddress1": d.CollectionAddress1 = property.Value; break;
                            case "collectionaddress2": d.CollectionAddress2 = property.Value; break;
                            case "collectionaddress3": d.CollectionAddress3 = property.Value; break;
                            case "collectionaddresscounty": d.CollectionCounty = property.Value; break;
                            case "collectionaddresstown": d.CollectionTown = property.Value; break;
                            case "collectionaddresspostcode": d.CollectionPostcode = property.Value; break;
                            case "accountaddress1": d.AccountAddress1 = property.Value; break;
                            case "accountaddress2": d.AccountAddress2 = property.Value; break;
                            case "accountaddress3": d.AccountAddress3 = property.Value; break;
                            case "accountaddresscounty": d.AccountCounty = property.Value; break;
                            case "accounttown": d.AccountTown = property.Value; break;
                            case "accountpostcode": d.AccountPostcode = property.Value; break;
                            case "contactname": d.ContactName = property.Value; break;
                            case "contacttel": d.ContactTel = property.Value; break;
                            case "customerorderno": d.CustomerOrderNo = property.Value; break;
                            // Empty values are skipped, so an existing timestamp is kept rather
                            // than cleared.
                            case "eventtimestamp": if (!string.IsNullOrEmpty(property.Value)) d.EventTimestamp = Convert.ToDateTime(property.Value); break;
                            case "eventtypeid": if (!string.IsNullOrEmpty(property.Value)) d.EventTypeId = Convert.ToInt32(property.Value); break;
                            case "ewccode": d.EWCCode = property.Value; break;
                            case "notes": d.Notes = property.Value; break;
                            case "skipjob_skipjobid":
                                if (d.PortalCreated == true && !string.IsNullOrEmpty(property.Value))
                                {
                                    // Skip jobs are matched on PortalSkipJobId. The local ticket
                                    // number is copied along with the local id.
                                    var s = dc.SkipJobs.Where(x => x.PortalSkipJobId == Convert.ToInt64(property.Value) && x.Deleted == false).FirstOrDefault();
                                    if (s != null)
                                    {
                                        d.TicketNo = s.TicketNo;
                                        d.SkipTicketId = s.Id;
                                    }
                                }
                                break;
                            case "skiporder_skiporderid":
                                if (d.PortalCreated == true && !string.IsNullOrEmpty(property.Value))
                                {
                                    // Select(x => x.Id).FirstOrDefault() returns 0 when nothing
                                    // matches, so 0 is read as "not found" and the previous
                                    // SkipOrderId is kept.
                                    var id = dc.SkipOrders.Where(x => x.PortalId == Convert.ToInt64(property.Value) && x.Deleted == false).Select(x => x.Id).FirstOrDefault();
                                    if (id != 0) d.SkipOrderId = id;
                                }
                                break;
                            // "true" soft-deletes the row, and it is still submitted and
                            // confirmed. The lookup above then skips it, so a later message with
                            // the same portal id would insert a new row.
                            case "deleted": if (!string.IsNullOrEmpty(property.Value)) d.Deleted = Convert.ToBoolean(property.Value); break;
                            case "totalprice":
                                if (!string.IsNullOrEmpty(property.Value))
                                {
                                    // Convert.ToDecimal parses with the current thread culture, so
                                    // the decimal separator has to match the server's culture.
                                    d.TotalPrice = Convert.ToDecimal(property.Value);
                                }
                                break;
                            case "createdby": d.CreatedBy = property.Value; break;
                            // Unlike eventtimestamp, an empty value is not skipped here. It fails
                            // conversion and sends the whole message to the catch unsaved.
                            case "created": d.Created = Convert.ToDateTime(property.Value); break;
                            case "editedby": d.LastModifiedBy = property.Value; break;
                            case "lastedited": d.LastModified = Convert.ToDateTime(property.Value); break;
                        }
                    }

                    // Only new rows are queued for insert. Existing rows are tracked by the
                    // context and saved by the same SubmitChanges.
                    if (create) dc.Transactions.InsertOnSubmit(d);
                    dc.SubmitChanges();

                    // Both the confirmation and the send read d.Id, so they must follow the
                    // submit. A row that never received a portal id is saved but not confirmed.
                    if(d.PortalId.HasValue)
                    {
                        SendRowConfirmationReceived("transaction", d.PortalId.Value, d.Id, user, dc);
                    }

                    // This runs whether or not the row has a portal id, and it always passes the
                    // fixed name "Portal User" instead of the user argument. The idc context is
                    // used only here.
                    SendTransaction(d.Id, false, "Portal User", dc, idc, null);
                }
            }
            catch (Exception ex)
            {
                // Every failure is logged and swallowed, so the caller cannot tell it happened. A
                // failure after the submit leaves the row saved but possibly unconfirmed or
                // unsent.
                LogHelper.LogErrorTo4Net(string.Format("An unexpected error occurred in the inbound Website updater. Message: {0}, Stack: {1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Upserts one TransactionItem from message msgId. Unlike CreateTransaction, it needs no
        /// store context and triggers no send after saving.
        /// </summary>
        public static void CreateTransactionItem(long msgId, string user, ZalroniaDataContext dc)
        {
            try
            {
                var item = dc.ExternalMsgs.Where(a => a.Deleted == false && (a.Id == msgId)).FirstOrDefault();

                if (item != null)
                {
                    long? PortalId = null;
                    bool create = false;
                    // As with transactions, the key is matched exactly here but case-insensitively
                    // in the switch.
                    var ExternalString = item.ExternalMsgItems.Where(a => !a.Deleted && a.Key == "portaltransactionitemid").Select(x => x.Value).FirstOrDefault();
                    if (!string.IsNullOrEmpty(ExternalString)) PortalId = Convert.ToInt64(ExternalString);

                    TransactionItem d = null;

                    d = dc.TransactionItems.Where(x => x.PortalId == PortalId && x.Deleted == false).FirstOrDefault();

                    if (d == null)
                    {
                        d = new TransactionItem();
                        create = true;
                    }

                    foreach (var property in item.ExternalMsgItems.Where(a => !a.Deleted))
                    {
                        switch (property.Key.ToLower())
                        {
                            // As in CreateTransaction, this flag gates the transaction, activity,
                            // outlet, product-group and invoice cases, so on a new row those keys
                            // only take effect if they appear after this one.
                            case "portaltransactionitemid": d.PortalId = Convert.ToInt64(property.Value); d.PortalCreated = true; break;
                            case "transaction_transactionid":
                                // Unlike the transaction's lookups, this case does not skip empty
                                // values before converting.
                                if (d.PortalCreated == true)
                                {
                                    // The parent is found by the transaction's portal id. If it
                                    // has not been received yet, the lookup returns 0 and
                                    // TransactionId is left unset.
                                    var id = dc.Transactions.Where(x => x.PortalId == Convert.ToInt64(property.Value) && x.Deleted == false).Select(x => x.Id).FirstOrDefault();
                                    if (id != 0) d.TransactionId = id;
                                }
                                break;
                            case "activitycode":
                                if (d.PortalCreated == true)
                                {
                                    // Activities are resolved by code. The code is stored only
                                    // when a non-deleted activity with that code exists, so an
                                    // unknown code leaves both fields unchanged.
                                    var id = dc.ActivityCodes.Where(x => x.Code == property.Value && x.Deleted == false).Select(x => x.Id).FirstOrDefault();
                                    if (id != 0)
                                    {
                                        d.ActivityId = id;
                                        d.ActivityCode = property.Value;
                                    }
                                }
                                break;
                            case "activitydescription": d.ActivityDescription = property.Value; break;
                            case "areacode_codetypeid":
                                if (!string.IsNullOrEmpty(property.Value))
                                {
                                    // The area id is stored as sent, with no lookup against local
                                    // data, unlike the portal-id cases.
                                    d.AreaId = Convert.ToInt32(property.Value);
                                }
                                break;
                            case "areacodecode": d.AreaCode = property.Value; break;
                            case "areadescription": d.AreaDescription = property.Value; break;
                            case "eventitemtypeid":
                                if (!string.IsNullOrEmpty(property.Value))
                                {
                                    d.EventItemTypeId = Convert.ToInt32(property.Value);
                                }
                                break;
                            case "ewccode": d.EWCCode = property.Value; break;
                            case "invoice_invoiceid":
                                // The invoice id value itself is not stored; its presence only
                                // marks the item TBC.
                                if (d.PortalCreated == true)
                                {
                                    d.TBC = true;
                                }
                                break;
                            case "notes": d.Notes = property.Value; break;
                            case "outletcode":
                                if (d.PortalCreated == true)
                                {
                                    // Outlets use the same code-to-id pattern as activity codes:
                                    // both fields are set only on a match.
                                    var id = dc.Outlets.Where(x => x.Code == property.Value && x.Deleted == false).Select(x => x.Id).FirstOrDefault();
                                    if (id != 0)
                                    {
                                        d.OutletId = id;
                                        d.OutletCode = property.Value;
                                    }
                                }
                                break;
                            case "outletname": d.Outlet = property.Value; break;
                            case "product_productid":
                                if (!string.IsNullOrEmpty(property.Value))
                                {
                                    // Like AreaId, the product id is taken directly from the
                                    // message.
                                    d.ProductId = Convert.ToInt32(property.Value);
                                }
                                break;
                            case "productcode": d.ProductCode = property.Value; break;
                            case "productdescription": d.ProductDescription = property.Value; break;
                            case "productgroupcode":
                                if (d.PortalCreated == true)
                                {
                                    // Product groups are looked up in ProductTypes by code, with
                                    // the same match-only update as outlets.
                                    var id = dc.ProductTypes.Where(x => x.Code == property.Value && x.Deleted == false).Select(x => x.Id).FirstOrDefault();
                                    if (id != 0)
                                    {
                                        d.ProductGroupId = id;
                                        d.ProductGroupCode = property.Value;
                                    }
                                }
                                break;
                            case "productgroupdesc": d.ProductGroupDesc = property.Value; break;
                            case "productprice":
                                if (!string.IsNullOrEmpty(property.Value))
                                {
                                    d.ProductPrice = Convert.ToDecimal(property.Value);
                                }
                                break;
                            case "quantity":
                                if (!string.IsNullOrEmpty(property.Value))
                                {
                                    // Quantity and the price fields below are stored as sent.
                                    // Nothing here recomputes TotalPrice from Quantity and
                                    // UnitPrice.
                                    d.Quantity = Convert.ToDecimal(property.Value);
                                }
                                break;
                            case "totalprice":
                                if (!string.IsNullOrEmpty(property.Value))
                                {
                                    d.TotalPrice = Convert.ToDecimal(property.Value);
                                }
                                break;
                            case "unitprice":
                                if (!string.IsNullOrEmpty(property.Value))
                                {
                                    d.UnitPrice = Convert.ToDecimal(property.Value);
                                }
                                break;
                            case "unitofsalecode": d.UnitOfSaleCode = property.Value; break;
                            case "unitofsaledescription": d.UnitOfSaleDescription = property.Value; break;
                            case "vatcode": d.VatCode = property.Value; break;
                            case "vatrate":
                                if (!string.IsNullOrEmpty(property.Value))
                                {
                                    d.VatRate = Convert.ToDecimal(property.Value);
                                }
                                break;
                            case "wastetype": d.WasteType = property.Value; break;
                            case "zalroniazoneid":
                                if (!string.IsNullOrEmpty(property.Value))
                                {
                                    // The zone id is also taken directly from the message, without
                                    // a lookup.
                                    d.ZoneId = Convert.ToInt32(property.Value);
                                }
                                break;
                            case "zonecode": d.ZoneCode = property.Value; break;
                            case "zonedescription": d.ZoneDescription = property.Value; break;
                            case "deleted": if (!string.IsNullOrEmpty(property.Value)) d.Deleted = Convert.ToBoolean(property.Value); break;
                            case "createdby": d.CreatedBy = property.Value; break;
                            case "created": d.Created = Convert.ToDateTime(property.Value); break;
                            case "editedby": d.LastModifiedBy = property.Value; break;
                            case "lastedited": d.LastModified = Convert.ToDateTime(property.Value); break;
                            case "skiporderchargeid":
                                if (!string.IsNullOrEmpty(property.Value))
                                {
                                    // This lookup neither filters out deleted charges nor waits
                                    // for PortalCreated, so it runs wherever the key appears in
                                    // the message.
                                    var id = dc.SkipOrderCharges.Where(x => x.PortalId == Convert.ToInt64(property.Value)).Select(x => x.Id).FirstOrDefault();
                                    if (id != 0) d.SkipOrderChargeId = id;
                                }
                                break;
                            case "companyid":
                                if (!string.IsNullOrEmpty(property.Value))
                                {
                                    // The company code is derived from the id through
                                    // CompanyHelper, so the two values stay consistent with local
                                    // company data.
                                    d.CompanyId = Convert.ToInt32(property.Value);
                                    d.CompanyCode = CompanyHelper.GetCompanyCodeFromId(d.CompanyId, dc);
                                }
                                break;
                        }
                    }

                    // As for transactions, only a new item is queued. Changes to an existing one
                    // are saved by the same submit.
                    if (create)
                    {
                        dc.TransactionItems.InsertOnSubmit(d);
                    }
                    dc.SubmitChanges();

                    // Confirmation needs the id assigned by the submit above, so it follows it.
                    if (d.PortalId.HasValue)
                    {
                        SendRowConfirmationReceived("transactionitem", d.PortalId.Value, d.Id, user, dc);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed in the same way as in CreateTransaction.
                LogHelper.LogErrorTo4Net(string.Format("An unexpected error occurred in the inbound Website updater. Message: {0}, Stack: {1}", ex.Message, ex.StackTrace));
            }
        }
    }
}
