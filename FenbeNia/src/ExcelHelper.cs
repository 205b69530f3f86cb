/*
 * Holds shared number, date and money format pattern strings for spreadsheet cells.
 */
namespace FenbeNia
{
    public class ExcelHelper
    {
        public const string NUMBER_INT = "#,##0";
        public const string NUMBER_2DP = "0.00";
        public const string DATE_ISO = "yyyy/mm/dd";
        public const string DATE_UK = "dd/mm/yyyy";
        public const string MONEY_GBP_2DP = "£#,##0.00";
    }
}
