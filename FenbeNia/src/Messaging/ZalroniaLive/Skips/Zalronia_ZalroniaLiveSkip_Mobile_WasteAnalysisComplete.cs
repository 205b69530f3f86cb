/*
 * Handles a mobile message that completes a waste analysis for a skip job. MetaData is built from
 * the analysis time and the ticket number sent in the message. SetSkipsBase then loads the job,
 * and the outcome text records the waste allocation.
 */
using System;
using System.Xml.Serialization;
using Zalronia.DataBase;
using Zalronia.Core;

namespace FenbeNia.Messaging.ZalroniaLive.Skips
{
    #region ZalroniaLiveSkip_Mobile_WasteAnalysisComplete

    public class Zalronia_ZalroniaLiveSkip_Mobile_WasteAnalysisComplete : InboundMessageBase_Skips
    {
        public override void SetIZalroniaInboundMessageOutcome(ZalroniaDataContext dc)
        {
            SetSkipsBase(SkipJobId, dc);
            // The allocation string is inserted as sent, and the timestamp is written with
            // UFAN_DATE_TIME_FORMAT. Bulky items, notes and exception type are not included in the
            // text.
            OutcomeDescription = String.Format("Skip Job {0} WASTE ANALYSIED {1} at {2}", TicketNumber, WasteAllocation,AnalysisTimestamp.ToString(UFAN_DATE_TIME_FORMAT));
        }

        public override void PopulateMissing_MetaData_ThenSetIZalroniaInboundMessageOutcome(ZalroniaDataContext dc)
        {
            MetaData = new MetaData_MessageProperty()
            {
                Created = AnalysisTimestamp,
                TicketId = SkipJobId.ToString(),
                TicketNumber = TicketNumber,
                TicketTypeId = MobileApplicationType.MobileApp_Skip.ToString("d")
            };
            SetIZalroniaInboundMessageOutcome(dc);
        }
        public string DeviceIdentifier { get; set; }
        public long SkipJobId { get; set; }
        public string TicketNumber { get; set; }
        public DateTime AnalysisTimestamp { get; set; }
        public string WasteAllocation { get; set; }
        public string BulkyItems { get; set; }
        public string Notes { get; set; }
        public int? ExceptionTypeId { get; set; }
    }
    #endregion
}
