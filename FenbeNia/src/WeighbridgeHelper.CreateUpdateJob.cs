/*
 * Creates a new weighbridge job or updates an existing one from form values, then saves it and
 * returns its Id. An existing job is loaded by Id; if it is invoiced, the method returns at once.
 * A new job is linked to a skip, material/hub or RMC job and copies vehicle, driver, ticket
 * number, outlet, account and address from it. If that job already has a non-deleted weighbridge
 * job, the method returns null instead. Stray and repair jobs build their account and address from
 * the typed values. Shared fields are then overwritten, batch ticket numbers handled, vehicle,
 * driver, haulier and outlet resolved, changes submitted and logged, and back-links written to
 * material and RMC jobs. FillCarrierReg fills a carrier registration text box from vehicle,
 * haulier or account lookups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Zalronia.Core;
using Zalronia.DataBase;
using Weighbridge = FenbeNia.Modules.Weighbridge;
using FenbeNia.Finance;
using FenbeNia.Finance.CreditControl;
using System.Data.SqlClient;
using FenbeNia.Lookups;
using System.Data;
using FenbeNia.Messaging;
using Zalronia.Core.Modules.Weighbridge;

namespace FenbeNia
{
    public partial class WeighbridgeHelper
    {
        #region Create Update Job
        /// <summary>
        /// Everything runs against the single dc passed in. This method's own SubmitChanges is
        /// called only after all job fields are set, and back-links to linked jobs need a second
        /// save. Returns null only from the duplicate-link checks on a new skip, material/hub or
        /// RMC job; otherwise it returns the job Id.
        /// </summary>
        public static long? CreateUpdateJob(long? weighBridgeJobId, long? jobId, OperationJobType type, JobStatusType status,
            string onSite, string offSite, string overrideDate, string reg, string driver, string haulier, string outlet, string accountNo,
            string addCode, string addName, string add1, string add2, string add3, string add4,
            string county, string postcode, string zone, string area, string consignmentNoteNumber,
            string carrierReg, string haulerRef, string contactName, string contactTel, string contactEmail, byte[] signOperator, byte[] signDriver,
            string customerOrderRef, bool ttbc, bool pcv, string notes, string notesPrivate, string batchTicketNo, string paymentOutType,
            DateTime? overrideDateTime, long? templateId, bool isNonFerrous, string ref1, string ref2, string ref3, string ref4, string ref5,
            string wasteInConfirmedItems, long? overrideTicketNo, int? sicCodeId, string user, string driverSignatureName, string operatorSignatureName, WeighbridgeJobType jobType, Direction direction,
            Messaging.LoadingListSendCommandData MaybeSendingALoadingList, ZalroniaDataContext dc)
        {
            //Loading List integration
            bool SendingALoadingList;
            // The loading list is handled only when both the mobile messenger and loading list
            // settings are on. Otherwise the command object is set to null, so no later step can
            // use it.
            if (ServiceSettingsHelper.GetSettingsInstance(false, dc).EnableMobileMessengerServerMessages
                && ServiceSettingsHelper.GetSettingsInstance(false, dc).MobileEnableLoadingList)
            {
                // True when an object was supplied and its SendTheCommand is null or false. For
                // example, SendTheCommand null gives true, while SendTheCommand true gives false
                // and the object is never given the job.
                SendingALoadingList = MaybeSendingALoadingList != null
                                      && !(MaybeSendingALoadingList.SendTheCommand ?? false);
            }
            else
            {
                SendingALoadingList = false;
                MaybeSendingALoadingList = null;
            }

            WeighbridgeJob wbj;

            if (weighBridgeJobId.HasValue)
            {
                // FirstOrDefault returns null when no non-deleted job has this Id. The lines below
                // use wbj directly, so the Id must refer to an existing, non-deleted job.
                wbj = dc.WeighbridgeJobs.FirstOrDefault(a => a.Id == weighBridgeJobId && a.Deleted == false);

                if (SendingALoadingList) { 
                    // The job is attached here, before the invoiced check, so the command object
                    // holds it even when the method returns early below.
                    MaybeSendingALoadingList.wbj = wbj; 
                }

                // An account is filled in only when the job has none and an account number was
                // typed; an existing account link is never replaced in this step.
                if (wbj.AccountId == null && !string.IsNullOrEmpty(accountNo))
                {
                    // If no account Id comes back, the job's account and cash-sale flag are left
                    // as they were.
                    int? accId = AccountHelper.GetOrCreateAccountIdFromAccountNo(accountNo, accountNo, addName, true, null, user, dc);
                    if (accId != null)
                    {
                        wbj.AccountId = accId;
                        wbj.CashSale = AccountHelper.GetAccountCashSales(accountNo, dc);
                    }
                    // Links the job's existing address to the account just found or created.
                    if (wbj.AccountId != null && wbj.AddressId != null)
                    {
                        AccountAddressHelper.AddAddressToAccount(wbj.AddressId.Value, wbj.AccountId.Value, true, user, dc);
                    }
                }

                // EX7-977
                if (wbj.Status == (int)JobStatusType.Invoiced)
                    return wbj.Id;

                // Reached only for jobs that are not invoiced. Time on site is set only when
                // blank, so a recorded arrival time is kept; it is stored as a string in the
                // current culture's date format.
                if (string.IsNullOrEmpty(wbj.TimeOnSite))
                {
                    wbj.TimeOnSite = System.DateTime.Now.ToString();
                }
            }
            else
            {
                // For a new job, Date is the override date if one is given, otherwise now.
                // InsertOnSubmit queues the job, and it is written by the SubmitChanges further
                // down.
                wbj = new WeighbridgeJob
                {
                    Created = DateTime.Now,
                    CreatedBy = user,
                    Type = (int)type,
                    Date = overrideDateTime.HasValue ? overrideDateTime.Value : System.DateTime.Now,
                    WeighbridgeTemplateId = templateId,
                    WeighbridgeJobType = (int)jobType
                };

                dc.WeighbridgeJobs.InsertOnSubmit(wbj);

                if (templateId != null)
                {
                    // Template usage is recorded only when a new job is created from a template.
                    Weighbridge.WeighbridgeTemplateHelper.LogLastUsed(templateId.Value, dc);
                }

                // New jobs take time on site straight from onSite, even when it is empty.
                wbj.TimeOnSite = onSite;

                // The job type chooses which linked job supplies data. Types with no case here get
                // only the shared fields set below.
                switch (type)
                {
                    case OperationJobType.Skip:

                        //if this skip job has an accompanying weighbridgejob, quit
                        if (dc.WeighbridgeJobs.Where(a => a.SkipJobId == jobId && a.Deleted == false).Any())
                            return null;

                        // The link Id is stored even if no matching skip job is found; in that
                        // case the other fields come only from the parameters.
                        wbj.SkipJobId = jobId;

                        SkipJob skipJob = dc.SkipJobs.Where(a => a.Deleted == false && a.Id == jobId).FirstOrDefault();

                        // fill other fields - if we have them
                        if (skipJob != null)
                        {
                            // if the skipjob is on a vehicleschdule, get the vehicle id from skip schedule
                            if (skipJob.VehicleSchedule != null)
                            {
                                // A scheduled skip job takes its vehicle from the schedule rather
                                // than from the typed registration.
                                wbj.VehicleId = skipJob.VehicleSchedule.VehicleId;
                            }
                            else
                            {
                                // With no schedule, the typed registration is looked up. An
                                // unmatched registration leaves VehicleId unset here, and the
                                // shared vehicle step further down handles it.
                                int? vehicleId = VehicleHelper.GetVehicleIdFromCode(reg, dc);

                                if (vehicleId != null)
                                {
                                    wbj.VehicleId = vehicleId;
                                }

                            }

                            // Nested conditional: the scheduled vehicle's default driver, or null
                            // when there is no schedule or the schedule has no vehicle. It is set
                            // in both vehicle branches above.
                            wbj.DriverId = skipJob.VehicleScheduleId != null ? skipJob.VehicleSchedule.VehicleId != null ? skipJob.VehicleSchedule.Vehicle.DefaultDriverId : null : null;
                            // Skip jobs always take a fresh system ticket number.
                            wbj.TicketNo = SettingsHelper.GetNextSystemTicketNo(dc);
                            // Location follows the tipping outlet and is null when the skip job
                            // has none.
                            wbj.LocationId = skipJob.TippOutletId == null ? null : skipJob.Outlet.LocationId;
                            wbj.OutletId = skipJob.TippOutletId;

                            // Account, address and cash-sale flag are copied from the skip order.
                            wbj.AddressId = skipJob.SkipOrder.AddressId;
                            wbj.AccountId = skipJob.SkipOrder.AccountId;
                            wbj.CashSale = skipJob.SkipOrder.CashSale;
                        }

                        break;
                    // Material and hub jobs share the same linking and copying logic.
                    case OperationJobType.Material:
                    case OperationJobType.Hub:

                        //if this material job has an accompanying weighbridgejob, quit
                        if (dc.WeighbridgeJobs.Where(a => a.MaterialJobId == jobId && a.Deleted == false).Any())
                            return null;

                        wbj.MaterialJobId = jobId;

                        MaterialJob matJob = dc.MaterialJobs.Where(a => a.Deleted == false && a.Id == jobId).FirstOrDefault();

                        // fill other fields - if we have them
                        if (matJob != null)
                        {
                            // The lab-test flag is copied from the material job, and the
                            // notification email below is sent only while creating the weighbridge
                            // job.
                            wbj.ToBeLabTested = matJob.ToBeLabTested;

                            if (matJob.ToBeLabTested)
                            {
                                //this amount has been set to be Lab Tested
                                //notify the "Lab Amounts" group
                                bool sendEmail = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("sendweighbridgetobetestedemail", dc), false);
                                string addresses = SettingsHelper.LoadSetting("wbtobetestedto", dc);

                                // The email goes out only when the send setting casts to true and
                                // the recipient setting is non-empty; subject and body also come
                                // from settings.
                                if (sendEmail && !string.IsNullOrEmpty(addresses))
                                {
                                    MailHelper.EmailParameters eParams = new MailHelper.EmailParameters
                                    {
                                        Type = EmailType.ToBeTested,
                                        User = user,
                                        ToAddressString = addresses,
                                        LogMailSend = true,
                                        MailMessage = new MailMessage
                                        {
                                            Subject = SettingsHelper.LoadSetting("wbtobetestedsubject", dc),
                                            Body = SettingsHelper.LoadSetting("wbtobetestedbody", dc)
                                        }
                                    };

                                    // The message is sent under the company code of the material
                                    // job.
                                    MailHelper.SendMail(eParams, MaterialJobHelper.GetCompanyCodeForJob(matJob,dc), dc);
                                }
                            }

                            if (matJob.VehicleSchedule != null)
                            {

                                // A scheduled job takes its vehicle and that vehicle's default
                                // driver from the schedule.
                                wbj.VehicleId = matJob.VehicleSchedule.VehicleId;
                                wbj.DriverId = matJob.VehicleSchedule.VehicleId != null ? matJob.VehicleSchedule.Vehicle.DefaultDriverId : null;
                            }
                            else
                            {

                                // With no schedule, an unmatched registration is kept as uppercase
                                // text in VehicleOverride, along with the typed carrier
                                // registration.
                                int? vehicleId = VehicleHelper.GetVehicleIdFromCode(reg, dc);

                                if (vehicleId != null)
                                {
                                    wbj.VehicleId = vehicleId;
                                }
                                else
                                {
                                    wbj.VehicleOverride = !string.IsNullOrEmpty(reg) ? reg.ToUpper() : "";
                                    wbj.WasteCarrierRegNo = carrierReg;
                                }

                                // The driver is matched by name, excluding deleted drivers; an
                                // unmatched name is stored as free text in DriverOverride.
                                int? driverId = DriverHelper.GetDriverIdFromNameExclDel(driver, dc);

                                if (driverId != null)
                                {
                                    wbj.DriverId = driverId;
                                }
                                else
                                {
                                    wbj.DriverOverride = driver;
                                }
                            }

                            // The original ticket number is preferred when present. For example,
                            // OriginalTicketNo empty and TicketNo "1234" gives "1234".
                            string trt = !string.IsNullOrEmpty(matJob.OriginalTicketNo) ? matJob.OriginalTicketNo : matJob.TicketNo;

                            // Waste-in and recycling-in outlets get a new system ticket number
                            // unless their keep-material-number setting is on. All other outlets
                            // reuse the material job's number, converted with ToNullInt64.
                            if (OutletHelper.IsOutletWasteIn(outlet, dc))
                            {
                                if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wboutletwasteinkeepmaterialno", dc), false))
                                {
                                    wbj.TicketNo = trt.ToNullInt64();
                                }
                                else
                                {
                                    wbj.TicketNo = SettingsHelper.GetNextSystemTicketNo(dc);
                                }
                            }
                            else if (OutletHelper.IsRecyclingWasteIn(outlet, dc))
                            {
                                if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbrecyclinginkeepmaterialno", dc), false))
                                {
                                    wbj.TicketNo = trt.ToNullInt64();
                                }
                                else
                                {
                                    wbj.TicketNo = SettingsHelper.GetNextSystemTicketNo(dc);
                                }

                            }
                            else
                            {
                                wbj.TicketNo = trt.ToNullInt64();
                            }

                            // Location is null when the material job has no outlet.
                            wbj.LocationId = matJob.Outlet == null ? null : matJob.Outlet.LocationId;
                            wbj.OutletId = matJob.OutletId;

                            // Account, address and cash-sale flag are copied from the material
                            // order.
                            wbj.AddressId = matJob.MaterialOrder.AddressId;
                            wbj.AccountId = matJob.MaterialOrder.AccountId;
                            wbj.CashSale = matJob.MaterialOrder.CashSale;
                        }

                        break;
                    // Stray and repair jobs link to no other job; haulier, ticket, outlet, account
                    // and address come from the parameters.
                    case OperationJobType.StrayOut:
                    case OperationJobType.StrayIn:
                    case OperationJobType.Repair:

                        wbj.HualierId = SupplierHelper.GetHaulierIdFromCode(haulier, dc);
                        // A supplied override ticket number takes priority; otherwise the next
                        // system ticket number is used.
                        wbj.TicketNo = overrideTicketNo.HasValue ? overrideTicketNo : SettingsHelper.GetNextSystemTicketNo(dc);

                        // An unknown outlet code leaves the location and outlet unset here.
                        Outlet outletOther = OutletHelper.GetOutletFromCode(outlet, dc);

                        if (outletOther != null)
                        {
                            wbj.LocationId = outletOther.LocationId;
                            wbj.OutletId = outletOther.Id;
                        }

                        // check account / address - if they don't exist create them

                        if (!string.IsNullOrEmpty(accountNo))
                        {
                            // A typed account number is resolved to an account, which is created
                            // if needed. The cash-sale flag is read from that account.
                            int? accId = AccountHelper.GetOrCreateAccountIdFromAccountNo(accountNo, accountNo, addName, true, null, user, dc);
                            if (accId != null)
                            {
                                wbj.AccountId = accId;
                                wbj.CashSale = AccountHelper.GetAccountCashSales(accountNo, dc);
                            }
                        }
                        else
                        {
                            // With no account number typed, a new address is created when the
                            // address code is blank or the job has no address yet. Its cash-sale
                            // flag comes from the setting accountcodeautoiscash.
                            if (string.IsNullOrEmpty(addCode) || wbj.AddressId == null)
                            {
                                // something missing, get the "other account" - and create an address for it

                                int? addId = null;
                                
                                // Passing a null address Id creates a new address, numbered with
                                // the next address number and given the default sales rep setting.
                                Address otherAddress = AddressHelper.CreateUpdateAddress(addId, addName, SettingsHelper.GetNextAddressNo(dc).ToString(),
                                    add1, add2, add3, add4, county, postcode, zone, area, SettingsHelper.LoadSetting("skipdefaultsalesrep", dc), "", "", user, dc);

                                wbj.CashSale = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("accountcodeautoiscash", dc), false);

                                wbj.AddressId = otherAddress.Id;
                                // The account comes from the same lookup called with the blank
                                // account number; the new address is linked only when that returns
                                // an Id.
                                wbj.AccountId = AccountHelper.GetOrCreateAccountIdFromAccountNo(accountNo, accountNo, addName, true, null, user, dc); ;

                                if (wbj.AccountId != null)
                                {
                                    AccountAddressHelper.AddAddressToAccount(otherAddress.Id, wbj.AccountId.Value, true, user, dc);
                                }

                                // A contact is created only when at least one of name, email or
                                // telephone was given.
                                if (!string.IsNullOrEmpty(contactName) || !string.IsNullOrEmpty(contactEmail) || !string.IsNullOrEmpty(contactTel))
                                {
                                    // create a contact for this address                       
                                    ContactHelper.CreateUpdateContact(wbj.AccountId, wbj.AddressId, "", "", contactName, contactTel, "", contactEmail, null, user, dc);
                                }
                            }
                        }

                        // An entered address code replaces whatever address Id the steps above
                        // set.
                        if (!string.IsNullOrEmpty(addCode))
                        {
                            wbj.AddressId = AddressHelper.GetAddressIdFromAddressNo(addCode, dc);
                        }
                        else if (!string.IsNullOrEmpty(accountNo) && string.IsNullOrEmpty(addCode))
                        {
                            //account is entered but address is blank -- create it
                            Address otherAddressA = null;

                            // An account was typed but no address code: a new address is created,
                            // owned by the account when one was resolved and also linked to it.
                            if (wbj.AccountId != null)
                            {
                                otherAddressA = AddressHelper.CreateUpdateAddress(null, wbj.AccountId, addName, SettingsHelper.GetNextAddressNo(dc).ToString(),
                                    add1, add2, add3, add4, county, postcode, zone, area, SettingsHelper.LoadSetting("skipdefaultsalesrep", dc), "", "", user, dc);
                                AccountAddressHelper.AddAddressToAccount(otherAddressA.Id, wbj.AccountId.Value, true, user, dc);

                            }
                            else
                            {
                                otherAddressA = AddressHelper.CreateUpdateAddress(null, addName, SettingsHelper.GetNextAddressNo(dc).ToString(),
                                    add1, add2, add3, add4, county, postcode, zone, area, SettingsHelper.LoadSetting("skipdefaultsalesrep", dc), "", "", user, dc);
                            }

                            // The Address entity is set directly, so the link is saved with the
                            // job on submit.
                            wbj.Address = otherAddressA;
                        }
                        break;

                    case OperationJobType.Rmc:

                        //if this rmc job has an accompanying weighbridgejob, quit
                        if (dc.WeighbridgeJobs.Where(a => a.RMCJobId == jobId && a.Deleted == false).Any())
                            return null;

                        // The RMC link is stored even when no matching RMC job is found.
                        wbj.RMCJobId = jobId;

                        RMCJob rmcJob = dc.RMCJobs.Where(a => a.Deleted == false && a.Id == jobId).FirstOrDefault();

                        // fill other fields - if we have them
                        if (rmcJob != null)
                        {
                            if (rmcJob.VehicleSchedule != null)
                            {
                                // Vehicle and driver are resolved in the same way as for material
                                // jobs: from the schedule first, then from the typed registration
                                // and driver name.
                                wbj.VehicleId = rmcJob.VehicleSchedule.VehicleId;
                                wbj.DriverId = rmcJob.VehicleSchedule.VehicleId != null ? rmcJob.VehicleSchedule.Vehicle.DefaultDriverId : null;
                            }
                            else
                            {
                                int? vehicleId = VehicleHelper.GetVehicleIdFromCode(reg, dc);

                                if (vehicleId != null)
                                {
                                    wbj.VehicleId = vehicleId;
                                }
                                else
                                {
                                    wbj.VehicleOverride = !string.IsNullOrEmpty(reg) ? reg.ToUpper() : "";
                                    wbj.WasteCarrierRegNo = carrierReg;
                                }

                                int? driverId = DriverHelper.GetDriverIdFromNameExclDel(driver, dc);

                                if (driverId != null)
                                {
                                    wbj.DriverId = driverId;
                                }
                                else
                                {
                                    wbj.DriverOverride = driver;
                                }
                            }

                            // RMC jobs always reuse the RMC job's ticket number, converted with
                            // Convert.ToInt64.
                            wbj.TicketNo = Convert.ToInt64(rmcJob.TicketNo);
                            wbj.LocationId = rmcJob.Outlet == null ? null : rmcJob.Outlet.LocationId;
                            wbj.OutletId = rmcJob.OutletId;

                            // Account, address and cash-sale flag are copied from the RMC order.
                            wbj.AddressId = rmcJob.RMCOrder.AddressId;
                            wbj.AccountId = rmcJob.RMCOrder.AccountId;
                            wbj.CashSale = rmcJob.RMCOrder.CashSale;
                        }

                        break;

                }

            }

            // The driver name is cut to 50 characters before the shared driver steps below. For
            // example, a 60-character name keeps its first 50.
            if (!string.IsNullOrEmpty(driver))
            {
                if (driver.Length > 50)
                {
                    driver = driver.Substring(0,50);
                }
            }

            // Direction is set on every call, for both new and existing jobs.
            wbj.Direction = (int)direction;

            bool includeBatchTicketNoWithInsert = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbassignoutletbatchticketnosave", dc), false);
            bool allowOverrideBatchTicketNoSave = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbbatchtickenoallowoverridesave", dc), false);

            // Batch ticket numbers apply when the job is non-ferrous, or the insert setting is on
            // and the outlet uses batch numbers, or the override setting is on.
            if (isNonFerrous || (includeBatchTicketNoWithInsert && OutletHelper.IsOutletUsingBatchTicketNos(outlet, dc)) || allowOverrideBatchTicketNoSave)
            {
                // When neither a batch number was supplied nor one is stored, the outlet's next
                // batch number is assigned and logged.
                if (string.IsNullOrEmpty(batchTicketNo) && string.IsNullOrEmpty(wbj.BatchTicketNo))
                {
                    wbj.BatchTicketNo = OutletHelper.GetNextBatchTicketNo(outlet, user, dc).ToString();
                    LogHelper.Log(LogAction.Add, "Outlet: " + outlet + ", BatchTicketNo: " + wbj.BatchTicketNo, null, null, wbj.Id.ToString(), LogType.Weighbridge, dc);
                }
                else
                {
                    // A supplied number that differs from the stored one is logged as old and new,
                    // pushed to the outlet's counter and stored. It must parse as an int for
                    // Convert.ToInt32. An equal number changes nothing.
                    if (!string.IsNullOrEmpty(batchTicketNo))
                    {
                        if (wbj.BatchTicketNo != batchTicketNo)
                        {
                            LogHelper.Log(LogAction.Update, "Old: " + wbj.BatchTicketNo + " New: " + batchTicketNo, null, null, wbj.Id.ToString(), LogType.Weighbridge, dc);

                            OutletHelper.UpdateBatchTicketNo(outlet, Convert.ToInt32(batchTicketNo), user, dc);
                            wbj.BatchTicketNo = batchTicketNo;
                        }
                    }
                }

            }

            // A blank haulier ref becomes the ticket number when the setting is on. A null ticket
            // number gives an empty string, since a nullable's ToString returns "" when it has no
            // value.
            if (string.IsNullOrEmpty(haulerRef) && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbuseticketnoforblankhaulierref", dc), false))
                haulerRef = wbj.TicketNo.ToString();

            // These shared fields are overwritten on every call, including with null or empty
            // arguments.
            wbj.LastModified = DateTime.Now;
            wbj.LastModifiedBy = user;
            wbj.Status = (int)status;
            wbj.CustomerOrderRef = customerOrderRef;
            wbj.HaulierRef = haulerRef;
            wbj.TimeOffSite = offSite;
            wbj.TTBC = ttbc;
            wbj.Notes = notes;
            wbj.NotesPrivate = notesPrivate;
            wbj.PrintPrices = pcv;
            // Zone and area are resolved from their codes; the zone lookup excludes deleted zones.
            wbj.ZoneId = ZoneHelper.GetZoneIdFromCodeExclDeleted(zone, dc);
            wbj.AreaId = AreaHelper.GetAreaIdFromCode(area, dc);
            wbj.ConsignmentNoteNumber = consignmentNoteNumber;

            // Trimming means an override date of only spaces counts as no override.
            if (overrideDate != null)
                overrideDate = overrideDate.Trim();

            if (!string.IsNullOrEmpty(overrideDate))
            {
                // Convert.ToDateTime parses with the current culture. Time on site and time off
                // site are both set to the override date, replacing onSite and offSite.
                wbj.OverrideDate = Convert.ToDateTime(overrideDate);
                wbj.TimeOnSite = Convert.ToString(wbj.OverrideDate.Value);
                wbj.TimeOffSite = Convert.ToString(wbj.OverrideDate.Value);
            }

            // The vehicle is re-resolved when none is set or its registration differs from the
            // typed one, so a typed registration can replace a vehicle taken from a schedule. For
            // example, scheduled vehicle "AB12" with typed "CD34" looks up "CD34". An unmatched
            // registration clears the vehicle and stores uppercase override text.
            if (wbj.Vehicle == null || wbj.Vehicle.Registration != reg)
            {
                int? vehicleId = VehicleHelper.GetVehicleIdFromCode(reg, dc);

                if (vehicleId != null)
                {
                    wbj.Vehicle = VehicleHelper.GetVehicleFromId(vehicleId.Value, dc);
                }
                else
                {
                    wbj.Vehicle = null;
                    wbj.VehicleOverride = !string.IsNullOrEmpty(reg) ? reg.ToUpper() : "";
                    wbj.WasteCarrierRegNo = carrierReg;
                }

            }

            // The driver is re-resolved when none is set or the name differs. A name with no match
            // creates a driver through CreateUpdateDriver.
            if (wbj.Driver == null || wbj.Driver.Name != driver) 
            {
                Driver newDriver = DriverHelper.GetDriverFromName(driver,dc);

                if (newDriver != null)
                {
                    wbj.Driver = newDriver;
                }
                else
                {
                    wbj.Driver = DriverHelper.CreateUpdateDriver(driver, null, null, null, user, dc);
                }
            }
            // The haulier is replaced whenever its code differs from the typed haulier code.
            if (wbj.Supplier == null || wbj.Supplier.Code != haulier)
            {
                wbj.Supplier = SupplierHelper.GetHaulierFromCode(haulier,user, dc);
            }
            // Outlet and location are updated together, so the location always follows the
            // resolved outlet and is null when no outlet matches.
            if (wbj.Outlet == null || wbj.Outlet.Code != outlet)
            {
                wbj.Outlet = OutletHelper.GetOutletFromCode(outlet, dc);
                wbj.LocationId = wbj.Outlet == null ? null : wbj.Outlet.LocationId;
            }

            // Signatures and signature names are written only when supplied, so saving again
            // without them keeps the stored ones.
            if (signOperator != null)
            {
                wbj.OperatorSignature = signOperator;
            }

            if (!string.IsNullOrEmpty(operatorSignatureName))
            {
                wbj.OperatorSignatureName = operatorSignatureName;
            }

            if (signDriver != null)
            {
                wbj.DriverSignature = signDriver;
            }

            if (!string.IsNullOrEmpty(driverSignatureName))
            {
                wbj.DriverSignatureName = driverSignatureName;
            }

            // The address number is stored in uppercase. When it is blank, it falls back to the
            // number of the linked Address.
            wbj.AddressNo = addCode != null ? addCode.ToUpper() : "";

            if (string.IsNullOrEmpty(wbj.AddressNo) && wbj.Address != null)
            {
                wbj.AddressNo = wbj.Address.AddressNo;
            }

            // Address text fields are stored in uppercase, with null stored as "".
            wbj.AddressName = addName != null ? addName.ToUpper() : "";
            wbj.Address1 = add1 != null ? add1.ToUpper() : "";
            wbj.Address2 = add2 != null ? add2.ToUpper() : "";
            wbj.Address3 = add3 != null ? add3.ToUpper() : "";
            wbj.Address4 = add4 != null ? add4.ToUpper() : "";
            wbj.County = county != null ? county.ToUpper() : "";
            wbj.Postcode = postcode != null ? postcode.ToUpper() : "";
            wbj.SicCodeId = sicCodeId;

            // Contact fields are uppercased too, email included.
            wbj.ContactName = contactName != null ? contactName.ToUpper() : "";
            wbj.ContactTel = contactTel != null ? contactTel.ToUpper() : "";
            wbj.ContactEmail = contactEmail != null ? contactEmail.ToUpper() : "";


            wbj.PaymentOutType = paymentOutType;

            wbj.ExternalRef1 = ref1;
            wbj.ExternalRef2 = ref2;
            wbj.ExternalRef3 = ref3;
            wbj.ExternalRef4 = ref4;
            wbj.ExternalRef5 = ref5;

            wbj.WasteInConfirmationProductIds = wasteInConfirmedItems;

            //check we at least have an address supplied
            if (string.IsNullOrEmpty(wbj.AddressName) &&
                string.IsNullOrEmpty(wbj.Address1) &&
                string.IsNullOrEmpty(wbj.Address2) &&
                string.IsNullOrEmpty(wbj.Address3) &&
                string.IsNullOrEmpty(wbj.Address4) &&
                string.IsNullOrEmpty(wbj.Postcode))
            {
                // A job with no address details at all is only logged; the save still goes ahead.
                LoggedDataHelper.Log(LogAction.Update, "Weighbridge Job EMPTY Check Updated TicketNo: " + wbj.TicketNo, wbj.AccountId, wbj.AddressId, wbj.Id.ToString(), LogType.Weighbridge, dc, true);
            }

            // For stray and repair jobs, the typed carrier, vehicle and driver values are always
            // written as overrides, in uppercase, after the shared steps above.
            switch (type)
            {
                case OperationJobType.StrayOut:
                case OperationJobType.Repair:
                case OperationJobType.StrayIn:
                    wbj.CarrierIdOverride = carrierReg;
                    wbj.VehicleOverride = !string.IsNullOrEmpty(reg) ? reg.ToUpper() : "";
                    wbj.DriverOverride = driver != null ? driver.ToUpper() : "";

                    //EX7-811, date time being changed in stray jobs
                    if (overrideDateTime.HasValue)
                    {
                        wbj.Date = overrideDateTime.Value;
                    }

                    // The account is replaced when the typed number differs from the current one.
                    // CashSalesAc is read from the result at once, so the number must match an
                    // existing account.
                    if (!string.IsNullOrEmpty(accountNo) && accountNo != (wbj.Account != null ? wbj.Account.AccountNo : ""))
                    {
                        wbj.Account = AccountHelper.GetAccountFromAccountNo(accountNo, dc);
                        wbj.CashSale = wbj.Account.CashSalesAc;
                    }

                    // The address is replaced when the typed code differs from the current address
                    // number.
                    if (!string.IsNullOrEmpty(addCode) && addCode != (wbj.Address != null ? wbj.Address.AddressNo : ""))
                    {
                        wbj.Address = AddressHelper.GetAddressFromAddressNo(addCode, dc);
                    }

                    break;
            }

            // First save. It inserts a new job or updates an existing one, and the job's Id is
            // used after this point.
            dc.SubmitChanges();

            // The log entry is an update when an Id was passed in and an add otherwise.
            if (weighBridgeJobId != null)
            {
                LoggedDataHelper.Log(LogAction.Update, "Weighbridge Job Updated Ticket No: " + wbj.TicketNo, wbj.AccountId, wbj.AddressId, wbj.Id.ToString(), LogType.Weighbridge, dc, true);
            }
            else
            {
                LoggedDataHelper.Log(LogAction.Add, "Weighbridge Job Created Ticket No: " + wbj.TicketNo, wbj.AccountId, wbj.AddressId, wbj.Id.ToString(), LogType.Weighbridge, dc, true);
            }

            // notify the material job of its link here
            if (wbj.MaterialJobId != null)
            {
                // The back-link on the material job is written after the first save, once wbj.Id
                // is known, and needs a second submit.
                wbj.MaterialJob.WeighbridgeJobId = wbj.Id;
                dc.SubmitChanges();
            }

            // notify the rmc job of its link here
            if (wbj.RMCJobId != null)
            {
                // The back-link on the RMC job is written the same way, with another submit.
                wbj.RMCJob.WeighbridgeJobId = wbj.Id;
                dc.SubmitChanges();
            }

            if (SendingALoadingList)
            {
                // The command object gets the saved job, and the material job Id when there is
                // one, only when the loading list was enabled and the command was not already
                // marked to send.
                MaybeSendingALoadingList.wbj = wbj;
                if (wbj.MaterialJobId != null)
                {
                    MaybeSendingALoadingList.SetMatJobId(wbj.MaterialJobId, dc);
                }
            }

            // Returns the saved job's Id.
            return wbj.Id;
        }
        #endregion

        #region prepares Carrier Registeration
        /// <summary>
        /// Runs only when the carrier registration box is blank and the vehicle box is not. The
        /// vehicle is tried first, then the haulier, then the account. The return value names the
        /// last source tried, whether or not it produced a registration. For example, vehicle and
        /// haulier give nothing but the account gives one: Account. If the vehicle gives one, the
        /// result is NotFilled.
        /// </summary>
        public static CarrierIdFrom FillCarrierReg(TextBox txtVehicle, TextBox txtHaulier, TextBox txtAccNo, TextBox txtCarrierReg, ZalroniaDataContext dc)
        {
            //Logic to work out who the carrier is based off, either the vehicle, the haulier or the account.
            CarrierIdFrom carrierIdFrom = CarrierIdFrom.NotFilled;

            if (string.IsNullOrWhiteSpace(txtCarrierReg.Text))
            {
                string carrierReg = "";

                if (txtVehicle.Text != "")
                {
                    //get reg from the vehicle
                    carrierReg = VehicleHelper.GetCarrierRegFromReg(txtVehicle.Text, dc);

                    // The haulier is tried only when the vehicle gives no carrier registration.
                    if (string.IsNullOrEmpty(carrierReg) && txtHaulier.Text != null)
                    {
                        //carrier reg is empty try and find from the haulier
                        carrierReg = SupplierHelper.GetCarrierRegFromCode(txtHaulier.Text, dc);
                        carrierIdFrom = CarrierIdFrom.Haulier;
                    }

                    //if we have not found a cary yet, try and see if we can find one by account
                    if (string.IsNullOrEmpty(carrierReg) && txtAccNo != null && txtAccNo.Text != null && txtAccNo.Text != "")
                    {
                        //try and get carier reg from account
                        carrierReg = AccountHelper.GetCarrierRegFromCode(txtAccNo.Text, dc);
                        carrierIdFrom = CarrierIdFrom.Account;
                    }

                    // The box is filled only when some lookup found a registration, and the value
                    // is written in uppercase.
                    if (!string.IsNullOrEmpty(carrierReg))
                        txtCarrierReg.Text = carrierReg.ToUpper();
                }
            }

            return carrierIdFrom;
        }
        #endregion
    }
}
