/*
 * Talks to an external job service over HTTP with a bearer token. Each request first logs in with
 * the stored username and password, then sends the call and parses the JSON reply, including the
 * body of a failed request. On top of that sit the operations: fetching unaccepted jobs and
 * turning them into unsaved SolderiaJob objects, accepting a job, sending status and image updates
 * as hand-built JSON, and emailing a reject or query message to a configured address list. Status
 * updates write each stage's first-sent time and a received flag onto the job's SolderiaJob, then
 * submit the data context. SolderiaUnscheduledJob maps the fetched JSON and derives product, waste
 * type, notes and dates from raw fields unless values were set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Text;
using System.IO;
using System.Net;
using Zalronia.Core;
using Zalronia.Core.Solderia;
using FenbeNia.Solderia;
using System.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections;
using Zalronia.DataBase;
using Core = Zalronia.Core;

namespace FenbeNia.External.Solderia
{
    /// <summary>
    /// Static-only helper. Every public method takes a ZalroniaDataContext, which supplies the
    /// settings and receives the log rows.
    /// </summary>
    public class ExternalSolderiaHelper
    {
        /// <summary>
        /// Builds the base as the lower-cased configured URL followed directly by targetApi, gets a
        /// fresh token from base + "/login", and then sends the call to base + "/" + apiUrlPath
        /// with the given verb and body. With base URL U and targetApi "generic", the login goes to
        /// U + "generic/login" and the jobs call to U + "generic/jobs/unaccepted". On a
        /// WebException the error body is parsed instead, so callers get one JObject either way and
        /// must check its success field.
        /// </summary>
        private static JObject CallSolderiaAPI(string targetApi, string apiUrlPath, string method, ZalroniaDataContext dc, string data = "")
        {
            string url = SettingsHelper.LoadSetting("solderia_url", dc);
            // A null setting stays null instead of throwing. The whole URL, including its path, is
            // lower-cased.
            url = url != null ? url.ToLower() : url;
            string apiurl = url + targetApi;
            // GetAuthenticationToken returns an empty string on any login failure, and the call
            // below still goes out with it. The reply then decides the outcome.
            string authToken = GetAuthenticationToken(apiurl, dc);
            try
            {
                LogHelper.Log(LogAction.External, "Sending Request to - URL: " + apiurl + "/" + apiUrlPath + " - Data sent: " + data, null, null, "", LogType.Solderia, dc);

                // The method string ("Get", "Post", "Patch") is passed through as the HTTP verb.
                // The reply must be a JSON object, not an array, because JObject.Parse follows.
                var response = HttpGet.GetJSONDataUsingBearerToken(apiurl + "/" + apiUrlPath, authToken, method, data);
                return JObject.Parse(response);
            }
            catch (WebException ex)
            {
                //This occurs when we are sent 400 bad request from solderia api, we log the response
                var streamReader = new StreamReader(ex.Response.GetResponseStream());
                // Callers read success and errors from this object the same way as from a normal
                // reply.
                var error = streamReader.ReadToEnd().Trim();
                return JObject.Parse(error);
            }
        }

        /// <summary>
        /// Posts the stored username and password as JSON and returns data.token from the reply. It
        /// returns an empty string when the reply's success is false, after joining its errors into
        /// the log. It also returns an empty string when anything throws, such as a reply that is
        /// not JSON.
        /// </summary>
        private static string GetAuthenticationToken(string apiurl, ZalroniaDataContext dc)
        {
            apiurl += "/login";
            string username = SettingsHelper.LoadSetting("solderia_username", dc);
            string password = SettingsHelper.LoadSetting("solderia_password", dc);
            try
            {
                // The logged request shows the username, but the password is replaced with
                // asterisks.
                LogHelper.Log(LogAction.External, "Getting Authentication Token - URL: " + apiurl + " - Data: {\"username\": \"" + username + "\", \"password\": \"********\"}", null, null, "", LogType.Solderia, dc);
                var response = HttpPost.PostJSONData(apiurl, "{\"username\": \"" + username + "\", \"password\": \"" + password + "\"}");
                // The regex keeps the "token": " prefix and replaces everything up to the next
                // quote, so {"token": "abc"} is logged as {"token": "********"}.
                LogHelper.Log(LogAction.External, "RESULT - " + System.Text.RegularExpressions.Regex.Replace(response, "(\"token\"\\s*:\\s*\")[^\"]*", "$1********"), null, null, "", LogType.Solderia, dc);

                JObject data = JObject.Parse(response);
              
                // CastAsBool reads the string form of success. If the reply has no success field,
                // SelectToken returns null, ToString throws, and the catch below returns an empty
                // token.
                if (SettingsHelper.CastAsBool((data.SelectToken("success")).ToString()))
                {
                    // Trim strips spaces and curly braces from both ends of the token only,
                    // leaving inner characters alone.
                    string token = (data.SelectToken("data.token")).ToString().Trim(' ', '{', '}');
                    var sb = new StringBuilder();
                    // The token is masked in the log text; the HTML wrapper only formats the log
                    // view.
                    sb.AppendLine("<blockquote style=\"word-wrap: break-word;max-width: 475px;\">");
                    sb.AppendLine("<span class=smallSideTextLeft>");
                    sb.AppendLine("********");
                    sb.AppendLine("</span>");
                    sb.AppendLine("</blockquote>");
                    // Only asterisks reach the log; the token itself goes back to the caller.
                    string message = "Successfully Recieved Authentication Token " + sb.ToString();
                    LogHelper.Log(LogAction.External, message, null, null, "", LogType.Solderia, dc);
                    
                    return token;
                }
                else
                {
                    // The errors are concatenated with no separator, so ["a","b"] is logged as ab.
                    var errorsArray = data.SelectToken("errors").ToArray();
                    string errors = "";
                    foreach (var error in errorsArray)
                    {
                        errors += error.ToString();
                    }
                    LogHelper.Log(LogAction.External, "Failed to Recieved Authentication Token - Errors From Solderia: " + errors, null, null, "", LogType.Solderia, dc);
                    return "";
                }

            }
            catch (Exception ex)
            {
                LogHelper.Log(LogAction.External, "Failed to Recieved Authentication Token - Unexpected Error: " + ex.Message, null, null, "", LogType.Solderia, dc);
                Console.WriteLine(ex.Message + " - " + ex.Source + " - " + ex.StackTrace);
                return "";
            }
        }

        /// <summary>
        /// Fetches unaccepted jobs and keeps only those whose IMA02 is exactly SKIP or RORO and
        /// whose movement code is not in the excluded list. The rest are converted into unsaved
        /// SolderiaJob objects. When success is false, the errors are joined with commas, logged
        /// under the given user, and thrown as a plain Exception.
        /// </summary>
        public static List<SolderiaJob> GetUnscheduledJobs(string user, ZalroniaDataContext dc)
        {
            var response = CallSolderiaAPI("generic", "jobs/unaccepted", "Get", dc, ""); 

            if (SettingsHelper.CastAsBool((response.SelectToken("success")).ToString()))
            {
                List<string> ExcludedMovementTypes = FenbeNia.Solderia.SolderiaHelper.GetExcludedMovementTypes();
                // The comparison is case-sensitive, so "skip" is dropped. Deserialising uses
                // SolderiaUnscheduledJob's mappings. Keys that are not mapped to a member go into
                // its extension data, which Product, WasteType and Notes read from.
                List<SolderiaUnscheduledJob> jobs = response.GetValue("data").ToObject<List<SolderiaUnscheduledJob>>().Where(a => (a.IMA02 == "SKIP" || a.IMA02 == "RORO") && !ExcludedMovementTypes.Contains(a.MovementCode)).ToList();
                return TranslateUnscheduledSolderiaJob(jobs, user, dc);
            }
            else
            {
                List<string> errors = response.GetValue("errors").ToObject<List<string>>();
                // An errors value of JSON null gives a null list and this fallback text.
                string error = errors != null ? string.Join(", ", errors) : "No errors on response";

                LogHelper.Log(LogAction.Error, "Solderia API get jobs failed - Errors: " + error, null, null, user, LogType.Solderia, dc);
                // The exception carries the same text that was just logged.
                throw new Exception(error);
            }
        }

        /// <summary>
        /// Posts an empty body to jobs/{bookingRef}/accept under the generic API. Nothing is thrown
        /// and the reply's errors are not read. Success maps to LogAction.Add and failure to
        /// LogAction.Error, and the caller is left to log the message.
        /// </summary>
        public static SolderiaAcceptJobResponse SendAcceptJob(string bookingRef, ZalroniaDataContext dc)
        {
            var response = CallSolderiaAPI("generic", "jobs/" + bookingRef + "/accept", "Post", dc, "");

            if (SettingsHelper.CastAsBool((response.SelectToken("success")).ToString()))
            {
                return new SolderiaAcceptJobResponse()
                {
                    LogAction = LogAction.Add,
                    Message = "Solderia successfully received accept job request " + bookingRef
                };
            }
            else
            {
                return new SolderiaAcceptJobResponse()
                {
                    LogAction = LogAction.Error,
                    Message = "Solderia failed to receive accept job request " + bookingRef
                };
            }

          
            
        }

        /// <summary>
        /// Sends one status update as a PATCH to supplier/movement and logs the outcome against the
        /// job's account, address and ticket. Either way, it then stamps the stage time through
        /// UpdateSolderiaStatusTimes. Any exception, including one from the database submit, comes
        /// back as a failed result carrying the exception message instead of being rethrown.
        /// </summary>
        public static SolderiaHelper.SolderiaResponseOut SendUpdateJobDetails(SkipJob job, SolderiaUpdateParams par, string user, ZalroniaDataContext dc)
        {
            try
            {
                string body = CreateRequestBody(par);
                var response = CallSolderiaAPI("supplier", "movement", "Patch", dc, body);

                // par.StatusCode chooses the time field to stamp and the result text, while
                // par.Status is the text sent in the body. The caller sets the two separately.
                var success = SettingsHelper.CastAsBool((response.SelectToken("success")).ToString());
                if (success)
                {
                    LogHelper.Log(LogAction.External, "Solderia Job " + job.SolderiaJob.BookingRef + " successfully sent update - " + par.Status, job.SkipOrder.AccountId, job.SkipOrder.AddressId, job.TicketNo, LogType.Solderia, dc);
                    UpdateSolderiaStatusTimes(job, par.StatusCode, success, user, dc);
                    // Enum.GetName gives the member name, so EnRoute produces "Successfully Sent
                    // EnRoute Message ". A value not defined in the enum gives null, which appears
                    // as an empty name.
                    return new SolderiaHelper.SolderiaResponseOut()
                    {
                        Success = true,
                        Message = "Successfully Sent " + Enum.GetName(typeof(SolderiaStatusCode), par.StatusCode) + " Message ",
                        Error = ""

                    };
                }
                else
                {
                    var errorsArray = response.SelectToken("errors").ToArray();
                    string errors = "";
                    foreach (var error in errorsArray)
                    {
                        errors += error.ToString();
                    }
                    LogHelper.Log(LogAction.External, "Solderia failed to recieve '" + par.Status + "' update for " + job.SolderiaJob.BookingRef + " - Errors from Solderia: " + errors, job.SkipOrder.AccountId, job.SkipOrder.AddressId, job.TicketNo, LogType.Solderia, dc);
                    // A failure still records the stage time, with its received flag false. A
                    // later resend keeps that first time and only updates the flag.
                    UpdateSolderiaStatusTimes(job, par.StatusCode, success, user, dc);
                    return new SolderiaHelper.SolderiaResponseOut()
                    {
                        Success = false,
                        Message = "",
                        Error = "Failed To Send " + Enum.GetName(typeof(SolderiaStatusCode), par.StatusCode) + " Message"
                    };
                }
            }
            catch (Exception ex)
            {
                return new SolderiaHelper.SolderiaResponseOut()
                {
                    Success = false,
                    Error = ex.Message
                };
            }
            
            
        }

        /// <summary>
        /// Sets the first-sent time and received flag for the four status codes listed; any other
        /// code only updates LastModified. A time that is already set is kept, so a resend changes
        /// only the flag. SubmitChanges saves every pending change on dc, not just this job.
        /// </summary>
        private static void UpdateSolderiaStatusTimes(SkipJob job, SolderiaStatusCode statusToUpdate, bool received, string user, ZalroniaDataContext dc)
        {
            switch (statusToUpdate)
            {
                case SolderiaStatusCode.AllocatedToDriver:
                    job.SolderiaJob.AssignedTime = job.SolderiaJob.AssignedTime.HasValue ? job.SolderiaJob.AssignedTime : DateTime.Now;
                    job.SolderiaJob.AssignedTimeReceived = received;
                    break;
                case SolderiaStatusCode.EnRoute:
                    job.SolderiaJob.EnRouteTime = job.SolderiaJob.EnRouteTime.HasValue ? job.SolderiaJob.EnRouteTime : DateTime.Now;
                    job.SolderiaJob.EnRouteTimeReceived = received;
                    break;
                case SolderiaStatusCode.WeightRequired:
                    job.SolderiaJob.MobileCompleteTime = job.SolderiaJob.MobileCompleteTime.HasValue ? job.SolderiaJob.MobileCompleteTime : DateTime.Now;
                    job.SolderiaJob.MobileCompleteTimeReceived = received;
                    break;
                case SolderiaStatusCode.ServiceComplete:
                    job.SolderiaJob.CompleteTime = job.SolderiaJob.CompleteTime.HasValue ? job.SolderiaJob.CompleteTime : DateTime.Now;
                    job.SolderiaJob.CompleteTimeReceived = received;
                    // Unlike the first-sent times above, this is overwritten on every
                    // ServiceComplete send.
                    job.SolderiaJob.CompleteMessageLastSentTime = DateTime.Now;
                    break;
            }

            job.SolderiaJob.LastModified = DateTime.Now;
            job.SolderiaJob.LastModifiedBy = user;
            dc.SubmitChanges();
        }

        /// <summary>
        /// Sends each image as its own Service Complete PATCH, so each image costs one login and
        /// one request, and logs every outcome. A failed reply does not stop the loop or reach the
        /// caller. Unlike SendUpdateJobDetails, it leaves the status times untouched and has no
        /// catch, so an exception on one image ends the loop.
        /// </summary>
        public static void SendImages(SkipJob job, List<string> imageData, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage, bool testMode)
        {
            foreach (string image in imageData)
            {
                // StatusCode is left at its default because only the body is used here, and no
                // status time is stamped.
                SolderiaUpdateParams par = new SolderiaUpdateParams()
                {
                    TicketNo = job.TicketNo,
                    Status = "Service Complete",
                    Image = image,
                    TestMode = testMode
                };
                string body = CreateRequestBody(par);
                var response = CallSolderiaAPI("supplier", "movement", "Patch", dc, body);

                var success = SettingsHelper.CastAsBool((response.SelectToken("success")).ToString());
                string errors = "";
                if (!success)
                {
                    var errorsArray = response.SelectToken("errors").ToArray();
                    foreach (var error in errorsArray)
                    {
                        // Here each error is followed by a space, unlike the other join loops.
                        errors += error.ToString() + " ";
                    }
                    
                   
                }

                // The fixed "Service Complete" status in the log line matches the status sent in
                // the body.
                LogResult(job, success, "successfully sent IMAGE update", "failed to send IMAGE update - Errors from Solderia: " + errors, "Service Complete", dc);
            }
            
        }
        /// <summary>
        /// Writes one log row: Update on success and Error otherwise, each with the booking ref,
        /// the chosen message and the status. An exception thrown while building or writing that
        /// row is caught and logged with its stack trace and source.
        /// </summary>
        private static void LogResult(SkipJob sj, bool result, string successMessage, string failedMessage, string status, ZalroniaDataContext dc)
        {
            try
            {
                if (result) //200
                {
                    LogHelper.Log(Zalronia.Core.LogAction.Update, "Solderia Job " + sj.SolderiaJob.BookingRef + " " + successMessage + " - " + status, sj.SkipOrder.AccountId, sj.SkipOrder.AddressId, sj.TicketNo, LogType.Solderia, dc);
                }
                else //400 error
                {
                    LogHelper.Log(Zalronia.Core.LogAction.Error, "Solderia Job " + sj.SolderiaJob.BookingRef + " " + failedMessage + " - " + status, sj.SkipOrder.AccountId, sj.SkipOrder.AddressId, sj.TicketNo, LogType.Solderia, dc);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Log(Zalronia.Core.LogAction.Error, "Unexpected error in ExternalSolderiaHelper: Solderia Job " + sj.SolderiaJob.BookingRef + ": " + ex.StackTrace + " " + ex.Source
                    , sj.SkipOrder.AccountId, sj.SkipOrder.AddressId, sj.TicketNo, LogType.Solderia, dc);
            }
        }

        /// <summary>
        /// Builds a flat JSON object containing only the fields that have values, joined by commas.
        /// For example, TicketNo "T1" and Status "En Route" give {"bookingRef": "T1","status": "En
        /// Route"}, and no fields at all give {}.
        /// </summary>
        private static string CreateRequestBody(SolderiaUpdateParams par)
        {
            List<string> requestItems = new List<string>();
            // The local ticket number is sent under the bookingRef key.
            if (!String.IsNullOrEmpty(par.TicketNo)) requestItems.Add("\"bookingRef\": \"" + par.TicketNo + "\"");
            if (!String.IsNullOrEmpty(par.Status)) requestItems.Add("\"status\": \"" + par.Status + "\"");
            // Only hour and minute are sent in 24-hour form, so 14:05 goes out as "14:05" and the
            // date part is dropped.
            if (par.ServiceProviderEta.HasValue) requestItems.Add("\"serviceProviderEta\": \"" + par.ServiceProviderEta.Value.ToString("HH:mm") + "\"");
            if (par.DriverEta.HasValue) requestItems.Add("\"driverEta\": \"" + par.DriverEta.Value.ToString("HH:mm") + "\"");
            if (!String.IsNullOrEmpty(par.PodReference)) requestItems.Add("\"podReference\": \"" + par.PodReference + "\"");
            if (!String.IsNullOrEmpty(par.NetWeight)) requestItems.Add("\"weight\": \"" + par.NetWeight + "\"");
            if (!String.IsNullOrEmpty(par.TipTicketNo)) requestItems.Add("\"weighbridgeTicket\": \"" + par.TipTicketNo + "\"");
            // This field is checked only for null, so an empty string is still sent as
            // "completedDate": "".
            if (par.MobileTimeOffSiteDate != null) requestItems.Add("\"completedDate\": \"" + par.MobileTimeOffSiteDate + "\"");
            if (!String.IsNullOrEmpty(par.MobileTimeOffSiteTime)) requestItems.Add("\"completedTime\": \"" + par.MobileTimeOffSiteTime + "\"");
            if (!String.IsNullOrEmpty(par.Image)) requestItems.Add("\"image\": \"" + par.Image + "\"");
            // testMode is the only non-string value, and it is added only when true, never as
            // false.
            if (par.TestMode)
            {
                requestItems.Add("\"testMode\": true");
            }


            return "{" + String.Join(",", requestItems) + "}";

        }

        /// <summary>
        /// Maps each fetched job, in order, to a new SolderiaJob. Outlet, product, waste type, SIC
        /// and EWC ids are resolved through lookup helpers for each job. The objects are only built
        /// here and are not inserted into the data context. Created and LastModified both take the
        /// current time and the given user.
        /// </summary>
        private static List<SolderiaJob> TranslateUnscheduledSolderiaJob(List<SolderiaUnscheduledJob> unscheduledJobs, string user, ZalroniaDataContext dc)
        {
            //get account ID for our solderia account
           
            List<SolderiaJob> retList = new List<SolderiaJob>();
           
            // The account and the outlet configuration string are loaded once and shared by every
            // job in the batch.
            int? accountId = AccountHelper.GetAccountIdFromAccountNo(SettingsHelper.LoadSetting("solderia_accountcode", dc), dc);
            string outletConfigStr = SettingsHelper.LoadSetting("solderia_suppliercodeoutletconfigstring", dc);

            foreach (SolderiaUnscheduledJob job in unscheduledJobs)
            {
                // WasteTypeId is looked up with LookupType.Product, the same type as ProductId,
                // and the raw third-party codes are stored beside each id. The SIC id comes from a
                // code extracted from the description, while SicCodeDescription keeps the
                // description whole.
                retList.Add(new SolderiaJob
                {
                    OrderedBy = job.OrderedBy,
                    AccountId = accountId,
                    ExternaRef1 = job.ExternaRef1,
                    ExternaRef2 = job.ExternaRef2,
                    MovementItem = job.MovementItem,
                    OutletId = SolderiaHelper.GetOutletIdFromSolderiaSupplierCode(job.SupplierCode, outletConfigStr, dc),
                    AddressName = job.AddressName,
                    BookingRef = job.BookingRef,
                    Address1 = job.Address1,
                    Address2 = job.Address2,
                    Address3 = job.Address3,
                    Address4 = job.Address4,
                    Postcode = job.Postcode,
                    ProductId = ThirdPartyLookupHelper.GetIdFromThirdPartyCode(job.Product, Core.LookupType.Product, dc),
                    WasteTypeId = ThirdPartyLookupHelper.GetIdFromThirdPartyCode(job.WasteType, Core.LookupType.Product, dc),
                    ThirdPartyWasteType = job.WasteType,
                    SicCodeId = ThirdPartyLookupHelper.GetIdFromThirdPartyCode(SolderiaHelper.ExtractSicCodeFromDescription(job.SicCode), Core.LookupType.SICCode, dc),
                    SicCodeDescription = job.SicCode,
                    EWCCodeId = ThirdPartyLookupHelper.GetIdFromThirdPartyCode(job.EWCCode, Core.LookupType.EWCCode, dc),
                    EWCCodeFromSolderia = job.EWCCode,
                    ContractNo = job.ContractNo,
                    ShortNotes = job.ShortNotes,
                    Notes = job.Notes,
                    PrivateNotes = job.PrivateNotes,
                    CustomerOrderNo = job.ContractCustomerOrderNo,
                    SiteContact = job.SiteContact,
                    SiteContactEmail = job.SiteContactEmail,
                    SiteContactPhone = job.SiteContactPhone,
                    DeliveryPrice = job.Cost,
                    ETA = job.ETA,
                    OrderDate = job.Ordereddate,
                    Date = job.Date,
                    Created = DateTime.Now,
                    CreatedBy = user,
                    LastModified = DateTime.Now,
                    LastModifiedBy = user,
                    ThirdPartyProduct = job.Product,
                    MovementCode = job.MovementCode,
                    SurchargeAmountOver = job.SurchargeAmountOver,
                    Surcharge = job.Surcharge
                });
            }

            return retList;
        }

        /// <summary>
        /// Sends the same subject and body to each comma-separated address in the configured
        /// setting, one mail per address, and logs every attempt. Message lists the addresses that
        /// worked and Error lists those that failed; each is null when its list is empty. Success
        /// is not set on that path, so it keeps its default. An exception returns Success false
        /// with its message.
        /// </summary>
        public static SolderiaHelper.SolderiaResponseOut SendRejectQueryEmail(string username, string subject, string mailBody, ZalroniaDataContext dc)
        {
            try
            {
                string emailAddressStr = SettingsHelper.LoadSetting("solderia_rejectqueryemail", dc);
                // Split does not trim, so a setting "a, b" sends the second mail to " b", leading
                // space included.
                List<string> emailAddresses = emailAddressStr.Split(',').ToList();
                List<string> emailedSuccessful = new List<string>();
                List<string> emailedFailed = new List<string>();

                foreach (string emailAddress in emailAddresses)
                {
                    MailHelper.EmailParameters mailParams = new MailHelper.EmailParameters()
                    {
                        Type = EmailType.General,
                        ToAddressString = emailAddress,
                        User = username,
                        MailMessage = new System.Net.Mail.MailMessage()
                        {
                            Subject = subject,
                            Body = mailBody,
                            Priority = System.Net.Mail.MailPriority.Normal
                        }
                    };
                    var emailResult = MailHelper.SendMail(mailParams, dc);
                    MailHelper.LogMailSend(new MailHelper.EmailLogParameters
                    {
                        Email = mailParams,
                        Sent = emailResult.Sent,
                        FailedMessage = emailResult.FailedMessage,
                        SentTime = DateTime.Now
                    }, dc);



                    if (emailResult.Sent)
                    {
                        emailedSuccessful.Add(emailAddress);
                    }
                    else
                    {
                        emailedFailed.Add(emailAddress);
                    }
                }

                // Aggregate joins with a comma and a space, so [a, b] gives "Sent emails to a, b".
                // The Count check avoids Aggregate's exception on an empty list.
                string sent = emailedSuccessful.Count > 0 ? "Sent emails to " + emailedSuccessful.Aggregate((i, j) => i + ", " + j) : null;
                string failed = emailedFailed.Count > 0 ? "FAILED to send emails to " + emailedFailed.Aggregate((i, j) => i + ", " + j) : null;

                return new SolderiaHelper.SolderiaResponseOut() { Message = sent, Error = failed };
            }
            catch (Exception ex)
            {
                return new SolderiaHelper.SolderiaResponseOut() { Success = false, Error = ex.Message };
            }

                
               
            
        }

        
    }

    /// <summary>
    /// Input for CreateRequestBody. Strings are sent only when not empty, and the two ETAs only
    /// when set. StatusCode is never sent; SendUpdateJobDetails uses it to choose which time to
    /// stamp.
    /// </summary>
    public class SolderiaUpdateParams
    {
        public string TicketNo { get; set; }
        public string Status { get; set; }
        public DateTime? ServiceProviderEta { get; set; }
        public DateTime? DriverEta { get; set; }
        public string NetWeight { get; set; }
        public string TipTicketNo { get; set; }
        /// <summary>
        /// Sent as completedDate. Unlike the other strings, it is tested only for null.
        /// </summary>
        public string MobileTimeOffSiteDate { get; set; }
        public string MobileTimeOffSiteTime { get; set; }
        public string Image { get; set; }
        public string PodReference { get; set; }
        public SolderiaStatusCode StatusCode { get; set; }
        public bool TestMode { get; set; }
        

        public SolderiaUpdateParams()
        {
        }
    }

    /// <summary>
    /// Result of SendAcceptJob. LogAction tells the caller how to log Message: Add on success,
    /// Error on failure.
    /// </summary>
    public class SolderiaAcceptJobResponse
    {
        public LogAction LogAction { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// Shape of one entry in the unaccepted-jobs reply. Most properties bind to JSON keys through
    /// JsonProperty. Product, WasteType and Notes fall back to values computed from the unmapped
    /// keys, and the two dates are built from Unix seconds.
    /// </summary>
    public class SolderiaUnscheduledJob
    {
        [JsonProperty("accountCode")]
        public string ExternaRef1 { get; set; }     //accountcode
        /// <summary>
        /// Read-only concatenation with no separator: contract "C1" and movement item "2" give
        /// "C12".
        /// </summary>
        public string ExternaRef2 { get { return this.ContractNo + this.MovementItem; } }
        [JsonProperty("chorusUsername")]
        public string OrderedBy { get; set; }       //ordered by
        [JsonProperty("bookingRef")]
        public string BookingRef { get; set; }      //bookingref
        [JsonProperty("movementItem")]
        public string MovementItem { get; set; }
        [JsonProperty("supplierCode")]
        public string SupplierCode { get; set; }
        [JsonProperty("contractName")]
        public string AddressName { get; set; }     //addressname
        [JsonProperty("address1")]
        public string Address1 { get; set; }        //address
        [JsonProperty("address2")]
        public string Address2 { get; set; }        //addresscont
        [JsonProperty("address3")]
        public string Address3 { get; set; }        //? addresscont
        [JsonProperty("address4")]
        public string Address4 { get; set; }        //? addresscont
        [JsonProperty("postcode")]
        public string Postcode { get; set; }        //postcode
        /// <summary>
        /// Unless set, returns the text before the first hyphen of movementDesc, trimmed, so "8yd
        /// Skip - General Waste" gives "8yd Skip". Reading it throws if movementDesc was not in the
        /// reply, because the dictionary indexer needs the key.
        /// </summary>
        public string Product
        {
            get
            {
                if (this._products == null)
                {
                    return this._additionalData["movementDesc"].ToString().Split('-').Select(a => a.Trim()).FirstOrDefault();
                }
                else
                {
                    return this._products;
                }
            }
            set { _products = value; }
        }    //product
        /// <summary>
        /// Unless set, returns the last hyphen-separated part of movementDesc, so "8yd Skip -
        /// General Waste" gives "General Waste" and "A - B - C" gives "C".
        /// </summary>
        public string WasteType
        {
            get
            {
                if (this._wasteType == null)
                {

                    var descriptions = this._additionalData["movementDesc"].ToString().Split('-').Select(a => a.Trim());
                    // With no hyphen the only part is the product, so an empty string is returned
                    // instead of repeating it.
                    if (descriptions.Count() > 1)
                    {
                        return descriptions.LastOrDefault();
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    return this._wasteType;
                }
            }
            set { _wasteType = value; }
        }
        [JsonProperty("movementCode")]
        public string MovementCode { get; set; }
        [JsonProperty("sicCodeDescription")]
        public string SicCode { get; set; }     //sic
        [JsonProperty("ewc")]
        public string EWCCode { get; set; }     //ewc
        [JsonProperty("contractno")]
        public string ContractNo { get; set; }
        [JsonProperty("orderInstructions")]
        public string ShortNotes { get; set; }      //notetoboard
        /// <summary>
        /// When no notes were set (null or empty), joins specialInstructions1 to 6 with single
        /// spaces. A null instruction adds nothing but its space stays, so only item 1 "Gate code"
        /// gives "Gate code" followed by five spaces.
        /// </summary>
        public string Notes
        {
            get
            {

                if (string.IsNullOrEmpty(this._notes))
                {
                    return (string)this._additionalData["specialInstructions1"] + " " + (string)this._additionalData["specialInstructions2"] + " "
                + (string)this._additionalData["specialInstructions3"] + " " + (string)this._additionalData["specialInstructions4"] + " "
                + (string)this._additionalData["specialInstructions5"] + " " + (string)this._additionalData["specialInstructions6"];
                }
                else
                {
                    return this._notes;
                }

            }
            set { _notes = value; }
        }         //need to be aggregation of 6 special instructions
        [JsonProperty("comment")]
        public string PrivateNotes { get; set; }        //new comment
        [JsonProperty("contractCustomerOrderNo")]
        public string ContractCustomerOrderNo { get; set; }
        [JsonProperty("siteContact")]
        public string SiteContact { get; set; }     //siteontactname
        [JsonProperty("siteContactEmail")]
        public string SiteContactEmail { get; set; }    //siteordercontactemail
        [JsonProperty("siteContactTelephone")]
        public string SiteContactPhone { get; set; }    //something similar to above
        [JsonProperty("cost")]
        public decimal? Cost { get; set; }       //new cost
        [JsonProperty("costIncluded")]
        public decimal? SurchargeAmountOver { get; set; }
        [JsonProperty("costRate")]
        public decimal? Surcharge { get; set; }
        [JsonProperty("eta")]
        public string ETA { get; set; }
        /// <summary>
        /// Private, but JsonProperty lets Json.NET fill it from the ordereddate seconds.
        /// </summary>
        [JsonProperty("ordereddate")]
        private Double ordereddateunixtimestamp { get; set; }
        private DateTime? _ordereddate { get; set; }
        /// <summary>
        /// Unless set, adds ordereddate seconds to the Unix epoch with an unspecified DateTimeKind
        /// and no time-zone conversion. For example, 86400 gives midnight one day after the epoch.
        /// </summary>
        public DateTime Ordereddate
        {
            get
            {
                if (!this._ordereddate.HasValue)
                {
                    DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, 0);
                    return epoch.AddSeconds(this.ordereddateunixtimestamp);
                }
                else
                {
                    return this._ordereddate.Value;
                }
            }
            set { _ordereddate = value; }
        }
        [JsonProperty("date")]
        public double dateunixtimestamp { get; set; }
        private DateTime? _date { get; set; }
        /// <summary>
        /// Unless set, treats date as Unix seconds in UTC and converts the result to the server's
        /// local time, unlike Ordereddate. For example, 3600 is 01:00 UTC shifted by the local
        /// offset.
        /// </summary>
        public DateTime Date
        {
            get
            {
                if (!this._date.HasValue)
                {
                    System.DateTime myDate = new System.DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
                    myDate = myDate.AddSeconds(this.dateunixtimestamp);
                    return myDate.ToLocalTime();
                }
                else
                {
                    return this._date.Value;
                }
            }
            set { _date = value; }
        }

        [JsonProperty("IMA02")]
        public string IMA02 { get; set; }
        /// <summary>
        /// Collects every JSON key not bound to a member. Product, WasteType and Notes read
        /// movementDesc and specialInstructions1 to 6 from here.
        /// </summary>
        [JsonExtensionData]
        private IDictionary<string, JToken> _additionalData { get; set; }

        /// <summary>
        /// Null until assigned, which makes Product derive its value from movementDesc.
        /// </summary>
        private string _products = null;

        private string _wasteType = null;

        /// <summary>
        /// Starts empty, and Notes treats empty like null, so an empty assigned value also falls
        /// back to the joined instructions.
        /// </summary>
        private string _notes = "";

       
        public SolderiaUnscheduledJob()
        {
        }
    }

}
