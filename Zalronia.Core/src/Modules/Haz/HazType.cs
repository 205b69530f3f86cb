/*
 * Lists hazardous module levels, with None at zero as the default.
 */
namespace Zalronia.Core.Modules.Haz
{
    public enum HazType
    {
        None,
        HazLight,
        HazFull
    }
}
