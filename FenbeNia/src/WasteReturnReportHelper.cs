/*
 * Fills the sheets of a waste-return Excel workbook from WasteOut records, using a cell layout
 * chosen by regulator region and sheet name. AddExcelWorksheet takes an EPPlus worksheet and a
 * list of records and decides whether the sheet is a front sheet, which uses only the first
 * record, or a table sheet with one row per record. For each record, GenerateDataTemplateData
 * builds a list of cell-address/value pairs through AddCellPair or AddNumCellPair, and
 * AddExcelData writes them with AddExcelCell. The lowercased worksheet name is the key shared by
 * every step, so the names of the template's sheets must match the enum's string values.
 */
using LumenWorks.Framework.IO.Csv;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using OfficeOpenXml.Table;
using Zalronia.Core;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using FenbeNia;

namespace FenbeNia
{
    public class WasteReturnReportHelper
    {
        /// <summary>
        /// Maps the template's sheet names, lowercase, to one member per region and sheet. Some
        /// names repeat across regions ("site_information", "waste_received", "waste_removed" for
        /// both EA and NRW), so the name alone does not tell the region apart and the region id
        /// passed with it picks the layout.
        /// </summary>
        public enum WasteReturnWorksheets
        {
            [StringValue("site_information")]
            EAFrontSheet = 1,
            [StringValue("waste_received")]
            EAWasteReceived,
            [StringValue("waste_removed")]
            EAWasteRemoved,

            [StringValue("front sheet")]
            SEPAFrontSheet,
            [StringValue("table b")]
            SEPAWasteReceived,
            [StringValue("table c")]
            SEPATreatmentOnSite,
            [StringValue("table c4")]
            SEPALandFill,
            [StringValue("table d")]
            SEPAWasteRemoved,

            [StringValue("site information")]
            NIEAFrontSheet,
            [StringValue("waste received on site")]
            NIEAWasteReceived,
            [StringValue("waste removed from site")]
            NIEAWasteRemoved,

            [StringValue("site_information")]
            NRWFrontSheet,
            [StringValue("waste_received")]
            NRWWasteReceived,
            [StringValue("waste_removed")]
            NRWWasteRemoved,
        }

        /// <summary>
        /// Writes one sheet. A null list does nothing, and an empty list writes nothing. Front
        /// sheets get a single call with a null row. Table sheets write each record into the next
        /// row, counting from startRow, or from 0 when startRow is null.
        /// </summary>
        public static void AddExcelWorksheet(ExcelWorksheet worksheet, int? startRow, List<WasteOut> data, int regionTypeId)
        {
            if (data != null)
            {
                // Lowercased because every StringValue is lowercase, so template sheet names can
                // differ in case.
                string workSheetName = worksheet.Name.ToLower();

                //The ea front sheet and sepa front sheet only reqires one call of the generate method as it is reporting on the same data for each row. 
                bool isFrontSheet = (workSheetName == WasteReturnWorksheets.EAFrontSheet.GetStringValue() ||
                    workSheetName == WasteReturnWorksheets.SEPAFrontSheet.GetStringValue() ||
                    workSheetName == WasteReturnWorksheets.NIEAFrontSheet.GetStringValue() ||
                    workSheetName == WasteReturnWorksheets.NRWFrontSheet.GetStringValue());

                // Only data[0] is used here, because every record carries the same site, permit
                // and contact fields the front sheet shows.
                if (isFrontSheet)
                {
                    //Front sheet requires only one list item
                    if (data.Count > 0)
                        AddExcelData(worksheet, GenerateDataTemplateData(workSheetName, null, data[0], regionTypeId));                   
                }
                else
                {
                    //Temorary measure to prevent the program going out of it's Max allowed rows. 
                    int itertation = startRow.GetValueOrDefault();
                    // The row counter goes up after each write and the loop stops once it passes
                    // 2007, so row 2007 is the last one filled. For example, startRow 10 fills
                    // rows 10 to 2007, at most 1998 records. A startRow already above 2007 still
                    // writes exactly one row before stopping.
                    foreach (WasteOut d in data)
                    {
                        AddExcelData(worksheet, GenerateDataTemplateData(workSheetName, itertation, d, regionTypeId));
                        itertation++;

                        if(itertation > 2007)
                        {
                            break;
                        }
                    }           
                }
            }
        }

        /// <summary>
        /// The cell values for one sheet or one row. GenerateDataTemplateData sets only Cells and
        /// leaves Radios null. AddExcelData reads Cells alone.
        /// </summary>
        public class ExcelPageValues
        {
            public List<ExcelCellRadioSelection> Radios { get; set; }
            public List<ExcelCellKeyValuePair> Cells { get; set; }
        }

        /// <summary>
        /// A single cell write. CellId is an A1 address such as "B24" or "C" plus a row number.
        /// AddExcelCell writes NumericalValue when it has a value, and otherwise writes CellValue.
        /// </summary>
        public class ExcelCellKeyValuePair
        {
            public string CellId { get; set; }
            public string CellValue { get; set; }
            public decimal? NumericalValue { get; set; }
        }

        public class ExcelCellRadioSelection
        {
            public string CellId { get; set; }
        }

        /// <summary>
        /// One record of waste data, flattened together with the site, permit and contact details
        /// the front sheets need. Each record therefore carries those repeated values, and the
        /// front sheet reads them from the first record only.
        /// </summary>
        public class WasteOut
        {
            public enum Direction
            {
                Out,
                In,
            }

            public string AreaCode { get; set; }
            public string Area { get; set; }

            public string Outlet { get; set; }
            public string OutletCode { get; set; }
            public string OutboundLocation { get; set; }

            public string EWCCode { get; set; }
            public string EWCDescription { get; set; }
            public string ProductDescription { get; set; }
            /// <summary>
            /// Nullable. EA tables format it with two decimals, SEPA and NIEA tables use
            /// ToString(), and both give an empty cell when it is null. NRW tables write 0 instead.
            /// </summary>
            public decimal? Tonne { get; set; }
            public decimal? TonneTotal { get; set; }

            public string WasteOperationCode { get; set; }
            
            public Direction WasteDirection { get; set; }
            public bool Municipal { get; set; }
            public bool Degradable { get; set; }
            public int? StateId { get; set; }
            public string State { get; set; }
            /// <summary>
            /// An empty string when StateId is null or 0. Any other id is cast to WasteState and
            /// its string value is returned. Only the SEPA landfill table reads this. The other
            /// tables use the free-text State.
            /// </summary>
            public string SepaState { get { return StateId == null || StateId == 0 ? "" : ((WasteState)StateId).GetStringValue(); } }
            public string FromOtherActivity { get; set; }
            public bool HasPreTreatment { get; set; }
            public string PreTreatment { get; set; }
            public string ManagementMethod { get; set; }

            //NRW returns
            public string periodName { get; set; }
            public string year { get; set; }

            //Site Information
            public string siteOperator { get; set; }
            public string permitNo { get; set; }
            public string siteName { get; set; }
            public string addressLn1 { get; set; }
            public string addressLn2 { get; set; }
            public string addressLn3 { get; set; }
            public string addressLn4 { get; set; }
            public string postcode { get; set; }
            public string facilityCodeDesc { get; set; }

            //Site Weighbridge and Space Info
            public string weighbridgeUsed { get; set; }
            public string percentageWeighed { get; set; }
            public string licPermitRemainingSpace { get; set; }
            public string siteFullySurveyedDate { get; set; }
            public string surveySpaceCalculated { get; set; }
            public string voidSpaceEstimated { get; set; }
            public string siteRemainingYears { get; set; }

            //Completion Details
            public string formComplete { get; set; }
            public string user { get; set; }
            public string userPosition { get; set; }
            public string userContactNo { get; set; }
            public string formDate { get; set; }

            //Sepa additional info
            public string DisposalLocation { get; set; }
            public string SicCode { get; set; }
            public string userMobileNo { get; set; }
            public string userEmail { get; set; }
            public string LicenceNumber { get; set; }
        }

        /// <summary>
        /// A grouped transaction record with a non-nullable Netweight and a nullable integer State
        /// id, unlike WasteOut's text State. No method here reads or builds it.
        /// </summary>
        public class WasteReturnDataGrouped
        {
            public string TicketNo { get; set; }
            public string Area { get; set; }
            public string AreaCode { get; set; }
            public string AreaDescription { get; set; }
            public string Outlet { get; set; }
            public string EWCCode { get; set; }
            public string WasteOperationCode { get; set; }
            public bool Municipal { get; set; }
            public bool Degradable { get; set; }
            public int? State { get; set; }
            public string FromOtherActivity { get; set; }
            public string PreTreatment { get; set; }
            public decimal Netweight { get; set; }
            public int? EventTypeId { get; set; }
            public string Transaction { get; set; }
            public string Product { get; set; }
            public string Account { get; set; }
            public Address AddressLn1 { get; set; }
            public string AddressId { get; set; }
            public string ManagementMethod { get; set; }
            public string DisposalLocation { get; set; }
            public string SicCode { get; set; }
        }

        /// <summary>
        /// Builds the cell list for one record. The sheet name is turned back into an enum member,
        /// and then the region id and that member pick a fixed set of addresses. Table cells are
        /// the column letter joined to rowId. Front sheets use fixed addresses and ignore rowId,
        /// which is null for them. A region id with no case, or a sheet with no case under its
        /// region, gives an empty Cells list and so writes nothing.
        /// </summary>
        public static ExcelPageValues GenerateDataTemplateData(string worksheetName, int? rowId, WasteOut data, int regionTypeId)
        {

            var valuedump = new List<ExcelCellKeyValuePair>();
            var worksheet = worksheetName.GetEnumValueFromStringValue<WasteReturnWorksheets>();

            // The outer switch picks the regulator layout and the inner switch picks the sheet.
            // The same record field lands in different columns per region. For example, Area is
            // column B on EA tables, F on SEPA tables and C on NIEA tables.
            switch (regionTypeId)
            {
                case (int)EARegionalType.EA:
                    switch (worksheet)
                    {
                        case WasteReturnWorksheets.EAFrontSheet:

                            valuedump.Add(AddCellPair("B24", data.siteOperator));
                            valuedump.Add(AddCellPair("B26", data.permitNo));
                            valuedump.Add(AddCellPair("B28", data.siteName));

                            valuedump.Add(AddCellPair("B30", data.addressLn1));
                            valuedump.Add(AddCellPair("B31", data.addressLn2));
                            valuedump.Add(AddCellPair("B32", data.addressLn3));
                            valuedump.Add(AddCellPair("B33", data.addressLn4));
                            valuedump.Add(AddCellPair("C34", data.postcode));

                            valuedump.Add(AddCellPair("B37", data.facilityCodeDesc));

                            valuedump.Add(AddCellPair("H40", data.user));
                            valuedump.Add(AddCellPair("H41", data.userPosition));
                            valuedump.Add(AddCellPair("H42", data.userContactNo));

                            valuedump.Add(AddCellPair("K42", data.formDate));

                            break;

                        case WasteReturnWorksheets.EAWasteReceived:

                            // Booleans are written as "Yes"/"No" text. Tonne is formatted with
                            // "{0:0.00}", so 3.456 becomes "3.46" and null becomes an empty cell.
                            valuedump.Add(AddCellPair("B" + rowId, data.Area));
                            valuedump.Add(AddCellPair("C" + rowId, data.EWCCode));
                            valuedump.Add(AddCellPair("D" + rowId, data.WasteOperationCode));
                            valuedump.Add(AddCellPair("E" + rowId, data.Municipal ? "Yes" : "No"));
                            valuedump.Add(AddCellPair("F" + rowId, data.Degradable ? "Yes" : "No"));
                            valuedump.Add(AddCellPair("G" + rowId, data.State));
                            valuedump.Add(AddCellPair("H" + rowId, data.FromOtherActivity));
                            valuedump.Add(AddCellPair("I" + rowId, string.Format("{0:0.00}", data.Tonne)));
                            valuedump.Add(AddCellPair("J" + rowId, data.PreTreatment));

                            break;

                        case WasteReturnWorksheets.EAWasteRemoved:

                            valuedump.Add(AddCellPair("B" + rowId, data.Area));
                            valuedump.Add(AddCellPair("C" + rowId, data.EWCCode));
                            valuedump.Add(AddCellPair("D" + rowId, data.Municipal ? "Yes" : "No"));
                            valuedump.Add(AddCellPair("E" + rowId, data.State));
                            valuedump.Add(AddCellPair("F" + rowId, data.WasteOperationCode));
                            valuedump.Add(AddCellPair("G" + rowId, string.Format("{0:0.00}", data.Tonne)));

                            break;
                    }
                    break;
                case (int)EARegionalType.SEPA:
                    switch (worksheet)
                    {
                        case WasteReturnWorksheets.SEPAFrontSheet:

                            valuedump.Add(AddCellPair("D11", data.permitNo));

                            valuedump.Add(AddCellPair("D13", data.siteOperator));
                            valuedump.Add(AddCellPair("D15", data.siteName));
                            valuedump.Add(AddCellPair("D16", data.addressLn1));
                            valuedump.Add(AddCellPair("D17", data.addressLn2));
                            valuedump.Add(AddCellPair("D18", data.addressLn3));
                            valuedump.Add(AddCellPair("D19", data.postcode));

                            valuedump.Add(AddCellPair("D28", data.user));
                            valuedump.Add(AddCellPair("D30", data.userPosition));
                            valuedump.Add(AddCellPair("D32", data.userContactNo));

                            valuedump.Add(AddCellPair("D34", data.userMobileNo));
                            valuedump.Add(AddCellPair("D36", data.userEmail));

                            break;

                        case WasteReturnWorksheets.SEPAWasteReceived:

                            // Column G holds ManagementMethod only when it is one of these four
                            // codes. Any other value, including null, leaves an empty string,
                            // because Contains on null returns false.
                            var lfDirectOperations = new string[] { "IN", "LF", "SO", "TR" };

                            valuedump.Add(AddCellPair("A" + rowId, data.EWCCode));
                            valuedump.Add(AddCellPair("B" + rowId, data.ProductDescription));
                            valuedump.Add(AddCellPair("C" + rowId, data.State));
                            valuedump.Add(AddCellPair("D" + rowId, data.Tonne.ToString()));
                            // The unit text is written into its own column next to the quantity in
                            // every SEPA and NIEA table.
                            valuedump.Add(AddCellPair("E" + rowId, "Tonnes"));
                            valuedump.Add(AddCellPair("F" + rowId, data.Area));
                            valuedump.Add(AddCellPair("G" + rowId, lfDirectOperations.Contains(data.ManagementMethod) ? data.ManagementMethod : ""));
                            valuedump.Add(AddCellPair("H" + rowId, data.HasPreTreatment ? "Yes" : "No"));

                            break;

                        case WasteReturnWorksheets.SEPATreatmentOnSite:

                            valuedump.Add(AddCellPair("A" + rowId, data.EWCCode));
                            valuedump.Add(AddCellPair("B" + rowId, data.ProductDescription));
                            valuedump.Add(AddCellPair("C" + rowId, data.State));
                            valuedump.Add(AddCellPair("D" + rowId, data.Tonne.ToString()));
                            valuedump.Add(AddCellPair("E" + rowId, "Tonnes"));
                            valuedump.Add(AddCellPair("F" + rowId, data.ManagementMethod));

                            break;

                        // The landfill table takes its state from SepaState, the enum-derived
                        // text, instead of State. It writes the unit as "Tonne" and always puts
                        // "LF" in column F, whatever the record's ManagementMethod is.
                        case WasteReturnWorksheets.SEPALandFill:

                            valuedump.Add(AddCellPair("A" + rowId, data.EWCCode));
                            valuedump.Add(AddCellPair("B" + rowId, data.ProductDescription));
                            valuedump.Add(AddCellPair("C" + rowId, data.SepaState));
                            valuedump.Add(AddCellPair("D" + rowId, data.Tonne.ToString()));
                            valuedump.Add(AddCellPair("E" + rowId, "Tonne"));
                            valuedump.Add(AddCellPair("F" + rowId, "LF"));

                            break;

                        case WasteReturnWorksheets.SEPAWasteRemoved:

                            valuedump.Add(AddCellPair("A" + rowId, data.EWCCode));
                            valuedump.Add(AddCellPair("B" + rowId, data.ProductDescription));
                            valuedump.Add(AddCellPair("C" + rowId, data.State));
                            valuedump.Add(AddCellPair("D" + rowId, data.Tonne.ToString()));
                            valuedump.Add(AddCellPair("E" + rowId, "Tonnes"));
                            valuedump.Add(AddCellPair("F" + rowId, data.Area));
                            valuedump.Add(AddCellPair("G" + rowId, data.ManagementMethod));
                            // Column H holds one joined string of the disposal location, address
                            // lines and licence number, built by SepaAddressDetails.
                            valuedump.Add(AddCellPair("H" + rowId, SepaAddressDetails(data)));

                            break;
                    }
                    break;
                case (int)EARegionalType.NIEA:
                    switch (worksheet)
                    {
                        case WasteReturnWorksheets.NIEAFrontSheet:

                            valuedump.Add(AddCellPair("C11", data.permitNo));
                            // The site name and operator share one cell, joined by " / ". A null
                            // on either side shows as an empty part, because string concatenation
                            // treats null as empty.
                            valuedump.Add(AddCellPair("A14", data.siteName + " / " + data.siteOperator));
                            valuedump.Add(AddCellPair("B20", data.user));
                            valuedump.Add(AddCellPair("B21", data.userPosition));
                            valuedump.Add(AddCellPair("B22", data.userContactNo));
                            break;

                        case WasteReturnWorksheets.NIEAWasteReceived:

                            valuedump.Add(AddCellPair("B" + rowId, data.EWCCode));
                            valuedump.Add(AddCellPair("C" + rowId, data.Area));
                            valuedump.Add(AddCellPair("D" + rowId, data.SicCode));
                            valuedump.Add(AddCellPair("E" + rowId, data.State));
                            valuedump.Add(AddCellPair("F" + rowId, data.Tonne.ToString()));
                            valuedump.Add(AddCellPair("G" + rowId, "Tonnes"));

                            // The operation code goes into one of two columns by its first letter:
                            // codes starting with "R" go to column H and codes starting with "D"
                            // go to column I. A null, empty or other code fills neither. The
                            // removed table below uses the same rule with columns G and H.
                            if (!string.IsNullOrEmpty(data.WasteOperationCode) && data.WasteOperationCode.StartsWith("R"))
                                valuedump.Add(AddCellPair("H" + rowId, data.WasteOperationCode));

                            if (!string.IsNullOrEmpty(data.WasteOperationCode) && data.WasteOperationCode.StartsWith("D"))
                                valuedump.Add(AddCellPair("I" + rowId, data.WasteOperationCode));

                            break;

                        case WasteReturnWorksheets.NIEAWasteRemoved:

                            valuedump.Add(AddCellPair("B" + rowId, data.EWCCode));
                            valuedump.Add(AddCellPair("C" + rowId, data.Area));
                            valuedump.Add(AddCellPair("D" + rowId, data.State));
                            valuedump.Add(AddCellPair("E" + rowId, data.Tonne.ToString()));
                            valuedump.Add(AddCellPair("F" + rowId, "Tonnes"));

                            if (!string.IsNullOrEmpty(data.WasteOperationCode) && data.WasteOperationCode.StartsWith("R"))
                                valuedump.Add(AddCellPair("G" + rowId, data.WasteOperationCode));

                            if (!string.IsNullOrEmpty(data.WasteOperationCode) && data.WasteOperationCode.StartsWith("D"))
                                valuedump.Add(AddCellPair("H" + rowId, data.WasteOperationCode));

                            break;
                    }
                    break;
                // The NRW cases match the EA members, so the shared sheet names are filled with
                // NRW positions here. The front sheet sits a few rows higher than in the EA layout
                // and has no address lines.
                case (int)EARegionalType.NRW:
                    switch (worksheet)
                    {

                        case WasteReturnWorksheets.EAFrontSheet:

                            valuedump.Add(AddCellPair("B22", data.siteOperator));
                            valuedump.Add(AddCellPair("B24", data.permitNo));
                            valuedump.Add(AddCellPair("B26", data.siteName));

                            valuedump.Add(AddCellPair("B29", data.facilityCodeDesc));

                            valuedump.Add(AddCellPair("H37", data.user));
                            valuedump.Add(AddCellPair("H38", data.userPosition));
                            valuedump.Add(AddCellPair("H39", data.userContactNo));

                            valuedump.Add(AddCellPair("K39", data.formDate));

                            break;

                        case WasteReturnWorksheets.EAWasteReceived:

                            valuedump.Add(AddCellPair("B" + rowId, data.Area));
                            valuedump.Add(AddCellPair("C" + rowId, data.EWCCode));
                            valuedump.Add(AddCellPair("D" + rowId, data.ProductDescription));
                            valuedump.Add(AddCellPair("E" + rowId, data.WasteOperationCode));
                            valuedump.Add(AddCellPair("F" + rowId, data.Municipal ? "Yes" : "No"));
                            valuedump.Add(AddCellPair("G" + rowId, data.Degradable ? "Yes" : "No"));
                            // NRW writes tonnage as a number, not text. A null Tonne becomes 0
                            // through GetValueOrDefault, so the cell shows 0 and not blank.
                            valuedump.Add(AddNumCellPair("H" + rowId, data.Tonne.GetValueOrDefault()));

                            break;

                        case WasteReturnWorksheets.EAWasteRemoved:

                            valuedump.Add(AddCellPair("B" + rowId, data.Area));
                            valuedump.Add(AddCellPair("C" + rowId, data.EWCCode));
                            valuedump.Add(AddCellPair("D" + rowId, data.WasteOperationCode));
                            valuedump.Add(AddNumCellPair("E" + rowId, data.Tonne.GetValueOrDefault()));
                            break;
                    }
                    break;
            }
            return new ExcelPageValues
            {
                Cells = valuedump
            };
        }

        public static string SepaAddressDetails(WasteOut data)
        {
            string address = "";

            address = data.DisposalLocation;

            if (!string.IsNullOrEmpty(data.addressLn1))
            {
                // If DisposalLocation is null, concatenation treats it as empty, so the result
                // then starts with ", ".
                address += ", " + data.addressLn1;
            }

            if (!string.IsNullOrEmpty(data.addressLn2))
            {
                address += ", " + data.addressLn2;
            }

            if (!string.IsNullOrEmpty(data.addressLn3))
            {
                address += ", " + data.addressLn3;
            }

            if (!string.IsNullOrEmpty(data.addressLn4))
            {
                address += ", " + data.addressLn4;
            }

            if (!string.IsNullOrEmpty(data.LicenceNumber))
            {
                address += " " + data.LicenceNumber;
            }

            return address;
        }

        /// <summary>
        /// Builds a text cell and leaves NumericalValue null, so AddExcelCell takes the text
        /// branch.
        /// </summary>
        public static ExcelCellKeyValuePair AddCellPair(string cellId, string cellValue)
        {
            return new ExcelCellKeyValuePair()
            {
                CellId = cellId,
                CellValue = cellValue
            };
        }

        /// <summary>
        /// Builds a numeric cell. Because NumericalValue is set, AddExcelCell writes the decimal
        /// itself instead of CellValue, so the value stays numeric in Excel.
        /// </summary>
        public static ExcelCellKeyValuePair AddNumCellPair(string cellId, decimal cellValue)
        {
            return new ExcelCellKeyValuePair()
            {
                CellId = cellId,
                NumericalValue = cellValue
            };
        }

        /// <summary>
        /// Writes every pair in Cells in list order. A null Cells would throw here, but
        /// GenerateDataTemplateData always supplies a list, even an empty one.
        /// </summary>
        public static void AddExcelData(ExcelWorksheet worksheet, ExcelPageValues data)
        {
            foreach (var cellData in data.Cells)
                AddExcelCell(worksheet, cellData);
        }

        /// <summary>
        /// The branch picks numeric or text. Inside it, the sheet name picks how the cell is
        /// reached. The three names compared here are the front-sheet string values from the enum.
        /// Those sheets set the value on the addressed range directly, while table sheets set it
        /// through the first element of the range's enumeration.
        /// </summary>
        public static void AddExcelCell(ExcelWorksheet worksheet, ExcelCellKeyValuePair pair)
        {
            if (pair.NumericalValue != null && pair.NumericalValue.HasValue)
            {
                if (worksheet.Name.ToLower() == "front sheet" || worksheet.Name.ToLower() == "site_information" || worksheet.Name.ToLower() == "site information")
                    worksheet.Cells[pair.CellId].Value = pair.NumericalValue.GetValueOrDefault();
                else
                    worksheet.Cells[pair.CellId].ElementAt(0).Value = pair.NumericalValue.GetValueOrDefault();
            }
            else
            {
                // A null text value is written as an empty string, so null fields, such as a
                // missing address line or the result of SepaAddressDetails, produce a blank cell.
                if (worksheet.Name.ToLower() == "front sheet" || worksheet.Name.ToLower() == "site_information" || worksheet.Name.ToLower() == "site information")
                    worksheet.Cells[pair.CellId].Value = pair.CellValue ?? "";
                else
                    worksheet.Cells[pair.CellId].ElementAt(0).Value = pair.CellValue ?? "";
            }
        }        
    }
}
