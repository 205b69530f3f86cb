/*
 * Builds a statement tree from a token list. ParseBatch calls ParseStatement until the tokens run
 * out. ParseStatement handles control-of-flow, variable, cursor and transaction keywords itself
 * and passes other statements to ReadStatementTokens. ReadStatementTokens ends a statement at a
 * semicolon, or at a keyword that begins a statement, outside parentheses and CASE, unless its
 * keyword rules let that keyword continue the current statement.
 */
using System;
using System.Collections.Generic;

namespace SqlServerStandIn
{
    public abstract class Statement
    {
    }

    public class BlockStatement : Statement
    {
        public List<Statement> Statements = new List<Statement>();
    }

    public class IfStatement : Statement
    {
        public List<Token> Condition;
        public Statement Then;
        public Statement Else;
    }

    public class WhileStatement : Statement
    {
        public List<Token> Condition;
        public Statement Body;
    }

    public class DeclareStatement : Statement
    {
        public List<Variable> Variables = new List<Variable>();
        public List<List<Token>> Initial = new List<List<Token>>();
    }

    public class DeclareCursorStatement : Statement
    {
        public string Name;
        public List<Token> Query;
    }

    public class SetVariableStatement : Statement
    {
        public string Name;
        public string Operator;
        public List<Token> Expression;
    }

    public class SetOptionStatement : Statement
    {
        public List<Token> Tokens;
    }

    public class CursorStatement : Statement
    {
        public string Action;
        public string Name;
        public List<string> Into = new List<string>();
    }

    public class ExecStatement : Statement
    {
        public List<Token> Tokens;
    }

    public class TransactionStatement : Statement
    {
        public string Action;
    }

    public class SimpleStatement : Statement
    {
        public string Keyword;
    }

    public class SqlStatement : Statement
    {
        public List<Token> Tokens;

        public string Keyword
        {
            get { return Tokens[0].Kind == TokenKind.Word ? Tokens[0].Upper : ""; }
        }
    }

    /// <summary>Splits a T-SQL batch into statements and control-of-flow blocks.</summary>
    public class Parser
    {
        private static readonly HashSet<string> StatementStarts = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "SELECT", "INSERT", "UPDATE", "DELETE", "DECLARE", "SET", "IF", "WHILE", "BEGIN", "END", "ELSE",
            "EXEC", "EXECUTE", "CREATE", "ALTER", "DROP", "OPEN", "FETCH", "CLOSE", "DEALLOCATE", "PRINT",
            "RETURN", "TRUNCATE", "COMMIT", "ROLLBACK", "BREAK", "CONTINUE", "USE", "RAISERROR", "SAVE"
        };

        private readonly List<Token> tokens;
        private int position;

        public Parser(List<Token> tokens)
        {
            this.tokens = tokens;
        }

        public List<Statement> ParseBatch()
        {
            var statements = new List<Statement>();
            while (true)
            {
                SkipSemicolons();
                if (position >= tokens.Count)
                {
                    break;
                }
                statements.Add(ParseStatement());
            }
            return statements;
        }

        private Token Current
        {
            get { return position < tokens.Count ? tokens[position] : null; }
        }

        private Token At(int offset)
        {
            int i = position + offset;
            return i < tokens.Count ? tokens[i] : null;
        }

        private void SkipSemicolons()
        {
            while (Current != null && Current.IsSymbol(";"))
            {
                position++;
            }
        }

        private Exception Error(string message)
        {
            // Every parse error carries number 102, even a stray END or ELSE, which SQL Server
            // reports as error 156.
            return new SqlError(102, message);
        }

        private Statement ParseStatement()
        {
            SkipSemicolons();
            Token t = Current;
            if (t == null)
            {
                throw Error("Incorrect syntax near the end of the batch.");
            }
            string word = t.Kind == TokenKind.Word ? t.Upper : "";
            switch (word)
            {
                case "BEGIN":
                    {
                        Token next = At(1);
                        if (next != null && (next.Is("TRAN") || next.Is("TRANSACTION")))
                        {
                            position += 2;
                            SkipName();
                            return new TransactionStatement { Action = "BEGIN" };
                        }
                        // TRY and CATCH blocks are refused, though SQL Server runs them.
                        if (next != null && (next.Is("TRY") || next.Is("CATCH")))
                        {
                            throw Error("The stand-in does not run TRY/CATCH blocks.");
                        }
                        position++;
                        var block = new BlockStatement();
                        while (true)
                        {
                            SkipSemicolons();
                            if (Current == null)
                            {
                                throw Error("Incorrect syntax: BEGIN without END.");
                            }
                            if (Current.Is("END"))
                            {
                                position++;
                                break;
                            }
                            block.Statements.Add(ParseStatement());
                        }
                        return block;
                    }
                case "IF":
                    {
                        position++;
                        var statement = new IfStatement { Condition = ReadExpression() };
                        statement.Then = ParseStatement();
                        SkipSemicolons();
                        if (Current != null && Current.Is("ELSE"))
                        {
                            position++;
                            statement.Else = ParseStatement();
                        }
                        return statement;
                    }
                case "WHILE":
                    {
                        position++;
                        var statement = new WhileStatement { Condition = ReadExpression() };
                        statement.Body = ParseStatement();
                        return statement;
                    }
                case "DECLARE":
                    return ParseDeclare();
                case "SET":
                    {
                        Token next = At(1);
                        if (next != null && next.Kind == TokenKind.Variable && !next.Text.StartsWith("@@"))
                        {
                            position += 2;
                            string op = Current.Text;
                            position++;
                            return new SetVariableStatement { Name = next.Text, Operator = op, Expression = ReadExpression() };
                        }
                        position++;
                        return new SetOptionStatement { Tokens = ReadExpression() };
                    }
                case "OPEN":
                case "CLOSE":
                case "DEALLOCATE":
                    {
                        position++;
                        if (Current != null && Current.Is("GLOBAL"))
                        {
                            position++;
                        }
                        var statement = new CursorStatement { Action = word, Name = Current.Text };
                        position++;
                        return statement;
                    }
                case "FETCH":
                    {
                        position++;
                        var statement = new CursorStatement { Action = "FETCH" };
                        // Only NEXT or no direction is accepted, and FIRST, PRIOR and LAST are
                        // refused. ABSOLUTE or RELATIVE is not recognised and is taken as the
                        // cursor name.
                        if (Current.Is("NEXT"))
                        {
                            position++;
                        }
                        else if (Current.Is("FIRST") || Current.Is("PRIOR") || Current.Is("LAST"))
                        {
                            throw Error("The stand-in fetches cursors forward only.");
                        }
                        if (Current.Is("FROM"))
                        {
                            position++;
                        }
                        statement.Name = Current.Text;
                        position++;
                        if (Current != null && Current.Is("INTO"))
                        {
                            position++;
                            while (Current != null && Current.Kind == TokenKind.Variable)
                            {
                                statement.Into.Add(Current.Text);
                                position++;
                                if (Current != null && Current.IsSymbol(","))
                                {
                                    position++;
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                        return statement;
                    }
                case "EXEC":
                case "EXECUTE":
                    position++;
                    return new ExecStatement { Tokens = ReadExpression() };
                case "COMMIT":
                case "ROLLBACK":
                    position++;
                    if (Current != null && (Current.Is("TRAN") || Current.Is("TRANSACTION") || Current.Is("WORK")))
                    {
                        position++;
                    }
                    SkipName();
                    return new TransactionStatement { Action = word };
                case "SAVE":
                    position++;
                    // The savepoint name is read and dropped, so the statement keeps only its
                    // keyword.
                    ReadExpression();
                    return new SimpleStatement { Keyword = "SAVE" };
                case "PRINT":
                case "RAISERROR":
                    position++;
                    return new SqlStatement { Tokens = PrefixWith(t, ReadExpression()) };
                case "RETURN":
                case "BREAK":
                case "CONTINUE":
                    position++;
                    if (word == "RETURN" && Current != null && !IsStatementBoundary(Current, "", 0, 0))
                    {
                        // The returned value is read and dropped, so a RETURN statement carries no
                        // status code, unlike SQL Server's RETURN of an integer from a procedure.
                        ReadExpression();
                    }
                    return new SimpleStatement { Keyword = word };
                case "END":
                case "ELSE":
                    throw Error("Incorrect syntax near the keyword '" + word + "'.");
                default:
                    return new SqlStatement { Tokens = ReadStatementTokens() };
            }
        }

        private static List<Token> PrefixWith(Token first, List<Token> rest)
        {
            var list = new List<Token> { first };
            list.AddRange(rest);
            return list;
        }

        private void SkipName()
        {
            // The optional transaction name: a name or variable that does not begin the next statement.
            Token t = Current;
            if (t != null && (t.Kind == TokenKind.QuotedName || t.Kind == TokenKind.Variable || (t.Kind == TokenKind.Word && !StatementStarts.Contains(t.Text))))
            {
                position++;
            }
        }

        private Statement ParseDeclare()
        {
            position++;
            Token name = Current;
            Token next = At(1);
            if (name != null && name.Kind != TokenKind.Variable && next != null && (next.Is("CURSOR") || next.Is("INSENSITIVE") || next.Is("SCROLL")))
            {
                // Cursor options such as SCROLL or INSENSITIVE, between the name and FOR, are
                // skipped and not kept in the statement, while SQL Server applies them.
                while (Current != null && !Current.Is("FOR"))
                {
                    position++;
                }
                position++;
                return new DeclareCursorStatement { Name = name.Text, Query = ReadStatementTokens() };
            }
            var statement = new DeclareStatement();
            List<Token> all = ReadExpression();
            foreach (List<Token> part in SplitTopLevel(all, 0, all.Count))
            {
                if (part.Count == 0)
                {
                    continue;
                }
                var variable = new Variable { Name = part[0].Text };
                int i = 1;
                if (i < part.Count && part[i].Is("AS"))
                {
                    i++;
                }
                int typeStart = i;
                while (i < part.Count && !part[i].IsSymbol("="))
                {
                    i++;
                }
                variable.TypeName = Lexer.Join(part, typeStart, i).Replace("[", "").Replace("]", "");
                statement.Variables.Add(variable);
                statement.Initial.Add(i < part.Count ? part.GetRange(i + 1, part.Count - i - 1) : null);
            }
            return statement;
        }

        /// <summary>Splits tokens[start, end) at the commas outside parentheses.</summary>
        public static List<List<Token>> SplitTopLevel(List<Token> list, int start, int end)
        {
            var parts = new List<List<Token>>();
            var current = new List<Token>();
            int depth = 0;
            int caseDepth = 0;
            for (int i = start; i < end; i++)
            {
                Token t = list[i];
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
                if (depth == 0 && caseDepth == 0 && t.IsSymbol(","))
                {
                    parts.Add(current);
                    current = new List<Token>();
                    continue;
                }
                current.Add(t);
            }
            parts.Add(current);
            return parts;
        }

        /// <summary>Reads up to the start of the next statement (an expression, a condition, a list).</summary>
        private List<Token> ReadExpression()
        {
            var list = new List<Token>();
            int depth = 0;
            int caseDepth = 0;
            while (Current != null)
            {
                Token t = Current;
                if (depth == 0 && caseDepth == 0 && (t.IsSymbol(";") || (t.Kind == TokenKind.Word && StatementStarts.Contains(t.Text))))
                {
                    break;
                }
                Track(t, ref depth, ref caseDepth);
                list.Add(t);
                position++;
            }
            return list;
        }

        private static void Track(Token t, ref int depth, ref int caseDepth)
        {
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
        }

        private bool IsStatementBoundary(Token t, string kind, int depth, int caseDepth)
        {
            return depth == 0 && caseDepth == 0 && (t.IsSymbol(";") || (t.Kind == TokenKind.Word && StatementStarts.Contains(t.Text)));
        }

        /// <summary>Reads one DML/DDL/SELECT statement.</summary>
        private List<Token> ReadStatementTokens()
        {
            var list = new List<Token>();
            string kind = Current.Kind == TokenKind.Word ? Current.Upper : "";
            list.Add(Current);
            position++;
            int depth = 0;
            int caseDepth = 0;
            bool seenSelect = kind == "SELECT";
            bool seenValues = false;
            bool seenSet = false;
            while (Current != null)
            {
                Token t = Current;
                if (depth == 0 && caseDepth == 0)
                {
                    if (t.IsSymbol(";"))
                    {
                        break;
                    }
                    if (t.Kind == TokenKind.Word && StatementStarts.Contains(t.Text))
                    {
                        string w = t.Upper;
                        Token previous = list[list.Count - 1];
                        bool continues = false;
                        if (w == "SELECT")
                        {
                            if (previous.Is("UNION") || previous.Is("ALL") || previous.Is("EXCEPT") || previous.Is("INTERSECT") || previous.Is("AS"))
                            {
                                continues = true;
                            }
                            else if (kind == "INSERT" && !seenSelect && !seenValues)
                            {
                                continues = true;
                            }
                            else if (kind == "WITH" && !seenSelect)
                            {
                                continues = true;
                            }
                            else if (kind == "DECLARE" && previous.Is("FOR"))
                            {
                                continues = true;
                            }
                            if (continues)
                            {
                                seenSelect = true;
                            }
                        }
                        else if (w == "SET" && kind == "UPDATE" && !seenSet)
                        {
                            continues = true;
                            seenSet = true;
                        }
                        else if ((w == "UPDATE" || w == "DELETE") && (previous.Is("ON") || previous.Is("FOR")))
                        {
                            continues = true;
                        }
                        else if (w == "DROP" && kind == "ALTER")
                        {
                            continues = true;
                        }
                        else if (w == "IF" && (previous.Is("TABLE") || previous.Is("INDEX") || previous.Is("VIEW")))
                        {
                            continues = true;
                        }
                        else if ((w == "INSERT" || w == "UPDATE" || w == "DELETE" || w == "SELECT") && kind == "WITH" && !seenSelect)
                        {
                            continues = true;
                            seenSelect = true;
                        }
                        if (!continues)
                        {
                            break;
                        }
                    }
                    if (t.Is("VALUES"))
                    {
                        seenValues = true;
                    }
                }
                Track(t, ref depth, ref caseDepth);
                list.Add(t);
                position++;
            }
            return list;
        }
    }

    /// <summary>An error to send to the client as a SQL Server error.</summary>
    public class SqlError : Exception
    {
        public int Number;

        public SqlError(int number, string message) : base(message)
        {
            Number = number;
        }
    }
}
