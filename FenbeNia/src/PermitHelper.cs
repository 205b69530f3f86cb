/*
 * Manages permit rows through static helpers that share one LINQ to SQL data context passed in by
 * each caller. The helpers decide whether a permit is locked by billing and work out unit prices.
 * They also create, update and extend permits, link them to jobs, raise cost transactions with
 * invoices and payment allocations, and build HTML alert entries for permits that are close to
 * expiry. BilledTransactionItemId acts as the billed marker: the transaction methods set it, while
 * CanEditPermit and AssociatePermitToJob check it. The "permitextendusingpriceonorder" setting
 * decides whether prices come from the skip order charge or from the permit area's Charge1. An
 * extension is stored as a new Permit whose ExtensionPermitId points at the permit it extends.
 */
using Zalronia.Core;
using Zalronia.DataBase;
using Zalronia.Core.Modules.Skip;
using Zalronia.Core.Transaction;
using Zalronia.Core.Invoice;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Net;
using FenbeNia.Transactions;
using FenbeNia.Invoice;
using FenbeNia.Finance.Payment;
using ZalroniaStoreDatabase;
namespace FenbeNia
{
    /// <summary>
    /// Every method is static and takes the data context explicitly. Any SubmitChanges call here
    /// also saves whatever changes the caller already has pending in that same context.
    /// </summary>
    public class PermitHelper
    {
        /// <summary>
        /// returns false if permit is associated with a billed transaction
        /// else returns true - i.e. permit can be edited when can edit is true
        /// </summary>
        /// <param name="id"></param>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static bool CanEditPermit(int id, ZalroniaDataContext dc)
        {
            // A permit counts as editable only when it exists and has no BilledTransactionItemId.
            // A missing id gives false. Deleted rows are not filtered out, so a deleted, unbilled
            // permit reports true.
            Permit permit = dc.Permits.FirstOrDefault(p => p.Id == id);
            if (permit != null)
                if (!permit.BilledTransactionItemId.HasValue)
                    return true;
            return false;
        }
        /// <summary>
        /// Returns false if permit extension is associated with a billed transaction-
        /// else returns true - i.e. permit extension can be edited when can edit is true
        /// </summary>
        /// <param name="ExtId"></param>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static bool CanEditPermitExtension(int ExtId, ZalroniaDataContext dc)
        {
            // Extensions are ordinary Permit rows, so this runs the same lookup and the same
            // billed-marker test as CanEditPermit against the extension's own id.
            Permit permitExtension = dc.Permits.FirstOrDefault(p => p.Id == ExtId);  
            if(permitExtension != null)
            {
                if (!permitExtension.BilledTransactionItemId.HasValue)
                    return true;
            }    
            return false;
        }


        /// <summary>
        /// Picks the unit price ex VAT in a fixed order: the override divided by Qty first, then
        /// the order's PPU when the setting is on, and otherwise the permit area's Charge1.
        /// </summary>
        public static decimal? GetPermitPPUExVat(Permit permit, ZalroniaDataContext dc)
        {
            if (permit.OverridePrice != null)
            {
                // OverridePrice holds a total, so it is divided back down to a unit price. For
                // example, 90 with Qty 3 gives 30. A null Qty makes the lifted division null, and
                // a Qty of 0 throws DivideByZeroException.
                return permit.OverridePrice / permit.Qty;
            }
            else
            {
                // false is the fallback handed to CastAsBool for this setting, so area pricing is
                // used unless the setting turns it on.
                bool bUsePPU = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("permitextendusingpriceonorder", dc), false);
                if (bUsePPU)
                {
                    // With the setting on, the permit's own stored PPU is returned as is, even
                    // when it is null.
                    return permit.PPU;
                }
                else if (permit.PermitArea != null)
                {
                    // Charge1 is returned without taking Qty into account. Callers such as
                    // GetExtentionDetails multiply it themselves.
                    return permit.PermitArea.Charge1;
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Given a permit Id, returns the ppu
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static decimal? GetPermitPPUExVat(int id, ZalroniaDataContext dc)
        {
            // Loads the permit by id and delegates to the entity overload. An unknown id returns
            // null rather than throwing.
            Permit p = dc.Permits.Where(x => x.Id == id).FirstOrDefault();
            if (p != null)
                return GetPermitPPUExVat(p, dc);
            else return null;
        }

         /// <summary>
        /// Creates/Updates permit
        /// </summary>
        /// <param name="permitId">insert if not present, update if exists</param>
        /// <param name="accountId"></param>
        /// <param name="addressId"></param>
        /// <param name="skipOrderId"></param>
        /// <param name="skipOrderChargeId"></param>
        /// <param name="paymentId"></param>
        /// <param name="permitArea"></param>
        /// <param name="fromDate"></param>
        /// <param name="toDate"></param>
        /// <param name="user"></param>
        /// <param name="billed"></param>
        /// <param name="transactionItemId"></param>
        /// <param name="extensionPermitId"></param>
        /// <returns>inserted/updated id</returns>
        public static int CreateUpdatePermit(int? permitId, int? accountId, int? addressId, long skipOrderId, long? skipOrderChargeId, int? paymentId,
            string permitArea, DateTime fromDate, DateTime toDate, string user, bool billed, long? transactionItemId, int? extensionPermitId,
            string reference, string custOrderNo, decimal? overridePrice, decimal? ppu, decimal? qty, bool previousSystemPermit, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            // The insert or update choice rests only on whether permitId has a value. Every
            // descriptive field below is then overwritten from the arguments on both paths, so an
            // update that passes null clears the stored value.
            Permit permit = null;
            decimal? ppuBeforeSave = null;

            if (permitId.HasValue)
            {
                permit = dc.Permits.FirstOrDefault(a => a.Id == permitId && a.Deleted == false);

                // Stores the effective price before this call, with the override taking precedence
                // over PPU. After saving, it is compared with the new ppu to decide whether the
                // job's payment price must be refreshed.
                ppuBeforeSave = permit.OverridePrice.HasValue ? permit.OverridePrice : permit.PPU;
            }
            else
            {
                // Created, CreatedBy and SkipOrderId are written only for new permits, so the
                // skipOrderId argument has no effect on an update.
                permit = new Permit
                {
                    Created = DateTime.Now,
                    CreatedBy = user,
                    SkipOrderId = skipOrderId,                    
                };
            }

            permit.LastModified = DateTime.Now;
            permit.LastModifiedBy = user;            
            // The area is resolved from its AuthorizedBy code. An empty or unknown code stores a
            // null PermitAreaId.
            permit.PermitAreaId = GetPermitAreaIdFromCode(permitArea, dc);
            permit.SkipOrderChargeId = skipOrderChargeId;
            permit.ExtensionPermitId = extensionPermitId;
            permit.FromDate = fromDate;
            permit.ToDate = toDate;            
            permit.Billed = billed;
            permit.BilledTransactionItemId = transactionItemId;                        
            permit.AccountId = accountId;
            permit.AddressId = addressId;
            permit.Ref = reference;
            permit.CustomerOrderNo = custOrderNo;
            permit.PaymentId = paymentId;
            permit.PPU = ppu;
            permit.Qty = qty;
            permit.PreviousSystemPermit = previousSystemPermit;

            // if not override price -> need to calculate price using extension rates if an extension                                                          

            if(!overridePrice.HasValue && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("permitextendusingpriceonorder", dc), false) && skipOrderChargeId.HasValue)
            {                

                // if an extension call and the permit type is changed, use new permit type price
                if (extensionPermitId.HasValue)
                {
                    // For an extension whose area differs from the parent's area, the price comes
                    // from the new area: Charge1 × Qty, with a null Qty treated as 1. For example,
                    // Charge1 25 and Qty 2 give an OverridePrice of 50. If the area code is not
                    // found, OverridePrice is left as it was, which is null for a new row.
                    if (permit.PermitAreaId != GetPermitAreaId(extensionPermitId.HasValue ? extensionPermitId.Value : 0, dc))
                    {
                        PermitAreaOut permitAreaOut = GetPermitAreaExtendsToDateAndPrice(permitArea, extensionPermitId, permit.Qty.HasValue ? permit.Qty.Value : 1, dc);
                        if (permitAreaOut != null)
                        {
                            permit.OverridePrice = permitAreaOut.Price;
                        }
                    }
                    else
                    {

                        // Same area as the parent, so the extension takes the whole total of the
                        // skip order charge as its override price.
                        permit.OverridePrice = PermitHelper.GetSkipOrderChargeTotal(skipOrderChargeId.Value, dc);
                    }
                }
                else
                {
                    // Not an extension, so the override price is taken from the total of the skip
                    // order charge.
                    permit.OverridePrice = PermitHelper.GetSkipOrderChargeTotal(skipOrderChargeId.Value, dc);
                }                
            }
            else
            {
                // Reached when a price was supplied, the setting is off, or there is no order
                // charge. The argument is stored exactly as given, including null.
                permit.OverridePrice = overridePrice;
            }
            
            if(!permitId.HasValue)
            {
                // Only new entities are queued for insert. An update works on the entity the
                // context is already tracking.
                dc.Permits.InsertOnSubmit(permit);
            }

            // The single save point for this method. For a new row, permit.Id is read only after
            // this call.
            dc.SubmitChanges();


            // if ppu changed then update the SkipJob.PaymentPrice
            if (ppuBeforeSave != ppu && permit.SkipJobChargeId.HasValue && permit.SkipJobCharge.SkipJob.Status == (int)SkipJobStatus.Created)
            {
                // A new permit has a null ppuBeforeSave, but it has no SkipJobChargeId yet, so it
                // never reaches this call. The check compares override-or-PPU with the plain ppu
                // argument. For example, stored OverridePrice 50, PPU 25 and a ppu argument of 25
                // give 50 ≠ 25, so the refresh runs. It only runs while the job's status is still
                // Created.
                SkipJobHelper.UpdateSkipJobPaymentPrice(permit.SkipJobCharge.SkipJob, permit.Id, user, dc);
            }

            return permit.Id;
        }

        /// <summary>
        /// Links a permit to a job charge.
        /// </summary>
        public static void AssociatePermitToJob(long skipJobChargeId, long permitId, string user, ZalroniaDataContext dc)
        {
            // Only a permit that is not deleted, not yet linked and not yet billed qualifies. Any
            // other id turns the call into a silent no-op with nothing submitted.
            Permit p = dc.Permits.Where(a => a.Deleted == false && a.Id == permitId && a.SkipJobChargeId.HasValue == false && a.BilledTransactionItemId.HasValue == false).FirstOrDefault();

            if (p != null)
            {
                p.SkipJobChargeId = skipJobChargeId;
                p.LastModified = DateTime.Now;
                p.LastModifiedBy = user;
                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// Detaches a permit from its job by billing it at zero. It creates a zero-price PermitHire
        /// cost transaction, records the first item of that transaction as the permit's billed
        /// marker, and soft-deletes the job charge. The permit's SkipJobChargeId itself is kept.
        /// </summary>
        public static void DecouplePermit(int permitId, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            Permit p = dc.Permits.FirstOrDefault(a => a.Id == permitId);
            SkipJobCharge sjc = p != null ? p.SkipJobCharge : null;

            // Nothing happens unless the permit exists and already has a job charge.
            if(p != null && sjc != null)
            {
                // create transaction
                String notes = "Permit id " + p.Id.ToString() + " decoupled on " + DateTime.Now.ToString() + " by " + user;



                long? transId = TransactionHelper.CreateTransaction(permitId, Zalronia.Core.Transaction.EventType.Cost, SingleChargeType.PermitHire, new TransactionHelper.TransactionParamaters()
                {
                    OverridePrice = 0,
                    OverrideNotes = notes,
                    OverrideEventTimestamp = DateTime.Now,
                    AccountId = p.AccountId,                    
                    AddressId = p.AddressId
                }, user, dc, dcImage);

                // The log runs before the billed marker is updated, so it records the previous
                // BilledTransactionItemId. When that is null, it appears as an empty string,
                // because a null Nullable<T>.ToString() returns "".
                LogHelper.Log(LogAction.Create, "Transaction Created for Decoupled Permit " + p.Id.ToString() + " by " + user + " on " + DateTime.Now.ToString(),
                    p.AccountId, p.AddressId, p.BilledTransactionItemId.ToString(), LogType.Permits, dc);

                if(transId.HasValue)
                {
                    var trans = dc.Transactions.Where(a => a.Id == transId).FirstOrDefault();
                    if(trans != null)
                    {
                        // From here on, CanEditPermit returns false for this permit. The permit
                        // and job charge changes are saved together in one SubmitChanges.
                        p.BilledTransactionItemId = trans.TransactionItems.FirstOrDefault().Id;
                        p.LastModifiedBy = user;
                        p.LastModified = DateTime.Now;                                
                        sjc.Deleted = true;
                        sjc.LastModified = DateTime.Now;
                        sjc.LastModifiedBy = user;
                        dc.SubmitChanges();
                    }
                }

            }
        }

        /// <summary>
        /// Raises a zero-price PermitHire cost transaction for the permit.
        /// </summary>
        public static void CreatePermitTransaction(int permitId, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            Permit p = dc.Permits.FirstOrDefault(a => a.Id == permitId);

            if (p != null)
            {
                String notes = "Transaction created for permit id " + p.Id.ToString() + " on " + DateTime.Now.ToString() + " by " + user;

                // The permit's Ref goes into OverrideNotes and its CustomerOrderNo is passed
                // through to the transaction.
                long? transId = TransactionHelper.CreateTransaction(permitId, Zalronia.Core.Transaction.EventType.Cost, SingleChargeType.PermitHire, new TransactionHelper.TransactionParamaters()
                {
                    OverridePrice = 0,
                    AccountId = p.AccountId,
                    AddressId = p.AddressId,
                    OverrideEventTimestamp = DateTime.Now,
                    OverrideNotes = p.Ref,
                    CustomerOrderNo = p.CustomerOrderNo
                }, user, dc, dcImage);

                // Logged before the marker changes, so it shows the old BilledTransactionItemId,
                // or "" when there was none.
                LogHelper.Log(LogAction.Create, "Transaction Created for Permit " + p.Id.ToString() + " by " + user + " on " + DateTime.Now.ToString(),
                    p.AccountId, p.AddressId, p.BilledTransactionItemId.ToString(), LogType.Permits, dc);

                if (transId.HasValue)
                {
                    var trans = dc.Transactions.Where(a => a.Id == transId).FirstOrDefault();
                    if (trans != null)
                    {
                        // Only the billed marker and audit fields change here. The Billed flag is
                        // left as it was, unlike the payment paths, which set it to true.
                        p.BilledTransactionItemId = trans.TransactionItems.FirstOrDefault().Id;
                        p.LastModifiedBy = user;
                        p.LastModified = DateTime.Now;                        
                        dc.SubmitChanges();
                    }
                }

            }

        }

        /// <summary>
        /// Records a payment against a permit, then bills and invoices the permit so the payment
        /// can be allocated to the invoice.
        /// </summary>
        public static void TransactionWithPayment(int permitId, string user, int? paymentId, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            Permit p = dc.Permits.FirstOrDefault(a => a.Id == permitId);

            if (p != null)
            {
                // The payment id is saved first, before anything else is checked. A null paymentId
                // therefore clears the link and stops there.
                p.PaymentId = paymentId;
                dc.SubmitChanges();

                if(paymentId.HasValue)
                {
                    var payment = dc.Payments.FirstOrDefault(a => a.Id == paymentId);
                    if(payment != null)
                    {

                        // This first log runs before any transaction exists. A second log with the
                        // transaction id follows once one is found or created.
                        LogHelper.Log(LogAction.Create, "Permit " + p.Id.ToString() + " paid for with payment " + paymentId.ToString() + " by " + user + " on " + DateTime.Now.ToString(),
                                payment.AccountId, p.AddressId, p.BilledTransactionItemId.ToString(), LogType.Payment, dc);

                        String notes = string.Format("Permit id {0} paid for on {1}, completed by {2}", p.Id, DateTime.Now, user);

                        long? transId = null;
                        if(p.BilledTransactionItemId.HasValue)
                        {
                            // An already billed permit reuses the transaction that owns its billed
                            // item. The cast to long? makes a missing item give null rather than
                            // 0.
                            transId = dc.TransactionItems.Where(a => a.Id == p.BilledTransactionItemId).Select(a => (long?)a.TransactionId).FirstOrDefault(); // This permit is associated with a job 
                        }
                        else
                        {
                            // Uses the first available price: OverridePrice, then the permit's
                            // PPU, then the order charge's PPU, else 0. For example, a null
                            // override and PPU 30 give 30.
                            decimal price = p.OverridePrice.HasValue ? p.OverridePrice.Value : p.PPU.HasValue ? p.PPU.Value : p.SkipOrderCharge != null ? p.SkipOrderCharge.PPU.Value : 0; 

                            transId = TransactionHelper.CreateTransaction(p.Id, Zalronia.Core.Transaction.EventType.Cost, SingleChargeType.PermitCollection, new TransactionHelper.TransactionParamaters()
                            {
                                OverridePrice = price, // paid for at office, without doing job (so don't multiple by count)
                                OverrideNotes = notes,
                                AccountId = payment.AccountId,
                                AddressId = p.AddressId,
                                OverrideEventTimestamp = payment.Created
                            }, user, dc, dcImage);
                        }

                        if(transId.HasValue)
                        {
                            LogHelper.Log(LogAction.Create, "Permit " + p.Id.ToString() + " paid for with payment " + paymentId.ToString() + " by " + user + " on " + DateTime.Now.ToString(),
                                payment.AccountId, p.AddressId, transId.ToString(), LogType.Payment, dc);

                            LogHelper.Log(LogAction.Create, "Transaction Created for Permit " + p.Id.ToString() + " with Payment by " + user + " on " + DateTime.Now.ToString(),
                                p.AccountId, p.AddressId, transId.ToString(), LogType.Permits, dc);

                            // All item ids of the transaction are collected, so the invoice covers
                            // every line the transaction produced, not just the first.
                            var transIds = dc.TransactionItems.Where(a => a.TransactionId == transId).Select(a => a.Id).ToArray();

                            // Invoice grouping options come from the account. Without an account,
                            // the category is null, grouping levels 2 and 3 are off, and output
                            // grouping is 0.
                            AddressHelper.GroupingLevel1SubStrings invGrouping1 = AddressHelper.Get_GroupingLevel1SubStrings(p.Address, null);

                            int? invoiceCategoryId = p.Account != null ? p.Account.InvoiceCategoryId : (int?)null;
                            bool invoiceGroupLevel2 = p.Account != null ? p.Account.InvoiceGroupLevel2 : false;
                            bool invoiceGroupLevel3 = p.Account != null ? p.Account.InvoiceGroupLevel3 : false;
                            OutputGrouping outputGrouping = (OutputGrouping)(p.Account != null ? p.Account.InvoiceOutputGrouping : 0);

                            // The branch stays "" unless the order has an outlet. The contract
                            // number stays null unless there is an order.
                            string invBranch = "";
                            string thirdPartyContractNo = null;
                            if (p.SkipOrder != null)
                            {
                                if (p.SkipOrder.Outlet != null)
                                {
                                    invBranch = CompanyHelper.GetCompnayCodeFromOutletId(p.SkipOrder.OutletId, dc);
                                }
                                thirdPartyContractNo = p.SkipOrder.ThirdPartyContractNo;
                            }

                            // Generate invoice for payment
                            var backDatedMaterialTransactionDeadlineTime = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialtransactioncutofftime", dc), false);
                            // The materialtransactioncutofftime setting is read as a bool with a
                            // false fallback and decides which invoice run settings are used.
                            InvoiceHelper.InvoiceRunSettings invoiceRunSettings = InvoiceHelper.GetInvoiceRunSettings(backDatedMaterialTransactionDeadlineTime, dc);

                            // The payment's Date is passed as all three invoice dates, so the
                            // invoice is dated when the payment was taken.
                            var invId = InvoiceHelper.CreateInvoiceWithTracker(transIds, null, p.AccountId, payment.Date.Value, payment.Date.Value, payment.Date.Value,
                                PaymentEventType.Date, invoiceCategoryId, GroupingLevel1.Skip, invGrouping1, invoiceGroupLevel2, invoiceGroupLevel3, outputGrouping, invBranch,
                                thirdPartyContractNo, user, invoiceRunSettings, dc, dc, dcImage);

                            // The allocation entry has the form "invoiceId|value". For example,
                            // invoice 812 with value 120 gives "812|120". This call runs whether
                            // or not invId has a value.
                            PaymentHelper.AllocatePaymentFunds(payment.Id, null, new string[] { invId.ToString() + "|" + payment.Value.ToString()}, user, dc);

                            if (invId.HasValue)
                            {
                                p.LastModified = DateTime.Now;
                                p.LastModifiedBy = user;
                                p.Billed = true;
                                // The marker is set to the first item id of the invoiced
                                // transaction, but only when an invoice id came back.
                                if (transIds.Count() > 0)
                                    p.BilledTransactionItemId = transIds.FirstOrDefault();
                            }


                        }
                    }
                }
                // Saves the Billed flag and marker changes. It also runs when the payment was not
                // found, in which case nothing is pending.
                dc.SubmitChanges();
            }

        }

        /// <summary>
        /// Extends a permit by creating a child extension permit.
        /// </summary>
        public static void ExtendPermit(int permitId, string reference, string custOrderNo, string user, int? paymentId, string alternativePermitCode, 
            bool createJustTransaction, string overrideDate, string overridePrice, int qty, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            bool useExtendUsingPrice = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("permitextendusingpriceonorder", dc), false);
            Permit p = dc.Permits.FirstOrDefault(a => a.Id == permitId);
            if (p != null)
            {
                // The extension length is the area's Days, or 7 when there is no area or no Days,
                // multiplied by qty. For example, 14 days × 2 gives 28.
                int numDaysToAdd = (p.PermitArea != null && p.PermitArea.Days != null ? p.PermitArea.Days.Value: 7 ) * qty;
                string authorizedBy = p.PermitArea != null ? p.PermitArea.AuthorizedBy : "";
                PermitArea alternativePermitArea = null;

                if (!String.IsNullOrEmpty(alternativePermitCode))
                {
                    // An alternative area code replaces both the day count and the AuthorizedBy
                    // code, but only when a non-deleted area with that code exists. Otherwise, the
                    // parent's values stay.
                    alternativePermitArea = dc.PermitAreas.Where(a => a.AuthorizedBy == alternativePermitCode && a.Deleted == false).FirstOrDefault();
                    if (alternativePermitArea != null)
                    {
                        numDaysToAdd = (alternativePermitArea.Days != null ? alternativePermitArea.Days.Value : 7) * qty;
                        authorizedBy = alternativePermitCode;
                    }
                }

                // The parent's old end date is captured before it moves. The extension then starts
                // the following day. For example, parent ToDate 10th, 7 days and qty 1 give a
                // parent ToDate of the 17th and an extension running from the 11th to the 17th.
                DateTime fromDate = p.ToDate.Value;

                // The parent row itself is changed. The change is saved by the SubmitChanges
                // inside CreateUpdatePermit.
                p.ToDate = p.ToDate.Value.AddDays(numDaysToAdd);

                if (!String.IsNullOrEmpty(overrideDate))
                {
                    // overrideDate replaces the computed end date for both the parent and the
                    // extension. Convert.ToDateTime parses it with the current culture.
                    p.ToDate = Convert.ToDateTime(overrideDate); // as it is a date only no point saving as dt offset
                }


                decimal? pData = null;
                decimal? ppu = null;

                // if alternative permit then use price for this one as if no price specified might not want the default ppu paid on order
                if (!String.IsNullOrEmpty(overridePrice))
                {
                    // overridePrice is a total, so the unit price is total / qty. For example,
                    // "90" with qty 3 gives pData 90 and ppu 30. A qty of 0 throws
                    // DivideByZeroException, and unparsable text throws FormatException.
                    pData = Convert.ToDecimal(overridePrice);
                    ppu = pData / qty;
                }
                else
                {
                    if(alternativePermitArea != null)
                    {
                        // With no price given, pData stays null. CreateUpdatePermit may then set
                        // the extension's OverridePrice itself from the area or the order charge.
                        ppu = alternativePermitArea.Charge1;
                    }
                    else
                    {
                        // The choice mirrors GetPermitPPUExVat: the order charge's PPU when the
                        // setting is on, otherwise the parent area's Charge1.
                        ppu = useExtendUsingPrice ? p.SkipOrderCharge.PPU : p.PermitArea.Charge1;
                    }
                    
                }

                // The new row is unbilled, has no payment, and has ExtensionPermitId set to the
                // parent. That keeps it out of GetExpiringPermits and lets CreateUpdatePermit
                // compare its area with the parent's area.
                int extensionPermitId = PermitHelper.CreateUpdatePermit(null, p.AccountId, p.AddressId, p.SkipOrderId, p.SkipOrderChargeId, null, authorizedBy, fromDate.AddDays(1), p.ToDate.Value,
                    user, false, null, p.Id, reference, custOrderNo, pData,
                    ppu, qty, false, dc, dcImage);

                p.LastModifiedBy = user;
                p.LastModified = DateTime.Now;

                // The saved extension is reloaded to build the notes, e.g. "Permit extension id 55
                // for CODE between 11/03 - 17/03, ref R1". The parent's dates are used if the
                // reload finds nothing.
                var pExt = dc.Permits.Where(a => a.Id == extensionPermitId).FirstOrDefault();

                string dateString = pExt != null ? (pExt.FromDate.HasValue ? pExt.FromDate.Value.ToShortDateString(): "") + " - " + (pExt.ToDate.HasValue ? pExt.ToDate.Value.ToShortDateString(): "") :
                    (p.FromDate.HasValue ? p.FromDate.Value.ToShortDateString() : "") + " - " + (p.ToDate.HasValue ? p.ToDate.Value.ToShortDateString() : "");
                string areaString = pExt != null ? (pExt.PermitArea != null ? pExt.PermitArea.AuthorizedBy : "") : "";
                string invoiceNotes = string.Format("Permit extension id {0} for {1} between {2}, ref {3}", extensionPermitId, areaString, dateString, pExt != null ? pExt.Ref: "");

                if(paymentId.HasValue)
                {         
                    var payment = dc.Payments.FirstOrDefault(a => a.Id == paymentId);
                    if(payment != null)
                    {
                        // When paid, the transaction uses the unit ppu as its price, the payment's
                        // account, and the payment's Created time as the event timestamp.
                        var transId = TransactionHelper.CreateTransaction(extensionPermitId, Zalronia.Core.Transaction.EventType.Cost, SingleChargeType.PermitExtension, new TransactionHelper.TransactionParamaters()
                        {
                            OverridePrice = ppu,
                            OverrideNotes = invoiceNotes,
                            AccountId = payment.AccountId,
                            AddressId = p.AddressId,
                            OverrideEventTimestamp = payment.Created
                        }, user, dc, dcImage);

                        if (transId.HasValue)
                        {
                            var permitExt = dc.Permits.FirstOrDefault(a => a.Id == extensionPermitId);
                            if (permitExt != null)
                            {                                
                                // Converted with Convert.ToInt32 to fit the permit's int?
                                // PaymentId.
                                permitExt.PaymentId = Convert.ToInt32(payment.Id);
                                permitExt.LastModified = DateTime.Now;
                                permitExt.LastModifiedBy = user;
                                permitExt.Billed = true;

                                var transIds = dc.TransactionItems.Where(a => a.TransactionId == transId).Select(a => a.Id).ToArray();
                                permitExt.BilledTransactionItemId = transIds.FirstOrDefault();
                            }
                        }

                        // Invoicing and allocation are gated by "invoicecreatecashjobfullpayment",
                        // which falls back to true. These steps repeat the ones in
                        // TransactionWithPayment.
                        if (transId.HasValue && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("invoicecreatecashjobfullpayment", dc), true))
                        {
                            var transIds = dc.TransactionItems.Where(a => a.TransactionId == transId).Select(a => a.Id).ToArray();

                            AddressHelper.GroupingLevel1SubStrings invGrouping1 = AddressHelper.Get_GroupingLevel1SubStrings(p.Address, null);

                            int? invoiceCategoryId = p.Account != null ? p.Account.InvoiceCategoryId : (int?)null;
                            bool invoiceGroupLevel2 = p.Account != null ? p.Account.InvoiceGroupLevel2 : false;
                            bool invoiceGroupLevel3 = p.Account != null ? p.Account.InvoiceGroupLevel3 : false;
                            OutputGrouping outputGrouping = (OutputGrouping)(p.Account != null ? p.Account.InvoiceOutputGrouping : 0);

                            string invBranch = "";
                            string thirdPartyContractNo = null;
                            if (p.SkipOrder != null)
                            {
                                if (p.SkipOrder.Outlet != null)
                                {
                                    invBranch = CompanyHelper.GetCompnayCodeFromOutletId(p.SkipOrder.OutletId, dc);
                                }
                                thirdPartyContractNo = p.SkipOrder.ThirdPartyContractNo;
                            }

                            // Generate invoice for payment
                            var backDatedMaterialTransactionDeadlineTime = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialtransactioncutofftime", dc), false);
                            InvoiceHelper.InvoiceRunSettings invoiceRunSettings = InvoiceHelper.GetInvoiceRunSettings(backDatedMaterialTransactionDeadlineTime, dc);

                            var invId = InvoiceHelper.CreateInvoiceWithTracker(transIds, null, p.AccountId, payment.Date.Value, payment.Date.Value, payment.Date.Value,
                                PaymentEventType.Date, invoiceCategoryId, GroupingLevel1.Skip, invGrouping1, invoiceGroupLevel2, invoiceGroupLevel3, outputGrouping, invBranch,
                                thirdPartyContractNo, user, invoiceRunSettings, dc, dc, dcImage);


                            // Uses the same "invoiceId|value" allocation entry as
                            // TransactionWithPayment. It runs even if no invoice id came back.
                            PaymentHelper.AllocatePaymentFunds(payment.Id, null, new string[] { invId.ToString() + "|" + payment.Value.ToString()}, user, dc);
                        }
                    }
                }
                else if(createJustTransaction)
                {
                    // create a transaction for the permit 
                    var transId = TransactionHelper.CreateTransaction(extensionPermitId, Zalronia.Core.Transaction.EventType.Cost, SingleChargeType.PermitExtension, new TransactionHelper.TransactionParamaters()
                    {
                        OverridePrice = ppu,
                        OverrideNotes = invoiceNotes,
                        AccountId = p.AccountId,
                        AddressId = p.AddressId,
                        OverrideEventTimestamp = DateTime.Now
                    }, user, dc, dcImage);

                    // This unpaid branch runs only when no paymentId was given and
                    // createJustTransaction is set. The transaction is billed to the parent's
                    // account at the current time.
                    if (transId.HasValue)
                    {                        
                        long? transIdLong = dc.TransactionItems.Where(a => a.TransactionId == transId).Select(a => a.Id).FirstOrDefault(); // first should be the product transaction

                        // update new permit 
                        if (transIdLong.HasValue)
                        {
                            var permitExt = dc.Permits.FirstOrDefault(a => a.Id == extensionPermitId);
                            if (permitExt != null)
                            {                                
                                permitExt.LastModified = DateTime.Now;
                                permitExt.LastModifiedBy = user;
                                permitExt.Billed = true;
                                permitExt.BilledTransactionItemId = transIdLong;
                            }
                        }
                    }
                }

                // Saves the parent's audit fields and any billing fields set on the extension in
                // either branch.
                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// used by Portal to update permit
        /// permit ref and dates
        /// </summary>
        /// <param name="permitId"></param>
        /// <param name="fromDate"></param>
        /// <param name="toDate"></param>
        /// <param name="requestedDate"></param>
        /// <param name="receivedDate"></param>
        /// <param name="reference"></param>
        /// <param name="status"></param>
        /// <param name="user"></param>
        /// <param name="dc"></param>
        public static void UpdatePermitData(int permitId, string fromDate, string toDate, string requestedDate, string receivedDate, string reference, string status, string user, ZalroniaDataContext dc)
        {
            // since the original permit id is passed in want to allow any future select changes
            var p = dc.Permits.Where(a => a.Id == permitId).FirstOrDefault();
            // A missing permit is ignored without raising an error.
            if(p != null)
            {
                // ensure date left as null if emptyString - with an exception occurring for pon extensions for incorrect database type
                if (!String.IsNullOrEmpty(fromDate))
                {
                    // An empty fromDate or toDate clears that date. An empty requested or received
                    // date, by contrast, leaves the stored value untouched.
                    p.FromDate = Convert.ToDateTime(fromDate);
                }
                else
                {
                    p.FromDate = null;
                }

                if (!String.IsNullOrEmpty(toDate))
                {
                    p.ToDate = Convert.ToDateTime(toDate);
                }
                else
                {
                    p.ToDate = null;
                }

                if (!String.IsNullOrEmpty(requestedDate))
                {
                    p.DateReqExtFromCouncil = Convert.ToDateTime(requestedDate);
                }

                if (!String.IsNullOrEmpty(receivedDate))
                {
                    p.DateRecExtFromCouncil = Convert.ToDateTime(receivedDate);
                }

                p.Ref = reference;
                

                // The order charge mirrors the new Ref, and its AssociatedDate follows the
                // permit's ToDate, including when that date has just been cleared.
                if(p.SkipOrderCharge != null)
                {
                    p.SkipOrderCharge.Ref = reference;
                    p.SkipOrderCharge.AssociatedDate = p.ToDate;
                    p.LastModified = DateTime.Now;
                    p.LastModifiedBy = user;
                }

                // The status text is mapped case-insensitively. Unknown or empty text becomes
                // Active.
                p.Status = (int)ConvertPermitStatus(status);

                p.LastModifiedBy = user;
                p.LastModified = DateTime.Now;

                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// Data shape returned to callers building an extension screen. Charge and the dates are
        /// preformatted strings, and ChargeValue holds the raw amount.
        /// </summary>
        public class PermitOut
        {
            public int Id { get; set; }
            public string CurrentEndDate { get; set; }
            public string Date { get; set; }
            public string Charge { get; set; }
            public decimal? ChargeValue { get; set; }
            public decimal? VatRate { get; set; }
            public string Ref { get; set; }
            public int? AccountId { get; set; }
            public long? BilliedTransactionItemId { get; set; }
            public int? PaymentId { get; set; }
            public decimal Qty { get; set; }
        }

        /// <summary>
        /// Never returns null. An unknown id gives an empty PermitOut with Id 0 and Qty 0.
        /// </summary>
        public static PermitOut GetExtentionDetails(int permitId, ZalroniaDataContext dc)
        {
            PermitOut permit = new PermitOut();

            var p = dc.Permits.FirstOrDefault(a => a.Id == permitId);

            if (p != null)
            {
                permit.Id = p.Id;
                // Qty comes from the permit, then from its order charge, and falls back to 1.
                permit.Qty = p.Qty != null ? p.Qty.Value : (p.SkipOrderCharge.Qty != null ? p.SkipOrderCharge.Qty.Value : 1); 

                // get the Charge
                if (!SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("permitextendusingpriceonorder", dc), false))
                {
                    // With the setting off, the charge is area Charge1 × Qty. With it on, it is
                    // the resolved unit price × Qty. For example, an override of 90 with Qty 3
                    // gives 30 × 3 = 90.
                    permit.ChargeValue = p.PermitArea.Charge1 * permit.Qty;
                }
                else
                {
                     permit.ChargeValue = GetPermitPPUExVat(p, dc) *  permit.Qty;
                }
                
                // Formatted with the "C" currency format of the current culture. A null
                // ChargeValue gives an empty string.
                permit.Charge = string.Format("{0:C}", permit.ChargeValue);

                // get the VatPerc
                Product product = ProductHelper.GetProductFromCode("PERMIT", dc);
                // The VAT rate is looked up for the PERMIT product, checked for exemption against
                // the permit's address, and taken for today's date.
                String vatCode = VATCodeHelper.VatCodeExemptChecker(p.Address, product, null);
                permit.VatRate = FinanceHelper.GetVatRate(null, vatCode, DateTime.Now.Date, dc);

                permit.Ref = p.SkipOrderCharge.Ref;

                permit.CurrentEndDate = p.ToDate.HasValue ? p.ToDate.Value.ToString("dd MMM yyyy") : "";
                permit.Date = p.ToDate.Value.AddDays((p.PermitArea != null && p.PermitArea.Days != null ? p.PermitArea.Days.Value : 7) * Convert.ToDouble(p.SkipOrderCharge.Qty)).ToString("dd MMM yyyy");

                permit.AccountId = p.AccountId;
                permit.BilliedTransactionItemId = p.BilledTransactionItemId;
                permit.PaymentId = p.PaymentId;
            }

            return permit;
        }

        /// <summary>
        /// Edits an extension: its end date, Ref and optional price. The new end date is pushed
        /// onto the related Permit1 row.
        /// </summary>
        public static void UpdatePermitExtension(int permitId, string toDate, string reference, string charge, string user, ZalroniaDataContext dc)
        {
            // since the original permit id is passed in want to allow any future select changes
            var p = dc.Permits.Where(a => a.Id == permitId).FirstOrDefault();            
            if (p != null)
            {
                // toDate is required. A null string converts to DateTime.MinValue, and invalid
                // text throws FormatException.
                p.ToDate = Convert.ToDateTime(toDate);                
                p.Ref = reference;
                decimal dPrice;
                // The price changes only when charge parses as a decimal. Blank or invalid text
                // keeps the existing OverridePrice.
                if (Decimal.TryParse(charge, out dPrice))
                {
                    p.OverridePrice = dPrice;
                }
                
                p.LastModified = DateTime.Now;
                p.LastModifiedBy = user;

                // update permit
                if (p.Permit1 != null)
                {
                    p.Permit1.ToDate = p.ToDate;
                    
                    p.Permit1.LastModified = DateTime.Now;
                    p.Permit1.LastModifiedBy = user;
                }

                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// Gets the end date for a permit if it were to be extended now
        /// Can pass in an existing permit to get from date which is relative to existing permit in case a later date
        /// </summary>
        /// <param name="permitArea">the permit lookup</param>
        /// <param name="existingPermitId">an existing permit - in extensions case initial purchase</param>
        /// <param name="qty">if qty on down payment of permit then above be factored in</param>
        /// <returns>Permit area out class</returns>
        public static PermitAreaOut GetPermitAreaExtendsToDateAndPrice(string permitArea, int? existingPermitId, decimal qty, ZalroniaDataContext dc)
        {
            DateTime? existingToDate = null;
            Permit pEx = null;
            
            if (existingPermitId.HasValue)
            {
                pEx = dc.Permits.Where(x => x.Id == existingPermitId).FirstOrDefault();
                if (pEx != null)
                {
                    existingToDate = pEx.ToDate;
                }
            }
            if (!existingToDate.HasValue)
            {
                existingToDate = DateTime.Now;
            }

            // Only Days and Charge1 are selected, from the first non-deleted area with this
            // AuthorizedBy code.
            var result = dc.PermitAreas
                .Where(x => x.AuthorizedBy == permitArea && x.Deleted == false)
                .Select(x => new
                {
                    Days = x.Days,
                    Charge1 = x.Charge1
                })
                .FirstOrDefault();

            if (result != null)
            {
                PermitAreaOut p = new PermitAreaOut();
                // Days default to 7 and are multiplied by qty, which can be fractional. For
                // example, ToDate 10 Jan, 14 days and qty 1.5 give AddDays(21), so 31 Jan.
                p.ExtendTo = existingToDate.Value.AddDays((result.Days != null ? result.Days.Value : 7) * Convert.ToDouble(qty)).ToString("dd MMM yyyy");

                // A null Charge1 prices as 0. Otherwise the price is Charge1 × qty, e.g. 25 × 2 =
                // 50.
                p.Price = (result.Charge1 != null ? result.Charge1.Value : 0) * qty;
                p.PriceVATIncl = p.Price;

                Product product = ProductHelper.GetProductFromCode("PERMIT", dc);

                var vatCode = VATCodeHelper.VatCodeExemptChecker(pEx.Address, product,  null);
                var vatRate = FinanceHelper.GetVatRate(null, vatCode, DateTime.Now.Date, dc);

                // vatRate is treated as a percentage and the VAT is rounded to 2 places. For
                // example, Price 50 and rate 20 give 0.5 × 20 = 10, so PriceVATIncl is 60. A rate
                // of 0 or less leaves the VAT-inclusive price equal to the net price.
                if(vatRate > 0)
                {
                    var rateCalc = p.Price / 100;
                    var vatOnly = Math.Round(Convert.ToDecimal(rateCalc * vatRate), 2);
                    p.PriceVATIncl += vatOnly;
                }


                return p;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Result of GetPermitAreaExtendsToDateAndPrice. ExtendTo is formatted "dd MMM yyyy".
        /// </summary>
        public class PermitAreaOut
        {
            public string ExtendTo { get; set; }
            public decimal Price { get; set; }
            public decimal PriceVATIncl { get; set; }
        }

        /// <summary>
        /// Result of GetPermitPriceDate, with both values preformatted as strings.
        /// </summary>
        public class PermitDetails
        {
            public string Price { get; set; }
            public string Date { get; set; }
        }

        /// <summary>
        /// Builds one alert entry per qualifying permit. A permit qualifies when ToDate minus
        /// expiringDays is before now, so already expired permits are included. For example, with 7
        /// days on 1 Mar, ToDate 5 Mar qualifies but 10 Mar does not. Extension rows, excluded rows
        /// and deleted rows never qualify.
        /// </summary>
        public static List<SiteAlertEntry> GetExpiringPermits(int expiringDays, string permitGroup, int? companyId, bool retrieveCompanyViaOutletForSkip, ZalroniaDataContext dc)
        {
            // A permitGroup such as "A;B" is split on ';' and matched exactly against the area's
            // Group.
            bool searchViaGroup = String.IsNullOrWhiteSpace(permitGroup) ? false : true;
            bool showCompletedPermits = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("permitshowcompletedpermits", dc), true);
            var skips = dc.SkipOrders
                .Where(a => a.Deleted == false && 
                    a.SkipJobs.Any(j => j.Deleted == false) && 
                    a.Status != (int)Zalronia.Core.Modules.Skip.OrderStatusType.Cancelled &&  
                    a.Permits.Any(p => p.ToDate.HasValue && p.ToDate.Value.AddDays(-expiringDays) < DateTime.Now && p.ExtensionPermitId.HasValue == false && p.ExcludeFromAlerts == false && p.Deleted == false && (searchViaGroup ? permitGroup.Split(';').Contains(p.PermitArea.Group) : true)))
                .OrderBy(a => a.Permits.Select(b => b.ToDate.Value).FirstOrDefault());

            // With a company given, orders without an outlet company, or without an account, still
            // pass the filter, depending on which source is selected.
            if (companyId.HasValue)
            {
                if (retrieveCompanyViaOutletForSkip)
                {
                    skips = skips.Where(a => a.Outlet != null && a.Outlet.CompanyId.HasValue ? a.Outlet.CompanyId == companyId : true).OrderBy(a => a.Permits.Select(b => b.ToDate.Value).FirstOrDefault());
                }
                else
                {
                    skips = skips.Where(a => a.Account != null ? a.Account.CompanyId == companyId : true).OrderBy(a => a.Permits.Select(b => b.ToDate.Value).FirstOrDefault());
                }
            }

            List<SiteAlertEntry> list = new List<SiteAlertEntry>();
            foreach (var s in skips)
            {
                // The database query picks the orders. This in-memory pass applies the same
                // predicate again to choose which of each order's permits become entries.
                var pList = s.Permits.Where(p => p.ToDate.HasValue && p.ToDate.Value.AddDays(-expiringDays) < DateTime.Now &&
                                                 p.ExtensionPermitId.HasValue == false && p.ExcludeFromAlerts == false && p.Deleted == false &&
                                                 (searchViaGroup ? permitGroup.Split(';').Contains(p.PermitArea.Group) : true)).ToList();

                foreach (var permit in pList)
                {
                    // Account number, address name and job type are HTML-encoded. The ids and
                    // dates are inserted as formatted values.
                    string retString = "<div class=\"alertPermit\"><span class=\"alertSpnItem0\">Id: " + permit.Id + "</span><span class=\"alertSpnLink\">Expiring: <a href=\"/Modules/Skip/SkipPermitDetails.aspx?permitId=" + permit.Id.ToString() + "\">" + permit.ToDate.Value.ToShortDateString() + "</a></span>";
                    retString += "<span class=\"alertSpnItem1\">" + (s.Account != null ? WebUtility.HtmlEncode(s.Account.AccountNo) : "-") + ", " + (s.Address != null ? WebUtility.HtmlEncode(s.Address.Name) : "-") + "</span>";
                    retString += "<span class=\"alertSpnItem3\">Req Ext Date: " + (permit.DateReqExtFromCouncil.HasValue ? permit.DateReqExtFromCouncil.Value.ToShortDateString() : "") + "</span>";


                    // The latest completed job uses the schedule date when there is one, otherwise
                    // the job date. Ties go to the higher Id.
                    var job = s.SkipJobs
                                    .Where(j => j.Deleted == false && j.Status == (int)SkipJobStatus.Completed)
                                    .OrderByDescending(j => j.VehicleSchedule != null ? j.VehicleSchedule.Date : j.Date)
                                    .ThenByDescending(j => j.Id)
                                    .FirstOrDefault();

                    bool addToList = true;

                    if(job != null)
                    {
                        var jobDate = job.VehicleSchedule != null ? job.VehicleSchedule.Date : job.Date;

                        // if setting set - filter for last completed job  (after permit expiry date check)
                        if(!showCompletedPermits)
                        {
                            // When "permitshowcompletedpermits" is off, a permit is hidden if its
                            // order's last completed job was a collection on or before the
                            // permit's end date.
                            if (job.Type == (int)JobType.Collection && jobDate <= permit.ToDate)
                            {
                                // collection job completed on or before permit end date - so do not show permit
                                addToList = false;
                            }
                        }

                        string dt = jobDate.HasValue ? jobDate.Value.ToShortDateString() : "";
                        string typeString = SkipJobHelper.GetShortCodeJobType(job.Type);

                        retString += "<span class=\"alertSpnItem2\">Last Job:" + dt + " - " + WebUtility.HtmlEncode(typeString) + "</span>";
                    }

                    retString += "</div>";

                    if (addToList)
                    {                        
                        // Each entry carries the order's Id, so an order with two qualifying
                        // permits produces two entries with the same Id.
                        list.Add(new SiteAlertEntry() { Id = s.Id, OverrideText = retString  });
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Projects only Total, so no full charge row is loaded.
        /// </summary>
        public static decimal? GetSkipOrderChargeTotal(Int64 id, ZalroniaDataContext dc)
        {
            return dc.SkipOrderCharges.Where(x => x.Id == id).Select(x => x.Total).FirstOrDefault();
        }

        /// <summary>
        /// Returns null for an unknown permit or one without an area. CreateUpdatePermit passes 0
        /// when it has no parent, which matches no permit.
        /// </summary>
        public static int? GetPermitAreaId(int permitId, ZalroniaDataContext dc)
        {
            return dc.Permits.Where(x => x.Id == permitId).Select(x => x.PermitAreaId).FirstOrDefault();
        }

        /// <summary>
        /// The first non-deleted area whose AuthorizedBy equals the given code, or null.
        /// </summary>
        public static PermitArea GetPermitArea(string AuthorizedBy, ZalroniaDataContext dc)
        {
            return dc.PermitAreas.Where(x => x.Deleted == false && x.AuthorizedBy == AuthorizedBy).FirstOrDefault();
        }
            

        /// <summary>
        /// Returns null for an empty code or an unknown area.
        /// </summary>
        public static PermitDetails GetPermitPriceDate(string permitLookup, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(permitLookup))
            {
                var result = dc.PermitAreas.Where(a => a.AuthorizedBy == permitLookup && a.Deleted == false).FirstOrDefault();
                
                PermitDetails p = null;
                
                if (result != null)
                {
                    p = new PermitDetails();
                    // "N" gives a number with grouping separators and two decimals in the current
                    // culture.
                    p.Price = result.Charge1.Value.ToString("N");
                    // The suggested end date is now plus Days. A null Days adds 0 here, not the 7
                    // used by the extension methods.
                    p.Date = DateTime.Now.AddDays(result.Days.HasValue ? result.Days.Value : 0).ToShortDateString();
                }

                return p;
            }
            else
                return null;

        }

        /// <summary>
        /// Matches the code exactly but does not filter out deleted areas, unlike GetPermitArea.
        /// </summary>
        public static int? GetPermitAreaIdFromCode(string value, ZalroniaDataContext dc)
        {
            if (!String.IsNullOrEmpty(value))
            {
                var id = dc.PermitAreas.Where(a => a.AuthorizedBy == value).FirstOrDefault();
                if (id != null)
                {
                    return id.Id;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        public static int? GetPermitIdFromPortalId(Int64 portalId, ZalroniaDataContext dc)
        {
            // Looks up the first non-deleted permit linked to the portal id and returns its Id, or
            // null when there is none.
            Permit p = dc.Permits.Where(a => a.PortalId == portalId && a.Deleted == false).FirstOrDefault();
            if(p != null)
            {
                return p.Id;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Assumes for callers that it is the 'authorized_by' field that is being used to relate to the permit area,
        /// e.g. call is ....value.StartsWith(HWP-12345 for permit with area 'HWP-12345 WI(OWL)'
        /// </summary>
        /// <param name="value"></param>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static int? GetPermitAreaIdFromCodeStartsWith(string value, ZalroniaDataContext dc)
        {
            // A prefix match. When several areas share the prefix, the first row returned wins,
            // since the query has no ordering.
            if (!String.IsNullOrEmpty(value))
            {
                var id = dc.PermitAreas.Where(a => a.AuthorizedBy.StartsWith(value)).FirstOrDefault();
                if (id != null)
                {
                    return id.Id;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        public static int? GetPermitIdFromJobId(long skipJobId, ZalroniaDataContext dc)
        {
            // The job is reached through the permit's SkipJobCharge. Deleted permits are skipped.
            var id = dc.Permits.Where(a => a.SkipJobCharge.SkipJobId == skipJobId && a.Deleted == false).FirstOrDefault();
            if(id != null) return id.Id;
            return null;
        }

        /// <summary>
        /// Matching is case-insensitive through ToLower. For example, "Closed" maps to Closed,
        /// while "pending", an empty string or null all map to Active.
        /// </summary>
        public static PermitStatusType ConvertPermitStatus(string status)
        {
            if (!String.IsNullOrEmpty(status))
            {
                switch (status.ToLower())
                {
                    case "active":
                        return PermitStatusType.Active;
                    case "complete":
                        return PermitStatusType.Complete;
                    case "hidden":
                        return PermitStatusType.Hidden;
                    case "closed":
                        return PermitStatusType.Closed;
                    default:
                        return PermitStatusType.Active;
                }
            }
            else
            {
                return PermitStatusType.Active;
            }
        }
        
    }
}
