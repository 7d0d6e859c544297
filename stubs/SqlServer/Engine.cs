// Stands in for SQL Server: a small TDS server that hands the work on to SQLite, written from the public
// MS-TDS specification and from the T-SQL this portal sends; it computes every answer, none is canned.
// This file: runs T-SQL batches (DECLARE, SET, IF/ELSE, WHILE, BEGIN/END, RETURN, SELECT, DML) on SQLite.
using System.Text;
using SQLitePCL;

namespace SqlServerStandIn;

/// <summary>
/// Runs T-SQL batches by parsing their control flow (BEGIN/END, IF/ELSE, WHILE, BREAK, CONTINUE,
/// RETURN, TRY/CATCH) into a node tree, then passing each plain statement, rewritten, to SQLite.
/// Conditions and expressions are evaluated by wrapping them in a SELECT sent to SQLite. Variables
/// live in the Exec instance, and settings such as the current database, FMTONLY and NOCOUNT
/// persist in SessionState. SQLite errors are translated into SQL Server error numbers and
/// messages.
/// </summary>
sealed class Var { public string Type; public object Val; }
sealed class Col { public string Name; public TType Type; public bool Identity; }
sealed class ResultSet { public List<Col> Cols = new(); public List<object[]> Rows = new(); }

interface IOut
{
    void Result(ResultSet rs);
    void Count(byte cmd, long n);
    void EnvDb(string nw, string old);
}

/// <summary>What a connection keeps between batches.</summary>
sealed class SessionState
{
    public Store Store; public string Db = "master", LoginDb = "master";
    public long? LastId; public long RowCount; public bool FmtOnly, NoCount;
    public string BulkTable; public List<string> BulkCols;
}

abstract class Node { }
sealed class Simple : Node { public int S, E; }
sealed class Block : Node { public List<Node> Body = new(); }
sealed class IfN : Node { public int S, E; public Node Then, Else; public bool Loop; }
sealed class Ret : Node { public int S, E; }
sealed class Jump : Node { public bool Break; }
sealed class TryN : Node { public Node Body, Catch; }
sealed class Item { public string Alias, Hint, Assign; public bool Star; }
sealed class Rs { public int N; public string[] Names, Decl, Tab, Orig; public List<object[]> Rows = new(); public long Changes; }

sealed partial class Exec
{
    const StringComparison OIC = StringComparison.OrdinalIgnoreCase;
    public static bool Trace = Environment.GetEnvironmentVariable("SQLSTANDIN_TRACE") == "1";
    readonly SessionState S; readonly IOut O;
    public readonly Dictionary<string, Var> Vars = new(StringComparer.OrdinalIgnoreCase);
    List<Tok> T; string Src;
    bool returned, brk, cont;
    public long ReturnStatus;

    public Exec(SessionState s, IOut o) { S = s; O = o; }
    Db D => S.Store.Get(S.Db);

    public void Run(string sql)
    {
        Src = sql; T = Lexer.Lex(sql);
        var body = new Block();
        int i = 0;
        while (true)
        {
            while (i < T.Count && T[i].Op(";")) i++;
            if (i >= T.Count) break;
            body.Body.Add(Parse(ref i, T.Count));
        }
        Run(body);
    }

    // ------------------------------------------------------------------ parsing of the control flow

    Node Parse(ref int i, int e)
    {
        while (i < e && T[i].Op(";")) i++;
        if (i >= e) throw new TSqlError(102, "Incorrect syntax near the end of the batch.");
        var t = T[i];
        int at = i;
        bool next(params string[] w) => at + 1 < e && T[at + 1].IsAny(w);
        if (t.Is("begin") && next("try"))
        {
            i += 2;
            var b = ParseBlock(ref i, e, "try");
            Node c = null;
            if (i + 1 < e && T[i].Is("begin") && T[i + 1].Is("catch")) { i += 2; c = ParseBlock(ref i, e, "catch"); }
            return new TryN { Body = b, Catch = c };
        }
        if (t.Is("begin") && !next("tran", "transaction", "distributed")) { i++; return ParseBlock(ref i, e, null); }
        if (t.Is("if") || t.Is("while"))
        {
            i++;
            int cs = i, depth = 0, cases = 0;
            for (; i < e; i++)
            {
                if (T[i].Op("(")) depth++;
                else if (T[i].Op(")")) depth--;
                else if (depth == 0 && T[i].Is("case")) cases++;
                else if (depth == 0 && cases > 0 && T[i].Is("end")) cases--;
                else if (depth == 0 && cases == 0 && Lexer.IsStart(T[i])) break;
            }
            var n = new IfN { S = cs, E = i, Loop = t.Is("while") };
            n.Then = Parse(ref i, e);
            int save = i;
            while (i < e && T[i].Op(";")) i++;
            if (!n.Loop && i < e && T[i].Is("else")) { i++; n.Else = Parse(ref i, e); }
            else i = save;
            return n;
        }
        if (t.Is("return"))
        {
            int s = ++i, depth = 0;
            for (; i < e; i++)
            {
                if (T[i].Op("(")) depth++;
                else if (T[i].Op(")")) depth--;
                else if (depth == 0 && (T[i].Op(";") || Lexer.IsStart(T[i]))) break;
            }
            return new Ret { S = s, E = i };
        }
        if (t.Is("break") || t.Is("continue")) { i++; return new Jump { Break = t.Is("break") }; }
        if (t.Is("else") || t.Is("end")) throw new TSqlError(156, $"Incorrect syntax near the keyword '{t.V}'.");
        int end = Lexer.StmtEnd(T, i, e);
        var sn = new Simple { S = i, E = end };
        i = end;
        return sn;
    }

    Block ParseBlock(ref int i, int e, string kind)
    {
        var b = new Block();
        while (true)
        {
            while (i < e && T[i].Op(";")) i++;
            if (i >= e) throw new TSqlError(102, "Incorrect syntax: missing END.");
            if (T[i].Is("end")) { i++; if (kind != null && i < e && T[i].Is(kind)) i++; return b; }
            b.Body.Add(Parse(ref i, e));
        }
    }

    // ------------------------------------------------------------------ running

    void Run(Node n)
    {
        if (returned || brk || cont) return;
        switch (n)
        {
            case Block b:
                foreach (var x in b.Body) { Run(x); if (returned || brk || cont) break; }
                break;
            case IfN f when !f.Loop:
                if (Cond(f.S, f.E)) Run(f.Then); else if (f.Else != null) Run(f.Else);
                break;
            case IfN w:
                for (int guard = 0; Cond(w.S, w.E); guard++)
                {
                    // A WHILE loop stops here after a million passes with error 50000. SQL Server
                    // sets no such limit and runs the loop until its condition fails.
                    if (guard > 1000000) throw new TSqlError(50000, "WHILE loop runs away.");
                    Run(w.Then);
                    cont = false;
                    if (brk) { brk = false; break; }
                    if (returned) break;
                }
                break;
            case Ret r:
                if (r.E > r.S) ReturnStatus = TType.Conv(Eval(T, r.S, r.E), 'i') as long? ?? 0;
                returned = true;
                break;
            case Jump j: if (j.Break) brk = true; else cont = true; break;
            case TryN tr:
                try { Run(tr.Body); }
                catch (TSqlError) when (tr.Catch != null) { Run(tr.Catch); }
                break;
            case Simple s:
                if (Trace) Console.Error.WriteLine("  stmt: " + Src[T[s.S].Pos..T[s.E - 1].End]);
                Stmt(s.S, s.E);
                break;
        }
    }

    bool Cond(int s, int e) => Scalar("SELECT CASE WHEN (" + Tr(T, s, e) + ") THEN 1 ELSE 0 END") is long l && l == 1;
    object Eval(List<Tok> t, int s, int e) => Scalar("SELECT " + Tr(t, s, e));
    object Scalar(string sql) { var rs = Sql(sql); return rs.Rows.Count > 0 ? rs.Rows[0][0] : null; }

    static Tok W(string v) => new Tok { K = K.Word, V = v };
    static string Q(string v) => "\"" + v.Replace("\"", "\"\"") + "\"";
    static string Lit(string v) => "'" + v.Replace("'", "''") + "'";

    void Stmt(int s, int e)
    {
        var t = T[s];
        string w = t.K == K.Word ? t.V.ToLowerInvariant() : "", w2 = s + 1 < e && T[s + 1].K == K.Word ? T[s + 1].V.ToLowerInvariant() : "";
        switch (w)
        {
            case "select": Select(T, s, e); return;
            case "insert":
                if (w2 == "bulk") { InsertBulk(s + 2, e); return; }
                { var tk = T.GetRange(s, e - s); if (w2 != "into") tk.Insert(1, W("INTO")); Dml(tk, 0xC3); }
                return;
            case "update": Dml(T.GetRange(s, e - s), 0xC5); return;
            case "delete":
                { var tk = T.GetRange(s, e - s); if (w2 != "from") tk.Insert(1, W("FROM")); Dml(tk, 0xC4); }
                return;
            case "create": Create(s, e, false); return;
            case "alter": Alter(s, e); return;
            case "drop": Drop(s, e); return;
            case "truncate": Truncate(s + 2, e); return;
            case "exec": case "execute": CallProc(s + 1, e); return;
            case "use": Use(T[s + 1].V); return;
            case "backup": Backup(s, e); return;
            case "declare": Declare(s + 1, e); return;
            case "set": Set(s + 1, e); return;
            case "raiserror": RaiseError(s + 1, e); return;
            // These statements do nothing in this stub. PRINT sends no message, and BEGIN TRAN,
            // COMMIT, ROLLBACK and SAVE neither open, end nor undo a transaction. GRANT, DENY,
            // REVOKE, DBCC, CHECKPOINT and RESTORE change nothing either, whereas SQL Server
            // carries out each of them.
            case "print": case "grant": case "deny": case "revoke": case "dbcc": case "begin": case "commit": case "rollback":
            case "save": case "checkpoint": case "restore":
                return;
        }
        // Any other statement that starts with an identifier runs as a procedure call wherever it
        // stands. SQL Server allows a call without EXEC only as the first statement of a batch.
        if (t.Ident) { CallProc(s, e); return; }
        throw new TSqlError(102, $"Incorrect syntax near '{t.V}'.");
    }

    // ------------------------------------------------------------------ SQLite

    Rs Sql(string sql, bool fmtOnly = false)
    {
        var db = D;
        if (Trace) Console.Error.WriteLine("    sqlite: " + sql);
        if (raw.sqlite3_prepare_v2(db.H, sql, out sqlite3_stmt st, out string _) != 0) throw Err(db.H);
        var rs = new Rs();
        if (st == null || st.IsInvalid) return rs;
        using (st)
        {
            for (int i = 1, n = raw.sqlite3_bind_parameter_count(st); i <= n; i++)
            {
                string name = raw.sqlite3_bind_parameter_name(st, i).utf8_to_string() ?? "";
                string key = name.TrimStart('@', ':', '$');
                object v;
                if (key == "__ident") v = S.LastId;
                else if (key == "__rowcount") v = S.RowCount;
                else if (Vars.TryGetValue(key, out var var)) v = var.Val;
                else throw new TSqlError(137, $"Must declare the scalar variable \"@{key}\".");
                Bind(st, i, v);
            }
            int cn = rs.N = raw.sqlite3_column_count(st);
            rs.Names = new string[cn]; rs.Decl = new string[cn]; rs.Tab = new string[cn]; rs.Orig = new string[cn];
            for (int i = 0; i < cn; i++)
            {
                rs.Names[i] = raw.sqlite3_column_name(st, i).utf8_to_string() ?? "";
                rs.Decl[i] = raw.sqlite3_column_decltype(st, i).utf8_to_string();
                rs.Tab[i] = raw.sqlite3_column_table_name(st, i).utf8_to_string();
                rs.Orig[i] = raw.sqlite3_column_origin_name(st, i).utf8_to_string();
            }
            if (fmtOnly && cn > 0) return rs;
            int rc;
            while ((rc = raw.sqlite3_step(st)) == raw.SQLITE_ROW)
            {
                var row = new object[cn];
                for (int i = 0; i < cn; i++) row[i] = Store.Column(st, i);
                rs.Rows.Add(row);
            }
            if (rc != raw.SQLITE_DONE) throw Err(db.H);
            if (cn == 0) rs.Changes = raw.sqlite3_changes(db.H);
        }
        return rs;
    }

    static void Bind(sqlite3_stmt st, int i, object v)
    {
        switch (v)
        {
            case null: case DBNull: raw.sqlite3_bind_null(st, i); break;
            case long l: raw.sqlite3_bind_int64(st, i, l); break;
            case int n: raw.sqlite3_bind_int64(st, i, n); break;
            case bool b: raw.sqlite3_bind_int64(st, i, b ? 1 : 0); break;
            case double d: raw.sqlite3_bind_double(st, i, d); break;
            case decimal m:
                if (decimal.Truncate(m) == m && m >= long.MinValue && m <= long.MaxValue) raw.sqlite3_bind_int64(st, i, (long)m);
                else raw.sqlite3_bind_double(st, i, (double)m);
                break;
            case byte[] bl: raw.sqlite3_bind_blob(st, i, bl); break;
            case DateTime dt: raw.sqlite3_bind_text(st, i, TType.Iso(dt)); break;
            case Guid g: raw.sqlite3_bind_text(st, i, g.ToString()); break;
            default: raw.sqlite3_bind_text(st, i, (string)TType.Conv(v, 's')); break;
        }
    }

    static TSqlError Err(sqlite3 h) => MapErr(raw.sqlite3_errmsg(h).utf8_to_string() ?? "error");

    public static TSqlError MapErr(string m)
    {
        int hash = m.IndexOf('#');
        if (hash >= 0 && m.IndexOf('#', hash + 1) is int h2 && h2 > hash && int.TryParse(m[(hash + 1)..h2], out int num)) return new TSqlError(num, m[(h2 + 1)..]);
        string after(string p) => m[(m.IndexOf(p) + p.Length)..].Trim();
        if (m.StartsWith("no such table:")) return new TSqlError(208, $"Invalid object name '{after(":").Replace("main.", "")}'.");
        if (m.StartsWith("no such column:")) return new TSqlError(207, $"Invalid column name '{after(":")}'.");
        if (m.StartsWith("no such function:")) return new TSqlError(195, $"'{after(":")}' is not a recognized built-in function name.");
        if (m.Contains("syntax error")) return new TSqlError(102, m.StartsWith("near \"") ? $"Incorrect syntax near '{m[6..m.IndexOf('"', 6)]}'." : "Incorrect syntax near the end of the input.");
        if (m.StartsWith("incomplete input")) return new TSqlError(102, "Incorrect syntax near the end of the input.");
        // Every SQLite UNIQUE failure maps to 2627 here. SQL Server gives 2627 for a PRIMARY KEY
        // or UNIQUE constraint but 2601 for a unique index.
        if (m.StartsWith("UNIQUE constraint failed")) return new TSqlError(2627, $"Violation of PRIMARY KEY or UNIQUE KEY constraint. Cannot insert duplicate key ({after(":")}).");
        if (m.StartsWith("NOT NULL constraint failed"))
        {
            var tc = after(":").Split('.');
            return new TSqlError(515, $"Cannot insert the value NULL into column '{tc[^1]}', table '{tc[0]}'; column does not allow nulls. INSERT fails.");
        }
        if (m.Contains("already exists")) return new TSqlError(2714, $"There is already an object named '{m.Split(' ')[1]}' in the database.");
        // A SQLite message not matched above surfaces as error 50000 with SQLite's own text, where
        // SQL Server would report its own error number and wording.
        return new TSqlError(50000, m);
    }

    // ------------------------------------------------------------------ SELECT and DML

    void Select(List<Tok> t, int s, int e)
    {
        var (tk, items) = Analyze(t, s, e);
        var sql = Tr(tk, 0, tk.Count);
        if (items.Exists(x => x.Assign != null))
        {
            var r = Sql(sql);
            if (r.Rows.Count > 0)
                for (int k = 0; k < items.Count && k < r.N; k++)
                    if (items[k].Assign != null) SetVar(items[k].Assign, r.Rows[^1][k]);
            S.RowCount = r.Rows.Count;
            return;
        }
        var rs = Sql(sql, S.FmtOnly);
        S.RowCount = rs.Rows.Count;
        O.Result(Build(rs, items));
    }

    void Dml(List<Tok> tk, byte cmd)
    {
        var rs = Sql(Tr(tk, 0, tk.Count));
        S.RowCount = rs.Changes;
        if (cmd == 0xC3 && rs.Changes > 0) S.LastId = raw.sqlite3_last_insert_rowid(D.H);
        O.Count(cmd, rs.Changes);
    }

    ResultSet Build(Rs rs, List<Item> items)
    {
        var map = new Item[rs.N];
        if (items != null)
        {
            int star = items.FindIndex(x => x.Star);
            if (star < 0) { if (items.Count == rs.N) for (int j = 0; j < rs.N; j++) map[j] = items[j]; }
            else
            {
                for (int j = 0; j < star && j < rs.N; j++) map[j] = items[j];
                for (int k = star + 1, j = rs.N - (items.Count - star - 1); k < items.Count; k++, j++) if (j >= 0 && j < rs.N && !items[k].Star) map[j] = items[k];
            }
        }
        var res = new ResultSet { Rows = rs.Rows };
        for (int j = 0; j < rs.N; j++)
        {
            var it = map[j];
            TType tt = null;
            if (it?.Hint != null) tt = TType.FromDecl(it.Hint);
            if (tt == null && rs.Decl[j] != null) tt = TType.FromDecl(rs.Decl[j]);
            tt ??= ByValues(rs.Rows, j);
            if (tt.T == TType.NVARCHAR && tt.Len != 0xFFFF)
                foreach (var r in rs.Rows)
                    if (r[j] is string sv && sv.Length * 2 > tt.Len) { tt = TType.NVar(-1); break; }
            bool ident = false;
            if (rs.Tab[j] != null && D.Tables.TryGetValue(rs.Tab[j], out var ti)) ident = ti.Identity != null && ti.Identity.Equals(rs.Orig[j], OIC);
            string name = it == null || it.Star ? rs.Names[j] : it.Alias ?? "";
            res.Cols.Add(new Col { Name = name, Type = tt, Identity = ident });
        }
        return res;
    }

    static TType ByValues(List<object[]> rows, int j)
    {
        bool f = false, s = false, b = false, big = false;
        int len = 1;
        foreach (var r in rows)
            switch (r[j])
            {
                case long l: if (l > int.MaxValue || l < int.MinValue) big = true; len = Math.Max(len, l.ToString().Length); break;
                case double: f = true; len = Math.Max(len, 24); break;
                case string x: s = true; len = Math.Max(len, x.Length); break;
                case byte[]: b = true; break;
            }
        if (b) return new TType { T = TType.VARBIN, Len = 0xFFFF };
        if (s) return TType.NVar(len > 4000 ? -1 : 4000);
        if (f) return new TType { T = TType.FLTN, Len = 8 };
        return TType.Int(big ? 8 : 4);
    }

    /// <summary>Splits a SELECT's list into items, rewrites "alias = expr" and "@v = expr" items, and works out hints for the result types.</summary>
    (List<Tok>, List<Item>) Analyze(List<Tok> t, int s, int e)
    {
        var tabs = RefTables(t, s, e);
        int i = s + 1;
        while (i < e && t[i].IsAny("distinct", "all")) i++;
        if (i < e && t[i].Is("top"))
        {
            i++;
            i = i < e && t[i].Op("(") ? Match(t, i) + 1 : i + 1;
            if (i < e && t[i].Is("percent")) i++;
            if (i + 1 < e && t[i].Is("with") && t[i + 1].Is("ties")) i += 2;
        }
        int ls = i, le = ls, depth = 0;
        for (; le < e; le++)
        {
            if (t[le].Op("(")) depth++;
            else if (t[le].Op(")")) depth--;
            else if (depth == 0 && t[le].IsAny("from", "into", "where", "group", "having", "order", "union", "except", "intersect", "option", "for")) break;
        }
        var outT = t.GetRange(s, ls - s);
        var items = new List<Item>();
        foreach (var (a0, b0) in Split(t, ls, le))
        {
            int a = a0, b = b0;
            var it = new Item();
            bool aliasTok(Tok x) => x.K is K.QId or K.Str || x.K == K.Word && !Reserved.Contains(x.V);
            if (b - a >= 3 && t[a].K == K.Var && t[a + 1].Op("=")) { it.Assign = t[a].V; a += 2; }
            else if (b - a >= 3 && aliasTok(t[a]) && t[a + 1].Op("=")) { it.Alias = t[a].V; a += 2; }
            else if (b - a >= 3 && t[b - 2].Is("as")) { it.Alias = t[b - 1].V; b -= 2; }
            else if (b - a >= 2 && aliasTok(t[b - 1]) && (t[b - 2].K is K.Num or K.Str or K.Var or K.Glob or K.QId || t[b - 2].Op(")") || t[b - 2].K == K.Word && !Reserved.Contains(t[b - 2].V)))
            { it.Alias = t[b - 1].V; b--; }
            it.Star = t[b - 1].Op("*") && (b - a == 1 || b - a == 3 && t[a + 1].Op("."));
            int ca = a, cb = b;
            while (cb - ca > 2 && t[ca].Op("(") && Match(t, ca) == cb - 1) { ca++; cb--; }
            if (IsChain(t, ca, cb)) it.Alias ??= t[cb - 1].V;
            it.Hint = Hint(t, a, b, tabs);
            if (items.Count > 0) outT.Add(new Tok { K = K.Op, V = "," });
            outT.AddRange(t.GetRange(a, b - a));
            if (it.Alias != null) { outT.Add(W("AS")); outT.Add(new Tok { K = K.QId, V = it.Alias }); }
            items.Add(it);
        }
        outT.AddRange(t.GetRange(le, e - le));
        return (outT, items);
    }

    static readonly HashSet<string> Reserved = new(StringComparer.OrdinalIgnoreCase)
    {
        "end", "null", "and", "or", "not", "is", "in", "like", "then", "else", "when", "case", "as", "asc", "desc", "between",
        "exists", "distinct", "all", "top", "from", "where", "over", "by", "on", "join", "select", "collate"
    };

    static bool IsChain(List<Tok> t, int a, int b)
    {
        if ((b - a) % 2 == 0) return false;
        for (int i = a; i < b; i++) if (((i - a) % 2 == 0) ? !t[i].Ident : !t[i].Op(".")) return false;
        return true;
    }

    string Hint(List<Tok> t, int a, int b, List<TableInfo> tabs)
    {
        int n = b - a;
        if (n == 1 && t[a].K == K.Glob) return t[a].V.Equals("identity", OIC) ? "decimal(38,0)" : t[a].V.Equals("version", OIC) ? "nvarchar(300)" : "int";
        if (n == 1 && t[a].K == K.Var) return Vars.TryGetValue(t[a].V, out var v) ? v.Type : null;
        if (n == 1 && t[a].K == K.Str) return "nvarchar(4000)";
        if (t[a].Is("row_number") || t[a].Is("rank") || t[a].Is("dense_rank")) return "bigint";
        if (n >= 3 && t[a].K == K.Word && t[a + 1].Op("(") && Match(t, a + 1) == b - 1)
        {
            switch (t[a].V.ToLowerInvariant())
            {
                case "scope_identity": case "ident_current": return "decimal(38,0)";
                case "count": return "int";
                case "count_big": return "bigint";
                case "getdate": case "getutcdate": case "sysdatetime": case "dateadd": return "datetime";
                case "newid": return "uniqueidentifier";
                case "len": case "charindex": case "datediff": case "datepart": case "year": case "month": case "day": case "datalength": return "int";
                case "cast":
                    for (int i = a + 2; i < b - 1; i++) if (t[i].Is("as")) return TypeText(t, i + 1, b - 1);
                    break;
                case "convert":
                    return TypeText(t, a + 2, Split(t, a + 2, b - 1)[0].e);
                case "max": case "min": case "sum":
                    if (IsChain(t, a + 2, b - 1))
                    {
                        var ct = ColType(t[b - 2].V, tabs);
                        var tt = TType.FromDecl(ct);
                        if (tt == null) return null;
                        if (t[a].Is("sum")) return tt.Kind == 'i' ? (tt.Len == 8 ? "bigint" : "int") : tt.Kind == 'f' ? "float" : tt.Kind == 'd' ? "decimal(38," + tt.Scale + ")" : null;
                        return ct;
                    }
                    break;
            }
        }
        return null;
    }

    // ------------------------------------------------------------------ variables

    void SetVar(string name, object v)
    {
        if (!Vars.TryGetValue(name, out var var)) throw new TSqlError(137, $"Must declare the scalar variable \"@{name}\".");
        var.Val = Coerce(var.Type, v);
    }

    public static object Coerce(string type, object v)
    {
        var tt = TType.FromDecl(type);
        if (v == null || tt == null) return v;
        switch (tt.Kind)
        {
            case 'i': case 'b': return TType.Conv(v, 'i') ?? throw new TSqlError(245, $"Conversion failed when converting the value '{v}' to data type {type}.");
            case 'f': return TType.Conv(v, 'f');
            case 'd': return TType.Conv(v, 'd');
            case 't': return TType.Conv(v, 't') ?? throw new TSqlError(241, "Conversion failed when converting date and/or time from character string.");
            case 'x': return TType.Conv(v, 'x');
            case 'g': return TType.Conv(v, 's');
        }
        var s = (string)TType.Conv(v, 's');
        int p = type.IndexOf('(');
        if (p > 0 && int.TryParse(type[(p + 1)..].TrimEnd(')', ' '), out int n) && n > 0 && s.Length > n) s = s[..n];
        return s;
    }

    void Declare(int s, int e)
    {
        foreach (var (a, b) in Split(T, s, e))
        {
            if (T[a].K != K.Var) throw new TSqlError(102, $"Incorrect syntax near '{T[a].V}'.");
            int ts = a + 1;
            if (ts < b && T[ts].Is("as")) ts++;
            int te = ts;
            while (te < b && !T[te].Op("=")) te++;
            string type = TypeText(T, ts, te);
            // Table and cursor variables are refused here, although SQL Server supports both.
            if (type.StartsWith("table") || type.StartsWith("cursor")) throw new TSqlError(102, $"DECLARE of a {type} variable is not supported here.");
            Vars[T[a].V] = new Var { Type = type };
            if (te < b) SetVar(T[a].V, Eval(T, te + 1, b));
        }
    }

    void Set(int s, int e)
    {
        var t = T[s];
        if (t.K == K.Var)
        {
            var op = T[s + 1].V;
            if (op == "=") { SetVar(t.V, Eval(T, s + 2, e)); return; }
            if (op.Length == 2 && op[1] == '=')
            {
                var tk = new List<Tok> { t, new Tok { K = K.Op, V = op[..1] }, new Tok { K = K.Op, V = "(" } };
                tk.AddRange(T.GetRange(s + 2, e - s - 2));
                tk.Add(new Tok { K = K.Op, V = ")" });
                SetVar(t.V, Eval(tk, 0, tk.Count));
                return;
            }
            throw new TSqlError(102, $"Incorrect syntax near '{op}'.");
        }
        bool on = e > s + 1 && T[e - 1].Is("on");
        // Only FMTONLY and NOCOUNT are kept. Every other SET option, such as XACT_ABORT or
        // IDENTITY_INSERT, is ignored here, while SQL Server applies it.
        if (t.Is("fmtonly")) S.FmtOnly = on;
        else if (t.Is("nocount")) S.NoCount = on;
    }

    void RaiseError(int s, int e)
    {
        if (T[s].Op("(")) { e = Match(T, s); s++; }
        var a = Split(T, s, e);
        var msg = (string)TType.Conv(Eval(T, a[0].s, a[0].e), 's') ?? "";
        // Only the message and severity are read. The state and any substitution arguments are
        // ignored and the text is not formatted. The error number is always 50000, even when a
        // message id is given, and severity 10 or lower sends nothing, where SQL Server returns an
        // informational message.
        var sev = a.Count > 1 ? TType.Conv(Eval(T, a[1].s, a[1].e), 'i') as long? ?? 16 : 16;
        if (sev > 10) throw new TSqlError(50000, msg, (byte)sev);
    }

    // ------------------------------------------------------------------ databases

    void Use(string name)
    {
        if (!S.Store.Exists(name)) throw new TSqlError(911, $"Database '{name}' does not exist. Make sure that the name is entered correctly.");
        var old = S.Db;
        S.Db = name;
        O.EnvDb(name, old);
    }

    void Backup(int s, int e)
    {
        // A BACKUP of anything but a DATABASE, such as BACKUP LOG, is ignored here. Only the first
        // DISK target is read and all other options are skipped, whereas SQL Server applies them.
        if (!T[s + 1].Is("database")) return;
        string name = T[s + 2].V;
        for (int i = s + 3; i + 2 < e; i++)
            if (T[i].Is("disk") && T[i + 1].Op("="))
            {
                S.Store.Backup(name, (string)TType.Conv(Eval(T, i + 2, i + 3), 's'));
                return;
            }
        throw new TSqlError(102, "Incorrect syntax near 'BACKUP'.");
    }

    // ------------------------------------------------------------------ helpers on tokens

    static int Match(List<Tok> t, int open)
    {
        for (int d = 0, i = open; i < t.Count; i++)
        {
            if (t[i].Op("(")) d++;
            else if (t[i].Op(")") && --d == 0) return i;
        }
        throw new TSqlError(102, "Incorrect syntax: missing ')'.");
    }

    static int MatchBack(List<Tok> t, int close, int s)
    {
        for (int d = 0, i = close; i >= s; i--)
        {
            if (t[i].Op(")")) d++;
            else if (t[i].Op("(") && --d == 0) return i;
        }
        return s;
    }

    static List<(int s, int e)> Split(List<Tok> t, int s, int e)
    {
        var r = new List<(int, int)>();
        int depth = 0, st = s;
        for (int i = s; i < e; i++)
        {
            if (t[i].Op("(")) depth++;
            else if (t[i].Op(")")) depth--;
            else if (depth == 0 && t[i].Op(",")) { r.Add((st, i)); st = i + 1; }
        }
        if (e > st) r.Add((st, e));
        return r;
    }

    static string TypeText(List<Tok> t, int s, int e)
    {
        var sb = new StringBuilder();
        for (int i = s; i < e; i++) { if (sb.Length > 0 && t[i].Ident && t[i - 1].Ident) sb.Append(' '); sb.Append(t[i].V); }
        return sb.ToString().ToLowerInvariant();
    }

    /// <summary>Reads a dotted name at i (db.dbo.x, [dbo].[x], ..x) and returns its last part.</summary>
    static string LastName(List<Tok> t, ref int i, int e)
    {
        string name = null;
        while (i < e && (t[i].Ident || t[i].Op(".")))
        {
            if (t[i].Ident) { if (name != null && !t[i - 1].Op(".")) break; name = t[i].V; }
            i++;
        }
        return name ?? throw new TSqlError(102, "Incorrect syntax: a name is expected.");
    }

    List<TableInfo> RefTables(List<Tok> t, int s, int e)
    {
        var r = new List<TableInfo>();
        var tables = D.Tables;
        for (int i = s; i < e; i++)
            if (t[i].Ident && tables.TryGetValue(t[i].V, out var ti) && !r.Contains(ti)) r.Add(ti);
        return r;
    }

    string ColType(string col, List<TableInfo> tabs)
    {
        foreach (var ti in tabs.Concat(D.Tables.Values))
            foreach (var c in ti.Cols)
                if (c.Name.Equals(col, OIC)) return c.Type;
        return null;
    }

    static bool IsText(string type) => type != null && (type.Contains("char", OIC) || type.Contains("text", OIC) || type.Contains("sysname", OIC) || type.Contains("xml", OIC) || type.Contains("uniqueidentifier", OIC));
}
