/*
 * Record of a container movement: container, account and address ids with names, plus date,
 * ticket, direction, location, comment, module and skip order id.
 */
using System;

namespace FenbeNia
{
    public class Movement
    {
        public int? Id { get; set; }
        public int? ContainerId { get; set; }
        public string ContainerNumber { get; set; }
        public DateTime? Date { get; set; }
        /// <summary>
        /// Account and address ids are non-nullable, so unset ones read as zero.
        /// </summary>
        public int AccountId { get; set; }
        public string AccountName { get; set; }
        public int AddressId { get; set; }
        public string AddressName { get; set; }
        public string TicketNo { get; set; }
        public string Direction { get; set; }
        public string Location { get; set; }
        public string Comment { get; set; }
        public string Module { get; set; }
        public long? SkipOrderId { get; set; }
    }
}
