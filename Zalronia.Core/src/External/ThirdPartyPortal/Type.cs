/*
 * Names the supported third-party portal; its Display attribute supplies the name shown to users.
 */
using System.ComponentModel.DataAnnotations;

namespace Zalronia.Core.External.ThirdPartyPortal
{
    public enum Type
    {
        [Display(Name = "skip.ie")]
        SkipIE
    }
}
