/*
 * Handles a handheld status update for a material job and turns it into an HTML outcome
 * description. SetIZalroniaInboundMessageOutcome loads the material base by HostId. It then reads
 * the TrafficDirection of the job whose ticket number matches TicketNo. The status string and that
 * direction together choose the wording. StatusMobileAsEnum parses the raw status string and falls
 * back to Unknown. PopulateMissing_MetaData_ThenSetIZalroniaInboundMessageOutcome logs a start
 * entry, fills MetaData keyed by HostId, computes the outcome and then logs an end entry.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using DataBase = Zalronia.DataBase;
using FenbeNia.External;
using Zalronia.Core;
using Core = Zalronia.Core;

namespace FenbeNia.Messaging.ZalroniaLive.MaterialJobs
{
    public class Zalronia_ZalroniaLiveMaterialJob_Mobile_SaveStatusData : InboundMessageBase_Materials
    {
        public int Id { 
            get; 
            set; 
        }
        public string DeviceIdentifier { get; set; }
        public string TicketNo { get; set; }
        public long? TransactionId { get; set; }
        public long HostId { get; set; }
        public DateTime Timestamp { get; set; }
        public DateTime StatusUpdatedTimestamp { get; set; }
        public DateTime? TimeJobSelect { get; set; }
        public Guid? MaterialJobGUID { get; set; }
        public string VehicleRegistration { get; set; }
        public string DriverActual { get; set; }
        public double? GPSLatitude { get; set; }
        public double? GPSLongitude { get; set; }
        public string StatusMobile { get; set; }
        public bool MobileReceived { get; set; }

        /// <summary>
        /// XmlIgnore keeps this derived value out of XML serialization, so only the raw
        /// StatusMobile string is written and read.
        /// </summary>
        [XmlIgnore]
        public ExternalMaterialJobHelper.MaterialHandHeldStatuses StatusMobileAsEnum 
        {
            get 
            {
                ExternalMaterialJobHelper.MaterialHandHeldStatuses material_status;
                // The parse is case-sensitive. A null or unrecognised string yields Unknown. A
                // numeric string such as "3" succeeds even when no member has that value.
                if(Enum.TryParse(StatusMobile, out material_status)==false)
                {
                    material_status = ExternalMaterialJobHelper.MaterialHandHeldStatuses.Unknown;
                }
                return material_status;
            }
        }


        /// <summary>
        /// The job lookup takes the first row with a non-null TicketNo that equals TicketNo exactly
        /// and is not flagged Deleted. Only TrafficDirection is projected. If no row matches, or
        /// StatusMobile does not parse, the generic message at the end is used instead of the
        /// switch.
        /// </summary>
        public override void SetIZalroniaInboundMessageOutcome(DataBase.ZalroniaDataContext dc)
        {
            // Get the material
            SetMaterialBase(HostId, dc);

            // Get the Material JOB
            var mj_AsTraffic = dc.MaterialJobs.Where(mj => mj.TicketNo != null && mj.TicketNo.CompareTo(TicketNo) == 0 && mj.Deleted != true).Select(mj => new
            {
                TrafficDirection = mj.TrafficDirection
            }).FirstOrDefault();
            // Generate the OutcomeDescription
            ExternalMaterialJobHelper.MaterialHandHeldStatuses material_status;
            // Check if the handheld status is valid.
            if (mj_AsTraffic != null && Enum.TryParse(StatusMobile, out material_status))
            {
                // The guard above has already parsed StatusMobile successfully, so this gives the
                // same value as material_status. Unknown arrives here only when the string
                // literally names it, and it then falls to the default case.
                ExternalMaterialJobHelper.MaterialHandHeldStatuses material_status_mobile = StatusMobileAsEnum;
                switch (material_status_mobile)
                {
                    // These four statuses write nothing, so OutcomeDescription keeps whatever
                    // value it had before this call.
                    case ExternalMaterialJobHelper.MaterialHandHeldStatuses.New:
                    case ExternalMaterialJobHelper.MaterialHandHeldStatuses.Cancelled:
                    case ExternalMaterialJobHelper.MaterialHandHeldStatuses.OnHold:
                    case ExternalMaterialJobHelper.MaterialHandHeldStatuses.Deleted:
                        break;
                    // Completion wording depends on direction. Inbound jobs mention unloading on
                    // the customer's site, and every other direction uses the second text.
                    case ExternalMaterialJobHelper.MaterialHandHeldStatuses.Complete:                    
                        if (mj_AsTraffic.TrafficDirection == Core.External.TrafficDirection.Inbound)
                        {
                            OutcomeDescription = string.Format("Material Job {0} COMPLETED Via Mobile, dId {1}.<br />(After unloading on the customer's site)<br />Vehicle {1}<br />Driver {2}", TicketNo, VehicleRegistration, DriverActual, MobileDeviceHelper.GetDeviceIdentifierLast4Chars(DeviceIdentifier));
                        }
                        else
                        {
                            OutcomeDescription = string.Format("Material Job  {0} COMPLETED  Via Mobile, dId {1}.<br />(After unloading at {3})<br />Vehicle {1}<br />Driver {2} ", TicketNo, VehicleRegistration, DriverActual, MobileDeviceHelper.GetDeviceIdentifierLast4Chars(DeviceIdentifier));
                        }
                        break;
                    // OnCollectSite is reported as LOADING. The customer's-site note appears for
                    // non-inbound jobs, the opposite of OnDeliverSite below.
                    case ExternalMaterialJobHelper.MaterialHandHeldStatuses.OnCollectSite:
                        if (mj_AsTraffic.TrafficDirection == Core.External.TrafficDirection.Inbound)
                        {
                            OutcomeDescription = string.Format("Material Job  {0} status updated to LOADING Via Mobile, dId '{1}'.<br />Vehicle {2}<br />Driver {3}", TicketNo, MobileDeviceHelper.GetDeviceIdentifierLast4Chars(DeviceIdentifier), VehicleRegistration, DriverActual);
                        }
                        else
                        {
                            OutcomeDescription = string.Format("Material Job {0} status updated to LOADING  Via Mobile, dId '{1}'.<br />(Loading on the customer's site)<br />Vehicle {2}<br />Driver {3}", TicketNo, MobileDeviceHelper.GetDeviceIdentifierLast4Chars(DeviceIdentifier), VehicleRegistration, DriverActual);
                        }
                        break;
                    // For arrival at the delivery site, only inbound jobs add the note about
                    // unloading on the customer's site.
                    case ExternalMaterialJobHelper.MaterialHandHeldStatuses.OnDeliverSite:
                        if (mj_AsTraffic.TrafficDirection == Core.External.TrafficDirection.Inbound)
                        {
                            OutcomeDescription = string.Format("Material Job  {0} status updated to AT UNLOADING SITE  Via Mobile, dId '{1}'.<br />(Unloading on the customer's site)<br />Vehicle {2}<br />Driver {3}", TicketNo, MobileDeviceHelper.GetDeviceIdentifierLast4Chars(DeviceIdentifier), VehicleRegistration, DriverActual);
                        }
                        else
                        {
                            OutcomeDescription = string.Format("Material Job  {0} status updated to AT UNLOADING SITE Via Mobile, dId '{1}'.<br />Vehicle {2}<br />Driver {3}", TicketNo, MobileDeviceHelper.GetDeviceIdentifierLast4Chars(DeviceIdentifier), VehicleRegistration, DriverActual);
                        }
                        break;
                    // Both directions say ON ROUTE TO LOADING. Only non-inbound jobs add that the
                    // vehicle is heading for the customer's site.
                    case ExternalMaterialJobHelper.MaterialHandHeldStatuses.OnRouteToCollect:
                        if (mj_AsTraffic.TrafficDirection == Core.External.TrafficDirection.Inbound)
                        {
                            OutcomeDescription = string.Format("Material Job  {0} status updated to ON ROUTE TO LOADING Via Mobile, dId '{1}'.<br />Vehicle {2}<br />Driver {3}", TicketNo, MobileDeviceHelper.GetDeviceIdentifierLast4Chars(DeviceIdentifier), VehicleRegistration, DriverActual);
                        }
                        else
                        {
                            OutcomeDescription = string.Format("Material Job  {0} status updated to ON ROUTE TO LOADING Via Mobile, dId '{1}'.<br />(Now heading for the customer's site)<br />Vehicle {2}<br />Driver {3}", TicketNo, MobileDeviceHelper.GetDeviceIdentifierLast4Chars(DeviceIdentifier), VehicleRegistration, DriverActual);
                        }
                        break;
                    // Inbound jobs are heading for the customer's site, while other directions
                    // have left it.
                    case ExternalMaterialJobHelper.MaterialHandHeldStatuses.OnRouteToDeliver:
                        if (mj_AsTraffic.TrafficDirection == Core.External.TrafficDirection.Inbound)
                        {
                            OutcomeDescription = string.Format("Material Job  {0} status updated to ON ROUTE Via Mobile, dId '{1}'.<br />(Now heading for the customer's site)<br />Vehicle {2}<br />Driver {3}", TicketNo, MobileDeviceHelper.GetDeviceIdentifierLast4Chars(DeviceIdentifier), VehicleRegistration, DriverActual);
                        }
                        else
                        {
                            OutcomeDescription = string.Format("Material Job {0} status updated to ON ROUTE Via Mobile, dId '{1}'.<br />Left the customer's site<br />Vehicle {2}<br />Driver {3}",TicketNo, MobileDeviceHelper.GetDeviceIdentifierLast4Chars(DeviceIdentifier), VehicleRegistration, DriverActual);
                        }
                        break;
                    // Any other parsed member is printed by name in upper case, for example
                    // Unknown becomes "UNKNOWN".
                    default:
                        OutcomeDescription = string.Format("Material Job {0} status updated to {1} Via Mobile, dId '{2}'.<br />Vehicle {3}<br />Driver {4}", TicketNo, material_status.ToString().ToUpper(), MobileDeviceHelper.GetDeviceIdentifierLast4Chars(DeviceIdentifier), VehicleRegistration, DriverActual);
                        break;
                }
            }
            else
            {
                // This path needs no job row. It echoes StatusMobile exactly as received, so an
                // unparseable value appears verbatim.
                OutcomeDescription = string.Format("Material Job {0} status updated to {1} Via Mobile, dId '{2}'.<br />Vehicle {3}<br />Driver {4}", TicketNo, StatusMobile, MobileDeviceHelper.GetDeviceIdentifierLast4Chars(DeviceIdentifier), VehicleRegistration, DriverActual);
            }
        }

        public override void PopulateMissing_MetaData_ThenSetIZalroniaInboundMessageOutcome(DataBase.ZalroniaDataContext dc)
        {
            // The log entry carries HostId as text and the driver name, so the start and end
            // entries can be paired for one job.
            LoggedDataHelper.Log(LogAction.Info, "PopulateMissing_MetaData_ThenSetIZalroniaInboundMessageOutcome start", null, null, HostId.ToString(), LogType.External, DriverActual, dc);
            // Created takes the non-nullable Timestamp, and TicketId is HostId rather than a job
            // id from the message.
            MetaData = new MetaData_MessageProperty
            {
                Created = Timestamp,
                VehicleScheduleId = null,
                VehicleRegistration = VehicleRegistration,
                VehicleId = null,
                DriverName = DriverActual,
                DriverId = null,
                LoggedIn = null,
                AdditionalData = null,
                TicketId = HostId.ToString(),
                TicketNumber = TicketNo,
                TicketTypeId = ((int)MobileApplicationType.ZalroNiaMateialsHandHeld).ToString("d"),
                CurrentLoggedInTypeId = null
            };
            // MetaData is assigned before the outcome so it is present even if the outcome step
            // throws. The end log entry is skipped in that case.
            SetIZalroniaInboundMessageOutcome(dc);
            LoggedDataHelper.Log(LogAction.Info, "PopulateMissing_MetaData_ThenSetIZalroniaInboundMessageOutcome end", null, null, HostId.ToString(), LogType.External, DriverActual, dc);
        }
    }
}
