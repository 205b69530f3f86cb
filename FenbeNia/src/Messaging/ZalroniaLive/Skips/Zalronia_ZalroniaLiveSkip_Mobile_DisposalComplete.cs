/*
 * Handles a mobile message reporting that a skip was tipped at a disposal outlet.
 * PopulateMissing_MetaData_ThenSetIZalroniaInboundMessageOutcome fills MetaData with the time off
 * site and the job's ticket number. It then calls SetIZalroniaInboundMessageOutcome, which loads
 * the job through SetSkipsBase and builds a description from the weight, waste type, vehicle,
 * driver and outlet.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using Zalronia.DataBase;
using Zalronia.Core;

namespace FenbeNia.Messaging.ZalroniaLive.Skips
{
    #region ZalroniaLiveSkip_Mobile_DisposalComplete
    public class Zalronia_ZalroniaLiveSkip_Mobile_DisposalComplete : InboundMessageBase_Skips
    {
        public override void SetIZalroniaInboundMessageOutcome(ZalroniaDataContext dc)
        {
            SetSkipsBase(SkipJobId, dc);

            // Looks up the outlet name by DisposalOutletId. When no outlet matches, FirstOrDefault
            // returns null and the name shows as empty in the text.
            var outletName = dc.Outlets.Where(d => d.Id == DisposalOutletId).Select(d => d.Name).FirstOrDefault();
            // Ticket number and vehicle come from MetaData, so MetaData must be set before this
            // method is called. Only the net weight is reported; tare and gross are not.
            OutcomeDescription = String.Format("Skip Job {0} DISPOSED: {1} nett for {2}. {3} {4} at {5} {6}", MetaData.TicketNumber, NetWeight, skipJob.WasteTypeConfDesc, MetaData.VehicleRegistration, skipJob.DriverHandheldActual, outletName, TimeOffDisposalSite.ToString(UFAN_DATE_TIME_FORMAT));
        }

        public override void PopulateMissing_MetaData_ThenSetIZalroniaInboundMessageOutcome(ZalroniaDataContext dc)
        {
            MetaData = new MetaData_MessageProperty()
            {
                Created = TimeOffDisposalSite,
                TicketId = SkipJobId.ToString(),
                TicketNumber = skipJob.TicketNo,
                TicketTypeId = MobileApplicationType.MobileApp_Skip.ToString("d")
            };
            SetIZalroniaInboundMessageOutcome(dc);
        }
        public string DeviceIdentifier { get; set; }
        public long SkipJobId { get; set; }
        public DateTime TimeOnDisposalSite { get; set; }
        public DateTime TimeOffDisposalSite { get; set; }
        public int DisposalOutletId { get; set; }
        public string DisposalTicketNumber { get; set; }
        public int WasteTypeId { get; set; }
        public int NetWeight { get; set; }
        public int TareWeight { get; set; }
        public int GrossWeight { get; set; }
        public string PrintOut { get; set; }
        public long? EWCCodeId { get; set; }
        public string Notes { get; set; }
    }
    #endregion

}
