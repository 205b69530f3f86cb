/*
 * View model for a settings screen. It holds rows of setting definitions and user-modified
 * settings, the category, section and subcategory lists, and the chosen filters and search text.
 * Each Setting row turns its stored value and its default into display text and reports whether
 * the value equals the default. Boolean settings show Yes or No. List settings map a stored value
 * back to its label through ListValues, a comma-separated list of label:value pairs.
 */
namespace FenbeNia.Models.Administration.Settings
{
    using System;
    using System.Collections.Generic;
    using System.Web;
    using Zalronia.DataBase;
    using Zalronia.Core;
    using Zalronia.Core.Administration.Settings;

    public class SettingsVM : BaseVM
    {
        public class Setting
        {
            public int       Id            { get; set; }
            public string    Key           { get; set; }
            public string    Name          { get; set; }
            public string    Description   { get; set; }
            public string    Summary       { get; set; }
            public string    Value         { get; set; }
            public string    DefaultValue  { get; set; }
            public string    Category      { get; set; }
            public string    SubCategory   { get; set; }
            public string    Section       { get; set; }
            public string    Keywords      { get; set; }
            public SettingsDefinitionType Type       { get; set; }
            /// <summary>
            /// Used only for List settings. The format is comma-separated label:value pairs, for
            /// example "Daily:1,Weekly:7", where the label comes first.
            /// </summary>
            public string    ListValues     { get; set; }

            public string ValueToDisplay
            {
                get
                {
                    if (Type == SettingsDefinitionType.Boolean)
                    {
                        // Yes when SettingsHelper.CastAsBool reads the value as true; false is
                        // passed to it as the fallback.
                        return SettingsHelper.CastAsBool(Value, false) ? "Yes": "No";  
                    }
                    else if (Type == SettingsDefinitionType.List)
                    {
                        // Each pair is split on ':' and its second part is compared with Value
                        // using case-sensitive ordinal equality. With "Daily:1,Weekly:7" and Value
                        // "7", the result is "Weekly".
                        string[] values = ListValues.ToString().Split(',');

                        foreach (string value in values)
                        {
                            string[] pair = value.Split(':');
                            if (pair[1].Equals(Value))
                            {
                                return pair[0];
                            }
                        }
                    }
                    
                    // Reached for non-boolean, non-list types and for a list value that matches no
                    // pair, so the raw stored value is shown.
                    return Value;
                }
            }
            /// <summary>
            /// Same mapping as ValueToDisplay, applied to DefaultValue, so a default can be shown
            /// beside the current value.
            /// </summary>
            public string DefaultValueToDisplay
            {
                get
                {
                    if (Type == SettingsDefinitionType.Boolean)
                    {
                        return SettingsHelper.CastAsBool(DefaultValue, false) ? "Yes": "No";  
                    }
                    else if (Type == SettingsDefinitionType.List)
                    {
                        string[] values = ListValues.ToString().Split(',');

                        foreach (string value in values)
                        {
                            string[] pair = value.Split(':');
                            if(pair[1].Equals(DefaultValue))
                            {
                                return pair[0];
                            }
                        }
                    }
                    
                    return DefaultValue;
                }
            }
            public bool ValueMatchesDefault
            {
                get
                {
                    // If either side is null the result is false, even when both are null.
                    if (Value == null || DefaultValue == null) return false;
                    
                    // Booleans are compared as text forms rather than by exact string. For a true
                    // default, only "1" or "True" in any case match; for a false default, only "0"
                    // or "False". A default of "1" with value "TRUE" gives true, but "yes" never
                    // matches.
                    if (Type == SettingsDefinitionType.Boolean)
                    {
                        if(SettingsHelper.CastAsBool(DefaultValue, false))
                        {
                            return Value.Equals("1") || Value.Equals("True", StringComparison.OrdinalIgnoreCase);
                        }
                        else
                        {
                            return Value.Equals("0") || Value.Equals("False", StringComparison.OrdinalIgnoreCase);
                        }
                    }
                    else return Value.Equals(DefaultValue);
                }
            }
        };

        /// <summary>
        /// All five lists start empty rather than null.
        /// </summary>
        public SettingsVM()
        {
            UserModifiedSettings = new List<Setting>();
            Definitions= new List<Setting>();
            Categories = new List<string>();
            Sections = new List<string>();
            SubCategories = new List<string>();
        }
        public string Category { get; set; }
        public string Section { get; set; }
        public string SubCategory { get; set; }
        public string SearchString { get; set; }

        public List<string> Categories { get; set; }
        public List<string> Sections { get; set; }
        public List<string> SubCategories { get; set; }
        public List<Setting> UserModifiedSettings { get; set; }
        public List<Setting> Definitions { get; set; }

        public bool ShowAllSettings { get; set; }
    }
}
