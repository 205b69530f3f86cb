/*
 * Converts case rows from the main data context into CaseData objects and writes CaseData back as
 * an insert or an update. GetCaseById builds the base record with GetCaseData and then attaches
 * events, logs, last-viewed users, links, images, documents and progress items before recording
 * the view. GetCaseByEventModel returns only the base record plus the events that match an event
 * model. CreateUpdateCase resolves account, address, category, supplier and status codes to ids,
 * sets an SLA deadline on new cases tied to a found account, submits, and logs a create or update
 * entry. Images and documents come from the separate store context.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using Zalronia.DataBase;
using DataBase = Zalronia.DataBase;
using Core = Zalronia.Core;

namespace FenbeNia.CRM.Cases
{
    /// <summary>
    /// Wrapper around Datamodel objects for working with Cases
    /// </summary>
    public partial class CaseHelper
    {
        #region public methods

        /// <summary>
        /// Returns null when no case row has this id; otherwise returns the fully loaded record,
        /// and loading it also logs that the user viewed the case.
        /// </summary>
        public static CaseData GetCaseById(int id, string user, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage)
        {
            CaseData caseData = null;
            DataBase.Case Case = dc.Cases.Where(x => x.Id == id).FirstOrDefault();
            if (Case != null)
            {
                caseData = GetCaseData(Case, user, dc, dcImage);
                caseData.Events = GetEventsByCaseId(id, user, dc);
            }
            // Every loader below dereferences caseData, so a missing case must return before them.
            if (caseData == null)
            {
                return null;
            }
            caseData.Logs = LoggedDataHelper.GetData(Core.LogType.Case, caseData.Id.ToString(), dc);
            // The last-viewed list is read before LogWhenUserViewedCase records this view.
            caseData.LastViewed = GetLastViewedUsers(caseData.Id, user, dc);
            caseData.Links = GetLinks(caseData, dc);
            caseData.CaseImages = GetCaseImages(caseData, dc, dcImage);
            caseData.Documents = GetDocuments(caseData, dc, dcImage);
            caseData.ProgressItems = GetCaseProgress(caseData.Id, dc);
            LogWhenUserViewedCase(id, user, dc);
            // Called for its effect on caseData, which it receives and fills in place.
            GetEventSummaryData(caseData, user, dc);
            return caseData;
        }

        /// <summary>
        /// A lighter load than GetCaseById: it fetches the case by caseEvent.CaseId and its
        /// matching events, but no logs, links, images, documents or progress, and it records no
        /// view. It returns null when the case is missing.
        /// </summary>
        public static CaseData GetCaseByEventModel(CaseEvent caseEvent, string user, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage)
        {
            CaseData caseData = null;
            DataBase.Case Case = dc.Cases.Where(x => x.Id == caseEvent.CaseId).FirstOrDefault();
            if (Case != null)
            {
                caseData = GetCaseData(Case, user, dc, dcImage);
                caseData.Events = GetEventsByEventModel(caseEvent, user, dc);
            }
            return caseData;
        }

        public static int? GetCategoryIdByCode(string code, ZalroniaDataContext dc)
        {
            // The cast to int? makes FirstOrDefault give null, not 0, when no non-deleted category
            // has the code.
            return dc.CaseCategories.Where(x => x.Deleted == false && x.Code == code).Select(x => (int?)x.Id).FirstOrDefault();
        }

        /// <summary>
        /// Lists images for the thing the case is about, followed by images stored against the case
        /// itself. Returns an empty list when dcImage is null.
        /// </summary>
        public static List<ImageHelper.ImageItem> GetCaseImages(CaseData caseData, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage)
        {
            List<ImageHelper.ImageItem> imageItems = new List<ImageHelper.ImageItem>();
            if (dcImage != null)
            {
                // ImageStoreDefaults marks "no type store". Case types not listed in the switch
                // keep it, so only the case's own images are returned.
                Core.StoreType storeTypeForType = Core.StoreType.ImageStoreDefaults;
                if (caseData.Type.HasValue)
                {
                    //Show the images stored either directly against the account/address or the type looked up up well
                    switch (caseData.Type)
                    {
                        case Core.CRM.Case.Types.Address:
                            storeTypeForType = Core.StoreType.Address;
                            break;
                        case Core.CRM.Case.Types.Product:
                            storeTypeForType = Core.StoreType.Product;
                            break;
                        // Waste cases read their images from the Product store, as Product cases
                        // do.
                        case Core.CRM.Case.Types.Waste:
                            storeTypeForType = Core.StoreType.Product;
                            break;
                    }
                }
                //Images linked to the type of case when if we have one
                if (storeTypeForType != Core.StoreType.ImageStoreDefaults)
                {
                    // A null TypeLookupId is queried as 0.
                    List<ImageHelper.ImageItem> images = ImageHelper.GetImages(caseData.TypeLookupId.GetValueOrDefault(), storeTypeForType, false, dcImage);
                    foreach (ImageHelper.ImageItem img in images)
                    {
                        // Only Id, Name, LookupId and Size are copied into the new item.
                        ImageHelper.ImageItem ii = new ImageHelper.ImageItem();
                        ii.Id = img.Id;
                        ii.Name = img.Name.ToString();
                        ii.LookupId = img.LookupId;
                        ii.Size = img.Size;
                        imageItems.Add(ii);
                    }
                }
                //Images linked to the case
                List<ImageHelper.ImageItem> cImages = ImageHelper.GetImages(caseData.Id, Core.StoreType.Case, false, dcImage);
                foreach (ImageHelper.ImageItem img in cImages)
                {
                    ImageHelper.ImageItem ii = new ImageHelper.ImageItem();
                    ii.Id = img.Id;
                    ii.Name = img.Name.ToString();
                    ii.LookupId = img.LookupId;
                    ii.Size = img.Size;
                    imageItems.Add(ii);
                }
            }
            return imageItems;
        }

        public static List<DocumentHelper.DocumentItem> GetDocuments(CaseData caseData, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage)
        {
            // Documents are keyed by the case Id as a string under the Case store type.
            return DocumentHelper.GetDocumentsNotGroupedExcludesGlobal(caseData.Id.ToString(), Core.StoreType.Case, dcImage);
        }

        /// <summary>
        /// Inserts when Id is 0 or no non-deleted row has that Id; otherwise updates. It returns
        /// the same caseData with Id, AccountName, AddressName and Status filled in from the
        /// database.
        /// </summary>
        public static CaseData CreateUpdateCase(CaseData caseData, CaseTypeData typeData, string user, ZalroniaDataContext dc)
        {
            try
            {
                DataBase.Case Case = null;
                bool isNew = false;
                // Blank audit names default to the calling user. LastModifiedBy on the row is set
                // to user further down regardless.
                if (string.IsNullOrEmpty(caseData.CreatedBy))
                {
                    caseData.CreatedBy = user;
                }
                if (string.IsNullOrEmpty(caseData.LastModifiedBy))
                {
                    caseData.LastModifiedBy = user;
                }
                if (caseData.Id != 0)
                {
                    // A deleted or unknown Id falls through to an insert, and caseData.Id is then
                    // replaced by the new row's Id.
                    Case = dc.Cases.Where(x => x.Deleted == false && x.Id == caseData.Id).FirstOrDefault();
                }
                if (Case == null)
                {
                    Case = new DataBase.Case()
                    {
                        Created = caseData.Created ?? System.DateTime.Now,
                        CreatedBy = caseData.CreatedBy,
                    };
                    dc.Cases.InsertOnSubmit(Case);
                    isNew = true;
                }
                // A case with no Type throws here; the catch below logs it, and passes it on when
                // the caller gave the Id of a case.
                Case.TypeId = (int)caseData.Type.Value;
                // A null TypeLookupId is stored as 0.
                Case.TypeLookupId = caseData.TypeLookupId.GetValueOrDefault();
                // The type code is looked up only when none is given and the lookup id is
                // non-zero. For example, an empty code with TypeLookupId 42 asks GetCaseTypeRef
                // for the ref of 42; any other case copies the given code as is.
                if (string.IsNullOrEmpty(caseData.TypeLookupCode) && Case.TypeLookupId != 0)
                {
                    Case.TypeLookupCode = GetCaseTypeRef(caseData.Type.HasValue ? caseData.Type.Value : Core.CRM.Case.Types.Account, caseData.TypeLookupId.Value, dc);
                }
                else
                {
                    Case.TypeLookupCode = caseData.TypeLookupCode;
                }

                Case.Description = caseData.Description;

                // A blank account number clears AccountId. An account number that matches no live
                // account leaves AccountId as it was.
                if (!string.IsNullOrEmpty(caseData.AccountNo))
                {
                    var accountData = dc.Accounts.Where(x => x.AccountNo == caseData.AccountNo && x.Deleted == false).Select(x => new { Id = x.Id, Name = x.Name, sla = x.CaseSLALookupId }).FirstOrDefault();

                    if (accountData != null)
                    {
                        Case.AccountId = accountData.Id;
                        caseData.AccountName = accountData.Name;

                        // The SLA is set only on insert, so later edits never move the deadline.
                        if (isNew)//Set the SLADateTime
                        {
                            CaseSLA slaData = null;
                            // The account's own SLA is used, else the system default. If neither
                            // is found, both SLA fields stay unset.
                            if (accountData.sla.HasValue)
                            {
                                slaData = CaseSLAHelper.GetCaseSLA(accountData.sla.Value, dc);
                            }
                            else
                            {
                                slaData = CaseSLAHelper.GetCaseSLADefault(dc);
                            }
                            if (slaData != null)
                            {
                                //Set the SLADateTime to be this date/time plus the default for the customer, failing that for the system
                                Case.SLADateTime = System.DateTime.Now.AddMinutes(slaData.Minutes);
                                Case.SLAAllowedDuration = slaData.Minutes;
                            }
                        }
                    }
                }
                else
                {
                    Case.AccountId = null;
                }
                // Same rule as the account: blank clears AddressId, and an unmatched number leaves
                // it unchanged.
                if (!string.IsNullOrEmpty(caseData.AddressNo))
                {
                    var addressData = dc.Addresses.Where(x => x.AddressNo == caseData.AddressNo && x.Deleted == false).Select(x => new { Id = x.Id, Name = x.Name }).FirstOrDefault();

                    if (addressData != null)
                    {
                        Case.AddressId = addressData.Id;
                        caseData.AddressName = addressData.Name;
                    }
                }
                else
                {
                    Case.AddressId = null;
                }

                // The category is re-resolved only when none is stored or the code differs. The
                // HasValue test comes first, so CaseCategory is not read on a new row. An unknown
                // code yields a null CategoryId.
                if (!Case.CategoryId.HasValue || caseData.Category != Case.CaseCategory.Code)
                {
                    if (!string.IsNullOrEmpty(caseData.Category))
                    {
                        Case.CategoryId = CaseHelper.GetCategoryIdByCode(caseData.Category, dc);
                    }
                    else
                    {
                        Case.CategoryId = null;
                    }
                }

                // Unlike account and address, a blank supplier leaves the stored SupplierId
                // untouched.
                if (!string.IsNullOrEmpty(caseData.Supplier))
                {
                    Case.SupplierId = SupplierHelper.GetSupplierIdFromCode(caseData.Supplier, dc);
                }

                // An unknown status code leaves StatusId unchanged, while a blank code clears it.
                // On a match, caseData.Status receives the status description.
                if (!string.IsNullOrEmpty(caseData.StatusCode))
                {
                    var eventStatusData = FenbeNia.CRM.Events.EventHelper.GetEventStatusFromCode(caseData.StatusCode, dc);
                    if (eventStatusData != null)
                    {
                        Case.StatusId = eventStatusData.Id;
                        caseData.Status = eventStatusData.Description;
                    }
                }
                else
                {
                    Case.StatusId = null;
                }

                // With typeData null these ids are untouched. When typeData is given, all five are
                // overwritten, nulls included.
                if (typeData != null)
                {
                    Case.ProductId = typeData.ProductId;//Will be null for most edits of cases
                    Case.OutletId = typeData.OutletId;//Will be null for most edits of cases
                    Case.LocationId = typeData.LocationId;//Will be null for most edits of cases
                    Case.WasteTypeId = typeData.WasteTypeId;//Will be null for most edits of cases
                    Case.ExceptionTypeId = typeData.ExceptionId;//Will be null for most edits of cases
                }

                Case.LastModified = System.DateTime.Now;
                Case.LastModifiedBy = user;

                // The new row's Id is only available after SubmitChanges, so it must run before Id
                // is copied back and before logging.
                dc.SubmitChanges();

                caseData.Id = Case.Id;
                // Logging uses Case.Id, so it runs after the submit.
                if (isNew)
                {
                    LoggedDataHelper.Log(Core.LogAction.Create, string.Format("Case {0} created by {1}", Case.Id, user), Case.AccountId, Case.AddressId, Case.Id.ToString(), Core.LogType.Case, dc);
                }
                else
                {
                    LoggedDataHelper.Log(Core.LogAction.Update, string.Format("Case {0} updated by {1}", Case.Id, user), Case.AccountId, Case.AddressId, Case.Id.ToString(), Core.LogType.Case, dc);
                }
            }
            catch (Exception ex)
            {
                // All errors are logged. A failed insert is swallowed and leaves Id at 0, which
                // callers check; where caseData carries an Id, which would hide the failure, the
                // error is passed on.
                LogHelper.LogEventTo4Net(string.Format("CaseHelper.CreateUpdateCase() Id {0}, Error Message {1}, Error {2}", caseData.Id, ex.Message, ex.StackTrace));
                // If the failure happens after caseData.Id was set (for example, during logging),
                // Id is non-zero and the error is rethrown even for a new case.
                if (caseData.Id != 0)
                {
                    throw;
                }
            }
            return caseData;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Maps a case row to CaseData. Missing account, address, category or status becomes empty
        /// strings rather than nulls.
        /// </summary>
        private static CaseData GetCaseData(DataBase.Case Case, string user, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage)
        {
            bool stopEditNotes = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("EnableStopNotesFromBeingEdited", dc), false);
            CaseData caseData = new CaseData();
            caseData.Id = Case.Id;
            // TypeId is parsed from its number as a string. Enum.Parse accepts a numeric string
            // even when no named member has that value.
            caseData.Type = (Core.CRM.Case.Types)Enum.Parse(typeof(Core.CRM.Case.Types), Convert.ToString(Case.TypeId));
            caseData.TypeLookupId = Case.TypeLookupId;
            caseData.TypeLookupCode = Case.TypeLookupCode;
            caseData.AccountId = Case.AccountId;
            caseData.AccountNo = "";
            caseData.AccountName = "";
            if (Case.AccountId.HasValue && Case.Account != null)
            {
                caseData.AccountNo = Case.Account.AccountNo;
                caseData.AccountName = Case.Account.Name;
            }
            caseData.AddressId = Case.AddressId;
            caseData.AddressNo = "";
            caseData.AddressName = "";
            if (Case.AddressId.HasValue && Case.Address != null)
            {
                caseData.AddressNo = Case.Address.AddressNo;
                caseData.AddressName = Case.Address.Name;
            }
            caseData.CategoryId = Case.CategoryId;
            caseData.Category = Case.CategoryId.HasValue ? Case.CaseCategory.Code : "";
            caseData.StatusId = Case.StatusId;
            caseData.StatusCode = Case.StatusId.HasValue ? Case.Status.Code : "";
            // Status and StatusCode both receive the status code here; the description goes to
            // StatusDescription.
            caseData.Status = Case.StatusId.HasValue ? Case.Status.Code : "";
            caseData.Supplier = SupplierHelper.GetSupplierCodeFromId(Case.SupplierId, dc);
            caseData.StatusDescription = Case.StatusId.HasValue ? Case.Status.Description : "";
            caseData.Created = Case.Created;
            caseData.CreatedBy = Case.CreatedBy;
            caseData.Description = Case.Description;
            caseData.LastModified = Case.LastModified;
            caseData.LastModifiedBy = Case.LastModifiedBy;
            // Editing is allowed for the creator, compared exactly, or for rows created by either
            // system name, compared case-insensitively. A case created by "SystemUser" is
            // therefore editable by anyone.
            caseData.CanEdit = Case.CreatedBy == user || Case.CreatedBy.ToLower() == "systemuser" || Case.CreatedBy.ToLower() == "zalronia";
            // CastAsBool gets true as its second argument here and false for the notes setting.
            caseData.AllowMultiFlow = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("CRMCasesAllowMultiFlow", dc), true);
            // StopEditNotes and HideEditNotes both come from the single setting read at the top of
            // the method.
            caseData.StopEditNotes = stopEditNotes;
            caseData.HideEditNotes = stopEditNotes;
            return caseData;
        }

        #endregion
    }
}
