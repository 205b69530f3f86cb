/*
 * Cancels or soft-deletes material jobs and then cleans up and notifies other systems. CancelJob
 * sets the job's cancelled state and saves it, then logs the cancellation and removes uninvoiced
 * transactions through DeleteMaterialJobTransactions. After that it may raise a cancellation
 * charge, email the supplier and the order contacts (through SendMaterialJobCancelledEmail),
 * update the web portal and cascade to the linked weighbridge job. DeleteJob first decides whether
 * the job may be removed, using its own status and handheld checks or
 * RequestDeleteParentJobAdvisary when another job type asks. It returns early with a warning
 * unless the delete is forced, and otherwise flags the job deleted and does the same cleanup and
 * cascade. Every method works through the data context it is given and saves with SubmitChanges on
 * it.
 */
using Zalronia.DataBase;
using Zalronia.Core;
using ZalroniaStoreDatabase;
using FenbeNia.Messaging;
using FenbeNia.External.WebPortal;
using FenbeNia.External;
using FenbeNia.Transactions;
using FenbeNia.Invoice;
using FenbeNia.Lookups;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Text;
using FenbeNia.Modules.Weighbridge;

namespace FenbeNia.Modules.Materials
{
    /// <summary>
    /// Stateless static helpers; all persistent state lives in the passed data contexts.
    /// </summary>
    public class MaterialJobCancellationHelper
    {

		#region Cancel Job

		/// <summary>
		/// Does nothing when the id does not match a non-deleted job. The cancelled state is saved
		/// before the transaction cleanup, and the cancellation charge is created only after that
		/// cleanup runs, so the cleanup cannot remove the new charge.
		/// </summary>
		public static void CancelJob(long jobId, string cancelCode, bool charge, decimal chargeValue, string chargeNotes, string cancelProduct, bool jobCancellation_DeleteWeighbridgeJob, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage, ZalroniaMessageContext mc)
		{
			MaterialJob job = dc.MaterialJobs.Where(a => a.Deleted == false && a.Id == jobId).FirstOrDefault();


			if (job != null)
			{
				// A job with no vehicle schedule, or one whose vehicle is missing or not mobile,
				// gets no de-assign message.
				if (job.VehicleSchedule != null && job.Status != (int)JobStatusType.MobileComplete) //if have not been marked as completed do not do the de-assign
				{
					if (job.VehicleSchedule.Vehicle != null)
					{
						if (job.VehicleSchedule.Vehicle.IsMobile)
						{
							// other messaging systems set by vehicle
							ExternalMaterialJobHelper.SendDeAssign(job.Id, user, job.VehicleSchedule.Vehicle.MessagingSystemAsEnum, dc, mc);
						}
					}
				}

				job.LastModified = DateTime.Now;
				job.LastModifiedBy = user;
				job.Status = (int)JobStatusType.Cancelled;
				job.Cancelled = true;                
                job.CancellationTypeId = FenbeNia.Lookups.CancellationTypeHelper.GetCancellationIdFromString(cancelCode, dc);
				job.CancellationProductId = ProductHelper.GetProductIdFromCode(cancelProduct, dc);
				// Appends rather than overwrites, e.g. existing "Duplicate" plus chargeNotes
				// "Called off" gives "Duplicate\nCalled off".
				if (string.IsNullOrEmpty(job.CancellationNotes)) //other option is that it could have had delete notes
				{
					job.CancellationNotes = chargeNotes;
				}
				else
				{
					job.CancellationNotes = job.CancellationNotes + "\n" + chargeNotes;
				}

				dc.SubmitChanges();

				// The log entry reads the order's account and address, so this line needs
				// job.MaterialOrder to be set.
				LoggedDataHelper.Log(LogAction.Job_Cancelled, string.Format("Ticket no {0} cancelled", job.TicketNo), job.MaterialOrder.AccountId, job.MaterialOrder.AddressId, job.Id.ToString(), LogType.MaterialCancelled, dc);

                // Kill any transactions that have not yet been invoice
                DeleteMaterialJobTransactions(job.Id, user, dc);

				if (charge)
				{
					// The charge uses chargeValue as an override price. Its event time is the
					// vehicle schedule date when a schedule exists, otherwise the job date.
					TransactionHelper.CreateTransaction(job.Id, Zalronia.Core.Transaction.EventType.Material_Cancellation, SingleChargeType.CancellationCharge, new TransactionHelper.TransactionParamaters()
					{
						OverridePrice = chargeValue,
						OverrideNotes = chargeNotes,
						AccountId = job.MaterialOrder.AccountId,
						AddressId = job.MaterialOrder.AddressId,
						OverrideEventTimestamp = (job.VehicleSchedule != null) ? job.VehicleSchedule.Date : job.Date
					}, user, dc, dcImage);
				}

				// The supplier email needs a supplier with a contact list and the
				// "sendjobcancelledemail" setting, which is read with false passed as the
				// fallback.
				if (job.Supplier != null && job.Supplier.Contacts != null)
				{
					if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("sendjobcancelledemail", dc), false))
					{
						// Only the first contact that has a non-empty email and accepts invoice
						// emails is mailed; if none qualifies, no supplier email is sent.
						Contact contact = job.Supplier.Contacts.FirstOrDefault(s => s.Email != "" && s.Email != null && s.ReceiveEmailInvoices);

						if (contact != null)
						{
							string emailSubject = SettingsHelper.LoadSetting("jobcancelledemailsubject", dc);
							string emailContent = SettingsHelper.LoadSetting("jobcancelledemailcontent", dc);

							// Each placeholder is replaced by plain text substitution; missing
							// order, account or address data becomes an empty string.
							emailSubject = emailSubject.Replace("@ticketno", job.TicketNo);
							// The date prefers the vehicle schedule date, then the job date, then
							// an empty string, e.g. no schedule and job date 3 March gives that
							// date in short format.
							emailSubject = emailSubject.Replace("@date", ((job.VehicleSchedule == null || job.VehicleSchedule.Date == null) ? ((job.Date == null) ? "" : job.Date.Value.ToShortDateString()) : job.VehicleSchedule.Date.Value.ToShortDateString()));
							emailSubject = emailSubject.Replace("@accountno", (job.MaterialOrder == null || job.MaterialOrder.Account == null) ? "" : job.MaterialOrder.Account.AccountNo);
							emailSubject = emailSubject.Replace("@accountname", (job.MaterialOrder == null || job.MaterialOrder.Account == null) ? "" : job.MaterialOrder.Account.Name);
							emailSubject = emailSubject.Replace("@addressno", (job.MaterialOrder == null || job.MaterialOrder.Address == null) ? "" : job.MaterialOrder.Address.AddressNo);
							emailSubject = emailSubject.Replace("@addressname", (job.MaterialOrder == null || job.MaterialOrder.Address == null) ? "" : job.MaterialOrder.Address.Name);
                            emailSubject = emailSubject.Replace("@cancelreason", cancelCode);

							emailContent = emailContent.Replace("@ticketno", job.TicketNo);
							emailContent = emailContent.Replace("@date", ((job.VehicleSchedule == null || job.VehicleSchedule.Date == null) ? ((job.Date == null) ? "" : job.Date.Value.ToShortDateString()) : job.VehicleSchedule.Date.Value.ToShortDateString()));
							emailContent = emailContent.Replace("@accountno", (job.MaterialOrder == null || job.MaterialOrder.Account == null) ? "" : job.MaterialOrder.Account.AccountNo);
							emailContent = emailContent.Replace("@accountname", (job.MaterialOrder == null || job.MaterialOrder.Account == null) ? "" : job.MaterialOrder.Account.Name);
							emailContent = emailContent.Replace("@addressno", (job.MaterialOrder == null || job.MaterialOrder.Address == null) ? "" : job.MaterialOrder.Address.AddressNo);
							emailContent = emailContent.Replace("@addressname", (job.MaterialOrder == null || job.MaterialOrder.Address == null) ? "" : job.MaterialOrder.Address.Name);
                            emailContent = emailContent.Replace("@cancelreason", cancelCode);

							// The supplier email is sent at high priority to the single chosen
							// contact, under the company code resolved for this job.
							MailHelper.SendMail(new MailHelper.EmailParameters()
							{
								Type = EmailType.Job_Cancelled,
								MaterialJobId = job.Id,
								LookupId = job.Id.ToString(),
								User = user,
								ToAddressString = contact.Email,
								LogMailSend = true,
								MailMessage = new System.Net.Mail.MailMessage()
								{
									Subject = emailSubject,
									Body = emailContent,
									Priority = System.Net.Mail.MailPriority.High
								}
							}, MaterialJobHelper.GetCompanyCodeForJob(job, dc), dc);
						}
					}
				}

				// cancel email
				if (job.MaterialOrder != null && (job.MaterialOrder.ContactEmailSend || job.MaterialOrder.OrderedByEmailSend))
				{
					// The order-contact email is gated separately by the
					// "sendmaterialjobcancelledemail" setting and needs at least one of the
					// order's send flags.
					if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("sendmaterialjobcancelledemail", dc), false))
					{
						SendMaterialJobCancelledEmail(job, null, user, cancelCode, dc, dcImage);
					}
				}

				// web portal msg
                if (job.MaterialOrder != null && job.MaterialOrder.Account != null && job.MaterialOrder.Account.WebEnabled && AppConfig.Value.WebPortalEnabled)
				{
					// Resends the job to the web portal so its copy reflects the cancellation;
					// this needs both the account flag and the app-wide switch.
					WebPortalHelper.SendMaterialJob(job.Id, user, true, false, dc);
				}

				// Delete the weighbridgejob also, if user selected to do so - let user check high risk standing data
				if (jobCancellation_DeleteWeighbridgeJob && job.WeighbridgeJobId != null)
				{
					// The weighbridge job receives this job's cancellation type and the combined
					// notes built above.
					WeighbridgeJobCancellationHelper.DeleteJob((long)job.WeighbridgeJobId, job.CancellationTypeId, job.CancellationNotes, user, dc, mc);
				}
			}
		}

		/// <summary>
		/// Callers must pass a job with a MaterialOrder, because it is read before any null check.
		/// Nothing is sent when no recipient address results.
		/// </summary>
		public static void SendMaterialJobCancelledEmail(MaterialJob job, List<long> multiJobIds, string username, string cancelCode, ZalroniaDataContext dc, ZalroniaStoreDataContext dcDocument)
		{
			List<string> addresses = new List<string>();
            // When an override email exists and either send flag is set, it replaces the order's
            // own addresses entirely.
            var emailAddress = ContactHelper.CheckForOverrideEmail(job.MaterialOrder.AccountId, job.MaterialOrder.AddressId, ModuleType.Material, dc);
			if (!String.IsNullOrEmpty(emailAddress) && (job.MaterialOrder.ContactEmailSend || job.MaterialOrder.OrderedByEmailSend))
			{
				addresses.Add(emailAddress);
			}
			else
			{
				string orderedBy = "";
				// Whitespace-only emails count as absent, and real ones are trimmed before use.
				if (!string.IsNullOrWhiteSpace(job.MaterialOrder.OrderedByEmail))
					orderedBy = job.MaterialOrder.OrderedByEmail.Trim();

				string contact = "";
				if (!string.IsNullOrWhiteSpace(job.MaterialOrder.ContactEmail))
					contact = job.MaterialOrder.ContactEmail.Trim();

				if (job.MaterialOrder.OrderedByEmailSend && !string.IsNullOrWhiteSpace(orderedBy))
				{
					addresses.Add(orderedBy);
				}
				if (job.MaterialOrder.ContactEmailSend && !string.IsNullOrWhiteSpace(contact) && !addresses.Contains(contact))
				{
					addresses.Add(contact);
				}
			}

			string addressString = string.Join(";", addresses.ToArray());

			if (string.IsNullOrEmpty(addressString))
			{
				return;
			}

			// A missing subject falls back to "Cancellation" and a missing body to an empty
			// string.
			string subjectText = SettingsHelper.LoadSetting("MaterialJobCancelEmailSubject", dc);
			string contentText = SettingsHelper.LoadSetting("MaterialJobCancelEmailContent", dc);

			if (string.IsNullOrEmpty(subjectText))
			{
				subjectText = "Cancellation";
			}
			if (string.IsNullOrEmpty(contentText))
			{
				contentText = "";
			}

			subjectText = subjectText.Replace("@cancelreason", cancelCode);
			contentText = contentText.Replace("@cancelreason", cancelCode);

			if (contentText != null)
			{
				subjectText = subjectText.Replace("@ticketno", job.TicketNo);
				// Uses the same date fallback as the supplier email: schedule date, then job date,
				// then empty.
				subjectText = subjectText.Replace("@date", (job.VehicleSchedule == null || job.VehicleSchedule.Date == null) ? (job.Date == null ? "" : job.Date.Value.ToShortDateString()) : job.VehicleSchedule.Date.Value.ToShortDateString());
				subjectText = subjectText.Replace("@accountno", (job.MaterialOrder == null || job.MaterialOrder.Account == null) ? "" : job.MaterialOrder.Account.AccountNo);
				subjectText = subjectText.Replace("@accountname", (job.MaterialOrder == null || job.MaterialOrder.Account == null) ? "" : job.MaterialOrder.Account.Name);
				subjectText = subjectText.Replace("@addressno", (job.MaterialOrder == null || job.MaterialOrder.Address == null) ? "" : job.MaterialOrder.Address.AddressNo);
				subjectText = subjectText.Replace("@addressname", (job.MaterialOrder == null || job.MaterialOrder.Address == null) ? "" : job.MaterialOrder.Address.Name);
				subjectText = subjectText.Replace("@cancelreason", cancelCode);

				contentText = contentText.Replace("@ticketno", job.TicketNo);
				contentText = contentText.Replace("@date", (job.VehicleSchedule == null || job.VehicleSchedule.Date == null) ? (job.Date == null ? "" : job.Date.Value.ToShortDateString()) : job.VehicleSchedule.Date.Value.ToShortDateString());
				contentText = contentText.Replace("@accountno", (job.MaterialOrder == null || job.MaterialOrder.Account == null) ? "" : job.MaterialOrder.Account.AccountNo);
				contentText = contentText.Replace("@accountname", (job.MaterialOrder == null || job.MaterialOrder.Account == null) ? "" : job.MaterialOrder.Account.Name);
				contentText = contentText.Replace("@addressno", (job.MaterialOrder == null || job.MaterialOrder.Address == null) ? "" : job.MaterialOrder.Address.AddressNo);
				contentText = contentText.Replace("@addressname", (job.MaterialOrder == null || job.MaterialOrder.Address == null) ? "" : job.MaterialOrder.Address.Name);
				contentText = contentText.Replace("@cancelreason", cancelCode);

				// Unlike the supplier email, this one goes at normal priority to every collected
				// address at once.
				MailHelper.EmailParameters emailParam = new MailHelper.EmailParameters()
				{
					Type = EmailType.Job_Cancelled,
					MaterialJobId = job.Id,
					LookupId = job.Id.ToString(),
					User = username,
					LogMailSend = true,
					ToAddressString = addressString,
					MailMessage = new System.Net.Mail.MailMessage()
					{
						Subject = subjectText,
						Body = contentText,
						Priority = System.Net.Mail.MailPriority.Normal
					}
				};

				MailHelper.SendMail(emailParam, MaterialJobHelper.GetCompanyCodeForJob(job, dc), dc);
			}
		}

        #endregion Cancel Job

        #region Delete Job

        /// <summary>
        /// Returns IsDeleted false with a Message when blocked. When no non-deleted job matches, it
        /// returns IsDeleted false with no message and changes nothing.
        /// </summary>
        public static OperationsHelper.JobDeletedOut DeleteJob(long jobId
            , int? cancelId // set to null if not using cancel reasons in settings
            , string cancelNotes
            , bool jobCancellation_DeleteWeighbridgeJob
            , string user
            , ZalroniaDataContext dc
            , ZalroniaMessageContext mc
            , OperationJobType? DeletetionRequestSource = null
            , bool ForcedDelete = false)
        {
            OperationsHelper.JobDeletedOut result = new OperationsHelper.JobDeletedOut() { IsDeleted = false, IsMobile = false };

            MaterialJob job = dc.MaterialJobs.Where(a => a.Id == jobId && a.Deleted == false).FirstOrDefault();

            if (job != null)
            {
                // When another job type asks for the delete, only the advisory check runs, and its
                // message replaces the local status and handheld checks.
                if (DeletetionRequestSource != null)
                {
                    result = RequestDeleteParentJobAdvisary(jobId, dc, (OperationJobType)DeletetionRequestSource);
                }
                else //delete by Materials Job
                {
                    // Both status checks run in turn, so a later matching check overwrites an
                    // earlier message.
                    if (job.Status == (int)JobStatusType.Complete)
                    {
                        result.Message = "You cannot delete this material job as its already been completed";
                    }
                    if (job.Status == (int)JobStatusType.MobileComplete)
                    {
                        if (DeletetionRequestSource != null && DeletetionRequestSource == OperationJobType.Weighbridge)
                        {
                            result.Message = "You maybe should not delete this weighbridge job as there is a material job that has already been mobile completed";
                        }
                        else
                        {
                            result.Message = "You cannot delete this material job as its already been mobile completed";
                        }

                    }
                    // Handheld stages block only when there is no message yet and the job sits on
                    // an active, non-deleted schedule of a non-deleted mobile vehicle. Stages not
                    // listed leave the message empty.
                    if (string.IsNullOrEmpty(result.Message) && job.VehicleScheduleId != null && job.VehicleSchedule != null && job.VehicleSchedule.VehicleId != null && job.VehicleSchedule.Vehicle.IsMobile && job.VehicleSchedule.Vehicle.Deleted == false && job.VehicleSchedule.Deleted == false && job.VehicleSchedule.Active == true)
                    {
                        switch (job.MaterialJobWorkflowStatus)
                        {
                            case MaterialJobWorkflowState.OnRouteToLoad:
                                result.Message = @"You cannot delete this material job as its on route to load up on a handheld";
                                break;
                            case MaterialJobWorkflowState.OnSiteToLoad:
                                result.Message = @"You cannot delete this material job as its is at the loading site on a handheld";
                                break;
                            case MaterialJobWorkflowState.OnRouteToUnload:
                                result.Message = @"You cannot delete this material job as its on route to the unloading site on a handheld";
                                break;
                            case MaterialJobWorkflowState.OnSiteToUnload:
                                result.Message = @"You cannot delete this material job as its on the unloading site on a handheld";
                                break;
                            case MaterialJobWorkflowState.Complete:
                                result.Message = @"You cannot delete this material job as its has been completed on a handheld";
                                break;
                        }
                    }                    
                }

                // A forced delete goes ahead despite any message; the message stays in the result
                // and is written to the log below.
                if (!string.IsNullOrWhiteSpace(result.Message) && ForcedDelete == false)
                {
                    return result;
                }

                // The job's items are soft-deleted along with it, each stamped with the user and
                // time.
                foreach (var item in job.MaterialJobItems)
                {
                    item.Deleted = true;
                    item.LastUpdated = DateTime.Now;
                    item.LastUpdatedBy = user;
                }

                // The job is marked both deleted and cancelled. Unlike CancelJob, the notes are
                // overwritten, not appended.
                job.Deleted = true;
                job.LastModified = DateTime.Now;
                job.LastModifiedBy = user;
                
                job.Cancelled = true;
                job.CancellationTypeId = cancelId;
                job.CancellationNotes = cancelNotes;
                job.Status = (int)JobStatusType.Deleted;

                // Reports the vehicle's mobile and tracking flags; each is false when there is no
                // schedule or no vehicle.
                result.IsMobile = job.VehicleSchedule != null ? job.VehicleSchedule.Vehicle != null ? job.VehicleSchedule.Vehicle.IsMobile : false : false;
				result.IsTracking = job.VehicleSchedule != null ? job.VehicleSchedule.Vehicle != null ? job.VehicleSchedule.Vehicle.IsTracking : false : false;

				dc.SubmitChanges();

				if (job.MaterialOrder != null && job.MaterialOrder.Account != null && job.MaterialOrder.Account.WebEnabled && AppConfig.Value.WebPortalEnabled)
				{
					WebPortalHelper.SendMaterialJob(jobId, user, true, false, dc);
				}

				StringBuilder sbNote = new StringBuilder();
				sbNote.AppendFormat("Ticket no {0} deleted", job.TicketNo);
				// A forced note reads, for example, "Ticket no 123 deleted<br />A forced delete
				// despite warning: You cannot delete this material job as its already been
				// completed".
				if (ForcedDelete && !string.IsNullOrWhiteSpace(result.Message))
				{
					sbNote.AppendFormat("<br />A forced delete despite warning: {0}", result.Message);
				}
				LoggedDataHelper.Log(LogAction.Job_Deleted, sbNote.ToString(), job.MaterialOrder.AccountId, job.MaterialOrder.AddressId, jobId.ToString(), LogType.MaterialCancelled, dc);

				// IsDeleted is set once the job is saved and logged, before the transaction
				// cleanup and weighbridge cascade run.
				result.IsDeleted = true;

				// Kill any transactions that have not yet been invoice
				DeleteMaterialJobTransactions(job.Id, user, dc);

				// Delete the weighbridgejob also, if user selected to do so - let user check high risk standing data
				if (jobCancellation_DeleteWeighbridgeJob && job.WeighbridgeJobId != null)
				{
					// Passes the cancelId and cancelNotes just written to the job on to the
					// weighbridge deletion.
					WeighbridgeJobCancellationHelper.DeleteJob((long)job.WeighbridgeJobId, job.CancellationTypeId, job.CancellationNotes, user, dc, mc);
				}
            }

            return result;
        }

        /// <summary>
        /// Only builds a warning message and never changes data. The enum name of the requesting
        /// source goes into the text, e.g. Weighbridge gives "delete this Weighbridge as".
        /// </summary>
        public static OperationsHelper.JobDeletedOut RequestDeleteParentJobAdvisary(long jobId, ZalroniaDataContext dc, OperationJobType DeletetionRequestSource)
        {
            OperationsHelper.JobDeletedOut result = new OperationsHelper.JobDeletedOut() { IsDeleted = false, IsMobile = false };

            MaterialJob job = dc.MaterialJobs.Where(a => a.Id == jobId && a.Deleted == false).FirstOrDefault();

            if (job != null)
            {
                // Completed and mobile-completed statuses are checked before the workflow stage.
                // Unlike DeleteJob, the stage check has no vehicle or schedule conditions.
                if (job.Status == (int)JobStatusType.Complete)
                {
                    result.Message = string.Format("You maybe should not delete this {0} as there is an associated material job that has already been completed", DeletetionRequestSource.ToString());
                }
                else if (job.Status == (int)JobStatusType.MobileComplete)
                {
                    result.Message = string.Format("You maybe should not delete this {0} as there is an associated material job that has already been mobile completed", DeletetionRequestSource.ToString());
                }
                else
                {
                    switch (job.MaterialJobWorkflowStatus)
                    {
                        case MaterialJobWorkflowState.OnRouteToLoad:
                            result.Message = string.Format("You maybe should not delete this {0} as there is an associated material job on route to load up on a handheld", DeletetionRequestSource.ToString());
                            break;
                        case MaterialJobWorkflowState.OnSiteToLoad:
                            result.Message = string.Format("You maybe should not delete this {0} as there is an associated material job at the loading site on a handheld", DeletetionRequestSource.ToString());
                            break;
                        case MaterialJobWorkflowState.OnRouteToUnload:
                            result.Message = string.Format("You maybe should not delete this {0} as there is  an associated material job on route to the unloading site on a handheld", DeletetionRequestSource.ToString());
                            break;
                        case MaterialJobWorkflowState.OnSiteToUnload:
                            result.Message = string.Format("You maybe should not delete this {0} as there is  an associated material job on the unloading site on a handheld", DeletetionRequestSource.ToString());
                            break;
                        case MaterialJobWorkflowState.Complete:
                            result.Message = string.Format("You maybe should not delete this {0} as there is  an associated material job that has been completed on a handheld", DeletetionRequestSource.ToString());
                            break;
                    }
                }
            }

            return result;
        }

        public static void DeleteMaterialJobTransactions(long materialJobId, string user, ZalroniaDataContext dc)
        {
            // Selects the job's non-deleted transactions that have no non-deleted invoiced item. A
            // transaction with even one live invoiced item is left whole, e.g. two items with one
            // invoiced means neither is touched.
            IEnumerable<Transaction> Transactions = dc.Transactions.Where(a => a.Deleted == false && a.MaterialTicketId == materialJobId && a.TransactionItems.Any(t => t.Deleted == false && t.InvoiceId != null) == false);

            foreach (Transaction transaction in Transactions)
            {
                // Every item of a selected transaction is stamped, including items that were
                // already deleted.
                foreach (TransactionItem transactionItem in transaction.TransactionItems)
                {
                    transactionItem.Deleted = true;
                    transactionItem.LastModified = DateTime.Now;
                    transactionItem.LastModifiedBy = user;
                }
                transaction.Deleted = true;
                transaction.LastModified = DateTime.Now;
                transaction.LastModifiedBy = user;
                // Saves after each transaction, so if a later one fails, the earlier ones stay
                // deleted.
                dc.SubmitChanges();

                // Writes one log entry per deleted transaction, keyed by the transaction's own id.
                LoggedDataHelper.Log(LogAction.Job_Deleted, string.Format("Material ticket no {0} transaction deleted", transaction.TicketNo), transaction.AccountId, transaction.AddressId, transaction.Id.ToString(), LogType.TransactionDeleted, dc);
            }
        }

        #endregion Delete Job
    }
}
