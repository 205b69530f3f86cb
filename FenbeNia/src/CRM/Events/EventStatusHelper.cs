/*
 * Reads and seeds the event status lookup table through a LINQ to SQL data context. The lookups
 * skip rows flagged Deleted and match by Code or Id, while PrepopulateStatusType inserts a fixed
 * set of six locked statuses when the table is empty. Two read methods treat the codes "COM" and
 * "CAN" as closed: GetEventStatuses marks every other status as Selected, and GetOpenStatusTypes
 * returns only the ids of the others. Each method works on the caller's data context, and only
 * PrepopulateStatusType submits changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia.CRM.Events
{
    public class EventStatusHelper
    {
        /// <summary>
        /// Return EventStatusItems
        /// </summary>
        public static IEnumerable<EventStatusItem> EventStatusItems(ZalroniaDataContext dc)
        {

            // The query is returned without being run and executes only when enumerated, so the
            // caller must enumerate it while dc is still usable; results are sorted by
            // Description.
            var status = dc.EventStatus.Where(s => s.Deleted != true).OrderBy(s => s.Description).Select(s => new EventStatusItem()
            { Id = s.Id, Code = s.Code, Description = s.Description });
            return status;
        }

        public static int? GetStatusIdByCode(string code,ZalroniaDataContext dc)
        {
            // Takes the Id of the first non-deleted status whose Code equals code.
            return dc.EventStatus.Where(x => x.Deleted == false && x.Code == code).Select(x => x.Id).FirstOrDefault();
        }

        public static EventStatus GetEventStatusByCode(string code, ZalroniaDataContext dc)
        {
            // Returns the whole entity, or null when no non-deleted status has this code.
            return dc.EventStatus.FirstOrDefault(x => x.Deleted == false && x.Code == code);
        }

        public static string GetStatusCodeById(int id,ZalroniaDataContext dc)
        {
            // Gives null when the id does not exist or its row is flagged Deleted.
            return dc.EventStatus.Where(x => x.Deleted == false && x.Id == id).Select(x => x.Code).FirstOrDefault();
        }

        public static string GetStatusDescriptionById(int id,ZalroniaDataContext dc)
        {
            // Same lookup as GetStatusCodeById, returning Description instead of Code.
            return dc.EventStatus.Where(x => x.Deleted == false && x.Id == id).Select(x => x.Description).FirstOrDefault();
        }


        /// <summary>
        /// Create initial StatusTypes
        /// </summary>
        public static bool PrepopulateStatusType(ZalroniaDataContext dc)
        {
            try
            {
                // check if there are any
                int emailProviders = dc.EventStatus.Count();

                // The count includes deleted rows, so seeding runs only on a completely empty
                // table; once any status exists, even a deleted one, nothing is added and true is
                // still returned.
                if (emailProviders == 0)
                {
                    // Every seeded status is Locked and stamped with this value as both creator
                    // and last modifier.
                    string lastModifiedBy = "SETUP";

                    var item = new EventStatus();
                    // create the event statuses
                    item.Code = "ASS";
                    item.Description = "ASSIGNED";
                    item.Locked = true;
                    item.LastModified = DateTime.Now;
                    item.LastModifiedBy = lastModifiedBy;
                    item.Created = DateTime.Now;
                    item.CreatedBy = lastModifiedBy;
                    dc.EventStatus.InsertOnSubmit(item);


                    item = new EventStatus();
                    item.Description = "IN PROGRESS";
                    item.Code = "PRO";
                    item.Locked = true;
                    item.LastModified = DateTime.Now;
                    item.LastModifiedBy = lastModifiedBy;
                    item.Created = DateTime.Now;
                    item.CreatedBy = lastModifiedBy;
                    dc.EventStatus.InsertOnSubmit(item);

                    item = new EventStatus();
                    item.Description = "COMPLETE";
                    item.Code = "COM";
                    item.Locked = true;
                    item.LastModified = DateTime.Now;
                    item.LastModifiedBy = lastModifiedBy;
                    item.Created = DateTime.Now;
                    item.CreatedBy = lastModifiedBy;
                    dc.EventStatus.InsertOnSubmit(item);

                    item = new EventStatus();
                    item.Code = "CAN";
                    item.Description = "CANCELLED";
                    item.Locked = true;
                    item.LastModified = DateTime.Now;
                    item.LastModifiedBy = lastModifiedBy;
                    item.Created = DateTime.Now;
                    item.CreatedBy = lastModifiedBy;
                    dc.EventStatus.InsertOnSubmit(item);

                    item = new EventStatus();
                    item.Code = "NEW";
                    item.Description = "NEW";
                    item.Locked = true;
                    item.LastModified = DateTime.Now;
                    item.LastModifiedBy = lastModifiedBy;
                    item.Created = DateTime.Now;
                    item.CreatedBy = lastModifiedBy;
                    dc.EventStatus.InsertOnSubmit(item);

                    item = new EventStatus();
                    item.Code = "HOLD";
                    item.Description = "ON HOLD";
                    item.Locked = true;
                    item.LastModified = DateTime.Now;
                    item.LastModifiedBy = lastModifiedBy;
                    item.Created = DateTime.Now;
                    item.CreatedBy = lastModifiedBy;
                    dc.EventStatus.InsertOnSubmit(item);

                    // All six inserts are queued first and written together in this single submit.
                    dc.SubmitChanges();
                }

                return true;

            }
            catch (Exception ex)
            {
                // A failure in the count or the submit is logged as an error with its message
                // through the same context and reported as false rather than thrown.
                LogHelper.Log(Zalronia.Core.LogAction.Create, ex.Message, null, null, "", Zalronia.Core.LogType.Error, dc);
                return false;
            }
        }

        public static List<SelectedStatus> GetEventStatuses(ZalroniaDataContext dc)
        {
            // Selected is true for every status except codes "CAN" and "COM"; for example
            // ASSIGNED, COMPLETE and NEW come back with Selected true, false and true.
            return dc.EventStatus.Where(a => !a.Deleted).OrderBy(a => a.Description).Select(a => new SelectedStatus()
            {
                Id = a.Id,
                Code = a.Code,
                Description = a.Description,
                Selected = a.Code != "CAN" && a.Code != "COM" ? true : false
            }).ToList();
        }

        public static List<int> GetOpenStatusTypes(ZalroniaDataContext dc)
        {
            // Uses the same rule as the default selection in GetEventStatuses but returns only the
            // ids, ordered by Description.
            return dc.EventStatus.Where(a => !a.Deleted && a.Code != "COM" && a.Code != "CAN").OrderBy(a => a.Description).Select(a => a.Id).ToList();
        }

        /// <summary>
        /// Maintains the event item status
        /// </summary>
        public class EventStatusItem
        {
            /// <summary>
            /// Gets or sets the id.
            /// </summary>
            /// <value>
            /// The id.
            /// </value>
            public int Id { get; set; }
            /// <summary>
            /// Gets or sets the code.
            /// </summary>
            /// <value>
            /// The code.
            /// </value>
            public string Code { get; set; }
            /// <summary>
            /// Gets or sets the description.
            /// </summary>
            /// <value>
            /// The description.
            /// </value>
            public string Description { get; set; }
        }

        /// <summary>
        /// One row of GetEventStatuses, where Selected holds the default checked state.
        /// </summary>
        public class SelectedStatus
        {
            public int Id { get; set; }            
            public string Code { get; set; }
            public string Description { get; set; }
            public bool Selected { get; set; }
        }

    }
}
