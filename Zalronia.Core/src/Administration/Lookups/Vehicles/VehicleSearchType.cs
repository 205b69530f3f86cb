/*
 * Lists the four vehicle search categories, valued zero to three by declaration order.
 */
namespace Zalronia.Core.Administration.Lookups.Vehicles
{
    public enum VehicleSearchType
    {
        Skips,
        Materials,
        RMC,
        Hazardous
    }
}
