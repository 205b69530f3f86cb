namespace Zalronia.DataBase
{
	public partial class MaterialJob
	{
		// The office statuses a material job takes in Status, by the codes of JobStatusType: a
		// delivery the handheld has finished is MobileComplete; a job the office takes off the
		// operations screen with a cancel reason is OpsDeleted.
		public enum JobStates
		{
			Active = Zalronia.Core.JobStatusType.Active,
			Completed = Zalronia.Core.JobStatusType.Complete,
			Cancelled = Zalronia.Core.JobStatusType.Cancelled,
			DeliveryComplete = Zalronia.Core.JobStatusType.MobileComplete,
			UserCancelled = Zalronia.Core.JobStatusType.OpsDeleted
		}

		// The handheld's statuses in StatusMobile, by the codes the devices send
		// (ExternalMaterialJobHelper.MaterialHandHeldStatuses).
		public enum MobileStates
		{
			New = 0,
			OnRouteToCollect = 1,
			OnCollectSite = 2,
			OnRouteToDeliver = 3,
			OnDeliverSite = 4,
			Finished = 6,
			Cancelled = 7
		}
	}
}
