/*
 * Looks up address type records in the caller's ZalroniaDataContext by code or id, turns
 * comma-separated code lists into id lists, validates a code before it is saved and soft-deletes a
 * type. Each method queries the context it is given, and only Delete writes, through
 * SubmitChanges. Most code lookups skip rows marked Deleted, while the id lookups and the compiled
 * query do not, so those can still reach a deleted type.
 */
using Zalronia.DataBase;
using ZalroniaStoreDatabase;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Zalronia.Core;
using System.Linq.Expressions;
using System.Data.Linq;

namespace FenbeNia.Lookups.Customers.Address
{
    public class AddressTypeHelper
    {
        public static AddressType Get_AddressType_FromCode(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(code))
            {
                // Returns the first non-deleted type whose code matches exactly, or null when none
                // does; a blank or whitespace code skips the query and returns null.
                return dc.AddressTypes.FirstOrDefault(at => at.Code == code && at.Deleted == false);
            }
            else
                return null;
        }

        public static AddressType GetFromId(int? id, ZalroniaDataContext dc)
        {
            // Deleted types are included; SingleOrDefault returns null when no row has the id and
            // throws if more than one row shares it.
            return dc.AddressTypes.SingleOrDefault(at => at.Id == id);
        }

        public static List<int> GetAddressTypeListFromStringList(string addressTypeCodes, ZalroniaDataContext dc)
        {
            List<int> addressTypeIds = new List<int>();
            if (!string.IsNullOrEmpty(addressTypeCodes))
            {
                // Parts are not trimmed, so "HOME, WORK" looks up "HOME" and " WORK" with its
                // leading space; codes that match no non-deleted type are left out of the result
                // rather than reported.
                string[] stock = addressTypeCodes.Split(',');

                for (int i = 0; i < stock.Length; i++)
                {
                    AddressType addressType = GetAddressTypeFromCode(stock[i], dc);
                    if (addressType != null)
                    {
                        addressTypeIds.Add(addressType.Id);
                    }
                }                
            }

            return addressTypeIds;
        }

        public static int? GetIdFromCode(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                // Id is a plain int, so FirstOrDefault yields 0 when no non-deleted type has this
                // code; 0 is then read as not found and null is returned.
                int id = dc.AddressTypes.Where(a => a.Code == value && !a.Deleted).Select(a => a.Id).FirstOrDefault();
                if(id!=0)
                {
                    return id;
                }
               
            }
            return null;
        }

        public static string GetCodeFromId(int value, ZalroniaDataContext dc)
        {
            AddressType addressType = dc.AddressTypes.SingleOrDefault(a => a.Id == value);
            if (addressType != null)
            {
                return addressType.Code;
            }
            else
            {
                // An unknown id gives an empty string rather than null.
                return "";
            }
        }

        public static List<int> GetAddressTypeIdsFromCodeCommaString(string value, ZalroniaDataContext dc)
        {
            List<int> result = new List<int>();

            // value must not be null, since Split is called on it without a check; each part goes
            // through GetIdFromCode, so blank parts and unknown codes are dropped.
            string[] addressTypeCodes = value.Split(',');

            foreach (string code in addressTypeCodes)
            {
                int? addressTypeId = AddressTypeHelper.GetIdFromCode(code, dc);

                if (addressTypeId.HasValue)
                {
                    result.Add(addressTypeId.Value);
                }
            }

            return result;
        }

        public static bool IsMaterialDefault(string code, ZalroniaDataContext dc)
        {
            // True only when the stored setting equals code exactly, with case and spaces counted.
            if (SettingsHelper.LoadSetting("materialdefaultaddresstype", dc) == code)
            {
                return true;
            }
            else
                return false;
        }

        public static void Delete(int id, string user, ZalroniaDataContext dc)
        {
            // Soft delete: the row stays and is flagged Deleted with modification stamps; an
            // unknown id changes and submits nothing.
            AddressType toBeDeleted = dc.AddressTypes.FirstOrDefault(a => a.Id == id);

            if (toBeDeleted != null)
            {
                toBeDeleted.Deleted = true;
                toBeDeleted.LastModified = DateTime.Now;
                toBeDeleted.LastModifiedUser = user;

                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// Compiled once and reused on every call; the int? cast makes no match come back as null
        /// rather than 0, and this query does not filter on Deleted.
        /// </summary>
        static readonly Func<ZalroniaDataContext, string, int?> cq_GetAddressTypeId =
            CompiledQuery.Compile<ZalroniaDataContext, string, int?>((dc, code) =>
                dc.AddressTypes.Where(x => x.Code == code).Select(x => (int?)x.Id).FirstOrDefault());

        public static string Validate(string Id, string code, string description, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(code) && !string.IsNullOrWhiteSpace(description))
            {
                // When Id converts to a number and that row already holds this code, the save is
                // an edit that keeps its own code, so it passes without the duplicate check; for
                // example, editing id 5 whose code is already "HOME" returns an empty string.
                int? addressTypeId = Id.ToNullInt32();

                if (addressTypeId != null)
                {
                    IQueryable<AddressType> editQuery = dc.AddressTypes
                        .Where(at => at.Id == addressTypeId && at.Code == code);
                    if (editQuery.Any())
                    {
                        return "";
                    }
                }
                // Otherwise any non-deleted row with this code blocks the save, so renaming id 5
                // to a code that id 7 already uses returns the error message; an empty string
                // means valid.
                IQueryable<AddressType> query = dc.AddressTypes.Where(at => at.Deleted == false && at.Code == code);
                if (query.Any())
                {
                    return "This address type already exists";
                }
                return "";
            }
            else
            {
                return "Address Type code and description required";
            }
        }

        public static int? GetAddressTypeIdFromAddressId(int? AddressId, ZalroniaDataContext dc)
        {
            Zalronia.DataBase.Address _address = dc.Addresses.FirstOrDefault(a => a.Id == AddressId && !a.Deleted);
            // Null when the address is missing, deleted or has no type.
            return _address?.AddressTypeId != null ? _address.AddressTypeId : (int?)null;
        }

        public static int? GetAddressTypeIdFromCode(string code, ZalroniaDataContext dc)
        {
            // Same zero-means-missing rule as GetIdFromCode, but without the blank-code guard.
            int? addressTypeId = dc.AddressTypes.Where(x => x.Deleted == false && x.Code == code).Select(x => x.Id).FirstOrDefault();
            return addressTypeId != 0 ? addressTypeId : (int?) null;
        }

        public static AddressType GetAddressTypeFromCode(string code, ZalroniaDataContext dc)
        {
            return dc.AddressTypes.Where(x => x.Deleted == false && x.Code == code).FirstOrDefault();
        }

        public static int? cq_Get_AddressTypeId_ByCode(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(code))
            {
                // Blank codes return null before the compiled query runs.
                return cq_GetAddressTypeId(dc, code);
            }
            else
                return null;
        }
    }
}
