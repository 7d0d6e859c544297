// Stands in for SQL Server: a small TDS server that hands the work on to SQLite, written from the public
// MS-TDS specification and from the T-SQL this portal sends; it computes every answer, none is canned.
// This file: translation of T-SQL expressions and queries into SQLite's dialect.
using System.Text;

namespace SqlServerStandIn;

sealed partial class Exec
{
    const string Now = "strftime('%Y-%m-%d %H:%M:%f','now','localtime')";
    const string NowUtc = "strftime('%Y-%m-%d %H:%M:%f','now')";
    const string NewId = "lower(hex(randomblob(4))||'-'||hex(randomblob(2))||'-'||hex(randomblob(2))||'-'||hex(randomblob(2))||'-'||hex(randomblob(6)))";

    static readonly Dictionary<string, string> Renames = new(StringComparer.OrdinalIgnoreCase)
    {
        ["isnull"] = "ifnull", ["substring"] = "substr", ["left"] = "__left", ["right"] = "__right", ["count_big"] = "count", ["ceiling"] = "ceil"
    };

    static readonly HashSet<string> Hints = new(StringComparer.OrdinalIgnoreCase)
    {
        "nolock", "readpast", "updlock", "rowlock", "holdlock", "tablock", "tablockx", "nowait", "readuncommitted", "readcommitted", "xlock", "paglock", "index", "serializable"
    };

    static readonly HashSet<string> StrFuncs = new(StringComparer.OrdinalIgnoreCase)
    {
        "replace", "ltrim", "rtrim", "trim", "upper", "lower", "substring", "left", "right", "str", "char", "nchar", "space", "replicate", "reverse", "stuff", "newid", "db_name"
    };

    /// <summary>Translates tokens [s,e) of a T-SQL statement or expression into SQLite SQL.</summary>
    string Tr(List<Tok> t, int s, int e)
    {
        var tabs = RefTables(t, s, e);
        var sb = new StringBuilder();
        var lim = new List<string> { null };
        int lastConcat = -10;
        for (int i = s; i < e; i++)
        {
            var k = t[i];
            string o;
            switch (k.K)
            {
                case K.Str: o = Lit(k.V); break;
                case K.Num: o = k.V; break;
                case K.Hex: o = "X'" + (k.V.Length % 2 == 1 ? "0" : "") + k.V + "'"; break;
                case K.Var:
                    o = "@" + k.V.ToLowerInvariant();
                    // an int variable compares with text as a number, as SQL Server converts the text to int
                    if (Vars.TryGetValue(k.V, out var iv) && TType.FromDecl(iv.Type)?.Kind == 'i') o = "CAST(" + o + " AS INTEGER)";
                    break;
                case K.Glob: o = Glob(k.V); break;
                case K.Op:
                    switch (k.V)
                    {
                        case "(":
                            if (i > s && t[i - 1].Ident && i + 1 < e && Hints.Contains(t[i + 1].V) && !t[i - 1].IsAny("in", "exists")) { i = Match(t, i); continue; }
                            lim.Add(null); o = "(";
                            break;
                        case ")":
                            o = ")";
                            if (lim.Count > 1) { if (lim[^1] != null) o = " LIMIT " + lim[^1] + ")"; lim.RemoveAt(lim.Count - 1); }
                            break;
                        case "+":
                            if (Concat(t, i, s, e, tabs, lastConcat)) { o = "||"; lastConcat = i; } else o = "+";
                            break;
                        case "!<": o = ">="; break;
                        case "!>": o = "<="; break;
                        default: o = k.V; break;
                    }
                    break;
                default:
                    {
                        if (i + 1 < e && t[i + 1].Op("."))
                        {
                            if (k.V.Equals("dbo", OIC)) { i++; continue; }
                            if (i + 2 < e && t[i + 2].Op(".")) { i += 2; continue; }
                            if (i + 3 < e && t[i + 2].Ident && t[i + 2].V.Equals("dbo", OIC) && t[i + 3].Op(".")) { i += 3; continue; }
                            if (k.V.Equals("sys", OIC) && i + 2 < e && t[i + 2].Ident) { o = "sysobjects"; i += 2; break; }
                        }
                        if (k.K == K.QId) { o = Q(k.V); break; }
                        bool call = i + 1 < e && t[i + 1].Op("(");
                        if (k.Is("top") && i > s && t[i - 1].IsAny("select", "distinct", "all"))
                        {
                            int j = i + 1;
                            string n;
                            if (t[j].Op("(")) { int m = Match(t, j); n = Tr(t, j + 1, m); j = m + 1; }
                            else { n = t[j].K == K.Var ? "@" + t[j].V.ToLowerInvariant() : t[j].V; j++; }
                            // TOP n PERCENT sets no LIMIT here, so every row is returned, whereas
                            // SQL Server returns that percentage. WITH TIES is dropped, so rows
                            // that tie with the last one are not added as SQL Server would add
                            // them.
                            bool pct = j < e && t[j].Is("percent");
                            if (pct) j++;
                            if (j + 1 < e && t[j].Is("with") && t[j + 1].Is("ties")) j += 2;
                            if (!pct) lim[^1] = n;
                            i = j - 1;
                            continue;
                        }
                        // Any COLLATE clause becomes NOCASE here, unlike SQL Server, which applies
                        // the named collation, case-sensitive ones included.
                        if (k.Is("collate") && i + 1 < e) { o = "COLLATE NOCASE"; i++; break; }
                        if (k.Is("with") && call && i + 2 < e && Hints.Contains(t[i + 2].V)) { i = Match(t, i + 1); continue; }
                        if (k.Is("current_timestamp")) { o = Now; break; }
                        if (call)
                        {
                            o = Func(t, ref i, k.V.ToLowerInvariant());
                            if (o != null) break;
                            if (Renames.TryGetValue(k.V, out var rn)) { o = rn; break; }
                        }
                        o = k.V;
                        break;
                    }
            }
            if (sb.Length > 0) sb.Append(' ');
            sb.Append(o);
            // SQL Server compares text case-insensitively; columns carry NOCASE, literals and variables get it here
            if ((k.K == K.Str || k.K == K.Var) && i - 2 >= s && t[i - 1].K == K.Op && t[i - 1].V is "=" or "<>" or "!=" && t[i - 2].K is K.Str or K.Var)
                sb.Append(" COLLATE NOCASE");
        }
        if (lim[0] != null) sb.Append(" LIMIT ").Append(lim[0]);
        return sb.ToString();
    }

    string Glob(string g) => g.ToLowerInvariant() switch
    {
        "identity" => "@__ident",
        "rowcount" => "@__rowcount",
        "trancount" or "error" or "nestlevel" or "fetch_status" => "0",
        "version" => "'Microsoft SQL Server 2017 (stand-in on SQLite)'",
        "spid" => "51",
        "servername" => "'localhost'",
        "language" => "'us_english'",
        "datefirst" => "7",
        _ => "NULL"
    };

    /// <summary>Translates a call of a T-SQL function SQLite lacks; null when the name passes through (maybe renamed).</summary>
    string Func(List<Tok> t, ref int i, string name)
    {
        int open = i + 1, close = Match(t, open);
        List<(int s, int e)> a;
        string r;
        switch (name)
        {
            case "getdate": case "sysdatetime": r = Now; break;
            case "getutcdate": r = NowUtc; break;
            case "scope_identity": r = "@__ident"; break;
            case "newid": r = NewId; break;
            case "db_name": r = Lit(S.Db); break;
            // These return 'dbo' for every connection, while SQL Server returns the actual
            // database user or login name.
            case "user_name": case "suser_sname": case "system_user": r = "'dbo'"; break;
            case "datediff": case "dateadd": case "datepart": case "datename":
                a = Split(t, open + 1, close);
                r = "__" + (name == "datename" ? "datepart" : name) + "(" + Lit(t[a[0].s].V) + string.Concat(a.Skip(1).Select(x => ", " + Tr(t, x.s, x.e))) + ")";
                break;
            case "convert":
                a = Split(t, open + 1, close);
                r = "__convert(" + Lit(TypeText(t, a[0].s, a[0].e)) + string.Concat(a.Skip(1).Select(x => ", " + Tr(t, x.s, x.e))) + ")";
                break;
            case "cast":
                {
                    int asi = open + 1, d = 0;
                    for (; asi < close; asi++)
                    {
                        if (t[asi].Op("(")) d++;
                        else if (t[asi].Op(")")) d--;
                        else if (d == 0 && t[asi].Is("as")) break;
                    }
                    r = "__convert(" + Lit(TypeText(t, asi + 1, close)) + ", " + Tr(t, open + 1, asi) + ")";
                    break;
                }
            case "object_id":
                a = Split(t, open + 1, close);
                // Only a string literal is looked up, by its last name part, and a type argument
                // is ignored. SQL Server also accepts expressions, resolves the schema and filters
                // by the given type.
                r = a.Count > 0 && t[a[0].s].K == K.Str
                    ? "(SELECT id FROM sysobjects WHERE name = " + Lit(t[a[0].s].V.Split('.')[^1].Trim('[', ']', '"')) + " COLLATE NOCASE)" : "NULL";
                break;
            case "objectproperty":
                {
                    a = Split(t, open + 1, close);
                    // Properties other than the table, view and procedure tests give 0 here, where
                    // SQL Server evaluates them.
                    string x = a.Count > 1 ? t[a[1].s].V.ToLowerInvariant() switch { "isusertable" or "istable" => "'U'", "isview" => "'V'", "isprocedure" => "'P'", _ => null } : null;
                    r = x == null ? "0" : "(CASE WHEN (" + Tr(t, a[0].s, a[0].e) + ") IN (SELECT id FROM sysobjects WHERE xtype = " + x + ") THEN 1 ELSE 0 END)";
                    break;
                }
            default: return null;
        }
        i = close;
        return r;
    }

    /// <summary>Whether the '+' at i joins strings (T-SQL) rather than adding numbers.</summary>
    bool Concat(List<Tok> t, int i, int s, int e, List<TableInfo> tabs, int lastConcat)
    {
        int j = i - 1;
        if (j < s) return false;
        int ls = j;
        if (t[j].Op(")")) { ls = MatchBack(t, j, s); if (ls > s && t[ls - 1].K == K.Word) ls--; }
        while (ls - 2 >= s && t[ls - 1].Op(".") && t[ls - 2].Ident) ls -= 2;
        if (ls - 1 == lastConcat) return true;
        return Stringy(t, j, -1, s, e, tabs) || Stringy(t, i + 1, 1, s, e, tabs);
    }

    bool Stringy(List<Tok> t, int j, int dir, int s, int e, List<TableInfo> tabs)
    {
        if (j < s || j >= e) return false;
        var k = t[j];
        switch (k.K)
        {
            case K.Str: return true;
            case K.Num: case K.Hex: return false;
            case K.Var: return Vars.TryGetValue(k.V, out var v) && IsText(v.Type);
            case K.Glob: return k.V.Equals("version", OIC) || k.V.Equals("servername", OIC);
        }
        if (k.Op(")") && dir < 0)
        {
            int o = MatchBack(t, j, s);
            if (o > s && t[o - 1].K == K.Word) return StrFunc(t, o - 1, e, tabs);
            return o + 1 < j && Stringy(t, j - 1, -1, o + 1, j, tabs);
        }
        if (k.Op("(") && dir > 0) return Stringy(t, j + 1, 1, j + 1, Match(t, j), tabs);
        if (!k.Ident) return false;
        if (dir > 0 && j + 1 < e && t[j + 1].Op("(")) return StrFunc(t, j, e, tabs);
        if (dir > 0) while (j + 2 < e && t[j + 1].Op(".") && t[j + 2].Ident) j += 2;
        return IsText(ColType(t[j].V, tabs));
    }

    bool StrFunc(List<Tok> t, int f, int e, List<TableInfo> tabs)
    {
        var name = t[f].V;
        if (StrFuncs.Contains(name)) return true;
        int close = Match(t, f + 1);
        var a = Split(t, f + 2, close);
        if (a.Count == 0) return false;
        if (name.Equals("isnull", OIC) || name.Equals("coalesce", OIC) || name.Equals("ifnull", OIC)) return Stringy(t, a[0].s, 1, a[0].s, a[0].e, tabs);
        if (name.Equals("convert", OIC)) return IsText(TypeText(t, a[0].s, a[0].e));
        if (name.Equals("cast", OIC))
            for (int i = f + 2; i < close; i++) if (t[i].Is("as")) return IsText(TypeText(t, i + 1, close));
        return false;
    }
}
