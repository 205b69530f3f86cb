/*
 * View models for stock processing and stock-entity listing. ProcessStockVM groups outbound
 * processes, added items and selected items under a process code, and ProcessStockEntityVM holds
 * search, date, sort and location filters plus one page of StockItemVM results, embedding a
 * ProcessStockVM. Both of those constructors set EventCommand, which comes from BaseVM, to "list",
 * so a new instance starts in list mode. StockItemVM declares its own EventCommand and leaves it
 * null. No list property is initialised, so each stays null until assigned.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using System.Data.SqlClient;
using System.ComponentModel;

namespace FenbeNia.Models.Modules.StockControl
{
    public class ProcessStockVM : BaseVM
    {



        public ProcessStockVM()
        {
            // Every new instance starts with "list" unless a caller or model binding overwrites
            // it.
            EventCommand = "list";
        }

        public List<OutboundProcess> OutboundProcesses { get; set; }

        public List<AddedStockItem> AddedStockItems { get; set; }

        public List<SelectedStockItem> SelectedStockItems { get; set; }

        public string ProcessCode { get; set; }
    }

    public class SelectedStockItem
    {
        public int StockItemId { get; set; }

        /// <summary>
        /// Holds several entity ids for the one StockItemId.
        /// </summary>
        public List<int> StockEntityId { get; set; }

        public SelectedStockItem() { }

    }

    /// <summary>
    /// Same product, unit, location, bay and container fields as OutboundProcess; the two differ
    /// only in their first member, Id versus EntityId.
    /// </summary>
    public class AddedStockItem 	
    {
		public int? Id  { get; set; }
		public int? ProductId  { get; set; }
		public int? UnitId  { get; set; }
		public int? LocationId  { get; set; }
		public int? BayId  { get; set; }
		public string ProductCode  { get; set; }
		public string UnitCode  { get; set; }
		public string LocationCode  { get; set; }
		public string BayCode  { get; set; }
		public decimal? Qty  { get; set; }
		public int? StockItemId  { get; set; }
		public int? ContainerId  { get; set; }
		public string ContainerCode  { get; set; }
    }

     public class OutboundProcess 	
    {
		public int? EntityId  { get; set; }
		public int? ProductId  { get; set; }
		public int? UnitId  { get; set; }
		public int? LocationId  { get; set; }
		public int? BayId  { get; set; }
		public string ProductCode  { get; set; }
		public string UnitCode  { get; set; }
		public string LocationCode  { get; set; }
		public string BayCode  { get; set; }
		public decimal? Qty  { get; set; }
		public int? StockItemId  { get; set; }
		public int? ContainerId  { get; set; }
		public string ContainerCode  { get; set; }
    }

    public class ProcessStockEntityVM : BaseVM
    {

        public ProcessStockEntityVM()
        {
            EventCommand = "list";
        }

        /// <summary>
        /// Both sort values are free strings; nothing here checks them against allowed columns or
        /// directions.
        /// </summary>
        public string SortWay { get; set; }
        public string SortBy { get; set; }

        [DisplayName("Search Text")]
        public string SearchText { get; set; }

        /// <summary>
        /// FromDate and ToDate are strings, so any date parsing or validation happens where they
        /// are read.
        /// </summary>
        [DisplayName("From Date")]
        public string FromDate { get; set; }

        [DisplayName("To Date")]
        public string ToDate { get; set; }

        public int? ProductId { get; set; }

        public string ProductCode { get; set; }
        public int? UnitId { get; set; }
        public string UnitCode { get; set; }
        public int? LocationId { get; set; }
        public string LocationCode { get; set; }

        public int? BayId { get; set; }
        public string BayCode { get; set; }

        /// <summary>
        /// An IPagedList from the PagedList library carries the items of one page together with
        /// paging details such as page number and total count.
        /// </summary>
        public PagedList.IPagedList<StockItemVM> StockItems { get; set; }

        public int EntityCount { get; set; }

        public string ProcessCode { get; set; }

        /// <summary>
        /// Several ids held in one string; how they are joined and split is left to the code that
        /// reads it.
        /// </summary>
        public string SelectedIds { get; set; }

        public decimal? Qty { get; set; }

        public string DisplayStockLoaded { get; set; }

        public ProcessStockVM ProcessStockData { get; set; }

        public int? ContainerId { get; set; }

        public string ContainerCode { get; set; }

        /// <summary>
        /// Kept apart from ProcessCode above; nothing in this class keeps the two in step.
        /// </summary>
        public string hdnProcessCode { get; set; }

    }

    public class StockEntityLogsVM
    {
        public StockEntityLogsVM()
        {
        }

        public int? EntityId { get; set; }

        /// <summary>
        /// Log entries for the entity named by EntityId; null until assigned.
        /// </summary>
        public List<StockLogOut> EntityLogs { get; set; }
    }

    public class StockItemVM
    {
        public StockItemVM()
        {
        }

        /// <summary>
        /// Declared here because StockItemVM does not derive from BaseVM; its empty constructor
        /// leaves it null, unlike the "list" default above.
        /// </summary>
        public string EventCommand { get; set; }
        public List<EntityVM> Entities { get; set; }

        public int? Id { get; set; }
        public int? ProductId { get; set; }
        public string ProductCode { get; set; }
        public string ProductDesc { get; set; }
        public int? UnitId { get; set; }
        public string UnitCode { get; set; }
        public string UnitDesc { get; set; }
        public int? LocationId { get; set; }
        public string LocationCode { get; set; }
        public string LocationDesc { get; set; }
        public int? BayId { get; set; }
        public string BayCode { get; set; }
        public string BayDesc { get; set; }
        public decimal? Value { get; set; }
        public decimal? FinancialValue { get; set; }
        /// <summary>
        /// Quantity is int?, while Qty elsewhere in this file is decimal?, so fractional amounts
        /// lose their fraction if copied here.
        /// </summary>
        public int? Quantity { get; set; }
    }

}
