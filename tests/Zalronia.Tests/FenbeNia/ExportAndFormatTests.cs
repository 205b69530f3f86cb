/*
 * Exercises export and formatting helpers with fixed inputs: CSV row building, weight text, the
 * daily supervisor PIN, lenient parsing of imported flags and numbers, and screening of free text
 * before SQL. The weight test changes the thread culture so its expected separators hold, and puts
 * the old culture back afterwards.
 */
using System;
using System.Globalization;
using System.Threading;
using FenbeNia;
using Xunit;

namespace Zalronia.Tests.FenbeNia
{
    public class ExportAndFormatTests
    {
        [Fact]
        public void CsvExportRowKeepsItsColumnsAndQuotesOnlyCommaFields()
        {
            var csv = new CsvBuilder();
            // Null becomes an empty field, and only the field holding a comma is wrapped in
            // quotes.
            csv.AppendRecord("ACC001", null, "Smith, J", 12.5m);
            // Line breaks and a lone quote are dropped, while a field already wrapped in quotes
            // and the =\"...\" form are written as given.
            csv.AppendRecord("line\r\nbreak", "ab\"c", "\"10082017\"", "=\"0042\"");

            // Each record ends with CR LF.
            Assert.Equal("ACC001,,\"Smith, J\",12.5\r\n" +
                         "linebreak,abc,\"10082017\",=\"0042\"\r\n", csv.ToString());
        }

        [Fact]
        public void WeighbridgeWeightsShowAsTonnesOrWholeKilograms()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
            try
            {
                // 12345 kg is 12.345 tonnes, rounded to two places as 12.35.
                Assert.Equal("12.35", TonnageHelper.Format(12345m));
                Assert.Equal("0.50", TonnageHelper.FormatLoadTon(500m));
                // FormatLoad stays in kilograms, rounding 12345.6 to 12,346 with a thousands
                // separator.
                Assert.Equal("12,346", TonnageHelper.FormatLoad(12345.6m));
                Assert.Equal("", TonnageHelper.Format(null));
                Assert.Equal("", TonnageHelper.FormatLoad(null));
            }
            finally
            {
                // Restored in finally so that a failed assert does not leave en-GB on the test
                // thread.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void SupervisorPinIsTheLastFourDigitsOfTheSquaredDayNumber()
        {
            // 1 January 2024 is day 19723 since 1970; 19723 squared is 388996729.
            Assert.Equal("6729", SupervisorPINHelper.GenerateSupervisorPIN(new DateTime(2024, 1, 1, 17, 30, 0)));
            // Day 10 squared is 100, padded to four digits.
            Assert.Equal("0100", SupervisorPINHelper.GenerateSupervisorPIN(new DateTime(1970, 1, 11)));
        }

        [Fact]
        public void ImportedFlagsAreReadFromTheirFirstCharacter()
        {
            Assert.True(ParseHelper.ParseBool("Yes"));
            // "1" counts as true as well as text starting with Y; empty text and DBNull give
            // false.
            Assert.True(ParseHelper.ParseBool("1"));
            Assert.False(ParseHelper.ParseBool("No"));
            Assert.False(ParseHelper.ParseBool(""));
            Assert.False(ParseHelper.ParseBool((object)DBNull.Value));
            // The Try forms give null, or the given default, instead of false or 0 when the value
            // cannot be read.
            Assert.Null(ParseHelper.TryParseBool(DBNull.Value));
            Assert.Null(ParseHelper.TryParseInt32("12a"));
            Assert.Equal(7, ParseHelper.TryParseInt32("x", 7));
        }

        [Fact]
        public void FreeTextIsScreenedBeforeItReachesSql()
        {
            // The single quote is doubled, which is the SQL escape for a quote inside a literal.
            Assert.Equal("O''Neil", SqlInjectionScreeningHelper.SafeSqlLiteral("O'Neil"));
            Assert.True(SqlInjectionScreeningHelper.CheckValidInput("Skip 8 yard"));
            Assert.False(SqlInjectionScreeningHelper.CheckValidInput("1; DROP TABLE Accounts"));
            // One failing entry fails the whole set, and an empty set passes.
            Assert.False(SqlInjectionScreeningHelper.CheckValidInputs(new[] { "ok", "x'--" }));
            Assert.True(SqlInjectionScreeningHelper.CheckValidInputs(new string[0]));
        }
    }
}
