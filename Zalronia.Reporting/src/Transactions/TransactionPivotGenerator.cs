using OfficeOpenXml;
using OfficeOpenXml.Drawing.Chart;
using OfficeOpenXml.Table;
using OfficeOpenXml.Table.PivotTable;
using System.Collections.Generic;
using System.Linq;
using System;
using System.IO;

namespace Zalronia.Reporting.Transactions
{
    /// <summary>
    /// Class to generate the excel worksheet containing the pivot table
    /// </summary>
    public class TransactionPivotGenerator
    {
        /// <summary>
        /// Given the transaction headers query, create a set of data to be output to the sheet
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public static MemoryStream generatePivotSheet(List<PivotTransactionItem> items)
        {      
            // The package writes into mem, and a copy of its bytes is returned, so the returned
            // stream stays usable after both using blocks dispose the originals.
            using (var mem = new MemoryStream())
            {
                using (var package = new ExcelPackage(mem))
                {
                    //Create the worksheet 
                    var ws = package.Workbook.Worksheets.Add("TestSheet");

                    //Load all the data into it. 
                    ExcelRangeBase range = ws.Cells["A1"].LoadFromCollection(items, true, TableStyles.Medium2);


                    // Make some default formatting for selected columns 
                    ws.Cells[2, 2, range.End.Row, 2].Style.Numberformat.Format = "dd-mm-yy";

                    // Create a worksheet for doing a very basic pivot table 
                    ExcelWorksheet wspivot = package.Workbook.Worksheets.Add("PivotSimple");



                    #region Simple Pivot

                    //Create the Pivot table based on the template range 
                    ExcelPivotTable pivotTable = wspivot.PivotTables.Add(wspivot.Cells["A1"], range, "Tickets");


                    //Lets add a default Row field in the pivot table 
                    pivotTable.RowFields.Add(pivotTable.Fields[5]);

                    //Add a datafield 
                    var field = pivotTable.DataFields.Add(pivotTable.Fields[12]);
                    field.Format = "#,##0";
                    pivotTable.DataOnRows = true;

                    //Add a chart 
                    ExcelChart chart = wspivot.Drawings.AddChart("PivotChart", eChartType.Pie, pivotTable);
                    chart.SetPosition(1, 0, 4, 0);
                    chart.SetSize(600, 400);

                    #endregion




                    #region Grouped pivot 

                    //Start by setting up the worksheet 
                    ExcelWorksheet wsddp = package.Workbook.Worksheets.Add("PivotDateGrp");

                    //Create the pivot table 
                    ExcelPivotTable pivotTableddg = wsddp.PivotTables.Add(wsddp.Cells["A3"], range, "ByAccountAndDate");
                    pivotTableddg.RowFields.Add(pivotTableddg.Fields["AccountName"]);

                    //Adding the column here will automatically group the results 
                    ExcelPivotTableField tgroup = pivotTableddg.RowFields.Add(pivotTableddg.Fields["TicketDate"]);
                    // Grouping by years and quarters creates separate group fields. The quarter
                    // field is looked up next.
                    tgroup.AddDateGrouping(eDateGroupBy.Years | eDateGroupBy.Quarters);

                    //Rename the date fields they group to 
                    ExcelPivotTableField quarterfield = pivotTableddg.Fields.GetDateGroupField(eDateGroupBy.Quarters);
                    // Quarter grouping has six items: values before the range, four quarters, and
                    // values after the range. Items 0 and 5 mark those outer items.
                    quarterfield.Items[0].Text = "<";
                    quarterfield.Items[1].Text = "Q1";
                    quarterfield.Items[2].Text = "Q2";
                    quarterfield.Items[3].Text = "Q3";
                    quarterfield.Items[4].Text = "Q4";
                    quarterfield.Items[5].Text = ">";

                    //Add in a filter by account no 
                    ExcelPivotTableField accountFilter = pivotTableddg.PageFields.Add(pivotTableddg.Fields["AccountNo"]);

                    field = pivotTableddg.DataFields.Add(pivotTableddg.Fields["Weight"]);
                    field.Format = "#,##0";
                    field = pivotTableddg.DataFields.Add(pivotTableddg.Fields["Quantity"]);
                    field.Format = "#,##0";
                    field = pivotTableddg.DataFields.Add(pivotTableddg.Fields["NettTotal"]);
                    // The currency symbol is part of the format string, so it does not change with
                    // culture.
                    field.Format = "£#,##0";
                    pivotTableddg.DataOnRows = false;

                    #endregion



                    //Save out 
                    package.Save();


                    return new MemoryStream(mem.ToArray());


                }
            }


        }
    }

    /// <summary>
    /// The property order sets the sheet column order and the pivot field positions used above.
    /// </summary>
    public class PivotTransactionItem
    {
        public Int64 Id { get; set; }
        public DateTime TicketDate { get; set; }
        public string TicketNo { get; set; }
        public bool Internal { get; set; }
        public string AccountNo { get; set; }
        public string AccountName { get; set; }
        public string AddressNo { get; set; }
        public string AddressName { get; set; }
        public string ProductCode { get; set; }
        public string UnitCode { get; set; }
        public string OutletCode { get; set; }
        public decimal Weight { get; set; }
        public decimal Quantity { get; set; }
        public decimal Price { get; set; }
        public decimal NettTotal { get; set; }
        public bool Invoiced { get; set; }

    }
}
