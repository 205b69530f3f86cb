/*
 * Inbound message reporting that a material job has been loaded. It carries the loaded items,
 * payments, signatures, notes, feedback, GPS position, handheld price totals and loading times.
 * PopulateMissing_MetaData_ThenSetIZalroniaInboundMessageOutcome first builds a
 * MetaData_MessageProperty from the message's own fields. It then calls
 * SetIZalroniaInboundMessageOutcome, which loads the material base for MaterialJobId through the
 * data context and writes an OutcomeDescription chosen by the job's traffic direction. Both paths
 * need MaterialJobId to have a value.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Zalronia.Core;
using Zalronia.Core.External;
using Zalronia.DataBase;
using FenbeNia.Messaging.Shared;

namespace FenbeNia.Messaging.ZalroniaLive.MaterialJobs
{
    public class Zalronia_ZalroniaLiveMaterialJob_Mobile_Loaded : InboundMessageBase_Materials
    {
        /// <summary>
        /// Starts both collections empty so callers can add to them without a null check;
        /// LoadingExceptions is not initialised and stays null until set.
        /// </summary>
        public Zalronia_ZalroniaLiveMaterialJob_Mobile_Loaded()
            : base()
        {
            Payments = new List<PaymentData>();
            MaterialJobItems = new MaterialJob_Mobile_ItemLoadedList();
        }

        public MaterialJob_Mobile_ItemLoadedList MaterialJobItems { get; set; }
        public List<PaymentData> Payments { get; set; }
        public JobExceptionList LoadingExceptions { get; set; }

        public Int64? MaterialJobId { get; set; }
        public string TicketNumber { get; set; }
        public Int64? TransactionId { get; set; }

        public byte[] LoadingContactSignature { get; set; }
        public string LoadingContactSignatureName { get; set; }

        public string LoadingNotes { get; set; }

        public string QuestionResultGUID { get; set; }
        public double? ContactFeedbackStarsCount { get; set; }

        public string DeviceIdentifier { get; set; }
        public string VehicleRegistration { get; set; }
        public double? DriverFeedbackStarRating { get; set; }

        public string DriverActualName { get; set; }

        public decimal? GPSLatitude { get; set; }
        public decimal? GPSLongitude { get; set; }

        public bool HandheldCalcPrices { get; set; }
        public decimal? HandheldCalcVAT { get; set; }
        public decimal? HandheldCalcNett { get; set; }
        public decimal? HandheldCalcTotal { get; set; }

        public string LoadingAdditionalReferences { get; set; }
        public byte[] LoadingDriverSignature { get; set; }

        public bool ParkingTicketReceived { get; set; }
        public decimal ParkingTicketValue { get; set; }

        public DateTime? TimeOnLoadingSite { get; set; }
        public DateTime? TimeOnRouteToUnloading { get; set; }

        public bool WaitingTimeChargeNotified { get; set; }
        public string PrintOut { get; set; }
        public DateTime? TimeLoadingStarted { get; set; }
        public string LoadingAdditionalJobReference { get; set; }

        /// <summary>
        /// Fixed per instance as the enum member's name, so every Loaded message reports the
        /// OnRouteToDeliver handheld status.
        /// </summary>
        public readonly string StatusMobile =
            External.ExternalMaterialJobHelper.MaterialHandHeldStatuses.OnRouteToDeliver.ToString();

        public override void SetIZalroniaInboundMessageOutcome(ZalroniaDataContext dc)
        {
            // MaterialJobId.Value throws InvalidOperationException when the id is null.
            // SetMaterialBase runs before the switch below reads materialJob.
            SetMaterialBase(MaterialJobId.Value, dc);

            // Only Inbound gets its own wording. Outbound and any other direction share the
            // "heading for the customer" text.
            switch(materialJob.TrafficDirection)
            {
                case TrafficDirection.Inbound:
                    {
                        // With no TimeOnRouteToUnloading, nothing is assigned and
                        // OutcomeDescription keeps its earlier value. For example, ticket T100 and
                        // vehicle AB12 give "Material Job T100 status updated to ON ROUTE TO
                        // UNLOAD<br />AB12 has left the customer's site. dId '…'".
                        if (TimeOnRouteToUnloading.HasValue)
                        {
                            // The dId part is whatever
                            // MobileDeviceHelper.GetDeviceIdentifierLast4Chars returns for
                            // DeviceIdentifier.
                            OutcomeDescription = String.Format("Material Job {0} status updated to "
                                + "ON ROUTE TO UNLOAD<br />"
                                + "{1} has left the customer's site. dId '{2}'",
                                TicketNumber,
                                VehicleRegistration,
                                MobileDeviceHelper.GetDeviceIdentifierLast4Chars(DeviceIdentifier));
                        }
                        else
                        {

                        }
                        break;
                    }
                case TrafficDirection.Outbound:
                // The default label shares this block, so unknown directions never skip setting a
                // description.
                default:
                    {
                        if (TimeOnRouteToUnloading.HasValue)
                        {
                            OutcomeDescription = String.Format("Material Job {0} status updated to "
                                + "ON ROUTE TO UNLOAD<br />"
                                + "{1} heading for the customer dId '{2}'",
                                TicketNumber,
                                VehicleRegistration,
                                MobileDeviceHelper.GetDeviceIdentifierLast4Chars(DeviceIdentifier));
                        }
                        else
                        {

                        }
                        break;
                    }
            }
        }

        public override void PopulateMissing_MetaData_ThenSetIZalroniaInboundMessageOutcome(ZalroniaDataContext dc)
        {
            // Fields the message does not carry, such as driver and vehicle ids, are set to null
            // explicitly.
            MetaData_MessageProperty _MetaData_MessageProperty = new MetaData_MessageProperty();

            // The creation time is taken from TimeOnRouteToUnloading, so it is null when that time
            // is absent.
            _MetaData_MessageProperty.Created = this.TimeOnRouteToUnloading;
            _MetaData_MessageProperty.VehicleScheduleId = null;
            _MetaData_MessageProperty.VehicleRegistration = VehicleRegistration;
            _MetaData_MessageProperty.VehicleId = null;
            _MetaData_MessageProperty.DriverName = null;
            _MetaData_MessageProperty.DriverId = null;
            _MetaData_MessageProperty.LoggedIn = null;
            _MetaData_MessageProperty.AdditionalData = null;
            _MetaData_MessageProperty.TicketId = MaterialJobId.ToString();
            _MetaData_MessageProperty.TicketNumber = TicketNumber;
            // The enum is cast to int and formatted with "d", giving its numeric value as decimal
            // digits rather than the member name.
            _MetaData_MessageProperty.TicketTypeId = ((int)MobileApplicationType.MaterialJob).ToString("d");
            _MetaData_MessageProperty.CurrentLoggedInTypeId = null;

            // MetaData is assigned before the outcome call below, so it is already in place when
            // that method runs.
            MetaData = _MetaData_MessageProperty;

            SetIZalroniaInboundMessageOutcome(dc);
        }
    }
}
