/*
 * Turns a token list of T-SQL into SQLite text. Normalize first rewrites qualified names;
 * Translate then walks a token range, rewriting functions, variables, TOP and '+', and recursing
 * into parenthesised groups and call arguments. The shared tokens field holds the list in use, so
 * Translate and TypeHint restore it after nested calls. pendingLimits holds each TOP as a LIMIT,
 * keyed by the token index where its query ends, and the walk emits it on reaching that index.
 * Whether '+' joins text or adds numbers is guessed from column and variable types supplied by the
 * engine and scope.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>Rewrites T-SQL statements and expressions into SQLite's dialect.</summary>
    public class Translator
    {
        private static readonly HashSet<string> StringFunctions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "CHAR", "NCHAR", "LTRIM", "RTRIM", "UPPER", "LOWER", "SUBSTRING", "REPLACE", "LEFT", "RIGHT", "STR",
            "SPACE", "REPLICATE", "DB_NAME", "QUOTENAME", "REVERSE", "STUFF", "CONCAT", "FORMAT", "TRIM", "DATENAME"
        };

        private static readonly HashSet<string> TableHints = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "NOLOCK", "READUNCOMMITTED", "UPDLOCK", "ROWLOCK", "HOLDLOCK", "PAGLOCK", "TABLOCK", "TABLOCKX",
            "READCOMMITTED", "READPAST", "REPEATABLEREAD", "SERIALIZABLE", "XLOCK", "NOWAIT"
        };

        private readonly SqlEngine engine;
        private readonly Scope scope;
        private List<Token> tokens;
        private readonly Dictionary<int, string> pendingLimits = new Dictionary<int, string>();
        private List<string> statementTables;

        public readonly HashSet<string> UsedVariables = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public Translator(SqlEngine engine, Scope scope)
        {
            this.engine = engine;
            this.scope = scope;
        }

        /// <summary>Drops dbo./database prefixes and turns sys.X / INFORMATION_SCHEMA.X into the catalog views.</summary>
        public static List<Token> Normalize(List<Token> source)
        {
            var list = new List<Token>();
            for (int i = 0; i < source.Count; i++)
            {
                Token t = source[i];
                if (t.IsName && i + 2 < source.Count && source[i + 1].IsSymbol("."))
                {
                    // database.dbo.name and database..name
                    if (i + 4 < source.Count && source[i + 2].IsName && source[i + 3].IsSymbol(".") && source[i + 4].IsName
                        && source[i + 2].Text.Equals("dbo", StringComparison.OrdinalIgnoreCase)
                        && !(i > 0 && source[i - 1].IsSymbol(".")))
                    {
                        // Database prefixes are dropped, so db.dbo.t and db..t both resolve to t
                        // in the one open database; SQL Server would look in the named database.
                        i += 3;
                        continue;
                    }
                    if (source[i + 2].IsSymbol(".") && i + 3 < source.Count && source[i + 3].IsName)
                    {
                        i += 2;
                        continue;
                    }
                    if (source[i + 2].IsName && !(i > 0 && source[i - 1].IsSymbol(".")))
                    {
                        string prefix = t.Text.ToLowerInvariant();
                        if (prefix == "dbo")
                        {
                            i += 1;
                            continue;
                        }
                        if (prefix == "sys" || prefix == "information_schema")
                        {
                            list.Add(new Token(TokenKind.Word, prefix + "_" + source[i + 2].Text.ToLowerInvariant()));
                            i += 2;
                            continue;
                        }
                    }
                }
                list.Add(t);
            }
            return list;
        }

        public string Translate(List<Token> list)
        {
            tokens = list;
            statementTables = SqlEngine.TablesOf(list);
            return Translate(0, list.Count);
        }

        public string Translate(List<Token> list, int start, int end)
        {
            tokens = list;
            return Translate(start, end);
        }

        private int MatchingParen(int open, int end)
        {
            int depth = 0;
            for (int i = open; i < end; i++)
            {
                if (tokens[i].IsSymbol("("))
                {
                    depth++;
                }
                else if (tokens[i].IsSymbol(")"))
                {
                    depth--;
                    if (depth == 0)
                    {
                        return i;
                    }
                }
            }
            throw new SqlError(102, "Incorrect syntax: unbalanced parentheses.");
        }

        /// <summary>Argument ranges [start, end) of the call whose parentheses are at open and close.</summary>
        private List<int[]> Arguments(int open, int close)
        {
            var ranges = new List<int[]>();
            int depth = 0;
            int caseDepth = 0;
            int start = open + 1;
            for (int i = open + 1; i < close; i++)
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
                else if (depth == 0 && caseDepth == 0 && t.IsSymbol(","))
                {
                    ranges.Add(new[] { start, i });
                    start = i + 1;
                }
            }
            if (close > open + 1)
            {
                ranges.Add(new[] { start, close });
            }
            return ranges;
        }

        private string Sub(int[] range)
        {
            return Translate(range[0], range[1]);
        }

        private string Translate(int start, int end)
        {
            var sb = new StringBuilder();
            bool lastStringy = false;
            int i = start;
            while (i < end)
            {
                string pending;
                if (pendingLimits.TryGetValue(i, out pending))
                {
                    Append(sb, pending);
                    pendingLimits.Remove(i);
                }
                Token t = tokens[i];
                Token next = i + 1 < end ? tokens[i + 1] : null;
                switch (t.Kind)
                {
                    case TokenKind.String:
                        Append(sb, Lexer.Quote(t.Text));
                        lastStringy = true;
                        i++;
                        continue;
                    case TokenKind.Binary:
                        Append(sb, "X'" + (t.Text.Length % 2 == 1 ? "0" : "") + t.Text + "'");
                        lastStringy = false;
                        i++;
                        continue;
                    case TokenKind.Number:
                        Append(sb, t.Text);
                        lastStringy = false;
                        i++;
                        continue;
                    case TokenKind.QuotedName:
                        Append(sb, Lexer.QuoteName(t.Text));
                        lastStringy = engine.IsTextColumn(t.Text, statementTables);
                        i++;
                        continue;
                    case TokenKind.Variable:
                        Append(sb, VariableText(t.Text));
                        lastStringy = IsTextVariable(t.Text);
                        i++;
                        continue;
                    case TokenKind.Symbol:
                        if (t.Text == "+")
                        {
                            // Once either side looks like text, '+' becomes ||. So '1' + 1 gives
                            // '11' here, where SQL Server converts by type precedence and returns
                            // 2, and 'a' + 1 gives 'a1' here, where SQL Server raises a conversion
                            // error.
                            bool stringy = lastStringy || OperandIsText(i + 1, end);
                            Append(sb, stringy ? "||" : "+");
                            lastStringy = stringy;
                            i++;
                            continue;
                        }
                        if (t.Text == "(" && next != null && next.Kind == TokenKind.Word && TableHints.Contains(next.Text))
                        {
                            // Table hints such as NOLOCK are removed and have no effect, while SQL
                            // Server applies their locking behaviour.
                            i = MatchingParen(i, end) + 1;
                            continue;
                        }
                        if (t.Text == "(")
                        {
                            int close = MatchingParen(i, end);
                            bool innerText = GroupIsText(i, close);
                            Append(sb, "(" + Translate(i + 1, close) + ")");
                            lastStringy = innerText;
                            i = close + 1;
                            continue;
                        }
                        Append(sb, t.Text);
                        if (t.Text != ".")
                        {
                            lastStringy = false;
                        }
                        i++;
                        continue;
                }

                // Words.
                string word = t.Upper;
                if (word == "CLUSTERED" || word == "NONCLUSTERED")
                {
                    i++;
                    continue;
                }
                if (next != null && next.IsSymbol("(") && !IsKeywordBeforeParen(word))
                {
                    int close = MatchingParen(i + 1, end);
                    bool stringy;
                    Append(sb, Function(word, t.Text, i + 1, close, out stringy));
                    lastStringy = stringy;
                    i = close + 1;
                    continue;
                }
                switch (word)
                {
                    case "SELECT":
                        Append(sb, "SELECT");
                        i = SelectHead(i + 1, end, sb);
                        lastStringy = false;
                        continue;
                    case "WITH":
                        if (next != null && next.IsSymbol("("))
                        {
                            // Table hints and index options.
                            i = MatchingParen(i + 1, end) + 1;
                            continue;
                        }
                        break;
                    case "ON":
                    case "TEXTIMAGE_ON":
                        if (next != null && (next.Kind == TokenKind.QuotedName && next.Text.Equals("PRIMARY", StringComparison.OrdinalIgnoreCase)
                            || (next.Is("PRIMARY") && !(i + 2 < end && tokens[i + 2].Is("KEY")))))
                        {
                            // Filegroup placement (ON [PRIMARY], TEXTIMAGE_ON x) is dropped, as
                            // are CLUSTERED and NONCLUSTERED, so SQL Server's storage choices
                            // leave no trace in the result.
                            i += 2;
                            continue;
                        }
                        if (word == "TEXTIMAGE_ON")
                        {
                            i += 2;
                            continue;
                        }
                        break;
                    case "CLUSTERED":
                    case "NONCLUSTERED":
                        i++;
                        continue;
                    case "CURRENT_TIMESTAMP":
                        Append(sb, "tsql_getdate()");
                        i++;
                        lastStringy = false;
                        continue;
                    case "COLLATE":
                        // A COLLATE clause and its collation name are skipped, so comparisons keep
                        // SQLite's default collation instead of the one named, unlike SQL Server.
                        i += 2;
                        continue;
                }
                Append(sb, t.Text);
                lastStringy = engine.IsTextColumn(t.Text, statementTables);
                i++;
            }
            string tail;
            if (pendingLimits.TryGetValue(end, out tail))
            {
                Append(sb, tail);
                pendingLimits.Remove(end);
            }
            return sb.ToString();
        }

        private static bool IsKeywordBeforeParen(string word)
        {
            switch (word)
            {
                case "IN":
                case "AS":
                case "ON":
                case "AND":
                case "OR":
                case "NOT":
                case "FROM":
                case "JOIN":
                case "WHERE":
                case "VALUES":
                case "INTO":
                case "SELECT":
                case "WITH":
                case "THEN":
                case "ELSE":
                case "WHEN":
                case "KEY":
                case "REFERENCES":
                case "TABLE":
                case "UNIQUE":
                case "CHECK":
                case "OVER":
                case "BY":
                case "IS":
                case "LIKE":
                case "BETWEEN":
                case "EXISTS":
                case "SET":
                case "RETURN":
                case "DEFAULT":
                case "INCLUDE":
                    return true;
                default:
                    return false;
            }
        }

        private static void Append(StringBuilder sb, string text)
        {
            if (sb.Length > 0 && text.Length > 0 && text != "," && text != ")" && text != "." && sb[sb.Length - 1] != '(' && sb[sb.Length - 1] != '.')
            {
                sb.Append(' ');
            }
            sb.Append(text);
        }

        /// <summary>After SELECT: DISTINCT/ALL and TOP (n); TOP becomes a LIMIT at the end of this query.</summary>
        private int SelectHead(int i, int end, StringBuilder sb)
        {
            if (i < end && (tokens[i].Is("DISTINCT") || tokens[i].Is("ALL")))
            {
                Append(sb, tokens[i].Text);
                i++;
            }
            if (i < end && tokens[i].Is("TOP"))
            {
                i++;
                string limit;
                if (tokens[i].IsSymbol("("))
                {
                    int close = MatchingParen(i, end);
                    limit = Translate(i + 1, close);
                    i = close + 1;
                }
                else
                {
                    limit = tokens[i].Kind == TokenKind.Variable ? VariableText(tokens[i].Text) : tokens[i].Text;
                    i++;
                }
                bool percent = false;
                if (i < end && tokens[i].Is("PERCENT"))
                {
                    percent = true;
                    i++;
                }
                if (i + 1 < end && tokens[i].Is("WITH") && tokens[i + 1].Is("TIES"))
                {
                    i += 2;
                }
                // TOP n PERCENT produces no LIMIT at all, so every row comes back, where SQL
                // Server returns that share of rows; WITH TIES is skipped, so tied rows past n are
                // cut off, where SQL Server keeps them.
                if (!percent)
                {
                    int scopeEnd = ScopeEnd(i, end);
                    string existing;
                    pendingLimits.TryGetValue(scopeEnd, out existing);
                    pendingLimits[scopeEnd] = (existing ?? "") + " LIMIT " + limit;
                }
            }
            return i;
        }

        private int ScopeEnd(int i, int end)
        {
            int depth = 0;
            for (; i < end; i++)
            {
                if (tokens[i].IsSymbol("("))
                {
                    depth++;
                }
                else if (tokens[i].IsSymbol(")"))
                {
                    depth--;
                    if (depth < 0)
                    {
                        return i;
                    }
                }
            }
            return end;
        }

        public string VariableText(string name)
        {
            if (name.StartsWith("@@"))
            {
                switch (name.ToUpperInvariant())
                {
                    case "@@FETCH_STATUS":
                        return engine.FetchStatus.ToString(CultureInfo.InvariantCulture);
                    case "@@ROWCOUNT":
                        return engine.LastRowCount.ToString(CultureInfo.InvariantCulture);
                    case "@@IDENTITY":
                        return engine.ScopeIdentityText;
                    case "@@TRANCOUNT":
                        return engine.TransactionDepth.ToString(CultureInfo.InvariantCulture);
                    // @@ERROR is always 0 here, while SQL Server gives the error number raised by
                    // the previous statement.
                    case "@@ERROR":
                        return "0";
                    // @@DATEFIRST is fixed at 7 and ignores SET DATEFIRST, which SQL Server
                    // reflects.
                    case "@@DATEFIRST":
                        return "7";
                    // @@SPID is a fixed number, not the session id SQL Server reports.
                    case "@@SPID":
                        return "51";
                    case "@@VERSION":
                        return "'Microsoft SQL Server (stand-in on SQLite)'";
                    case "@@SERVERNAME":
                        return "'STANDIN'";
                    // Any other @@ function raises error 137 here, though SQL Server defines many
                    // more, such as @@LANGUAGE.
                    default:
                        throw new SqlError(137, "The stand-in has no value for " + name + ".");
                }
            }
            Variable variable;
            if (!scope.Variables.TryGetValue(name, out variable))
            {
                throw new SqlError(137, "Must declare the scalar variable \"" + name + "\".");
            }
            UsedVariables.Add(name);
            return SqlEngine.ParameterName(name);
        }

        private bool IsTextVariable(string name)
        {
            Variable variable;
            if (name.StartsWith("@@") || !scope.Variables.TryGetValue(name, out variable))
            {
                return false;
            }
            SqlType type = SqlType.FromTypeName(variable.TypeName);
            return type != null ? type.Kind == SqlKind.String : variable.Value is string;
        }

        private bool OperandIsText(int i, int end)
        {
            if (i >= end)
            {
                return false;
            }
            Token t = tokens[i];
            switch (t.Kind)
            {
                case TokenKind.String:
                    return true;
                case TokenKind.Variable:
                    return IsTextVariable(t.Text);
                case TokenKind.Symbol:
                    if (t.IsSymbol("("))
                    {
                        return GroupIsText(i, MatchingParen(i, end));
                    }
                    return false;
                case TokenKind.QuotedName:
                case TokenKind.Word:
                    if (i + 1 < end && tokens[i + 1].IsSymbol("("))
                    {
                        return FunctionIsText(t.Text, i + 1, MatchingParen(i + 1, end));
                    }
                    while (i + 2 < end && tokens[i + 1].IsSymbol(".") && tokens[i + 2].IsName)
                    {
                        i += 2;
                    }
                    return engine.IsTextColumn(tokens[i].Text, statementTables);
                default:
                    return false;
            }
        }

        private bool GroupIsText(int open, int close)
        {
            int i = open + 1;
            if (i >= close)
            {
                return false;
            }
            if (tokens[i].Is("SELECT"))
            {
                return false;
            }
            return OperandIsText(i, close);
        }

        private bool FunctionIsText(string name, int open, int close)
        {
            string upper = name.ToUpperInvariant();
            if (StringFunctions.Contains(upper))
            {
                return true;
            }
            if (upper == "CAST" || upper == "CONVERT")
            {
                SqlType type = CastType(upper, open, close);
                return type != null && type.Kind == SqlKind.String;
            }
            if (upper == "ISNULL" || upper == "COALESCE" || upper == "NULLIF" || upper == "MAX" || upper == "MIN")
            {
                foreach (int[] range in Arguments(open, close))
                {
                    if (OperandIsText(range[0], range[1]))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private SqlType CastType(string upper, int open, int close)
        {
            List<int[]> args = Arguments(open, close);
            if (upper == "CONVERT")
            {
                return args.Count > 0 ? SqlType.FromTypeName(Lexer.Join(tokens, args[0][0], args[0][1])) : null;
            }
            for (int i = open + 1; i < close; i++)
            {
                if (tokens[i].Is("AS") && Depth(open, i) == 1)
                {
                    return SqlType.FromTypeName(Lexer.Join(tokens, i + 1, close));
                }
            }
            return null;
        }

        private int Depth(int open, int at)
        {
            int depth = 0;
            for (int i = open; i < at; i++)
            {
                if (tokens[i].IsSymbol("("))
                {
                    depth++;
                }
                else if (tokens[i].IsSymbol(")"))
                {
                    depth--;
                }
            }
            return depth;
        }

        /// <summary>2 for nvarchar/nchar/ntext text, 1 for varchar/char/text, as the operand's declared type says.</summary>
        private int BytesPerCharacter(int[] range)
        {
            string typeName = null;
            int last = range[1] - 1;
            if (range[1] - range[0] == 1 && tokens[last].Kind == TokenKind.Variable)
            {
                Variable variable;
                if (scope.Variables.TryGetValue(tokens[last].Text, out variable))
                {
                    typeName = variable.TypeName;
                }
            }
            else if (last >= range[0] && tokens[last].IsName)
            {
                typeName = engine.ColumnTypeName(tokens[last].Text, null);
            }
            if (typeName == null)
            {
                return 2;
            }
            string lower = typeName.Trim().TrimStart('[').ToLowerInvariant();
            return lower.StartsWith("varchar") || lower.StartsWith("char") || lower.StartsWith("text") ? 1 : 2;
        }

        private string DatePartName(int[] range)
        {
            string text = tokens[range[0]].Text.ToLowerInvariant();
            return Lexer.Quote(text);
        }

        private string Function(string upper, string name, int open, int close, out bool stringy)
        {
            List<int[]> args = Arguments(open, close);
            stringy = FunctionIsText(name, open, close);
            switch (upper)
            {
                case "ISNULL":
                    return "ifnull(" + JoinArgs(args) + ")";
                case "LEN":
                    return "tsql_len(" + JoinArgs(args) + ")";
                case "DATALENGTH":
                    return "tsql_datalength(" + JoinArgs(args) + ", " + BytesPerCharacter(args[0]) + ")";
                case "GETDATE":
                case "SYSDATETIME":
                    return "tsql_getdate()";
                case "GETUTCDATE":
                case "SYSUTCDATETIME":
                    return "tsql_getutcdate()";
                case "SCOPE_IDENTITY":
                    return engine.ScopeIdentityText;
                case "NEWID":
                    return "tsql_newid()";
                case "DATEADD":
                    return "tsql_dateadd(" + DatePartName(args[0]) + ", " + Sub(args[1]) + ", " + Sub(args[2]) + ")";
                case "DATEDIFF":
                    return "tsql_datediff(" + DatePartName(args[0]) + ", " + Sub(args[1]) + ", " + Sub(args[2]) + ")";
                case "DATEPART":
                    return "tsql_datepart(" + DatePartName(args[0]) + ", " + Sub(args[1]) + ")";
                case "DATENAME":
                    return "tsql_datename(" + DatePartName(args[0]) + ", " + Sub(args[1]) + ")";
                case "YEAR":
                case "MONTH":
                case "DAY":
                    return "tsql_datepart('" + upper.ToLowerInvariant() + "', " + Sub(args[0]) + ")";
                case "CHARINDEX":
                    return "tsql_charindex(" + JoinArgs(args) + ")";
                case "SUBSTRING":
                    return "substr(" + JoinArgs(args) + ")";
                case "LEFT":
                    return "substr(" + Sub(args[0]) + ", 1, " + Sub(args[1]) + ")";
                case "RIGHT":
                    return "tsql_right(" + JoinArgs(args) + ")";
                case "COUNT_BIG":
                    return "count(" + JoinArgs(args) + ")";
                case "CONVERT":
                    {
                        string typeName = Lexer.Join(tokens, args[0][0], args[0][1]);
                        // Only string targets use the style argument, in ConvertTo.
                        // CONVERT(datetime, text, 103) ignores 103 here, while SQL Server parses
                        // the text by that style.
                        return ConvertTo(typeName, FixedPoint(typeName, args[1][0], args[1][1], Sub(args[1])), args.Count > 2 ? Sub(args[2]) : null);
                    }
                case "CAST":
                    {
                        for (int i = open + 1; i < close; i++)
                        {
                            if (tokens[i].Is("AS") && Depth(open, i) == 1)
                            {
                                string typeName = Lexer.Join(tokens, i + 1, close);
                                return ConvertTo(typeName, FixedPoint(typeName, open + 1, i, Translate(open + 1, i)), null);
                            }
                        }
                        throw new SqlError(102, "Incorrect syntax near 'CAST'.");
                    }
                case "OBJECT_ID":
                    // Only tables and views are found, and any second argument (object type) is
                    // ignored. SQL Server's OBJECT_ID also finds procedures, functions and other
                    // objects, and filters by the type given.
                    return "(SELECT rowid FROM main.sqlite_master WHERE type IN ('table', 'view') AND name = tsql_objname(" + Sub(args[0]) + ") COLLATE NOCASE)";
                case "OBJECTPROPERTY":
                    {
                        // Only IsUserTable, IsTable and IsView are answered; every other property
                        // yields NULL, while SQL Server evaluates its full set of properties.
                        string property = Sub(args[1]).Trim('\'').ToLowerInvariant();
                        if (property == "isusertable" || property == "istable")
                        {
                            return "(SELECT count(*) FROM main.sqlite_master WHERE rowid = (" + Sub(args[0]) + ") AND type = 'table')";
                        }
                        if (property == "isview")
                        {
                            return "(SELECT count(*) FROM main.sqlite_master WHERE rowid = (" + Sub(args[0]) + ") AND type = 'view')";
                        }
                        return "NULL";
                    }
                case "DB_NAME":
                    // Any argument is ignored and the open database's name is returned, whereas
                    // SQL Server's DB_NAME(id) names the database with that id.
                    return Lexer.Quote(engine.Database);
                case "FLOOR":
                case "CEILING":
                case "POWER":
                case "SQRT":
                case "SIGN":
                case "SPACE":
                case "REPLICATE":
                case "ROUND":
                case "STR":
                case "REVERSE":
                case "QUOTENAME":
                case "ISNUMERIC":
                case "ISDATE":
                case "STUFF":
                case "PATINDEX":
                case "CONCAT":
                    return "tsql_" + upper.ToLowerInvariant() + "(" + JoinArgs(args) + ")";
                case "IIF":
                    return "iif(" + JoinArgs(args) + ")";
                default:
                    return name + "(" + JoinArgs(args) + ")";
            }
        }

        /// <summary>
        /// A decimal or money value turned into text keeps its scale, as SQL Server writes it
        /// (12.50, not 12.5).
        /// </summary>
        private string FixedPoint(string targetTypeName, int start, int end, string expression)
        {
            SqlType target = SqlType.FromTypeName(targetTypeName);
            if (target == null || target.Kind != SqlKind.String)
            {
                return expression;
            }
            SqlType source = null;
            try
            {
                source = TypeHint(tokens, start, end, statementTables);
            }
            catch (SqlError)
            {
            }
            if (source != null && source.Kind == SqlKind.Decimal)
            {
                return "(CASE WHEN (" + expression + ") IS NULL THEN NULL ELSE printf('%." + source.Scale + "f', " + expression + ") END)";
            }
            if (source != null && source.Kind == SqlKind.Money)
            {
                return "(CASE WHEN (" + expression + ") IS NULL THEN NULL ELSE printf('%.2f', " + expression + ") END)";
            }
            return expression;
        }

        private string JoinArgs(List<int[]> args)
        {
            var parts = new List<string>();
            foreach (int[] range in args)
            {
                parts.Add(Sub(range));
            }
            return string.Join(", ", parts);
        }

        public static string ConvertTo(string typeName, string expression, string style)
        {
            SqlType type = SqlType.FromTypeName(typeName);
            string baseName = typeName.Trim().TrimStart('[').Split(new[] { '(', ']', ' ' }, StringSplitOptions.RemoveEmptyEntries)[0].ToLowerInvariant();
            if (type == null)
            {
                return expression;
            }
            switch (type.Kind)
            {
                case SqlKind.Int:
                    return "CAST(" + expression + " AS INTEGER)";
                case SqlKind.Bit:
                    return "tsql_bit(" + expression + ")";
                case SqlKind.Float:
                case SqlKind.Money:
                    return "CAST(" + expression + " AS REAL)";
                case SqlKind.Decimal:
                    return "round(CAST(" + expression + " AS REAL), " + type.Scale + ")";
                case SqlKind.DateTime:
                    return baseName == "date" ? "tsql_date(" + expression + ")" : "tsql_datetime(" + expression + ")";
                case SqlKind.Guid:
                    return "upper(CAST(" + expression + " AS TEXT))";
                case SqlKind.Binary:
                    return "CAST(" + expression + " AS BLOB)";
                default:
                    if (baseName == "time")
                    {
                        return "tsql_time(" + expression + ")";
                    }
                    if (style != null)
                    {
                        return "tsql_tostring(" + expression + ", " + style + ")";
                    }
                    return "tsql_tostring(" + expression + ", NULL)";
            }
        }

        /// <summary>The type SQL Server gives a select-list item, where the text shows it.</summary>
        public SqlType TypeHint(List<Token> list, int start, int end, List<string> tables)
        {
            tokens = list;
            // Strip an alias: "expr AS name" or "expr name".
            for (int i = start; i < end; i++)
            {
                if (tokens[i].Is("AS") && Depth(start, i) == 0 && i > start)
                {
                    end = i;
                    break;
                }
            }
            while (end - start >= 2 && tokens[start].IsSymbol("(") && MatchingParen(start, end) == end - 1)
            {
                start++;
                end--;
            }
            if (end <= start)
            {
                return null;
            }
            Token first = tokens[start];
            if (first.Kind == TokenKind.Variable && end - start == 1)
            {
                Variable variable;
                if (!first.Text.StartsWith("@@") && scope.Variables.TryGetValue(first.Text, out variable))
                {
                    return SqlType.FromTypeName(variable.TypeName);
                }
                return first.Text.Equals("@@IDENTITY", StringComparison.OrdinalIgnoreCase) ? new SqlType(SqlKind.Decimal, 17, 38, 0) : new SqlType(SqlKind.Int, 4);
            }
            if (first.Is("CASE"))
            {
                // The type comes from the first THEN branch alone, while SQL Server picks the
                // result type by precedence across all THEN and ELSE branches.
                for (int i = start; i < end; i++)
                {
                    if (tokens[i].Is("THEN"))
                    {
                        int stop = i + 1;
                        int depth = 0;
                        while (stop < end && !(depth == 0 && (tokens[stop].Is("WHEN") || tokens[stop].Is("ELSE") || tokens[stop].Is("END"))))
                        {
                            if (tokens[stop].IsSymbol("("))
                            {
                                depth++;
                            }
                            else if (tokens[stop].IsSymbol(")"))
                            {
                                depth--;
                            }
                            stop++;
                        }
                        SqlType inner = TypeHint(list, i + 1, stop, tables);
                        tokens = list;
                        if (inner != null && !(inner.Kind == SqlKind.Int && tokens[i + 1].Kind == TokenKind.Number))
                        {
                            return inner;
                        }
                        return inner;
                    }
                }
                return null;
            }
            if (first.IsName && start + 1 < end && tokens[start + 1].IsSymbol("(") && MatchingParen(start + 1, end) == end - 1)
            {
                string upper = first.Text.ToUpperInvariant();
                switch (upper)
                {
                    case "CAST":
                    case "CONVERT":
                        return CastType(upper, start + 1, end - 1);
                    case "COUNT":
                    case "LEN":
                    case "DATALENGTH":
                    case "CHARINDEX":
                    case "DATEDIFF":
                    case "DATEPART":
                    case "YEAR":
                    case "MONTH":
                    case "DAY":
                    case "ROW_NUMBER":
                    case "RANK":
                    case "DENSE_RANK":
                        return new SqlType(SqlKind.Int, 4);
                    case "COUNT_BIG":
                        return new SqlType(SqlKind.Int, 8);
                    case "SCOPE_IDENTITY":
                        return new SqlType(SqlKind.Decimal, 17, 38, 0);
                    case "GETDATE":
                    case "GETUTCDATE":
                    case "SYSDATETIME":
                    case "DATEADD":
                        return new SqlType(SqlKind.DateTime, 8);
                    case "NEWID":
                        return new SqlType(SqlKind.Guid, 16);
                    case "SUM":
                    case "MIN":
                    case "MAX":
                    case "AVG":
                    case "ISNULL":
                    case "COALESCE":
                    case "ABS":
                    case "ROUND":
                    case "FLOOR":
                    case "CEILING":
                        {
                            List<int[]> args = Arguments(start + 1, end - 1);
                            if (args.Count == 0)
                            {
                                return null;
                            }
                            SqlType inner = TypeHint(list, args[0][0], args[0][1], tables);
                            tokens = list;
                            if (inner != null && inner.Kind == SqlKind.Decimal && upper == "SUM")
                            {
                                return new SqlType(SqlKind.Decimal, 17, 38, inner.Scale);
                            }
                            if (inner == null && (upper == "ISNULL" || upper == "COALESCE") && args.Count > 1)
                            {
                                inner = TypeHint(list, args[1][0], args[1][1], tables);
                                tokens = list;
                            }
                            return inner;
                        }
                    default:
                        if (StringFunctions.Contains(upper))
                        {
                            return new SqlType(SqlKind.String);
                        }
                        return null;
                }
            }
            // A column reference: name or alias.name.
            int last = start;
            while (last + 2 < end && tokens[last + 1].IsSymbol(".") && tokens[last + 2].IsName)
            {
                last += 2;
            }
            if (last == end - 1 && tokens[last].IsName)
            {
                bool defined = false;
                SqlType derived = last > start ? DerivedColumnHint(list, tokens[last - 2].Text, tokens[last].Text, tables, out defined) : null;
                tokens = list;
                if (derived != null || defined)
                {
                    return derived;
                }
                return SqlType.FromTypeName(engine.ColumnTypeName(tokens[last].Text, tables));
            }
            if (end - start == 1 && first.Kind == TokenKind.String)
            {
                return new SqlType(SqlKind.String);
            }
            return null;
        }

        private int derivedLevels;

        /// <summary>
        /// The type of a derived table's column ("(SELECT ... x AS [name] ...) AS [alias]"), or null;
        /// defined tells whether the derived table has the column, whose type then comes from its
        /// expression alone, not from a table's column of the same name.
        /// </summary>
        private SqlType DerivedColumnHint(List<Token> list, string alias, string column, List<string> tables, out bool defined)
        {
            defined = false;
            for (int k = 1; k < list.Count; k++)
            {
                if (!list[k].IsName || !string.Equals(list[k].Text, alias, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                int close = list[k - 1].Is("AS") ? k - 2 : k - 1;
                if (close < 1 || !list[close].IsSymbol(")"))
                {
                    continue;
                }
                int open = close;
                for (int depth = 0; open >= 0; open--)
                {
                    depth += list[open].IsSymbol(")") ? 1 : list[open].IsSymbol("(") ? -1 : 0;
                    if (depth == 0)
                    {
                        break;
                    }
                }
                if (open < 0 || !list[open + 1].Is("SELECT"))
                {
                    continue;
                }
                int itemStart = open + 2;
                for (int i = itemStart, depth = 0; i < close; i++)
                {
                    depth += list[i].IsSymbol("(") ? 1 : list[i].IsSymbol(")") ? -1 : 0;
                    bool stop = depth == 0 && list[i].Is("FROM");
                    if (depth == 0 && (stop || list[i].IsSymbol(",")))
                    {
                        bool named = i - itemStart >= 3 && list[i - 2].Is("AS");
                        bool bare = i - itemStart == 1 || (i - itemStart == 3 && list[i - 2].IsSymbol("."));
                        if ((named || bare) && list[i - 1].IsName && string.Equals(list[i - 1].Text, column, StringComparison.OrdinalIgnoreCase))
                        {
                            // A derived table may reuse an inner alias: follow at most a few levels.
                            if (derivedLevels > 8)
                            {
                                return null;
                            }
                            derivedLevels++;
                            defined = true;
                            try
                            {
                                return TypeHint(list, itemStart, i, tables);
                            }
                            finally
                            {
                                derivedLevels--;
                            }
                        }
                        itemStart = i + 1;
                    }
                    if (stop)
                    {
                        break;
                    }
                }
            }
            return null;
        }
    }
}
