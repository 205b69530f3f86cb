// Stands for the models of IO.Swagger, the generated Adobe Sign REST API v6 client (not served):
// the ones AdobeSignHelper builds and reads. Constructor arguments follow the generator's order
// (the properties in alphabetical order); JSON names are those of the API.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace IO.Swagger.model.transientDocuments
{
    /// <summary>
    /// Every class in this stub holds only properties and, for some, a constructor. The generated
    /// IO.Swagger models also override ToString, Equals and GetHashCode and add ToJson. Here, two
    /// instances with equal values compare unequal, and ToString gives only the type name.
    /// </summary>
    [DataContract]
    public class TransientDocumentResponse
    {
        [DataMember(Name = "transientDocumentId", EmitDefaultValue = false)]
        public string TransientDocumentId { get; set; }
    }
}

namespace IO.Swagger.model.agreements
{
    [DataContract]
    public class AgreementCreationResponse
    {
        [DataMember(Name = "id", EmitDefaultValue = false)]
        public string Id { get; set; }
    }

    [DataContract]
    public class ExternalId
    {
        public ExternalId(string id = null)
        {
            Id = id;
        }

        [DataMember(Name = "id", EmitDefaultValue = false)]
        public string Id { get; set; }
    }

    [DataContract]
    public class Document
    {
        public Document(string id = null, string label = null, string mimeType = null, string name = null, int? numPages = null)
        {
            Id = id;
            Label = label;
            MimeType = mimeType;
            Name = name;
            NumPages = numPages;
        }

        [DataMember(Name = "id", EmitDefaultValue = false)]
        public string Id { get; set; }
        [DataMember(Name = "label", EmitDefaultValue = false)]
        public string Label { get; set; }
        [DataMember(Name = "mimeType", EmitDefaultValue = false)]
        public string MimeType { get; set; }
        [DataMember(Name = "name", EmitDefaultValue = false)]
        public string Name { get; set; }
        [DataMember(Name = "numPages", EmitDefaultValue = false)]
        public int? NumPages { get; set; }
    }

    [DataContract]
    public class URLFileInfo
    {
        public URLFileInfo(string mimeType = null, string name = null, string url = null)
        {
            MimeType = mimeType;
            Name = name;
            Url = url;
        }

        [DataMember(Name = "mimeType", EmitDefaultValue = false)]
        public string MimeType { get; set; }
        [DataMember(Name = "name", EmitDefaultValue = false)]
        public string Name { get; set; }
        [DataMember(Name = "url", EmitDefaultValue = false)]
        public string Url { get; set; }
    }

    [DataContract]
    public class FileInfo
    {
        public FileInfo(Document document = null, string label = null, string libraryDocumentId = null, string transientDocumentId = null, URLFileInfo urlFileInfo = null)
        {
            Document = document;
            Label = label;
            LibraryDocumentId = libraryDocumentId;
            TransientDocumentId = transientDocumentId;
            UrlFileInfo = urlFileInfo;
        }

        [DataMember(Name = "document", EmitDefaultValue = false)]
        public Document Document { get; set; }
        [DataMember(Name = "label", EmitDefaultValue = false)]
        public string Label { get; set; }
        [DataMember(Name = "libraryDocumentId", EmitDefaultValue = false)]
        public string LibraryDocumentId { get; set; }
        [DataMember(Name = "transientDocumentId", EmitDefaultValue = false)]
        public string TransientDocumentId { get; set; }
        [DataMember(Name = "urlFileInfo", EmitDefaultValue = false)]
        public URLFileInfo UrlFileInfo { get; set; }
    }

    [DataContract]
    public class PhoneInfo
    {
        [DataMember(Name = "countryCode", EmitDefaultValue = false)]
        public string CountryCode { get; set; }
        [DataMember(Name = "phone", EmitDefaultValue = false)]
        public string Phone { get; set; }
    }

    [DataContract]
    public class ParticipantSecurityOption
    {
        /// <summary>
        /// This stub has no StringEnumConverter attribute, unlike the generated client, which puts
        /// one on its enums. So Json.NET writes this enum as its number, e.g. 2 for PASSWORD, where
        /// the generated model writes the EnumMember text "PASSWORD"; all the other enums here lack
        /// it too.
        /// </summary>
        public enum AuthenticationMethodEnum
        {
            [EnumMember(Value = "NONE")] NONE = 1,
            [EnumMember(Value = "PASSWORD")] PASSWORD = 2,
            [EnumMember(Value = "PHONE")] PHONE = 3,
            [EnumMember(Value = "KBA")] KBA = 4,
            [EnumMember(Value = "WEB_IDENTITY")] WEB_IDENTITY = 5,
            [EnumMember(Value = "ADOBE_SIGN")] ADOBE_SIGN = 6,
            [EnumMember(Value = "GOV_ID")] GOV_ID = 7
        }

        public ParticipantSecurityOption(AuthenticationMethodEnum? authenticationMethod = null, string password = null, PhoneInfo phoneInfo = null)
        {
            AuthenticationMethod = authenticationMethod;
            Password = password;
            PhoneInfo = phoneInfo;
        }

        [DataMember(Name = "authenticationMethod", EmitDefaultValue = false)]
        public AuthenticationMethodEnum? AuthenticationMethod { get; set; }
        [DataMember(Name = "password", EmitDefaultValue = false)]
        public string Password { get; set; }
        [DataMember(Name = "phoneInfo", EmitDefaultValue = false)]
        public PhoneInfo PhoneInfo { get; set; }
    }

    [DataContract]
    public class ParticipantSetMemberInfo
    {
        public ParticipantSetMemberInfo(string email = null, ParticipantSecurityOption securityOption = null)
        {
            Email = email;
            SecurityOption = securityOption;
        }

        [DataMember(Name = "email", EmitDefaultValue = false)]
        public string Email { get; set; }
        [DataMember(Name = "securityOption", EmitDefaultValue = false)]
        public ParticipantSecurityOption SecurityOption { get; set; }
    }

    [DataContract]
    public class ParticipantSetInfo
    {
        public enum RoleEnum
        {
            [EnumMember(Value = "SIGNER")] SIGNER = 1,
            [EnumMember(Value = "APPROVER")] APPROVER = 2,
            [EnumMember(Value = "ACCEPTOR")] ACCEPTOR = 3,
            [EnumMember(Value = "CERTIFIED_RECIPIENT")] CERTIFIED_RECIPIENT = 4,
            [EnumMember(Value = "FORM_FILLER")] FORM_FILLER = 5,
            [EnumMember(Value = "DELEGATE_TO_SIGNER")] DELEGATE_TO_SIGNER = 6,
            [EnumMember(Value = "DELEGATE_TO_APPROVER")] DELEGATE_TO_APPROVER = 7,
            [EnumMember(Value = "DELEGATE_TO_ACCEPTOR")] DELEGATE_TO_ACCEPTOR = 8,
            [EnumMember(Value = "DELEGATE_TO_CERTIFIED_RECIPIENT")] DELEGATE_TO_CERTIFIED_RECIPIENT = 9,
            [EnumMember(Value = "DELEGATE_TO_FORM_FILLER")] DELEGATE_TO_FORM_FILLER = 10,
            [EnumMember(Value = "SHARE")] SHARE = 11
        }

        public ParticipantSetInfo(string label = null, List<ParticipantSetMemberInfo> memberInfos = null, string name = null, int? order = null, string privateMessage = null, RoleEnum? role = null)
        {
            Label = label;
            MemberInfos = memberInfos;
            Name = name;
            Order = order;
            PrivateMessage = privateMessage;
            Role = role;
        }

        [DataMember(Name = "label", EmitDefaultValue = false)]
        public string Label { get; set; }
        [DataMember(Name = "memberInfos", EmitDefaultValue = false)]
        public List<ParticipantSetMemberInfo> MemberInfos { get; set; }
        [DataMember(Name = "name", EmitDefaultValue = false)]
        public string Name { get; set; }
        [DataMember(Name = "order", EmitDefaultValue = false)]
        public int? Order { get; set; }
        [DataMember(Name = "privateMessage", EmitDefaultValue = false)]
        public string PrivateMessage { get; set; }
        [DataMember(Name = "role", EmitDefaultValue = false)]
        public RoleEnum? Role { get; set; }
    }

    [DataContract]
    public class AgreementCcInfo
    {
        public AgreementCcInfo(string email = null, string label = null, List<string> visiblePages = null)
        {
            Email = email;
            Label = label;
            VisiblePages = visiblePages;
        }

        [DataMember(Name = "email", EmitDefaultValue = false)]
        public string Email { get; set; }
        [DataMember(Name = "label", EmitDefaultValue = false)]
        public string Label { get; set; }
        [DataMember(Name = "visiblePages", EmitDefaultValue = false)]
        public List<string> VisiblePages { get; set; }
    }

    [DataContract]
    public class AgreementCreationInfo
    {
        public enum StateEnum
        {
            [EnumMember(Value = "AUTHORING")] AUTHORING = 1,
            [EnumMember(Value = "DRAFT")] DRAFT = 2,
            [EnumMember(Value = "IN_PROCESS")] INPROCESS = 3
        }

        public enum SignatureTypeEnum
        {
            [EnumMember(Value = "ESIGN")] ESIGN = 1,
            [EnumMember(Value = "WRITTEN")] WRITTEN = 2
        }

        public enum ReminderFrequencyEnum
        {
            [EnumMember(Value = "DAILY_UNTIL_SIGNED")] DAILY_UNTIL_SIGNED = 1,
            [EnumMember(Value = "WEEKDAILY_UNTIL_SIGNED")] WEEKDAILY_UNTIL_SIGNED = 2,
            [EnumMember(Value = "EVERY_OTHER_DAY_UNTIL_SIGNED")] EVERY_OTHER_DAY_UNTIL_SIGNED = 3,
            [EnumMember(Value = "EVERY_THIRD_DAY_UNTIL_SIGNED")] EVERY_THIRD_DAY_UNTIL_SIGNED = 4,
            [EnumMember(Value = "EVERY_FIFTH_DAY_UNTIL_SIGNED")] EVERY_FIFTH_DAY_UNTIL_SIGNED = 5,
            [EnumMember(Value = "WEEKLY_UNTIL_SIGNED")] WEEKLY_UNTIL_SIGNED = 6,
            [EnumMember(Value = "ONCE")] ONCE = 7
        }

        [DataMember(Name = "ccs", EmitDefaultValue = false)]
        public List<AgreementCcInfo> Ccs { get; set; }
        [DataMember(Name = "expirationTime", EmitDefaultValue = false)]
        public DateTime? ExpirationTime { get; set; }
        [DataMember(Name = "externalId", EmitDefaultValue = false)]
        public ExternalId ExternalId { get; set; }
        [DataMember(Name = "fileInfos", EmitDefaultValue = false)]
        public List<FileInfo> FileInfos { get; set; }
        [DataMember(Name = "firstReminderDelay", EmitDefaultValue = false)]
        public int? FirstReminderDelay { get; set; }
        [DataMember(Name = "message", EmitDefaultValue = false)]
        public string Message { get; set; }
        [DataMember(Name = "name", EmitDefaultValue = false)]
        public string Name { get; set; }
        [DataMember(Name = "participantSetsInfo", EmitDefaultValue = false)]
        public List<ParticipantSetInfo> ParticipantSetsInfo { get; set; }
        [DataMember(Name = "reminderFrequency", EmitDefaultValue = false)]
        public ReminderFrequencyEnum? ReminderFrequency { get; set; }
        [DataMember(Name = "signatureType", EmitDefaultValue = false)]
        public SignatureTypeEnum? SignatureType { get; set; }
        [DataMember(Name = "state", EmitDefaultValue = false)]
        public StateEnum? State { get; set; }
    }

    [DataContract]
    public class AgreementInfo
    {
        public enum StatusEnum
        {
            [EnumMember(Value = "OUT_FOR_SIGNATURE")] OUT_FOR_SIGNATURE = 1,
            [EnumMember(Value = "OUT_FOR_DELIVERY")] OUT_FOR_DELIVERY = 2,
            [EnumMember(Value = "OUT_FOR_ACCEPTANCE")] OUT_FOR_ACCEPTANCE = 3,
            [EnumMember(Value = "OUT_FOR_FORM_FILLING")] OUT_FOR_FORM_FILLING = 4,
            [EnumMember(Value = "OUT_FOR_APPROVAL")] OUT_FOR_APPROVAL = 5,
            [EnumMember(Value = "AUTHORING")] AUTHORING = 6,
            [EnumMember(Value = "CANCELLED")] CANCELLED = 7,
            [EnumMember(Value = "SIGNED")] SIGNED = 8,
            [EnumMember(Value = "APPROVED")] APPROVED = 9,
            [EnumMember(Value = "DELIVERED")] DELIVERED = 10,
            [EnumMember(Value = "ACCEPTED")] ACCEPTED = 11,
            [EnumMember(Value = "FORM_FILLED")] FORM_FILLED = 12,
            [EnumMember(Value = "EXPIRED")] EXPIRED = 13,
            [EnumMember(Value = "ARCHIVED")] ARCHIVED = 14,
            [EnumMember(Value = "PREFILL")] PREFILL = 15,
            [EnumMember(Value = "WIDGET_WAITING_FOR_VERIFICATION")] WIDGET_WAITING_FOR_VERIFICATION = 16,
            [EnumMember(Value = "DRAFT")] DRAFT = 17,
            [EnumMember(Value = "DOCUMENTS_NOT_YET_PROCESSED")] DOCUMENTS_NOT_YET_PROCESSED = 18,
            [EnumMember(Value = "WAITING_FOR_FAXIN")] WAITING_FOR_FAXIN = 19,
            [EnumMember(Value = "WAITING_FOR_VERIFICATION")] WAITING_FOR_VERIFICATION = 20
        }

        [DataMember(Name = "id", EmitDefaultValue = false)]
        public string Id { get; set; }
        [DataMember(Name = "name", EmitDefaultValue = false)]
        public string Name { get; set; }
        [DataMember(Name = "status", EmitDefaultValue = false)]
        public StatusEnum? Status { get; set; }
    }
}
