using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.Core;
using Zalronia.Core.External;
using Zalronia.DataBase;

namespace FenbeNia.Messaging.ZalroniaLive.Banksman
{
    /// <summary>
    /// Loading tickets (the outbound loads a banksman loads at a location) sent to the banksman
    /// handhelds logged on at that location.
    /// </summary>
    public class LoadingTicket_Helper
    {
        /// <summary>
        /// Tickets dated before today are not listed.
        /// </summary>
        public static DateTime EarliestDate
        {
            get { return DateTime.Today; }
        }

        static readonly MobileDeviceLoginType[] BanksmanDevices = new MobileDeviceLoginType[] { MobileDeviceLoginType.BanksmanSkipScale };

        /// <summary>
        /// A loading list command to fill while a weighbridge job is saved, or null when loading
        /// lists are not sent (mobile messenger messages or loading lists switched off).
        /// </summary>
        public static LoadingListSendCommandData GetMaybeSendingALoadingList(ZalroniaDataContext dc)
        {
            var settings = ServiceSettingsHelper.GetSettingsInstance(false, dc);
            if (settings.EnableMobileMessengerServerMessages && settings.MobileEnableLoadingList)
            {
                return new LoadingListSendCommandData();
            }
            return null;
        }

        /// <summary>
        /// The locations of the outlets a material job is loaded at: the material job's outlet when
        /// it is outbound, and the outlet of its live weighbridge job.
        /// </summary>
        public static void GetTheOutBoundLocationIds(long? materialJobId, ZalroniaDataContext dc, out int? weighbridgeJobOutboundJobLocationId, out int? materialJobOutboundLocationId)
        {
            weighbridgeJobOutboundJobLocationId = null;
            materialJobOutboundLocationId = null;

            if (materialJobId == null)
            {
                return;
            }

            var matJob = dc.MaterialJobs.FirstOrDefault(a => a.Id == materialJobId && a.Deleted == false);
            if (matJob == null)
            {
                return;
            }

            if (matJob.TrafficDirection == TrafficDirection.Outbound && matJob.Outlet != null)
            {
                materialJobOutboundLocationId = matJob.Outlet.LocationId;
            }

            var wbJob = dc.WeighbridgeJobs.FirstOrDefault(a => a.MaterialJobId == matJob.Id && a.Deleted == false);
            if (wbJob != null && wbJob.Outlet != null)
            {
                weighbridgeJobOutboundJobLocationId = wbJob.Outlet.LocationId;
            }
        }

        /// <summary>
        /// As GetTheOutBoundLocationIds, from a weighbridge job item: its weighbridge job's outlet
        /// and the outbound material job's outlet. False when neither location is known.
        /// </summary>
        public static bool GetTheOutBoundLocationIdsForAWeighbridgeJobItem(long weighbridgeJobItemId, ZalroniaDataContext dc, out int? weighbridgeJobOutboundJobLocationId, out int? materialJobOutboundLocationId)
        {
            weighbridgeJobOutboundJobLocationId = null;
            materialJobOutboundLocationId = null;

            var item = dc.WeighbridgeJobItems.FirstOrDefault(a => a.Id == weighbridgeJobItemId && a.Deleted == false);
            if (item == null || item.WeighbridgeJob == null)
            {
                return false;
            }

            var wbJob = item.WeighbridgeJob;
            if (wbJob.Outlet != null)
            {
                weighbridgeJobOutboundJobLocationId = wbJob.Outlet.LocationId;
            }

            var matJob = wbJob.MaterialJob;
            if (matJob != null && matJob.TrafficDirection == TrafficDirection.Outbound && matJob.Outlet != null)
            {
                materialJobOutboundLocationId = matJob.Outlet.LocationId;
            }

            return weighbridgeJobOutboundJobLocationId != null || materialJobOutboundLocationId != null;
        }

        /// <summary>
        /// The loading tickets of a location from the given date.
        /// </summary>
        public static List<LoadingTicketData> GetLoadingTicketsForLocation(DateTime earliestDate, int locationId, ZalroniaDataContext dc)
        {
            var matJobIds = LoadingTicketDataHelper_MatJobOnly.GetticketIdsForLocation_MatJobOnly(earliestDate, locationId, dc, false, null);
            if (matJobIds.Count == 0)
            {
                return new List<LoadingTicketData>();
            }

            return LoadingTicketDataHelper_MatJobOnly.GetCurrentLoadingItems_MatJobOnly(matJobIds, false, false, dc);
        }

        /// <summary>
        /// Sends a material job's loading ticket to the banksman handhelds at its outlet's
        /// location. HideOnAllBanksmanDevices sends it hidden, so the devices take it off their
        /// lists; CouldBeFarReaching sends it even when its schedule is not current.
        /// </summary>
        public static void SendLoadingTicketForAMaterialJob(MaterialJob MatJob, bool HideOnAllBanksmanDevices, bool CouldBeFarReaching, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MatJob == null || MatJob.Outlet == null || MatJob.Outlet.LocationId == null)
            {
                return;
            }

            int locationId = MatJob.Outlet.LocationId.Value;

            var matJobIds = LoadingTicketDataHelper_MatJobOnly.GetticketIdsForLocation_MatJobOnly(EarliestDate, locationId, dc, HideOnAllBanksmanDevices, MatJob.Id);
            if (matJobIds.Count == 0)
            {
                return;
            }

            var tickets = LoadingTicketDataHelper_MatJobOnly.GetCurrentLoadingItems_MatJobOnly(matJobIds, HideOnAllBanksmanDevices, CouldBeFarReaching, dc);
            if (tickets.Count == 0)
            {
                return;
            }

            MobileDeviceHelper.SendMessageToLastSessionLoggedOnTypeDevicesAtALocation(new Zalronia_Banksman_Server_LoadingTickets(tickets), locationId, dc, mc, BanksmanDevices);
        }

        /// <summary>
        /// Tells the other banksman handhelds at the location that these tickets were completed
        /// on the receiving device, so they take them off their lists.
        /// </summary>
        public static void SendLoadingTicketCompletionNotifiactionsToOtherBanksmanUnits(string ReceivingDeviceIdentifier, int LocationId, List<LoadingTicketData> TicketData_ToBroadcastAsACompletion, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (TicketData_ToBroadcastAsACompletion == null || TicketData_ToBroadcastAsACompletion.Count == 0)
            {
                return;
            }

            List<int> loginTypeIds = BanksmanDevices.Select(t => (int)t).ToList();

            var otherDevices = dc.MobileDevices.Where(m => m.Deleted == false
                                                        && m.MobileDeviceLoginType != null
                                                        && loginTypeIds.Contains(m.MobileDeviceLoginType.Value)
                                                        && m.LocationId == LocationId
                                                        && m.DeviceIdentifier != ReceivingDeviceIdentifier)
                                               .Select(m => m.DeviceIdentifier)
                                               .Distinct()
                                               .ToList();

            if (otherDevices.Count == 0)
            {
                return;
            }

            MobileDeviceHelper.SendMessageToAListOfDeviceIdentifiers(new Zalronia_Banksman_Server_LoadingTickets(TicketData_ToBroadcastAsACompletion), dc, mc, otherDevices);
        }
    }
}
