/*
 * Looks up, creates and updates Location rows through a caller-supplied ZalroniaDataContext,
 * mostly matching on Code among rows not flagged Deleted. The methods are static and share no
 * state. The create and update paths call SubmitChanges themselves, so any other pending changes
 * on that context are saved along with them. Other lookups go by Id, by Description, by a
 * comma-separated code list or by outlet code, and one checks whether the location count is still
 * under a configured limit.
 */
using Zalronia.Core;
using Zalronia.DataBase;
using System;
using System.Collections.Generic;
using System.Data.Linq.SqlClient;
using System.Linq;
using System.Web;

namespace FenbeNia.Lookups
{
    public class LocationHelper
    {
        /// <summary>
        /// Returns the first live location whose Code equals value, or null when value is null or
        /// empty or nothing matches.
        /// </summary>
        public static Location GetLocationFromCode(string value, ZalroniaDataContext dc)
        {
            if (!String.IsNullOrEmpty(value))
            {
                var location = dc.Locations.FirstOrDefault(a => a.Code == value && !a.Deleted);
                if (location != null)
                {
                    return location;
                }
            }

            return null;
        }

        /// <summary>
        /// Upserts by code: a live row with this code is reused, otherwise a new one is queued;
        /// either way Description and the modification stamps are overwritten before saving.
        /// </summary>
        public static int? CreateUpdateLocation(string code, string descr, string user, ZalroniaDataContext dc)
        {
            var location = dc.Locations.Where(x => x.Deleted == false && x.Code == code).FirstOrDefault();
            if (location == null)
            {
                location = new Location
                {
                    Code = code,
                    Created = DateTime.Now,
                    CreatedBy = user,
                    Deleted = false
                };
                dc.Locations.InsertOnSubmit(location);
            }
            location.Description = descr;
            location.LastModified = DateTime.Now;
            location.LastModifiedUser = user;
            // Id is read only after this submit, so for a new row it is the value held once the
            // insert has run.
            dc.SubmitChanges();
            return location.Id;
        }


        /// <summary>
        /// Unlike CreateUpdateLocation, an existing row is returned untouched; description and user
        /// apply only to a newly inserted row, which is submitted straight away.
        /// </summary>
        public static Location GetOrCreateLocationFromCode(string code, string description, string user, ZalroniaDataContext dc)
        {
            if (!String.IsNullOrEmpty(code))
            {
                var location = dc.Locations.FirstOrDefault(a => a.Code == code && a.Deleted == false);
                if (location == null)
                {
                    location = new Location
                    {
                        Created = DateTime.Now,
                        LastModified = DateTime.Now,
                        LastModifiedUser = user,
                    };
                    location.Code = code;
                    location.Description = description;
                    dc.Locations.InsertOnSubmit(location);
                    dc.SubmitChanges();
                }

                return location;
            }

            return null;
        }


        public static List<int> GetLocationIdsFromCodeCommaString(string value, ZalroniaDataContext dc)
        {
            var ret = new List<int>();
            // Pieces are used exactly as split: "A,,B" gives an empty middle piece that
            // GetLocationIdFromCode rejects, so only the matches for A and B are added, in input
            // order.
            var locationCodes = value.Split(new char[] { ',' });
            foreach (var locationCode in locationCodes)
            {
                var id = GetLocationIdFromCode(locationCode, dc);
                if (id.HasValue)
                {
                    ret.Add(id.Value);
                }
            }
            return ret;
        }

        public static int? GetLocationIdFromCode(string value, ZalroniaDataContext dc)
        {
            if (!String.IsNullOrEmpty(value))
            {
                var location = dc.Locations.FirstOrDefault(a => a.Code == value && !a.Deleted);
                if (location != null)
                {
                    return location.Id;
                }
            }

            return null;
        }

        /// <summary>
        /// Get Id of location by description instead of by code
        /// </summary>
        public static int? GetLocationIdFromDescription(string value, ZalroniaDataContext dc)
        {
            var location = dc.Locations.FirstOrDefault(a => a.Description == value && !a.Deleted);
            if (location != null) return location.Id;

            return null;
        }

        public static string GetLocationCodeFromId(int id, ZalroniaDataContext dc)
        {
            // There is no Deleted filter here, so a soft-deleted location still yields its code;
            // an unknown id gives an empty string rather than null.
            var location = dc.Locations.FirstOrDefault(a => a.Id == id);
            if (location != null)
            {
                return location.Code;
            }

            return "";
        }


        public static bool IsLocationAllwaysTareByOutlet(string outlet, ZalroniaDataContext dc)
        {
            if (!String.IsNullOrEmpty(outlet))
            {
                // Matches an outlet by its code and reads AllwaysTare from the location linked to
                // it; no code, no outlet or no linked location all give false.
                var location = dc.Outlets.FirstOrDefault(a => a.Code == outlet && a.Deleted == false);
                if (location != null && location.Location != null)
                {
                    return location.Location.AllwaysTare;
                }
            }

            return false;
        }

        public static bool ShowAddNewLocation(ZalroniaDataContext dc)
        {
            // Reads the locationsx setting as an int, passing 1 to CastAsInt as the fallback; with
            // a limit of 5, four live locations return true and five return false.
            int intMaxLocations = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("locationsx", dc), 1);

            if (dc.Locations.Count(a => a.Deleted == false) < intMaxLocations) { return true; }
            return false;
        }
    }
}
