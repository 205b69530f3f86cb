/*
 * Defines a job-complete report sent from a mobile device and the per-collection records it
 * carries. The outer type holds job, site, timing, position and signature data, plus two lists of
 * CompleteCollection entries. Each entry is a plain holder with no behaviour.
 */
using System;
using System.Collections.Generic;

namespace FenbeNia.Messaging.ZalroniaLive.TradeWaste
{
    public class Zalronia_ZalroniaLiveTrade_Mobile_JobComplete
    {
        public List<CompleteCollection> CompleteCollections;
        public List<CompleteCollection> CollectionData;

        /// <summary>
        /// Both lists start empty rather than null, so callers can add or iterate without a null
        /// check. The signature arrays, strings and nullable fields stay null until they are set.
        /// </summary>
        public Zalronia_ZalroniaLiveTrade_Mobile_JobComplete()
        {
            CompleteCollections = new List<CompleteCollection>();
            CollectionData = new List<CompleteCollection>();
        }
        
        public string DeviceIdentifier { get; set; }
        public long JobId { get; set; }
        public int RoundId { get; set; }
        public int SiteAddressId { get; set; }
        public int? VehicleId { get; set; }
        public int? DriverId { get; set; }
        public DateTime? TimeOnSite { get; set; }
        public DateTime? TimeComplete { get; set; }
        public string DriverFeedback { get; set; }
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }
        public string CustomerSignedBy { get; set; }
        public byte[] CustomerSignature { get; set; }
        public byte[] DriverSignature { get; set; }
    }

    public class CompleteCollection
    {
        public long? CollectionId { get; set; }
        public string CollectionGuid { get; set; }
        public long? ParentCollectionId { get; set; }
        /// <summary>
        /// Collected is non-nullable, so an entry that never sets it reads false.
        /// </summary>
        public bool Collected { get; set; }
        public decimal? NetWeight { get; set; }
        public string SealNo { get; set; }
        public int? ExceptionTypeId { get; set; }
        public int? Quantity { get; set; }

        public CompleteCollection()
        {

        }
    }
}
