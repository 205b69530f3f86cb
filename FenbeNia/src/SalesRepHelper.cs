/*
 * Looks up, soft-deletes and classifies sales reps in the ZalroniaDataContext, mostly by their
 * code. Code lookups skip reps flagged Deleted, while id lookups return any matching row, deleted
 * or not. The plain LINQ methods build their query on every call. The cq_ methods reuse the two
 * queries compiled once in the static constructor.
 */
#region Using Statements

using System.Linq;

#endregion

namespace FenbeNia
{

    #region Namespace

    using System;

    using Zalronia.DataBase;

    #endregion

    public class SalesRepHelper
    {
        private static readonly Func<ZalroniaDataContext, string, SalesRep> cq_GetSalesRep;
        private static readonly Func<ZalroniaDataContext, string, int?> cq_GetSalesRepId;

        /// <summary>
        /// Returns null for a null or empty code, or when no non-deleted rep has that code; if
        /// several match, FirstOrDefault takes whichever row the database returns first.
        /// </summary>
        public static int? GetSalesRepIdFromCode(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                SalesRep salesRep =
                    dc.SalesReps.FirstOrDefault(
                        a => a.Code == value && !a.Deleted );

                if (salesRep != null)
                {
                    return salesRep.Id;
                }
            }

            return null;
        }

        /// <summary>
        /// Soft delete: the row stays in the table, only the Deleted flag and audit fields change,
        /// and SubmitChanges saves at once; an unknown id does nothing.
        /// </summary>
        public static void Delete(int id, string user, ZalroniaDataContext dc)
        {
            SalesRep salesRep = dc.SalesReps.FirstOrDefault(a => a.Id == id);
            if (salesRep != null)
            {
                salesRep.Deleted = true;
                salesRep.LastModified = DateTime.Now;
                salesRep.LastModifiedUser = user;
                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// Looks up by id without the Deleted filter, so a deleted rep's code is still returned. A
        /// null id, an unknown id and a null Code all give an empty string. SingleOrDefault throws
        /// if more than one row has the id.
        /// </summary>
        public static string GetSalesRepCodeFromId(int? value, ZalroniaDataContext dc)
        {
            if (value.HasValue)
            {
                SalesRep salesRep =
                    dc.SalesReps.SingleOrDefault(
                        a => a.Id == value );

                if (salesRep != null)
                {
                    return salesRep.Code ?? "";
                }
            }

            return "";
        }

        public static SalesRep GetSalesRepFromCode(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                SalesRep salesRep =
                    dc.SalesReps.FirstOrDefault(
                        a => a.Code == value && !a.Deleted );

                if (salesRep != null)
                {
                    return salesRep;
                }
            }

            return null;
        }

        /// <summary>
        /// May return null, and unlike the code lookups it also returns deleted reps.
        /// </summary>
        public static SalesRep GetSalesRepFromId(int value, ZalroniaDataContext dc)
        {
            SalesRep salesRep = dc.SalesReps.SingleOrDefault(sr => sr.Id == value);

            return salesRep;
        }

        /// <summary>
        /// Same lookup as GetSalesRepFromCode, yielding the name, with an empty string when nothing
        /// matches or Name is null.
        /// </summary>
        public static string GetSalesRepNameFromCode(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                SalesRep salesRep =
                    dc.SalesReps.FirstOrDefault(
                        a => a.Code == value && !a.Deleted );

                if (salesRep != null)
                {
                    return salesRep.Name ?? "";
                }
            }

            return "";
        }

        /// <summary>
        /// Exact, case-sensitive comparison of id with the materialdefaultsalesrep setting; no
        /// sales rep row is read.
        /// </summary>
        public static bool IsMaterialDefault(string id, ZalroniaDataContext dc)
        {
            var value = SettingsHelper.LoadSetting("materialdefaultsalesrep", dc);

            if (value == id)
            {
                return true;
            }

            return false;
        }

        public static bool IsSkipDefault(string id, ZalroniaDataContext dc)
        {
            var value = SettingsHelper.LoadSetting("skipdefaultsalesrep", dc);

            if (value == id)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs before the class is first used, so both compiled queries exist before any cq_
        /// method calls them.
        /// </summary>
        static SalesRepHelper()
        {
            cq_GetSalesRep = System.Data.Linq.CompiledQuery.Compile<ZalroniaDataContext, string, SalesRep>(
                (dc, srCode) => dc.SalesReps.FirstOrDefault( x => x.Code == srCode && x.Deleted == false )
            );

            cq_GetSalesRepId = System.Data.Linq.CompiledQuery.Compile<ZalroniaDataContext, string, int?>(
                (dc, srCode) => dc.SalesReps.Where( x => x.Code == srCode && x.Deleted == false ).Select( x => x.Id ).FirstOrDefault()
            );
        }

        /// <summary>
        /// Uses IsNullOrWhiteSpace, so a code of spaces returns null without a query.
        /// </summary>
        public static SalesRep cq_Get_SalesRep_ByCode( string code, ZalroniaDataContext dc )
        {
            if ( !string.IsNullOrWhiteSpace( code ) )
            {
                return cq_GetSalesRep( dc, code );
            }
            else return null;
        }

        public static int? cq_Get_SalesRepId_ByCode( string code, ZalroniaDataContext dc )
        {
            if ( !string.IsNullOrWhiteSpace( code ) )
            {
                return cq_GetSalesRepId( dc, code );
            }
            else
            {
                return null;
            }
        }
    }
}
