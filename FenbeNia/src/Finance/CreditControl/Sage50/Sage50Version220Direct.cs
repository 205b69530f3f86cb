/*
 * Posts one sales or purchase invoice, credit or journal to Sage 50 through the SDO engine as a
 * single transaction, with one split line per supplied item. PostInvoice sets the connection
 * details and connects, then looks up the account in the purchase or sales ledger chosen by
 * isPurchase. It fills the transaction header and copies the header's type and date onto every
 * split before adding the nominal, department, tax and amount fields. It returns true only when
 * the Sage update succeeds; not-found accounts, failed updates and exceptions are logged and give
 * false.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SageDataObject220;
using Zalronia.DataBase;

namespace FenbeNia.Finance.CreditControl.Sage50
{
    /// <summary>
    /// Relies on the Connect, Disconnect, Read, Write and Add helpers inherited from
    /// Sage50Version220.
    /// </summary>
    public class Sage50Version220Direct : Sage50Version220
    {
        //send Invoices nominal lines
        public static bool PostInvoice(bool isPurchase, string accRef, DateTime date, DateTime postedDate, string postHeaderRef, string invoiceNo, string type, List<SageDirectPostItem> SageDirectPostItems, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net(String.Format("Sage 50 Post Invoice() Account: {0} Invoice ID: {1} ", accRef, invoiceNo));
            // Runs before Connect below.
            SetConnectionDetails(fSetting, dc);

            SDOEngine sdo = new SDOEngine();
            WorkSpace ws = (WorkSpace)sdo.Workspaces.Add("Zalronia Demo Company");
            SplitData posRow;

            // posted stays false on every path except a successful Update, and connected decides
            // whether the finally block disconnects.
            bool posted = false;
            bool connected = false;

            try
            {
                connected = Connect(sdo, ws);
                if (connected)
                {
                    TransType transType = TransType.sdoSI;
                    // Any type string outside these six, including null, leaves transType at
                    // sdoSI; for example "XX" is posted as a sales invoice.
                    switch (type)
                    {
                        case "SI":
                            transType = TransType.sdoSI;
                            break;
                        case "SC":
                            transType = TransType.sdoSC;
                            break;
                        case "PI":
                            transType = TransType.sdoPI;
                            break;
                        case "PC":
                            transType = TransType.sdoPC;
                            break;
                        case "JC":
                            transType = TransType.sdoJC;
                            break;
                        case "JD":
                            transType = TransType.sdoJD;
                            break;
                    }

                    // Declared dynamic because the record type depends on isPurchase, while Fields
                    // and Find are used the same way for both.
                    dynamic LedgerRec = null;
                    if (isPurchase)
                        LedgerRec = (PurchaseRecord)ws.CreateObject("PurchaseRecord");
                    else
                        LedgerRec = (SalesRecord)ws.CreateObject("SalesRecord");

                    TransactionPost posInv = (TransactionPost)ws.CreateObject("TransactionPost");

                    // Find(false) looks up the record matching this key; if it fails, nothing is
                    // posted and false is returned after logging.
                    LedgerRec.Fields.Item((object)"ACCOUNT_REF").Value = accRef;
                    if (LedgerRec.Find(false))
                    {
                        // The header's account reference is read back from the found record rather
                        // than copied from accRef.
                        Write(posInv.Header, "ACCOUNT_REF", (string)Read(LedgerRec, "ACCOUNT_REF"));
                        Write(posInv.Header, "DATE", date);
                        Write(posInv.Header, "POSTED_DATE", postedDate.Date);
                        Write(posInv.Header, "TYPE", (byte)transType);
                        Write(posInv.Header, "DETAILS", postHeaderRef);
                        Write(posInv.Header, "INV_REF", invoiceNo);

                        // With an empty list, Update is still called on a header with no splits.
                        foreach (SageDirectPostItem fi in SageDirectPostItems)
                        {
                            LogHelper.LogEventTo4Net(String.Format("Sage 50 SI Date:{0}, Type:{1}, Ref:{2}, Nom:{3}, Dept:{4}, VatCode:{5}, Net:{6}, Vat:{7}", date, transType, postHeaderRef, fi.NominalCode, fi.DeptCode, fi.VatCode, fi.NettAmount, fi.VATAmount));
                            posRow = (SplitData)Add(posInv.Items);

                            // Each split takes TYPE and DATE from the header, so every line
                            // matches the transaction's type and date.
                            Write(posRow, "TYPE", Read(posInv.Header, "TYPE"));
                            Write(posRow, "DATE", (DateTime)Read(posInv.Header, "DATE"));
                            Write(posRow, "NOMINAL_CODE", fi.NominalCode);
                            Write(posRow, "DETAILS", postHeaderRef);
                            // The setting is loaded again for every item, and false is the
                            // fallback, so department numbers are written only when the setting
                            // reads as true.
                            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccincludedeptnosage", dc), false))
                            {
                                Write(posRow, "DEPT_NUMBER", fi.DeptCode);
                            }

                            switch (transType)
                            {
                                case TransType.sdoSI:
                                case TransType.sdoPI:
                                case TransType.sdoSC:
                                case TransType.sdoPC:
                                    Write(posRow, "TAX_CODE", fi.VatCode);
                                    Write(posRow, "NET_AMOUNT", (double)fi.NettAmount);
                                    if (!String.IsNullOrEmpty(fi.VATAmount)) {
                                        Write(posRow, "TAX_AMOUNT", Convert.ToDouble(fi.VATAmount));
                                    }
                                    break;
                                // Journal lines carry a tax code and net amount but no tax amount.
                                case TransType.sdoJC:
                                case TransType.sdoJD:
                                    Write(posRow, "TAX_CODE", fi.VatCode);
                                    Write(posRow, "NET_AMOUNT", (double)fi.NettAmount);
                                    break;
                            }
                        }

                        // The whole transaction, header and all splits, is submitted in this
                        // single call.
                        posted = posInv.Update();
                        if (!posted)
                            LogHelper.LogEventTo4Net(String.Format("Sage 50 PostInvoiceItem() Error {0}, Invoice ID: {1}, Nominal: {2},  Acc: {3},  Type: {4}", String.Format("{0}-{1}", sdo.LastError.Code, sdo.LastError.Text), invoiceNo, " ", accRef, transType));
                        else
                            LogHelper.LogEventTo4Net(String.Format("Sage 50 PostInvoiceItem() Success Invoice ID: {0}, Nominal: {1},  Acc: {2},  Type: {3}", invoiceNo, " ", accRef, transType));

                    }
                    else
                        LogHelper.LogEventTo4Net(String.Format("Sage 50 PostInvoiceItem() cannot find account: {0}", accRef));
                }
            }
            catch (Exception ex)
            {
                // Logs both the SDO engine's last error and the exception message.
                LogHelper.LogEventTo4Net(String.Format("Sage 50 PostInvoiceItem() Error {0}, Account: {1} Invoice ID: {2} Error: {3} Type {4}", String.Format("{0}-{1}", sdo.LastError.Code, sdo.LastError.Text), accRef, invoiceNo, ex.Message, type));
            }
            finally
            {
                if (connected)
                {
                    // Skipped when Connect returned false or threw, so Disconnect only follows a
                    // successful connection.
                    Disconnect(ws);
                }
            }

            return posted;
        }
    }
}
