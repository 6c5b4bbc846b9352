// Stand-in for System.Data.OleDb (the Jet/Access provider does not exist under Mono): translation of
// the Jet SQL the program gives into SQLite, done when a command runs, and the Jet functions SQLite lacks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// Rewrites what SQLite rejects or reads otherwise: "text" and #date# literals, IsNull(x), @@IDENTITY,
    /// TOP n, ? and @name markers (numbered @p0, @p1… by position), a ^ b, & and + next to text (joining),
    /// / (always real), reserved words used as names, aggregate(SELECT …), UPDATE a INNER JOIN b ON … SET
    /// and UPDATE a, b SET, and in CREATE/ALTER TABLE the Jet types (AUTOINCREMENT, text without case).
    /// </summary>
    internal static class JetSql
    {
        #region Tokens

        /// <summary>
        /// Translates Jet SQL into SQLite text when a command runs. Translate splits the statement
        /// into tokens (spaces kept, so joining them rebuilds the text) and then renames markers,
        /// words and operators in one pass. The later passes for TOP, subquery arguments, ^, column
        /// types, joined UPDATEs and UNION ORDER BY then edit the same token list in turn, several
        /// of them folding a rewritten span into one Word token. RegisterFunctions has to run
        /// before a connection opens so that the JetIsNull, CStr and pow calls in the translated
        /// text can be resolved.
        /// </summary>
        private enum Kind
        {
            Space,
            Text,
            Name,
            Word,
            Number,
            Marker,
            Symbol
        }

        private sealed class Token
        {
            public Kind Kind;
            public string Value;

            public Token(Kind kind, string value)
            {
                Kind = kind;
                Value = value;
            }

            public bool Is(string word)
            {
                return (Kind == Kind.Word || Kind == Kind.Symbol) && string.Equals(Value, word, StringComparison.OrdinalIgnoreCase);
            }

            public override string ToString()
            {
                return Value;
            }
        }

        #endregion

        #region Fields

        private static readonly HashSet<string> functions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "MAX", "MIN", "SUM", "AVG", "COUNT", "IIF", "JETISNULL", "CSTR", "ABS", "ROUND", "POW"
        };
        private static readonly HashSet<string> textTypes = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "TEXT", "MEMO", "CHAR", "VARCHAR", "LONGTEXT"
        };
        private static bool registered;

        #endregion

        #region Functions

        [SqliteFunction(Name = "JetIsNull", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class IsNullFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                // Gives 1 for a null argument, where Jet's IsNull gives True, which Jet holds as
                // -1, so a query that compares the result with -1 matches nothing here.
                return args[0] == null || args[0] is DBNull ? 1L : 0L;
            }
        }

        [SqliteFunction(Name = "CStr", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class CStrFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return args[0] == null || args[0] is DBNull ? (object)DBNull.Value : Convert.ToString(args[0], CultureInfo.InvariantCulture);
            }
        }

        [SqliteFunction(Name = "pow", Arguments = 2, FuncType = FunctionType.Scalar)]
        private sealed class PowFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (args[0] == null || args[0] is DBNull || args[1] == null || args[1] is DBNull)
                    return DBNull.Value;
                return Math.Pow(Convert.ToDouble(args[0], CultureInfo.InvariantCulture), Convert.ToDouble(args[1], CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Registers the functions once, before the first connection opens.
        /// </summary>
        public static void RegisterFunctions()
        {
            if (registered)
                return;
            SqliteFunction.RegisterFunction(typeof(IsNullFunction));
            SqliteFunction.RegisterFunction(typeof(CStrFunction));
            SqliteFunction.RegisterFunction(typeof(PowFunction));
            registered = true;
        }

        #endregion

        #region Translation

        /// <summary>
        /// SQLite text of a Jet statement; markers is the number of parameter markers, named @p0…
        /// </summary>
        public static string Translate(string sql, out int markers)
        {
            List<Token> tokens = Tokenize(sql);
            markers = 0;
            string first = null;
            for (int i = 0; i < tokens.Count; i++)
            {
                Token t = tokens[i];
                if (first == null && t.Kind == Kind.Word)
                    first = t.Value.ToUpperInvariant();
                if (t.Kind == Kind.Marker)
                {
                    t.Kind = Kind.Word;
                    // OleDb binds parameters by position and ignores their names, so each marker,
                    // including a name that repeats, takes the next @pN: "a = @x OR b = @x"
                    // becomes "a = @p0 OR b = @p1" and needs two values.
                    t.Value = "@p" + markers++;
                }
                else if (t.Kind == Kind.Word)
                {
                    int prev = Prev(tokens, i), next = Next(tokens, i);
                    if (prev >= 0 && tokens[prev].Is("."))
                        t.Kind = Kind.Name;
                    else if (t.Is("IsNull") && next >= 0 && tokens[next].Is("("))
                        t.Value = "JetIsNull";
                    else if (t.Is("@@IDENTITY"))
                        t.Value = "last_insert_rowid()";
                    else if (t.Is("group") && !(next >= 0 && tokens[next].Is("BY")))
                        t.Kind = Kind.Name;
                    else if (t.Is("references") && first != "CREATE" && first != "ALTER")
                        t.Kind = Kind.Name;
                    if (t.Kind == Kind.Name)
                        t.Value = "[" + t.Value + "]";
                }
                else if (t.Is("&"))
                    t.Value = "||";
                else if (t.Is("+") && ((Prev(tokens, i) >= 0 && tokens[Prev(tokens, i)].Kind == Kind.Text)
                                       || (Next(tokens, i) >= 0 && tokens[Next(tokens, i)].Kind == Kind.Text)))
                    t.Value = "||";
                else if (t.Is("/"))
                    t.Value = "* 1.0 /";
            }

            RewriteTop(tokens);
            RewriteSubqueryArguments(tokens);
            RewritePower(tokens);
            if (first == "CREATE" || first == "ALTER")
                RewriteTypes(tokens, first == "ALTER");
            if (first == "UPDATE")
                RewriteUpdateJoin(tokens);
            if (first == "SELECT")
                RewriteUnionOrder(tokens);

            return Join(tokens, 0, tokens.Count);
        }

        private static List<Token> Tokenize(string sql)
        {
            List<Token> tokens = new List<Token>();
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                int start = i;
                if (char.IsWhiteSpace(c))
                {
                    while (i < sql.Length && char.IsWhiteSpace(sql[i])) i++;
                    tokens.Add(new Token(Kind.Space, sql.Substring(start, i - start)));
                }
                else if (c == '\'' || c == '"')
                {
                    StringBuilder text = new StringBuilder();
                    i++;
                    while (i < sql.Length)
                    {
                        if (sql[i] == c)
                        {
                            if (i + 1 < sql.Length && sql[i + 1] == c)
                            {
                                text.Append(c);
                                i += 2;
                                continue;
                            }
                            break;
                        }
                        text.Append(sql[i++]);
                    }
                    i++;
                    tokens.Add(Literal(text.ToString()));
                }
                else if (c == '[')
                {
                    while (i < sql.Length && sql[i] != ']') i++;
                    i++;
                    tokens.Add(new Token(Kind.Name, sql.Substring(start, Math.Min(i, sql.Length) - start)));
                }
                else if (c == '#' && sql.IndexOf('#', i + 1) > i && IsDate(sql.Substring(i + 1, sql.IndexOf('#', i + 1) - i - 1)))
                {
                    int end = sql.IndexOf('#', i + 1);
                    DateTime date = DateTime.Parse(sql.Substring(i + 1, end - i - 1), CultureInfo.InvariantCulture);
                    // The date becomes a text literal such as '2001-02-03 00:00:00', so it
                    // compares as text against columns that hold the same format, not as the
                    // number Jet stores for a date.
                    tokens.Add(Literal(date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)));
                    i = end + 1;
                }
                else if (char.IsLetter(c) || c == '_' || (c == '@' && i + 1 < sql.Length && sql[i + 1] == '@'))
                {
                    i += c == '@' ? 2 : 1;
                    while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '$')) i++;
                    tokens.Add(new Token(Kind.Word, sql.Substring(start, i - start)));
                }
                else if (char.IsDigit(c) || (c == '.' && i + 1 < sql.Length && char.IsDigit(sql[i + 1])))
                {
                    while (i < sql.Length && (char.IsDigit(sql[i]) || sql[i] == '.')) i++;
                    if (i < sql.Length && (sql[i] == 'e' || sql[i] == 'E'))
                    {
                        i++;
                        if (i < sql.Length && (sql[i] == '+' || sql[i] == '-')) i++;
                        while (i < sql.Length && char.IsDigit(sql[i])) i++;
                    }
                    if (i < sql.Length && (char.IsLetter(sql[i]) || sql[i] == '_'))
                    {
                        // A name that starts with a digit (the table 3B_matrix), which Jet takes unquoted.
                        while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_')) i++;
                        tokens.Add(new Token(Kind.Name, "[" + sql.Substring(start, i - start) + "]"));
                    }
                    else
                        tokens.Add(new Token(Kind.Number, sql.Substring(start, i - start)));
                }
                else if (c == '?')
                {
                    i++;
                    tokens.Add(new Token(Kind.Marker, "?"));
                }
                else if (c == '@')
                {
                    i++;
                    while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_')) i++;
                    tokens.Add(new Token(Kind.Marker, sql.Substring(start, i - start)));
                }
                else
                {
                    i++;
                    if (i < sql.Length && ((c == '<' && (sql[i] == '>' || sql[i] == '=')) || (c == '>' && sql[i] == '=') || (c == '!' && sql[i] == '=')))
                        i++;
                    tokens.Add(new Token(Kind.Symbol, sql.Substring(start, i - start)));
                }
            }
            return tokens;
        }

        private static bool IsDate(string text)
        {
            DateTime date;
            return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
        }

        private static Token Literal(string text)
        {
            return new Token(Kind.Text, "'" + text.Replace("'", "''") + "'");
        }

        /// <summary>
        /// SELECT [DISTINCT] TOP n … → SELECT [DISTINCT] … LIMIT n, at the end of the SELECT's parentheses.
        /// </summary>
        private static void RewriteTop(List<Token> tokens)
        {
            for (int i = 0; i < tokens.Count; i++)
            {
                int prev = Prev(tokens, i), next = Next(tokens, i);
                if (!tokens[i].Is("TOP") || prev < 0 || next < 0 || tokens[next].Kind != Kind.Number
                    || !(tokens[prev].Is("SELECT") || tokens[prev].Is("DISTINCT")))
                    continue;
                string count = tokens[next].Value;
                tokens.RemoveRange(i, next - i + 1);
                int end = i, depth = 0;
                for (; end < tokens.Count; end++)
                {
                    if (tokens[end].Is("(")) depth++;
                    else if (tokens[end].Is(")") && depth-- == 0) break;
                    else if (tokens[end].Is(";") && depth == 0) break;
                }
                // LIMIT cuts off at exactly n rows, whereas Jet's TOP n also returns every further
                // row that ties with the last one in the ORDER BY.
                tokens.Insert(end, new Token(Kind.Word, " LIMIT " + count));
            }
        }

        /// <summary>
        /// MAX(SELECT …) → MAX((SELECT …)).
        /// </summary>
        private static void RewriteSubqueryArguments(List<Token> tokens)
        {
            for (int i = 0; i < tokens.Count; i++)
            {
                int prev = Prev(tokens, i), next = Next(tokens, i);
                if (!tokens[i].Is("(") || prev < 0 || next < 0 || !tokens[next].Is("SELECT")
                    || tokens[prev].Kind != Kind.Word || !functions.Contains(tokens[prev].Value))
                    continue;
                int close = Match(tokens, i);
                tokens.Insert(close, new Token(Kind.Symbol, ")"));
                tokens.Insert(i + 1, new Token(Kind.Symbol, "("));
            }
        }

        /// <summary>
        /// a ^ b → pow(a, b); an operand is a name, number, (…) or f(…).
        /// </summary>
        private static void RewritePower(List<Token> tokens)
        {
            for (int i = 0; i < tokens.Count; i++)
            {
                if (!tokens[i].Is("^"))
                    continue;

                int leftEnd = Prev(tokens, i), left = leftEnd;
                if (tokens[left].Is(")"))
                {
                    left = MatchBack(tokens, left);
                    int f = Prev(tokens, left);
                    if (f >= 0 && tokens[f].Kind == Kind.Word)
                        left = f;
                }
                while (Prev(tokens, left) >= 0 && tokens[Prev(tokens, left)].Is(".") && Prev(tokens, Prev(tokens, left)) >= 0)
                    left = Prev(tokens, Prev(tokens, left));

                int right = Next(tokens, i), rightEnd = right;
                if (tokens[rightEnd].Is("-") || tokens[rightEnd].Is("+"))
                    rightEnd = Next(tokens, rightEnd);
                int after = Next(tokens, rightEnd);
                if (tokens[rightEnd].Is("("))
                    rightEnd = Match(tokens, rightEnd);
                else if (after >= 0 && tokens[after].Is("("))
                    rightEnd = Match(tokens, after);
                else
                {
                    while (after >= 0 && tokens[after].Is(".") && Next(tokens, after) >= 0)
                    {
                        rightEnd = Next(tokens, after);
                        after = Next(tokens, rightEnd);
                    }
                }

                string text = "pow(" + Join(tokens, left, leftEnd + 1) + ", " + Join(tokens, right, rightEnd + 1) + ")";
                tokens.RemoveRange(left, rightEnd - left + 1);
                tokens.Insert(left, new Token(Kind.Word, text));
                i = left;
            }
        }

        /// <summary>
        /// CREATE/ALTER TABLE: x AUTOINCREMENT [PRIMARY KEY] → x INTEGER PRIMARY KEY AUTOINCREMENT; text types
        /// get COLLATE NOCASE; ADD COLUMN … NOT NULL without DEFAULT gets one (SQLite requires it).
        /// </summary>
        private static void RewriteTypes(List<Token> tokens, bool alter)
        {
            bool defaulted = false;
            for (int i = 0; i < tokens.Count; i++)
            {
                Token t = tokens[i];
                int prev = Prev(tokens, i);
                bool typePosition = prev >= 0 && (tokens[prev].Kind == Kind.Word || tokens[prev].Kind == Kind.Name)
                                    && !tokens[prev].Is("KEY") && !tokens[prev].Is("TABLE");
                if (t.Is("DEFAULT"))
                    defaulted = true;
                if ((t.Is("AUTOINCREMENT") || t.Is("COUNTER")) && typePosition)
                {
                    t.Value = "INTEGER PRIMARY KEY AUTOINCREMENT";
                    int p = Next(tokens, i), k = p >= 0 ? Next(tokens, p) : -1;
                    if (p >= 0 && k >= 0 && tokens[p].Is("PRIMARY") && tokens[k].Is("KEY"))
                        tokens.RemoveRange(i + 1, k - i);
                }
                else if (t.Kind == Kind.Word && textTypes.Contains(t.Value) && typePosition)
                {
                    int end = i, next = Next(tokens, i);
                    if (next >= 0 && tokens[next].Is("("))
                        end = Match(tokens, next);
                    // NOCASE folds only the ASCII letters A to Z, so accented letters still
                    // compare by case here, while Jet compares text without regard to case for
                    // them as well.
                    tokens.Insert(end + 1, new Token(Kind.Word, " COLLATE NOCASE"));
                }
            }
            if (alter && !defaulted)
            {
                for (int i = 0; i < tokens.Count; i++)
                {
                    int next = Next(tokens, i);
                    if (tokens[i].Is("NOT") && next >= 0 && tokens[next].Is("NULL"))
                    {
                        bool text = tokens.Exists(x => x.Kind == Kind.Word && textTypes.Contains(x.Value));
                        tokens.Insert(next + 1, new Token(Kind.Word, text ? " DEFAULT ''" : " DEFAULT 0"));
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// UPDATE t a INNER JOIN s b ON c SET a.x = … [WHERE w] → UPDATE t AS a SET x = … FROM s b WHERE (c) [AND (w)];
        /// likewise UPDATE t a, s b SET a.x = … [WHERE w].
        /// </summary>
        private static void RewriteUpdateJoin(List<Token> tokens)
        {
            int join = -1, on = -1, set = -1, where = -1, kind = -1, comma = -1, depth = 0;
            for (int i = 0; i < tokens.Count; i++)
            {
                if (tokens[i].Is("(")) depth++;
                else if (tokens[i].Is(")")) depth--;
                else if (depth != 0) continue;
                else if (join < 0 && comma < 0 && set < 0 && tokens[i].Is(",")) comma = i;
                else if (join < 0 && (tokens[i].Is("INNER") || tokens[i].Is("LEFT"))) kind = i;
                else if (join < 0 && tokens[i].Is("JOIN")) join = i;
                else if (join >= 0 && on < 0 && tokens[i].Is("ON")) on = i;
                else if ((on >= 0 || comma >= 0) && set < 0 && tokens[i].Is("SET")) set = i;
                else if (set >= 0 && where < 0 && tokens[i].Is("WHERE")) where = i;
            }
            if (join < 0 && comma >= 0)
                kind = join = on = comma;
            if (join < 0 || on < 0 || set < 0)
                return;
            if (kind < 0) kind = join;

            int update = Next(tokens, -1);
            List<string> target = new List<string>();
            for (int i = update + 1; i < kind; i++)
                if (tokens[i].Kind != Kind.Space) target.Add(tokens[i].Value);
            string alias = target.Count > 1 ? target[target.Count - 1] : target[0];

            List<Token> assignments = tokens.GetRange(set + 1, (where < 0 ? tokens.Count : where) - set - 1);
            for (int i = 0; i < assignments.Count; i++)
            {
                int p = Prev(assignments, i), n = Next(assignments, i);
                if (assignments[i].Is(".") && p >= 0 && string.Equals(assignments[p].Value, alias, StringComparison.OrdinalIgnoreCase)
                    && (Prev(assignments, p) < 0 || assignments[Prev(assignments, p)].Is(",")))
                {
                    int nn = n >= 0 ? Next(assignments, n) : -1;
                    if (nn >= 0 && assignments[nn].Is("="))
                    {
                        assignments.RemoveRange(p, i - p + 1);
                        i = p;
                    }
                }
            }

            StringBuilder sql = new StringBuilder("UPDATE ");
            sql.Append(target[0]);
            if (target.Count > 1)
                sql.Append(" AS ").Append(alias);
            sql.Append(" SET ").Append(Join(assignments, 0, assignments.Count).Trim());
            sql.Append(" FROM ").Append(Join(tokens, join + 1, on == comma ? set : on).Trim());
            if (on != comma)
                sql.Append(" WHERE (").Append(Join(tokens, on + 1, set).Trim()).Append(")");
            if (where >= 0)
                sql.Append(on != comma ? " AND (" : " WHERE (").Append(Join(tokens, where + 1, tokens.Count).Trim()).Append(")");
            tokens.Clear();
            tokens.Add(new Token(Kind.Word, sql.ToString()));
        }

        #endregion

        #region Helpers

        /// <summary>
        /// … UNION … ORDER BY name → ORDER BY n: SQLite matches the ORDER BY of a compound SELECT
        /// only against output names it can resolve, Jet against the first SELECT's column names.
        /// </summary>
        private static void RewriteUnionOrder(List<Token> tokens)
        {
            int depth = 0, union = -1, order = -1, from = -1;
            List<string> names = new List<string>();
            string last = null;
            for (int i = 0; i < tokens.Count; i++)
            {
                if (tokens[i].Is("(")) depth++;
                else if (tokens[i].Is(")")) depth--;
                else if (depth > 0) continue;
                else if (tokens[i].Is("UNION")) union = i;
                else if (tokens[i].Is("ORDER") && union >= 0) order = i;
                else if (from < 0 && (tokens[i].Is(",") || tokens[i].Is("FROM")))
                {
                    names.Add(last);
                    if (tokens[i].Is("FROM")) from = i;
                }
                else if (from < 0 && (tokens[i].Kind == Kind.Word || tokens[i].Kind == Kind.Name))
                    last = tokens[i].Value.Trim('[', ']');
            }
            for (int i = order + 1; order >= 0 && i < tokens.Count; i++)
            {
                int prev = Prev(tokens, i), next = Next(tokens, i);
                int index = names.FindIndex(n => string.Equals(n, tokens[i].Value.Trim('[', ']'), StringComparison.OrdinalIgnoreCase));
                if (index >= 0 && (tokens[prev].Is(",") || tokens[prev].Is("BY")) && (next < 0 || !tokens[next].Is(".")))
                    tokens[i] = new Token(Kind.Number, (index + 1).ToString());
            }
        }

        private static int Prev(List<Token> tokens, int i)
        {
            for (i--; i >= 0; i--)
                if (tokens[i].Kind != Kind.Space) return i;
            return -1;
        }

        private static int Next(List<Token> tokens, int i)
        {
            for (i++; i < tokens.Count; i++)
                if (tokens[i].Kind != Kind.Space) return i;
            return -1;
        }

        private static int Match(List<Token> tokens, int open)
        {
            int depth = 0;
            for (int i = open; i < tokens.Count; i++)
            {
                if (tokens[i].Is("(")) depth++;
                else if (tokens[i].Is(")") && --depth == 0) return i;
            }
            return tokens.Count - 1;
        }

        private static int MatchBack(List<Token> tokens, int close)
        {
            int depth = 0;
            for (int i = close; i >= 0; i--)
            {
                if (tokens[i].Is(")")) depth++;
                else if (tokens[i].Is("(") && --depth == 0) return i;
            }
            return 0;
        }

        private static string Join(List<Token> tokens, int from, int to)
        {
            StringBuilder text = new StringBuilder();
            for (int i = from; i < to; i++)
                text.Append(tokens[i].Value);
            return text.ToString();
        }

        #endregion
    }
}
