/*
 * Weighbridge job kinds; Undefined is -1, putting General at 0 and vehicle at 3.
 */
namespace Zalronia.Core.Modules.Weighbridge
{
    public enum WeighbridgeJobType
    {
        Undefined = -1,
        General,
        NonFerrous,
        LoadAnalysis,
        vehicle,
    }
}
