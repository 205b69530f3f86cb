/*
 * Resolves price groups between their codes, ids, descriptions and percentages through the shared
 * LINQ to SQL data context, and creates or updates a group by code. Lookups by code skip rows
 * flagged Deleted, while lookups by id do not. Only CreateUpdatePriceGroup writes, and it submits
 * its change at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;
namespace FenbeNia
{
    public class PriceGroupHelper
    {        
        /// <summary>
        /// Blank or null input returns null without a query; otherwise the code is trimmed and the
        /// first non-deleted group with that exact code supplies the id, or null when none matches.
        /// </summary>
        public static int? GetPriceGroupIdFromCode(string value, ZalroniaDataContext dc)
        {
            if (!String.IsNullOrWhiteSpace(value))
            {
                value = value.Trim();
                PriceGroup priceGroup = dc.PriceGroups.FirstOrDefault(a => a.Code == value && a.Deleted == false);
                if (priceGroup != null)
                {
                    return priceGroup.Id;
                }
                else
                {
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Splits on commas and resolves each piece separately, one query per piece, dropping
        /// blanks and unknown codes and keeping duplicates; "A, X,,A" with only A known yields A's
        /// id twice.
        /// </summary>
        public static List<int> GetPriceGroupIdsFromCodeCommaString(string value, ZalroniaDataContext dc)
        {

            List<int> ints = new List<int>();
            string[] codes = value.Split(',');
            foreach (string code in codes)
            {
                int? id = GetPriceGroupIdFromCode(code, dc);
                if (id.HasValue)
                {
                    ints.Add(id.Value);
                }
            }
           return (ints);
        }

        public static string GetPriceGroupDescriptionFromId(int? id, ZalroniaDataContext dc)
        {
            // SingleOrDefault throws if more than one row shares the id, and deleted groups are
            // not excluded here; a missing group yields an empty string rather than null.
            PriceGroup priceGroup = dc.PriceGroups.SingleOrDefault(a => a.Id == id);
            if (priceGroup != null)
            {
                return priceGroup.Description;
            }
            else
            {
                return "";
            }
        }

        // Get PriceGroup by Code
        public static string GetPriceGroupDescriptionFromId(string code, ZalroniaDataContext dc)
        {
            // Matches the code exactly, without trimming, among non-deleted groups only.
            PriceGroup priceGroup = dc.PriceGroups.FirstOrDefault(a => a.Code == code && a.Deleted == false);
            if (priceGroup != null)
            {
                return priceGroup.Description;
            }
            else
            {
                return "";
            }
        }

        public static string GetPriceGroupCodeFromId(int? id, ZalroniaDataContext dc)
        {
            PriceGroup priceGroup = dc.PriceGroups.FirstOrDefault(a => a.Id == id);
            if (priceGroup != null)
            {
                return priceGroup.Code;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Returns null when no group has this id; deleted groups are still found.
        /// </summary>
        public static decimal? GetPriceGroupPercentageFromId(int id, ZalroniaDataContext dc)
        {
            PriceGroup priceGroup = dc.PriceGroups.FirstOrDefault(a => a.Id == id);
            if (priceGroup != null)
            {
                return priceGroup.GroupPercentage;
            }
            else
            {
                return null;
            }
        }

        public static int? CreateUpdatePriceGroup(string code, string description,string user, ZalroniaDataContext dc)
        {
            // Reuses the first non-deleted group with this code, so a deleted group with the same
            // code is never revived; a new one is queued for insert instead.
            PriceGroup priceGroup = dc.PriceGroups.FirstOrDefault(x => x.Code == code && x.Deleted == false);
            if(priceGroup == null)
            {
                priceGroup = new PriceGroup
                {
                    Code = code,
                    Description = description,
                    Created = DateTime.Now
                };
                dc.PriceGroups.InsertOnSubmit(priceGroup);
            }
            priceGroup.Description = description;
            priceGroup.LastModified = DateTime.Now;
            priceGroup.LastModifiedUser = user;
            // Submitting before reading Id lets a new row return any key the database assigns on
            // insert.
            dc.SubmitChanges();
            return priceGroup.Id;
        }
    }
}
