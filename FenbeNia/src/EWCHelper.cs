/*
 * Looks up, creates, updates and soft-deletes EWC code rows through a LINQ to SQL data context
 * passed to each static method, and resolves the EWC code for a product either from the product
 * itself or from waste stream rows tied to an account segment. Lookups by code skip rows marked
 * Deleted, while lookups by Id include them. Empty input or no match gives null for ids and
 * entities, and an empty string for codes and descriptions. The writing methods call SubmitChanges
 * on the caller's context, so any other pending changes on that context are submitted along with
 * them.
 */
using System;
using System.Linq;
using System.Web;
using Zalronia.DataBase;
using System.Data.Linq;
using static FenbeNia.AccountHelper;



namespace FenbeNia
{
    public class EWCHelper
    {
        /// <summary>
        /// Compiled once and reused on every call. It selects the Id of the first non-deleted row
        /// whose Code equals the value exactly.
        /// </summary>
        private static readonly Func<ZalroniaDataContext, string, int?> GetCompiledEWCIdFromCode = CompiledQuery.Compile<ZalroniaDataContext, string, int?>((ZalroniaDataContext dc, string value) =>
            (from i in dc.EWCCodes
             where i.Deleted == false && i.Code == value
             select i.Id)
                .FirstOrDefault());

        

        /// <summary>
        /// Upserts by exact code among non-deleted rows and sets the description to the code
        /// itself. Created and CreatedBy are set only on insert, while the LastModified fields are
        /// restamped on every call. The Id is read after SubmitChanges so that a newly inserted row
        /// carries its database Id.
        /// </summary>
        public static int? CreateUpdateEWC(string value, string user, ZalroniaDataContext dc)
        {
            EWCCode c = dc.EWCCodes.Where(x => x.Code == value && x.Deleted == false).FirstOrDefault();
            if (c == null)
            {
                c = new EWCCode()
                {
                    Code = value,
                    Created = DateTime.Now,
                    CreatedBy = user
                };
                dc.EWCCodes.InsertOnSubmit(c);
            }
            c.Description = value;
            c.LastModifiedUser = user;
            c.LastModified = DateTime.Now;
            dc.SubmitChanges();
            return c.Id;
        }
        /// <summary>
        /// Same upsert as the overload above, except the description comes from descr. An existing
        /// row's description is therefore overwritten on every call.
        /// </summary>
        public static int? CreateUpdateEWC(string value, string descr, string user, ZalroniaDataContext dc)
        {
            EWCCode c = dc.EWCCodes.Where(x => x.Code == value && x.Deleted == false).FirstOrDefault();
            if (c == null)
            {
                c = new EWCCode()
                {
                    Code = value,
                    Created = DateTime.Now,
                    CreatedBy = user
                };
                dc.EWCCodes.InsertOnSubmit(c);
            }
            c.Description = descr;
            c.LastModifiedUser = user;
            c.LastModified = DateTime.Now;
            dc.SubmitChanges();
            return c.Id;
        }
        public static int? GetEWCIdFromCode(string value, ZalroniaDataContext dc)
        {
            // A null or empty code skips the query and returns null.
            if (!string.IsNullOrEmpty(value))
            {
                int? fa = GetCompiledEWCIdFromCode(dc, value);
                // A result of 0 is treated as no match and returned as null, so callers never get
                // 0 as an id.
                if (fa == 0)
                {
                    fa = null;
                }
                return fa;
            }
            return null;
        }

        public static EWCCode GetEWCFromCodeTrimSpaces(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                // Removes every space, not just outer ones, and Trim then strips any other outer
                // whitespace. For example, "20 01 01" becomes "200101".
                value = value.Replace(" ", "").Trim();
                // Stored codes get the same space removal inside the query, with a null Code
                // treated as "". So "200101" matches a stored "20 01 01".
                return dc.EWCCodes.Where(a => a.Deleted == false
                && (a.Code ?? "").Replace(" ", "").Trim() == value).FirstOrDefault();
            }
            return null;
        }


        public static string GetEWCCodeFromId(int? value, ZalroniaDataContext dc)
        {
            if (value.HasValue)
            {
                // Deleted rows are included here. SingleOrDefault throws if more than one row
                // shares the Id.
                EWCCode c = dc.EWCCodes.Where(a => a.Id == value).SingleOrDefault();
                if (c != null)
                {
                    return (c.Code ?? "");
                }
            }
            return "";

        }
        public static string GetEWCDescriptionFromCode(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                EWCCode c = dc.EWCCodes.Where(a => a.Code == value && a.Deleted == false).FirstOrDefault();
                if (c != null)
                {
                    return (c.Description ?? "");
                }
            }
            return "";
        }

        /// <summary>
        /// An Id of 0 is treated as no product. Only a non-deleted product is considered, and its
        /// EWC code is read through the navigation property.
        /// </summary>
        public static string GetEWCCodeFromProductId(int Id, ZalroniaDataContext dc)
        {
            if (Id != 0)
            {
                // The EWC row's own Deleted flag is not checked, so a product can still report a
                // soft-deleted code.
                EWCCode c = dc.Products.Where(p => p.Id == Id && !p.Deleted).Select(p => p.EWCCode).FirstOrDefault();
                if (c != null)
                {
                    return (c.Code ?? "");
                }
            }
            return "";
        }

        /// <summary>
        /// An existing non-deleted match is returned as is, and its description is left untouched.
        /// A new row gets only Created, Code, Description and Deleted, with no user fields.
        /// </summary>
        public static int GetOrAddEWC(string code, string description, ZalroniaDataContext dc)
        {
            EWCCode c = dc.EWCCodes.Where(a => a.Code == code && a.Deleted == false).FirstOrDefault();
            if (c != null)
            {
                return c.Id;
            }
            else
            {
                EWCCode cnew = new EWCCode() { Created = DateTime.Now, Code = code, Description = description, Deleted = false };
                dc.EWCCodes.InsertOnSubmit(cnew);
                dc.SubmitChanges();
                return cnew.Id;
            }
        }

        public static EWCCode GetEWCFromCode(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                EWCCode c = dc.EWCCodes.Where(a => a.Code == value && a.Deleted == false).FirstOrDefault();
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }
        /// <summary>
        /// Like GetEWCCodeFromId, this matches by Id without filtering Deleted.
        /// </summary>
        public static EWCCode GetEWCFromId(int? value, ZalroniaDataContext dc)
        {
            if (value.HasValue)
            {
                EWCCode c = dc.EWCCodes.Where(a => a.Id == value).FirstOrDefault();
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        public static string GetEWCCodeFromProductCode(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                Product c = dc.Products.Where(p => p.Code == value && !p.Deleted).FirstOrDefault();
                // Both the product and its linked EWC row must exist; otherwise the result is an
                // empty string.
                if (c != null && c.EWCCode != null)
                {
                    return (c.EWCCode.Code ?? "");
                }
            }
            return "";
        }
        public static int? GetEWCIdFromProductCode(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                Product c = dc.Products.Where(p => p.Code == value && !p.Deleted).FirstOrDefault();
                if (c != null && c.EWCCode != null)
                {
                    // Returns the foreign key value, but only after confirming that the linked EWC
                    // row loads.
                    return c.EWCCodeId;
                }
            }
            return null;
        }

        /// <summary>
        /// Soft delete: the row stays in the table with Deleted set and the modification fields
        /// stamped. An unknown Id does nothing, and an already deleted row is stamped again.
        /// </summary>
        public static void DeleteEWCCode(int ewccodeId, string user, ZalroniaDataContext dc)
        {
            EWCCode ewccode = dc.EWCCodes.Where(a => a.Id == ewccodeId).FirstOrDefault();
            if (ewccode != null)
            {
                ewccode.Deleted = true;
                ewccode.LastModified = DateTime.Now;
                ewccode.LastModifiedUser = user;
                dc.SubmitChanges();
            }
        }

        public static int? GetEWCTypeOfWaste(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(code))
            {
                EWCCode c = dc.EWCCodes.Where(a => a.Code == code && !a.Deleted).FirstOrDefault();
                if (c != null)
                {
                    // TypeOfWaste is nullable, so a matching row can still yield null.
                    return c.TypeOfWaste;
                }
            }
            return null;
        }

        /// <summary>
        /// Resolves the address to its account segment, then takes the first non-deleted waste
        /// stream for that segment and product. Without an address, segment or product, or without
        /// a stream, it returns an empty string.
        /// </summary>
        public static string GetEWCCodeFromWasteStream(int? ProductId, int? AddressId, ZalroniaDataContext dc)
        {
            if (AddressId != null)
            {
                int? AccountSegmentId = AddressHelper.GetAccountSegmentIdFromAddressId(AddressId, dc);
                if (ProductId != null && AccountSegmentId != null)
                {
                    EWCWasteStream wasteStream = dc.EWCWasteStreams.Where(a => a.AccountSegmentId == AccountSegmentId && a.ProductId == ProductId && !a.Deleted).FirstOrDefault();
                    if (wasteStream != null)
                        
                        return wasteStream.EWCCodeId == null ? "" : wasteStream.EWCCode.Code;
                }
            }
            return "";
        }

        public static string GetEWCCodeFromWasteStreamViaAccountId(string wasteCode, int? AccountId, ZalroniaDataContext dc)
        {
            if (AccountId != null)
            {
                // GetSegment comes from the statically imported AccountHelper and maps the account
                // to its segment.
                AccountSegment AccountSegment = GetSegment(AccountId, dc);
                if (!string.IsNullOrEmpty(wasteCode)&& AccountSegment!= null)
                {
                    // Matches the waste stream by the product's code rather than its Id. Streams
                    // without a product are excluded first.
                    EWCWasteStream wasteStream = dc.EWCWasteStreams.Where(a => a.AccountSegmentId == AccountSegment.Id && a.ProductId != null && a.Product.Code == wasteCode && !a.Deleted).FirstOrDefault();
                    if (wasteStream != null)

                        return wasteStream.EWCCodeId == null ? "" : wasteStream.EWCCode.Code;
                }
            }
            return "";
        }
        /// <summary>
        /// Same lookup as the string overload that takes a ProductId, but it returns the raw
        /// EWCCodeId, which is null when the stream has none.
        /// </summary>
        public static int? GetEWCCodeIdFromWasteStream(int? ProductId, int? AddressId, ZalroniaDataContext dc)
        {
            if (AddressId != null)
            {
                int? AccountSegmentId = AddressHelper.GetAccountSegmentIdFromAddressId(AddressId, dc);
                if (ProductId != null && AccountSegmentId != null)
                {
                    EWCWasteStream wasteStream = dc.EWCWasteStreams.Where(a => a.AccountSegmentId == AccountSegmentId && a.ProductId == ProductId && !a.Deleted).FirstOrDefault();
                    if (wasteStream != null)
                    {
                        return wasteStream.EWCCodeId;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Overload that takes a product code, matching the stream through Product.Code for the
        /// segment resolved from the address.
        /// </summary>
        public static string GetEWCCodeFromWasteStream(string wasteCode, int? AddressId, ZalroniaDataContext dc)
        {
            if (AddressId != null)
            {
                int? AccountSegmentId = AddressHelper.GetAccountSegmentIdFromAddressId(AddressId, dc);
                if (!string.IsNullOrEmpty(wasteCode) && AccountSegmentId != null)
                {
                    EWCWasteStream wasteStream = dc.EWCWasteStreams.Where(a => a.AccountSegmentId == AccountSegmentId && a.ProductId != null && a.Product.Code == wasteCode && !a.Deleted).FirstOrDefault();
                    if (wasteStream != null)

                        return wasteStream.EWCCodeId == null ? "" : wasteStream.EWCCode.Code;
                }
            }
            return "";
        }



        /// <summary>
        /// A second compiled query with the same filter as GetCompiledEWCIdFromCode: an exact,
        /// non-deleted code match.
        /// </summary>
        private static readonly Func<ZalroniaDataContext, string, int?> cq_getEWCCodeId_ByCode = CompiledQuery.Compile<ZalroniaDataContext, string, int?>((ZalroniaDataContext dc, string ewcCode) =>
            (from i in dc.EWCCodes
             where (i.Code == ewcCode) && (i.Deleted == false)
             select i.Id)
                .FirstOrDefault());
        public static int? cq_GetEWCCodeId_ByCode(string ewcCode, ZalroniaDataContext dc)
        {

            // Whitespace-only codes are rejected here as well, whereas GetEWCIdFromCode rejects
            // only null or empty. The query result is returned without further mapping.
            if (!string.IsNullOrWhiteSpace(ewcCode))
            {
                return cq_getEWCCodeId_ByCode(dc, ewcCode);
            }
            return null;
        }
    }
}
