/*
 * Wraps a remote e-signature REST API and a local table of agreement references. The args classes
 * handle authentication when they are constructed: AdobeArgsBase uses an integration key if one is
 * set. Otherwise it requests or refreshes an OAuth token through Post, stores any new refresh
 * token in the settings table, and hands the new Authorization back to the caller through a ref
 * parameter. CreateAgreement and GetDocumentInfo then use the header value and base URL captured
 * in those args. The reference methods insert rows into AdobeSignAgreements, update them after
 * each poll and query them, linking a mail-queue entry and a lookup id to the remote agreement id.
 */
using IO.Swagger.model.agreements;
using IO.Swagger.model.transientDocuments;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;
using Zalronia.DataBase;
using Zalronia.Core;
using Newtonsoft.Json;
using FileInfo = IO.Swagger.model.agreements.FileInfo;

namespace FenbeNia
{
    public class AdobeSignHelper
    {
        #region Create Agreement
        /// <summary>
        /// Makes two remote calls in a fixed order. It uploads the stream as a transient document,
        /// then creates an agreement that points to the returned transient id. Any exception from
        /// either call is caught. In that case AgreementId stays null and FailedMessage holds the
        /// error text. On success FailedMessage stays null, so callers should check which of the
        /// two is set.
        /// </summary>
        public static CreateAgreementResult CreateAgreement(CreateAgreementArgs args)
        {
            CreateAgreementResult result = new CreateAgreementResult();

            try
            {
                //Create Transient PDF
                string docName = string.Format("TransDoc_{0}_{1}", args.Name, args.OurDocId);
                // Both names combine Name and OurDocId. For example, Name "Lease" and OurDocId 42
                // give "TransDoc_Lease_42" and "AgreeDoc_Lease_42".
                string agreementName = string.Format("AgreeDoc_{0}_{1}", args.Name, args.OurDocId);
                string docNameFull = "";
                string agreementNameFull = "";

                // Only the exact string "application/pdf" gets a .pdf extension. Any other MIME
                // type, including null or a differently cased value, gets .doc, so
                // "TransDoc_Lease_42.doc" would be uploaded for a Word type.
                if (args.MimeType == "application/pdf")
                {
                    docNameFull = string.Format("{0}.pdf", docName);
                    agreementNameFull = string.Format("{0}.pdf", agreementName);
                }
                else
                {
                    docNameFull = string.Format("{0}.doc", docName);
                    agreementNameFull = string.Format("{0}.doc", agreementName);
                }

                // RequestURL comes from settings.ApiUrl, which AdobeArgsBase copied in when the
                // args were built.
                var tranApi = new IO.Swagger.Api.TransientDocumentsApi(args.RequestURL);
                // AuthorizationCode is the full header value built in AdobeArgsBase, either
                // "Bearer <key>" or "<token_type> <access_token>". If authentication failed it is
                // null, and this call runs with a null header value.
                var tranResponse = tranApi.CreateTransientDocument(args.AuthorizationCode, args.Agreement, args.xApiUser, args.xOnBehalfOfUser, 
                                                                    docNameFull, args.MimeType);
                string tranDocId = tranResponse.TransientDocumentId;

                var api = new IO.Swagger.Api.AgreementsApi(args.RequestURL);

                //DOC
                IO.Swagger.model.agreements.Document doc = new IO.Swagger.model.agreements.Document(tranDocId, args.Name, args.MimeType, docName, 1);
                // The ExternalId carries OurDocId as a string, so the local document id can be
                // read back from the remote agreement.
                AgreementCreationInfo info = new AgreementCreationInfo();
                info.ExternalId = new ExternalId(args.OurDocId.ToString());
                info.State = AgreementCreationInfo.StateEnum.INPROCESS;
                info.Name = agreementName;
                info.Message = args.Message;
                 
                //File
                URLFileInfo fileInfo = new URLFileInfo(args.MimeType, agreementNameFull);
                // The agreement's only file refers to the transient upload by its id. This ties
                // the two remote calls together.
                FileInfo agreementFile = new FileInfo(doc, agreementName, null, tranDocId);

                info.FileInfos = new List<FileInfo>() {agreementFile};

                List<ParticipantSetMemberInfo> memberInfoList = new List<ParticipantSetMemberInfo>();
                //Security Setting - Pass
                IO.Swagger.model.agreements.ParticipantSecurityOption securityOption = new IO.Swagger.model.agreements.ParticipantSecurityOption(null, (string)null);

                // EmailList is rebuilt from EmailTo on each read. Each recipient becomes a member
                // of the same single signer set, and all of them share one security option whose
                // values are null. An empty EmailTo produces a set with no members, and the remote
                // call decides whether to accept that.
                foreach (string email in args.EmailList)
                {
                    ParticipantSetMemberInfo memberInfo = new ParticipantSetMemberInfo(email, securityOption);
                    memberInfoList.Add(memberInfo);
                }

                //Participant Set Info
                ParticipantSetInfo participantSetInfo = new ParticipantSetInfo(args.AccountName, memberInfoList, args.AddressName, 1, null, ParticipantSetInfo.RoleEnum.SIGNER);
                
                List<ParticipantSetInfo> participantSetInfoList = new List<ParticipantSetInfo>();
                participantSetInfoList.Add(participantSetInfo);
                info.ParticipantSetsInfo = participantSetInfoList;

                //CarbonCopy Mail List
                List<AgreementCcInfo> ccInfoList = new List<AgreementCcInfo>();
                // A blank CC gives an empty list, so Ccs is always assigned, never null.
                foreach (string cc in args.CCList)
                {
                    AgreementCcInfo ccinfo = new AgreementCcInfo(cc);
                    ccInfoList.Add(ccinfo);
                }
                info.Ccs = ccInfoList;

                info.SignatureType = AgreementCreationInfo.SignatureTypeEnum.ESIGN;
                // Reminder and expiry values are passed through unchanged from the args, including
                // nulls.
                info.ReminderFrequency = args.ReminderFrequency;
                info.FirstReminderDelay = args.ReminderDelayInHrs;
                info.ExpirationTime = args.ExpiryDate;
                 

                //API Create Agreement
                var resp = api.CreateAgreement(args.AuthorizationCode, info, args.xApiUser, args.xOnBehalfOfUser);
                // Only the remote id is kept. The caller is expected to record it with
                // CreateAdobeSignAgreementReference.
                result.AgreementId = resp.Id;

            }
            catch (Exception ex)
            {
                // Message and stack trace are joined with a single space.
                result.FailedMessage = string.Format("{0} {1}", ex.Message, ex.StackTrace);
            }

            return result;
        }
        #endregion

        #region DocumentInfo
        /// <summary>
        /// Unlike CreateAgreement, there is no try/catch here, so API exceptions reach the caller.
        /// The combined document is downloaded only when the status is SIGNED. For any other status
        /// Name and File stay null and only Status is filled, which lets a poller check the state
        /// cheaply.
        /// </summary>
        public static DocumentInfo GetDocumentInfo(GetAgreementArgs args)
        {
            DocumentInfo info = null;
             
            var api = new IO.Swagger.Api.AgreementsApi(args.RequestURL);
            AgreementInfo agrementInfo = api.GetAgreementInfo(args.AuthorizationCode, args.AgreementId, args.xApiUser, args.xOnBehalfOfUser);

            info = new DocumentInfo();
            if (agrementInfo.Status == AgreementInfo.StatusEnum.SIGNED)
            {
                info.Name = agrementInfo.Name;
                info.File = api.GetCombinedDocument(args.AuthorizationCode, args.AgreementId, 
                                    args.xApiUser, args.xOnBehalfOfUser);
            }

            info.Status = agrementInfo.Status;
             
            return info;
        }

        /// <summary>
        /// Returned by CreateAgreement. A successful call fills AgreementId, and a failed call
        /// fills FailedMessage.
        /// </summary>
        public class CreateAgreementResult
        {
            public string AgreementId { get; set; }
            public string FailedMessage { get; set; }
        }

        public class DocumentInfo
        {
            public string Name { get; set; }
            /// <summary>
            /// Nullable in type, but GetDocumentInfo assigns it on every path that returns.
            /// </summary>
            public AgreementInfo.StatusEnum? Status { get; set; }
            public byte[] File { get; set; }
        }
        #endregion

        #region Settings
        /// <summary>
        /// Builds Settings from stored values. Any missing value is null, except that OAuthUrl
        /// falls back to a built-in default.
        /// </summary>
        public static Settings GetAdobeSignSettings(ZalroniaDataContext dc)
        {
            // ApiUrl is plain concatenation with no separator added, so the stored value must end
            // with a slash. A value "H/" becomes "H/api/rest/v6", while "H" would run the parts
            // together. A missing value yields just "api/rest/v6".
            Settings setting = new Settings()
            {
                OAuthUrl = SettingsHelper.LoadSetting("adobesign_oauthurl", dc) ?? "https://signing-tenant.example/oauth",
                ClientId = SettingsHelper.LoadSetting("adobesign_clientid", dc),
                ClientSecret = SettingsHelper.LoadSetting("adobesign_clientsecret", dc),
                Scope = SettingsHelper.LoadSetting("adobesign_scope", dc),
                RedirectUrl = SettingsHelper.LoadSetting("adobesign_redirecturl", dc),
                IntegrationKey = SettingsHelper.LoadSetting("adobesign_integrationkey", dc),
                EnableDutyOfCare = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("adobesign_enabledutyofcare", dc), false),
                TokenRequestCode = SettingsHelper.LoadSetting("adobesign_tokenrequestcode", dc),
                RefreshToken = SettingsHelper.LoadSetting("adobesign_refreshtoken", dc),
                RefreshTokenExpiryInHours = SettingsHelper.LoadSetting("adobesign_refreshtokenexpiryinhours", dc),
                    
                ApiUrl = SettingsHelper.LoadSetting("adobesign_apiurl", dc) + "api/rest/v6"
            };

            // The token methods append "/oauth/token" or "/oauth/refresh". Trimming one trailing
            // slash here avoids a double slash. Only one slash is removed.
            if (setting.OAuthUrl.EndsWith("/")) //remove last slash if it is there
                setting.OAuthUrl = setting.OAuthUrl.Substring(0, setting.OAuthUrl.Length - 1); 

            return setting;
        }

        /// <summary>
        /// Plain holder for configuration. RefreshTokenExpiryInHours is kept as the raw stored
        /// string.
        /// </summary>
        public class Settings
        {
            public string OAuthUrl { get; set; }
            public string ClientId { get; set; }
            public string ClientSecret { get; set; }
            public string Scope { get; set; }
            public string RedirectUrl { get; set; }
            public string IntegrationKey { get; set; }
            public bool EnableDutyOfCare { get; set; }
            public string TokenRequestCode { get; set; }
            public string RefreshToken { get; set; }
            public string RefreshTokenExpiryInHours { get; set; }
            public string ApiUrl { get; set; }

        }
        #endregion

        #region Agreement References
        /// <summary>
        /// Selects the rows that still need polling: not deleted, holding a remote id, not yet
        /// signed and not last seen as EXPIRED. Rows leave this list once
        /// UpdatAdobeSignAgreementReference records a signature or an EXPIRED status.
        /// </summary>
        public static List<UnsignedAgreement> GetUnsignedAgreementIds(ZalroniaDataContext dc)
        {
            List<UnsignedAgreement> result = null;

            result = dc.AdobeSignAgreements.Where(x => x.Deleted == false && x.AgreementId != null && x.Signed == null && x.AgreementLastStatus != (int)AgreementInfo.StatusEnum.EXPIRED)
                                           .Select(x => new UnsignedAgreement() { OurAgreementId = x.Id, AdobeAgreementId = x.AgreementId }).ToList();

            return result;
        }

        public class UnsignedAgreement
        {
            public long? OurAgreementId { get; set; }
            public string AdobeAgreementId { get; set; }
        }

        /// <summary>
        /// Writes back the result of one poll. Signed is set only for SIGNED, using signedDate or
        /// the current time if none is given. Status must have a value, because it is cast to int
        /// for storage. Returns the row's LookupId so the caller can update the linked record. It
        /// returns null when no row has this id.
        /// </summary>
        public static long? UpdatAdobeSignAgreementReference(long id, AgreementInfo.StatusEnum?  status, DateTime? signedDate, ZalroniaDataContext dc)
        {
            AdobeSignAgreement agreement = dc.AdobeSignAgreements.Where(x => x.Id == id).FirstOrDefault();
            if (agreement != null)
            {
                if (status == AgreementInfo.StatusEnum.SIGNED)
                    agreement.Signed = signedDate ?? DateTime.Now;

                // Storing every status, not just SIGNED, is what lets an EXPIRED agreement drop
                // out of GetUnsignedAgreementIds.
                agreement.AgreementLastStatus = (int)status;
                agreement.AgreementLastPolled = DateTime.Now;

                // Commits immediately, so each poll result is saved on its own.
                dc.SubmitChanges();
                return agreement.LookupId;
            }
            else return null;
        }

        /// <summary>
        /// Records a newly created remote agreement against a mail-queue entry and a lookup id. The
        /// row starts as OUT_FOR_DELIVERY with Signed unset, so it matches the unsigned filter used
        /// for polling. The insert is committed within this call.
        /// </summary>
        public static void CreateAdobeSignAgreementReference(long mailQueId, AdobeSignType type, long? lookUpId, string agreementId, string user, ZalroniaDataContext dc)
        {
            //Log transAction
            AdobeSignAgreement agreement = new AdobeSignAgreement();
            agreement.MailQueId = mailQueId;
            agreement.Type = (int)type;
            agreement.LookupId = lookUpId;
            agreement.AgreementId = agreementId;
            agreement.AgreementLastStatus = (int)AgreementInfo.StatusEnum.OUT_FOR_DELIVERY;
            agreement.Created = DateTime.Now;
            agreement.CreatedBy = user;

            dc.AdobeSignAgreements.InsertOnSubmit(agreement);
            dc.SubmitChanges();
        }

        /// <summary>
        /// Takes the first non-deleted row for this type and lookup id, with no ordering. Returns
        /// null when no row exists or the agreement is not yet signed.
        /// </summary>
        public static DateTime? GetAgreementSignedDate(AdobeSignType type, long lookupId, ZalroniaDataContext dc)
        {
            return dc.AdobeSignAgreements.Where(x => x.Type == (int)type && x.LookupId == lookupId && x.Deleted == false)
                                         .Select(x => x.Signed).FirstOrDefault();
        }

        /// <summary>
        /// Uses the same filter as GetAgreementSignedDate but returns the local row id, which is
        /// the id UpdatAdobeSignAgreementReference expects.
        /// </summary>
        public static long? GetOutAdobeSignAgreementId(AdobeSignType type, long lookupId, ZalroniaDataContext dc)
        {
            return dc.AdobeSignAgreements.Where(x => x.Type == (int)type && x.LookupId == lookupId && x.Deleted == false)
                                         .Select(x => x.Id).FirstOrDefault();
        }

        /// <summary>
        /// Projects the first non-deleted row for the mail-queue id into display form, or returns
        /// null when there is none. CreatedBy is not part of the projection, so it stays null.
        /// </summary>
        public static AdobeSignAgreementInfo GetAdobeSignAgreementInfoViaMailQueue(long? mailQueueId, ZalroniaDataContext dc)
        {
            return dc.AdobeSignAgreements.Where(x => x.MailQueId == mailQueueId && x.Deleted == false)
                                         .Select(x => new AdobeSignAgreementInfo()
                                         {
                                             TypeId = x.Type,
                                             LookupId = x.LookupId,
                                             Created = x.Created,
                                             LastPolled = x.AgreementLastPolled,
                                             LastPollStatusId = x.AgreementLastStatus,
                                             Signed = x.Signed
                                         })
                                         .FirstOrDefault();
        }

        /// <summary>
        /// Read-only view of one reference row. The stored integers are turned back into enums only
        /// when a property is read.
        /// </summary>
        public class AdobeSignAgreementInfo
        {
            public int TypeId { get; set; }
            public AdobeSignType Type
            {
                get
                {
                    // Enum.Parse on the numeric string maps the stored int back to AdobeSignType.
                    // For example, a TypeId of 2 becomes the member whose value is 2.
                    return (AdobeSignType)Enum.Parse(typeof(AdobeSignType), TypeId.ToString());
                }
            }

            public long? LookupId { get; set; }
            public DateTime? Created { get; set; }
            public string CreatedBy { get; set; }
            public DateTime? LastPolled { get; set; }
            public int? LastPollStatusId { get; set; }
            public AgreementInfo.StatusEnum? LastPollStatus
            {
                get
                {
                    if (LastPollStatusId.HasValue)
                    {
                        // Parsing the number as text also accepts values with no named member. For
                        // example, 99 yields an enum holding 99, whose ToString is "99".
                        return (AgreementInfo.StatusEnum)Enum.Parse(typeof(AgreementInfo.StatusEnum), LastPollStatusId.ToString());
                    }
                    else return null;
                }
            }

            public string LastPollStatusDescription
            {
                get
                {
                    if (LastPollStatusId.HasValue)
                    {
                        // The listed statuses have their underscores replaced by spaces for
                        // display. Others, such as SIGNED or EXPIRED, fall to the default branch
                        // and show the enum name as is. If no status was ever stored, the result
                        // is an empty string.
                        switch (LastPollStatus)
                        {
                            case AgreementInfo.StatusEnum.DOCUMENTS_NOT_YET_PROCESSED:
                                return "DOCUMENTS NOT YET PROCESSED";
                            case AgreementInfo.StatusEnum.OUT_FOR_ACCEPTANCE:
                                return "OUT FOR ACCEPTANCE";
                            case AgreementInfo.StatusEnum.OUT_FOR_APPROVAL:
                                return "OUT FOR APPROVAL";
                            case AgreementInfo.StatusEnum.OUT_FOR_DELIVERY:
                                return "OUT FOR DELIVERY";
                            case AgreementInfo.StatusEnum.OUT_FOR_FORM_FILLING:
                                return "OUT FOR FORM FILLING";
                            case AgreementInfo.StatusEnum.OUT_FOR_SIGNATURE:
                                return "OUT FOR SIGNATURE";
                            case AgreementInfo.StatusEnum.WAITING_FOR_FAXIN:
                                return "WAITING FOR FAXIN";
                            case AgreementInfo.StatusEnum.WAITING_FOR_VERIFICATION:
                                return "WAITING FOR VERIFICATION";
                            case AgreementInfo.StatusEnum.WIDGET_WAITING_FOR_VERIFICATION:
                                return "WIDGET WAITING FOR VERIFICATION";
                            default:
                                return LastPollStatus.ToString();

                        }
                    }
                    else return "";
                }
            }
            public DateTime? Signed { get; set; }
        }
        #endregion

        #region Request Post
        /// <summary>
        /// Sends postdata exactly as given, UTF-8 encoded, as a form-urlencoded POST, and returns
        /// the response body. Any exception is turned into a returned string instead of being
        /// thrown. That is why the token methods search the result for the text of an HTTP error.
        /// </summary>
        public static string Post(string postdata, string url)
        {
            try
            {
                // Sets TLS 1.2 for the whole process, not only for this request.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                UTF8Encoding encoding = new UTF8Encoding();
                Byte[] byteArray = null;
                Stream newStream = null;
                StreamReader sr = null;
                WebRequest wRequest = null;
                WebResponse wResponse = null;

                Uri uri = new Uri(url);

                wRequest = WebRequest.Create(uri);
                wRequest.Method = "POST";
                // The value is in milliseconds, so 200000 is 200 seconds.
                wRequest.Timeout = 200000;
                wRequest.ContentType = "application/x-www-form-urlencoded";

                byteArray = encoding.GetBytes(postdata);

                wRequest.ContentLength = byteArray.Length;
                newStream = wRequest.GetRequestStream();
                newStream.Write(byteArray, 0, byteArray.Length);

                newStream.Close();

                wResponse = wRequest.GetResponse();

                // The body is decoded as ASCII.
                sr = new StreamReader(wResponse.GetResponseStream(), Encoding.ASCII);
                String result = sr.ReadToEnd();

                sr.Close();

                return result;
            }
            catch (Exception ex)
            {
                // Builds an error string that starts with the exception message. For a failing
                // HTTP status, that message begins with "The remote server returned an error",
                // which the callers test for.
                return ex.Message + ex.StackTrace + ex.ToString() + (ex.InnerException != null ? ex.InnerException.ToString() : "" );
            }
        }
        #endregion

        #region Authorization Object

        /// <summary>
        /// The token response is deserialized into this class. The lower-case properties take the
        /// JSON fields. RefreshTokenCache and IntegrationKey are set by code, not read from the
        /// response.
        /// </summary>
        public class Authorization
        {
            public string access_token { get; set; }
            public string refresh_token { get; set; }
            public string token_type { get; set; }
            public int expires_in { get; set; }

            public string RefreshTokenCache { get; set; }
            public string IntegrationKey { get; set; }

            /// <summary>
            /// Returns "Bearer " followed by the key, or null when no key is set.
            /// </summary>
            public string IntegrationAuthenticationCode
            {
                get
                {
                    if (!string.IsNullOrEmpty(IntegrationKey))
                        return string.Format("Bearer {0}", IntegrationKey);
                    else return null;
                }
            }

            /// <summary>
            /// Joins token_type and access_token with a space. For example, "Bearer" and "t1" give
            /// "Bearer t1". Returns null when there is no access token, which leaves the args
            /// without a header value.
            /// </summary>
            public string AuthorizationCode
            {
                get
                {
                    if (!string.IsNullOrEmpty(access_token))
                        return string.Format("{0} {1}", token_type, access_token);
                    else return null;
                }
            }

        }
        #endregion

        #region Create Object classes
        public class CreateAgreementArgs : AdobeArgsBase
        {
            public string AccountName { get; set; }
            public string AddressName { get; set; }
            public System.IO.Stream Agreement { get; set; }
            public string EmailTo { get; set; }
            public string CC { get; set; }
            /// <summary>
            /// Commas are turned into semicolons before splitting, and the parts are trimmed with
            /// empties dropped. For example, "a; b,,c " gives ["a","b","c"]. A null or empty
            /// EmailTo gives an empty list.
            /// </summary>
            public List<string> EmailList
            {
                get
                {
                    List<string> result = new List<string>();
                    if (!string.IsNullOrEmpty(EmailTo))
                    {
                        return EmailTo.Replace(",", ";").Split(';').Select(x => x.Trim()).Where(x => x.Length > 0).ToList();
                    }
                    else return result;
                }
            }
            /// <summary>
            /// Parsed the same way as EmailList. For example, "x,y" gives ["x","y"].
            /// </summary>
            public List<string> CCList
            {
                get
                {
                    List<string> result = new List<string>();
                    if (!string.IsNullOrEmpty(CC))
                    {
                        return CC.Replace(",", ";").Split(';').Select(x => x.Trim()).Where(x => x.Length > 0).ToList();
                    }
                    else
                        return result;
                }
            }
            public string Name { get; set; }
            public string Message { get; set; }
            public long OurDocId { get; set; } //Pass through to webhook
            public string MimeType { get; set; }
            public DateTime? ExpiryDate { get; set; }
            public int? ReminderDelayInHrs { get; set; }
            public AgreementCreationInfo.ReminderFrequencyEnum? ReminderFrequency { get; set; }

            /// <summary>
            /// All authentication happens in the base constructor, which may make a network call
            /// and save a setting.
            /// </summary>
            public CreateAgreementArgs(ref Authorization auth, Settings settings, ZalroniaDataContext dc)
                : base(ref auth, settings, dc)
            {

            }

        }

        /// <summary>
        /// Carries the remote agreement id that GetDocumentInfo queries.
        /// </summary>
        public class GetAgreementArgs : AdobeArgsBase
        {
            public string AgreementId { get; set; }

            public GetAgreementArgs(ref Authorization auth, Settings settings, ZalroniaDataContext dc)
                : base(ref auth, settings, dc)
            {

            }

        }

        /// <summary>
        /// AuthorizationCode and RequestURL are internal and are set only by this constructor. The
        /// helper methods read them on every API call, together with the two user values.
        /// </summary>
        public class AdobeArgsBase
        {
            internal string AuthorizationCode { get; set; }
            internal string RequestURL { get; set; }
            public string xApiUser { get; set; }
            public string xOnBehalfOfUser { get; set; }

            /// <summary>
            /// The order of checks matters. An integration key wins, and in that case auth is left
            /// unchanged. Otherwise, a non-empty RefreshTokenCache selects the refresh grant, and
            /// an empty one selects the authorization-code grant. This branch sends a token request
            /// on every construction, without any expiry check.
            /// </summary>
            public AdobeArgsBase(ref Authorization auth, Settings settings, ZalroniaDataContext dc)
            {

                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                RequestURL = settings.ApiUrl;

                if (!string.IsNullOrEmpty(auth.IntegrationKey))
                {
                    AuthorizationCode = auth.IntegrationAuthenticationCode;
                }
                else
                {
                    Authorization result = null;

                    if (!string.IsNullOrEmpty(auth.RefreshTokenCache))
                    {
                        // The refresh request reads settings.RefreshToken. The cache value only
                        // decides which grant is used.
                        result = GetRefreshAuthorization(settings);
                    }
                    else
                    {
                        result = GetAuthorization(settings);
                    }

                    if (result != null)
                    {
                        // A response with a new refresh token replaces the stored one. A response
                        // without one keeps the previous token in the cache, so the next
                        // construction takes the refresh path again.
                        if (result.refresh_token != null)
                        {
                            result.RefreshTokenCache = result.refresh_token;
                            // The new token is saved to the settings table, but the Settings
                            // object passed in keeps its old RefreshToken. A fresh
                            // GetAdobeSignSettings call is needed to pick up the new value.
                            SettingsHelper.SaveSetting("adobesign_refreshtoken", result.RefreshTokenCache, dc);
                        }
                        else
                        {
                            result.RefreshTokenCache = settings.RefreshToken; //use existing refresh token
                        }
                        AuthorizationCode = result.AuthorizationCode;
                    }
                    // The caller's variable is replaced by the new result. If the request failed,
                    // that result is null and AuthorizationCode stays unset.
                    auth = result;
                }
            }

            #region Request Access Tokens

            /// <summary>
            /// Exchanges settings.TokenRequestCode for tokens at OAuthUrl + "/oauth/token". Post
            /// never throws, so failure is detected only by the HTTP error text. In that case the
            /// error is logged and null is returned. Any other text is deserialized as the token
            /// response.
            /// </summary>
            private Authorization GetAuthorization(Settings settings)
            {
                string clientId = settings.ClientId;
                string clientSecret = settings.ClientSecret; 
                string redirectUrl = settings.RedirectUrl;
                string authUrl = string.Format("{0}/oauth/token", settings.OAuthUrl);

                Authorization result = null;
                string val = Post(string.Format("code={0}&client_id={1}&client_secret={2}&redirect_uri={3}&grant_type=authorization_code", settings.TokenRequestCode, clientId, clientSecret, redirectUrl), authUrl);

                if (!string.IsNullOrEmpty(val) && val.Contains("The remote server returned an error"))
                {
                    //Log to4Net
                    LogHelper.LogErrorTo4Net(string.Format("Could not obtain adobe sign authorization: {0}", val));
                }
                else
                {
                    result = Newtonsoft.Json.JsonConvert.DeserializeObject<Authorization>(val);
                }

                return result;
            }

            /// <summary>
            /// Requests new tokens at OAuthUrl + "/oauth/refresh" using the stored refresh token.
            /// Failure is handled the same way as in GetAuthorization, returning null after
            /// logging.
            /// </summary>
            private Authorization GetRefreshAuthorization(Settings settings)
            {
                string clientId = settings.ClientId;
                string clientSecret = settings.ClientSecret;

                 
                string authUrl = string.Format("{0}/oauth/refresh", settings.OAuthUrl);

                Authorization result = null;
                string val = Post(string.Format("refresh_token={0}&client_id={1}&client_secret={2}&grant_type=refresh_token", 
                                                 settings.RefreshToken,
                                                 clientId, 
                                                 clientSecret), authUrl);

                if (!string.IsNullOrEmpty(val) && val.Contains("The remote server returned an error"))
                {
                    //Log to4Net
                    LogHelper.LogErrorTo4Net(string.Format("Could not obtain adobe sign refreshed authorization: {0}", val));
                }
                else
                {
                    result = Newtonsoft.Json.JsonConvert.DeserializeObject<Authorization>(val);
                }

                return result;

            }
            #endregion
        }
        #endregion
    }
}
