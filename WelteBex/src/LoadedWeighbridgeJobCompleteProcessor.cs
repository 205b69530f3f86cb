/*
 * Handles a loading completion message that has no material job id. LoadMe fetches the weighbridge
 * job and snapshots its items. The base ProcessMe writes the completion time, exception id, notes
 * and username onto that job through the setters below. The item processor updates the matching
 * weighbridge items. The broadcast data covers this weighbridge job only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welrobex.Messaging.Common;
using FenbeNia;
using FenbeNia.Messaging;
using FenbeNia.Messaging.ZalroniaLive;
using FenbeNia.Messaging.ZalroniaLive.Banksman;
using Zalronia.DataBase;

namespace Zalronia.MobileMessageServer
{
    public class LoadedWeighbridgeJobCompleteProcessor : Zalronia_Banksman_Mobile_LoadingTicketCompleteProcessor, ILoadedCompleteMessageToProcessor
    {
        /// <summary>
        /// These are set by LoadMe, which runs inside the base constructor before ProcessMe.
        /// </summary>
        private WeighbridgeJob WbJob;
        private List<WeighbridgeJobItem> WbJobItems;

        public ILoadedCompleteMessageToProcessor ILoadedCompleteMessageToProcessor { get { return this; } }

        public LoadedWeighbridgeJobCompleteProcessor(IMessage MessageWrapper, Zalronia_Banksman_Mobile_LoadingTicketComplete message, ZalroniaDataContext dc, ZalroniaMessageContext mc, LoadTicketDataAudit AuditThis)
            : base(MessageWrapper, message, dc, mc, AuditThis)
        {

        }

        protected override void LoadMe()
        {
            // If WeighbridgeJobId is null or matches no job, WbJob is null and the next line
            // throws NullReferenceException.
            WbJob = dc.WeighbridgeJobs.FirstOrDefault(wbj => wbj.Id == Message.WeighbridgeJobId);
            WbJobItems = WbJob.WeighbridgeJobItems.ToList();
        }

        protected override void RunLoadedDataItemProcessor()
        {
            // Only weighbridge items are updated. Matching uses each message item's
            // WeighbridgeItemId.
            LoadedItemData_WbJobItemsCompleted_Processor.RunLoadedDataItemProcessor(this, WbJobItems, Audit);
        }

        internal override ILoadedCompleteMessageToProcessor Processor { get { return this; } }

        protected override void ProcessMe()
        {
            // Adds nothing to the base, which writes through Processor, that is, through the
            // setters below.
            base.ProcessMe();
        }

        ILoadedCompleteMessageToProcessor ILoadedCompleteMessageToProcessor.ILoadedCompleteMessageToProcessor
        {
            get { return this; }
        }

        DateTime ILoadedCompleteMessageToProcessor.LoadingCompletionTimestamp
        {
            set { WbJob.LoadingCompletionTimestamp = value; }
        }

        int? ILoadedCompleteMessageToProcessor.LoadingExceptionId
        {
            set { WbJob.LoadingExceptionId = value; }
        }

        string ILoadedCompleteMessageToProcessor.Notes
        {
            set { WbJob.LoadingNotes = value; }
        }

        string ILoadedCompleteMessageToProcessor.Username
        {
            // The username is stored as the job's LoadingLastModified value.
            set { WbJob.LoadingLastModified = value; }
        }

        List<LoadingTicketData> ILoadedCompleteMessageToProcessor.TicketData_ToBroadcastAsACompletion
        {
            get
            {
                var thisMat = new List<long> { Message.WeighbridgeJobId.Value }; //wbjob id is always here
                return LoadingTicketDataHelper_WbJobOnly.GetCurrentLoadingItems_WbJobOnly(thisMat, dc);
            }
        }
    }
}
