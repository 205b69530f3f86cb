/*
 * Serves one TDS client over its socket. Each message is read whole from its packets and answered
 * into a fresh TdsWriter. The reply is sent back split to the negotiated packet size. SQL batches,
 * RPC calls and transaction requests run on a SqlEngine that is opened at the first request after
 * login.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>
    /// One client connection: reads TDS packets, logs the client in, and answers SQL batches,
    /// RPC calls and transaction-manager requests from its own SQLite session.
    /// </summary>
    public class TdsSession : IResultSink
    {
        private const byte PacketSqlBatch = 0x01;
        private const byte PacketRpc = 0x03;
        private const byte PacketReply = 0x04;
        private const byte PacketAttention = 0x06;
        private const byte PacketTransactionManager = 0x0E;
        private const byte PacketLogin7 = 0x10;
        private const byte PacketPreLogin = 0x12;

        /// <summary>Whether each batch and RPC call is written to the console.</summary>
        public static bool Log;

        private readonly TcpClient client;
        private readonly string dataFolder;
        private NetworkStream stream;
        private int packetSize = 4096;
        private SqlEngine engine;
        private string database;
        private TdsWriter reply = new TdsWriter();
        private bool inProc;
        private long transactionDescriptor;

        public TdsSession(TcpClient client, string dataFolder)
        {
            this.client = client;
            this.dataFolder = dataFolder;
        }

        public void Run()
        {
            try
            {
                stream = client.GetStream();
                byte type;
                byte status;
                byte[] message;
                while (ReadMessage(out type, out status, out message))
                {
                    reply = new TdsWriter();
                    if ((status & 0x18) != 0 && engine != null)
                    {
                        // A pooled connection is handed out again: session settings go back to their defaults.
                        engine.ResetSession((status & 0x10) == 0);
                    }
                    switch (type)
                    {
                        case PacketPreLogin:
                            WritePreLoginReply();
                            break;
                        case PacketLogin7:
                            if (!Login(message))
                            {
                                Send();
                                return;
                            }
                            break;
                        case PacketSqlBatch:
                            if (OpenEngine())
                            {
                                SqlBatch(message);
                            }
                            break;
                        case PacketRpc:
                            if (OpenEngine())
                            {
                                Rpc(message);
                            }
                            break;
                        case PacketTransactionManager:
                            if (OpenEngine())
                            {
                                TransactionManager(message);
                            }
                            break;
                        case PacketAttention:
                            reply.Done(TdsWriter.DoneAttention, 0, 0, TdsWriter.TokenDone);
                            break;
                        default:
                            Error(50000, "The stand-in does not handle TDS packet type " + type + ".");
                            reply.Done(TdsWriter.DoneError, 0, 0, TdsWriter.TokenDone);
                            break;
                    }
                    Send();
                }
            }
            catch (IOException)
            {
            }
            catch (SocketException)
            {
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Session ended: " + ex);
            }
            finally
            {
                if (engine != null)
                {
                    engine.Dispose();
                }
                client.Close();
            }
        }

        private bool ReadMessage(out byte type, out byte status, out byte[] message)
        {
            var body = new MemoryStream();
            type = 0;
            status = 0;
            var header = new byte[8];
            while (true)
            {
                if (!ReadExactly(header, 8))
                {
                    message = null;
                    return false;
                }
                if (body.Length == 0)
                {
                    // The first packet's status carries the reset-connection flags.
                    status = header[1];
                }
                type = header[0];
                int length = (header[2] << 8) | header[3];
                var data = new byte[length - 8];
                if (!ReadExactly(data, data.Length))
                {
                    message = null;
                    return false;
                }
                body.Write(data, 0, data.Length);
                if ((header[1] & 0x01) != 0)
                {
                    break;
                }
            }
            message = body.ToArray();
            return true;
        }

        private bool ReadExactly(byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0)
                {
                    return false;
                }
                read += n;
            }
            return true;
        }

        private void Send()
        {
            byte[] data = reply.ToArray();
            int max = packetSize - 8;
            int offset = 0;
            byte packetId = 1;
            do
            {
                int chunk = Math.Min(max, data.Length - offset);
                bool last = offset + chunk >= data.Length;
                var packet = new byte[chunk + 8];
                packet[0] = PacketReply;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((chunk + 8) >> 8);
                packet[3] = (byte)(chunk + 8);
                packet[4] = 0;
                packet[5] = 0x33;
                packet[6] = packetId++;
                packet[7] = 0;
                Buffer.BlockCopy(data, offset, packet, 8, chunk);
                stream.Write(packet, 0, packet.Length);
                offset += chunk;
            }
            while (offset < data.Length);
            stream.Flush();
        }

        private void WritePreLoginReply()
        {
            // VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS, then the terminator.
            var options = new List<KeyValuePair<byte, byte[]>>
            {
                new KeyValuePair<byte, byte[]>(0x00, new byte[] { 11, 0, 0x0B, 0xB8, 0, 0 }),
                new KeyValuePair<byte, byte[]>(0x01, new byte[] { 0x02 }),
                new KeyValuePair<byte, byte[]>(0x02, new byte[] { 0x00 }),
                new KeyValuePair<byte, byte[]>(0x03, new byte[0]),
                new KeyValuePair<byte, byte[]>(0x04, new byte[] { 0x00 }),
            };
            int offset = options.Count * 5 + 1;
            var header = new MemoryStream();
            var data = new MemoryStream();
            foreach (var option in options)
            {
                header.WriteByte(option.Key);
                header.WriteByte((byte)(offset >> 8));
                header.WriteByte((byte)offset);
                header.WriteByte((byte)(option.Value.Length >> 8));
                header.WriteByte((byte)option.Value.Length);
                data.Write(option.Value, 0, option.Value.Length);
                offset += option.Value.Length;
            }
            header.WriteByte(0xFF);
            reply.Raw(header.ToArray());
            reply.Raw(data.ToArray());
        }

        private static string LoginString(byte[] message, int position)
        {
            int offset = BitConverter.ToUInt16(message, position);
            int length = BitConverter.ToUInt16(message, position + 2);
            return Encoding.Unicode.GetString(message, offset, length * 2);
        }

        private bool Login(byte[] message)
        {
            // The login is accepted without any check of user name or password, where SQL Server
            // rejects bad credentials with login error 18456.
            int requestedPacketSize = BitConverter.ToInt32(message, 8);
            string database = LoginString(message, 68);
            if (string.IsNullOrEmpty(database))
            {
                database = "master";
            }
            // The only check at login is that the name can be a file name. The database itself is
            // opened later by SqlEngine, whereas SQL Server checks that the database exists and
            // can be opened before it acknowledges the login.
            if (database.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                Error(4060, "Cannot open database \"" + database + "\" requested by the login. The login failed.");
                reply.Done(TdsWriter.DoneError, 0, 0, TdsWriter.TokenDone);
                return false;
            }
            // The SQLite file is opened at the first request, so that the login is answered at
            // once: Mono's SqlClient reads the answer to its login without waiting for it.
            this.database = database;
            if (requestedPacketSize >= 512 && requestedPacketSize <= 32767)
            {
                packetSize = requestedPacketSize;
            }
            reply.EnvChangeString(1, database, "master");
            reply.EnvChangeCollation();
            reply.EnvChangeString(4, packetSize.ToString(), "4096");
            reply.LoginAck();
            reply.Done(0, 0, 0, TdsWriter.TokenDone);
            return true;
        }

        /// <summary>Opens the session's database on first use; false (with the error written) if it cannot.</summary>
        private bool OpenEngine()
        {
            if (engine != null)
            {
                return true;
            }
            try
            {
                engine = new SqlEngine(dataFolder, database);
                return true;
            }
            catch (Exception ex)
            {
                Error(4060, "Cannot open database \"" + database + "\". " + ex.Message);
                reply.Done(TdsWriter.DoneError, 0, 0, TdsWriter.TokenDone);
                return false;
            }
        }

        private static int SkipAllHeaders(byte[] message)
        {
            if (message.Length >= 4)
            {
                int total = BitConverter.ToInt32(message, 0);
                if (total >= 4 && total <= message.Length && total < 1024)
                {
                    return total;
                }
            }
            return 0;
        }

        private void SqlBatch(byte[] message)
        {
            int start = SkipAllHeaders(message);
            string sql = Encoding.Unicode.GetString(message, start, message.Length - start);
            inProc = false;
            if (Log)
            {
                Console.WriteLine("-- batch\n" + sql);
            }
            bool ok = engine.Execute(sql, new Dictionary<string, Variable>(StringComparer.OrdinalIgnoreCase), this);
            reply.Done(ok ? 0 : TdsWriter.DoneError, 0, 0, TdsWriter.TokenDone);
        }

        private void Rpc(byte[] message)
        {
            var reader = new TdsReader(message, SkipAllHeaders(message));
            bool first = true;
            while (!reader.AtEnd)
            {
                if (!first)
                {
                    // Batched RPC calls are separated by 0x80 (or 0xFF).
                    reader.ReadByte();
                    if (reader.AtEnd)
                    {
                        break;
                    }
                }
                first = false;
                string procedure;
                int nameLength = reader.ReadUInt16();
                if (nameLength == 0xFFFF)
                {
                    int procId = reader.ReadUInt16();
                    // Of the procedure IDs, only the one for sp_executesql is mapped. Any other ID
                    // becomes the literal name "procid N" and is run as an EXEC of that name,
                    // whereas SQL Server runs the matching system procedure, such as its prepare
                    // and execute calls.
                    procedure = procId == 10 ? "sp_executesql" : "procid " + procId;
                }
                else
                {
                    procedure = reader.ReadUnicode(nameLength);
                }
                reader.ReadUInt16();
                var parameters = new List<Variable>();
                while (!reader.AtEnd && reader.Peek() != 0x80 && reader.Peek() != 0xFF)
                {
                    parameters.Add(reader.ReadParameter());
                }
                RunRpc(procedure, parameters);
            }
        }

        private void RunRpc(string procedure, List<Variable> parameters)
        {
            inProc = true;
            bool ok;
            var variables = new Dictionary<string, Variable>(StringComparer.OrdinalIgnoreCase);
            string name = procedure.Replace("[", "").Replace("]", "");
            if (name.StartsWith("sys.", StringComparison.OrdinalIgnoreCase))
            {
                name = name.Substring(4);
            }
            if (name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) && parameters.Count > 0)
            {
                string sql = Convert.ToString(parameters[0].Value);
                string declarations = parameters.Count > 1 ? Convert.ToString(parameters[1].Value) : "";
                var declared = SqlEngine.ParseParameterDeclarations(declarations);
                for (int i = 2; i < parameters.Count; i++)
                {
                    Variable p = parameters[i];
                    string typeName;
                    if (declared.TryGetValue(p.Name, out typeName))
                    {
                        p.TypeName = typeName;
                    }
                    variables[p.Name] = p;
                }
                if (Log)
                {
                    Console.WriteLine("-- sp_executesql (" + declarations + ")\n" + sql);
                }
                ok = engine.Execute(sql, variables, this);
            }
            else
            {
                var call = new StringBuilder("EXEC " + procedure);
                for (int i = 0; i < parameters.Count; i++)
                {
                    variables[parameters[i].Name] = parameters[i];
                    call.Append(i == 0 ? " " : ", ").Append(parameters[i].Name);
                }
                ok = engine.Execute(call.ToString(), variables, this);
            }
            if (ok)
            {
                var part = new TdsWriter();
                try
                {
                    // A successful call always returns status 0, and a failed one always returns
                    // -6, where SQL Server returns the value the procedure itself gave with
                    // RETURN.
                    part.ReturnStatus(0);
                    int ordinal = 0;
                    foreach (Variable p in parameters)
                    {
                        if (p.Output)
                        {
                            part.ReturnValue(ordinal, p);
                        }
                        ordinal++;
                    }
                    reply.Raw(part.ToArray());
                }
                catch (InvalidOperationException ex)
                {
                    Error(8114, ex.Message);
                    ok = false;
                }
            }
            if (!ok)
            {
                reply.ReturnStatus(-6);
            }
            reply.Done(ok ? 0 : TdsWriter.DoneError, 0, 0, TdsWriter.TokenDoneProc);
        }

        private void TransactionManager(byte[] message)
        {
            int position = SkipAllHeaders(message);
            int request = BitConverter.ToUInt16(message, position);
            try
            {
                switch (request)
                {
                    case 5:
                        engine.BeginTransaction();
                        transactionDescriptor++;
                        reply.EnvChangeTransaction(8, transactionDescriptor, 0);
                        break;
                    case 7:
                        engine.CommitTransaction();
                        reply.EnvChangeTransaction(9, 0, transactionDescriptor);
                        break;
                    case 8:
                        engine.RollbackTransaction();
                        reply.EnvChangeTransaction(10, 0, transactionDescriptor);
                        break;
                    case 6:
                        break;
                    default:
                        Error(50000, "The stand-in does not handle transaction-manager request " + request + ".");
                        reply.Done(TdsWriter.DoneError, 0, 0, TdsWriter.TokenDone);
                        return;
                }
                reply.Done(0, 0, 0, TdsWriter.TokenDone);
            }
            catch (Exception ex)
            {
                Error(3902, ex.Message);
                reply.Done(TdsWriter.DoneError, 0, 0, TdsWriter.TokenDone);
            }
        }

        public void ResultSet(List<ColumnInfo> columns, List<object[]> rows)
        {
            // The result set is written apart first, so that a value that cannot be sent leaves
            // no half-written rows in the reply.
            var part = new TdsWriter();
            part.ColumnMetadata(columns);
            foreach (object[] row in rows)
            {
                part.Row(columns, row);
            }
            reply.Raw(part.ToArray());
            reply.Done(TdsWriter.DoneCount | TdsWriter.DoneMore, 0xC1, rows.Count, inProc ? TdsWriter.TokenDoneInProc : TdsWriter.TokenDone);
        }

        public void RowCount(long count, bool counted)
        {
            reply.Done(TdsWriter.DoneMore | (counted ? TdsWriter.DoneCount : 0), 0xC3, count, inProc ? TdsWriter.TokenDoneInProc : TdsWriter.TokenDone);
        }

        public void Error(int number, string text)
        {
            reply.Error(number, text);
        }

        public void DatabaseChanged(string newName, string oldName)
        {
            reply.EnvChangeString(1, newName, oldName);
        }

        public void TransactionChanged(int type)
        {
            if (type == 8)
            {
                transactionDescriptor++;
                reply.EnvChangeTransaction(8, transactionDescriptor, 0);
            }
            else
            {
                reply.EnvChangeTransaction(type, 0, transactionDescriptor);
            }
        }
    }
}
