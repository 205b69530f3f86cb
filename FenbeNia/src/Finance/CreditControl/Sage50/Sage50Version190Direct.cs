/*
 * Posts one invoice, credit note or journal to a Sage 50 company through the SageDataObject190
 * engine and reports whether it was accepted. PostInvoice applies the finance settings, opens a
 * workspace and connects, then looks up the customer or supplier record by account reference. It
 * fills a TransactionPost header, adds one split line per SageDirectPostItem, and commits with
 * Update. Errors and exceptions are logged rather than thrown, so the return value is true only
 * when Update succeeds. Disconnect runs in finally, and only after a successful Connect.
 */
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;
using System;
using System.Data.Linq;
using RenbeTix;

namespace FenbeNia.Finance.CreditControl.Sage50
{
    public class Sage50Version190Direct : Sage50Version190
    {        

        /// <summary>
        /// Posts an invoice. Main Sage integration method.
        /// Updated directly from Import.
        /// </summary>
        /// <param name="accRef">Account no</param>
        /// <param name="date">Invoice date</param>
        /// <param name="invoiceNo">Invoice number</param>
        /// <param name="type">SI, SC, PI, PC, JD, JC</param>
        /// <param name="SageDirectPostItems">Details of associated invoice</param>
        public static bool PostInvoice(bool isPurchase, string accRef, DateTime date, DateTime postedDate, 
            string postHeaderRef, string invoiceNo, string type, List<SageDirectPostItem> SageDirectPostItems,           
            FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net(string.Format("Sage 50 Post Invoice() Account: {0} Invoice ID: {1} ",
                accRef, invoiceNo));
            
            SetConnectionDetails(fSetting);

            var sdoEngine = new SageDataObject190.SDOEngine();
            SageDataObject190.WorkSpace workspace = sdoEngine.Workspaces.Add("Zalronia Demo Company"); 
            // isSuccess stays false on every path except a successful Update, and connected tells
            // the finally block whether there is a session to close.
            bool isSuccess = false;
            bool connected = false;

            try
            {
                connected = Connect(sdoEngine, workspace);
                if (connected)
                {
                    // Any type outside the six handled codes keeps this sdoSI default; for
                    // example, "XX" is posted as a sales invoice.
                    SageDataObject190.TransType newTransType = SageDataObject190.TransType.sdoSI;
                    switch (type)
                    {
                        case "SI":
                            newTransType = SageDataObject190.TransType.sdoSI;
                            break;
                        case "SC":
                            newTransType = SageDataObject190.TransType.sdoSC;
                            break;
                        case "PI":
                            newTransType = SageDataObject190.TransType.sdoPI;
                            break;
                        case "PC":
                            newTransType = SageDataObject190.TransType.sdoPC;
                            break;
                        case "JC":
                            newTransType = SageDataObject190.TransType.sdoJC;
                            break;
                        case "JD":
                            newTransType = SageDataObject190.TransType.sdoJD;
                            break;
                    }

                    // Declared dynamic so that the same Fields and Find calls below work whichever
                    // of the two record types is created.
                    dynamic NewsalesRecord = null;
                    // The ledger searched depends on isPurchase alone, not on type; isPurchase
                    // false with type "PI" still looks the account up among sales records.
                    if (isPurchase)
                    {
                        NewsalesRecord = (SageDataObject190.PurchaseRecord)workspace.CreateObject("PurchaseRecord");
                    }
                    else
                    {
                        NewsalesRecord = (SageDataObject190.SalesRecord)workspace.CreateObject("SalesRecord");
                    }
                    SageDataObject190.TransactionPost newHeader = workspace.CreateObject("TransactionPost");
                    NewsalesRecord.Fields.Item("ACCOUNT_REF").Value = accRef;

                    // Find looks for the record whose ACCOUNT_REF was just set; when none is found
                    // nothing is posted and the method returns false.
                    if (NewsalesRecord.Find(false))//account already matches the account we are searching for
                    {
                        // The header takes the account reference read back from the found record
                        // rather than the accRef argument.
                        Write(newHeader.Header, "ACCOUNT_REF", (string)Read(NewsalesRecord, "ACCOUNT_REF"));

                        //write the invoice date.
                        Write(newHeader.Header, "DATE", date);

                        // The posted date is stripped of its time part with .Date, while the
                        // invoice date above is written with its time unchanged.
                        Write(newHeader.Header, "POSTED_DATE", postedDate.Date);

                        //Setup transaction type.
                        Write(newHeader.Header, "TYPE", (byte)newTransType);

                        //Add a detail field as a note about the transaction. 
                        Write(newHeader.Header, "DETAILS", postHeaderRef);

                        //Add our unique invoice number to the transaction
                        Write(newHeader.Header, "INV_REF", invoiceNo);

                        // With an empty list no lines are added, and Update is still called on the
                        // bare header, so its result alone decides the return value.
                        foreach (SageDirectPostItem sageitem in SageDirectPostItems)
                        {                            
                                //and add them to our collection
                                var item = (SageDataObject190.SplitData)Add(newHeader.Items);//Creates a line item
                                // Each line copies TYPE and DATE back from the header, so every
                                // split carries the same type and date as the transaction.
                                Write(item, "TYPE", Read(newHeader.Header, "TYPE"));
                                Write(item, "DATE", (DateTime)Read(newHeader.Header, "DATE"));
                                Write(item, "NOMINAL_CODE", sageitem.NominalCode);
                                Write(item, "DETAILS", postHeaderRef);

                                // The setting is loaded again for every item, and false is the
                                // fallback passed to CastAsBool.
                                if (SettingsHelper.CastAsBool(
                                    SettingsHelper.LoadSetting("ccincludedeptnosage", dc), false))
                                {
                                    Write(item, "DEPT_NUMBER", sageitem.DeptCode);                                                                         
                                }
                                // Journal lines get only a tax code and net amount. Invoice and
                                // credit lines also get a tax amount, but only when VATAmount is
                                // not null or empty.
                                switch (newTransType)
                                {
                                    case SageDataObject190.TransType.sdoJC:
                                    case SageDataObject190.TransType.sdoJD:
                                        Write(item, "TAX_CODE", sageitem.VatCode);
                                        Write(item, "NET_AMOUNT", Convert.ToDouble(sageitem.NettAmount));
                                        break;

                                    case SageDataObject190.TransType.sdoSI:
                                    case SageDataObject190.TransType.sdoSC:
                                    case SageDataObject190.TransType.sdoPI:
                                    case SageDataObject190.TransType.sdoPC:
                                        Write(item, "TAX_CODE", sageitem.VatCode);
                                        Write(item, "NET_AMOUNT", Convert.ToDouble(sageitem.NettAmount));
                                        if (!string.IsNullOrEmpty(sageitem.VATAmount))
                                        {
                                            Write(item, "TAX_AMOUNT", Convert.ToDouble(sageitem.VATAmount));
                                        }
                                        break;
                                }                            
                        }

                        // Update commits the header and all its split lines together; on false,
                        // the engine's LastError code and text are logged.
                        isSuccess = newHeader.Update();

                        if (!isSuccess)
                        {
                            LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Error {0}, Invoice ID: {1}, Nominal: {2},  Acc: {3},  Type: {4}",
                                string.Format("{0}-{1}", sdoEngine.LastError.Code, sdoEngine.LastError.Text),
                                invoiceNo, " ", accRef, newTransType));
                        }
                        else
                        {
                            LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Success Invoice ID: {0}, Nominal: {1},  Acc: {2},  Type: {3}",
                                invoiceNo, " ", accRef, newTransType));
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
                // Any exception here, including a failed amount conversion or a failed connection,
                // is logged and swallowed, so the caller only sees false.
                LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Error {0}, Account: {1} Invoice ID: {2} Error: {3} Type {4}",
                         string.Format("{0}-{1}", sdoEngine.LastError.Code, sdoEngine.LastError.Text),
                        accRef, invoiceNo, ex.Message, type));
            }
            finally
            {
                // Disconnect is skipped when Connect failed or threw, because no session was
                // opened.
                if (connected)
                {
                    Disconnect(workspace);
                }
            }
            return isSuccess;
        }
    }
}
