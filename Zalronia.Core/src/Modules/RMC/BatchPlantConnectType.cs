/*
 * Chooses how to connect to a batch plant: PIL at zero or CommandSeries at one.
 */
namespace Zalronia.Core.Modules.RMC
{
    public enum BatchPlantConnectType
    {
        PIL,
        CommandSeries
    }
}
