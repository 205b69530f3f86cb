/*
 * Posts one sales, purchase or journal transaction into Sage 50 through the SageDataObject200
 * engine and returns whether it was saved. Connection details are applied first, then an engine
 * and a workspace are created and connected. The account is looked up through a sales or purchase
 * record, and a TransactionPost is built with one header plus one split line per item. It is
 * committed with Update, the outcome is logged, and the workspace is disconnected in the finally
 * block whenever Connect succeeded.
 */
using System;
using System.Collections.Generic;
using SageDataObject200;
using FenbeNia.Finance;
using Zalronia.DataBase;

namespace FenbeNia.Finance.CreditControl.Sage50
{
    public class Sage50Version200Direct : Sage50Version200
    {
        /// <summary>
        /// Returns true only when Update reports success; a failed connection, an unknown account
        /// or any caught exception all yield false. isPurchase only chooses which record type finds
        /// the account, while type independently sets the transaction type.
        /// </summary>
        public static bool PostInvoice(bool isPurchase, string accRef, DateTime date, DateTime postedDate, string postHeaderRef, string invoiceNo, string type, List<SageDirectPostItem> SageDirectPostItems, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net(string.Format("Sage 50 Post Invoice() Account: {0} Invoice ID: {1} ", accRef, invoiceNo));

            // Runs before the engine and workspace are created and connected below.
            SetConnectionDetails(fSetting);

            SageDataObject200.SDOEngine mySDOEngine = new SageDataObject200.SDOEngine();

            SageDataObject200.WorkSpace mySDOWorkspace = (SageDataObject200.WorkSpace)mySDOEngine.Workspaces.Add("Zalronia Demo Company");

            SageDataObject200.SplitData mySDOSplitdata;

            // save stays false on every path that never reaches Update, and that value is what
            // gets returned.
            bool save = false;
            // Tracks whether Connect succeeded so the finally block disconnects only an open
            // workspace.
            bool connected = false;
            try
            {
                connected = Connect(mySDOEngine, mySDOWorkspace);
                if (connected)
                {
                    // Any code outside the six cases, such as "XX" or null, falls through the
                    // switch and posts as a sales invoice.
                    var sdotype = TransType.sdoSI;

                    switch (type)
                    {
                        case "SI":
                            sdotype = TransType.sdoSI;
                            break;
                        case "SC":
                            sdotype = TransType.sdoSC;
                            break;
                        case "PI":
                            sdotype = TransType.sdoPI;
                            break;
                        case "PC":
                            sdotype = TransType.sdoPC;
                            break;
                        case "JC":
                            sdotype = TransType.sdoJC;
                            break;
                        case "JD":
                            sdotype = TransType.sdoJD;
                            break;
                    }

                    // Declared dynamic because SalesRecord and PurchaseRecord are separate types,
                    // so Fields and Find are resolved at run time on whichever one is created.
                    dynamic mySDOTransHeader = null;
                    if (isPurchase)
                    {
                        mySDOTransHeader = (SageDataObject200.PurchaseRecord)mySDOWorkspace.CreateObject("PurchaseRecord");
                    }
                    else
                    {
                        mySDOTransHeader = (SageDataObject200.SalesRecord)mySDOWorkspace.CreateObject("SalesRecord");
                    }

                    SageDataObject200.TransactionPost mySDOTranspost = (SageDataObject200.TransactionPost)mySDOWorkspace.CreateObject("TransactionPost");

                    // Sets the key field that the following Find(false) searches on.
                    mySDOTransHeader.Fields.Item("ACCOUNT_REF").Value = accRef;

                    if (mySDOTransHeader.Find(false))
                    {
                        // The account reference is copied from the record that was found, not
                        // taken from the accRef argument.
                        Write(mySDOTranspost.Header, "ACCOUNT_REF", (string)Read(mySDOTransHeader, "ACCOUNT_REF"));
                        Write(mySDOTranspost.Header, "DATE", date);
                        // Date strips the time part from the posted date, while DATE above keeps
                        // the full value.
                        Write(mySDOTranspost.Header, "POSTED_DATE", postedDate.Date);
                        Write(mySDOTranspost.Header, "TYPE", (byte)sdotype);
                        Write(mySDOTranspost.Header, "DETAILS", postHeaderRef);
                        Write(mySDOTranspost.Header, "INV_REF", invoiceNo);

                        // Each item becomes one split line; an empty list still reaches Update
                        // with a header and no splits.
                        foreach (var SageDirectPostItem in SageDirectPostItems)
                        {
                            mySDOSplitdata = (SageDataObject200.SplitData)Add(mySDOTranspost.Items);
                            // TYPE and DATE are read back from the header so every split matches
                            // it.
                            Write(mySDOSplitdata, "TYPE", Read(mySDOTranspost.Header, "TYPE"));
                            Write(mySDOSplitdata, "DATE", (DateTime)Read(mySDOTranspost.Header, "DATE"));
                            Write(mySDOSplitdata, "NOMINAL_CODE", SageDirectPostItem.NominalCode);
                            Write(mySDOSplitdata, "DETAILS", postHeaderRef);
                            // The setting is loaded again for each item, with false as the
                            // fallback.
                            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccincludedeptnosage", dc), false))
                            {
                                Write(mySDOSplitdata, "DEPT_NUMBER", SageDirectPostItem.DeptCode);
                            }
                            switch (sdotype)
                            {
                                case TransType.sdoSI:
                                case TransType.sdoSC:
                                case TransType.sdoPI:
                                case TransType.sdoPC:
                                    Write(mySDOSplitdata, "TAX_CODE", SageDirectPostItem.VatCode);
                                    Write(mySDOSplitdata, "NET_AMOUNT", (double)SageDirectPostItem.NettAmount);
                                    if (!String.IsNullOrEmpty(SageDirectPostItem.VATAmount))
                                    {
                                        Write(mySDOSplitdata, "TAX_AMOUNT", Convert.ToDouble(SageDirectPostItem.VATAmount));
                                    }
                                    break;
                                // Journal types carry a tax code and net amount but never a tax
                                // amount.
                                case TransType.sdoJC:
                                case TransType.sdoJD:
                                    Write(mySDOSplitdata, "TAX_CODE", SageDirectPostItem.VatCode);
                                    Write(mySDOSplitdata, "NET_AMOUNT", (double)SageDirectPostItem.NettAmount);
                                    break;
                                default:
                                    break;
                            }
                        }
                        // Update commits the header and all splits together; on false, the
                        // engine's LastError code and text are logged.
                        save = mySDOTranspost.Update();
                        if (save == false)
                        {
                            LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Error {0}, Invoice ID: {1}, Nominal: {2},  Acc: {3},  Type: {4}", string.Format("{0}-{1}", mySDOEngine.LastError.Code, mySDOEngine.LastError.Text), invoiceNo, " ", accRef, sdotype));
                        }
                        else
                        {
                            LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Success Invoice ID: {0}, Nominal: {1},  Acc: {2},  Type: {3}", invoiceNo, " ", accRef, sdotype));
                        }
                    }
                    else
                    {
                        LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() cannot find account: {0}", accRef));
                    }
                }

            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the caller sees only the returned
                // flag.
                LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Error {0}, Account: {1} Invoice ID: {2} Error: {3} Type {4}", string.Format("{0}-{1}", mySDOEngine.LastError.Code, mySDOEngine.LastError.Text), accRef, invoiceNo, ex.Message, type));
            }
            finally
            {
                // Disconnect runs only after a successful Connect, whether the body succeeded or
                // threw.
                if (connected)
                {
                    Disconnect(mySDOWorkspace);
                }
            }
            return save;
        }
    }
}
