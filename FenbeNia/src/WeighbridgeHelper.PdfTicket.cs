/*
 * Builds a WeighbridgePdfTicket, the data behind a printed weighbridge ticket, from stored
 * records. GetTicketReportFromTransaction starts from the first non-deleted transaction item
 * linked to the weighbridge ticket id and copies header, weight and product fields. It then takes
 * one of three branches (skip ticket, material ticket or plain transaction) to choose prices,
 * addresses, outlet details and signatures. When no such item exists, it falls back to
 * GetTicketReport, which builds the ticket from the weighbridge job row. Both routes fill account
 * and delivery addresses through FillPdfTicketAddress, and an overload can drop the associated
 * images afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zalronia.Core;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;
using System.Drawing.Imaging;

namespace FenbeNia
{
    //<Summary>
    //A series of methods to handle weighbridge jobs
    //</Summary>
    public partial class WeighbridgeHelper
    {
        //<Summary>
        //To return TicketPdf object from Transactions table
        //<Param name="id">Weighbridge ticket id</Param>
        //<Param name="dc">ZalroniaDataContext Entity</Param>
        //<Param name="dcImage">ZalroniaStoreDataContext Entity</Param>
        //<Returns>WeighbridgePdfTicket Entity</Returns>
        //</Summary>
        public static WeighbridgePdfTicket GetTicketReportFromTransaction(long id, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            // The ticket starts empty, so a missing transaction item and a missing job both lead
            // to a ticket with default fields rather than null.
            WeighbridgePdfTicket ticket = new WeighbridgePdfTicket();
            // Header fields come from whichever non-deleted item the query returns first. All of
            // the transaction's items are listed further down.
            TransactionItem transItem = dc.TransactionItems.Where(a => a.Deleted == false && a.Transaction.WeighbridgeTicketId == id).FirstOrDefault();
            // The branches below choose these two ticket-level prices, and every item line then
            // shows them as PPU and Net. A branch that sets neither leaves every line showing
            // zero.
            decimal? UnitPrice = null;
            decimal? NettPrice = null;

            if (transItem != null)
            {
                ticket.Id = id;
                ticket.TicketNo = transItem.Transaction.TicketNo;
                ticket.CashSale = transItem.Transaction.CashSale ?? false;
                // A null batch ticket number becomes an empty string rather than null on the
                // report.
                ticket.WeighbridgeBatchTicketNo = transItem.Transaction.WeighbridgeBatchTicketNo != null ? transItem.Transaction.WeighbridgeBatchTicketNo.ToString() : "";
                // This uses the default ToString of the timestamp, so it carries both date and
                // time in the current culture's format. A return skip overwrites it further down.
                ticket.Date = transItem.Transaction.EventTimestamp.ToString();
                ticket.TimeOnSite = transItem.Transaction.TimeOnSite;
                ticket.TimeOffSite = transItem.Transaction.TimeOffSite;
                ticket.Vehicle = transItem.Transaction.VehicleReg;
                ticket.Driver = transItem.Transaction.VehicleDriver;
                ticket.VehicleType = VehicleHelper.Get_VehicleTypeDescription_FromVehicleId(transItem.Transaction.VehicleId, dc);
                ticket.Notes = transItem.Transaction.Notes;
                ticket.ContactName = transItem.Transaction.ContactName;
                ticket.ContactTel = transItem.Transaction.ContactTel;
                ticket.HaulierName = transItem.Transaction.HaulierName;

                // With no supplier, InternalSupplier keeps its default value.
                if (transItem.Transaction.SupplierFromId.HasValue)
                    ticket.InternalSupplier = SupplierHelper.IsInternalSupplier(transItem.Transaction.SupplierFromId.Value, dc);

                ticket.CreatedBy = transItem.Transaction.CreatedBy;
                // The non-ferrous flag depends only on the product of the item picked above.
                ticket.IsProductNonFerrous = ProductHelper.IsProductNonFerrous(transItem.ProductId, dc);
                ticket.AccountNo = transItem.Transaction.AccountCode;
                ticket.AreaDescription = transItem.AreaDescription;
                ticket.Quantity = transItem.Quantity;
                // The format "{0:0}" rounds to a whole number, so a weight of 1234.6 prints as
                // "1235", and a null weight formats as an empty string.
                ticket.GrossWeight = string.Format("{0:0}", transItem.Grossweight);
                ticket.TareWeight = string.Format("{0:0}", transItem.Tareweight);
                ticket.NetWeight = string.Format("{0:0}", transItem.Netweight);
                ticket.SicCode = transItem.Transaction.SicCode;
                ticket.HaulierRef = transItem.Transaction.HaulierRef;
                ticket.CustomerOrderNo = transItem.Transaction.CustomerOrderNo;
                ticket.PenCode = transItem.PenCode;
                ticket.ProductCode = transItem.ProductCode;
                ticket.ProductDescription = transItem.ProductDescription;
                ticket.UnitOfSaleCode = transItem.UnitOfSaleCode;
                ticket.UnitOfSaleDescription = transItem.UnitOfSaleDescription;
                ticket.EWCCode = transItem.EWCCode;
                ticket.WasteTypeCode = transItem.WasteType;
                ticket.WasteTypeDescription = transItem.WasteTypeDescription;
                ticket.ContainerCode = transItem.ContainedInProductCode;
                ticket.ContainerDescription = transItem.ContainedInProductDescription;
                ticket.LocationCode = transItem.LocationCode;

                // Direction stays unset when the item has no activity code. Otherwise the code is
                // compared after upper-casing and trimming, so " w " becomes "W" and gives In,
                // while any other code gives Out.
                if (!string.IsNullOrWhiteSpace(transItem.ActivityCode))
                {
                    if (transItem.ActivityCode.ToUpper().Trim() == "I" || transItem.ActivityCode.ToUpper().Trim() == "W")
                    {
                        ticket.Direction = "In";
                    }
                    else {
                        ticket.Direction = "Out";
                    }
                }
                
                // A skip ticket takes precedence over a material ticket, and only a transaction
                // with neither uses the plain branch.
                if (transItem.Transaction.SkipTicketId.HasValue)
                {
                    // The skip job id is turned into its ticket number as text. That text is then
                    // compared to each transaction's TicketNo to find a matching skip transaction.
                    string SkipTicketNo = SkipJobHelper.GetTicketNoFromJobId(transItem.Transaction.SkipTicketId, dc).ToString();
                    ticket.SkipTicketNo = SkipTicketNo;
                    ticket.Type = OperationJobType.Skip;

                    Zalronia.DataBase.Transaction skipTrans = dc.Transactions.Where(a => a.TicketNo.ToString() == SkipTicketNo && a.Deleted == false).FirstOrDefault();
                    if (skipTrans == null)
                    {
                        //if no corresponding transaction found, assume direct skip (no job item, transaction item or transaction created)
                        var skipJob = dc.SkipJobs.Where(a => a.Id == transItem.Transaction.SkipTicketId && a.Deleted == false).FirstOrDefault();
                        // For a direct skip, the prices come from the skip job's surcharge and
                        // nett surcharge.
                        UnitPrice = skipJob.Surcharge;
                        NettPrice = skipJob.SurchargeNett;

                        // The skip order holds four address lines and a postcode, so empty strings
                        // are passed for town and county.
                        FillPdfTicketAddress(ticket, skipJob.SkipOrder.AccountId, skipJob.SkipOrder.DeliveryAddressNo, skipJob.SkipOrder.DeliveryAddressName, skipJob.SkipOrder.DeliveryAddressLine1, skipJob.SkipOrder.DeliveryAddressLine2, skipJob.SkipOrder.DeliveryAddressLine3, skipJob.SkipOrder.DeliveryAddressLine4, "", "", skipJob.SkipOrder.DeliveryAddressPostcode, dc);
                    }
                    else {
                        //if corresponding transaction found, assume return skip
                        TransactionItem lastskipitem = dc.TransactionItems.Where(a => a.TransactionId == skipTrans.Id && (a.EventItemTypeId == 1 || a.ProductCode.ToLower() == "surch") && a.Deleted == false).FirstOrDefault();
                        // The price item is the first non-deleted item of the skip transaction
                        // that either has EventItemTypeId 1 or has the product code "surch" in any
                        // letter case. If none matches, both prices stay null and print as zero.
                        if (lastskipitem != null)
                        {
                            UnitPrice = lastskipitem.UnitPrice;
                            NettPrice = lastskipitem.TotalPrice;

                            // Outlet details are filled only when this item names an outlet code
                            // and OutletHelper finds that outlet.
                            if (!string.IsNullOrEmpty(lastskipitem.OutletCode))
                            {
                                Outlet outlet = OutletHelper.GetOutletFromCode(lastskipitem.OutletCode, dc);
                                if (outlet != null)
                                {
                                    ticket.OutletCode = outlet.Code;
                                    ticket.OutletName = outlet.Name;
                                    ticket.OutletAddress1 = outlet.Address1;
                                    ticket.OutletAddress2 = outlet.Address2;
                                    ticket.OutletAddress3 = outlet.Address3;
                                    ticket.OutletTown = outlet.Town;
                                    ticket.OutletPostcode = outlet.Postcode;
                                    ticket.OutletPhone = outlet.Telephone;
                                    ticket.OutletWasteCode = outlet.WasteCode;
                                    ticket.OutletWasteCodeIssuedBy = outlet.LicenseIssuedBy;
                                }
                            }
                        }

                        // A return skip takes its collection address, date and on-site and
                        // off-site times from the skip transaction, replacing the values copied
                        // from the weighbridge transaction above.
                        FillPdfTicketAddress(ticket, skipTrans.AccountId, skipTrans.CollectionAddressNo, skipTrans.CollectionAddressName, skipTrans.CollectionAddress1, skipTrans.CollectionAddress2, skipTrans.CollectionAddress3, skipTrans.CollectionAddress4, skipTrans.CollectionTown, skipTrans.CollectionCounty,skipTrans.CollectionPostcode, dc);
                        ticket.Date = Convert.ToString(skipTrans.EventTimestamp);
                        ticket.TimeOnSite = skipTrans.TimeOnSite;
                        ticket.TimeOffSite = skipTrans.TimeOffSite;
                        // Here the driver signature comes from the skip transaction's
                        // FromEmployeeSignature field.
                        ticket.DriverSignature = ImageHelper.CreateImage(skipTrans.FromEmployeeSignature);
                    }
                    
                    //operator may have signed the weighbridge screen, so check for that
                    var operatorSignature = dc.WeighbridgeJobs.Where(x => x.Id == transItem.Transaction.WeighbridgeTicketId).Select(x => x.OperatorSignature).FirstOrDefault();
                    // The operator signature is set only when the weighbridge job holds one, so a
                    // ticket without it keeps the default.
                    if (operatorSignature != null)
                    {
                        ticket.OperatorSignature = ImageHelper.CreateImage(operatorSignature);
                    }

                    // A non-deleted weighbridge job tied to the same skip job supplies the carrier
                    // registration and replaces TicketNo with the job's own ticket number.
                    WeighbridgeJob weighJob = dc.WeighbridgeJobs.Where(a => !a.Deleted && a.SkipJobId == transItem.Transaction.SkipTicketId).FirstOrDefault();
                    if (weighJob != null) {
                        ticket.CarrierReg = weighJob.CarrierIdOverride;
                        ticket.TicketNo = weighJob.TicketNo.ToString();
                    }
                    
                }
                else if (transItem.Transaction.MaterialTicketId.HasValue)
                {
                    // This branch never sets UnitPrice or NettPrice, so PPU and Net show zero on
                    // every material item line.
                    ticket.Type = OperationJobType.Material;

                    // This finds the transaction with the same material ticket id whose event type
                    // is MaterialTicket.
                    var materialTrans = dc.Transactions.Where(a => a.MaterialTicketId == transItem.Transaction.MaterialTicketId && a.EventTypeId == (int)Zalronia.Core.Transaction.EventType.MaterialTicket && a.Deleted == false).FirstOrDefault();
                    if (materialTrans != null)
                    {
                        // Both the address and the signatures below are filled only when that
                        // material ticket transaction exists.
                        ticket.MaterialTicketNo = materialTrans.TicketNo;

                        FillPdfTicketAddress(ticket, materialTrans.AccountId, materialTrans.CollectionAddressNo, materialTrans.CollectionAddressName, materialTrans.CollectionAddress1, materialTrans.CollectionAddress2, materialTrans.CollectionAddress3, materialTrans.CollectionAddress4, materialTrans.CollectionTown, materialTrans.CollectionCounty, materialTrans.CollectionPostcode, dc);
                        
                        // The operator signature is read from FromEmployeeSignature and the driver
                        // signature from FromOtherSignature.
                        ticket.OperatorSignature = ImageHelper.CreateImage(materialTrans.FromEmployeeSignature);
                        ticket.DriverSignature = ImageHelper.CreateImage(materialTrans.FromOtherSignature);
                    }

                    // As in the skip branch, a linked non-deleted weighbridge job overrides the
                    // carrier registration and ticket number.
                    WeighbridgeJob weighJob = dc.WeighbridgeJobs.Where(a => !a.Deleted && a.MaterialJobId == transItem.Transaction.MaterialTicketId).FirstOrDefault();
                    if (weighJob != null)
                    {
                        ticket.CarrierReg = weighJob.CarrierIdOverride;
                        ticket.TicketNo = weighJob.TicketNo.ToString();
                    }
                }
                else
                {

                    // A plain transaction uses its own collection address, and its ticket-level
                    // prices are those of the header item.
                    FillPdfTicketAddress(ticket, transItem.Transaction.AccountId, transItem.Transaction.CollectionAddressNo, transItem.Transaction.CollectionAddressName, transItem.Transaction.CollectionAddress1, transItem.Transaction.CollectionAddress2, transItem.Transaction.CollectionAddress3, transItem.Transaction.CollectionAddress4, transItem.Transaction.CollectionTown, transItem.Transaction.CollectionCounty, transItem.Transaction.CollectionPostcode, dc);
                    UnitPrice = transItem.UnitPrice;
                    NettPrice = transItem.TotalPrice;
                }

                // Every non-deleted item of the transaction becomes a line. ItemPPU and ItemNet
                // carry each line's own price, while PPU and Net repeat the ticket-level price.
                // Casting the weights to int? drops any fraction, so 1234.6 becomes 1234, unlike
                // the rounded header strings. A null item price formats as an empty string but
                // counts as 0 in its matching Value field.
                ticket.Items = transItem.Transaction.TransactionItems.Where(a => a.Deleted == false).Select(a => new WeighbridgePdfTicketItem
                {
                    Product = a.ProductCode,
                    Unit = a.UnitOfSaleCode,
                    UnitDescription = a.UnitOfSaleDescription,
                    Container = a.ContainedInProductCode,
                    ContainerDescr = a.ContainedInProductDescription,
                    WeightTare = (int?)a.Tareweight,
                    WeightGross = (int?)a.Grossweight,
                    WeightNett = (int?)a.Netweight,
                    Qty = a.Quantity ?? 0.0m,
                    PPU = string.Format("{0:C}", UnitPrice ?? 0),
                    Net = string.Format("{0:C}", NettPrice ?? 0),
                    NetValue = NettPrice.HasValue ? NettPrice.Value : 0,
                    ItemNet = string.Format("{0:C}", a.TotalPrice),
                    ItemNetValue = a.TotalPrice ?? 0.0m,
                    ItemPPU = string.Format("{0:C}", a.UnitPrice),
                    ItemPPUValue = a.UnitPrice ?? 0.0m,
                    GrossWeightValue = a.Grossweight,
                    GrossWeightDateTime = a.GrossDateTime,
                    TareWeightValue = a.Tareweight,
                    TareWeightDateTime = a.TareDateTime,
                    NetWeightValue = a.Netweight,
                    ProductActivityCode = a.ActivityCode,
                    ProductDescr = a.ProductDescription,
                    WasteTypeCode = a.WasteType,
                    WasteTypeDescription = a.WasteTypeDescription,
                    EWCode = a.EWCCode,
                    TransItemType = (Zalronia.Core.Transaction.ItemType)a.EventItemTypeId
                }).ToList();
                
                // Outlet details and signatures are set here only for plain transactions, because
                // the skip and material branches set their own.
                if (!transItem.Transaction.SkipTicketId.HasValue && !transItem.Transaction.MaterialTicketId.HasValue)
                {
                    if (!string.IsNullOrEmpty(transItem.OutletCode))
                    {
                        Outlet outlet = OutletHelper.GetOutletFromCode(transItem.OutletCode, dc);
                        if (outlet != null)
                        {
                            ticket.OutletCode = outlet.Code;
                            ticket.OutletName = outlet.Name;
                            ticket.OutletAddress1 = outlet.Address1;
                            ticket.OutletAddress2 = outlet.Address2;
                            ticket.OutletAddress3 = outlet.Address3;
                            ticket.OutletTown = outlet.Town;
                            ticket.OutletPhone = outlet.Telephone;
                            ticket.OutletPostcode = outlet.Postcode;
                            ticket.OutletWasteCode = outlet.WasteCode;
                            ticket.OutletWasteCodeIssuedBy = outlet.LicenseIssuedBy;
                        }
                    }

                    ticket.OperatorSignature = ImageHelper.CreateImage(transItem.Transaction.FromEmployeeSignature);
                    ticket.DriverSignature = ImageHelper.CreateImage(transItem.Transaction.FromOtherSignature);
                }

                //associated images
                var imagesList = dcImage.Images.Where(a => a.Deleted == false && a.Type == (int)StoreType.TransactionDispatchQrCode && a.LookupId == ticket.Id).Select(a => a.ImageData).ToList();
                if (imagesList != null)
                {
                    // When no images are stored, AssociatedImages ends up as an empty list rather
                    // than null.
                    ticket.AssociatedImages = new List<System.Drawing.Image>();
                    foreach(var image in imagesList){
                        ticket.AssociatedImages.Add(ImageHelper.CreateImage(image));
                    }
                }
                

                // This step runs last, so the carrier registration of the ticket's own weighbridge
                // job overrides any value set by the skip or material branch. It does not filter
                // out deleted jobs.
                if (transItem.Transaction.WeighbridgeTicketId.HasValue)
                {
                    WeighbridgeJob weighJob = dc.WeighbridgeJobs.Where(a => a.Id == transItem.Transaction.WeighbridgeTicketId).FirstOrDefault();
                    if (weighJob != null)
                    {
                        ticket.CarrierReg = weighJob.CarrierIdOverride;
                    }
                }

            }
            else
            {
                // With no transaction item for this id, the ticket is built from the weighbridge
                // job with the same id, and that path reads no images.
                ticket = GetTicketReport(id,dc);
            }

            return ticket;
        }

        /// <summary>
        /// The ticket as above, with its associated images only when includeImages is set (the
        /// "invoiceoutputimagesonweighbridgejob" setting of the invoice output).
        /// </summary>
        public static WeighbridgePdfTicket GetTicketReportFromTransaction(long id, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage, bool includeImages)
        {
            // The full ticket, images included, is built first. The images are then cleared when
            // includeImages is false.
            WeighbridgePdfTicket ticket = GetTicketReportFromTransaction(id, dc, dcImage);
            if (!includeImages)
            {
                ticket.AssociatedImages = null;
            }
            return ticket;
        }

        /// <summary>
        /// Returns the waste carrier id expiry date from the record type the carrier id comes from.
        /// Suppliers and Unknown both look it up by haulier code, Accounts by account number, and
        /// Vehicles by vehicle.
        /// </summary>
        public static DateTime? GetCarrierExpiryDate(CarrierIdFrom carrierIdFrom,string Haulier,string Vehicle, string AccNo,string username, ZalroniaDataContext dc)
        {
            DateTime? ReturnDate = new DateTime();
            switch (carrierIdFrom)
            {
                case CarrierIdFrom.Suppliers:
                case CarrierIdFrom.Unknown:
                    ReturnDate = SupplierHelper.GetWCIdExpiryDateFromCode(Haulier,username, dc);
                    break;
                case CarrierIdFrom.Accounts:
                    ReturnDate = AccountHelper.GetWCIdExpiryDateFromCode(AccNo,username, dc);
                    break;
                case CarrierIdFrom.Vehicles:
                    ReturnDate = VehicleHelper.GetWCIdExpiryDateFromCode(Vehicle,username, dc);
                    break;
            }
            return ReturnDate;
        }

        //<Summary>
        //To return TicketPdf object from WeighbridgeJobs table
        //<Param name="id">Weighbridge job id</Param>
        //<Param name="dc">ZalroniaDataContext Entity</Param>
        //<Returns>WeighbridgePdfTicket Entity</Returns>
        //</Summary>
        public static WeighbridgePdfTicket GetTicketReport(long id, ZalroniaDataContext dc)
        {
            WeighbridgePdfTicket ticket = new WeighbridgePdfTicket();
            // The job is looked up by id alone, so a job flagged as deleted is still used.
            WeighbridgeJob job = dc.WeighbridgeJobs.Where(a => a.Id == id).FirstOrDefault();
            decimal? UnitPrice = null;
            decimal? NettPrice = null;

            if (job != null)
            {
                ticket.TicketNo = job.TicketNo.ToString();
                ticket.Id = id;
                // The date is printed as a short date only, or as an empty string when the job has
                // no date.
                ticket.Date = job.Date.HasValue ? job.Date.Value.ToShortDateString() : "";
                ticket.TimeOnSite = job.TimeOnSite;
                ticket.TimeOffSite = job.TimeOffSite;
                ticket.Vehicle = job.Vehicle != null ? job.Vehicle.Registration : "";
                ticket.Driver = job.Driver != null ? job.Driver.Name : "";
                ticket.VehicleType = job.Vehicle != null && job.Vehicle.VehicleType != null ? job.Vehicle.VehicleType.Description : "";
                ticket.Notes = job.Notes;
                ticket.ContactName = job.ContactName;
                ticket.ContactTel = job.ContactTel;
                ticket.HaulierName = job.Supplier != null ? job.Supplier.Name : "";
                // The outlet's activity code wins over the job's own code, and each is upper-cased
                // and trimmed. With neither code present the result is "", which falls to Out
                // below. For example, an outlet code "i" gives In even if the job's code is "O".
                string ActivityCode = (job.Outlet != null && job.Outlet.ActivityCode != null && job.Outlet.ActivityCode.Code != null) ? job.Outlet.ActivityCode.Code.ToUpper().Trim() : job.ActivityCode != null && job.ActivityCode.Code != null ? job.ActivityCode.Code.ToUpper().Trim() : "";

                if (ActivityCode == "I" || ActivityCode == "W")
                {
                    ticket.Direction = "In";
                }
                else
                {
                    ticket.Direction = "Out";
                }
                
                if (job.Supplier != null)
                    ticket.InternalSupplier = job.Supplier.Internal;

                if (job.SkipJobId.HasValue)
                {
                    SkipJob skipped = SkipJobHelper.GetSkipJob(job.SkipJobId.Value, dc);
                    if (skipped != null)
                    {
                        // The unit price is the surcharge when set. Otherwise it is the skip
                        // order's tonnage charge value when that order charges by tonnage, and
                        // null in every other case.
                        UnitPrice = (skipped.Surcharge ?? (skipped.SkipOrder == null ? null : skipped.SkipOrder.TonnageCharge ? skipped.SkipOrder.TonnageChargeValue : null));
                        NettPrice = skipped.SurchargeNett;
                    }

                    // The address is read through the job's SkipJob navigation property, not from
                    // the job fetched above.
                    FillPdfTicketAddress(ticket, job.AccountId, job.SkipJob.SkipOrder.DeliveryAddressNo, job.SkipJob.SkipOrder.DeliveryAddressName, job.SkipJob.SkipOrder.DeliveryAddressLine1, job.SkipJob.SkipOrder.DeliveryAddressLine2, job.SkipJob.SkipOrder.DeliveryAddressLine3, job.SkipJob.SkipOrder.DeliveryAddressLine4, "", "", job.SkipJob.SkipOrder.DeliveryAddressPostcode, dc);
                }
                else if (job.MaterialJobId.HasValue)
                {
                    // A material job uses the delivery address of its material order, again with
                    // empty strings for town and county.
                    FillPdfTicketAddress(ticket, job.AccountId, job.MaterialJob.MaterialOrder.DeliveryAddressNo, job.MaterialJob.MaterialOrder.DeliveryAddressName, job.MaterialJob.MaterialOrder.DeliveryAddressLine1, job.MaterialJob.MaterialOrder.DeliveryAddressLine2, job.MaterialJob.MaterialOrder.DeliveryAddressLine3, job.MaterialJob.MaterialOrder.DeliveryAddressLine4, "", "", job.MaterialJob.MaterialOrder.DeliveryAddressPostcode, dc);
                }
                else
                {
                    FillPdfTicketAddress(ticket, job.AccountId, job.AddressNo, job.AddressName, job.Address1, job.Address2, job.Address3, job.Address4, "", "", job.Postcode, dc);
                }

                // An item with no unit quantity gets a quantity of 1 here, whereas the transaction
                // version uses 0. The container code is looked up separately for each item.
                ticket.Items = job.WeighbridgeJobItems.Where(a => a.Deleted == false).Select(a => new WeighbridgePdfTicketItem
                {
                    Product = a.Product != null ? a.Product.Code : "",
                    Unit = a.UnitOfSale != null ? a.UnitOfSale.Code : "",
                    UnitDescription = a.UnitOfSale != null ? a.UnitOfSale.Description : "",
                    Container = ProductHelper.GetProductCode(a.ContainerId, dc),
                    WeightTare = a.TareWeight,
                    WeightGross = a.GrossWeight,
                    WeightNett = a.NettWeight,
                    Qty = a.QtyUnits ?? 1.0m,
                    PPU = string.Format("{0:C}", UnitPrice ?? 0),
                    Net = string.Format("{0:C}", NettPrice ?? 0)
                }).ToList();

                // Both signatures come straight from the job record.
                ticket.OperatorSignature = ImageHelper.CreateImage(job.OperatorSignature);
                ticket.DriverSignature = ImageHelper.CreateImage(job.DriverSignature);
            }
            return ticket;
        }


        /// <summary>
        /// Fills the account block from the account and copies the given delivery address. Account
        /// fields change only when accountId has a value and the account is found, so in any other
        /// case they keep their earlier values. Null or empty account fields become "", and the
        /// account's town goes into AccountAddressLine4.
        /// </summary>
        private static void FillPdfTicketAddress(WeighbridgePdfTicket ticket, int? accountId, string addNo, string addName, string addL1, string addL2, string addL3, string addL4, string addTown, string addCounty, string addPostcode, ZalroniaDataContext dc)
        {
            if (accountId.HasValue)
            {
                Account acc = AccountHelper.GetAccountFromAccountId(accountId.Value, dc);
                if (acc != null)
                {
                    ticket.AccountName = !string.IsNullOrEmpty(acc.Name) ? acc.Name : "";
                    ticket.AccountAddressLine1 = acc.Address != null ? (!string.IsNullOrEmpty(acc.Address.Line1) ? acc.Address.Line1 : "") : "";
                    ticket.AccountAddressLine2 = acc.Address != null ? (!string.IsNullOrEmpty(acc.Address.Line2) ? acc.Address.Line2 : "") : "";
                    ticket.AccountAddressLine3 = acc.Address != null ? (!string.IsNullOrEmpty(acc.Address.Line3) ? acc.Address.Line3 : "") : "";
                    ticket.AccountAddressLine4 = acc.Address != null ? (!string.IsNullOrEmpty(acc.Address.Town) ? acc.Address.Town : "") : "";
                    ticket.AccountAddressCounty = acc.Address != null ? (!string.IsNullOrEmpty(acc.Address.County) ? acc.Address.County : "") : "";
                    ticket.AccountAddressPostcode = acc.Address != null ? (!string.IsNullOrEmpty(acc.Address.Postcode) ? acc.Address.Postcode : "") : "";
                }
            }

            // The delivery fields are copied exactly as given, with no null-to-empty conversion.
            ticket.DeliveryAddressNo = addNo;
            ticket.DeliveryAddressName = addName;
            ticket.DeliveryAddressLine1 = addL1;
            ticket.DeliveryAddressLine2 = addL2;
            ticket.DeliveryAddressLine3 = addL3;
            ticket.DeliveryAddressLine4 = addL4;
            ticket.DeliveryAddressTown = addTown;
            ticket.DeliveryAddressCounty = addCounty;
            ticket.DeliveryAddressPostcode = addPostcode;
        }
    }
}
