/*
 * Resolves RMC class codes against the RMCClasses table, ignoring rows flagged Deleted. It can
 * also insert a missing code at once, so that callers get an id back.
 */
using System;
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia.Modules.RMC
{
    public class RMCClassHelper
    {

        /// <summary>
        /// Returns null both for an unknown code and for a code whose only rows are marked Deleted.
        /// </summary>
        public static System.Nullable<int> GetClassIdFromCode(string value, ZalroniaDataContext dc)
        {
            var cc = dc.RMCClasses.FirstOrDefault(a => a.Code == value && a.Deleted == false);
            if (cc != null)
            {
                return cc.Id;
            }
            else
            {
                return null;
            }
        }

        public static System.Nullable<int> GetOrCreateClassIdFromCode(string value, string user, ZalroniaDataContext dc)
        {
            var cc = dc.RMCClasses.FirstOrDefault(a => a.Code == value && a.Deleted == false);
            if (cc != null)
            {
                return cc.Id;
            }
            else
            {
                // A code whose matching rows are all marked Deleted reaches this branch too, so a
                // fresh row is added beside them. Created uses the server's local time.
                RMCClass c = new RMCClass()
                {
                    Created = DateTime.Now,
                    CreatedBy = user,
                    Code = value
                };
                dc.RMCClasses.InsertOnSubmit(c);
                dc.SubmitChanges();
                return c.Id;
            }
        }

        public static RMCClass GetClassFromCode(string value, ZalroniaDataContext dc)
        {
            return dc.RMCClasses.FirstOrDefault(a => a.Code == value && a.Deleted == false);
        }
    }
}
