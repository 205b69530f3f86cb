/*
 * Builds a transaction from a weighbridge job. Create loads the non-deleted job by id and copies
 * its header data onto the supplied transaction: ticket numbers, times, account, haulier, address,
 * vehicle, driver, skip or material order details, area, zone and references. It then turns each
 * selected job item into a transaction item carrying weights, tax, pricing, VAT and licence data.
 * Settings read through SettingsHelper control the timestamp rules, SIC code, zone and area
 * overrides, rounding and purchase handling. After a fresh create, CreateWasteAnalysisComponents
 * rebuilds waste analysis components, and AssociateWeighbridgeWasteAnalyzerComponents can rerun
 * that step for an existing transaction; CaclCostBase wraps the product price lookup used for
 * self-billed haulage.
 */
using FenbeNia.Modules.Weighbridge;
using FenbeNia.Prices;
using FenbeNia.Lookups;
using Zalronia.Core;
using System;
using System.Collections.Generic;
using Zalronia.DataBase;
using System.Linq;
using Core = Zalronia.Core;

namespace FenbeNia.Transactions
{
    /// <summary>
    /// Static helpers that work against the passed data context and call inherited helpers such as
    /// AddAccountAddress, SetCollectionAddressValues and the component generators.
    /// </summary>
    public class TransactionWeighbridgeHelper : TransactionBase
    {

        /// <summary>
        /// Fills transNew in place and adds its items. Nothing but the first log entry happens when
        /// ticketId is null or no non-deleted job matches. updateMode reuses matching existing
        /// items instead of building new ones and skips the waste analysis rebuild. When paramaters
        /// is given, it can override the account, the address and which job items are used.
        /// </summary>
        public static void Create(bool updateMode, Transaction transNew, long? ticketId, Core.Transaction.EventType type, SingleChargeType schType, TransactionHelper.TransactionParamaters paramaters, bool extendedLogging, string user, ZalroniaDataContext dc)
        {
            // qty only seeds Quantity on a newly built item, and the loop later overwrites
            // Quantity with the job item's QtyUnits. rqty is the -1 multiplier that flips quantity
            // and total for outlets of type "B".
            decimal qty = 1;
            decimal rqty = -1;

            WeighbridgeJob weighbridgeTicket = null;
            if (ticketId.HasValue)
            {
                // SingleOrDefault matches by id and ignores deleted jobs. It throws if more than
                // one row matches, and a null result skips the whole body below.
                weighbridgeTicket = dc.WeighbridgeJobs.SingleOrDefault(a => a.Id == ticketId && a.Deleted == false);
                if (extendedLogging)
                {
                    // When extended logging is on, the P1 to P4 log entries mark progress through
                    // this method, each tagged with the ticket id.
                    FenbeNia.LoggedDataHelper.Log(LogAction.Create, string.Format("P1-Weighbridge Trans, ticketno {0}", ticketId), null, null, ticketId.ToString(), LogType.Information, dc, true);
                }
                if (weighbridgeTicket != null)
                {
                    // Both settings are read once here and used for every item in the loop.
                    // purchasingenabled (default false) decides whether a 'B' item becomes a
                    // purchase, and purchasingpositivevalues (default true) decides whether a
                    // purchase keeps the sign of its product price.
                    var purchasingEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("purchasingenabled", dc), false);
                    var purchasingSetNetValues = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("purchasingpositivevalues", dc), true);

                    transNew.WeighbridgeTicketId = weighbridgeTicket.Id;
                    transNew.TicketNo = weighbridgeTicket.TicketNo.ToString();
                    // The batch ticket number is the outlet's prefix followed by the job's batch
                    // number, so prefix "WB" and batch 42 give "WB42"; with no outlet the prefix
                    // is empty.
                    transNew.WeighbridgeBatchTicketNo = (weighbridgeTicket.Outlet != null ? weighbridgeTicket.Outlet.BatchTicketNoPreFix : "") + weighbridgeTicket.BatchTicketNo;

                    transNew.HasParsedThroughWeighbridge = true;

                    var acc = weighbridgeTicket.Account;

                    // An account id passed in paramaters replaces the job's account for the web,
                    // broker and account manager fields. If that lookup returns null, web and
                    // broker become false and the manager fields stay unset.
                    if (paramaters != null && paramaters.AccountId.HasValue)
                    {
                        acc = AccountHelper.GetAccountFromAccountId(paramaters.AccountId, dc);
                    }
                    transNew.WebEnabled = acc != null? acc.WebEnabled : false;
                    transNew.Broker = acc != null ? acc.Broker : false;
                    if (acc != null && acc.AccountManager != null)
                    {
                      
                        transNew.AccountManagerCode = acc.AccountManager.Code;
                        transNew.AccountManagerName = acc.AccountManager.Name;
                    }
                 
                    transNew.HaulierRef = weighbridgeTicket.HaulierRef;
                    transNew.CarrierId = weighbridgeTicket.CarrierIdOverride;
                    transNew.NotesWeighbridge = weighbridgeTicket.Notes;

                    // EventTimestamp is set in layers, and each later step wins. First comes the
                    // time on site, or the time off site when OutletHelper.IsOutletOut reports the
                    // outlet as out. Next the job Date for non-ferrous products when the setting
                    // allows, then OverrideDate, and finally the job Date if nothing has set it
                    // yet. Convert.ToDateTime throws FormatException when the stored time text
                    // cannot be parsed.
                    if (!string.IsNullOrEmpty(weighbridgeTicket.TimeOnSite))
                    {
                        if (!string.IsNullOrEmpty(weighbridgeTicket.TimeOffSite) && weighbridgeTicket.Outlet != null
                            && OutletHelper.IsOutletOut(weighbridgeTicket.Outlet.Code, dc))
                        {
                            transNew.EventTimestamp = Convert.ToDateTime(weighbridgeTicket.TimeOffSite);
                        }
                        else
                        {
                            transNew.EventTimestamp = Convert.ToDateTime(weighbridgeTicket.TimeOnSite);
                        }
                        transNew.TimeOnSite = weighbridgeTicket.TimeOnSite;
                    }

                    if (!string.IsNullOrEmpty(weighbridgeTicket.TimeOffSite))
                    {
                        transNew.TimeOffSite = weighbridgeTicket.TimeOffSite;
                    }

                    // Only the first non-deleted job item decides whether the non-ferrous
                    // timestamp rule applies to the whole transaction.
                    var jItem = weighbridgeTicket.WeighbridgeJobItems.FirstOrDefault(a => !a.Deleted);
                    if (jItem != null && jItem.ProductId.HasValue && ProductHelper.IsProductNonFerrous(jItem.ProductId, dc))
                    {
                        var useWeighSetting =
                            SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbusetimeonsitefornonferrousproducts", dc), true);
                        if (useWeighSetting)
                        {
                            transNew.EventTimestamp = weighbridgeTicket.Date;
                        }
                    }

                    // OverrideDate is applied after the time-on-site and non-ferrous steps, so it
                    // takes precedence over both.
                    if (weighbridgeTicket.OverrideDate != null)
                    {
                        transNew.EventTimestamp = weighbridgeTicket.OverrideDate;
                    }

                    // This fallback only fills a timestamp that is still empty, so any value
                    // already on transNew is kept.
                    if (!transNew.EventTimestamp.HasValue)
                    {
                        transNew.EventTimestamp = weighbridgeTicket.Date;
                    }

                    //Add on haulier details.
                    if (weighbridgeTicket.HualierId.HasValue)
                    {
                        // Haulier fields are copied only when the supplier lookup finds a record.
                        // A null SupplierSelfBill counts as not self-billed, and that flag later
                        // decides whether haulage buy prices are recalculated for each item.
                        var sup = SupplierHelper.GetHaulierFromId(weighbridgeTicket.HualierId.Value, dc);
                        if (sup != null)
                        {
                            transNew.HaulierId = sup.Id;
                            transNew.HaulierCode = sup.Code;
                            transNew.HaulierName = sup.Name;
                            transNew.HaulierSelfBilled = sup.SupplierSelfBill ?? false;
                        }
                    }

                    int? internalAccountId = null;

                    // Type must have a value, because .Value throws InvalidOperationException on
                    // null. Inbound, outbound and transfer jobs use the outlet's internal account
                    // from WeighbridgeInternalAccountHelper, while kitchen arisings, collections
                    // and purchasing jobs use the job's own account. Any other type leaves the id
                    // null unless paramaters supplies one.
                    switch (weighbridgeTicket.Type.Value)
                    {
                        case (int)OperationJobType.Inbound:
                        case (int)OperationJobType.Outbound:
                        case (int)OperationJobType.Transfer:
                            internalAccountId = WeighbridgeInternalAccountHelper.GetInternalAccount(weighbridgeTicket.Outlet, dc);
                            break;

                        case (int)OperationJobType.KitchenArisings:
                        case (int)OperationJobType.Collections:
                        case (int)OperationJobType.Purchasing:
                            internalAccountId = weighbridgeTicket.AccountId;
                            break;
                    }


                    //INITIALISE OUR WORK ADDRESS AS PROVIDED
                    var usesIcCode = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbshowanduseweighbridgesiccode", dc), false);
                    Account acAccount = null;
                    // The address starts as the job's own address and text fields. The block below
                    // can swap in a different address record, and these values then feed
                    // SetCollectionAddressValues and the SIC code choice.
                    var workingAddress = weighbridgeTicket.Address;

                    string addressNo = weighbridgeTicket.AddressNo;
                    string addressName = weighbridgeTicket.AddressName;
                    string addressLine1 = weighbridgeTicket.Address1;
                    string addressLine2 = weighbridgeTicket.Address2;
                    string addressLine3 = weighbridgeTicket.Address3;
                    string addressLine4 = weighbridgeTicket.Address4;
                    string postCode = weighbridgeTicket.Postcode;

                    if (paramaters != null)
                    {
                        if (paramaters.AccountId.HasValue)
                        {
                            // A caller-supplied account id overrides whatever the job type chose
                            // above.
                            internalAccountId = paramaters.AccountId;
                        }

                        if (paramaters.AddressId.HasValue)
                        {
                            // If the address lookup returns null, workingAddress becomes null
                            // while the text fields keep the job's values, so the SIC code,
                            // address id and address type passed on later are empty or null. The
                            // record's Town is carried into the fourth address line.
                            workingAddress = AddressHelper.GetAddressFromAddressId(paramaters.AddressId.Value, dc);
                            if (workingAddress != null)
                            {
                                addressNo = workingAddress.AddressNo;
                                addressName = workingAddress.AddressNo;
                                addressLine1 = workingAddress.Line1;
                                addressLine2 = workingAddress.Line2;
                                addressLine3 = workingAddress.Line3;
                                addressLine4 = workingAddress.Town;
                                postCode = workingAddress.Postcode;
                            }
                        }
                    }

                    // SIC code precedence: the job's own code when the
                    // wbshowanduseweighbridgesiccode setting is on and the job has one, otherwise
                    // the working address's code, otherwise an empty string.
                    transNew.SicCode = (usesIcCode && weighbridgeTicket.SicCode != null)
                        ? weighbridgeTicket.SicCode.Code
                        : ((workingAddress != null && workingAddress.SicCode != null) ? workingAddress.SicCode.Code : "");

                    // Account and collection address details are written only when an account id
                    // was resolved. With none, acAccount stays null, so CreateInvoice later
                    // depends on TTBC alone and material repricing gets no account data.
                    if (internalAccountId != null)
                    {
                        acAccount = AccountHelper.GetAccountFromAccountIdIncludeDeleted(internalAccountId.Value, dc);
                        TransactionBase.AddAccountAddress(transNew, acAccount, workingAddress != null ? workingAddress.Id : (int?)null, dc);
                        SetCollectionAddressValues(transNew, workingAddress != null ? workingAddress.Id : (int?)null, addressNo,
                        addressName, addressLine1, addressLine2,
                            addressLine3, addressLine4,
                            "", postCode, workingAddress != null ? (workingAddress.AddressType != null ? workingAddress.AddressType.Code : "") : "", workingAddress == null? null : workingAddress.AddressTypeId);

                        if (workingAddress != null)
                        {
                            // The report group id is copied as it is, while its code and
                            // description fall back to empty strings when the address has no
                            // group.
                            transNew.AddressReportGroupId = workingAddress.AddressReportGroupId;
                            transNew.AddressReportGroupCode = workingAddress.AddressReportGroup == null ? "" : workingAddress.AddressReportGroup.Code;
                            transNew.AddressReportGroupDescription = workingAddress.AddressReportGroup == null ? "" : workingAddress.AddressReportGroup.Description;
                        }
                    }

                    // An empty consignment note number is stored as null rather than as an empty
                    // string.
                    transNew.ConsignmentNoteCode = string.IsNullOrEmpty(weighbridgeTicket.ConsignmentNoteNumber) ? null : weighbridgeTicket.ConsignmentNoteNumber;

                    // Area, zone and analysis values are gathered from whichever source the branch
                    // below picks (skip order, material order or the job itself), and are then
                    // copied onto every transaction item.
                    int? areaId = null;
                    var areaCode = "";
                    var areaDesc = "";
                    int? zoneId = null;
                    var zoneCode = "";
                    var zoneDesc = "";
                    string analyst1 = "";
                    string analyst2 = "";
                    string analyst3 = "";

                    // Check over vehicle
                    if (!string.IsNullOrWhiteSpace(weighbridgeTicket.VehicleOverride))
                    {
                        // A non-blank vehicle override wins over the linked vehicle's
                        // registration. The skip and material branches below fill VehicleReg from
                        // the scheduled vehicle only when both are blank.
                        transNew.VehicleReg = weighbridgeTicket.VehicleOverride;
                    }
                    else if (weighbridgeTicket.Vehicle != null)
                    {
                        transNew.VehicleReg = weighbridgeTicket.Vehicle.Registration;
                    }

                    // A skip job takes priority over a material job. A job with neither uses its
                    // own driver, area, zone, order reference and contact fields.
                    if (weighbridgeTicket.SkipJobId != null)
                    {
                        // Skips only infomation
                        transNew.SkipTicketId = weighbridgeTicket.SkipJobId;
                        // Convert.ToInt64 throws if the skip job's ticket number cannot be
                        // converted to a long.
                        transNew.SkipTicketNo = Convert.ToInt64(weighbridgeTicket.SkipJob.TicketNo);
                        transNew.SmallNotes = weighbridgeTicket.SkipJob.ShortNotes;
                        transNew.Notes = weighbridgeTicket.SkipJob.Notes;
                        transNew.Directions = weighbridgeTicket.SkipJob.Directions;

                        // Check over vehicle
                        if (string.IsNullOrWhiteSpace(transNew.VehicleReg) &&
                            weighbridgeTicket.SkipJob.VehicleSchedule != null &&
                            weighbridgeTicket.SkipJob.VehicleSchedule.Vehicle != null)
                        {
                            transNew.VehicleReg = weighbridgeTicket.SkipJob.VehicleSchedule.Vehicle.Registration;
                        }

                        // Driver precedence: the job's driver record, then the skip job's own
                        // driver text, then the default driver of the vehicle on the skip job's
                        // schedule, otherwise an empty string. A null id anywhere along the
                        // schedule path ends the chain with an empty string.
                        transNew.VehicleDriver = weighbridgeTicket.Driver != null
                            ? weighbridgeTicket.Driver.Name
                            : (weighbridgeTicket.SkipJob.Driver != null
                                ? weighbridgeTicket.SkipJob.Driver
                                : (weighbridgeTicket.SkipJob.VehicleScheduleId == null
                                    ? ""
                                    : (weighbridgeTicket.SkipJob.VehicleSchedule.VehicleId == null
                                        ? ""
                                        : (weighbridgeTicket.SkipJob.VehicleSchedule.Vehicle.DefaultDriverId == null
                                            ? ""
                                            : (weighbridgeTicket.SkipJob.VehicleSchedule.Vehicle.Driver.Name)))));

                        transNew.CashSale = weighbridgeTicket.SkipJob.SkipOrder.CashSale;
                        transNew.ContactName = weighbridgeTicket.SkipJob.SkipOrder.ContactName;
                        transNew.ContactTel = weighbridgeTicket.SkipJob.SkipOrder.ContactTel;
                        transNew.CustomerOrderNo = weighbridgeTicket.SkipJob.CustOrderNo;
                        transNew.ContractOrderNo = weighbridgeTicket.SkipJob.SkipOrder.OrderNo.ToString();
                        transNew.ThirdPartyContractNo = weighbridgeTicket.SkipJob.SkipOrder.ThirdPartyContractNo;
                        transNew.ContactEmail = weighbridgeTicket.SkipJob.SkipOrder.ContactEmail;

                        // Area and zone come from the skip order, with code and description left
                        // empty when the order has no area or zone id.
                        areaId = weighbridgeTicket.SkipJob.SkipOrder.AreaId;
                        areaCode = weighbridgeTicket.SkipJob.SkipOrder.AreaId != null
                            ? weighbridgeTicket.SkipJob.SkipOrder.AreaCode.Code
                            : "";
                        areaDesc = weighbridgeTicket.SkipJob.SkipOrder.AreaId != null
                            ? weighbridgeTicket.SkipJob.SkipOrder.AreaCode.Description
                            : "";
                        zoneId = weighbridgeTicket.SkipJob.SkipOrder.ZoneId;
                        zoneCode = weighbridgeTicket.SkipJob.SkipOrder.ZoneId != null
                            ? weighbridgeTicket.SkipJob.SkipOrder.Zone.Code
                            : "";
                        zoneDesc = weighbridgeTicket.SkipJob.SkipOrder.ZoneId != null
                            ? weighbridgeTicket.SkipJob.SkipOrder.Zone.Description
                            : "";
                        analyst1 = weighbridgeTicket.SkipJob.Analysis1;
                        analyst2 = weighbridgeTicket.SkipJob.Analysis2;
                        analyst3 = weighbridgeTicket.SkipJob.Analysis3;
                        transNew.SalesRepId = weighbridgeTicket.SkipJob.SkipOrder.RepId;
                        transNew.SalesRepCode = weighbridgeTicket.SkipJob.SkipOrder.SalesRep != null
                            ? weighbridgeTicket.SkipJob.SkipOrder.SalesRep.Code
                            : "";
                        transNew.SalesRepName = weighbridgeTicket.SkipJob.SkipOrder.SalesRep != null
                            ? weighbridgeTicket.SkipJob.SkipOrder.SalesRep.Name
                            : "";
                        transNew.TimeRequired = weighbridgeTicket.SkipJob.Time;
                    }
                    else if (weighbridgeTicket.MaterialJobId != null)
                    {
                        // Material jobs set Directions to empty and take vehicle, driver, area,
                        // sales rep, tipping and contact data from the material job and its order.
                        // Zone keeps its empty defaults here unless the zone setting below
                        // overrides it.
                        transNew.MaterialTicketId = weighbridgeTicket.MaterialJobId;
                        transNew.Directions = "";

                        // Check over vehicle
                        if (string.IsNullOrWhiteSpace(transNew.VehicleReg) &&
                            weighbridgeTicket.MaterialJob.VehicleSchedule != null &&
                            weighbridgeTicket.MaterialJob.VehicleSchedule.Vehicle != null)
                        {
                            transNew.VehicleReg = weighbridgeTicket.MaterialJob.VehicleSchedule.Vehicle.Registration;
                        }

                        // Same driver chain as for skips, except that the material job has no
                        // driver text of its own to fall back on.
                        transNew.VehicleDriver = weighbridgeTicket.Driver != null
                            ? weighbridgeTicket.Driver.Name
                            : (weighbridgeTicket.MaterialJob.VehicleScheduleId == null
                                ? ""
                                : (weighbridgeTicket.MaterialJob.VehicleSchedule.VehicleId == null
                                    ? ""
                                    : (weighbridgeTicket.MaterialJob.VehicleSchedule.Vehicle.DefaultDriverId == null
                                        ? ""
                                        : (weighbridgeTicket.MaterialJob.VehicleSchedule.Vehicle.Driver.Name))));

                        // A customer order reference typed on the weighbridge job wins over the
                        // material job's order number.
                        transNew.CustomerOrderNo = !string.IsNullOrEmpty(weighbridgeTicket.CustomerOrderRef) ? weighbridgeTicket.CustomerOrderRef : weighbridgeTicket.MaterialJob.CustOrderNo;

                        transNew.ContractOrderNo = weighbridgeTicket.MaterialJob.MaterialOrder.OrderNo.ToString();
                        areaId = weighbridgeTicket.MaterialJob.MaterialOrder.AreaId;
                        areaCode = weighbridgeTicket.MaterialJob.MaterialOrder.AreaId != null
                            ? weighbridgeTicket.MaterialJob.MaterialOrder.AreaCode.Code
                            : "";
                        areaDesc = weighbridgeTicket.MaterialJob.MaterialOrder.AreaId != null
                            ? weighbridgeTicket.MaterialJob.MaterialOrder.AreaCode.Description
                            : "";
                        analyst1 = weighbridgeTicket.MaterialJob.Analysis1;
                        analyst2 = weighbridgeTicket.MaterialJob.Analysis2;
                        analyst3 = weighbridgeTicket.MaterialJob.Analysis3;
                        transNew.SalesRepId = weighbridgeTicket.MaterialJob.MaterialOrder.RepId;
                        transNew.SalesRepCode = weighbridgeTicket.MaterialJob.MaterialOrder.SalesRep != null
                            ? weighbridgeTicket.MaterialJob.MaterialOrder.SalesRep.Code
                            : "";
                        transNew.SalesRepName = weighbridgeTicket.MaterialJob.MaterialOrder.SalesRep != null
                            ? weighbridgeTicket.MaterialJob.MaterialOrder.SalesRep.Name
                            : "";
                        transNew.TippTicketNo = weighbridgeTicket.MaterialJob.TippTicketNo;
                        transNew.TipOutletId = weighbridgeTicket.MaterialJob.TippOutletId;
                        // The tip outlet code is read from Outlet1 only when TippOutletId is set;
                        // otherwise it is empty.
                        transNew.TipOutletCode = weighbridgeTicket.MaterialJob.TippOutletId != null
                            ? weighbridgeTicket.MaterialJob.Outlet1.Code
                            : "";
                        transNew.ContactName = weighbridgeTicket.MaterialJob.MaterialOrder.ContactName;
                        transNew.ContactTel = weighbridgeTicket.MaterialJob.MaterialOrder.ContactTel;
                        transNew.ContactEmail = weighbridgeTicket.MaterialJob.MaterialOrder.ContactEmail;
                        transNew.TimeRequired = weighbridgeTicket.MaterialJob.Time;
                        transNew.ThirdPartyContractNo = weighbridgeTicket.MaterialJob.MaterialOrder.ThirdPartyContractNo;
                    }
                    else
                    {
                        // Without a skip or material job, the driver name comes from the Driver
                        // record when DriverId is set, otherwise from the free-text
                        // DriverOverride.
                        transNew.VehicleDriver = weighbridgeTicket.DriverId != null
                            ? weighbridgeTicket.Driver.Name
                            : weighbridgeTicket.DriverOverride;
                        areaId = weighbridgeTicket.AreaId;
                        areaCode = weighbridgeTicket.AreaId != null ? weighbridgeTicket.AreaCode.Code : "";
                        areaDesc = weighbridgeTicket.AreaId != null
                            ? weighbridgeTicket.AreaCode.Description
                            : "";
                        zoneId = weighbridgeTicket.ZoneId;
                        zoneCode = weighbridgeTicket.ZoneId != null ? weighbridgeTicket.Zone.Code : "";
                        zoneDesc = weighbridgeTicket.ZoneId != null ? weighbridgeTicket.Zone.Description : "";

                        transNew.CustomerOrderNo = weighbridgeTicket.CustomerOrderRef;
                        transNew.CashSale = weighbridgeTicket.CashSale;
                        transNew.ContactName = weighbridgeTicket.ContactName;
                        transNew.ContactTel = weighbridgeTicket.ContactTel;
                        transNew.ContactEmail = weighbridgeTicket.ContactEmail;

                        // Sales rep fields come from the job's own address, not the working
                        // address chosen above, and stay unset when the job has no address.
                        if (weighbridgeTicket.Address != null)
                        {
                            transNew.SalesRepId = weighbridgeTicket.Address.SalesRepId;
                            transNew.SalesRepCode = weighbridgeTicket.Address.SalesRep != null ? weighbridgeTicket.Address.SalesRep.Code : "";
                            transNew.SalesRepName = weighbridgeTicket.Address.SalesRep != null ? weighbridgeTicket.Address.SalesRep.Name : "";
                        }
                     
                    }

                    // The outlet's third party contract number is used only when the order data
                    // left the field blank.
                    if (string.IsNullOrWhiteSpace(transNew.ThirdPartyContractNo))
                    {
                        transNew.ThirdPartyContractNo = weighbridgeTicket.Outlet != null ? weighbridgeTicket.Outlet.ThirdPartyContractNo : "";
                    }

                    // Has zone be overridden on this ticket
                    if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbuseweighbridgezoneontransaction", dc), false) && weighbridgeTicket != null && weighbridgeTicket.Zone != null)
                    {
                        // With wbuseweighbridgezoneontransaction on and a zone on the job, the
                        // job's zone replaces whatever the skip or material order supplied. The
                        // area setting below works the same way for areas.
                        zoneId = weighbridgeTicket.ZoneId;
                        zoneCode = weighbridgeTicket.ZoneId != null ? weighbridgeTicket.Zone.Code : "";
                        zoneDesc = weighbridgeTicket.ZoneId != null ? weighbridgeTicket.Zone.Description : "";
                    }

                    // Has area been overridden on this ticket
                    if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbuseweighbridgeareaontransaction", dc), false) && weighbridgeTicket != null && weighbridgeTicket.AreaCode != null)
                    {
                        areaId = weighbridgeTicket.AreaId;
                        areaCode = weighbridgeTicket.AreaId != null ? weighbridgeTicket.AreaCode.Code : "";
                        areaDesc = weighbridgeTicket.AreaId != null ? weighbridgeTicket.AreaCode.Description : "";
                    }

                    // Runs after every vehicle assignment above, so the id matches the final
                    // registration text.
                    transNew.VehicleId = VehicleHelper.GetVehicleIdFromCode(transNew.VehicleReg, dc);

                    // Signatures from the job fill only empty slots, so a signature already on the
                    // transaction, as in update mode, is kept.
                    if (transNew.FromEmployeeSignature == null && weighbridgeTicket.OperatorSignature != null)
                    {
                        transNew.FromEmployeeSignature = weighbridgeTicket.OperatorSignature;
                        transNew.FromEmployeeSignatureSignedBy = weighbridgeTicket.OperatorSignatureName;
                    }

                    if (transNew.FromOtherSignature == null && weighbridgeTicket.DriverSignature != null)
                    {
                        transNew.FromOtherSignature = weighbridgeTicket.DriverSignature;
                        transNew.FromOtherSignatureSignedBy = weighbridgeTicket.DriverSignatureName;
                    }

                    if (!string.IsNullOrEmpty(weighbridgeTicket.WasteInConfirmationProductIds))
                    {
                        // WasteInConfirmationProductIds is a string of product ids that
                        // ProductHelper turns into product codes.
                        transNew.WeighbridgeWasteInConfirmationCodes = ProductHelper.GetProductCodesFromIdString(weighbridgeTicket.WasteInConfirmationProductIds, dc);
                    }

                    transNew.ExternalRef1 = weighbridgeTicket.ExternalRef1;
                    transNew.ExternalRef2 = weighbridgeTicket.ExternalRef2;
                    transNew.ExternalRef3 = weighbridgeTicket.ExternalRef3;
                    transNew.ExternalRef4 = weighbridgeTicket.ExternalRef4;
                    transNew.ExternalRef5 = weighbridgeTicket.ExternalRef5;

                    // The project phase lookup needs both an address id and a timestamp, so it has
                    // to follow the timestamp and address steps above. It takes the phase that
                    // applies to the address on that date.
                    if (transNew.AddressId.HasValue && transNew.EventTimestamp.HasValue)
                    {
                        var projectPhase = ProjectPhaseHelper.Get_AddressProjectPhase_ForDate(transNew.AddressId.Value, transNew.EventTimestamp.Value, dc);
                        if (projectPhase != null)
                        {
                            transNew.ProjectPhaseId = projectPhase.Id;
                            transNew.ProjectPhaseCode = projectPhase.Code;
                            transNew.ProjectPhaseDescription = projectPhase.Description;
                            transNew.ProjectPhaseSmartWasteId = projectPhase.SmartWasteProjectPhaseId;
                        }
                    }

                    if (extendedLogging)
                    {
                        FenbeNia.LoggedDataHelper.Log(LogAction.Create, string.Format("P2-Weighbridge Trans, ticketno {0}", ticketId), null, null, ticketId.ToString(), LogType.Information, dc, true);
                    }

                    //new code to deal with decimal rounding against setting
                    int decimalsAgainst = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("transactiondecimalagainstcalcs", dc), 2);

                    //SORT OUT MULTIPLE ITEM BIT
                    var jobItems = weighbridgeTicket.WeighbridgeJobItems.Where(a => a.Deleted == false && a.Product != null && a.Product.Code != "PARTLOAD" && (paramaters != null && paramaters.WeighbridgeJobItemIds.Any() ? paramaters.WeighbridgeJobItemIds.Contains(a.Id) : true)).ToList();

                    // jobItems keeps non-deleted items whose product is present and whose product
                    // code is not "PARTLOAD"; when paramaters lists any job item ids, only those
                    // items are kept. Each kept item becomes one transaction item. decimalsAgainst
                    // (setting transactiondecimalagainstcalcs, default 2) sets the rounding of
                    // haulage and total prices in this loop, always with
                    // MidpointRounding.AwayFromZero, so 12.345 becomes 12.35 and -12.345 becomes
                    // -12.35.
                    foreach (var item in jobItems)
                    {
                        // A job item priced 'B' is a purchase when purchasing is enabled. With
                        // purchasing disabled it is flagged instead as a weigh-only item with no
                        // purchase.
                        var purchase = item.ProductPriceBuyOrSell == 'B' & purchasingEnabled;
                        var t1HasNoPurchase = item.ProductPriceBuyOrSell == 'B' && !purchasingEnabled;
                        TransactionItem transactionItem = null;

                        // In update mode, the existing non-deleted item for the same product with
                        // EventItemTypeId 0 is reused. Otherwise a new item is built with quantity
                        // 1, the given user and the current time.
                        if (updateMode)
                        {
                            transactionItem = transNew.TransactionItems.FirstOrDefault(a => a.ProductId == item.ProductId && a.Deleted == false && a.EventItemTypeId == 0);
                        }

                        if (transactionItem == null)
                        {
                            transactionItem = new TransactionItem { TransactionId = transNew.Id, Created = DateTime.Now, CreatedBy = user, Quantity = qty, EventItemTypeId = 0 };
                        }

                        if (t1HasNoPurchase)
                        {
                            transactionItem.EventItemTypeId = 8; //Weigh no purchase
                        }

                        // TBC comes from the job's TTBC flag. A TBC job never creates an invoice;
                        // otherwise the account's CreateInvoices setting decides, and with no
                        // account the answer is true.
                        transactionItem.TBC = item.WeighbridgeJob.TTBC;
                        transactionItem.CreateInvoice = !item.WeighbridgeJob.TTBC && (acAccount == null ? true : acAccount.CreateInvoices);

                        Company com;
                        if (item.WeighbridgeJob != null)
                        {
                            // The company is resolved for each job item by WeighbridgeHelper and
                            // left untouched when none is found.
                            com = WeighbridgeHelper.GetCompanyCodeForJobItem(item, dc);
                            if (com != null)
                            {
                                transactionItem.CompanyId = com.Id;
                                transactionItem.CompanyCode = com.CompanyCode;
                            }
                        }

                        transactionItem.ProductCode = item.ProductId != null ? item.Product.Code : "";
                        transactionItem.ProductDescription = item.ProductId != null ? item.Product.Description : "";
                        transactionItem.IsNonFerrous = item.Product != null ?  item.Product.NonFerrous : false;

                        // RMC fields are filled first, and the product fields that follow do not
                        // touch them.
                        CheckForRMCElements(transNew, transactionItem, item, user, dc);

                        // ContainerId names a product that holds this item; its code and
                        // description are copied when that product exists and is not deleted.
                        Product parentProduct = dc.Products.Where(a => a.Id == item.ContainerId && a.Deleted == false).FirstOrDefault();
                        if (parentProduct != null)
                        {
                            transactionItem.ContainedInProductCode = parentProduct.Code;
                            transactionItem.ContainedInProductDescription = parentProduct.Description;
                        }

                        transactionItem.ProductCapacity = item.ProductId == null ? null : item.Product.Capacity;
                        transactionItem.ProductId = item.ProductId;
                        transactionItem.SingleInvoiceType = item.ProductId == null ? false : item.Product.SingleInvoiceType;
                        transactionItem.ProductGroupCode = item.Product != null ? (item.Product.ProductType != null ? item.Product.ProductType.Code : "") : "";
                        transactionItem.ProductGroupDesc = item.Product != null ? (item.Product.ProductType != null ? item.Product.ProductType.Description : "") : "";
                        transactionItem.ProductGroupId = item.Product == null ? null : item.Product.ProductTypeId;

                        transactionItem.PenCode = item.Pen != null ? item.Pen.Code : null;
                        transactionItem.PenDescription = item.Pen != null ? item.Pen.Description : null;
                        transactionItem.BayId = item.BayId;
                        // Outlet data always comes from the job, so every item shares it. An
                        // outlet type of "B" later reverses the sign of quantity and total.
                        transactionItem.OutletId = weighbridgeTicket.OutletId;
                        transactionItem.OutletCode = weighbridgeTicket.OutletId != null ? weighbridgeTicket.Outlet.Code : "";
                        transactionItem.Outlet = weighbridgeTicket.OutletId != null ? weighbridgeTicket.Outlet.Name : "";
                        transactionItem.OutletType = weighbridgeTicket.OutletId != null ? weighbridgeTicket.Outlet.Type : "";

                        if (weighbridgeTicket.Outlet != null)
                        {
                            transactionItem.LocationId = weighbridgeTicket.Outlet.LocationId;
                            transactionItem.LocationCode = weighbridgeTicket.Outlet.Location != null ? weighbridgeTicket.Outlet.Location.Code : "";
                            transactionItem.LocationDescription = weighbridgeTicket.Outlet.Location != null ? weighbridgeTicket.Outlet.Location.Description : "";

                            transactionItem.ActivityId = weighbridgeTicket.Outlet.ActivityId;
                            transactionItem.ActivityCode = weighbridgeTicket.Outlet.ActivityCode != null ? weighbridgeTicket.Outlet.ActivityCode.Code : "";
                            transactionItem.ActivityDescription = weighbridgeTicket.Outlet.ActivityCode != null ? weighbridgeTicket.Outlet.ActivityCode.Description : "";
                        }

                        transactionItem.UnitOfSaleCode = item.UnitId != null ? item.UnitOfSale.Code : "";
                        transactionItem.UnitOfSaleDescription = item.UnitId != null ? item.UnitOfSale.Description : "";


                        // The area, zone and analysis values gathered above are the same on every
                        // item of this job.
                        transactionItem.AreaId = areaId;
                        transactionItem.AreaCode = areaCode;
                        transactionItem.AreaDescription = areaDesc;
                        transactionItem.ZoneId = zoneId;
                        transactionItem.ZoneCode = zoneCode;
                        transactionItem.ZoneDescription = zoneDesc;
                        transactionItem.EWCCode = item.EWCCode != null ? item.EWCCode.Code : "";

                        // For a non-ferrous product that has its own EWC code, that code replaces
                        // the job item's EWC code.
                        if (item.Product != null && item.Product.NonFerrous && item.Product.EWCCode != null)
                        {
                            transactionItem.EWCCode = item.Product.EWCCode != null ? item.Product.EWCCode.Code : "";
                        }

                        transactionItem.Analysis1 = analyst1;
                        transactionItem.Analysis2 = analyst2;
                        transactionItem.Analysis3 = analyst3;
                        // Haulage totals are rounded to decimalsAgainst places with a null cost
                        // counted as 0, while the unit prices are copied unrounded.
                        transactionItem.HaulBuyPrice = Math.Round((item.HaulCost ?? 0), decimalsAgainst, MidpointRounding.AwayFromZero);
                        transactionItem.HaulBuyUnitPrice = item.HaulUnitCost;
                        transactionItem.HaulSellPrice = Math.Round((item.HaulSell ?? 0), decimalsAgainst, MidpointRounding.AwayFromZero);
                        transactionItem.HaulSellUnitPrice = item.HaulUnitSell;
                        transactionItem.MinPrice = item.MinPrice;
                        transactionItem.MaxPrice = item.MaxPrice;
                        transactionItem.OriginalUnitPrice = item.OriginalUnitPrice;
                        transactionItem.PriceId = item.PriceId != null ? (long?)item.PriceId : null;
                        transactionItem.PricePerUnitModifiedAtWeighbridge = item.PricePerUnitModifiedAtWeighbridge;

                        if (extendedLogging)
                        {
                            FenbeNia.LoggedDataHelper.Log(LogAction.Create, string.Format("P3-Weighbridge Trans, ticketno {0}", ticketId), null, null, ticketId.ToString(), LogType.Information, dc, true);
                        }
                        //Haulage and Supplier Haulage starts
                        if (transNew.HaulierSelfBilled)
                        {
                            // For a self-billed haulier the haulage buy price is recalculated.
                            // CaclCostBase prices the product with withAccount false, so the
                            // account is left out of the lookup; CashSale picks the cash or
                            // account price, and the haulage helper turns that into a buy price.
                            // For example, HaulageBuy 4.50 with 3 units gives HaulBuyUnitPrice
                            // 4.50 and HaulBuyPrice 13.50. If no haulage result comes back, the
                            // rounded job item values above stay.
                            transactionItem.HaulBuyUnit = 'U';
                            transactionItem.CreateInvoiceSelfBill = true;
                            var outletSupplierId = OutletHelper.GetOutletSupplierIdFromCode(transactionItem.OutletCode, dc);
                            int? haulierId = SupplierHelper.GetHaulierIdFromCode(transNew.HaulierCode, dc);
                            //calc the sell
                            PriceHelper.PriceResult Result = CaclCostBase(transactionItem.ProductId, item.UnitId, weighbridgeTicket.OutletId, outletSupplierId, zoneId, transNew.AccountId, transNew.AddressId, false, false, item.QtyUnits, dc);
                            var priceToUse = ((transNew.CashSale.HasValue ? transNew.CashSale.Value : false)) ? Result.PriceCash : Result.PriceAccount;

                            if (transactionItem.ProductId != null)
                            {
                                // Runs only when a product id is set, because the haulage helper
                                // takes a non-null product id.
                                HaulageHelper.HaulagePriceResult haulierBuyPrice = HaulageHelper.CalculateHaulageSellPrice(Result, transNew.AddressId, transactionItem.ProductId.Value, transactionItem.OutletId, transactionItem.ZoneId, haulierId, 20, item.QtyUnits ?? 0, (priceToUse ?? 0), (char?)null, (char?)null, "", "", dc);
                                if (haulierBuyPrice != null)
                                {
                                    transactionItem.HaulBuyUnitPrice = haulierBuyPrice.HaulageBuy ?? 0;
                                    transactionItem.HaulBuyPrice = Math.Round((haulierBuyPrice.HaulageBuy ?? 0) * (item.QtyUnits ?? 0), decimalsAgainst, MidpointRounding.AwayFromZero);
                                }
                            }
                        }
                        //Haulage and Supplier Haulage ends

                        transactionItem.Quantity = item.QtyUnits;
                        // Quantity has just been replaced by the job item's QtyUnits, which
                        // discards the seed of 1. Estimated weight is the product's EstWeight
                        // times the units, with nulls counted as 0, so 250 per unit and 4 units
                        // give 1000.
                        transactionItem.TippNett = item.NettWeight;
                        transactionItem.EstimatedWeight = (item.Product == null ? 0 : (item.Product.EstWeight ?? 0)) * (item.QtyUnits ?? 0);
                        transactionItem.TareDateTime = item.TareWeightDateTime;
                        transactionItem.Tareweight = item.TareWeight;
                        transactionItem.TareType = item.TareWeightType != null ? item.TareWeightType.Value.ToString() : "";
                        transactionItem.TareTallyNo = item.TareWeighbridgeTallyNo;
                        transactionItem.GrossDateTime = item.GrossWeightDateTime;
                        transactionItem.Grossweight = item.GrossWeight;
                        transactionItem.GrossTallyNo = item.GrossWeighbridgeTallyNo;
                        transactionItem.GrossType = item.GrossWeightType != null ? item.GrossWeightType.Value.ToString() : "";
                        transactionItem.Netweight = item.NettWeight;

                        //License
                        var lb = Lookups.LicenceHelper.FindLicense(transNew.EventTimestamp, transactionItem.OutletId, transactionItem.ProductId, dc);
                        // A licence is looked up for the event time, outlet and product; when none
                        // is found, the licence fields stay as they were.
                        if (lb != null)
                        {
                            transactionItem.License = lb;
                            transactionItem.LicenseNo = lb.PermitNo;
                            transactionItem.LicenseDescription = lb.Description;
                            transactionItem.LicenseIssuedBy = lb.IssuedBy;
                            transactionItem.LicenseIssuedDate = lb.IssuedDate;
                            transactionItem.LicenseValidFrom = lb.ValidFrom;
                            transactionItem.LicenseValidTo = lb.ValidTo;
                        }

                        // Turnaround is the absolute gap between tare and gross times, stored as
                        // ticks, so tare 10:00 and gross 10:30 give 18,000,000,000 ticks. Equal
                        // times or a missing time leave it unset.
                        if (item.TareWeightDateTime != null && item.GrossWeightDateTime != null)
                        {
                            if (item.TareWeightDateTime > item.GrossWeightDateTime)
                            {
                                transactionItem.TurnaroundTime =
                                    (item.TareWeightDateTime.Value - item.GrossWeightDateTime.Value).Ticks;
                            }
                            else if (item.GrossWeightDateTime > item.TareWeightDateTime)
                            {
                                transactionItem.TurnaroundTime =
                                    (item.GrossWeightDateTime.Value - item.TareWeightDateTime.Value).Ticks;
                            }
                        }
                       
                        // Tax inclusion follows the material job item's price when it has one.
                        // Otherwise an item with no tax, or tax of zero or less, counts as
                        // inclusive: Tax 0 gives true and Tax 3.20 gives false.
                        if (item.MaterialJobItem != null)
                        {
                            transactionItem.TaxInclusive = item.MaterialJobItem.Price != null
                                ? item.MaterialJobItem.Price.InclusiveOfTax
                                : (item.Tax == null || (item.Tax ?? 0) <= 0);
                        }
                        else
                        {
                            transactionItem.TaxInclusive = (item.Tax == null || (item.Tax ?? 0) <= 0);
                        }

                        // Product cannot be null here because jobItems excludes items without one.
                        // Tax and TaxLiable start at 0 and are replaced only when the product has
                        // a tax code whose rate is found.
                        transactionItem.TaxCodeId = item.Product.TaxCodeId;
                        transactionItem.TaxCode = item.Product.TaxCode != null ? item.Product.TaxCode.Code : "";
                        transactionItem.Tax = 0;
                        transactionItem.TaxLiable = 0;
                        var totalPrice = item.NettTotal;


                        if (item.Product.TaxCode != null)
                        {
                            // The rate is fetched for the event time, or for now when there is
                            // none, and for the job's outlet.
                            transactionItem.TaxRate = FinanceHelper.GetTaxRate((int?)null, item.Product.TaxCode.Code, transNew.EventTimestamp ?? DateTime.Now, item.WeighbridgeJob.OutletId, dc);
                            // New code to deal with rounding applied to Material Job web page
                            if (transactionItem.TaxRate != null)
                            {
                                string matltax = SettingsHelper.LoadSetting("materialtaxdecimalrounding", dc);
                                // When toRounding is null, the tax values below keep full
                                // precision.
                                int? toRounding = matltax.ToNullInt32();

                                // TaxLiable is units times rate, so 2.5 units at rate 8 give 20.
                                // With a null QtyUnits the product is null and the rounding step
                                // is skipped.
                                transactionItem.TaxLiable = (item.QtyUnits * transactionItem.TaxRate);
                                if (toRounding != null && transactionItem.TaxLiable != null)
                                {
                                    transactionItem.TaxLiable = Math.Round(((decimal)transactionItem.TaxLiable), (int)toRounding, MidpointRounding.AwayFromZero);
                                }

                                // Tax is charged only when the job item itself carries a positive
                                // tax.
                                if ((item.Tax ?? 0) > 0)
                                {
                                    DateTime? overWeighbridge = item.WeighbridgeJob == null ? (DateTime?)null : item.WeighbridgeJob.Created;
                                    // The job counts as part of a mixed batch when it has a
                                    // non-deleted, successful payment of positive value created
                                    // before the job itself, or any such payment if the job has no
                                    // Created time. In a mixed batch, Tax is recomputed from units
                                    // and rate; otherwise it reuses TaxLiable. Either way it is
                                    // rounded below when toRounding is set.
                                    var isPartOfMixBatchTicket = item.WeighbridgeJob.Payments.Any(a => a.Deleted == false &&
                                        (overWeighbridge == null || (a.Created != null && a.Created < overWeighbridge)) && (a.Value ?? 0) > 0 && a.Success);

                                    if (isPartOfMixBatchTicket)
                                    {
                                        transactionItem.Tax = (item.QtyUnits * transactionItem.TaxRate);
                                    }
                                    else
                                    {
                                        transactionItem.Tax = transactionItem.TaxLiable;
                                    }

                                    if (toRounding != null && transactionItem.Tax != null)
                                    {
                                        transactionItem.Tax = Math.Round(((decimal)transactionItem.Tax), (int)toRounding, MidpointRounding.AwayFromZero);
                                    }

                                    // The tax populated by the WB can differ from ours due to rounding,
                                    // so adjust the total value (WB doesn't store the tax in the item)
                                    if (item.Tax != transactionItem.Tax)
                                    {
                                        // totalPrice swaps the job's tax for the tax computed
                                        // here, rounded to 2 places. For example, NettTotal 100.00
                                        // with job tax 20.01 and computed tax 20.00 gives 99.99.
                                        totalPrice -= (item.Tax);
                                        totalPrice += Math.Round(((decimal)transactionItem.Tax), 2, MidpointRounding.AwayFromZero);
                                    }
                                }
                            }
                        }

                        // && binds tighter than ||, so this repricing path runs for every transfer
                        // job, and for a skip job only when the job item's adjusted total is null
                        // or zero. Every other item keeps the prices captured at the weighbridge.
                        if ((null != weighbridgeTicket.SkipJob) && (null == totalPrice || totalPrice == 0) || weighbridgeTicket.Type == (int)OperationJobType.Transfer)
                        {
                            List<MaterialPriceHelper.InputParamters> items = new List<MaterialPriceHelper.InputParamters>();
                            MaterialPriceHelper.InputParamters priceObj = new MaterialPriceHelper.InputParamters() { Quantity = transactionItem.Quantity ?? 0 };

                            // Account data joins the price lookup only when an account was
                            // resolved. The address linked to that account, from
                            // AccountAddressHelper, supplies the address id when one is found.
                            if (acAccount != null)
                            {
                                priceObj.PriceLookupParams.AccountId = acAccount.Id;
                                priceObj.PriceLookupParams.PriceGroupId = acAccount.PriceGroupId;
                                priceObj.CashSale = acAccount.CashSalesAc;
                                var address = AccountAddressHelper.GetAccountLinkedAddressForAccount(acAccount.Id, dc);
                                if (address != null)
                                {
                                    priceObj.PriceLookupParams.AddressId = address.Id;
                                }
                            }

                            priceObj.PriceLookupParams.OutletId = item.WeighbridgeJob.OutletId;
                            priceObj.PriceLookupParams.ProductId = item.ProductId;
                            priceObj.PriceLookupParams.UnitId = item.UnitId;
                            priceObj.PriceLookupParams.ZoneId = zoneId;
                            priceObj.PriceLookupParams.HaulierId = item.WeighbridgeJob.HualierId;
                            priceObj.PriceLookupParams.HaulierCode = item.WeighbridgeJob.HaulierRef;

                            items.Add(priceObj);

                            // Only the first returned price item is used. With no items, the unit,
                            // total and product prices stay as they were on the transaction item.
                            var priceResponse = MaterialPriceHelper.GetMaterialPrices(items, dc);
                            if (priceResponse != null)
                            {
                                if (priceResponse.PriceItems.Count > 0)
                                {
                                    transactionItem.UnitPrice = priceResponse.PriceItems[0].UnitPrice;
                                    transactionItem.TotalPrice = Math.Round(priceResponse.PriceItems[0].Net.Value, decimalsAgainst, MidpointRounding.AwayFromZero);
                                    transactionItem.ProductPrice = priceResponse.PriceItems[0].ProductPrice;

                                    if (!string.IsNullOrEmpty(priceResponse.PriceItems[0].ProductPriceBuyOrSell))
                                    {
                                        // A non-empty buy-or-sell flag from the price lookup is
                                        // converted with ToDefaultedChar, given 'S' as the
                                        // fallback.
                                        transactionItem.ProductPriceBuyOrSell =
                                            priceResponse.PriceItems[0].ProductPriceBuyOrSell.ToDefaultedChar('S');
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Weighbridge prices are kept, with the total rounded from the
                            // tax-adjusted totalPrice and a null total stored as 0.
                            transactionItem.ProductPrice = item.ProductPrice;
                            transactionItem.UnitPrice = item.UnitPrice;
                            transactionItem.TotalPrice = Math.Round((totalPrice ?? 0), decimalsAgainst, MidpointRounding.AwayFromZero);
                            transactionItem.ProductPriceBuyOrSell = item.ProductPriceBuyOrSell;
                        }

                        // For outlet type "B", quantity and total are multiplied by rqty, so 3
                        // units totalling 45.00 become -3 and -45.00.
                        if (transactionItem.OutletType == "B")
                        {
                            transactionItem.Quantity = transactionItem.Quantity * rqty;
                            transactionItem.TotalPrice = transactionItem.TotalPrice * rqty;
                        }

                        transactionItem.LoadingPoint = item.LoadingPoint != null ? item.LoadingPoint.Name : "";

                        // Each item's total, after any sign flip, is added to whatever total
                        // transNew already holds; a null on either side makes the sum null.
                        transNew.TotalPrice = transNew.TotalPrice + transactionItem.TotalPrice;

                        // billableAssetId holds the material job item's VatCodeId. When it is set,
                        // that VAT code is used; otherwise VATCodeHelper picks a code from the job
                        // address and product.
                        var billableAssetId = item.MaterialJobItemId != null && item.MaterialJobItem.VatCodeId != null ? item.MaterialJobItem.VatCodeId : null;
                        if (billableAssetId != null)
                        {
                            transactionItem.VatCode = item.MaterialJobItem.VATCode.Code;
                        }

                        if (string.IsNullOrEmpty(transactionItem.VatCode))
                        {
                            transactionItem.VatCode = VATCodeHelper.VatCodeExemptChecker(item.WeighbridgeJob.Address, item.Product, null);
                        }

                        // The VAT rate is looked up by the event date, or by today's date when
                        // there is none.
                        transactionItem.VatRate = FinanceHelper.GetVatRate((int?)null, transactionItem.VatCode, (transNew.EventTimestamp ?? DateTime.Now).Date, dc);

                        if (purchase)
                        {
                            // Purchase items are flagged for a purchase invoice. The supplier
                            // linked to the job's account becomes the purchase supplier when there
                            // is one.
                            transactionItem.CreateInvoicePurchase = true;
                            if (item.WeighbridgeJob.Account != null && item.WeighbridgeJob.Account.Supplier != null)
                            {
                                transactionItem.PurchaseSupplierId = item.WeighbridgeJob.Account.Supplier.Id;
                                transactionItem.PurchaseSupplierCode = item.WeighbridgeJob.Account.Supplier.Code;
                                transactionItem.PurchaseSupplierName = item.WeighbridgeJob.Account.Supplier.Name;
                            }
                        }

                        // if product is purchased negate the total sell price because the Transaction items for a purchase debt ticket will also appear on the
                        // sales invoice
                        if (((purchase && !purchasingSetNetValues) || (!purchase && transactionItem.ProductPriceBuyOrSell == 'B')))
                        {
                            // ProductPrice is negated when a purchase must not keep positive
                            // values, or when a non-purchase item ends up priced 'B', so 50.00
                            // becomes -50.00. TotalPrice is not changed by this step.
                            transactionItem.ProductPrice = -transactionItem.ProductPrice;
                        }

                        // TotalProductPrice is the total less haulage sell and tax, so a 120.00
                        // total with 20.00 haulage and 10.00 tax gives 90.00. If Tax is null, the
                        // bracketed sum is null and counts as 0, so haulage is not subtracted
                        // either.
                        transactionItem.TotalProductPrice = Math.Round(transactionItem.TotalPrice.GetValueOrDefault() - (transactionItem.HaulSellPrice.GetValueOrDefault() + transactionItem.Tax).GetValueOrDefault(), decimalsAgainst, MidpointRounding.AwayFromZero);

                        // The item is added to the transaction before price banding links it.
                        transNew.TransactionItems.Add(transactionItem);

                        if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("priceenenablepricebanding", dc), true))
                        {
                            // Price banding is on unless priceenenablepricebanding is false, and
                            // links this transaction item to the bands of its job item.
                            PriceHelper.LinkPriceBandWithTransactionItem(transactionItem, item.Id, PriceBandingType.WeighbridgeJobItem, false, dc);
                        }
                    }

                    // Waste analysis components are rebuilt only on a first create; update mode
                    // leaves existing components alone.
                    if (!updateMode)
                    {
                        CreateWasteAnalysisComponents(transNew, weighbridgeTicket, user, dc);
                    }

                    if (extendedLogging)
                    {
                        FenbeNia.LoggedDataHelper.Log(LogAction.Create, string.Format("P4-Weighbridge Trans, ticketno {0}", ticketId), null, null, ticketId.ToString(), LogType.Information, dc, true);
                    }
                }
            }
        }

        /// <summary>
        /// Copies details from the product's RMCProduct onto the transaction item, but only when
        /// that product has an aggregate type id. Any missing lookup becomes an empty string.
        /// </summary>
        static void CheckForRMCElements(Transaction trans, TransactionItem item, WeighbridgeJobItem jobItem, string user, ZalroniaDataContext dc)
        {
            if (jobItem.Product != null && jobItem.Product.RMCProduct != null && jobItem.Product.RMCProduct.AggregateTypeId != null)
            {
                item.RMCAggregateSizeCode = jobItem.Product.RMCProduct.RMCAggregateSize != null ? jobItem.Product.RMCProduct.RMCAggregateSize.Code : "";
                item.RMCAggregateSizeDescription = jobItem.Product.RMCProduct.RMCAggregateSize != null ? jobItem.Product.RMCProduct.RMCAggregateSize.Description : "";
                item.RMCAggregateTypeCode = jobItem.Product.RMCProduct.RMCAggregateType != null ? jobItem.Product.RMCProduct.RMCAggregateType.Code : "";
                item.RMCAggregateTypeDescription = jobItem.Product.RMCProduct.RMCAggregateType != null ? jobItem.Product.RMCProduct.RMCAggregateType.Description : "";
                item.RMCBatchBookRef = jobItem.Product.RMCProduct.BatchBookRef;
                item.RMCCementTypeCode = jobItem.Product.RMCProduct.RMCCementType != null ? jobItem.Product.RMCProduct.RMCCementType.Code : "";
                item.RMCCementTypeDescription = jobItem.Product.RMCProduct.RMCCementType != null ? jobItem.Product.RMCProduct.RMCCementType.Description : "";
                item.RMCClassCode = jobItem.Product.RMCProduct.RMCClass != null ? jobItem.Product.RMCProduct.RMCClass.Code : "";
                item.RMCMinimumCemContent = jobItem.Product.RMCProduct.MinimumCemContent;
                item.RMCMixTypeCode = jobItem.Product.RMCProduct.RMCMixType != null ? jobItem.Product.RMCProduct.RMCMixType.Code : "";
                item.RMCMixTypeDescription = jobItem.Product.RMCProduct.RMCMixType != null ? jobItem.Product.RMCProduct.RMCMixType.Description : "";

                // A slump on the job item overrides the product's: its code, description and value
                // are used, and the job item's BatchBookRef replaces the product's. Without one,
                // only the product's slump code is copied, and the description and value stay as
                // they were.
                if (jobItem.SlumpId != null)
                {
                    item.RMCSlumpCode = jobItem.RMCSlump.Code;
                    item.RMCSlumpDescription = jobItem.RMCSlump.Description;
                    item.RMCSlumpValue = jobItem.RMCSlump.Slump;
                    item.RMCBatchBookRef = jobItem.BatchBookRef;
                }
                else
                {
                    item.RMCSlumpCode = jobItem.Product.RMCProduct.RMCSlump != null ? jobItem.Product.RMCProduct.RMCSlump.Code : "";
                }
            }
        }

        /// <summary>
        /// Rebuilds waste analysis components from the transaction's items. When the job carries a
        /// waste allocation or bulky item string and the summed tipped net weight is above zero,
        /// all components go on the first non-deleted item. Otherwise, for transactions with no
        /// material or skip ticket, each item with a non-zero TippNett gets components from its
        /// product.
        /// </summary>
        public static void CreateWasteAnalysisComponents(Transaction transNew, WeighbridgeJob _weighbridgeTicket, string user, ZalroniaDataContext dc)
        {

            // wballowanalysisfornonkgittems (default false) widens the weight sum to every unit of
            // sale. When it is off, only items whose unit code lowercases to "kg" count. Sum skips
            // nulls and gives 0 when no rows match, so items of 1200 kg and 800 kg give 2000.
            var useUnitOfSaleKG = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wballowanalysisfornonkgittems", dc), false);

            decimal? TippNetTotal = null;
            if (useUnitOfSaleKG == true)
            {
                TippNetTotal = transNew.TransactionItems.Where(a => a.Deleted == false && a.TippNett != null).Select(a => a.TippNett).Sum();
            }
            else
            {
                TippNetTotal = transNew.TransactionItems.Where(a => a.Deleted == false && a.UnitOfSaleCode.ToLower() == "kg" && a.TippNett != null).Select(a => a.TippNett).Sum();

            }
            // The allocation path needs at least one live item, a positive weight total and at
            // least one of the two allocation strings; if any of these is missing, control falls
            // through to the per-item path.
            if (transNew.TransactionItems.Count(a => a.Deleted == false) > 0 && TippNetTotal != null && TippNetTotal > 0 && (!String.IsNullOrEmpty(_weighbridgeTicket.WasteAllocation) || !String.IsNullOrEmpty(_weighbridgeTicket.BulkyItem)))
            {
                var item = transNew.TransactionItems.Where(x => x.Deleted == false).FirstOrDefault();

                //remove all existing
                LogHelper.Log(LogAction.Delete, "TransactionItemComponents Deleted", null, null, item.Id.ToString(), LogType.Information, dc);
                // Existing components of the chosen item are deleted by a direct SQL command
                // before new ones are built, so only the freshly parsed set remains. SubmitChanges
                // then flushes the pending context changes.
                dc.ExecuteCommand("Delete From TransactionItemComponent Where TransactionItemId = {0}", item.Id.ToString());
                dc.SubmitChanges();


                transNew.WasteAnalysisViaStandaloneSystem = true;

                // ParseWasteAllocationString turns the allocation string into product code keys
                // with integer values. Each entry becomes one component built from that value and
                // the total tipped weight. A code that yields no component is logged as missing,
                // and the loop goes on.
                Dictionary<string, int> analysis = ParseWasteAllocationString(_weighbridgeTicket.WasteAllocation);
                foreach (var analysisItem in analysis)
                {
                    if (!string.IsNullOrEmpty(analysisItem.Value.ToString()) && !string.IsNullOrEmpty(analysisItem.Key))
                    {
                        var itemComp = GenerateTransactionItemComponentFromHandheld(analysisItem.Key, item.OutletId, transNew.AddressId ?? 0, Convert.ToDecimal(analysisItem.Value), TippNetTotal.Value, transNew.EventTimestamp, _weighbridgeTicket.WasteAllocationUser, dc);
                        if (itemComp != null) item.TransactionItemComponents.Add(itemComp);
                        else LogHelper.LogErrorTo4Net("Missing product code " + analysisItem.Key + " from lookup.");
                    }
                }

                // Bulky items go through the same parsing and component creation and are added to
                // the same item.
                Dictionary<string, int> bulkAnalysis = ParseWasteAllocationString(_weighbridgeTicket.BulkyItem);
                foreach (var analysisItem in bulkAnalysis)
                {
                    if (!string.IsNullOrEmpty(analysisItem.Value.ToString()) && !string.IsNullOrEmpty(analysisItem.Key))
                    {
                        var itemComp = GenerateTransactionItemComponentFromHandheld(analysisItem.Key, item.OutletId, transNew.AddressId ?? 0, Convert.ToDecimal(analysisItem.Value), TippNetTotal.Value, transNew.EventTimestamp, _weighbridgeTicket.WasteAllocationUser, dc);
                        if (itemComp != null) item.TransactionItemComponents.Add(itemComp);
                        else LogHelper.LogErrorTo4Net("Missing product code " + analysisItem.Key + " from lookup.");
                    }
                }

                // Recycle ratios are recalculated once, after the components from both strings are
                // attached.
                UpdateRecycleRatiosByVolume(item, dc);
            }
            else
            {
                // The fallback applies only when some item has a non-zero TippNett and the
                // transaction has neither a material nor a skip ticket id.
                if (transNew.TransactionItems.Count(a => a.Deleted == false && a.TippNett.GetValueOrDefault() != 0) > 0 && !transNew.MaterialTicketId.HasValue && !transNew.SkipTicketId.HasValue)
                {
                    foreach (var item in transNew.TransactionItems.Where(x => x.TippNett.GetValueOrDefault() != 0))
                    {
                        CreateWasteAnalysisComponentsByTransItem(item, user, dc);
                    }
                }
            }

        }


        /// <summary>
        /// Regenerates one item's components from its product's component list, using the
        /// transaction's address, the item's outlet, its TippNett and the event time. It runs only
        /// for items with a non-zero TippNett on transactions with no material, skip or RMC ticket,
        /// and AddressId.Value throws when the transaction has no address. Ratios are updated even
        /// when the product has no components; in that case existing components are not deleted.
        /// </summary>
        public static void CreateWasteAnalysisComponentsByTransItem(TransactionItem transItem, string user, ZalroniaDataContext dc)
        {
            if (transItem.TippNett.GetValueOrDefault() != 0 && transItem.Transaction.MaterialTicketId == null && transItem.Transaction.SkipTicketId == null && transItem.Transaction.RMCTicketId == null)
            {
                if (ProductHelper.ProductHasComponents(transItem.ProductId, dc))
                {
                    //remove all existing
                    LogHelper.Log(LogAction.Delete, "TransactionItemComponents Deleted", null, null, transItem.Id.ToString(), LogType.Information, dc);
                    dc.ExecuteCommand("Delete From TransactionItemComponent Where TransactionItemId = {0}", transItem.Id.ToString());
                    transItem.TransactionItemComponents.AddRange(GenerateTransactionItemComponents(transItem.ProductId, null, transItem.Transaction.AddressId.Value, transItem.OutletId, transItem.TippNett.Value, transItem.Transaction.EventTimestamp, user, dc));
                }
                UpdateRecycleRatiosByVolume(transItem, dc);
            }
        }

        /// <summary>
        /// Reruns the waste analysis for a job that already has a transaction. It loads the
        /// non-deleted job and the first non-deleted transaction linked to it with the weighbridge
        /// ticket event type, and does nothing if either is missing.
        /// </summary>
        public static void AssociateWeighbridgeWasteAnalyzerComponents(long? ticketId, string user, ZalroniaDataContext dc)
        {
            WeighbridgeJob weighbridgeTicket = null;
            if (ticketId.HasValue)
            {
                weighbridgeTicket = dc.WeighbridgeJobs.SingleOrDefault(a => a.Id == ticketId && a.Deleted == false);
                if (weighbridgeTicket != null)
                {

                    var transaction = dc.Transactions.FirstOrDefault(a => a.WeighbridgeTicketId == ticketId && a.Deleted == false && a.EventTypeId == (int)Core.Transaction.EventType.WeighbridgeTicket);

                    if (transaction != null)
                    {
                        CreateWasteAnalysisComponents(transaction, weighbridgeTicket, user, dc);
                    }
                }
            }
        }

        /// <summary>
        /// Looks up a product price through PriceHelper.GetProductPrice for today's date. With
        /// withAccount false, any accountId is cleared so the lookup ignores the account; with it
        /// true, the account's price group is added when the account loads. supplierId goes into
        /// IsSupplierId, and WasteTypeId is always null. The self-billed haulage path calls this
        /// with withAccount and checkOnlyAccAddValues both false.
        /// </summary>
        public static PriceHelper.PriceResult CaclCostBase(int? productId,
            int? unitofsaleId,
            int? outletId,
            int? supplierId,
            int? zoneId,
            int? accountId,
            int? addressId,
            bool checkOnlyAccAddValues,
            bool withAccount,
            decimal? jobQuantity,
            ZalroniaDataContext dc)
        {
            PriceHelper pHelper = new PriceHelper();

            int? priceGroupId = null;
            int? wasteTypeId = null;

            if (accountId != null)
            {
                if (withAccount == true)
                {
                    var acc = AccountHelper.GetAccountFromAccountId((int)accountId, dc);

                    if (acc != null)
                    {
                        priceGroupId = acc.PriceGroupId;
                    }
                }
                else
                {
                    accountId = null;
                }
            }

            var reqArgs = new PriceHelper.ProductPriceArguments
            {
                ProductId = productId
                ,
                UnitId = unitofsaleId
                ,
                WasteTypeId = wasteTypeId
                ,
                AddressId = addressId
                ,
                AccountId = accountId
                ,
                OutletId = outletId
                ,
                ZoneId = zoneId
                ,
                PriceGroupId = priceGroupId
                ,
                IsSupplierId = supplierId
                ,
                CheckOnlyAccAddValues = checkOnlyAccAddValues
                ,
                JobDate = DateTime.Today
                ,
                JobQuantity = jobQuantity
            };

            PriceHelper.PriceResult priceResult = pHelper.GetProductPrice(reqArgs, dc);

            return priceResult;
        }

    }
}
