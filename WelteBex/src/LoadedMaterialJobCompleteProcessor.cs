/*
 * Handles a loading completion message that names only a material job. LoadMe fetches the job and
 * snapshots its items. The base ProcessMe writes the completion time, exception id, notes and
 * username onto the job through the setters below. The item processor updates the matching
 * material job items. The broadcast data is built from the material job alone.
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
    //Material Job complete message
    public class LoadedMaterialJobCompleteProcessor : Zalronia_Banksman_Mobile_LoadingTicketCompleteProcessor, ILoadedCompleteMessageToProcessor
    {
        /// <summary>
        /// These are set by LoadMe, which runs inside the base constructor before ProcessMe.
        /// </summary>
        private MaterialJob MatJob;
        private List<MaterialJobItem> MatJobItems;

        public ILoadedCompleteMessageToProcessor ILoadedCompleteMessageToProcessor { get { return this; } }

        public LoadedMaterialJobCompleteProcessor(IMessage MessageWrapperThis, Zalronia_Banksman_Mobile_LoadingTicketComplete MessageThis, ZalroniaDataContext dcThis, ZalroniaMessageContext mcThis, LoadTicketDataAudit Audit)
            : base(MessageWrapperThis, MessageThis, dcThis, mcThis, Audit)
        {
        }

        protected override void LoadMe()
        {
            // A missing job leaves MatJob null, and the next line then throws
            // NullReferenceException.
            MatJob = dc.MaterialJobs.FirstOrDefault(mj => mj.Id == Message.MaterialJobId);

            MatJobItems = MatJob.MaterialJobItems.ToList();
        }

        protected override void RunLoadedDataItemProcessor()
        {
            // Only material items are updated, because this message names no weighbridge job.
            LoadedItemData_MatJobItemsCompleted_Processor.RunLoadedDataItemProcessor(this, MatJobItems, Audit);       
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
            set { MatJob.LoadingCompletionTimestamp = value; }
        }

        int? ILoadedCompleteMessageToProcessor.LoadingExceptionId
        {
            set { MatJob.LoadingExceptionId = value; }
        }

        string ILoadedCompleteMessageToProcessor.Notes
        {
            set { MatJob.LoadingNotes = value; }
        }

        string ILoadedCompleteMessageToProcessor.Username
        {
            // The username is stored as the job's LoadingLastModified value.
            set { MatJob.LoadingLastModified = value; }
        }

        List<LoadingTicketData> ILoadedCompleteMessageToProcessor.TicketData_ToBroadcastAsACompletion
        {
            get
            {
                // The factory builds this class only when MaterialJobId has a value, so .Value
                // does not throw here.
                var thisMat = new List<long> { Message.MaterialJobId.Value };
                return LoadingTicketDataHelper_MatJobOnly.GetCurrentLoadingItems_MatJobOnly(thisMat, false, true, dc);
            }
        }
    }
}
