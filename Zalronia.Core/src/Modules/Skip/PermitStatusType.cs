/*
 * Skip permit states, valued 0 (Active) to 3 (Closed) by position.
 */
namespace Zalronia.Core.Modules.Skip
{
    public enum PermitStatusType
    {
        Active,
        Complete,
        Hidden,
        Closed
    }
}
