/*
 * Weighbridge job support routines that read and update records through the shared data context.
 * They route a waste analyser ticket to the banksman helper, build and apply RMC batch book
 * references, and write a CSV export of a job's items. They also total a job's item values, check
 * for zero-priced account jobs and over-weight vehicles, and map an integer to the job type enum.
 * Most routines look records up by id and return quietly or with an empty result when nothing
 * matches; the ones that change data call SubmitChanges themselves.
 */
using System;
using System.Linq;
using FenbeNia.Messaging;
using Zalronia.Core;
using Zalronia.Core.Modules.Weighbridge;
using Zalronia.DataBase;
using Common = FenbeNia;

namespace FenbeNia
{
    public partial class WeighbridgeHelper
    {
        /// <summary>
        /// Sends a Qsafe/Site ID ticket to the banksman, checking for external matches first
        /// </summary>
        public static void SendAWasteAnalyserTicketToAndroidBanksman(WeighbridgeJob wbjob, int? WeighbrdgeDeviceId,
            string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // The outlet's location takes precedence over the device id. Outlet is only
            // dereferenced once OutletId is known to be set.
            if (wbjob.OutletId != null && wbjob.Outlet.LocationId != null)
            {
                Common.External.ExternalBanksmanHelper.SendAWasteAnalyserTicketToBanksman(wbjob, null, wbjob.Outlet.LocationId, user, dc, mc);
            }
            else if (WeighbrdgeDeviceId != null)
            {
                // The query only confirms that the device exists and is not deleted; it selects
                // the same id that was passed in.
                IQueryable<int> locationSortOrder = dc.WeighbridgeDevices.Where(wbd => wbd.Id == WeighbrdgeDeviceId.Value && wbd.Deleted == false).Select(wbd => wbd.Id);
                // If the device is missing or deleted, nothing is sent, and the ticket does not
                // fall through to the SendTicket path below.
                if (locationSortOrder.Count() == 1)
                {
                    int? weighbridgeDeviceId = locationSortOrder.First();
                    Common.External.ExternalBanksmanHelper.SendAWasteAnalyserTicketToBanksman(wbjob, weighbridgeDeviceId, null, user, dc, mc);
                }
            }
            else
            {
                // Used only when the job has no outlet location and no device id was given; here
                // the ticket is sent by job id alone.
                Common.External.ExternalBanksmanHelper.SendTicket(wbjob.Id, user, dc, mc);
            }
        }
        /// <summary>
        /// Generates an RMC type batch book reference
        /// </summary>
        private static string GenerateRMCBatchBookRef(int slumpId, int productId, ZalroniaDataContext dc)
        {
            // Returned unchanged as an empty string when the product is not found or has no RMC
            // product.
            string generatedRef = "";
            Product product = ProductHelper.GetProductFromId(productId, dc);
            if (product != null && product.RMCProduct != null)
            {
                // Any missing aggregate, cement or mix record becomes an empty code rather than
                // stopping generation. The slump code is looked up separately from slumpId.
                generatedRef = Common.Modules.RMC.RMCBatchBookGeneratorHelper.GenerateCode(new Common.Modules.RMC.RMCBatchBookGeneratorHelper.ModelParamaters
                {
                    AggregateType = product.RMCProduct.RMCAggregateType != null ? product.RMCProduct.RMCAggregateType.Code : "",
                    AggregateSize = product.RMCProduct.RMCAggregateSize != null ? product.RMCProduct.RMCAggregateSize.Code : "",
                    CementType = product.RMCProduct.RMCCementType != null ? product.RMCProduct.RMCCementType.Code : "",
                    MixType = product.RMCProduct.RMCMixType != null ? product.RMCProduct.RMCMixType.Code : "",
                    Slump = Modules.RMC.RMCSlumpHelper.GetSlumpCodeFromId(slumpId, dc),
                }, dc);
            }
            return generatedRef;
        }
        /// <summary>
        /// Updates RMC batch book reference if it has changed, and the item is not dispatched
        /// </summary>
        private static void UpdateRMCBatchBookReference(long rmcJobId, string batchBookRef, ZalroniaDataContext dc)
        {
            RMCJob job = Modules.RMC.RMCJobHelper.GetRMCJob(rmcJobId, dc);
            // Items on a completed job, or on one already sent to plant, keep their reference.
            if (job != null && job.Status != (int)JobStatusType.Complete && job.SentToPlant == null)
            {                
                // Only the first non-deleted item whose product has an RMC aggregate type is
                // considered. Other items on the job are left as they are.
                RMCJobItem item = job.RMCJobItems.Where(a => a.Deleted == false && a.Product != null && a.Product.RMCProduct != null && a.Product.RMCProduct.AggregateTypeId != null).FirstOrDefault();
                if (item != null && item.BatchBookRef != batchBookRef)
                {
                    string prevRef = item.BatchBookRef;
                    item.BatchBookRef = batchBookRef;
                    // The change is saved before the log entry, so the log records an alteration
                    // that has already been applied.
                    dc.SubmitChanges();
                    LoggedDataHelper.Log(LogAction.Alter, string.Format("Weighbridge updated batch book ref, previous '{0}', new '{1}'",prevRef,batchBookRef), null, null, rmcJobId.ToString(), LogType.WeighbridgeJob, dc, true);
                }
            }
        }

        /// <summary>
        /// Generates a file for system builder
        /// </summary>
        private static void GenerateOnSiteFile(long jobId, ZalroniaDataContext dc)
        {
            // If this setting is empty, no file is written at all.
            string folder = SettingsHelper.LoadSetting("wbonsiteexportfileoutputfolder", dc);
            IQueryable<WeighbridgeJobItem> jobItems = dc.WeighbridgeJobItems.Where(a => a.WeighbridgeJobId == jobId && a.Deleted == false);
            if (jobItems.Any() && !string.IsNullOrEmpty(folder))
            {
                CsvBuilder csvBuilder = new CsvBuilder();
                string line;
                foreach (WeighbridgeJobItem wbji in jobItems)
                {
                    // Columns in order: ticket number, account name, vehicle, product description,
                    // product code, quantity and gross weight time. The vehicle uses the override
                    // when it is set, otherwise the linked registration. The quantity uses
                    // RequestedQty when present, otherwise QtyUnits.
                    csvBuilder.AppendRecord(new[]{ 
                        wbji.WeighbridgeJob.TicketNo.ToString(), 
                        wbji.WeighbridgeJob.Account != null ? wbji.WeighbridgeJob.Account.Name : "unknown",
                        string.IsNullOrEmpty(wbji.WeighbridgeJob.VehicleOverride) ? wbji.WeighbridgeJob.Vehicle != null ? wbji.WeighbridgeJob.Vehicle.Registration : wbji.WeighbridgeJob.VehicleOverride : wbji.WeighbridgeJob.VehicleOverride, 
                        wbji.Product != null ? wbji.Product.Description : "unknown", 
                        wbji.Product != null ? wbji.Product.Code : "unknown",
                        wbji.RequestedQty.HasValue ? wbji.RequestedQty.ToString() : wbji.QtyUnits.ToString(), 
                        wbji.GrossWeightDateTime.HasValue ? wbji.GrossWeightDateTime.Value.ToShortTimeString() : ""});
                }
                // Adds a trailing backslash so the file name joins cleanly: "C:\out" becomes
                // "C:\out\", and ticket 1234 then gives "C:\out\1234.csv".
                if (folder.Substring(folder.Length - 1) != @"\")
                {
                    folder = folder + @"\";
                }
                // Every item belongs to the same job, so the first item's ticket number names the
                // file.
                line = string.Format("{0}{1}.csv", folder, jobItems.First().WeighbridgeJob.TicketNo);
                try
                {
                    // make sure the folder exists
                    if (System.IO.Directory.Exists(folder))
                    {
                        // AppendText adds to an existing file, so exporting the same ticket again
                        // appends its rows after the earlier ones.
                        using (System.IO.StreamWriter file = System.IO.File.AppendText(line))
                        {
                            file.Write(csvBuilder.ToString());
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Write errors are logged and swallowed, so the caller never sees them. A
                    // folder that does not exist is skipped without any log entry.
                    LogHelper.LogEventTo4Net(string.Format("Weighbridge on site file write failed, reason: {0}, location {1}", ex.Message, line));
                }
            }
        }
        /// <summary>
        /// Calculates a wb job's totals
        /// </summary>
        public static void CalculateWeighbirdgeJobTotal(long weighbridgeId, ZalroniaDataContext dc)
        {
            WeighbridgeJob job = dc.WeighbridgeJobs.Where(a => a.Id == weighbridgeId).FirstOrDefault();
            if (job != null)
            {
                IQueryable<WeighbridgeJobItem> items = dc.WeighbridgeJobItems.Where(a => a.WeighbridgeJobId == weighbridgeId && a.Deleted == false);
                // Each payment figure is the sum over the job's non-deleted items. Deleted items
                // drop out of all three totals.
                job.PaymentNett = items.Select(a => a.NettTotal).Sum();
                job.PaymentVatt = items.Select(a => a.VatTotal).Sum();
                job.PaymentTotal = items.Select(a => a.Total).Sum();
                // The new totals are saved at once; a job id that is not found changes nothing.
                dc.SubmitChanges();
            }
        }
        /// <summary>
        /// Checks whether a job with an account has a zero total, returning the matching warning key.
        /// </summary>
        public static string CheckWeighbridgeJobCashAccountHasValue(long weighbridgeId, bool cashAccount, bool accountAccount, ZalroniaDataContext dc)
        {
            WeighbridgeJob job = dc.WeighbridgeJobs.Where(a => a.Id == weighbridgeId).FirstOrDefault();
            if (job != null)
            {                
                // A skipped job always passes, whatever its items are worth.
                if (job.SkipJob != null)
                {
                    // dont check any pricing if the job item is skipped
                    return "";
                }
                else 
                {
                    // Only jobs with an account whose non-deleted item totals sum to zero are
                    // flagged. For example, two items of 0 each give a sum of 0.
                    if(job.Account != null && job.WeighbridgeJobItems.Where(a => a.Deleted == false).Select(a => a.Total).Sum() == 0)
                    {
                        // Each warning is raised only when the caller enables it for that sale
                        // type. A zero-priced cash sale with cashAccount false returns "".
                        if (job.CashSale && cashAccount)
                        {
                            return "CashAccountJobPriceIsZero";
                        }
                        else if (!job.CashSale && accountAccount)
                        {
                            return "AccountJobPriceIsZero";
                        }
                    }
                }
            }
            // Also returned for a job that is not found, or that has no account, or whose total is
            // not zero.
            return "";
        }
        /// <summary>
        /// Result of the max weight check. GrossWeight and MaxWeight are filled in only when
        /// Excedded is true.
        /// </summary>
        public class VehicleMaxWeightExcedd
        {
            public bool Excedded { get; set; }
            public decimal? GrossWeight { get; set; }
            public decimal? MaxWeight { get; set; }
        }
        /// <summary>
        /// Checks to see if the gross weight taken is higher than the vehicle's max weight
        /// </summary>
        public static VehicleMaxWeightExcedd CheckWeighbridgeJobExceededMaxVehicleWeight(long weighbridgeId, ZalroniaDataContext dc)
        {
            VehicleMaxWeightExcedd result = new VehicleMaxWeightExcedd { Excedded = false };
            WeighbridgeJob job = dc.WeighbridgeJobs.Where(a => a.Id == weighbridgeId).FirstOrDefault();
            if (job != null)
            {
                // Falls back to looking the vehicle up by the override registration when no
                // vehicle is linked.
                Vehicle vehicle = job.Vehicle != null ? job.Vehicle : VehicleHelper.GetVehicleFromReg(job.VehicleOverride, dc);
                if(vehicle != null && vehicle.MaxWeight != null)
                {
                    // Takes the highest gross weight among the non-deleted items. For example,
                    // readings of 12000 and 15000 against a max of 14000 give Excedded true,
                    // GrossWeight 15000 and MaxWeight 14000.
                    decimal? grossWeightTaken = job.WeighbridgeJobItems.Where(a => a.Deleted == false && a.GrossWeight != null).Select(a => a.GrossWeight).OrderByDescending(a => a).FirstOrDefault();
                    if (grossWeightTaken != null && grossWeightTaken > vehicle.MaxWeight)
                    {
                        result.Excedded = true;
                        result.GrossWeight = grossWeightTaken;
                        result.MaxWeight = vehicle.MaxWeight;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Turns a stored integer into the job type enum by parsing its decimal text, and falls
        /// back to Undefined if parsing fails.
        /// </summary>
        public static Zalronia.Core.Modules.Weighbridge.WeighbridgeJobType GetWeighbridgeJobTypeIdAsEnum(int Id)
        {
            Zalronia.Core.Modules.Weighbridge.WeighbridgeJobType weighbridgeJobType;
            if (!Enum.TryParse(Id.ToString(), out weighbridgeJobType))
            {
                weighbridgeJobType = WeighbridgeJobType.Undefined;
            }
            return weighbridgeJobType;
        }
    }
}
