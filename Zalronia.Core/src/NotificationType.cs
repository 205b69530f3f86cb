/*
 * Gives each kind of notification an integer code, with older names declared as aliases of the
 * same code.
 */
namespace Zalronia.Core
{
    /// <summary>
    /// Codes start at 1 and skip 15; keep existing values unchanged.
    /// </summary>
    public enum NotificationType
    {
        /// <summary>
        /// There is no member with value 0, so default(NotificationType) is an unnamed value.
        /// </summary>
        CRMEvent = 1,
        CRM = CRMEvent,
        General = 2,
        MobileCollectionException = 3,
        MobileWasteDiffException = 4,
        BinCollectionWeightAlert = 5,
        MobileCancelledAlert = 6,
        MobileFeedback = 7,
        MobileFeedbackRating = 8,
        AdditionalCollection = 9,
        BatchPlant = 10,
        MobileVehicleAssignment = 11,
        MobileWaitingTime = 12,
        RemoteNotice = 13,
        MobileLoginCreatedDuplicatedLoggedOnHandhelds = 14, 
        NoMobileAssignedToVehicleWithWorkNotification = 16,
        NoOneOnSiteNotification = 17,
        WasteAnalysisException = 18,
        WeighbridgeTimeOnSiteNotification = 19,
        HandheldWorkDoneOnDeassignedTicket = 20,
        ReceivedHandheldWorkErrorNotification = 21,

        /// <summary>
        /// Each alias equals its target; for example, MOBILE is 13 and Cancellation is 6. A switch
        /// cannot list both names of one code.
        /// </summary>
        CrmEvent = CRMEvent,
        MobileExcpetion = MobileCollectionException,
        MobileWasteDiff = MobileWasteDiffException,
        Cancellation = MobileCancelledAlert,
        FeedBack = MobileFeedback,
        FeedBackRating = MobileFeedbackRating,
        MobileDevice_VehicleAssignmentChanged = MobileVehicleAssignment,
        MOBILE = RemoteNotice,
        MobileDevice_MultipleLogonsForVehicleDetected = MobileLoginCreatedDuplicatedLoggedOnHandhelds,
        MobileDevice_MobileLogonCausesVehicleToHaveNoHandheldButHasWork = NoMobileAssignedToVehicleWithWorkNotification,
        NoOneOnSite = NoOneOnSiteNotification,
        HandheldWorkRejected_InInboundQueue = ReceivedHandheldWorkErrorNotification,
        /// <summary>
        /// New codes continue after the aliases at 22 and 23, so the next unused code above them is
        /// 24.
        /// </summary>
        PedalBowserAlert = 22,
        SolderiaJobReceived = 23,
    }
}
