/*
 * Crediting kinds: Both is 0 and so the default, then Money and Quantity.
 */
namespace Zalronia.Core.Transaction
{
    public enum CreditingType
    {
        Both,
        Money,
        Quantity
    }
}
