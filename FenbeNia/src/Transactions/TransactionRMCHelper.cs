/*
 * Turns a ready-mix job record into a Transaction, either filling a new one or refreshing an
 * existing one in update mode. Create loads the non-deleted job by id and copies order, account,
 * address, vehicle, timing, signature, haulier and project-phase data onto the transaction header.
 * It then walks the job's non-deleted items, matching or creating a TransactionItem for each and
 * filling product, outlet, zone, weight, tax, haulage and price fields. Each priced item's
 * TotalPrice is added to the header total, and GenerateTransItemComponents rebuilds the component
 * rows for items that have sub-items. Once every item is priced, a cash sale whose paid nett
 * exceeds that total gets a second transaction for the difference, so the loop must finish before
 * that check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenbeNia.Finance;
using FenbeNia.Finance.Payment;
using FenbeNia.Lookups;
using FenbeNia.Prices;
using Zalronia.Core;
using Zalronia.DataBase;
using Zalronia.Core.Transaction;
using ZalroniaStoreDatabase;
using ExtensionMethods = Zalronia.Core.ExtensionMethods;

namespace FenbeNia.Transactions
{
    /// <summary>
    /// Calls the address, collection-address and on-stop helpers unqualified; they are not declared
    /// here, so they come from TransactionBase. Every member is static, so no state is kept between
    /// calls.
    /// </summary>
    public class TransactionRMCHelper : TransactionBase
    {
        /// <summary>
        /// Fills transNew from the job identified by ticketId. It only mutates the passed
        /// transaction, its items and the data context, and creates an extra transaction through
        /// TransactionHelper for cash top-ups. When updateMode is true, existing items are matched
        /// by ProductId and reused rather than duplicated. dcImage is only passed on to that top-up
        /// call.
        /// </summary>
        public static void Create(bool updateMode,
         Transaction transNew,
            long? ticketId,
            EventType type,
            SingleChargeType schType,
            TransactionHelper.TransactionParamaters paramaters,
            string user,
            ZalroniaDataContext dc,
            ZalroniaStoreDataContext dcImage)
        {

            // Default quantity for a newly built TransactionItem; the real quantity overwrites it
            // once the item passes the invoice check.
            var unit = 1;
            // Multiplier used near the end of the item loop to flip the sign of quantity and total
            // on "B" outlet items.
            var unitDecrement = -1;
            RMCJob rmcTicket = null;
            // SingleOrDefault throws if more than one non-deleted job shares the id. A null
            // ticketId skips the query entirely.
            if (ticketId != null)
                rmcTicket = dc.RMCJobs.SingleOrDefault(a => a.Id == ticketId && a.Deleted == false);

            // With no id or no matching live job, nothing below runs and transNew is returned
            // exactly as received.
            if (rmcTicket != null)
            {
                transNew.RMCOrderId = rmcTicket.RMCOrderId;
                transNew.RMCTicketId = ticketId;
                transNew.TicketNo = rmcTicket.TicketNo;
                transNew.OriginalTicketNo = rmcTicket.OriginalTicketNo;
                transNew.TicketCreated = rmcTicket.Created;
                transNew.TicketCreatedBy = rmcTicket.CreatedBy;
                // The ordered-by field is always blanked for these transactions rather than copied
                // from the job.
                transNew.TicketOrderedBy = "";
                // Both flags fall back to false when the order has no account, so a cash order
                // without an account is never web-enabled or a broker.
                transNew.WebEnabled = rmcTicket.RMCOrder.Account != null ? rmcTicket.RMCOrder.Account.WebEnabled : false;
                transNew.Broker = rmcTicket.RMCOrder.Account != null ? rmcTicket.RMCOrder.Account.Broker : false;

                // Manager code and name are only written when both the account and its manager
                // exist; otherwise any values already on transNew are left as they were.
                if (rmcTicket.RMCOrder.Account != null && rmcTicket.RMCOrder.Account.AccountManager != null)
                {
                    transNew.AccountManagerCode = rmcTicket.RMCOrder.Account.AccountManager.Code;
                    transNew.AccountManagerName = rmcTicket.RMCOrder.Account.AccountManager.Name;
                }

                // Source fields are likewise left untouched when the order has no source.
                if (rmcTicket.RMCOrder.Source != null)
                {
                    transNew.SourceCode = rmcTicket.RMCOrder.Source.Code;
                    transNew.SourceDescription = rmcTicket.RMCOrder.Source.Description;
                }

                // Passes both the order's address and its alternative billing address so the
                // helper can resolve which billing details to use.
                AddAccountAddress(transNew, rmcTicket.RMCOrder.Account, rmcTicket.RMCOrder.AddressId,
                    rmcTicket.RMCOrder.AlternativeBillingAddressId, dc);

                // Looked up separately from the rmcTicket.WeighbridgeJob navigation property: this
                // is the first non-deleted weighbridge record pointing at the job, and it is
                // reused later in the item loop to find container products.
                var wbj = dc.WeighbridgeJobs.FirstOrDefault(x => x.RMCJobId == ticketId && x.Deleted == false);
                // If the weighbridge job recorded a delivery address that differs in any of the
                // name, four address lines or postcode from the order's delivery address, the
                // weighbridge address is treated as the real collection address. County is copied
                // but not compared, so a county-only difference keeps the order's address.
                if (wbj != null && (wbj.AddressName != rmcTicket.RMCOrder.DeliveryAddressName ||
                                    wbj.Address1 != rmcTicket.RMCOrder.DeliveryAddressLine1 ||
                                    wbj.Address2 != rmcTicket.RMCOrder.DeliveryAddressLine2 ||
                                    wbj.Address3 != rmcTicket.RMCOrder.DeliveryAddressLine3 ||
                                    wbj.Address4 != rmcTicket.RMCOrder.DeliveryAddressLine4 ||
                                    wbj.Postcode != rmcTicket.RMCOrder.DeliveryAddressPostcode))
                {
                    // The address type code is "" and the type id is null when the weighbridge job
                    // has no linked Address; a linked Address without a type still gives its
                    // AddressTypeId.
                    SetCollectionAddressValues(transNew, rmcTicket.RMCOrder.AddressId, rmcTicket.RMCOrder.DeliveryAddressNo, wbj.AddressName, 
                        wbj.Address1, wbj.Address2, wbj.Address3, wbj.Address4, wbj.County, wbj.Postcode, 
                        wbj.Address != null ? wbj.Address.AddressType != null ? wbj.Address.AddressType.Code : "" : "",
                        wbj.Address != null ? wbj.Address.AddressTypeId : (int?) null);
                }
                else
                {
                    // Same fallbacks as the weighbridge branch, but taken from the order's own
                    // Address record.
                    SetCollectionAddressValues(transNew, rmcTicket.RMCOrder.AddressId, rmcTicket.RMCOrder.DeliveryAddressNo, rmcTicket.RMCOrder.DeliveryAddressName,
                        rmcTicket.RMCOrder.DeliveryAddressLine1, rmcTicket.RMCOrder.DeliveryAddressLine2, rmcTicket.RMCOrder.DeliveryAddressLine3, rmcTicket.RMCOrder.DeliveryAddressLine4,
                        rmcTicket.RMCOrder.DeliveryAddressCounty, rmcTicket.RMCOrder.DeliveryAddressPostcode,
                        rmcTicket.RMCOrder.Address != null ? rmcTicket.RMCOrder.Address.AddressType != null ? rmcTicket.RMCOrder.Address.AddressType.Code : "" : "",
                        rmcTicket.RMCOrder.Address != null ? rmcTicket.RMCOrder.Address.AddressTypeId : (int?)null);
                }

                if (rmcTicket.RMCOrder.Address != null)
                {
                    // The report group id is copied even when the group record is missing; code
                    // and description then become "".
                    transNew.AddressReportGroupId = rmcTicket.RMCOrder.Address.AddressReportGroupId;
                    transNew.AddressReportGroupCode = rmcTicket.RMCOrder.Address.AddressReportGroup != null ? rmcTicket.RMCOrder.Address.AddressReportGroup.Code : "";
                    transNew.AddressReportGroupDescription = rmcTicket.RMCOrder.Address.AddressReportGroup != null ? rmcTicket.RMCOrder.Address.AddressReportGroup.Description : "";
                }

                // Job notes are written first; SetTransactionOnStopAndNotes runs afterwards with
                // the caller's override notes, so whatever it writes is applied on top of these.
                transNew.Notes = rmcTicket.Notes;
                SetTransactionOnStopAndNotes(transNew, rmcTicket.RMCOrder.AddressId, rmcTicket.RMCOrder.AccountId, paramaters.OverrideNotes, dc);

                // A free-text vehicle on the job wins over the scheduled vehicle. Its id is
                // resolved from the registration code, and the text itself is kept as the
                // registration.
                if (!string.IsNullOrEmpty(rmcTicket.Vehicle))
                {
                    transNew.VehicleId = VehicleHelper.GetVehicleIdFromCode(rmcTicket.Vehicle, dc);
                    transNew.VehicleReg = rmcTicket.Vehicle;
                }
                else if (rmcTicket.VehicleScheduleId != null)
                {
                    transNew.VehicleId = rmcTicket.VehicleSchedule.Vehicle.Id;
                    transNew.VehicleReg = rmcTicket.VehicleSchedule.Vehicle.Registration;
                }
                else
                {
                    // With neither source, only the registration is cleared; VehicleId keeps any
                    // earlier value.
                    transNew.VehicleReg = "";
                }

                // A registration captured at the weighbridge replaces the one chosen above, but
                // VehicleId is not changed to match it.
                if (rmcTicket.WeighbridgeJob != null)
                {
                    if (rmcTicket.WeighbridgeJob.Vehicle != null && rmcTicket.WeighbridgeJob.Vehicle.Registration != transNew.VehicleReg)
                    {
                        transNew.VehicleReg = rmcTicket.WeighbridgeJob.Vehicle.Registration;
                    }
                }

                // Driver precedence: free-text driver on the job, then the schedule's driver, then
                // the scheduled vehicle's default driver, then "". With no text and no schedule,
                // VehicleDriver is left unchanged.
                if (!string.IsNullOrEmpty(rmcTicket.Driver))
                {
                    transNew.VehicleDriver = rmcTicket.Driver;
                }
                else if (rmcTicket.VehicleScheduleId != null)
                {
                    if (rmcTicket.VehicleSchedule.DriverId != null)
                        transNew.VehicleDriver = rmcTicket.VehicleSchedule.Driver.Name;
                    else if (rmcTicket.VehicleSchedule.VehicleId != null &&
                             rmcTicket.VehicleSchedule.Vehicle.DefaultDriverId != null)
                        transNew.VehicleDriver = rmcTicket.VehicleSchedule.Vehicle.Driver.Name;
                    else
                        transNew.VehicleDriver = "";
                }

                //DateTime IncludingTime
                if (rmcTicket.Outlet != null && !OutletHelper.IsOutletWasteIn(rmcTicket.Outlet.Code, dc))
                {
                    // For outlets that are not waste-in, a weighbridge date later than the
                    // schedule date means the load actually went out on the weighbridge day.
                    // Example: scheduled on the 3rd, weighed on the 4th, so the 4th (or the parsed
                    // off-site time) becomes the event time.
                    if (rmcTicket.WeighbridgeJob != null && rmcTicket.VehicleSchedule != null &&
                        rmcTicket.WeighbridgeJob.Date > rmcTicket.VehicleSchedule.Date)
                    {
                        if (!string.IsNullOrEmpty(rmcTicket.WeighbridgeJob.TimeOffSite))
                        {
                            // Convert.ToDateTime parses the stored text with the current culture
                            // and throws FormatException if it is not a recognisable date or time.
                            transNew.EventTimestamp =
                                Convert.ToDateTime(rmcTicket.WeighbridgeJob.TimeOffSite);
                        }
                        else
                        {
                            transNew.EventTimestamp = rmcTicket.WeighbridgeJob.Date;
                        }
                    }
                    else
                    {
                        // Fallback order when the weighbridge is not later: schedule date, then
                        // weighbridge off-site time, then weighbridge date, then the job's own
                        // date.
                        if (rmcTicket.VehicleSchedule != null)
                        {
                            transNew.EventTimestamp = rmcTicket.VehicleSchedule.Date;
                        }
                        else if (rmcTicket.WeighbridgeJob != null && !string.IsNullOrEmpty(rmcTicket.WeighbridgeJob.TimeOffSite))
                        {
                            transNew.EventTimestamp =
                                Convert.ToDateTime(rmcTicket.WeighbridgeJob.TimeOffSite);
                        }
                        else if (rmcTicket.WeighbridgeJob != null)
                        {
                            transNew.EventTimestamp = rmcTicket.WeighbridgeJob.Date;
                        }
                        else
                        {
                            transNew.EventTimestamp = rmcTicket.Date;
                        }
                    }
                }
                else
                {
                    // Waste-in outlets, and jobs with no outlet, skip the later-weighbridge check
                    // and use the same fallback order directly.
                    if (rmcTicket.VehicleSchedule != null)
                    {
                        transNew.EventTimestamp = rmcTicket.VehicleSchedule.Date;
                    }
                    else if (rmcTicket.WeighbridgeJob != null && !string.IsNullOrEmpty(rmcTicket.WeighbridgeJob.TimeOffSite))
                    {
                        transNew.EventTimestamp =
                            Convert.ToDateTime(rmcTicket.WeighbridgeJob.TimeOffSite);
                    }
                    else if (rmcTicket.WeighbridgeJob != null)
                    {
                        transNew.EventTimestamp = rmcTicket.WeighbridgeJob.Date;
                    }
                    else
                    {
                        transNew.EventTimestamp = rmcTicket.Date;
                    }
                }
          
                // The first payment date comes from the job's payments; the first argument is
                // passed as null, so only the job id drives the lookup.
                transNew.FirstPaymentDate = PaymentHelper.GetJobPaymentDate(null, rmcTicket.Id, dc);
                transNew.TimeRequired = rmcTicket.Time;
                transNew.CashSale = rmcTicket.RMCOrder.CashSale;
                transNew.ContactName = rmcTicket.RMCOrder.ContactName;
                transNew.ContactTel = rmcTicket.RMCOrder.ContactTel;

                if (rmcTicket.WeighbridgeJob != null)
                {
                    // The batch ticket number is the weighbridge outlet's prefix followed by the
                    // batch number. Example: prefix "W" and batch 1234 give "W1234"; with no
                    // outlet the prefix is "".
                    transNew.WeighbridgeBatchTicketNo = (rmcTicket.WeighbridgeJob.Outlet != null ? rmcTicket.WeighbridgeJob.Outlet.BatchTicketNoPreFix : "") + rmcTicket.WeighbridgeJob.BatchTicketNo;
                    // A customer order reference captured at the weighbridge overrides the job's
                    // order number, but an empty one falls back to the job's.
                    transNew.CustomerOrderNo = !string.IsNullOrEmpty(rmcTicket.WeighbridgeJob.CustomerOrderRef) ? rmcTicket.WeighbridgeJob.CustomerOrderRef : rmcTicket.CustOrderNo;
                }
                else
                    transNew.CustomerOrderNo = rmcTicket.CustOrderNo;

                // Setting materialtransgenerationtimeonsiteroute defaults to false when missing or
                // unparsable.
                if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialtransgenerationtimeonsiteroute", dc), false))
                {
                    if (rmcTicket.WeighbridgeJob != null)
                    {
                        transNew.TimeOnSite = rmcTicket.WeighbridgeJob.TimeOnSite;
                        transNew.TimeOffSite = rmcTicket.WeighbridgeJob.TimeOffSite;
                    }
                    else
                    {
                        // Collect-site arrival is preferred over deliver-site arrival;
                        // Convert.ToString of a null value gives "".
                        transNew.TimeOnSite = Convert.ToString(rmcTicket.TimeOnCollectSite ?? rmcTicket.TimeOnDeliverSite);
                        transNew.TimeOffSite = Convert.ToString(rmcTicket.TimeComplete);
                    }
                }
                else
                {
                    // In the default route a job updated from mobile uses its own times. Otherwise
                    // weighbridge times are used, and when neither applies both time fields keep
                    // their current values.
                    if (rmcTicket.StatusMobile != null)
                    {
                        transNew.TimeOnSite = Convert.ToString(rmcTicket.TimeOnDeliverSite);
                        transNew.TimeOffSite = Convert.ToString(rmcTicket.TimeComplete);
                    }
                    else if (rmcTicket.WeighbridgeJob != null)
                    {
                        transNew.TimeOnSite = rmcTicket.WeighbridgeJob.TimeOnSite;
                        transNew.TimeOffSite = rmcTicket.WeighbridgeJob.TimeOffSite;
                    }
                }

                transNew.TimeDelivered = rmcTicket.TimeDelivered;
                transNew.TimeScheduled = rmcTicket.TimeScheduled;
                transNew.ConcreteTimeStartPour = rmcTicket.TimeStartPour;
                transNew.ConcreteTiemStopPour = rmcTicket.TimeStopPour;
                transNew.ConcreteUnauthorisedWater = rmcTicket.UnauthorisedWater;
                transNew.ConcreteUncarriedQuantity = rmcTicket.UncarriedQuantity;
                // OrderNo is converted to text because the transaction stores it as a string.
                transNew.ContractOrderNo = rmcTicket.RMCOrder.OrderNo.ToString();

                var getWeighbridgeIsSicCode = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbshowanduseweighbridgesiccode", dc), false);
                // The weighbridge SIC code is used only when setting
                // wbshowanduseweighbridgesiccode is on (default false) and the weighbridge job has
                // one. Otherwise the order address's SIC code is used, else "".
                transNew.SicCode = getWeighbridgeIsSicCode && rmcTicket.WeighbridgeJob != null && rmcTicket.WeighbridgeJob.SicCode != null ? rmcTicket.WeighbridgeJob.SicCode.Code
                             : rmcTicket.RMCOrder.Address != null && rmcTicket.RMCOrder.Address.SicCode != null ? rmcTicket.RMCOrder.Address.SicCode.Code : "";
                
                transNew.SalesRepId = rmcTicket.RMCOrder.RepId;
                transNew.SalesRepCode = rmcTicket.RMCOrder.SalesRep != null
                    ? rmcTicket.RMCOrder.SalesRep.Code
                    : "";
                transNew.SalesRepName = rmcTicket.RMCOrder.SalesRep != null
                    ? rmcTicket.RMCOrder.SalesRep.Name
                    : "";
                // True if any non-deleted weighbridge job is linked. The item loop can also set it
                // to true later, which changes the haulier fallback for that item and every later
                // item.
                transNew.HasParsedThroughWeighbridge =
                    rmcTicket.WeighbridgeJobs.Any(a => !a.Deleted);
                // Signatures are first copied from the job itself; the weighbridge block below
                // replaces the FromOther and FromEmployee pairs when the job went through the
                // weighbridge.
                transNew.ToEmployeeSignature = rmcTicket.DriverSignature;
                transNew.ToEmployeeSignatureSignedBy = rmcTicket.DriverSignedBy;
                transNew.ToOtherSignature = rmcTicket.CustomerSignature;
                transNew.ToOtherSignatureSignedBy = rmcTicket.CustomerSignedBy;
                transNew.FromOtherSignature = rmcTicket.DeclarationSignature;
                transNew.FromOtherSignatureSignedBy = rmcTicket.DeclarationSignedBy;
                transNew.ExtraWaterSignature = rmcTicket.ExtraWaterSignature;
                transNew.ExtraWaterSignedBy = rmcTicket.ExtraWaterSignedBy;

                #region Weighbridge overrides, info etc

                // Needs both a live weighbridge link and the WeighbridgeJob navigation; bad-debt
                // details are copied only in that case.
                if (transNew.HasParsedThroughWeighbridge && rmcTicket.WeighbridgeJob != null)
                {
                    transNew.BadDebt = rmcTicket.WeighbridgeJob.BadDebt;
                    transNew.BadDebtContact = rmcTicket.WeighbridgeJob.BadDebtContact;
                    transNew.BadDebtTel = rmcTicket.WeighbridgeJob.BadDebtTel;
                    transNew.BadDebtNotes = rmcTicket.WeighbridgeJob.BadDebtNotes;

                    transNew.FromOtherSignature = rmcTicket.WeighbridgeJob.DriverSignature;
                    // Driver name precedence: the name typed at signing, then the linked driver
                    // record, then the free-text driver override, which may itself be null.
                    string driverName = "";
                    if (!string.IsNullOrEmpty(rmcTicket.WeighbridgeJob.DriverSignatureName))
                    {
                        driverName = rmcTicket.WeighbridgeJob.DriverSignatureName;
                    }
                    else if (rmcTicket.WeighbridgeJob.Driver != null)
                    {
                        driverName = rmcTicket.WeighbridgeJob.Driver.Name;
                    }
                    else
                    {
                        driverName = rmcTicket.WeighbridgeJob.DriverOverride;
                    }

                    transNew.FromOtherSignatureSignedBy = driverName;
                    transNew.FromEmployeeSignature = rmcTicket.WeighbridgeJob.OperatorSignature;
                    transNew.FromEmployeeSignatureSignedBy = rmcTicket.WeighbridgeJob.OperatorSignatureName;
                }

                #endregion

                // An empty tipping ticket number falls back to the job's ticket number as text.
                transNew.TippTicketNo = !string.IsNullOrEmpty(rmcTicket.TippTicketNo)
                    ? rmcTicket.TippTicketNo
                    : rmcTicket.TicketNo.ToString();
                transNew.TipOutletId = rmcTicket.TippOutletId;
                // The code is read from the Outlet1 navigation only when TippOutletId is set;
                // otherwise "".
                transNew.TipOutletCode = rmcTicket.TippOutletId != null ? rmcTicket.Outlet1.Code : "";
                transNew.Miles = rmcTicket.Miles;
                // The weighbridge haulier reference replaces the job's whenever a weighbridge job
                // exists, even if the weighbridge value is empty.
                transNew.HaulierRef = (rmcTicket.WeighbridgeJob != null ? rmcTicket.WeighbridgeJob.HaulierRef : rmcTicket.HaulierRef);

                #region Haulier info

                // The haulier assigned with the vehicle is used only for jobs that did not go
                // through the weighbridge. A missing haulier is looked up including deleted ones,
                // and a null lookup leaves the haulier fields untouched.
                if (!transNew.HasParsedThroughWeighbridge && rmcTicket.HaulierIdSetOnVehicleAssign != null)
                {
                    var haulier = SupplierHelper.GetHaulierFromIdInclDeleted((int)rmcTicket.HaulierIdSetOnVehicleAssign, dc);
                    if (haulier != null)
                    {
                        transNew.HaulierId = haulier.Id;
                        transNew.HaulierCode = haulier.Code;
                        transNew.HaulierName = haulier.Name;
                        // A null SupplierSelfBill counts as not self-billed.
                        transNew.HaulierSelfBilled = haulier.SupplierSelfBill == null ? false : haulier.SupplierSelfBill.Value;
                        transNew.HaulierInternal = haulier.Internal;
                    }
                }

                // The supplier comes from the job's outlet. Ticket and invoice numbers are blanked
                // because nothing on the job supplies them.
                if (rmcTicket.Outlet != null && rmcTicket.Outlet.Supplier != null)
                {
                    transNew.SupplierFromId = rmcTicket.Outlet.Supplier.Id;
                    transNew.SupplierFromName = rmcTicket.Outlet.Supplier.Name;
                    transNew.SupplierFromTicketNo = "";
                    transNew.SupplierFromInvoiceNo = "";
                }

                #endregion

                #region Project Phase

                // A project phase is looked up only when an address id and event time are both
                // known by this point, so the address helpers and timestamp logic above must run
                // first.
                if (transNew.AddressId != null && transNew.EventTimestamp != null)
                {
                    var projectPhase = ProjectPhaseHelper.Get_AddressProjectPhase_ForDate((int)transNew.AddressId, (DateTime)transNew.EventTimestamp, dc);

                    if (projectPhase != null)
                    {
                        transNew.ProjectPhaseId = projectPhase.Id;
                        transNew.ProjectPhaseCode = projectPhase.Code;
                        transNew.ProjectPhaseDescription = projectPhase.Description;
                        transNew.ProjectPhaseSmartWasteId = projectPhase.SmartWasteProjectPhaseId;
                    }
                }

                #endregion
                // Carries the weighbridge haulier's self-bill flag into the item loop, where it
                // becomes each item's CreateInvoiceSelfBill unless the job-haulier fallback
                // applies.
                var transportSelfBill = false;
                if (rmcTicket.WeighbridgeJob != null)
                {
                    transNew.NotesWeighbridge = rmcTicket.WeighbridgeJob.Notes;

                    // A haulier recorded at the weighbridge overrides any haulier set from the
                    // vehicle assignment above.
                    if (rmcTicket.WeighbridgeJob.HualierId != null)
                    {
                        var haulier = SupplierHelper.GetHaulierFromIdInclDeleted((int)rmcTicket.WeighbridgeJob.HualierId, dc);

                        if (haulier != null)
                        {
                            transNew.HaulierId = haulier.Id;
                            transNew.HaulierCode = haulier.Code;
                            transNew.HaulierName = haulier.Name;
                            transNew.HaulierSelfBilled = haulier.SupplierSelfBill == null ? false : haulier.SupplierSelfBill.Value;
                            transportSelfBill = haulier.SupplierSelfBill.GetValueOrDefault();
                            transNew.HaulierInternal = haulier.Internal;
                        }
                    }
                }

                // The product code comes from setting materialhaulageonlyproductswitch; this is
                // null when the setting names no product, and then haulage-only orders are priced
                // like normal items.
                var haulOnlyProduct = ProductHelper.GetProductFromCode(SettingsHelper.LoadSetting("materialhaulageonlyproductswitch", dc), dc);
                // The order's TBC flag is stamped onto newly built items, and a TBC item never
                // creates an invoice.
                var ttbc = rmcTicket.RMCOrder.TTBC;

                // Decimal places for haulage and line totals, from transactiondecimalagainstcalcs,
                // default 2. Part-load and paid-per-unit prices below round to 2 regardless.
                var decimalRounding = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("transactiondecimalagainstcalcs", dc), 2);

                foreach (var item in rmcTicket.RMCJobItems.Where(a => !a.Deleted))
                {
                    var created = false;
                    TransactionItem transItem = null;

                    if (updateMode)
                    {
                        // Matching is by product only, so two job items with the same ProductId
                        // both resolve to the first matching transaction item.
                        transItem = transNew.TransactionItems.FirstOrDefault(a => a.ProductId == item.ProductId && !a.Deleted);
                        // A new item is added in update mode only while the job has more live
                        // items than the transaction. Example: 3 job items against 2 transaction
                        // items allows one new item; the count rises once it is added at the end
                        // of the iteration, so a later unmatched item gets none.
                        if (transItem == null && rmcTicket.RMCJobItems.Count(a => !a.Deleted) > transNew.TransactionItems.Count(a => !a.Deleted))
                        {
                            transItem = new TransactionItem
                            {
                                TransactionId = transNew.Id,
                                Created = DateTime.Now,
                                CreatedBy = user,
                                Quantity = unit,
                                EventItemTypeId = 0,
                                TBC = ttbc,
                                ProductId = item.ProductId
                            };
                            created = true;
                        }
                    }
                    else
                    {
                        // In create mode every job item gets a fresh item, and the product is set
                        // further down from either the job item or the haulage-only product.
                        transItem = new TransactionItem
                        {
                            TransactionId = transNew.Id,
                            Created = DateTime.Now,
                            CreatedBy = user,
                            Quantity = unit,
                            EventItemTypeId = 0,
                            TBC = ttbc
                        };
                    }

                    // Items already linked to an invoice are skipped entirely, including their
                    // total, unless setting agencyenabled is on.
                    if (transItem != null && (transItem.Invoice == null || SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("agencyenabled", dc), false)))
                    {
                        // An uninvoiced item on a credit-note job never creates an invoice.
                        // Otherwise TBC blocks invoicing, and without an account the default is to
                        // invoice.
                        if (rmcTicket.Status == (int)JobStatusType.CreditNote && transItem.InvoiceId == null)
                        {
                            transItem.CreateInvoice = false;
                        }
                        else
                        {
                            if (transItem.TBC)
                            {
                                transItem.CreateInvoice = false;
                            }
                            else
                            {
                                transItem.CreateInvoice = rmcTicket.RMCOrder.Account != null
                                    ? rmcTicket.RMCOrder.Account.CreateInvoices
                                    : true;
                            }
                        }

                        // With setting retrievecompanyviaoutletforrmc (default true) the company
                        // comes from the job's outlet; otherwise it comes from the account. With
                        // neither, the company fields keep their existing values.
                        var retrieveCompanyViaOutlet = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("retrievecompanyviaoutletforrmc", dc), true);
                        Company company = null;
                        if (retrieveCompanyViaOutlet)
                        {
                            company = CompanyHelper.GetCompanyFromOutletId(item.RMCJob.OutletId, dc);
                        }
                        else if (item.RMCJob.RMCOrder.Account != null)
                        {
                            company = item.RMCJob.RMCOrder.Account.Company;
                        }
                        
                        if (company != null)
                        {
                            transItem.CompanyId = company.Id;
                            transItem.CompanyCode = company.CompanyCode;
                        }

                        // A missing haulage flag is treated as "H". Only "X", in any case,
                        // combined with a configured haulage-only product switches the item to
                        // that product and later prices it on haulage alone.
                        var haulageString = item.RMCJob.RMCOrder.HaulageRequired.HasValue ? item.RMCJob.RMCOrder.HaulageRequired.Value.ToString() : "H";
                        if (haulageString.ToUpper() == "X"
                            && haulOnlyProduct != null)
                        {
                            transItem.ProductCode = haulOnlyProduct.Code;
                            transItem.ProductDescription = haulOnlyProduct.Description;
                            transItem.ProductCapacity = haulOnlyProduct.Capacity;
                            transItem.ProductId = haulOnlyProduct.Id;
                            transItem.SingleInvoiceType = haulOnlyProduct.SingleInvoiceType;
                            transItem.ProductGroupId = haulOnlyProduct.ProductTypeId;
                            if (haulOnlyProduct.ProductType != null)
                            {
                                transItem.ProductGroupCode = haulOnlyProduct.ProductType.Code;
                                transItem.ProductGroupDesc = haulOnlyProduct.ProductType.Description;
                            }
                            if (haulOnlyProduct.RMCProduct != null)
                            {
                                transItem.RMCAggregateSizeCode = haulOnlyProduct.RMCProduct.RMCAggregateSize != null
                                    ? haulOnlyProduct.RMCProduct.RMCAggregateSize.Code : "";
                                transItem.RMCAggregateSizeDescription = haulOnlyProduct.RMCProduct.RMCAggregateSize != null
                                    ? haulOnlyProduct.RMCProduct.RMCAggregateSize.Description : "";
                                transItem.RMCAggregateTypeCode = haulOnlyProduct.RMCProduct.RMCAggregateType != null
                                    ? haulOnlyProduct.RMCProduct.RMCAggregateType.Code : "";
                                transItem.RMCAggregateTypeDescription = haulOnlyProduct.RMCProduct.RMCAggregateType != null
                                    ? haulOnlyProduct.RMCProduct.RMCAggregateType.Description : "";
                                transItem.RMCBatchBookRef = haulOnlyProduct.RMCProduct.BatchBookRef;
                                transItem.RMCCementTypeCode = haulOnlyProduct.RMCProduct.RMCCementType != null
                                    ? haulOnlyProduct.RMCProduct.RMCCementType.Code : "";
                                transItem.RMCCementTypeDescription = haulOnlyProduct.RMCProduct.RMCCementType != null
                                    ? haulOnlyProduct.RMCProduct.RMCCementType.Description : "";
                                transItem.RMCClassCode = haulOnlyProduct.RMCProduct.RMCClass != null
                                    ? haulOnlyProduct.RMCProduct.RMCClass.Code : "";
                                transItem.RMCMinimumCemContent = haulOnlyProduct.RMCProduct.MinimumCemContent;
                                transItem.RMCMixTypeCode = haulOnlyProduct.RMCProduct.RMCMixType != null
                                    ? haulOnlyProduct.RMCProduct.RMCMixType.Code : "";
                                transItem.RMCMixTypeDescription = haulOnlyProduct.RMCProduct.RMCMixType != null
                                    ? haulOnlyProduct.RMCProduct.RMCMixType.Description : "";
                                transItem.RMCSlumpCode = haulOnlyProduct.RMCProduct.RMCSlump != null
                                    ? haulOnlyProduct.RMCProduct.RMCSlump.Code : "";
                                transItem.RMCSlumpDescription = haulOnlyProduct.RMCProduct.RMCSlump != null
                                    ? haulOnlyProduct.RMCProduct.RMCSlump.Description : "";
                                transItem.RMCConcreteGradeDescription = haulOnlyProduct.RMCProduct.RMCConcreteGrade != null
                                ? haulOnlyProduct.RMCProduct.RMCConcreteGrade.Description : "";
                                transItem.RMCConcreteGradeCode = haulOnlyProduct.RMCProduct.RMCConcreteGrade != null
                                    ? haulOnlyProduct.RMCProduct.RMCConcreteGrade.Code : "";
                                // A slump value entered on the job item wins over the product's
                                // standard slump.
                                transItem.RMCSlumpValue = item.SlumpValue ?? (haulOnlyProduct.RMCProduct.RMCSlump == null ? null : haulOnlyProduct.RMCProduct.RMCSlump.Slump);
                            }
                        }
                        else
                        {
                            transItem.ProductId = item.ProductId;
                            // The product group id becomes null without a product. The descriptive
                            // product fields are then left unset or keep their previous values.
                            transItem.ProductGroupId = item.Product == null ? (int?)null : item.Product.ProductTypeId;
                            if (item.Product != null)
                            {
                                transItem.ProductCode = item.Product.Code;
                                transItem.ProductDescription = item.Product.Description;
                                transItem.ProductCapacity = item.Product.Capacity;
                                transItem.SingleInvoiceType = item.Product.SingleInvoiceType;
                                if (item.Product.ProductType != null)
                                {
                                    transItem.ProductGroupCode = item.Product.ProductType.Code;
                                    transItem.ProductGroupDesc = item.Product.ProductType.Description;
                                }
                                if (item.Product.RMCProduct != null)
                                {
                                    transItem.RMCAggregateSizeCode = item.Product.RMCProduct.RMCAggregateSize != null
                                        ? item.Product.RMCProduct.RMCAggregateSize.Code : "";
                                    transItem.RMCAggregateSizeDescription = item.Product.RMCProduct.RMCAggregateSize != null
                                        ? item.Product.RMCProduct.RMCAggregateSize.Description : "";
                                    transItem.RMCAggregateTypeCode = item.Product.RMCProduct.RMCAggregateType != null
                                        ? item.Product.RMCProduct.RMCAggregateType.Code : "";
                                    transItem.RMCAggregateTypeDescription = item.Product.RMCProduct.RMCAggregateType != null
                                        ? item.Product.RMCProduct.RMCAggregateType.Description : "";
                                    transItem.RMCBatchBookRef = item.Product.RMCProduct.BatchBookRef;
                                    transItem.RMCCementTypeCode = item.Product.RMCProduct.RMCCementType != null
                                        ? item.Product.RMCProduct.RMCCementType.Code : "";
                                    transItem.RMCCementTypeDescription = item.Product.RMCProduct.RMCCementType != null
                                        ? item.Product.RMCProduct.RMCCementType.Description : "";
                                    transItem.RMCClassCode = item.Product.RMCProduct.RMCClass != null
                                        ? item.Product.RMCProduct.RMCClass.Code : "";
                                    transItem.RMCMinimumCemContent = item.Product.RMCProduct.MinimumCemContent;
                                    transItem.RMCMixTypeCode = item.Product.RMCProduct.RMCMixType != null
                                        ? item.Product.RMCProduct.RMCMixType.Code : "";
                                    transItem.RMCMixTypeDescription = item.Product.RMCProduct.RMCMixType != null
                                        ? item.Product.RMCProduct.RMCMixType.Description : "";
                                    transItem.RMCSlumpCode = item.Product.RMCProduct.RMCSlump != null
                                        ? item.Product.RMCProduct.RMCSlump.Code : "";
                                    transItem.RMCSlumpDescription = item.Product.RMCProduct.RMCSlump != null
                                        ? item.Product.RMCProduct.RMCSlump.Description : "";
                                    transItem.RMCSlumpValue = item.SlumpValue ?? (item.Product.RMCProduct.RMCSlump == null ? null : item.Product.RMCProduct.RMCSlump.Slump);
                                    transItem.RMCConcreteGradeCode = item.Product.RMCProduct.RMCConcreteGrade != null
                                        ? item.Product.RMCProduct.RMCConcreteGrade.Code : "";
                                    transItem.RMCConcreteGradeDescription = item.Product.RMCProduct.RMCConcreteGrade != null
                                        ? item.Product.RMCProduct.RMCConcreteGrade.Description : "";
                                }
                            }
                        }
                        transItem.QuantityRequired = item.Qty;
                        // The recorded quantity wins over the required quantity and drives all
                        // later price maths.
                        transItem.Quantity = item.QtyRecorded != null ? item.QtyRecorded : item.Qty;
                        // Example: an estimated weight of 2.4 per unit and a quantity of 6 give
                        // 14.4. A missing product, weight or quantity gives 0.
                        transItem.EstimatedWeight = (item.Product == null ? 0 : item.Product.EstWeight ?? 0) * (transItem.Quantity ?? 0);
                        transItem.CustomerOrderNo = item.CustomerOrderNo;

                        // The outlet and its location and activity come from the job's outlet.
                        // Without one, the order item's outlet is used, and if that is missing too
                        // the fields stay as they were.
                        if (item.RMCJob.OutletId != null)
                        {
                            transItem.OutletId = item.RMCJob.OutletId;
                            transItem.OutletCode = item.RMCJob.OutletId != null ? item.RMCJob.Outlet.Code : "";
                            transItem.Outlet = item.RMCJob.Outlet != null ? item.RMCJob.Outlet.Name : "";
                            transItem.OutletType = item.RMCJob.Outlet != null ? item.RMCJob.Outlet.Type : "";
                            transItem.LocationId = item.RMCJob.Outlet.LocationId;
                            transItem.LocationCode = item.RMCJob.Outlet.Location != null ? item.RMCJob.Outlet.Location.Code : "";
                            transItem.LocationDescription = item.RMCJob.Outlet.Location != null ? item.RMCJob.Outlet.Location.Description : "";
                            transItem.ActivityId = item.RMCJob.Outlet.ActivityId;
                            transItem.ActivityCode = item.RMCJob.Outlet.ActivityCode != null ? item.RMCJob.Outlet.ActivityCode.Code : "";
                            transItem.ActivityDescription = item.RMCJob.Outlet.ActivityCode != null ? item.RMCJob.Outlet.ActivityCode.Description : "";
                        }
                        else if (item.RMCOrderItem != null)
                        {
                            if (item.RMCOrderItem.Outlet != null)
                            {
                                transItem.OutletId = item.RMCOrderItem.OutletId;
                                transItem.OutletCode = item.RMCOrderItem.OutletId != null ? item.RMCOrderItem.Outlet.Code : "";
                                transItem.Outlet = item.RMCOrderItem.Outlet != null ? item.RMCOrderItem.Outlet.Name : "";
                                transItem.OutletType = item.RMCOrderItem.Outlet != null ? item.RMCOrderItem.Outlet.Type : "";
                                transItem.LocationId = item.RMCOrderItem.Outlet.LocationId;
                                transItem.LocationCode = item.RMCOrderItem.Outlet.Location != null ? item.RMCOrderItem.Outlet.Location.Code : "";
                                transItem.LocationDescription = item.RMCOrderItem.Outlet.Location != null ? item.RMCOrderItem.Outlet.Location.Description : "";
                                transItem.ActivityId = item.RMCOrderItem.Outlet.ActivityId;
                                transItem.ActivityCode = item.RMCOrderItem.Outlet.ActivityCode != null ? item.RMCOrderItem.Outlet.ActivityCode.Code : "";
                                transItem.ActivityDescription = item.RMCOrderItem.Outlet.ActivityCode != null ? item.RMCOrderItem.Outlet.ActivityCode.Description : "";
                            }
                        }


                        if (wbj != null)
                        {
                            // Picks the container recorded on the weighbridge line for this job
                            // item. With no such line, contained is the default value, the product
                            // query finds nothing and the fields stay unset.
                            var contained = wbj.WeighbridgeJobItems.Where(a => a.RMCJobItemId == item.Id).Select(a => a.ContainerId).FirstOrDefault();
                            var containedProduct = dc.Products.Where(a => a.Id == contained && a.Deleted == false).FirstOrDefault();
                            if (containedProduct != null)
                            {
                                transItem.ContainedInProductCode = containedProduct.Code;
                                transItem.ContainedInProductDescription = containedProduct.Description;
                            }
                        }

                        // Analysis codes come from the job header, so every item on the job
                        // carries the same values.
                        transItem.Analysis1 = rmcTicket.Analysis1;
                        transItem.Analysis2 = rmcTicket.Analysis2;
                        transItem.Analysis3 = rmcTicket.Analysis3;
                        transItem.EWCCode = item.EWCCode != null ? item.EWCCode.Code : "";

                        // Checks UnitId rather than the loaded UnitOfSale, so a set id expects the
                        // navigation to be loaded.
                        transItem.UnitOfSaleCode = item.UnitId == null ? "" : item.UnitOfSale.Code;
                        transItem.UnitOfSaleDescription = item.UnitId == null ? "" : item.UnitOfSale.Description;
                        transItem.AreaId = item.RMCJob.RMCOrder.AreaId;
                        transItem.AreaCode = item.RMCJob.RMCOrder.AreaId == null ? "" : item.RMCJob.RMCOrder.AreaCode.Code;
                        transItem.AreaDescription = item.RMCJob.RMCOrder.AreaId == null ? "" : item.RMCJob.RMCOrder.AreaCode.Description;
                        // Zone precedence: the order item's zone, then the order's zone. Code and
                        // description follow the loaded Zone records, so id and code can come from
                        // different levels when one record is missing.
                        transItem.ZoneId = item.RMCOrderItem == null || item.RMCOrderItem.ZoneId == null ? item.RMCJob.RMCOrder.ZoneId : item.RMCOrderItem.ZoneId;
                        transItem.ZoneCode = item.RMCOrderItem != null && item.RMCOrderItem.Zone != null ? item.RMCOrderItem.Zone.Code : (item.RMCJob.RMCOrder.Zone != null ? item.RMCJob.RMCOrder.Zone.Code : "");
                        transItem.ZoneDescription = item.RMCOrderItem != null && item.RMCOrderItem.Zone != null ? item.RMCOrderItem.Zone.Description : (item.RMCJob.RMCOrder.Zone != null ? item.RMCJob.RMCOrder.Zone.Description : "");

                        // With setting wbuseweighbridgezoneontransaction on (default false), the
                        // weighbridge job's zone replaces both, including a null zone id.
                        if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbuseweighbridgezoneontransaction", dc), false) && item.WeighbridgeJobItem != null && item.WeighbridgeJobItem.WeighbridgeJob != null)
                        {
                            transItem.ZoneId = item.WeighbridgeJobItem.WeighbridgeJob.ZoneId;
                            transItem.ZoneCode = item.WeighbridgeJobItem.WeighbridgeJob.Zone != null ? item.WeighbridgeJobItem.WeighbridgeJob.Zone.Code : "";
                            transItem.ZoneDescription = item.WeighbridgeJobItem.WeighbridgeJob.Zone != null ? item.WeighbridgeJobItem.WeighbridgeJob.Zone.Description : "";
                        }

                        transItem.PenCode = item.Pen != null ? item.Pen.Code : "";
                        transItem.PenDescription = item.Pen != null ? item.Pen.Description : "";
                        // Any item weighed at the weighbridge marks the whole transaction as
                        // weighbridge-processed and replaces the item's EWC code with the
                        // weighbridge one, or "" if none.
                        if (item.WeighbridgeJobItem != null)
                        {
                            transNew.HasParsedThroughWeighbridge = true;
                            transItem.TareTallyNo = item.WeighbridgeJobItem.TareWeighbridgeTallyNo;
                            transItem.GrossTallyNo = item.WeighbridgeJobItem.GrossWeighbridgeTallyNo;
                            transItem.EWCCode = item.WeighbridgeJobItem.EWCCode != null
                                ? item.WeighbridgeJobItem.EWCCode.Code : "";
                        }
                        transItem.Tareweight = item.TareWeight == null ? (decimal?)null : (decimal?)item.TareWeight;
                        transItem.Netweight = item.NetWeight == null ? (decimal?)null : (decimal?)item.NetWeight;
                        transItem.Grossweight = item.GrossWeight == null ? (decimal?)null : (decimal?)item.GrossWeight;
                        transItem.TareDateTime = item.TareWeightDateTime;
                        transItem.TareType = item.TareWeightType.HasValue ? item.TareWeightType.Value.ToString() : "";
                        transItem.GrossDateTime = item.GrossWeightDateTime;
                        transItem.GrossType = item.GrossWeightType.HasValue ? item.GrossWeightType.Value.ToString() : "";
                        transItem.Volume = null;

                        transItem.HandheldCalcPrices = item.RMCJob.HandheldCalcPrices;

                        // The licence is found by event time, outlet and final product id, so a
                        // haulage-only switch looks up the licence for the haulage product.
                        var license = Lookups.LicenceHelper.FindLicense(transNew.EventTimestamp, transItem.OutletId, transItem.ProductId, dc);
                        if (license != null)
                        {
                            transItem.License = license;
                            transItem.LicenseNo = license.PermitNo;
                            transItem.LicenseDescription = license.Description;
                            transItem.LicenseIssuedBy = license.IssuedBy;
                            transItem.LicenseIssuedDate = license.IssuedDate;
                            transItem.LicenseValidFrom = license.ValidFrom;
                            transItem.LicenseValidTo = license.ValidTo;
                        }

                        // Components are rebuilt only when the job item has live sub-items;
                        // otherwise existing component rows are left alone.
                        if (item.RMCJobItemItems.Any(a => !a.Deleted))
                        {
                            GenerateTransItemComponents(item, transItem, transNew, user, dc);
                        }

                        #region Haulier, selfbill etc

                        // The job's own haulier is a last resort: only when no weighbridge
                        // processing has happened yet, no haulier code is already set and no
                        // haulier came from vehicle assignment. Once one item sets HaulierCode,
                        // later items take the else branch.
                        if (!transNew.HasParsedThroughWeighbridge && rmcTicket.HaulierId != null && string.IsNullOrEmpty(transNew.HaulierCode) &&
                            rmcTicket.HaulierIdSetOnVehicleAssign == null)
                        {
                            var haulier = SupplierHelper.GetHaulierFromIdInclDeleted((int)rmcTicket.HaulierId, dc);
                            if (haulier != null)
                            {
                                transNew.HaulierId = haulier.Id;
                                transNew.HaulierCode = haulier.Code;
                                transNew.HaulierName = haulier.Name;
                                transNew.HaulierSelfBilled = haulier.SupplierSelfBill == null ? false : haulier.SupplierSelfBill.Value;
                                transItem.CreateInvoiceSelfBill = haulier.SupplierSelfBill.GetValueOrDefault();
                                transNew.HaulierInternal = haulier.Internal;
                            }
                        }
                        else
                        {
                            // All other cases use the weighbridge haulier's self-bill flag, which
                            // is false when there was none.
                            transItem.CreateInvoiceSelfBill = transportSelfBill;
                        }

                        #endregion

                        transItem.HaulBuyUnitPrice = item.HaulageCostUnitCost;
                        transItem.HaulSellUnitPrice = item.HaulierSellUnitPrice;
                        // For part loads priced from the price list, the weighbridge haulage unit
                        // cost and sell price replace the job item's values.
                        if (item.WeighbridgeJobItem != null && item.WeighbridgeJobItem.HaulagePartLoadFromPrice)
                        {
                            transItem.HaulBuyUnitPrice = item.WeighbridgeJobItem.HaulUnitCost;
                            transItem.HaulSellUnitPrice = item.WeighbridgeJobItem.HaulUnitSell;
                        }
                        // The buy unit defaults to 'U'; a stored code must trim to exactly one
                        // character or Convert.ToChar throws.
                        transItem.HaulBuyUnit = string.IsNullOrEmpty(item.HaulageCostUnitCode) ? 'U' : Convert.ToChar(item.HaulageCostUnitCode.Trim());
                        // Only 'L' keeps the unit price as a whole-load price; any other code
                        // multiplies by quantity. Example: 12.50 × 6 = 75.00, while 'L' keeps
                        // 12.50. A null quantity multiplies by 1.
                        transItem.HaulBuyPrice = transItem.HaulBuyUnit == 'L' ? transItem.HaulBuyUnitPrice : Math.Round((transItem.HaulBuyUnitPrice ?? 0) * (transItem.Quantity ?? 1), decimalRounding, MidpointRounding.AwayFromZero);

                        // The sell side is the reverse test: only 'U' multiplies by quantity, and
                        // every other code keeps the unit price as the total.
                        transItem.HaulSellUnit = item.HaulierSellCode == null ? 'U' : (char)item.HaulierSellCode;
                        transItem.HaulSellPrice = transItem.HaulSellUnit == 'U' ? Math.Round((transItem.HaulSellUnitPrice ?? 0) * (transItem.Quantity ?? 1), decimalRounding, MidpointRounding.AwayFromZero) : transItem.HaulSellUnitPrice;

                        transItem.CHUnitPrice = item.SupplierBuy;
                        // Supplier buy cost is always per unit. Example: 4.20 × 6 = 25.20, and a
                        // missing cost gives 0.
                        transItem.CHBuyPrice = Math.Round((item.SupplierBuy ?? 0) * (transItem.Quantity ?? 1), decimalRounding, MidpointRounding.AwayFromZero);
                        if (item.RMCJob.Outlet != null && item.RMCJob.Outlet.Supplier != null)
                        {
                            transItem.CHSupplierCode = item.RMCJob.Outlet.Supplier.Code;
                            transItem.CHSupplierDescription = item.RMCJob.Outlet.Supplier.Name;
                        }

                        // Without a price record, the item counts as tax-inclusive when the job
                        // recorded no positive payment tax.
                        transItem.TaxInclusive = item.Price == null
                            ? ((item.RMCJob.PaymentTax == null) || item.RMCJob.PaymentTax <= 0.0m) : item.Price.InclusiveOfTax;
                        transItem.TaxCodeId = item.TaxCodeId;
                        transItem.TaxCode = item.TaxCode != null
                            ? item.TaxCode.Code : "";
                        transItem.Tax = 0.0m; //must be an item to get Quantity
                        transItem.TaxLiable = 0.0m;

                        var materialTaxInclusive = transItem.TaxInclusive ?? false;
                        if (item.TaxCode != null)
                        {
                            // A null or non-numeric materialtaxdecimalrounding means tax values
                            // are left unrounded.
                            var decimalPlaces = ExtensionMethods.ToNullInt32(SettingsHelper.LoadSetting("materialtaxdecimalrounding", dc));

                            transItem.TaxRate = FinanceHelper.GetTaxRate(null, item.TaxCode.Code, transNew.EventTimestamp ?? DateTime.Now, item.RMCJob.OutletId, dc);
                            if (transItem.TaxRate != null)
                            {
                                // TaxLiable is quantity times rate. Example: 6 × 2.5 = 15.0. A
                                // null quantity leaves it null.
                                transItem.TaxLiable = transItem.Quantity * transItem.TaxRate;

                                // Tax is charged only for tax-exclusive items on jobs that took
                                // payment tax; inclusive items keep Tax at 0 while TaxLiable is
                                // still set.
                                if (!materialTaxInclusive && item.RMCJob.PaymentTax > 0.0m)
                                {
                                    DateTime? overWeighbridge = item.WeighbridgeJobItem == null ? (DateTime?) null : item.WeighbridgeJobItem.Created;

                                    // A successful positive payment taken before the item was
                                    // weighed means tax was paid on the required quantity, so Tax
                                    // uses Qty. Otherwise it matches the liable amount on the
                                    // recorded quantity.
                                    if (item.RMCJob.Payments.Where(a =>
                                        !a.Deleted
                                        && (overWeighbridge == null || a.Created < overWeighbridge)
                                        && a.Value > 0
                                        && a.Success).Any())
                                    {
                                        transItem.Tax = item.Qty * transItem.TaxRate;
                                    }
                                    else 
                                    { 
                                        transItem.Tax = transItem.TaxLiable;
                                    }
                                }
                                if (decimalPlaces != null && transItem.Tax != null)
                                    transItem.Tax = Math.Round((decimal)transItem.Tax, (int)decimalPlaces, MidpointRounding.AwayFromZero);
                                if (decimalPlaces != null && transItem.TaxLiable != null)
                                    transItem.TaxLiable = Math.Round((decimal)transItem.TaxLiable, (int)decimalPlaces, MidpointRounding.AwayFromZero);
                            }
                        }

                        // This is the job item's product price times quantity plus tax and haulage
                        // sell; it is null if either price or quantity is null, which later steps
                        // treat as 0.
                        var lineTotal = item.ProductPrice * transItem.Quantity + (transItem.Tax ?? 0) + (transItem.HaulSellPrice ?? 0);

                        //Check Weighbridge Job Payment id Exists
                        var weighbridgeJobCreated = item.WeighbridgeJobItem == null
                            ? (DateTime?) null
                            : item.WeighbridgeJobItem.WeighbridgeJob.Created;

                        // Set when the job already has a positive, non-deleted payment from before
                        // the weighbridge job was created; this query does not filter on Success.
                        // Jobs never weighed ask PaymentHelper instead.
                        var sw = (weighbridgeJobCreated != null &&
                                  dc.Payments.Any(a => !a.Deleted &&
                                                       a.Value > 0 &&
                                                       a.RMCJobId == item.RMCJobId &&
                                                       a.Created < weighbridgeJobCreated.Value));

                        if (weighbridgeJobCreated == null)
                        {
                            sw = PaymentHelper.GetMaterialPaymentsExist(item.RMCJobId.Value, dc);
                        }

                        if (item.WeighbridgeJobItem != null)
                        {
                            transItem.PricePerUnitModifiedAtWeighbridge = item.WeighbridgeJobItem.PricePerUnitModifiedAtWeighbridge;
                            transItem.MinPrice = item.WeighbridgeJobItem.MinPrice;
                            transItem.MaxPrice = item.WeighbridgeJobItem.MaxPrice;
                            transItem.OriginalUnitPrice = item.WeighbridgeJobItem.OriginalUnitPrice;
                            // The weighbridge's chosen price record is carried through so the item
                            // links to the same price.
                            transItem.PriceId = item.WeighbridgeJobItem.PriceId == null
                                ? (long?) null
                                : (long?) item.WeighbridgeJobItem.PriceId;
                        }
                        else
                        {
                            transItem.PricePerUnitModifiedAtWeighbridge = false;
                        }

                        // Haulage-only items carry no product value: the unit and total price both
                        // equal the haulage sell price. Example: HaulSellPrice 75 gives UnitPrice
                        // 75 and TotalPrice 75.
                        if (haulageString.ToUpper() == "X"
                            && haulOnlyProduct != null)
                        {
                            transItem.ProductPrice = 0.0m;
                            transItem.UnitPrice = transItem.HaulSellPrice ?? 0;
                            transItem.TotalPrice = transItem.UnitPrice;
                            transItem.TotalProductPrice = 0.0m;
                        }
                        else
                        {
                            if (item.WeighbridgeJobItem != null && item.WeighbridgeJobItem.HaulagePartLoadFromPrice)
                            {
                                // Part-load pricing combines the weighbridge product price with
                                // the haulage unit sell price, using the weighbridge's buy-or-sell
                                // code; the total is then rounded to 2 places.
                                transItem.UnitPrice = PriceHelper.GetMaterialUnitPrice(ExtensionMethods.ToDefaultedString((object)item.WeighbridgeJobItem.ProductPriceBuyOrSell), item.WeighbridgeJobItem.ProductPrice.GetValueOrDefault(), transItem.HaulSellUnitPrice.GetValueOrDefault(), "", false);
                                transItem.TotalPrice = Math.Round((transItem.UnitPrice ?? 0) * (transItem.Quantity ?? 0), 2, MidpointRounding.AwayFromZero);
                            }
                            else
                            {
                                if (sw && item.WeighbridgeJobItem != null && item.WeighbridgeJobItem.WeighbridgeJob != null 
                                    && item.WeighbridgeJobItem.WeighbridgeJob.Type == (int)OperationJobType.Canteen)
                                {
                                    //for canteen get rates from item!
                                    transItem.UnitPrice = item.UnitPrice;
                                    transItem.ProductPrice = item.ProductPrice;
                                    // With lineTotal, subtracting haulage and tax leaves product
                                    // price times quantity, and the total adds them back. Example:
                                    // 10 × 5 + 20 haulage + 0 tax gives 50 product and 70 total.
                                    transItem.TotalProductPrice = Math.Round((lineTotal ?? 0) - ((transItem.HaulSellPrice ?? 0) + (transItem.Tax ?? 0)), decimalRounding, MidpointRounding.AwayFromZero);
                                    transItem.TotalPrice = Math.Round((transItem.TotalProductPrice ?? 0) + (transItem.HaulSellPrice ?? 0) + (transItem.Tax ?? 0), decimalRounding, MidpointRounding.AwayFromZero);
                                }
                                else if (sw && item.WeighbridgeJobItem == null && item.QtyRecorded != null && item.QtyRecorded != 0 && item.Qty != null && item.Qty != item.QtyRecorded)
                                {
                                    // When paid in advance and the delivered quantity differs from
                                    // the ordered one, the paid nett is spread over what was
                                    // delivered. Example: 300 paid for 8 recorded gives 37.50 per
                                    // unit and a total of 300.
                                    transItem.UnitPrice = Math.Round((item.RMCJob.PaymentNett ?? 0) / item.QtyRecorded.Value, 2, MidpointRounding.AwayFromZero);
                                    transItem.TotalPrice = item.RMCJob.PaymentNett;
                                    transItem.ProductPrice = transItem.UnitPrice;
                                }
                                else if (sw && item.RMCJob.MinMaxPriceAdjusted == false)
                                {
                                    // Already-paid jobs keep the paid nett total. Example: a total
                                    // of 125 over 3 recorded units gives 41.67 per unit, while
                                    // zero or missing recorded quantity keeps the item's stored
                                    // prices.
                                    transItem.TotalPrice = item.WeighbridgeJobItem != null ? item.WeighbridgeJobItem.NettTotal : item.Nett;

                                    if ((item.QtyRecorded != null) && (item.QtyRecorded.Value != 0))
                                    {
                                        transItem.UnitPrice = Math.Round((transItem.TotalPrice ?? 0) / item.QtyRecorded.Value, 2, MidpointRounding.AwayFromZero);
                                        transItem.ProductPrice = transItem.UnitPrice;
                                    }
                                    else
                                    {
                                        transItem.UnitPrice = item.UnitPrice;
                                        transItem.ProductPrice = item.ProductPrice;
                                    }
                                    transItem.TotalProductPrice = Math.Round((lineTotal ?? 0) - ((transItem.HaulSellPrice ?? 0) + (transItem.Tax ?? 0)), decimalRounding, MidpointRounding.AwayFromZero);
                                }
                                else
                                {
                                    transItem.ProductPrice = item.ProductPrice; //+ froms ale haulage - If we have haulage when linked to a job, we must deduct it.
                                    if (item.Price != null)
                                    {
                                        // The min check runs before the max check on the already
                                        // adjusted price. Example: 10 × 4 = 40 below a minimum of
                                        // 50 gives a ProductPrice of 12.50 and marks the item
                                        // adjusted.
                                        if (item.Price.MinPrice != null && (transItem.ProductPrice * transItem.Quantity) < item.Price.MinPrice)
                                        {
                                            transItem.ProductPrice = item.Price.MinPrice / transItem.Quantity;
                                            transItem.MinMaxPriceAdjusted = true;
                                        }
                                        if (item.Price.MaxPrice != null && (transItem.ProductPrice * transItem.Quantity) > item.Price.MaxPrice)
                                        {
                                            transItem.ProductPrice = item.Price.MaxPrice / transItem.Quantity;
                                            transItem.MinMaxPriceAdjusted = true;
                                        }
                                    }
                                    if (transItem.MinMaxPriceAdjusted)
                                    {
                                        // After a min or max adjustment, the unit price is
                                        // recomputed from the new product price and the haulage
                                        // sell unit price; otherwise the job item's unit price is
                                        // kept.
                                        transItem.UnitPrice = Math.Round(PriceHelper.GetMaterialUnitPrice(item.ProductPriceBuyOrSell.ToDefaultedString(),
                                            transItem.ProductPrice ?? 0.0m, transItem.HaulSellUnitPrice ?? 0, transItem.HaulSellUnit.ToDefaultedString(), false), decimalRounding, MidpointRounding.AwayFromZero);
                                    }
                                    else
                                    {
                                        transItem.UnitPrice = item.UnitPrice;
                                    }
                                    // Whole-load haulage makes the product total product price
                                    // times quantity; unit haulage is taken out of the unit-based
                                    // line instead.
                                    if (transItem.HaulSellUnit == 'L')
                                    {
                                        transItem.TotalProductPrice = Math.Round((lineTotal ?? 0) - ((transItem.HaulSellPrice ?? 0) + (transItem.Tax ?? 0)), decimalRounding, MidpointRounding.AwayFromZero);
                                    }
                                    else
                                    {
                                        var unitLinePrice = (transItem.UnitPrice ?? 0) * (transItem.Quantity ?? 0);

                                        // Example: a unit price of 30 × 5 = 150, minus 20 haulage,
                                        // gives 130; the total adds haulage and tax back, so 150
                                        // when tax is 0.
                                        transItem.TotalProductPrice = Math.Round(unitLinePrice - (transItem.HaulSellPrice ?? 0), decimalRounding, MidpointRounding.AwayFromZero);
                                    }
                                    transItem.TotalPrice = Math.Round((transItem.TotalProductPrice ?? 0) + (transItem.HaulSellPrice ?? 0) + (transItem.Tax ?? 0), decimalRounding, MidpointRounding.AwayFromZero);
                                }
                            }
                        }

                        //credit note check
                        if ((transItem.OutletType == "B"))
                        {
                            // Only Quantity and TotalPrice flip sign, before the item total is
                            // added to the header. Example: 5 units totalling 150 become −5 and
                            // −150, lowering the transaction total.
                            transItem.Quantity = transItem.Quantity * unitDecrement;
                            transItem.TotalPrice = transItem.TotalPrice * unitDecrement;
                        }

                        transItem.LoadingPoint = item.WeighbridgeJobItem != null ? (item.WeighbridgeJobItem.LoadingPoint != null ? item.WeighbridgeJobItem.LoadingPoint.Name : "") : "";
                        // The VAT code depends on the order address and the job item's product,
                        // not on a haulage-only replacement product.
                        transItem.VatCode = VATCodeHelper.VatCodeExemptChecker(item.RMCJob.RMCOrder.Address, item.Product, null);
                        transItem.VatRate = FinanceHelper.GetVatRate(null, transItem.VatCode, (transNew.EventTimestamp ?? DateTime.Now).Date, dc);
                        // The running header total starts from the transaction's existing
                        // TotalPrice, or 0 when it is null.
                        transNew.TotalPrice = (transNew.TotalPrice ?? 0) + (transItem.TotalPrice ?? 0);

                        // Matched items in update mode are already in the collection, so only new
                        // ones are added.
                        if (!updateMode || created)
                        {
                            transNew.TransactionItems.Add(transItem);
                        }
                    }
                }

                #region Create additional charge for material cost not covered by line item charges (Gypsum!)
                // Runs when either cash-job setting is on. invoicecreatecashjobfullpayment
                // defaults to true, so the check is on unless that setting is explicitly false.
                if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("invoicecreatecashjobbacspayment", dc), false) ||
                    SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("invoicecreatecashjobfullpayment", dc), true))
                {
                    // Example: a cash sale with 500 paid nett against a 420 transaction total
                    // creates a transaction with an override price of 80. A null total makes the
                    // comparison false and nothing is created.
                    if ((transNew.CashSale ?? false)
                            && rmcTicket.PaymentNett > 0
                            && rmcTicket.PaymentNett > transNew.TotalPrice)
                    {
                        var overrideTransId = new long?(rmcTicket.Id);
                        var overrideTransaction = EventType.RMCTicket;
                        var singleChargeType = SingleChargeType.RmcCash;
                        var override1 = new TransactionHelper.TransactionParamaters()
                        {
                            OverridePrice = rmcTicket.PaymentNett - transNew.TotalPrice,
                            OverrideNotes = "Transaction to cover additional rmc job cost",
                            AccountId = transNew.AccountId,
                            AddressId = transNew.AddressId,
                            OverrideEventTimestamp = rmcTicket.VehicleSchedule != null ? rmcTicket.VehicleSchedule.Date : rmcTicket.Date
                        };

                        // Passes the job id again as the event id with the cash single-charge
                        // type, so the extra transaction is tied to the same job.
                        TransactionHelper.CreateTransaction(overrideTransId, overrideTransaction, singleChargeType, override1, user, dc, dcImage);
                    }
                }
                #endregion

            }
        }

        /// <summary>
        /// Rebuilds the component rows of one transaction item from the job item's non-deleted
        /// sub-items, leaving out production-cost ones. A saved item (non-zero Id) first has its
        /// stored components logged and deleted.
        /// </summary>
        public static void GenerateTransItemComponents(RMCJobItem _rmcTicketItem, 
            TransactionItem tranItem, 
            Transaction transNew, 
            string user,
            ZalroniaDataContext dc)
        {
            // An Id of 0 means the item has not been saved, so there are no stored rows to remove.
            if(tranItem.Id != 0) {
                LogHelper.Log(LogAction.Delete,"TransactionItemComponents Deleted",null,null, tranItem.Id.ToString(), LogType.TransactionItemComponents, dc);
                // ExecuteCommand runs the delete against the database immediately, with the id
                // passed as a query parameter rather than concatenated.
                dc.ExecuteCommand("Delete From TransactionItemComponent Where TransactionItemId = {0}", tranItem.Id.ToString());
            }
            
            // Production-cost sub-items are left out, so only billable components appear on the
            // transaction.
            foreach (var rmcJobItemItem in _rmcTicketItem.RMCJobItemItems.Where(a => !a.Deleted && !a.IsProductionCost))
            {
                TransactionItemComponent component = new TransactionItemComponent
                {
                    Created = DateTime.Now,
                    CreatedBy = user,
                    Name = rmcJobItemItem.Product != null ? rmcJobItemItem.Product.Code : "",
                    Description = rmcJobItemItem.Product != null ? rmcJobItemItem.Product.Description : ""
                };

                // Example: QtyRecorded 2.5 with Qty 3 gives a Quantity of 2.5; a null recorded
                // value falls back to 3. The requested quantity is always the raw Qty.
                decimal? qty = rmcJobItemItem.QtyRecorded;
                component.Quantity = qty ?? rmcJobItemItem.Qty;
                // The same variable is reused for the recorded unit quantity, with the same
                // fallback to Qty.
                qty = rmcJobItemItem.QtyRecordedUnit;
                component.QuantityUnit = qty ?? rmcJobItemItem.Qty;
                component.QuantityUnitRequested = rmcJobItemItem.Qty;

                component.UnitOfSaleCode = rmcJobItemItem.UnitOfSale != null ? rmcJobItemItem.UnitOfSale.Code : "";
                component.UnitOfSaleDescription = rmcJobItemItem.UnitOfSale != null ? rmcJobItemItem.UnitOfSale.Description : "";

                // Without a loaded product the component keeps no product id and has empty name
                // and description.
                if (rmcJobItemItem.Product != null)
                    component.ProductId = rmcJobItemItem.Product.Id;

                // Added to the item's collection, so the component is saved together with its
                // item.
                tranItem.TransactionItemComponents.Add(component);
            }
        }
    }
}
