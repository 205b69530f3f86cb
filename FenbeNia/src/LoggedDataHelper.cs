/*
 * Writes and reads audit records through a LINQ to SQL data context: action entries in
 * LoggedDatas, field-level old and new values in LoggedValues, and XML before and after snapshots
 * of addresses in LoggedTableDatas. The write methods add one row and submit it at once, taking
 * the user name from the current HTTP request when the caller allows it. The read methods skip
 * soft-deleted rows and order newest first. They return HTML fragments, view models, plain lists
 * or a CSV stream, and some log types also pull in entries logged against child records. Further
 * helpers map log types to short codes, build a ticket activity URL and read the deployed version
 * from settings.xml, which each Log call stamps onto its entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using Zalronia.DataBase;
using System.Web;
using Zalronia.Core;
using System.Data.SqlClient;
using System.Data;
using System.IO;
using System.Xml.Serialization;
using FenbeNia.Models;
using System.Xml;

namespace FenbeNia
{
    /// <summary>
    /// Static-only helper: every method takes the data context from the caller, so the caller owns
    /// its lifetime, and any other pending changes tracked on it are saved by the SubmitChanges
    /// calls made here.
    /// </summary>
    public class LoggedDataHelper
    {
        #region Logging
        /// <summary>
        /// Records one action entry and commits it at once. Callers outside a web request pass
        /// HttpContextExists as false to skip the request lookup, and the user then stays Unknown.
        /// </summary>
        public static void Log(LogAction action, string text, int? accountId, int? addressId, string lookupId, LogType type, ZalroniaDataContext dc, bool HttpContextExists = true)
        {
            string user = "Unknown";
            if (HttpContextExists)
            {
                try
                {
                    // Each null step falls back to Unknown, and the surrounding empty catch
                    // swallows any exception from the lookup, so a failed lookup leaves Unknown
                    // instead of aborting the log.
                    user = (HttpContext.Current != null) ? (HttpContext.Current.User != null ? HttpContext.Current.User.Identity.Name : "Unknown") : "Unknown";
                }
                catch { }
            }

            // Action stores the enum name and LoggedType its integer value. Readers such as
            // GetData filter on that integer, so changing LogType values changes which stored rows
            // they match.
            dc.LoggedDatas.InsertOnSubmit(new LoggedData
                {
                    ActionDate = DateTime.Now,
                    User = user,
                    AccountId = accountId,
                    AddressId = addressId,
                    Action = action.ToString(),
                    Reason = text,
                    LookupId = lookupId,
                    LoggedType = (int)type,
                    ZalroniaVersion = LoggedDataHelper.GetVersion()
                });

            // SubmitChanges commits every pending change on dc, not just this entry, so calling
            // Log in the middle of an edit also saves the caller's other tracked changes.
            dc.SubmitChanges();
        }

        /// <summary>
        /// Same as the first overload, but an explicit user wins. Only a null or empty user is
        /// replaced, and when HttpContextExists is false the passed value is stored as is, even if
        /// it is empty.
        /// </summary>
        public static void Log(LogAction action, string text, int? accountId, int? addressId, string lookupId, LogType type, string user, ZalroniaDataContext dc, bool HttpContextExists = true)
        {
            if(HttpContextExists)
            {
                if (string.IsNullOrEmpty(user))
                {
                    user = "Unknown";
                    try
                    {
                        if (HttpContextExists)
                        {
                            // A missing HttpContext.Current or User throws here, and the empty
                            // catch keeps Unknown.
                            user = HttpContext.Current.User.Identity.Name;
                        }
                    }
                    catch { }
                }
            }
                
            dc.LoggedDatas.InsertOnSubmit(new LoggedData
                {
                    ActionDate = DateTime.Now,
                    User = user,
                    AccountId = accountId,
                    AddressId = addressId,
                    Action = action.ToString(),
                    Reason = text,
                    LookupId = lookupId,
                    LoggedType = (int)type,
                    ZalroniaVersion = LoggedDataHelper.GetVersion()
                });

            dc.SubmitChanges();
        }

        /// <summary>
        /// Resolves the user from the current request, or uses the lowercase "unknown" when there
        /// is no request, then delegates to the overload below.
        /// </summary>
        public static void LogValue(LogTableType table, string identifierId, string field, string oldValue, string newValue, ZalroniaDataContext dc, bool HttpContextExists=true)
        {
            if (HttpContextExists && HttpContext.Current != null)
                LogValue(table, identifierId, field, oldValue, newValue, HttpContext.Current.User.Identity.Name, dc);
            else
                LogValue(table, identifierId, field, oldValue, newValue, "unknown", dc);
        }
        /// <summary>
        /// Writes one field change row. Table holds the LogTableType name and TableId holds the
        /// record key as text, and the readers below match on exactly these two strings.
        /// </summary>
        public static void LogValue(LogTableType table, string identifierId, string field, string oldValue, string newValue, string user, ZalroniaDataContext dc)
        {
            dc.LoggedValues.InsertOnSubmit(new LoggedValue
            {
                Created = DateTime.Now,
                CreatedBy = user,
                Table = table.ToString(),
                TableId = identifierId,
                Field = field,
                OldValue = oldValue,
                NewValue = newValue
            });
                
            // Commits immediately, so logging several fields one call at a time means one database
            // round trip per field.
            dc.SubmitChanges();
        }

        /// <summary>
        /// Renders the field change history of one record as HTML. Rows are grouped into one block
        /// per user and second, newest block first, and each block has a hidden table of field, old
        /// value and new value that a jQuery link toggles. Returns an empty string when nothing
        /// matches.
        /// </summary>
        public static string GetLogValueOutput(LogTableType table, string identifierId, ZalroniaDataContext dc)
        {
            List<LoggedValue> lv = new List<LoggedValue>();
            if (table == LogTableType.TradeContract)
            {
                // For a trade contract, the keys of its undeleted items are collected as strings
                // so that item-level changes can be matched against TableId. identifierId must
                // parse as an int in this branch.
                var ids = dc.TradeContractItems.Where(a => a.Deleted == false && a.ContractId == Convert.ToInt32(identifierId)).Select(a => a.Id.ToString()).ToList();
                // Matches rows of the contract itself or of any of its items, so one history shows
                // both levels.
                lv = dc.LoggedValues.Where(w => w.Deleted == false && ((w.Table == table.ToString() && w.TableId == identifierId) || (w.Table == LogTableType.TradeContractItem.ToString() && ids.Contains(w.TableId)))).ToList();
            }
            else
            {
                lv = dc.LoggedValues.Where(w => w.Table == table.ToString() && w.Deleted == false && w.TableId == identifierId).ToList();
            }
            // Day is the Created time with its sub-second ticks removed, not a calendar day. For
            // example, 10:15:30.750 becomes 10:15:30.000, because TicksPerSecond is 10,000,000.
            // Distinct compares the anonymous type's User and Day by value, so all of one user's
            // changes within the same second form one group.
            var o = lv.Select(s => new { User = s.CreatedBy, Day = s.Created.Value.AddTicks(-(s.Created.Value.Ticks % TimeSpan.TicksPerSecond)) }).Distinct().OrderByDescending(o => o.Day);
            if (o.Count() > 0)
            {
                StringBuilder sb = new StringBuilder();
                
                    int i = 0;
                    foreach (var item in o)
                    {
                        // Selects the group's rows again using the same truncation. This
                        // comparison must stay identical to the one above, or rows fall out of
                        // their group.
                        var output = lv.Where(d => d.CreatedBy == item.User && item.Day == d.Created.Value.AddTicks(-(d.Created.Value.Ticks % TimeSpan.TicksPerSecond)));
                        // The element id joins the table name and the group counter i, for example
                        // modValues-TradeContract0, so each link toggles only its own block. User,
                        // field and value texts are HTML-encoded before output.
                        sb.AppendLine("<div class=\"modItem\"><div class=\"modHeader\">" + item.Day.ToString("g") + " - " + HttpUtility.HtmlEncode(item.User) + " modifed " + output.Count().ToString() + " " + (output.Count() > 1 ? "fields" : "field") + ", <a href=\"#\" onclick=\"javascript:$('#modValues-" + table.ToString() + i.ToString() + "').toggle();return false;\">show " + (output.Count() > 1 ? "changes" : "change") + "</a></div><div id=\"modValues-" + table.ToString() + i.ToString() + "\" class=\"modValues\" style=\"display:none\"><table cellpadding=\"0\" cellspacing=\"0\"><tr><th>Field</th><th>Old Value</th><th>New Value</th></tr>");
                        foreach (var row in output)
                        {
                            sb.AppendLine(string.Format("<tr><td>{0}</td><td>{1}</td><td>{2}</td></tr>", HttpUtility.HtmlEncode(row.Field), HttpUtility.HtmlEncode(row.OldValue), HttpUtility.HtmlEncode(row.NewValue)));
                        }
                        sb.AppendLine("</table></div></div>");
                        i++;
                    }
                return sb.ToString();
            }
            else
                return "";
        }

        /// <summary>
        /// Builds the same groups as GetLogValueOutput, but as view models. GroupId carries the
        /// counter that the HTML version uses in its element ids. Returns an empty list when
        /// nothing matches.
        /// </summary>
        public static List<FieldLevelUpdatesVM> GetLogValueOutputVM(LogTableType table, string identifierId, ZalroniaDataContext dc)
        {
            List<FieldLevelUpdatesVM> output = new List<FieldLevelUpdatesVM>();
            List<LoggedValue> lv = new List<LoggedValue>();
            if (table == LogTableType.TradeContract)
            {
                var ids = dc.TradeContractItems.Where(a => a.Deleted == false && a.ContractId == Convert.ToInt32(identifierId)).Select(a => a.Id.ToString()).ToList();
                lv = dc.LoggedValues.Where(w => w.Deleted == false &&
                    ((w.Table == table.ToString() && w.TableId == identifierId) ||
                    (w.Table == LogTableType.TradeContractItem.ToString() && ids.Contains(w.TableId)))).ToList();
            }
            else
            {
                lv = dc.LoggedValues.Where(w => w.Table == table.ToString() && w.Deleted == false && w.TableId == identifierId).ToList();
            }
            // Same per-user, per-second grouping as in GetLogValueOutput. Keep both methods in
            // step so the HTML and view-model histories agree.
            var o = lv.Select(s => new { User = s.CreatedBy, Day = s.Created.Value.AddTicks(-(s.Created.Value.Ticks % TimeSpan.TicksPerSecond)) }).Distinct().OrderByDescending(o => o.Day);
            if (o.Count() > 0)
            {
                    int i = 0;
                    foreach (var item in o)
                    {
                        // Updates is filled below without being assigned here, so
                        // FieldLevelUpdatesVM must create that list itself.
                        var model = new FieldLevelUpdatesVM()
                        {
                            Day = item.Day,
                            User = item.User,
                            Table = table.ToString(),
                            GroupId = i.ToString()
                        };
                        var fields = lv.Where(d => d.CreatedBy == item.User && item.Day == d.Created.Value.AddTicks(-(d.Created.Value.Ticks % TimeSpan.TicksPerSecond)));
                        foreach (var row in fields)
                        {
                            model.Updates.Add(new FieldLevelUpdateVM()
                            {
                                Field = row.Field,
                                OldValue = row.OldValue,
                                NewValue = row.NewValue
                            });
                        }
                        output.Add(model);
                        i++;
                    }
            }
            return output;
        }

        /// <summary>
        /// Lists one HTML line per undeleted action entry with the given LogType and lookup key,
        /// newest first, with date, user and reason encoded. Returns an empty string when none
        /// match.
        /// </summary>
        public static string GetDataLogOutput(LogType table, string identifierId, ZalroniaDataContext dc)
        {
            var log = dc.LoggedDatas.Where(w => w.LoggedType == (int)table && w.Deleted == false && w.LookupId == identifierId).OrderByDescending(w => w.ActionDate);
            StringBuilder sb = new StringBuilder();
            foreach (var item in log)
            {
                 sb.AppendLine("<div class=\"modItem\"><div class=\"modHeader\">" + HttpUtility.HtmlEncode(item.ActionDate.ToString()) + " - " + HttpUtility.HtmlEncode(item.User) + " log: " + HttpUtility.HtmlEncode(item.Reason) + "</div></div>");
            }
            return sb.ToString();
        }


        /// <summary>
        /// Stores an XML snapshot of an address on one side of an edit. A first call with no
        /// loggedId creates the row, fills Before or After and returns its Id. Passing that Id on a
        /// second call fills the other side of the same row, so loggedId must name an existing row.
        /// </summary>
        public static int LogTable(int? loggedId, Address address, LogTableAction action, ZalroniaDataContext dc, bool HttpContextExists = true)
        {
            LoggedTableData ltd = null;
            if (loggedId.HasValue)
            {
                ltd = dc.LoggedTableDatas.FirstOrDefault(a => a.Id == loggedId); 
            }
            else 
            {
                // Username reads the current request's user when HttpContextExists is true and is
                // empty otherwise.
                ltd = new LoggedTableData()
                {
                    TableName = "Address",
                    Timestamp = DateTime.Now,
                    Username = HttpContextExists ? HttpContext.Current.User.Identity.Name : ""
                };
            }

            // Copies the address into a serialisable shape. AddressOut properties that are not
            // assigned here keep their default values in the snapshot.
            AddressOut ao = new AddressOut()
            {
                Name = address.Name,
                Line1 = address.Line1,
                Line2 = address.Line2,
                Line3 = address.Line3,
                County = address.County,
                Town = address.Town,
                Postcode = address.Postcode,
                Active = address.Active,
                AddressTypeId = address.AddressTypeId,
                AreaId = address.AreaId,
                EXTRef1 = address.ExternalReference1,
                EXTRef2 = address.ExternalReference2,
                EXTRef3 = address.ExternalReference3,
                EXTRef4 = address.ExternalReference4,
                InvComment = address.InvoiceComment,
                InvTerms = address.InvoiceTerms,
                NominalAccount = address.NominalAccountCode,
                NominalCost = address.NominalCostCentreCode,
                NominalDept = address.NominalDepartmentCode,
                Notes = address.Notes,
                OnStop = address.OnStop,
                Postal = address.Postal,
                SalesRepId = address.SalesRepId,
                UPRN = address.UPRN,
                USRN = address.USRN,
                ZoneId = address.ZoneId
            };

            // Before and After are written on separate calls, so a row holds both snapshots only
            // after two calls.
            switch (action)
            {
                case LogTableAction.Before:
                    ltd.Before = ConvertClassToString(ao);
                    break;
                case LogTableAction.After:
                    ltd.After = ConvertClassToString(ao);
                    break;
            }

            // Only a new row is inserted. A loaded row is already tracked by dc, so SubmitChanges
            // saves its changed column.
            if (!loggedId.HasValue)
            {
                dc.LoggedTableDatas.InsertOnSubmit(ltd);
            }
            dc.SubmitChanges();

            // Returned after SubmitChanges so the caller can pass it back as loggedId.
            return ltd.Id;
        }

        /// <summary>
        /// Maps a LogType to a short text code of two to five characters. Types not listed, such as
        /// DriverRunHistory or DriverSheet, return an empty string.
        /// </summary>
        public static string SwithShortCode(LogType type)
        {
            switch (type)
            {
                case LogType.LookupType:
                    return "LA";
                case LogType.Order:
                    return "OS";
                case LogType.TradeContract:
                    return "TC";
                case LogType.TradeContractItem:
                    return "TI";
                case LogType.SalesUnit:
                    return "SU";
                case LogType.Collection:
                    return "CO";
                case LogType.General:
                    return "GE";
                case LogType.Address:
                    return "AE";
                case LogType.Ticket:
                    return "AC";
                case LogType.AccountDetail:
                    return "AD";
                case LogType.SkipJob:
                    return "SO";
                case LogType.SkipJobEdit:
                    return "SJ";
                case LogType.MaterialJob:
                    return "MO";
                case LogType.MaterialJobEdit:
                    return "MJ";
                case LogType.WeighbridgeJobEdit:
                    return "WJ";
                case LogType.WeighbridgeJobItems:
                    return "WI";
                case LogType.Truck:
                    return "SM";
                case LogType.Price:
                    return "PR";
                case LogType.Transport:
                    return "TR";
                case LogType.TransportInfo:
                    return "TI";
                case LogType.Vat:
                    return "VE";
                case LogType.PlantItem:
                    return "PO";
                case LogType.Report:
                    return "RE";
                case LogType.PaymentJob:
                    return "PJ";
                case LogType.Line:
                    return "RO";
                case LogType.SkipJobSkipCost:
                    return "SC";
                case LogType.SkipJobUnaccountedSkip:
                    return "US";
                case LogType.SkipStored:
                    return "SE";
                case LogType.MaterialJobMaterialCost:
                    return "BJ";
                case LogType.MaterialJobMaterials:
                    return "BN";
                case LogType.MaterialJobImportWeight:
                    return "IN";
                case LogType.SalesOrderPeriod:
                    return "SP";
                case LogType.NoForwardOrder:
                    return "NF";
                case LogType.CollectionSkip:
                    return "CS";
                case LogType.CollectionMaterial:
                    return "CM";
                case LogType.SkipJobWastePeriod:
                    return "SW";
                case LogType.Timetable:
                    return "TTO";
                case LogType.Driver:
                    return "DR";
                case LogType.SkipJobSkipHeavy:
                    return "HH";
                case LogType.MaterialOrderItem:
                    return "MOI";
                case LogType.WeighbridgeJobItem:
                    return "MJI";
                case LogType.QualityItem:
                    return "QI";
                case LogType.ReceiveMaterialCOItem:
                    return "RMCOI";
                case LogType.WeighbridgeTicket:
                    return "WTI";
                case LogType.Reconciliation:
                    return "REC";
                case LogType.RegisterG1:
                    return "RG1";
                case LogType.DriverRun:
                    return "RJ";
                case LogType.Route:
                    return "RO";
                case LogType.HomewasteSite:
                    return "HZ";
                case LogType.HomewasteTicket:
                    return "HTA";
                case LogType.HomewasteSave:
                    return "HS";
            }
            return "";
        }

        /// <summary>
        /// Serialises any object to a string with XmlSerializer. The type must be public and have a
        /// parameterless constructor, which AddressOut satisfies.
        /// </summary>
        public static string ConvertClassToString(object o)
        {
            var xmlserialiser = new XmlSerializer(o.GetType());
            Stream stream = new MemoryStream();
            xmlserialiser.Serialize(stream, o);
            // Serialize leaves the position at the end of the stream. Without rewinding, ReadToEnd
            // would return an empty string.
            stream.Position = 0;
            string text = "";
            // Disposing the reader also disposes the underlying memory stream.
            using (StreamReader reader = new StreamReader(stream))
            {
                text = reader.ReadToEnd();
            }
            return text;
        }

        #region Audit Trail 

        /// <summary>
        /// Soft-deletes action entries in an inclusive date range and stamps who made the change
        /// and when. A null bound leaves that side open, so two nulls mark every undeleted entry.
        /// Field change rows in LoggedValues are not touched.
        /// </summary>
        public static void DeleteBulk(DateTime? fromDate, DateTime? toDate, string user, ZalroniaDataContext dc)
        {
            // Each ternary becomes true when its bound is null, so the query filters only on the
            // bounds that were supplied.
            var i = dc.LoggedDatas.Where(a => a.Deleted == false && (fromDate != null ? a.ActionDate >= fromDate : true) && (toDate != null ? a.ActionDate <= toDate : true));
            foreach (var logValue in i)
            {
                logValue.Deleted = true;
                logValue.LastModified = DateTime.Now;
                logValue.LastModifiedBy = user;
            }
            // All matched rows are loaded and updated one by one, then saved in a single
            // SubmitChanges.
            dc.SubmitChanges();
        }

        /// <summary>
        /// Returns undeleted action entries for one record, newest first. SkipJob, MaterialJob and
        /// TradeContract also merge the edit entries of their jobs or items. WeighbridgeJobEdit
        /// adds the entries of its items, and DriverRunHistory and DriverSheet combine several
        /// ticket types. A null or empty lookupId yields an empty list.
        /// </summary>
        public static List<LogData> GetData(LogType type, string lookupId, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(lookupId))
            {
                if (type == LogType.SkipJob)
                {
                    // In the result selector the first parameter is the SkipJob and the second is
                    // the log entry, so h.a is the LoggedData and h.w is the job. The join matches
                    // the job Id as text against LookupId, and lookupId must parse as a long here.
                    var jobItems = dc.SkipJobs.Join(dc.LoggedDatas,
                    a => a.Id.ToString(), w => w.LookupId, (w, a) => new { a, w }
                    )
                    .Where(h => h.a.Deleted == false && h.w.OrderId == Convert.ToInt64(lookupId) && h.a.LoggedType == (int)LogType.SkipJobEdit).OrderByDescending(a => a.a.ActionDate)
                    .Select(a => new LogData()
                    {
                        Date = a.a.ActionDate,
                        User = a.a.User,
                        Reason = a.a.Reason,
                        Action = a.a.Action
                    })
                    .ToList();
                    // Entries logged directly against the order key under the SkipJob type.
                    var output = dc.LoggedDatas.Where(a => a.Deleted == false && a.LookupId == lookupId && a.LoggedType == (int)LogType.SkipJob)
                        .OrderByDescending(a => a.ActionDate).Select(a => new LogData()
                        {
                            Date = a.ActionDate,
                            User = a.User,
                            Reason = a.Reason,
                            Action = a.Action
                        }).ToList();
                    jobItems.AddRange(output);
                    // The two lists were sorted separately, so the combined list is sorted again
                    // to interleave them by date.
                    return jobItems.OrderByDescending(a => a.Date).ToList();
                }
                else if (type == LogType.MaterialJob)
                {

                    // Same join pattern as the SkipJob branch: h.a is the log entry and h.w is the
                    // MaterialJob, matched on MaterialOrderId.
                    var jobItems = dc.MaterialJobs.Join(dc.LoggedDatas,
                    a => a.Id.ToString(), w => w.LookupId, (w, a) => new { a, w }
                    )
                    .Where(h => h.a.Deleted == false && h.w.MaterialOrderId == Convert.ToInt64(lookupId) && h.a.LoggedType == (int)LogType.MaterialJobEdit).OrderByDescending(a => a.a.ActionDate)
                    .Select(a => new LogData()
                    {
                        Date = a.a.ActionDate,
                        User = a.a.User,
                        Reason = a.a.Reason,
                        Action = a.a.Action
                    })
                    .ToList();

                    var output = dc.LoggedDatas.Where(a => a.Deleted == false && a.LookupId == lookupId && a.LoggedType == (int)LogType.MaterialJob)
                        .OrderByDescending(a => a.ActionDate).Select(a => new LogData()
                        {
                            Date = a.ActionDate,
                            User = a.User,
                            Reason = a.Reason,
                            Action = a.Action
                        }).ToList();
                    jobItems.AddRange(output);
                    return jobItems.OrderByDescending(a => a.Date).ToList();
                }
                else if (type == LogType.WeighbridgeJobEdit)
                {
                    // Loads the job to reach its items. An unknown id returns an empty list,
                    // without the job's own entries either.
                    var parentJob = dc.WeighbridgeJobs.FirstOrDefault(a => a.Id == Convert.ToInt64(lookupId));
                    if (parentJob != null)
                    {
                        var jobItemIds = parentJob.WeighbridgeJobItems.Where(a => a.Deleted == false).Select(a => a.Id.ToString()).ToList();
                        // Takes the job's WeighbridgeJobEdit entries and the WeighbridgeJobItems
                        // entries of its undeleted items in one sorted query, so no merge step is
                        // needed.
                        var output = dc.LoggedDatas.Where(a => a.Deleted == false && ((a.LookupId == lookupId && a.LoggedType == (int)LogType.WeighbridgeJobEdit) || (jobItemIds.Contains(a.LookupId) && a.LoggedType == (int)LogType.WeighbridgeJobItems)))
                            .OrderByDescending(a => a.ActionDate).Select(a => new LogData()
                            {
                                Date = a.ActionDate,
                                User = a.User,
                                Reason = a.Reason,
                                Action = a.Action
                            }).ToList();
                        return output;
                    }
                    else
                    {
                        return new List<LogData>();
                    }
                }
                else if (type == LogType.TradeContract)
                {
                    // Item entries of the contract, with h.a as the log entry and h.w as the item.
                    // ContractId and lookupId are both converted to long before they are compared.
                    var tci = dc.TradeContractItems.Join(dc.LoggedDatas,
                     a => a.Id.ToString(), w => w.LookupId, (w, a) => new { a, w }
                     )
                     .Where(h => h.a.Deleted == false && Convert.ToInt64(h.w.ContractId) == Convert.ToInt64(lookupId) && h.a.LoggedType == (int)LogType.TradeContractItem).OrderByDescending(a => a.a.ActionDate)
                     .Select(a => new LogData()
                     {
                         Date = a.a.ActionDate,
                         User = a.a.User,
                         Reason = a.a.Reason,
                         Action = a.a.Action
                     })
                     .ToList();

                    var output = dc.LoggedDatas.Where(a => a.Deleted == false && a.LookupId == lookupId && a.LoggedType == (int)LogType.TradeContract)
                        .OrderByDescending(a => a.ActionDate).Select(a => new LogData()
                        {
                            Date = a.ActionDate,
                            User = a.User,
                            Reason = a.Reason,
                            Action = a.Action
                        }).ToList();
                    tci.AddRange(output);
                    return tci.OrderByDescending(a => a.Date).ToList();
                }
                else if (type == LogType.DriverRunHistory)
                {
                    // Only this branch and the DriverSheet branch fill LogData.LoggedType, so
                    // callers can tell the mixed ticket types apart. The other branches leave it
                    // null.
                    return dc.LoggedDatas.Where(a => a.Deleted == false && a.LookupId == lookupId && (a.LoggedType == (int)LogType.DriverRun || a.LoggedType == (int)LogType.DespatchTicket || a.LoggedType == (int)LogType.ReceivingTicket || a.LoggedType == (int)LogType.DriverSheet)).OrderByDescending(a => a.ActionDate).Select(a => new LogData()
                    {
                        Date = a.ActionDate,
                        User = a.User,
                        Reason = a.Reason,
                        Action = a.Action,
                        LoggedType = a.LoggedType
                    }).ToList();
                }
                else if(type == LogType.DriverSheet)
                {
                    // Same idea as the history branch, with DriverRun entries left out.
                    return dc.LoggedDatas.Where(a => a.Deleted == false && a.LookupId == lookupId && (a.LoggedType == (int)LogType.DriverSheet || a.LoggedType == (int)LogType.ReceivingTicket || a.LoggedType == (int)LogType.DespatchTicket)).OrderByDescending(a => a.ActionDate).Select(a => new LogData()
                    {
                        Date = a.ActionDate,
                        User = a.User,
                        Reason = a.Reason,
                        Action = a.Action,
                        LoggedType = a.LoggedType
                    }).ToList();
                }
                else
                {
                    // Any other type matches only its own integer value.
                    return dc.LoggedDatas.Where(a => a.Deleted == false && a.LookupId == lookupId && a.LoggedType == (int)type).OrderByDescending(a => a.ActionDate).Select(a => new LogData()
                     {
                         Date = a.ActionDate,
                         User = a.User,
                         Reason = a.Reason,
                         Action = a.Action
                     }).ToList();
                }
                    
            }
            else
            {
                return new List<LogData>();
            }
        }

        /// <summary>
        /// Produces a CSV of GetData's rows: a header line, then one record per entry using the
        /// full date and time text. Encoding.ASCII turns any non-ASCII character, such as an
        /// accented letter in a name, into '?'.
        /// </summary>
        public static Stream GetDataAsCSV(LogType type, string lookupId, ZalroniaDataContext dc)
        {
            var data = LoggedDataHelper.GetData(type, lookupId, dc);
            var csv = new CsvBuilder();
            csv.AppendRecord("DateTime", "Action", "User", "Reason");

            foreach (var row in data)
            {
                csv.AppendRecord(row.DateTimeString, row.Action, row.User, row.Reason);
            }

            // The caller receives a new stream positioned at 0 and is responsible for disposing
            // it.
            return new System.IO.MemoryStream(Encoding.ASCII.GetBytes(csv.ToString()));
        }

        /// <summary>
        /// Finds the latest undeleted change where the field was set to the given value. Table is
        /// compared with table.ToString(), and LogValue writes LogTableType names, so a match
        /// requires this LogType member to have the same name. Returns null for an empty
        /// identifierId or when nothing matches.
        /// </summary>
        public static LoggedValue GetLastLoggedValue(LogType table, string identifierId, string field, string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(identifierId))
            {
                return dc.LoggedValues.Where(a => a.Deleted == false && a.Table == table.ToString() && a.TableId == identifierId && a.Field == field && a.NewValue == value).OrderByDescending(a => a.Created).FirstOrDefault();
            }
            else
                return null;
        }

        /// <summary>
        /// Reads the text of the first version element in /Deploy/settings.xml under the site root.
        /// Returns an empty string outside a request or when the element is absent. Log calls this
        /// for every entry, so the file is loaded each time.
        /// </summary>
        public static string GetVersion()
        {
            var t = "";
            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the file are not fetched.
            doc.XmlResolver = null;
            HttpContext context = HttpContext.Current;
           
            if (context != null)
            {
                doc.Load(context.Server.MapPath("/Deploy/settings.xml"));
                var nodes = doc.GetElementsByTagName("version");

                // The XmlNodeList indexer returns null past the end of the list, so this check
                // also covers a file with no version element.
                if (nodes != null && nodes[0] != null)
                {
                    t = nodes[0].InnerText;
                }
            }

            return t;
        }

        /// <summary>
        /// Flat row returned by GetData. The string properties format Date with the current culture
        /// and return an empty string when Date is null.
        /// </summary>
        public class LogData
        {
            public DateTime? Date { get; set; }
            public string DateString
            {
                get
                {
                    return Date.HasValue ? Date.Value.ToShortDateString() : "";
                }
            }
            public string DateTimeString
            {
                get
                {
                    return Date.HasValue ? Date.Value.ToString() : "";
                }
            }
            public string Time
            {
                get
                {
                    return Date.HasValue ? Date.Value.ToShortTimeString() : "";
                }
            }
            public string User { get; set; }
            public string Action { get; set; }
            public string Reason { get; set; }
            public int? LoggedType { get; set; }
        }

        /// <summary>
        /// Plain carrier that holds the log type, address and account as text.
        /// </summary>
        public class LoggedDataOut
        {
            public DateTime? ActionDate { get; set; }
            public string LoggedType { get; set; }
            public string User { get; set; }
            public string Action { get; set; }
            public string Reason { get; set; }
            public string Address { get; set; }
            public string Account { get; set; }
        }

        /// <summary>
        /// Snapshot shape that LogTable serialises into LoggedTableData.Before and After. Renaming
        /// a property changes its XML element name, so snapshots taken before and after a rename
        /// differ in their element names.
        /// </summary>
        [Serializable]
        public class AddressOut
        {
            public string Name { get; set; }
            public string Line1 { get; set; }
            public string Line2 { get; set; }
            public string Line3 { get; set; }
            public string County { get; set; }
            public string Town { get; set; }
            public string Postcode { get; set; }
            public bool Active { get; set; }
            public int? AddressTypeId { get; set; }
            public int? AreaId { get; set; }
            public string ContactEmail { get; set; }
            public string ContactName { get; set; }
            public string ContactTel { get; set; }
            public string EXTRef { get; set; }
            public string EXTRef1 { get; set; }
            public string EXTRef2 { get; set; }
            public string EXTRef3 { get; set; }
            public string EXTRef4 { get; set; }
            public string InvComment { get; set; }
            public int? InvMaxItems { get; set; }
            public string InvTerms { get; set; }
            public string NominalAccount { get; set; }
            public string NominalCost { get; set; }
            public string NominalDept { get; set; }
            public string Notes { get; set; }
            public bool? OnStop { get; set; }
            public bool? Postal { get; set; }
            public string Rep { get; set; }
            public int? SalesRepId { get; set; }
            public int? SicId { get; set; }
            public bool Trade { get; set; }
            public string Type { get; set; }
            public long? UPRN { get; set; }
            public int? USRN { get; set; }
            public int? VatCodeId { get; set; }
            public int? ZoneId { get; set; }
        }

        /// <summary>
        /// Chooses which column of the LoggedTableData row LogTable fills.
        /// </summary>
        public enum LogTableAction
        {
            Before,
            After
        }

        /// <summary>
        /// Renders a job's log as HTML table rows after mapping the operation type to its edit log
        /// type. Any type other than SkipJob, MaterialJob or Timetable falls back to DriverRun. An
        /// empty list yields a single "No log entries found!" row.
        /// </summary>
        public static string GetLogDetails(long jobId, OperationJobType opsType, ZalroniaDataContext dc)
        {
            var type = opsType == OperationJobType.SkipJob ? LogType.SkipJobEdit : opsType == OperationJobType.MaterialJob ? LogType.MaterialJobEdit : opsType == OperationJobType.Timetable ? LogType.TimetableEdit : LogType.DriverRun;
            var logList = JobHelper.GetLogData(jobId, type, dc);
            StringBuilder sb = new StringBuilder();
            if (logList.Any())
            {
                foreach (var item in logList)
                    sb.Append(
                        string.Format("<tr><td class='tdLogCreated smallSideTextLeft'>{0}<br/>{1}</td><td class='tdLogType smallSideTextLeft' style='padding:2px 3px 0px 3px;'>{2}</td><td class='tdLogDesc'>{3}</td></tr>",
                        item.ActionDate, HttpUtility.HtmlEncode(item.User), HttpUtility.HtmlEncode(item.Action), HttpUtility.HtmlEncode(item.Reason)));
            }
            else
            {
                sb.Append("<tr><td>No log entries found!</td></tr>");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Builds the relative URL of the logged data page for a ticket. TicketTypeId is parsed as
        /// a MobileApplicationType name or number. Order, Weighbridge, SiteDiary and SilverTicket
        /// map to a LogType, and anything else, including an unparsable value, puts -1 in the type
        /// parameter; for example, "Order" gives the integer of SkipJobEdit.
        /// </summary>
        public static string GetATicketsLoggedActivityURL(string TicketId, string TicketTypeId)
        {
            StringBuilder sb = new StringBuilder();

            // Translate TicketTypeId
            MobileApplicationType recordType;
            LogType logTypeId = (LogType)(-1);
            // Enum.TryParse also accepts numeric strings, even ones with no named member. Those
            // values reach the switch, match no case and keep -1.
            if (Enum.TryParse(TicketTypeId, out recordType))
            {
                switch(recordType)
                {
                    case MobileApplicationType.Order:               logTypeId = LogType.SkipJobEdit; break;
                    case MobileApplicationType.Weighbridge:         logTypeId = LogType.Collection; break;
                    case MobileApplicationType.SiteDiary:           logTypeId = LogType.MaterialJobEdit; break;
                    case MobileApplicationType.SilverTicket:        logTypeId = LogType.DriverRun; break;
                }
            }

            // Construct URL
            sb.AppendFormat("/Transactions/LoggedData.aspx?admin=false&type={0}&LookupId={1}", ((int)logTypeId).ToString("d"), TicketId);

            return sb.ToString();
        }

        #endregion

        #endregion
    }
}
