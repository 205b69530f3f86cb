/*
 * Forwards requests to ExternalMQBanksman to push reference data and tickets to mobile banksman
 * devices, along with the caller's data context and message context. The reference data covers
 * locations, suppliers, bays, outlets, stock items, units of sale, exception types and users; the
 * tickets cover weighbridge, waste-analysis and loading tickets. The reference-data methods
 * forward with no checks. The ticket methods first look up the job or read service settings, so
 * nothing goes out when mobile messenger server messages are disabled or the input is missing. No
 * state is held and every method is static.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq.SqlClient;
using Zalronia.DataBase;
using Zalronia.Core;
using Zalronia.Core.External;
using FenbeNia.Messaging;
using FenbeNia.Messaging.ZalroniaLive;
using ZalroniaStoreDatabase;
using FenbeNia.Messaging.ZalroniaLive.Banksman;
using System.Web;

namespace FenbeNia.External
{
    public class ExternalBanksmanHelper
    {
        #region Public Static Methods
        /// <summary>
        /// Each reference-data sender from here down to SendUsers passes its arguments straight to
        /// the matching ExternalMQBanksman method, so nothing in this class stops the send when
        /// mobile messaging is switched off.
        /// </summary>
        public static void SendLocations(string username, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            ExternalMQBanksman.SendLocations(username, dc, mc);
        }
        public static void SendSuppliers(string username, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            ExternalMQBanksman.SendSuppliers(username, dc, mc);
        }
        public static void SendBays(string username, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            ExternalMQBanksman.SendBays(username, dc, mc);
        }
        /// <summary>
        /// A null specificBayId is forwarded unchanged; this method does not decide what a null bay
        /// id means.
        /// </summary>
        public static void SendBay(int? specificBayId, string username, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            ExternalMQBanksman.SendBay(specificBayId, username, dc, mc);
        }
        public static void SendBayOutlets(int? specificBayId, string username, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            ExternalMQBanksman.SendBayOutlets(specificBayId, username, dc, mc);
        }
        public static void SendAllBayOutlets(string username, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            ExternalMQBanksman.SendAllBayOutlets(username, dc, mc);
        }
        public static void SendStockItem(int specificStockItemId, string username, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            ExternalMQBanksman.SendStockItem(specificStockItemId, username, dc, mc);
        }
        /// <summary>
        /// The id list is handed over as is, so a null or empty list is not filtered out here.
        /// </summary>
        public static void SendStockItems(List<int> specificStockItemIds, string username, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {

            ExternalMQBanksman.SendStockItems(specificStockItemIds, username, dc, mc);
        }
        // Handles the entire stock item database table
        public static void SendAllStockItems(string username, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {

            ExternalMQBanksman.SendAllStockItems(username, dc, mc);
        }
        public static void SendUnitOfSales(string username, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {

            ExternalMQBanksman.SendUnitOfSales(username, dc, mc);
        }
        public static void SendExceptionTypes(string username, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            ExternalMQBanksman.SenExceptionTypes(username, dc, mc);
        }
        public static void SendUsers(string username, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            ExternalMQBanksman.SendUsers(username, dc, mc);
        }
        public static void DeleteAllUsers(string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
        }
        public static void SendProductComponents(string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
        }
        // Complete opening of Ticket Requests
        public static void Send_RequestedTickets(string DeviceIdentifier, DateTime FromDate, int LocationId, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // Requested tickets go out before the loading tickets for the same location and
            // device. The second call makes its own settings check, so it can send nothing even
            // when the first call sends.
            ExternalMQBanksman.Send_RequestedTickets(DeviceIdentifier, FromDate, LocationId, user, dc, mc);
            SendLoadingTicketsForLocation(LocationId, DeviceIdentifier, dc, mc);


        }
        /// <param name="jobId">Id in WeighbridgeJob database table</param>
        public static void SendTicket(long jobId, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // FirstOrDefault yields null for an unknown jobId, and the method then returns without
            // sending or reporting anything.
            WeighbridgeJob job = dc.WeighbridgeJobs.FirstOrDefault(a => a.Id == jobId);
            if (job != null)
            {
                // is the mobile messenger server messaging enabled
                if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
                {
                    // Build the full ticket
                    ExternalMQBanksman.SendTicket(job, user, dc, mc); // Builds too
                }
            }
        }

        /// <summary>
        /// Unlike SendTicket, the caller supplies the job itself. A null job or disabled messaging
        /// makes this a no-op, and either location id may be null and is forwarded unchanged.
        /// </summary>
        public static void SendAWasteAnalyserTicketToBanksman(WeighbridgeJob wbJob, int? WbLocationId, int? OutletLocationId, string user, ZalroniaDataContext dc,
            ZalroniaMessageContext mc)
        {
            // is the mobile messenger server messaging enabled
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc) && wbJob != null)
            {
                ExternalMQBanksman.SendAWasteAnalyserTicketToBanksman(wbJob, WbLocationId, OutletLocationId, user, dc, mc);

            }
        }

        public static void SendWasteAnalysisCompleteBroadcast(long jobId, string userId, ZalroniaDataContext dc,
            ZalroniaMessageContext mc)
        {
            // Follows the same order as SendTicket, looking the job up first and then checking the
            // setting. A missing job or disabled messaging sends nothing.
            WeighbridgeJob job = dc.WeighbridgeJobs.FirstOrDefault(a => a.Id == jobId);
            if (job != null)
            {
                // valid waste analysis job  
                // is the mobile messenger server messaging enabled
                if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
                {
                    ExternalMQBanksman.SendWasteAnalysisCompleteBroadcast(job, userId, dc, mc);
                }
            }
        }
        /// <param name="jobId">Id in WeighbridgeJob database table</param>
        public static void SendDelete(long jobId, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {

        }
        /// <param name="msgId">Id in XMLMessageOut database table</param>
        public static void UpdateJob(long msgId, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
        }
        /// <summary>
        /// Sends only when both the EnableMobileMessengerServerMessages and MobileEnableLoadingList
        /// settings are on and the command data is not null. SendTheCommand acts as a three-way
        /// switch: true sends, false never sends, and null sends only when DataIsLoadedAtLeast is
        /// false.
        /// </summary>
        public static void SendLoadingTicketForAWeighbridgeJob(LoadingListSendCommandData MaybeSendingALoadingList,
            ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // The settings instance is fetched once for each flag, and both flags must be true
            // before anything below runs.
            if (ServiceSettingsHelper.GetSettingsInstance(false, dc).EnableMobileMessengerServerMessages &&
                ServiceSettingsHelper.GetSettingsInstance(false, dc).MobileEnableLoadingList &&
                MaybeSendingALoadingList != null)
            {
                // For example, SendTheCommand = null with DataIsLoadedAtLeast = true sends
                // nothing, while SendTheCommand = true sends whatever DataIsLoadedAtLeast holds.
                if (MaybeSendingALoadingList.SendTheCommand.HasValue)
                {
                    if (MaybeSendingALoadingList.SendTheCommand.Value)
                    {
                        ExternalMQBanksman.SendLoadingTicketForAWeighbridgeJob(MaybeSendingALoadingList, dc, mc);
                    }
                }
                else
                {
                    // With no explicit choice made, the send goes ahead only when the data is not
                    // already marked as loaded.
                    if (!MaybeSendingALoadingList.DataIsLoadedAtLeast)
                    {
                        ExternalMQBanksman.SendLoadingTicketForAWeighbridgeJob(MaybeSendingALoadingList, dc, mc);
                    }
                }
            }
        }
        public static void SendLoadingTicketForAMaterialJob(MaterialJob MatJob,
            bool HideOnAllBanksmanDevices, bool CouldBeFarReaching, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // Uses the same two settings as the weighbridge variant, and also requires a non-null
            // material job.
            if (ServiceSettingsHelper.GetSettingsInstance(false, dc).EnableMobileMessengerServerMessages &&
                ServiceSettingsHelper.GetSettingsInstance(false, dc).MobileEnableLoadingList &&
                MatJob != null)
            {
                // Either flag alone forces the send. Otherwise the job must be outbound, with a
                // loaded outlet that has SendOutboundLoadingLists set and a LocationId. For
                // example, an inbound job with both flags false is never sent, and neither is an
                // outbound job whose outlet has no LocationId.
                if (CouldBeFarReaching || HideOnAllBanksmanDevices || (
                    MatJob.TrafficDirection == TrafficDirection.Outbound && MatJob.OutletId.HasValue &&
                    MatJob.Outlet != null && MatJob.Outlet.SendOutboundLoadingLists && MatJob.Outlet.LocationId.HasValue
                ))
                {
                    // Both flags are passed through unchanged to the message layer.
                    ExternalMQBanksman.SendLoadingTicketForAMaterialJob(MatJob, HideOnAllBanksmanDevices, CouldBeFarReaching, dc, mc);
                }
            }
        }
        public static void SendLoadingTicketsForLocation(int locationId,
            string MobileDeviceIdentifier, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // Only the two settings flags are checked, and locationId and the device identifier
            // are forwarded without validation.
            if (ServiceSettingsHelper.GetSettingsInstance(false, dc).EnableMobileMessengerServerMessages &&
                ServiceSettingsHelper.GetSettingsInstance(false, dc).MobileEnableLoadingList)
            {

                ExternalMQBanksman.SendLoadingTicketsForLocation(locationId, MobileDeviceIdentifier, dc, mc);
            }

        }
        public static void SendLoadingTicketCompletionNotifiactionsToOtherBanksmanUnits(string ReceivingDeviceIdentifier,
            int LocationId, List<LoadingTicketData> TicketData_ToBroadcastAsACompletion, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // No settings check is made here, so unlike the loading-ticket senders above, the
            // completion broadcast is forwarded whenever this is called.
            ExternalMQBanksman.SendLoadingTicketCompletionNotifiactionsToOtherBanksmanUnits(ReceivingDeviceIdentifier, LocationId, TicketData_ToBroadcastAsACompletion, dc, mc);

        }
        #endregion
    }
}
