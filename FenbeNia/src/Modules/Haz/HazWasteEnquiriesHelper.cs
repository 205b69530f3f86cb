/*
 * Reads, saves and voids Haz waste enquiry rows, and builds SelectListItem lists for the module's
 * drop-downs. Each method works through the ZalroniaDataContext the caller passes in and keeps no
 * state between calls. LoadEnquiries returns a narrow projection of the enquiries that are neither
 * deleted nor voided. SaveEnquiry first resolves the account from AccountNo, then uses the
 * account, enquiry number, UN numbers and short name to decide whether to insert a row or edit an
 * existing one, and writes with one SubmitChanges. A row voided by VoidEnquiry drops out of later
 * LoadEnquiries results. The list builders turn lookup tables into Value/Text pairs keyed by row
 * Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;
using System.Web;
using log4net;
using System.Web.Mvc;

namespace FenbeNia.Modules.Haz
{
    /// <summary>
    /// Includes functions used when inserting/editing an Enquiry for a Haz Waste site.
    /// And functions relatiing to converting enquiries to Haz jobs & creating the Haz links between these tables.
    /// plus other functions relating to Haz Waste Enquiries module in general.  
    /// </summary>
    public sealed class HazWasteEnquiriesHelper
    {
        private HazEnquiry HazEnquiry = new HazEnquiry();

        /// <summary>
        /// Load All Haz Waste Enquiries that are neither deleted nor voided.
        /// </summary>
        /// <param name="dc">Zalronia database context</param>
        public List<EnquiriesData> LoadEnquiries(ZalroniaDataContext dc)
        {
            // Rows whose Deleted or Voided flag is true are left out. The projection runs inside
            // the query, so each result carries only Id, EnquiryNo, AccountId, UNNo and
            // UNShippingNo, and no other enquiry columns are filled.
            List<EnquiriesData> enquiriesModels = dc.HazEnquiries.Where(e => e.Deleted != true && e.Voided != true).Select(e => new EnquiriesData
            {
                Id = e.Id,
                EnquiryNo = e.EnquiryNo,
                AccountId = e.AccountId,
                UNNo = e.UNNo,
                UNShippingNo = e.UNShippingNo,
            }).ToList();

            // The returned list holds the query's items in the same order. When no enquiry
            // qualifies it is empty rather than null.
            List<EnquiriesData> enquiriesData = new List<EnquiriesData>(0);
            enquiriesData.AddRange(enquiriesModels);
            return enquiriesData;
        }

        /// <summary>
        /// Save Enquiry
        /// </summary>
        /// <param name="enquiriesModel">Enquiry details, linq model</param>
        /// <param name="dc">Zalronia database context</param>
        public void SaveEnquiry(HazEnquiry enquiriesModel, ZalroniaDataContext dc)
        {

            // The account is found by AccountNo, and the first match is taken if several share it.
            // When nothing matches, the method throws before it adds or changes anything in the
            // context, so no partial save can happen.
            Account userAccount = dc.Accounts.FirstOrDefault(a => a.AccountNo == enquiriesModel.AccountNo);
            if (userAccount == null)
            {
                throw new InvalidOperationException("No account found with AccountNo " + enquiriesModel.AccountNo + ".");
            }
            // The account's own Id is used as AccountId, both for matching and for a new row.
            // Nothing on the incoming model supplies that Id.
            int? accountId = userAccount.Id;
            // ShortName is trimmed once here so that matching and storing use the same value. For
            // example, " ABC " is looked up and saved as "ABC".
            string shortName = enquiriesModel.ShortName?.Trim();

            // A row is reused only if all six conditions hold, and a row flagged Deleted is never
            // reused. For example, the same account and EnquiryNo with a different UNNo finds
            // nothing, so a second row is inserted instead of the first being edited. For the same
            // reason, changing any matched field can never edit a row.
            var existingEnquiry = dc.HazEnquiries.FirstOrDefault(x => x.Deleted == false 
                                                                && x.AccountId == accountId
                                                                && x.EnquiryNo == enquiriesModel.EnquiryNo
                                                                && x.UNNo == enquiriesModel.UNNo 
                                                                && x.UNShippingNo == enquiriesModel.UNShippingNo
                                                                && x.ShortName == shortName);

            // No live row matched, so a new one is built from the model. Its Created stamp is the
            // current local time, CreatedBy is a fixed string, LastModified stays null and
            // LastModifiedBy stays empty until a later save matches it.
            if (existingEnquiry == null)
            {
                // Trimmed fields that are null stay null.
                existingEnquiry = new HazEnquiry
                {
                    AccountId = accountId,
                    AccountNo = enquiriesModel.AccountNo,
                    EnquiryNo = enquiriesModel.EnquiryNo,
                    UNNo = enquiriesModel.UNNo,
                    UNShippingNo = enquiriesModel.UNShippingNo,
                    SamplingRequired = enquiriesModel.SamplingRequired,
                    DateLastSampled = enquiriesModel.DateLastSampled,                    
                    HazNotes = enquiriesModel.HazNotes?.Trim(),
                    Area = enquiriesModel.Area?.Trim(),
                    VehicleLoadNotes = enquiriesModel.VehicleLoadNotes?.Trim(),
                    Code = enquiriesModel.Code?.Trim(),
                    ShortName = shortName,
                    Name = enquiriesModel.Name?.Trim(),
                    Address1 = enquiriesModel.Address1?.Trim(),
                    Address2 = enquiriesModel.Address2?.Trim(),
                    Address3 = enquiriesModel.Address3?.Trim(),
                    Address4 = enquiriesModel.Address4?.Trim(),
                    Postcode = enquiriesModel.Postcode?.Trim(),
                    TelephoneNo = enquiriesModel.TelephoneNo?.Trim(),
                    FaxNo = enquiriesModel.FaxNo?.Trim(),
                    Voided = enquiriesModel.Voided,
                    VoidDate = enquiriesModel.VoidDate,
                    VoidReason = enquiriesModel.VoidReason,
                    VoidedBy = enquiriesModel.VoidedBy,
                    EnquiryComments = enquiriesModel.EnquiryComments,
                    EnquiryLocation = enquiriesModel.EnquiryLocation,
                    IsConsignmentNoteRequired = enquiriesModel.IsConsignmentNoteRequired,
                    IsDutyOfCareRequired = enquiriesModel.IsDutyOfCareRequired,
                    IsJobHazardous = enquiriesModel.IsJobHazardous,
                    IsTransportRequired = enquiriesModel.IsTransportRequired,
                    JobDetailsLFT = enquiriesModel.JobDetailsLFT,
                    QuoteAcceptedOrderNo = enquiriesModel.QuoteAcceptedOrderNo,
                    QuoteAcceptedRcvdBy = enquiriesModel.QuoteAcceptedRcvdBy,
                    QuoteAcceptedRcvdOn = enquiriesModel.QuoteAcceptedRcvdOn,
                    QuoteDate = enquiriesModel.QuoteDate,
                    QuoteValidForDays = enquiriesModel.QuoteValidForDays,
                    QuoteSentBy = enquiriesModel.QuoteSentBy,
                    QuoteSentOn = enquiriesModel.QuoteSentOn,
                    QuoteSentTo = enquiriesModel.QuoteSentTo,
                    ReceivedAtDepot = enquiriesModel.ReceivedAtDepot,
                    ContractTypeId = enquiriesModel.ContractTypeId,
                    SaleRep = enquiriesModel.SaleRep,
                    SalesArea = enquiriesModel.SalesArea,
                    SiteAddress1 = enquiriesModel.SiteAddress1,
                    SiteAddress2 = enquiriesModel.SiteAddress2,
                    SiteAddress3 = enquiriesModel.SiteAddress3,
                    SiteAddress4 = enquiriesModel.SiteAddress4,
                    SiteAddressName = enquiriesModel.SiteAddressName,
                    SitePostcode = enquiriesModel.SitePostcode,
                    SiteReference = enquiriesModel.SiteReference,
                    StatusId = enquiriesModel.StatusId,
                    SiteContactInfoEmail = enquiriesModel.SiteContactInfoEmail,
                    SiteContactInfoFax = enquiriesModel.SiteContactInfoFax,
                    SiteContactInfoJobTitle = enquiriesModel.SiteContactInfoJobTitle,
                    SiteContactInfoMobile = enquiriesModel.SiteContactInfoMobile,
                    SiteContactInfoName = enquiriesModel.SiteContactInfoName,
                    SiteContactInfoTelNo = enquiriesModel.SiteContactInfoTelNo,
                    SiteContactName = enquiriesModel.SiteContactName,
                    TheirReference = enquiriesModel.TheirReference,
                    TotalWeightKgs = enquiriesModel.TotalWeightKgs,
                    WasteProducer = enquiriesModel.WasteProducer,

                    Created = DateTime.Now,
                    CreatedBy = "welrobex",
                    LastModified = null,
                    LastModifiedBy = "",
                    Deleted = false
                };
                // This only queues the insert. Nothing reaches the database until the
                // SubmitChanges call below, so the row has no database-assigned values before
                // then.
                dc.HazEnquiries.InsertOnSubmit(existingEnquiry);
            }
            else
            {
                // A matching enquiry takes the incoming model's values, trimmed as for a new one,
                // and its modified stamp. The fields it was matched on stay as they are.
                existingEnquiry.SamplingRequired = enquiriesModel.SamplingRequired;
                existingEnquiry.DateLastSampled = enquiriesModel.DateLastSampled;
                existingEnquiry.HazNotes = enquiriesModel.HazNotes?.Trim();
                existingEnquiry.Area = enquiriesModel.Area?.Trim();
                existingEnquiry.VehicleLoadNotes = enquiriesModel.VehicleLoadNotes?.Trim();
                existingEnquiry.Code = enquiriesModel.Code?.Trim();
                existingEnquiry.Name = enquiriesModel.Name?.Trim();
                existingEnquiry.Address1 = enquiriesModel.Address1?.Trim();
                existingEnquiry.Address2 = enquiriesModel.Address2?.Trim();
                existingEnquiry.Address3 = enquiriesModel.Address3?.Trim();
                existingEnquiry.Address4 = enquiriesModel.Address4?.Trim();
                existingEnquiry.Postcode = enquiriesModel.Postcode?.Trim();
                existingEnquiry.TelephoneNo = enquiriesModel.TelephoneNo?.Trim();
                existingEnquiry.FaxNo = enquiriesModel.FaxNo?.Trim();
                existingEnquiry.Voided = enquiriesModel.Voided;
                existingEnquiry.VoidDate = enquiriesModel.VoidDate;
                existingEnquiry.VoidReason = enquiriesModel.VoidReason;
                existingEnquiry.VoidedBy = enquiriesModel.VoidedBy;
                existingEnquiry.EnquiryComments = enquiriesModel.EnquiryComments;
                existingEnquiry.EnquiryLocation = enquiriesModel.EnquiryLocation;
                existingEnquiry.IsConsignmentNoteRequired = enquiriesModel.IsConsignmentNoteRequired;
                existingEnquiry.IsDutyOfCareRequired = enquiriesModel.IsDutyOfCareRequired;
                existingEnquiry.IsJobHazardous = enquiriesModel.IsJobHazardous;
                existingEnquiry.IsTransportRequired = enquiriesModel.IsTransportRequired;
                existingEnquiry.JobDetailsLFT = enquiriesModel.JobDetailsLFT;
                existingEnquiry.QuoteAcceptedOrderNo = enquiriesModel.QuoteAcceptedOrderNo;
                existingEnquiry.QuoteAcceptedRcvdBy = enquiriesModel.QuoteAcceptedRcvdBy;
                existingEnquiry.QuoteAcceptedRcvdOn = enquiriesModel.QuoteAcceptedRcvdOn;
                existingEnquiry.QuoteDate = enquiriesModel.QuoteDate;
                existingEnquiry.QuoteValidForDays = enquiriesModel.QuoteValidForDays;
                existingEnquiry.QuoteSentBy = enquiriesModel.QuoteSentBy;
                existingEnquiry.QuoteSentOn = enquiriesModel.QuoteSentOn;
                existingEnquiry.QuoteSentTo = enquiriesModel.QuoteSentTo;
                existingEnquiry.ReceivedAtDepot = enquiriesModel.ReceivedAtDepot;
                existingEnquiry.ContractTypeId = enquiriesModel.ContractTypeId;
                existingEnquiry.SaleRep = enquiriesModel.SaleRep;
                existingEnquiry.SalesArea = enquiriesModel.SalesArea;
                existingEnquiry.SiteAddress1 = enquiriesModel.SiteAddress1;
                existingEnquiry.SiteAddress2 = enquiriesModel.SiteAddress2;
                existingEnquiry.SiteAddress3 = enquiriesModel.SiteAddress3;
                existingEnquiry.SiteAddress4 = enquiriesModel.SiteAddress4;
                existingEnquiry.SiteAddressName = enquiriesModel.SiteAddressName;
                existingEnquiry.SitePostcode = enquiriesModel.SitePostcode;
                existingEnquiry.SiteReference = enquiriesModel.SiteReference;
                existingEnquiry.StatusId = enquiriesModel.StatusId;
                existingEnquiry.SiteContactInfoEmail = enquiriesModel.SiteContactInfoEmail;
                existingEnquiry.SiteContactInfoFax = enquiriesModel.SiteContactInfoFax;
                existingEnquiry.SiteContactInfoJobTitle = enquiriesModel.SiteContactInfoJobTitle;
                existingEnquiry.SiteContactInfoMobile = enquiriesModel.SiteContactInfoMobile;
                existingEnquiry.SiteContactInfoName = enquiriesModel.SiteContactInfoName;
                existingEnquiry.SiteContactInfoTelNo = enquiriesModel.SiteContactInfoTelNo;
                existingEnquiry.SiteContactName = enquiriesModel.SiteContactName;
                existingEnquiry.TheirReference = enquiriesModel.TheirReference;
                existingEnquiry.TotalWeightKgs = enquiriesModel.TotalWeightKgs;
                existingEnquiry.WasteProducer = enquiriesModel.WasteProducer;
                // The modified stamp changes only on this edit path. Created, CreatedBy, AccountNo
                // and AccountId keep the values they had when the row was first inserted.
                existingEnquiry.LastModified = DateTime.Now;
                existingEnquiry.LastModifiedBy = "welrobex";
            }
            // A single submit writes either the queued insert or the edit.
            dc.SubmitChanges();
        }
            
        public void CancelEnquiry(int EnquiryId, ZalroniaDataContext dc) { }
        public void ConvertEnquiryToAJob(int EnquiryId, bool? PrintConsignment, bool? PrintLabels, ZalroniaDataContext dc)
        {
            HazEnquiry enquiryModel = dc.HazEnquiries.FirstOrDefault(e => e.Id == EnquiryId);

            
            if (enquiryModel != null)
            {
                enquiryModel.Id.ToString();
            }



        }
        public void PrintHazLabelsForJob(int EnquiryId, ZalroniaDataContext dc) { }
        /// <summary>
        /// The lookup is by Id alone, so an enquiry that is already deleted or voided is still
        /// found. Voiding it again overwrites VoidDate and VoidReason with the new values.
        /// </summary>
        public void VoidEnquiry(int EnquiryId, string voidreason, ZalroniaDataContext dc)
        {
            HazEnquiry enquiryModel = dc.HazEnquiries.FirstOrDefault(e => e.Id == EnquiryId);
            // An unknown Id does nothing: there is no exception and no submit. A row that is found
            // is written at once, and LoadEnquiries leaves it out from then on.
            if (enquiryModel != null)
            {
                enquiryModel.Voided = true;
                enquiryModel.VoidDate = DateTime.Now;
                enquiryModel.VoidReason = voidreason;
                enquiryModel.LastModifiedBy = "welrobex";
                enquiryModel.LastModified = DateTime.Now;
                dc.SubmitChanges();
            }
        }

        //Get available haz jobtypes.
        public List<SelectListItem> GetJobTypes(ZalroniaDataContext dc)
        {
            // Job types flagged Deleted are skipped. Each remaining row is projected to its Id and
            // Description before the list is built.
            var JobTypes = dc.HazJobTypes.Where(jt => jt.Deleted != true).Select(jt => new HazardousJobTypes
            {
                Id = (int)jt.Id,
                Description = jt.Description,
            }).ToList();

            var JobTypesList = new List<SelectListItem>();

            foreach (HazardousJobTypes type in JobTypes)
            {
                SelectListItem type2 = new SelectListItem();
                // The Value is the Id as decimal text and the Text is the description unchanged.
                // For example, Id 3 gives Value "3".
                type2.Value = type.Id.ToString();
                type2.Text = type.Description;
                JobTypesList.Add(type2);
            }

            return JobTypesList;
        }

        /// <summary>
        /// This is the row shape that only GetJobTypes fills from HazJobTypes and then turns into
        /// list items.
        /// </summary>
        internal class HazardousJobTypes
        {
            public long Id { get; set; }
            public string Description { get; set; }
        }

        //Get available Disposal Methods
        public List<SelectListItem> GetDisposalMethods(ZalroniaDataContext dc)
        {
            var disposalMethods = new List<SelectListItem>(0);
            // The list is built without reading the database and has six items, r = 0 to 5. The
            // Values run from "dsp0" to "dsp5" and the Text from "Dispoal Method 0" to "Dispoal
            // Method 5".
            for (int r = 0; r < 6; ++r)
            {
                SelectListItem disposalMethod = new SelectListItem();
                disposalMethod.Text = "Dispoal Method " + r.ToString();
                disposalMethod.Value = "dsp" + r.ToString();
                disposalMethods.Add(disposalMethod);
            }
            return disposalMethods;
        }

        //Get list Available Haz Codes
        public List<SelectListItem> GetAvailableHazCodes(ZalroniaDataContext dc)
        {
            HazardousCodeData hcdModel = new HazardousCodeData();
            //Hazardous Codes
            var codes = dc.HazHazardCodes.Where(hcl => hcl.Deleted != true).Select(hcl => new HazardousCodeData
            {
                Id = (int)hcl.Id,
                Code = hcl.Code,
                Description = hcl.Description,
            }).ToList();

            // There is one item per hazard code not flagged Deleted, in the order the query
            // returns them.
            var codesList = new List<SelectListItem>();
            foreach (HazardousCodeData code in codes)
            {
                SelectListItem aNewCode = new SelectListItem();
                aNewCode.Value = code.Id.ToString();
                // The Text puts the code in brackets before the description. For example, Code
                // "A1" with Description "Text" gives "(A1) Text". A null Code gives "() Text",
                // because C# concatenation treats null as empty.
                aNewCode.Text = "(" + code.Code + ") " + code.Description;
                codesList.Add(aNewCode);
            }

            return codesList;
        }



        //Get list Available Risk Phrases
        public List<SelectListItem> GetRiskPhrases(ZalroniaDataContext dc)
        {
            RiskPhrases riskModel = new RiskPhrases();
            //Risk Phrases
            var phrases = dc.HazRiskPhrases.Where(rp => rp.Deleted != true).Select(rp => new RiskPhrases
            {
                Id = (int)rp.Id,
                Code = rp.Code,
                Description = rp.RiskPhrase,
                COMAHCode = rp.COMAHCode,
            }).ToList();

            var phrasesList = new List<SelectListItem>();

            foreach (RiskPhrases phrase in phrases)
            {
                SelectListItem aNewPhrase = new SelectListItem();
                aNewPhrase.Value = phrase.Id.ToString();
                // The Text uses the same "(code) description" format as the hazard codes, and the
                // Value is the phrase Id. COMAHCode plays no part in the item.
                aNewPhrase.Text = "(" + phrase.Code + ") " + phrase.Description;
                phrasesList.Add(aNewPhrase);
            }

            return phrasesList;
        }

        /// <summary>
        /// This is the row shape that only GetRiskPhrases fills from HazRiskPhrases.
        /// </summary>
        internal class RiskPhrases
        {
            public long Id { get; set; }
            public string Code { get; set; }
            public string Description { get; set; }
            public string COMAHCode { get; set; }
        }


        //Get list Available Risk Properties
        public List<SelectListItem> GetAvailableHazProperties(ZalroniaDataContext dc)
        {
            HazProperties propsModel = new HazProperties();
            //Haz Properties
            var properties = new List<HazProperties>(0);

            var propertiesList = new List<SelectListItem>();

            foreach (HazProperties property in properties)
            {
                SelectListItem aNewProp = new SelectListItem();
                aNewProp.Value = property.Id.ToString();
                aNewProp.Text = "(" + property.Code + ") " + property.Description;
                propertiesList.Add(aNewProp);
            }

            return propertiesList;
        }

        /// <summary>
        /// This type has the same members as RiskPhrases. Its Id, Code and Description feed list
        /// items in the "(code) description" format.
        /// </summary>
        internal class HazProperties
        {
            public long Id { get; set; }
            public string Code { get; set; }
            public string Description { get; set; }
            public string COMAHCode { get; set; }
        }

    }
}
