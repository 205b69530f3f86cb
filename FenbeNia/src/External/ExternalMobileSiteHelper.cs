/*
 * Pushes outlets, vehicles, hauliers, users, drivers, locations and material order lines to the
 * mobile site, and turns returned mobile messages into material jobs. Each Send method loads one
 * kind of record, flattens each row into a header section of named string fields, and queues it
 * with SaveToQue for the Mobile target under the same site name, so the field names are what the
 * receiving side reads. CreateJob works the other way: it reads the key/value items of one stored
 * external message and creates a job for the material order item it names. It then fills in times,
 * signatures and the haulier reference, sends the parent order back out, and may schedule the job
 * on a mobile vehicle. The methods share no state beyond the data context passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;
using System.Web.Security;
using ZalroniaStoreDatabase;
using Zalronia.Core;
using Zalronia.Core.External;

namespace FenbeNia.External
{
    /// <summary>
    /// Static helpers built on CreateHeaderSection and SaveToQue, which come from ExternalBase.
    /// </summary>
    public class ExternalMobileSiteHelper : ExternalBase
    {
        /// <summary>
        /// Sends every outlet flagged MobileSite. Deleted outlets are not filtered out; their state
        /// travels in the deleted field.
        /// </summary>
        public static void SendOutlets(string user, ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc)
        {
            var outlets = dc.Outlets.Where(a => a.MobileSite == true);

            foreach (var outlet in outlets)
            {
                ExchangeItem itemheader = CreateHeaderSection(outlet.Id, "outlet", default(DataType));

                itemheader.Items.Add(new ExchangeRecordItem { Name = "ou_outlet_name", Value = outlet.Name });
                itemheader.Items.Add(new ExchangeRecordItem { Name = "ou_activity_code", Value = outlet.Code });
                // The waste code and issued-by fields are always sent empty.
                itemheader.Items.Add(new ExchangeRecordItem { Name = "ou_waste_code", Value = "" });
                // An outlet without a location sends an empty code instead of dereferencing null.
                itemheader.Items.Add(new ExchangeRecordItem { Name = "ou_loc_code", Value = outlet.Location != null ? outlet.Location.Code : "" });
                itemheader.Items.Add(new ExchangeRecordItem { Name = "ou_issued_by", Value = "" });
                itemheader.Items.Add(new ExchangeRecordItem { Name = "ou_address1", Value = outlet.Address1 });
                itemheader.Items.Add(new ExchangeRecordItem { Name = "ou_address2", Value = outlet.Address2 });
                itemheader.Items.Add(new ExchangeRecordItem { Name = "ou_address3", Value = outlet.Address3 });
                // Town and Postcode fill the fourth and fifth address slots.
                itemheader.Items.Add(new ExchangeRecordItem { Name = "ou_address4", Value = outlet.Town });
                itemheader.Items.Add(new ExchangeRecordItem { Name = "ou_address5", Value = outlet.Postcode });
                itemheader.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = outlet.Deleted.ToString() });

                // The queue key is the outlet id as text, matching the id given to the header.
                SaveToQue(TargetType.Mobile, itemheader, outlet.Id.ToString(), "zalroniasite", user, dc);
            }
        }
        /// <summary>
        /// Sends only vehicles with CreatedByWeighbridge false. Deleted ones are included and
        /// marked through the deleted field.
        /// </summary>
        public static void SendVehicles(string user, ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc)
        {
            var vehicles = dc.Vehicles.Where(a => a.CreatedByWeighbridge == false);

            foreach (var vehicle in vehicles)
            {
                ExchangeItem itemheader = CreateHeaderSection(vehicle.Id, "vehicle", default(DataType));

                itemheader.Items.Add(new ExchangeRecordItem { Name = "v_vehicle_reg_no", Value = vehicle.Registration });
                itemheader.Items.Add(new ExchangeRecordItem { Name = "v_vehicle_descr", Value = vehicle.Description });
                // The owner code is the linked supplier's code, or empty when there is no
                // supplier.
                itemheader.Items.Add(new ExchangeRecordItem { Name = "v_owner_code", Value = vehicle.Supplier != null ? vehicle.Supplier.Code : "" });
                itemheader.Items.Add(new ExchangeRecordItem { Name = "v_vehicle_id_no", Value = "" });
                itemheader.Items.Add(new ExchangeRecordItem { Name = "v_carrier_reg", Value = vehicle.CarrierId });
                itemheader.Items.Add(new ExchangeRecordItem { Name = "v_vehicle_type", Value = vehicle.VehicleType != null ? vehicle.VehicleType.Code : "" });
                itemheader.Items.Add(new ExchangeRecordItem { Name = "v_stop", Value = "" });
                itemheader.Items.Add(new ExchangeRecordItem { Name = "v_location", Value = vehicle.Location != null ? vehicle.Location.Code : "" });
                itemheader.Items.Add(new ExchangeRecordItem { Name = "v_driver", Value = vehicle.Driver != null ? vehicle.Driver.Code : "" });
                itemheader.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = vehicle.Deleted.ToString() });

                SaveToQue(TargetType.Mobile, itemheader, vehicle.Id.ToString(), "zalroniasite", user, dc);
            }
        }
        /// <summary>
        /// Sends only suppliers flagged as hauliers, deleted ones included.
        /// </summary>
        public static void SendSuppliers(string user, ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc)
        {
            var suppliers = dc.Suppliers.Where(a => a.Haulier == true);

            foreach (var supplier in suppliers)
            {
                ExchangeItem itemheader = CreateHeaderSection(supplier.Id, "supplier", default(DataType));

                itemheader.Items.Add(new ExchangeRecordItem { Name = "su_supplier_code", Value = supplier.Code });
                itemheader.Items.Add(new ExchangeRecordItem { Name = "su_supplier_name", Value = supplier.Name });
                itemheader.Items.Add(new ExchangeRecordItem { Name = "su_supplier_add1", Value = supplier.Address1 });
                itemheader.Items.Add(new ExchangeRecordItem { Name = "su_supplier_add2", Value = supplier.Address2 });
                itemheader.Items.Add(new ExchangeRecordItem { Name = "su_supplier_add3", Value = supplier.Address3 });
                itemheader.Items.Add(new ExchangeRecordItem { Name = "su_supplier_add4", Value = supplier.Town });
                itemheader.Items.Add(new ExchangeRecordItem { Name = "su_supplier_pc", Value = supplier.Postcode });

                // Takes the first non-deleted contact with a non-empty office telephone. Telephone
                // and fax both come from that one contact, so the fax can be empty even if another
                // contact has one.
                var firstOrDefault = supplier.Contacts.FirstOrDefault(a => a.Deleted == false && a.OfficeTel != "");

                // With no such contact the tel and fax fields are left out entirely rather than
                // sent empty, so the record has two fewer fields.
                if (firstOrDefault != null)
                {
                    itemheader.Items.Add(new ExchangeRecordItem { Name = "su_supplier_tel", Value = firstOrDefault.OfficeTel });
                    itemheader.Items.Add(new ExchangeRecordItem { Name = "su_supplier_fax", Value = firstOrDefault.Fax});
                }

                itemheader.Items.Add(new ExchangeRecordItem { Name = "su_wcld", Value = supplier.WasteCarriersId });
                // The expiry is formatted as a short date in the current culture, or left empty
                // when there is no expiry.
                itemheader.Items.Add(new ExchangeRecordItem { Name = "su_wcldexpiry", Value = supplier.WCIdExpiry == null ? "" : supplier.WCIdExpiry.Value.ToShortDateString() });

                itemheader.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = supplier.Deleted.ToString() });

                SaveToQue(TargetType.Mobile, itemheader, supplier.Id.ToString(), "zalroniasite", user, dc);
            }
        }
        /// <summary>
        /// Sends every membership user, with no filter on deleted or locked state.
        /// </summary>
        public static void SendUsers(string user, ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc)
        {
            MembershipUserCollection users = Membership.GetAllUsers();
            // The collection is copied into an array of the same size so it can be walked as
            // MembershipUser items.
            MembershipUser[] usersArray = new MembershipUser[users.Count];
            users.CopyTo(usersArray, 0);

            foreach (MembershipUser mUser in usersArray)
            {
                // Every user gets header id 0 and queue key "0", so user records differ only by
                // their username field.
                ExchangeItem itemheader = CreateHeaderSection(0,"user", default(DataType));

                itemheader.Items.Add(new ExchangeRecordItem { Name = "username", Value = mUser.UserName});
                // The password field holds whatever MembershipHelper.GetUserPasswordHash returns
                // for this user name, looked up once per user.
                itemheader.Items.Add(new ExchangeRecordItem { Name = "password", Value = MembershipHelper.GetUserPasswordHash(mUser.UserName, dc) });
                itemheader.Items.Add(new ExchangeRecordItem { Name = "email", Value = mUser.Email });
                itemheader.Items.Add(new ExchangeRecordItem { Name = "fullname", Value = mUser.UserName });

                SaveToQue(TargetType.Mobile, itemheader, "0", "zalroniasite", user, dc);
            }
        }
        /// <summary>
        /// Sends all drivers. The identity Select applies no filter, so deleted drivers go too,
        /// marked by the deleted field.
        /// </summary>
        public static void SendDrivers(string user, ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc)
        {
            var drivers = dc.Drivers.Select(a => a);

            foreach (var driver in drivers)
            {
                ExchangeItem itemheader = CreateHeaderSection(driver.Id, "driver", default(DataType));

                itemheader.Items.Add(new ExchangeRecordItem { Name = "driver_code", Value = driver.Code });
                itemheader.Items.Add(new ExchangeRecordItem { Name = "driver_name", Value = driver.Name });
                itemheader.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = driver.Deleted.ToString() });

                SaveToQue(TargetType.Mobile, itemheader, driver.Id.ToString(), "zalroniasite", user, dc);
            }
        }
        public static void SendLocations(string user, ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc)
        {
            // Distinct compares all four fields of the anonymous type, so outlets sharing a
            // location yield one record. For example, three mobile-site outlets, two of them at
            // the same location, produce two location records.
            var uniqueLocations = dc.Outlets.Where(a => a.MobileSite == true && a.Location != null).Select(a => new { Id = a.Location.Id, Code = a.Location.Code, Name = a.Location.Description, Deleted = a.Location.Deleted }).Distinct();

            //Send the unique locations
            foreach (var location in uniqueLocations)
            {
                ExchangeItem itemheader = CreateHeaderSection(location.Id, "location", default(DataType));

                itemheader.Items.Add(new ExchangeRecordItem { Name = "location_code", Value = location.Code });
                itemheader.Items.Add(new ExchangeRecordItem { Name = "location_name", Value = location.Name });
                itemheader.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = location.Deleted.ToString() });

                SaveToQue(TargetType.Mobile, itemheader, location.Id.ToString(), "zalroniasite", user, dc);
            }
        }
        /// <summary>
        /// Sends order lines only when they have an order and an outlet that is on a mobile site.
        /// </summary>
        public static void SendMaterialOrderItems(string user, ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc)
        {
            var materialorderitems = dc.MaterialOrderItems.Where(a => a.MaterialOrder != null && a.Outlet != null && a.Outlet.MobileSite == true);

            foreach (var materialorderitem in materialorderitems)
            {
                ExchangeItem itemheader = CreateHeaderSection(materialorderitem.Id, "materialorderitem", default(DataType));

                // The item id is also sent as a field, besides being the header id.
                itemheader.Items.Add(new ExchangeRecordItem { Name = "wsid", Value = materialorderitem.Id.ToString() });
                itemheader.Items.Add(new ExchangeRecordItem { Name = "orderno", Value = materialorderitem.MaterialOrder.OrderNo.ToString() });
                // Account number and name are empty when the order has no account.
                itemheader.Items.Add(new ExchangeRecordItem { Name = "accno", Value = materialorderitem.MaterialOrder.Account != null ? materialorderitem.MaterialOrder.Account.AccountNo : "" });
                itemheader.Items.Add(new ExchangeRecordItem { Name = "accname", Value = materialorderitem.MaterialOrder.Account != null ? materialorderitem.MaterialOrder.Account.Name : "" });
                itemheader.Items.Add(new ExchangeRecordItem { Name = "addname", Value = materialorderitem.MaterialOrder.DeliveryAddressName });
                itemheader.Items.Add(new ExchangeRecordItem { Name = "addline1", Value = materialorderitem.MaterialOrder.DeliveryAddressLine1 });
                itemheader.Items.Add(new ExchangeRecordItem { Name = "addline2", Value = materialorderitem.MaterialOrder.DeliveryAddressLine2 });
                itemheader.Items.Add(new ExchangeRecordItem { Name = "addline3", Value = materialorderitem.MaterialOrder.DeliveryAddressLine3 });
                itemheader.Items.Add(new ExchangeRecordItem { Name = "addline4", Value = materialorderitem.MaterialOrder.DeliveryAddressLine4 });
                itemheader.Items.Add(new ExchangeRecordItem { Name = "addpostcode", Value = materialorderitem.MaterialOrder.DeliveryAddressPostcode });
                itemheader.Items.Add(new ExchangeRecordItem { Name = "product", Value = materialorderitem.Product != null ? materialorderitem.Product.Code : "" });
                itemheader.Items.Add(new ExchangeRecordItem { Name = "unit", Value = materialorderitem.UnitOfSale != null ? materialorderitem.UnitOfSale.Code : "" });
                itemheader.Items.Add(new ExchangeRecordItem { Name = "outlet", Value = materialorderitem.Outlet != null ? materialorderitem.Outlet.Code : "" });
                // The unit price is turned into text with the current culture's number format.
                itemheader.Items.Add(new ExchangeRecordItem { Name = "ppu", Value = materialorderitem.UnitPrice.ToString() });
                itemheader.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = materialorderitem.Deleted.ToString() });

                SaveToQue(TargetType.Mobile, itemheader, materialorderitem.Id.ToString(), "zalroniasite", user, dc);
            }
        }        

        /// <summary>
        /// Builds a material job from one external message. It runs only when the message exists,
        /// is not deleted, mobile messenger server messages are enabled, and the message names an
        /// existing material order item. Otherwise it returns without doing anything.
        /// </summary>
        public static void CreateJob(long msgId, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage, FenbeNia.Messaging.ZalroniaMessageContext mc)
        {
            // Deleted messages are treated as missing. A null result skips the whole method.
            var externalMsg = dc.ExternalMsgs.Where(a => a.Deleted == false && a.Id == msgId).FirstOrDefault();

            // The default job date is the current time as culture-formatted text. It is used when
            // no non-empty ct_date item arrives.
            string date = DateTime.Now.ToString();
            string regNo = "";
            string notes = "";
            string shortnotes = "";
            string outletcode = "";
            string sigby = "";
            string custorderno = "";
            string ticketno = "";
            string driver = "";
            string time_1 = "";
            string time_2 = "";

            string haulierreference = "";

            // Holds a value only when the ct_regno branch picks a mobile vehicle that schedules
            // materials.
            int? vehicKeyId = null;

            if (externalMsg != null && AppConfig.Value.EnableMobileMessengerServerMessages == true)
            {
                try
                {
                    // Only non-deleted items count, both for finding the order item and in the key
                    // loop below.
                    var msgItems = externalMsg.ExternalMsgItems.Where(at => at.Deleted == false);

                    // This lookup matches the key exactly, while the loop below lower-cases keys.
                    var materialOrderItemIdStr = msgItems.Where(at => at.Key == "ct_bt_unique").Select(at => at.Value).FirstOrDefault();
                    var materialOrderItemId = SettingsHelper.CastAsLong(materialOrderItemIdStr, null);

                    MaterialJobSources jobSource = MaterialJobSources.MaterialHandHeld;// For data transfer of mobile site jobs onto scanners.
                    // A missing ct_bt_unique item, or one that yields no id, means no job is made.
                    if (materialOrderItemId != null)
                    {
                        // If the id matches no order item, nothing further happens, including the
                        // send-back of the order.
                        var materialOrderItem = dc.MaterialOrderItems.FirstOrDefault(g => g.Id == materialOrderItemId);
                        byte[] sigimg1 = null;
                        byte[] sigimg2 = null;
                        // Quantity stays 0 unless a non-empty ct_qty item arrives.
                        decimal? qty = 0;
                        if (materialOrderItem != null)
                        {
                            foreach (var item in msgItems)
                            {
                                // Keys are lower-cased, so matching ignores case. If a key appears
                                // twice, the later item overwrites the earlier one, except that
                                // empty ct_date or ct_qty values never overwrite. Unlisted keys
                                // are ignored.
                                switch (item.Key.ToLower())
                                {
                                    case "ct_date":
                                        // An empty ct_date keeps the current-time default rather
                                        // than blanking the date.
                                        if (!string.IsNullOrEmpty(item.Value))
                                        {
                                            date = item.Value;
                                        }
                                        break;
                                    case "notes":
                                        notes = item.Value;
                                        break;
                                    case "shortnotes":
                                        shortnotes = item.Value;
                                        break;
                                    case "ct_outlet":
                                        outletcode = item.Value;
                                        break;
                                    case "submitteduser":
                                        sigby = item.Value;
                                        break;
                                    case "custorderno":
                                        custorderno = item.Value;
                                        break;
                                    case "ct_ticketno":
                                        break;
                                    case "ct_regno":
                                        regNo = item.Value;

                                        //mmp_145406
                                        if (VehicleScheduleHelperSettings.GetSettingsInstance(false, dc).ShowMobileSiteJobsOnMaterialHandhelds == true)
                                        {
                                            var veh = VehicleHelper.GetVehicleFromReg(item.Value, dc);

                                            // All three conditions must hold. Otherwise the source
                                            // stays MaterialHandHeld. A later ct_regno for a
                                            // non-qualifying vehicle does not undo an earlier
                                            // match.
                                            if (veh != null && veh.IsMobile && veh.ScheduleMaterials == true)
                                            {
                                                jobSource = MaterialJobSources.MOBILE_SITE;
                                                vehicKeyId = veh.Id;// Assign if scheduling enabled.
                                            }
                                        }

                                        break;
                                    case "ct_time_1":
                                        time_1 = item.Value;
                                        break;
                                    case "ct_time_2":
                                        time_2 = item.Value;
                                        break;
                                    case "ct_qty":
                                        if (!string.IsNullOrEmpty(item.Value))
                                        {
                                            // A value Convert.ToDecimal can't parse throws here,
                                            // before any job is created, so control goes to the
                                            // catch block and no job is made.
                                            qty = Convert.ToDecimal(item.Value);
                                        }
                                        break;
                                    case "ct_haulier_ref":
                                        haulierreference = item.Value;
                                        break;
                                    case "ct_driver":
                                        driver = item.Value;
                                        break;
                                    case "ct_tick_id":
                                        // Signature images stay null when their items are absent,
                                        // and null is then written over the job's signatures.
                                        sigimg1 = item.ImageData;
                                        break;
                                    case "ct_62_id":
                                        sigimg2 = item.ImageData;
                                        break;
                                }
                            }

                            // The job always carries exactly one item: this order line with the
                            // received quantity.
                            List<MaterialJobHelper.JobItem> jobItems = new List<MaterialJobHelper.JobItem>();
                            jobItems.Add(new MaterialJobHelper.JobItem()
                            {
                                MaterialOrderItemId = materialOrderItemId.GetValueOrDefault(),
                                Product = materialOrderItem.Product != null ? materialOrderItem.Product.Description : "",
                                ProductCode = materialOrderItem.Product != null ? materialOrderItem.Product.Code : "",
                                Qty = qty,
                            });

                            // Creates the job against the line's parent order as an account job
                            // with status NotComplete. It passes the date text, notes, load size,
                            // outlet code, signer and customer order number, plus the job source
                            // chosen above. The returned id may be null.
                            var jobId = MaterialJobHelper.CreateUpdateJob(
                                            PaymentMethodType.Account,
                                            null,
                                            materialOrderItem.MaterialOrderId,
                                            null,
                                            null,
                                            jobItems,
                                            JobStatusType.NotComplete,
                                            date,
                                            shortnotes,
                                            notes,
                                            "",
                                            materialOrderItem.MaterialOrder.LoadSize,
                                            null,
                                            null,
                                            null,
                                            null,
                                            null,
                                            false,
                                            outletcode,
                                            ticketno,
                                            sigby,
                                            custorderno,
                                            null,
                                            "",
                                            null,
                                            null,
                                            dc,
                                            null,
                                            jobSource);

                            MaterialJob materialJob = null;

                            if (jobId != null)
                            {
                                // The job is reloaded from the context so the fields
                                // CreateUpdateJob doesn't take can be set on it.
                                materialJob = dc.MaterialJobs.FirstOrDefault(g => g.Id == jobId.Value);

                                if (materialJob != null)
                                {
                                    if (!string.IsNullOrEmpty(time_1))
                                    {
                                        //Using convert on time_1 and time_2 will fail if the time format is different in future
                                        materialJob.TimeOnDeliverSite = Convert.ToDateTime(Convert.ToDateTime(date).ToShortDateString() + " " + time_1);
                                    }

                                    if (!string.IsNullOrEmpty(time_2))
                                    {
                                        // Text that Convert.ToDateTime can't parse throws here,
                                        // after the job exists. The signatures, haulier reference,
                                        // order send-back and scheduling are then skipped, and
                                        // only the log entry remains.
                                        materialJob.TimeComplete = Convert.ToDateTime(Convert.ToDateTime(date).ToShortDateString() + " " + time_2);
                                    }
                                    // The ct_tick_id image is stored as signed by the submitting
                                    // user, and the ct_62_id image as signed by the driver.
                                    materialJob.FromEmployeeSignature = sigimg1;
                                    materialJob.FromEmployeeSignatureSignedBy = sigby;
                                    materialJob.FromOtherSignature = sigimg2;
                                    materialJob.FromOtherSignatureSignedBy = driver;
                                    materialJob.HaulierRef = haulierreference;
                                    // One SubmitChanges commits the times, signatures and haulier
                                    // reference together.
                                    dc.SubmitChanges();
                                }
                            }

                            #region Send Material Order back

                            // This runs even when no job id came back, as long as the order item
                            // was found.
                            ExternalMaterialOrderHelper.SendMaterialOrder(materialOrderItem.MaterialOrderId, dc, mc);// Sent here, don't rely on this being sent after link was found.

                            #endregion

                            // Scheduling needs the loaded job, so it is skipped when the job id
                            // was null or the job was not found.
                            if (materialJob != null)
                            {
                                #region Schedule for shownAsVisualStockItem
                                //Schedule after it's been committed to avoid a possible race condition
                                if (jobSource == MaterialJobSources.MOBILE_SITE)
                                {
                                    // Mobile-site jobs are always scheduled as Waste operations.
                                    var jobType = OperationJobType.Waste;

                                    string[] modules = ConfigHelper.GetInstalledModules(dc);

                                    // Uses the vehicle's schedule for today, not the job date.
                                    // vehicKeyId is set together with ZalroniaSiteHandHeld, so it
                                    // has a value whenever this branch runs.
                                    var vehic = VehicleScheduleHelper.GetVehicleScheduleForVehicleAndDate(vehicKeyId.Value, DateTime.Today, dc);
                                    // With no schedule for this vehicle today, nothing is
                                    // scheduled and the job keeps the ZalroniaSiteHandHeld source.
                                    if (vehic != null)
                                    {
                                        // Schedules the job on today's schedule for the vehicle.
                                        // It uses the job's tipping outlet, the submitting user,
                                        // and the configured options for linking a supplier on
                                        // vehicle assignment.
                                        var res = OperationsHelper.ScheduleJob(materialJob.Id, vehic.Id, jobType, materialJob.TippOutletId, false, null, null, sigby,
                                                            AppConfig.Value.Material.LinkSupplierOnAssignVehicle,
                                                            AppConfig.Value.Material.LinkSupplierIdFieldOnAssignVehicle,
                                                            dc, mc);
                                        // When scheduling returns nothing or reports the job
                                        // unassigned, the job falls back to the MaterialHandHeld
                                        // source with its mobile status set to Complete.
                                        if (res == null || !res.Assigned)
                                        {
                                            materialJob.Source = (int)MaterialJobSources.MaterialHandHeld;
                                            materialJob.StatusMobile = ((int)ExternalMaterialJobHelper.MaterialHandHeldStatuses.Complete).ToInt32();
                                        }

                                    }
                                }
                            }
                            #endregion
                        }
                    }
                }
                catch (Exception e)
                {
                    // Exceptions are logged and swallowed, so callers see a normal return. Only
                    // the message identifier, table and stack trace are written, not the exception
                    // message. externalMsg is non-null here because the try sits inside the null
                    // check.
                    LogHelper.LogEventTo4Net(string.Format("ExternalMobileSiteHelper.CreateJob() Id {0}, Tbale {1}, Error {2}", externalMsg.Identifier, externalMsg.Table, e.StackTrace));
                }
            }
        }
    }
}
