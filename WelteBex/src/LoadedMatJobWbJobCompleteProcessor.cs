/*
 * Handles a loading completion message that names both a material job and a weighbridge job.
 * LoadMe fetches both jobs and snapshots their item lists. The base ProcessMe then writes the
 * job-level values through this class's setters, each of which updates both jobs. The item
 * processors apply the per-item results to both lists. The broadcast data is built from the
 * material job id alone.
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
    public class LoadedMatJobWbJobCompleteProcessor : Zalronia_Banksman_Mobile_LoadingTicketCompleteProcessor, ILoadedCompleteMessageToProcessor
    {
        /// <summary>
        /// These are filled by LoadMe, which the base constructor calls before any other step. They
        /// stay null until then.
        /// </summary>
        private MaterialJob MatJob;
        private List<MaterialJobItem> MatJobItems;
        private WeighbridgeJob WbJob;
        private List<WeighbridgeJobItem> WbJobItems;

        public ILoadedCompleteMessageToProcessor ILoadedCompleteMessageToProcessor { get { return this; } }

        public LoadedMatJobWbJobCompleteProcessor(IMessage MessageWrapper, Zalronia_Banksman_Mobile_LoadingTicketComplete message, ZalroniaDataContext dc, ZalroniaMessageContext mc, LoadTicketDataAudit AuditThis)
            : base(MessageWrapper, message, dc, mc, AuditThis)
        {

        }

        protected override void LoadMe()
        {
            // If no job has the message's id, MatJob is null and the next line throws
            // NullReferenceException. The weighbridge lookup below behaves the same way.
            MatJob = dc.MaterialJobs.FirstOrDefault(mj => mj.Id == Message.MaterialJobId);
            // ToList takes a snapshot, so the item processors only see the items that exist at
            // load time.
            MatJobItems = MatJob.MaterialJobItems.ToList();

            WbJob = dc.WeighbridgeJobs.FirstOrDefault(wbj => wbj.Id == Message.WeighbridgeJobId);
            WbJobItems = WbJob.WeighbridgeJobItems.ToList();
        }

        protected override void RunLoadedDataItemProcessor()
        {
            // Material items are updated first, then weighbridge items. Each list is matched by
            // its own item id from the message.
            LoadedItemData_MatJobItemsCompleted_Processor.RunLoadedDataItemProcessor(this, MatJobItems, Audit);
            LoadedItemData_WbJobItemsCompleted_Processor.RunLoadedDataItemProcessor(this, WbJobItems, Audit);  
        }

        internal override ILoadedCompleteMessageToProcessor Processor { get { return this; } }

        protected override void ProcessMe()
        {
            // Adds nothing to the base. The base writes through Processor, which is this instance,
            // so every value reaches both jobs.
            base.ProcessMe();
        }

        ILoadedCompleteMessageToProcessor ILoadedCompleteMessageToProcessor.ILoadedCompleteMessageToProcessor
        {
            get { return this; }
        }

        /// <summary>
        /// Every setter here writes the same value to the material job and the weighbridge job.
        /// </summary>
        DateTime ILoadedCompleteMessageToProcessor.LoadingCompletionTimestamp
        {
            set 
            {
                MatJob.LoadingCompletionTimestamp = value;
                WbJob.LoadingCompletionTimestamp = value;
            }
        }

        int? ILoadedCompleteMessageToProcessor.LoadingExceptionId
        {
            set
            {
                MatJob.LoadingExceptionId = value; 
                WbJob.LoadingExceptionId = value;   
            }
        }

        string ILoadedCompleteMessageToProcessor.Notes
        {
            set
            {
                MatJob.LoadingNotes = value;
                WbJob.LoadingNotes = value;
            }
        }

        string ILoadedCompleteMessageToProcessor.Username
        {
            set
            {
                // The username is stored as the LoadingLastModified value on both jobs.
                MatJob.LoadingLastModified = value;
                WbJob.LoadingLastModified = value;
            }
        }

        List<LoadingTicketData> ILoadedCompleteMessageToProcessor.TicketData_ToBroadcastAsACompletion
        {
            get
            {
                // The factory picks this class only when MaterialJobId has a value, so .Value does
                // not throw here.
                var thisMat = new List<long> { Message.MaterialJobId.Value };
                return LoadingTicketDataHelper_WbWithMatJob.GetCurrentLoadingItems_ForMatJobs_WbWithMatJob(thisMat, false, dc);
            }
        }
    }
}
