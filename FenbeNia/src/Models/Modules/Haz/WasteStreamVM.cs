/*
 * Holds the data for one waste stream line of a Haz order and adds two loaders that read its
 * OrderItemId and ProductId. SetDocumentDetails builds a DocumentsVM for the order item through
 * DocumentHelper against a separate store data context. SetIndexingForArrows queries the order's
 * live, non-charge waste stream items sorted by product code and fills first, previous, next and
 * last order item ids and product ids, wrapping at both ends. Both methods copy or compare
 * OrderItemId at call time, so it must be set before either runs. FrequencyIndicatorClass and
 * FrequencyEnabledLabel have no setters and are computed from FrequencyEnabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Policy;
using ZalroniaStoreDatabase;
using static FenbeNia.DocumentHelper;
using FenbeNia.Modules.Haz;
using Zalronia.Core;
using System.Linq.Expressions;
using System.Data.Linq.SqlClient;
using log4net;
using FenbeNia.Models.Modules.Haz;

namespace FenbeNia.Models.Modules.Haz
{
    public class WasteStreamVM : BaseVM
    {
        /// <summary>
        /// Leaves every property at its default, so reference members such as Documents,
        /// ComponentList, Statements and OtherHazOrderItems stay null until something assigns them.
        /// </summary>
        public WasteStreamVM()
        {
        }

        /// <summary>
        /// Replaces Documents with a new DocumentsVM. OrderItemId and ProductId are nullable ints
        /// copied at this moment, so changing them afterwards does not reach the new object.
        /// </summary>
        public void SetDocumentDetails(ZalroniaStoreDataContext dcDoc)
        {
            // With no OrderItemId, LookupId becomes 0 and DocumentItems an empty list, so dcDoc is
            // never queried. Otherwise GetDocuments gets the id as text together with
            // StoreType.HazOrderItem.
            Documents = new DocumentsVM()
            {
                LookupId = OrderItemId ?? 0,
                Type = StoreType.HazOrderItem,
                OrderItemId = OrderItemId,
                ProductId = ProductId,
                DocumentItems = OrderItemId == null ? new List<DocumentItem>() : DocumentHelper.GetDocuments(OrderItemId.ToString(), StoreType.HazOrderItem, true, null, dcDoc)
            };
        }

        /// <summary>
        /// Works out where this item sits among the order's waste stream items for hazOrderId, so
        /// the view can step between them. It only writes the navigation properties below.
        /// </summary>
        public void SetIndexingForArrows(long hazOrderId, Zalronia.DataBase.ZalroniaDataContext dc)
        {
            // The inner join keeps only waste streams whose order item exists and belongs to the
            // order. Both rows must be undeleted and the item must not be a charge item. Items
            // without a product sort under an empty code, which places them before items that have
            // a code.
            var OrderItemsList = from s in dc.HazWasteStreams
                                 join i in dc.HazOrderItems on s.OrderItemId equals i.Id
                                 where i.OrderId == hazOrderId && s.Deleted == false && i.Deleted == false && i.ChargeItem == false
                                 orderby i.ProductId.HasValue ? i.Product.Code : ""
                                 select new
                                 {
                                     // ProductId falls back to 0 so every navigation product id
                                     // below is a plain int, and an item with no product gets
                                     // product id 0.
                                     Id = i.Id,
                                     ProductId = i.ProductId ?? 0
                                 };
            // ToList runs the query once, and every index lookup after this works on the in-memory
            // list.
            var OrderItemsListRef = OrderItemsList.ToList();

            // With no OrderItemId or no matching rows, the method returns and every navigation
            // property keeps its earlier value, which is 0 on a new instance.
            if (OrderItemsListRef != null && OrderItemsListRef.Count > 0 && OrderItemId.HasValue)
            {
                // FindIndex gives -1 when OrderItemId is not in the list, for example when its
                // stream row is deleted. The checks below then give the last item as previous and,
                // unless the list is empty, the first as next.
                CurrentIndex = OrderItemsListRef.FindIndex(a => a.Id == OrderItemId);
                LastIndex = OrderItemsListRef.Count - 1;
                // First and last come straight from the ends of the sorted list and do not depend
                // on whether the current item was found.
                FirstItemId = OrderItemsListRef[0].Id;
                FirstItemProductId = OrderItemsListRef[0].ProductId;
                // Previous wraps: at index 0 or -1 it points to the last item. With ids [10, 20,
                // 30] and current 10, CurrentIndex is 0, so Previous is 30 and Next is 20.
                PreviousItemId = CurrentIndex <= 0 ? OrderItemsListRef[OrderItemsListRef.Count - 1].Id : OrderItemsListRef[CurrentIndex - 1].Id;
                PreviousItemProductId = CurrentIndex <= 0 ? OrderItemsListRef[OrderItemsListRef.Count - 1].ProductId : OrderItemsListRef[CurrentIndex - 1].ProductId;
                // Next wraps from the last item back to the first: with [10, 20, 30] and current
                // 30, Next is 10 and Previous is 20. With a single item, first, previous, next and
                // last all name that item.
                NextItemId = CurrentIndex == LastIndex ? OrderItemsListRef[0].Id : OrderItemsListRef[CurrentIndex + 1].Id;
                NextItemProductId = CurrentIndex == LastIndex ? OrderItemsListRef[0].ProductId : OrderItemsListRef[CurrentIndex + 1].ProductId;
                LastItemId = OrderItemsListRef[LastIndex].Id;
                LastItemProductId = OrderItemsListRef[LastIndex].ProductId;
            }
        }

        /// <summary>
        /// The WasteStream table ID
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// The HazOrder Id
        /// </summary>
        public long HazOrderId { get; set; }

        /// <summary>
        /// The HazOrderItem Product Code
        /// </summary>
        public string ProductCode { get; set; }

        public string ProductDescription { get; set; }

        /// <summary>
        /// The HazOrderItem ProductId 
        /// </summary>
        public int? ProductId { get; set; }

        /// <summary>
        /// The HazOrderItem Id
        /// </summary>
        public int? OrderItemId { get; set; }

        /// <summary>
        /// The EWC  Id
        /// </summary>
        public int? EWCId { get; set; }

        /// <summary>
        /// The EWC Code
        /// </summary>
        public string EWCCode { get; set; }

        public string BackUrl { get; set; }

        public long? SkipOrderId { get; set; }

        /// <summary>
        /// Hazardous Consituient
        /// </summary>
        public string Component { get; set; }

        public string Concentration { get; set; }

        public string HazardousStatementsForComponent { get; set; }

        /// <summary>
        /// Formal waste specification name
        /// </summary>
        public string ProperShippingName { get; set; }

        public string UNClass { get; set; }

        public string SpecialHandlingRequirments { get; set; }

        public string StatementCode { get; set; }

        public bool DisplayOrderItemSections { get; set; }

        public HazWasteStreamHelper.HazUNNumber UNNumber { get; set; }

        /// <summary>
        /// Chosen Hazardous type
        /// </summary>
        public HazType HazTypeInput { get; set; }
        public List<HazType> HazTypeList { get; set; }

        /// <summary>
        /// Hazardous Consituient Table
        /// </summary>
        public List<HazComponentDetails> ComponentList { get; set; }

        public List<HazWasteStreamHelper.HazStatementDetails> Statements { get; set; }
        public HazWasteStreamHelper.HazPricingDetails PricingDetails { get; set; }

        public string UnitCode { get; set; }

        public string UnitDescription { get; set; }

        public string ContainerCode { get; set; }

        public int? ContainerId { get; set; }


        public bool ToTif { get; set; }

        public bool EHSRequired { get; set; }

        public bool MSDSRequired { get; set; }

        public bool MSDSRecieved { get; set; }

        public string COMAH { get; set; }

        public int? TaxCodeId { get; set; }

        public string TaxCode { get; set; }

        public string ProductVolume { get; set; }

        public decimal? ProductVolumeVal { get; set; }

        public string ProductManagementMethod { get; set; }

        public DocumentsVM Documents { get; set; }

        public bool DisplayDocuments { get; set; }

        //Lookup Values
        public string EWCCodeDes { get; set; }

        public string COMAHDescription { get; set; }

        public string TaxCodeDes { get; set; }

        public string DisposalSite { get; set; }

        public string DisposalSiteName { get; set; }

        /// <summary>
        /// Treatment Authorization number
        /// </summary>
        public string TAAuthorizationCode { get; set; }

        /// <summary>
        /// Treatment Authorization last date
        /// </summary>
        public string TAAuthorizationLastDate { get; set; }      

        public int TicketDocumentCount { get; set; }

        /// <summary>
        /// Sample Required
        /// </summary>
        public bool SampleRequired { get; set; }

        /// <summary>
        /// Sample Received
        /// </summary>
        public string SampleReceived { get; set; }

        /// <summary>
        /// Sample Reference number
        /// </summary>
        public string SampleRef { get; set; }

        /// <summary>
        /// Sampled Date
        /// </summary>
        public string SampledDate { get; set; }

        /// <summary>
        /// Sampled By
        /// </summary>
        public string SampledBy { get; set; }

        /// <summary>
        /// Sample Received On Date
        /// </summary>
        public string SampleReceivedOn { get; set; }

        /// <summary>
        /// Sample Required By
        /// </summary>
        public string SampleRequiredBy { get; set; }

        /// <summary>
        /// Waste Declaration Form recieved
        /// </summary>
        public bool SampleWasteDeclarationForm { get; set; }

        /// <summary>
        /// Sample Outcome Comments
        /// </summary>
        public string SampleComments { get; set; }

        /// <summary>
        /// Sample Waste Accepted
        /// </summary>
        public bool SampleWasteAccepted { get; set; }

        /// <summary>
        /// Sample Rejection reason
        /// </summary>
        public string SampleRejectedReason { get; set; }

        /// <summary>
        /// Sample Waste Category
        /// </summary>
        public string SampleWasteCategory { get; set; }

        /// <summary>
        /// Sample PPE Class
        /// </summary>
        public string SamplePPEClass { get; set; }

        /// <summary>
        /// Sample Proposed Offload Point
        /// </summary>
        public string SampleProposedOffloadPoint { get; set; }

        /// <summary>
        /// A list of related Other Haz Orders Ids
        /// </summary>
        public List<int> OtherHazOrderItems { get; set; }

        /// <summary>
        /// These are written only by SetIndexingForArrows. The ids are order item ids, and the
        /// product ids carry 0 where the item has no product.
        /// </summary>
        public int FirstItemId { get; set; }
        public int FirstItemProductId { get; set; }
        public int NextItemId { get; set; }
        public int NextItemProductId { get; set; }
        public int PreviousItemId { get; set; }
        public int PreviousItemProductId { get; set; }
        public int LastItemId { get; set; }
        public int LastItemProductId { get; set; }
        /// <summary>
        /// CurrentIndex is the zero-based position in the product-code order, or -1 when the item
        /// was not found, and LastIndex is the count minus one.
        /// </summary>
        public int CurrentIndex { get; set; }
        public int LastIndex { get; set; }

        public bool TemporaryModel { get; set; }

        //Xero Items
        public HazWasteStreamHelper.WasteStreamOut WasteStreamOut { get; set; }
        public string TALogsUrl { get; set; }
        public string ViewLogUrl { get; set; }
        public string SampleLogsUrl { get; set; }

        public string TAAuthorizationName { get; set; }
        public string TAAuthorizationPosition { get; set; }
        public bool TADateExpired { get; set; }

        public string TreatmentMethodCode { get; set; }
        public string TreatmentMethodDes { get; set; }
        public string HazTypeString{ get; set; }
        public string HazStatementString{ get; set; }
        public string WasteStreamDefaultProductId { get; set; }
        public bool IsHazLight { get; set; }
        public string Analysis1 { get; set; }
        public string Analysis2 { get; set; }
        public string Analysis3 { get; set; }
        public string Created { get; set; }
        public string CreatedBy { get; set; }
        public string LastModified { get; set; }
        public string LastModifiedBy { get; set; }
        public int? Quote_Id { get; set; }
        public int? VATCodeId { get; set; }
        public string VatCode { get; set; }
        public string VatCodeDes { get; set; }
        /// <summary>
        /// Returns badgeGreen when FrequencyEnabled is true and badgeRed otherwise. With no setter,
        /// it always follows the flag.
        /// </summary>
        public string FrequencyIndicatorClass { get { return FrequencyEnabled ? "badgeGreen" : "badgeRed"; } }
        /// <summary>
        /// Gives "Y" or "N" from the same flag, so it always agrees with FrequencyIndicatorClass.
        /// </summary>
        public string FrequencyEnabledLabel { get { return FrequencyEnabled ? "Y" : "N"; } }
        /// <summary>
        /// Backing flag for the two computed members above, so setting it changes both.
        /// </summary>
        public bool FrequencyEnabled { get; set; }

        public bool ReloadQuoteItems { get; set; }

    }
}
