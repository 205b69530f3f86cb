/*
 * Stores incoming external messages as PortalRequest rows, lists and counts pending or completed
 * requests, and declines them. A request's details travel in its Values text as "field$value;"
 * pairs, written by PrepareValue and read by the three parsing methods. A request is pending when
 * it is not deleted and has no CompletedDate. DeclineRequest sets CompletedDate, which moves a
 * request out of the new and amendment lists and the unactioned count and into
 * GetCompletedRequests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia.External.WebPortal
{
    public class WebPortalRequestHelper
    {
        /// <summary>
        /// Returns the text after '$' in the last ';'-separated entry that contains propertyName
        /// anywhere, or "" when no entry does. Because matching is by substring, for
        /// "colour$red;recolour$blue;" and "colour" both entries match and the result is "blue". An
        /// entry with more than one '$' is skipped.
        /// </summary>
        public static string GetValueForPropertyFromValueString(string values, string propertyName)
        {
            var value = "";
            if (!string.IsNullOrEmpty(values) && values.Contains(propertyName))
            {
                var splitString = values.Split(';');
                foreach (var key in splitString)
                {
                    if (key.Contains(propertyName))
                    {
                        var sp = key.Split('$');
                        if (sp.Count() == 2)
                        {
                            value = sp[1];
                        }
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// "a$1;b$2;" gives the pairs (a,1) and (b,2). The empty piece after the final ';' has one
        /// part and is dropped, as is any piece without exactly one '$'. Duplicate keys are kept in
        /// order.
        /// </summary>
        public static List<KeyValuePair<string, string>> GetValueList(string values)
        {
            var valuesList = new List<KeyValuePair<string, string>>();
            if (!string.IsNullOrEmpty(values))
            {
                var splitString = values.Split(';');

                foreach (var key in splitString)
                {
                    var sp = key.Split('$');
                    if (sp.Count() == 2)
                    {
                        // Keys containing "date" lose a " 00:00:00" suffix, so date-only values
                        // show without a midnight time.
                        if (sp[0].Contains("date"))
                        {
                            sp[1] = sp[1].Replace(" 00:00:00", "");
                        }
                        valuesList.Add(new KeyValuePair<string, string>(sp[0], sp[1]));

                    }
                }
            }

            return valuesList;
        }

        /// <summary>
        /// The key must match exactly and case-sensitively, and the first matching pair wins. A
        /// null list, an empty field or a missing key gives "".
        /// </summary>
        public static string GetValueFromList(List<KeyValuePair<string, string>> list, string field)
        {
            if (list != null && !string.IsNullOrEmpty(field))
            {
                return list.Where(a => a.Key == field).Select(a => a.Value).FirstOrDefault() ?? "";
            }
            return "";
        }

        /// <summary>
        /// Appends "field$value;" in the form GetValueList reads. Starting from "", adding (a,1)
        /// and then (b,2) gives "a$1;b$2;". An empty field or value leaves the text unchanged.
        /// </summary>
        public static string PrepareValue(string currentValues, string field, string value)
        {
            if (!string.IsNullOrEmpty(field) && !string.IsNullOrEmpty(value))
            {
                currentValues += string.Format("{0}${1};", field, value);
            }

            return currentValues;
        }

        /// <summary>
        /// Creates or updates a PortalRequest from an external message, and does nothing unless the
        /// message's Identifier converts via ToNullInt32. An existing row is found by the type and
        /// portal id items; when there is no match, a new row is inserted.
        /// </summary>
        public static void CreateUpdatePortalRequest(long msgId, string user, ZalroniaDataContext dc)
        {
            var msg = dc.ExternalMsgs.SingleOrDefault(m => m.Deleted == false && m.Id == msgId);
            if (msg != null && msg.Identifier.ToNullInt32().HasValue)
            {
                try
                {
                    var insert = false;
                    PortalRequest portal = null;
                    // The lookup uses the first item of each key, while the loop below applies
                    // every item, so when a key repeats, the last item sets the property.
                    var portalRequestType = msg.ExternalMsgItems.Where(a => a.Deleted == false && a.Key.ToLower() == "portalrequesttype").Select(a => a.Value).FirstOrDefault();
                    var portalId = msg.ExternalMsgItems.Where(a => a.Deleted == false && a.Key.ToLower() == "portalid").Select(a => a.Value).FirstOrDefault();
                    if (portalRequestType.ToNullInt32().HasValue && portalId.ToNullInt64().HasValue)
                    {
                        // Deleted rows are not excluded here, so a deleted request with the same
                        // type and portal id is updated rather than a new one inserted.
                        portal = dc.PortalRequests.FirstOrDefault(pr => pr.PortalRequestType == Convert.ToInt32(portalRequestType) && pr.PortalId == Convert.ToInt64(portalId));
                    }

                    if (portal == null)
                    {
                        insert = true;
                        portal = new PortalRequest();
                    }

                    var items = msg.ExternalMsgItems.Where(a => a.Deleted == false);
                    foreach (var item in items)
                    {
                        // Only the listed keys are applied. On update, a property with no matching
                        // item keeps its stored value.
                        switch (item.Key.ToLower())
                        {
                            case "portalid":
                                portal.PortalId = Convert.ToInt64(item.Value);
                                break;
                            case "portalrequesttype":
                                portal.PortalRequestType = Convert.ToInt32(item.Value);
                                break;
                            case "values":
                                portal.Values = item.Value;
                                break;
                            case "deleted":
                                portal.Deleted = Convert.ToBoolean(item.Value);
                                break;
                            case "zalronialookupid":
                                portal.ZalroniaLookupId = Convert.ToInt64(item.Value);
                                break;
                            case "portallookupid":
                                portal.PortalLookupId = Convert.ToInt64(item.Value);
                                break;
                            case "created":
                                portal.Created = Convert.ToDateTime(item.Value);
                                break;
                            case "createdby":
                                portal.CreatedBy = item.Value;
                                break;
                        }
                    }

                    if (insert)
                    {
                        dc.PortalRequests.InsertOnSubmit(portal);
                    }

                    dc.SubmitChanges();
                }
                catch (Exception e)
                {
                    // Any failure, including a Convert error on an item value, is logged with the
                    // message's Identifier and Table and is not rethrown.
                    LogHelper.LogEventTo4Net(string.Format("ExternalZalroniaLiveHelper.CreateUpdatePortalRequest() Id {0}, Table {1}, Error {2}", msg.Identifier, msg.Table, e.Message + " " + e.StackTrace));
                }
            }
        }

        public static int GetCountUnactionedTradeRequests(ZalroniaDataContext dc)
        {
            var typeList = GetUnactionedTradeTypeList();

            // Counts pending requests of all five trade types. The count equals the GetNewRequests
            // list plus GetAmendmentRequests with showDelete true.
            var requests = dc.PortalRequests.Where(pr => pr.Deleted == false && pr.CompletedDate.HasValue == false && typeList.Contains(pr.PortalRequestType));

            return requests.Count();
        }

        public static int GetCountNewPortalOrders(ZalroniaDataContext dc)
        {
            // Counts portal-created skip orders still in UnacceptedPortal status; these are
            // SkipOrders rows, not PortalRequest rows.
            return dc.SkipOrders.Count(so => so.Deleted == false && so.PortalCreated == true && so.Status == (int)Zalronia.Core.Modules.Skip.OrderStatusType.UnacceptedPortal);
        }

        public static List<PortalRequestDisplay> GetAmendmentRequests(bool showDelete, ZalroniaDataContext dc)
        {

            var typeList = GetAmendmentsTypeList();

            // When showDelete is false, requests whose Values text contains "cancel" or "delete"
            // anywhere are left out.
            var result = dc.PortalRequests.Where(pr => pr.Deleted == false && pr.CompletedDate.HasValue == false && typeList.Contains(pr.PortalRequestType) && (showDelete ? true : !pr.Values.Contains("cancel") && !pr.Values.Contains("delete"))).Select(pr => new PortalRequestDisplay
            {
                Id = pr.Id,
                PortalRequestType = (PortalRequestType)pr.PortalRequestType,
                Type = GetPortalRequestTypeName(pr.PortalRequestType),
                LookupId = pr.ZalroniaLookupId,
                Date = string.Format("{0: dd/MM/yyyy}", pr.Created),
                User = pr.CreatedBy,
                Values = pr.Values,
            }).OrderBy(pr => pr.Id);

            return result.ToList();
        }

        /// <summary>
        /// Lists completed requests, newest completion first. Each filter applies only when given:
        /// fromDate is inclusive, toDate is exclusive, and accepted must equal the Accepted flag.
        /// With all three null, every completed, non-deleted request is returned. CompletedBy is
        /// taken from LastModifiedBy, which DeclineRequest sets.
        /// </summary>
        public static List<PortalRequestDisplay> GetCompletedRequests(DateTime? fromDate, DateTime? toDate, bool? accepted, ZalroniaDataContext dc)
        {
            var result = dc.PortalRequests.Where(pr =>
                pr.Deleted == false
                && pr.CompletedDate.HasValue
                && (fromDate.HasValue ? pr.CompletedDate >= fromDate : true)
                && (toDate.HasValue ? pr.CompletedDate < toDate : true)
                && (accepted.HasValue ? pr.Accepted == accepted : true)
                ).Select(pr => new PortalRequestDisplay
                {
                    Id = pr.Id,
                    PortalRequestType = (PortalRequestType)pr.PortalRequestType,
                    Type = GetPortalRequestTypeName(pr.PortalRequestType),
                    LookupId = pr.ZalroniaLookupId,
                    Date = string.Format("{0: dd/MM/yyyy}", pr.Created),
                    User = pr.CreatedBy,
                    CompletedDate = pr.CompletedDate,
                    CompletedBy = pr.LastModifiedBy,
                    Status = pr.Accepted,
                }).OrderByDescending(pr => pr.CompletedDate);

            return result.ToList();
        }

        public static List<PortalRequestDisplay> GetNewRequests(ZalroniaDataContext dc)
        {

            var typeList = GetNewTypeList();

            var result = dc.PortalRequests.Where(pr => pr.Deleted == false && pr.CompletedDate.HasValue == false && typeList.Contains(pr.PortalRequestType)).Select(pr => new PortalRequestDisplay
            {
                Id = pr.Id,
                PortalRequestType = (PortalRequestType)pr.PortalRequestType,
                Type = GetPortalRequestTypeName(pr.PortalRequestType),
                LookupId = pr.ZalroniaLookupId,
                Date = string.Format("{0: dd/MM/yyyy}", pr.Created),
                User = pr.CreatedBy,
                Values = pr.Values,
            }).OrderBy(pr => pr.Id);

            return result.ToList();
        }

        /// <summary>
        /// Returns the row with this id even if it is deleted or completed, and null when there is
        /// none.
        /// </summary>
        public static PortalRequest GetPortalRequest(long id, ZalroniaDataContext dc)
        {
            var result = dc.PortalRequests.SingleOrDefault(pr => pr.Id == id);

            return result;
        }

        /// <summary>
        /// Marks the request completed and not accepted, saves, and then writes a Rejected log
        /// entry. An unknown id does nothing.
        /// </summary>
        public static void DeclineRequest(long id, string user, ZalroniaDataContext dc)
        {
            var request = GetPortalRequest(id, dc);
            if (request != null)
            {
                request.CompletedDate = DateTime.Now;
                request.LastModified = DateTime.Now;
                request.LastModifiedBy = user;
                request.Accepted = false;
                // A null Notes value concatenates as empty, giving " Declined by: " followed by
                // the user.
                request.Notes = request.Notes + " Declined by: " + user;
                dc.SubmitChanges();

                // Enum.GetName returns null for a value outside PortalRequestType, and
                // string.Format then prints empty text in its place.
                var msg = string.Format("{0} request id {1} declined", Enum.GetName(typeof(PortalRequestType), request.PortalRequestType), request.Id);
                LogHelper.Log(LogAction.Rejected, msg, null, null, "", LogType.WebPortalRequest, dc);
            }
        }

        /// <summary>
        /// These are the five trade types counted as unactioned, which is the union of the
        /// amendment and new lists below.
        /// </summary>
        public static List<int> GetUnactionedTradeTypeList()
        {
            return new List<int>()
            {
                (int)PortalRequestType.TradeContractItem,
                (int)PortalRequestType.TradeContract,
                (int)PortalRequestType.NewTradeContractItem,
                (int)PortalRequestType.NewSuspension,
                (int)PortalRequestType.NewOneOffCollection
            };
        }

        static List<int> GetAmendmentsTypeList()
        {
            return new List<int>()
            {
                (int)PortalRequestType.TradeContractItem,
                (int)PortalRequestType.TradeContract,
            };
        }

        static List<int> GetNewTypeList()
        {
            return new List<int>()
            {
                (int)PortalRequestType.NewTradeContractItem,
                (int)PortalRequestType.NewSuspension,
                (int)PortalRequestType.NewOneOffCollection
            };
        }

        /// <summary>
        /// Any value outside the five trade types, such as PortalUsersReport, gives "".
        /// </summary>
        public static string GetPortalRequestTypeName(int requestType)
        {
            switch ((PortalRequestType)requestType)
            {
                case PortalRequestType.TradeContractItem:
                    return "Trade Contract Item";
                case PortalRequestType.TradeContract:
                    return "Trade Contract";
                case PortalRequestType.NewTradeContractItem:
                    return "New Trade Contract Item";
                case PortalRequestType.NewSuspension:
                    return "New Suspension";
                case PortalRequestType.NewOneOffCollection:
                    return "New One Off Collection";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Returns non-deleted PortalUsersReport requests, whether completed or not.
        /// </summary>
        public static List<PortalRequest> GetPortalUsersReportRequests(ZalroniaDataContext dc)
        {
            return dc.PortalRequests.Where(pr => pr.PortalRequestType == (int)PortalRequestType.PortalUsersReport && pr.Deleted == false).ToList();
        }

        /// <summary>
        /// This row shape is shared by the request lists, and the query that builds each row
        /// decides which properties are filled.
        /// </summary>
        public class PortalRequestDisplay
        {
            public long Id { get; set; }

            public PortalRequestType PortalRequestType { get; set; }
            public string Type { get; set; }
            /// <summary>
            /// Holds Created as day/month/year text. The format string starts with a space, so the
            /// text does too.
            /// </summary>
            public string Date { get; set; }

            public DateTime? CompletedDate { get; set; }
            public string CompletedBy { get; set; }

            public bool Status { get; set; }

            /// <summary>
            /// Derived from Status alone. The pending lists never set Status, so their rows read
            /// "Declined".
            /// </summary>
            public string StatusText
            {
                get { return Status ? "Accepted" : "Declined"; }
            }

            public string User { get; set; }

            public long LookupId { get; set; }
            public string Values { get; set; }

            public string Text { get; set; }

            public string Link { get; set; }
        }
    }
}
