/*
 * Carries the filter and sort inputs for updating haulage costs. These are a date range held as
 * strings, account, address, haulier and zone codes, a haul-cost flag, decimal places for
 * calculation, a chosen haulier filter value and sort settings. The haulier filter choices are a
 * fixed set of three options that are built on demand.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using Zalronia.Core;

namespace FenbeNia.Models.Modules.Materials
{
    public class UpdateHaulageCostsVM 
    {
        public string FromDate { get; set; }
        public string ToDate { get; set; }

        public string AccountNo { get; set; }
        public string AddressNo { get; set; }
        public string HaulierCode { get; set; }
        public string ZoneCode { get; set; }


        public int DecimalPlacesCalc { get; set; }

        public bool HasHaulCost { get; set; }

        public string HaulierSetValue { get; set; }
        /// <summary>
        /// Each read builds a new list with "All" preselected, so changes made to a returned list
        /// are not kept between reads.
        /// </summary>
        public List<SelectListItem> HaulierSet { get {
                return new List<SelectListItem>()
                {
                    new SelectListItem { Value = "0", Text = "All", Selected = true },
                    new SelectListItem { Value = "1", Text = "Has haulier" },
                    new SelectListItem { Value = "2", Text = "No haulier" },
                };
                
        } }

        public string SortBy { get; set; }
        public string SortDirection { get; set; }
    }
}
