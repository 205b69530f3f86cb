/*
 * Reads and rewrites who shares whose events, using the EventAssigneeAsignees table of
 * assignee-to-assigned rows and the Assignee column of Events. Each method runs one query or batch
 * against the caller's data context, and its own Deleted filter decides which rows count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia.CRM.Events
{
    public class EventAssigneeAssigneesHelper
    {
        /// <summary>
        /// A wrapper for one user's email, filled from whichever column the query projects.
        /// </summary>
        public class AssignedAssignees
        {
            public string Email { get; set; }
        }

        /// <summary>
        /// Finds the rows whose Assigned side matches and returns their Assignee side, skipping
        /// rows whose Deleted flag is true.
        /// </summary>
        public static List<AssignedAssignees> GetUsersSharingEvents(string assigned, ZalroniaDataContext dc)

        {

            return dc.EventAssigneeAsignees
                .Where(a => a.Assigned == assigned && a.Deleted != true)
                .OrderBy(a => a.Assigned)
                .Select(a => new AssignedAssignees { Email = a.Assignee }).ToList();



        }

        /// <summary>
        /// Distinct collapses an assignee who has several live events at the address into one
        /// entry.
        /// </summary>
        public static List<AssignedAssignees> GetAllEventUsersByAddressId(int addressId, ZalroniaDataContext dc)
        {

            return dc.Events
                .Where(e => e.AddressId == addressId && e.Deleted != true)
                .OrderBy(e => e.Assignee)
                .Select(e => new AssignedAssignees { Email = e.Assignee }).Distinct().ToList();



        }

        public static List<AssignedAssignees> GetAllEventUsersByAccountId(int accountId, ZalroniaDataContext dc)
        {

            return dc.Events
                .Where(e => e.AccountId == accountId && e.Deleted != true)
                .OrderBy(e => e.Assignee)
                .Select(e => new AssignedAssignees { Email = e.Assignee }).Distinct().ToList();
        }

        /// <summary>
        /// Same as the per-address and per-account lookups, but over every event not flagged as
        /// deleted.
        /// </summary>
        public static List<AssignedAssignees> GetAllEventUsers(ZalroniaDataContext dc)
        {

            return dc.Events
                .Where(e => e.Deleted != true)
                .OrderBy(e => e.Assignee)
                .Select(e => new AssignedAssignees { Email = e.Assignee }).Distinct().ToList();
        }


        /// <summary>
        /// Replaces the assignee's whole sharing list and returns false, after logging, if any step
        /// throws, including a null assignees.
        /// </summary>
        public static bool UpdateSharingAssignees(string assignee, string assignees, string lastModifiedBy, ZalroniaDataContext dc)
        {

            try
            {
                // The list is split without trimming, so "a@x,b@y" gives two rows and a repeated
                // email gives duplicate rows.
                string[] emailarray = assignees.Split(',');


                // Selects every row for this assignee whatever its Deleted flag, so the old list
                // is removed rather than flagged.
                var toberemoved = dc.EventAssigneeAsignees.Where(a => a.Assignee == assignee);

                dc.EventAssigneeAsignees.DeleteAllOnSubmit(toberemoved);
                foreach (var email in emailarray)
                {
                    var sharingassignee = new global::Zalronia.DataBase.EventAssigneeAsignee();

                    sharingassignee.Assignee = assignee;
                    sharingassignee.Assigned = email;
                    sharingassignee.LastModifiedBy = lastModifiedBy;
                    sharingassignee.CreatedBy = lastModifiedBy;
                    sharingassignee.LastModified = DateTime.Now;
                    sharingassignee.Created = DateTime.Now;
                    dc.EventAssigneeAsignees.InsertOnSubmit(sharingassignee);
                }
                // One SubmitChanges saves the deletion and the new rows in one transaction, so the
                // old list is removed only together with every new row.
                dc.SubmitChanges();

                return true;
            }
            catch (Exception e)
            {
                LogHelper.Log(LogAction.ERR, e.Message, null, null, null, LogType.DATABASE, dc);
                return false;
            }




        }

    }
}
