/*
 * Posts one invoice, credit note or journal to Sage 50 through the version 240 data objects and
 * reports whether the post was committed. It opens a workspace, connects, looks up the customer or
 * supplier account, fills a transaction header, and adds one split line per item before calling
 * Update once. Connect, Disconnect, Read, Write and Add come from the inherited base class. Every
 * failure path is logged rather than thrown, and the workspace is disconnected in the finally
 * block only when Connect succeeded.
 */
using System;
using System.Collections.Generic;
using Zalronia.DataBase;

namespace FenbeNia.Finance.CreditControl.Sage50
{
    public class Sage50Version240Direct : Sage50Version240
    {
        /// <summary>
        /// Declared with new, so it hides the base PostInvoice and is reached through this type's
        /// name. It returns true only when post.Update reports success; a failed connect, a missing
        /// account, a rejected update or an exception before Update all leave it false.
        /// </summary>
        public new static bool PostInvoice(bool isPurchase, string accRef, DateTime date, DateTime postedDate,
            string postHeaderRef, string invoiceNo, string type, List<SageDirectPostItem> SageDirectPostItems,
            FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net($"Sage 50 Post Invoice() Account: {accRef} Invoice ID: {invoiceNo} ");
            SetConnectionDetails(fSetting,dc);
            var sdoEngine = new SageDataObject240.SDOEngine();
            var workspace = (SageDataObject240.WorkSpace) sdoEngine.Workspaces.Add("Zalronia Demo Company");
            SageDataObject240.SplitData split;
            var updated = false;
            var connected = false;
            try
            {
                connected = Connect(sdoEngine, workspace);
                if (connected)
                {
                    // Any type code outside the six cases keeps this sdoSI default, so "XX" would
                    // post as a sales invoice.
                    SageDataObject240.TransType transType = SageDataObject240.TransType.sdoSI;
                    switch (type)
                    {
                        case "SI":
                            transType = SageDataObject240.TransType.sdoSI;
                            break;
                        case "SC":
                            transType = SageDataObject240.TransType.sdoSC;
                            break;
                        case "PI":
                            transType = SageDataObject240.TransType.sdoPI;
                            break;
                        case "PC":
                            transType = SageDataObject240.TransType.sdoPC;
                            break;
                        case "JC":
                            transType = SageDataObject240.TransType.sdoJC;
                            break;
                        case "JD":
                            transType = SageDataObject240.TransType.sdoJD;
                            break;
                    }

                    // Typed dynamic so that Fields and Find resolve at run time for either record
                    // class. The ledger comes from isPurchase alone and is not checked against
                    // type.
                    dynamic account = null;
                    if (isPurchase)
                    {
                        account = (SageDataObject240.PurchaseRecord) workspace.CreateObject("PurchaseRecord");
                    }
                    else
                    {
                        account = (SageDataObject240.SalesRecord) workspace.CreateObject("SalesRecord");
                    }
                    
                    var post = (SageDataObject240.TransactionPost) workspace.CreateObject("TransactionPost");
                    account.Fields.Item("ACCOUNT_REF").Value = accRef;

                    // The posting only goes ahead if accRef is found; otherwise the method logs
                    // the lookup failure and returns false.
                    if (account.Find(false))
                    {
                        // The reference written to the header is read back from the found record,
                        // not copied from accRef.
                        Write(post.Header, "ACCOUNT_REF", (string) Read(account, "ACCOUNT_REF"));
                        Write(post.Header, "DATE", date);
                        // Only the date part of postedDate is kept, while DATE keeps any time
                        // component.
                        Write(post.Header, "POSTED_DATE", postedDate.Date);
                        Write(post.Header, "TYPE", (byte) transType);
                        Write(post.Header, "DETAILS", postHeaderRef);
                        Write(post.Header, "INV_REF", invoiceNo);


                        foreach (var Posting in SageDirectPostItems)
                        {
                            LogHelper.LogEventTo4Net(
                                $"Sage 50 SI Date:{date}, Type:{transType}, Ref:{postHeaderRef}, Nom:{Posting.NominalCode}, Dept:{Posting.DeptCode}, VatCode:{Posting.VatCode}, Net:{Posting.NettAmount}, Vat:{Posting.VATAmount}");

                            // TYPE and DATE are copied from the header so that every split matches
                            // it.
                            split = (SageDataObject240.SplitData) Add(post.Items);
                            Write(split, "TYPE", Read(post.Header, "TYPE"));
                            Write(split, "DATE", (DateTime) Read(post.Header, "DATE"));
                            Write(split, "NOMINAL_CODE", Posting.NominalCode);
                            Write(split, "DETAILS", postHeaderRef);
                            // The department setting is loaded again for each item, with false
                            // passed to CastAsBool as the fallback.
                            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccincludedeptnosage", dc), false))
                            {
                                Write(split, "DEPT_NUMBER", Posting.DeptCode);
                            }

                            switch (transType)
                            {
                                case SageDataObject240.TransType.sdoSC:
                                case SageDataObject240.TransType.sdoPC:
                                case SageDataObject240.TransType.sdoSI:
                                case SageDataObject240.TransType.sdoPI:
                                    Write(split, "TAX_CODE", Posting.VatCode);
                                    Write(split, "NET_AMOUNT", (double) Posting.NettAmount);
                                    if (!string.IsNullOrEmpty(Posting.VATAmount))
                                        Write(split, "TAX_AMOUNT", Convert.ToDouble(Posting.VATAmount));
                                    break;

                                // Journal credits and debits get a tax code and a net amount but
                                // never a tax amount.
                                case SageDataObject240.TransType.sdoJC:
                                case SageDataObject240.TransType.sdoJD:

                                    Write(split, "TAX_CODE", Posting.VatCode);
                                    Write(split, "NET_AMOUNT", (double) Posting.NettAmount);
                                    break;
                            }
                        }

                        // All the splits are committed together in this one call, and
                        // sdoEngine.LastError explains a false result.
                        updated = post.Update();
                        if (!updated)
                        {
                            LogHelper.LogEventTo4Net(
                                $"Sage 50 PostInvoiceItem() Error {sdoEngine.LastError.Code}-{sdoEngine.LastError.Text}, Invoice ID: {invoiceNo}, Nominal: {" "},  Acc: {accRef},  Type: {transType}");
                        }
                        else
                        {
                            LogHelper.LogEventTo4Net(
                                $"Sage 50 PostInvoiceItem() Success Invoice ID: {invoiceNo}, Nominal: {" "},  Acc: {accRef},  Type: {transType}");
                        }
                    }
                    else
                    {
                        LogHelper.LogEventTo4Net($"Sage 50 PostInvoiceItem() cannot find account: {accRef}");
                    }
                }
            }
            catch (Exception e)
            {
                // LastError from the engine is logged together with the exception message, because
                // the failure may have come from either Sage or .NET.
                LogHelper.LogEventTo4Net(
                    $"Sage 50 PostInvoiceItem() Error {sdoEngine.LastError.Code}-{sdoEngine.LastError.Text}, Account: {accRef} Invoice ID: {invoiceNo} Error: {e.Message} Type {type}");
            }
            finally
            {
                // Disconnect is skipped when Connect failed or threw, so it is called only on a
                // live connection.
                if (connected)
                {
                    Disconnect(workspace);
                }
            }

            // Still false here after any caught exception or failed lookup.
            return updated;
        }
    }
}
