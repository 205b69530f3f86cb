/*
 * Static helpers that read and write hazardous-waste orders, their order items, PPE links and
 * waste streams through the LINQ to SQL data context the caller passes in. A haz order belongs to
 * a skip order or a quote. CreateUpdateHazOrder and CreateUpdateChargeItem create an order when
 * none exists, and UpdateSkipOrderWithHazId then writes the new order's Id back onto its skip
 * order. Order items are saved through CreateUpdateHazOrderItem, which passes the item Id on to
 * HazWasteStreamHelper. One CSV upload sends its rows through CreateUpdateHazItem and the other
 * through HazWasteStreamHelper. Rows are soft-deleted by setting Deleted and stamping the user and
 * time, and writing methods submit their own changes, often once per row, so earlier rows stay
 * saved if a later step throws.
 */
#region Includes
using CsvHelper;
using Zalronia.DataBase;
using FenbeNia.Models;
using System.Linq.Expressions;
using Zalronia.Core;
using HazJobType = Zalronia.Core.HazJobType;
using ZalroniaStoreDatabase;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Configuration;
using FenbeNia;
#endregion

namespace FenbeNia.Modules.Haz
{
    /// <summary>
    /// Holds no state of its own: each method takes the data context as an argument, so a caller
    /// chaining several helpers should pass the same context for entities loaded by one call to
    /// stay tracked by the next.
    /// </summary>
    public class HazWasteOrderHelper
    {
        #region Create/Edit Haz Order

        /// <summary>
        /// Inserts or updates the HazOrder row the view model describes. A positive Id loads that
        /// order, deleted or not; Id 0 builds a new one stamped with the creation time and user.
        /// Only OutletId, ProductId and SkipOrderId are copied from the model, so nulls there
        /// overwrite stored values. When a positive Id matches no row, nothing is saved and the
        /// model comes back unchanged.
        /// </summary>
        public static Models.Modules.Haz.HazOrderInputVM CreateUpdateHazOrder(Models.Modules.Haz.HazOrderInputVM orderInputVM, string username, ZalroniaDataContext dc)
        {
            var order = new HazOrder();
            if (orderInputVM.Id > 0)
            {
                order = dc.HazOrders.Where(o => o.Id == orderInputVM.Id).FirstOrDefault();
            }
            else
            {
                order = new HazOrder()
                {
                    Created = DateTime.Now,
                    CreatedBy = username,
                };
            }
            // order is null only when a positive Id matched no row.
            if (order != null)
            {
                order.LastModified = DateTime.Now;
                order.LastModifiedBy = username;
                order.OutletId = orderInputVM.OutletId;
                order.ProductId = orderInputVM.ProductId;
                order.SkipOrderId = orderInputVM.SkipOrderId;

                // Insert path: LINQ to SQL fills order.Id from the database identity during
                // SubmitChanges, so the Id is copied back to the model only after the submit;
                // SaveHazOrder and ProcessDetailsForSkipOrder rely on that Id to link the skip
                // order.
                if (orderInputVM.Id == 0)
                {
                    dc.HazOrders.InsertOnSubmit(order);
                    dc.SubmitChanges();
                    orderInputVM.Id = order.Id;
                }
                else
                {
                    // Update path: the loaded entity is tracked by dc, so submitting writes the
                    // fields changed above.
                    dc.SubmitChanges();
                }
            }

            return orderInputVM;
        }

        /// <summary>
        /// Returns the Id of the first haz order tied to the quote and creates one when none
        /// exists. The query projects to int, so FirstOrDefault gives 0 when nothing matches, and
        /// the check below treats 0 as missing. Example: quote 42 with no order inserts a row with
        /// QuoteId 42 and returns its new identity. No user is passed in, so the created and
        /// modified user fields are set to empty strings.
        /// </summary>
        public static int GetOrCreateHazOrderViaQuoteId(int quoteId, ZalroniaDataContext dc)
        {
            int hazOrderID = dc.HazOrders
                .Where(a => a.QuoteId == quoteId)
                .Select(a => a.Id)
                .FirstOrDefault();

            if (hazOrderID > 0)
            {
                return hazOrderID;
            }
            else
            {
                var orderdetails = new HazOrder
                {
                    Created = DateTime.Now,
                    CreatedBy = "",
                    LastModified = DateTime.Now,
                    LastModifiedBy = "",
                    QuoteId = quoteId
                };

                // Submit before reading Id, because the identity is assigned by the insert.
                dc.HazOrders.InsertOnSubmit(orderdetails);
                dc.SubmitChanges();
                return orderdetails.Id;
            }
        }

        /// <summary>
        /// Points a live order item's disposal site at the outlet with the given code. Returns
        /// false and changes nothing when the item is missing or deleted, or when the code resolves
        /// to no outlet Id; returns true after saving.
        /// </summary>
        public static bool UpdateDisposalSiteForOrderItem(int id, string outletCode, ZalroniaDataContext dc)
        {
            var orderItem = dc.HazOrderItems.Where(a => !a.Deleted && a.Id == id).FirstOrDefault();
            if (orderItem != null)
            {
                var outletId = OutletHelper.GetOutletIdFromCode(outletCode, dc);
                if (outletId.HasValue)
                {
                    orderItem.DisposalSiteId = outletId;
                    dc.SubmitChanges();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Walks from the item to its parent HazOrder to read SkipOrderId. A null argument returns
        /// null at once. A missing item, or an order with no skip order, also gives null, because
        /// FirstOrDefault over a nullable projection defaults to null.
        /// </summary>
        public static long? GetSkipOrderIdByOrderItemId(int? orderItemId, ZalroniaDataContext dc)
        {
            if (!orderItemId.HasValue)
            {
                return null;
            }

            return dc.HazOrderItems.Where(i => i.Id == orderItemId.Value)
                                   .Select(o => o.HazOrder.SkipOrderId)
                                   .FirstOrDefault();
        }

        /// <summary>
        /// Same pattern for the product, except that deleted items are excluded, so a deleted item
        /// also reads as null.
        /// </summary>
        public static int? GetProductIdFromOrderItemId(int? orderItemId, ZalroniaDataContext dc)
        {
            if (!orderItemId.HasValue)
            {
                return null;
            }

            return dc.HazOrderItems.Where(h => h.Id == orderItemId.Value && !h.Deleted)
                                   .Select(h => h.ProductId)
                                   .FirstOrDefault();
        }

        #endregion

        #region JobSummary

        /// <summary>
        /// Flat view of an order's job-summary fields. The Id properties hold stored values, and
        /// TransportHaulier, VehicleType and JobTypeDesc hold display text resolved from them. The
        /// parameterless constructor leaves everything at defaults; the other constructor loads
        /// from the database.
        /// </summary>
        public class HazJobSummaryDetails
        {
            public int? JobType { get; set; }
            public bool TransportRequired { get; set; }
            public int? TransportHaulierId { get; set; }
            public int? VehicleTypeId { get; set; }
            public string PortOfLanding { get; set; }
            public string CoordinationComments { get; set; }
            public string ServiceFrequency { get; set; }
            public bool CreateConsignmentNote { get; set; }
            public string TreatmentMethod { get; set; }
            public string TransportHaulier { get; set; }
            public string VehicleType { get; set; }
            public string JobTypeDesc { get; set; }


            public HazJobSummaryDetails()
            {

            }
            /// <summary>
            /// Loads only a non-deleted order; when none matches, every property keeps its default
            /// (null or false) and nothing throws.
            /// </summary>
            public HazJobSummaryDetails(int hazOrderId, ZalroniaDataContext dc)
            {
                var haz = dc.HazOrders.Where(a => !a.Deleted && a.Id == hazOrderId).FirstOrDefault();
                if (haz != null)
                {
                    this.TransportRequired = haz.TransportRequired;
                    this.TransportHaulierId = haz.TransportHaulierId;
                    // TransportHaulier and JobTypeDesc fall back to an empty string when the
                    // supplier or job type is absent, and VehicleType does the same when no
                    // vehicle type Id is stored.
                    this.TransportHaulier = haz.Supplier != null ? haz.Supplier.Name : "";
                    this.JobType = haz.JobType;
                    // The stored int is cast back to HazJobType so EnumHelper can read that
                    // member's description; UpdateJobSummaryDetails stores the value through the
                    // same enum.
                    this.JobTypeDesc = haz.JobType.HasValue ? EnumHelper.GetEnumDescription((HazJobType)haz.JobType.Value) : "";
                    this.VehicleType = haz.VehicleTypeId.HasValue ? VehicleTypeHelper.GetVehicleTypeCodeFromId(haz.VehicleTypeId.Value, dc) : "";
                    this.VehicleTypeId = haz.VehicleTypeId;
                    this.PortOfLanding = haz.PortOfLanding;
                    this.CoordinationComments = haz.CoordinationComments;
                    this.ServiceFrequency = haz.ServiceFrequency;
                    this.CreateConsignmentNote = haz.CreateConsignmentNote;

                }
            }
        }

        /// <summary>
        /// Writes the job-summary fields from form strings. Haulier and vehicle-type codes are
        /// resolved to Ids by their helpers. jobType must be empty, which stores null, or text that
        /// Enum.Parse accepts for HazJobType: a member name in exact case or a numeric string.
        /// Returns false when the order is missing or any step throws, for example on an unknown
        /// job type; returns true once the changes are submitted.
        /// </summary>
        public static bool UpdateJobSummaryDetails(int hazId, string jobType, bool transportRequired, string transportHaulier, string vehicleType,
            string portOfLanding, string coordinationComments, string serviceFrequency, string username, bool CreateConsignmentNote, ZalroniaDataContext dc)
        {
            // The lookup sits outside the try, so a database error here propagates to the caller
            // instead of becoming false.
            var haz = dc.HazOrders.Where(a => a.Id == hazId).FirstOrDefault();
            try
            {
                if (haz == null)
                {
                    return false;
                }
                haz.CreateConsignmentNote = CreateConsignmentNote;
                haz.TransportRequired = transportRequired;
                haz.TransportHaulierId = SupplierHelper.GetHaulierIdFromCode(transportHaulier, dc);
                haz.VehicleTypeId = VehicleTypeHelper.GetVehicleTypeIdFromCode(vehicleType, dc);
                // Example: "" stores null; a member name is parsed to the enum and stored as that
                // member's int value through the double cast.
                haz.JobType = string.IsNullOrEmpty(jobType) ? (int?)null : (int)(HazJobType)Enum.Parse(typeof(HazJobType), jobType);
                haz.PortOfLanding = portOfLanding;
                haz.CoordinationComments = coordinationComments;
                haz.ServiceFrequency = serviceFrequency;
                haz.LastModifiedBy = username;
                haz.LastModified = DateTime.Now;
                dc.SubmitChanges();

            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        #endregion
        #region TO/Tif Options
        /// <summary>
        /// One entry of a TIF edit request: the order item Id and the flag value to store on it.
        /// </summary>
        public class ToTifDetails
        {
            public int Id { get; set; }
            public bool ToTif { get; set; }
        }

        /// <summary>
        /// Applies each requested TIF flag to its order item. Ids that match no live item are
        /// skipped without error, and each match is submitted on its own. Example: two entries
        /// where the second names a deleted item update only the first.
        /// </summary>
        public static void EditToTifInfo(IList<HazWasteOrderHelper.ToTifDetails> toTifInfo, string username, ZalroniaDataContext dc)
        {
            foreach (var item in toTifInfo)
            {
                var orderItem = dc.HazOrderItems.Where(o => o.Id == item.Id && !o.Deleted).FirstOrDefault();
                if (orderItem != null)
                {
                    orderItem.TIF = item.ToTif;
                    orderItem.LastModified = DateTime.Now;
                    orderItem.LastModifiedBy = username;
                    dc.SubmitChanges();
                }
            }
        }
        #endregion

        /// <summary>
        /// Saves trailer, coupling and hose details onto an order. hazId arrives as text and is
        /// cast with a null fallback; when the cast gives null, the comparison matches no order and
        /// the method returns false. Codes that match no row store null through the private lookups
        /// below. Any exception during assignment or submit also returns false.
        /// </summary>
        public static bool UpdateTrailerTankerDetails(string hazId, string trailerTankerCode, string couplingCode, string couplingDiameter, string hoseTypeId, string hoseTypeDiameter, string hoseTypeLength, bool solventAccepted, bool vacuumLoad, bool topLoad, ZalroniaDataContext dc)
        {
            var haz = dc.HazOrders.Where(a => a.Id == SettingsHelper.CastAsInt(hazId, (int?)null)).FirstOrDefault();

            try
            {
                if (haz == null)
                {
                    return false;

                }
                haz.TrailerTypeId = GetTrailerTankerIdFromCode(trailerTankerCode, dc);
                haz.CouplingsId = GetCouplingIdFromCode(couplingCode, dc);
                // The diameter, hose type and length strings are turned into nullable numbers by
                // the ToNull* extensions before being stored.
                haz.CouplingDiameter = couplingDiameter.ToNullDecimal();
                haz.HoseTypeId = hoseTypeId.ToNullInt32();
                haz.HoseTypeDiameter = hoseTypeDiameter.ToNullDecimal();
                haz.HoseTypeLength = hoseTypeLength.ToNullDecimal();
                haz.SolventAccepted = solventAccepted;
                haz.VacuumLoad = vacuumLoad;
                haz.TopLoad = topLoad;
                dc.SubmitChanges();

            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Maps a coupling code to the Id of its live row. The int projection makes FirstOrDefault
        /// return 0 when nothing matches, and that 0 is turned into null, so the order's coupling
        /// reference is cleared instead of being set to 0.
        /// </summary>
        private static int? GetCouplingIdFromCode(string couplingCode, ZalroniaDataContext dc)
        {
            int couplingId = dc.Couplings.Where(a => !a.Deleted && a.Code == couplingCode)
                                         .Select(a => a.Id)
                                         .FirstOrDefault();

            return couplingId == 0 ? (int?)null : couplingId;
        }

        /// <summary>
        /// Same 0-to-null mapping for trailer or tanker codes; only UpdateTrailerTankerDetails
        /// calls it.
        /// </summary>
        private static int? GetTrailerTankerIdFromCode(string trailerTankerCode, ZalroniaDataContext dc)
        {
            int trailerTankerId = dc.TrailerTankers.Where(a => !a.Deleted && a.Code == trailerTankerCode)
                                                   .Select(a => a.Id)
                                                   .FirstOrDefault();

            return trailerTankerId == 0 ? (int?)null : trailerTankerId;
        }

        #region Skip Orders

        /// <summary>
        /// Creates or refreshes the haz order for a skip order and links the two. The details are
        /// read first, so the model's Id is the skip order's current HazOrderId, or 0 when it has
        /// none; CreateUpdateHazOrder then updates that order or inserts a new one. The skip order
        /// is linked only after the save, because a new order has no Id before it. If the skip
        /// order is missing or deleted, the blank model has no SkipOrderId, so an order is saved
        /// but nothing is linked.
        /// </summary>
        public static Models.Modules.Haz.HazOrderInputVM ProcessDetailsForSkipOrder(long orderId, int page, string username, ZalroniaDataContext dc)
        {
            var orderInputVm = new Models.Modules.Haz.HazOrderInputVM();

            orderInputVm = GetSkipOrderDetailsForHaz(orderId, dc);
            orderInputVm = CreateUpdateHazOrder(orderInputVm, username, dc);
            if (orderInputVm.SkipOrderId.HasValue)
            {
                UpdateSkipOrderWithHazId(orderInputVm.SkipOrderId.Value, orderInputVm.Id, dc);
            }

            return orderInputVm;
        }

        /// <summary>
        /// Reads the HazType stored on a skip order. It returns None when the module is not
        /// installed or no id is given. For a missing or deleted skip order the int projection
        /// defaults to 0, which is then cast to the HazType member with value 0.
        /// </summary>
        public static Zalronia.Core.Modules.Haz.HazType GetHazTypeForSkipOrder(bool HazInstalled, long? orderId, ZalroniaDataContext dc)
        {
            if (HazInstalled && orderId.HasValue)
            {
                int hazType = dc.SkipOrders.Where(a => !a.Deleted && a.Id == orderId)
                                           .Select(a => a.HazType)
                                           .FirstOrDefault();
                return (Zalronia.Core.Modules.Haz.HazType)hazType;
            }
            return Zalronia.Core.Modules.Haz.HazType.None;
        }

        /// <summary>
        /// Picks the haz handling level in priority order. A passed Outlet that accepts hazardous
        /// waste gives HazFull; otherwise an outlet found by code that accepts it also gives
        /// HazFull; otherwise a hazardous product code gives HazLight. Example: outlet null, an
        /// accepting outlet code and a hazardous product give HazFull, and the product is never
        /// checked. Without the module installed, the result is None.
        /// </summary>
        public static Zalronia.Core.Modules.Haz.HazType UsingWhichHazType(bool HazInstalled, Outlet outlet, string outletCode, string wasteTypeCode, ZalroniaDataContext dc)
        {
            if (HazInstalled)
            {
                if (outlet != null && outlet.AcceptHazardousWaste)
                {
                    return Zalronia.Core.Modules.Haz.HazType.HazFull;
                }
                if (!string.IsNullOrWhiteSpace(outletCode) && OutletHelper.DoesOutletAcceptHazardousWaste(outletCode, dc))
                {
                    return Zalronia.Core.Modules.Haz.HazType.HazFull;
                }
                if (!string.IsNullOrWhiteSpace(wasteTypeCode) && ProductHelper.IsProductHazardous(wasteTypeCode, dc))
                {
                    return Zalronia.Core.Modules.Haz.HazType.HazLight;
                }
            }
            return Zalronia.Core.Modules.Haz.HazType.None;
        }

        /// <summary>
        /// Finds the first live haz order for the skip order and returns the Id of that order's
        /// first live item. Returns 0 for a null id, when no order matches, or when the order has
        /// no live items, because both FirstOrDefault calls project to int.
        /// </summary>
        public static int GetSingleOrderItemFromSkipOrderForHazLight(long? skipOrderId, ZalroniaDataContext dc)
        {
            if (!skipOrderId.HasValue)
            {
                return 0;
            }

            return dc.HazOrders.Where(a => !a.Deleted && a.SkipOrderId == skipOrderId)
                               .Select(a => a.HazOrderItems.Where(x => !x.Deleted).Select(x => x.Id).FirstOrDefault())
                               .FirstOrDefault();
        }
        #endregion

        #region Order Items

        /// <summary>
        /// Saves one order item from raw form strings, then returns a small model that tells the
        /// caller what to do next. Reload is true only when itemId is "0". ItemId in the returned
        /// model is the parsed request value, not an Id assigned by an insert, because the result
        /// of CreateUpdateHazItem is not read.
        /// </summary>
        public static Models.Modules.Haz.HazOrderInputVM EditHaz(string product, string eWC, string uNIdentificationNo, string quantity, string unitCode, string hazId, string username, string itemId, string price, string totalPrice, string skipOrderId, bool tif, string container, ZalroniaDataContext dc)
        {
            CreateUpdateHazItem(product, eWC, uNIdentificationNo, quantity, unitCode, hazId, username, itemId, price, totalPrice, container, tif, skipOrderId, dc);
            var model = new Models.Modules.Haz.HazOrderInputVM()
            {
                Reload = SetReload(itemId),
                SkipOrderId = StringHelper.GetStringAsLong(skipOrderId),
                ItemId = StringHelper.GetStringAsInt(itemId),
            };

            return model;
        }

        /// <summary>
        /// Copies an order item under the same parent order, then copies its waste stream, then
        /// writes a CREATE log entry. The new item is submitted before the waste stream is built,
        /// because the stream's OrderItemId needs the identity that insert assigns. Only ProductId
        /// and the UN number Id are carried onto the copied stream.
        /// </summary>
        public static bool CopyOrderItem(long id, bool? chargeItem, string username, ZalroniaDataContext dc)
        {
            HazOrderItem orderItem = dc.HazOrderItems.FirstOrDefault(a => a.Id == id);
            if (orderItem != null)
            {
                var newOrderItem = new HazOrderItem()
                {
                    OrderId = orderItem.OrderId,
                    Created = DateTime.Now,
                    CreatedBy = username,
                    ChargeItem = chargeItem.HasValue,
                };
                newOrderItem.COMAHId = orderItem.COMAHId;
                newOrderItem.ContainerId = orderItem.ContainerId;
                newOrderItem.CostCentre = orderItem.CostCentre;
                newOrderItem.DisposalRate = orderItem.DisposalRate;
                newOrderItem.DisposalSiteId = orderItem.DisposalSiteId;
                newOrderItem.EHSRequired = orderItem.EHSRequired;
                newOrderItem.EWCId = orderItem.EWCId;
                newOrderItem.Form = orderItem.Form;
                newOrderItem.Margin = orderItem.Margin;
                newOrderItem.Maximum = orderItem.Maximum;
                newOrderItem.MaxTypeUnitOfSaleId = orderItem.MaxTypeUnitOfSaleId;
                newOrderItem.Minimum = orderItem.Minimum;
                newOrderItem.MinTypeUnitOfSaleId = orderItem.MinTypeUnitOfSaleId;
                newOrderItem.MSDSRecieved = orderItem.MSDSRecieved;
                newOrderItem.MSDSRequired = orderItem.MSDSRequired;
                newOrderItem.ProductId = orderItem.ProductId;
                newOrderItem.ProductId = orderItem.ProductId;
                newOrderItem.Quantity = orderItem.Quantity;
                newOrderItem.Reference = orderItem.Reference;
                newOrderItem.SampleReceived = orderItem.SampleReceived;
                newOrderItem.SampleRequired = orderItem.SampleRequired;
                newOrderItem.TaxCodeId = orderItem.TaxCodeId;
                newOrderItem.TIF = orderItem.TIF;
                newOrderItem.Price = orderItem.Price;
                newOrderItem.TotalCost = orderItem.TotalCost;
                newOrderItem.TotalPrice = orderItem.TotalPrice;
                newOrderItem.ProductDescription = orderItem.ProductDescription;
                newOrderItem.ChargeItem = orderItem.ChargeItem;
                newOrderItem.HaulageBuy = orderItem.HaulageBuy;
                newOrderItem.HaulageBuyUnitOfSaleId = orderItem.HaulageBuyUnitOfSaleId;
                newOrderItem.HaulageSell = orderItem.HaulageSell;
                newOrderItem.HaulageSellUnitOfSaleId = orderItem.HaulageSellUnitOfSaleId;
                newOrderItem.UnitId = orderItem.UnitId;
                newOrderItem.TreatmentMethodId = orderItem.TreatmentMethodId;

                dc.HazOrderItems.InsertOnSubmit(newOrderItem);
                dc.SubmitChanges();

                //Copy wastestream
                var wasteStream = dc.HazWasteStreams.FirstOrDefault(a => a.OrderItemId == orderItem.Id);
                // When the source item has no waste stream, the copy is left without one.
                if (wasteStream != null)
                {
                    var newwastestream = new HazWasteStream() { OrderItemId = newOrderItem.Id, Created = DateTime.Now, CreatedBy = username };
                    newwastestream.ProductId = wasteStream.ProductId;
                    newwastestream.UNIdentificationNoId = wasteStream.UNIdentificationNoId;


                    dc.HazWasteStreams.InsertOnSubmit(newwastestream);
                    dc.SubmitChanges();
                }

                // The null-conditional chain leaves account and address null when the item's order
                // has no skip order, and the log entry is still written with those nulls.
                var accountId = orderItem.HazOrder?.SkipOrder?.AccountId;
                var addressId = orderItem.HazOrder?.SkipOrder?.AddressId;
                LoggedDataHelper.Log(LogAction.CREATE, $"Haz order item Created via copy", accountId, addressId, newOrderItem.Id.ToString(), LogType.HAZORDERITEM, username, dc, true);

            }

            return true;
        }

        /// <summary>
        /// Adds one PPE type, found by exact description, to an order. The result starts as a
        /// failure with the "No PPE selected." message, and that is what comes back when the
        /// description matches no live type (id 0). A type that already has a live link to the
        /// order is reported back, not added a second time.
        /// </summary>
        public static HazOrderOut InsertHazPPETypeItem(string ppeDescription, int hazId, string username, ZalroniaDataContext dc)
        {
            HazOrderOut result = new HazOrderOut { HazId = hazId, Success = false, Message = "No PPE selected." };

            int ppeId = GetPPEIdFromDescription(ppeDescription, dc);
            if (ppeId > 0)
            {
                if (!PPETypeInHazOrder(ppeId, hazId, dc))
                {
                    AddPPETypeToHazOrder(ppeId, hazId, username, dc);
                    result.Message = "PPE added successfully.";
                    result.Success = true;
                }
                else
                {
                    result.Message = "This PPE already exists in the waste stream.";
                }
            }
            return result;
        }

        /// <summary>
        /// Adds each PPE type in the named group to the order and skips types already linked. It
        /// reports success even when every type was already present. A missing group, or a group
        /// with no items, returns a failure without writing anything. Each added link is submitted
        /// on its own.
        /// </summary>
        public static HazOrderOut InsertHazPPEGroup(string PPEGroupDes, int hazId, string username, ZalroniaDataContext dc)
        {
            var ppeGroup = dc.HazPPEGroups.Where(a => !a.Deleted && a.Description == PPEGroupDes).FirstOrDefault();

            if (ppeGroup != null)
            {
                if (ppeGroup.HazPPEGroupItems != null && ppeGroup.HazPPEGroupItems.Count > 0)
                {
                    foreach (HazPPEGroupItem item in ppeGroup.HazPPEGroupItems)
                    {
                        if (!PPETypeInHazOrder(item.HazPPETypeId.GetValueOrDefault(), hazId, dc))
                        {
                            AddPPETypeToHazOrder(item.HazPPETypeId.GetValueOrDefault(), hazId, username, dc);
                        }
                    }
                }
                else
                {
                    return new HazOrderOut { HazId = hazId, Success = false, Message = "No PPE Types In Group - " + PPEGroupDes };
                }
            }
            else
            {
                return new HazOrderOut { HazId = hazId, Success = false, Message = "No PPE Group Found- " + PPEGroupDes };
            }

            return new HazOrderOut { HazId = hazId, Success = true, Message = "Added PPE Group - " + PPEGroupDes };
        }

        /// <summary>
        /// Soft-deletes a PPE link by the link row's own Id, which is the LinkId from
        /// GetHazPPEListFromHazOrder, not the PPE type Id. The returned result carries no HazId.
        /// </summary>
        public static HazOrderOut DeletePPETypeFromHazOrder(int id, string username, ZalroniaDataContext dc)
        {
            var hazPPE = dc.HazPPETypesLinks.Where(o => o.Id == id).FirstOrDefault();
            if (hazPPE != null)
            {
                hazPPE.Deleted = true;
                hazPPE.LastModifiedBy = username;
                hazPPE.LastModified = DateTime.Now;
                dc.SubmitChanges();
                return new HazOrderOut { Success = true, Message = "Successfully deleted PPE" };
            }
            return new HazOrderOut { Success = false, Message = "Failed to delete PPE - Not Found" };

        }

        /// <summary>
        /// True when a live link already pairs this PPE type with the order; id is the haz order
        /// Id. ToList does not return null, so the Count test is what decides the result.
        /// </summary>
        private static bool PPETypeInHazOrder(int ppeId, int id, ZalroniaDataContext dc)
        {
            var ppe = dc.HazPPETypesLinks.Where(o => o.HazPPETypeId == ppeId && o.HazOrderId == id && !o.Deleted).ToList();
            if (ppe != null && ppe.Count() > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Inserts and submits a single link row, with the created and modified fields stamped with
        /// the same user and the current time.
        /// </summary>
        private static void AddPPETypeToHazOrder(int ppeId, int hazId, string username, ZalroniaDataContext dc)
        {
            var hazppetype = new HazPPETypesLink
            {
                HazPPETypeId = ppeId,
                HazOrderId = hazId,
                Created = DateTime.Now,
                CreatedBy = username,
                LastModified = DateTime.Now,
                LastModifiedBy = username,

            };
            dc.HazPPETypesLinks.InsertOnSubmit(hazppetype);
            dc.SubmitChanges();
        }
        /// <summary>
        /// Returns the Id of the live PPE type with exactly this description, or 0 when none
        /// matches; InsertHazPPETypeItem treats any value above 0 as found.
        /// </summary>
        public static int GetPPEIdFromDescription(string ppeDescription, ZalroniaDataContext dc)
        {
            return dc.HazPPETypes.Where(t => t.Description == ppeDescription && !t.Deleted)
                                    .Select(t => t.Id)
                                    .FirstOrDefault();
        }


        /// <summary>
        /// Lists the order's live PPE links and skips links whose type row is missing. Each entry
        /// carries the type Id as Id and the link row Id as LinkId, which is the value
        /// DeletePPETypeFromHazOrder expects.
        /// </summary>
        public static List<Models.Modules.Haz.PPEType> GetHazPPEListFromHazOrder(int id, ZalroniaDataContext dc)
        {
            var hazppe = dc.HazPPETypesLinks.Where(l => !l.Deleted && l.HazOrderId == id && l.HazPPEType != null)
                                            .Select(a => new Models.Modules.Haz.PPEType
                                            {
                                                Id = a.HazPPETypeId,
                                                Description = a.HazPPEType.Description,
                                                LinkId = a.Id
                                            }).ToList();
            return hazppe;
        }

        /// <summary>
        /// Only the exact string "0" counts as a new item; null, empty and "00" all return false.
        /// </summary>
        public static bool SetReload(string itemId)
        {
            if (itemId == "0")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Imports the first file in the upload collection that has content, returns that file's
        /// ImportFile result and ignores any later files. The extension, without its dot and
        /// lowered, must parse as a FileType name, so "data.CSV" passes while "data.txt" or a name
        /// without an extension throws. Thrown errors become a failed result with the exception
        /// message appended. When no file has content, the generic failure message is returned.
        /// </summary>
        public static HazOrderOut ProcessImport(HttpFileCollectionBase files, string hazId, string skipOrderId, string username, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore)
        {

            try
            {
                // Enumerating the collection yields the form keys, so each file is fetched by its
                // key.
                foreach (string file in files)
                {
                    if (files[file] != null && files[file].ContentLength > 0)
                    {

                        var HttpPostedFileBase = files[file];
                        var fileName = files[file].FileName;
                        var extension = Path.GetExtension(fileName).TrimStart(new char[] { '.' });
                        if (string.IsNullOrEmpty(extension))
                        {
                            throw new Exception("please check file type is csv and all items are valid.");
                        }
                        else
                        {

                            FileType result;
                            if (!Enum.TryParse<FileType>(extension.ToLower(), out result))
                            {
                                throw new Exception("please check file type is csv and all items are valid.");
                            }
                            else
                            {
                                var hazIdAsInt = StringHelper.GetStringAsInt(hazId);
                                // Returning from inside the loop means any later files in the same
                                // request are not read.
                                return ImportFile(HttpPostedFileBase, hazIdAsInt, skipOrderId, username, dc, dcStore);
                            }
                        }
                    }
                }
                return new HazOrderOut { Success = false, Message = "Failed to import, please check file type is csv and all items are valid." };

            }
            catch (Exception ex)
            {

                return new HazOrderOut { Success = false, Message = "Failed to import,  " + ex.Message }; ;
            }
        }
        /// <summary>
        /// Allowed upload extensions, matched by name against the lowered extension text; with its
        /// one member, only csv passes.
        /// </summary>
        public enum FileType
        {
            csv
        }
        /// <summary>
        /// Reads a CSV upload row by row, skips the first line as a header and saves each row as a
        /// new waste stream and order item through HazWasteStreamHelper. Columns are read by
        /// position, 0 to 29, with no header lookup, so the sheet's column order must match. A row
        /// counts as failed only when the helper returns neither an Id nor an OrderItemId; its
        /// message and row number are added to Error. Example: 5 rows with 2 failures give "3/5
        /// Imports Complete", and Success stays true.
        /// </summary>
        private static HazOrderOut ImportFile(HttpPostedFileBase file, int id, string skipOrderId, string username, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore)
        {
            if (file != null && file.ContentLength > 0)
            {
                int rows = 0;
                List<string> errorRows = new List<string>();

                // The false argument tells the LumenWorks reader the data has no header row, so
                // the header is skipped by the manual read below.
                using (var csv = new LumenWorks.Framework.IO.Csv.CsvReader(new StreamReader(file.InputStream), false))
                {
                    csv.ReadNextRecord(); // Skip header
                    while (csv.ReadNextRecord())
                    {
                        // Every row uses the same skip order id. Column 1 is parsed as the UN
                        // number's Id, and flag columns 4 to 8 are read by CastAsBool with false
                        // as the fallback.
                        var model = new Models.Modules.Haz.WasteStreamVM()
                        {
                            SkipOrderId = StringHelper.GetStringAsLong(skipOrderId),
                            ProductCode = csv[0].ToString(),
                            UNNumber = new HazWasteStreamHelper.HazUNNumber { Id = StringHelper.GetStringAsInt(csv[1].ToString()) },
                            EWCCode = csv[2].ToString(),
                            DisposalSite = csv[3].ToString(),
                            ToTif = SettingsHelper.CastAsBool(csv[4].ToString(), false),
                            EHSRequired = SettingsHelper.CastAsBool(csv[5].ToString(), false),
                            MSDSRequired = SettingsHelper.CastAsBool(csv[6].ToString(), false),
                            MSDSRecieved = SettingsHelper.CastAsBool(csv[7].ToString(), false),
                            SampleRequired = SettingsHelper.CastAsBool(csv[8].ToString(), false),
                            COMAH = csv[9].ToString(),
                            ContainerCode = csv[10].ToString(),
                            TaxCode = csv[11].ToString(),
                            UnitCode = csv[12].ToString(),
                            PricingDetails = new HazWasteStreamHelper.HazPricingDetails
                            {
                                UnitOfSaleCode = csv[13].ToString(),
                                Qty = csv[14].ToString(),
                                Price = csv[15].ToString(),
                                TotalPrice = csv[16].ToString(),
                                DisposalRate = csv[17].ToString(),
                                HaulageBuy = csv[18].ToString(),
                                HaulageBuyUnit = csv[19].ToString(),
                                TotalCost = csv[20].ToString(),
                                Margin = csv[21].ToString(),
                                Minimum = csv[22].ToString(),
                                MinTypeUnitOfSale = csv[23].ToString(),
                                Maximum = csv[24].ToString(),
                                MaxTypeUnitOfSale = csv[25].ToString(),
                                ProcessNotes = csv[26].ToString(),
                                CaveatNotes = csv[27].ToString()
                            }
                        };

                        //Haz Types
                        string[] tempHazTypesArray = csv[28].ToString().Split(',');
                        // Column 28 holds comma-separated haz type codes. An empty cell still
                        // splits into one entry with an empty Code, and spaces after commas stay
                        // in the codes.
                        model.HazTypeList = new List<Models.Modules.Haz.HazType>();
                        foreach (var item in tempHazTypesArray)
                        {
                            model.HazTypeList.Add(new Models.Modules.Haz.HazType() { Code = item });
                        }

                        //Haz Statements
                        string[] tempHazStatementsArray = csv[29].ToString().Split(',');

                        // Column 29 is split the same way, into hazard statement codes.
                        model.Statements = new List<HazWasteStreamHelper.HazStatementDetails>();
                        foreach (var item in tempHazStatementsArray)
                        {
                            model.Statements.Add(new HazWasteStreamHelper.HazStatementDetails() { Code = item });
                        }
                        // An exception from this call ends the loop and surfaces through the catch
                        // in ProcessImport as a failed result.
                        var hazItem      = HazWasteStreamHelper.SaveNewWasteStreamAndOrderItem(model, username, dc, dcStore); 
                        // rows counts data rows only, so the first line after the header is
                        // reported as Row 1.
                        rows++;

                        if (hazItem.Id <= 0 && !hazItem.OrderItemId.HasValue)
                        {
                            errorRows.Add(hazItem.Message.Message + " - Row " + rows);
                        }
                    }
                }

                return new HazOrderOut { Success = true, Message = (rows - errorRows.Count) + "/" + rows + " Imports Complete", Error = string.Join(", ", errorRows) };
            }
            return new HazOrderOut { Success = false, Message = "File is null or contains no content" };
        }

        #region Hazardous Order Item Logic


        /// <summary>
        /// Turns raw strings into an order-item model and saves it through
        /// CreateUpdateHazOrderItem. An empty product code returns before anything is saved.
        /// Product, unit, EWC, UN number and container codes are resolved to Ids, and the container
        /// is looked up as a product code. hazId becomes the parent order Id and itemId the item
        /// Id, so itemId "0" inserts a new item.
        /// </summary>
        public static void CreateUpdateHazItem(string productCode, string eWCCode, string uNIdentificationNo, string quantity, string unitCode, string hazId, string username, string itemId, string price, string totalPrice, string container, bool toTIF, string skipOrderId, ZalroniaDataContext dc)
        {
            var model = new Models.Modules.Haz.HazOrderInputVM();
            if (productCode == string.Empty)
                return;
            // A total that parses to zero is derived from quantity times price. Example: total
            // "0", quantity "3" and price "12.50" give 37.50. A non-zero total is kept as given,
            // even when it differs from quantity times price.
            var TotalPrice = StringHelper.GetStringAsDecimal(totalPrice);
            if (TotalPrice == decimal.Zero)
                TotalPrice = CalculateTotalPrice(quantity, price);

            var orderInputVm = new Models.Modules.Haz.HazOrderInputVM()
            {

                ProductId = ProductHelper.GetProductIdFromCode(productCode, dc),
                UnitId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(unitCode, dc, true),
                EWCId = EWCHelper.GetEWCIdFromCode(eWCCode, dc),
                Qty = StringHelper.GetStringAsDecimal(quantity),
                Id = StringHelper.GetStringAsInt(hazId),
                ItemId = StringHelper.GetStringAsInt(itemId),
                Price = StringHelper.GetStringAsDecimal(price),
                TotalPrice = TotalPrice,
                UNIdentificationId = HazWasteStreamHelper.GetUNIdentificationNoIdFromCode(uNIdentificationNo, dc),
                ContainerId = ProductHelper.GetProductIdFromCode(container, dc),
                ToTif = toTIF,
                SkipOrderId = StringHelper.GetStringAsLong(skipOrderId),
            };
            model = CreateUpdateHazOrderItem(orderInputVm, username, dc);
        }
        /// <summary>
        /// Multiplies the parsed quantity by the parsed price; it is used only when the supplied
        /// total parses to zero.
        /// </summary>
        private static decimal CalculateTotalPrice(string quantity, string price)
        {
            return StringHelper.GetStringAsDecimal(quantity) * StringHelper.GetStringAsDecimal(price);
        }

        /// <summary>
        /// Builds the model that ProcessDetailsForSkipOrder saves. Id is the skip order's existing
        /// HazOrderId or 0, and that value later decides between update and insert. OutletCode is
        /// empty when the skip order has no outlet. A missing or deleted skip order returns a blank
        /// model, not null.
        /// </summary>
        public static Models.Modules.Haz.HazOrderInputVM GetSkipOrderDetailsForHaz(long skipOrderId, ZalroniaDataContext dc)
        {
            var details =
                dc.SkipOrders.Where(o => o.Id == skipOrderId && !o.Deleted)
                    .Select(a => new Models.Modules.Haz.HazOrderInputVM
                    {
                        SkipOrderId = skipOrderId,
                        Id = a.HazOrderId ?? 0,
                        OutletId = a.OutletId,
                        OutletCode = a.OutletId.HasValue ? a.Outlet.Code : "",
                        ProductId = a.ProductId,
                        Show = true
                    }).FirstOrDefault();


            return details ?? new Models.Modules.Haz.HazOrderInputVM();
        }

        /// <summary>
        /// Inserts or updates one order item, then creates or updates its waste stream. Nothing is
        /// saved unless the model names a parent order (Id not 0) and, for a positive ItemId, that
        /// item exists. An update overwrites every mapped field, so nulls in the model clear stored
        /// values. After an insert, ItemId holds the new identity, which the waste-stream call
        /// needs.
        /// </summary>
        public static Models.Modules.Haz.HazOrderInputVM CreateUpdateHazOrderItem(Models.Modules.Haz.HazOrderInputVM orderInputVM, string username, ZalroniaDataContext dc)
        {
            var orderItem = new HazOrderItem();
            if (orderInputVM.ItemId > 0)
            {
                orderItem = dc.HazOrderItems.Where(o => o.Id == orderInputVM.ItemId).FirstOrDefault();
            }
            else
            {
                orderItem = new HazOrderItem()
                {
                    Created = DateTime.Now,
                    CreatedBy = username,
                };
            }
            if (orderItem != null && orderInputVM.Id != 0)
            {
                orderItem.LastModified = DateTime.Now;
                orderItem.LastModifiedBy = username;
                orderItem.EWCId = orderInputVM.EWCId;
                orderItem.ProductId = orderInputVM.ProductId;
                orderItem.UnitId = orderInputVM.UnitId;
                orderItem.OrderId = orderInputVM.Id;
                orderItem.Quantity = orderInputVM.Qty;
                orderItem.Price = orderInputVM.Price;
                orderItem.TotalPrice = orderInputVM.TotalPrice;
                orderItem.ContainerId = orderInputVM.ContainerId;
                orderItem.TIF = orderInputVM.ToTif;
                orderItem.COMAHId = orderInputVM.COMAHId;
                // An unset SampleReceived arrives as DateTime.MinValue and is stored as null.
                orderItem.SampleReceived = orderInputVM.SampleReceived == DateTime.MinValue ? (DateTime?)null : orderInputVM.SampleReceived;
                orderItem.SampleRequired = orderInputVM.SampleRequired;


                if (orderInputVM.ItemId == 0)
                {
                    dc.HazOrderItems.InsertOnSubmit(orderItem);
                    dc.SubmitChanges();
                    orderInputVM.ItemId = orderItem.Id;
                }
                else
                {
                    dc.SubmitChanges();
                }


                // Runs on both the insert and the update path, so an edited product or UN number
                // also reaches the item's waste stream.
                HazWasteStreamHelper.CreateUpdateHazWasteStreamItem(orderInputVM.ProductId, orderInputVM.ItemId, username, orderInputVM.SkipOrderId, orderInputVM.UNIdentificationId,
                    dc);
            }

            return orderInputVM;
        }

        #endregion
        #endregion

        #region Create Update waste stream
        /// <summary>
        /// Saves the haz order from the model and, when the model names a skip order, writes the
        /// order's Id onto that skip order. The save comes first because a new order only has an Id
        /// after its insert. No order items are touched here.
        /// </summary>
        public static Models.Modules.Haz.HazOrderInputVM SaveHazOrder(Models.Modules.Haz.HazOrderInputVM orderInputVM, string username, ZalroniaDataContext dc)
        {
            //Create Hazardous Order and Order Item
            var orderDetails = new Models.Modules.Haz.HazOrderInputVM();
            orderDetails = CreateUpdateHazOrder(orderInputVM, username, dc);
            if (orderDetails.SkipOrderId.HasValue)
            {
                UpdateSkipOrderWithHazId(orderDetails.SkipOrderId.Value, orderDetails.Id, dc);
            }
            return orderDetails;
        }

        #endregion

        /// <summary>
        /// Soft-deletes an order item and, when asked, its waste stream, logging a DELETE entry for
        /// each. The log calls run before SubmitChanges. Returns false only when no item has this
        /// Id; an item that is already deleted is stamped again and returns true.
        /// </summary>
        public static bool DeleteHazOrderItem(int itemId, string user, ZalroniaDataContext dc, bool deleteAssociatedWasteStream = false)
        {
            var item = dc.HazOrderItems.Where(o => o.Id == itemId).FirstOrDefault();
            if (item != null)
            {
                item.Deleted = true;
                item.LastModifiedBy = user;
                item.LastModified = DateTime.Now;
                // HazWasteStreams is a single related record here, and it is only flagged when
                // deleteAssociatedWasteStream is true.
                if (item.HazWasteStreams != null && deleteAssociatedWasteStream)
                {
                    item.HazWasteStreams.Deleted = true;
                    item.HazWasteStreams.LastModifiedBy = user;
                    item.HazWasteStreams.LastModified = DateTime.Now;
                    LoggedDataHelper.Log(LogAction.DELETE, $"Haz waste stream Deleted", null, null, item.HazWasteStreams.Id.ToString(), LogType.HAZWASTESTREAM, user, dc, true);
                }
                LoggedDataHelper.Log(LogAction.DELETE, $"Haz order item Deleted", null, null, item.Id.ToString(), LogType.HAZORDERITEM, user, dc, true);

                dc.SubmitChanges();
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Maintains the relationship between the order and the haz order.
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="hazId"></param>
        /// <param name="dc"></param>
        public static void UpdateSkipOrderWithHazId(long orderId, int? hazId, ZalroniaDataContext dc)
        {
            var skipOrder = dc.SkipOrders.Where(o => o.Id == orderId && !o.Deleted).FirstOrDefault();
            if (skipOrder != null)
            {
                skipOrder.HazOrderId = hazId;
                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// Unlinks first, so the skip order stops pointing at the order before it is deleted, then
        /// soft-deletes the haz order when hazId is positive; a hazId of 0 only unlinks.
        /// </summary>
        public static void RemoveHazFromOrder(long orderId, int hazId, string username, ZalroniaDataContext dc)
        {
            UpdateSkipOrderWithHazId(orderId, null, dc);

            if (hazId > 0)
            {
                DeleteHazOrder(hazId, username, dc);
            }
        }

        /// <summary>
        /// Soft-deletes an order and then each of its live items; the order is submitted first and
        /// each item separately. PPE links and waste streams are not changed here. An Id that
        /// matches no order does nothing.
        /// </summary>
        public static void DeleteHazOrder(int hazId, string user, ZalroniaDataContext dc)
        {
            var item = dc.HazOrders.Where(a => a.Id == hazId).FirstOrDefault();
            if (item != null)
            {
                item.Deleted = true;
                item.LastModifiedBy = user;
                item.LastModified = DateTime.Now;
                dc.SubmitChanges();
                //Delete all order items.
                var items = dc.HazOrderItems.Where(a => a.OrderId == hazId && a.Deleted == false);
                foreach (var i in items)
                {
                    i.Deleted = true;
                    i.LastModifiedBy = user;
                    i.LastModified = DateTime.Now;
                    dc.SubmitChanges();
                }
            }
        }

        #region Charge Item

        /// <summary>
        /// Creates or updates a charge item. A non-zero ChargeItemId loads that item. Otherwise the
        /// order is found by skip order or else by quote and created when absent, and a new item
        /// flagged as a charge item is inserted, logged and given a waste stream. A model with
        /// neither a skip order nor a quote returns unchanged. Both paths then copy the model's
        /// fields onto the item and write its Id back to ChargeItemId.
        /// </summary>
        public static Models.Modules.Haz.ChargeItemVM CreateUpdateChargeItem(Models.Modules.Haz.ChargeItemVM model, string username, ZalroniaDataContext dc)
        {
            HazOrderItem item = null;

            if (model.ChargeItemId.HasValue && model.ChargeItemId != 0)
            {
                item = dc.HazOrderItems.Where(a => a.Id == model.ChargeItemId).FirstOrDefault();
            }
            else
            {
                // look for a haz order for the skip order
                HazOrder hazOrder = null;
                // The skip order takes precedence: when both ids are set, the quote is ignored.
                if (model.SkipOrderId.HasValue)
                {
                    hazOrder = dc.HazOrders.Where(a => a.SkipOrderId == model.SkipOrderId).FirstOrDefault();
                }
                else if (model.QuoteId.HasValue)
                {
                    hazOrder = dc.HazOrders.Where(a => a.QuoteId == model.QuoteId).FirstOrDefault();
                }
                else
                {
                    return model;
                }

                // create a new haz order if none exists
                if (hazOrder == null)
                {
                    // An order created here carries the skip order id, or the quote id when there is
                    // no skip order.
                    hazOrder = new HazOrder()
                    {
                        Created = DateTime.Now,
                        CreatedBy = username,
                        SkipOrderId = model.SkipOrderId,
                    };
                    if (!model.SkipOrderId.HasValue)
                    {
                        hazOrder.QuoteId = model.QuoteId.Value;
                    }
                    dc.HazOrders.InsertOnSubmit(hazOrder);
                    // Submitted at once so hazOrder.Id is available for the new item's OrderId.
                    dc.SubmitChanges();
                }
                item = new HazOrderItem()
                {
                    Created = DateTime.Now,
                    CreatedBy = username,
                    OrderId = hazOrder.Id,
                    ChargeItem = true
                };
                dc.HazOrderItems.InsertOnSubmit(item);
                dc.SubmitChanges();

                LogAction action = LogAction.CREATE;
                String description = $"Haz order item created";
                Nullable<int> accountid = null;
                Nullable<int> addressid = null;
                String identifier = item.Id.ToString();
                LoggedDataHelper.Log(action, description, accountid, addressid, identifier, LogType.HAZORDERITEM, username, dc, true);
                // Called with a null product and UN number, because the item has neither at this
                // point; the product is set on the item only below.
                HazWasteStreamHelper.CreateUpdateHazWasteStreamItem(null, item.Id, username, model.SkipOrderId, null, dc);
            }
            // Shared by both paths: every field listed is overwritten from the model, including
            // Notes and Reference, with codes resolved to Ids by their helpers.
            item.LastModified = DateTime.Now;
            item.LastModifiedBy = username;
            item.ProductId = ProductHelper.GetProductIdFromCode(model.ProductCode, dc);
            item.ProductDescription = model.ProductDescription;
            item.UnitId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(model.UnitCode, dc, true);
            item.ContainerId = ProductHelper.GetProductIdFromCode(model.ContainerCode, dc);
            item.Price = model.UnitPrice;
            item.Quantity = model.Qty;
            item.TotalPrice = model.TotalPrice;
            item.Notes = model.Notes;
            item.Reference = model.Reference;
            item.DisposalSiteId = OutletHelper.GetOutletIdFromCode(model.OutletCode, dc);
            item.ChargeAutoSelect = model.AutoSelect;
            dc.SubmitChanges();

            model.ChargeItemId = item.Id;

            return model;
        }
        #endregion


        /// <summary>
        /// Bulk edit from the first uploaded file: each CSV row, the first one included, is passed
        /// to the string overload of EditHaz. Columns map by position: 0 product, 1 EWC, 2 UN
        /// number, 3 quantity, 4 unit, 5 haz order Id, 7 item Id, 8 price, 9 total, 10 skip order
        /// Id, 11 TIF flag, 12 container; column 6 is not read. Per-row results are discarded, and
        /// success is reported whenever the file has content.
        /// </summary>
        public static HazOrderOut EditHaz(HttpFileCollectionBase files, string username, ZalroniaDataContext dc)
        {
            HttpPostedFileBase file = files[0];

            if (file != null && file.ContentLength > 0)
            {
                using (var csv = new LumenWorks.Framework.IO.Csv.CsvReader(new StreamReader(file.InputStream), false))
                {
                    while (csv.ReadNextRecord())
                    {
                       
                        EditHaz(csv[0].ToString(), csv[1].ToString(), csv[2].ToString(), csv[3].ToString(), csv[4].ToString(),csv[5].ToString(), username, csv[7].ToString(), csv[8].ToString(), csv[9].ToString(), csv[10].ToString(), SettingsHelper.CastAsBool(csv[11].ToString(),false), csv[12].ToString(), dc);
                    }
                }
                return new HazOrderOut { Success = true, Message = "Succesfully editted row(s) on main sheet for Haz Waste Streams Upload list" };
            }

            return new HazOrderOut { Success = false, Message = "Failed to edit on main sheet for Haz Waste Streams Upload list" }; ;
        }

        /// <summary>
        /// Returns the unit-of-sale description for a live item, or null when the item is missing
        /// or deleted or has no unit.
        /// </summary>
        internal static string GetUnitFromOrderItemId(int id, ZalroniaDataContext dc)
        {
            return dc.HazOrderItems.Where(o => o.Id == id && !o.Deleted && o.UnitOfSale != null)
                    .Select(o => o.UnitOfSale.Description)
                    .FirstOrDefault();
        }

        /// <summary>
        /// Counts the live items on the order whose TA authorisation date, plus the given number of
        /// months, is already in the past. Items with no date fall into the ternary's false branch
        /// and are not counted. Example: with a length of 12, an item authorised 13 months ago
        /// counts, while one authorised 11 months ago does not.
        /// </summary>
        public static int CheckHazOrderForExpiredTechnicalAssessmentDates(int hazOrderId, int technicalAssessmentExpiryLength, ZalroniaDataContext dc)
        {
            var itemsOnHaz = dc.HazOrderItems.Where(a => !a.Deleted && a.OrderId == hazOrderId && a.TAAuthorizationLastDate.HasValue ? a.TAAuthorizationLastDate.Value.AddMonths(technicalAssessmentExpiryLength) < DateTime.Now : false).ToList();

            return itemsOnHaz.Count;
        }

        /// <summary>
        /// Copies the live items, with their waste streams, of the first live haz order tied to the
        /// given skip order onto hazOrderId. When no such order exists, the null-conditional leaves
        /// the list null and the copy does nothing.
        /// </summary>
        public static void CopyHazOrderItemsAndWasteStreamToHazOrderViaSkipId(int hazOrderId, long? idforcopiedskiporder, string username, ZalroniaDataContext dc)
        {

            List<HazOrderItem> hazOrderItems = dc.HazOrders.Where(a => !a.Deleted && a.SkipOrderId == idforcopiedskiporder).Select(a => a.HazOrderItems.Where(x => !x.Deleted)).FirstOrDefault()?.ToList();
            CopyHazOrderItemsAndWasteStreamToNewHazOrder(hazOrderId, hazOrderItems, username, dc);
        }

        /// <summary>
        /// Copies the items whose Ids are in the list; the list is sent to the database as an IN
        /// filter, so Ids with no row are simply absent from the result.
        /// </summary>
        public static void CopyHazOrderItemsAndWasteStreamToHazOrderViaIdList(int hazOrderId, List<int> hazItemIds, string username, ZalroniaDataContext dc)
        {

            List<HazOrderItem> hazOrderItems = dc.HazOrderItems.Where(a => hazItemIds.Contains(a.Id)).ToList();
            CopyHazOrderItemsAndWasteStreamToNewHazOrder(hazOrderId, hazOrderItems, username, dc);
        }

        /// <summary>
        /// For each source item, inserts a copy under hazOrderId, creates a new waste stream
        /// attached to the copy and copies the source item's live waste stream into it. Each copy
        /// is submitted first so its identity exists for the stream. Created and modified fields
        /// are set to now and the given user, while TA dates and the assessor are carried over. A
        /// null or empty list does nothing.
        /// </summary>
        public static void CopyHazOrderItemsAndWasteStreamToNewHazOrder(int hazOrderId, List<HazOrderItem> hazOrderItems, string username, ZalroniaDataContext dc)
        {
            if (hazOrderItems != null && hazOrderItems.Any())
            {
                foreach (var hoi in hazOrderItems)
                {
                    var newOrderItem = new HazOrderItem
                    {
                        OrderId = hazOrderId,

                        CaveatNotes = hoi.CaveatNotes,
                        COMAHId = hoi.COMAHId,
                        ContainerId = hoi.ContainerId,
                        CostCentre = hoi.CostCentre,
                        DisposalRate = hoi.DisposalRate,
                        DisposalSiteId = hoi.DisposalSiteId,
                        EHSRequired = hoi.EHSRequired,
                        EWCId = hoi.EWCId,
                        Form = hoi.Form,
                        HaulageBuy = hoi.HaulageBuy,
                        HaulageBuyUnitOfSaleId = hoi.HaulageBuyUnitOfSaleId,
                        HaulageSellUnitOfSaleId = hoi.HaulageSellUnitOfSaleId,
                        HaulageSell = hoi.HaulageSell,
                        LastTechnicalAssessmentAssessorId = hoi.LastTechnicalAssessmentAssessorId,
                        Margin = hoi.Margin,
                        Maximum = hoi.Maximum,
                        MaxTypeUnitOfSaleId = hoi.MaxTypeUnitOfSaleId,
                        Minimum = hoi.Minimum,
                        MinTypeUnitOfSaleId = hoi.MinTypeUnitOfSaleId,
                        MSDSRecieved = hoi.MSDSRecieved,
                        MSDSRequired = hoi.MSDSRequired,
                        Notes = hoi.Notes,
                        Price = hoi.Price,
                        PriceUnitId = hoi.PriceUnitId,
                        ProductId = hoi.ProductId,
                        Quantity = hoi.Quantity,
                        Reference = hoi.Reference,
                        SampleReceived = hoi.SampleReceived,
                        SampleRequired = hoi.SampleRequired,
                        TAAuthorizationLastDate = hoi.TAAuthorizationLastDate,
                        TaxCodeId = hoi.TaxCodeId,
                        TIF = hoi.TIF,
                        TotalCost = hoi.TotalCost,
                        TotalPrice = hoi.TotalPrice,
                        TreatmentMethodId = hoi.TreatmentMethodId,
                        UnitId = hoi.UnitId,
                        ChargeAutoSelect = hoi.ChargeAutoSelect,
                        ChargeItem = hoi.ChargeItem,

                        Created = DateTime.Now,
                        CreatedBy = username,
                        LastModified = DateTime.Now,
                        LastModifiedBy = username,

                    };
                    dc.HazOrderItems.InsertOnSubmit(newOrderItem);
                    dc.SubmitChanges();

                    var newwastestream = HazWasteStreamHelper.CreateHazWasteStreamAndAttachOrderItem(newOrderItem.Id, username, dc);

                    // The source item may have no live stream, in which case null is passed to the
                    // copy helper.
                    var oldwastestream = dc.HazWasteStreams.Where(a => !a.Deleted && a.OrderItemId == hoi.Id).FirstOrDefault();
                    HazWasteStreamHelper.CopyWasteStreamToNewWasteStream(oldwastestream, newwastestream, username, dc);
                }
            }

        }

        /// <summary>
        /// Loads the target and source orders, both only if they are not deleted, and copies the
        /// source onto the target; when either is missing, nothing changes. The Id returned by the
        /// other overload is discarded.
        /// </summary>
        public static void CopyHazOrderToNewHazOrder(int hazOrderId, string username,int idforcopiedhazorder, ZalroniaDataContext dc, long? skipOrderId = null)
        {

            var hazOrder = dc.HazOrders.Where(c => !c.Deleted && c.Id == hazOrderId).FirstOrDefault();
            var hazOrderToBeCopied = dc.HazOrders.Where(a => !a.Deleted && a.Id == idforcopiedhazorder).FirstOrDefault();
                               
            CopyHazOrderToNewHazOrder(hazOrder, username, hazOrderToBeCopied, dc, skipOrderId);
        }
        /// <summary>
        /// Copies the source order's transport, hose and job fields onto newHO, inserting newHO
        /// when its Id is not positive, then adds links for the source's live PPE types.
        /// SkipOrderId is replaced by the parameter, so leaving it out sets the target's skip order
        /// to null. Returns newHO's Id, or 0 when newHO is null; when the source is null, nothing
        /// changes and the existing Id is returned.
        /// </summary>
        public static int CopyHazOrderToNewHazOrder(HazOrder newHO,string username, HazOrder hazOrderToBeCopied, ZalroniaDataContext dc, long? skipOrderId=null)
        {
            if (hazOrderToBeCopied != null && newHO!= null)
            {
                newHO.SkipOrderId = skipOrderId;
                newHO.LastModified = DateTime.Now;
                newHO.LastModifiedBy = username;
                newHO.CoordinationComments = hazOrderToBeCopied.CoordinationComments;
                newHO.CouplingsId = hazOrderToBeCopied.CouplingsId;
                newHO.CouplingDiameter = hazOrderToBeCopied.CouplingDiameter;
                newHO.CreateConsignmentNote = hazOrderToBeCopied.CreateConsignmentNote;
                newHO.HoseTypeId = hazOrderToBeCopied.HoseTypeId;
                newHO.HoseTypeDiameter = hazOrderToBeCopied.HoseTypeDiameter;
                newHO.HoseTypeLength = hazOrderToBeCopied.HoseTypeLength;
                newHO.JobType = hazOrderToBeCopied.JobType;
                newHO.OutletId = hazOrderToBeCopied.OutletId;
                newHO.PortOfLanding = hazOrderToBeCopied.PortOfLanding;
                newHO.ProductId = hazOrderToBeCopied.ProductId;
                newHO.ServiceFrequency = hazOrderToBeCopied.ServiceFrequency;
                newHO.SolventAccepted = hazOrderToBeCopied.SolventAccepted;
                newHO.TopLoad = hazOrderToBeCopied.TopLoad;
                newHO.TrailerTypeId = hazOrderToBeCopied.TrailerTypeId;
                newHO.TransportHaulierId = hazOrderToBeCopied.TransportHaulierId;
                newHO.TransportRequired = hazOrderToBeCopied.TransportRequired;
                newHO.VacuumLoad = hazOrderToBeCopied.VacuumLoad;
                newHO.VehicleTypeId = hazOrderToBeCopied.VehicleTypeId;
                // A new entity has Id 0 until it is inserted; the insert must be submitted before
                // the PPE links below can carry newHO.Id.
                if (newHO.Id <= 0)
                {
                    newHO.Created = DateTime.Now;
                    newHO.CreatedBy = username;
                    dc.HazOrders.InsertOnSubmit(newHO);
                    dc.SubmitChanges();
                }
                else
                {
                    dc.SubmitChanges();
                }

                // The query is deferred, so newHO.Id is read when it is enumerated, after the
                // insert above. Any() enumerates it once and InsertAllOnSubmit again, building new
                // link objects each time; only the second set is inserted.
                var oldPPe = hazOrderToBeCopied.HazPPETypesLinks.Where(a => !a.Deleted && !a.HazPPEType.Deleted)
                    .Select(a => new HazPPETypesLink() {HazOrderId = newHO.Id, HazPPETypeId=a.HazPPETypeId,  Created = DateTime.Now, CreatedBy = username, LastModified = DateTime.Now, LastModifiedBy = username });
                if ((oldPPe != null) && oldPPe.Any())
                {
                    dc.HazPPETypesLinks.InsertAllOnSubmit(oldPPe);
                    dc.SubmitChanges();
                }
            }

            return newHO?.Id ?? 0;
        }

        /// <summary>
        /// Result returned by the import, edit and PPE methods: Success and Message for the user,
        /// Error for per-row import failures and HazId for the order acted on.
        /// </summary>
        public class HazOrderOut
        {
            public int? HazId { get; set; }
            public string SkipOrderId { get; set; }
            public string OutletCode { get; set; }
            public bool? Success { get; set; }
            public string Html { get; set; }
            public string Error { get; set; }
            public string Message { get; set; }
        }
    }
}
