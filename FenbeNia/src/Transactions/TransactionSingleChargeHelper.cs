/*
 * Builds one charge line onto a transaction header that the caller supplies. A switch on the
 * charge type reads ticketId as the key of one source record: a skip job, material job, permit,
 * trade contract or contract item, RMC job or skip order charge. It copies that record's account,
 * address, vehicle, outlet, zone and sales rep details onto the header and appends at most one
 * TransactionItem, priced either from the caller's overrides or from the record. AddAccountAddress
 * and SetCollectionAddressValues fill the address fields for every branch that finds its record.
 * After the switch, a common tail overwrites the timestamp, notes, vehicle, haulier and site times
 * from paramaters and adds OverridePrice to the header's running total.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;
using Zalronia.Core;
using FenbeNia.Lookups;
using Newtonsoft.Json;
using System.Xml.Serialization;


namespace FenbeNia.Transactions
{
    /// <summary>
    /// Keeps no state of its own. Create works only through its arguments: it writes to the header
    /// passed in and reads and writes through the data context the caller supplies.
    /// </summary>
    public class TransactionSingleChargeHelper : TransactionBase
    {
        /// <summary>
        /// ticketId is read as a different key for each type. It is a skip job id for the Delivery
        /// types and a material job id for the Collection types. It is a permit id for the three
        /// permit types and a trade contract id for AdditionalCharge. It is a trade contract item
        /// id for the TN and NonTN types and an RMC job id for RMCCharge. It is a skip order charge
        /// id for AdditionalChargeRMC and the free-hand tonnage type. The default branch ignores it
        /// and takes everything from paramaters.
        /// </summary>
        public static void Create(bool updateMode, Zalronia.DataBase.Transaction transNew, long? ticketId, Zalronia.Core.Transaction.EventType type, SingleChargeType schType, TransactionHelper.TransactionParamaters paramaters, string user, ZalroniaDataContext dc)
        {
            // Fixed quantity of 1 for the flat-priced items. Permit and PermitExtension take Qty
            // from the permit. AdditionalChargeRMC, TN, NonTN and the tonnage breakdown take
            // quantity from the caller or the contract item instead.
            int dummyQty = 1;

            // Each branch builds at most one item. A missing source record means no item, but the
            // common steps after the switch still run.
            switch (schType)
            {
                // Bills a skip job as a Collection-type item at the caller's flat price. The
                // header is refilled from the job and its order on every call, with no check of
                // the header's Id. Calling this on a transaction that already has a header
                // therefore overwrites those fields.
                case SingleChargeType.Delivery:
                    // SingleOrDefault throws if more than one undeleted job has this id. No match
                    // leaves the transaction without an item for this charge.
                    var skipTicket = dc.SkipJobs.SingleOrDefault(a => a.Id == ticketId && a.Deleted == false);
                    // Inside this block, SkipOrder is read directly. The null checks below guard
                    // only its optional links, such as Account, Outlet, Source, Address, SalesRep
                    // and the schedule chain.
                    if (skipTicket != null)
                    {
                        // The ticket identity is copied as stored: the order and job ids, the
                        // job's number, its creation time and creator, and who ordered it.
                        // ticketId itself becomes SkipTicketId.
                        transNew.SkipOrderId = skipTicket.OrderId;
                        transNew.SkipTicketId = ticketId;
                        transNew.TicketNo = skipTicket.TicketNo;
                        transNew.TicketCreated = skipTicket.Created;
                        transNew.TicketCreatedBy = skipTicket.CreatedBy;
                        transNew.TicketOrderedBy = skipTicket.OrderedBy;
                        // WebEnabled and Broker default to false when the order has no account.
                        transNew.WebEnabled = skipTicket.SkipOrder.Account != null ? skipTicket.SkipOrder.Account.WebEnabled : false;
                        transNew.Broker = skipTicket.SkipOrder.Account != null ? skipTicket.SkipOrder.Account.Broker : false;

                        // A number made only of spaces counts as blank here because
                        // IsNullOrWhiteSpace is used. The customer order number and vehicle
                        // override checks further down use IsNullOrEmpty, where a single space
                        // would win.
                        if (!String.IsNullOrWhiteSpace(skipTicket.SkipOrder.ThirdPartyContractNo))
                        {
                            transNew.ThirdPartyContractNo = skipTicket.SkipOrder.ThirdPartyContractNo;
                        }
                        else
                        {
                            // The order's third-party number wins unless blank. Otherwise the
                            // outlet's, or empty when there is no outlet.
                            transNew.ThirdPartyContractNo = skipTicket.SkipOrder.Outlet != null ? skipTicket.SkipOrder.Outlet.ThirdPartyContractNo : "";
                        }

                        if (skipTicket.SkipOrder.Account != null && skipTicket.SkipOrder.Account.AccountManager != null)
                        {
                            // Set only when both account and manager exist; otherwise the header
                            // keeps its previous values.
                            transNew.AccountManagerCode = skipTicket.SkipOrder.Account.AccountManager.Code;
                            transNew.AccountManagerName = skipTicket.SkipOrder.Account.AccountManager.Name;
                        }

                        // The ticket's customer order number wins unless null or empty; otherwise
                        // the order's.
                        transNew.CustomerOrderNo = !String.IsNullOrEmpty(skipTicket.CustOrderNo) ? skipTicket.CustOrderNo : skipTicket.SkipOrder.CustOrderNo;

                        // Source code and description are written only when the order has a Source
                        // row. Otherwise they keep whatever the header already held.
                        if (skipTicket.SkipOrder.Source != null)
                        {
                            transNew.SourceCode = skipTicket.SkipOrder.Source.Code;
                            transNew.SourceDescription = skipTicket.SkipOrder.Source.Description;
                        }

                        // The order's account may be null here. The order's AddressId and the same
                        // data context go with it.
                        AddAccountAddress(transNew, skipTicket.SkipOrder.Account, skipTicket.SkipOrder.AddressId, dc);

                        // For order-based charges, DeliveryAddressLine4 goes in the position the
                        // permit and contract branches fill with Town, and the county is always
                        // passed empty. The address type code is empty, and its id null, when the
                        // order has no linked Address row.
                        SetCollectionAddressValues(transNew, skipTicket.SkipOrder.AddressId, skipTicket.SkipOrder.DeliveryAddressNo,
                            skipTicket.SkipOrder.DeliveryAddressName, skipTicket.SkipOrder.DeliveryAddressLine1, skipTicket.SkipOrder.DeliveryAddressLine2,
                            skipTicket.SkipOrder.DeliveryAddressLine3, skipTicket.SkipOrder.DeliveryAddressLine4, "",
                            skipTicket.SkipOrder.DeliveryAddressPostcode, skipTicket.SkipOrder.Address != null ? skipTicket.SkipOrder.Address.AddressType != null ? skipTicket.SkipOrder.Address.AddressType.Code : "" : "",
                            skipTicket.SkipOrder.Address == null ? (int?)null : skipTicket.SkipOrder.Address.AddressTypeId);

                        // Copied only when the order links an Address row. AddressReportGroupId
                        // comes straight from that row, while the group's code and description
                        // fall back to empty when the group row is missing.
                        if (skipTicket.SkipOrder.Address != null)
                        {
                            transNew.AddressReportGroupId = skipTicket.SkipOrder.Address.AddressReportGroupId;
                            transNew.AddressReportGroupCode = skipTicket.SkipOrder.Address.AddressReportGroup != null ? skipTicket.SkipOrder.Address.AddressReportGroup.Code : "";
                            transNew.AddressReportGroupDescription = skipTicket.SkipOrder.Address.AddressReportGroup != null ? skipTicket.SkipOrder.Address.AddressReportGroup.Description : "";
                        }

                        // Signature2 and its signer go to the employee fields; Signature1 goes to
                        // the other-party fields.
                        transNew.FromEmployeeSignature = skipTicket.Signature2;
                        transNew.FromEmployeeSignatureSignedBy = skipTicket.Signature2SignedBy;
                        transNew.FromOtherSignature = skipTicket.Signature1;
                        transNew.FromOtherSignatureSignedBy = skipTicket.Signature1SignedBy;



                        // A vehicle override on the ticket wins. Otherwise the scheduled vehicle.
                        // With neither, the vehicle fields keep their previous values.
                        if (!String.IsNullOrEmpty(skipTicket.VehicleOverride))
                        {
                            // VehicleReg stores the override text whatever the id lookup returns.
                            transNew.VehicleId = VehicleHelper.GetVehicleIdFromCode(skipTicket.VehicleOverride, dc);
                            transNew.VehicleReg = skipTicket.VehicleOverride;
                        }
                        else if (skipTicket.VehicleScheduleId != null)
                        {
                            // The scheduled vehicle's id is found by passing its registration
                            // through the same helper used for the override. The material and RMC
                            // branches take Vehicle.Id from the navigation instead.
                            transNew.VehicleId = VehicleHelper.GetVehicleIdFromCode(skipTicket.VehicleSchedule.Vehicle.Registration, dc);
                            transNew.VehicleReg = skipTicket.VehicleSchedule.Vehicle.Registration;
                        }

                        // Driver precedence is the handheld actual, then the ticket driver, then
                        // the scheduled vehicle's default driver. Empty strings fall through.
                        if (!String.IsNullOrEmpty(skipTicket.DriverHandheldActual))
                        {
                            transNew.VehicleDriver = skipTicket.DriverHandheldActual;
                        }
                        else if (!String.IsNullOrEmpty(skipTicket.Driver))
                        {
                            transNew.VehicleDriver = skipTicket.Driver;
                        }
                        else if (skipTicket.VehicleScheduleId != null)
                        {
                            // Empty when the scheduled vehicle has no default driver.
                            transNew.VehicleDriver = skipTicket.VehicleSchedule.Vehicle.DefaultDriverId == null ? "" : skipTicket.VehicleSchedule.Vehicle.Driver.Name;
                        }

                        // CarrierId is empty when there is no schedule or no vehicle.
                        transNew.CarrierId = skipTicket.VehicleSchedule != null ? skipTicket.VehicleSchedule.Vehicle != null ? skipTicket.VehicleSchedule.Vehicle.CarrierId : "" : "";

                        // Cash sale is read from the order itself. AdditionalCharge, the TN and
                        // NonTN types and the default branch read the account's CashSalesAc flag
                        // instead.
                        transNew.CashSale = skipTicket.SkipOrder.CashSale;


                        // TransactionId is copied from the header as it stands now. For a header
                        // that has not been inserted, that is 0. The item is also attached through
                        // the header's TransactionItems collection at the end of the block.
                        TransactionItem transItem = new TransactionItem()
                        {
                            TransactionId = transNew.Id,
                            Created = DateTime.Now,
                            CreatedBy = user,
                            Quantity = dummyQty,
                            EventItemTypeId = (int)Zalronia.Core.Transaction.EventItemType.Collection,
                        };

                        // CreateInvoice defaults to true when the order has no account.
                        transItem.CreateInvoice = skipTicket.SkipOrder.Account != null ? skipTicket.SkipOrder.Account.CreateInvoices : true;

                        // The company lookup is keyed on the order's OutletId, which may be null.
                        // What the helper returns then decides whether CompanyId and CompanyCode
                        // are set; a null result leaves both unset.
                        if (skipTicket.SkipOrder != null)
                        {
                            // The company comes from the order's outlet and is left unset when
                            // none is found.
                            var company = CompanyHelper.GetCompanyFromOutletId(skipTicket.SkipOrder.OutletId, dc);
                            if (company != null)
                            {
                                transItem.CompanyId = company.Id;
                                transItem.CompanyCode = company.CompanyCode;
                            }
                        }

                        // Product precedence: the product with code JOURN when it exists.
                        // Otherwise the ticket's cancellation product when one is set. Otherwise
                        // the ticket's own product. While JOURN exists, neither of the other two
                        // is ever used.
                        var product = ProductHelper.GetProductFromCode("JOURN", dc);
                        if (product == null && skipTicket.CancellationProductId != null)
                        {
                            // The job holds only the cancellation product's id, so the row is
                            // fetched by id. If that fetch returns null, product stays null. The
                            // ticket's own product is not tried, because the else branch is
                            // skipped once CancellationProductId is set.
                            product = ProductHelper.GetProductFromId(skipTicket.CancellationProductId.Value, dc);
                        }
                        else if (product == null)
                        {
                            if (skipTicket.Product != null)
                            {
                                product = skipTicket.Product;
                            }
                        }


                        // With no product from any source, ProductId, code, description, capacity,
                        // SingleInvoiceType and the group fields all stay unset. The VAT check
                        // below then receives a null product.
                        if (product != null)
                        {
                            transItem.ProductId = product.Id;
                            transItem.ProductCode = product.Code;
                            transItem.ProductDescription = product.Description;
                            transItem.ProductCapacity = product.Capacity;
                            transItem.SingleInvoiceType = product.SingleInvoiceType;
                            // Group fields are copied only when the product has a loaded type.
                            // ProductGroupId takes the type row's Id here, while the material and
                            // RMC branches copy ProductTypeId from the product even when the type
                            // row is absent.
                            if (product.ProductType != null)
                            {
                                transItem.ProductGroupCode = product.ProductType.Code;
                                transItem.ProductGroupDesc = product.ProductType.Description;
                                transItem.ProductGroupId = product.ProductType.Id;
                            }

                        }


                        // Guarded on OutletId. The Outlet, Location and ActivityCode navigations
                        // supply the codes and descriptions.
                        if (skipTicket.SkipOrder.OutletId != null)
                        {
                            transItem.OutletId = skipTicket.SkipOrder.OutletId;
                            transItem.OutletCode = skipTicket.SkipOrder.Outlet.Code;
                            transItem.Outlet = skipTicket.SkipOrder.Outlet.Name;
                            transItem.LocationId = skipTicket.SkipOrder.Outlet.LocationId;
                            // Location and activity codes and descriptions fall back to empty
                            // strings when their rows are missing. LocationId and ActivityId are
                            // still copied from the outlet as stored, null included.
                            transItem.LocationCode = skipTicket.SkipOrder.Outlet.Location != null ? skipTicket.SkipOrder.Outlet.Location.Code : "";
                            transItem.LocationDescription = skipTicket.SkipOrder.Outlet.Location != null ? skipTicket.SkipOrder.Outlet.Location.Description : "";
                            transItem.ActivityId = skipTicket.SkipOrder.Outlet.ActivityId;
                            transItem.ActivityCode = skipTicket.SkipOrder.Outlet.ActivityCode != null ? skipTicket.SkipOrder.Outlet.ActivityCode.Code : "";
                            transItem.ActivityDescription = skipTicket.SkipOrder.Outlet.ActivityCode != null ? skipTicket.SkipOrder.Outlet.ActivityCode.Description : "";
                        }

                        // Fetches or creates the EACH unit; when it returns null, the unit fields
                        // stay unset.
                        var unitPPU = UnitOfSaleHelper.GetOrCreateUnitFromCode("EACH", "Each", user, dc, false);
                        if (unitPPU != null)
                        {
                            transItem.UnitOfSaleCode = unitPPU.Code;
                            transItem.UnitOfSaleDescription = unitPPU.Description;
                        }

                        // AreaId is copied as is. Only when it is set is the AreaCode navigation
                        // read for the code and description beside it.
                        transItem.AreaId = skipTicket.SkipOrder.AreaId;
                        // Area and zone codes are empty when their ids are null.
                        transItem.AreaCode = skipTicket.SkipOrder.AreaId == null ? "" : skipTicket.SkipOrder.AreaCode.Code;
                        transItem.AreaDescription = skipTicket.SkipOrder.AreaId == null ? "" : skipTicket.SkipOrder.AreaCode.Description;
                        transItem.ZoneId = skipTicket.SkipOrder.ZoneId;
                        transItem.ZoneCode = skipTicket.SkipOrder.ZoneId == null ? "" : skipTicket.SkipOrder.Zone.Code;
                        transItem.ZoneDescription = skipTicket.SkipOrder.ZoneId == null ? "" : skipTicket.SkipOrder.Zone.Description;

                        // The sales rep goes on the header, not the item. RepId is copied even
                        // when the SalesRep row is missing, in which case code and name become
                        // empty strings.
                        transNew.SalesRepId = skipTicket.SkipOrder.RepId;
                        transNew.SalesRepCode = skipTicket.SkipOrder.SalesRep != null ? skipTicket.SkipOrder.SalesRep.Code : "";
                        transNew.SalesRepName = skipTicket.SkipOrder.SalesRep != null ? skipTicket.SkipOrder.SalesRep.Name : "";

                        // Quantity 1, with product, unit and total price all equal to
                        // OverridePrice.
                        transItem.ProductPrice = paramaters.OverridePrice;
                        transItem.UnitPrice = paramaters.OverridePrice;
                        transItem.TotalPrice = paramaters.OverridePrice;
                        // The VAT code depends on the order's address and the chosen product. The
                        // rate is looked up for today's date, not for OverrideEventTimestamp. A
                        // back-dated charge therefore gets the current rate.
                        transItem.VatCode = VATCodeHelper.VatCodeExemptChecker(skipTicket.SkipOrder.Address, product, null);
                        transItem.VatRate = FinanceHelper.GetVatRate(null, transItem.VatCode, DateTime.Now.Date, dc);


                        // Notes combine the charge type name with the caller's notes. Example:
                        // type Delivery and notes "late" give "Delivery : late".
                        transItem.Notes = String.Format("{0} : {1}", schType.ToString(), paramaters.OverrideNotes);
                        // InvoiceNotes is passed through exactly as the caller gave it, null
                        // included. Only Notes gets the charge type prefix.
                        transItem.InvoiceNotes = paramaters.InvoiceItemNotes;

                        // Falls back to UnitPrice when ProductPrice is null. Example:
                        // OverridePrice 75.00 with quantity 1 gives 75.00.
                        transItem.TotalProductPrice = (transItem.ProductPrice ?? transItem.UnitPrice) * transItem.Quantity;
                        // The item is attached through the header's navigation collection rather
                        // than being added to dc directly. It therefore travels with the header
                        // object the caller holds.
                        transNew.TransactionItems.Add(transItem);
                    }
                    break;
                // Differs from Delivery: the product is the ticket's own, with no JOURN lookup.
                // The item uses the Default event type. ProductPrice is left unset, so totals fall
                // back to UnitPrice.
                case SingleChargeType.DeliverySelfContain:
                    // Same job lookup as Delivery. Unlike Delivery, the header copy below is
                    // guarded by the header's Id, so repeated calls on one saved transaction only
                    // add items.
                    var skipTicketSelf = dc.SkipJobs.SingleOrDefault(a => a.Id == ticketId && a.Deleted == false);
                    if (skipTicketSelf != null)
                    {
                        // An Id of 0 means the header has not been inserted yet, so header fields
                        // are copied only the first time. Adding a self-contained charge to a
                        // transaction that already has an Id keeps its existing header and only
                        // appends the new item below.
                        if (transNew.Id == 0)
                        {
                            transNew.SkipOrderId = skipTicketSelf.OrderId;
                            transNew.SkipTicketId = ticketId;
                            transNew.TicketNo = skipTicketSelf.TicketNo;
                            transNew.TicketCreated = skipTicketSelf.Created;
                            transNew.TicketCreatedBy = skipTicketSelf.CreatedBy;
                            transNew.TicketOrderedBy = skipTicketSelf.OrderedBy;
                            transNew.WebEnabled = skipTicketSelf.SkipOrder.Account != null ? skipTicketSelf.SkipOrder.Account.WebEnabled : false;
                            transNew.Broker = skipTicketSelf.SkipOrder.Account != null ? skipTicketSelf.SkipOrder.Account.Broker : false;

                            if (!String.IsNullOrWhiteSpace(skipTicketSelf.SkipOrder.ThirdPartyContractNo))
                            {
                                transNew.ThirdPartyContractNo = skipTicketSelf.SkipOrder.ThirdPartyContractNo;
                            }
                            else
                            {
                                transNew.ThirdPartyContractNo = skipTicketSelf.SkipOrder.Outlet != null ? skipTicketSelf.SkipOrder.Outlet.ThirdPartyContractNo : "";
                            }

                            if (skipTicketSelf.SkipOrder.Account != null && skipTicketSelf.SkipOrder.Account.AccountManager != null)
                            {
                                transNew.AccountManagerCode = skipTicketSelf.SkipOrder.Account.AccountManager.Code;
                                transNew.AccountManagerName = skipTicketSelf.SkipOrder.Account.AccountManager.Name;
                            }

                            transNew.CustomerOrderNo = !String.IsNullOrEmpty(skipTicketSelf.CustOrderNo) ? skipTicketSelf.CustOrderNo : skipTicketSelf.SkipOrder.CustOrderNo;

                            if (skipTicketSelf.SkipOrder.Source != null)
                            {
                                transNew.SourceCode = skipTicketSelf.SkipOrder.Source.Code;
                                transNew.SourceDescription = skipTicketSelf.SkipOrder.Source.Description;
                            }

                            AddAccountAddress(transNew, skipTicketSelf.SkipOrder.Account, skipTicketSelf.SkipOrder.AddressId, dc);

                            SetCollectionAddressValues(transNew, skipTicketSelf.SkipOrder.AddressId, skipTicketSelf.SkipOrder.DeliveryAddressNo,
                            skipTicketSelf.SkipOrder.DeliveryAddressName, skipTicketSelf.SkipOrder.DeliveryAddressLine1, skipTicketSelf.SkipOrder.DeliveryAddressLine2,
                            skipTicketSelf.SkipOrder.DeliveryAddressLine3, skipTicketSelf.SkipOrder.DeliveryAddressLine4, "",
                            skipTicketSelf.SkipOrder.DeliveryAddressPostcode, skipTicketSelf.SkipOrder.Address != null ? skipTicketSelf.SkipOrder.Address.AddressType != null ? skipTicketSelf.SkipOrder.Address.AddressType.Code : "" : "",
                            skipTicketSelf.SkipOrder.Address == null ? (int?)null : skipTicketSelf.SkipOrder.Address.AddressTypeId);

                            if (skipTicketSelf.SkipOrder.Address != null)
                            {
                                transNew.AddressReportGroupId = skipTicketSelf.SkipOrder.Address.AddressReportGroupId;
                                transNew.AddressReportGroupCode = skipTicketSelf.SkipOrder.Address.AddressReportGroup != null ? skipTicketSelf.SkipOrder.Address.AddressReportGroup.Code : "";
                                transNew.AddressReportGroupDescription = skipTicketSelf.SkipOrder.Address.AddressReportGroup != null ? skipTicketSelf.SkipOrder.Address.AddressReportGroup.Description : "";
                            }

                            transNew.FromEmployeeSignature = skipTicketSelf.Signature2;
                            transNew.FromEmployeeSignatureSignedBy = skipTicketSelf.Signature2SignedBy;
                            transNew.FromOtherSignature = skipTicketSelf.Signature1;
                            transNew.FromOtherSignatureSignedBy = skipTicketSelf.Signature1SignedBy;

                            if (!String.IsNullOrEmpty(skipTicketSelf.VehicleOverride))
                            {
                                transNew.VehicleId = VehicleHelper.GetVehicleIdFromCode(skipTicketSelf.VehicleOverride, dc);
                                transNew.VehicleReg = skipTicketSelf.VehicleOverride;
                            }
                            else if (skipTicketSelf.VehicleScheduleId != null)
                            {
                                transNew.VehicleId = VehicleHelper.GetVehicleIdFromCode(skipTicketSelf.VehicleSchedule.Vehicle.Registration, dc);
                                transNew.VehicleReg = skipTicketSelf.VehicleSchedule.Vehicle.Registration;
                            }

                            if (!String.IsNullOrEmpty(skipTicketSelf.DriverHandheldActual))
                            {
                                transNew.VehicleDriver = skipTicketSelf.DriverHandheldActual;
                            }
                            else if (!String.IsNullOrEmpty(skipTicketSelf.Driver))
                            {
                                transNew.VehicleDriver = skipTicketSelf.Driver;
                            }
                            else if (skipTicketSelf.VehicleScheduleId != null)
                            {
                                transNew.VehicleDriver = skipTicketSelf.VehicleSchedule.Vehicle.DefaultDriverId == null ? "" : skipTicketSelf.VehicleSchedule.Vehicle.Driver.Name;
                            }

                            transNew.CarrierId = skipTicketSelf.VehicleSchedule != null ? skipTicketSelf.VehicleSchedule.Vehicle != null ? skipTicketSelf.VehicleSchedule.Vehicle.CarrierId : "" : "";

                            transNew.CashSale = skipTicketSelf.SkipOrder.CashSale;
                        }

                        // The item is added whether or not the header was filled just above.
                        TransactionItem transItem = new TransactionItem()
                        {
                            TransactionId = transNew.Id,
                            Created = DateTime.Now,
                            CreatedBy = user,
                            Quantity = dummyQty,
                            EventItemTypeId = (int)Zalronia.Core.Transaction.EventItemType.Default,
                        };

                        // CreateInvoice and every item field below are read from the job on every
                        // call, even when the header block above was skipped.
                        transItem.CreateInvoice = skipTicketSelf.SkipOrder.Account != null ? skipTicketSelf.SkipOrder.Account.CreateInvoices : true;

                        if (skipTicketSelf.SkipOrder != null)
                        {
                            var company = CompanyHelper.GetCompanyFromOutletId(skipTicketSelf.SkipOrder.OutletId, dc);
                            if (company != null)
                            {
                                transItem.CompanyId = company.Id;
                                transItem.CompanyCode = company.CompanyCode;
                            }
                        }

                        // There is no JOURN or cancellation fallback here. When the ticket has no
                        // product, the product fields stay unset and the VAT check receives null.
                        if (skipTicketSelf.Product != null)
                        {
                            transItem.ProductId = skipTicketSelf.Product.Id;
                            transItem.ProductCode = skipTicketSelf.Product.Code;
                            transItem.ProductDescription = skipTicketSelf.Product.Description;
                            transItem.ProductCapacity = skipTicketSelf.Product.Capacity;
                            transItem.SingleInvoiceType = skipTicketSelf.Product.SingleInvoiceType;
                            if (skipTicketSelf.Product.ProductType != null)
                            {
                                transItem.ProductGroupCode = skipTicketSelf.Product.ProductType.Code;
                                transItem.ProductGroupDesc = skipTicketSelf.Product.ProductType.Description;
                                transItem.ProductGroupId = skipTicketSelf.Product.ProductType.Id;
                            }
                        }

                        // Guarded on the Outlet object itself rather than on OutletId.
                        if (skipTicketSelf.SkipOrder.Outlet != null)
                        {
                            transItem.OutletId = skipTicketSelf.SkipOrder.OutletId;
                            transItem.OutletCode = skipTicketSelf.SkipOrder.Outlet.Code;
                            transItem.Outlet = skipTicketSelf.SkipOrder.Outlet.Name;
                            transItem.LocationId = skipTicketSelf.SkipOrder.Outlet.LocationId;
                            transItem.LocationCode = skipTicketSelf.SkipOrder.Outlet.Location != null ? skipTicketSelf.SkipOrder.Outlet.Location.Code : "";
                            transItem.LocationDescription = skipTicketSelf.SkipOrder.Outlet.Location != null ? skipTicketSelf.SkipOrder.Outlet.Location.Description : "";
                            transItem.ActivityId = skipTicketSelf.SkipOrder.Outlet.ActivityId;
                            transItem.ActivityCode = skipTicketSelf.SkipOrder.Outlet.ActivityCode != null ? skipTicketSelf.SkipOrder.Outlet.ActivityCode.Code : "";
                            transItem.ActivityDescription = skipTicketSelf.SkipOrder.Outlet.ActivityCode != null ? skipTicketSelf.SkipOrder.Outlet.ActivityCode.Description : "";
                        }

                        var unitPPU2 = UnitOfSaleHelper.GetOrCreateUnitFromCode("EACH", "Each", user, dc, false);
                        if (unitPPU2 != null)
                        {
                            transItem.UnitOfSaleCode = unitPPU2.Code;
                            transItem.UnitOfSaleDescription = unitPPU2.Description;
                        }

                        transItem.AreaId = skipTicketSelf.SkipOrder.AreaId;
                        transItem.AreaCode = skipTicketSelf.SkipOrder.AreaId == null ? "" : skipTicketSelf.SkipOrder.AreaCode.Code;
                        transItem.AreaDescription = skipTicketSelf.SkipOrder.AreaId == null ? "" : skipTicketSelf.SkipOrder.AreaCode.Description;
                        transItem.ZoneId = skipTicketSelf.SkipOrder.ZoneId;
                        transItem.ZoneCode = skipTicketSelf.SkipOrder.ZoneId == null ? "" : skipTicketSelf.SkipOrder.Zone.Code;
                        transItem.ZoneDescription = skipTicketSelf.SkipOrder.ZoneId == null ? "" : skipTicketSelf.SkipOrder.Zone.Description;

                        // These header sales rep fields are written on every call, even when the
                        // Id check skipped the rest of the header. A later self-contained charge
                        // on a saved transaction therefore replaces the sales rep set by an
                        // earlier one.
                        transNew.SalesRepId = skipTicketSelf.SkipOrder.RepId;
                        transNew.SalesRepCode = skipTicketSelf.SkipOrder.SalesRep != null ? skipTicketSelf.SkipOrder.SalesRep.Code : "";
                        transNew.SalesRepName = skipTicketSelf.SkipOrder.SalesRep != null ? skipTicketSelf.SkipOrder.SalesRep.Name : "";

                        // Example: OverridePrice 60.00 with quantity 1 gives TotalProductPrice
                        // 60.00 through the UnitPrice fallback.
                        transItem.UnitPrice = paramaters.OverridePrice;
                        transItem.TotalPrice = paramaters.OverridePrice;
                        // The exemption check takes the order's Address row and the ticket's own
                        // product. Every branch in this method passes null as the third argument.
                        transItem.VatCode = VATCodeHelper.VatCodeExemptChecker(skipTicketSelf.SkipOrder.Address, skipTicketSelf.Product, null);
                        // The rate is looked up by VAT code and today's date. As in every branch,
                        // the first argument is null.
                        transItem.VatRate = FinanceHelper.GetVatRate(null, transItem.VatCode, DateTime.Now.Date, dc);

                        transItem.Notes = String.Format("{0} : {1}", schType.ToString(), paramaters.OverrideNotes);
                        transItem.InvoiceNotes = paramaters.InvoiceItemNotes;
                        transItem.TotalProductPrice = (transItem.ProductPrice ?? transItem.UnitPrice) * transItem.Quantity;
                        transNew.TransactionItems.Add(transItem);

                    }
                    break;
                // A material ticket charge. The header is filled only while the transaction is
                // unsaved; an item is added only when the job has an undeleted item.
                case SingleChargeType.CollectionSelfContain:
                    // Material jobs are matched like skip jobs: undeleted, with this exact id, and
                    // with SingleOrDefault, which throws if two undeleted jobs share the id.
                    var materialTicketSelf = dc.MaterialJobs.SingleOrDefault(a => a.Id == ticketId && a.Deleted == false);
                    if (materialTicketSelf != null)
                    {
                        if (transNew.Id == 0)
                        {
                            // Material jobs copy fewer header fields than skip jobs. No
                            // TicketOrderedBy, signatures, carrier or customer order number are
                            // written, so those keep any earlier value.
                            transNew.MaterialOrderId = materialTicketSelf.MaterialOrderId;
                            transNew.MaterialTicketId = ticketId;
                            transNew.TicketNo = materialTicketSelf.TicketNo;
                            transNew.TicketCreated = materialTicketSelf.Created;
                            transNew.TicketCreatedBy = materialTicketSelf.CreatedBy;


                            transNew.CashSale = materialTicketSelf.MaterialOrder.CashSale;

                            if (!String.IsNullOrWhiteSpace(materialTicketSelf.MaterialOrder.ThirdPartyContractNo))
                            {
                                transNew.ThirdPartyContractNo = materialTicketSelf.MaterialOrder.ThirdPartyContractNo;
                            }
                            else
                            {
                                // The fallback contract number comes from the job's outlet, not
                                // the order's.
                                transNew.ThirdPartyContractNo = materialTicketSelf.Outlet != null ? materialTicketSelf.Outlet.ThirdPartyContractNo : "";
                            }

                            // WebEnabled and Broker are set only when there is an account. Without
                            // one they keep the header's earlier values rather than being set to
                            // false as in CollectionCharge.
                            if (materialTicketSelf.MaterialOrder.Account != null)
                            {
                                transNew.WebEnabled = materialTicketSelf.MaterialOrder.Account.WebEnabled;
                                transNew.Broker = materialTicketSelf.MaterialOrder.Account.Broker;
                                if (materialTicketSelf.MaterialOrder.Account != null && materialTicketSelf.MaterialOrder.Account.AccountManager != null)
                                {
                                    transNew.AccountManagerCode = materialTicketSelf.MaterialOrder.Account.AccountManager.Code;
                                    transNew.AccountManagerName = materialTicketSelf.MaterialOrder.Account.AccountManager.Name;
                                }
                            }

                            if (materialTicketSelf.MaterialOrder.Source != null)
                            {
                                transNew.SourceCode = materialTicketSelf.MaterialOrder.Source.Code;
                                transNew.SourceDescription = materialTicketSelf.MaterialOrder.Source.Description;
                            }

                            AddAccountAddress(transNew, materialTicketSelf.MaterialOrder.Account, materialTicketSelf.MaterialOrder.AddressId, dc);

                            // The address type code uses a single combined null test on Address
                            // and AddressType. The result is the same as the nested form in the
                            // skip branches: the type's code, or empty.
                            SetCollectionAddressValues(transNew, materialTicketSelf.MaterialOrder.AddressId, materialTicketSelf.MaterialOrder.DeliveryAddressNo,
                            materialTicketSelf.MaterialOrder.DeliveryAddressName, materialTicketSelf.MaterialOrder.DeliveryAddressLine1, materialTicketSelf.MaterialOrder.DeliveryAddressLine2,
                            materialTicketSelf.MaterialOrder.DeliveryAddressLine3, materialTicketSelf.MaterialOrder.DeliveryAddressLine4, "",
                            materialTicketSelf.MaterialOrder.DeliveryAddressPostcode, materialTicketSelf.MaterialOrder.Address != null && materialTicketSelf.MaterialOrder.Address.AddressType != null ? materialTicketSelf.MaterialOrder.Address.AddressType.Code : "",
                            materialTicketSelf.MaterialOrder.Address == null ? (int?)null : materialTicketSelf.MaterialOrder.Address.AddressTypeId);

                            if (materialTicketSelf.MaterialOrder.Address != null)
                            {
                                transNew.AddressReportGroupId = materialTicketSelf.MaterialOrder.Address.AddressReportGroupId;
                                transNew.AddressReportGroupCode = materialTicketSelf.MaterialOrder.Address.AddressReportGroup != null ? materialTicketSelf.MaterialOrder.Address.AddressReportGroup.Code : "";
                                transNew.AddressReportGroupDescription = materialTicketSelf.MaterialOrder.Address.AddressReportGroup != null ? materialTicketSelf.MaterialOrder.Address.AddressReportGroup.Description : "";
                            }

                            // A vehicle code on the job wins. Otherwise the scheduled vehicle's id
                            // is taken directly. With neither, VehicleReg is empty and VehicleId
                            // keeps its previous value.
                            if (!String.IsNullOrEmpty(materialTicketSelf.Vehicle))
                            {
                                // The job's Vehicle text serves both as the lookup code for the id
                                // and as the stored registration.
                                transNew.VehicleId = VehicleHelper.GetVehicleIdFromCode(materialTicketSelf.Vehicle, dc);
                                transNew.VehicleReg = materialTicketSelf.Vehicle;
                            }
                            else if (materialTicketSelf.VehicleScheduleId != null)
                            {
                                // The scheduled vehicle's Id is taken straight from the
                                // navigation, with no lookup by registration as in the skip
                                // branches.
                                transNew.VehicleId = materialTicketSelf.VehicleSchedule.Vehicle.Id;
                                transNew.VehicleReg = materialTicketSelf.VehicleSchedule.Vehicle.Registration;
                            }
                            else
                            {
                                transNew.VehicleReg = "";
                            }

                            // The job's driver is used whenever it is non-null, even if empty.
                            // Otherwise the scheduled vehicle's driver name, else empty.
                            transNew.VehicleDriver = materialTicketSelf.Driver != null ? materialTicketSelf.Driver : (materialTicketSelf.VehicleSchedule != null && materialTicketSelf.VehicleSchedule.Vehicle != null && materialTicketSelf.VehicleSchedule.Vehicle.Driver != null) ? materialTicketSelf.VehicleSchedule.Vehicle.Driver.Name : "";
                        }

                        // Only the first undeleted job item is billed. With none, the header may
                        // already be filled, but no item is added.
                        var materialJobItem = materialTicketSelf.MaterialJobItems.FirstOrDefault(a => a.Deleted == false);
                        if (materialJobItem != null)
                        {
                            // This item is typed Default, while CollectionCharge marks the
                            // matching item as Collection.
                            TransactionItem transItem = new TransactionItem()
                            {
                                EventItemTypeId = (int)Zalronia.Core.Transaction.EventItemType.Default,
                                TransactionId = transNew.Id,
                                Created = DateTime.Now,
                                CreatedBy = user,
                                Quantity = dummyQty,
                            };

                            transItem.CreateInvoice = materialTicketSelf.MaterialOrder.Account != null ? materialTicketSelf.MaterialOrder.Account.CreateInvoices : true;

                            // The company comes from the order item's outlet; no order item means
                            // no company.
                            if (materialJobItem.MaterialOrderItem != null)
                            {
                                var company = CompanyHelper.GetCompanyFromOutletId(materialJobItem.MaterialOrderItem.OutletId, dc);
                                if (company != null)
                                {
                                    transItem.CompanyId = company.Id;
                                    transItem.CompanyCode = company.CompanyCode;
                                }
                            }

                            // The product is the job item's own, with no JOURN lookup.
                            if (materialJobItem.Product != null)
                            {
                                transItem.ProductCode = materialJobItem.Product.Code;
                                transItem.ProductDescription = materialJobItem.Product.Description;
                                transItem.ProductCapacity = materialJobItem.Product.Capacity;
                                transItem.ProductId = materialJobItem.Product.Id;
                                transItem.SingleInvoiceType = materialJobItem.Product.SingleInvoiceType;
                                transItem.ProductGroupCode = materialJobItem.Product.ProductType != null ? materialJobItem.Product.ProductType.Code : "";
                                transItem.ProductGroupDesc = materialJobItem.Product.ProductType != null ? materialJobItem.Product.ProductType.Description : "";
                                // ProductGroupId is the product's ProductTypeId, copied even when
                                // the ProductType row is not loaded. Code and description fall
                                // back to empty in that case.
                                transItem.ProductGroupId = materialJobItem.Product.ProductTypeId;
                            }

                            // Holds an Outlet: the job's outlet when set, else the order item's
                            // outlet.
                            var outlet = materialTicketSelf.Outlet != null ? materialTicketSelf.Outlet : materialJobItem.MaterialOrderItem != null ? materialJobItem.MaterialOrderItem.Outlet : null;

                            // With no outlet from either source, the outlet, location and activity
                            // fields stay unset. Company is still set independently from the order
                            // item's outlet above.
                            if (outlet != null)
                            {
                                transItem.OutletId = outlet.Id;
                                transItem.OutletCode = outlet.Code;
                                transItem.Outlet = outlet.Name;
                                transItem.LocationId = outlet.LocationId;
                                transItem.LocationCode = outlet.Location != null ? outlet.Location.Code : "";
                                transItem.LocationDescription = outlet.Location != null ? outlet.Location.Description : "";
                                transItem.ActivityId = outlet.ActivityId;
                                transItem.ActivityCode = outlet.ActivityCode != null ? outlet.ActivityCode.Code : "";
                                transItem.ActivityDescription = outlet.ActivityCode != null ? outlet.ActivityCode.Description : "";
                            }

                            // Unit of sale codes are empty, not EACH, when the job item has none.
                            transItem.UnitOfSaleCode = materialJobItem.UnitOfSale != null ? materialJobItem.UnitOfSale.Code : "";
                            transItem.UnitOfSaleDescription = materialJobItem.UnitOfSale != null ? materialJobItem.UnitOfSale.Description : "";

                            // Area, zone and sales rep are read through item, job and order.
                            transItem.AreaId = materialJobItem.MaterialJob.MaterialOrder.AreaId;
                            // The material order is reached through the job item's MaterialJob
                            // rather than through materialTicketSelf. AreaCode and Zone are read
                            // only when their ids are set.
                            transItem.AreaCode = materialJobItem.MaterialJob.MaterialOrder.AreaId == null ? "" : materialJobItem.MaterialJob.MaterialOrder.AreaCode.Code;
                            transItem.AreaDescription = materialJobItem.MaterialJob.MaterialOrder.AreaId == null ? "" : materialJobItem.MaterialJob.MaterialOrder.AreaCode.Description;
                            transItem.ZoneId = materialJobItem.MaterialJob.MaterialOrder.ZoneId;
                            transItem.ZoneCode = materialJobItem.MaterialJob.MaterialOrder.ZoneId == null ? "" : materialJobItem.MaterialJob.MaterialOrder.Zone.Code;
                            transItem.ZoneDescription = materialJobItem.MaterialJob.MaterialOrder.ZoneId == null ? "" : materialJobItem.MaterialJob.MaterialOrder.Zone.Description;

                            // The sales rep is written to the header whenever an item is built,
                            // even when the Id check skipped the rest of the header. The last
                            // self-contained collection charge added therefore decides it.
                            transNew.SalesRepId = materialJobItem.MaterialJob.MaterialOrder.RepId;
                            transNew.SalesRepCode = materialJobItem.MaterialJob.MaterialOrder.SalesRep != null ? materialJobItem.MaterialJob.MaterialOrder.SalesRep.Code : "";
                            transNew.SalesRepName = materialJobItem.MaterialJob.MaterialOrder.SalesRep != null ? materialJobItem.MaterialJob.MaterialOrder.SalesRep.Name : "";

                            // ProductPrice is left unset, so TotalProductPrice falls back to
                            // UnitPrice. Example: an OverridePrice of 35.00 with quantity 1 gives
                            // 35.00.
                            transItem.UnitPrice = paramaters.OverridePrice;
                            transItem.TotalPrice = paramaters.OverridePrice;
                            transItem.VatCode = VATCodeHelper.VatCodeExemptChecker(materialJobItem.MaterialJob.MaterialOrder.Address, materialJobItem.Product, null);
                            transItem.VatRate = FinanceHelper.GetVatRate(null, transItem.VatCode, DateTime.Now.Date, dc);
                            // The material branches set Notes but not InvoiceNotes.
                            transItem.Notes = String.Format("{0} : {1}", schType.ToString(), paramaters.OverrideNotes);
                            transItem.TotalProductPrice = (transItem.ProductPrice ?? transItem.UnitPrice) * transItem.Quantity;
                            transNew.TransactionItems.Add(transItem);

                        }
                    }
                    break;
                // Same sources as Delivery, but the item type is Delivery. ProductPrice and
                // InvoiceNotes are not set.
                case SingleChargeType.DeliveryCharge:
                    // Same job lookup as Delivery. The header is refilled on every call, with no
                    // Id check as in DeliverySelfContain.
                    var skipTicket2 = dc.SkipJobs.SingleOrDefault(a => a.Id == ticketId && a.Deleted == false);
                    if (skipTicket2 != null)
                    {
                        transNew.SkipOrderId = skipTicket2.OrderId;
                        transNew.SkipTicketId = ticketId;
                        transNew.TicketNo = skipTicket2.TicketNo;
                        transNew.TicketCreated = skipTicket2.Created;
                        transNew.TicketCreatedBy = skipTicket2.CreatedBy;
                        transNew.TicketOrderedBy = skipTicket2.OrderedBy;

                        transNew.WebEnabled = skipTicket2.SkipOrder.Account != null ? skipTicket2.SkipOrder.Account.WebEnabled : false;
                        transNew.Broker = skipTicket2.SkipOrder.Account != null ? skipTicket2.SkipOrder.Account.Broker : false;


                        if (!String.IsNullOrWhiteSpace(skipTicket2.SkipOrder.ThirdPartyContractNo))
                        {
                            transNew.ThirdPartyContractNo = skipTicket2.SkipOrder.ThirdPartyContractNo;
                        }
                        else
                        {
                            transNew.ThirdPartyContractNo = skipTicket2.SkipOrder.Outlet != null ? skipTicket2.SkipOrder.Outlet.ThirdPartyContractNo : "";
                        }

                        if (skipTicket2.SkipOrder.Account != null && skipTicket2.SkipOrder.Account.AccountManager != null)
                        {
                            transNew.AccountManagerCode = skipTicket2.SkipOrder.Account.AccountManager.Code;
                            transNew.AccountManagerName = skipTicket2.SkipOrder.Account.AccountManager.Name;
                        }

                        if (skipTicket2.SkipOrder.Source != null)
                        {
                            transNew.SourceCode = skipTicket2.SkipOrder.Source.Code;
                            transNew.SourceDescription = skipTicket2.SkipOrder.Source.Description;
                        }

                        transNew.CustomerOrderNo = !String.IsNullOrEmpty(skipTicket2.CustOrderNo) ? skipTicket2.CustOrderNo : skipTicket2.SkipOrder.CustOrderNo;

                        AddAccountAddress(transNew, skipTicket2.SkipOrder.Account, skipTicket2.SkipOrder.AddressId, dc);

                        SetCollectionAddressValues(transNew, skipTicket2.SkipOrder.AddressId, skipTicket2.SkipOrder.DeliveryAddressNo,
                            skipTicket2.SkipOrder.DeliveryAddressName, skipTicket2.SkipOrder.DeliveryAddressLine1, skipTicket2.SkipOrder.DeliveryAddressLine2,
                            skipTicket2.SkipOrder.DeliveryAddressLine3, skipTicket2.SkipOrder.DeliveryAddressLine4, "",
                            skipTicket2.SkipOrder.DeliveryAddressPostcode, skipTicket2.SkipOrder.Address != null ? skipTicket2.SkipOrder.Address.AddressType != null ? skipTicket2.SkipOrder.Address.AddressType.Code : "" : "",
                            skipTicket2.SkipOrder.Address == null ? (int?)null : skipTicket2.SkipOrder.Address.AddressTypeId);

                        if (skipTicket2.SkipOrder.Address != null)
                        {
                            transNew.AddressReportGroupId = skipTicket2.SkipOrder.Address.AddressReportGroupId;
                            transNew.AddressReportGroupCode = skipTicket2.SkipOrder.Address.AddressReportGroup != null ? skipTicket2.SkipOrder.Address.AddressReportGroup.Code : "";
                            transNew.AddressReportGroupDescription = skipTicket2.SkipOrder.Address.AddressReportGroup != null ? skipTicket2.SkipOrder.Address.AddressReportGroup.Description : "";
                        }

                        transNew.FromEmployeeSignature = skipTicket2.Signature2;
                        transNew.FromEmployeeSignatureSignedBy = skipTicket2.Signature2SignedBy;
                        transNew.FromOtherSignature = skipTicket2.Signature1;
                        transNew.FromOtherSignatureSignedBy = skipTicket2.Signature1SignedBy;

                        if (!String.IsNullOrEmpty(skipTicket2.VehicleOverride))
                        {
                            transNew.VehicleId = VehicleHelper.GetVehicleIdFromCode(skipTicket2.VehicleOverride, dc);
                            transNew.VehicleReg = skipTicket2.VehicleOverride;
                        }
                        else if (skipTicket2.VehicleScheduleId != null)
                        {
                            transNew.VehicleId = VehicleHelper.GetVehicleIdFromCode(skipTicket2.VehicleSchedule.Vehicle.Registration, dc);
                            transNew.VehicleReg = skipTicket2.VehicleSchedule.Vehicle.Registration;
                        }

                        if (!String.IsNullOrEmpty(skipTicket2.DriverHandheldActual))
                        {
                            transNew.VehicleDriver = skipTicket2.DriverHandheldActual;
                        }
                        else if (!String.IsNullOrEmpty(skipTicket2.Driver))
                        {
                            transNew.VehicleDriver = skipTicket2.Driver;
                        }
                        else if (skipTicket2.VehicleScheduleId != null)
                        {
                            transNew.VehicleDriver = skipTicket2.VehicleSchedule.Vehicle.DefaultDriverId == null ? "" : skipTicket2.VehicleSchedule.Vehicle.Driver.Name;
                        }

                        transNew.CarrierId = skipTicket2.VehicleSchedule != null ? skipTicket2.VehicleSchedule.Vehicle != null ? skipTicket2.VehicleSchedule.Vehicle.CarrierId : "" : "";

                        transNew.CashSale = skipTicket2.SkipOrder.CashSale;

                        // The Delivery item type is used only by this branch of the method.
                        TransactionItem transItem = new TransactionItem()
                        {
                            TransactionId = transNew.Id,
                            Created = DateTime.Now,
                            CreatedBy = user,
                            Quantity = dummyQty,
                            EventItemTypeId = (int)Zalronia.Core.Transaction.EventItemType.Delivery,
                        };

                        transItem.CreateInvoice = skipTicket2.SkipOrder.Account != null ? skipTicket2.SkipOrder.Account.CreateInvoices : true;

                        if (skipTicket2.SkipOrder != null)
                        {
                            var company = CompanyHelper.GetCompanyFromOutletId(skipTicket2.SkipOrder.OutletId, dc);
                            if (company != null)
                            {
                                transItem.CompanyId = company.Id;
                                transItem.CompanyCode = company.CompanyCode;
                            }
                        }

                        // Same product order as Delivery: JOURN first, then the cancellation
                        // product by id, then the ticket's product. A cancellation id whose
                        // product is not found leaves product null, and the ticket's product is
                        // not tried.
                        var product = ProductHelper.GetProductFromCode("JOURN", dc);
                        if (product == null && skipTicket2.CancellationProductId != null)
                        {
                            product = ProductHelper.GetProductFromId(skipTicket2.CancellationProductId.Value, dc);
                        }
                        else if (product == null)
                        {
                            if (skipTicket2.Product != null)
                            {
                                product = skipTicket2.Product;
                            }
                        }
                        if (product != null)
                        {
                            transItem.ProductId = product.Id;
                            transItem.ProductCode = product.Code;
                            transItem.ProductDescription = product.Description;
                            transItem.ProductCapacity = product.Capacity;
                            transItem.SingleInvoiceType = product.SingleInvoiceType;
                            if (product.ProductType != null)
                            {
                                transItem.ProductGroupCode = product.ProductType.Code;
                                transItem.ProductGroupDesc = product.ProductType.Description;
                                transItem.ProductGroupId = product.ProductType.Id;
                            }
                        }

                        if (skipTicket2.SkipOrder.OutletId != null)
                        {
                            transItem.OutletId = skipTicket2.SkipOrder.OutletId;
                            transItem.OutletCode = skipTicket2.SkipOrder.Outlet.Code;
                            transItem.Outlet = skipTicket2.SkipOrder.Outlet.Name;
                            transItem.LocationId = skipTicket2.SkipOrder.Outlet.LocationId;
                            transItem.LocationCode = skipTicket2.SkipOrder.Outlet.Location != null ? skipTicket2.SkipOrder.Outlet.Location.Code : "";
                            transItem.LocationDescription = skipTicket2.SkipOrder.Outlet.Location != null ? skipTicket2.SkipOrder.Outlet.Location.Description : "";
                            transItem.ActivityId = skipTicket2.SkipOrder.Outlet.ActivityId;
                            transItem.ActivityCode = skipTicket2.SkipOrder.Outlet.ActivityCode != null ? skipTicket2.SkipOrder.Outlet.ActivityCode.Code : "";
                            transItem.ActivityDescription = skipTicket2.SkipOrder.Outlet.ActivityCode != null ? skipTicket2.SkipOrder.Outlet.ActivityCode.Description : "";
                        }

                        var unitPPU2 = UnitOfSaleHelper.GetOrCreateUnitFromCode("EACH", "Each", user, dc, false);
                        if (unitPPU2 != null)
                        {
                            transItem.UnitOfSaleCode = unitPPU2.Code;
                            transItem.UnitOfSaleDescription = unitPPU2.Description;
                        }

                        transItem.AreaId = skipTicket2.SkipOrder.AreaId;
                        transItem.AreaCode = skipTicket2.SkipOrder.AreaId == null ? "" : skipTicket2.SkipOrder.AreaCode.Code;
                        transItem.AreaDescription = skipTicket2.SkipOrder.AreaId == null ? "" : skipTicket2.SkipOrder.AreaCode.Description;
                        transItem.ZoneId = skipTicket2.SkipOrder.ZoneId;
                        transItem.ZoneCode = skipTicket2.SkipOrder.ZoneId == null ? "" : skipTicket2.SkipOrder.Zone.Code;
                        transItem.ZoneDescription = skipTicket2.SkipOrder.ZoneId == null ? "" : skipTicket2.SkipOrder.Zone.Description;

                        transNew.SalesRepId = skipTicket2.SkipOrder.RepId;
                        transNew.SalesRepCode = skipTicket2.SkipOrder.SalesRep != null ? skipTicket2.SkipOrder.SalesRep.Code : "";
                        transNew.SalesRepName = skipTicket2.SkipOrder.SalesRep != null ? skipTicket2.SkipOrder.SalesRep.Name : "";

                        // ProductPrice is unset here, so TotalProductPrice falls back to
                        // UnitPrice.
                        transItem.UnitPrice = paramaters.OverridePrice;
                        transItem.TotalPrice = paramaters.OverridePrice;
                        // The VAT check sees whichever product the precedence above chose, so
                        // while JOURN exists, every delivery charge is checked against JOURN.
                        transItem.VatCode = VATCodeHelper.VatCodeExemptChecker(skipTicket2.SkipOrder.Address, product, null);
                        transItem.VatRate = FinanceHelper.GetVatRate(null, transItem.VatCode, DateTime.Now.Date, dc);


                        transItem.Notes = String.Format("{0} : {1}", schType.ToString(), paramaters.OverrideNotes);

                        transItem.TotalProductPrice = (transItem.ProductPrice ?? transItem.UnitPrice) * transItem.Quantity;
                        transNew.TransactionItems.Add(transItem);
                    }
                    break;
                // The same collection build as CollectionSelfContain, but the header is always
                // filled. The product follows the JOURN precedence.
                case SingleChargeType.CollectionCharge:
                    // A material job charge whose header is refilled on every call, unlike
                    // CollectionSelfContain, which fills it only while the Id is 0.
                    var materialTicket2 = dc.MaterialJobs.SingleOrDefault(a => a.Id == ticketId && a.Deleted == false);
                    if (materialTicket2 != null)
                    {
                        transNew.MaterialOrderId = materialTicket2.MaterialOrderId;
                        transNew.MaterialTicketId = ticketId;
                        // The job's ticket number is converted to text for the header.
                        transNew.TicketNo = materialTicket2.TicketNo.ToString();
                        transNew.TicketCreated = materialTicket2.Created;
                        transNew.TicketCreatedBy = materialTicket2.CreatedBy;


                        // Without an account, WebEnabled and Broker are set to false here, unlike
                        // CollectionSelfContain, which leaves them unchanged.
                        transNew.WebEnabled = materialTicket2.MaterialOrder.Account != null ? materialTicket2.MaterialOrder.Account.WebEnabled : false;
                        transNew.Broker = materialTicket2.MaterialOrder.Account != null ? materialTicket2.MaterialOrder.Account.Broker : false;


                        if (!String.IsNullOrWhiteSpace(materialTicket2.MaterialOrder.ThirdPartyContractNo))
                        {
                            transNew.ThirdPartyContractNo = materialTicket2.MaterialOrder.ThirdPartyContractNo;
                        }
                        else
                        {
                            // As in CollectionSelfContain, the fallback third-party contract
                            // number is read from the job's Outlet, not the material order's.
                            transNew.ThirdPartyContractNo = materialTicket2.Outlet != null ? materialTicket2.Outlet.ThirdPartyContractNo : "";
                        }

                        if (materialTicket2.MaterialOrder.Account != null && materialTicket2.MaterialOrder.Account.AccountManager != null)
                        {
                            transNew.AccountManagerCode = materialTicket2.MaterialOrder.Account.AccountManager.Code;
                            transNew.AccountManagerName = materialTicket2.MaterialOrder.Account.AccountManager.Name;
                        }

                        if (materialTicket2.MaterialOrder.Source != null)
                        {
                            transNew.SourceCode = materialTicket2.MaterialOrder.Source.Code;
                            transNew.SourceDescription = materialTicket2.MaterialOrder.Source.Description;
                        }

                        AddAccountAddress(transNew, materialTicket2.MaterialOrder.Account, materialTicket2.MaterialOrder.AddressId, dc);

                        SetCollectionAddressValues(transNew, materialTicket2.MaterialOrder.AddressId, materialTicket2.MaterialOrder.DeliveryAddressNo,
                        materialTicket2.MaterialOrder.DeliveryAddressName, materialTicket2.MaterialOrder.DeliveryAddressLine1, materialTicket2.MaterialOrder.DeliveryAddressLine2,
                        materialTicket2.MaterialOrder.DeliveryAddressLine3, materialTicket2.MaterialOrder.DeliveryAddressLine4, "",
                        materialTicket2.MaterialOrder.DeliveryAddressPostcode, materialTicket2.MaterialOrder.Address != null && materialTicket2.MaterialOrder.Address.AddressType != null ? materialTicket2.MaterialOrder.Address.AddressType.Code : "",
                        materialTicket2.MaterialOrder.Address == null ? (int?)null : materialTicket2.MaterialOrder.Address.AddressTypeId);

                        if (materialTicket2.MaterialOrder.Address != null)
                        {
                            transNew.AddressReportGroupId = materialTicket2.MaterialOrder.Address.AddressReportGroupId;
                            transNew.AddressReportGroupCode = materialTicket2.MaterialOrder.Address.AddressReportGroup != null ? materialTicket2.MaterialOrder.Address.AddressReportGroup.Code : "";
                            transNew.AddressReportGroupDescription = materialTicket2.MaterialOrder.Address.AddressReportGroup != null ? materialTicket2.MaterialOrder.Address.AddressReportGroup.Description : "";
                        }

                        if (!String.IsNullOrEmpty(materialTicket2.Vehicle))
                        {
                            transNew.VehicleId = VehicleHelper.GetVehicleIdFromCode(materialTicket2.Vehicle, dc);
                            transNew.VehicleReg = materialTicket2.Vehicle;
                        }
                        else if (materialTicket2.VehicleScheduleId != null)
                        {
                            transNew.VehicleId = materialTicket2.VehicleSchedule.Vehicle.Id;
                            transNew.VehicleReg = materialTicket2.VehicleSchedule.Vehicle.Registration;
                        }
                        else
                        {
                            transNew.VehicleReg = "";
                        }
                        // The job's driver wins when non-null. Otherwise the default driver of the
                        // scheduled vehicle, and empty when any link in that chain is missing.
                        transNew.VehicleDriver = materialTicket2.Driver == null ? (materialTicket2.VehicleScheduleId == null || materialTicket2.VehicleSchedule.VehicleId == null || materialTicket2.VehicleSchedule.Vehicle.DefaultDriverId == null ? "" : materialTicket2.VehicleSchedule.Vehicle.Driver.Name) : materialTicket2.Driver;

                        // Cash sale comes from the material order. Neither material branch writes
                        // CustomerOrderNo to the header.
                        transNew.CashSale = materialTicket2.MaterialOrder.CashSale;

                        // Only the first undeleted job item in the collection is billed. With
                        // none, the header filled above stays as it is, but no item is added.
                        var materialJobItem = materialTicket2.MaterialJobItems.FirstOrDefault(a => a.Deleted == false);
                        if (materialJobItem != null)
                        {
                            // Typed Collection. Quantity is dummyQty, so the total is the flat
                            // override price.
                            TransactionItem transItem = new TransactionItem()
                            {
                                TransactionId = transNew.Id,
                                Created = DateTime.Now,
                                CreatedBy = user,
                                Quantity = dummyQty,
                                EventItemTypeId = (int)Zalronia.Core.Transaction.EventItemType.Collection,
                            };

                            transItem.CreateInvoice = materialTicket2.MaterialOrder.Account != null ? materialTicket2.MaterialOrder.Account.CreateInvoices : true;

                            // Company comes from the order item's outlet. A job item with no order
                            // item gets no company, even when the job has an outlet of its own.
                            if (materialJobItem.MaterialOrderItem != null)
                            {
                                var company = CompanyHelper.GetCompanyFromOutletId(materialJobItem.MaterialOrderItem.OutletId, dc);
                                if (company != null)
                                {
                                    transItem.CompanyId = company.Id;
                                    transItem.CompanyCode = company.CompanyCode;
                                }
                            }
                            // The product with code JOURN wins. Otherwise the ticket's
                            // cancellation product. Otherwise the job item's product.
                            var product = ProductHelper.GetProductFromCode("JOURN", dc);
                            // The job item's product is used only when JOURN is missing and the
                            // ticket has no cancellation product id. A cancellation id whose
                            // lookup returns null leaves product null, with no further fallback.
                            if (product == null && materialTicket2.CancellationProductId != null)
                            {
                                product = ProductHelper.GetProductFromId(materialTicket2.CancellationProductId.Value, dc);
                            }
                            else if (product == null && materialJobItem != null && materialJobItem.Product != null)
                            {
                                product = materialJobItem.Product;
                            }

                            if (product != null)
                            {
                                transItem.ProductCode = product.Code;
                                transItem.ProductDescription = product.Description;
                                transItem.ProductCapacity = product.Capacity;
                                transItem.ProductId = product.Id;
                                transItem.SingleInvoiceType = product.SingleInvoiceType;
                                transItem.ProductGroupCode = product.ProductType != null ? product.ProductType.Code : "";
                                transItem.ProductGroupDesc = product.ProductType != null ? product.ProductType.Description : "";
                                transItem.ProductGroupId = product.ProductTypeId;
                            }

                            // Holds an Outlet: the job's outlet when set, else the order item's
                            // outlet.
                            var outlet = materialTicket2.Outlet != null ? materialTicket2.Outlet : materialJobItem.MaterialOrderItem != null ? materialJobItem.MaterialOrderItem.Outlet : null;

                            if (outlet != null)
                            {
                                transItem.OutletId = outlet.Id;
                                transItem.OutletCode = outlet.Code;
                                transItem.Outlet = outlet.Name;
                                transItem.LocationId = outlet.LocationId;
                                transItem.LocationCode = outlet.Location != null ? outlet.Location.Code : "";
                                transItem.LocationDescription = outlet.Location != null ? outlet.Location.Description : "";
                                transItem.ActivityId = outlet.ActivityId;
                                transItem.ActivityCode = outlet.ActivityCode != null ? outlet.ActivityCode.Code : "";
                                transItem.ActivityDescription = outlet.ActivityCode != null ? outlet.ActivityCode.Description : "";
                            }

                            // The unit of sale is the job item's own. Without one, code and
                            // description become empty strings, not EACH.
                            transItem.UnitOfSaleCode = materialJobItem.UnitOfSale != null ? materialJobItem.UnitOfSale.Code : "";
                            transItem.UnitOfSaleDescription = materialJobItem.UnitOfSale != null ? materialJobItem.UnitOfSale.Description : "";

                            transItem.AreaId = materialJobItem.MaterialJob.MaterialOrder.AreaId;
                            transItem.AreaCode = materialJobItem.MaterialJob.MaterialOrder.AreaId == null ? "" : materialJobItem.MaterialJob.MaterialOrder.AreaCode.Code;
                            transItem.AreaDescription = materialJobItem.MaterialJob.MaterialOrder.AreaId == null ? "" : materialJobItem.MaterialJob.MaterialOrder.AreaCode.Description;
                            transItem.ZoneId = materialJobItem.MaterialJob.MaterialOrder.ZoneId;
                            transItem.ZoneCode = materialJobItem.MaterialJob.MaterialOrder.ZoneId == null ? "" : materialJobItem.MaterialJob.MaterialOrder.Zone.Code;
                            transItem.ZoneDescription = materialJobItem.MaterialJob.MaterialOrder.ZoneId == null ? "" : materialJobItem.MaterialJob.MaterialOrder.Zone.Description;

                            transNew.SalesRepId = materialJobItem.MaterialJob.MaterialOrder.RepId;
                            transNew.SalesRepCode = materialJobItem.MaterialJob.MaterialOrder.SalesRep != null ? materialJobItem.MaterialJob.MaterialOrder.SalesRep.Code : "";
                            transNew.SalesRepName = materialJobItem.MaterialJob.MaterialOrder.SalesRep != null ? materialJobItem.MaterialJob.MaterialOrder.SalesRep.Name : "";

                            // Product, unit and total price all equal OverridePrice with quantity
                            // 1.
                            transItem.ProductPrice = paramaters.OverridePrice;
                            transItem.UnitPrice = paramaters.OverridePrice;
                            transItem.TotalPrice = paramaters.OverridePrice;
                            transItem.VatCode = VATCodeHelper.VatCodeExemptChecker(materialJobItem.MaterialJob.MaterialOrder.Address, product, null);
                            transItem.VatRate = FinanceHelper.GetVatRate(null, transItem.VatCode, DateTime.Now.Date, dc);

                            transItem.Notes = String.Format("{0} : {1}", schType.ToString(), paramaters.OverrideNotes);
                            // ProductPrice is set, so no fallback applies. Example: an
                            // OverridePrice of 55.00 times quantity 1 gives a TotalProductPrice of
                            // 55.00.
                            transItem.TotalProductPrice = (transItem.ProductPrice ?? transItem.UnitPrice) * transItem.Quantity;
                            transNew.TransactionItems.Add(transItem);
                        }
                    }
                    break;
                // The permit charge is priced from the caller's OverridePrice. The permit's own
                // PPU and Qty are not used.
                case SingleChargeType.PermitCharge:
                    // A null ticketId skips the permit lookup entirely. The header then gets only
                    // the common tail, with no item.
                    if (ticketId != null)
                    {
                        // The cast lets the permit id be compared with the nullable long ticketId.
                        var permitMaster = dc.Permits.SingleOrDefault(a => (long)a.Id == ticketId && a.Deleted == false);

                        // A deleted or unknown permit also leads to no header fields and no item.
                        // SingleOrDefault still throws if two undeleted permits share the id.
                        if (permitMaster != null)
                        {

                            // The ticket number is the permit id as text. Created details are now
                            // and the current user, not the permit's own.
                            transNew.TicketNo = "" + permitMaster.Id + "";
                            transNew.TicketCreated = DateTime.Now;
                            transNew.TicketCreatedBy = user;

                            transNew.WebEnabled = permitMaster.Account != null ? permitMaster.Account.WebEnabled : false;
                            transNew.Broker = permitMaster.Account != null ? permitMaster.Account.Broker : false;

                            if (permitMaster.Account != null && permitMaster.Account.AccountManager != null)
                            {
                                transNew.AccountManagerCode = permitMaster.Account.AccountManager.Code;
                                transNew.AccountManagerName = permitMaster.Account.AccountManager.Name;
                            }

                            // The customer order number is the permit's own, null included, with
                            // no fallback to the skip order.
                            transNew.CustomerOrderNo = permitMaster.CustomerOrderNo;
                            // Links the transaction to the permit's skip order id even when that
                            // order is not loaded.
                            transNew.SkipOrderId = permitMaster.SkipOrderId;

                            AddAccountAddress(transNew, permitMaster.Account, permitMaster.AddressId, dc);


                            // Permit addresses pass Town and County in their own positions, unlike
                            // the order-based branches.
                            if (permitMaster.Address != null)
                            {
                                SetCollectionAddressValues(transNew, permitMaster.AddressId, permitMaster.Address.AddressNo,
                                permitMaster.Address.Name, permitMaster.Address.Line1, permitMaster.Address.Line2,
                                permitMaster.Address.Line3, permitMaster.Address.Town, permitMaster.Address.County,
                                permitMaster.Address.Postcode, permitMaster.Address != null ? permitMaster.Address.AddressType != null ? permitMaster.Address.AddressType.Code : "" : "",
                                permitMaster.Address == null ? (int?)null : permitMaster.Address.AddressTypeId);
                            }

                            // Report group fields follow the same rule as the address: copied only
                            // when the permit has an Address row.
                            if (permitMaster.Address != null)
                            {
                                transNew.AddressReportGroupId = permitMaster.Address.AddressReportGroupId;
                                transNew.AddressReportGroupCode = permitMaster.Address.AddressReportGroup != null ? permitMaster.Address.AddressReportGroup.Code : "";
                                transNew.AddressReportGroupDescription = permitMaster.Address.AddressReportGroup != null ? permitMaster.Address.AddressReportGroup.Description : "";
                            }

                            // No Quantity is set here. It is set to dummyQty further down, just
                            // before the prices.
                            TransactionItem transItem = new TransactionItem()
                            {
                                TransactionId = transNew.Id,
                                Created = DateTime.Now,
                                CreatedBy = user,
                                EventItemTypeId = (int)Zalronia.Core.Transaction.EventItemType.Default,
                            };

                            transItem.CreateInvoice = permitMaster.Account != null ? permitMaster.Account.CreateInvoices : true;

                            // The company is found through the outlet of the permit's skip order.
                            // A permit without an order gets no company.
                            if (permitMaster.SkipOrder != null)
                            {
                                var company = CompanyHelper.GetCompanyFromOutletId(permitMaster.SkipOrder.OutletId, dc);
                                if (company != null)
                                {
                                    transItem.CompanyId = company.Id;
                                    transItem.CompanyCode = company.CompanyCode;
                                }
                            }

                            // Outlet and location come from the permit's skip order. They are null
                            // or empty when the permit has no order.
                            transItem.OutletId = permitMaster.SkipOrder != null ? permitMaster.SkipOrder.OutletId : (int?)null;
                            transItem.OutletCode = permitMaster.SkipOrder != null ? permitMaster.SkipOrder.Outlet != null ? permitMaster.SkipOrder.Outlet.Code : "" : "";
                            transItem.Outlet = permitMaster.SkipOrder != null ? permitMaster.SkipOrder.Outlet != null ? permitMaster.SkipOrder.Outlet.Name : "" : "";
                            transItem.LocationId = permitMaster.SkipOrder != null ? permitMaster.SkipOrder.Outlet != null ? permitMaster.SkipOrder.Outlet.LocationId : (int?)null : (int?)null;
                            transItem.LocationCode = permitMaster.SkipOrder != null ? permitMaster.SkipOrder.Outlet != null ? permitMaster.SkipOrder.Outlet.Location != null ? permitMaster.SkipOrder.Outlet.Location.Code : "" : "" : "";
                            transItem.LocationDescription = permitMaster.SkipOrder != null ? permitMaster.SkipOrder.Outlet != null ? permitMaster.SkipOrder.Outlet.Location != null ? permitMaster.SkipOrder.Outlet.Location.Description : "" : "" : "";

                            // Fetches the product with code PERMIT, creating it with that
                            // description if it does not exist.
                            var permitProduct = ProductHelper.GetOrCreateProductFromCode("PERMIT", "Permit", user, dc);
                            if (permitProduct != null)
                            {
                                transItem.ProductId = permitProduct.Id;
                            }
                            // The code PERMIT is written even when no product came back.
                            // Description and unit then fall back to Permit and Each.
                            transItem.ProductCode = "PERMIT";
                            transItem.ProductDescription = permitProduct != null ? permitProduct.Description : "Permit";
                            // SingleInvoiceType defaults to false when no product came back.
                            transItem.SingleInvoiceType = permitProduct != null ? permitProduct.SingleInvoiceType : false;

                            // The unit of sale is the product's own UnitOfSale. The fallback is
                            // the literal text Each for both code and description, not a looked-up
                            // unit row.
                            transItem.UnitOfSaleCode = permitProduct != null ? permitProduct.UnitOfSale != null ? permitProduct.UnitOfSale.Code : "Each" : "Each";
                            transItem.UnitOfSaleDescription = permitProduct != null ? permitProduct.UnitOfSale != null ? permitProduct.UnitOfSale.Description : "Each" : "Each";

                            // An activity on the permit product wins. Otherwise the stored code K
                            // is used; if that row is missing, only the text K is stored.
                            if (permitProduct != null && permitProduct.ActivityCode != null)
                            {
                                transItem.ActivityId = permitProduct.ActivityCode.Id;
                                transItem.ActivityCode = permitProduct.ActivityCode.Code;
                                // When the product has an activity, ActivityDescription is the
                                // product's description. In the K fallback, it is the activity
                                // row's own description.
                                transItem.ActivityDescription = permitProduct.Description;
                            }
                            else
                            {
                                var act = ActivityCodeHelper.GetActivityCodeFromCode("K", dc);
                                if (act != null)
                                {
                                    transItem.ActivityId = act.Id;
                                    transItem.ActivityCode = act.Code;
                                    transItem.ActivityDescription = act.Description;
                                }
                                else
                                {
                                    transItem.ActivityCode = "K";
                                }
                            }


                            // Both area code and area description are set to the permit area's
                            // AuthorizedBy, or empty when there is no permit area. AreaId is not
                            // set.
                            transItem.AreaCode = permitMaster.PermitArea != null ? permitMaster.PermitArea.AuthorizedBy : "";
                            transItem.AreaDescription = permitMaster.PermitArea != null ? permitMaster.PermitArea.AuthorizedBy : "";
                            // The zone comes from the permit's address, not from its skip order.
                            // Without an address, ZoneId is null and the code and description are
                            // empty.
                            transItem.ZoneId = permitMaster.Address == null ? (int?)null : permitMaster.Address.ZoneId;
                            transItem.ZoneCode = permitMaster.Address != null ? permitMaster.Address.Zone != null ? permitMaster.Address.Zone.Code : "" : "";
                            transItem.ZoneDescription = permitMaster.Address != null ? permitMaster.Address.Zone != null ? permitMaster.Address.Zone.Description : "" : "";

                            // The sales rep comes from the permit's address. Without an address,
                            // the header's sales rep fields keep their earlier values.
                            if (permitMaster.Address != null)
                            {
                                transNew.SalesRepId = permitMaster.Address.SalesRepId;
                                transNew.SalesRepCode = permitMaster.Address.SalesRep != null ? permitMaster.Address.SalesRep.Code : "";
                                transNew.SalesRepName = permitMaster.Address.SalesRep != null ? permitMaster.Address.SalesRep.Name : "";
                            }

                            // Quantity 1 and every price field equal to OverridePrice. Example:
                            // 45.00 gives product, unit, total and total product price all 45.00.
                            transItem.Quantity = dummyQty;
                            transItem.ProductPrice = paramaters.OverridePrice;
                            transItem.TotalProductPrice = paramaters.OverridePrice;
                            transItem.UnitPrice = paramaters.OverridePrice;
                            transItem.TotalPrice = paramaters.OverridePrice;
                            transItem.VatCode = VATCodeHelper.VatCodeExemptChecker(permitMaster.Address, permitProduct, null);
                            transItem.VatRate = FinanceHelper.GetVatRate(null, transItem.VatCode, DateTime.Now.Date, dc);
                            // Cash sale is false when the permit has no skip order.
                            transNew.CashSale = permitMaster.SkipOrder != null ? permitMaster.SkipOrder.CashSale : false;
                            // The third-party contract number is set only through a skip order.
                            // Without one, the header keeps its previous value.
                            if (permitMaster.SkipOrder != null)
                            {
                                if (!String.IsNullOrWhiteSpace(permitMaster.SkipOrder.ThirdPartyContractNo))
                                {
                                    transNew.ThirdPartyContractNo = permitMaster.SkipOrder.ThirdPartyContractNo;
                                }
                                else
                                {
                                    transNew.ThirdPartyContractNo = permitMaster.SkipOrder.Outlet != null ? permitMaster.SkipOrder.Outlet.ThirdPartyContractNo : "";
                                }
                            }


                            transNew.TransactionItems.Add(transItem);

                        }
                    }
                    break;
                // Bills a permit extension as a PE product item. Unlike PermitCharge, the item's
                // unit price comes from PermitHelper and its quantity from the matched permit's
                // Qty.
                case SingleChargeType.PermitExtension:
                    // A null ticketId skips both the permit lookup and the Permit1 step.
                    if (ticketId != null)
                    {
                        // Same undeleted-permit lookup by id as PermitCharge, with
                        // SingleOrDefault.
                        var permitMaster = dc.Permits.SingleOrDefault(a => (long)a.Id == ticketId && a.Deleted == false);
                        // The extension takes account, address, outlet, company, zone, area and
                        // sales rep from Permit1 of the matched permit. Created details, customer
                        // order number, skip order, quantity and price come from the matched
                        // permit itself. If the permit is missing or has no Permit1, nothing is
                        // added.
                        var permitMasterParent = permitMaster != null ? permitMaster.Permit1 : null;

                        if (permitMasterParent != null)
                        {

                            // The ticket number is Permit1's id, not the matched permit's id.
                            // TicketCreated and TicketCreatedBy are copied from the matched permit
                            // rather than set to now and the current user.
                            transNew.TicketNo = "" + permitMasterParent.Id + "";
                            transNew.TicketCreated = permitMaster.Created;
                            transNew.TicketCreatedBy = permitMaster.CreatedBy;

                            transNew.WebEnabled = permitMasterParent.Account != null ? permitMasterParent.Account.WebEnabled : false;
                            transNew.Broker = permitMasterParent.Account != null ? permitMasterParent.Account.Broker : false;

                            if (permitMasterParent.Account != null && permitMasterParent.Account.AccountManager != null)
                            {
                                transNew.AccountManagerCode = permitMasterParent.Account.AccountManager.Code;
                                transNew.AccountManagerName = permitMasterParent.Account.AccountManager.Name;
                            }

                            transNew.CustomerOrderNo = permitMaster.CustomerOrderNo;
                            transNew.SkipOrderId = permitMaster.SkipOrderId;

                            AddAccountAddress(transNew, permitMasterParent.Account, permitMasterParent.AddressId, dc);


                            if (permitMasterParent.Address != null)
                            {
                                SetCollectionAddressValues(transNew, permitMasterParent.AddressId, permitMasterParent.Address.AddressNo,
                                permitMasterParent.Address.Name, permitMasterParent.Address.Line1, permitMasterParent.Address.Line2,
                                permitMasterParent.Address.Line3, permitMasterParent.Address.Town, permitMasterParent.Address.County,
                                permitMasterParent.Address.Postcode, permitMasterParent.Address != null ? permitMasterParent.Address.AddressType != null ? permitMasterParent.Address.AddressType.Code : "" : "",
                                permitMasterParent.Address == null ? (int?)null : permitMasterParent.Address.AddressTypeId);
                            }

                            if (permitMasterParent.Address != null)
                            {
                                transNew.AddressReportGroupId = permitMasterParent.Address.AddressReportGroupId;
                                transNew.AddressReportGroupCode = permitMasterParent.Address.AddressReportGroup != null ? permitMasterParent.Address.AddressReportGroup.Code : "";
                                transNew.AddressReportGroupDescription = permitMasterParent.Address.AddressReportGroup != null ? permitMasterParent.Address.AddressReportGroup.Description : "";
                            }


                            TransactionItem transItem = new TransactionItem()
                            {
                                TransactionId = transNew.Id,
                                Created = DateTime.Now,
                                CreatedBy = user,
                                EventItemTypeId = (int)Zalronia.Core.Transaction.EventItemType.Default,
                            };

                            transItem.CreateInvoice = permitMasterParent.Account != null ? permitMasterParent.Account.CreateInvoices : true;

                            if (permitMasterParent.SkipOrder != null)
                            {
                                var company = CompanyHelper.GetCompanyFromOutletId(permitMasterParent.SkipOrder.OutletId, dc);
                                if (company != null)
                                {
                                    transItem.CompanyId = company.Id;
                                    transItem.CompanyCode = company.CompanyCode;
                                }
                            }

                            transItem.OutletId = permitMasterParent.SkipOrder != null ? permitMasterParent.SkipOrder.OutletId : (int?)null;
                            transItem.OutletCode = permitMasterParent.SkipOrder != null ? permitMasterParent.SkipOrder.Outlet != null ? permitMasterParent.SkipOrder.Outlet.Code : "" : "";
                            transItem.Outlet = permitMasterParent.SkipOrder != null ? permitMasterParent.SkipOrder.Outlet != null ? permitMasterParent.SkipOrder.Outlet.Name : "" : "";
                            transItem.LocationId = permitMasterParent.SkipOrder != null ? permitMasterParent.SkipOrder.Outlet != null ? permitMasterParent.SkipOrder.Outlet.LocationId : (int?)null : (int?)null;
                            transItem.LocationCode = permitMasterParent.SkipOrder != null ? permitMasterParent.SkipOrder.Outlet != null ? permitMasterParent.SkipOrder.Outlet.Location != null ? permitMasterParent.SkipOrder.Outlet.Location.Code : "" : "" : "";
                            transItem.LocationDescription = permitMasterParent.SkipOrder != null ? permitMasterParent.SkipOrder.Outlet != null ? permitMasterParent.SkipOrder.Outlet.Location != null ? permitMasterParent.SkipOrder.Outlet.Location.Description : "" : "" : "";

                            // Fetches or creates the product with code PE and description Permit
                            // Extension. The code PE is written below even when this returns null.
                            var permitProduct = ProductHelper.GetOrCreateProductFromCode("PE", "Permit Extension", user, dc);
                            if (permitProduct != null)
                            {
                                transItem.ProductId = permitProduct.Id;
                            }
                            transItem.ProductCode = "PE";
                            transItem.ProductDescription = permitProduct != null ? permitProduct.Description : "Permit Extension";
                            transItem.SingleInvoiceType = permitProduct != null ? permitProduct.SingleInvoiceType : false;

                            transItem.UnitOfSaleCode = permitProduct != null ? permitProduct.UnitOfSale != null ? permitProduct.UnitOfSale.Code : "Each" : "Each";
                            transItem.UnitOfSaleDescription = permitProduct != null ? permitProduct.UnitOfSale != null ? permitProduct.UnitOfSale.Description : "Each" : "Each";

                            // Same activity order as PermitCharge: the product's activity first,
                            // then the stored K row, then the text K alone.
                            if (permitProduct != null && permitProduct.ActivityCode != null)
                            {
                                transItem.ActivityId = permitProduct.ActivityCode.Id;
                                transItem.ActivityCode = permitProduct.ActivityCode.Code;
                                transItem.ActivityDescription = permitProduct.Description;
                            }
                            else
                            {
                                var act = ActivityCodeHelper.GetActivityCodeFromCode("K", dc);
                                if (act != null)
                                {
                                    transItem.ActivityId = act.Id;
                                    transItem.ActivityCode = act.Code;
                                    transItem.ActivityDescription = act.Description;
                                }
                                else
                                {
                                    transItem.ActivityCode = "K";
                                }
                            }


                            transItem.AreaCode = permitMasterParent.PermitArea != null ? permitMasterParent.PermitArea.AuthorizedBy : "";
                            transItem.AreaDescription = permitMasterParent.PermitArea != null ? permitMasterParent.PermitArea.AuthorizedBy : "";
                            transItem.ZoneId = permitMasterParent.Address == null ? (int?)null : permitMasterParent.Address.ZoneId;
                            transItem.ZoneCode = permitMasterParent.Address != null ? permitMasterParent.Address.Zone != null ? permitMasterParent.Address.Zone.Code : "" : "";
                            transItem.ZoneDescription = permitMasterParent.Address != null ? permitMasterParent.Address.Zone != null ? permitMasterParent.Address.Zone.Description : "" : "";

                            if (permitMasterParent.Address != null)
                            {
                                transNew.SalesRepId = permitMasterParent.Address.SalesRepId;
                                transNew.SalesRepCode = permitMasterParent.Address.SalesRep != null ? permitMasterParent.Address.SalesRep.Code : "";
                                transNew.SalesRepName = permitMasterParent.Address.SalesRep != null ? permitMasterParent.Address.SalesRep.Name : "";
                            }

                            // Quantity is the matched permit's Qty. Example: a Qty of 0 with a
                            // known unit price gives a TotalPrice and TotalProductPrice of 0.
                            transItem.Quantity = permitMaster.Qty;
                            // The unit price is whatever PermitHelper returns for the matched
                            // permit; OverridePrice plays no part in the item.
                            transItem.ProductPrice = PermitHelper.GetPermitPPUExVat(permitMaster, dc);
                            transItem.UnitPrice = transItem.ProductPrice;
                            // Example: a unit price of 30.00 and a Qty of 2 give a TotalPrice of
                            // 60.00. TotalProductPrice below comes out the same because
                            // ProductPrice and UnitPrice are equal.
                            transItem.TotalPrice = transItem.UnitPrice * transItem.Quantity;
                            // VAT is checked against Permit1's address and the PE product.
                            transItem.VatCode = VATCodeHelper.VatCodeExemptChecker(permitMasterParent.Address, permitProduct, null);
                            transItem.VatRate = FinanceHelper.GetVatRate(null, transItem.VatCode, DateTime.Now.Date, dc);
                            transItem.TotalProductPrice = (transItem.ProductPrice ?? transItem.UnitPrice) * transItem.Quantity;
                            // Cash sale and the third-party contract number both come from
                            // Permit1's skip order. Without that order, cash sale is false and the
                            // contract number is unchanged.
                            transNew.CashSale = permitMasterParent.SkipOrder != null ? permitMasterParent.SkipOrder.CashSale : false;
                            if (permitMasterParent.SkipOrder != null)
                            {
                                if (!String.IsNullOrWhiteSpace(permitMasterParent.SkipOrder.ThirdPartyContractNo))
                                {
                                    transNew.ThirdPartyContractNo = permitMasterParent.SkipOrder.ThirdPartyContractNo;
                                }
                                else
                                {
                                    transNew.ThirdPartyContractNo = permitMasterParent.SkipOrder.Outlet != null ? permitMasterParent.SkipOrder.Outlet.ThirdPartyContractNo : "";
                                }
                            }


                            transNew.TransactionItems.Add(transItem);

                        }
                    }
                    break;
                // Unlike PermitCharge, the item is priced from the permit's own PPU and Qty.
                case SingleChargeType.Permit:
                    // A null ticketId skips the lookup, so no header fields and no item are set.
                    if (ticketId != null)
                    {
                        var permit = dc.Permits.SingleOrDefault(a => (long)a.Id == ticketId && a.Deleted == false);

                        if (permit != null)
                        {

                            // The ticket number is the permit id as text, created now by the
                            // current user.
                            transNew.TicketNo = "" + permit.Id + "";
                            transNew.TicketCreated = DateTime.Now;
                            transNew.TicketCreatedBy = user;

                            transNew.WebEnabled = permit.Account != null ? permit.Account.WebEnabled : false;
                            transNew.Broker = permit.Account != null ? permit.Account.Broker : false;

                            if (permit.Account != null && permit.Account.AccountManager != null)
                            {
                                transNew.AccountManagerCode = permit.Account.AccountManager.Code;
                                transNew.AccountManagerName = permit.Account.AccountManager.Name;
                            }

                            // Customer order number and skip order id come from the permit itself,
                            // with no fallback.
                            transNew.CustomerOrderNo = permit.CustomerOrderNo;
                            transNew.SkipOrderId = permit.SkipOrderId;

                            AddAccountAddress(transNew, permit.Account, permit.AddressId, dc);


                            if (permit.Address != null)
                            {
                                SetCollectionAddressValues(transNew, permit.AddressId, permit.Address.AddressNo,
                                permit.Address.Name, permit.Address.Line1, permit.Address.Line2,
                                permit.Address.Line3, permit.Address.Town, permit.Address.County,
                                permit.Address.Postcode, permit.Address != null ? permit.Address.AddressType != null ? permit.Address.AddressType.Code : "" : "",
                                permit.Address == null ? (int?)null : permit.Address.AddressTypeId);
                            }

                            if (permit.Address != null)
                            {
                                transNew.AddressReportGroupId = permit.Address.AddressReportGroupId;
                                transNew.AddressReportGroupCode = permit.Address.AddressReportGroup != null ? permit.Address.AddressReportGroup.Code : "";
                                transNew.AddressReportGroupDescription = permit.Address.AddressReportGroup != null ? permit.Address.AddressReportGroup.Description : "";
                            }

                            TransactionItem transItem = new TransactionItem()
                            {
                                TransactionId = transNew.Id,
                                Created = DateTime.Now,
                                CreatedBy = user,
                                EventItemTypeId = (int)Zalronia.Core.Transaction.EventItemType.Default,
                            };

                            transItem.CreateInvoice = permit.Account != null ? permit.Account.CreateInvoices : true;

                            if (permit.SkipOrder != null)
                            {
                                var company = CompanyHelper.GetCompanyFromOutletId(permit.SkipOrder.OutletId, dc);
                                if (company != null)
                                {
                                    transItem.CompanyId = company.Id;
                                    transItem.CompanyCode = company.CompanyCode;
                                }
                            }

                            transItem.OutletId = permit.SkipOrder != null ? permit.SkipOrder.OutletId : (int?)null;
                            transItem.OutletCode = permit.SkipOrder != null ? permit.SkipOrder.Outlet != null ? permit.SkipOrder.Outlet.Code : "" : "";
                            transItem.Outlet = permit.SkipOrder != null ? permit.SkipOrder.Outlet != null ? permit.SkipOrder.Outlet.Name : "" : "";
                            transItem.LocationId = permit.SkipOrder != null ? permit.SkipOrder.Outlet != null ? permit.SkipOrder.Outlet.LocationId : (int?)null : (int?)null;
                            transItem.LocationCode = permit.SkipOrder != null ? permit.SkipOrder.Outlet != null ? permit.SkipOrder.Outlet.Location != null ? permit.SkipOrder.Outlet.Location.Code : "" : "" : "";
                            transItem.LocationDescription = permit.SkipOrder != null ? permit.SkipOrder.Outlet != null ? permit.SkipOrder.Outlet.Location != null ? permit.SkipOrder.Outlet.Location.Description : "" : "" : "";

                            var permitProduct = ProductHelper.GetOrCreateProductFromCode("PERMIT", "Permit", user, dc);
                            if (permitProduct != null)
                            {
                                transItem.ProductId = permitProduct.Id;
                            }
                            transItem.ProductCode = "PERMIT";
                            transItem.ProductDescription = permitProduct != null ? permitProduct.Description : "Permit";
                            transItem.SingleInvoiceType = permitProduct != null ? permitProduct.SingleInvoiceType : false;

                            transItem.UnitOfSaleCode = permitProduct != null ? permitProduct.UnitOfSale != null ? permitProduct.UnitOfSale.Code : "Each" : "Each";
                            transItem.UnitOfSaleDescription = permitProduct != null ? permitProduct.UnitOfSale != null ? permitProduct.UnitOfSale.Description : "Each" : "Each";
                            // The activity fields are decided again by the block below.
                            transItem.ActivityCode = permitProduct != null ? permitProduct.ActivityCode != null ? permitProduct.ActivityCode.Code : "K" : "K";

                            if (permitProduct != null && permitProduct.ActivityCode != null)
                            {
                                transItem.ActivityId = permitProduct.ActivityCode.Id;
                                transItem.ActivityCode = permitProduct.ActivityCode.Code;
                                transItem.ActivityDescription = permitProduct.Description;
                            }
                            else
                            {
                                var act = ActivityCodeHelper.GetActivityCodeFromCode("K", dc);
                                if (act != null)
                                {
                                    transItem.ActivityId = act.Id;
                                    transItem.ActivityCode = act.Code;
                                    transItem.ActivityDescription = act.Description;
                                }
                                else
                                {
                                    transItem.ActivityCode = "K";
                                }
                            }


                            // As in the other permit branches, AreaCode and AreaDescription both
                            // take the permit area's AuthorizedBy text. AreaId is left unset.
                            transItem.AreaCode = permit.PermitArea != null ? permit.PermitArea.AuthorizedBy : "";
                            transItem.AreaDescription = permit.PermitArea != null ? permit.PermitArea.AuthorizedBy : "";
                            transItem.ZoneId = permit.Address == null ? (int?)null : permit.Address.ZoneId;
                            transItem.ZoneCode = permit.Address != null ? permit.Address.Zone != null ? permit.Address.Zone.Code : "" : "";
                            transItem.ZoneDescription = permit.Address != null ? permit.Address.Zone != null ? permit.Address.Zone.Description : "" : "";

                            if (permit.Address != null)
                            {
                                transNew.SalesRepId = permit.Address.SalesRepId;
                                transNew.SalesRepCode = permit.Address.SalesRep != null ? permit.Address.SalesRep.Code : "";
                                transNew.SalesRepName = permit.Address.SalesRep != null ? permit.Address.SalesRep.Name : "";
                            }

                            // Quantity and unit price are the permit's own Qty and PPU, so no
                            // caller override touches the item's prices here.
                            transItem.Quantity = permit.Qty;
                            transItem.ProductPrice = permit.PPU;
                            transItem.UnitPrice = permit.PPU;
                            // Example: a PPU of 25.00 and a Qty of 3 give a TotalPrice of 75.00.
                            transItem.TotalPrice = permit.PPU * permit.Qty;
                            transItem.VatCode = VATCodeHelper.VatCodeExemptChecker(permit.Address, permitProduct, null);
                            transItem.VatRate = FinanceHelper.GetVatRate(null, transItem.VatCode, DateTime.Now.Date, dc);
                            // No fallback to UnitPrice here, but both were set from the same PPU.
                            transItem.TotalProductPrice = transItem.ProductPrice * transItem.Quantity;
                            transNew.CashSale = permit.SkipOrder != null ? permit.SkipOrder.CashSale : false;
                            if (permit.SkipOrder != null)
                            {
                                if (!String.IsNullOrWhiteSpace(permit.SkipOrder.ThirdPartyContractNo))
                                {
                                    transNew.ThirdPartyContractNo = permit.SkipOrder.ThirdPartyContractNo;
                                }
                                else
                                {
                                    transNew.ThirdPartyContractNo = permit.SkipOrder.Outlet != null ? permit.SkipOrder.Outlet.ThirdPartyContractNo : "";
                                }
                            }


                            transNew.TransactionItems.Add(transItem);

                        }
                    }
                    break;
                case SingleChargeType.SkipOrderTonageCharge:
                case SingleChargeType.SkipOrderTonageChargeFreeHand:
                    // Both tonnage types share the same build; they differ only in how the order
                    // and charge are found.
                    SkipOrder skipOrder = null;
                    // Both variables stay null unless a lookup below fills them. A null skipOrder
                    // is what stops the header copy and the item.
                    SkipOrderCharge skipOrderCharge = null;

                    // A null ticketId skips every lookup. Neither the ticket number nor an item is
                    // then set by this branch.
                    if (ticketId != null)
                    {
                        // The two tonnage types read ticketId differently. SkipOrderTonageCharge
                        // treats it as a skip job id and takes the ticket number from that job.
                        // The free-hand type treats it as a skip order charge id and uses that
                        // exact charge.
                        if (schType == SingleChargeType.SkipOrderTonageCharge)
                        {
                            // Unlike the other skip job lookups, this uses FirstOrDefault with no
                            // Deleted filter, so a deleted job still matches.
                            var skip = dc.SkipJobs.FirstOrDefault(a => a.Id == ticketId);
                            if (skip != null)
                            {
                                transNew.TicketNo = skip.TicketNo;
                                skipOrder = skip.SkipOrder;
                                // Picks the first undeleted charge on the order whose unit of sale
                                // code is RENTD, RENTW, RENTM or RENTY and whose PPU is above
                                // zero. That charge supplies product, unit, activity and price for
                                // the tonnage item. Charges with a null or zero PPU are never
                                // chosen. If none qualify, the item is still added, without
                                // product or charge price.
                                skipOrderCharge = skip.SkipOrder.SkipOrderCharges.FirstOrDefault(c => c.Deleted == false && c.UnitOfSale != null &&
                                    (c.UnitOfSale.Code == "RENTD" || c.UnitOfSale.Code == "RENTW" ||
                                    c.UnitOfSale.Code == "RENTM" || c.UnitOfSale.Code == "RENTY") && c.PPU != null && c.PPU > 0);
                            }
                        }
                        else
                        {
                            // The charge is matched by id alone, with no Deleted filter and no
                            // check of its unit of sale or PPU.
                            skipOrderCharge = dc.SkipOrderCharges.FirstOrDefault(a => a.Id == ticketId);
                            if (skipOrderCharge != null)
                            {
                                skipOrder = skipOrderCharge.SkipOrder;
                            }
                            // The system ticket number is requested before checking whether the
                            // charge was found. It is requested even when the lookup returned
                            // nothing and no item is added.
                            transNew.TicketNo = "" + SettingsHelper.GetNextSystemTicketNo(dc) + "";
                        }

                        if (skipOrder != null)
                        {
                            // The header links only to the order. No SkipTicketId is written, even
                            // when ticketId named a skip job.
                            transNew.SkipOrderId = skipOrder.Id;
                            // The branch sets its own timestamp, but the common step after the
                            // switch sets it again.
                            transNew.EventTimestamp = paramaters.OverrideEventTimestamp != null ? paramaters.OverrideEventTimestamp : DateTime.Now;
                            transNew.WebEnabled = skipOrder.Account != null ? skipOrder.Account.WebEnabled : false;
                            transNew.Broker = skipOrder.Account != null ? skipOrder.Account.Broker : false;
                            if (!String.IsNullOrWhiteSpace(skipOrder.ThirdPartyContractNo))
                            {
                                transNew.ThirdPartyContractNo = skipOrder.ThirdPartyContractNo;
                            }
                            else
                            {
                                transNew.ThirdPartyContractNo = skipOrder.Outlet != null ? skipOrder.Outlet.ThirdPartyContractNo : "";
                            }

                            if (skipOrder.Account != null && skipOrder.Account.AccountManager != null)
                            {
                                transNew.AccountManagerCode = skipOrder.Account.AccountManager.Code;
                                transNew.AccountManagerName = skipOrder.Account.AccountManager.Name;
                            }

                            // The header takes the caller's customer order number. The item takes
                            // the matched charge's CustOrderNo.
                            transNew.CustomerOrderNo = paramaters.CustomerOrderNo;

                            AddAccountAddress(transNew, skipOrder.Account, skipOrder.AddressId, dc);

                            // The address comes from the order's Address row, with Town and
                            // County, not from the order's delivery address fields. With no
                            // Address row, no collection address is set.
                            if (skipOrder.Address != null)
                            {
                                SetCollectionAddressValues(transNew, skipOrder.AddressId, skipOrder.Address.AddressNo,
                                skipOrder.Address.Name, skipOrder.Address.Line1, skipOrder.Address.Line2,
                                skipOrder.Address.Line3, skipOrder.Address.Town, skipOrder.Address.County,
                                skipOrder.Address.Postcode, skipOrder.Address != null ? skipOrder.Address.AddressType != null ? skipOrder.Address.AddressType.Code : "" : "",
                                skipOrder.Address == null ? (int?)null : skipOrder.Address.AddressTypeId);

                                transNew.AddressReportGroupId = skipOrder.Address.AddressReportGroupId;
                                transNew.AddressReportGroupCode = skipOrder.Address.AddressReportGroup != null ? skipOrder.Address.AddressReportGroup.Code : "";
                                transNew.AddressReportGroupDescription = skipOrder.Address.AddressReportGroup != null ? skipOrder.Address.AddressReportGroup.Description : "";
                            }

                            // The tonnage item starts without a quantity; it is set by the
                            // breakdown setting below.
                            TransactionItem transItem = new TransactionItem()
                            {
                                TransactionId = transNew.Id,
                                Created = DateTime.Now,
                                CreatedBy = user,
                                EventItemTypeId = (int)Zalronia.Core.Transaction.EventItemType.Tonnage
                            };

                            transItem.CreateInvoice = skipOrder.Account != null ? skipOrder.Account.CreateInvoices : true;

                            if (skipOrder != null)
                            {
                                var company = CompanyHelper.GetCompanyFromOutletId(skipOrder.OutletId, dc);
                                if (company != null)
                                {
                                    transItem.CompanyId = company.Id;
                                    transItem.CompanyCode = company.CompanyCode;
                                }
                            }

                            // Everything in this block depends on a charge. With none, product,
                            // unit, prices, customer order number and activity all stay unset, and
                            // the K activity fallback is not reached either.
                            if (skipOrderCharge != null)
                            {
                                // ProductId is set only when the charge has a product. ProductCode
                                // and ProductDescription below fall back to empty strings.
                                if (skipOrderCharge.Product != null)
                                {
                                    transItem.ProductId = skipOrderCharge.Product.Id;
                                }
                                // The activity comes from the order's outlet. Without one, the
                                // code K is used; if that row is missing, only the text K is
                                // stored.
                                if (skipOrderCharge.SkipOrder != null && skipOrderCharge.SkipOrder.Outlet != null && skipOrderCharge.SkipOrder.Outlet.ActivityCode != null)
                                {
                                    // The id comes from the outlet's ActivityId, while the null
                                    // check is on its ActivityCode link.
                                    transItem.ActivityId = skipOrderCharge.SkipOrder.Outlet.ActivityId;
                                    transItem.ActivityCode = skipOrderCharge.SkipOrder.Outlet.ActivityCode.Code;
                                    transItem.ActivityDescription = skipOrderCharge.SkipOrder.Outlet.ActivityCode.Description;
                                }
                                else
                                {
                                    var act = ActivityCodeHelper.GetActivityCodeFromCode("K", dc);
                                    if (act != null)
                                    {
                                        transItem.ActivityId = act.Id;
                                        transItem.ActivityCode = act.Code;
                                        transItem.ActivityDescription = act.Description;
                                    }
                                    else
                                    {
                                        transItem.ActivityCode = "K";
                                    }
                                }


                                transItem.ProductCode = skipOrderCharge.Product != null ? skipOrderCharge.Product.Code : "";
                                transItem.ProductDescription = skipOrderCharge.Product != null ? skipOrderCharge.Product.Description : "";
                                transItem.SingleInvoiceType = skipOrderCharge.Product != null ? skipOrderCharge.Product.SingleInvoiceType : false;
                                transItem.UnitOfSaleCode = skipOrderCharge.UnitOfSale != null ? skipOrderCharge.UnitOfSale.Code : "";
                                transItem.UnitOfSaleDescription = skipOrderCharge.UnitOfSale != null ? skipOrderCharge.UnitOfSale.Description : "";

                                transItem.ProductPrice = skipOrderCharge.PPU;
                                transItem.UnitPrice = skipOrderCharge.PPU;
                                transItem.CustomerOrderNo = skipOrderCharge.CustOrderNo;

                                if (skipOrderCharge.Product != null && skipOrderCharge.Product.ProductType != null)
                                {
                                    transItem.ProductGroupCode = skipOrderCharge.Product.ProductType.Code;
                                    transItem.ProductGroupDesc = skipOrderCharge.Product.ProductType.Description;
                                    transItem.ProductGroupId = skipOrderCharge.Product.ProductType.Id;
                                }
                            }


                            // Area and zone are read through the navigation properties. AreaId is
                            // not copied for this type.
                            transItem.AreaCode = skipOrder.AreaCode != null ? skipOrder.AreaCode.Code : "";
                            transItem.AreaDescription = skipOrder.AreaCode != null ? skipOrder.AreaCode.Description : "";
                            // ZoneId is copied even when the Zone row is not loaded. Code and
                            // description then fall back to empty.
                            transItem.ZoneId = skipOrder.ZoneId;
                            transItem.ZoneCode = skipOrder.Zone != null ? skipOrder.Zone.Code : "";
                            transItem.ZoneDescription = skipOrder.Zone != null ? skipOrder.Zone.Description : "";

                            transNew.SalesRepId = skipOrder.RepId;
                            transNew.SalesRepCode = skipOrder.SalesRep != null ? skipOrder.SalesRep.Code : "";
                            transNew.SalesRepName = skipOrder.SalesRep != null ? skipOrder.SalesRep.Name : "";

                            // OutletId is copied as stored. Location id, code and description
                            // become null or empty when the outlet row is missing.
                            transItem.OutletId = skipOrder.OutletId;
                            transItem.OutletCode = skipOrder.Outlet != null ? skipOrder.Outlet.Code : "";
                            transItem.Outlet = skipOrder.Outlet != null ? skipOrder.Outlet.Name : "";
                            transItem.LocationId = skipOrder.Outlet == null ? (int?)null : skipOrder.Outlet.LocationId;
                            transItem.LocationCode = skipOrder.Outlet != null ? skipOrder.Outlet.Location != null ? skipOrder.Outlet.Location.Code : "" : "";
                            transItem.LocationDescription = skipOrder.Outlet != null ? skipOrder.Outlet.Location != null ? skipOrder.Outlet.Location.Description : "" : "";

                            // The setting "skiprentalqtybreakdown" defaults to false when missing
                            // or unreadable. When it is true, quantity and unit price come from
                            // the caller and replace the charge PPU set above.
                            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skiprentalqtybreakdown", dc), false))
                            {
                                // Example with the breakdown on: OverrideQty 3 and
                                // OverrideUnitPrice 40.00 give a TotalProductPrice of 120.00.
                                // TotalPrice is whatever the caller passed as OverridePrice.
                                transItem.Quantity = paramaters.OverrideQty;
                                transItem.ProductPrice = paramaters.OverrideUnitPrice;
                                transItem.UnitPrice = paramaters.OverrideUnitPrice;
                                transItem.TotalPrice = paramaters.OverridePrice;
                            }
                            else
                            {
                                // Without the breakdown, quantity is 1 and ProductPrice and
                                // UnitPrice keep the charge PPU. TotalProductPrice therefore
                                // equals that PPU, while TotalPrice is the caller's OverridePrice.
                                // Example: PPU 20.00 and OverridePrice 140.00 give TotalPrice
                                // 140.00 and TotalProductPrice 20.00. When no rental charge
                                // matched, there is no PPU for either price.
                                transItem.Quantity = dummyQty;
                                transItem.TotalPrice = paramaters.OverridePrice;
                            }

                            // The VAT code is worked out with a null product when no rental charge
                            // was found.
                            transItem.VatCode = VATCodeHelper.VatCodeExemptChecker(skipOrder.Address, skipOrderCharge != null ? skipOrderCharge.Product : null, null);
                            transItem.VatRate = FinanceHelper.GetVatRate(null, transItem.VatCode, DateTime.Now.Date, dc);
                            // When no rental charge matched and the breakdown is off, both prices
                            // are unset. Null times 1 stays null, so TotalProductPrice is null.
                            transItem.TotalProductPrice = (transItem.ProductPrice ?? transItem.UnitPrice) * transItem.Quantity;
                            transNew.CashSale = skipOrder.CashSale;

                            transNew.TransactionItems.Add(transItem);

                        }
                    }
                    break;

                case SingleChargeType.AdditionalCharge:
                    // AdditionalCharge always bills the fixed product CCC, whatever the contract
                    // items are.
                    TradeContract tc = null;
                    // A null ticketId skips the contract lookup, so neither header fields nor an
                    // item are set.
                    if (ticketId != null)
                    {
                        // Matched with FirstOrDefault, so two undeleted contracts sharing an id do
                        // not throw, unlike the SingleOrDefault lookups elsewhere.
                        tc = dc.TradeContracts.FirstOrDefault(a => (long)a.Id == ticketId && a.Deleted == false);
                        if (tc != null)
                        {
                            // When the contract number is empty, TicketNo keeps whatever value the
                            // transaction already had.
                            if (!String.IsNullOrEmpty(tc.ContractNo))
                            {
                                transNew.TicketNo = tc.ContractNo;
                            }

                            transNew.WebEnabled = tc.Account != null ? tc.Account.WebEnabled : false;
                            transNew.Broker = tc.Account != null ? tc.Account.Broker : false;

                            // The contract's third-party number is taken as is. It is filled from
                            // the outlet only when blank, further down, and only if a contract
                            // item with an outlet exists.
                            transNew.ThirdPartyContractNo = tc.ThirdPartyContractNo;

                            if (tc.Account != null && tc.Account.AccountManager != null)
                            {
                                transNew.AccountManagerCode = tc.Account.AccountManager.Code;
                                transNew.AccountManagerName = tc.Account.AccountManager.Name;
                            }


                            // The customer order number is the contract's CustomerOrderRef, with
                            // no fallback.
                            transNew.CustomerOrderNo = tc.CustomerOrderRef;

                            AddAccountAddress(transNew, tc.Account, tc.AddressId, dc);

                            if (tc.Address != null)
                            {
                                SetCollectionAddressValues(transNew, tc.AddressId, tc.Address.AddressNo,
                                tc.Address.Name, tc.Address.Line1, tc.Address.Line2,
                                tc.Address.Line3, tc.Address.Town, tc.Address.County,
                                tc.Address.Postcode, tc.Address != null ? tc.Address.AddressType != null ? tc.Address.AddressType.Code : "" : "",
                            tc.Address == null ? (int?)null : tc.Address.AddressTypeId);
                                if (tc.Address != null)
                                {
                                    transNew.AddressReportGroupId = tc.Address.AddressReportGroupId;
                                    transNew.AddressReportGroupCode = tc.Address.AddressReportGroup != null ? tc.Address.AddressReportGroup.Code : "";
                                    transNew.AddressReportGroupDescription = tc.Address.AddressReportGroup != null ? tc.Address.AddressReportGroup.Description : "";
                                }
                            }

                            TransactionItem transItem = new TransactionItem()
                            {
                                TransactionId = transNew.Id,
                                Created = DateTime.Now,
                                CreatedBy = user,
                                Quantity = dummyQty,
                                EventItemTypeId = (int)Zalronia.Core.Transaction.EventItemType.Default,
                            };

                            transItem.CreateInvoice = tc.Account != null ? tc.Account.CreateInvoices : true;

                            // The first undeleted contract item that has an outlet decides the
                            // company. With no such item, no company is set.
                            var contractItem = tc.TradeContractItems.Where(a => a.Deleted == false && a.OutletId != null).FirstOrDefault();

                            if (contractItem != null)
                            {
                                // OutletId.Value cannot be null here, because the Where clause
                                // kept only items with an OutletId.
                                var company = CompanyHelper.GetCompanyFromOutletId(contractItem.OutletId.Value, dc);
                                if (company != null)
                                {
                                    transItem.CompanyId = company.Id;
                                    transItem.CompanyCode = company.CompanyCode;
                                }

                                if (String.IsNullOrWhiteSpace(transNew.ThirdPartyContractNo))
                                {
                                    transNew.ThirdPartyContractNo = contractItem.Outlet != null ? contractItem.Outlet.ThirdPartyContractNo : "";
                                }
                            }

                            // Fetches the product with code CCC, creating it with that description
                            // if it does not exist. The code is written below even if this returns
                            // null.
                            var product = ProductHelper.GetOrCreateProductFromCode("CCC", "Contract Closure Charge", user, dc);
                            if (product != null)
                            {
                                transItem.ProductId = product.Id;
                            }
                            transItem.ProductCode = "CCC";
                            transItem.ProductDescription = product != null ? product.Description : "Contract Closure Charge";
                            transItem.SingleInvoiceType = product != null ? product.SingleInvoiceType : false;

                            transItem.UnitOfSaleCode = product != null ? product.UnitOfSale != null ? product.UnitOfSale.Code : "Each" : "Each";
                            transItem.UnitOfSaleDescription = product != null ? product.UnitOfSale != null ? product.UnitOfSale.Description : "Each" : "Each";

                            // When the product has an activity, the id is the product's
                            // ActivityCodeId and the description is the activity row's own. The
                            // permit branches use the product's description instead.
                            if (product != null && product.ActivityCode != null)
                            {
                                transItem.ActivityId = product.ActivityCodeId;
                                transItem.ActivityCode = product.ActivityCode.Code;
                                transItem.ActivityDescription = product.ActivityCode.Description;
                            }
                            else
                            {
                                // Without an activity on the product, the stored code T is used.
                                // If that row is missing, only the text T is stored, with no id or
                                // description.
                                var act = ActivityCodeHelper.GetActivityCodeFromCode("T", dc);
                                if (act != null)
                                {
                                    transItem.ActivityId = act.Id;
                                    transItem.ActivityCode = act.Code;
                                    transItem.ActivityDescription = act.Description;
                                }
                                else
                                {
                                    transItem.ActivityCode = "T";
                                }
                            }

                            // Only zone fields are set for this type; the area fields stay unset.
                            transItem.ZoneId = tc.Address == null ? (int?)null : tc.Address.ZoneId;
                            transItem.ZoneCode = tc.Address != null ? tc.Address.Zone != null ? tc.Address.Zone.Code : "" : "";
                            transItem.ZoneDescription = tc.Address != null ? tc.Address.Zone != null ? tc.Address.Zone.Description : "" : "";

                            if (tc.Address != null)
                            {
                                transNew.SalesRepId = tc.Address.SalesRepId;
                                transNew.SalesRepCode = tc.Address.SalesRep != null ? tc.Address.SalesRep.Code : "";
                                transNew.SalesRepName = tc.Address.SalesRep != null ? tc.Address.SalesRep.Name : "";
                            }


                            // All three prices are OverridePrice and the quantity is dummyQty, so
                            // TotalProductPrice equals OverridePrice. Example: 90.00 gives 90.00.
                            transItem.ProductPrice = paramaters.OverridePrice;
                            transItem.UnitPrice = paramaters.OverridePrice;
                            transItem.TotalPrice = paramaters.OverridePrice;
                            transItem.VatCode = VATCodeHelper.VatCodeExemptChecker(tc.Address, product, null);
                            transItem.VatRate = FinanceHelper.GetVatRate(null, transItem.VatCode, DateTime.Now.Date, dc);
                            transItem.TotalProductPrice = (transItem.ProductPrice ?? transItem.UnitPrice) * transItem.Quantity;
                            // Cash sale follows the account's CashSalesAc flag, and is false when
                            // the contract has no account.
                            transNew.CashSale = tc.AccountId != null ? tc.Account.CashSalesAc : false;

                            transNew.TransactionItems.Add(transItem);

                        }
                    }

                    break;
                // The TN and NonTN types share one body and split on schType in three places: the
                // event types, the unit of sale and the pricing.
                case SingleChargeType.AdditionalChargeTN:
                case SingleChargeType.AdditionalChargeNonTN:

                    // The first contract item with this id is used. A null or unknown ticketId
                    // leaves the transaction without an item.
                    TradeContractItem tci = dc.TradeContractItems.FirstOrDefault(a => (long)a.Id == ticketId);

                    if (tci != null)
                    {
                        // TicketNo is replaced by the contract number only when that number is
                        // non-empty. Otherwise the header's earlier ticket number stays.
                        if (!String.IsNullOrEmpty(tci.TradeContract.ContractNo))
                        {
                            transNew.TicketNo = tci.TradeContract.ContractNo;
                        }
                        // TradeContractId ties the header to the item's contract.
                        // ContractItemOrderNo carries the item's own customer order number as
                        // given.
                        transNew.TradeContractId = tci.ContractId;
                        transNew.ContractItemOrderNo = tci.CustomerOrderNo;
                        // The contract's OrderNo is stored as a string, empty when there is no
                        // contract or no order number.
                        transNew.ContractOrderNo = tci.TradeContract != null && tci.TradeContract.OrderNo != null ? "" + tci.TradeContract.OrderNo + "" : "";
                        // This may be null. The common tail after the switch then falls back to
                        // DateTime.Now.
                        transNew.EventTimestamp = paramaters.OverrideEventTimestamp;
                        transNew.WebEnabled = tci.TradeContract.Account != null ? tci.TradeContract.Account.WebEnabled : false;
                        transNew.Broker = tci.TradeContract.Account != null ? tci.TradeContract.Account.Broker : false;
                        // Taken from the contract as is. It is filled from the item's outlet
                        // further down only when blank.
                        transNew.ThirdPartyContractNo = tci.TradeContract.ThirdPartyContractNo;

                        if (tci.TradeContract.Account != null && tci.TradeContract.Account.AccountManager != null)
                        {
                            transNew.AccountManagerCode = tci.TradeContract.Account.AccountManager.Code;
                            transNew.AccountManagerName = tci.TradeContract.Account.AccountManager.Name;
                        }

                        // The contract item's customer order number is used unless it is null,
                        // blank or zero. In that case the contract's CustomerOrderRef is used.
                        transNew.CustomerOrderNo = !ExtensionMethods.IsNullWhitespaceOrZero(tci.CustomerOrderNo) ? tci.CustomerOrderNo.ToString() : tci.TradeContract.CustomerOrderRef;

                        AddAccountAddress(transNew, tci.TradeContract.Account, tci.TradeContract.AddressId, dc);

                        // Replaced again near the end of this branch by a value that checks the
                        // contract and account for null first.
                        transNew.CashSale = tci.TradeContract.Account != null ? tci.TradeContract.Account.CashSalesAc : false;

                        if (tci.TradeContract.Address != null)
                        {
                            // The last argument reads AddressTypeId from the row directly, since
                            // this block runs only with an Address.
                            SetCollectionAddressValues(transNew, tci.TradeContract.AddressId, tci.TradeContract.Address.AddressNo,
                            tci.TradeContract.Address.Name, tci.TradeContract.Address.Line1, tci.TradeContract.Address.Line2,
                            tci.TradeContract.Address.Line3, tci.TradeContract.Address.Town, tci.TradeContract.Address.County,
                            tci.TradeContract.Address.Postcode, tci.TradeContract.Address != null ? tci.TradeContract.Address.AddressType != null ? tci.TradeContract.Address.AddressType.Code : "" : "", tci.TradeContract.Address.AddressTypeId);

                            if (tci.TradeContract.Address != null)
                            {
                                transNew.AddressReportGroupId = tci.TradeContract.Address.AddressReportGroupId;
                                transNew.AddressReportGroupCode = tci.TradeContract.Address.AddressReportGroup != null ? tci.TradeContract.Address.AddressReportGroup.Code : "";
                                transNew.AddressReportGroupDescription = tci.TradeContract.Address.AddressReportGroup != null ? tci.TradeContract.Address.AddressReportGroup.Description : "";
                            }
                        }

                        // Quantity and prices are not set at creation; they depend on TN or NonTN
                        // below.
                        var transItem = new TransactionItem()
                        {
                            TransactionId = transNew.Id,
                            Created = DateTime.Now,
                            CreatedBy = user,
                        };
                        // Only AdditionalChargeTN changes the header's EventTypeId, to Invoice.
                        // NonTN leaves the event type as the caller set it and marks the item as a
                        // TransactionCorrection instead.
                        switch (schType)
                        {
                            case SingleChargeType.AdditionalChargeTN:
                                // This sets the header's event type, which the header carries for
                                // the whole transaction, not just for this item.
                                transNew.EventTypeId = (int)Zalronia.Core.Transaction.EventType.Invoice;
                                transItem.EventItemTypeId = (int)Zalronia.Core.Transaction.EventItemType.Default;
                                break;
                            case SingleChargeType.AdditionalChargeNonTN:
                                transItem.EventItemTypeId = (int)Zalronia.Core.Transaction.EventItemType.TransactionCorrection;
                                break;
                        }
                        transItem.CreateInvoice = tci.TradeContract.Account != null ? tci.TradeContract.Account.CreateInvoices : true;
                        // Copies the contract item's PBWAbove figure onto the item's
                        // TonnageOverTNS.
                        transItem.TonnageOverTNS = tci.PBWAbove;
                        if (tci != null)
                        {
                            // The setting "retrievecompanyviaoutletfortrade" defaults to true. In
                            // that case the company comes from the contract item's outlet.
                            // Otherwise it is the contract account's Company. With no contract or
                            // account on that path, CompanyId and CompanyCode stay unset.
                            bool retrieveCompanyViaOutlet = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("retrievecompanyviaoutletfortrade", dc), true);


                            Company comp = null;
                            if (retrieveCompanyViaOutlet)
                            {
                                // Uses the contract item's OutletId, which may be null. A null
                                // helper result leaves CompanyId and CompanyCode unset.
                                comp = CompanyHelper.GetCompanyFromOutletId(tci.OutletId, dc);
                            }
                            else if (tci.TradeContract != null && tci.TradeContract.Account != null)
                            {
                                comp = tci.TradeContract.Account.Company;
                            }

                            if (comp != null)
                            {
                                transItem.CompanyId = comp.Id;
                                transItem.CompanyCode = comp.CompanyCode;
                            }
                        }

                        // ProductId is copied even when the Product row is not loaded. Code and
                        // description then fall back to empty, and SingleInvoiceType to false.
                        transItem.ProductId = tci.ProductId;
                        transItem.ProductCode = tci.Product != null ? tci.Product.Code : "";
                        transItem.ProductDescription = tci.Product != null ? tci.Product.Description : "";
                        transItem.SingleInvoiceType = tci.Product != null ? tci.Product.SingleInvoiceType : false;
                        if (tci.Product != null && tci.Product.ProductType != null)
                        {
                            transItem.ProductGroupCode = tci.Product.ProductType.Code;
                            transItem.ProductGroupDesc = tci.Product.ProductType.Description;
                            transItem.ProductGroupId = tci.Product.ProductType.Id;
                        }
                        // The waste type is stored as the code and description of the product
                        // whose id is WasteTypeId. If that product is not found, both stay unset.
                        if (tci.WasteTypeId != null)
                        {
                            var wasteProduct = ProductHelper.GetProductFromId(tci.WasteTypeId.Value, dc);
                            if (wasteProduct != null)
                            {
                                transItem.WasteType = wasteProduct.Code;
                                transItem.WasteTypeDescription = wasteProduct.Description;
                            }
                        }
                        // Only the TN type uses a fixed unit, fetched or created with code "KG".
                        // NonTN, or a failed lookup, falls back to the contract item's own unit,
                        // or empty when it has none.
                        UnitOfSale unitPPU = null;
                        if (schType == SingleChargeType.AdditionalChargeTN)
                        {
                            // Code KG, description Tonne. The returned row's own code and
                            // description are what get stored.
                            unitPPU = UnitOfSaleHelper.GetOrCreateUnitFromCode("KG", "Tonne", user, dc, false);
                        }
                        if (unitPPU != null)
                        {
                            transItem.UnitOfSaleCode = unitPPU.Code;
                            transItem.UnitOfSaleDescription = unitPPU.Description;
                        }
                        else
                        {
                            // Keyed on UnitOfSaleId. When the id is set, the UnitOfSale row is
                            // read for both fields.
                            transItem.UnitOfSaleCode = tci.UnitOfSaleId != null ? tci.UnitOfSale.Code : "";
                            transItem.UnitOfSaleDescription = tci.UnitOfSaleId != null ? tci.UnitOfSale.Description : "";

                        }
                        // The outlet is taken from the contract item. Its third-party contract
                        // number fills the header only when the contract did not supply one.
                        if (tci.Outlet != null)
                        {
                            // OutletId is copied from the item. The code and name beside it are
                            // guarded on OutletId, while this block is guarded on the Outlet row.
                            transItem.OutletId = tci.OutletId;
                            transItem.OutletCode = tci.OutletId != null ? tci.Outlet.Code : "";
                            transItem.Outlet = tci.OutletId != null ? tci.Outlet.Name : "";
                            transItem.LocationId = tci.Outlet.LocationId;
                            transItem.LocationCode = tci.Outlet.Location != null ? tci.Outlet.Location.Code : "";
                            transItem.LocationDescription = tci.Outlet.Location != null ? tci.Outlet.Location.Description : "";
                            if (String.IsNullOrWhiteSpace(transNew.ThirdPartyContractNo))
                            {
                                transNew.ThirdPartyContractNo = tci.Outlet != null ? tci.Outlet.ThirdPartyContractNo : "";
                            }
                        }



                        // The activity comes from the product's activity code. Otherwise the
                        // stored code T is used. If that code row is missing too, only the text T
                        // is stored, with no id or description.
                        if (tci.Product != null && tci.Product.ActivityCode != null)
                        {
                            transItem.ActivityId = tci.Product.ActivityCodeId;
                            transItem.ActivityCode = tci.Product.ActivityCode.Code;
                            transItem.ActivityDescription = tci.Product.ActivityCode.Description;
                        }
                        else
                        {
                            var act = ActivityCodeHelper.GetActivityCodeFromCode("T", dc);
                            if (act != null)
                            {
                                transItem.ActivityId = act.Id;
                                transItem.ActivityCode = act.Code;
                                transItem.ActivityDescription = act.Description;
                            }
                            else
                            {
                                transItem.ActivityCode = "T";
                            }
                        }
                        // The zone comes from the contract's address, not from the item's outlet.
                        transItem.ZoneId = tci.TradeContract.Address == null ? (int?)null : tci.TradeContract.Address.ZoneId;
                        transItem.ZoneCode = tci.TradeContract.Address != null ? tci.TradeContract.Address.Zone != null ? tci.TradeContract.Address.Zone.Code : "" : "";
                        transItem.ZoneDescription = tci.TradeContract.Address != null ? tci.TradeContract.Address.Zone != null ? tci.TradeContract.Address.Zone.Description : "" : "";

                        // The sales rep is copied only when the contract address has one.
                        // Otherwise the header keeps its existing sales rep values.
                        if (tci.TradeContract.Address != null && tci.TradeContract.Address.SalesRep != null)
                        {
                            transNew.SalesRepId = tci.TradeContract.Address.SalesRepId;
                            transNew.SalesRepCode = tci.TradeContract.Address.SalesRep != null ? tci.TradeContract.Address.SalesRep.Code : "";
                            transNew.SalesRepName = tci.TradeContract.Address.SalesRep != null ? tci.TradeContract.Address.SalesRep.Name : "";
                        }
                        // For NonTN, the setting "tradeselfcontainedchargesqtybreakdown" defaults
                        // to false. With it on, quantity and unit price come from the caller. With
                        // it off, quantity is the contract item's QtyOfBins and the unit price is
                        // its override price per unit, else its list price. TotalPrice is the
                        // caller's OverridePrice either way.
                        if (schType == SingleChargeType.AdditionalChargeNonTN)
                        {
                            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeselfcontainedchargesqtybreakdown", dc), false))
                            {
                                transItem.Quantity = paramaters.OverrideQty;
                                transItem.ProductPrice = paramaters.OverrideUnitPrice;
                                transItem.UnitPrice = paramaters.OverrideUnitPrice;
                                transItem.TotalPrice = paramaters.OverridePrice;
                            }
                            else
                            {
                                // Example with the breakdown off: QtyOfBins 4 and PricePerUnit
                                // 12.50 with no override give a TotalProductPrice of 50.00, while
                                // TotalPrice stays at OverridePrice.
                                transItem.Quantity = tci.QtyOfBins;
                                // OverridePricePerUnit wins whenever it is non-null, even when it
                                // is zero. Otherwise PricePerUnit is used.
                                transItem.ProductPrice = tci.OverridePricePerUnit != null ? tci.OverridePricePerUnit : tci.PricePerUnit;
                                transItem.UnitPrice = transItem.ProductPrice;
                                transItem.TotalPrice = paramaters.OverridePrice;
                            }
                        }
                        else if (schType == SingleChargeType.AdditionalChargeTN)
                        {
                            // TN takes quantity, unit price, total and net weight all from the
                            // caller; nothing here comes from the contract item's price.
                            transItem.Quantity = paramaters.OverrideQty;
                            transItem.ProductPrice = paramaters.OverrideUnitPrice;
                            transItem.UnitPrice = paramaters.OverrideUnitPrice;
                            transItem.TotalPrice = paramaters.OverridePrice;
                            // Only the TN type records a net weight on the item.
                            transItem.Netweight = paramaters.OverrideWeightNet;
                        }
                        transItem.VatCode = VATCodeHelper.VatCodeExemptChecker(tci.TradeContract.Address, tci.Product, null);
                        transItem.VatRate = FinanceHelper.GetVatRate(null, transItem.VatCode, DateTime.Now.Date, dc);
                        // Example: OverrideQty 2.5 and OverrideUnitPrice 80.00 give a
                        // TotalProductPrice of 200.00.
                        transItem.TotalProductPrice = (transItem.ProductPrice ?? transItem.UnitPrice) * transItem.Quantity;
                        // Cash sale is false when the item has no contract or the contract has no
                        // account.
                        transNew.CashSale = tci.ContractId != null ? tci.TradeContract.AccountId != null ? tci.TradeContract.Account.CashSalesAc : false : false;


                        transNew.TransactionItems.Add(transItem);
                    }
                    break;
                // An RMC ticket charge. The header is always filled. An item is added only for the
                // first undeleted job item.
                case SingleChargeType.RMCCharge:
                    var rmcTicket = dc.RMCJobs.SingleOrDefault(a => a.Id == ticketId && a.Deleted == false);
                    if (rmcTicket != null)
                    {
                        transNew.RMCOrderId = rmcTicket.RMCOrderId;
                        // RMCTicketId stores ticketId itself, the key the job was matched on.
                        transNew.RMCTicketId = ticketId;
                        // The job's ticket number is converted to text.
                        transNew.TicketNo = rmcTicket.TicketNo.ToString();
                        transNew.TicketCreated = rmcTicket.Created;
                        transNew.TicketCreatedBy = rmcTicket.CreatedBy;


                        transNew.WebEnabled = rmcTicket.RMCOrder.Account != null ? rmcTicket.RMCOrder.Account.WebEnabled : false;
                        transNew.Broker = rmcTicket.RMCOrder.Account != null ? rmcTicket.RMCOrder.Account.Broker : false;


                        if (rmcTicket.RMCOrder.Account != null && rmcTicket.RMCOrder.Account.AccountManager != null)
                        {
                            transNew.AccountManagerCode = rmcTicket.RMCOrder.Account.AccountManager.Code;
                            transNew.AccountManagerName = rmcTicket.RMCOrder.Account.AccountManager.Name;
                        }

                        if (rmcTicket.RMCOrder.Source != null)
                        {
                            transNew.SourceCode = rmcTicket.RMCOrder.Source.Code;
                            transNew.SourceDescription = rmcTicket.RMCOrder.Source.Description;
                        }

                        // RMC jobs copy no third-party contract number, customer order number or
                        // signatures, so the header keeps any earlier values for those.
                        AddAccountAddress(transNew, rmcTicket.RMCOrder.Account, rmcTicket.RMCOrder.AddressId, dc);

                        // Like the order-based branches, Line4 goes in the town position and the
                        // county is empty.
                        SetCollectionAddressValues(transNew, rmcTicket.RMCOrder.AddressId, rmcTicket.RMCOrder.DeliveryAddressNo,
                        rmcTicket.RMCOrder.DeliveryAddressName, rmcTicket.RMCOrder.DeliveryAddressLine1, rmcTicket.RMCOrder.DeliveryAddressLine2,
                        rmcTicket.RMCOrder.DeliveryAddressLine3, rmcTicket.RMCOrder.DeliveryAddressLine4, "",
                        rmcTicket.RMCOrder.DeliveryAddressPostcode, rmcTicket.RMCOrder.Address != null && rmcTicket.RMCOrder.Address.AddressType != null ? rmcTicket.RMCOrder.Address.AddressType.Code : "",
                        rmcTicket.RMCOrder.Address == null ? (int?)null : rmcTicket.RMCOrder.Address.AddressTypeId);

                        if (rmcTicket.RMCOrder.Address != null)
                        {
                            transNew.AddressReportGroupId = rmcTicket.RMCOrder.Address.AddressReportGroupId;
                            transNew.AddressReportGroupCode = rmcTicket.RMCOrder.Address.AddressReportGroup != null ? rmcTicket.RMCOrder.Address.AddressReportGroup.Code : "";
                            transNew.AddressReportGroupDescription = rmcTicket.RMCOrder.Address.AddressReportGroup != null ? rmcTicket.RMCOrder.Address.AddressReportGroup.Description : "";
                        }

                        // A vehicle code on the job wins. Otherwise the scheduled vehicle's id
                        // directly. With neither, VehicleReg is empty and VehicleId is unchanged.
                        if (!String.IsNullOrEmpty(rmcTicket.Vehicle))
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
                            transNew.VehicleReg = "";
                        }

                        // A non-null job driver wins, even if empty. Otherwise the scheduled
                        // vehicle's default driver, else empty.
                        transNew.VehicleDriver = rmcTicket.Driver == null ? (rmcTicket.VehicleScheduleId == null || rmcTicket.VehicleSchedule.VehicleId == null || rmcTicket.VehicleSchedule.Vehicle.DefaultDriverId == null ? "" : rmcTicket.VehicleSchedule.Vehicle.Driver.Name) : rmcTicket.Driver;

                        transNew.CashSale = rmcTicket.RMCOrder.CashSale;

                        // Only the first undeleted RMC job item is billed. With none, the header
                        // stays filled but no item is added.
                        var rmcJobItem = rmcTicket.RMCJobItems.FirstOrDefault(a => a.Deleted == false);
                        if (rmcJobItem != null)
                        {
                            // This RMC ticket charge is typed Collection. The RMC item type is
                            // used only by AdditionalChargeRMC.
                            TransactionItem transItem = new TransactionItem()
                            {
                                TransactionId = transNew.Id,
                                Created = DateTime.Now,
                                CreatedBy = user,
                                Quantity = dummyQty,
                                EventItemTypeId = (int)Zalronia.Core.Transaction.EventItemType.Collection,
                            };

                            transItem.CreateInvoice = rmcTicket.RMCOrder.Account != null ? rmcTicket.RMCOrder.Account.CreateInvoices : true;

                            if (rmcJobItem.RMCOrderItem != null)
                            {
                                var company = CompanyHelper.GetCompanyFromOutletId(rmcJobItem.RMCOrderItem.OutletId, dc);
                                if (company != null)
                                {
                                    transItem.CompanyId = company.Id;
                                    transItem.CompanyCode = company.CompanyCode;
                                }
                            }
                            // The product with code JOURN wins; otherwise the job item's product.
                            // No cancellation product is consulted.
                            var product = ProductHelper.GetProductFromCode("JOURN", dc);
                            if (product == null && rmcJobItem != null && rmcJobItem.Product != null)
                            {
                                product = rmcJobItem.Product;
                            }

                            if (product != null)
                            {
                                transItem.ProductCode = product.Code;
                                transItem.ProductDescription = product.Description;
                                transItem.ProductCapacity = product.Capacity;
                                transItem.ProductId = product.Id;
                                transItem.SingleInvoiceType = product.SingleInvoiceType;
                                transItem.ProductGroupCode = product.ProductType != null ? product.ProductType.Code : "";
                                transItem.ProductGroupDesc = product.ProductType != null ? product.ProductType.Description : "";
                                transItem.ProductGroupId = product.ProductTypeId;
                            }

                            // Holds an Outlet: the job's outlet when set, else the order item's
                            // outlet.
                            var outlet = rmcTicket.Outlet != null ? rmcTicket.Outlet : rmcJobItem.RMCOrderItem.Outlet;

                            // With no outlet, the outlet, location and activity fields stay unset.
                            // Company is set independently from the order item's outlet above.
                            if (outlet != null)
                            {
                                transItem.OutletId = outlet.Id;
                                transItem.OutletCode = outlet.Code;
                                transItem.Outlet = outlet.Name;
                                transItem.LocationId = outlet.LocationId;
                                transItem.LocationCode = outlet.Location != null ? outlet.Location.Code : "";
                                transItem.LocationDescription = outlet.Location != null ? outlet.Location.Description : "";
                                transItem.ActivityId = outlet.ActivityId;
                                transItem.ActivityCode = outlet.ActivityCode != null ? outlet.ActivityCode.Code : "";
                                transItem.ActivityDescription = outlet.ActivityCode != null ? outlet.ActivityCode.Description : "";
                            }

                            transItem.UnitOfSaleCode = rmcJobItem.UnitOfSale != null ? rmcJobItem.UnitOfSale.Code : "";
                            transItem.UnitOfSaleDescription = rmcJobItem.UnitOfSale != null ? rmcJobItem.UnitOfSale.Description : "";

                            transItem.AreaId = rmcJobItem.RMCJob.RMCOrder.AreaId;
                            transItem.AreaCode = rmcJobItem.RMCJob.RMCOrder.AreaId == null ? "" : rmcJobItem.RMCJob.RMCOrder.AreaCode.Code;
                            transItem.AreaDescription = rmcJobItem.RMCJob.RMCOrder.AreaId == null ? "" : rmcJobItem.RMCJob.RMCOrder.AreaCode.Description;
                            transItem.ZoneId = rmcJobItem.RMCJob.RMCOrder.ZoneId;
                            transItem.ZoneCode = rmcJobItem.RMCJob.RMCOrder.ZoneId == null ? "" : rmcJobItem.RMCJob.RMCOrder.Zone.Code;
                            transItem.ZoneDescription = rmcJobItem.RMCJob.RMCOrder.ZoneId == null ? "" : rmcJobItem.RMCJob.RMCOrder.Zone.Description;

                            transNew.SalesRepId = rmcJobItem.RMCJob.RMCOrder.RepId;
                            transNew.SalesRepCode = rmcJobItem.RMCJob.RMCOrder.SalesRep != null ? rmcJobItem.RMCJob.RMCOrder.SalesRep.Code : "";
                            transNew.SalesRepName = rmcJobItem.RMCJob.RMCOrder.SalesRep != null ? rmcJobItem.RMCJob.RMCOrder.SalesRep.Name : "";

                            // Product, unit and total price all equal OverridePrice with quantity
                            // 1.
                            transItem.ProductPrice = paramaters.OverridePrice;
                            transItem.UnitPrice = paramaters.OverridePrice;
                            transItem.TotalPrice = paramaters.OverridePrice;
                            transItem.VatCode = VATCodeHelper.VatCodeExemptChecker(rmcJobItem.RMCJob.RMCOrder.Address, product, null);
                            transItem.VatRate = FinanceHelper.GetVatRate(null, transItem.VatCode, DateTime.Now.Date, dc);

                            transItem.Notes = String.Format("{0} : {1}", schType.ToString(), paramaters.OverrideNotes);
                            transItem.TotalProductPrice = (transItem.ProductPrice ?? transItem.UnitPrice) * transItem.Quantity;
                            transNew.TransactionItems.Add(transItem);

                        }
                    }
                    break;

                // ticketId is a skip order charge id; the item is of type RMC and is priced
                // entirely from the caller.
                case SingleChargeType.AdditionalChargeRMC:
                    // Matches only an undeleted charge with this id. SingleOrDefault throws if two
                    // undeleted charges share it.
                    var skipCharge = dc.SkipOrderCharges.SingleOrDefault(a => a.Id == ticketId && a.Deleted == false);
                    if (skipCharge != null)
                    {
                        transNew.SkipOrderId = skipCharge.OrderId;
                        // Each call takes a fresh system ticket number and stamps the ticket as
                        // created now by the current user, not with the order's details.
                        transNew.TicketNo = "" + SettingsHelper.GetNextSystemTicketNo(dc) + "";
                        transNew.TicketCreated = DateTime.Now;
                        transNew.TicketCreatedBy = user;
                        // TicketOrderedBy comes from the order, since no job is involved.
                        transNew.TicketOrderedBy = skipCharge.SkipOrder.OrderedBy;

                        transNew.WebEnabled = skipCharge.SkipOrder.Account != null ? skipCharge.SkipOrder.Account.WebEnabled : false;
                        transNew.Broker = skipCharge.SkipOrder.Account != null ? skipCharge.SkipOrder.Account.Broker : false;


                        if (!String.IsNullOrWhiteSpace(skipCharge.SkipOrder.ThirdPartyContractNo))
                        {
                            transNew.ThirdPartyContractNo = skipCharge.SkipOrder.ThirdPartyContractNo;
                        }
                        else
                        {
                            transNew.ThirdPartyContractNo = skipCharge.SkipOrder.Outlet != null ? skipCharge.SkipOrder.Outlet.ThirdPartyContractNo : "";
                        }

                        if (skipCharge.SkipOrder.Account != null && skipCharge.SkipOrder.Account.AccountManager != null)
                        {
                            transNew.AccountManagerCode = skipCharge.SkipOrder.Account.AccountManager.Code;
                            transNew.AccountManagerName = skipCharge.SkipOrder.Account.AccountManager.Name;
                        }

                        transNew.CustomerOrderNo = !String.IsNullOrEmpty(skipCharge.SkipOrder.CustOrderNo) ? skipCharge.SkipOrder.CustOrderNo : skipCharge.SkipOrder.CustOrderNo;

                        if (skipCharge.SkipOrder.Source != null)
                        {
                            transNew.SourceCode = skipCharge.SkipOrder.Source.Code;
                            transNew.SourceDescription = skipCharge.SkipOrder.Source.Description;
                        }

                        AddAccountAddress(transNew, skipCharge.SkipOrder.Account, skipCharge.SkipOrder.AddressId, dc);

                        SetCollectionAddressValues(transNew, skipCharge.SkipOrder.AddressId, skipCharge.SkipOrder.DeliveryAddressNo,
                        skipCharge.SkipOrder.DeliveryAddressName, skipCharge.SkipOrder.DeliveryAddressLine1, skipCharge.SkipOrder.DeliveryAddressLine2,
                        skipCharge.SkipOrder.DeliveryAddressLine3, skipCharge.SkipOrder.DeliveryAddressLine4, "",
                        skipCharge.SkipOrder.DeliveryAddressPostcode, skipCharge.SkipOrder.Address != null ? skipCharge.SkipOrder.Address.AddressType != null ? skipCharge.SkipOrder.Address.AddressType.Code : "" : "",
                        skipCharge.SkipOrder.Address == null ? (int?)null : skipCharge.SkipOrder.Address.AddressTypeId);

                        if (skipCharge.SkipOrder.Address != null)
                        {
                            transNew.AddressReportGroupId = skipCharge.SkipOrder.Address.AddressReportGroupId;
                            transNew.AddressReportGroupCode = skipCharge.SkipOrder.Address.AddressReportGroup != null ? skipCharge.SkipOrder.Address.AddressReportGroup.Code : "";
                            transNew.AddressReportGroupDescription = skipCharge.SkipOrder.Address.AddressReportGroup != null ? skipCharge.SkipOrder.Address.AddressReportGroup.Description : "";
                        }


                        transNew.CashSale = skipCharge.SkipOrder.CashSale;

                        // Quantity is not set at creation; it is taken from OverrideQty below.
                        var transItem = new TransactionItem()
                        {
                            TransactionId = transNew.Id,
                            Created = DateTime.Now,
                            CreatedBy = user,
                            EventItemTypeId = (int)Zalronia.Core.Transaction.EventItemType.RMC
                        };

                        transItem.CreateInvoice = skipCharge.SkipOrder.Account != null ? skipCharge.SkipOrder.Account.CreateInvoices : true;

                        if (skipCharge.SkipOrder != null)
                        {
                            var company = CompanyHelper.GetCompanyFromOutletId(skipCharge.SkipOrder.OutletId, dc);
                            if (company != null)
                            {
                                transItem.CompanyId = company.Id;
                                transItem.CompanyCode = company.CompanyCode;
                            }
                        }

                        // The product comes from the charge with no JOURN lookup. A charge without
                        // a product leaves the product fields and the VAT product empty.
                        var product = skipCharge.Product;

                        // Links the item back to the exact skip order charge that was billed.
                        transItem.SkipOrderChargeId = skipCharge.Id;

                        if (product != null)
                        {
                            transItem.ProductId = product.Id;
                            transItem.ProductCode = product.Code;
                            transItem.ProductDescription = product.Description;
                            transItem.ProductCapacity = product.Capacity;
                            transItem.SingleInvoiceType = product.SingleInvoiceType;
                            if (product.ProductType != null)
                            {
                                transItem.ProductGroupCode = product.ProductType.Code;
                                transItem.ProductGroupDesc = product.ProductType.Description;
                                transItem.ProductGroupId = product.ProductType.Id;
                            }
                        }

                        // The charge's own outlet wins over the order's outlet. With neither,
                        // outlet, location and activity fields stay unset.
                        Outlet outlet = null;
                        // When the charge has an OutletId but its Outlet row is not loaded, outlet
                        // stays null. The order's outlet is not tried, because the else branch is
                        // skipped.
                        if (skipCharge.OutletId != null)
                        {

                            outlet = skipCharge.Outlet;
                        }
                        else if (skipCharge.SkipOrder.OutletId != null)
                        {
                            outlet = skipCharge.SkipOrder.Outlet;
                        }

                        if (outlet != null)
                        {
                            transItem.OutletId = outlet.Id;
                            transItem.OutletCode = outlet.Code;
                            transItem.Outlet = outlet.Name;
                            transItem.LocationId = outlet.LocationId;
                            transItem.LocationCode = outlet.Location != null ? outlet.Location.Code : "";
                            transItem.LocationDescription = outlet.Location != null ? outlet.Location.Description : "";
                            transItem.ActivityId = outlet.ActivityId;
                            transItem.ActivityCode = outlet.ActivityCode != null ? outlet.ActivityCode.Code : "";
                            transItem.ActivityDescription = outlet.ActivityCode != null ? outlet.ActivityCode.Description : "";
                        }

                        // The unit of sale comes from the charge. When the charge has none, the
                        // unit fields stay unset rather than defaulting to EACH.
                        var unitPPU = skipCharge.UnitOfSale;
                        if (unitPPU != null)
                        {
                            transItem.UnitOfSaleCode = unitPPU.Code;
                            transItem.UnitOfSaleDescription = unitPPU.Description;
                        }

                        transItem.AreaId = skipCharge.SkipOrder.AreaId;
                        transItem.AreaCode = skipCharge.SkipOrder.AreaId == null ? "" : skipCharge.SkipOrder.AreaCode.Code;
                        transItem.AreaDescription = skipCharge.SkipOrder.AreaId == null ? "" : skipCharge.SkipOrder.AreaCode.Description;
                        transItem.ZoneId = skipCharge.SkipOrder.ZoneId;
                        transItem.ZoneCode = skipCharge.SkipOrder.ZoneId == null ? "" : skipCharge.SkipOrder.Zone.Code;
                        transItem.ZoneDescription = skipCharge.SkipOrder.ZoneId == null ? "" : skipCharge.SkipOrder.Zone.Description;

                        transNew.SalesRepId = skipCharge.SkipOrder.RepId;
                        transNew.SalesRepCode = skipCharge.SkipOrder.SalesRep != null ? skipCharge.SkipOrder.SalesRep.Code : "";
                        transNew.SalesRepName = skipCharge.SkipOrder.SalesRep != null ? skipCharge.SkipOrder.SalesRep.Name : "";

                        // Unit price, total and quantity all come from the caller here, not from
                        // the charge's stored price.
                        transItem.ProductPrice = paramaters.OverrideUnitPrice;
                        transItem.UnitPrice = paramaters.OverrideUnitPrice;
                        transItem.TotalPrice = paramaters.OverridePrice;
                        transItem.Quantity = paramaters.OverrideQty;
                        decimal? overridePPU = null;

                        // Done this because for some reason there were some prices coming out as being a different amount to what is input because its
                        // being calculated down.
                        if (paramaters.OverrideQty != 2)
                        {
                            // Divides the caller's total back down to a per-unit amount for the
                            // rounding below. A null on either side gives null. A non-null
                            // TotalPrice divided by an OverrideQty of zero throws
                            // DivideByZeroException.
                            overridePPU = transItem.TotalPrice / paramaters.OverrideQty;
                        }

                        transItem.VatCode = VATCodeHelper.VatCodeExemptChecker(skipCharge.SkipOrder.Address, product, null);
                        transItem.VatRate = FinanceHelper.GetVatRate(null, transItem.VatCode, DateTime.Now.Date, dc);


                        transItem.Notes = String.Format("{0} : {1}", schType.ToString(), paramaters.OverrideNotes);
                        transItem.InvoiceNotes = paramaters.InvoiceItemNotes;

                        // Rounds to two places, midpoint away from zero, after multiplying the
                        // per-unit value back up. Example: TotalPrice 10.00 with OverrideQty 3
                        // gives 3.3333333333333333333333333333 per unit. Times 3 that is
                        // 9.9999999999999999999999999999, which rounds back to 10.00. When
                        // OverrideQty is 2 the per-unit value stays null and UnitPrice times
                        // Quantity is used instead, e.g. 4.50 × 2 = 9.00. A null product becomes 0
                        // through GetValueOrDefault before rounding.
                        transItem.TotalProductPrice = Math.Round(((overridePPU ?? transItem.UnitPrice) * transItem.Quantity).GetValueOrDefault(), 2, MidpointRounding.AwayFromZero);
                        transNew.TransactionItems.Add(transItem);
                    }
                    break;
                // No record is looked up by ticketId. Ticket, account, address and collection come
                // from paramaters, and no item is added.
                default:
                    // A caller's TicketNo is kept; otherwise the next system ticket number is
                    // used.
                    if (String.IsNullOrEmpty(paramaters.TicketNo))
                        transNew.TicketNo = "" + SettingsHelper.GetNextSystemTicketNo(dc) + "";
                    else
                    {
                        transNew.TicketNo = "" + paramaters.TicketNo + "";
                    }
                    // Taken as given, null included; there is no outlet fallback here.
                    transNew.ThirdPartyContractNo = paramaters.ThirdPartyContractNo;
                    // Account-derived fields are set only when an AccountId is passed. An unknown
                    // id gives false for WebEnabled, Broker and CashSale.
                    if (paramaters.AccountId != null)
                    {
                        // With an unknown account id, AddAccountAddress below still runs, with a
                        // null account and null as its fourth argument.
                        var account = AccountHelper.GetAccountFromAccountId(paramaters.AccountId.Value, dc);
                        transNew.WebEnabled = account != null ? account.WebEnabled : false;
                        transNew.Broker = account != null ? account.Broker : false;
                        if (account != null && account.AccountManager != null)
                        {
                            transNew.AccountManagerCode = account.AccountManager.Code;
                            transNew.AccountManagerName = account.AccountManager.Name;
                        }
                        // Cash sale follows the account's CashSalesAc flag, the same flag the
                        // contract branches use.
                        transNew.CashSale = account != null ? account.CashSalesAc : false;

                        AddAccountAddress(transNew, account, paramaters.AddressId, null, dc);
                    }

                    // The collection address is filled only when the address id resolves to a row.
                    if (paramaters.AddressId != null)
                    {
                        // An address id that matches no row leaves the collection address, sales
                        // rep and report group as they were.
                        var address = AddressHelper.GetAddressFromAddressId(paramaters.AddressId.Value, dc);
                        if (address != null)
                        {
                            // Town and County are passed in their own positions, as in the permit
                            // and contract branches.
                            SetCollectionAddressValues(transNew, address.Id, address.AddressNo,
                            address.Name, address.Line1, address.Line2,
                            address.Line3, address.Town, address.County,
                            address.Postcode, address.AddressType != null ? address.AddressType.Code : "", address.AddressTypeId);

                            // The sales rep is copied only when the address has one.
                            if (address.SalesRep != null)
                            {
                                transNew.SalesRepId = address.SalesRepId;
                                transNew.SalesRepCode = address.SalesRep.Code;
                                transNew.SalesRepName = address.SalesRep.Name;
                            }

                            if (address != null)
                            {
                                transNew.AddressReportGroupId = address.AddressReportGroupId;
                                transNew.AddressReportGroupCode = address.AddressReportGroup != null ? address.AddressReportGroup.Code : "";
                                transNew.AddressReportGroupDescription = address.AddressReportGroup != null ? address.AddressReportGroup.Description : "";
                            }
                        }
                    }
                    // The collection id is stored even if no collection row matches. Round details
                    // are filled only when the row and its round exist.
                    if (paramaters.CollectionId != null)
                    {
                        transNew.CollectionId = paramaters.CollectionId;
                        // Matched with FirstOrDefault and no Deleted filter.
                        var collection = dc.Collections.FirstOrDefault(a => a.Id == paramaters.CollectionId);
                        if (collection != null)
                        {
                            // RoundId is copied as stored, null included. Round text and type are
                            // filled only when the Round row, and then its RoundType, are loaded.
                            transNew.RoundId = collection.RoundId == null ? (int?)null : collection.RoundId.Value;
                            if (collection.Round != null)
                            {
                                transNew.Round = collection.Round.Description;
                                if (collection.Round.RoundType != null)
                                {
                                    transNew.RoundTypeCode = collection.Round.RoundType.Code;
                                    transNew.RoundType = collection.Round.RoundType.Description;
                                }
                            }
                        }
                    }

                    // The customer order number comes from the caller only, null included.
                    transNew.CustomerOrderNo = paramaters.CustomerOrderNo;
                    break;
            }
            // Runs after every branch, including those that found no record and added no item. The
            // caller's values replace anything a branch copied: EventTimestamp, Notes,
            // VehicleDriver, VehicleId and VehicleReg end up as given in paramaters, nulls
            // included. EventTimestamp falls back to DateTime.Now only here.
            transNew.EventTimestamp = paramaters.OverrideEventTimestamp != null ? paramaters.OverrideEventTimestamp.Value : DateTime.Now;
            // Adds to the header total rather than replacing it, so several charges built onto the
            // same transaction sum up. Example: an existing total of 25.00 plus an OverridePrice
            // of 10.00 gives 35.00. The caller's OverridePrice is added even for Permit and
            // PermitExtension, whose items are priced from the permit rather than from
            // OverridePrice.
            transNew.TotalPrice = transNew.TotalPrice + paramaters.OverridePrice;
            // The header's notes are the caller's raw notes, without the charge type prefix that
            // the items' Notes get.
            transNew.Notes = paramaters.OverrideNotes;
            transNew.VehicleDriver = paramaters.Driver;
            transNew.VehicleId = paramaters.VehicleId;
            transNew.VehicleReg = paramaters.VehicleReg;
            // No branch sets the haulier fields, so they come only from paramaters, null included.
            transNew.HaulierId = paramaters.HaulierId;
            transNew.HaulierCode = paramaters.HaulierCode;
            transNew.HaulierName = paramaters.HaulierName;
            transNew.HaulierInternal = paramaters.HaulierInteral;

            // Times on and off site are always the caller's values, for every charge type.
            transNew.TimeOnSite = paramaters.TimeOnSite;
            transNew.TimeOffSite = paramaters.TimeOffSite;
        }
    }
}
