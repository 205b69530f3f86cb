/*
 * Country choices; None is 0, the value an unset field holds.
 */
namespace Zalronia.Core
{
    public enum CountryType
    {
        None = 0,
        England = 1,
        Wales = 2,
        Scotland = 3,
        Ireland = 4,
    }
}
