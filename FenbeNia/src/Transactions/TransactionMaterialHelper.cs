/*
 * Turns a material job (a ticket) into a financial Transaction. It copies header details from the
 * job, its order, weighbridge job, vehicle schedule and outlet, then builds or updates one
 * TransactionItem for each non-deleted job item, with product, outlet, weights, haulage, tax and
 * prices. Create is the entry point. For each item it may call GenerateTransItemComponents to
 * build waste-report components. After the item loop it calls CreateWasteAnalysisComponents when
 * the job carries waste allocation or bulky item strings. All methods share the caller's
 * ZalroniaDataContext. None of them submits changes, except the direct component delete command
 * and whatever TransactionHelper.CreateTransaction does for the optional top-up payment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;
using Zalronia.Core;
using Zalronia.DataBase;
using Zalronia.Core.External;
using FenbeNia.Lookups;
using FenbeNia.Finance.Payment;
using FenbeNia.Prices;
using ZalroniaStoreDatabase;

namespace FenbeNia.Transactions
{
    /// <summary>
    /// Static helper deriving from TransactionBase, so inherited helpers such as AddAccountAddress
    /// can be called unqualified alongside the TransactionBase-qualified calls.
    /// </summary>
    public class TransactionMaterialHelper : TransactionBase
    {
        /// <summary>
        /// Fills transNew in place from the material job whose id is ticketId. When ticketId is
        /// null, or matches no non-deleted job, transNew is left untouched. With updateMode true,
        /// existing items on transNew are matched to job items and overwritten rather than
        /// appended. The paramaters value supplies OverrideNotes, and dcImage is only passed on to
        /// the extra payment transaction created at the end.
        /// </summary>
        public static void Create(bool updateMode, Transaction transNew, long? ticketId, Zalronia.Core.Transaction.EventType type, Zalronia.Core.SingleChargeType schType, TransactionHelper.TransactionParamaters paramaters, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            // Starting quantity for newly created items. Items that go through the main fill block
            // get it replaced by the job item's recorded or required quantity.
            int qty = 1;
            // Multiplier applied to quantity and total price when an item's outlet type is "B",
            // turning both negative.
            int posNeg = -1;

            MaterialJob materialJob = null;

            // SingleOrDefault throws when more than one non-deleted job shares the id. Because of
            // the Deleted filter, a deleted job yields null, so the whole method does nothing.
            if (ticketId.HasValue)
                materialJob = dc.MaterialJobs.SingleOrDefault(a => a.Id == ticketId && a.Deleted == false);

            if (materialJob != null)
            {

                // Chooses where TimeOnSite and TimeOffSite come from further down: weighbridge or
                // job completion times when true, and mobile-status or weighbridge times when
                // false.
                bool generateTransactionItemComponentsOnIntoPlaneRoutes = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialtransgenerationtimeonsiteroute", dc),false);

                // purchasingEnabled makes 'B' items true purchases and drops the buy/sell match
                // when items are located in update mode. purchasingPositiveValues, default true,
                // keeps purchase product prices positive; false negates them before totals.
                bool purchasingEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("purchasingenabled", dc), false);
                bool purchasingPositiveValues = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("purchasingpositivevalues", dc), true);
                // When true, the job item's own ProductPrice and UnitPrice are used even if a
                // weighbridge item exists.
                bool materialTransactionAlwaysUseMaterialJobItemPrice = SettingsHelper.CastAsBool(SettingsHelper.LoadSettingWithDefault("materialtransactionalwaysusematerialjobitemprice", "false", dc), false);

                // With agency on, items already linked to an invoice are still refreshed.
                // Otherwise invoiced items are skipped, apart from the cash-sale net-weight patch.
                bool agencyEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("agencyenabled", dc), false);

                // Lets a job item's external weighbridge ticket number replace TippTicketNo when
                // that is blank or only repeats the ticket number.
                bool materialUseExternalTipNoAsTipNo = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialuseexternaltipnoastipno", dc), false);

                // When true and a weighbridge SIC code exists, it beats the order's SIC code.
                bool materialShowAndUseWeighbridgeSICCode = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbshowanduseweighbridgesiccode", dc), false);

                // When true, a weighbridge job's zone overrides the order item or order zone on
                // each transaction item.
                bool materialUseWeighbridgeZoneOnTransaction = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbuseweighbridgezoneontransaction", dc), false);

                // Enables per-item component generation for jobs without waste allocation or bulky
                // item strings.
                bool includeMaterialComponentsInWasteReport = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wastereportincludematerialcomponents", dc), false);

                // Defaults to true. Each filled item is then linked to its price band record.
                bool priceEnablePriceBanding = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("priceenenablepricebanding", dc), true);

                // Either flag allows the top-up payment transaction at the end when a cash sale's
                // paid amount exceeds the transaction total.
                bool autoCreateCashJobBacsPaymentOnSO = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("invoicecreatecashjobbacspayment", dc), false);
                bool autoCreateCashJobFullPaymentOnSO = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("invoicecreatecashjobfullpayment", dc), true);

                // Product code resolved just before the item loop. That product replaces the job
                // item's product on orders whose HaulageRequired is "X".
                string materialAllowOnlyProductsSwitch = SettingsHelper.LoadSetting("materialhaulageonlyproductswitch", dc);

                // Decimal places for haulage, CH and product totals. Item TotalPrice in the
                // part-load branch and each item's share of transNew.TotalPrice use a fixed 2
                // places instead.
                int transactionDecimalAgainstCalcs = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("transactiondecimalagainstcalcs", dc), 2);

                // A null result leaves TaxLiable and Tax unrounded. A number gives their decimal
                // places.
                int? materialTotalTaxDecimalRounding = SettingsHelper.LoadSetting("materialtaxdecimalrounding", dc).ToNullInt32();

                transNew.MaterialOrderId = materialJob.MaterialOrderId;
                transNew.MaterialTicketId = ticketId;
                transNew.TicketNo = materialJob.TicketNo;
                transNew.OriginalTicketNo = materialJob.OriginalTicketNo;
                transNew.BatchNo = materialJob.BatchNumber;
                transNew.TicketCreated = materialJob.Created;
                transNew.TicketCreatedBy = materialJob.CreatedBy;
                // The ordered-by field is always blank for material tickets. WebEnabled and Broker
                // default to false when the order has no account.
                transNew.TicketOrderedBy = "";
                transNew.WebEnabled = materialJob.MaterialOrder.Account != null ? materialJob.MaterialOrder.Account.WebEnabled : false;
                transNew.Broker = materialJob.MaterialOrder.Account != null ? materialJob.MaterialOrder.Account.Broker : false;
                // Contract number order: the order's value unless blank or whitespace, then the
                // outlet's value, then "" when the job has no outlet.
                if (!string.IsNullOrWhiteSpace(materialJob.MaterialOrder.ThirdPartyContractNo))
                {
                    transNew.ThirdPartyContractNo = materialJob.MaterialOrder.ThirdPartyContractNo;
                }
                else
                {
                    transNew.ThirdPartyContractNo = materialJob.Outlet != null ? materialJob.Outlet.ThirdPartyContractNo : "";
                }

                // Account manager fields are only assigned when both account and manager exist. In
                // update mode, earlier values otherwise remain.
                if (materialJob.MaterialOrder.Account != null && materialJob.MaterialOrder.Account.AccountManager != null)
                {
                    transNew.AccountManagerCode = materialJob.MaterialOrder.Account.AccountManager.Code;
                    transNew.AccountManagerName = materialJob.MaterialOrder.Account.AccountManager.Name;
                }

                transNew.LicenceNumber = materialJob.MaterialOrder.LicenceNumber;
                if (materialJob.MaterialOrder.Source != null)
                {
                    transNew.SourceCode = materialJob.MaterialOrder.Source.Code;
                    transNew.SourceDescription = materialJob.MaterialOrder.Source.Description;
                }

                // Billing address is resolved from the order's account, address and alternative
                // billing address before the collection address is set.
                AddAccountAddress(transNew, materialJob.MaterialOrder.Account, materialJob.MaterialOrder.AddressId, materialJob.MaterialOrder.AlternativeBillingAddressId,dc);

                transNew.OutletOverrideAddressNo = materialJob.MaterialOrder.OutletOverrideAddressNo;
                transNew.OutletOverrideAddressName = materialJob.MaterialOrder.OutletOverrideAddressName;
                transNew.OutletOverrideAddressLine1 = materialJob.MaterialOrder.OutletOverrideAddressLine1;
                transNew.OutletOverrideAddressLine2 = materialJob.MaterialOrder.OutletOverrideAddressLine2;
                transNew.OutletOverrideAddressLine3 = materialJob.MaterialOrder.OutletOverrideAddressLine3;
                transNew.OutletOverrideAddressLine4 = materialJob.MaterialOrder.OutletOverrideAddressLine4;
                transNew.OutletOverrideAddressCounty = materialJob.MaterialOrder.OutletOverrideAddressCounty;
                transNew.OutletOverrideAddressPostcode = materialJob.MaterialOrder.OutletOverrideAddressPostcode;
                transNew.HaulageDirection = materialJob.MaterialOrder.HaulageDirection;

                // Looked up separately from the materialJob.WeighbridgeJob navigation, as the
                // first non-deleted weighbridge job pointing at this ticket. This record is used
                // for the collection address and for container lookups in the item loop.
                WeighbridgeJob wbJob = dc.WeighbridgeJobs.FirstOrDefault(x => x.MaterialJobId == ticketId && x.Deleted == false);

                if (wbJob != null && ((wbJob.AddressName != materialJob.MaterialOrder.DeliveryAddressName) || (wbJob.Address1 != materialJob.MaterialOrder.DeliveryAddressLine1) || (wbJob.Address2 != materialJob.MaterialOrder.DeliveryAddressLine2) || (wbJob.Address3 != materialJob.MaterialOrder.DeliveryAddressLine3) || (wbJob.Address4 != materialJob.MaterialOrder.DeliveryAddressLine4) || wbJob.Postcode != materialJob.MaterialOrder.DeliveryAddressPostcode))
                {
                    TransactionBase.SetCollectionAddressValues(transNew, materialJob.MaterialOrder.AddressId, materialJob.MaterialOrder.DeliveryAddressNo, wbJob.AddressName, wbJob.Address1, wbJob.Address2, wbJob.Address3, wbJob.Address4, wbJob.County, wbJob.Postcode, wbJob.Address != null ? (wbJob.Address.AddressType != null ? wbJob.Address.AddressType.Code : "" ):"", wbJob.Address != null ? wbJob.Address.AddressTypeId : null);
                }
                else
                {
                    TransactionBase.SetCollectionAddressValues(transNew, materialJob.MaterialOrder.AddressId, materialJob.MaterialOrder.DeliveryAddressNo, materialJob.MaterialOrder.DeliveryAddressName, materialJob.MaterialOrder.DeliveryAddressLine1, materialJob.MaterialOrder.DeliveryAddressLine2, materialJob.MaterialOrder.DeliveryAddressLine3, materialJob.MaterialOrder.DeliveryAddressLine4, materialJob.MaterialOrder.DeliveryAddressCounty, materialJob.MaterialOrder.DeliveryAddressPostcode, materialJob.MaterialOrder.Address != null ? (materialJob.MaterialOrder.Address.AddressType != null ? materialJob.MaterialOrder.Address.AddressType.Code : "" ):"", materialJob.MaterialOrder.Address != null ? materialJob.MaterialOrder.Address.AddressTypeId : null);
                }

                // The report group is copied only when the order has a linked Address. Code and
                // description fall back to "" when that address has no group.
                if (materialJob.MaterialOrder.Address != null)
                {
                    transNew.AddressReportGroupId = materialJob.MaterialOrder.Address.AddressReportGroupId;
                    transNew.AddressReportGroupCode = materialJob.MaterialOrder.Address.AddressReportGroup != null ? materialJob.MaterialOrder.Address.AddressReportGroup.Code : "";
                    transNew.AddressReportGroupDescription = materialJob.MaterialOrder.Address.AddressReportGroup != null ? materialJob.MaterialOrder.Address.AddressReportGroup.Description : "";
                }

                transNew.Notes = materialJob.Notes;
                
                // Runs after Notes is copied from the job, and receives the caller's override
                // notes together with the order's address and account ids.
                TransactionBase.SetTransactionOnStopAndNotes(transNew, materialJob.MaterialOrder.AddressId, materialJob.MaterialOrder.AccountId, paramaters.OverrideNotes, dc);

                // Vehicle order: the job's vehicle code, resolved to an id through VehicleHelper;
                // then the schedule's vehicle; otherwise a blank registration with VehicleId left
                // as it was.
                if (!string.IsNullOrEmpty(materialJob.Vehicle))
                {
                    transNew.VehicleId = VehicleHelper.GetVehicleIdFromCode(materialJob.Vehicle, dc);
                    transNew.VehicleReg = materialJob.Vehicle;
                }
                else if (materialJob.VehicleScheduleId != null && materialJob.VehicleSchedule.Vehicle != null)
                {
                    transNew.VehicleId = materialJob.VehicleSchedule.Vehicle.Id;
                    transNew.VehicleReg = materialJob.VehicleSchedule.Vehicle.Registration;
                }
                else
                {
                    transNew.VehicleReg = "";
                }

                // A weighbridge vehicle registration wins over the choice above. Only VehicleReg
                // changes, so VehicleId can still point at the vehicle picked earlier.
                if (materialJob.WeighbridgeJob != null && materialJob.WeighbridgeJob.Vehicle != null && materialJob.WeighbridgeJob.Vehicle.Registration != transNew.VehicleReg)
                {
                    transNew.VehicleReg = materialJob.WeighbridgeJob.Vehicle.Registration;
                }

                // Driver order: the job's driver text, then the schedule's driver, then the
                // schedule vehicle's default driver, else "". When there is neither a job driver
                // nor a schedule, VehicleDriver is not assigned.
                if (!string.IsNullOrEmpty(materialJob.Driver))
                {
                    transNew.VehicleDriver = materialJob.Driver;
                }
                else if (materialJob.VehicleScheduleId != null)
                {
                    if (materialJob.VehicleSchedule.DriverId != null)
                        transNew.VehicleDriver = materialJob.VehicleSchedule.Driver.Name;
                    else if (materialJob.VehicleSchedule.VehicleId != null && materialJob.VehicleSchedule.Vehicle.DefaultDriverId != null)
                        transNew.VehicleDriver = materialJob.VehicleSchedule.Vehicle.Driver.Name;
                    else
                        transNew.VehicleDriver = "";
                }

                // Event time for jobs at a non-waste-in outlet. The value is cleared, then the
                // weighbridge time wins if the weighbridge date is later than the schedule date.
                // Example: schedule dated the 1st and weighbridge dated the 3rd gives the parsed
                // TimeOffSite, or the weighbridge date if parsing fails. Otherwise the order is
                // schedule date, parsed TimeOffSite, weighbridge date, then job date.
                if (materialJob.Outlet != null && !OutletHelper.IsOutletWasteIn(materialJob.Outlet.Code, dc))
                {
                    transNew.EventTimestamp = null;

                    if (materialJob.WeighbridgeJob != null && materialJob.VehicleSchedule != null && materialJob.WeighbridgeJob.Date != null && materialJob.VehicleSchedule.Date != null && materialJob.WeighbridgeJob.Date > materialJob.VehicleSchedule.Date)
                    {
                        if (!string.IsNullOrEmpty(materialJob.WeighbridgeJob.TimeOffSite))
                        {
                            // A TimeOffSite text that does not parse leaves null here, which the
                            // next check replaces with the weighbridge date.
                            transNew.EventTimestamp = ParseHelper.TryParseDateTime(materialJob.WeighbridgeJob.TimeOffSite);

                            if (transNew.EventTimestamp == null)
                            {
                                transNew.EventTimestamp = materialJob.WeighbridgeJob.Date;
                            }
                        }
                        else
                        {
                            transNew.EventTimestamp = materialJob.WeighbridgeJob.Date;
                        }
                    }
                    else
                    {
                        if (materialJob.VehicleSchedule != null)
                        {
                            transNew.EventTimestamp = materialJob.VehicleSchedule.Date;
                        }
                        else if (materialJob.WeighbridgeJob != null && !string.IsNullOrEmpty(materialJob.WeighbridgeJob.TimeOffSite))
                        {
                            transNew.EventTimestamp = ParseHelper.TryParseDateTime(materialJob.WeighbridgeJob.TimeOffSite);
                        }

                        if (transNew.EventTimestamp == null)
                        {
                            if (materialJob.WeighbridgeJob != null)
                            {
                                transNew.EventTimestamp = materialJob.WeighbridgeJob.Date;
                            }
                            else
                            {
                                transNew.EventTimestamp = materialJob.Date;
                            }
                        }
                    }
                }
                else
                {
                    // Waste-in outlets, or jobs with no outlet, skip the weighbridge-later test.
                    // The value is not cleared first, so with no schedule and no weighbridge
                    // TimeOffSite, a timestamp already on transNew survives the null check below.
                    if (materialJob.VehicleSchedule != null)
                    {
                        transNew.EventTimestamp = materialJob.VehicleSchedule.Date;
                    }
                    else if (materialJob.WeighbridgeJob != null && !string.IsNullOrEmpty(materialJob.WeighbridgeJob.TimeOffSite))
                    {
                        transNew.EventTimestamp = ParseHelper.TryParseDateTime(materialJob.WeighbridgeJob.TimeOffSite);
                    }

                    if (transNew.EventTimestamp == null)
                    {
                        if (materialJob.WeighbridgeJob != null)
                        {
                            transNew.EventTimestamp = materialJob.WeighbridgeJob.Date;
                        }
                        else
                        {
                            transNew.EventTimestamp = materialJob.Date;
                        }
                    }
                }

                // First payment date recorded against this job id, fetched through PaymentHelper.
                transNew.FirstPaymentDate = PaymentHelper.GetJobPaymentDate(null, materialJob.Id, dc);

                transNew.TimeRequired = materialJob.Time;
                transNew.TimeType = materialJob.TimeType;
                transNew.CashSale = materialJob.MaterialOrder.CashSale;
                transNew.ContactName = materialJob.MaterialOrder.ContactName;
                transNew.ContactTel = materialJob.MaterialOrder.ContactTel;

                // Batch ticket number is the weighbridge outlet's prefix, or nothing, followed by
                // the batch number. The weighbridge customer order ref beats the job's, and an
                // empty consignment note number is stored as null.
                if (materialJob.WeighbridgeJob != null)
                {
                    transNew.WeighbridgeBatchTicketNo = (materialJob.WeighbridgeJob.Outlet != null ? materialJob.WeighbridgeJob.Outlet.BatchTicketNoPreFix : "") + materialJob.WeighbridgeJob.BatchTicketNo;
                    transNew.CustomerOrderNo = !string.IsNullOrEmpty(materialJob.WeighbridgeJob.CustomerOrderRef) ? materialJob.WeighbridgeJob.CustomerOrderRef : materialJob.CustOrderNo;
                    transNew.ConsignmentNoteCode = string.IsNullOrEmpty(materialJob.WeighbridgeJob.ConsignmentNoteNumber) ? null : materialJob.WeighbridgeJob.ConsignmentNoteNumber;
                }
                else
                {
                    // Without a weighbridge job only the customer order number is set, defaulting
                    // to "". ConsignmentNoteCode and WeighbridgeBatchTicketNo are not assigned.
                    transNew.CustomerOrderNo = materialJob.CustOrderNo != null ? materialJob.CustOrderNo : "";
                }

                // When this setting is on: weighbridge on/off times if weighbridge data exists,
                // else the job's collect-site time (falling back to deliver-site) and completion
                // time, converted to strings. When it is off: mobile-status jobs use the
                // deliver-site time for outbound and the collect-site time otherwise; weighbridge
                // times are next; with neither, the times are not assigned.
                if (generateTransactionItemComponentsOnIntoPlaneRoutes)
                {
                    if (materialJob.WeighbridgeJob != null)
                    {
                        transNew.TimeOnSite = materialJob.WeighbridgeJob.TimeOnSite;
                        transNew.TimeOffSite = materialJob.WeighbridgeJob.TimeOffSite;
                    }
                    else
                    {
                        transNew.TimeOnSite = Convert.ToString(materialJob.TimeOnCollectSite != null ? materialJob.TimeOnCollectSite : materialJob.TimeOnDeliverSite);
                        transNew.TimeOffSite = Convert.ToString(materialJob.TimeComplete);
                    }
                }
                else
                {
                    if (materialJob.StatusMobile != null)
                    {
                        if (materialJob.TrafficDirection == TrafficDirection.Outbound)
                        {
                            transNew.TimeOnSite = Convert.ToString(materialJob.TimeOnDeliverSite);
                        }
                        else
                        {
                            transNew.TimeOnSite = Convert.ToString(materialJob.TimeOnCollectSite);
                        }
                        transNew.TimeOffSite = Convert.ToString(materialJob.TimeComplete);
                    }
                    else if (materialJob.WeighbridgeJob != null)
                    {
                        transNew.TimeOnSite = materialJob.WeighbridgeJob.TimeOnSite;
                        transNew.TimeOffSite = materialJob.WeighbridgeJob.TimeOffSite;
                    }
                }

                transNew.TimeDelivered = materialJob.TimeDelivered;
                transNew.TimeScheduled = materialJob.TimeScheduled;
                transNew.TimeOnRouteToCollect = materialJob.TimeOnRouteToCollect;
                transNew.TimeOnRouteToDeliver = materialJob.TimeOnRouteToDeliver;

                // Marks the transaction as concrete when any non-deleted item's product has an RMC
                // product with an aggregate type, and copies the pour and water details.
                if (materialJob.MaterialJobItems.Any(a => !a.Deleted && a.Product != null && a.Product.RMCProduct != null && a.Product.RMCProduct.AggregateTypeId.HasValue))
                {
                    transNew.IsConcreteThroughMaterials = true;
                    transNew.ConcreteTimeStartPour = materialJob.ConcreteTimeStartPour;
                    transNew.ConcreteTiemStopPour = materialJob.ConcreteTimeStopPour;
                    transNew.ConcreteUnauthorisedWater = materialJob.ConcreteUnauthorisedWater;
                    transNew.ConcreteUncarriedQuantity = materialJob.ConcreteUncarriedQuantity;
                }

                transNew.ContractOrderNo = materialJob.MaterialOrder.OrderNo.ToString();

                // Only for the Ixrofen client code: order references 2, 3 and 4 map to external
                // refs 1, 2 and 3, trimmed. Null, whitespace or zero becomes "".
                if (ClientCodeHelper.GetClientCode(SettingsHelper.LoadSetting("companycode", dc)) == ClientCode.Ixrofen)
                {
                    transNew.ExternalRef1 = !materialJob.MaterialOrder.Reference2.IsNullWhitespaceOrZero() ? materialJob.MaterialOrder.Reference2.ToString().Trim() : "";
                    transNew.ExternalRef2 = !materialJob.MaterialOrder.Reference3.IsNullWhitespaceOrZero() ? materialJob.MaterialOrder.Reference3.ToString().Trim() : "";
                    transNew.ExternalRef3 = !materialJob.MaterialOrder.Reference4.IsNullWhitespaceOrZero() ? materialJob.MaterialOrder.Reference4.ToString().Trim() : "";
                }

                // SIC code order: weighbridge SIC when the setting is on and one exists, then the
                // order's SIC code, else "".
                transNew.SicCode = materialShowAndUseWeighbridgeSICCode && materialJob.WeighbridgeJob != null && materialJob.WeighbridgeJob.SicCode != null ? materialJob.WeighbridgeJob.SicCode.Code : materialJob.MaterialOrder.SicCode != null ? materialJob.MaterialOrder.SicCode.Code : "";

                transNew.SalesRepId = materialJob.MaterialOrder.RepId;
                transNew.SalesRepCode = materialJob.MaterialOrder.SalesRep != null ? materialJob.MaterialOrder.SalesRep.Code : "";
                transNew.SalesRepName = materialJob.MaterialOrder.SalesRep != null ? materialJob.MaterialOrder.SalesRep.Name : "";

                // True when any non-deleted weighbridge job exists for the ticket. A job item with
                // a weighbridge item also sets it true inside the loop, which changes the haulier
                // fallback for that item and later ones.
                transNew.HasParsedThroughWeighbridge = materialJob.WeighbridgeJobs.Any(a => !a.Deleted);

                // Outbound jobs take the "From" signatures from the weighbridge job when one
                // exists, and the "To" side always from the job. Inbound jobs do the reverse.
                // Operator signed-by falls back to the weighbridge creator. Driver signed-by is
                // the signature name, then DriverOverride, then the driver's name, else "".
                // Bad-debt fields are copied only in the outbound weighbridge case.
                if (materialJob.TrafficDirection == TrafficDirection.Outbound)
                {
                    if (transNew.HasParsedThroughWeighbridge && materialJob.WeighbridgeJob != null)
                    {
                        transNew.FromEmployeeSignature = materialJob.WeighbridgeJob.OperatorSignature;
                        transNew.FromOtherSignature = materialJob.WeighbridgeJob.DriverSignature;
                        if (!string.IsNullOrEmpty(materialJob.WeighbridgeJob.OperatorSignatureName))
                        {
                            transNew.FromEmployeeSignatureSignedBy = materialJob.WeighbridgeJob.OperatorSignatureName;
                        }
                        else
                        {
                            transNew.FromEmployeeSignatureSignedBy = materialJob.WeighbridgeJob.CreatedBy;
                        }
                        if (!string.IsNullOrEmpty(materialJob.WeighbridgeJob.DriverSignatureName))
                        {
                            transNew.FromOtherSignatureSignedBy = materialJob.WeighbridgeJob.DriverSignatureName;
                        }
                        else
                        {
                            transNew.FromOtherSignatureSignedBy = string.IsNullOrEmpty(materialJob.WeighbridgeJob.DriverOverride) ? (materialJob.WeighbridgeJob.Driver != null? materialJob.WeighbridgeJob.Driver.Name: "" ) : materialJob.WeighbridgeJob.DriverOverride;
                        }

                        transNew.BadDebt = materialJob.WeighbridgeJob.BadDebt;
                        transNew.BadDebtContact = materialJob.WeighbridgeJob.BadDebtContact;
                        transNew.BadDebtTel = materialJob.WeighbridgeJob.BadDebtTel;
                        transNew.BadDebtNotes = materialJob.WeighbridgeJob.BadDebtNotes;
                    }
                    else
                    {
                        transNew.FromEmployeeSignature = materialJob.FromEmployeeSignature;
                        transNew.FromOtherSignature = materialJob.FromOtherSignature;
                        transNew.FromEmployeeSignatureSignedBy = materialJob.FromEmployeeSignatureSignedBy;
                        transNew.FromOtherSignatureSignedBy = materialJob.FromOtherSignatureSignedBy;
                    }

                    transNew.ToEmployeeSignature = materialJob.ToEmployeeSignature;
                    transNew.ToOtherSignature = materialJob.ToOtherSignature;
                    transNew.ToEmployeeSignatureSignedBy = materialJob.ToEmployeeSignatureSignedBy;
                    transNew.ToOtherSignatureSignedBy = materialJob.ToOtherSignatureSignedBy;
                }
                else
                {
                    transNew.FromEmployeeSignature = materialJob.FromEmployeeSignature;
                    transNew.FromOtherSignature = materialJob.FromOtherSignature;
                    transNew.FromEmployeeSignatureSignedBy = materialJob.FromEmployeeSignatureSignedBy;
                    transNew.FromOtherSignatureSignedBy = materialJob.FromOtherSignatureSignedBy;

                    if (transNew.HasParsedThroughWeighbridge && materialJob.WeighbridgeJob != null)
                    {
                        transNew.ToEmployeeSignature = materialJob.WeighbridgeJob.OperatorSignature;
                        transNew.ToOtherSignature = materialJob.WeighbridgeJob.DriverSignature;

                        if (!string.IsNullOrEmpty(materialJob.WeighbridgeJob.OperatorSignatureName))
                        {
                            transNew.ToEmployeeSignatureSignedBy = materialJob.WeighbridgeJob.OperatorSignatureName;
                        }
                        else
                        {
                            transNew.ToEmployeeSignatureSignedBy = materialJob.WeighbridgeJob.CreatedBy;
                        }
                        if (!string.IsNullOrEmpty(materialJob.WeighbridgeJob.DriverSignatureName))
                        {
                            transNew.ToOtherSignatureSignedBy = materialJob.WeighbridgeJob.DriverSignatureName;
                        }
                        else
                        {
                            transNew.ToOtherSignatureSignedBy = string.IsNullOrEmpty(materialJob.WeighbridgeJob.DriverOverride) ? (materialJob.WeighbridgeJob.Driver != null? materialJob.WeighbridgeJob.Driver.Name : "") : materialJob.WeighbridgeJob.DriverOverride;
                        }
                    }
                    else
                    {
                        transNew.ToEmployeeSignature = materialJob.ToEmployeeSignature;
                        transNew.ToOtherSignature = materialJob.ToOtherSignature;
                        transNew.ToEmployeeSignatureSignedBy = materialJob.ToEmployeeSignatureSignedBy;
                        transNew.ToOtherSignatureSignedBy = materialJob.ToOtherSignatureSignedBy;
                    }
                }

                transNew.ExtraWaterSignature = materialJob.ConcreteExtraWaterSignature;
                transNew.ExtraWaterSignedBy = materialJob.ConcreteExtraWaterSignedBy;

                // Tip ticket number defaults to the ticket number as text. The item loop may later
                // replace it with an external weighbridge ticket number.
                transNew.TippTicketNo = !string.IsNullOrEmpty(materialJob.TippTicketNo) ? materialJob.TippTicketNo : materialJob.TicketNo.ToString();
                transNew.TipOutletId = materialJob.TippOutletId;
                // The tip outlet code is read through Outlet1 whenever TippOutletId is set.
                transNew.TipOutletCode = materialJob.TippOutletId != null ? materialJob.Outlet1.Code : "";
                transNew.Miles = materialJob.Miles;
                transNew.HaulierRef = materialJob.WeighbridgeJob != null ? materialJob.WeighbridgeJob.HaulierRef : materialJob.HaulierRef;

                // Haulier from vehicle assignment is used only for jobs that never went through a
                // weighbridge. A weighbridge haulier set just below overrides it, and the job's
                // HaulierId in the loop applies only when neither gave a code.
                if (!transNew.HasParsedThroughWeighbridge && materialJob.HaulierIdSetOnVehicleAssign != null)
                {
                    Supplier haulier = SupplierHelper.GetHaulierFromIdInclDeleted(materialJob.HaulierIdSetOnVehicleAssign.Value, dc);

                    if (haulier != null)
                    {
                        transNew.HaulierId = haulier.Id;
                        transNew.HaulierCode = haulier.Code;
                        transNew.HaulierName = haulier.Name;
                        transNew.HaulierSelfBilled = haulier.SupplierSelfBill.HasValue ? haulier.SupplierSelfBill.Value : false;
                        transNew.HaulierInternal = haulier.Internal;
                    }
                }

                transNew.LoadingAdditionalJobReference = materialJob.LoadingAdditionalJobReference;
                transNew.UnloadingAdditionalJobReference = materialJob.UnloadingAdditionalJobReference;
                
                // The supplier comes from the outlet's supplier. With the port setting on,
                // outbound jobs use the loading reference as supplier ticket number and others the
                // unloading reference; with it off, the number is "".
                if (materialJob.Outlet != null && materialJob.Outlet.Supplier != null)
                {
                    transNew.SupplierFromId = materialJob.Outlet.Supplier.Id;
                    transNew.SupplierFromName = materialJob.Outlet.Supplier.Name;

                    if(SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materials_portexternalreferencetoticketno", dc), false))
                    {
                        if (materialJob.TrafficDirection == TrafficDirection.Outbound)
                        {
                            
                            transNew.SupplierFromTicketNo = transNew.LoadingAdditionalJobReference;
                        }
                        else
                        {
                            transNew.SupplierFromTicketNo = transNew.UnloadingAdditionalJobReference;
                        }
                    }else
                    {
                        transNew.SupplierFromTicketNo = "";
                    }

                    transNew.SupplierFromInvoiceNo = "";
                    
                }

                // Self-bill flag taken only from the weighbridge haulier. It is applied to every
                // item that does not take the job-haulier fallback in the loop.
                bool createInvoiceSelfBill = false;

                if (materialJob.WeighbridgeJob != null)
                {
                    transNew.NotesWeighbridge = materialJob.WeighbridgeJob.Notes;
                    transNew.TippLocation = materialJob.WeighbridgeJob.Location != null ? materialJob.WeighbridgeJob.Location.Code : "";

                    if (materialJob.WeighbridgeJob.HualierId != null)
                    {
                        Supplier haulier = SupplierHelper.GetHaulierFromIdInclDeleted(materialJob.WeighbridgeJob.HualierId.Value, dc);

                        if (haulier != null)
                        {
                            transNew.HaulierId = haulier.Id;
                            transNew.HaulierCode = haulier.Code;
                            transNew.HaulierName = haulier.Name;
                            transNew.HaulierSelfBilled = haulier.SupplierSelfBill.HasValue ? haulier.SupplierSelfBill.Value : false;
                            createInvoiceSelfBill = haulier.SupplierSelfBill.GetValueOrDefault();
                            transNew.HaulierInternal = haulier.Internal;
                        }
                    }
                }

                // Copies the job's non-deleted associated ticket numbers, skipping any whose Value
                // and Location already exist on a non-deleted transaction entry, so reruns in
                // update mode add no duplicates. Created is now, and CreatedBy is the job record's
                // creator.
                foreach (JobAssociatedTicketNo item in materialJob.JobAssociatedTicketNos.Where(a=> !a.Deleted))
                {
                    if(!transNew.TransactionAssociatedTicketNos.Any(x=> !x.Deleted && x.Value == item.Value && x.Location == item.Location))
                        transNew.TransactionAssociatedTicketNos.Add(new TransactionAssociatedTicketNo()
                            {
                               Location = item.Location,
                               Created=DateTime.Now, 
                               CreatedBy = item.CreatedBy,
                               Value = item.Value,
                               LocationType = item.LocationType,
                               MaterialJobItemId = item.MaterialJobItemId
                            });
                }

                // Needs the address and event time set above. The project phase current at that
                // time for that address fills the phase fields, and nothing changes when none is
                // found.
                if (transNew.AddressId != null && transNew.EventTimestamp != null)
                {
                    ProjectPhase pp = ProjectPhaseHelper.Get_AddressProjectPhase_ForDate(transNew.AddressId.Value, transNew.EventTimestamp.Value, dc);

                    if (pp != null)
                    {
                        transNew.ProjectPhaseId = pp.Id;
                        transNew.ProjectPhaseCode = pp.Code;
                        transNew.ProjectPhaseDescription = pp.Description;
                        transNew.ProjectPhaseSmartWasteId = pp.SmartWasteProjectPhaseId;
                    }
                }

                // Null when the setting is empty or matches no product. In that case "X" orders
                // keep their own products and normal pricing.
                Product wbProdWasteTransfer = ProductHelper.GetProductFromCode(materialAllowOnlyProductsSwitch, dc);

                // TTBC becomes TBC on each new item. A TBC item never gets CreateInvoice true.
                bool TTBC = materialJob.MaterialOrder.TTBC;

                // One pass per non-deleted job item. Each pass locates or creates a transaction
                // item, fills it only when it is not invoiced (or agency is on), and adds its
                // total to the transaction total.
                foreach (MaterialJobItem item in materialJob.MaterialJobItems.Where(a => !a.Deleted))
                {
                    // The weighbridge job's creation time is used to check whether a positive
                    // payment was taken before weighing.
                    DateTime? weighbridgeJobCreated = item.WeighbridgeJobItem == null ? null : item.WeighbridgeJobItem.WeighbridgeJob.Created;

                    bool paymentExist = false;

                    // paymentExist is true if a positive non-deleted payment on this job predates
                    // the weighbridge job, else whatever GetMaterialPaymentsExist reports. It
                    // switches tax to the required quantity and selects the paid pricing branches
                    // below.
                    if (weighbridgeJobCreated != null)
                    {
                        paymentExist = dc.Payments.Any(a => !a.Deleted && a.Value > 0 && a.MaterialJobId == item.MaterialJobId && weighbridgeJobCreated.Value > a.Created);
                    }

                    if (!paymentExist)
                    {
                        paymentExist = PaymentHelper.GetMaterialPaymentsExist(item.MaterialJobId.Value, dc);
                    }

                    bool locateExistingTransItem = false;

                    TransactionItem transItem = null;

                    // Update mode matches an existing non-deleted item by product id, plus the
                    // buy/sell flag unless purchasing is enabled. Next it tries the weighbridge
                    // item's product when that differs. A new item is created only while the job
                    // has more non-deleted items than the transaction. Example: 3 job items, 2
                    // transaction items and no match gives one new item; once it is added the
                    // counts are equal, so a further unmatched item gets null and is skipped.
                    if (updateMode)
                    {
                        transItem = transNew.TransactionItems.FirstOrDefault(a => a.ProductId == item.ProductId && !a.Deleted && (purchasingEnabled ? true : a.ProductPriceBuyOrSell == item.ProductPriceBuyOrSell));

                        if (transItem == null && item.WeighbridgeJobItem != null && item.WeighbridgeJobItem.ProductId != null && item.WeighbridgeJobItem.ProductId != item.ProductId)
                        {
                            transItem = transNew.TransactionItems.FirstOrDefault(a => a.ProductId == item.WeighbridgeJobItem.ProductId && !a.Deleted && (purchasingEnabled ? true : a.ProductPriceBuyOrSell == item.WeighbridgeJobItem.ProductPriceBuyOrSell));
                        }

                        if (transItem == null && materialJob.MaterialJobItems.Count(a => !a.Deleted) > transNew.TransactionItems.Count(a => !a.Deleted)) 
                        {
                            transItem = new TransactionItem { TransactionId = transNew.Id, 
                                                      Created = DateTime.Now, 
                                                      CreatedBy = user, 
                                                      Quantity = qty, 
                                                      EventItemTypeId = 0, 
                                                      TBC = TTBC, 
                                                      ProductId = item.ProductId };

                            // Marks this item as newly created so it is added to
                            // transNew.TransactionItems after being filled.
                            locateExistingTransItem = true;
                        }
                    }
                    else
                    {
                        // Outside update mode every job item gets a fresh transaction item. Its
                        // product fields are set in the fill block below.
                        transItem = new TransactionItem { TransactionId = transNew.Id, 
                                                      Created = DateTime.Now, 
                                                      CreatedBy = user, 
                                                      Quantity = qty, 
                                                      EventItemTypeId = 0,
                                                      TBC = TTBC};
                    }

                    if (transItem != null)
                    {
                        transItem.MaterialOrderItemId = item.MaterialOrderItemId;
                    }

                    // An item already tied to an invoice is refilled only when agency is enabled.
                    // Otherwise only the cash-sale net-weight patch in the else branch can touch
                    // it.
                    if (transItem != null && (transItem.Invoice == null || agencyEnabled))
                    {
                        // Nested choice: a job at WeighbridgeComplete status whose item has no
                        // invoice id gives false; otherwise a TBC item gives false; otherwise the
                        // account's CreateInvoices flag, or true when the order has no account.
                        transItem.CreateInvoice = materialJob.Status == (int)JobStatusType.WeighbridgeComplete && transItem.InvoiceId == null ? false : transItem.TBC ? false : materialJob.MaterialOrder.Account != null ? materialJob.MaterialOrder.Account.CreateInvoices : true;

                        Company jobItemCompany = MaterialJobHelper.GetCompanyForJobItem(item, dc);

                        if (jobItemCompany != null)
                        {
                            transItem.CompanyId = jobItemCompany.Id;
                            transItem.CompanyCode = jobItemCompany.CompanyCode;
                        }

                        // The external number replaces TippTicketNo only while that is blank or
                        // equal to TicketNo. After one item replaces it, later items keep that
                        // first external number unless it happens to equal the ticket number.
                        if (((string.IsNullOrEmpty(transNew.TippTicketNo) || transNew.TippTicketNo == transNew.TicketNo) && !string.IsNullOrEmpty(item.ExternalWeighbridgeTicketNo)) && materialUseExternalTipNoAsTipNo)
                        {
                            transNew.TippTicketNo = item.ExternalWeighbridgeTicketNo;
                        }

                        // A null HaulageRequired counts as "H". Only the upper-cased value "X"
                        // together with a resolved switch product changes the product and pricing.
                        string haulageReqTypeSum = (item.MaterialJob.MaterialOrder.HaulageRequired == null ? "H" : item.MaterialJob.MaterialOrder.HaulageRequired.Value.ToString());

                        // For "X" orders every product field, ProductId included, comes from the
                        // switch product. The licence lookup later in the loop therefore uses the
                        // switch product's id. RMC fields are filled only when that product has an
                        // RMC record.
                        if (haulageReqTypeSum.ToUpper() == "X" && wbProdWasteTransfer != null)
                        {
                            transItem.ProductCode = wbProdWasteTransfer.Code;
                            transItem.ProductDescription = wbProdWasteTransfer.Description;
                            transItem.ProductCapacity = wbProdWasteTransfer.Capacity;
                            transItem.ProductId = wbProdWasteTransfer.Id;
                            transItem.SingleInvoiceType = wbProdWasteTransfer.SingleInvoiceType;
                            transItem.ProductGroupId = wbProdWasteTransfer.ProductTypeId;
                            if (wbProdWasteTransfer.ProductType != null)
                            {
                                transItem.ProductGroupCode = wbProdWasteTransfer.ProductType.Code;
                                transItem.ProductGroupDesc = wbProdWasteTransfer.ProductType.Description;
                            }
                            if (wbProdWasteTransfer.RMCProduct != null)
                            {
                                transItem.RMCAggregateSizeCode = wbProdWasteTransfer.RMCProduct.RMCAggregateSize != null ? wbProdWasteTransfer.RMCProduct.RMCAggregateSize.Code : "";
                                transItem.RMCAggregateSizeDescription = wbProdWasteTransfer.RMCProduct.RMCAggregateSize != null ? wbProdWasteTransfer.RMCProduct.RMCAggregateSize.Description : "";
                                transItem.RMCConcreteGradeCode = wbProdWasteTransfer.RMCProduct.RMCConcreteGrade != null ? wbProdWasteTransfer.RMCProduct.RMCConcreteGrade.Code : "";
                                transItem.RMCConcreteGradeDescription = wbProdWasteTransfer.RMCProduct.RMCConcreteGrade != null ? wbProdWasteTransfer.RMCProduct.RMCConcreteGrade.Description : "";
                                transItem.RMCAggregateTypeCode = wbProdWasteTransfer.RMCProduct.RMCAggregateType != null ? wbProdWasteTransfer.RMCProduct.RMCAggregateType.Code : "";
                                transItem.RMCAggregateTypeDescription = wbProdWasteTransfer.RMCProduct.RMCAggregateType != null ? wbProdWasteTransfer.RMCProduct.RMCAggregateType.Description : "";
                                transItem.RMCBatchBookRef = wbProdWasteTransfer.RMCProduct.BatchBookRef;
                                transItem.RMCCementTypeCode = wbProdWasteTransfer.RMCProduct.RMCCementType != null ? wbProdWasteTransfer.RMCProduct.RMCCementType.Code : "";
                                transItem.RMCCementTypeDescription = wbProdWasteTransfer.RMCProduct.RMCCementType != null ? wbProdWasteTransfer.RMCProduct.RMCCementType.Description : "";
                                transItem.RMCClassCode = wbProdWasteTransfer.RMCProduct.RMCClass != null ? wbProdWasteTransfer.RMCProduct.RMCClass.Code : "";
                                transItem.RMCMinimumCemContent = wbProdWasteTransfer.RMCProduct.MinimumCemContent;
                                transItem.RMCMixTypeCode = wbProdWasteTransfer.RMCProduct.RMCMixType != null ? wbProdWasteTransfer.RMCProduct.RMCMixType.Code : "";
                                transItem.RMCMixTypeDescription = wbProdWasteTransfer.RMCProduct.RMCMixType != null ? wbProdWasteTransfer.RMCProduct.RMCMixType.Description : "";
                                transItem.RMCSlumpCode = wbProdWasteTransfer.RMCProduct.RMCSlump != null ? wbProdWasteTransfer.RMCProduct.RMCSlump.Code : "";
                                transItem.RMCSlumpDescription = wbProdWasteTransfer.RMCProduct.RMCSlump != null ? wbProdWasteTransfer.RMCProduct.RMCSlump.Description : "";
                                transItem.RMCSlumpValue = wbProdWasteTransfer.RMCProduct.RMCSlump != null ? wbProdWasteTransfer.RMCProduct.RMCSlump.Slump : (int?)null;
                            }
                        }
                        else
                        {
                            // Normal case: product fields come from the job item's product. Group
                            // code and description, and RMC fields, are assigned only when those
                            // related records exist, so in update mode older values stay
                            // otherwise.
                            transItem.ProductId = item.ProductId;
                            transItem.ProductGroupId = item.Product != null ? item.Product.ProductTypeId : (int?)null;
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
                                    transItem.RMCAggregateSizeCode = item.Product.RMCProduct.RMCAggregateSize != null ? item.Product.RMCProduct.RMCAggregateSize.Code : "";
                                    transItem.RMCAggregateSizeDescription = item.Product.RMCProduct.RMCAggregateSize != null ? item.Product.RMCProduct.RMCAggregateSize.Description : "";
                                    transItem.RMCAggregateTypeCode = item.Product.RMCProduct.RMCAggregateType != null ? item.Product.RMCProduct.RMCAggregateType.Code : "";
                                    transItem.RMCAggregateTypeDescription = item.Product.RMCProduct.RMCAggregateType != null ? item.Product.RMCProduct.RMCAggregateType.Description : "";
                                    transItem.RMCBatchBookRef = item.Product.RMCProduct.BatchBookRef;
                                    transItem.RMCCementTypeCode = item.Product.RMCProduct.RMCCementType != null ? item.Product.RMCProduct.RMCCementType.Code : "";
                                    transItem.RMCCementTypeDescription = item.Product.RMCProduct.RMCCementType != null ? item.Product.RMCProduct.RMCCementType.Description : "";
                                    transItem.RMCClassCode = item.Product.RMCProduct.RMCClass != null ? item.Product.RMCProduct.RMCClass.Code : "";
                                    transItem.RMCMinimumCemContent = item.Product.RMCProduct.MinimumCemContent;
                                    transItem.RMCMixTypeCode = item.Product.RMCProduct.RMCMixType != null ? item.Product.RMCProduct.RMCMixType.Code : "";
                                    transItem.RMCMixTypeDescription = item.Product.RMCProduct.RMCMixType != null ? item.Product.RMCProduct.RMCMixType.Description : "";
                                    transItem.RMCSlumpCode = item.Product.RMCProduct.RMCSlump != null ? item.Product.RMCProduct.RMCSlump.Code : "";
                                    transItem.RMCSlumpDescription = item.Product.RMCProduct.RMCSlump != null ? item.Product.RMCProduct.RMCSlump.Description : "";
                                    transItem.RMCSlumpValue = item.Product.RMCProduct.RMCSlump != null ? item.Product.RMCProduct.RMCSlump.Slump : (int?)null;
                                    transItem.RMCConcreteGradeCode = item.Product.RMCProduct.RMCConcreteGrade != null ? item.Product.RMCProduct.RMCConcreteGrade.Code : "";
                                    transItem.RMCConcreteGradeDescription = item.Product.RMCProduct.RMCConcreteGrade != null ? item.Product.RMCProduct.RMCConcreteGrade.Description : "";
                                }
                            }
                        }
                     
                        
                        transItem.CustomerOrderNo = item.CustomerOrderNo != null ? item.CustomerOrderNo : "";
                        transItem.QuantityRequired = item.Qty;
                        // The recorded quantity beats the required quantity. Estimated weight is
                        // the product's EstWeight times that quantity, with nulls as 0. Example:
                        // EstWeight 1.5 and quantity 4 give 6.
                        transItem.Quantity = item.QtyRecorded != null ? item.QtyRecorded : item.Qty;
                        transItem.EstimatedWeight = (item.Product == null ? 0 : item.Product.EstWeight ?? 0) * (transItem.Quantity ?? 0);

                        // Outlet, location and activity come from the job's outlet, else from the
                        // order item's outlet. With neither, these fields are not assigned.
                        if (item.MaterialJob.OutletId != null)
                        {
                            transItem.OutletId = item.MaterialJob.OutletId;
                            transItem.OutletCode = item.MaterialJob.OutletId != null ? item.MaterialJob.Outlet.Code : "";
                            transItem.Outlet = item.MaterialJob.Outlet != null ? item.MaterialJob.Outlet.Name : "";
                            transItem.OutletType = item.MaterialJob.Outlet != null ? item.MaterialJob.Outlet.Type : "";
                            transItem.LocationId = item.MaterialJob.Outlet.LocationId;
                            transItem.LocationCode = item.MaterialJob.Outlet.Location != null ? item.MaterialJob.Outlet.Location.Code : "";
                            transItem.LocationDescription = item.MaterialJob.Outlet.Location != null ? item.MaterialJob.Outlet.Location.Description : "";
                            transItem.ActivityId = item.MaterialJob.Outlet.ActivityId;
                            transItem.ActivityCode = item.MaterialJob.Outlet.ActivityCode != null ? item.MaterialJob.Outlet.ActivityCode.Code : "";
                            transItem.ActivityDescription = item.MaterialJob.Outlet.ActivityCode != null ? item.MaterialJob.Outlet.ActivityCode.Description : "";
                        }
                        else if (item.MaterialOrderItem != null && item.MaterialOrderItem.Outlet != null)
                        {
                            transItem.OutletId = item.MaterialOrderItem.OutletId;
                            transItem.OutletCode = item.MaterialOrderItem.OutletId != null ? item.MaterialOrderItem.Outlet.Code : "";
                            transItem.Outlet = item.MaterialOrderItem.Outlet != null ? item.MaterialOrderItem.Outlet.Name : "";
                            transItem.OutletType = item.MaterialOrderItem.Outlet != null ? item.MaterialOrderItem.Outlet.Type : "";
                            transItem.LocationId = item.MaterialOrderItem.Outlet.LocationId;
                            transItem.LocationCode = item.MaterialOrderItem.Outlet.Location != null ? item.MaterialOrderItem.Outlet.Location.Code : "";
                            transItem.LocationDescription = item.MaterialOrderItem.Outlet.Location != null ? item.MaterialOrderItem.Outlet.Location.Description : "";
                            transItem.ActivityId = item.MaterialOrderItem.Outlet.ActivityId;
                            transItem.ActivityCode = item.MaterialOrderItem.Outlet.ActivityCode != null ? item.MaterialOrderItem.Outlet.ActivityCode.Code : "";
                            transItem.ActivityDescription = item.MaterialOrderItem.Outlet.ActivityCode != null ? item.MaterialOrderItem.Outlet.ActivityCode.Description : "";
                        }

                        // Finds the container id recorded on the weighbridge item for this job
                        // item, then copies code and description of that non-deleted product as
                        // the container.
                        if (wbJob != null)
                        {
                            int? containerId = wbJob.WeighbridgeJobItems.Where(a => a.MaterialJobItemId == item.Id).Select(a => a.ContainerId).FirstOrDefault();

                            Product product = dc.Products.Where(a => a.Id == containerId && a.Deleted == false).FirstOrDefault();
                            if (product != null)
                            {
                                transItem.ContainedInProductCode = product.Code;
                                transItem.ContainedInProductDescription = product.Description;
                            }
                        }

                        // Analysis codes are job-level, so every item of the job gets the same
                        // three values.
                        transItem.Analysis1 = materialJob.Analysis1;
                        transItem.Analysis2 = materialJob.Analysis2;
                        transItem.Analysis3 = materialJob.Analysis3;

                        transItem.EWCCode = item.EWCCode != null ? item.EWCCode.Code : "";
                        // Unit of sale code and description fall back to "" when the item has no
                        // unit id.
                        transItem.UnitOfSaleCode = item.UnitId != null ? item.UnitOfSale.Code : "";
                        transItem.UnitOfSaleDescription = item.UnitId != null ? item.UnitOfSale.Description : "";

                        transItem.AreaId = item.MaterialJob.MaterialOrder.AreaId;
                        transItem.AreaCode = item.MaterialJob.MaterialOrder.AreaId != null ? item.MaterialJob.MaterialOrder.AreaCode.Code : "";
                        transItem.AreaDescription = item.MaterialJob.MaterialOrder.AreaId != null ? item.MaterialJob.MaterialOrder.AreaCode.Description : "";

                        // Zone order: order item zone, then order zone. With the weighbridge-zone
                        // setting on and a weighbridge job present, its zone replaces both, even
                        // when that zone is null.
                        transItem.ZoneId = item.MaterialOrderItem != null && item.MaterialOrderItem.ZoneId != null ? item.MaterialOrderItem.ZoneId : item.MaterialJob.MaterialOrder.ZoneId;
                        transItem.ZoneCode = item.MaterialOrderItem != null && item.MaterialOrderItem.Zone != null ? item.MaterialOrderItem.Zone.Code : item.MaterialJob.MaterialOrder.Zone != null ? item.MaterialJob.MaterialOrder.Zone.Code : "";
                        transItem.ZoneDescription = item.MaterialOrderItem != null && item.MaterialOrderItem.Zone != null ? item.MaterialOrderItem.Zone.Description : item.MaterialJob.MaterialOrder.Zone != null ? item.MaterialJob.MaterialOrder.Zone.Description : "";
                        if (materialUseWeighbridgeZoneOnTransaction && item.WeighbridgeJobItem != null && item.WeighbridgeJobItem.WeighbridgeJob != null)
                        {
                            transItem.ZoneId = item.WeighbridgeJobItem.WeighbridgeJob.ZoneId;
                            transItem.ZoneCode = item.WeighbridgeJobItem.WeighbridgeJob.Zone != null ? item.WeighbridgeJobItem.WeighbridgeJob.Zone.Code : "";
                            transItem.ZoneDescription = item.WeighbridgeJobItem.WeighbridgeJob.Zone != null ? item.WeighbridgeJobItem.WeighbridgeJob.Zone.Description : "";
                        }
                        transItem.PenCode = item.Pen != null ? item.Pen.Code : "";
                        transItem.PenDescription = item.Pen != null ? item.Pen.Description : "";

                        // A weighbridge item forces HasParsedThroughWeighbridge on for the
                        // transaction and replaces the EWC code with the weighbridge item's.
                        if (item.WeighbridgeJobItem != null)
                        {
                            transNew.HasParsedThroughWeighbridge = true;

                            transItem.TareTallyNo = item.WeighbridgeJobItem.TareWeighbridgeTallyNo;
                            transItem.GrossTallyNo = item.WeighbridgeJobItem.GrossWeighbridgeTallyNo;
                            transItem.EWCCode = item.WeighbridgeJobItem.EWCCode != null ? item.WeighbridgeJobItem.EWCCode.Code : "";
                        }

                        // Weights and weigh times are copied per item. Tare and gross weight types
                        // are stored as text, or "" when missing.
                        transItem.Tareweight = item.TareWeight != null ? (decimal?)item.TareWeight : null;
                        transItem.Netweight = item.NetWeight != null ? (decimal?)item.NetWeight : null;
                        transItem.Grossweight = item.GrossWeight != null ? (decimal?)item.GrossWeight : null;

                        transItem.TareDateTime = item.TareWeightDateTime;
                        transItem.TareType = item.TareWeightType != null ? item.TareWeightType.Value.ToString() : "";
                        transItem.GrossDateTime = item.GrossWeightDateTime;
                        transItem.GrossType = item.GrossWeightType != null ? item.GrossWeightType.Value.ToString() : "";

                        // Volume is always cleared for material items.
                        transItem.Volume = null;

                        transItem.HandheldCalcPrices = item.MaterialJob.HandheldCalcPrices;

                        transItem.ProductPriceBuyOrSell = item.ProductPriceBuyOrSell;

                        // purchasing: a 'B' item with purchasing enabled. createPurchaseInvoice: a
                        // 'B' item with purchasing disabled and both haulage sell and haulage cost
                        // unit prices zero or null. The two are never both true, and only
                        // purchasing sets CreateInvoicePurchase.
                        bool purchasing = (item.ProductPriceBuyOrSell == 'B' && purchasingEnabled);
                        bool createPurchaseInvoice = (item.ProductPriceBuyOrSell == 'B' && !purchasingEnabled && (item.HaulierSellUnitPrice.GetValueOrDefault() == 0 && item.HaulageCostUnitCost.GetValueOrDefault() == 0));
                        transItem.CreateInvoicePurchase = purchasing;

                        // Purchase supplier is the order account's supplier, and only for
                        // purchasing items. All other items get the three fields nulled.
                        if (purchasing && materialJob.MaterialOrder.Account != null && materialJob.MaterialOrder.Account.Supplier != null)
                        {
                            transItem.PurchaseSupplierId = materialJob.MaterialOrder.Account.SupplierId;
                            transItem.PurchaseSupplierCode = materialJob.MaterialOrder.Account.Supplier.Code;
                            transItem.PurchaseSupplierName = materialJob.MaterialOrder.Account.Supplier.Name;
                        }
                        else
                        {
                            transItem.PurchaseSupplierId = null;
                            transItem.PurchaseSupplierCode = null;
                            transItem.PurchaseSupplierName = null;
                        }

                        if (createPurchaseInvoice)
                        {
                            transItem.EventItemTypeId = 8;//Disposal
                            // The negated quantity feeds every later product of quantity: haul
                            // prices, CH buy price, tax liable and totals.
                            transItem.Quantity = -transItem.Quantity;
                            
                        }

                        // Licence is looked up by event time, the item's outlet and its possibly
                        // substituted product id, and copied when found.
                        License jobItemLicense = Lookups.LicenceHelper.FindLicense(transNew.EventTimestamp, transItem.OutletId, transItem.ProductId, dc);

                        if (jobItemLicense != null)
                        {
                            transItem.License = jobItemLicense;
                            transItem.LicenseNo = jobItemLicense.PermitNo;
                            transItem.LicenseDescription = jobItemLicense.Description;
                            transItem.LicenseIssuedBy = jobItemLicense.IssuedBy;
                            transItem.LicenseIssuedDate = jobItemLicense.IssuedDate;
                            transItem.LicenseValidFrom = jobItemLicense.ValidFrom;
                            transItem.LicenseValidTo = jobItemLicense.ValidTo;
                        }

                        // Per-item components are built only when the setting is on, the job has
                        // no waste allocation or bulky item strings, and net weight is positive.
                        // Jobs with those strings get components from
                        // CreateWasteAnalysisComponents after the loop.
                        if (includeMaterialComponentsInWasteReport && string.IsNullOrEmpty(item.MaterialJob.WasteAllocation) && string.IsNullOrEmpty(item.MaterialJob.BulkyItem) && transItem.Netweight > 0 && transItem.Netweight != null)
                        {
                            GenerateTransItemComponents(item, transItem, transNew, user, dc);
                        }

                        // The job's own haulier is used only for jobs without weighbridge data,
                        // with no haulier code set yet and no vehicle-assignment haulier. That
                        // haulier's self-bill flag goes on this item; every other item takes the
                        // weighbridge haulier flag captured before the loop.
                        if (!transNew.HasParsedThroughWeighbridge && materialJob.HaulierId != null &&
                                String.IsNullOrEmpty(transNew.HaulierCode) && materialJob.HaulierIdSetOnVehicleAssign == null)
                        {
                            Supplier Supplier = SupplierHelper.GetHaulierFromIdInclDeleted(materialJob.HaulierId.Value, dc);
                            if (Supplier != null)
                            {
                                transNew.HaulierId = Supplier.Id;
                                transNew.HaulierCode = Supplier.Code;
                                transNew.HaulierName = Supplier.Name;
                                transNew.HaulierSelfBilled = Supplier.SupplierSelfBill.HasValue ? Supplier.SupplierSelfBill.Value : false;
                                transItem.CreateInvoiceSelfBill = Supplier.SupplierSelfBill.GetValueOrDefault();
                                transNew.HaulierInternal = Supplier.Internal;
                            }
                        }
                        else
                        {
                            transItem.CreateInvoiceSelfBill = createInvoiceSelfBill;
                        }

                        // Haul unit prices come from the job item, with sell defaulting to 0. A
                        // weighbridge item priced as part load supplies both instead.
                        transItem.HaulBuyUnitPrice = item.HaulageCostUnitCost;
                        transItem.HaulSellUnitPrice = item.HaulierSellUnitPrice ?? 0;

                        if (item.WeighbridgeJobItem != null && item.WeighbridgeJobItem.HaulagePartLoadFromPrice)
                        {
                            transItem.HaulBuyUnitPrice = item.WeighbridgeJobItem.HaulUnitCost;
                            transItem.HaulSellUnitPrice = item.WeighbridgeJobItem.HaulUnitSell;
                        }

                        // A blank cost unit code means 'U'. Otherwise the trimmed code must be
                        // exactly one character for Convert.ToChar to accept it.
                        transItem.HaulBuyUnit = String.IsNullOrEmpty(item.HaulageCostUnitCode) ? 'U' : Convert.ToChar(item.HaulageCostUnitCode.Trim());
                        // Buy unit 'L' charges the unit price once. Any other unit multiplies by
                        // quantity (1 when null) and rounds. Example: 12.50 × 3 with 2 places
                        // gives 37.50.
                        if (transItem.HaulBuyUnit == 'L')
                        {
                            transItem.HaulBuyPrice = transItem.HaulBuyUnitPrice;
                        }
                        else
                        {
                            transItem.HaulBuyPrice = Math.Round((transItem.HaulBuyUnitPrice ?? 0) * (transItem.Quantity ?? 1), transactionDecimalAgainstCalcs, MidpointRounding.AwayFromZero);
                        }

                        // The sell side multiplies only for 'U' and treats every other unit as a
                        // flat charge. This is the reverse test to the buy side, which multiplies
                        // for everything except 'L'.
                        transItem.HaulSellUnit = item.HaulierSellCode ?? 'U';
                        if (transItem.HaulSellUnit == 'U')
                        {
                            transItem.HaulSellPrice = Math.Round((transItem.HaulSellUnitPrice ?? 0) * (transItem.Quantity ?? 1), transactionDecimalAgainstCalcs, MidpointRounding.AwayFromZero);
                        }
                        else
                        {
                            transItem.HaulSellPrice = transItem.HaulSellUnitPrice;
                        }

                        // CH buy price is the supplier buy price times quantity, rounded. The
                        // supplier code and name come from the job outlet's supplier.
                        transItem.CHUnitPrice = item.SupplierBuy;
                        transItem.CHBuyPrice = Math.Round((item.SupplierBuy ?? 0) * (transItem.Quantity ?? 1), transactionDecimalAgainstCalcs, MidpointRounding.AwayFromZero);
                        if (item.MaterialJob.Outlet != null && item.MaterialJob.Outlet.Supplier != null)
                        {
                            transItem.CHSupplierCode = item.MaterialJob.Outlet.Supplier.Code;
                            transItem.CHSupplierDescription = item.MaterialJob.Outlet.Supplier.Name;
                        }


                        // Unit product price source: the weighbridge item unless the
                        // always-use-job-item-price setting is on or there is no weighbridge item.
                        decimal? ProductPrice = item.WeighbridgeJobItem != null && !materialTransactionAlwaysUseMaterialJobItemPrice ? item.WeighbridgeJobItem.ProductPrice : item.ProductPrice;

                        // With a linked Price, its InclusiveOfTax flag decides. Without one, the
                        // item is tax inclusive unless the job's PaymentTax is positive.
                        transItem.TaxInclusive = item.Price != null ? item.Price.InclusiveOfTax : ((item.MaterialJob.PaymentTax == null || item.MaterialJob.PaymentTax <= 0) ? true : false);
                        
                        transItem.TaxCodeId = item.TaxCodeId;
                        transItem.TaxCode = item.TaxCode != null ? item.TaxCode.Code : "";

                        transItem.Tax = 0;
                        transItem.TaxLiable = 0;

                        bool inclTax = transItem.TaxInclusive.HasValue?(bool)transItem.TaxInclusive: false;

                        // TaxRate is fetched by tax code for the event time, or now, and the job's
                        // outlet. TaxLiable is quantity × rate. Example: quantity 2 and rate 3.255
                        // with rounding 2 give 6.51. Tax itself stays 0 unless the item is not
                        // inclusive and the job's PaymentTax is positive.
                        if (item.TaxCode != null)
                        {
                            transItem.TaxRate = FinanceHelper.GetTaxRate(null, item.TaxCode.Code, transNew.EventTimestamp ?? DateTime.Now, item.MaterialJob.OutletId, dc);

                            if (transItem.TaxRate != null)
                            {
                                transItem.TaxLiable = transItem.Quantity * transItem.TaxRate;

                                if (materialTotalTaxDecimalRounding != null && transItem.TaxLiable != null)
                                {
                                    transItem.TaxLiable = Math.Round(transItem.TaxLiable.Value, materialTotalTaxDecimalRounding.Value, MidpointRounding.AwayFromZero);
                                }

                                if(!inclTax && item.MaterialJob.PaymentTax != null && item.MaterialJob.PaymentTax > 0)
                                {
                                    // When payment was taken, tax uses the required quantity Qty
                                    // rather than the recorded one. Example: Qty 5, recorded 4 and
                                    // rate 2 give Tax 10, while TaxLiable is 8.
                                    if (paymentExist)
                                    {
                                        transItem.Tax = item.Qty * transItem.TaxRate;
                                    }
                                    else
                                    {
                                        transItem.Tax = transItem.TaxLiable;
                                    }

                                    if (materialTotalTaxDecimalRounding != null && transItem.Tax != null)
                                    {
                                        transItem.Tax = Math.Round(transItem.Tax.Value, materialTotalTaxDecimalRounding.Value, MidpointRounding.AwayFromZero);
                                    }
                                }
                            }
                        }

                        // job item price modifications
                        if (item.WeighbridgeJobItem != null)
                        {
                            // Weighbridge price adjustments, minimum, maximum and original prices
                            // are carried over. Without a weighbridge item only the modified flag
                            // is reset, leaving any earlier values.
                            transItem.PricePerUnitModifiedAtWeighbridge = item.WeighbridgeJobItem.PricePerUnitModifiedAtWeighbridge;
                            transItem.MinPrice = item.WeighbridgeJobItem.MinPrice;
                            transItem.MaxPrice = item.WeighbridgeJobItem.MaxPrice;
                            transItem.OriginalUnitPrice = item.WeighbridgeJobItem.OriginalUnitPrice;
                            transItem.PriceId = item.WeighbridgeJobItem.PriceId != null ? (long?)item.WeighbridgeJobItem.PriceId : null;

                        }
                        else
                        {
                            transItem.PricePerUnitModifiedAtWeighbridge = false;
                        }

                        // Negates the product price for purchases when positive values are off,
                        // and for 'B' items that are neither purchases nor purchase invoices,
                        // which are 'B' items with haulage priced while purchasing is disabled.
                        // Example: 20 becomes -20.
                        if ((purchasing && !purchasingPositiveValues) || (!purchasing && !createPurchaseInvoice && transItem.ProductPriceBuyOrSell == 'B'))
                        {
                            ProductPrice = ProductPrice != null ? -ProductPrice : null;
                        }

                        // Working total = product price × quantity (0 for purchases) + tax + haul
                        // sell price. The Load branches later subtract haul and tax back out.
                        // Example: 10 × 3 + 2 + 15 = 47, and 47 − (15 + 2) leaves 30 as the total
                        // product price.
                        decimal? totalProductPriceForHaulSalePriceCalc = !purchasing ? ProductPrice * transItem.Quantity : 0;
                        decimal taxForHaulSalePriceCalc = transItem.Tax.GetValueOrDefault();

                        decimal? totalPriceForHaulSalePriceCalc = totalProductPriceForHaulSalePriceCalc + taxForHaulSalePriceCalc;

                        decimal totalNonProductPriceOfJob = transItem.HaulSellPrice.GetValueOrDefault();

                        totalPriceForHaulSalePriceCalc =  totalPriceForHaulSalePriceCalc + totalNonProductPriceOfJob;

                        // Haulage-only "X" orders charge just the haulage. Product price and total
                        // product price are 0, and unit and total price equal the haul sell price.
                        if (haulageReqTypeSum.ToUpper() == "X" && wbProdWasteTransfer != null)
                        {
                            transItem.ProductPrice = 0;
                            transItem.UnitPrice = transItem.HaulSellPrice ?? 0;
                            transItem.TotalPrice = transItem.UnitPrice;
                            transItem.TotalProductPrice = 0;
                        }
                        else if (item.WeighbridgeJobItem != null && item.WeighbridgeJobItem.HaulagePartLoadFromPrice)
                        {
                            transItem.UnitPrice = FenbeNia.Prices.PriceHelper.GetMaterialUnitPrice(item.WeighbridgeJobItem.ProductPriceBuyOrSell.ToDefaultedString(""), item.WeighbridgeJobItem.ProductPrice ?? 0, transItem.HaulSellUnitPrice ?? 0, "", purchasingEnabled);
                            transItem.TotalPrice = Math.Round((transItem.UnitPrice??0) * (transItem.Quantity??0), 2, MidpointRounding.AwayFromZero);
                        }
                        else if (paymentExist && item.WeighbridgeJobItem != null && item.WeighbridgeJobItem.WeighbridgeJob != null && item.WeighbridgeJobItem.WeighbridgeJob.Type == 7)
                        {
                            transItem.UnitPrice = item.UnitPrice;
                            transItem.ProductPrice = item.ProductPrice; 

                            if (purchasing)
                            {
                                transItem.TotalProductPrice = item.ProductPrice * transItem.Quantity;
                            }
                            else
                            {
                                transItem.TotalProductPrice = Math.Round((totalPriceForHaulSalePriceCalc ?? 0) - ((transItem.HaulSellPrice ?? 0) + (transItem.Tax ?? 0)), transactionDecimalAgainstCalcs, MidpointRounding.AwayFromZero);
                            }

                            transItem.TotalPrice = Math.Round((purchasing ? 0 : transItem.TotalProductPrice ?? 0) + (transItem.HaulSellPrice ?? 0) + (transItem.Tax ?? 0), transactionDecimalAgainstCalcs, MidpointRounding.AwayFromZero);
                        }
                        else if (paymentExist && item.WeighbridgeJobItem == null && item.QtyRecorded != null && item.QtyRecorded != 0 &&
                            item.Qty != null && item.Qty != item.QtyRecorded)
                        {
                            transItem.TotalPrice = item.MaterialJob.PaymentNett;

                            transItem.UnitPrice = Math.Round((transItem.TotalPrice.GetValueOrDefault() - 
                                                      ((transItem.HaulSellUnit == (char)Zalronia.Core.External.HaulageUnit.Load ? 
                                                                                                        transItem.HaulSellUnitPrice : 0) ?? 0) - 
                                                                                                        (transItem.Tax ?? 0)) / (item.QtyRecorded ?? 1), 2, MidpointRounding.AwayFromZero);

                            if (purchasing)
                            {
                                transItem.ProductPrice = item.ProductPrice;
                                transItem.TotalProductPrice = Math.Round((item.ProductPrice??0) * (item.QtyRecorded ?? 0), transactionDecimalAgainstCalcs, MidpointRounding.AwayFromZero);
                            }
                            else
                            {
                                // Non-purchase product price is the unit price minus the per-unit
                                // haul price, or minus nothing when haulage is charged per load.
                                transItem.ProductPrice = transItem.UnitPrice - (transItem.HaulSellUnit == (char)Zalronia.Core.External.HaulageUnit.Load ? 0 : transItem.HaulSellUnitPrice);
                                transItem.TotalProductPrice = Math.Round((transItem.TotalPrice ?? 0) - ((transItem.HaulSellPrice ?? 0) + (transItem.Tax ?? 0)), transactionDecimalAgainstCalcs, MidpointRounding.AwayFromZero);
                            }
                        }
                        else if (paymentExist && !item.MaterialJob.MinMaxPriceAdjusted)
                        {
                            transItem.TotalPrice = item.WeighbridgeJobItem != null ? item.WeighbridgeJobItem.NettTotal : item.Nett;

                            // A recorded quantity lets the unit price be derived from the total as
                            // in the branch above. A null or zero recorded quantity instead keeps
                            // the job item's unit price and the possibly negated product price.
                            if (item.QtyRecorded != null && item.QtyRecorded != decimal.Zero)
                            {
                                transItem.UnitPrice = Math.Round(((transItem.TotalPrice ?? 0) - ((transItem.HaulSellUnit == (char)Zalronia.Core.External.HaulageUnit.Load ? transItem.HaulSellUnitPrice : 0) ?? 0) - (transItem.Tax ?? 0)) / (item.QtyRecorded.Value), 2, MidpointRounding.AwayFromZero);


                                if (purchasing)
                                {
                                    transItem.ProductPrice = ProductPrice;
                                    transItem.TotalProductPrice = Math.Round((item.ProductPrice??0) * (item.QtyRecorded ?? 0), transactionDecimalAgainstCalcs, MidpointRounding.AwayFromZero);
                                }
                                else
                                {
                                    transItem.ProductPrice = transItem.UnitPrice - (transItem.HaulSellUnit == (char)Zalronia.Core.External.HaulageUnit.Load ? 0 : transItem.HaulSellUnitPrice);
                                    transItem.TotalProductPrice = Math.Round((transItem.TotalPrice ?? 0) - ((transItem.HaulSellPrice ?? 0) + (transItem.Tax ?? 0)), transactionDecimalAgainstCalcs, MidpointRounding.AwayFromZero);
                                }
                            }
                            else
                            {
                                transItem.UnitPrice = item.UnitPrice;
                                transItem.ProductPrice = ProductPrice;

                                if (purchasing)
                                {
                                    transItem.TotalProductPrice = Math.Round((item.ProductPrice??0) * (transItem.Quantity ?? 0), transactionDecimalAgainstCalcs, MidpointRounding.AwayFromZero);
                                }
                                else
                                {
                                    transItem.TotalProductPrice = Math.Round((transItem.TotalPrice ?? 0) - ((transItem.HaulSellPrice ?? 0) + (transItem.Tax ?? 0)), transactionDecimalAgainstCalcs, MidpointRounding.AwayFromZero);
                                }
                            }
                        }
                        else
                        {
                            transItem.ProductPrice = ProductPrice;

                            decimal? fromMislabelledMinPrice = new decimal?();
                            decimal? fromMislabelledMaxPrice = new decimal?();


                            // Minimum and maximum charges come from the order item first, then the
                            // item's linked Price. They apply to the whole line, so the price
                            // becomes limit ÷ quantity. Example: price 2, quantity 3 and minimum
                            // 10 give 6 < 10, so the price becomes 10/3. The maximum is tested
                            // after the minimum on the possibly raised price, and a zero quantity
                            // sets the price to 0.
                            if (item.MaterialOrderItem != null && item.MaterialOrderItem.MinPrice != null)
                            {
                                fromMislabelledMinPrice = item.MaterialOrderItem.MinPrice;
                            }
                            else if (item.Price != null && item.Price.MinPrice != null)
                            {
                                fromMislabelledMinPrice = item.Price.MinPrice;
                            }

                            if (item.MaterialOrderItem != null && item.MaterialOrderItem.MaxPrice != null)
                            {
                                fromMislabelledMaxPrice = item.MaterialOrderItem.MaxPrice;
                            }
                            else if (item.Price != null && item.Price.MaxPrice != null)
                            {
                                fromMislabelledMaxPrice = item.Price.MaxPrice;
                            }

                            if (fromMislabelledMinPrice != null || fromMislabelledMaxPrice != null)
                            {
                                if (fromMislabelledMinPrice != null)
                                {
                                    if (transItem.Quantity.GetValueOrDefault() != 0)
                                    {
                                        if ((transItem.ProductPrice * transItem.Quantity) < fromMislabelledMinPrice)
                                        {
                                            transItem.ProductPrice = (fromMislabelledMinPrice / transItem.Quantity.Value);
                                            transItem.MinMaxPriceAdjusted = true;
                                        }
                                    }
                                    else
                                    {
                                        transItem.ProductPrice = 0;
                                    }
                                }

                                if (fromMislabelledMaxPrice != null)
                                {
                                    if (transItem.Quantity.GetValueOrDefault() != 0)
                                    {
                                        if ((transItem.ProductPrice * transItem.Quantity) > fromMislabelledMaxPrice)
                                        {
                                            transItem.ProductPrice = (fromMislabelledMaxPrice / transItem.Quantity.Value);
                                            transItem.MinMaxPriceAdjusted = true;
                                        }
                                    }
                                    else
                                    {
                                        transItem.ProductPrice = 0;
                                    }
                                }

                            }

                            // After a min/max change the unit price is rebuilt from the adjusted
                            // product price and haul sell unit price, then rounded. Otherwise it
                            // comes from a weighbridge item that is not Type 7 (unless the
                            // job-item-price setting is on), or from the job item.
                            if (transItem.MinMaxPriceAdjusted)
                            {
                                transItem.UnitPrice = Math.Round(FenbeNia.Prices.PriceHelper.GetMaterialUnitPrice(item.ProductPriceBuyOrSell.ToDefaultedString(""), transItem.ProductPrice ?? 0, transItem.HaulSellUnitPrice ?? 0, transItem.HaulSellUnit.ToDefaultedString(""), purchasingEnabled), transactionDecimalAgainstCalcs, MidpointRounding.AwayFromZero);
                            }
                            else
                            {
                                if (item.WeighbridgeJobItem != null && !materialTransactionAlwaysUseMaterialJobItemPrice && item.WeighbridgeJobItem.WeighbridgeJob != null && item.WeighbridgeJobItem.WeighbridgeJob.Type != 7)
                                {
                                    transItem.UnitPrice = item.WeighbridgeJobItem.UnitPrice;
                                }
                                else
                                {
                                    transItem.UnitPrice = item.UnitPrice;
                                }
                            }

                            if ((transItem.ProductPrice ?? 0) == decimal.Zero)
                            {
                                transItem.TotalProductPrice = Math.Round(decimal.Zero, transactionDecimalAgainstCalcs, MidpointRounding.AwayFromZero);
                            }
                            
                            // Purchases and purchase invoices total product price × quantity. For
                            // purchases the product total is then kept out of TotalPrice.
                            if (purchasing || createPurchaseInvoice)
                            {
                                transItem.TotalProductPrice = Math.Round((transItem.ProductPrice ?? 0) * (transItem.Quantity ?? 0), transactionDecimalAgainstCalcs, MidpointRounding.AwayFromZero);
                            }
                            else
                            {
                                // Per-load haulage takes the product total from the working total
                                // computed before the branches.
                                if (transItem.HaulSellUnit == (char)Zalronia.Core.External.HaulageUnit.Load)
                                {
                                    transItem.TotalProductPrice = Math.Round((totalPriceForHaulSalePriceCalc ?? 0) - ((transItem.HaulSellPrice ?? 0) + (transItem.Tax ?? 0)), transactionDecimalAgainstCalcs, MidpointRounding.AwayFromZero);
                                }
                                else
                                {
                                    // Otherwise the product total is unit price × quantity minus
                                    // the haul sell price. Example: unit 25, quantity 4 and haul
                                    // 20 give 100 − 20 = 80.
                                    decimal totalProductCharge = (transItem.UnitPrice ?? 0) * (transItem.Quantity ?? 0);
                                    transItem.TotalProductPrice = Math.Round((totalProductCharge - (transItem.HaulSellPrice ?? 0)), transactionDecimalAgainstCalcs, MidpointRounding.AwayFromZero);
                                }
                            }

                            // Line total = product total (0 for purchases) + haul sell price +
                            // tax, rounded.
                            transItem.TotalPrice = Math.Round((purchasing ? 0 : transItem.TotalProductPrice ?? 0) + (transItem.HaulSellPrice ?? 0) + (transItem.Tax ?? 0), transactionDecimalAgainstCalcs, MidpointRounding.AwayFromZero);
                        }

                        // Outlet type "B" flips only quantity and total price. Unit, product and
                        // haul prices keep their sign. Example: 5 and 100 become -5 and -100.
                        if (transItem.OutletType == "B")
                        {
                            transItem.Quantity = transItem.Quantity * posNeg;
                            transItem.TotalPrice = transItem.TotalPrice * posNeg;
                        }

                        transItem.LoadingPoint = item.WeighbridgeJobItem != null ? item.WeighbridgeJobItem.LoadingPoint != null ? item.WeighbridgeJobItem.LoadingPoint.Name : "": "";

                        // The job item's VAT code is used when set. A missing or empty code is
                        // worked out from the order address and product by VatCodeExemptChecker.
                        // The rate is for the event date, or today.
                        if (item.VatCodeId != null)
                        {
                            transItem.VatCode = item.VATCode.Code;
                        }

                        if (string.IsNullOrEmpty(transItem.VatCode))
                        {
                            transItem.VatCode = VATCodeHelper.VatCodeExemptChecker(item.MaterialJob.MaterialOrder.Address, item.Product, null);
                        }

                        transItem.VatRate = FinanceHelper.GetVatRate(null, transItem.VatCode, (transNew.EventTimestamp ?? DateTime.Now).Date, dc);

                        // The invoice include override is set to true only when unit of sale,
                        // product and account all carry the flag. It is never reset to false here.
                        if (item.Product != null && item.MaterialJob.MaterialOrder.Account != null && item.UnitId != null)
                        {
                            if (item.UnitOfSale.InvoiceIncludeOverride && item.Product.InvoiceIncludeOverride && item.MaterialJob.MaterialOrder.Account.InvoiceIncludeOverride)
                            {
                                transItem.InvoiceIncludeOverride = true;
                            }
                        }

                        if (item.SpreadingSupplierId != null)
                        {
                            transItem.CreateSpreaderSelfBill = item.SpreadingSupplier.SpreaderSelfBill;
                        }

                        transItem.SpreadingSupplierId = item.SpreadingSupplierId;
                        transItem.SpreadingUnitRate = item.SpreadingUnitRate;

                        // Each filled item adds its total, rounded to 2 places, onto whatever
                        // TotalPrice transNew already holds, with null treated as 0. Example:
                        // 47.555 adds 47.56.
                        transNew.TotalPrice = (transNew.TotalPrice ?? 0) + Math.Round(transItem.TotalPrice ?? 0, 2, MidpointRounding.AwayFromZero);

                        // Only new items are added to the collection. Items matched in update mode
                        // are already part of transNew.
                        if (!updateMode || locateExistingTransItem)
                        {
                            transNew.TransactionItems.Add(transItem);
                        }

                        // Linking happens after the item is attached, passing the job item id as
                        // the banding source.
                        if (priceEnablePriceBanding)
                        {
                            PriceHelper.LinkPriceBandWithTransactionItem(transItem, item.Id, PriceBandingType.MaterialJobItem, false, dc);
                        }
                    }
                    else if (transItem != null && transItem.Transaction.CashSale == true && transItem.InvoiceId != null)
                    {
                        if ((transItem.Netweight == null || transItem.Netweight == 0) && item.NetWeight != null && item.NetWeight != 0)
                        {
                            transItem.Netweight = item.NetWeight;

                            if (includeMaterialComponentsInWasteReport && string.IsNullOrEmpty(item.MaterialJob.WasteAllocation) && string.IsNullOrEmpty(item.MaterialJob.BulkyItem))
                            {
                                GenerateTransItemComponents(item, transItem, transNew, user, dc);
                            }
                        }
                    }
                }

                // Runs after the loop because it sums the net weight of all items and attaches
                // components to the first item.
                if (!string.IsNullOrEmpty(materialJob.WasteAllocation) || !string.IsNullOrEmpty(materialJob.BulkyItem))
                {
                    CreateWasteAnalysisComponents(transNew, materialJob, user, dc);
                }

                // For cash sales where PaymentNett is positive and exceeds the transaction total,
                // a separate cash-on-delivery payment transaction is created for the difference.
                // Example: 120 paid against a 100 total gives a 20 payment, dated by the schedule
                // date or else the job date.
                if (autoCreateCashJobBacsPaymentOnSO || autoCreateCashJobFullPaymentOnSO)
                {
                    if (transNew.CashSale == true && materialJob.PaymentNett > 0 && materialJob.PaymentNett > transNew.TotalPrice)
                    {
                        // The ?? binds after the subtraction, so it guards the whole difference.
                        // The comparison above already ensured TotalPrice is not null.
                        decimal remainingValue = materialJob.PaymentNett - transNew.TotalPrice ?? 0;

                        if (remainingValue > 0)
                            TransactionHelper.CreateTransaction(materialJob.Id, Zalronia.Core.Transaction.EventType.Payment, SingleChargeType.CashOnDelivery, new TransactionHelper.TransactionParamaters() { OverridePrice = materialJob.PaymentNett - transNew.TotalPrice, OverrideNotes = "Transaction to cover additional material job cost", AccountId = transNew.AccountId, AddressId = transNew.AddressId, OverrideEventTimestamp = materialJob.VehicleSchedule != null ? materialJob.VehicleSchedule.Date : materialJob.Date }, user, dc, dcImage);
                    }
                }
            }
        }

        /// <summary>
        /// Builds waste-report components for one transaction item from its job item. It acts only
        /// when the product exists and the item's outlet is a waste-in outlet. Existing components
        /// are deleted before new ones are added, so repeated runs replace rather than stack them.
        /// </summary>
        public static void GenerateTransItemComponents(MaterialJobItem _materialTicketItem, TransactionItem tranItem, Transaction transNew, string user, ZalroniaDataContext dc)
        {
            if (_materialTicketItem.Product != null && OutletHelper.IsOutletWasteIn(tranItem.OutletCode, dc))
            {
                // An Id of 0 means the item has not been saved yet, so there is nothing stored to
                // delete.
                if (tranItem.Id != 0)
                {
                    LogHelper.Log(LogAction.Updated,"TransactionItemComponents Deleted",null,null, tranItem.Id.ToString(), LogType.Transaction, dc);
                    string query = "Delete From TransactionItemComponent Where TransactionItemId = {0}";
                    // ExecuteCommand turns {0} into a command parameter with the item id. The
                    // delete runs at once against the database, outside the pending changes of dc.
                    object[] parameters = new string[] { tranItem.Id.ToString() };
                    dc.ExecuteCommand(query, parameters);
                }

                // Weight-based components are used when the product has non-deleted components
                // without an address id, the order has an address and net weight is known.
                // Otherwise, with the component-products setting on and the product flagged
                // ProductComponent, components come from the product itself, using net weight or 0
                // when only a job supplier justifies it.
                if (_materialTicketItem.MaterialJob.MaterialOrder != null && _materialTicketItem.MaterialJob.MaterialOrder.AddressId != null && _materialTicketItem.Product.ProductComponents.Any(a=>!a.Deleted && !a.AddressId.HasValue) && _materialTicketItem.NetWeight != null)
                {
                    tranItem.TransactionItemComponents.AddRange(TransactionBase.GenerateTransactionItemComponents(_materialTicketItem.ProductId, null, _materialTicketItem.MaterialJob.MaterialOrder.AddressId.Value, tranItem.OutletId, _materialTicketItem.NetWeight.Value, transNew.EventTimestamp, user, dc));
                }
                else if (_materialTicketItem.MaterialJob.MaterialOrder != null && _materialTicketItem.MaterialJob.MaterialOrder.AddressId != null && (_materialTicketItem.NetWeight != null || _materialTicketItem.NetWeight == null && _materialTicketItem.MaterialJob.Supplier != null))
                {
                    if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialautocreatecomponentsforcomponentproducts", dc), false) && _materialTicketItem.Product.ProductComponent)
                        tranItem.TransactionItemComponents.AddRange(TransactionBase.GenerateTransactionItemComponentsFromComponentProduct(_materialTicketItem.Product, _materialTicketItem.MaterialJob.MaterialOrder.AddressId.Value, tranItem.OutletId, _materialTicketItem.NetWeight ?? 0 , transNew.EventTimestamp, user, dc));
                }

                // Recycle ratios are refreshed even when neither branch added components.
                TransactionBase.UpdateRecycleRatiosByVolume(tranItem, dc);
            }
        }

        /// <summary>
        /// Same component build, driven only by a saved transaction item. The product is loaded by
        /// id, and the transaction's address and HaulierId stand in for the order address and job
        /// supplier. No delete of earlier components happens in this overload.
        /// </summary>
        public static void GenerateTransItemComponents(TransactionItem tranItem, Transaction transNew, string user, ZalroniaDataContext dc)
        {
            if (tranItem.ProductId != null && OutletHelper.IsOutletWasteIn(tranItem.OutletCode, dc))
            {
                Product prod = ProductHelper.GetProductFromId(tranItem.ProductId.Value, dc);

                if (tranItem.Transaction.AddressId != null && prod.ProductComponents.Any(a=>!a.Deleted && !a.AddressId.HasValue) && tranItem.Netweight != null)
                {
                    tranItem.TransactionItemComponents.AddRange(TransactionBase.GenerateTransactionItemComponents(new int?(prod.Id), null, tranItem.Transaction.AddressId.Value, tranItem.OutletId, tranItem.Netweight.Value, transNew.EventTimestamp, user, dc));
                }
                else if (tranItem.Transaction.AddressId != null && (tranItem.Netweight != null || tranItem.Netweight == null && tranItem.Transaction.HaulierId != null))
                {
                    if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialautocreatecomponentsforcomponentproducts", dc), false) && prod.ProductComponent)
                        tranItem.TransactionItemComponents.AddRange(TransactionBase.GenerateTransactionItemComponentsFromComponentProduct(prod, tranItem.Transaction.AddressId.Value, tranItem.OutletId, (tranItem.Netweight.HasValue ? tranItem.Netweight.Value : decimal.Zero), transNew.EventTimestamp, user, dc));
                }

                TransactionBase.UpdateRecycleRatiosByVolume(tranItem, dc);
            }
        }

        public static void CreateWasteAnalysisComponents(Transaction transNew, MaterialJob _materialTicket, string user, ZalroniaDataContext dc)
        {

            // When off, only items whose unit of sale code is "kg" in any case count towards the
            // total weight. When on, every item with a net weight counts.
            bool wbAllowAnalysisForNonKGItems = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wballowanalysisfornonkgittems", dc), false);

            decimal? analysisTwoItemNetWeightTotal = null;

            if (wbAllowAnalysisForNonKGItems)
            {
                // Null weights are filtered out, so the sum is a number. Example: 500 kg and 250
                // kg items plus a "t" item give 750 with the setting off.
                analysisTwoItemNetWeightTotal = transNew.TransactionItems.Where(a => !a.Deleted && a.Netweight != null).Select(a => a.Netweight).Sum();
            }
            else
            {
                analysisTwoItemNetWeightTotal = transNew.TransactionItems.Where(a => !a.Deleted && a.UnitOfSaleCode.ToLower() == "kg" && a.Netweight != null).Select(a => a.Netweight).Sum();
            }

            // The component lookup does not use the address id, so a transaction without an
            // address passes 0 and still gets its analysis.
            if (transNew.TransactionItems.Count(a => !a.Deleted) > 0 && analysisTwoItemNetWeightTotal > 0 && (!string.IsNullOrEmpty(_materialTicket.WasteAllocation) || !string.IsNullOrEmpty(_materialTicket.BulkyItem)))
            {
                // Set before any component is built, so the flag is on even if every lookup below
                // returns null.
                transNew.WasteAnalysisViaStandaloneSystem = true;

                // The allocation text is split into a product code and an integer amount per
                // entry. Each amount is scaled against the total net weight when building the
                // component.
                Dictionary<string, int> wasteItems = ParseWasteAllocationString(_materialTicket.WasteAllocation);

                foreach (KeyValuePair<string, int> wasteItem in wasteItems)
                {
                    // Entries with an empty product code are skipped.
                    if (!string.IsNullOrEmpty(wasteItem.Value.ToString()) && !string.IsNullOrEmpty(wasteItem.Key))
                    {
                        // Every component is attached to the first transaction item and uses that
                        // item's outlet. It also uses the transaction address (0 when absent), the
                        // entry's amount as a decimal and the summed net weight.
                        TransactionItemComponent tic = TransactionBase.GenerateTransactionItemComponentFromHandheld(wasteItem.Key, transNew.TransactionItems[0].OutletId, transNew.AddressId ?? 0, Convert.ToDecimal(wasteItem.Value), analysisTwoItemNetWeightTotal.Value, transNew.EventTimestamp, user, dc);

                        // A code with no matching lookup is logged and skipped rather than
                        // stopping the rest.
                        if(tic != null)
                            transNew.TransactionItems[0].TransactionItemComponents.Add(tic);
                        else
                            LogHelper.LogErrorTo4Net("Missing product code " + wasteItem.Key + " from lookup.");
                    }
                }

                // Bulky items use the same parsing and attachment as waste allocations, adding to
                // the same first item.
                Dictionary<string, int> bulkyItems = ParseWasteAllocationString(_materialTicket.BulkyItem);

                foreach (KeyValuePair<string, int> bulkyItem in bulkyItems)
                {
                    if (!string.IsNullOrEmpty(bulkyItem.Value.ToString()) && !string.IsNullOrEmpty(bulkyItem.Key))
                    {
                        TransactionItemComponent bulkyTic = TransactionBase.GenerateTransactionItemComponentFromHandheld(bulkyItem.Key, transNew.TransactionItems[0].OutletId, transNew.AddressId ?? 0, Convert.ToDecimal(bulkyItem.Value), analysisTwoItemNetWeightTotal.Value, transNew.EventTimestamp, user, dc);

                        if (bulkyTic != null)
                            transNew.TransactionItems[0].TransactionItemComponents.Add(bulkyTic);
                        else
                            LogHelper.LogErrorTo4Net("Missing product code " + bulkyItem.Key + " from lookup.");
                    }
                }

                // Ratios are recalculated once, after both sets of components are on the first
                // item.
                TransactionBase.UpdateRecycleRatiosByVolume(transNew.TransactionItems[0], dc);
            }
        }
    }
}
