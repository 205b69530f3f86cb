/*
 * Geocoding source choices; the first listed is 0, the value an unset field holds.
 */
namespace Zalronia.Core
{
    public enum GeocodeType
    {
        Bing = 0,
        SatNav = 1,
    }
}
