namespace Zalronia.Core
{
    /// <summary>
    /// Only General is numbered; the rest count up from it, so append new types at the end.
    /// </summary>
    public enum EmailType
    {
        General = 0,
        Report,
        Invoice,
        WeighbridgeTicket,
        Support,
        Account,
        Address,
        MailTracker,
        SkipTicket,
        SkipOrder,
        Quote,
        MaterialTicket,
        MaterialOrder,
        Payment,
        Letter,
        PurchaseOrder,
        DutyOfCare,
        PasswordReset,
        Error,
        PortalJobAcceptance,
        PortalJobRequest,
        ToBeTested,
        SelfBill,
        LateDespatch,
        TradeCollection,
        RMCTicket,
        RMCOrder,
        CertificateOfDestruction,
        PortalJobReject,
        NoMovementAlert,
        HazTicket,
        HazFrequency,
        WelteBexCommunicationFailure,
        VehicleGreyListStoppedWarningEmail,
        OpsSkipJobCreditLimitAction,
        OpsMaterialJobCreditLimitAction,
        OpsGeneratorJobCreditLimitAction,
        ExternalSkipHireJobCreated,
        ExternalJobCancel,
    }
}
