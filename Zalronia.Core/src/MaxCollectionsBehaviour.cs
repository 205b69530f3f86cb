/*
 * Options carrying DataAnnotations display names; they are unnumbered, so NoTrans is 0 and
 * ZeroValueTrans is 1.
 */
using System.ComponentModel.DataAnnotations;

namespace Zalronia.Core
{
    public enum MaxCollectionsBehaviour
    {
        [Display(Name = "No Transaction")]
        NoTrans,

        [Display(Name = "Zero Value Transaction")]
        ZeroValueTrans,
    }
}
