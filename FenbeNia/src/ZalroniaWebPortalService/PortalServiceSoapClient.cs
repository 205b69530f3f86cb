/*
 * Defines the XML data types and SOAP message contracts of a portal web service, and a WCF client
 * that calls its operations. For most operations that need credentials, the caller passes an
 * AuthHeader and a string to a convenience method. That method wraps them in a *Request message
 * contract, sends it through the explicit interface member to the channel, and returns the single
 * result field of the matching *Response. The other operations pass plain arguments straight to
 * the channel and return its value. The parameterless constructor hooks the channel factory's
 * Opening event, so the endpoint address must be final before the first call or Open().
 */
namespace FenbeNia.ZalroniaWebPortalService {
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://tempuri.org/", IsNullable=false)]
    public partial class AuthHeader {
        
        /// <summary>
        /// Sent as a SOAP header, not in the body: every request contract that carries it marks its
        /// AuthHeader field with MessageHeaderAttribute.
        /// </summary>
        public string Username { get; set; }
        
        /// <summary>
        /// Written as a plain XML element; whether the transport encrypts it depends on the binding
        /// mode chosen in OnFactoryOpening.
        /// </summary>
        public string Password { get; set; }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class UserIssues {
        
        /// <summary>
        /// One entry of the Users array that GetUserIssues returns; all three values arrive as
        /// strings.
        /// </summary>
        public string Username { get; set; }
        
        public string AccountCode { get; set; }
        
        public string Issue { get; set; }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class UserIssuesResponse {
        
        /// <summary>
        /// IsNullable=false makes the items non-nillable, so no xsi:nil element is written for a
        /// null entry.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public UserIssues[] Users { get; set; }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class Address {
        
        /// <summary>
        /// The return type of GetPostcodeLocation, which takes a string id.
        /// </summary>
        public string Id { get; set; }
        
        public string Line1 { get; set; }
        
        public string Line2 { get; set; }
        
        public string Line3 { get; set; }
        
        public string Town { get; set; }
        
        public string County { get; set; }
        
        public string Postcode { get; set; }
        
        /// <summary>
        /// Latitude and Longitude are non-nullable doubles, so a reply that leaves either element
        /// out yields 0.0, which cannot be told apart from a real zero coordinate.
        /// </summary>
        public double Latitude { get; set; }
        
        public double Longitude { get; set; }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class AddressOut {
        
        /// <summary>
        /// Element type of PostcodeSearchResult.Addresses and of the array GetMatchingAddress
        /// returns.
        /// </summary>
        public string Id { get; set; }
        
        public string Text { get; set; }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class PostcodeSearchResult {
        
        /// <summary>
        /// Success and Message come back together; a reply without an Addresses element leaves the
        /// array null, so check it before iterating.
        /// </summary>
        public bool Success { get; set; }
        
        public string Message { get; set; }
        
        public AddressOut[] Addresses { get; set; }
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="RetrieveUpdates", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class RetrieveUpdatesRequest {
        
        /// <summary>
        /// IsWrapped=true puts the body member inside a RetrieveUpdates element, while this field
        /// travels separately as a SOAP header.
        /// </summary>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public AuthHeader AuthHeader;
        
        /// <summary>
        /// The only body member, so Order=0 fixes nothing beyond its single position; with no Name
        /// set, the field name becomes the element name.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string Request;
        
        /// <summary>
        /// Lets the serializer create an empty instance and fill the fields afterwards.
        /// </summary>
        public RetrieveUpdatesRequest() {
        }
        
        /// <summary>
        /// The parameters share the field names, which is why each assignment needs "this.".
        /// </summary>
        public RetrieveUpdatesRequest(AuthHeader AuthHeader, string Request) {
            this.AuthHeader = AuthHeader;
            this.Request = Request;
        }
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="RetrieveUpdatesResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class RetrieveUpdatesResponse {
        
        /// <summary>
        /// The result is an opaque string; any structure inside it is up to the caller to parse.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string RetrieveUpdatesResult;
        
        public RetrieveUpdatesResponse() {
        }
        
        public RetrieveUpdatesResponse(string RetrieveUpdatesResult) {
            this.RetrieveUpdatesResult = RetrieveUpdatesResult;
        }
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="SaveUpdates", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SaveUpdatesRequest {
        
        /// <summary>
        /// Same header-plus-wrapped-body layout as RetrieveUpdatesRequest, under the SaveUpdates
        /// wrapper.
        /// </summary>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public AuthHeader AuthHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string Request;
        
        public SaveUpdatesRequest() {
        }
        
        public SaveUpdatesRequest(AuthHeader AuthHeader, string Request) {
            this.AuthHeader = AuthHeader;
            this.Request = Request;
        }
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="SaveUpdatesResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SaveUpdatesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string SaveUpdatesResult;
        
        public SaveUpdatesResponse() {
        }
        
        public SaveUpdatesResponse(string SaveUpdatesResult) {
            this.SaveUpdatesResult = SaveUpdatesResult;
        }
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="RetrieveDataRequests", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class RetrieveDataRequestsRequest {
        
        /// <summary>
        /// Same layout again, under the RetrieveDataRequests wrapper.
        /// </summary>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public AuthHeader AuthHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string Request;
        
        public RetrieveDataRequestsRequest() {
        }
        
        public RetrieveDataRequestsRequest(AuthHeader AuthHeader, string Request) {
            this.AuthHeader = AuthHeader;
            this.Request = Request;
        }
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="RetrieveDataRequestsResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class RetrieveDataRequestsResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string RetrieveDataRequestsResult;
        
        public RetrieveDataRequestsResponse() {
        }
        
        public RetrieveDataRequestsResponse(string RetrieveDataRequestsResult) {
            this.RetrieveDataRequestsResult = RetrieveDataRequestsResult;
        }
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="DoesUserExist", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class DoesUserExistRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public AuthHeader AuthHeader;
        
        /// <summary>
        /// No Name is given, so the lower-case field name is the wire element name; renaming the
        /// field changes the message.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string username;
        
        public DoesUserExistRequest() {
        }
        
        public DoesUserExistRequest(AuthHeader AuthHeader, string username) {
            this.AuthHeader = AuthHeader;
            this.username = username;
        }
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="DoesUserExistResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class DoesUserExistResponse {
        
        /// <summary>
        /// The answer comes back as a string, not a bool, so callers compare its text.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string DoesUserExistResult;
        
        public DoesUserExistResponse() {
        }
        
        public DoesUserExistResponse(string DoesUserExistResult) {
            this.DoesUserExistResult = DoesUserExistResult;
        }
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetUserIssues", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetUserIssuesRequest {
        
        /// <summary>
        /// Carries only the header, so the GetUserIssues body wrapper is sent empty.
        /// </summary>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public AuthHeader AuthHeader;
        
        public GetUserIssuesRequest() {
        }
        
        public GetUserIssuesRequest(AuthHeader AuthHeader) {
            this.AuthHeader = AuthHeader;
        }
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetUserIssuesResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetUserIssuesResponse {
        
        /// <summary>
        /// Unlike the other results, this one is a complex type holding the Users array.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public UserIssuesResponse GetUserIssuesResult;
        
        public GetUserIssuesResponse() {
        }
        
        public GetUserIssuesResponse(UserIssuesResponse GetUserIssuesResult) {
            this.GetUserIssuesResult = GetUserIssuesResult;
        }
    }
    
    /// <summary>
    /// Joins the service contract with IClientChannel, so a channel from ChannelFactory exposes
    /// both the operations and the channel lifetime calls.
    /// </summary>
    public interface PortalServiceSoapChannel : FenbeNia.ZalroniaWebPortalService.PortalServiceSoap, System.ServiceModel.IClientChannel {
    }
    
    /// <summary>
    /// Client of the web portal's PortalService.asmx (SOAP 1.1 over basic HTTP). The parameterless
    /// constructor builds the binding in code, as the configuration of the service reference held
    /// it; the caller sets the address. An https address switches the binding to transport
    /// security when the client opens.
    /// </summary>
    public partial class PortalServiceSoapClient : System.ServiceModel.ClientBase<FenbeNia.ZalroniaWebPortalService.PortalServiceSoap>, FenbeNia.ZalroniaWebPortalService.PortalServiceSoap {
        
        /// <summary>
        /// Starts with a placeholder local address; set Endpoint.Address before the client opens,
        /// or every call goes there.
        /// </summary>
        public PortalServiceSoapClient() : 
                base(GetDefaultBinding(), new EndpointAddress("http://localhost/PortalService.asmx")) {
            // Only this constructor subscribes, so it alone gets the https switch; it runs once,
            // when the factory opens on Open() or the first call.
            this.ChannelFactory.Opening += this.OnFactoryOpening;
        }
        
        /// <summary>
        /// Uses the given binding and address exactly as passed; no Opening handler is attached, so
        /// an https address needs a binding already set to transport security.
        /// </summary>
        public PortalServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        /// <summary>
        /// Security starts as None; OnFactoryOpening raises it to Transport if the final address is
        /// https.
        /// </summary>
        private static System.ServiceModel.Channels.Binding GetDefaultBinding() {
            BasicHttpBinding binding = new BasicHttpBinding(BasicHttpSecurityMode.None);
            binding.Name = "PortalServiceSoap";
            binding.MaxReceivedMessageSize = int.MaxValue;
            // In buffered transfer mode MaxBufferSize must equal MaxReceivedMessageSize, or the
            // binding fails validation, so both are set to int.MaxValue.
            binding.MaxBufferSize = int.MaxValue;
            // Max reader quotas lift the limits on string length, array length and nesting depth,
            // so large string results are read instead of failing on a quota.
            binding.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
            return binding;
        }
        
        private void OnFactoryOpening(object sender, EventArgs e) {
            // The as-cast yields null when the binding has been replaced by another type, and then
            // nothing is changed.
            BasicHttpBinding binding = this.Endpoint.Binding as BasicHttpBinding;
            if (binding != null && this.Endpoint.Address != null && this.Endpoint.Address.Uri.Scheme == Uri.UriSchemeHttps) {
                // This must happen while the factory is still opening; the binding is read when
                // the channel stack is built, so a change after opening has no effect.
                binding.Security.Mode = BasicHttpSecurityMode.Transport;
            }
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        FenbeNia.ZalroniaWebPortalService.RetrieveUpdatesResponse FenbeNia.ZalroniaWebPortalService.PortalServiceSoap.RetrieveUpdates(FenbeNia.ZalroniaWebPortalService.RetrieveUpdatesRequest request) {
            // Explicit member: it is reachable only through the interface, and it sends the
            // wrapped message unchanged.
            return base.Channel.RetrieveUpdates(request);
        }
        
        public string RetrieveUpdates(AuthHeader AuthHeader, string Request) {
            RetrieveUpdatesRequest inValue = new RetrieveUpdatesRequest(AuthHeader, Request);
            // The cast is needed to reach the explicit member above; faults and communication
            // errors from the channel propagate to the caller unchanged.
            RetrieveUpdatesResponse retVal = ((FenbeNia.ZalroniaWebPortalService.PortalServiceSoap)(this)).RetrieveUpdates(inValue);
            return retVal.RetrieveUpdatesResult;
        }
        
        /// <summary>
        /// The async form takes and returns the wrapped contracts, so the caller reads
        /// RetrieveUpdatesResult from the response itself.
        /// </summary>
        public System.Threading.Tasks.Task<FenbeNia.ZalroniaWebPortalService.RetrieveUpdatesResponse> RetrieveUpdatesAsync(FenbeNia.ZalroniaWebPortalService.RetrieveUpdatesRequest request) {
            return base.Channel.RetrieveUpdatesAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        FenbeNia.ZalroniaWebPortalService.SaveUpdatesResponse FenbeNia.ZalroniaWebPortalService.PortalServiceSoap.SaveUpdates(FenbeNia.ZalroniaWebPortalService.SaveUpdatesRequest request) {
            return base.Channel.SaveUpdates(request);
        }
        
        public string SaveUpdates(AuthHeader AuthHeader, string Request) {
            SaveUpdatesRequest inValue = new SaveUpdatesRequest(AuthHeader, Request);
            // Same route as RetrieveUpdates: wrap, call through the interface, unwrap
            // SaveUpdatesResult.
            SaveUpdatesResponse retVal = ((FenbeNia.ZalroniaWebPortalService.PortalServiceSoap)(this)).SaveUpdates(inValue);
            return retVal.SaveUpdatesResult;
        }
        
        public System.Threading.Tasks.Task<FenbeNia.ZalroniaWebPortalService.SaveUpdatesResponse> SaveUpdatesAsync(FenbeNia.ZalroniaWebPortalService.SaveUpdatesRequest request) {
            return base.Channel.SaveUpdatesAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        FenbeNia.ZalroniaWebPortalService.RetrieveDataRequestsResponse FenbeNia.ZalroniaWebPortalService.PortalServiceSoap.RetrieveDataRequests(FenbeNia.ZalroniaWebPortalService.RetrieveDataRequestsRequest request) {
            return base.Channel.RetrieveDataRequests(request);
        }
        
        public string RetrieveDataRequests(AuthHeader AuthHeader, string Request) {
            RetrieveDataRequestsRequest inValue = new RetrieveDataRequestsRequest(AuthHeader, Request);
            // Same route, returning RetrieveDataRequestsResult.
            RetrieveDataRequestsResponse retVal = ((FenbeNia.ZalroniaWebPortalService.PortalServiceSoap)(this)).RetrieveDataRequests(inValue);
            return retVal.RetrieveDataRequestsResult;
        }
        
        public System.Threading.Tasks.Task<FenbeNia.ZalroniaWebPortalService.RetrieveDataRequestsResponse> RetrieveDataRequestsAsync(FenbeNia.ZalroniaWebPortalService.RetrieveDataRequestsRequest request) {
            return base.Channel.RetrieveDataRequestsAsync(request);
        }
        
        /// <summary>
        /// Unwrapped operations like this one send their arguments as body elements and carry no
        /// AuthHeader, so no credentials header goes with them.
        /// </summary>
        public string UpdatePortalStats(bool includeCounts, string fromDate, string toDate) {
            return base.Channel.UpdatePortalStats(includeCounts, fromDate, toDate);
        }
        
        public System.Threading.Tasks.Task<string> UpdatePortalStatsAsync(bool includeCounts, string fromDate, string toDate) {
            return base.Channel.UpdatePortalStatsAsync(includeCounts, fromDate, toDate);
        }
        
        /// <summary>
        /// The meaning of type is decided by the service; the value is passed through unchecked.
        /// </summary>
        public string UpdatePortalReportData(int type) {
            return base.Channel.UpdatePortalReportData(type);
        }
        
        public System.Threading.Tasks.Task<string> UpdatePortalReportDataAsync(int type) {
            return base.Channel.UpdatePortalReportDataAsync(type);
        }
        
        /// <summary>
        /// Returns the integer exactly as the service sends it.
        /// </summary>
        public int RetrieveUnSentJobRequests() {
            return base.Channel.RetrieveUnSentJobRequests();
        }
        
        public System.Threading.Tasks.Task<int> RetrieveUnSentJobRequestsAsync() {
            return base.Channel.RetrieveUnSentJobRequestsAsync();
        }
        
        /// <summary>
        /// Returns the result object as it arrives; check Success before using Addresses.
        /// </summary>
        public FenbeNia.ZalroniaWebPortalService.PostcodeSearchResult PostcodeSearch(string postCode) {
            return base.Channel.PostcodeSearch(postCode);
        }
        
        public System.Threading.Tasks.Task<FenbeNia.ZalroniaWebPortalService.PostcodeSearchResult> PostcodeSearchAsync(string postCode) {
            return base.Channel.PostcodeSearchAsync(postCode);
        }
        
        /// <summary>
        /// The id is sent as a string and the Address comes back with its coordinates.
        /// </summary>
        public FenbeNia.ZalroniaWebPortalService.Address GetPostcodeLocation(string id) {
            return base.Channel.GetPostcodeLocation(id);
        }
        
        public System.Threading.Tasks.Task<FenbeNia.ZalroniaWebPortalService.Address> GetPostcodeLocationAsync(string id) {
            return base.Channel.GetPostcodeLocationAsync(id);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        FenbeNia.ZalroniaWebPortalService.DoesUserExistResponse FenbeNia.ZalroniaWebPortalService.PortalServiceSoap.DoesUserExist(FenbeNia.ZalroniaWebPortalService.DoesUserExistRequest request) {
            return base.Channel.DoesUserExist(request);
        }
        
        public string DoesUserExist(AuthHeader AuthHeader, string username) {
            DoesUserExistRequest inValue = new DoesUserExistRequest(AuthHeader, username);
            // Same wrap-and-unwrap route as the other header operations, with username sent as the
            // body element.
            DoesUserExistResponse retVal = ((FenbeNia.ZalroniaWebPortalService.PortalServiceSoap)(this)).DoesUserExist(inValue);
            return retVal.DoesUserExistResult;
        }
        
        public System.Threading.Tasks.Task<FenbeNia.ZalroniaWebPortalService.DoesUserExistResponse> DoesUserExistAsync(FenbeNia.ZalroniaWebPortalService.DoesUserExistRequest request) {
            return base.Channel.DoesUserExistAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        FenbeNia.ZalroniaWebPortalService.GetUserIssuesResponse FenbeNia.ZalroniaWebPortalService.PortalServiceSoap.GetUserIssues(FenbeNia.ZalroniaWebPortalService.GetUserIssuesRequest request) {
            return base.Channel.GetUserIssues(request);
        }
        
        public UserIssuesResponse GetUserIssues(AuthHeader AuthHeader) {
            GetUserIssuesRequest inValue = new GetUserIssuesRequest(AuthHeader);
            GetUserIssuesResponse retVal = ((FenbeNia.ZalroniaWebPortalService.PortalServiceSoap)(this)).GetUserIssues(inValue);
            // Returns the inner UserIssuesResponse; its Users array may be null or empty.
            return retVal.GetUserIssuesResult;
        }
        
        public System.Threading.Tasks.Task<FenbeNia.ZalroniaWebPortalService.GetUserIssuesResponse> GetUserIssuesAsync(FenbeNia.ZalroniaWebPortalService.GetUserIssuesRequest request) {
            return base.Channel.GetUserIssuesAsync(request);
        }
        
        public FenbeNia.ZalroniaWebPortalService.AddressOut[] GetMatchingAddress(string text) {
            // The array may be null when the reply holds no matches, so check it before iterating.
            return base.Channel.GetMatchingAddress(text);
        }
        
        public System.Threading.Tasks.Task<FenbeNia.ZalroniaWebPortalService.AddressOut[]> GetMatchingAddressAsync(string text) {
            return base.Channel.GetMatchingAddressAsync(text);
        }
    }
}
