namespace FenbeNia.Messaging.Shared
{
    using Shared;
    using Zalronia.DataBase;
    using System.Collections.Generic;
    using System.Linq;
    using Zalronia.Core;
    using FenbeNia.Lookups;

    /// <summary>
    /// A helper for creating the messages for createing WS5X messages from WS5L components
    /// </summary>
    public class SharedMessageHelper
    {
        #region Account

        /// <summary>
        /// Create an account list messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <returns>A complete list of all Accounts in the datacontext</returns>
        public static Zalronia_AccountList CreateAccountListMessage(ZalroniaDataContext dc)
        {
            // A null id means no filter, so this returns every account.
            return CreateAccountListMessage(null, dc);
        }

        /// <summary>
        /// Create an account list messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <param name="specificAccountId">The Id of the account to specifically update. This will be all if null</param>
        /// <returns>A complete list of all Accounts in the datacontext that match the specificAccountId or all if specificAccountId is null</returns>
        public static Zalronia_AccountList CreateAccountListMessage(int? specificAccountId, ZalroniaDataContext dc)
        {
            Zalronia_AccountList returnList = new Zalronia_AccountList();

            // A null specificAccountId turns the condition into true, so every account is read.
            // Rows marked deleted are not filtered out; they are sent with Deleted set.
            List<AccountData> returnData = (from a in dc.Accounts
                                            where (specificAccountId.HasValue ? a.Id == specificAccountId : true)
                                            select new AccountData()
                                            {
                                                AccountId = a.Id,
                                                Deleted = a.Deleted,
                                                AccountNo = a.AccountNo,
                                                Name = a.Name,
                                                Active = a.Active,
                                                OnStop = a.OnStop
                                            }).ToList();

            if (returnData != null)
            {
                returnList.Accounts.AddRange(returnData);
            }

            return returnList;
        }


        /// <summary>
        /// Create a <see cref="Zalronia_Account_OnStopStatusChanged"/> message.
        /// </summary>
        /// <param name="accountId">The identifier of the account.</param>
        /// <param name="dc">The <see cref="ZalroniaDataContext"/> to look up the related data.</param>
        /// <returns>A <see cref="Zalronia_Account_OnStopStatusChanged"/> message.</returns>
        public static Zalronia_Account_OnStopStatusChanged CreateAccountOnStopStatusChangedMessage(int accountId, ZalroniaDataContext dc)
        {
            var returnMessage = new Zalronia_Account_OnStopStatusChanged();

            // An unknown account id leaves the message fields at their defaults rather than
            // returning null or throwing. Callers get an object with AccountId 0 and OnStop at its
            // default.
            var account = dc.Accounts.FirstOrDefault(a => a.Id == accountId);

            if (account != null)
            {
                returnMessage.AccountId = account.Id;
                returnMessage.OnStop = account.OnStop;
            }

            return returnMessage;
        }

        #endregion

        #region Address

        /// <summary>
        /// Create an address list messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <returns>A complete list of all Addresss in the datacontext</returns>
        public static Zalronia_AddressList CreateAddressListMessage(ZalroniaDataContext dc)
        {
            // A null id means no filter, so this returns every address.
            return CreateAddressListMessage(null, dc);
        }

        /// <summary>
        /// Create an address list messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <param name="specificAddressId">The Id of the address to specifically update. This will be all if null</param>
        /// <returns>A complete list of all Addresss in the datacontext that match the specificAddressId or all if specificAddressId is null</returns>
        public static Zalronia_AddressList CreateAddressListMessage(int? specificAddressId, ZalroniaDataContext dc)
        {
            Zalronia_AddressList returnList = new Zalronia_AddressList();

            // The account id for an address comes from the first account that meets three
            // conditions: it is not deleted, it has at least one non-deleted address link, and it
            // has a link to this address with no EndDate. Only one account id is ever attached,
            // even when several accounts qualify.
            List<AddressData> returnData = (from a in dc.Addresses
                                            let accountId = dc.Accounts
                                                             .Where(ac => !ac.Deleted)
                                                             .Where(ac => ac.AccountAddresses.Count(aa => aa.Deleted == false) > 0)
                                                             .Where(ac => ac.AccountAddresses.Where(aa => aa.EndDate == null).FirstOrDefault(aa => aa.AddressId == a.Id) != null)
                                                             .Select(ac => ac.Id)
                                                             .FirstOrDefault()
                                            where (specificAddressId.HasValue ? a.Id == specificAddressId : true)
                                            select new AddressData()
                                                       {
                                                           AddressId = a.Id,
                                                           Deleted = a.Deleted,
                                                           AddressNo = a.AddressNo,
                                                           Name = a.Name,
                                                           ShortName = a.ShortName,
                                                           Line1 = a.Line1,
                                                           Line2 = a.Line2,
                                                           Line3 = a.Line3,
                                                           Town = a.Town,
                                                           County = a.County,
                                                           Postcode = a.Postcode,
                                                           AccountId = accountId,
                                                           Live = a.Live,
                                                           Active = a.Active,
                                                           OnStop = a.OnStop
                                                       }).ToList();

            if (returnData != null)
            {
                returnList.Addresses.AddRange(returnData);
            }

            return returnList;
        }


        /// <summary>
        /// Create a <see cref="Zalronia_Address_OnStopStatusChanged"/> message.
        /// </summary>
        /// <param name="addressId">The identifier of the address.</param>
        /// <param name="dc">The <see cref="ZalroniaDataContext"/> to look up the related data.</param>
        /// <returns>A <see cref="Zalronia_Address_OnStopStatusChanged"/> message.</returns>
        public static Zalronia_Address_OnStopStatusChanged CreateAddressOnStopStatusChangedMessage(int addressId, ZalroniaDataContext dc)
        {
            var returnMessage = new Zalronia_Address_OnStopStatusChanged();

            // An unknown address id leaves the message fields at their defaults rather than
            // returning null or throwing. Callers get an object with AddressId 0.
            var address = dc.Addresses.FirstOrDefault(a => a.Id == addressId);

            if (address != null)
            {
                returnMessage.AddressId = address.Id;
                returnMessage.OnStop = address.OnStop;
            }

            return returnMessage;
        }

        #endregion

        #region Address Risk Assessment

        /// <summary>
        /// Create an address risk assessment list messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <returns>A complete list of all AddressRiskAssessments in the datacontext</returns>
        public static Zalronia_AddressRiskAssessmentList CreateAddressRiskAssessmentListMessage(ZalroniaDataContext dc)
        {
            return CreateAddressRiskAssessmentListMessage(null, dc);
        }

        /// <summary>
        /// Create an address risk assessment list messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <param name="specificAddressRiskAssessmentId">The Id of the address risk assessment to specifically update. This will be all if null</param>
        /// <returns>A complete list of all AddressRiskAssessments in the datacontext that match the specificAddressRiskAssessmentId or all if specificAddressRiskAssessmentId is null</returns>
        public static Zalronia_AddressRiskAssessmentList CreateAddressRiskAssessmentListMessage(int? specificAddressRiskAssessmentId, ZalroniaDataContext dc)
        {
            Zalronia_AddressRiskAssessmentList returnList = new Zalronia_AddressRiskAssessmentList();

            // A null id selects every risk assessment, deleted ones included. The Notes column is
            // sent as AdditionalNotes.
            List<AddressRiskAssessmentData> returnData = (from ara in dc.AddressRiskAssessments
                                                          where (specificAddressRiskAssessmentId.HasValue ? ara.Id == specificAddressRiskAssessmentId : true)
                                                          select new AddressRiskAssessmentData()
                                                          {
                                                              AddressRiskAssessmentId = ara.Id,
                                                              Deleted = ara.Deleted,
                                                              AddressId = ara.AddressId,
                                                              RiskIconId = ara.RiskIconId,
                                                              AdditionalNotes = ara.Notes
                                                          }).ToList();

            if (returnData != null)
            {
                returnList.AddressRiskAssessments.AddRange(returnData);
            }

            return returnList;
        }

        #endregion

        #region Area Codes

        /// <summary>
        /// Create an area code list messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <returns>A complete list of all AreaCodes in the datacontext</returns>
        public static Zalronia_AreaCodeList CreateAreaCodeListMessage(ZalroniaDataContext dc)
        {
            // A null id means no filter, so this returns every area code.
            return CreateAreaCodeListMessage(null, dc);
        }

        /// <summary>
        /// Create an area code list messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <param name="specificAreaCodesId">The Id of the area code to specifically update. This will be all if null</param>
        /// <returns>A complete list of all AreaCodes in the datacontext that match the specificAreaCodesId or all if specificAreaCodesId is null</returns>
        public static Zalronia_AreaCodeList CreateAreaCodeListMessage(int? specificAreaCodesId, ZalroniaDataContext dc)
        {
            Zalronia_AreaCodeList returnList = new Zalronia_AreaCodeList();

            // A null id selects every area code, including those marked deleted.
            List<AreaCodeData> returnData = (from arc in dc.AreaCodes
                                             where (specificAreaCodesId.HasValue ? arc.Id == specificAreaCodesId : true)
                                             select new AreaCodeData()
                                             {
                                                 AreaCodeId = arc.Id,
                                                 Deleted = arc.Deleted,
                                                 Code = arc.Code,
                                                 Description = arc.Description
                                             }).ToList();

            if (returnData != null)
            {
                returnList.AreaCodes.AddRange(returnData);
            }

            return returnList;
        }

        #endregion

        #region CancellationType

        /// <summary>
        /// Create a Cancellation Type list messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <returns>A complete list of all Cancellation Types in the datacontext</returns>
        public static Zalronia_CancellationTypeList CreateCancellationTypeListMessage(ZalroniaDataContext dc)
        {
            return CreateCancellationTypeListMessage(null, dc);
        }

        /// <summary>
        /// Create a Cancellation Type list messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <param name="specificCancellationTypeId">The Id of the cancellation type to specifically update. This will be all if null</param>
        /// <returns>A complete list of all Cancellation Types in the datacontext that match the specificCancellationTypeId or all if specificCancellationTypeId is null</returns>
        public static Zalronia_CancellationTypeList CreateCancellationTypeListMessage(int? specificCancellationTypeId, ZalroniaDataContext dc)
        {
            Zalronia_CancellationTypeList returnList = new Zalronia_CancellationTypeList();

            // A null id selects every cancellation type, including those marked deleted.
            List<CancellationTypeData> returnData = (from ct in dc.CancellationTypes
                                                     where (specificCancellationTypeId.HasValue ? ct.Id == specificCancellationTypeId : true)
                                                     select new CancellationTypeData()
                                                     {
                                                         CancellationTypeId = ct.Id,
                                                         Deleted = ct.Deleted,
                                                         Code = ct.Description,
                                                         Description = ct.Description,
                                                         PhotoRequired = ct.PhotoRequired
                                                     }).ToList();

            if (returnData != null)
            {
                returnList.CancellationTypes.AddRange(returnData);
            }

            return returnList;
        }
        #endregion

        #region Company

        /// <summary>
        /// Create a Company list messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <returns>A complete list of all Company Companies in the datacontext</returns>
        public static Zalronia_CompanyList CreateCompanyListMessage(ZalroniaDataContext dc)
        {
            // A null id means no filter. The result is the default company plus every company row.
            return CreateCompanyListMessage(null, dc);
        }

        /// <summary>
        /// Create a Company list messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <param name="specificCompanyId">The Id of the company to specifically update. This will be all if null</param>
        /// <returns>A complete list of all Companies in the datacontext that match the specificCompanyId or all if specificCompanyId is null</returns>
        public static Zalronia_CompanyList CreateCompanyListMessage(int? specificCompanyId, ZalroniaDataContext dc)
        {
            Zalronia_CompanyList returnList = new Zalronia_CompanyList();

            //Add the Default Company, in column list under a c.Id of 0
            CompanyInformation companyDetails = CompanyHelper.GetCompanyDetails("", "", dc);

            // The company from CompanyHelper is always sent first, as a synthetic entry with id 0
            // and DefaultCompany set to true. Its Deleted flag is always false.
            CompanyData defaultCompany = new CompanyData()

            {
                CompanyId = 0,
                Deleted = false,
                DefaultCompany = true,
                Name = companyDetails.Name,
                Code = companyDetails.Code,
                Line1 = companyDetails.Address1,
                Line2 = companyDetails.Address2,
                Line3 = companyDetails.Address3,
                Town = companyDetails.Address4,
                Postcode = companyDetails.Postcode,
                Telephone = companyDetails.Telephone,
                AltTelephone = companyDetails.AlternativePhone,
                Fax = companyDetails.Fax,
                Email = companyDetails.Email,
                Website = companyDetails.Website,
                RegistrationNo = companyDetails.RegistrationNo,
                VatRegistration = companyDetails.VatNo,
                LicenceNo = companyDetails.LicenceNo,
                WasteCarrierNo = companyDetails.WasteCarrierNo,
                WasteCarrierNoExpiry = companyDetails.WasteCarrierNoExpiryValue,
                PermitNo = companyDetails.PermitNo

            };


            // The default company is added before the table rows and also when specificCompanyId
            // has a value. A single-company update therefore carries two entries: id 0 first, then
            // the requested company if it exists.
            returnList.Companies.Add(defaultCompany);

            // Rows read from the Companies table always have DefaultCompany set to false. This
            // keeps the id 0 entry above as the only default.
            List<CompanyData> returnData = (from c in dc.Companies
                                               where (specificCompanyId.HasValue ? c.Id == specificCompanyId : true)
                                               select new CompanyData()
                                               {
                                                   CompanyId = c.Id,
                                                   Deleted = c.Deleted,
                                                   Name = c.CompanyName,
                                                   Code = c.CompanyCode,
                                                   Line1 = c.AddressLine1,
                                                   Line2 = c.AddressLine2,
                                                   Line3 = c.AddressLine3,
                                                   Town = c.AddressLine4,
                                                   Postcode = c.AddressPostcode,
                                                   Telephone = c.Telephone,
                                                   AltTelephone = c.AlternativeTelephone,
                                                   Fax = c.Fax,
                                                   Email = c.Email,
                                                   Website = c.Website,
                                                   RegistrationNo = c.RegistrationNo,
                                                   VatRegistration = c.VatReg,
                                                   LicenceNo = c.LicenseNo,
                                                   WasteCarrierNo = c.WasteCarrierNo,
                                                   WasteCarrierNoExpiry = c.WasteCarrierNoExpiry,
                                                   PermitNo = c.PermitNo,
                                                   DefaultCompany = false

                                               }).ToList();

            if (returnData != null)
            {
                returnList.Companies.AddRange(returnData);
            }

            return returnList;
        }

        #endregion

        #region Container

        /// <summary>
        /// Create an Container list messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <returns>A complete list of all Containers in the datacontext</returns>
        public static Zalronia_ContainerNumberList CreateContainerListMessage(ZalroniaDataContext dc)
        {
            // A null id means no filter, so this returns every container.
            return CreateContainerListMessage(null, dc);
        }

        /// <summary>
        /// Create an Container list messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <param name="specificContainerId">The Id of the Container to specifically update. This will be all if null</param>
        /// <returns>A complete list of all Containers in the datacontext that match the specificContainerId or all if specificContainerId is null</returns>
        public static Zalronia_ContainerNumberList CreateContainerListMessage(int? specificContainerId, ZalroniaDataContext dc)
        {
            Zalronia_ContainerNumberList returnList = new Zalronia_ContainerNumberList();

            List<ContainerNumberData> returnData = (from c in dc.Containers
                                                    where (specificContainerId.HasValue ? c.Id == specificContainerId : true)
                                                    select new ContainerNumberData()
                                                    {
                                                        // The status integer is cast to ContainerStatus and
                                                        // sent as the member name. An integer with no named
                                                        // member in the enum is sent as its digits instead,
                                                        // because Enum.ToString falls back to the number.
                                                        ContainerNumberId = c.Id,
                                                        Deleted = c.Deleted,
                                                        ContainerProductId = c.ProductId,
                                                        ContainerNumber = c.Number,
                                                        AssetCode = c.SerialNumber,
                                                        //NOTE: This is intentional as the driver uses the ContainerStatus enum to interpret the integer
                                                        Status = ((ContainerStatus)c.Status).ToString()
                                                    }).ToList();




            if (returnData != null)
            {
                returnList.ContainerNumbers.AddRange(returnData);
            }

            return returnList;
        }

        #endregion

        #region Bays

        /// <summary>
        /// Create a Bays list messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <returns>A complete list of all Bays in the datacontext</returns>
        public static Zalronia_BayList CreateBaysListMessage(ZalroniaDataContext dc)
        {
            // A null id means no filter, so this returns every bay.
            return CreateBaysListMessage(null, dc);
        }

        /// <summary>
        /// Create a Bays list messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <param name="specificBayId">The Id of the Bay to specifically update. This will be all if null</param>
        /// <returns>A complete list of all Bays in the datacontext that match the specificBayId or all if specificBayId is null</returns>
        public static Zalronia_BayList CreateBaysListMessage(int? specificBayId, ZalroniaDataContext dc)
        {
            Zalronia_BayList returnList = new Zalronia_BayList();

            // Bays come from BayHelper.GetAllIncludingDeleted and are then narrowed by the
            // optional id. With a null specificBayId every bay it returns is sent; with a value,
            // at most the matching bay is sent.
            foreach (Bay b in BayHelper.GetAllIncludingDeleted(dc).Where(b => (specificBayId.HasValue ? b.Id == specificBayId : true)))
            {
                var bayData = new BayData
                {
                    BayId = b.Id,
                    Code = b.Code,
                    Deleted = b.Deleted,
                    Description = b.Description
                };

                // A bay's location is read from its first outlet link that is not marked deleted.
                // Deleted links are skipped, so a bay whose only links are deleted gets no
                // location.
                var bayOutlet = b.BayOutlets.Where(a => !a.Deleted).FirstOrDefault();
                // LocationId and LocationName are set only when the link, its outlet and that
                // outlet's location all exist. Otherwise they keep the BayData defaults rather
                // than causing an exception.
                if (bayOutlet != null && bayOutlet.Outlet != null && bayOutlet.Outlet.Location != null)
                {
                    bayData.LocationId = bayOutlet.Outlet.Location.Id;
                    bayData.LocationName = bayOutlet.Outlet.Location.Description;
                }

                returnList.Bays.Add(bayData);
            }

            return returnList;
        }

        /// <summary>
        /// Create a Bay Outlet list messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <returns>A complete list of all Bay Outlets in the datacontext</returns>
        public static Zalronia_BayOutletList CreateBayOutletListMessage(ZalroniaDataContext dc)
        {
            // A null bay id means no filter, so this returns every bay outlet link.
            return CreateBayOutletListMessage(null, dc);
        }

        /// <summary>
        /// Create a Bay Outlet list messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <param name="specificBayId">The Id of the Bay to specifically update. This will be all if null</param>
        /// <returns>A complete list of all Bay Outlets in the datacontext that match the specificBayId or all if specificBayId is null</returns>
        public static Zalronia_BayOutletList CreateBayOutletListMessage(int? specificBayId, ZalroniaDataContext dc)
        {
            Zalronia_BayOutletList returnList = new Zalronia_BayOutletList();

            // This filter matches on BayId, not on the link's own id. A value therefore returns
            // every outlet link of that bay, including links marked deleted.
            foreach (BayOutlet b in dc.BayOutlets.Where(b => (specificBayId.HasValue ? b.BayId == specificBayId : true)))
            {
                // BayCode and OutletName are null when the related bay or outlet row is missing.
                var bayOutletData = new BayOutletData
                {
                    BayId = b.BayId,
                    OutletId = b.OutletId,
                    Deleted = b.Deleted,
                    BayCode = b.Bay != null ? b.Bay.Code : null,
                    OutletName = b.Outlet != null ? b.Outlet.Code : null
                };

                returnList.BayOutlets.Add(bayOutletData);
            }

            return returnList;
        }

        #endregion

        #region Exception Type

        /// <summary>
        /// Create an exception type list messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <returns>A complete list of all Exception Types in the datacontext</returns>
        public static Zalronia_ExceptionTypeList CreateExceptionTypeListMessage(ZalroniaDataContext dc)
        {
            return CreateExceptionTypeListMessage(null, dc);
        }

        /// <summary>
        /// Create an exception type list messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <param name="specificExceptionTypeId">The Id of the exception type to specifically createupdate. This will be all if null</param>
        /// <returns>A complete list of all Exception Types in the datacontext that match the specificExceptionTypeId or all if specificExceptionTypeId is null</returns>
        public static Zalronia_ExceptionTypeList CreateExceptionTypeListMessage(int? specificExceptionTypeId, ZalroniaDataContext dc)
        {
            Zalronia_ExceptionTypeList returnList = new Zalronia_ExceptionTypeList();

            // A null id selects every exception type, deleted ones included. RequireImage is sent
            // as PhotoRequired.
            List<ExceptionTypeData> returnData = (from et in dc.ExceptionTypes
                                                  where (specificExceptionTypeId.HasValue ? et.Id == specificExceptionTypeId : true)
                                                  select new ExceptionTypeData()
                                                             {
                                                                 ExceptionTypeId = et.Id,
                                                                 Deleted = et.Deleted,
                                                                 Description = et.Description,
                                                                 PhotoRequired = et.RequireImage,
                                                                 ApplicationType = et.MobileApplicationTypes,
                                                                 FeedbackRequired = et.FeedbackRequired
                                                             }).ToList();

            foreach (var item in returnData)
            {
                // Each row is copied a second time so that ApplicationType can be rewritten in
                // memory. The stored comma-separated list becomes pipe-separated, so "A,B,C" is
                // sent as "A|B|C". A null or empty value is sent as "". The first list is not
                // returned.
                returnList.ExceptionTypes.Add(new ExceptionTypeData()
                    {
                        ExceptionTypeId = item.ExceptionTypeId,
                        Deleted = item.Deleted,
                        Description = item.Description,
                        PhotoRequired = item.PhotoRequired,
                        ApplicationType = !string.IsNullOrEmpty(item.ApplicationType) ? item.ApplicationType.Replace(",", "|") : "",
                        FeedbackRequired = item.FeedbackRequired
                    });
            }

            return returnList;
        }


        #endregion


        #region Driver

        /// <summary>
        /// Create a driver list messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <returns>A complete list of all Drivers in the datacontext</returns>
        public static Zalronia_DriverList CreateDriverListMessage(ZalroniaDataContext dc)
        {
            return CreateDriverListMessage(null, dc);
        }

        /// <summary>
        /// Create a driver list messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <param name="specificDriverId">The Id of the driver to specifically update. This will be all if null</param>
        /// <returns>A complete list of all Drivers in the datacontext that match the specificDriverId or all if specificDriverId is null</returns>
        public static Zalronia_DriverList CreateDriverListMessage(int? specificDriverId, ZalroniaDataContext dc)
        {
            // Forwards with internalOnly set to false, so internal and external drivers are both
            // included.
            return CreateDriverListMessage(specificDriverId, false, dc);
        }

        /// <summary>
        /// Passes a null id, so all drivers are considered, optionally limited to internal drivers.
        /// </summary>
        public static Zalronia_DriverList CreateDriverListMessage(bool internalOnly, ZalroniaDataContext dc)
        {
            return CreateDriverListMessage(null, internalOnly, dc);
        }

        /// <summary>
        /// Builds the driver list. A null id means all drivers. With internalOnly set, only drivers
        /// whose Internal is true are included; false or null are left out. Deleted drivers are
        /// sent with their flag.
        /// </summary>
        public static Zalronia_DriverList CreateDriverListMessage(int? specificDriverId, bool internalOnly, ZalroniaDataContext dc)
        {
            Zalronia_DriverList returnList = new Zalronia_DriverList();

            List<DriverData> returnData = (from d in dc.Drivers
                                           where (specificDriverId.HasValue ? d.Id == specificDriverId : true)
                                           && (internalOnly ? d.Internal == true : true)
                                           select new DriverData()
                                           {
                                               DriverId = d.Id,
                                               Guid = d.Guid,
                                               Deleted = d.Deleted,
                                               Code = d.Code,
                                               Name = d.Name,
                                               Pin = d.Pin,
                                               Internal = d.Internal,
                                               EnforceWorkOrder = d.EnforceWorkOrder
                                           }).ToList();

            if (returnData != null)
            {
                returnList.Drivers.AddRange(returnData);
            }

            return returnList;
        }

        #endregion

        #region EWC Code

        /// <summary>
        /// Create an EWC Code list messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <returns>A complete list of all EWCCodes in the datacontext</returns>
        public static Zalronia_EWCCodeList CreateEWCCodeListMessage(ZalroniaDataContext dc)
        {
            return CreateEWCCodeListMessage(null, dc);
        }

        /// <summary>
        /// Create an EWC Code list messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <param name="specificEWCCodeId">The Id of the EWC Code to specifically update. This will be all if null</param>
        /// <returns>A complete list of all EWCCodes in the datacontext that match the specificEWCCodeId or all if specificEWCCodeId is null</returns>
        public static Zalronia_EWCCodeList CreateEWCCodeListMessage(int? specificEWCCodeId, ZalroniaDataContext dc)
        {
            Zalronia_EWCCodeList returnList = new Zalronia_EWCCodeList();

            // A null id selects every EWC code, including those marked deleted.
            List<EWCCodeData> returnData = (from e in dc.EWCCodes
                                            where (specificEWCCodeId.HasValue ? e.Id == specificEWCCodeId : true)
                                            select new EWCCodeData()
                                            {
                                                EWCCodeId = e.Id,
                                                Deleted = e.Deleted,
                                                Code = e.Code,
                                                Description = e.Description
                                            }).ToList();

            if (returnData != null)
            {
                returnList.EWCCodes.AddRange(returnData);
            }

            return returnList;
        }

        #endregion

        #region Location

        /// <summary>
        /// Create a location list messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <returns>A complete list of all Locations in the datacontext</returns>
        public static Zalronia_LocationList CreateLocationListMessage(ZalroniaDataContext dc)
        {
            return CreateLocationListMessage(null, dc);
        }

        /// <summary>
        /// Create a location list messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <param name="specificLocationId">The Id of the location to specifically update. This will be all if null</param>
        /// <returns>A complete list of all Locations in the datacontext that match the specificLocationId or all if specificLocationId is null</returns>
        public static Zalronia_LocationList CreateLocationListMessage(int? specificLocationId, ZalroniaDataContext dc)
        {
            Zalronia_LocationList returnList = new Zalronia_LocationList();

            // A null id selects every location, including those marked deleted.
            List<LocationData> returnData = (from l in dc.Locations
                                             where (specificLocationId.HasValue ? l.Id == specificLocationId : true)
                                             select new LocationData()
                                             {
                                                 LocationId = l.Id,
                                                 Deleted = l.Deleted,
                                                 Code = l.Code,
                                                 Description = l.Description
                                             }).ToList();

            if (returnData != null)
            {
                returnList.Locations.AddRange(returnData);
            }

            return returnList;
        }

        #endregion

        #region Outlet

        /// <summary>
        /// Create an outlet list messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <returns>A complete list of all Outlets in the datacontext</returns>
        public static Zalronia_OutletList CreateOutletListMessage(ZalroniaDataContext dc)
        {
            return CreateOutletListMessage(null, dc);
        }

        /// <summary>
        /// Create an outlet list messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <param name="specificOutletId">The Id of the outlet to specifically update. This will be all if null</param>
        /// <returns>A complete list of all Outlets in the datacontext that match the specificOutletId or all if specificOutletId is null</returns>
        public static Zalronia_OutletList CreateOutletListMessage(int? specificOutletId, ZalroniaDataContext dc)
        {
            Zalronia_OutletList returnList = new Zalronia_OutletList();

            // ProductRestrictions and EWCCodeRestrictions list only non-deleted links that carry
            // an id; links with a null id are skipped. An outlet with no such links gets an empty
            // list, not null.
            List<OutletData> returnData = (from o in dc.Outlets
                                           where (specificOutletId.HasValue ? o.Id == specificOutletId : true)
                                           select new OutletData()
                                           {
                                               // ActivityCode is trimmed, or "" when the outlet has
                                               // no activity code or its code is null. A null
                                               // ExternalOutlet counts as false.
                                               OutletId = o.Id,
                                               Deleted = o.Deleted,
                                               Code = o.Code,
                                               Name = o.Name,
                                               LocationId = o.LocationId,
                                               Address1 = o.Address1,
                                               Address2 = o.Address2,
                                               Address3 = o.Address3,
                                               Town = o.Town,
                                               Postcode = o.Postcode,
                                               ActivityCode = (o.ActivityCode != null && o.ActivityCode.Code != null) ? o.ActivityCode.Code.Trim() : "",
                                               External = o.ExternalOutlet.HasValue ? o.ExternalOutlet == true : false,
                                               WasteCode = o.WasteCode,
                                               WasteCodeIssuedBy = o.LicenseIssuedBy,
                                               SkipDisposalOutlet = o.IncludeOpsTippedAt,
                                               ProductRestrictions = o.OutletProducts.Where(p => p.Deleted == false && p.ProductId.HasValue).Select(p => p.ProductId.Value).ToList(),
                                               EWCCodeRestrictions = o.WasteActivities.Where(e => e.Deleted == false && e.EwcCodeId.HasValue).Select(e => e.EwcCodeId.Value).ToList()
                                           }).ToList();

            if (returnData != null)
            {
                returnList.Outlets.AddRange(returnData);
            }

            return returnList;
        }

        #endregion

        #region Product

        /// <summary>
        /// Create a product list messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <returns>A complete list of all Products in the datacontext</returns>
        public static Zalronia_ProductList CreateProductListMessage(ZalroniaDataContext dc)
        {
            return CreateProductListMessage(null, dc);
        }

        /// <summary>
        /// Create a product list messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <param name="specificProductId">The Id of the product to specifically update. This will be all if null</param>
        /// <returns>A complete list of all Products in the datacontext that match the specificProductId or all if specificProductId is null</returns>
        public static Zalronia_ProductList CreateProductListMessage(int? specificProductId, ZalroniaDataContext dc)
        {
            Zalronia_ProductList returnList = new Zalronia_ProductList();

            List<ProductData> returnData = (from p in dc.Products
                                            where (specificProductId.HasValue ? p.Id == specificProductId : true)
                                            select new ProductData()
                                            {
                                                // HideOnHandheld is the inverse of PushToHandheld.
                                                // EWCCode is "" when the product has no EWC code.
                                                // The unit-of-sale code and description fall back to
                                                // "" when null.
                                                ProductId = p.Id,
                                                Deleted = p.Deleted,
                                                Code = p.Code,
                                                Description = p.Description,
                                                WasteType = p.WasteType,
                                                ProductComponent = p.ProductComponent,
                                                BulkyItem = p.BulkyItem,
                                                SignatureIfCollectedGreaterThanQty = p.MobileSignatureIfCollectedGreaterThanQty,
                                                Order = p.Order,
                                                Multiple = p.Multiplier,
                                                EWCCodeId = p.EWCCodeId,
                                                EWCCode = p.EWCCode != null ? p.EWCCode.Code : "",
                                                StockControl = p.StockControl,
                                                Container = p.Container,
                                                RequiresContainerNo = p.RequiresContainerNo,
                                                HideOnHandheld = !p.PushToHandheld,
                                                DefaultUnitOfSaleId = p.UnitOfSaleId,
                                                DefaultUnitOfSaleCode = p.UnitOfSale.Code != null ? p.UnitOfSale.Code : "",
                                                DefaultUnitOfSaleDescription = p.UnitOfSale.Description != null ? p.UnitOfSale.Description : ""

                                            }).ToList();

            if (returnData != null)
            {
                returnList.Products.AddRange(returnData);
            }

            return returnList;
        }

        #endregion Product

        #region RiskIcon

        /// <summary>
        /// Create an risk icon list messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <returns>A complete list of all RiskIcons in the datacontext</returns>
        public static Zalronia_RiskIconList CreateRiskIconListMessage(ZalroniaDataContext dc)
        {
            return CreateRiskIconListMessage(null, dc);
        }

        /// <summary>
        /// Create a risk icon list messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <param name="specificRiskIconId">The Id of the risk icon to specifically update. This will be all if null</param>
        /// <returns>A complete list of all RiskIcons in the datacontext that match the specificRiskIconId or all if specificRiskIconId is null</returns>
        public static Zalronia_RiskIconList CreateRiskIconListMessage(int? specificRiskIconId, ZalroniaDataContext dc)
        {
            Zalronia_RiskIconList returnList = new Zalronia_RiskIconList();

            List<RiskIconData> returnData = (from r in dc.RiskIcons
                                             where (specificRiskIconId.HasValue ? r.Id == specificRiskIconId : true)
                                             select new RiskIconData()
                                             {
                                                 // Deleted icons are sent with no image data, so only
                                                 // live icons carry image bytes. Name, description
                                                 // and the Deleted flag are still sent for them.
                                                 RiskIconId = r.Id,
                                                 Deleted = r.Deleted,
                                                 Name = r.Name,
                                                 Description = r.Description,
                                                 ImageData = r.Deleted ? null : r.ImageData
                                             }).ToList();

            if (returnData != null)
            {
                returnList.RiskIcons.AddRange(returnData);
            }

            return returnList;
        }

        #endregion

        #region SICCode

        /// <summary>
        /// Create a SIC code list messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <returns>A complete list of all SICCodes in the datacontext</returns>
        public static Zalronia_SICCodeList CreateSICCodeListMessage(ZalroniaDataContext dc)
        {
            // The default overload sends every SIC code with Deleted set to false.
            return CreateSICCodeListMessage(null, dc, false);
        }

        /// <summary>
        /// Create a SIC code list messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <param name="specificSICCodeId">The Id of the SIC code to specifically update. This will be all if null</param>
        /// <param name="deleted">The deleted flag given to every SIC code in the list</param>
        /// <returns>A complete list of all SICCodes in the datacontext that match the specificSICCodeId or all if specificSICCodeId is null</returns>
        public static Zalronia_SICCodeList CreateSICCodeListMessage(int? specificSICCodeId, ZalroniaDataContext dc, bool deleted)
        {
            Zalronia_SICCodeList returnList = new Zalronia_SICCodeList();

            // Deleted is taken from the parameter, not from the row. Every SIC code in one message
            // shares the same flag, so deleted=true marks the whole batch as deleted.
            List<SICCodeData> returnData = (from s in dc.SicCodes
                                            where (specificSICCodeId.HasValue ? s.Id == specificSICCodeId : true)
                                            select new SICCodeData()
                                            {
                                                SICCodeId = s.Id,
                                                Deleted = deleted,
                                                Code = s.Code,
                                                Description = s.Description
                                            }).ToList();




            if (returnData != null)
            {
                returnList.SICCodes.AddRange(returnData);
            }

            return returnList;
        }

        #endregion

        #region StockControl

        /// <summary>
        /// Create a stock control messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <returns>A complete list of all stock items in the datacontext</returns>
        public static Zalronia_StockControlList CreateStockControlListMessage(ZalroniaDataContext dc)
        {
            // An empty list is passed on purpose: the list overload treats an empty list as "all
            // stock items".
            return CreateStockControlListMessage(new List<int>(), dc);
        }

        /// <summary>
        /// Create a stock control messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <param name="specificStockItemId">The Id of the stock item to specifically update. This will be all if null</param>
        /// <returns>A complete list of all stock items in the datacontext that match the specificStockItemId or all if specificStockItemId is null</returns>
        public static Zalronia_StockControlList CreateStockControlListMessage(int? specificStockItemId, ZalroniaDataContext dc)
        {
            // A null id becomes an empty list, which the list overload treats as "all stock
            // items". A value becomes a one-element list.
            List<int> specificStockItemIds = new List<int>();

            if (specificStockItemId.HasValue)
            {
                specificStockItemIds.Add(specificStockItemId.Value);
            }

            return CreateStockControlListMessage(specificStockItemIds, dc);
        }

        /// <summary>
        /// Create a stock control messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <param name="specificStockItemIds">The Ids of the stock records to specifically update. This will be all if empty.</param>
        /// <returns>A complete list of all stock items in the datacontext that match the specificStockItemIds or all if specificStockItemIds is empty</returns>
        public static Zalronia_StockControlList CreateStockControlListMessage(List<int> specificStockItemIds, ZalroniaDataContext dc)
        {
            Zalronia_StockControlList returnList = new Zalronia_StockControlList();

            var stockItemQuery = from a in dc.StockItems select a;

            // An empty id list means no filter, so every stock item is sent. The list must not be
            // null, because Count would throw.
            if (specificStockItemIds.Count > 0)
            {
                // Contains is translated to a SQL IN list with one parameter per id. SQL Server
                // accepts at most 2100 parameters per command, so a very large id list makes the
                // query fail.
                stockItemQuery = stockItemQuery.Where(s => specificStockItemIds.Contains(s.Id));
            }

            // Product and unit-of-sale codes and descriptions fall back to "" when the related row
            // is missing. Rows marked deleted are included and keep their own Deleted flag.
            var returnData = (from s in stockItemQuery
                              select new StockItemData()
                              {
                                  StockItemId = s.Id,

                                  BayId = s.BayId,
                                  LocationId = s.LocationId,

                                  ProductId = s.ProductId,
                                  ProductCode = s.Product != null ? s.Product.Code : "",
                                  ProductDescription = s.Product != null ? s.Product.Description : "",

                                  UnitOfSaleId = s.UnitId,
                                  UnitOfSaleCode = s.UnitOfSale != null ? s.UnitOfSale.Code : "",
                                  UnitOfSaleDescription = s.UnitOfSale != null ? s.UnitOfSale.Description : "",

                                  Quantity = s.Value,

                                  Deleted = s.Deleted,
                              }).ToList();


            if (returnData != null)
            {
                returnList.StockItems.AddRange(returnData);
            }

            return returnList;
        }

        #endregion StockControl

        #region Supplier

        /// <summary>
        /// Create a supplier list messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <returns>A complete list of all Suppliers in the datacontext</returns>
        public static Zalronia_SupplierList CreateSupplierListMessage(ZalroniaDataContext dc)
        {
            // A null id means no filter, so this returns every supplier.
            return CreateSupplierListMessage(null, dc);
        }

        /// <summary>
        /// Create a supplier list messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <param name="specificSupplierId">The Id of the supplier to specifically update. This will be all if null</param>
        /// <returns>A complete list of all Suppliers in the datacontext that match the specificSupplierId or all if specificSupplierId is null</returns>
        public static Zalronia_SupplierList CreateSupplierListMessage(int? specificSupplierId, ZalroniaDataContext dc)
        {
            Zalronia_SupplierList returnList = new Zalronia_SupplierList();

            // A null id selects every supplier, including those marked deleted.
            List<SupplierData> returnData = (from s in dc.Suppliers
                                             where (specificSupplierId.HasValue ? s.Id == specificSupplierId : true)
                                             select new SupplierData()
                                             {
                                                 SupplierId = s.Id,
                                                 Deleted = s.Deleted,
                                                 Code = s.Code,
                                                 Name = s.Name,
                                                 ShortName = s.ShortName,
                                                 Address1 = s.Address1,
                                                 Address2 = s.Address2,
                                                 Address3 = s.Address3,
                                                 Town = s.Town,
                                                 County = s.County,
                                                 Postcode = s.Postcode,
                                                 WasteCarriersId = s.WasteCarriersId,
                                                 Haulier = s.Haulier
                                             }).ToList();

            if (returnData != null)
            {
                returnList.Suppliers.AddRange(returnData);
            }

            return returnList;
        }

        #endregion

        #region Unit of Sale

        /// <summary>
        /// Create a unit of sale list messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <returns>A complete list of all Units Of Sale in the datacontext</returns>
        public static Zalronia_UnitOfSaleList CreateUnitOfSaleListMessage(ZalroniaDataContext dc)
        {
            return CreateUnitOfSaleListMessage(null, dc);
        }

        /// <summary>
        /// Create a unit of sale list messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <param name="specificUnitOfSaleId">The Id of the unit of sale to specifically update. This will be all if null</param>
        /// <returns>A complete list of all Units of Sale in the datacontext that match the specificUnitOfSaleId or all if specificUnitOfSaleId is null</returns>
        public static Zalronia_UnitOfSaleList CreateUnitOfSaleListMessage(int? specificUnitOfSaleId, ZalroniaDataContext dc)
        {
            Zalronia_UnitOfSaleList returnList = new Zalronia_UnitOfSaleList();

            // A null id selects every unit of sale, including those marked deleted.
            List<UnitOfSaleData> returnData = (from u in dc.UnitOfSales
                                               where (specificUnitOfSaleId.HasValue ? u.Id == specificUnitOfSaleId : true)
                                               select new UnitOfSaleData()
                                               {
                                                   UnitOfSaleId = u.Id,
                                                   Deleted = u.Deleted,
                                                   Code = u.Code,
                                                   Description = u.Description
                                               }).ToList();
            if (returnData != null)
            {
                returnList.UnitsOfSale.AddRange(returnData);
            }

            return returnList;
        }

        #endregion

        #region Vehicle

        /// <summary>
        /// Create an vehicle messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <returns>A complete list of all mobile vehicles in the datacontext</returns>
        public static Zalronia_VehicleList CreateVehicleListMessage(ZalroniaDataContext dc)
        {
            return CreateVehicleListMessage(null, dc);
        }

        /// <summary>
        /// Create a vehicle messages containing 
        /// </summary>
        /// <param name="dc">ZalroniaDataContext used to load the data</param>
        /// <param name="specificVehicleId">The Id of the vehicle to specifically update. This will be all if null</param>
        /// <returns>A complete list of all mobile vehicles in the datacontext that match the specificVehicleId or all if specificVehicleId is null</returns>
        public static Zalronia_VehicleList CreateVehicleListMessage(int? specificVehicleId, ZalroniaDataContext dc)
        {
            // Passes false for IsMobileOnly and forwards the optional id.
            return CreateVehicleListMessage(specificVehicleId, false, dc);
        }

        /// <summary>
        /// Passes a null id, so all mobile vehicles are considered.
        /// </summary>
        public static Zalronia_VehicleList CreateVehicleListMessage(bool IsMobileOnly, ZalroniaDataContext dc)
        {
            return CreateVehicleListMessage(null, IsMobileOnly, dc);
        }

        /// <summary>
        /// Returns the sign-off text of the vehicle's type, or null when the vehicle has no type or
        /// the type is marked deleted. The vehicle itself must not be null.
        /// </summary>
        public static string GetVehicleTypeSignoffText(Vehicle v)
        {
            if (v.VehicleType != null && v.VehicleType.Deleted == false)
            {
                return v.VehicleType.SignOffText;
            }
            return null;
        }

        /// <summary>
        /// Builds the vehicle list. A null specificVehicleId means all mobile vehicles. Rows marked
        /// deleted are still sent, with their Deleted flag set.
        /// </summary>
        public static Zalronia_VehicleList CreateVehicleListMessage(int? specificVehicleId, bool IsMobileOnly, ZalroniaDataContext dc)
        {
            Zalronia_VehicleList returnList = new Zalronia_VehicleList();

            // Only vehicles with IsMobile set to true are ever included, whatever the other
            // arguments are. A specific id that points at a non-mobile vehicle therefore gives an
            // empty list.
            List<VehicleData> returnData = (from v in dc.Vehicles
                                            where (specificVehicleId.HasValue ? v.Id == specificVehicleId : true) && v.IsMobile == true
                                            select new VehicleData()
                                            {
                                                // Spaces are stripped from the registration, so
                                                // "AB12 CDE" is sent as "AB12CDE". Only the space
                                                // character is removed, not tabs or other
                                                // whitespace. ActivityCode is trimmed, or null when
                                                // the vehicle has none. External is the inverse of
                                                // Internal.
                                                VehicleId = v.Id,
                                                Guid = v.Guid,
                                                Deleted = v.Deleted,
                                                Registration = v.Registration.Replace(" ", ""), // Always use registration without spaces to ensure
                                                Description = v.Description,
                                                OnStop = v.OnStop,
                                                OnboardWeighing = v.OnboardWeighing,
                                                IsMobile = v.IsMobile,
                                                VehicleTypeSignOffText = GetVehicleTypeSignoffText(v),
                                                ActivityCode = v.ActivityCode != null ? v.ActivityCode.Code.Trim() : null,
                                                External = !v.Internal
                                            }).ToList();

            if (returnData != null)
            {
                returnList.Vehicles.AddRange(returnData);
            }

            return returnList;
        }

        #endregion

        #region Setting

        /// <summary>
        /// Builds the settings list for devices. The client code entry is always present.
        /// Everything else is added only when LoadSetting for "WS5LiveIsInitialised" returns
        /// something other than an empty string, so before that point the list holds a single
        /// entry.
        /// </summary>
        public static Zalronia_SettingList CreateSettingListMessage(ZalroniaDataContext dc)
        {
            Zalronia_SettingList returnList = new Zalronia_SettingList();

            // send client code as this tells which type of system we are
            string clientCode = SettingsHelper.LoadSetting("systemtype", dc);
            // The client code is always sent, even before initialisation. It is read from the
            // "systemtype" setting but sent under the key "clientcode".
            returnList.SettingList.Add(new Zalronia_Setting("lookuptableslavemaster", "clientcode", clientCode, false));

            // only load other settings if ws5l has been initialised
            if (SettingsHelper.LoadSetting("WS5LiveIsInitialised", dc) != "")
            {
                // Every row in MobileSettings is sent as it is, with no filtering. The named
                // settings below are then appended. Keys are not de-duplicated, so a
                // MobileSettings key that matches one of those names appears twice.
                List<MobileSetting> returnData = (from mobileSetting in dc.MobileSettings select mobileSetting).ToList();

                foreach (MobileSetting setting in returnData)
                {
                    returnList.SettingList.Add(new Zalronia_Setting(setting.Key, setting.Value));
                }

                // include these settings as well
                returnList.SettingList.Add(new Zalronia_Setting("companyname", SettingsHelper.LoadSetting("companyname", dc)));
                // Each company setting is sent under the same key it is stored under. The value is
                // whatever LoadSetting returns for that key.
                returnList.SettingList.Add(new Zalronia_Setting("companyaddress1", SettingsHelper.LoadSetting("companyaddress1", dc)));
                returnList.SettingList.Add(new Zalronia_Setting("companyaddress2", SettingsHelper.LoadSetting("companyaddress2", dc)));
                returnList.SettingList.Add(new Zalronia_Setting("companyaddress3", SettingsHelper.LoadSetting("companyaddress3", dc)));
                returnList.SettingList.Add(new Zalronia_Setting("companytown", SettingsHelper.LoadSetting("companytown", dc)));
                returnList.SettingList.Add(new Zalronia_Setting("companypostcode", SettingsHelper.LoadSetting("companypostcode", dc)));
                returnList.SettingList.Add(new Zalronia_Setting("companyphone", SettingsHelper.LoadSetting("companyphone", dc)));
                returnList.SettingList.Add(new Zalronia_Setting("companywebsite", SettingsHelper.LoadSetting("companywebsite", dc)));
                returnList.SettingList.Add(new Zalronia_Setting("companywastecarrierno", SettingsHelper.LoadSetting("companywastecarrierno", dc)));
                // This value is read from "MobilePinRestrictLogoutWithWorkInProgress" but sent
                // under a name without the "Mobile" prefix. It falls back to "true" when the
                // setting is not stored.
                returnList.SettingList.Add(new Zalronia_Setting("PinRestrictLogoutWithWorkInProgress", SettingsHelper.LoadSettingWithDefault("MobilePinRestrictLogoutWithWorkInProgress", "true", dc)));
                returnList.SettingList.Add(new Zalronia_Setting("CustomerSignaturePadText", SettingsHelper.LoadSetting("CustomerSignaturePadText", dc)));
                returnList.SettingList.Add(new Zalronia_Setting("AdjustWasteTypeOnWasteAnalysis", SettingsHelper.LoadSetting("AdjustWasteTypeOnWasteAnalysis", dc)));
                returnList.SettingList.Add(new Zalronia_Setting("WasteAnalysisCaptureOnAndOffSiteTime", SettingsHelper.LoadSetting("WasteAnalysisCaptureOnAndOffSiteTime", dc)));
                returnList.SettingList.Add(new Zalronia_Setting("PreventUnexpectedMultipleComponentsOnWasteAnalysis", SettingsHelper.LoadSetting("PreventUnexpectedMultipleComponentsOnWasteAnalysis", dc)));
                returnList.SettingList.Add(new Zalronia_Setting("EnforceWorkOrder", SettingsHelper.LoadSetting("EnforceWorkOrder", dc)));
            }

            return returnList;
        }

        /// <summary>
        /// Create an Setting list messages containing 
        /// </summary>
        /// <param name="SettingList">A collection of settings to add to the list</param>
        /// <returns>A list holding a message setting for each of the given settings</returns>
        public static Zalronia_SettingList CreateSettingListMessage(List<Setting> SettingList)
        {
            // One message setting is made for each given setting, in the order given. The list
            // must not be null.
            Zalronia_SettingList returnList = new Zalronia_SettingList();
            foreach (Setting setting in SettingList)
            {
                returnList.SettingList.Add(CreateSetting(setting));
            }
            return returnList;
        }

        // internal processing routines

        /// <summary>
        /// Create a setting object from the Setting parameter (used for HHSettings)
        /// </summary>
        /// <param name="ASetting">Data to convert to a Setting</param>
        /// <returns>Creates a vagueley compatible (to ws3x) Setting</returns>
        private static Zalronia_Setting CreateSetting(Setting ASetting)
        {
            // Every item made here has the name "Setting" and Deleted set to false. Only Key and
            // Value come from the source setting.
            Zalronia_Setting item = new Zalronia_Setting();
            item.Deleted = false; // do not delete yet.
            item.Name = "Setting";
            item.Value = ASetting.Value;
            item.Key = ASetting.Key;
            return item;
        }
        #endregion
    }
}
