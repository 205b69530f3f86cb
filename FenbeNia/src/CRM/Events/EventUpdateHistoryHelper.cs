/*
 * Records and lists an audit trail of which fields changed on an event. HistoriseEventUpdate
 * compares incoming values with the current Event entity and builds a list of changed field
 * labels, which RecordEventUpdate stores as one EventUpdateHistory row. GetEventHistoryByEventId
 * reads those rows back, newest first. Because the comparison uses the entity's present values, it
 * has to run before the new values are written onto it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia.CRM.Events
{
    public class EventUpdateHistoryHelper
    {
        public static List<UpdateHistory> GetEventHistoryByEventId(int eventId, ZalroniaDataContext dc)
        {
            // LastModified is turned into text inside the projection, and rows are sorted newest
            // first.
            return dc.EventUpdateHistories.Where(HI => HI.EventId == eventId).OrderByDescending(HI => HI.LastModified).Select(HI => new UpdateHistory() {  Descr = HI.Descr , LastModified = HI.LastModified.ToString() , LastModifiedBy = HI.LastModifiedBy} ).ToList();
        }

        public static void HistoriseEventUpdate(Event eventItem, 
                                                int? eventId, 
                                                int? actionTypeId, 
                                                int? accountId, 
                                                int? addressId, 
                                                string subject, 
                                                string notes, 
                                                string assignee, 
                                                int? contactId, 
                                                string contactName, 
                                                string contactEmail, 
                                                string contactNumber, 
                                                int? priority, 
                                                int? statusId, 
                                                DateTime? actionDate, 
                                                string lastModifiedBy, 
                                                ZalroniaDataContext dc)
        {

            if (eventItem == null)
                return;

            string whatChanged = "";

            // Only events with a positive Id, meaning ones already stored, are compared; a new
            // event produces no history.
            if (eventItem.Id > 0)
            {
                // A null argument or an empty string means "not supplied" and is never counted as
                // a change. Each changed field adds its label and "\r"; for example a new status
                // and priority give "Status\rPriority\r".
                if (actionTypeId.HasValue && eventItem.ActionTypeId != actionTypeId)
                    whatChanged += "Action Type\r";
                if (accountId.HasValue && eventItem.AccountId != accountId)
                    whatChanged += "Account\r";
                if (addressId.HasValue && eventItem.AddressId != addressId)
                    whatChanged += "Address\r";
                if(subject != "" && eventItem.Subject != subject)
                    whatChanged += "Subject\r";
                if (notes != "" && eventItem.Notes != notes)
                    whatChanged += "Notes\r";
                if (contactName != "" && eventItem.ContactName != contactName)
                    whatChanged += "Contact Name\r";
                if (contactEmail != "" && eventItem.ContactEmail != contactEmail)
                    whatChanged += "Contact Email\r";
                if (contactNumber != "" && eventItem.ContactNumber != contactNumber)
                    whatChanged += "Contact Number\r";
                if (statusId.HasValue && eventItem.StatusId != statusId)
                    whatChanged += "Status\r";
                if (priority.HasValue && eventItem.Priority != priority)
                    whatChanged += "Priority\r";
                if (actionDate.HasValue && eventItem.ActionDate != actionDate)
                    whatChanged += "Action Date\r";

                // The row is keyed by the eventId argument, not by eventItem.Id.
                RecordEventUpdate(eventId, lastModifiedBy, whatChanged, dc); 
            }
        }

        public static void RecordEventUpdate(int?eventId, string lastModifiedBy,string whatChanged, ZalroniaDataContext dc)
        {
            // When nothing changed, no row is written.
            if ((whatChanged == null) || (whatChanged == ""))
                return;

            EventUpdateHistory HI = new EventUpdateHistory();
            // eventId must have a value whenever whatChanged is non-empty, since .Value is read
            // here.
            HI.EventId = eventId.Value;
            HI.LastModifiedBy = lastModifiedBy;
            HI.LastModified = DateTime.Now;
            HI.Descr = whatChanged;
            dc.EventUpdateHistories.InsertOnSubmit(HI);
            // This submit also writes any other changes already pending on dc.
            dc.SubmitChanges();
        }

        public class UpdateHistory
        {
            public string Descr { get; set; }

            public string LastModified { get; set; }

            public string LastModifiedBy { get; set; }

        }
    }
}
