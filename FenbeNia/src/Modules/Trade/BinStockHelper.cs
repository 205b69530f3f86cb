/*
 * Chooses and summarises waste bins held in stock. GetSummaryData narrows the Bins table by
 * whichever filters are given, then groups the result by location and product description into
 * counts for a grid. GetBinsFromStock gathers up to a requested number of bins for a product at a
 * location. It tries listed RFIDs first, then several wider stages in turn, and for bins taken in
 * two of those stages it rewrites, logs and saves the waste type. Both methods work through the
 * ZalroniaDataContext the caller passes in, so any changes are tracked and submitted on that
 * context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Zalronia.DataBase;
using FenbeNia.Lookups;
using Zalronia.Core;
using System.Data.Linq;



namespace FenbeNia.Modules.Trade
{
    public class BinStockHelper
    {

        /// <summary>
        /// One grid row for a location and product pair, with counts of all matching bins, of those
        /// with no address, and of those with status id 1.
        /// </summary>
        public class BinSummaryGrid
        {
            public string Location { get; set; }
            public string Product { get; set; }
            public int Total { get; set; }
            public int InStock { get; set; }
            public int Broken { get; set; }
        }
        public class BinSummaryTotals
        {
            public int TotalCount { get; set; }
            public int TotalInStock { get; set; }
            public int TotalBroken { get; set; }
            public int TotalInInactiveContracts { get; set; }
            public decimal? InStockPercent { get; set; }
            public decimal? BrokenPercent { get; set; }
            public decimal? InactiveContractsPercent { get; set; }
        }
        /// <summary>
        /// Flat shape that holds a bin's details together with its address and contract fields; the
        /// contract end date is kept as a string.
        /// </summary>
        public class BinData
        {
            public long ID { get; set; }
            public DateTime? Created { get; set; }
            public String CreatedBy { get; set; }
            public String Product { get; set; }
            public String WasteType { get; set; }
            public String Status { get; set; }
            public String Location { get; set; }
            public String AssetNo { get; set; }
            public String AccountNo { get; set; }
            public int? AddressId { get; set; }
            public String AddressNo { get; set; }
            public String AddressName { get; set; }
            public String Address1 { get; set; }
            public String Address2 { get; set; }
            public String Address3 { get; set; }
            public String Address4 { get; set; }
            public String Postcode { get; set; }
            public String RFID { get; set; }
            public bool CustomerSupplied { get; set; }
            public String ContractNo { get; set; }
            public String ContractItemId { get; set; }
            public string ContractItemUnitOfSale { get; set; }
            public bool PayByWeight { get; set; }
            public bool ContractLive { get; set; }
            public string ContractEndDate { get; set; }
            public bool ContractDeleted { get; set; }
            public bool ContractItemDeleted { get; set; }

        }

        /// <summary>
        /// Builds one LINQ query over dc.Bins and adds a Where for each filter that is non-empty or
        /// true, so a null or empty string or a false flag leaves that filter off. Codes are turned
        /// into ids through the lookup helpers before they enter the query, and the query runs only
        /// once, at ToList.
        /// </summary>
        public static IEnumerable<BinSummaryGrid> GetSummaryData(String searchText, String status, String product, String wasteType, String location, String address, bool includeDeleted, bool inStock, bool includeInactive, bool showOnlyContracted, ZalroniaDataContext dc)
        {
            // Starts from every bin; deleted bins are dropped unless includeDeleted is set.
            IQueryable<Bin> query = dc.Bins.Select(a => a);

            if (!includeDeleted)
            {
                query = query.Where(a => a.Deleted == false);
            }

            var hasSearchText = String.IsNullOrEmpty(searchText) == false;
            int? statusId;
            int? productId;
            int? wasteTypeId;
            int? locationId;
            int? addressId;

            if (String.IsNullOrEmpty(status) == false)
            {
                // The id is looked up here and captured in the lambda, so the lookup runs in
                // memory and not inside the generated SQL.
                statusId = BinStatusHelper.GetBinStatusIdFromCode(status);
                query = query.Where(a => a.StatusId == statusId);
            }
            if (String.IsNullOrEmpty(product) == false)
            {
                productId = ProductHelper.GetProductIdFromCode(product, dc);
                query = query.Where(a => a.ProductId == productId);
            }
            if (String.IsNullOrEmpty(wasteType) == false)
            {
                // The waste type code is resolved with the same product lookup as the product code
                // and is then matched against WasteTypeId.
                wasteTypeId = ProductHelper.GetProductIdFromCode(wasteType, dc);
                query = query.Where(a => a.WasteTypeId == wasteTypeId);
            }
            if (String.IsNullOrEmpty(location) == false)
            {
                locationId = LocationHelper.GetLocationIdFromCode(location, dc);
                query = query.Where(a => a.LocationId == locationId);
            }

            if (String.IsNullOrEmpty(address) == false)
            {
                addressId = AddressHelper.GetAddressIdFromAddressNo(address, dc);
                query = query.Where(a => a.AddressId == addressId);
            }

            if (hasSearchText == true)
            {
                // Keeps a bin when the text appears anywhere in its ExternalReference, RFID or
                // AssetNumber; a match on any one of the three is enough.
                query = query.Where(a => a.ExternalReference.Contains(searchText) || a.RFID.Contains(searchText) || a.AssetNumber.Contains(searchText));
            }

            if (inStock)
            {
                // A bin counts as in stock when it has no address.
                query = query.Where(a => a.AddressId.HasValue == false);
            }

            if (includeInactive)
            {
                // When set, keeps only bins that have an open contract link (no ToDate) to an item
                // and contract where the contract is not live, or the item's last rental date or
                // the contract end date is before today.
                query = query.Where(b => b.ProductContracts.Any(a => a.ToDate.HasValue == false && a.TradeContractItem != null && a.TradeContractItem.TradeContract != null && (a.TradeContractItem.TradeContract.Live == false || a.TradeContractItem.LastRentalDate < DateTime.Today || a.TradeContractItem.TradeContract.EndDate < DateTime.Today)));
            }

            if (showOnlyContracted)
            {
                // Keeps bins that have an open link to an undeleted item on an undeleted, live
                // contract that ends after today. If includeInactive is also set, both conditions
                // must hold, and each may be met by a different link.
                query = query.Where(b => b.ProductContracts.Any(a => a.ToDate.HasValue == false && a.TradeContractItem != null && a.TradeContractItem.TradeContract != null && a.TradeContractItem.TradeContract.Live && a.TradeContractItem.Deleted == false && a.TradeContractItem.TradeContract.Deleted == false && a.TradeContractItem.TradeContract.EndDate > DateTime.Today));
            }



            // A missing location or product becomes an empty string, so all such bins share one
            // group. Example: a group of three bins, two with no address and one with status id 1,
            // gives Total 3, InStock 2 and Broken 1.
            var summaryQuery = query
                .GroupBy(a => new
                {
                    Location = a.Location == null ? "" : a.Location.Description,
                    Product = a.Product == null ? "" : a.Product.Description,
                })
                .Select(a => new BinStockHelper.BinSummaryGrid
                {
                    Location = a.Key.Location,
                    Product = a.Key.Product,
                    Total = a.Count(),
                    InStock = a.Count(b => b.AddressId.HasValue == false),
                    Broken = a.Count(b => b.StatusId == 1)
                })
                .OrderBy(a => a.Product)
                .OrderBy(a => a.Location).ToList();

            return summaryQuery;
        }

        /// <summary>
        /// Fills returnBins stage by stage and returns as soon as countRequired is reached; each
        /// stage is a query capped at countRequired. Every stage requires an active, undeleted bin
        /// at locationId with status 0 and no undeleted open contract link to an item. If all
        /// stages run short, the shorter list is returned, which may be empty.
        /// </summary>
        public static List<Bin> GetBinsFromStock(Int32 countRequired, String rfids, Int32 productId, Int32? wasteTypeId, Int32 locationId, Int32 addressId, String user, ZalroniaDataContext dc)
        {
            List<Bin> returnBins = new List<Bin>();
            // Example: " A1, ,B2" loses all its spaces and empty entries, giving A1 and B2. A null
            // string gives an empty list, so the RFID stages then match nothing.
            List<String> rfidsString = (rfids ?? "").Replace(" ", "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            // True is passed as the fallback value. When the setting is true, the fallback stages
            // only take bins whose RFID is null or empty.
            bool excludeBinsWithRFID = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradebinstockautoassignexcluderfid", dc), true);

            // First stage: bins with a listed RFID that are already at addressId, whatever their
            // product or waste type.
            var stockBins = dc.Bins.Where(a => a.Deleted == false && rfidsString.Contains(a.RFID) && a.ProductContracts.Count(pc => pc.Deleted == false && pc.ToDate.HasValue == false && pc.TradeContractItem != null) == 0 && a.LocationId == locationId && a.Active == true && a.StatusId == 0 && a.AddressId == addressId).Take(countRequired);
            returnBins.AddRange(stockBins);

            if (returnBins.Count < countRequired)
            {
                 // The ids picked so far go into the later queries so that a bin is not picked
                 // twice; they are refreshed before each stage that filters on them.
                 var foundBinsId = returnBins.Select(a => a.Id).ToList();
                // Second stage: bins at addressId with the same product and waste type.
                var workingRFIDBinsWithProduct = dc.Bins.Where(a => a.Deleted == false && a.ProductContracts.Count(pc => pc.Deleted == false && pc.ToDate.HasValue == false && pc.TradeContractItem != null) == 0 && a.ProductId == productId && a.WasteTypeId == wasteTypeId && a.LocationId == locationId && a.Active == true && a.StatusId == 0 && foundBinsId.Contains(a.Id) == false && a.AddressId == addressId && (excludeBinsWithRFID == true ? (a.RFID == null || a.RFID == "") : true)).Take(countRequired);

                foreach (var bin in workingRFIDBinsWithProduct)
                {
                    returnBins.Add(bin);
                    if (returnBins.Count == countRequired)
                    {
                        return returnBins;
                    }
                }

                foundBinsId = returnBins.Select(a => a.Id).ToList();
                // Third stage: bins at addressId with the same product and any waste type. Each
                // bin taken gets the requested waste type, is stamped with the user and time, and
                // is logged with its old and new codes.
                var workingRFIDBinsWithoutProduct = dc.Bins.Where(a => a.Deleted == false && a.ProductContracts.Count(pc => pc.Deleted == false && pc.ToDate.HasValue == false && pc.TradeContractItem != null) == 0 && a.ProductId == productId && a.LocationId == locationId && a.Active == true && a.StatusId == 0 && foundBinsId.Contains(a.Id) == false && a.AddressId == addressId && (excludeBinsWithRFID == true ? (a.RFID == null || a.RFID == "") : true)).Take(countRequired);

                foreach (var bin in workingRFIDBinsWithoutProduct)
                {
                    var oldWasteProduct = ProductHelper.GetProductCode(bin.WasteTypeId, dc);
                    var binWasteProduct = ProductHelper.GetProductCode(wasteTypeId, dc);
                    bin.WasteTypeId = wasteTypeId;
                    bin.LastModified = System.DateTime.Now;
                    bin.LastModifiedUser = user;
                    LoggedDataHelper.Log(LogAction.Changed, "GetBinsFromStock() Bin changed wasteType from '" + oldWasteProduct + "' to '" + binWasteProduct + "'", null, bin.AddressId, bin.Id.ToString(), LogType.AccessControl_NetworkAccount, dc, true);
                    // Saving inside the loop writes each bin's change as soon as the bin is taken,
                    // before the count check can return.
                    dc.SubmitChanges();
                    returnBins.Add(bin);
                    if (returnBins.Count == countRequired)
                    {
                        return returnBins;
                    }
                }

                // Fourth stage: bins with a listed RFID that have no address, of any product.
                var binsWithNoRFIDAndNoAddressAvailable = dc.Bins.Where(a => a.Deleted == false && rfidsString.Contains(a.RFID) && a.ProductContracts.Count(pc => pc.Deleted == false && pc.ToDate.HasValue == false && pc.TradeContractItem != null) == 0 && a.AddressId.HasValue == false && a.LocationId == locationId && a.Active == true && a.StatusId == 0).Take(countRequired);

                foreach (var bin in binsWithNoRFIDAndNoAddressAvailable)
                {
                    returnBins.Add(bin);
                    if (returnBins.Count == countRequired)
                    {
                        return returnBins;
                    }
                }

                foundBinsId = returnBins.Select(a => a.Id).ToList();
                // Fifth stage: bins with no address and the same product and waste type.
                var rfidBinsNoAddressWithProduct = dc.Bins.Where(a => a.Deleted == false && a.ProductContracts.Count(pc => pc.Deleted == false && pc.ToDate.HasValue == false && pc.TradeContractItem != null) == 0 && a.ProductId == productId && a.WasteTypeId == wasteTypeId && a.LocationId == locationId && a.Active == true && a.StatusId == 0 && foundBinsId.Contains(a.Id) == false && a.AddressId.HasValue == false && (excludeBinsWithRFID == true ? (a.RFID == null || a.RFID == "") : true)).Take(countRequired);

                foreach (var bin in rfidBinsNoAddressWithProduct)
                {
                    returnBins.Add(bin);
                    if (returnBins.Count == countRequired)
                    {
                        return returnBins;
                    }
                }

                foundBinsId = returnBins.Select(a => a.Id).ToList();
                // Last stage: bins with no address, the same product and any waste type; each bin
                // taken gets the same waste type rewrite, stamp, log and save as in the third
                // stage.
                var rfidbinsActiveNoAddress = dc.Bins.Where(a => a.Deleted == false && a.ProductContracts.Count(pc => pc.Deleted == false && pc.ToDate.HasValue == false && pc.TradeContractItem != null) == 0 && a.ProductId == productId && a.LocationId == locationId && a.Active == true && a.StatusId == 0 && foundBinsId.Contains(a.Id) == false && a.AddressId.HasValue == false && (excludeBinsWithRFID == true ? (a.RFID == null || a.RFID == "") : true)).Take(countRequired);

                foreach (var bin in rfidbinsActiveNoAddress)
                {
                    var oldWasteProduct = ProductHelper.GetProductCode(bin.WasteTypeId, dc);
                    var binWasteProduct = ProductHelper.GetProductCode(wasteTypeId, dc);
                    bin.WasteTypeId = wasteTypeId;
                    bin.LastModified = System.DateTime.Now;
                    bin.LastModifiedUser = user;
                    LoggedDataHelper.Log(LogAction.Changed, "GetBinsFromStock() Bin changed wasteType from '" + oldWasteProduct + "' to '" + binWasteProduct + "'", null, bin.AddressId, bin.Id.ToString(), LogType.AccessControl_NetworkAccount, dc, true);
                    dc.SubmitChanges();
                    returnBins.Add(bin);
                    if (returnBins.Count == countRequired)
                    {
                        return returnBins;
                    }
                }
            }
            // Reached when the first stage fills the count or when every stage runs short; saves
            // whatever is still pending on dc.
            dc.SubmitChanges();

            return returnBins;
        }


    }
}
