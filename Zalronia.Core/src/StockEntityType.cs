/*
 * Lists stock entity kinds: Drum at zero, Pile at one and Container at two.
 */
namespace Zalronia.Core
{
    public enum StockEntityType
    {
        Drum,
        Pile,
        Container,
    }
}
