/*
 * Holds one trade waste collection as plain properties, filled by CollectionDataHelper, with JobId
 * packed from the round, time slot and site address instead of kept as a stored value.
 */
using System;

namespace FenbeNia.Messaging.ZalroniaLive.TradeWaste
{
    public class CollectionData
    {
        public long CollectionId { get; set; } //PK
        public Guid CollectionGuid { get; set; }
        public bool Deleted { get; set; }
        public long? RoundId { get; set; } 
        private long? _JobId;
        public long? JobId
        {
            // Each read recomputes the packed id, so it follows the current RoundId, TimeSlotId
            // and SiteAddressId.
            get {
                SetJobId();
                return _JobId;
            }
            set {
                SetJobId();
            }
        }

        private void SetJobId()
        {
            // Convert.ToInt64 turns a null nullable into 0, so a missing part adds nothing.
            var SiteAddressId = Convert.ToInt64(this.SiteAddressId);
            var RoundId = Convert.ToInt64(this.RoundId);
            var TimeSlotId = Convert.ToInt64(this.TimeSlotId);

            // Example: RoundId 1, TimeSlotId 2 and SiteAddressId 3 give 4294967296 + 33554432 + 3
            // = 4328521731.
            _JobId = Convert.ToInt64((RoundId << 32)); //   added RoundId as Left 32 bits
            // Only the low 8 bits of the time slot are kept, placed at bits 24 to 31.
            if (TimeSlotId != null) _JobId += ((TimeSlotId & 0xFF) << 24);
            if (SiteAddressId != null) _JobId += SiteAddressId; //                    added SiteAddressId as Right 24 bits
        }

        public long? SiteAddressId { get; set; }
        public int? ProductId { get; set; }
        public int? WasteTypeId { get; set; }
        public string EWCCode { get; set; }
        public string EWCCodeDescription { get; set; }
        public bool AdditionalLift { get; set; }
        public bool CertificateOfDestructionRequired { get; set; }
        public bool Suspended { get; set; }
        public string RFID { get; set; }
        public bool PayByWeight { get; set; }
        public bool IsGroupSummaryRecord { get; set; }
        public int? TradeContractItemId { get; set; }
        public int? TimeSlotId { get; set; }
        public DateTime? Transferred { get; set; }

        public Nullable<int> UnitOfSaleId { get; set; }
        public string UnitOfSaleCode { get; set; }
        public string UnitOfSaleDescription { get; set; }
        public Nullable<int> Quantity { get; set; }
        public string UnitOfSaleAction { get; set; }


    }
}
