/*
 * Posts one invoice, credit or journal to Sage 50 through the version 18 data objects. It applies
 * the finance setting's connection details, opens a workspace, looks up the customer or supplier
 * account, and fills a transaction header plus one split line per supplied item. Everything is
 * saved with a single Update call. SetConnectionDetails runs before Connect, and the workspace is
 * disconnected on both the normal path and the exception path whenever a connection was made.
 * Exceptions are caught and logged rather than rethrown.
 */
using System;
using System.Collections.Generic;
using Zalronia.DataBase;

namespace FenbeNia.Finance.CreditControl.Sage50
{
    public class Sage50Version180Direct : Sage50Version180
    {
        /// <summary>
        /// Returns true only when the Sage post is saved. isPurchase chooses which account table is
        /// searched, type chooses the transaction type, and dc is used only to read the department
        /// setting.
        /// </summary>
        public static bool PostInvoice(bool isPurchase, string accRef, DateTime date, DateTime postedDate, string postHeaderRef, string invoiceNo, string type, List<SageDirectPostItem> SageDirectPostItems, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net(string.Format("Sage 50 Post Invoice() Account: {0} Invoice ID: {1} ", accRef, invoiceNo));

            SetConnectionDetails(fSetting);

            SageDataObject180.SDOEngine sdoEngine = new SageDataObject180.SDOEngine();
            SageDataObject180.WorkSpace wSpace = (SageDataObject180.WorkSpace)sdoEngine.Workspaces.Add("Zalronia Demo Company");

            bool isSuccess = false;
            // Tells the catch block whether it still has to disconnect. It is cleared just before
            // the normal Disconnect, so a throw from that Disconnect does not cause a second one.
            bool isConnected = false;

            try
            {
                if (Connect(sdoEngine, wSpace))
                {
                    isConnected = true;
                    SageDataObject180.TransType trasType = SageDataObject180.TransType.sdoSI;

                    // Maps the two-letter code to a Sage transaction type. For example, "PC"
                    // becomes sdoPC, while any unmatched code, including null, falls to the
                    // default of sdoSI.
                    switch (type)
                    {
                        case "SI":
                            {
                                trasType = SageDataObject180.TransType.sdoSI;
                            }
                            break;
                        case "SC":
                            {
                                trasType = SageDataObject180.TransType.sdoSC;
                            }
                            break;
                        case "PI":
                            {
                                trasType = SageDataObject180.TransType.sdoPI;
                            }
                            break;
                        case "PC":
                            {
                                trasType = SageDataObject180.TransType.sdoPC;
                            }
                            break;
                        case "JC":
                            {
                                trasType = SageDataObject180.TransType.sdoJC;
                            }
                            break;
                        case "JD":
                            {
                                trasType = SageDataObject180.TransType.sdoJD;
                            }
                            break;
                        default:
                            {
                                trasType = SageDataObject180.TransType.sdoSI;
                            }
                            break;
                    }

                    //Get Account Data
                    dynamic accRecord = null;
                    // The table searched depends only on isPurchase and not on type, so the two
                    // arguments are set independently by the caller.
                    if (isPurchase)
                    {
                        accRecord = (SageDataObject180.PurchaseRecord)wSpace.CreateObject("PurchaseRecord");
                    }
                    else
                    {
                        accRecord = (SageDataObject180.SalesRecord)wSpace.CreateObject("SalesRecord");
                    }

                    SageDataObject180.TransactionPost thePost = (SageDataObject180.TransactionPost)wSpace.CreateObject("TransactionPost");

                    accRecord.Fields.Item("ACCOUNT_REF").Value = accRef;

                    // Find searches on the ACCOUNT_REF value set just above. If no account
                    // matches, nothing is posted, the method returns false, and the workspace is
                    // still disconnected below.
                    if (accRecord.Find(false))
                    {
                        //Ok we have an account so start the post
                        //Save the header
                        Write(thePost.Header, "ACCOUNT_REF", (string)Read(accRecord, "ACCOUNT_REF"));
                        Write(thePost.Header, "DATE", date);
                        // POSTED_DATE keeps only the date part, while DATE above keeps the full
                        // DateTime that was passed in.
                        Write(thePost.Header, "POSTED_DATE", postedDate.Date);
                        // TYPE is written as the byte value of the enum chosen by the switch.
                        Write(thePost.Header, "TYPE", (byte)trasType);

                        Write(thePost.Header, "DETAILS", postHeaderRef);
                        Write(thePost.Header, "INV_REF", invoiceNo);

                        foreach (SageDirectPostItem postItem in SageDirectPostItems)
                        {
                            //Add an item to the Invoice
                            SageDataObject180.SplitData SDtLine = (SageDataObject180.SplitData)Add(thePost.Items);

                            // Each line copies TYPE and DATE back from the header, so every split
                            // shares the header's type and date.
                            Write(SDtLine, "TYPE", Read(thePost.Header, "TYPE"));
                            Write(SDtLine, "DATE", (DateTime)Read(thePost.Header, "DATE"));
                            Write(SDtLine, "NOMINAL_CODE", postItem.NominalCode);
                            Write(SDtLine, "DETAILS", postHeaderRef);
                            // The setting is loaded again for every item. DEPT_NUMBER is written
                            // only when the setting casts to true, and false is the fallback
                            // passed to CastAsBool.
                            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccincludedeptnosage", dc), false))
                            {
                                Write(SDtLine, "DEPT_NUMBER", postItem.DeptCode);
                            }

                            // Sales and purchase types can carry a tax amount. The journal types
                            // JC and JD write only the tax code and the net amount.
                            switch (trasType)
                            {
                                case SageDataObject180.TransType.sdoPI:
                                case SageDataObject180.TransType.sdoPC:
                                case SageDataObject180.TransType.sdoSI:
                                case SageDataObject180.TransType.sdoSC:
                                    {
                                        Write(SDtLine, "TAX_CODE", postItem.VatCode);
                                        Write(SDtLine, "NET_AMOUNT", (double)postItem.NettAmount);
                                        if (!String.IsNullOrEmpty(postItem.VATAmount)) { Write(SDtLine, "TAX_AMOUNT", Convert.ToDouble(postItem.VATAmount)); }
                                    }
                                    break;
                                case SageDataObject180.TransType.sdoJC:
                                case SageDataObject180.TransType.sdoJD:
                                    {
                                        Write(SDtLine, "TAX_CODE", postItem.VatCode);
                                        Write(SDtLine, "NET_AMOUNT", (double)postItem.NettAmount);
                                    }
                                    break;
                            }
                        }

                        // Update saves the header and all lines together. When it fails, the
                        // engine's LastError code and text are logged.
                        isSuccess = thePost.Update();

                        if (!isSuccess)
                        {
                            // The Nominal slot in this message is always given a single space.
                            LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Error {0}, Invoice ID: {1}, Nominal: {2},  Acc: {3},  Type: {4}", string.Format("{0}-{1}", sdoEngine.LastError.Code, sdoEngine.LastError.Text), invoiceNo, " ", accRef, trasType));
                        }
                        else
                        {
                            LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Success Invoice ID: {0}, Nominal: {1},  Acc: {2},  Type: {3}", invoiceNo, " ", accRef, trasType));
                        }
                    }
                    else
                    {
                        LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() cannot find account: {0}", accRef));
                    }

                    // Cleared before Disconnect, as described for the field above.
                    isConnected = false;
                    Disconnect(wSpace);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Error {0}, Account: {1} Invoice ID: {2} Error: {3} Type {4}", string.Format("{0}-{1}", sdoEngine.LastError.Code, sdoEngine.LastError.Text), accRef, invoiceNo, ex.Message, type));
                // Disconnects only if Connect had succeeded and the normal-path Disconnect had not
                // yet been reached.
                if (isConnected)
                {
                    Disconnect(wSpace);
                }
            }
            // This is still false when the connection failed, the account was not found, or an
            // exception was thrown before Update.
            return isSuccess;
        }
    }
}
