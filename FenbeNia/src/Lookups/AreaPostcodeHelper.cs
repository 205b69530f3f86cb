/*
 * Maps postcodes to area records in dc.AreaPostcodes, ignoring rows flagged Deleted, and checks
 * area and postcode pairs before they are saved. Three search strategies are built on the
 * exact-match queries GetAreaFromPostcode and GetAreaFromPostcodeStart. GetAreaFromValue tries
 * fixed prefix levels, GetAreaFromValueStart drops the last character until a row matches, and
 * GetAreaIdFromPostcode_New shortens the part after the space. The public wrappers turn the found
 * record into an area code string, empty when nothing matched, or into a nullable area id. Every
 * method here only reads from the passed data context.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Zalronia.Core;
using Zalronia.DataBase;
using FenbeNia;

namespace FenbeNia.Lookups
{
    public class AreaPostcodeHelper
    {
        public static string GetAreaCodeFromPostcode(string value, ZalroniaDataContext dc)
        {
            AreaPostcode area = GetAreaFromValue(value, dc);
            // Gives an empty string both when no record matches and when the match has no
            // AreaCode, so callers cannot tell these two cases apart.
            return area == null ? "" : area.AreaCode != null ? area.AreaCode.Code : "";
        }

        public static int? GetAreaIdFromPostcode(string value, ZalroniaDataContext dc)
        {
            AreaPostcode area = GetAreaFromValue(value, dc);
            return area?.AreaId;
        }

        public static string GetAreaFromValueStartsWith(string value, ZalroniaDataContext dc)
        {
            AreaPostcode area = GetAreaFromValueStart(value, dc);
            // Empty string when nothing matched or the match has no AreaId; otherwise the Code of
            // the match's AreaCode.
            return area == null || !area.AreaId.HasValue ? "" : area.AreaCode.Code;
        }

        /// <summary>
        /// Recursive prefix search that tries the whole value, then calls itself with the last
        /// character dropped. For "CT29" it tries "CT29", "CT2" and "CT", then stops because "C" is
        /// shorter than two characters, so at most Length − 1 queries run.
        /// </summary>
        private static AreaPostcode GetAreaFromValueStart(string value, ZalroniaDataContext dc)
        {
            if (string.IsNullOrEmpty(value) || (!string.IsNullOrEmpty(value) && value.Length < 2))
            {
                return null;
            }

            AreaPostcode areaPostcode = GetAreaFromPostcodeStart(value, dc);
            if (areaPostcode != null)
            {
                return areaPostcode;
            }

            return GetAreaFromValueStart(value.Substring(0, value.Length - 1), dc);
        }

        /// <summary>
        /// Case-insensitive exact match with no trimming; a null value returns null before any
        /// query runs.
        /// </summary>
        public static AreaPostcode GetAreaFromPostcodeStart(string value, ZalroniaDataContext dc)
        {
            return value == null ? null : dc.AreaPostcodes.FirstOrDefault(a => a.Deleted == false && a.Postcode.ToLower() == value.ToLower());
        }

        /// <summary>
        /// Returns an empty string when the pair is acceptable, otherwise a message for the user.
        /// The checks run in a set order: unchanged edit, duplicate pair, then postcode already
        /// used by another row.
        /// </summary>
        public static string Validate(string Id, string areaCode, string postcode, ZalroniaDataContext dc)
        {
            if (!String.IsNullOrWhiteSpace(areaCode) && !String.IsNullOrWhiteSpace(postcode))
            {
                int? areaPostcodeId = Id.ToNullInt32();
                // When Id gives a value, a record is being edited. If that record already holds
                // this exact area and postcode, the save is accepted here, because the duplicate
                // check below would otherwise find the record itself and report it as existing.
                if (areaPostcodeId.HasValue)
                {
                    IQueryable<AreaPostcode> editing = dc.AreaPostcodes.Where(ap => ap.Id == areaPostcodeId
                                                                                 && ap.AreaCode != null && ap.AreaCode.Code == areaCode
                                                                                 && ap.Postcode != null && ap.Postcode.ToUpper() == postcode.ToUpper());
                    if (editing.Any())
                        return "";
                }

                IQueryable<AreaPostcode> existing = dc.AreaPostcodes.Where(ap => ap.Deleted == false 
                                                                              && ap.AreaCode != null && ap.AreaCode.Code == areaCode
                                                                              && ap.Postcode != null && ap.Postcode.ToUpper() == postcode.ToUpper());
                if (existing.Any())
                    return "This area postcode already exists";
                
                // Excludes the edited record by Id. Postcodes are compared upper-cased, so "ct2"
                // clashes with "CT2" whatever area either row belongs to.
                IQueryable<AreaPostcode> check = dc.AreaPostcodes.Where(ap => ap.Deleted == false 
                                                                           && ap.Id != areaPostcodeId
                                                                           && ap.Postcode != null && ap.Postcode.ToUpper() == postcode.ToUpper());
                if (check.Any())
                    return "This postcode is already against another area";
            }
            else
            {
                return "Area Code and Postcode are required";
            }
            return "";
        }


        /// <summary>
        /// Method will get the Area for a Postcode given.
        /// </summary>
        /// <param name="postcode">The Postcode you are looking for the Area for. It is tried whole first,
        /// then with the second part shortened one character at a time.</param>
        /// <param name="dc">Zalronia DataContext.</param>
        /// <returns>A nullable Integer of the Area Id.</returns>
        public static int? GetAreaIdFromPostcode_New(string postcode, ZalroniaDataContext dc)
        {
            AreaPostcode area;
            if (!String.IsNullOrWhiteSpace(postcode))
            {
                postcode = postcode.Trim();

                //If the postcode exists - return it.
                area = GetAreaFromPostcode(postcode, dc);
                if (area != null)
                {
                    // A matched record can still carry a null AreaId, and that null is returned as
                    // is.
                    return area.AreaId != null ? area.AreaId : null;
                }

                //If postcode has a space - work back through spaces until we get a result.
                string[] postcodeSplit = postcode.Trim().Split(' ');
                // Only a postcode containing a space gets the shortening loop; "B125QE" is tried
                // whole and nothing more.
                if (postcodeSplit.Length > 1)
                {
                    // For "B12 5QE" the loop tries "B12 5QE", "B12 5Q", "B12 5", and at i = 0 it
                    // tries "B12", because the trailing space is trimmed.
                    for (int i = postcodeSplit[1].Length; i >= 0; i--)
                    {
                        string combinedPostcode = $"{postcodeSplit[0]} {postcodeSplit[1].Substring(0, i)}".Trim();
                        area = GetAreaFromPostcode(combinedPostcode, dc);
                        if (area != null)
                        {
                            return area.AreaId != null ? area.AreaId : null;
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Get area from value, look for a matching postcode based on first codes and starting at 3 characters and working down. Space hack added.
        /// </summary>
        /// <param name="value">The postcode Code we are checking for a match on the area.</param>
        /// <param name="dc">Zalronia Data Context.</param>
        /// <returns>An AreaPostcode object.</returns>
        private static AreaPostcode GetAreaFromValue(string value, ZalroniaDataContext dc)
        {
            // Four exact-match attempts in fixed order, and the first hit wins. For "CT2 9AH" the
            // attempts are "CT2" (part before the space), "CT2" again (spaces removed, first three
            // characters), "CT2 9AH" (whole value), then "CT".
            if (!string.IsNullOrWhiteSpace(value))
            {
                //Level 1 - Get first part of postcode, ie. B12 from B12 5QE.
                string postcodeArea = value;
                if (value.Contains(" "))
                {

                    postcodeArea = value.Split(' ')[0];
                }
                AreaPostcode areaPostcode = GetAreaFromPostcode(postcodeArea, dc);
                if (areaPostcode != null)
                {
                    return areaPostcode;
                }

                //Level 2 - Check first 3 characters ie. CT2 9AH -> CT2.
                if (value.Length > 3)
                {
                    // A value of three characters or fewer skips this cut, so postcodeArea still
                    // holds the level 1 text and that query runs again.
                    postcodeArea = value.Replace(" ", "");
                    postcodeArea = postcodeArea.Substring(0, 3);
                }
                areaPostcode = GetAreaFromPostcode(postcodeArea, dc);
                if (areaPostcode != null)
                {
                    return areaPostcode;
                }

                //Level 3 - Check the entire post code ie. CT2
                postcodeArea = value;
                areaPostcode = GetAreaFromPostcode(postcodeArea, dc);
                if (areaPostcode != null)
                {
                    return areaPostcode;
                }

                //Level 4 - Check the first 2 characters.
                if (value.Length > 2)
                {
                    // A value of two characters or fewer skips this cut, so postcodeArea still
                    // holds the whole value from level 3.
                    postcodeArea = value.Replace(" ", "");
                    postcodeArea = postcodeArea.Substring(0, 2);
                }
                areaPostcode = GetAreaFromPostcode(postcodeArea, dc);
                if (areaPostcode != null)
                {
                    return areaPostcode;
                }

                return null;
            }
            return null;
        }

        public static AreaPostcode GetAreaFromPostcode(string value, ZalroniaDataContext dc)
        {
            // Both sides are lower-cased and trimmed, so " ct2 " matches a stored "CT2".
            return dc.AreaPostcodes.FirstOrDefault(a => a.Deleted == false && a.Postcode.ToLower().Trim() == value.ToLower().Trim());
        }

        public static AreaPostcode GetAreaFromAreaAndPostcode(string area, string postcode, ZalroniaDataContext dc)
        {
            // Same matching as GetAreaFromPostcode, but the row must also have an AreaCode whose
            // Code equals area under the same trimmed, case-insensitive comparison.
            return dc.AreaPostcodes.FirstOrDefault(a => a.Deleted == false && a.Postcode.ToLower().Trim() == postcode.ToLower().Trim() && a.AreaCode != null && a.AreaCode.Code.ToLower().Trim() == area.ToLower().Trim());
        }
    }
}
