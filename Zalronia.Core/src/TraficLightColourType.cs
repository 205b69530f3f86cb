/*
 * UNKNOWN is minus one, so the default zero value matches no named colour.
 */
namespace Zalronia.Core
{
    public enum TraficLightColourType
    {
        UNKNOWN = -1,
        RED = 1,
        AMBER = 2,
        GREEN = 3
    }
}
