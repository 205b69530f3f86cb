/*
 * Carries one stock-control entity for display and editing. It holds the entity's product, unit,
 * current location, current bay and container, each as an id, code and description. It also holds
 * values, notes, type, status, scan details, an originator block and logs. The Documents list is
 * not filled automatically: SetDocumentDetails must be called with the document store's data
 * context. That context is separate from the main database context used elsewhere.
 */
using PagedList;
using System;
using System.Collections.Generic;
using System.Web;
using Zalronia.Core;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;

namespace FenbeNia.Models.Modules.StockControl
{
    public class EntityVM
    {
        public EntityVM()
        {
        }

        public string EventCommand { get; set; }
        /// <summary>
        /// Id is nullable, and SetDocumentDetails uses a null Id to skip the document lookup.
        /// </summary>
        public int? Id { get; set; }
        public int? ProductId { get; set; }
        public string ProductCode { get; set; }
        public string ProductDesc { get; set; }
        public int? UnitId { get; set; }
        public string UnitCode { get; set; }
        public string UnitDesc { get; set; }
        public int? CurrentLocationId { get; set; }
        public string CurrentLocationCode { get; set; }
        public string CurrentLocationDesc { get; set; }
        public int? CurrentBayId { get; set; }
        public string CurrentBayCode { get; set; }
        public string CurrentBayDesc { get; set; }
        public decimal? Value { get; set; }
        public decimal? FinancialValue { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// Type, Status and ScanType are nullable enums, so "not set" can be told apart from any
        /// real enum value.
        /// </summary>
        public StockEntityType? Type { get; set; }
        public StockEntityStatus? Status { get; set; }
        public string Reference { get; set; }
        public string Name { get; set; }
        public string ScanReference { get; set; }
        public ScanType? ScanType { get; set; }
        public int? StockItemId { get; set; }
        public int DocumentCount { get; set; }
        public DocumentsVM Documents { get; set; }
        public string ImageCount { get; set; }
        public OriginatorDetails Originator { get; set; }
        public string BackUrl { get; set; }
        public StockEntityLogsVM Logs { get; set; }
        public bool Checked { get; set; }

        public string SelectedIds { get; set; }
        public bool New { get; set; }

        //for uploaded documents
        public void SetDocumentDetails(ZalroniaStoreDataContext dcDoc)
        {
            // When Id is null, JobId becomes 0 through GetValueOrDefault and an empty list is used
            // without querying dcDoc. Otherwise the documents are fetched using Id as a string and
            // the StockControlEntity store type.
            this.Documents = new DocumentsVM
            {
                JobId = this.Id.GetValueOrDefault(),
                Type = StoreType.StockControlEntity,
                DocumentItems = (this.Id == null) ? new List<DocumentHelper.DocumentItem>() : DocumentHelper.GetDocuments(Id.ToString(), StoreType.StockControlEntity, true, null, dcDoc)
            };

        }

        /// <summary>
        /// Groups where the entity came from: the account, address, outlet and supplier, each as an
        /// id with its code and name. It also records Created, CreatedBy and the ticket number.
        /// </summary>
        public class OriginatorDetails
        {
            public int? AccountId { get; set; }
            public string AccountNo { get; set; }
            public int? AddressId { get; set; }
            public string AddressNo { get; set; }
            public string AddressName { get; set; }
            public int? OutletId { get; set; }
            public string OutletCode { get; set; }
            public string OutletName { get; set; }
            public int? SupplierId { get; set; }
            public string SupplierCode { get; set; }
            public string SupplierName { get; set; }
            public DateTime? Created { get; set; }
            public string CreatedBy { get; set; }
            public string TicketNo { get; set; }
        }

        /// <summary>
        /// The container fields follow the same id, code and description pattern as the product,
        /// unit, location and bay fields above.
        /// </summary>
        public int? ContainerId { get; set; }
        public string ContainerCode { get; set; }
        public string ContainerDesc { get; set; }

    }
}
