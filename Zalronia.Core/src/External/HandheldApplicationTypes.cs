/*
 * Lists handheld application kinds, with UNKNOWN first so that it is the default zero value.
 */
namespace Zalronia.Core.External
{
    public enum HandheldApplicationTypes
    {
        UNKNOWN,
        SKIP,
        TIPPER,
        TRADEWASTE,
        CONCRETE,
        ROROTIPPER,
        COMBINED
    }
}
