/*
 * Link target names that match the HTML target keywords, from _blank (0) to _top (3).
 */
namespace Zalronia.Core
{
    public enum HtmlTargetType
    {
        _blank = 0,
        _self = 1,
        _parent = 2,
        _top = 3
    }
}
