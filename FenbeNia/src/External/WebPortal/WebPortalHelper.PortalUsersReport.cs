/*
 * Builds a report of web portal users from stored portal request records. Rows are filtered by a
 * last-activity date range and an optional account code, each request expands into one row per
 * linked account, and the rows are sorted. Rows get their user type label from the request or,
 * when it has none, from GetPortalUserType. The other helpers do four jobs: build a portal SOAP
 * client from a setting, queue time slots and lookups for the website through CreateHeaderSection
 * and SaveToQue, and flag an account for web initialisation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.Core;
using Zalronia.Core.External;
using Zalronia.DataBase;
using FenbeNia.ZalroniaWebPortalService;
using DataType = Zalronia.Core.External.DataType;
using RenbeTix;
using ZalroniaStoreDatabase;
using LanbeZo;
using System.ServiceModel;
using System.Net.Http;

namespace FenbeNia.External.WebPortal
{
    public partial class WebPortalHelper : ExternalBase
    {



        /// <summary>
        /// Both dates are optional strings; a blank or unparsable one is treated as having no bound
        /// on that side. The account code narrows rows to one account, and an unknown code behaves
        /// like no code.
        /// </summary>
        public static List<PortalUsersReportOut> GetPortalUsers(string _fromDate, string _toDate, string _accountCode, ZalroniaDataContext dc)
        {

            var portalUsers = new List<PortalUsersReportOut>();
            var reqs = WebPortalRequestHelper.GetPortalUsersReportRequests(dc);
            DateTime? fromDate = _fromDate.ToNullDateTime();
            DateTime? toDate = _toDate.ToNullDateTime();
            // Moves the end bound to midnight of the following day so that activity at any time on
            // the end day passes the strict "lastactivity < toDate" test below.
            if (toDate.HasValue)
                toDate = toDate.Value.AddDays(1);
            // A null account means no account filter. It also lets requests with no account ids
            // through as standard users.
            var account = AccountHelper.GetAccountFromAccountNo(_accountCode, dc);

            if (reqs != null)
            {
                foreach (var req in reqs)
                {
                    var values = WebPortalRequestHelper.GetValueList(req.Values);
                    if (values.Any())
                    {
                        //check if date filtered
                        DateTime? lastactivity = WebPortalRequestHelper.GetValueFromList(values, "lastactivity").ToNullDateTime();
                        DateTime? created = WebPortalRequestHelper.GetValueFromList(values, "created").ToNullDateTime();
                        // Lifted comparisons against a null lastactivity are false, so a request
                        // with no activity value is dropped whenever either bound is set and kept
                        // only when neither is.
                        if ((!fromDate.HasValue || lastactivity > fromDate) && (!toDate.HasValue || lastactivity < toDate))
                        {
                            var accountids = WebPortalRequestHelper.GetValueFromList(values, "accountids");

                            //request has a list of account ids - add on an account row for each result
                            if (!string.IsNullOrWhiteSpace(accountids))
                            {
                                // Each comma-separated id yields its own row with the same user
                                // details. For example, "5,7" can give two rows, one per account
                                // that passes the checks below.
                                foreach (var accountid in accountids.Split(','))
                                {
                                    var portaluser = new PortalUsersReportOut();
                                    portaluser.Username = WebPortalRequestHelper.GetValueFromList(values, "username");
                                    portaluser.CreatedDate = created.HasValue ? created.Value.ToShortDateString() : "";
                                    // Convert.ToString on a null DateTime? gives an empty string.
                                    // Otherwise the value is formatted with the current culture,
                                    // including the time.
                                    portaluser.LastActiveDate = Convert.ToString(lastactivity);

                                    string usertype = WebPortalRequestHelper.GetValueFromList(values, "usertype");
                                    if (string.IsNullOrEmpty(usertype))
                                    {
                                        // Without a usertype value in the request, the type comes
                                        // from the non-deleted WebPortalUsers row with this
                                        // username.
                                        portaluser.Type = GetPortalUserType(portaluser.Username, dc);
                                    } else
                                    {
                                        portaluser.Type = usertype;
                                    }


                                    string converted = WebPortalRequestHelper.GetValueFromList(values, "converted");
                                    if (!string.IsNullOrEmpty(converted))
                                        portaluser.ConvertedFromCashPortal = Convert.ToBoolean(converted);

                                    int? id = accountid.ToNullInt32();
                                    // Entries that are not integers, or are zero, are skipped.
                                    // When an account code was given, ids other than that
                                    // account's are skipped too. Ids with no matching account add
                                    // no row.
                                    if (id.HasValue && id != 0 && (account == null || id == account.Id))
                                    {
                                        var itemaccount = AccountHelper.GetAccountFromAccountId(id.Value, dc);
                                        if (itemaccount != null)
                                        {
                                            portaluser.AccountCode = itemaccount.AccountNo;
                                            portaluser.AccountName = itemaccount.Name;
                                            portalUsers.Add(portaluser);
                                        }

                                    }
                                }
                            } else
                            {
                                //no assigned accounts - assume standard user - include if no account search code
                                if (account == null)
                                {
                                    // Same field filling as the account branch, but AccountCode
                                    // and AccountName stay null.
                                    var portaluser = new PortalUsersReportOut();
                                    portaluser.Username = WebPortalRequestHelper.GetValueFromList(values, "username");
                                    portaluser.CreatedDate = created.HasValue ? created.Value.ToShortDateString() : "";
                                    portaluser.LastActiveDate = Convert.ToString(lastactivity);

                                    string usertype = WebPortalRequestHelper.GetValueFromList(values, "usertype");
                                    if (string.IsNullOrEmpty(usertype))
                                    {
                                        portaluser.Type = GetPortalUserType(portaluser.Username, dc);
                                    }
                                    else
                                    {
                                        portaluser.Type = usertype;
                                    }


                                    string converted = WebPortalRequestHelper.GetValueFromList(values, "converted");
                                    if (!string.IsNullOrEmpty(converted))
                                        portaluser.ConvertedFromCashPortal = Convert.ToBoolean(converted);


                                    portalUsers.Add(portaluser);
                                }
                            }
                        }
                    }
                }
            }
            // The default string comparer puts null before any string, so rows without an account
            // come first, followed by rows ordered by code, then name, then username.
            var portalUsersOrdered = portalUsers.OrderBy(r => r.AccountCode).ThenBy(r => r.AccountName).ThenBy(r => r.Username).ToList();

            return portalUsersOrdered;
        }

        public static string GetPortalUserType(string username, ZalroniaDataContext dc)
        {
            // FirstOrDefault yields null when no non-deleted user has this name. If several match,
            // only the first type read is used.
            int? linkedType = dc.WebPortalUsers.Where(x => x.Deleted == false && x.Username == username).Select(x => x.Type).FirstOrDefault();

            string usertype = "";
            // Only types 2, 3 and 4 get their own labels. Null and every other value fall through
            // to "Standard".
            switch (linkedType)
            {
                case 2:
                    usertype = "Site";
                    break;
                case 3:
                    usertype = "Area";
                    break;
                case 4:
                    usertype = "Supplier";
                    break;
                default:
                    usertype = "Standard";
                    break;
            }

            return usertype;
        }


        /// <summary>
        /// Returns null when the portal URL setting is blank, after logging the error both ways.
        /// Callers must check for null before using the client.
        /// </summary>
        public static PortalServiceSoapClient GetPortalServiceSoapClient(ZalroniaDataContext dc)
        {

            string url = SettingsHelper.LoadSetting("extappserviceclientwebsiteurl", dc);
            if (!string.IsNullOrWhiteSpace(url))
            {
                PortalServiceSoapClient portalservice;
                portalservice = new PortalServiceSoapClient();
                // Replaces the endpoint address from the constructor with the address held in
                // settings.
                portalservice.Endpoint.Address = new EndpointAddress(url);
                return portalservice;
            }
            else
            {
                string msg = "Failed to connect to Portal - Portal Url is missing";
                LogHelper.Log(LogAction.Error, msg, null, null, "", LogType.System, dc);
                LogHelper.LogErrorTo4Net(msg);
            }
            return null;
        }



        //send timeslots to portal as these need to be setup as part of user creation
        public static void SendTimeSlots(string wscreatedby, ZalroniaDataContext dc)
        {
            // Every time slot is queued, deleted ones included. The deleted flag goes with each
            // slot, and each slot becomes a separate queue entry keyed by its id.
            var timeSlots = dc.TimeSlots.Select(a => a);
            foreach (var timeSlot in timeSlots)
            {
                var exchangeLine = CreateHeaderSection(timeSlot.Id, "timeslot", DataType.Normal);
                exchangeLine.Items.Add(new ExchangeRecordItem { Name = "wid", Value = timeSlot.Id.ToString() });
                exchangeLine.Items.Add(new ExchangeRecordItem { Name = "code", Value = timeSlot.SlotCode });
                exchangeLine.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = GetString(timeSlot.Deleted) });

                SaveToQue(TargetType.Website, exchangeLine, timeSlot.Id.ToString(), wscreatedby, dc);
            }
        }

        /// <summary>
        /// Expects an account with this id to exist. The flag is written at once through
        /// SubmitChanges, along with any other pending changes on the same context.
        /// </summary>
        public static void MarkAccountForWebInit(int AccountId, ZalroniaDataContext dc)
        {
            var account = dc.Accounts.Where(a => a.Id == AccountId).FirstOrDefault();
            account.WebAccountInit = 1;
            dc.SubmitChanges();
        }


        public static void SyncLookups(List<string> list, string wscreatedby, ZalroniaDataContext dc)
        {

            // A null list queues nothing. An empty list still queues a lookups header with no
            // items.
            if (list != null)
            {
                var exchangeLine = CreateHeaderSection(0, "lookups", DataType.Normal);
                foreach (string item in list)
                {
                    // Each entry is lowercased and used as both name and value, so entries that
                    // differ only in case produce repeated items.
                    exchangeLine.Items.Add(new ExchangeRecordItem { Name = item.ToLower(), Value = item.ToLower() });
                }
                SaveToQue(TargetType.Website, exchangeLine, "lookups", wscreatedby, dc);
            }
        }

        /// <summary>
        /// Row shape returned by GetPortalUsers. Dates are already formatted as text, so callers
        /// cannot sort on them as dates.
        /// </summary>
        public class PortalUsersReportOut
        {
            public string AccountCode { get; set; }
            public string AccountName { get; set; }
            public string Username { get; set; }
            public string CreatedDate { get; set; }
            public string LastActiveDate { get; set; }
            public string Type { get; set; }
            /// <summary>
            /// Null when the request carried no converted value.
            /// </summary>
            public bool? ConvertedFromCashPortal { get; set; }

        }
    }
}
