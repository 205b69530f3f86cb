/*
 * Builds the server-to-handheld ticket list for material jobs. Each job entity becomes one flat
 * data record carrying direction, weighbridge, weighing and photo rules, addresses, vehicle and
 * tare, mobile status, order and account details, payments, questionnaire, haulier and items.
 * CreateTicketListMessage loops over the jobs and hands each to CreateMaterialJobData, which reads
 * the job's navigation properties and runs extra queries through the shared data context. The
 * travel direction is settled early, with outlet-haulage jobs taking it from their order, and it
 * then picks the weighing flags and which of the two address helpers fills the loading and
 * unloading sides. Those helpers record a checkpoint string as they go and wrap any failure with
 * it, so the caller can pass their errors on and wrap the rest with the job's XML.
 */
using System;
using FenbeNia.External;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Zalronia.Core;
using Zalronia.DataBase;
using Zalronia.Core.External;
using System.Xml.Serialization;
using System.IO;

namespace FenbeNia.Messaging.ZalroniaLive.MaterialJobs
{
    /// <summary>
    /// Stateless helper: every member is static and works only on its arguments and the data
    /// context passed in.
    /// </summary>
    public class MaterialJob_Server_MessageHelper
    {
        /// <summary>
        /// Converts the jobs in enumeration order, one ticket per job, with no filtering or
        /// de-duplication. An empty sequence adds no tickets. The message context argument is not
        /// read here.
        /// </summary>
        public static Zalronia_ZalroniaLiveMaterialJob_Server_TicketList CreateTicketListMessage(IEnumerable<MaterialJob> materialJobList, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            Zalronia_ZalroniaLiveMaterialJob_Server_TicketList TicketList = new Zalronia_ZalroniaLiveMaterialJob_Server_TicketList();

            foreach (MaterialJob matJob in materialJobList)
            {
                MaterialJob_Server_Data ADelivery = CreateMaterialJobData(matJob, dc);

                TicketList.Tickets.Add(ADelivery);
            }

            return TicketList;
        }

        /// <summary>
        /// Fills every field of one ticket from the job. Later steps depend on earlier ones: the
        /// direction chosen near the top drives the weighing, photo and address steps. The outlet
        /// fields set here are read by the activity-code check further down.
        /// </summary>
        private static MaterialJob_Server_Data CreateMaterialJobData(MaterialJob matJob, ZalroniaDataContext dc)
        {
            MaterialJob_Server_Data ADelivery = new MaterialJob_Server_Data();

            TareWeight latestTareWeight = null;

            ADelivery.MaterialJobId = matJob.Id;
            ADelivery.VehicleScheduleId = matJob.VehicleScheduleId;

            // CompanyId is null when the job has no order or the order has no account.
            if (matJob.MaterialOrder != null && matJob.MaterialOrder.Account != null)
            {
                ADelivery.CompanyId = matJob.MaterialOrder.Account.CompanyId;
            }
            else
            {
                ADelivery.CompanyId = null;
            }

            // Kept in a local so the outlet-haulage branch below can override it without touching
            // the job entity.
            TrafficDirection trafficDirection = matJob.TrafficDirection;

            ADelivery.JourneyIsOutbound = (trafficDirection == TrafficDirection.Outbound);

            // For outlet-haulage jobs the direction comes from the order's HaulageDirection, not
            // from the job. The local is rebuilt from the flag: true gives Outbound, and any other
            // value gives Inbound. Every later direction test uses this local.
            if (MaterialJobHelper.IsThisMaterialJobAnOutletHaulage(matJob, dc))
            {
                ADelivery.JourneyIsOutbound = matJob.MaterialOrder.HaulageDirection;
                trafficDirection = (ADelivery.JourneyIsOutbound == true ? TrafficDirection.Outbound : TrafficDirection.Inbound);
            }

            // Weighbridge flags: the internal-load check can only switch off the origin side.
            // Outbound, that is loading; inbound, that is unloading. The other side copies the
            // job's own flag unchanged.
            if (trafficDirection == TrafficDirection.Outbound)
            {
                bool RequireWaitForWeighbridge = !MaterialJobHelper.DoNotWaitForAWeighbridgeOrCaptureWeightsForAnInternalOutboundLoad(matJob, dc);

                ADelivery.WeighbridgeOnLoading = (matJob.WeighbridgeRequired_OnCollectMaterial && RequireWaitForWeighbridge);
                ADelivery.WeighbridgeOnUnloading = matJob.WeighbridgeRequired_OnDeliverMaterial;
            }
            else
            {
                bool RequireWaitForWeighbridge = !MaterialJobHelper.DoNotWaitForAWeighbridgeOrCaptureWeightsForAnInternalInboundLoad(matJob, dc);

                ADelivery.WeighbridgeOnLoading = matJob.WeighbridgeRequired_OnCollectMaterial;
                ADelivery.WeighbridgeOnUnloading = (matJob.WeighbridgeRequired_OnDeliverMaterial && RequireWaitForWeighbridge);
            }

            // A job with no outlet counts as external, so the external-outlet photo settings below
            // apply to it.
            ADelivery.OutletIsExternal = matJob.Outlet == null || matJob.Outlet.IsExternal;

            if (matJob.Outlet != null)
            {
                ADelivery.OutletId = matJob.Outlet.Id;
                ADelivery.OutletCode = matJob.Outlet.Code;
                ADelivery.OutletName = matJob.Outlet.Name;

                // If the outlet exists but has no activity code, ActivityCode stays unset here.
                // The address helper later sets it to an empty string.
                if (matJob.Outlet.ActivityCode != null)
                {
                    ADelivery.ActivityCode = matJob.Outlet.ActivityCode.Code;
                }
            }
            else
            {
                // Blank strings rather than nulls. With an empty ActivityCode, the 'P' check
                // further down does not run.
                ADelivery.OutletCode = "";
                ADelivery.OutletName = "";
                ADelivery.ActivityCode = "";
            }

            // Outbound: weighing happens at loading unless the internal-outbound check says not
            // to, or the outlet is marked never to require outbound weights. Weighing on unloading
            // starts false.
            if (trafficDirection == TrafficDirection.Outbound)
            {
                bool RequireWaitForWeighbridge = !MaterialJobHelper.DoNotWaitForAWeighbridgeOrCaptureWeightsForAnInternalOutboundLoad(matJob, dc);

                ADelivery.WeighOnLoading = (RequireWaitForWeighbridge) && (matJob.Outlet == null || matJob.Outlet.DoNotEverRequireOutboundWeightsOnAHandheld == false);
                ADelivery.WeighOnUnloading = false;
                // Photo settings pass false as the fallback. The loading photo is only set for
                // external outlets; otherwise it keeps its default.
                ADelivery.OnUnloadingRequirePhoto = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("MobileMaterialsRequirePhotoOnUnloading", dc), false);
                if (ADelivery.OutletIsExternal)
                {
                    ADelivery.OnLoadingRequirePhoto = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("MobileMaterialsExternalOutletRequirePhotoOnLoading", dc), false);
                }

                // An activity code starting with 'P' moves outbound weighing from loading to
                // unloading. For example, code "P12" gives WeighOnLoading false and
                // WeighOnUnloading true, whatever the outlet flags above said.
                if (!String.IsNullOrWhiteSpace(ADelivery.ActivityCode) && ADelivery.ActivityCode.Length > 0)
                {
                    switch (ADelivery.ActivityCode[0])
                    {
                        case 'P':
                            ADelivery.WeighOnLoading = false;
                            ADelivery.WeighOnUnloading = true;
                            break;
                        default:
                            break;
                    }
                }
            }
            else
            {
                // Inbound jobs never weigh at loading. They weigh at unloading unless the
                // internal-inbound check says not to. The unloading photo uses the external-outlet
                // setting only when the outlet is external.
                ADelivery.WeighOnLoading = false;
                bool RequireWaitForWeighbridge = !MaterialJobHelper.DoNotWaitForAWeighbridgeOrCaptureWeightsForAnInternalInboundLoad(matJob, dc);
                ADelivery.WeighOnUnloading = RequireWaitForWeighbridge;
                ADelivery.OnLoadingRequirePhoto = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("MobileMaterialsRequirePhotoOnLoading", dc), false);
                if (ADelivery.OutletIsExternal)
                {
                    ADelivery.OnUnloadingRequirePhoto = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("MobileMaterialsExternalOutletRequirePhotoOnUnloading", dc), false);
                }
            }

            // All vehicle and tare fields stay unset when there is no schedule or no vehicle on
            // it.
            if (matJob.VehicleSchedule != null && matJob.VehicleSchedule.Vehicle != null)
            {
                ADelivery.VehicleId = matJob.VehicleSchedule.Vehicle.Id;
                ADelivery.VehicleRegistration = matJob.VehicleSchedule.Vehicle.Registration;
                // Spaces are stripped from the registration, so "AB12 CDE" is sent as "AB12CDE".
                ADelivery.VehicleRegistration = ADelivery.VehicleRegistration.Replace(" ", "");
                if (matJob.VehicleSchedule.Vehicle.VehicleType != null)
                {
                    ADelivery.VehicleTypeCode = matJob.VehicleSchedule.Vehicle.VehicleType.Code;
                    ADelivery.VehicleTypeDescription = matJob.VehicleSchedule.Vehicle.VehicleType.Description;
                }

                if (matJob.VehicleSchedule.Vehicle.TareWeights != null)
                {
                    // Picks the most recently created tare weight that is not deleted. If every
                    // tare is deleted, the tare fields stay unset.
                    latestTareWeight = matJob.VehicleSchedule.Vehicle.TareWeights.Where(a => a.Deleted == false).OrderByDescending(a => a.Created).FirstOrDefault();
                    if (latestTareWeight != null)
                    {
                        ADelivery.VehicleTareWeight = latestTareWeight.Value;
                        ADelivery.VehicleTareWeightDateTime = latestTareWeight.Created;
                    }
                }
            }

            ADelivery.TicketNumber = matJob.TicketNo;
            // The ticket date prefers the schedule's date and falls back to the job's own date. If
            // neither is set, TicketDate is left at its default.
            if (matJob.VehicleSchedule != null && matJob.VehicleSchedule.Date != null)
            {
                ADelivery.TicketDate = matJob.VehicleSchedule.Date.Value;
            }
            else if (matJob.Date != null)
            {
                ADelivery.TicketDate = matJob.Date.Value;
            }

            ADelivery.VehicleScheduleOrder = matJob.VehicleScheduleOrder;
            ADelivery.PlannedDeliveryTime = ExternalMaterialJobHelper.GetPlannedDeliveryDateTime(matJob);

            // Maps the job status to the handheld status as the enum's integer value.
            // ToString("d") yields the number as text and Convert.ToInt32 parses it back. Open and
            // Locked jobs pass any stored mobile status through unchanged, OnCollectSite included.
            // With none stored they are sent as New.
            switch ((JobStatusType)matJob.Status)
            {
                case JobStatusType.Open:
                case JobStatusType.Locked:
                    if (matJob.StatusMobile != null)
                    {
                        if (matJob.StatusMobile == Convert.ToInt32(ExternalMaterialJobHelper.MaterialHandHeldStatuses.OnCollectSite.ToString("d")))
                        {
                            ADelivery.StatusMobile = Convert.ToInt32(ExternalMaterialJobHelper.MaterialHandHeldStatuses.OnCollectSite.ToString("d"));
                        }
                        else
                        {
                            ADelivery.StatusMobile = (int)matJob.StatusMobile;
                        }
                    }
                    else
                    {
                        ADelivery.StatusMobile = Convert.ToInt32(ExternalMaterialJobHelper.MaterialHandHeldStatuses.New.ToString("d"));
                    }
                    break;
                // Complete and Deleted ignore any stored mobile status and always send the
                // matching handheld status.
                case JobStatusType.Complete:
                    ADelivery.StatusMobile = Convert.ToInt32(ExternalMaterialJobHelper.MaterialHandHeldStatuses.Complete.ToString("d"));
                    break;
                case JobStatusType.Deleted:
                    ADelivery.StatusMobile = Convert.ToInt32(ExternalMaterialJobHelper.MaterialHandHeldStatuses.Deleted.ToString("d"));
                    break;
                // Any other job status passes a stored mobile status through. With none stored it
                // sends Unknown rather than New.
                default:
                    if (matJob.StatusMobile != null)
                    {
                        if (matJob.StatusMobile == Convert.ToInt32(ExternalMaterialJobHelper.MaterialHandHeldStatuses.OnCollectSite.ToString("d")))
                        {
                            ADelivery.StatusMobile = Convert.ToInt32(ExternalMaterialJobHelper.MaterialHandHeldStatuses.OnCollectSite.ToString("d"));
                        }
                        else
                        {
                            ADelivery.StatusMobile = (int)matJob.StatusMobile;
                        }
                    }
                    else
                    {
                        ADelivery.StatusMobile = Convert.ToInt32(ExternalMaterialJobHelper.MaterialHandHeldStatuses.Unknown.ToString("d"));
                    }
                    break;
            }

            // The job's customer order number wins. The order's number is used only when the job's
            // is null, empty or whitespace.
            ADelivery.CustomerOrderNo = matJob.CustOrderNo;

            if (matJob.MaterialOrder != null)
            {
                if (String.IsNullOrWhiteSpace(ADelivery.CustomerOrderNo))
                {
                    ADelivery.CustomerOrderNo = matJob.MaterialOrder.CustOrderNo;
                }
                // An order number of null is sent as an empty string.
                ADelivery.OurOrderNo = matJob.MaterialOrder.OrderNo != null ? matJob.MaterialOrder.OrderNo.Value.ToString() : "";
                ADelivery.OrderedBy = matJob.MaterialOrder.OrderedBy;
                ADelivery.OrderedByTel = matJob.MaterialOrder.OrderedByTel;

                if (matJob.MaterialOrder.AreaCode != null)
                {
                    ADelivery.AreaCode = matJob.MaterialOrder.AreaCode.Code;
                    ADelivery.AreaCodeDescription = matJob.MaterialOrder.AreaCode.Description;
                }
                ADelivery.OrderNotes = matJob.MaterialOrder.Notes;

                if (matJob.MaterialOrder.Account != null)
                {
                    ADelivery.AccountAddressId = matJob.MaterialOrder.Account.AddressId;
                    ADelivery.AccountCode = matJob.MaterialOrder.Account.AccountNo;
                    ADelivery.AccountName = matJob.MaterialOrder.Account.Name;
                    if (matJob.MaterialOrder.Account.Address != null)
                    {
                        ADelivery.AccountAddressLine1 = matJob.MaterialOrder.Account.Address.Line1;
                        ADelivery.AccountAddressLine2 = matJob.MaterialOrder.Account.Address.Line2;
                        ADelivery.AccountAddressLine3 = matJob.MaterialOrder.Account.Address.Line3;
                        ADelivery.AccountAddressTown = matJob.MaterialOrder.Account.Address.Town;
                        ADelivery.AccountAddressCounty = matJob.MaterialOrder.Account.Address.County;
                        ADelivery.AccountAddressPostCode = matJob.MaterialOrder.Account.Address.Postcode;
                    }

                }
                // The SIC code comes from the order when it has one. Otherwise it comes from the
                // first address whose AddressNo equals the order's delivery address number. If
                // neither gives a code, the SIC fields stay unset.
                if (matJob.MaterialOrder.SicCode != null)
                {
                    ADelivery.SICCode = matJob.MaterialOrder.SicCode.Code;
                    ADelivery.SICCodeDescription = matJob.MaterialOrder.SicCode.Description;
                }
                else if (matJob.MaterialOrder.DeliveryAddressNo != null)
                {
                    Address addressForSicCode = dc.Addresses.FirstOrDefault(cust => cust.AddressNo.CompareTo(matJob.MaterialOrder.DeliveryAddressNo) == 0);

                    if (addressForSicCode != null && addressForSicCode.SicCode != null)
                    {
                        ADelivery.SICCode = addressForSicCode.SicCode.Code;
                        ADelivery.SICCodeDescription = addressForSicCode.SicCode.Description;
                    }
                }
            }

            ADelivery.JobNotes = matJob.Notes;

            ADelivery.IsMerchant = matJob.IsMerchant;

            // External references 1 to 4 of the order's address, copied only when both the order
            // and its address exist.
            if (matJob.MaterialOrder != null && matJob.MaterialOrder.Address != null)
            {
                ADelivery.MaterialOrderAddressExternalReference1 = matJob.MaterialOrder.Address.ExternalReference1;
                ADelivery.MaterialOrderAddressExternalReference2 = matJob.MaterialOrder.Address.ExternalReference2;
                ADelivery.MaterialOrderAddressExternalReference3 = matJob.MaterialOrder.Address.ExternalReference3;
                ADelivery.MaterialOrderAddressExternalReference4 = matJob.MaterialOrder.Address.ExternalReference4;
            }

            // Both hide flags are always sent as false.
            ADelivery.HideProductAndWeightsScreenOnLoading = false;
            ADelivery.HideProductAndWeightsScreenOnUnLoading = false;

            // Fills the loading and unloading sides by direction: outbound loads at the outlet and
            // unloads at the order's delivery address, inbound the reverse. Any exception here
            // ends ticket creation for the whole list.
            try
            {
                if (trafficDirection == TrafficDirection.Outbound)
                {
                    SetOutletRelatedDataWhenTicketIsOutbound_ADelivery(ADelivery, matJob, dc);
                }
                else
                {
                    SetOutletRelatedDataWhenTicketIsInbound_ACollection(ADelivery, matJob, dc);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the two helpers carry "gotToHerePoint=" in their message, so
                // they are rethrown as they are. The match ignores case.
                if (ex.Message.ToUpper().Contains("gotToHerePoint".ToUpper())) { throw ex; }

                // Any other failure is wrapped with the job serialised as XML. If serialisation
                // itself throws, the XML part of the message stays empty.
                string xml = "";
                StringBuilder builder = new StringBuilder();
                try
                {
                    XmlSerializer xsSubmit = new XmlSerializer(matJob.GetType());
                    using (var sww = new StringWriter(builder))
                    {
                        xsSubmit.Serialize(sww, matJob);
                        xml = builder.ToString();
                    }
                }
                catch
                {

                }

                // The message gives the ticket number and the XML, with no separator between them.
                throw new Exception("CreateMaterialJobData failed for ticket: " + matJob.TicketNo + "With XML now: " + xml);
            }

            // Payments attached directly to the job are added first, each converted with the
            // shared payment helper.
            foreach (var payment in matJob.Payments)
            {
                var pd = Messaging.Shared.PaymentDataHelper.CreatePaymentDataFromPayment(payment, dc);
                ADelivery.Payments.Add(pd);
            }

            //Get All The Payments
            var payments = from paymentBreakdown in dc.PaymentBreakdowns
                           join payment in dc.Payments on paymentBreakdown.PaymentId equals payment.Id
                           where paymentBreakdown.MaterialJobId == matJob.Id
                           select payment;

            // Adds payments linked to this job through payment breakdowns, skipping any whose Guid
            // text matches a payment already in the list. For example, a direct payment A plus
            // breakdowns naming A and B gives the list A, B.
            foreach (var pbp in payments)
            {
                Messaging.Shared.PaymentData existingPaymentData = ADelivery.Payments.FirstOrDefault(p => p.PaymentGuid.ToString().CompareTo(pbp.Guid.ToString()) == 0);
                if (existingPaymentData == null)
                {
                    var pd = Messaging.Shared.PaymentDataHelper.CreatePaymentDataFromPayment(pbp, dc);
                    ADelivery.Payments.Add(pd);
                }
            }

            // CashSale is false when there is no order. The three price figures are converted to
            // decimal for the message.
            ADelivery.CashSale = matJob.MaterialOrder != null ? matJob.MaterialOrder.CashSale : false;
            ADelivery.PriceNett = (decimal)matJob.PaymentNett;
            ADelivery.PriceVAT = (decimal)matJob.PaymentVatt;
            ADelivery.PriceTotal = (decimal)matJob.PaymentTotal;

            if (matJob.MaterialOrder != null)
            {
                // Finds the first non-deleted questionnaire result recorded against this order,
                // with the MaterialOrder questionnaire type as its integer. Without one,
                // QuestionnaireResultId is left unset.
                ADelivery.QuestionnaireId = matJob.MaterialOrder.QuestionnaireId;
                Int32 questionnaireTypeMaterialOrder = Convert.ToInt32(QuestionnaireType.MaterialOrder.ToString("d"));
                QuestionnaireResult questionnaireResult = dc.QuestionnaireResults.FirstOrDefault(qr => qr.SystemId == matJob.MaterialOrder.Id
                    && qr.SystemType == questionnaireTypeMaterialOrder && qr.Deleted == false);
                if (questionnaireResult != null)
                {
                    ADelivery.QuestionnaireResultId = questionnaireResult.Id;
                }
            }

            // Gives a comma-separated list of distinct haulier names, or an empty string.
            ADelivery.HaulierName = GetHaulierName(matJob, dc);
            // Label 1 is always "Ref1". Labels 2, 3 and 4 are loaded from the
            // MaterialExtRef1Label, MaterialExtRef2Label and MaterialExtRef3Label entries, with
            // "Ref2", "Ref3" and "Ref4" passed as their defaults.
            ADelivery.ExternalReference1Label = "Ref1";
            ADelivery.ExternalReference2Label = ZalroniaMessageHelper.LoadExternalReference(dc, ExternalDataType.MaterialExtRef1Label, "Ref2");
            ADelivery.ExternalReference3Label = ZalroniaMessageHelper.LoadExternalReference(dc, ExternalDataType.MaterialExtRef2Label, "Ref3");
            ADelivery.ExternalReference4Label = ZalroniaMessageHelper.LoadExternalReference(dc, ExternalDataType.MaterialExtRef3Label, "Ref4");
            if (matJob.MaterialOrder != null)
            {
                ADelivery.ExternalReference1Value = matJob.MaterialOrder.Reference1;
                ADelivery.ExternalReference2Value = matJob.MaterialOrder.Reference2;
                ADelivery.ExternalReference3Value = matJob.MaterialOrder.Reference3;
                ADelivery.ExternalReference4Value = matJob.MaterialOrder.Reference4;
            }

            // Only items that are neither deleted nor rebate-hidden are sent. Each is built by the
            // item helper with its parent job.
            if (matJob.MaterialJobItems != null)
            {
                foreach (var part in matJob.MaterialJobItems.Where(a => a.Deleted == false && a.RebateHidden == false))
                {
                    ADelivery.MaterialJobItemList.Add(MaterialJob_Server_ItemMessageHelper.CreateMaterialJobItemData(matJob, part, dc));
                }
            }

            return ADelivery;
        }

        /// <summary>
        /// Looks up the haulier through each non-deleted item's own MaterialJob. When HaulierRef is
        /// set, it uses the supplier with the id HaulierIdSetOnVehicleAssign. Otherwise it uses
        /// HaulierId, if that has a value.
        /// </summary>
        private static string GetHaulierName(MaterialJob job, ZalroniaDataContext dc)
        {
            string result = "";

            if (job.MaterialJobItems != null)
            {
                StringBuilder builder = new StringBuilder();
                string soFar = "";
                string delimiter = "";
                // Names already seen are kept here so each haulier appears only once, in
                // first-seen order.
                List<string> uniqueHauliers = new List<string>();

                foreach (var JobItem in job.MaterialJobItems.Where(a => a.Deleted == false))
                {
                    Supplier supplier = null;
                    if (JobItem.MaterialJob.HaulierRef != null) supplier = dc.Suppliers.FirstOrDefault(h => h.Id == JobItem.MaterialJob.HaulierIdSetOnVehicleAssign);
                    else if (JobItem.MaterialJob.HaulierId != null) supplier = dc.Suppliers.FirstOrDefault(h => h.Id == JobItem.MaterialJob.HaulierId.Value);

                    // Suppliers with a null or empty name are skipped, and an item without a
                    // supplier adds nothing.
                    if (supplier != null && supplier.Name != null && supplier.Name.Length > 0)
                    {
                        if (!uniqueHauliers.Contains(supplier.Name))
                        {
                            uniqueHauliers.Add(supplier.Name);
                            // The delimiter is empty before the first name and ", " after it.
                            // Names "X", "Y", "X" therefore produce "X, Y".
                            builder.AppendFormat("{0}{1}", delimiter, supplier.Name);
                            delimiter = ", ";
                        }
                    }
                }

                // With no items, no suppliers or no usable names, the result stays an empty
                // string.
                soFar = builder.ToString();
                if (!String.IsNullOrEmpty(soFar) && soFar.Length > 0)
                {
                    result = soFar;
                }
            }

            return result;
        }

        /// <summary>
        /// Fills the outbound addresses: the outlet is where loading happens and the order's
        /// delivery address is where unloading happens. The signature rules are set here too. Each
        /// step updates a checkpoint string, so a failure reports how far it got.
        /// </summary>
        internal static void SetOutletRelatedDataWhenTicketIsOutbound_ADelivery(MaterialJob_Server_Data ADelivery, MaterialJob MatJob, ZalroniaDataContext dc)
        {
            // Holds the last checkpoint reached, for example "...ADelivery: 3 - " plus the ticket
            // number. It stays empty if the first step throws.
            string gotToHerePoint = "";
            try
            {
                if (MatJob.Outlet != null)
                {
                    gotToHerePoint = "SetOutletRelatedDataWhenTicketIsOutbound_ADelivery: 1 - " + MatJob.TicketNo;
                    // Overwrites the ActivityCode set earlier, using an empty string when the
                    // outlet has no activity code. The 'P' weighing check has already run by this
                    // point.
                    if (MatJob.Outlet.ActivityCode != null)
                    {
                        ADelivery.ActivityCode = MatJob.Outlet.ActivityCode.Code;
                    }
                    else
                    {
                        ADelivery.ActivityCode = "";
                    }
                    gotToHerePoint = "SetOutletRelatedDataWhenTicketIsOutbound_ADelivery: 2 - " + MatJob.TicketNo;
                    ADelivery.LoadingAddressId = MatJob.Outlet.Id;
                    ADelivery.LoadingAddressCode = MatJob.Outlet.Code;
                    ADelivery.LoadingAddressLatitude = MatJob.Outlet.Latitude;
                    ADelivery.LoadingAddressLongitude = MatJob.Outlet.Longitude;

                    gotToHerePoint = "SetOutletRelatedDataWhenTicketIsOutbound_ADelivery: 3 - " + MatJob.TicketNo;
                    if (OutletHelper.IsOutletHaulage(MatJob.Outlet.Code, dc))
                    {
                        ADelivery.LoadingAddressName = MatJob.MaterialOrder.OutletOverrideAddressName;
                        ADelivery.LoadingAddress1 = MatJob.MaterialOrder.OutletOverrideAddressLine1;
                        ADelivery.LoadingAddress2 = MatJob.MaterialOrder.OutletOverrideAddressLine2;
                        ADelivery.LoadingAddress3 = MatJob.MaterialOrder.OutletOverrideAddressLine3;
                        ADelivery.LoadingAddress4 = MatJob.MaterialOrder.OutletOverrideAddressLine4;
                        ADelivery.LoadingAddressTown = "";
                        ADelivery.LoadingAddressPostCode = MatJob.MaterialOrder.OutletOverrideAddressPostcode;

                        gotToHerePoint = "SetOutletRelatedDataWhenTicketIsOutbound_ADelivery: 4 - " + MatJob.TicketNo;
                    }
                    else
                    {
                        ADelivery.LoadingAddressName = MatJob.Outlet.Name;
                        ADelivery.LoadingAddress1 = MatJob.Outlet.Address1;
                        ADelivery.LoadingAddress2 = MatJob.Outlet.Address2;
                        ADelivery.LoadingAddress3 = MatJob.Outlet.Address3;
                        ADelivery.LoadingAddress4 = "";
                        ADelivery.LoadingAddressTown = MatJob.Outlet.Town;
                        ADelivery.LoadingAddressPostCode = MatJob.Outlet.Postcode;
                        gotToHerePoint = "SetOutletRelatedDataWhenTicketIsOutbound_ADelivery: 5 - " + MatJob.TicketNo;
                    }
                    ADelivery.LoadingAddressTelephone = MatJob.Outlet.Telephone;
                }

                gotToHerePoint = "SetOutletRelatedDataWhenTicketIsOutbound_ADelivery: 6 - " + MatJob.TicketNo;
                // Without an order, every unloading field is left unset.
                if (MatJob.MaterialOrder != null)
                {
                    ADelivery.UnloadingAddressId = MatJob.MaterialOrder.AddressId;
                    ADelivery.UnloadingAddressCode = MatJob.MaterialOrder.DeliveryAddressNo;
                    ADelivery.UnloadingAddressName = MatJob.MaterialOrder.DeliveryAddressName;
                    ADelivery.UnloadingAddressLatitude = MatJob.MaterialOrder.Latitude;
                    ADelivery.UnloadingAddressLongitude = MatJob.MaterialOrder.Longitude;
                    ADelivery.UnloadingAddress1 = MatJob.MaterialOrder.DeliveryAddressLine1;
                    ADelivery.UnloadingAddress2 = MatJob.MaterialOrder.DeliveryAddressLine2;
                    ADelivery.UnloadingAddress3 = MatJob.MaterialOrder.DeliveryAddressLine3;
                    ADelivery.UnloadingAddress4 = MatJob.MaterialOrder.DeliveryAddressLine4;
                    ADelivery.UnloadingAddressPostCode = MatJob.MaterialOrder.DeliveryAddressPostcode;

                    ADelivery.UnloadingAddressTelephone = MatJob.MaterialOrder.ContactTel;

                    // The contact name joins first name and surname with one space, so an empty
                    // surname leaves a trailing space.
                    ADelivery.UnloadingAddressContactName = MatJob.MaterialOrder.ContactName + " " + MatJob.MaterialOrder.ContactSurname;

                    // Access times are copied only when set; otherwise they keep their defaults.
                    if (MatJob.MaterialOrder.FromAddressAccessTime != null)
                    {
                        ADelivery.UnloadingAddressAccessTimeFrom = MatJob.MaterialOrder.FromAddressAccessTime.Value;
                    }
                    if (MatJob.MaterialOrder.ToAddressAccessTime != null)
                    {
                        ADelivery.UnloadingAddressAccessTimeTo = MatJob.MaterialOrder.ToAddressAccessTime.Value;
                    }
                }

                gotToHerePoint = "SetOutletRelatedDataWhenTicketIsOutbound_ADelivery: 7 - " + MatJob.TicketNo;
                // Loading signatures are required only for merchant jobs, but unloading signatures
                // are always required.
                if (MatJob.IsMerchant)
                {
                    ADelivery.OnLoadingRequireDriverSignature = true;
                    ADelivery.OnLoadingRequiredSiteSignature = true;
                }
                else
                {
                    ADelivery.OnLoadingRequireDriverSignature = false;
                    ADelivery.OnLoadingRequiredSiteSignature = false;
                }

                gotToHerePoint = "SetOutletRelatedDataWhenTicketIsOutbound_ADelivery: 8 - " + MatJob.TicketNo;
                ADelivery.OnUnloadingRequireDriverSignature = true;
                ADelivery.OnUnLoadingRequiredSiteSignature = true;

                gotToHerePoint = "SetOutletRelatedDataWhenTicketIsOutbound_ADelivery: 9 - " + MatJob.TicketNo;
            }
            catch(Exception ex)
            {
                // The message always starts with "gotToHerePoint=", which is what the caller
                // matches on to rethrow without wrapping. The original exception is kept as the
                // inner exception.
                throw new Exception("gotToHerePoint="+ gotToHerePoint, ex);
            }
        }

        /// <summary>
        /// Fills the inbound addresses: the order's delivery address is where loading happens and
        /// the outlet is where unloading happens. It uses the same checkpoint-and-wrap scheme as
        /// the outbound helper.
        /// </summary>
        internal static void SetOutletRelatedDataWhenTicketIsInbound_ACollection(MaterialJob_Server_Data ACollection, MaterialJob MatJob, ZalroniaDataContext dc)
        {
            string gotToHerePoint = "";
            try
            {
                if (MatJob.MaterialOrder != null)
                {
                    gotToHerePoint = "SetOutletRelatedDataWhenTicketIsInbound_ACollection: 1 - " + MatJob.TicketNo;
                    // The address is looked up from the order's delivery address number and read
                    // again in the next test.
                    Address addressFromAddressNo = AddressHelper.GetAddressFromAddressNo(MatJob.MaterialOrder.DeliveryAddressNo, dc);
                    // The id from the address lookup replaces the order's AddressId only when the
                    // order has an AddressId and the two differ. Otherwise the order's AddressId
                    // is sent, which may be null.
                    if (MatJob.MaterialOrder.AddressId != null && addressFromAddressNo.Id != MatJob.MaterialOrder.AddressId)
                    {
                        ACollection.LoadingAddressId = addressFromAddressNo.Id;
                    }
                    else
                    {
                        ACollection.LoadingAddressId = MatJob.MaterialOrder.AddressId;
                    }
                    gotToHerePoint = "SetOutletRelatedDataWhenTicketIsInbound_ACollection: 2 - " + MatJob.TicketNo;
                    ACollection.LoadingAddressCode = MatJob.MaterialOrder.DeliveryAddressNo;
                    ACollection.LoadingAddressName = MatJob.MaterialOrder.DeliveryAddressName;
                    ACollection.LoadingAddressLatitude = MatJob.MaterialOrder.Latitude;
                    ACollection.LoadingAddressLongitude = MatJob.MaterialOrder.Longitude;
                    ACollection.LoadingAddress1 = MatJob.MaterialOrder.DeliveryAddressLine1;
                    ACollection.LoadingAddress2 = MatJob.MaterialOrder.DeliveryAddressLine2;
                    ACollection.LoadingAddress3 = MatJob.MaterialOrder.DeliveryAddressLine3;
                    ACollection.LoadingAddress4 = MatJob.MaterialOrder.DeliveryAddressLine4;
                    ACollection.LoadingAddressPostCode = MatJob.MaterialOrder.DeliveryAddressPostcode;
                    ACollection.LoadingAddressTelephone = MatJob.MaterialOrder.ContactTel;
                    ACollection.LoadingAddressContactName = MatJob.MaterialOrder.ContactName + " " + MatJob.MaterialOrder.ContactSurname;
                    if (MatJob.MaterialOrder.FromAddressAccessTime != null)
                    {
                        ACollection.LoadingAddressAccessTimeFrom = MatJob.MaterialOrder.FromAddressAccessTime.Value;
                    }
                    if (MatJob.MaterialOrder.ToAddressAccessTime != null)
                    {
                        ACollection.LoadingAddressAccessTimeTo = MatJob.MaterialOrder.ToAddressAccessTime.Value;
                    }
                    gotToHerePoint = "SetOutletRelatedDataWhenTicketIsInbound_ACollection: 3 - " + MatJob.TicketNo;
                }

                // Without an outlet, the unloading address and activity code are left as set
                // earlier.
                gotToHerePoint = "SetOutletRelatedDataWhenTicketIsInbound_ACollection: 4 - " + MatJob.TicketNo;
                if (MatJob.Outlet != null)
                {
                    if (MatJob.Outlet.ActivityCode != null)
                    {
                        ACollection.ActivityCode = MatJob.Outlet.ActivityCode.Code;
                    }
                    else
                    {
                        ACollection.ActivityCode = "";
                    }
                    gotToHerePoint = "SetOutletRelatedDataWhenTicketIsInbound_ACollection: 5 - " + MatJob.TicketNo;

                    ACollection.UnloadingAddressId = MatJob.Outlet.Id;
                    ACollection.UnloadingAddressCode = MatJob.Outlet.Code;
                    ACollection.UnloadingAddressLatitude = MatJob.Outlet.Latitude;
                    ACollection.UnloadingAddressLongitude = MatJob.Outlet.Longitude;
                    gotToHerePoint = "SetOutletRelatedDataWhenTicketIsInbound_ACollection: 6 - " + MatJob.TicketNo;

                    if (OutletHelper.IsOutletHaulage(MatJob.Outlet.Code, dc))
                    {
                        ACollection.UnloadingAddressName = MatJob.MaterialOrder.OutletOverrideAddressName;
                        ACollection.UnloadingAddress1 = MatJob.MaterialOrder.OutletOverrideAddressLine1;
                        ACollection.UnloadingAddress2 = MatJob.MaterialOrder.OutletOverrideAddressLine2;
                        ACollection.UnloadingAddress3 = MatJob.MaterialOrder.OutletOverrideAddressLine3;
                        ACollection.UnloadingAddress4 = MatJob.MaterialOrder.OutletOverrideAddressLine4;
                        ACollection.UnloadingAddressPostCode = MatJob.MaterialOrder.OutletOverrideAddressPostcode;
                        gotToHerePoint = "SetOutletRelatedDataWhenTicketIsInbound_ACollection: 7 - " + MatJob.TicketNo;
                    }
                    else
                    {
                        ACollection.UnloadingAddressName = MatJob.Outlet.Name;
                        ACollection.UnloadingAddress1 = MatJob.Outlet.Address1;
                        ACollection.UnloadingAddress2 = MatJob.Outlet.Address2;
                        ACollection.UnloadingAddress3 = MatJob.Outlet.Address3;
                        ACollection.UnloadingAddress4 = "";
                        ACollection.UnloadingAddressPostCode = MatJob.Outlet.Postcode;
                        gotToHerePoint = "SetOutletRelatedDataWhenTicketIsInbound_ACollection: 7 - " + MatJob.TicketNo;
                    }
                    ACollection.UnloadingAddressTelephone = MatJob.Outlet.Telephone;

                    // The unloading contact name is always blank for inbound jobs.
                    ACollection.UnloadingAddressContactName = "";
                }

                gotToHerePoint = "SetOutletRelatedDataWhenTicketIsInbound_ACollection: 8 - " + MatJob.TicketNo;
                // Loading signatures are always required inbound. Unloading signatures are
                // required only when no weighbridge is needed on delivery.
                ACollection.OnLoadingRequireDriverSignature = true;
                ACollection.OnLoadingRequiredSiteSignature = true;
                if (MatJob.WeighbridgeRequired_OnDeliverMaterial)
                {
                    ACollection.OnUnloadingRequireDriverSignature = false;
                    ACollection.OnUnLoadingRequiredSiteSignature = false;
                }
                else
                {
                    ACollection.OnUnloadingRequireDriverSignature = true;
                    ACollection.OnUnLoadingRequiredSiteSignature = true;
                }

                gotToHerePoint = "SetOutletRelatedDataWhenTicketIsInbound_ACollection: 9 - " + MatJob.TicketNo;
            }
            catch(Exception ex)
            {
                // Same wrapping as the outbound helper, so the caller passes these failures on
                // without adding the job's XML.
                throw new Exception("gotToHerePoint="+ gotToHerePoint, ex);
            }
        }
    }
}
