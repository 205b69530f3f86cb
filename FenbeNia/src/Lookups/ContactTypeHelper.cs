/*
 * Looks up, creates and seeds contact types in dc.ContactTypes. The Get methods convert between
 * code and id and return null for empty input or when nothing matches.
 * GetOrCreateContactTypeIdFromCode and RunIn write to the store and call SubmitChanges themselves,
 * so any other changes already pending on the same context are submitted with them.
 */
using Zalronia.Core;
using Zalronia.DataBase;
using System;
using System.Linq;
using System.Xml.XPath;

namespace FenbeNia.Lookups
{
    public class ContactTypeHelper
    {
        public static int? GetContactTypeIdFromCode(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                // Exact code match that includes deleted rows.
                var contactType = dc.ContactTypes.FirstOrDefault(a => a.Code == value);
                if (contactType != null)
                {
                    return contactType.Id;
                }
                return null;
            }
            return null;
        }

        public static string GetContactTypeCodeFromId(int? value, ZalroniaDataContext dc)
        {
            if (value != null)
            {
                var contactType = dc.ContactTypes.FirstOrDefault(a => a.Id == value);
                if (contactType != null)
                {
                    return contactType.Code;
                }
                return null;
            }
            return null;
        }

        public static int? GetOrCreateContactTypeIdFromCode(string value, string user, ZalroniaDataContext dc)
        {
            if (!String.IsNullOrEmpty(value))
            {
                // Unlike GetContactTypeIdFromCode, only non-deleted rows count here, so a code
                // that exists only as a deleted row gets a new row beside it.
                var ct = dc.ContactTypes.FirstOrDefault(a => a.Code == value && a.Deleted == false);
                if (ct != null)
                {
                    return (int?)ct.Id;
                }
                else
                {
                    ContactType newCt = new ContactType()
                    {
                        Created = DateTime.Now,
                        CreatedBy = user,
                        Code = value,
                        Description = value,
                    };
                    // Submitted at once so the new row is written before newCt.Id is read and
                    // returned.
                    dc.ContactTypes.InsertOnSubmit(newCt);
                    dc.SubmitChanges();
                    return (int?)newCt.Id;
                }
            }
            else
            {
                return null;
            }
        }

        public static void CheckSystemDefaultsExist(ZalroniaDataContext dc)
        {
            // Makes sure the "Account" contact type exists and is not deleted.
            RunIn("Account", "Account Contact", dc);
        }
        public static void RunIn(string code, string description, ZalroniaDataContext dc)
        {
            // Matches the code case-insensitively and includes deleted rows, so a deleted default
            // is revived rather than inserted a second time.
            ContactType ct = dc.ContactTypes.FirstOrDefault(c => c.Code.ToLower() == code.ToLower());
            if (ct == null)
                dc.ContactTypes.InsertOnSubmit(new ContactType()
                {
                    Code = code,
                    Description = description,
                    CreatedBy = "Zalronia StartupChecks",
                    Created = DateTime.Now
                });
            else if (ct.Deleted)
            {
                ct.Deleted = false;
                ct.LastModified = DateTime.Now;
                ct.LastModifiedUser = "Zalronia StartupChecks";
            }
            // Runs even when the type already existed undeleted and nothing changed.
            dc.SubmitChanges();
        }

    }
}
