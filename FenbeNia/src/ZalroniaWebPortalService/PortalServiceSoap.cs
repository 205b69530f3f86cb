namespace FenbeNia.ZalroniaWebPortalService {
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ZalroniaWebPortalService.PortalServiceSoap")]
    public interface PortalServiceSoap {
        
        // CODEGEN: Generating message contract since element name Request from namespace http://tempuri.org/ is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RetrieveUpdates", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        FenbeNia.ZalroniaWebPortalService.RetrieveUpdatesResponse RetrieveUpdates(FenbeNia.ZalroniaWebPortalService.RetrieveUpdatesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RetrieveUpdates", ReplyAction="*")]
        System.Threading.Tasks.Task<FenbeNia.ZalroniaWebPortalService.RetrieveUpdatesResponse> RetrieveUpdatesAsync(FenbeNia.ZalroniaWebPortalService.RetrieveUpdatesRequest request);
        
        // CODEGEN: Generating message contract since element name Request from namespace http://tempuri.org/ is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SaveUpdates", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        FenbeNia.ZalroniaWebPortalService.SaveUpdatesResponse SaveUpdates(FenbeNia.ZalroniaWebPortalService.SaveUpdatesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SaveUpdates", ReplyAction="*")]
        System.Threading.Tasks.Task<FenbeNia.ZalroniaWebPortalService.SaveUpdatesResponse> SaveUpdatesAsync(FenbeNia.ZalroniaWebPortalService.SaveUpdatesRequest request);
        
        // CODEGEN: Generating message contract since element name Request from namespace http://tempuri.org/ is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RetrieveDataRequests", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        FenbeNia.ZalroniaWebPortalService.RetrieveDataRequestsResponse RetrieveDataRequests(FenbeNia.ZalroniaWebPortalService.RetrieveDataRequestsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RetrieveDataRequests", ReplyAction="*")]
        System.Threading.Tasks.Task<FenbeNia.ZalroniaWebPortalService.RetrieveDataRequestsResponse> RetrieveDataRequestsAsync(FenbeNia.ZalroniaWebPortalService.RetrieveDataRequestsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UpdatePortalStats", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string UpdatePortalStats(bool includeCounts, string fromDate, string toDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UpdatePortalStats", ReplyAction="*")]
        System.Threading.Tasks.Task<string> UpdatePortalStatsAsync(bool includeCounts, string fromDate, string toDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UpdatePortalReportData", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string UpdatePortalReportData(int type);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UpdatePortalReportData", ReplyAction="*")]
        System.Threading.Tasks.Task<string> UpdatePortalReportDataAsync(int type);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RetrieveUnSentJobRequests", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        int RetrieveUnSentJobRequests();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RetrieveUnSentJobRequests", ReplyAction="*")]
        System.Threading.Tasks.Task<int> RetrieveUnSentJobRequestsAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/PostcodeSearch", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        FenbeNia.ZalroniaWebPortalService.PostcodeSearchResult PostcodeSearch(string postCode);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/PostcodeSearch", ReplyAction="*")]
        System.Threading.Tasks.Task<FenbeNia.ZalroniaWebPortalService.PostcodeSearchResult> PostcodeSearchAsync(string postCode);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetPostcodeLocation", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        FenbeNia.ZalroniaWebPortalService.Address GetPostcodeLocation(string id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetPostcodeLocation", ReplyAction="*")]
        System.Threading.Tasks.Task<FenbeNia.ZalroniaWebPortalService.Address> GetPostcodeLocationAsync(string id);
        
        // CODEGEN: Generating message contract since element name DoesUserExistRequest from namespace http://tempuri.org/ is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DoesUserExist", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        FenbeNia.ZalroniaWebPortalService.DoesUserExistResponse DoesUserExist(FenbeNia.ZalroniaWebPortalService.DoesUserExistRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DoesUserExist", ReplyAction="*")]
        System.Threading.Tasks.Task<FenbeNia.ZalroniaWebPortalService.DoesUserExistResponse> DoesUserExistAsync(FenbeNia.ZalroniaWebPortalService.DoesUserExistRequest request);
        
        // CODEGEN: Generating message contract since element name Request from namespace http://tempuri.org/ is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetUserIssues", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        FenbeNia.ZalroniaWebPortalService.GetUserIssuesResponse GetUserIssues(FenbeNia.ZalroniaWebPortalService.GetUserIssuesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetUserIssues", ReplyAction="*")]
        System.Threading.Tasks.Task<FenbeNia.ZalroniaWebPortalService.GetUserIssuesResponse> GetUserIssuesAsync(FenbeNia.ZalroniaWebPortalService.GetUserIssuesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetMatchingAddress", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        FenbeNia.ZalroniaWebPortalService.AddressOut[] GetMatchingAddress(string text);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetMatchingAddress", ReplyAction="*")]
        System.Threading.Tasks.Task<FenbeNia.ZalroniaWebPortalService.AddressOut[]> GetMatchingAddressAsync(string text);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2612.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum DataType {
        
        /// <remarks/>
        New,
        
        /// <remarks/>
        Update,
        
        /// <remarks/>
        UpdateStatus,
        
        /// <remarks/>
        Normal,
        
        /// <remarks/>
        Delete,
        
        /// <remarks/>
        Responder,
        
        /// <remarks/>
        Unknown,
    }
}
