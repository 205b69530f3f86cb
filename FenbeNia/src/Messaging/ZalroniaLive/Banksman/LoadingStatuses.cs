using Zalronia.Core;

namespace FenbeNia.Messaging.ZalroniaLive.Banksman
{
    /// <summary>
    /// Job statuses as the loading ticket lists read MaterialJob.Status: the codes of
    /// JobStatusType; statuses it has no code for take numbers after the job status codes in use
    /// (JobStatusType and the job kinds' own statuses).
    /// </summary>
    public enum ZalroniaStatus
    {
        JobComplete = JobStatusType.Complete,
        JobCompleted = JobStatusType.Complete,
        JobDeleted = JobStatusType.Deleted,
        JobCancelled = JobStatusType.Cancelled,
        Cancelled = JobStatusType.Cancelled,
        JobBilled = JobStatusType.Invoiced,
        JobClosed = 73,
        JobDone = 74,
        JobNotRequired = 75,
        UnScheduled = 76,
        RoundDone = 77,
        AwayAndWaiting = 78,
        AcceptedAtSite = 79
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
