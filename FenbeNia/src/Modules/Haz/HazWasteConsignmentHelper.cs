/*
 * Fills dropdown option lists for a consignment form from the data context and saves a new
 * consignment record keyed by enquiry number. Each of the five public lists starts with one blank
 * option, and each Load method replaces its whole list, so the caller runs the loaders it needs on
 * one instance before binding the lists to a view. The loaders for EWC codes, hazard codes and
 * risk phrases read rows not marked deleted and turn each into an option whose Value is the row id
 * as text and whose Text is its code. The biochemical and physical-form loaders build a single
 * blank option in code. SaveConsignment copies a few fields of the nested clsConsignment form
 * model into a new Consignment row, submits it at once, and then marks the model as saved.
 */
using System;
using System.Collections.Generic;

using System.Web.Mvc;
using System.ComponentModel.DataAnnotations;
using Zalronia.DataBase;
using System.Linq;
using System.Net.Mail;

namespace FenbeNia.Modules.Haz
{
    public sealed class HazWasteConsignmentHelper
    {
        /// <summary>
        /// Starts with one option whose Value and Text are both empty; LoadDefaults replaces the
        /// list, and the replacement holds only database rows, with no blank option.
        /// </summary>
        public List<SelectListItem> EWCCodes = new List<SelectListItem>()
        {
            new SelectListItem(){ Value = "", Text = ""}
        };
        /// <summary>
        /// Starts as a blank option with an empty Value; after LoadBioChemicalComponents it holds
        /// one blank option whose Value is "0" instead.
        /// </summary>
        public List<SelectListItem> BioChemicalComponents = new List<SelectListItem>()
        {
            new SelectListItem(){ Value = "", Text = ""}
        };
        /// <summary>
        /// Replaced wholesale by LoadHazardCodes, which drops this blank starting option.
        /// </summary>
        public List<SelectListItem> HazardCodeList = new List<SelectListItem>()
        {
            new SelectListItem(){ Value = "", Text = ""}
        };
        public List<SelectListItem> RiskPhraseList = new List<SelectListItem>()
        {
            new SelectListItem(){ Value = "", Text = ""}
        };
        //Haz Physical Form
        public List<SelectListItem> PhysicalFormList = new List<SelectListItem>()
        {
            new SelectListItem(){ Value = "", Text = ""}
        };
        /// <summary>
        /// Builds EWCCodes from every EWC row whose Deleted is not true. The query projects into
        /// the nested EWCCode class so only Id and Code are fetched, and each row then becomes an
        /// option: Id 12 with Code "AB" gives Value "12" and Text "AB". No sort is applied, so the
        /// options keep the query's result order.
        /// </summary>
        public void LoadDefaults(ZalroniaDataContext dc)
        {

            List<EWCCode> ewcCodes = dc.EWCCodes
                .Where(ewc => ewc.Deleted != true)
                .Select(ewc => new EWCCode { ID = ewc.Id, Code = ewc.Code })
                .ToList();

            List<SelectListItem> selectList = new List<SelectListItem>();

            foreach (var ewc in ewcCodes)
            {
                SelectListItem item = new SelectListItem();
                item.Value = ewc.ID.ToString();
                item.Text = ewc.Code;
                selectList.Add(item);
            }

            this.EWCCodes = selectList;
        }
        public void LoadBioChemicalComponents(ZalroniaDataContext dc)
        {
            //Strem BioChemical Components into Dropdown
            BioChemicals biochem = new BioChemicals();

            // The single option built here has Value "0" (from ID 0) and empty Text; the
            // description is set to an empty string rather than null, so the Trim below cannot
            // fail.
            biochem.ID = 0;
            biochem.BioChemDescription = "";

            List<BioChemicals> biochems = new List<BioChemicals>();
            biochems.Add(biochem);

            List<SelectListItem> selectList = new List<SelectListItem>();

            foreach (var bc in biochems)
            {
                SelectListItem item = new SelectListItem();
                item.Value = bc.ID.ToString();
                item.Text = bc.BioChemDescription.ToString().Trim();
                selectList.Add(item);
            }

            this.BioChemicalComponents = selectList;
        }
        /// <summary>
        /// Same pattern as LoadDefaults, applied to hazard codes. Description is copied into
        /// HazardCodes, but the option Text uses Code only, so descriptions never reach the list.
        /// </summary>
        public void LoadHazardCodes(ZalroniaDataContext dc)
        {
            List<HazardCodes> hCodes = dc.HazHazardCodes
                .Where(hcl => hcl.Deleted != true)
                .Select(hcl => new HazardCodes
                {
                    ID = hcl.Id, Code = hcl.Code, Description = hcl.Description
                }).ToList();

            List<SelectListItem> selectList = new List<SelectListItem>();

            foreach (var haz in hCodes)
            {
                SelectListItem item = new SelectListItem();
                item.Value = haz.ID.ToString();
                item.Text = haz.Code;
                selectList.Add(item);
            }

            this.HazardCodeList = selectList;
        }
        public void LoadPhysicalForms(ZalroniaDataContext dc)
        {

            // Builds one option with empty Value and Text; both are set to empty strings so the
            // Trim calls below never see null.
            List<PhysicalForm> physicalForms = new List<PhysicalForm>();

            PhysicalForm physicalForm = new PhysicalForm();

            physicalForm.Code = "";
            physicalForm.Description = "";
            physicalForms.Add(physicalForm);

            List<SelectListItem> selectList = new List<SelectListItem>();

            foreach (var phys in physicalForms)
            {
                SelectListItem item = new SelectListItem();
                item.Value = phys.Code.ToString().Trim();
                item.Text = phys.Description.ToString().Trim();
                selectList.Add(item);
            }

            this.PhysicalFormList = selectList;
        }
        public void LoadRiskPhrases(ZalroniaDataContext dc)
        {

            // The Deleted filter is part of the database query. After AsEnumerable the projection
            // runs in memory over the filtered rows, making fresh HazRiskPhrase objects that carry
            // only Id and Code.
            List<HazRiskPhrase> riskphrases = dc.HazRiskPhrases
                .Where(hrk => hrk.Deleted != true)
                .AsEnumerable()
                .Select(hrk => new HazRiskPhrase { Id = hrk.Id, Code = hrk.Code })
                .ToList();

            List<SelectListItem> selectList = new List<SelectListItem>();

            foreach (var riskPhrase in riskphrases)
            {
                SelectListItem item = new SelectListItem();
                item.Value = riskPhrase.Id.ToString();
                item.Text = riskPhrase.Code;
                selectList.Add(item);
            }

            this.RiskPhraseList = selectList;
        }
        /// <summary>
        /// Inserts a Consignment only when no row has the given EnquiryNo; when one exists, nothing
        /// is written and that row is left unchanged. Either way ReturnStatus ends as "Saved", so
        /// that value does not tell the caller whether a row was inserted.
        /// </summary>
        public void SaveConsignment(clsConsignment consignment, string user, ZalroniaDataContext dc)
        {
            // Matches on EnquiryNo exactly as passed in; trimming happens only when a new row is
            // filled below.
            Consignment consignmentRecord = dc.Consignments.FirstOrDefault(a => a.EnquiryNo == consignment.EnquiryNo);
            if (consignmentRecord == null)
            {
                consignmentRecord = new Consignment();
                // Created uses the server's local time from DateTime.Now.
                consignmentRecord.Created = DateTime.Now;
                consignmentRecord.CreatedBy = user;
                // A null EnquiryNo is stored as a single space rather than empty, unlike the
                // fields below, which become empty strings.
                consignmentRecord.EnquiryNo = consignment.EnquiryNo != null ? consignment.EnquiryNo.ToString().Trim() : " ";
                // CompanyName, the four From address lines and the postcode are stored as empty
                // strings when null, and trimmed otherwise.
                consignmentRecord.CompanyName = (consignment.CompanyName ?? "").ToString().Trim();
                consignmentRecord.FromAddressLine1 = (consignment.FromAddressLine1 ?? "").ToString().Trim();
                consignmentRecord.FromAddressLine2 = (consignment.FromAddressLine2 ?? "").ToString().Trim();
                consignmentRecord.FromAddressLine3 = (consignment.FromAddressLine3 ?? "").ToString().Trim();
                consignmentRecord.FromAddressLine4 = (consignment.FromAddressLine4 ?? "").ToString().Trim();
                consignmentRecord.FromAddressPostCode = (consignment.FromAddressPostCode ?? "").ToString().Trim();
                // SelectedEWCCode must be non-null, or this line throws NullReferenceException
                // before anything is inserted. The stored value is the option's Value, which for
                // options built by LoadDefaults is the EWC row id as text, e.g. "12", not the
                // code.
                consignmentRecord.EWCCode = consignment.SelectedEWCCode.Value;

                // InsertOnSubmit only queues the row; SubmitChanges then writes it right away,
                // along with any other pending changes on dc.
                dc.Consignments.InsertOnSubmit(consignmentRecord);
                dc.SubmitChanges();

            }
            consignment.ReturnStatus = "Saved";
        }


        /// <summary>
        /// Form model for a consignment note. SaveConsignment reads only EnquiryNo, CompanyName,
        /// the From address fields and SelectedEWCCode, and writes ReturnStatus, so the other
        /// properties are not persisted by this class.
        /// </summary>
        public class clsConsignment
        {
            public string EnquiryNo { get; set; }
            public string AccountNo { get; set; }
            public string ConsignmentNoteNo { get; set; }
            public string CompanyName { get; set; }
            public string FromAddressLine1 { get; set; }
            public string FromAddressLine2 { get; set; }
            public string FromAddressLine3 { get; set; }
            public string FromAddressLine4 { get; set; }
            public string FromAddressPostCode { get; set; }
            public string ContactInfoName { get; set; }
            public string ContactInfoTelNo { get; set; }
            public string ContactInfoMobile { get; set; }
            public string ContactInfoFax { get; set; }
            public string ContactInfoEmail { get; set; }


            public string TakenToCompanyName { get; set; }
            public string TakenToAddressLine1 { get; set; }
            public string TakenToAddressLine2 { get; set; }
            public string TakenToAddressLine3 { get; set; }
            public string TakenToAddressLine4 { get; set; }
            public string TakenToAddressPostCode { get; set; }
            public string TakenToContactInfoName { get; set; }
            public string TakenToContactInfoTelNo { get; set; }
            public string TakenToContactInfoMobile { get; set; }
            public string TakenToContactInfoFax { get; set; }
            public string TakenToContactInfoEmail { get; set; }
            public string ProcessGivingRiseToWasteWas { get; set; }
            public string SICCodeForTheProcess { get; set; }
            public string TheWasteIs { get; set; }


            /// <summary>
            /// Holds the chosen EWC option; its Value is what SaveConsignment stores in the new
            /// row.
            /// </summary>
            public SelectListItem SelectedEWCCode { get; set; }
            public string QtyForRemoval { get; set; }

            public SelectList ChemBioComponents { get; set; }
            public SelectList PhysicalForm { get; set; }
            public SelectList HazardCodes { get; set; }
            public string PackingGroup { get; set; }
            public string UNIdentityNo { get; set; }
            public string ProperShippingName { get; set; }
            public string UNClass { get; set; }
            public string SpecialHandlingRequirements { get; set; }
            public string CarrierName { get; set; }

            public string OnBehalfCompanyName { get; set; }
            public string OnBehalfCompanyAdd1 { get; set; }
            public string OnBehalfCompanyAdd2 { get; set; }
            public string OnBehalfCompanyAdd3 { get; set; }
            public string OnBehalfCompanyAdd4 { get; set; }
            public string OnBehalfCompanyPostCode { get; set; }
            public string OnBehalfCompanyContact { get; set; }
            public string OnBehalfCompanyTelNo { get; set; }
            public string OnBehalfCompanyFaxNo { get; set; }
            public string OnBehalfCompanyEmail { get; set; }
            public string CarrierReg { get; set; }
            public string ConsignorsCertName { get; set; }


            public string ReturnStatus { get; set; }


            
        }
        /// <summary>
        /// Lightweight projection targets the loaders use to carry only the columns each list needs
        /// before conversion to options.
        /// </summary>
        public class EWCCode
        {
            public long ID { get; set; }
            public string Code { get; set; }
        }

        public class BioChemicals
        {
            public long ID { get; set; }
            public string BioChemDescription { get; set; }
        }
        public class HazardCodes
        {
            public long ID { get; set; }
            public string Code { get; set; }
            public string Description { get; set; }
        }
        /// <summary>
        /// Has no ID; its Code is used directly as the option Value.
        /// </summary>
        public class PhysicalForm
        {
            public string Code { get; set; }
            public string Description { get; set; }
        }
    }


}
