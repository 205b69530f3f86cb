/*
 * Document target kinds; the members are unnumbered, so None is 0 and Order is 4.
 */
namespace Zalronia.Core
{
    public enum DocumentTargetType
    {
        None,
        Address,
        Account,
        EmailJobCreation,
        Order,
    }
}
