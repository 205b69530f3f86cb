/*
 * Supports a page that runs Crystal custom reports described by a JSON setting; each lookup
 * re-reads and parses that setting through GetCustomReportSettings. On page load,
 * GetCustomReportViewModel either fills a report picker or, for a chosen id, lists that report's
 * recognised parameters with their defaults. GetReport and ExportReport look up the report's
 * filename, resolve the report file and turn the model's codes and strings into the IDs and typed
 * values of CrystalReportParams. ValidateViewModelForPost reports whether a report has been
 * chosen.
 */
using Newtonsoft.Json;
using CrystalDecisions.CrystalReports.Engine;
using FenbeNia;
using FenbeNia.Lookups.Customers;
using Zalronia.Core;
using Zalronia.Core.Reports;
using Zalronia.DataBase;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Mvc;
using System.Data.SqlClient;
using System.Data;
using System.Web;
using FenbeNia.Models.Reporting.Custom;

namespace Zalronia.Reporting.Custom
{
    /// <summary>
    /// Every member is static and takes the data context as a parameter.
    /// </summary>
    public class CustomReportHelper
    {
        #region Page Load Methods
        /// <summary>
        /// With no model passed, a new one is built with ReportId set, and each recognised
        /// parameter gets its default from the settings. A passed model, such as one posted back,
        /// keeps its values and ReportId, and only its parameter list is filled. A null id loads
        /// the report list instead. An id with no matching setting leaves the model's parameters
        /// untouched.
        /// </summary>
        public static CustomReportVM GetCustomReportViewModel(int? id, ZalroniaDataContext dc, CustomReportVM model = null)
        {
            bool defaultValues = true;
            if (model == null)
            {
                model = new CustomReportVM { ReportId = id };
            }
            else { defaultValues = false; }
            if (id != null)
            {
                // If the JSON holds duplicate Ids, the first matching setting wins.
                CustomReportSetting reportSettings = GetCustomReportSettings(dc).Where(a => a.Id == id).FirstOrDefault();
                
                if (reportSettings != null)
                {
                    model.ReportName = reportSettings.Name;
                    model.ReportDescription = reportSettings.Description;
                    ReportParameter parameterEnum;
                    foreach (var parameter in reportSettings.Parameters)
                    {
                        // Names that do not parse as a ReportParameter are skipped, so they
                        // neither appear on the model nor get a default. Enum.TryParse here is
                        // case-sensitive and also accepts numeric strings such as "2".
                        if(Enum.TryParse(parameter.Name, out parameterEnum))
                        {
                            model.ReportParameters.Add(parameterEnum);
                            if (defaultValues)
                            {
                                SetCustomReportVMDefaultValue(model, parameterEnum, parameter.DefaultValue);
                            }
                        }
                    }                  
                }
            }
            else {
                model.Reports = GetCustomReportsForDisplay(dc);
            }
            return model;
        }
        /// <summary>
        /// Copies the default text into the model property for that parameter; the Multi parameters
        /// go to the plural, comma-list properties. A parameter with no case here leaves the model
        /// unchanged. The values stay as text until GetCrystalParams converts them.
        /// </summary>
        private static void SetCustomReportVMDefaultValue(CustomReportVM model, ReportParameter e, string defaultVal)
        {
            switch (e)
            {
                case ReportParameter.FromDate:
                    model.FromDate = defaultVal;
                break;
                case ReportParameter.ToDate:
                    model.ToDate = defaultVal;
                break;
                case ReportParameter.AccountNo:
                    model.AccountNo = defaultVal;
                break;
                case ReportParameter.AddressNo:
                    model.AddressNo = defaultVal;
                break;
                case ReportParameter.MultiAddressNo:
                    model.AddressNos = defaultVal;
                break;
                case ReportParameter.Invoiced:
                    model.Invoiced = defaultVal;
                break;
                case ReportParameter.OutletCode:
                    model.OutletCode = defaultVal;
                break;
                case ReportParameter.MultiOutletCode:
                    model.OutletCodes = defaultVal;
                break;
                case ReportParameter.UnitOfSaleCode:
                    model.UnitOfSaleCode = defaultVal;
                break;
                case ReportParameter.VehicleReg:
                    model.VehicleRegistration = defaultVal;
                break;
                case ReportParameter.SalesRepCode:
                    model.SalesRepCode = defaultVal;
                break;
                case ReportParameter.VehicleType:
                    model.VehicleTypeCode = defaultVal;
                break;
                case ReportParameter.SupplierCode:
                    model.SupplierCode = defaultVal;
                break;
                case ReportParameter.VehicleInternal:
                    model.VehicleInternal = defaultVal;
                break;
                case ReportParameter.MultiAddressReportGroup:
                    model.AddressReportGroups = defaultVal;
                break;
                default:
                    break;
            }
           
        }
        /// <summary>
        /// Returns one item per setting, valued by its Id, behind a selected placeholder with an
        /// empty value. For example, settings with Ids 4 and 7 give the values "", "4" and "7".
        /// </summary>
        public static List<SelectListItem> GetCustomReportsForDisplay(ZalroniaDataContext dc)
        {
            var reports = GetCustomReportSettings(dc).Select(a => new SelectListItem
            {
                Value = a.Id.ToString(),
                Text = a.Name
            }).ToList();
            reports.Insert(0, new SelectListItem { Value = "", Text = "Select report", Selected = true });
            return reports;
        }
        public static List<CustomReportSetting> GetCustomReportSettings(ZalroniaDataContext dc)
        {
            string setting = SettingsHelper.LoadSetting("reports_customreportsjson", dc);
            try
            {
                // A blank setting and JSON that fails to parse both end in an empty list. A parse
                // failure is also logged together with the raw setting text.
                if (!string.IsNullOrWhiteSpace(setting))
                {
                    return JsonConvert.DeserializeObject<List<CustomReportSetting>>(setting);
                }
            }
            catch (Exception e)
            {
                LogHelper.LogErrorTo4Net("Error loading CustomReports setting " + e.Message + "\n" + setting);
            }
            return new List<CustomReportSetting>();
        }
        #endregion
        #region Report Generation
        public static ReportDocument GetReport(CustomReportVM model, ZalroniaDataContext dc)
        {
            // Without a chosen report, an empty ReportDocument is returned rather than an error.
            if(model.ReportId != null)
            {
                // An id with no setting yields an empty filename, which is still passed on to
                // ReportFileHelper.
                string rptName = GetReportFilename((int)model.ReportId, dc);
                var rptFile = ReportFileHelper.GetReportRPT(ReportType.CustomReport, null, null, dc, rptName, Convert.ToString(model.ReportId));
                PDFBase.CrystalReportParams reportparameters = GetCrystalParams(model, dc);
                return PDFBase.CrystalGetReportDocument(rptFile, new Dictionary<string, string>(), null, reportparameters, ReportType.CustomReport, StoreType.Outlet, dc);
            }
            else
                return new ReportDocument();
        }
        public static MemoryStream ExportReport(CustomReportVM model, ZalroniaDataContext dc)
        {
            // Uses the same lookup as GetReport but exports the report to a stream. Without a
            // chosen report the result is null, so callers must check for it.
            if (model.ReportId != null)
            {
                string rptName = GetReportFilename((int)model.ReportId, dc);
                var rptFile = ReportFileHelper.GetReportRPT(ReportType.CustomReport, null, null, dc, rptName, Convert.ToString(model.ReportId));
                PDFBase.CrystalReportParams reportparameters = GetCrystalParams(model, dc);
                var file = PDFBase.CrystalGenericLongIdReport(null, reportparameters, StoreType.Outlet, null, "full", "", rptFile, 
                   false, PDFBase.FormatType.Email, new Dictionary<string, string>(), ReportType.CustomReport, dc);
                return file;
            }
            return null;
        }
        private static string GetReportFilename(int reportId, ZalroniaDataContext dc)
        {
            string rptName = "";
            CustomReportSetting reportSettings = GetCustomReportSettings(dc).Where(a => a.Id == reportId).FirstOrDefault();
            if (reportSettings != null)
            {
                rptName = reportSettings.Filename;
            }
            return rptName;
        }
        /// <summary>
        /// Dates and flags are converted from the model's text, and codes become database IDs
        /// through helpers that each query dc. AccountNo falls back to an empty string when null;
        /// the other codes are passed to the helpers as they are.
        /// </summary>
        private static PDFBase.CrystalReportParams GetCrystalParams(CustomReportVM model, ZalroniaDataContext dc)
        {
            PDFBase.CrystalReportParams reportparameters = new PDFBase.CrystalReportParams
            {
                FromDate = model.FromDate.ToNullDateTime(),
                ToDate = model.ToDate.ToNullDateTime(),
                AccountId = AccountHelper.GetAccountIdFromAccountNo(model.AccountNo, dc, false),
                AccountNo = model.AccountNo ?? "",
                AddressId = AddressHelper.GetAddressIdFromAddressNo(model.AddressNo, dc),
                Invoiced = model.Invoiced.ToNullBoolean(),
                OutletCode = model.OutletCode,
                Outlets = model.OutletCodes,
                UnitId = UnitOfSaleHelper.cq_GetUnitOfSaleId_ByCode(model.UnitOfSaleCode, dc),
                VehicleId = VehicleHelper.GetVehicleIdFromCode(model.VehicleRegistration, dc),
                SalesRepId = SalesRepHelper.cq_Get_SalesRepId_ByCode(model.SalesRepCode, dc),
                VehicleTypeId = VehicleTypeHelper.GetVehicleTypeIdFromCode(model.VehicleTypeCode, dc),
                SupplierCode = model.SupplierCode,
                SupplierId = SupplierHelper.GetSupplierIdFromCode(model.SupplierCode, dc),
                VehicleInternal = model.VehicleInternal.ToNullBoolean(),
                AddressReportGroupIds = AddressReportGroupHelper.Get_IdsFromCodeCommaString(model.AddressReportGroups, dc)
            };
            // AddressIds stays null unless at least one id comes back, so an empty multi-address
            // choice gives null rather than an empty list. Otherwise the ids keep the returned
            // order; two codes resolving to 12 and 15 give [12, 15].
            List<int> addressIds = AddressHelper.GetAddressIdsFromCodeCommaString(model.AddressNos, dc);
            foreach (var addressId in addressIds)
            {
                if (reportparameters.AddressIds == null)
                {
                    reportparameters.AddressIds = new List<int?>();
                }
                reportparameters.AddressIds.Add(addressId);
            }
            return reportparameters;
        }
        #endregion
        #region POST Methods
        /// <summary>
        /// Success starts true and is cleared once any message is collected. Messages are joined
        /// with HTML line breaks so that they render on separate lines. With no report chosen, the
        /// result is Success false with Message "Select a report".
        /// </summary>
        public static GenericResponse ValidateViewModelForPost(CustomReportVM model)
        {
            GenericResponse outcome = new GenericResponse { Success = true };
            List<string> messageList = new List<string>();
            if (model.ReportId == null)
            {
                messageList.Add("Select a report");
            }
            outcome.Message = string.Join("<br />", messageList);

            if (!string.IsNullOrWhiteSpace(outcome.Message))
                outcome.Success = false;
            return outcome;
        }
        #endregion
    }
}
