/*
 * Builds the filter form for the price exceptions report. The constructor prefills it from the
 * data context: both dates default to today, the report queue flag and the outlet choices are
 * loaded, and a fixed event type list is set. The string properties and OutletCodes then hold the
 * user's filter choices.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using Zalronia.DataBase;
using static FenbeNia.OutletHelper;

namespace FenbeNia.Models.Reporting.Finance.Pricing
{
    public class PriceExceptionsReportVM : BaseVM
    {
        public PriceExceptionsReportVM(int? userCompanyId, ZalroniaDataContext dc)
        {
            // Dates are kept as culture-formatted short date strings, not DateTime values.
            FromDate = System.DateTime.Today.ToShortDateString();
            ToDate = System.DateTime.Today.ToShortDateString();
            // Stores the negation of the setting's bool value, so the flag is true when the
            // setting casts to false.
            ReportQueueDisabled = !SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("appserviceusereportqueue", dc), true);
            OutletsList = OutletHelper.GetOutletsForMultiSelect(false, false, userCompanyId, dc);

            // Every item starts Selected, All included; All has an empty value and the others
            // carry numeric codes as text.
            EventTypes = new System.Collections.Generic.List<SelectListItem>
            {
                new SelectListItem() { Selected = true, Value = "", Text = "All" },
                new SelectListItem() { Selected = true, Value = 4.ToString(), Text = "Material" },
                new SelectListItem() { Selected = true, Value = 3.ToString(), Text = "Skip" },
                new SelectListItem() { Selected = true, Value = 6.ToString(), Text = "Weighbridge" }
            };
        }

        public string FromDate { get; set; }
        public string ToDate { get; set; }

        public string AccountNo { get; set; }
        public string AddressNo { get; set; }

        public string ProductCode { get; set; }

        public string[] OutletCodes { get; set; }

        public bool ReportQueueDisabled { get; set; }

        public List<OutletListOut> OutletsList { get; set; }

        public List<SelectListItem> EventTypes { get; set; }
    }
}
