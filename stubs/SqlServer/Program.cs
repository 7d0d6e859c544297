// Stands in for SQL Server: a small TDS server that hands the work on to SQLite, written from the public
// MS-TDS specification and from the T-SQL this portal sends; it computes every answer, none is canned.
// This file: the listener and the TDS session (pre-login without encryption, LOGIN7, SQL batch, RPC,
// attention, bulk load). Usage: dotnet SqlServer.dll --port N --data DIR
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn;

static class Program
{
    public static readonly object Lock = new();

    static int Main(string[] args)
    {
        int port = 1433;
        string dir = "sqldata";
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--port") port = int.Parse(args[++i]);
            else if (args[i] == "--data") dir = args[++i];
        }
        dir = Path.GetFullPath(dir);
        var store = new Store(dir);
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}, data in {dir}");
        int spid = 51;
        while (true)
        {
            var c = listener.AcceptTcpClient();
            c.NoDelay = true;
            var s = new Session(c, store, spid++);
            new Thread(s.Run) { IsBackground = true }.Start();
        }
    }
}

/// <summary>One client connection.</summary>
sealed class Session : IOut
{
    readonly TcpClient client;
    readonly Stream ns;
    readonly SessionState st;
    readonly int spid;
    int packetSize = 4096;
    Tw w;
    bool inProc;
    (byte tok, int status, int cmd, long n)? pending;

    public Session(TcpClient c, Store store, int spid) { client = c; ns = c.GetStream(); st = new SessionState { Store = store }; this.spid = spid; }

    public void Run()
    {
        try
        {
            while (true)
            {
                var m = Read();
                if (m == null) break;
                var (type, status, data) = m.Value;
                w = new Tw(); pending = null; inProc = false;
                // One process-wide lock makes the messages of all sessions run one at a time,
                // whereas SQL Server executes sessions concurrently.
                lock (Program.Lock)
                {
                    try
                    {
                        // A reset-connection request restores only the login database and the
                        // FMTONLY and NOCOUNT flags here, whereas SQL Server resets the whole
                        // session state, including temporary tables and SET options.
                        if ((status & 0x18) != 0) { st.Db = st.LoginDb; st.FmtOnly = st.NoCount = false; }
                        Handle(type, data);
                    }
                    catch (Exception ex)
                    {
                        var e = ex as TSqlError ?? Exec.MapErr(ex.Message);
                        if (ex is not TSqlError && ex is not Microsoft.Data.Sqlite.SqliteException) Console.Error.WriteLine(ex);
                        string what = type == 1 ? Encoding.Unicode.GetString(data) : type == 3 ? "(rpc)" : $"(message {type})";
                        Console.Error.WriteLine($"[sql] error {e.Number}: {e.Message}\n      in: {(what.Length > 400 ? what[..400] + "..." : what).Trim()}");
                        Error(e);
                        Final(true);
                    }
                }
                if (w.M.Length > 0) Send(4);
            }
        }
        catch (IOException) { }
        catch (SocketException) { }
        catch (ObjectDisposedException) { }
        finally { client.Close(); }
    }

    (byte, byte, byte[])? Read()
    {
        var ms = new MemoryStream();
        var hdr = new byte[8];
        byte type = 0, status = 0;
        for (bool first = true; ; first = false)
        {
            if (!Fill(hdr)) return null;
            int len = hdr[2] << 8 | hdr[3];
            var body = new byte[Math.Max(0, len - 8)];
            if (!Fill(body)) return null;
            if (first) { type = hdr[0]; status = hdr[1]; }
            ms.Write(body);
            if ((hdr[1] & 1) != 0) return (type, status, ms.ToArray());
        }
    }

    bool Fill(byte[] b)
    {
        for (int got = 0; got < b.Length;)
        {
            int n = ns.Read(b, got, b.Length - got);
            if (n <= 0) return false;
            got += n;
        }
        return true;
    }

    void Send(byte type)
    {
        var data = w.M.ToArray();
        int max = packetSize - 8;
        byte id = 1;
        for (int off = 0; off < data.Length || off == 0; off += max)
        {
            int n = Math.Min(max, data.Length - off);
            bool last = off + n >= data.Length;
            var pkt = new byte[n + 8];
            pkt[0] = type; pkt[1] = (byte)(last ? 1 : 0); pkt[2] = (byte)((n + 8) >> 8); pkt[3] = (byte)(n + 8);
            pkt[4] = (byte)(spid >> 8); pkt[5] = (byte)spid; pkt[6] = id++;
            Array.Copy(data, off, pkt, 8, n);
            ns.Write(pkt);
            if (last) break;
        }
        ns.Flush();
    }

    void Handle(byte type, byte[] data)
    {
        switch (type)
        {
            case 0x12: PreLogin(); break;
            case 0x10: Login(data); break;
            case 0x01:
                {
                    int p = Headers(data);
                    new Exec(st, this).Run(Encoding.Unicode.GetString(data, p, data.Length - p));
                    Final(false);
                    break;
                }
            case 0x03: Rpc(data); break;
            case 0x06: Done(0xFD, 0x0020, 0, 0); break;
            case 0x07: Bulk(data); break;
            default: Final(false); break;   // transaction manager requests: no transactions are kept here
        }
    }

    static int Headers(byte[] d)
    {
        if (d.Length < 8) return 0;
        int total = BitConverter.ToInt32(d, 0), first = BitConverter.ToInt32(d, 4);
        return total >= 4 && total <= d.Length && first <= total - 4 ? total : 0;
    }

    // ------------------------------------------------------------------ login

    void PreLogin()
    {
        var opts = new (byte tok, byte[] data)[]
        {
            (0, new byte[] { 14, 0, 0x03, 0xE8, 0, 0 }),    // version 14.0.1000
            (1, new byte[] { 2 }),                          // encryption not supported
            (2, new byte[] { 0 }),                          // instance ok
            (3, Array.Empty<byte>()),
            (4, new byte[] { 0 })                           // no MARS
        };
        int off = opts.Length * 5 + 1;
        foreach (var (tok, d) in opts)
        {
            w.B(tok); w.B((byte)(off >> 8)); w.B((byte)off); w.B((byte)(d.Length >> 8)); w.B((byte)d.Length);
            off += d.Length;
        }
        w.B(0xFF);
        foreach (var (_, d) in opts) w.Bytes(d);
    }

    void Login(byte[] d)
    {
        int size = BitConverter.ToInt32(d, 8);
        string field(int at) { int o = BitConverter.ToUInt16(d, at), n = BitConverter.ToUInt16(d, at + 2); return o + n * 2 <= d.Length ? Encoding.Unicode.GetString(d, o, n * 2) : ""; }
        string db = field(68);
        if (string.IsNullOrWhiteSpace(db)) db = "master";
        // The user name and password in the LOGIN7 record are never checked, and login fails only
        // for a missing database, whereas SQL Server authenticates the login first.
        if (!st.Store.Exists(db))
        {
            Error(new TSqlError(4060, $"Cannot open database \"{db}\" requested by the login. The login failed.", 11));
            Error(new TSqlError(18456, $"Login failed for user '{field(40)}'.", 14));
            Final(true);
            return;
        }
        st.Db = st.LoginDb = db;
        EnvChange(1, db, "master");
        var col = new Tw(); col.B(7); col.B(5); col.Bytes(TType.Collation); col.B(0);
        w.B(0xE3); w.U16((int)col.M.Length); w.Bytes(col.M.ToArray());
        EnvChange(2, "us_english", "");
        const string prog = "Microsoft SQL Server";
        w.B(0xAD); w.U16(1 + 4 + 1 + prog.Length * 2 + 4);
        w.B(1); w.Bytes(new byte[] { 0x74, 0, 0, 4 }); w.BVarChar(prog); w.Bytes(new byte[] { 14, 0, 0x03, 0xE8 });
        if (size >= 512 && size <= 32767) { EnvChange(4, size.ToString(), packetSize.ToString()); packetSize = size; }
        Final(false);
    }

    void EnvChange(byte type, string nw, string old)
    {
        w.B(0xE3); w.U16(1 + 1 + nw.Length * 2 + 1 + old.Length * 2);
        w.B(type); w.BVarChar(nw); w.BVarChar(old);
    }

    // ------------------------------------------------------------------ RPC

    sealed class P { public string Name; public byte Status; public TType Type; public object Val; public string Key => Name.Trim().TrimStart('@'); }

    void Rpc(byte[] data)
    {
        inProc = true;
        var r = new Rd(data, Headers(data));
        while (r.More)
        {
            int nl = r.U16();
            int procId = 0;
            string proc = null;
            if (nl == 0xFFFF) procId = r.U16(); else proc = r.Str(nl);
            r.U16();
            var ps = new List<P>();
            while (r.More)
            {
                byte b = r.Buf[r.Pos];
                if (b == 0x80 || b == 0xFF || b == 0xFE) { r.Pos++; break; }
                var p = new P { Name = r.BVarChar(), Status = r.B() };
                p.Type = TType.ReadInfo(r, false);
                p.Val = TType.ReadValue(r, p.Type, false);
                ps.Add(p);
            }
            RunRpc(procId, proc, ps);
        }
        Final(false);
    }

    void RunRpc(int procId, string proc, List<P> ps)
    {
        Exec ex;
        if (procId == 10 || proc != null && proc.Trim().Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
        {
            if (ps.Count == 0) throw new TSqlError(201, "Procedure or function 'sp_executesql' expects parameter '@statement', which was not supplied.");
            string sql = (string)TType.Conv(ps[0].Val, 's') ?? "", declText = ps.Count > 1 ? (string)TType.Conv(ps[1].Val, 's') ?? "" : "";
            var decl = Exec.ParseDecl(declText);
            ex = new Exec(st, this);
            for (int k = 2; k < ps.Count; k++)
            {
                var p = ps[k];
                var d = decl.Find(x => x.name.Equals(p.Key, StringComparison.OrdinalIgnoreCase));
                if ((p.Status & 2) != 0 && (p.Status & 1) == 0)
                    throw new TSqlError(8178, $"The parameterized query '({(declText.Length > 100 ? declText[..100] : declText)})' expects the parameter '{p.Name}', which was not supplied.");
                string type = d.type ?? p.Type.Sql;
                ex.Vars[p.Key] = new Var { Type = type, Val = Exec.Coerce(type, p.Val) };
            }
            ex.Run(sql);
        }
        else
        {
            // Only procedure id 10, sp_executesql, can be called by number here, whereas SQL
            // Server also accepts its other numbered system procedures, such as the cursor and
            // prepare ones.
            if (procId != 0) throw new TSqlError(2812, $"Could not find stored procedure with id {procId}.");
            ex = Exec.RunProc(st, this, proc, ps.Select(p => (p.Name.Length == 0 ? null : p.Name, (p.Status & 2) != 0 ? (object)DBNull.Value : p.Val)).ToList(), out _);
        }
        Flush(true);
        w.B(0x79); w.I32((int)ex.ReturnStatus);
        for (int k = 0; k < ps.Count; k++)
        {
            var p = ps[k];
            if ((p.Status & 1) == 0) continue;
            var t = p.Type.T is TType.INTN or TType.BITN or TType.FLTN or TType.DECN or TType.NUMN or TType.GUID or TType.NVARCHAR or TType.VARBIN
                ? p.Type : TType.FromDecl(p.Type.Sql) ?? TType.NVar(-1);
            w.B(0xAC); w.U16(k); w.BVarChar(p.Name); w.B(1); w.I32(0); w.U16(1);
            t.WriteInfo(w);
            t.WriteValue(w, ex.Vars.TryGetValue(p.Key, out var v) ? v.Val : null);
        }
    }

    // ------------------------------------------------------------------ bulk load

    void Bulk(byte[] data)
    {
        if (st.BulkTable == null) throw new TSqlError(4804, "A bulk load arrived without an INSERT BULK before it.");
        var r = new Rd(data);
        var cols = new List<(string name, TType t)>();
        var rows = new List<object[]>();
        while (r.More)
        {
            byte tok = r.B();
            if (tok == 0x81)
            {
                int n = r.U16();
                if (n == 0xFFFF) n = 0;
                for (int k = 0; k < n; k++) { r.I32(); r.U16(); var t = TType.ReadInfo(r, true); cols.Add((r.BVarChar(), t)); }
            }
            else if (tok == 0xD1)
            {
                var row = new object[cols.Count];
                for (int k = 0; k < cols.Count; k++) row[k] = TType.ReadValue(r, cols[k].t, true);
                rows.Add(row);
            }
            else if (tok == 0xFD) break;
            else throw new TSqlError(4813, $"Unexpected token 0x{tok:X2} in the bulk load data.");
        }
        long count = new Exec(st, this).BulkInsert(cols.Select(c => c.name).ToList(), rows);
        Count(0, count);
        Final(false);
    }

    // ------------------------------------------------------------------ tokens

    public void Result(ResultSet rs)
    {
        Flush(true);
        w.B(0x81); w.U16(rs.Cols.Count);
        foreach (var c in rs.Cols)
        {
            // Every column is flagged nullable here, whereas SQL Server reports the actual
            // nullability of each column.
            w.I32(0); w.U16(0x0009 | (c.Identity ? 0x0010 : 0));
            c.Type.WriteInfo(w);
            w.BVarChar(c.Name.Length > 128 ? c.Name[..128] : c.Name);
        }
        foreach (var row in rs.Rows)
        {
            w.B(0xD1);
            for (int j = 0; j < rs.Cols.Count; j++) rs.Cols[j].Type.WriteValue(w, row[j]);
        }
        pending = (inProc ? (byte)0xFF : (byte)0xFD, 0x0010, 0xC1, rs.Rows.Count);
    }

    public void Count(byte cmd, long n) { Flush(true); pending = (inProc ? (byte)0xFF : (byte)0xFD, st.NoCount ? 0 : 0x0010, cmd, n); }

    public void EnvDb(string nw, string old) { Flush(true); EnvChange(1, nw, old); }

    void Flush(bool more)
    {
        if (pending is { } p) Done(p.tok, p.status | (more ? 1 : 0), p.cmd, p.n);
        pending = null;
    }

    void Final(bool error)
    {
        Flush(true);
        Done(inProc ? (byte)0xFE : (byte)0xFD, error ? 0x0002 : 0, 0, 0);
    }

    void Done(byte tok, int status, int cmd, long n) { w.B(tok); w.U16(status); w.U16(cmd); w.I64(n); }

    void Error(TSqlError e)
    {
        Flush(true);
        var t = new Tw();
        // The server name is fixed, and the state and line number are always 1, whereas SQL Server
        // sends its own name and the line in the batch that raised the error.
        t.I32(e.Number); t.B(1); t.B(e.Class); t.UsVarChar(e.Message); t.BVarChar("localhost"); t.BVarChar(""); t.I32(1);
        w.B(0xAA); w.U16((int)t.M.Length); w.Bytes(t.M.ToArray());
    }
}
