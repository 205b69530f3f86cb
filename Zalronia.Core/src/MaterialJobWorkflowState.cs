/*
 * Lists the workflow states of a material job as integer codes.
 */
namespace Zalronia.Core
{
    /// <summary>
    /// Unknown is -99 and NotUsed is -97; 5 is not assigned.
    /// </summary>
    public enum MaterialJobWorkflowState
    {
        Unknown = -99,
        /// <summary>
        /// default(MaterialJobWorkflowState) is New, not Unknown, so an unset field reads as New.
        /// </summary>
        New = 0
        , OnRouteToCollect = 1
        , OnCollectSite = 2
        , OnRouteToDeliver = 3
        , OnDeliverSite = 4
        , NotUsed = -97
        , Complete = 6
        , Cancelled = 7
        , OnHold = 8
        , Deleted = 9
        , OnRouteToLoad = OnRouteToCollect
        , OnSiteToLoad = OnCollectSite
        , OnRouteToUnload = OnRouteToDeliver
        , OnSiteToUnload = OnDeliverSite
        , Loaded = 10
        , InTransit = 11
        , Rejected = 12
        , CancelledPaid = 13
        , ReturnLoad = 14
    }
}
