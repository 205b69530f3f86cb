/*
 * Posts one invoice, credit note or journal to Sage 50 through the Sage Data Objects COM library,
 * and returns whether it was saved. PostInvoice maps the type code to a transaction type and opens
 * a workspace. It looks up the account on a purchase or sales record, fills a TransactionPost
 * header, and adds one split line per post item. Connection setup, Connect, Disconnect, Read,
 * Write and Add come from the base class. The workspace is disconnected on the normal path and,
 * after an exception, only if Connect had succeeded.
 */
using SageDataObject150;
using System;
using System.Collections.Generic;
using Zalronia.DataBase;

namespace FenbeNia.Finance.CreditControl.Sage50
{
    public class Sage50Version150Direct : Sage50Version150
    {
        /// <summary>
        /// Post Sales or Purchase Invoices to Sage 50
        /// </summary>
        public static bool PostInvoice(bool isPurchase, string accRef, DateTime date, DateTime postedDate, string postHeaderRef, string invoiceNo, string type, List<SageDirectPostItem> SageDirectPostItems, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            //Log
             LogHelper.LogEventTo4Net(string.Format("Sage 50 Post Invoice() Account: {0} Invoice ID: {1} ", accRef, invoiceNo));

             //Set connection host and database info
            SetConnectionDetails(fSetting);

            //Get the correct type 
            SageDataObject150.TransType transType = SageDataObject150.TransType.sdoSI;

            // Any code other than the six listed, including null, leaves the transaction type at
            // its default of sales invoice, so an unknown type is posted as an SI rather than
            // rejected.
            switch (type)
            {
                case "SI":
                    transType = SageDataObject150.TransType.sdoSI;
                    break;

                case "PI":
                    transType = SageDataObject150.TransType.sdoPI;
                    break;

                case "SC":
                    transType = SageDataObject150.TransType.sdoSC;
                    break;

                case "PC":
                    transType = SageDataObject150.TransType.sdoPC;
                    break;

                case "JD":
                    transType = SageDataObject150.TransType.sdoJD;
                    break;

                case "JC":
                    transType = SageDataObject150.TransType.sdoJC;
                    break;
            }

            //Create a new phyisical connection to Sage 50 SDO
            SageDataObject150.SDOEngine engine = new SageDataObject150.SDOEngine();

            //Set the default workspace
            SageDataObject150.WorkSpace defaultWorkspace = (SageDataObject150.WorkSpace)engine.Workspaces.Add("Zalronia Demo Company");

            // Reused for each item, each time holding the split line just added to inv.Items.
            SageDataObject150.SplitData itemLine;

            // Stays false unless inv.Update succeeds, so a failed connection, a missing account or
            // an exception all return false.
            bool success = false;
            bool connected = false;

            try
            {
                //Connect to default workspace
                connected = Connect(engine, defaultWorkspace);
                if (connected)
                {
                    //Create a new invoice / purchase 
                    dynamic record = null;

                    // The record is dynamic so the same Fields and Find calls work on either a
                    // purchase or a sales record.
                    if (isPurchase == true)
                    {
                        record = (SageDataObject150.PurchaseRecord)defaultWorkspace.CreateObject("PurchaseRecord");
                    }
                    else
                    {
                        record = (SageDataObject150.SalesRecord)defaultWorkspace.CreateObject("SalesRecord");
                    }

                    SageDataObject150.TransactionPost inv = (SageDataObject150.TransactionPost)defaultWorkspace.CreateObject("TransactionPost");

                    // The account reference has to be set as the search key before Find is called.
                    record.Fields.Item("ACCOUNT_REF").Value = accRef;

                    //Find the correct account
                    if (record.Find(false))
                    {
                        // The header's account is read back from the found record rather than
                        // taken from accRef.
                        Write(inv.Header, "ACCOUNT_REF", (string)Read(record, "ACCOUNT_REF"));
                        Write(inv.Header, "DATE", date);
                        // Only the date part of postedDate is kept, while DATE is written with any
                        // time it carries.
                        Write(inv.Header, "POSTED_DATE", postedDate.Date);
                        Write(inv.Header, "TYPE", (byte)transType);
                        Write(inv.Header, "DETAILS", postHeaderRef);
                        Write(inv.Header, "INV_REF", invoiceNo);

                        //Process each invoice item
                        foreach (SageDirectPostItem item in SageDirectPostItems)
                        {
                            itemLine = (SageDataObject150.SplitData)Add(inv.Items);

                            // Type and date are copied from the header so every split line matches
                            // the transaction it belongs to.
                            Write(itemLine, "TYPE", Read(inv.Header, "TYPE"));
                            Write(itemLine, "DATE", (DateTime)Read(inv.Header, "DATE"));
                            Write(itemLine, "NOMINAL_CODE", item.NominalCode);
                            Write(itemLine, "DETAILS", postHeaderRef);

                            // The setting is loaded again for each item and is treated as false
                            // when it is absent or not a boolean, in which case no department is
                            // written.
                            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccincludedeptnosage", dc), false))
                            {
                                Write(itemLine, "DEPT_NUMBER", item.DeptCode);
                            }

                            //Sage 50 > = 2013 Post. Write tax to nominal.
                            if ((int)transType == (int)TransType.sdoSI || (int)transType == (int)TransType.sdoPI || (int)transType == (int)TransType.sdoSC || (int)transType == (int)TransType.sdoPC)
                            {
                                // Invoice and credit types carry tax on each line; an item with
                                // 100 net and VATAmount "20" writes NET_AMOUNT 100 and TAX_AMOUNT
                                // 20.
                                Write(itemLine, "TAX_CODE", item.VatCode);
                                Write(itemLine, "NET_AMOUNT", (double)item.NettAmount);

                                if (!String.IsNullOrEmpty(item.VATAmount))
                                {
                                    Write(itemLine, "TAX_AMOUNT", Convert.ToDouble(item.VATAmount));
                                }
                            }

                            //Sage 50 <= 2011 Post. Write tax back to invoice. 
                            if ((int)transType == (int)TransType.sdoJC || (int)transType == (int)TransType.sdoJD)
                            {
                                // Journal debits and credits get a tax code and net amount but
                                // never a tax amount.
                                Write(itemLine, "TAX_CODE", item.VatCode);
                                Write(itemLine, "NET_AMOUNT", (double)item.NettAmount);
                            }
                        }

                        // No data is committed until this call, after every line has been added;
                        // when it fails, the engine's LastError supplies the logged code and text.
                        success = inv.Update();

                        if (!success)
                        {
                            //Error
                            LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Error {0}, Invoice ID: {1}, Nominal: {2},  Acc: {3},  Type: {4}", string.Format("{0}-{1}", engine.LastError.Code, engine.LastError.Text), invoiceNo, " ", accRef, transType));
                        }
                        else
                        {
                            //success
                            LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Success Invoice ID: {0}, Nominal: {1},  Acc: {2},  Type: {3}", invoiceNo, " ", accRef, transType));
                        }
                    }
                    else
                    {
                        LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() cannot find account: {0}", accRef));
                    }

                    //Disconnect
                    Disconnect(defaultWorkspace);
                }
            }
            catch (Exception ex)
            {
                //Error
                LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Error {0}, Account: {1} Invoice ID: {2} Error: {3} Type {4}", string.Format("{0}-{1}", engine.LastError.Code, engine.LastError.Text), accRef, invoiceNo, ex.Message, type));

                //Disconnect
                if (connected)
                {
                    // Guarded by connected so that no disconnect is tried when the exception came
                    // before or during Connect.
                    Disconnect(defaultWorkspace);
                }
            }

            // True only when the transaction was saved by Update.
            return success;
        }
    }
}
