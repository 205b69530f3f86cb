/*
 * Builds transaction items on a LINQ to SQL data context from trade records, and stamps disposal
 * details onto round transactions. CreateBinCompletion copies a collection's header details onto a
 * transaction the caller supplies. It then resolves a trade contract item, prices one
 * TransactionItem by event type, adds it and saves through dc. For single collection and
 * consolidated invoice events it then rebuilds the item's components through GenerateComponents.
 * CreateDutyOfCare builds one priced item from a duty of care record and leaves saving to the
 * caller. UpdateLinkedDisposalRecords writes a disposal's tip outlet and ticket reference to the
 * other live transactions of its round.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Web;
using Zalronia.DataBase;

using FenbeNia.Prices;
using FenbeNia.Invoice;
using DataBase = Zalronia.DataBase;
using Core = Zalronia.Core;


namespace FenbeNia.Transactions
{
    /// <summary>
    /// TransactionTradeHelper
    /// </summary>
    public class TransactionTradeHelper : TransactionBase
    {                        
        /// <summary>
        /// Create the transactions for trade completion
        /// </summary>
        /// <param name="transNew"></param>
        /// <param name="ticketId"></param>
        /// <param name="type"></param>                                
        public static void CreateBinCompletion(bool updateMode, DataBase.Transaction transNew, long? ticketId, Zalronia.Core.Transaction.EventType type, Zalronia.Core.SingleChargeType schType, TransactionHelper.TransactionParamaters paramaters, string user, ZalroniaDataContext dc)
        {
            // Fills transNew from the non-deleted collection whose id is ticketId and adds one
            // TransactionItem; with no ticketId or no such collection nothing is touched.
            // majorPrice is the divisor in the empty price percentage: a price per unit of 80 and
            // EmptyPPU 25 give 80 / 100 * 25 = 20.
            int majorPrice = 100;
            // minorPrice divides the collection's net weight before it is compared with the
            // overweight thresholds when PBWPayPerTon is true: a net weight of 3500 becomes 3.5.
            int minorPrice = 1000;
            // quantityValue is the default item quantity, and also the single multiple of PBWAbove
            // subtracted in the override weight branch when the completed bins are not over
            // weight.
            int quantityValue = 1;

            // Deleted collections count as missing, and a null ticketId skips the query, so both
            // cases end the method without changes.
            var _collection = ticketId == null ? null : dc.Collections.FirstOrDefault(a => a.Id == ticketId && a.Deleted == false);
            if (_collection != null)
            {

                //Add some settings
                bool agencyEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("agencyenabled", dc), false);
                // agencyEnabled gates the CH quantity and CH rate for overweight events.
                // purchasingEnabled decides whether a buy-side contract item is billed as a
                // purchase (skipPBW) or as a negative sale line (productPriceBuyOrSell).
                bool purchasingEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("purchasingenabled", dc), false);
                // When on, a missing net weight is filled from ProductEstimatedWeightHelper for
                // the product, waste type and account.
                bool tradeUseProductEstimatedWeight = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradecollectioncompleteuseproductestimatedweights", dc), false);
                // When on, a zero or missing net weight on a collected collection also triggers
                // the estimate, with the product's own EstWeight as the last fallback.
                bool tradeUseProductEstimatedWeightOnlyIfZero = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("trade_collectioncompleteuseproductestimatedweightwhenzero", dc), false);
                // Both flags stay false unless a contract item is found; skipPBW later stops the
                // standard unit price times quantity pricing from running.
                bool skipPBW = false;
                bool productPriceBuyOrSell = false;

                // The collection id serves as the transaction's collection link and, as text, as
                // its ticket number.
                transNew.CollectionId = ticketId;
                // Event time prefers the collection's timestamp, then the round date when a round
                // is set, and only without a round the requested date; the round date itself may
                // still be null.
                transNew.EventTimestamp = _collection.Timestamp ?? (_collection.Round != null ? _collection.Round.Date : _collection.RequestedDate);
                transNew.TicketNo = ticketId.ToString();
                transNew.TicketCreated = _collection.Created;
                transNew.TicketCreatedBy = _collection.CreatedBy;
                // Account flags fall back to false when the collection has no account.
                transNew.WebEnabled = _collection.Account != null ? _collection.Account.WebEnabled : false;
                transNew.Broker = _collection.Account != null ? _collection.Account.Broker : false;
                transNew.CashSale = _collection.Account == null ? false : _collection.Account.CashSalesAc;
                if (_collection.Account != null && _collection.Account.AccountManager != null)
                {
                    transNew.AccountManagerCode = _collection.Account.AccountManager.Code;
                    transNew.AccountManagerName = _collection.Account.AccountManager.Name;
                }
                transNew.CustomerOrderNo = _collection.CustomerOrderNo;
                transNew.Latitude = _collection.Latitude;
                transNew.Longitude = _collection.Longitude;
                transNew.RoundId = _collection.RoundId;
                transNew.Round = _collection.Round != null ? _collection.Round.Description : "";
                transNew.RFID = _collection.RFID;
                if (_collection.Round != null && _collection.Round.RoundType != null)
                {
                    transNew.RoundTypeCode = _collection.Round.RoundType.Code;
                    transNew.RoundType = _collection.Round.RoundType.Description;
                }
                // Vehicle registration and id prefer the collection's own vehicle and fall back to
                // the round's. When neither exists the registration and driver become empty
                // strings and the id null.
                transNew.VehicleReg = _collection.Vehicle != null ? _collection.Vehicle.Registration : (_collection.Round != null ? (_collection.Round.Vehicle != null ? _collection.Round.Vehicle.Registration : "") : "");
                transNew.VehicleId = _collection.Vehicle == null ? (_collection.Round == null ? null : _collection.Round.VehicleId) : _collection.VehicleId;
                transNew.VehicleDriver = _collection.Driver != null ? _collection.Driver.Name : (_collection.Round != null ? (_collection.Round.Driver != null ? _collection.Round.Driver.Name : "") : "");
                // The exception type description and a space prefix the free text; without a type
                // only the text is kept.
                transNew.ExceptionText = (_collection.ExceptionType != null ? _collection.ExceptionType.Description + " " : "") + _collection.ExceptionText;
                // Week is left unset without an event time.
                if (transNew.EventTimestamp != null)
                {
                    var locTS = CollectionHelper.GetTradeContractItem(_collection.Id, dc);
                    // A contract item schedule with both a start date and weeks gives the
                    // contract's own week numbering; otherwise the overload that takes only the
                    // date and dc is used.
                    if (locTS != null && locTS.ScheduleStartDate != null && locTS.ScheduleWeeks != null)
                    {
                        transNew.Week = RoundHelper.GetWeekNumber(transNew.EventTimestamp.Value, locTS.ScheduleStartDate, locTS.ScheduleWeeks).ToString();
                    }
                    else
                    { transNew.Week = RoundHelper.GetWeekNumber(transNew.EventTimestamp.Value, dc).ToString(); }
                }
                // Day names the weekday of the collection timestamp, else of the round date, else
                // is empty. Unlike EventTimestamp it has no requested date fallback, so a
                // collection with only a requested date gets an event time but no day.
                transNew.Day = _collection.Timestamp == null ? (_collection.Round == null ? "" : (_collection.Round.Date == null ? "" : _collection.Round.Date.Value.DayOfWeek.ToString())) : _collection.Timestamp.Value.DayOfWeek.ToString();
                transNew.SealNo = _collection.SealNo;
                // These helpers receive transNew with the account and address; the project phase
                // lookup below reads transNew.AddressId after they run.
                AddAccountAddress(transNew, _collection.Account, _collection.AddressId, dc);
                SetCollectionAddressValues(transNew, _collection.Address, dc);
                if (_collection.Address != null)
                {
                    transNew.AddressReportGroupId = _collection.Address.AddressReportGroupId;
                    transNew.AddressReportGroupCode = _collection.Address.AddressReportGroup == null ? "" : _collection.Address.AddressReportGroup.Code;
                    transNew.AddressReportGroupDescription = _collection.Address.AddressReportGroup == null ? "" : _collection.Address.AddressReportGroup.Description;
                }
                // The signer name comes only from the collection's own driver, not the round's, so
                // it can be empty while VehicleDriver holds the round driver.
                transNew.FromEmployeeSignature = _collection.DriverSignature;
                transNew.FromEmployeeSignatureSignedBy = _collection.Driver == null ? "" : _collection.Driver.Name;
                transNew.FromOtherSignature = _collection.CustomerSignature;
                transNew.FromOtherSignatureSignedBy = _collection.MobileCustomerSignedName;

                // A project phase is looked up only with both an address and an event time, giving
                // the phase for that address on that date.
                if (transNew.AddressId != null && transNew.EventTimestamp != null)
                {
                    var projPhase = ProjectPhaseHelper.Get_AddressProjectPhase_ForDate(transNew.AddressId.Value, transNew.EventTimestamp.Value, dc);
                    if (projPhase != null)
                    {
                        transNew.ProjectPhaseId = projPhase.Id;
                        transNew.ProjectPhaseCode = projPhase.Code;
                        transNew.ProjectPhaseDescription = projPhase.Description;
                        transNew.ProjectPhaseSmartWasteId = projPhase.SmartWasteProjectPhaseId;
                    }
                }

                if (_collection.TimeSlot != null)
                {
                    transNew.TimeSlotId = _collection.TimeSlot.Id;
                    transNew.TimeSlotCode = _collection.TimeSlot.SlotCode;
                }
                else
                {
                    transNew.TimeSlot = null;
                    transNew.TimeSlotCode = null;
                }

                // On-site and off-site times are stored as text, empty when the mobile times are
                // missing.
                transNew.TimeOnSite = _collection.MobileTimeOnSite == null ? "" : _collection.MobileTimeOnSite.ToString();
                transNew.TimeOffSite = _collection.MobileTimeComplete == null ? "" : _collection.MobileTimeComplete.ToString();

                // This is the single item the method adds: quantity defaults to 1 when the
                // collection has none, and CreateInvoice defaults to true without an account.
                // Later steps overwrite its quantity, product, unit and prices depending on the
                // event type.
                TransactionItem tranLift = new TransactionItem
                {
                    TransactionId = transNew.Id,
                    Created = DateTime.Now,
                    CreatedBy = user,
                    Quantity = _collection.Qty == null ? 1 : _collection.Qty.Value,
                    EventItemTypeId = 0,
                    CreateInvoice = _collection.Account != null ? _collection.Account.CreateInvoices : true
                };

                if (_collection != null)
                {
                    // Unlike the four settings above, true is passed as the second argument here.
                    // When the setting is on, the company comes from the collection's outlet;
                    // otherwise it is the account's company. No company leaves CompanyId and
                    // CompanyCode unset.
                    var retrieveCompViaOutlet = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("retrievecompanyviaoutletfortrade", dc), true);

                    Company comp = null;
                    if (retrieveCompViaOutlet)
                    {
                        comp = CompanyHelper.GetCompanyFromOutletId(_collection.OutletId, dc);
                    }
                    else if (_collection.Account != null)
                    {
                        comp = _collection.Account.Company;
                    }

                    if (comp != null)
                    {
                        tranLift.CompanyId = comp.Id;
                        tranLift.CompanyCode = comp.CompanyCode;
                    }
                }

                // OrderNo is the collection's Order as text, empty when null.
                tranLift.OrderNo = _collection.Order == null ? "" : _collection.Order.ToString();
                tranLift.RoundTemplateName = _collection.Round != null ? (_collection.Round.RoundTemplate != null ? _collection.Round.RoundTemplate.Description : "") : "";
                // Schedule week and day strings are built only when the round's schedule has
                // entries; otherwise RoundWeek and RoundDay stay null.
                if (_collection.Round != null && _collection.Round.Schedule != null && _collection.Round.Schedule.ScheduleWeeks.Count > 0)
                {
                    tranLift.RoundWeek = Modules.Trade.TradeHelper.GetScheduleWeeksString(_collection.Round.Schedule);
                }
                if (_collection.Round != null && _collection.Round.Schedule != null && _collection.Round.Schedule.ScheduleDays.Count > 0)
                {
                    tranLift.RoundDay = Modules.Trade.TradeHelper.GetScheduleDaysString(_collection.Round.Schedule);
                }

                // Product details start from the collection's product. The completion product,
                // surcharge product, waste type product or linked contract item may replace them
                // later.
                if (_collection.Product != null)
                {
                    tranLift.ProductCode = _collection.Product.Code;
                    tranLift.ProductDescription = _collection.Product.Description;
                    tranLift.ProductCapacity = _collection.Product.Capacity;
                    tranLift.ProductId = _collection.ProductId;
                    tranLift.SingleInvoiceType = _collection.Product.SingleInvoiceType;
                    tranLift.ProductGroupCode = _collection.Product.ProductType == null ? "" : _collection.Product.ProductType.Code;
                    tranLift.ProductGroupDesc = _collection.Product.ProductType == null ? "" : _collection.Product.ProductType.Description;
                    tranLift.ProductGroupId = _collection.Product.ProductTypeId;
                }
                // Outlet, location and activity come from the collection's outlet; the contract
                // item's outlet is used further down only when the collection has none.
                if (_collection.OutletId != null)
                {
                    var ZobjAccountCodeOutlet = OutletHelper.GetOutletFromId(_collection.OutletId.Value, dc);
                    if (ZobjAccountCodeOutlet != null)
                    {
                        tranLift.OutletId = ZobjAccountCodeOutlet.Id;
                        tranLift.OutletCode = ZobjAccountCodeOutlet.Code;
                        tranLift.Outlet = ZobjAccountCodeOutlet.Name;
                        tranLift.LocationId = ZobjAccountCodeOutlet.LocationId;
                        tranLift.LocationCode = ZobjAccountCodeOutlet.Location == null ? "" : ZobjAccountCodeOutlet.Location.Code;
                        tranLift.LocationDescription = ZobjAccountCodeOutlet.Location == null ? "" : ZobjAccountCodeOutlet.Location.Description;
                        tranLift.ActivityId = ZobjAccountCodeOutlet.ActivityId;
                        tranLift.ActivityCode = ZobjAccountCodeOutlet.ActivityCode == null ? "" : ZobjAccountCodeOutlet.ActivityCode.Code;
                        tranLift.ActivityDescription = ZobjAccountCodeOutlet.ActivityCode == null ? "" : ZobjAccountCodeOutlet.ActivityCode.Description;
                    }
                }
                // The waste type id is resolved as a product id, so the waste type code is a
                // product code; GenerateComponents later turns this code back into an id.
                if (_collection.WasteTypeId != null)
                {
                    var wasteType = ProductHelper.GetProductFromId(_collection.WasteTypeId.Value, dc);
                    if (wasteType != null)
                    {
                        tranLift.WasteType = wasteType.Code;
                        tranLift.WasteTypeDescription = wasteType.Description;
                    }
                }
                // Unit of sale starts from the collection. It may be replaced from the contract
                // item, blanked for completion products, set to KG for overweight charges, or
                // taken from a linked contract item.
                tranLift.UnitOfSaleCode = _collection.UnitOfSale == null ? "" : _collection.UnitOfSale.Code;
                tranLift.UnitOfSaleDescription = _collection.UnitOfSale == null ? "" : _collection.UnitOfSale.Description;
                // Area and zone are copied only when the address and the related records exist; a
                // zone record with a null ZoneId still gives an empty code and description.
                if (_collection.Address != null)
                {
                    if (_collection.Address.AreaCode != null)
                    {
                        tranLift.AreaId = _collection.Address.AreaId;
                        tranLift.AreaCode = _collection.Address.AreaCode.Code;
                        tranLift.AreaDescription = _collection.Address.AreaCode.Description;
                    }
                    if (_collection.Address.Zone != null)
                    {
                        tranLift.ZoneId = _collection.Address.ZoneId;
                        tranLift.ZoneCode = _collection.Address.ZoneId != null ? _collection.Address.Zone.Code : "";
                        tranLift.ZoneDescription = _collection.Address.ZoneId != null ? _collection.Address.Zone.Description : "";
                    }
                }
                // The address's sales rep is the default; a contract item or contract sales rep
                // found later overwrites all three fields.
                if (_collection.Address != null)
                {
                    transNew.SalesRepId = _collection.Address.SalesRepId;
                    transNew.SalesRepCode = _collection.Address.SalesRep == null ? "" : _collection.Address.SalesRep.Code;
                    transNew.SalesRepName = _collection.Address.SalesRep == null ? "" : _collection.Address.SalesRep.Name;
                }

                // One associated ticket entry is added per call when the collection carries an
                // associated ticket number.
                if (!String.IsNullOrEmpty(_collection.AssociatedTicketNo))
                {
                    transNew.TransactionAssociatedTicketNos.Add(new TransactionAssociatedTicketNo
                    {
                        Created = DateTime.Now,
                        CreatedBy = user,
                        Value = _collection.AssociatedTicketNo,
                        LocationType = null
                    });
                }

                // Weights are copied as they are; net weight may be replaced by an estimate just
                // below and again for overweight charges.
                tranLift.Grossweight = _collection.GrossWeight;
                tranLift.Tareweight = _collection.TareWeight;
                tranLift.Netweight = _collection.NetWeight;

                //replace 0 netweights with estimated productweight
                bool tradeUseProductEstimatedWeightOrZero = (tradeUseProductEstimatedWeightOnlyIfZero && (_collection.NetWeight ?? 0) == 0 && _collection.Collected) ? true : false;
                // Estimates apply only with a product. Example: zero-weight setting on, estimate
                // setting off, NetWeight 0, Collected: the helper is skipped and Netweight becomes
                // Product.EstWeight. With both settings off and NetWeight null, Netweight stays
                // null.
                if (_collection.Product != null && (tranLift.Netweight == null || tradeUseProductEstimatedWeightOrZero))
                {
                    if (tradeUseProductEstimatedWeight)
                    {
                        tranLift.Netweight = ProductEstimatedWeightHelper.GetWeight((int)_collection.ProductId, _collection.WasteTypeId, _collection.AccountId, dc);
                    }
                    // The product's EstWeight is the last resort, used only in the zero-weight
                    // case and only when the helper gave nothing or zero.
                    if (((tranLift.Netweight ?? 0) == 0 && tradeUseProductEstimatedWeightOrZero))
                    {
                        tranLift.Netweight = _collection.Product.EstWeight;
                    }
                }
                ProductContract productContract = null;
                TradeContractItem contractItem = null;
                // The contract item comes first from the bin's product contract, then from the
                // collection's own trade contract item.
                if (_collection.BinId != null)
                {
                    // Prefers a non-deleted product contract for the bin that has a trade contract
                    // item.
                    productContract = dc.ProductContracts.FirstOrDefault(a => a.BinId == _collection.BinId && a.TradeContractItem != null && a.Deleted == false);
                    // Otherwise the bin's most recently modified product contract is used, deleted
                    // or not, as long as it has a trade contract item and a LastModified value.
                    if (productContract == null)
                    {
                        //do something different if we are not getting a contract por ons
                        productContract = dc.ProductContracts.Where(a => a.BinId == _collection.BinId && a.TradeContractItem != null && a.LastModified != null).OrderByDescending(x => x.LastModified).FirstOrDefault();
                    }
                    if (productContract != null)
                    {
                        contractItem = productContract.TradeContractItem;
                    }
                }
                // The collection's own contract item is only a fallback. In that case
                // productContract stays null, which sends overweight charges to the
                // quantity-of-one branch.
                if (contractItem == null && _collection.TradeContractItemId != null)
                {
                    contractItem = _collection.TradeContractItem;
                }
                // All contract-driven pricing sits inside this block; without a contract item the
                // item keeps only collection prices, if any.
                if (contractItem != null)
                {
                    // Only a buy-side ('B') contract item sets either flag, and the two are
                    // exclusive: with purchasing enabled it is billed as a purchase, with
                    // purchasing disabled as a negated sale line.
                    skipPBW = (contractItem.PBWBuyOrSell == 'B' && purchasingEnabled);
                    productPriceBuyOrSell = (contractItem.PBWBuyOrSell == 'B' && !purchasingEnabled);

                    // For contract invoice types the frequency type is recorded on the
                    // transaction, and a consolidated invoice event stops this item from being
                    // invoiced on its own.
                    if (contractItem.TradeContract != null && contractItem.TradeContract.InvoiceTypeId != null && FenbeNia.Invoice.InvoiceBase.IsContractInvoice(contractItem.TradeContract.InvoiceTypeId.Value))
                    {
                        transNew.ContractInvoiceType = FenbeNia.Invoice.InvoiceBase.GetInvoiceFrequencyType((int)contractItem.TradeContract.InvoiceTypeId);
                        transNew.ContractInvoiceTypeId = contractItem.TradeContract.InvoiceTypeId;
                        if (type == Core.Transaction.EventType.TradeConsolidatedInvoice)
                        {
                            tranLift.CreateInvoice = false;
                        }
                    }
                    // The EWC code is copied to both the transaction and the item, empty when the
                    // contract item has none.
                    transNew.EWCCode = contractItem.EWCCodeId != null ? contractItem.EWCCode.Code : "";
                    tranLift.EWCCode = contractItem.EWCCodeId != null ? contractItem.EWCCode.Code : "";
                    if (!string.IsNullOrEmpty(contractItem.CustomerOrderNo))
                    {
                        transNew.ContractItemOrderNo = contractItem.CustomerOrderNo;
                    }
                    // Contract references go onto the transaction header; TradeContractId is read
                    // again at the end of this block to look up an alternative billing address.
                    transNew.TradeContractId = contractItem.ContractId;
                    transNew.TradeContractRef = contractItem.TradeContract.CustomerOrderRef;
                    transNew.ManualContractNo = contractItem.TradeContract.ManuelContractRef;
                    transNew.ContractOrderNo = contractItem.TradeContract.ContractNo;
                    // The contract's third-party number wins. When it is blank or whitespace, the
                    // contract item's outlet number is used, or an empty string without an outlet.
                    if (!string.IsNullOrWhiteSpace(contractItem.TradeContract.ThirdPartyContractNo))
                    {
                        transNew.ThirdPartyContractNo = contractItem.TradeContract.ThirdPartyContractNo;
                    }
                    else
                    {
                        transNew.ThirdPartyContractNo = contractItem.Outlet == null ? "" : contractItem.Outlet.ThirdPartyContractNo;
                    }
                    // The item's supplier overrides the contract's, and the supplier found fills
                    // both the haulier and the supplier-from fields.
                    var supplierId = contractItem.SupplierId == null ? contractItem.TradeContract.SupplierId : contractItem.SupplierId;
                    if (supplierId != null)
                    {
                        var supplier = SupplierHelper.GetSupplierFromId(supplierId.Value, dc);
                        if (supplier != null)
                        {
                            transNew.HaulierId = supplier.Id;
                            transNew.HaulierCode = supplier.Code;
                            transNew.HaulierName = supplier.Name;
                            transNew.SupplierFromId = supplierId;
                            transNew.SupplierFromName = supplier.Name;
                        }
                    }
                    // The contract item's sales rep wins over the contract's; when neither exists,
                    // the address's sales rep set earlier remains.
                    if (contractItem.SalesRep != null)
                    {
                        transNew.SalesRepId = contractItem.SalesRepId;
                        transNew.SalesRepCode = contractItem.SalesRep.Code;
                        transNew.SalesRepName = contractItem.SalesRep.Name;
                    }
                    else
                    {
                        if (contractItem.TradeContract != null && contractItem.TradeContract.SalesRep != null)
                        {
                            transNew.SalesRepId = contractItem.TradeContract.SalesRepId;
                            transNew.SalesRepCode = contractItem.TradeContract.SalesRep.Code;
                            transNew.SalesRepName = contractItem.TradeContract.SalesRep.Name;
                        }
                    }
                    tranLift.ContractItemId = contractItem.Id;
                    tranLift.CertificateOfDestructionReqd = contractItem.CertificateOfDestructionRequired;
                    // Revenue for single collection and consolidated invoice events is the first
                    // non-deleted collection price, with a null price read as 0. Without one it is
                    // the contract item's Revenue, falling back to its PricePerUnit.
                    if (type == Core.Transaction.EventType.SingleCollectionCompletion || type == Core.Transaction.EventType.TradeConsolidatedInvoice)
                    {
                        if (_collection.CollectionPrices.Where(x => !x.Deleted).Any())
                        {
                            tranLift.Revenue = _collection.CollectionPrices.Where(x => !x.Deleted).Select(x => x.Price ?? 0).FirstOrDefault();
                        }
                        else
                        {
                            tranLift.Revenue = (contractItem.Revenue != null ? contractItem.Revenue : contractItem.PricePerUnit);
                        }
                    }

                    // A cost price is attempted only when the collection has a waste type, a unit
                    // of sale and a round with a template; the template's default tip outlet goes
                    // into the lookup.
                    if (_collection != null &&
                        _collection.WasteTypeId != null &&
                        _collection.UnitOfSaleId != null &&
                        _collection.Round != null &&
                        _collection.Round.RoundTemplate != null)
                    {
                        int addressNo = _collection.WasteTypeId.Value;
                        int unitOfSale = _collection.UnitOfSaleId.Value;
                        int? defaultTipOutlet = _collection.Round.RoundTemplate.DefaultTipOutletId;
                        int? site = null;
                        int? resourceId = _collection.AccountId;
                        int? destination = _collection.AddressId;
                        decimal? toWeight = null;
                        // Site and toWeight are passed as null, and the collection's account and
                        // address ids complete the arguments.
                        PriceHelper.PriceResult price = PriceHelper.GetPriceWithLevels(addressNo, unitOfSale, defaultTipOutlet, site, resourceId, destination, toWeight, dc);
                        // A result with Id 0 is treated as no price.
                        if (price != null && price.Id != 0)
                        {
                            var netWeight = tranLift.Netweight;
                            // The estimate here only feeds the cost calculation;
                            // tranLift.Netweight itself is not changed.
                            if (netWeight == null && _collection.ProductId != null)
                            {
                                // Without a net weight, the estimated weight for product, waste
                                // type and account is used when a product is set.
                                var productEstWeight = ProductEstimatedWeightHelper.GetEstimatedWeight(_collection.ProductId.Value, _collection.WasteTypeId.Value, _collection.AccountId, dc);
                                if (productEstWeight != null)
                                {
                                    netWeight = productEstWeight.EstimatedWeight;
                                }
                            }
                            // Cash sale accounts use the cash price and others the account price,
                            // with a null price counting as 0. Example: PriceAccount 50 and net
                            // weight 2 give TotalCostPrice 100.
                            if (netWeight != null)
                            {
                                tranLift.TotalCostPrice = (transNew.CashSale ?? false) ? (price.PriceCash ?? 0) * netWeight : (price.PriceAccount ?? 0) * netWeight;
                            }
                        }
                    }

                    // The contract item's unit fills in here, empty when the contract item has
                    // none.
                    if (_collection.UnitOfSaleId == null) //sitings dont have one
                    {
                        tranLift.UnitOfSaleCode = contractItem.UnitOfSaleId == null ? "" : contractItem.UnitOfSale.Code;
                        tranLift.UnitOfSaleDescription = contractItem.UnitOfSaleId == null ? "" : contractItem.UnitOfSale.Description;
                    }
                    // The contract item's outlet fills the same outlet, location and activity
                    // fields, but only when the collection has no outlet of its own.
                    if (_collection.OutletId == null && contractItem.OutletId != null)
                    {
                        var ZobjAccountCodeOutlet = OutletHelper.GetOutletFromId(contractItem.OutletId.Value, dc);
                        if (ZobjAccountCodeOutlet != null)
                        {
                            tranLift.OutletId = ZobjAccountCodeOutlet.Id;
                            tranLift.OutletCode = ZobjAccountCodeOutlet.Code;
                            tranLift.Outlet = ZobjAccountCodeOutlet.Name;
                            tranLift.LocationId = ZobjAccountCodeOutlet.LocationId;
                            tranLift.LocationCode = ZobjAccountCodeOutlet.Location == null ? "" : ZobjAccountCodeOutlet.Location.Code;
                            tranLift.LocationDescription = ZobjAccountCodeOutlet.Location == null ? "" : ZobjAccountCodeOutlet.Location.Description;
                            tranLift.ActivityId = ZobjAccountCodeOutlet.ActivityId;
                            tranLift.ActivityCode = ZobjAccountCodeOutlet.ActivityCode == null ? "" : ZobjAccountCodeOutlet.ActivityCode.Code;
                            tranLift.ActivityDescription = ZobjAccountCodeOutlet.ActivityCode == null ? "" : ZobjAccountCodeOutlet.ActivityCode.Description;
                        }
                    }
                    
                    // A caller's override price replaces the contract price and clears the
                    // contract's override; otherwise both come from the contract item. The
                    // event-type branches below may replace these again.
                    tranLift.UnitPrice = paramaters.OverridePrice != null ? paramaters.OverridePrice.Value : contractItem.PricePerUnit;
                    tranLift.UnitPriceOverride = paramaters.OverridePrice != null ? null : contractItem.OverridePricePerUnit;

                    // Empty bin charges replace the unit price, including any caller override,
                    // with the empty price per unit.
                    if (type == Core.Transaction.EventType.BinCompletionCharge)
                    {
                        // As a percentage, EmptyPPU scales the override price if set, else the
                        // price per unit: override 60 and EmptyPPU 50 give 60 / 100 * 50 = 30.
                        // With the percentage flag but no EmptyPPU, the price set above stays.
                        if (contractItem.EmptyPPUAsPercentage)
                        {
                            if (contractItem.EmptyPPU != null)
                            {
                                if (contractItem.OverridePricePerUnit != null)
                                {
                                    tranLift.UnitPrice = (((contractItem.OverridePricePerUnit / majorPrice) * contractItem.EmptyPPU));
                                }
                                else
                                {
                                    tranLift.UnitPrice = (((contractItem.PricePerUnit / majorPrice) * contractItem.EmptyPPU));
                                }
                                // The note text starts with the transaction's notes, not the
                                // item's.
                                tranLift.Notes = string.Format("{0}, empty ppu percent used @ {1}%", transNew.Notes, contractItem.EmptyPPU);
                            }
                        }
                        else
                        {
                            // As a flat value, EmptyPPU is the unit price; without it the override
                            // or standard price per unit is used.
                            if (contractItem.EmptyPPU != null)
                            {
                                tranLift.UnitPrice = contractItem.EmptyPPU;
                            }
                            else
                            {
                                tranLift.UnitPrice = (contractItem.OverridePricePerUnit != null ? contractItem.OverridePricePerUnit : contractItem.PricePerUnit);
                            }
                        }
                        // Clearing the override makes the final ProductPrice and TotalPrice use
                        // the empty price.
                        tranLift.UnitPriceOverride = null;
                        // Empty bin charges are stamped with the caller's override time or the
                        // current time, not the collection time.
                        transNew.EventTimestamp = paramaters.OverrideEventTimestamp != null ? paramaters.OverrideEventTimestamp : DateTime.Now;
                        if (paramaters.OverrideQty != null)
                        {
                            tranLift.Quantity = paramaters.OverrideQty;
                        }
                    }
                    else if (type == Core.Transaction.EventType.TradeCompletionProduct)
                    {
                        // Completion product events swap the product id, code, description and
                        // capacity to the contract item's completion product; the group and
                        // SingleInvoiceType keep the collection product's values. The unit of sale
                        // is blanked.
                        var productComplete = contractItem.ProductCompleteId;
                        if (productComplete != null)
                        {
                            var ZobjAccountCodeProduct = ProductHelper.GetProductFromId(productComplete.Value, dc);
                            if (ZobjAccountCodeProduct != null)
                            {
                                tranLift.ProductId = ZobjAccountCodeProduct.Id;
                                tranLift.ProductCode = ZobjAccountCodeProduct.Code;
                                tranLift.ProductDescription = ZobjAccountCodeProduct.Description;
                                tranLift.ProductCapacity = ZobjAccountCodeProduct.Capacity;
                            }
                        }
                        tranLift.UnitOfSaleCode = "";
                        tranLift.UnitOfSaleDescription = "";
                    }
                    else if (type == Core.Transaction.EventType.BinCompletionOverweight)
                    {
                        // Overweight charges bill the weight above PBWAbove. This first branch
                        // needs a caller override net weight and the bin's product contract, and
                        // applies no pay-per-ton scaling. Example: PBWByCompletedBins true,
                        // override 10, PBWAbove 3, CompletedCount 2: 10 > 6, so Quantity is 10 - 3
                        // * 2 = 4. With PBWByCompletedBins false the same figures give 10 - 3 = 7.
                        if (productContract != null && _collection.NetWeight != null && productContract.TradeContractItem != null && productContract.TradeContractItem.PBWAbove != null && paramaters.OverrideWeightNet != null)
                        {
                            var overWeight = IsPBWByCompletedBinsOverWeight(productContract.TradeContractItem.PBWByCompletedBins, paramaters.OverrideWeightNet, productContract.TradeContractItem.PBWAbove, paramaters.CompletedCount);
                            tranLift.Quantity = paramaters.OverrideWeightNet - (productContract.TradeContractItem.PBWAbove * (overWeight ? paramaters.CompletedCount : quantityValue));
                        }
                        else if (productContract != null && _collection.NetWeight != null && productContract.TradeContractItem != null && productContract.TradeContractItem.PBWAbove != null
                            && (productContract.TradeContractItem.PBWPayPerTon == true ? _collection.NetWeight / minorPrice : _collection.NetWeight) > productContract.TradeContractItem.PBWAbove)
                        {
                            // This second branch needs the collection's net weight, divided by
                            // 1000 when PBWPayPerTon is true, to exceed PBWAbove. Example: 3500
                            // per ton against PBWAbove 2 gives 3.5 - 2 = 1.5; 2500 not per ton
                            // against 2000 gives 500.
                            if (productContract.TradeContractItem.PBWPayPerTon == true)
                            {
                                tranLift.Quantity = ((_collection.NetWeight / minorPrice) - productContract.TradeContractItem.PBWAbove);
                            }
                            else
                            {
                                tranLift.Quantity = ((_collection.NetWeight) - productContract.TradeContractItem.PBWAbove);
                            }
                        }
                        else
                        {
                            // With no product contract, no net weight, no PBWAbove, or a weight
                            // not above it, the quantity is one.
                            tranLift.Quantity = quantityValue;
                        }
                        // The agency quantity follows the second branch's rule with CHPBWAbove as
                        // the threshold and has no override-weight branch; when the weight is not
                        // over, it is one.
                        if (agencyEnabled)
                        {
                            if (productContract != null && _collection.NetWeight != null && productContract.TradeContractItem != null && productContract.TradeContractItem.CHPBWAbove != null
                                && (productContract.TradeContractItem.PBWPayPerTon == true ? _collection.NetWeight / minorPrice : _collection.NetWeight) > productContract.TradeContractItem.CHPBWAbove)
                            {
                                if (productContract.TradeContractItem.PBWPayPerTon == true)
                                {
                                    tranLift.CHQuantity = ((_collection.NetWeight / minorPrice) - productContract.TradeContractItem.CHPBWAbove);
                                }
                                else
                                {
                                    tranLift.CHQuantity = ((_collection.NetWeight) - productContract.TradeContractItem.CHPBWAbove);
                                }
                            }
                            else
                            {
                                tranLift.CHQuantity = quantityValue;
                            }
                        }
                        // The stored net weight becomes the override weight, else the
                        // collection's, else 0, replacing any estimate set earlier.
                        tranLift.Netweight = paramaters.OverrideWeightNet ?? (_collection.NetWeight == null ? 0 : _collection.NetWeight.Value);
                        tranLift.ProductPriceBuyOrSell = contractItem.PBWBuyOrSell;
                        tranLift.TonnageOverTNS = contractItem.PBWAbove;
                        // ContainedInProduct keeps the product as it stands now, before the
                        // surcharge and waste type swaps below.
                        tranLift.ContainedInProductCode = tranLift.ProductCode;
                        tranLift.ContainedInProductDescription = tranLift.ProductDescription;
                        // Purchase billing makes the PBW rate the ProductPrice directly and clears
                        // the unit prices. skipPBW stops the later unit price step from
                        // overwriting it, so TotalProductPrice ends as that rate times Quantity.
                        if (skipPBW)
                        {
                            tranLift.CreateInvoicePurchase = true;
                            if (contractItem.TradeContract.Account != null && contractItem.TradeContract.Account.Supplier != null)
                            {
                                tranLift.PurchaseSupplierId = contractItem.TradeContract.Account.Supplier.Id;
                                tranLift.PurchaseSupplierCode = contractItem.TradeContract.Account.Supplier.Code;
                                tranLift.PurchaseSupplierName = contractItem.TradeContract.Account.Supplier.Name;
                            }
                            // The rate is negated only when the purchasingpositivevalues setting
                            // reads false; true is passed as its second argument.
                            if (!SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("purchasingpositivevalues", dc), true))
                            {
                                tranLift.ProductPrice = -(contractItem.PBWRate);
                            }
                            else
                            {
                                tranLift.ProductPrice = (contractItem.PBWRate);
                            }
                            tranLift.UnitPrice = null;
                            tranLift.UnitPriceOverride = null;
                        }
                        else
                        {
                            // Buy-side contracts without purchasing become a negative line: event
                            // item type 8 and the quantity negated, so an excess of 1.5 becomes
                            // -1.5.
                            if (productPriceBuyOrSell)
                            {
                                tranLift.EventItemTypeId = 8;
                                tranLift.Quantity = -(tranLift.Quantity);
                            }
                            // Banded prices keep the unit price already set; otherwise the PBW
                            // rate becomes the unit price.
                            if (!paramaters.IsBandedPrice)
                            {
                                tranLift.UnitPrice = contractItem.PBWRate;
                                tranLift.UnitPriceOverride = null;
                            }
                        }

                        // A configured surcharge product code replaces the product on the item.
                        string tradeSurchargeProduct = SettingsHelper.LoadSetting("tradesurchargeproductswitch", dc);
                        if (!String.IsNullOrEmpty(tradeSurchargeProduct))
                        {
                            Product productFromCode = ProductHelper.GetProductFromCode(tradeSurchargeProduct, dc);
                            if (productFromCode != null)
                            {
                                tranLift.ProductId = productFromCode.Id;
                                tranLift.ProductCode = productFromCode.Code;
                                tranLift.ProductDescription = productFromCode.Description;
                                tranLift.SingleInvoiceType = productFromCode.SingleInvoiceType;
                                tranLift.ProductGroupCode = (productFromCode.ProductType == null ? "" : productFromCode.ProductType.Code);
                                tranLift.ProductGroupDesc = (productFromCode.ProductType == null ? "" : productFromCode.ProductType.Description);
                                tranLift.ProductGroupId = productFromCode.ProductTypeId;
                            }
                        }

                        // This runs after the surcharge switch, so with both settings active and a
                        // waste type product found, the waste type product wins.
                        if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradesurchargeswitchtowastetype", dc), true))
                        {
                            if (_collection.WasteTypeId != null)
                            {
                                var addProductFromId = ProductHelper.GetProductFromId(_collection.WasteTypeId.Value, dc);
                                if (addProductFromId != null)
                                {
                                    tranLift.ProductId = addProductFromId.Id;
                                    tranLift.ProductCode = addProductFromId.Code;
                                    tranLift.ProductDescription = addProductFromId.Description;
                                    tranLift.SingleInvoiceType = addProductFromId.SingleInvoiceType;
                                    tranLift.ProductGroupCode = (addProductFromId.ProductType == null ? "" : addProductFromId.ProductType.Code);
                                    tranLift.ProductGroupDesc = (addProductFromId.ProductType == null ? "" : addProductFromId.ProductType.Description);
                                    tranLift.ProductGroupId = addProductFromId.ProductTypeId;
                                }
                            }
                        }

                        // The KG unit is fetched or created with description Tonne and becomes the
                        // overweight unit of sale.
                        var unitKG = UnitOfSaleHelper.GetOrCreateUnitFromCode("KG", "Tonne", user, dc, false);
                        if (unitKG != null)
                        {
                            tranLift.UnitOfSaleCode = unitKG.Code;
                            tranLift.UnitOfSaleDescription = unitKG.Description;
                        }
                    }

                    // HaulSellPrice is copied for every event type that has a contract item.
                    tranLift.HaulSellPrice = contractItem.HaulPrice;

                    // The first non-deleted link for the contract item replaces product, unit,
                    // quantity and prices with those of the link's TradeContractItem. Its
                    // TotalPrice favours UnitPrice over the override, but unless skipPBW the total
                    // is recomputed further down with the override first.
                    var lct = dc.TradeContractItemLinks.Where(a => a.Deleted == false && a.TradeContractItemId == contractItem.Id).FirstOrDefault();
                    if (lct != null)
                    {
                        tranLift.ProductCode = lct.TradeContractItem.Product.Code;
                        tranLift.ProductDescription = lct.TradeContractItem.Product.Description;
                        tranLift.UnitOfSaleCode = lct.TradeContractItem.UnitOfSale.Code;
                        tranLift.UnitOfSaleDescription = lct.TradeContractItem.UnitOfSale.Description;
                        tranLift.Quantity = quantityValue;
                        tranLift.UnitPrice = lct.TradeContractItem.PricePerUnit;
                        tranLift.UnitPriceOverride = (lct.TradeContractItem.OverridePricePerUnit);
                        tranLift.TotalPrice = (tranLift.UnitPrice == null ? tranLift.UnitPriceOverride : tranLift.UnitPrice);
                    }
                    // CH unit price: overweight with agency uses CHPBWRate, overweight without
                    // agency leaves it unset, and other events use ProductPriceCH.
                    if (agencyEnabled && type == Core.Transaction.EventType.BinCompletionOverweight)
                    {
                        tranLift.CHUnitPrice = contractItem.CHPBWRate;
                    }
                    else if (type != Core.Transaction.EventType.BinCompletionOverweight)
                    {
                        tranLift.CHUnitPrice = contractItem.ProductPriceCH;
                    }

                    // A contract with an alternative billing address calls the AddAccountAddress
                    // overload that also takes that address id, after the first address call near
                    // the top.
                    if (transNew.TradeContractId != null)
                    {
                        var tc = dc.TradeContracts.FirstOrDefault(x => x.Id == transNew.TradeContractId);
                        if (tc != null && tc.AlternativeBillingAddressId != null)
                        {
                            AddAccountAddress(transNew, _collection.Account, _collection.AddressId, tc.AlternativeBillingAddressId, dc);
                        }
                    }
                }

                // Single collections take their prices from the first collection price row for the
                // collection, replacing any contract prices set above, unless the caller passed an
                // override price.
                if (type == Core.Transaction.EventType.SingleCollectionCompletion)
                {
                    if (paramaters.OverridePrice == null)
                    {
                        var collectionPrice = dc.CollectionPrices.FirstOrDefault(a => a.CollectionId == _collection.Id);
                        if (collectionPrice != null)
                        {
                            tranLift.UnitPrice = collectionPrice.Price;
                            tranLift.UnitPriceOverride = collectionPrice.OverridePrice;
                            tranLift.CHUnitPrice = collectionPrice.CHPrice;
                        }
                    }
                    else
                    {
                        // The caller's override price wins here; UnitPriceOverride is left as
                        // earlier steps set it.
                        tranLift.UnitPrice = paramaters.OverridePrice;
                    }
                }

                // A caller's CH unit price is applied last and beats every CH price chosen above.
                if (paramaters.OverrideCHUnitPrice != null)
                {
                    tranLift.CHUnitPrice = paramaters.OverrideCHUnitPrice;
                }


                // The CH buy price uses the item Quantity, even for overweight charges that also
                // have a CHQuantity. Example: CH unit price 5 and Quantity 1.5 give 7.5.
                if (tranLift.CHUnitPrice != null && tranLift.Quantity != null)
                {
                    tranLift.CHBuyPrice = (tranLift.CHUnitPrice * tranLift.Quantity);
                }

                // The tip price weight is the item's net weight, else the first non-deleted
                // estimate matching product and waste type for any account. A missing estimate
                // leaves it null and skips the tip price.
                var estimatedNetweight = tranLift.Netweight;
                if (estimatedNetweight == null)
                {
                    estimatedNetweight = (dc.ProductEstimatedWeights.Where(a => a.ProductId == _collection.ProductId && a.WasteTypeId == _collection.WasteTypeId && a.Deleted == false).Select(a => a.EstimatedWeight).FirstOrDefault());
                }
                // A tip price is computed only for single collection and consolidated invoice
                // events with a positive weight.
                if ((type == Core.Transaction.EventType.SingleCollectionCompletion || type == Core.Transaction.EventType.TradeConsolidatedInvoice)
                    &&
                  estimatedNetweight != null && (estimatedNetweight > 0))
                {
                    var outlet = _collection.OutletId == null ? null : OutletHelper.GetOutletFromId(_collection.OutletId.Value, dc);
                    // The price is looked up for an internal account derived from the collection's
                    // outlet, with the waste type passed as the product id and no separate waste
                    // type.
                    var internalAccountId = Modules.Weighbridge.WeighbridgeInternalAccountHelper.GetInternalAccount(outlet, dc);
                    var args = new PriceHelper.ProductPriceArguments();
                    args.ProductId = _collection.WasteTypeId;
                    args.UnitId = _collection.UnitOfSaleId;
                    args.WasteTypeId = null;
                    args.AddressId = _collection.AddressId;
                    args.AccountId = internalAccountId;
                    args.OutletId = tranLift.OutletId;
                    args.ZoneId = tranLift.ZoneId;
                    args.PriceGroupId = null;
                    args.IsSupplierId = null;
                    args.CheckOnlyAccAddValues = true;
                    // Jobs without a round are priced at today's date; a round with no date passes
                    // null.
                    args.JobDate = _collection.Round == null ? DateTime.Today : _collection.Round.Date;

                    var pricing = new PriceHelper().GetProductPrice(args, dc);
                    if (pricing != null && (pricing.PriceAccount != null || pricing.PriceCash != null))
                    {
                        decimal? price = null;

                        // A null CashSale counts as an account sale. Example: PriceAccount 40 and
                        // estimated weight 0.5 give TippPrice 20.
                        if (transNew.CashSale != null && transNew.CashSale == true)
                        {
                            price = pricing.PriceCash;
                        }
                        else
                        {
                            price = pricing.PriceAccount;
                        }

                        if (price != null)
                        {
                            transNew.TippPrice = price * estimatedNetweight;
                        }
                    }
                }

                // Every path except purchase billing gets standard pricing: the override wins over
                // the unit price, and a null quantity makes the total 0. Example: UnitPrice 20, no
                // override, Quantity 3 give TotalPrice 60. A null unit price leaves both null.
                if (!skipPBW)
                {
                    tranLift.ProductPrice = (tranLift.UnitPriceOverride == null ? tranLift.UnitPrice : tranLift.UnitPriceOverride);
                    tranLift.TotalPrice = (tranLift.UnitPriceOverride == null ? tranLift.UnitPrice : tranLift.UnitPriceOverride) * (tranLift.Quantity ?? 0);
                }

                if (type == Core.Transaction.EventType.SingleCollectionCompletion || type == Core.Transaction.EventType.TradeConsolidatedInvoice)
                {
                    // The maximum price check runs after the totals are set, for single collection
                    // and consolidated invoice events.
                    CollectionHelper.CheckMaxPrice(_collection, tranLift, dc);
                }

                // An existing transaction total is kept and this item's total added to it, with a
                // null transaction total counting as 0.
                transNew.TotalPrice = tranLift.TotalPrice + (transNew.TotalPrice ?? 0);
                // The VAT code is derived from the collection's address and product, not from any
                // product swapped onto the item; the rate is taken for the current date.
                tranLift.VatCode = VATCodeHelper.VatCodeExemptChecker(_collection.Address, _collection.Product, null);
                tranLift.VatRate = FinanceHelper.GetVatRate(null, tranLift.VatCode, DateTime.Now.Date, dc);

                //copy across the comments if there is a collection comment
                if (!String.IsNullOrEmpty(tranLift.Notes) && !String.IsNullOrEmpty(_collection.Notes))
                {
                    // Text from the empty price step comes first, and the collection's notes
                    // follow after a comma and space.
                    tranLift.Notes = tranLift.Notes + ", " + _collection.Notes;
                }
                else if (!String.IsNullOrEmpty(_collection.Notes))
                {
                    tranLift.Notes = _collection.Notes;
                }

                // The caller's notes are appended last in the same way, or stand alone when
                // nothing came before.
                if (!String.IsNullOrEmpty(tranLift.Notes) && !String.IsNullOrEmpty(paramaters.OverrideNotes))
                {
                    tranLift.Notes = tranLift.Notes + ", " + paramaters.OverrideNotes;
                }
                else if (!String.IsNullOrEmpty(paramaters.OverrideNotes))
                {
                    tranLift.Notes = paramaters.OverrideNotes;
                }

                // TotalProductPrice is null when either price or quantity is null; for purchase
                // billing it is the PBW rate times the quantity.
                tranLift.TotalProductPrice = tranLift.ProductPrice * tranLift.Quantity;

                // Adding through the transaction's item set also sets tranLift.Transaction, which
                // the analysis string reads below.
                transNew.TransactionItems.Add(tranLift);

                // This save comes before GenerateComponents, whose delete command is keyed on
                // tranLift.Id. Analysis1, set after it, is stored only by a later SubmitChanges on
                // dc.
                dc.SubmitChanges();

                if (tranLift.Transaction.EventTimestamp != null)
                {
                    // Analysis1 joins the event date as yyyyMMdd, account code, collection address
                    // number, product code and unit of sale code with hyphens.
                    tranLift.Analysis1 = String.Format("{0}-{1}-{2}-{3}-{4}", tranLift.Transaction.EventTimestamp.Value.ToString("yyyyMMdd"), tranLift.Transaction.AccountCode, tranLift.Transaction.CollectionAddressNo, tranLift.ProductCode, tranLift.UnitOfSaleCode);
                }

                if (type == Core.Transaction.EventType.SingleCollectionCompletion || type == Core.Transaction.EventType.TradeConsolidatedInvoice)
                {
                    // Components are rebuilt only for single collection and consolidated invoice
                    // events.
                    GenerateComponents(_collection, tranLift, transNew, user, dc);
                }
            }
        }

        /// <summary>
        /// True only when every argument is present, PBWByCompletedBins is true, and the net weight
        /// exceeds PBWAbove times the completed count. Example: 7 against 3 and 2 bins is over,
        /// since 7 &gt; 6; with a count of 0 any positive weight is over.
        /// </summary>
        private static bool IsPBWByCompletedBinsOverWeight(bool? pBWByCompletedBins, decimal? netWeight, decimal? pBWAbove, int completedCount)
        {
            if (netWeight != null && pBWAbove != null && pBWByCompletedBins != null && pBWByCompletedBins.Value == true)
            {
                if (netWeight > (pBWAbove * completedCount))
                {
                    return true;
                }
            }
            return false;
        }

        public static void GenerateComponents(Collection _collection, TransactionItem tranLift, DataBase.Transaction transNew, string user, ZalroniaDataContext dc)
        {
            // The item's existing components are logged as deleted and removed with a raw command,
            // the id going in as a command parameter, so running this again replaces them rather
            // than adding to them.
            LogHelper.Log(Core.LogAction.Delete, "TransactionItemComponents Deleted", null, null, tranLift.Id.ToString(), Core.LogType.TradeCollection, dc);
            dc.ExecuteCommand("Delete From TransactionItemComponent Where TransactionItemId = {0}", new string[] { tranLift.Id.ToString() });
            // The delete is saved before the new components are attached.
            dc.SubmitChanges();

            int? liftWasteTypeId;
            // The confirmed waste type code on the transaction wins over the item's waste type
            // code.
            if (!String.IsNullOrEmpty(transNew.WasteTypeConfCode))
            {
                liftWasteTypeId = ProductHelper.GetProductIdFromCode(transNew.WasteTypeConfCode, dc);
            }
            else
            {
                liftWasteTypeId = ProductHelper.GetProductIdFromCode(tranLift.WasteType, dc);
            }

            decimal? weight = null;
            // Component weight is the item's net weight, else the collection product's estimated
            // weight, else 0 without a product.
            if (tranLift.Netweight != null)
            {
                weight = tranLift.Netweight;
            }
            else
            {
                weight = _collection.Product == null ? 0 : _collection.Product.EstWeight;
            }

            // Components are generated only for a non-zero weight, a resolved waste type with
            // non-deleted product components, a collection address, and units other than SITING
            // and REMOVAL.
            if (weight != 0 && liftWasteTypeId != null
                && dc.ProductComponents.Count(a => a.Deleted == false && a.ProductId == liftWasteTypeId) > 0
                && transNew.AddressId != null
                && tranLift.UnitOfSaleCode != "SITING"
                && tranLift.UnitOfSaleCode != "REMOVAL")
            {
                // The generated components are added to the item and saved by the next
                // SubmitChanges on dc.
                tranLift.TransactionItemComponents.AddRange(TransactionBase.GenerateTransactionItemComponents(liftWasteTypeId, null, transNew.AddressId.Value, tranLift.OutletId, weight.Value, transNew.EventTimestamp, user, dc));
            }
        }


        /// <summary>
        /// Create the transactions for a duty of care charge
        /// </summary>
        /// <param name="transNew"></param>
        /// <param name="ticketId"></param>
        /// <param name="type"></param>
        /// <param name="schType"></param>
        /// <param name="paramaters"></param>
        /// <param name="user"></param>
        /// <param name="dc"></param>
        public static void CreateDutyOfCare(bool updateMode, DataBase.Transaction transNew, long? ticketId, Zalronia.Core.Transaction.EventType type, Zalronia.Core.SingleChargeType schType, TransactionHelper.TransactionParamaters paramaters, string user, ZalroniaDataContext dc)
        {
            // Builds one priced duty of care item on transNew from the DutyofCare record whose id
            // is ticketId. Only the duty of care charge type goes on; any other type returns at
            // once.
            int quantityValue = 1;
            if (schType != Zalronia.Core.SingleChargeType.DutyOfCareCharge)
            {
                return;
            }

            // The record needs a contract with an account; otherwise nothing is written.
            var _docRun = dc.DutyofCares.FirstOrDefault(a => a.Id == ticketId);
            if (_docRun != null && _docRun.TradeContract.AccountId != null)
            {
                // The duty of care id serves as both the collection link and the ticket number,
                // and the event time is its DateFrom.
                transNew.CollectionId = ticketId;
                transNew.TicketNo = ticketId.ToString();
                transNew.TicketCreated = _docRun.Created;
                transNew.TicketCreatedBy = _docRun.CreatedBy;
                transNew.EventTimestamp = _docRun.DateFrom;
                transNew.WebEnabled = _docRun.TradeContract.Account != null ? _docRun.TradeContract.Account.WebEnabled : false;
                transNew.Broker = _docRun.TradeContract.Account != null ? _docRun.TradeContract.Account.Broker : false;
                // The SIC code comes from the contract address, empty when there is no address or
                // no SIC code.
                transNew.SicCode = _docRun.TradeContract.AddressId == null ? "" : (_docRun.TradeContract.Address.SicCodeId != null ? _docRun.TradeContract.Address.SicCode.Code : "");
                // The third-party number starts from the contract and, when blank, is filled from
                // the outlet below.
                transNew.ThirdPartyContractNo = _docRun.TradeContract.ThirdPartyContractNo;
                AddAccountAddress(transNew, _docRun.TradeContract.Account, _docRun.TradeContract.AddressId, dc);
                // Collection address values are passed field by field from the contract address,
                // each empty when the address is missing.
                SetCollectionAddressValues(transNew,
                            _docRun.TradeContract.AddressId,
                            _docRun.TradeContract.Address != null ? _docRun.TradeContract.Address.AddressNo : "",
                            _docRun.TradeContract.Address != null ? _docRun.TradeContract.Address.Name : "",
                            _docRun.TradeContract.Address != null ? _docRun.TradeContract.Address.Line1 : "",
                            _docRun.TradeContract.Address != null ? _docRun.TradeContract.Address.Line2 : "",
                            _docRun.TradeContract.Address != null ? _docRun.TradeContract.Address.Line3 : "",
                            _docRun.TradeContract.Address != null ? _docRun.TradeContract.Address.Town : "",
                            _docRun.TradeContract.Address != null ? _docRun.TradeContract.Address.County : "",
                            _docRun.TradeContract.Address != null ? _docRun.TradeContract.Address.Postcode : "",
                            _docRun.TradeContract.Address != null ? (_docRun.TradeContract.Address.AddressType != null ? _docRun.TradeContract.Address.AddressType.Code : "") : "",
                            _docRun.TradeContract.Address == null ? null : _docRun.TradeContract.Address.AddressTypeId);


                // Quantity is one for duty of care, both here and when set again before pricing.
                TransactionItem tranLift = new TransactionItem
                {
                    TransactionId = transNew.Id,
                    Created = DateTime.Now,
                    CreatedBy = user,
                    Quantity = quantityValue,
                    EventItemTypeId = 0,
                    CreateInvoice = _docRun.TradeContract.Account != null ? _docRun.TradeContract.Account.CreateInvoices : true
                };


                // The DOC product is fetched or created by code and supplies the product and group
                // fields.
                var productDOC = ProductHelper.GetOrCreateProductFromCode("DOC", "Duty of care", "transgenerator", dc);
                if (productDOC != null)
                {
                    tranLift.ProductCode = productDOC.Code;
                    tranLift.ProductDescription = productDOC.Description;
                    tranLift.ProductCapacity = productDOC.Capacity;
                    tranLift.ProductId = productDOC.Id;
                    tranLift.SingleInvoiceType = productDOC.SingleInvoiceType;
                    tranLift.ProductGroupCode = (productDOC.ProductType == null ? "" : productDOC.ProductType.Code);
                    tranLift.ProductGroupDesc = (productDOC.ProductType == null ? "" : productDOC.ProductType.Description);
                    tranLift.ProductGroupId = productDOC.ProductTypeId;
                }

                // The EACH unit is only looked up, not created; without it the unit of sale stays
                // unset.
                var unitEACH = UnitOfSaleHelper.GetUnitOfSaleFromCode("EACH", dc, false);
                if (unitEACH != null)
                {
                    tranLift.UnitOfSaleCode = unitEACH.Code;
                    tranLift.UnitOfSaleDescription = unitEACH.Description;
                }

                // The outlet comes from the run tracker, else from the first non-deleted contract
                // item that has an outlet.
                var outletDocRun = _docRun.DocRunTrackerId == null ? null : _docRun.DocRunTracker.OutletId;
                if (outletDocRun == null)
                {
                    var forCompOutlet = _docRun.TradeContract.TradeContractItems.FirstOrDefault(a => a.Deleted == false && a.OutletId != null);
                    if (forCompOutlet != null)
                    {
                        outletDocRun = forCompOutlet.OutletId;
                    }
                }

                // With an outlet, the company follows the same setting as bin completion: through
                // the outlet when retrievecompanyviaoutletfortrade reads true, else the account's
                // company.
                if (outletDocRun != null)
                {
                    var ZobjAccountCodeOutlet = OutletHelper.GetOutletFromId(outletDocRun.Value, dc);
                    if (ZobjAccountCodeOutlet != null)
                    {
                        tranLift.OutletId = ZobjAccountCodeOutlet.Id;
                        tranLift.Outlet = ZobjAccountCodeOutlet.Name;
                        tranLift.OutletCode = ZobjAccountCodeOutlet.Code;
                        tranLift.OutletType = ZobjAccountCodeOutlet.Type;
                        Company comp = null;
                        bool retrieveCompViaOutlet = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("retrievecompanyviaoutletfortrade", dc), true);
                        if (retrieveCompViaOutlet)
                        {
                            comp = CompanyHelper.GetCompanyFromOutletId(ZobjAccountCodeOutlet.Id, dc);
                        }
                        else if (_docRun.TradeContract != null && _docRun.TradeContract.Account != null)
                        {
                            comp = _docRun.TradeContract.Account.Company;
                        }
                        if (comp != null)
                        {
                            tranLift.CompanyId = comp.Id;
                            tranLift.CompanyCode = comp.CompanyCode;
                        }

                        if (string.IsNullOrWhiteSpace(transNew.ThirdPartyContractNo))
                        {
                            transNew.ThirdPartyContractNo = ZobjAccountCodeOutlet.ThirdPartyContractNo;
                        }
                    }
                }
                else
                {
                    // Without any outlet, the account's company is used directly.
                    if (_docRun.TradeContract != null && _docRun.TradeContract.Account != null && _docRun.TradeContract.Account.Company != null)
                    {
                        tranLift.CompanyId = _docRun.TradeContract.Account.Company.Id;
                        tranLift.CompanyCode = _docRun.TradeContract.Account.Company.CompanyCode;
                    }
                }
                // Period type 'Y' and a missing period type share the short note; other period
                // types add days and daily rate. DateFrom and DateTo are read with .Value, so both
                // must be set.
                if (_docRun.PeriodType != null)
                {
                    if (_docRun.PeriodType.Value == 'Y')
                    {
                        tranLift.Notes = String.Format("Duty of care covers {0} to {1}  for contract {2}", _docRun.DateFrom.Value.ToShortDateString(), _docRun.DateTo.Value.ToShortDateString(), _docRun.TradeContract.ContractNo);

                    }
                    else
                    {
                        tranLift.Notes = String.Format("Duty of care covers {0} to {1}  for contract {2}, days {3}, daily rate {4}", _docRun.DateFrom.Value.ToShortDateString(), _docRun.DateTo.Value.ToShortDateString(), _docRun.TradeContract.ContractNo, _docRun.Days, _docRun.DayRate);
                    }
                }
                else
                {
                    tranLift.Notes = String.Format("Duty of care covers {0} to {1}  for contract {2}", _docRun.DateFrom.Value.ToShortDateString(), _docRun.DateTo.Value.ToShortDateString(), _docRun.TradeContract.ContractNo);
                }
                tranLift.Quantity = quantityValue;
                // The run price is used as product, unit and total price, so with quantity one all
                // three match.
                tranLift.ProductPrice = _docRun.PriceAtRun;
                tranLift.UnitPrice = _docRun.PriceAtRun;
                tranLift.TotalPrice = _docRun.PriceAtRun;
                // The item total is added to any existing transaction total, with a null existing
                // total counting as 0.
                transNew.TotalPrice = tranLift.TotalPrice + (transNew.TotalPrice ?? 0);
                tranLift.VatCode = VATCodeHelper.VatCodeExemptChecker(_docRun.TradeContract.Address, productDOC, null);
                // The VAT rate is taken at the record's Created date, which must be set, rather
                // than at the current date used for bin completion.
                tranLift.VatRate = FinanceHelper.GetVatRate(null, tranLift.VatCode, _docRun.Created.Value, dc);
                tranLift.TotalProductPrice = (tranLift.ProductPrice ?? tranLift.UnitPrice) * tranLift.Quantity;

                // No SubmitChanges is called here; the new item is saved by the next save on dc.
                transNew.TransactionItems.Add(tranLift);
            }
        }

        /// <summary>
        /// Records a trade disposal on the live collection transactions of its round: the tip
        /// outlet and the disposal's ticket reference. The disposal's own transaction is left as
        /// it is.
        /// </summary>
        public static void UpdateLinkedDisposalRecords(int tradeDisposalId, string user, ZalroniaDataContext dc)
        {
            // Nothing happens for an unknown disposal or for one without a round.
            TradeDisposal disposal = dc.TradeDisposals.FirstOrDefault(a => a.Id == tradeDisposalId);
            if (disposal == null || !disposal.RoundId.HasValue)
            {
                return;
            }

            // Every other live transaction of the round is updated; deleted, cancelled and
            // disposal ticket transactions are excluded.
            int disposalEventTypeId = (int)Core.Transaction.EventType.DisposalTicket;
            var transactions = dc.Transactions.Where(t => t.RoundId == disposal.RoundId && t.Deleted == false && t.Cancelled == false && t.EventTypeId != disposalEventTypeId).ToList();
            foreach (DataBase.Transaction transaction in transactions)
            {
                transaction.TipOutletId = disposal.DisposalOutletId;
                // The tip outlet code is null when the disposal has no outlet record.
                transaction.TipOutletCode = disposal.Outlet != null ? disposal.Outlet.Code : null;
                transaction.TippTicketNo = disposal.TicketReference;
                transaction.LastModified = DateTime.Now;
                transaction.LastModifiedBy = user;
            }
            // All updates are saved in one SubmitChanges.
            dc.SubmitChanges();
        }
    }
}
