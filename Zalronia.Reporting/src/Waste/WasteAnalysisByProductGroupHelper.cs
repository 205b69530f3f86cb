/*
 * Builds an Excel report of net weights by month and waste type for a date range, optionally
 * narrowed to one account and one address. Get_WasteAnalysisByProductGroupVM supplies a default
 * range for the form, and Get_Report turns a filled model into the workbook. Get_Report queries
 * transaction items, attaches recycling and energy recovery shares from matching products, and
 * loads the rows into memory once. Those rows are grouped by calendar month and then by waste
 * type. Each month gets its own worksheet, and a final Environmental Summary sheet lays the same
 * months out as columns. Net weights are divided by 1000 for display, and the finished workbook is
 * returned as a memory stream.
 */
using System;
using System.Drawing.Printing;
using System.Linq;
using System.Web;
using FenbeNia;
using FenbeNia.Models;
using FenbeNia.Models.Reporting.Waste;
using Zalronia.DataBase;
using System.IO;
using Zalronia.Core;
using OfficeOpenXml.Table.PivotTable;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using System.Drawing;

namespace Zalronia.Reporting.Waste
{
    /// <summary>
    /// Stateless holder of two static methods: one seeds the report form model, the other renders a
    /// filled model into a workbook stream.
    /// </summary>
    public class WasteAnalysisByProductGroupHelper
    {
        /// <summary>
        /// Returns a model whose range runs from 1 January to 31 December of the current year. Both
        /// dates are formatted with ToShortDateString, so they follow the current culture's short
        /// date pattern.
        /// </summary>
        public static WasteAnalysisByProductGroupVM Get_WasteAnalysisByProductGroupVM()
        {
            var m = new WasteAnalysisByProductGroupVM();
            var date = DateTime.Today;
            date = new DateTime(date.Year, 1, 1);
            m.FromDate = date.ToShortDateString();

            date = DateTime.Today;
            date = new DateTime(date.Year, 12, 31);
            m.ToDate = date.ToShortDateString();

            return m;
        }

        /// <summary>
        /// Reads the model's dates and optional account and address numbers through dc. It returns
        /// the finished workbook as a stream positioned at its start.
        /// </summary>
        public static MemoryStream Get_Report(WasteAnalysisByProductGroupVM model, FileOutputType fileType, ZalroniaDataContext dc)
        {
            // Divisor that turns stored net weights into the figures shown on the month sheets and
            // in the hazardous total. The environmental rows further down divide by a literal 1000
            // instead, so both must change together.
            var KilogramsInTonnes = 1000;

            #region Get Data

            
            var fromDate = model.FromDate.ToNullDateTime(DateTime.Today);
            var toDate = model.ToDate.ToNullDateTime(DateTime.Today);
            // Moving the end forward one day and comparing with < in the query makes the range
            // include the whole last day. A ToDate of the 31st becomes midnight of the 1st, so
            // items stamped any time on the 31st still qualify; the To Date cell on each sheet
            // subtracts the day again for display.
            toDate = toDate.Value.AddDays(1);
            // The account and address filters below are applied only when these lookups return an
            // id. A null id leaves the query unfiltered on that field.
            var accountId = AccountHelper.GetAccountIdFromAccountNo(model.AccountNo, dc, false);
            var addressId = AddressHelper.GetAddressIdFromAddressNo(model.AddressNo, dc);

            var colour = Color.FromArgb(226, 239, 218);

            // Still a deferred query. It keeps undeleted items on undeleted transactions of event
            // type 3, 8 or 9 that have a non-zero net weight and a non-empty waste type, within
            // the half-open range from fromDate up to but not including toDate.
            var t = dc.TransactionItems.Where(a => a.Deleted == false && a.Transaction.Deleted == false && (a.Transaction.EventTypeId == 3 || a.Transaction.EventTypeId == 8 || a.Transaction.EventTypeId == 9) && a.Netweight != null && a.Netweight != 0 && a.WasteType != null && a.WasteType != "" && a.Transaction.EventTimestamp >= fromDate.Value.Date && a.Transaction.EventTimestamp < toDate.Value.Date);
            if (accountId != null)
            {
                t = t.Where(a => a.Transaction.AccountId == accountId);
            }
            if (addressId != null)
            {
                t = t.Where(a => a.Transaction.AddressId == addressId);
            }
            var transactionItems = t;

            // Only undeleted products take part in the join, so an item whose waste type matches
            // only a deleted product gets no product row.
            var products = dc.Products.Where(x => x.Deleted == false);

            // GroupJoin followed by SelectMany over DefaultIfEmpty is a left outer join on
            // WasteType equal to Product.Code, so items are kept even without a product match. The
            // recycled percentage is taken only when Recycled is true, and the energy recovered
            // percentage only when EnergyRecovery is true; otherwise each becomes 0. ToList runs
            // the query once, and all later work is in memory.
            var preProcessedData = transactionItems.GroupJoin(products, a => a.WasteType,
                                                           p => p.Code, (a, p) => new
                                                           {
                                                             a,
                                                             p = p
                                                           })
                                            .SelectMany(x => x.p.DefaultIfEmpty(), (a, p) => new
                                            {
                                                EventTimestamp = a.a.Transaction.EventTimestamp,
                                                ProductGroupId = a.a.ProductGroupId,
                                                ProductGroupCode = a.a.ProductGroupCode,
                                                ProductGroupDesc = a.a.ProductGroupDesc,
                                                TicketNo = a.a.Transaction.TicketNo,
                                                AccountCode = a.a.Transaction.AccountCode,
                                                AccountName = a.a.Transaction.AccountName,
                                                CollectionAddressNo = a.a.Transaction.CollectionAddressNo,
                                                CollectionAddressName = a.a.Transaction.CollectionAddressName,
                                                CollectionAddress1 = a.a.Transaction.CollectionAddress1,
                                                ProductCode = a.a.ProductCode,
                                                ProductDescription = a.a.ProductDescription,
                                                WasteType = a.a.WasteType,
                                                WasteTypeDescription = a.a.WasteTypeDescription,
                                                ContainedInProductCode = a.a.ContainedInProductCode,
                                                ContainedInProductDescription = a.a.ContainedInProductDescription,
                                                Quantity = a.a.Quantity,
                                                Netweight = a.a.Netweight,
                                                RecycledPercentage = p.Recycled ?? false ? p.RecycledPercentage ?? 0 : 0,
                                                RDFPercentage = p.EnergyRecovery ? p.EnergyRecoveredPercentage ?? 0 : 0,
                                            }).ToList();

            // Groups rows by year and month, then within each month by waste type code plus
            // description, ordered by description. This stays a deferred LINQ to Objects query, so
            // every later foreach regroups the list. It does so in the same year-then-month order
            // each time, which keeps the environmental sheet's month columns aligned from row to
            // row.
            var allWasteGroups = preProcessedData.GroupBy(a => new { Month = a.EventTimestamp.Value.Month, MonthString = a.EventTimestamp.Value.ShortNameOfMonth(), Year = a.EventTimestamp.Value.Year }).Select(a => new
            {
                Month = a.Key.Month,
                MonthString = a.Key.MonthString,
                Year = a.Key.Year,
                WasteTypeGroups = a.GroupBy(b => new
                {
                    b.WasteType,
                    Description = b.WasteTypeDescription
                }).OrderBy(b => b.Key.Description)
            }).OrderBy(a => a.Year).ThenBy(a => a.Month);

            #endregion

            // The package is disposed when this block ends, after its bytes have been copied out.
            using (ExcelPackage package = new ExcelPackage())
            {
                #region Add Worksheets
                // One worksheet per month that has data; months without qualifying items get no
                // sheet and no environmental column.
                foreach (var month in allWasteGroups)//worksheets
                {
                    var worksheetName = month.MonthString + " " + month.Year.ToString();
                    var worksheet = package.Workbook.Worksheets.Add(worksheetName);
                    worksheet.Cells[1, 1].Value = "From Date: " + fromDate.ToShortDateString();
                    worksheet.Cells[1, 2].Value = "To Date: " + toDate.Value.AddDays(-1).ToShortDateString();



                    // Row 2 stays blank. Each waste type then takes a header row, one row per item
                    // and a total row, followed by two empty rows. For example, 4 items starting
                    // at row 3 put their total on row 8, and the next header starts on row 11.
                    int row = 3;
                    //start of waste type
                    foreach (var wt in month.WasteTypeGroups)
                    {
                        //header for waste group
                        worksheet.Cells[row, 1, row, 8].Style.Font.Bold = true;
                        worksheet.Cells[row, 1, row, 8].Style.Fill.PatternType = ExcelFillStyle.Solid;
                        worksheet.Cells[row, 1, row, 8].Style.Fill.BackgroundColor.SetColor(System.Drawing.Color.LightGray);
                        // The eight headings match, in order, the eight properties of the
                        // projection loaded below. Container receives the product code, and Waste
                        // Type receives the waste type code.
                        worksheet.Cells[row, 1].Value = "Account";
                        worksheet.Cells[row, 2].Value = "Address";
                        worksheet.Cells[row, 3].Value = "Container";
                        worksheet.Cells[row, 4].Value = "Waste Type";
                        worksheet.Cells[row, 5].Value = "Date";
                        worksheet.Cells[row, 6].Value = "Ticket No";
                        worksheet.Cells[row, 7].Value = "Quantity";
                        worksheet.Cells[row, 8].Value = "Net Weight";
                        row++;

                        // Rows are sorted by timestamp, and dates become short date strings. Net
                        // weight is divided by 1000 and rounded to three places, so 1234.5678
                        // becomes 1.235. LoadFromCollection writes the properties as columns in
                        // declaration order, starting at column A.
                        var data = wt.OrderBy(a => a.EventTimestamp).Select(a => new { AccountName = a.AccountName, CollectionAddressName = a.CollectionAddressName, ProductCode = a.ProductCode, WasteType = a.WasteType, EventTimestamp = a.EventTimestamp.Value.ToShortDateString(), TicketNo = a.TicketNo, Quantity = a.Quantity, Netweight = Math.Round(a.Netweight == null ? 0 : (decimal)(a.Netweight / KilogramsInTonnes), 3) });
                        worksheet.Cells["A" + row.ToString()].LoadFromCollection(data);
                        // Advances past exactly the data rows, which holds because the collection
                        // is loaded without a header row.
                        row += wt.Count();

                        worksheet.Cells[row, 7, row, 8].Style.Font.Bold = true;
                        worksheet.Cells[row, 7, row, 8].Style.Fill.PatternType = ExcelFillStyle.Solid;
                        worksheet.Cells[row, 7, row, 8].Style.Fill.BackgroundColor.SetColor(System.Drawing.Color.LightGray);
                        worksheet.Cells[row, 7].Value = "Total";
                        // Divides the unrounded sum, so the total can differ from adding the
                        // rounded rows. Three items of 0.4 each show 0.000, but their total shows
                        // 0.001.
                        worksheet.Cells[row, 8].Value = Math.Round((wt.Sum(a => (decimal)a.Netweight) == null ? 0 : wt.Sum(a => (decimal)a.Netweight) / KilogramsInTonnes), 3);
                        row += 3;
                    }
                    //end of waste type

                    //start summary
                    worksheet.Cells[row, 1, row, 2].Style.Font.Bold = true;
                    // Summary block below the last waste type block: one row per waste type, in
                    // the same description order as the blocks.
                    worksheet.Cells[row, 1, row, 2].Style.Fill.PatternType = ExcelFillStyle.Solid;
                    worksheet.Cells[row, 1, row, 2].Style.Fill.BackgroundColor.SetColor(System.Drawing.Color.LightGray);
                    worksheet.Cells[row, 1].Value = "Waste Type";
                    worksheet.Cells[row, 2].Value = "Total";
                    row++;

                    foreach (var wt in month.WasteTypeGroups)
                    {
                        // Same sum as the block total but rounded to two places, so 1234.5678
                        // shows 1.23 here and 1.235 in the block above.
                        var netWeightInTonnes = Math.Round(wt.Sum(a => (decimal)a.Netweight) == null ? 0 : wt.Sum(a => (decimal)a.Netweight) / KilogramsInTonnes, 2);
                        worksheet.Cells[row, 1].Value = wt.Key.Description;
                        worksheet.Cells[row, 2].Value = netWeightInTonnes;
                        row++;
                    }
                    //end summary
                    worksheet.Cells[worksheet.Dimension.Address].AutoFitColumns();
                    package.Workbook.Worksheets.MoveToEnd(worksheetName);
                }

                #region Environmental Sheet

                // Added after all month sheets, whether or not any data was found.
                var environmentalSummarySheet = package.Workbook.Worksheets.Add("Environmental Summary");
                // Distinct waste type descriptions from all months, sorted, become the rows. Codes
                // are not part of this key, so types that share a description share a row.
                var uniqueWasteTypes = allWasteGroups.SelectMany(a => a.WasteTypeGroups).Select(g => g.Key.Description).Distinct().OrderBy(a => a).ToList();

                int eRow = 3;

                // column holds row 2, where the headings go, and col walks across that row.
                int column = eRow - 1;
                // With N months, Waste Type sits in column 1, the months in columns 2 to N+1 and
                // Total in column N+2. For three months that is A, then B to D, then E.
                var col = 1;
                environmentalSummarySheet.Cells[column, col].Style.Fill.PatternType = ExcelFillStyle.Solid;
                environmentalSummarySheet.Cells[column, col].Style.Fill.BackgroundColor.SetColor(colour);
                environmentalSummarySheet.Cells[column, col].Value = "Waste Type";
                col++;
                foreach (var wt in allWasteGroups)
                {
                    environmentalSummarySheet.Cells[column, col].Style.HorizontalAlignment = ExcelHorizontalAlignment.Right;
                    environmentalSummarySheet.Cells[column, col].Style.Fill.PatternType = ExcelFillStyle.Solid;
                    environmentalSummarySheet.Cells[column, col].Style.Fill.BackgroundColor.SetColor(colour);
                    environmentalSummarySheet.Cells[column, col].Value = wt.MonthString + " " + wt.Year.ToString();
                    col++;
                }
                environmentalSummarySheet.Cells[column, col].Style.HorizontalAlignment = ExcelHorizontalAlignment.Right;
                environmentalSummarySheet.Cells[column, col].Style.Fill.PatternType = ExcelFillStyle.Solid;
                environmentalSummarySheet.Cells[column, col].Style.Fill.BackgroundColor.SetColor(colour);
                environmentalSummarySheet.Cells[column, col].Value = "Total";

                foreach (var row in uniqueWasteTypes)
                {
                    var eCol = 1;

                    environmentalSummarySheet.Cells[eRow, eCol].Value = row;
                    eCol++;

                    decimal rowTotal = 0;
                    foreach (var wt in allWasteGroups)
                    {
                        decimal MonthTotal = 0;
                        // Matches by description only; where two codes in one month share a
                        // description, FirstOrDefault reads the first group. A month without the
                        // type leaves MonthTotal at 0.
                        var wasteTypeValue = wt.WasteTypeGroups.FirstOrDefault(a => a.Key.Description == row);
                        if (wasteTypeValue != null)
                        {
                            // MonthTotal is kept undivided and rounded to two places. The cell
                            // shows it divided by 1000, and rowTotal adds the undivided values so
                            // the row total is divided only once. Monthly totals of 1500 and 2600
                            // show as 1.5 and 2.6, with a row total of 4.1.
                            MonthTotal = Math.Round(wasteTypeValue.Sum(g => g.Netweight) ?? 0, 2);
                        }
                        environmentalSummarySheet.Cells[eRow, eCol].Value = Math.Round((MonthTotal != 0 ? MonthTotal / 1000 : 0), 2);
                        rowTotal += MonthTotal;

                        eCol++;
                    }


                    environmentalSummarySheet.Cells[eRow, eCol].Style.Fill.PatternType = ExcelFillStyle.Solid;
                    environmentalSummarySheet.Cells[eRow, eCol].Style.Fill.BackgroundColor.SetColor(colour);
                    environmentalSummarySheet.Cells[eRow, eCol].Value = Math.Round(rowTotal / 1000, 2);

                    eRow++;
                }

                // Total Waste adds every waste type per month. Unlike the rows above,
                // pprTotalWaste adds the already rounded per-month figures, so it can differ
                // slightly from dividing the grand sum.
                decimal pprTotalWaste = 0;
                int eCol2 = 1;
                environmentalSummarySheet.Cells[eRow, eCol2].Style.Fill.PatternType = ExcelFillStyle.Solid;
                environmentalSummarySheet.Cells[eRow, eCol2].Style.Fill.BackgroundColor.SetColor(colour);
                environmentalSummarySheet.Cells[eRow, eCol2].Value = "Total Waste";
                eCol2++;

                foreach (var wt in allWasteGroups)
                {
                    var value = wt.WasteTypeGroups.Sum(g => g.Sum(a => a.Netweight)) ?? 0;
                    var convertedValue = Math.Round(value != 0 ? value / 1000 : 0, 2);
                    environmentalSummarySheet.Cells[eRow, eCol2].Style.Fill.PatternType = ExcelFillStyle.Solid;
                    environmentalSummarySheet.Cells[eRow, eCol2].Style.Fill.BackgroundColor.SetColor(colour);
                    environmentalSummarySheet.Cells[eRow, eCol2].Value = convertedValue;
                    pprTotalWaste += convertedValue;
                    eCol2++;
                }
               
                // eCol2 now equals N+2, the Total column, because the loop advanced it once per
                // month.
                environmentalSummarySheet.Cells[eRow, eCol2].Style.Fill.PatternType = ExcelFillStyle.Solid;
                environmentalSummarySheet.Cells[eRow, eCol2].Style.Fill.BackgroundColor.SetColor(colour);
                environmentalSummarySheet.Cells[eRow, eCol2].Value = pprTotalWaste;

                decimal totalRecyclers = 0;
                decimal totalRdf = 0;

                int eColttlRecon = 1;

                // Leaves one empty row below Total Waste before the recycling and RDF rows.
                eRow = eRow+2;
                environmentalSummarySheet.Cells[eRow, eColttlRecon].Value = "Total Recycling";
                eColttlRecon++;
                foreach (var wt in allWasteGroups)
                {
                    // Only items with a positive percentage count, each adding net weight times
                    // its percentage over 100. For example, 2000 at 25 percent adds 500, shown as
                    // 0.5.
                    var value = wt.WasteTypeGroups.Sum(g => g.Sum(a => a.RecycledPercentage > 0 ? (a.Netweight * (a.RecycledPercentage / 100)) : 0)) ?? 0;
                    var convertedValue = Math.Round(value != 0 ? value / 1000 : 0, 2);
                    environmentalSummarySheet.Cells[eRow, eColttlRecon].Value = convertedValue;
                    totalRecyclers += convertedValue;
                    eColttlRecon++;
                }
                // Reuses eCol2 as the Total column; this lines up because every loop walks the
                // same months in the same order.
                environmentalSummarySheet.Cells[eRow, eCol2].Style.Fill.PatternType = ExcelFillStyle.Solid;
                environmentalSummarySheet.Cells[eRow, eCol2].Style.Fill.BackgroundColor.SetColor(colour);
                environmentalSummarySheet.Cells[eRow, eCol2].Value = totalRecyclers;

                eColttlRecon = 1;
                eRow++;
                environmentalSummarySheet.Cells[eRow, eColttlRecon].Value = "Total RDF";
                eColttlRecon++;
                foreach (var wt in allWasteGroups)
                {
                    // Same calculation as the recycling row, but using the energy recovery share.
                    var value = wt.WasteTypeGroups.Sum(g => g.Sum(a => a.RDFPercentage > 0 ? (a.Netweight * (a.RDFPercentage / 100)) : 0)) ?? 0;
                    var convertedValue = Math.Round(value != 0 ? value / 1000 : 0, 2);
                    environmentalSummarySheet.Cells[eRow, eColttlRecon].Value = convertedValue;
                    totalRdf += convertedValue;
                    eColttlRecon++;
                }
                environmentalSummarySheet.Cells[eRow, eCol2].Style.Fill.PatternType = ExcelFillStyle.Solid;
                environmentalSummarySheet.Cells[eRow, eCol2].Style.Fill.BackgroundColor.SetColor(colour);
                environmentalSummarySheet.Cells[eRow, eCol2].Value = totalRdf;

     

                #region 2nd Table

                //First Table
                var cellColumn = 1;
                // Three boxes sit two rows below Total RDF, each made of a heading row and four
                // filled rows. Recycling Process YTD takes columns 1 to 2, Hazardous Waste YTD
                // columns 4 to 7, and Annual Environmental Savings columns 9 to 12.
                var cellRow = eRow+2;
                var cellRowPlusOne = cellRow + 1;
                var cellRowPlusTwo = cellRow + 2;
                var cellRowPlusThree = cellRow + 3;
                var cellRowPlusFour = cellRow + 4;

                environmentalSummarySheet.Cells[cellRow, cellColumn, cellRow, cellColumn + 1].Style.Fill.PatternType = ExcelFillStyle.Solid;
                environmentalSummarySheet.Cells[cellRow, cellColumn, cellRow, cellColumn + 1].Style.Fill.BackgroundColor.SetColor(colour);
                environmentalSummarySheet.Cells[cellRow, cellColumn, cellRow, cellColumn + 1].Merge = true;
                environmentalSummarySheet.Cells[cellRow, cellColumn, cellRow, cellColumn + 1].Value = "Recycling Process YTD";

                environmentalSummarySheet.Cells[cellRowPlusOne, cellColumn, cellRowPlusFour, cellColumn + 1].Style.Fill.PatternType = ExcelFillStyle.Solid;
                environmentalSummarySheet.Cells[cellRowPlusOne, cellColumn, cellRowPlusFour, cellColumn + 1].Style.Fill.BackgroundColor.SetColor(System.Drawing.Color.LightYellow);

                environmentalSummarySheet.Cells[cellRowPlusOne, cellColumn].Value = "Recycled";
                // Repeats the year totals already written at the end of the Total Recycling and
                // Total RDF rows.
                environmentalSummarySheet.Cells[cellRowPlusOne, cellColumn + 1].Value = totalRecyclers;

                environmentalSummarySheet.Cells[cellRowPlusTwo, cellColumn].Value = "RDF";
                environmentalSummarySheet.Cells[cellRowPlusTwo, cellColumn + 1].Value = totalRdf;

                environmentalSummarySheet.Cells[cellRowPlusThree, cellColumn].Value = "Compost";
                // Compost and Reused values are written as empty strings.
                environmentalSummarySheet.Cells[cellRowPlusThree, cellColumn + 1].Value = "";

                environmentalSummarySheet.Cells[cellRowPlusFour, cellColumn].Value = "Reused";
                environmentalSummarySheet.Cells[cellRowPlusFour, cellColumn + 1].Value = "";

    
                cellColumn = 4;
                environmentalSummarySheet.Cells[cellRow, cellColumn, cellRow, cellColumn + 3].Style.Fill.PatternType = ExcelFillStyle.Solid;
                environmentalSummarySheet.Cells[cellRow, cellColumn, cellRow, cellColumn + 3].Style.Fill.BackgroundColor.SetColor(colour);
                environmentalSummarySheet.Cells[cellRow, cellColumn, cellRow, cellColumn + 3].Merge = true;
                environmentalSummarySheet.Cells[cellRow, cellColumn, cellRow, cellColumn + 3].Value = "Hazardous Waste YTD";


                environmentalSummarySheet.Cells[cellRowPlusOne, cellColumn, cellRowPlusFour, cellColumn + 3].Style.Fill.PatternType = ExcelFillStyle.Solid;
                environmentalSummarySheet.Cells[cellRowPlusOne, cellColumn, cellRowPlusFour, cellColumn + 3].Style.Fill.BackgroundColor.SetColor(System.Drawing.Color.LightYellow);

                // The label is merged over the box's first three columns, and the fourth column
                // holds the value.
                environmentalSummarySheet.Cells[cellRowPlusTwo, cellColumn, cellRowPlusTwo, cellColumn + 2].Merge = true;
                environmentalSummarySheet.Cells[cellRowPlusTwo, cellColumn].Value = "Total Hazardous Waste";
                // Sums net weight divided by 1000 over every item whose product group code is HZ,
                // across all months, without rounding.
                environmentalSummarySheet.Cells[cellRowPlusTwo, cellColumn + 3].Value = allWasteGroups.Sum(g => g.WasteTypeGroups.Sum(a => a.Where(b => b.ProductGroupCode == "HZ").Sum(b => b.Netweight / KilogramsInTonnes)));

                environmentalSummarySheet.Cells[cellRowPlusThree, cellColumn, cellRowPlusThree, cellColumn + 2].Merge = true;
                environmentalSummarySheet.Cells[cellRowPlusThree, cellColumn].Value = "Hazardous Waste Reg Exempt?";



                cellColumn = 9;


                environmentalSummarySheet.Cells[cellRow, cellColumn, cellRow, cellColumn + 3].Style.Fill.PatternType = ExcelFillStyle.Solid;
                environmentalSummarySheet.Cells[cellRow, cellColumn, cellRow, cellColumn + 3].Style.Fill.BackgroundColor.SetColor(colour);
                environmentalSummarySheet.Cells[cellRow, cellColumn, cellRow, cellColumn + 3].Merge = true;
                environmentalSummarySheet.Cells[cellRow, cellColumn, cellRow, cellColumn + 3].Value = "Annual Environmental Savings";

                environmentalSummarySheet.Cells[cellRowPlusOne, cellColumn, cellRowPlusFour, cellColumn + 3].Style.Fill.PatternType = ExcelFillStyle.Solid;
                environmentalSummarySheet.Cells[cellRowPlusOne, cellColumn, cellRowPlusFour, cellColumn + 3].Style.Fill.BackgroundColor.SetColor(System.Drawing.Color.LightYellow);

                // Each savings label is merged over the first three columns of its box, leaving
                // the fourth column separate.
                environmentalSummarySheet.Cells[cellRowPlusOne, cellColumn, cellRowPlusOne, cellColumn + 2].Merge = true;
                environmentalSummarySheet.Cells[cellRowPlusOne, cellColumn].Value = "Energy from Compost (KWh)";

                environmentalSummarySheet.Cells[cellRowPlusTwo, cellColumn, cellRowPlusTwo, cellColumn + 2].Merge = true;
                environmentalSummarySheet.Cells[cellRowPlusTwo, cellColumn].Value = "M3 Landfill Saved";

                environmentalSummarySheet.Cells[cellRowPlusThree, cellColumn, cellRowPlusThree, cellColumn + 2].Merge = true;
                environmentalSummarySheet.Cells[cellRowPlusThree, cellColumn].Value = "Trees Saved";

                environmentalSummarySheet.Cells[cellRowPlusFour, cellColumn, cellRowPlusFour, cellColumn + 2].Merge = true;
                environmentalSummarySheet.Cells[cellRowPlusFour, cellColumn].Value = "CO2 Saved";


                #endregion

                // Autofit runs after every cell is written, so column widths reflect the final
                // contents.
                environmentalSummarySheet.Cells[environmentalSummarySheet.Dimension.Address].AutoFitColumns();
                package.Workbook.Worksheets.MoveToEnd("Environmental Summary");
                #endregion

                #endregion Environmental Sheet

                if (package.Workbook.Worksheets.Count == 0)
                {
                    package.Workbook.Worksheets.Add("No data");
                }

                // GetAsByteArray serialises the workbook. Wrapping the bytes in a new MemoryStream
                // gives the caller a stream that outlives the disposed package.
                return new MemoryStream(package.GetAsByteArray());
            }
        }
    }
}
