/*
 * Builds messages from weighbridge, stock and site records and pushes them to mobile devices
 * through MobileDeviceHelper. The list senders build one list with SharedMessageHelper (users come
 * from UserMessageHelper) and broadcast it to ZalroniaLiveBanksman devices. Every waste-analysis
 * ticket is built by GetWasteAnalysisTicketData, which reads the weighbridge job and its related
 * rows through the same data context dc. The senders differ in whom they reach: one device by
 * identifier, devices by the login type of their last session, or only those devices at a given
 * location. Loading-ticket methods build items through the loading-ticket helpers, pick them by
 * list type and route them by location.
 */
using FenbeNia.Messaging;
using FenbeNia.Messaging.Shared;
using Zalronia.Core;
using Zalronia.Core.Modules.Weighbridge;
using Zalronia.DataBase;
using FenbeNia.Messaging.ZalroniaLive.Banksman;
using FenbeNia.Messaging.ZalroniaLive;
using System;
using System.Collections.Generic;
using System.Linq;
using ZalroniaStoreDatabase;

namespace FenbeNia.External
{
    public partial class ExternalMQBanksman
    {
        /// <summary>
        /// Each list sender here does nothing when mobile messenger server messages are disabled
        /// for this database. Otherwise it pushes the list to every ZalroniaLiveBanksman device.
        /// </summary>
        internal static void SendBays(string username, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                Zalronia_BayList b = SharedMessageHelper.CreateBaysListMessage(dc);

                MobileDeviceHelper.SendMessageToDevices(b, dc, mc, ApplicationType.ZalroniaLiveBanksman);
            }
        }

        /// <summary>
        /// Unlike SendBays, the bay id goes to the builder, so the list can be limited to that bay;
        /// SendBayOutlets and SendStockItem below follow the same pattern for their own lists.
        /// </summary>
        internal static void SendBay(int? specificBayId, string username, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                Zalronia_BayList b = SharedMessageHelper.CreateBaysListMessage(specificBayId, dc);

                MobileDeviceHelper.SendMessageToDevices(b, dc, mc, ApplicationType.ZalroniaLiveBanksman);
            }
        }

        internal static void SendBayOutlets(int? specificBayId, string username, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                Zalronia_BayOutletList b = SharedMessageHelper.CreateBayOutletListMessage(specificBayId, dc);

                MobileDeviceHelper.SendMessageToDevices(b, dc, mc, ApplicationType.ZalroniaLiveBanksman);
            }
        }

        internal static void SendAllBayOutlets(string username, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                Zalronia_BayOutletList b = SharedMessageHelper.CreateBayOutletListMessage(dc);

                MobileDeviceHelper.SendMessageToDevices(b, dc, mc, ApplicationType.ZalroniaLiveBanksman);
            }
        }

        public static void SendLocations(string username, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                Zalronia_LocationList b = SharedMessageHelper.CreateLocationListMessage(dc);

                MobileDeviceHelper.SendMessageToDevices(b, dc, mc, ApplicationType.ZalroniaLiveBanksman);
            }
        }

        public static void SendSuppliers(string username, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                Zalronia_SupplierList b = SharedMessageHelper.CreateSupplierListMessage(dc);

                MobileDeviceHelper.SendMessageToDevices(b, dc, mc, ApplicationType.ZalroniaLiveBanksman);
            }
        }

        public static void SendUsers(string username, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                // The context's connection is cast to SqlConnection for the user helper, so dc
                // must be open on a SQL Server connection or the cast throws InvalidCastException.
                Zalronia_UserList b = UserMessageHelper.CreateMobileUserMessage(null, (System.Data.SqlClient.SqlConnection)dc.Connection);

                MobileDeviceHelper.SendMessageToDevices(b, dc, mc, ApplicationType.ZalroniaLiveBanksman);
            }
        }

        public static void SendStockItem(int? specificStockItemId, string username, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                Zalronia_StockControlList b = SharedMessageHelper.CreateStockControlListMessage(specificStockItemId, dc);
                
                MobileDeviceHelper.SendMessageToDevices(b, dc, mc, ApplicationType.ZalroniaLiveBanksman);
            }
        }

        public static void SendStockItems(List<int> specificStockItemIds, string username, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                // The whole id list goes to the builder as one message, rather than one message
                // per stock item.
                Zalronia_StockControlList b = SharedMessageHelper.CreateStockControlListMessage(specificStockItemIds, dc);

                MobileDeviceHelper.SendMessageToDevices(b, dc, mc, ApplicationType.ZalroniaLiveBanksman);
            }
        }

        public static void SendAllStockItems(string username, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                Zalronia_StockControlList b = SharedMessageHelper.CreateStockControlListMessage(dc);
                
                MobileDeviceHelper.SendMessageToDevices(b, dc, mc, ApplicationType.ZalroniaLiveBanksman);
            }
        }

        public static void SendUnitOfSales(string username, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                Zalronia_UnitOfSaleList b = SharedMessageHelper.CreateUnitOfSaleListMessage(dc);
                
                MobileDeviceHelper.SendMessageToDevices(b, dc, mc, ApplicationType.ZalroniaLiveBanksman);
            }
        }

        public static void SenExceptionTypes(string username, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                Zalronia_ExceptionTypeList b = SharedMessageHelper.CreateExceptionTypeListMessage(dc);

                MobileDeviceHelper.SendMessageToDevices(b, dc, mc, ApplicationType.ZalroniaLiveBanksman);
            }
        }

        public static void DeleteAllUsers(string user, Zalronia.DataBase.ZalroniaDataContext dc)
        {
        }

        public static void SendProductComponents(string user, ZalroniaDataContext dc)
        {
        }

        public static void Send_RequestedTickets(string DeviceIdentifier, 
                                                    DateTime FromDate,
                                                    int LocationId,
                                                    string user,
                                                    ZalroniaDataContext dc, 
                                                    ZalroniaMessageContext mc)
        {
            // This reply goes to the one requesting device only, not as a broadcast.
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                // FromDate and LocationId pass straight to the query below, so the device decides
                // how far back the outstanding tickets reach.
                Zalronia_Banksman_Server_WasteToAnalyseTickets a = GetOutstandingWasteAnalyserTickets(FromDate, 
                                                                                                        LocationId, 
                                                                                                        dc);

                MobileDeviceHelper.SendMessageToDevice(a, DeviceIdentifier, dc, mc);
            }
        }

        /// <summary>
        /// The weighbridge tickets at a location, dated from FromDate on, whose waste analysis is
        /// not yet saved; accounts excluded from banksman waste analysis are left out.
        /// </summary>
        private static Zalronia_Banksman_Server_WasteToAnalyseTickets GetOutstandingWasteAnalyserTickets(DateTime FromDate,
                                                                                                        int LocationId,
                                                                                                        ZalroniaDataContext dc)
        {
            Zalronia_Banksman_Server_WasteToAnalyseTickets a = new Zalronia_Banksman_Server_WasteToAnalyseTickets();

            // The location test prefers the outlet's location and uses the job's own location only
            // when there is no outlet or the outlet has no location. For example, a job with
            // LocationId 5 at an outlet in location 3 matches LocationId 3 but not 5.
            List<WeighbridgeJob> jobs = dc.WeighbridgeJobs.Where(j => j.Deleted == false
                                                                    && j.Date != null && j.Date.Value >= FromDate
                                                                    && (j.WasteAllocationSaved == null || j.WasteAllocationSaved == "")
                                                                    && (j.Account == null || j.Account.ExcludeFromBanksmanWasteAnalysis == false)
                                                                    && ((j.OutletId != null && j.Outlet.LocationId == LocationId)
                                                                        || ((j.OutletId == null || j.Outlet.LocationId == null) && j.LocationId == LocationId)))
                                                          .OrderBy(j => j.Date)
                                                          .ToList();

            // The jobs are ordered oldest first, so the tickets keep date order. Each job runs
            // further queries in GetWasteAnalysisTicketData, so a long list means many round
            // trips.
            foreach (WeighbridgeJob job in jobs)
            {
                a.Tickets.Add(GetWasteAnalysisTicketData(job, dc));
            }

            return a;
        }

        public static void SendTicket(WeighbridgeJob wbJob, 
                                        string user, 
                                        ZalroniaDataContext dc, 
                                        ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                // One ticket is wrapped in the same list message that Send_RequestedTickets uses,
                // so devices handle both in the same way.
                Zalronia_Banksman_Server_WasteToAnalyseTickets a = new Zalronia_Banksman_Server_WasteToAnalyseTickets();

                WasteToAnalyseTicketData b = GetWasteAnalysisTicketData(wbJob, dc);

                a.Tickets.Add(b);

                // The ticket goes only to devices whose last session logged on as
                // BanksmanSkipScale in ZalroniaLiveBanksman, whatever their location.
                MobileDeviceHelper.SendMessageToLastSessionLoggedOnTypeDevices(a, dc, mc, 
                    new MobileDeviceLoginType[] { MobileDeviceLoginType.BanksmanSkipScale },
                    new ApplicationType[] { ApplicationType.ZalroniaLiveBanksman });
            }
        }

        /// <summary>
        /// Routes one waste-analysis ticket to BanksmanSkipScale devices on ZalroniaLiveBanksman
        /// whose last session was at the outlet or weighbridge location. This method has no
        /// MobileMessengerServerMessagesEnabled check.
        /// </summary>
        public static void SendAWasteAnalyserTicketToBanksman(WeighbridgeJob wbJob,
                                                                int? WbLocationId,
                                                                int? OutletLocationId,
                                                                string user,
                                                                ZalroniaDataContext dc,
                                                                ZalroniaMessageContext mc)
        {
            Zalronia_Banksman_Server_WasteToAnalyseTickets a = new Zalronia_Banksman_Server_WasteToAnalyseTickets();

            WasteToAnalyseTicketData b = GetWasteAnalysisTicketData(wbJob, dc);

            a.Tickets.Add(b);

            MobileDeviceLoginType[] devicesToSendTo = new MobileDeviceLoginType[] { MobileDeviceLoginType.BanksmanSkipScale };
            ApplicationType[] applicationTypesToSendTo = new ApplicationType[] { ApplicationType.ZalroniaLiveBanksman };

            if (OutletLocationId.HasValue)
            {
                // Devices at the outlet's location come first, because the outlet location is the
                // more specific target for the ticket.
                MobileDeviceHelper.SendMessageToLastSessionLoggedOnTypeDevicesAtALocation(a,
                                                                                            OutletLocationId.Value,
                                                                                            dc,
                                                                                            mc,
                                                                                            devicesToSendTo,
                                                                                            applicationTypesToSendTo);
            }

            // The second test keeps a device at a location shared by the outlet and the
            // weighbridge from getting the ticket twice from these two location sends.
            if (WbLocationId.HasValue && (OutletLocationId != WbLocationId))
            {
                MobileDeviceHelper.SendMessageToLastSessionLoggedOnTypeDevicesAtALocation(a,
                                                                                          WbLocationId.Value,
                                                                                           dc,
                                                                                           mc,
                                                                                           devicesToSendTo,
                                                                                           applicationTypesToSendTo);
            }

            // The condition is "outlet unknown", so devices at the weighbridge location receive
            // the ticket from the branch above and again from this all-devices send. Outlet 3 and
            // weighbridge 3 give one send, outlet 3 and weighbridge 5 give two, and outlet null and
            // weighbridge 5 give location 5 plus all devices. When both ids are null, all devices
            // are sent to.
            if (!OutletLocationId.HasValue)
            {
                // just send to all devices if the location is not known
                MobileDeviceHelper.SendMessageToLastSessionLoggedOnTypeDevices(a,
                                                                                dc,
                                                                                mc,
                                                                                devicesToSendTo,
                                                                                applicationTypesToSendTo);
            }
        }

        public static void SendWasteAnalysisCompleteBroadcast(WeighbridgeJob wbJob,
                                                                string userId,
                                                                ZalroniaDataContext dc,
                                                                ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                Zalronia_Banksman_Server_Broadcast_WasteAnalysisComplete a = new Zalronia_Banksman_Server_Broadcast_WasteAnalysisComplete();

                // The broadcast carries the full ticket as well as the summary fields, so a
                // receiving device can update its ticket list from this message alone.
                WasteToAnalyseTicketData ticketData = GetWasteAnalysisTicketData(wbJob, dc);

                a.WeighbridgeTicketNo = wbJob.TicketNo == null ? "" : wbJob.TicketNo.ToString();
                // WasteAllocationSaved is text. A null value gives DateTime.MinValue, and text
                // that is not a date throws FormatException and stops the broadcast.
                a.AnalysisTimestamp = Convert.ToDateTime(wbJob.WasteAllocationSaved);
                a.SkipTicketNo = wbJob.SkipJob == null ? "" : wbJob.SkipJob.TicketNo;
                a.WeighbridgeTicketId = wbJob.Id;
                // The ids are cast to nullable so that a missing skip job or vehicle sends null
                // instead of a default id.
                a.SkipTicketId = wbJob.SkipJob == null ? null : (long?)(wbJob.SkipJob.Id);
                a.VehicleId = wbJob.Vehicle == null ? null : (long?)(wbJob.Vehicle.Id);
                a.VehicleGuid = wbJob.Vehicle == null ? null : (Guid?)(wbJob.Vehicle.Guid);
                a.VehicleRegistration = wbJob.Vehicle == null ? "" : wbJob.Vehicle.Registration;
                a.WasteAllocation = wbJob.WasteAllocation;
                a.BulkyItems = wbJob.BulkyItem;
                a.User = wbJob.WasteAllocationUser;
                a.UserId = userId;
                a.Tickets.Add(ticketData);

                // This is wider than the other ticket sends: it reaches both skip-scale login
                // types on the banksman, skips and RoRo applications, so each of those devices can
                // clear the ticket.
                MobileDeviceHelper.SendMessageToLastSessionLoggedOnTypeDevices(a, dc, mc,
                    new MobileDeviceLoginType[] { MobileDeviceLoginType.BanksmanSkipScale, MobileDeviceLoginType.StationarySkipScale },
                    new ApplicationType[] { ApplicationType.ZalroniaLiveBanksman, ApplicationType.ZalroniaLiveSkips, ApplicationType.ZalroniaLiveRoRo });
            }
        }

        /// <summary>
        /// Builds one ticket entry from a weighbridge job, its first non-deleted item, its vehicle,
        /// driver, outlet and location, and its skip, material or RMC job. TicketType starts as
        /// Weighbridge and is overwritten by the linked job, and the settings lookups add five
        /// reference labels to each ticket.
        /// </summary>
        public static WasteToAnalyseTicketData GetWasteAnalysisTicketData(WeighbridgeJob wbJob, ZalroniaDataContext dc)
        {
            WasteToAnalyseTicketData ticket = new WasteToAnalyseTicketData();

            ticket.WeighbridgeJobId = wbJob.Id;
            // A job with no date gets the current time, so the ticket always has a date even
            // though the query in GetOutstandingWasteAnalyserTickets never selects such a job.
            ticket.Date = wbJob.Date.HasValue ? wbJob.Date.Value : DateTime.Now;
            ticket.TicketNo = wbJob.TicketNo.HasValue ? wbJob.TicketNo.ToString() : "";
            ticket.TicketType = WasteAnalysisTicketTypes.Weighbridge.ToString();
            // This value is replaced by the Enum.TryParse result near the end of the method, so
            // the string that is sent comes from there.
            ticket.WeighbridgeJobType = WeighbridgeHelper.GetWeighbridgeJobTypeIdAsEnum(wbJob.WeighbridgeJobType ?? (int)WeighbridgeJobType.Undefined).ToString();

            if (wbJob.Vehicle != null)
            {
                ticket.VehicleGuid = wbJob.Vehicle.Guid.ToString();
                ticket.VehicleRegistration = wbJob.Vehicle.Registration;
            }
            else
            {
                // With no linked vehicle, the override registration is sent as typed, and a
                // vehicle GUID is looked up by that registration among non-deleted vehicles.
                ticket.VehicleRegistration = wbJob.VehicleOverride;

                string VehicleGuidStr = string.Format("{0}", dc.Vehicles.Where(g => g.Registration == ticket.VehicleRegistration && g.Deleted == false).Select(g => g.Guid).FirstOrDefault());
                // When no vehicle matches, FirstOrDefault yields the default Guid. That value is
                // turned into null, so devices get no GUID rather than one that points nowhere.
                if (VehicleGuidStr == Guid.Empty.ToString())
                {
                    VehicleGuidStr = null;
                }
                ticket.VehicleGuid = VehicleGuidStr;
            }
            ticket.DriverName = wbJob.Driver != null ? wbJob.Driver.Name : "";
            ticket.DriverGuid = wbJob.Driver != null ? wbJob.Driver.Guid.ToString() : "";
            DateTime d;
            // If TimeOnSite is null or not a date, TryParse fails and the ticket's TimeOnSite is
            // left unset.
            if (DateTime.TryParse(wbJob.TimeOnSite, out d))
            {
                ticket.TimeOnSite = d;
            }
            // No order is given, so with several non-deleted items the one chosen is up to the
            // database. Bay, product, container and weights all come from this single item.
            var firstProduct = dc.WeighbridgeJobItems.FirstOrDefault(a => a.WeighbridgeJobId == wbJob.Id && a.Deleted == false);
            if (firstProduct != null)
            {
                ticket.BayId = firstProduct.BayId;
                // A missing product gives ProductId 0 rather than null.
                ticket.ProductId = firstProduct.Product != null ? firstProduct.Product.Id : 0;

                if (firstProduct.ContainerId.HasValue)
                {
                    // ContainerId refers to a row in Products, so the container's code and
                    // description come from the product table. A missing row leaves both unset.
                    var cont = dc.Products.FirstOrDefault(c => c.Id == firstProduct.ContainerId);
                    if (cont != null)
                    {
                        ticket.ContainerCode = cont.Code;
                        ticket.ContainerDescription = cont.Description;
                    }
                }
                // Missing weights become 0, so TareTonnage always has a value once an item is
                // found. For example, gross 12.5 and tare 4.2 give an expected disposal of 8.3,
                // and a missing tare makes the expected disposal equal to the gross.
                ticket.GrossTonnage = Convert.ToDouble(firstProduct.GrossWeight.HasValue ? firstProduct.GrossWeight.Value : 0);
                ticket.TareTonnage = Convert.ToDouble(firstProduct.TareWeight.HasValue ? firstProduct.TareWeight.Value : 0);
                if (ticket.TareTonnage.HasValue)
                {
                    ticket.ExpectedDisposalTonnage = ticket.GrossTonnage - ticket.TareTonnage.Value;
                }
            }
            ticket.LocationId = wbJob.LocationId;
            ticket.LocationName = wbJob.Location != null ? wbJob.Location.Description : "";
            ticket.OutletId = wbJob.OutletId;
            ticket.OutletDescription = wbJob.Outlet != null ? wbJob.Outlet.Name : "";
            // A linked skip job makes the ticket a WeighbridgeSkip. The account block below can
            // still change the type to WeighbridgeMaterial or WeighbridgeRMC if the skip job has
            // no SkipOrder and a material or RMC job is linked.
            if (wbJob.SkipJob != null)
            {
                ticket.SkipJobId = wbJob.SkipJobId;
                ticket.SkipJobTicketNo = wbJob.SkipJob.TicketNo;
                ticket.TicketType = WasteAnalysisTicketTypes.WeighbridgeSkip.ToString();

                if (wbJob.SkipJob.CollectedContainerNumberId != null)
                {
                    // The collected container id takes precedence, and its number is resolved
                    // through ContainerHelper. The typed SkipCollectedNo is used only when no id
                    // is stored.
                    ticket.ContainerNumberId = wbJob.SkipJob.CollectedContainerNumberId;
                    ticket.ContainerNumber = ContainerHelper.GetContainerNumberFromId(wbJob.SkipJob.CollectedContainerNumberId, dc);
                }
                else if (!string.IsNullOrWhiteSpace(wbJob.SkipJob.SkipCollectedNo))
                {
                    ticket.ContainerNumber = wbJob.SkipJob.SkipCollectedNo;
                }
            }
            ticket.Deleted = wbJob.Deleted;
            ticket.CancellationTypeId = wbJob.CancellationTypeId;
            ticket.CancellationNotes = wbJob.CancellationNotes;
            ticket.ExceptionTypeId = wbJob.WasteAnalysisExceptionTypeId;
            if (wbJob.SkipJob != null && wbJob.SkipJob.SkipOrder != null)
            {
                // Site and account come from the first linked order in the order skip order,
                // material order, RMC order. Only when none is linked does the job's own address
                // and account apply.
                ticket.SiteAddressName = wbJob.SkipJob.SkipOrder.DeliveryAddressName;
                ticket.AccountCode = wbJob.SkipJob.SkipOrder.Account == null ? "" : wbJob.SkipJob.SkipOrder.Account.AccountNo;
                ticket.AccountName = wbJob.SkipJob.SkipOrder.Account == null ? "" : wbJob.SkipJob.SkipOrder.Account.Name;
            }
            else if (wbJob.MaterialJob != null)
            {
                // The material and RMC branches read MaterialOrder and RMCOrder directly, so a
                // material or RMC job must have its order loaded.
                ticket.TicketType = WasteAnalysisTicketTypes.WeighbridgeMaterial.ToString();
                ticket.SiteAddressName = wbJob.MaterialJob.MaterialOrder.DeliveryAddressName;
                ticket.AccountCode = wbJob.MaterialJob.MaterialOrder.Account == null ? "" : wbJob.MaterialJob.MaterialOrder.Account.AccountNo;
                ticket.AccountName = wbJob.MaterialJob.MaterialOrder.Account == null ? "" : wbJob.MaterialJob.MaterialOrder.Account.Name;
                ticket.MaterialTicketId = wbJob.MaterialJob.Id;
                ticket.MaterialTicketNo = wbJob.MaterialJob.TicketNo;
            }
            else if (wbJob.RMCJob != null)
            {
                ticket.TicketType = WasteAnalysisTicketTypes.WeighbridgeRMC.ToString();
                ticket.SiteAddressName = wbJob.RMCJob.RMCOrder.DeliveryAddressName;
                ticket.AccountCode = wbJob.RMCJob.RMCOrder.Account == null ? "" : wbJob.RMCJob.RMCOrder.Account.AccountNo;
                ticket.AccountName = wbJob.RMCJob.RMCOrder.Account == null ? "" : wbJob.RMCJob.RMCOrder.Account.Name;
            }
            else
            {
                ticket.SiteAddressName = wbJob.AddressName;
                ticket.AccountCode = wbJob.Account == null ? "" : wbJob.Account.AccountNo;
                ticket.AccountName = wbJob.Account == null ? "" : wbJob.Account.Name;
            }
            ticket.Notes = wbJob.Notes;
            ticket.CustomerOrderRef = wbJob.CustomerOrderRef;
            // Each label is read from settings on every call and falls back to "Ref n" when the
            // setting is absent, so devices always get a label next to each reference value.
            ticket.ExternalReference1Label = SettingsHelper.LoadSettingWithDefault("weighbridgeextref1name", "Ref 1", dc);
            ticket.ExternalReference1Value = wbJob.ExternalRef1;
            ticket.ExternalReference2Label = SettingsHelper.LoadSettingWithDefault("weighbridgeextref2name", "Ref 2", dc);
            ticket.ExternalReference2Value = wbJob.ExternalRef2;
            ticket.ExternalReference3Label = SettingsHelper.LoadSettingWithDefault("weighbridgeextref3name", "Ref 3", dc);
            ticket.ExternalReference3Value = wbJob.ExternalRef3;
            ticket.ExternalReference4Label = SettingsHelper.LoadSettingWithDefault("weighbridgeextref4name", "Ref 4", dc);
            ticket.ExternalReference4Value = wbJob.ExternalRef4;
            ticket.ExternalReference5Label = SettingsHelper.LoadSettingWithDefault("weighbridgeextref5name", "Ref 5", dc);
            ticket.ExternalReference5Value = wbJob.ExternalRef5;
            WeighbridgeJobType outcome;
            // A null job type formats as an empty string, which fails to parse and leaves null.
            // Any integer parses, and one with no named member comes back as its digits; for
            // example, an undefined 42 is sent as "42".
            if (Enum.TryParse(wbJob.WeighbridgeJobType.ToString(), out outcome))
            {
                ticket.WeighbridgeJobType = outcome.ToString();
            }
            else
            {
                ticket.WeighbridgeJobType = null;
            }

            // The log is attached to dc, the caller's context, after all queries here have run, so
            // it applies to the queries that later run on the same context.
            dc.Log = new LinqToSqlDebugHelper();

            return ticket;
        }

        public static void SendDelete(long jobId, string user, Zalronia.DataBase.ZalroniaDataContext dc)
        {
        }

        public static void UpdateJob(long msgId, string user, Zalronia.DataBase.ZalroniaDataContext dc,
            ZalroniaStoreDataContext dcImage)
        {
        }

        public static void SendLoadingTicketForAWeighbridgeJob(LoadingListSendCommandData MaybeSendingALoadingList, Zalronia.DataBase.ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // A null SendTheCommand and a false one both mean nothing is sent.
            if (MaybeSendingALoadingList.SendTheCommand.HasValue)
            {
                if (MaybeSendingALoadingList.SendTheCommand.Value == true)
                {
                    // These sends pass only the login type. Unlike the waste-analysis sends, they
                    // pass no application type list.
                    MobileDeviceLoginType[] devicesToSendTo = new MobileDeviceLoginType[] { MobileDeviceLoginType.BanksmanSkipScale };
                    List<long> wbJobIds;
                    // List types other than the two handled here fall through the switch and send
                    // nothing.
                    switch (MaybeSendingALoadingList.LoadingListType)
                    {
                        case (LogType.MaterialsLoadingList):
                            {
                                if (MaybeSendingALoadingList.matJobId.HasValue)
                                {
                                    // The list given to the material-job helper holds the material
                                    // job id, not a weighbridge job id.
                                    wbJobIds = new List<long>() { MaybeSendingALoadingList.matJobId.Value };

                                    var builtLoadingItems = LoadingTicketDataHelper_WbWithMatJob
                                                                            .GetCurrentLoadingItems_ForMatJobs_WbWithMatJob(wbJobIds, 
                                                                                                                            false, 
                                                                                                                            dc);

                                    // Maybe Send to MatJob Location

                                    if (MaybeSendingALoadingList.matJobOutboundLocationId.HasValue)
                                    {
                                        // When the material job has no outbound location, this
                                        // send is skipped and only the weighbridge location below
                                        // can receive the items, because null differs from any
                                        // value.
                                        Zalronia_Banksman_Server_LoadingTickets a = new Zalronia_Banksman_Server_LoadingTickets(builtLoadingItems);

                                        MobileDeviceHelper.SendMessageToLastSessionLoggedOnTypeDevicesAtALocation(a, MaybeSendingALoadingList.matJobOutboundLocationId.Value, dc, mc, devicesToSendTo);
                                    }

                                    // Maybe also send to the WB jobs location - if it is not already sent to it
                                    if ((MaybeSendingALoadingList.wbJobOutboundJobLocationId.HasValue) && 
                                        (MaybeSendingALoadingList.matJobOutboundLocationId != MaybeSendingALoadingList.wbJobOutboundJobLocationId))
                                    {
                                        // Every item is retargeted to the weighbridge location,
                                        // and its name is blanked rather than looked up.
                                        foreach (var loadingItem in builtLoadingItems)
                                        {
                                            // The items are changed in place, so after this loop
                                            // builtLoadingItems carries the weighbridge location
                                            // for any later use.
                                            loadingItem.LocationId = MaybeSendingALoadingList.wbJobOutboundJobLocationId.Value.ToString();
                                            loadingItem.LocationName = "";
                                        }

                                        Zalronia_Banksman_Server_LoadingTickets a = new Zalronia_Banksman_Server_LoadingTickets(builtLoadingItems);

                                        MobileDeviceHelper.SendMessageToLastSessionLoggedOnTypeDevicesAtALocation(a,
                                                                                                                   MaybeSendingALoadingList.wbJobOutboundJobLocationId.Value, 
                                                                                                                   dc, 
                                                                                                                   mc, 
                                                                                                                   devicesToSendTo);
                                    }
                                }
                            }
                            break;

                        case (LogType.OrderLoadingList):
                            {
                                // Both the weighbridge job id and its outbound location are
                                // needed, and the list is sent only to devices at that one
                                // location.
                                if ((MaybeSendingALoadingList.wbjId.HasValue) && (MaybeSendingALoadingList.wbJobOutboundJobLocationId.HasValue))
                                {
                                    wbJobIds = new List<long>() { MaybeSendingALoadingList.wbjId.Value };

                                    var builtLoadingItems = LoadingTicketDataHelper_WbJobOnly
                                                                            .GetCurrentLoadingItems_WbJobOnly(wbJobIds, 
                                                                                                                dc);

                                    Zalronia_Banksman_Server_LoadingTickets a = new Zalronia_Banksman_Server_LoadingTickets(builtLoadingItems);

                                    MobileDeviceHelper.SendMessageToLastSessionLoggedOnTypeDevicesAtALocation(a,
                                                                                                                MaybeSendingALoadingList.wbJobOutboundJobLocationId.Value,
                                                                                                                dc,
                                                                                                                mc,
                                                                                                                devicesToSendTo);
                                }
                            }
                            break;

                    }
                }
            }
        }

        public static void SendLoadingTicketForAMaterialJob(MaterialJob MatJob, bool HideOnAllBanksmanDevices, bool CouldBeFarReaching, Zalronia.DataBase.ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // The material-job loading ticket work is left to LoadingTicket_Helper, and this
            // method passes its arguments through unchanged.
            LoadingTicket_Helper.SendLoadingTicketForAMaterialJob(MatJob, HideOnAllBanksmanDevices, CouldBeFarReaching, dc, mc);
        }

        public static void SendLoadingTicketsForLocation(int locationId, string MobileDeviceIdentifier, Zalronia.DataBase.ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // Tickets are gathered from LoadingTicket_Helper.EarliestDate onward for the location,
            // and then sent only to the requesting device.
            var b = LoadingTicket_Helper.GetLoadingTicketsForLocation(LoadingTicket_Helper.EarliestDate, locationId, dc);

            // A null or empty result sends nothing, so the device gets no message rather than an
            // empty list.
            if (b != null && b.Count() > 0)
            {
                Zalronia_Banksman_Server_LoadingTickets x = new Zalronia_Banksman_Server_LoadingTickets(b);

                MobileDeviceHelper.SendMessageToDevice(x, MobileDeviceIdentifier, dc, mc);
            }
        }

        public static void SendLoadingTicketCompletionNotifiactionsToOtherBanksmanUnits(string ReceivingDeviceIdentifier, int LocationId, List<LoadingTicketData> TicketData_ToBroadcastAsACompletion, Zalronia.DataBase.ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // LoadingTicket_Helper does the broadcast; ReceivingDeviceIdentifier is passed so that
            // it can tell which unit reported the completion.
            LoadingTicket_Helper.SendLoadingTicketCompletionNotifiactionsToOtherBanksmanUnits(ReceivingDeviceIdentifier, LocationId, TicketData_ToBroadcastAsACompletion, dc, mc);
        }
    }
}
