/*
 * Lists unit-of-sale actions valued one to three; the default zero is unnamed.
 */
namespace Zalronia.Core
{
    public enum UnitOfSaleAction
    {
        Collection = 1,
        Delivery = 2,
        Service = 3
    }
}
