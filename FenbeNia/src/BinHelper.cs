/*
 * Manages the lifecycle of waste bins in the database: creating them with a cleaned RFID,
 * attaching them to and detaching them from addresses, replacing their RFID, marking them deleted
 * and back-filling their locations from trade contracts. Every method works through the
 * ZalroniaDataContext passed in and commits with SubmitChanges as it goes, so earlier steps stay
 * saved even if a later one fails. Changes are recorded through LoggedDataHelper. Address and RFID
 * changes also update the bin's schedules, rounds and future collections, the web portal or the
 * live messaging context.
 */
using System;
using System.Linq;

using Zalronia.DataBase;
using System.Data.Linq;
using Zalronia.Core;

using System.IO;
using iTextSharp.text.pdf;
using iTextSharp.text;
using FenbeNia.Messaging.ZalroniaLive.TradeWaste;
using FenbeNia.External;
using FenbeNia.External.WebPortal;

namespace FenbeNia
{
    public class BinHelper
    {
        /// <summary>
        /// Compiled once and reused; returns null when no bin has the id or the bin has no address.
        /// </summary>
        static readonly Func<ZalroniaDataContext, int, Nullable<int>> GetCompiledAddressIdFromBinId =
            CompiledQuery.Compile((ZalroniaDataContext dc, int id) => dc.Bins.Where(i => i.Id == id).Select(i => i.AddressId).FirstOrDefault());

        /// <summary>
        /// Returns null when no bin matches the id.
        /// </summary>
        static readonly Func<ZalroniaDataContext, int, string> cq_getBinProductCode =
            CompiledQuery.Compile((ZalroniaDataContext dc, int id) => dc.Bins.Where(b => b.Id == id).Select(b => b.Product.Code).FirstOrDefault());


        /// <summary>
        /// Flat row combining a bin with its address, round, schedule and pricing details, with
        /// dates and schedule fields held as text.
        /// </summary>
        public class Result
        {
            public Nullable<int> AccountId { get; set; }
            public Nullable<int> AddressId { get; set; }
            public int BinId { get; set; }
            public bool Active { get; set; }
            public string Description { get; set; }
            public string AddressName { get; set; }
            public string Address { get; set; }
            public string Address2 { get; set; }
            public string Address3 { get; set; }
            public string Address4 { get; set; }
            public string Postcode { get; set; }
            public string RFID { get; set; }
            public string WasteType { get; set; }
            public string Leg { get; set; }
            public Nullable<int> LegId { get; set; }
            public string Round { get; set; }
            public string Schedule { get; set; }
            public string Days { get; set; }
            public string Weeks { get; set; }
            public string UPRN { get; set; }
            public string ActiveFrom { get; set; }
            public Decimal? UnitPrice { get; set; }
            public string OnContract { get; set; }
        }
        /// <summary>
        /// A missing bin id does nothing. An existing bin is detached from its address first, then
        /// flagged Deleted rather than removed, so its row and history stay in the table.
        /// </summary>
        public static void DeleteBin(string user, int binId, ZalroniaDataContext dc, Messaging.ZalroniaMessageContext mc)
        {

            Bin bin = dc.Bins.SingleOrDefault(b => b.Id == binId);

            if (bin != null)
            {
                if (bin.Address != null)
                {
                    RemoveBinFromAddress(user, binId, dc, mc);
                }

                // Commits anything still pending before the deleted flag is set and saved in a
                // second submit.
                dc.SubmitChanges();

                bin.Deleted = true;
                bin.LastModified = DateTime.Now;
                bin.LastModifiedUser = user;
                dc.SubmitChanges();
            }
        }


        public static Nullable<int> GetAddressIdFromBinId(int binId, ZalroniaDataContext dc)
        {

            // Delegates to the compiled query, so a missing bin and a bin without an address both
            // give null.
            var id = GetCompiledAddressIdFromBinId(dc, binId);

            return id;
        }

        /// <summary>
        /// A null id gives an empty string, while an id with no matching bin gives null from the
        /// compiled query.
        /// </summary>
        public static string cq_GetBinProductCode(Nullable<int> binId, ZalroniaDataContext dc)
        {
            if (binId.HasValue)
                return cq_getBinProductCode(dc, binId.Value);
            else return "";
        }

        /// <summary>
        /// Returns null, inserting nothing, when the cleaned RFID is already held by any bin,
        /// including bins flagged Deleted. An empty or null cleaned RFID skips the check and leaves
        /// RFID unset.
        /// </summary>
        public static Bin CreateBin(string user, string externalReference, string rfid, string assetNumber, Nullable<int> productId, Nullable<int> wasteTypeId, bool active, Nullable<int> locationId, bool binIsCustomerSupplied, ZalroniaDataContext dc)
        {
            var bin = new Bin();
            bin.Created = DateTime.Now;
            bin.CreatedBy = user;


            string cleanRFID = RFIDHelper.CleanRFID(rfid);

            if (!String.IsNullOrEmpty(cleanRFID))
            {
                if (dc.Bins.Any(b => b.RFID == cleanRFID))
                    return null;

                bin.RFID = cleanRFID;
                bin.RFIDAssignedDate = DateTime.Now;
            }

            bin.ExternalReference = externalReference;
            bin.AssetNumber = assetNumber;
            bin.ProductId = productId;
            bin.WasteTypeId = wasteTypeId;
            bin.Active = active;
            bin.LocationId = locationId;
            // New bins always start at status 0.
            bin.StatusId = 0;

            bin.CustomerSupplied = binIsCustomerSupplied;

            dc.Bins.InsertOnSubmit(bin);
            // Submitting before logging means the logged id is the one the inserted row carries.
            dc.SubmitChanges();
            LoggedDataHelper.Log(LogAction.Create, "Bin Created", null, null, bin.Id.ToString(), LogType.Bin, dc);

            return bin;
        }

        /// <summary>
        /// Does nothing when the bin already points at the requested address. Otherwise it moves
        /// the bin, logs the removal from the old address if there was one, and logs the addition.
        /// </summary>
        public static void AddBinToAddress(string user, int addressId, int binId, ZalroniaDataContext dc)
        {
            Bin bin = dc.Bins.SingleOrDefault(b => b.Id == binId);

            // get original address for logging
            Address oldAddress = bin.Address;

            if (bin.AddressId != addressId)
            {
                Address addr = dc.Addresses.SingleOrDefault(a => a.Id == addressId);
                bin.Address = addr;
                bin.LastModified = DateTime.Now;
                bin.LastModifiedUser = user;
                dc.SubmitChanges();


                if (oldAddress != null)
                {
                    LoggedDataHelper.Log(LogAction.Update, "Bin Removed from address", null, oldAddress.Id, bin.ToString(), LogType.Bin, dc);
                }

                LoggedDataHelper.Log(LogAction.Update, "Bin Added from address", null, bin.Address.Id, bin.Id.ToString(), LogType.Bin, dc);

                //update webportal for this address with bin added
                if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc), false))
                {
                    WebPortalHelper.SendBin(bin.Id, user, dc);
                }
            }
        }

        /// <summary>
        /// Skips silently when the RFID fails ValidateRFID or the bin does not exist. The previous
        /// RFID is kept only in the log message.
        /// </summary>
        public static void AddRFIDToBin(int binId,string rfid,string user,ZalroniaDataContext dc, Messaging.ZalroniaMessageContext mc)
        {
            if (ValidateRFID(rfid))
            {

                Bin bin = dc.Bins.SingleOrDefault(b => b.Id == binId);

                if (bin != null)
                {
                    string originalRFID = bin.RFID;

                    bin.RFID = rfid;
                    bin.LastModified = DateTime.Now;
                    bin.LastModifiedUser = user;

                    dc.SubmitChanges();

                    string logMsg = string.Format("RFID {0} added to binId {1}, bin previous rfid '{2}'", rfid, binId, originalRFID);

                    LoggedDataHelper.Log(LogAction.Update, logMsg, null, null, binId.ToString(), LogType.Bin, dc);


                    // update future collections with new rfid
                    var collections = bin.Collections.Where(a =>
                                            a.Deleted == false &&
                                            a.Round != null &&
                                            a.Round.Date > DateTime.Today &&
                                            a.Round.Deleted == false);

                    foreach (Collection col in collections)
                    {
                        col.RFID = rfid;

                        col.LastModified = DateTime.Now;
                        col.LastModifiedBy = user;
                        // Each collection is saved before it is sent, so the sender reads the new
                        // RFID from the data context.
                        dc.SubmitChanges();
                        // Only rounds assigned to a mobile vehicle are pushed to the live system
                        // as updates.
                        if (col.Round != null && col.Round.Vehicle != null && col.Round.Vehicle.IsMobile)
                        {
                            // update to live
                            ExternalTradeHelper.SendCollection(col.Id, user, dc, mc, TradeWasteMessageHelper.Server_UPDATE_MODES.Update, false);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Rejects null, empty and all-zero values: "000" trims to "" and fails, while "0012" trims
        /// to "12" and passes.
        /// </summary>
        public static bool ValidateRFID(string RFID)
        {
            bool returnVal = false;
            if (!String.IsNullOrEmpty(RFID))
            {
                if (!String.IsNullOrEmpty(RFID.TrimStart(new Char[] { '0' })))
                {
                    returnVal = true;
                }
            }
            return returnVal;
        }


        /// <summary>
        /// The order matters: the bin is taken off every schedule and off rounds from today onward
        /// before its address link is cleared. If the bin has no address, nothing changes.
        /// </summary>
        public static void RemoveBinFromAddress(string user, int binId, ZalroniaDataContext dc, Messaging.ZalroniaMessageContext mc)
        {

            Bin bin = dc.Bins.SingleOrDefault(b => b.Id == binId);

            if (bin.Address != null)
            {
                Address addr = bin.Address;

                ScheduleHelper.RemoveBinFromAllSchedules(binId, user, dc);
                RoundHelper.RemoveBinFromAllFutureRounds(binId, DateTime.Today, user, dc, mc);

                bin.Address = null;
                dc.SubmitChanges();

                LoggedDataHelper.Log(LogAction.Update, "Bin Removed from address RemoveBinFromAddress() also RemoveBinFromAllSchedules and RemoveBinFromAllFutureRounds", null, null, bin.Id.ToString(), LogType.Bin, dc);
            }

        }

        /// <summary>
        /// Use me once
        /// </summary>
        /// <param name="dc"></param>
        public static void BackFillBinLocation(string user,ZalroniaDataContext dc)
        {

            // Bins that are not deleted and have no location yet.
            var query = dc.Bins
                .Where(a => a.Deleted == false)
                .Where(a => a.LocationId.HasValue == false);


            // Changes are submitted one bin at a time while the query is enumerated, so bins
            // handled before any failure keep their new location.
            foreach(var bin in query)
            {
               var contractItem_forBin = GetTradeContractItem(bin.Id, dc);
                // A bin is left unchanged unless its open contract item has an outlet with a
                // location.
                if(contractItem_forBin != null && contractItem_forBin.Outlet != null
                    && contractItem_forBin.Outlet.LocationId.HasValue)
                {
                    bin.LocationId = contractItem_forBin.Outlet.LocationId;
                    bin.LastModified = DateTime.Now;
                    bin.LastModifiedUser = user;

                    dc.SubmitChanges();
                }
            }
        }

        /// <summary>
        /// Picks an undeleted product contract for the bin that has no end date and has a contract
        /// item. No ordering is applied, so if several match, which one is returned is not fixed;
        /// with none, the result is null.
        /// </summary>
        public static TradeContractItem GetTradeContractItem(long binId,ZalroniaDataContext dc)
        {
            return dc.ProductContracts.Where(pc=>pc.Deleted == false 
            && pc.BinId == binId 
            && pc.ToDate == null
            && pc.TradeContractItem != null).Select(pc=>pc.TradeContractItem).FirstOrDefault();            
            
            
        }
    }
}
