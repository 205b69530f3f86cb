/*
 * Turns a skip job, or a duty-of-care record, into a billable transaction and its items. Create
 * copies the job's header data onto the transaction. For a hazardous job it then hands item
 * building to the haz helper; otherwise it builds the lift and surcharge items. For every job it
 * goes on to add extra-charge, additional-tipping and waiting-time items, adding each item's total
 * into the transaction's running TotalPrice. GenerateTransItemComponents rebuilds a lift item's
 * waste breakdown from weighbridge, job or product data; it is called from Create and from
 * Clear_WasteBreakdown, which first clears and saves stored allocations. Most behaviour depends on
 * settings read through SettingsHelper during each call, so the same job can produce different
 * items under different configuration.
 */
using Zalronia.DataBase;

using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.Core;

using System.Web;
using ZalroniaStoreDatabase;
using System.Data.Linq.SqlClient;
using System.Data.Linq;
using FenbeNia.Finance.Payment;
using FenbeNia.Modules.Skips;
using System.Data;
using FenbeNia.External.WebPortal;
using Core = Zalronia.Core;

namespace FenbeNia.Transactions
{
    /// <summary>
    /// Every method shown is static and no fields are declared, so each call works only on the
    /// transaction, job and data context passed in. It derives from TransactionBase, whose address,
    /// notes and component helpers are called here by qualified name. Nothing in these methods
    /// submits changes except Clear_WasteBreakdown. Create and CreateDutyOfCare only change the
    /// transaction object graph and the context, and also run direct SQL and reads through it.
    /// </summary>
    public class TransactionSkipHelper : TransactionBase
    {
        /// <summary>
        /// Fills transNew from a non-deleted skip job and adds its billable items: the lift, the
        /// tonnage surcharge, extra charges and permits, additional tipping loads, and waiting
        /// time. If the job is missing or deleted, transNew is left unchanged.
        /// </summary>
        public static void Create(bool updateMode, Transaction transNew, long? ticketId, Core.Transaction.EventType type, SingleChargeType schType, TransactionHelper.TransactionParamaters paramaters, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            // qtyUnit is the quantity given to every newly created item. It is also the fallback
            // when TradeCollectedQty is null, and the quantity forced onto a lift for action
            // events priced as a total. Changing it would change all three places at once.
            int qtyUnit = 1;
            // fix is the divisor applied to TippWeight when the tipping tax is calculated further
            // down.
            int fix = 1000;

            // Deleted jobs are treated as if they did not exist, so a deleted job produces no
            // transaction data at all. SingleOrDefault throws InvalidOperationException if more
            // than one non-deleted row matches the id, rather than picking one.
            var _skipTicket = dc.SkipJobs.SingleOrDefault(a => a.Id == ticketId && a.Deleted == false);
             
            if (_skipTicket != null)
            {
                // Only a refresh of an existing transaction is stamped as modified. On a fresh
                // build, LastModified and LastModifiedBy are not touched here.
                if (updateMode)
                {
                    transNew.LastModified = DateTime.Now;
                    transNew.LastModifiedBy = user;
                }
               
                // purchasingEnabled is used further down for every surcharge, extra charge and
                // additional tipping line marked 'B'. When true, such a line becomes a purchase
                // line. When false, it becomes a sale of Invoice type, which for the surcharge and
                // extra charges is also negated. The setting is read once here and reused, so all
                // items in one call agree.
                bool purchasingEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("purchasingenabled", dc), false);
                // When purchasingpositivevalues is false, purchase-side product prices for the
                // surcharge and extra charges are stored negated.
                bool skipsNegativePurchaseValues = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("purchasingpositivevalues", dc), true);
                // When on, a positive TradeCollectedQty multiplies the unit price of each extra
                // charge as well as the lift quantity.
                bool skipsQtyMultiplerIncludesExtraCharges = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skips_qtymultiplierincludesextracharges", dc), false);
                int userLevelDecimalPlaces = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("transactiondecimalagainstcalcs", dc), 2);
                // When this is true and an order charge has its own outlet, the charge item is
                // booked to that outlet instead of the order's outlet. The default is true, so the
                // charge's outlet wins unless the setting is turned off.
                bool useExtraChargeOutletForExtraCharge = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skips_useextrachargeoutletforextrachargetransactions", dc), true);

                // The identity fields come straight from the job. SkipTicketId is the id passed
                // in, which matched the job's Id in the lookup above.
                transNew.SkipOrderId = _skipTicket.OrderId;
                transNew.SkipTicketId = ticketId;
                transNew.TicketNo = _skipTicket.TicketNo;
                transNew.OriginalTicketNo = _skipTicket.OriginalTicketNo;
                transNew.TicketCreated = _skipTicket.Created;
                transNew.TicketCreatedBy = _skipTicket.CreatedBy;
                transNew.TicketOrderedBy = _skipTicket.OrderedBy;

                // SkipOrder is dereferenced here and throughout the method without a null check,
                // so the job must always be loaded with its order.
                transNew.PermitRequired = _skipTicket.SkipOrder.PermitRequired;

                // When the order has no account, both WebEnabled and Broker are set to false
                // rather than left as they were.
                transNew.WebEnabled = _skipTicket.SkipOrder.Account != null ? _skipTicket.SkipOrder.Account.WebEnabled : false;

                transNew.Broker = _skipTicket.SkipOrder.Account != null ? _skipTicket.SkipOrder.Account.Broker : false;

                // The order's own third-party contract number wins when it has non-whitespace
                // text. Otherwise the order outlet's number is used, or an empty string when the
                // order has no outlet.
                if (!String.IsNullOrWhiteSpace(_skipTicket.SkipOrder.ThirdPartyContractNo))
                {
                    transNew.ThirdPartyContractNo = _skipTicket.SkipOrder.ThirdPartyContractNo;
                }
                else
                {
                    transNew.ThirdPartyContractNo = _skipTicket.SkipOrder.Outlet != null ? _skipTicket.SkipOrder.Outlet.ThirdPartyContractNo : "";
                }

                // Account manager fields are written only when both the account and its manager
                // exist. In update mode, values from an earlier run survive when either is
                // missing.
                if ((_skipTicket.SkipOrder.Account != null) && (_skipTicket.SkipOrder.Account.AccountManager != null))
                {
                    transNew.AccountManagerCode = _skipTicket.SkipOrder.Account.AccountManager.Code;
                    transNew.AccountManagerName = _skipTicket.SkipOrder.Account.AccountManager.Name;
                }

                // Source fields follow the same rule: they are left unchanged when the order has
                // no source.
                if (_skipTicket.SkipOrder.Source != null)
                {
                    transNew.SourceCode = _skipTicket.SkipOrder.Source.Code;
                    transNew.SourceDescription = _skipTicket.SkipOrder.Source.Description;
                }

                // The account, the order's address id and the alternative billing address id go to
                // the shared TransactionBase helper. CreateDutyOfCare calls a shorter overload of
                // the same helper, without the alternative billing id.
                TransactionBase.AddAccountAddress(transNew,
                                                  _skipTicket.SkipOrder.Account,
                                                  _skipTicket.SkipOrder.AddressId,
                                                  _skipTicket.SkipOrder.AlternativeBillingAddressId, dc);

                // The collection address is built from the order's delivery address fields, not
                // from the linked address record. An empty string goes in the slot where
                // CreateDutyOfCare passes County. The address type code and id still come from the
                // linked Address record, and both fall back to empty or null when there is none.
                TransactionBase.SetCollectionAddressValues(transNew,
                                                            _skipTicket.SkipOrder.AddressId,
                                                            _skipTicket.SkipOrder.DeliveryAddressNo,
                                                            _skipTicket.SkipOrder.DeliveryAddressName,
                                                            _skipTicket.SkipOrder.DeliveryAddressLine1,
                                                            _skipTicket.SkipOrder.DeliveryAddressLine2,
                                                            _skipTicket.SkipOrder.DeliveryAddressLine3,
                                                            _skipTicket.SkipOrder.DeliveryAddressLine4,
                                                            "",
                                                            _skipTicket.SkipOrder.DeliveryAddressPostcode,
                                                            _skipTicket.SkipOrder.Address != null ? _skipTicket.SkipOrder.Address.AddressType != null ? _skipTicket.SkipOrder.Address.AddressType.Code : "" : "",
                                                            _skipTicket.SkipOrder.Address != null ? _skipTicket.SkipOrder.Address.AddressTypeId : default(int?)
                                                            );

                // Short notes, notes and directions are copied from the job, so in update mode any
                // edit made on the transaction itself is overwritten.
                transNew.SmallNotes = _skipTicket.ShortNotes;
                transNew.Notes = _skipTicket.Notes;
                transNew.Directions = _skipTicket.Directions;

                transNew.HazType = _skipTicket.SkipOrder.HazType;
                // The consignment note code is kept only for hazardous transactions. Any other run
                // stores null, which also clears a code left by an earlier run.
                transNew.ConsignmentNoteCode = paramaters.IsHaz ? _skipTicket.ConsignmentNoteCode : null;

                // The order's address and account ids and paramaters.OverrideNotes are passed to
                // the shared TransactionBase helper that sets the transaction's on-stop state and
                // notes.
                TransactionBase.SetTransactionOnStopAndNotes(transNew,
                                                             _skipTicket.SkipOrder.AddressId,
                                                             _skipTicket.SkipOrder.AccountId,
                                                             paramaters.OverrideNotes,
                                                             dc);

                // Report group fields are left alone when the order has no address. When an
                // address exists but has no report group, the group id is still copied and the
                // code and description become empty strings.
                if (_skipTicket.SkipOrder.Address != null)
                {
                    transNew.AddressReportGroupId = _skipTicket.SkipOrder.Address.AddressReportGroupId;
                    transNew.AddressReportGroupCode = _skipTicket.SkipOrder.Address.AddressReportGroup != null ? _skipTicket.SkipOrder.Address.AddressReportGroup.Code : "";
                    transNew.AddressReportGroupDescription = _skipTicket.SkipOrder.Address.AddressReportGroup != null ? _skipTicket.SkipOrder.Address.AddressReportGroup.Description : "";
                }

                // A typed vehicle override wins over the scheduled vehicle, and its text is stored
                // as the registration. With neither, VehicleId and VehicleReg keep any earlier
                // value. Once VehicleScheduleId is set, VehicleSchedule.Vehicle is read without a
                // null check. The registration chosen here is later used to look up a fallback
                // haulier.
                if (!String.IsNullOrEmpty(_skipTicket.VehicleOverride))
                {
                    transNew.VehicleId = VehicleHelper.GetVehicleIdFromCode(_skipTicket.VehicleOverride, dc);
                    transNew.VehicleReg = _skipTicket.VehicleOverride;
                }
                else
                {
                    if (_skipTicket.VehicleScheduleId != null)
                    {
                        transNew.VehicleId = VehicleHelper.GetVehicleIdFromCode(_skipTicket.VehicleSchedule.Vehicle.Registration, dc);
                        transNew.VehicleReg = _skipTicket.VehicleSchedule.Vehicle.Registration;
                    }
                }

                // The driver is chosen in this order: the handheld's actual driver, then the job's
                // driver, then the default driver of the scheduled vehicle. A scheduled vehicle
                // without a default driver gives an empty string. With none of these,
                // VehicleDriver is left unchanged.
                if (!String.IsNullOrEmpty(_skipTicket.DriverHandheldActual))
                {
                    transNew.VehicleDriver = _skipTicket.DriverHandheldActual;
                }
                else if (!String.IsNullOrEmpty(_skipTicket.Driver))
                {
                    transNew.VehicleDriver = _skipTicket.Driver;
                }
                else if (_skipTicket.VehicleScheduleId != null)
                {
                    transNew.VehicleDriver = (_skipTicket.VehicleSchedule.Vehicle.DefaultDriverId != null) ? _skipTicket.VehicleSchedule.Vehicle.Driver.Name : "";
                }


                // The carrier defaults to an empty string when there is no schedule or no vehicle.
                // A weighbridge carrier override further down can still replace it.
                transNew.CarrierId = _skipTicket.VehicleSchedule != null ? _skipTicket.VehicleSchedule.Vehicle != null ? _skipTicket.VehicleSchedule.Vehicle.CarrierId : "" : "";

                transNew.HaulierRef = _skipTicket.HaulierRef;

                // The schedule date is preferred over the job date. EventTimestamp later feeds the
                // project phase lookup, the licence lookup, every VAT and tax rate date, and the
                // cash-sale follow-up transaction, so it has to be set before them.
                transNew.EventTimestamp = _skipTicket.VehicleSchedule != null ? _skipTicket.VehicleSchedule.Date : _skipTicket.Date;

                // The first payment date is worked out from the job's payments by PaymentHelper,
                // with null passed as the second argument.
                transNew.FirstPaymentDate = PaymentHelper.GetJobPaymentDate(_skipTicket.Id, null, dc);

                // The job's Time is written to both TimeRequired and, a few lines down,
                // TicketOrderedFor.
                transNew.TimeRequired = _skipTicket.Time;

                transNew.CashSale = _skipTicket.SkipOrder.CashSale;
                transNew.ContactName = _skipTicket.SkipOrder.ContactName;
                transNew.ContactTel = _skipTicket.SkipOrder.ContactTel;

                transNew.CustomerOrderNo = _skipTicket.CustOrderNo;

                // The order number is stored as text, using its default ToString form.
                transNew.ContractOrderNo = _skipTicket.SkipOrder.OrderNo.ToString();

                transNew.TimeOnSite = _skipTicket.TimeOnSite;
                // TimeComplete maps to TimeOffSite. The waiting-time block near the end parses
                // TimeOnSite and TimeComplete as dates, not TimeStart and TimeStop.
                transNew.TimeOffSite = _skipTicket.TimeComplete;
                transNew.TimeStart = _skipTicket.TimeStart;
                transNew.TimeStop = _skipTicket.TimeStop;
                transNew.TicketOrderedFor = _skipTicket.Time;
                transNew.TimeScheduled = _skipTicket.TimeScheduled;

                transNew.DriverFeedback = _skipTicket.DriverFeedback;

                transNew.NotesMobile = _skipTicket.NotesMobile;

                // The tipping price is copied as stored. The unit-of-sale code is resolved only
                // when the job has a unit id; otherwise TippUnitOfSale keeps its earlier value.
                transNew.TippPrice = _skipTicket.TippPrice;
                if (_skipTicket.TippUnitOfSaleId != null)
                {
                    transNew.TippUnitOfSale = UnitOfSaleHelper.GetUnitOfSaleCodeFromId(_skipTicket.TippUnitOfSaleId.Value, dc);
                }

                // At most one flag ends up true: "handheld" can only set wasteTypeConf,
                // "tipwastetype" can only set tipWasteType, and any other value sets exactly one.
                bool wasteTypeConf = false, tipWasteType = false;

                // The same setting is read again for the EWC code further down. Both switches use
                // the same three cases, so a new rule value needs adding to both.
                switch (SettingsHelper.LoadSetting("skipwastetypeconfirmationrule", dc))
                {
                    case "handheld":
                        if (!string.IsNullOrEmpty(_skipTicket.WasteTypeConfCode))
                        {
                            wasteTypeConf = true;
                        }
                        break;
                    case "tipwastetype":
                        if (_skipTicket.TippWasteTypeId != null)
                        {
                            tipWasteType = true;
                        }
                        break;
                    default:
                        if (_skipTicket.TippWasteTypeId != null)
                        {
                            tipWasteType = true;
                        }
                        else
                        {
                            // Under the default rule, the handheld confirmation is copied even
                            // when empty, clearing any earlier value.
                            wasteTypeConf = true;
                        }
                        break;
                }

                // With wasteTypeConf, the handheld code and description are copied as they are,
                // including null. With tipWasteType, code and description come from the tipped
                // product. If that product cannot be loaded, both fields stay as they were. These
                // fields later choose the tax product on the surcharge and the product used for
                // the component breakdown.
                if (wasteTypeConf)
                {
                    transNew.WasteTypeConfCode = _skipTicket.WasteTypeConfCode;
                    transNew.WasteTypeConfDesc = _skipTicket.WasteTypeConfDesc;
                }
                else if (tipWasteType)
                {
                    if (_skipTicket.TippWasteTypeId != null)
                    {
                        var prod = ProductHelper.GetProductFromId(_skipTicket.TippWasteTypeId.Value, dc);
                        if (prod != null)
                        {
                            transNew.WasteTypeConfCode = prod.Code;
                            transNew.WasteTypeConfDesc = prod.Description;
                        }
                    }

                }

                // The parking ticket and cancellation flags are copied directly. The cancellation
                // reason is the type's description, or an empty string when no type is set.
                transNew.ParkingTicket = _skipTicket.ParkingTicket;
                transNew.ParkingTicketValue = _skipTicket.ParkingTicketValue;
                transNew.Cancelled = _skipTicket.Cancelled;
                transNew.CancelledReason = _skipTicket.CancellationType != null ? _skipTicket.CancellationType.Description : "";

                if (!String.IsNullOrEmpty(_skipTicket.WaitingTime))
                {
                    // Convert.ToBoolean accepts only "True" or "False" in any case, surrounding
                    // whitespace allowed, and throws FormatException for anything else. Examples
                    // are "1" or "yes".
                    transNew.WaitingTime = Convert.ToBoolean(_skipTicket.WaitingTime);
                    transNew.WaitingTimeValue = _skipTicket.WaitingTimeCharge;
                }

                // The congestion flag is set if the address is flagged, or if any non-deleted job
                // charge uses a product coded CONCHARGE, compared without regard to case.
                transNew.IsInCongestionCharge =
                    ((_skipTicket.SkipOrder.Address != null && _skipTicket.SkipOrder.Address.CongestionCharge)
                    || (_skipTicket.SkipJobCharges.Any(p => (p.SkipOrderCharge.Product != null ? p.SkipOrderCharge.Product.Code.ToUpper() : "") == "CONCHARGE" && !p.Deleted)));

                // Supplier fields describe who supplied the job. SupplierFromTicketNo is reset to
                // an empty string on every run.
                transNew.SupplierFromId = _skipTicket.SupplierId;
                transNew.SupplierFromName = _skipTicket.Supplier != null ? _skipTicket.Supplier.Name : "";
                transNew.SupplierFromTicketNo = "";

                transNew.SupplierFromInvoiceNo = _skipTicket.SupplierFromInvoiceNo;


                // The tip outlet is copied only when its id resolves to an outlet record.
                // Otherwise TipOutletId and TipOutletCode keep earlier values.
                if (_skipTicket.TippOutletId != null)
                {
                    var outlet = OutletHelper.GetOutletFromId(_skipTicket.TippOutletId.Value, dc);

                    if (outlet != null)
                    {
                        transNew.TipOutletId = _skipTicket.TippOutletId;
                        transNew.TipOutletCode = outlet.Code;
                    }
                }

                // OrderEWCCode is overwritten on every run, with null when the order has no EWC
                // code. It is separate from EWCCode, which the rule switch below sets.
                if (_skipTicket.SkipOrder.EWCCodeId != null)
                {
                    transNew.OrderEWCCode = _skipTicket.SkipOrder.EWCCode.Code;
                }
                else
                {
                    transNew.OrderEWCCode = null;
                }

                // The SIC code is set from the order here. A weighbridge SIC code replaces it
                // further down when wbshowanduseweighbridgesiccode is on and the weighbridge job
                // has one.
                transNew.SicCode = _skipTicket.SkipOrder.SicCode != null ? _skipTicket.SkipOrder.SicCode.Code : "";

                switch (SettingsHelper.LoadSetting("skipwastetypeconfirmationrule", dc))
                {
                    case "handheld":
                        // Handheld rule: a non-empty confirmed EWC code wins. Otherwise the
                        // order's EWC code is used, and an empty string is used when the order has
                        // none.
                        transNew.EWCCode = (!string.IsNullOrEmpty(_skipTicket.EWCConfCode) || _skipTicket.SkipOrder.EWCCode == null) ? _skipTicket.EWCConfCode ?? "" : _skipTicket.SkipOrder.EWCCode.Code;
                        break;
                    case "tipwastetype":
                        // With skipusetippwasteewconcompletion on, the EWC code falls back
                        // through: tipped waste type, then booked waste type, then the order. It
                        // can remain null or empty.
                        if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipusetippwasteewconcompletion", dc), false))
                        {
                            string ewcProposed = ProductHelper.GetEWCCodeForProductId(_skipTicket.TippWasteTypeId, dc);
                            if (string.IsNullOrEmpty(ewcProposed))
                            {
                                ewcProposed = ProductHelper.GetEWCCodeForProductId(_skipTicket.WasteTypeId, dc);
                            }
                            if (string.IsNullOrEmpty(ewcProposed) && _skipTicket.SkipOrder.EWCCodeId != null)
                            {
                                ewcProposed = _skipTicket.SkipOrder.EWCCode.Code;
                            }
                            transNew.EWCCode = ewcProposed;
                        }
                        else
                        {
                            // With skipusetippwasteewconcompletion off, the order's EWC code wins
                            // and the confirmed code is only the fallback. This is the reverse of
                            // the handheld rule, where a non-empty confirmed code wins.
                            transNew.EWCCode = (_skipTicket.SkipOrder.EWCCode == null) ? _skipTicket.EWCConfCode ?? "" : _skipTicket.SkipOrder.EWCCode.Code;
                        }
                        break;
                    default:
                        // Default rule: the tipped product's EWC code is used when there is a
                        // tipped waste type. If that product cannot be loaded, EWCCode keeps its
                        // previous value.
                        if (_skipTicket.TippWasteTypeId != null)
                        {
                            var prod = ProductHelper.GetProductFromId(_skipTicket.TippWasteTypeId.Value, dc);
                            if (prod != null)
                            {
                                transNew.EWCCode = (prod.EWCCode == null) ? _skipTicket.EWCConfCode ?? "" : prod.EWCCode.Code;
                            }
                        }
                        else
                        {
                            transNew.EWCCode = (_skipTicket.SkipOrder.EWCCode == null) ? _skipTicket.EWCConfCode ?? "" : _skipTicket.SkipOrder.EWCCode.Code;
                        }
                        break;
                }                

                // The flag is true when any non-deleted weighbridge job is linked to this skip
                // job. It does not depend on the ticket-number match used just below.
                transNew.HasParsedThroughWeighbridge = _skipTicket.WeighbridgeJobs.Any(a => a.Deleted == false);

                transNew.SalesRepId = _skipTicket.SkipOrder.RepId;
                transNew.SalesRepCode = _skipTicket.SkipOrder.SalesRep != null ? _skipTicket.SkipOrder.SalesRep.Code : "";
                transNew.SalesRepName = _skipTicket.SkipOrder.SalesRep != null ? _skipTicket.SkipOrder.SalesRep.Name : "";
                transNew.TippTicketNo = _skipTicket.TippTicketNo;

                // Onboard gross, tare and net weights are copied from the job as recorded.
                transNew.OnboardGross = _skipTicket.OnboardGross;
                transNew.OnboardTare = _skipTicket.OnboardTare;
                transNew.OnboardNet = _skipTicket.OnboardNet;

                // The order's references are shifted by one: ExternalRef1 goes to ExternalRef2,
                // and so on up to ExternalRef4. The transaction's own ExternalRef1 is set later,
                // from the extra charges.
                transNew.ExtraRef1 = _skipTicket.SkipOrder.ExtraRef1;
                transNew.ExternalRef2 = _skipTicket.SkipOrder.ExternalRef1;
                transNew.ExternalRef3 = _skipTicket.SkipOrder.ExternalRef2;
                transNew.ExternalRef4 = _skipTicket.SkipOrder.ExternalRef3;

                // No supplier counts as internal. Only a supplier explicitly marked not Internal
                // makes the job external.
                bool isSupplierExternal = _skipTicket.Supplier != null ? _skipTicket.Supplier.Internal ? false : true : false;

                // Weighbridge details are copied only for an internal supplier and an internal tip
                // outlet. The weighbridge job is matched on its ticket number as text against
                // TippTicketNo, and the first non-deleted match is taken.
                if (_skipTicket.TippOutletId != null && _skipTicket.TicketNo != null && !isSupplierExternal && OutletHelper.IsOutletInternal(_skipTicket.TippOutletId.Value, dc))
                {
                    // The weighbridge ticket number is converted to text and compared exactly with
                    // TippTicketNo. A TippTicketNo with leading zeros or extra spaces will not
                    // match. The gate above checks TicketNo for null, while the match itself uses
                    // TippTicketNo.
                    var wbJob = dc.WeighbridgeJobs.Where(a => a.TicketNo.ToString() == _skipTicket.TippTicketNo && a.Deleted == false).FirstOrDefault();
                    if (wbJob != null)
                    {
                        transNew.TippLocation = wbJob.Location != null ? wbJob.Location.Description : "";
                        transNew.NotesWeighbridge = wbJob.Notes;

                        transNew.ToEmployeeSignature = wbJob.OperatorSignature;

                        // The operator's signed name falls back to the user who created the
                        // weighbridge job when no name was captured with the signature.
                        if (!String.IsNullOrEmpty(wbJob.OperatorSignatureName))
                        {
                            transNew.ToEmployeeSignatureSignedBy = wbJob.OperatorSignatureName;
                        }
                        else
                        {
                            transNew.ToEmployeeSignatureSignedBy = wbJob.CreatedBy;
                        }

                        transNew.ToOtherSignature = wbJob.DriverSignature;
                        if (!String.IsNullOrEmpty(wbJob.DriverSignatureName))
                        {
                            transNew.ToOtherSignatureSignedBy = wbJob.DriverSignatureName;
                        }
                        else
                        {
                            // The driver's signed name falls back in turn to the driver override
                            // text, then the linked driver's name, then an empty string.
                            transNew.ToOtherSignatureSignedBy = String.IsNullOrEmpty(wbJob.DriverOverride) ? wbJob.Driver != null ? wbJob.Driver.Name : "" : wbJob.DriverOverride;
                        }

                        // A carrier override on the weighbridge job replaces the carrier taken
                        // from the vehicle schedule earlier.
                        if (!String.IsNullOrEmpty(wbJob.CarrierIdOverride))
                        {
                            transNew.CarrierId = wbJob.CarrierIdOverride;
                        }

                        // A haulier is recorded from the weighbridge only when its id resolves to
                        // a supplier. Further down, HaulierId.HasValue decides whether the
                        // vehicle's supplier is used instead. In update mode, a HaulierId left by
                        // an earlier run also counts as set.
                        if (wbJob.HualierId != null)
                        {
                            var haulier = SupplierHelper.GetHaulierFromId(wbJob.HualierId.Value, dc);
                            if (haulier != null)
                            {
                                transNew.HaulierId = haulier.Id;
                                transNew.HaulierCode = haulier.Code;
                                transNew.HaulierName = haulier.Name;
                                // A haulier found on the weighbridge job replaces the skip job's
                                // haulier reference with an empty one.
                                transNew.HaulierRef = "";
                                // A haulier with no SupplierSelfBill value counts as not
                                // self-billing. HaulierSelfBilled later becomes
                                // CreateInvoiceSelfBill on a newly created lift item.
                                transNew.HaulierSelfBilled = haulier.SupplierSelfBill.HasValue ? haulier.SupplierSelfBill.Value : false;
                                transNew.HaulierInternal = haulier.Internal;
                            }
                        }

                        // The batch ticket number is prefixed with the weighbridge outlet's prefix
                        // when the outlet is known.
                        transNew.WeighbridgeBatchTicketNo = (wbJob.Outlet != null ? wbJob.Outlet.BatchTicketNoPreFix : "") + wbJob.BatchTicketNo;


                        // The weighbridge SIC code replaces the order's code only when the setting
                        // is on. A weighbridge job without a SIC code leaves the order's code in
                        // place.
                        if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbshowanduseweighbridgesiccode", dc), false))
                        {
                            if (wbJob.SicCode != null)
                            {
                                transNew.SicCode = wbJob.SicCode.Code;
                            }
                        }

                        // The stored id string is turned into product codes by ProductHelper. An
                        // empty string leaves WeighbridgeWasteInConfirmationCodes as it was.
                        if (!string.IsNullOrEmpty(wbJob.WasteInConfirmationProductIds))
                        {
                            transNew.WeighbridgeWasteInConfirmationCodes = ProductHelper.GetProductCodesFromIdString(wbJob.WasteInConfirmationProductIds, dc);
                        }
                    }
                }

                // The vehicle's supplier is used as haulier only when the weighbridge gave none
                // and a vehicle registration was set earlier.
                if (!transNew.HaulierId.HasValue)
                {
                    // On this path only the haulier id, code and name are set. HaulierSelfBilled,
                    // HaulierInternal and HaulierRef keep whatever they held before.
                    if (!String.IsNullOrEmpty(transNew.VehicleReg))
                    {
                        var vehSuppData = VehicleHelper.GetSupplier(transNew.VehicleReg, dc);

                        if (vehSuppData != null)
                        {
                            transNew.HaulierId = vehSuppData.Id;
                            transNew.HaulierCode = vehSuppData.Code;
                            transNew.HaulierName = vehSuppData.Name;
                        }
                    }
                }

                // The job's second signature is stored as the employee signature and the first as
                // the other party's signature on the from side. The weighbridge signatures above
                // fill the to side.
                transNew.FromEmployeeSignature = _skipTicket.Signature2;
                transNew.FromEmployeeSignatureSignedBy = _skipTicket.Signature2SignedBy;

                transNew.FromOtherSignature = _skipTicket.Signature1;
                transNew.FromOtherSignatureSignedBy = _skipTicket.Signature1SignedBy;

                if (_skipTicket.SkipOrder.CertificateOfDestructionRequired)
                {
                    // This also runs in update mode, so any certificate number already on the
                    // transaction is replaced by a new one.
                    transNew.CertificateOfDestructionNo = SettingsHelper.GetNextCertificateOfDestructionNo(dc);
                }

                // The phase is looked up by address and event date. Both must be present, because
                // they are cast to non-nullable values in the call. When no phase matches, the
                // phase fields keep earlier values.
                if (transNew.AddressId != null && transNew.EventTimestamp != null)
                {
                    var phase = ProjectPhaseHelper.Get_AddressProjectPhase_ForDate((int)transNew.AddressId, (DateTime)transNew.EventTimestamp, dc);
                    if (phase != null)
                    {
                        transNew.ProjectPhaseId = phase.Id;
                        transNew.ProjectPhaseCode = phase.Code;
                        transNew.ProjectPhaseDescription = phase.Description;
                        transNew.ProjectPhaseSmartWasteId = phase.SmartWasteProjectPhaseId;
                    }
                }

                // The time slot is cleared when the job has none, so a slot removed from the job
                // is also removed from the transaction in update mode.
                transNew.TimeType = _skipTicket.TimeType;
                if (_skipTicket.TimeSlot != null)
                {
                    transNew.TimeSlot = _skipTicket.TimeSlot;
                    transNew.TimeSlotCode = _skipTicket.TimeSlot.SlotCode;
                }
                else
                {
                    transNew.TimeSlot = null;
                    transNew.TimeSlotCode = null;
                }

                // invoiceIncludeOverride starts false and can only be turned on while the lift is
                // being built. Every surcharge, charge, tipping and waiting-time item created
                // afterwards copies it at creation. Hazardous jobs never build a lift here, so for
                // them it stays false.
                bool invoiceIncludeOverride = false;
                // The company normally comes from the order's outlet. With
                // retrievecompanyviaoutletforskip off, it comes from the account, and stays null
                // when there is no account. A null company leaves CompanyId and CompanyCode unset
                // on every item built below.
                bool retrieveCompanyViaOutlet = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("retrievecompanyviaoutletforskip", dc), true);
                Company company = null;
                if (retrieveCompanyViaOutlet)
                {
                    company = CompanyHelper.GetCompanyFromOutletId(_skipTicket.SkipOrder.OutletId, dc);
                }
                else if (_skipTicket.SkipOrder.Account != null)
                {
                    company = _skipTicket.SkipOrder.Account.Company;
                }

                // Associated ticket numbers are deduplicated on Value plus Location against
                // non-deleted entries, so repeated runs do not add copies.
                foreach (var associatedTicketNo in _skipTicket.JobAssociatedTicketNos.Where(a => a.Deleted == false))
                {
                    if (!transNew.TransactionAssociatedTicketNos.Any(x => x.Deleted == false && x.Value == associatedTicketNo.Value && x.Location == associatedTicketNo.Location))
                    {
                        // A new entry is dated now but keeps the original entry's CreatedBy rather
                        // than the current user. Location type is copied along with value and
                        // location.
                        transNew.TransactionAssociatedTicketNos.Add(new TransactionAssociatedTicketNo
                        {
                            Location = associatedTicketNo.Location,
                            Created = DateTime.Now,
                            CreatedBy = associatedTicketNo.CreatedBy,
                            Value = associatedTicketNo.Value,
                            LocationType = associatedTicketNo.LocationType
                        });
                    }
                }

                #region Additional Items
                // Hazardous jobs get their items from TransactionHazHelper, which also receives
                // the resolved company and the loaded job. The lift and surcharge blocks are
                // skipped for them. The extra-charge, additional-tipping and waiting-time sections
                // below still run for every job.
                if (paramaters.IsHaz)
                {
                    TransactionHazHelper.CreateHazTransactionItems(updateMode, transNew, ticketId, type, schType, paramaters, user, company, _skipTicket, dc, dcImage);
                }
                else
                {
                    // tranSkipLift stays null outside update mode, and when no Collection item
                    // exists. itemUpdateMode then stays false, so the build block below runs and
                    // creates a new lift.
                    TransactionItem tranSkipLift = null;
                    var itemUpdateMode = false;
                    if (updateMode)
                    {
                        // The existing lift is matched by the job's container product and the
                        // Collection item type. If the container product has changed since the
                        // last run, the transaction's other Collection lift is reused.
                        tranSkipLift = transNew.TransactionItems.FirstOrDefault(a => a.ProductId == _skipTicket.ProductId && a.Deleted == false && a.EventItemTypeId == (int)Core.Transaction.EventItemType.Collection)
                            ?? transNew.TransactionItems.FirstOrDefault(a => a.Deleted == false && a.EventItemTypeId == (int)Core.Transaction.EventItemType.Collection);

                        if (tranSkipLift != null)
                        {
                            // An item that already has an invoice is not rewritten below unless
                            // agency is enabled, and it is not stamped as modified.
                            itemUpdateMode = (tranSkipLift.Invoice != null);

                            if (!itemUpdateMode)
                            {
                                tranSkipLift.LastModified = DateTime.Now;
                                tranSkipLift.LastModifiedBy = user;
                            }
                        }
                    }

                    // Any single non-deleted, successful payment with a positive value makes this
                    // true. The amount is not compared with the job's price.
                    bool transactionIsFullyPaid = _skipTicket.Payments.Where(a => a.Deleted == false && a.Value > 0 && a.Success == true).Any();

                    // The lift is built or rebuilt when it is not yet invoiced, or always when
                    // agency is enabled.
                    if (!itemUpdateMode || SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("agencyenabled", dc), false))
                    {
                        if (tranSkipLift == null)
                        {
                            // A new lift takes TTBC from the order and self-bill status from the
                            // haulier worked out above, so the haulier has to be settled before
                            // this point. Existing lifts keep their TBC and self-bill values.
                            tranSkipLift = new TransactionItem
                            {
                                TransactionId = transNew.Id,
                                Created = DateTime.Now,
                                CreatedBy = user,
                                EventItemTypeId = (int)Core.Transaction.EventItemType.Collection,
                                TBC = _skipTicket.SkipOrder.TTBC,
                                CreateInvoiceSelfBill = transNew.HaulierSelfBilled
                            };
                        }

                        // Quantity is TradeCollectedQty when present, otherwise 1. For action
                        // events priced as a total it is forced back to 1, while HasQtyMultiplier
                        // still reflects whether TradeCollectedQty was given.
                        tranSkipLift.Quantity = _skipTicket.TradeCollectedQty ?? qtyUnit;
                        // HasQtyMultiplier records only whether TradeCollectedQty was given, not
                        // its value. A collected quantity of 1 still sets it to true.
                        tranSkipLift.HasQtyMultiplier = _skipTicket.TradeCollectedQty != null ? true : false;
                        if (_skipTicket.IsActionEventWithTotalPrice)
                        {
                            tranSkipLift.Quantity = qtyUnit;
                        }

                        // A TBC item is never set to invoice. Otherwise the account's
                        // CreateInvoices flag decides, and an order without an account is
                        // invoiced. The same rule is repeated for the surcharge, charge, tipping
                        // and waiting-time items.
                        tranSkipLift.CreateInvoice = !tranSkipLift.TBC
                                                  && (_skipTicket.SkipOrder.Account != null ? _skipTicket.SkipOrder.Account.CreateInvoices : true);

                        if (company != null)
                        {
                            tranSkipLift.CompanyId = company.Id;
                            tranSkipLift.CompanyCode = company.CompanyCode;
                        }

                        // The unit of sale is found from the job type. It supplies the lift's unit
                        // code and description and one of the three flags for the invoice-include
                        // override.
                        var skipJobUnitOfSale = SkipJobHelper.GetUnitOfSaleViaJobType(_skipTicket.Type, dc);

                        if (_skipTicket.SkipOrder.Product != null && _skipTicket.SkipOrder.Account != null && skipJobUnitOfSale != null)
                        {
                            // The invoice-include override needs all three flags true: on the job
                            // type's unit of sale, the order's product and the account. It then
                            // flows to every other item built in this method.
                            if (skipJobUnitOfSale.InvoiceIncludeOverride == true
                                    && _skipTicket.SkipOrder.Product.InvoiceIncludeOverride == true
                                    && _skipTicket.SkipOrder.Account.InvoiceIncludeOverride == true)
                            {
                                invoiceIncludeOverride = true;
                                tranSkipLift.InvoiceIncludeOverride = true;
                            }
                        }

                        // For an exchange, the description comes from the exchange display text
                        // and the product group comes from the exchange product. The code and
                        // capacity still come from the job's own product.
                        if (_skipTicket.IsProductExchange)
                        {
                            // For an exchange, the product code and id still come from the job's
                            // own product. ProductCapacity reads Product whenever ProductId is
                            // set, so that relation has to load with the id.
                            tranSkipLift.ProductCode = _skipTicket.Product != null ? _skipTicket.Product.Code : "";
                            tranSkipLift.ProductDescription = _skipTicket.GetExchDisplay(false);
                            tranSkipLift.ProductCapacity = _skipTicket.ProductId == null ? null : _skipTicket.Product.Capacity;
                            tranSkipLift.ProductId = _skipTicket.ProductId;
                            tranSkipLift.IsProductExchange = true;
                            // For an exchange, SingleInvoiceType comes from the order's product
                            // rather than the job's, and is false when the order has none.
                            tranSkipLift.SingleInvoiceType = _skipTicket.SkipOrder.Product != null ? _skipTicket.SkipOrder.Product.SingleInvoiceType : false;

                            var exchangeProduct = _skipTicket.GetExchProduct();
                            if (exchangeProduct != null)
                            {
                                tranSkipLift.ProductGroupCode = exchangeProduct.ProductType != null ? exchangeProduct.ProductType.Code : "";
                                tranSkipLift.ProductGroupDesc = exchangeProduct.ProductType != null ? exchangeProduct.ProductType.Description : "";
                                tranSkipLift.ProductGroupId = exchangeProduct.ProductTypeId;
                            }
                        }
                        else
                        {
                            // When the job has no product, the product fields keep earlier values,
                            // or stay empty on a new item.
                            if (_skipTicket.Product != null)
                            {
                                tranSkipLift.ProductCode = _skipTicket.Product.Code;
                                tranSkipLift.ProductDescription = _skipTicket.Product.Description;
                                tranSkipLift.ProductCapacity = _skipTicket.Product.Capacity;
                                tranSkipLift.ProductId = _skipTicket.ProductId;
                                tranSkipLift.SingleInvoiceType = _skipTicket.Product.SingleInvoiceType;

                                tranSkipLift.ProductGroupCode = _skipTicket.Product != null ? _skipTicket.Product.ProductType != null ? _skipTicket.Product.ProductType.Code : "" : "";
                                tranSkipLift.ProductGroupDesc = _skipTicket.Product != null ? _skipTicket.Product.ProductType != null ? _skipTicket.Product.ProductType.Description : "" : "";
                                tranSkipLift.ProductGroupId = _skipTicket.Product != null ? _skipTicket.Product.ProductTypeId : null;
                            }
                        }

                        // The analysis codes are copied from the job to the lift. The same three
                        // codes are copied to the surcharge, charge, tipping and waiting-time
                        // items.
                        tranSkipLift.Analysis1 = _skipTicket.Analysis1;
                        tranSkipLift.Analysis2 = _skipTicket.Analysis2;
                        tranSkipLift.Analysis3 = _skipTicket.Analysis3;

                        // Collected and delivered container numbers are copied as recorded on the
                        // job.
                        tranSkipLift.SkipCollectedNo = _skipTicket.SkipCollectedNo;
                        tranSkipLift.SkipDeliveredNo = _skipTicket.SkipDeliveredNo;

                        // The lift's outlet, location and activity come from the order's outlet.
                        // The surcharge and waiting-time items use the same source, and extra
                        // charges use it unless their own outlet applies.
                        tranSkipLift.OutletId = _skipTicket.SkipOrder.OutletId;
                        tranSkipLift.OutletCode = _skipTicket.SkipOrder.Outlet != null ? _skipTicket.SkipOrder.Outlet.Code : "";
                        tranSkipLift.Outlet = _skipTicket.SkipOrder.Outlet != null ? _skipTicket.SkipOrder.Outlet.Name : "";

                        // The licence lookup uses tranSkipLift.ProductId, so it has to stay after
                        // the product fields above are set.
                        var license = FenbeNia.Lookups.LicenceHelper.FindLicense(transNew.EventTimestamp, _skipTicket.TippOutletId, tranSkipLift.ProductId, dc);
                        if (license != null)
                        {
                            tranSkipLift.LicenseId = license.Id;
                            tranSkipLift.LicenseNo = license.PermitNo;
                            tranSkipLift.LicenseDescription = license.Description;
                            tranSkipLift.LicenseIssuedBy = license.IssuedBy;
                            tranSkipLift.LicenseIssuedDate = license.IssuedDate;
                            tranSkipLift.LicenseValidFrom = license.ValidFrom;
                            tranSkipLift.LicenseValidTo = license.ValidTo;
                        }

                        // CH supplier fields are filled only for an external supplier, and they
                        // come from the order's supplier. isSupplierExternal was worked out from
                        // the job's supplier. When either condition fails, these fields keep
                        // earlier values.
                        if (isSupplierExternal && _skipTicket.SkipOrder.Supplier != null)
                        {
                            tranSkipLift.CHSupplierCode = _skipTicket.SkipOrder.Supplier.Code;
                            tranSkipLift.CHSupplierDescription = _skipTicket.SkipOrder.Supplier.Name;
                        }

                        if (_skipTicket.SkipOrder.Outlet != null)
                        {
                            tranSkipLift.LocationId = _skipTicket.SkipOrder.Outlet.LocationId;
                            tranSkipLift.LocationCode = _skipTicket.SkipOrder.Outlet.Location != null ? _skipTicket.SkipOrder.Outlet.Location.Code : "";
                            tranSkipLift.LocationDescription = _skipTicket.SkipOrder.Outlet.Location != null ? _skipTicket.SkipOrder.Outlet.Location.Description : "";

                            tranSkipLift.ActivityId = _skipTicket.SkipOrder.Outlet.ActivityId;
                            tranSkipLift.ActivityCode = _skipTicket.SkipOrder.Outlet.ActivityCode != null ? _skipTicket.SkipOrder.Outlet.ActivityCode.Code : "";
                            tranSkipLift.ActivityDescription = _skipTicket.SkipOrder.Outlet.ActivityCode != null ? _skipTicket.SkipOrder.Outlet.ActivityCode.Description : "";
                        }

                        // The job type's unit of sale sets the lift's unit fields. A weighbridge
                        // unit further down goes into the separate tipping unit fields instead.
                        if (skipJobUnitOfSale != null)
                        {
                            tranSkipLift.UnitOfSaleCode = skipJobUnitOfSale.Code;
                            tranSkipLift.UnitOfSaleDescription = skipJobUnitOfSale.Description;
                        }

                        // AreaCode and Zone are read once their ids are set, so those order
                        // relations have to load with the ids. Without an id, the code and
                        // description become empty strings.
                        tranSkipLift.AreaId = _skipTicket.SkipOrder.AreaId;
                        tranSkipLift.AreaCode = _skipTicket.SkipOrder.AreaId != null ? _skipTicket.SkipOrder.AreaCode.Code : "";
                        tranSkipLift.AreaDescription = _skipTicket.SkipOrder.AreaId != null ? _skipTicket.SkipOrder.AreaCode.Description : "";

                        tranSkipLift.ZoneId = _skipTicket.SkipOrder.ZoneId;
                        tranSkipLift.ZoneCode = _skipTicket.SkipOrder.ZoneId != null ? _skipTicket.SkipOrder.Zone.Code : "";
                        tranSkipLift.ZoneDescription = _skipTicket.SkipOrder.ZoneId != null ? _skipTicket.SkipOrder.Zone.Description : "";

                        // The ticket's tare, gross and tipped weight are the starting values. A
                        // matching weighbridge line below replaces all three.
                        tranSkipLift.Tareweight = _skipTicket.TipTareWeight;
                        tranSkipLift.Grossweight = _skipTicket.TipGrossWeight;
                        tranSkipLift.Netweight = _skipTicket.TippWeight;

                        tranSkipLift.Tonnes = null;
                        tranSkipLift.Volume = null;
                        // Tonnes and Volume are cleared on every rebuild. Weights come from the
                        // ticket here and may be replaced by weighbridge figures below.
                        tranSkipLift.TonnageOverTNS = _skipTicket.SurchargeAmountOver;

                        // The lift starts with the transaction-level EWC code chosen by the rule
                        // switch above. A matched weighbridge line replaces it.
                        tranSkipLift.EWCCode = transNew.EWCCode;

                        // The waste type prefers the job's waste product and falls back to the
                        // order's waste product, then to an empty string. The description follows
                        // the same chain.
                        tranSkipLift.WasteType = _skipTicket.Product1 != null ? _skipTicket.Product1.Code : _skipTicket.SkipOrder.Product1 != null ? _skipTicket.SkipOrder.Product1.Code : "";
                        tranSkipLift.WasteTypeDescription = _skipTicket.Product1 != null ? _skipTicket.Product1.Description : _skipTicket.SkipOrder.Product1 != null ? _skipTicket.SkipOrder.Product1.Description : "";


                        decimal? wbCHUnitPrice = null;
                        decimal? wbNetWeight = null;
                        // wbSuccessful records whether a weighbridge line matched. It is one of
                        // the three conditions of the first total-price branch below.
                        bool wbSuccessful = false;

                        // This uses the same internal-supplier and internal-outlet gate as the
                        // header's weighbridge lookup. Here the null check is on TippTicketNo, the
                        // value actually matched.
                        if (_skipTicket.TippOutletId != null && _skipTicket.TippTicketNo != null && !isSupplierExternal && OutletHelper.IsOutletInternal(_skipTicket.TippOutletId.Value, dc))
                        {
                            // For an exchange, the weighbridge container is matched against the
                            // exchange product instead of the job's product.
                            var productId             = _skipTicket.ProductId;
                            if (_skipTicket.IsProductExchange)
                            {
                                var exchangeProduct = _skipTicket.GetExchProduct();
                                if (exchangeProduct != null)
                                {
                                    productId = exchangeProduct.Id;
                                }
                            }

                            // A weighbridge line for this tipping ticket and container replaces
                            // the ticket weights, EWC code, unit of sale and, when the settings
                            // allow, zone and area.
                            var wbItem = dc.WeighbridgeJobItems.Where(a => (a.WeighbridgeJob.TicketNo.HasValue && a.WeighbridgeJob.TicketNo.ToString() == _skipTicket.TippTicketNo) && a.ContainerId == productId  && a.Deleted == false).FirstOrDefault();

                            if (wbItem != null)
                            {
                                wbSuccessful = true;

                                // Whether the unit price was changed at the weighbridge is carried
                                // onto the lift for later reference.
                                tranSkipLift.PricePerUnitModifiedAtWeighbridge = wbItem.PricePerUnitModifiedAtWeighbridge;

                                wbCHUnitPrice = wbItem.UnitPrice;
                                tranSkipLift.TareDateTime = wbItem.TareWeightDateTime;
                                // Weighbridge weights are cast to decimal?. A null weighbridge
                                // figure clears the ticket figure set above rather than keeping
                                // it, and the same applies to gross and net.
                                tranSkipLift.Tareweight = wbItem.TareWeight != null ? (decimal?)wbItem.TareWeight : null;
                                // Weight types are stored as their text form, or an empty string
                                // when null. The tally numbers are copied as they are.
                                tranSkipLift.TareType = wbItem.TareWeightType == null ? "" : wbItem.TareWeightType.ToString();
                                tranSkipLift.TareTallyNo = wbItem.TareWeighbridgeTallyNo;

                                tranSkipLift.GrossDateTime = wbItem.GrossWeightDateTime;
                                tranSkipLift.Grossweight = wbItem.GrossWeight != null ? (decimal?)wbItem.GrossWeight : null;
                                tranSkipLift.GrossType = wbItem.GrossWeightType == null ? "" : wbItem.GrossWeightType.ToString();
                                tranSkipLift.GrossTallyNo = wbItem.GrossWeighbridgeTallyNo;


                                tranSkipLift.Netweight = wbItem.NettWeight != null ? (decimal?)wbItem.NettWeight : null;
                                wbNetWeight = wbItem.QtyUnits;


                                // A weighbridge line without an EWC code gives the lift an empty
                                // EWC code. It does not fall back to the transaction's code.
                                tranSkipLift.EWCCode = wbItem.EWCCode != null ? wbItem.EWCCode.Code : "";

                                // The zone and area are taken from the weighbridge job only when
                                // the setting is on and the job has one. Otherwise the order
                                // values set earlier stay.
                                if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbuseweighbridgezoneontransaction", dc), false) && wbItem.WeighbridgeJob.Zone != null)
                                {
                                    tranSkipLift.ZoneId = wbItem.WeighbridgeJob.ZoneId;
                                    tranSkipLift.ZoneCode = wbItem.WeighbridgeJob.ZoneId != null ? wbItem.WeighbridgeJob.Zone.Code : "";
                                    tranSkipLift.ZoneDescription = wbItem.WeighbridgeJob.ZoneId != null ? wbItem.WeighbridgeJob.Zone.Description : "";
                                }

                                if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbuseweighbridgeareaontransaction", dc), false) && wbItem.WeighbridgeJob.AreaCode != null)
                                {

                                    tranSkipLift.AreaId = wbItem.WeighbridgeJob.AreaId;
                                    tranSkipLift.AreaCode = wbItem.WeighbridgeJob.AreaId != null ? wbItem.WeighbridgeJob.AreaCode.Code : "";
                                    tranSkipLift.AreaDescription = wbItem.WeighbridgeJob.AreaId != null ? wbItem.WeighbridgeJob.AreaCode.Description : "";
                                }

                                // The weighbridge unit goes into the tipping unit fields. The
                                // lift's own unit of sale from the job type is left unchanged.
                                if (wbItem.UnitId != null)
                                {
                                    tranSkipLift.TippUnitOfSaleCode = wbItem.UnitOfSale.Code;
                                    tranSkipLift.TippUnitOfSaleDescription = wbItem.UnitOfSale.Description;
                                }
                            }


                        }


                        // Components are rebuilt only after Netweight is final, because
                        // GenerateTransItemComponents reads it.
                        GenerateTransItemComponents(_skipTicket, tranSkipLift, transNew, user, dc);

                        // Job types not listed leave UnitPrice and CHUnitPrice as they were: null
                        // on a new item, or the previous value on an existing one.
                        switch ((Zalronia.Core.Modules.Skip.JobType)_skipTicket.Type)
                        {
                            // Each listed job type reads its own pair of prices from the job: the
                            // sell price into UnitPrice and the CH price into CHUnitPrice.
                            case Zalronia.Core.Modules.Skip.JobType.Delivery:
                                tranSkipLift.UnitPrice = _skipTicket.DeliveryPrice;
                                tranSkipLift.CHUnitPrice = _skipTicket.CHDeliveryPrice;
                                break;
                            case Zalronia.Core.Modules.Skip.JobType.Exchange:
                                tranSkipLift.UnitPrice = _skipTicket.ExchangePrice;
                                tranSkipLift.CHUnitPrice = _skipTicket.CHExchangePrice;
                                break;
                            case Zalronia.Core.Modules.Skip.JobType.Collection:
                                tranSkipLift.UnitPrice = _skipTicket.CollectionPrice;
                                tranSkipLift.CHUnitPrice = _skipTicket.CHCollectionPrice;
                                break;
                            case Zalronia.Core.Modules.Skip.JobType.Reposition:
                                tranSkipLift.UnitPrice = _skipTicket.RepositionPrice;
                                tranSkipLift.CHUnitPrice = _skipTicket.CHRepositionPrice;
                                break;
                            // WaitNLoad and TippNReturn share the WaitandLoadPrice pair.
                            case Zalronia.Core.Modules.Skip.JobType.WaitNLoad:
                            case Zalronia.Core.Modules.Skip.JobType.TippNReturn:
                                tranSkipLift.UnitPrice = _skipTicket.WaitandLoadPrice;
                                tranSkipLift.CHUnitPrice = _skipTicket.CHWaitandLoadPrice;
                                break;
                        }

                        // For example, CHUnitPrice 85 with Quantity 2 gives CHBuyPrice 170.
                        if (tranSkipLift.CHUnitPrice != null && tranSkipLift.Quantity != null)
                        {
                            tranSkipLift.CHBuyPrice = tranSkipLift.CHUnitPrice * tranSkipLift.Quantity;
                        }

                        // ProductPrice mirrors UnitPrice on the lift, so it is null whenever the
                        // job type supplied no price. That also keeps the first total-price branch
                        // from being taken.
                        tranSkipLift.ProductPrice = tranSkipLift.UnitPrice;

                        // The ticket's tipped net weight is kept on the lift alongside the
                        // weighbridge net weight. CreateWasteAnalysisComponents later sums
                        // TippNett across items.
                        tranSkipLift.TippNett = _skipTicket.TippNet;

                        // Both branches give Quantity * UnitPrice plus tax, e.g. 2 * 120 + 0 =
                        // 240. When UnitPrice is null, only the tax, or zero, is counted.
                        if (transactionIsFullyPaid && wbSuccessful && tranSkipLift.ProductPrice > 0)
                        {
                            tranSkipLift.TotalPrice = (tranSkipLift.Quantity * tranSkipLift.UnitPrice) + (tranSkipLift.Tax ?? 0);

                        }
                        else
                        {

                            if (tranSkipLift.UnitPrice != null)
                            {
                                tranSkipLift.TotalPrice = (tranSkipLift.Quantity * tranSkipLift.UnitPrice) + (tranSkipLift.Tax ?? decimal.Zero);
                            }
                            else
                            {
                                tranSkipLift.TotalPrice = (tranSkipLift.Tax ?? decimal.Zero);
                            }

                        }

                        // The lift total is added to the running transaction total, and a null
                        // running total counts as zero. Nothing in this method resets
                        // transNew.TotalPrice first.
                        transNew.TotalPrice = tranSkipLift.TotalPrice + (transNew.TotalPrice ?? decimal.Zero);
                        // The VAT code is chosen for the job by the skip VAT helper. The rate is
                        // taken at the date of EventTimestamp, or today when there is none.
                        tranSkipLift.VatCode = Skip_VATHelper.GetVATCode_ForSkipJob(_skipTicket, dc);
                        tranSkipLift.VatRate = FinanceHelper.GetVatRate(null, tranSkipLift.VatCode, transNew.EventTimestamp.HasValue ? transNew.EventTimestamp.Value.Date : DateTime.Now.Date, dc);

                        // EstimatedWeight scales the container's estimated weight by quantity. A
                        // container without one counts as zero.
                        tranSkipLift.TotalProductPrice = tranSkipLift.ProductPrice * tranSkipLift.Quantity;
                        tranSkipLift.EstimatedWeight = (_skipTicket.Product != null ? _skipTicket.Product.EstWeight ?? decimal.Zero : decimal.Zero) * tranSkipLift.Quantity;

                        // The certificate flag is copied from the order to the lift. The
                        // certificate number itself was set on the transaction header earlier.
                        tranSkipLift.CertificateOfDestructionReqd = _skipTicket.SkipOrder.CertificateOfDestructionRequired;

                        if (tranSkipLift.Id == 0)
                        {
                            transNew.TransactionItems.Add(tranSkipLift);
                        }
                    }
                    else
                    {

                        // For an already invoiced cash-sale lift, only two things are refreshed.
                        // Missing weights are filled from the ticket when it has a non-zero tipped
                        // weight, with components rebuilt to match. The product group is updated.
                        if (tranSkipLift != null && transNew.CashSale == true && tranSkipLift.InvoiceId != null)
                        {
                            if ((tranSkipLift.Netweight == null || tranSkipLift.Netweight == 0)
                                && (_skipTicket.TippWeight != null && _skipTicket.TippWeight != 0))
                            {
                                tranSkipLift.Tareweight = _skipTicket.TipTareWeight;
                                tranSkipLift.Grossweight = _skipTicket.TipGrossWeight;
                                tranSkipLift.Netweight = _skipTicket.TippWeight;

                                GenerateTransItemComponents(_skipTicket, tranSkipLift, transNew, user, dc);
                            }

                            if (_skipTicket.IsProductExchange)
                            {
                                var exchangeProduct = _skipTicket.GetExchProduct();
                                if (exchangeProduct != null)
                                {
                                    tranSkipLift.ProductGroupCode = exchangeProduct.ProductType != null ? exchangeProduct.ProductType.Code : "";
                                    tranSkipLift.ProductGroupDesc = exchangeProduct.ProductType != null ? exchangeProduct.ProductType.Description : "";
                                    tranSkipLift.ProductGroupId = exchangeProduct.ProductTypeId;
                                }
                            }
                            else
                            {
                                if (_skipTicket.Product != null)
                                {
                                    tranSkipLift.ProductGroupCode = _skipTicket.Product != null ? _skipTicket.Product.ProductType != null ? _skipTicket.Product.ProductType.Code : "" : "";
                                    tranSkipLift.ProductGroupDesc = _skipTicket.Product != null ? _skipTicket.Product.ProductType != null ? _skipTicket.Product.ProductType.Description : "" : "";
                                    tranSkipLift.ProductGroupId = _skipTicket.Product != null ? _skipTicket.Product.ProductTypeId : null;
                                }
                            }
                        }
                    }
                    #endregion


                    #region Additional Surcharge
                    // The surcharge line is built when SurchargeNett is non-zero. It is also built
                    // when the three-way invoice-include override is on and the job is not a
                    // delivery. A delivery with the override still needs a non-zero SurchargeNett.
                    // invoiceIncludeOverride is only set inside the lift block above, so it stays
                    // false whenever that block did not run.
                    if ((invoiceIncludeOverride && (_skipTicket.Type == (int)Zalronia.Core.Modules.Skip.JobType.Delivery ? !_skipTicket.SurchargeNett.IsNullOrZero() : true))
                        || !_skipTicket.SurchargeNett.IsNullOrZero())
                    {
                        // The surcharge item starts as null so that, outside update mode or with
                        // no match, the block below creates a new one.
                        TransactionItem tranSkipTip = null;
                        if (updateMode)
                        {
                            // In update mode, the first non-deleted item of type TippingFees or
                            // Invoice is reused as the surcharge line.
                            tranSkipTip = transNew.TransactionItems.FirstOrDefault(a => a.Deleted == false &&
                                (a.EventItemTypeId == (int)Core.Transaction.EventItemType.TippingFees || a.EventItemTypeId == (int)Core.Transaction.EventItemType.Invoice));
                            if (tranSkipTip != null)
                            {
                                tranSkipTip.LastModified = DateTime.Now;
                                tranSkipTip.LastModifiedBy = user;
                            }
                        }

                        // A new surcharge item starts as a TippingFees line with quantity 1. Both
                        // the type and the quantity are recalculated below.
                        if (tranSkipTip == null)
                        {
                            tranSkipTip = new TransactionItem
                            {
                                TransactionId = transNew.Id,
                                Created = DateTime.Now,
                                CreatedBy = user,
                                Quantity = qtyUnit,
                                EventItemTypeId = (int)Core.Transaction.EventItemType.TippingFees,
                                TBC = _skipTicket.SkipOrder.TTBC,
                                InvoiceIncludeOverride = invoiceIncludeOverride
                            };
                        }

                        // The surcharge is invoiced under the same TBC and account rule as the
                        // lift.
                        tranSkipTip.CreateInvoice = !tranSkipTip.TBC
                                                    && (_skipTicket.SkipOrder.Account != null ? _skipTicket.SkipOrder.Account.CreateInvoices : true);

                        if (company != null)
                        {
                            tranSkipTip.CompanyId = company.Id;
                            tranSkipTip.CompanyCode = company.CompanyCode;
                        }

                        // The surcharge is billed under the job's waste product, Product1, whose
                        // id is WasteTypeId. Without one, the product fields keep earlier values.
                        // The EWC code is copied only when that waste product has its own EWC
                        // code.
                        if (_skipTicket.Product1 != null)
                        {
                            tranSkipTip.ProductCode = _skipTicket.Product1.Code;
                            tranSkipTip.ProductDescription = _skipTicket.Product1.Description;
                            tranSkipTip.ProductCapacity = null;
                            tranSkipTip.ProductId = _skipTicket.WasteTypeId;
                            tranSkipTip.SingleInvoiceType = _skipTicket.Product1.SingleInvoiceType;

                            if (_skipTicket.Product1.EWCCodeId != null)
                            {
                                tranSkipTip.EWCCode = transNew.EWCCode;
                            }
                        }

                        // The product group comes from the container product by default. With
                        // skipusecontainergrouponsurcharge off, it comes from the waste product.
                        // When the chosen product or its type is missing, the group fields are
                        // left as they were.
                        if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipusecontainergrouponsurcharge", dc), true))
                        {
                            if (_skipTicket.Product != null && _skipTicket.Product.ProductType != null)
                            {
                                tranSkipTip.ProductGroupCode = _skipTicket.Product.ProductType.Code;
                                tranSkipTip.ProductGroupDesc = _skipTicket.Product.ProductType.Description;
                                tranSkipTip.ProductGroupId = _skipTicket.Product.ProductTypeId;
                            }
                        }
                        else
                        {
                            if (_skipTicket.Product1 != null && _skipTicket.Product1.ProductType != null)
                            {
                                tranSkipTip.ProductGroupCode = _skipTicket.Product1.ProductType.Code;
                                tranSkipTip.ProductGroupDesc = _skipTicket.Product1.ProductType.Description;
                                tranSkipTip.ProductGroupId = _skipTicket.Product1.ProductTypeId;
                            }
                        }

                        // tranSkipLift is never null here. When no existing lift was found, the
                        // block above created one.
                        tranSkipTip.ContainedInProductCode = tranSkipLift.ProductCode;
                        tranSkipTip.ContainedInProductDescription = tranSkipLift.ProductDescription;

                        tranSkipTip.OutletId = _skipTicket.SkipOrder.OutletId;
                        tranSkipTip.OutletCode = _skipTicket.SkipOrder.Outlet != null ? _skipTicket.SkipOrder.Outlet.Code : "";
                        tranSkipTip.Outlet = _skipTicket.SkipOrder.Outlet != null ? _skipTicket.SkipOrder.Outlet.Name : "";

                        tranSkipTip.Analysis1 = _skipTicket.Analysis1;
                        tranSkipTip.Analysis2 = _skipTicket.Analysis2;
                        tranSkipTip.Analysis3 = _skipTicket.Analysis3;

                        if (_skipTicket.SkipOrder.Outlet != null)
                        {
                            tranSkipTip.LocationId = _skipTicket.SkipOrder.Outlet.LocationId;
                            tranSkipTip.LocationCode = _skipTicket.SkipOrder.Outlet.Location != null ? _skipTicket.SkipOrder.Outlet.Location.Code : "";
                            tranSkipTip.LocationDescription = _skipTicket.SkipOrder.Outlet.Location != null ? _skipTicket.SkipOrder.Outlet.Location.Description : "";

                            tranSkipTip.ActivityId = _skipTicket.SkipOrder.Outlet.ActivityId;
                            tranSkipTip.ActivityCode = _skipTicket.SkipOrder.Outlet.ActivityCode != null ? _skipTicket.SkipOrder.Outlet.ActivityCode.Code : "";
                            tranSkipTip.ActivityDescription = _skipTicket.SkipOrder.Outlet.ActivityCode != null ? _skipTicket.SkipOrder.Outlet.ActivityCode.Description : "";
                        }

                        // The unit is fixed to code KG with the description Tonne, whatever units
                        // the job actually used.
                        tranSkipTip.UnitOfSaleCode = "KG";
                        tranSkipTip.UnitOfSaleDescription = "Tonne";

                        tranSkipTip.AreaId = _skipTicket.SkipOrder.AreaId;
                        tranSkipTip.AreaCode = _skipTicket.SkipOrder.AreaId != null ? _skipTicket.SkipOrder.AreaCode.Code : "";
                        tranSkipTip.AreaDescription = _skipTicket.SkipOrder.AreaId != null ? _skipTicket.SkipOrder.AreaCode.Description : "";

                        tranSkipTip.ZoneId = _skipTicket.SkipOrder.ZoneId;
                        tranSkipTip.ZoneCode = _skipTicket.SkipOrder.ZoneId != null ? _skipTicket.SkipOrder.Zone.Code : "";
                        tranSkipTip.ZoneDescription = _skipTicket.SkipOrder.ZoneId != null ? _skipTicket.SkipOrder.Zone.Description : "";

                        // The tipped weight goes into Grossweight. Tare and net weights are not
                        // set on the surcharge line.
                        tranSkipTip.Grossweight = _skipTicket.TippWeight;
                        tranSkipTip.Tonnes = null;
                        tranSkipTip.Volume = null;

                        // A null buy/sell marker is stored as 'S'.
                        tranSkipTip.ProductPriceBuyOrSell = _skipTicket.SurchargeBuyOrSell ?? 'S';
                        // skipsBuyOrSell keeps the raw marker, and is null when it is unset. The
                        // char is widened to int, so the comparisons with 'B' below are by
                        // character code.
                        var skipsBuyOrSell = _skipTicket.SurchargeBuyOrSell != null ? (int?)_skipTicket.SurchargeBuyOrSell : null;
                        // 'B' marks a buy. With purchasing enabled it becomes a purchase line:
                        // CreateInvoicePurchase is set, no UnitPrice, and a zero share of
                        // TotalPrice. With purchasing disabled it stays a sale but is turned
                        // negative: Invoice type, with quantity and total both negated. Any other
                        // value, including the 'S' default, leaves both flags false and gives an
                        // ordinary positive tipping-fee line.
                        bool doneAsPurchase = (skipsBuyOrSell == 'B') && purchasingEnabled;
                        bool doneAsSale = (skipsBuyOrSell == 'B') && !purchasingEnabled;

                        tranSkipTip.CreateInvoicePurchase = doneAsPurchase;

                        // The surcharge quantity is the tonnage over the limit, not the unit of 1
                        // set when the item was created. A null gives zero.
                        tranSkipTip.Quantity = _skipTicket.SurchargeActualOver ?? decimal.Zero;

                        // A purchase line is charged to the supplier linked to the order's
                        // account. Every other line, including a purchase with no account
                        // supplier, has the supplier fields cleared.
                        if (doneAsPurchase && _skipTicket.SkipOrder.Account != null && _skipTicket.SkipOrder.Account.Supplier != null)
                        {
                            tranSkipTip.PurchaseSupplierId = _skipTicket.SkipOrder.Account.SupplierId;
                            tranSkipTip.PurchaseSupplierCode = _skipTicket.SkipOrder.Account.Supplier.Code;
                            tranSkipTip.PurchaseSupplierName = _skipTicket.SkipOrder.Account.Supplier.Name;
                        }
                        else
                        {
                            tranSkipTip.PurchaseSupplierId = null;
                            tranSkipTip.PurchaseSupplierCode = null;
                            tranSkipTip.PurchaseSupplierName = null;
                        }

                        // Only when this is a purchase and purchasingpositivevalues is false is
                        // the surcharge price stored negated.
                        if (doneAsPurchase && !skipsNegativePurchaseValues)
                        {
                            tranSkipTip.ProductPrice = (_skipTicket.Surcharge != null) ? -_skipTicket.Surcharge.Value : decimal.Zero;
                        }
                        else
                        {
                            tranSkipTip.ProductPrice = (_skipTicket.Surcharge != null) ? _skipTicket.Surcharge.Value : decimal.Zero;
                        }

                        // Purchase lines get no UnitPrice, so a reused item keeps any UnitPrice it
                        // already had.
                        if (!doneAsPurchase)
                        {
                            tranSkipTip.UnitPrice = (_skipTicket.Surcharge != null) ? _skipTicket.Surcharge.Value : decimal.Zero;
                        }

                        if (doneAsSale)
                        {
                            tranSkipTip.EventItemTypeId = (int)Core.Transaction.EventItemType.Invoice;
                            // The negated quantity pairs with the negated total further down, so
                            // both TotalPrice and TotalProductPrice come out negative, e.g.
                            // Quantity 1.5 becomes -1.5.
                            tranSkipTip.Quantity = -tranSkipTip.Quantity;
                        }
                        else
                        {
                            tranSkipTip.EventItemTypeId = (int)Core.Transaction.EventItemType.TippingFees;
                        }

                        // The CH unit price, threshold and actual-over quantity are copied from
                        // the job as stored. TonnageOverTNS, however, comes from the order.
                        tranSkipTip.CHUnitPrice = _skipTicket.CHTonnageChargeValue;
                        tranSkipTip.TonnageOverTNS = _skipTicket.SkipOrder.TonnageOverTNS;
                        tranSkipTip.CHTonnageOverTNS = _skipTicket.CHTonnageOverTNS;
                        tranSkipTip.CHQuantity = _skipTicket.CHTonnageActualOver;

                        // The surcharge's own customer order number is used only when set.
                        // Otherwise the field keeps its earlier value.
                        if (!String.IsNullOrEmpty(_skipTicket.SurchargeCustOrderNo))
                        {
                            tranSkipTip.CustomerOrderNo = _skipTicket.SurchargeCustOrderNo;
                        }

                        // The CH buy price is worked out only once the tipped quantity is above
                        // the CH threshold. With skipchtonnageoveruseminmax on, which is the
                        // default, the pre-computed CHTonnageActualOver is the multiplier. With it
                        // off, the excess is recomputed: TippQty 8, threshold 6 and CHUnitPrice 20
                        // give 20 * (8 - 6) = 40. At or below the threshold, CHBuyPrice keeps
                        // whatever value the item already had.
                        if (tranSkipTip.CHUnitPrice != null && _skipTicket.TippQty != null && tranSkipTip.CHTonnageOverTNS != null && (_skipTicket.TippQty > tranSkipTip.CHTonnageOverTNS))
                        {
                            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipchtonnageoveruseminmax", dc), true))
                            {
                                tranSkipTip.CHBuyPrice = tranSkipTip.CHUnitPrice * _skipTicket.CHTonnageActualOver;
                            }
                            else
                            {
                                tranSkipTip.CHBuyPrice = tranSkipTip.CHUnitPrice * (_skipTicket.TippQty - tranSkipTip.CHTonnageOverTNS);
                            }
                        }

                        // Tipping tax is added only when there is a positive tipped weight, a
                        // confirmed waste-type code, and skiptippingtaxcodeenable on. The rate
                        // comes from the confirmed product's tax code at the tipping outlet.
                        if (_skipTicket.TippWeight != null && _skipTicket.TippWeight > 0 && !String.IsNullOrEmpty(transNew.WasteTypeConfCode) && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skiptippingtaxcodeenable", dc), false))
                        {
                            var prod = ProductHelper.GetProductFromCode(transNew.WasteTypeConfCode, dc);
                            if (prod != null && prod.TaxCode != null)
                            {
                                tranSkipTip.TaxInclusive = prod.IncluOfTax;
                                tranSkipTip.TaxCodeId = prod.TaxCodeId;
                                tranSkipTip.TaxCode = prod.TaxCode != null ? prod.TaxCode.Code : "";
                                tranSkipTip.Tax = 0m;
                                bool taxInclusive = prod.IncluOfTax;

                                if (prod.TaxCode != null)
                                {
                                    // The tax rate is looked up by tax code at the tipping outlet,
                                    // at the event time, or now when there is none. A null rate
                                    // leaves Tax at the zero set above.
                                    tranSkipTip.TaxRate = FinanceHelper.GetTaxRate(null, prod.TaxCode.Code, transNew.EventTimestamp.HasValue ? transNew.EventTimestamp.Value : DateTime.Now, _skipTicket.TippOutletId, dc);
                                    if (tranSkipTip.TaxRate != null)
                                    {
                                        if (!taxInclusive)
                                        {
                                            // Tax is TippWeight divided by fix, times TaxRate, and
                                            // applies only to tax-exclusive products. For example,
                                            // TippWeight 2500 with TaxRate 3.10 gives 2500 / 1000
                                            // * 3.10 = 2.5 * 3.10 = 7.75. Tax-inclusive products
                                            // keep the zero set a few lines up. The guard around
                                            // this block already requires a positive TippWeight,
                                            // so the division never sees null or zero here.
                                            tranSkipTip.Tax = ((_skipTicket.TippWeight / fix) * (tranSkipTip.TaxRate));

                                            string tipTaxDecPlaces = SettingsHelper.LoadSetting("materialtaxdecimalrounding", dc);

                                            int? taxDecimalPlaces = tipTaxDecPlaces.ToNullInt32();

                                            if (taxDecimalPlaces != null && tranSkipTip.Tax != null)
                                            {
                                                // Rounding happens only when
                                                // materialtaxdecimalrounding parses as an integer.
                                                // Otherwise the full-precision figure from the
                                                // multiplication is kept. AwayFromZero turns 7.745
                                                // at two places into 7.75, where the default
                                                // MidpointRounding.ToEven would give 7.74.
                                                tranSkipTip.Tax = Math.Round(((decimal)tranSkipTip.Tax), (int)taxDecimalPlaces, MidpointRounding.AwayFromZero);
                                            }
                                        }
                                    }
                                }
                            }
                        }


                        // The surcharge VAT code is chosen by the skip VAT helper, which is told
                        // whether purchasing is enabled. The rate uses the event date, or today.
                        tranSkipTip.VatCode = Skip_VATHelper.GetVATCode_ForSkipJobSurcharge(_skipTicket, purchasingEnabled, dc);
                        tranSkipTip.VatRate = FinanceHelper.GetVatRate(null, tranSkipTip.VatCode, transNew.EventTimestamp.HasValue ? transNew.EventTimestamp.Value.Date : DateTime.Now.Date, dc);

                        // A purchase line contributes nothing here apart from its tax. For a sale,
                        // e.g. SurchargeNett 45 with Tax 7.75 gives 52.75. This uses the stored
                        // SurchargeNett and is not rebuilt from Quantity times UnitPrice, so the
                        // two can differ.
                        tranSkipTip.TotalPrice = (doneAsPurchase ? decimal.Zero : _skipTicket.SurchargeNett ?? decimal.Zero) + (tranSkipTip.Tax ?? decimal.Zero);

                        if (doneAsSale)
                        {
                            // The total is negated after tax is added, so for a sale made from a
                            // buy the tax is negative too. For example, 45 plus 7.75 becomes
                            // -52.75.
                            tranSkipTip.TotalPrice = -tranSkipTip.TotalPrice;
                        }

                        // The surcharge total joins the running transaction total. A purchase line
                        // adds only its tax.
                        transNew.TotalPrice = tranSkipTip.TotalPrice + (transNew.TotalPrice ?? decimal.Zero);

                        // The total is formatted as currency in the thread's current culture.
                        tranSkipTip.Notes = string.Format("Surcharge Level: {0}, Amount Over: {1} * Price: {2} = {3}", _skipTicket.SurchargeAmountOver ?? decimal.Zero, _skipTicket.SurchargeActualOver, _skipTicket.Surcharge, string.Format("{0:C}", tranSkipTip.TotalPrice));


                        // The min and max tonnage are copied, and a note is appended after a space
                        // only when at least one of them is set. A null value shows as empty text
                        // in the note.
                        tranSkipTip.TonnageMin = _skipTicket.SurchargeMin;
                        tranSkipTip.TonnageMax = _skipTicket.SurchargeMax;

                        if (tranSkipTip.TonnageMin != null || tranSkipTip.TonnageMax != null)
                        {
                            tranSkipTip.Notes += string.Format("{0}(Min Tonnage) {1}, (Max Tonnage) {2}", " ", tranSkipTip.TonnageMin, tranSkipTip.TonnageMax);
                        }

                        // This uses the possibly negated quantity, so a sale-from-buy line gets a
                        // negative TotalProductPrice.
                        tranSkipTip.TotalProductPrice = tranSkipTip.ProductPrice * tranSkipTip.Quantity;

                        // An Id of 0 marks an item not yet stored. Items reused in update mode
                        // already belong to the transaction and are not added twice.
                        if (tranSkipTip.Id == 0)
                        {
                            transNew.TransactionItems.Add(tranSkipTip);
                        }
                    }
                    #endregion
                }

                #region Additional Charges
                // Each non-deleted job charge maps to one item, found in update mode by its order
                // charge id.
                foreach (var extra in _skipTicket.SkipJobCharges.Where(a => a.Deleted == false))
                {
                    // itemUpdateModeCharge marks an existing charge that is already invoiced. Such
                    // a charge is left completely untouched: no fields, no ExternalRef1 and no
                    // addition to the running total.
                    bool itemUpdateModeCharge = false;
                    TransactionItem tranSkipCharge = null;
                    if (updateMode)
                    {
                        // The order charge's Id is read through the relation, so every job charge
                        // must have its order charge loaded. Items that an earlier run turned into
                        // Invoice lines, as sales from a buy, are matched as well.
                        tranSkipCharge = transNew.TransactionItems.FirstOrDefault(a => a.SkipOrderChargeId == extra.SkipOrderCharge.Id && a.Deleted == false && (a.EventItemTypeId == (int)Core.Transaction.EventItemType.Charge || a.EventItemTypeId == (int)Core.Transaction.EventItemType.Invoice));
                        if (tranSkipCharge != null)
                        {
                            itemUpdateModeCharge = (tranSkipCharge.Invoice != null);

                            if (!itemUpdateModeCharge)
                            {
                                tranSkipCharge.LastModified = DateTime.Now;
                                tranSkipCharge.LastModifiedBy = user;
                            }
                        }

                    }

                    if (!itemUpdateModeCharge)
                    {

                        if (tranSkipCharge == null)
                        {
                            // ProductPriceBuyOrSell is set only when the item is created, so a
                            // reused charge keeps the marker from its first run even if the order
                            // charge's marker changes.
                            tranSkipCharge = new TransactionItem
                            {
                                TransactionId = transNew.Id,
                                Created = DateTime.Now,
                                CreatedBy = user,
                                Quantity = qtyUnit,
                                EventItemTypeId = (int)Core.Transaction.EventItemType.Charge,
                                TBC = _skipTicket.SkipOrder.TTBC,
                                SkipOrderChargeId = extra.SkipOrderChargeId,
                                InvoiceIncludeOverride = invoiceIncludeOverride,
                                ProductPriceBuyOrSell = extra.SkipOrderCharge.BuyOrSell ?? 'S'
                            };
                        }

                        // The same buy/sell rule as the surcharge applies. A 'B' charge is a
                        // purchase when purchasing is enabled, and a negated sale when it is not.
                        bool createPurchase = (tranSkipCharge.ProductPriceBuyOrSell == 'B') && purchasingEnabled;
                        bool createSale = (tranSkipCharge.ProductPriceBuyOrSell == 'B') && !purchasingEnabled;

                        tranSkipCharge.CreateInvoice = !tranSkipCharge.TBC
                                                       && (_skipTicket.SkipOrder.Account != null ? _skipTicket.SkipOrder.Account.CreateInvoices : true);

                        tranSkipCharge.CreateInvoicePurchase = createPurchase;

                        if (company != null)
                        {
                            tranSkipCharge.CompanyId = company.Id;
                            tranSkipCharge.CompanyCode = company.CompanyCode;
                        }

                        // The transaction's ExternalRef1 is overwritten for each non-invoiced
                        // charge, so the last one processed wins. The job-level Ref takes priority
                        // over the order charge's Ref.
                        if (!string.IsNullOrEmpty(extra.Ref))
                        {
                            transNew.ExternalRef1 = extra.Ref;
                        }
                        else
                        {
                            transNew.ExternalRef1 = extra.SkipOrderCharge.Ref;
                        }

                        if (createPurchase && _skipTicket.SkipOrder.Account != null && _skipTicket.SkipOrder.Account.Supplier != null)
                        {
                            tranSkipCharge.PurchaseSupplierId = _skipTicket.SkipOrder.Account.SupplierId;
                            tranSkipCharge.PurchaseSupplierCode = _skipTicket.SkipOrder.Account.Supplier.Code;
                            tranSkipCharge.PurchaseSupplierName = _skipTicket.SkipOrder.Account.Supplier.Name;
                        }
                        else
                        {
                            tranSkipCharge.PurchaseSupplierId = null;
                            tranSkipCharge.PurchaseSupplierCode = null;
                            tranSkipCharge.PurchaseSupplierName = null;
                        }

                        // Product code and the first description come from the order charge's
                        // product, or are empty without one. Product is read once ProductId is
                        // set.
                        tranSkipCharge.ProductCode = extra.SkipOrderCharge.ProductId.HasValue ? extra.SkipOrderCharge.Product.Code : "";
                        tranSkipCharge.ProductDescription = extra.SkipOrderCharge.ProductId.HasValue ? extra.SkipOrderCharge.Product.Description : "";
                        // This replaces the description set on the previous line. The override
                        // text is used only for hazardous transactions.
                        tranSkipCharge.ProductDescription = paramaters.IsHaz && !String.IsNullOrEmpty(extra.SkipOrderCharge.ProductDescriptionOverride) ? extra.SkipOrderCharge.ProductDescriptionOverride : extra.SkipOrderCharge.Product != null ? extra.SkipOrderCharge.Product.Description : "";
                        tranSkipCharge.ProductCapacity = extra.SkipOrderCharge.ProductId == null ? null : extra.SkipOrderCharge.Product.Capacity;
                        tranSkipCharge.ProductId = extra.SkipOrderCharge.ProductId;
                        // SingleInvoiceType is false without a product. The group fields become
                        // empty strings, and the group id null, when the product or its type is
                        // missing.
                        tranSkipCharge.SingleInvoiceType = extra.SkipOrderCharge.ProductId == null ? false : extra.SkipOrderCharge.Product.SingleInvoiceType;
                        tranSkipCharge.ProductGroupCode = extra.SkipOrderCharge.Product != null ? extra.SkipOrderCharge.Product.ProductType != null ? extra.SkipOrderCharge.Product.ProductType.Code : "" : "";
                        tranSkipCharge.ProductGroupDesc = extra.SkipOrderCharge.Product != null ? extra.SkipOrderCharge.Product.ProductType != null ? extra.SkipOrderCharge.Product.ProductType.Description : "" : "";
                        tranSkipCharge.ProductGroupId = extra.SkipOrderCharge.Product != null ? extra.SkipOrderCharge.Product.ProductTypeId : null;

                        // The charge's own outlet is used only with the setting on and an outlet
                        // set on the order charge. Its Outlet relation is then read without a null
                        // check.
                        if (useExtraChargeOutletForExtraCharge && extra.SkipOrderCharge.OutletId != null)
                        {
                            tranSkipCharge.OutletId = extra.SkipOrderCharge.OutletId;
                            tranSkipCharge.OutletCode = extra.SkipOrderCharge.Outlet.Code;
                            tranSkipCharge.Outlet = extra.SkipOrderCharge.Outlet.Name;
                        }
                        else
                        {
                            tranSkipCharge.OutletId = _skipTicket.SkipOrder.OutletId;
                            tranSkipCharge.OutletCode = _skipTicket.SkipOrder.Outlet != null ? _skipTicket.SkipOrder.Outlet.Code : "";
                            tranSkipCharge.Outlet = _skipTicket.SkipOrder.Outlet != null ? _skipTicket.SkipOrder.Outlet.Name : "";
                        }
                        tranSkipCharge.Analysis1 = _skipTicket.Analysis1;
                        tranSkipCharge.Analysis2 = _skipTicket.Analysis2;
                        tranSkipCharge.Analysis3 = _skipTicket.Analysis3;

                        // Location and activity still come from the order's outlet, even when the
                        // charge itself is booked to its own outlet.
                        if (_skipTicket.SkipOrder.Outlet != null)
                        {
                            tranSkipCharge.LocationId = _skipTicket.SkipOrder.Outlet.LocationId;
                            tranSkipCharge.LocationCode = _skipTicket.SkipOrder.Outlet.Location != null ? _skipTicket.SkipOrder.Outlet.Location.Code : "";
                            tranSkipCharge.LocationDescription = _skipTicket.SkipOrder.Outlet.Location != null ? _skipTicket.SkipOrder.Outlet.Location.Description : "";

                            tranSkipCharge.ActivityId = _skipTicket.SkipOrder.Outlet.ActivityId;
                            tranSkipCharge.ActivityCode = _skipTicket.SkipOrder.Outlet.ActivityCode != null ? _skipTicket.SkipOrder.Outlet.ActivityCode.Code : "";
                            tranSkipCharge.ActivityDescription = _skipTicket.SkipOrder.Outlet.ActivityCode != null ? _skipTicket.SkipOrder.Outlet.ActivityCode.Description : "";
                        }

                        // The unit of sale comes from the order charge. Without a unit id, both
                        // fields become empty strings.
                        tranSkipCharge.UnitOfSaleCode = extra.SkipOrderCharge.UnitOfSaleId != null ? extra.SkipOrderCharge.UnitOfSale.Code : "";
                        tranSkipCharge.UnitOfSaleDescription = extra.SkipOrderCharge.UnitOfSaleId != null ? extra.SkipOrderCharge.UnitOfSale.Description : "";

                        tranSkipCharge.AreaId = _skipTicket.SkipOrder.AreaId;
                        tranSkipCharge.AreaCode = _skipTicket.SkipOrder.AreaId != null ? _skipTicket.SkipOrder.AreaCode.Code : "";
                        tranSkipCharge.AreaDescription = _skipTicket.SkipOrder.AreaId != null ? _skipTicket.SkipOrder.AreaCode.Description : "";

                        tranSkipCharge.ZoneId = _skipTicket.SkipOrder.ZoneId;
                        tranSkipCharge.ZoneCode = _skipTicket.SkipOrder.ZoneId != null ? _skipTicket.SkipOrder.Zone.Code : "";
                        tranSkipCharge.ZoneDescription = _skipTicket.SkipOrder.ZoneId != null ? _skipTicket.SkipOrder.Zone.Description : "";

                        // The tipped weight goes into Grossweight, as on the surcharge. Tonnes and
                        // Volume are cleared.
                        tranSkipCharge.Grossweight = _skipTicket.TippWeight;
                        tranSkipCharge.Tonnes = null;
                        tranSkipCharge.Volume = null;

                        // The customer order number comes from the job charge and may be null,
                        // which clears any earlier value.
                        tranSkipCharge.CustomerOrderNo = extra.CustOrderNo;

                        // Product codes are compared in lower case, so "PERMIT" and "Permit" both
                        // take the permit branch.
                        switch (extra.SkipOrderCharge.Product != null ? extra.SkipOrderCharge.Product.Code.ToLower() : "")
                        {
                            case "permit":

                                // The note starts with the permit's id as text, or with nothing
                                // when no permit is linked.
                                var notes = (extra.Permit != null) ? extra.Permit.Id.ToString() : "";

                                var permitTypeName = (extra.Permit != null) ? (extra.Permit.PermitArea != null ?
                                                            extra.Permit.PermitArea.AuthorizedBy : extra.SkipOrderCharge.LookupCode) : extra.SkipOrderCharge.LookupCode;

                                // With a linked permit, the expiry text prefers the Permit1
                                // relation's ToDate over the permit's own ToDate, in the default
                                // ToString form. Without a permit, it uses the order charge's
                                // associated date as a short date, or empty.
                                var permitExpiry = (extra.Permit != null) ? (extra.Permit.Permit1 != null ?
                                                            extra.Permit.Permit1.ToDate.ToString() :
                                                            extra.Permit.ToDate.ToString()) :
                                                            (extra.SkipOrderCharge.AssociatedDate != null) ?
                                                            extra.SkipOrderCharge.AssociatedDate.Value.ToShortDateString() :
                                                            "";

                                // The permit reference is empty when no permit is linked. The
                                // notes then end with "ref is " and nothing after it.
                                var extraRef = extra.Permit != null ? extra.Permit.Ref : "";

                                // For permits, the area fields carry the permit authority's name,
                                // or the charge's lookup code when there is no permit area.
                                tranSkipCharge.AreaCode = permitTypeName;
                                tranSkipCharge.AreaDescription = permitTypeName;

                                tranSkipCharge.Notes = notes + " Permit charge for " + permitTypeName + ", permit end date is " + permitExpiry +
                                                        ", ref is " + extraRef;

                                // A permit that is an extension is billed under the PE product,
                                // which is created if it does not exist.
                                if (extra.Permit != null && extra.Permit.ExtensionPermitId != null)
                                {
                                    var followOn = ProductHelper.GetOrCreateProductFromCode("PE", "Permit Extension", user, dc);
                                    if (followOn != null)
                                    {
                                        tranSkipCharge.ProductId = followOn.Id;
                                    }
                                    tranSkipCharge.ProductCode = "PE";
                                    tranSkipCharge.ProductDescription = followOn != null ? followOn.Description : "Permit Extension";
                                }


                                if (extra.Permit != null)
                                {
                                    // The permit is linked back to this item.
                                    extra.Permit.TransactionItem = tranSkipCharge;
                                    // PermitExpiry and PermitRef are taken from the permit's own
                                    // ToDate and Ref, separately from the expiry text written into
                                    // the notes.
                                    tranSkipCharge.PermitExpiry = extra.Permit.ToDate;
                                    tranSkipCharge.PermitRef = extra.Permit.Ref;
                                }
                                break;
                            default:
                                break;
                        }

                        // A linked permit sets quantity and price from the permit itself and
                        // bypasses the buy/sell handling. TotalPrice and ProductPrice use the
                        // permit's price before any quantity multiplier, while UnitPrice may carry
                        // it.
                        if (extra.Permit != null)
                        {
                            tranSkipCharge.Quantity = extra.Permit.Qty;
                            // The permit's per-unit price comes from
                            // PermitHelper.GetPermitPPUExVat, and the quantity is the permit's own
                            // Qty rather than the order charge's.
                            var ppu                 = PermitHelper.GetPermitPPUExVat(extra.Permit, dc);
                            tranSkipCharge.UnitPrice = ppu; 

                            if (skipsQtyMultiplerIncludesExtraCharges && _skipTicket.TradeCollectedQty > 0)
                            {
                                tranSkipCharge.UnitPrice = tranSkipCharge.UnitPrice * (_skipTicket.TradeCollectedQty ?? qtyUnit);
                            }

                            // For example, permit Qty 2, ppu 25 and TradeCollectedQty 3 with the
                            // multiplier on give UnitPrice 75, TotalPrice 50 and ProductPrice 25.
                            tranSkipCharge.TotalPrice = ppu * tranSkipCharge.Quantity;

                            // A null ppu gives a ProductPrice of 0, but leaves UnitPrice and
                            // TotalPrice null. A null TotalPrice then adds nothing to the running
                            // total.
                            tranSkipCharge.ProductPrice = ppu.GetValueOrDefault(0);
                        }
                        else
                        {
                            // A job-level override quantity takes priority over the order charge
                            // quantity.
                            tranSkipCharge.Quantity = extra.OverrideQty != null ? extra.OverrideQty : extra.SkipOrderCharge.Qty;
                            // ProductPrice uses the order charge's price even when the job charge
                            // has its own PPU. Only UnitPrice uses the job charge's PPU.
                            tranSkipCharge.ProductPrice = extra.SkipOrderCharge.PPU.GetValueOrDefault(0);

                            if (createPurchase && (!skipsNegativePurchaseValues))
                            {
                                // ProductPrice was just set through GetValueOrDefault, so it is
                                // never null here and the value is simply negated. For example, a
                                // price of 30 is stored as -30.
                                tranSkipCharge.ProductPrice = (tranSkipCharge.ProductPrice != null) ? -tranSkipCharge.ProductPrice.Value : tranSkipCharge.ProductPrice = decimal.Zero;
                            }

                            // For example, quantity 2 at 30 becomes -2, giving a TotalPrice of
                            // -60.
                            if (createSale)
                            {
                                tranSkipCharge.EventItemTypeId = (int)Core.Transaction.EventItemType.Invoice;
                                tranSkipCharge.Quantity = -tranSkipCharge.Quantity;
                            }

                            if (!createPurchase)
                            {
                                // The job charge's own PPU overrides the order charge's. A missing
                                // order price counts as 0.
                                tranSkipCharge.UnitPrice = extra.PPU ?? extra.SkipOrderCharge.PPU.GetValueOrDefault();

                                // TradeCollectedQty > 0 is false for null, so the multiplier
                                // applies only to a positive collected quantity. For example, 30 *
                                // 3 = 90 per unit, and with quantity 2 the total is 180.
                                if (skipsQtyMultiplerIncludesExtraCharges && _skipTicket.TradeCollectedQty > 0)
                                {
                                    tranSkipCharge.UnitPrice = tranSkipCharge.UnitPrice * (_skipTicket.TradeCollectedQty ?? qtyUnit);
                                }

                                tranSkipCharge.TotalPrice = tranSkipCharge.Quantity * tranSkipCharge.UnitPrice;
                            }
                            else
                            {
                                // Purchase charges add nothing to the transaction total.
                                tranSkipCharge.TotalPrice = decimal.Zero;
                            }
                        }

                        // The CH unit price comes from the job charge only, with no fallback to
                        // the order charge.
                        tranSkipCharge.CHUnitPrice = extra.CHPPU;

                        if (tranSkipCharge.CHUnitPrice != null && tranSkipCharge.Quantity != null)
                        {
                            // The possibly negated quantity is used, so a sale made from a buy
                            // gets a negative CH buy price. For example, CHPPU 10 with quantity -2
                            // gives -20.
                            tranSkipCharge.CHBuyPrice = tranSkipCharge.CHUnitPrice * tranSkipCharge.Quantity;
                        }

                        // The charge total joins the running transaction total. A null TotalPrice,
                        // possible only on the permit path, makes the running total null.
                        transNew.TotalPrice = tranSkipCharge.TotalPrice + (transNew.TotalPrice ?? decimal.Zero);

                        // The charge VAT code is chosen for the job charge by the skip VAT helper,
                        // which is told whether purchasing is enabled.
                        tranSkipCharge.VatCode = Skip_VATHelper.GetVATCode_ForSkipJobCharge(extra, purchasingEnabled, dc);
                        tranSkipCharge.VatRate = FinanceHelper.GetVatRate(null, tranSkipCharge.VatCode, transNew.EventTimestamp.HasValue ? transNew.EventTimestamp.Value.Date : DateTime.Now.Date, dc);

                        // ProductPrice is never null on this path, so the UnitPrice fallback is
                        // not reached.
                        tranSkipCharge.TotalProductPrice = (tranSkipCharge.ProductPrice ?? tranSkipCharge.UnitPrice) * tranSkipCharge.Quantity;

                        if (tranSkipCharge.Id == 0)
                        {
                            transNew.TransactionItems.Add(tranSkipCharge);
                        }
                    }
                }
                #endregion

                #region Additional Tipping
                // Additional tipping runs only when the job asks for a positive number of extra
                // loads. A null count is treated as zero.
                if ((_skipTicket.TippAdditionalItems ?? 0) > 0)
                {
                    // The newest TippAdditionalItems weighbridge lines for this tipping ticket are
                    // taken, ordered by creation time.
                    var skipAdditionalTip = dc.WeighbridgeJobItems.Where(a => a.Deleted == false &&
                        a.WeighbridgeJob.TicketNo.ToString() == _skipTicket.TippTicketNo).OrderByDescending(a => a.Created).Take(_skipTicket.TippAdditionalItems.Value);

                    // Lines are matched on the tipping ticket alone, with no container filter,
                    // unlike the lift's weighbridge lookup. The query runs when this loop first
                    // enumerates it.
                    foreach (var item in skipAdditionalTip)
                    {
                        var itemUpdateModeTipping = false;
                        TransactionItem tranSkipTipping = null;
                        if (updateMode)
                        {
                            // Existing additional-tipping items are matched on product and Charge
                            // type.
                            tranSkipTipping = transNew.TransactionItems.FirstOrDefault(a => a.ProductId == item.ProductId && a.Deleted == false && a.EventItemTypeId == (int)Core.Transaction.EventItemType.Charge);

                            if (tranSkipTipping != null)
                            {
                                // An invoiced match is left untouched, just as for the lift and
                                // charges.
                                itemUpdateModeTipping = (tranSkipTipping.Invoice != null);

                                if (!itemUpdateModeTipping)
                                {
                                    tranSkipTipping.LastModified = DateTime.Now;
                                    tranSkipTipping.LastModifiedBy = user;
                                }
                            }

                        }

                        if (!itemUpdateModeTipping)
                        {
                            if (tranSkipTipping == null)
                            {
                                // New tipping items are created as Charge lines with quantity 1.
                                // The quantity is replaced by the weighbridge quantity below.
                                tranSkipTipping = new TransactionItem
                                {
                                    TransactionId = transNew.Id,
                                    Created = DateTime.Now,
                                    CreatedBy = user,
                                    Quantity = qtyUnit,
                                    EventItemTypeId = (int)Core.Transaction.EventItemType.Charge,
                                    TBC = _skipTicket.SkipOrder.TTBC,
                                    InvoiceIncludeOverride = invoiceIncludeOverride

                                };
                            }

                            tranSkipTipping.CreateInvoice = !tranSkipTipping.TBC
                                                            && (_skipTicket.SkipOrder.Account != null ? _skipTicket.SkipOrder.Account.CreateInvoices : true);

                            if (company != null)
                            {
                                tranSkipTipping.CompanyId = company.Id;
                                tranSkipTipping.CompanyCode = company.CompanyCode;
                            }

                            // Product fields come from the weighbridge line's product, or are
                            // empty or null when the line has none.
                            tranSkipTipping.ProductCode = item.ProductId != null ? item.Product.Code : "";
                            tranSkipTipping.ProductDescription = item.ProductId != null ? item.Product.Description : "";
                            tranSkipTipping.ProductCapacity = item.ProductId == null ? null : item.Product.Capacity;
                            tranSkipTipping.ProductId = item.ProductId;
                            tranSkipTipping.SingleInvoiceType = item.ProductId == null ? false : item.Product.SingleInvoiceType;

                            tranSkipTipping.ProductGroupCode = item.Product != null ? item.Product.ProductType != null ? item.Product.ProductType.Code : "" : "";
                            tranSkipTipping.ProductGroupDesc = item.Product != null ? item.Product.ProductType != null ? item.Product.ProductType.Description : "" : "";
                            tranSkipTipping.ProductGroupId = item.Product != null ? item.Product.ProductTypeId : null;

                            // The outlet, location, area and zone come from each line's
                            // weighbridge job rather than from the order, unlike the other items
                            // built here.
                            tranSkipTipping.OutletId = item.WeighbridgeJob.OutletId;
                            tranSkipTipping.OutletCode = item.WeighbridgeJob.Outlet != null ? item.WeighbridgeJob.Outlet.Code : "";
                            tranSkipTipping.Outlet = item.WeighbridgeJob.Outlet != null ? item.WeighbridgeJob.Outlet.Name : "";

                            tranSkipTipping.Analysis1 = _skipTicket.Analysis1;
                            tranSkipTipping.Analysis2 = _skipTicket.Analysis2;
                            tranSkipTipping.Analysis3 = _skipTicket.Analysis3;

                            if (item.WeighbridgeJob.Outlet != null)
                            {
                                tranSkipTipping.LocationId = item.WeighbridgeJob.Outlet.LocationId;
                                tranSkipTipping.LocationCode = item.WeighbridgeJob.Outlet.Location != null ? item.WeighbridgeJob.Outlet.Location.Code : "";
                                tranSkipTipping.LocationDescription = item.WeighbridgeJob.Outlet.Location != null ? item.WeighbridgeJob.Outlet.Location.Description : "";

                                tranSkipTipping.ActivityId = item.WeighbridgeJob.Outlet.ActivityId;
                                tranSkipTipping.ActivityCode = item.WeighbridgeJob.Outlet.ActivityCode != null ? item.WeighbridgeJob.Outlet.ActivityCode.Code : "";
                                tranSkipTipping.ActivityDescription = item.WeighbridgeJob.Outlet.ActivityCode != null ? item.WeighbridgeJob.Outlet.ActivityCode.Description : "";
                            }

                            // The unit of sale comes from the weighbridge line, or is empty
                            // without a unit id.
                            tranSkipTipping.UnitOfSaleCode = item.UnitId != null ? item.UnitOfSale.Code : "";
                            tranSkipTipping.UnitOfSaleDescription = item.UnitId != null ? item.UnitOfSale.Description : "";

                            tranSkipTipping.AreaId = item.WeighbridgeJob.AreaId;
                            tranSkipTipping.AreaCode = item.WeighbridgeJob.AreaId != null ? item.WeighbridgeJob.AreaCode.Code : "";
                            tranSkipTipping.AreaDescription = item.WeighbridgeJob.AreaId != null ? item.WeighbridgeJob.AreaCode.Description : "";

                            tranSkipTipping.ZoneId = item.WeighbridgeJob.ZoneId;
                            tranSkipTipping.ZoneCode = item.WeighbridgeJob.ZoneId != null ? item.WeighbridgeJob.Zone.Code : "";
                            tranSkipTipping.ZoneDescription = item.WeighbridgeJob.ZoneId != null ? item.WeighbridgeJob.Zone.Description : "";

                            tranSkipTipping.Tonnes = null;
                            tranSkipTipping.Volume = null;

                            // Tare, gross and net weights, their times and their types are copied
                            // from the weighbridge line. A null weight clears any earlier value.
                            tranSkipTipping.TareDateTime = item.TareWeightDateTime;
                            tranSkipTipping.Tareweight = (item.TareWeight != null) ? (decimal?)item.TareWeight : null;
                            tranSkipTipping.TareType = item.TareWeightType == null ? "" : item.TareWeightType.ToString();

                            tranSkipTipping.GrossDateTime = item.GrossWeightDateTime;
                            tranSkipTipping.Grossweight = (item.GrossWeight != null) ? (decimal?)item.GrossWeight : null;
                            tranSkipTipping.GrossType = item.GrossWeightType == null ? "" : item.GrossWeightType.ToString();


                            tranSkipTipping.Netweight = (item.NettWeight != null) ? (decimal?)item.NettWeight : null;
                            // A line without an EWC code gives an empty string, not the
                            // transaction's code.
                            tranSkipTipping.EWCCode = item.EWCCode != null ? item.EWCCode.Code : "";

                            tranSkipTipping.ProductPriceBuyOrSell = item.ProductPriceBuyOrSell;
                            bool doPurchase = (tranSkipTipping.ProductPriceBuyOrSell == 'B') && purchasingEnabled;
                            bool doSale = (tranSkipTipping.ProductPriceBuyOrSell == 'B') && !purchasingEnabled;

                            // Unlike purchase surcharges and charges, a purchase tipping line
                            // keeps its full NettTotal and still adds it to the transaction total.
                            // No supplier fields are set for it.
                            if (doPurchase)
                            {
                                tranSkipTipping.CreateInvoicePurchase = true;
                            }
                            else if (doSale)
                            {
                                // With purchasing disabled, a 'B' tipping line is classed as
                                // Invoice. Its quantity and total are taken from the weighbridge
                                // line as they are.
                                tranSkipTipping.EventItemTypeId = (int)Core.Transaction.EventItemType.Invoice;
                            }

                            // UnitPrice and Quantity come from the weighbridge line's UnitPrice
                            // and QtyUnits, replacing the quantity of 1 set at creation.
                            tranSkipTipping.UnitPrice = item.UnitPrice;
                            tranSkipTipping.Quantity = (item.QtyUnits);

                            // The price comes straight from the weighbridge line's NettTotal, not
                            // from Quantity times UnitPrice.
                            tranSkipTipping.TotalPrice = item.NettTotal;

                            transNew.TotalPrice = item.NettTotal + (transNew.TotalPrice ?? decimal.Zero);

                            // The VAT code comes from the exemption checker, which is given the
                            // order's address and the line's product.
                            tranSkipTipping.VatCode = VATCodeHelper.VatCodeExemptChecker(_skipTicket.SkipOrder.Address, item.Product, null);
                            tranSkipTipping.VatRate = FinanceHelper.GetVatRate(null, tranSkipTipping.VatCode, transNew.EventTimestamp.HasValue ? transNew.EventTimestamp.Value.Date : DateTime.Now.Date, dc);

                            // ProductPrice is not set on this path, so a new item falls back to
                            // UnitPrice here. A reused item may still carry a ProductPrice set
                            // earlier.
                            tranSkipTipping.TotalProductPrice = (tranSkipTipping.ProductPrice ?? tranSkipTipping.UnitPrice) * tranSkipTipping.Quantity;

                            if (tranSkipTipping.Id == 0)
                            {
                                transNew.TransactionItems.Add(tranSkipTipping);
                            }
                        }

                    }


                }

                #endregion

                #region Waiting Time

                // The address's own per-minute waiting charge. It is null when the order has no
                // address or the address has no charge, and the > 0 test below is false for null.
                var waitingTime = _skipTicket.SkipOrder.Address != null ? _skipTicket.SkipOrder.Address.WaitingTimeCharge : null;

                bool waitingTimeEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipwaitingtimeenabled", dc), false);
                bool waitingTimeExcludeCash = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipwaitingtime_excludecashjobs", dc), false);

                // Waiting time is considered in two cases. The first is when the feature setting
                // is on, unless this is a cash sale and cash jobs are excluded. The second is
                // whenever the delivery address has its own positive waiting-time charge. The
                // address charge bypasses both the setting and the cash exclusion.
                if ((waitingTimeEnabled && !(_skipTicket.SkipOrder.CashSale && waitingTimeExcludeCash)) || waitingTime > 0)
                {
                    // When the product code in skipwaitingtimeproductcode does not resolve, no
                    // waiting-time line is built at all.
                    var waitingTimeProduct = ProductHelper.GetProductFromCode(SettingsHelper.LoadSetting("skipwaitingtimeproductcode", dc), dc);
                    if (waitingTimeProduct != null)
                    {
                        var allowedJobTypes = SettingsHelper.LoadSetting("skipwaitingtimetargetjobtypes", dc);
                        if (!string.IsNullOrWhiteSpace(allowedJobTypes))
                        {
                            // The list is split on commas without trimming, so a space after a
                            // comma becomes part of the next entry and stops it matching. A blank
                            // setting means no job type qualifies and no waiting time is charged.
                            string[] targetJobs = allowedJobTypes.Split(',');

                            // The job type's string form is compared exactly, including case, with
                            // each configured entry.
                            var thisJobType = SkipJobHelper.GetJobTypeAsString(_skipTicket.Type);
                            if ((targetJobs.Count() > 0) && targetJobs.Contains(thisJobType))
                            {
                                // The waiting span is measured from TimeOnSite to TimeComplete.
                                // Both must be present, or nothing is charged.
                                var timeStart = _skipTicket.TimeOnSite;
                                var timeStop = _skipTicket.TimeComplete;
                                if (!string.IsNullOrEmpty(timeStart) && !string.IsNullOrEmpty(timeStop))
                                {
                                    // Convert.ToDateTime reads both strings in the current culture
                                    // and throws FormatException for text it cannot parse. A
                                    // completion time earlier than the on-site time gives a
                                    // negative span, which the minutes check below then drops.
                                    var total = Convert.ToDateTime(timeStop) - Convert.ToDateTime(timeStart);

                                    // The allowance comes from skipwaitingtimeoverminutes,
                                    // defaulting to 0. A positive WaitingTimeOver on the scheduled
                                    // vehicle's type replaces it.
                                    var waitingTimeOver = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("skipwaitingtimeoverminutes", dc), 0);
                                    // A vehicle type's allowance applies only when the job is
                                    // scheduled. Vehicle is read without a null check once
                                    // VehicleSchedule is set.
                                    if (_skipTicket.VehicleSchedule != null && _skipTicket.VehicleSchedule.Vehicle.VehicleType != null && _skipTicket.VehicleSchedule.Vehicle.VehicleType.WaitingTimeOver != null && _skipTicket.VehicleSchedule.Vehicle.VehicleType.WaitingTimeOver > 0)
                                    {
                                        waitingTimeOver = _skipTicket.VehicleSchedule.Vehicle.VehicleType.WaitingTimeOver.Value;
                                    }

                                    // A positive per-minute charge on the address wins over the
                                    // skipwaitingtimechargevalue setting. If both are zero, no
                                    // line is produced even when the job overran.
                                    var chargeForWaitingTime = waitingTime > 0 ? waitingTime.Value : SettingsHelper.CastAsDecimal(SettingsHelper.LoadSetting("skipwaitingtimechargevalue", dc), decimal.Zero);
                                    if (chargeForWaitingTime > 0)
                                    {
                                        // Only minutes beyond the allowance are billed. For
                                        // example, on site at 10:00 and complete at 10:50 gives 50
                                        // minutes. Less a 30-minute allowance that leaves 20, and
                                        // at a charge of 1.50 the line totals 30.00. A stay inside
                                        // the allowance gives zero or less and adds no line.
                                        var waitingMinutes = Convert.ToDecimal(total.TotalMinutes) - waitingTimeOver;

                                        if (waitingMinutes > 0)
                                        {
                                            var waitingTimePrice = waitingMinutes * chargeForWaitingTime;

                                            TransactionItem tranSkipWaitingTime = null;

                                            var itemUpdateModeWaitingTime = false;
                                            if (updateMode)
                                            {
                                                // The existing waiting-time line is found by the
                                                // configured product and the Charge item type. An
                                                // invoiced line is then left as it is.
                                                tranSkipWaitingTime = transNew.TransactionItems.FirstOrDefault(a => a.ProductId == waitingTimeProduct.Id && a.Deleted == false && a.EventItemTypeId == (int)Core.Transaction.EventItemType.Charge);

                                                if (tranSkipWaitingTime != null)
                                                {
                                                    itemUpdateModeWaitingTime = (tranSkipWaitingTime.Invoice != null);

                                                    if (!itemUpdateModeWaitingTime)
                                                    {
                                                        tranSkipWaitingTime.LastModified = DateTime.Now;
                                                        tranSkipWaitingTime.LastModifiedBy = user;
                                                    }
                                                }
                                            }

                                            if (!itemUpdateModeWaitingTime)
                                            {
                                                if (tranSkipWaitingTime == null)
                                                {
                                                    tranSkipWaitingTime = new TransactionItem
                                                    {
                                                        TransactionId = transNew.Id,
                                                        Created = DateTime.Now,
                                                        CreatedBy = user,
                                                        Quantity = qtyUnit,
                                                        EventItemTypeId = (int)Core.Transaction.EventItemType.Charge,
                                                        TBC = _skipTicket.SkipOrder.TTBC,
                                                        InvoiceIncludeOverride = invoiceIncludeOverride,

                                                    };
                                                }

                                                tranSkipWaitingTime.CreateInvoice = !tranSkipWaitingTime.TBC
                                                                                    && (_skipTicket.SkipOrder.Account != null ? _skipTicket.SkipOrder.Account.CreateInvoices : true);

                                                if (company != null)
                                                {
                                                    tranSkipWaitingTime.CompanyId = company.Id;
                                                    tranSkipWaitingTime.CompanyCode = company.CompanyCode;
                                                }

                                                tranSkipWaitingTime.ProductCode = waitingTimeProduct.Code;
                                                tranSkipWaitingTime.ProductDescription = waitingTimeProduct.Description;
                                                tranSkipWaitingTime.ProductCapacity = waitingTimeProduct.Capacity;
                                                tranSkipWaitingTime.ProductId = waitingTimeProduct.Id;
                                                tranSkipWaitingTime.SingleInvoiceType = waitingTimeProduct.SingleInvoiceType;

                                                tranSkipWaitingTime.ProductGroupCode = waitingTimeProduct.ProductType != null ? waitingTimeProduct.ProductType.Code : "";
                                                tranSkipWaitingTime.ProductGroupDesc = waitingTimeProduct.ProductType != null ? waitingTimeProduct.ProductType.Description : "";
                                                tranSkipWaitingTime.ProductGroupId = waitingTimeProduct.ProductTypeId;

                                                tranSkipWaitingTime.OutletId = _skipTicket.SkipOrder.OutletId;
                                                tranSkipWaitingTime.OutletCode = _skipTicket.SkipOrder.Outlet != null ? _skipTicket.SkipOrder.Outlet.Code : "";
                                                tranSkipWaitingTime.Outlet = _skipTicket.SkipOrder.Outlet != null ? _skipTicket.SkipOrder.Outlet.Name : "";

                                                tranSkipWaitingTime.Analysis1 = _skipTicket.Analysis1;
                                                tranSkipWaitingTime.Analysis2 = _skipTicket.Analysis2;
                                                tranSkipWaitingTime.Analysis3 = _skipTicket.Analysis3;

                                                if (_skipTicket.SkipOrder.Outlet != null)
                                                {
                                                    tranSkipWaitingTime.LocationId = _skipTicket.SkipOrder.Outlet.LocationId;
                                                    tranSkipWaitingTime.LocationCode = _skipTicket.SkipOrder.Outlet.Location != null ? _skipTicket.SkipOrder.Outlet.Location.Code : "";
                                                    tranSkipWaitingTime.LocationDescription = _skipTicket.SkipOrder.Outlet.Location != null ? _skipTicket.SkipOrder.Outlet.Location.Description : "";

                                                    tranSkipWaitingTime.ActivityId = _skipTicket.SkipOrder.Outlet.ActivityId;
                                                    tranSkipWaitingTime.ActivityCode = _skipTicket.SkipOrder.Outlet.ActivityCode != null ? _skipTicket.SkipOrder.Outlet.ActivityCode.Code : "";
                                                    tranSkipWaitingTime.ActivityDescription = _skipTicket.SkipOrder.Outlet.ActivityCode != null ? _skipTicket.SkipOrder.Outlet.ActivityCode.Description : "";
                                                }

                                                // The unit of sale code is read from
                                                // skipwaitingtimeunitcode. When it does not resolve,
                                                // the unit fields keep earlier values.
                                                var waitingTimeUnit = UnitOfSaleHelper.GetUnitOfSaleFromCode(SettingsHelper.LoadSetting("skipwaitingtimeunitcode", dc), dc, false);
                                                if (waitingTimeUnit != null)
                                                {
                                                    tranSkipWaitingTime.UnitOfSaleCode = waitingTimeUnit.Code;
                                                    tranSkipWaitingTime.UnitOfSaleDescription = waitingTimeUnit.Description;
                                                }

                                                tranSkipWaitingTime.AreaId = _skipTicket.SkipOrder.AreaId;
                                                tranSkipWaitingTime.AreaCode = _skipTicket.SkipOrder.AreaId != null ? _skipTicket.SkipOrder.AreaCode.Code : "";
                                                tranSkipWaitingTime.AreaDescription = _skipTicket.SkipOrder.AreaId != null ? _skipTicket.SkipOrder.AreaCode.Description : "";

                                                tranSkipWaitingTime.ZoneId = _skipTicket.SkipOrder.ZoneId;
                                                tranSkipWaitingTime.ZoneCode = _skipTicket.SkipOrder.ZoneId != null ? _skipTicket.SkipOrder.Zone.Code : "";
                                                tranSkipWaitingTime.ZoneDescription = _skipTicket.SkipOrder.ZoneId != null ? _skipTicket.SkipOrder.Zone.Description : "";

                                                // The note records the billable minutes and the
                                                // allowance in minutes.
                                                tranSkipWaitingTime.Notes = string.Format("Waiting time, {0} minutes over the allowed {1}", waitingMinutes, waitingTimeOver);

                                                tranSkipWaitingTime.ProductPrice = chargeForWaitingTime;
                                                tranSkipWaitingTime.UnitPrice = chargeForWaitingTime;
                                                // Quantity is the billable minutes. These can be
                                                // fractional, because TotalMinutes includes seconds:
                                                // for example, 20 minutes 30 seconds over gives
                                                // 20.5.
                                                tranSkipWaitingTime.Quantity = waitingMinutes;
                                                tranSkipWaitingTime.TotalPrice = waitingTimePrice;
                                                // The waiting-time total joins the running
                                                // transaction total, so the cash-sale comparison
                                                // below includes it.
                                                transNew.TotalPrice = tranSkipWaitingTime.TotalPrice + (transNew.TotalPrice ?? decimal.Zero);

                                                tranSkipWaitingTime.VatCode = VATCodeHelper.VatCodeExemptChecker(_skipTicket.SkipOrder.Address, waitingTimeProduct, null);
                                                tranSkipWaitingTime.VatRate = FinanceHelper.GetVatRate(null, tranSkipWaitingTime.VatCode, transNew.EventTimestamp.HasValue ? transNew.EventTimestamp.Value.Date : DateTime.Now.Date, dc);

                                                tranSkipWaitingTime.TotalProductPrice = (tranSkipWaitingTime.ProductPrice ?? tranSkipWaitingTime.UnitPrice) * tranSkipWaitingTime.Quantity;

                                                if (tranSkipWaitingTime.Id == 0)
                                                {
                                                    transNew.TransactionItems.Add(tranSkipWaitingTime);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }


                    }
                }
                #endregion

                // A cash sale whose recorded payment exceeds the total just built gets a separate
                // BACSPayment transaction for the difference. This needs either cash-job payment
                // setting on; the full-payment setting defaults to on. For example, PaymentNett
                // 300 against TotalPrice 240 gives an override price of 60. Nothing is raised when
                // the payment is equal or lower, or when either value is null, because the
                // comparisons are then false.
                if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("invoicecreatecashjobbacspayment", dc), false) ||
                    SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("invoicecreatecashjobfullpayment", dc), true))
                {
                    if (transNew.CashSale == true && transNew.TotalPrice < _skipTicket.PaymentNett && (_skipTicket.PaymentNett - transNew.TotalPrice) > 0)
                    {
                        // The follow-up transaction is created through TransactionHelper for the
                        // same job id, as an AdditionalTransactionItem event. Its date follows the
                        // same schedule-then-job rule as EventTimestamp, and it is passed the
                        // transaction's account and address.
                        TransactionHelper.CreateTransaction(_skipTicket.Id,
                                                Core.Transaction.EventType.AdditionalTransactionItem,
                                                SingleChargeType.BACSPayment,
                                                new TransactionHelper.TransactionParamaters
                                                {
                                                    OverridePrice = _skipTicket.PaymentNett - transNew.TotalPrice,
                                                    OverrideNotes = "Transaction to cover additional skip job cost",
                                                    AccountId = transNew.AccountId,
                                                    AddressId = transNew.AddressId,
                                                    OverrideEventTimestamp = _skipTicket.VehicleSchedule != null ? _skipTicket.VehicleSchedule.Date : _skipTicket.Date
                                                },
                                                user,
                                                dc, dcImage);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the waste-composition components of a lift item. Sources are tried in order:
        /// </summary>
        public static void GenerateTransItemComponents(Zalronia.DataBase.SkipJob _skipTicket, TransactionItem tranSkipLift, Transaction transNew, string user, ZalroniaDataContext dc)
        {
            // Sources are tried in this order. First come the weighbridge job's allocation and
            // bulky strings. Next come the job's own allocation and bulky strings. Last is a
            // breakdown of the confirmed waste-type product or the job's waste product. The first
            // two need a net weight and UsePreSetWasteBreakdown false; the product path has its
            // own order of sources further down.
            var netweight = tranSkipLift.Netweight;

            // The empty strings mean no weighbridge data. They are filled only for an internal
            // supplier with an internal tip outlet.
            string allocationStr = "";
            string bulkItemStr = "";
            string lastUser = "";

            // With no recorded net weight, the container's estimated weight stands in so that
            // percentage allocations can still be turned into weights. If both are null, the
            // allocation paths are skipped.
            if (netweight == null)
            {
                netweight = _skipTicket.Product != null ? _skipTicket.Product.EstWeight : null;
            }

            // The same external-supplier rule as in Create: no supplier, or an Internal supplier,
            // counts as internal.
            bool isSupplierExternal = _skipTicket.Supplier != null ? _skipTicket.Supplier.Internal ? false : true : false;

            // External suppliers skip regeneration only when
            // skipdisablesuppliercomponentgeneration is on and agency is off. With agency enabled
            // they are processed like any other job.
            if (isSupplierExternal && (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipdisablesuppliercomponentgeneration", dc), false) && !SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("agencyenabled", dc), false)))
            {
                return;
            }

            if (_skipTicket.TippOutletId != null && _skipTicket.TicketNo != null && !isSupplierExternal && OutletHelper.IsOutletInternal(_skipTicket.TippOutletId.Value, dc))
            {
                // The weighbridge job is found by SkipJobId here, not by tipping ticket number as
                // in Create. Clear_WasteBreakdown clears the allocation on this same record.
                var wbJob = dc.WeighbridgeJobs.Where(a => a.SkipJobId == _skipTicket.Id && a.Deleted == false).FirstOrDefault();
                if (wbJob != null)
                {
                    allocationStr = wbJob.WasteAllocation;
                    bulkItemStr = wbJob.BulkyItem;
                    // The weighbridge allocation user, not the current user, is credited on
                    // components built from the weighbridge strings.
                    lastUser = wbJob.WasteAllocationUser;
                }
            }

            // Existing components for this item are deleted directly in the database through
            // ExecuteCommand, outside LINQ to SQL change tracking, before any new ones are added.
            // This runs after the early return above, so an external supplier with component
            // generation disabled keeps its existing components untouched.
            dc.ExecuteCommand("Delete From TransactionItemComponent Where TransactionItemId = {0}", tranSkipLift.Id.ToString());

            // The weighbridge strings win whenever either is non-empty. Unlike the next branch,
            // the literal text "null" is not filtered out here.
            if (((!string.IsNullOrEmpty(allocationStr) || !string.IsNullOrEmpty(bulkItemStr)) && (netweight != null && _skipTicket.UsePreSetWasteBreakdown == false)))
            {
                // This flag records that the breakdown came from the weighbridge strings. The
                // job-string and product paths set WasteAnalysisViaSkipJobSystem instead, and
                // neither flag is cleared here.
                transNew.WasteAnalysisViaStandaloneSystem = true;

                var parsedAllocation = ParseWasteAllocationString(allocationStr);
                foreach (var item in parsedAllocation)
                {
                    // Entries with an empty key, or a value whose text is empty, are skipped. The
                    // value is converted with Convert.ToDecimal and passed with the net weight to
                    // the TransactionBase helper.
                    if (!String.IsNullOrEmpty(item.Value.ToString()) && !String.IsNullOrEmpty(item.Key))
                    {
                        // The (int) cast on SkipOrder.AddressId throws InvalidOperationException
                        // when the order has no address, so every allocation path requires one. An
                        // allocation code with no matching product is logged and skipped.
                        var tic = TransactionBase.GenerateTransactionItemComponentFromHandheld(item.Key, tranSkipLift.OutletId, (int)_skipTicket.SkipOrder.AddressId, Convert.ToDecimal(item.Value), (decimal)netweight, transNew.EventTimestamp, lastUser, dc);
                        if (tic != null)
                            tranSkipLift.TransactionItemComponents.Add(tic);
                        else
                            LogHelper.LogErrorTo4Net("Missing product code " + item.Key + " from lookup.");
                    }
                }

                // Bulky-item codes that resolve to no product are skipped without a log entry,
                // unlike the allocation loop above.
                var parsedBulky = ParseWasteAllocationString(bulkItemStr);

                foreach (var item in parsedBulky)
                {
                    if (!String.IsNullOrEmpty(item.Value.ToString()) && !String.IsNullOrEmpty(item.Key))
                    {
                        var tic = TransactionBase.GenerateTransactionItemComponentFromHandheld(item.Key, tranSkipLift.OutletId, (int)_skipTicket.SkipOrder.AddressId, Convert.ToDecimal(item.Value), (decimal)netweight, transNew.EventTimestamp, lastUser, dc);
                        if (tic != null)
                        {
                            tranSkipLift.TransactionItemComponents.Add(tic);
                        }
                    }
                }

                // Recycle ratios are recomputed once, after all components from both strings have
                // been added.
                TransactionBase.UpdateRecycleRatiosByVolume(tranSkipLift, dc);
            }
            else if ((((!string.IsNullOrEmpty(_skipTicket.WasteAllocation) && _skipTicket.WasteAllocation != "null") || (!string.IsNullOrEmpty(_skipTicket.BulkyItem) && _skipTicket.BulkyItem != "null")) && (netweight != null && _skipTicket.UsePreSetWasteBreakdown == false)))
            {
                // The job's own strings are used here. The literal text "null" counts as empty,
                // and components are credited to the current user rather than to a weighbridge
                // user.
                transNew.WasteAnalysisViaSkipJobSystem = true;

                var parsedAllocation = ParseWasteAllocationString(_skipTicket.WasteAllocation);
                foreach (var item in parsedAllocation)
                {
                    if (!String.IsNullOrEmpty(item.Value.ToString()) && !String.IsNullOrEmpty(item.Key))
                    {
                        var tic = TransactionBase.GenerateTransactionItemComponentFromHandheld(item.Key, tranSkipLift.OutletId, (int)_skipTicket.SkipOrder.AddressId, Convert.ToDecimal(item.Value), (decimal)netweight, transNew.EventTimestamp, user, dc);
                        if (tic != null)
                            tranSkipLift.TransactionItemComponents.Add(tic);
                        else
                            LogHelper.LogErrorTo4Net("Missing product code " + item.Key + " from lookup.");
                    }
                }

                var parsedBulky = ParseWasteAllocationString(_skipTicket.BulkyItem);

                foreach (var item in parsedBulky)
                {
                    if (!String.IsNullOrEmpty(item.Value.ToString()) && !String.IsNullOrEmpty(item.Key))
                    {
                        var tic = TransactionBase.GenerateTransactionItemComponentFromHandheld(item.Key, tranSkipLift.OutletId, (int)_skipTicket.SkipOrder.AddressId, Convert.ToDecimal(item.Value), (decimal)netweight, transNew.EventTimestamp, user, dc);
                        if (tic != null)
                        {
                            tranSkipLift.TransactionItemComponents.Add(tic);
                        }
                    }
                }

                TransactionBase.UpdateRecycleRatiosByVolume(tranSkipLift, dc);
            }
            else if (_skipTicket.Product1 != null || (tranSkipLift.Transaction != null && !String.IsNullOrEmpty(transNew.WasteTypeConfCode)))
            {
                // This path is reached when the job has a waste product, or when the lift is
                // already attached to a transaction and a confirmed waste-type code exists.
                Product pr = null;
                // A confirmed waste-type code takes priority over Product1 when choosing the
                // product to break down.
                if (!String.IsNullOrWhiteSpace(transNew.WasteTypeConfCode))
                {
                    pr = ProductHelper.GetProductFromCode(transNew.WasteTypeConfCode, dc);
                }
                else
                {
                    pr = _skipTicket.Product1;
                }

                if (pr != null)
                {
                    transNew.WasteAnalysisViaSkipJobSystem = true;

                    // Breakdown sources, in this order: the job's own product components, then the
                    // order's product components, then the product's components that are not tied
                    // to an address. The first two also need UsePreSetWasteBreakdown true.
                    if (_skipTicket.ProductComponents.Any(a => a.Deleted == false) && netweight != null && _skipTicket.UsePreSetWasteBreakdown == true && _skipTicket.SkipOrder != null && _skipTicket.SkipOrder.AddressId != null)
                    {
                        tranSkipLift.TransactionItemComponents.AddRange(TransactionBase.GenerateTransactionItemComponents(null, _skipTicket.Id, (int)_skipTicket.SkipOrder.AddressId, tranSkipLift.OutletId, (decimal)netweight, transNew.EventTimestamp, user, dc));
                    }
                    else if (_skipTicket.SkipOrder != null && _skipTicket.UsePreSetWasteBreakdown == true && _skipTicket.SkipOrder.ProductComponents.Any(a => a.Deleted == false) && netweight != null)
                    {
                        tranSkipLift.TransactionItemComponents.AddRange(TransactionBase.GenerateTransactionItemComponentsFromSkipOrder(_skipTicket.SkipOrder.Id, (int)_skipTicket.SkipOrder.AddressId, tranSkipLift.OutletId, (decimal)netweight, transNew.EventTimestamp, user, dc));
                    }
                    else if (_skipTicket.SkipOrder != null && _skipTicket.SkipOrder.AddressId != null && pr.ProductComponents.Any(a => a.Deleted == false && a.AddressId == null) && netweight != null)
                    {
                        tranSkipLift.TransactionItemComponents.AddRange(TransactionBase.GenerateTransactionItemComponents(pr.Id, null, (int)_skipTicket.SkipOrder.AddressId, tranSkipLift.OutletId, (decimal)netweight, transNew.EventTimestamp, user, dc));
                    }
                    else if ((_skipTicket.SkipOrder != null) && (_skipTicket.SkipOrder.AddressId != null) &&
                            (netweight != null || (netweight == null && _skipTicket.SkipOrder.SupplierId != null)))
                    {
                        // Components are auto-created only for a product flagged as a component
                        // product, with autocreatecomponentsforcomponentproducts on. A missing net
                        // weight is passed as zero, which this branch allows when the order has a
                        // supplier.
                        if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("autocreatecomponentsforcomponentproducts", dc), false) && pr.ProductComponent)
                        {
                            tranSkipLift.TransactionItemComponents.AddRange(TransactionBase.GenerateTransactionItemComponentsFromComponentProduct(pr, (int)_skipTicket.SkipOrder.AddressId, tranSkipLift.OutletId, netweight != null ? (decimal)netweight : decimal.Zero, transNew.EventTimestamp, user, dc));
                        }
                    }


                }
                // Recycle ratios are recalculated on this path even when no product was resolved
                // and nothing was added.
                TransactionBase.UpdateRecycleRatiosByVolume(tranSkipLift, dc);
            }
        }

        /// <summary>
        /// Builds components from the skip job's strings onto the first transaction item. It scales
        /// them by the sum of TippNett across non-deleted items.
        /// </summary>
        public static void CreateWasteAnalysisComponents(Transaction transNew, Zalronia.DataBase.SkipJob _skipTicket, string user, ZalroniaDataContext dc)
        {
            // Sum over nullable decimals ignores nulls and returns 0 when no items match. For
            // example, TippNett 1.2 and 0.8 give 2.0. A total of zero stops the build.
            var netWeight = transNew.TransactionItems.Where(a => a.Deleted == false && a.TippNett != null).Select(a => a.TippNett).Sum();
            if (transNew.TransactionItems.Where(a => a.Deleted == false).Count() > 0 && netWeight > 0 && (!string.IsNullOrEmpty(_skipTicket.WasteAllocation) || !string.IsNullOrEmpty(_skipTicket.BulkyItem)))
            {
                transNew.WasteAnalysisViaStandaloneSystem = true;
                var parsedAllocation = ParseWasteAllocationString(_skipTicket.WasteAllocation);

                foreach (var item in parsedAllocation)
                {
                    if (!String.IsNullOrEmpty(item.Value.ToString()) && !String.IsNullOrEmpty(item.Key))
                    {
                        // All components go onto the first item in the collection. The address is
                        // cast from transNew.AddressId, which must be set.
                        var tic = TransactionBase.GenerateTransactionItemComponentFromHandheld(item.Key, transNew.TransactionItems[0].OutletId, (int)transNew.AddressId, Convert.ToDecimal(item.Value), (decimal)netWeight, transNew.EventTimestamp, user, dc);
                        if (tic != null)
                            transNew.TransactionItems[0].TransactionItemComponents.Add(tic);
                        else
                            LogHelper.LogErrorTo4Net("Missing product code " + item.Key + " from lookup.");
                    }
                }

                // Bulky-item codes that do not resolve are skipped without a log entry, as in
                // GenerateTransItemComponents.
                var parsedBulky = ParseWasteAllocationString(_skipTicket.BulkyItem);

                foreach (var item in parsedBulky)
                {
                    if (!String.IsNullOrEmpty(item.Value.ToString()) && !String.IsNullOrEmpty(item.Key))
                    {
                        var tic = TransactionBase.GenerateTransactionItemComponentFromHandheld(item.Key, transNew.TransactionItems[0].OutletId, (int)transNew.AddressId, Convert.ToDecimal(item.Value), (decimal)netWeight, transNew.EventTimestamp, user, dc);
                        if (tic != null)
                        {
                            transNew.TransactionItems[0].TransactionItemComponents.Add(tic);
                        }
                    }
                }

                // Recycle ratios are recalculated on the first item only, after both strings are
                // processed.
                TransactionBase.UpdateRecycleRatiosByVolume(transNew.TransactionItems[0], dc);
            }
        }

        /// <summary>
        /// Runs the stored regeneration, which can be slow, hence the 620-second timeout. It then
        /// sends the flagged components of web-enabled accounts to the web portal.
        /// </summary>
        public static void GenerateSkipReycleWasteComponents(string user, ZalroniaDataContext dc)
        {
            // CommandTimeout is in seconds and stays set on this data context for any later
            // commands run through it.
            dc.CommandTimeout = 620;
            // The regeneration runs as a single stored call on the data context. The portal query
            // below then picks up any components flagged for update.
            dc.ReGenerateSkipRecycleWasteComponents();

            // Distinct ensures each transaction item is sent once, however many of its components
            // are flagged.
            var tranComponents = dc.TransactionItemComponents.Where(a => a.Deleted == false 
                                                        && a.TransactionItem != null 
                                                        && a.TransactionItem.Transaction != null 
                                                        && a.TransactionItem.Transaction.Account != null
                                                        && a.TransactionItem.Transaction.Account.WebEnabled == true
                                                        &&  a.PortalUpdateRequired == true).Select(a=>a.TransactionItemId).Distinct();

            // The send style defaults to true and is read once, then passed to every send.
            var useTransactionWebPortalApiSenderObjectStyle = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportal_senddataasoneobject", dc), true);

            foreach (var transactionItem in tranComponents)
            {
                // Each flagged transaction item is sent on its own. The id query runs when this
                // loop begins enumerating it.
                FenbeNia.External.WebPortal.WebPortalHelper.SendTransactionItemComponents(transactionItem, user, useTransactionWebPortalApiSenderObjectStyle, dc);
            }
        }
        
        /// <summary>
        /// Adds a single duty-of-care line to transNew. This happens only when the record exists
        /// and its order has an account. The ticket number is the record id as text, and the event
        /// time is DateFrom.
        /// </summary>
        public static void CreateDutyOfCare(bool updateMode, Transaction transNew, long? ticketId, Core.Transaction.EventType type, SingleChargeType schType, TransactionHelper.TransactionParamaters paramaters, string user, ZalroniaDataContext dc)
        {
            int qtyUnit = 1;

            // The record is found by id with no Deleted filter, unlike the skip job lookup in
            // Create.
            var _dutyOfCare = dc.DutyofCares.FirstOrDefault(a => a.Id == ticketId);

            // SkipOrder must be loaded. A record whose order has no AccountId adds nothing and
            // leaves transNew unchanged.
            if (_dutyOfCare != null && _dutyOfCare.SkipOrder.AccountId != null)
            {
                // CollectionId holds the duty-of-care id, and the creation fields come from the
                // record itself.
                transNew.CollectionId = ticketId;
                transNew.TicketNo = ticketId.ToString();
                transNew.TicketCreated = _dutyOfCare.Created;
                transNew.TicketCreatedBy = _dutyOfCare.CreatedBy;
                transNew.EventTimestamp = _dutyOfCare.DateFrom;
               
                transNew.WebEnabled = _dutyOfCare.SkipOrder.Account != null ? _dutyOfCare.SkipOrder.Account.WebEnabled : false;

                transNew.Broker = _dutyOfCare.SkipOrder.Account != null ? _dutyOfCare.SkipOrder.Account.Broker : false;

                // The SIC code comes from the order's address record, or an empty string when
                // there is no address or no SIC code on it.
                transNew.SicCode = _dutyOfCare.SkipOrder.AddressId == null ? "" : _dutyOfCare.SkipOrder.Address.SicCodeId == null ? "" : _dutyOfCare.SkipOrder.Address.SicCode.Code;

                if (!String.IsNullOrWhiteSpace(_dutyOfCare.SkipOrder.ThirdPartyContractNo))
                {
                    transNew.ThirdPartyContractNo = _dutyOfCare.SkipOrder.ThirdPartyContractNo;
                }
                else
                {
                    transNew.ThirdPartyContractNo = _dutyOfCare.SkipOrder.Outlet != null ? _dutyOfCare.SkipOrder.Outlet.ThirdPartyContractNo : "";
                }

                // This uses the overload of the shared address helper without an alternative
                // billing address id.
                TransactionBase.AddAccountAddress(transNew,
                                                  _dutyOfCare.SkipOrder.Account,
                                                  _dutyOfCare.SkipOrder.AddressId,
                                                  dc);

                // The address fields come from the linked Address record, including Town and
                // County, unlike Create, which uses the order's delivery fields.
                TransactionBase.SetCollectionAddressValues(transNew,
                                                            _dutyOfCare.SkipOrder.AddressId,
                                                            _dutyOfCare.SkipOrder.Address != null ? _dutyOfCare.SkipOrder.Address.AddressNo : "",
                                                            _dutyOfCare.SkipOrder.Address != null ? _dutyOfCare.SkipOrder.Address.Name : "",
                                                            _dutyOfCare.SkipOrder.Address != null ? _dutyOfCare.SkipOrder.Address.Line1 : "",
                                                            _dutyOfCare.SkipOrder.Address != null ? _dutyOfCare.SkipOrder.Address.Line2 : "",
                                                            _dutyOfCare.SkipOrder.Address != null ? _dutyOfCare.SkipOrder.Address.Line3 : "",
                                                            _dutyOfCare.SkipOrder.Address != null ? _dutyOfCare.SkipOrder.Address.Town : "",
                                                            _dutyOfCare.SkipOrder.Address != null ? _dutyOfCare.SkipOrder.Address.County : "",
                                                            _dutyOfCare.SkipOrder.Address != null ? _dutyOfCare.SkipOrder.Address.Postcode : "",
                                                            _dutyOfCare.SkipOrder.Address != null ? _dutyOfCare.SkipOrder.Address.AddressType != null ? _dutyOfCare.SkipOrder.Address.AddressType.Code : "" : "",
                                                            _dutyOfCare.SkipOrder.Address != null ? _dutyOfCare.SkipOrder.Address.AddressTypeId : default(int?)
                                                            );
                
                TransactionItem tranDutyofCare = null;

                // A new item is always created here. updateMode is not consulted, so each call
                // adds another duty-of-care line.
                tranDutyofCare = new TransactionItem
                {
                    TransactionId = transNew.Id,
                    Created = DateTime.Now,
                    CreatedBy = user,
                    Quantity = qtyUnit,
                    EventItemTypeId = (int)Core.Transaction.EventItemType.Collection
                };

                // Unlike the skip items, this line has no TBC check. Invoicing follows the
                // account's CreateInvoices, or true without an account.
                tranDutyofCare.CreateInvoice = (_dutyOfCare.SkipOrder.Account != null ? _dutyOfCare.SkipOrder.Account.CreateInvoices : true);

                // The DOC product is fetched, or created, under the fixed user name transgenerator
                // rather than the calling user.
                var docProd = ProductHelper.GetOrCreateProductFromCode("DOC", "Duty of care", "transgenerator", dc);
    
                if (docProd != null)
                {
                    tranDutyofCare.ProductCode = docProd.Code;
                    tranDutyofCare.ProductDescription = docProd.Description;
                    tranDutyofCare.ProductCapacity = docProd.Capacity;
                    tranDutyofCare.ProductId = docProd.Id;
                    tranDutyofCare.SingleInvoiceType = docProd.SingleInvoiceType;
                    
                    tranDutyofCare.ProductGroupCode = docProd.ProductType != null ? docProd.ProductType.Code : "";
                    tranDutyofCare.ProductGroupDesc = docProd.ProductType != null ? docProd.ProductType.Description : "";
                    tranDutyofCare.ProductGroupId = docProd.ProductTypeId;
                }

                // The unit is looked up by the fixed code EACH. When it does not resolve, the unit
                // fields stay empty.
                var uom = UnitOfSaleHelper.GetUnitOfSaleFromCode("EACH", dc, false);
                if (uom != null)
                {
                    tranDutyofCare.UnitOfSaleCode = uom.Code;
                    tranDutyofCare.UnitOfSaleDescription = uom.Description;
                }

                // The outlet comes from the run tracker when there is one, otherwise from the
                // order.
                var outletId = _dutyOfCare.DocRunTrackerId == null ? null : _dutyOfCare.DocRunTracker.OutletId;
                if (outletId == null)
                {
                    outletId = _dutyOfCare.SkipOrder.OutletId;
                }

                if (outletId != null)
                {
                    var outlet = OutletHelper.GetOutletFromId(outletId.Value, dc);
                    if (outlet != null)
                    {
                        tranDutyofCare.OutletId = outlet.Id;
                        tranDutyofCare.Outlet = outlet.Name;
                        tranDutyofCare.OutletCode = outlet.Code;
                        // OutletType is set only on this item. The skip items in Create do not set
                        // it.
                        tranDutyofCare.OutletType = outlet.Type;
                    }
                }


                if (_dutyOfCare.PeriodType != null)
                {
                    // Period type 'Y' leaves out the day count and daily rate from the notes.
                    // Every other period type includes them.
                    if (_dutyOfCare.PeriodType == 'Y')
                    {
                        // DateFrom and DateTo are read through Value, so both must be set for any
                        // period type.
                        tranDutyofCare.Notes = (string.Format("Duty of care covers {0} to {1}  for order {2}",
                                                                               _dutyOfCare.DateFrom.Value.ToShortDateString(),
                                                                               _dutyOfCare.DateTo.Value.ToShortDateString(),
                                                                               _dutyOfCare.SkipOrder.OrderNo));
                    }
                    else
                    {
                        tranDutyofCare.Notes = (string.Format("Duty of care covers {0} to {1}  for order {2}, days {3}, daily rate {4}",
                                                                               _dutyOfCare.DateFrom.Value.ToShortDateString(),
                                                                               _dutyOfCare.DateTo.Value.ToShortDateString(),
                                                                               _dutyOfCare.SkipOrder.OrderNo, _dutyOfCare.Days,
                                                                               _dutyOfCare.DayRate));
                    }
                }
                else
                {
                    tranDutyofCare.Notes = (string.Format("Duty of care covers {0} to {1}  for order {2}",
                                                                           _dutyOfCare.DateFrom.Value.ToShortDateString(),
                                                                           _dutyOfCare.DateTo.Value.ToShortDateString(),
                                                                           _dutyOfCare.SkipOrder.OrderNo));
                }

                // The line is always one unit at PriceAtRun, so PriceAtRun is both the unit and
                // the total price.
                tranDutyofCare.Quantity = qtyUnit;
                // For example, a PriceAtRun of 50 gives ProductPrice, UnitPrice, TotalPrice and
                // TotalProductPrice all 50.
                tranDutyofCare.ProductPrice = _dutyOfCare.PriceAtRun;
                tranDutyofCare.UnitPrice = _dutyOfCare.PriceAtRun;
   

                tranDutyofCare.TotalPrice = _dutyOfCare.PriceAtRun;
                transNew.TotalPrice = tranDutyofCare.TotalPrice + (transNew.TotalPrice ?? decimal.Zero);
                tranDutyofCare.VatCode = VATCodeHelper.VatCodeExemptChecker(_dutyOfCare.SkipOrder.Address, docProd,null);
                // The VAT rate is taken at the record's Created date rather than at
                // EventTimestamp, and Created must be set.
                tranDutyofCare.VatRate = FinanceHelper.GetVatRate(null, tranDutyofCare.VatCode, _dutyOfCare.Created.Value, dc);
                
                tranDutyofCare.TotalProductPrice = (tranDutyofCare.ProductPrice ?? tranDutyofCare.UnitPrice) * tranDutyofCare.Quantity;
               
                // The item is added to the collection directly, with no Id check, because it is
                // always new.
                transNew.TransactionItems.Add(tranDutyofCare);                
            }
        }

        /// <summary>
        /// Clears the stored waste allocation for a skip job, and optionally for its weighbridge
        /// job. It can then rebuild the components of one transaction item and log the action
        /// against both the job and the item.
        /// </summary>
        public static void Clear_WasteBreakdown(long skipJobId, long? transactionItemId, bool clearWeighbridge, bool regenerateComponents, string user, ZalroniaDataContext dc)
        {
            // Only a non-deleted skip job is handled. For a missing or deleted job nothing is
            // cleared and nothing is logged.
            var skipJob = dc.SkipJobs.FirstOrDefault(x => x.Id == skipJobId && x.Deleted == false);

            if (skipJob != null)
            {
                // Only the allocation is cleared. BulkyItem stays, so regeneration can still build
                // components from bulky items.
                if (!String.IsNullOrWhiteSpace(skipJob.WasteAllocation))
                {
                    skipJob.WasteAllocation = null;
                }

                var weighbridgeCleared = false;
                if (clearWeighbridge)
                {
                    // The same weighbridge lookup by SkipJobId that GenerateTransItemComponents
                    // uses. Clearing it stops that path from rebuilding the old allocation.
                    var weighbridgeJob = dc.WeighbridgeJobs.FirstOrDefault(a => a.SkipJobId == skipJob.Id && a.Deleted == false);
                    if (weighbridgeJob != null && !String.IsNullOrWhiteSpace(weighbridgeJob.WasteAllocation))
                    {
                        weighbridgeJob.WasteAllocation = null;
                        // weighbridgeCleared is true only when the weighbridge job actually had an
                        // allocation to clear. That decides the extra line in the log text.
                        weighbridgeCleared = true;
                    }
                }

                // Saved before regeneration so that the cleared values are stored whether or not
                // components are rebuilt.
                dc.SubmitChanges();

                var componentsRegenerated = false;
                if (regenerateComponents && transactionItemId != null)
                {
                    // The item is found by id with no Deleted filter.
                    var transItem = dc.TransactionItems.FirstOrDefault(a => a.Id == transactionItemId);
                    if (transItem != null)
                    {
                        componentsRegenerated = true;
                        // The item's own Transaction is passed as transNew, so the source flags
                        // set during regeneration are stored by the SubmitChanges that follows.
                        TransactionSkipHelper.GenerateTransItemComponents(skipJob, transItem, transItem.Transaction, user, dc);
                        dc.SubmitChanges();
                    }
                }

                // The log text uses br tags as line breaks and records the ticket number and what
                // was done.
                var createLog = String.Format("Skip Ticket No {0} Waste Breakdown cleared",
                                            skipJob.TicketNo);

                if (weighbridgeCleared)
                {
                    createLog += "<br />- Weighbridge Cleared: Yes";
                }
                createLog += String.Format("<br />- Components regenerated: {0}", componentsRegenerated ? "Yes" : "No");

                LogHelper.Log(Zalronia.Core.LogAction.Changed,
                              createLog,
                              null, null, skipJobId.ToString(),
                              Core.LogType.SkipJob, dc);
                // The item log is written even when no item id was given. Nullable ToString on
                // null gives an empty key.
                LogHelper.Log(Zalronia.Core.LogAction.Changed,
                              createLog,
                              null, null, transactionItemId.ToString(),
                              Core.LogType.TransactionItem, dc);


            }
        }

        /// <summary>
        /// Returns the id of the lift item on the job's Delivery transaction. Because the selected
        /// value is a long, no match gives 0, not null.
        /// </summary>
        public static long? GetSkipProductTransactionItemId(long skipJobId, ZalroniaDataContext dc)
        {
            // Only non-deleted items on non-deleted transactions of the SkipTicket event type with
            // the Collection item type qualify. FirstOrDefault takes the first row the database
            // returns.
            return dc.TransactionItems.Where(a=>a.Deleted == false && a.Transaction.Deleted ==false && a.Transaction.SkipTicketId == skipJobId && a.Transaction.EventTypeId == (int)Zalronia.Core.Transaction.EventType.SkipTicket && a.EventItemTypeId == (int)Zalronia.Core.Transaction.EventItemType.Collection).Select(a=>a.Id).FirstOrDefault();
        }
    }
}
