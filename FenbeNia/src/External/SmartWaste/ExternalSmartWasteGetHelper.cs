/*
 * Reads the lists that make up a SmartWaste account (companies, projects, project phases, waste
 * locations, routes, destinations, skip sizes, waste product types and carriers) over HTTP and
 * turns each XML response into typed objects. Every method follows the same path: build a URL from
 * the inherited ApiUrl, the path segments and the config's auth token and username, download it,
 * load the text into an XmlDocument, and deserialise each element of one tag name on its own. No
 * state is kept between calls, so the methods can be called in any order. The ids they take,
 * however, come from objects that earlier calls return.
 */
using System.Collections.Generic;
using System.Data.Linq;
using System.ServiceModel;
using System.Xml;
using System.Xml.Serialization;
using FenbeNia.External;
using FenbeNia.Messaging;
using Zalronia.Core.SmartWaste;

namespace FenbeNia.External.SmartWaste{
    /// <summary>
    /// The static methods here share the inherited ApiUrl and DeserialiseMessage, so the base
    /// type's setup decides where every request goes and how elements become objects.
    /// </summary>
    public class ExternalSmartWasteGetHelper : ExternalSmartWasteHelper{
        /// <summary>
        /// Returns an empty list, not null, when ApiUrl is blank or the download yields null or an
        /// empty string, so callers can iterate the result without checks.
        /// </summary>
        public static List<company> GetCompanies(Config config, string businessUnitCompanyId){
            var companies = new List<company>();
            // With a blank ApiUrl no request is made at all; the same guard opens every method
            // below.
            if (!string.IsNullOrWhiteSpace(ApiUrl)){
                var apiUrl = ApiUrl;
                // A business unit id becomes an extra path segment. For example, id 42 gives
                // {ApiUrl}/42/companies.xml, while a blank id asks for the companies at the root.
                if (!string.IsNullOrWhiteSpace(businessUnitCompanyId)){
                    apiUrl += "/" + businessUnitCompanyId;
                }
                var response = HttpGet.DownloadPage(string.Format("{0}/companies.xml?authToken={1}&username={2}", apiUrl,
                    config.AuthToken, config.Username));
                // Only null or empty text is treated as "no data". A whitespace-only or non-XML
                // body reaches LoadXml and throws an XmlException to the caller.
                if (string.IsNullOrEmpty(response)){
                    return companies;
                }
                var xml = new XmlDocument();
                xml.LoadXml(response);
                // GetElementsByTagName matches elements with this exact, case-sensitive name at
                // any depth, in document order. Every such element becomes one list entry.
                var companyNodes = xml.GetElementsByTagName("company");
                for (var i = 0; i < companyNodes.Count; i++){
                    var node = companyNodes[i];
                    // Wrapping InnerXml in a fresh root keeps the child elements but drops the
                    // node's own attributes. For example, <company id="5"><name>A</name></company>
                    // is passed on as <company><name>A</name></company>.
                    var company =
                        (company)
                            DeserialiseMessage("<company>" + node.InnerXml + "</company>",
                                typeof(company));
                    companies.Add(company);
                }
            }

            return companies;
        }

        /// <summary>
        /// Unlike the list methods, this wraps its projects in a GetProjectsResponse, so it can
        /// also report why a company has no projects. A blank ApiUrl or an empty download gives the
        /// freshly constructed response unchanged.
        /// </summary>
        public static GetProjectsResponse GetProjects(Config config, string companyId){
            var response = new GetProjectsResponse();
            if (!string.IsNullOrWhiteSpace(ApiUrl)){
                // The company id is placed as a bare path segment with no encoding, giving
                // {ApiUrl}/{companyId}/projects.xml.
                var pageResponse = HttpGet.DownloadPage(string.Format("{0}/{1}/projects.xml?authToken={2}&username={3}", ApiUrl,
                    companyId, config.AuthToken, config.Username));
                if (string.IsNullOrEmpty(pageResponse)){
                    return response;
                }
                // The service answers a request on the wrong kind of company with this plain-text
                // sentence instead of XML. It must be caught before LoadXml, which would otherwise
                // throw on it. The match is exact and ordinal, so any change in wording or
                // whitespace falls through to the XML branch.
                if (pageResponse == "This is not a business unit company, therefore, there are no projects under it."){
                    // In this case the Projects collection is left as constructed, and Error is
                    // the only signal the caller gets.
                    response.Error = SyncErrorType.CompanyIsBusinessUnit;
                }
                else{
                    var xml = new XmlDocument();
                    xml.LoadXml(pageResponse);
                    var projectNodes = xml.GetElementsByTagName("project");
                    for (var i = 0; i < projectNodes.Count; i++){
                        var node = projectNodes[i];
                        var project =
                            (project)
                                DeserialiseMessage("<project>" + node.InnerXml + "</project>",
                                    typeof(project));
                        // Adding here assumes the GetProjectsResponse constructor set up Projects;
                        // a null collection would throw at this point.
                        response.Projects.Add(project);
                    }
                }
            }

            return response;
        }

        /// <summary>
        /// Phases are addressed under both the company and the project, so both ids must belong
        /// together, as returned by GetCompanies and GetProjects.
        /// </summary>
        public static List<projectPhase> GetProjectPhases(Config config, string companyId, string projectId){
            var projectPhases = new List<projectPhase>();
            if (!string.IsNullOrWhiteSpace(ApiUrl)){
                var response =
                    HttpGet.DownloadPage(string.Format("{0}/{1}/projects/{2}/project-phases.xml?authToken={3}&username={4}",
                        ApiUrl,
                        companyId, projectId, config.AuthToken, config.Username));
                if (string.IsNullOrEmpty(response)){
                    return projectPhases;
                }
                var xml = new XmlDocument();
                xml.LoadXml(response);
                // A response with no projectPhase elements yields an empty list rather than an
                // error.
                var projectPhaseNodes = xml.GetElementsByTagName("projectPhase");
                for (var i = 0; i < projectPhaseNodes.Count; i++){
                    var node = projectPhaseNodes[i];
                    var projectPhase =
                        (projectPhase)
                            DeserialiseMessage("<projectPhase>" + node.InnerXml + "</projectPhase>", typeof(projectPhase));
                    projectPhases.Add(projectPhase);
                }
            }

            return projectPhases;
        }

        /// <summary>
        /// Each wasteManagementLocation element in the response becomes one entry, in document
        /// order.
        /// </summary>
        public static List<wasteManagementLocation> GetProjectWasteManagmentLocations(Config config, string companyId,
            string projectId){
            var locations = new List<wasteManagementLocation>();
            if (!string.IsNullOrWhiteSpace(ApiUrl)){
                var response = HttpGet.DownloadPage(string.Format(
                    "{0}/{1}/projects/{2}/waste-management-locations.xml?authToken={3}&username={4}", ApiUrl,
                    companyId, projectId, config.AuthToken, config.Username));
                if (string.IsNullOrEmpty(response)){
                    return locations;
                }
                var xml = new XmlDocument();
                xml.LoadXml(response);
                var locationNodes = xml.GetElementsByTagName("wasteManagementLocation");
                for (var i = 0; i < locationNodes.Count; i++){
                    var node = locationNodes[i];
                    var location =
                        (wasteManagementLocation)
                            DeserialiseMessage("<wasteManagementLocation>" + node.InnerXml + "</wasteManagementLocation>",
                                typeof(wasteManagementLocation));
                    locations.Add(location);
                }
            }

            return locations;
        }

        /// <summary>
        /// Works like the location lookup, against the waste-management-routes document and the
        /// wasteManagementRoute tag.
        /// </summary>
        public static List<wasteManagementRoute> GetProjectWasteManagmentRoutes(Config config, string companyId,
            string projectId){
            var routes = new List<wasteManagementRoute>();
            if (!string.IsNullOrWhiteSpace(ApiUrl)){
                var response =
                    HttpGet.DownloadPage(string.Format("{0}/{1}/projects/{2}/waste-management-routes.xml?authToken={3}&username={4}",
                        ApiUrl,
                        companyId, projectId, config.AuthToken, config.Username));
                if (string.IsNullOrEmpty(response)){
                    return routes;
                }
                var xml = new XmlDocument();
                xml.LoadXml(response);
                var routeNodes = xml.GetElementsByTagName("wasteManagementRoute");
                for (var i = 0; i < routeNodes.Count; i++){
                    var node = routeNodes[i];
                    var route =
                        (wasteManagementRoute)
                            DeserialiseMessage("<wasteManagementRoute>" + node.InnerXml + "</wasteManagementRoute>",
                                typeof(wasteManagementRoute));
                    routes.Add(route);
                }
            }

            return routes;
        }

        /// <summary>
        /// Each wasteDestination element in the project's waste-destinations document becomes one
        /// entry.
        /// </summary>
        public static List<wasteDestination> GetProjectWasteDestinations(Config config, string companyId,
            string projectId){
            var destinations = new List<wasteDestination>();
            if (!string.IsNullOrWhiteSpace(ApiUrl)){
                var response =
                    HttpGet.DownloadPage(string.Format("{0}/{1}/projects/{2}/waste-destinations.xml?authToken={3}&username={4}",
                        ApiUrl,
                        companyId, projectId, config.AuthToken, config.Username));
                if (string.IsNullOrEmpty(response)){
                    return destinations;
                }
                var xml = new XmlDocument();
                xml.LoadXml(response);
                var destinationNodes = xml.GetElementsByTagName("wasteDestination");
                for (var i = 0; i < destinationNodes.Count; i++){
                    var node = destinationNodes[i];
                    var destination =
                        (wasteDestination)
                            DeserialiseMessage("<wasteDestination>" + node.InnerXml + "</wasteDestination>",
                                typeof(wasteDestination));
                    destinations.Add(destination);
                }
            }

            return destinations;
        }

        /// <summary>
        /// The same request-and-parse pattern, applied to the skip-sizes document with the skipSize
        /// tag.
        /// </summary>
        public static List<skipSize> GetSkipSizesForProject(Config config, string companyId, string projectId){
            var skipSizes = new List<skipSize>();
            if (!string.IsNullOrWhiteSpace(ApiUrl)){
                var response = HttpGet.DownloadPage(string.Format(
                    "{0}/{1}/projects/{2}/skip-sizes.xml?authToken={3}&username={4}", ApiUrl, companyId, projectId,
                    config.AuthToken, config.Username));
                if (string.IsNullOrEmpty(response)){
                    return skipSizes;
                }
                var xml = new XmlDocument();
                xml.LoadXml(response);
                var skipSizeNodes = xml.GetElementsByTagName("skipSize");
                for (var i = 0; i < skipSizeNodes.Count; i++){
                    var node = skipSizeNodes[i];
                    var skipSize =
                        (skipSize)
                            DeserialiseMessage("<skipSize>" + node.InnerXml + "</skipSize>", typeof(skipSize));
                    skipSizes.Add(skipSize);
                }
            }

            return skipSizes;
        }

        /// <summary>
        /// The waste product types are the one case with a nested structure. Each element is
        /// deserialised whole, and then some of its children are read again as sub-products.
        /// </summary>
        public static List<wasteProductType> GetWasteTypesForProject(Config config, string companyId, string projectId){
            var wasteTypes = new List<wasteProductType>();
            if (!string.IsNullOrWhiteSpace(ApiUrl)){
                var response = HttpGet.DownloadPage(string.Format(
                    "{0}/{1}/projects/{2}/waste-product-types.xml?authToken={3}&username={4}", ApiUrl, companyId,
                    projectId, config.AuthToken, config.Username));
                if (string.IsNullOrEmpty(response)){
                    return wasteTypes;
                }
                var xml = new XmlDocument();
                xml.LoadXml(response);
                var wasteTypeNodes = xml.GetElementsByTagName("wasteProductType");
                for (var i = 0; i < wasteTypeNodes.Count; i++){
                    var node = wasteTypeNodes[i];
                    // The parent is deserialised from the full inner XML, which includes the
                    // children that the loop below turns into sub-products.
                    var wasteType =
                        (wasteProductType)
                            DeserialiseMessage("<wasteProductType>" + node.InnerXml + "</wasteProductType>",
                                typeof(wasteProductType));
                    // Children from index 3 onward are each read as a wasteProductType and
                    // appended to subProducts; the first three child nodes are skipped. For
                    // example, a node with 5 child nodes gives two sub-products, from indexes 3
                    // and 4, and a node with 3 or fewer gives none. Any text or comment nodes
                    // count toward that index as well.
                    for (var j = 3; j < node.ChildNodes.Count; j++){
                        // This needs subProducts to be non-null after deserialisation; otherwise
                        // it throws a NullReferenceException.
                        wasteType.subProducts.Add(
                            (wasteProductType)
                                DeserialiseMessage("<wasteProductType>" + node.ChildNodes[j].InnerXml + "</wasteProductType>",
                                    typeof(wasteProductType)));
                    }
                    wasteTypes.Add(wasteType);
                }
            }

            return wasteTypes;
        }

        public static List<skipSize> GetWasteItemsForProject(Config config, string companyId, string projectId){
            var items = new List<skipSize>();
            if (!string.IsNullOrWhiteSpace(ApiUrl)){
                var response =
                    HttpGet.DownloadPage(string.Format("{0}/{1}/projects/{2}/waste-items.xml?authToken={3}&username={4}",
                        ApiUrl,
                        companyId, projectId, config.AuthToken, config.Username));
                if (string.IsNullOrEmpty(response)){
                    return items;
                }
                var xml = new XmlDocument();
                xml.LoadXml(response);
            }

            return items;
        }

        /// <summary>
        /// Builds {ApiUrl}/{companyId}/projects/{projectId}/waste-carriers.xml and returns an empty
        /// list on a blank ApiUrl or an empty body.
        /// </summary>
        public static List<wasteCarrier> GetWasteCarriersForProject(Config config, string companyId, string projectId){
            var wasteCarriers = new List<wasteCarrier>();
            if (!string.IsNullOrWhiteSpace(ApiUrl)){
                var response = HttpGet.DownloadPage(string.Format(
                    "{0}/{1}/projects/{2}/waste-carriers.xml?authToken={3}&username={4}", ApiUrl, companyId, projectId,
                    config.AuthToken, config.Username));
                if (string.IsNullOrEmpty(response)){
                    return wasteCarriers;
                }
                var xml = new XmlDocument();
                xml.LoadXml(response);
                // Each wasteCarrier element found at any depth becomes one carrier, in document
                // order.
                var wasteCarrierNodes = xml.GetElementsByTagName("wasteCarrier");
                for (var i = 0; i < wasteCarrierNodes.Count; i++){
                    var node = wasteCarrierNodes[i];
                    var wasteCarrier =
                        (wasteCarrier)
                            DeserialiseMessage("<wasteCarrier>" + node.InnerXml + "</wasteCarrier>",
                                typeof(wasteCarrier));
                    wasteCarriers.Add(wasteCarrier);
                }
            }

            return wasteCarriers;
        }
    }
}
