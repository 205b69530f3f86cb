/*
 * Checks that AddExcelWorksheet writes nothing when given a null record and an empty WasteOut
 * list, leaving the sheet blank.
 */
using System.Collections.Generic;
using FenbeNia;
using OfficeOpenXml;
using Xunit;

namespace Zalronia.Tests.WasteReturns
{
    public class WasteReturnFrontSheetTests
    {
        [Fact]
        public void AFrontSheetForAPeriodWithNoRecordsIsLeftBlank()
        {
            using (var package = new ExcelPackage())
            {
                ExcelWorksheet sheet = package.Workbook.Worksheets.Add("site_information");

                WasteReturnReportHelper.AddExcelWorksheet(sheet, null, new List<WasteReturnReportHelper.WasteOut>(), 3);

                // EPPlus reports a null Dimension only when no cell holds a value.
                Assert.Null(sheet.Dimension);
            }
        }
    }
}
