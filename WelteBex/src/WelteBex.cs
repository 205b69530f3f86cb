/*
 * Runs the inbound message loop on one background thread. Start sets the database command timeout
 * and loads connectivity settings, then starts the thread; Stop only raises the cancel flag that
 * both loops check. The thread first retries until the message database is reachable and its
 * schema upgraded, then repeatedly peeks one message, hands it to the message processor, records
 * metadata and validation failures, and discards it. A processing failure stores the message for
 * reprocessing, emails support and logs the body.
 */
using Welrobex.Messaging.Common;
using System;
using System.Diagnostics;
using System.Net.Mail;
using System.Text;
using System.Threading;
using System.Timers;
using FenbeNia;
using FenbeNia.External;
using FenbeNia.Messaging;
using Zalronia.Core;
using Zalronia.DataBase;
using Zalronia.MobileMessageServer.MessageProcessing;
using ZalroniaStoreDatabase;

namespace Zalronia.MobileMessageServer
{
    public class WelteBex
    {
        private Thread inboundThread = null;
        /// <summary>
        /// Set by Stop from the service thread and read by the worker loops; a loop only notices it
        /// between iterations, so a message in progress is finished first.
        /// </summary>
        private bool cancel = false;

        public void Start()
        {
            cancel = false;

            ZalroniaDataContext.NewDefaultCommandTimeout = Properties.Settings.Default.WS5DbCommandTimeoutOverride;
            ZalroniaDataContext dc = DatabaseHelper.GetZalroniaDataContext();
            MobileConnectivityStatusHelper.LoadSettings(dc);
            inboundThread = new Thread(ProcessInboundMessages);
            inboundThread.Start();
        }

        public void Stop()
        {
            cancel = true;
        }

        public void ProcessInboundMessages()
        {
            ZalroniaMessageContext.NewDefaultCommandTimeout = Properties.Settings.Default.MQBridgeDbCommandTimeoutOverride;
            ZalroniaMessageContext mc = null;
            // Retries every 5 seconds until a message context is built and the schema check
            // passes; on any error mc is reset to null so a half-prepared context is never used.
            while (mc == null && !cancel)
            {
                try
                {
                    mc = MessageContextHelper.GetMessageContext();

                    //These are called to make sure the zalronia messaging tables are present in the messaging database and have the required columns.
                    //These are calls of pass through and exit unless the relevant changes are detected.
                    MessageProcessing.WS5MessagingSQLSchemaUpgrade.Run(mc.MessageQueueDatabaseConnectionString);
                }
                catch (Exception ex)
                {
                    mc = null;
                    WelteBexLogHelper.Log.Warn("Error preparing the messaging database.", ex);
                    Thread.Sleep(5000);
                }
            }
            // mc is still null only when Stop was called before preparation succeeded, so the
            // thread ends without processing anything.
            if (mc == null)
            {
                return;
            }

            while (!cancel)
            {
                // Fresh contexts are created for each pass and disposed at its end, so no entity
                // state carries over between messages.
                using (ZalroniaDataContext dc = DatabaseHelper.GetZalroniaDataContext())
                {
                    using (ZalroniaStoreDataContext wsc = DatabaseHelper.GetZalroniaStoreDataContext())
                    {

                        InboundProcessedMessageOut processedMessageOut;
                        try
                        {
                            // Read on every pass, so a changed queue name applies without a
                            // restart; it falls back to "Zalronia_Inbound".
                            string queueName = SettingsHelper.LoadSettingWithDefault("mobilemessageserverinboundqueuename", "Zalronia_Inbound", DatabaseHelper.GetZalroniaDataContext());
                            IMessageQueue mq = mc.GetMessageQueue(queueName);
                            // Peek leaves the message on the queue; it is removed only by
                            // DiscardById after handling, so if the process stops before that
                            // point the same message is peeked again on the next pass.
                            IMessage im = mq.Peek();

                            if (im != null)
                            {
                                LogStopWatch.TopLoggedName = $@"Process An Inbound Message:{im.Label} {System.DateTime.Now} {im.Id} ";
                                LogStopWatch logStopWatch = new LogStopWatch(WelteBexLogHelper.Log, "WelteBex", $@"Process An Inbound Message:{im.Label}", System.DateTime.Now, im.Id, im.Label, "", dc);
                                try
                                {
                                    processedMessageOut = MessageProcessing.MessageProcessor.ProcessMessage(im, dc, wsc, mc, queueName);

                                    // I dont like this being here but it works. best I can think of right now
                                    if (processedMessageOut.HasMetaData)
                                    {
                                        logStopWatch.CheckPoint("Has Meta Data");
                                        ZalroniaInboundJournal.AddTheMetaDataTo_Zalronia_Inbound_Journal(im, processedMessageOut.thisInboundMessageWithMetaDataProperty_Base, WelteBexLogHelper.Log, processedMessageOut.DeviceIdentifier, dc, mc);
                                        logStopWatch.CheckPoint("Meta Data Added");
                                    }


                                    //look for a failure scenario in validation
                                    if (processedMessageOut.HasErrorScenario
                                        && !processedMessageOut.ReprocessWithoutValidation
                                        )
                                    {
                                        // Only a validation failure not already marked for
                                        // reprocessing without validation is logged and handed on
                                        // for possible later reprocessing; in every case the
                                        // message is then discarded below.
                                        logStopWatch.CheckPoint("LogValidationFailure_Zalronia_Inbound_Journal Called");
                                        // some messages are creating noise in the table.  Try and stop it here
                                        InboundMessageValidationHelper.LogValidationFailure_Zalronia_Inbound_Journal(processedMessageOut, im, WelteBexLogHelper.Log, dc);

                                        logStopWatch.CheckPoint("ProcessMessageWithFailedValidation_AsRequired Called");
                                        //now try and store the message to be reprocessed later on if appropriate
                                        ZalroniaQueue_InboundFailed.ProcessMessageWithFailedValidation_AsRequired(processedMessageOut, im, dc, wsc, mc, mq, WelteBexLogHelper.Log);
                                    }

                                    logStopWatch.CheckPoint("About To Discard by Id ");
                                    // The queue entry is removed first, then its journalled copy
                                    // is stamped as processed at the current time.
                                    mq.DiscardById(im.IdString);

                                    logStopWatch.CheckPoint("About to UpdateInboundJournalledMessageAsProcessed");
                                    mq.IMessageQueueInbound.UpdateInboundJournalledMessageAsProcessed(im.Id, DateTime.Now);
                                    logStopWatch.CheckPoint("UpdateInboundJournalledMessageAsProcessed");

                                }
                                catch (Exception ex)
                                {
                                    try
                                    {
                                        WelteBexLogHelper.Log.Error($@"ProcessInboundMessages MessageId({im.Id}) Exception1", ex);

                                        // The journalled copy of the failed message is fetched by
                                        // its original id and stored together with the exception
                                        // for reprocessing.
                                        JournalledMessageInbound jmInbound = (JournalledMessageInbound)mq.IMessageQueueInbound.PeekJournalledMessageByOriginalMessageId(im.Id);
                                        ZalroniaQueue_InboundFailed.AddInboundQueueFailedMessageAfterAnException(ex, WelteBexLogHelper.Log, LogType.InboundMessageProcessingError_TheMessageFailedSoWasStoredToBeReprocessed, im.Id, jmInbound, dc, mc);

                                        // Discarded only after the failed copy was stored; if
                                        // storing throws, this is skipped and the message stays on
                                        // the queue to be peeked again.
                                        mq.DiscardById(im.IdString);
                                    }
                                    catch (Exception ex2)
                                    {
                                        WelteBexLogHelper.Log.Warn("Failed to AddInboundQueueFailedMessageAfterAnException ", ex2);
                                    }

                                    // The email and body log happen whether or not the failed copy
                                    // could be stored; the failure queue name is the inbound name
                                    // plus "_Failed", e.g. "Zalronia_Inbound_Failed".
                                    SendMessageProcessingFailureEmail(im, ex, mq.Name, mq.Name + "_Failed", dc);
                                    WelteBexLogHelper.Log.Warn("Failed message body:\r\n" + Encoding.UTF8.GetString(im.Body));
                                }

                                logStopWatch.Stop("Process Inbound Messages");
                            }
                            else
                            {
                                WelteBexLogHelper.Log.Info("The inbound queue is empty.");
                                // An empty queue is polled again after 5 seconds.
                                Thread.Sleep(5000);
                            }


                        }
                        catch (Exception ex)
                        {
                            // Errors outside the per-message handling are logged and the loop
                            // retries after 5 seconds.
                            WelteBexLogHelper.Log.Warn("Error checking for inbound messages.", ex);
                            Thread.Sleep(5000);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds and sends a high-priority support email describing a failed message, then logs
        /// whether the send succeeded.
        /// </summary>
        void SendMessageProcessingFailureEmail(IMessage message, Exception ex, string inboundQueueName, string failureQueueName, ZalroniaDataContext dc)
        {
            string supportEmailAddress = "";
            string customerId = "";
            // Setting lookups that fail are ignored, leaving both values empty; the subject and
            // body then show an empty customer id.
            try
            {
                supportEmailAddress = SettingsHelper.LoadSetting("supportemailaddress", dc);
                customerId = SettingsHelper.LoadSetting("customerid", dc);                
            }
            catch
            {

            }

            MailMessage mailMsg = new MailMessage();

            // With no configured support address, the fixed default recipient is used instead.
            if (!string.IsNullOrWhiteSpace(supportEmailAddress))
            {
                MailHelper.AddAddresses(mailMsg.To, supportEmailAddress);
            }else
            {
                mailMsg.To.Add("support@vendor.example");
            }
            

            // The timestamp uses the server's local time in yyyy-MM-dd HH:mm:ss form.
            mailMsg.Subject = $"Message processing failed at '{customerId}' on {DateTime.Now:yyyy-MM-dd HH:mm:ss}.";
            mailMsg.Priority = MailPriority.High;

            StringBuilder body = new StringBuilder();

            body.AppendLine($"The WelteBex on host {GetMachineName()} at customer '{customerId}' was unable to process this {message.Label} message in the {inboundQueueName} queue.");
            body.AppendLine($"The message has been moved to the {failureQueueName} queue.");
            body.AppendLine();
            // The exception section is left out when ex is null, leaving only the message body.
            if (ex != null)
            {
                body.AppendLine("*** Exception ***");
                body.AppendLine(ex.ToString());
                body.AppendLine();
            }
            body.AppendLine("*** Message Body ***");
            // The body bytes are decoded as UTF-8, the same as in the failure log line.
            body.AppendLine(Encoding.UTF8.GetString(message.Body));

            mailMsg.Body = body.ToString();

            WelteBexLogHelper.Log.InfoFormat("Sending message processing failure email to {0}", MailHelper.GetMailAddressCollectionAsString(mailMsg.To));

            var acknowledgement = MailHelper.SendMail(new MailHelper.EmailParameters() { Type = EmailType.WelteBexCommunicationFailure, LogMailSend = true, User = "welrobex", MailMessage = mailMsg }, dc);

            if (acknowledgement.Sent)
            {
                WelteBexLogHelper.Log.Info("Message processing failure email sent successfully.");
            }
            else
            {
                WelteBexLogHelper.Log.InfoFormat("Unable to send message processing failure email. {0}", acknowledgement.FailedMessage);
            }
        }

        /// <summary>
        /// Returns an empty string if the machine name cannot be read, so the email can still be
        /// built.
        /// </summary>
        static String GetMachineName()
        {
            try
            {
                return Environment.MachineName;
            }
            catch
            {
                return "";
            }
        }

        void ProcessTestMessage()
        {
        }
    }
}
