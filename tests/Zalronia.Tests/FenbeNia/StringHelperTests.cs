/*
 * Fixes the text shapes StringHelper produces from user settings, fixed-width plant fields,
 * weights, order text and imported values. Each case includes what the call returns for null,
 * empty or unreadable input.
 */
using System.Collections.Generic;
using FenbeNia;
using Xunit;

namespace Zalronia.Tests.FenbeNia
{
    public class StringHelperTests
    {
        [Fact]
        public void NotificationUserSettingsSplitIntoCleanLists()
        {
            // Entries are trimmed and blank ones are dropped.
            Assert.Equal(new List<string> { "anna", "bob" }, StringHelper.ConvertToList(" anna, ,bob ", ','));
            Assert.Empty(StringHelper.ConvertToList(null, ','));
            // Entries that are not numbers are skipped rather than turned into 0.
            Assert.Equal(new List<int> { 1, 5 }, StringHelper.ConvertToIntList("1,x,5", ','));
            Assert.Equal("a@x.com<br/>b@x.com", StringHelper.ConvertToHtmlList("a@x.com;b@x.com", ';'));
        }

        [Fact]
        public void BatchPlantFieldsAreFixedWidthAndTicketNumbersComeBackWithoutLeadingZeros()
        {
            // Short text is padded on the right with spaces, long text is cut to the width, and
            // null gives only spaces.
            Assert.Equal("12  ", StringHelper.FormatLength("12", 4));
            Assert.Equal("ABCDEFGH", StringHelper.FormatLength("ABCDEFGHIJ", 8));
            Assert.Equal("    ", StringHelper.FormatLength(null, 4));
            Assert.Equal("1234", StringHelper.RemovePreAppendingZeros("00001234"));
            // An all-zero value keeps one zero rather than becoming empty.
            Assert.Equal("0", StringHelper.RemovePreAppendingZeros("0000"));
        }

        [Fact]
        public void WeightsPrintWithoutTrailingZeros()
        {
            Assert.Equal("1250", StringHelper.RemoveAppendingZerosAndDot("1250.00"));
            Assert.Equal("12.5", StringHelper.RemoveAppendingZerosAndDot("12.500"));
            // Zeros are only stripped after a decimal point, so 1200 keeps its zeros.
            Assert.Equal("1200", StringHelper.RemoveAppendingZerosAndDot("1200"));
        }

        [Fact]
        public void OrderTextIsCleanedForSingleLineFieldsAndXml()
        {
            // CR LF is removed without adding a space, which joins the two words.
            Assert.Equal("Unit 4Main St", StringHelper.RemoveInvalidChrs("Unit 4\r\nMain St"));
            // Control character U+0001 is removed, but CR LF stays because XML allows it.
            Assert.Equal("Gate code\r\n1234", StringHelper.RemoveInvalidXMLChrs("Gate\u0001 code\r\n1234"));
            Assert.Null(StringHelper.RemoveInvalidXMLChrs(null));
            Assert.Equal("Ticket 1\r\n\r\nnotes", StringHelper.Join(new[] { "Ticket 1", "", "notes" }, "\r\n", omitEmpty: false));
            // omitEmpty defaults to true, so the empty middle entry adds no separator.
            Assert.Equal("Ticket 1\r\nnotes", StringHelper.Join(new[] { "Ticket 1", "", "notes" }, "\r\n"));
        }

        [Fact]
        public void ImportedValuesFallBackWhenUnreadable()
        {
            Assert.Equal(0, StringHelper.GetStringAsInt("abc"));
            Assert.Equal(12L, StringHelper.GetStringAsLong("12"));
            Assert.Null(StringHelper.GetDateFromString(" "));
            Assert.True(StringHelper.GetBooleanFromString("Yes"));
            Assert.False(StringHelper.GetBooleanFromString("0"));
            // A nullable type is reported by the full name of its underlying type.
            Assert.Equal("System.Decimal", StringHelper.GetPropertyTypeStringFromType(typeof(decimal?)));
        }
    }
}
