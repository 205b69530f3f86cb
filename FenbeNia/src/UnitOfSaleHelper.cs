/*
 * Looks up, creates and soft-deletes UnitOfSale rows through the supplied data context, keyed
 * mostly by Code and sometimes by Id. Most code lookups take an exclDeleted flag that, when true,
 * adds a Deleted == false filter before the first match is taken. Failed lookups return null, an
 * empty string, false or true, depending on the method, so callers must check which one applies.
 * Rows are never removed: Delete only flags them. CheckSystemDefaultsExist relies on
 * GetOrCreateUnitFromCode to insert any missing built-in units, and each insert is submitted at
 * once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;
using System.Data.Linq;

namespace FenbeNia
{
    public class UnitOfSaleHelper
    {
        public static UnitOfSale GetUnitOfSaleFromCode(string value, ZalroniaDataContext dc, bool exclDeleted=true)
        {
            // Null or empty codes return null without querying.
            if (!string.IsNullOrEmpty(value))
            {
                // The query is composed step by step and only runs at FirstOrDefault, so the
                // optional deleted filter becomes part of the same database query.
                var uoss = dc.UnitOfSales.Where(a => a.Code == value);
                if (exclDeleted)
                {
                    uoss = uoss.Where(x => x.Deleted == false);
                }
                return uoss.FirstOrDefault();
            }
            return null;
        }
        public static List<int> GetUnitIdsFromCodeCommaString(string value, ZalroniaDataContext dc, bool exclDeleted = true)
        {
            List<int> ids = new List<int>();
            // The pieces are not trimmed, so "EACH, KG" looks up " KG" with its leading space.
            // Empty pieces such as those from "EACH,,KG" are skipped because
            // GetUnitOfSaleIdFromCode returns null for an empty string. A null value throws here.
            string[] codes = value.Split(',');
            foreach (var code in codes)
            {
                int? id = GetUnitOfSaleIdFromCode(code, dc, exclDeleted);
                if(id.HasValue)
                {
                    ids.Add(id.Value);
                }
            }
            return ids;
        }
        public static UnitOfSale GetOrCreateUnitFromCode(string code, string description, string user, ZalroniaDataContext dc, bool checkDeleted = false)
        {
            if (!string.IsNullOrEmpty(code))
            {
                // Here checkDeleted has the opposite sense to exclDeleted elsewhere: when it is
                // true, deleted rows also count as existing, so a flagged-deleted unit is returned
                // rather than recreated.
                UnitOfSale item = dc.UnitOfSales.FirstOrDefault(a => a.Code == code && (checkDeleted ? true : a.Deleted == false));
                if (item != null)
                {
                    return item;
                }
                else
                {
                    // Created and LastModified both take the local DateTime.Now at creation.
                    UnitOfSale newUnit = new UnitOfSale { Created = DateTime.Now, LastModified = DateTime.Now, LastModifiedUser = user };
                    newUnit.Code = code;
                    newUnit.Description = description;
                    dc.UnitOfSales.InsertOnSubmit(newUnit);
                    // SubmitChanges runs immediately, so the new row gets its Id and any other
                    // pending changes on the same context are saved with it.
                    dc.SubmitChanges();
                    return newUnit;
                }
            }
            return null;
        }
        public static string GetUnitOfSaleCodeFromProductCode(string value, ZalroniaDataContext dc)
        {
            // Gives the product's unit of sale code, "" if the product has none, and null if no live
            // product has this code.
            return dc.Products.Where(x => x.Deleted == false && x.Code == value).Select(x => x.UnitOfSale == null ? "" : x.UnitOfSale.Code).FirstOrDefault();
        }
        /// <summary>
        /// No deleted filter is applied, so soft-deleted units are still found by Id.
        /// </summary>
        public static UnitOfSale GetUnitOfSaleFromId(int id, ZalroniaDataContext dc)
        {
            var item = dc.UnitOfSales.FirstOrDefault(a => a.Id == id);
            if (item != null)
            {
                return item;
            }
            return null;
        }

        public static int? GetUnitOfSaleIdFromCode(string value, ZalroniaDataContext dc, bool exclDeleted = true)
        {
            if (!string.IsNullOrEmpty(value))
            {
                var uoss = dc.UnitOfSales.Where(x => x.Code == value);
                if (exclDeleted)
                {
                    uoss = uoss.Where(x => x.Deleted == false);
                }
                // Id is a non-nullable int, so FirstOrDefault gives 0 when nothing matches, and
                // that 0 is then stored in the int?. For example, an unknown code gives 0, which
                // the next line turns into null.
                int? id = uoss.Select(a => a.Id).FirstOrDefault();
                if (id == 0) id = null;
                return id;
            }
            return null;
        }

        public static string GetUnitOfSaleDescriptionFromId(int? id, ZalroniaDataContext dc)
        {
            // Returns "" rather than null when the id is null or no unit has it, including deleted
            // units, which GetUnitOfSaleFromId still finds.
            if (id.HasValue)
            {
                var unitOfSale = GetUnitOfSaleFromId(id.Value, dc);
                if (unitOfSale != null)
                {
                    return unitOfSale.Description;
                }
            }
            return "";
        }

        public static string GetUnitOfSaleDescriptionFromCode(string value, ZalroniaDataContext dc, bool exclDeleted=true)
        {
            if (!string.IsNullOrEmpty(value))
            {
                var uoss = dc.UnitOfSales.Where(x => x.Code == value);
                if (exclDeleted)
                {
                    uoss = uoss.Where(x => x.Deleted == false);
                }
                var uos = uoss.FirstOrDefault();
                if (uos != null)
                {
                    return uos.Description;
                }
                else
                {
                    return "";
                }
            }
            return "";
        }

        public static string GetUnitOfSaleCodeFromId(int? value, ZalroniaDataContext dc)
        {
            if (value.HasValue)
            {
                // This Id lookup ignores the Deleted flag, like GetUnitOfSaleFromId.
                var uos = dc.UnitOfSales.FirstOrDefault(a => a.Id == value);
                if (uos != null)
                {
                    return uos.Code;
                }
                else
                {
                    return "";
                }
            }
            return "";
        }

        public static bool GetUnitOfSaleChargableFromCode(string value, bool cashSaleAccount, ZalroniaDataContext dc)
        {
            // Deleted units are always excluded here, and there is no exclDeleted parameter.
            var uos = dc.UnitOfSales.FirstOrDefault(a => a.Code == value && !a.Deleted);
            if (uos != null)
            {
                if (cashSaleAccount)
                {
                    // A null flag counts as not chargeable, but a code that matches no live unit
                    // counts as chargeable through the else branch below.
                    return uos.ChargeableCash.HasValue ? uos.ChargeableCash.Value : false;
                }
                else
                {
                    return uos.ChargeableAccount.HasValue ? uos.ChargeableAccount.Value : false;
                }
            }
            else
            {
                return true;//default true if not found
            }
        }

        public static string GetUnitOfSaleDefaultLoadSize(string value, ZalroniaDataContext dc, bool exclDeleted=true)
        {

            // There is no empty check, so a null or empty code is sent to the query as it is. A
            // missing unit yields "".
            var uoss = dc.UnitOfSales.Where(x => x.Code == value);
            if (exclDeleted)
            {
                uoss = uoss.Where(x => x.Deleted == false);
            }
            var uos = uoss.FirstOrDefault();
            if (uos != null)
            {
                return uos.DefaultLoadSize;
            }
            return "";
        }

        public static bool IsUnitOfSaleHaulageConversion(string code, ZalroniaDataContext dc, bool exclDeleted = true)
        {
            if (!string.IsNullOrEmpty(code))
            {
                var uoss = dc.UnitOfSales.Where(x => x.Code == code);
                if (exclDeleted)
                {
                    uoss = uoss.Where(x => x.Deleted == false);
                }
                var uos = uoss.FirstOrDefault();
                if (uos != null)
                {
                    // Returns the unit's HaulageUseConversionFactor flag. An empty code or no
                    // matching unit gives false.
                    return uos.HaulageUseConversionFactor;
                }
            }
            return false;
        }

        public static bool IsSkipAutoCreateWaitingTimeDefault(string code, ZalroniaDataContext dc)
        {
            // The result is an exact, case-sensitive comparison with the stored setting value. A
            // null setting only matches a null code.
            string skipCode = SettingsHelper.LoadSetting("skipwaitingtimeunitcode", dc);
            if (skipCode==code)
            {
                return true;
            }
            return false;
        }

        public static bool IsTradeDefault(string code, ZalroniaDataContext dc)
        {

            var defaultVal = SettingsHelper.LoadSetting("tradecontractitemunitdefault", dc);
            if (defaultVal == code)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Delete only sets the Deleted flag and stamps the modifying user and time. The row stays,
        /// so Id-based lookups still return it while code lookups with exclDeleted skip it. An
        /// unknown id does nothing.
        /// </summary>
        public static void Delete(int id, string user, ZalroniaDataContext dc)
        {
            //no deletes allowed
            UnitOfSale item = dc.UnitOfSales.FirstOrDefault(a => a.Id == id);
            if (item != null)
            {
                item.Deleted = true;
                item.LastModified = DateTime.Now;
                item.LastModifiedUser = user;
                dc.SubmitChanges();
            }
        }

        public static string GetUnitCodeStringFromStringNameList(string nameList, ZalroniaDataContext dc)
        {
            string result = "";
            if (!string.IsNullOrEmpty(nameList))
            {
                string[] names = nameList.Split(',');
                for (int i = 0; i < names.Length; i++)
                {
                    // A ", " separator goes before every entry and the first two characters are
                    // cut off afterwards. For example, "EACH,LOAD" with both found gives "EACH,
                    // LOAD". A name that is not found adds an empty entry, so "EACH,XX" gives
                    // "EACH, ".
                    result += ", " + GetUnitOfSaleCodeFromName(names[i], dc);
                }
            }
            if (result.Length > 0)
            {
                return result.Substring(2);
            }
            return result;
        }

        public static string GetUnitOfSaleCodeFromName(string value, ZalroniaDataContext dc, bool exclDeleted = true)
        {
            if (!string.IsNullOrEmpty(value))
            {
                // Despite the method name, the match is on Code, so the result is either the same
                // code string or "".
                var uoss = dc.UnitOfSales.Where(x => x.Code == value);
                if (exclDeleted)
                {
                    uoss = uoss.Where(x => x.Deleted == false);
                }
                var uos = uoss.FirstOrDefault();
                if (uos != null)
                {
                    return uos.Code;
                }
                else
                {
                    return "";
                }
            }
            return "";
        }

        public static void CheckSystemDefaultsExist(bool skipModuleEnabled, bool materialModuleEnabled, bool tradeModuleEnabled, ZalroniaDataContext dc)
        {
            // Passing true as checkDeleted means a built-in unit that was soft-deleted is left
            // deleted rather than inserted again. Only units whose code is absent altogether are
            // created.
            GetOrCreateUnitFromCode("EACH", "Each", "Zalronia StartupChecks", dc, true);
            GetOrCreateUnitFromCode("KG", "Tonne", "Zalronia StartupChecks", dc, true);
            GetOrCreateUnitFromCode("LOAD", "Load", "Zalronia StartupChecks", dc, true);


            if (skipModuleEnabled)
            {
                GetOrCreateUnitFromCode("TIPPER", "Tipper", "Zalronia StartupChecks", dc, true);
                GetOrCreateUnitFromCode("COL", "Collection", "Zalronia StartupChecks", dc, true);
                GetOrCreateUnitFromCode("DEL", "Delivery", "Zalronia StartupChecks", dc, true);
                GetOrCreateUnitFromCode("EXC", "Exchange", "Zalronia StartupChecks", dc, true);
                GetOrCreateUnitFromCode("WL", "Wait & Load", "Zalronia StartupChecks", dc, true);
                GetOrCreateUnitFromCode("REP", "Reposition", "Zalronia StartupChecks", dc, true);
                GetOrCreateUnitFromCode("SER", "Service", "Zalronia StartupChecks", dc, true);
            }
            // The rental and lift units are created when either the skip module or the trade
            // module is enabled.
            if (skipModuleEnabled || tradeModuleEnabled)
            {
                GetOrCreateUnitFromCode("RENTD", "Daily Rental", "Zalronia StartupChecks", dc, true);
                GetOrCreateUnitFromCode("RENTW", "Weekly Rental", "Zalronia StartupChecks", dc, true);
                GetOrCreateUnitFromCode("RENTM", "Monthly Rental", "Zalronia StartupChecks", dc, true);
                GetOrCreateUnitFromCode("RENTY", "Yearly Rental", "Zalronia StartupChecks", dc, true);
                GetOrCreateUnitFromCode("LIFT", "Lift", "Zalronia StartupChecks", dc, true);
            }
        }

        public static bool UnitIsLoad(string UnitCode, ZalroniaDataContext dc, bool exclDeleted = true)
        {
            // Any casing of "load" is treated as a load unit without querying. Other codes use the
            // unit's IsLoad flag, and an unknown or empty code gives false.
            if (UnitCode != null && UnitCode.ToLower() == "load")
                return true;

            if (!string.IsNullOrEmpty(UnitCode))
            {
                var uoss = dc.UnitOfSales.Where(x => x.Code == UnitCode);
                if (exclDeleted)
                {
                    uoss = uoss.Where(x => x.Deleted == false);
                }
                var uos = uoss.FirstOrDefault();
                if (uos != null)
                    return uos.IsLoad;
            }
            return false;
        }

        /// <summary>
        /// The compiled query is built once per type and reused on every call. It always excludes
        /// deleted units.
        /// </summary>
        static readonly Func<ZalroniaDataContext, string, int?> cq_getUnitOfSaleId_ByCode =
            CompiledQuery.Compile<ZalroniaDataContext, string, int?>((ZalroniaDataContext dc, string uCode) =>
                                        (from x in dc.UnitOfSales where x.Code == uCode && x.Deleted == false select x.Id).FirstOrDefault());
        public static int? cq_GetUnitOfSaleId_ByCode(string unitCode, ZalroniaDataContext dc)
        {
            if (!String.IsNullOrWhiteSpace(unitCode))
            {
                // Whitespace-only codes return null before querying. Unlike
                // GetUnitOfSaleIdFromCode, a code with no live unit comes back as 0 rather than
                // null, because the selected Id is a plain int.
                return cq_getUnitOfSaleId_ByCode(dc, unitCode);
            }
            else
            {
                return null;
            }
        }

        static readonly Func<ZalroniaDataContext, string, UnitOfSale> cq_getUnitOfSale_ByCode =
            CompiledQuery.Compile((ZalroniaDataContext dc, string uCode) =>
                                        (from x in dc.UnitOfSales where x.Code == uCode && x.Deleted == false select x).FirstOrDefault());
        /// <summary>
        /// Behaves like GetUnitOfSaleFromCode with exclDeleted left true, except that
        /// whitespace-only codes also return null, and it uses the precompiled query.
        /// </summary>
        public static UnitOfSale cq_GetUnitOfSale_ByCode(string unitCode, ZalroniaDataContext dc)
        {
            if (!String.IsNullOrWhiteSpace(unitCode))
            {
                return cq_getUnitOfSale_ByCode(dc, unitCode);
            }
            else
            {
                return null;
            }
        }
    }
}
