/*
 * Holds a flat set of on/off switches as plain auto-properties with no logic, so every flag starts
 * false until a caller sets it.
 */
namespace FenbeNia
{
    public class OpsSchedulerJobSettings
    {
        public bool AllowAssignToVehicleInPast { get; set; }
        public bool AllowAssignDifferentVehicleType { get; set; }
        public bool BlockAssignPaymentVerified { get; set; }
        public bool StopAccountOnstopAssign { get; set; }
        public bool StopAddressOnstopAssign { get; set; }
        public bool StopPortalUnacceptedAssign { get; set; }
        public bool ShowVehicleAllJobs { get; set; }
        /// <summary>
        /// This flag and the next are independent, and both can be true at once because nothing
        /// here makes them exclusive.
        /// </summary>
        public bool StopIfCommittedAboveCreditLimit { get; set; }
        public bool WarningIfCommittedAboveCreditLimit { get; set; }
        public bool HideAssignDateDiffQuestion { get; set; }
        public bool SwitchJobDateToScheduled { get; set; }
        public bool WebPortalEnabled { get; set; }
        public bool SendOnJobAssigned { get; set; }
        public bool SendOnSkipJobAssigned { get; set; }
        public bool FromMemory { get; set; }
    }
}
