/*
 * Maps between source codes, ids and Source rows through the passed data context, and soft-deletes
 * sources. Code lookups skip rows flagged Deleted, while the id lookup does not.
 */
using System;
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia
{
    public class SourceHelper
    {
        public static int? GetSourceIdFromCode(string value, ZalroniaDataContext dc)
        {
            if (!String.IsNullOrEmpty(value))
            {
                // Empty or null codes return null without a query; if several live rows share a
                // code, the first one returned wins.
                Source item = dc.Sources.FirstOrDefault(a => a.Code == value && a.Deleted == false);
                if (item != null) return item.Id;
            }
            return null;
        }

        public static string GetSourceCodeFromId(int id, ZalroniaDataContext dc)
        {
            // Deleted sources still resolve here, so a soft-deleted id still yields its code.
            Source source = dc.Sources.SingleOrDefault(a => a.Id == id);
            if (source != null) return source.Code ?? "";

            return "";
        }

        public static Source GetSourceFromCode(string value, ZalroniaDataContext dc)
        {
            if (!String.IsNullOrEmpty(value))
            {
                Source item = dc.Sources.FirstOrDefault(a => a.Code == value && a.Deleted == false);
                if (item != null) return item;
            }
            return null;
        }

        public static bool IsMaterialDefault(string code, ZalroniaDataContext dc)
        {
            // Plain string equality, so the code must match the stored setting exactly, including
            // case.
            if(SettingsHelper.LoadSetting("materialdefaultsource", dc) == code)
            {
                return true;
            }
            else
            {
                return false;
            }


        }

        public static void Delete(int id, string user, ZalroniaDataContext dc)
        {
            Source item = dc.Sources.FirstOrDefault(a => a.Id == id);
            // An unknown id changes nothing and submits nothing.
            if (item != null)
            {
                // The row is only flagged, not removed, so the code lookups above stop finding it.
                item.Deleted = true;
                item.LastModified = DateTime.Now;
                item.LastModifiedUser = user;
                
                dc.SubmitChanges();

            }
        }
    }
}
