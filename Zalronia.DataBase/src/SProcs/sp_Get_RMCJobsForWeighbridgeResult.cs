/*
 * Holds one RMC job row as plain auto-properties with no behaviour, matching the members of
 * sp_Get_MaterialJobsForWeighbridgeResult one for one.
 */
using System;

namespace Zalronia.DataBase.SProcs
{
    public partial class sp_Get_RMCJobsForWeighbridgeResult
    {
        public string AccountNo { get; set; }
        public System.Nullable<System.DateTime> Date { get; set; }
        public string DeliveryAddressLine1 { get; set; }
        public string DeliveryAddressName { get; set; }
        public string DriversName { get; set; }
        /// <summary>
        /// Time, distance and rate values such as EstTimeToSite, Miles and TimeEstZoneRate arrive
        /// as strings and are not parsed.
        /// </summary>
        public string EstTimeToSite { get; set; }
        public string FromAccessTime { get; set; }
        /// <summary>
        /// A nullable long, wider than the int? Id of the skip and trade job rows.
        /// </summary>
        public System.Nullable<long> Id { get; set; }
        /// <summary>
        /// IsCash and IsMobileComplete are nullable ints, not bools, while MobileReceived is a
        /// bool?.
        /// </summary>
        public System.Nullable<int> IsCash { get; set; }
        public System.Nullable<int> IsMobileComplete { get; set; }
        public System.Nullable<int> JobItems { get; set; }
        public string Miles { get; set; }
        public System.Nullable<bool> MobileReceived { get; set; }
        public string Notes { get; set; }
        public string ProductCode { get; set; }
        public string ProductDescription { get; set; }
        public string RequestedTime { get; set; }
        public string ShortNotes { get; set; }
        public System.Nullable<int> StatusId { get; set; }
        public System.Nullable<int> StatusMobile { get; set; }
        public string TicketNo { get; set; }
        public string TimeEstZoneRate { get; set; }
        public string ToAccessTime { get; set; }
        public string UnitOfSaleCode { get; set; }
        public string Vehicle { get; set; }
        public string ZoneCode { get; set; }
    }
}
