/*
 * Lists comparison functions for mobile notification filters; each member carries a description
 * for display and a StringValue token, and values run from zero to eleven.
 */
namespace Zalronia.Core.MobileNotifications
{
    public enum MobileNotificationAttributeFunction
    {
        /// <summary>
        /// Each token is set on its member and is not derived from the member's name, so renaming a
        /// member leaves its token unchanged.
        /// </summary>
        [DescriptionStringValue("Equal To Any"), StringValue("EQUAL_TO_ANY")]
        EqualToAny,
        [DescriptionStringValue("Equal To All"), StringValue("EQUAL_TO_ALL")]
        EqualToAll,
        [DescriptionStringValue("Not Equal To All"), StringValue("NOT_EQUAL_TO_ALL")]
        NotEqualToAll,
        [DescriptionStringValue("Not Equal To Any"), StringValue("NOT_EQUAL_TO_ANY")]
        NotEqualToAny,
        /// <summary>
        /// The Like group pairs Any and All with negated forms, the same pattern as the Equal group
        /// above it.
        /// </summary>
        [DescriptionStringValue("Like Any"), StringValue("LIKE_ANY")]
        LikeAny,
        [DescriptionStringValue("Not Like Any"), StringValue("NOT_LIKE_ANY")]
        NotLikeAny,
        [DescriptionStringValue("Like All"), StringValue("LIKE_ALL")]
        LikeAll,
        [DescriptionStringValue("Not Like All"), StringValue("NOT_LIKE_ALL")]
        NotLikeAll,
        /// <summary>
        /// The four ordering comparisons come next and take values eight to eleven.
        /// </summary>
        [DescriptionStringValue("Greater Than"), StringValue("GREATER_THAN")]
        GreaterThan,
        [DescriptionStringValue("Greater Than Or Equal To"), StringValue("GREATER_THAN_OR")]
        GreaterThanOrEqualTo,
        [DescriptionStringValue("Less Than"), StringValue("LESS_THAN")]
        LessThan,
        [DescriptionStringValue("Less Than Or Equal To"), StringValue("LESS_THAN_OR_EQUAL_TO")]
        LessThanOrEqualTo,
    }
}
