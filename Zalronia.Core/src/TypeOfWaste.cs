/*
 * Lists waste types valued one to three, which leaves the default zero unnamed.
 */
namespace Zalronia.Core
{
    public enum TypeOfWaste
    {
        Inert = 1,
        Hazardous = 2,
        NonHazardous = 3
    }
}
