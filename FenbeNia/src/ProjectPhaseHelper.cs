/*
 * Static helpers that read and change project phases and their address-specific date ranges
 * through a ZalroniaDataContext, whose pending changes are written by SubmitChanges. Rows are
 * soft-deleted through a Deleted flag, and most lookups skip flagged rows.
 * Get_ProjectPhase_ForTransaction keeps a phase already set on a transaction; if none is set, it
 * falls back to Get_AddressProjectPhase_ForDate. CreateUpdate and DeleteAddressProjectPhase stamp
 * audit fields and submit right away. The nested classes carry input for CreateUpdate and
 * flattened rows returned by GetAddressProjectPhases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;


namespace FenbeNia
{
    public class ProjectPhaseHelper
    {
        /// <summary>
        /// Priority order: an explicit phase wins, then a date lookup by address; a missing address
        /// or timestamp yields null, not an error.
        /// </summary>
        public static ProjectPhase Get_ProjectPhase_ForTransaction(ProjectPhase transactionProjectPhase, int? addressId, DateTime? eventTimestamp, ZalroniaDataContext dc)
        {
            if (transactionProjectPhase != null)
            {   // if we have a ProjectPhase set in this object already...don't bother looking any further!
                return transactionProjectPhase;
            }
            else if (addressId.HasValue && eventTimestamp.HasValue)
            {   // if we don't have a ProjectPhase set in this object...we need to search for the applicable ProjectPhase
                return ProjectPhaseHelper.Get_AddressProjectPhase_ForDate(addressId.Value, eventTimestamp.Value, dc);
            }
            else return null;   // can't get a useful result unless we have an addressId and a timestamp to operate on
        }


        // "static" method, as we don't have a ProjectPhase or AddressProject(Phase) object to call the method from
        public static string Get_ProjectPhaseCode_ForId(int id, ZalroniaDataContext dc)
        {
            // Deleted is not checked here, so a soft-deleted phase still gives its code; an
            // unknown id gives an empty string rather than null.
            ProjectPhase projectPhase = dc.ProjectPhases.FirstOrDefault(p => p.Id == id);
            if (projectPhase != null)
            {
                return projectPhase.Code;
            }
            else return "";
        }



        public static ProjectPhase GetProjectPhase_ForDescription(string description, ZalroniaDataContext dc)
        {
            // returns the projectPhase that matches the description (partially if required)
            if (!String.IsNullOrWhiteSpace(description))
            {
                // Contains is a substring match, so "Demo" finds a phase described as
                // "Demolition"; a null Description is treated as empty and never matches a
                // non-blank search. With no ordering, several matches give whichever row comes
                // first.
                return dc.ProjectPhases.FirstOrDefault(p => !p.Deleted && (p.Description ?? "").Contains(description));
            }
            else return null;
        }

        public static ProjectPhase GetProjectPhase_ForCode(string code, ZalroniaDataContext dc)
        {
            // returns the projectPhase that matches the code exactly
            if (!String.IsNullOrWhiteSpace(code))
            {
                // A blank or whitespace-only code returns null without querying; otherwise only an
                // exact, non-deleted match is returned.
                return dc.ProjectPhases.FirstOrDefault(p => !p.Deleted && p.Code == code);
            }
            else return null;
        }
        


        /// <summary>
        /// FromDate is inclusive, and the whole ToDate day counts through AddDays(1). A ToDate at
        /// midnight accepts a timestamp of 23:59 that same day but rejects midnight of the next
        /// day. A missing bound leaves that side open. With no ordering, overlapping ranges give an
        /// arbitrary match.
        /// </summary>
        public static ProjectPhase Get_AddressProjectPhase_ForDate(int addressId, DateTime date, ZalroniaDataContext dc)
        {
            // finds the previous ProjectPhase based on a date, to be selected by default
            return dc.AddressProjectPhases.Where(x => x.Deleted == false && x.AddressId == addressId
                                                    && (x.FromDate.HasValue?   x.FromDate <= date       : true)
                                                    && (x.ToDate.HasValue? x.ToDate.Value.AddDays(1) > date: true)
                                          ).Select(x => x.ProjectPhase).FirstOrDefault();
        }



        /// <summary>
        /// Each filter is applied only when supplied, so a null id and an empty code list every
        /// non-deleted phase.
        /// </summary>
        public static List<ProjectPhase> GetProjectPhases(int? projectPhaseId, string code, ZalroniaDataContext dc)
        {
            // lists the projects phases matching an id and/or code
            var projectPhases = dc.ProjectPhases.Where(wpp => !wpp.Deleted);

            if(projectPhaseId.HasValue)
            {
                projectPhases = projectPhases.Where(wpp => wpp.Id == (projectPhaseId.Value));
            }

            // IsNullOrEmpty is used here, so a code made only of spaces is still applied as an
            // exact filter.
            if(!String.IsNullOrEmpty(code))
            {
                projectPhases = projectPhases.Where(wpp => wpp.Code == code);
            }

            if (projectPhases != null)
            {
                return projectPhases.ToList();
            }
            else { return null; }
        }



        /// <summary>
        /// Each non-deleted row for the address is copied into an AddressProjectPhases object. Code
        /// and Description are read through the row's linked ProjectPhase.
        /// </summary>
        public static List<AddressProjectPhases> GetAddressProjectPhases(int addressId, ZalroniaDataContext dc)
        {
            // lists the projects phases for a certain address

            var addressProjectPhases = dc.AddressProjectPhases.Where(awpp => !awpp.Deleted && awpp.AddressId == addressId)
                                                                .Select(awpp => new AddressProjectPhases
                                                                {
                                                                    Id = awpp.Id,
                                                                    AddressId = awpp.AddressId,
                                                                    ProjectPhaseId = awpp.ProjectPhaseId,
                                                                    Code = awpp.ProjectPhase.Code,
                                                                    Description = awpp.ProjectPhase.Description,
                                                                    FromDate = awpp.FromDate,
                                                                    ToDate = awpp.ToDate,
                                                                    Deleted = awpp.Deleted,
                                                                    Created = awpp.Created,
                                                                    CreatedBy = awpp.CreatedBy,
                                                                    LastModified = awpp.LastModified,
                                                                    LastModifiedBy = awpp.LastModifiedBy,
                                                                });

            if (addressProjectPhases != null)
            {
                return addressProjectPhases.ToList();
            }
            else { return null; }
        }


        /// <summary>
        /// This is a soft delete: the row stays and is flagged, with audit fields set, and the
        /// change is submitted at once. An unknown id is silently ignored.
        /// </summary>
        public static void DeleteAddressProjectPhase(int addressProjectPhaseId, string username, ZalroniaDataContext dc)
        {
            var addressProjectPhase = dc.AddressProjectPhases.Where(awpp => awpp.Id == addressProjectPhaseId).FirstOrDefault();
            if (addressProjectPhase != null)
            {
                addressProjectPhase.Deleted = true;
                addressProjectPhase.LastModified = DateTime.Now;
                addressProjectPhase.LastModifiedBy = username;
                dc.SubmitChanges();
            }
        }


        /// <summary>
        /// Exact match on the SmartWaste phase id, skipping deleted phases; no match gives null.
        /// </summary>
        public static ProjectPhase GetProjectPhase_ForSmartWasteId(string projectPhaseId, ZalroniaDataContext dc)
        {
            return dc.ProjectPhases.FirstOrDefault(p => !p.Deleted && p.SmartWasteProjectPhaseId == projectPhaseId);
        }



        /// <summary>
        /// Input for CreateUpdate. A null Id, or an Id that matches no row, makes CreateUpdate
        /// insert a new phase.
        /// </summary>
        public class CreateUpdateParam
        {
            public int? Id { get; set; }
            public string Code { get; set; }
            public string Description { get; set; }
            public string SmartWasteId { get; set; }
        }

        /// <summary>
        /// Deleted is not checked when looking up by Id, so updating a soft-deleted phase edits it
        /// without restoring it.
        /// </summary>
        public static int? CreateUpdate(CreateUpdateParam param, string user, ZalroniaDataContext dc)
        {
            // Create/update the Project Phase, then return the new Id

            ProjectPhase projectPhase = null;
            if (param.Id != null)
            {
                projectPhase = dc.ProjectPhases.FirstOrDefault(p => p.Id == param.Id);
            }

            // An Id that is given but not found also ends up here and creates a new row, instead
            // of failing.
            if (projectPhase == null)
            {
                // if the Id wasn't found, it means this is a new project phase, so just create it
                projectPhase = new ProjectPhase
                {
                    Created = DateTime.Now,
                    CreatedBy = user
                };
                dc.ProjectPhases.InsertOnSubmit(projectPhase);
            }
            else
            {
                projectPhase.LastModified = DateTime.Now;
                projectPhase.LastModifiedBy = user;
            }

            // All three values are overwritten on both insert and update, so a null in param
            // clears the stored value.
            projectPhase.Code = param.Code;
            projectPhase.Description = param.Description;
            projectPhase.SmartWasteProjectPhaseId = param.SmartWasteId;

            dc.SubmitChanges();
            // Id is read after SubmitChanges so that a newly inserted phase returns the key stored
            // for it.
            return projectPhase.Id;
        }



        /// <summary>
        /// A flat copy of an address phase row, with the linked phase's Code and Description added,
        /// as built by GetAddressProjectPhases.
        /// </summary>
        public class AddressProjectPhases
        {
            public int Id { get; set; }
            public int? AddressId { get; set; }
            public int? ProjectPhaseId { get; set; }
            public string Code { get; set; }
            public string Description { get; set; }
            public DateTime? FromDate { get; set; }
            public DateTime? ToDate { get; set; }
            public bool Deleted { get; set; }
            public DateTime? Created { get; set; }
            public string CreatedBy { get; set; }
            public DateTime? LastModified { get; set; }
            public string LastModifiedBy { get; set; }
        }
    }
}
