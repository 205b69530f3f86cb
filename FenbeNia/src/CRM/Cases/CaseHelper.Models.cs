/*
 * Holds the view-model and transfer types nested in CaseHelper that case screens and responses
 * carry. CaseData and CaseEvent combine stored fields with read-only properties that build HTML
 * fragments on each read: a joined address, a relative age, an SLA countdown and row colour, a
 * priority label and a viewed icon. None of these computed values is cached. Every read reruns the
 * logic against the instance's current fields and, for the time-based ones, against the current
 * DateTime.Now. GetEventsList, GetCaseTypeInfo and GetCaseTypeInfoById in CaseHelper fill
 * CaseEvent, EventAssignee and CaseTypeData from database records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Zalronia.Core;
using CsvHelper;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Data.SqlClient;

namespace FenbeNia.CRM.Cases
{
    public partial class CaseHelper
    {
        public partial class CaseData
        {
            /// <summary>
            /// The three address fields and the postcode are read only by AddressConcat here. Empty
            /// or null values are skipped there instead of leaving blank lines.
            /// </summary>
            public string AddressLine1 { get; set; }
            public string AddressLine2 { get; set; }
            public string AddressPostcode { get; set; }
            /// <summary>
            /// Joins the account name, address name, two address lines and postcode with
            /// &lt;br/&gt; breaks, skipping every part that is null or empty. For example,
            /// AccountName "Acme", no AddressName, AddressLine1 "1 High St" and postcode "AB1 2CD"
            /// give "Acme&lt;br/&gt;&lt;br/&gt;1 High St&lt;br/&gt;AB1 2CD". When AccountName is
            /// empty, the first non-empty part starts the text with no leading break.
            /// </summary>
            public string AddressConcat
            {
                get
                {
                    // The text starts as AccountName itself. So if AccountName is null and every
                    // other part is empty, the property returns null rather than an empty string,
                    // while an empty AccountName returns "".
                    var s = AccountName;
                    if (!string.IsNullOrEmpty(s))
                    {
                        // The account name carries its own trailing break, and the next non-empty
                        // part adds another, so a blank line separates the name from the address.
                        s += "<br/>";
                    }
                    if (!string.IsNullOrEmpty(AddressName))
                    {
                        if (!string.IsNullOrEmpty(s))
                        {
                            s = s + "<br/>" + AddressName;
                        }
                        else
                        {
                            s = s+AddressName;
                        }
                    }
                    if (!string.IsNullOrEmpty(AddressLine1))
                    {
                        if (!string.IsNullOrEmpty(s))
                        {
                            s = s + "<br/>" + AddressLine1;
                        }
                        else
                        {
                            s = s + AddressLine1;
                        }
                    }
                    if (!string.IsNullOrEmpty(AddressLine2))
                    {
                        if (!string.IsNullOrEmpty(s))
                        {
                            s = s + "<br/>" + AddressLine2;
                        }
                        else
                        {
                            s = s + AddressLine2;
                        }
                    }
                    if (!string.IsNullOrEmpty(AddressPostcode))
                    {
                        if (!string.IsNullOrEmpty(s))
                        {
                            s = s + "<br/>" + AddressPostcode;
                        }
                        else
                        {
                            s = s + AddressPostcode;
                        }
                    }
                    return s;
                }
            }
            /// <summary>
            /// Nullable, and read by CreatedString, RowColour and SLARemaining. RowColour
            /// dereferences it with .Value, so a case with an SLA needs it set.
            /// </summary>
            public DateTime? Created { get; set; }
            /// <summary>
            /// Relative age for list display: under an hour in minutes, under a day in hours, under
            /// five days as days plus hours, otherwise the creation date. It returns an empty
            /// string when Created is null.
            /// </summary>
            public string CreatedString
            {
                get
                {
                    if (Created.HasValue)
                    {
                        // The age is measured against local DateTime.Now, so Created is treated as
                        // a local time. Each read gives a fresh value.
                        TimeSpan ts = DateTime.Now.Subtract(Created.Value);
                        if (ts.TotalHours < 1)
                        {
                            // Math.Round rounds halves to even, and 59.6 minutes still falls in
                            // this branch, so it can read "60 minutes". A Created in the future
                            // gives a negative TimeSpan, which also lands here as a negative
                            // count.
                            var mins = Math.Round(ts.TotalMinutes, 0);
                            if (mins == 1)
                            {
                                return mins.ToString() + " <span class='smallSideTextLeft'>minute</span>";
                            }
                            else {
                                return mins.ToString() + " <span class='smallSideTextLeft'>minutes</span>";
                            }
                        }
                        else if (ts.TotalHours < 24)
                        {
                            // Rounding applies here too. 1.5 hours reads "2 hours", and 23.6
                            // hours, still under 24, reads "24 hours" rather than switching to the
                            // day format.
                            var hours = Math.Round(ts.TotalHours, 0);
                            if (hours==1) {
                                return hours.ToString() + " <span class='smallSideTextLeft'>hour</span>";
                            }
                            else {
                                return hours.ToString() + " <span class='smallSideTextLeft'>hours</span>";
                            }
                        }
                        else if (ts.TotalDays < 5)
                        {
                            // The day count is rounded, but ts.Hours is only the hour component.
                            // For example, 36 hours gives TotalDays 1.5, which rounds to 2, shown
                            // as "2 days, 12 hours".
                            var days = Math.Round(ts.TotalDays, 0);
                            // "day" is used only when TotalDays rounds to exactly 1, which means
                            // from 1 up to 1.5 days. For example, 30 hours gives "1 day, 6 hours".
                            var dayText = days == 1 ? "day" : "days";
                            return String.Format("{0} <span class='smallSideTextLeft'>{2}</span>, {1} <span class='smallSideTextLeft'>hours</span>", days, ts.Hours, dayText);
                        }
                        else
                        {
                            // In a custom format string the "/" is replaced by the current
                            // culture's date separator.
                            return Created.Value.ToString("dd/MM/yy");
                        }
                    }
                    return "";
                }
            }
            public string CreatedBy { get; set; }
            /// <summary>
            /// DataAnnotations fills {0} with the display name, here the property name, so a
            /// missing value reports "Please enter a Description".
            /// </summary>
            [Required(ErrorMessage = "Please enter a {0}")]
            public string Description { get; set; }
            public DateTime? LastModified { get; set; }
            public string LastModifiedBy { get; set; }
            public bool CanEdit { get; set; }
            public bool AllowMultiFlow { get; set; }
            /// <summary>
            /// Action counts for the case. These plain setters are not tied to the TotalSubActions
            /// counters below, and nothing in this class computes them.
            /// </summary>
            public int EventCount { get; set; }
            public int CompletedEventCount { get; set; }
            public int InCompletedEventCount { get; set; }
            public int MyCompletedCount { get; set; }
            public int MyInCompletedCount { get; set; }
            public long? FirstViewed { get; set; }

            public Boolean Deleted { get; set; }

            public bool HasDefaultSla { get; set; }

            /// <summary>
            /// Minutes added to Created for the default SLA deadline in RowColour. A value of 0
            /// puts that deadline at the creation time itself.
            /// </summary>
            public int SlaMinutes { get; set; }

            /// <summary>
            /// Background and foreground colours handed to CalculateRowColour for the default SLA.
            /// CaseSLAColour and CaseSLAForeColour take their place when CaseSLAId is set.
            /// </summary>
            public string BkColour { get; set; }
            public string FColour { get; set; }

            /// <summary>
            /// A case-specific SLA takes precedence over the default one. Created must have a value
            /// whenever either branch is taken, or Created.Value throws InvalidOperationException.
            /// </summary>
            public string RowColour
            {
                get
                {
                    if (CaseSLAId.HasValue)
                    {
                        // The case-specific branch passes SLADateTime unchanged as the deadline
                        // instead of deriving it from Created, so SLA and SlaMinutes play no part
                        // here.
                        return CalculateRowColour(SLADateTime, CaseSLAColour, CaseSLAForeColour, Created.Value);
                    }
                    else if (HasDefaultSla)
                    {
                        // The default deadline is creation time plus SlaMinutes, so a case created
                        // at 09:00 with 90 minutes gets a 10:30 deadline.
                        return CalculateRowColour(Created.Value.AddMinutes(SlaMinutes), BkColour, FColour, Created.Value);
                    }
                    // Reached when there is neither a case SLA nor a default one. Created is not
                    // read on this path, so a null Created is harmless here.
                    return "";
                }
            }

            public List<CaseEvent> Events { get; set; }
            public List<LastViewedUser> LastViewed { get; set; }
            public List<LinkItem> Links { get; set; }
            public List<LoggedDataHelper.LogData> Logs { get; set; }

            /// <summary>
            /// User names assigned to the case. AssigneeString joins them for display, keeping
            /// their order and any duplicates.
            /// </summary>
            public string[] Assignees { get; set; }

            /// <summary>
            /// Comma-joined with no spaces. Null or empty Assignees give an empty string.
            /// </summary>
            public string AssigneeString
            {
                get
                {
                    if (Assignees != null && Assignees.Any())
                    {
                        return String.Join(",", Assignees);
                    }
                    return "";
                }
            }

            public List<ImageHelper.ImageItem> CaseImages { get; set; }
            public List<DocumentHelper.DocumentItem> Documents { get; set; }
            public List<CaseProgressItem> ProgressItems { get; set; }

            /// <summary>
            /// GetEventSummaryData fills these from the case's non-deleted actions, one database
            /// query per counter. The Your counters below are the same three counts limited to
            /// actions where the given user is an active assignee.
            /// </summary>
            public int TotalSubActions { get; set; }
            public int TotalSubActionsOpen { get; set; }
            public int TotalSubActionsComplete { get; set; }

            public int TotalYourSubActions { get; set; }
            public int TotalYourSubActionsOpen { get; set; }
            public int TotalYourSubActionsComplete { get; set; }

            /// <summary>
            /// Maps the first event's priority 0, 1 and 2 to Low, Medium and a High span. A missing
            /// first event, a null priority or any other value all show as Low.
            /// </summary>
            public string Priotity
            {
                get
                {
                    // FirstEvent is a database Event, not a CaseEvent. Its nullable Priority is
                    // checked before the switch, so no value leads to an exception.
                    if (FirstEvent != null && FirstEvent.Priority.HasValue)
                    {
                        switch (FirstEvent.Priority.Value)
                        {
                            case 0:
                                return "Low";
                            case 1:
                                // CaseEvent.PriorityDescription names priority 1 "Normal", so the
                                // same stored value reads "Medium" here and "Normal" there.
                                return "Medium";
                            case 2:
                                return "<span class='High'>High</span>";
                        }
                    }
                    return "Low";
                }
            }
            /// <summary>
            /// A public field rather than a property, false until set. UserViewed reads it to
            /// choose between the plain eye icon and the one inside the hasNotBeenViewed span.
            /// </summary>
            public bool HasViewed = false;
            /// <summary>
            /// Both results use the same Font Awesome eye icon. Only the not-yet-viewed result adds
            /// the hasNotBeenViewed class around it.
            /// </summary>
            public string UserViewed
            {
                get
                {
                    if (HasViewed)
                    {
                        return "<i class='fa fa-eye' aria-hidden='true'></i>";
                    }
                    return "<span class='hasNotBeenViewed'><i class='fa fa-eye' aria-hidden='true'></i>";
                }
            }

            /// <summary>
            /// SLA length in minutes used by SLARemaining. Zero or negative values turn the
            /// countdown off, so SLARemaining returns 0 and the text is empty.
            /// </summary>
            public int SLA { get; set; }
            /// <summary>
            /// Deadline used only by RowColour when CaseSLAId is set. SLARemaining ignores it and
            /// works from Created plus SLA.
            /// </summary>
            public DateTime? SLADateTime { get; set; }

            /// <summary>
            /// Rounded minutes until Created plus SLA, negative once overdue. It is 0 when SLA is
            /// not positive or Created is null, and SLADateTime plays no part here. For example,
            /// SLA 120 on a case created 100 minutes ago gives 20.
            /// </summary>
            public double SLARemaining
            {
                get
                {
                    if (SLA > 0 && Created.HasValue)
                    {
                        // Local DateTime.Now again, so a case created 130 minutes ago with SLA 120
                        // gives a TimeSpan of -10 minutes and a result of -10.
                        TimeSpan ts = Created.Value.AddMinutes(SLA) - DateTime.Now;
                        // Rounding is half to even, so 20.5 minutes left gives 20 and 21.5 gives
                        // 22.
                        return Math.Round(ts.TotalMinutes, 0);
                    }
                    else
                    {
                        return 0;
                    }
                }
                // Assigned values are discarded, and the getter always recomputes from Created and
                // SLA.
                set
                {
                    ;
                }
            }

            /// <summary>
            /// Zero shows nothing, and that includes a deadline that rounds to the current minute.
            /// Positive values read like "20m", and overdue values are wrapped in a red badge, as
            /// in "-15 m".
            /// </summary>
            public string SLARemainingText
            {
                get
                {
                    // Each branch reads SLARemaining again, and each read recomputes from
                    // DateTime.Now. The three reads can therefore fall either side of a minute
                    // boundary.
                    if (SLARemaining == 0)
                    {
                        return "";
                    }
                    else if (SLARemaining > 0)
                    {
                        return SLARemaining.ToString() + "m";
                    }
                    else
                    {
                        return "<span class='badgeRed'>" + SLARemaining.ToString() + " m</span>";
                    }
                }
            }

            /// <summary>
            /// These five detail fields feed AdditionalInfor, and each one appears only when it is
            /// non-empty.
            /// </summary>
            public string Product { get; set; }
            public string WasteType { get; set; }
            public string Outlet { get; set; }
            public string Location { get; set; }
            public string ExceptionType { get; set; }
            /// <summary>
            /// Always starts with the "Case Details" heading, even when every field is empty.
            /// Fields follow in the order Product, Waste Type, Location, Outlet, Exception Type,
            /// each on its own line.
            /// </summary>
            public string AdditionalInfor
            {
                get
                {
                    var s = "Case Details<br/>";
                    if (!string.IsNullOrEmpty(Product))
                    {
                        // The label span is followed directly by the value, with no separator, so
                        // Product "Paper" gives "<br/><span
                        // class='spnAddDetails'>Product</span>Paper". Any spacing has to come from
                        // the spnAddDetails style.
                        s += string.Format("<br/><span class='spnAddDetails'>Product</span>{0}", Product);
                    }
                    if (!string.IsNullOrEmpty(WasteType))
                    {
                        s += string.Format("<br/><span class='spnAddDetails'>Waste Type</span>{0}", WasteType);
                    }
                    if (!string.IsNullOrEmpty(Location))
                    {
                        s += string.Format("<br/><span class='spnAddDetails'>Location</span>{0}", Location);
                    }
                    if (!string.IsNullOrEmpty(Outlet))
                    {
                        s += string.Format("<br/><span class='spnAddDetails'>Outlet</span>{0}", Outlet);
                    }
                    if (!string.IsNullOrEmpty(ExceptionType))
                    {
                        s += string.Format("<br/><span class='spnAddDetails'>Exception Type</span>{0}", ExceptionType);
                    }

                    return s;
                }
            }

            /// <summary>
            /// Source of the Priotity label. When it is null the case shows as Low.
            /// </summary>
            public Event FirstEvent { get; set; }

            /// <summary>
            /// When set, RowColour uses SLADateTime with CaseSLAColour and CaseSLAForeColour, even
            /// if HasDefaultSla is also true.
            /// </summary>
            public int? CaseSLAId { get; set; }
            public string CaseSLAColour { get; set; }
            public string CaseSLAForeColour { get; set; }

            public bool StopEditNotes { get; set; }
            public bool HideEditNotes { get; set; }
        }

        /// <summary>
        /// One action on a case. GetEventsList builds these from database events, and the
        /// DataAnnotations attributes supply form labels and validation messages, where {0} becomes
        /// the DisplayName text.
        /// </summary>
        public class CaseEvent
        {
            /// <summary>
            /// Notifications default to on, and Assignees starts empty so callers can add to it
            /// without a null check. Events stays null.
            /// </summary>
            public CaseEvent() {
                CreateNotification = true;
                Assignees = new List<EventAssignee>();
            }

            public int Id { get; set; }
            public int CaseId { get; set; }
            /// <summary>
            /// GetEventsList fills this with a full GetCaseData result for every action it lists,
            /// so each action carries its own copy of the case view.
            /// </summary>
            public CaseData Case { get; set; }
            public int? ParentId { get; set; }
            public int ActionTypeId { get; set; }
            [DisplayName("Supplier")]
            public string Supplier { get; set; }
            [DisplayName("Action")]
            [Required(ErrorMessage = "Please supply an event {0}")]
            public string ActionType { get; set; }
            public string ActionTypeDescription { get; set; }
            public string ActionTypeColour { get; set; }
            /// <summary>
            /// In this regular string literal "\\" is one backslash, so the label reads "Title \
            /// Subject".
            /// </summary>
            [DisplayName("Title \\ Subject")]
            [Required(ErrorMessage = "Please supply an event {0}")]
            public string Subject { get; set; }
            [DisplayName("Notes")]
            [Required(ErrorMessage = "Please supply event {0}")]
            public string Notes { get; set; }
            public string Comments { get; set; }
            public int? ContactId { get; set; }
            [DisplayName("Contact")]
            public string ContactName { get; set; }
            [DisplayName("Email")]
            [RegularExpression(@"^$|^\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$", ErrorMessage = "Please enter valid email.")]
            public string ContactEmail { get; set; }
            [DisplayName("Tel")]
            public string ContactTel { get; set; }
            [DisplayName("Priority")]
            public int? Priority { get; set; }
            /// <summary>
            /// The getter never returns null or empty text, so this Required check is always met.
            /// </summary>
            [DisplayName("Priority")]
            [Required(ErrorMessage = "Please supply an event {0}")]
            public string PriorityDescription
            {
                get
                {
                    // Comparisons between a null int? and a number are false, so a null Priority
                    // falls through to "Normal", the same as 1 or any other value.
                    if (Priority == 0) return "Low";
                    else if (Priority == 2) return "High";
                    else return "Normal";
                }
            }
            public int StatusId { get; set; }
            [DisplayName("Status")]
            [Required(ErrorMessage = "Please supply an event {0}")]
            public string Status { get; set; }
            public string StatusDescription { get; set; }
            public bool CanEdit { get; set; }
            /// <summary>
            /// ActionDate and ActionDateVal share this backing string, so setting one changes what
            /// the other returns.
            /// </summary>
            private string ActionDateHolder = "";
            /// <summary>
            /// Reads and writes the same text that ActionDate exposes. Setting a DateTime here
            /// stores the culture's short date, and reading parses that text back.
            /// </summary>
            public DateTime? ActionDateVal
            {
                get
                {
                    // Parsed with the current culture. Text set through ActionDate that does not
                    // parse as a date makes this getter throw FormatException.
                    if (!string.IsNullOrEmpty(ActionDateHolder)) return Convert.ToDateTime(ActionDateHolder);
                    else return null;
                }
                set
                {
                    if (value.HasValue)
                    {
                        // Only the short date is kept, in the current culture's format, so a value
                        // with a time of day reads back at midnight.
                        ActionDateHolder = value.Value.ToShortDateString();
                    }
                    else
                    {
                        ActionDateHolder = "";
                    }
                }
            }
            /// <summary>
            /// Required is checked on this string form. An action whose ActionDateVal was set to
            /// null has an empty holder and fails with "Please supply an event Action Date".
            /// </summary>
            [DisplayName("Action Date")]
            [Required(ErrorMessage = "Please supply an event {0}")]
            public string ActionDate { get { return ActionDateHolder; } set { ActionDateHolder = value; } }
            [DisplayName("Date Closed")]
            public DateTime? DateClosed { get; set; }
            public DateTime Created { get; set; }
            public string CreatedBy { get; set; }
            /// <summary>
            /// GetEventsList sets this to the user it was called for, the same user its edit checks
            /// compare against.
            /// </summary>
            public string CurrentUser { get; set; }
            public bool Visible { get; set; }
            /// <summary>
            /// GetEventsList allows event edits only while the case has a status that is not COM or
            /// CAN, and only when the user created the case or the action, or the case was created
            /// by one of two fixed account names.
            /// </summary>
            public bool CanEditEvent { get; set; }
            /// <summary>
            /// Status edits follow the same status rule as CanEditEvent, but they are also granted
            /// to active assignees of the action and when the action itself was created by one of
            /// the fixed account names.
            /// </summary>
            public bool CanEditStatus { get; set; }
            [DisplayName("Assignee(s)")]
            public List<EventAssignee> Assignees { get; set; }
            [DisplayName("Assignee(s)")]
            [Required(ErrorMessage = "Please supply event {0}")]
            public string AssigneesCSV { get; set; }
            public bool CreateNotification { get; set; }
            public List<CaseEvent> Events { get; set; }
            public string UpdateMsg { get; set; }
            [DisplayName("Assignee")]
            public string EventsAssigneeFilter { get; set; }
            [DisplayName("Status")]
            public string EventsStatusFilter { get; set; }
            public bool StopEditNotes { get; set; }
            public bool HideEditNotes { get; set; }
            /// <summary>
            /// Holds a CSS display value. GetEventsList sets "none" only when the stop-notes
            /// setting is on and the action has no notes, and "block" otherwise.
            /// </summary>
            public string DisplayEditNotes { get; set; }
 
            public string LastModifiedBy { get; set; }
        }

        /// <summary>
        /// Pairs the newly saved action with an action list that the constructor stores as given.
        /// </summary>
        public class SaveNewEventResponse
        {
            public CaseEvent NewEvent { get; set; }

            public List<CaseEvent> Events { get; set; }
            /// <summary>
            /// Keeps the passed event and list as given, so later changes to them show through this
            /// response.
            /// </summary>
            public SaveNewEventResponse(CaseEvent newEvent, List<CaseEvent> events)
            {
                NewEvent = newEvent;
                Events = events;
            }
        }

        public class CaseAccountDetails
        {
            public int AccountId { get; set; }
            public string AccountNo { get; set; }
            public string Name { get; set; }
            public int Priority { get; set; }
        }

        public class CaseEmailDetails
        {
            public string Subject { get; set; }
            public string Body { get; set; }
            public Boolean SendAttachments { get; set; }
            public Boolean SendImages { get; set; }
        }

        /// <summary>
        /// GetEventsList fills EventId with 0 when the database value is null, and Email through a
        /// membership lookup for each assignee.
        /// </summary>
        public class EventAssignee
        {
            public int Id { get; set; }
            public int EventId { get; set; }
            public string Username { get; set; }
            public string Email { get; set; }
        }

        /// <summary>
        /// Count is set on its own and nothing here ties it to the number of items in Summaries.
        /// </summary>
        public class CaseSummaryData
        {
            public int Count { get; set; }
            public List<CaseSummary> Summaries { get; set; }
        }

        public class CaseUploadResponse
        {
            public long CaseId { get; set; }
            public string Error { get; set; }
        }
        public class CaseSummary
        {
            public int Id { get; set; }
            public int? CategoryId { get; set; }
            public string Category { get; set; }
            public int? StatusId { get; set; }
            public string StatusCode { get; set; }
            public string Description { get; set; }
            public DateTime Created { get; set; }
            public bool CanEdit { get; set; }

            /// <summary>
            /// Uses the same scale as CaseData.CreatedString. An unset Created is DateTime.MinValue
            /// and falls through to the date branch.
            /// </summary>
            public string CreatedString
            {
                get
                {
                    if (Created!=null)
                    {
                        TimeSpan ts = DateTime.Now.Subtract(Created);
                        if (ts.TotalHours < 1)
                        {
                            var mins = Math.Round(ts.TotalMinutes, 0);
                            if (mins == 1)
                            {
                                return mins.ToString() + " <span class='smallSideTextLeft'>minute</span>";
                            }
                            else
                            {
                                return mins.ToString() + " <span class='smallSideTextLeft'>minutes</span>";
                            }
                        }
                        else if (ts.TotalHours < 24)
                        {
                            var hours = Math.Round(ts.TotalHours, 0);
                            if (hours == 1)
                            {
                                return hours.ToString() + " <span class='smallSideTextLeft'>hour</span>";
                            }
                            else
                            {
                                return hours.ToString() + " <span class='smallSideTextLeft'>hours</span>";
                            }
                        }
                        else if (ts.TotalDays < 5)
                        {
                            var days = Math.Round(ts.TotalDays, 0);
                            var dayText = days == 1 ? "day" : "days";
                            return String.Format("{0} <span class='smallSideTextLeft'>{2}</span>, {1} <span class='smallSideTextLeft'>hours</span>", days, ts.Hours, dayText);
                        }
                        else
                        {
                            return Created.ToString("dd/MM/yy");
                        }
                    }
                    return "";
                }
            }

        }

        /// <summary>
        /// Result of the two case-type lookups. LookupId is the record's internal Id as text,
        /// Reference is the number people use, and Priority is the account's default case priority,
        /// 0 when there is none.
        /// </summary>
        public class CaseTypeData
        {
            public int? AccountId { get; set; }
            public int? AddressId { get; set; }
            public string AccountNo { get; set; }
            public string AddressNo { get; set; }
            public int? ProductId { get; set; }
            public int? WasteTypeId { get; set; }
            public int? OutletId { get; set; }
            public int? LocationId { get; set; }
            public int? ExceptionId { get; set; }
            public string LookupId { get; set; }
            public string Reference { get; set; }
            /// <summary>
            /// A plain int, so "no account" and "account without a default priority" both read as
            /// 0.
            /// </summary>
            public int Priority { get; set; }
        }

        public class SelectedUser
        {
            public string Username { get; set; }
            public bool Selected { get; set; }
        }

        public class StatItem
        {
            public string User { set; get; }
            public string Group { get; set; }
            public string Title { get; set; }
            public int? Total { get; set; }
        }

        public class LinkItem
        {
            public string Text { get; set; }
            public string Hyperlink { get; set; }
        }

        /// <summary>
        /// One user's most recent view of a case. Minutes and Seconds both measure from local
        /// DateTime.Now on every read.
        /// </summary>
        public class LastViewedUser
        {
            public string User { get; set; }
            public DateTime? LastViewed { get; set; }

            /// <summary>
            /// Total elapsed minutes, rounded half to even, so 150 seconds gives "2". A LastViewed
            /// in the future gives a negative number.
            /// </summary>
            public string Minutes
            {
                get
                {
                    if (LastViewed.HasValue)
                    {
                        TimeSpan ts = DateTime.Now.Subtract(LastViewed.Value);
                        return Math.Round(ts.TotalMinutes, 0).ToString();
                    }
                    return "";
                }
            }

            /// <summary>
            /// Only the seconds component (0 to 59), not a total, so 150 seconds gives "30".
            /// </summary>
            public string Seconds
            {
                get
                {
                    if (LastViewed.HasValue)
                    {
                        TimeSpan ts = DateTime.Now.Subtract(LastViewed.Value);
                        // Minutes is a rounded total while this is only a component, so 170
                        // seconds reads as Minutes "3" and Seconds "50", not as 2 and 50.
                        return ts.Seconds.ToString();
                    }
                    return "";
                }
            }
        }


        public class EmailCaseData
        {
            public long CaseId { get; set; }
            public long? Eventid { get; set; }
            public string to { get; set; }
            public string cc { get; set; }
            public string subject { get; set; }
            public string body { get; set; }
            public Boolean attachDocuments { get; set; }
            public string[] arrayImageIds { get; set; }
        }

        public class EmailCaseResponse
        {
            public long CaseId { get; set; }
            public Boolean success { get; set; }
            public string text { get; set; }
        }

        public class StatClass
        {
            public int? AccountId { get; set; }
            public int? AddressId { get; set; }
            public string PieTitle { get; set; }
            public List<PieSection> Pie { get; set; }
            public List<ExceptionItem> Exceptions { get; set; }
            public class PieSection
            {
                public int Count { get; set; }
                public string Description { get; set; }
                public string Code { get; set; }
            }
            public class ExceptionItem
            {
                public string Id { get; set; }
                public string ExceptionType { get; set; }
                /// <summary>
                /// The property shares its name with its type. C# allows this, so inside
                /// ExceptionItem the name DateTime can refer to either, depending on context.
                /// </summary>
                public DateTime? DateTime { get; set; }
                public string Vehicle { get; set; }
                public string Round { get; set; }
                public string Product { get; set; }
                public string WasteType { get; set; }
            }

            /// <summary>
            /// Both lists start empty so results can be added directly. The remaining properties
            /// stay null.
            /// </summary>
            public StatClass()
            {
                Pie = new List<PieSection>();
                Exceptions = new List<ExceptionItem>();
            }
        }

        public class CaseProgressItem
        {
            public int Order { get; set; }
            public string Name { get; set; }
            public bool Complete { get; set; }
            public decimal Width { get; set; }
        }
    }
}
