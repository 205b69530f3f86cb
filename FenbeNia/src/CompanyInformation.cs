/*
 * Holds a company's identity, contact, registration and document-image details as settable
 * strings, and builds a postal address block from some of them. Properties backed by the
 * underscore fields start as empty strings, while the auto-properties start as null, so callers
 * reading values such as VatNo or BaseUrl must allow for null. GetAddressString is the only logic:
 * it reads the name and address properties and joins the non-empty ones, one per line.
 */
namespace FenbeNia
{
    using System;
    using System.Text;

    public class CompanyInformation
    {
        /// <summary>
        /// Backing fields start as empty strings so the matching properties read as empty rather
        /// than null until set; a setter can still store null.
        /// </summary>
        private string _Prefix = "";
        private string _Code = "";
        private string _Name = "";
        private string _Address1 = "";
        private string _Address2 = "";
        private string _Address3 = "";
        private string _Address4 = "";
        private string _Town = "";
        private string _County = "";
        private string _Postcode = "";
        private string _ContactName = "";
        private string _Phone = "";
        private string _alternativePhone = "";
        private string _Telephone = "";
        private string _Email = "";
        private string _Fax = "";
        private string _RegistrationNo = "";
        private string _Website = "";

        public CompanyInformation()
        {
        }

        public string Prefix
        {
            get { return _Prefix; }
            set
            {
                // The setter writes only when the new value differs under string equality; an
                // equal value leaves the field untouched, and null is stored like any other value.
                if (value != this._Prefix)
                {
                    this._Prefix = value;
                }
            }
        }

        public string Code
        {
            get { return _Code; }
            set
            {
                if (value != this._Code)
                {
                    this._Code = value;
                }
            }
        }

        public string Name
        {
            get { return _Name; }
            set
            {
                if (value != this._Name)
                {
                    this._Name = value;
                }
            }
        }

        public string Address1
        {
            get { return _Address1; }
            set
            {
                if (value != this._Address1)
                {
                    this._Address1 = value;
                }
            }
        }

        public string Address2
        {
            get { return _Address2; }
            set
            {
                if (value != this._Address2)
                {
                    this._Address2 = value;
                }
            }
        }

        public string Address3
        {
            get { return _Address3; }
            set
            {
                if (value != this._Address3)
                {
                    this._Address3 = value;
                }
            }
        }

        public string Address4
        {
            get { return _Address4; }
            set
            {
                if (value != this._Address4)
                {
                    this._Address4 = value;
                }
            }
        }

        public string Town
        {
            get { return _Town; }
            set
            {
                if (value != this._Town)
                {
                    this._Town = value;
                }
            }
        }

        public string County
        {
            get { return _County; }
            set
            {
                if (value != this._County)
                {
                    this._County = value;
                }
            }
        }

        public string Postcode
        {
            get { return _Postcode; }
            set
            {
                if (value != this._Postcode)
                {
                    this._Postcode = value;
                }
            }
        }

        public string ContactName
        {
            get { return _ContactName; }
            set
            {
                if (value != this._ContactName)
                {
                    this._ContactName = value;
                }
            }
        }

        public string Phone
        {
            get { return _Phone; }
            set
            {
                if (value != this._Phone)
                {
                    this._Phone = value;
                }
            }
        }

        /// <summary>
        /// AlternativePhone is stored separately from both Phone and Telephone; the three are
        /// independent and none falls back to another.
        /// </summary>
        public string AlternativePhone
        {
            get { return _alternativePhone; }
            set
            {
                if (value != this._alternativePhone)
                {
                    this._alternativePhone = value;
                }
            }
        }

        public string Telephone
        {
            get { return _Telephone; }
            set
            {
                if (value != this._Telephone)
                {
                    this._Telephone = value;
                }
            }
        }

        public string Email
        {
            get { return _Email; }
            set
            {
                if (value != this._Email)
                {
                    this._Email = value;
                }
            }
        }

        public string Fax
        {
            get { return _Fax; }
            set
            {
                if (value != this._Fax)
                {
                    this._Fax = value;
                }
            }
        }

        /// <summary>
        /// Unlike the field-backed properties above, this and the other auto-properties default to
        /// null.
        /// </summary>
        public string PremisesCode { get; set; }

        public string SicCode { get; set; }

        public string RegistrationNo
        {
            get { return _RegistrationNo; }
            set
            {
                if (value != this._RegistrationNo)
                {
                    this._RegistrationNo = value;
                }
            }
        }

        public string VatNo { get; set; }

        public string LicenceNo { get; set; }

        public string WasteCarrierNo { get; set; }

        /// <summary>
        /// The expiry is kept both as text and as a nullable DateTime; nothing in this class keeps
        /// the two in step, so each must be set on its own.
        /// </summary>
        public string WasteCarrierNoExpiry { get; set; }
        public DateTime? WasteCarrierNoExpiryValue { get; set; }

        public string PermitNo { get; set; }

        public string Website
        {
            get { return _Website; }
            set
            {
                if (value != this._Website)
                {
                    this._Website = value;
                }
            }
        }

        /// <summary>
        /// BaseUrl and the Img* values are plain strings; this class neither validates them nor
        /// combines them with each other.
        /// </summary>
        public string BaseUrl { get; set; }
        public string ImgHeaderUrl { get; set; }

        public string ImgWatermarkUrl { get; set; }

        public string ImgFooterUrl { get; set; }

        public string ImgSubFooterUrl { get; set; }

        public string ImgSignatureUrl { get; set; }

        public string ImgRollPrinterHeaderUrl { get; set; }

        public string ImgTicketUrl { get; set; }

        public string ImgWasteReportUrl { get; set; }

        public string ImgDoCHeader { get; set; }

        public string Reference1 { get; set; }

        public string Reference2 { get; set; }

        public string Reference3 { get; set; }

        public string Reference4 { get; set; }

        public string WeighbridgeTicketBody { get; set; }

        public string WeighbridgeTicketSubject { get; set; }

        /// <summary>
        /// Builds a multi-line address from Name, Address1 to Address3, Town and Postcode in that
        /// order, skipping any that are null or empty; Address4 and County are not read.
        /// </summary>
        public string GetAddressString()
        {
            // With Name "North Yard", Town "Leeds" and the rest empty, the result is "North Yard"
            // and "Leeds", each followed by Environment.NewLine, so the string ends with a line
            // break.
            var sb = new StringBuilder();
            if (!string.IsNullOrEmpty(this.Name))
                sb.AppendLine(this.Name);
            if (!string.IsNullOrEmpty(this.Address1))
                sb.AppendLine(this.Address1);
            if (!string.IsNullOrEmpty(this.Address2))
                sb.AppendLine(this.Address2);
            if (!string.IsNullOrEmpty(this.Address3))
                sb.AppendLine(this.Address3);
            if (!string.IsNullOrEmpty(this.Town))
                sb.AppendLine(this.Town);
            if (!string.IsNullOrEmpty(this.Postcode))
                sb.AppendLine(this.Postcode);
            // Returns an empty string when every part is empty, and otherwise a string ending in a
            // newline, which callers may need to trim.
            return sb.ToString();
        }
    }
}
