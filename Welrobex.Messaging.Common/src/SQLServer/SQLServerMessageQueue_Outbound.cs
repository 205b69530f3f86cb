/*
 * Outbound SQL Server queue that also keeps a journal table. Each message is enqueued through the
 * base class and then copied into the journal with an unset Processed value. Acknowledgements
 * later stamp Processed, either on the oldest unprocessed rows by count or on the rows linked to
 * one outbound message. Journal searches build a WHERE clause from parameters plus a rebuilt ORDER
 * BY, and read each row back as a JournalledMessageOutbound. The connection string, journal table
 * name, Enqueue and the row reader come from the base class, and every database call opens and
 * closes its own connection.
 */
using Welrobex.Messaging.Common.MSMQ;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Messaging;
using System.Text.RegularExpressions;

namespace Welrobex.Messaging.Common.SQLServer
{
    public class SQLServerMessageQueue_Outbound : SQLServerMessageQueue, IMessageQueue, IMessageQueueOutbound
    {
        /// <summary>
        /// Turns journalling on and fixes the type as OutboundJournaled, which
        /// CreateJournalledMessageFromDataReader and the IMessageQueueOutbound view read.
        /// </summary>
        public SQLServerMessageQueue_Outbound(string name, string connectionString, IMessageQueuingSystem thisIMessageQueuingSystem)
                                                       : base(name, connectionString, thisIMessageQueuingSystem)
        {
            this.NoJournalling = false; 
            this.MessageQueueType = MessageQueueTypes.OutboundJournaled;
            this.ReportOutboundQueueCount = true;
        }

        public void Enqueue_AndJournalMessage(Message message, TimeSpan? JournalMessageExpiry)
        {
            // The queue write comes first; if it throws, nothing is journalled.
            base.Enqueue(message);  //<< Puts the message in the queue, which we then copy into the journal

            if (!this.NoJournalling)
            {
                JournalOutboundMessage(message, JournalMessageExpiry);
            }
        }

        /// <summary>
        /// Writes nothing, and raises no error, when the connection string is blank or journalling
        /// is off. Processed is left null so that the count-based update below can later pick this
        /// row. message.Id is stored in Id_InTheServerOutboundMessageTable and must convert to a
        /// number, or Convert.ToInt64 throws before the insert runs.
        /// </summary>
        public void JournalOutboundMessage(IMessage message, TimeSpan? JournalMessageExpiry)
        {
            if (!string.IsNullOrWhiteSpace(this.connectionString))
            {
                if (!this.NoJournalling)
                {
                    using (SqlConnection conn = new SqlConnection(this.connectionString))
                    {
                        using (SqlCommand cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = String.Format(@"INSERT INTO {0} 
                                                      (Created,Expires,Label,Body,Processed,Id_InTheServerOutboundMessageTable) 
                                                       VALUES (@Created,@Expires,@Label,@Body,@Processed,@Id_InTheServerOutboundMessageTable)", this.tableNameOfJournal);

                            cmd.Parameters.AddWithValue("@Created", GetValueOrDbNull(message.Created));
                            // Expires is worked out by JournalledMessageOutbound from the message
                            // and the expiry span.
                            cmd.Parameters.AddWithValue("@Expires", GetValueOrDbNull(new JournalledMessageOutbound(message, JournalMessageExpiry).Expires));
                            cmd.Parameters.AddWithValue("@Label", GetValueOrDbNull(message.Label));
                            cmd.Parameters.AddWithValue("@Body", GetValueOrDbNull(message.Body));
                            cmd.Parameters.AddWithValue("@Processed", DBNull.Value);  //null
                            cmd.Parameters.AddWithValue("@Id_InTheServerOutboundMessageTable", System.Convert.ToInt64(message.Id));
                            conn.Open();
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks the AckCount oldest unprocessed rows, by ascending Id, with one Processed time.
        /// With unprocessed Ids 7, 8 and 9 and AckCount 2, rows 7 and 8 are stamped and 9 waits.
        /// AckCount is an int formatted into TOP, so only a number reaches the SQL text, and 0
        /// updates nothing. With journalling off this does nothing.
        /// </summary>
        public void UpdateOutboundJournalledMessageAsProcessed(int AckCount, DateTime Processed)
        {
            if (! this.NoJournalling)
            {
                using (SqlConnection conn = new SqlConnection(this.connectionString))
                {
                    using (SqlCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = String.Format(@"UPDATE {0} 
                                                      SET 
                                                         Processed = @Processed
                                                      WHERE Id 
                                                      IN (
                                                          SELECT TOP {1} ID FROM {0} WHERE Processed IS NULL Order BY Id ASC)", this.tableNameOfJournal, AckCount);

                        cmd.Parameters.AddWithValue("@Processed", Processed);
                        conn.Open();
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Stamps every journal row whose Id_InTheServerOutboundMessageTable matches and also
        /// records DestinationMQBridgeRequest. When no row matches, nothing changes and no error is
        /// raised.
        /// </summary>
        public void UpdateOutboundJournalledMessageAsProcessed(string Id_InTheServerOutboundMessageTable, string DestinationMQBridgeRequest, DateTime Processed)
        {
            if (!this.NoJournalling)
            {
                using (SqlConnection conn = new SqlConnection(this.connectionString))
                {
                    using (SqlCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = String.Format(@"UPDATE {0} 
                                                      SET 
                                                         Processed = @Processed,
                                                         DestinationMQBridgeRequest = @DestinationMQBridgeRequest  
                                                      WHERE Id_InTheServerOutboundMessageTable = @Id_InTheServerOutboundMessageTable", this.tableNameOfJournal);

                        cmd.Parameters.AddWithValue("@Processed", Processed);
                        cmd.Parameters.AddWithValue("@DestinationMQBridgeRequest", DestinationMQBridgeRequest);
                        cmd.Parameters.AddWithValue("@Id_InTheServerOutboundMessageTable", Id_InTheServerOutboundMessageTable.ToString());
                        conn.Open();
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }


        /// <summary>
        /// Set true by the constructor; nothing in this class reads it.
        /// </summary>
        public bool ReportOutboundQueueCount { get; set; }

        /// <summary>
        /// Picks the reader by queue type: OutboundJournaled rows become JournalledMessageOutbound,
        /// the other outbound types become plain messages, and any inbound or unlisted type throws.
        /// </summary>
        protected IMessage CreateJournalledMessageFromDataReader(SqlDataReader dr, bool headerOnly)
        {
            IMessage m = null;

            switch (this.MessageQueueType)
            {
                case MessageQueueTypes.OutboundJournaled:
                    m = CreateJournalledMessageOutboundFromDataReader(dr, headerOnly);
                    break;
                case MessageQueueTypes.OutboundNotJournaled:
                    m = CreateMessageFromDataReader(dr, headerOnly);
                    break;
                case MessageQueueTypes.UnknownJournallingOff:
                    m = CreateMessageFromDataReader(dr, headerOnly);
                    break;
                case MessageQueueTypes.OutboundFailed:
                    m = CreateMessageFromDataReader(dr, headerOnly);
                    break;
                case MessageQueueTypes.InboundJournalled:
                case MessageQueueTypes.InboundNotJournalled:
                case MessageQueueTypes.InboundFailed:
                default:
                    throw new Exception(String.Format("A MessageQueueType of ({0}) is incorrect for an Outbound Queue", this.MessageQueueType.ToString()));
            }
            return m;
        }

        /// <summary>
        /// Id here is the journal row's own Id; the link to the outbound table is kept separately
        /// in Id_InTheServerOutboundMessageTable. The base reader fills the message view taken from
        /// jmo.IMessage, passed by ref. NULL columns leave the matching property at its default,
        /// and all three named columns must be in the result set.
        /// </summary>
        protected JournalledMessageOutbound CreateJournalledMessageOutboundFromDataReader(SqlDataReader dr, bool headerOnly)
        {
            JournalledMessageOutbound jmo = new JournalledMessageOutbound();
            IMessage m = jmo.IMessage;

            jmo.Id = dr["Id"].ToString();
            
            base.CreateMessageFromDataReader(dr, headerOnly, ref m);

            if (! (dr["Processed"] == DBNull.Value))
            {
                jmo.Processed = Convert.ToDateTime(dr["Processed"]);
            }

            if (!(dr["Id_InTheServerOutboundMessageTable"] == DBNull.Value))
            {
                jmo.Id_InTheServerOutboundMessageTable = Convert.ToInt64(dr["Id_InTheServerOutboundMessageTable"]);
            }

            if (!(dr["DestinationMQBridgeRequest"] == DBNull.Value))
            {
                jmo.DestinationMQBridgeRequest = dr["DestinationMQBridgeRequest"].ToString();
            }

            return jmo;
        }

        /// <summary>
        /// Unwraps each journalled result to its message view, keeping the search order.
        /// </summary>
        public List<IMessage> Find_IMessagesOutbound(string searchText, string label, DateTime? fromDate, DateTime? toDate, string OrderBy)
        {
            List<IJournalledMessageOutbound> jml = Find_IJournalledMessageOutbound_Messages(searchText, label, fromDate, toDate, OrderBy);
            List<IMessage> ml = new List<IMessage>();

            foreach(IJournalledMessageOutbound jmo in jml)
            {
                ml.Add(jmo.IMessage);
            }

            return ml;
        }

        public virtual List<IJournalledMessageOutbound> Find_IJournalledMessageOutbound_Messages(string searchText, string label, DateTime? fromDate, DateTime? toDate, string OrderBy)
        {
            List<IJournalledMessageOutbound> jml = new List<IJournalledMessageOutbound>();

            using (SqlConnection conn = new SqlConnection(this.connectionString))
            {
                using (SqlCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = string.Format(@"SELECT *, LEN([Body]) AS [Length] FROM {0}", this.tableNameOfJournal);

                    // if any search criteria has been entered
                    if (!(string.IsNullOrEmpty(searchText) && string.IsNullOrEmpty(label) && fromDate == null && toDate == null))
                    {
                        // criterionAdded says whether a criterion has already been added, and so
                        // whether the next one needs " AND ".
                        cmd.CommandText += " WHERE ";
                        bool criterionAdded = false;

                        if (!string.IsNullOrEmpty(searchText))
                        {
                            cmd.CommandText += "CONVERT(varchar(MAX),[Body]) LIKE @SearchText";
                            cmd.Parameters.AddWithValue("@SearchText", "%" + searchText + "%");
                            criterionAdded = true;
                        }

                        if (!string.IsNullOrEmpty(label))
                        {
                            cmd.CommandText += (criterionAdded ? " AND " : "");
                            cmd.CommandText += "[Label] LIKE @SearchLabel";
                            cmd.Parameters.AddWithValue("@SearchLabel", "%" + label + "%");
                            criterionAdded = true;
                        }

                        if (fromDate != null)
                        {
                            cmd.CommandText += (criterionAdded ? " AND " : "");
                            cmd.CommandText += "[Created] >= @FromDate";
                            cmd.Parameters.AddWithValue("@FromDate", ((DateTime)fromDate).Date);
                            criterionAdded = true;
                        }

                        if (toDate != null)
                        {
                            cmd.CommandText += (criterionAdded ? " AND " : "");
                            cmd.CommandText += "[Created] < @ToDate";
                            cmd.Parameters.AddWithValue("@ToDate", ((DateTime)toDate).Date);
                            criterionAdded = true;
                        }
                    }

                    //add the ORDER BY after the above code. This avoids having to parse localisation/language dependent meanings of strings such as "AND" or "WHERE"
                    //before the ORDER BY is added
                    cmd.CommandText += BuildOrderByClause(OrderBy);

                    conn.Open();

                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            IJournalledMessageOutbound jmo = CreateJournalledMessageOutboundFromDataReader(dr, true);
                            jml.Add(jmo);
                        }
                    }
                }
            }

            return jml;
        } 

        /// <summary>
        /// A null or blank orderBy is returned as is, and appending it adds no ordering. Otherwise
        /// the text must be ORDER BY followed by comma-separated terms, each a plain identifier or
        /// a bracketed name with an optional ASC or DESC in any case. The clause is rebuilt from
        /// those parts alone, so order by Created desc, [Label] becomes ORDER BY [Created] DESC,
        /// [Label]. Anything else, such as an expression or a second statement, throws
        /// ArgumentException.
        /// </summary>
        private static string BuildOrderByClause(string orderBy)
        {
            if (string.IsNullOrWhiteSpace(orderBy))
            {
                return orderBy;
            }

            // Singleline lets the term list span line breaks, and the lazy group followed by \s*
            // leaves trailing whitespace out of the captured list.
            Match clause = Regex.Match(orderBy, @"^\s*ORDER\s+BY\s+(.+?)\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (!clause.Success)
            {
                throw new ArgumentException("The ORDER BY clause is not in a supported format.", "OrderBy");
            }

            List<string> terms = new List<string>();
            foreach (string part in clause.Groups[1].Value.Split(','))
            {
                // A bracketed name may hold any character except ], so wrapping it in brackets
                // again below still yields a single identifier. An empty term, as from a trailing
                // comma, fails the match.
                Match term = Regex.Match(part, @"^\s*(?:\[(?<name>[^\]]+)\]|(?<name>[A-Za-z_][A-Za-z0-9_]*))(?:\s+(?<dir>ASC|DESC))?\s*$", RegexOptions.IgnoreCase);
                if (!term.Success)
                {
                    throw new ArgumentException("The ORDER BY clause is not in a supported format.", "OrderBy");
                }

                string column = "[" + term.Groups["name"].Value + "]";
                if (term.Groups["dir"].Success)
                {
                    column += " " + term.Groups["dir"].Value.ToUpperInvariant();
                }
                terms.Add(column);
            }

            return " ORDER BY " + string.Join(", ", terms);
        }
    }
}
