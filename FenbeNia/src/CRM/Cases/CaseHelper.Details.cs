/*
 * Helper routines for CRM cases, built on one ZalroniaDataContext that every database-touching
 * method takes as a parameter. They cover dashboard counts, default assignees, who has recently
 * viewed a case, file uploads, related-page links, progress bars, status changes, account lookups
 * and email settings. CaseData keeps the case type as a string in TypeName, and its Type,
 * TypeString and FriendlyTypeName properties parse that string back into the enum. GetLinks
 * switches on that parsed Type. LogWhenUserViewedCase writes the per-user view rows that
 * GetLastViewedUsers later reads within a ten-minute window. LogWhenUserViewedCase and
 * ChangeStatus submit their own changes, so callers do not need to call SubmitChanges afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenbeNia;
using FenbeNia.CRM.Cases;
using FenbeNia.CRM.Events;
using Zalronia.Core;
using Zalronia.Core.CRM;
using Zalronia.DataBase;


namespace FenbeNia.CRM.Cases
{
    public partial class CaseHelper
    {

        /// <summary>
        /// Flat view of a case for exception listings. The CaseData constructor fills the case
        /// fields, but not Driver, Route, Agent or the three Event* text fields; those stay null
        /// unless set separately.
        /// </summary>
        public class CaseException
        {
            public string Driver { get; set; }
            public string Route { get; set; }
            public string Agent { get; set; }
            public string EventNotes { get; set; }
            public string EventComments { get; set; }
            public string EventSubject { get; set; }

            public int Id { get; set; }
            public string ExceptionType { get; set; }
            public string Description { get; set; }
            public string TypeName { get; set; }
            public string StatusCode { get; set; }
            public string AccountNo { get; set; }
            public string AddressName { get; set; }
            public DateTime? Created { get; set; }
            public string CreatedBy { get; set; }
            public DateTime? LastModified { get; set; }
            public string LastModifiedBy { get; set; }
            public int EventCount { get; set; }
            public int CompletedEventCount { get; set; }
            public string Category { get; set; }


            /// <summary>
            /// Parameterless constructor so the object can be built with an initializer or by a
            /// serializer and filled field by field.
            /// </summary>
            public CaseException()
            {

            }


            /// <summary>
            /// Copies fourteen fields from a CaseData one to one. The data argument must not be
            /// null, or the first read throws.
            /// </summary>
            public CaseException(CaseData data)
            {
                Id = data.Id;
                ExceptionType = data.ExceptionType;
                Description = data.Description;
                TypeName = data.TypeName;
                StatusCode = data.StatusCode;
                AccountNo = data.AccountNo;
                AddressName = data.AddressName;
                Created = data.Created;
                CreatedBy = data.CreatedBy;
                LastModified = data.LastModified;
                LastModifiedBy = data.LastModifiedBy;
                EventCount = data.EventCount;
                CompletedEventCount = data.CompletedEventCount;
                Category = data.Category;
            }

        }


        public partial class CaseData
        {
            public int Id { get; set; }

            /// <summary>
            /// Nullable view over TypeName. Validation reports a missing value as "Please choose a
            /// Case Type".
            /// </summary>
            [System.ComponentModel.DisplayName("Case Type")]
            [System.ComponentModel.DataAnnotations.Required(ErrorMessage = "Please choose a {0}")]
            public Zalronia.Core.CRM.Case.Types? Type
            {
                get
                {
                    // Enum.Parse needs TypeName to match an enum member name exactly; any other
                    // non-empty text throws ArgumentException rather than returning null.
                    if (!string.IsNullOrEmpty(TypeName))
                        return (Zalronia.Core.CRM.Case.Types)Enum.Parse(typeof(Zalronia.Core.CRM.Case.Types), TypeName);

                    return null;
                }
                set
                {
                    // Setting null stores an empty string, because ToString on an empty nullable
                    // gives "". The getter then reads that back as null, so a round trip keeps
                    // null.
                    TypeName = value.ToString();
                }
            }
            public int? TypeId { get; set; }

            public string TypeString
            {
                get
                {
                    // Returns the display text from CaseTypeHelper, or an empty string when no
                    // type is set.
                    if (Type.HasValue)
                    {
                        return CaseTypeHelper.ConvertTypeToString(Type.Value);
                    }
                    return "";
                }
            }

            public string TypeName { get; set; }
            /// <summary>
            /// Gives the same result as TypeString, reached by parsing TypeName directly; it throws
            /// on the same unmatched names.
            /// </summary>
            public string FriendlyTypeName
            {
                get
                {
                    if (!string.IsNullOrEmpty(TypeName))
                        return CaseTypeHelper.ConvertTypeToString((Zalronia.Core.CRM.Case.Types)Enum.Parse(typeof(Zalronia.Core.CRM.Case.Types), TypeName));
                    return "";
                }
            }

            /// <summary>
            /// Id of the record this case relates to. GetLinks looks it up in the Collections,
            /// SkipJobs or MaterialJobs table, depending on Type.
            /// </summary>
            [System.ComponentModel.DisplayName("Type Ref Id")]
            public int? TypeLookupId { get; set; }

            [System.ComponentModel.DisplayName("Type Reference")]
            public string TypeLookupCode { get; set; }
            public int? CategoryId { get; set; }

            [System.ComponentModel.DataAnnotations.Required(ErrorMessage = "Please choose a {0}")]
            public string Category { get; set; }
            [System.ComponentModel.DisplayName("Supplier")]
            public string Supplier { get; set; }

            public int? StatusId { get; set; }
            [System.ComponentModel.DisplayName("Status Code")]
            [System.ComponentModel.DataAnnotations.Required(ErrorMessage = "Please choose a {0}")]
            public string StatusCode { get; set; }
            [System.ComponentModel.DisplayName("Status")]
            public string Status { get; set; }
            public string StatusDescription { get; set; }

            public int? AccountId { get; set; }
            [System.ComponentModel.DisplayName("Account No")]
            public string AccountNo { get; set; }
            [System.ComponentModel.DisplayName("Account")]
            public string AccountName { get; set; }

            public int? AddressId { get; set; }
            [System.ComponentModel.DisplayName("Address No")]
            public string AddressNo { get; set; }
            public string AddressName { get; set; }
        }

        /// <summary>
        /// Builds the list of counters for the case dashboard. Each counter runs its own Count
        /// query against the context.
        /// </summary>
        public static List<StatItem> GetCaseStats(string user, bool homepage, ZalroniaDataContext dc)
        {
            var mvm = new List<StatItem>();

            // Open status ids are fetched once and reused by every counter below.
            var openStatuses = EventStatusHelper.GetOpenStatusTypes(dc);

            // Cases assigned to this user. A case counts when it is not deleted, is open, and has
            // a non-deleted event with a non-deleted assignee whose username matches the user in
            // any letter case. It counts as open when its StatusId is in the open list, or when
            // the list is empty or the case has no StatusId.
            mvm.Add(new StatItem { User = user, Title = "Open Cases", Total = dc.Cases.Where(a => !a.Deleted && (openStatuses.Any() && a.StatusId.HasValue ? openStatuses.Contains(a.StatusId.Value) : true) && a.Events.Any(e => !e.Deleted && e.EventAssignees.Any(ee => !ee.Deleted && ee.Username != null && ee.Username.ToLower() == user.ToLower()))).Select(a => a.Id).Count() });
            // The same open-case count across all users. User is left unset, which tells this item
            // apart from the first.
            mvm.Add(new StatItem { Title = "Open Cases", Total = dc.Cases.Where(a => !a.Deleted && (openStatuses.Any() && a.StatusId.HasValue ? openStatuses.Contains(a.StatusId.Value) : true)).Select(a => a.Id).Count() });

            if (homepage)
            {
                // One counter per open status, not filtered by user. Cases with no StatusId never
                // match here, so the per-status totals can add up to less than the second counter.
                foreach (var status in openStatuses)
                {
                    mvm.Add(new StatItem { Group = "Status", Title = EventStatusHelper.GetStatusDescriptionById(status, dc), Total = dc.Cases.Where(a => !a.Deleted && a.StatusId == status).Select(a => a.Id).Count() });
                }
                foreach (var actionType in dc.EventActionTypes.Where(a => !a.Deleted))
                {
                    // Per non-deleted action type: the number of cases that have a non-deleted
                    // event of that type and a StatusId in the open list. Unlike the first two
                    // counters, a case with no status, or an empty open list, counts as not open
                    // here.
                    mvm.Add(new StatItem { Group = "Action", Title = actionType.Description, Total = dc.Cases.Where(a => !a.Deleted && a.Events.Any(e => e.ActionTypeId == actionType.Id && !e.Deleted) && a.StatusId.HasValue && openStatuses.Contains(a.StatusId.Value)).Select(a => a.Id).Count() });
                }
            }

            return mvm;
        }

        /// <summary>
        /// Finds the users set up to be assigned by default for a case type. A null exceptionTypeId
        /// or cancellationTypeId means that column is not filtered at all. For example, (type, 3,
        /// null) matches every non-deleted default row for that type with ExceptionTypeId 3,
        /// whatever its cancellation type.
        /// </summary>
        public static List<string> GetDefaultUsers(Zalronia.Core.CRM.Case.Types type, int? exceptionTypeId, int? cancellationTypeId, ZalroniaDataContext dc)
        {
            // Distinct runs in the query, so a user listed in several matching rows comes back
            // once.
            var users = dc.CaseUserAssignedDefaults.Where(a => !a.Deleted && a.CaseTypeId == (int)type && (exceptionTypeId != null ? a.ExceptionTypeId == exceptionTypeId : true) && (cancellationTypeId != null ? a.CancellationTypeId == cancellationTypeId : true)).Select(a => a.User).Distinct();

            return users.ToList();
        }

        public static void LogWhenUserViewedCase(int caseId, string user, ZalroniaDataContext dc)
        {
            //log last time user has viewed case
            var userLastViewed = dc.CaseUserLastVieweds.Where(a => !a.Deleted && a.CaseId == caseId && a.User != null && a.User.ToLower() == user.ToLower()).FirstOrDefault();
            // The first view by this user makes a new row, with Created and CreatedBy set only
            // then. Later views reuse that row and update only the fields below.
            if (userLastViewed == null)
            {
                userLastViewed = new CaseUserLastViewed
                {
                    Created = DateTime.Now,
                    CreatedBy = user,
                    CaseId = caseId,
                    User = user
                };
                dc.CaseUserLastVieweds.InsertOnSubmit(userLastViewed);
            }
            userLastViewed.LastModified = DateTime.Now;
            userLastViewed.LastModifiedBy = user;
            userLastViewed.TimeLastViewed = DateTime.Now;
            // Saves immediately, so each call is one database round trip and the view is visible
            // to GetLastViewedUsers straight away.
            dc.SubmitChanges();
        }

        /// <summary>
        /// Lists the other users who viewed this case in the last ten minutes, newest first. A view
        /// nine minutes ago is included; one eleven minutes ago is not. The calling user is left
        /// out by a case-insensitive name match.
        /// </summary>
        public static List<LastViewedUser> GetLastViewedUsers(int caseId, string user, ZalroniaDataContext dc)
        {
            var fromTime = DateTime.Now.AddMinutes(-10);
            return dc.CaseUserLastVieweds.Where(a => !a.Deleted && a.CaseId == caseId && a.User != null && a.User.ToLower() != user.ToLower() && a.TimeLastViewed >= fromTime).OrderByDescending(a => a.TimeLastViewed).Select(a => new LastViewedUser { User = a.User, LastViewed = a.TimeLastViewed }).ToList();
        }

        /// <summary>
        /// Stores each posted file against the case as an image or document, depending on
        /// caseUploadType. Rejected files are reported as text in the response's Error. An empty
        /// Error means no file was rejected for its type or size.
        /// </summary>
        public static CaseUploadResponse UploadFile(long caseId, string caseUploadType, System.Web.HttpFileCollection uploadedFiles, string user, Zalronia.DataBase.ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage)
        {
            var mvm = new CaseUploadResponse();
            mvm.CaseId = caseId;

            UploadFileType ft;
            // Maps the upload kind string. Any value not listed, including null, is treated as an
            // image upload.
            switch (caseUploadType)
            {
                case "image":
                    ft = UploadFileType.Image;
                    break;
                case "document":
                    ft = UploadFileType.Document;
                    break;
                case "caseflowdocument":
                    ft = UploadFileType.CaseFlowDocument;
                    break;
                default:
                    ft = UploadFileType.Image;
                    break;
            }


            // Collects one line per rejected file, each starting with a newline, so the error text
            // is just these lines joined together.
            var json = new System.Text.StringBuilder();
            for (var i = 0; i < uploadedFiles.Count; i++)
            {
                var postedFile = uploadedFiles[i];
                // The name is lowercased first, so both the stored name and the extension checks
                // below ignore letter case.
                var fileName = postedFile.FileName.ToLower();

                // Keeps only the part after the last backslash. For example, "c:\docs\scan.pdf"
                // becomes "scan.pdf".
                if (fileName.LastIndexOf("\\") != -1)
                {
                    fileName = fileName.Substring(fileName.LastIndexOf("\\") + 1);
                }

                // Files with an empty name, or with no dot in the name, are skipped with no error
                // line.
                if (!String.IsNullOrEmpty(fileName))
                {
                    int lastIndexOfDot = fileName.LastIndexOf(".");
                    if (lastIndexOfDot != -1)
                    {
                        // The extension includes the dot. For example, "report.final.xlsx" gives
                        // ".xlsx", taken from the last dot.
                        var ext = fileName.Substring(lastIndexOfDot);
                        const string blank = "";
                        const string docNo = "";
                        switch (ft)
                        {
                            case UploadFileType.Image:
                                if (ext == ".png" || ext == ".gif" || ext == ".jpg" || ext == ".jpeg" || ext == ".bmp" || ext == ".tif")
                                {
                                    // Images over the configured image limit are reported and not
                                    // stored. Documents use a separate limit,
                                    // DocumentMaxUploadSize.
                                    if (postedFile.ContentLength > AppConfig.Value.Image.MaxUploadSize)
                                    {
                                        json.Append(String.Format("\n{0} File size is too big, max upload size {1}, your size is {2}", fileName, AppConfig.Value.Image.MaxUploadSize, postedFile.ContentLength));
                                    }
                                    else
                                    {
                                        int imageId = ImageHelper.AddImage(name: fileName, imageUrl: blank, relationId: caseId, upload: null, fileData: null, storeType: StoreType.Case, ext: ext, resize: "100", user: user, imageSelector: null, file: postedFile, dc: dc, dcImage: dcImage);
                                        // The upload is logged only when AddImage returns a
                                        // positive id.
                                        if (imageId > 0)
                                        {
                                            LogHelper.Log(Zalronia.Core.LogAction.Create, String.Format("Case image {0} uploaded by {1}", fileName, user), lookupId: caseId.ToString(), type: LogType.Case, dc: dc);
                                        }
                                    }
                                }
                                else
                                {
                                    json.Append(String.Format("\n{0} File type not allowed", fileName));
                                }
                                break;

                            case UploadFileType.Document:
                            case UploadFileType.CaseFlowDocument:
                                if (ext == ".pdf" || ext == ".doc" || ext == ".txt" || ext == ".docx" || ext == ".csv" || ext == ".tsv" || ext == ".xls" || ext == ".xlsx")
                                {
                                    if (postedFile.ContentLength > AppConfig.Value.DocumentMaxUploadSize)
                                    {
                                        json.Append(String.Format("\n{0} File size is too big, max upload size {1}, your size is {2}", fileName, AppConfig.Value.DocumentMaxUploadSize, postedFile.ContentLength));
                                    }
                                    else
                                    {
                                        // The whole document is read into memory as a byte array
                                        // and handed to DocumentHelper, instead of passing the
                                        // stream.
                                        byte[] theData = null;

                                        if (postedFile != null)
                                        {
                                            using (var br = new System.IO.BinaryReader(postedFile.InputStream))
                                            {
                                                theData = br.ReadBytes(postedFile.ContentLength);
                                            }
                                        }

                                        // Plain documents are stored as StoreType.Case and
                                        // case-flow documents as StoreType.CaseFlow. The log type
                                        // below follows the same split.
                                        long documentId = DocumentHelper.AddDocument(fileName, blank, caseId.ToString(), (ft == UploadFileType.Document ? StoreType.Case : StoreType.CaseFlow), docNo, false, false, fup: null, otherDataSource: theData, sendNotificationEmail: false, targetType: DocumentTargetType.None, user: user, dc: dc, dcDocument: dcImage);
                                        if (documentId != 0)
                                        {
                                            LogHelper.Log(Zalronia.Core.LogAction.Create, String.Format("Case document {0} uploaded by {1}", fileName, user), lookupId: caseId.ToString(), type: (ft == UploadFileType.Document ? LogType.Case : LogType.CaseFlowDocument), dc: dc);
                                        }
                                    }
                                }
                                else
                                {
                                    json.Append(String.Format("\n{0} File type not allowed", fileName));
                                }
                                break;
                        }
                    }
                }
            }

            mvm.Error = json.ToString();
            return mvm;
        }
        
        /// <summary>
        /// Builds navigation links to the record a case relates to. Types other than the three
        /// handled here, or a related record that cannot be found, give an empty list.
        /// </summary>
        public static List<LinkItem> GetLinks(CaseData caseData, ZalroniaDataContext dc)
        {
            var list = new List<LinkItem>();

            switch (caseData.Type)
            {
                case Zalronia.Core.CRM.Case.Types.TradeCollection:
                    {
                        Collection collection = dc.Collections.FirstOrDefault(a => a.Id == caseData.TypeLookupId);
                        if (collection != null)
                        {
                            list.Add(new LinkItem { Text = "View Collection", Hyperlink = String.Format("/Modules/Trade/Rounds/Operations/CollectionDetails.aspx?id={0}", collection.Id) });
                            list.Add(new LinkItem { Text = "View Round", Hyperlink = String.Format("/Modules/Trade/Rounds/Operations/RoundDetails2.aspx?id={0}", collection.RoundId) });

                            TradeContractItem tradeContractItem = CollectionHelper.GetTradeContractItem(collection.Id, dc);
                            if (tradeContractItem != null)
                            {
                                list.Add(new LinkItem { Text = "View Contract ", Hyperlink = String.Format("/Modules/Trade/Contracts/Contract.aspx?Id={0}", tradeContractItem.ContractId) });
                                list.Add(new LinkItem { Text = "View Contract Item", Hyperlink = String.Format("/Modules/Trade/Contracts/ViewContractItem.aspx?contractId={0}&id={1}", tradeContractItem.ContractId, tradeContractItem.Id) });
                            }
                        }
                    }
                    break;
                case Zalronia.Core.CRM.Case.Types.SkipJob:
                    {
                        SkipJob skipJob = dc.SkipJobs.FirstOrDefault(a => a.Id == caseData.TypeLookupId);
                        if (skipJob != null)
                        {
                            // The input screen page name ends with the skipinputtemplate setting,
                            // falling back to "0". With no setting the link is
                            // SkipInputScreen0.aspx?orderId=...
                            string page = String.Format("/Modules/Skip/InputScreens/SkipInputScreen{0}.aspx", SettingsHelper.LoadSettingWithDefault("skipinputtemplate", "0", dc));

                            list.Add(new LinkItem { Text = "View Order", Hyperlink = String.Format("{0}?orderId={1}", page, skipJob.OrderId) });
                            list.Add(new LinkItem { Text = "View Outstanding Tickets", Hyperlink = "/Modules/Skip/SkipTickets3.aspx" });
                            //check if uses new multi vehicle ops
                            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opsusemultivehiclescreen", dc), false))
                            {
                                list.Add(new LinkItem { Text = "View Operations", Hyperlink = "/ops/operations/?type=Skip" });
                            }
                            else
                            {
                                list.Add(new LinkItem { Text = "View Operations", Hyperlink = "/Modules/Operations.aspx?type=Skip" });
                            }
                        }
                    }
                    break;
                case Zalronia.Core.CRM.Case.Types.MaterialJob:
                    {
                        var materialJob = dc.MaterialJobs.FirstOrDefault(a => a.Id == caseData.TypeLookupId);
                        if (materialJob != null)
                        {
                            string page = String.Format("/Modules/Material/InputScreens/MaterialInputScreen{0}.aspx", SettingsHelper.LoadSettingWithDefault("materialinputtemplate", "0", dc));

                            list.Add(new LinkItem { Text = "View Order", Hyperlink = String.Format("{0}?orderId={1}", page, materialJob.MaterialOrderId) });
                            list.Add(new LinkItem { Text = "View Outstanding Tickets", Hyperlink = "/Modules/Material/MaterialTickets2.aspx" });
                            list.Add(new LinkItem { Text = "View Operations", Hyperlink = "/Modules/Operations.aspx?type=Material" });
                        }
                    }
                    break;
            }

            return list;
        }

        /// <summary>
        /// Builds one progress step per non-deleted event of the case, ordered by ActionDate and
        /// numbered from 0. An unknown case id, or a case with no such events, gives an empty list.
        /// </summary>
        public static List<CaseProgressItem> GetCaseProgress(int caseId, ZalroniaDataContext dc)
        {
            var caseData = dc.Cases.Where(x => x.Id == caseId).FirstOrDefault();

            var progressItems = new List<CaseProgressItem>();

            if (caseData != null)
            {
                var i = 0;
                var events = caseData.Events.Where(a => !a.Deleted).OrderBy(a => a.ActionDate);
                if (events.Any())
                {
                    // Integer division shares the bar equally. Three events give a width of 33
                    // each, totalling 99, and more than 100 events give a width of 0.
                    var width = 100 / events.Count();
                    foreach (var e in caseData.Events.Where(a => !a.Deleted).OrderBy(a => a.ActionDate))
                    {
                        var item = new CaseProgressItem();

                        item.Order = i;
                        item.Name = e.Subject;
                        item.Width = width;
                        // A step is complete only when its event status code is exactly "COM"; a
                        // null status counts as not complete.
                        item.Complete = e.EventStatus != null && e.EventStatus.Code == "COM";
                        progressItems.Add(item);

                        i++;
                    }
                }
            }

            return progressItems;
        }

        /// <summary>
        /// Sets the case status by status code and, if asked, the status of its events too. Returns
        /// true whenever the case exists, even when nothing changed because the case was already
        /// closed. Returns false only for an unknown id.
        /// </summary>
        public static bool ChangeStatus(int id, string status, bool updateSubEvent, string user, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage)
        {
            var caseData = dc.Cases.Where(x => x.Id == id).FirstOrDefault();

            if (caseData != null)
            {
                //need to check what the current status for the case is
                //if the case is opened save the id of the event status that is being saved
                var oldStatus = caseData.Status != null ? caseData.Status.Code.ToLower() : "";
                // A case whose current code is "complete" or "cancelled", in any letter case, is
                // left unchanged and nothing is logged. A case with no status can be changed.
                if (oldStatus != "complete" && oldStatus != "cancelled")
                {
                    caseData.Status = EventStatusHelper.GetEventStatusByCode(status, dc);
                    caseData.LastModified = DateTime.Now;
                    caseData.LastModifiedBy = user;

                    if (updateSubEvent)
                    {
                        // Each non-deleted event follows the same closed-status rule on its own.
                        // Already completed or cancelled events keep their status while the others
                        // take the new one.
                        foreach (var ev in caseData.Events.Where(a => !a.Deleted))
                        {
                            var oldEventStatus = ev.EventStatus != null ? ev.EventStatus.Code.ToLower() : "";
                            if (oldEventStatus != "complete" && oldEventStatus != "cancelled")
                            {
                                ev.EventStatus = EventStatusHelper.GetEventStatusByCode(status, dc);
                                ev.LastModified = DateTime.Now;
                                ev.LastModifiedBy = user;
                            }
                        }
                    }

                    // The case and event changes are saved in one submit, before the log entry is
                    // written.
                    dc.SubmitChanges();

                    LoggedDataHelper.Log(Zalronia.Core.LogAction.Create, String.Format("Case {0} status updated to {1}", caseData.Id, status), caseData.AccountId, caseData.AddressId, caseData.Id.ToString(), LogType.Case, dc);
                }

                return true;
            }
            return false;
        }

        public static string EmailDefaultBody = "<div style='font-family:arial;font-size:12px;'>" +
            "Case Event Email<br/><br/>" +
            "This is a copy of the CRM Case Event log, which has been createdby @createdby on @createddate at @createdtime<br/><br/>" +
            "<div style='margin-bottom:5px;'><b>Case No:</b> @caseno</div>" +
            "<div style='margin-bottom:5px;'><b>Case Description:</b> @casereference</div>" +
            "<div style='margin-bottom:5px;'><b>Status:</b> @casestatus</div>" +
            "<br/><br/>" +
            "<br/></div>";

        public static string EmailDefaultEventHeadHtml = "<div style='font-family:arial;font-size:14px;font-weight:bold;margin-bottom:5px;margin-bottom:25px;'>Case Events</div>";
        public static string EmailDefaultEventBodyHtml = "<div style='border-top:1px dashed #e2e2e2;width:600px;padding:10px;margin-bottom:20px;font-family:arial;font-size:12px;'>" +
            "<div style='font-size:16px;padding-bottom:5px;text-decoration:uppercase;'>@subject</div>" +
            "<div style='font-size:11px;color:gray;margin-bottom:10px;'>Created: @created</div>" +
            "<div style='margin-bottom:10px;'><span style='background-color:#fff6d9;padding:10px;border-1px solid #EFDAA3;display:inline-block;'>@actiontype</span>&nbsp;<span style='background-color:#fff6d9;padding:10px;border-1px solid #EFDAA3;display:inline-block;'>@status</span></div>" +
            "@notes" +
            "<br></div>";

        /// <summary>
        /// Looks up an account by its number for a new case. A null or empty number, or an unknown
        /// account, returns an empty result with AccountId and Priority left at their defaults.
        /// </summary>
        public static CaseAccountDetails GetAccountDetails(string accountNo, ZalroniaDataContext dc)
        {
            var result = new CaseAccountDetails();

            if (!string.IsNullOrEmpty(accountNo))
            {
                var account = AccountHelper.GetAccountFromAccountNo(accountNo, dc);
                if (account != null)
                {
                    result.AccountId = account.Id;
                    result.AccountNo = account.AccountNo;
                    result.Name = account.Name;
                    // An account with no default case priority gets priority 0.
                    result.Priority = account.CasePriorityDefaultId != null ? account.CasePriorityDefaultId.Value : 0;
                }
            }

            return result;
        }

        /// <summary>
        /// Loads the case email subject and body from settings, falling back to "Email Case" and
        /// EmailDefaultBody. Images and attachments are always switched on here; no setting
        /// controls them.
        /// </summary>
        public static CaseEmailDetails GetEmailDetails(ZalroniaDataContext dc)
        {
            var mvm = new CaseEmailDetails();
            mvm.Subject = SettingsHelper.LoadSettingWithDefault("CRMCaseEventEmailSubject", "Email Case", dc);
            mvm.Body = SettingsHelper.LoadSettingWithDefault("CRMCaseEventEmailBody", CaseHelper.EmailDefaultBody, dc);
            mvm.SendImages = true;
            mvm.SendAttachments = true;
            return mvm;
        }

        


    }
}
