/*
 * Sort orders for weighbridge on-site tickets, each labelled for display through the
 * DataAnnotations Display attribute.
 */
using System.ComponentModel.DataAnnotations;

namespace Zalronia.Core.Settings
{
    public enum WeighbridgeOnSiteTicketsOrder
    {
        /// <summary>
        /// Default is value 0 and carries the id-descending label, so an unset setting shows that
        /// order.
        /// </summary>
        [Display(Name = "Id - Descending")]
        Default,
        [Display(Name = "Loading Time - Ascending")]
        LoadingTimeAsc,
        [Display(Name = "Loading Time - Descending")]
        LoadingTimeDesc,
        [Display(Name = "Material Job Time Estimate - Ascending")]
        MatJobTimeEstAsc,
        [Display(Name = "Material Job Time Estimate - Descending")]
        MatJobTimeEstDesc
    }
}
