/*
 * Finds time slots by id or slot code, creates a slot when a code is not yet stored, and lists
 * live slots for selection. Lookups by id ignore the Deleted flag, while the code-based and list
 * queries only see rows not flagged deleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;
using Zalronia.DataBase;
using Zalronia.Core;

namespace FenbeNia
{
    public class TimeSlotHelper
    {
        /// <summary>
        /// Compiled once per process and reused for every call, so the query is translated only the
        /// first time. It gives null when no slot has the id.
        /// </summary>
        private static readonly Func<ZalroniaDataContext, int, string> GetCompiledTimeSlotCodeFromId = CompiledQuery.Compile((ZalroniaDataContext dc, int id) =>
            (from a in dc.TimeSlots where a.Id == id select a.SlotCode).FirstOrDefault());

        public static TimeSlot GetTimeSlotFromId(int? id, ZalroniaDataContext dc)
        {
            // A null id returns null without querying.
            if (id.HasValue)
            {
                return dc.TimeSlots.FirstOrDefault(a => a.Id == id);
            }
            else
                return null;
        }

        public static string GetTimeSlotCodeFromId(int id, ZalroniaDataContext dc)
        {
            return GetCompiledTimeSlotCodeFromId(dc, id);
        }

        public static int? GetTimeSlotIdBySlotCodeOrCreateTimeSlot(string slotCode, ZalroniaDataContext dc, string LastModifiedBy = "appservice")
        {
            var timeSlot = dc.TimeSlots.Where(a => a.Deleted == false && a.SlotCode == slotCode).FirstOrDefault();

            if (timeSlot != null)
            {
                return timeSlot.Id;
            }
            else
            {
                // CreatedBy is fixed to "appservice"; only LastModifiedBy follows the argument.
                var newTimeSlot = new TimeSlot()
                {
                    SlotCode = slotCode,
                    Created = DateTime.Now,
                    CreatedBy = "appservice",
                    LastModified = DateTime.Now,
                    LastModifiedBy = LastModifiedBy
                };

                dc.TimeSlots.InsertOnSubmit(newTimeSlot);
                dc.SubmitChanges();

                // After the submit, the slot is read back by code instead of taking the inserted
                // object's Id. Null is returned only if that read finds nothing.
                var retrievedTimeSlot = dc.TimeSlots.Where(a => a.Deleted == false && a.SlotCode == slotCode).FirstOrDefault();

                if (retrievedTimeSlot != null)
                {
                    return retrievedTimeSlot.Id;
                }
                else
                {
                    return null;
                }
            }
        }

        public static List<GenericLookupResult> GetTimeSlotsForList(ZalroniaDataContext dc)
        {
            return (from a in dc.TimeSlots
                    where a.Deleted == false
                    orderby a.SlotCode
                    select new GenericLookupResult()
                    {
                        Id = a.Id,
                        Code = a.SlotCode
                    }).ToList();
        }

    }
}
