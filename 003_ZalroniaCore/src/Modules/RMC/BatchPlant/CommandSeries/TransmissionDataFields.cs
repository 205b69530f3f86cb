namespace Zalronia.Core.Modules.RMC.BatchPlant.CommandSeries
{
    /// <summary>
    /// The field order sets each member's number, so the order matters; Null comes last.
    /// </summary>
    public enum TransmissionDataFields
    {
        PlantId,
        TicketNo,
        Truck,
        Journey,
        UniqueIdCode,
        LoadSize,
        MixAlternativeItemCode,
        MixAlternativeItemDescription,
        Slump,
        Use,
        Date,
        TruckType,
        LicensePlateNumber,
        CustomerId,
        CustomerCode,
        CustomerName,
        DriverCode,
        DriverName,
        DeliveryAddress1,
        DeliveryAddress2,
        DeliveryAddress3,
        DeliveryAddress4,
        PurchaseOrderNo,
        Order,
        QuantityonBoard,
        DeliveryInstruction1,
        DeliveryInstruction2,
        DeliveryInstruction3,
        DeliveryInstruction4,
        DeliveryInstruction5,
        DeliveryInstruction6,
        TaxCode,
        TimeDueOnJob,
        Reserved,
        CumulativeQuantity,
        OrderedQuantity,
        MixProductCode,
        MixProductDescription,
        UnitOfMeasure,
        MixPrice,
        MixExtendedAmount,
        LocalTicketChange,
        MixCode,
        Null
    }
}
