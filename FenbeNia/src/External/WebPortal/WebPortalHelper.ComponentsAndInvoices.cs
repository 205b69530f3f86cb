/*
 * Builds web-portal exchange records for transaction item components and for invoices and queues
 * them with SaveToQue. Every record starts from CreateHeaderSection, gets name/value items added,
 * and is queued with TargetType.WebPortal and a key string. Components go either as one record
 * each after a cleardown record, or as a single serialized "singledata" record. An invoice is
 * queued first, then its lines through SendInvoiceItem, then the related invoices on other
 * accounts, which are re-sent as deletions by calling SendInvoice again. All reads use the
 * ZalroniaDataContext, and dcStore is only passed on to SendInvoiceItem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.Core.External;
using ZalroniaStoreDatabase;

namespace FenbeNia.External.WebPortal
{
    public partial class WebPortalHelper : ExternalBase
    {             
        /// <summary>
        /// Queues the components of one transaction item. The format depends on
        /// useSingleDataObject: one record per component, or one record holding all of them.
        /// </summary>
        public static void SendTransactionItemComponents(long transactionItemId, string wscreatedby, bool useSingleDataObject, Zalronia.DataBase.ZalroniaDataContext dc)
        {
            // The cleardown record uses header id 0 and queue key "0", not the item id. Only its
            // "wid" item carries the transaction item id. It is queued before any component data
            // in both branches.
            ExchangeItem exi = CreateHeaderSection(0, "transactionitemcomponentcleardown", DataType.Normal);
            exi.Items.Add(new ExchangeRecordItem { Name = "wid", Value = transactionItemId.ToString() });
            SaveToQue(TargetType.WebPortal, exi, "0", wscreatedby, dc);
            if (!useSingleDataObject)
            {
                // The list is loaded in full before the loop, so the SubmitChanges calls inside
                // the loop do not run while the query is still open.
                var transactionComponents = dc.TransactionItemComponents.Where(a => a.TransactionItemId == transactionItemId).ToList();
                foreach (var transactionComponent in transactionComponents)
                {
                    // Passes the loaded entity so that SendTransactionItemComponent does not query
                    // it again by id.
                    SendTransactionItemComponent(transactionComponent.Id, wscreatedby, dc, transactionComponent);
                    // Only this branch clears PortalUpdateRequired. In the single-data branch the
                    // flags are left as they were.
                    transactionComponent.PortalUpdateRequired = false;
                    // Changes are saved once per component. If a later component fails, the flags
                    // already cleared for earlier components stay saved.
                    dc.SubmitChanges();
                }
            }
            else
            {
                // Unlike the cleardown record, this header and its queue key use the transaction
                // item id.
                ExchangeItem exSingle = CreateHeaderSection(transactionItemId, "transactionitemcomponentsingledata", DataType.Normal);
                // The component list comes from GetTransactionCompoents and is turned into one
                // string by SerializationHelper. Nothing else is added to this record.
                exSingle.Items.Add(new ExchangeRecordItem { Name = "singledata", Value = SerializationHelper.ConvertClassToString(GetTransactionCompoents(transactionItemId, dc)) });
                SaveToQue(TargetType.WebPortal, exSingle, transactionItemId.ToString(), wscreatedby, dc);
            }
        }
        /// <summary>
        /// Queues one component record. The caller may pass the entity; if it is null, the
        /// component is looked up by transactionItemComId. If no row matches, nothing is queued and
        /// no error is raised.
        /// </summary>
        public static void SendTransactionItemComponent(long transactionItemComId, string wscreatedby, Zalronia.DataBase.ZalroniaDataContext dc, Zalronia.DataBase.TransactionItemComponent transactionItemCom = null)
        {
            if (transactionItemCom == null)
            {
                transactionItemCom = dc.TransactionItemComponents.Where(a => a.Id == transactionItemComId).FirstOrDefault();
            }
            if (transactionItemCom != null)
            {
                // The record's header id, its "wid" item and its queue key are all the component's
                // own Id.
                ExchangeItem exi = CreateHeaderSection(transactionItemCom.Id, "transactionitemcomponent", DataType.Normal);
                exi.Items.Add(new ExchangeRecordItem { Name = "wid", Value = transactionItemCom.Id.ToString() });
                // Values are turned into text in three ways. GetString is used for the related ids
                // and numeric fields, ToString for Deleted and EnergyRecovered, and
                // Convert.ToString for the energy and landfill amounts. String fields are passed
                // as they are.
                exi.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = transactionItemCom.Deleted.ToString() });
                exi.Items.Add(new ExchangeRecordItem { Name = "transitemwid", Value = GetString(transactionItemCom.TransactionItemId) });
                exi.Items.Add(new ExchangeRecordItem { Name = "productwid", Value = GetString(transactionItemCom.ProductId) });
                exi.Items.Add(new ExchangeRecordItem { Name = "name", Value = transactionItemCom.Name });
                exi.Items.Add(new ExchangeRecordItem { Name = "description", Value = transactionItemCom.Description });
                exi.Items.Add(new ExchangeRecordItem { Name = "unitofsalecode", Value = transactionItemCom.UnitOfSaleCode });
                exi.Items.Add(new ExchangeRecordItem { Name = "unitofsaledescription", Value = transactionItemCom.UnitOfSaleDescription });
                exi.Items.Add(new ExchangeRecordItem { Name = "valueof", Value = GetString(transactionItemCom.ValueOf) });
                exi.Items.Add(new ExchangeRecordItem { Name = "quantity", Value = GetString(transactionItemCom.Quantity) });
                exi.Items.Add(new ExchangeRecordItem { Name = "cost", Value = GetString(transactionItemCom.Cost) });
                exi.Items.Add(new ExchangeRecordItem { Name = "sell", Value = GetString(transactionItemCom.Sell) });
                exi.Items.Add(new ExchangeRecordItem { Name = "calculated", Value = GetString(transactionItemCom.Calculated) });
                exi.Items.Add(new ExchangeRecordItem { Name = "recyle", Value = GetString(transactionItemCom.Recyle) });
                exi.Items.Add(new ExchangeRecordItem { Name = "recycledpercentage", Value = GetString(transactionItemCom.RecycledPercentage) });
                exi.Items.Add(new ExchangeRecordItem { Name = "recycledamount", Value = GetString(transactionItemCom.RecycledAmount) });
                exi.Items.Add(new ExchangeRecordItem { Name = "energyrecovered", Value = transactionItemCom.EnergyRecovered.ToString() });
                exi.Items.Add(new ExchangeRecordItem { Name = "energyrecoveredpercentage", Value = Convert.ToString(transactionItemCom.EnergyRecoveredPercentage) });
                exi.Items.Add(new ExchangeRecordItem { Name = "energyrecoveredamount", Value = Convert.ToString(transactionItemCom.EnergyRecoveredAmount) });
                exi.Items.Add(new ExchangeRecordItem { Name = "landfilledamount", Value = Convert.ToString(transactionItemCom.LandfilledAmount) });
                SaveToQue(TargetType.WebPortal, exi, transactionItemCom.Id.ToString(), wscreatedby, dc);
            }
        }

        /// <summary>
        /// Queues one invoice together with its lines and its related invoices. If invoice is null,
        /// it is loaded by invoiceId; if no row exists, nothing at all is sent. When deleteOnPortal
        /// is true, or the invoice is marked Deleted, only a deletion record is built.
        /// </summary>
        public static void SendInvoice(long invoiceId, string wscreatedby, Zalronia.DataBase.ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore, Zalronia.DataBase.Invoice invoice = null, bool deleteOnPortal = false)
        {
            if (invoice == null)
            {
                invoice = dc.Invoices.Where(a => a.Id == invoiceId).FirstOrDefault();
            }
            if (invoice != null)
            {
                // Header id, "wid" and queue key are all invoice.Id, so a later deletion record
                // for the same invoice uses the same key.
                ExchangeItem exi = CreateHeaderSection(invoice.Id, "invoice", DataType.Normal);
                exi.Items.Add(new ExchangeRecordItem { Name = "wid", Value = invoice.Id.ToString() });

                // получим родительский документ, если есть и обработаем
                List<long> newergenerationdoc = new List<long>();
                // Collects the invoices linked through the original document that belong to a
                // different account than this invoice.
                if (invoice.OriginalDocumentId != null)
                {
                    // Only non-deleted invoices whose DocumentId equals OriginalDocumentId are
                    // considered. With no ordering, FirstOrDefault takes one of them if several
                    // match.
                    var originalInvoice = dc.Invoices.Where(a => a.DocumentId == invoice.OriginalDocumentId && a.Deleted == false).Select(a => new { a.Id, a.AccountId }).FirstOrDefault();
                    if (originalInvoice != null)
                    {
                        // The original invoice is queued for deletion only when its account
                        // differs from the current invoice's account. On the same account it is
                        // left alone.
                        if (originalInvoice.AccountId != invoice.AccountId)
                        {
                            newergenerationdoc.Add(originalInvoice.Id);
                        }
                        // найдем документы, которые имеют родителем наш родительский документ, но у которых счет отличается от текущего объекта                   
                        var newergenerationparentdoc = dc.Invoices.Where(a => a.CreditingInvoiceId == originalInvoice.Id && a.AccountId != invoice.AccountId).Select(a => a.Id).ToList();
                        newergenerationdoc.AddRange(newergenerationparentdoc);
                    }
                }

                // The setting is read once per call. The same value is then used for this invoice
                // record and for every SendInvoiceItem call below, so the invoice and its lines
                // share one format.
                bool SendDataAsOneObject = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportal_senddataasoneobject", dc), true);
                // Full data is sent only for a live invoice that is not being deleted on the
                // portal. Either condition alone sends the deletion record instead.
                if (!invoice.Deleted && !deleteOnPortal)
                {
                    // In field-by-field mode no "deleted" item is added. A live invoice is told
                    // apart from a deletion only because the "deleted" item is missing.
                    if (!SendDataAsOneObject)
                    {
                        exi.Items.Add(new ExchangeRecordItem { Name = "invoicefreqid", Value = invoice.InvoiceFrequencyId.ToString() });
                        exi.Items.Add(new ExchangeRecordItem { Name = "accountwid", Value = invoice.AccountId.ToString() });
                        exi.Items.Add(new ExchangeRecordItem { Name = "documentid", Value = Convert.ToString(invoice.DocumentId) });
                        exi.Items.Add(new ExchangeRecordItem { Name = "selfbilldocumentid", Value = Convert.ToString(invoice.SelfBillDocId) });
                        exi.Items.Add(new ExchangeRecordItem { Name = "purchasedocumentid", Value = Convert.ToString(invoice.PurchaseDocId) });
                        exi.Items.Add(new ExchangeRecordItem { Name = "fromdate", Value = invoice.FromDate.ToString() });
                        exi.Items.Add(new ExchangeRecordItem { Name = "groupcategory", Value = invoice.GroupingCategory });
                        exi.Items.Add(new ExchangeRecordItem { Name = "groupl1", Value = invoice.GroupingLevel1.ToString() });
                        exi.Items.Add(new ExchangeRecordItem { Name = "groupl2", Value = invoice.GroupingLevel2.ToString() });
                        exi.Items.Add(new ExchangeRecordItem { Name = "groupl3", Value = invoice.GroupingLevel3.ToString() });
                        exi.Items.Add(new ExchangeRecordItem { Name = "indispute", Value = invoice.InDispute.ToString() });
                        // Nullable values become an empty string when null instead of being
                        // omitted, so every key is always present in this mode.
                        exi.Items.Add(new ExchangeRecordItem { Name = "invoicedate", Value = invoice.InvoiceDate == null ? "" : invoice.InvoiceDate.ToString() });
                        exi.Items.Add(new ExchangeRecordItem { Name = "outputgrouping", Value = invoice.OutputGrouping == null ? "" : invoice.OutputGrouping.ToString() });
                        exi.Items.Add(new ExchangeRecordItem { Name = "runtype", Value = invoice.RunType != null ? invoice.RunType.ToString() : "" });
                        exi.Items.Add(new ExchangeRecordItem { Name = "todate", Value = invoice.ToDate == null ? "" : invoice.ToDate.ToString() });
                        exi.Items.Add(new ExchangeRecordItem { Name = "totalgross", Value = invoice.TotalGross == null ? "" : invoice.TotalGross.ToString() });
                        exi.Items.Add(new ExchangeRecordItem { Name = "totalnett", Value = invoice.TotalNett == null ? "" : invoice.TotalNett.ToString() });
                        exi.Items.Add(new ExchangeRecordItem { Name = "totalvat", Value = invoice.TotalVat == null ? "" : invoice.TotalVat.ToString() });
                        exi.Items.Add(new ExchangeRecordItem { Name = "usermessage", Value = invoice.UserMessage != null ? invoice.UserMessage.ToString() : "" });
                        exi.Items.Add(new ExchangeRecordItem { Name = "vatcode", Value = invoice.VatCode != null ? invoice.VatCode.ToString() : "" });
                        exi.Items.Add(new ExchangeRecordItem { Name = "vatrate", Value = invoice.VatRate == null ? "" : invoice.VatRate.ToString() });
                        // The value comes from the CreditReason1 navigation's Description, with an
                        // empty string when no reason is linked. The same rule is used in
                        // single-data mode.
                        exi.Items.Add(new ExchangeRecordItem { Name = "creditselectedoption", Value = invoice.CreditReason1 != null ? invoice.CreditReason1.Description : "" });
                        exi.Items.Add(new ExchangeRecordItem { Name = "creditreason", Value = invoice.CreditReason });
                        exi.Items.Add(new ExchangeRecordItem { Name = "companyid", Value = invoice.CompanyId.ToString() });
                        exi.Items.Add(new ExchangeRecordItem { Name = "companycode", Value = invoice.CompanyCode });
                        exi.Items.Add(new ExchangeRecordItem { Name = "outputgroupingtrade", Value = invoice.OutputGroupingTrade == null ? "" : invoice.OutputGroupingTrade.ToString() });
                        exi.Items.Add(new ExchangeRecordItem { Name = "groupinglevel1subcode", Value = invoice.GroupingLevel1SubCode });
                        exi.Items.Add(new ExchangeRecordItem { Name = "groupinglevel1subdesc", Value = invoice.GroupingLevel1SubDesc });
                        exi.Items.Add(new ExchangeRecordItem { Name = "groupinglevel1subextradesc1", Value = invoice.GroupingLevel1SubExtraDesc1 });
                        exi.Items.Add(new ExchangeRecordItem { Name = "groupinglevel1subextradesc2", Value = invoice.GroupingLevel1SubExtraDesc2 });
                        exi.Items.Add(new ExchangeRecordItem { Name = "groupinglevel1subextradesc3", Value = invoice.GroupingLevel1SubExtraDesc3 });
                        exi.Items.Add(new ExchangeRecordItem { Name = "selfbillcode", Value = invoice.SelfBillCode });
                        exi.Items.Add(new ExchangeRecordItem { Name = "purchasesuppliercode", Value = Convert.ToString(invoice.PurchaseSupplierCode) });
                    }
                    else
                    {
                        // The serialized object has no Id set. The invoice's identity travels only
                        // in the "wid" item added above.
                        LanbeZo.Invoice data = new LanbeZo.Invoice();
                        data.InvoiceFrequencyId = invoice.InvoiceFrequencyId;
                        data.AccountId = invoice.AccountId;
                        data.DocumentId = invoice.DocumentId;
                        data.SelfBillDocId = invoice.SelfBillDocId;
                        data.PurchaseDocId = invoice.PurchaseDocId;
                        data.FromDate = invoice.FromDate;
                        data.GroupingCategory = invoice.GroupingCategory;
                        data.GroupingLevel1 = invoice.GroupingLevel1;
                        data.GroupingLevel2 = invoice.GroupingLevel2;
                        data.GroupingLevel3 = invoice.GroupingLevel3;
                        data.InDispute = invoice.InDispute;
                        data.InvoiceDate = invoice.InvoiceDate;
                        data.OutputGrouping = invoice.OutputGrouping;
                        data.RunType = invoice.RunType;
                        data.ToDate = invoice.ToDate;
                        data.TotalGross = invoice.TotalGross;
                        data.TotalNett = invoice.TotalNett;
                        data.TotalVat = invoice.TotalVat;
                        data.UserMessage = invoice.UserMessage;
                        data.VatCode = invoice.VatCode;
                        data.VatRate = invoice.VatRate;
                        data.CreditSelectedOption = invoice.CreditReason1 != null ? invoice.CreditReason1.Description : "";
                        data.CreditReason = invoice.CreditReason;
                        data.CompanyId = invoice.CompanyId;
                        data.CompanyCode = invoice.CompanyCode;
                        data.OutputGroupingTrade = invoice.OutputGroupingTrade;
                        data.GroupingLevel1SubCode = invoice.GroupingLevel1SubCode;
                        data.GroupingLevel1SubDesc = invoice.GroupingLevel1SubDesc;
                        data.GroupingLevel1SubExtraDesc1 = invoice.GroupingLevel1SubExtraDesc1;
                        data.GroupingLevel1SubExtraDesc2 = invoice.GroupingLevel1SubExtraDesc2;
                        data.GroupingLevel1SubExtraDesc3 = invoice.GroupingLevel1SubExtraDesc3;
                        data.SelfBillCode = invoice.SelfBillCode;
                        data.PurchaseSupplierCode = invoice.PurchaseSupplierCode;
                        // Inside this branch invoice.Deleted is always false, so the serialized
                        // object never marks itself deleted.
                        data.Deleted = invoice.Deleted;
                        exi.Items.Add(new ExchangeRecordItem { Name = "singledata", Value = SerializationHelper.ConvertClassToString(data) });
                    }
                }
                else
                {
                    // A deletion record carries only "wid" and deleted=true. The text comes from
                    // bool.ToString, so it reads "True".
                    exi.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = true.ToString() });
                }
                // The invoice record is queued before its lines and before any related invoice.
                SaveToQue(TargetType.WebPortal, exi, invoice.Id.ToString(), wscreatedby, dc);
                // Line ids are selected by InvoiceId without a Deleted filter. Only ids are
                // fetched, and SendInvoiceItem loads each line itself.
                var invoiceItems = dc.InvoiceItems.Where(a => a.InvoiceId == invoice.Id).Select(a => a.Id).ToList();
                foreach (long invoiceItemId in invoiceItems)
                {
                    // Only deleteOnPortal is passed to the lines. A Deleted invoice sent with
                    // deleteOnPortal false still passes false here.
                    SendInvoiceItem(invoiceItemId, deleteOnPortal, wscreatedby, SendDataAsOneObject, dc, dcStore);
                }
                // This runs only after this invoice and its lines are queued. Each related invoice
                // goes through this method again with deleteOnPortal set. It therefore gets only
                // wid and deleted=true and its own lines; its own related invoices are not resent.
                foreach (long id in newergenerationdoc)
                {
                    // When deleteOnPortal is set, the loop stops before its first iteration. This
                    // limits the recursion to one level. The related-invoice queries above still
                    // run in that case.
                    if (deleteOnPortal) break;
                    // Passing null makes the recursive call reload the invoice by id, so an id
                    // whose row no longer exists queues nothing.
                    SendInvoice(id, wscreatedby, dc, dcStore, null, true);
                }
            }
        }
    }
}
