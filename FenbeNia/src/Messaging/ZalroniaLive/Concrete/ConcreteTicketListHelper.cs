/*
 * Builds one ticket-list message from a set of RMC jobs and material jobs, reading everything
 * through the shared data context dc. CreateTicketListMessage looks up each job again in dc and
 * skips any that is missing or deleted. It gives each remaining job a string key prefixed RMC or
 * MAT, saving a new key to the database the first time. The key then links the three entries that
 * job adds: a job record built from one product item plus order-item quantities, an account and
 * site address record, and a catalogue of the job's other items. Each builder has one overload per
 * job kind, and the two kinds differ mainly in which fields are filled and where quantities come
 * from.
 */
using Zalronia.DataBase;
using System.Linq;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;


namespace FenbeNia.Messaging.ZalroniaLive.Concrete
{
    /// <summary>
    /// Class used to build concrete ticket list messages
    /// </summary>
    public class ConcreteTicketListHelper
    {
        /// <summary>
        /// Creates and populates message object to be sent to zalronialive system. 
        /// </summary>
        /// <param name="rmcJobs"></param>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static Zalronia_ZalroniaLiveConcreteJob_Server_TicketList CreateTicketListMessage(List<RMCJob> rmcJobs, List<MaterialJob> materialJobs, ZalroniaDataContext dc)
        {
            //Create message Object

            Zalronia_ZalroniaLiveConcreteJob_Server_TicketList message = new Zalronia_ZalroniaLiveConcreteJob_Server_TicketList();

            //Loop through each RMC job
            if (rmcJobs != null)
            {

                foreach (RMCJob rmcJob in rmcJobs)
                {
                    // A new key is made for every job but is kept only when the job has none yet.
                    // The RMC prefix keeps these keys apart from the MAT keys given to material
                    // jobs.
                    string guid = string.Format("RMC{0}", Guid.NewGuid().ToString());

                    // The passed job supplies the data for the three builders, but it is first
                    // looked up again in dc by Id. A job that is missing there, or flagged
                    // deleted, adds nothing to any of the message's lists.
                    RMCJob rmcJobTemp = dc.RMCJobs.FirstOrDefault(a => a.Deleted == false && a.Id == rmcJob.Id);

                    if (rmcJobTemp != null)
                    {
                        // Here the passed job's Guid decides the branch, while the key written or
                        // read is on the row loaded from dc. With no key yet, the new one is
                        // stored and submitted at once, so a later message for the same job reads
                        // it back in the else branch instead of making another.
                        if (rmcJob.Guid == null)
                        {
                            rmcJobTemp.Guid = guid;
                            // SubmitChanges runs once for each newly keyed job, so keys given to
                            // earlier jobs in the loop are already saved if a later job throws.
                            dc.SubmitChanges();
                        }
                        else
                        {
                            guid = rmcJobTemp.Guid;
                        }

                        // All three entries carry the same key, and each kept job adds exactly one
                        // entry to each list, so the three lists stay the same length and in the
                        // same job order.
                        message.Jobs.Add(CreateConcreteTicketJobData(guid, rmcJob, dc));
                        message.Addresses.Add(CreateConcreteTicketAddressData(guid, rmcJob, dc));
                        message.ExtraItemCatalogues.Add(CreateConcreteTicketExtraItemCatalogues(guid, rmcJob, dc));
                    }                   
                }
            }

            // Material jobs take the same steps, but here the loaded row's own Guid decides the
            // branch. Their entries are appended after all RMC entries.
            if (materialJobs != null)
            {

                foreach (MaterialJob materialJob in materialJobs)
                {
                    string guid = string.Format("MAT{0}", Guid.NewGuid().ToString());

                    MaterialJob materialJobTemp = dc.MaterialJobs.FirstOrDefault(a => a.Deleted == false && a.Id == materialJob.Id);

                    if (materialJobTemp != null)
                    {
                        if (materialJobTemp.Guid == null)
                        {
                            materialJobTemp.Guid = guid;
                            dc.SubmitChanges();
                        }
                        else
                        {
                            guid = materialJobTemp.Guid;
                        }

                        message.Jobs.Add(CreateConcreteTicketJobData(guid, materialJob, dc));
                        message.Addresses.Add(CreateConcreteTicketAddressData(guid, materialJob, dc));
                        message.ExtraItemCatalogues.Add(CreateConcreteTicketExtraItemCatalogues(guid, materialJob, dc));
                    }
                }
            }
            return message;
        }

        /// <summary>
        /// Fills the job record from an RMC job, its vehicle schedule, order, outlet and plant, and
        /// one chosen item. A missing optional link gives an empty string rather than null, but
        /// HaulierName, CustomerOrderNo and both note fields are copied as they are.
        /// </summary>
        public static ConcreteJob CreateConcreteTicketJobData(string guid, RMCJob rmcJob, ZalroniaDataContext dc)
        {
            // The chosen item is the first non-deleted one whose product has an RMC product with
            // an aggregate type. The product, mix, grade, cement and unit fields all come from it;
            // if no item qualifies they are all empty and QuantityThisLoad becomes 0.
            RMCJobItem rmcJobConcreteItem = rmcJob.RMCJobItems.FirstOrDefault(a => a.Deleted == false && a.Product != null && a.Product.RMCProduct != null && a.Product.RMCProduct.AggregateTypeId != null);

            // The schedule's date is used before the job's own date. The schedule vehicle's
            // registration is used before the job's free-text Vehicle, which counts only when it
            // is non-empty.
            ConcreteJob data = new ConcreteJob
            {
                VehicleScheduleId = rmcJob.VehicleScheduleId,
                Guid = guid,
                TicketNo = rmcJob.TicketNo,
                SortOrder = rmcJob.VehicleScheduleOrder,
                ScheduledDeliveryDateTime = rmcJob.VehicleSchedule != null ? rmcJob.VehicleSchedule.Date : rmcJob.Date,
                VehicleRegistration = rmcJob.VehicleSchedule != null && rmcJob.VehicleSchedule.Vehicle != null ? rmcJob.VehicleSchedule.Vehicle.Registration :
                            !string.IsNullOrEmpty(rmcJob.Vehicle) ? rmcJob.Vehicle : "",
                ProductDescription = rmcJobConcreteItem != null ? rmcJobConcreteItem.Product.Description : "",
                BatchCode = rmcJobConcreteItem != null ? rmcJobConcreteItem.BatchBookRef : "",
                MixDescription = rmcJobConcreteItem != null && rmcJobConcreteItem.Product.RMCProduct.RMCMixType != null ? rmcJobConcreteItem.Product.RMCProduct.RMCMixType.Description : "",
                Admixtures = "",
                AggregateType = rmcJobConcreteItem != null && rmcJobConcreteItem.Product.RMCProduct.RMCAggregateType != null ? rmcJobConcreteItem.Product.RMCProduct.RMCAggregateType.Code : "",
                AggregateSize = rmcJobConcreteItem != null && rmcJobConcreteItem.Product.RMCProduct.RMCAggregateSize != null ? rmcJobConcreteItem.Product.RMCProduct.RMCAggregateSize.Code : "",
                CementType = rmcJobConcreteItem != null && rmcJobConcreteItem.Product.RMCProduct.CementTypeId != null ? rmcJobConcreteItem.Product.RMCProduct.RMCCementType.Code : "",
                CementContent = rmcJobConcreteItem == null || rmcJobConcreteItem.CementContent == null ? "" : rmcJobConcreteItem.CementContent.ToString(),
                SlumpClass = rmcJobConcreteItem == null || rmcJobConcreteItem.SlumpClassId == null ? "" : rmcJobConcreteItem.SlumpClassId.Value.ToString(),
                Slump = rmcJobConcreteItem != null && rmcJobConcreteItem.Product.RMCProduct.RMCSlump != null ? rmcJobConcreteItem.Product.RMCProduct.RMCSlump.Code : "",
                CustomerCementContent = "",
                Grade = rmcJobConcreteItem != null && rmcJobConcreteItem.Product.RMCProduct.ConrceteGradeId != null ? rmcJobConcreteItem.Product.RMCProduct.RMCConcreteGrade.Code : "",
                MixType = rmcJobConcreteItem != null && rmcJobConcreteItem.Product.RMCProduct.RMCMixType != null ? rmcJobConcreteItem.Product.RMCProduct.RMCMixType.Code : "",
                WaterCementRatio = rmcJobConcreteItem == null || rmcJobConcreteItem.Product.RMCProduct.WaterCemRatio == null ? "" : rmcJobConcreteItem.Product.RMCProduct.WaterCemRatio.Value.ToString(),
                AuthorisedWater = "",
                UnitCode = rmcJobConcreteItem != null && rmcJobConcreteItem.UnitId != null ? rmcJobConcreteItem.UnitOfSale.Code : "",
                UnitDescription = rmcJobConcreteItem != null && rmcJobConcreteItem.UnitId != null ? rmcJobConcreteItem.UnitOfSale.Description : "",
                HaulierName = rmcJob.HaulierRef,
                OurOrderNo = rmcJob.RMCOrder != null && rmcJob.RMCOrder.OrderNo != null ? rmcJob.RMCOrder.OrderNo.ToString() : "",
                CustomerOrderNo = rmcJob.CustOrderNo,
                OutletName = rmcJob.Outlet != null ? rmcJob.Outlet.Name : "",
                OutletCode = rmcJob.Outlet != null ? rmcJob.Outlet.Code : "",
                ZoneName = rmcJob.RMCOrder != null && rmcJob.RMCOrder.Zone != null ? rmcJob.RMCOrder.Zone.Code : "",
                TicketNotes = rmcJob.Notes,
                ShortNotes = rmcJob.ShortNotes,
                UsingMixerVehicle = "",
                QuestionnaireId = 0,
                QuestionnaireResultId = 0,
                PlantLoadTime = rmcJob.PlantLoadTime,
                PlantTemperatureUnderThreshold = rmcJob.ColdIndicator,
                PlantCode = rmcJob.BatchPlant != null ? rmcJob.BatchPlant.Code : "",
                PlantName = rmcJob.BatchPlant != null ? rmcJob.BatchPlant.Name : "",
                CashSale = rmcJob.RMCOrder.CashSale,
                PriceNett = rmcJob.PaymentNett ?? 0,
                PriceVAT = rmcJob.PaymentVatt ?? 0,
                PriceTotal = rmcJob.PaymentTotal ?? 0
            };

            // Quantities are keyed by the order item of the first non-deleted item, which need not
            // be the item chosen above. With no items, or a first item with no order item, this is
            // null and the ordered and delivered totals keep their defaults.
            long? rmcOrderItemId = rmcJob.RMCJobItems.Where(a => a.Deleted == false).Select(a => a.RMCOrderItemId).FirstOrDefault();
            if (rmcOrderItemId.HasValue)
            {
                // ?? 0 gives 0 when the sum comes back null, as it can when no non-deleted order
                // item has this id.
                data.QuantityOrdered = dc.RMCOrderItems.Where(a => a.Deleted == false && a.Id == rmcOrderItemId).Sum(a => a.QtyReqd) ?? 0;
                // Counts every non-deleted item, on any job, for the same order item whose job is
                // Complete or MobileComplete; the current job is included only if it has one of
                // those statuses. Each item adds QtyRecorded when set, else Qty. For example, one
                // load recorded at 6 plus another with no recorded value and Qty 8 gives 14.
                data.QuantityDeliveredSoFar = dc.RMCJobItems.Where(a => a.Deleted == false && (a.RMCJob.Status == (int)Zalronia.Core.JobStatusType.Complete || a.RMCJob.Status == (int)Zalronia.Core.JobStatusType.MobileComplete) && a.RMCOrderItemId == rmcOrderItemId).Sum(a => ((decimal?)a.QtyRecorded) ?? a.Qty) ?? 0;
                DateTime today = DateTime.Today;
                // Same filter and per-item quantity as the line above, limited to jobs whose day
                // equals the local DateTime.Today. A job's day is its schedule's Date, or without
                // a schedule its own Date cut to midnight.
                data.QuantityDeliveredSoFarToday = dc.RMCJobItems.Where(a => a.Deleted == false && (a.RMCJob.Status == (int)Zalronia.Core.JobStatusType.Complete || a.RMCJob.Status == (int)Zalronia.Core.JobStatusType.MobileComplete) && (a.RMCJob.VehicleSchedule != null ? a.RMCJob.VehicleSchedule.Date : (DateTime?)((DateTime)a.RMCJob.Date).Date) == today && a.RMCOrderItemId == rmcOrderItemId).Sum(a => ((decimal?)a.QtyRecorded) ?? a.Qty) ?? 0;
            }
            // Only the chosen item's Qty counts as this load; a null Qty or no chosen item gives
            // 0.
            data.QuantityThisLoad = (rmcJobConcreteItem != null ? rmcJobConcreteItem.Qty : null) ?? 0;
          


            return data;
        }

        /// <summary>
        /// The material overload chooses its item the same way. Unlike the RMC overload, it leaves
        /// BatchCode, CementContent and SlumpClass empty, sets no plant fields, and computes no
        /// delivered-today total. It also takes QuantityThisLoad from the job rather than the item.
        /// </summary>
        public static ConcreteJob CreateConcreteTicketJobData(string guid, MaterialJob materialJob, ZalroniaDataContext dc)
        {
            MaterialJobItem materialJobConcreteItem = materialJob.MaterialJobItems.FirstOrDefault(a => a.Deleted == false && a.Product != null && a.Product.RMCProduct != null && a.Product.RMCProduct.AggregateTypeId != null);

            ConcreteJob data = new ConcreteJob
            {
                VehicleScheduleId = materialJob.VehicleScheduleId,
                Guid = guid,
                TicketNo = materialJob.TicketNo,
                SortOrder = materialJob.VehicleScheduleOrder,
                ScheduledDeliveryDateTime = materialJob.VehicleSchedule != null ? materialJob.VehicleSchedule.Date : materialJob.Date,
                VehicleRegistration = materialJob.VehicleSchedule != null && materialJob.VehicleSchedule.Vehicle != null ? materialJob.VehicleSchedule.Vehicle.Registration :
                            !string.IsNullOrEmpty(materialJob.Vehicle) ? materialJob.Vehicle : "",
                ProductDescription = materialJobConcreteItem != null ? materialJobConcreteItem.Product.Description : "",
                BatchCode = "",
                MixDescription = materialJobConcreteItem != null && materialJobConcreteItem.Product.RMCProduct.RMCMixType != null ? materialJobConcreteItem.Product.RMCProduct.RMCMixType.Description : "",
                Admixtures = "",
                AggregateType = materialJobConcreteItem != null && materialJobConcreteItem.Product.RMCProduct.RMCAggregateType != null ? materialJobConcreteItem.Product.RMCProduct.RMCAggregateType.Code : "",
                AggregateSize = materialJobConcreteItem != null && materialJobConcreteItem.Product.RMCProduct.RMCAggregateSize != null ? materialJobConcreteItem.Product.RMCProduct.RMCAggregateSize.Code : "",
                CementType = materialJobConcreteItem != null && materialJobConcreteItem.Product.RMCProduct.CementTypeId != null ? materialJobConcreteItem.Product.RMCProduct.RMCCementType.Code : "",
                CementContent = "",
                SlumpClass = "",
                Slump = materialJobConcreteItem != null && materialJobConcreteItem.Product.RMCProduct.RMCSlump != null ? materialJobConcreteItem.Product.RMCProduct.RMCSlump.Code : "",
                CustomerCementContent = "",
                Grade = materialJobConcreteItem != null && materialJobConcreteItem.Product.RMCProduct.ConrceteGradeId != null ? materialJobConcreteItem.Product.RMCProduct.RMCConcreteGrade.Code : "",
                MixType = materialJobConcreteItem != null && materialJobConcreteItem.Product.RMCProduct.RMCMixType != null ? materialJobConcreteItem.Product.RMCProduct.RMCMixType.Code : "",
                WaterCementRatio = materialJobConcreteItem == null || materialJobConcreteItem.Product.RMCProduct.WaterCemRatio == null ? "" : materialJobConcreteItem.Product.RMCProduct.WaterCemRatio.Value.ToString(),
                AuthorisedWater = "",
                UnitCode = materialJobConcreteItem != null && materialJobConcreteItem.UnitId != null ? materialJobConcreteItem.UnitOfSale.Code : "",
                UnitDescription = materialJobConcreteItem != null && materialJobConcreteItem.UnitId != null ? materialJobConcreteItem.UnitOfSale.Description : "",
                HaulierName = materialJob.HaulierRef,
                OurOrderNo = materialJob.MaterialOrder != null && materialJob.MaterialOrder.OrderNo != null ? materialJob.MaterialOrder.OrderNo.ToString() : "",
                CustomerOrderNo = materialJob.CustOrderNo,
                OutletName = materialJob.Outlet != null ? materialJob.Outlet.Name : "",
                OutletCode = materialJob.Outlet != null ? materialJob.Outlet.Code : "",
                ZoneName = materialJob.MaterialOrder != null && materialJob.MaterialOrder.Zone != null ? materialJob.MaterialOrder.Zone.Code : "",
                TicketNotes = materialJob.Notes,
                ShortNotes = materialJob.ShortNotes,
                UsingMixerVehicle = "",
                QuestionnaireId = 0,
                QuestionnaireResultId = 0,
                CashSale = materialJob.MaterialOrder.CashSale,
                PriceNett = materialJob.PaymentNett ?? 0,
                PriceVAT = materialJob.PaymentVatt ?? 0,
                PriceTotal = materialJob.PaymentTotal ?? 0
            };

            // As in the RMC overload, a null oderItemId from the first non-deleted item leaves
            // QuantityOrdered and QuantityDeliveredSoFar at their defaults.
            long? oderItemId = materialJob.MaterialJobItems.Where(a => a.Deleted == false).Select(a => a.MaterialOrderItemId).FirstOrDefault();
            if (oderItemId.HasValue)
            {
                data.QuantityOrdered = dc.MaterialOrderItems.Where(a => a.Deleted == false && a.Id == oderItemId).Sum(a => a.QtyReqd)??0;
                // Uses the same rule as for RMC jobs: non-deleted items of Complete or
                // MobileComplete jobs on this order item, each adding QtyRecorded, or Qty when
                // that is null.
                data.QuantityDeliveredSoFar =  dc.MaterialJobItems.Where(a => a.Deleted == false && (a.MaterialJob.Status == (int)Zalronia.Core.JobStatusType.Complete || a.MaterialJob.Status == (int)Zalronia.Core.JobStatusType.MobileComplete) && a.MaterialOrderItemId == oderItemId).Sum(a => ((decimal?)a.QtyRecorded) ?? a.Qty) ??0 ;
            }
            // The job's own Qty, not any item's, is the quantity of this load, with null read as
            // 0.
            data.QuantityThisLoad = materialJob.Qty??0;



            return data;
        }

        /// <summary>
        /// RMCOrder and its Account are read without null checks, so the job must have both. The
        /// site fields are filled only when the order has an address id; otherwise they keep their
        /// defaults.
        /// </summary>
        public static ConcreteJobAddress CreateConcreteTicketAddressData(string guid, RMCJob rmcJob, ZalroniaDataContext dc)
        {
            ConcreteJobAddress data = new ConcreteJobAddress();
            data.Guid = guid;
            data.ContactName = rmcJob.RMCOrder.ContactName;
            data.ContactNumber = rmcJob.RMCOrder.ContactTel;
            data.AccountName = rmcJob.RMCOrder.Account.Name;
            // Prefers the first non-deleted contact whose type code is "account" in any letter
            // case, since the code is lowered before comparing. If there is none, the first
            // non-deleted contact is used. With no contacts at all, the phone number is empty.
            var contact = rmcJob.RMCOrder.Account.Contacts.Where(a => a.Deleted == false && a.ContactType != null && a.ContactType.Code.ToLower() == "account").FirstOrDefault();
            if (contact == null)
                contact = rmcJob.RMCOrder.Account.Contacts.Where(a => a.Deleted == false).FirstOrDefault();

            data.AccountPhoneNumber = contact != null ? contact.OfficeTel : "";
           

            if (rmcJob.RMCOrder.AddressId!=null)
            {
                // The site id comes straight from AddressId, while the other fields read the
                // linked Address, which must be loaded whenever AddressId is set.
                data.SiteAddressId = rmcJob.RMCOrder.AddressId.Value;
                data.SiteAddressNo = rmcJob.RMCOrder.Address.AddressNo;
                data.SiteAddressName = rmcJob.RMCOrder.Address.Name;
                data.SiteAddressLine1 = rmcJob.RMCOrder.Address.Line1;
                data.SiteAddressLine2 = rmcJob.RMCOrder.Address.Line2;
                data.SiteAddressLine3 = rmcJob.RMCOrder.Address.Line3;
                data.SiteAddressTown = rmcJob.RMCOrder.Address.Town;
                data.SiteAddressPostCode = rmcJob.RMCOrder.Address.Postcode;
                // A missing access time becomes an empty string rather than null, for both ends of
                // the window.
                data.SiteAddressAccessTimeFrom = rmcJob.RMCOrder.Address.FromAddressAccessTime!=null? rmcJob.RMCOrder.Address.FromAddressAccessTime.Value:"";
                data.SiteAddressAccessTimeTo = rmcJob.RMCOrder.Address.ToAddressAccessTime != null ? rmcJob.RMCOrder.Address.ToAddressAccessTime.Value : "";
            }
            return data;
        }

        /// <summary>
        /// Same steps as the RMC overload, applied to the material order. The order and its account
        /// must exist, and the contact and site address rules are unchanged.
        /// </summary>
        public static ConcreteJobAddress CreateConcreteTicketAddressData(string guid, MaterialJob materialJob, ZalroniaDataContext dc)
        {
            ConcreteJobAddress data = new ConcreteJobAddress();
            data.Guid = guid;
            data.ContactName = materialJob.MaterialOrder.ContactName;
            data.ContactNumber = materialJob.MaterialOrder.ContactTel;
            data.AccountName = materialJob.MaterialOrder.Account.Name;
            var contact = materialJob.MaterialOrder.Account.Contacts.Where(a => a.Deleted == false && a.ContactType != null && a.ContactType.Code.ToLower() == "account").FirstOrDefault();
            if (contact == null)
                contact = materialJob.MaterialOrder.Account.Contacts.Where(a => a.Deleted == false).FirstOrDefault();

            data.AccountPhoneNumber = contact != null ? contact.OfficeTel : "";
           

            if (materialJob.MaterialOrder.AddressId != null)
            {
                data.SiteAddressId = materialJob.MaterialOrder.AddressId.Value;
                data.SiteAddressNo = materialJob.MaterialOrder.Address.AddressNo;
                data.SiteAddressName = materialJob.MaterialOrder.Address.Name;
                data.SiteAddressLine1 = materialJob.MaterialOrder.Address.Line1;
                data.SiteAddressLine2 = materialJob.MaterialOrder.Address.Line2;
                data.SiteAddressLine3 = materialJob.MaterialOrder.Address.Line3;
                data.SiteAddressTown = materialJob.MaterialOrder.Address.Town;
                data.SiteAddressPostCode = materialJob.MaterialOrder.Address.Postcode;
                data.SiteAddressAccessTimeFrom = materialJob.MaterialOrder.Address.FromAddressAccessTime != null ? materialJob.MaterialOrder.Address.FromAddressAccessTime.Value : "";
                data.SiteAddressAccessTimeTo = materialJob.MaterialOrder.Address.ToAddressAccessTime != null ? materialJob.MaterialOrder.Address.ToAddressAccessTime.Value : "";
            }
            return data;
        }

        /// <summary>
        /// Extra items are the job's non-deleted items whose product exists but has no RMC product.
        /// They never include the item chosen for the job record, which needs an RMC product. Each
        /// becomes its product Code with a quantity, and a null Qty becomes 0.
        /// </summary>
        public static ExtraItemCatalogue CreateConcreteTicketExtraItemCatalogues(string guid, RMCJob rmcJob, ZalroniaDataContext dc)
        {
            ExtraItemCatalogue data = new ExtraItemCatalogue
            {
                ItemList = new List<ExtraItem>()
            };
            // The catalogue carries the job's key even when ItemList stays empty, so every kept
            // job has a catalogue entry.
            data.JobGuid = guid;

            foreach(var rmcJobExtraItem in rmcJob.RMCJobItems.Where(a => a.Deleted==false && a.Product!=null && a.Product.RMCProduct==null))
            {

                ExtraItem item = new ExtraItem { ItemName = rmcJobExtraItem.Product.Code, Quantity= rmcJobExtraItem.Qty??0 };

                if (item != null)
                {
                    data.ItemList.Add(item);
                }
            }

            return data;
        }


        /// <summary>
        /// Applies the same filter and mapping to the material job's items. It still returns a
        /// keyed catalogue with an empty list when nothing matches.
        /// </summary>
        public static ExtraItemCatalogue CreateConcreteTicketExtraItemCatalogues(string guid, MaterialJob materialJob, ZalroniaDataContext dc)
        {
            ExtraItemCatalogue data = new ExtraItemCatalogue
            {
                ItemList = new List<ExtraItem>()
            };
            data.JobGuid = guid;


            foreach (var materialJobExtraItem in materialJob.MaterialJobItems.Where(a => a.Deleted == false && a.Product != null && a.Product.RMCProduct == null))
            {

                ExtraItem item = new ExtraItem { ItemName = materialJobExtraItem.Product.Code, Quantity = materialJobExtraItem.Qty ?? 0 };

                if (item != null)
                {
                    data.ItemList.Add(item);
                }
            }

            return data;
        }
    }
}
