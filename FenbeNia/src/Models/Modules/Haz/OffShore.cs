/*
 * Holds offshore waste data grouped by waste type. Each OffShore has a waste type id, code and
 * description and a list of OffShoreDetails rows. Each row records a ticket, its shipping
 * container and container type, a count and an amount with its unit, a return date and delivery
 * details.
 */
using System;
using System.Collections.Generic;

namespace FenbeNia.Models.Modules.Haz
{
    public class OffShore
    {
        public string WasteTypeCode { get; set; }
        public string WasteTypeDesc { get; set; }
        public int WasteTypeId { get; set; }
        /// <summary>
        /// No constructor creates this list, so it stays null until a caller assigns it.
        /// </summary>
        public List<OffShoreDetails> OffShoreDetails { get; set; }
    }

    public class OffShoreDetails
    {
        public string TicketNo { get; set; }

        public int ShippingContainerId { get; set; }

        public string ShippingContainerCode { get; set; }

        public string ShippingContainerDesc { get; set; }

        public int ContainerTypeId { get; set; }

        public string ContainerTypeCode { get; set; }

        public string ContainerTypeDesc { get; set; }

        public int Number { get; set; }

        public decimal Amount { get; set; }

        public int UnitOfMeasurementId { get; set; }

        public string UnitOfMeasurementCode { get; set; }

        public string UnitOfMeasurementDesc { get; set; }

        /// <summary>
        /// ReturnDate is not nullable, so a row without a return date holds DateTime.MinValue.
        /// </summary>
        public DateTime ReturnDate { get; set; }

        public string DeliveryNote { get; set; }

        public string DeliverySiteCode { get; set; }
    }
}
