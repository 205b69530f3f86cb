/*
 * Lists charge kinds with implicit positional values, and ends with two aliases.
 */
namespace Zalronia.Core
{
    public enum SingleChargeType
    {
        /// <summary>
        /// Generic is zero, so default(SingleChargeType) is Generic, not None.
        /// </summary>
        Generic,
        Batch,
        SkipJobDeAssign,
        MaterialJobDeAssign,
        Trade,
        PermitExtension,
        RentalCharge,
        RentalChargeTicketComplete,
        TradeClosureCharge,
        SelfContainedCharge,
        DecoupledPermit,
        PermitPayment,
        CancellationCharge,
        PayByWeightCharge,
        SkipJobAdditionalPayment,
        MaterialJobAdditionalPayment,
        RMCJobAdditionalPayment,
        SkipDOC,
        PeriodicCharge,

        AddressDOC,
        RMCJobDeAssign,
        /// <summary>
        /// None is twenty-one, after AddressDOC at nineteen and RMCJobDeAssign at twenty.
        /// </summary>
        None,
        NotCharge,
        DutyOfCareCharge,
        BinCompletion,
        RebateIfPossible,
        DiscountIfPossbile,
        Delivery,
        DeliverySelfContain,
        CollectionSelfContain,
        DeliveryCharge,
        CollectionCharge,
        PermitCharge,
        Permit,
        SkipOrderTonageCharge,
        SkipOrderTonageChargeFreeHand,
        AdditionalCharge,
        AdditionalChargeTN,
        AdditionalChargeNonTN,
        RMCCharge,
        AdditionalChargeRMC,
        BACSPayment,
        CashOnDelivery,
        ChargeDate,
        CoveredRentalCharge,
        DailyPrice,
        ExtraCharge,
        Invoice,
        MaterialHireSetDown,
        OpsSetDown,
        PermitCollection,
        PermitHire,
        RmcCash,
        /// <summary>
        /// The aliases share seventeen and nineteen with SkipDOC and AddressDOC, so ToString on
        /// those values may return either name; a member added after them would take twenty and
        /// collide with RMCJobDeAssign.
        /// </summary>
        DutyOfCareSkipCharge = SkipDOC,
        DutyOfCareAddressCharge = AddressDOC,
    }
}
