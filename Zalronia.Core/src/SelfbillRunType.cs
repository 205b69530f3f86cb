/*
 * Chooses a self-bill run kind, Haulage at zero or Spreader at one.
 */
namespace Zalronia.Core
{
    public enum SelfbillRunType
    {
        Haulage,
        Spreader
    }
}
