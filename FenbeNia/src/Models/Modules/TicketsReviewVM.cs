/*
 * Holds the ticket review list for display. TicketsReviewVM, built on BaseVM, carries the rows and
 * their totals, and each TicketsReviewItemVM row holds ready-to-show text beside the values that
 * are summed and linked.
 */
using System;
using System.Collections.Generic;
using Zalronia.Core;

namespace FenbeNia.Models.Modules
{
    /// <summary>
    /// The ticket review list: one row per material, ready-mix, skip or ad-hoc ticket, with the
    /// ticket count and quantity totals.
    /// </summary>
    public class TicketsReviewVM : BaseVM
    {
        public TicketsReviewVM()
        {
            // Items starts empty, so a review with no tickets still reads as an empty list.
            Items = new List<TicketsReviewItemVM>();
        }

        public List<TicketsReviewItemVM> Items { get; set; }

        /// <summary>
        /// Totals are held as numbers, and nothing here ties them to Items; whoever fills the model
        /// must keep them in step.
        /// </summary>
        public int NoOfTicketsValue { get; set; }
        public decimal TotalQuantityValue { get; set; }
        public decimal TotalActualQuantityValue { get; set; }
    }

    /// <summary>
    /// One ticket row of the review list.
    /// </summary>
    public class TicketsReviewItemVM
    {
        public long InternalIndex { get; set; }
        public OperationJobType JobType { get; set; }
        public long JobId { get; set; }
        public long JobItemId { get; set; }
        public string JobURL { get; set; }

        public string TicketNo { get; set; }
        public DateTime? Date { get; set; }
        public string VehicleReg { get; set; }
        public string AccountName { get; set; }
        public string SiteName { get; set; }
        public string ProductCode { get; set; }
        public string Pen { get; set; }

        /// <summary>
        /// Quantity comes twice: Qty as display text and QtyValue as a number that can be summed.
        /// ActualQty and ActualQtyValue pair the same way.
        /// </summary>
        public string Qty { get; set; }
        public decimal QtyValue { get; set; }
        public string ActualQty { get; set; }
        public decimal ActualQtyValue { get; set; }

        public string LoadingTime { get; set; }
        public string DeliveryTime { get; set; }
        public bool LoadedAtPlant { get; set; }
        public bool DoesNotHaveWBJob { get; set; }

        public string TimeTaredIn { get; set; }
        /// <summary>
        /// Each time has a background and a foreground colour, both held as strings.
        /// </summary>
        public string TimeTaredInColour { get; set; }
        public string TimeTaredInForeColour { get; set; }
        public string TimeLeftWeighbridge { get; set; }
        public string TimeLeftWeighbridgeColour { get; set; }
        public string TimeLeftWeighbridgeForeColour { get; set; }

        public string OnHold { get; set; }
        public string JobNotes { get; set; }
        public string JobShortNotes { get; set; }
        public string WBNotes { get; set; }
        public bool HasNotes { get; set; }

        public bool ShowExtraChargesLink { get; set; }
        public string ExtraChargesUrl { get; set; }
        /// <summary>
        /// Whether the URL has a value is carried as its own flag rather than worked out from
        /// ExtraChargesUrl.
        /// </summary>
        public bool ExtraChargesUrlHasValue { get; set; }

        /// <summary>
        /// Nullable coordinates, with CanTrackingMap held separately rather than derived from them
        /// here.
        /// </summary>
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }
        public bool CanTrackingMap { get; set; }
    }
}
