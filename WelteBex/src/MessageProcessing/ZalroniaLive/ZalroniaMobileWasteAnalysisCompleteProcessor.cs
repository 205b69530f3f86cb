/*
 * Records a completed waste analysis sent from a mobile device against either a weighbridge job or
 * a skip job, chosen by the message's ticket type. The weighbridge path copies allocation, bulky
 * items, notes and an exception type onto the job and onto its linked skip or material job. It
 * then builds transaction components while the job is active, saves, broadcasts completion, and
 * creates load-analysis items from the analysed items in the message. The skip path writes the
 * same fields onto the skip job alone and saves. A static settings object, loaded from the data
 * context on the first call, decides whether a weight load subtraction follows the analysed items.
 */
using System;
using System.Linq;
using System.Text;

using Zalronia.Core;
using Zalronia.DataBase;
using FenbeNia;
using FenbeNia.Messaging;
using FenbeNia.Models.Modules.Weighbridge;
using FenbeNia.Modules;
using FenbeNia.Modules.Weighbridge.LoadAnalysis;
using FenbeNia.Transactions;
using FenbeNia.External;
using EventType = Zalronia.Core.Transaction.EventType;

namespace Zalronia.MobileMessageServer.MessageProcessing.ZalroniaLive
{
    /// <summary>
    /// All members are static and the settings cache is the only shared state; every path works on
    /// the caller's data context and persists through its SubmitChanges.
    /// </summary>
    public class ZalroniaMobileWasteAnalysisCompleteProcessor
    {
        #region settings

        /// <summary>
        /// Filled on the first call to ZalroniaMobileWasteAnalysisComplete and reused afterwards;
        /// nothing in this class clears it, so a setting changed in the database after the first
        /// message is not read again here.
        /// </summary>
        static ZalroniaMobileWasteAnalysisCompleteProcessor_Settings settings;
        internal class ZalroniaMobileWasteAnalysisCompleteProcessor_Settings
        {
            internal ZalroniaMobileWasteAnalysisCompleteProcessor_Settings(ZalroniaDataContext dc)
            {
                // Passes "false" as the default to the settings loader, then parses the returned
                // text into a bool.
                ApplyLoadSubstraction = ParseHelper.ParseBool(SettingsHelper.LoadSettingWithDefault("ApplyLoadSubstraction", "false", dc));
            }

            public bool ApplyLoadSubstraction { get; set; }
        }

        #endregion

        #region public methods
        /// <summary>
        /// Settings are loaded before the null check on the message, so even a null message fills
        /// the cache. TicketType is parsed ignoring case, so "weighbridge" and "Weighbridge" both
        /// select the weighbridge path. A value that does not parse, or parses to a member the
        /// switch does not handle, falls through, and nothing is recorded or logged.
        /// </summary>
        public static void ZalroniaMobileWasteAnalysisComplete(Zalronia_Mobile_WasteAnalysisComplete m, string DeviceIdentifier, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (settings == null)
            {
                settings = new ZalroniaMobileWasteAnalysisCompleteProcessor_Settings(dc);
            }

            if (m != null)
            {
                WasteAnalysisTicketTypes theTicketType;
                if (Enum.TryParse(m.TicketType, true, out theTicketType))
                {
                    switch (theTicketType)
                    {
                        case WasteAnalysisTicketTypes.ZalronialiveSkip:
                            WasteAnalysisComplete_FromASkipTicket(m, dc, mc);
                            break;
                        
                        case WasteAnalysisTicketTypes.Weighbridge:
                            WasteAnalysisComplete_FromAWeighbridgeTicket(m, dc, mc);
                            break;
                    }
                }
            }
        }
        #endregion

        #region Waste Analysis From Distributed Weighing
        //
        // the waste analysis function applied if this is a weibridge ticket
        //
        static void WasteAnalysisComplete_FromAWeighbridgeTicket(Zalronia_Mobile_WasteAnalysisComplete message, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // The job is found by the message's TicketId, while the warnings quote TicketNo; an
            // unknown id ends the call before anything is changed or saved.
            WeighbridgeJob weighbridgeJob = dc.WeighbridgeJobs.FirstOrDefault(wbj => wbj.Id == message.TicketId);
            if (weighbridgeJob == null)
            {
                WelteBexLogHelper.Log.WarnFormat("weighbridgeJob Ticket {0} does not exist.", message.TicketNo);
                return;
            }

            // WasteAllocationSaved acts as the marker that an analysis exists: this method stamps
            // it further down whenever it gets past this point, so a later message for the same
            // job returns here with the job unchanged.
            if (!string.IsNullOrEmpty(weighbridgeJob.WasteAllocationSaved))
            {
                //Waste Analysis already exists
                //We don't overwrite a waste analysis
                //That could be insane. Rather, alert the user to delete the existing analysis and redo
                WelteBexLogHelper.Log.WarnFormat("weighbridgeJob Ticket {0} already has a waste analysis {1}.", message.TicketNo, weighbridgeJob.WasteAllocationSaved);
                return;
            }
            
            WelteBexLogHelper.Log.InfoFormat("Recording waste analysis on weighbridgeJob Id {0} (Ticket No {1}). Analysis Timestamp: {2} Waste Allocation: {3} Bulky Items: {4}", message.TicketNo, weighbridgeJob.TicketNo, message.AnalysisTimestamp, message.WasteAllocation, message.BulkyItems);
            
            //WasteAllocaton - always required
            if (!string.IsNullOrEmpty(message.WasteAllocation))
            {
                //weighbridgeJob
                if (!string.IsNullOrEmpty(weighbridgeJob.WasteAllocation) && weighbridgeJob.WasteAllocation != message.WasteAllocation)
                {
                    WelteBexLogHelper.Log.WarnFormat("The weighbridge Job already has a waste allocation recorded which will be overwritten by the waste allocation in this message. Old Waste Allocation on weighbridge Job: {0}.", weighbridgeJob.WasteAllocation);
                }
                // The weighbridge job always takes the new allocation, after the warning above.
                // The linked job only gets it when its own value is empty. Because of the else-if,
                // a skip job that already has an allocation passes the turn to the material job:
                // with SkipJob holding "A" and MaterialJob empty, the material job receives the
                // message value.
                weighbridgeJob.WasteAllocation = message.WasteAllocation;

                //skipJob or MaterialJob
                if (weighbridgeJob.SkipJob != null && string.IsNullOrEmpty(weighbridgeJob.SkipJob.WasteAllocation))
                    weighbridgeJob.SkipJob.WasteAllocation = message.WasteAllocation;
                else if (weighbridgeJob.MaterialJob != null && string.IsNullOrEmpty(weighbridgeJob.MaterialJob.WasteAllocation))
                    weighbridgeJob.MaterialJob.WasteAllocation = message.WasteAllocation;
            }
            else
            {
                // A missing allocation is only logged; the method carries on and still stamps
                // WasteAllocationSaved from the timestamp, which the guard above then treats as an
                // existing analysis whenever that text is not empty.
                WelteBexLogHelper.Log.WarnFormat("No waste allocation was specified. WasteAllocation is always required during waste analysis.");
            }

            //BulkyItems - not always specified
            if (!string.IsNullOrEmpty(message.BulkyItems))
            {
                //WeighbridgeJob
                if (!string.IsNullOrEmpty(weighbridgeJob.BulkyItem) && weighbridgeJob.BulkyItem != message.BulkyItems)
                {
                    WelteBexLogHelper.Log.WarnFormat("The weighbridge Job already has bulky items recorded which will be overwritten by the bulky items in this message. Old Bulky Items from weighbridge Job: {0}.", weighbridgeJob.BulkyItem);
                }

                // Bulky items follow the same rule as the allocation: overwritten on the
                // weighbridge job, and filled on the skip job or else the material job only where
                // empty.
                weighbridgeJob.BulkyItem = message.BulkyItems;

                //skipJob or MaterialJob
                if (weighbridgeJob.SkipJob != null && string.IsNullOrEmpty(weighbridgeJob.SkipJob.BulkyItem))
                    weighbridgeJob.SkipJob.BulkyItem = message.BulkyItems;
                else if (weighbridgeJob.MaterialJob != null && string.IsNullOrEmpty(weighbridgeJob.MaterialJob.BulkyItem))
                    weighbridgeJob.MaterialJob.BulkyItem = message.BulkyItems;

            }
            else
            {
                WelteBexLogHelper.Log.InfoFormat("No bulky items were recorded.");
            }

            // UserName falls back to an empty string, so a null is never written here; the
            // timestamp text saved on the next line is what the guard near the top checks on later
            // messages.
            weighbridgeJob.WasteAllocationUser = message.UserName ?? "";
            weighbridgeJob.WasteAllocationSaved = message.AnalysisTimestamp.ToString();
            
            if (!string.IsNullOrEmpty(message.Notes))
            {
                // Unlike allocation and bulky items, notes replace the weighbridge job's value
                // without a warning; the linked job again only takes them when empty, skip job
                // first.
                weighbridgeJob.WasteAnalysisNotes = message.Notes;

                if (weighbridgeJob.SkipJob != null && string.IsNullOrEmpty(weighbridgeJob.SkipJob.WasteAnalysisNotes))
                    weighbridgeJob.SkipJob.WasteAnalysisNotes = message.Notes;
                else if (weighbridgeJob.MaterialJob != null && string.IsNullOrEmpty(weighbridgeJob.MaterialJob.WasteAnalysisNotes))
                    weighbridgeJob.MaterialJob.WasteAnalysisNotes = message.Notes;
            }

            //Exception Type
            if (message.ExceptionTypeId != null)
            {
                // An unknown exception type id is logged below and the rest of the analysis is
                // still saved.
                var exceptionType = dc.ExceptionTypes.FirstOrDefault(e => e.Id == message.ExceptionTypeId);
                if (exceptionType != null)
                {
                    if (weighbridgeJob.WasteAnalysisExceptionType != null && weighbridgeJob.WasteAnalysisExceptionType != exceptionType)
                    {
                        WelteBexLogHelper.Log.WarnFormat("This weighbridge job already has a waste analysis exception recorded. Changing ExceptionType from {0} to {1}.", weighbridgeJob.WasteAnalysisExceptionType.Description, exceptionType.Description);
                    }
                    else
                    {
                        WelteBexLogHelper.Log.InfoFormat("Recording exception '{0}' againt the Weighbridge job.", exceptionType.Description);
                    }
                    
                    //WeighbridgeJob
                    weighbridgeJob.WasteAnalysisExceptionType = exceptionType;

                    //skipJob or MaterialJob
                    bool ExceptionSet = false;
                    // Unlike the text fields, the exception type is set on the skip job even when
                    // it already has one, and the material job is only considered when there is no
                    // skip job at all. Each branch sends its own helper's exception notification.
                    if (weighbridgeJob.SkipJob != null)
                    {
                        if (weighbridgeJob.SkipJob.WasteAnalysisExceptionType != null && weighbridgeJob.SkipJob.WasteAnalysisExceptionType != exceptionType)
                        {
                            WelteBexLogHelper.Log.WarnFormat("This skip job already has a waste analysis exception recorded. Changing ExceptionType from {0} to {1}.", weighbridgeJob.SkipJob.WasteAnalysisExceptionType.Description, exceptionType.Description);
                        }
                        else
                        {
                            WelteBexLogHelper.Log.InfoFormat("Recording exception '{0}' againt the skip job.", exceptionType.Description);
                        }
                        weighbridgeJob.SkipJob.WasteAnalysisExceptionType = exceptionType;
                        ExceptionSet = true;
                        
                        ExternalSkipHelper.SendMobileWasteAnalysisExceptionNotification(weighbridgeJob.SkipJob, weighbridgeJob, exceptionType, "", dc);
                    }
                    else if (weighbridgeJob.MaterialJob != null)
                    {
                        if (weighbridgeJob.MaterialJob.WasteAnalysisExceptionType != null && weighbridgeJob.MaterialJob.WasteAnalysisExceptionType != exceptionType)
                            WelteBexLogHelper.Log.WarnFormat("This material job already has a waste analysis exception recorded. Changing ExceptionType from {0} to {1}.", weighbridgeJob.MaterialJob.WasteAnalysisExceptionType.Description, exceptionType.Description);
                        else
                            WelteBexLogHelper.Log.InfoFormat("Recording exception '{0}' againt the material job.", exceptionType.Description);
                        weighbridgeJob.MaterialJob.WasteAnalysisExceptionType = exceptionType;
                        ExceptionSet = true;

                        ExternalMaterialJobHelper.SendMobileWasteAnalysisExceptionNotification(weighbridgeJob.MaterialJob, weighbridgeJob, exceptionType, "", dc);

                    }
                    // ExceptionSet stays false only when the job has neither a skip job nor a
                    // material job, so this call passes a null SkipJob together with the
                    // weighbridge job.
                    if (!ExceptionSet)
                    {
                        //since the above notifications are not sent, we send since no SkipJob or materialJob
                        ExternalSkipHelper.SendMobileWasteAnalysisExceptionNotification(weighbridgeJob.SkipJob, weighbridgeJob, exceptionType, "", dc);
                    }
                }
                else
                {
                    WelteBexLogHelper.Log.WarnFormat("Unable to record exception. ExceptionTypeId {0} does not exist.", message.ExceptionTypeId);
                }
            }

            //if the job is still active change transactions - this is not always the case, for example, if this is a returned load
            if (weighbridgeJob.Status == (int)JobStatusType.Active && (!string.IsNullOrEmpty(weighbridgeJob.WasteAllocation) || !string.IsNullOrEmpty(weighbridgeJob.BulkyItem)))
            {
                // Runs only while the weighbridge job is active and has an allocation or bulky
                // items, which may have come from earlier data rather than this message.
                // Components are linked for the weighbridge job first, then for the skip or
                // material job if that job is active too.
                TransactionWeighbridgeHelper.AssociateWeighbridgeWasteAnalyzerComponents(weighbridgeJob.Id, message.UserName, dc);

                if (weighbridgeJob.SkipJob != null && weighbridgeJob.SkipJob.Status == (int)JobStatusType.Active)
                {
                    // Uses the first transaction for the skip ticket that is not deleted and has
                    // the skip-ticket event type; if none exists the components are skipped
                    // without a log entry.
                    Transaction theTran = dc.Transactions.FirstOrDefault(a => a.SkipTicketId == weighbridgeJob.SkipJobId && a.Deleted == false && a.EventTypeId == (int)EventType.SkipTicket);
                    if (theTran != null)
                    {
                        TransactionSkipHelper.CreateWasteAnalysisComponents(theTran, weighbridgeJob.SkipJob, message.UserName, dc);
                    }
                }
                else if (weighbridgeJob.MaterialJob != null && weighbridgeJob.MaterialJob.Status == (int)JobStatusType.Active)
                {
                    // Same lookup for the material ticket; this branch is reached when the skip
                    // job is missing or not active.
                    Transaction theTran = dc.Transactions.FirstOrDefault(a => a.MaterialTicketId == weighbridgeJob.MaterialJobId && a.Deleted == false && a.EventTypeId == (int)EventType.MaterialTicket);
                    if (theTran != null)
                        TransactionMaterialHelper.CreateWasteAnalysisComponents(theTran, weighbridgeJob.MaterialJob, message.UserName, dc);
                }
            }

            //record the bay on the first job item if the message gives one
            if (message.BayId != null && weighbridgeJob.WeighbridgeJobItems.FirstOrDefault() != null)
            {
                // Only the first item in the collection's order receives the bay; other items keep
                // theirs.
                weighbridgeJob.WeighbridgeJobItems.First().BayId = message.BayId;
            }

            // One save covers every change above, and it comes before the broadcast and the
            // load-analysis step, so the analysis is written before devices are told it is
            // complete and before load-analysis items are created.
            dc.SubmitChanges(); 

            //notify all banksman app devices waste allocation has finished
            ExternalBanksmanHelper.SendWasteAnalysisCompleteBroadcast(weighbridgeJob.Id, message.UserId, dc, mc);

            //handle loads analysis measurements
            if (message.AnalysedItems != null && message.AnalysedItems.Count() > 0)
            {
                // The job type is converted by its enum name, so load analysis runs only when
                // WeighbridgeJobType's text matches an OperationJobType member name, case
                // included, because no ignore-case flag is passed. Otherwise an error is logged
                // against the job id and the analysed items are not processed.
                OperationJobType thisOperationJobType = OperationJobType.Unspecified;
                if (Enum.TryParse(weighbridgeJob.WeighbridgeJobType.ToString(), out thisOperationJobType))
                {
                    ProcessListOfAnalysedTicketItems(weighbridgeJob.Id, thisOperationJobType, message, dc, mc);
                }
                else
                {
                    LoggedDataHelper.Log(LogAction.Create_Error, $"Weighbridge Ticket {message.TicketNo} OperationJobType {weighbridgeJob.WeighbridgeJobType} is unrecognisied", null, null, weighbridgeJob.Id.ToString(), LogType.Waste_Complete_Unrecognised_Operation_Job_Type, dc);
                }
            }
        }

        /// <summary>
        /// Turns each analysed item into load-analysis items, and may then apply a load subtraction
        /// to the job's single weighed item. The decision is made before any item is added. It
        /// needs exactly one non-deleted item with both weights set, gross above tare and both
        /// above zero, plus the ApplyLoadSubstraction setting. With two such items
        /// numWeighbridgeJobFound is 2, and no subtraction happens.
        /// </summary>
        static void ProcessListOfAnalysedTicketItems(long WeighbridgeJobId, OperationJobType thisOperationJobType, Zalronia_Mobile_WasteAnalysisComplete message, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            bool HandHeldTicketHasApplicableWeight = false;
            bool loadSubtractionIsRequired = false;

            int numWeighbridgeJobFound = 0;
            WeighbridgeJobItem weighbridgeJobItem = null;
            // The query is deferred and runs at the Count and FirstOrDefault calls below, both
            // before the analysed items are added, so items created during this call are never
            // counted.
            var q = from wbji in dc.WeighbridgeJobItems
                    where wbji.WeighbridgeJobId == WeighbridgeJobId
                    && wbji.Deleted == false
                    && wbji.GrossWeight != null && wbji.TareWeight != null && (wbji.GrossWeight - wbji.TareWeight > 0)
                    select wbji;

            var logMessage = new System.Text.StringBuilder();
            // check things worked as expected
            LogAction theLogAction = LogAction.Create_Informational;
            int? LocalId1 = null;
            int? LocalId2 = null;
            string Guid = null;
            if (q == null)
            {
                logMessage.AppendFormat($"The initial weighbridge job item for handheld load analysis has been deleted for weighbridge job {WeighbridgeJobId}. ");
                theLogAction = LogAction.Create_Error;
            }
            else
            {
                numWeighbridgeJobFound = q.Count();
                if (numWeighbridgeJobFound == 1)
                {
                    // With exactly one match, that item is kept for the subtraction at the end;
                    // the query already ensures gross exceeds tare, so this check adds that both
                    // weights are above zero.
                    weighbridgeJobItem = q.FirstOrDefault();
                    if (weighbridgeJobItem.TareWeight != null && weighbridgeJobItem.TareWeight > 0 && weighbridgeJobItem.GrossWeight != null && weighbridgeJobItem.GrossWeight > 0)
                    {
                        HandHeldTicketHasApplicableWeight = true;
                        if (settings.ApplyLoadSubstraction)
                        {
                            loadSubtractionIsRequired = true;
                        }
                    }
                }
            }

            // Written on every call with LocalId1, LocalId2 and Guid still null; in the usual case
            // the text is empty and the level informational.
            LoggedDataHelper.Log(theLogAction, logMessage.ToString(), LocalId1, LocalId2, Guid, LogType.Waste_Complete_HandHeld_Get_Load_Substraction_Status, dc);

            //go through list 
            if (message.AnalysedItems != null && message.AnalysedItems.Count() > 0)
            {
                // Items are handled in message order, each against the same job id and operation
                // type.
                foreach (AnalysedTicketItem aTicketItem in message.AnalysedItems)
                {
                    ProcessAnAnalysedTicketItem(aTicketItem, WeighbridgeJobId, thisOperationJobType, message, dc, mc);
                }

            }

            //check if there is a net measurement within a handheld measurement so we can do the load subtsraction before returning
            if (settings.ApplyLoadSubstraction)
            {
                if (loadSubtractionIsRequired)
                {
                    // Uses the item captured before the loop, so the subtraction runs after the
                    // analysed items have been added, and only when exactly one weighed item was
                    // found above.
                    LoadAnalysisJobHelper.ApplyWeightLoadSubtraction(weighbridgeJobItem, message.UserName, dc);   
                }
            }
        }

        /// <summary>
        /// Creates one load-analysis item for the analysed item itself, then one more item plus a
        /// customer link per Breakdown entry. The loop condition compares, then increments. With
        /// two breakdowns: pass 0 adds the main item; 2 &gt; 0 sets the counter to 1 and pass 1
        /// uses Breakdown[0]; 2 &gt; 1 sets it to 2 and pass 2 uses Breakdown[1]; 2 &gt; 2 ends the
        /// loop, giving three items. A null or empty Breakdown gives one item.
        /// </summary>
        static void ProcessAnAnalysedTicketItem(AnalysedTicketItem aTicketItem, long thisWeighbridgeJobId, OperationJobType thisOperationJobType, Zalronia_Mobile_WasteAnalysisComplete message, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // One params object serves every pass and the breakdown calls below are made on it, so
            // any state an earlier pass set in it is still present for the next.
            AnalysedTicketItemAsParams thisAnalysedTicketItemAsParams = new AnalysedTicketItemAsParams(thisWeighbridgeJobId, thisOperationJobType, aTicketItem);
            int numBreakdownsToBeCreated = 0;
            iLoadAnalysisItemVM thisItemWasCreated;
            do
            {
                if(numBreakdownsToBeCreated == 0)
                {
                    // The first pass uses the params as built from the analysed item and adds no
                    // customer link.
                    thisItemWasCreated = LoadAnalysisJobHelper.AddItem4iLoadAnalysisItemVM(thisAnalysedTicketItemAsParams, null, message.UserName, false, dc, mc);
                }
                else
                {
                    var BreakdownToBeAdded = aTicketItem.Breakdown[numBreakdownsToBeCreated - 1];
                    thisAnalysedTicketItemAsParams.UseAnalysedTicketItemBreakdown1_ToSetWeighbridgeJobItemData(BreakdownToBeAdded, dc);

                    thisItemWasCreated = LoadAnalysisJobHelper.AddItem4iLoadAnalysisItemVM(thisAnalysedTicketItemAsParams, null, message.UserName, false, dc, mc);
                    // The link needs the id of the item just created, read through .Value, so this
                    // step depends on AddItem4iLoadAnalysisItemVM returning an item whose
                    // WeighbridgeJobItemId is set.
                    var thisLink = thisAnalysedTicketItemAsParams.UseAnalysedTicketItemBreakdown2_ToSetCustomerLinkData(BreakdownToBeAdded, thisItemWasCreated.WeighbridgeJobItemId.Value, dc);
                    LoadAnalysisJobHelper.AddCustomerLink(thisLink, message.UserName, dc);
                }

                //important not get tripped up on second loop
                thisItemWasCreated.WeighbridgeJobItemId = null;

            } while (aTicketItem.Breakdown != null && aTicketItem.Breakdown.Count() > numBreakdownsToBeCreated++);

        }

        #endregion

        #region Waste analysis From Skip Ticket

        //
        // the waste analysis function applied if this is a skip
        //
        static void WasteAnalysisComplete_FromASkipTicket(Zalronia_Mobile_WasteAnalysisComplete message, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // Found by TicketId like the weighbridge path, but with no already-saved guard: a
            // repeated message overwrites the skip job's fields, warning only where an old
            // allocation, bulky items or exception type differed.
            var skipJob = dc.SkipJobs.FirstOrDefault(sj => sj.Id == message.TicketId);
            if (skipJob != null)
            {
                WelteBexLogHelper.Log.InfoFormat("Recording waste analysis on SkipJob TicketNo {0} (Ticket No {1}). Analysis Timestamp: {2} Waste Allocation: {3} Bulky Items: {4}", message.TicketNo, skipJob.TicketNo, message.AnalysisTimestamp, message.WasteAllocation, message.BulkyItems);

                //WasteAllocaton - always required
                if (!string.IsNullOrEmpty(message.WasteAllocation))
                {
                    if (!string.IsNullOrEmpty(skipJob.WasteAllocation) && skipJob.WasteAllocation != message.WasteAllocation)
                    {
                        WelteBexLogHelper.Log.WarnFormat("The skip job already has a waste allocation recorded which will be overwritten by the waste allocation in this message. Old Waste Allocation on Skip Job: {0}.", skipJob.WasteAllocation);
                    }
                    skipJob.WasteAllocation = message.WasteAllocation;
                }
                else
                {
                    WelteBexLogHelper.Log.WarnFormat("No waste allocation was specified. WasteAllocation is always required during waste analysis.");
                }

                //BulkyItems - not always specified
                if (!string.IsNullOrEmpty(message.BulkyItems))
                {
                    if (!string.IsNullOrEmpty(skipJob.BulkyItem) && skipJob.BulkyItem != message.BulkyItems)
                    {
                        WelteBexLogHelper.Log.WarnFormat("The skip job already has bulky items recorded which will be overwritten by the bulky items in this message. Old Bulky Items from Skip Job: {0}.", skipJob.BulkyItem);
                    }
                    skipJob.BulkyItem = message.BulkyItems;

                }
                else
                {
                    WelteBexLogHelper.Log.InfoFormat("No bulky items were recorded.");
                }
                 
                if (!string.IsNullOrEmpty(message.Notes))
                {
                    // Empty notes leave any existing notes in place; non-empty notes replace them
                    // without a warning.
                    skipJob.WasteAnalysisNotes = message.Notes;
                }

                //Exception Type
                if (message.ExceptionTypeId != null)
                {
                    var exceptionType = dc.ExceptionTypes.FirstOrDefault(e => e.Id == message.ExceptionTypeId);
                    if (exceptionType != null)
                    {
                        if (skipJob.WasteAnalysisExceptionType != null && skipJob.WasteAnalysisExceptionType != exceptionType)
                        {
                            WelteBexLogHelper.Log.WarnFormat("This skip job already has a waste analysis exception recorded. Changing ExceptionType from {0} to {1}.", skipJob.WasteAnalysisExceptionType.Description, exceptionType.Description);
                        }
                        else
                        {
                            WelteBexLogHelper.Log.InfoFormat("Recording exception '{0}' againt the skip job.", exceptionType.Description);
                        }
                        skipJob.WasteAnalysisExceptionType = exceptionType;

                        // The notification goes out before the save below and passes null for the
                        // weighbridge job, since this path has none.
                        ExternalSkipHelper.SendMobileWasteAnalysisExceptionNotification(skipJob, null, exceptionType, "", dc);
                    }
                    else
                    {
                        WelteBexLogHelper.Log.WarnFormat("Unable to record exception. ExceptionTypeId {0} does not exist.", message.ExceptionTypeId);
                    }
                }

                // The only save on this path, reached only when the skip job exists. Unlike the
                // weighbridge path, it stamps no WasteAllocationUser or WasteAllocationSaved and
                // creates no transaction components or load-analysis items.
                dc.SubmitChanges(); 
            }
            else
            {
                // An unknown id is only logged; nothing is changed or saved.
                WelteBexLogHelper.Log.WarnFormat("SkipJob TicketNo {0} does not exist.", message.TicketNo);
            }

        }
        #endregion
    }
}
