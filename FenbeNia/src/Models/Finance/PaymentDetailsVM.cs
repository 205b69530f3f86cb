/*
 * Carries a payment's method type, an optional id and three optional amounts. The amounts are
 * marked for the Currency template, and the constructor starts both flags off.
 */
using Zalronia.Core;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;

namespace FenbeNia.Models.Finance
{
    public class PaymentDetailsVM
    {
        /// <summary>
        /// Setting Show and Passed to false matches the bool default, so a new instance starts with
        /// both flags off either way.
        /// </summary>
        public PaymentDetailsVM()
        {
            Show = false;
            Passed = false;
        }

        public bool Show { get; set; }

        public bool Passed { get; set; }

        public PaymentMethodType PaymentType { get; set; }
        public long? PaymentId { get; set; }
        /// <summary>
        /// UIHint("Currency") makes ASP.NET MVC's display and editor helpers use a template named
        /// Currency for these nullable amounts.
        /// </summary>
        [UIHint("Currency")]
        public decimal? Nett { get; set; }
        [UIHint("Currency")]
        public decimal? Vatt { get; set; }
        [UIHint("Currency")]
        public decimal? Gross { get; set; }
    }
}
