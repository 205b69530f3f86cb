/*
 * Looks up, tests and updates rows of the Outlets table through a ZalroniaDataContext, and most
 * queries match on outlet code or id and skip rows flagged Deleted. Read methods usually return
 * null, an empty string, false or an empty list when the input is empty or no row matches, and
 * callers must pass an open context. Writing methods set audit fields and call SubmitChanges
 * themselves, so any changes already pending on the same context are saved with them. Several
 * helpers build on one another: the comma-list methods call the single-code and single-id lookups,
 * and the default-outlet code and id methods reuse one company-aware query. A few queries are
 * compiled once into static fields and reused on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;
using FenbeNia.Lookups;
using FenbeNia.External;
using FenbeNia.Messaging;
using System.Linq.Expressions;
using System.Data.Linq;
using Zalronia.Core;

namespace FenbeNia
{
    public class OutletHelper
    {
        /// <summary>
        /// Compiled once and shared by every caller. It returns the first live outlet with the
        /// given code that has an activity set, projected to its id and activity code, or null when
        /// none matches. Because ActivityId must have a value, an outlet without an activity is
        /// treated as not found.
        /// </summary>
        public static readonly Func<ZalroniaDataContext, string, OutletActivityCode> GetCompiledOutletActivityFromOutletCode =
                CompiledQuery.Compile((ZalroniaDataContext dc, string value) => (from i in dc.Outlets
                                                                                  where i.Deleted == false && i.Code == value && i.ActivityId.HasValue
                                                                                  select new OutletActivityCode()
                                                                                  {
                                                                                      OutletId = i.Id,
                                                                                      ActivityCode = i.ActivityCode.Code,
                                                                                  }).FirstOrDefault());

        /// <summary>
        /// Compiled query for the full live outlet entity by code. It yields null when no live
        /// outlet has that code.
        /// </summary>
        private static readonly Func<ZalroniaDataContext, string, Outlet> cq_getOutlet_ByCode =
                CompiledQuery.Compile((ZalroniaDataContext dc, string oCode) => dc.Outlets.FirstOrDefault(x => x.Code == oCode && x.Deleted == false));

        /// <summary>
        /// The projection is cast to int? before FirstOrDefault, so a code with no match gives null
        /// instead of the default 0, which could be mistaken for a real id.
        /// </summary>
        private static readonly Func<ZalroniaDataContext, string, int?> cq_getOutletId_ByCode =
                CompiledQuery.Compile((ZalroniaDataContext dc, string oCode) => (int?)dc.Outlets.Where(x => x.Code == oCode && x.Deleted == false).Select(x => x.Id).FirstOrDefault());

        /// <summary>
        /// A null or whitespace-only code returns null without a query. Otherwise the first live
        /// outlet whose code matches exactly supplies its id.
        /// </summary>
        public static int? GetOutletIdFromCode(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                var outlet = dc.Outlets.FirstOrDefault(a => a.Code == value && a.Deleted == false);
                if (outlet != null)
                {
                    return outlet.Id;
                }
            }
            return null;
        }



        /// <summary>
        /// Returns the external system id of the first live outlet with this code, and that id may
        /// itself be null. Unlike GetOutletIdFromCode, a whitespace-only code still reaches the
        /// query.
        /// </summary>
        public static int? GetExternalSysOutletIdFromCode(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                Outlet outlet = dc.Outlets.FirstOrDefault(a => a.Code == value && a.Deleted == false);
                if (outlet != null)
                {
                    return outlet.ExternalSystemId;
                }
            }
            return null;
        }

        /// <summary>
        /// Looks up a live outlet by code. If none exists, it inserts one with type S, the given
        /// name and audit fields, and saves at once. An existing outlet is returned unchanged, so
        /// the name argument has no effect on it. An empty code returns null.
        /// </summary>
        public static Outlet GetOrCreateOutletFromCode(string code, string name, string user, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(code))
            {
                var outlet = dc.Outlets.FirstOrDefault(a => a.Code == code && a.Deleted == false);
                if (outlet == null)
                {
                    outlet = new Outlet();
                    outlet.Created = DateTime.Now;
                    outlet.LastModified = DateTime.Now;
                    outlet.LastModifiedUser = user;
                    outlet.Code = code;
                    outlet.Name = name;
                    outlet.Type = "S";
                    dc.Outlets.InsertOnSubmit(outlet);
                    dc.SubmitChanges();
                }
                return outlet;
            }
            return null;
        }
        /// <summary>
        /// Returns the ids of live outlets whose location is in the list, ordered by outlet code.
        /// The Contains call becomes an SQL IN test, so outlets with no location never match.
        /// </summary>
        public static List<int> GetOutletIdListFromLocationIdList(List<int> locationIds, ZalroniaDataContext dc)
        {
            return dc.Outlets.Where(a => a.Deleted == false && locationIds.Contains(a.LocationId.Value)).OrderBy(a => a.Code).Select(a => a.Id).ToList();
        }
        /// <summary>
        /// Splits the value on commas and resolves each distinct entry through GetOutletIdFromCode,
        /// dropping entries that match no live outlet. Entries are not trimmed, so in "A, B" the
        /// second entry is " B" and matches only a code stored with that leading space.
        /// </summary>
        public static List<int> GetOutletIdsFromCodeCommaString(string value, ZalroniaDataContext dc)
        {
            List<int> ids = new List<int>();
            if (!string.IsNullOrWhiteSpace(value))
            {
                // Distinct works on the raw strings, so "A,A,B" makes two lookups, not three.
                List<string> codes = value.Split(',').Distinct().ToList();
                foreach (string s in codes)
                {
                    int? i = GetOutletIdFromCode(s, dc);
                    if (i.HasValue)
                    {
                        ids.Add(i.Value);
                    }
                }

            }
            return ids;
        }

        /// <summary>
        /// Returns a query that has not yet run, so callers can add filters or ordering before it
        /// reaches the database. Each enumeration runs it again.
        /// </summary>
        public static IQueryable<Outlet> GetOutletsByExtSysId(int? id, ZalroniaDataContext dc)
        {
            return dc.Outlets.Where(x => x.Deleted == false && x.ExternalSystemId == id);
        }

        /// <summary>
        /// Reads the ids of all live outlets at the given location into a list.
        /// </summary>
        public static List<int> GetOutletIdsForLocationId(int? locationId, ZalroniaDataContext dc)
        {
            var outletIds = dc.Outlets.Where(x => x.LocationId == locationId && x.Deleted == false).Select(x => x.Id).ToList();
            return outletIds;
        }

        /// <summary>
        /// Matches on the exact name rather than the code. When several live outlets share a name,
        /// FirstOrDefault applies no ordering, so which id comes back depends on the database.
        /// </summary>
        public static int? GetOutletIdFromName(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                var outlet = dc.Outlets.FirstOrDefault(a => a.Name == value && a.Deleted == false);
                if (outlet != null)
                {
                    return outlet.Id;
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same name lookup as GetOutletIdFromName but returns the code. The comma
        /// name-list method further down resolves each name through it.
        /// </summary>
        public static string GetOutletCodeFromName(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                var outlet = dc.Outlets.FirstOrDefault(a => a.Name == value && a.Deleted == false);
                if (outlet != null)
                {
                    return outlet.Code;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a map location for the first live outlet with this code. Only the name, address
        /// and coordinates are projected, so the full entity is not loaded.
        /// </summary>
        public static MapHelper.LocationResult GetOutletLocationFromCode(string code, string mapSearchString, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(code))
            {
                var outlets = dc.Outlets.Where(a => a.Code == code && a.Deleted == false);

                var outlet = outlets.Select(a => new
                {
                    Name = a.Name,
                    Address1 = a.Address1,
                    Address2 = a.Address2,
                    Address3 = a.Address3,
                    Town = a.Town,
                    Postcode = a.Postcode,
                    Latitude = a.Latitude,
                    Longitude = a.Longitude
                }).FirstOrDefault();
                if (outlet != null)
                {
                    string searchString = "";
                    // With a map search string, MappingHelper builds the search text from name,
                    // address lines, town and postcode, with an empty string passed between town
                    // and postcode. Without one, the postcode alone is used.
                    if (!string.IsNullOrEmpty(mapSearchString))
                    {
                        searchString = MappingHelper.GenerateSearchString(outlet.Name, outlet.Address1, outlet.Address2, outlet.Address3, outlet.Town, "", outlet.Postcode, mapSearchString);
                    }
                    else
                    {
                        searchString = outlet.Postcode;
                    }
                    // The search text is stored in the Postcode field. Each coordinate is
                    // converted to a string, and a null coordinate becomes an empty string.
                    MapHelper.LocationResult location = new MapHelper.LocationResult()
                    {
                        Postcode = searchString,
                        Latitude = outlet.Latitude == null ? "" : outlet.Latitude.ToString(),
                        Longitude = outlet.Longitude == null ? "" : outlet.Longitude.ToString()
                    };
                    return location;
                }
            }
            return null;
        }

        /// <summary>
        /// Lists live outlets with activity code W that have a latitude that is neither null nor
        /// zero. Longitude is not checked, so it can come back as an empty string.
        /// </summary>
        public static MapHelper.LocationResults GetWasteInOutlets(ZalroniaDataContext dc)
        {
            MapHelper.LocationResults waste = new MapHelper.LocationResults();
            waste.Locations = dc.Outlets
                .Where(a => 
                    a.Deleted == false
                    && a.ActivityCode != null
                    && a.ActivityCode.Code == "W"
                    && a.Latitude != 0
                    && a.Latitude != null)
                .Select(a => new MapHelper.LocationResult()
                {
                    Name = a.Name,
                    Code = a.Code,
                    Postcode = a.Postcode,
                    Latitude = a.Latitude != null ? a.Latitude.ToString() : "",
                    Longitude = a.Longitude != null ? a.Longitude.ToString() : ""
                })
                .ToList();
            return waste;
        }

        /// <summary>
        /// Lists every live outlet that has an activity and a usable latitude, along with its
        /// activity code, for mapping.
        /// </summary>
        public static MapHelper.LocationResults GetOutletsForMapping(int? userCompanyId, ZalroniaDataContext dc)
        {
            IQueryable<Outlet> q = dc.Outlets.Where(a => a.Deleted == false
                                               && a.ActivityCode != null
                                               && a.Latitude != 0
                                               && a.Latitude != null);
            // When a company is given, outlets of that company and outlets with no company are
            // kept. For company 5, rows with CompanyId 5 or null stay and CompanyId 7 is dropped.
            // Without a company, no company filter applies.
            if (userCompanyId.HasValue)
            {
                q = q.Where(a => a.CompanyId.HasValue ? a.CompanyId == userCompanyId : true);
            }
            MapHelper.LocationResults outlets = new MapHelper.LocationResults();
            outlets.Locations = q.Select(a => new MapHelper.LocationResult()
                                         {
                                             Name = a.Name,
                                             Code = a.Code,
                                             Postcode = a.Postcode,
                                             Latitude = a.Latitude != null ? a.Latitude.ToString() : "",
                                             Longitude = a.Longitude != null ? a.Longitude.ToString() : "",
                                             ActivityCode = a.ActivityCode != null ? a.ActivityCode.Code : ""
                                         })
                                         .ToList();


            return outlets;
        }

        /// <summary>
        /// Returns the first live outlet entity with this exact name, or null.
        /// </summary>
        public static Outlet GetOutletFromName(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                var outlet = dc.Outlets.FirstOrDefault(a => a.Name == value && a.Deleted == false);
                if (outlet != null)
                {
                    return outlet;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns an empty string, never null, when the id is null, unknown or deleted, or when
        /// the outlet has no code. The code-list helpers below add this value as it is, so an
        /// unknown id becomes an empty entry.
        /// </summary>
        public static string GetOutletCodeFromId(int? value, ZalroniaDataContext dc)
        {
            if (value != null)
            {
                var outlet = dc.Outlets.FirstOrDefault(a => a.Id == value && a.Deleted == false);
                if (outlet != null)
                {
                    return outlet.Code ?? "";
                }
            }
            return "";
        }

        /// <summary>
        /// Returns the activity code through the ActivityCode reference. It gives "" when there is
        /// no live outlet, no activity or no activity code, and the code is not trimmed.
        /// </summary>
        public static string GetOutletActivityCodeFromCode(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(code))
            {
                var outlet = dc.Outlets.FirstOrDefault(a => a.Code == code && a.Deleted == false);
                if (outlet != null && outlet.ActivityCode != null)
                {
                    return outlet.ActivityCode.Code ?? "";
                }
            }
            return "";
        }

        /// <summary>
        /// Returns the type of the first live outlet with this code, or "" when there is no such
        /// outlet or its type is null.
        /// </summary>
        public static string GetOutletTypeFromCode(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(code))
            {
                var outlet = dc.Outlets.FirstOrDefault(a => a.Code == code && a.Deleted == false);
                if (outlet != null)
                {
                    return outlet.Type ?? "";
                }
            }
            return "";
        }

        /// <summary>
        /// Returns the entity tracked by dc, so changes made to it are written by the next
        /// SubmitChanges on that context.
        /// </summary>
        public static Outlet GetOutletFromCode(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                var outlet = dc.Outlets.FirstOrDefault(a => a.Code == value && a.Deleted == false);
                if (outlet != null)
                {
                    return outlet;
                }
            }
            return null;
        }

        /// <summary>
        /// Thin wrapper over the compiled query field. The code is not checked first and is passed
        /// straight to the query.
        /// </summary>
        public static OutletActivityCode GetOutletActivityFromOutletCode(string value, ZalroniaDataContext dc)
        {
            return GetCompiledOutletActivityFromOutletCode(dc, value);
        }

        /// <summary>
        /// No Deleted filter is applied, so soft-deleted outlets are returned too. SingleOrDefault
        /// throws if more than one row has this id.
        /// </summary>
        public static Outlet GetOutletFromId(int id, ZalroniaDataContext dc)
        {
            var outlet = dc.Outlets.SingleOrDefault(a => a.Id == id);
            return outlet;
        }

        /// <summary>
        /// Finds the first live outlet whose location code and type both match exactly and returns
        /// its code, or null. Outlets without a location are excluded.
        /// </summary>
        public static string GetFirstOutletFromLocationAndType(string location, string type, ZalroniaDataContext dc)
        {
            var outlet = dc.Outlets.FirstOrDefault(a => a.Deleted == false && a.Location != null && a.Location.Code == location && a.Type == type);
            if (outlet != null)
            {
                return outlet.Code;
            }
            return null;
        }

        /// <summary>
        /// Uses the same filter as GetFirstOutletFromLocationAndType but returns the id.
        /// </summary>
        public static int? GetFirstOutletIdFromLocationAndType(string location, string type, ZalroniaDataContext dc)
        {
            var outlet = dc.Outlets.FirstOrDefault(a => a.Deleted == false && a.Location != null && a.Location.Code == location && a.Type == type);
            if (outlet != null)
            {
                return outlet.Id;
            }
            return null;
        }

        /// <summary>
        /// Returns "" when no outlet is found, but returns null when the outlet found has no name.
        /// </summary>
        public static string GetOutletNameFromCode(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                var outlet = dc.Outlets.FirstOrDefault(a => a.Code == value && a.Deleted == false);
                if (outlet != null)
                {
                    return outlet.Name;
                }
            }
            return "";
        }
        
        /// <summary>
        /// Unlike GetOutletActivityCodeFromCode, this trims the activity code and treats an empty
        /// code as missing, so " W " comes back as "W".
        /// </summary>
        public static string GetOutletActivityFromCode(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                var outlet = dc.Outlets.FirstOrDefault(o => o.Code == value && o.Deleted == false);
                if (outlet != null && outlet.ActivityCode != null && !string.IsNullOrEmpty(outlet.ActivityCode.Code))
                {
                    return outlet.ActivityCode.Code.Trim();
                }
            }
            return "";
        }

        /// <summary>
        /// No Deleted filter is applied, so names of soft-deleted outlets are still returned. A
        /// null name becomes "".
        /// </summary>
        public static string GetOutletNameFromId(int? value, ZalroniaDataContext dc)
        {
            if (value.HasValue)
            {
                var outlet = dc.Outlets.SingleOrDefault(a => a.Id == value);
                if (outlet != null)
                {
                    return outlet.Name ?? "";
                }
            }
            return "";
        }

        /// <summary>
        /// Finds the live outlet flagged IsDefaultSkipOrder. It prefers one owned by the user's
        /// company and otherwise takes one with no company. For company 5, with defaults for
        /// company 5 and for no company, the company 5 outlet wins. With only a no-company default,
        /// that one is used. Without a company, the first flagged outlet of any company is taken.
        /// </summary>
        public static Outlet GetDefaultSkipOrderOutlet(int? userCompanyId, ZalroniaDataContext dc)
        {
            var q = dc.Outlets.Where(a => a.Deleted == false && a.IsDefaultSkipOrder == true);
            if (userCompanyId.HasValue)
            {
                var company = q.Where(o => o.CompanyId == userCompanyId);
                // Any runs its own query first, so a call with a company makes two round trips.
                if (company.Any())
                {
                    q = company;
                }
                else
                {
                    q = q.Where(o => o.CompanyId == null);
                }
            }
            var outlet = q.FirstOrDefault();
            return outlet;
        }

        /// <summary>
        /// Applies the same company preference as GetDefaultSkipOrderOutlet, but to the
        /// IsDefaultHazOrder flag.
        /// </summary>
        public static Outlet GetDefaultHazOrderOutlet(int? userCompanyId, ZalroniaDataContext dc)
        {
            var q = dc.Outlets.Where(a => a.Deleted == false && a.IsDefaultHazOrder == true);

            if (userCompanyId.HasValue)
            {
                var company = q.Where(o => o.CompanyId == userCompanyId);
                if (company.Any())
                {
                    q = company;
                }
                else
                {
                    q = q.Where(o => o.CompanyId == null);
                }
            }

            var outlet = q.FirstOrDefault();
            return outlet;
        }

        /// <summary>
        /// Takes the first live outlet flagged IsDefaultActionEventForSkipOrder, with no company
        /// filter.
        /// </summary>
        public static Outlet GetDefaultSkipOrderActionEventOutlet(ZalroniaDataContext dc)
        {
            var outlet = dc.Outlets.FirstOrDefault(a => a.Deleted == false && a.IsDefaultActionEventForSkipOrder == true);
            return outlet;
        }

        /// <summary>
        /// Compares location codes after lowering both sides, so "north" matches "NORTH". Returns
        /// "" when nothing matches.
        /// </summary>
        public static string GetDefaultWeighbridgeLocationOutletCode(string locationCode, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(locationCode))
            {
                var outlet = dc.Outlets.FirstOrDefault(a => a.Deleted == false && a.IsDefaultWeighbridgeLocation == true && a.Location != null && a.Location.Code != null && a.Location.Code.ToLower() == locationCode.ToLower());
                if (outlet != null)
                {
                    return outlet.Code ?? "";
                }
            }
            return "";
        }

        /// <summary>
        /// Leaves the company preference to GetDefaultSkipOrderOutlet and turns a missing outlet or
        /// code into "".
        /// </summary>
        public static string GetDefaultSkipOrderOutletCode(int? userCompanyId, ZalroniaDataContext dc)
        {
            var outlet = GetDefaultSkipOrderOutlet(userCompanyId, dc);
            if (outlet != null)
            {
                return outlet.Code ?? "";
            }
            return "";
        }

        /// <summary>
        /// Id form of the same lookup. Returns null when no default exists.
        /// </summary>
        public static int? GetDefaultSkipOrderOutletId(int? companyId, ZalroniaDataContext dc)
        {
           var outlet = GetDefaultSkipOrderOutlet(companyId, dc);
            if (outlet != null)
            {
                return outlet.Id;
            }

            return null;
        }

        /// <summary>
        /// Takes the first live outlet flagged IsDefaultMaterialOrder, with no company filter. The
        /// id method below repeats the same query.
        /// </summary>
        public static string GetDefaultMaterialOrderOutletCode(ZalroniaDataContext dc)
        {
            var outlet = dc.Outlets.FirstOrDefault(a => a.Deleted == false && a.IsDefaultMaterialOrder == true);
            if (outlet != null)
            {
                return outlet.Code ?? "";
            }
            return "";
        }

        public static int? GetDefaultMaterialOrderOutletId(ZalroniaDataContext dc)
        {
            var outlet = dc.Outlets.FirstOrDefault(a => a.Deleted == false && a.IsDefaultMaterialOrder == true);
            if (outlet != null)
            {
                return outlet.Id;
            }
            return null;
        }

        /// <summary>
        /// Projects only the cost centre code and trims it. Returns "" for a null id, a missing or
        /// deleted outlet, or an empty value.
        /// </summary>
        public static string GetNominalCostCode(int? id, ZalroniaDataContext dc)
        {
            if (id.HasValue)
            {
                var nominalCostCentre = dc.Outlets.Where(s => s.Id == id && s.Deleted == false).Select(s => s.NominalCostCentreCode).FirstOrDefault();
                if (!string.IsNullOrEmpty(nominalCostCentre))
                {
                    return nominalCostCentre.Trim();
                }
            }
            return "";
        }

        /// <summary>
        /// Returns the questionnaire id of the first live outlet with the code, or null when none
        /// matches.
        /// </summary>
        public static string GetQuestionnaireId(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(code))
            {
                return dc.Outlets.Where(s => s.Code == code && s.Deleted == false).Select(s => s.WeighbridgeQuestionnaireId).FirstOrDefault();
            }
            return null;
        }

        /// <summary>
        /// True only when a live outlet with the code exists and its Supplier reference is set.
        /// </summary>
        public static bool IsOutletLinkedToSupplier(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(code))
            {
                var outlet = dc.Outlets.FirstOrDefault(a => a.Deleted == false && a.Code == code);
                if (outlet != null)
                {
                    return (outlet.Supplier != null) ? true : false;
                }
            }
            return false;
        }

        /// <summary>
        /// Works on an outlet already loaded. A null outlet gives false.
        /// </summary>
        public static bool IsOutletLinkedToSupplier(Outlet ou, ZalroniaDataContext dc)
        {
            if (ou != null)
            {
                return (ou.Supplier != null) ? true : false;
            }
            return false;
        }
        
        /// <summary>
        /// Reads the restriction flag by id with no Deleted filter. An unknown id gives false.
        /// </summary>
        public static bool IsOutletRestrictedWeighbridgeProductSelection(int id, ZalroniaDataContext dc)
        {
            var outlet = dc.Outlets.SingleOrDefault(a => a.Id == id);
            if (outlet != null)
            {
                return outlet.RestrictWeighbridgeProductSelection;
            }
            return false;
        }

        /// <summary>
        /// Uses the same lookup as the method above for the exclude-activity flag. An unknown id
        /// gives false.
        /// </summary>
        public static bool IsOutletProductSelectionExcludeActivityType(int id, ZalroniaDataContext dc)
        {
            var outlet = dc.Outlets.SingleOrDefault(a => a.Id == id);
            if (outlet != null)
            {
                return outlet.RestrictWeighbridgeProductSelectionExcludeActivity;
            }
            return false;
        }

        /// <summary>
        /// Treats an outlet as internal by default. It returns true for an unknown id or an unset
        /// ExternalOutlet, and false only when ExternalOutlet is true.
        /// </summary>
        public static bool IsOutletInternal(int id, ZalroniaDataContext dc)
        {
            var outlet = dc.Outlets.SingleOrDefault(a => a.Id == id);
            if (outlet != null && outlet.ExternalOutlet.HasValue)
            {
                return !outlet.ExternalOutlet.Value;
            }
            return true;
        }

        /// <summary>
        /// True when the trimmed activity code is O or W. An outlet without an activity, or with an
        /// empty code, gives false.
        /// </summary>
        public static bool IsOutletWasteInOrOut(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(code))
            {
                var outlet = dc.Outlets.FirstOrDefault(a => a.Code == code && a.Deleted == false);
                if (outlet != null && outlet.ActivityCode != null && !string.IsNullOrEmpty(outlet.ActivityCode.Code))
                {
                    if (outlet.ActivityCode.Code.Trim() == "O" || outlet.ActivityCode.Code.Trim() == "W")
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// True only for the trimmed activity code W. The comparison is case-sensitive, so "w"
        /// gives false.
        /// </summary>
        public static bool IsOutletWasteIn(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(code))
            {
                var outlet = dc.Outlets.FirstOrDefault(a => a.Deleted == false && a.Code == code);
                if (outlet != null && outlet.ActivityCode != null && !string.IsNullOrEmpty(outlet.ActivityCode.Code))
                {
                    if (outlet.ActivityCode.Code.Trim() == "W")
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Checks the BatchPlants table rather than outlets. It is true when a live batch plant
        /// links to an outlet with this code, and the outlet's own Deleted flag is not checked.
        /// </summary>
        public static bool IsOutletBatchPlant(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(code))
            {
                var o = dc.BatchPlants.FirstOrDefault(a => a.Deleted == false && a.Outlet != null && a.Outlet.Code == code);
                if (o != null)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True only for the trimmed activity code I, again case-sensitive.
        /// </summary>
        public static bool IsRecyclingWasteIn(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(code))
            {
                var outlet = dc.Outlets.FirstOrDefault(a => a.Deleted == false && a.Code == code);
                if (outlet != null && outlet.ActivityCode != null && !string.IsNullOrEmpty(outlet.ActivityCode.Code))
                {
                    if (outlet.ActivityCode.Code.Trim() == "I")
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Runs the two lookups in turn, so it makes up to two queries. The second runs only when
        /// the first returns false.
        /// </summary>
        public static bool IsOutletWasteInOrRecyclingIn(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(code))
            {
                if (OutletHelper.IsOutletWasteIn(code, dc) || OutletHelper.IsRecyclingWasteIn(code, dc))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when the trimmed activity code is O, Q, A, C or F. Code O also passes
        /// IsOutletWasteInOrOut.
        /// </summary>
        public static bool IsOutletOut(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(code))
            {
                var outlet = dc.Outlets.FirstOrDefault(a => a.Deleted == false && a.Code == code);
                if (outlet != null && outlet.ActivityCode != null && !string.IsNullOrEmpty(outlet.ActivityCode.Code))
                {
                    if (outlet.ActivityCode.Code.Trim() == "O" || outlet.ActivityCode.Code.Trim() == "Q" || outlet.ActivityCode.Code.Trim() == "A" || outlet.ActivityCode.Code.Trim() == "C" || outlet.ActivityCode.Code.Trim() == "F")
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Type is trimmed and lowercased, so "B " and "b" both count. No Deleted filter is
        /// applied.
        /// </summary>
        public static bool IsOutletBuy(int outletId, ZalroniaDataContext dc)
        {
            var outlet = dc.Outlets.SingleOrDefault(a => a.Id == outletId);
            if (outlet != null && !string.IsNullOrEmpty(outlet.Type))
            {
                if (outlet.Type.Trim().ToLower() == "b")
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the AsphaltProducts flag, or false when no live outlet has the code.
        /// </summary>
        public static bool IsOutletProducingAsphaltProducts(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(code))
            {
                var outlet = dc.Outlets.FirstOrDefault(a => a.Deleted == false && a.Code == code);
                if (outlet != null)
                {
                    return outlet.AsphaltProducts;
                }
            }
            return false;
        }

        /// <summary>
        /// An outlet with no live waste activities accepts any EWC code. Otherwise the code must
        /// match one of its live activities. An empty outlet or EWC code also returns true.
        /// </summary>
        public static bool IsEWCValidForOutlet(string ewcCode, string outletCode, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(outletCode) && !string.IsNullOrEmpty(ewcCode))
            {
                // Sums the per-outlet counts of live activities, cast to int?, so a code with no
                // outlet gives null and then 0. For an outlet with 3 live activities the sum is 3,
                // so the matching query below runs.
                var wasteActivitieCount = dc.Outlets.Where(a => a.Code == outletCode && a.Deleted == false).Select(a => (int?)a.WasteActivities.Count(p => p.Deleted == false)).Sum() ?? 0;
                
                if (wasteActivitieCount == 0)
                {
                    return true;
                }

                // Matches through the activity's outlet by code and requires both the activity and
                // the outlet to be live. Activities of a deleted outlet that shares the code are
                // ignored.
                var hasMatchingActivity = dc.WasteActivities
                               .Where(a =>
                                     a.Outlet != null
                                     && a.Outlet.Code == outletCode
                                     && a.Deleted == false
                                     && a.Outlet.Deleted == false 
                                     && a.EWCCode != null 
                                     && a.EWCCode.Code == ewcCode
                                     ).Select(a => a.Id).Any();
                return hasMatchingActivity;
            }
            return true;
        }

        /// <summary>
        /// Returns the AcceptHazardousWaste flag of the first live outlet with the code, and false
        /// otherwise.
        /// </summary>
        public static bool DoesOutletAcceptHazardousWaste(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(code))
            {
                var outlet = dc.Outlets.FirstOrDefault(a => a.Deleted == false && a.Code == code);

                if (outlet != null)
                    return outlet.AcceptHazardousWaste;
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Compares the trimmed, lowercased activity code with "h", so "H" and "h" both count.
        /// </summary>
        public static bool IsOutletHaulage(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(code))
            {
                var outlet = dc.Outlets.FirstOrDefault(a => a.Deleted == false && a.Code == code);
                if (outlet != null && outlet.ActivityCode != null && !string.IsNullOrEmpty(outlet.ActivityCode.Code))
                {
                    return outlet.ActivityCode.Code.Trim().ToLower() == "h";
                }
            }
            return false;
        }

        /// <summary>
        /// Gives the same result as GetOutletTypeFromCode, except that an empty code still reaches
        /// the query instead of returning "" at once.
        /// </summary>
        public static string GetOutletType(string code, ZalroniaDataContext dc)
        {
            var outlet = dc.Outlets.FirstOrDefault(a => a.Deleted == false && a.Code == code);

            if (outlet != null)
                return outlet.Type ?? "";
            else
                return "";
        }

        /// <summary>
        /// Returns the stored SupplierId, which can be null even when the outlet exists.
        /// </summary>
        public static int? GetOutletSupplierIdFromCode(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(code))
            {
                var outlet = dc.Outlets.FirstOrDefault(a => a.Deleted == false && a.Code == code);
                if (outlet != null)
                {
                    return outlet.SupplierId;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads through the Supplier reference, so "" is returned when the outlet, its supplier or
        /// the supplier code is missing.
        /// </summary>
        public static string GetOutletSupplierCodeFromCode(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(code))
            {
                var outlet = dc.Outlets.FirstOrDefault(a => a.Deleted == false && a.Code == code);
                if (outlet != null && outlet.Supplier != null)
                {
                    return outlet.Supplier.Code ?? "";
                }
            }
            return "";
        }

        /// <summary>
        /// Projects only the BatchTicketNoRequired flag. When no live outlet matches,
        /// FirstOrDefault yields the type's default, so the result is false.
        /// </summary>
        public static bool IsOutletUsingBatchTicketNos(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                var outlet = dc.Outlets.Where(a => a.Code == value && a.Deleted == false).Select(a => a.BatchTicketNoRequired).FirstOrDefault();
                if (outlet != null)
                {
                    return outlet;
                }
            }
            return false;
        }

        /// <summary>
        /// Overwrites the stored batch ticket number with the given number and saves. Nothing
        /// happens when no live outlet has the code.
        /// </summary>
        public static void UpdateBatchTicketNo(string outletCode, int no, string user, ZalroniaDataContext dc)
        {
            var outlet = dc.Outlets.FirstOrDefault(a => a.Code == outletCode && a.Deleted == false);
            if (outlet != null)
            {
                outlet.BatchTicketNo = no;
                outlet.LastModified = DateTime.Now;
                outlet.LastModifiedUser = user;
                dc.SubmitChanges();
            }
        }
        /// <summary>
        /// Increments the outlet's batch ticket number and saves it before returning. A stored 41
        /// gives 42, and no stored number gives 1. When no live outlet has the code, 1 is returned
        /// and nothing is saved.
        /// </summary>
        public static int GetNextBatchTicketNo(string outletCode, string user, ZalroniaDataContext dc)
        {
            int no = 1;
            var outlet = dc.Outlets.FirstOrDefault(a => a.Code == outletCode && a.Deleted == false);
            if (outlet != null)
            {
                if (outlet.BatchTicketNo.HasValue)
                {
                    no = outlet.BatchTicketNo.Value + 1;
                }
                outlet.BatchTicketNo = no;
                outlet.LastModified = DateTime.Now;
                outlet.LastModifiedUser = user;
                dc.SubmitChanges();
            }
            return no;
        }

        /// <summary>
        /// Updates an outlet by id or, when no id is given, creates one by code, then returns its
        /// id. In create mode, an existing live outlet with the same code is returned as it is, and
        /// none of the other arguments are applied.
        /// </summary>
        public static int? CreateUpdateOutlet(int? outletId, string code, string name, string activityType,
             string location, string supplier, string line1, string line2, string line3, string town, string postcode,
            int? extSysId, int? companyId, bool? externalOutlet, bool OpsTipAt, 
            string user, ZalroniaDataContext dc)
        {
            Outlet outlet = null;
            if (outletId.HasValue)
            {
                // In update mode the row is found by id alone, so soft-deleted outlets can be
                // updated too.
                outlet = dc.Outlets.Where(p => p.Id == outletId).FirstOrDefault();
            }
            else
            {
                outlet = dc.Outlets.Where(p => p.Code == code && p.Deleted == false).FirstOrDefault();
                if (outlet != null)
                {
                    return outlet.Id;
                }
                outlet = new Outlet();
                outlet.Created = DateTime.Now;
                outlet.CreatedBy = user;
            }
            outlet.LastModified = DateTime.Now;
            outlet.LastModifiedUser = user;
            // Codes longer than 49 characters are cut to their first 49, so a 60-character code is
            // stored as its first 49 characters.
            if (code.Length > 49)
            {
                code = code.Substring(0, 49);
            }
            outlet.Code = code;
            outlet.Name = name;
            outlet.Address1 = line1;
            outlet.Address2 = line2;
            outlet.Address3 = line3;
            outlet.Town = town;
            outlet.Postcode = postcode;
            // Type is set to S on every save, which replaces any earlier type in update mode.
            outlet.Type = "S";
            outlet.ExternalOutlet = externalOutlet;
            // Activity, location and supplier ids are resolved from codes through their helpers,
            // and the company entity is resolved from its id. Whatever those helpers return is
            // stored without checking.
            outlet.ActivityId = ActivityCodeHelper.GetActivityCodeIdFromCode(activityType, dc);
            outlet.LocationId = LocationHelper.GetLocationIdFromCode(location, dc);
            outlet.SupplierId = SupplierHelper.GetSupplierIdFromCode(supplier, dc);
            outlet.Company = CompanyHelper.GetCompanyFromId(companyId, dc);
            outlet.IncludeOpsTippedAt = OpsTipAt;
            outlet.ExternalSystemId = extSysId;
            // Only a new entity is queued for insert. A loaded one is already tracked by dc, so
            // SubmitChanges writes its changes.
            if (!outletId.HasValue)
            {
                dc.Outlets.InsertOnSubmit(outlet);
            }
            dc.SubmitChanges();
            return outlet.Id;
        }

        /// <summary>
        /// This overload finds the outlet without a Deleted filter, so calling it again on a
        /// deleted outlet saves and sends it again.
        /// </summary>
        public static void DeleteOutlet(int outletId, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            var outlet = dc.Outlets.FirstOrDefault(a => a.Id == outletId);
            DeleteOutlet(outlet, user, dc, mc);
        }

        /// <summary>
        /// This overload finds only live outlets. A code with no live outlet is ignored.
        /// </summary>
        public static void DeleteOutlet(string code, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            var outlet = dc.Outlets.FirstOrDefault(a => a.Code == code && a.Deleted == false);
            DeleteOutlet(outlet, user, dc, mc);
        }

        /// <summary>
        /// Performs a soft delete: it sets Deleted and the audit fields, saves, and then passes the
        /// outlet id to ExternalZalroniaLiveHelper.SendOutlets. The send happens only after the
        /// save, and a null outlet does nothing.
        /// </summary>
        private static void DeleteOutlet(Outlet outlet, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (outlet != null)
            {
                outlet.Deleted = true;
                outlet.LastModified = DateTime.Now;
                outlet.LastModifiedUser = user;
                dc.SubmitChanges();
                ExternalZalroniaLiveHelper.SendOutlets(user, outlet.Id, dc, mc);
            }
        }

        /// <summary>
        /// Unlike GetOutletIdsFromCodeCommaString, this keeps duplicates, so "A,A" gives the id of
        /// A twice. Unknown codes are skipped.
        /// </summary>
        public static List<int> GetOutletListFromStringList(string outletCodes, ZalroniaDataContext dc)
        {
            List<int> ids = new List<int>();
            if (!string.IsNullOrEmpty(outletCodes))
            {
                string[] codes = outletCodes.Split(',');
                for (int i = 0; i < codes.Length; i++)
                {
                    int? id = GetOutletIdFromCode(codes[i], dc);
                    if (id != null)
                    {
                        ids.Add(id.Value);
                    }
                }
            }
            return ids;
        }

        /// <summary>
        /// Each entry is parsed with Convert.ToInt32, which throws FormatException for non-numeric
        /// text. An unknown id adds "", so the result has one entry for each input entry.
        /// </summary>
        public static List<string> GetOutletCodeListFromStringList(string outletIds, ZalroniaDataContext dc)
        {
            List<string> codes = new List<string>();
            if (!string.IsNullOrEmpty(outletIds))
            {
                string[] ids = outletIds.Split(',');
                for (int i = 0; i < ids.Length; i++)
                {
                    codes.Add(GetOutletCodeFromId(Convert.ToInt32(ids[i]), dc));
                }
            }
            return codes;
        }

        /// <summary>
        /// Joins the codes with ", " and then drops the first character. For ids 1,2 with codes A
        /// and B, the text ", A, B" is returned as " A, B".
        /// </summary>
        public static string GetOutletCodeStringFromStringList(string outletIds, ZalroniaDataContext dc)
        {
            string value = "";
            if (!string.IsNullOrEmpty(outletIds))
            {
                string[] ids = outletIds.Split(',');
                for (int i = 0; i < ids.Length; i++)
                {
                    value = value + ", " + GetOutletCodeFromId(Convert.ToInt32(ids[i]), dc);
                }
            }
            if (value.Length > 0)
            {
                return value.Substring(1);
            }
            return value;
        }

        /// <summary>
        /// Joins the codes for each name, resolved through GetOutletCodeFromName, then trims. Names
        /// with codes A and B give "A, B". An unknown name leaves an empty slot between separators.
        /// </summary>
        public static string GetOutletCodeStringFromStringNameList(string nameList, ZalroniaDataContext dc)
        {
            string value = "";
            if (!string.IsNullOrEmpty(nameList))
            {
                string[] ids = nameList.Split(',');
                for (int i = 0; i < ids.Length; i++)
                {
                    value = value + ", " + GetOutletCodeFromName(ids[i], dc);
                }
            }
            if (value.Length > 0)
            {
                return value.Substring(1).Trim();
            }
            return value.Trim();
        }

        /// <summary>
        /// Returns the location code of the first live outlet with this code, or "" when the outlet
        /// or its location is missing.
        /// </summary>
        public static string GetOutletLocationCodeFromCode(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                var outlet = dc.Outlets.FirstOrDefault(a => a.Code == value && a.Deleted == false);
                if (outlet != null)
                {
                    return outlet.Location != null ? outlet.Location.Code : "";
                }
            }
            return "";
        }

        /// <summary>
        /// Returns the location id of a live outlet. It is null when the id is unknown or deleted,
        /// or when the outlet has no location.
        /// </summary>
        public static int? GetOutletLocationIdFromId(int id, ZalroniaDataContext dc)
        {
            var outlet = dc.Outlets.FirstOrDefault(a => a.Id == id && a.Deleted == false);
            if(outlet != null)
            {
                return outlet.LocationId;
            }
            return null;
        }

        /// <summary>
        /// Compares the stored quotepricesdefaultoutlet setting with the code using exact,
        /// case-sensitive string equality.
        /// </summary>
        public static bool IsQuotePricesDefault(string code, ZalroniaDataContext dc)
        {
            if (SettingsHelper.LoadSetting("quotepricesdefaultoutlet", dc) == code)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The setting is compared as text with the id string, so "12" and "012" do not match.
        /// </summary>
        public static bool IsSkipDefault(string id, ZalroniaDataContext dc)
        {
            if (SettingsHelper.LoadSetting("skipdefaultoutletid",dc) == id)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same exact comparison against the tradecontractitemoutletdefault setting.
        /// </summary>
        public static bool IsTradeDefault(string code, ZalroniaDataContext dc)
        {
            if (SettingsHelper.LoadSetting("tradecontractitemoutletdefault", dc) == code)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Passes null for the locations, which the core overload turns into an empty list, so no
        /// location filter applies.
        /// </summary>
        public static List<OutletListOut> GetOutletsForMultiSelect(bool inOnly, bool outOnly, int? userCompanyId, ZalroniaDataContext dc)
        {
            return GetOutletsForMultiSelect(inOnly, outOnly, null, userCompanyId, dc);
        }

        /// <summary>
        /// Runs the core query, then filters in memory to the user's outlet ids when hasUserOutlets
        /// is set. The long Id is cast to int to match the list.
        /// </summary>
        public static List<OutletListOut> GetOutletsForMultiSelect(bool inOnly, bool outOnly, int? userCompanyId, bool hasUserOutlets, 
            List<int> userOutlets, ZalroniaDataContext dc, List<int> locationIds = null)
        {
            var outlets = GetOutletsForMultiSelect(inOnly, outOnly, locationIds, userCompanyId, dc);

            if (hasUserOutlets)
            {
                outlets = outlets.Where(a => userOutlets.Contains((int)a.Id)).ToList();
            }
            return outlets;

        }

        /// <summary>
        /// Builds the list of live outlets for multi-select controls, ordered by code and then by
        /// name.
        /// </summary>
        public static List<OutletListOut> GetOutletsForMultiSelect(bool inOnly, bool outOnly, List<int> locationIds, int? userCompanyId, ZalroniaDataContext dc)
        {
            if(locationIds == null)
            {
                locationIds = new List<int>();
            }
            var q = dc.Outlets.Where(o => o.Deleted == false
                    && (inOnly ? (o.ActivityCode != null && o.ActivityCode.Code != null && (o.ActivityCode.Code.Trim().ToUpper() == "I" || o.ActivityCode.Code.Trim().ToUpper() == "W")) : true)
                    && (outOnly ? (o.ActivityCode != null && o.ActivityCode.Code != null && o.ActivityCode.Code.Trim() == "O") : true)
                    );

            if (locationIds.Any())
            {
                // Outlets with no location are kept whatever location ids are given.
                q = q.Where(o => o.LocationId.HasValue ? locationIds.Contains(o.LocationId.Value) : true);
            }


            if (userCompanyId.HasValue)
            {
                // Applies the same company rule as GetOutletsForMapping: outlets of the user's
                // company plus outlets with no company.
                q = q.Where(o => o.CompanyId.HasValue ? o.CompanyId == userCompanyId : true);
            }

            // Text joins code and name with " - ", or shows the code alone when the name is null
            // or empty. Code A1 with name Yard gives "A1 - Yard".
            var outlets = q.OrderBy(o => o.Code)
                .ThenBy(o => o.Name)
                .Select(o => new OutletListOut()
                   {
                       Id = o.Id,
                       Code = o.Code,
                       Name = o.Name,
                       Text = o.Code + ((o.Name != null && o.Name != "") ? " - " + o.Name : "")
                   })
                .ToList();

            return outlets;
        }

        /// <summary>
        /// Row shape returned by GetOutletsForMultiSelect, where Text is the display label.
        /// </summary>
        public class OutletListOut
        {
            public long Id { get; set; }
            public string Code { get; set; }
            public string Name { get; set; }
            public string Text { get; set; }
        } 
        /// <summary>
        /// Reads the third-party contract number by id without a Deleted filter. It is null for a
        /// null id or when no row matches.
        /// </summary>
        public static string GetThirdPartyContractNo(int? outletId, ZalroniaDataContext dc)
        {
            if (outletId.HasValue)
            {
                return dc.Outlets.Where(a => a.Id == outletId).Select(a => a.ThirdPartyContractNo).FirstOrDefault();
            }
            return null;
        }

        /// <summary>
        /// Wrapper over the compiled entity query. A blank or whitespace code returns null without
        /// running it.
        /// </summary>
        public static Outlet cq_GetOutlet_ByCode(string outletCode, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(outletCode))
            {
                Func<ZalroniaDataContext, string, Zalronia.DataBase.Outlet> q = cq_getOutlet_ByCode;
                return q.Invoke(dc, outletCode);
            }
            return null;
        }

        /// <summary>
        /// Wrapper over the compiled id query, with the same blank-code check.
        /// </summary>
        public static int? cq_GetOutletId_ByCode(string outletCode, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(outletCode))
            {
                Func<ZalroniaDataContext, string, int?> q = cq_getOutletId_ByCode;
                return q.Invoke(dc, outletCode);
            }
            return null;
        }

        /// <summary>
        /// Returns the InvoicePrefix of a live outlet, or null when the id is null or matches no
        /// live row.
        /// </summary>
        public static string GetOutletPrefix(int? id, ZalroniaDataContext dc)
        {
            if (!id.HasValue)
                return null;

            return dc.Outlets.Where(a => a.Deleted == false && a.Id == id).Select(a => a.InvoicePrefix).FirstOrDefault();
        }

        /// <summary>
        /// Brings a user's outlet links in line with the new list: it inserts links for ids only in
        /// the new list, deletes links for ids only in the old list, then saves once. For old 1,2,3
        /// and new 2,3,4, a link for 4 is added and the link for 1 is removed.
        /// </summary>
        public static UserOutletSaveResponse SaveNewUserOutlets(List<int> newUserOutletIds, 
            List<int> oldOutletsForUser, string userToBeEdited, string username, ZalroniaDataContext dc)
        {
            try
            {

                // Both differences are deferred LINQ queries over the two lists and are evaluated
                // when their loops run.
                var newOutletIds = newUserOutletIds.Where(a => !oldOutletsForUser.Contains(a));

                foreach (int a in newOutletIds)
                {
                    var userOutlet = new UserOutlet
                    {
                        Created = DateTime.Now,
                        CreatedBy = username,
                        Username = userToBeEdited,
                        OutletId = a,
                        LastModified = DateTime.Now,
                        LastModifiedBy = username
                    };
                    dc.UserOutlets.InsertOnSubmit(userOutlet);
                }

                var removedOutlets = oldOutletsForUser.Where(a => !newUserOutletIds.Contains(a));

                foreach (var Id in removedOutlets)
                {
                    // Each link to delete is looked up by outlet id and user, so the old list must
                    // match the stored links. Otherwise the delete call fails and the catch below
                    // reports it.
                    var delOutlet = dc.UserOutlets.Where(a => a.OutletId == Id && a.Username == userToBeEdited).FirstOrDefault();
                    dc.UserOutlets.DeleteOnSubmit(delOutlet);
                }

                // A single SubmitChanges covers all inserts and deletes, which LINQ to SQL runs in
                // one transaction, so a failure saves none of them.
                dc.SubmitChanges();

                UserOutletSaveResponse response = new UserOutletSaveResponse
                {
                    Success = true,
                    Message = "Successfully Updated User Outlets For " + userToBeEdited
                };

                return response;
            }
            catch (Exception e)
            {
                // Any exception, whether from a lookup or the save, becomes a failed response that
                // carries only the exception message.
                UserOutletSaveResponse response = new UserOutletSaveResponse
                {
                    Success = false,
                    ErrorMessage = e.Message
                };

                return response;
            }
        }

        /// <summary>
        /// Result of SaveNewUserOutlets. Message is set on success and ErrorMessage on failure.
        /// </summary>
        public class UserOutletSaveResponse
        {
            public Boolean Success { get; set; }
            public string Message { get; set; }
            public string ErrorMessage { get; set; }
        }

        /// <summary>
        /// Code form of GetDefaultHazOrderOutlet. Returns "" when no default exists or the default
        /// has no code.
        /// </summary>
        public static string GetDefaultHazOrderOutletCode(int? userCompanyId, ZalroniaDataContext dc)
        {
            var outlet = GetDefaultHazOrderOutlet(userCompanyId, dc);
            if (outlet != null)
            {
                return outlet.Code ?? "";
            }
            return "";
        }

        /// <summary>
        /// Treats the outlet as taxable when no id is given. With an id, it returns the Taxable
        /// flag of the live outlet. When no live outlet has that id, FirstOrDefault yields false.
        /// </summary>
        public static bool IsTaxable(int? outletId, ZalroniaDataContext dc)
        {
            if (outletId.HasValue)
            {
                var isTaxable = dc.Outlets.Where(a => a.Id == outletId && a.Deleted == false).Select(a => a.Taxable).FirstOrDefault();

                return (isTaxable != null) ? isTaxable : true;
            }
            return true;
        }
    }
}
