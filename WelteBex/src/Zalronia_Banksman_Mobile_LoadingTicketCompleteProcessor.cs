/*
 * Base class for handling a banksman loading completion message. The constructor runs the whole
 * job in a fixed order. It stores the contexts, lets the subclass load its jobs, writes the
 * job-level values, updates the item rows, and submits the changes. It then broadcasts the
 * resulting ticket data to the other banksman units. Each subclass supplies the jobs, the item
 * update and the broadcast data, and exposes itself as Processor. The static factory chooses the
 * subclass from the ids present in the message.
 */
using Welrobex.Messaging.Common;
using FenbeNia;
using FenbeNia.External;
using FenbeNia.Messaging;
using FenbeNia.Messaging.ZalroniaLive;
using FenbeNia.Messaging.ZalroniaLive.Banksman;
using Zalronia.DataBase;

namespace Zalronia.MobileMessageServer
{
    public abstract class Zalronia_Banksman_Mobile_LoadingTicketCompleteProcessor
    {
        internal IMessage MessageWrapper;
        /// <summary>
        /// Subclasses return themselves here, so ProcessMe writes through their job-specific
        /// setters.
        /// </summary>
        internal abstract ILoadedCompleteMessageToProcessor Processor { get; }

        protected abstract void LoadMe();
        protected abstract void RunLoadedDataItemProcessor();

        /// <summary>
        /// Needs the jobs fetched by LoadMe, because every setter writes straight onto them.
        /// </summary>
        protected virtual void ProcessMe()
        {           
            Processor.LoadingCompletionTimestamp = Message.CompletionTimestamp;
            
            // A comma-separated LoadingExceptionIds takes precedence over LoadingExceptionId. For
            // "4,9" only "4" is parsed. If neither is given, the exception id is not written and
            // the job keeps its current value.
            if (!string.IsNullOrWhiteSpace(Message.LoadingExceptionIds))
            {
                var processed = Message.LoadingExceptionIds.Split(',');

                if (processed != null && processed.Length >= 1)
                {
                    Processor.LoadingExceptionId = ParseHelper.TryParseInt32(processed[0]); 
                }
                
            }
            else if(Message.LoadingExceptionId.HasValue)
            {
                Processor.LoadingExceptionId = Message.LoadingExceptionId;
            }
            
            // Notes and username are always written, even when the message leaves them null.
            Processor.Notes = Message.Notes;
            Processor.Username = Message.Username;
        }

        protected virtual void CompleteProcessing()
        {
            dc.SubmitChanges();
        }

        internal Zalronia_Banksman_Mobile_LoadingTicketComplete Message { get; set; }
        internal ZalroniaDataContext dc { get; set; }
        internal ZalroniaMessageContext mc { get; set; }
        internal LoadTicketDataAudit Audit { get; set; }

        /// <summary>
        /// Subclass field initializers run before this constructor, so the fields set in LoadMe are
        /// not reset afterwards. The changes are submitted before the broadcast, so the broadcast
        /// data is read after the updates have been saved.
        /// </summary>
        protected Zalronia_Banksman_Mobile_LoadingTicketCompleteProcessor(IMessage MessageWrapperThis, Zalronia_Banksman_Mobile_LoadingTicketComplete MessageThis, ZalroniaDataContext dcThis, ZalroniaMessageContext mcThis, LoadTicketDataAudit AuditThis)
        {
            dc = dcThis;
            mc = mcThis;
            Message = MessageThis;
            MessageWrapper = MessageWrapperThis;
            Audit = AuditThis;
           
            LoadMe();

            // Job-level values are written before the item rows. Both steps depend on the jobs
            // loaded just above.
            ProcessMe();

            RunLoadedDataItemProcessor();

            CompleteProcessing();

            ExternalBanksmanHelper.SendLoadingTicketCompletionNotifiactionsToOtherBanksmanUnits(Message.DeviceIdentifier, Message.LocationId,
                Processor.TicketData_ToBroadcastAsACompletion, dc, mc);
       
        }

        /// <summary>
        /// Both ids select the combined processor, and a material id alone selects the material
        /// processor. Otherwise the weighbridge processor is chosen, even when the message has no
        /// weighbridge id. All the work happens inside the constructors, and the audit passed in is
        /// null.
        /// </summary>
        public static void CreateProcessorAndProcessMessage(IMessage MessageWrapper, Zalronia_Banksman_Mobile_LoadingTicketComplete message, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            ILoadedCompleteMessageToProcessor thisProcessor = null;
            LoadTicketDataAudit thisAudit = null;

            if (message.MaterialJobId.HasValue)
            {
                if(message.WeighbridgeJobId.HasValue)
                {
                    thisProcessor = new LoadedMatJobWbJobCompleteProcessor(MessageWrapper, message, dc, mc, thisAudit).ILoadedCompleteMessageToProcessor;
                }
                else
                {
                    thisProcessor = new LoadedMaterialJobCompleteProcessor(MessageWrapper, message, dc, mc, thisAudit).ILoadedCompleteMessageToProcessor;
                }
            }
            else
            {
                thisProcessor = new LoadedWeighbridgeJobCompleteProcessor(MessageWrapper, message, dc, mc, thisAudit).ILoadedCompleteMessageToProcessor;
            }
        }
    }
}
