/*
 * Soft-deletes skip orders, their jobs and permits, closes orders, and runs the checks that decide
 * whether an order may be completed, closed or deleted and which new job types may be added to it.
 * Every change goes through the passed ZalroniaDataContext: records are flagged, stamped with
 * LastModified and LastModifiedBy, and saved with SubmitChanges before the web portal is sent the
 * order. The portal is only sent to when the order's account is web-enabled and the portal is
 * switched on in AppConfig. DoOrderChecks collects stop, info and warning messages, and
 * GetNewSkipJobTypes uses its stop messages to decide whether any job links are offered;
 * SetSkipJobLinks flattens those links into a string.
 */
using Zalronia.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace FenbeNia
{
    using FenbeNia.External.WebPortal;

    using Zalronia.DataBase;

    using RenbeTix;

    using ZalroniaStoreDatabase;

    public partial class SkipOrderHelper
    {
        /// <summary>
        /// Soft-deletes every undeleted order and permit whose Created falls in the inclusive
        /// range; a null bound leaves that side open, so two nulls take all undeleted orders and
        /// permits. Each order's undeleted jobs are also flagged deleted and set to OnHold, and the
        /// order's images for both store types are deleted.
        /// </summary>
        public static void DeleteBulk(DateTime? fromDate, DateTime? toDate, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext wdc)
        {
            // Each ternary turns a null bound into true, so only a supplied bound filters the
            // rows.
            var orders = dc.SkipOrders.Where(a => a.Deleted == false && (fromDate != null? a.Created >= fromDate : true) && (toDate != null? a.Created <= toDate : true));
            foreach (var so in orders)
            {
                so.LastModified = DateTime.Now;
                so.LastModifiedBy = user;
                so.Deleted = true;

                // Jobs already deleted are skipped so their LastModified stamp is left as it was.
                var skipJobs = so.SkipJobs.Where(a => a.Deleted == false);
                foreach (var job in skipJobs)
                {
                    job.LastModified = DateTime.Now;
                    job.LastModifiedBy = user;
                    job.Deleted = true;
                    job.Status = (int)JobStatusType.OnHold;
                }
                // Saved once per order, before the portal calls below, so those calls see the
                // deleted order and jobs.
                dc.SubmitChanges();

                if (so.Account != null && so.Account.WebEnabled && AppConfig.Value.WebPortalEnabled)
                {
                    // The order is sent first, then each of its jobs; the jobs are picked out by
                    // being deleted with a LastModified inside the last ten seconds, which the
                    // stamps set just above fall into.
                    WebPortalHelper.SendSkipOrder(so.Id, user, dc);

                    // resend any jobs that were updated from this action
                    var updateJobs = so.SkipJobs.Where(a => a.Deleted && a.LastModified > DateTime.Now.AddSeconds(-10));
                    foreach (var job in updateJobs)
                    {
                        WebPortalHelper.SendSkipJob(job.Id, user, false, dc);
                    }
                }

                // Image deletion runs for every order in the range, whether or not the portal was
                // sent to.
                ImageHelper.DeleteImages(so.Id, StoreType.SkipOrder, user, wdc);
                ImageHelper.DeleteImages(so.Id, StoreType.OrderDetails, user, wdc);
            }

            // Permits use the same date range as the orders and are not tied to them; all permit
            // changes are saved in one SubmitChanges.
            var permits = dc.Permits.Where(a => a.Deleted == false && (fromDate != null? a.Created >= fromDate : true) && (toDate != null? a.Created <= toDate : true));
            foreach (var permit in permits)
            {
                permit.LastModified = DateTime.Now;
                permit.LastModifiedBy = user;
                permit.Deleted = true;
            }
            dc.SubmitChanges();           

        }

        /// <summary>
        /// Returns true when the caller should be offered closing the order after this job, and
        /// false otherwise. Nothing happens when the option is zero or less, the job is missing,
        /// its order is already Closed, or the job is not a Collection, WaitNLoad or EndOfService.
        /// The order must have no other undeleted job that is neither Final nor Created, and an
        /// ActiveQty that is not above zero; a null ActiveQty passes that test. Option 1 asks for
        /// the prompt, option 2 closes the order at once and still returns false, and any other
        /// option returns false.
        /// </summary>
        public static bool OrderCompletionRoute(long completedJobId, int orderCompletionOption, string user, ZalroniaDataContext dc, ZalroniaSchedulerDataContext sdc)
        {
            if (orderCompletionOption > 0)
            {
                var job = dc.SkipJobs.FirstOrDefault(a => a.Id == completedJobId && a.SkipOrder.Status != (int)Zalronia.Core.Modules.Skip.OrderStatusType.Closed);
                if (job != null)
                {
                    // JobType collection, wait&Load
                    if (job.Type == (int)Zalronia.Core.Modules.Skip.JobType.Collection || job.Type == (int)Zalronia.Core.Modules.Skip.JobType.WaitNLoad || job.Type == (int)Zalronia.Core.Modules.Skip.JobType.EndOfService)
                    {
                        // Does the have an uncompleted job or a part completed job
                        if (!dc.SkipJobs.Where(a => a.OrderId == job.OrderId && a.Deleted == false && a.Status != (int)JobStatusType.Final && a.Id != completedJobId && a.Status != (int)JobStatusType.Created).Any()
                            && !(job.SkipOrder.ActiveQty > 0))
                        {
                            // if there is no more jobs
                            if (orderCompletionOption == 1)
                            {
                                // For an EndOfService job the prompt follows the
                                // "showpromptatendofservicejob" setting, which defaults to true.
                                if (job.Type == (int)Zalronia.Core.Modules.Skip.JobType.EndOfService)
                                {
                                    return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("showpromptatendofservicejob", dc), true);
                                }
                                return true;
                            }
                            if (orderCompletionOption == 2)
                            {                                
                                // The order is closed here without a prompt, and the method then
                                // falls through to return false.
                                CloseSkipOrder(job.OrderId.Value, user, dc, sdc);
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns an empty string when the order may be closed, a reason when it may not, and
        /// "fail" when the option is zero or less. Unlike OrderCompletionRoute, no job is excluded,
        /// so any undeleted job that is neither Final nor Created blocks closing, OnHold jobs
        /// included.
        /// </summary>
        public static string HasCompletionRoute(long orderId, int orderCompletionOption, bool showCloseOrderWhenLastJobNotCollection, string user, ZalroniaDataContext dc)
        {
            if (orderCompletionOption > 0)
            {
                var otherJobs = dc.SkipJobs.Where(a => a.OrderId == orderId && a.Deleted == false && a.Status != (int)JobStatusType.Final && a.Status != (int)JobStatusType.Created);
                if (otherJobs.Any())
                {
                    return "There are uncompleted jobs on this order so it cannot be closed";
                }                
                else
                {
                    // The last-job check runs only when the flag is false; when no last job is
                    // found, closing is allowed.
                    if (!showCloseOrderWhenLastJobNotCollection)
                    {
                        var lastJob = SkipJobHelper.GetLastJobForOrder(orderId, dc);
                        if (lastJob != null && lastJob.Type != (int)Zalronia.Core.Modules.Skip.JobType.Collection)
                        {
                            return "The last job is not a collection so the order cannot be closed";
                        }
                    }

                }
                return "";
            }
            return "fail";
        }

        /// <summary>
        /// Returns false for a missing or already deleted order. Otherwise it returns true when
        /// every undeleted job has status Created, OnHold or Final, so an order with no live jobs
        /// is deletable; the list is of job statuses despite its name.
        /// </summary>
        public static bool IsOrderDeletable(long orderId, ZalroniaDataContext dc)
        {
            var check = false;
            var enableDeleteJobTypes = new List<int> { (int)JobStatusType.Created, (int)JobStatusType.OnHold, (int)JobStatusType.Final };
            var order = dc.SkipOrders.FirstOrDefault(o => o.Id == orderId);
            if (order != null && !order.Deleted)
            {
                check = !order.SkipJobs.Any(j => !j.Deleted && !enableDeleteJobTypes.Contains(j.Status));
            }

            return check;
        }

        /// <summary>
        /// Does nothing when IsOrderDeletable says no. Otherwise the order is flagged deleted and
        /// put on Hold; its jobs are left as they are, unlike in DeleteBulk. The save happens
        /// before the recurrence is removed, the portal is sent the order and the deletion is
        /// logged.
        /// </summary>
        public static void DeleteSkipOrder(long orderId, string user, ZalroniaDataContext dc, ZalroniaSchedulerDataContext sdc)
        {
            if (IsOrderDeletable(orderId, dc))
            {
                var so = dc.SkipOrders.Where(a => a.Id == orderId).FirstOrDefault();
                if (so != null)
                {
                    so.Deleted = true;
                    so.Status = (int)Zalronia.Core.Modules.Skip.OrderStatusType.Hold;
                    so.LastModified = DateTime.Now;
                    so.LastModifiedBy = user;
                    dc.SubmitChanges();
                    // The recurrence is deleted only when one is linked and enabled.
                    if (so.Recurrence != null && so.Recurrence.Enabled)
                    {
                        ReportSchedulesHelper.DeleteRecurrence(so.RecurrenceId, null, user, dc, sdc);
                    }

                    if (so.Account != null && so.Account.WebEnabled && AppConfig.Value.WebPortalEnabled)
                        WebPortalHelper.SendSkipOrder(orderId, user, dc);

                    LoggedDataHelper.Log(LogAction.Delete, "Skip Order " + so.OrderNo + " deleted id " + so.Id.ToString(), so.AccountId, so.AddressId, so.Id.ToString(), LogType.SkipOrder, dc);
                }
            }
        }

        /// <summary>
        /// Closes the order with no checks of its own, so callers such as OrderCompletionRoute run
        /// those checks first. It saves the Closed status, sends the order to the portal when
        /// enabled, disables any enabled recurrence for the order and logs the change; an unknown
        /// id does nothing.
        /// </summary>
        public static void CloseSkipOrder(long orderId, string user, ZalroniaDataContext dc, ZalroniaSchedulerDataContext sdc)
        {
            var so = dc.SkipOrders.Where(a => a.Id == orderId).FirstOrDefault();
            if (so != null)
            {
                so.Status = (int)Zalronia.Core.Modules.Skip.OrderStatusType.Closed;
                so.LastModified = DateTime.Now;
                so.LastModifiedBy = user;
                dc.SubmitChanges();

                if (so.Account != null && so.Account.WebEnabled && AppConfig.Value.WebPortalEnabled)
                    WebPortalHelper.SendSkipOrder(orderId, user, dc);

                ReportSchedulesHelper.DisableEnabledRecurrenceViaOrderId(orderId, dc, sdc);

                LoggedDataHelper.Log(LogAction.Update, "Order " + so.OrderNo + " set to Closed by " + user, so.AccountId, so.AddressId, so.Id.ToString(), LogType.SkipOrder, dc);
            }
        }

        /// <summary>
        /// Returns two locations, the outlet's location first and then the delivery postcode. The
        /// list is empty when the order is missing, has no outlet, or has an empty delivery
        /// postcode.
        /// </summary>
        public static List<MapHelper.LocationResult> GetOrderRoute(long orderId, ZalroniaDataContext dc)
        {
            var locations = new List<MapHelper.LocationResult>();
            var order = dc.SkipOrders.Where(a => a.Id == orderId && a.Outlet != null && a.DeliveryAddressPostcode != "").FirstOrDefault();
            if (order != null)
            {
                // The outlet is located by its code together with the "mapSearchString" setting.
                locations.Add(OutletHelper.GetOutletLocationFromCode(order.Outlet.Code, SettingsHelper.LoadSetting("mapSearchString", dc), dc));
                locations.Add(new MapHelper.LocationResult { Postcode = order.DeliveryAddressPostcode });
            }
            return locations;
        }

        /// <summary>
        /// Returns null when no id is given or no order has it, so callers can tell "unknown" from
        /// a non-cash order.
        /// </summary>
        public static bool? IsOrderCash(long? orderId, ZalroniaDataContext dc)
        {
            if (orderId != null)
            {
                var order = dc.SkipOrders.FirstOrDefault(a => a.Id == orderId);
                if (order != null)
                {
                    return order.CashSale;
                }
            }
            return null;            
        }

        /// <summary>
        /// Builds the messages shown for an order: stop messages block job creation, info messages
        /// are for display and warnings flag the last job. A caller that already holds the order
        /// can pass it as _order, and then orderId is not used. A missing order gives the single
        /// stop message "Unable to find order". Text comes from globalRes when it is given, with
        /// English fallbacks; the balance and import messages have no fallback and are only added
        /// when globalRes is present.
        /// </summary>
        public static OrderCheckResult DoOrderChecks(long orderId, string customerOrderNo, System.Resources.ResourceManager globalRes, ZalroniaDataContext dc, SkipOrder _order = null)
        {

            var result = new OrderCheckResult();

            if (_order == null)
            {
                _order = dc.SkipOrders.SingleOrDefault(a => a.Id == orderId);
            }

            if (_order != null)
            {

                if (_order.Status == (int)Zalronia.Core.Modules.Skip.OrderStatusType.Closed)
                {
                    result.StopMessages.Add("Order is closed");
                }

                // This setting decides whether an expired customer order number, or an exceeded
                // job count, blocks job creation as a stop message or is only shown as info.
                var hideJobOnCustomerOrderNoReached = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("hidejobcreateoncustomerordernoreached", dc), false);

                // The expiry date must be strictly before today, so an order number expiring today
                // is still valid.
                if (_order.CustOrderNoExpiresDate.HasValue && _order.CustOrderNoExpiresDate.Value < DateTime.Today)
                {
                    var strMessage = "Customer order no has expired";
                    if (globalRes != null)
                    {
                        strMessage = globalRes.GetString("CustomerOrderNoHasExpired");
                    }                    
                    if (hideJobOnCustomerOrderNoReached)
                    {
                        result.StopMessages.Add(strMessage);
                    }
                    else
                    {
                        result.InfoMessages.Add(strMessage);
                    }
                }

                // With a limit of 5, a count of 4 gives "nearly reached", a count of 5 or more
                // gives "exceeded", and fewer than 4 gives no message. The count stays 0 when
                // CustOrderNo is blank, so a limit of 1 then gives "nearly reached".
                if (_order.CustOrderNoExpiresJobCount.HasValue)
                {
                    int iCustJobCount = 0;
                    if (!string.IsNullOrWhiteSpace(_order.CustOrderNo))
                    {
                        iCustJobCount = SkipJobHelper.GetCustomerOrderNoCount(_order.Id, _order.CustOrderNo, _order.ProductId, _order.WasteTypeId, dc);
                    }

                    if (_order.CustOrderNoExpiresJobCount.Value - 1 == iCustJobCount)
                    {
                        if (globalRes != null)
                        {
                            result.InfoMessages.Add(globalRes.GetString("CustomerOrderNoJobCountNearlyReached"));
                        }
                        else
                        {
                            result.InfoMessages.Add("Customer order no job count nearly reached");
                        }
                    }
                    else if (_order.CustOrderNoExpiresJobCount.Value <= iCustJobCount)
                    {
                        var strMessage = "Customer order no job count exceeded";
                        if (globalRes != null)
                        {
                            strMessage = globalRes.GetString("CustomerOrderNoJobCountExceeded");
                        }

                        if (hideJobOnCustomerOrderNoReached)
                        {
                            result.StopMessages.Add(strMessage);
                        }
                        else
                        {
                            result.InfoMessages.Add(strMessage);
                        }
                    }
                }

                // The customer order number tested here is the one passed in, not the order's own;
                // GetNewSkipJobTypes passes the order's stored value.
                if (_order.Address != null && _order.Address.OrderRefRequired && string.IsNullOrWhiteSpace(customerOrderNo))
                {
                    if (globalRes != null)
                    {                        
                        result.StopMessages.Add(globalRes.GetString("CustomerOrderNoIsNeededToContinue"));
                    }
                    else
                    {
                        result.StopMessages.Add("Customer order no is needed to continue");
                    }

                }

                // Notes are HTML-encoded because the same list also carries markup, as the
                // external reference messages below do.
                if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("accshownotesonorder", dc), false))
                {
                    if (_order.AccountId.HasValue && !string.IsNullOrWhiteSpace(_order.Account.Notes))
                    {
                        result.InfoMessages.Add(System.Net.WebUtility.HtmlEncode(_order.Account.Notes));
                    }
                    if (_order.AddressId.HasValue && !string.IsNullOrWhiteSpace(_order.Address.Notes))
                    {
                        result.InfoMessages.Add(System.Net.WebUtility.HtmlEncode(_order.Address.Notes));
                    }
                }

                // For a cash sales account, a positive outstanding balance is shown formatted as
                // currency in the current culture.
                if (_order.Account != null && _order.Account.CashSalesAc)
                {
                    decimal outstandingBalance = LedgerHelper.GetOustandingBalanceValue(_order.AccountId.Value, dc);
                    if (outstandingBalance > 0)
                    {
                        // outsatnding payment
                        if (globalRes != null)
                        {
                            result.InfoMessages.Add(string.Format(globalRes.GetString("OustandingCashJobsWithoutPayment"), string.Format("{0:C}", outstandingBalance)));
                        }
                    }
                }
                
                // For an imported order, the note reports how many undeleted prices on the address
                // have no product.
                if (_order.FromImport)
                {
                    var iTotalItems = 0;

                    if (_order.Address != null && _order.Address.Prices.Any())
                    {
                        iTotalItems = _order.Address.Prices.Where(a => !a.ProductId.HasValue && a.Deleted == false).Count();
                    }


                    if (globalRes != null)
                    {
                        result.InfoMessages.Add(string.Format(globalRes.GetString("OrderImportedPriceNote"), iTotalItems));
                    }
                }

                // Each of the three external references is highlighted under its own setting, all
                // defaulting to off.
                if (!string.IsNullOrWhiteSpace(_order.ExternalRef1) && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("highlightskiporderextref1notes", dc), false))
                {
                    // Returned as markup, with the text encoded.
                    result.InfoMessages.Add(string.Format("<span class='spnHeaderNotesExtRef'>{0}</span>", System.Net.WebUtility.HtmlEncode(_order.ExternalRef1)));
                }

                if (!string.IsNullOrWhiteSpace(_order.ExternalRef2) && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("highlightskiporderextref2notes", dc), false))
                {
                    result.InfoMessages.Add(string.Format("<span class='spnHeaderNotesExtRef'>{0}</span>", System.Net.WebUtility.HtmlEncode(_order.ExternalRef2)));
                }

                if (!string.IsNullOrWhiteSpace(_order.ExternalRef3) && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("highlightskiporderextref3notes", dc), false))
                {
                    result.InfoMessages.Add(string.Format("<span class='spnHeaderNotesExtRef'>{0}</span>", System.Net.WebUtility.HtmlEncode(_order.ExternalRef3)));
                }

                if (!string.IsNullOrWhiteSpace(_order.NotesPrivate) && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("highlightskiporderprivatenotes", dc), false))
                {
                    result.InfoMessages.Add(System.Net.WebUtility.HtmlEncode(_order.NotesPrivate));
                }

                if (!string.IsNullOrWhiteSpace(_order.Notes) && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("highlightskipordernotes", dc), false))
                {
                    result.InfoMessages.Add(System.Net.WebUtility.HtmlEncode(_order.Notes));
                }

                // With the setting on, the latest live job is picked: deleted, OnHold, Final and
                // Printed jobs are left out, and the rest are ordered by schedule date when
                // scheduled, else by job date, then by id. A warning is added when that job is a
                // Collection.
                if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("showcolwarningonorder", dc), false))
                {
                    var skipJob = _order.SkipJobs.Where(j => !j.Deleted && j.Status != (int)JobStatusType.OnHold && j.Status != (int)JobStatusType.Final && j.Status != (int)JobStatusType.Printed).OrderByDescending(j => j.VehicleSchedule != null? j.VehicleSchedule.Date : j.Date).ThenByDescending(j => j.Id).FirstOrDefault();
                    if (skipJob != null && skipJob.Type == (int)Zalronia.Core.Modules.Skip.JobType.Collection)
                    {
                        if (globalRes != null)
                        {
                            result.WarningMessages.Add(globalRes.GetString("LastJobIsCollection"));
                        }
                        else
                        {
                            result.WarningMessages.Add("Last Job is a Collection");
                        }
                    }
                }

            }
            else
            {
                result.StopMessages.Add("Unable to find order");
            }
            return result;

        }

        /// <summary>
        /// Returns the five link flags in the fixed order
        /// Collection|Exchange|Reposition|WaitAndLoad|Delivery, for example
        /// "True|True|True|True|False"; the stop message is not included.
        /// </summary>
        public static string SetSkipJobLinks(long orderId, System.Resources.ResourceManager globalRes, ZalroniaDataContext dc)
        {
            var res = GetNewSkipJobTypes(orderId, globalRes, dc);
            return $"{res.Collection}|{res.Exchange}|{res.Reposition}|{res.WaitAndLoad}|{res.Delivery}";
        }

        /// <summary>
        /// Decides which new job types may be added to the order. A missing order returns the links
        /// as created. Any stop message from DoOrderChecks turns every link off and carries the
        /// full stop message. Otherwise the links are chosen by job type, then cut back by the
        /// order's lock type and, unless zero-value jobs are allowed, by which prices the order
        /// holds.
        /// </summary>
        public static SkipOrderHelper.SkipJobLinks GetNewSkipJobTypes(long orderId, System.Resources.ResourceManager globalRes, ZalroniaDataContext dc)
        {
            var order = dc.SkipOrders.FirstOrDefault(o => o.Id == orderId);            
            var linkResults = new SkipOrderHelper.SkipJobLinks();

            if (order != null)
            {
                var checkResults = DoOrderChecks(order.Id, order.CustOrderNo, globalRes, dc, order);
                if (!checkResults.StopMessages.Any())
                {
                    int orderImportType = -1;
                    // The order's import job type is used only while the order has no undeleted
                    // jobs.
                    if (order.SkipJobs.Where(a => !a.Deleted).Count() == 0 && order.ImportJobType.HasValue)
                        orderImportType = order.ImportJobType.Value;

                    // The most recent undeleted, non-Final job is found by schedule date when
                    // scheduled, else job date, with time collated, type, ticket number and id
                    // breaking ties.
                    var recentJob = order.SkipJobs.Where(j => !j.Deleted && j.Status != (int)JobStatusType.Final).OrderByDescending(j => j.VehicleSchedule != null? j.VehicleSchedule.Date.Value : j.Date.Value).ThenByDescending(j => j.TimeCollated).ThenByDescending(j => j.Type).ThenByDescending(j => j.TicketNo).ThenByDescending(j => j.Id).Take(2).FirstOrDefault();

                    if (orderImportType == -1 && recentJob != null)
                    {
                        orderImportType = recentJob.Type;
                    }

                    // Types 0, 1 and 3 offer Collection, Exchange, Reposition and WaitAndLoad, and
                    // add Delivery when "skipjobcreationtypechecks" is on (default on). Types 2
                    // and 4 offer Delivery and WaitAndLoad, and add the other three under the same
                    // setting. Any other type leaves the links as created, while an order with
                    // neither a job nor an import type gets only WaitAndLoad and Delivery.
                    if (recentJob != null || orderImportType > -1)
                    {
                        if (orderImportType == 0)
                        {
                            linkResults.Collection = true;
                            linkResults.Exchange = true;
                            linkResults.Reposition = true;
                            linkResults.WaitAndLoad = true;
                            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipjobcreationtypechecks", dc), true))
                            {
                                linkResults.Delivery = true;
                            }
                        }
                        else if (orderImportType == 2 || orderImportType == 4)
                        {
                            linkResults.Delivery = true;
                            linkResults.WaitAndLoad = true;
                            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipjobcreationtypechecks", dc), true))
                            {
                                linkResults.Collection = true;
                                linkResults.Exchange = true;
                                linkResults.Reposition = true;
                            }
                        }
                        else if (orderImportType == 3 || orderImportType == 1)
                        {
                            linkResults.Collection = true;
                            linkResults.Exchange = true;
                            linkResults.Reposition = true;
                            linkResults.WaitAndLoad = true;
                            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipjobcreationtypechecks", dc), true))
                            {
                                linkResults.Delivery = true;
                            }
                        }
                    }
                    else
                    {
                        linkResults.WaitAndLoad = true;
                        linkResults.Delivery = true;
                    }

                    // Each lock type turns off the two links that do not match it; the match is
                    // case-sensitive and any other value changes nothing.
                    if (!string.IsNullOrEmpty(order.LockType))
                    {
                        switch (order.LockType)
                        {
                            case "EXC":
                                linkResults.Reposition = false;
                                linkResults.WaitAndLoad = false;
                                break;
                            case "REP":
                                linkResults.Exchange = false;
                                linkResults.WaitAndLoad = false;
                                break;
                            case "W&L":
                            case "WL":
                                linkResults.Exchange = false;
                                linkResults.Reposition = false;
                                break;
                        }
                    }


                    // Unless zero-value jobs are allowed, a link stays on only when the order has
                    // a price for that job type; a price of zero still counts because only
                    // HasValue is tested.
                    if (!SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipallowzerovaluejobs", dc), false))
                    {
                        linkResults.Collection = order.CollectionPrice.HasValue ? linkResults.Collection : false;
                        linkResults.Delivery = order.DeliveryPrice.HasValue ? linkResults.Delivery : false;
                        linkResults.Exchange = order.ExchangePrice.HasValue ? linkResults.Exchange : false;
                        linkResults.Reposition = order.RepositionPrice.HasValue ? linkResults.Reposition : false;
                        linkResults.WaitAndLoad = order.WaitandLoadPrice.HasValue ? linkResults.WaitAndLoad : false;
                    }
                }
                else
                {
                    linkResults.Collection = false;
                    linkResults.Delivery = false;
                    linkResults.Exchange = false;
                    linkResults.Reposition = false;
                    linkResults.WaitAndLoad = false;
                    // The stop messages are passed back so the caller can show why no links are
                    // offered.
                    linkResults.StopMessage = checkResults.FullStopMessage;
                }
            }
            return linkResults;
        }
    }
}
