/*
 * Pulls companies, projects and their reference data from the SmartWaste web API into the local
 * database. Sync is the entry point. GetConfig builds a Config from a stored SmartWaste user or
 * from system settings, sets the shared static ApiUrl and fetches a token through
 * GetAuthentication. Sync then checks the user with AuthenticateUser and walks companies,
 * projects, phases, skip sizes and waste types through ExternalSmartWasteGetHelper, saving each
 * level before going down to the next. A company whose project request comes back UNAUTHORISED is
 * flagged as a business unit, and its child companies are fetched in one recursive pass. The
 * nested lowercase classes are shapes for the API's XML payloads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using FenbeNia.SmartWaste;
using Zalronia.Core;
using Zalronia.Core.SmartWaste;
using Zalronia.DataBase;
using FenbeNia.Encryption;

namespace FenbeNia.External.SmartWaste
{
    public class ExternalSmartWasteHelper
    {
        /// <summary>
        /// Fallback passed to LoadSettingWithDefault when the "smartwaste_url" setting is absent.
        /// </summary>
        private static string defaultApiUrl = "";
        /// <summary>
        /// Shared by every method that calls the API. It is only written by GetApiUrl, so GetConfig
        /// or the Config(dc) constructor must run before GetAuthentication, AuthenticateUser or
        /// GetTestCall, or they use whatever value an earlier call left.
        /// </summary>
        public static string ApiUrl = "";

        /// <summary>
        /// Refreshes the static ApiUrl from the "smartwaste_url" setting. It is called from
        /// GetConfig when a stored user is found and from the Config(dc) constructor.
        /// </summary>
        private static void GetApiUrl(ZalroniaDataContext dc)
        {
            ApiUrl = SettingsHelper.LoadSettingWithDefault("smartwaste_url", defaultApiUrl, dc);
        }

        /// <summary>
        /// Requests an auth token from the /authenticate endpoint for config.PublicKey. The
        /// password sent is the MD5 hash of the logon value followed by the decrypted private key.
        /// It returns the token text, or an empty string when ApiUrl is blank, the response is
        /// empty or no "success" flag of "true" is found.
        /// </summary>
        public static string GetAuthentication(Config config)
        {
            if (!String.IsNullOrWhiteSpace(ApiUrl))
            {
                var logon = "123456";
                // The same logon value goes out as the token query parameter. The server can only
                // check the hash if both sides concatenate in this order.
                var encryptedPwd = MD5Helper.CalculateMD5Hash(logon + config.PrivateKey);
                var webpage = HttpGet.DownloadPage(string.Format("{0}/authenticate/{1}.xml?token={2}&password={3}", ApiUrl, config.PublicKey, logon, encryptedPwd));

                if (string.IsNullOrEmpty(webpage))
                    return "";

                XmlDocument doc = new XmlDocument();
                // LoadXml throws on a malformed body. Nothing here catches it, so the exception
                // reaches the caller (Sync catches everything).
                doc.LoadXml(webpage);

                // ChildNodes[1] is taken as the root element, with ChildNodes[0] expected to be
                // the XML declaration. Only the root's first two children are inspected, so a
                // reply shaped like "<r><success>true</success><token>abc</token></r>" yields
                // "abc".
                if (doc.ChildNodes[1].ChildNodes.Count > 1)
                {
                    var el1 = doc.ChildNodes[1].ChildNodes[0];
                    var el2 = doc.ChildNodes[1].ChildNodes[1];

                    // The success flag may come first or second. Whichever child is "success" with
                    // text "true", the other child's text is returned as the token.
                    if (el1.Name == "success" && el1.InnerText == "true")
                        return el2.InnerText;
                    else if (el2.Name == "success" && el2.InnerText == "true")
                        return el1.InnerText;
                }

            }

            return "";
        }


        /// <summary>
        /// Checks the user against /users/{Username}.xml using config.AuthToken. It returns the
        /// literal "success" when the first child is a true success flag, which is exactly the
        /// string Sync compares against. When the first child is "authenticationUrl" it returns a
        /// message carrying that URL; otherwise it returns the second child's text as the error.
        /// </summary>
        public static string AuthenticateUser(Config config)
        {
            if (!String.IsNullOrWhiteSpace(ApiUrl))
            {
                var webpage = HttpGet.DownloadPage(string.Format("{0}/users/{1}.xml?authToken={2}", ApiUrl, config.Username, config.AuthToken));

                if (string.IsNullOrEmpty(webpage))
                    return "";

                XmlDocument doc = new XmlDocument();
                doc.LoadXml(webpage);

                // Same layout as GetAuthentication: the root is at index 1, and a root with fewer
                // than two children falls through to an empty string.
                if (doc.ChildNodes[1].ChildNodes.Count > 1)
                {
                    var el1 = doc.ChildNodes[1].ChildNodes[0];
                    var el2 = doc.ChildNodes[1].ChildNodes[1];

                    if (el1.Name == "success" && el1.InnerText == "true")
                        return el1.Name;
                    else if (el1.Name == "authenticationUrl")
                        return "Authentication needed, URL provided by Smartwaste: " + el1.InnerText;
                    else
                        return el2.InnerText;
                }
            }

            return "";
        }

        /// <summary>
        /// Generic XmlSerializer wrapper. The caller must cast the returned object to the type it
        /// passed. The serializer maps elements to public properties by name, which is why the
        /// payload classes below use the API's lowercase element names.
        /// </summary>
        public static object DeserialiseMessage(string messageString, Type type)
        {
            var serializer = new XmlSerializer(type);
            using (StringReader reader = new StringReader(messageString))
            {
                return serializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// Fetches the raw body of /test.xml from the current ApiUrl with no XML parsing. ApiUrl
        /// must already have been set by GetConfig.
        /// </summary>
        public static string GetTestCall(Config config)
        {
            return HttpGet.DownloadPage(string.Format("{0}/test.xml", ApiUrl));
        }

        /// <summary>
        /// Builds credentials from the SmartWasteUsers row when an id is given, or from system
        /// settings when it is null. In both cases it then asks GetAuthentication for a token. If
        /// the id has no matching row, the Config stays empty and ApiUrl is not refreshed, but
        /// authentication is still attempted.
        /// </summary>
        public static Config GetConfig(int? smartWasteUserId, ZalroniaDataContext dc)
        {
            var config = new Config();

            if (smartWasteUserId.HasValue)
            {
                SmartWasteUser smartWasteUser = dc.SmartWasteUsers.FirstOrDefault(u => u.Id == smartWasteUserId);
                if (smartWasteUser != null)
                {
                    GetApiUrl(dc);

                    config.Username = smartWasteUser.Username;
                    config.PublicKey = smartWasteUser.PublicKey;
                    // The stored private key is kept encrypted and decrypted here. The plain value
                    // is needed for the MD5 hash in GetAuthentication.
                    config.PrivateKey = RijndaelHelper.Decrypt(smartWasteUser.PrivateKey);
                    // Only links that are not deleted and have an AccountId are kept. Each of
                    // these accounts is later joined to every synced company in
                    // CreateUpdate_SmartWasteCompany.
                    config.AccountIds = smartWasteUser.SmartWasteUserAccounts
                        .Where(ua =>!ua.Deleted && ua.AccountId.HasValue)
                         .Select(ua => ua.AccountId.Value).ToArray();
                }
            }
            else
            {
                config = new Config(dc);
            }

            // The token is fetched after the URL and keys are loaded, because GetAuthentication
            // reads both ApiUrl and PublicKey/PrivateKey.
            config.AuthToken = GetAuthentication(config);

            return config;


        }

        
        /// <summary>
        /// Runs a full sync and returns an empty string on success, or a user-facing message on any
        /// failure. The checks run in order: URL present, then username and both keys present, then
        /// AuthenticateUser returns "success". Only after all three does SyncCompanies start at the
        /// top level. Any exception anywhere below is logged and turned into a message instead of
        /// being rethrown.
        /// </summary>
        public static string Sync(int? swuid, string user, ZalroniaDataContext dc)
        {
            try
            {
                LogHelper.LogEventTo4Net("SmartWaste Sync - Starting");
                Console.WriteLine("SmartWaste Sync - Starting");

                // GetConfig also sets ApiUrl, so the ApiUrl check below sees the value it just
                // loaded.
                var config = GetConfig(swuid, dc);

                if (config != null)
                {
                    if (!String.IsNullOrWhiteSpace(ApiUrl))
                    {
                        // The message names the user or the system settings depending on which
                        // source GetConfig used. A null swuid means system settings.
                        if (string.IsNullOrWhiteSpace(config.Username) || string.IsNullOrWhiteSpace(config.PrivateKey) || string.IsNullOrWhiteSpace(config.PublicKey))
                        {
                            if(swuid.HasValue)
                                return "User does not have all the required details: Username, Private Key and Public Key";
                            else
                                return "System Settings does not have all the required details: Username, Private Key and Public Key";
                        }

                        var result = AuthenticateUser(config);

                        if (result == "success")
                        {
                            LogHelper.LogEventTo4Net("SmartWaste Sync - Authenticated");

                            // Top-level call: the null business-unit id and name make
                            // SyncCompanies fetch the account's root companies and allow one level
                            // of business-unit recursion.
                            SyncCompanies(config, swuid, null, null, user, dc);
                        }
                        else
                        {
                            LogHelper.LogEventTo4Net("SmartWaste Sync Failed To Authenticate");
                            return string.Format("Authentication failed for user {0}, message returned: {1}",
                                config.Username,
                                result);
                        }
                    }
                    else
                    {
                        LogHelper.LogEventTo4Net("SmartWaste Sync Failed - No Url");
                        return "There is no SmartWaste URL set in System Settings";
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogErrorTo4Net(string.Format("An unexpected error occurred in ExternalSmartWasteHelper.Sync(): {0}\r\n{1}\r\n{2}", ex.Message, ex.StackTrace, ex.Source));
                return "Something went wrong please try again or contact your supplier: " + ex.Message;
            }

            Console.WriteLine("SmartWaste Sync - Finished");
            return "";
        }
        
        /// <summary>
        /// Saves each company returned for the given business unit, or the top-level companies when
        /// businessUnitCompanyId is blank, then syncs its projects. Example: top-level company A
        /// answers GetProjects with UNAUTHORISED. A is flagged as a business unit and this method
        /// runs again with "A". That call fetches A's companies B and C, saves them with
        /// BusinessUnitCompanyId "A" and syncs their projects.
        /// </summary>
        private static void SyncCompanies(Config config, int? smartWasteUserId, string businessUnitCompanyId, string businessUnitCompanyName, string user, ZalroniaDataContext dc)
        {
            // True only inside the recursive call. It stops recursion after one level: a nested
            // company that also answers UNAUTHORISED is neither flagged nor synced.
            var isFromBusUnitCompanyCall = !string.IsNullOrWhiteSpace(businessUnitCompanyId);

            //Calls GetCompanies to find all companies under a business account, 
            var companies = ExternalSmartWasteGetHelper.GetCompanies(config, businessUnitCompanyId);

            foreach (var company in companies)
            {
                LogHelper.LogEventTo4Net("SmartWaste Sync - Company " + company.companyName);

                var wsSmartWasteCompanyId = CreateUpdate_SmartWasteCompany(company, config.AccountIds, smartWasteUserId, businessUnitCompanyId, businessUnitCompanyName, user, dc);

                // A null id means the save failed and was logged. That company is skipped and the
                // loop carries on.
                if (wsSmartWasteCompanyId.HasValue)
                {
                    //Calls GetProjects for Each Company ID - if the company is a BU it will return an error on SyncCode 1 we need to call that same company's GetCompanies endpoint and get the companies
                    var projectsResponse = ExternalSmartWasteGetHelper.GetProjects(config, company.companyID);

                    if (projectsResponse.Error == SyncErrorType.UNAUTHORISED)
                    {
                        if (!isFromBusUnitCompanyCall)
                        {
                            Set_CompanyIsBusinessUnit(wsSmartWasteCompanyId.Value, true, dc);
                            SyncCompanies(config, smartWasteUserId, company.companyID, company.companyName, user, dc);
                        }
                    }
                    else
                    {
                        // Any non-UNAUTHORISED response clears the flag, so a company that was a
                        // business unit earlier is reset here. Its projects are synced from the
                        // response's list, which GetProjectsResponse never leaves null.
                        Set_CompanyIsBusinessUnit(wsSmartWasteCompanyId.Value, false, dc);
                        SyncProjects(config, company, wsSmartWasteCompanyId.Value, projectsResponse.Projects, user, dc);
                    }
                }
            }
        }

        /// <summary>
        /// For each project, saves the project and then pulls three per-project lists: phases, skip
        /// sizes and waste types. Each list is passed to SmartWasteHelper for saving. Skip sizes
        /// become container products and waste types become waste-type products, so both land in
        /// the same product store and are told apart by the IsContainer / IsWasteType flag.
        /// </summary>
        private static void SyncProjects(Config config, company company, int wsSmartWasteCompanyId, List<project> projects, string user, ZalroniaDataContext dc)
        {
            foreach (var project in projects)
            {
                LogHelper.LogEventTo4Net("SmartWaste Sync - Project " + project.name);

                // The project is saved before its child lists are fetched. Those lists are keyed
                // by the API's company and project ids, not by this local id.
                var wsSmartWasteProjectId = CreateUpdate_SmartWasteProject(project, wsSmartWasteCompanyId, user, dc);

                //Calls GetprojectPhases for each project under a company to get project phases
                var projectPhases = ExternalSmartWasteGetHelper.GetProjectPhases(config, company.companyID, project.projectID);

                foreach (var ph in projectPhases)
                {
                    SmartWasteHelper.CreateUpdate_ProjectPhase(ph, user, dc);
                }

                //Calls GetSkipSizesForProject to get the skip sizes for a project
                var skipSizes = ExternalSmartWasteGetHelper.GetSkipSizesForProject(config, company.companyID, project.projectID);

                foreach (var skipSize in skipSizes)
                {
                    // A skip size's volume goes into SmartWasteVolume.
                    var param = new SmartWasteHelper.ProductCreateUpdateParam { IsContainer = true, SmartWasteId = skipSize.skipSizeID, SmartWasteDescription = skipSize.description, SmartWasteVolume = skipSize.volume };
                    SmartWasteHelper.CreateUpdate_SmartWasteProduct(param, "", user, dc);
                }

                //Calls GetWasteTypesForProject to get wasteTypes for a project
                var wasteTypes = ExternalSmartWasteGetHelper.GetWasteTypesForProject(config, company.companyID, project.projectID);

                foreach (var wtp in wasteTypes)
                {
                    // For waste types the tonnage goes into the same SmartWasteVolume field that
                    // holds skip volume. The EWC code is also carried over.
                    var param = new SmartWasteHelper.ProductCreateUpdateParam { IsWasteType = true, SmartWasteId = wtp.wasteProductID, SmartWasteDescription = wtp.description, SmartWasteVolume = wtp.tonnage, SmartWasteEWCCode = wtp.ewcCode };
                    SmartWasteHelper.CreateUpdate_SmartWasteProduct(param, "", user, dc);

                    //Have to loop over subproducts too
                    foreach (var subProduct in wtp.subProducts)
                    {
                        param = new SmartWasteHelper.ProductCreateUpdateParam { IsWasteType = true, SmartWasteId = subProduct.wasteProductID, SmartWasteDescription = subProduct.description, SmartWasteVolume = subProduct.tonnage, SmartWasteEWCCode = subProduct.ewcCode };
                        SmartWasteHelper.CreateUpdate_SmartWasteProduct(param, "", user, dc);
                    }
                }
            }
        }

        /// <summary>
        /// Saves a company keyed by the API's companyID: it inserts a new row, or un-deletes and
        /// stamps an existing one. All descriptive fields are then overwritten from the payload. It
        /// returns the local Id, or null when the company is null or an exception is caught and
        /// logged.
        /// </summary>
        public static int? CreateUpdate_SmartWasteCompany(company company, int[] accountIds, int? smartWasteUserId, string businessUnitCompanyId, string businessUnitCompanyName, string user, ZalroniaDataContext dc)
        {
            try
            {
                if (company != null)
                {
                    var newSmartWasteCompany = dc.SmartWasteCompanies.FirstOrDefault(x => x.CompanyId == company.companyID);

                    if (newSmartWasteCompany == null)
                    {
                        newSmartWasteCompany = new SmartWasteCompany { CompanyId = company.companyID, Created = DateTime.Now, CreatedBy = user};
                        dc.SmartWasteCompanies.InsertOnSubmit(newSmartWasteCompany);
                    }
                    else
                    {
                        // Un-deleting here means a company that was soft-deleted reappears as soon
                        // as the API returns it again.
                        newSmartWasteCompany.Deleted = false;
                        newSmartWasteCompany.LastModified = DateTime.Now;
                        newSmartWasteCompany.LastModifiedBy = user;
                    }

                    newSmartWasteCompany.CompanyName = company.companyName;
                    newSmartWasteCompany.Address1 = company.address1;
                    newSmartWasteCompany.Address2 = company.address2;
                    newSmartWasteCompany.County = company.county;
                    newSmartWasteCompany.City = company.city;
                    newSmartWasteCompany.Postcode = company.postCode;
                    newSmartWasteCompany.CompanySize = company.companySize;
                    newSmartWasteCompany.CompanyType = company.companyType;
                    newSmartWasteCompany.ContactFirstname = company.contactFirstname;
                    newSmartWasteCompany.ContactSurname = company.contactSurname;
                    newSmartWasteCompany.Email = company.email;
                    newSmartWasteCompany.Phone = company.phone;
                    newSmartWasteCompany.Web = company.web;
                    // Always overwritten, so a company seen through the top-level pass gets null
                    // business-unit values. The same company seen through a business unit gets
                    // that unit's id and name.
                    newSmartWasteCompany.BusinessUnitCompanyId = businessUnitCompanyId;
                    newSmartWasteCompany.BusinessUnitCompanyName = businessUnitCompanyName;

                    // Submitted before the join-table updates because a newly inserted row only
                    // gets its database Id on submit, and both joins below need that Id.
                    dc.SubmitChanges();

                    // A null AccountIds array, as the Config(dc) constructor leaves it, skips the
                    // account joins.
                    if (accountIds != null && accountIds.Any())
                    {
                        foreach (var accountId in accountIds)
                        {
                            //Update join table
                            SmartWasteHelper.CreateUpdate_SmartWasteCompanyAccount(accountId, newSmartWasteCompany.Id, user, dc);
                        }
                    }

                    if (smartWasteUserId != null)
                    {
                        // Links the company to the stored SmartWaste user. This only happens when
                        // the sync was started for a specific user.
                        SmartWasteHelper.CreateUpdate_SmartWasteCompanyUser(newSmartWasteCompany.Id, (int)smartWasteUserId, user, dc);
                    }

                    return newSmartWasteCompany.Id;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Log(LogAction.Exception, "Error during Create/Update of SmartWaste Company " + company.companyName, null, null, "", LogType.ServiceAgent, dc);
                LogHelper.LogErrorTo4Net(string.Format("An unexpected error occurred in ExternalSmartWasteHelper.CreateUpdate_SmartWasteCompany(): {0}\r\n{1}\r\n{2}", ex.Message, ex.StackTrace, ex.Source));
            }

            return null;
        }

        /// <summary>
        /// Looks the company up by local Id, not by the API's companyID, sets the flag, submits and
        /// writes an audit log entry. An unknown id does nothing.
        /// </summary>
        public static void Set_CompanyIsBusinessUnit(int smartWasteCompanyId, bool isBusinessUnit, ZalroniaDataContext dc)
        {
            var wsSmartWasteCompany = dc.SmartWasteCompanies.FirstOrDefault(a => a.Id == smartWasteCompanyId);

            if (wsSmartWasteCompany != null)
            {
                wsSmartWasteCompany.IsBusinessUnitCompany = isBusinessUnit;
                dc.SubmitChanges();

                LogHelper.Log(LogAction.Edit, "Smartwaste Company " + wsSmartWasteCompany.CompanyName + " updated is business unit: " + isBusinessUnit, null, null, "", LogType.ServiceAgent, dc);
            }
        }

        /// <summary>
        /// Saves a project keyed by the API's projectID, inserting or un-deleting as for companies.
        /// Every field is then overwritten from the payload and the local Id is returned, or null
        /// on a null project or a logged exception.
        /// </summary>
        public static int? CreateUpdate_SmartWasteProject(project project, int wsSmartWasteCompanyId, string user, ZalroniaDataContext dc)
        {
            try
            {
                if (project != null)
                {
                    var newSmartWasteProject = dc.SmartWasteProjects.FirstOrDefault(x => x.ProjectId == project.projectID);

                    if (newSmartWasteProject == null)
                    {
                        newSmartWasteProject = new SmartWasteProject { ProjectId = project.projectID, Created = DateTime.Now, CreatedBy = user};
                        dc.SmartWasteProjects.InsertOnSubmit(newSmartWasteProject);
                    }
                    else
                    {
                        newSmartWasteProject.Deleted = false;
                        newSmartWasteProject.LastModified = DateTime.Now;
                        newSmartWasteProject.LastModifiedBy = user;
                    }
                    // Reassigned on every save, so a project returned under a different company
                    // moves to that company.
                    newSmartWasteProject.SmartWasteCompanyId = wsSmartWasteCompanyId;
                    newSmartWasteProject.Name = project.name;
                    newSmartWasteProject.Location = project.location;
                    newSmartWasteProject.Postcode = project.postcode;
                    newSmartWasteProject.EndDate = project.endDate;
                    // The API sends these flags as strings. ToDefaultedBoolean is given false as
                    // the default for each of them.
                    newSmartWasteProject.Archived = project.archived.ToDefaultedBoolean(false);
                    newSmartWasteProject.BreeamScheme = project.breeamScheme;
                    newSmartWasteProject.Classification = project.classification;
                    newSmartWasteProject.ClientType = project.clientType;
                    newSmartWasteProject.ConstructionType = project.constructionType;
                    newSmartWasteProject.ContractualAgreement = project.contractualAgreement;
                    newSmartWasteProject.DescriptionOfSiteLocation = project.descriptionOfSiteLocation;
                    newSmartWasteProject.EnvironmentalManager = project.environmentalManager;
                    newSmartWasteProject.FloorArea = project.floorArea;
                    newSmartWasteProject.LinkedProject = project.linkedProject.ToDefaultedBoolean(false);
                    newSmartWasteProject.ProjectEnvironmentChampion = project.projectEnvironmentChampion;
                    newSmartWasteProject.ProjectType = project.projectType;
                    newSmartWasteProject.ProjectUseClass = project.projectUseClass;
                    newSmartWasteProject.ProjectValue = project.projecValue;
                    newSmartWasteProject.Reference = project.reference;
                    newSmartWasteProject.SiteManager = project.siteManager;
                    newSmartWasteProject.SmartWasteCreated = project.dateCreated;
                    newSmartWasteProject.SmartWasteCreatedBy = project.createdByName;
                    newSmartWasteProject.SmartWasteLastModified = project.lastModified;
                    newSmartWasteProject.SmartWasteLastModifiedBy = project.modifiedByName;
                    newSmartWasteProject.SmartWasteProjectType = project.smartwasteProjectType;
                    newSmartWasteProject.StartDate = project.startDate;
                    newSmartWasteProject.TestProject = project.testProject.ToDefaultedBoolean(false);
                    newSmartWasteProject.TotalFloorArea = project.totalFloorArea;

                    dc.SubmitChanges();

                    return newSmartWasteProject.Id;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Log(LogAction.Exception, "Error during Create/Update of SmartWaste Project " + project.name, null, null, "", LogType.ServiceAgent, dc);
                LogHelper.LogErrorTo4Net(string.Format("ExternalSmartWasteHelper.CreateUpdate_SmartWasteProject error: {0}\r\n{1}", ex.Message, ex.StackTrace));
            }

            return null;
        }

        /// <summary>
        /// Credentials and scope for one sync run. The parameterless constructor is filled in field
        /// by field by GetConfig. AuthToken is set afterwards from GetAuthentication and is then
        /// used by AuthenticateUser.
        /// </summary>
        public class Config
        {
            public string PrivateKey { get; set; }
            public string PublicKey { get; set; }
            public string Username { get; set; }
            /// <summary>
            /// Local account ids whose company links are created during the sync. The
            /// settings-based constructor leaves this null.
            /// </summary>
            public int[] AccountIds { get; set; }
            public string AuthToken { get; set; }

            public Config() { }

            /// <summary>
            /// Loads system-wide credentials. It also refreshes the shared static ApiUrl as a side
            /// effect, which GetConfig depends on when no user id is given.
            /// </summary>
            public Config(ZalroniaDataContext dc)
            {
                GetApiUrl(dc);

                // The private key setting is stored encrypted and is decrypted into plain text
                // here.
                PrivateKey = RijndaelHelper.Decrypt(SettingsHelper.LoadSetting("smartwaste_privatekey", dc));
                PublicKey = SettingsHelper.LoadSetting("smartwaste_publickey", dc);
                Username = SettingsHelper.LoadSetting("smartwaste_username", dc);
            }
        }

        /// <summary>
        /// Company payload from the API. CreateUpdate_SmartWasteCompany copies every property onto
        /// the local row, with companyID as the lookup key.
        /// </summary>
        public class company
        {
            public string address1 { get; set; }
            public string address2 { get; set; }
            public string city { get; set; }
            public string companyID { get; set; }
            public string companyName { get; set; }
            public string companySize { get; set; }
            public string companyType { get; set; }
            public string contactFirstname { get; set; }
            public string contactSurname { get; set; }
            public string county { get; set; }
            public string email { get; set; }
            public string phone { get; set; }
            public string postCode { get; set; }
            public string web { get; set; }
        }

        /// <summary>
        /// Result of GetProjects. The constructor sets Error to None and Projects to an empty list,
        /// so SyncCompanies can pass Projects on without a null check. An UNAUTHORISED Error is
        /// what marks a business-unit company.
        /// </summary>
        public class GetProjectsResponse
        {
            public GetProjectsResponse()
            {
                Error = SyncErrorType.None;
                Projects = new List<project>();
            }
            public SyncErrorType Error { get; set; }
            public List<project> Projects { get; set; }
        }

        /// <summary>
        /// Project payload. All values, dates and flags included, arrive as strings. projectID is
        /// the lookup key in CreateUpdate_SmartWasteProject.
        /// </summary>
        public class project
        {
            public string projectID { get; set; }
            public string reference { get; set; }
            public string name { get; set; }
            public string location { get; set; }
            public string postcode { get; set; }
            public string startDate { get; set; }
            public string endDate { get; set; }
            public string projecValue { get; set; }
            public string descriptionOfSiteLocation { get; set; }
            public string floorArea { get; set; }
            public string totalFloorArea { get; set; }
            public string classification { get; set; }
            public string projectUseClass { get; set; }
            public string clientType { get; set; }
            public string contractualAgreement { get; set; }
            public string projectType { get; set; }
            public string constructionType { get; set; }
            public string breeamScheme { get; set; }
            public string smartwasteProjectType { get; set; }
            public string testProject { get; set; }
            public string archived { get; set; }
            public string siteManager { get; set; }
            public string projectEnvironmentChampion { get; set; }
            public string environmentalManager { get; set; }
            public string dateCreated { get; set; }
            public string createdByName { get; set; }
            public string lastModified { get; set; }
            public string modifiedByName { get; set; }
            public string linkedProject { get; set; }
            public List<projectPhase> ProjectPhases { get; set; }
        }
        
        public class projectPhase
        {
            public string projectPhaseID { get; set; }
            public string projectPhaseName { get; set; }
        }

        public class skipSize
        {
            public string skipSizeID { get; set; }
            public string description { get; set; }
            public string volume { get; set; }
        }

        /// <summary>
        /// Waste product payload. The recursive subProducts list lets a product carry child
        /// products, and SyncProjects saves them beside their parent.
        /// </summary>
        public class wasteProductType
        {
            public string wasteProductID { get; set; }
            public string description { get; set; }
            public string ewcCode { get; set; }
            public string tonnage { get; set; }
            public List<wasteProductType> subProducts { get; set; }
        }

        /// <summary>
        /// Carrier payload. The constructor starts licences as an empty list, so a carrier with no
        /// licences still has a list to iterate.
        /// </summary>
        public class wasteCarrier
        {
            public wasteCarrier()
            {
                licences = new List<licence>();
            }
            public string carrierID { get; set; }
            public string carrierName { get; set; }
            public string address1 { get; set; }
            public string address2 { get; set; }
            public string county { get; set; }
            public string town { get; set; }
            public string postcode { get; set; }
            public string wasteTransferNoteStorage { get; set; }

            public List<licence> licences { get; set; }

            public class licence
            {
                public string licenceExpiryDate { get; set; }
                public string licenceIssueDate { get; set; }

                public string licenceNumber { get; set; }

                public string evidenceFilename { get; set; }
            }
        }

        /// <summary>
        /// Destination payload. The constructor gives it an empty rate list, and each rate holds
        /// its own per-product rates.
        /// </summary>
        public class wasteDestination
        {
            public wasteDestination()
            {
                this.rate = new List<rate>();
            }
            public string destinationID { get; set; }
            public string destinationName { get; set; }
            public string parentCarrierID { get; set; }

            public List<rate> rate { get; set; }
        }

        public class rate
        {
            /// <summary>
            /// Starts destinationProductRate empty so a rate with no product breakdown still has a
            /// list.
            /// </summary>
            public rate()
            {
                destinationProductRate = new List<productRate>();
            }
            public string startDate { get; set; }
            public string endDate { get; set; }
            public string recyclingRate { get; set; }
            public string energyRecoveryRate { get; set; }
            public string siteOfEnergyRecovery { get; set; }
            public string rateReportFile { get; set; }

            public List<productRate> destinationProductRate { get; set; }
        }
        public class productRate
        {
            public string productID { get; set; }
            public string recyclingRate { get; set; }
            public string energyRecoveryRate { get; set; }
        }

        public class subcontractor
        {
            public string subcontractorID { get; set; }
            public string subcontractorName { get; set; }
        }

        public class wasteManagementRoute
        {
            public string wasteManagementRouteID { get; set; }
            public string wasteManagementRouteName { get; set; }
        }

        public class wasteManagementLocation
        {
            public string wasteManagementLocationID { get; set; }
            public string wasteManagementLocationName { get; set; }
        }

        /// <summary>
        /// One waste record. It aggregates the other payload types: carrier, destination, skip
        /// size, phase, route, location and its waste products.
        /// </summary>
        public class wasteItem
        {
            public string wasteID { get; set; }
            public string dateEntered { get; set; }
            public wasteCarrier wasteCarrier { get; set; }
            public wasteDestination wasteDestination { get; set; }
            public subcontractor subcontractor { get; set; }
            public string wasteTransferNote { get; set; }
            public string containerReference { get; set; }
            public skipSize skipSize { get; set; }
            public string voidPercentage { get; set; }
            public string numberOfContainers { get; set; }
            public string overallTonnage { get; set; }
            public string sicCode { get; set; }
            public projectPhase projectPhase { get; set; }
            public wasteManagementRoute wasteManagementRoute { get; set; }
            public wasteManagementLocation wasteManagementLocation { get; set; }
            public string containerSegregated { get; set; }
            public string createdByCompanyName { get; set; }
            public string wasteTransferNoteEvidence { get; set; }

            public List<wasteProductType> wasteProducts { get; set; }
        }
    }
}
