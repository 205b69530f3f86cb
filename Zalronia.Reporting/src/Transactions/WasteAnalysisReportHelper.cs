/*
 * Produces a waste analysis report stream from one parameter object, by one of two paths. When
 * UseCrystalReporting is set, the filters are copied into a Crystal parameter set and the
 * WasteAnalysis report file is rendered, as PDF or as a Word document depending on CloseStream.
 * Otherwise a dictionary of readable filter labels is built, waste rows are fetched and wrapped by
 * WasteAnalysisHelper, and labels and wrappers go to one PDFWasteAnalysis template chosen by
 * TemplateId. Both paths default the end date to tomorrow when ToDate is missing. The template
 * path also writes font sizes into static members of PDFBase before rendering.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenbeNia;
using FenbeNia.Transactions.Reports;
using Zalronia.Core;
using Zalronia.Core.Transaction;
using Zalronia.DataBase;
using Zalronia.Reporting.Modules.Skip;

namespace Zalronia.Reporting.Transactions
{
    /// <summary>
    /// Holds no instance state; its only member is a static method that takes the data context from
    /// the caller.
    /// </summary>
    public class WasteAnalysisReportHelper
    {
        /// <summary>
        /// Every branch assigns PDFStream from a render call. WrapperCount is 1 on the Crystal
        /// path; on the template path it is 0 when no rows came back, otherwise the number of
        /// wrappers.
        /// </summary>
        public static ReturnData GetReportPDFStream(ReportPDFStreamParameters args, ZalroniaDataContext dc)
        {
            var retData = new ReturnData();
            retData.PDFStream = null;

            // With no ToDate, the upper bound is midnight at the start of tomorrow. For example, a
            // run on the 10th uses the 11th, so the range reaches past today's own midnight.
            DateTime maxDateDeftd = DateTime.Today.AddDays(1);

            if (args.ToDate.HasValue)
            {
                maxDateDeftd = args.ToDate.Value;
            }

            if (args.UseCrystalReporting)
            {
              
                // The two nulls are passed to GetReportRPT as given, next to the WasteAnalysis
                // report type and the data context.
                var reportRPT = ReportFileHelper.GetReportRPT(ReportType.WasteAnalysis, null, null, dc);
                var rptParams = new PDFBase.CrystalReportParams();

                // Each optional filter after this is copied only when it is set, so an unset one
                // keeps the parameter object's default. Empty strings count as unset, and so does
                // an empty AddressIds list.
                rptParams.CompanyCode = args.CompanyCode;

                if (args.FromDate.HasValue)
                    rptParams.FromDate = args.FromDate;

                rptParams.ToDate = maxDateDeftd;

                if (!string.IsNullOrEmpty(args.AccountNo))
                    rptParams.AccountNo = args.AccountNo;

                if (args.AddressIds != null && args.AddressIds.Count > 0)
                    rptParams.AddressIds = args.AddressIds;

                if (!string.IsNullOrEmpty(args.OutletCode))
                    rptParams.OutletCode = args.OutletCode;

                if (!string.IsNullOrEmpty(args.SupplierCode))
                    rptParams.SupplierCode = args.SupplierCode;

                if (!string.IsNullOrEmpty(args.AreaCode))
                    rptParams.AreaCode = args.AreaCode;

                if (args.InternalAccount != null)
                    rptParams.InternalAcc = args.InternalAccount;

                if (!string.IsNullOrEmpty(args.ContainerCode))
                    rptParams.Container = args.ContainerCode;

                if (!string.IsNullOrEmpty(args.TicketNo))
                    rptParams.TicketNo = args.TicketNo;

                // Missing nullable flags become false, not null, in the Crystal parameters.
                rptParams.ExclNonRecycled = args.ExclNonRecycled ?? false;

                // A Hazardous value of 0 counts as no filter, the same as null. Any other value is
                // passed on unchanged.
                if (args.Hazardous != null && args.Hazardous != 0)
                    rptParams.Hazardous = args.Hazardous;

                rptParams.IncludeZeroWasteRecords = args.IncludeZeroWeight ?? false;
                rptParams.ShowEnergyRecovered = args.ShowEnergyRecovered;
                rptParams.IncludeZeroWasteRecords = args.IncludeZeroWeight ?? false;

                // "0" stands for all event types and is not copied. Any other value, null
                // included, is passed through as the raw id string.
                if (args.EventTypeId != "0")
                    rptParams.EventTypes = args.EventTypeId;
                rptParams.Username = null;
                rptParams.IgnoreSubReportParams = true;

                // CloseStream sets both the close flag and the output format: true gives PDF,
                // false gives a Word for Windows document. An empty dictionary of labels is
                // passed.
                retData.PDFStream = PDFBase.CrystalGenericLongIdReport(
                    null,
                    rptParams,
                    StoreType.Infeed,
                    null,
                    "full",
                    "",
                    reportRPT,
                    args.CloseStream,
                    (args.CloseStream
                        ? PDFBase.FormatType.Pdf
                        : PDFBase.FormatType.WordForWindows),
                    new Dictionary<string, string>(),
                    ReportType.WasteAnalysis,
                    dc
                );
                // The Crystal path reports one wrapper whatever the rendered content holds.
                retData.WrapperCount = 1;
            }
            else
            {
                // Stays null unless EventTypeId is "3", "4" or "5". Null is then passed to both
                // the data call and the wrapping call.
                EventType? eventTypeTemp = null;

                // Maps label to value for the filter description handed to the template.
                // Dictionary.Add throws on a duplicate key, and each label below is added at most
                // once.
                var by = new Dictionary<string, string>();

                // Dates are shown with ToShortDateString, so their format follows the current
                // culture.
                if (args.FromDate.HasValue)
                    by.Add("From Date ", args.FromDate.Value.ToShortDateString());

                if (args.ToDate.HasValue)
                    by.Add("To Date ", args.ToDate.Value.ToShortDateString());

                // The account comes from the account number first. Only when no number is given
                // and AddressIds holds exactly one element with a value is it looked up from that
                // address. With two addresses, no account label is added.
                Account acc = null;
                if (!string.IsNullOrEmpty(args.AccountNo))
                    acc = AccountHelper.GetAccountFromAccountNo(args.AccountNo, dc);
                else if (args.AddressIds != null && args.AddressIds.Count == 1 && args.AddressIds[0].HasValue)
                    acc = AccountHelper.GetAccountFromAddressId(args.AddressIds[0].Value, dc);

                var compName = "";

                if (acc != null)
                {
                    by.Add("Account ", acc.Name);
                    // The company name comes from the account's company when there is one. If it
                    // stays empty, the "companyname" setting is used.
                    compName = acc.Company != null ? acc.Company.CompanyName : "";
                }

                if (string.IsNullOrEmpty(compName))
                    compName = SettingsHelper.LoadSetting("companyname", dc);

                // Address details are joined with ", " and null ids are skipped. For ids [5, null,
                // 9] the text is details(5) + ", " + details(9). If every id is null, the label is
                // still added, with an empty string.
                if (args.AddressIds != null && args.AddressIds.Count > 0)
                {
                    string address = "";
                    foreach (var addressId in args.AddressIds)
                    {
                        if (!addressId.HasValue)
                            continue;

                        if (address == "")
                            address = AddressHelper.GetAddressDetailsFromAddressId(addressId.Value, dc);
                        else
                            address = address + ", " + AddressHelper.GetAddressDetailsFromAddressId(addressId.Value, dc);
                    }
                    by.Add("Address ", address);

                    // The address name label is added only for a list of exactly one element.
                    if (args.AddressIds != null && args.AddressIds.Count == 1)
                    {
                        by.Add("Address Name",
                            AddressHelper.GetAddressNameFromAddressId(args.AddressIds.FirstOrDefault(), dc));
                    }
                }

                // Outlet, supplier and container are shown by looked-up display names. Ticket
                // number and area are shown as raw codes.
                if (!string.IsNullOrEmpty(args.OutletCode))
                {
                    by.Add("Outlet ", OutletHelper.GetOutletNameFromCode(args.OutletCode, dc));
                }

                if (!string.IsNullOrEmpty(args.SupplierCode))
                {
                    by.Add("Supplier ", SupplierHelper.GetSupplierNameFromCode(args.SupplierCode, dc));
                }

                if (!string.IsNullOrEmpty(args.ContainerCode))
                {
                    by.Add("Container ", ProductHelper.GetProductDescription(args.ContainerCode, dc));
                }

                if (!string.IsNullOrEmpty(args.TicketNo))
                {
                    by.Add("Ticket No ", args.TicketNo);
                }

                if (!string.IsNullOrEmpty(args.AreaCode))
                {
                    by.Add("Area ", args.AreaCode);
                }

                // 1 is labelled "Y" and 2 "N". Any other non-zero value adds no label but still
                // reaches the data query unchanged.
                if (args.Hazardous != null && args.Hazardous != 0)
                {
                    if (args.Hazardous == 1)
                    {
                        by.Add("Hazardous (Y/N)", "Y");
                    }
                    else if (args.Hazardous == 2)
                    {
                        by.Add("Hazardous (Y/N)", "N");
                    }
                }

                // InternalAccount works as three states: true shows Internal, false shows
                // External, and null adds no label. It also becomes the "both" scope in the calls
                // below.
                if (args.InternalAccount != null)
                {
                    if (!args.InternalAccount.Value)
                    {
                        by.Add("Account Type ", "External");
                    }
                    else
                    {
                        by.Add("Account Type ", "Internal");
                    }
                }

                // Only ids "3", "4" and "5" map to an event type and a "Report On" label. Other
                // ids leave eventTypeTemp null.
                if (!string.IsNullOrEmpty(args.EventTypeId))
                {
                    if (args.EventTypeId == "3")
                    {
                        eventTypeTemp = EventType.SkipTicket;
                         by.Add("Report On ", "Skip");
                    }
                    else if (args.EventTypeId == "4")
                    {
                        eventTypeTemp = EventType.MaterialTicket;
                        by.Add("Report On ", "Material");
                    }
                    else if (args.EventTypeId == "5")
                    {
                        eventTypeTemp = EventType.TradeCollection;
                        by.Add("Report On", "Trade");
                    }
                }

                // A nullable true converts to the text "True". False or null adds nothing.
                if (args.ExclNonRecycled == true)
                    by.Add("Exclude Non-Recyclables", args.ExclNonRecycled.ToString());

                // Raw rows for the filters, with the end date already defaulted. A null Hazardous
                // becomes 0, and the account type becomes "internal", "external" or "both".
                List<WasteAnalysisHelper.WasteData> data = WasteAnalysisHelper.GetReportData(
                    args.CompanyCode, args.TicketNo, args.FromDate, maxDateDeftd,
                    args.AccountNo, args.AddressIds, args.OutletCode,
                    args.SupplierCode,
                    args.ExclNonRecycled ?? false, args.ContainerCode,
                    args.AreaCode,
                    args.Hazardous ?? 0,
                    args.InternalAccount != null
                        ? (args.InternalAccount == true ? "internal" : "external")
                        : "both",
                    eventTypeTemp,
                    dc);

                // The rows fetched above go in again, with the same filters plus template id,
                // grouping and GroupWasteMovement. The resulting wrapper list is what every
                // template renders.
                List<WasteAnalysisHelper.WasteDataWrapper> data2 =
                    WasteAnalysisHelper.WrapEachReport(
                        args.TemplateId,
                        args.GroupBy,
                        data,
                        args.CompanyCode, args.TicketNo, args.FromDate,
                        maxDateDeftd,
                        args.AccountNo,
                        args.AddressIds, args.OutletCode, args.SupplierCode,
                        args.ExclNonRecycled ?? false, args.ContainerCode,
                        args.AreaCode,
                        args.Hazardous ?? 0,
                        args.InternalAccount != null
                            ? (args.InternalAccount == true ? "internal" : "external")
                            : "both",
                        eventTypeTemp, 
                        args.GroupWasteMovement,
                        dc);

                // The zero check uses the raw rows, so WrapperCount is 0 whenever no rows were
                // fetched, whatever WrapEachReport returned.
                if (data.Count() == 0)
                {
                    retData.WrapperCount = 0;
                }
                else
                {
                    retData.WrapperCount = data2.Count;
                }

                // These go into static members of PDFBase and are set before any template below is
                // built.
                PDFBase.TableHeaderFontSize = args.HeadFontSize;
                PDFBase.TableContentFontSize = args.ContentFontSize;
                // The setting is read as a string and cast to int with 0 as the second argument.
                // Every template except "5" receives the result.
                string wastereportmaxitemsonwastetypesremovedpdfgraph =
                    SettingsHelper.LoadSetting("advancedwastereportmaxitemsonwastetypesremovedpdfgraph", dc);
                var maxItemsOnWasteTypesRemovedPdfGraph =
                    SettingsHelper.CastAsInt(wastereportmaxitemsonwastetypesremovedpdfgraph, 0);

                // TemplateId is compared as a string. Any value not listed, null included, falls
                // to PDFWasteAnalysis1.
                switch (args.TemplateId)
                {
                    case "7":
                        // Templates "7", "6", "3" and the default receive the resolved company
                        // name. Template "4" gets the whole CoInfo object instead.
                        PDFWasteAnalysis7 pdfWA7 = new PDFWasteAnalysis7(10, 15, 10, 25, false);
                        pdfWA7.CompanyName = compName;

                        MemoryStream pdfWAMS7 = pdfWA7.GeneratePDF(args.ReportTitle, data2, by, args.CoInfo.ImgWasteReportUrl, args.ShowEnergyRecovered, maxItemsOnWasteTypesRemovedPdfGraph, args.CoInfo.Name 
                            , args.AdvancedWasteReport_ShowLandfilled);

                        retData.PDFStream = pdfWAMS7;
                        break;

                    case "6":
                        PDFWasteAnalysis6 pdfWA6 = new PDFWasteAnalysis6(10, 15, 10, 0, false);
                        pdfWA6.CompanyName = compName;

                        // Template "6" reads its alternative landfill name from the
                        // "wastereportalternativename" setting, where the default template uses
                        // args.LandfilledNameAlternative. Format "E" is passed as true.
                        MemoryStream pdfWAMS6 = pdfWA6.GeneratePDF
                        (
                            args.ReportTitle, 
                            data2, 
                            by,
                            args.CoInfo.ImgWasteReportUrl, 
                            args.AdvancedWasteShowQtyMultiplier,
                            args.ShowEnergyRecovered,
                            args.AdvancedWasteReport_ShowLandfilled,
                            SettingsHelper.LoadSetting("wastereportalternativename", dc),
                            args.HideWasteSummaryM3TippedRow,
                            args.Format == "E",
                            maxItemsOnWasteTypesRemovedPdfGraph
                        );
                        retData.PDFStream = pdfWAMS6;

                        break;
                    case "5":
                        // Template "5" takes only the title, wrappers, labels and image URL.
                        PDFWasteAnalysis5 pdfWA5 = new PDFWasteAnalysis5(25, 30, 25, 30, false);

                        MemoryStream pdfWAMS5 = pdfWA5.GeneratePDF(args.ReportTitle, data2, by, args.CoInfo.ImgWasteReportUrl);
                        retData.PDFStream = pdfWAMS5;

                        break;
                    case "4":
                        PDFWasteAnalysis4 pdfWA4 = new PDFWasteAnalysis4(30, 30, 30, 30, false);
                        // Template "4" receives both the image URL and the whole CoInfo.
                        MemoryStream pdfWAMS4 = pdfWA4.GeneratePDF(args.ReportTitle, data2, by, args.CoInfo.ImgWasteReportUrl, args.CoInfo, args.ShowEnergyRecovered, args.AdvancedWasteReport_ShowLandfilled, maxItemsOnWasteTypesRemovedPdfGraph);
                        retData.PDFStream = pdfWAMS4;

                        break;
                    case "3":
                        PDFWasteAnalysis3 pdfWA3 = new PDFWasteAnalysis3(30, 30, 30, 30, false);
                        pdfWA3.CompanyName = compName;

                        MemoryStream pdfWAMS3 = pdfWA3.GeneratePDF(args.ReportTitle, data2, by, args.CoInfo.ImgWasteReportUrl, maxItemsOnWasteTypesRemovedPdfGraph);
                        retData.PDFStream = pdfWAMS3;

                        break;
                    case "2":
                        PDFWasteAnalysis2 pdfWA2 = new PDFWasteAnalysis2(20, 10, 20, 25, false);

                        // IncludeCustOrderNo is set only when Format is "E".
                        if (args.Format == "E")
                        {
                            pdfWA2.IncludeCustOrderNo = true;
                        }

                        MemoryStream pdfWAMS2 = pdfWA2.GeneratePDF(args.ReportTitle, data2, by, args.CoInfo.ImgWasteReportUrl, maxItemsOnWasteTypesRemovedPdfGraph);
                        retData.PDFStream = pdfWAMS2;

                        break;
                    default:
                        PDFWasteAnalysis1 pdfWA = new PDFWasteAnalysis1(10, 15, 10, 0, false);
                        pdfWA.CompanyName = compName;

                        // The default template takes the widest set of options, and it is the only
                        // one given HideM3 and GroupWasteMovement.
                        MemoryStream pdfWAMS = pdfWA.GeneratePDF
                        (
                            args.ReportTitle, 
                            data2, by, 
                            args.CoInfo.ImgWasteReportUrl, 
                            args.AdvancedWasteShowQtyMultiplier,
                            args.ShowEnergyRecovered, 
                            args.AdvancedWasteReport_ShowLandfilled, 
                            args.LandfilledNameAlternative, 
                            args.HideWasteSummaryM3TippedRow,
                            args.Format == "E",
                            maxItemsOnWasteTypesRemovedPdfGraph,
                            args.HideM3, 
                            args.GroupWasteMovement
                        );
                        retData.PDFStream = pdfWAMS;
                        break;
                }
            }
            // On either path, the same ReturnData is returned with its stream and wrapper count.
            return retData;
        }
    }
}
