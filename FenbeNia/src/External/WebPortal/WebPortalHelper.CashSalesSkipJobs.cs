/*
 * Takes a cash-sales payload from the web portal and creates or updates local records for one skip
 * job, its permits and its skip job charges, returning each local id paired with its portal id.
 * Each method looks for a non-deleted record with the given portal id, creates one if none is
 * found, and copies fields from the payload. Portal foreign keys are turned into local ids only
 * while the local key is still unset. The skip job is saved through
 * SkipJobHelper.CreateUpdateJobBase rather than inserted directly, and may then be assigned to a
 * vehicle schedule. Permits and charges are saved one record at a time with SubmitChanges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Linq;
using System.Data.SqlClient;

using Zalronia.DataBase;
using Zalronia.Core;
using LanbeZo;
using ZalroniaStoreDatabase;

namespace FenbeNia.External.WebPortal
{
    public partial class WebPortalHelper : ExternalBase
    {
        /// <summary>
        /// Builds or refreshes the local job for the portal skip job, prices it from its order plus
        /// VAT, saves it through SkipJobHelper, and may assign it to a vehicle for the job date.
        /// </summary>
        private static CashSalesPart2ResponseSkipJob CreateSkipJobForCashSalesPart2(CashSalesPart2 cashSalesPart2, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            
            var skipJobBillableVATPercent = 100; // do not put this back do app setting - always 100%


            var portalId = (Int64?)cashSalesPart2.SkipJob.SkipJobId;
            // Deleted jobs are skipped by this lookup, so a portal id whose only match is deleted
            // gets a fresh record.
            var rec = dc.SkipJobs.FirstOrDefault(a => a.PortalSkipJobId == portalId && a.Deleted == false);
            var newRecord = false;
            if (rec == null)
            {
                // The new entity is not inserted here; jobId stays null below, so
                // CreateUpdateJobBase is given no JobId for it.
                rec = new SkipJob()
                {
                    PortalSkipJobId = portalId,
                    Created = DateTime.Now,
                    CreatedBy = user,
                    StatusMobile = 0
                };
                newRecord = true;
            }


            // Set before the order lookup, so the PortalCreated test in the else-if below is
            // always true on this path.
            rec.PortalCreated = true;
            // A job type of zero or less leaves the existing Type unchanged.
            if (cashSalesPart2.SkipJob.JobType > 0) rec.Type = cashSalesPart2.SkipJob.JobType;
            rec.OrderedBy = cashSalesPart2.SkipJob.UserName;

            rec.Date = cashSalesPart2.SkipJob.Date;
            rec.Notes = cashSalesPart2.SkipJob.Notes;
            rec.CustOrderNo = cashSalesPart2.SkipJob.CustOrderNo;
            rec.SiteContact = cashSalesPart2.SkipJob.SiteContact;
            rec.SiteTel = cashSalesPart2.SkipJob.SiteTel;
            rec.RequestedByEmail = cashSalesPart2.SkipJob.RequestedByEmail;
            rec.PaymentType = cashSalesPart2.SkipJob.PaymentType;

            rec.TimeType = cashSalesPart2.SkipJob.TimeType;

            // OrderWid is taken as a local order id as it is, while OrderId is a portal id turned
            // into a local one through SkipOrders.PortalId; either is used only when the job has
            // no order yet (null or 0).
            if (cashSalesPart2.SkipJob.OrderWid > 0 && rec.OrderId.GetValueOrDefault() == 0)
            {
                rec.OrderId = cashSalesPart2.SkipJob.OrderWid;
            }
            else if (rec.PortalCreated == true && cashSalesPart2.SkipJob.OrderId > 0 && rec.OrderId.GetValueOrDefault() == 0)
            {
                rec.OrderId = (from x in dc.SkipOrders 
                               where x.PortalId == cashSalesPart2.SkipJob.OrderId && x.Deleted == false 
                               select x.Id).FirstOrDefault();
            }

            rec.WasteAllocation = cashSalesPart2.SkipJob.WasteAllocation;


            // Only an existing record passes its id, which tells the helper to update rather than
            // create.
            long? jobId = null;
            if (!newRecord)
            {
                jobId = rec.Id;
            }

            decimal? payNet = 0.0m;
            decimal? payVat = 0.0m;
            decimal? payTotal = 0.0m;
            // Pay values stay 0 unless the order is found, and blank contact fields are filled
            // from the order only when the payload left them empty.
            if (rec.OrderId != null)
            {
                SkipOrder skipOrder = dc.SkipOrders.FirstOrDefault(o => o.Id == (long)rec.OrderId);
                if (skipOrder != null)
                {
                    if (string.IsNullOrWhiteSpace(rec.OrderedBy))
                        rec.OrderedBy = skipOrder.OrderedBy;
                    if (string.IsNullOrWhiteSpace(rec.SiteContact))
                        rec.SiteContact = skipOrder.ContactName;
                    if (string.IsNullOrWhiteSpace(rec.SiteTel))
                        rec.SiteTel = skipOrder.ContactTel;
                    // The price comes from the order for this job type; a positive PaymentNett
                    // from the portal that differs from it wins.
                    payNet = SkipJobHelper.GetJobPriceFromOrder(rec.Type, skipOrder, null);
                    if (cashSalesPart2.SkipJob.PaymentNett > 0.00m && payNet != cashSalesPart2.SkipJob.PaymentNett)
                        payNet = cashSalesPart2.SkipJob.PaymentNett;
                    // The VAT code depends on the order address and the job product, and the rate
                    // is taken for the vehicle schedule date when one is set, else for the job
                    // date.
                    var vatcode = VATCodeHelper.VatCodeExemptChecker(skipOrder.Address, rec.Product);
                    var vatPerc = FinanceHelper.GetVatRate(
                        null,
                        vatcode,
                        rec.VehicleSchedule != null ? (DateTime)rec.VehicleSchedule.Date : (DateTime)rec.Date,
                        dc);
                    if (payNet > 0 && vatPerc != null)
                    {
                        // The rate is a percentage: for a net of 200 and a rate of 20, the VAT is
                        // 200 / 100 * 20 = 40, and the total below is 240.
                        payVat = ((payNet / skipJobBillableVATPercent) * vatPerc); // 100%
                    }
                    else
                        payVat = 0.00m;
                    payTotal = (payNet + payVat);
                }
            }

            // Product-exchange pricing, the job-created mail, order changes and order product
            // components are all switched off for portal jobs.
            var skipJobParam = new SkipJobHelper.CreateUpdateJobParams
            {
                PaymentType = (PaymentMethodType)rec.PaymentType,
                JobId = jobId,
                OrderId = (long)rec.OrderId,
                TypeId = rec.Type,
                DateDue = Convert.ToString(rec.Date),
                TimeType = rec.TimeType,
                Notes = rec.Notes,
                CustomerOrderNo = rec.CustOrderNo,
                OrderedBy = rec.OrderedBy,
                SiteContact = rec.SiteContact,
                SiteMobile = rec.SiteTel,
                PayNet = payNet,
                PayVat = payVat,
                PayTotal = payTotal,
                IsProductExchange = false,
                IsUsingProductExchangePrices = false,
                WebPortalEnabled = true,
                IsProductExchangePriceChoice = false,
                SendMailOnJobCreated = false,
                AllowOrderNoJobChange = false,
                CreateOrderProductComponents = false,
                PortalJobId = rec.PortalSkipJobId,
                RequestedByEmail = rec.RequestedByEmail,
                WasteAllocation = rec.WasteAllocation,
                PortalCreated = rec.PortalCreated.GetValueOrDefault()
            };
            
            // With a time set, DateDue holds only the short date and the time is passed on its
            // own; otherwise the full date-time string is used. Both replace the DateDue set
            // above.
            if (!string.IsNullOrEmpty(rec.Time))
            {
                skipJobParam.DateDue = ((DateTime)rec.Date).ToShortDateString();
                skipJobParam.Time = rec.Time;
            }
            else
            {
                skipJobParam.DateDue = rec.Date.ToString();
            }

            // The helper returns the id of the job it saved; the row is read again to pick up the
            // order, ticket number, time slot and waste type as stored.
            jobId = SkipJobHelper.CreateUpdateJobBase(skipJobParam, "Portal", dc, dcImage, true);
            var job = dc.SkipJobs.Where(x => x.Id == jobId).Select(x => new {
                Id = x.Id,
                OrderId = x.OrderId,
                TicketNo = x.TicketNo,
                TimeSlotId = x.TimeSlotId,
                WasteTypeId = x.WasteTypeId
            }).FirstOrDefault();


            #region logic for setvehicle
            // Vehicle assignment happens only when a registration is given; the first non-deleted
            // vehicle with that registration is used, and 0 means none was found.
            if (!string.IsNullOrWhiteSpace(cashSalesPart2.SkipJob.VehicleScheduleReg))
            {
                var vehicleId = 0;
                // A job without a date is scheduled against today.
                var date = rec.Date.HasValue ? rec.Date.Value : DateTime.Today;
                var vehicle = cashSalesPart2.SkipJob.VehicleScheduleReg;
                vehicleId = (from v in dc.Vehicles
                             where v.Registration == vehicle
                                && v.Deleted != true
                             select v.Id).FirstOrDefault();
                if (vehicleId > 0)
                {
                    // If no schedule exists for that vehicle and date, the job stays unassigned.
                    var vehicleSchedule = VehicleScheduleHelper.GetVehicleScheduleForVehicleAndDate(vehicleId, date, dc);
                    if (vehicleSchedule != null)
                    {
                        SkipJobHelper.AssignJobToVehicle(jobId.Value, vehicleSchedule.Id, null, user, false, string.Empty, false, OperationsHelper.GetScheduleJobSettings(false, dc), dc);
                    }
                }                        
            }
            #endregion


            // Each value prefers the saved job read above, falls back to rec, and ends at 0 when
            // neither has one.
            var skipJobResponse = new CashSalesPart2ResponseSkipJob()
            {
                PortalId = portalId,
                ZalroniaId = jobId.HasValue ? jobId.Value : rec.Id,
                OrderWid = job.OrderId.HasValue ? (long)job.OrderId : rec.OrderId.HasValue ? (long)rec.OrderId : 0,
                TicketNo = !string.IsNullOrEmpty(job.TicketNo) ? job.TicketNo : rec.TicketNo,
                TimeslotWid = job.TimeSlotId.HasValue ? (int)job.TimeSlotId : rec.TimeSlotId.HasValue ? (int)rec.TimeSlotId : 0,
                WasteTypeWid = job.WasteTypeId.HasValue ? (int)job.WasteTypeId : rec.WasteTypeId.HasValue ? (int)rec.WasteTypeId : 0
            };

            return skipJobResponse;
        }

        /// <summary>
        /// Creates or updates one local permit per portal permit, saving each in turn, and returns
        /// the local id for each portal id.
        /// </summary>
        private static List<CashSalesPart2ResponsePermit> CreatePermitsForCashSalesPart2(CashSalesPart2 cashSalesPart2, CashSalesPart2Response cashSalesPart2Response, String user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            var permitsResponse = new List<CashSalesPart2ResponsePermit>();

            foreach (var permit in cashSalesPart2.Permits)
            {
                var portalId = (Int64?)permit.PermitId;
                var rec = dc.Permits.FirstOrDefault(a => a.PortalId == portalId && a.Deleted == false);
                var newRecord = false;
                if (rec == null)
                {
                    rec = new Permit()
                    {
                        PortalId = portalId,
                        Created = DateTime.Now,
                        CreatedBy = user
                    };
                    newRecord = true;
                }

                rec.PortalCreated = true;
                // Account and address are stored as whatever the lookup returns, so a portal id
                // with no match leaves 0; payment, skip order and order charge are set only when a
                // match is found.
                if (permit.AccountId.HasValue && rec.AccountId.GetValueOrDefault() == 0)
                {
                    rec.AccountId = dc.Accounts.Where(x => x.PortalId == Convert.ToInt32(permit.AccountId.Value) && x.Deleted == false).Select(x => x.Id).FirstOrDefault();
                }
                if (permit.AddressId.HasValue && rec.AddressId.GetValueOrDefault() == 0)
                {
                    rec.AddressId = dc.Addresses.Where(x => x.PortalId == Convert.ToInt32(permit.AddressId.Value) && x.Deleted == false).Select(x => x.Id).FirstOrDefault();
                }
                if (permit.PaymentId > 0 && rec.PaymentId.GetValueOrDefault() == 0)
                {
                    var paymentId = dc.Payments.Where(x => x.PortalId == Convert.ToInt32(permit.PaymentId) && x.Deleted == false).Select(x => x.Id).FirstOrDefault();
                    if (paymentId > 0)
                    {
                        rec.PaymentId = Convert.ToInt32(paymentId);
                    }
                }
                if(permit.SkipOrderId > 0 && rec.SkipOrderId == 0)
                {
                    var skipOrderId = dc.SkipOrders.Where(x => x.PortalId == permit.SkipOrderId && x.Deleted == false).Select(x => x.Id).FirstOrDefault();
                    if (skipOrderId > 0)
                    {
                        rec.SkipOrderId = skipOrderId;
                    }
                }
                if (permit.SkipOrderChargeId > 0 && rec.SkipOrderChargeId.GetValueOrDefault() == 0)
                {
                    var skipOrderChargeId = dc.SkipOrderCharges.Where(x => x.PortalId == permit.SkipOrderChargeId && x.Deleted == false).Select(x => x.Id).FirstOrDefault();
                    if (skipOrderChargeId > 0)
                    {
                        rec.SkipOrderChargeId = skipOrderChargeId;
                    }
                }
                // The permit area id is taken as a local id as it is, with no portal lookup.
                if (permit.ZalroniaPermitAreaId > 0 && rec.PermitAreaId.GetValueOrDefault() == 0)
                {
                    rec.PermitAreaId = permit.ZalroniaPermitAreaId;
                }
                rec.FromDate = permit.FromDate;
                rec.ToDate = permit.ToDate;
                rec.Qty = permit.Qty;
                rec.PPU = permit.PPU;
                rec.Deleted = permit.Deleted;
                // These overwrite the Created and CreatedBy values set for a new record with the
                // ones from the payload.
                rec.Created = permit.Created;
                rec.CreatedBy = permit.CreatedBy;
                rec.LastModified = permit.LastEdited;
                rec.LastModifiedBy = permit.EditedBy;

                if (newRecord)
                    dc.Permits.InsertOnSubmit(rec);

                // Saving inside the loop gives rec.Id its database value for the response; permits
                // saved before a later failure stay saved.
                dc.SubmitChanges();

                var permitResponse = new CashSalesPart2ResponsePermit()
                {
                    PortalId = portalId,
                    ZalroniaId = rec.Id,
                };

                permitsResponse.Add(permitResponse);
            }

            return permitsResponse;
        }

        /// <summary>
        /// Creates or updates one local skip job charge per portal charge, linking it to its order
        /// charge, skip job and permit, and returns the local ids.
        /// </summary>
        private static List<CashSalesPart2ResponseSkipJobCharge> CreateSkipJobChargesForCashSalesPart2(CashSalesPart2 cashSalesPart2, CashSalesPart2Response cashSalesPart2Response, String user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            var skipJobChargesResponse = new List<CashSalesPart2ResponseSkipJobCharge>();

            foreach (var skipJobCharge in cashSalesPart2.SkipJobCharges)
            {
                var portalId = (Int64?)skipJobCharge.SkipJobChargeId;
                var rec = dc.SkipJobCharges.FirstOrDefault(a => a.PortalId == portalId && a.Deleted == false);
                var newRecord = false;
                if (rec == null)
                {
                    rec = new SkipJobCharge()
                    {
                        PortalId = portalId
                    };
                    newRecord = true;
                }

                rec.PortalCreated = true;
                rec.OverrideQty = skipJobCharge.OverrideQty;
                if (skipJobCharge.PermitId > 0 && rec.PermitId.GetValueOrDefault() == 0)
                {
                    // PermitId is stored as it is, with no portal lookup, unlike the other keys in
                    // this method.
                    rec.PermitId = Convert.ToInt32(skipJobCharge.PermitId);
                }
                // The order charge is looked up by its portal id and set only when found and the
                // local key is 0.
                if (skipJobCharge.SkipOrderChargeId != null && rec.SkipOrderChargeId == 0)
                {
                    var skipOrderChargeId = dc.SkipOrderCharges.Where(x => x.PortalId == skipJobCharge.SkipOrderChargeId && x.Deleted == false).Select(x => x.Id).FirstOrDefault();
                    if (skipOrderChargeId > 0)
                    {
                        rec.SkipOrderChargeId = skipOrderChargeId;
                    }
                }
                if (skipJobCharge.SkipJobId > 0 && rec.SkipJobId == 0)
                {
                    // The job is found by its portal skip job id, so a charge links only to a skip
                    // job that already exists locally and is not deleted.
                    var skipJobId = dc.SkipJobs.Where(x => x.PortalSkipJobId == (long)skipJobCharge.SkipJobId && x.Deleted == false).Select(x => x.Id).FirstOrDefault();
                    if (skipJobId > 0)
                    {
                        rec.SkipJobId = skipJobId;
                    }
                }
                rec.Deleted = skipJobCharge.Deleted;
                // The payload creation time and user become the last-modified values.
                rec.LastModified = skipJobCharge.Created;
                rec.LastModifiedBy = skipJobCharge.CreatedBy;

                if (newRecord)
                    dc.SkipJobCharges.InsertOnSubmit(rec);

                // The first save gives rec.Id its value, which the permit needs for its back-link,
                // so a second save follows.
                dc.SubmitChanges();

                if (rec.PermitId != null)
                {
                    rec.Permit.SkipJobChargeId = rec.Id;
                    dc.SubmitChanges();
                }

                // SkipJobWid is the local skip job id, which stays as it was when no job was
                // matched.
                var skipJobChargeResponse = new CashSalesPart2ResponseSkipJobCharge()
                {
                    PortalId = portalId,
                    ZalroniaId = rec.Id,
                    SkipJobWid = rec.SkipJobId
                };

                skipJobChargesResponse.Add(skipJobChargeResponse);
            }

            return skipJobChargesResponse;
        }
    }
}
