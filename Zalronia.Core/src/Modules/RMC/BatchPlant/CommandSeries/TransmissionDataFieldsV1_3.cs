/*
 * Field list for a batch plant transmission record, each member tagged with a three-digit string
 * code through StringValue. The enum's own numbers run 0 to 34 by position and differ from those
 * codes, so any code lookup has to go through the attribute.
 */
namespace Zalronia.Core.Modules.RMC.BatchPlant.CommandSeries
{
    public enum TransmissionDataFieldsV1_3
    {
        /// <summary>
        /// For codes 001 to 033 the code is the enum value plus one: PlantId is 0 and carries 001,
        /// and MixExtendedAmount is 32 and carries 033.
        /// </summary>
        [StringValue("001")]
        PlantId,
        [StringValue("002")]
        TicketNo,
        [StringValue("003")]
        Truck,
        [StringValue("004")]
        LoadSize,
        [StringValue("005")]
        MixAlternativeItemCode,
        [StringValue("006")]
        MixAlternativeItemDescription,
        [StringValue("007")]
        Slump,
        [StringValue("008")]
        Use,
        [StringValue("009")]
        Date,
        [StringValue("010")]
        CustomerId,
        [StringValue("011")]
        CustomerCode,
        [StringValue("012")]
        CustomerName,
        [StringValue("013")]
        CustomerNameAdditional,
        [StringValue("014")]
        DriverCode,
        [StringValue("015")]
        DriverName,
        [StringValue("016")]
        DeliveryAddress1,
        [StringValue("017")]
        DeliveryAddress2,
        [StringValue("018")]
        PurchaseOrderNo,
        [StringValue("019")]
        Order,
        [StringValue("020")]
        QuantityonBoard,
        [StringValue("021")]
        DeliveryInstruction1,
        [StringValue("022")]
        DeliveryInstruction2,
        [StringValue("023")]
        DeliveryInstruction3,
        [StringValue("024")]
        TaxCode,
        [StringValue("025")]
        TimeDueOnJob,
        /// <summary>
        /// Reserved still takes a slot, value 25 and code 026, so the members after it keep the
        /// value-plus-one pattern.
        /// </summary>
        [StringValue("026")]
        Reserved,
        [StringValue("027")]
        CumulativeQuantity,
        [StringValue("028")]
        OrderedQuantity,
        [StringValue("029")]
        MixProductCode,
        [StringValue("030")]
        MixProductDescription,
        [StringValue("031")]
        UnitOfMeasure,
        [StringValue("032")]
        MixPrice,
        [StringValue("033")]
        MixExtendedAmount,
        /// <summary>
        /// The codes jump from 033 to 082 here, so LocalTicketChange has value 33 but code 082, and
        /// the plus-one pattern no longer holds.
        /// </summary>
        [StringValue("082")]
        LocalTicketChange,
        /// <summary>
        /// MixCode has value 34 but code 101.
        /// </summary>
        [StringValue("101")]
        MixCode,
    }
}
