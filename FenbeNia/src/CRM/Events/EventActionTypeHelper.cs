/*
 * Looks up and seeds the event action types stored in the data context's EventActionTypes table.
 * Every method is static and takes the data context from the caller, so all queries and inserts
 * run against that caller's context. The lookups match by code, description or id, and most of
 * them skip rows flagged Deleted. PrepopulateActionType fills an empty table with a fixed set of
 * types. The two nested item classes are projections handed to callers, one carrying the map
 * colour and one carrying a selection flag.
 */
using Zalronia.Core;
using Zalronia.DataBase;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenbeNia.CRM.Events
{
    public class EventActionTypeHelper
    {
        /// <summary>
        /// Only undeleted rows match, and the first matching id is returned if a code is shared.
        /// </summary>
        public static int? GetActionTypeIdByCode(string code, ZalroniaDataContext dc)
        {
            return dc.EventActionTypes
                .Where(x => x.Code == code && x.Deleted == false)
                .Select(x => x.Id).FirstOrDefault();
        }

        /// <summary>
        /// Returns the whole entity instead of just its id, or null when no undeleted row has this
        /// code.
        /// </summary>
        public static EventActionType GetActionTypeByCode(string code, ZalroniaDataContext dc)
        {
            return dc.EventActionTypes
                .Where(x => x.Code == code && x.Deleted == false).FirstOrDefault();
        }
        /// <summary>
        /// Matches the description exactly as stored; the seeded descriptions are upper case, such
        /// as "INCOMING CALL".
        /// </summary>
        public static EventActionType GetActionTypeByDescription(string desc, ZalroniaDataContext dc)
        {
            return dc.EventActionTypes
                .Where(x => x.Description == desc && x.Deleted == false).FirstOrDefault();
        }


        /// <summary>
        /// Unlike the code lookups, this one has no Deleted filter, so the code of a soft-deleted
        /// type is still returned; the result is null when the id does not exist.
        /// </summary>
        public static string GetActionTypeCodeById(int id, ZalroniaDataContext dc)
        {
            return dc.EventActionTypes
                .Where(x => x.Id == id)
                .Select(x => x.Code).FirstOrDefault();
        }

        /// <summary>
        /// Sorting by description makes the choice repeatable: with the seeded set, "EMAIL" sorts
        /// first, so its id comes back. When no undeleted row exists, FirstOrDefault on the int ids
        /// yields 0.
        /// </summary>
        public static int GetAnyValidActionType(ZalroniaDataContext dc)
        {
            return dc.EventActionTypes
                .Where(x => x.Deleted == false)
                .OrderBy(x => x.Description)
                .Select(x => x.Id)
                .FirstOrDefault();
        }

        /// <summary>
        /// The lookup is by id alone, so a deleted type's RaiseNotification flag is still read.
        /// </summary>
        public static Boolean IsActionNotificationEnabled(int actionEventId, ZalroniaDataContext dc)
        {
            var actionType = dc.EventActionTypes.FirstOrDefault(a => a.Id == actionEventId);
            return actionType.RaiseNotification;
        }

        /// <summary>
        /// Returns true both when it seeds and when it finds rows already present; false means an
        /// exception was caught and logged.
        /// </summary>
        public static Boolean PrepopulateActionType(ZalroniaDataContext dc)
        {
            try
            {
                // The count includes deleted rows, so seeding happens only on a completely empty
                // table and never adds missing codes to a partly filled one.
                if (dc.EventActionTypes.Count() == 0)
                {
                    // This name is written to CreatedBy and LastModifiedBy on every seeded row.
                    var user = "SETUP";
                    // All ten seeded types are Locked. Only the first five (INCALL, OUTCALL, REM,
                    // OTH, NOT) set IncludeInSummary, and the last five leave it at the entity
                    // default.
                    dc.EventActionTypes.InsertOnSubmit(new EventActionType
                    {
                        Code = "INCALL",
                        Description = "INCOMING CALL",
                        Locked = true,
                        IncludeInSummary = true,
                        MapColour = "#ff752b",
                        LastModified = DateTime.Now,
                        LastModifiedBy = user,
                        Created = DateTime.Now,
                        CreatedBy = user
                    });
                    dc.EventActionTypes.InsertOnSubmit(new EventActionType
                    {
                        Code = "OUTCALL",
                        Description = "OUTGOING CALL",
                        Locked = true,
                        IncludeInSummary = true,
                        MapColour = "#b2bcdb",
                        LastModified = DateTime.Now,
                        LastModifiedBy = user,
                        Created = DateTime.Now,
                        CreatedBy = user
                    });
                    dc.EventActionTypes.InsertOnSubmit(new EventActionType
                    {
                        Code = "REM",
                        Description = "REMINDER",
                        Locked = true,
                        IncludeInSummary = true,
                        MapColour = "#82d122",
                        LastModified = DateTime.Now,
                        LastModifiedBy = user,
                        Created = DateTime.Now,
                        CreatedBy = user
                    });
                    dc.EventActionTypes.InsertOnSubmit(new EventActionType
                    {
                        Code = "OTH",
                        Description = "OTHER",
                        Locked = true,
                        IncludeInSummary = true,
                        MapColour = "#dbc5e8",
                        LastModified = DateTime.Now,
                        LastModifiedBy = user,
                        Created = DateTime.Now,
                        CreatedBy = user
                    });
                    dc.EventActionTypes.InsertOnSubmit(new EventActionType
                    {
                        Code = "NOT",
                        Description = "NOTICE",
                        Locked = true,
                        IncludeInSummary = true,
                        MapColour = "#d94e4e",
                        LastModified = DateTime.Now,
                        LastModifiedBy = user,
                        Created = DateTime.Now,
                        CreatedBy = user
                    });
                    // ORD and PAY share the same map colour, so the colour alone cannot tell them
                    // apart.
                    dc.EventActionTypes.InsertOnSubmit(new EventActionType
                    {
                        Code = "ORD",
                        Description = "ORDER",
                        Locked = true,
                        MapColour = "#e8e5e8",
                        LastModified = DateTime.Now,
                        LastModifiedBy = user,
                        Created = DateTime.Now,
                        CreatedBy = user
                    });
                    dc.EventActionTypes.InsertOnSubmit(new EventActionType
                    {
                        Code = "PAY",
                        Description = "PAYMENT",
                        Locked = true,
                        MapColour = "#e8e5e8",
                        LastModified = DateTime.Now,
                        LastModifiedBy = user,
                        Created = DateTime.Now,
                        CreatedBy = user
                    });
                    dc.EventActionTypes.InsertOnSubmit(new EventActionType
                    {
                        Code = "INV",
                        Description = "INVOICE",
                        Locked = true,
                        MapColour = "#34db50",
                        LastModified = DateTime.Now,
                        LastModifiedBy = user,
                        Created = DateTime.Now,
                        CreatedBy = user
                    });
                    dc.EventActionTypes.InsertOnSubmit(new EventActionType
                    {
                        Code = "QTE",
                        Description = "QUOTE",
                        Locked = true,
                        MapColour = "#dce800",
                        LastModified = DateTime.Now,
                        LastModifiedBy = user,
                        Created = DateTime.Now,
                        CreatedBy = user
                    });
                    dc.EventActionTypes.InsertOnSubmit(new EventActionType
                    {
                        Code = "EMAIL",
                        Description = "EMAIL",
                        Locked = true,
                        MapColour = "#f0b111",
                        LastModified = DateTime.Now,
                        LastModifiedBy = user,
                        Created = DateTime.Now,
                        CreatedBy = user
                    });

                    // The inserts are only queued until this single SubmitChanges, so the ten rows
                    // are sent together here.
                    dc.SubmitChanges();
                }
                return true;
            }
            catch (System.Exception e)
            {
                // Only the exception message is logged, through the same context whose pending
                // inserts may have failed.
                LogHelper.Log(LogAction.Error, e.Message, type: LogType.Other, dc: dc);
                return false;
            }
        }


        /// <summary>
        /// Flat projection of a type for display, with MapColour exposed as Colour.
        /// </summary>
        public class EventActionItem
        {
            public int Id { get; set; }
            public String Code { get; set; }
            public String Description { get; set; }
            public String Colour { get; set; }
        }

        /// <summary>
        /// Excludes rows with Deleted set to true, sorts by description, and materialises the list
        /// with ToList before returning it.
        /// </summary>
        public static IEnumerable<EventActionItem> EventActionItems(ZalroniaDataContext dc)
        {
            var ls = dc.EventActionTypes.Where(a => a.Deleted != true).OrderBy(a => a.Description).Select(a => new EventActionItem
            {
                Id = a.Id,
                Code = a.Code,
                Description = a.Description,
                Colour = a.MapColour
            }).ToList();
            return ls;
        }

        /// <summary>
        /// Selected is not filled by the query below, so it starts false and is left for callers to
        /// set.
        /// </summary>
        public class SelectedEventActionType
        {
            public int Id { get; set; }
            public String Code { get; set; }
            public String Description { get; set; }
            public bool Selected { get; set; }
        }

        /// <summary>
        /// Same filter and ordering as EventActionItems, but without the colour, returning a List
        /// the caller can change.
        /// </summary>
        public static List<SelectedEventActionType> GetEventActionTypes(ZalroniaDataContext dc)
        {
            return dc.EventActionTypes.Where(a => a.Deleted == false).OrderBy(a => a.Description).Select(a => new SelectedEventActionType
            {
                Id = a.Id,
                Code = a.Code,
                Description = a.Description
            }).ToList();
        }

    }
}
