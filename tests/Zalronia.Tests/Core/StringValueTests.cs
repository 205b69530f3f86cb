/*
 * Pins how enum members show through their string values: the list items built from an enum, the
 * extension that reads a member's string value, and the two lookups back from a string value or a
 * description to a member, including the exception when no member carries the text.
 */
using System;
using System.Linq;
using Zalronia.Core;
using Zalronia.Core.MobileNotifications;
using Zalronia.Core.Modules.RMC.BatchPlant.CommandSeries;
using Xunit;

namespace Zalronia.Tests.Core
{
    public class StringValueTests
    {
        [Fact]
        public void ListItemsShowTheStringValuesWithTheNumericValue()
        {
            var items = EnumHelper.Get_ListItems<HazJobType>(false, true, true);

            Assert.Equal(new[] { "Bulk", "Drums", "Service", "Offshore", "Lab Smalls" }, items.Select(i => i.Text));
            // The item values are the members' own numbers, not positions: 4 is absent and Lab
            // Smalls is 5.
            Assert.Equal(new[] { "0", "1", "2", "3", "5" }, items.Select(i => i.Value));
        }

        [Fact]
        public void MembersWithoutAStringValueFallBackToTheirName()
        {
            var items = EnumHelper.Get_ListItems<MessageType>(false, true, true);

            // Members with no string value are listed under their name in the items, while
            // GetStringValue itself gives null for them.
            Assert.Equal("None", items[0].Text);
            Assert.Equal("  1", items[1].Text);
            Assert.Equal("ReturnToIdle", items[2].Text);
            Assert.Null(MessageType.None.GetStringValue());
        }

        [Fact]
        public void StringValuesReadThroughTheExtensionMethods()
        {
            Assert.Equal("Lab Smalls", HazJobType.LabSmalls.GetStringValue());
            // The string value comes back exactly as declared, trailing space included.
            Assert.Equal("Product Code mismatch ", StatusCode.C.GetStringValue());
            Assert.Equal("reference", SchedulerParameters.Reference1.GetStringValue());
            // Lookup matches the declared string value, "GREATER_THAN_OR", not the member's full
            // name. Passing the longer text below throws an ArgumentException.
            Assert.Equal(MobileNotificationAttributeFunction.GreaterThanOrEqualTo, "GREATER_THAN_OR".GetEnumValueFromStringValue<MobileNotificationAttributeFunction>());
            // The description lookup reads a different attribute from the string-value lookup.
            // Text that no member's description carries throws.
            Assert.Equal(MobileNotificationFilterAttribute.RoundTemplateId, "Round Template".GetEnumValueFromDescriptionStringValue<MobileNotificationFilterAttribute>());
        }

        [Fact]
        public void AStringValueThatNoMemberCarriesThrows()
        {
            Assert.Throws<ArgumentException>(() => "GREATER_THAN_OR_EQUAL_TO".GetEnumValueFromStringValue<MobileNotificationAttributeFunction>());
            Assert.Throws<ArgumentException>(() => "Session Type".GetEnumValueFromDescriptionStringValue<MobileNotificationFilterAttribute>());
        }
    }
}
