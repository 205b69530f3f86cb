/*
 * Posts one invoice, credit or journal to Sage 50 through the SageDataObject210 engine. It
 * connects through inherited helpers, finds the customer or supplier account, fills a transaction
 * header, adds one split line per item and commits them with a single Update call.
 * SetConnectionDetails runs before the engine is created. The workspace is disconnected in the
 * finally block only if Connect succeeded. Failures and exceptions are logged rather than
 * rethrown, so the caller learns of them only through the false return value.
 */
using System;
using System.Collections.Generic;
using Zalronia.DataBase;

namespace FenbeNia.Finance.CreditControl.Sage50
{
    public class Sage50Version210Direct : Sage50Version210
    {
        /// <summary>
        /// Returns true only when the account is found and transactionPost.Update succeeds.
        /// isPurchase chooses which record type the account is looked up in, and type chooses the
        /// Sage transaction type.
        /// </summary>
        public static bool PostInvoice(bool isPurchase, string accRef, DateTime date, DateTime postedDate, string postHeaderRef, string invoiceNo, string type, List<SageDirectPostItem> SageDirectPostItems, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net($"Sage 50 Post Invoice() Account: {accRef} Invoice ID: {invoiceNo} ");
            SetConnectionDetails(fSetting, dc);

            var engine = new SageDataObject210.SDOEngine();
            var workspace = (SageDataObject210.WorkSpace)engine.Workspaces.Add("Zalronia Demo Company");
            SageDataObject210.SplitData splitData;
            var success = false;
            // This flag gates Disconnect in the finally block, so a failed or thrown Connect is
            // never followed by a disconnect call.
            var connected = false;
            try
            {
                connected = Connect(engine, workspace);
                if (connected)
                {
                    //v2.1.0.30 VN changed to SageDataObject210. due to Interop. and TransType to enum, recast as byte depending where used
                    SageDataObject210.TransType transType = SageDataObject210.TransType.sdoSI;
                    switch (type)
                    {
                        case "SI":
                            transType = SageDataObject210.TransType.sdoSI;
                            break;
                        case "SC":
                            transType = SageDataObject210.TransType.sdoSC;
                            break;
                        case "PI":
                            transType = SageDataObject210.TransType.sdoPI;
                            break;
                        case "PC":
                            transType = SageDataObject210.TransType.sdoPC;
                            break;
                        case "JC":
                            transType = SageDataObject210.TransType.sdoJC;
                            break;
                        case "JD":
                            transType = SageDataObject210.TransType.sdoJD;
                            break;
                    }
                    // Declared dynamic so the same Fields and Find calls work on whichever of the
                    // two record classes is created below.
                    dynamic recordset = null;

                    if (isPurchase)
                    {
                        recordset = (SageDataObject210.PurchaseRecord)workspace.CreateObject("PurchaseRecord");
                    }
                    else
                    {
                        recordset = (SageDataObject210.SalesRecord)workspace.CreateObject("SalesRecord");
                    }

                    var transactionPost = (SageDataObject210.TransactionPost)workspace.CreateObject("TransactionPost");
                    // Setting the key field before Find(false) looks up this account reference. If
                    // no account matches, nothing is posted and success stays false.
                    recordset.Fields.Item("ACCOUNT_REF").Value = accRef;

                    if (recordset.Find(false))
                    {
                        Write(transactionPost.Header, "ACCOUNT_REF", (string)Read(recordset, "ACCOUNT_REF"));//VN 2.1.0.27 because fields are linked, this will write all linked fields
                        Write(transactionPost.Header, "DATE", date); //Transaction date
                        // POSTED_DATE takes the day of the postedDate argument.
                        Write(transactionPost.Header, "POSTED_DATE", postedDate.Date); // Invoice date
                        Write(transactionPost.Header, "TYPE", (byte) transType);        // Transaction Type
                        Write(transactionPost.Header, "DETAILS", postHeaderRef); // Reference
                        Write(transactionPost.Header, "INV_REF", invoiceNo);    // Invoice

                        // Each item becomes one split. An empty list still reaches Update with a
                        // header and no splits.
                        foreach (var SDPI in SageDirectPostItems)
                        {
                            splitData = (SageDataObject210.SplitData)Add(transactionPost.Items);
                            // TYPE and DATE are read back from the header so that every split
                            // carries the same values.
                            Write(splitData, "TYPE", Read(transactionPost.Header, "TYPE")); // Transaction Type,
                            Write(splitData, "DATE", (DateTime)Read(transactionPost.Header, "DATE"));     // Transaction date
                            Write(splitData, "NOMINAL_CODE", SDPI.NominalCode);
                            Write(splitData, "DETAILS", postHeaderRef);
                            // The setting is reloaded for every item. CastAsBool falls back to
                            // false, so department numbers are left out unless the setting is
                            // present and true.
                            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccincludedeptnosage", dc), false))
                            {
                                Write(splitData, "DEPT_NUMBER", SDPI.DeptCode);//If it exists, write it so there's no chance of error if the dept number is incorrectly filled out in the AR company imports.
                            }
                            // The invoice and credit types also get a tax amount when VATAmount is
                            // non-empty. The journal types get only a tax code and net amount, and
                            // any other type gets no amounts.
                            switch (transType)
                            {
                                case SageDataObject210.TransType.sdoSI:
                                case SageDataObject210.TransType.sdoSC:
                                case SageDataObject210.TransType.sdoPI:
                                case SageDataObject210.TransType.sdoPC:
                                    Write(splitData, "TAX_CODE", SDPI.VatCode);
                                    Write(splitData, "NET_AMOUNT", (double)SDPI.NettAmount);
                                    if (!String.IsNullOrEmpty(SDPI.VATAmount))
                                    {
                                        Write(splitData, "TAX_AMOUNT", Convert.ToDouble(SDPI.VATAmount));//VN 2.1.0.32 If it's there, write it, but don't break if it isn't, as the calc will handle it.
                                    }
                                    break;
                                case SageDataObject210.TransType.sdoJD:
                                case SageDataObject210.TransType.sdoJC:
                                    Write(splitData, "TAX_CODE", SDPI.VatCode);
                                    Write(splitData, "NET_AMOUNT", (double)SDPI.NettAmount);
                                    break;
                                default:
                                    break;
                            }
                        }
                        // Header and splits are committed together in this one call. On false,
                        // engine.LastError supplies the code and text that are logged.
                        success = transactionPost.Update();
                        if (!success)
                        {
                            LogHelper.LogEventTo4Net($"Sage 50 PostInvoiceItem() Error {string.Format("{0}-{1}", engine.LastError.Code, engine.LastError.Text)}, Invoice ID: {invoiceNo}, Nominal: {" "},  Acc: {accRef},  Type: {transType}");
                        }
                        else
                        {
                            LogHelper.LogEventTo4Net($"Sage 50 PostInvoiceItem() Success Invoice ID: {invoiceNo}, Nominal: {" "},  Acc: {accRef},  Type: {transType}");
                        }

                    }
                    else
                    {
                        LogHelper.LogEventTo4Net($"Sage 50 PostInvoiceItem() cannot find account: {accRef}");
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown. If it happens before Update, success
                // is still false.
                LogHelper.LogEventTo4Net($"Sage 50 PostInvoiceItem() Error {string.Format("{0}-{1}", engine.LastError.Code, engine.LastError.Text)}, Account: {accRef} Invoice ID: {invoiceNo} Error: {ex.Message} Type {type}");
            }
            finally
            {
                if (connected)
                {
                    // Runs on every exit path once connected, including after a caught exception.
                    Disconnect(workspace);
                }
            }
            return success;
        }
    }
}
