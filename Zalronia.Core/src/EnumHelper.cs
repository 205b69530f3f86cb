/*
 * Builds labelled list items from enum members, and orders or labels enum values through custom
 * attributes. Get_ListItems picks each item's text from a DisplayAttribute, a StringValue
 * attribute or the member name. It uses the two private readers, which return an empty string when
 * the attribute is absent so that the name is kept. SortEnumOnOrder and EnumGetOrderedValues both
 * order members by OrderAttribute. The last two methods read EnumMemberAttribute and
 * DescriptionAttribute for a single value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Web.UI.WebControls;
 
namespace Zalronia.Core
{
    public class EnumHelper
    {
        /// <summary>
        /// UseDisplayName wins over UseStringValue when both are true. Each item's Value is the
        /// member's number as a decimal string, and the list is sorted by Text unless orderByValue
        /// is set.
        /// </summary>
        public static List<ListItem> Get_ListItems<T>(Boolean UseDisplayName, Boolean UseStringValue, bool orderByValue = false)
        {
            var EnumList = Enum.GetValues(typeof(T)).Cast<T>();

            var items = new List<ListItem>();

            foreach (T enumItem in EnumList)
            {
                string name = enumItem.ToString();
                string val;

                Type type = enumItem.GetType();
                if (type != null && type.IsEnum)
                {
                    if (UseDisplayName)
                    {
                        val = GetDisplayName(type, enumItem);
                    }
                    else if (UseStringValue)
                    {
                        val = GetStringValue(type, enumItem);
                    }
                    else
                    {
                        val = "";
                    }

                    // A missing attribute, or a Display name left unset, gives null or empty here,
                    // so the member name is kept as the text.
                    if (!String.IsNullOrWhiteSpace(val))
                    {
                        name = val;
                    }
                }


                items.Add(new ListItem { Text = name, Value = Convert.ToInt32(enumItem).ToString() });
            }

            if (orderByValue)
            {
                // Values are parsed back to numbers so that, for example, 2 sorts before 10, which
                // a string comparison would reverse.
                return items.OrderBy(x => Convert.ToInt32(x.Value)).ToList();
            }

            return items.OrderBy(x => x.Text).ToList();
        }

        private static string GetDisplayName(Type type, object enumVal)
        {
            var memInfo = type.GetMember(enumVal.ToString());
            if (memInfo.Length > 0)
            {
                var descAttribs = memInfo[0].GetCustomAttributes(typeof(DisplayAttribute), false);
                if (descAttribs.Length > 0)
                {
                    var dataAnnotation = (DisplayAttribute)descAttribs[0];
                    // GetName returns the Name property, or its localized text when a ResourceType
                    // is set.
                    return dataAnnotation.GetName();
                }
            }

            // no display attribute val
            return "";
        }

        private static string GetStringValue(Type type, object enumVal)
        {
            var memInfo = type.GetField(enumVal.ToString());
            var stringValueAttributes =
                memInfo.GetCustomAttributes(typeof(StringValue), false) as StringValue[];

            return (stringValueAttributes.Length > 0) ? stringValueAttributes[0].Value : "";
        }

        public static T[] SortEnumOnOrder<T>()
        {
            Type myType = typeof(T);
            T[] myEnumVarArray = Enum.GetValues(myType).Cast<T>().ToArray();
            string[] myEnumNameArray = Enum.GetNames(myType);
            int[] myOrderIndexArray = Array.ConvertAll(myEnumNameArray, delegate (string n)
            {
                // Every member must carry an OrderAttribute, because indexing element zero throws
                // when one lacks it.
                var attr = (OrderAttribute)myType.GetField(n).GetCustomAttributes(typeof(OrderAttribute), false)[0];
                return attr.Order;
            });
            // GetValues and GetNames both list members in ascending value order, so the key array
            // lines up with the value array. Sorting the keys carries the values along: for
            // example, A with order 2 and B with order 1 gives [B, A].
            Array.Sort(myOrderIndexArray, myEnumVarArray);
            return myEnumVarArray;
        }

        public static IEnumerable<TEnum> EnumGetOrderedValues<TEnum>(Type enumType)
        {
            var members = enumType.GetFields(BindingFlags.Public | BindingFlags.Static);

            var list = new List<Tuple<int, TEnum>>();

            foreach (var member in members)
            {
                // Fields without an OrderAttribute are left out of the result rather than causing
                // an error.
                if (!(member.GetCustomAttributes(typeof(OrderAttribute), false).SingleOrDefault() is OrderAttribute attribute))
                    continue;

                list.Add(new Tuple<int, TEnum>(attribute.Order, (TEnum)member.GetValue(null)));
            }

            // OrderBy is stable, so members that share an order keep their field order.
            return list
                .OrderBy(x => x.Item1)
                .Select(x => x.Item2)
                .ToList();
        }

        /// <summary>
        /// Returns the Value attribute for a specific enum value's EnumMember attribute
        /// or null if there is no EnumMember attribute for the given value.
        /// </summary>
        /// <typeparam name="T">Type of the enum the value belongs to.</typeparam>
        /// <param name="enumVal">The enum value to search for.</param>
        /// <returns>The EnumMember value in the Value attribute, or null if the value has no EnumMember attribute whose value is not null.</returns>
        public static string GetEnumMemberAttrValue<T>(T enumVal)
        {
            var enumType = typeof(T);
            var memInfo = enumType.GetMember(enumVal.ToString());
            // A value with no matching member name, such as an undefined number, yields no member
            // and so a null result.
            var attr = memInfo.FirstOrDefault()?.GetCustomAttributes(false).OfType<EnumMemberAttribute>().FirstOrDefault();
            return attr?.Value;
        }

        /// <summary>
        /// Gets the description of an enum if it has one,
        /// otherwise returns the enum value formatted as a string
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetEnumDescription(Enum value)
        {
            var fi = value.GetType().GetField(value.ToString());

            var attributes =
                fi.GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];

            // Without a DescriptionAttribute, the member name is returned.
            return (attributes != null && attributes.Any()) ? attributes.First().Description : value.ToString();
        }
    }
}
