/*
 * Defines three attributes, each holding one read-only string fixed by its constructor.
 */
using System;

namespace Zalronia.Core
{
    /// <summary>
    /// Attribute that holds a string value for the member it decorates.
    /// </summary>
    public class StringValue : Attribute
    {
        public StringValue(string value)
        {
            Value = value;
        }

        /// <summary>
        /// EnumHelper reads this when building list items with UseStringValue set.
        /// </summary>
        public string Value { get; }
    }

    /// <summary>
    /// Has the same shape as StringValue but is a separate type, so lookups by attribute type tell
    /// them apart.
    /// </summary>
    public class DescriptionStringValue : Attribute
    {
        public DescriptionStringValue(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }

    public class TitleStringValue : Attribute
    {
        public TitleStringValue(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }


}
