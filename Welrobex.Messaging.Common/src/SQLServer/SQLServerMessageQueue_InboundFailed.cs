/*
 * Stores inbound messages that failed in a table of their own and reads them back. A row written
 * by Enqueue refers to both the queue row and the journal row and holds the validation and
 * exception text. Reading uses the journal queue's ref row mapper for the shared fields and then
 * adds the failure-only columns. Searches build the same filtered SELECT as the journal search,
 * but against this queue's tableName. The Dequeue methods delete rows by the journal-row id they
 * refer to, so a failure is cleared by naming the journal entry it came from.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Welrobex.Messaging.Common.SQLServer
{

    public class SQLServerMessageQueue_InboundFailed : SQLServerMessageQueue, IMessageQueueInboundFailed
    {

        /// <summary>
        /// The journal queue whose row mapper fills the shared fields. The constructor casts to
        /// SQLServerMessageQueue_Inbound, so an IMessageQueueInbound of another type throws
        /// InvalidCastException there.
        /// </summary>
        private SQLServerMessageQueue_Inbound _JournalQueueWithfailures;
        public SQLServerMessageQueue_InboundFailed(string name, string connectionString, IMessageQueuingSystem thisIMessageQueuingSystem, IMessageQueueInbound theJournalQueueWithfailures)
            : base(name, connectionString, thisIMessageQueuingSystem)
        {
            // Sets the inherited MessageQueueType. Row mapping uses the journal queue's own type,
            // not this one, because the mapper runs on _JournalQueueWithfailures.
            base.MessageQueueType = MessageQueueTypes.InboundFailed;
            _JournalQueueWithfailures = (SQLServerMessageQueue_Inbound)theJournalQueueWithfailures;
        }

        /// <summary>
        /// Always reports true, and the setter discards values, so this queue never reports
        /// journalling for code typed as this class.
        /// </summary>
        public bool NoJournalling
        {
            get
            {
                return true;
            }
            private set { }
        }

        public MessageQueueTypes MessageQueueType
        {
            get
            {
                return MessageQueueTypes.InboundFailed;
            }
            private set { }
        }


        /// <summary>
        /// Maps each row into a new MessageInboundFailed and returns it typed as IMessage, in query
        /// order.
        /// </summary>
        public List<IMessage> Find_IMessagesInboundFailed(string searchText, string label, DateTime? fromDate, DateTime? toDate, string CommaSeparatedDeviceIdentifiers, string OrderBy)
        {
            List<IMessage> results = new List<IMessage>();

            using (var cn = new SqlConnection(connectionString))
            {
                using (var cmd = cn.CreateCommand())
                {
                    SetupFindSqlCommand(cmd, searchText, label, fromDate, toDate, CommaSeparatedDeviceIdentifiers, OrderBy);

                    cn.Open();
                    using (var dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            IJournalledMessageInboundFailed message = new MessageInboundFailed();
                            CreateMessageInboundFailedFromDataReader(dr, false, ref message);
                            results.Add((IMessage)message);
                        }
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Same query and mapping as Find_IMessagesInboundFailed, but keeps the results typed as
        /// IJournalledMessageInboundFailed.
        /// </summary>
        public List<IJournalledMessageInboundFailed> Find_InboundFailedMessages(string searchText, string label, DateTime? fromDate, DateTime? toDate, string CommaSeparatedDeviceIdentifiers, string OrderBy, bool GetExceptionDetail)
        {
            List<IJournalledMessageInboundFailed> results = new List<IJournalledMessageInboundFailed>();

            using (var cn = new SqlConnection(connectionString))
            {
                using (var cmd = cn.CreateCommand())
                {
                    SetupFindSqlCommand(cmd, searchText, label, fromDate, toDate, CommaSeparatedDeviceIdentifiers, OrderBy);

                    cn.Open();
                    using (var dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            IJournalledMessageInboundFailed message = new MessageInboundFailed();
                            CreateMessageInboundFailedFromDataReader(dr, false, ref message);
                            results.Add(message);
                        }
                    }
                }
            }

            return results;
        }

        private void SetupFindSqlCommand(SqlCommand cmd, string searchText, string label, DateTime? fromDate, DateTime? toDate, string CommaSeparatedDeviceIdentifiers, string OrderBy)
        {
            cmd.CommandText = string.Format("SELECT *, LEN([Body]) AS [Length] FROM {0}", tableName);
            if (!string.IsNullOrEmpty(searchText) ||
                !string.IsNullOrEmpty(label) ||
                !string.IsNullOrEmpty(CommaSeparatedDeviceIdentifiers) ||
                fromDate != null ||
                toDate != null)
            {
                cmd.CommandText += " WHERE ";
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
                    // Each listed identifier gets its own numbered parameter after spaces and
                    // single quotes are trimmed; a value without commas is bound as is.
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
                    // Dates keep only yyyy-MM-dd: fromDate includes its day, and toDate excludes
                    // its own day.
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
            // OrderBy needs its own leading space, because nothing separates it from the last
            // clause.
            cmd.CommandText += OrderBy;          
        }

        /// <summary>
        /// Sends MessageInboundFailed instances to the failure insert and everything else to the
        /// base queue. The interface cast picks the other overload explicitly rather than calling
        /// this method again.
        /// </summary>
        public override void Enqueue(IMessage message)
        {
            var failedMessage = message as MessageInboundFailed;
            if (failedMessage != null)
            {
                Enqueue((IJournalledMessageInboundFailed)failedMessage);
            }
            else
            {
                base.Enqueue(message);
            }

        }

        /// <summary>
        /// Inserts the failure row and returns SCOPE_IDENTITY in the same batch. Null fields go
        /// through GetValueOrDbNull, while empty or whitespace exception text is stored as an empty
        /// string.
        /// </summary>
        public void Enqueue(IJournalledMessageInboundFailed failedMessage)
        {
            using (var cn = new SqlConnection(connectionString))
            {
                using (var cmd = cn.CreateCommand())
                {
                    cmd.CommandText = string.Format(@"INSERT INTO {0} 
                                                  (Created,
                                                   Expires,
                                                   Label,
                                                   Id_InTheServerInboundMessageTable, 
                                                   Id_InTheServerInboundJournalMessageTable, 
                                                   SourceMQBridgeRequestId,
                                                   Body,
                                                   DeviceIdentifier,
                                                   ValidationError,
                                                   ExceptionMessage,
                                                   ExceptionDetail) 
                                                  VALUES (
                                                    @Created,
                                                    @Expires,
                                                    @Label,
                                                    @Id_InTheServerInboundMessageTable, 
                                                    @Id_InTheServerInboundJournalMessageTable, 
                                                    @SourceMQBridgeRequestId,
                                                    @Body,
                                                    @DeviceIdentifier,
                                                    @ValidationError,
                                                    @ExceptionMessage,
                                                    @ExceptionDetail) 
                                                  SELECT SCOPE_IDENTITY();", tableName);

                    cmd.Parameters.AddWithValue("@Created", GetValueOrDbNull(failedMessage.Created));
                    cmd.Parameters.AddWithValue("@Expires", GetValueOrDbNull(failedMessage.Expires));
                    cmd.Parameters.AddWithValue("@Label", GetValueOrDbNull(failedMessage.Label));
                    cmd.Parameters.AddWithValue("@Id_InTheServerInboundMessageTable", GetValueOrDbNull(failedMessage.Id_InTheServerInboundMessageTable));
                    cmd.Parameters.AddWithValue("@Id_InTheServerInboundJournalMessageTable", GetValueOrDbNull(failedMessage.Id_InTheServerInboundJournalMessageTable));
                    cmd.Parameters.AddWithValue("@SourceMQBridgeRequestId", GetValueOrDbNull(failedMessage.SourceMQBridgeRequest));
                    cmd.Parameters.AddWithValue("@Body", GetValueOrDbNull(failedMessage.Body));
                    cmd.Parameters.AddWithValue("@DeviceIdentifier", GetValueOrDbNull(failedMessage.DeviceIdentifier));
                    cmd.Parameters.AddWithValue("@ValidationError", GetValueOrDbNull(failedMessage.ValidationError));
                    if (string.IsNullOrWhiteSpace(failedMessage.ExceptionDetail))
                        cmd.Parameters.AddWithValue("@ExceptionDetail", "");
                    else
                        cmd.Parameters.AddWithValue("@ExceptionDetail", GetValueOrDbNull(failedMessage.ExceptionDetail));

                    if (string.IsNullOrWhiteSpace(failedMessage.ExceptionMessage))
                        cmd.Parameters.AddWithValue("@ExceptionMessage", "");
                    else
                        cmd.Parameters.AddWithValue("@ExceptionMessage", GetValueOrDbNull(failedMessage.ExceptionMessage));

                    cn.Open();
                    // The new row's identity, for example 15, is written back as the message Id
                    // "15", so the caller's object refers to the stored row.
                    failedMessage.IMessage.Id = cmd.ExecuteScalar().ToString();
                }
            }
        }

        /// <summary>
        /// Despite its name, this looks up by this table's own Id column. It returns null when no
        /// row matches, and NotAllDetails is passed on as headerOnly.
        /// </summary>
        public IJournalledMessageInboundFailed PeekFailedMessageByOriginalMessageId(string messageId, bool NotAllDetails)
        {
            IJournalledMessageInboundFailed FailedMessage = new MessageInboundFailed();

            using (var cn = new SqlConnection(connectionString))
            {
                using (var cmd = cn.CreateCommand())
                {
                    cmd.CommandText = string.Format("SELECT * FROM {0} WHERE Id=@Id", tableName);
                    cmd.Parameters.AddWithValue("@Id", messageId);

                    cn.Open();
                    SqlDataReader dr = cmd.ExecuteReader();
                    if (dr.Read())
                    {
                        CreateMessageInboundFailedFromDataReader(dr, NotAllDetails, ref FailedMessage);
                    }
                    else
                    {
                        FailedMessage = null;
                    }

                    return FailedMessage;
                }
            }
        }

        /// <summary>
        /// A ref argument needs an exact type, so the message goes through an
        /// IJournalledMessageInbound local. It is the same object, so the shared fields land on
        /// FailedMessage before the failure columns are added. Processed is always cleared to null.
        /// </summary>
        protected void CreateMessageInboundFailedFromDataReader(SqlDataReader dr, bool NotAllDetails, ref IJournalledMessageInboundFailed FailedMessage)
        {
            IJournalledMessageInbound dummyMessage = FailedMessage;
            _JournalQueueWithfailures.CreateJournalledMessageInboundFromDataReader(dr, NotAllDetails, ref dummyMessage);

            if (dr["Id_InTheServerInboundJournalMessageTable"] != DBNull.Value)
            {
                FailedMessage.Id_InTheServerInboundJournalMessageTable = Convert.ToString(dr["Id_InTheServerInboundJournalMessageTable"]);
            }

            if (dr["ValidationError"] != DBNull.Value)
            {
                FailedMessage.ValidationError = Convert.ToString(dr["ValidationError"]);
            }
            FailedMessage.Processed = null;

            if (dr["ExceptionDetail"] != DBNull.Value)
            {
                FailedMessage.ExceptionDetail = Convert.ToString(dr["ExceptionDetail"]);
            }
            if (dr["ExceptionMessage"] != DBNull.Value)
            {
                FailedMessage.ExceptionMessage = Convert.ToString(dr["ExceptionMessage"]);
            }
        }


        /// <summary>
        /// Joins the numbers into the SQL text, so {3, 8} gives "IN (3, 8)", and returns the number
        /// of rows deleted. An empty array produces "IN ()", which SQL Server rejects.
        /// </summary>
        public int DequeueForArrayOfJournalledMessageQueueIDs(Int64[] JournalledMessageQueueIDs)
        {
            using (var cn = new SqlConnection(connectionString))
            {
                using (var cmd = cn.CreateCommand())
                {
                    cmd.CommandText = string.Format("DELETE FROM {0} WHERE Id_InTheServerInboundJournalMessageTable IN ({1})", tableName, string.Join(", ", JournalledMessageQueueIDs));

                    cn.Open();
                    return cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// long.Parse throws before any connection opens when the id is null or not numeric. The
        /// method returns the number of rows deleted, which is 0 when none match.
        /// </summary>
        public int DequeueForJournalledMessageQueueID(string JournalledMessageQueueID)
        {
            using (var cn = new SqlConnection(connectionString))
            {
                using (var cmd = cn.CreateCommand())
                {
                    cmd.CommandText = string.Format("DELETE FROM {0} WHERE Id_InTheServerInboundJournalMessageTable=@Id_InTheServerInboundJournalMessageTable", tableName);
                    cmd.Parameters.AddWithValue("@Id_InTheServerInboundJournalMessageTable", long.Parse(JournalledMessageQueueID));

                    cn.Open();
                    return cmd.ExecuteNonQuery();
                }
            }

        }
    }
}
