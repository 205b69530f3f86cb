/*
 * Carries a handheld report that a material job has been unloaded and completed, including
 * signatures, payments, unloaded items, exceptions, times and handheld-calculated prices. The
 * read-only StatusMobile is always the name of the Complete member.
 * PopulateMissing_MetaData_ThenSetIZalroniaInboundMessageOutcome fills MetaData from the report
 * and then calls SetIZalroniaInboundMessageOutcome. That method loads the material base by
 * MaterialJobId and words the outcome by the job's traffic direction.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Core = Zalronia.Core;
using DataBase = Zalronia.DataBase;
using FenbeNia.External;

using FenbeNia.Messaging.Shared;

namespace FenbeNia.Messaging.ZalroniaLive.MaterialJobs
{
    public class Zalronia_ZalroniaLiveMaterialJob_Mobile_Unloaded : InboundMessageBase_Materials
    {
        public long? MaterialJobId { get; set; }
        public string TicketNumber { get; set; }
        public long? TransactionId { get; set; }
        // Signatures
        public byte[] UnloadingContactSignature { get; set; }
        public string UnloadingContactSignatureName { get; set; }
        // Notes/( Reference details )
        public string UnloadingNotes { get; set; }
        // Payment Information
        public List<PaymentData> Payments { get; set; }

        // Questions/Survey
        public string QuestionResultGUID { get; set; }
        public Double? ContactFeedbackStarsCount { get; set; }

        public string DeviceIdentifier { get; set; }
        public string VehicleRegistration { get; set; }
        public Double? DriverFeedbackStarRating { get; set; }
        public string DriverActualName { get; set; }
        public decimal? GPSLatitude { get; set; }
        public decimal? GPSLongitude { get; set; }
        public Boolean HandheldCalcPrices { get; set; }
        public decimal? HandheldCalcVAT { get; set; }
        public decimal? HandheldCalcNett { get; set; }
        public decimal? HandheldCalcTotal { get; set; }
        public string UnloadingAdditionalReferences { get; set; }

        public byte[] UnloadingDriverSignature { get; set; }

        public bool ParkingTicketReceived { get; set; }
        public decimal ParkingTicketValue { get; set; }
        public DateTime? TimeOnUnloadingSite { get; set; }
        public DateTime? TimeUnloadingCompleted { get; set; }
        /// <summary>
        /// This is an alias that reads and writes TimeUnloadingCompleted. A value set under either
        /// name therefore lands in the same field, and it becomes MetaData.Created.
        /// </summary>
        public DateTime? TimeOnUnloadingComplete
        {
            get { return TimeUnloadingCompleted; }
            set { TimeUnloadingCompleted = value; }
        }
        public MaterialJob_Mobile_ItemUnloadedList MaterialJobItems { get; set; }
        public bool WaitingTimeChargeNotified { get; set; }
        public FenbeNia.Messaging.Shared.JobExceptionList UnloadingExceptions { get; set; }
        // Status
        public readonly string StatusMobile = ExternalMaterialJobHelper.MaterialHandHeldStatuses.Complete.ToString();
        public string PrintOut { get; set; }

        public DateTime? TimeUnloadingStarted { get; set; }
        public string UnloadingAdditionalJobReference { get; set; }

        /// <summary>
        /// The constructor starts both collections empty instead of null. Code that adds to
        /// Payments or MaterialJobItems on a freshly built message needs no null check.
        /// </summary>
        public Zalronia_ZalroniaLiveMaterialJob_Mobile_Unloaded()
            : base()
        {
            Payments = new List<PaymentData>();
            MaterialJobItems = new MaterialJob_Mobile_ItemUnloadedList();
        }

        public override void SetIZalroniaInboundMessageOutcome(DataBase.ZalroniaDataContext dc)
        {
            // MaterialJobId must be set. Reading .Value on an empty nullable throws
            // InvalidOperationException before any description is written.
            SetMaterialBase(MaterialJobId.Value, dc);
            // The switch reads the inherited materialJob after SetMaterialBase has been called
            // with the job id. Only Inbound and Outbound write a description, so any other
            // direction leaves OutcomeDescription unchanged.
            switch(materialJob.TrafficDirection)
            {
                case Core.External.TrafficDirection.Inbound:
                    // Only inbound completions add the note about unloading on the customer's
                    // site. Both texts end with the last four characters of the device identifier.
                    OutcomeDescription = string.Format("Material Job {0}  status updated to COMPLETED.<br />(After unloading on the customer's site)<br />On vehicle {1}<br />By driver {2}<br />Via Mobile dId {3}", TicketNumber, VehicleRegistration, DriverActualName, MobileDeviceHelper.GetDeviceIdentifierLast4Chars(DeviceIdentifier));
                    break;
                case Core.External.TrafficDirection.Outbound:
                    OutcomeDescription = string.Format("Material Job {0}  status updated to COMPLETED.<br />On vehicle {1}<br />By driver {2}<br />Via Mobile dId {3}", TicketNumber, VehicleRegistration, DriverActualName, MobileDeviceHelper.GetDeviceIdentifierLast4Chars(DeviceIdentifier));
                    break;
            }
        }

        public override void PopulateMissing_MetaData_ThenSetIZalroniaInboundMessageOutcome(DataBase.ZalroniaDataContext dc)
        {
            // TicketId also reads MaterialJobId.Value, so a missing id throws here, before
            // MetaData is assigned and before the outcome step runs.
            MetaData = new MetaData_MessageProperty
            {
                Created = TimeUnloadingCompleted,
                VehicleScheduleId = null,
                VehicleRegistration = VehicleRegistration,
                VehicleId = null,
                DriverName = DriverActualName,
                DriverId = null,
                LoggedIn = null,
                AdditionalData = null,
                TicketId = MaterialJobId.Value.ToString(),
                TicketNumber = TicketNumber,
                TicketTypeId = ((int)Zalronia.Core.MobileApplicationType.ZalroNiaMateialsHandHeld).ToString("d"),
                CurrentLoggedInTypeId = null
            };
            // The outcome is computed only after MetaData is in place. An unhandled traffic
            // direction leaves MetaData filled but the description unchanged.
            SetIZalroniaInboundMessageOutcome(dc);
        }
    }
}
