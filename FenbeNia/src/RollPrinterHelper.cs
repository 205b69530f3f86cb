/*
 * Turns weighbridge jobs into PdfTicket objects that hold the values a printed ticket shows. The
 * two GetTicketReportByTransactions overloads decide between one ticket per job and one ticket per
 * job item, and call GetTicketReportByTransaction for each ticket. That method finds the
 * Transaction linked to the job, either through the job's skip or material job or directly by
 * weighbridge id, and fills the ticket from the transaction and one chosen item. When no
 * transaction, or no live item, is found, it returns GetTicketReport instead, which reads the
 * weighbridge job record itself. Both builders use FillPdfTicketAddress for account and delivery
 * fields. Behaviour is steered throughout by settings read through SettingsHelper from the same
 * data context.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zalronia.DataBase;
using FenbeNia;
using FenbeNia.Finance.Payment;
using Zalronia.Core;
using Zalronia.Core.Modules.Weighbridge;
using System.Data.SqlClient;
using System.Data.Linq;
using Document = iTextSharp.text.Document;
using PdfPTable = iTextSharp.text.pdf.PdfPTable;
using ZalroniaStoreDatabase;
using Core = Zalronia.Core;

namespace FenbeNia
{
	/// <summary>
	/// Static helper whose builder methods return PdfTicket objects; the nested classes hold the
	/// ticket data those methods fill.
	/// </summary>
	public class RollPrinterHelper
	{
		/// <summary>
		/// Returns the tickets for one weighbridge job. With splitWeighbridgeTicketItems set, each
		/// job item gets its own ticket, matched to transaction items by the item's product and
		/// unit codes, and multi-item listing is turned off for those tickets. Otherwise one ticket
		/// covers the whole job and incMultiItemsOnSingleTicket is passed on. The list is empty
		/// only when splitting and the job has no items, or every item is skipped.
		/// </summary>
		public static List<RollPrinterHelper.PdfTicket> GetTicketReportByTransactions(long wbJobId, bool splitWeighbridgeTicketItems, bool incMultiItemsOnSingleTicket, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            var tickets = new List<PdfTicket>();

            // The carrier registration setting is read once and passed down to every ticket; false
            // is the fallback handed to CastAsBool.
            var showCarrierReg = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbWeighbridgeprintcarrierreg", dc), false);
            if (splitWeighbridgeTicketItems)
            {
                // The query has no Deleted filter, so every item row of the job is considered by
                // the skip rule below.
                var jobItems = dc.WeighbridgeJobItems.Where(a => a.WeighbridgeJobId == wbJobId);

                var doNotPrintPartLoad = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbdonotprintpartload", dc), false);
                foreach (var jobItem in jobItems)
                {
                    // Items whose product code is exactly PARTLOAD are skipped when
                    // wbdonotprintpartload is on. Items with no product are never skipped and get
                    // an empty product code.
                    if (doNotPrintPartLoad && jobItem.Product != null && jobItem.Product.Code == "PARTLOAD")
                    {
                        continue;
                    }

                    // A null product or unit becomes an empty string. The item match in
                    // GetTicketReportByTransaction then looks for transaction items with empty
                    // codes and, failing that, falls back to the first live item.
                    tickets.Add(GetTicketReportByTransaction(wbJobId, wbJobItemId: jobItem.Id, weighbirdgeProductCode: jobItem.Product != null ? jobItem.Product.Code : "", weighbridgeUnitCode: jobItem.UnitOfSale != null ? jobItem.UnitOfSale.Code : "", incMultiItemsOnSingleTicket: false,
                        dc: dc, showCarrierReg: showCarrierReg, user: user, dcImage: dcImage));
                }
            }
            else
            {
                // A null job item id makes GetTicketReportByTransaction use the first live
                // transaction item, and makes GetTicketReport sum the weights of all live job
                // items.
                tickets.Add(GetTicketReportByTransaction(wbJobId, wbJobItemId: null, weighbirdgeProductCode: "", weighbridgeUnitCode: "",
                    incMultiItemsOnSingleTicket: incMultiItemsOnSingleTicket, dc: dc, showCarrierReg: showCarrierReg, user: user, dcImage: dcImage));
            }

            return tickets;
        }

        /// <summary>
        /// Works like the single-job overload over a list of job ids and keeps the tickets in list
        /// order. Here MULTILOAD items can also be skipped through the wbdonotprintmultiload
        /// setting. An empty id list returns an empty list.
        /// </summary>
        public static List<PdfTicket> GetTicketReportByTransactions(List<long> wbJobIds, bool splitWeighbridgeTicketItems, bool incMultiItemsOnSingleTicket, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            var tickets = new List<PdfTicket>();

            var showCarrierReg = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbWeighbridgeprintcarrierreg", dc), false);
            foreach (var wbJobId in wbJobIds)
            {
                if (splitWeighbridgeTicketItems)
                {
                    var jobItems = dc.WeighbridgeJobItems.Where(a => a.WeighbridgeJobId == wbJobId);

                    // Both skip settings are read again for each job in the list; each falls back
                    // to false.
                    var doNotPrintPartLoad = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbdonotprintpartload", dc), false);
                    var doNotPrintMultiLoad = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbdonotprintmultiload", dc), false);
                    foreach (var jobItem in jobItems)
                    {
                        // An item is printed unless one of the two skip rules matches. A single
                        // product code can match only one of them, PARTLOAD or MULTILOAD.
                        var addTicketReport = true;
                        if (jobItem.Product != null && jobItem.Product.Code == "PARTLOAD" && doNotPrintPartLoad)
                        {
                            addTicketReport = false;
                        }

                        if (jobItem.Product != null && jobItem.Product.Code == "MULTILOAD" && doNotPrintMultiLoad)
                        {
                            addTicketReport = false;
                        }

                        if (addTicketReport)
                        {
                            tickets.Add(GetTicketReportByTransaction(wbJobId, wbJobItemId: jobItem.Id, weighbirdgeProductCode: jobItem.Product != null ? jobItem.Product.Code : "", weighbridgeUnitCode: jobItem.UnitOfSale != null ? jobItem.UnitOfSale.Code : "", incMultiItemsOnSingleTicket: false,
                                dc: dc, showCarrierReg: showCarrierReg, user: user, dcImage: dcImage));
                        }
                    }
                }
                else
                {
                    tickets.Add(GetTicketReportByTransaction(wbJobId, wbJobItemId: null, weighbirdgeProductCode: "", weighbridgeUnitCode: "",
                        incMultiItemsOnSingleTicket: incMultiItemsOnSingleTicket, dc: dc, showCarrierReg: showCarrierReg, user: user, dcImage: dcImage));
                }
            }

            return tickets;
        }

		/// <summary>
		/// Builds one ticket from the Transaction linked to a weighbridge job. The transaction is
		/// found through the skip or material job named by GetWBType, or directly by weighbridge
		/// id. A chosen item supplies product, weights and outlet, and then order-specific fields,
		/// payments, signatures, images and the questionnaire are added. When no transaction or no
		/// live item exists, the ticket from GetTicketReport is returned instead.
		/// </summary>
		public static PdfTicket GetTicketReportByTransaction(long wbJobId, long? wbJobItemId, string weighbirdgeProductCode, string weighbridgeUnitCode, bool incMultiItemsOnSingleTicket, string user, bool showCarrierReg, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            // Divisor that turns a percentage VAT rate into a fraction: a rate of 20 gives 20 /
            // 100 = 0.2.
            var _vatValue = 100;

			var WBType = WeighbridgeHelper.GetWBType(wbJobId, dc);

			Zalronia.DataBase.Transaction transaction = null;

			// With useonlyweighbridgeticket on, the skip transaction must also point at this
			// weighbridge job. Otherwise the code takes the skip job's transaction that has no
			// weighbridge link, excluding event type id 2. When several match, the one with the
			// highest OriginalTransactionId wins, with null counted as 0.
			if (WBType.SkipJobId != null)
			{
                if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("useonlyweighbridgeticket", dc), false))
                {
                    transaction = dc.Transactions.Where(x => x.SkipTicketId == WBType.SkipJobId && x.WeighbridgeTicketId == wbJobId && x.Deleted == false).FirstOrDefault();
                }
                else
                {
                    transaction = dc.Transactions.Where(x => x.SkipTicketId == WBType.SkipJobId && x.WeighbridgeTicketId == null && x.Deleted == false && x.EventTypeId != 2).OrderByDescending(x => x.OriginalTransactionId ?? 0).FirstOrDefault();
                }
			}
			else if (WBType.MaterialJobId != null)
			{
                //isn't skip, so is material
                if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("useonlyweighbridgeticket", dc), false))
                {
                    // Material jobs follow the same setting but have no event type filter and no
                    // ordering, so FirstOrDefault takes whichever matching row the query yields
                    // first.
                    transaction = dc.Transactions.Where(x => x.MaterialTicketId == WBType.MaterialJobId && x.WeighbridgeTicketId == wbJobId && x.Deleted == false).FirstOrDefault();
                }
                else
                {
                    transaction = dc.Transactions.Where(x => x.MaterialTicketId == WBType.MaterialJobId && x.WeighbridgeTicketId == null && x.Deleted == false).FirstOrDefault();
                }
            }
            else
            {
                //normal weighbridge ticket
                transaction = dc.Transactions.Where(x => x.WeighbridgeTicketId == wbJobId && x.Deleted == false).FirstOrDefault();
			}

			if (transaction != null)
			{
				var ticket = new PdfTicket();

                TransactionItem transactionItem = null;

                // Without a job item, the first live item of the transaction is used. With a job
                // item, the transaction item must match both its product and unit codes. If none
                // matches, the first live item is used, so a split ticket can show another item's
                // details.
                if (!wbJobItemId.HasValue)
                {
                    transactionItem = dc.TransactionItems.Where(x => x.TransactionId == transaction.Id && x.Deleted == false).FirstOrDefault();
                }
                else
                {
                    transactionItem = dc.TransactionItems.Where(x => x.TransactionId == transaction.Id && x.ProductCode == weighbirdgeProductCode && x.UnitOfSaleCode == weighbridgeUnitCode && x.Deleted == false).FirstOrDefault();
                }

                if (transactionItem == null)
                {
                    transactionItem = dc.TransactionItems.Where(x => x.TransactionId == transaction.Id && x.Deleted == false).FirstOrDefault();
                }


                // A transaction with no live items cannot fill the item fields, so the ticket is
                // built from the weighbridge job itself.
                if (transactionItem == null)
                {
                    return GetTicketReport(wbJobId, jobItemId: wbJobItemId, incMultiItemsOnSingleTicket: incMultiItemsOnSingleTicket, dc: dc);
                }

                ticket.IsCashJob = transaction.CashSale;

                // Each live item becomes a PdfTicketItem. EWC, product, activity and waste-type
                // details come from helper lookups for each item. EventItemTypeId is read with
                // .Value, so every live item needs it set; a null value throws
                // InvalidOperationException.
                if (incMultiItemsOnSingleTicket)
                {
                    ticket.TicketItems = transaction.TransactionItems.Where(ti => ti.Deleted == false).Select(ti => new PdfTicketItem()
                    {
                        EWCCode = ti.EWCCode,
                        EWCDescription = EWCHelper.GetEWCDescriptionFromCode(ti.EWCCode, dc),
                        EWCTypeOfWaste = ti.EWCCode == null ? (int?)null : EWCHelper.GetEWCTypeOfWaste(ti.EWCCode, dc),
                        Product = ti.ProductCode,
                        ProductDescription = ti.ProductDescription,
                        ProductExtraDescription = ProductHelper.GetExtraDescription(ti.ProductCode, dc),
                        ProductIsContainer = ProductHelper.IsContainer(ti.ProductCode, dc),
                        ProductIsWasteType = ProductHelper.IsWasteType(ti.ProductCode, dc),
                        WasteType = ti.WasteType,
                        WasteTypeDesc = ti.WasteTypeDescription,
                        Unit = ti.UnitOfSaleCode,
                        UnitOfSaleDesc = ti.UnitOfSaleDescription,
                        PPU = string.Format("{0:C2}", ti.UnitPrice),
                        TotalPrice = string.Format("{0:C2}", ti.TotalPrice),
                        TotalPriceValue = ti.TotalPrice,
                        VatRate = ti.VatRate,
                        Container = ti.ContainedInProductCode,
                        Quantity = ti.Quantity.ToString(),
                        TareWeight = ti.Tareweight.ToString(),
                        GrossWeight = ti.Grossweight.ToString(),
                        GrossWeightDateTime = ti.GrossDateTime,
                        TareWeightDateTime = ti.TareDateTime,
                        NetWeight = ti.Netweight.ToString(),
                        NetWeightValue = ti.Netweight,
                        GrossWeightValue = ti.Grossweight,
                        TareWeightValue = ti.Tareweight,
                        TransItemType = (Core.Transaction.ItemType)ti.EventItemTypeId.Value,
                        ProductCapacity = ti.ProductCapacity,
                        ProductTypeOfWaste = ProductHelper.GetProductTypeOfWaste(ti.ProductCode, dc),
                        ProductActivityCode = ProductHelper.GetProductActivityCode(ti.ProductCode, dc)
                    }).ToList();
                }

                // Header fields are copied from the transaction. PrintCashValues treats a null
                // CashSale as false and is replaced later by the weighbridge job's PrintPrices
                // when that job is found.
                ticket.AccountId = transaction.AccountId;
                ticket.AddressId = transaction.AddressId;
                ticket.TicketNo = transaction.TicketNo;
                ticket.BatchTicketNo = transaction.WeighbridgeBatchTicketNo;
                ticket.TippingSite = transaction.TippLocation;
                ticket.PrintCashValues = transaction.CashSale ?? false;
                ticket.Date = transaction.EventTimestamp;
                ticket.TimeOnSite = transaction.TimeOnSite;
                ticket.TimeOffSite = transaction.TimeOffSite;
                ticket.Vehicle = transaction.VehicleReg;
                ticket.Driver = transaction.VehicleDriver;
                ticket.CustomerOrderNo = transaction.CustomerOrderNo;
                // Only material transactions get an item customer order number; all others get an
                // empty string.
                ticket.ItemCustOrderNo = transaction.MaterialTicketId == null ? "" : MaterialJobHelper.GetCustomerOrderNoFromId(transaction.MaterialTicketId.Value, dc);
                ticket.HaulierRef = transaction.HaulierRef;
                ticket.SICCode = transaction.SicCode;
                ticket.SICDescription = SicCodeHelper.GetSicCodeDescriptionFromCode(transaction.SicCode, dc);

                // The vehicle type comes from the vehicle id when one is set, otherwise from a
                // lookup by registration. It stays null if neither lookup finds a vehicle with a
                // type.
                if (transaction.VehicleId != null)
                {
                    var vehicle = VehicleHelper.GetVehicleFromId(transaction.VehicleId.Value, dc);
                    if (vehicle != null && vehicle.VehicleTypeId != null)
                    {
                        ticket.VehicleType = vehicle.VehicleType.Description;
                    }
                }
                else if (string.IsNullOrEmpty(transaction.VehicleReg) == false)
                {
                    var vehicle = VehicleHelper.GetVehicleFromReg(transaction.VehicleReg, dc);
                    if (vehicle != null && vehicle.VehicleTypeId != null)
                    {
                        ticket.VehicleType = vehicle.VehicleType.Description;
                    }
                }

                if (transaction.HaulierId != null)
                {
                    // HaulierId is converted with Convert.ToInt32, which throws OverflowException
                    // for a value outside the int range.
                    var haulier = SupplierHelper.GetHaulierFromId(Convert.ToInt32(transaction.HaulierId.Value), dc);
                    if (haulier != null)
                    {
                        ticket.Haulier = haulier.Name;
                        ticket.HaulierCode = haulier.Code;
                        ticket.HaulierAddress1 = haulier.Address1;
                        ticket.HaulierAddress2 = haulier.Address2;
                        ticket.HaulierAddress3 = haulier.Address3;
                        ticket.HaulierPostcode = haulier.Postcode;
                        ticket.WasteCarrierLicense = SupplierHelper.GetSupplierLicenseNo(haulier.Code, dc);
                        ticket.WasteCarrierLicExp = SupplierHelper.GetSupplierLicenseExp(haulier.Code, dc);
                    }
                }

                // wbTicket is the weighbridge job that later supplies delivery time, references,
                // carrier override, outlet activity code, job type and payment method. It comes
                // from WeighbridgeTicketId when that is set. Otherwise, for a skip transaction
                // with a tipping ticket number, it is the live weighbridge job whose TicketNo
                // equals that number parsed as a long.
                WeighbridgeJob wbTicket = null;
                if (transaction.WeighbridgeTicketId != null || transaction.TippTicketNo != null)
                {
                    if (transaction.WeighbridgeTicketId != null)
                    {
                        wbTicket = dc.WeighbridgeJobs.Where(a => a.Id == transaction.WeighbridgeTicketId && a.Deleted == false).FirstOrDefault();
                    }
                    else if (!string.IsNullOrEmpty(transaction.TippTicketNo) && transaction.SkipTicketId != null)
                    {
                        var skipJob = dc.SkipJobs.Where(a => a.Id == transaction.SkipTicketId).FirstOrDefault();
                        if (skipJob != null)
                        {
                            // The tipping ticket lookup runs when the skip job has no supplier or
                            // its supplier has Internal set to true. For a supplier with Internal
                            // false, the lookup is skipped and wbTicket stays null.
                            var isInternal = skipJob.Supplier != null ? (skipJob.Supplier.Internal ? false : true) : false;
                            if (isInternal == false)
                            {
                                long tipTicketNo = 0;
                                // A tipping ticket number that does not parse as a long leaves
                                // wbTicket null.
                                if (long.TryParse(transaction.TippTicketNo, out tipTicketNo))
                                {
                                    wbTicket = dc.WeighbridgeJobs.Where(a => a.TicketNo == tipTicketNo && a.Deleted == false).FirstOrDefault();
                                }
                            }
                        }
                    }
                }

                // The totals start at 0 rather than null, so the Math.Abs calls below can read
                // .Value.
                decimal? paymentNet = 0;
                decimal? vat = 0;
                decimal? paymentGross = 0;

                var companyCode = SettingsHelper.LoadSetting("companycode", dc);

                // For skip jobs, when the company code is set and is not ClientCode.seldaria
                // (compared case-insensitively), the ticket is priced from the skip ticket
                // transaction's TotalPrice and the first item's VAT rate. Example: a net of 50 at
                // rate 20 gives a multiplier of 0.2, VAT of 10 and gross of 60. With no item or no
                // rate, the multiplier is null, VAT falls to 0 and gross equals net.
                if (WBType.SkipJobId != null && (companyCode != null && companyCode.ToLower() != ClientCode.seldaria.ToString().ToLower()))
                {
                    paymentNet = dc.Transactions.Where(x => x.SkipTicketId == WBType.SkipJobId && x.EventTypeId == (int)Core.Transaction.EventType.SkipTicket && x.Deleted == false)
                                                  .Select(x => (decimal?)x.TotalPrice).FirstOrDefault() ?? 0;

                    var vatRate = transaction.TransactionItems.Select(x => x.VatRate).FirstOrDefault();
                    var vatMultiplier = vatRate / _vatValue;

                    vat = (paymentNet * vatMultiplier) ?? 0;
                    paymentGross = (paymentNet + vat) ?? 0;
                }
                else
                {
                    // Otherwise each item in TransactionItems adds the absolute value of its
                    // TotalPrice, plus VAT at its own rate. Null prices or rates count as zero.
                    // Example: items of -30 at 20% and 10 at 0% give net 40, VAT 6 and gross 46.
                    foreach (var item in transaction.TransactionItems)
                    {
                        decimal itemPriceOverride = item.TotalPrice == null ? decimal.Zero : Math.Abs(item.TotalPrice.Value);
                        decimal vatPercentage = item.VatRate == null ? decimal.Zero : item.VatRate.Value / 100;
                        decimal itemVat = itemPriceOverride * vatPercentage;

                        paymentNet = paymentNet + itemPriceOverride;
                        vat = vat + itemVat;
                        paymentGross = paymentGross + (itemPriceOverride + itemVat);
                    }
                }

                // The totals are printed as absolute values in the current culture's currency
                // format, so a net of -12.5 prints as a positive 12.50 amount.
                ticket.PaymentNett = string.Format("{0:C}", Math.Abs(paymentNet.Value));
                ticket.PaymentVatt = string.Format("{0:C}", Math.Abs(vat.Value));
                ticket.PaymentGross = string.Format("{0:C}", Math.Abs(paymentGross.Value));

                // The type is chosen in priority order: skip, then material, then the weighbridge
                // job's own type when it is Tipping or Container, and Weighbridge for everything
                // else.
                if (transaction.SkipTicketId != null)
                {
                    ticket.Type = OperationJobType.Skip;
                }
                else if (transaction.MaterialTicketId != null)
                {
                    ticket.Type = OperationJobType.Material;
                }
                else if (wbTicket != null && wbTicket.Type == (int)OperationJobType.Tipping)
                {
                    ticket.Type = OperationJobType.Tipping;
                }
                else if (wbTicket != null && wbTicket.Type == (int)OperationJobType.Container)
                {
                    ticket.Type = OperationJobType.Container;
                }
                else
                {
                    ticket.Type = OperationJobType.Weighbridge;
                }

                if (transaction.SupplierFromId != null)
                {
                    // InternalSupplier stays null when the transaction has no supplier-from id.
                    ticket.InternalSupplier = SupplierHelper.IsInternalSupplier(transaction.SupplierFromId.Value, dc);
                }

                // These values come only from wbTicket. DeliveryTimeNonEstimate is its date's time
                // of day as two-digit hours and minutes, for example 07:05.
                if (wbTicket != null && wbTicket.Date != null)
                {
                    var deliveryTime = wbTicket.Date.Value.TimeOfDay;
                    ticket.DeliveryTimeNonEstimate = string.Format("{0:00}:{1:00}", deliveryTime.Hours, deliveryTime.Minutes);

                    if (wbTicket.MaterialJobId != null)
                    {
                        ticket.RequestedTime = wbTicket.MaterialJob.Time;
                    }

                    ticket.WeighbridgeRef1 = wbTicket.ExternalRef1;
                    ticket.WeighbridgeRef2 = wbTicket.ExternalRef2;
                    ticket.WeighbridgeRef3 = wbTicket.ExternalRef3;

                    ticket.OverrideDate = wbTicket.OverrideDate;
                }

                if (transaction.HaulierCode != null)
                {
                    // The supplier is resolved from the haulier code, including deleted suppliers,
                    // for the given user. When showCarrierReg is on and the weighbridge job has a
                    // carrier override, the override is printed as the licence; otherwise the
                    // supplier's waste carriers id is printed.
                    var supplier = SupplierHelper.GetHaulierFromCodeIncludeDeleted(transaction.HaulierCode, user, dc);
                    if (supplier != null)
                    {
                        ticket.SupplierName = supplier.Name;
                        ticket.SupplierCode = supplier.Code;
                        ticket.Supplierlicense = showCarrierReg && wbTicket != null && !string.IsNullOrEmpty(wbTicket.CarrierIdOverride) ? wbTicket.CarrierIdOverride : supplier.WasteCarriersId;
                    }
                }

                
                if (wbTicket != null && wbTicket.Outlet != null && wbTicket.Outlet.ActivityCode != null && wbTicket.Outlet.ActivityCode.Code != "")
                {
                    ticket.OutletActivityCode = (wbTicket.Outlet.ActivityCode.Code).ToUpper().Trim();
                    if ((wbTicket.Outlet.ActivityCode.Code).ToUpper().Trim() == "I" || (wbTicket.Outlet.ActivityCode.Code).ToUpper().Trim() == "W")
                    {
                        ticket.Direction = "In";
                    }
                    else
                    {
                        ticket.Direction = "Out";
                    }
                }
                else if (transactionItem != null)
                {
                    ticket.OutletActivityCode = transactionItem.ActivityCode.ToUpper().Trim();
                    if (transactionItem.ActivityCode.ToUpper().Trim() == "I" || transactionItem.ActivityCode.ToUpper().Trim() == "W")
                    {
                        ticket.Direction = "In";
                    }
                    else
                    {
                        ticket.Direction = "Out";
                    }
                }

                if (transactionItem != null)
                {
                    if (transactionItem.OutletId != null)
                    {
                        // Outlet details come from the transaction item's outlet id, not from the
                        // weighbridge job's outlet used for the activity code above.
                        var outlet = OutletHelper.GetOutletFromId(transactionItem.OutletId.Value, dc);
                        if (outlet != null)
                        {
                            ticket.OutletCode = outlet.Code;
                            ticket.OutletName = outlet.Name;
                            ticket.OutletInvoiceName = outlet.InvoiceName;
                            ticket.OutletAddress1 = outlet.Address1;
                            ticket.OutletAddress2 = outlet.Address2;
                            ticket.OutletAddress3 = outlet.Address3;
                            ticket.OutletTown = outlet.Town;
                            ticket.OutletPostcode = outlet.Postcode;
                            ticket.OutletPhone = outlet.Telephone;
                            ticket.OutletWasteCode = outlet.WasteCode;
                            ticket.OutletWasteCodeIssuedBy = outlet.LicenseIssuedBy;
                            ticket.OutletType = outlet.Type;
                        }
                    }

                    ticket.LocationCode = transactionItem.LocationCode;

                    // zoneId becomes 0, not null, when the zone code does not resolve, so the zone
                    // block still runs with id 0. It stays null only when the item has no zone
                    // code.
                    int? zoneId = null;
                    TimeSpan? estTimeToSite = null;
                    if (!string.IsNullOrEmpty(transactionItem.ZoneCode))
                    {
                        zoneId = ZoneHelper.GetZoneIdFromCode(transactionItem.ZoneCode, dc) ?? 0;
                    }

                    if (zoneId != null)
                    {
                        // Mileage uses the zone resolved from the item's zone code. ZoneDistance
                        // uses the item's stored ZoneId and is empty unless both ZoneId and
                        // OutletId are set.
                        ticket.Mileage = ZoneRateHelper.GetZoneRateDistanceToSite(zoneId.Value, transactionItem.OutletId, dc);
                        ticket.Zone = transactionItem.ZoneCode;
                        ticket.ZoneDistance = transactionItem.ZoneId != null && transactionItem.OutletId != null ? ZoneRateHelper.GetZoneRateDistanceToSite(transactionItem.ZoneId.Value, transactionItem.OutletId, dc) : "";

                        // A non-empty estimated-time override on the material job replaces the
                        // zone rate's estimated time to site.
                        string estTimeToSiteOverride = null;
                        if (transaction.MaterialTicketId != null)
                        {
                            estTimeToSiteOverride = dc.MaterialJobs.Where(x => x.Id == transaction.MaterialTicketId).Select(x => x.EstTimeToSiteOverride).FirstOrDefault();
                        }

                        if (!string.IsNullOrEmpty(estTimeToSiteOverride))
                        {
                            estTimeToSite = ZoneRateHelper.ConvertToTimespan(estTimeToSiteOverride);
                        }
                        else
                        {
                            var estTimeToSiteDetail = ZoneRateHelper.GetZoneRateEstimatedTimeToSite(zoneId.Value, transactionItem.OutletId, dc);
                            if (estTimeToSiteDetail != null)
                                estTimeToSite = estTimeToSiteDetail.EstTimeToSite;
                        }
                    }

                    // DeliveryTime is the event time plus the estimated travel time, kept as a
                    // time of day, so it wraps past midnight: 23:30 plus 1:00 gives 00:30.
                    if (transactionItem.Transaction.EventTimestamp.HasValue && estTimeToSite.HasValue)
                    {
                        var deliveryTime = (transactionItem.Transaction.EventTimestamp.Value + estTimeToSite.Value).TimeOfDay;
                        ticket.DeliveryTime = string.Format("{0:00}:{1:00}", deliveryTime.Hours, deliveryTime.Minutes);
                    }

                    ticket.EWCCode = transactionItem.EWCCode;
                    ticket.EWCDescription = EWCHelper.GetEWCDescriptionFromCode(transactionItem.EWCCode, dc);
                    ticket.Product = transactionItem.ProductCode;
                    ticket.ProductDescription = transactionItem.ProductDescription;
                    ticket.WasteTypeDesc = transactionItem.WasteTypeDescription;
                    ticket.ProductCapacity = transactionItem.ProductCapacity;
                    ticket.ProductExtraDescription = ProductHelper.GetExtraDescription(transactionItem.ProductCode, dc);
                    ticket.ProductIsRecycled = ProductHelper.IsProductRecyclable(transactionItem.ProductCode, dc);
                    // A null product group code becomes an empty string before trimming.
                    ticket.ProductTypeCode = (transactionItem.ProductGroupCode ?? "").Trim();
                    ticket.ProductActivityCode = ProductHelper.GetProductActivityCode(transactionItem.ProductCode, dc);
                    ticket.Unit = transactionItem.UnitOfSaleCode;
                    ticket.UnitOfSaleDesc = transactionItem.UnitOfSaleDescription;
                    // UnitPrice prefers the override, but PPU shows the base UnitPrice, so the two
                    // can differ on one ticket.
                    ticket.UnitPrice = transactionItem.UnitPriceOverride == null ? transactionItem.UnitPrice : transactionItem.UnitPriceOverride;
                    ticket.PPU = string.Format("{0:C2}", transactionItem.UnitPrice);
                    ticket.Container = transactionItem.ContainedInProductCode;
                    ticket.ContainerDescription = transactionItem.ContainedInProductDescription;
                    ticket.Quantity = Convert.ToString(transactionItem.Quantity);
                    ticket.TareWeight = Convert.ToString(transactionItem.Tareweight);
                    ticket.GrossWeight = Convert.ToString(transactionItem.Grossweight);
                    ticket.NetWeight = Convert.ToString(transactionItem.Netweight);
                    ticket.TareTally = transactionItem.TareTallyNo;
                    ticket.GrossTally = transactionItem.GrossTallyNo;
                    ticket.TareWeightDateTime = transactionItem.TareDateTime;
                    ticket.GrossWeightDateTime = transactionItem.GrossDateTime;
                    ticket.ItemCustomerOrderNo = transactionItem.CustomerOrderNo;
                    ticket.PenCode = transactionItem.PenCode;
                    ticket.PenDesc = transactionItem.PenDescription;
                    ticket.IsCashJob = transactionItem.Transaction.CashSale;

                    ticket.ABPCategory = ProductHelper.GetABPCategory(transactionItem.ProductCode, dc);

                    // A missing GrossType becomes a space (character code 32), which skips the
                    // lookup. Otherwise its first character is cast to WeightInputType, so the
                    // enum values must equal the stored character codes.
                    var grossWeightType = new char?((!string.IsNullOrEmpty(transactionItem.GrossType) ? transactionItem.GrossType.ToCharArray()[0] : ' '));
                    if ((grossWeightType != null ? (int)grossWeightType as int? : null) != 32)
                    {
                        ticket.GrossWeightType = WeighbridgeHelper.GetWeightType((WeightInputType)grossWeightType);
                    }

                    // The tare type follows the same rule as the gross type: an empty value leaves
                    // TareWeightType null.
                    var tareWeightType = new char?((!string.IsNullOrEmpty(transactionItem.TareType) ? transactionItem.TareType.ToCharArray()[0] : ' '));
                    if ((tareWeightType != null ? (int)tareWeightType as int? : null) != 32)
                    {
                        ticket.TareWeightType = WeighbridgeHelper.GetWeightType((WeightInputType)tareWeightType);
                    }
                }

                if (transaction.SkipTicketId != null)
                {
                    ticket.SkipTicketNo = SkipJobHelper.GetTicketNoFromJobId(transaction.SkipTicketId, dc);
                    ticket.IsOrder = true;
                    if (transaction != null)
                    {
                        ticket.TippingSite = transaction.TippLocation;
                        // Skip tickets pass CollectionAddress4 as the fourth delivery line, while
                        // the material and plain branches pass CollectionTown.
                        FillPdfTicketAddress(ticket: ticket, accountId: transaction.AccountId, addNo: transaction.CollectionAddressNo,
                            addName: transaction.CollectionAddressName, addL1: transaction.CollectionAddress1, addL2: transaction.CollectionAddress2,
                            addL3: transaction.CollectionAddress3, addL4: transaction.CollectionAddress4, addPostcode: transaction.CollectionPostcode, dc: dc);
                        ticket.DeliveryAddressContactName = transaction.ContactName;
                        ticket.DeliveryAddressContactTel = transaction.ContactTel;
                    }

                    ticket.OrderNo = transaction.ContractOrderNo;
                    ticket.Product = transactionItem.ProductCode;
                    // Skip tickets always print the unit as EACH, replacing the item's unit of
                    // sale set above.
                    ticket.Unit = "EACH";
                    ticket.Area = transactionItem.AreaCode;
                    ticket.AreaDescription = transactionItem.AreaDescription;
                    ticket.Notes = transaction.Notes;
                    ticket.SkipNotes = transaction.Notes;
                    ticket.WBNotes = transaction.NotesWeighbridge;
                    ticket.IsSkipTicket = true;
                    ticket.IsCashJob = transaction.CashSale;

                    // Method, date and name come from the first successful positive payment found
                    // for the skip job, while PaymentReceived sums all such payments. Example:
                    // payments of 20 and 30 show 50 received, with the first payment's method,
                    // date and name.
                    var payment = dc.Payments.FirstOrDefault(a => a.SkipJobId == transaction.SkipTicketId && a.Deleted == false && a.Success == true && a.Value > 0);
                    if (payment != null)
                    {
                        ticket.PaymentMethod = payment.PaymentType != null ? payment.PaymentType.Type : "";
                        ticket.PaymentReceived = string.Format("{0:C}", dc.Payments.Where(a => a.SkipJobId == transaction.SkipTicketId && a.Deleted == false && a.Success == true && a.Value > 0).Sum(a => a.Value));
                        ticket.PaymentDate = payment.Date.HasValue ? payment.Date.Value.ToShortDateString() : "";
                        ticket.PaymentName = payment.Name;

                        // The auth number is taken from the first successful, non-deleted card
                        // transaction of that one payment.
                        if (payment.CreditCardTransactions.Count(a => a.Deleted == false && a.Success == true) > 0)
                        {
                            ticket.PaymentCreditAuthNo = payment.CreditCardTransactions.Where(a => a.Deleted == false && a.Success == true).Select(a => a.TxAuthNo)
                                .FirstOrDefault();
                        }
                    }

                    var companyCodeSKIP = SettingsHelper.LoadSetting("companycode", dc);
                    // For the ClientCode.torlalia company, a surcharge item on any live
                    // transaction of the skip job replaces the quantity with the job's
                    // SurchargeActualOver and the totals with the surcharge price. Example: a
                    // surcharge of 25 at rate 20 gives VAT 5 and gross 30. With a null rate, the
                    // VAT string keeps its earlier value and the gross sum is null, which formats
                    // as an empty string.
                    if (companyCodeSKIP != null && companyCode.ToLower() == ClientCode.torlalia.ToString().ToLower())
                    {
                        var torlaliaTransactionItem = dc.TransactionItems.FirstOrDefault(x => x.EventItemTypeId == (int)Core.Transaction.ItemType.Surcharge && x.Deleted == false
                                            && x.Transaction.Deleted == false && x.Transaction.SkipTicketId == transaction.SkipTicketId);
                        if (torlaliaTransactionItem != null)
                        {
                            ticket.Quantity = string.Format("{0:0.00}", dc.SkipJobs.Where(x => x.Id == transaction.SkipTicketId).Select(x => x.SurchargeActualOver).FirstOrDefault());
                            ticket.PaymentNett = string.Format("{0:C2}", torlaliaTransactionItem.TotalPrice);
                            if (torlaliaTransactionItem.VatRate != null)
                            {
                                ticket.PaymentVatt = string.Format("{0:C2}", torlaliaTransactionItem.TotalPrice * (torlaliaTransactionItem.VatRate / _vatValue));
                            }
                            ticket.PaymentGross = string.Format("{0:C2}", (torlaliaTransactionItem.TotalPrice + (torlaliaTransactionItem.TotalPrice * (torlaliaTransactionItem.VatRate / _vatValue))));
                        }
                    }

                    // The first live weighbridge job for the skip job supplies the carrier reg and
                    // override date, and replaces TicketNo with its weighbridge ticket number.
                    var wbJob = dc.WeighbridgeJobs.Where(a => a.Deleted == false && a.SkipJobId == transaction.SkipTicketId).FirstOrDefault();
                    if (wbJob != null)
                    {
                        ticket.CarrierReg = wbJob.CarrierIdOverride;
                        ticket.TicketNo = wbJob.TicketNo.ToString();
                        ticket.OverrideDate = wbJob.OverrideDate;
                    }
                }
                else if (transaction.MaterialTicketId != null)
                {
                    // Material tickets follow the skip branch, but keep the item's own unit and
                    // price and add the material job's ticket number, short notes and custom
                    // field.
                    ticket.MaterialTicketNo = MaterialJobHelper.GetTicketNoFromId(transaction.MaterialTicketId.Value, dc).ToString();
                    ticket.IsOrder = true;
                    ticket.TippingSite = transaction.TippLocation;
                    FillPdfTicketAddress(ticket: ticket, accountId: transaction.AccountId, addNo: transaction.CollectionAddressNo,
                       addName: transaction.CollectionAddressName, addL1: transaction.CollectionAddress1, addL2: transaction.CollectionAddress2,
                       addL3: transaction.CollectionAddress3, addL4: transaction.CollectionTown, addPostcode: transaction.CollectionPostcode, dc: dc);
                    ticket.DeliveryAddressContactName = transaction.ContactName;
                    ticket.DeliveryAddressContactTel = transaction.ContactTel;
                    ticket.OrderNo = transaction.ContractOrderNo;
                    ticket.Product = transactionItem.ProductCode;
                    ticket.Unit = transactionItem.UnitOfSaleCode;
                    ticket.UnitOfSaleDesc = transactionItem.UnitOfSaleDescription;
                    ticket.UnitPrice = transactionItem.UnitPriceOverride == null ? transactionItem.UnitPrice : transactionItem.UnitPriceOverride;

                    ticket.Notes = transaction.Notes;
                    ticket.MaterialNotes = transaction.Notes;
                    ticket.MaterialShortNotes = transaction.MaterialTicketId != null ? dc.MaterialJobs.Where(j => j.Id == transaction.MaterialTicketId).Select(j => j.ShortNotes).FirstOrDefault() : "";
                    ticket.WBNotes = transaction.NotesWeighbridge;

                    ticket.Area = transactionItem.AreaCode;
                    ticket.AreaDescription = transactionItem.AreaDescription;
                    ticket.TotalPrice = transactionItem.TotalPrice.ToString();
                    ticket.IsMaterialTicket = true;
                    ticket.IsCashJob = transaction.CashSale;

                    var payment = dc.Payments.FirstOrDefault(a => a.MaterialJobId == transaction.MaterialTicketId && a.Deleted == false && a.Success == true && a.Value > 0);

                    if (payment != null)
                    {
                        ticket.PaymentMethod = payment.PaymentType != null ? payment.PaymentType.Type : "";
                        // The received amount here comes from PaymentHelper.GetMaterialPayments
                        // rather than from a sum in this method.
                        ticket.PaymentReceived = string.Format("{0:C}", PaymentHelper.GetMaterialPayments(transaction.MaterialTicketId.Value, dc));
                        ticket.PaymentDate = payment.Date.HasValue ? payment.Date.Value.ToShortDateString() : "";
                        ticket.PaymentName = payment.Name;

                        if (payment.CreditCardTransactions.Count(a => a.Deleted == false && a.Success == true) > 0)
                        {
                            ticket.PaymentCreditAuthNo = payment.CreditCardTransactions.Where(a => a.Deleted == false && a.Success == true).Select(a => a.TxAuthNo)
                                .FirstOrDefault();
                        }
                    }

                    // When the weighbridge job linked to the material job has a date, its delivery
                    // time and requested time replace the values set earlier from wbTicket.
                    var wbJob = dc.WeighbridgeJobs.Where(a => a.Deleted == false && a.MaterialJobId == transaction.MaterialTicketId).FirstOrDefault();
                    if (wbJob != null)
                    {
                        ticket.CarrierReg = wbJob.CarrierIdOverride;
                        ticket.TicketNo = wbJob.TicketNo.ToString();
                        ticket.OverrideDate = wbJob.OverrideDate;

                        if (wbJob.Date != null)
                        {
                            var deliveryTime = wbJob.Date.Value.TimeOfDay;
                            ticket.DeliveryTimeNonEstimate = string.Format("{0:00}:{1:00}", deliveryTime.Hours, deliveryTime.Minutes);

                            if (wbJob.MaterialJobId != null)
                            {
                                ticket.RequestedTime = wbJob.MaterialJob.Time;
                            }
                        }
                    }

                    // Only material tickets get a custom field value from the job; for other
                    // tickets it is set to an empty string further down.
                    ticket.CustomFieldValue = dc.MaterialJobs.Where(a => a.Id == transaction.MaterialTicketId).Select(a => a.CustomField).FirstOrDefault();
                }
                else
                {
                    // Plain weighbridge tickets take their payment from payments linked to the
                    // transaction's weighbridge job id.
                    FillPdfTicketAddress(ticket: ticket, accountId: transaction.AccountId, addNo: transaction.CollectionAddressNo,
                        addName: transaction.CollectionAddressName, addL1: transaction.CollectionAddress1, addL2: transaction.CollectionAddress2,
                        addL3: transaction.CollectionAddress3, addL4: transaction.CollectionTown, addPostcode: transaction.CollectionPostcode, dc: dc);
                    ticket.Area = transactionItem.AreaCode;
                    ticket.AreaDescription = transactionItem.AreaDescription;
                    ticket.DeliveryAddressContactName = transaction.ContactName;
                    ticket.DeliveryAddressContactTel = transaction.ContactTel;
                    ticket.Notes = transaction.Notes;
                    ticket.WBNotes = transaction.NotesWeighbridge;
                    ticket.IsCashJob = transaction.CashSale;

                    // The same first-payment and summed-amount rule as the skip branch applies
                    // here.
                    var payment = dc.Payments.FirstOrDefault(a => a.WeighbridgeJobId == transaction.WeighbridgeTicketId && a.Deleted == false && a.Success == true && a.Value > 0);
                    if (payment != null)
                    {
                        ticket.PaymentMethod = payment.PaymentType != null ? payment.PaymentType.Type : "";
                        ticket.PaymentReceived = string.Format("{0:C}", dc.Payments.Where(a => a.WeighbridgeJobId == transaction.WeighbridgeTicketId && a.Deleted == false && a.Success == true && a.Value > 0).Sum(a => a.Value));
                        ticket.PaymentDate = payment.Date.HasValue ? payment.Date.Value.ToShortDateString() : "";
                        ticket.PaymentName = payment.Name;
                        if (payment.CreditCardTransactions.Count(a => a.Deleted == false && a.Success == true) > 0)
                        {
                            ticket.PaymentCreditAuthNo = payment.CreditCardTransactions.Where(a => a.Deleted == false && a.Success == true).Select(a => a.TxAuthNo).FirstOrDefault();
                        }
                    }
                }

                // The label comes from a setting and the value from the material job; both end as
                // empty strings rather than null.
                ticket.CustomFieldLabel = SettingsHelper.LoadSetting("createdispatchcustomfieldname", dc);
                ticket.CustomFieldLabel = ticket.CustomFieldLabel != null ? ticket.CustomFieldLabel : "";
                ticket.CustomFieldValue = ticket.CustomFieldValue != null ? ticket.CustomFieldValue : "";


                // Get all matching materials
                var materialJobs = dc.MaterialJobs.Where(
                    j => j.MaterialOrderId == transaction.MaterialOrderId
                && j.MaterialJobItems.Any(mji => mji.Deleted == false && mji.ProductId != null && mji.Product.Code == ticket.Product)
                && j.Deleted == false
                && (j.VehicleScheduleId != null
                        ? (j.VehicleSchedule.Date ?? j.Date ?? DateTime.Today.AddDays(-1)).Date == DateTime.Today
                        : (j.Date ?? DateTime.Today.AddDays(-1)).Date == DateTime.Today));

                // TonnesOrderedToday sums Qty over live material jobs on the transaction's
                // material order that have a live item of the ticket's product and are dated
                // today, using the vehicle schedule date before the job date. A missing date falls
                // back to yesterday, so such a job never counts. A null Qty adds 0, and no match
                // gives 0.
                if (materialJobs != null && materialJobs.Any())
                {
                    ticket.TonnesOrderedToday = materialJobs.Sum(j => j.Qty ?? 0);
                }
                else
                {
                    ticket.TonnesOrderedToday = 0;
                }

                // LoadsToday counts live items of the same product at the same address, on the
                // transaction's calendar day, up to and including its timestamp. NetWeightToday
                // rounds their net weight sum with Math.Round's default to-even rule, so 12.5
                // gives 12 and 13.5 gives 14. A transaction with no address matches nothing and
                // gives zero loads.
                var transactionItems = dc.TransactionItems.Where(ti => ti.Transaction.AddressId != null && ti.Transaction.AddressId == transaction.AddressId && ti.ProductCode == transactionItem.ProductCode && !ti.Deleted && !ti.Transaction.Deleted && ti.Transaction.EventTimestamp.HasValue && ti.Transaction.EventTimestamp.Value.Date == (transaction.EventTimestamp ?? DateTime.Now).Date && ti.Transaction.EventTimestamp <= transaction.EventTimestamp);

                ticket.LoadsToday = transactionItems.Count();
                ticket.NetWeightToday = Convert.ToInt32(Math.Round(transactionItems.Sum(ti => ti.Netweight) ?? 0, 0));

                // When wbTicket is present, its payment method and override date replace those set
                // earlier.
                if (wbTicket != null)
                {
                    ticket.PaymentMethodSelected = wbTicket.PaymentOutType;
                    ticket.OverrideDate = wbTicket.OverrideDate;

                }

                // Complaint tickets take the operator and driver signatures from the From-employee
                // and From-other fields. Other tickets map by direction. In uses the To-employee
                // signature for the operator and the From-employee signature for the driver. Out,
                // or any direction other than In, swaps them.
                if (transaction.EventTypeId == (int)Core.Transaction.EventType.ComplaintTicket)
                {
                    ticket.OperatorSignature = ImageHelper.CreateImage(transaction.FromEmployeeSignature);
                    ticket.DriverSignature = ImageHelper.CreateImage(transaction.FromOtherSignature);
                }
                else
                {
                    if (ticket.Direction == "In")
                    {
                        ticket.OperatorSignature = ImageHelper.CreateImage(transaction.ToEmployeeSignature);
                        ticket.DriverSignature = ImageHelper.CreateImage(transaction.FromEmployeeSignature);
                    }
                    else
                    {
                        ticket.OperatorSignature = ImageHelper.CreateImage(transaction.FromEmployeeSignature);
                        ticket.DriverSignature = ImageHelper.CreateImage(transaction.ToEmployeeSignature);
                    }
                }

                // With wbusewbticketsignatures on, the first live transaction of this weighbridge
                // job replaces the signatures, even when the ticket came from a skip or material
                // transaction. For ClientCode.BrariVan it also replaces the SIC code and
                // description.
                if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbusewbticketsignatures", dc), false))
                {
                    var wbTransaction = dc.Transactions.FirstOrDefault(x => x.WeighbridgeTicketId == wbJobId && x.Deleted == false);
                    if (wbTransaction != null)
                    {
                        if (ClientCodeHelper.GetClientCode(SettingsHelper.LoadSetting("companycode", dc)) == Core.ClientCode.BrariVan)
                        {
                            ticket.SICCode = wbTransaction.SicCode;
                            ticket.SICDescription = SicCodeHelper.GetSicCodeDescriptionFromCode(wbTransaction.SicCode, dc);
                        }
                        ticket.OperatorSignature = ImageHelper.CreateImage(wbTransaction.FromEmployeeSignature);
                        ticket.DriverSignature = ImageHelper.CreateImage(wbTransaction.FromOtherSignature);
                    }
                }

                ticket.ContactNo = transaction.ContactTel;

                // Images are read from the image store by event type, live and non-internal only:
                // cash tickets by skip job, material tickets by material job, empty tickets by
                // batch ticket, and complaint tickets by weighbridge job. For these four types
                // AssociatedImagesRaw becomes a new list, which can be empty; for other types it
                // stays null.
                if (transaction.EventTypeId == (int)Core.Transaction.EventType.CashTicket)
                {
                    var associatedImages = dcImage.Images
                        .Where(a => a.Deleted == false && a.Internal == false && a.Type == (long)StoreType.SkipJob && a.LookupId == transaction.SkipTicketId)
                        .Select(a => a.ImageData).ToList();

                    if (associatedImages != null)
                    {
                        ticket.AssociatedImagesRaw = new List<byte[]>();
                        foreach (var associatedImage in associatedImages)
                        {
                            ticket.AssociatedImagesRaw.Add(associatedImage);
                        }
                    }
                }
                else if (transaction.EventTypeId == (int)Core.Transaction.EventType.MaterialTicket)
                {
                    var associatedImages = dcImage.Images
                        .Where(a => a.Deleted == false && a.Internal == false && a.Type == (long)StoreType.MaterialJob && a.LookupId == transaction.MaterialTicketId)
                        .Select(a => a.ImageData).ToList();

                    if (associatedImages != null)
                    {
                        ticket.AssociatedImagesRaw = new List<byte[]>();
                        foreach (var associatedImage in associatedImages)
                        {
                            ticket.AssociatedImagesRaw.Add(associatedImage);
                        }
                    }
                }
                else if (transaction.EventTypeId == (int)Core.Transaction.EventType.EmptyTicket)
                {
                    var associatedImages = dcImage.Images
                        .Where(a => a.Deleted == false && a.Internal == false && a.Type == (long)StoreType.BatchTicket && a.LookupId == transaction.BatchTicketId)
                        .Select(a => a.ImageData).ToList();

                    if (associatedImages != null)
                    {
                        ticket.AssociatedImagesRaw = new List<byte[]>();
                        foreach (var associatedImage in associatedImages)
                        {
                            ticket.AssociatedImagesRaw.Add(associatedImage);
                        }
                    }
                }
                else if (transaction.EventTypeId == (int)Core.Transaction.EventType.ComplaintTicket)
                {
                    var associatedImages = dcImage.Images
                        .Where(a => a.Deleted == false && a.Internal == false && a.Type == (long)StoreType.WeighbridgeJob && a.LookupId == transaction.WeighbridgeTicketId)
                        .Select(a => a.ImageData).ToList();

                    if (associatedImages != null)
                    {
                        ticket.AssociatedImagesRaw = new List<byte[]>();
                        foreach (var associatedImage in associatedImages)
                        {
                            ticket.AssociatedImagesRaw.Add(associatedImage);
                        }
                    }
                }

                // The linked weighbridge job's carrier override, print-prices flag and creator are
                // applied last, so they replace values from the branches above. A live weighbridge
                // questionnaire result is attached when one exists.
                if (transaction.WeighbridgeTicketId != null)
                {
                    var weighbridgeJob = dc.WeighbridgeJobs.FirstOrDefault(a => a.Id == transaction.WeighbridgeTicketId);
                    if (weighbridgeJob != null)
                    {
                        ticket.CarrierReg = weighbridgeJob.CarrierIdOverride;
                        ticket.PrintCashValues = weighbridgeJob.PrintPrices;
                        ticket.WeighbridgeOperator = weighbridgeJob.CreatedBy;
                    }

                    var questionnaire = dc.QuestionnaireResults.Where(a => a.Deleted == false && a.SystemId == transaction.WeighbridgeTicketId && a.SystemType == (int)QuestionnaireType.Weighbridge).FirstOrDefault();
                    if (questionnaire != null)
                    {
                        ticket.Questionnaire = QuestionnaireHelper.GetQuestionnaireAnswers(questionnaire.Id, dc);
                    }
                }

                return ticket;
			}
			else
            {
                // With no transaction found for the job, the ticket is built from the weighbridge
                // job record.
                return GetTicketReport(wbJobId, jobItemId: wbJobItemId, incMultiItemsOnSingleTicket: incMultiItemsOnSingleTicket, dc: dc);
            }
		}

		/// <summary>
		/// Fills the account details when the account id resolves, and copies the delivery address
		/// fields as given. Delivery external references are looked up by the address number.
		/// Callers choose which source field becomes the fourth delivery line.
		/// </summary>
		private static void FillPdfTicketAddress(PdfTicket ticket, int? accountId, string addNo, string addName, string addL1, string addL2, string addL3, string addL4, string addPostcode, ZalroniaDataContext dc)
		{
			if (accountId != null)
			{
				var account = AccountHelper.GetAccountFromAccountId(accountId.Value, dc);
				if (account != null)
				{
					ticket.AccountNo = account.AccountNo;
					ticket.AccountName = account.Name;
					if (account.Address != null)
					{
						ticket.AccountAddressName = account.Address.Name;
						ticket.AccountAddressLine1 = account.Address.Line1;
						ticket.AccountAddressLine2 = account.Address.Line2;
						ticket.AccountAddressLine3 = account.Address.Line3;
						// The account's town is printed as the fourth account address line.
						ticket.AccountAddressLine4 = account.Address.Town;
						ticket.AccountAddressPostcode = account.Address.Postcode;
					}
				}
			}

			ticket.DeliveryAddressNo = addNo;
			ticket.DeliveryAddressName = addName;
			ticket.DeliveryAddressLine1 = addL1;
			ticket.DeliveryAddressLine2 = addL2;
			ticket.DeliveryAddressLine3 = addL3;
			ticket.DeliveryAddressLine4 = addL4;
			ticket.DeliveryAddressPostcode = addPostcode;

			// The external reference fields stay null when the lookup by address number returns
			// nothing.
			var addressExternalReferences = AddressHelper.GetAddressExtReferencesFromNo(addNo, dc);
			if (addressExternalReferences != null)
			{
				ticket.DeliveryAddressExtRef1 = addressExternalReferences.Ref1;
				ticket.DeliveryAddressExtRef2 = addressExternalReferences.Ref2;
			}
		}

        /// <summary>
        /// Builds a ticket directly from the weighbridge job and its items. If the job id is not
        /// found, a ticket with only default values is returned: Id 0, IsSkipTicket false and an
        /// empty TicketItems list. jobItemId limits the summed weights to one item, and
        /// incMultiItemsOnSingleTicket adds each live item as a line.
        /// </summary>
        public static PdfTicket GetTicketReport(long id, long? jobItemId, bool incMultiItemsOnSingleTicket, Zalronia.DataBase.ZalroniaDataContext dc)
        {
            var _vatValue = 100;

            PdfTicket ticket = new PdfTicket();
			var job = dc.WeighbridgeJobs.Where(a => a.Id == id).FirstOrDefault();
			ticket.IsSkipTicket = false;

			if (job != null)
			{
				ticket.AccountId = job.AccountId;
				ticket.AddressId = job.AddressId;
				ticket.TicketNo = job.TicketNo.ToString();
                ticket.BatchTicketNo = job.BatchTicketNo;
				ticket.Id = id;
				// The job's stored type integer is cast straight to OperationJobType.
				ticket.Type = (OperationJobType)(int)job.Type;
				ticket.Date = job.Date;
				ticket.OverrideDate = job.OverrideDate;
				ticket.TimeOnSite = job.TimeOnSite;
				    ticket.TimeOffSite = job.TimeOffSite;
                    // The registration and driver come from the linked records when present,
                    // otherwise from the free-text overrides.
                    ticket.Vehicle = job.Vehicle != null ? job.Vehicle.Registration : job.VehicleOverride;
                    ticket.VehicleType = job.Vehicle != null && job.Vehicle.VehicleType != null ? job.Vehicle.VehicleType.Description : "";
                    ticket.Driver = job.Driver != null ? job.Driver.Name : job.DriverOverride;
                    ticket.CustomerOrderNo = job.CustomerOrderRef;
                    ticket.ItemCustOrderNo = job.MaterialJobId != null ? job.MaterialJob.CustOrderNo : "";
                    ticket.HaulierRef = job.HaulierRef;
                    ticket.PrintCashValues = job.PrintPrices;
                    ticket.Notes = job.Notes;
                    ticket.MaterialNotes = job.MaterialJobId != null ? job.MaterialJob.Notes : "";
                    ticket.MaterialShortNotes = job.MaterialJobId != null ? job.MaterialJob.ShortNotes : "";
                    ticket.SkipNotes = job.SkipJobId != null ? job.SkipJob.Notes : "";
                    ticket.WBNotes = job.Notes;
                    // The SIC code and description come from the job first, then from the job
                    // address's SIC code, and are otherwise empty.
                    ticket.SICCode = job.SicCode != null ? job.SicCode.Code : (job.Address != null ? (job.Address.SicCode != null ? job.Address.SicCode.Code : "") : "");
                    ticket.SICDescription = job.SicCode != null ? job.SicCode.Description : (job.Address != null ? (job.Address.SicCode != null ? job.Address.SicCode.Description : "") : "");
                    
                    // The setting falls back to true. In that mode the carrier reg is taken from
                    // the job's override, then the vehicle's carrier id (when VehicleId is set),
                    // then the supplier's waste carriers id, then empty. In the other mode a
                    // linked vehicle's carrier id or the supplier id is used, and the override is
                    // used only when there is no vehicle.
                    if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("checkcarrieridoverridefirst", dc), true))
                    {
                        ticket.CarrierReg = !string.IsNullOrEmpty(job.CarrierIdOverride) ? job.CarrierIdOverride : (job.VehicleId.HasValue && !string.IsNullOrEmpty(job.Vehicle.CarrierId) ? job.Vehicle.CarrierId : (job.Supplier != null ? job.Supplier.WasteCarriersId : ""));
                    }
                    else
                    {
                        ticket.CarrierReg = job.Vehicle != null ? (!string.IsNullOrEmpty(job.Vehicle.CarrierId) ? job.Vehicle.CarrierId : (job.Supplier != null ? job.Supplier.WasteCarriersId : "")) : job.CarrierIdOverride;
                    }

                    ticket.WeighbridgeOperator = job.CreatedBy;
                    ticket.IsCashJob = job.CashSale;

					ticket.LocationCode = job.Location != null ? job.Location.Code : "";

                    // Sums over nullable fields skip nulls, and an empty set sums to 0. Example:
                    // gross weights of 12.5 and null print as 12.5, and no matching items print 0.
                    var weighbridgeJobItems = job.WeighbridgeJobItems.Where(ji => (jobItemId == null || ji.Id == jobItemId) && ji.Deleted == false);
                    if (weighbridgeJobItems != null)
                    {
                        ticket.Quantity = Convert.ToString(weighbridgeJobItems.Sum(ji => ji.QtyUnits));
                        ticket.TareWeight = Convert.ToString(weighbridgeJobItems.Sum(ji => ji.TareWeight));
                        ticket.GrossWeight = Convert.ToString(weighbridgeJobItems.Sum(ji => ji.GrossWeight));
                        ticket.NetWeight = Convert.ToString(weighbridgeJobItems.Sum(ji => ji.NettWeight));
                    }
                    // These strings use the job's stored totals as they are, with no absolute
                    // value applied, so a negative total prints as a negative currency amount.
                    ticket.PaymentNett = string.Format("{0:C}", job.PaymentNett);
                    ticket.PaymentVatt = string.Format("{0:C}", job.PaymentVatt);
                    ticket.PaymentGross = string.Format("{0:C}", job.PaymentTotal);
                    ticket.PaymentMethodSelected = job.PaymentOutType;

					ticket.OperatorSignature = ImageHelper.CreateImage(job.OperatorSignature);
					ticket.DriverSignature = ImageHelper.CreateImage(job.DriverSignature);

					ticket.WeighbridgeRef1 = job.ExternalRef1;
					ticket.WeighbridgeRef2 = job.ExternalRef2;
					ticket.WeighbridgeRef3 = job.ExternalRef3;

					// The haulier details are filled as in the transaction path, but from the
					// job's HualierId.
					if (job.HualierId != null)
					{
						var haulier = SupplierHelper.GetHaulierFromId(job.HualierId.Value, dc);
						if (haulier != null)
						{
							ticket.Haulier = haulier.Name;
							ticket.HaulierCode = haulier.Code;
							ticket.HaulierAddress1 = haulier.Address1;
							ticket.HaulierAddress2 = haulier.Address2;
							ticket.HaulierAddress3 = haulier.Address3;
							ticket.HaulierPostcode = haulier.Postcode;
							ticket.WasteCarrierLicense = SupplierHelper.GetSupplierLicenseNo(haulier.Code, dc);
							ticket.WasteCarrierLicExp = SupplierHelper.GetSupplierLicenseExp(haulier.Code, dc);
						}
					}

						TimeSpan? estTimeToSite = null;

						// Here Mileage is a copy of ZoneDistance, which is empty when the job has
						// no outlet.
						if (job.ZoneId != null)
						{
							ticket.Zone = job.Zone.Code;
                            ticket.ZoneDistance = job.OutletId == null ? "" : ZoneRateHelper.GetZoneRateDistanceToSite(job.ZoneId.Value, job.OutletId.Value, dc);
                            ticket.Mileage = ticket.ZoneDistance;

							// A non-empty estimated-time override on the material job replaces the
							// zone rate's estimated time.
							if (job.MaterialJobId != null && !string.IsNullOrEmpty(job.MaterialJob.EstTimeToSiteOverride))
							{
								estTimeToSite = ZoneRateHelper.ConvertToTimespan(job.MaterialJob.EstTimeToSiteOverride);
							}
							else
							{
								var estTimeToSiteDetail = ZoneRateHelper.GetZoneRateEstimatedTimeToSite(job.ZoneId.Value, job.OutletId, dc);
								if (estTimeToSiteDetail != null)
									estTimeToSite = estTimeToSiteDetail.EstTimeToSite;
							}
						}

						// The estimated delivery time wraps past midnight in the same way as the
						// transaction path.
						if (job.Date != null && estTimeToSite != null)
						{
							var deliveryTime = (job.Date.Value + estTimeToSite.Value).TimeOfDay;
							ticket.DeliveryTime = string.Format("{0:00}:{1:00}", deliveryTime.Hours, deliveryTime.Minutes);
						}

						// The non-estimated time is the job date's own time of day, for example
						// 14:07.
						if (job.Date != null)
						{
							var deliveryTime = job.Date.Value.TimeOfDay;
							ticket.DeliveryTimeNonEstimate = string.Format("{0:00}:{1:00}", deliveryTime.Hours, deliveryTime.Minutes);
						}

						if (job.Supplier != null)
						{
							ticket.SupplierName = job.Supplier.Name;
                            ticket.SupplierCode = job.Supplier.Code;
                            ticket.Supplierlicense = job.Supplier.WasteCarriersId;
                            ticket.InternalSupplier = job.Supplier.Internal;
						}

						// Outlet details come from the job's outlet. OutletActivityCode is stored
						// as read, without trimming, while Direction compares the trimmed,
						// upper-cased code. Direction stays null when the outlet has no activity
						// code.
						if (job.OutletId != null)
						{
							var outlet = OutletHelper.GetOutletFromId(job.OutletId.Value, dc);
							if (outlet != null)
							{
								ticket.OutletCode = outlet.Code;
								ticket.OutletName = outlet.Name;
								ticket.OutletInvoiceName = outlet.InvoiceName;
								ticket.OutletAddress1 = outlet.Address1;
								ticket.OutletAddress2 = outlet.Address2;
								ticket.OutletAddress3 = outlet.Address3;
								ticket.OutletTown = outlet.Town;
								ticket.OutletPostcode = outlet.Postcode;
								ticket.OutletPhone = outlet.Telephone;
								ticket.OutletWasteCode = outlet.WasteCode;
								ticket.OutletWasteCodeIssuedBy = outlet.LicenseIssuedBy;
								ticket.OutletType = outlet.Type;

								if (outlet.ActivityCode != null)
								{
									ticket.OutletActivityCode = outlet.ActivityCode.Code;
									if (outlet.ActivityCode.Code.ToUpper().Trim() == "I" || outlet.ActivityCode.Code.ToUpper().Trim() == "W")
									{
										ticket.Direction = "In";
									}
									else
									{
										ticket.Direction = "Out";
									}
								}
							}
						}

						// The first live item of the whole job supplies EWC, product, pen, weight
						// types, tallies and price, whatever jobItemId is. Only the summed weights
						// above honour jobItemId.
						var weighbridgeJobItem = job.WeighbridgeJobItems.Where(a => a.WeighbridgeJobId == id && a.Deleted == false).FirstOrDefault();
						if (weighbridgeJobItem != null)
						{
							if (weighbridgeJobItem.EWCCode != null)
							{
								ticket.EWCCode = weighbridgeJobItem.EWCCode.Code;
								ticket.EWCDescription = weighbridgeJobItem.EWCCode.Description;
							}

							if (weighbridgeJobItem.Product != null)
							{
								ticket.Product = weighbridgeJobItem.Product.Code;
								ticket.ProductDescription = weighbridgeJobItem.Product.Description;
								ticket.ProductExtraDescription = weighbridgeJobItem.Product.ExtraDescription;
								ticket.ProductIsRecycled = weighbridgeJobItem.Product.Recycled ?? false;
								ticket.ProductTypeCode = (weighbridgeJobItem.Product.ProductType != null ? (weighbridgeJobItem.Product.ProductType.Code ?? "").Trim() : "");
								ticket.ABPCategory = weighbridgeJobItem.Product.ABPCategory;
							}

							if (weighbridgeJobItem.Pen != null)
							{
								ticket.PenCode = weighbridgeJobItem.Pen.Code;
								ticket.PenDesc = weighbridgeJobItem.Pen.Description;
							}

							// Weight types are stored as integers here and cast to WeightInputType
							// before the lookup.
							if (weighbridgeJobItem.GrossWeightType != null)
							{
								ticket.GrossWeightType = WeighbridgeHelper.GetWeightType((Zalronia.Core.Modules.Weighbridge.WeightInputType)weighbridgeJobItem.GrossWeightType.Value);
							}

							if (weighbridgeJobItem.TareWeightType != null)
							{
								ticket.TareWeightType = WeighbridgeHelper.GetWeightType((Zalronia.Core.Modules.Weighbridge.WeightInputType)weighbridgeJobItem.TareWeightType.Value);
							}
							ticket.TareTally = weighbridgeJobItem.TareWeighbridgeTallyNo;
							ticket.GrossTally = weighbridgeJobItem.GrossWeighbridgeTallyNo;
							ticket.PPU = string.Format("{0:C2}", weighbridgeJobItem.UnitPrice);

                            ticket.GrossWeightDateTime = weighbridgeJobItem.GrossWeightDateTime;
                            ticket.TareWeightDateTime = weighbridgeJobItem.TareWeightDateTime;
                        }

						// Each live job item becomes a line. Skip jobs print EACH and a container
						// code; other jobs take the unit from the linked material job item, or
						// empty when there is none.
						if (incMultiItemsOnSingleTicket)
						{
							ticket.TicketItems = job.WeighbridgeJobItems.Where(a => a.Deleted == false)
								.Select(a => new PdfTicketItem()
								{
									EWCCode = a.EWCCode != null ? a.EWCCode.Code : "",
                                    EWCDescription = a.EWCCode != null ? a.EWCCode.Description : "",
                                    EWCTypeOfWaste = a.EWCCode == null ? (int?)null : EWCHelper.GetEWCTypeOfWaste(a.EWCCode.Code, dc),
                                    Product = a.Product != null ? a.Product.Code : "",
									ProductDescription = a.Product != null ? a.Product.Description : "",
									ProductExtraDescription = a.Product != null ? a.Product.ExtraDescription : "",
									ProductIsContainer = a.Product != null ? a.Product.Container : false,
									ProductIsWasteType = a.Product != null ? a.Product.WasteType : false,
									Unit = job.SkipJobId != null ? "EACH" : (a.MaterialJobItem != null ? (a.MaterialJobItem.UnitOfSale != null ? a.MaterialJobItem.UnitOfSale.Code : "") : ""),
									UnitOfSaleDesc = job.SkipJobId != null ? "Each" : (a.MaterialJobItem != null ? (a.MaterialJobItem.UnitOfSale != null ? a.MaterialJobItem.UnitOfSale.Description : "") : ""),
									PPU = string.Format("{0:C2}", a.UnitPrice),
									TotalPrice = string.Format("{0:C2}", a.NettTotal),
                                    TotalPriceValue = a.NettTotal,
                                    Container = job.SkipJobId != null ? ProductHelper.GetProductCode(a.ContainerId, dc) : "",
									Quantity = a.QtyUnits == null ? "" : a.QtyUnits.ToString(),
									TareWeight = a.TareWeight == null ? "" : a.TareWeight.ToString(),
									GrossWeight = a.GrossWeight == null ? "" : a.GrossWeight.ToString(),
									GrossWeightDateTime = a.GrossWeightDateTime,
									TareWeightDateTime = a.TareWeightDateTime,
                                    NetWeight = a.NettWeight == null ? "" : a.NettWeight.ToString(),
                                    ProductActivityCode = a.Product != null ? ProductHelper.GetProductActivityCode(a.Product.Code, dc) : "",
                                    NetWeightValue = a.NettWeight == null ? (decimal?)null : (decimal)a.NettWeight,
									TareWeightValue = a.TareWeight == null ? (decimal?)null : (decimal)a.TareWeight,
									GrossWeightValue = a.GrossWeight == null ? (decimal?)null : (decimal)a.GrossWeight,
                                    ProductTypeOfWaste = a.Product == null ? (int?)null : ProductHelper.GetProductTypeOfWaste(a.Product.Code, dc)
								})
								.ToList();
						}

						// The skip order supplies the delivery address, order number and contact.
						// The skip job's product then replaces the product taken from the first
						// job item.
						if (job.SkipJob != null)
						{
							var skipOrder = job.SkipJob.SkipOrder;
							FillPdfTicketAddress(ticket: ticket, accountId: job.AccountId, addNo: skipOrder.DeliveryAddressNo,
								addName: skipOrder.DeliveryAddressName, addL1: skipOrder.DeliveryAddressLine1, addL2: skipOrder.DeliveryAddressLine2,
								addL3: skipOrder.DeliveryAddressLine3, addL4: skipOrder.DeliveryAddressLine4, addPostcode: skipOrder.DeliveryAddressPostcode, dc: dc);

							ticket.OrderNo = skipOrder.OrderNo;
							ticket.IsOrder = true;
							ticket.DeliveryAddressContactName = skipOrder.ContactName;
							ticket.DeliveryAddressContactTel = skipOrder.ContactTel;

							// ABPCategory is kept when the job item already set one; the skip
							// job's product fills it only when it is empty.
							if (job.SkipJob.Product != null)
							{
								ticket.Product = job.SkipJob.Product.Code;
								ticket.ProductDescription = job.SkipJob.Product.Description;
								ticket.ProductExtraDescription = job.SkipJob.Product.ExtraDescription;
								ticket.ProductIsRecycled = job.SkipJob.Product.Recycled ?? false;
								ticket.ProductTypeCode = (job.SkipJob.Product.ProductType != null ? (job.SkipJob.Product.ProductType.Code ?? "").Trim() : "");
								if (string.IsNullOrEmpty(ticket.ABPCategory))
									ticket.ABPCategory = job.SkipJob.Product.ABPCategory;
							}

							ticket.WasteTypeDesc = job.SkipJob.WasteTypeConfDesc;
							// The container code and description come from the first job item's
							// ContainerId.
							if (weighbridgeJobItem != null)
							{
								ticket.Container = ProductHelper.GetProductCode(weighbridgeJobItem.ContainerId, dc);
                                ticket.ContainerDescription = ProductHelper.GetProductDescriptionFromId(weighbridgeJobItem.ContainerId, dc);
							}

							ticket.IsSkipTicket = true;
							ticket.Unit = "EACH";
							ticket.Area = job.SkipJob.SkipOrder.AreaCode != null ? job.SkipJob.SkipOrder.AreaCode.Code : "";
							ticket.AreaDescription = job.SkipJob.SkipOrder.AreaCode != null ? job.SkipJob.SkipOrder.AreaCode.Description : "";
							ticket.SkipTicketNo = job.SkipJob.TicketNo;

							var payment = job.SkipJob.Payments.Where(a => a.Deleted == false && a.Success == true && a.Value > 0).FirstOrDefault();

							if (payment != null)
							{
								ticket.PaymentMethod = payment.PaymentType != null ? payment.PaymentType.Type : "";
                                ticket.PaymentReceived = string.Format("{0:C}", job.SkipJob.Payments.Where(a => a.Deleted == false && a.Success == true && a.Value > 0).Sum(a => a.Value));
                                ticket.PaymentName = payment.Name;
								ticket.PaymentDate = payment.Date.HasValue ? payment.Date.Value.ToShortDateString() : "";

								if (payment.CreditCardTransactions.Count(a => a.Deleted == false && a.Success == true) > 0)
								{
									ticket.PaymentCreditAuthNo = payment.CreditCardTransactions.Where(a => a.Deleted == false && a.Success == true).Select(a => a.TxAuthNo)
										.FirstOrDefault();
								}
							}

							// For the ClientCode.torlalia company, the surcharge replaces the
							// quantity and totals, as in the transaction path.
							var companyCode = SettingsHelper.LoadSetting("companycode", dc);
							if (companyCode != null && companyCode.ToLower() == ClientCode.torlalia.ToString().ToLower())
							{
								if (job.SkipJob != null)
								{
									ticket.Quantity = string.Format("{0:0.00}", job.SkipJob.SurchargeActualOver);
									if (job.SkipJob.Surcharge != null)
									{
										// VatCodeExemptChecker picks the VAT code from the skip
										// order address and product, and the rate is divided by
										// 100. Example: a surcharge of 40 at rate 20 gives VAT 8
										// and gross 48.
										var vatRate = VATCodeHelper.GetVatRateFromCode(VATCodeHelper.VatCodeExemptChecker(job.SkipJob.SkipOrder.Address, job.SkipJob.Product, null), dc);
										ticket.PaymentNett = string.Format("{0:C2}", job.SkipJob.Surcharge);
										if (vatRate != null)
										{
											ticket.PaymentVatt = string.Format("{0:C2}", job.SkipJob.Surcharge * (vatRate / _vatValue));
										}
										ticket.PaymentGross = string.Format("{0:C2}", (job.SkipJob.Surcharge + (job.SkipJob.Surcharge * (vatRate / _vatValue))));
									}
								}
							}
						}
						else if (job.MaterialJobId != null)
						{
							// Material tickets take the delivery details from the material order.
							var materialOrder = job.MaterialJob.MaterialOrder;
							FillPdfTicketAddress(ticket: ticket, accountId: job.AccountId, addNo: materialOrder.DeliveryAddressNo,
								addName: materialOrder.DeliveryAddressName, addL1: materialOrder.DeliveryAddressLine1, addL2: materialOrder.DeliveryAddressLine2,
								addL3: materialOrder.DeliveryAddressLine3, addL4: materialOrder.DeliveryAddressLine4, addPostcode: materialOrder.DeliveryAddressPostcode, dc: dc);

							ticket.OrderNo = materialOrder.OrderNo.ToString();
							ticket.IsOrder = true;
							ticket.DeliveryAddressContactName = materialOrder.ContactName;
							// The contact's mobile number is preferred; when it is empty, the
							// ordinary telephone number is used.
							ticket.DeliveryAddressContactTel = string.IsNullOrEmpty(materialOrder.ContactMobile) ? materialOrder.ContactTel : materialOrder.ContactMobile;
							ticket.RequestedTime = job.MaterialJob.Time;
							ticket.IsMaterialTicket = true;

							// Only with a job item id does the linked material order item supply
							// the product, unit and today's totals.
							if (jobItemId != null)
							{
								var firstItem = job.MaterialJob.MaterialJobItems.Where(mj => mj.WeighbridgeJobItemId == jobItemId)
									.FirstOrDefault();

								if (firstItem != null)
								{
									var matOrderItem = firstItem.MaterialOrderItem;
									if (matOrderItem != null)
									{
										if (matOrderItem.Product != null)
										{
											ticket.Product = matOrderItem.Product.Code;
											ticket.ProductDescription = matOrderItem.Product.Description;
											ticket.ProductExtraDescription = matOrderItem.Product.ExtraDescription;
											ticket.ProductIsRecycled = matOrderItem.Product.Recycled ?? false;
											ticket.ProductTypeCode = (matOrderItem.Product.ProductType != null ? (matOrderItem.Product.ProductType.Code ?? "").Trim() : "");
											if (string.IsNullOrEmpty(ticket.ABPCategory))
												ticket.ABPCategory = matOrderItem.Product.ABPCategory;
										}

										if (matOrderItem.UnitOfSale != null)
										{
											ticket.Unit = matOrderItem.UnitOfSale.Code;
											ticket.UnitOfSaleDesc = matOrderItem.UnitOfSale.Description;
										}

										// Today's ordered tonnes use the same date rule as the
										// transaction path, over the order item's material order
										// and product.
										var matchingMaterialJobs = dc.MaterialJobs.Where(
											j => j.MaterialOrderId == matOrderItem.MaterialOrderId
										&& j.MaterialJobItems.Any(mji => mji.Deleted == false && mji.ProductId != null && mji.Product.Code == matOrderItem.Product.Code)
										&& j.Deleted == false
										&& (j.VehicleScheduleId != null
											? (j.VehicleSchedule.Date ?? j.Date ?? DateTime.Today.AddDays(-1)).Date == DateTime.Today
											: (j.Date ?? DateTime.Today.AddDays(-1)).Date == DateTime.Today));
										if (matchingMaterialJobs != null && matchingMaterialJobs.Any())
										{
											ticket.TonnesOrderedToday = matchingMaterialJobs.Sum(j => j.Qty ?? 0);
										}
										else
										{
											ticket.TonnesOrderedToday = 0;
										}

										// Today's loads use the job's date, and the address and
										// product of the matching material job item.
										var transactionItems = dc.TransactionItems.Where(ti => ti.Transaction.AddressId != null && ti.Transaction.AddressId == job.AddressId && ti.ProductCode == firstItem.Product.Code && !ti.Deleted && !ti.Transaction.Deleted && ti.Transaction.EventTimestamp.HasValue && ti.Transaction.EventTimestamp.Value.Date == (job.Date ?? DateTime.Now).Date && ti.Transaction.EventTimestamp <= job.Date);

										ticket.LoadsToday = transactionItems.Count();
										ticket.NetWeightToday = Convert.ToInt32(Math.Round(transactionItems.Sum(ti => ti.Netweight) ?? 0, 0));
									}
								}
							}

							ticket.Area = job.MaterialJob.MaterialOrder.AreaCode != null ? job.MaterialJob.MaterialOrder.AreaCode.Code : "";
							ticket.AreaDescription = job.MaterialJob.MaterialOrder.AreaCode != null ? job.MaterialJob.MaterialOrder.AreaCode.Description : "";
							ticket.MaterialTicketNo = job.MaterialJob.TicketNo.ToString();
							ticket.CustomFieldLabel = SettingsHelper.LoadSetting("createdispatchcustomfieldname", dc);
							// An empty custom field becomes an empty string; the label comes from
							// the same setting as in the transaction path.
							ticket.CustomFieldValue = !string.IsNullOrEmpty(job.MaterialJob.CustomField) ? job.MaterialJob.CustomField.ToString() : "";

							var payment = job.MaterialJob.Payments.Where(a => a.Deleted == false && a.Success == true && a.Value > 0).FirstOrDefault();

							if (payment != null)
							{
								ticket.PaymentMethod = payment.PaymentType != null ? payment.PaymentType.Type : "";
								ticket.PaymentReceived = string.Format("{0:C}", job.MaterialJob.Payments.Where(a => a.Deleted == false && a.Success == true && a.Value > 0).Sum(a => a.Value));
								ticket.PaymentName = payment.Name;
								ticket.PaymentDate = payment.Date.HasValue ? payment.Date.Value.ToShortDateString() : "";

								if (payment.CreditCardTransactions.Count(a => a.Deleted == false && a.Success == true) > 0)
								{
									ticket.PaymentCreditAuthNo = payment.CreditCardTransactions.Where(a => a.Deleted == false && a.Success == true).Select(a => a.TxAuthNo)
										.FirstOrDefault();
								}
							}
						}
						else
						{
							// Plain weighbridge jobs use their own address fields and their own
							// payments.
							FillPdfTicketAddress(ticket: ticket, accountId: job.AccountId, addNo: job.AddressNo,
								addName: job.AddressName, addL1: job.Address1, addL2: job.Address2,
								addL3: job.Address3, addL4: job.Address4, addPostcode: job.Postcode, dc: dc);
							ticket.Area = job.AreaCode != null ? job.AreaCode.Code : "";
							ticket.AreaDescription = job.AreaCode != null ? job.AreaCode.Description : "";
							ticket.DeliveryAddressContactName = job.ContactName;
							ticket.DeliveryAddressContactTel = job.ContactTel;

							var payment = job.Payments.Where(a => a.Deleted == false && a.Success == true && a.Value > 0).FirstOrDefault();
							if (payment != null)
							{
								ticket.PaymentMethod = payment.PaymentType != null ? payment.PaymentType.Type : "";
								ticket.PaymentReceived = string.Format("{0:C}", job.Payments.Where(a => a.Deleted == false && a.Success == true && a.Value > 0).Sum(a => a.Value));
								ticket.PaymentDate = payment.Date.HasValue ? payment.Date.Value.ToShortDateString() : "";
								ticket.PaymentName = payment.Name;
								if (payment.CreditCardTransactions.Count(a => a.Deleted == false && a.Success == true) > 0)
								{
									ticket.PaymentCreditAuthNo = payment.CreditCardTransactions.Where(a => a.Deleted == false && a.Success == true).Select(a => a.TxAuthNo).FirstOrDefault();
								}
							}
						}

						// These settings let the weighbridge job's own area and zone replace the
						// values chosen above; both fall back to false.
						if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbuseweighbridgeareaontransaction", dc), false) == true && job.AreaCode != null)
						{
							ticket.Area = job.AreaCode.Code;
							ticket.AreaDescription = job.AreaCode.Description;
						}

						if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbuseweighbridgezoneontransaction", dc), false) == true && job.Zone != null)
						{
							ticket.Zone = job.Zone.Code;
						}

						// A live weighbridge questionnaire result for this job is attached when
						// one exists.
						var questionnaire = dc.QuestionnaireResults.Where(a => a.Deleted == false && a.SystemId == job.Id && a.SystemType == (int)QuestionnaireType.Weighbridge).FirstOrDefault();
						if (questionnaire != null)
						{
							ticket.Questionnaire = QuestionnaireHelper.GetQuestionnaireAnswers(questionnaire.Id, dc);
						}

				}

			return ticket;
		}

		
		/// <summary>
		/// Flat data holder for one printed ticket. Most values are preformatted strings, and each
		/// stays null unless a builder sets it.
		/// </summary>
		public class PdfTicket
		{
			/// <summary>
			/// TicketItems starts as an empty list, so TotalNetWeight reads 0 when no lines were
			/// added.
			/// </summary>
			public PdfTicket()
			{
				TicketItems = new List<PdfTicketItem>();
			}

			public long Id { get; set; }
			public int? AccountId { get; set; }
			public int? AddressId { get; set; }
			public DateTime? Date { get; set; }
			public DateTime? OverrideDate { get; set; }
			public string TippingSite { get; set; }
			public string TimeOnSite { get; set; }
			public string TimeOffSite { get; set; }
			public string TicketNo { get; set; }
			public string BatchTicketNo { get; set; }
			public string Vehicle { get; set; }
			public string ZoneDistance { get; set; }
			public int? ProductCapacity { get; set; }
			public string Driver { get; set; }
			public OperationJobType Type { get; set; }
			public bool? InternalSupplier { get; set; }
			public string VehicleType { get; set; }
			public string Zone { get; set; }

			public string TicketLayout { get; set; }

			//Account details
			public string AccountNo { get; set; }
			public string AccountName { get; set; }
			public string AccountAddressName { get; set; }
			public string AccountAddressLine1 { get; set; }
			public string AccountAddressLine2 { get; set; }
			public string AccountAddressLine3 { get; set; }
			public string AccountAddressLine4 { get; set; }
			public string AccountAddressPostcode { get; set; }

			//Delivery address
			public string DeliveryAddressNo { get; set; }
			public string DeliveryAddressName { get; set; }
			public string DeliveryAddressLine1 { get; set; }
			public string DeliveryAddressLine2 { get; set; }
			public string DeliveryAddressLine3 { get; set; }
			public string DeliveryAddressLine4 { get; set; }
			public string DeliveryAddressPostcode { get; set; }
			public string DeliveryAddressContactName { get; set; }
			public string DeliveryAddressContactTel { get; set; }
			public string DeliveryAddressExtRef1 { get; set; }
			public string DeliveryAddressExtRef2 { get; set; }

			//Delivery address end

			public System.Drawing.Image OperatorSignature { get; set; }
			public System.Drawing.Image DriverSignature { get; set; }

			/// <summary>
			/// Raw image bytes from the image store. Null unless the transaction path handled one
			/// of the four image event types.
			/// </summary>
			public List<byte[]> AssociatedImagesRaw { get; set; }

			public string Direction { get; set; }
			public string SkipTicketNo { get; set; }
			public string MaterialTicketNo { get; set; }
			public string CustomFieldLabel { get; set; }
			public string CustomFieldValue { get; set; }

			//EWC
			public string SICCode { get; set; }
			public string SICDescription { get; set; }
			public string EWCCode { get; set; }
			public string EWCDescription { get; set; }
			public string OrderNo { get; set; }
			public bool IsOrder { get; set; }
			public string CustomerOrderNo { get; set; }
			public string ItemCustOrderNo { get; set; }
			public string ItemCustomerOrderNo { get; set; }
			public string HaulierRef { get; set; }
			public string CarrierReg { get; set; }

			//Entire transaction item fields.
			public string Product { get; set; }
			public string ProductDescription { get; set; }
			public string ProductExtraDescription { get; set; }
			public string ProductActivityCode { get; set; }
			public bool ProductIsRecycled { get; set; }
			public string ProductTypeCode { get; set; }
			public string WasteTypeDesc { get; set; }
			public string Container { get; set; }
			public string ContainerDescription { get; set; }
			public bool IsSkipTicket { get; set; }
			public bool IsMaterialTicket { get; set; }
			public string Unit { get; set; }
			public string UnitOfSaleDesc { get; set; }
			/// <summary>
			/// Holds the override price when one exists, otherwise the base unit price.
			/// </summary>
			public decimal? UnitPrice { get; set; }
			public string Area { get; set; }
			public string AreaDescription { get; set; }
			public string Quantity { get; set; }
			public string TareWeight { get; set; }
			public string GrossWeight { get; set; }
			public string NetWeight { get; set; }
			public string HaulierCode { get; set; }
			public string Haulier { get; set; }
			public string HaulierAddress1 { get; set; }
			public string HaulierAddress2 { get; set; }
			public string HaulierAddress3 { get; set; }
			public string HaulierPostcode { get; set; }
			public string WasteCarrierLicense { get; set; }
			public DateTime? WasteCarrierLicExp { get; set; }

            public string LocationCode { get; set; }
			public string OutletCode { get; set; }
			public string OutletName { get; set; }
			public string OutletInvoiceName { get; set; }
			public string OutletAddress1 { get; set; }
			public string OutletAddress2 { get; set; }
			public string OutletAddress3 { get; set; }
			public string OutletTown { get; set; }
			public string OutletPostcode { get; set; }
			public string OutletPhone { get; set; }
			public string OutletWasteCode { get; set; }
			public string OutletWasteCodeIssuedBy { get; set; }
			public string OutletActivityCode { get; set; }
			public string OutletType { get; set; }
			
			/// <summary>
			/// Holds the cash-sale flag, or the weighbridge job's PrintPrices when that job is
			/// found.
			/// </summary>
			public bool PrintCashValues { get; set; }

			public string PaymentMethod { get; set; }
			public string PaymentName { get; set; }
			public string PaymentDate { get; set; }
			public string PaymentMethodSelected { get; set; }
			public string PaymentCreditAuthNo { get; set; }
			/// <summary>
			/// Currency-formatted strings. The transaction path prints absolute values, while the
			/// job path prints stored values as they are.
			/// </summary>
			public string PaymentNett { get; set; }
			public string PaymentVatt { get; set; }
			public decimal PaymentVatRate { get; set; }
			public string PaymentGross { get; set; }
			public string PaymentReceived { get; set; }
			public string PPU { get; set; }
			public string TotalPrice { get; set; }

			public string SupplierName { get; set; }
			public string SupplierCode { get; set; }
			public string Supplierlicense { get; set; }

			public string GrossWeightType { get; set; }
			public string TareWeightType { get; set; }

			public string TareTally { get; set; }
			public string GrossTally { get; set; }

			public DateTime? GrossWeightDateTime { get; set; }
			public DateTime? TareWeightDateTime { get; set; }

			//Notes.
			public string Notes { get; set; }
			public string MaterialNotes { get; set; }
			public string MaterialShortNotes { get; set; }
			public string SkipNotes { get; set; }
			public string WBNotes { get; set; }

			public string WeighbridgeRef1 { get; set; }

			public string WeighbridgeRef2 { get; set; }

			public string WeighbridgeRef3 { get; set; }

			public string PenCode { get; set; }

			public string PenDesc { get; set; }

			public string Mileage { get; set; }

			/// <summary>
			/// Estimated arrival as HH:mm: the event or job time plus the estimated time to site.
			/// </summary>
			public string DeliveryTime { get; set; }

			/// <summary>
			/// The weighbridge job date's time of day as HH:mm, with no estimate added.
			/// </summary>
			public string DeliveryTimeNonEstimate { get; set; }

			public string RequestedTime { get; set; }

			/// <summary>
			/// Count of same-day loads of this product at this address, up to the ticket's
			/// timestamp.
			/// </summary>
			public int LoadsToday { get; set; }

			public decimal TonnesOrderedToday { get; set; }
			public int NetWeightToday { get; set; }

			/// <summary>
			/// Computed on each read from the current TicketItems. Lines without a NetWeightValue
			/// are ignored. Example: 1.5, 2.25 and null give 3.75, in the current culture's number
			/// format.
			/// </summary>
			public string TotalNetWeight
			{
				get
				{
					return Convert.ToString(TicketItems.Where(a => a.NetWeightValue != null).Select(a => a.NetWeightValue).Sum());
				}
			}

			/// <summary>
			/// Filled only when incMultiItemsOnSingleTicket is set; otherwise it stays the empty
			/// list from the constructor.
			/// </summary>
			public List<PdfTicketItem> TicketItems { get; set; }

			public string ContactNo { get; set; }
			public decimal? Surcharge { get; set; }
			public decimal? SurchargeVAT { get; set; }
			public decimal? SurchargeTotal { get; set; }
			public string WeighbridgeOperator { get; set; }

			public QuestionnaireHelper.Questionnaire Questionnaire { get; set; }

			public bool? IsCashJob { get; set; }
			public string ABPCategory { get; set; }
		}

		/// <summary>
		/// One line of a multi-item ticket. The strings are preformatted, and the Value properties
		/// keep the unformatted numbers for sums.
		/// </summary>
		public class PdfTicketItem
		{
			public string EWCCode { get; set; }

			public string EWCDescription { get; set; }

			public int? EWCTypeOfWaste { get; set; }

			public string Product { get; set; }
			public string ProductDescription { get; set; }
			public string ProductExtraDescription { get; set; }
			public string ProductActivityCode { get; set; }

			public string WasteType { get; set; }

			public string WasteTypeDesc { get; set; }

			public string Unit { get; set; }

			public string UnitOfSaleDesc { get; set; }

			public decimal? UnitPrice { get; set; }

			public string PPU { get; set; }

			public string TotalPrice { get; set; }

            /// <summary>
            /// The unformatted total behind the TotalPrice currency string.
            /// </summary>
            public decimal? TotalPriceValue { get; set; }

            public decimal? VatRate { get; set; }

			public string Container { get; set; }

            public int? ProductCapacity { get; set; }

            public int? ProductTypeOfWaste { get; set; }

            public bool ProductIsWasteType { get; set; }

            public bool ProductIsContainer { get; set; }

            public string Quantity { get; set; }

			public string TareWeight { get; set; }

			public string GrossWeight { get; set; }

			public string NetWeight { get; set; }

			/// <summary>
			/// These stay null when the matching weight is null; TotalNetWeight sums
			/// NetWeightValue.
			/// </summary>
			public decimal? TareWeightValue { get; set; }

			public decimal? GrossWeightValue { get; set; }
			public decimal? NetWeightValue { get; set; }

			public DateTime? GrossWeightDateTime { get; set; }
			public DateTime? TareWeightDateTime { get; set; }

			public string Mileage { get; set; }

			public string DeliveryTime { get; set; }

			/// <summary>
			/// Set only in the transaction path, from the item's EventItemTypeId; the job path
			/// leaves the enum's default value.
			/// </summary>
			public Zalronia.Core.Transaction.ItemType TransItemType { get; set; }
		}

		public class TextTicketSettings
		{
			public string FontSize { get; set; }
			public decimal LineHeight { get; set; }
			public decimal TextAreaWidth { get; set; }
			public decimal TextAreaHeight { get; set; }
			public bool UseVbScriptPrint { get; set; }
			public string CurrentUser { get; set; }
			public bool UseItextSharpOutputStyle { get; set; }
		}
	}
}
