/*
 * Manages per-user notifications in the Notifications table: creating them, listing the due and
 * unconfirmed ones for a user and device, confirming, resetting, copying and soft-deleting them,
 * with edits and deletes recorded through LoggedDataHelper. Creation goes through Add and
 * AddWebsiteNotification into AddNotificationRecord, which lowercases the target user and submits
 * each row at once; AddNotification instead routes by target device and hands Mobile to
 * ExternalNotificationHelper. A per-user snooze kept in the ASP.NET cache makes Get return nothing
 * until it expires. Settings read through SettingsHelper switch notifications on and name who
 * receives the mobile feedback, no-one-on-site and additional collection messages, whose HTML
 * bodies are built from HTML-encoded job data. The NotificationUsers table holds a per-user
 * Enabled flag that SetNotificationForUser reads and that UpdateNotificationUsers and FillNewUsers
 * maintain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.Core;
using Zalronia.DataBase;
using FenbeNia.External;
using FenbeNia.Messaging;
using FenbeNia.Messaging.Shared;
using Filter = FenbeNia.Messaging.Shared.RemoteNotice.Filter;
using Core = Zalronia.Core;

namespace FenbeNia 
{
    /// <summary>
    /// Static helpers only. Every database method works on the caller's ZalroniaDataContext and
    /// most of them submit their changes before returning, so callers don't need a separate
    /// SubmitChanges.
    /// </summary>
    public class NotificationHelper
    {

        public static void AddWebsiteNotification(WebsiteNotification webNotificationDetails, ZalroniaDataContext dc)
        {
            // Each target user gets its own Website record. Null or empty entries are skipped, and
            // so is any user named in the "notifyexcludeusers" setting.
            foreach (var user in webNotificationDetails.TargetUsers)
            {
                if (!string.IsNullOrEmpty(user))
                {
                    var users = new List<string>();
                    // The exclusion setting is loaded again for every non-empty target user, so a
                    // change to it applies to the next entry in the same list.
                    var notifyexcludeusers = SettingsHelper.LoadSetting("notifyexcludeusers", dc);

                    if (!string.IsNullOrEmpty(notifyexcludeusers))
                    {
                        // The setting is normalised before splitting. For example, "Bob, Ann"
                        // becomes ["bob","ann"], so a target of "ANN" matches and gets no record.
                        // When the setting is empty the list stays empty and nobody is excluded.
                        users = notifyexcludeusers.ToLower().Replace(" ", "").Split(',').ToList();
                    }

                    if (!users.Contains(user.ToLower()))
                    {
                        // The sender in webNotificationDetails.User is stored as CreatedBy. The
                        // target user is lowercased inside AddNotificationRecord, which submits
                        // the row right away.
                        AddNotificationRecord(webNotificationDetails.Type, webNotificationDetails.LookupId, webNotificationDetails.NotifyDateTime, webNotificationDetails.Title, webNotificationDetails.Description, user, webNotificationDetails.User, NotificationTargetDevice.Website, dc);
                    }
                }
            }
        }

        public static bool SetNotificationPanelVisibility(bool enabled, bool userEnabled, bool isAuthenticated, ZalroniaDataContext dc)
        {
            // The panel shows only when all three flags are true. The data context plays no part
            // in the result.
            var show = userEnabled && isAuthenticated && enabled;
            return show;
        }

        public static List<NotificationUser> GetNotificationUsers(ZalroniaDataContext dc)
        {
            // Returns every row, deleted ones included, sorted by username. FillNewUsers uses this
            // as its result.
            return dc.NotificationUsers.OrderBy(a => a.Username).ToList();
        }



        public static bool SetNotificationForUser(string userName, ZalroniaDataContext dc)
        {
            // While there is no undeleted NotificationUsers row, notifications count as on for
            // everybody, so a new install works before any user is set up.
            var anyUsersEnabled = dc.NotificationUsers.Any(a => a.Deleted == false);
            if (!anyUsersEnabled)
            {
                return true;
            }
            // The username match ignores case. Once any user is configured, a user with no
            // undeleted row gets false, because FirstOrDefault over a bool gives the default
            // value.
            return dc.NotificationUsers.Where(a => a.Deleted == false && a.Username.ToLower() == userName.ToLower()).Select(a => a.Enabled).FirstOrDefault();
        }

        public static void AddNotification(NotificationTargetDevice[] targetDevices, WebsiteNotification webNotificationDetails, MobileNotification mobileNotificationDetails, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // A device listed twice is handled twice and creates duplicate notifications. Device
            // values outside Website and Mobile are ignored.
            foreach (NotificationTargetDevice setting in targetDevices)
            {
                switch (setting)
                {
                    case NotificationTargetDevice.Website:
                        AddWebsiteNotification(webNotificationDetails, dc);
                        break;
                    case NotificationTargetDevice.Mobile:
                        // The mobile path uses only mobileNotificationDetails and the message
                        // context. webNotificationDetails can be null when Website is not among
                        // the target devices.
                        ExternalNotificationHelper.AddMobileNotification(mobileNotificationDetails, dc, mc);
                        break;

                    default:
                        break;
                }
            }
        }

        public static void Add(NotificationType type, string lookupId, DateTime? notifyDateTime, string title, string description, List<string> targetUsers, string user, ZalroniaDataContext dc)
        {
            // A null list adds nothing. Each entry goes through the single-user overload, so it is
            // subject to the same exclusion and empty-name checks.
            if (targetUsers != null)
            {
                foreach (var targetUser in targetUsers)
                {
                    Add(type, lookupId, notifyDateTime, title, description, targetUser, user, dc);
                }
            }
        }

        /// <summary>
        /// Turns a separated list into the pipe-joined form, for example "a,b,c" with ',' becomes
        /// "a|b|c". A single value, an empty string or null comes back unchanged.
        /// </summary>
        public static string FormatMobileNotificationFilterValue(string value, char separator) 
        {
            if (!string.IsNullOrEmpty(value))
            {
                var values = value.Split(separator);
                if (values.Count() > 1)
                {
                    return string.Join("|", values);
                }
            }
            return value;
        }


        public static void Add(NotificationType type, string lookupId, DateTime? notifyDateTime, string title, string description, string targetUser, string user, ZalroniaDataContext dc)
        {
            // Wraps one target user in a one-item list so the exclusion setting applies here too.
            // The records are always Website-device records.
            AddWebsiteNotification(new WebsiteNotification()
            {
                Type = type,
                LookupId = lookupId,
                NotifyDateTime = notifyDateTime,
                Title = title,
                Description = description,
                TargetUsers = new List<string>() { targetUser },
                User = user
            }, dc);
        }

        /// <summary>
        /// Shortcut that fixes the device to Website and drops the returned entity.
        /// </summary>
        public static void AddNotificationRecord(NotificationType type, string lookupId, DateTime? notifyDateTime, string title, string description, string targetUser, string user, ZalroniaDataContext dc)
        {
            AddNotificationRecord(type, lookupId, notifyDateTime, title, description, targetUser, user, NotificationTargetDevice.Website, dc);
        }

        public static Notification AddNotificationRecord(NotificationType type, string lookupId, DateTime? notifyDateTime, string title, string description, string targetUser, string user, NotificationTargetDevice targetDevice, ZalroniaDataContext dc)
        {
            // Created and Guid are set here. ConfirmedDateTime and Deleted keep the entity's
            // defaults, which is how Get and the confirm methods see a new notification as
            // unconfirmed and live.
            var notification = new Notification
            {
                Created = DateTime.Now,
                CreatedBy = user,
                Type = (int)type,
                LookupId = lookupId,
                NotifyTitle = title,
                NotifyDescription = description,
                NotifyDateTime = notifyDateTime,
                TargetUser = string.IsNullOrEmpty(targetUser) ? "" : targetUser.ToLower(),
                TargetDevice = (int)targetDevice,
                Guid = Guid.NewGuid()
            };

            dc.Notifications.InsertOnSubmit(notification);
            // Submitting at once gives the returned entity its database Id. Callers that attach
            // NotificationParams can rely on that Id.
            dc.SubmitChanges();
            return notification;
        }

        public static void Delete(long id, string user, ZalroniaDataContext dc)
        {
            // Matches only a live row with that id. An unknown or already deleted id does nothing
            // and logs nothing.
            var item = dc.Notifications.Where(a => a.Deleted == false && a.Id == id).FirstOrDefault();

            if (item != null)
            {
                item.LastModified = DateTime.Now;
                item.LastModifiedBy = user;
                // This is a soft delete. The row and its params are flagged with the same user and
                // time and saved in one SubmitChanges, so Get stops returning the notification.
                item.Deleted = true;

                foreach (NotificationParam param in item.NotificationParams)
                {
                    param.LastModified = DateTime.Now;
                    param.LastModifiedBy = user;
                    param.Deleted = true;
                }
                dc.SubmitChanges();

                // The log entry is written only after the delete has been saved, and it uses the
                // notification id as its reference.
                LoggedDataHelper.Log(LogAction.Delete, string.Format("Notification {0} deleted by {1}", item.Id, user), null, null, item.Id.ToString(), LogType.Notification, user, dc, true);
            }
        }

        public static void Snooze(int minutes, string user, ZalroniaDataContext dc)
        {
            // An active snooze is left alone. Calling Snooze again while snoozing does not extend
            // or shorten the current expiry and writes no log entry.
            if (!IsUserSnoozing(user))
            {
                string cacheKey = "NotificationSnooze" + user;
                // Absolute expiry: for example, minutes = 30 hides notifications until 30 minutes
                // from now, then the cache drops the key. This needs a live HttpContext, so it
                // only works inside a web request. The cache lives in one process, so a snooze is
                // lost on restart.
                System.Web.HttpContext.Current.Cache.Insert(cacheKey, cacheKey, null, DateTime.Now.AddMinutes(minutes), System.Web.Caching.Cache.NoSlidingExpiration);
                LoggedDataHelper.Log(LogAction.Edit, string.Format("Notification snooze activated for '{0}', minutes: {1}", user, minutes), null, null, user, LogType.Notification, user, dc, true);
            }
        }

        public static bool IsUserSnoozing(string user)
        {
            string cacheKey = "NotificationSnooze" + user;
            // Any cached object under the key counts as a snooze. Each positive check also writes
            // a log event, so Get logs once per call while a user is snoozing.
            var cacheItem = System.Web.HttpContext.Current.Cache.Get(cacheKey);
            if (cacheItem != null)
            {
                LogHelper.LogEventTo4Net("Notifications for " + user + " are snoozeled");
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Ends a snooze early by removing the cache key. It does nothing if the user is not
        /// snoozing, and it writes no log entry.
        /// </summary>
        public static void CancelUserSnoozing(string user)
        {
            string cacheKey = "NotificationSnooze" + user;
            var cacheItem = System.Web.HttpContext.Current.Cache.Get(cacheKey);
            if (cacheItem != null)
            {
                System.Web.HttpContext.Current.Cache.Remove(cacheKey);
            }
        }

        public static void Reset(long id, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {

            // Only live notifications can be reset. A deleted or unknown id does nothing.
            var item = dc.Notifications.Where(a => a.Deleted == false && a.Id == id).FirstOrDefault();

            if (item != null)
            {
                item.LastModified = DateTime.Now;
                item.LastModifiedBy = user;

                // The previous confirmation time is captured before it is cleared so it can go
                // into the log. For an unconfirmed item this is an empty string.
                var oldConfirm = item.ConfirmedDateTime.ToString();

                // Clearing ConfirmedDateTime makes the notification unconfirmed again, so Get
                // returns it once more when it is due.
                item.ConfirmedDateTime = null;
                dc.SubmitChanges();

                LoggedDataHelper.Log(LogAction.Edit, string.Format("Notification {0} reset by {1} on {2}, previous value: {3}", item.Id, user, DateTime.Now, oldConfirm), null, null, item.Id.ToString(), LogType.Notification, user, dc, true);

                // Mobile notifications are also pushed again at once, rebuilt from the stored
                // params. Website ones simply reappear in the next Get.
                if (item.TargetDevice == (int)NotificationTargetDevice.Mobile)
                {
                    #region send mobile notification

                    var filters = new List<Filter>();
                    // Every stored param except the two reserved keys becomes a filter with its
                    // stored key, function and value unchanged.
                    foreach (NotificationParam p in item.NotificationParams.Where(p => p.Key != "Icon Ordinal" && p.Key != "Target Device"))
                    {
                        filters.Add(new Filter
                        {
                            Attribute = p.Key,
                            Function = p.Function,
                            Values = p.Value
                        });
                    }

                    // The two reserved params carry the icon and the device list rather than
                    // filters. When either is missing, the code falls back to UNKNOWN for the icon
                    // or an empty string for the devices.
                    var iconParam = item.NotificationParams.FirstOrDefault(p => p.Key == "Icon Ordinal");

                    var targetDeviceParam = item.NotificationParams.FirstOrDefault(p => p.Key == "Target Device");


                    var notification = item;
                    ExternalNotificationHelper.SendMobileNotification(notification,
                        new MobileNotification
                        {
                            User = item.CreatedBy,
                            Title = item.NotifyTitle,
                            Message = item.NotifyDescription,
                            NotificationIcon = iconParam != null ? (Core.MobileNotifications.MobileNotificationIconType)Enum.Parse(typeof(Core.MobileNotifications.MobileNotificationIconType), iconParam.Value) : Core.MobileNotifications.MobileNotificationIconType.UNKNOWN,
                            Filters = filters,
                            TargetDevices = targetDeviceParam != null ? targetDeviceParam.Value : "",
                        }, dc, mc);

                    #endregion
                }
            }


        }
        /// <summary>
        /// When the table has any row at all, this only updates existing rows, matched by exact
        /// username, and saves after each one. Every username passed in must already have a row,
        /// because the lookup result is used without a null check. An empty table gets the whole
        /// list inserted in one submit.
        /// </summary>
        public static void UpdateNotificationUsers(List<NotificationUser> notificationUsers, ZalroniaDataContext dc)
        {
            if (dc.NotificationUsers.Any())
            {
                foreach (var user in notificationUsers)
                {
                    var notificationUser = dc.NotificationUsers.Where(n => n.Username == user.Username).FirstOrDefault();

                    notificationUser.Enabled = user.Enabled;
                    notificationUser.LastModified = DateTime.Now;
                    dc.SubmitChanges();
                }
            }
            else
            {
                dc.NotificationUsers.InsertAllOnSubmit(notificationUsers);
                dc.SubmitChanges();

            }

        }

        public static List<NotificationUser> FillNewUsers(List<string> membershipUsers, string usernamelog, ZalroniaDataContext dc)
        {
            NotificationUser notificationUser;
            // Every membership user ends up with a live row. A missing user is added disabled, so
            // nobody starts receiving notifications just by being filled in.
            foreach (var user in membershipUsers)
            {
                notificationUser = dc.NotificationUsers.FirstOrDefault(a => a.Username == user);
                if (notificationUser == null)
                {
                    dc.NotificationUsers.InsertOnSubmit(new NotificationUser()
                    {
                        Created = DateTime.Now,
                        CreatedBy = usernamelog,
                        Username = user,
                        Enabled = false,
                    });
                }
                else
                {
                    // A soft-deleted user is restored with its earlier Enabled value kept.
                    // Existing live rows are not touched.
                    if (notificationUser.Deleted)
                    {
                        notificationUser.Deleted=false;
                        notificationUser.LastModified=DateTime.Now;
                        notificationUser.LastModifiedBy=usernamelog;
                        dc.SubmitChanges();


                    }
                }



            }
            
            // Saves the inserts queued above. It then returns the full table ordered by username,
            // including rows for users not in membershipUsers.
            dc.SubmitChanges();
            var notificationUsers = GetNotificationUsers(dc);
            return notificationUsers;

        }

        /// <summary>
        /// Gives the caller a personal copy of a live notification. Title, description, due time,
        /// type and lookup id are copied. Confirmation, device, Guid and params are not copied.
        /// </summary>
        public static void CopyAndView(long id, string user, ZalroniaDataContext dc)
        {
            var item = dc.Notifications.Where(a => a.Deleted == false && a.Id == id).FirstOrDefault();

            if (item != null)
            {
                var copyNotification = new Notification();
                copyNotification.Type = item.Type;
                // The user name is stored as given, not lowercased. Get compares both sides in
                // lowercase so it still finds the copy, but the exact-match delete and confirm-all
                // queries may not.
                copyNotification.TargetUser = user;
                copyNotification.NotifyTitle = item.NotifyTitle;
                copyNotification.NotifyDescription = item.NotifyDescription;
                copyNotification.NotifyDateTime = item.NotifyDateTime;
                copyNotification.LookupId = item.LookupId;
                copyNotification.Created = DateTime.Now;
                // The "CopyView " prefix marks the copy's creator. The source notification itself
                // is not changed, and the log entry refers to the source id.
                copyNotification.CreatedBy = "CopyView " + user;

                dc.Notifications.InsertOnSubmit(copyNotification);
                dc.SubmitChanges();

                LoggedDataHelper.Log(LogAction.Edit, string.Format("Notification {0} Copy View by {1} on {2}", item.Id, user, DateTime.Now), null, null, item.Id.ToString(), LogType.Notification, user, dc, true);
            }
        }

        public static void Delete(NotificationType type, string lookupId, string user, ZalroniaDataContext dc)
        {
            // Removes a notification by what it is about rather than by id. Only the first live
            // match of the type and lookup id is deleted, so duplicates for the same lookup stay.
            var item = dc.Notifications.Where(a => a.Deleted == false && a.Type == (int)type && a.LookupId == lookupId).FirstOrDefault();

            if (item != null)
            {
                item.LastModified = DateTime.Now;
                item.LastModifiedBy = user;
                item.Deleted = true;

                foreach (NotificationParam param in item.NotificationParams)
                {
                    param.LastModified = DateTime.Now;
                    param.LastModifiedBy = user;
                    param.Deleted = true;
                }
                dc.SubmitChanges();

                LoggedDataHelper.Log(LogAction.Delete, string.Format("Notification {0} deleted by {1}", item.Id, user), null, null, item.Id.ToString(), LogType.Notification, user, dc, true);
            }
        }

        public static void DeleteAllUsersNoticiations(string targetUser, string user, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(targetUser))
            {
                // The target user is lowercased to match how AddNotificationRecord stores it.
                // Confirmed notifications are kept, so only ones still waiting are removed.
                var items = dc.Notifications.Where(a => a.Deleted == false && a.TargetUser == targetUser.ToLower() && a.ConfirmedDateTime==null);

                foreach (var item in items)
                {
                    item.LastModified = DateTime.Now;
                    item.LastModifiedBy = user;
                    item.Deleted = true;

                    foreach (var param in item.NotificationParams)
                    {
                        param.LastModified = DateTime.Now;
                        param.LastModifiedBy = user;
                        param.Deleted = true;
                    }
                    // Each notification is saved and logged one at a time. If a failure stops the
                    // loop partway, the items before it stay deleted.
                    dc.SubmitChanges();

                    LoggedDataHelper.Log(LogAction.Delete, string.Format("Notification {0} deleted by {1}", item.Id, user), null, null, item.Id.ToString(), LogType.Notification, user, dc, true);
                }
            }
        }

        public static void ConfirmNoticiation(long id, string user, ZalroniaDataContext dc)
        {
            // An already confirmed notification is skipped, so the first confirmation time is
            // never overwritten. Unlike Delete, confirming writes no log entry.
            var item = dc.Notifications.Where(a => a.Deleted == false && a.Id == id && a.ConfirmedDateTime==null).FirstOrDefault();

            if (item != null)
            {
                item.LastModified = DateTime.Now;
                item.LastModifiedBy = user;
                item.ConfirmedDateTime = DateTime.Now;
                dc.SubmitChanges();
            }
        }

        public static void ConfirmAllUsersNoticiations(string targetUser, string user, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(targetUser))
            {
                // Same lowercase target-user match as the bulk delete. Every unconfirmed live
                // notification for that user gets its own timestamp and its own submit.
                var items = dc.Notifications.Where(a => a.Deleted == false && a.TargetUser == targetUser.ToLower() && a.ConfirmedDateTime == null);

                foreach (var item in items)
                {
                    item.LastModified = DateTime.Now;
                    item.LastModifiedBy = user;
                    item.ConfirmedDateTime = DateTime.Now;
                    dc.SubmitChanges();
                }
            }
        }

        /// <summary>
        /// Read-only projection returned by Get. Created is already turned into text inside the
        /// query, so callers receive it formatted.
        /// </summary>
        public class NotifcationItem
        {
            public long Id { get; set; }
            public string Title { get; set; }
            public string Description { get; set; }
            public DateTime? NotifyDateTime { get; set; }
            public string Created { get; set; }
            public string CreatedBy { get; set; }

        }

        public static List<NotifcationItem> Get(string targetUser, int takeCount, string user, NotificationTargetDevice targetDevice, ZalroniaDataContext dc)
        {
            // The snooze check uses the target user, not the caller. A snoozing or empty target
            // user gets an empty list, never null.
            if (!IsUserSnoozing(targetUser))
            {
                if (!string.IsNullOrEmpty(targetUser))
                {
                    // DateTime.Now is passed in as the cut-off, so notifications scheduled for
                    // later stay hidden until a later call.
                    var items = GetNotificationsCompiled(dc, targetUser, targetDevice, takeCount, DateTime.Now).ToList();

                    return items;
                }
            }
            return new List<NotifcationItem>();
        }

        /// <summary>
        /// Compiled once and reused on every call. The filter takes live, unconfirmed rows for the
        /// device whose target user matches ignoring case and which are due or have no due time.
        /// They are ordered by due time and then Id so the order is stable, and limited to
        /// takeCount rows.
        /// </summary>
        private static readonly Func<ZalroniaDataContext, string, NotificationTargetDevice, int, DateTime, IEnumerable<NotifcationItem>> GetNotificationsCompiled = System.Data.Linq.CompiledQuery.Compile(
                (ZalroniaDataContext dc, string targetUser, NotificationTargetDevice targetDevice, int takeCount, DateTime dateTime) =>
                dc.Notifications.Where(a => a.Deleted == false && a.TargetUser.ToLower() == targetUser.ToLower() && (a.NotifyDateTime <= dateTime || a.NotifyDateTime == null) && a.ConfirmedDateTime == null && a.TargetDevice==(int)targetDevice)
                .OrderBy(a => a.NotifyDateTime)
                .ThenBy(a => a.Id)
                .Select(a => new NotifcationItem
                {
                    Id = a.Id,
                    Title = a.NotifyTitle,
                    Description = a.NotifyDescription,
                    NotifyDateTime = a.NotifyDateTime,
                    Created = a.Created.Value.ToString(),
                    CreatedBy = a.CreatedBy
                })
                .Take(takeCount)
                .ToList());

        /// <summary>
        /// Gives display text for six notification types. Any other type, including the FeedBack,
        /// NoOneOnSite and AdditionalCollection types used in this file, returns an empty string.
        /// </summary>
        public static string ConvertType(NotificationType type)
        {
            string notification = "";

            switch (type)
            {
                case NotificationType.CrmEvent:
                    notification = "CRM Event";
                    break;
                case NotificationType.General:
                    notification = "General";
                    break;
                case NotificationType.MobileExcpetion:
                    notification = "Mobile Excpetion";
                    break;
                case NotificationType.MobileWasteDiff:
                    notification = "Mobile Waste Diff";
                    break;
                case NotificationType.Cancellation:
                    notification = "Cancelled";
                    break;
                case NotificationType.BinCollectionWeightAlert:
                    notification = "Bin Collection Weight Alert";
                    break;
            }

            return notification;
        }

        /// <summary>
        /// Flat, mostly string copy of a job, filled by the GetNoOneOnSite builders and read by the
        /// Send methods. Its Type value selects which order or contract link goes into the message.
        /// </summary>
        public class MobileFeedbackNotification
        {
            public string JobId { get; set; }
            public string TicketNo { get; set; }
            public string Type { get; set; }
            public string Date { get; set; }
            public string VehicleRegistration { get; set; }
            public string DriverName { get; set; }
            public string AccountNo { get; set; }
            public string Address { get; set; }
            public string ContactName { get; set; }
            public string ContactTel { get; set; }
            public double? FeedbackRating { get; set; }
            public string Feedback { get; set; }
            public string OrderId { get; set; }
            public string AccountId { get; set; }
            public string AddressId { get; set; }
            public DateTime MobileCompleteTime { get; set; }
        }

        /// <summary>
        /// Convert.ToString turns null into an empty string, and HtmlEncode escapes markup
        /// characters, so job text cannot change the generated HTML table.
        /// </summary>
        private static string HtmlText(object value)
        {
            return System.Web.HttpUtility.HtmlEncode(Convert.ToString(value));
        }

        public static bool SendMobileFeedbackNotification(MobileFeedbackNotification data, string user, ZalroniaDataContext dc)
        {
            bool has_notifications = false;
            // Nothing is sent unless the "nottificationsenabled" setting reads as true, with false
            // as the default when it is missing. The written-text message and the rating message
            // are decided separately, and both can be sent for one job.
            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("nottificationsenabled", dc), false))
            {
                if (!string.IsNullOrWhiteSpace(data.Feedback))
                {
                    string Link = "";
                    // The chosen link contains a format placeholder that is later joined into the
                    // format string. Here {10} becomes the encoded OrderId. An unlisted type
                    // leaves no link, so only the address link remains.
                    switch (data.Type)
                    {
                        case "Material":
                            Link = "<a href='/Modules/Material/InputScreens/MaterialInputScreen0.aspx?orderId={10}'>Order</a>";
                            break;
                        case "Skip":
                            Link = "<a href='/Modules/Skip/InputScreens/SkipInputScreen1.aspx?orderId={10}'>Order</a>";
                            break;
                        case "Trade Collection":
                            Link = "<a href='/Modules/Trade/Contracts/Contract.aspx?id={10}'>Contract</a>";
                            break;
                        case "RMC":
                            Link = "<a href='/RMC/Order/CreateUpdate/{10}'>Order</a>";
                            break;
                    }
                    string subject = "Mobile Feedback";
                    string message = string.Format("Mobile Feedback:<br/><br/><table class='genericTable'><tr><td>Ticket No</td><td>{0}</td></tr><tr><td>Job Type</td><td>{1}</td></tr><tr><td>Date</td><td>{2}</td></tr><tr><td>Vehicle</td><td>{3}</td></tr><tr><td>Driver</td><td>{4}</td></tr><tr><td>Account</td><td>{5}</td></tr><tr><td>Address</td><td>{6}</td></tr><tr><td>Contact Name</td><td>{7}</td></tr><tr><td>Contact Tel</td><td>{8}</td></tr><tr><td></td><td></td></tr><tr><td colspan=\"2\">{9}</td></tr><tr><td><br/></td><td></td></tr><tr><td colspan='2'> " + Link + " | <a href='/Customers/Addresses/AddressDetails.aspx?AddressId={11}'>Address</a></td></tr></table>", HtmlText(data.TicketNo), HtmlText(data.Type), HtmlText(data.Date), HtmlText(data.VehicleRegistration), HtmlText(data.DriverName),
                    HtmlText(data.AccountNo), HtmlText(data.Address), HtmlText(data.ContactName), HtmlText(data.ContactTel), HtmlText(data.Feedback), HtmlText(data.OrderId), HtmlText(data.AddressId));
                    // One notification per configured user. The return value becomes true as soon
                    // as one has been added.
                    var users = StringHelper.ConvertToList(SettingsHelper.LoadSetting("mobileFeedbackNotificationUsers", dc), ',');
                    foreach (var targetUser in users)
                    {
                        Add(NotificationType.FeedBack, data.JobId, null, subject, message, targetUser, user, dc);
                        has_notifications = true;
                    }
                }
                // A missing rating and a rating of exactly 0 are both ignored. Any early return
                // below still reports whether the text feedback part already sent something.
                if (data.FeedbackRating.HasValue && data.FeedbackRating.Value != 0)
                {
                    var mobileNotificationRatingUsers = SettingsHelper.LoadSetting("mobileFeedbackRatingNotificationUsers", dc);
                    if (string.IsNullOrWhiteSpace(mobileNotificationRatingUsers))
                    {
                        return has_notifications;
                    }
                    var mobileFeedbackRatings = StringHelper.ConvertToIntList(SettingsHelper.LoadSetting("mobilefeedbackrating", dc), ',');
                    if (!mobileFeedbackRatings.Any())
                    {
                        return has_notifications;
                    }
                    // Maps the rating to a step. For example, 0.5 gives Math.Round(2)+1 = 3, and
                    // 1.0 gives 5. Math.Round rounds halves to even, so 0.625 gives 2.5, which
                    // rounds to 2, for a step of 3.
                    var testFeedback = Math.Round(data.FeedbackRating.Value * 4) + 1;
                    var send = false;
                    foreach (var ratingStep in mobileFeedbackRatings)
                    {
                        // The rating message goes out only when the computed step is in the
                        // "mobilefeedbackrating" list. For example, with the list "1,2" a step of
                        // 3 sends nothing.
                        if (testFeedback == ratingStep || (testFeedback > ratingStep && testFeedback < ratingStep + 1))
                        {
                            send = true;
                        }
                        if (send)
                        {
                            break;
                        }
                    }
                    if (!send)
                    {

                        return has_notifications;

                    }

                    string Link = "";
                    // Same link choice as above, but the placeholder is {11} because the rating
                    // takes argument 9 and shifts OrderId to 11.
                    switch (data.Type)
                    {
                        case "Material":
                            Link = "<a href='/Modules/Material/InputScreens/MaterialInputScreen0.aspx?orderId={11}'>Order</a>";
                            break;
                        case "Skip":
                            Link = "<a href='/Modules/Skip/InputScreens/SkipInputScreen1.aspx?orderId={11}'>Order</a>";
                            break;
                        case "Trade Collection":
                            Link = "<a href='/Modules/Trade/Contracts/Contract.aspx?id={11}'>Contract</a>";
                            break;
                        case "RMC":
                            Link = "<a href='/RMC/Order/CreateUpdate/{11}'>Order</a>";
                            break;
                    }
                    string subject = "Mobile Feedback Rating";
                    // The rating argument is the computed step, not the raw value, and it is not
                    // HTML-encoded because it is a number.
                    string message = string.Format("Mobile Feedback Rating:<br/><br/><table class='genericTable'><tr><td>Ticket No</td><td>{0}</td></tr><tr><td>Job Type</td><td>{1}</td></tr><tr><td>Date</td><td>{2}</td></tr><tr><td>Vehicle</td><td>{3}</td></tr><tr><td>Driver</td><td>{4}</td></tr><tr><td>Account</td><td>{5}</td></tr><tr><td>Address</td><td>{6}</td></tr><tr><td>Contact Name</td><td>{7}</td></tr><tr><td>Contact Tel</td><td>{8}</td></tr><tr><td>Rating</td><td>{9}</td></tr><tr><td></td><td></td></tr><tr><td colspan=\"2\">{10}</td></tr><tr><td><br/></td><td></td></tr><tr><td colspan='2'>" + Link + " | <a href='/Customers/Addresses/AddressDetails.aspx?AddressId={12}'>Address</a></td></tr></table>", HtmlText(data.TicketNo), HtmlText(data.Type), HtmlText(data.Date), HtmlText(data.VehicleRegistration), HtmlText(data.DriverName), HtmlText(data.AccountNo), HtmlText(data.Address), HtmlText(data.ContactName), HtmlText(data.ContactTel), testFeedback.ToString(), HtmlText(data.Feedback), HtmlText(data.OrderId), HtmlText(data.AddressId));
                    var users = StringHelper.ConvertToList(mobileNotificationRatingUsers, ',');
                    foreach (var targetUser in users)
                    {
                        Add(NotificationType.FeedBackRating, data.JobId, null, subject, message, targetUser, user, dc);

                        has_notifications = true;
                    }
                }
            }
            return has_notifications;
        }
        ////////////////////////////////no one on site
        public static bool SendMobileNoOneOnSiteNotification(MobileFeedbackNotification data, string user, ZalroniaDataContext dc)
        {
            // A blank JobId sends nothing even when notifications are enabled. The recipients come
            // from "noOneOnSiteNotificationUsers".
            bool has_notifications = false;

            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("nottificationsenabled", dc), false))
            {
                if (!string.IsNullOrWhiteSpace(data.JobId))
                {
                    string Link = "";
                    // Only three job types get an order or contract link. Any other Type value,
                    // including the one set by GetNoOneOnSiteTradeJobData, leaves just the address
                    // link.
                    switch (data.Type)
                    {
                        case "Material":
                            Link = "<a href='/Modules/Material/InputScreens/MaterialInputScreen0.aspx?orderId={10}'>Order</a>";
                            break;
                        case "Skip":
                            Link = "<a href='/Modules/Skip/InputScreens/SkipInputScreen1.aspx?orderId={10}'>Order</a>";
                            break;
                        case "Trade Collection":
                            Link = "<a href='/Modules/Trade/Contracts/Contract.aspx?id={10}'>Contract</a>";
                            break;
                    }

                    string subject = "No One On Site";
                    string message = string.Format("No One On Site:<br/><br/><table class='genericTable'><tr><td>Ticket No</td><td>{0}</td></tr><tr><td>Job Type</td><td>{1}</td></tr><tr><td>Date</td><td>{2}</td></tr><tr><td>Vehicle</td><td>{3}</td></tr><tr><td>Driver</td><td>{4}</td></tr><tr><td>Account</td><td>{5}</td></tr><tr><td>Address</td><td>{6}</td></tr><tr><td>Contact Name</td><td>{7}</td></tr><tr><td>Contact Tel</td><td>{8}</td></tr><tr><td></td><td></td></tr><tr><td colspan=\"2\">{9}</td></tr><tr><td><br/></td><td></td></tr><tr><td colspan='2'> " + Link + " | <a href='/Customers/Addresses/AddressDetails.aspx?AddressId={11}'>Address</a></td></tr></table>", HtmlText(data.TicketNo), HtmlText(data.Type), HtmlText(data.Date), HtmlText(data.VehicleRegistration), HtmlText(data.DriverName),
                    HtmlText(data.AccountNo), HtmlText(data.Address), HtmlText(data.ContactName), HtmlText(data.ContactTel), HtmlText(data.Feedback), HtmlText(data.OrderId), HtmlText(data.AddressId));
                    var users = StringHelper.ConvertToList(SettingsHelper.LoadSetting("noOneOnSiteNotificationUsers", dc), ',');
                    foreach (var targetUser in users)
                    {
                        Add(NotificationType.NoOneOnSite, data.JobId, null, subject, message, targetUser, user, dc);

                        has_notifications = true;
                    }
                }
            }
            return has_notifications;
        }

        public static MobileFeedbackNotification GetNoOneOnSiteMaterialJobData(MaterialJob job)
        {
            // Schedule details take priority. The date comes from the vehicle schedule when there
            // is one, otherwise from the job. A missing driver, vehicle, account or address
            // becomes an empty string.
            var data = new MobileFeedbackNotification
            {
                Type = "Material",
                JobId = job.Id.ToString(),
                TicketNo = job.TicketNo,
                AccountId = job.MaterialOrder.Account != null ? job.MaterialOrder.Account.Id.ToString() : "",
                AccountNo = job.MaterialOrder.Account != null ? job.MaterialOrder.Account.AccountNo : "",
                AddressId = Convert.ToString(job.MaterialOrder.AddressId),
                Address = job.MaterialOrder.Address != null ? job.MaterialOrder.Address.Name + ", " + job.MaterialOrder.Address.Line1 : "",
                ContactName = job.MaterialOrder.ContactName,
                ContactTel = job.MaterialOrder.ContactTel,
                Date = Convert.ToString(job.VehicleSchedule != null ? job.VehicleSchedule.Date : job.Date),
                DriverName = job.VehicleSchedule != null && job.VehicleSchedule.Driver != null ? job.VehicleSchedule.Driver.Name : "",
                VehicleRegistration = job.VehicleSchedule != null && job.VehicleSchedule.Vehicle != null ? job.VehicleSchedule.Vehicle.Registration : "",
                OrderId = Convert.ToString(job.MaterialOrderId),
                Feedback = job.DriverFeedback,
                FeedbackRating = job.CustomerFeedbackRating,
                MobileCompleteTime = Convert.ToDateTime(job.TimeComplete),
            };
            return data;
        }
        public static MobileFeedbackNotification GetNoOneOnSiteSkipJobData(SkipJob skipJob)
        {
            // Same mapping as the material builder, reading the skip order and the skip job's own
            // OrderId.
            var data = new MobileFeedbackNotification
            {
                Type = "Skip",
                JobId = skipJob.Id.ToString(),
                TicketNo = skipJob.TicketNo,
                AccountId = skipJob.SkipOrder.Account != null ? skipJob.SkipOrder.Account.Id.ToString() : "",
                AccountNo = skipJob.SkipOrder.Account != null ? skipJob.SkipOrder.Account.AccountNo : "",
                AddressId = Convert.ToString(skipJob.SkipOrder.AddressId),
                Address = skipJob.SkipOrder.Address != null ? skipJob.SkipOrder.Address.Name + ", " + skipJob.SkipOrder.Address.Line1 : "",
                ContactName = skipJob.SkipOrder.ContactName,
                ContactTel = skipJob.SkipOrder.ContactTel,
                Date = Convert.ToString(skipJob.VehicleSchedule != null ? skipJob.VehicleSchedule.Date : skipJob.Date),
                DriverName = skipJob.VehicleSchedule != null && skipJob.VehicleSchedule.Driver != null ? skipJob.VehicleSchedule.Driver.Name : "",
                VehicleRegistration = skipJob.VehicleSchedule != null && skipJob.VehicleSchedule.Vehicle != null ? skipJob.VehicleSchedule.Vehicle.Registration : "",
                OrderId = Convert.ToString(skipJob.OrderId),
                Feedback = skipJob.DriverFeedback,
                FeedbackRating = skipJob.CustomerFeedbackRating,
                MobileCompleteTime = Convert.ToDateTime(skipJob.TimeComplete),
            };
            return data;
        }

        public static MobileFeedbackNotification GetNoOneOnSiteTradeJobData(Collection groupSummaryRecord)
        {
            var data = new MobileFeedbackNotification
            {
                Type = "Trade",
                JobId = groupSummaryRecord.Id.ToString(),
                AccountId = groupSummaryRecord.AccountId != null ? groupSummaryRecord.AccountId.ToString() : "",
                AccountNo = groupSummaryRecord.Account != null ? groupSummaryRecord.Account.AccountNo : "",
                AddressId = Convert.ToString(groupSummaryRecord.AddressId),
                Address = groupSummaryRecord.Address != null ? groupSummaryRecord.Address.Name + ", " + groupSummaryRecord.Address.Line1 : "",
                ContactName = groupSummaryRecord.Account != null ? groupSummaryRecord.Account.Contacts != null && groupSummaryRecord.Account.Contacts.Count > 0 ? string.Format("{0} {1}", groupSummaryRecord.Account.Contacts[0].FirstName, groupSummaryRecord.Account.Contacts[0].Surname) : "" : "",
                ContactTel = groupSummaryRecord.Account != null ? groupSummaryRecord.Account.Contacts != null && groupSummaryRecord.Account.Contacts.Count > 0 ? groupSummaryRecord.Account.Contacts[0].OfficeTel : "" : "",
                Date = Convert.ToString(groupSummaryRecord.MobileTimeComplete != null ? groupSummaryRecord.MobileTimeComplete : DateTime.Today),
                DriverName = groupSummaryRecord.Driver != null ? groupSummaryRecord.Driver.Name : "",
                VehicleRegistration = groupSummaryRecord.Vehicle != null ? groupSummaryRecord.Vehicle.Registration : "",
                OrderId = groupSummaryRecord.Order != null ? groupSummaryRecord.Order.ToString() : "",
                Feedback = groupSummaryRecord.MobileDriverFeedback,
                MobileCompleteTime = Convert.ToDateTime(groupSummaryRecord.MobileTimeComplete),
            };
            return data;
        }
        ////////////////////////////////no one on site

        public class AdditionalCollectionNotification
        {
            /// <summary>
            /// Extra collections recorded beyond the scheduled count. The message shows the
            /// scheduled count and the scheduled count plus this value as the actual count.
            /// </summary>
            public int CollectionCount { get; set; }
            public int OriginalCollectionCount { get; set; }
            public Collection Collection { get; set; }
        }
        public static bool SendAdditionalCollectionNotification(AdditionalCollectionNotification data, string user, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcStore)
        {
            bool has_notifications = false;


            // The count condition holds only when CollectionCount is positive. For example, 2
            // scheduled with 1 extra gives 3 > 2, so it sends, while 0 extra gives 2 > 2, which is
            // false.
            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("nottificationsenabled", dc), false) && data.Collection != null &&
            (data.CollectionCount + data.OriginalCollectionCount) > data.OriginalCollectionCount)
            {

                var users = StringHelper.ConvertToList(SettingsHelper.LoadSetting("tradeAdditionalCollectionUsers", dc), ',');

                if (users.Count > 0)
                {
                    // The contract item supplies the contact, the phone and the contract id for
                    // the link. Without one those cells and the link id are empty.
                    var contractItem = CollectionHelper.GetTradeContractItem(data.Collection.Id, dc);
                    string subject = "Additional Collections";
                    string message =
                        string.Format("<br/><table class='genericTable'><tr><td>Ticket No</td><td>{0}</td></tr><tr><td>Scheduled</td><td>{1}</td></tr><tr><td>Actual</td><td>{2}</td></tr><tr><td>Round</td><td>{3}</td></tr><tr><td>Date</td><td>{4}</td></tr><tr><td>Vehicle</td><td>{5}</td></tr><tr><td>Driver</td><td>{6}</td></tr><tr><td>Account</td><td>{7}</td></tr><tr><td>Address</td><td>{8}</td></tr><tr><td>Contact Name</td><td>{9}</td></tr><tr><td>Contact Tel</td><td>{10}</td></tr><tr><td><br/></td><td></td></tr><tr><td colspan='2'><a href='/Modules/Trade/Contracts/Contract.aspx?id={11}'>Contract</a> | <a href='/Customers/Addresses/AddressDetails.aspx?AddressId={12}'>Address</a></td></tr></table>",
                        data.Collection.Id,
                        data.OriginalCollectionCount,
                        data.CollectionCount + data.OriginalCollectionCount,
                        HtmlText(data.Collection.Round != null ? data.Collection.Round.Description : ""),
                        HtmlText(data.Collection.Timestamp),
                        HtmlText(data.Collection.Round != null && data.Collection.Round.Vehicle != null ? data.Collection.Round.Vehicle.Registration : ""),
                        HtmlText(data.Collection.Round != null && data.Collection.Round.Driver != null ? data.Collection.Round.Driver.Name : ""),
                        HtmlText(data.Collection.Account != null ? data.Collection.Account.AccountNo : ""),
                        HtmlText(data.Collection.Address != null ? data.Collection.Address.AddressNo : ""),
                        HtmlText(contractItem != null && contractItem.TradeContract != null ? contractItem.TradeContract.Contact : ""),
                        HtmlText(contractItem != null && contractItem.TradeContract != null ? contractItem.TradeContract.Telephone : ""),
                        contractItem != null && contractItem.TradeContract != null ? contractItem.TradeContract.Id.ToString() : "",
                        data.Collection.AddressId
                        );

                    foreach (var targetUser in users)
                    {
                        Add(NotificationType.AdditionalCollection, data.Collection.Id.ToString(), null, subject, message, targetUser, user, dc);

                    }
                    // Success is reported once at least one recipient is configured, whatever each
                    // Add did with the exclusion setting.
                    has_notifications = true;

                    if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("noticecreateadditionalcollectioncase", dc), false))
                    {
                        // A CRM case can also be opened, controlled by a setting that defaults to
                        // false. It carries the same message wrapped in a div and all recipients
                        // joined by commas.
                        FenbeNia.CRM.Cases.CaseHelper.CreateNotificationCase(NotificationType.AdditionalCollection, data.Collection.Id.ToString(), DateTime.Now, subject, string.Format("<div id='divNotification'>{0}</div>", message), string.Join(",", users), user, dc, dcStore);
                    }

                }
            }
            return has_notifications;
        }



        public static string GetOrdinalForNotificationType(Zalronia.Core.MobileNotifications.MobileNotificationIconType notificationType)
        {
            // Stores the icon as its numeric value in text, for example an enum value of 3 gives
            // "3". Reset turns this text back into the enum with Enum.Parse.
            return ((int)notificationType).ToString();
        }

        public static Filter NewFilter(Core.MobileNotifications.MobileNotificationFilterAttribute filterAttribute, Core.MobileNotifications.MobileNotificationAttributeFunction filterFunction, string filterValue)
        {
            // The filter stores the string values of the enums, so saved filters can be compared
            // as text and read back by GetFilterFunctionForDisplay.
            return new Filter()
            {
                Attribute = filterAttribute.GetStringValue(),
                Function = filterFunction.GetStringValue(),
                Values = filterValue
            };
        }

        public static string GetFilterFunctionForDisplay(string _function)
        {
            try
            {
                // Converts the stored string back to the enum. Any exception while parsing or
                // mapping is swallowed, and the method then returns an empty string.
                Core.MobileNotifications.MobileNotificationAttributeFunction function = ExtensionMethods.GetEnumValueFromStringValue<Core.MobileNotifications.MobileNotificationAttributeFunction>(_function);

                switch (function)
                {
                    case Core.MobileNotifications.MobileNotificationAttributeFunction.EqualToAny:
                        return "Equal to Any";
                    case Core.MobileNotifications.MobileNotificationAttributeFunction.EqualToAll:
                        return "Equal to All";
                    case Core.MobileNotifications.MobileNotificationAttributeFunction.GreaterThan:
                        return "Greater Than";
                    case Core.MobileNotifications.MobileNotificationAttributeFunction.GreaterThanOrEqualTo:
                        return "Greater or Equal To";
                    case Core.MobileNotifications.MobileNotificationAttributeFunction.LessThan:
                        return "Less Than";
                    case Core.MobileNotifications.MobileNotificationAttributeFunction.LessThanOrEqualTo:
                        return "Less or Equal To";
                    case Core.MobileNotifications.MobileNotificationAttributeFunction.LikeAll:
                        return "Like All";
                    case Core.MobileNotifications.MobileNotificationAttributeFunction.LikeAny:
                        return "Like Any";
                    case Core.MobileNotifications.MobileNotificationAttributeFunction.NotEqualToAll:
                        return "Not Equal To All";
                    case Core.MobileNotifications.MobileNotificationAttributeFunction.NotEqualToAny:
                        return "Not Equal To Any";
                    case Core.MobileNotifications.MobileNotificationAttributeFunction.NotLikeAll:
                        return "Not Like All";
                    case Core.MobileNotifications.MobileNotificationAttributeFunction.NotLikeAny:
                        return "Not Like Any";
                    default:
                        break;
                }
            }
            catch
            {

            }
            // Reached for an unparsable string or for an enum value that has no display label.
            return "";
        }
    }

    /// <summary>
    /// A notification for the website: one row per target user, of the given type.
    /// </summary>
    public class WebsiteNotification
    {
        public NotificationType Type { get; set; }
        public string LookupId { get; set; }
        public DateTime? NotifyDateTime { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Each non-empty entry becomes its own notification row. Entries listed in the exclusion
        /// setting are dropped.
        /// </summary>
        public List<string> TargetUsers { get; set; }
        /// <summary>
        /// The sender, stored as CreatedBy on every row created from this notification.
        /// </summary>
        public string User { get; set; }
    }
}
