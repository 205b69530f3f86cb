using System;
using System.Linq;
using System.Text;
using FenbeNia.External.WebPortal;
using FenbeNia.Messaging;
using Zalronia.Core;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;
using Core = Zalronia.Core;

namespace FenbeNia.Modules.Weighbridge {
    /// <summary>
    /// Soft-deletes weighbridge jobs. Callers can make two passes: an unconfirmed pass that may
    /// return warnings, and a confirmed pass that deletes.
    /// </summary>
    public class WeighbridgeJobCancellationHelper {
        public class WeighbridgeJobCancellationResult {
            public bool Success { get; set; }
            public string Message { get; set; }
            /// <summary>
            /// Set only on the result that asks the user whether to continue.
            /// </summary>
            public long JobId { get; internal set; }
        }

        /// <summary>
        /// Deletes a weighbridge job
        /// </summary>
        /// <param name="id">Weighbridge Job Id</param>
        /// <param name="cancellationTypeId">Cancellation Type Id</param>
        /// <param name="cancelNotes">Notes to attach to job on deletion</param>
        /// <param name="user">User making the delete</param>
        /// <param name="dc">Live db data context</param>
        /// <param name="mc">Messaging db data context</param>
        /// <param name="deleteConfirmation">Has the user made a conscious decision to delete (from the desktop software). If know, just delete</param>
        /// <param name="deleteMaterialJob">Whether to delete the job in totality or just unlink it from the order being deleted</param>
        /// <returns></returns>
        public static WeighbridgeJobCancellationResult DeleteJob(long id, int? cancellationTypeId, string cancelNotes, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc, bool deleteConfirmation = true, bool deleteTransactions = false, bool deleteMaterialJob = true) {
            JobHelper.DeleteJobOut result = null;
            MaterialJob materialJob = null;
            string prefixMessage = null;

            // Jobs already flagged Deleted count as not found and fall through to the failure
            // result at the end.
            var weighbridgeJob = dc.WeighbridgeJobs.Where(a => a.Id == id && a.Deleted == false).FirstOrDefault();
            if (weighbridgeJob != null) {

                // If confirmation is not given, then check loading has started:
                // - Only during the initial stage of deleting the job, so the user gets the aware request
                // - Check will fail if loading has started
                if (!deleteConfirmation) {
                    // Checked only on the unconfirmed pass. Setting prefixMessage also makes the
                    // material job branch skip its own deletability checks below.
                    bool loadingStarted = weighbridgeJob.WeighbridgeJobItems.Any(a => a.LoadingStarted != null);
                    if (loadingStarted) {
                        prefixMessage = "Loading has started for this job, ";
                    }
                }

                #region PARENT DELETE
                if (deleteMaterialJob) {
                    materialJob = dc.MaterialJobs.Where(b => b.Deleted == false && b.Id == weighbridgeJob.MaterialJobId).FirstOrDefault();
                    if (materialJob != null) {
                        if (!deleteConfirmation) {

                            // Don't want to check if job can be deleted by others, if loading started anyway from above:
                            if (prefixMessage == null) {
                                // In older BMOnline database jobs the job created by the weighbridge may not be tagged correctly
                                // and will show as unlinked. Cancelling them on the weighbridge will show as no longer runnable
                                // with a notes saying invalid state but the order is still running:
                                if (materialJob.CreatedByWeighbridge) {
                                    // A material job created by the weighbridge is deleted along
                                    // with it, not unlinked.
                                    result = JobHelper.DeleteJob(weighbridgeJob.MaterialJobId.Value, OperationJobType.Delivery, cancellationTypeId, cancelNotes, false, user, new ZalroniaStoreDataContext(), dc, mc, false, OperationJobType.WeighbridgeJob, false);
                                } else {
                                    result = JobHelper.RequestDeleteParentJobAdvisary(weighbridgeJob.MaterialJobId.Value, OperationJobType.Delivery, new ZalroniaStoreDataContext(), dc, mc, OperationJobType.WeighbridgeJob);
                                    // The links are cleared only when the advisory returns a
                                    // result with no message. A null result leaves the material
                                    // job linked.
                                    if (result != null && string.IsNullOrWhiteSpace(result.Message)) {
                                        materialJob.WeighbridgeJobId = null;
                                        materialJob.LastModified = DateTime.Now;
                                        materialJob.LastModifiedBy = user;
                                        foreach (var mji in materialJob.MaterialJobItems) {
                                            mji.WeighbridgeJobItemId = null;
                                            mji.LastUpdated = DateTime.Now;
                                            mji.LastUpdatedBy = user;
                                        }
                                    }
                                }
                            }
                            else {
                                // Loading has started, so the advisory message is only gathered to
                                // combine with the loading warning. Nothing is unlinked or deleted
                                // here.
                                result = JobHelper.RequestDeleteParentJobAdvisary(weighbridgeJob.MaterialJobId.Value, OperationJobType.Delivery, new ZalroniaStoreDataContext(), dc, mc, OperationJobType.WeighbridgeJob);
                                if (materialJob.CreatedByWeighbridge && result != null && !string.IsNullOrWhiteSpace(result.Message)) {
                                    result.Message = result.Message + ".\nWhich will also now get deleted.";
                                }
                            }
                        }
                        else {
                            if (materialJob.CreatedByWeighbridge) {
                                // On the confirmed pass, only weighbridge-created material jobs
                                // are deleted. Any other material job is just unlinked and leaves
                                // result null.
                                result = JobHelper.DeleteJob(weighbridgeJob.MaterialJobId.Value, OperationJobType.Delivery, cancellationTypeId, cancelNotes, false, user, new ZalroniaStoreDataContext(), dc, mc, false, OperationJobType.WeighbridgeJob,true);
                            }
                            else {
                                // Link to the job is from a different system (e.g. wascalweigh) so just unlink it from the order:
                                materialJob.WeighbridgeJobId = null;
                                materialJob.LastModified = DateTime.Now;
                                materialJob.LastModifiedBy = user;
                                foreach (var mji in materialJob.MaterialJobItems) {
                                    mji.WeighbridgeJobItemId = null;
                                    mji.LastUpdated = DateTime.Now;
                                    mji.LastUpdatedBy = user;
                                }
                            }
                        }
                    }
                }

                // Post process the output results, if any which have added and then checked advisory messages within the delete job (above):
                if (!string.IsNullOrWhiteSpace(prefixMessage)) {
                    // Example: the prefix "Loading has started for this job, " plus advisory "X"
                    // gives "Loading has started for this job, \nAlso: X".
                    if (result == null) {
                        result = new JobHelper.DeleteJobOut();
                    }
                    if (string.IsNullOrWhiteSpace(result.Message)) {
                        result.Message = prefixMessage;
                    }
                    else {
                        result.Message = string.Format("{0}\nAlso: {1}", prefixMessage, result.Message);
                    }
                }
                
                // Message is present and give it back to the user, so they can make the final decision:
                if (!deleteConfirmation && result != null && !string.IsNullOrWhiteSpace(result.Message)) {
                    // This method submits nothing on this path. The caller gets the combined
                    // warning and the job id, so it can repeat the call with deleteConfirmation
                    // set.
                    return new WeighbridgeJobCancellationResult() { Success = false, Message = string.Format("{0}.\rContinue to delete?", result.Message), JobId = id };
                }
                #endregion

                #region WEB PORTAL
                // If we are using BMS Web Portal send a message to say the MJ has deleted & ensure the MM does not take it's responsibility for sending undeleted orders to the portal:
                // this for clarity ensures it only sends on that is successfully been deleted.
                if (deleteMaterialJob && materialJob != null && result != null && string.IsNullOrWhiteSpace(result.Message) && materialJob.MaterialOrder != null && materialJob.MaterialOrder.Account != null && materialJob.MaterialOrder.Account.WebEnabled && AppConfig.Value.WebPortalEnabled) {
                    WebPortalHelper.SendMaterialJob(materialJob.Id, user, true, false, dc, null);
                }
                #endregion
                
                #region Permenant Deletion of the Weighbridge Job
                // Soft delete: the job and its items keep their rows, flagged Deleted with the
                // cancellation details.
                weighbridgeJob.Status = (int)Core.WeighbridgeJobStatus.Deleted;
                weighbridgeJob.CancellationTypeId = cancellationTypeId;
                weighbridgeJob.CancellationNotes = cancelNotes;
                weighbridgeJob.Deleted = true;
                weighbridgeJob.LastModified = DateTime.Now;
                weighbridgeJob.LastModifiedBy = user;

                foreach (var wbi in weighbridgeJob.WeighbridgeJobItems) {
                    wbi.Deleted = true;
                    wbi.LastModified = DateTime.Now;
                    wbi.LastModifiedBy = user;
                }

                var message = new StringBuilder();
                message.AppendFormat("Weighbridge Job Deleted: {0}", weighbridgeJob.TicketNo);
                if (result != null && !string.IsNullOrWhiteSpace(result.Message)) {
                    // On a confirmed pass, any message returned by the material job delete is kept
                    // in the log entry.
                    message.AppendFormat(".<br />After warning: {0}", result.Message);
                }
                LoggedDataHelper.Log(Core.LogAction.Deleted, message.ToString(), weighbridgeJob.AccountId, weighbridgeJob.AddressId, weighbridgeJob.Id.ToString(), LogType.WeighbridgeJob, dc, true);
                #endregion

                if (deleteTransactions) {
                    // This submits once for each transaction, and those submits also save the job
                    // changes still pending on dc. The job is saved even if no later step runs.
                    DeleteWeighbridgeJobTransactions(weighbridgeJob.Id, user, dc);
                }

                // The external analyser is notified before the final SubmitChanges below.
                switch (AppConfig.Value.Weighbridge.WasteAnalyserMode) {
                    case Core.WASSetupType.WasteAnalyserSoftware:
                        External.ExternalWasteAanalyzer.SendDelete(weighbridgeJob.Id, user, dc);
                        break;
                    case Core.WASSetupType.PortableAnalyser:
                        WeighbridgeHelper.SendAWasteAnalyserTicketToAndroidBanksman(weighbridgeJob, null, user, dc, mc);
                        break;
                }

                #region Averaging System
                // Only jobs sent to Avery whose completion has not yet synced are cancelled there.
                if (weighbridgeJob.AveryGUI.HasValue && !weighbridgeJob.AveryCompletedSync.HasValue) {
                    AveryHelper.CancelCompleteAveryJob(SettingsHelper.LoadSetting("averydbconnection", dc), weighbridgeJob.Id, false, user, dc);
                }
                #endregion

                #region BatchPlant
                if (!string.IsNullOrEmpty(weighbridgeJob.BatchPlantExternalId)) {
                    BatchPlantHelper.CancelJob(SettingsHelper.LoadSetting("batchplantdbconnection", dc), weighbridgeJob.Id, false, user, dc);
                }
                #endregion

                dc.SubmitChanges();
                return new WeighbridgeJobCancellationResult() { Success = true };
            }
            else {
                return new WeighbridgeJobCancellationResult() { Success = false, Message = "No Weighbridge Job found with Id " + id };
            }
        }
        
        public static void DeleteWeighbridgeJobTransactions(long weighbridgeJobId, string user, ZalroniaDataContext dc) {
            // A transaction is skipped if any undeleted item of it is invoiced. All of its items,
            // invoiced or not, are then left in place.
            var transactions = dc.Transactions.Where(a => a.Deleted == false && a.WeighbridgeTicketId == weighbridgeJobId && a.TransactionItems.Any(t => t.Deleted == false && t.InvoiceId != null) == false);
            foreach (var mt in transactions) {
                foreach (var mti in mt.TransactionItems) {
                    mti.Deleted = true;
                    mti.LastModified = DateTime.Now;
                    mti.LastModifiedBy = user;
                }
                mt.Deleted = true;
                mt.LastModified = DateTime.Now;
                mt.LastModifiedBy = user;
                // Submitted before logging so that each saved transaction gets its own log entry.
                dc.SubmitChanges();
                LoggedDataHelper.Log(Core.LogAction.Deleted, String.Format("Weighbridge ticket no {0} transaction deleted", mt.TicketNo), mt.AccountId, mt.AddressId, mt.Id.ToString(), LogType.WeighbridgeJobTransaction, dc, true);
            }
        }
    }
}
