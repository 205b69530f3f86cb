/*
 * Display modes: Page is 0 and SidePanel is 1.
 */
namespace Zalronia.Core
{
    public enum DisplayType
    {
        Page = 0,
        SidePanel = 1,
    }
}
