namespace Zalronia.Core.Transaction
{
    /// <summary>
    /// The item types the charge helpers give a transaction item (TransactionItem.EventItemTypeId),
    /// by the line's role. They are stored in the same column as ItemType, so each stands for
    /// the ItemType of that line: a job's or charge's own product line is Product, a skip's
    /// tipping (surcharge) line Surcharge, its order charges ExtraCharge.
    /// </summary>
    public enum EventItemType
    {
        Default = ItemType.Product,
        Product = ItemType.Product,
        Collection = ItemType.Product,
        Delivery = ItemType.Product,
        Tonnage = ItemType.Product,
        RMC = ItemType.Product,
        TippingFees = ItemType.Surcharge,
        Invoice = ItemType.Surcharge,
        Charge = ItemType.ExtraCharge,
        TransactionCorrection = ItemType.AdditionalTransactionItem,
        CanHaveInvoicedDocuments = ItemType.HazWaste
    }
}
