/*
 * Builds data for trade collection reports from the database. It covers a job sheet for one
 * collection, a cost and tonnage table per round template over a date range, placeholder
 * substitution in text, and the company that owns a job or ticket. GetJobDetails fills a
 * TradeJobDetails header, taking it from the latest live transaction for the collection or, when
 * there is none, from the collection record and its related rows. It then adds one
 * TradeJobDetailContent line for each matching collection on the same round and address, plus
 * signatures and photos from the image store. GetTemplateCostBreakdownViaInvoice returns rows of
 * string cells, with one column per round template and a total column. The company lookups and
 * SubstituteCollectionFields all go through GetCompanyForJob, which prefers the contract outlet's
 * company over the account's.
 */
using iTextSharp.text;
using Zalronia.Core;
using Zalronia.Core.Transaction;
using Zalronia.DataBase;
using System;
using System.Collections.Generic;
using System.Linq;
using ZalroniaStoreDatabase;
using EventType = Zalronia.Core.Transaction.EventType;

namespace FenbeNia.Modules.Trade
{
    /// <summary>
    /// Holds only static methods and nested data classes. Every method here works through the data
    /// contexts the caller passes in and only queries them; nothing is saved back.
    /// </summary>
    public class TradeHelper
    {
        /// <summary>
        /// Header of one trade job sheet, filled by GetJobDetails. Date and Time are derived from
        /// DateIn, and TradeJobList carries one line per related collection.
        /// </summary>
        public class TradeJobDetails
        {
            public long Id { get; set; }

            /// <summary>
            /// Returns an empty string when DateIn has no value; otherwise it uses the current
            /// culture's short date pattern, so the text varies with the machine's culture.
            /// </summary>
            public string Date
            {
                get
                {
                    return DateIn.HasValue ? DateIn.Value.ToShortDateString() : "";
                }
            }

            /// <summary>
            /// Set from the transaction's event timestamp or, in the fallback path, from the round
            /// date or else the collection's requested date.
            /// </summary>
            public DateTime? DateIn { get; set; }

            /// <summary>
            /// Like Date, this gives an empty string when DateIn is null, otherwise the short time
            /// pattern of the current culture.
            /// </summary>
            public string Time
            {
                get
                {
                    return DateIn.HasValue ? DateIn.Value.ToShortTimeString() : "";
                }
            }

            public DateTime? Created { get; set; }

            public string CreatedBy { get; set; }
            /// <summary>
            /// Holds the round name from the transaction, or the round's Description in the
            /// fallback path, and is empty when the collection has no round.
            /// </summary>
            public string Round { get; set; }
            public string ProductCode { get; set; }
            public string ProductDesc { get; set; }
            public string UnitCode { get; set; }
            public string UnitDesc { get; set; }
            public string WasteType { get; set; }
            /// <summary>
            /// Set to the transaction item's Quantity rounded half away from zero (2.5 gives 3, and
            /// a null quantity gives 0), or to exactly 1 in the fallback path.
            /// </summary>
            public int QtyOfBins { get; set; }
            /// <summary>
            /// Starts as the transaction's EWC code and is replaced by the item's code only when
            /// the item's code is non-empty.
            /// </summary>
            public string EWC { get; set; }
            public string SealNo { get; set; }
            public string Notes { get; set; }
            public string Vehicle { get; set; }
            public string OutletCode { get; set; }
            public string OutletName { get; set; }
            public string OutletAddressLine1 { get; set; }
            public string OutletAddressLine2 { get; set; }
            public string OutletAddressLine3 { get; set; }
            /// <summary>
            /// Filled from the outlet's Town rather than a fourth address line, in both paths of
            /// GetJobDetails.
            /// </summary>
            public string OutletAddressLine4 { get; set; }
            public string OutletPostcode { get; set; }
            public string OutletWasteCode { get; set; }
            public string Driver { get; set; }
            /// <summary>
            /// Taken from the transaction's CollectionAddressNo or, in the fallback path, from the
            /// collection Address's AddressNo, and is empty when there is no address.
            /// </summary>
            public string DelliveryAddressNo { get; set; }
            public string DeliveryAddressName { get; set; }
            public string DeliveryAddressLine1 { get; set; }
            public string DeliveryAddressLine2 { get; set; }
            public string DeliveryAddressLine3 { get; set; }
            /// <summary>
            /// As with the outlet, the fourth delivery line takes the address's Town in the
            /// fallback path.
            /// </summary>
            public string DeliveryAddressLine4 { get; set; }
            public string DeliveryAddressPostcode { get; set; }
            /// <summary>
            /// Comes from the related Address's ExternalReference2 and stays null in the
            /// transaction path when the transaction has no Address.
            /// </summary>
            public string DeliveryAddressExtRef2 { get; set; }
            public string CustomerOrderNo { get; set; }
            /// <summary>
            /// Nullable because both the transaction and the collection may carry no account.
            /// </summary>
            public int? AccountId { get; set; }
            public string AccountNo { get; set; }
            public string AccountName { get; set; }
            public string AccountAddressName { get; set; }
            public string AccountAddressLine1 { get; set; }
            public string AccountAddressLine2 { get; set; }
            public string AccountAddressLine3 { get; set; }
            public string AccountAddressLine4 { get; set; }
            public string AccountAddressPostcode { get; set; }
            public int? AddressId { get; set; }
            /// <summary>
            /// Comes from the supplier of the vehicle: the transaction's vehicle, the collection's
            /// own vehicle or, failing that, the round's vehicle. It is left null when no supplier
            /// is found.
            /// </summary>
            public string VehicleSupplierName { get; set; }
            public string VehicleSupplierWasteCarrierLicense { get; set; }
            /// <summary>
            /// These three weights are nullable in the transaction path. The fallback path never
            /// leaves them null and turns a missing weight into zero.
            /// </summary>
            public decimal? NetWeight { get; set; }
            public decimal? TareWeight { get; set; }
            public decimal? GrossWeight { get; set; }
            /// <summary>
            /// Customer signature bytes. GetJobDetails loads them from the image store and replaces
            /// them with the collection's own CustomerSignature field when that is not null.
            /// </summary>
            public byte[] Signature1 { get; set; }
            public System.Drawing.Image PdfSignature1 { get; set; }
            /// <summary>
            /// Driver signature bytes, loaded and overridden the same way as Signature1 but from
            /// DriverSignature.
            /// </summary>
            public byte[] Signature2 { get; set; } 
            public System.Drawing.Image PdfSignature2 { get; set; }
            /// <summary>
            /// Raw photo bytes from the image store, with images named "Customer Signature" or
            /// "Driver Signature" left out. When grouping is on, photos of sibling collections are
            /// included too.
            /// </summary>
            public List<byte[]> PhotosListRaw { get; set; } 
            /// <summary>
            /// Filled only in the transaction path, from the images stored under "collectionimage1"
            /// and "collectionimage2".
            /// </summary>
            public byte[] Photo1 { get; set; }
            public byte[] Photo2 { get; set; }
            public System.Drawing.Image PdfPhoto1 { get; set; }
            public System.Drawing.Image PdfPhoto2 { get; set; }
            /// <summary>
            /// Short time string of the collection's mobile completion time, or empty when none was
            /// recorded.
            /// </summary>
            public string MobileTimeComplete { get; set; }
            public string ExceptionType { get; set; }
            public bool PayByWeight { get; set; }
            public decimal? PBWAbove { get; set; }


            /// <summary>
            /// Creating the list here lets GetJobDetails add photos without first checking for
            /// null.
            /// </summary>
            public TradeJobDetails()
            {
                PhotosListRaw = new List<byte[]>();
            }

            /// <summary>
            /// Permitted weight taken from the contract item's PBWAbove, filled only when the
            /// contract item is pay by weight and has a limit. It stays zero otherwise.
            /// </summary>
            public decimal PayByWeightAbove { get; set; }

            /// <summary>
            /// Net weight above PayByWeightAbove, or zero. For example, a limit of 500 and a net
            /// weight of 620 give 120, while a net weight of 400 or none at all gives 0.
            /// </summary>
            public decimal PayByWeightOver { get; set; }

            /// <summary>
            /// One entry per collection sharing the job's round, address and waste type, in product
            /// then waste type order. GetJobDetails always assigns it, so it is never null after
            /// that call.
            /// </summary>
            public List<TradeJobDetailContent> TradeJobList { get; set; }

            /// <summary>
            /// Copied straight from the collection's MobileCustomerSignedName.
            /// </summary>
            public string MobileCustomerSignedName { get; set; }

            public char PBWBuyOrSell { get; set; }

            public decimal? PBWRate { get; set; }

            public string SicCode { get; set; }
            public bool CashSale { get; set; }
            /// <summary>
            /// Short time string of the earliest on-site time among the live collections at the
            /// same address and round, or empty.
            /// </summary>
            public string TimeOnSite { get; set; }

            /// <summary>
            /// Short time string of the latest completion time among the same group of collections
            /// that have an on-site time, or empty.
            /// </summary>
            public string TimeOffSite { get; set; }
        }

        /// <summary>
        /// One line of the job sheet, describing a single collection that GetJobDetails grouped
        /// with the requested one.
        /// </summary>
        public class TradeJobDetailContent
        {
            /// <summary>
            /// GetJobDetails does not set this, so it keeps its default of zero; the collection id
            /// goes into TicketNo instead.
            /// </summary>
            public long CollectionId { get; set; }
            public string WastType { get; set; }
            public string EWC { get; set; }
            public string Product { get; set; }
            /// <summary>
            /// Net weight recorded on the collection. It can be replaced by an estimated weight
            /// when none was recorded and the client code matches.
            /// </summary>
            public decimal? LiftWeight { get; set; }
            /// <summary>
            /// Stays zero unless the collection's trade contract item is pay by weight with a
            /// PBWAbove limit.
            /// </summary>
            public decimal? PermittedWeight { get; set; }
            /// <summary>
            /// Lift weight minus permitted weight when the lift is positive and above the limit,
            /// otherwise zero. For example, a lift of 350 with a limit of 300 gives 50.
            /// </summary>
            public decimal? ExcessWeight { get; set; }
            public string OrderNo { get; set; }
            public string ExceptionType { get; set; }
            public string CustomerOrderNo { get; set; }
            /// <summary>
            /// True when the collection has a CompletedCollectionId.
            /// </summary>
            public bool Lifted { get; set; }
            /// <summary>
            /// The collection's own Qty, unless a matching product transaction item overrides it.
            /// </summary>
            public int? Qty { get; set; }
            public long TicketNo { get; set; }
            public string MobileCompleteTime { get; set; }

        }


        /// <summary>
        /// Returns the schedule's day numbers sorted ascending and joined with ", ", keeping only
        /// values 1 to 7. For example, days {4, 0, 2} give "2, 4", and a schedule with no days
        /// gives "".
        /// </summary>
        public static string GetScheduleDaysString(Schedule schedule)
        {
            // Sorting before joining makes the output independent of the order in which the
            // ScheduleDays rows are stored.
            int[] dayArray =
                schedule.ScheduleDays.OrderBy(w => w.Day).Select(w => w.Day).ToArray();
            if (dayArray.Length == 0)
                return "";
            else
            {
                string output = "";
                for (int k = 0; k < dayArray.Length; k++)
                {
                    int d = dayArray[k];
                    // Day numbers outside 1 to 7 are skipped and add neither a number nor a
                    // separator of their own.
                    if (d > 0 && d < 8)
                    {
                        output += d;
                        // The separator is added after every element except the last in the sorted
                        // array.
                        if (k < dayArray.Length - 1)
                            output += ", ";
                    }
                }
                return output;
            }
        }

        /// <summary>
        /// Returns the week numbers sorted ascending and joined with ", ". Unlike the days version,
        /// no range check is applied, so every stored week value appears. For example, weeks {3, 1}
        /// give "1, 3".
        /// </summary>
        public static string GetScheduleWeeksString(Schedule schedule)
        {
            int[] weekArray =
                schedule.ScheduleWeeks.OrderBy(w => w.Week).Select(w => w.Week).ToArray();
            if (weekArray.Length == 0)
                return "";
            else
            {
                string output = "";
                for (int k = 0; k < weekArray.Length; k++)
                {
                    output += weekArray[k];
                    if (k < weekArray.Length - 1)
                        output += ", ";
                }
                return output;
            }
        }

        /// <summary>
        /// Builds the job sheet for one collection, reading collection rows from dc and images from
        /// dcImage. The header comes from the newest live non-lift transaction if one exists,
        /// otherwise from the collection record. The grouped lines, signatures, mobile times and
        /// photos are then added from the collection tables regardless of which path filled the
        /// header.
        /// </summary>
        public static TradeJobDetails GetJobDetails(long collectionId, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            // The client code is read once here from the "companycode" setting and decides the
            // material-override behaviour inside the line loop.
            var clientCode = ClientCodeHelper.GetClientCode(SettingsHelper.LoadSetting("companycode", dc));
            TradeJobDetails tradeJobDetails = new TradeJobDetails
                {
                    Id = collectionId
                };

            // This row supplies the round, address, waste type and product used to find the
            // grouped collections further down.
            var coll = dc.Collections.FirstOrDefault(a => a.Id == collectionId);
            // Lift events are excluded, and among the rest the highest Id counts as the latest
            // transaction, so the header reflects the most recently recorded non-lift event.
            Transaction lastTrans = dc.Transactions.Where(a => a.CollectionId == collectionId && a.Deleted == false && a.EventTypeId != (short) EventType.D_CollectionLiftEvent).OrderByDescending(a => a.Id).FirstOrDefault();
            if (lastTrans != null)
            {
                tradeJobDetails.Created = lastTrans.Created;
                tradeJobDetails.DateIn = lastTrans.EventTimestamp;
                tradeJobDetails.AccountId = lastTrans.AccountId;
                tradeJobDetails.AccountNo = lastTrans.AccountCode;
                tradeJobDetails.AccountName = lastTrans.AccountName;
                tradeJobDetails.AccountAddressName = lastTrans.AccountAddressName;
                tradeJobDetails.AccountAddressLine1 = lastTrans.AccountAddress1;
                tradeJobDetails.AccountAddressLine2 = lastTrans.AccountAddress2;
                tradeJobDetails.AccountAddressLine3 = lastTrans.AccountAddress3;
                tradeJobDetails.AccountAddressLine4 = lastTrans.AccountAddress4;
                tradeJobDetails.AccountAddressPostcode = lastTrans.AccountPostcode;
                tradeJobDetails.AddressId = lastTrans.AddressId;
                tradeJobDetails.DelliveryAddressNo = lastTrans.CollectionAddressNo;
                tradeJobDetails.DeliveryAddressName = lastTrans.CollectionAddressName;
                tradeJobDetails.DeliveryAddressLine1 = lastTrans.CollectionAddress1;
                tradeJobDetails.DeliveryAddressLine2 = lastTrans.CollectionAddress2;
                tradeJobDetails.DeliveryAddressLine3 = lastTrans.CollectionAddress3;
                tradeJobDetails.DeliveryAddressLine4 = lastTrans.CollectionAddress4;
                tradeJobDetails.DeliveryAddressPostcode = lastTrans.CollectionPostcode;
                if (lastTrans.Address != null)
                {
                    tradeJobDetails.DeliveryAddressExtRef2 = lastTrans.Address.ExternalReference2;
                }

                tradeJobDetails.Vehicle = lastTrans.VehicleReg;
                tradeJobDetails.Driver = lastTrans.VehicleDriver;
                tradeJobDetails.Notes = lastTrans.Notes;

                tradeJobDetails.Round = lastTrans.Round;
                tradeJobDetails.CustomerOrderNo = lastTrans.CustomerOrderNo;
                tradeJobDetails.EWC = lastTrans.EWCCode;
                tradeJobDetails.SealNo = lastTrans.SealNo;

                tradeJobDetails.SicCode = lastTrans.SicCode;
                // A null CashSale on the transaction is treated as not a cash sale.
                tradeJobDetails.CashSale = lastTrans.CashSale ?? false;
                // The supplier details need the full vehicle row, so the vehicle is loaded by id
                // and used only when both it and its supplier exist.
                if (lastTrans.VehicleId.HasValue)
                {
                    var vehicle = VehicleHelper.GetVehicleFromId(lastTrans.VehicleId.Value, dc);
                    if (vehicle != null && vehicle.Supplier != null)
                    {
                        tradeJobDetails.VehicleSupplierName = vehicle.Supplier.Name;
                        tradeJobDetails.VehicleSupplierWasteCarrierLicense = vehicle.Supplier.WasteCarriersId;
                    }
                }

                // Only the first live item is used for product, weight, quantity and outlet, even
                // if the transaction has several items.
                TransactionItem transItem = lastTrans.TransactionItems.FirstOrDefault(a => a.Deleted == false);
                if (transItem != null)
                {
                    tradeJobDetails.ProductCode = transItem.ProductCode;
                    tradeJobDetails.ProductDesc = transItem.ProductDescription;
                    tradeJobDetails.UnitCode = transItem.UnitOfSaleCode;
                    tradeJobDetails.UnitDesc = transItem.UnitOfSaleDescription;
                    tradeJobDetails.WasteType = transItem.WasteType;
                    tradeJobDetails.TareWeight = transItem.Tareweight;
                    tradeJobDetails.NetWeight = transItem.Netweight;
                    tradeJobDetails.GrossWeight = transItem.Grossweight;
                    tradeJobDetails.QtyOfBins = Convert.ToInt32(Math.Round(transItem.Quantity ?? 0, 0, MidpointRounding.AwayFromZero));
                    tradeJobDetails.OutletCode = transItem.OutletCode;
                    tradeJobDetails.OutletName = transItem.Outlet;

                    // The outlet code stored on the item is looked up again so that the outlet's
                    // address and waste code can be shown. If no outlet matches, those fields stay
                    // null.
                    var outlet = OutletHelper.GetOutletFromCode(transItem.OutletCode, dc);
                    if (outlet != null)
                    {
                        tradeJobDetails.OutletAddressLine1 = outlet.Address1;
                        tradeJobDetails.OutletAddressLine2 = outlet.Address2;
                        tradeJobDetails.OutletAddressLine3 = outlet.Address3;
                        tradeJobDetails.OutletAddressLine4 = outlet.Town;
                        tradeJobDetails.OutletPostcode = outlet.Postcode;
                        tradeJobDetails.OutletWasteCode = outlet.WasteCode;
                    }

                    // The item's EWC code and customer order number override the transaction-level
                    // values only when they are non-empty, so a blank item field keeps the
                    // transaction's value.
                    if (!string.IsNullOrEmpty(transItem.EWCCode))
                    {
                        tradeJobDetails.EWC = transItem.EWCCode;
                    }
                    if (!string.IsNullOrEmpty(transItem.CustomerOrderNo))
                    {
                        tradeJobDetails.CustomerOrderNo = transItem.CustomerOrderNo;
                    }

                    // Add Pay By info
                    if (transItem.ContractItemId.HasValue)
                    {
                        // Pay-by-weight figures are worked out only when the item points to a
                        // contract item that is pay by weight and has a PBWAbove limit. Otherwise
                        // PayByWeightAbove and PayByWeightOver stay zero.
                        var contractItem = dc.TradeContractItems.FirstOrDefault(a => a.Id == transItem.ContractItemId.Value);
                        if (contractItem != null && contractItem.PayByWeight && contractItem.PBWAbove.HasValue)
                        {
                            tradeJobDetails.PayByWeightAbove = contractItem.PBWAbove.Value;
                            // Excess is counted only for a positive net weight above the limit.
                            // For example, a limit of 1000 and a net weight of 1250 give 250,
                            // while a null or zero net weight gives 0.
                            tradeJobDetails.PayByWeightOver = tradeJobDetails.NetWeight.HasValue &&
                                                              tradeJobDetails.NetWeight.GetValueOrDefault() >
                                                              default(decimal) &&
                                                              tradeJobDetails.NetWeight.GetValueOrDefault() >
                                                              tradeJobDetails.PayByWeightAbove
                                ? tradeJobDetails.NetWeight.Value - tradeJobDetails.PayByWeightAbove
                                : default(decimal);
                        }
                    }
                    
                }

                // The transaction was filtered on CollectionId equal to collectionId, so this is
                // the same id as the parameter. The two signatures fetched here are fetched again
                // after the line loop.
                tradeJobDetails.Photo1 = ImageHelper.GetImage("collectionimage1", lastTrans.CollectionId.Value, StoreType.Collection, dcImage);
                tradeJobDetails.Photo2 = ImageHelper.GetImage("collectionimage2", lastTrans.CollectionId.Value, StoreType.Collection, dcImage);
                tradeJobDetails.Signature1 = ImageHelper.GetImage("CustomerSignature", lastTrans.CollectionId.Value, StoreType.Collection, dcImage);
                tradeJobDetails.Signature2 = ImageHelper.GetImage("DriverSignature", lastTrans.CollectionId.Value, StoreType.Collection, dcImage);


            }
            else
            {
                // Fallback when the collection has no live non-lift transaction. Every text field
                // drawn from a related entity that is missing becomes an empty string rather than
                // null.
                Collection collFromMaster = dc.Collections.FirstOrDefault(a => a.Id == collectionId);
                if (collFromMaster != null)
                {
                    tradeJobDetails.Created = collFromMaster.Created;
                    // A collection on a round takes the round's date, and one without a round
                    // takes its requested date.
                    tradeJobDetails.DateIn = collFromMaster.Round != null
                                                 ? collFromMaster.Round.Date
                                                 : collFromMaster.RequestedDate;

                    tradeJobDetails.AccountId = collFromMaster.AccountId;
                    tradeJobDetails.AccountNo = collFromMaster.Account != null ? collFromMaster.Account.AccountNo : "";
                    tradeJobDetails.AccountName = collFromMaster.Account != null ? collFromMaster.Account.Name : "";
                    // Both the account and its address must exist; if either is missing the line
                    // is set to an empty string.
                    tradeJobDetails.AccountAddressLine1 = collFromMaster.Account != null
                                                              ? collFromMaster.Account.Address != null
                                                                    ? collFromMaster.Account.Address.Line1
                                                                    : ""
                                                              : "";
                    tradeJobDetails.AccountAddressLine2 = collFromMaster.Account != null
                                                              ? collFromMaster.Account.Address != null
                                                                    ? collFromMaster.Account.Address.Line2
                                                                    : ""
                                                              : "";
                    tradeJobDetails.AccountAddressLine3 = collFromMaster.Account != null
                                                              ? collFromMaster.Account.Address != null
                                                                    ? collFromMaster.Account.Address.Line3
                                                                    : ""
                                                              : "";
                    tradeJobDetails.AccountAddressLine4 = collFromMaster.Account != null
                                                              ? collFromMaster.Account.Address != null
                                                                    ? collFromMaster.Account.Address.Town
                                                                    : ""
                                                              : "";
                    tradeJobDetails.AccountAddressPostcode = collFromMaster.Account != null
                                                              ? collFromMaster.Account.Address != null
                                                                    ? collFromMaster.Account.Address.Postcode
                                                                    : ""
                                                              : "";
                    tradeJobDetails.AddressId = collFromMaster.AddressId;
                    tradeJobDetails.DelliveryAddressNo = collFromMaster.Address != null
                                                             ? collFromMaster.Address.AddressNo
                                                             : "";
                    tradeJobDetails.DeliveryAddressName = collFromMaster.Address != null
                                                              ? collFromMaster.Address.Name
                                                              : "";
                    tradeJobDetails.DeliveryAddressLine1 = collFromMaster.Address != null
                                                               ? collFromMaster.Address.Line1
                                                               : "";
                    tradeJobDetails.DeliveryAddressLine2 = collFromMaster.Address != null
                                                               ? collFromMaster.Address.Line2
                                                               : "";
                    tradeJobDetails.DeliveryAddressLine3 = collFromMaster.Address != null
                                                               ? collFromMaster.Address.Line3
                                                               : "";
                    tradeJobDetails.DeliveryAddressLine4 = collFromMaster.Address != null
                                                               ? collFromMaster.Address.Town
                                                               : "";
                    tradeJobDetails.DeliveryAddressPostcode = collFromMaster.Address != null
                                                                  ? collFromMaster.Address.Postcode
                                                                  : "";
                    tradeJobDetails.DeliveryAddressExtRef2 = collFromMaster.Address != null
                                                                  ? collFromMaster.Address.ExternalReference2
                                                                  : "";
                    // The collection's own vehicle wins over the round's vehicle, and the driver
                    // below follows the same order.
                    tradeJobDetails.Vehicle = collFromMaster.Vehicle != null
                                                  ? collFromMaster.Vehicle.Registration
                                                  : collFromMaster.Round != null && collFromMaster.Round.Vehicle != null
                                                        ? collFromMaster.Round.Vehicle.Registration
                                                        : "";
                    tradeJobDetails.Driver = collFromMaster.Driver != null
                                                 ? collFromMaster.Driver.Name
                                                 : collFromMaster.Round != null && collFromMaster.Round.Driver != null
                                                       ? collFromMaster.Round.Driver.Name
                                                       : "";
                    tradeJobDetails.Notes = collFromMaster.Notes;

                    tradeJobDetails.Round = collFromMaster.Round != null ? collFromMaster.Round.Description : "";

                    // The supplier follows the same choice as the registration: the collection's
                    // vehicle if set, otherwise the round's vehicle. Unlike the registration, it
                    // stays null when nothing is found.
                    if (collFromMaster.Vehicle != null)
                    {
                        if (collFromMaster.Vehicle.Supplier != null)
                        {
                            tradeJobDetails.VehicleSupplierName = collFromMaster.Vehicle.Supplier.Name;
                            tradeJobDetails.VehicleSupplierWasteCarrierLicense = collFromMaster.Vehicle.Supplier.WasteCarriersId;
                        }
                    }
                    else if (collFromMaster.Round != null && collFromMaster.Round.Vehicle != null && collFromMaster.Round.Vehicle.Supplier != null)
                    {
                        tradeJobDetails.VehicleSupplierName = collFromMaster.Round.Vehicle.Supplier.Name;
                        tradeJobDetails.VehicleSupplierWasteCarrierLicense = collFromMaster.Round.Vehicle.Supplier.WasteCarriersId;
                    }

                    tradeJobDetails.ProductCode = collFromMaster.Product != null ? collFromMaster.Product.Code : "";
                    tradeJobDetails.ProductDesc = collFromMaster.Product != null ? collFromMaster.Product.Description : "";
                    tradeJobDetails.UnitCode = collFromMaster.UnitOfSale != null ? collFromMaster.UnitOfSale.Code : "";
                    tradeJobDetails.UnitDesc = collFromMaster.UnitOfSale != null
                                                   ? collFromMaster.UnitOfSale.Description
                                                   : "";
                    tradeJobDetails.EWC = collFromMaster.EWCCode != null ? collFromMaster.EWCCode.Code : "";
                    // The waste type is shown through ProductHelper.GetProductCode on the
                    // collection's WasteTypeId, the same lookup the grouped lines use.
                    tradeJobDetails.WasteType = ProductHelper.GetProductCode(collFromMaster.WasteTypeId, dc);
                    tradeJobDetails.SealNo = collFromMaster.SealNo;
                    // Missing weights become zero here, so in this path the header weights are
                    // never null. No pay-by-weight figures are computed in this path.
                    tradeJobDetails.TareWeight = collFromMaster.TareWeight ?? default(decimal);
                    tradeJobDetails.NetWeight = collFromMaster.NetWeight ?? default(decimal); ;
                    tradeJobDetails.GrossWeight = collFromMaster.GrossWeight ?? default(decimal);
                    tradeJobDetails.MobileTimeComplete = collFromMaster.MobileTimeComplete.HasValue
                                                             ? collFromMaster.MobileTimeComplete.Value.ToShortTimeString()
                                                             : "";

                    tradeJobDetails.CustomerOrderNo = collFromMaster.CustomerOrderNo;
                    // Without a transaction item there is no recorded quantity, so the header
                    // always shows one bin.
                    tradeJobDetails.QtyOfBins = 1;
                    // This code from the outlet id is overwritten by the full outlet record below
                    // whenever that record is found.
                    tradeJobDetails.OutletCode = OutletHelper.GetOutletCodeFromId(collFromMaster.OutletId, dc);

                    tradeJobDetails.SicCode = collFromMaster.Address != null && collFromMaster.Address.SicCode != null ? collFromMaster.Address.SicCode.Code : "";
                    // Without an account the job is treated as not a cash sale.
                    tradeJobDetails.CashSale = collFromMaster.Account != null ? collFromMaster.Account.CashSalesAc : false;

                    if (collFromMaster.OutletId.HasValue)
                    {
                        var outlet = OutletHelper.GetOutletFromId(collFromMaster.OutletId.Value, dc);
                        if (outlet != null)
                        {
                            tradeJobDetails.OutletCode = outlet.Code;
                            tradeJobDetails.OutletName = outlet.Name;
                            tradeJobDetails.OutletAddressLine1 = outlet.Address1;
                            tradeJobDetails.OutletAddressLine2 = outlet.Address2;
                            tradeJobDetails.OutletAddressLine3 = outlet.Address3;
                            tradeJobDetails.OutletAddressLine4 = outlet.Town;
                            tradeJobDetails.OutletPostcode = outlet.Postcode;
                            tradeJobDetails.OutletWasteCode = outlet.WasteCode;
                        }
                    }
                }

            }
            
            // Created here so that both header paths end with an empty list that the loop below
            // fills.
            tradeJobDetails.TradeJobList = new List<TradeJobDetailContent>(0);

            // When this setting is on, grouped lines must also share the product, and extra photos
            // are gathered from sibling collections further down. It defaults to false if missing
            // or unreadable.
            var groupByProductWasteType = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportgrouptradecollectionbyproductwastetype", dc), false);
            // Collections on the same round and address with the same waste type are grouped; the
            // product must also match only when the setting is on. Ordering by product and then
            // waste type keeps the sheet order stable.
            var collsMaster =
                dc.Collections.Where(
                    c => c.RoundId == coll.RoundId &&
                        c.AddressId == coll.AddressId &&
                         c.WasteTypeId == coll.WasteTypeId &&
                         (groupByProductWasteType ? c.ProductId == coll.ProductId : true) &&
                         c.Deleted == false).OrderBy(c => c.ProductId).ThenBy(c => c.WasteTypeId);

            foreach (Collection c in collsMaster)
            {
                TradeJobDetailContent tradeJobDetailContent = new TradeJobDetailContent();
                // Waste type and product are first taken from the collection itself; for the
                // matching client code they can be replaced by the newest product transaction item
                // below.
                tradeJobDetailContent.WastType = ProductHelper.GetProductCode(c.WasteTypeId, dc);
                tradeJobDetailContent.EWC = c.EWCCode != null ? c.EWCCode.Code : "";
                tradeJobDetailContent.Product = c.Product != null ? c.Product.Description : "";
                tradeJobDetailContent.LiftWeight = c.NetWeight;
                tradeJobDetailContent.PermittedWeight = default(decimal);
                tradeJobDetailContent.ExcessWeight = default(decimal);
                tradeJobDetailContent.Lifted = c.CompletedCollectionId.HasValue;
                // OrderNo holds the collection's Order value as text.
                tradeJobDetailContent.OrderNo = c.Order.ToString();
                tradeJobDetailContent.CustomerOrderNo = c.CustomerOrderNo;
                tradeJobDetailContent.ExceptionType = c.ExceptionType != null ? c.ExceptionType.Description : "";
                tradeJobDetailContent.MobileCompleteTime = c.MobileTimeComplete.HasValue
                                                               ? c.MobileTimeComplete.Value.ToShortTimeString()
                                                               : "";
                tradeJobDetailContent.Qty = c.Qty;
                // The collection id serves as the ticket number on the line.
                tradeJobDetailContent.TicketNo = c.Id;

                // For the LanriNex client, product, waste type and quantity come from the newest
                // live item with EventItemTypeId 0. That item must be on a completed, checked-in
                // or on-site event, and it overrides the collection's own values.
                if (clientCode == ClientCode.LanriNex)
                {
                    var materialsTransItem =
                        dc.TransactionItems.Where(
                            a =>
                            a.Transaction.CollectionId == c.Id && a.Transaction.Deleted == false && a.Deleted == false &&
                            a.EventItemTypeId == (int)ItemType.Product &&
                            (a.Transaction.EventTypeId == (short) EventType.C_CollectionCompletedEvent ||
                             a.Transaction.EventTypeId == (short) EventType.B_CollectionCheckedInEvent ||
                             a.Transaction.EventTypeId == (short) EventType.E_CollectionOnSiteEvent)).
                            OrderByDescending(a => a.Id).FirstOrDefault();
                    if (materialsTransItem != null)
                    {
                        tradeJobDetailContent.Product = materialsTransItem.ProductDescription;
                        tradeJobDetailContent.WastType = materialsTransItem.WasteType;
                        // A missing quantity counts as 1. Convert.ToInt32 on a decimal rounds
                        // halves to the nearest even number, so 2.5 gives 2, unlike the
                        // away-from-zero rounding used for the header's QtyOfBins.
                        tradeJobDetailContent.Qty = Convert.ToInt32(materialsTransItem.Quantity ?? 1);
                    }
                }

                // Add Pay By Weight amount
                var contractItem = CollectionHelper.GetTradeContractItem(c.Id, dc);
                // Permitted and excess weight are replaced only for a pay-by-weight contract item
                // with a limit. Otherwise the zeros set above remain.
                if (contractItem != null && contractItem.PayByWeight && contractItem.PBWAbove.HasValue)
                {
                    tradeJobDetailContent.PermittedWeight = contractItem.PBWAbove.Value;
                    // For example, a lift of 80 against a permitted weight of 100 gives no excess,
                    // while a lift of 130 gives 30.
                    tradeJobDetailContent.ExcessWeight = tradeJobDetailContent.LiftWeight.HasValue &&
                                                         tradeJobDetailContent.LiftWeight.GetValueOrDefault() >
                                                         default(decimal) &&
                                                         tradeJobDetailContent.LiftWeight.GetValueOrDefault() >
                                                         tradeJobDetailContent.PermittedWeight
                                                             ? tradeJobDetailContent.LiftWeight.Value -
                                                               tradeJobDetailContent.PermittedWeight
                                                             : default(decimal);
                }

                // The estimate is filled in after the excess weight has been worked out, so an
                // estimated weight never produces excess weight. It applies only for the LanriNex
                // client, when no net weight was recorded and the collection has a product.
                if (!tradeJobDetailContent.LiftWeight.HasValue && c.ProductId.HasValue && ClientCodeHelper.GetClientCode(SettingsHelper.LoadSetting("companycode", dc)) == ClientCode.LanriNex)
                {
                    // The estimate depends on the product, waste type and account. When the helper
                    // returns null, LiftWeight stays null.
                    var estWeight = ProductEstimatedWeightHelper.GetEstimatedWeight(c.ProductId.Value, c.WasteTypeId, c.AccountId, dc);
                    if (estWeight != null)
                    {
                        tradeJobDetailContent.LiftWeight = estWeight.EstimatedWeight;
                    }
                }
                
                tradeJobDetails.TradeJobList.Add(tradeJobDetailContent);
            }

            // Fetched again by the requested id so that both header paths have signatures from the
            // image store before the collection's own fields can override them.
            tradeJobDetails.Signature1 = ImageHelper.GetImage("CustomerSignature", collectionId, StoreType.Collection, dcImage);
            tradeJobDetails.Signature2 = ImageHelper.GetImage("DriverSignature", collectionId, StoreType.Collection, dcImage);

            // Add mobile details
            Collection collMobile = dc.Collections.FirstOrDefault(a => a.Id == collectionId);
            if (collMobile != null)
            {
                tradeJobDetails.MobileTimeComplete = collMobile.MobileTimeComplete.HasValue ? collMobile.MobileTimeComplete.Value.ToShortTimeString() : "";
                tradeJobDetails.ExceptionType = collMobile.ExceptionType != null ? collMobile.ExceptionType.Description : "";
                tradeJobDetails.MobileCustomerSignedName = collMobile.MobileCustomerSignedName;

                // Site times cover every live collection at the same address and round, not just
                // the requested one, so a visit with several lifts shows one arrival and one
                // departure.
                var timeOnSite = dc.Collections
                .Where(a => a.Deleted == false &&
                    a.AddressId == collMobile.AddressId &&
                    a.RoundId == collMobile.RoundId &&
                    a.MobileTimeOnSite.HasValue)
            .OrderBy(a => a.MobileTimeOnSite)
            .Select(a => a.MobileTimeOnSite)
            .FirstOrDefault();

                // Only collections with an on-site time are considered, and among those the latest
                // completion time is taken as the time off site.
                var timeOffSite = dc.Collections
                .Where(a => a.Deleted == false &&
                    a.AddressId == collMobile.AddressId &&
                    a.RoundId == collMobile.RoundId &&
                    a.MobileTimeOnSite.HasValue)
            .OrderByDescending(a => a.MobileTimeComplete)
            .Select(a => a.MobileTimeComplete)
            .FirstOrDefault();

                tradeJobDetails.TimeOnSite = timeOnSite.HasValue ? timeOnSite.Value.ToShortTimeString() : "";

                tradeJobDetails.TimeOffSite = timeOffSite.HasValue ? timeOffSite.Value.ToShortTimeString() : "";

                // A signature stored on the collection row replaces the image-store copy only when
                // it is not null, so a missing field keeps the earlier fetch.
                if (collMobile.CustomerSignature != null)
                {
                    tradeJobDetails.Signature1 = collMobile.CustomerSignature;
                }

                if (collMobile.DriverSignature != null)
                {
                    tradeJobDetails.Signature2 = collMobile.DriverSignature;
                }
            }

            // Collect all the images
            var images = ImageHelper.GetImagesData(collectionId, StoreType.Collection, false, dcImage);

            foreach (var collImage in images)
            {
                if (collImage.Name != "Customer Signature" && collImage.Name != "Driver Signature")
                {
                    tradeJobDetails.PhotosListRaw.Add(collImage.Data);
                }
            }

            // Collect all the other images
            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportgrouptradecollectionbyproductwastetype", dc), false))
            {
                // Excluding collectionId keeps this collection's photos, already added above, from
                // being added twice.
                var collIdsMaster =
                dc.Collections.Where(
                    a => a.Deleted == false &&
                         a.AddressId == collMobile.AddressId &&
                         a.RoundId == collMobile.RoundId &&
                         a.ProductId == collMobile.ProductId &&
                         a.WasteTypeId == collMobile.WasteTypeId &&
                        a.Id != collectionId)
                    .Select(a=>a.Id);

                foreach (var collId in collIdsMaster)
                {
                    var otherImages = ImageHelper.GetImagesData(collId, StoreType.Collection, false, dcImage);

                    foreach (var collImage in otherImages)
                    {
                        if (collImage.Name != "Customer Signature" && collImage.Name != "Driver Signature")
                        {
                            tradeJobDetails.PhotosListRaw.Add(collImage.Data);
                        }
                    }
                }
            }

            return tradeJobDetails;
        }

        /// <summary>
        /// Totals for one round template in the cost breakdown. The counts, FinancialValue and
        /// TonnageTipped are filled in stages by GetTemplateCostBreakdownViaInvoice.
        /// </summary>
        public class TemplateData
        {
            public string TemplateName { get; set; }
            public int TemplateId { get; set; }
            public int TotalCollections { get; set; }
            public int CompletedCollections { get; set; }
            public int ExceptionCollections { get; set; }
            public decimal FinancialValue { get; set; }
            /// <summary>
            /// One entry per product code tipped on the template's rounds, with "none" used for
            /// disposals that have no product.
            /// </summary>
            public List<TonnageTipped> TonnageTipped { get; set; }
        }

        /// <summary>
        /// Net weight tipped for one waste type, keyed by product code.
        /// </summary>
        public class TonnageTipped
        {
            public string WasteType { get; set; }
            public decimal Weight { get; set; }
        }

        /// <summary>
        /// Returns a table as rows of string cells. It holds a heading row with the date range and
        /// net invoice total, a blank row, then a header row of template names and rows for lifts,
        /// completed lifts, exception lifts, finance, tonnage per waste type and total tipped.
        /// Template columns appear in the order of the template list, with a total as the last cell
        /// of each data row. Both dates are inclusive.
        /// </summary>
        public static List<string[]> GetTemplateCostBreakdownViaInvoice(DateTime fromDate, DateTime toDate, ZalroniaDataContext dc)
        {
            // Each row is a separate array, and rows may differ in length; for example the second
            // row holds a single empty cell.
            List<string[]> results = new List<string[]>();

            // Get all invoices for the corresponding contract
            var invoices = dc.InvoiceItems.Where(a => a.Deleted == false
                                                     && a.Invoice.Deleted == false
                                                     && a.ContractItemId != null
                                                     && a.Invoice.InvoiceDate >= fromDate
                                                     && a.Invoice.InvoiceDate < toDate.AddDays(1)
                                                     && a.TotalPrice != null);

            // The total is left empty when no invoice items match, rather than showing zero.
            results.Add(new string[] { "From Date", fromDate.ToShortDateString(), "To Date", toDate.ToShortDateString(), "", "Total Net Invoice Value", invoices.Any() ? invoices.Sum(a => a.TotalPrice).ToString() : "" });

            results.Add(new string[] { "" });

            // Get all the rounds during a time frame
            var totalTemplates =
                dc.Rounds.Where(a => a.Deleted == false && a.Date >= fromDate && a.Date < toDate.AddDays(1) && a.RoundTemplateId != null)
                .Select(
                    a => new TemplateData() { TemplateName = a.RoundTemplate.Description, TemplateId = a.RoundTemplateId.Value, FinancialValue = 0 })
                .Distinct()
                .ToList();

            // Get number of collections for each template
            foreach (var template in totalTemplates)
            {
                // Three separate counts run per template over live collections on live rounds in
                // the window: all collections, those with a CompletedCollectionId, and those with
                // an ExceptionTypeId.
                template.TotalCollections =
                    dc.Collections.Where(a => (a.Round != null && a.Deleted==false && a.Round.Deleted==false && a.Round.RoundTemplateId == template.TemplateId) && a.Round.Date >= fromDate &&
                                              a.Round.Date < toDate.AddDays(1)).Select(a => a.Id).Count();

                template.CompletedCollections =
                    dc.Collections.Where(a => (a.Round != null && a.Deleted == false && a.Round.Deleted == false && a.Round.RoundTemplateId == template.TemplateId) && a.CompletedCollectionId != null &&
                                              a.Round.Date >= fromDate && a.Round.Date < toDate.AddDays(1)).Select(a => a.Id).Count();

                template.ExceptionCollections =
                    dc.Collections.Where(a => (a.Round != null && a.Deleted == false && a.Round.Deleted == false && a.Round.RoundTemplateId == template.TemplateId) && a.ExceptionTypeId != null &&
                                              a.Round.Date >= fromDate && a.Round.Date < toDate.AddDays(1)).Select(a => a.Id).Count();
            }

            // Each invoice item's total price is spread over templates in proportion to how many
            // collections in the window were made on bins from the contract item's open product
            // contracts.
            foreach (var item in invoices)
            {
                // Get contract items,
                var contractItem = dc.TradeContractItems.FirstOrDefault(a => a.Id == item.ContractItemId);
                if (contractItem != null)
                {
                    // get all the bin ids
                    var binIds =
                        contractItem.ProductContracts.Where(a => a.ToDate == null && a.Deleted == false && a.BinId != null)
                            .Select(a => a.BinId.Value)
                            .ToList();

                    // Get the the collections based on bin ids
                    var collectionsByBin =
                        dc.Collections.Where(
                            a =>
                            (a.Round != null && a.Deleted == false && a.Round.Deleted == false && a.Round.RoundTemplate != null) &&
                            a.BinId != null && binIds.Contains(a.BinId.Value) && a.Round.Date >= fromDate &&
                            a.Round.Date < toDate.AddDays(1))
                            .GroupBy(a => a.Round.RoundTemplate.Description)
                            .Select(g => new { TemplateName = g.Key, CollectionCount = g.Count() });


                    // The total is the sum of the group counts. Each group has at least one
                    // collection, so the division below never divides by zero inside the loop.
                    var totalCollections = collectionsByBin.Any() ? collectionsByBin.Sum(a => a.CollectionCount): 0;

                    foreach (var templateCount in collectionsByBin)
                    {
                        // For example, with 3 collections on template A and 1 on template B, A
                        // gets 75 percent and B 25 percent, so an item priced 200 adds 150 to A
                        // and 50 to B.
                        var templatePercentage = Convert.ToDecimal(templateCount.CollectionCount) / Convert.ToDecimal(totalCollections) * 100;
                        var templateValue = item.TotalPrice.Value / 100 * templatePercentage;

                        // Groups are matched to templates by description, so value goes to the
                        // first template with that name. A template missing from the round-based
                        // list receives nothing.
                        var tItem = totalTemplates.FirstOrDefault(a => a.TemplateName == templateCount.TemplateName);
                        if (tItem != null)
                        {
                            tItem.FinancialValue += templateValue;
                        }
                    }

                }
            }

            // Get tonnage for each template
            foreach (var tWaste in totalTemplates)
            {
                // Tonnage is summed per product code for live disposals on rounds of this template
                // in the window. A group whose weights are all null counts as 0.
                tWaste.TonnageTipped =
                    dc.TradeDisposals.Where(
                        a =>
                        a.Deleted == false && a.Round != null && a.Round.Date >= fromDate &&
                        a.Round.Date < toDate.AddDays(1) && a.Round.RoundTemplateId == tWaste.TemplateId)
                      .GroupBy(a => a.Product != null ? a.Product.Code : "none")
                      .Select(g => new TonnageTipped { WasteType = g.Key, Weight = g.Sum(p => p.NetWeight) ?? 0 })
                      .ToList();
            }

            // Create the template name headers
            List<string> tempHeaderList = new List<string>();
            // The first cell is left empty so that template names line up above the per-template
            // values in the rows below.
            tempHeaderList.Add("");
            foreach (var t in totalTemplates)
            {
                tempHeaderList.Add(t.TemplateName);
            }
            tempHeaderList.Add("Total");
            results.Add(tempHeaderList.ToArray());

            // Total number of total collections
            List<string> totalColList = new List<string>();
            totalColList.Add("No Of Lifts");
            foreach (var t in totalTemplates)
            {
                totalColList.Add(t.TotalCollections.ToString());
            }
            // The last cell of each row is the sum over all templates in the list.
            totalColList.Add(totalTemplates.Sum(a=>a.TotalCollections).ToString());
            results.Add(totalColList.ToArray());


            // Total number of completed  collections
            List<string> complColList = new List<string>();
            complColList.Add("No Of Completed Lifts");
            foreach (var t in totalTemplates)
            {
                complColList.Add(t.CompletedCollections.ToString());
            }
            complColList.Add(totalTemplates.Sum(a => a.CompletedCollections).ToString());
            results.Add(complColList.ToArray());


            // Total number of exception collections
            List<string> excepColList = new List<string>();
            excepColList.Add("No Of Exception Lifts");
            foreach (var t in totalTemplates)
            {
                excepColList.Add(t.ExceptionCollections.ToString());
            }
            excepColList.Add(totalTemplates.Sum(a => a.ExceptionCollections).ToString());
            results.Add(excepColList.ToArray());


            // Total finance
            List<string> finList = new List<string>();
            finList.Add("Finance");
            foreach (var t in totalTemplates)
            {
                // Financial values are printed with decimal's default ToString, so no rounding or
                // currency format is applied.
                finList.Add(t.FinancialValue.ToString());
            }
            finList.Add(totalTemplates.Sum(a => a.FinancialValue).ToString());
            results.Add(finList.ToArray());


            // Create the tonnage lines - 1 line per waste type
            // Get all the waste types by name
            var wasteTypeList = dc.TradeDisposals.Where(
                    a =>
                    a.Deleted == false && a.Round != null && a.Round.Date >= fromDate &&
                    a.Round.Date < toDate.AddDays(1))
                  .Select(a => a.Product != null ? a.Product.Code : "none")
                  .Distinct();

            foreach (var wasteType in wasteTypeList)
            {
                List<string> wasteList = new List<string>();

                wasteList.Add("Tonnage Tipped (" + wasteType + ")");

                // The row total adds only the weights actually found for this waste type.
                decimal totalTipped = default(decimal);

                foreach (var t in totalTemplates)
                {
                    var wt = t.TonnageTipped.FirstOrDefault(a => a.WasteType == wasteType);
                    if (wt != null)
                    {
                        totalTipped += wt.Weight;
                    }
                    wasteList.Add(wt == null ? "" : wt.Weight.ToString());
                }

                wasteList.Add(totalTipped.ToString());
                results.Add(wasteList.ToArray());
            }

            // Total Tipped
            List<string> totalTippedList = new List<string>();
            totalTippedList.Add("Total Tipped");
            // Stays null when no template has any tonnage, and a null nullable decimal prints as
            // an empty string, so the total cell is then blank rather than 0.
            decimal? totalTippedVal = null;
            foreach (var t in totalTemplates)
            {
                decimal? templateTipped = null;
                // A template with no disposals gets a blank cell instead of zero, for the same
                // reason.
                if (t.TonnageTipped.Any())
                {
                    templateTipped = t.TonnageTipped.Sum(a => a.Weight);
                }

                if (templateTipped != null)
                    totalTippedVal = (totalTippedVal ?? 0) + templateTipped.Value;

                totalTippedList.Add(templateTipped.ToString());
            }

            totalTippedList.Add(totalTippedVal.ToString());
            results.Add(totalTippedList.ToArray());

            return results;
        }

        /// <summary>
        /// Replaces contract placeholders in text with details from the first live product contract
        /// on the collection's bin that has a trade contract item and contract. It then replaces
        /// the company tags using the company resolved for the job.
        /// </summary>
        public static string SubstituteCollectionFields(string text, Collection collection, ZalroniaDataContext dc)
        {
            if (collection.Bin != null && collection.Bin.ProductContracts.Any())
            {
                var productContract =
                    collection.Bin.ProductContracts.FirstOrDefault(
                        pc =>
                        !pc.Deleted && pc.TradeContractItem != null &&
                        pc.TradeContractItem.TradeContract != null);
                if (productContract != null)
                {
                    // The order matters because "@contact" is a prefix of the email and telephone
                    // tags. If it were replaced first, "@contactemail" would become the contact
                    // name followed by "email".
                    text = text.Replace("@contactemail", productContract.TradeContractItem.TradeContract.Email);
                    text = text.Replace("@contacttelephone", productContract.TradeContractItem.TradeContract.Telephone);
                    text = text.Replace("@contact", productContract.TradeContractItem.TradeContract.Contact);
                    text = text.Replace("@orderreference", productContract.TradeContractItem.TradeContract.CustomerOrderRef);
                }
            }

            // When no company is found, an empty code is passed on, and what gets substituted then
            // depends on CompanyHelper.
            var companyCode = GetCompanyCodeForJob(collection, dc);

            text = CompanyHelper.ReplaceCompanyTags(text, CompanyHelper.GetCompanyDetails("", companyCode, dc));

            return text;
        }


        /// <summary>
        /// Returns the company id, company code and outlet for a ticket, where the ticket id is a
        /// collection id. It first uses the first live item on a live transaction for the
        /// collection, then falls back to the collection's company lookup and contract outlet. When
        /// neither path finds anything, the returned parameters keep their defaults.
        /// </summary>
        public static ReportFileParams GetCompanyCodeForTicket(long ticketId, ZalroniaDataContext dc)
        {
            var paramValue = new ReportFileParams();

            // The first matching item is taken as it comes, with no ordering, so with several
            // items the choice depends on the query's natural order.
            var trans = dc.TransactionItems.Where(a => a.Deleted == false && a.Transaction != null && a.Transaction.Deleted == false && a.Transaction.CollectionId == ticketId).FirstOrDefault();

            if (trans != null)
            {
                paramValue.CompanyId = trans.CompanyId;
                paramValue.CompanyCode = trans.CompanyCode;
                paramValue.Outlet = trans.OutletCode;
            }
            else
            {
                var coll = dc.Collections.Where(a => a.Deleted == false && a.Id == ticketId).FirstOrDefault();
                if (coll != null)
                {
                    var compForJob = GetCompanyForJob(coll, dc);
                    if (compForJob != null)
                    {
                        paramValue.CompanyId = compForJob.Id;
                        paramValue.CompanyCode = compForJob.CompanyCode;
                    }

                    // The company of the round's template is used only when the contract outlet
                    // and account lookups returned nothing.
                    if (compForJob == null && coll.Round != null && coll.Round.RoundTemplate != null && coll.Round.RoundTemplate.Company != null)
                    {
                        paramValue.CompanyId = coll.Round.RoundTemplate.Company.Id;
                        paramValue.CompanyCode = coll.Round.RoundTemplate.Company.CompanyCode;

                    }

                    // The outlet is filled only from the trade contract item's outlet in the
                    // fallback path and is left unset when there is none.
                    var contractItem = CollectionHelper.GetTradeContractItem(coll.Id, dc);
                    if (contractItem != null && contractItem.Outlet != null)
                    {
                        paramValue.Outlet = contractItem.Outlet.Code;
                    }
                }
            }

            return paramValue;
        }

        /// <summary>
        /// Returns the code of the company resolved by GetCompanyForJob, or an empty string for a
        /// null job or when no company is found.
        /// </summary>
        public static string GetCompanyCodeForJob(Collection job, ZalroniaDataContext dc)
        {
            if (job == null)
            {
                return "";
            }

            var company = GetCompanyForJob(job, dc);

            if (company != null)
            {
                return company.CompanyCode;
            }

            return "";
        }

        /// <summary>
        /// Resolves the company for a collection, returning null for a null job or when nothing
        /// matches. The outlet's company on the trade contract item is preferred; if it is absent,
        /// the account's company is used.
        /// </summary>
        public static Zalronia.DataBase.Company GetCompanyForJob(Collection job, ZalroniaDataContext dc)
        {
            if (job == null)
            {
                return null;
            }

            var contractItem = CollectionHelper.GetTradeContractItem(job.Id, dc);
            // The "retrievecompanyviaoutletfortrade" setting defaults to true when missing.
            // Turning it off skips the outlet route, so only the account's company is considered.
            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("retrievecompanyviaoutletfortrade", dc), true) && contractItem != null && contractItem.Outlet != null && contractItem.Outlet.Company != null)
            {
                return contractItem.Outlet.Company;
            }

            else if (job.Account != null && job.Account.Company != null)
            {
                return job.Account.Company;
            }

            return null;
        }
    }
}
