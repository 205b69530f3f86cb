/*
 * Describes which columns the quick search box may look in, split into a material set and a skips
 * set, with every column a switch stored under its own lowercase key. QuickSearchObject holds a
 * SearchColumnsObject, which holds one MaterialSearchColumns and one SkipSearchColumns. These
 * wrappers carry only object references, while every switch value lives in the settings store
 * reached through SettingsHelper with AppConfig.dc. Each get loads and converts stored text; each
 * set loads first to compare, then saves "True" or "False" only on a change. Because nothing is
 * cached, separate instances read and write the same switches.
 */
using System;

namespace FenbeNia.Settings.Objects
{
    /// <summary>
    /// Quick search: the columns the top search box looks in, per module.
    /// </summary>
    public class QuickSearchObject
    {
        /// <summary>
        /// Created eagerly so a fresh QuickSearchObject can be walked down to any column switch
        /// without null checks. The object lives only in memory and is not saved anywhere.
        /// </summary>
        private SearchColumnsObject _searchColumns = new SearchColumnsObject();

        public SearchColumnsObject SearchColumns
        {
            get { return _searchColumns; }
            // SearchColumnsObject defines no equality operator, so != compares references.
            // Reassigning the same instance does nothing, and any other instance, null included,
            // replaces the field. No stored switch changes, because the switches live in the
            // store.
            set { if (value != _searchColumns) _searchColumns = value; }
        }

        /// <summary>
        /// Groups the two per-module column sets. It holds references only, so creating or
        /// replacing one neither loads nor saves a setting.
        /// </summary>
        public class SearchColumnsObject
        {
            /// <summary>
            /// Both fields start filled so SearchColumns.Material and SearchColumns.Skips can be
            /// used at once. Building them touches no setting, since their classes declare no
            /// fields.
            /// </summary>
            private MaterialSearchColumns _material = new MaterialSearchColumns();
            private SkipSearchColumns _skips = new SkipSearchColumns();

            public MaterialSearchColumns Material
            {
                get { return _material; }
                // Uses the same reference check as the outer setter. A new MaterialSearchColumns
                // reads exactly the same keys, so this assignment changes no search column.
                set { if (value != _material) _material = value; }
            }

            public SkipSearchColumns Skips
            {
                get { return _skips; }
                // The keys of this set use the quicksearchskips prefix and the Material keys use
                // quicksearchmaterial, so the two modules never share a stored entry.
                set { if (value != _skips) _skips = value; }
            }
        }

        /// <summary>
        /// Material order columns searched; each is on until switched off.
        /// </summary>
        public class MaterialSearchColumns
        {
            public bool AccountName
            {
                // Each material key is quicksearchmaterial plus the lowercased property name. The
                // true handed to CastAsBool gives the summary's rule that a column is searched
                // until it is switched off.
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchmaterialaccountname", AppConfig.dc), true); }
                set
                {
                    // The comparison re-reads the store through the getter, so one assignment
                    // costs a load and at most one save.
                    if (value != AccountName)
                    {
                        // Example: with no stored entry, the getter yields true. Assigning false
                        // passes the check and saves "False", and later gets return false.
                        SettingsHelper.SaveSetting("quicksearchmaterialaccountname", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool AccountNo
            {
                // The getter and setter literals must stay identical. If only one were edited,
                // assignments would go to a key the getter never reads, and the column would seem
                // stuck on.
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchmaterialaccountno", AppConfig.dc), true); }
                set
                {
                    // Assigning true when the entry already reads true, or is absent, issues no
                    // save. Reapplying a whole form of unchanged ticks therefore writes nothing.
                    if (value != AccountNo)
                    {
                        SettingsHelper.SaveSetting("quicksearchmaterialaccountno", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool AccountNoAlternative
            {
                // AccountNoAlternative has its own key, apart from AccountNo, so turning one off
                // leaves the other searched.
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchmaterialaccountnoalternative", AppConfig.dc), true); }
                set
                {
                    if (value != AccountNoAlternative)
                    {
                        SettingsHelper.SaveSetting("quicksearchmaterialaccountnoalternative", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool AddressCounty
            {
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchmaterialaddresscounty", AppConfig.dc), true); }
                set
                {
                    // Switching the county column back on saves "True" explicitly rather than
                    // clearing the entry. After any save, the key holds text and the fallback no
                    // longer applies.
                    if (value != AddressCounty)
                    {
                        SettingsHelper.SaveSetting("quicksearchmaterialaddresscounty", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool AddressLine1
            {
                // AddressLine1 to AddressLine3 are three separate switches. Neither module
                // declares an AddressLine4, although the skips set has a DeliveryAddressLine4.
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchmaterialaddressline1", AppConfig.dc), true); }
                set
                {
                    if (value != AddressLine1)
                    {
                        SettingsHelper.SaveSetting("quicksearchmaterialaddressline1", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool AddressLine2
            {
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchmaterialaddressline2", AppConfig.dc), true); }
                set
                {
                    if (value != AddressLine2)
                    {
                        SettingsHelper.SaveSetting("quicksearchmaterialaddressline2", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool AddressLine3
            {
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchmaterialaddressline3", AppConfig.dc), true); }
                set
                {
                    if (value != AddressLine3)
                    {
                        SettingsHelper.SaveSetting("quicksearchmaterialaddressline3", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool AddressName
            {
                // AddressName and AddressShortName are separate keys, so one can be searched while
                // the other is not.
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchmaterialaddressname", AppConfig.dc), true); }
                set
                {
                    if (value != AddressName)
                    {
                        SettingsHelper.SaveSetting("quicksearchmaterialaddressname", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool AddressNo
            {
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchmaterialaddressno", AppConfig.dc), true); }
                set
                {
                    if (value != AddressNo)
                    {
                        SettingsHelper.SaveSetting("quicksearchmaterialaddressno", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool AddressPostcode
            {
                // AddressPostcode is independent of DeliveryAddressPostcode. Turning off the
                // account address postcode still leaves delivery postcodes searched unless that
                // switch is turned off too.
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchmaterialaddresspostcode", AppConfig.dc), true); }
                set
                {
                    if (value != AddressPostcode)
                    {
                        SettingsHelper.SaveSetting("quicksearchmaterialaddresspostcode", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool AddressShortName
            {
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchmaterialaddressshortname", AppConfig.dc), true); }
                set
                {
                    if (value != AddressShortName)
                    {
                        SettingsHelper.SaveSetting("quicksearchmaterialaddressshortname", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool AddressTown
            {
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchmaterialaddresstown", AppConfig.dc), true); }
                set
                {
                    // Example: with "False" stored, the getter returns false. Assigning true then
                    // differs, so "True" is saved and the town column is searched again.
                    if (value != AddressTown)
                    {
                        SettingsHelper.SaveSetting("quicksearchmaterialaddresstown", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool ContactEmail
            {
                // ContactEmail is a separate key from OrderedByEmail, so a match on one address
                // field does not depend on the other switch.
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchmaterialcontactemail", AppConfig.dc), true); }
                set
                {
                    if (value != ContactEmail)
                    {
                        SettingsHelper.SaveSetting("quicksearchmaterialcontactemail", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool ContactTel
            {
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchmaterialcontacttel", AppConfig.dc), true); }
                set
                {
                    if (value != ContactTel)
                    {
                        SettingsHelper.SaveSetting("quicksearchmaterialcontacttel", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool CustOrderNo
            {
                // CustOrderNo and OrderNo are distinct keys. Disabling one still lets the search
                // match on the other number.
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchmaterialcustorderno", AppConfig.dc), true); }
                set
                {
                    if (value != CustOrderNo)
                    {
                        SettingsHelper.SaveSetting("quicksearchmaterialcustorderno", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool DeliveryAddressLine1
            {
                // Material orders offer three delivery columns, DeliveryAddressLine1,
                // DeliveryAddressName and DeliveryAddressPostcode. The skips set adds lines two to
                // four and a number.
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchmaterialdeliveryaddressline1", AppConfig.dc), true); }
                set
                {
                    if (value != DeliveryAddressLine1)
                    {
                        SettingsHelper.SaveSetting("quicksearchmaterialdeliveryaddressline1", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool DeliveryAddressName
            {
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchmaterialdeliveryaddressname", AppConfig.dc), true); }
                set
                {
                    if (value != DeliveryAddressName)
                    {
                        SettingsHelper.SaveSetting("quicksearchmaterialdeliveryaddressname", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool DeliveryAddressPostcode
            {
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchmaterialdeliveryaddresspostcode", AppConfig.dc), true); }
                set
                {
                    if (value != DeliveryAddressPostcode)
                    {
                        SettingsHelper.SaveSetting("quicksearchmaterialdeliveryaddresspostcode", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool OrderNo
            {
                // With OrderNo and every other material switch set false, each getter returns
                // false; nothing in this class stops all columns being off.
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchmaterialorderno", AppConfig.dc), true); }
                set
                {
                    if (value != OrderNo)
                    {
                        SettingsHelper.SaveSetting("quicksearchmaterialorderno", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool OrderedByEmail
            {
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchmaterialorderedbyemail", AppConfig.dc), true); }
                set
                {
                    if (value != OrderedByEmail)
                    {
                        SettingsHelper.SaveSetting("quicksearchmaterialorderedbyemail", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool OrderedByTel
            {
                // OrderedByTel is the last material switch. Adding a column here means a new
                // property with its own unique quicksearchmaterial key, read and written under the
                // same literal.
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchmaterialorderedbytel", AppConfig.dc), true); }
                set
                {
                    if (value != OrderedByTel)
                    {
                        SettingsHelper.SaveSetting("quicksearchmaterialorderedbytel", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }
        }

        /// <summary>
        /// Skip order columns searched; each is on until switched off.
        /// </summary>
        public class SkipSearchColumns
        {
            public bool AccountName
            {
                // The skip switches mirror the material ones key by key, with quicksearchskips in
                // place of quicksearchmaterial. Setting Material.AccountName to false leaves
                // Skips.AccountName true.
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchskipsaccountname", AppConfig.dc), true); }
                set
                {
                    // The getter runs before any save, as in every setter here. Assigning false to
                    // an unset entry reads true, differs, and saves "False".
                    if (value != AccountName)
                    {
                        SettingsHelper.SaveSetting("quicksearchskipsaccountname", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool AccountNo
            {
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchskipsaccountno", AppConfig.dc), true); }
                set
                {
                    if (value != AccountNo)
                    {
                        SettingsHelper.SaveSetting("quicksearchskipsaccountno", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool AccountNoAlternative
            {
                // As in the material set, AccountNoAlternative and AccountNo are stored apart, so
                // each must be switched on its own.
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchskipsaccountnoalternative", AppConfig.dc), true); }
                set
                {
                    if (value != AccountNoAlternative)
                    {
                        SettingsHelper.SaveSetting("quicksearchskipsaccountnoalternative", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool AddressCounty
            {
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchskipsaddresscounty", AppConfig.dc), true); }
                set
                {
                    if (value != AddressCounty)
                    {
                        SettingsHelper.SaveSetting("quicksearchskipsaddresscounty", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool AddressLine1
            {
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchskipsaddressline1", AppConfig.dc), true); }
                set
                {
                    if (value != AddressLine1)
                    {
                        SettingsHelper.SaveSetting("quicksearchskipsaddressline1", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool AddressLine2
            {
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchskipsaddressline2", AppConfig.dc), true); }
                set
                {
                    if (value != AddressLine2)
                    {
                        SettingsHelper.SaveSetting("quicksearchskipsaddressline2", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool AddressLine3
            {
                // Example: after AddressLine3 has been set false, reading it loads "False" and
                // returns false. Assigning false again matches and saves nothing.
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchskipsaddressline3", AppConfig.dc), true); }
                set
                {
                    if (value != AddressLine3)
                    {
                        SettingsHelper.SaveSetting("quicksearchskipsaddressline3", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool AddressName
            {
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchskipsaddressname", AppConfig.dc), true); }
                set
                {
                    if (value != AddressName)
                    {
                        SettingsHelper.SaveSetting("quicksearchskipsaddressname", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool AddressNo
            {
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchskipsaddressno", AppConfig.dc), true); }
                set
                {
                    if (value != AddressNo)
                    {
                        SettingsHelper.SaveSetting("quicksearchskipsaddressno", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool AddressPostcode
            {
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchskipsaddresspostcode", AppConfig.dc), true); }
                set
                {
                    if (value != AddressPostcode)
                    {
                        SettingsHelper.SaveSetting("quicksearchskipsaddresspostcode", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool AddressShortName
            {
                // Its key, quicksearchskipsaddressshortname, must differ from
                // quicksearchskipsaddressname; sharing one would tie the two switches together.
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchskipsaddressshortname", AppConfig.dc), true); }
                set
                {
                    if (value != AddressShortName)
                    {
                        SettingsHelper.SaveSetting("quicksearchskipsaddressshortname", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool AddressTown
            {
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchskipsaddresstown", AppConfig.dc), true); }
                set
                {
                    if (value != AddressTown)
                    {
                        SettingsHelper.SaveSetting("quicksearchskipsaddresstown", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool ContactEmail
            {
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchskipscontactemail", AppConfig.dc), true); }
                set
                {
                    if (value != ContactEmail)
                    {
                        SettingsHelper.SaveSetting("quicksearchskipscontactemail", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool ContactTel
            {
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchskipscontacttel", AppConfig.dc), true); }
                set
                {
                    if (value != ContactTel)
                    {
                        SettingsHelper.SaveSetting("quicksearchskipscontacttel", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool ContainerNo
            {
                // ContainerNo exists only in this set; MaterialSearchColumns declares no such
                // property and no quicksearchmaterialcontainerno key is used.
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchskipscontainerno", AppConfig.dc), true); }
                set
                {
                    if (value != ContainerNo)
                    {
                        SettingsHelper.SaveSetting("quicksearchskipscontainerno", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool CustOrderNo
            {
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchskipscustorderno", AppConfig.dc), true); }
                set
                {
                    if (value != CustOrderNo)
                    {
                        SettingsHelper.SaveSetting("quicksearchskipscustorderno", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool DeliveryAddressLine1
            {
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchskipsdeliveryaddressline1", AppConfig.dc), true); }
                set
                {
                    if (value != DeliveryAddressLine1)
                    {
                        SettingsHelper.SaveSetting("quicksearchskipsdeliveryaddressline1", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool DeliveryAddressLine2
            {
                // DeliveryAddressLine2 to DeliveryAddressLine4 have no material counterparts. Each
                // reads true until its own key holds "False".
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchskipsdeliveryaddressline2", AppConfig.dc), true); }
                set
                {
                    if (value != DeliveryAddressLine2)
                    {
                        SettingsHelper.SaveSetting("quicksearchskipsdeliveryaddressline2", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool DeliveryAddressLine3
            {
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchskipsdeliveryaddressline3", AppConfig.dc), true); }
                set
                {
                    if (value != DeliveryAddressLine3)
                    {
                        SettingsHelper.SaveSetting("quicksearchskipsdeliveryaddressline3", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool DeliveryAddressLine4
            {
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchskipsdeliveryaddressline4", AppConfig.dc), true); }
                set
                {
                    if (value != DeliveryAddressLine4)
                    {
                        SettingsHelper.SaveSetting("quicksearchskipsdeliveryaddressline4", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool DeliveryAddressName
            {
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchskipsdeliveryaddressname", AppConfig.dc), true); }
                set
                {
                    if (value != DeliveryAddressName)
                    {
                        SettingsHelper.SaveSetting("quicksearchskipsdeliveryaddressname", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool DeliveryAddressNo
            {
                // DeliveryAddressNo is also specific to skips. Its key sits beside
                // quicksearchskipsaddressno but is a different entry, so the two numbers switch
                // separately.
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchskipsdeliveryaddressno", AppConfig.dc), true); }
                set
                {
                    if (value != DeliveryAddressNo)
                    {
                        SettingsHelper.SaveSetting("quicksearchskipsdeliveryaddressno", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool DeliveryAddressPostcode
            {
                // Assigning the same value twice in a row saves at most once, since the second
                // assignment finds the stored value already equal.
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchskipsdeliveryaddresspostcode", AppConfig.dc), true); }
                set
                {
                    if (value != DeliveryAddressPostcode)
                    {
                        SettingsHelper.SaveSetting("quicksearchskipsdeliveryaddresspostcode", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool OrderNo
            {
                // OrderNo here is independent of Material.OrderNo; each module keeps its own order
                // number switch.
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchskipsorderno", AppConfig.dc), true); }
                set
                {
                    if (value != OrderNo)
                    {
                        SettingsHelper.SaveSetting("quicksearchskipsorderno", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool OrderedByEmail
            {
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchskipsorderedbyemail", AppConfig.dc), true); }
                set
                {
                    if (value != OrderedByEmail)
                    {
                        SettingsHelper.SaveSetting("quicksearchskipsorderedbyemail", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }

            public bool OrderedByTel
            {
                // OrderedByTel closes the skips set. As with each switch, a missing key reads as
                // true.
                get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quicksearchskipsorderedbytel", AppConfig.dc), true); }
                set
                {
                    if (value != OrderedByTel)
                    {
                        // The written "True" or "False" text comes from Convert.ToString and is
                        // read back by CastAsBool in the getter above.
                        SettingsHelper.SaveSetting("quicksearchskipsorderedbytel", Convert.ToString(value), AppConfig.dc);
                    }
                }
            }
        }
    }
}
