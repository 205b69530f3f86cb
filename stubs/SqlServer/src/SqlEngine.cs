/*
 * Runs T-SQL batches for one session on one SQLite file. The Parser splits a batch into
 * statements. Control of flow, variables, cursors and transactions are handled in this class.
 * Every other statement goes through the Translator to SQLite, with variables bound as parameters.
 * Unlike SQL Server, it runs no stored procedure but sp_executesql, its catalog views know only
 * the dbo schema, and identity columns are imitated with a side table and an insert trigger.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    public class Scope
    {
        public Dictionary<string, Variable> Variables;

        public Scope(Dictionary<string, Variable> variables)
        {
            Variables = variables;
        }
    }

    internal enum Flow
    {
        Normal,
        Break,
        Continue,
        Return
    }

    /// <summary>
    /// Runs T-SQL batches on one SQLite database: control of flow, variables and cursors here,
    /// each statement rewritten by the Translator and run by SQLite.
    /// </summary>
    public class SqlEngine : IDisposable
    {
        private const string IdentityTable = "__standin_identity";

        private readonly string dataFolder;
        private SqliteConnection connection;
        private readonly Dictionary<string, Variable> cursors = new Dictionary<string, Variable>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, Dictionary<string, string>> schema;
        private Dictionary<string, string> identityColumns;
        private long schemaVersion = -1;
        private object scopeIdentity = DBNull.Value;
        private bool noCount;

        public string Database { get; private set; }
        public int FetchStatus = -1;
        public long LastRowCount;
        public int TransactionDepth;

        static SqlEngine()
        {
            Functions.Register();
        }

        public SqlEngine(string dataFolder, string database)
        {
            this.dataFolder = dataFolder;
            Open(database);
        }

        private void Open(string database)
        {
            Database = database;
            schema = null;
            schemaVersion = -1;
            scopeIdentity = DBNull.Value;
            // Any name gives a file, so an unknown database is created empty on first use, where
            // SQL Server refuses a login to an unknown Initial Catalog and a USE of an unknown
            // name.
            string file = Path.GetFullPath(Path.Combine(dataFolder, database + ".sqlite"));
            KeepOpen(file);
            connection = Connect(file);
            CreateCatalogViews();
        }

        public void Dispose()
        {
            connection.Dispose();
        }

        private static readonly Dictionary<string, SqliteConnection> anchors = new Dictionary<string, SqliteConnection>();

        /// <summary>
        /// The first connection to a file stays open while the stand-in runs, so a session that
        /// ends is never the last connection: the last one to close takes the whole file to
        /// checkpoint its write-ahead log, and a session opening then would find it locked.
        /// It also puts the file in write-ahead-log mode and adds the identity table.
        /// </summary>
        private static void KeepOpen(string file)
        {
            lock (anchors)
            {
                if (anchors.ContainsKey(file))
                {
                    return;
                }
                SqliteConnection anchor = Connect(file);
                using (var command = new SqliteCommand("PRAGMA journal_mode = WAL", anchor))
                {
                    command.ExecuteNonQuery();
                }
                using (var command = new SqliteCommand("CREATE TABLE IF NOT EXISTS " + IdentityTable + " (table_name TEXT PRIMARY KEY COLLATE NOCASE, column_name TEXT, last_value INTEGER)", anchor))
                {
                    command.ExecuteNonQuery();
                }
                anchors[file] = anchor;
            }
        }

        private static SqliteConnection Connect(string file)
        {
            // Mono.Data.Sqlite sets the journal mode at every open: DELETE unless told otherwise.
            var connection = new SqliteConnection("Data Source=" + file + ";Version=3;Journal Mode=WAL;Synchronous=Normal;Default Timeout=30");
            connection.Open();
            // A statement that finds the file locked by another session waits up to 30 seconds,
            // then fails with SQLite's busy error, which reaches the client as error 50000; SQL
            // Server by default waits for a lock without limit.
            using (var command = new SqliteCommand("PRAGMA busy_timeout = 30000", connection))
            {
                command.ExecuteNonQuery();
            }
            return connection;
        }

        private void Run(string sql)
        {
            using (var command = new SqliteCommand(sql, connection))
            {
                command.ExecuteNonQuery();
            }
        }

        private void CreateCatalogViews()
        {
            string userObjects = UserObjects("");
            string db = Lexer.Quote(Database);
            Run("CREATE TEMP VIEW sysobjects AS SELECT rowid AS id, name AS name, CASE type WHEN 'table' THEN 'U' WHEN 'view' THEN 'V' ELSE 'TR' END AS xtype, CASE type WHEN 'table' THEN 'U' WHEN 'view' THEN 'V' ELSE 'TR' END AS type, 1 AS uid FROM main.sqlite_master WHERE type IN ('table', 'view', 'trigger') AND " + userObjects);
            Run("CREATE TEMP VIEW sys_objects AS SELECT rowid AS object_id, name AS name, 1 AS schema_id, CASE type WHEN 'table' THEN 'U' WHEN 'view' THEN 'V' ELSE 'TR' END AS type, CASE type WHEN 'table' THEN 'USER_TABLE' WHEN 'view' THEN 'VIEW' ELSE 'SQL_TRIGGER' END AS type_desc FROM main.sqlite_master WHERE type IN ('table', 'view', 'trigger') AND " + userObjects);
            Run("CREATE TEMP VIEW sys_tables AS SELECT rowid AS object_id, name AS name, 1 AS schema_id, 'U' AS type, 'USER_TABLE' AS type_desc FROM main.sqlite_master WHERE type = 'table' AND " + userObjects);
            Run("CREATE TEMP VIEW sys_views AS SELECT rowid AS object_id, name AS name, 1 AS schema_id FROM main.sqlite_master WHERE type = 'view'");
            Run("CREATE TEMP VIEW sys_columns AS SELECT m.rowid AS object_id, p.name AS name, p.cid + 1 AS column_id, CASE WHEN p.\"notnull\" THEN 0 ELSE 1 END AS is_nullable, p.type AS type_name FROM main.sqlite_master m JOIN pragma_table_info(m.name) p WHERE m.type IN ('table', 'view') AND " + UserObjects("m."));
            // Every index is reported as type 2, nonclustered, even for a primary key, where SQL
            // Server reports a clustered index as type 1; SQLite's own automatic indexes are
            // listed too, as this view has no name filter.
            Run("CREATE TEMP VIEW sys_indexes AS SELECT t.rowid AS object_id, i.name AS name, i.rowid AS index_id, 2 AS type FROM main.sqlite_master i JOIN main.sqlite_master t ON t.name = i.tbl_name AND t.type = 'table' WHERE i.type = 'index'");
            Run("CREATE TEMP VIEW sys_schemas AS SELECT 1 AS schema_id, 'dbo' AS name");
            Run("CREATE TEMP VIEW sys_databases AS SELECT 1 AS database_id, " + db + " AS name");
            Run("CREATE TEMP VIEW information_schema_tables AS SELECT " + db + " AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA, name AS TABLE_NAME, CASE type WHEN 'view' THEN 'VIEW' ELSE 'BASE TABLE' END AS TABLE_TYPE FROM main.sqlite_master WHERE type IN ('table', 'view') AND " + userObjects);
            // CHARACTER_MAXIMUM_LENGTH is always NULL here, where SQL Server gives the declared
            // length of character columns.
            Run("CREATE TEMP VIEW information_schema_columns AS SELECT " + db + " AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA, m.name AS TABLE_NAME, p.name AS COLUMN_NAME, p.cid + 1 AS ORDINAL_POSITION, p.dflt_value AS COLUMN_DEFAULT, CASE WHEN p.\"notnull\" THEN 'NO' ELSE 'YES' END AS IS_NULLABLE, lower(trim(substr(p.type, 1, instr(p.type || '(', '(') - 1))) AS DATA_TYPE, NULL AS CHARACTER_MAXIMUM_LENGTH FROM main.sqlite_master m JOIN pragma_table_info(m.name) p WHERE m.type IN ('table', 'view') AND " + UserObjects("m."));
        }

        private static string UserObjects(string prefix)
        {
            return prefix + "name NOT LIKE 'sqlite!_%' ESCAPE '!' AND " + prefix + "name NOT LIKE '!_!_standin%' ESCAPE '!'";
        }

        public static string ParameterName(string variable)
        {
            return "@" + variable.TrimStart('@').ToLowerInvariant();
        }

        public string ScopeIdentityText
        {
            get
            {
                return scopeIdentity is DBNull ? "NULL" : Convert.ToString(scopeIdentity, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>"@p0 int,@p1 nvarchar(4000) OUTPUT" to names and types.</summary>
        public static Dictionary<string, string> ParseParameterDeclarations(string declarations)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (string.IsNullOrWhiteSpace(declarations))
            {
                return result;
            }
            List<Token> tokens = Lexer.Tokenize(declarations);
            foreach (List<Token> part in Parser.SplitTopLevel(tokens, 0, tokens.Count))
            {
                if (part.Count < 2)
                {
                    continue;
                }
                int end = part.Count;
                while (end > 1 && (part[end - 1].Is("OUTPUT") || part[end - 1].Is("OUT") || part[end - 1].Is("READONLY")))
                {
                    end--;
                }
                result[part[0].Text] = Lexer.Join(part, 1, end).Replace("[", "").Replace("]", "");
            }
            return result;
        }

        // ---- Schema knowledge ------------------------------------------------------------

        private bool schemaChecked;

        private void LoadSchema()
        {
            if (schemaChecked && schema != null)
            {
                return;
            }
            schemaChecked = true;
            long version;
            using (var command = new SqliteCommand("PRAGMA schema_version", connection))
            {
                version = Convert.ToInt64(command.ExecuteScalar());
            }
            if (version == schemaVersion && schema != null)
            {
                return;
            }
            schemaVersion = version;
            schema = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
            using (var command = new SqliteCommand("SELECT m.name, p.name, p.type FROM main.sqlite_master m JOIN pragma_table_info(m.name) p WHERE m.type IN ('table', 'view')", connection))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    string table = reader.GetString(0);
                    Dictionary<string, string> columns;
                    if (!schema.TryGetValue(table, out columns))
                    {
                        columns = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        schema[table] = columns;
                    }
                    columns[reader.GetString(1)] = reader.IsDBNull(2) ? "" : reader.GetString(2);
                }
            }
            identityColumns = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            using (var command = new SqliteCommand("SELECT table_name, column_name FROM " + IdentityTable, connection))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    identityColumns[reader.GetString(0)] = reader.GetString(1);
                }
            }
        }

        /// <summary>Whether a column of this name holds text, in the statement's tables if it is there.</summary>
        public bool IsTextColumn(string column, List<string> tables)
        {
            string typeName = ColumnTypeName(column, tables);
            SqlType type = SqlType.FromTypeName(typeName);
            return type != null && type.Kind == SqlKind.String;
        }

        /// <summary>The declared type of a column, looked for in the given tables first, then in all.</summary>
        public string ColumnTypeName(string column, List<string> tables)
        {
            LoadSchema();
            string typeName;
            if (tables != null)
            {
                foreach (string table in tables)
                {
                    Dictionary<string, string> columns;
                    if (schema.TryGetValue(table, out columns) && columns.TryGetValue(column, out typeName))
                    {
                        return typeName;
                    }
                }
            }
            foreach (Dictionary<string, string> columns in schema.Values)
            {
                if (columns.TryGetValue(column, out typeName))
                {
                    return typeName;
                }
            }
            return null;
        }

        /// <summary>What sp_reset_connection does: options back to their defaults, cursors closed, an open transaction rolled back.</summary>
        public void ResetSession(bool rollback)
        {
            noCount = false;
            cursors.Clear();
            cursorQueries.Clear();
            scopeIdentity = DBNull.Value;
            FetchStatus = -1;
            LastRowCount = 0;
            if (rollback && TransactionDepth > 0)
            {
                TransactionDepth = 0;
                Run("ROLLBACK");
            }
        }

        // ---- Transactions ----------------------------------------------------------------

        public void BeginTransaction()
        {
            if (TransactionDepth == 0)
            {
                // BEGIN IMMEDIATE takes SQLite's write lock on the whole file at once, so while
                // one session's transaction is open, the writes of every other session wait, where
                // SQL Server locks only the rows and pages touched.
                Run("BEGIN IMMEDIATE");
            }
            TransactionDepth++;
        }

        public void CommitTransaction()
        {
            if (TransactionDepth == 0)
            {
                throw new SqlError(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            }
            TransactionDepth--;
            if (TransactionDepth == 0)
            {
                Run("COMMIT");
            }
        }

        public void RollbackTransaction()
        {
            if (TransactionDepth == 0)
            {
                throw new SqlError(3903, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            }
            TransactionDepth = 0;
            Run("ROLLBACK");
        }

        // ---- Batches ---------------------------------------------------------------------

        /// <summary>Runs a batch; results and errors go to the sink. False when it stopped on an error.</summary>
        public bool Execute(string sql, Dictionary<string, Variable> variables, IResultSink sink)
        {
            schemaChecked = false;
            // Any error ends the rest of the batch, where SQL Server ends only the failing
            // statement for many errors, such as a duplicate key or a NULL in a NOT NULL column,
            // and runs on.
            try
            {
                List<Statement> statements = new Parser(Lexer.Tokenize(sql)).ParseBatch();
                var scope = new Scope(variables);
                foreach (Statement statement in statements)
                {
                    if (Run(statement, scope, sink) == Flow.Return)
                    {
                        break;
                    }
                }
                return true;
            }
            catch (SqlError ex)
            {
                sink.Error(ex.Number, ex.Message);
            }
            catch (SqliteException ex)
            {
                string message = ex.Message.Replace("SQLite error", "").Trim();
                sink.Error(ErrorNumber(message), ServerMessage(message));
            }
            catch (Exception ex)
            {
                sink.Error(50000, ex.Message);
            }
            return false;
        }

        /// <summary>SQL Server's wording of the commonest SQLite errors.</summary>
        private static string ServerMessage(string message)
        {
            var m = System.Text.RegularExpressions.Regex.Match(message, @"^no such table: (?:main\.)?(.+)$");
            if (m.Success)
            {
                return "Invalid object name '" + m.Groups[1].Value + "'.";
            }
            m = System.Text.RegularExpressions.Regex.Match(message, @"^no such column: (.+)$");
            if (m.Success)
            {
                return "Invalid column name '" + m.Groups[1].Value + "'.";
            }
            m = System.Text.RegularExpressions.Regex.Match(message, @"^UNIQUE constraint failed: (\w+)\.(.+)$");
            if (m.Success)
            {
                // The parentheses hold the column list from SQLite's message, where SQL Server
                // names the constraint and shows the duplicate key values.
                return "Violation of PRIMARY KEY or UNIQUE KEY constraint. Cannot insert duplicate key in object 'dbo." + m.Groups[1].Value + "' (" + m.Groups[2].Value + ").";
            }
            m = System.Text.RegularExpressions.Regex.Match(message, @"^NOT NULL constraint failed: (\w+)\.(\w+)$");
            if (m.Success)
            {
                return "Cannot insert the value NULL into column '" + m.Groups[2].Value + "', table '" + m.Groups[1].Value + "'; column does not allow nulls.";
            }
            return message;
        }

        private static int ErrorNumber(string message)
        {
            if (message.Contains("no such table"))
            {
                return 208;
            }
            if (message.Contains("no such column"))
            {
                return 207;
            }
            if (message.Contains("UNIQUE constraint"))
            {
                return 2627;
            }
            if (message.Contains("NOT NULL constraint"))
            {
                return 515;
            }
            if (message.Contains("already exists"))
            {
                return 2714;
            }
            if (message.Contains("syntax error"))
            {
                return 102;
            }
            return 50000;
        }

        private Flow Run(Statement statement, Scope scope, IResultSink sink)
        {
            var block = statement as BlockStatement;
            if (block != null)
            {
                foreach (Statement inner in block.Statements)
                {
                    Flow flow = Run(inner, scope, sink);
                    if (flow != Flow.Normal)
                    {
                        return flow;
                    }
                }
                return Flow.Normal;
            }
            var ifStatement = statement as IfStatement;
            if (ifStatement != null)
            {
                if (Condition(ifStatement.Condition, scope))
                {
                    return Run(ifStatement.Then, scope, sink);
                }
                return ifStatement.Else != null ? Run(ifStatement.Else, scope, sink) : Flow.Normal;
            }
            var whileStatement = statement as WhileStatement;
            if (whileStatement != null)
            {
                while (Condition(whileStatement.Condition, scope))
                {
                    Flow flow = Run(whileStatement.Body, scope, sink);
                    if (flow == Flow.Break)
                    {
                        break;
                    }
                    if (flow == Flow.Return)
                    {
                        return flow;
                    }
                }
                return Flow.Normal;
            }
            var declare = statement as DeclareStatement;
            if (declare != null)
            {
                for (int i = 0; i < declare.Variables.Count; i++)
                {
                    Variable variable = declare.Variables[i];
                    // Each run of DECLARE makes a new variable with a NULL value, so a DECLARE
                    // without an initial value inside a WHILE body clears the variable on every
                    // pass, and a second DECLARE of a name raises no error; SQL Server declares
                    // once per batch, keeps the value across passes and rejects a repeated name
                    // with error 134.
                    var declared = new Variable { Name = variable.Name, TypeName = variable.TypeName };
                    scope.Variables[variable.Name] = declared;
                    if (declare.Initial[i] != null)
                    {
                        declared.Value = Coerce(Evaluate(declare.Initial[i], scope), declared.TypeName);
                    }
                }
                return Flow.Normal;
            }
            var declareCursor = statement as DeclareCursorStatement;
            if (declareCursor != null)
            {
                cursors[declareCursor.Name] = new Variable { Name = declareCursor.Name };
                cursorQueries[declareCursor.Name] = declareCursor.Query;
                return Flow.Normal;
            }
            var set = statement as SetVariableStatement;
            if (set != null)
            {
                Variable variable = Lookup(scope, set.Name);
                object value = Evaluate(set.Expression, scope);
                if (set.Operator != "=")
                {
                    var combined = new List<Token>
                    {
                        new Token(TokenKind.Variable, set.Name),
                        new Token(TokenKind.Symbol, set.Operator.Substring(0, 1)),
                        new Token(TokenKind.Symbol, "(")
                    };
                    combined.AddRange(set.Expression);
                    combined.Add(new Token(TokenKind.Symbol, ")"));
                    value = Evaluate(combined, scope);
                }
                variable.Value = Coerce(value, variable.TypeName);
                return Flow.Normal;
            }
            var option = statement as SetOptionStatement;
            if (option != null)
            {
                // Only NOCOUNT has an effect; other SET options are accepted and ignored. So
                // IDENTITY_INSERT need not be on to give an identity column an explicit value,
                // where SQL Server raises error 544 without it.
                if (option.Tokens.Count >= 2 && option.Tokens[0].Is("NOCOUNT"))
                {
                    noCount = option.Tokens[1].Is("ON");
                }
                return Flow.Normal;
            }
            var cursor = statement as CursorStatement;
            if (cursor != null)
            {
                RunCursor(cursor, scope);
                return Flow.Normal;
            }
            var exec = statement as ExecStatement;
            if (exec != null)
            {
                RunExec(exec.Tokens, scope, sink);
                return Flow.Normal;
            }
            var transaction = statement as TransactionStatement;
            if (transaction != null)
            {
                switch (transaction.Action)
                {
                    case "BEGIN":
                        BeginTransaction();
                        if (TransactionDepth == 1)
                        {
                            sink.TransactionChanged(8);
                        }
                        break;
                    case "COMMIT":
                        CommitTransaction();
                        if (TransactionDepth == 0)
                        {
                            sink.TransactionChanged(9);
                        }
                        break;
                    default:
                        RollbackTransaction();
                        sink.TransactionChanged(10);
                        break;
                }
                return Flow.Normal;
            }
            var simple = statement as SimpleStatement;
            if (simple != null)
            {
                switch (simple.Keyword)
                {
                    case "BREAK":
                        return Flow.Break;
                    case "CONTINUE":
                        return Flow.Continue;
                    case "RETURN":
                        return Flow.Return;
                    default:
                        return Flow.Normal;
                }
            }
            RunSql(((SqlStatement)statement).Tokens, scope, sink);
            return Flow.Normal;
        }

        private readonly Dictionary<string, List<Token>> cursorQueries = new Dictionary<string, List<Token>>(StringComparer.OrdinalIgnoreCase);

        private static Variable Lookup(Scope scope, string name)
        {
            Variable variable;
            if (!scope.Variables.TryGetValue(name, out variable))
            {
                throw new SqlError(137, "Must declare the scalar variable \"" + name + "\".");
            }
            return variable;
        }

        private void RunCursor(CursorStatement statement, Scope scope)
        {
            Variable cursor;
            if (!cursors.TryGetValue(statement.Name, out cursor))
            {
                throw new SqlError(16916, "A cursor with the name '" + statement.Name + "' does not exist.");
            }
            switch (statement.Action)
            {
                case "OPEN":
                    {
                        List<ColumnInfo> columns;
                        // All rows are read when the cursor opens, so changes made to the tables
                        // afterwards are not seen, whatever options the DECLARE named, and opening
                        // an open cursor starts it again without error; in SQL Server only STATIC
                        // or INSENSITIVE cursors ignore later changes.
                        cursor.CursorRows = Query(cursorQueries[statement.Name], scope, out columns);
                        cursor.CursorPosition = 0;
                        break;
                    }
                case "FETCH":
                    if (cursor.CursorRows == null)
                    {
                        throw new SqlError(16917, "Cursor is not open.");
                    }
                    if (cursor.CursorPosition < cursor.CursorRows.Count)
                    {
                        object[] row = cursor.CursorRows[cursor.CursorPosition++];
                        // Variables and columns are paired up to the shorter of the two counts,
                        // where SQL Server rejects an INTO list whose length differs from the
                        // number of columns.
                        for (int i = 0; i < statement.Into.Count && i < row.Length; i++)
                        {
                            Variable variable = Lookup(scope, statement.Into[i]);
                            variable.Value = Coerce(Values.ToStorage(row[i]), variable.TypeName);
                        }
                        FetchStatus = 0;
                    }
                    else
                    {
                        FetchStatus = -1;
                    }
                    break;
                case "CLOSE":
                    // Closing a cursor that is not open does nothing here, where SQL Server raises
                    // error 16917.
                    cursor.CursorRows = null;
                    break;
                case "DEALLOCATE":
                    cursors.Remove(statement.Name);
                    cursorQueries.Remove(statement.Name);
                    break;
            }
        }

        private void RunExec(List<Token> tokens, Scope scope, IResultSink sink)
        {
            if (tokens.Count == 0)
            {
                throw new SqlError(102, "Incorrect syntax near 'EXEC'.");
            }
            if (tokens[0].IsSymbol("("))
            {
                // EXEC ('dynamic sql')
                object text = Evaluate(tokens, scope);
                Nested(Convert.ToString(text), new Dictionary<string, Variable>(StringComparer.OrdinalIgnoreCase), sink);
                return;
            }
            int nameEnd = 0;
            // The return-status variable before the = is skipped and never assigned, where SQL
            // Server stores the procedure's return code in it.
            if (tokens.Count > 2 && tokens[0].Kind == TokenKind.Variable && tokens[1].IsSymbol("="))
            {
                nameEnd = 2;
            }
            int i = nameEnd;
            var nameParts = new List<string>();
            while (i < tokens.Count && (tokens[i].IsName || tokens[i].IsSymbol(".")))
            {
                if (tokens[i].IsName)
                {
                    nameParts.Add(tokens[i].Text);
                }
                i++;
            }
            string procedure = nameParts.Count > 0 ? nameParts[nameParts.Count - 1] : "";
            if (!procedure.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                throw new SqlError(2812, "Could not find stored procedure '" + string.Join(".", nameParts) + "'.");
            }
            List<List<Token>> args = Parser.SplitTopLevel(tokens, i, tokens.Count);
            if (args.Count == 0 || args[0].Count == 0)
            {
                throw new SqlError(201, "Procedure or function 'sp_executesql' expects parameter '@statement', which was not supplied.");
            }
            string sql = Convert.ToString(Evaluate(args[0], scope));
            var variables = new Dictionary<string, Variable>(StringComparer.OrdinalIgnoreCase);
            var outputs = new List<KeyValuePair<Variable, Variable>>();
            if (args.Count > 1)
            {
                Dictionary<string, string> declared = ParseParameterDeclarations(Convert.ToString(Evaluate(args[1], scope)));
                foreach (KeyValuePair<string, string> pair in declared)
                {
                    variables[pair.Key] = new Variable { Name = pair.Key, TypeName = pair.Value };
                }
                var declaredNames = declared.Keys.ToList();
                for (int a = 2; a < args.Count; a++)
                {
                    List<Token> arg = args[a];
                    string name;
                    int valueStart;
                    if (arg.Count > 2 && arg[0].Kind == TokenKind.Variable && arg[1].IsSymbol("="))
                    {
                        name = arg[0].Text;
                        valueStart = 2;
                    }
                    else
                    {
                        name = a - 2 < declaredNames.Count ? declaredNames[a - 2] : "@" + a;
                        valueStart = 0;
                    }
                    int valueEnd = arg.Count;
                    bool output = false;
                    if (valueEnd > valueStart && (arg[valueEnd - 1].Is("OUTPUT") || arg[valueEnd - 1].Is("OUT")))
                    {
                        output = true;
                        valueEnd--;
                    }
                    Variable target;
                    if (!variables.TryGetValue(name, out target))
                    {
                        target = new Variable { Name = name };
                        variables[name] = target;
                    }
                    List<Token> valueTokens = arg.GetRange(valueStart, valueEnd - valueStart);
                    target.Value = Coerce(Evaluate(valueTokens, scope), target.TypeName);
                    if (output && valueTokens.Count == 1 && valueTokens[0].Kind == TokenKind.Variable)
                    {
                        outputs.Add(new KeyValuePair<Variable, Variable>(target, Lookup(scope, valueTokens[0].Text)));
                    }
                }
            }
            Nested(sql, variables, sink);
            foreach (KeyValuePair<Variable, Variable> pair in outputs)
            {
                pair.Value.Value = Coerce(pair.Key.Value, pair.Value.TypeName);
            }
        }

        private void Nested(string sql, Dictionary<string, Variable> variables, IResultSink sink)
        {
            List<Statement> statements = new Parser(Lexer.Tokenize(sql)).ParseBatch();
            var scope = new Scope(variables);
            foreach (Statement statement in statements)
            {
                if (Run(statement, scope, sink) == Flow.Return)
                {
                    break;
                }
            }
        }

        // ---- Expressions -----------------------------------------------------------------

        private SqliteCommand Command(string sql, Translator translator, Scope scope)
        {
            var command = new SqliteCommand(sql, connection);
            foreach (string name in translator.UsedVariables)
            {
                Variable variable = Lookup(scope, name);
                command.Parameters.Add(new SqliteParameter(ParameterName(name), variable.Value ?? DBNull.Value));
            }
            return command;
        }

        private object Evaluate(List<Token> expression, Scope scope)
        {
            var translator = new Translator(this, scope);
            string sql = "SELECT " + translator.Translate(Translator.Normalize(expression));
            using (SqliteCommand command = Command(sql, translator, scope))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                if (!reader.Read())
                {
                    return DBNull.Value;
                }
                return Values.ToStorage(ReadValue(reader, 0));
            }
        }

        private bool Condition(List<Token> condition, Scope scope)
        {
            var translator = new Translator(this, scope);
            string sql = "SELECT CASE WHEN " + translator.Translate(Translator.Normalize(condition)) + " THEN 1 ELSE 0 END";
            using (SqliteCommand command = Command(sql, translator, scope))
            {
                return Convert.ToInt64(command.ExecuteScalar()) == 1;
            }
        }

        /// <summary>A value as the declared type of a variable stores it.</summary>
        private static object Coerce(object value, string typeName)
        {
            if (value == null || value is DBNull)
            {
                return DBNull.Value;
            }
            SqlType type = SqlType.FromTypeName(typeName);
            if (type == null)
            {
                return value;
            }
            switch (type.Kind)
            {
                // Text keeps its full length: a value longer than the variable's declared length
                // is not cut, where SQL Server silently truncates it on assignment.
                case SqlKind.String:
                    return Values.ToText(value);
                // No range check by the type's size: a tinyint or int variable can hold a value
                // that SQL Server would reject with an arithmetic overflow.
                case SqlKind.Int:
                case SqlKind.Bit:
                    return Values.ToInt64(value);
                case SqlKind.Float:
                case SqlKind.Money:
                case SqlKind.Decimal:
                    return Values.ToDouble(value is string ? double.Parse((string)value, CultureInfo.InvariantCulture) : value);
                case SqlKind.DateTime:
                    return Values.ToStorage(Values.ToDateTime(value));
                default:
                    return value;
            }
        }

        private static object ReadValue(SqliteDataReader reader, int i)
        {
            if (reader.IsDBNull(i))
            {
                return DBNull.Value;
            }
            try
            {
                object value = reader.GetValue(i);
                return value is string ? ReadText(reader, i) : value;
            }
            catch (Exception)
            {
                try
                {
                    return reader.GetString(i);
                }
                catch (Exception)
                {
                    return DBNull.Value;
                }
            }
        }

        [DllImport("sqlite3")]
        private static extern IntPtr sqlite3_column_text(IntPtr statement, int column);

        [DllImport("sqlite3")]
        private static extern int sqlite3_column_bytes(IntPtr statement, int column);

        private static readonly FieldInfo ActiveStatement = typeof(SqliteDataReader).GetField("_activeStatement", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly FieldInfo StatementHandle = ActiveStatement.FieldType.GetField("_sqlite_stmt", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly FieldInfo Handle = typeof(CriticalHandle).GetField("handle", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>
        /// A text value by its length in bytes: SQL Server keeps NUL characters in strings, and
        /// Mono.Data.Sqlite reads text only up to the first.
        /// </summary>
        private static string ReadText(SqliteDataReader reader, int i)
        {
            var statement = (IntPtr)Handle.GetValue(StatementHandle.GetValue(ActiveStatement.GetValue(reader)));
            IntPtr text = sqlite3_column_text(statement, i);
            var bytes = new byte[sqlite3_column_bytes(statement, i)];
            Marshal.Copy(text, bytes, 0, bytes.Length);
            return Encoding.UTF8.GetString(bytes);
        }

        // ---- Statements ------------------------------------------------------------------

        public static List<string> TablesOf(List<Token> tokens)
        {
            var tables = new List<string>();
            for (int i = 0; i + 1 < tokens.Count; i++)
            {
                if ((tokens[i].Is("FROM") || tokens[i].Is("JOIN") || tokens[i].Is("INTO") || tokens[i].Is("UPDATE") || tokens[i].Is("TABLE")) && tokens[i + 1].IsName)
                {
                    tables.Add(tokens[i + 1].Text);
                }
            }
            return tables;
        }

        private void RunSql(List<Token> source, Scope scope, IResultSink sink)
        {
            List<Token> tokens = Translator.Normalize(source);
            string keyword = tokens[0].Kind == TokenKind.Word ? tokens[0].Upper : "";
            switch (keyword)
            {
                case "SELECT":
                    {
                        int afterHead = 1;
                        while (afterHead < tokens.Count && (tokens[afterHead].Is("DISTINCT") || tokens[afterHead].Is("TOP")))
                        {
                            afterHead += tokens[afterHead].Is("TOP") ? (tokens[afterHead + 1].IsSymbol("(") ? 4 : 2) : 1;
                        }
                        if (afterHead + 1 < tokens.Count && tokens[afterHead].Kind == TokenKind.Variable && !tokens[afterHead].Text.StartsWith("@@") && tokens[afterHead + 1].IsSymbol("="))
                        {
                            AssignSelect(tokens, afterHead, scope);
                            return;
                        }
                        List<ColumnInfo> columns;
                        List<object[]> rows = Query(tokens, scope, out columns);
                        LastRowCount = rows.Count;
                        sink.ResultSet(columns, rows);
                        return;
                    }
                case "WITH":
                    {
                        int i = 1;
                        bool isSelect = true;
                        int depth = 0;
                        for (; i < tokens.Count; i++)
                        {
                            if (tokens[i].IsSymbol("("))
                            {
                                depth++;
                            }
                            else if (tokens[i].IsSymbol(")"))
                            {
                                depth--;
                            }
                            else if (depth == 0 && (tokens[i].Is("INSERT") || tokens[i].Is("UPDATE") || tokens[i].Is("DELETE")))
                            {
                                isSelect = false;
                                break;
                            }
                        }
                        if (isSelect)
                        {
                            List<ColumnInfo> columns;
                            List<object[]> rows = Query(tokens, scope, out columns);
                            LastRowCount = rows.Count;
                            sink.ResultSet(columns, rows);
                            return;
                        }
                        NonQuery(tokens, scope, sink, true);
                        return;
                    }
                case "INSERT":
                    NonQuery(tokens, scope, sink, true);
                    RememberIdentity(tokens);
                    return;
                case "UPDATE":
                case "DELETE":
                    NonQuery(tokens, scope, sink, true);
                    return;
                case "TRUNCATE":
                    {
                        var rewritten = new List<Token> { new Token(TokenKind.Word, "DELETE"), new Token(TokenKind.Word, "FROM") };
                        rewritten.AddRange(tokens.Skip(2));
                        NonQuery(rewritten, scope, sink, false);
                        // TRUNCATE starts the identity again from its seed.
                        using (var command = new SqliteCommand("UPDATE " + IdentityTable + " SET last_value = 0 WHERE table_name = @table", connection))
                        {
                            command.Parameters.Add(new SqliteParameter("@table", tokens[tokens.Count - 1].Text));
                            command.ExecuteNonQuery();
                        }
                        return;
                    }
                case "CREATE":
                    Create(tokens, scope, sink);
                    return;
                case "ALTER":
                    Alter(tokens, scope, sink);
                    return;
                case "DROP":
                    Drop(tokens, scope, sink);
                    return;
                case "PRINT":
                    // The message is evaluated and then dropped: the client gets no informational
                    // message, where SQL Server sends it.
                    Evaluate(tokens.Skip(1).ToList(), scope);
                    return;
                case "RAISERROR":
                    {
                        List<Token> inner = tokens.Skip(1).ToList();
                        if (inner.Count > 0 && inner[0].IsSymbol("("))
                        {
                            inner = inner.Skip(1).Take(inner.Count - 2).ToList();
                        }
                        List<List<Token>> args = Parser.SplitTopLevel(inner, 0, inner.Count);
                        string message = Convert.ToString(Evaluate(args[0], scope));
                        long severity = args.Count > 1 ? Values.ToInt64(Evaluate(args[1], scope)) : 16;
                        // Severity 10 or below raises and sends nothing. Above 10, the message
                        // text goes out as given under error number 50000, with no further
                        // arguments filled in. SQL Server sends low severities as informational
                        // messages and fills %s and %d from the arguments.
                        if (severity > 10)
                        {
                            throw new SqlError(50000, message);
                        }
                        return;
                    }
                case "USE":
                    {
                        string name = tokens.Count > 1 ? tokens[1].Text : "";
                        if (name.Equals(Database, StringComparison.OrdinalIgnoreCase))
                        {
                            return;
                        }
                        if (TransactionDepth > 0 || name.Length == 0 || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                        {
                            throw new SqlError(911, "Database '" + name + "' does not exist.");
                        }
                        string old = Database;
                        connection.Dispose();
                        Open(name);
                        sink.DatabaseChanged(name, old);
                        return;
                    }
                default:
                    throw new SqlError(156, "The stand-in does not run statements that begin with '" + tokens[0].Text + "'.");
            }
        }

        private void NonQuery(List<Token> tokens, Scope scope, IResultSink sink, bool counted)
        {
            var translator = new Translator(this, scope);
            string sql = translator.Translate(tokens);
            using (SqliteCommand command = Command(sql, translator, scope))
            {
                int count = command.ExecuteNonQuery();
                LastRowCount = Math.Max(count, 0);
                if (counted)
                {
                    sink.RowCount(LastRowCount, !noCount);
                }
            }
        }

        private void Ddl(string sql)
        {
            Run(sql);
            schemaChecked = false;
            LastRowCount = 0;
        }

        /// <summary>After an INSERT into a table with an identity column, SCOPE_IDENTITY() is its new value.</summary>
        private void RememberIdentity(List<Token> tokens)
        {
            int i = 1;
            if (i < tokens.Count && tokens[i].Is("INTO"))
            {
                i++;
            }
            if (i >= tokens.Count || LastRowCount == 0)
            {
                return;
            }
            string table = tokens[i].Text;
            LoadSchema();
            string column;
            if (!identityColumns.TryGetValue(table, out column))
            {
                return;
            }
            // SCOPE_IDENTITY is kept per session, not per scope: an INSERT run inside
            // sp_executesql changes it for the calling batch too, where SQL Server keeps it to the
            // scope that inserted.
            using (var command = new SqliteCommand("SELECT " + Lexer.QuoteName(column) + " FROM " + Lexer.QuoteName(table) + " WHERE rowid = last_insert_rowid()", connection))
            {
                object value = command.ExecuteScalar();
                scopeIdentity = value ?? DBNull.Value;
            }
        }

        /// <summary>Runs a query and reads all its rows, with SQL Server types for its columns.</summary>
        private List<object[]> Query(List<Token> tokens, Scope scope, out List<ColumnInfo> columns)
        {
            var translator = new Translator(this, scope);
            string sql = translator.Translate(tokens);
            List<SqlType> hints = SelectListHints(tokens, scope);
            var rows = new List<object[]>();
            using (SqliteCommand command = Command(sql, translator, scope))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                int count = reader.FieldCount;
                columns = new List<ColumnInfo>();
                var declared = new SqlType[count];
                for (int i = 0; i < count; i++)
                {
                    string typeName = null;
                    try
                    {
                        typeName = reader.GetDataTypeName(i);
                    }
                    catch (Exception)
                    {
                    }
                    declared[i] = SqlType.FromTypeName(typeName);
                    SqlType hint = i < hints.Count ? hints[i] : null;
                    if (hints.Count > 0 && hints.Count < count && i >= count - hints.Count)
                    {
                        // A star came first: the listed items are the last columns.
                        hint = hints[hints.Count - (count - i)];
                    }
                    else if (hints.Count > 0 && hints.Count < count)
                    {
                        hint = null;
                    }
                    if (declared[i] == null)
                    {
                        declared[i] = hint;
                    }
                    columns.Add(new ColumnInfo { Name = reader.GetName(i) });
                }
                while (reader.Read())
                {
                    var row = new object[count];
                    for (int i = 0; i < count; i++)
                    {
                        row[i] = ReadValue(reader, i);
                    }
                    rows.Add(row);
                }
                for (int i = 0; i < count; i++)
                {
                    SqlType type = declared[i];
                    if (type == null)
                    {
                        foreach (object[] row in rows)
                        {
                            if (!(row[i] is DBNull))
                            {
                                type = SqlType.FromValue(row[i]);
                                break;
                            }
                        }
                    }
                    // The reported type follows the values read. As soon as one value falls
                    // outside the 32-bit range, the column goes out as bigint, so the same query
                    // can give different types on different data. In SQL Server, the query alone
                    // fixes the result types.
                    if (type != null && type.Kind == SqlKind.Int && type.Size < 8)
                    {
                        foreach (object[] row in rows)
                        {
                            if (!(row[i] is DBNull))
                            {
                                long value;
                                try
                                {
                                    value = Values.ToInt64(row[i]);
                                }
                                catch (Exception)
                                {
                                    continue;
                                }
                                if (value > int.MaxValue || value < int.MinValue)
                                {
                                    type = new SqlType(SqlKind.Int, 8);
                                    break;
                                }
                            }
                        }
                    }
                    // A column whose type cannot be learned from its declaration, the select list
                    // or a non-NULL value, such as one holding only NULLs, is reported as int,
                    // where SQL Server reports the expression's own type.
                    columns[i].Type = type ?? new SqlType(SqlKind.Int, 4);
                    if (columns[i].Name != null && columns[i].Name.IndexOfAny(new[] { '(', ')', '"', '\'', ' ', '|', '+', '-', '*', '/', '=' }) >= 0)
                    {
                        // An expression without an alias has no column name in SQL Server.
                        columns[i].Name = "";
                    }
                }
            }
            return rows;
        }

        /// <summary>Type hints for the items of the outermost select list (empty if it cannot tell).</summary>
        private List<SqlType> SelectListHints(List<Token> tokens, Scope scope)
        {
            var hints = new List<SqlType>();
            int start = -1;
            int depth = 0;
            for (int i = 0; i < tokens.Count; i++)
            {
                if (tokens[i].IsSymbol("("))
                {
                    depth++;
                }
                else if (tokens[i].IsSymbol(")"))
                {
                    depth--;
                }
                else if (depth == 0 && tokens[i].Is("SELECT"))
                {
                    start = i + 1;
                    break;
                }
            }
            if (start < 0)
            {
                return hints;
            }
            while (start < tokens.Count && (tokens[start].Is("DISTINCT") || tokens[start].Is("ALL")))
            {
                start++;
            }
            if (start < tokens.Count && tokens[start].Is("TOP"))
            {
                start += tokens[start + 1].IsSymbol("(") ? 4 : 2;
                if (start < tokens.Count && tokens[start].Is("PERCENT"))
                {
                    start++;
                }
            }
            int end = start;
            depth = 0;
            int caseDepth = 0;
            for (; end < tokens.Count; end++)
            {
                Token t = tokens[end];
                if (t.IsSymbol("("))
                {
                    depth++;
                }
                else if (t.IsSymbol(")"))
                {
                    depth--;
                }
                else if (t.Is("CASE"))
                {
                    caseDepth++;
                }
                else if (t.Is("END") && caseDepth > 0)
                {
                    caseDepth--;
                }
                else if (depth == 0 && caseDepth == 0 && (t.Is("FROM") || t.Is("WHERE") || t.Is("UNION") || t.Is("ORDER") || t.Is("GROUP") || t.Is("INTO")))
                {
                    break;
                }
            }
            List<string> tables = TablesOf(tokens);
            var translator = new Translator(this, scope);
            var items = new List<SqlType>();
            int itemStart = start;
            depth = 0;
            caseDepth = 0;
            for (int i = start; i <= end; i++)
            {
                bool split = i == end;
                if (!split)
                {
                    Token t = tokens[i];
                    if (t.IsSymbol("("))
                    {
                        depth++;
                    }
                    else if (t.IsSymbol(")"))
                    {
                        depth--;
                    }
                    else if (t.Is("CASE"))
                    {
                        caseDepth++;
                    }
                    else if (t.Is("END") && caseDepth > 0)
                    {
                        caseDepth--;
                    }
                    split = depth == 0 && caseDepth == 0 && t.IsSymbol(",");
                }
                if (split)
                {
                    if (i > itemStart && tokens[i - 1].IsSymbol("*"))
                    {
                        items.Clear();
                    }
                    else
                    {
                        SqlType hint = null;
                        try
                        {
                            hint = translator.TypeHint(tokens, itemStart, i, tables);
                        }
                        catch (Exception)
                        {
                        }
                        items.Add(hint);
                    }
                    itemStart = i + 1;
                }
            }
            // After a star only the items that follow the last star are listed: they are the
            // last columns of the result.
            return items;
        }

        /// <summary>SELECT @a = expr, ... [FROM ...]: the last row's values, row by row where an item reads an assigned variable.</summary>
        private void AssignSelect(List<Token> tokens, int start, Scope scope)
        {
            int fromIndex = tokens.Count;
            int depth = 0;
            for (int i = start; i < tokens.Count; i++)
            {
                if (tokens[i].IsSymbol("("))
                {
                    depth++;
                }
                else if (tokens[i].IsSymbol(")"))
                {
                    depth--;
                }
                else if (depth == 0 && tokens[i].Is("FROM"))
                {
                    fromIndex = i;
                    break;
                }
            }
            var targets = new List<Variable>();
            var expressions = new List<List<Token>>();
            foreach (List<Token> item in Parser.SplitTopLevel(tokens, start, fromIndex))
            {
                targets.Add(Lookup(scope, item[0].Text));
                expressions.Add(item.GetRange(2, item.Count - 2));
            }
            bool accumulates = expressions.Any(e => e.Any(t => t.Kind == TokenKind.Variable && targets.Any(v => v.Name.Equals(t.Text, StringComparison.OrdinalIgnoreCase))));
            List<Token> from = tokens.GetRange(fromIndex, tokens.Count - fromIndex);
            if (!accumulates)
            {
                var select = new List<Token> { new Token(TokenKind.Word, "SELECT") };
                select.AddRange(tokens.GetRange(1, start - 1));
                for (int i = 0; i < expressions.Count; i++)
                {
                    if (i > 0)
                    {
                        select.Add(new Token(TokenKind.Symbol, ","));
                    }
                    select.AddRange(expressions[i]);
                }
                select.AddRange(from);
                List<ColumnInfo> columns;
                List<object[]> rows = Query(select, scope, out columns);
                if (rows.Count > 0)
                {
                    object[] last = rows[rows.Count - 1];
                    for (int i = 0; i < targets.Count; i++)
                    {
                        targets[i].Value = Coerce(Values.ToStorage(last[i]), targets[i].TypeName);
                    }
                }
                LastRowCount = rows.Count;
                return;
            }
            if (from.Count == 0)
            {
                for (int i = 0; i < targets.Count; i++)
                {
                    targets[i].Value = Coerce(Evaluate(expressions[i], scope), targets[i].TypeName);
                }
                LastRowCount = 1;
                return;
            }
            // Row by row: the source rows go to a temporary table, then each item is evaluated
            // against one row at a time with the variables as they stand after the row before.
            string alias = from.Count > 1 && from[1].IsName ? from[1].Text : "__standin_rows";
            for (int i = 2; i < from.Count; i++)
            {
                if (from[i].Is("WHERE") || from[i].Is("ORDER") || from[i].Is("GROUP") || from[i].Is("JOIN") || from[i].IsSymbol(","))
                {
                    break;
                }
                if (from[i].IsName && !from[i].Is("AS"))
                {
                    alias = from[i].Text;
                }
            }
            var source = new List<Token> { new Token(TokenKind.Word, "SELECT"), new Token(TokenKind.Symbol, "*") };
            source.AddRange(from);
            var translator = new Translator(this, scope);
            string sourceSql = translator.Translate(source);
            Run("DROP TABLE IF EXISTS temp.__standin_rows");
            using (SqliteCommand command = Command("CREATE TEMP TABLE __standin_rows AS " + sourceSql, translator, scope))
            {
                command.ExecuteNonQuery();
            }
            var rowIds = new List<long>();
            using (var command = new SqliteCommand("SELECT rowid FROM temp.__standin_rows ORDER BY rowid", connection))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    rowIds.Add(reader.GetInt64(0));
                }
            }
            foreach (long rowId in rowIds)
            {
                for (int i = 0; i < targets.Count; i++)
                {
                    var itemTranslator = new Translator(this, scope);
                    string sql = "SELECT " + itemTranslator.Translate(Translator.Normalize(expressions[i])) + " FROM temp.__standin_rows AS " + Lexer.QuoteName(alias) + " WHERE rowid = " + rowId;
                    using (SqliteCommand command = Command(sql, itemTranslator, scope))
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            targets[i].Value = Coerce(Values.ToStorage(ReadValue(reader, 0)), targets[i].TypeName);
                        }
                    }
                }
            }
            Run("DROP TABLE IF EXISTS temp.__standin_rows");
            LastRowCount = rowIds.Count;
        }

        // ---- DDL -------------------------------------------------------------------------

        private void Create(List<Token> tokens, Scope scope, IResultSink sink)
        {
            int i = 1;
            if (tokens[i].Is("TABLE"))
            {
                CreateTable(tokens, scope);
                return;
            }
            if (tokens[i].Is("DATABASE"))
            {
                // The database file is made when a connection first names it.
                return;
            }
            while (i < tokens.Count && (tokens[i].Is("UNIQUE") || tokens[i].Is("CLUSTERED") || tokens[i].Is("NONCLUSTERED")))
            {
                i++;
            }
            if (tokens[i].Is("INDEX") || tokens[i].Is("VIEW"))
            {
                var list = new List<Token>(tokens);
                for (int k = 0; k < list.Count; k++)
                {
                    if (list[k].Is("INCLUDE") && k + 1 < list.Count && list[k + 1].IsSymbol("("))
                    {
                        int close = k + 1;
                        while (!list[close].IsSymbol(")"))
                        {
                            close++;
                        }
                        list.RemoveRange(k, close - k + 1);
                    }
                }
                var translator = new Translator(this, scope);
                Ddl(translator.Translate(list));
                return;
            }
            throw new SqlError(156, "The stand-in does not create " + tokens[i].Text + " objects.");
        }

        private string ColumnDefinition(List<Token> def, Scope scope, out bool identity)
        {
            identity = false;
            var sb = new StringBuilder();
            sb.Append(Lexer.QuoteName(def[0].Text));
            int i = 1;
            string typeName = "";
            if (i < def.Count && def[i].IsName && !def[i].Is("AS"))
            {
                typeName = def[i].Text;
                i++;
                if (i < def.Count && def[i].IsSymbol("("))
                {
                    var args = new List<string>();
                    i++;
                    while (!def[i].IsSymbol(")"))
                    {
                        if (!def[i].IsSymbol(","))
                        {
                            args.Add(def[i].Text);
                        }
                        i++;
                    }
                    i++;
                    if (args.All(a => a.All(char.IsDigit)))
                    {
                        // The length stays in the declared type only: SQLite stores text longer
                        // than it allows, where SQL Server refuses it with a truncation error; a
                        // non-numeric argument such as max is dropped.
                        typeName += "(" + string.Join(",", args) + ")";
                    }
                }
            }
            SqlType type = SqlType.FromTypeName(typeName);
            sb.Append(' ').Append(typeName);
            if (type != null && type.Kind == SqlKind.String)
            {
                // NOCASE folds only ASCII letters and counts trailing spaces, so other letters
                // compare by case and 'a' differs from 'a ', where SQL Server's usual
                // case-insensitive collations fold all letters and ignore trailing spaces in
                // comparisons.
                sb.Append(" COLLATE NOCASE");
            }
            var rest = new List<Token>();
            for (; i < def.Count; i++)
            {
                Token t = def[i];
                if (t.Is("IDENTITY"))
                {
                    identity = true;
                    // The seed and increment inside IDENTITY(...) are skipped: every identity here
                    // starts at 1 and steps by 1, where SQL Server uses the given seed and
                    // increment.
                    if (i + 1 < def.Count && def[i + 1].IsSymbol("("))
                    {
                        while (!def[i].IsSymbol(")"))
                        {
                            i++;
                        }
                    }
                    continue;
                }
                if (t.Is("ROWGUIDCOL") || t.Is("SPARSE"))
                {
                    continue;
                }
                if (t.Is("COLLATE"))
                {
                    // A declared collation is dropped, so a column declared case-sensitive still
                    // compares through NOCASE.
                    i++;
                    continue;
                }
                if (t.Is("NOT") && i + 2 < def.Count && def[i + 1].Is("FOR") && def[i + 2].Is("REPLICATION"))
                {
                    i += 2;
                    continue;
                }
                rest.Add(t);
            }
            if (identity)
            {
                // The identity value is set by a trigger after the insert, so the column takes NULL first.
                for (int k = 0; k + 1 < rest.Count; k++)
                {
                    // The identity column therefore shows as nullable in the catalog views, and an
                    // UPDATE may set it to NULL or any value, where SQL Server reports it not
                    // nullable and refuses any UPDATE of an identity column.
                    if (rest[k].Is("NOT") && rest[k + 1].Is("NULL"))
                    {
                        rest.RemoveRange(k, 2);
                        break;
                    }
                }
            }
            if (rest.Count > 0)
            {
                var translator = new Translator(this, scope);
                sb.Append(' ').Append(translator.Translate(rest));
            }
            return sb.ToString();
        }

        private static bool IsTableConstraint(List<Token> item)
        {
            return item.Count > 0 && (item[0].Is("CONSTRAINT") || item[0].Is("PRIMARY") || item[0].Is("FOREIGN") || item[0].Is("UNIQUE") || item[0].Is("CHECK") || item[0].Is("INDEX"));
        }

        private void CreateTable(List<Token> tokens, Scope scope)
        {
            string table = tokens[2].Text;
            int open = 3;
            while (open < tokens.Count && !tokens[open].IsSymbol("("))
            {
                open++;
            }
            int depth = 0;
            int close = open;
            for (; close < tokens.Count; close++)
            {
                if (tokens[close].IsSymbol("("))
                {
                    depth++;
                }
                else if (tokens[close].IsSymbol(")"))
                {
                    depth--;
                    if (depth == 0)
                    {
                        break;
                    }
                }
            }
            var parts = new List<string>();
            string identityColumn = null;
            foreach (List<Token> item in Parser.SplitTopLevel(tokens, open + 1, close))
            {
                if (item.Count == 0)
                {
                    continue;
                }
                if (IsTableConstraint(item))
                {
                    var translator = new Translator(this, scope);
                    parts.Add(translator.Translate(item));
                    continue;
                }
                bool identity;
                parts.Add(ColumnDefinition(item, scope, out identity));
                if (identity)
                {
                    identityColumn = item[0].Text;
                }
            }
            Ddl("CREATE TABLE " + Lexer.QuoteName(table) + " (" + string.Join(", ", parts) + ")");
            if (identityColumn != null)
            {
                AddIdentity(table, identityColumn);
            }
            AddToSchema(table, identityColumn);
        }

        /// <summary>
        /// Puts a new table into the known schema, so that a script of many CREATE TABLE batches
        /// does not read every table again after each one.
        /// </summary>
        private void AddToSchema(string table, string identityColumn)
        {
            if (schema == null)
            {
                return;
            }
            var columns = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            using (var command = new SqliteCommand("SELECT name, type FROM pragma_table_info(@table)", connection))
            {
                command.Parameters.Add(new SqliteParameter("@table", table));
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        columns[reader.GetString(0)] = reader.IsDBNull(1) ? "" : reader.GetString(1);
                    }
                }
            }
            schema[table] = columns;
            if (identityColumn != null)
            {
                identityColumns[table] = identityColumn;
            }
            using (var command = new SqliteCommand("PRAGMA schema_version", connection))
            {
                schemaVersion = Convert.ToInt64(command.ExecuteScalar());
            }
            schemaChecked = true;
        }

        private void AddIdentity(string table, string column)
        {
            using (var command = new SqliteCommand("INSERT OR REPLACE INTO " + IdentityTable + " (table_name, column_name, last_value) VALUES (@table, @column, 0)", connection))
            {
                command.Parameters.Add(new SqliteParameter("@table", table));
                command.Parameters.Add(new SqliteParameter("@column", column));
                command.ExecuteNonQuery();
            }
            string t = Lexer.QuoteName(table);
            string c = Lexer.QuoteName(column);
            string name = Lexer.Quote(table);
            schemaChecked = false;
            // The counter row changes in the same transaction as the insert, so a rolled-back
            // insert gives its value back for reuse, where SQL Server does not reuse identity
            // values after a rollback.
            Run("CREATE TRIGGER " + Lexer.QuoteName("__standin_identity_" + table) + " AFTER INSERT ON " + t + " FOR EACH ROW WHEN NEW." + c + " IS NULL BEGIN "
                + "UPDATE " + IdentityTable + " SET last_value = max(last_value + 1, (SELECT ifnull(max(" + c + "), 0) + 1 FROM " + t + ")) WHERE table_name = " + name + "; "
                + "UPDATE " + t + " SET " + c + " = (SELECT last_value FROM " + IdentityTable + " WHERE table_name = " + name + ") WHERE rowid = NEW.rowid; END");
        }

        private void Alter(List<Token> tokens, Scope scope, IResultSink sink)
        {
            if (!tokens[1].Is("TABLE"))
            {
                throw new SqlError(156, "The stand-in alters tables only.");
            }
            string table = tokens[2].Text;
            int i = 3;
            if (i < tokens.Count && tokens[i].Is("WITH") && i + 1 < tokens.Count && (tokens[i + 1].Is("CHECK") || tokens[i + 1].Is("NOCHECK")))
            {
                i += 2;
            }
            if (tokens[i].Is("ADD"))
            {
                foreach (List<Token> part in Parser.SplitTopLevel(tokens, i + 1, tokens.Count))
                {
                    List<Token> item = part;
                    if (item.Count == 0)
                    {
                        continue;
                    }
                    if (IsTableConstraint(item))
                    {
                        bool foreignKey = item.Any(t => t.Is("FOREIGN"));
                        if (foreignKey)
                        {
                            // SQLite cannot add a constraint to a table, and does not enforce
                            // foreign keys on these connections; the relation stays in the schema scripts.
                            continue;
                        }
                        throw new SqlError(156, "The stand-in cannot add a " + item[item.Count > 2 ? 2 : 0].Text + " constraint to an existing table.");
                    }
                    bool withValues = false;
                    for (int k = 0; k + 1 < item.Count; k++)
                    {
                        if (item[k].Is("WITH") && item[k + 1].Is("VALUES"))
                        {
                            withValues = true;
                            item = item.Take(k).Concat(item.Skip(k + 2)).ToList();
                            break;
                        }
                    }
                    bool identity;
                    string column = ColumnDefinition(item, scope, out identity);
                    Ddl("ALTER TABLE " + Lexer.QuoteName(table) + " ADD COLUMN " + column);
                    bool hasDefault = item.Any(t => t.Is("DEFAULT"));
                    bool notNull = item.Where((t, k) => t.Is("NOT") && k + 1 < item.Count && item[k + 1].Is("NULL")).Any();
                    if (hasDefault && !notNull && !withValues)
                    {
                        // SQL Server gives the default to new rows only: rows already there keep NULL.
                        Run("UPDATE " + Lexer.QuoteName(table) + " SET " + Lexer.QuoteName(item[0].Text) + " = NULL");
                    }
                }
                return;
            }
            if (tokens[i].Is("DROP"))
            {
                i++;
                if (tokens[i].Is("COLUMN"))
                {
                    i++;
                    foreach (List<Token> item in Parser.SplitTopLevel(tokens, i, tokens.Count))
                    {
                        Ddl("ALTER TABLE " + Lexer.QuoteName(table) + " DROP COLUMN " + Lexer.QuoteName(item[0].Text));
                    }
                    return;
                }
                if (tokens[i].Is("CONSTRAINT"))
                {
                    throw new SqlError(3728, "The stand-in cannot drop constraints.");
                }
            }
            throw new SqlError(156, "The stand-in does not run ALTER TABLE ... " + tokens[i].Text + ".");
        }

        private void Drop(List<Token> tokens, Scope scope, IResultSink sink)
        {
            string what = tokens[1].Upper;
            int i = 2;
            bool ifExists = false;
            if (i + 1 < tokens.Count && tokens[i].Is("IF") && tokens[i + 1].Is("EXISTS"))
            {
                ifExists = true;
                i += 2;
            }
            switch (what)
            {
                case "TABLE":
                case "VIEW":
                    foreach (List<Token> item in Parser.SplitTopLevel(tokens, i, tokens.Count))
                    {
                        string name = item[item.Count - 1].Text;
                        Ddl("DROP " + what + (ifExists ? " IF EXISTS " : " ") + Lexer.QuoteName(name));
                        using (var command = new SqliteCommand("DELETE FROM " + IdentityTable + " WHERE table_name = @table", connection))
                        {
                            command.Parameters.Add(new SqliteParameter("@table", name));
                            command.ExecuteNonQuery();
                        }
                    }
                    return;
                case "INDEX":
                    Ddl("DROP INDEX " + (ifExists ? "IF EXISTS " : "") + Lexer.QuoteName(tokens[i].Text));
                    return;
                case "DATABASE":
                    throw new SqlError(3702, "The stand-in does not drop databases; delete the file instead.");
                default:
                    throw new SqlError(156, "The stand-in does not drop " + tokens[1].Text + " objects.");
            }
        }
    }
}
