// Stands in for SQL Server: a small TDS server that hands the work on to SQLite, written from the public
// MS-TDS specification and from the T-SQL this portal sends; it computes every answer, none is canned.
// This file: the databases (one SQLite file each in the data folder) and the T-SQL functions SQLite lacks.
using System.Globalization;
using Microsoft.Data.Sqlite;
using SQLitePCL;

namespace SqlServerStandIn;

sealed class ColInfo { public string Name, Type; public bool NotNull; }
sealed class TableInfo { public string Name; public bool View; public List<ColInfo> Cols = new(); public string Identity; }

sealed class Db
{
    public string Name, Path;
    public SqliteConnection C;
    public sqlite3 H => C.Handle;
    Dictionary<string, TableInfo> tables;
    public void Invalidate() => tables = null;

    public Dictionary<string, TableInfo> Tables
    {
        get
        {
            if (tables != null) return tables;
            var t = new Dictionary<string, TableInfo>(StringComparer.OrdinalIgnoreCase);
            foreach (var r in Store.Query(H, "SELECT name, type, sql FROM sqlite_master WHERE type IN ('table','view') AND name NOT LIKE 'sqlite%'"))
            {
                var ti = new TableInfo { Name = (string)r[0], View = (string)r[1] == "view" };
                bool auto = r[2] is string sql && sql.Contains("AUTOINCREMENT", StringComparison.OrdinalIgnoreCase);
                foreach (var c in Store.Query(H, $"PRAGMA table_xinfo(\"{ti.Name.Replace("\"", "\"\"")}\")"))
                {
                    if (c[6] is long hidden && hidden == 1) continue;
                    var ci = new ColInfo { Name = (string)c[1], Type = c[2] as string ?? "", NotNull = c[3] is long nn && nn != 0 };
                    ti.Cols.Add(ci);
                    if (auto && c[5] is long pk && pk == 1 && ci.Type.Equals("INTEGER", StringComparison.OrdinalIgnoreCase)) ti.Identity = ci.Name;
                }
                t[ti.Name] = ti;
            }
            return tables = t;
        }
    }
}

sealed class Store
{
    readonly string dir;
    readonly Dictionary<string, Db> open = new(StringComparer.OrdinalIgnoreCase);
    public Store(string dir) { this.dir = dir; Directory.CreateDirectory(dir); if (!File.Exists(PathOf("master"))) Create("master"); }

    string PathOf(string name)
    {
        var n = new string(name.Trim().ToLowerInvariant().Select(ch => char.IsLetterOrDigit(ch) || ch is '_' or '-' or '.' ? ch : '_').ToArray());
        return System.IO.Path.Combine(dir, n + ".sqlite");
    }

    public bool Exists(string name) => File.Exists(PathOf(name));

    public Db Get(string name)
    {
        if (open.TryGetValue(name, out var db)) return db;
        var p = PathOf(name);
        if (!File.Exists(p)) throw new TSqlError(911, $"Database '{name}' does not exist. Make sure that the name is entered correctly.");
        db = new Db { Name = name, Path = p, C = new SqliteConnection($"Data Source={p};Pooling=False") };
        db.C.Open();
        Exec(db.H, "PRAGMA journal_mode=WAL; PRAGMA synchronous=NORMAL; PRAGMA busy_timeout=10000;" +
            "CREATE TABLE IF NOT EXISTS __procs(name TEXT PRIMARY KEY COLLATE NOCASE, params TEXT, body TEXT);" +
            "CREATE TEMP VIEW sysobjects AS SELECT name COLLATE NOCASE AS name, rowid AS id, rowid AS object_id, CASE type WHEN 'table' THEN 'U' ELSE 'V' END AS xtype," +
            " CASE type WHEN 'table' THEN 'U' ELSE 'V' END AS type, 1 AS uid, 0 AS parent_obj FROM main.sqlite_master" +
            " WHERE type IN ('table','view') AND name NOT LIKE 'sqlite!_%' ESCAPE '!' AND name NOT LIKE '!_!_%' ESCAPE '!'" +
            " UNION ALL SELECT name, -rowid, -rowid, 'P', 'P', 1, 0 FROM main.__procs;");
        Functions(db.C);
        open[name] = db;
        return db;
    }

    public void Create(string name)
    {
        var p = PathOf(name);
        if (File.Exists(p)) throw new TSqlError(1801, $"Database '{name}' already exists. Choose a different database name.");
        using (var c = new SqliteConnection($"Data Source={p};Pooling=False")) { c.Open(); Exec(c.Handle, "PRAGMA journal_mode=WAL; CREATE TABLE IF NOT EXISTS __procs(name TEXT PRIMARY KEY COLLATE NOCASE, params TEXT, body TEXT);"); }
    }

    public void Drop(string name)
    {
        var p = PathOf(name);
        if (!File.Exists(p)) throw new TSqlError(3701, $"Cannot drop the database '{name}', because it does not exist or you do not have permission.");
        if (name.Equals("master", StringComparison.OrdinalIgnoreCase)) throw new TSqlError(3708, "Cannot drop the database 'master' because it is a system database.");
        Close(name);
        foreach (var f in new[] { p, p + "-wal", p + "-shm" }) File.Delete(f);
    }

    void Close(string name)
    {
        if (open.Remove(name, out var db)) { db.C.Close(); db.C.Dispose(); }
    }

    public void Backup(string name, string target)
    {
        var db = Get(name);
        var full = System.IO.Path.GetFullPath(target);
        // An existing target file is deleted and a SQLite copy is written by VACUUM INTO, whereas
        // SQL Server's BACKUP writes its own format and by default appends to existing media.
        if (File.Exists(full)) File.Delete(full);
        Directory.CreateDirectory(System.IO.Path.GetDirectoryName(full));
        Exec(db.H, "VACUUM INTO '" + full.Replace("'", "''") + "'");
    }

    public static void Exec(sqlite3 h, string sql)
    {
        // Every SQLite failure becomes error 50000 with SQLite's message, whereas SQL Server gives
        // a distinct error number per failure.
        if (raw.sqlite3_exec(h, sql, null, null, out var err) != 0) throw new TSqlError(50000, err ?? raw.sqlite3_errmsg(h).utf8_to_string());
    }

    public static List<object[]> Query(sqlite3 h, string sql)
    {
        var rows = new List<object[]>();
        if (raw.sqlite3_prepare_v2(h, sql, out var st) != 0) throw new TSqlError(50000, raw.sqlite3_errmsg(h).utf8_to_string());
        using (st)
        {
            int n = raw.sqlite3_column_count(st);
            while (raw.sqlite3_step(st) == raw.SQLITE_ROW)
            {
                var r = new object[n];
                for (int i = 0; i < n; i++) r[i] = Column(st, i);
                rows.Add(r);
            }
        }
        return rows;
    }

    public static object Column(sqlite3_stmt st, int i) => raw.sqlite3_column_type(st, i) switch
    {
        raw.SQLITE_INTEGER => raw.sqlite3_column_int64(st, i),
        raw.SQLITE_FLOAT => raw.sqlite3_column_double(st, i),
        raw.SQLITE_TEXT => raw.sqlite3_column_text(st, i).utf8_to_string(),
        raw.SQLITE_BLOB => raw.sqlite3_column_blob(st, i).ToArray(),
        _ => null
    };

    // ------------------------------------------------------------ T-SQL functions that SQLite lacks

    static object N(object v) => v is DBNull ? null : v;
    static DateTime? D(object v) => TType.Conv(N(v), 't') as DateTime?;

    static void Functions(SqliteConnection c)
    {
        c.CreateFunction("__fix", (object v, string kind) => Fix(N(v), kind));
        c.CreateFunction("len", (object v) => N(v) == null ? null : (object)(long)((string)TType.Conv(v, 's')).TrimEnd(' ').Length);
        // Any non-binary value counts two bytes per character of its text, so an int 12345 gives
        // 10 here but 4 in SQL Server, and a varchar gives twice its SQL Server length.
        c.CreateFunction("datalength", (object v) => N(v) switch { null => null, byte[] b => (object)(long)b.Length, var x => (long)((string)TType.Conv(x, 's')).Length * 2 });
        c.CreateFunction("charindex", (object a, object b) => CharIndex(N(a), N(b), 1));
        c.CreateFunction("charindex", (object a, object b, object s) => CharIndex(N(a), N(b), TType.Conv(N(s), 'i') as long? ?? 1));
        c.CreateFunction("__left", (object s, object n) => N(s) == null || N(n) == null ? null : Sub((string)TType.Conv(s, 's'), 0, (long)TType.Conv(n, 'i')));
        c.CreateFunction("__right", (object s, object n) =>
        {
            if (N(s) == null || N(n) == null) return null;
            var x = (string)TType.Conv(s, 's'); long k = Math.Min((long)TType.Conv(n, 'i'), x.Length);
            return k <= 0 ? "" : x[(int)(x.Length - k)..];
        });
        c.CreateFunction("year", (object d) => (object)D(d)?.Year);
        c.CreateFunction("month", (object d) => (object)D(d)?.Month);
        c.CreateFunction("day", (object d) => (object)D(d)?.Day);
        c.CreateFunction("__datediff", (string p, object a, object b) => D(a) is DateTime x && D(b) is DateTime y ? DateDiff(p, x, y) : null);
        c.CreateFunction("__datepart", (string p, object a) => D(a) is DateTime x ? DatePart(p, x) : null);
        c.CreateFunction("__dateadd", (string p, object n, object a) => D(a) is DateTime x && TType.Conv(N(n), 'f') is double k ? TType.Iso(DateAdd(p, k, x)) : null);
        c.CreateFunction("__convert", (string type, object v) => ConvertTo(type, N(v), null));
        c.CreateFunction("__convert", (string type, object v, object style) => ConvertTo(type, N(v), TType.Conv(N(style), 'i') as long?));
        c.CreateFunction("newid", () => Guid.NewGuid().ToString());
    }

    static object Sub(string s, long start, long len) => start >= s.Length || len <= 0 ? "" : s.Substring((int)start, (int)Math.Min(len, s.Length - start));

    static object CharIndex(object find, object s, long start)
    {
        if (find == null || s == null) return null;
        var f = (string)TType.Conv(find, 's'); var x = (string)TType.Conv(s, 's');
        if (start < 1) start = 1;
        if (start > x.Length) return 0L;
        return (long)(x.IndexOf(f, (int)start - 1, StringComparison.OrdinalIgnoreCase) + 1);
    }

    public static object Fix(object v, string kind)
    {
        if (v == null) return null;
        switch (kind)
        {
            case "d":
                if (v is string s)
                {
                    if (TType.TryDate(s, out var d)) return TType.Iso(d);
                    throw new InvalidOperationException("#241#Conversion failed when converting date and/or time from character string.");
                }
                return v;
            case "i":
                if (v is string || v is double)
                {
                    var r = TType.Conv(v, 'i');
                    if (r == null || (v is string s2 && !long.TryParse(s2.Trim().Length == 0 ? "0" : s2.Trim(), out _)))
                        throw new InvalidOperationException($"#245#Conversion failed when converting the nvarchar value '{v}' to data type int.");
                    return r;
                }
                return v;
            case "f":
                if (v is string)
                    return TType.Conv(v, 'f') ?? throw new InvalidOperationException("#8114#Error converting data type nvarchar to numeric.");
                return v;
        }
        return v;
    }

    public static object ConvertTo(string type, object v, long? style)
    {
        if (v == null) return null;
        var tt = TType.FromDecl(type);
        if (tt == null) return v;
        switch (tt.Kind)
        {
            case 'i': case 'b':
                // For bit a number passes through unchanged, so CONVERT(bit, 5) yields 5 here,
                // while SQL Server yields 1 for any nonzero value.
                if (v is double dd) return (long)dd;
                return TType.Conv(v, 'i') ?? throw new InvalidOperationException($"#245#Conversion failed when converting the nvarchar value '{v}' to data type {type}.");
            case 'f': case 'd':
                // Decimal targets come back as a double without rounding to the declared scale:
                // CONVERT(decimal(10,2), 1.234) gives 1.234 here, 1.23 in SQL Server.
                return TType.Conv(v, 'f') ?? throw new InvalidOperationException($"#8114#Error converting data type nvarchar to {type}.");
            case 't':
                return TType.Conv(v, 't') is DateTime t ? TType.Iso(t) : throw new InvalidOperationException("#241#Conversion failed when converting date and/or time from character string.");
            case 'x': return TType.Conv(v, 'x');
            case 'g': return TType.Conv(v, 's');
        }
        string s;
        DateTime dt = default;
        if (style != null && (v is DateTime d0 ? (dt = d0) == d0 : v is string sv && sv.Length >= 10 && sv[4] == '-' && TType.TryDate(sv, out dt)))
        {
            // Styles not listed, such as 104 or 105, fall to the default pattern, which also lacks
            // SQL Server's space padding of one-digit days and hours ("Jan  1 2024  1:05PM" there,
            // "Jan 1 2024 1:05PM" here).
            string f = style switch
            {
                20 or 120 => "yyyy-MM-dd HH:mm:ss", 21 or 121 => "yyyy-MM-dd HH:mm:ss.fff", 23 => "yyyy-MM-dd", 112 => "yyyyMMdd",
                111 => "yyyy/MM/dd", 102 => "yyyy.MM.dd", 101 => "MM/dd/yyyy", 103 => "dd/MM/yyyy", 108 or 8 or 24 => "HH:mm:ss", _ => "MMM d yyyy h:mmtt"
            };
            s = dt.ToString(f, CultureInfo.InvariantCulture);
        }
        else s = (string)TType.Conv(v, 's');
        int open = type.IndexOf('(');
        // With no length in the type name the text is never cut, while SQL Server's CONVERT to a
        // character type without a length keeps 30 characters.
        if (open > 0 && int.TryParse(type[(open + 1)..].TrimEnd(')', ' '), out int n) && n > 0 && s.Length > n) s = s[..n];
        return s;
    }

    /// <summary>
    /// A datepart name not listed, including mcs and ns, falls to the millisecond case, where SQL
    /// Server rejects it as invalid.
    /// </summary>
    static string Part(string p) => p.ToLowerInvariant() switch
    {
        "yy" or "yyyy" or "year" => "y", "qq" or "q" or "quarter" => "q", "mm" or "m" or "month" => "m",
        "dd" or "d" or "day" or "dy" or "y" or "dayofyear" => "d", "wk" or "ww" or "week" => "w", "dw" or "weekday" => "dw",
        "hh" or "hour" => "h", "mi" or "n" or "minute" => "n", "ss" or "s" or "second" => "s", "ms" or "millisecond" => "ms", var x => x
    };

    static object DateDiff(string p, DateTime a, DateTime b) => Part(p) switch
    {
        "y" => (long)(b.Year - a.Year),
        "q" => (long)((b.Year - a.Year) * 4 + (b.Month - 1) / 3 - (a.Month - 1) / 3),
        "m" => (long)((b.Year - a.Year) * 12 + b.Month - a.Month),
        "d" => (long)(b.Date - a.Date).Days,
        "w" => (long)((b.Date.AddDays(-(int)b.DayOfWeek) - a.Date.AddDays(-(int)a.DayOfWeek)).Days / 7),
        "h" => (long)(b.Date - a.Date).Days * 24 + b.Hour - a.Hour,
        "n" => ((long)(b.Date - a.Date).Days * 24 + b.Hour - a.Hour) * 60 + b.Minute - a.Minute,
        "s" => (((long)(b.Date - a.Date).Days * 24 + b.Hour - a.Hour) * 60 + b.Minute - a.Minute) * 60 + b.Second - a.Second,
        _ => (long)(b - a).TotalMilliseconds
    };

    /// <summary>
    /// Weekday always counts Sunday as 1, matching SQL Server only under SET DATEFIRST 7, which
    /// this stub never consults.
    /// </summary>
    static object DatePart(string p, DateTime a) => Part(p) switch
    {
        "y" => (long)a.Year, "q" => (long)((a.Month - 1) / 3 + 1), "m" => (long)a.Month, "d" => (long)(p.ToLowerInvariant() is "dy" or "y" or "dayofyear" ? a.DayOfYear : a.Day),
        "w" => (long)CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(a, CalendarWeekRule.FirstDay, DayOfWeek.Sunday),
        "dw" => (long)a.DayOfWeek + 1, "h" => (long)a.Hour, "n" => (long)a.Minute, "s" => (long)a.Second, _ => (long)a.Millisecond
    };

    static DateTime DateAdd(string p, double n, DateTime a) => Part(p) switch
    {
        "y" => a.AddYears((int)n), "q" => a.AddMonths((int)n * 3), "m" => a.AddMonths((int)n), "d" => a.AddDays((int)n),
        "w" => a.AddDays((int)n * 7), "h" => a.AddHours((int)n), "n" => a.AddMinutes((int)n), "s" => a.AddSeconds((int)n), _ => a.AddMilliseconds((int)n)
    };
}
