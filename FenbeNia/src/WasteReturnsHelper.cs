/*
 * Holds waste-return helpers that read the region settings through GetWRSettings and query or fill
 * reference tables through the supplied ZalroniaDataContext. GetWasteReturnsTitle picks a display
 * title from the enabled regions, and GetSEPADescriptionFromCode maps a SEPA area code to its
 * description. CheckSystemDefaultsExist seeds missing reference data for one regional type, and
 * only when that region is enabled. Each seeding step first counts rows, so tables that already
 * hold data are left as they are and a partly filled database only gets its empty parts filled.
 */
using System;
using System.Linq;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia
{
    public partial class WasteReturnsHelper
    {

        /// <summary>
        /// Settings are read again on every call. When exactly one region is enabled, its
        /// ToString() is the title. With none enabled, or with two or more, the fixed "Waste
        /// Return" label is returned.
        /// </summary>
        public static string GetWasteReturnsTitle(ZalroniaDataContext dc)
        {
            WRSettings WRSet = GetWRSettings(dc);
            // Indexing [0] below is only reached when the count is exactly one, so an empty list
            // never gets indexed.
            if (WRSet.EnabledRegions.Count() == 1)
                return WRSet.EnabledRegions[0].ToString();
            return "Waste Return";
        }


        /// <summary>
        /// Returns the description of a non-deleted, SEPA-typed area whose SEPAArea equals the
        /// code. A null or empty code, or no match, gives an empty string rather than null, so
        /// callers can show the result directly.
        /// </summary>
        public static string GetSEPADescriptionFromCode(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(code))
            {
                // The WRTypeId filter keeps areas of other regional types that share the same code
                // from matching. If several SEPA rows share the code, FirstOrDefault returns
                // whichever the query yields first.
                var sepa = dc.EAAreas.FirstOrDefault(a => a.WRTypeId == (int)EARegionalType.SEPA && a.Deleted == false && a.SEPAArea == code);
                if (sepa != null)
                {
                    return sepa.SEPAAreaDesc;
                }
            }
            return "";
        }

        /// <summary>
        /// Enum values without a case, and regions whose Enabled flag is false, fall through with
        /// no changes. Each step checks its own table or filtered subset, so running this again
        /// after seeding adds nothing those checks can see.
        /// </summary>
        public static void CheckSystemDefaultsExist(EARegionalType regionalType, ZalroniaDataContext dc)
        {
            WRSettings WRSet = GetWRSettings(dc);
            switch (regionalType)
            {
                case EARegionalType.EA:
                    if (WRSet.EAEnabled)
                    {
                        // Areas and facility types are counted only for this regional type, so
                        // rows seeded for another region do not stop EA defaults from being
                        // imported.
                        if (dc.EAAreas.Count(a => a.WRTypeId == (int)regionalType) == 0)
                            ImportDefaultWasteReturnAreas(regionalType, dc);

                        if (dc.FacilityTypes.Where(a => a.WRTypeId == (int)regionalType).Count() == 0)
                            ImportDefaultFacilityTypes(regionalType, dc);

                        // The Treatments count has no filter, so one existing row of any kind
                        // skips the whole list. Treatments are only seeded from the EA case.
                        if (dc.Treatments.Count() == 0)
                        {
                            //groups1/2
                            dc.Treatments.InsertOnSubmit(new Treatment { Description="MSW to advanced thermal treatment", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                            dc.Treatments.InsertOnSubmit(new Treatment { Description = "MSW direct to landfill", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                            dc.Treatments.InsertOnSubmit(new Treatment { Description = "MSW/green waste to Windrow/other composting", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                            dc.Treatments.InsertOnSubmit(new Treatment { Description = "MSW incinerated", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                            dc.Treatments.InsertOnSubmit(new Treatment { Description = "MSW/organic component to in-vessel composting", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                            dc.Treatments.InsertOnSubmit(new Treatment { Description = "MSW to mechanical biological treatment", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                            dc.Treatments.InsertOnSubmit(new Treatment { Description = "MSW to MRF", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                            // "None" is the only treatment in this batch flagged Default.
                            dc.Treatments.InsertOnSubmit(new Treatment { Description = "None", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks", Default=true });
                            dc.Treatments.InsertOnSubmit(new Treatment { Description = "Not Specified", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                        
                            //group3
                            dc.Treatments.InsertOnSubmit(new Treatment { Description = "MSW/organic component to anaerobic digestion", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                            dc.Treatments.InsertOnSubmit(new Treatment { Description = "Other biological treatment", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                            dc.Treatments.InsertOnSubmit(new Treatment { Description = "Other chemical treatment", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                            dc.Treatments.InsertOnSubmit(new Treatment { Description = "Old Format", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                            dc.Treatments.InsertOnSubmit(new Treatment { Description = "Other physical treatment", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                            dc.Treatments.InsertOnSubmit(new Treatment { Description = "Other thermal treatment", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                            dc.Treatments.InsertOnSubmit(new Treatment { Description = "MSW to refuse derived fuel", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                            dc.Treatments.InsertOnSubmit(new Treatment { Description = "MSW/whole waste to anaerobic digestion", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });

                            // InsertOnSubmit only queues the new rows in the context;
                            // SubmitChanges writes them. Without it the defaults would be lost
                            // when the context is discarded. Created is taken from DateTime.Now
                            // separately for each row, in local time.
                            dc.SubmitChanges();
                        }

                        // Like Treatments, this table is checked without a filter and is only
                        // seeded from the EA case.
                        if (dc.WasteFromOtherActivities.Count() == 0)
                        {
                            dc.WasteFromOtherActivities.InsertOnSubmit(new WasteFromOtherActivity { Description = "Incinerator", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                            dc.WasteFromOtherActivities.InsertOnSubmit(new WasteFromOtherActivity { Description = "Landfill site", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                            // "No facility" is the only entry here flagged Default.
                            dc.WasteFromOtherActivities.InsertOnSubmit(new WasteFromOtherActivity { Description = "No facility", Default=true, Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                            dc.WasteFromOtherActivities.InsertOnSubmit(new WasteFromOtherActivity { Description = "Reprocessor/Recycler", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                            dc.WasteFromOtherActivities.InsertOnSubmit(new WasteFromOtherActivity { Description = "Treatment - Composting", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                            dc.WasteFromOtherActivities.InsertOnSubmit(new WasteFromOtherActivity { Description = "Treatment - MBT", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                            dc.WasteFromOtherActivities.InsertOnSubmit(new WasteFromOtherActivity { Description = "Treatment - other than composting or MBT", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                            dc.WasteFromOtherActivities.InsertOnSubmit(new WasteFromOtherActivity { Description = "Transfer station", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                            dc.WasteFromOtherActivities.InsertOnSubmit(new WasteFromOtherActivity { Description = "Don't know", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                            dc.WasteFromOtherActivities.InsertOnSubmit(new WasteFromOtherActivity { Description = "Yes but unknown", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });

                            dc.SubmitChanges();
                        }
                        // Operation codes are counted through the IncInEA flag, so codes marked
                        // only for other regions do not block the EA import. The NIEA and NRW
                        // cases use the same pattern with their own flags.
                        if (dc.WasteOperationCodes.Count(a=>a.IncInEA) == 0)
                            ImportDefaultWasteOperationCodes(regionalType, dc);
                          
                    }

                    break;
                case EARegionalType.SEPA:
                    if (WRSet.SEPAEnabled)
                    {
                        // SEPA seeding covers areas, facility types and management methods.
                        // Treatments, other-activity rows and operation codes are not touched
                        // here.
                        if (dc.EAAreas.Count(a => a.WRTypeId == (int)regionalType) == 0)
                            ImportDefaultWasteReturnAreas(regionalType, dc);

                        if (dc.FacilityTypes.Where(a => a.WRTypeId == (int)regionalType).Count() == 0)
                            ImportDefaultFacilityTypes(regionalType, dc);

                        // Management methods are counted without a filter and are only seeded from
                        // this SEPA case. Each gets a two-letter Code alongside its Description.
                        if (dc.WasteReturnManagementMethods.Count() == 0)
                        {
                            dc.WasteReturnManagementMethods.InsertOnSubmit(new WasteReturnManagementMethod { Code = "BT", Description = "Biological Treatment", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                            dc.WasteReturnManagementMethods.InsertOnSubmit(new WasteReturnManagementMethod { Code = "CP", Description = "Composted", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                            dc.WasteReturnManagementMethods.InsertOnSubmit(new WasteReturnManagementMethod { Code = "CS", Description = "Crushed/screened", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                            dc.WasteReturnManagementMethods.InsertOnSubmit(new WasteReturnManagementMethod { Code = "CT", Description = "Chemical Treatment", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                            dc.WasteReturnManagementMethods.InsertOnSubmit(new WasteReturnManagementMethod { Code = "OT", Description = "Other Treatment", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                            dc.WasteReturnManagementMethods.InsertOnSubmit(new WasteReturnManagementMethod { Code = "PT", Description = "Physical Treatment", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                            dc.WasteReturnManagementMethods.InsertOnSubmit(new WasteReturnManagementMethod { Code = "RC", Description = "Recycled", Created = DateTime.Now, CreatedBy = "Zalronia StartupChecks" });
                            // All seven queued methods are written in this one call.
                            dc.SubmitChanges();
                        }     
                    }

                    break;
                case EARegionalType.NIEA:
                    if (WRSet.NIEAEnabled)
                    {
                        // NIEA seeds areas, end-of-waste codes, SIC codes and operation codes, but
                        // no facility types.
                        if (dc.EAAreas.Count(a => a.WRTypeId == (int)regionalType) == 0)
                            ImportDefaultWasteReturnAreas(regionalType, dc);

                        // Only EWC codes flagged IsEOWCode count here, so ordinary EWC codes
                        // already in the table do not stop the end-of-waste import.
                        if (dc.EWCCodes.Count(a => a.IsEOWCode) == 0)
                            ImportEndOfWasteCodes(dc);

                        // Unlike the other steps, this call has no count check in front of it, so
                        // it runs on every call while NIEA is enabled.
                        ImportAdHocSICCodes(dc);

                        if (dc.WasteOperationCodes.Count(a => a.IncInNIEA) == 0)
                            ImportDefaultWasteOperationCodes(regionalType, dc);
                    }
                    break;
                case EARegionalType.NRW:
                    if (WRSet.NRWEnabled)
                    {
                        // NRW seeds areas, facility types and operation codes, each filtered to
                        // NRW through WRTypeId or IncInNRW. Treatments and management methods are
                        // left alone.
                        if (dc.EAAreas.Count(a => a.WRTypeId == (int)regionalType) == 0)
                            ImportDefaultWasteReturnAreas(regionalType, dc);

                        if (dc.FacilityTypes.Where(a => a.WRTypeId == (int)regionalType).Count() == 0)
                            ImportDefaultFacilityTypes(regionalType, dc);

                        if (dc.WasteOperationCodes.Count(a=>a.IncInNRW) == 0)
                            ImportDefaultWasteOperationCodes(regionalType, dc);
                    }

                    break;
            }
        }


    }
}
