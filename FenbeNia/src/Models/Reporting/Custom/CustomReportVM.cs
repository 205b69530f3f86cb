/*
 * Holds the state of a custom report screen: the chosen report and its parameter list, a set of
 * filter values kept as text, the reports offered for selection, and an optional stop message. The
 * constructor creates both lists empty. Two read-only properties derive the page title from the
 * report name and whether the stop panel shows from the message.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using System.Web.UI.WebControls;

using Zalronia.DataBase;
using Zalronia.Core;
using Zalronia.Core.Reports;

namespace FenbeNia.Models.Reporting.Custom {
    public class CustomReportVM {

        /// <summary>
        /// Both lists start empty rather than null, so callers can add parameters or report choices
        /// at once.
        /// </summary>
        public CustomReportVM() {
            ReportParameters = new List<ReportParameter>();
            Reports = new List<SelectListItem>();
        }
        /// <summary>
        /// Null when no report has been chosen.
        /// </summary>
        public int? ReportId {
            get;
            set;
        }

        public string ReportName {
            get;
            set;
        }

        public string ReportDescription {
            get;
            set;
        }

        public List<ReportParameter> ReportParameters {
            get;
            set;
        }

        /// <summary>
        /// Dates are held as text, like the other filters, and are not parsed here.
        /// </summary>
        public string FromDate {
            get;
            set;
        }

        public string ToDate {
            get;
            set;
        }

        public string AccountNo {
            get;
            set;
        }

        public string AddressNo {
            get;
            set;
        }

        public string AddressNos {
            get;
            set;
        }

        public string Invoiced {
            get;
            set;
        }

        public string OutletCode {
            get;
            set;
        }

        public string OutletCodes {
            get;
            set;
        }

        public string UnitOfSaleCode {
            get;
            set;
        }

        public string VehicleRegistration {
            get;
            set;
        }

        public string SalesRepCode {
            get;
            set;
        }

        public string VehicleTypeCode {
            get;
            set;
        }

        public string SupplierCode {
            get;
            set;
        }

        public string VehicleInternal {
            get;
            set;
        }

        public string AddressReportGroups {
            get;
            set;
        }

        public string PageTitle {
            get {
                // A null, empty or whitespace-only ReportName gives the fixed title "Custom
                // Reports".
                return (!string.IsNullOrWhiteSpace(ReportName) ? ReportName : "Custom Reports");
            }
        }

        public List<SelectListItem> Reports {
            get;
            set;
        }

        public string StopMessage {
            get;
            set;
        }

        public bool ShowStopPanel {
            get {
                // True once StopMessage holds any non-whitespace text, so setting the message is
                // enough to show the panel.
                return !string.IsNullOrWhiteSpace(StopMessage);
            }
        }
    }
}
