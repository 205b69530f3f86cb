/*
 * Filter modes run 1 to 3, with no member at zero; NoExcludeExpired and YesExclude alias Exclude
 * and Only.
 */
namespace Zalronia.Core
{
    public enum FilterOptionType
    {
        Exclude = 1,
        NoExcludeExpired = Exclude,
        Include = 2,
        Only = 3,
        YesExclude = Only,
    }
}
