/*
 * Reads and updates the SQL Server table that journals inbound messages, storing per-ticket
 * metadata columns on each entry. ZalroniaInboundJournal_QItem is a journal entry with a
 * MetaDataAdded property. The journal is reached through the shared instance from Get, and its
 * readers build each QItem by filling the base message fields and then the metadata from the same
 * data reader row. A static update writes a processed message's metadata and outcome onto its
 * journal row, and GetFindCommand assembles the filtered query behind both search methods.
 */
using Welrobex.Messaging.Common;
using Welrobex.Messaging.Common.SQLServer;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia.Messaging
{
    /// <summary>
    /// A journal entry that also exposes the metadata columns through MetaDataAdded, which stays
    /// null until a reader fills it.
    /// </summary>
    public class ZalroniaInboundJournal_QItem : JournalledMessageInbound, IZalroniaMessageQueueItem_MetaData
    {
        public MetaData_MessageProperty MetaDataAdded { get; set; }

        /// <summary>
        /// Returns the same object typed as the metadata interface, so callers reach that interface
        /// without a cast.
        /// </summary>
        public IZalroniaMessageQueueItem_MetaData thisAs_IZalroniaMessageQueueItem_MetaData
        {
            get { return this; }
        }
    }

    public class ZalroniaInboundJournal : SQLServerMessageQueue_Inbound
    {
        public const string TABLE_NAME = "Zalronia_Inbound_Journal";

        /// <summary>
        /// Shared by every caller of Get; it is created once and then reused.
        /// </summary>
        private static ZalroniaInboundJournal _ZalroniaInboundJournal;

        /// <summary>
        /// Only the first call's connection string and queuing system are used. Later calls get the
        /// existing instance, and their arguments are ignored.
        /// </summary>
        public static ZalroniaInboundJournal Get(string connectionString, IMessageQueuingSystem thisIMessageQueuingSystem)
        {
            if (_ZalroniaInboundJournal == null)
            {
                _ZalroniaInboundJournal = new ZalroniaInboundJournal(connectionString, thisIMessageQueuingSystem);
            }
            return _ZalroniaInboundJournal;
        }

        /// <summary>
        /// Private, so Get is the only way to obtain a journal.
        /// </summary>
        private ZalroniaInboundJournal(string connectionString, IMessageQueuingSystem thisIMessageQueuingSystem) : base(TABLE_NAME, connectionString, thisIMessageQueuingSystem)
        {
        }


        /// <summary>
        /// Builds a relative path to the queue details page for this table, filtered by ticket
        /// number and type id.
        /// </summary>
        public static string GetATicketsURL(string TicketNumber, int TicketTypeId)
        {
            return String.Format("/Administration/MobileDevices/MessageQueues/MessageQueueDetails.aspx?queueName=Zalronia_Inbound_Journal&TicketNumber={0}&TicketTypeId={1}", TicketNumber, TicketTypeId);
        }

        /// <summary>
        /// Writes the message's metadata and OutcomeDescription onto the journal row whose
        /// Id_InTheServerInboundMessageTable equals message.Id. MetaData must be set beforehand,
        /// because every metadata parameter reads from it. The connection comes from the message
        /// context, not from a journal instance. When no row matches, the update changes nothing
        /// and no error is raised.
        /// </summary>
        public static void AddTheMetaDataTo_Zalronia_Inbound_Journal(IMessage message, InboundMessageBase MessageWithMetaDataProperty, ILog Log, string DeviceIdentifier, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            using (var con = new SqlConnection(mc.MessageQueueDatabaseConnectionString))
            {
                using (var cmd = con.CreateCommand())
                {
                    cmd.CommandText = "UPDATE Zalronia_Inbound_Journal " +
                                      "SET " +
                                          "[VehicleScheduleId] = @VehicleScheduleId, " +
                                          "[VehicleId] = @VehicleId, " +
                                          "[LoggedIn] = @LoggedIn, " +
                                          "[TicketId] = @TicketId, " +
                                          "[CurrentLoggedInTypeId] = @CurrentLoggedInTypeId," +
                                          "[VehicleRegistration] = @VehicleRegistration, " +
                                          "[DriverName] = @DriverName, " +
                                          "[AdditionalData] = @AdditionalData, " +
                                          "[TicketNumber] = @TicketNumber, " +
                                          "[TicketTypeId] = @TicketTypeId," +
                                          "[OutcomeDescription] = @OutcomeDescription" +
                                      " WHERE Id_InTheServerInboundMessageTable = @Id_InTheServerInboundMessageTable";

                    // Each of the eleven SET columns takes its value through GetValueOrDbNull.
                    // When adding a column, the SQL text and these parameters must be changed
                    // together.
                    cmd.Parameters.AddWithValue("@VehicleScheduleId", GetValueOrDbNull(MessageWithMetaDataProperty.MetaData.VehicleScheduleId));
                    cmd.Parameters.AddWithValue("@VehicleId", GetValueOrDbNull(MessageWithMetaDataProperty.MetaData.VehicleId));
                    cmd.Parameters.AddWithValue("@LoggedIn", GetValueOrDbNull(MessageWithMetaDataProperty.MetaData.LoggedIn));
                    cmd.Parameters.AddWithValue("@TicketId", GetValueOrDbNull(MessageWithMetaDataProperty.MetaData.TicketId));
                    cmd.Parameters.AddWithValue("@CurrentLoggedInTypeId", GetValueOrDbNull(MessageWithMetaDataProperty.MetaData.CurrentLoggedInTypeId));
                    cmd.Parameters.AddWithValue("@VehicleRegistration", GetValueOrDbNull(MessageWithMetaDataProperty.MetaData.VehicleRegistration));
                    cmd.Parameters.AddWithValue("@DriverName", GetValueOrDbNull(MessageWithMetaDataProperty.MetaData.DriverName));
                    cmd.Parameters.AddWithValue("@AdditionalData", GetValueOrDbNull(MessageWithMetaDataProperty.MetaData.AdditionalData));
                    cmd.Parameters.AddWithValue("@TicketNumber", GetValueOrDbNull(MessageWithMetaDataProperty.MetaData.TicketNumber));
                    cmd.Parameters.AddWithValue("@TicketTypeId", GetValueOrDbNull(MessageWithMetaDataProperty.MetaData.TicketTypeId));
                    cmd.Parameters.AddWithValue("@OutcomeDescription", GetValueOrDbNull(MessageWithMetaDataProperty.OutcomeDescription));


                    // The row key is the inbound message's own Id, which links the journal row to
                    // that message.
                    cmd.Parameters.AddWithValue("@Id_InTheServerInboundMessageTable", message.Id);

                    con.Open();

                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Hides the base method with one that also reads the metadata columns. The ref argument is
        /// first copied into an interface-typed local, because a ref argument must match its
        /// parameter type exactly. The base call fills the message fields, and then the helper
        /// fills metadata from the same row. An existing MetaDataAdded is passed in and kept, while
        /// a null one is replaced by whatever the helper produced.
        /// </summary>
        public new void CreateJournalledMessageInboundFromDataReader(SqlDataReader dr, bool NotAllDetails, ref ZalroniaInboundJournal_QItem Message)
        {
            IJournalledMessageInbound tmp = Message;
            base.CreateJournalledMessageInboundFromDataReader(dr, NotAllDetails, ref tmp);
            MetaData_MessageProperty tmpIZalroniaMessageQueueItem_MetaData = Message.MetaDataAdded;
            MetaData_MessageProperty_Helper.Populate_MessageQueueInboundMetaData_FromDataReader(dr, NotAllDetails, ref tmpIZalroniaMessageQueueItem_MetaData);
            if (Message.MetaDataAdded == null)
            {
                Message.MetaDataAdded = tmpIZalroniaMessageQueueItem_MetaData;
            }
        }

        /// <summary>
        /// Runs the same query as Find_IMessagesInbound_QItems but returns each entry's IMessage.
        /// The parameter order differs between them: SearchText comes first here and after toDate
        /// there.
        /// </summary>
        public List<IMessage> FindZalroniaInboundJournal_QItems_As_IMessages(string SearchText, string TicketNumber, string TicketTypeId, string label, bool NotAllDetails, DateTime? fromDate, DateTime? toDate, string DeviceIdentifierCSV, string OrderBy)
        {
            List<IMessage> ret = new List<IMessage>();

            ZalroniaInboundJournal_QItem Message;
            using (SqlConnection con = new SqlConnection(this.connectionString))
            using (SqlCommand cmd = GetFindCommand(TicketNumber, TicketTypeId, label, NotAllDetails, fromDate, toDate, SearchText, DeviceIdentifierCSV, OrderBy, con))
            {
                con.Open();
                using (SqlDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        // A fresh item is made for each row, so results never share state.
                        Message = new ZalroniaInboundJournal_QItem();
                        CreateJournalledMessageInboundFromDataReader(dr, NotAllDetails, ref Message);
                        ret.Add(Message.IMessage);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns full journal items including MetaDataAdded, in the order set by OrderBy.
        /// </summary>
        public List<ZalroniaInboundJournal_QItem> Find_IMessagesInbound_QItems(string TicketNumber, string TicketTypeId, string label, bool NotAllDetails, DateTime? fromDate, DateTime? toDate, string SearchText, string DeviceIdentifierCSV, string OrderBy)
        {
            List<ZalroniaInboundJournal_QItem> ret = new List<ZalroniaInboundJournal_QItem>();

            ZalroniaInboundJournal_QItem Message;
            using (SqlConnection con = new SqlConnection(this.connectionString))
            using (SqlCommand cmd = GetFindCommand(TicketNumber, TicketTypeId, label, NotAllDetails, fromDate, toDate, SearchText, DeviceIdentifierCSV, OrderBy, con))
            {
                con.Open();
                using (SqlDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        Message = new ZalroniaInboundJournal_QItem();

                            CreateJournalledMessageInboundFromDataReader(dr, NotAllDetails, ref Message);

                            ret.Add(Message);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns the entry with the given Id, or null when there is none. If several rows
        /// matched, the last one read would win. A null JournalId is bound as DBNull.
        /// </summary>
        public ZalroniaInboundJournal_QItem GetZalroniaInboundJournal_QItem(string JournalId)
        {
            ZalroniaInboundJournal_QItem ret = null;
            using (SqlConnection con = new SqlConnection(this.connectionString))
            {
                SqlCommand cmd = con.CreateCommand();
                // The extra Length column carries the body length alongside every stored column,
                // matching the find query.
                cmd.CommandText = string.Format("SELECT *, LEN([Body]) AS [Length] FROM {0} WHERE Id = @JournalId", TABLE_NAME);
                cmd.Parameters.AddWithValue("@JournalId", (object)JournalId ?? DBNull.Value);

                con.Open();
                using (SqlDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        ret = new ZalroniaInboundJournal_QItem();
                        CreateJournalledMessageInboundFromDataReader(dr, false, ref ret);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Builds a SELECT over the journal whose WHERE clause joins each supplied filter with AND.
        /// Null or empty filter strings are skipped, and when nothing applies, 1 = 1 keeps the
        /// WHERE valid. OrderBy is appended exactly as given, so it must carry its own leading
        /// space and ORDER BY keyword, or be empty. The caller owns the returned command and
        /// disposes it.
        /// </summary>
        private SqlCommand GetFindCommand(string TicketNumber, string TicketTypeId, string label, bool NotAllDetails, DateTime? fromDate, DateTime? toDate, string SearchText, string DeviceIdentifierCSV, string OrderBy, SqlConnection con)
        {
            SqlCommand cmd = con.CreateCommand();
            cmd.CommandText = string.Format("SELECT *, LEN([Body]) AS [Length] FROM {0}", TABLE_NAME);
            cmd.CommandText += " WHERE ";
            bool HasClause = false;
            if (string.IsNullOrEmpty(SearchText) == false)
            {
                // Body is converted to varchar(MAX) so LIKE can apply. The search text is wrapped
                // in %, so "abc" becomes "%abc%" for a substring match.
                cmd.CommandText += "CONVERT(varchar(MAX),[Body]) LIKE @SearchText";
                cmd.Parameters.AddWithValue("@SearchText", "%" + SearchText + "%");
                HasClause = true;
            }
            if (string.IsNullOrEmpty(TicketNumber) == false)
            {
                if (HasClause)
                {
                    cmd.CommandText += " AND ";
                }
                cmd.CommandText += "[TicketNumber] = @TicketNumber ";
                cmd.Parameters.AddWithValue("@TicketNumber", TicketNumber);
                HasClause = true;
            }
            if (string.IsNullOrEmpty(TicketTypeId) == false)
            {
                if (HasClause)
                {
                    cmd.CommandText += " AND ";
                }
                cmd.CommandText += "[TicketTypeId] = @TicketTypeId ";
                cmd.Parameters.AddWithValue("@TicketTypeId", TicketTypeId);
                HasClause = true;
            }
            if (string.IsNullOrEmpty(label) == false)
            {
                if (HasClause)
                {
                    cmd.CommandText += " AND ";
                }
                // The label is also matched as a substring rather than exactly.
                cmd.CommandText += "[Label] LIKE @SearchLabel";
                cmd.Parameters.AddWithValue("@SearchLabel", "%" + label + "%");
                HasClause = true;
            }
            if (string.IsNullOrWhiteSpace(DeviceIdentifierCSV) == false)
            {
                if (HasClause)
                {
                    cmd.CommandText += " AND ";
                }
                // Each comma-separated id gets its own parameter after spaces and single quotes
                // are trimmed. For example, " 'A1', B2" binds @DeviceIdentifier0 = A1 and
                // @DeviceIdentifier1 = B2, giving IN ( @DeviceIdentifier0, @DeviceIdentifier1 ).
                string[] DeviceIdentifiers = DeviceIdentifierCSV.Split(',');
                List<string> DeviceIdentifierParameterNames = new List<string>();
                for (int i = 0; i < DeviceIdentifiers.Length; i++)
                {
                    string ParameterName = "@DeviceIdentifier" + i;
                    cmd.Parameters.AddWithValue(ParameterName, DeviceIdentifiers[i].Trim().Trim('\''));
                    DeviceIdentifierParameterNames.Add(ParameterName);
                }
                cmd.CommandText += string.Format(" [DeviceIdentifier] IN ( {0} ) ", string.Join(", ", DeviceIdentifierParameterNames));
                HasClause = true;
            }
            if (fromDate.HasValue)
            {
                if (HasClause)
                {
                    cmd.CommandText += " AND ";
                }
                // Only the date part of fromDate is used, and the lower bound is inclusive.
                cmd.CommandText += "[Created] >= '" + fromDate.Value.ToString("yyyy-MM-dd") + "'";
                HasClause = true;
            }
            if (toDate.HasValue)
            {
                if (HasClause)
                {
                    cmd.CommandText += " AND ";
                }
                // The upper bound is exclusive, so passing a toDate leaves out rows created on
                // that day itself.
                cmd.CommandText += "[Created] < '" + toDate.Value.ToString("yyyy-MM-dd") + "'";
                HasClause = true;
            }
            if (HasClause == false)
            {
                cmd.CommandText += "1 = 1 ";
            }

            cmd.CommandText += OrderBy;

            return cmd;
        }
    }
}
