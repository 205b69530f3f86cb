/*
 * Lists web account setup states, with Complete at zero as the default.
 */
namespace Zalronia.Core
{
    public enum WebAccountInitType
    {
        Complete,
        InPreparation,
        InSending
    }
}
