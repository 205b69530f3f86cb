/*
 * Posts one invoice, credit or journal to Sage 50 through the SageDataObject250 engine.
 * PostInvoice takes connection details from the settings, opens a workspace and connects. It then
 * finds the account on the sales or purchase ledger and fills a TransactionPost header. One split
 * item is added per SageDirectPostItem, and a single Update call commits them together. Write,
 * Read, Add, Connect, Disconnect and SetConnectionDetails come from the Sage50Version250 base
 * class, and the method returns true only when Update reports success.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using Zalronia.DataBase;

namespace FenbeNia.Finance.CreditControl.Sage50
{
    public class Sage50Version250Direct : Sage50Version250
    {
        #region CreditControl For Sage 50
        /// <summary>
        /// Returns false when the connection fails, the account reference is not found, Update
        /// fails, or an exception is thrown before Update succeeds; dc supplies both connection
        /// settings and the per-item department setting.
        /// </summary>
        public static Boolean PostInvoice(Boolean isPurchase, String accRef, DateTime date, DateTime postedDate, string postHeaderRef, String invoiceNo, String type, List<SageDirectPostItem> SageDirectPostItems, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net(string.Format("Sage 50 Post Invoice() Account: {0} Invoice ID: {1} ", accRef, invoiceNo));

            // Runs before the workspace is connected, since Connect below receives only the engine
            // and the workspace.
            SetConnectionDetails(fSetting, dc);

            //Create the SDOEngine object
            SageDataObject250.SDOEngine SDOEngine = new SageDataObject250.SDOEngine();

            // The workspace name is a fixed label handed to Workspaces.Add and does not depend on
            // any argument.
            SageDataObject250.WorkSpace WS = (SageDataObject250.WorkSpace)SDOEngine.Workspaces.Add("Zalronia Demo Company");
            // result stays false unless Update succeeds; connected tells the catch block whether a
            // disconnect is still owed.
            Boolean result = false;
            Boolean connected = false;
            try
            {
                connected = Connect(SDOEngine, WS);
                if (connected)
                {
                    //Work out the correct transaction type
                    SageDataObject250.TransType transType = SageDataObject250.TransType.sdoSI;
                    // Strings outside the six listed keep the sdoSI default, so a type of "XX" is
                    // posted as a sales invoice.
                    switch (type)
                    {
                        case "SI":
                            transType = SageDataObject250.TransType.sdoSI;
                            break;
                        case "SC":
                            transType = SageDataObject250.TransType.sdoSC;
                            break;
                        case "PI":
                            transType = SageDataObject250.TransType.sdoPI;
                            break;
                        case "PC":
                            transType = SageDataObject250.TransType.sdoPC;
                            break;
                        case "JC":
                            transType = SageDataObject250.TransType.sdoJC;
                            break;
                        case "JD":
                            transType = SageDataObject250.TransType.sdoJD;
                            break;
                    }

                    //Create the Sales or Purchase record object + post object
                    dynamic TransRS = null;
                    // The ledger is picked from isPurchase alone, independently of type, so the
                    // account lookup uses whichever record this flag selects.
                    if (isPurchase)
                    {
                        TransRS = (SageDataObject250.PurchaseRecord)WS.CreateObject("PurchaseRecord");
                    }
                    else
                    {
                        TransRS = (SageDataObject250.SalesRecord)WS.CreateObject("SalesRecord");
                    }

                    SageDataObject250.TransactionPost transactionPostRecord = (SageDataObject250.TransactionPost)WS.CreateObject("TransactionPost");

                    //Set the Account Reference
                    TransRS.Fields.Item("ACCOUNT_REF").Value = accRef;

                    //Try to find the Account Reference
                    if (TransRS.Find(false))
                    {
                        //Populate the Header part of the transaction with the values
                        Write(transactionPostRecord.Header, "ACCOUNT_REF", (string)Read(TransRS, "ACCOUNT_REF"));
                        // DATE keeps the full value passed in, while POSTED_DATE drops the time,
                        // so 14:30 on a given day is stored as 00:00 of that day.
                        Write(transactionPostRecord.Header, "DATE", date);
                        Write(transactionPostRecord.Header, "POSTED_DATE", postedDate.Date);
                        // The header stores the enum as a byte, and each split copies it back from
                        // the header.
                        Write(transactionPostRecord.Header, "TYPE", (byte)transType);
                        Write(transactionPostRecord.Header, "DETAILS", postHeaderRef);
                        Write(transactionPostRecord.Header, "INV_REF", invoiceNo);

                        // Each post item becomes one split; an empty list still reaches Update
                        // with a header and no splits.
                        foreach (SageDirectPostItem postItem in SageDirectPostItems)
                        {
                            LogHelper.LogEventTo4Net(string.Format("Sage 50 SI Date:{0}, Type:{1}, Ref:{2}, Nom:{3}, Dept:{4}, VatCode:{5}, Net:{6}, Vat:{7}", date, transType, postHeaderRef, postItem.NominalCode, postItem.DeptCode, postItem.VatCode, postItem.NettAmount, postItem.VATAmount));

                            //Add new Item row
                            SageDataObject250.SplitData item; 
                            // TYPE and DATE are read back from the header so every split carries
                            // the same type and date as the transaction.
                            item = (SageDataObject250.SplitData)Add(transactionPostRecord.Items);

                            //Populate fields of the Item
                            Write(item, "TYPE", Read(transactionPostRecord.Header, "TYPE"));
                            Sage50Version250.Write(item, "DATE", (DateTime)Read(transactionPostRecord.Header, "DATE"));
                            Sage50Version250.Write(item, "NOMINAL_CODE", postItem.NominalCode);
                            Sage50Version250.Write(item, "DETAILS", postHeaderRef);
                            // This setting is reloaded from dc for every item, with false given as
                            // the fallback, and controls whether DEPT_NUMBER is written at all.
                            Boolean includeDeptNoSageSetting = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccincludedeptnosage", dc), false);
                            if (includeDeptNoSageSetting)
                            {
                                Sage50Version250.Write(item, "DEPT_NUMBER", postItem.DeptCode);
                            }
                            // Invoice and credit types may also carry a tax amount, but journal
                            // types write only tax code and net amount.
                            switch (transType)
                            {
                                case SageDataObject250.TransType.sdoSI:
                                case SageDataObject250.TransType.sdoSC:
                                case SageDataObject250.TransType.sdoPC:
                                case SageDataObject250.TransType.sdoPI:
                                    Sage50Version250.Write(item, "TAX_CODE", postItem.VatCode);
                                    Sage50Version250.Write(item, "NET_AMOUNT", (Double)postItem.NettAmount);
                                    if (!String.IsNullOrEmpty(postItem.VATAmount))
                                    {
                                        Sage50Version250.Write(item, "TAX_AMOUNT", Convert.ToDouble(postItem.VATAmount));
                                    }
                                    break;
                                case SageDataObject250.TransType.sdoJD:
                                case SageDataObject250.TransType.sdoJC:
                                    Sage50Version250.Write(item, "TAX_CODE", postItem.VatCode);
                                    Sage50Version250.Write(item, "NET_AMOUNT", (Double)postItem.NettAmount);
                                    break;
                            }
                        }

                        // Update commits the header and all splits at once; on failure the
                        // engine's LastError supplies the code and text for the log.
                        result = transactionPostRecord.Update();
                        if (!result)
                        {
                            LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Error {0}, Invoice ID: {1}, Nominal: {2},  Acc: {3},  Type: {4}", string.Format("{0}-{1}", SDOEngine.LastError.Code, SDOEngine.LastError.Text), invoiceNo, " ", accRef, transType));
                        }
                        else
                        {
                            LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Success Invoice ID: {0}, Nominal: {1},  Acc: {2},  Type: {3}", invoiceNo, " ", accRef, transType));
                        }
                    }
                    else
                    {
                        LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() cannot find account: {0}", accRef));
                    }
                    // Cleared before disconnecting, so that if Disconnect throws, the catch block
                    // does not try to disconnect a second time.
                    connected = false;
                    Disconnect(WS);
                }
            }
            catch (Exception ex)
            {
                // Logs the engine's last error together with the exception message; if Update had
                // already returned true before the exception, result is still returned as true.
                LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Error {0}, Account: {1} Invoice ID: {2} Error: {3} Type {4}", string.Format("{0}-{1}", SDOEngine.LastError.Code, SDOEngine.LastError.Text), accRef, invoiceNo, ex.Message, type));
                if (connected)
                {
                    Disconnect(WS);
                }
            }
            return result;
        }
        #endregion
    }
}
