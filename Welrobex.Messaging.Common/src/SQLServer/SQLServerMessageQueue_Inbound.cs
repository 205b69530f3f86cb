/*
 * Stores inbound messages in a SQL Server queue table, records a copy of each in a journal table,
 * and reads journal rows back as message objects. Enqueue_AndJournalMessage writes to the base
 * queue and then inserts a journal row keyed by the message Id.
 * UpdateInboundJournalledMessageAsProcessed later stamps that row with a processing time. The
 * search and peek methods query the journal table and pass each row through
 * CreateJournalledMessageInboundFromDataReader. Its ref overload is also called by the
 * failed-message queue to fill the fields both kinds of message share. Each operation opens its
 * own connection and disposes it before returning.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Welrobex.Messaging.Common.SQLServer
{
    /// <summary>
    /// Adds journal writes and journal queries to SQLServerMessageQueue; tableNameOfJournal and
    /// NoJournalling are inherited members, not declared here.
    /// </summary>
    public class SQLServerMessageQueue_Inbound : SQLServerMessageQueue, IMessageQueueInbound, IMessageQueueInboundJournalled
    {

        public SQLServerMessageQueue_Inbound(string name, string connectionString, IMessageQueuingSystem thisIMessageQueuingSystem)
            : base(name, connectionString, thisIMessageQueuingSystem)
        {
        }

        /// <summary>
        /// The journal row stores message.Id as a number, so the message must already carry a
        /// numeric Id when JournalInboundMessage runs; it is called only after base.Enqueue has
        /// finished. ReprocessMessage is passed on as the ReprocessWithoutValidation value.
        /// </summary>
        public void Enqueue_AndJournalMessage(IMessage message, string SourceMQBridgeRequestId, string HHMessageId, TimeSpan? JournalExpiryTimespan, string DeviceIdentifier, bool ReprocessMessage)
        {
            base.Enqueue(message);
            if (!NoJournalling)
            {
                JournalInboundMessage(message, SourceMQBridgeRequestId, HHMessageId, JournalExpiryTimespan, DeviceIdentifier, ReprocessMessage);
            }
        }

        /// <summary>
        /// Inserts one journal row and does nothing at all when NoJournalling is true, so callers
        /// need no check of their own.
        /// </summary>
        public void JournalInboundMessage(IMessage message, string SourceMQBridgeRequestId, string HHMessageId, TimeSpan? JournalExpiryTimespan, string DeviceIdentifier, bool ReprocessWithoutValidation)
        {

            if (!NoJournalling)
            {
                using (var cn = new SqlConnection(connectionString))
                {
                    using (var cmd = cn.CreateCommand())
                    {
                        // The extra ReprocessWithoutValidation column is named only for journal
                        // tables whose name contains this substring; the same test at the
                        // parameter step keeps the column list and the parameters in step.
                        if (tableNameOfJournal.Contains("Zalronia_Inbound_Journal"))
                        {
                            cmd.CommandText = string.Format(@"INSERT INTO {0} 
                                                          (Created,Expires,Label,DeviceIdentifier,Id_InTheServerInboundMessageTable,SourceMQBridgeRequestID,Body, ReprocessWithoutValidation) 
                                                           VALUES (@Created,@Expires,@Label,@DeviceIdentifier,@Id_InTheServerInboundMessageTable, @SourceMQBridgeRequestID,@Body, @ReprocessWithoutValidation)", tableNameOfJournal);
                        }
                        else
                        {
                            cmd.CommandText = string.Format(@"INSERT INTO {0} 
                                                          (Created,Expires,Label,DeviceIdentifier,Id_InTheServerInboundMessageTable,SourceMQBridgeRequestID,Body) 
                                                           VALUES (@Created,@Expires,@Label,@DeviceIdentifier,@Id_InTheServerInboundMessageTable, @SourceMQBridgeRequestID,@Body)", tableNameOfJournal);
                        }

                        cmd.Parameters.AddWithValue("@Created", GetValueOrDbNull(message.Created));
                        cmd.Parameters.AddWithValue("@Expires", GetValueOrDbNull(message.Expires));
                        cmd.Parameters.AddWithValue("@Label", GetValueOrDbNull(message.Label));
                        cmd.Parameters.AddWithValue("@DeviceIdentifier", GetValueOrDbNull(DeviceIdentifier));
                        // Convert.ToInt64 throws a FormatException when the Id is not numeric
                        // text, and the insert is never sent.
                        cmd.Parameters.AddWithValue("@Id_InTheServerInboundMessageTable", Convert.ToInt64(message.Id));
                        // Joins the two ids with " | ", so "req-7" and "m-42" give "req-7 | m-42";
                        // a null on either side becomes empty, giving " | m-42".
                        string MQBridgeRequestIdAndHHMessageId = string.Format("{0} | {1}", SourceMQBridgeRequestId, HHMessageId);
                        // Anything past 128 characters is dropped; for a 130-character result, the
                        // last 2 characters are cut from the HHMessageId end.
                        if (MQBridgeRequestIdAndHHMessageId.Length > 128)
                        {
                            MQBridgeRequestIdAndHHMessageId = MQBridgeRequestIdAndHHMessageId.Substring(0, 128);
                        }
                        cmd.Parameters.AddWithValue("@SourceMQBridgeRequestID", MQBridgeRequestIdAndHHMessageId);
                        cmd.Parameters.AddWithValue("@Body", GetValueOrDbNull(message.Body));
                        if (tableNameOfJournal.Contains("Zalronia_Inbound_Journal"))
                        {
                            cmd.Parameters.AddWithValue("@ReprocessWithoutValidation", GetValueOrDbNull(ReprocessWithoutValidation));
                        }

                        // The connection is opened only after the command is fully built and is
                        // held for the single ExecuteNonQuery.
                        cn.Open();                        
                        cmd.ExecuteNonQuery();
                    }
                }
            }

        }

        /// <summary>
        /// Sets Processed on every journal row whose Id_InTheServerInboundMessageTable matches,
        /// which may be none or several; no row count is returned. The id is sent as a string
        /// parameter and is compared on the server. Nothing runs when NoJournalling is true.
        /// </summary>
        public void UpdateInboundJournalledMessageAsProcessed(string Id_InTheServerInboundMessageTable, DateTime Processed)
        {
            if (!NoJournalling)
            {
                using (var cn = new SqlConnection(connectionString))
                {
                    using (var cmd = cn.CreateCommand())
                    {
                        cmd.CommandText = string.Format(@"UPDATE {0} 
                                                      SET 
                                                         Processed = @Processed 
                                                      WHERE Id_InTheServerInboundMessageTable = @Id_InTheServerInboundMessageTable", tableNameOfJournal);

                        cmd.Parameters.AddWithValue("@Processed", Processed);
                        cmd.Parameters.AddWithValue("@Id_InTheServerInboundMessageTable", Id_InTheServerInboundMessageTable);

                        cn.Open();
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the journal-shaped message typed as a plain IMessage.
        /// </summary>
        protected IMessage CreateJournalledMessageFromDataReader(SqlDataReader dr, bool headerOnly)
        {
            IMessage message = null;
            message = CreateJournalledMessageInboundFromDataReader(dr, headerOnly);
            return message;
        }

        /// <summary>
        /// Creates a new JournalledMessageInbound and fills it through the ref overload. Id is
        /// assigned from the row's Id column again afterwards, so the row's Id is the final value
        /// whatever the base reader wrote into it.
        /// </summary>
        public IJournalledMessageInbound CreateJournalledMessageInboundFromDataReader(SqlDataReader dr, bool headerOnly)
        {
            IJournalledMessageInbound message = new JournalledMessageInbound();
            {
                message.Id = dr["Id"].ToString();
            }
            this.CreateJournalledMessageInboundFromDataReader(dr, headerOnly, ref message);
            message.Id = dr["Id"].ToString();
            return message;
        }

        /// <summary>
        /// Fills an existing message: first the shared header fields through
        /// base.CreateMessageFromDataReader, then the journal-specific columns. The later steps
        /// write through message itself, so callers pass a non-null instance; both callers shown
        /// do.
        /// </summary>
        public void CreateJournalledMessageInboundFromDataReader(SqlDataReader dr, bool headerOnly, ref IJournalledMessageInbound message)
        {
            IMessage dummyMessage;
            if (message == null)
                dummyMessage = new JournalledMessageInbound();
            else
                dummyMessage = message;
            // A ref argument must match the parameter type exactly, so the message goes through an
            // IMessage-typed local. It is the same object, so the base reader's writes land on
            // message.
            base.CreateMessageFromDataReader(dr, headerOnly, ref dummyMessage);

            // A DBNull column leaves the property unchanged. An empty or whitespace-only value
            // becomes null, and any other value is trimmed, so "  req-7 | m-42 " becomes "req-7 |
            // m-42".
            if (dr["SourceMQBridgeRequestId"] != DBNull.Value)
            {
                if (string.IsNullOrWhiteSpace(dr["SourceMQBridgeRequestId"].ToString()))
                    message.SourceMQBridgeRequest = null;
                else
                    message.SourceMQBridgeRequest = dr["SourceMQBridgeRequestId"].ToString().Trim();
            }

            if (dr["DeviceIdentifier"] != DBNull.Value)
            {
                message.DeviceIdentifier = dr["DeviceIdentifier"].ToString();
            }

            // The extra columns depend on this instance's MessageQueueType; any type other than
            // the two cases gets only the shared fields.
            switch (MessageQueueType)
            {
                case MessageQueueTypes.InboundJournalled:
                    // Case-insensitive test on tableName, not on the journal table name.
                    // OutcomeDescription is read only for such tables, and
                    // ReprocessWithoutValidation is read only when Name refers to the journal,
                    // with DBNull mapped to null.
                    if (tableName.ToLower().Contains("zalronia"))
                    {
                        if (dr["OutcomeDescription"] != DBNull.Value)
                        {
                            message.OutcomeDescription = dr["OutcomeDescription"].ToString();
                        }
                        if (TheNamePropertyIsForTheJournal)
                        {
                            if (dr["ReprocessWithoutValidation"] != DBNull.Value)
                            {
                                message.ReprocessWithoutValidation = Convert.ToBoolean(dr["ReprocessWithoutValidation"]);
                            }
                            else
                            {
                                message.ReprocessWithoutValidation = null;
                            }
                        }
                    }

                    if (TheNamePropertyIsForTheJournal)
                    {
                        // Names containing "_failed" in any case skip Processed. Otherwise
                        // Processed is rebuilt by parsing the column's string form with
                        // DateTime.Parse.
                        if (!this.Name.ToLower().Contains("_failed"))
                        {
                            if (dr["Processed"] != DBNull.Value)
                            {
                                message.Processed = DateTime.Parse(dr["Processed"].ToString());
                            }
                        }
                        if (dr["Id_InTheServerInboundMessageTable"] != DBNull.Value)
                        {
                            message.Id_InTheServerInboundMessageTable = Convert.ToInt64(dr["Id_InTheServerInboundMessageTable"]);
                        }
                    }
                    break;

                // Failed-queue rows read OutcomeDescription and the queue-row id with no name
                // checks, so these columns must exist in the row.
                case MessageQueueTypes.InboundFailed:
                    if (dr["OutcomeDescription"] != DBNull.Value)
                    {
                        message.OutcomeDescription = dr["OutcomeDescription"].ToString();
                    }

                    if (dr["Id_InTheServerInboundMessageTable"] != DBNull.Value)
                    {
                        message.Id_InTheServerInboundMessageTable = Convert.ToInt64(dr["Id_InTheServerInboundMessageTable"]);
                    }
                    break;
            }
        }

        /// <summary>
        /// Passes an empty device list, which leaves the device clause out of the query.
        /// </summary>
        public List<IMessage> Find_IMessagesInbound(string searchText, string label, DateTime? fromDate, DateTime? toDate, string OrderBy)
        {
            return Find_IMessagesInbound(searchText, label, fromDate, toDate, "", OrderBy);
        }

        /// <summary>
        /// Runs the journal search and unwraps each result to item.IMessage, keeping the query's
        /// row order.
        /// </summary>
        public List<IMessage> Find_IMessagesInbound(string searchText, string label, DateTime? fromDate, DateTime? toDate, string CommaSeparatedDeviceIdentifiers, string OrderBy)
        {
            List<IJournalledMessageInbound> IJournalledMessageInbound_List =  Find_IJournalledMessageInbound_Messages(searchText, label, fromDate, toDate, CommaSeparatedDeviceIdentifiers, OrderBy);
            List<IMessage> IMessage_List = new List<IMessage>();
            foreach (IJournalledMessageInbound item in IJournalledMessageInbound_List)
            {
                IMessage_List.Add(item.IMessage);
            }

            return IMessage_List;
        }

        /// <summary>
        /// Selects every journal column plus a computed Length (LEN of Body). Filters are joined
        /// only with AND, and WHERE is added only when at least one filter is given. The text
        /// filters are parameters wrapped in %, so "abc" matches anywhere in Body or Label.
        /// </summary>
        public virtual List<IJournalledMessageInbound> Find_IJournalledMessageInbound_Messages(string searchText, string label, DateTime? fromDate, DateTime? toDate, string CommaSeparatedDeviceIdentifiers, string OrderBy)
        {
            List<IJournalledMessageInbound> results = new List<IJournalledMessageInbound>();

            using (var cn = new SqlConnection(connectionString))
            {
                using (var cmd = cn.CreateCommand())
                {
                    cmd.CommandText = string.Format("SELECT *, LEN([Body]) AS [Length] FROM {0}", tableNameOfJournal);
                    if (!string.IsNullOrEmpty(searchText) ||
                        !string.IsNullOrEmpty(label) ||
                        !string.IsNullOrEmpty(CommaSeparatedDeviceIdentifiers) ||
                        fromDate != null ||
                        toDate != null)
                    {
                        cmd.CommandText += " WHERE ";
                        // Records whether a clause has already been written, so that " AND " goes
                        // only between clauses and never right after WHERE.
                        bool mustAddAorString = false;
                        if (!string.IsNullOrEmpty(searchText))
                        {
                            cmd.CommandText += "CONVERT(varchar(MAX),[Body]) LIKE @SearchText";
                            cmd.Parameters.AddWithValue("@SearchText", "%" + searchText + "%");
                            mustAddAorString = true;
                        }

                        if (!string.IsNullOrEmpty(label))
                        {
                            if (mustAddAorString)
                            {
                                cmd.CommandText += " AND ";
                            }
                            cmd.CommandText += "[Label] LIKE @SearchLabel";
                            cmd.Parameters.AddWithValue("@SearchLabel", "%" + label + "%");
                            mustAddAorString = true;
                        }

                        if (!string.IsNullOrEmpty(CommaSeparatedDeviceIdentifiers))
                        {
                            if (mustAddAorString)
                            {
                                cmd.CommandText += " AND ";
                            }
                            // With commas, each item is trimmed of spaces and then single quotes,
                            // so "'D1', D2" gives @SearchDevice0 = D1 and @SearchDevice1 = D2 and
                            // "[DeviceIdentifier] in (@SearchDevice0,@SearchDevice1) ". A single
                            // value is used untrimmed.
                            if (CommaSeparatedDeviceIdentifiers.Contains(','))
                            {
                                string[] deviceIdentifiers = CommaSeparatedDeviceIdentifiers.Split(',');
                                List<string> deviceParameterNames = new List<string>();
                                for (int i = 0; i < deviceIdentifiers.Length; i++)
                                {
                                    string parameterName = "@SearchDevice" + i;
                                    deviceParameterNames.Add(parameterName);
                                    cmd.Parameters.AddWithValue(parameterName, deviceIdentifiers[i].Trim().Trim('\''));
                                }
                                cmd.CommandText += string.Format("[DeviceIdentifier] in ({0}) ", string.Join(",", deviceParameterNames));
                            }
                            else
                            {
                                cmd.CommandText += "[DeviceIdentifier] = @SearchDevice ";
                                cmd.Parameters.AddWithValue("@SearchDevice", CommaSeparatedDeviceIdentifiers);
                            }
                            mustAddAorString = true;
                        }

                        if (fromDate != null)
                        {
                            if (mustAddAorString)
                            {
                                cmd.CommandText += " AND ";
                            }
                            // Only the yyyy-MM-dd part is written into the SQL text, so the time
                            // of day is dropped. fromDate includes its whole day, while toDate
                            // becomes midnight at the start of its day and excludes that day
                            // entirely.
                            cmd.CommandText += "[Created] >= '" + fromDate.Value.ToString("yyyy-MM-dd") + "'";
                            mustAddAorString = true;
                        }
                        if (toDate != null)
                        {
                            if (mustAddAorString)
                            {
                                cmd.CommandText += " AND ";
                            }
                            cmd.CommandText += "[Created] < '" + toDate.Value.ToString("yyyy-MM-dd") + "'";
                            mustAddAorString = true;
                        }
                    }
                    // OrderBy is appended directly, with no separator, so it must be empty or
                    // start with a space and carry its own ORDER BY.
                    cmd.CommandText += OrderBy;

                    cn.Open();
                    using (var dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            // headerOnly is false, so each result is fully loaded.
                            IJournalledMessageInbound message = CreateJournalledMessageInboundFromDataReader(dr, false);
                            results.Add(message);
                        }
                    }

                }
            }
            return results;
        }

        /// <summary>
        /// Returns the journal row with the highest journal Id for the given queue-row id, or null
        /// when there is none.
        /// </summary>
        public virtual IJournalledMessageInbound PeekJournalledMessageByOriginalMessageId(string messageId)
        {
            using (var cn = new SqlConnection(connectionString))
            {
                using (var cmd = cn.CreateCommand())
                {
                    /// Note that we are peeking the memorial or journal queue message not the message queue one
                    cmd.CommandText = string.Format("SELECT * FROM {0} WHERE Id_InTheServerInboundMessageTable=@Id_InTheServerInboundMessageTable ORDER BY ID DESC", tableNameOfJournal);
                    cmd.Parameters.AddWithValue("@Id_InTheServerInboundMessageTable", messageId);

                    cn.Open();
                    SqlDataReader dr = cmd.ExecuteReader();
                    if (dr.Read())
                    {
                        return CreateJournalledMessageInboundFromDataReader(dr, false);
                    }
                    else
                    {
                        return null;
                    }


                }
            }
        }

        /// <summary>
        /// Looks up by the journal table's own Id column and returns null when no row matches.
        /// </summary>
        public virtual IJournalledMessageInbound PeekJournalledMessageByJournalId(string JournalId)
        {
            using (var cn = new SqlConnection(connectionString))
            {
                using (var cmd = cn.CreateCommand())
                {
                    /// Note that we are peeking the memorial or journal queue message not the message queue one
                    cmd.CommandText = string.Format("SELECT * FROM {0} WHERE Id=@Id Order BY Id DESC", tableNameOfJournal);
                    cmd.Parameters.AddWithValue("@Id", JournalId);

                    cn.Open();
                    SqlDataReader dr = cmd.ExecuteReader();
                    if (dr.Read())
                    {
                        return CreateJournalledMessageInboundFromDataReader(dr, false);
                    }
                    else
                    {
                        return null;
                    }


                }
            }
        }

    }
}
