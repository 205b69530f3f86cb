/*
 * Posts one invoice, credit or journal transaction to Sage 50 through the SageDataObject260 COM
 * engine. It applies the connection settings, creates the engine, adds a workspace and connects.
 * It then finds the customer or supplier by account reference, fills a TransactionPost header and
 * adds one split line per item before committing everything with a single Update. Failures inside
 * the connected section are logged rather than thrown, and the boolean result reports whether
 * Update succeeded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Zalronia.DataBase;

namespace FenbeNia.Finance.CreditControl.Sage50
{
    public class Sage50Version260Direct : Sage50Version260
    {
        /// <summary>
        /// Returns true only when the connection succeeds, the account is found and tp.Update
        /// returns true. A failed connection, a missing account, a rejected Update or a caught
        /// exception all give false. isPurchase chooses whether accRef is looked up among purchase
        /// or sales records.
        /// </summary>
        public static bool PostInvoice(bool isPurchase, string accRef, DateTime date, DateTime postedDate, string postHeaderRef, string invoiceNo, string type,
            List<SageDirectPostItem> SageDirectPostItems, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net(String.Format("Sage 50 Post Invoice() Account: {0} Invoice ID: {1} ", accRef, invoiceNo));

            Sage50Version260.SetConnectionDetails(fSetting, dc);

            // The engine is created from its COM class ID, and this runs before the try block, so
            // an exception here reaches the caller instead of being logged.
            SageDataObject260.SDOEngine engine = (SageDataObject260.SDOEngine)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("313C6D6D-211B-426F-A3FE-9143E6A50EDC")));
            SageDataObject260.WorkSpace ws = (SageDataObject260.WorkSpace)engine.Workspaces.Add("Zalronia Demo Company");

            SageDataObject260.SplitData sd;

            bool result = false;
            // Records whether the finally block still has to disconnect the workspace.
            bool connected = false;
            try
            {
                connected = Connect(engine, ws);
                if (connected)
                {
                    // Start posting

                    SageDataObject260.TransType st = SageDataObject260.TransType.sdoSI; // Sales Invoice is default type from SDO

                    // Unrecognised codes, such as "XX" or null, leave st at sdoSI, so they post as
                    // a sales invoice.
                    switch (type)
                    {
                        case "SI":
                            st = SageDataObject260.TransType.sdoSI;
                            break;
                        case "SC":
                            st = SageDataObject260.TransType.sdoSC;
                            break;
                        case "PI":
                            st = SageDataObject260.TransType.sdoPI;
                            break;
                        case "PC":
                            st = SageDataObject260.TransType.sdoPC;
                            break;
                        case "JC":
                            st = SageDataObject260.TransType.sdoJC;
                            break;
                        case "JD":
                            st = SageDataObject260.TransType.sdoJD;
                            break;
                        default:
                            break;

                    }

                    // Declared dynamic because it holds either a PurchaseRecord or a SalesRecord,
                    // so Fields and Find can be called on either one.
                    dynamic record = null;
                    if (isPurchase)
                    {
                        record = (SageDataObject260.PurchaseRecord)ws.CreateObject("PurchaseRecord");
                    }
                    else
                    {
                        record = (SageDataObject260.SalesRecord)ws.CreateObject("SalesRecord");
                    }

                    SageDataObject260.TransactionPost tp = (SageDataObject260.TransactionPost)ws.CreateObject("TransactionPost");
                    record.Fields.Item("ACCOUNT_REF").Value = accRef;

                    // Find searches on the ACCOUNT_REF just set. If it fails, nothing is posted
                    // and result stays false.
                    if (record.Find(false))
                    {
                        // The header's account reference is read back from the found record, not
                        // taken straight from accRef.
                        Write(tp.Header, "ACCOUNT_REF", (string)Read(record, "ACCOUNT_REF"));
                        Write(tp.Header, "DATE", date);
                        Write(tp.Header, "POSTED_DATE", postedDate.Date);

                        // The header stores the transaction type as the byte value of the enum.
                        Write(tp.Header, "TYPE", (byte)st);
                        Write(tp.Header, "DETAILS", postHeaderRef);
                        Write(tp.Header, "INV_REF", invoiceNo);

                        foreach (var item in SageDirectPostItems)
                        {
                            LogHelper.LogEventTo4Net(String.Format("Sage 50 SI Date:{0}, Type:{1}, Ref:{2}, Nom:{3}, " +
                                "Dept:{4}, VatCode:{5}, Net:{6}, Vat:{7}",
                                date, st, postHeaderRef, item.NominalCode, item.DeptCode, item.VatCode, item.NettAmount,
                                item.VATAmount));

                            // Each item becomes one split, and its TYPE and DATE are copied from
                            // the header so every line matches it.
                            sd = (SageDataObject260.SplitData)Add(tp.Items);

                            Write(sd, "TYPE", Read(tp.Header, "TYPE"));
                            Write(sd, "DATE", (DateTime)Read(tp.Header, "DATE"));
                            Write(sd, "NOMINAL_CODE", item.NominalCode);
                            Write(sd, "DETAILS", postHeaderRef);

                            // The setting is reloaded for every item. If it is missing or cannot
                            // be cast, the fallback is false and DEPT_NUMBER is not written.
                            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccincludedeptnosage", dc), false))
                            {
                                Write(sd, "DEPT_NUMBER", item.DeptCode);
                            }

                            switch (st)
                            {
                                case SageDataObject260.TransType.sdoSI:
                                case SageDataObject260.TransType.sdoSC:
                                case SageDataObject260.TransType.sdoPI:
                                case SageDataObject260.TransType.sdoPC:
                                    Write(sd, "TAX_CODE", item.VatCode);
                                    Write(sd, "NET_AMOUNT", Convert.ToDouble(item.NettAmount));

                                    // An empty or null VAT amount leaves TAX_AMOUNT unwritten for
                                    // that split.
                                    if (!String.IsNullOrEmpty(item.VATAmount))
                                    {
                                        Write(sd, "TAX_AMOUNT", Convert.ToDouble(item.VATAmount));
                                    }

                                    break;
                                // Journal credits and debits get a tax code and net amount but
                                // never a tax amount.
                                case SageDataObject260.TransType.sdoJC:
                                case SageDataObject260.TransType.sdoJD:
                                    Write(sd, "TAX_CODE", item.VatCode);
                                    Write(sd, "NET_AMOUNT", Convert.ToDouble(item.NettAmount));
                                    break;
                                default:
                                    break;
                            }
                        }

                        // The header and all splits are committed in this one call. On false,
                        // engine.LastError holds the reason logged below.
                        result = tp.Update();

                        if (result == false)
                        {
                            // The Nominal field is logged as a single space because the posting
                            // spans several nominal codes.
                            LogHelper.LogEventTo4Net(String.Format("Sage 50 PostInvoiceItem() Error {0}, Invoice ID: {1}, " +
                            "Nominal: {2},  Acc: {3},  Type: {4}",
                            String.Format("{0}-{1}", engine.LastError.Code, engine.LastError.Text), invoiceNo, " ", accRef, st));
                        }
                        else
                        {
                            LogHelper.LogEventTo4Net(String.Format("Sage 50 PostInvoiceItem() Success Invoice ID: {0}, Nominal: {1}," +
                                "  Acc: {2},  Type: {3}",
                            invoiceNo, " ", accRef, st));
                        }
                    }
                    else
                    {
                        LogHelper.LogEventTo4Net(String.Format("Sage 50 PostInvoiceItem() cannot find account: {0}", accRef));
                    }

                    // Cleared before the normal Disconnect so that the finally block does not
                    // disconnect a second time.
                    connected = false;
                    Disconnect(ws);
                }
            }
            catch (Exception e)
            {
                // result keeps whatever value it had when the exception occurred, which is false
                // unless Update had already returned true.
                LogHelper.LogEventTo4Net(String.Format("Sage 50 PostInvoiceItem() Error {0}, Account: {1} Invoice ID: {2} Error: {3} Type {4}",
                    String.Format("{0}-{1}", engine.LastError.Code, engine.LastError.Text), accRef, invoiceNo,
                    e.Message, type));
            }
            finally
            {
                // Reached with connected still true only when an exception occurs after a
                // successful Connect and before the normal disconnect.
                if (connected)
                {
                    Disconnect(ws);
                }
            }
            return result;
        }
    }
}
