/*
 * Postcode lookup service choices, numbered 0 to 4.
 */
namespace Zalronia.Core
{
    public enum PostcodeLookupType
    {
        SimplyPostcode = 0,
        AFDPostcode = 1,
        AFDPostcodePlus = 2,
        AFDPostcodeEvolution = 3,
        PostcodeAnywhere = 4,
    }
}
