/*
 * Kinds of file import; only Product is numbered, so the rest count up from it, and Supplier ends
 * up as 25. Inserting a member anywhere but the end shifts every later number.
 */
namespace Zalronia.Core
{
    public enum FileImportType
    {
        Product = 0,
        AreaPostcode,
        ZonePostcode,
        Price,
        TonnagePrice,
        Contact,
        Vehicle,
        TradeBins,
        AggregateSize,
        AggregateType,
        CementType,
        NewtonStrength,
        NewtonChart,
        ConcreteGrade,
        Class,
        BatchPlant,
        MixType,
        Slump,
        Polynomial,
        WaterCementRatio,
        BatchBook,
        Transactions,
        RMCProducts,
        UNNumbers,
        ScottishConsignmentNote,
        Supplier,
    }
}
