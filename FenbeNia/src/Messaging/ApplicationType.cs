/*
 * Identifies client applications by explicit integer values, so reordering members never changes a
 * number; 7 is unassigned.
 */
namespace FenbeNia.Messaging
{
    public enum ApplicationType
    {
        ZalroniaSite = 1,
        ZalroniaLiveSkips = 2,
        ZalroniaLiveMaterials  = 3,
        ZalroniaLiveRoRo = 4,
        ZalroniaLiveTradeWaste = 5,
        ZalroniaLiveConcrete = 6,
        VehicleChecks = 8,
        ZalroniaLiveBanksman = 9,
        ZalroniaLiveBinAgent = 10
    }
}
