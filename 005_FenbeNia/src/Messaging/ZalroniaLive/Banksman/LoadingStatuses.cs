using Zalronia.Core;

namespace FenbeNia.Messaging.ZalroniaLive.Banksman
{
    /// <summary>
    /// Job statuses as the loading ticket lists read MaterialJob.Status: the codes of
    /// JobStatusType; statuses it has no code for take the numbers after those of RMCJobStatus.
    /// </summary>
    public enum ZalroniaStatus
    {
        JobComplete = JobStatusType.Complete,
        JobCompleted = JobStatusType.Complete,
        JobDeleted = JobStatusType.Deleted,
        JobCancelled = JobStatusType.Cancelled,
        Cancelled = JobStatusType.Cancelled,
        JobBilled = MaterialJobStatus.Invoiced,
        JobClosed = 19,
        JobDone = 20,
        JobNotRequired = 21,
        UnScheduled = 22,
        RoundDone = 23,
        AwayAndWaiting = 24,
        AcceptedAtSite = 25
    }

    /// <summary>
    /// Mobile statuses as the loading ticket lists read MaterialJob.StatusMobile: the codes of
    /// ExternalMaterialJobHelper.MaterialHandHeldStatuses (OnRouteToDeliver 3, Complete 6,
    /// Cancelled 7); statuses it has no code for take the numbers after its Deleted (9).
    /// </summary>
    public enum MobileLoadingStatus
    {
        GoingToDelivery = 3,
        JobComplete = 6,
        JobCancelled = 7,
        JobClosed = 10,
        LoadingComplete = 11,
        DeliveryCancelledMultipleDeliverysOnRoute = 12
    }
}
