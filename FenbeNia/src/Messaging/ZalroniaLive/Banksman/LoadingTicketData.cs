/*
 * Defines the message types for banksman handhelds: LoadingTicketData holds one ticket with its
 * list of LoadingItemData, and Zalronia_Banksman_Server_LoadingTickets wraps a list of tickets for
 * sending. Both containers have a non-null list from construction. The copy constructor takes each
 * property across one by one, and it is how loader objects are reduced to a plain
 * LoadingTicketData. A property added to the class must also be added there, or it is lost when a
 * loader hands back its ticket.
 */
using System;
using System.Collections.Generic;

namespace FenbeNia.Messaging.ZalroniaLive.Banksman
{
    /// <summary>
    /// One loading ticket as the banksman screen shows it: a material job, a weighbridge job or
    /// both, with its vehicle, site, account and the items to load. Times are sent as formatted
    /// strings.
    /// </summary>
    public class LoadingTicketData
    {
        public LoadingTicketData()
        {
            LoadingItems = new List<LoadingItemData>();
        }

        /// <summary>
        /// Copies every value sent to the device; the loaders use it to hand back a plain ticket.
        /// </summary>
        public LoadingTicketData(LoadingTicketData Source)
        {
            // A null Source argument throws a NullReferenceException at this first read.
            this.IsHidden = Source.IsHidden;
            this.JobStatus = Source.JobStatus;
            this.TicketType = Source.TicketType;
            this.IsStarted = Source.IsStarted;
            this.WeighbridgeJobId = Source.WeighbridgeJobId;
            this.MaterialJobId = Source.MaterialJobId;
            this.TicketNo = Source.TicketNo;
            this.LocationId = Source.LocationId;
            this.LocationName = Source.LocationName;
            this.Date = Source.Date;
            this.VehicleGuid = Source.VehicleGuid;
            this.VehicleRegistration = Source.VehicleRegistration;
            this.DriverGuid = Source.DriverGuid;
            this.DriverName = Source.DriverName;
            this.OutletId = Source.OutletId;
            this.OutletDescription = Source.OutletDescription;
            this.Deleted = Source.Deleted;
            this.CancellationTypeId = Source.CancellationTypeId;
            this.CancellationNotes = Source.CancellationNotes;
            this.ExceptionTypeId = Source.ExceptionTypeId;
            this.SiteAddressName = Source.SiteAddressName;
            this.AccountCode = Source.AccountCode;
            this.AccountName = Source.AccountName;
            // The left side is this ticket's Source property and the right side is the argument's,
            // despite the shared name.
            this.Source = Source.Source;
            this.LoadingComplete = Source.LoadingComplete;
            this.CompletionTimestamp = Source.CompletionTimestamp;
            this.TimeOnSite = Source.TimeOnSite;
            // The list itself is new, so adding or removing items on the copy leaves the source's
            // list alone, but the LoadingItemData objects are shared by reference. A null list on
            // the source becomes an empty one.
            this.LoadingItems = Source.LoadingItems != null ? new List<LoadingItemData>(Source.LoadingItems) : new List<LoadingItemData>();
        }

        public bool IsHidden { get; set; }
        public int? JobStatus { get; set; }
        public string TicketType { get; set; }
        public bool IsStarted { get; set; }
        public long? WeighbridgeJobId { get; set; }
        public long? MaterialJobId { get; set; }
        public string TicketNo { get; set; }
        public string LocationId { get; set; }
        public string LocationName { get; set; }
        /// <summary>
        /// Not nullable; the loaders fall back to DateTime.Today when the job has no date.
        /// </summary>
        public DateTime Date { get; set; }

        public string VehicleGuid { get; set; }
        public string VehicleRegistration { get; set; }
        public string DriverGuid { get; set; }
        public string DriverName { get; set; }

        public int? OutletId { get; set; }
        public string OutletDescription { get; set; }

        public bool Deleted { get; set; }
        public int? CancellationTypeId { get; set; }
        public string CancellationNotes { get; set; }
        public int? ExceptionTypeId { get; set; }

        public string SiteAddressName { get; set; }
        public string AccountCode { get; set; }
        public string AccountName { get; set; }

        public string Source { get; set; }
        public bool LoadingComplete { get; set; }
        public string CompletionTimestamp { get; set; }
        public string TimeOnSite { get; set; }

        /// <summary>
        /// Never null after either constructor, though the public setter can still put null in.
        /// </summary>
        public List<LoadingItemData> LoadingItems { get; set; }
    }

    /// <summary>
    /// One item to load on a loading ticket.
    /// </summary>
    public class LoadingItemData
    {
        /// <summary>
        /// The loaders fill this with the parent job's ID, so every item of one ticket carries the
        /// same value; MaterialJobItemId or WeighbridgeJobItemId identifies the line.
        /// </summary>
        public long LoadingItemId { get; set; }
        public long? MaterialJobItemId { get; set; }
        public long? WeighbridgeJobItemId { get; set; }
        public int? ProductId { get; set; }
        public string ProductDescription { get; set; }
        public string EwcCode { get; set; }
        public string EwcDescription { get; set; }
        public decimal? Quantity { get; set; }
        public string UnitOfMeasure { get; set; }
        /// <summary>
        /// The weighbridge-only loader copies Quantity into this; the material-job loader uses the
        /// recorded quantity.
        /// </summary>
        public decimal? LoadedQuantity { get; set; }
        public int? BayId { get; set; }
        public string BayName { get; set; }
    }

    /// <summary>
    /// The loading tickets sent to the banksman handhelds of a location.
    /// </summary>
    public class Zalronia_Banksman_Server_LoadingTickets
    {
        public Zalronia_Banksman_Server_LoadingTickets()
        {
            Tickets = new List<LoadingTicketData>();
        }

        public Zalronia_Banksman_Server_LoadingTickets(List<LoadingTicketData> Tickets)
        {
            // A null argument becomes an empty list; a non-null one is kept as the same list
            // object, not copied, so later changes by the caller show up here.
            this.Tickets = Tickets ?? new List<LoadingTicketData>();
        }

        public List<LoadingTicketData> Tickets { get; set; }
    }
}
