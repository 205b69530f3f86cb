namespace Zalronia.Core
{
    /// <summary>
    /// StringValue gives the label; WorkFlow covers skips and materials together. Unknown is -1, so
    /// zero means WorkFlow. A message's ticket type is the application type of its ticket, so the
    /// ticket type names are the same values: skip tickets are Skips, trade collections TradeWaste,
    /// material jobs (and concrete stored as material jobs) Materials, RMC concrete Concrete; the
    /// fourth ticket type of each switch is RoRo.
    /// </summary>
    public enum MobileApplicationType
    {
        [StringValue("Skips and Materials")] WorkFlow = 0,
        [StringValue("Trade Waste")] TradeWaste = 1,
        [StringValue("Vehicle Checks")] VehicleChecks = 2,
        [StringValue("Banksman")] Banksman = 3,
        [StringValue("Bin Agent")] BinAgent = 4,
        [StringValue("Skips")] Skips = 5,
        [StringValue("Materials")] Materials = 6,
        [StringValue("Concrete")] Concrete = 7,
        [StringValue("RoRo")] ZalroniaLiveRoRo = 8,
        [StringValue("Unknown")] Unknown = -1,
        INVALID = Unknown,

        Skip = Skips,
        SkipDB = Skips,
        SkipCompleteJob = Skips,
        MobileApp_Skip = Skips,
        ZalroniaLiveSkips = Skips,
        Order = Skips,

        Trade = TradeWaste,
        Vehicle = TradeWaste,
        Weighbridge = TradeWaste,
        ZalroniaLiveTradeWaste = TradeWaste,

        Material = Materials,
        MaterialJob = Materials,
        ZalroNiaMateialsHandHeld = Materials,
        ZalroNiaMaterialsMobile = Materials,
        ZalroniaLiveMaterials = Materials,
        SiteDiary = Materials,
        ZalroniaMobileRM = Materials,
        MaterialsWeighbridge = Materials,

        ZalroniaMobileRMC = Concrete,
        RMCWeighbridge = Concrete,

        MaterialPickup = ZalroniaLiveRoRo,
        MaterialPDA = ZalroniaLiveRoRo,
        SilverTicket = ZalroniaLiveRoRo,
    }

    /// <summary>
    /// Values are single bits, so statuses can be combined with bitwise or; 32 is not used.
    /// </summary>
    public enum MobileConnectivityStatus
    {
        Unknown = 0,
        Idle = 1,
        Good = 2,
        Warning = 4,
        Critical = 8,
        DuplicatedVehicle = 16,
        Obsolete = 64,
        AssignedVehicleIsNotMobile = 128,
        NoMobileAssignedToVehicle = 256,
        NoMobileAssignedToVehicleWithWorkToday = 512,

        AllIsWellMobileOperationsCommittedAllDone = Unknown,
        UnknownOrNotApplicable = Unknown,
        NoConnection = Idle,
        WithinStatusBoundsGoodIgnoreIssueInactive = Idle,
        Connected = Good,
        WithinStatusBoundsGoodIgnoreIssue = Good,
        OutOfBoundsWarningIssuePublish = Warning,
        OutOfBoundsCriticalIssuePublish = Critical,
        CompatibleHandheldDuplicated = DuplicatedVehicle,
        LOGONCreatedADuplicateLoggedOnVehicle = DuplicatedVehicle,
        OBSOLETE_SOFTWARE_VERSION = Obsolete,
        VehicleNotMobileEnabled = AssignedVehicleIsNotMobile,
        CompatibleHandheldMissingInactive = NoMobileAssignedToVehicle,
        CompatibleHandheldMissing = NoMobileAssignedToVehicleWithWorkToday,
        NOHANDHELDASSIGNED_BUTVEHICLEHASWORK = NoMobileAssignedToVehicleWithWorkToday,
    }

    /// <summary>
    /// Login codes differ from MobileApplicationType; do not cast one to the other.
    /// </summary>
    public enum MobileDeviceLoginType
    {
        UNKNOWN = -1,
        WORKFLOW = 0,
        TRADE_ROUND = 1,
        BANKSMAN = 2,
        CONCRETE = 3,
        CHECKS_ONLY = 4,
        BIN_AGENT = 5,
        StationarySkipScale = 6,

        IsUnknown = UNKNOWN,
        BanksmanSkipScale = BANKSMAN,
        Zalronia_BKsMn = BANKSMAN,
    }
}
