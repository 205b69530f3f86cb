/*
 * Turns a ticket message from a mobile site handheld into a completed material job. It first finds
 * or creates the vehicle and driver, sending any new record to devices. It then skips the message
 * if a job already carries its ticket Guid. Otherwise it builds job items from the order items the
 * message names, prices the dispatch and creates the job through MaterialJobHelper. It then fills
 * in times, signatures, source, status, notes and associated ticket numbers, saves, and resends
 * the order. Two settings are cached in static fields, and a loading job whose source ends as
 * Mobile_Site_Loading is put on today's vehicle schedule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FenbeNia.Messaging.ZalroniaSite;
using Zalronia.DataBase;
using FenbeNia.Messaging;
using FenbeNia;
using FenbeNia.External;
using System.Linq.Expressions;
using FenbeNia.Prices;
using Zalronia.Core;

namespace Zalronia.MobileMessageServer.MessageProcessing.ZalroniaSite
{
    public class Zalronia_Mobile_ZalroniaSiteTicketMessageProcessor
    {
        /// <summary>
        /// Cached setting values shared by every message this process handles; null means not yet
        /// loaded, or the parse gave no value, in which case the setting is read again on the next
        /// message and null is treated as false.
        /// </summary>
        private static bool? ShowMobileSiteJobsOnMaterialHandhelds, RevertToOriginalMobile_SiteDisplay;
        /// <summary>
        /// Requires the message's MaterialOrderId to name an order that is not deleted, otherwise
        /// it throws; a repeated TicketGuid is logged and ignored rather than treated as an error.
        /// </summary>
        internal static void Zalronia_Mobile_MobileSiteTicket(Zalronia_Mobile_MobileSiteTicket m, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {

            // The supplier may be null; then the new vehicle gets no SupplierId and the job is
            // given an empty haulier code.
            var supplier = dc.Suppliers.FirstOrDefault(s => s.Id == m.HaulierId);

            //Check if vehicle exists, if not create
            var vehicle = dc.Vehicles.FirstOrDefault(v => (v.Id == m.VehicleId || v.Registration == m.VehicleRegistration));

            // A vehicle matching either the message's VehicleId or its registration is reused, so
            // only a message matching neither creates a record.
            if (vehicle == null)
            {
                WelteBexLogHelper.Log.InfoFormat("Creating new vehicle. Registration: {0}", m.VehicleRegistration);

                vehicle = new Vehicle();
                vehicle.Created = DateTime.Now;
                vehicle.LastModified = DateTime.Now;
                vehicle.LastModifiedUser = m.Username;
                vehicle.Registration = m.VehicleRegistration;
                vehicle.IsMobile = true;
                // Stores the enum's numeric value: ToString("d") yields its decimal digits, which
                // Convert.ToInt32 parses back to an int.
                vehicle.MessagingSystem = Convert.ToInt32((MessagingSystem.ZalroniaLiveInHouse).ToString("d"));
                if (supplier != null)
                {
                    vehicle.SupplierId = supplier.Id;
                }

                dc.Vehicles.InsertOnSubmit(vehicle);
                // Submitting right after the insert makes vehicle.Id hold the stored key before it
                // is logged and sent to devices.
                dc.SubmitChanges();

                WelteBexLogHelper.Log.InfoFormat("Sending new vehicle to all devices. VehicleId: {0} Registration: {1}", vehicle.Id, vehicle.Registration);

                ExternalZalroniaLiveHelper.SendVehicles(vehicle.Id, dc, mc);
            }

            // Kept for the vehicle schedule lookup done after the job is saved.
            var VehicleId = vehicle.Id;

            //Check if driver exists, if not create
            var driver = dc.Drivers.FirstOrDefault(d => (d.Id == m.DriverId || d.Name == m.DriverName));

            // As with vehicles, a driver matching either the Id or the exact name is reused;
            // otherwise a non-internal driver is created and submitted so its Id can be sent.
            if (driver == null)
            {
                WelteBexLogHelper.Log.InfoFormat("Creating new driver. Name: {0}", m.DriverName);

                driver = new Driver();
                driver.Created = DateTime.Now;
                driver.CreatedBy = m.Username;
                driver.LastModified = DateTime.Now;
                driver.LastModifiedUser = m.Username;
                driver.Name = m.DriverName;
                driver.Internal = false;

                dc.Drivers.InsertOnSubmit(driver);
                dc.SubmitChanges();

                WelteBexLogHelper.Log.InfoFormat("Sending new driver to all devices. DriverId: {0} Name: {1}", driver.Id, driver.Name);

                ExternalZalroniaLiveHelper.SendDrivers(driver.Id, dc, mc);
            }
            
            // A null or empty TicketGuid makes the condition false for every row, so a message
            // without a Guid is never treated as a duplicate.
            var ticketExists = dc.MaterialJobs.Where(j => (!string.IsNullOrEmpty(m.TicketGuid) && j.Guid==m.TicketGuid)).Any();

            if (ticketExists)
            {
                WelteBexLogHelper.Log.WarnFormat("A material job already exists with Guid {0}. This message has not been processed. The job has not been updated.", m.TicketGuid);
            }
            else
            {
                WelteBexLogHelper.Log.InfoFormat("Creating MaterialJob. TicketNo: {0} Date: {1}", m.TicketNo, m.Date);

                // A reused ticket number is only warned about; the job is still created, so
                // several jobs can share one TicketNo.
                if (!string.IsNullOrEmpty(m.TicketNo))
                {
                    var existingTicketList = dc.MaterialJobs.Where(j => (j.TicketNo == m.TicketNo)).ToList();

                    if(existingTicketList.Count > 0)
                    {
                        var arrIds = existingTicketList.Select(j => j.Id).ToArray();
                        string strIds = string.Join(",", arrIds);
                        WelteBexLogHelper.Log.WarnFormat("TicketNo {0} is already used on JobId(s) {1}. This ticket will be inserted as a new job with the same ticket number.", m.TicketNo, strIds);
                    }
                }

                var items = new List<MaterialJobHelper.JobItem>();
                // Only the Id, LoadSize and customer order number are projected; a missing or
                // deleted order leads to the exception at the end of the method.
                var orderDetails = dc.MaterialOrders.Where(mo => (mo.Id == m.MaterialOrderId) && mo.Deleted == false).Select(mo =>  new { mo.Id, mo.LoadSize, mo.CustOrderNo }).FirstOrDefault();
                if (orderDetails != null)
                {
                    // Decides cash versus account payment; each valid item overwrites it with its
                    // order's CashSale, and with no valid items the job defaults to Account.
                    var cashJob = false;

                    //ok to be null
                    if (m.Items != null && m.Items.Count > 0)
                    {
                        foreach (var mstItem in m.Items)
                        {
                            var materialOrderItem = dc.MaterialOrderItems.FirstOrDefault(i => i.Id == mstItem.MaterialOrderItemId);

                            // An unknown order item is skipped with a warning rather than stopping
                            // the ticket, so the job is still created from the remaining items.
                            if (materialOrderItem == null)
                            {
                                WelteBexLogHelper.Log.WarnFormat("Unable to process ticket. MaterialOrderItemId {0} does not exist.", mstItem.MaterialOrderItemId);
                            }
                            else
                            {
                                cashJob = materialOrderItem.MaterialOrder.CashSale;

                                // Prices and tax come from the stored order item, not the message;
                                // only the quantity comes from the handheld, and a missing
                                // product, cost code or pen gives empty strings.
                                var mtItem = new MaterialJobHelper.JobItem()
                                {
                                    MaterialOrderItemId = mstItem.MaterialOrderItemId,
                                    Product = (materialOrderItem.Product != null ? materialOrderItem.Product.Description : ""),
                                    ProductCode = (materialOrderItem.Product != null ? materialOrderItem.Product.Code : ""),
                                    Qty = ((decimal?)mstItem.Quantity),
                                    HaulageCostUnitCode = materialOrderItem.HaulierCostCode == null ? "" : materialOrderItem.HaulierCostCode.ToString(),
                                    CustomerOrderNo = orderDetails.CustOrderNo,
                                    Nett = materialOrderItem.Nett,
                                    Vatt = materialOrderItem.Vat,
                                    Total = materialOrderItem.Total,
                                    PenCode = ((materialOrderItem.PenId != null && materialOrderItem.Pen != null) ? materialOrderItem.Pen.Code : ""),
                                    RebateHidden = materialOrderItem.RebateHidden,
                                    Tax = materialOrderItem.TaxAmount,
                                    HaulageCostUnitCost = materialOrderItem.HaulierUnitCost                                    
                                };

                                items.Add(mtItem);
                            }
                        }
                    }

                    // The job date is passed as text in 24-hour form with seconds, so 2:05 PM
                    // becomes 14:05:00 in the time part.
                    string date = m.Date.ToString("yyyy-MM-dd HH:mm:ss");
                    // The dispatch total handed to the job is the sum of its parts, e.g. Tax 5,
                    // Vatt 20 and Nett 100 give 125.
                    var dispatchCost = MaterialPriceHelper.CalculateDispatchCost(items, dc);
                    var paymentMethodType = cashJob ? PaymentMethodType.Cash : PaymentMethodType.Account;

                    // Creates the job directly in Complete status with no existing job passed, and
                    // returns the new job's Id for the updates below.
                    var jobId = MaterialJobHelper.CreateUpdateJob(paymentMethodType, null, orderDetails.Id, m.TicketNo, m.TicketGuid, 
                                                                        items, 
                                                                        JobStatusType.Complete,
                                                                        date,
                                                                        "",
                                                                        "",
                                                                        "",
                                                                        orderDetails.LoadSize == null ? default(decimal?) : (decimal)orderDetails.LoadSize,
                                                                        null,
                                                                        dispatchCost.Tax, 
                                                                        dispatchCost.Nett, 
                                                                        dispatchCost.Vatt, 
                                                                        (dispatchCost.Tax + dispatchCost.Vatt + dispatchCost.Nett), 
                                                                        false,
                                                                        m.OutletCode, 
                                                                        supplier == null ? "" : supplier.Code, 
                                                                        m.Username, 
                                                                        orderDetails.CustOrderNo, 
                                                                        "",
                                                                        "",
                                                                        "",
                                                                        null,
                                                                        dc);

                    // Non-empty Comments from the price calculation is taken as a failed price
                    // fetch and recorded against the account and address.
                    if (!string.IsNullOrEmpty(dispatchCost.Comments))
                    {
                        LoggedDataHelper.Log(LogAction.InternalChange, 
                            string.Format("Mobile process failed to fetch price for ticket {0}", m.TicketNo), 
                            Convert.ToInt32(m.AccountId), 
                            Convert.ToInt32(m.AddressId), 
                            Convert.ToString(jobId), 
                            Zalronia.Core.LogType.SystemCreated, 
                            m.DriverName, dc);
                    }
                    // Reloads the created job from the same context so the remaining fields can be
                    // set on the tracked entity and saved together.
                    var job = dc.MaterialJobs.FirstOrDefault(a => a.Id == jobId);
                    
                    var sb = new StringBuilder();
                    if (job != null)
                    {
                        // Only the last four characters of the device identifier go into the log
                        // text.
                        sb.AppendFormat("Material Job Ticket No {0} created by MOBILE SITE handheld dId '{1}' using Guid message {2} ", job.TicketNo, m.DeviceIdentifier.GetDeviceIdentifierLast4Chars(), m.TicketGuid);

                        job.ExternalRef1 = m.ExternalRef1;
                        job.ExternalRef2 = m.ExternalRef2;
                        job.ExternalRef3 = m.ExternalRef3;
                        job.ExternalRef4 = m.ExternalRef4;
                        job.ExternalRef5 = m.ExternalRef5;
                    }

                    LoggedDataHelper.Log(LogAction.Changed, sb.ToString(), Convert.ToInt32(m.AccountId), Convert.ToInt32(m.AddressId), job.Id.ToString(), Zalronia.Core.LogType.SystemCreated, m.DriverName, dc);

                    // A loading ticket fills the collect-site times; any other ticket fills the
                    // deliver-site times.
                    if (m.IsLoading)
                    {
                        job.TimeOnCollectSite = m.TimeOnSite;
                        job.TimeOnRouteToDeliver = m.TimeOffSite;
                    }
                    else
                    {
                        job.TimeOnDeliverSite = m.TimeOnSite;
                        job.TimeDelivered = m.TimeOffSite;
                    }

                    // Read from settings once and kept; the default "False" applies when the
                    // setting is absent.
                    if (ShowMobileSiteJobsOnMaterialHandhelds==null) {
                        var ShowMobileSiteJobsOnMaterialHandhelds_STR = "showmobilesitejobsonmaterialhandhelds";
                        ShowMobileSiteJobsOnMaterialHandhelds = FenbeNia.ParseHelper.TryParseBool(SettingsHelper.LoadSettingWithDefault(ShowMobileSiteJobsOnMaterialHandhelds_STR, false.ToString(), dc));
                    }

                    // Unless the setting is true, the job's completion time is set to the time the
                    // vehicle left site.
                    if (ShowMobileSiteJobsOnMaterialHandhelds==null || ShowMobileSiteJobsOnMaterialHandhelds==false) {
                        job.TimeComplete = m.TimeOffSite;
                    }


                    // Loaded lazily in the same way as the setting above.
                    if (RevertToOriginalMobile_SiteDisplay == null)
                    {
                        var RevertToOriginalMobile_SiteDisplay_STR = "reverttooriginalmobile_sitedisplay";
                        RevertToOriginalMobile_SiteDisplay = FenbeNia.ParseHelper.TryParseBool(SettingsHelper.LoadSettingWithDefault(RevertToOriginalMobile_SiteDisplay_STR, false.ToString(), dc));
                    }

                    // With the setting off, loading tickets sign the From side and delivery
                    // tickets the To side; with it on, every ticket signs the From side.
                    if (RevertToOriginalMobile_SiteDisplay == null || RevertToOriginalMobile_SiteDisplay == false)
                    {
                        if (m.IsLoading)
                        {
                            //signatures
                            if (m.UserSignatureData != null)
                            {
                                // Signature images are passed through RemoveTransparency before
                                // storing, while the signed-by names are set even when no image
                                // was sent.
                                job.FromEmployeeSignature = m.UserSignatureData.RemoveTransparency();
                            }
                            if (m.DriverSignatureData != null)
                            {
                                job.FromOtherSignature = m.DriverSignatureData.RemoveTransparency();
                            }

                            job.FromEmployeeSignatureSignedBy = m.Username;
                            job.FromOtherSignatureSignedBy = m.DriverName;
                        }
                        else
                        {
                            //signatures
                            if (m.UserSignatureData != null)
                            {
                                job.ToEmployeeSignature = m.UserSignatureData.RemoveTransparency();
                            }
                            if (m.DriverSignatureData != null)
                            {
                                job.ToOtherSignature = m.DriverSignatureData.RemoveTransparency();
                            }

                            job.ToEmployeeSignatureSignedBy = m.Username;
                            job.ToOtherSignatureSignedBy = m.DriverName;
                        }
                    }
                    else
                    {
                        //signatures
                        if (m.UserSignatureData != null)
                        {
                            job.FromEmployeeSignature = m.UserSignatureData.RemoveTransparency();
                        }
                        if (m.DriverSignatureData != null)
                        {
                            job.FromOtherSignature = m.DriverSignatureData.RemoveTransparency();
                        }

                        job.FromEmployeeSignatureSignedBy = m.Username;
                        job.FromOtherSignatureSignedBy = m.DriverName;
                    }

                    if (supplier != null)
                    {
                        job.HaulierIdSetOnVehicleAssign = supplier.Id;
                    }
                    // The haulier reference and registration text are copied onto the job whether
                    // or not the vehicle record was newly created.
                    job.HaulierRef = m.ReferenceNumber;
                    job.Vehicle = m.VehicleRegistration;

                    
                    //Assign externalrefs etc to associated ticket nos
                    var associatedTicketNos = new StringBuilder();
                    // Each saved job item is matched to the first message item with the same
                    // MaterialOrderItemId to carry its weights and reference onto the job.
                    foreach (var mji in job.MaterialJobItems)
                    {
                        var item = m.Items.FirstOrDefault(mobileSite_MaterialJobItem => mobileSite_MaterialJobItem.MaterialOrderItemId == mji.MaterialOrderItemId);
                        if(null != item)
                        {
                            // Returns null when the item has no weights and no reference, so such
                            // items add nothing to the log.
                            var associatedTicketNo = CreateWeighedJobAssociatedTicketNo(mji.Id, item, job, m, dc, mc);
                            if (null != associatedTicketNo)
                                associatedTicketNos.Append(associatedTicketNo.Value+"<br />");
                        }
                    }
                    var log = associatedTicketNos.ToString();
                    if(String.IsNullOrWhiteSpace(log) == false)
                    {
                        LoggedDataHelper.Log(LogAction.Changed, string.Format("Job Associated Tickets of the Material Job {0} <br />{1}", job.TicketNo, log), Convert.ToInt32(m.AccountId), Convert.ToInt32(m.AddressId), job.Id.ToString(), Zalronia.Core.LogType.SystemCreated, m.DriverName, dc);
                    }

                    // A missing setting value counts as false here.
                    var showMobileSiteJobsOnMaterialHandhelds = ShowMobileSiteJobsOnMaterialHandhelds.HasValue && ShowMobileSiteJobsOnMaterialHandhelds.Value;
                    if (showMobileSiteJobsOnMaterialHandhelds)
                    {
                        var vehicleData = VehicleHelper.GetVehicleFromReg(m.VehicleRegistration, dc);

                        // Only a loading ticket on a mobile vehicle that schedules materials gets
                        // the loading source and Complete status; every other path gives delivery
                        // source and OnDeliverSite.
                        if (vehicleData != null && vehicleData.IsMobile)
                        {
                            if (m.IsLoading)
                            {
                                if (vehicleData.ScheduleMaterials)
                                {
                                    job.Source = (int)MaterialJobSources.Mobile_Site_Loading;
                                    job.StatusMobile = (int)ExternalMaterialJobHelper.MaterialHandHeldStatuses.Complete;
                                }
                                else
                                {
                                    job.Source = (int)MaterialJobSources.Mobile_Site_Delivery;
                                    job.StatusMobile = (int)ExternalMaterialJobHelper.MaterialHandHeldStatuses.OnDeliverSite;
                                }
                            }
                            else
                            {
                                job.Source = (int)MaterialJobSources.Mobile_Site_Delivery;
                                job.StatusMobile = (int)ExternalMaterialJobHelper.MaterialHandHeldStatuses.OnDeliverSite;
                            }
                        }
                        else
                        {
                            //Continue as before with MobileSiteDelivery
                            job.Source = (int)MaterialJobSources.Mobile_Site_Delivery;
                            job.StatusMobile = (int)ExternalMaterialJobHelper.MaterialHandHeldStatuses.OnDeliverSite;
                        }
                    }
                    else
                    {
                        job.Source = (int)MaterialJobSources.Mobile_Site_Delivery;
                        job.StatusMobile = (int)ExternalMaterialJobHelper.MaterialHandHeldStatuses.OnDeliverSite;
                    }

                    //Add this to the job
                    job.Driver = m.DriverName;

                    //Mobile notes
                    if (m.IsLoading)
                    {
                        job.MobileCollectionNotes = m.Notes;
                    }
                    else
                    {
                        job.MobileDeliveryNotes = m.Notes;
                    }

                    // Saves all job changes, including associated ticket numbers, before the order
                    // is resent so devices receive current state.
                    dc.SubmitChanges();

                    WelteBexLogHelper.Log.InfoFormat("Sending items on MaterialOrderId {0} to all ZalroniaSite devices.", m.MaterialOrderId);

                    ExternalMaterialOrderHelper.SendMaterialOrder(m.MaterialOrderId, dc, mc);

                    // Loading jobs are put on the vehicle's schedule for today; if there is no
                    // schedule or the job is not assigned, the job falls back to delivery source
                    // and status.
                    if (job?.Source == (int)MaterialJobSources.Mobile_Site_Loading)
                    {
                        var modules = ConfigHelper.GetInstalledModules(dc);
                        
                        var vehicleSchedule =  VehicleScheduleHelper.GetVehicleScheduleForVehicleAndDate(VehicleId, DateTime.Today, dc);
                        OperationsHelper.JobScheduleOut jobSchedule = null;
                        if (vehicleSchedule != null)
                            jobSchedule = OperationsHelper.ScheduleJob(job.Id, vehicleSchedule.Id, OperationJobType.Material, job.TippOutletId, false, null, null,m.Username, false, false, dc, mc);

                        if (jobSchedule == null || jobSchedule.Assigned == false)
                        {
                            job.Source = (int)MaterialJobSources.Mobile_Site_Delivery;
                            job.StatusMobile = (int)ExternalMaterialJobHelper.MaterialHandHeldStatuses.OnDeliverSite;
                        }
                        // Saves the fallback source and status; when scheduling succeeded nothing
                        // changes here.
                        dc.SubmitChanges();
                    }
                }
                else
                {
                    var msgAccountId = string.Format("Zalronia_Mobile_MobileSiteTicket Ignored m.MaterialOrderId ({0}) not found for new TicketNo ({1})", m.MaterialOrderId, m.TicketNo);
                    WelteBexLogHelper.Log.InfoFormat(msgAccountId);
                    // The exception carries the same text as the log so the caller sees why the
                    // ticket was not processed.
                    throw new Exception(msgAccountId);
                }

            }            
        }

        /// <summary>
        /// Builds one associated ticket number for a job item from the handheld's weights and
        /// reference and adds it to the job, leaving the save to the caller; returns null when
        /// there is nothing to record.
        /// </summary>
        static JobAssociatedTicketNo CreateWeighedJobAssociatedTicketNo(long? MaterialJobItemId, MobileSiteTicketItem item, MaterialJob job, Zalronia_Mobile_MobileSiteTicket m, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            JobAssociatedTicketNo jtn = null;
            // Any one weight or a non-blank item reference is enough to create a record.
            if(item.TareWeight.HasValue || item.GrossWeight.HasValue || item.NetWeight.HasValue || !String.IsNullOrWhiteSpace(item.ReferenceNumber))
            {
                var value = "";
                string tare = item.TareWeight.HasValue ? string.Format(", Tare Weight: {0}", item.TareWeight.Value) : "";
                string gross = item.GrossWeight.HasValue ? string.Format(", Gross Weight: {0}", item.GrossWeight.Value) : "";
                string net = item.NetWeight.HasValue ? string.Format(", Net Weight: {0}", item.NetWeight.Value) : "";
                // Reference falls back from the item's reference to the message's, then to "No
                // ref".
                string itemRef = !String.IsNullOrWhiteSpace(item.ReferenceNumber) ? item.ReferenceNumber : (!String.IsNullOrWhiteSpace(m.ReferenceNumber) ? m.ReferenceNumber : "No ref");

                // The storage mode is read from service settings on each call.
                var AssociatedTicketNoStorageModeMobileSite = ServiceSettingsHelper.GetSettingsInstance(false, dc).AssociatedTicketNoStorageModeMobileSite;
                switch (AssociatedTicketNoStorageModeMobileSite)
                {
                    // Data mode stores only the item's own reference, with no weights.
                    case JobAssociatedTicketNosValueModes.Data: // Use Data
                        value = item.ReferenceNumber;
                        break;
                    case JobAssociatedTicketNosValueModes.Mixed:
                    // Mixed, or any other mode, stores a readable summary, e.g. item ref blank,
                    // message ref R1, tare 12.5 gives "Ref: R1, Tare Weight: 12.5".
                    default:
                        //use mixed:
                        value = String.Format("Ref: {0}{1}{2}{3}", itemRef, tare, gross, net);
                        break;
                }
                // Location is true for delivery tickets; LocationType marks loading as FromFactory
                // and delivery as ToUserSite.
                jtn = new JobAssociatedTicketNo()
                {
                    Location = !m.IsLoading,
                    Created = DateTime.Now,
                    CreatedBy = string.Format("Zalronia_Mobile_MobileSiteTicket Guid({0}) Device: {1}", m.TicketGuid, m.DeviceIdentifier),
                    Value = value,
                    Qty = item.Quantity == null ? default(decimal?) : (decimal)item.Quantity,

                    MaterialJobId = job.Id,
                    MaterialJobItemId = MaterialJobItemId,
                    LocationType = m.IsLoading ? (int)LocationType.FromFactory : (int)LocationType.ToUserSite
                };
                // Adding to the job's collection links the record so the caller's next
                // SubmitChanges stores it.
                job.JobAssociatedTicketNos.Add(jtn);
            }
            return jtn;
        }
    }
}
