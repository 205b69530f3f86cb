/*
 * Container conditions, from Excellent (0) through Unusable, then Scrapped and Sold.
 */
namespace Zalronia.Core
{
    public enum ContainerStatus
    {
        Excellent = 0,
        Good = 1,
        Fair = 2,
        Poor = 3,
        Unusable = 4,
        Scrapped = 5,
        Sold = 6,
    }
}
