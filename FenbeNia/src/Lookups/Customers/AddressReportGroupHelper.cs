/*
 * Reads, creates, updates and soft-deletes address report groups in the caller's
 * ZalroniaDataContext. CreateUpdateParams carries a group's Id, code and description:
 * Get_CreateUpdateParams_ById fills it, AddressReportGroupExists checks its code against other
 * live groups, and CreateUpdate_AddressReportGroup writes it back without any duplicate check of
 * its own. Deletes always submit and then log through LogHelper, while updates submit and log only
 * when a field changed.
 */
using System.Collections.Generic;
using System.Linq;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia.Lookups.Customers
{
    public class AddressReportGroupHelper
    {
        /// <summary>
        /// Includes deleted rows, so an update can reach and restore a soft-deleted group.
        /// </summary>
        static AddressReportGroup Get_AddressReportGroup_ById(int id, ZalroniaDataContext dc)
        {
            return dc.AddressReportGroups.FirstOrDefault(a => a.Id == id);
        }

        public static AddressReportGroup Get_AddresssReportGroup_ByCode(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(code))
            {
                return dc.AddressReportGroups.FirstOrDefault(a => a.Deleted == false && a.Code == code);
            }
            else
                return null;
        }

        public static int? Get_AddresssReportGroupId_ByCode(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(code))
            {
                // Trimmed before the query, unlike the object lookup above, so " HOME " and "HOME"
                // find the same group; the int? cast makes no match return null.
                code = code.Trim();
                return
                    dc.AddressReportGroups.Where(a => a.Deleted == false && a.Code == code).
                    Select(a => (int?)a.Id).
                    FirstOrDefault();
            }
            else
                return null;
        }

        /// <summary>
        /// A null Id means a new group.
        /// </summary>
        public class CreateUpdateParams
        {
            public int? Id { get; set; }
            public string Code { get; set; }
            public string Description { get; set; }
        }

        public static CreateUpdateParams Get_CreateUpdateParams_ById(int id, ZalroniaDataContext dc)
        {
            AddressReportGroup addressReportGroup = Get_AddressReportGroup_ById(id, dc);
            
            // An unknown id gives empty params with a null Id, which
            // CreateUpdate_AddressReportGroup treats as a new group.
            if (addressReportGroup != null)
                return new CreateUpdateParams()
                {
                    Id = addressReportGroup.Id,
                    Code = addressReportGroup.Code,
                    Description = addressReportGroup.Description
                };
            else
                return new CreateUpdateParams();
        }

        public static IQueryable<AddressReportGroup> Get_AddressReportGroups(ZalroniaDataContext dc)
        {
            // Returns an unexecuted query of live groups, so callers can add filters or ordering
            // before it runs.
            return dc.AddressReportGroups.Where(a => a.Deleted == false);
        }

        public static bool AddressReportGroupExists(CreateUpdateParams param, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(param.Code))
            {
                string code = param.Code.Trim().ToLower();
                // Case-insensitive, with the input trimmed; when editing, the group's own Id is
                // excluded, so saving id 3 unchanged as "North" is no clash, but a new group coded
                // "north" is. A blank code returns false.
                return dc.AddressReportGroups.Where(a => a.Deleted == false &&
                                                a.Code.ToLower() == code &&
                                                (param.Id.HasValue ? param.Id != a.Id : true)).Any();
            }
            else
                return false;
        }

        public static void CreateUpdate_AddressReportGroup(CreateUpdateParams param, string updateLogText, string user, ZalroniaDataContext dc)
        {

            AddressReportGroup addressReportGroup = null;

            // An Id that matches no row falls through to creating a new group.
            if (param.Id != null)
                addressReportGroup = Get_AddressReportGroup_ById(param.Id.Value, dc);

            bool oldAddressReportGroup = false;
            string updateLog = "";

            if (addressReportGroup == null)
            {
                addressReportGroup = new AddressReportGroup()
                {
                    Created = System.DateTime.Now,
                    CreatedBy = user
                };
                dc.AddressReportGroups.InsertOnSubmit(addressReportGroup);
            }
            else
            {
                oldAddressReportGroup = true;
                // Saving an existing group clears Deleted, so an update restores a soft-deleted
                // group.
                addressReportGroup.Deleted = false;
                addressReportGroup.LastModified = System.DateTime.Now;
                addressReportGroup.LastModifiedBy = user;
            }

            // Code and Description must be non-null, as both are trimmed without a check; each old
            // value is compared before it is overwritten, so the log can hold both.
            param.Code = param.Code.Trim();
            if (oldAddressReportGroup && addressReportGroup.Code != param.Code)
            {
                // Nothing is logged for a new group; an edit from code A to B and description x to
                // y logs " code A to B, description x to y".
                updateLog += $" code {addressReportGroup.Code} to {param.Code},";
            }
            addressReportGroup.Code = param.Code;

            param.Description = param.Description.Trim();
            if (oldAddressReportGroup && addressReportGroup.Description != param.Description)
            {
                updateLog += $" description {addressReportGroup.Description} to {param.Description}";
            }
            addressReportGroup.Description = param.Description;


            // The log entry is written only after the save and only when a field changed; its text
            // is updateLogText followed by the change list.
            dc.SubmitChanges();

            if (!string.IsNullOrWhiteSpace(updateLog))
            {
                LogHelper.Log(LogAction.Updated,
                                updateLogText + updateLog,
                                null,
                                null,
                                System.Convert.ToString(addressReportGroup.Id),
                                LogType.AddressReportGroup, dc);
            }

        }

        /// <summary>
        /// deleteLog is a format string whose {0} receives the group's code; returns an empty
        /// string on success and deleteFail when no row has the id. Because the lookup includes
        /// deleted rows, deleting an already deleted group succeeds and logs again.
        /// </summary>
        public static string Delete_AddressReportGroup(
            int id,
            string deleteLog,
            string deleteFail,
            string username,
            ZalroniaDataContext dc)
        {
            AddressReportGroup addressReportGroup = Get_AddressReportGroup_ById(id, dc);
            if (addressReportGroup != null)
            {

                addressReportGroup.Deleted = true;
                addressReportGroup.LastModified = System.DateTime.Now;
                addressReportGroup.LastModifiedBy = username;

                dc.SubmitChanges();

                LogHelper.Log(LogAction.Deleted,
                                string.Format(deleteLog, addressReportGroup.Code),
                                null,
                                null,
                                System.Convert.ToString(addressReportGroup.Id),
                                LogType.AddressReportGroup, dc);

                return "";
            }
            else
            {
                return deleteFail;
            }
        }

        public static List<int> Get_IdsFromCodeCommaString(string value, ZalroniaDataContext dc)
        {
            List<int> ids = new List<int>();

            if (!string.IsNullOrWhiteSpace(value))
            {
                // Blank input gives an empty list; each part is trimmed by the id lookup, so "A,
                // B" finds both, and unknown or blank parts are dropped.
                string[] codes = value.Split(',');

                foreach (string code in codes)
                {
                    int? addressReportGroupId =  Get_AddresssReportGroupId_ByCode(code, dc);

                    if(addressReportGroupId.HasValue)
                    {
                        ids.Add(addressReportGroupId.Value);
                    }
                }
            }
            return ids;
        }



    }
}
