/*
 * Resolves a postcode to a non-deleted ZonePostcode row, and from it a zone code or zone id, by
 * querying dc.ZonePostcodes. It tries an exact match first and then, if that fails, shorter forms
 * of the postcode. The public wrappers return an empty string or null when nothing matches. Most
 * lookups ignore case and surrounding whitespace. The company-aware path instead matches
 * case-insensitively without trimming and falls back to rows that have no company.
 */
using System;
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia
{
    public class ZonePostcodeHelper
    {
        /// <summary>
        /// Both the postcode and the related zone's code must match; the Zone null check keeps rows
        /// without a zone from being dereferenced.
        /// </summary>
        public static ZonePostcode GetZoneCodeFromZoneAndPostcode(string zone, string postcode, ZalroniaDataContext dc)
        {
            return dc.ZonePostcodes.FirstOrDefault(a => a.Deleted == false && a.Postcode.ToLower().Trim() == postcode.ToLower().Trim() && a.Zone != null && a.Zone.Code.ToLower().Trim() == zone.ToLower().Trim());
        }

        public static string GetZoneCodeFromPostcode(string value, ZalroniaDataContext dc)
        {
            var zone = GetZoneFromValue(value, dc);
            return zone != null ? zone.Zone.Code : "";
        }

        public static int? GetZoneIdFromPostcode(string value, ZalroniaDataContext dc)
        {
            var zone = GetZoneFromValue(value, dc);
            return zone?.ZoneId;
        }

        public static string GetZoneFromValueStartsWith(string value, ZalroniaDataContext dc)
        {
            return GetZoneFromValueStartsWith(value, null, dc);
        }

        public static string GetZoneFromValueStartsWith(string value, int? companyId, ZalroniaDataContext dc)
        {
            var tmp = GetZoneFromValueStart(value, companyId, dc);
            return tmp != null ? tmp.Zone.Code : "";
        }

        /// <summary>
        /// Recurses by dropping the last character until a match is found or fewer than two
        /// characters remain, so a one-character prefix is never tried; "AB12" tries "AB12", "AB1",
        /// "AB".
        /// </summary>
        private static ZonePostcode GetZoneFromValueStart(string value, int? companyId, ZalroniaDataContext dc)
        {
            if (string.IsNullOrEmpty(value) || ((!String.IsNullOrEmpty(value)) && value.Length < 2))
            {
                return null;
            }
            var zone = GetZoneFromPostcodeStart(value, companyId, dc);
            if (zone != null)
            {
                return zone;
            }
            return GetZoneFromValueStart(value.Substring(0, value.Length - 1), companyId, dc);
        }

        /// <summary>
        /// Keeps the first space-separated part and shortens the second one character at a time
        /// down to empty, where Trim leaves the first part alone. For "AB1 2CD" it tries "AB1 2CD",
        /// "AB1 2C", "AB1 2", "AB1". The first pass repeats the full-postcode check, and any parts
        /// after the second are ignored.
        /// </summary>
        public static int? GetZoneIdFromPostcode_New(string postcode, ZalroniaDataContext dc)
        {
            ZonePostcode zone;

            // Check whether entire postcode is valid
            if (!string.IsNullOrWhiteSpace(postcode))
            {
                postcode = postcode.Trim();

                zone = GetZoneFromPostcode(postcode, dc);
                if (zone != null)
                {
                    return zone.ZoneId;
                }

                var postcodeSplit = postcode.Trim().Split(' ');
                if (postcodeSplit.Length > 1)
                {
                    for (var i = postcodeSplit[1].Length; i >= 0; i--)
                    {
                        var newPostcode = string.Format("{0} {1}", postcodeSplit[0], postcodeSplit[1].Substring(0, i)).Trim();
                        zone = GetZoneFromPostcode(newPostcode, dc);
                        if (zone != null)
                        {
                            return zone.ZoneId;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Four stages, each stopping at the first hit. It first shortens the second part down to
        /// one character, then shortens the first part alone down to one character. It then repeats
        /// both with substring containment. For "AB1 2CD" the exact tries are "AB1 2CD", "AB1 2C",
        /// "AB1 2", "AB1", "AB", "A". Without a space, part2 is empty and both second-part loops
        /// are skipped.
        /// </summary>
        private static ZonePostcode GetZoneFromValue(string value, ZalroniaDataContext dc)
        {
            var val = value.Trim();

            // Check whether entire postcode is valid
            var zone = GetZoneFromPostcode(val, dc);
            if (zone != null)
            {
                return zone;
            }

            // Check for postcodes with a space in it
            var splitVal = val.Split(' ');
            var part1 = splitVal[0];
            var part2 = splitVal.Length > 1 ? splitVal[1] : "";
            var len1 = part1.Length;
            var len2 = part2.Length;

            for (var i = 0; i < len2; i++)
            {
                zone = GetZoneFromPostcode(part1 + " " + part2.Substring(0, len2 - i), dc);
                if (zone != null)
                {
                    return zone;
                }
            }

            for (var i = 0; i < len1; i++)
            {
                zone = GetZoneFromPostcode(part1.Substring(0, len1 - i), dc);
                if (zone != null)
                {
                    return zone;
                }
            }

            for (var i = 0; i < len2; i++)
            {
                zone = GetZoneContainingPostcode(part1 + " " + part2.Substring(0, len2 - i), dc);
                if (zone != null)
                {
                    return zone;
                }
            }

            for (var i = 0; i < len1; i++)
            {
                zone = GetZoneContainingPostcode(part1.Substring(0, len1 - i), dc);
                if (zone != null)
                {
                    return zone;
                }
            }

            return null;
        }

        public static ZonePostcode GetZoneFromPostcode(string value, ZalroniaDataContext dc)
        {
                return dc.ZonePostcodes.FirstOrDefault(a =>  a.Deleted == false && a.Postcode.ToLower().Trim() == value.ToLower().Trim());
        }

        public static ZonePostcode GetZoneContainingPostcode(string value, ZalroniaDataContext dc)
        {

                // Unlike the exact lookup, a short value such as "A" matches any postcode that
                // contains it anywhere.
                return dc.ZonePostcodes.FirstOrDefault(a => a.Deleted == false && a.Postcode.ToLower().Trim().Contains(value.ToLower().Trim()));
        }

        public static ZonePostcode GetZoneFromPostcodeStart(string value, int? companyId, ZalroniaDataContext dc)
        {
            if (value == null)
               return null;
                
            // A null companyId disables the company filter, so rows from any company qualify; no
            // trimming is applied here.
            var zone = dc.ZonePostcodes.FirstOrDefault(a => (a.Postcode.ToLower() == value.ToLower()) && a.Deleted == false && (companyId != null ? (a.CompanyId == companyId) : true));

            if (zone == null)
            {
                // Only reached when the company-specific query found nothing, and it falls back to
                // rows with no company. When companyId is null, the first query already covered
                // these rows.
                zone = dc.ZonePostcodes.FirstOrDefault(a => (a.Postcode.ToLower() == value.ToLower()) && a.Deleted == false && (a.CompanyId).HasValue == false);
            }


            return zone;

        }


    }
}
