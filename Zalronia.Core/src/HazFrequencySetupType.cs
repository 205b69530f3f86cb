/*
 * Setup sources are unnumbered, starting from Unknown (0); MaterialOrderItem aliases MaterialItem
 * (2).
 */
namespace Zalronia.Core
{
    public enum HazFrequencySetupType
    {
        Unknown,
        HazOrderItem,
        MaterialItem,

        MaterialOrderItem = MaterialItem
    }
}
