// Stands in for SQL Server: a small TDS server that hands the work on to SQLite, written from the public
// MS-TDS specification and from the T-SQL this portal sends; it computes every answer, none is canned.
// This file: CREATE/ALTER/DROP (tables, views, indexes, procedures, databases), TRUNCATE, EXEC, bulk loads.
using System.Text;
using SQLitePCL;

namespace SqlServerStandIn;

sealed partial class Exec
{
    static readonly HashSet<string> ColCons = new(StringComparer.OrdinalIgnoreCase)
    {
        "identity", "not", "null", "default", "constraint", "primary", "unique", "collate", "references", "check", "rowguidcol", "sparse", "filestream", "foreign"
    };

    void Create(int s, int e, bool replace)
    {
        int i = s + 1;
        while (i < e && T[i].IsAny("unique", "clustered", "nonclustered", "or")) i++;
        string what = T[i].V.ToLowerInvariant();
        switch (what)
        {
            case "table": CreateTable(i + 1, e); break;
            case "view": CreateView(i + 1, e, replace); break;
            case "index": CreateIndex(s, i + 1, e); break;
            case "proc": case "procedure": CreateProc(i + 1, e, replace); break;
            case "database": S.Store.Create(T[i + 1].V); break;
            // CREATE FUNCTION, TRIGGER, SCHEMA, LOGIN, USER and the like succeed here without
            // creating anything, whereas SQL Server creates the object.
            default: return;   // functions, triggers, logins, users, schemas, statistics: nothing to keep here
        }
        D.Invalidate();
    }

    void CreateTable(int i, int e)
    {
        string name = LastName(T, ref i, e);
        if (i >= e || !T[i].Op("(")) throw new TSqlError(102, $"Incorrect syntax near '{name}'.");
        int close = Match(T, i);
        var cols = new List<string>();
        var cons = new List<string>();
        string identity = null;
        long seed = 1;
        List<string> pk = null;
        foreach (var (a, b) in Split(T, i + 1, close))
        {
            int j = a;
            if (T[j].Is("constraint")) j += 2;
            if (T[j].IsAny("primary", "unique", "foreign", "check", "index"))
            {
                if (T[j].IsAny("primary", "unique"))
                {
                    int p = j;
                    while (p < b && !T[p].Op("(")) p++;
                    if (p < b)
                    {
                        var names = Split(T, p + 1, Match(T, p)).Select(x => T[x.s].V).ToList();
                        if (T[j].Is("primary")) pk = names; else cons.Add("UNIQUE (" + string.Join(", ", names.Select(Q)) + ")");
                    }
                }
                // Foreign key and CHECK constraints are discarded, both here at table level and at
                // column level in ColDef, so unlike SQL Server this stub enforces none of them.
                continue;
            }
            var def = ColDef(a, b, out bool ident, out long sd, out bool inlinePk);
            if (ident) { identity = T[a].V; seed = sd; }
            if (inlinePk && !ident) pk = new List<string> { T[a].V };
            cols.Add(def);
        }
        if (pk != null)
        {
            if (identity == null) cons.Add("PRIMARY KEY (" + string.Join(", ", pk.Select(Q)) + ")");
            else if (!(pk.Count == 1 && pk[0].Equals(identity, OIC))) cons.Add("UNIQUE (" + string.Join(", ", pk.Select(Q)) + ")");
        }
        Sql("CREATE TABLE " + Q(name) + " (\n  " + string.Join(",\n  ", cols.Concat(cons)) + "\n)");
        if (identity != null && seed != 1) Sql($"INSERT INTO sqlite_sequence(name, seq) VALUES ({Lit(name)}, {seed - 1})");
        D.Invalidate();
        Triggers(name);
    }

    /// <summary>One column definition; IDENTITY becomes SQLite's INTEGER PRIMARY KEY AUTOINCREMENT, text columns compare case-insensitively.</summary>
    string ColDef(int a, int b, out bool ident, out long seed, out bool isPk)
    {
        ident = false; seed = 1; isPk = false;
        string cn = T[a].V;
        int j = a + 1;
        if (j < b && T[j].Is("as"))
        {
            int x = b;
            while (x > j + 1 && T[x - 1].IsAny("persisted", "not", "null")) x--;
            return Q(cn) + " AS (" + Tr(T, j + 1, x) + ")";
        }
        int ts = j;
        while (j < b && !(T[j].K == K.Word && ColCons.Contains(T[j].V))) { if (T[j].Op("(")) j = Match(T, j); j++; }
        string type = TypeText(T, ts, j).Replace("(max)", "(-1)");
        bool notNull = false, uniq = false;
        string dflt = null;
        while (j < b)
        {
            var k = T[j];
            if (k.Is("identity"))
            {
                ident = true; j++;
                // Only the IDENTITY seed is kept; the increment is ignored and values step by 1,
                // where SQL Server steps by the declared increment.
                if (j < b && T[j].Op("(")) { int m = Match(T, j); if (TType.Conv(T[j + 1].V, 'i') is long sv) seed = sv; j = m + 1; }
            }
            else if (k.Is("not") && j + 1 < b && T[j + 1].Is("null")) { notNull = true; j += 2; }
            else if (k.Is("default"))
            {
                int ds = ++j;
                if (T[j].Op("-") || T[j].Op("+")) j++;
                if (T[j].Op("(")) j = Match(T, j) + 1;
                else { j++; if (j < b && T[j].Op("(")) j = Match(T, j) + 1; }
                dflt = Tr(T, ds, j);
            }
            else if (k.Is("constraint") || k.Is("collate")) j += 2;
            else if (k.Is("primary")) { isPk = true; j += 2; }
            else if (k.Is("unique")) { uniq = true; j++; }
            else if (k.Op("(")) j = Match(T, j) + 1;
            else j++;
        }
        // An IDENTITY column loses its declared type, NOT NULL and DEFAULT here, whereas SQL
        // Server keeps the declared type.
        if (ident) return Q(cn) + " INTEGER PRIMARY KEY AUTOINCREMENT";
        return Q(cn) + " " + type + (IsText(type) ? " COLLATE NOCASE" : "") + (notNull ? " NOT NULL" : "") + (uniq ? " UNIQUE" : "") + (dflt != null ? " DEFAULT (" + dflt + ")" : "");
    }

    /// <summary>Triggers that convert what SQL Server would convert on the way in: date strings to ISO text, '' to 0.</summary>
    void Triggers(string table)
    {
        if (!D.Tables.TryGetValue(table, out var ti) || ti.View) return;
        var fix = new List<(string c, char k)>();
        foreach (var c in ti.Cols)
        {
            var tt = TType.FromDecl(c.Type);
            if (tt == null || c.Name.Equals(ti.Identity, OIC)) continue;
            char k = tt.Kind switch { 't' => 'd', 'i' or 'b' => 'i', 'f' or 'd' => 'f', _ => ' ' };
            if (k != ' ') fix.Add((c.Name, k));
        }
        string qt = Q(ti.Name);
        Sql($"DROP TRIGGER IF EXISTS {Q("__fi_" + ti.Name)}");
        Sql($"DROP TRIGGER IF EXISTS {Q("__fu_" + ti.Name)}");
        if (fix.Count == 0) return;
        string set = string.Join(", ", fix.Select(f => $"{Q(f.c)} = __fix({Q(f.c)}, '{f.k}')"));
        string when = string.Join(" OR ", fix.Select(f => f.k switch
        {
            'd' => $"(typeof(new.{Q(f.c)}) = 'text' AND new.{Q(f.c)} NOT GLOB '[0-9][0-9][0-9][0-9]-[0-9][0-9]-[0-9][0-9] [0-9][0-9]:[0-9][0-9]:[0-9][0-9].[0-9][0-9][0-9]')",
            'i' => $"typeof(new.{Q(f.c)}) IN ('text', 'real')",
            _ => $"typeof(new.{Q(f.c)}) = 'text'"
        }));
        foreach (var (n, ev) in new[] { ("__fi_", "INSERT"), ("__fu_", "UPDATE") })
            Sql($"CREATE TRIGGER {Q(n + ti.Name)} AFTER {ev} ON {qt} WHEN {when} BEGIN UPDATE {qt} SET {set} WHERE rowid = new.rowid; END");
    }

    void CreateView(int i, int e, bool replace)
    {
        string name = LastName(T, ref i, e);
        string cols = "";
        if (i < e && T[i].Op("(")) { int m = Match(T, i); cols = "(" + string.Join(", ", Split(T, i + 1, m).Select(x => Q(T[x.s].V))) + ") "; i = m + 1; }
        while (i < e && !T[i].Is("as")) i++;
        i++;
        int end = e;
        // WITH CHECK OPTION is dropped, so changes made through the view are not limited to rows
        // it shows, unlike in SQL Server.
        if (end - 3 > i && T[end - 3].Is("with") && T[end - 2].Is("check") && T[end - 1].Is("option")) end -= 3;
        string body;
        if (i < end && T[i].Is("select")) { var (tk, _) = Analyze(T, i, end); body = Tr(tk, 0, tk.Count); }
        else body = Tr(T, i, end);
        if (replace) Sql("DROP VIEW IF EXISTS " + Q(name));
        Sql("CREATE VIEW " + Q(name) + " " + cols + "AS " + body);
    }

    void CreateIndex(int s, int i, int e)
    {
        bool unique = false;
        for (int k = s; k < i; k++) if (T[k].Is("unique")) unique = true;
        string ix = LastName(T, ref i, e);
        if (!T[i].Is("on")) throw new TSqlError(102, "Incorrect syntax near 'INDEX'.");
        i++;
        string table = LastName(T, ref i, e);
        int m = Match(T, i);
        var cols = Split(T, i + 1, m).Select(x => Q(T[x.s].V) + (x.e - x.s > 1 && T[x.e - 1].Is("desc") ? " DESC" : ""));
        // IF NOT EXISTS turns creating an index under a name already used on that table into a
        // silent no-op, where SQL Server raises an error.
        Sql($"CREATE {(unique ? "UNIQUE " : "")}INDEX IF NOT EXISTS {Q(table + "_" + ix)} ON {Q(table)} ({string.Join(", ", cols)})");
    }

    void CreateProc(int i, int e, bool replace)
    {
        string name = LastName(T, ref i, e);
        if (i + 1 < e && T[i].Op(";")) i += 2;
        int ps = i, depth = 0;
        for (; i < e; i++)
        {
            if (T[i].Op("(")) depth++;
            else if (T[i].Op(")")) depth--;
            else if (depth == 0 && T[i].Is("as")) break;
        }
        if (i >= e) throw new TSqlError(102, "Incorrect syntax: AS expected in CREATE PROCEDURE.");
        int pe = ps;
        for (int k = ps, d = 0; k < i; k++)
        {
            if (T[k].Op("(")) d++;
            else if (T[k].Op(")")) d--;
            else if (d == 0 && T[k].Is("with")) break;
            pe = k + 1;
        }
        string prm = pe > ps ? Src[T[ps].Pos..T[pe - 1].End].Trim() : "";
        if (prm.StartsWith('(') && prm.EndsWith(')')) prm = prm[1..^1];
        string body = i + 1 < T.Count ? Src[T[i + 1].Pos..] : "";
        if (!replace && Store.Query(D.H, $"SELECT 1 FROM __procs WHERE name = {Lit(name)}").Count > 0)
            throw new TSqlError(2714, $"There is already an object named '{name}' in the database.");
        Vars["__p1"] = new Var { Val = name }; Vars["__p2"] = new Var { Val = prm }; Vars["__p3"] = new Var { Val = body };
        Sql("INSERT OR REPLACE INTO __procs(name, params, body) VALUES (@__p1, @__p2, @__p3)");
    }

    void Alter(int s, int e)
    {
        var w = T[s + 1];
        if (w.IsAny("proc", "procedure", "view")) { Create(s, e, true); return; }
        if (!w.Is("table")) return;   // ALTER DATABASE and the rest change nothing here
        int i = s + 2;
        string table = LastName(T, ref i, e);
        if (i < e && T[i].Is("with")) i += 2;
        if (i >= e) return;
        if (T[i].Is("add"))
        {
            i++;
            int j = i;
            if (T[j].Is("constraint")) j += 2;
            if (T[j].Is("default"))
            {
                int f = j + 1;
                while (f < e && !T[f].Is("for")) f++;
                SetDefault(table, T[f + 1].V, Tr(T, j + 1, f));
                return;
            }
            // Adding a PRIMARY KEY, UNIQUE, FOREIGN KEY or CHECK constraint through ALTER TABLE is
            // accepted and ignored, whereas SQL Server adds and enforces it.
            if (T[j].IsAny("primary", "unique", "foreign", "check")) return;
            foreach (var (a, b) in Split(T, i, e))
            {
                Sql($"ALTER TABLE {Q(table)} ADD COLUMN {ColDef(a, b, out _, out _, out _)}");
                D.Invalidate();
            }
            Triggers(table);
        }
        else if (T[i].Is("drop") && i + 1 < e && T[i + 1].Is("column"))
        {
            foreach (var (a, _) in Split(T, i + 2, e)) Sql($"ALTER TABLE {Q(table)} DROP COLUMN {Q(T[a].V)}");
            D.Invalidate();
            Triggers(table);
        }
    }

    /// <summary>ALTER TABLE ... ADD DEFAULT ... FOR col: SQLite keeps defaults in the table's CREATE text, so that text is edited.</summary>
    void SetDefault(string table, string col, string expr)
    {
        var rows = Store.Query(D.H, $"SELECT sql FROM sqlite_master WHERE type = 'table' AND name = {Lit(table)} COLLATE NOCASE");
        if (rows.Count == 0) throw new TSqlError(4902, $"Cannot find the object \"{table}\" because it does not exist or you do not have permissions.");
        var lines = ((string)rows[0][0]).Split('\n');
        bool found = false;
        for (int k = 0; k < lines.Length; k++)
        {
            if (!lines[k].TrimStart().StartsWith(Q(col), StringComparison.OrdinalIgnoreCase)) continue;
            string l = lines[k], tail = l.EndsWith(',') ? "," : "";
            if (tail != "") l = l[..^1];
            int d = l.IndexOf(" DEFAULT (", StringComparison.Ordinal);
            if (d >= 0) l = l[..d];
            lines[k] = l + " DEFAULT (" + expr + ")" + tail;
            found = true;
        }
        if (!found) throw new TSqlError(1752, $"Column '{col}' in table '{table}' is invalid for creating a default constraint.");
        long ver = (long)Store.Query(D.H, "PRAGMA schema_version")[0][0];
        raw.sqlite3_db_config(D.H, 1010 /* SQLITE_DBCONFIG_DEFENSIVE */, 0, out int _);
        Vars["__p1"] = new Var { Val = string.Join("\n", lines) };
        Sql("PRAGMA writable_schema = ON");
        try { Sql($"UPDATE sqlite_master SET sql = @__p1 WHERE type = 'table' AND name = {Lit(table)} COLLATE NOCASE"); }
        finally { Sql("PRAGMA writable_schema = OFF"); }
        Sql($"PRAGMA schema_version = {ver + 1}");
    }

    void Drop(int s, int e)
    {
        string what = T[s + 1].V.ToLowerInvariant();
        int i = s + 2;
        bool ifExists = i + 1 < e && T[i].Is("if") && T[i + 1].Is("exists");
        if (ifExists) i += 2;
        foreach (var (a0, b) in Split(T, i, e))
        {
            int a = a0;
            if (what == "index")
            {
                string ix = LastName(T, ref a, b), table = null;
                if (a < b && T[a].Is("on")) { a++; table = LastName(T, ref a, b); }
                else { int p = a0; var parts = new List<string>(); for (; p < b; p++) if (T[p].Ident) parts.Add(T[p].V); if (parts.Count >= 2) { table = parts[^2]; ix = parts[^1]; } }
                // IF EXISTS is always used, so dropping a missing index succeeds silently, while
                // SQL Server reports an error unless IF EXISTS was written.
                Sql($"DROP INDEX IF EXISTS {Q((table ?? "") + "_" + ix)}");
                continue;
            }
            string name = LastName(T, ref a, b);
            switch (what)
            {
                case "table": case "view":
                    if (!D.Tables.TryGetValue(name, out var ti) || ti.View != (what == "view"))
                    {
                        if (ifExists) continue;
                        throw new TSqlError(3701, $"Cannot drop the {what} '{name}', because it does not exist or you do not have permission.");
                    }
                    Sql($"DROP {what.ToUpperInvariant()} {Q(ti.Name)}");
                    break;
                case "proc": case "procedure":
                    Vars["__p1"] = new Var { Val = name };
                    if (Sql("DELETE FROM __procs WHERE name = @__p1").Changes == 0 && !ifExists)
                        throw new TSqlError(3701, $"Cannot drop the procedure '{name}', because it does not exist or you do not have permission.");
                    break;
                case "database":
                    if (ifExists && !S.Store.Exists(name)) continue;
                    if (S.Db.Equals(name, OIC)) throw new TSqlError(3702, $"Cannot drop database \"{name}\" because it is currently in use.");
                    S.Store.Drop(name);
                    break;
            }
        }
        if (what != "database") D.Invalidate();
    }

    void Truncate(int i, int e)
    {
        string name = LastName(T, ref i, e);
        if (!D.Tables.TryGetValue(name, out var ti) || ti.View) throw new TSqlError(4701, $"Cannot find the object \"{name}\" because it does not exist or you do not have permissions.");
        Sql("DELETE FROM " + Q(ti.Name));
        if (Store.Query(D.H, "SELECT 1 FROM sqlite_master WHERE name = 'sqlite_sequence'").Count > 0)
            Sql($"DELETE FROM sqlite_sequence WHERE name = {Lit(ti.Name)} COLLATE NOCASE");
    }

    // ------------------------------------------------------------------ EXEC and procedures

    void CallProc(int s, int e)
    {
        string rc = null;
        if (s + 1 < e && T[s].K == K.Var && T[s + 1].Op("=")) { rc = T[s].V; s += 2; }
        if (T[s].Op("("))
        {
            var sql = (string)TType.Conv(Eval(T, s + 1, Match(T, s)), 's');
            new Exec(S, O).Run(sql ?? "");
            return;
        }
        int i = s;
        string name = LastName(T, ref i, e);
        var args = new List<(string name, object val, string outVar)>();
        foreach (var (a0, b0) in Split(T, i, e))
        {
            int a = a0, b = b0;
            string pn = null, outVar = null;
            if (b - a >= 3 && T[a].K == K.Var && T[a + 1].Op("=")) { pn = T[a].V; a += 2; }
            if (b - a >= 2 && T[b - 1].IsAny("output", "out")) { b--; if (T[a].K == K.Var) outVar = T[a].V; }
            object v = b - a == 1 && T[a].Is("default") ? DBNull.Value : Eval(T, a, b);
            args.Add((pn, v, outVar));
        }
        switch (name.ToLowerInvariant())
        {
            // These system procedures return at once with no effect and no result, whereas SQL
            // Server carries them out.
            case "sp_delete_database_backuphistory": case "sp_configure": case "sp_dboption": case "sp_addextendedproperty": case "sp_updatestats":
            case "sp_dropextendedproperty": case "sp_fulltext_database": case "sp_refreshview": case "sp_settriggerorder": case "sp_grantdbaccess":
                return;
            case "sp_tablecollations_100": case "sp_tablecollations_90": case "sp_tablecollations":
                TableCollations(((string)TType.Conv(args[0].val, 's')).Split('.')[^1].Trim('[', ']'));
                return;
            case "sp_executesql":
                {
                    var ex = new Exec(S, O);
                    var decl = args.Count > 1 ? ParseDecl((string)TType.Conv(args[1].val, 's') ?? "") : new();
                    for (int k = 2; k < args.Count; k++)
                    {
                        var d = args[k].name != null ? decl.Find(x => x.name.Equals(args[k].name, OIC)) : k - 2 < decl.Count ? decl[k - 2] : default;
                        if (d.name == null) throw new TSqlError(8145, $"{args[k].name} is not a parameter for procedure sp_executesql.");
                        ex.Vars[d.name] = new Var { Type = d.type, Val = Coerce(d.type, args[k].val) };
                    }
                    ex.Run((string)TType.Conv(args[0].val, 's') ?? "");
                    for (int k = 2; k < args.Count; k++)
                        if (args[k].outVar != null) SetVar(args[k].outVar, ex.Vars[args[k].name ?? decl[k - 2].name].Val);
                    return;
                }
        }
        var res = RunProc(S, O, name, args.Select(x => (x.name, x.val)).ToList(), out var names);
        for (int k = 0; k < args.Count; k++)
        {
            string pn = args[k].name ?? (k < names.Count ? names[k] : null);
            if (args[k].outVar != null && pn != null && res.Vars.TryGetValue(pn, out var ov)) SetVar(args[k].outVar, ov.Val);
        }
        if (rc != null) SetVar(rc, res.ReturnStatus);
    }

    public static List<(string name, string type, List<Tok> dflt, bool output)> ParseDecl(string text)
    {
        var t = Lexer.Lex(text);
        var r = new List<(string, string, List<Tok>, bool)>();
        foreach (var (a, b) in Split(t, 0, t.Count))
        {
            if (t[a].K != K.Var) continue;
            int j = a + 1;
            if (j < b && t[j].Is("as")) j++;
            int ts = j;
            while (j < b && !t[j].Op("=") && !t[j].IsAny("output", "out", "readonly")) j++;
            string type = TypeText(t, ts, j);
            List<Tok> dflt = null;
            if (j < b && t[j].Op("=")) { int ds = ++j; while (j < b && !t[j].IsAny("output", "out", "readonly")) j++; dflt = t.GetRange(ds, j - ds); }
            bool output = false;
            for (; j < b; j++) if (t[j].IsAny("output", "out")) output = true;
            r.Add((t[a].V, type, dflt, output));
        }
        return r;
    }

    /// <summary>Runs a stored procedure kept in __procs with the given arguments (named or by position).</summary>
    public static Exec RunProc(SessionState s, IOut o, string name, List<(string name, object val)> args, out List<string> names)
    {
        var db = s.Store.Get(s.Db);
        var rows = Store.Query(db.H, $"SELECT params, body FROM __procs WHERE name = {Lit(name)}");
        if (rows.Count == 0) throw new TSqlError(2812, $"Could not find stored procedure '{name}'.");
        var decl = ParseDecl((string)rows[0][0]);
        names = decl.Select(d => d.name).ToList();
        var ex = new Exec(s, o);
        for (int k = 0; k < decl.Count; k++)
        {
            var d = decl[k];
            int ai = args.FindIndex(x => x.name != null && x.name.TrimStart('@').Equals(d.name, OIC));
            if (ai < 0 && k < args.Count && args[k].name == null) ai = k;
            object v;
            if (ai >= 0 && !(args[ai].val is DBNull)) v = args[ai].val;
            else if (ai >= 0 && d.dflt == null) v = null;
            else if (d.dflt != null) { ex.T = d.dflt; v = ex.Eval(d.dflt, 0, d.dflt.Count); }
            else if (d.output) v = null;
            else throw new TSqlError(201, $"Procedure or function '{name}' expects parameter '@{d.name}', which was not supplied.");
            ex.Vars[d.name] = new Var { Type = d.type, Val = Coerce(d.type, v) };
        }
        ex.Run((string)rows[0][1]);
        return ex;
    }

    void TableCollations(string table)
    {
        if (!D.Tables.TryGetValue(table, out var ti)) throw new TSqlError(208, $"Invalid object name '{table}'.");
        var rs = new ResultSet();
        rs.Cols.Add(new Col { Name = "colid", Type = TType.Int(4) });
        rs.Cols.Add(new Col { Name = "name", Type = TType.NVar(128) });
        rs.Cols.Add(new Col { Name = "tds_collation_100", Type = new TType { T = TType.VARBIN, Len = 5 } });
        rs.Cols.Add(new Col { Name = "collation_100", Type = TType.NVar(128) });
        for (int k = 0; k < ti.Cols.Count; k++)
        {
            bool text = IsText(ti.Cols[k].Type) && !ti.Cols[k].Type.Contains("uniqueidentifier", OIC);
            // Every text column reports SQL_Latin1_General_CP1_CI_AS whatever its COLLATE clause
            // says, whereas SQL Server reports each column's actual collation.
            rs.Rows.Add(new object[] { (long)(k + 1), ti.Cols[k].Name, text ? TType.Collation : null, text ? "SQL_Latin1_General_CP1_CI_AS" : null });
        }
        O.Result(rs);
    }

    // ------------------------------------------------------------------ bulk load (SqlBulkCopy)

    void InsertBulk(int i, int e)
    {
        string table = LastName(T, ref i, e);
        if (!D.Tables.ContainsKey(table)) throw new TSqlError(208, $"Invalid object name '{table}'.");
        var cols = new List<string>();
        if (i < e && T[i].Op("(")) foreach (var (a, _) in Split(T, i + 1, Match(T, i))) cols.Add(T[a].V);
        S.BulkTable = table; S.BulkCols = cols;
    }

    public long BulkInsert(List<string> names, List<object[]> rows)
    {
        var cols = S.BulkCols.Count == names.Count ? S.BulkCols : names;
        var sql = $"INSERT INTO {Q(S.BulkTable)} ({string.Join(", ", cols.Select(Q))}) VALUES ({string.Join(", ", cols.Select((_, k) => "@__b" + k))})";
        Sql("BEGIN");
        try
        {
            foreach (var r in rows)
            {
                for (int k = 0; k < cols.Count; k++) Vars["__b" + k] = new Var { Val = k < r.Length ? r[k] : null };
                Sql(sql);
            }
            Sql("COMMIT");
        }
        catch { Sql("ROLLBACK"); throw; }
        if (rows.Count > 0) S.LastId = raw.sqlite3_last_insert_rowid(D.H);
        S.BulkTable = null;
        return rows.Count;
    }
}
