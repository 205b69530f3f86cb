/*
 * Serves the operations and weighbridge screens for material jobs. It reads a job into screen
 * objects and changes its status, vehicle schedule, run position and editable fields. Each writer
 * loads the live job, checks its status, stamps LastModified and LastModifiedBy, calls
 * SubmitChanges, and only then writes an audit entry through LoggedDataHelper. AssignJobToVehicle
 * and UnassignJobFromVehicle are the building blocks for ReassignJobToNewVehicle and
 * UnassignAllJobs. The IsMobile flags they return tell callers whether a handheld must be told.
 * Only ReassignJobToNewVehicle, with updateTask, sends to the handheld itself.
 */
using System;
using System.Linq;
using Zalronia.Core;
using FenbeNia.Messaging;
using Zalronia.DataBase;

namespace FenbeNia
{
    public partial class MaterialJobHelper
    {
        /// <summary>
        /// A job's details for the operations and weighbridge screens. job may be passed when the
        /// caller has it already; weighbridgeJob, when given, supplies the vehicle and driver that
        /// were weighed.
        /// </summary>
        public static OperationsHelper.JobDetailsOut GetJobDetails(long jobId, ZalroniaDataContext dc, MaterialJob job, WeighbridgeJob weighbridgeJob)
        {
            // The database is hit only when the caller did not pass the job. This lookup has no
            // Deleted filter, so a deleted job still returns details.
            if (job == null)
            {
                job = dc.MaterialJobs.FirstOrDefault(a => a.Id == jobId);
            }

            var output = new OperationsHelper.JobDetailsOut();
            // An unknown id gives an empty JobDetailsOut, never null.
            if (job == null)
            {
                return output;
            }

            var order = job.MaterialOrder;
            output.Id = job.Id;
            output.TicketNo = job.TicketNo;
            output.Type = OperationJobType.Materials;
            output.DeliveryDate = job.Date;
            output.Time = job.Time ?? "";
            output.CreatedByWeighbridge = job.CreatedByWeighbridge;
            output.ShortNotes = job.ShortNotes;
            output.Notes = job.Notes;
            // The job's own customer order number wins over the order's.
            output.CustOrderNo = !string.IsNullOrEmpty(job.CustOrderNo) ? job.CustOrderNo : (order != null ? order.CustOrderNo : "");
            output.OutletCode = job.Outlet != null ? job.Outlet.Code : "";
            output.TippOutletId = job.TippOutletId;
            output.Qty = job.Qty;
            // The registration of the scheduled vehicle is preferred over the job's free-text
            // Vehicle.
            output.Vehicle = job.VehicleSchedule != null && job.VehicleSchedule.Vehicle != null ? job.VehicleSchedule.Vehicle.Registration : job.Vehicle;
            output.Driver = !string.IsNullOrEmpty(job.DriverHandheldActual) ? job.DriverHandheldActual : job.Driver;
            // "{0:C}" formats in the current culture's currency, and a null amount shows as zero.
            // For example, 12.5 under en-GB gives "£12.50".
            output.PaymentNett = string.Format("{0:C}", job.PaymentNett ?? 0);
            output.PaymentVatt = string.Format("{0:C}", job.PaymentVatt ?? 0);
            output.PaymentTotal = string.Format("{0:C}", job.PaymentTotal ?? 0);
            output.TimeCreated = job.Created.HasValue ? job.Created.Value.ToString() : "";
            output.TimeComplete = job.TimeComplete.HasValue ? job.TimeComplete.Value.ToString() : "";
            output.TimeEnRoute = job.TimeOnRouteToDeliver.HasValue ? job.TimeOnRouteToDeliver.Value.ToString() : "";
            output.TimeOnSite = job.TimeOnDeliverSite.HasValue ? job.TimeOnDeliverSite.Value.ToString() : "";

            // A weighbridge job overrides the vehicle and driver. Its registered vehicle or driver
            // is used first, then its override text, and then the value already set from the job.
            if (weighbridgeJob != null)
            {
                output.Vehicle = weighbridgeJob.Vehicle != null ? weighbridgeJob.Vehicle.Registration : (weighbridgeJob.VehicleOverride ?? output.Vehicle);
                output.Driver = weighbridgeJob.Driver != null ? weighbridgeJob.Driver.Name : (weighbridgeJob.DriverOverride ?? output.Driver);
            }

            if (order != null)
            {
                output.OrderId = order.Id;
                output.OrderNo = Convert.ToString(order.OrderNo);
                output.OrderDate = order.Date.HasValue ? order.Date.Value.ToShortDateString() : "";
                output.OrderedBy = order.OrderedBy;
                output.CreatedBy = order.CreatedBy;
                output.IsCash = order.CashSale;
                output.AccountId = order.AccountId;
                output.AccountCode = order.Account != null ? order.Account.AccountNo : "";
                output.AccountName = order.Account != null ? order.Account.Name : "";
                output.DeliveryAddressId = order.AddressId;
                output.DeliveryAddressCode = order.DeliveryAddressNo;
                output.DeliveryAddressName = order.DeliveryAddressName;
                output.DeliveryAddressCounty = order.DeliveryAddressCounty;
                output.DeliveryAddressPostcode = order.DeliveryAddressPostcode;
                output.DeliveryLatitude = order.Latitude;
                output.DeliveryLongitude = order.Longitude;
                output.ContactName = order.ContactName;
                output.ContactTel = order.ContactTel;
                output.ContactEmail = order.ContactEmail;
                output.Directions = order.Directions;
                output.NotesPrivate = order.NotesPrivate;
                output.Zone = order.Zone != null ? order.Zone.Code : "";
            }

            int sortOrder = 0;
            // Deleted items are skipped, and sortOrder numbers the rest 0, 1, 2… with no gaps, in
            // the order the collection yields them.
            foreach (var item in job.MaterialJobItems.Where(a => !a.Deleted))
            {
                output.JobItems.Add(new OperationsHelper.JobItemsDetailsOut
                {
                    ProductCode = item.Product != null ? item.Product.Code : "",
                    ProductDesc = item.Product != null ? item.Product.Description : "",
                    Qty = item.Qty ?? 0,
                    Quantity = Convert.ToString(item.Qty ?? 0),
                    Pen = item.Pen != null ? item.Pen.Code : "",
                    UnitCode = item.UnitOfSale != null ? item.UnitOfSale.Code : "",
                    UnitDesc = item.UnitOfSale != null ? item.UnitOfSale.Description : "",
                    SortOrder = sortOrder++
                });
            }

            output.ItemCount = output.JobItems.Count;
            // The first listed item supplies the summary product fields. A job with no live items
            // leaves them unset.
            var first = output.JobItems.FirstOrDefault();
            if (first != null)
            {
                output.Product = first.ProductDesc;
                output.ProductCode = first.ProductCode;
                output.Unit = first.UnitCode;
                output.Pen = first.Pen;
            }

            return output;
        }

        /// <summary>
        /// Puts the job at the given place in its vehicle's run. IsMobile tells the caller to send
        /// the new order to the handheld.
        /// </summary>
        public static OperationsHelper.JobReOrderOut ChangeJobOrder(long jobId, int order, string user, ZalroniaDataContext dc)
        {
            var ret = new OperationsHelper.JobReOrderOut { IsOrdered = false };
            // A deleted or unknown job gives IsOrdered false and nothing is saved.
            var job = dc.MaterialJobs.FirstOrDefault(a => a.Id == jobId && a.Deleted == false);
            if (job == null)
            {
                return ret;
            }

            // Only this job's number is set. The other jobs on the schedule keep their numbers.
            job.VehicleScheduleOrder = order;
            job.LastModified = DateTime.Now;
            job.LastModifiedBy = user;
            dc.SubmitChanges();

            ret.IsOrdered = true;
            // IsMobile is true only when the job is on a schedule whose vehicle has a handheld.
            ret.IsMobile = job.VehicleSchedule != null && job.VehicleSchedule.Vehicle != null && job.VehicleSchedule.Vehicle.IsMobile;
            return ret;
        }

        /// <summary>
        /// The notes shown when hovering over a job on the operations screen.
        /// </summary>
        public static OperationsHelper.HoverPopDetails GetJobNotes(long id, ZalroniaDataContext dc)
        {
            // The projection runs in the database and has no Deleted filter. An unknown id gives
            // null.
            return dc.MaterialJobs.Where(a => a.Id == id).Select(a => new OperationsHelper.HoverPopDetails
            {
                Id = a.Id,
                TicketNo = a.TicketNo,
                Notes = a.Notes
            }).FirstOrDefault();
        }

        public static int? GetJobStatus(long jobId, ZalroniaDataContext dc)
        {
            // An unknown id and a job with a null status both give null.
            return dc.MaterialJobs.Where(a => a.Id == jobId).Select(a => a.Status).FirstOrDefault();
        }

        /// <summary>
        /// The operations screen colour of the job, from its office and mobile statuses.
        /// </summary>
        public static OperationsHelper.ScheduleItemStatusOut GetJobStatus(string jobId, ZalroniaDataContext dc)
        {
            // Convert.ToInt64 throws a FormatException for non-numeric text, and a null string
            // becomes 0.
            long id = Convert.ToInt64(jobId);
            var status = new OperationsHelper.ScheduleItemStatusOut { JobId = jobId };
            var job = dc.MaterialJobs.FirstOrDefault(a => a.Id == id);
            if (job != null)
            {
                // For an unknown job, BackgroundColor is left unset and only JobId is returned.
                status.BackgroundColor = JobHelper.SetJobStatusColour(job.Status ?? 0, job.MobileReceived, job.StatusMobile, true);
            }
            return status;
        }

        /// <summary>
        /// What the operations screen shows before a job is deleted.
        /// </summary>
        public static OperationsHelper.JobDeleteDetailsOut GetDeleteJobDetails(long jobId, ZalroniaDataContext dc)
        {
            var job = dc.MaterialJobs.FirstOrDefault(a => a.Id == jobId);
            if (job == null)
            {
                return null;
            }

            var order = job.MaterialOrder;
            // The filter requires a product, so firstItem.Product below is non-null whenever
            // firstItem is.
            var firstItem = job.MaterialJobItems.FirstOrDefault(a => a.Deleted == false && a.Product != null);
            return new OperationsHelper.JobDeleteDetailsOut
            {
                Id = job.Id,
                TicketNo = job.TicketNo,
                JobType = OperationJobType.Material,
                AccountCode = order != null && order.Account != null ? order.Account.AccountNo : "",
                AccountName = order != null && order.Account != null ? order.Account.Name : "",
                Address = order != null ? string.Join(", ", new[] { order.DeliveryAddressName, order.DeliveryAddressPostcode }.Where(a => !string.IsNullOrEmpty(a))) : "",
                Product = firstItem != null ? firstItem.Product.Description : ""
            };
        }

        /// <summary>
        /// Takes a job off the operations screen (status Ops Deleted). A complete job is left as it
        /// is. IsMobile tells the caller the job was on a handheld vehicle.
        /// </summary>
        public static OperationsHelper.JobDeletedOut OpsDeleteJob(long jobId, int? cancelId, string cancelNotes, string user, ZalroniaDataContext dc)
        {
            var result = new OperationsHelper.JobDeletedOut { IsDeleted = false, IsMobile = false };
            var job = dc.MaterialJobs.FirstOrDefault(a => a.Id == jobId && a.Deleted == false);
            if (job == null)
            {
                result.Message = "Job not found";
                return result;
            }

            // A job that is complete either in the office or on the handheld is refused, and
            // Message explains why.
            if (job.Status == (int)JobStatusType.Complete || job.Status == (int)JobStatusType.MobileComplete)
            {
                result.Message = "You cannot delete this material job as its already been completed";
                return result;
            }

            // IsMobile is captured while the schedule is still attached.
            result.IsMobile = job.VehicleSchedule != null && job.VehicleSchedule.Vehicle != null && job.VehicleSchedule.Vehicle.IsMobile;

            // Only the status changes. The Deleted flag stays false, so the job is still found by
            // the live-job lookups.
            job.Status = (int)JobStatusType.OpsDeleted;
            job.LastModified = DateTime.Now;
            job.LastModifiedBy = user;
            dc.SubmitChanges();

            // The log is written after the save. A null cancelId prints as empty in the text.
            LoggedDataHelper.Log(LogAction.Delete, string.Format("Material job {0} deleted from operations. Reason {1} {2}", job.TicketNo, cancelId, cancelNotes),
                job.MaterialOrder != null ? job.MaterialOrder.AccountId : null, job.MaterialOrder != null ? job.MaterialOrder.AddressId : null, job.Id.ToString(), LogType.MaterialJob, user, dc, false);

            result.IsDeleted = true;
            return result;
        }

        /// <summary>
        /// Takes a job off its vehicle's schedule (a complete job stays). The result names the
        /// vehicle and date it was on, and whether that vehicle has a handheld to tell.
        /// </summary>
        public static OperationsHelper.JobUnassignedOut UnassignJobFromVehicle(long jobId, string reason, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            var result = new OperationsHelper.JobUnassignedOut { IsComplete = false, IsMobile = false, CancelledReason = reason };
            var job = dc.MaterialJobs.FirstOrDefault(a => a.Id == jobId && a.Deleted == false);
            // An unknown job, or a job not on a schedule, returns the defaults with nothing
            // changed. UnassignedFromVehicle is then left unset.
            if (job == null || job.VehicleSchedule == null)
            {
                return result;
            }

            // A completed job stays on its schedule; IsComplete tells the caller why nothing
            // happened.
            if (job.Status == (int)JobStatusType.Complete || job.Status == (int)JobStatusType.MobileComplete)
            {
                result.IsComplete = true;
                return result;
            }

            var schedule = job.VehicleSchedule;
            // The vehicle and date are read through job.VehicleSchedule, so they must be captured
            // before the schedule is cleared below.
            if (schedule.Vehicle != null)
            {
                result.UnassignedFromVehicle = schedule.Vehicle.Registration;
                result.IsMobile = schedule.Vehicle.IsMobile;
                result.MessagingSystem = schedule.Vehicle.MessagingSystemAsEnum;
            }
            result.UnassignedFromDate = schedule.Date.HasValue ? schedule.Date.Value.ToShortDateString() : "";

            // Clearing the schedule, resetting the run position to 0 and setting the status back
            // to Active returns the job to the unassigned state.
            job.VehicleSchedule = null;
            job.VehicleScheduleOrder = 0;
            job.Status = (int)JobStatusType.Active;
            job.LastModified = DateTime.Now;
            job.LastModifiedBy = user;
            dc.SubmitChanges();

            LoggedDataHelper.Log(LogAction.Updated, string.Format("Material job {0} unassigned from {1} {2}. {3}", job.TicketNo, result.UnassignedFromVehicle, result.UnassignedFromDate, reason),
                job.MaterialOrder != null ? job.MaterialOrder.AccountId : null, job.MaterialOrder != null ? job.MaterialOrder.AddressId : null, job.Id.ToString(), LogType.MaterialJob, user, dc, false);

            return result;
        }

        /// <summary>
        /// Unassigns every job still to be done on the schedule the job is on.
        /// </summary>
        public static void UnassignAllJobs(long jobId, string reason, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // The anchor job is looked up without a Deleted filter; only its schedule id is used.
            var job = dc.MaterialJobs.FirstOrDefault(a => a.Id == jobId);
            if (job == null || !job.VehicleScheduleId.HasValue)
            {
                return;
            }

            // The ids are collected first, and each job is then reloaded and saved separately by
            // UnassignJobFromVehicle, with its own log entry. Jobs in any other status, such as
            // complete, stay on the schedule.
            var ids = dc.MaterialJobs.Where(a => a.VehicleScheduleId == job.VehicleScheduleId && a.Deleted == false
                    && (a.Status == (int)JobStatusType.Active || a.Status == (int)JobStatusType.EnRoute || a.Status == (int)JobStatusType.OnSite || a.Status == (int)JobStatusType.TBC))
                .Select(a => a.Id).ToList();
            foreach (long id in ids)
            {
                UnassignJobFromVehicle(id, reason, user, dc, mc);
            }
        }

        /// <summary>
        /// Puts the job last on the vehicle schedule, unless the settings stop it (a schedule in
        /// the past, an account or address on stop). A job date other than the schedule's asks
        /// first (Question), unless overridden or already confirmed. With linkSupplierOnAssignVehicle
        /// the vehicle's supplier becomes the job's haulier; with linkSupplierIdFieldOnAssignVehicle
        /// only when the vehicle has one.
        /// </summary>
        public static OperationsHelper.JobScheduleOut AssignJobToVehicle(long jobId, long scheduleId, int? tippOutletId, string user, bool overrideQuestion, string eta, bool linkSupplierOnAssignVehicle, bool linkSupplierIdFieldOnAssignVehicle, bool dateChangeConfirmed, ZalroniaDataContext dc, bool loadFromAppConfig = true)
        {
            var result = new OperationsHelper.JobScheduleOut { JobType = OperationJobType.Material.ToString(), Assigned = false };
            // Whether the settings come from the application config or the database is decided by
            // loadFromAppConfig.
            var settings = OperationsHelper.GetScheduleJobSettings(loadFromAppConfig, dc);

            var job = dc.MaterialJobs.FirstOrDefault(a => a.Id == jobId && a.Deleted == false);
            var schedule = dc.VehicleSchedules.FirstOrDefault(a => a.Id == scheduleId);
            // The job is checked before the schedule, so when both are missing the message names
            // the job.
            if (job == null || schedule == null)
            {
                result.Message = job == null ? "The material job could not be found" : "The vehicle schedule could not be found";
                return result;
            }

            var order = job.MaterialOrder;
            result.VehicleReg = schedule.Vehicle != null ? schedule.Vehicle.Registration : "";

            // Only the dates are compared, so a schedule for today is still allowed.
            if (!settings.AllowAssignToVehicleInPast && schedule.Date.HasValue && schedule.Date.Value.Date < DateTime.Today)
            {
                result.Message = "You cannot assign a job to a vehicle in the past";
                return result;
            }
            if (settings.StopAccountOnstopAssign && order != null && order.Account != null && order.Account.OnStop)
            {
                result.Message = "The account is on stop";
                return result;
            }
            if (settings.StopAddressOnstopAssign && order != null && order.Address != null && order.Address.OnStop)
            {
                result.Message = "The address is on stop";
                return result;
            }

            DateTime? jobDate = job.Date;
            // The question is returned without saving anything; the caller calls again with
            // dateChangeConfirmed or overrideQuestion. For example, a job for 5 Jun and a schedule
            // for 6 Jun asks first, and it asks only when both dates are set.
            if (!overrideQuestion && !dateChangeConfirmed && !settings.HideAssignDateDiffQuestion
                && jobDate.HasValue && schedule.Date.HasValue && jobDate.Value.Date != schedule.Date.Value.Date)
            {
                result.Question = true;
                result.Message = string.Format("The job is for {0} but the schedule is for {1}. Assign it anyway?", jobDate.Value.ToShortDateString(), schedule.Date.Value.ToShortDateString());
                return result;
            }

            // The new position is one past the highest position among the live jobs on the
            // schedule. For example, positions 1, 2 and 4 give 5, and an empty schedule gives 0 +
            // 1 = 1. If the job is already on this schedule, its own position counts too.
            int last = dc.MaterialJobs.Where(a => a.VehicleScheduleId == schedule.Id && a.Deleted == false).Select(a => (int?)a.VehicleScheduleOrder).Max() ?? 0;
            job.VehicleScheduleId = schedule.Id;
            job.VehicleScheduleOrder = last + 1;
            // The handheld flags are reset, so the job starts as not yet received on the new
            // vehicle.
            job.MobileReceived = false;
            job.StatusMobile = null;
            // An existing tip outlet is replaced only when a new one is given.
            if (tippOutletId.HasValue)
            {
                job.TippOutletId = tippOutletId;
            }
            // With linkSupplierIdFieldOnAssignVehicle off, HaulierId is set even when the
            // vehicle's SupplierId is null. With it on, HaulierId is set only when a supplier
            // exists.
            if (linkSupplierOnAssignVehicle && schedule.Vehicle != null && (!linkSupplierIdFieldOnAssignVehicle || schedule.Vehicle.SupplierId.HasValue))
            {
                job.HaulierId = schedule.Vehicle.SupplierId;
            }
            if (settings.SwitchJobDateToScheduled && schedule.Date.HasValue)
            {
                // The time of day is kept. For example, a job at 5 Jun 09:30 moved to a 6 Jun
                // schedule becomes 6 Jun 09:30, and a job with no date takes the schedule's
                // midnight.
                job.Date = jobDate.HasValue ? schedule.Date.Value.Date + jobDate.Value.TimeOfDay : schedule.Date.Value.Date;
            }
            job.LastModified = DateTime.Now;
            job.LastModifiedBy = user;
            dc.SubmitChanges();

            LoggedDataHelper.Log(LogAction.Assigned, string.Format("Material job {0} assigned to {1} on {2}", job.TicketNo, result.VehicleReg, schedule.Date.HasValue ? schedule.Date.Value.ToShortDateString() : ""),
                order != null ? order.AccountId : null, order != null ? order.AddressId : null, job.Id.ToString(), LogType.MaterialJob, user, dc, false);

            result.Assigned = true;
            result.TipOutletId = job.TippOutletId;
            // IsMobile tells the caller whether the new vehicle's handheld needs the job.
            result.IsMobile = schedule.Vehicle != null && schedule.Vehicle.IsMobile;
            return result;
        }

        /// <summary>
        /// Moves an assigned job to another vehicle's schedule: off the old one, onto the new one,
        /// and, with updateTask, sent to the new vehicle's handheld.
        /// </summary>
        public static OperationsHelper.JobScheduleOut ReassignJobToNewVehicle(long jobId, string reason, long newScheduleId, bool linkSupplierOnAssignVehicle, bool linkSupplierIdFieldOnAssignVehicle, bool updateTask, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            var job = dc.MaterialJobs.FirstOrDefault(a => a.Id == jobId && a.Deleted == false);
            // The tip outlet is read before unassigning so that the reassigned job keeps it.
            int? tipOutletId = job != null ? job.TippOutletId : null;

            UnassignJobFromVehicle(jobId, reason, user, dc, mc);
            // overrideQuestion and dateChangeConfirmed are passed as true, so a date mismatch
            // never stops the move. The settings are loaded with loadFromAppConfig false.
            var result = AssignJobToVehicle(jobId, newScheduleId, tipOutletId, user, true, "", linkSupplierOnAssignVehicle, linkSupplierIdFieldOnAssignVehicle, true, dc, false);

            // The job is sent to the handheld only when it was assigned and the new vehicle has
            // one.
            if (updateTask && result.Assigned && result.IsMobile)
            {
                FenbeNia.External.ExternalMaterialJobHelper.SendJob(jobId, user, dc, mc);
            }
            return result;
        }

        /// <summary>
        /// The job as the operations screen's edit dialog shows it.
        /// </summary>
        public static OperationsHelper.JobUpdateOut GetUpdateDataForOpsScreen(string type, long jobId, ZalroniaDataContext dc)
        {
            // There is no Deleted filter, so a deleted job can still be opened for editing. An
            // unknown id gives null.
            var job = dc.MaterialJobs.FirstOrDefault(a => a.Id == jobId);
            if (job == null)
            {
                return null;
            }

            var order = job.MaterialOrder;
            return new OperationsHelper.JobUpdateOut
            {
                Type = type,
                OpsType = OperationJobType.Material.ToString(),
                Id = job.Id,
                TicketNo = job.TicketNo,
                Date = job.Date.HasValue ? job.Date.Value.ToShortDateString() : "",
                Time = job.Time,
                TimeType = job.TimeType.HasValue ? job.TimeType.Value.ToString() : "",
                Outlet = job.Outlet != null ? job.Outlet.Code : "",
                Vehicle = job.VehicleSchedule != null && job.VehicleSchedule.Vehicle != null ? job.VehicleSchedule.Vehicle.Registration : job.Vehicle,
                Qty = job.Qty.HasValue ? job.Qty.Value.ToString() : "",
                ShortNotes = job.ShortNotes,
                Notes = job.Notes,
                NotesPrivate = job.NotesPrivate,
                AccountId = order != null && order.AccountId.HasValue ? order.AccountId.Value : 0,
                CustOrderNo = job.CustOrderNo,
                Status = JobHelper.GetStatusTypeText(job.Status),
                CanSetTBC = job.Status == (int)JobStatusType.Active || job.Status == (int)JobStatusType.TBC
            };
        }

        /// <summary>
        /// Saves the operations screen's edit of the job: date and time, tip outlet, notes and
        /// order number. Changes holds the id of the job changed.
        /// </summary>
        public static JobHelper.UpdateStatus UpdateOpsJob(OperationsHelper.JobUpdateOut data, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // SkipJobId is set before any check, so it carries the id even on failure.
            var status = new JobHelper.UpdateStatus { Success = false, SkipJobId = data.Id };
            var job = dc.MaterialJobs.FirstOrDefault(a => a.Id == data.Id && a.Deleted == false);
            if (job == null)
            {
                status.Message = "The material job could not be found";
                return status;
            }
            // Only office Complete blocks the edit here; other statuses go through.
            if (job.Status == (int)JobStatusType.Complete)
            {
                status.Message = "The material job has been completed";
                return status;
            }

            var changes = new System.Collections.Generic.List<string>();

            DateTime date;
            // The date is parsed in the current culture and applied only when it moves the job to
            // a different day. The job keeps its time of day, e.g. 5 Jun 09:30 edited to 7 Jun
            // becomes 7 Jun 09:30. Unparsable text is ignored.
            if (!string.IsNullOrEmpty(data.Date) && DateTime.TryParse(data.Date, System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out date)
                && (!job.Date.HasValue || job.Date.Value.Date != date.Date))
            {
                changes.Add(string.Format("Date {0} to {1}", job.Date.HasValue ? job.Date.Value.ToShortDateString() : "", date.ToShortDateString()));
                job.Date = job.Date.HasValue ? date.Date + job.Date.Value.TimeOfDay : date.Date;
            }

            int timeType;
            // Time type text that does not parse as a number is ignored.
            if (int.TryParse(data.TimeType, out timeType) && job.TimeType != timeType)
            {
                changes.Add(string.Format("Time type {0} to {1}", job.TimeType, timeType));
                job.TimeType = timeType;
            }
            // A null time means no change, while "" clears the time.
            if (data.Time != job.Time && data.Time != null)
            {
                changes.Add(string.Format("Time {0} to {1}", job.Time, data.Time));
                job.Time = data.Time;
            }

            // An empty code, or a code with no live outlet, leaves the tip outlet as it is.
            if (!string.IsNullOrEmpty(data.Outlet))
            {
                var outlet = dc.Outlets.FirstOrDefault(a => a.Code == data.Outlet && a.Deleted == false);
                if (outlet != null && outlet.Id != job.TippOutletId)
                {
                    changes.Add(string.Format("Tip outlet {0} to {1}", job.Outlet != null ? job.Outlet.Code : "", outlet.Code));
                    job.TippOutletId = outlet.Id;
                }
            }

            // The notes fields are compared as plain strings, so a change between null and ""
            // counts as a change and is saved.
            if (data.ShortNotes != job.ShortNotes)
            {
                changes.Add("Short notes");
                job.ShortNotes = data.ShortNotes;
            }
            if (data.Notes != job.Notes)
            {
                changes.Add("Notes");
                job.Notes = data.Notes;
            }
            if (data.NotesPrivate != job.NotesPrivate)
            {
                changes.Add("Private notes");
                job.NotesPrivate = data.NotesPrivate;
            }
            if (data.CustOrderNo != job.CustOrderNo)
            {
                changes.Add(string.Format("Customer order no {0} to {1}", job.CustOrderNo, data.CustOrderNo));
                job.CustOrderNo = data.CustOrderNo;
            }

            // The job is saved and logged only when something changed. With no changes, the call
            // still reports success.
            if (changes.Count > 0)
            {
                job.LastModified = DateTime.Now;
                job.LastModifiedBy = user;
                dc.SubmitChanges();

                var order = job.MaterialOrder;
                LoggedDataHelper.Log(LogAction.Updated, string.Format("Material job {0} updated on the operations screen: {1}", job.TicketNo, string.Join(", ", changes)),
                    order != null ? order.AccountId : null, order != null ? order.AddressId : null, job.Id.ToString(), LogType.MaterialJob, user, dc, false);
            }

            status.Success = true;
            status.Changes = job.Id.ToString();
            return status;
        }

        /// <summary>
        /// Works out the job's time estimates from its time and its order's zone, as the order
        /// screens do: the dispatch time (TimeEstZoneRate) is the time less the zone rate's travel
        /// time to site, which with the miles is kept on the job. time and zoneCode, when given,
        /// stand in for the job's time and its order's zone. Without a time or a zone the job is
        /// left as it is. The job is not saved.
        /// </summary>
        public static MaterialJob CalculateTimeEstimateFields(MaterialJob job, string time, string zoneCode, ZalroniaDataContext dc)
        {
            // An empty time argument falls back to the job's stored time.
            if (string.IsNullOrEmpty(time))
            {
                time = job.Time;
            }

            int? zoneId = job.MaterialOrder != null ? job.MaterialOrder.ZoneId : null;
            if (!string.IsNullOrEmpty(zoneCode))
            {
                // An unknown or deleted zone code keeps the order's zone.
                zoneId = dc.Zones.Where(a => a.Code == zoneCode && a.Deleted == false).Select(a => (int?)a.Id).FirstOrDefault() ?? zoneId;
            }

            // With no time or no zone, the job is returned untouched.
            if (string.IsNullOrEmpty(time) || zoneId == null)
            {
                return job;
            }

            // ZoneRateHelper works out the estimates from the time, the zone and the job's outlet.
            var timeDetails = ZoneRateHelper.AddZoneToSite(time, zoneId.Value, job.OutletId, dc);
            job.TimeEstZoneRate = timeDetails.EstDispatchTime;
            // EstTimeToSite is stored as text, and "" when there is no estimate.
            job.EstTimeToSite = timeDetails.EstTimeToSite.HasValue ? timeDetails.EstTimeToSite.Value.ToString() : "";
            // Miles is overwritten only when the zone rate gives a value; otherwise the job's
            // existing miles stay.
            if (timeDetails.Miles.HasValue)
            {
                job.Miles = timeDetails.Miles;
            }

            return job;
        }
    }
}
