/*
 * Holds one trade-waste job's round, site, account and collection details and derives a single
 * long job key from RoundId, TimeSlotId and SiteAddressId. The RoundId and SiteAddressId setters
 * recompute the key, and the JobId getter recomputes it on every read. The key therefore follows
 * the current values whatever order the fields are set in.
 */
using System;
using System.Collections.Generic;
using Zalronia.Core;

namespace FenbeNia.Messaging.ZalroniaLive.TradeWaste
{
    public class JobData
    {
        private long? _JobId;
        private int? _RoundId = null;
        private int? _SiteAddressId = null;

        public JobData()
        {
            Collections = new List<CollectionData>();
        }

        /// <summary>
        /// Assigning JobId discards the assigned value; the key is always rebuilt from the three
        /// source fields.
        /// </summary>
        public long? JobId
        {
            get
            {
                SetJobId();
                return _JobId;
            }
            set
            {
                SetJobId();
            }
        }
        /// <summary>
        /// Packs the round id into bits 32 and up, the low 8 bits of the time slot into bits 24–31,
        /// and adds the site address id. For example, RoundId 3, TimeSlotId 2 and SiteAddressId
        /// 1000 give 12884901888 + 33554432 + 1000 = 12918457320. The parts stay separable only
        /// while SiteAddressId is below 16,777,216.
        /// </summary>
        private void SetJobId()
        {

            // Convert.ToInt64 takes these nullable ints as object, and a null object converts to
            // 0, so a missing id adds nothing.
            long? siteAddressId = Convert.ToInt64(SiteAddressId);
            long? roundId = Convert.ToInt64(RoundId);
            long? timeslotId = (TimeSlotId == null ? null : TimeSlotId == null ? null : new long?(TimeSlotId.GetValueOrDefault()));

            if (roundId == null)
                _JobId = 0;
            else
                _JobId = (roundId.Value << 32);
            // Masking with 0xff keeps only the low 8 bits, so TimeSlotId 258 packs the same as 2.
            if (timeslotId != null)
                _JobId += (timeslotId.Value & 0xff) << 24;
            if (siteAddressId != null)
                _JobId += siteAddressId.Value;
        }
        public bool Deleted { get; set; }
        public int? RoundId
        {
            get { return _RoundId; }
            set
            {
                _RoundId = value;
                SetJobId();
            }
        }
        public int Order { get; set; }
        public int? Status { get; set; }
        public int AccountId { get; set; }
        public string AccountNo { get; set; }
        public string AccountName { get; set; }
        public bool AccountOnStop { get; set; }
        public bool KeyCustomer { get; set; }
        public int? SiteAddressId
        {
            get { return _SiteAddressId; }
            set
            {
                _SiteAddressId = value;
                SetJobId();
            }
        }
        public string SiteAddressName { get; set; }
        public string SiteAddressLine1 { get; set; }
        public string SiteAddressLine2 { get; set; }
        public string SiteAddressLine3 { get; set; }
        public string SiteAddressTown { get; set; }
        public string SiteAddressPostcode { get; set; }
        public bool SiteAddressOnStop { get; set; }
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }
        public string SiteContactName { get; set; }
        public string SiteContactPhone { get; set; }
        public string SiteContactMobile { get; set; }
        public string AreaCode { get; set; }
        public string AreaDescription { get; set; }
        public string SICCode { get; set; }
        public string SICDescription { get; set; }
        public bool WeightExpected { get; set; }
        public bool WeightRequired { get; set; }
        public bool SignatureRequired { get; set; }
        public bool ReceiptRequired { get; set; }
        public List<CollectionData> Collections { get; set; }
        public string JobNotes { get; set; }
        public bool Highlight { get; set; }
        public bool Assisted { get; set; }
        public bool HasSuspensions { get; set; }
        public bool Suspended { get; set; }
        /// <summary>
        /// This setter does not recompute the key; the JobId getter picks up the new value on the
        /// next read.
        /// </summary>
        public int? TimeSlotId { get; set; }
        public int? TransferredCollectionCount { get; set; }
        public string TimeSlotDescription { get; set; }
        public bool PreventExtraLifts { get; set; }
        public string SiteAddressAccessTimeFrom { get; set; }
        public string SiteAddressAccessTimeTo { get; set; }
    }
}
