/*
 * Lists ticket sources valued one to nine: the Zalronialive-prefixed kinds take one to five and
 * the Weighbridge kinds take six to nine.
 */
namespace Zalronia.Core
{
    public enum WasteAnalysisTicketTypes
    {
        ZalronialiveWeighbridge = 1,
        ZalronialiveSkip = 2,
        ZalronialiveMaterials = 3,
        ZalronialiveTradeWaste = 4,
        ZalroniaLiveRMC = 5,
        Weighbridge = 6,
        WeighbridgeSkip = 7,
        WeighbridgeMaterial = 8,
        WeighbridgeRMC = 9
    }
}
