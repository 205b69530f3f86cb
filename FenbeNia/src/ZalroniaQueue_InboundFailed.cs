/*
 * Manages the failed-message queue for inbound Zalronia messages, stored in the
 * Zalronia_Inbound_Failed table, where each row points back to a row of the inbound journal. One
 * lazily created instance is shared by the static entry points. These copy a journalled message
 * into the failed table after a validation error scenario or an exception, log the move and raise
 * notifications. The search methods build parameterised SQL that joins each failed row to its
 * journal row, turn reader rows into queue items, and report whether all returned items share one
 * validation error. GetValidationScenario uses that search to render a ticket's failure history as
 * HTML.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Data.SqlClient;
using System.Data.Sql;
using Welrobex.Messaging.Common;
using Welrobex.Messaging.Common.SQLServer;
using log4net;
using FenbeNia.Messaging;
using Zalronia.Core;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;

namespace FenbeNia
{
    public partial class ZalroniaQueue_InboundFailed : SQLServerMessageQueue_InboundFailed
    {
        #region Properties

        /// <summary>
        /// Passed to the base class as the queue name, written into log text, and used as queueName
        /// in the retry link. The SQL below names the table literally rather than through this
        /// constant.
        /// </summary>
        public const string TABLE_NAME = "Zalronia_Inbound_Failed";

        private static ZalroniaQueue_InboundFailed _ZalroniaQueue_InboundFailed;
        /// <summary>
        /// Created on the first call and returned on every later call whatever arguments are
        /// passed, so the first caller's connection string and queuing system fix the instance and
        /// its journal queue.
        /// </summary>
        public static ZalroniaQueue_InboundFailed Get(string connectionString, IMessageQueuingSystem thisIMessageQueuingSystem)
        {
            if (_ZalroniaQueue_InboundFailed == null)
            {
                // The journal queue is obtained from the same connection string and queuing system
                // and handed to the constructor as the queue that holds the failed messages'
                // originals.
                _ZalroniaQueue_InboundFailed =
                    new ZalroniaQueue_InboundFailed(connectionString, thisIMessageQueuingSystem,
                        ZalroniaInboundJournal.Get(connectionString, thisIMessageQueuingSystem));
            }
            return _ZalroniaQueue_InboundFailed;
        }
        #endregion

        /// <summary>
        /// Private, so instances come only from Get. The journal queue goes to the base class
        /// together with the table name.
        /// </summary>
        private ZalroniaQueue_InboundFailed(string connectionString, IMessageQueuingSystem thisIMessageQueuingSystem,
            IMessageQueueInbound theJournalQueueWithfailures)
            : base(TABLE_NAME, connectionString, thisIMessageQueuingSystem, theJournalQueueWithfailures)
        {
        }

        #region Public Queue Processing Methods
        /// <summary>
        /// Acts only when processing reported an error scenario and the message label is neither of
        /// the two MQBM notification labels. Other messages pass through untouched.
        /// </summary>
        public static void ProcessMessageWithFailedValidation_AsRequired(InboundProcessedMessageOut ProcessedResults,
            IMessage message, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore,
            ZalroniaMessageContext mc, IMessageQueue inboundQueue, ILog Logger)
        {
            #region Validation error
            JournalledMessageInbound Journalled_Message = null;
            if (ProcessedResults.HasErrorScenario &&
                (message.Label.CompareTo("MQBM_Client_Notification") != 0 &&
                 message.Label.CompareTo("MQBM_Server_Notification") != 0))
            {
                // than log message in the failed queue
                Journalled_Message = (JournalledMessageInbound)inboundQueue.IMessageQueueInbound.PeekJournalledMessageByOriginalMessageId(message.Id);
                ZalroniaInboundFailed_QItem newFailedMessage;

                if (AddInboundQueueFailedMessageAfterErrorScenario(ProcessedResults, Logger, Journalled_Message, dc, mc, out newFailedMessage))
                {
                    // The deassigned-ticket notification is raised only after an item has actually
                    // been enqueued, and it receives that new item.
                    Notify_HandheldWorkDoneOnDeassignedTicket.AddNotification(ProcessedResults, Logger, Journalled_Message, newFailedMessage, dc, mc);
                }
            }
            #endregion
        }

        /// <summary>
        /// Returns HTML describing a ticket's failures, or an empty string when none are found.
        /// Items are fetched newest first, so the bold lead line is the newest item's
        /// ValidationError.
        /// </summary>
        public static string GetValidationScenario(string TicketNo, int TicketTypeIdAsInt,
            ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            StringBuilder errorText = new StringBuilder();

            bool ImACommonValidationErrorOverAllTickets;
            
            // Get all of them to group client side to get the actual reason.
            List<ZalroniaInboundFailed_QItem> ZalroniaInboundFailed_QItemS =
                Get(mc.MessageQueueDatabaseConnectionString, mc.GetMessageQueueingSystem()).Find_ZalroniaInboundFailed_QItems(null, null, null, TicketNo,
                    TicketTypeIdAsInt.ToString("d"), "", true, null, null, null, null, out ImACommonValidationErrorOverAllTickets, "ORDER BY Id DESC");

            if (ZalroniaInboundFailed_QItemS != null && ZalroniaInboundFailed_QItemS.Count > 0)
            {
                errorText.AppendFormat("<b>{0}</b><br /><br />",
                    WebUtility.HtmlEncode(ZalroniaInboundFailed_QItemS[0].ValidationError));

                // When every item shares the newest item's error, its outcome descriptions are
                // listed under that single heading, one per line.
                if (ImACommonValidationErrorOverAllTickets)
                {
                    // Runs from the oldest item down to index 1, so the newest item contributes
                    // only its heading, not its outcome description.
                    for (int i = ZalroniaInboundFailed_QItemS.Count - 1; i > 0; i--)
                    {
                        ZalroniaInboundFailed_QItem thefailedMessageToDetail = ZalroniaInboundFailed_QItemS[i];

                        if (!string.IsNullOrWhiteSpace(thefailedMessageToDetail.OutcomeDescription))
                        {
                            string OutcomeDescriptionWithoutTruckFirstBit;
                            int OutcomeDescriptionPosofTruck = thefailedMessageToDetail.OutcomeDescription.IndexOf(TicketNo);
                            if (OutcomeDescriptionPosofTruck > 0)
                            {
                                OutcomeDescriptionWithoutTruckFirstBit =
                                    thefailedMessageToDetail.OutcomeDescription.Substring(OutcomeDescriptionPosofTruck + TicketNo.Length);
                            }
                            else
                            {
                                OutcomeDescriptionWithoutTruckFirstBit =
                                    thefailedMessageToDetail.OutcomeDescription;
                            }

                            // HtmlEncode makes characters such as < in stored text display as text
                            // instead of markup. The <br /> puts each description on its own line.
                            errorText.AppendLine(WebUtility.HtmlEncode(thefailedMessageToDetail.OutcomeDescription) +
                                "<br />");
                        }
                    }
                }
                else
                {
                    //print lead error
                    errorText.AppendFormat("<b>{0}</b><br /><br />",
                        WebUtility.HtmlEncode(ZalroniaInboundFailed_QItemS[0].ValidationError));

                    // PreviousError keeps the newest item's error. Each older item whose non-blank
                    // error differs from it gets its own bold heading before its description.
                    // Example: errors newest to oldest A, B, A. The loop prints the oldest item's
                    // description with no new heading, then heading B before the middle item's
                    // description.
                    string PreviousError = ZalroniaInboundFailed_QItemS[0].ValidationError;
                    for (int i = ZalroniaInboundFailed_QItemS.Count - 1; i > 0; i--)
                    {
                        if (!string.IsNullOrWhiteSpace(PreviousError) &&
                            !string.IsNullOrWhiteSpace(ZalroniaInboundFailed_QItemS[i].ValidationError) &&
                            PreviousError.CompareTo(ZalroniaInboundFailed_QItemS[i].ValidationError) != 0)
                        {
                            errorText.AppendFormat("<br /><br /><b>{0}</b><br /><br />",
                                WebUtility.HtmlEncode(ZalroniaInboundFailed_QItemS[i].ValidationError));
                        }

                        ZalroniaInboundFailed_QItem thefailedMessageToDetail = ZalroniaInboundFailed_QItemS[i];

                        if (!string.IsNullOrWhiteSpace(thefailedMessageToDetail.OutcomeDescription))
                        {
                            string OutcomeDescriptionWithoutTruckFirstBit;
                            int OutcomeDescriptionPosofTruck = thefailedMessageToDetail.OutcomeDescription.IndexOf(TicketNo);
                            if (OutcomeDescriptionPosofTruck > 0)
                            {
                                OutcomeDescriptionWithoutTruckFirstBit =
                                    thefailedMessageToDetail.OutcomeDescription.Substring(OutcomeDescriptionPosofTruck + TicketNo.Length);
                            }
                            else
                            {
                                OutcomeDescriptionWithoutTruckFirstBit =
                                    thefailedMessageToDetail.OutcomeDescription;
                            }

                            errorText.AppendLine(string.Format("  {0}",
                                WebUtility.HtmlEncode(thefailedMessageToDetail.OutcomeDescription)
                                ));
                        }
                    }
                }
            }
            return errorText.ToString();
        }

        /// <summary>
        /// Records a message whose processing threw. The description carries the journalled
        /// message's label and the exception message. It is logged with the exception, then stored
        /// as the failed item's ValidationError alongside the exception itself.
        /// </summary>
        public static void AddInboundQueueFailedMessageAfterAnException(Exception Ex, ILog Log,
            LogType? Ws5_logType,string WS5LookupId,
            JournalledMessageInbound JournalledMessage, ZalroniaDataContext dc,
            ZalroniaMessageContext mc)
        {
            string FailDescription = string.Format("Failed to process '{0}' message in Zalronia_Inbound queue. See queue logged exception detail {1}",
                                        JournalledMessage.Label,
                                        Ex.Message);
            Log.Warn(FailDescription, Ex);

            // Uses the shared instance from Get, so the item lands in the same failed table as
            // every other entry point.
            IMessageQueueInboundFailed Failed = ZalroniaQueue_InboundFailed.Get(mc.MessageQueueDatabaseConnectionString,
                                                                                 mc.GetMessageQueueingSystem());

            // The failed item is built from the journalled message, so it is tied to that journal
            // row.
            MessageInboundFailed newMessage = new MessageInboundFailed(JournalledMessage);
            newMessage.ValidationError = FailDescription;
            newMessage.ExceptionAssignment = Ex;

            // The message is enqueued before the alert and the log comment, so both run only after
            // the item exists in the failed queue.
            Failed.Enqueue(newMessage);
            Log.WarnFormat("The message has been moved to {0}", TABLE_NAME);

            // The exception alert is raised only when the EnableInboundHandheldExceptionAlerts
            // service setting is on. The settings are read through dc.
            if (ServiceSettingsHelper.GetSettingsInstance(false,dc).EnableInboundHandheldExceptionAlerts)
            {
                Notify_InboundFailedQItemException.AddNotification(Log, JournalledMessage, newMessage, dc, mc);
            }
            // A log comment is written only when a log type is supplied, keyed by WS5LookupId. Its
            // text is the description followed by the exception message on a new line.
            if (Ws5_logType.HasValue)
            {// we are checking if logging tick the event before saving the log info
                string LogReason = string.Format("{0}\nException reason:{1}",
                    FailDescription, Ex.Message);
                LogHelper.Log(LogAction.Comment, LogReason, null, null, WS5LookupId, Ws5_logType.Value, dc);
            }

        }

        /// <summary>
        /// Returns true only when the journalled message is present and the item was enqueued. On
        /// every other path FailedMessage stays null and a warning records why. The stored
        /// ValidationError is the processing result's ErrorScenario text.
        /// </summary>
        public static bool AddInboundQueueFailedMessageAfterErrorScenario(InboundProcessedMessageOut ProcessedResults, ILog Log,
            IJournalledMessageInbound JournalledMessage, ZalroniaDataContext dc,
            ZalroniaMessageContext mc,
            out ZalroniaInboundFailed_QItem FailedMessage)
        {
            // Set first so the out parameter has a value on every return path.
            FailedMessage = null;
            bool FailedMessageAdded;
            var mQSys = mc.GetMessageQueueingSystem();

            if (JournalledMessage != null)
            {
                //we have a bad ticket
                IMessageQueueInboundFailed Failed = ZalroniaQueue_InboundFailed.Get(mc.MessageQueueDatabaseConnectionString,
                                                                                     mc.GetMessageQueueingSystem());
                if (Failed != null)
                {
                    //save the failed message in failed messages queue along with error details
                    FailedMessage = new ZalroniaInboundFailed_QItem(JournalledMessage);

                    FailedMessage.ValidationError = ProcessedResults.ErrorScenario;

                    // FailedMessage is handed back through the out parameter, so callers such as
                    // the validation handler can pass the enqueued item on to notifications.
                    Failed.Enqueue(FailedMessage);
                    FailedMessageAdded = true;
                    Log.WarnFormat("The message has been moved to {0}", TABLE_NAME);
                }
                else
                {
                    //well would say some serious system error....
                    FailedMessageAdded = false;
                    Log.WarnFormat("The message has not been moved to {0} as the failed queue was not found", TABLE_NAME);
                }
            }
            else
            {
                //well would say some serious system error....
                FailedMessageAdded = false;
                // A missing journal row is not thrown as an error; callers see only the false
                // return.
                Log.WarnFormat("The message has not been moved to {0} as the journalled message was not found", TABLE_NAME);
            }
            return FailedMessageAdded;
        }
        #endregion

        #region Find

        /// <summary>
        /// Same search as Find_ZalroniaInboundFailed_QItems, but returns the IMessage view of each
        /// row.
        /// </summary>
        public List<IMessage> Find_ZalroniaInboundFailed_QItems_AsIMessages(
            long? ThisTicketId, long? OriginalFailedTicketId, long? JournalTicketId, string TicketNumber,
            string TicketTypeId, string label, 
            bool NotAllDetails, DateTime? fromDate, DateTime? toDate, string SearchText, string DeviceIdentifierCSV,
            out bool HasACommonValidationError, string OrderBy = "ORDER BY Id DESC")
        {
            // Starts true and is cleared only when a later row's validation error differs from the
            // first row's. Only the first row read can set the reference error, so if that row has
            // none the flag stays true. Example: errors A, A, B in read order give false; A, A
            // give true; no rows give true.
            HasACommonValidationError = true;
            List<IMessage> MessagesList = new List<IMessage>();
            ZalroniaInboundFailed_QItem resultMessage;
            string PreviousValidationError = null;

            // Each call opens its own connection and disposes the connection, command and reader
            // when reading ends.
            using (SqlConnection con = new SqlConnection(connectionString))
            {
                using (SqlCommand SelectCmd = GetFindCommand(ThisTicketId, OriginalFailedTicketId, JournalTicketId, 
                        TicketNumber, TicketTypeId, label, NotAllDetails, fromDate, toDate, SearchText, 
                        DeviceIdentifierCSV, OrderBy, con))
                {
                    con.Open();
                    using (SqlDataReader dr = SelectCmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            resultMessage = new ZalroniaInboundFailed_QItem();
                            CreateZalroniaInboundFailed_QItemFromDataReader(dr, NotAllDetails, ref resultMessage);
                            if (resultMessage.HasValidationError)
                            {
                                if (MessagesList.Count == 0)
                                {
                                    //fist error
                                    PreviousValidationError = resultMessage.ValidationError;
                                }
                                else if (PreviousValidationError != null && resultMessage.ValidationError != null 
                                    && PreviousValidationError.CompareTo(resultMessage.ValidationError) != 0)
                                {
                                    HasACommonValidationError = false;
                                }
                            }

                            // Rows are added whether or not they carry a validation error, in the
                            // order set by the ORDER BY clause.
                            MessagesList.Add(resultMessage.IMessage);
                        }
                    }
                }
            }
            return MessagesList;
        }


        /// <summary>
        /// Typed form of the IMessage search above: the same SQL from GetFindCommand and the same
        /// common-error rule, but it returns the ZalroniaInboundFailed_QItem objects themselves.
        /// </summary>
        public List<ZalroniaInboundFailed_QItem> Find_ZalroniaInboundFailed_QItems(
            long? ThisTicketId, long? OriginalFailedTicketId, long? JournalTicketId, string TicketNumber,
            string TicketTypeId, string label, 
            bool NotAllDetails, DateTime? fromDate, DateTime? toDate, string SearchText, string DeviceIdentifierCSV,
            out bool HasACommonValidationError, string OrderBy = "ORDER BY Id DESC")
        {
            HasACommonValidationError = true;
            List<ZalroniaInboundFailed_QItem> MessagesList = new List<ZalroniaInboundFailed_QItem>();
            ZalroniaInboundFailed_QItem resultMessage;

            string PreviousValidationError = null;

            using (SqlConnection con = new SqlConnection(connectionString))
            {
                using (SqlCommand SelectCmd = GetFindCommand(ThisTicketId, OriginalFailedTicketId, JournalTicketId, 
                        TicketNumber, TicketTypeId, label, NotAllDetails, fromDate, toDate, SearchText, 
                        DeviceIdentifierCSV, OrderBy, con))
                {
                    con.Open();
                    using (SqlDataReader dr = SelectCmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            resultMessage = new ZalroniaInboundFailed_QItem();
                            CreateZalroniaInboundFailed_QItemFromDataReader(dr, NotAllDetails, ref resultMessage);
                            if (resultMessage.HasValidationError)
                            {
                                if (MessagesList.Count == 0)
                                {
                                    //fist error
                                    PreviousValidationError = resultMessage.ValidationError;
                                }
                                else if (PreviousValidationError != null && resultMessage.ValidationError != null 
                                    && PreviousValidationError.CompareTo(resultMessage.ValidationError) != 0)
                                {
                                    HasACommonValidationError = false;
                                }
                            }

                            MessagesList.Add(resultMessage);
                        }
                    }
                }
            }
            return MessagesList;
        }

        /// <summary>
        /// Builds the joined SELECT with one parameterised condition per supplied filter, joined by
        /// AND in a fixed order. The inner join returns only journal rows that have a failed row.
        /// The body's length is selected, but not the body itself.
        /// </summary>
        private SqlCommand GetFindCommand(long? Id, long? OriginalFailedTicketId, long? JournalTicketId, 
                string TicketNumber, string TicketTypeId,
                string label, bool NotAllDetails, 
                DateTime? fromDate, DateTime? toDate, 
                string SearchText, string DeviceIdentifierCSV,
                string OrderBy, SqlConnection con)
        {
            
            SqlCommand SelectCmd = con.CreateCommand();
            SelectCmd.CommandText = @"SELECT wij.Id, 
                                           wij.[Created], 
                                           wif.[created] as wif_Created,
                                           wij.[Expires], 
                                           wij.[Label], 
                                           wij.[Id_InTheServerInboundMessageTable], 
                                           wij.[SourceMQBridgeRequestId], 
                                           wij.[Processed], 
                                           wij.[DeviceIdentifier], 
                                           wij.[VehicleScheduleId], 
                                           wij.[VehicleRegistration], 
                                           wij.[VehicleId], 
                                           wij.[DriverName], 
                                           wij.[LoggedIn], 
                                           wij.[AdditionalData], 
                                           wij.[TicketNumber], 
                                           wij.[TicketId], 
                                           wij.[TicketTypeId], 
                                           wij.[CurrentLoggedInTypeId], 
                                           wij.[OutcomeDescription],
                                           wij.[ReprocessWithoutValidation],
                                           wif.Id as wifId,
                                           wif.ValidationError as ValidationError,
                                           wif.ExceptionDetail as ExceptionDetail,
                                           wif.ExceptionMessage as ExceptionMessage,
                                           wif.Id_InTheServerInboundJournalMessageTable as Id_InTheServerInboundJournalMessageTable,
                                           LEN(wij.[Body]) AS [Length]                                           
                                    FROM Zalronia_Inbound_Journal wij
                                    INNER JOIN Zalronia_Inbound_Failed wif
                                          ON wif.Id_InTheServerInboundJournalMessageTable = wij.Id ";

            SelectCmd.CommandText += " WHERE ";

            // Tracks whether the next condition needs a leading AND.
            bool FilterAlreadyAdded = false;
            // A null or empty ticket number adds no filter. A whitespace-only value is still used
            // as a filter.
            if (!string.IsNullOrEmpty(TicketNumber))
            {
                SelectCmd.CommandText += " wij.TicketNumber = @TicketNumber ";
                SelectCmd.Parameters.AddWithValue("@TicketNumber", TicketNumber);
                FilterAlreadyAdded = true;
            }

            // Id matches the failed table's own row Id, not the journal Id.
            if (Id.HasValue)
            {
                if (FilterAlreadyAdded)
                {
                    SelectCmd.CommandText += " AND ";
                }
                SelectCmd.CommandText += " wif.Id = @Id ";
                SelectCmd.Parameters.AddWithValue("@Id", Id);
                FilterAlreadyAdded = true;
            }

            if (OriginalFailedTicketId.HasValue)
            {
                if (FilterAlreadyAdded)
                {
                    SelectCmd.CommandText += " AND ";
                }
                // Matches the journal column that holds the message's Id in the server inbound
                // message table.
                SelectCmd.CommandText += " wij.Id_InTheServerInboundMessageTable = @OriginalFailedTicketId ";
                SelectCmd.Parameters.AddWithValue("@OriginalFailedTicketId", OriginalFailedTicketId);
                FilterAlreadyAdded = true;
            }

            if (JournalTicketId.HasValue)
            {
                if (FilterAlreadyAdded)
                {
                    SelectCmd.CommandText += " AND ";
                }
                // Matches the failed row's link to its journal row, which is the same value as
                // wij.Id through the join.
                SelectCmd.CommandText += " wif.Id_InTheServerInboundJournalMessageTable = @JournalTicketId ";
                SelectCmd.Parameters.AddWithValue("@JournalTicketId", JournalTicketId);
                FilterAlreadyAdded = true;
            }

            if (!string.IsNullOrWhiteSpace(TicketTypeId))
            {
                if (FilterAlreadyAdded)
                {
                    SelectCmd.CommandText += " AND ";
                }
                SelectCmd.CommandText += " wij.TicketTypeId = @TicketTypeId ";
                SelectCmd.Parameters.AddWithValue("@TicketTypeId", TicketTypeId);
                FilterAlreadyAdded = true;
            }

            if (!string.IsNullOrEmpty(SearchText))
            {
                if (FilterAlreadyAdded)
                {
                    SelectCmd.CommandText += " AND ";
                }
                // The body is converted to varchar(MAX) and matched anywhere by wrapping the text
                // in %. A % or _ inside SearchText still acts as a LIKE wildcard.
                SelectCmd.CommandText += " (CONVERT(varchar(MAX), wij.[Body]) LIKE (@SearchText)) ";
                SelectCmd.Parameters.AddWithValue("@SearchText", "%" + SearchText + "%");
                FilterAlreadyAdded = true;
            }

            if (!string.IsNullOrEmpty(label))
            {
                if (FilterAlreadyAdded)
                {
                    SelectCmd.CommandText += " AND ";
                }
                // The label is also a substring match, not an equality test.
                SelectCmd.CommandText += "wij.[Label] LIKE (@SearchLabel) ";
                SelectCmd.Parameters.AddWithValue("@SearchLabel", "%" + label + "%");
                FilterAlreadyAdded = true;
            }

            if (!string.IsNullOrWhiteSpace(DeviceIdentifierCSV))
            {
                if (FilterAlreadyAdded)
                {
                    SelectCmd.CommandText += " AND ";
                }
                // Each comma-separated entry gets its own parameter after trimming spaces and then
                // single quotes. Example: "'A1', B2" yields @DeviceIdentifier0 = A1 and
                // @DeviceIdentifier1 = B2, giving IN ( @DeviceIdentifier0, @DeviceIdentifier1 ).
                // An empty entry, such as one left by a trailing comma, becomes an empty-string
                // value.
                string[] DeviceIdentifiers = DeviceIdentifierCSV.Split(',');
                List<string> DeviceIdentifierParams = new List<string>();
                for (int i = 0; i < DeviceIdentifiers.Length; i++)
                {
                    string ParamName = "@DeviceIdentifier" + i;
                    DeviceIdentifierParams.Add(ParamName);
                    SelectCmd.Parameters.AddWithValue(ParamName, DeviceIdentifiers[i].Trim().Trim('\''));
                }
                SelectCmd.CommandText += "wij.[DeviceIdentifier] IN ( " + string.Join(", ", DeviceIdentifierParams.ToArray()) + " ) ";
                FilterAlreadyAdded = true;
            }

            if (fromDate != null)
            {
                if (FilterAlreadyAdded)
                {
                    SelectCmd.CommandText += " AND ";
                }
                SelectCmd.CommandText += "wij.[Created] >= @FromDate ";
                // Both bounds are cut to midnight. fromDate includes its whole day, while toDate
                // excludes its whole day because rows must fall before the midnight that starts
                // it. Example: a toDate at 15:30 keeps only rows created before 00:00 of that same
                // day.
                SelectCmd.Parameters.AddWithValue("@FromDate", fromDate.Value.Date);
                FilterAlreadyAdded = true;
            }

            if (toDate != null)
            {
                if (FilterAlreadyAdded)
                {
                    SelectCmd.CommandText += " AND ";
                }
                SelectCmd.CommandText += "wij.[Created] < @ToDate ";
                SelectCmd.Parameters.AddWithValue("@ToDate", toDate.Value.Date);
                FilterAlreadyAdded = true;
            }

            // OrderBy is appended as raw text and must carry its own ORDER BY keyword, as the
            // default value does.
            SelectCmd.CommandText += OrderBy;
            return SelectCmd;

        }

        /// <summary>
        /// Fills the shared failed-message fields through the IJournalledMessageInboundFailed view
        /// of the item, then sets Id to wifId, the failed table's row Id. Metadata is rebuilt from
        /// the same row and always assigned back to the item.
        /// </summary>
        public void CreateZalroniaInboundFailed_QItemFromDataReader(SqlDataReader dr, bool NotAllDetails, ref ZalroniaInboundFailed_QItem Message)
        {

            IJournalledMessageInboundFailed ThisAsAFailedMessage = Message;
            CreateMessageInboundFailedFromDataReader(dr, NotAllDetails, ref ThisAsAFailedMessage);
            Message.Id = dr["wifId"].ToString();
            //adding meta data info
            MetaData_MessageProperty Metadata = Message.MetaData;
            MetaData_MessageProperty_Helper.Populate_MessageQueueInboundMetaData_FromDataReader(dr, NotAllDetails, ref Metadata);
            Message.MetaData = Metadata;
        }

        /// <summary>
        /// Returns the first matching row, read with full details and including Body. With no match
        /// it returns a fresh empty item, never null.
        /// </summary>
        public ZalroniaInboundFailed_QItem GetZalroniaInboundFailed_QItemBy_SomeId(long? Id, long? OriginalFailedTicketId,
            long? JournalTicketId)
        {
            ZalroniaInboundFailed_QItem resultMessage = new ZalroniaInboundFailed_QItem();
            using (SqlConnection con = new SqlConnection(connectionString))
            {
                using (SqlCommand SelectCmd = con.CreateCommand())
                {
                    SelectCmd.CommandText = @"SELECT wij.Id, 
                                           wij.[Created], 
                                           wij.[Expires], 
                                           wij.[Label], 
                                           wij.[Id_InTheServerInboundMessageTable], 
                                           wij.[SourceMQBridgeRequestId], 
                                           wij.[Processed], 
                                           wij.[DeviceIdentifier], 
                                           wij.[VehicleScheduleId], 
                                           wij.[VehicleRegistration], 
                                           wij.[VehicleId], 
                                           wij.[DriverName], 
                                           wij.[LoggedIn], 
                                           wij.[AdditionalData], 
                                           wij.[TicketNumber], 
                                           wij.[TicketId], 
                                           wij.[TicketTypeId], 
                                           wij.[CurrentLoggedInTypeId], 
                                           wij.[OutcomeDescription],
                                           wij.[ReprocessWithoutValidation],
                                           wif.Id as wifId,
                                           wif.ValidationError as ValidationError,
                                           wif.ExceptionDetail as ExceptionDetail,
                                           wif.ExceptionMessage as ExceptionMessage,
                                           wif.Id_InTheServerInboundJournalMessageTable as Id_InTheServerInboundJournalMessageTable,
                                           LEN(wij.[Body]) AS [Length], 
                                           wij.[Body]
                                    FROM Zalronia_Inbound_Journal wij
                                    INNER JOIN Zalronia_Inbound_Failed wif
                                          ON wif.Id_InTheServerInboundJournalMessageTable = wij.Id ";

                    SelectCmd.CommandText += " WHERE ";

                    // The first filter present starts the condition, and each later one is
                    // prefixed with AND.
                    bool FilterAlreadyAdded = false;

                    if (Id.HasValue)
                    {
                        SelectCmd.CommandText += " wif.Id = @Id ";
                        SelectCmd.Parameters.AddWithValue("@Id", Id);
                        FilterAlreadyAdded = true;
                    }

                    if (OriginalFailedTicketId.HasValue)
                    {
                        if (FilterAlreadyAdded)
                        {
                            SelectCmd.CommandText += " AND ";
                        }
                        SelectCmd.CommandText += " Id_InTheServerInboundMessageTable = @OriginalFailedTicketId ";
                        SelectCmd.Parameters.AddWithValue("@OriginalFailedTicketId", OriginalFailedTicketId);
                        FilterAlreadyAdded = true;
                    }

                    if (JournalTicketId.HasValue)
                    {
                        if (FilterAlreadyAdded)
                        {
                            SelectCmd.CommandText += " AND ";
                        }
                        SelectCmd.CommandText += " Id_InTheServerInboundJournalMessageTable = @JournalTicketId ";
                        SelectCmd.Parameters.AddWithValue("@JournalTicketId", JournalTicketId);
                        FilterAlreadyAdded = true;
                    }

                    con.Open();
                    using (SqlDataReader dr = SelectCmd.ExecuteReader())
                    {
                        // Only the first row is read, so if several rows match, the rest are
                        // ignored.
                        if (dr.Read())
                        {
                            resultMessage = new ZalroniaInboundFailed_QItem();
                            // Reads through CreateJournalledMessageInboundFromDataReader, so
                            // metadata is set on the new item only if it has none.
                            CreateJournalledMessageInboundFromDataReader(dr, false, ref resultMessage);
                        }
                    }
                    return resultMessage;
                }
            }
        }

        /// <summary>
        /// Unlike CreateZalroniaInboundFailed_QItemFromDataReader, this fills through
        /// thisAS_IJournalledMessageInboundFailed and sets metadata only when the item has none
        /// yet. Metadata already present is kept.
        /// </summary>
        public void CreateJournalledMessageInboundFromDataReader(SqlDataReader dr, bool NotAllDetails, ref ZalroniaInboundFailed_QItem Message)
        {

            // Filling goes through the item's thisAS_IJournalledMessageInboundFailed property
            // rather than a direct interface cast of the item.
            IJournalledMessageInboundFailed ThisAsAFailedMessage = Message.thisAS_IJournalledMessageInboundFailed;
            CreateMessageInboundFailedFromDataReader(dr, NotAllDetails, ref ThisAsAFailedMessage);
            // As in the other reader method, Id becomes the failed row's wifId.
            Message.Id = dr["wifId"].ToString();
            //adding meta data info
            MetaData_MessageProperty Metadata = Message.MetaData;
            MetaData_MessageProperty_Helper.Populate_MessageQueueInboundMetaData_FromDataReader(dr, NotAllDetails, ref Metadata);
            if (Message.MetaData == null)
            {
                Message.MetaData = Metadata;
            }
        }

        /// <summary>
        /// Lists every journal row for one ticket number and type, newest first, mixing failed and
        /// processed messages. A row with a matching failed row becomes a failed item. A row
        /// without one, where the left join leaves wifId null, is built as a journal item by the
        /// supplied journal queue's reader method. Both kinds are read with NotAllDetails true.
        /// </summary>
        public List<IMessage> Find_ZalroniaInboundFailedandProcessedItemsForTicket(string TicketNumber, string TicketTypeId, string MessageLabel,
                                                                ZalroniaInboundJournal inboundJournal)
        {

            List<IMessage> MessagesList = new List<IMessage>();
            ZalroniaInboundFailed_QItem resultMessage;
            ZalroniaInboundJournal_QItem resultingJournalledMessage;
            using (SqlConnection con = new SqlConnection(connectionString))
            {
                using (SqlCommand SelectCmd = GetFindCommand_ZalroniaInboundFailedandProcessedItemsForTicket(
                        TicketNumber, TicketTypeId, MessageLabel, con))
                {
                    con.Open();
                    using (SqlDataReader dr = SelectCmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            // The left join leaves wifId as DBNull for journal rows that never
                            // failed. This test chooses which reader builds the row.
                            if (dr["wifId"] != DBNull.Value)
                            {
                                resultMessage = new ZalroniaInboundFailed_QItem();
                                CreateZalroniaInboundFailed_QItemFromDataReader(dr, true, ref resultMessage);
                                MessagesList.Add(resultMessage.IMessage);
                            }
                            else
                            {
                                resultingJournalledMessage = new ZalroniaInboundJournal_QItem();

                                inboundJournal.CreateJournalledMessageInboundFromDataReader(dr, true, ref resultingJournalledMessage);
                                MessagesList.Add(resultingJournalledMessage.IMessage);
                            }
                        }
                    }
                }
            }
            return MessagesList;
        }

        /// <summary>
        /// Builds the query for the ticket listing. The LEFT JOIN keeps journal rows with no
        /// failure. LABEL_MARKER is a placeholder that is either removed or replaced by an exact
        /// label condition.
        /// </summary>
        private SqlCommand GetFindCommand_ZalroniaInboundFailedandProcessedItemsForTicket(string TicketNumber,
            string TicketTypeId, string MessageLabel,
            SqlConnection con)
        {

            SqlCommand SelectCmd = con.CreateCommand();

            string LABEL_MARKER = "@@@[@Label]@@@";
            string queryAsAString = @"SELECT wij.Id, 
                                           wij.[Created], 
                                           wif.[created] as wif_Created,
                                           wij.[Expires], 
                                           wij.[Label], 
                                           wij.[Id_InTheServerInboundMessageTable], 
                                           wij.[SourceMQBridgeRequestId], 
                                           wij.[Processed], 
                                           wij.[DeviceIdentifier], 
                                           wij.[VehicleScheduleId], 
                                           wij.[VehicleRegistration], 
                                           wij.[VehicleId], 
                                           wij.[DriverName], 
                                           wij.[LoggedIn], 
                                           wij.[AdditionalData], 
                                           wij.[TicketNumber], 
                                           wij.[TicketId], 
                                           wij.[TicketTypeId], 
                                           wij.[CurrentLoggedInTypeId], 
                                           wij.[OutcomeDescription],
                                           wij.[ReprocessWithoutValidation],
                                           wif.Id as wifId,
                                           wif.ValidationError as ValidationError,
                                           wif.ExceptionDetail as ExceptionDetail,
                                           wif.ExceptionMessage as ExceptionMessage,
                                           wif.Id_InTheServerInboundJournalMessageTable as Id_InTheServerInboundJournalMessageTable,
                                           LEN(wij.[Body]) AS [Length]                                           
                                    FROM Zalronia_Inbound_Journal wij
                                    LEFT JOIN Zalronia_Inbound_Failed wif
                                          ON wif.Id_InTheServerInboundJournalMessageTable = wij.Id 
                                    WHERE wij.[TicketNumber] = @TicketNumber and  
                                          wij.[TicketTypeId] = @TicketTypeId " +
                                       LABEL_MARKER + @"ORDER BY wij.Id DESC";


            // The trailing space after @TicketTypeId and the spaces in the replacement keep the
            // SQL tokens apart in both cases, so @TicketTypeId never runs into AND or ORDER BY.
            if (string.IsNullOrEmpty(MessageLabel))
            {
                SelectCmd.CommandText = queryAsAString.Replace(LABEL_MARKER, "");
            }
            else
            {
                // Unlike the label filter in GetFindCommand, this condition is an exact match on
                // the label.
                SelectCmd.CommandText = string.Format(queryAsAString.Replace(LABEL_MARKER, " AND wij.[Label] = @Label ")
                    , "");
            }

            int TicketTypeIdAsInt = ParseHelper.TryParseInt32(TicketTypeId, -1);
            // The ticket number and the type are both compared with the columns as the given
            // strings.
            SelectCmd.Parameters.AddWithValue("@TicketNumber", TicketNumber);
            SelectCmd.Parameters.AddWithValue("@TicketTypeId", TicketTypeId);

            if (!string.IsNullOrEmpty(MessageLabel))
            {
                // @Label is added only when the condition that uses it was inserted, so the
                // parameters always match the text.
                SelectCmd.Parameters.AddWithValue("@Label", MessageLabel);
            }
            return SelectCmd;
        }
        #endregion Search
    }
}
