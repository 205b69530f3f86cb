/*
 * Keeps the waste return reference data (regional areas, waste operation codes, facility types and
 * end-of-waste EWC codes) in the database through a LINQ to SQL data context, and links regional
 * area rows to the general area codes. Each CreateUpdate method looks for a row matching a key
 * built from its arguments. When none is found it queues a new row stamped with creator and time,
 * then overwrites the fields and submits at once. SyncWRAreasToAreaCodes reads the enabled regions
 * through GetWRSettings, matches area codes to regional rows by normalised text, adds placeholder
 * rows for unmatched codes and submits once at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia
{
    public partial class WasteReturnsHelper
    {
        //Returns
        public class WRArea
        {
            public int WRId { get; set; }
            public string EAArea { get; set; }
            public string SEPAArea { get; set; }
            public string SEPAAreaDesc { get; set; }
            public string NIEAArea { get; set; }
            public string NRWArea { get; set; }
            public int WRTypeId { get; set; }
            /// <summary>
            /// Casts the stored id to the enum and formats it with "F", so a defined id gives the
            /// member name and an id with no matching member gives its number.
            /// </summary>
            public string WRType
            {
                get
                {
                    return ((EARegionalType)WRTypeId).ToString("F");
                }
            }
            public string AreaCode { get; set; }
            public string AreaDesc { get; set; }
        }

        public class WRSettings
        {
            public bool EAEnabled { get; set; }
            public bool SEPAEnabled { get; set; }
            public bool NIEAEnabled { get; set; }
            public bool NRWEnabled { get; set; }


            /// <summary>
            /// Builds a new list on each read, always in the order EA, SEPA, NIEA, NRW, holding
            /// only the regions whose flag is set.
            /// </summary>
            public List<EARegionalType> EnabledRegions
            {
                get
                {
                    var enabled = new List<EARegionalType>();
                    if (EAEnabled) enabled.Add( EARegionalType.EA);
                    if (SEPAEnabled) enabled.Add(EARegionalType.SEPA);
                    if (NIEAEnabled) enabled.Add(EARegionalType.NIEA);
                    if (NRWEnabled) enabled.Add(EARegionalType.NRW);
                    return enabled;
                }
            }
            public int CountReturnRegionsEnabled
            {
                get
                {
                    bool[] bools = new bool[]{EAEnabled,SEPAEnabled,NIEAEnabled,NRWEnabled };
                    return bools.Count(c => c);
                }
            }
            /// <summary>
            /// True only when two or more regions are enabled; with a single region there is
            /// nothing to tell the rows apart.
            /// </summary>
            public bool ShowWRType
            {
                get
                {
                    return CountReturnRegionsEnabled > 1;
                }
            }
            public bool AtleastOneEnabled
            {
                get
                {
                    return CountReturnRegionsEnabled > 0;
                }
            }
        }

        /// <summary>
        /// The lookup key depends on WRType: EA matches on the description, SEPA on the area code,
        /// NIEA and NRW on their single column. An enum value outside these four cases leaves item
        /// null, so a new row is always inserted. For example, a SEPA call with code "X" finds the
        /// SEPA row whose SEPAArea is "X" and updates its description.
        /// </summary>
        public static void CreateUpdateWasteReturnArea(string EAAreaDesc, string SEPAAreaCode, string SEPAAreaDesc, string NIEAAreaDesc, string NRWAreaDesc, EARegionalType WRType, string Username, ZalroniaDataContext dc)
        {
            EAArea item = null;
            switch (WRType)
            {
                case EARegionalType.EA:
                    item = dc.EAAreas.FirstOrDefault(a => a.EAAreaDesc == EAAreaDesc && a.WRTypeId == (int)WRType);
                    break;
                case EARegionalType.SEPA:
                    item = dc.EAAreas.FirstOrDefault(a => a.SEPAArea == SEPAAreaCode && a.WRTypeId == (int)WRType);
                    break;
                case EARegionalType.NIEA:
                    item = dc.EAAreas.FirstOrDefault(a => a.NIEAArea == NIEAAreaDesc && a.WRTypeId == (int)WRType);
                    break;
                case EARegionalType.NRW:
                    item = dc.EAAreas.FirstOrDefault(a => a.NRWArea == NRWAreaDesc && a.WRTypeId == (int)WRType);
                    break;
            }
     

            // No row matched the key, so a new one is queued and gets its creation stamp only
            // here.
            if (item == null)
            {
                item = new EAArea
                {
                    Created = DateTime.Now,
                    CreatedBy = Username
                };
                dc.EAAreas.InsertOnSubmit(item);
            }
            // Every column is overwritten, including those of the other regions, so callers must
            // pass all values and not just those for WRType.
            item.EAAreaDesc = EAAreaDesc;
            item.SEPAArea = SEPAAreaCode;
            item.SEPAAreaDesc = SEPAAreaDesc;
            item.NIEAArea = NIEAAreaDesc;
            item.NRWArea = NRWAreaDesc;
            item.WRTypeId = (int)WRType;
            item.LastModified = DateTime.Now;
            item.LastModifiedBy = Username;
            // Commits this row together with anything else already pending on the same context.
            dc.SubmitChanges();
        }
        /// <summary>
        /// Both flags are part of the key, so calling with the same code but different flags
        /// inserts a second row instead of changing the flags on the first.
        /// </summary>
        public static void CreateUpdateWasteOperationCodes(string Code, string Description, string ExtraDescription, bool IncInEA, bool IncInNIEA, string Username, ZalroniaDataContext dc)
        {            
            var item = dc.WasteOperationCodes.FirstOrDefault(a => a.Code == Code && a.IncInEA == IncInEA && a.IncInNIEA == IncInNIEA);
            if (item == null)
            {
                item = new WasteOperationCode
                {
                    Created = DateTime.Now,
                    CreatedBy = Username
                };
                dc.WasteOperationCodes.InsertOnSubmit(item);
            }
            item.Code = Code;
            item.Description = Description;
            item.ExtraDescription = ExtraDescription;
            item.IncInEA = IncInEA;
            item.IncInNIEA = IncInNIEA;
            item.LastModified = DateTime.Now;
            item.LastModifiedBy = Username;
            dc.SubmitChanges();
        }

        /// <summary>
        /// Description is part of the key, so a changed description creates a new row rather than
        /// updating the old one.
        /// </summary>
        public static void CreateUpdateFacilityType(string Code, string Description, EARegionalType WRType, string Username, ZalroniaDataContext dc)
        {
            var item = dc.FacilityTypes.FirstOrDefault(a => a.Code == Code && a.Description == Description && a.WRTypeId == (int)WRType);
            if (item == null)
            {
                item = new FacilityType
                {
                    Created = DateTime.Now,
                    CreatedBy = Username
                };
                dc.FacilityTypes.InsertOnSubmit(item);
            }
            item.Code = Code;
            item.Description = Description;
            item.WRTypeId = (int)WRType;
            item.LastModified = DateTime.Now;
            item.LastModifiedBy = Username;
            dc.SubmitChanges();
        }

        /// <summary>
        /// Only rows flagged as end-of-waste are matched, and the flag is forced on, so a plain EWC
        /// row with the same code and description is never reused.
        /// </summary>
        public static void CreateUpdateEOWCode(string Code, string Description, string Username, ZalroniaDataContext dc)
        {
            var item = dc.EWCCodes.FirstOrDefault(a => a.Code == Code && a.Description == Description && a.IsEOWCode == true);
            if (item == null)
            {
                item = new EWCCode
                {
                    Created = DateTime.Now,
                    CreatedBy = Username
                };
                dc.EWCCodes.InsertOnSubmit(item);
            }
            item.Code = Code;
            item.Description = Description;
            item.IsEOWCode = true;
            item.LastModified = DateTime.Now;
            item.LastModifiedUser = Username;
            dc.SubmitChanges();
        }

        public static void SyncWRAreasToAreaCodes(ZalroniaDataContext dc)
        {
            WRSettings settings = GetWRSettings(dc);
            //find attached areas in the EA region
            var eaAreas = dc.EAAreas.Where(ea => ea.Deleted == false && ea.EAAreaDesc != "" && ea.EAAreaDesc != null && ea.WRTypeId == (int)EARegionalType.EA).ToList();
            // Each list holds only live rows of one region type whose own region column is filled;
            // the Trim calls below rely on that column not being null.
            var sepaAreas = dc.EAAreas.Where(ea => ea.Deleted == false && ea.SEPAArea != "" && ea.SEPAArea != null && ea.WRTypeId == (int)EARegionalType.SEPA).ToList();
            var nieaAreas = dc.EAAreas.Where(ea => ea.Deleted == false && ea.NIEAArea != "" && ea.NIEAArea != null && ea.WRTypeId == (int)EARegionalType.NIEA).ToList();
            var nrwAreas = dc.EAAreas.Where(ea => ea.Deleted == false && ea.NRWArea != "" && ea.NRWArea != null && ea.WRTypeId == (int)EARegionalType.NRW).ToList();
            // With no regional rows at all, nothing is matched and no placeholders are created.
            if (eaAreas.Any() || sepaAreas.Any() || nieaAreas.Any() || nrwAreas.Any())
            {
                // All live area codes are loaded into memory once and compared against the four
                // in-memory lists.
                var allareas = dc.AreaCodes.Where(a => a.Deleted == false).Select(a => new { Id = a.Id, Code = a.Code, Description = a.Description }).ToList();
                foreach (var area in allareas)
                {
                    bool attached = false;
                    // Normalises the area code description: "&" becomes "and", every
                    // case-sensitive "UA" is removed, then it is trimmed and lowered, so "Bath &
                    // Avon UA" becomes "bath and avon". The regional side is only trimmed and
                    // lowered.
                    string areaDesc = (area.Description != null? area.Description.Replace("&", "and").Replace("UA","").Trim().ToLower() :"");
                    if (settings.EAEnabled)
                    {
                        // Takes the first match only; if two area codes normalise to the same
                        // text, the later one overwrites AreaCodeId.
                        var eaarea = eaAreas.FirstOrDefault(a => a.EAAreaDesc.Trim().ToLower() == areaDesc);
                        if (eaarea != null)
                        {
                            eaarea.AreaCodeId = area.Id;
                            attached = true;
                        }
                    }

                    if (settings.SEPAEnabled)
                    {
                        // SEPA matches either the code against the area code, or its own
                        // description against the raw lowered description, which is not the
                        // normalised areaDesc.
                        var sepaarea = sepaAreas.FirstOrDefault(a => a.SEPAArea.Trim().ToLower() == area.Code.ToLower() || (a.SEPAAreaDesc != null && area.Description != null && a.SEPAAreaDesc.Trim().ToLower() == area.Description.ToLower()));
                        if (sepaarea != null)
                        {
                            sepaarea.AreaCodeId = area.Id;
                            attached = true;
                        }
                    }

                    if (settings.NIEAEnabled)
                    {
                        var nieaarea = nieaAreas.FirstOrDefault(a => a.NIEAArea.Trim().ToLower() == areaDesc);
                        if (nieaarea != null)
                        {
                            nieaarea.AreaCodeId = area.Id;
                            attached = true;
                        }
                    }

                    if (settings.NRWEnabled)
                    {
                        var nrwarea = nrwAreas.FirstOrDefault(a => a.NRWArea.Trim().ToLower() == areaDesc);
                        if (nrwarea != null)
                        {
                            nrwarea.AreaCodeId = area.Id;
                            attached = true;
                        }
                    }

                    // Placeholders are added only when no enabled region matched this area code.
                    if (attached == false)
                    {
                        foreach (var r in settings.EnabledRegions)
                        {
                            // Skips a region already holding a live row for this area code. The
                            // query reads the database, so rows queued earlier in this loop are
                            // not seen, but each area code is visited once, so no duplicate is
                            // made in one run.
                            if (dc.EAAreas.Any(e => e.AreaCodeId == area.Id && e.WRTypeId == (int)r && e.Deleted == false))
                                continue;
                            dc.EAAreas.InsertOnSubmit(new EAArea
                            {
                                AreaCodeId = area.Id,
                                Created = DateTime.Now,
                                CreatedBy = "Zalronia Functions",
                                WRTypeId = ((int)r)
                            });
                        }
                    }
                }
                // One submit saves both the AreaCodeId changes on the tracked rows and all queued
                // placeholders.
                dc.SubmitChanges();         
            }
        }
        /// <summary>
        /// Each region flag comes from its own setting key; the second argument to CastAsBool is
        /// true only for EA and false for the other three regions.
        /// </summary>
        public static WRSettings GetWRSettings(ZalroniaDataContext dc)
        {
            return new WRSettings
            {
                EAEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wastereturnenableeareporting", dc),true),
                SEPAEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wastereturnenablesepareporting", dc), false),
                NIEAEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wastereturnenablenieareporting", dc), false),
                NRWEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wastereturnenablenrwreporting", dc), false)
            };
        }
    }    
}
