/*
 * Extra charge kinds for skips, numbered from 1, so 0 matches no member.
 */
namespace Zalronia.Core.Modules.Skip
{
    public enum ExtraChargeType
    {
        Standard = 1,
        Permit,
        PermitExtension
    }
}
