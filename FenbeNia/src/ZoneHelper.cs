/*
 * Looks up zones by code, description, id or postcode through a LINQ to SQL data context passed in
 * by each caller, and soft-deletes zones. Most lookups skip rows whose Deleted flag is set;
 * GetZoneIdFromCode does not, and GetZoneCodeFromId lets the caller choose. Several lookups run
 * through compiled queries held in static fields that take the context as their first argument, so
 * one compiled query serves every context. Blank or unmatched input gives null from the id and
 * Zone lookups and an empty string from the code and description lookups.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Linq;
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia
{
    public class ZoneHelper
    {

        /// <summary>
        /// Casting Id to int? before FirstOrDefault makes an empty result come back as null rather
        /// than 0.
        /// </summary>
        static readonly Func<ZalroniaDataContext, string, int?> GetCompiledZoneIdFromCodeExclDeleted = CompiledQuery.Compile((ZalroniaDataContext dc, string value) => dc.Zones.Where(a => a.Deleted == false && a.Code == value).Select(a => (int?)a.Id).FirstOrDefault());

        public static int? GetZoneIdFromCode(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                // There is no Deleted filter here, so the code of a deleted zone still yields its
                // id; whitespace-only codes pass the IsNullOrEmpty check and are queried as they
                // are.
                Zone zone = dc.Zones.FirstOrDefault(a => a.Code == value);
                if (zone != null)
                    return zone.Id;
            }
            return null;
        }

        public static int? GetZoneIdFromDescription(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                Zone zone = dc.Zones.FirstOrDefault(a => a.Deleted == false && a.Description == value);
                if (zone != null)
                    return zone.Id;
            }
            return null;
        }


        public static List<int> GetZoneIdsFromCodeCommaString(string value, ZalroniaDataContext dc)
        {
            List<int> ids = new List<int>();
            // Pieces are not trimmed, so "A, B" looks up "A" and " B"; empty pieces from ",," fail
            // the blank check in GetZoneIdFromCode and are dropped. The value must not be null.
            var codes = value.Split(',');
            foreach (var zonecode in codes)
            {
                // Each code costs one database query; ids keep the input order, and a repeated
                // code adds its id again.
                var re = GetZoneIdFromCode(zonecode, dc);
                if (re.HasValue)
                    ids.Add(re.Value);
            }
            return ids;
        }


        public static int? GetZoneIdFromCodeExclDeleted(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                int? result = null;
                result = GetCompiledZoneIdFromCodeExclDeleted(dc, value);
                // The compiled query gives null when nothing matches; an Id of 0 is also turned
                // into null, so callers see "not found".
                if (result == 0) result = null;
                return result;
            }
            else return null;
        }


        public static int? GetZoneIdFromPostCode(string postCode, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(postCode))
            {
                // Only the text before the first space is matched, so "AB1 2CD" is looked up as
                // "AB1".
                postCode = postCode.Split(' ')[0];
                IQueryable<int> zoneIds = (from zones in dc.Zones
                                           join postcodes in dc.ZonePostcodes on zones.Id equals postcodes.ZoneId
                                           where zones.Deleted == false && postcodes.Postcode == postCode && postcodes.Deleted == false
                                           select zones.Id);

                // With no joined rows the method falls through to null instead of returning 0 from
                // FirstOrDefault; otherwise the first matching zone id is returned.
                if (zoneIds.Count() > 0)
                    return zoneIds.FirstOrDefault();
            }
            return null;
        }

        public static string GetZoneCodeFromPostCode(string postCode, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(postCode))
            {
                // Unlike the id version, a whitespace-only postcode gets past the check; "
                // ".Split(' ')[0] is "", so only a blank stored postcode could match.
                postCode = postCode.Split(' ')[0];
                IQueryable<string> zoneCodes = (from zones in dc.Zones
                                                join postcodes in dc.ZonePostcodes on zones.Id equals postcodes.ZoneId
                                                where zones.Deleted == false && postcodes.Postcode == postCode && postcodes.Deleted == false
                                                select zones.Code);

                if (zoneCodes.Count() > 0)
                    return zoneCodes.FirstOrDefault();
            }
            return null;
        }

        public static Zone GetZoneFromCode(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                var q = dc.Zones.FirstOrDefault(a => a.Code == value && a.Deleted == false);
                if (q != null)
                    return q;
            }
            return null;
        }

        public static Zone GetZoneFromId(int? id, ZalroniaDataContext dc)
        {
            if (id != null)
            {
                // SingleOrDefault expects at most one live zone per Id; more than one match would
                // throw.
                var q = dc.Zones.SingleOrDefault(a => a.Id == id && a.Deleted == false);
                if (q != null)
                    return q;
            }
            return null;
        }

        public static string GetZoneCodeFromId(int? id, bool incDeleted, ZalroniaDataContext dc)
        {
            if (id != null)
            {
                // When incDeleted is true the Deleted test is bypassed; a null Code is returned as
                // "".
                var q = dc.Zones.SingleOrDefault(a => a.Id == id && (incDeleted || a.Deleted == false));
                if (q != null)
                    return q.Code??"";
            }
            return "";
        }

        public static string GetZoneDescriptionFromCode(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                var q = dc.Zones.FirstOrDefault(a => a.Code == value && a.Deleted == false);
                if (q != null)
                    return q.Description??"";
            }
            return "";
        }

        public static bool IsSkipDefault(string code, ZalroniaDataContext dc)
        {
            // The setting is compared to the code with ordinary string equality, so the match is
            // exact and case-sensitive.
            if (SettingsHelper.LoadSetting("skipdefaultzone",dc) == code)
                return true;
            else
                return false;
        }

        public static bool IsWeighbridgeDefault(string code, ZalroniaDataContext dc)
        {
            if (SettingsHelper.LoadSetting("wbdefaultzone", dc) == code)
                return true;
            else
                return false;
        }

        public static bool IsWeighbridgeOwnZoneDefault(string code, ZalroniaDataContext dc)
        {
            if (SettingsHelper.LoadSetting("wbdefaultownzone", dc) == code)
                return true;
            else
                return false;
        }

        /// <summary>
        /// A soft delete: the zone is flagged and stamped, every product link is made unavailable,
        /// and its live prices are flagged. All of it is saved by a single SubmitChanges, and an
        /// unknown id changes nothing.
        /// </summary>
        public static void Delete(int id, string user, ZalroniaDataContext dc)
        {
            var q = dc.Zones.FirstOrDefault(a => a.Id == id);
            if (q != null)
            {
                q.Deleted = true;
                q.LastModified = DateTime.Now;
                q.LastModifiedUser = user;
                foreach (ProductZone pz in q.ProductZones)
                    pz.Available = false;
                // Only live prices are restamped, so prices deleted earlier keep their earlier
                // modification time and user.
                foreach (Price price in q.Prices.Where(x=>x.Deleted==false))
                {
                    price.Deleted = true;
                    price.LastModified = DateTime.Now;
                    price.LastModifiedUser = user;
                }
                dc.SubmitChanges();
            }
        }


        /// <summary>
        /// Same query shape as GetCompiledZoneIdFromCodeExclDeleted, but its wrapper returns the
        /// result without turning 0 into null.
        /// </summary>
        static readonly Func<ZalroniaDataContext, string, int?> cq_getZoneId_ByCode = CompiledQuery.Compile((ZalroniaDataContext dc, string zCode) => dc.Zones.Where(x => x.Code == zCode && x.Deleted == false).Select(a => (int?)a.Id).FirstOrDefault());
        public static int? cq_GetZoneId_ByCode(string zoneCode, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(zoneCode))
            {
                // A code with no live zone is returned as null.
                return cq_getZoneId_ByCode(dc, zoneCode);
            }
            else return null;
        }

        /// <summary>
        /// When several live zones share a description, the first row the database returns wins.
        /// </summary>
        static readonly Func<ZalroniaDataContext, string, int?> cq_getZoneId_ByDesc = CompiledQuery.Compile((ZalroniaDataContext dc, string zDesc) => dc.Zones.Where(x => x.Description == zDesc && x.Deleted == false).Select(a => (int?)a.Id).FirstOrDefault());
        public static int? cq_GetZoneId_ByDescription(string zoneDescription, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(zoneDescription))
            {
                // A description with no live zone is returned as null.
                return cq_getZoneId_ByDesc(dc, zoneDescription);
            }
            else return null;
        }
    }
}
