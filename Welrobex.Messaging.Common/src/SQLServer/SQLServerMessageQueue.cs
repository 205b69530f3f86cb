/*
 * Stores a message queue in a SQL Server table, one row per message, with an identity Id that
 * serves as both the message id and the first-in-first-out order. Each constructor quotes the
 * queue name into a table name and a journal table name, creates those tables if they are missing,
 * then passes the queue by reference to MessageHelper.SetJournallingConfiguration. Every operation
 * opens its own connection, runs its commands and closes it, so no connection is held between
 * calls. The queue-order reads skip rows whose Expires has passed, and every read turns rows into
 * Message objects through CreateMessageFromDataReader. Inbound, inbound-failed and outbound
 * sub-queues are built lazily over the same table and connection string, and the journal-aware
 * Find_IMessages overload picks one of them by MessageQueueType.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Welrobex.Messaging.Common.SQLServer
{
    /// <summary>
    /// Every query and command after construction goes against tableName; tableNameOfJournal is
    /// read only while CreateQueueTable creates tables.
    /// </summary>
    public class SQLServerMessageQueue : IMessageQueue, IEnumerable, IDisposable
    {
        #region Properties

        /// <summary>
        /// Holds the quoted form produced by the tableName setter, so it can be spliced straight
        /// into SQL text.
        /// </summary>
        private string _tableName;
        private string _tableNameOfJournal;

        /// <summary>
        /// The setter strips every square bracket and then lets QuoteIdentifier wrap the name in
        /// brackets, so "Orders" and "[Orders]" both end up as "[Orders]" and "a]b" becomes "[ab]".
        /// A null or whitespace value is stored unquoted as it is. The quoted name is what
        /// string.Format inserts into each SQL statement.
        /// </summary>
        protected string tableName
        {
            get { return _tableName; }
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                    _tableName = value;
                else
                {
                    _tableName = new SqlCommandBuilder().QuoteIdentifier(value.Replace("[", "").Replace("]", ""));
                }
            }
        }
        /// <summary>
        /// Quotes the journal table name by the same rule as tableName: brackets removed, then
        /// requoted, with null or whitespace kept as is.
        /// </summary>
        protected string tableNameOfJournal
        {
            get { return _tableNameOfJournal; }
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                    _tableNameOfJournal = value;
                else
                {
                    _tableNameOfJournal = new SqlCommandBuilder().QuoteIdentifier(value.Replace("[", "").Replace("]", ""));
                }
            }
        }
        /// <summary>
        /// The same backing field is written by both the IMessageQueuingSystem property and the
        /// write-only SetIMessageQueuingSystem.
        /// </summary>
        private IMessageQueuingSystem _IMessageQueuingSystem = null;
        public IMessageQueuingSystem IMessageQueuingSystem
        {
            get { return _IMessageQueuingSystem; }
            set { _IMessageQueuingSystem = value; }
        }
        /// <summary>
        /// Write-only setter that the first constructor uses; assigning here has the same effect as
        /// assigning IMessageQueuingSystem.
        /// </summary>
        public IMessageQueuingSystem SetIMessageQueuingSystem
        {
            set { _IMessageQueuingSystem = value; }
        }
        #endregion
        /// <summary>
        /// Holds the unquoted name as passed in. TheNamePropertyIsForTheJournal reads it, so the
        /// constructors set it before choosing the table names.
        /// </summary>
        public string Name { get; private set; }
        /// <summary>
        /// An empty value makes CreateQueueTable and Enqueue do nothing. The other methods pass it
        /// to SqlConnection without checking it.
        /// </summary>
        protected string connectionString = "";
        #region IDisposable Support

        /// <summary>
        /// Only Dispose(bool) reads or writes this flag, and no other member checks it.
        /// </summary>
        private bool disposedValue = false;

        /// <summary>
        /// Initialized directly rather than through the MessageQueueType setter, so NoJournalling
        /// keeps its default of false until that setter runs.
        /// </summary>
        private MessageQueueTypes _MessageQueueType = MessageQueueTypes.UnknownJournallingOff;
        #endregion
        #region Constructors

        /// <summary>
        /// Order matters here: Name must be set before the journal check, and both table names and
        /// the connection string must be set before CreateQueueTable runs. For example, name
        /// "Orders" gives tableName "[Orders]" and journal "[Orders_Journal]", while
        /// "Orders_Journal" gives "[Orders_Journal]" for both. A database error while creating the
        /// tables propagates out of the constructor.
        /// </summary>
        public SQLServerMessageQueue(string name, string connectionString, IMessageQueuingSystem thisIMessageQueuingSystem)
        {
            SetIMessageQueuingSystem = thisIMessageQueuingSystem;
            Name = name;
            // When the queue itself is a journal, no second journal name is derived, so both
            // fields point at the same table.
            if (TheNamePropertyIsForTheJournal)
            {
                tableName = Name;
                tableNameOfJournal = Name;
            }
            else
            {
                tableName = Name;
                tableNameOfJournal = string.Format("{0}_Journal", Name);
            }
            this.connectionString = connectionString;
            CreateQueueTable();
            // A ref argument has to be a variable and 'this' cannot be passed by ref, so the
            // instance is first copied into a local.
            IMessageQueue thisIMessageQueue = this;
            MessageHelper.SetJournallingConfiguration(ref thisIMessageQueue);
        }

        /// <summary>
        /// Same steps as the other constructor, except that the queuing system comes from
        /// SQLServerMessageQueuingSystem.GetInstance for this connection string.
        /// </summary>
        public SQLServerMessageQueue(string name, string connectionString)
        {
            IMessageQueuingSystem = SQLServerMessageQueuingSystem.GetInstance(connectionString);
            Name = name;
            if (TheNamePropertyIsForTheJournal)
            {
                tableName = Name;
                tableNameOfJournal = Name;
            }
            else
            {
                tableName = Name;
                tableNameOfJournal = string.Format("{0}_Journal", Name);
            }
            this.connectionString = connectionString;
            CreateQueueTable();
            IMessageQueue thisIMessageQueue = this;
            MessageHelper.SetJournallingConfiguration(ref thisIMessageQueue);
        }
        #endregion

        /// <summary>
        /// Creates the queue table and then, under the conditions below, the journal table, each in
        /// its own connection. Both statements use IF NOT EXISTS, so running the constructor again
        /// over existing tables leaves them and their rows untouched.
        /// </summary>
        private void CreateQueueTable()
        {
            if (!string.IsNullOrWhiteSpace(connectionString))
            {
                // tableName is already bracketed, so the existence check looks up, for example,
                // [dbo].[Orders]. The identity Id starts at 1 and steps by 1, and this is what
                // Peek, Discard and GetNextMessageAfterId order by.
                string sqlFormat = @"IF NOT EXISTS (
                                                SELECT * 
                                                FROM sysobjects 
                                                WHERE id = object_id(N'[dbo].{0}') AND OBJECTPROPERTY(id, N'IsUserTable') = 1) 
                                            CREATE TABLE {0} 
                                                ([Id] bigint NOT NULL IDENTITY (1,1) PRIMARY KEY, 
                                                 Created datetime, 
                                                 Expires datetime, 
                                                 [Label] varchar(255), 
                                                 [Body] varbinary(MAX))";
                using (SqlConnection conn =
                    new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = string.Format(sqlFormat, tableName);
                        conn.Open();
                        cmd.ExecuteNonQuery();
                    }
                }
                // The journal table is skipped when its name contains "tracking" or "failed" in
                // any letter case. When the name is itself a journal, tableNameOfJournal equals
                // tableName and the table already exists from the first statement, so the second
                // IF NOT EXISTS does nothing and the table keeps the plain five-column layout.
                if (!tableNameOfJournal.ToLower().Contains("tracking") && !tableNameOfJournal.ToLower().Contains("failed"))
                {
                    // The layout is chosen by a case-sensitive substring test on the quoted queue
                    // table name, not on the journal name. A match adds the
                    // Id_InTheServerInboundMessageTable and SourceMQBridgeRequestId columns; any
                    // other name gets Id_InTheServerOutboundMessageTable and
                    // DestinationMQBridgeRequest. Both layouts add Processed.
                    if (tableName.Contains("nbound"))
                    {
                        sqlFormat = @"IF NOT EXISTS 
                                                       (SELECT * FROM sysobjects 
                                                        WHERE id = object_id(N'[dbo].{0}') AND OBJECTPROPERTY(id, N'IsUserTable') = 1) 
                                                       CREATE TABLE {0} 
                                                          ([Id] bigint NOT NULL IDENTITY (1,1) PRIMARY KEY, 
                                                           Created datetime, 
                                                           Expires datetime, 
                                                           [Label] varchar(255), 
                                                           Id_InTheServerInboundMessageTable BIGINT NULL, 
                                                           SourceMQBridgeRequestId varchar(128) NULL,
                                                           [Processed] DateTime NULL, 
                                                           [Body] varbinary(MAX))";
                    }
                    else
                    {
                        sqlFormat = @"IF NOT EXISTS 
                                                       (SELECT * FROM sysobjects 
                                                        WHERE id = object_id(N'[dbo].{0}') AND OBJECTPROPERTY(id, N'IsUserTable') = 1) 
                                                       CREATE TABLE {0} 
                                                          ([Id] bigint NOT NULL IDENTITY (1,1) PRIMARY KEY, 
                                                           Created datetime, 
                                                           Expires datetime, 
                                                           [Label] varchar(255),
                                                           Id_InTheServerOutboundMessageTable BIGINT NULL,
                                                           DestinationMQBridgeRequest varchar(128) NULL,
                                                           [Processed] DateTime NULL, 
                                                           [Body] varbinary(MAX))";
                    }
                    using (SqlConnection conn =
                        new SqlConnection(connectionString))
                    {
                        using (SqlCommand cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = string.Format(sqlFormat, tableNameOfJournal);
                            conn.Open();
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
        }

        #region IMessageQueue implementation
        /// <summary>
        /// Inserts the row and reads back the new identity in the same batch. The Id column is not
        /// supplied, so the database assigns it, and the message is appended at the tail of the
        /// queue. With an empty connection string nothing is written and the message Id is left
        /// unchanged.
        /// </summary>
        public virtual void Enqueue(IMessage message)
        {
            if (!string.IsNullOrWhiteSpace(connectionString))
            {
                using (SqlConnection conn =
                    new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = string.Format(@"INSERT INTO {0} 
                                                  (Created,Expires,Label,Body) 
                                                  VALUES (@Created,@Expires,@Label,@Body); 
                                                  SELECT SCOPE_IDENTITY();", tableName);
                        cmd.Parameters.AddWithValue("@Created", GetValueOrDbNull(message.Created));
                        cmd.Parameters.AddWithValue("@Expires", GetValueOrDbNull(message.Expires));
                        cmd.Parameters.AddWithValue("@Label", GetValueOrDbNull(message.Label));
                        cmd.Parameters.AddWithValue("@Body", GetValueOrDbNull(message.Body));
                        conn.Open();
                        // SCOPE_IDENTITY returns the identity created by this INSERT in this
                        // scope, as a numeric value. ToString turns it into plain digits such as
                        // "42", which become the message's Id.
                        message.IMessage.Id = cmd.ExecuteScalar().ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Peek(1) never returns null because 1 is positive, so an empty queue gives an empty list
        /// and FirstOrDefault turns that into null.
        /// </summary>
        public IMessage Peek()
        {
            return Peek(1).FirstOrDefault();
        }

        /// <summary>
        /// A count of zero or less returns null rather than an empty list. Otherwise it returns up
        /// to numMessages live rows, oldest Id first, with full bodies, and removes nothing.
        /// </summary>
        public virtual List<IMessage> Peek(int numMessages)
        {
            if (numMessages <= 0)
                return null;
            var messages = new List<IMessage>();
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                using (SqlCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = string.Format("SELECT TOP {0} * FROM {1} WHERE (Expires IS NULL OR Expires > GETDATE()) ORDER BY Id ASC", numMessages, tableName);
                    conn.Open();
                    using (var dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            var message = CreateMessageFromDataReader(dr,false);
                            messages.Add(message);
                        }
                    }
                }
            }

            return messages;
        }

        public void Discard()
        {
            Discard(1);
        }

        /// <summary>
        /// One DELETE statement is run numMessages times on a single open connection. Each run
        /// recomputes MIN(Id) over live rows, so the oldest live message is removed each time.
        /// Example: with Ids 5, 6 and 7 and only 6 expired, Discard(2) deletes 5 and then 7. Runs
        /// beyond the number of live rows affect no row, and expired rows are never removed here.
        /// </summary>
        public void Discard(int numMessages)
        {
            if (numMessages <= 0)
                return;
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                using (SqlCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = string.Format("DELETE FROM {0} WHERE Id = (SELECT MIN(Id) FROM {0} WHERE (Expires IS NULL OR Expires > GETDATE()))", tableName);
                    conn.Open();
                    for (int count = 0; count < numMessages; count++)
                    {
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// The string id is sent as a parameter and matched against the bigint Id on the server.
        /// Unlike Peek, it does not check Expires, so an expired message can still be read by id.
        /// </summary>
        public virtual IMessage PeekById(string messageId)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                using (SqlCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = string.Format("SELECT * FROM {0} WHERE Id=@Id", tableName);
                    cmd.Parameters.AddWithValue("@Id", messageId);
                    conn.Open();
                    var dr = cmd.ExecuteReader();
                    if (dr.Read())
                    {
                        return CreateMessageFromDataReader(dr,false);
                    }
                    else
                    {
                        return null;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the message and then deletes it, each step on its own connection. If no row
        /// matches, the result is null and the delete affects nothing.
        /// </summary>
        public virtual IMessage DequeueById(string messageId)
        {
            var message = PeekById(messageId);
            DiscardById(messageId);
            return message;
        }

        /// <summary>
        /// A messageId that does not parse as a long is ignored without error, and the bool
        /// returned by DeleteMessageById is dropped.
        /// </summary>
        public void DiscardById(string messageId)
        {
            long realMessageId;
            if (long.TryParse(messageId, out realMessageId))
            {
                DeleteMessageById(realMessageId);
            }
        }

        /// <summary>
        /// Removes every row from the queue table, expired or not, and leaves the journal table
        /// unchanged.
        /// </summary>
        public void Purge()
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                using (SqlCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = string.Format("DELETE FROM {0}", tableName);
                    conn.Open();
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// A row whose Expires is NULL compares as unknown, so it is kept. A row whose Expires
        /// exactly equals GETDATE() is neither purged here nor counted as live elsewhere.
        /// </summary>
        public void PurgeExpired()
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                using (SqlCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = string.Format("DELETE FROM {0} WHERE Expires < GETDATE()", tableName);
                    conn.Open();
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Counts only live rows, meaning Expires is NULL or later than now, with the same filter
        /// as Peek and Discard.
        /// </summary>
        public long GetCount()
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                using (SqlCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = string.Format("SELECT COUNT(*) FROM {0} WHERE (Expires IS NULL OR Expires > GETDATE())", tableName);
                    conn.Open();
                    return Convert.ToInt64(cmd.ExecuteScalar());
                }
            }
        }

        /// <summary>
        /// Any command text containing PURGE_THIS_DEVICES_OUTBOUND_QUEUE takes this branch, which
        /// includes the _AND_RESEND form; all other commands do nothing. The branch collects the
        /// current Ids, deletes exactly those rows, records the audit fields and, only after that
        /// succeeds, enqueues the command message on the journal queue.
        /// </summary>
        public virtual void ProcessMessageQueueCommand(ApplyMessageQueueCommand thisApplyMessageQueueCommand)
        {
            if (thisApplyMessageQueueCommand.IMessageQueueCommandData.Command.Contains("PURGE_THIS_DEVICES_OUTBOUND_QUEUE")
                || thisApplyMessageQueueCommand.IMessageQueueCommandData.Command.Contains("PURGE_THIS_DEVICES_OUTBOUND_QUEUE_AND_RESEND"))
            {
                string messageIDsCommaDelimited = "";
                try
                {
                    using (SqlConnection conn = new SqlConnection(connectionString))
                    {
                        conn.Open();
                        using (SqlCommand cmd = conn.CreateCommand())
                        {
                            // COALESCE starts the list without a leading separator, so Ids 3, 4
                            // and 9 become "3, 4, 9". An empty table leaves the variable NULL. The
                            // list includes expired rows.
                            cmd.CommandText = string.Format(@"DECLARE @PurgeIDs varchar(max)
                                                              SELECT @PurgeIDs = 
                                                                COALESCE(@PurgeIDs + ', ', '') +
                                                                CAST(Id AS varchar(20))
                                                              FROM {0};
                                                              SELECT @PurgeIDs", tableName);
                            using (var dr = cmd.ExecuteReader())
                            {
                                // A NULL result, meaning no rows, is stored as an empty string so
                                // the test below skips the delete.
                                if (dr.Read() && !dr.IsDBNull(0))
                                    thisApplyMessageQueueCommand.IMessageQueueCommandData.CommandParameters = dr[0].ToString();
                                else
                                    thisApplyMessageQueueCommand.IMessageQueueCommandData.CommandParameters = "";
                                messageIDsCommaDelimited = thisApplyMessageQueueCommand.IMessageQueueCommandData.CommandParameters;
                            }
                        }
                        if (!string.IsNullOrEmpty(messageIDsCommaDelimited))
                        {
                            using (SqlCommand cmd = conn.CreateCommand())
                            {
                                // The IN list is the one captured above, so rows added after that
                                // SELECT survive the purge. The list holds only integer Ids,
                                // commas and spaces, because it was built from the bigint Id
                                // column.
                                cmd.CommandText = string.Format("DELETE FROM {0} WHERE Id IN ({1})", tableName, messageIDsCommaDelimited);
                                cmd.ExecuteNonQuery();
                                thisApplyMessageQueueCommand.IMessageQueueCommandData.CommandParameters_SuccessfullyProcessedAudit = messageIDsCommaDelimited;
                            }
                        }
                        else
                        {
                            // When there was nothing to delete, the not-processed audit is set to
                            // empty and the journal entry is still written below.
                            thisApplyMessageQueueCommand.IMessageQueueCommandData.CommandParameters_NotProcessedAudit = "";
                        }
                    }
                }
                catch (Exception ex)
                {
                    // On any failure the captured Ids are recorded as not processed and the
                    // exception is thrown again, so the journal enqueue below does not run. The
                    // recorded list is empty if the failure happened before the SELECT finished.
                    thisApplyMessageQueueCommand.IMessageQueueCommandData.CommandParameters_NotProcessedAudit = messageIDsCommaDelimited;
                    throw ex;
                }
                // Runs only when both database steps succeeded or there was nothing to delete.
                thisApplyMessageQueueCommand.JournalQueue.Enqueue(thisApplyMessageQueueCommand.GetMessage);
            }
        }
        /// <summary>
        /// Looks up by numeric Id with no expiry filter and returns the full body, or null when no
        /// row matches.
        /// </summary>
        public virtual IMessage GetMessageById(long messageId)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                using (SqlCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = string.Format("SELECT * FROM {0} WHERE Id = @Id", tableName);
                    cmd.Parameters.AddWithValue("@Id", messageId);
                    conn.Open();
                    using (var dr = cmd.ExecuteReader())
                    {
                        if (dr.Read())
                        {
                            return CreateMessageFromDataReader(dr,false);
                        }
                        return null;
                    }
                }
            }
        }

        /// <summary>
        /// Overwrites all four data columns of the row with this Id, so any null field on the
        /// message clears that column to NULL. Returns false when no row has the Id, for example
        /// after it was discarded.
        /// </summary>
        public virtual bool UpdateMessage(IMessage message)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                using (SqlCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = string.Format("UPDATE {0} SET [Created]=@Created,[Expires]=@Expires,[Label]=@Label,[Body]=@Body WHERE Id=@Id", tableName);
                    cmd.Parameters.AddWithValue("@Id", message.Id);
                    cmd.Parameters.AddWithValue("@Created", GetValueOrDbNull(message.Created));
                    cmd.Parameters.AddWithValue("@Expires", GetValueOrDbNull(message.Expires));
                    cmd.Parameters.AddWithValue("@Label", GetValueOrDbNull(message.Label));
                    cmd.Parameters.AddWithValue("@Body", GetValueOrDbNull(message.Body));
                    conn.Open();
                    int number = cmd.ExecuteNonQuery();
                    return number > 0;
                }
            }
        }

        /// <summary>
        /// Returns true only when a row was actually removed, so deleting an already-deleted id
        /// gives false.
        /// </summary>
        public bool DeleteMessageById(long messageId)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                using (SqlCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = string.Format("DELETE FROM {0} WHERE Id=@Id", tableName);
                    cmd.Parameters.AddWithValue("@Id", messageId);
                    conn.Open();
                    int number = cmd.ExecuteNonQuery();
                    return number > 0;
                }
            }
        }

        /// <summary>
        /// Routes the search by queue type. With FindInJournal set, only the two journaled types go
        /// to the outbound or inbound sub-queue search. Without it, the not-journaled and failed
        /// types go there and every other type searches this table. Example: OutboundJournaled
        /// searches the outbound sub-queue when FindInJournal is true and this table when it is
        /// false. Reaching a sub-queue creates it on first use.
        /// </summary>
        public List<IMessage> Find_IMessages(string searchText, string label, DateTime? fromDate, DateTime? toDate, 
            bool FindInJournal, string OrderBy)
        {
            if (FindInJournal == true)
            {
                switch (this.MessageQueueType)
                {
                    case MessageQueueTypes.OutboundJournaled:
                        return this.IMessageQueueOutbound.Find_IMessagesOutbound(searchText, label, fromDate, toDate, OrderBy);
                    case MessageQueueTypes.InboundJournalled:
                        return this.IMessageQueueInbound.Find_IMessagesInbound(searchText, label, fromDate, toDate, "", OrderBy);
                    default:
                        return Find_IMessages(searchText, label, fromDate, toDate, OrderBy);
                }
            }
            else
            {
                switch (this.MessageQueueType)
                {
                    case MessageQueueTypes.OutboundNotJournaled:
                    case MessageQueueTypes.OutboundFailed:
                        return this.IMessageQueueOutbound.Find_IMessagesOutbound(searchText, label, fromDate, toDate, OrderBy);
                    case MessageQueueTypes.InboundNotJournalled:
                    case MessageQueueTypes.InboundFailed:
                        return this.IMessageQueueInbound.Find_IMessagesInbound(searchText, label, fromDate, toDate, "", OrderBy);
                    case MessageQueueTypes.InboundJournalled:
                    case MessageQueueTypes.OutboundJournaled:
                    case MessageQueueTypes.UnknownJournallingOff:
                    case MessageQueueTypes.UnknownJournallingOn:
                    default:
                        return Find_IMessages(searchText, label, fromDate, toDate, OrderBy);
                }
            }
        }

        public virtual List<IMessage> Find_IMessages(string searchText, string label, DateTime? fromDate, DateTime? toDate, string OrderBy)
        {
            var messages = new List<IMessage>();
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                using (SqlCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = string.Format("SELECT *, LEN([Body]) AS [Length] FROM {0}", tableName);
                    if (!string.IsNullOrEmpty(searchText)
                        || !string.IsNullOrEmpty(label)
                        || fromDate != null
                        || toDate != null)
                    {
                        cmd.CommandText += " WHERE ";
                        bool bFirst = false;
                        if (!string.IsNullOrEmpty(searchText))
                        {
                            // The body bytes are converted to varchar so that LIKE can match text
                            // inside them.
                            cmd.CommandText += "CONVERT(varchar(MAX),[Body]) LIKE @SearchText";
                            cmd.Parameters.AddWithValue("@SearchText", "%" + searchText + "%");
                            bFirst = true;
                        }
                        if (!string.IsNullOrEmpty(label))
                        {
                            if (bFirst)
                                cmd.CommandText += " AND ";
                            cmd.CommandText += "[Label] LIKE @SearchLabel";
                            cmd.Parameters.AddWithValue("@SearchLabel", "%" + label + "%");
                            bFirst = true;
                        }
                        if (fromDate != null)
                        {
                            if (bFirst)
                                cmd.CommandText += " AND ";
                            // Only the calendar day of fromDate is kept, so the lower bound is
                            // midnight at the start of that day and is inclusive.
                            cmd.CommandText += "[Created] >= '" + fromDate.Value.ToString("yyyy-MM-dd") + "'";
                            bFirst = true;
                        }
                        if (toDate != null)
                        {
                            if (bFirst)
                                cmd.CommandText += " AND ";
                            // The upper bound is midnight at the start of toDate's day and is
                            // exclusive, so messages created on toDate itself are left out.
                            cmd.CommandText += "[Created] < '" + toDate.Value.ToString("yyyy-MM-dd") + "'";
                            bFirst = true;
                        }
                    }
                    // OrderBy is appended exactly as given, so it must start with a space and
                    // contain the whole clause, such as " ORDER BY Id DESC"; an empty string adds
                    // no ordering.
                    cmd.CommandText += OrderBy;
                    conn.Open();
                    using (var dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            var message = CreateMessageFromDataReader(dr, true);
                            messages.Add(message);
                        }
                    }
                }
            }
            return messages;
        }

        /// <summary>
        /// Passing an empty device identifier means no device condition is added.
        /// </summary>
        public virtual List<Message> FindMessages(string searchText, string label, DateTime? fromDate, DateTime? toDate)
        {
            return FindMessages(searchText, label, fromDate, toDate, "");
        }

        /// <summary>
        /// Uses the same filter-building scheme as Find_IMessages with an extra LIKE on
        /// [DeviceIdentifier], adds no ORDER BY, and returns header-only Message objects.
        /// </summary>
        public virtual List<Message> FindMessages(string searchText, string label, DateTime? fromDate, DateTime? toDate, string deviceIdentifier)
        {
            var messages = new List<Message>();
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                using (SqlCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = string.Format("SELECT *, LEN([Body]) AS [Length] FROM {0}", tableName);
                    if (!string.IsNullOrEmpty(searchText)
                        || !string.IsNullOrEmpty(label)
                        || !string.IsNullOrEmpty(deviceIdentifier)
                        || fromDate != null
                        || toDate != null)
                    {
                        cmd.CommandText += " WHERE ";
                        bool bFirst = false;
                        if (!string.IsNullOrEmpty(searchText))
                        {
                            cmd.CommandText += "CONVERT(varchar(MAX),[Body]) LIKE @SearchText";
                            cmd.Parameters.AddWithValue("@SearchText", "%" + searchText + "%");
                            bFirst = true;
                        }
                        if (!string.IsNullOrEmpty(label))
                        {
                            if (bFirst)
                                cmd.CommandText += " AND ";
                            cmd.CommandText += "[Label] LIKE @SearchLabel";
                            cmd.Parameters.AddWithValue("@SearchLabel", "%" + label + "%");
                            bFirst = true;
                        }
                        if (!string.IsNullOrEmpty(deviceIdentifier))
                        {
                            if (bFirst)
                                cmd.CommandText += " AND ";
                            cmd.CommandText += "[DeviceIdentifier] LIKE @SearchDevice";
                            cmd.Parameters.AddWithValue("@SearchDevice", "%" + deviceIdentifier + "%");
                            bFirst = true;
                        }
                        if (fromDate != null)
                        {
                            if (bFirst)
                                cmd.CommandText += " AND ";
                            cmd.CommandText += "[Created] >= '" + fromDate.Value.ToString("yyyy-MM-dd") + "'";
                            bFirst = true;
                        }
                        if (toDate != null)
                        {
                            if (bFirst)
                                cmd.CommandText += " AND ";
                            cmd.CommandText += "[Created] < '" + toDate.Value.ToString("yyyy-MM-dd") + "'";
                            bFirst = true;
                        }
                    }
                    conn.Open();
                    using (var dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            var message = CreateMessageFromDataReader(dr, true);
                            messages.Add(message);
                        }
                    }
                }
            }
            return messages;
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return new SQLServerMessageQueueEnumerator(this);
        }

        /// <summary>
        /// Works as a cursor: the caller passes the last Id it saw (0 reaches the first row, since
        /// Ids start at 1) and receives the next live message. Example: with Ids 2, 5 and 8 and
        /// only 5 expired, passing 2 returns Id 8 and sets lastMessageId to 8. When nothing
        /// follows, it returns null and leaves lastMessageId unchanged.
        /// </summary>
        public virtual IMessage GetNextMessageAfterId(ref long lastMessageId)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                using (SqlCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = string.Format("SELECT TOP 1 * FROM {0} WHERE Id > @Id AND (Expires IS NULL OR Expires > GETDATE()) ORDER BY Id ASC", tableName);
                    cmd.Parameters.AddWithValue("@Id", lastMessageId);
                    conn.Open();
                    using (var dr = cmd.ExecuteReader())
                    {
                        if (dr.Read())
                        {
                            // The cursor is moved forward before the row is mapped, so the
                            // caller's next call starts after this row.
                            lastMessageId = Convert.ToInt64(dr["Id"]);
                            return CreateMessageFromDataReader(dr,false);
                        }
                        return null;
                    }
                }
            }
        }
        
        /// <summary>
        /// Creates a Message, fills it through the ref overload and casts it back. An override of
        /// that overload must leave a Message, or a subclass of it, in the reference, or the cast
        /// throws.
        /// </summary>
        protected virtual Message CreateMessageFromDataReader(SqlDataReader dr, bool headerOnly)
        {
            IMessage message = new Message();
            CreateMessageFromDataReader(dr, headerOnly, ref message);
            return (Message)message;
        }
        /// <summary>
        /// Created and Expires are assigned only when the column is not NULL, so otherwise they
        /// keep the values set by the Message constructor. A NULL Label turns into an empty string
        /// through DBNull.ToString. headerOnly needs a Length column in the result set, which only
        /// the search queries select. Otherwise the body is loaded and Length is its byte count,
        /// for example 10 for a 10-byte body and 0 for a NULL body.
        /// </summary>
        protected virtual void CreateMessageFromDataReader(SqlDataReader dr, bool headerOnly, ref IMessage message)
        {
            message.IdString =  dr["Id"].ToString();
            if (dr["Created"] != DBNull.Value)
                message.Created = Convert.ToDateTime(dr["Created"]);
            if (dr["Expires"] != DBNull.Value)
                message.Expires = Convert.ToDateTime(dr["Expires"]);
            message.Label = dr["Label"].ToString();
            if (headerOnly)
                message.Length = dr["Length"] != DBNull.Value ? Convert.ToInt64(dr["Length"]) : 0;
            else
            {
                message.Body = dr["Body"] as byte[];
                message.Length = message.Body != null ? message.Body.Length : 0;
            }
        }
        /// <summary>
        /// ADO.NET sends a parameter as SQL NULL only when its value is DBNull.Value, so null
        /// fields, including empty nullable DateTime values, are converted here.
        /// </summary>
        public static object GetValueOrDbNull(object o)
        {
            if (o != null)
                return o;
            return DBNull.Value;
        }
        #endregion


        /// <summary>
        /// The class holds no connection or other resource between calls, so this only sets the
        /// flag, and later calls do nothing.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
        }

        /// <summary>
        /// Each read runs a query. MIN over an aggregate always returns one row, which is NULL when
        /// no live row has a Created value, and 'as DateTime?' turns that NULL into null.
        /// </summary>
        public DateTime? OldestQueuedMessageDateTime
        {
            get
            {
                DateTime? OldestQueuedMessageDateTime = null;
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                using (SqlCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = string.Format(@"SELECT Min(Created) As OldestQueuedMessageDateTime 
                                                      FROM {0}
                                                      WHERE Expires IS NULL
                                                            OR Expires > GETDATE()", tableName);
                    conn.Open();
                    using (var dr = cmd.ExecuteReader())
                    {
                        if (dr.Read())
                        {
                            OldestQueuedMessageDateTime = dr[0] as DateTime?;
                        }
                    }
                }
            }
            return OldestQueuedMessageDateTime;
            }
        }

        #region properties for sub queues

        /// <summary>
        /// Created on first read over this queue's quoted table name, connection string and queuing
        /// system, then cached. Assigning null makes the next read create a new one.
        /// </summary>
        private IMessageQueueInbound _IMessageQueueInbound = null;
        public IMessageQueueInbound IMessageQueueInbound
        {
            get
            {
                if(_IMessageQueueInbound == null)
                {
                     _IMessageQueueInbound = new SQLServerMessageQueue_Inbound(this.tableName, this.connectionString, this.IMessageQueuingSystem);
                }
                return _IMessageQueueInbound;
            }
            set { _IMessageQueueInbound = value; }
        }

        /// <summary>
        /// Building the failed sub-queue reads IMessageQueueInbound, so the first access here also
        /// creates the inbound sub-queue if it does not exist yet.
        /// </summary>
        private IMessageQueueInboundFailed _IMessageQueueInboundFailed = null;
        public IMessageQueueInboundFailed IMessageQueueInboundFailed
        {
            get
            {
                if (_IMessageQueueInboundFailed == null)
                {
                    _IMessageQueueInboundFailed = new SQLServerMessageQueue_InboundFailed(
                        this.tableName,
                        this.connectionString,
                        this.IMessageQueuingSystem,
                        this.IMessageQueueInbound);
                }

                return _IMessageQueueInboundFailed;
            }
            set { _IMessageQueueInboundFailed = value; }
        }

        /// <summary>
        /// Created lazily like the inbound sub-queue, over the same table name, connection string
        /// and queuing system.
        /// </summary>
        private IMessageQueueOutbound _IMessageQueueOutbound = null;
        public IMessageQueueOutbound IMessageQueueOutbound
        {
            get
            {
                if (_IMessageQueueOutbound == null)
                    _IMessageQueueOutbound = new SQLServerMessageQueue_Outbound(this.tableName, this.connectionString, this.IMessageQueuingSystem);
                return _IMessageQueueOutbound;
            }
            set { _IMessageQueueOutbound = value; }
        }

        /// <summary>
        /// Set directly by callers or as a side effect of the MessageQueueType setter, whichever
        /// runs last.
        /// </summary>
        public virtual bool NoJournalling { get; set; }


        /// <summary>
        /// The setter stores the value first and then derives NoJournalling: the not-journaled,
        /// failed and UnknownJournallingOff types set it to true, and the three journaled or
        /// JournallingOn types set it to false. Any other enum value leaves NoJournalling
        /// unchanged.
        /// </summary>
        public virtual MessageQueueTypes MessageQueueType
        {
            get
            {
                return _MessageQueueType;
            }
            set
            {
                _MessageQueueType = value;
                switch (_MessageQueueType)
                {
                    case MessageQueueTypes.OutboundNotJournaled:
                    case MessageQueueTypes.OutboundFailed:
                    case MessageQueueTypes.InboundNotJournalled:
                    case MessageQueueTypes.InboundFailed:
                    case MessageQueueTypes.UnknownJournallingOff:
                        this.NoJournalling = true;
                        break;
                    case MessageQueueTypes.OutboundJournaled:
                    case MessageQueueTypes.InboundJournalled:
                    case MessageQueueTypes.UnknownJournallingOn:
                        this.NoJournalling = false;
                        break;
                }
            }
        }

        
        /// <summary>
        /// Matches "_journal" anywhere in Name in any letter case, so "Orders_Journal_Archive" also
        /// counts. A null Name throws here, and the constructors call this property.
        /// </summary>
        public bool TheNamePropertyIsForTheJournal
        {
            get
            {
                return (this.Name.ToLower().Contains(@"_journal"));
            }
        }

        /// <summary>
        /// Returns this instance typed as IMessageQueue.
        /// </summary>
        public IMessageQueue IMessageQueue
        {
            get { return this; }
        }
        #endregion
    }
}
