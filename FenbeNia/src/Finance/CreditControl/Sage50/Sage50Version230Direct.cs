/*
 * Posts one sales or purchase invoice, credit note or journal to Sage 50 through the Sage Data
 * Objects engine. PostInvoice sets connection details and opens a workspace on a new engine. It
 * then maps the two-letter type code to a transaction type and finds the account record. Next it
 * fills a TransactionPost header and one split per supplied item before calling Update. Failures
 * are logged rather than thrown, and the workspace is disconnected only if Connect succeeded.
 */
using System;
using System.Collections.Generic;
using System.Web;
using SageDataObject230;
using Zalronia.DataBase;
using System.Data.SqlClient;
using System.IO.Compression;
using LumenWorks.Framework.IO.Csv;
using OfficeOpenXml;

/// <summary>
/// Helper for talking directly to Sage 50
/// </summary>
namespace FenbeNia.Finance.CreditControl.Sage50
{
    public class Sage50Version230Direct : Sage50Version230
    {
        /// <summary>
        /// Post an invoice, credit note or journal directly to Sage 50
        /// </summary>
        public static bool PostInvoice(bool isPurchase, string accRef, DateTime date, DateTime postedDate, string postHeaderRef, string invoiceNo, string type, List<SageDirectPostItem> SageDirectPostItems, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net(string.Format("Sage 50 Post Invoice() Account: {0} Invoice ID: {1} ", accRef, invoiceNo));

            SetConnectionDetails(fSetting, dc);

            SDOEngine sdoEngine = new SDOEngine();
            WorkSpace workSpace = (WorkSpace)sdoEngine.Workspaces.Add("Zalronia Demo Company");

            bool ret = false;
            bool connected = false;

            try
            {
                // Stays false if Connect throws, so the finally block then skips Disconnect.
                connected = Connect(sdoEngine, workSpace);
                if (connected)
                {
                    // DocType
                    TransType sType = TransType.sdoSI;
                    switch (type)
                    {
                        case "SI":
                            sType = TransType.sdoSI;
                            break;
                        case "SC":
                            sType = TransType.sdoSC;
                            break;

                        case "PI":
                            sType = TransType.sdoPI;
                            break;
                        case "PC":
                            sType = TransType.sdoPC;
                            break;

                        case "JC":
                            sType = TransType.sdoJC;
                            break;
                        case "JD":
                            sType = TransType.sdoJD;
                            break;
                    }

                    // Load record
                    dynamic oHeader = null;
                    // oHeader is declared dynamic so the same Fields and Find calls work whichever
                    // of the two record kinds is created.
                    if (isPurchase)
                    {
                        oHeader = (PurchaseRecord)workSpace.CreateObject("PurchaseRecord");
                    }
                    else
                    {
                        oHeader = (SalesRecord)workSpace.CreateObject("SalesRecord");
                    }

                    TransactionPost oTrans = (TransactionPost)workSpace.CreateObject("TransactionPost");
                    // The account reference is set as the search key that Find(false) then matches
                    // against.
                    oHeader.Fields.Item("ACCOUNT_REF").Value = accRef;

                    if (oHeader.Find(false))
                    {
                        // The header's account reference is read back from the found record rather
                        // than copied from accRef.
                        Write(oTrans.Header, "ACCOUNT_REF", (string)Read(oHeader, "ACCOUNT_REF"));
                        Write(oTrans.Header, "DATE", date);
                        // Only the date part of postedDate is kept, while date is written with its
                        // time of day.
                        Write(oTrans.Header, "POSTED_DATE", postedDate.Date);
                        Write(oTrans.Header, "TYPE", (byte)sType);
                        Write(oTrans.Header, "DETAILS", postHeaderRef);
                        Write(oTrans.Header, "INV_REF", invoiceNo);

                        foreach (SageDirectPostItem item in SageDirectPostItems)
                        {
                            LogHelper.LogEventTo4Net(string.Format("Sage 50 SI Date:{0}, Type:{1}, Ref:{2}, Nom:{3}, Dept:{4}, VatCode:{5}, Net:{6}, Vat:{7}", date, sType, postHeaderRef, item.NominalCode, item.DeptCode, item.VatCode, item.NettAmount, item.VATAmount));

                            // Each item becomes its own split line, and its type and date are
                            // copied from the header written above, so the header must be filled
                            // first.
                            SplitData split = (SplitData)Add(oTrans.Items);
                            Write(split, "TYPE", Read(oTrans.Header, "TYPE"));
                            Write(split, "DATE", (DateTime)Read(oTrans.Header, "DATE"));
                            Write(split, "NOMINAL_CODE", item.NominalCode);
                            Write(split, "DETAILS", postHeaderRef);

                            // The setting is read for every item, with false as the fallback. Only
                            // when it is true is the item's department code written.
                            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccincludedeptnosage",  dc), false))
                            {
                                Write(split, "DEPT_NUMBER", item.DeptCode);
                            }

                            switch (sType)
                            {
                                case TransType.sdoJC:
                                case TransType.sdoJD:
                                    Write(split, "TAX_CODE", item.VatCode);
                                    Write(split, "NET_AMOUNT", (double)item.NettAmount);
                                    break;

                                case TransType.sdoSI:
                                case TransType.sdoSC:
                                case TransType.sdoPI:
                                case TransType.sdoPC:
                                    Write(split, "TAX_CODE", item.VatCode);
                                    Write(split, "NET_AMOUNT", (double)item.NettAmount);
                                    if (!string.IsNullOrEmpty(item.VATAmount))
                                    {
                                        Write(split, "TAX_AMOUNT", Convert.ToDouble(item.VATAmount));
                                    }
                                    break;
                            }
                        }

                        // Create
                        ret = oTrans.Update();

                        // On failure the engine's last error code and text are logged as
                        // "code-text" alongside the invoice and account.
                        if (!ret)
                        {
                            LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Error {0}, Invoice ID: {1}, Nominal: {2},  Acc: {3},  Type: {4}", string.Format("{0}-{1}", sdoEngine.LastError.Code, sdoEngine.LastError.Text), invoiceNo, " ", accRef, sType));
                        }
                        else
                        {
                            LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Success Invoice ID: {0}, Nominal: {1},  Acc: {2},  Type: {3}", invoiceNo, " ", accRef, sType));
                        }
                    }
                    else
                    {
                        LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() cannot find account: {0}", accRef));
                    }

                }
            }
            catch (Exception exc)
            {
                // The exception message is logged together with the engine's last error, and ret
                // stays false, so the caller sees a plain failure.
                LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Error {0}, Account: {1} Invoice ID: {2} Error: {3} Type {4}", string.Format("{0}-{1}", sdoEngine.LastError.Code, sdoEngine.LastError.Text), accRef, invoiceNo, exc.Message, type));
            }
            finally
            {
                if (connected)
                {
                    Disconnect(workSpace);
                }
            }

            return ret;
        }

    }
}
