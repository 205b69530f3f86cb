/*
 * Sums the payment totals of a material order's jobs that are not deleted, invoiced or paid, with
 * a missing total counted as zero.
 */
using Zalronia.DataBase;
using System;
using System.Linq;

namespace FenbeNia
{
    public partial class MaterialOrderHelper
    {
        public virtual System.Nullable<decimal> TotalGross(MaterialOrder _im)
        {
            // Get Material Jobs
            System.Nullable<decimal> columnValue = _im.MaterialJobs.Where(r => !r.Deleted && r.Status != (int)Zalronia.Core.MaterialJobStatus.Invoiced && r.Status != (int)Zalronia.Core.MaterialJobStatus.Paid).Sum(r => r.PaymentTotal.HasValue ? r.PaymentTotal.Value : 0);
            // The sum is never null here: with no qualifying jobs it is 0, and jobs of 10 and null
            // give 10.
            return columnValue;
        }
    }
}
