/*
 * Turns one stored transaction into a portal exchange record and queues it for the website. It
 * then queues what hangs off that record: its line items, the images filed against its skip,
 * material or weighbridge job, and the weighbridge job reached through its skip ticket. A setting
 * picks the record format, either many named text fields or one serialized portal object, and the
 * same choice is handed to every line item. The work runs in a fixed order: header first, then
 * items in batches of ten, then images one at a time inside a guarded block, and the weighbridge
 * job last. The only state carried between those stages is the local skipTicketId, which is filled
 * while the header is built and read at the very end.
 */
using Zalronia.DataBase;
using System;
using System.Collections.Generic;
using System.Linq;
using ZalroniaStoreDatabase;
using Zalronia.Core;
using Zalronia.Core.External;
using LanbeZo;

namespace FenbeNia.External.WebPortal {
    public partial class WebPortalHelper : ExternalBase {
        /// <summary>
        /// transaction may be passed in to avoid a second query. When it is null, the record is
        /// loaded by transactionId, and if no row is found nothing is queued at all.
        /// </summary>
        public static void SendTransaction(long transactionId, bool deleteOnPortal, String wscreatedby, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore, Zalronia.DataBase.Transaction transaction = null) {
            // A caller-supplied entity is used as given, and transactionId is then never read.
            // Every later step reads transaction.Id or other columns of the entity, so an entity
            // and a mismatched id send the entity's own record.
            if (transaction == null) {
                // FirstOrDefault gives null when no row has this Id. The null check below then
                // skips the header, the items, the images and the weighbridge job alike, and the
                // method returns without an error or a log entry.
                transaction = dc.Transactions.Where(a => a.Id == transactionId).FirstOrDefault();
            }            

            if (transaction != null) {
                // itemId is the record's Id written as decimal text. It is turned back into a long
                // for the header and reused unchanged as the queue key passed to SaveToQue, so the
                // header and the queue entry always name the same record.
                String itemId = transaction.Id.ToString();
                if (!itemId.IsNullOrEmpty()) {
                    // The header is built with DataType.Normal and the "transaction" type. Every
                    // field below is appended to this one exchange item.
                    ExchangeItem newData = CreateHeaderSection(Convert.ToInt64(itemId), "transaction", DataType.Normal);
                    // wid is added before the format branch, so it is the first field of every
                    // header, whatever the format and whether or not the record is marked deleted.
                    newData.Items.Add(new ExchangeRecordItem { Name = "wid", Value = transaction.Id.ToString() });

                    // This setting chooses between one serialized "singledata" field and many
                    // named fields. It defaults to true when missing, and the same choice is
                    // passed to every line item below.
                    Boolean sendDataAsSingleObject = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportal_senddataasoneobject", dc), true);
                    // skipTicketId is declared outside both format branches because either branch
                    // fills it, and it is read after the images to decide whether the weighbridge
                    // job goes out. In the field-by-field branch it stays null for a deleted
                    // record, because the lookup sits only in the non-deleted path. The
                    // single-object branch always runs the lookup, so a deleted record there can
                    // still reach SendWeighbridgeTransactionJob.
                    int? skipTicketId = null;

                    // The field-by-field format is the only one that strips a deleted record down
                    // to a deletion flag. The single-object branch serializes the full record,
                    // marked deleted when Deleted or deleteOnPortal is set.
                    if (!sendDataAsSingleObject) {
                        // A record counts as deleted for the portal if it is deleted locally or
                        // the caller asks for deletion. Either way, only wid and deleted=True are
                        // sent.
                        if (transaction.Deleted == false && deleteOnPortal == false) {
                            // The portal key is consignmentnotenumber while the source column is
                            // ConsignmentNoteCode. The single-object branch maps the column to
                            // ConsignmentNoteNumber in the same way.
                            newData.Items.Add(new ExchangeRecordItem { Name = "consignmentnotenumber", Value = transaction.ConsignmentNoteCode });
                            // Fields wrapped in GetString are converted before they reach Value,
                            // and the others are assigned directly. The same split runs through
                            // the whole list, so a new column follows whichever pattern matches
                            // its type.
                            newData.Items.Add(new ExchangeRecordItem { Name = "eventtypeid", Value = GetString(transaction.EventTypeId) });
                            newData.Items.Add(new ExchangeRecordItem { Name = "created", Value = GetString(transaction.Created) });
                            newData.Items.Add(new ExchangeRecordItem { Name = "createdby", Value = transaction.CreatedBy });
                            newData.Items.Add(new ExchangeRecordItem { Name = "eventtimestamp", Value = GetString(transaction.EventTimestamp) });
                            newData.Items.Add(new ExchangeRecordItem { Name = "timescheduled", Value = GetString(transaction.TimeScheduled) });
                            newData.Items.Add(new ExchangeRecordItem { Name = "totalprice", Value = GetString(transaction.TotalPrice) });
                            newData.Items.Add(new ExchangeRecordItem { Name = "addressinvoicegrouptype", Value = GetString(transaction.AddressInvoiceGroupType) });
                            newData.Items.Add(new ExchangeRecordItem { Name = "collectionaddressno", Value = transaction.CollectionAddressNo });
                            newData.Items.Add(new ExchangeRecordItem { Name = "collectionaddressname", Value = transaction.CollectionAddressName });
                            newData.Items.Add(new ExchangeRecordItem { Name = "collectionaddress1", Value = transaction.CollectionAddress1 });
                            newData.Items.Add(new ExchangeRecordItem { Name = "collectionaddress2", Value = transaction.CollectionAddress2 });
                            newData.Items.Add(new ExchangeRecordItem { Name = "collectionaddress3", Value = transaction.CollectionAddress3 });
                            newData.Items.Add(new ExchangeRecordItem { Name = "collectiontown", Value = transaction.CollectionTown });
                            newData.Items.Add(new ExchangeRecordItem { Name = "collectioncounty", Value = transaction.CollectionCounty });
                            newData.Items.Add(new ExchangeRecordItem { Name = "collectionpostcode", Value = transaction.CollectionPostcode });
                            // Keys are spelled one by one: accountwid, addresswid and vehiclewid
                            // take a wid suffix, while collectionid, skipticketid and
                            // tradecontractid keep id. Keys go out exactly as written, so renaming
                            // one changes what the portal receives.
                            newData.Items.Add(new ExchangeRecordItem { Name = "accountwid", Value = GetString(transaction.AccountId) });
                            newData.Items.Add(new ExchangeRecordItem { Name = "accountcode", Value = transaction.AccountCode });
                            newData.Items.Add(new ExchangeRecordItem { Name = "accountname", Value = transaction.AccountName });
                            newData.Items.Add(new ExchangeRecordItem { Name = "accountref", Value = transaction.AccountRef });
                            newData.Items.Add(new ExchangeRecordItem { Name = "accountaddressname", Value = transaction.AccountAddressName });
                            newData.Items.Add(new ExchangeRecordItem { Name = "accountaddress1", Value = transaction.AccountAddress1 });
                            newData.Items.Add(new ExchangeRecordItem { Name = "accountaddress2", Value = transaction.AccountAddress2 });
                            newData.Items.Add(new ExchangeRecordItem { Name = "accountaddress3", Value = transaction.AccountAddress3 });
                            newData.Items.Add(new ExchangeRecordItem { Name = "accounttown", Value = transaction.AccountTown });
                            newData.Items.Add(new ExchangeRecordItem { Name = "accountcounty", Value = transaction.AccountCounty });
                            newData.Items.Add(new ExchangeRecordItem { Name = "accountpostcode", Value = transaction.AccountPostcode });
                            newData.Items.Add(new ExchangeRecordItem { Name = "vehiclereg", Value = transaction.VehicleReg });
                            newData.Items.Add(new ExchangeRecordItem { Name = "vehicledriver", Value = transaction.VehicleDriver });
                            newData.Items.Add(new ExchangeRecordItem { Name = "tradecontractid", Value = GetString(transaction.TradeContractId) });
                            newData.Items.Add(new ExchangeRecordItem { Name = "tradecontractref", Value = transaction.TradeContractRef });
                            newData.Items.Add(new ExchangeRecordItem { Name = "exceptiontext", Value = transaction.ExceptionText });
                            newData.Items.Add(new ExchangeRecordItem { Name = "latitude", Value = GetString(transaction.Latitude) });
                            newData.Items.Add(new ExchangeRecordItem { Name = "longitude", Value = GetString(transaction.Longitude) });
                            newData.Items.Add(new ExchangeRecordItem { Name = "smallnotes", Value = transaction.SmallNotes });
                            newData.Items.Add(new ExchangeRecordItem { Name = "notes", Value = transaction.Notes });
                            newData.Items.Add(new ExchangeRecordItem { Name = "directions", Value = transaction.Directions });
                            newData.Items.Add(new ExchangeRecordItem { Name = "contractorderno", Value = transaction.ContractOrderNo });
                            newData.Items.Add(new ExchangeRecordItem { Name = "contractitemorderno", Value = transaction.ContractItemOrderNo });
                            newData.Items.Add(new ExchangeRecordItem { Name = "contractinvoicetype", Value = transaction.ContractInvoiceType });
                            newData.Items.Add(new ExchangeRecordItem { Name = "addresswid", Value = GetString(transaction.AddressId) });
                            newData.Items.Add(new ExchangeRecordItem { Name = "collectionid", Value = GetString(transaction.CollectionId) });
                            newData.Items.Add(new ExchangeRecordItem { Name = "skiporderid", Value = GetString(transaction.SkipOrderId) });
                            // skipticketid carries the transaction's own SkipTicketId column. It
                            // is distinct from skipweighbridgeticketid further down, which carries
                            // the Id of the weighbridge job found through that ticket.
                            newData.Items.Add(new ExchangeRecordItem { Name = "skipticketid", Value = GetString(transaction.SkipTicketId) });
                            newData.Items.Add(new ExchangeRecordItem { Name = "materialorderid", Value = GetString(transaction.MaterialOrderId) });
                            newData.Items.Add(new ExchangeRecordItem { Name = "materialticketid", Value = GetString(transaction.MaterialTicketId) });
                            newData.Items.Add(new ExchangeRecordItem { Name = "onstop", Value = GetString(transaction.OnStop) });
                            newData.Items.Add(new ExchangeRecordItem { Name = "insuspension", Value = GetString(transaction.InSuspension) });
                            newData.Items.Add(new ExchangeRecordItem { Name = "insuspensionstillinvoice", Value = GetString(transaction.InSuspensionStillInvoice) });
                            newData.Items.Add(new ExchangeRecordItem { Name = "siccode", Value = transaction.SicCode });
                            newData.Items.Add(new ExchangeRecordItem { Name = "ewccode", Value = transaction.EWCCode });
                            newData.Items.Add(new ExchangeRecordItem { Name = "cashsale", Value = GetString(transaction.CashSale) });
                            newData.Items.Add(new ExchangeRecordItem { Name = "customerorderno", Value = transaction.CustomerOrderNo });
                            newData.Items.Add(new ExchangeRecordItem { Name = "timeonsite", Value = transaction.TimeOnSite });
                            newData.Items.Add(new ExchangeRecordItem { Name = "timeoffsite", Value = transaction.TimeOffSite });
                            newData.Items.Add(new ExchangeRecordItem { Name = "excemptno", Value = transaction.ExcemptNo });
                            newData.Items.Add(new ExchangeRecordItem { Name = "entry", Value = GetString(transaction.Entry) });
                            newData.Items.Add(new ExchangeRecordItem { Name = "supplierfromid", Value = GetString(transaction.SupplierFromId) });
                            newData.Items.Add(new ExchangeRecordItem { Name = "supplierfromticketno", Value = transaction.SupplierFromTicketNo });
                            newData.Items.Add(new ExchangeRecordItem { Name = "supplierfromname", Value = transaction.SupplierFromName });
                            newData.Items.Add(new ExchangeRecordItem { Name = "supplierfrominvoicename", Value = transaction.SupplierFromInvoiceName });
                            newData.Items.Add(new ExchangeRecordItem { Name = "contactname", Value = transaction.ContactName });
                            newData.Items.Add(new ExchangeRecordItem { Name = "contacttel", Value = transaction.ContactTel });
                            newData.Items.Add(new ExchangeRecordItem { Name = "lastmodified", Value = GetString(transaction.LastModified) });
                            newData.Items.Add(new ExchangeRecordItem { Name = "lastmodifiedby", Value = transaction.LastModifiedBy });
                            // This branch runs only when Deleted compares equal to false, so the
                            // deleted field here always carries the GetString form of false. A
                            // deleted record takes the else branch instead, which sends the
                            // deleted flag with nothing else.
                            newData.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = GetString(transaction.Deleted) });
                            newData.Items.Add(new ExchangeRecordItem { Name = "ticketno", Value = GetString(transaction.TicketNo) });
                            // Whether WeighbridgeTicketId has a value steers two later lookups.
                            // The skip-ticket lookup runs only without it, and the printprices
                            // lookup runs only with it, so at most one of those two queries is
                            // made for each record.
                            newData.Items.Add(new ExchangeRecordItem { Name = "weighbridgeticketid", Value = GetString(transaction.WeighbridgeTicketId) });
                            newData.Items.Add(new ExchangeRecordItem { Name = "ticketcreated", Value = GetString(transaction.TicketCreated) });
                            newData.Items.Add(new ExchangeRecordItem { Name = "ticketcreatedby", Value = transaction.TicketCreatedBy });
                            newData.Items.Add(new ExchangeRecordItem { Name = "ticketorderedby", Value = transaction.TicketOrderedBy });
                            newData.Items.Add(new ExchangeRecordItem { Name = "ticketorderedfor", Value = transaction.TicketOrderedFor });
                            newData.Items.Add(new ExchangeRecordItem { Name = "timestart", Value = GetString(transaction.TimeStart) });
                            // TimeStop is assigned without GetString, while TimeStart just above
                            // goes through it. The single-object branch treats the pair the same
                            // way, converting TimeStart and copying TimeStop.
                            newData.Items.Add(new ExchangeRecordItem { Name = "timestop", Value = transaction.TimeStop });
                            newData.Items.Add(new ExchangeRecordItem { Name = "driverfeedback", Value = transaction.DriverFeedback });
                            newData.Items.Add(new ExchangeRecordItem { Name = "notesmobile", Value = transaction.NotesMobile });
                            newData.Items.Add(new ExchangeRecordItem { Name = "wastetypeconfcode", Value = transaction.WasteTypeConfCode });
                            newData.Items.Add(new ExchangeRecordItem { Name = "wastetypeconfdesc", Value = transaction.WasteTypeConfDesc });
                            newData.Items.Add(new ExchangeRecordItem { Name = "parkingticket", Value = transaction.ParkingTicket });
                            newData.Items.Add(new ExchangeRecordItem { Name = "parkingticketvalue", Value = transaction.ParkingTicketValue });
                            newData.Items.Add(new ExchangeRecordItem { Name = "cancelled", Value = GetString(transaction.Cancelled) });
                            newData.Items.Add(new ExchangeRecordItem { Name = "cancelledreason", Value = transaction.CancelledReason });
                            newData.Items.Add(new ExchangeRecordItem { Name = "isincongestioncharge", Value = GetString(transaction.IsInCongestionCharge) });
                            newData.Items.Add(new ExchangeRecordItem { Name = "hasparsedthroughweighbridge", Value = GetString(transaction.HasParsedThroughWeighbridge) });
                            newData.Items.Add(new ExchangeRecordItem { Name = "tippticketno", Value = transaction.TippTicketNo });
                            newData.Items.Add(new ExchangeRecordItem { Name = "tipplocation", Value = transaction.TippLocation });
                            newData.Items.Add(new ExchangeRecordItem { Name = "carrierid", Value = transaction.CarrierId });
                            // Signatures travel in ImageDataField, not Value, so they are carried
                            // as image data rather than text.
                            newData.Items.Add(new ExchangeRecordItem { Name = "fromemployeesignature", ImageDataField = transaction.FromEmployeeSignature });
                            // Each signature image is followed by a text field naming who signed
                            // it. The four signatures therefore produce eight items, in
                            // from-employee, from-other, to-employee, to-other order.
                            newData.Items.Add(new ExchangeRecordItem { Name = "fromemployeesignaturesignedby", Value = transaction.FromEmployeeSignatureSignedBy });
                            newData.Items.Add(new ExchangeRecordItem { Name = "fromothersignature", ImageDataField = transaction.FromOtherSignature });
                            newData.Items.Add(new ExchangeRecordItem { Name = "fromothersignaturesignedby", Value = transaction.FromOtherSignatureSignedBy });
                            newData.Items.Add(new ExchangeRecordItem { Name = "toemployeesignature", ImageDataField = transaction.ToEmployeeSignature });
                            newData.Items.Add(new ExchangeRecordItem { Name = "toemployeesignaturesignedby", Value = transaction.ToEmployeeSignatureSignedBy });
                            newData.Items.Add(new ExchangeRecordItem { Name = "toothersignature", ImageDataField = transaction.ToOtherSignature });
                            newData.Items.Add(new ExchangeRecordItem { Name = "toothersignaturesignedby", Value = transaction.ToOtherSignatureSignedBy });
                            // The haulier code sent here is also the input to the externalsupplier
                            // check further down.
                            newData.Items.Add(new ExchangeRecordItem { Name = "hauliercode", Value = transaction.HaulierCode });
                            newData.Items.Add(new ExchangeRecordItem { Name = "hauliername", Value = transaction.HaulierName });
                            newData.Items.Add(new ExchangeRecordItem { Name = "haulierref", Value = transaction.HaulierRef });
                            newData.Items.Add(new ExchangeRecordItem { Name = "haulierselfbilled", Value = GetString(transaction.HaulierSelfBilled) });
                            newData.Items.Add(new ExchangeRecordItem { Name = "haulierselfbilleddocid", Value = GetString(transaction.HaulierSelfBilledDocId) });
                            newData.Items.Add(new ExchangeRecordItem { Name = "baddebt", Value = GetString(transaction.BadDebt) });
                            newData.Items.Add(new ExchangeRecordItem { Name = "baddebtcontact", Value = transaction.BadDebtContact });
                            newData.Items.Add(new ExchangeRecordItem { Name = "baddebttel", Value = transaction.BadDebtTel });
                            newData.Items.Add(new ExchangeRecordItem { Name = "baddebtnotes", Value = transaction.BadDebtNotes });
                            newData.Items.Add(new ExchangeRecordItem { Name = "salesrepcode", Value = transaction.SalesRepCode });
                            newData.Items.Add(new ExchangeRecordItem { Name = "salesrepname", Value = transaction.SalesRepName });
                            newData.Items.Add(new ExchangeRecordItem { Name = "tipoutletid", Value = GetString(transaction.TipOutletId) });
                            newData.Items.Add(new ExchangeRecordItem { Name = "tipoutletcode", Value = transaction.TipOutletCode });
                            newData.Items.Add(new ExchangeRecordItem { Name = "driverhandheldactual", Value = transaction.DriverHandheldActual });
                            newData.Items.Add(new ExchangeRecordItem { Name = "round", Value = transaction.Round });
                            newData.Items.Add(new ExchangeRecordItem { Name = "sealno", Value = transaction.SealNo });
                            // PermitRequired is formatted with ToString rather than GetString.
                            newData.Items.Add(new ExchangeRecordItem { Name = "permitrequired", Value = transaction.PermitRequired.ToString() });
                            newData.Items.Add(new ExchangeRecordItem { Name = "externalref1", Value = transaction.ExternalRef1 });
                            newData.Items.Add(new ExchangeRecordItem { Name = "externalref2", Value = transaction.ExternalRef2 });
                            newData.Items.Add(new ExchangeRecordItem { Name = "externalref3", Value = transaction.ExternalRef3 });
                            newData.Items.Add(new ExchangeRecordItem { Name = "externalref4", Value = transaction.ExternalRef4 });
                            newData.Items.Add(new ExchangeRecordItem { Name = "externalref5", Value = transaction.ExternalRef5 });
                            // vehiclewid carries VehicleId through GetString, alongside the
                            // vehiclereg and vehicledriver text sent earlier.
                            newData.Items.Add(new ExchangeRecordItem { Name = "vehiclewid", Value = GetString(transaction.VehicleId) });
                            newData.Items.Add(new ExchangeRecordItem { Name = "rmcticketid", Value = GetString(transaction.RMCTicketId) });
                            // Convert.ToString gives an empty string for a null value.
                            newData.Items.Add(new ExchangeRecordItem { Name = "certificateofdestructionno", Value = Convert.ToString(transaction.CertificateOfDestructionNo) });
                            newData.Items.Add(new ExchangeRecordItem { Name = "orderewccode", Value = transaction.OrderEWCCode });
                            newData.Items.Add(new ExchangeRecordItem { Name = "contactemail", Value = transaction.ContactEmail });
                            newData.Items.Add(new ExchangeRecordItem { Name = "loadingadditionaljobreference", Value = transaction.LoadingAdditionalJobReference });
                            newData.Items.Add(new ExchangeRecordItem { Name = "unloadingadditionaljobreference", Value = transaction.UnloadingAdditionalJobReference });

                            // Starting from an empty string keeps the friendly-name field present
                            // when the lookup below is skipped, which happens when the transaction
                            // has a direct WeighbridgeTicketId or no SkipTicketId.
                            String weighbridgeJobUserFriendlyName = "";
                            // The linked weighbridge job is looked up through the skip ticket only
                            // when the transaction has no direct WeighbridgeTicketId. When several
                            // non-deleted jobs share the SkipJobId, FirstOrDefault picks one
                            // without any ordering.
                            if (transaction.SkipTicketId.HasValue && !transaction.WeighbridgeTicketId.HasValue) {
                                // Only Id and CreatedBy are projected: Id becomes skipTicketId and
                                // CreatedBy keys the friendly-name setting. Deleted jobs are
                                // excluded, so when every job for the skip ticket is deleted,
                                // skipTicketId stays null and no weighbridge job is sent at the
                                // end.
                                var wbjs = dc.WeighbridgeJobs.Where(a => a.SkipJobId == transaction.SkipTicketId && a.Deleted == false).Select(a => new { a.Id, a.CreatedBy }).FirstOrDefault();
                                // When no job matches, skipTicketId and the friendly name keep
                                // their starting values, null and an empty string.
                                if (wbjs != null) {
                                    // Despite its name, skipTicketId holds the weighbridge job's
                                    // Id, not the transaction's SkipTicketId. That Id is what is
                                    // sent as skipweighbridgeticketid and later passed to
                                    // SendWeighbridgeTransactionJob.
                                    skipTicketId = (int)wbjs.Id;

                                    // The friendly name comes from a per-user setting keyed on the
                                    // weighbridge job's creator, not on the user sending this
                                    // record.
                                    weighbridgeJobUserFriendlyName = SettingsHelper.LoadSetting("friendlyname", wbjs.CreatedBy, dc);
                                }
                            }
                            // skipweighbridgeticketid is added even when no job was found, in
                            // which case GetString receives null.
                            newData.Items.Add(new ExchangeRecordItem { Name = "skipweighbridgeticketid", Value = GetString(skipTicketId) });
                            // This key is mixed case, unlike the other field names. It is sent as
                            // an empty string when no weighbridge job was found.
                            newData.Items.Add(new ExchangeRecordItem { Name = "WeighbridgeJobUserFriendlyName", Value = weighbridgeJobUserFriendlyName });
                            Boolean externalSupplier = false;
                            // A transaction without a haulier code is always reported as internal,
                            // with externalSupplier=False. Only a non-empty code is checked
                            // against the supplier records.
                            if (!transaction.HaulierCode.IsNullOrEmpty()) {
                                // The result of IsInternalFromCode is negated: a code that call
                                // reports as internal sends False, and any other code sends True.
                                externalSupplier = !SupplierHelper.IsInternalFromCode(transaction.HaulierCode, dc);
                            }
                            // bool.ToString gives True or False with a capital first letter, the
                            // same form the deleted flag takes in the else branch below.
                            newData.Items.Add(new ExchangeRecordItem { Name = "externalsupplier", Value = externalSupplier.ToString() });

                            // waitingtime and waitingtimevalue both pass through GetString here.
                            // The single-object branch copies WaitingTime as is and converts only
                            // WaitingTimeValue.
                            newData.Items.Add(new ExchangeRecordItem { Name = "waitingtime", Value = GetString(transaction.WaitingTime) });
                            newData.Items.Add(new ExchangeRecordItem { Name = "waitingtimevalue", Value = GetString(transaction.WaitingTimeValue) });
                            newData.Items.Add(new ExchangeRecordItem { Name = "originaltransactionid", Value = GetString(transaction.OriginalTransactionId) });
                            // printprices is added only when a direct weighbridge job exists and
                            // is found, so the field can be absent from the record.
                            if (transaction.WeighbridgeTicketId.HasValue) {
                                // This query matches on Id alone, without the Deleted filter used
                                // in the skip-ticket lookup, so a deleted job still supplies
                                // printprices.
                                var wbj = dc.WeighbridgeJobs.Where(a => a.Id == transaction.WeighbridgeTicketId).FirstOrDefault();
                                if (wbj != null) {
                                    newData.Items.Add(new ExchangeRecordItem { Name = "printprices", Value = GetString(wbj.PrintPrices) });
                                }
                            }
                            // timeslotcode also passes through GetString, so TimeSlotCode is
                            // converted like the id beside it.
                            newData.Items.Add(new ExchangeRecordItem { Name = "timeslotwid", Value = GetString(transaction.TimeSlotId) });
                            newData.Items.Add(new ExchangeRecordItem { Name = "timeslotcode", Value = GetString(transaction.TimeSlotCode) });
                            newData.Items.Add(new ExchangeRecordItem { Name = "timetype", Value = GetString(transaction.TimeType) });
                            newData.Items.Add(new ExchangeRecordItem { Name = "timeonroutetocollect", Value = GetString(transaction.TimeOnRouteToCollect) });
                            // The field name "timeonroutetoceliver" is what the portal receives.
                            // Renaming it changes the key that the receiving side reads.
                            newData.Items.Add(new ExchangeRecordItem { Name = "timeonroutetoceliver", Value = GetString(transaction.TimeOnRouteToDeliver) });
                            newData.Items.Add(new ExchangeRecordItem { Name = "timedelivered", Value = GetString(transaction.TimeDelivered) });
                        }
                        else {
                            // Only the flag goes out here. Line items, images and the weighbridge
                            // job are still processed after the header is queued.
                            newData.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = (true).ToString() });
                        }                        
                    }
                    else {
                        // A fresh portal object is filled property by property. Any property not
                        // assigned below keeps its initial value when the object is serialized.
                        LanbeZo.Transaction portalTransaction = new LanbeZo.Transaction();
                        portalTransaction.ConsignmentNoteNumber = transaction.ConsignmentNoteCode;
                        // TransactionId is set from Id, giving the portal object the same identity
                        // that the wid header field carries.
                        portalTransaction.TransactionId = transaction.Id;
                        portalTransaction.EventTypeId = transaction.EventTypeId;
                        portalTransaction.Created = transaction.Created;
                        portalTransaction.CreatedBy = transaction.CreatedBy;
                        portalTransaction.EventTimestamp = transaction.EventTimestamp;
                        // TimeScheduled is converted with ToNullDateTime rather than copied. It is
                        // the only date handled that way in this branch.
                        portalTransaction.TimeScheduled = transaction.TimeScheduled.ToNullDateTime();
                        portalTransaction.TotalPrice = transaction.TotalPrice;
                        portalTransaction.AddressInvoiceGroupType = transaction.AddressInvoiceGroupType;
                        portalTransaction.CollectionAddressNo = transaction.CollectionAddressNo;
                        portalTransaction.CollectionAddressName = transaction.CollectionAddressName;
                        portalTransaction.CollectionAddress1 = transaction.CollectionAddress1;
                        portalTransaction.CollectionAddress2 = transaction.CollectionAddress2;
                        portalTransaction.CollectionAddress3 = transaction.CollectionAddress3;
                        portalTransaction.CollectionTown = transaction.CollectionTown;
                        portalTransaction.CollectionCounty = transaction.CollectionCounty;
                        portalTransaction.CollectionPostcode = transaction.CollectionPostcode;
                        // Portal property names here mostly mirror the source columns, unlike the
                        // field-by-field keys, so AccountId stays AccountId rather than becoming
                        // accountwid.
                        portalTransaction.AccountId = transaction.AccountId;
                        portalTransaction.AccountCode = transaction.AccountCode;
                        portalTransaction.AccountName = transaction.AccountName;
                        portalTransaction.AccountRef = transaction.AccountRef;
                        portalTransaction.AccountAddressName = transaction.AccountAddressName;
                        portalTransaction.AccountAddress1 = transaction.AccountAddress1;
                        portalTransaction.AccountAddress2 = transaction.AccountAddress2;
                        portalTransaction.AccountAddress3 = transaction.AccountAddress3;
                        portalTransaction.AccountTown = transaction.AccountTown;
                        portalTransaction.AccountCounty = transaction.AccountCounty;
                        portalTransaction.AccountPostcode = transaction.AccountPostcode;
                        portalTransaction.VehicleReg = transaction.VehicleReg;
                        portalTransaction.VehicleDriver = transaction.VehicleDriver;
                        portalTransaction.TradeContractId = transaction.TradeContractId;
                        portalTransaction.TradeContractRef = transaction.TradeContractRef;
                        portalTransaction.ExceptionText = transaction.ExceptionText;
                        portalTransaction.Latitude = transaction.Latitude;
                        portalTransaction.Longitude = transaction.Longitude;
                        portalTransaction.SmallNotes = transaction.SmallNotes;
                        portalTransaction.Notes = transaction.Notes;
                        portalTransaction.Directions = transaction.Directions;
                        portalTransaction.ContractOrderNo = transaction.ContractOrderNo;
                        portalTransaction.ContractItemOrderNo = transaction.ContractItemOrderNo;
                        portalTransaction.ContractInvoiceType = transaction.ContractInvoiceType;
                        portalTransaction.AddressId = transaction.AddressId;
                        portalTransaction.CollectionId = transaction.CollectionId;
                        portalTransaction.SkipOrderId = transaction.SkipOrderId;
                        // This is the transaction's own SkipTicketId. The weighbridge job found
                        // through it goes into the separate lowercase weighbridgeTicketId further
                        // down.
                        portalTransaction.SkipTicketId = transaction.SkipTicketId;
                        portalTransaction.MaterialOrderId = transaction.MaterialOrderId;
                        portalTransaction.MaterialTicketId = transaction.MaterialTicketId;
                        portalTransaction.OnStop = transaction.OnStop;
                        portalTransaction.InSuspension = transaction.InSuspension;
                        portalTransaction.InSuspensionStillInvoice = transaction.InSuspensionStillInvoice;
                        portalTransaction.SicCode = transaction.SicCode;
                        portalTransaction.EWCCode = transaction.EWCCode;
                        portalTransaction.CashSale = transaction.CashSale;
                        portalTransaction.CustomerOrderNo = transaction.CustomerOrderNo;
                        portalTransaction.TimeOnSite = transaction.TimeOnSite;
                        portalTransaction.TimeOffSite = transaction.TimeOffSite;
                        portalTransaction.ExcemptNo = transaction.ExcemptNo;
                        portalTransaction.Entry = transaction.Entry;
                        portalTransaction.SupplierFromId = transaction.SupplierFromId;
                        portalTransaction.SupplierFromTicketNo = transaction.SupplierFromTicketNo;
                        portalTransaction.SupplierFromName = transaction.SupplierFromName;
                        portalTransaction.SupplierFromInvoiceName = transaction.SupplierFromInvoiceName;
                        portalTransaction.ContactName = transaction.ContactName;
                        portalTransaction.ContactTel = transaction.ContactTel;
                        portalTransaction.LastModified = transaction.LastModified;
                        portalTransaction.LastModifiedBy = transaction.LastModifiedBy;
                        // deleteOnPortal can only push the flag toward true. For example,
                        // Deleted=false with deleteOnPortal=true gives true, and with
                        // deleteOnPortal=false the stored value passes through unchanged. Either
                        // way the rest of the object is still filled in full.
                        portalTransaction.Deleted = deleteOnPortal ? true : transaction.Deleted;
                        portalTransaction.TicketNo = transaction.TicketNo;
                        // WeighbridgeTicketId is the direct link copied from the record. It is not
                        // the job found through the skip ticket.
                        portalTransaction.WeighbridgeTicketId = transaction.WeighbridgeTicketId;
                        portalTransaction.TicketCreated = transaction.TicketCreated;
                        portalTransaction.TicketCreatedBy = transaction.TicketCreatedBy;
                        portalTransaction.TicketOrderedBy = transaction.TicketOrderedBy;
                        portalTransaction.TicketOrderedFor = transaction.TicketOrderedFor;
                        // TimeStart is the one time value this branch turns into a string with
                        // GetString, matching its handling in the field-by-field format.
                        portalTransaction.TimeStart = GetString(transaction.TimeStart);
                        portalTransaction.TimeStop = transaction.TimeStop;
                        portalTransaction.DriverFeedback = transaction.DriverFeedback;
                        portalTransaction.NotesMobile = transaction.NotesMobile;
                        portalTransaction.WasteTypeConfCode = transaction.WasteTypeConfCode;
                        portalTransaction.WasteTypeConfDesc = transaction.WasteTypeConfDesc;
                        portalTransaction.ParkingTicket = transaction.ParkingTicket;
                        portalTransaction.ParkingTicketValue = transaction.ParkingTicketValue;
                        portalTransaction.Cancelled = transaction.Cancelled;
                        portalTransaction.CancelledReason = transaction.CancelledReason;
                        portalTransaction.IsInCongestionCharge = transaction.IsInCongestionCharge;
                        portalTransaction.HasParsedThroughWeighbridge = transaction.HasParsedThroughWeighbridge;
                        portalTransaction.TippTicketNo = transaction.TippTicketNo;
                        portalTransaction.TippLocation = transaction.TippLocation;
                        portalTransaction.CarrierId = transaction.CarrierId;
                        // Signatures are copied as the same values the other format places in
                        // ImageDataField. Here they travel inside the serialized object instead.
                        portalTransaction.FromEmployeeSignature = transaction.FromEmployeeSignature; 
                        portalTransaction.FromEmployeeSignatureSignedBy = transaction.FromEmployeeSignatureSignedBy; 
                        portalTransaction.FromOtherSignature = transaction.FromOtherSignature; 
                        portalTransaction.FromOtherSignatureSignedBy = transaction.FromOtherSignatureSignedBy; 
                        portalTransaction.ToEmployeeSignature = transaction.ToEmployeeSignature; 
                        portalTransaction.ToEmployeeSignatureSignedBy = transaction.ToEmployeeSignatureSignedBy; 
                        portalTransaction.ToOtherSignature = transaction.ToOtherSignature; 
                        portalTransaction.ToOtherSignatureSignedBy = transaction.ToOtherSignatureSignedBy; 
                        portalTransaction.HaulierCode = transaction.HaulierCode;
                        portalTransaction.HaulierName = transaction.HaulierName;
                        portalTransaction.HaulierRef = transaction.HaulierRef;
                        portalTransaction.HaulierSelfBilled = transaction.HaulierSelfBilled;
                        portalTransaction.HaulierSelfBilledDocId = transaction.HaulierSelfBilledDocId;
                        portalTransaction.BadDebt = transaction.BadDebt;
                        portalTransaction.BadDebtContact = transaction.BadDebtContact;
                        portalTransaction.BadDebtTel = transaction.BadDebtTel;
                        portalTransaction.BadDebtNotes = transaction.BadDebtNotes;
                        portalTransaction.SalesRepCode = transaction.SalesRepCode;
                        portalTransaction.SalesRepName = transaction.SalesRepName;
                        portalTransaction.TipOutletId = transaction.TipOutletId;
                        portalTransaction.TipOutletCode = transaction.TipOutletCode;
                        portalTransaction.DriverHandheldActual = transaction.DriverHandheldActual;
                        portalTransaction.Round = transaction.Round;
                        portalTransaction.SealNo = transaction.SealNo;
                        // PermitRequired is copied as is here, while the field-by-field format
                        // calls ToString on it.
                        portalTransaction.PermitRequired = transaction.PermitRequired;
                        portalTransaction.ExternalRef1 = transaction.ExternalRef1;
                        portalTransaction.ExternalRef2 = transaction.ExternalRef2;
                        portalTransaction.ExternalRef3 = transaction.ExternalRef3;
                        portalTransaction.ExternalRef4 = transaction.ExternalRef4;
                        portalTransaction.ExternalRef5 = transaction.ExternalRef5;
                        portalTransaction.VehicleId = transaction.VehicleId;
                        portalTransaction.RMCTicketId = transaction.RMCTicketId;
                        // CertificateOfDestructionNo is copied as is. Only the field-by-field
                        // format passes it through Convert.ToString.
                        portalTransaction.CertificateOfDestructionNo = transaction.CertificateOfDestructionNo;                        
                        portalTransaction.OrderEWCCode = transaction.OrderEWCCode;
                        portalTransaction.LoadingAdditionalJobReference = transaction.LoadingAdditionalJobReference;
                        portalTransaction.UnloadingAdditionalJobReference = transaction.UnloadingAdditionalJobReference;

                        String weighbridgeJobUserFriendlyName = "";
                        // This lookup mirrors the one in the field-by-field branch, so both
                        // formats report the same weighbridge job and friendly name. Keep the two
                        // in step when changing either.
                        if (transaction.SkipTicketId.HasValue && !transaction.WeighbridgeTicketId.HasValue) {
                            var wbjs = dc.WeighbridgeJobs.Where(a => a.SkipJobId == transaction.SkipTicketId && a.Deleted == false).Select(a => new { a.Id, a.CreatedBy }).FirstOrDefault();
                            if (wbjs != null) {
                                // As in the other branch, skipTicketId receives the job's Id, so
                                // the weighbridge job queued at the end is the same whichever
                                // format is active.
                                skipTicketId = (int)wbjs.Id;

                                weighbridgeJobUserFriendlyName = SettingsHelper.LoadSetting("friendlyname", wbjs.CreatedBy, dc);
                            }
                        }
                        // This sets the lowercase weighbridgeTicketId, separate from
                        // WeighbridgeTicketId set earlier. It holds the job found through the skip
                        // ticket, or null.
                        portalTransaction.weighbridgeTicketId = skipTicketId;
                        // The friendly name is empty when no job matched or the lookup was
                        // skipped, matching the empty WeighbridgeJobUserFriendlyName field of the
                        // other format.
                        portalTransaction.weighbridgeJobUserFriendlyName = weighbridgeJobUserFriendlyName;
                        // The haulier check repeats the field-by-field logic: no code gives false,
                        // and otherwise the result of IsInternalFromCode is negated.
                        Boolean externalSupplier = false;
                        if (!transaction.HaulierCode.IsNullOrEmpty()) {
                            externalSupplier = !SupplierHelper.IsInternalFromCode(transaction.HaulierCode, dc);
                        }
                        portalTransaction.externalSupplier = externalSupplier;

                        // WaitingTime is copied raw while WaitingTimeValue is turned into a string
                        // with GetString, so the two related values reach the object in different
                        // forms.
                        portalTransaction.WaitingTime = transaction.WaitingTime;
                        portalTransaction.WaitingTimeValue = GetString(transaction.WaitingTimeValue);
                        portalTransaction.OriginalTransactionId = transaction.OriginalTransactionId;
                        // PrintPrices is set only when a direct job row is found. Otherwise the
                        // property keeps its initial value.
                        if (transaction.WeighbridgeTicketId.HasValue) {
                            var wbj = dc.WeighbridgeJobs.Where(a => a.Id == transaction.WeighbridgeTicketId).FirstOrDefault();
                            if (wbj != null) {
                                portalTransaction.PrintPrices = wbj.PrintPrices;
                            }
                        }
                        portalTransaction.TimeSlotId = transaction.TimeSlotId;
                        portalTransaction.TimeSlotCode = transaction.TimeSlotCode;
                        portalTransaction.TimeType = transaction.TimeType;
                        portalTransaction.TimeOnRouteToCollect = transaction.TimeOnRouteToCollect;
                        portalTransaction.TimeOnRouteToDeliver = transaction.TimeOnRouteToDeliver;
                        portalTransaction.TimeDelivered = transaction.TimeDelivered;
                        // ContactEmail is assigned last here, though the field-by-field format
                        // sends contactemail in the middle. Each assignment is independent, so
                        // only being set before serialization matters.
                        portalTransaction.ContactEmail = transaction.ContactEmail;

                        // The whole portal object becomes one string in the "singledata" field.
                        // Fields added to LanbeZo.Transaction need to be set above
                        // to reach the portal.
                        newData.Items.Add(new ExchangeRecordItem { Name = "singledata", Value = SerializationHelper.ConvertClassToString(portalTransaction) });
                    }

                    // The header record is queued before its line items, images and weighbridge
                    // job, so the portal receives the parent transaction ahead of anything that
                    // refers to it.
                    SaveToQue(TargetType.Website, newData, itemId.ToString(), wscreatedby, dc);

                    //Send all transaction items
                    int batchSize = 10;
                    // The count is taken once, while the loop below re-reads TransactionItems with
                    // Skip and Take on every pass.
                    decimal data = transaction.TransactionItems.Count();
                    // Ceiling division done in decimal so the remainder test is exact. For
                    // example, 23 items with a batch size of 10 gives 2 full batches plus 1 for
                    // the remaining 3, so 3 iterations. With no items, the result is 0 and the
                    // loop never runs.
                    int iterations = (int)(data / batchSize) + (data % batchSize != 0 ? 1 : 0);

                    // Each pass handles one batch, so the total number of SendTransactionItem
                    // calls equals the item count spread over iterations passes.
                    for (int i = 0; i <= iterations - 1; i++) {
                        // Skip and Take pick the batch by position. With 23 items, pass 0 takes
                        // items 1 to 10, pass 1 takes 11 to 20, and pass 2 takes 21 to 23, where
                        // Take returns only the 3 that remain.
                        List<Zalronia.DataBase.TransactionItem> listOfTransactionItem = transaction.TransactionItems.Skip(i * batchSize).Take(batchSize).ToList();

                        // Items are sent in the order TransactionItems yields them, one call each.
                        // The batching groups the work without changing how any single item is
                        // sent.
                        foreach (Zalronia.DataBase.TransactionItem transactionItem in listOfTransactionItem) {
                            // Each item is given the already loaded entity, the caller's
                            // deleteOnPortal and the format chosen above, so items follow the
                            // header's format.
                            SendTransactionItem(transactionItem.Id, deleteOnPortal, wscreatedby, sendDataAsSingleObject, dc, transactionItem);
                        }
                    }

                    //Send Images
                    try {
                        // Ticket photos are matched by LookupId against the skip ticket and
                        // filtered by image type. The material query below works the same way with
                        // the material ticket id and its own type.
                        var imageIds = dcStore.Images.Where(a => a.LookupId == transaction.SkipTicketId && a.Type == (int)StoreType.SkipJob).Select(a => a.Id);
                        // A batch size of 1 queues images one at a time. Each Skip/Take re-runs
                        // the query against dcStore, so images added or removed mid-loop can shift
                        // the window.
                        int iteratorBatchSize = 1;
                        // This uses the same ceiling formula as the line items. With a batch size
                        // of 1 the remainder is always 0, so iterations2 equals the image count;
                        // for example, 4 images give 4 passes of one id each.
                        decimal data2 = imageIds.Count();
                        int iterations2 = (int)(data2 / iteratorBatchSize) + (data2 % iteratorBatchSize != 0 ? 1 : 0);
                        for (int i = 0; i <= iterations2 - 1; i++) {
                            List<long> listOfImageId = imageIds.Skip(i * iteratorBatchSize).Take(iteratorBatchSize).ToList();

                            foreach (long imageId in listOfImageId) {
                                // Each image is handed to SendImage by id, together with both data
                                // contexts and the same creator name used for the header.
                                SendImage(imageId, wscreatedby, dc, dcStore);
                            }
                        }

                        // Material ticket images use MaterialTicketId as LookupId with the
                        // MaterialJob type. A transaction with both a skip and a material ticket
                        // sends images from both queries, skip images first.
                        var imageIds2 = dcStore.Images.Where(a => a.LookupId == transaction.MaterialTicketId && a.Type == (int)StoreType.MaterialJob).Select(a => a.Id);

                        // data2 is reassigned before each use, so the earlier skip-image count has
                        // no effect on this loop.
                        data2 = imageIds2.Count();
                        int iterations3 = (int)(data2 / iteratorBatchSize) + (data2 % iteratorBatchSize != 0 ? 1 : 0);
                        for (int i = 0; i <= iterations3 - 1; i++) {
                            List<long> listOfImageId = imageIds2.Skip(i * iteratorBatchSize).Take(iteratorBatchSize).ToList();

                            foreach (long imageId in listOfImageId) {
                                SendImage(imageId, wscreatedby, dc, dcStore);
                            }
                        }

                        //send weighbridge job images
                        if (transaction.SkipTicketId == null && transaction.MaterialTicketId == null && transaction.RMCTicketId == null && transaction.CollectionId == null && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportal_includeweighbridgeimages", dc), false)) {
                            // The images are looked up by WeighbridgeTicketId, not by the
                            // weighbridge job found through the skip ticket above.
                            var wbImageIds = dcStore.Images.Where(a => a.LookupId == transaction.WeighbridgeTicketId && a.Type == (int)StoreType.WeighbridgeJob).Select(a => a.Id);
                            // This block runs only for a transaction with no skip ticket, material
                            // ticket, RMC ticket or collection, and only when
                            // webportal_includeweighbridgeimages is true; that setting defaults to
                            // false when missing. Because SkipTicketId must be null here, these
                            // images never overlap with the skip-ticket images above.
                            data2 = wbImageIds.Count();
                            int iterations4 = (int)(data2 / iteratorBatchSize) + (data2 % iteratorBatchSize != 0 ? 1 : 0);
                            for (int i = 0; i <= iterations4 - 1; i++) {
                                List<long> listOfImageId = wbImageIds.Skip(i * iteratorBatchSize).Take(iteratorBatchSize).ToList();

                                foreach (long imageId in listOfImageId) {
                                    // Weighbridge images share the same try block as the other
                                    // images. An exception in any image query or SendImage call
                                    // skips every image after it and is logged, and control still
                                    // reaches the weighbridge job send.
                                    SendImage(imageId, wscreatedby, dc, dcStore);
                                }
                            }
                        }

                    }
                    catch (Exception ex) {
                        // The ticket number is concatenated into the format string itself. A
                        // TicketNo containing braces would break String.Format and throw inside
                        // the catch block.
                        LogHelper.LogErrorTo4Net(String.Format("An unexpected error occurred while trying to send images from SendTransaction " + transaction.TicketNo + ". Message: {0}, Stack: {1}", ex.Message, ex.StackTrace));
                    }

                    //Send weighbridge job
                    if (skipTicketId != null) {
                        // The weighbridge job is sent last, after the transaction, its items and
                        // its images have been queued. It receives the same deleteOnPortal flag as
                        // the transaction.
                        SendWeighbridgeTransactionJob((int)skipTicketId, deleteOnPortal, wscreatedby, dc, dcStore, null);
                    }
                }
            }
        }        
    }
}
