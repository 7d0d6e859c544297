// Stands in for SQL Server: a small TDS server that hands the work on to SQLite, written from the public
// MS-TDS specification and from the T-SQL this portal sends; it computes every answer, none is canned.
// This file: TDS data types, TYPE_INFO and value encodings.
using System.Globalization;
using System.Text;

namespace SqlServerStandIn;

/// <summary>A TDS data type: the type token plus its length, precision and scale.</summary>
sealed class TType
{
    public byte T;          // type token
    public int Len;         // max length in bytes (0xFFFF = PLP "max" for USHORTLEN types)
    public byte Prec, Scale;

    public const byte INTN = 0x26, BITN = 0x68, FLTN = 0x6D, DECN = 0x6A, NUMN = 0x6C, DTN = 0x6F, GUID = 0x24,
        NVARCHAR = 0xE7, VARBIN = 0xA5, MONEYN = 0x6E, IMAGE = 0x22, TEXT = 0x23, NTEXT = 0x63;

    public bool Plp => (T == NVARCHAR || T == VARBIN || T == 0xA7 || T == 0xEF || T == 0xAD || T == 0xAF) && Len == 0xFFFF;
    public static TType Int(int n) => new TType { T = INTN, Len = n };
    public static TType Dec(int p, int s) => new TType { T = DECN, Len = p <= 9 ? 5 : p <= 19 ? 9 : p <= 28 ? 13 : 17, Prec = (byte)p, Scale = (byte)s };
    /// <summary>
    /// Lengths above 4000 characters become nvarchar(max), so varchar(8000), valid in SQL Server,
    /// comes back as nvarchar(max), and nvarchar(5000), which SQL Server rejects, is accepted.
    /// </summary>
    public static TType NVar(int chars) => new TType { T = NVARCHAR, Len = chars <= 0 || chars > 4000 ? 0xFFFF : chars * 2 };
    public static readonly TType DT = new TType { T = DTN, Len = 8 };

    /// <summary>Kind used for converting values: i(nteger) b(it) f(loat) d(ecimal) t(ime) g(uid) s(tring) x (binary).</summary>
    public char Kind => T switch
    {
        0x30 or 0x34 or 0x38 or 0x7F or INTN => 'i',
        0x32 or BITN => 'b',
        0x3B or 0x3E or FLTN => 'f',
        0x37 or 0x3F or DECN or NUMN or 0x3C or 0x7A or MONEYN => 'd',
        0x3A or 0x3D or DTN or 0x28 or 0x29 or 0x2A or 0x2B => 't',
        GUID => 'g',
        0x22 or 0xA5 or 0xAD or 0x25 or 0x2D => 'x',
        _ => 's'
    };

    /// <summary>The T-SQL name of the type (used for variable declarations).</summary>
    public string Sql => T switch
    {
        0x30 => "tinyint", 0x34 => "smallint", 0x38 => "int", 0x7F => "bigint",
        INTN => Len == 1 ? "tinyint" : Len == 2 ? "smallint" : Len == 8 ? "bigint" : "int",
        0x32 or BITN => "bit", 0x3B => "real", 0x3E => "float", FLTN => Len == 4 ? "real" : "float",
        0x37 or 0x3F or DECN or NUMN => $"decimal({Prec},{Scale})", 0x3C or 0x7A or MONEYN => "money",
        0x3A or 0x3D or DTN or 0x28 or 0x29 or 0x2A or 0x2B => "datetime", GUID => "uniqueidentifier",
        0x22 => "image", 0x23 or 0x63 => "ntext",
        0xA5 or 0xAD or 0x25 or 0x2D => Len == 0xFFFF ? "varbinary(max)" : $"varbinary({Len})",
        0xE7 or 0xEF => Len == 0xFFFF ? "nvarchar(max)" : $"nvarchar({Math.Max(1, Len / 2)})",
        _ => Len == 0xFFFF ? "nvarchar(max)" : $"nvarchar({Math.Max(1, Len)})"
    };

    /// <summary>Maps a declared column/variable type (T-SQL or SQLite declaration) to the TDS type sent back; null if unknown.</summary>
    public static TType FromDecl(string decl)
    {
        if (string.IsNullOrWhiteSpace(decl)) return null;
        string d = decl.Trim().ToLowerInvariant();
        int p = d.IndexOf('(');
        string name = (p < 0 ? d : d[..p]).Trim(), arg = p < 0 ? "" : d[(p + 1)..].TrimEnd(')', ' ');
        int n = arg == "max" || arg == "" ? -1 : int.TryParse(arg.Split(',')[0], out var v) ? v : -1;
        switch (name)
        {
            case "int": case "integer": return Int(4);
            case "bigint": return Int(8);
            case "smallint": return Int(2);
            case "tinyint": return Int(1);
            case "bit": return new TType { T = BITN, Len = 1 };
            case "float": case "double": return new TType { T = FLTN, Len = 8 };
            case "real": return new TType { T = FLTN, Len = 4 };
            // money and smallmoney are sent as decimal(19,4) and decimal(10,4) rather than as SQL
            // Server's money types.
            case "money": return Dec(19, 4);
            case "smallmoney": return Dec(10, 4);
            case "decimal": case "numeric":
                {
                    var a = arg.Split(',');
                    int pr = a.Length > 0 && int.TryParse(a[0], out var x) ? x : 18, sc = a.Length > 1 && int.TryParse(a[1], out var y) ? y : 0;
                    return Dec(Math.Clamp(pr, 1, 38), Math.Clamp(sc, 0, pr));
                }
            // All date and time types come back as datetime with its 1/300-second rounding, unlike
            // SQL Server, which sends date, time, datetime2 and datetimeoffset as their own types.
            case "datetime": case "smalldatetime": case "date": case "datetime2": case "time": case "datetimeoffset": return DT;
            case "uniqueidentifier": return new TType { T = GUID, Len = 16 };
            // varchar and char are sent as nvarchar, and char or nchar values are not padded to
            // their declared length as SQL Server pads them.
            case "nvarchar": case "varchar": case "nchar": case "char": case "sysname": return NVar(name == "sysname" ? 128 : n);
            case "ntext": case "text": case "xml": return NVar(-1);
            // timestamp and rowversion become varbinary(max) here, where SQL Server uses
            // binary(8).
            case "image": case "timestamp": case "rowversion": return new TType { T = VARBIN, Len = 0xFFFF };
            // Lengths above 8000 become varbinary(max) here, where SQL Server rejects them.
            case "varbinary": case "binary": return new TType { T = VARBIN, Len = n <= 0 || n > 8000 ? 0xFFFF : n };
        }
        return null;
    }

    static readonly DateTime Base1900 = new DateTime(1900, 1, 1);
    static readonly string[] DateFormats = { "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-dd'T'HH:mm:ss.FFFFFFF", "yyyy-MM-dd", "yyyy-MM-dd HH:mm", "yyyyMMdd" };
    static readonly CultureInfo[] Cultures = new[] { "", "zh-CN", "en-US", "en-GB" }
        .Select(n => { try { return CultureInfo.GetCultureInfo(n); } catch (CultureNotFoundException) { return null; } }).Where(c => c != null).ToArray();

    public static bool TryDate(string s, out DateTime dt)
    {
        s = s.Trim();
        if (s.Length == 0) { dt = Base1900; return true; }
        if (System.DateTime.TryParseExact(s, DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out dt)) return true;
        foreach (var c in Cultures)
            if (System.DateTime.TryParse(s, c, DateTimeStyles.AllowWhiteSpaces, out dt)) return true;
        return false;
    }

    public static string Iso(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);

    /// <summary>Converts an engine value (null, long, double, decimal, string, byte[], DateTime, Guid) to the CLR value of a kind; null if it can't.</summary>
    public static object Conv(object v, char kind)
    {
        if (v == null || v is DBNull) return null;
        var ic = CultureInfo.InvariantCulture;
        switch (kind)
        {
            case 'i': case 'b':
                switch (v)
                {
                    case long l: return l;
                    case double d: return (long)d;
                    case decimal m: return (long)m;
                    case bool b: return b ? 1L : 0L;
                    case string s:
                        s = s.Trim();
                        if (s.Length == 0) return 0L;
                        if (long.TryParse(s, NumberStyles.Integer, ic, out var l2)) return l2;
                        // A string with a fraction such as '1.9' becomes 1 here, while SQL
                        // Server's conversion of '1.9' to int fails with error 245.
                        if (double.TryParse(s, NumberStyles.Float, ic, out var d2)) return (long)d2;
                        return null;
                }
                return null;
            case 'f':
                switch (v)
                {
                    case long l: return (double)l;
                    case double d: return d;
                    case decimal m: return (double)m;
                    case string s: return s.Trim().Length == 0 ? 0.0 : double.TryParse(s, NumberStyles.Float, ic, out var d2) ? d2 : null;
                }
                return null;
            case 'd':
                switch (v)
                {
                    case long l: return (decimal)l;
                    case double d: return (decimal)d;
                    case decimal m: return m;
                    case string s: return decimal.TryParse(s, NumberStyles.Float, ic, out var m2) ? m2 : null;
                }
                return null;
            case 't':
                switch (v)
                {
                    case DateTime t: return t;
                    case string s: return TryDate(s, out var dt) ? dt : null;
                    case double d: return Base1900.AddDays(d);
                    case long l: return Base1900.AddDays(l);
                }
                return null;
            case 'g':
                switch (v)
                {
                    case Guid g: return g;
                    case string s: return Guid.TryParse(s, out var g2) ? g2 : null;
                    case byte[] b when b.Length == 16: return new Guid(b);
                }
                return null;
            case 'x':
                switch (v)
                {
                    case byte[] b: return b;
                    case string s: return Encoding.Unicode.GetBytes(s);
                    case Guid g: return g.ToByteArray();
                }
                return null;
            default:
                return v switch
                {
                    string s => s,
                    long l => l.ToString(ic),
                    double d => d.ToString("R", ic),
                    decimal m => m.ToString(ic),
                    DateTime t => Iso(t),
                    Guid g => g.ToString(),
                    byte[] b => Encoding.Unicode.GetString(b),
                    bool b => b ? "1" : "0",
                    _ => Convert.ToString(v, ic)
                };
        }
    }

    // ---------------------------------------------------------------- reading (client -> server)

    public static TType ReadInfo(Rd r, bool colmeta)
    {
        var t = new TType { T = r.B() };
        switch (t.T)
        {
            case 0x1F: break;
            case 0x30: case 0x32: t.Len = 1; break;
            case 0x34: t.Len = 2; break;
            case 0x38: case 0x3A: case 0x3B: case 0x7A: t.Len = 4; break;
            case 0x3C: case 0x3D: case 0x3E: case 0x7F: t.Len = 8; break;
            case 0x24: case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x25: case 0x27: case 0x2D: case 0x2F: t.Len = r.B(); break;
            case 0x37: case 0x3F: case 0x6A: case 0x6C: t.Len = r.B(); t.Prec = r.B(); t.Scale = r.B(); break;
            case 0x28: break;
            case 0x29: case 0x2A: case 0x2B: t.Scale = r.B(); break;
            case 0xA5: case 0xAD: t.Len = r.U16(); break;
            case 0xA7: case 0xAF: case 0xE7: case 0xEF: t.Len = r.U16(); r.Skip(5); break;
            case 0x22: case 0x23: case 0x63:
                t.Len = r.I32();
                if (t.T != 0x22) r.Skip(5);
                if (colmeta) r.Skip(r.U16() * 2);
                break;
            case 0xF1: if (r.B() != 0) { r.Skip(r.B() * 2); r.Skip(r.B() * 2); r.Skip(r.U16() * 2); } t.Len = 0xFFFF; t.T = 0xE7; break;
            case 0x62: t.Len = r.I32(); break;
            default: throw new TSqlError(8009, $"The incoming tabular data stream (TDS) protocol stream is incorrect: unknown type 0x{t.T:X2}.");
        }
        return t;
    }

    /// <summary>Reads one value; inRow = ROW encoding (text pointers for TEXT/NTEXT/IMAGE).</summary>
    public static object ReadValue(Rd r, TType t, bool inRow)
    {
        byte[] data;
        switch (t.T)
        {
            case 0x1F: return null;
            case 0x30: case 0x32: case 0x34: case 0x38: case 0x3A: case 0x3B: case 0x7A: case 0x3C: case 0x3D: case 0x3E: case 0x7F:
                data = r.Bytes(t.Len); break;
            case 0xA5: case 0xAD: case 0xA7: case 0xAF: case 0xE7: case 0xEF:
                if (t.Len == 0xFFFF) { data = ReadPlp(r); break; }
                { int n = r.U16(); if (n == 0xFFFF) return null; data = r.Bytes(n); }
                break;
            case 0x22: case 0x23: case 0x63:
                if (inRow) { int p = r.B(); if (p == 0) return null; r.Skip(p + 8); }
                { int n = r.I32(); if (n == -1) return null; data = r.Bytes(n); }
                break;
            // A sql_variant parameter value is skipped and always read as NULL, whereas SQL Server
            // passes the value on.
            case 0x62:
                { int n = r.I32(); if (n == 0) return null; r.Skip(n); return null; }
            default:
                { int n = r.B(); if (n == 0) return null; data = r.Bytes(n); }
                break;
        }
        return Decode(t, data);
    }

    static byte[] ReadPlp(Rd r)
    {
        ulong total = r.U64();
        if (total == ulong.MaxValue) return null;
        var ms = new MemoryStream();
        while (true) { int n = r.I32(); if (n == 0) break; ms.Write(r.Bytes(n)); }
        return ms.ToArray();
    }

    static object Decode(TType t, byte[] b)
    {
        if (b == null) return null;
        switch (t.T)
        {
            case 0x30: case 0x32: case 0x34: case 0x38: case 0x7F: case 0x26: case 0x68:
                return b.Length switch { 1 => (long)b[0], 2 => (long)BitConverter.ToInt16(b), 4 => (long)BitConverter.ToInt32(b), _ => BitConverter.ToInt64(b) };
            case 0x3B: case 0x3E: case 0x6D:
                return b.Length == 4 ? (double)BitConverter.ToSingle(b) : BitConverter.ToDouble(b);
            case 0x3C: case 0x7A: case 0x6E:
                return b.Length == 4 ? BitConverter.ToInt32(b) / 10000m : (((long)BitConverter.ToInt32(b, 0) << 32) | BitConverter.ToUInt32(b, 4)) / 10000m;
            case 0x37: case 0x3F: case 0x6A: case 0x6C:
                {
                    var m = new byte[16];
                    Array.Copy(b, 1, m, 0, Math.Min(12, b.Length - 1));
                    return new decimal(BitConverter.ToInt32(m, 0), BitConverter.ToInt32(m, 4), BitConverter.ToInt32(m, 8), b[0] == 0, t.Scale);
                }
            case 0x3A: case 0x3D: case 0x6F:
                if (b.Length == 4) return Base1900.AddDays(BitConverter.ToUInt16(b, 0)).AddMinutes(BitConverter.ToUInt16(b, 2));
                return Base1900.AddDays(BitConverter.ToInt32(b, 0)).AddTicks((long)Math.Round(BitConverter.ToUInt32(b, 4) * (TimeSpan.TicksPerSecond / 300.0)));
            case 0x28: return new DateTime(1, 1, 1).AddDays(b[0] | b[1] << 8 | b[2] << 16);
            case 0x29: case 0x2A: case 0x2B:
                {
                    int tl = t.Scale <= 2 ? 3 : t.Scale <= 4 ? 4 : 5;
                    long units = 0;
                    for (int i = tl - 1; i >= 0; i--) units = units << 8 | b[i];
                    long ticks = units * (long)Math.Pow(10, 7 - t.Scale);
                    if (t.T == 0x29) return new DateTime(1900, 1, 1).AddTicks(ticks);
                    return new DateTime(1, 1, 1).AddDays(b[tl] | b[tl + 1] << 8 | b[tl + 2] << 16).AddTicks(ticks);
                }
            case 0x24: return new Guid(b);
            case 0xE7: case 0xEF: case 0x63: return Encoding.Unicode.GetString(b);
            case 0xA7: case 0xAF: case 0x23: case 0x27: case 0x2F: return Encoding.UTF8.GetString(b);
            default: return b;
        }
    }

    // ---------------------------------------------------------------- writing (server -> client)

    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

    public void WriteInfo(Tw w)
    {
        w.B(T);
        switch (T)
        {
            case DECN: case NUMN: w.B((byte)Len); w.B(Prec); w.B(Scale); break;
            case NVARCHAR: w.U16(Len); w.Bytes(Collation); break;
            case VARBIN: w.U16(Len); break;
            default: w.B((byte)Len); break;
        }
    }

    /// <summary>Writes a value in this type; the value is converted first (unconvertible values go as NULL).</summary>
    public void WriteValue(Tw w, object v)
    {
        v = Conv(v, Kind);
        if (T == NVARCHAR || T == VARBIN)
        {
            byte[] b = v == null ? null : v as byte[] ?? Encoding.Unicode.GetBytes((string)v);
            if (Len == 0xFFFF)
            {
                if (b == null) { w.I64(-1); return; }
                w.I64(b.Length);
                if (b.Length > 0) { w.I32(b.Length); w.Bytes(b); }
                w.I32(0);
                return;
            }
            if (b == null) { w.U16(0xFFFF); return; }
            if (b.Length > Len) Array.Resize(ref b, Len);
            w.U16(b.Length); w.Bytes(b);
            return;
        }
        if (v == null) { w.B(0); return; }
        switch (T)
        {
            case INTN:
                {
                    long l = (long)v;
                    w.B((byte)Len);
                    if (Len == 1) w.B((byte)l); else if (Len == 2) w.U16((int)l); else if (Len == 4) w.I32((int)l); else w.I64(l);
                    break;
                }
            case BITN: w.B(1); w.B((long)v != 0 ? (byte)1 : (byte)0); break;
            case FLTN:
                w.B((byte)Len);
                if (Len == 4) w.Bytes(BitConverter.GetBytes((float)(double)v)); else w.Bytes(BitConverter.GetBytes((double)v));
                break;
            case DECN: case NUMN:
                {
                    decimal m = Math.Round((decimal)v, Scale);
                    var bits = decimal.GetBits(m);
                    int sc = (bits[3] >> 16) & 0xFF;
                    var big = new System.Numerics.BigInteger(new decimal(bits[0], bits[1], bits[2], false, 0));
                    for (; sc < Scale; sc++) big *= 10;
                    var mag = big.ToByteArray();
                    w.B((byte)Len); w.B(m < 0 ? (byte)0 : (byte)1);
                    for (int i = 0; i < Len - 1; i++) w.B(i < mag.Length ? mag[i] : (byte)0);
                    break;
                }
            case DTN:
                {
                    var d = (DateTime)v;
                    // Dates before 1753-01-01 are sent as that date, where SQL Server's datetime
                    // cannot hold them and the conversion fails as out of range.
                    if (d < new DateTime(1753, 1, 1)) d = new DateTime(1753, 1, 1);
                    w.B(8);
                    w.I32((d.Date - Base1900).Days);
                    w.I32((int)Math.Round(d.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond));
                    break;
                }
            case GUID: w.B(16); w.Bytes(((Guid)v).ToByteArray()); break;
            default: throw new InvalidOperationException("type " + T);
        }
    }
}

/// <summary>A T-SQL error sent to the client as an ERROR token.</summary>
sealed class TSqlError : Exception
{
    public int Number; public byte Class;
    public TSqlError(int number, string msg, byte cls = 16) : base(msg) { Number = number; Class = cls; }
}

/// <summary>Reads little-endian values from a message payload.</summary>
sealed class Rd
{
    public byte[] Buf; public int Pos;
    public Rd(byte[] b, int pos = 0) { Buf = b; Pos = pos; }
    public bool More => Pos < Buf.Length;
    void Need(int n) { if (Pos + n > Buf.Length) throw new TSqlError(8009, "The incoming tabular data stream (TDS) is incomplete."); }
    public byte B() { Need(1); return Buf[Pos++]; }
    public int U16() { Need(2); int v = Buf[Pos] | Buf[Pos + 1] << 8; Pos += 2; return v; }
    public int I32() { Need(4); int v = BitConverter.ToInt32(Buf, Pos); Pos += 4; return v; }
    public ulong U64() { Need(8); ulong v = BitConverter.ToUInt64(Buf, Pos); Pos += 8; return v; }
    public byte[] Bytes(int n) { Need(n); var b = new byte[n]; Array.Copy(Buf, Pos, b, 0, n); Pos += n; return b; }
    public void Skip(int n) { Need(n); Pos += n; }
    public string Str(int chars) => Encoding.Unicode.GetString(Bytes(chars * 2));
    public string BVarChar() => Str(B());
    public string UsVarChar() => Str(U16());
}

/// <summary>Builds a token stream.</summary>
sealed class Tw
{
    public MemoryStream M = new MemoryStream();
    public void B(byte b) => M.WriteByte(b);
    public void U16(int v) { B((byte)v); B((byte)(v >> 8)); }
    public void I32(int v) => M.Write(BitConverter.GetBytes(v));
    public void I64(long v) => M.Write(BitConverter.GetBytes(v));
    public void Bytes(ReadOnlySpan<byte> b) => M.Write(b);
    public void Str(string s) => M.Write(Encoding.Unicode.GetBytes(s));
    public void BVarChar(string s) { B((byte)s.Length); Str(s); }
    public void UsVarChar(string s) { U16(s.Length); Str(s); }
}
