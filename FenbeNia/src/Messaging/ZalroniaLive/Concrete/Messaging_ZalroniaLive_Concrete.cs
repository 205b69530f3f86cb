/*
 * Defines the message shapes for concrete jobs: job details, site address, extra items and a
 * server status update. Each is a plain property holder except the mobile complete-job message,
 * which inherits from InboundMessageBase_Concrete and builds its own outcome. For that message,
 * PopulateMissing_MetaData_ThenSetIZalroniaInboundMessageOutcome replaces MetaData from the
 * message's own fields and then calls SetIZalroniaInboundMessageOutcome. That method calls
 * SetConcreteBase and then writes OutcomeDescription, so both paths fail when DateTimeComplete is
 * null.
 */
using System;
using System.Collections.Generic;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia.Messaging.ZalroniaLive.Concrete
{
    /// <summary>
    /// Job details as plain settable properties. Only VehicleScheduleId and the two DateTime
    /// properties can be null. Readings such as slump and cement content are held as text and are
    /// not parsed here.
    /// </summary>
    public class ConcreteJob
    {
        public long? VehicleScheduleId { get; set; }
        public string Guid { get; set; }
        public string TicketNo { get; set; }
        public int SortOrder { get; set; }
        public DateTime? ScheduledDeliveryDateTime { get; set; }
        public string VehicleRegistration { get; set; }
        public string ProductDescription { get; set; }
        public string BatchCode { get; set; }
        public string MixDescription { get; set; }
        public string Admixtures { get; set; }
        public string AggregateType { get; set; }
        public string AggregateSize { get; set; }
        public string CementType { get; set; }
        public string CementContent { get; set; }
        public string SlumpClass { get; set; }
        public string Slump { get; set; }
        public string CustomerCementContent { get; set; }
        public string Grade { get; set; }
        public string MixType { get; set; }
        public string WaterCementRatio { get; set; }
        public string AuthorisedWater { get; set; }
        public string UnitCode { get; set; }
        public string UnitDescription { get; set; }
        /// <summary>
        /// The quantities are decimals, not text, so they default to 0 when a sender leaves them
        /// out.
        /// </summary>
        public decimal QuantityOrdered { get; set; }
        public decimal QuantityDeliveredSoFar { get; set; }
        public decimal QuantityDeliveredSoFarToday { get; set; }
        public decimal QuantityThisLoad { get; set; }
        public string HaulierName { get; set; }
        public string OurOrderNo { get; set; }
        public string CustomerOrderNo { get; set; }
        public string OutletName { get; set; }
        public string OutletCode { get; set; }
        public string ZoneName { get; set; }
        public string TicketNotes { get; set; }
        public string UsingMixerVehicle { get; set; }
        /// <summary>
        /// These ints and the bools below have no null state: a missing value reads as 0 or false.
        /// </summary>
        public int QuestionnaireId { get; set; }
        public int QuestionnaireResultId { get; set; }
        public string ShortNotes { get; set; }
        public string PlantLoadTime { get; set; }
        public bool PlantTemperatureUnderThreshold { get; set; }
        public bool CashSale { get; set; }
        public decimal PriceNett { get; set; }
        public decimal PriceVAT { get; set; }
        public decimal PriceTotal { get; set; }
        public string PlantCode { get; set; }
        public string PlantName { get; set; }
        public DateTime? PlantAssignmentTime { get; set; }
    }

    /// <summary>
    /// The access window times are plain strings, and nothing here checks them as times or checks
    /// their order.
    /// </summary>
    public class ConcreteJobAddress
    {
        public string Guid { get; set; }
        public string ContactName { get; set; }
        public string ContactNumber { get; set; }
        public string AccountName { get; set; }
        public string AccountPhoneNumber { get; set; }
        public int SiteAddressId { get; set; }
        public string SiteAddressNo { get; set; }
        public string SiteAddressName { get; set; }
        public string SiteAddressLine1 { get; set; }
        public string SiteAddressLine2 { get; set; }
        public string SiteAddressLine3 { get; set; }
        public string SiteAddressTown { get; set; }
        public string SiteAddressPostCode { get; set; }
        public string SiteAddressAccessTimeFrom { get; set; }
        public string SiteAddressAccessTimeTo { get; set; }
    }

    /// <summary>
    /// ItemList is not created by this class, so it stays null until a sender assigns it.
    /// </summary>
    public class ExtraItemCatalogue
    {
        public string JobGuid { get; set; }
        public List<ExtraItem> ItemList { get; set; }
    }

    public class ExtraItem
    {
        public string ItemName { get; set; }
        public decimal Quantity { get; set; }
    }

    /// <summary>
    /// Timestamp is non-nullable, so an unset value reads as DateTime.MinValue.
    /// </summary>
    public class Zalronia_ZalroniaLiveConcreteJob_Server_UpdateStatus
    {
        public string TicketNo { get; set; }
        public string Guid { get; set; }
        public DateTime Timestamp { get; set; }
        public string VehicleRegistration { get; set; }
        public string CreatedBy { get; set; }
        public string StatusMobile { get; set; }
    }

    /// <summary>
    /// Holds the fields a mobile sends when it completes a job, and turns them into an outcome
    /// description.
    /// </summary>
    public class Zalronia_ZalroniaLiveConcrete_Mobile_CompleteJob : InboundMessageBase_Concrete
    {
        public override void SetIZalroniaInboundMessageOutcome(ZalroniaDataContext dc)
        {
            // SetConcreteBase runs before the switch reads StorageType and materialJob.
            SetConcreteBase(dc);

            if (DateTimeComplete.HasValue)
            {
                // If StorageType is neither Materials nor RMC, OutcomeDescription is left as it
                // was and no exception is raised.
                switch (StorageType)
                {
                    case MatOrRMCDBStorageType.Materials:
                        // With ticket "T1", this gives "RMC (Material Job) T1 COMPLETED at " plus
                        // the time formatted with UFAN_DATE_TIME_FORMAT. Only the Materials text
                        // includes a ticket number.
                        OutcomeDescription = string.Format("RMC (Material Job) {0} COMPLETED at {1}.  ", materialJob.TicketNo, DateTimeComplete.Value.ToString(UFAN_DATE_TIME_FORMAT));
                        break;
                    case MatOrRMCDBStorageType.RMC:
                        OutcomeDescription = string.Format("RMC Job COMPLETED at {0}. ", DateTimeComplete.Value.ToString(UFAN_DATE_TIME_FORMAT));
                        break;
                }
            }
            else
            {
                // This is also reached through
                // PopulateMissing_MetaData_ThenSetIZalroniaInboundMessageOutcome, because that
                // method ends by calling this one.
                throw new Exception(" A DateTimeComplete job and no complete date time - Not allowed");
            }
        }

        /// <summary>
        /// Call order matters: MetaData is rebuilt first, and only then is the outcome set.
        /// </summary>
        public override void PopulateMissing_MetaData_ThenSetIZalroniaInboundMessageOutcome(ZalroniaDataContext dc)
        {
            // Any earlier MetaData is discarded. Created comes from DateTimeComplete, and
            // TicketNumber takes the inherited Guid rather than a ticket number. The ternary gives
            // RMCWeighbridge to every StorageType other than Materials.
            MetaData = new MetaData_MessageProperty()
            {
                Created = DateTimeComplete,
                VehicleScheduleId = null,
                VehicleRegistration = null,
                VehicleId = null,
                DriverName = DriverName,
                DriverId = null,
                LoggedIn = null,
                AdditionalData = null,
                TicketNumber = Guid,
                TicketTypeId = (StorageType == MatOrRMCDBStorageType.Materials ? ((int)MobileApplicationType.MaterialsWeighbridge).ToString("d") : ((int)MobileApplicationType.RMCWeighbridge).ToString("d")),
                CurrentLoggedInTypeId = null
            };

            // There is other metadata too but these do not exist for this message.
            switch (StorageType)
            {
                case MatOrRMCDBStorageType.Materials:
                    // ToString("d") on the int writes its decimal digits, so an enum value of 3
                    // becomes "3".
                    MetaData.TicketTypeId = ((int)MobileApplicationType.MaterialsWeighbridge).ToString("d");
                    break;
                case MatOrRMCDBStorageType.RMC:
                    MetaData.TicketTypeId = ((int)MobileApplicationType.RMCWeighbridge).ToString("d");
                    break;
            }

            // Setting meta data object so that we can deal with it automatically again...
            SetIZalroniaInboundMessageOutcome(dc);
        }

        public string Status { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// BEGIN
        /// 
        /// SIGNATURE SECTION
        /// </summary>
        public string CustomerSignatureSignedBy { get; set; }
        /// <summary>
        /// The signatures are raw byte arrays. Nothing here checks them, and they can be null.
        /// </summary>
        public byte[] CustomerSignature { get; set; }

        public string DeclarationSignatureSignedBy { get; set; }
        public byte[] DeclarationSignature { get; set; }

        public string AdditionalWaterSignatureSignedBy { get; set; }
        public byte[] AdditionalWaterSignature { get; set; }
        /// <summary>
        /// DriverName is the only driver field copied into MetaData. DriverId stays null.
        /// </summary>
        public string DriverName { get; set; }
        public byte[] DriverSignature { get; set; }

        /// <summary>
        /// END
        /// 
        /// SIGNATURE SECTION
        /// </summary>
        public int ReturnedConcrete { get; set; }
        public DateTime? DateTimeCancelled { get; set; }
        /// <summary>
        /// This must have a value when the outcome is set, otherwise
        /// SetIZalroniaInboundMessageOutcome throws. The other timestamps can be null.
        /// </summary>
        public DateTime? DateTimeComplete { get; set; }
        public DateTime? DateTimeJobSelect { get; set; }
        public DateTime? DateTimeOffSite { get; set; }
        public DateTime? DateTimeOnRoute { get; set; }
        public DateTime? DateTimeOnSite { get; set; }
        public DateTime? DateTimeStartPour { get; set; }
        public DateTime? DateTimeStopPour { get; set; }
        /// <summary>
        /// The coordinates are optional, so a message without a position leaves both null.
        /// </summary>
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }
        public int UnauthorisedWater { get; set; }
        /// <summary>
        /// UncarriedQuantity is text, while ActuallyDelivered is a nullable decimal.
        /// </summary>
        public string UncarriedQuantity { get; set; }
        public decimal? ParkingCharge { get; set; }
        public bool? WaitingTimeChargeable { get; set; }
        public decimal? ActuallyDelivered { get; set; }

        public double? CustomerRating { get; set; }

    }
}
