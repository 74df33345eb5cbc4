// SQL Server stand-in for PELVELIN's example and tests.
//
// SQL Server can't be had here, so this console program takes its place: it listens on 127.0.0.1
// (port = first argument, default 1433), speaks as much of TDS 7.4 as System.Data.SqlClient under
// Mono uses (PRELOGIN without encryption, LOGIN7, RPC, SQL batch, ATTENTION), and hands every call to
// MariaDB through MySqlConnector. It knows no procedure of the project.
//  - MariaDB connection string: second argument, else $SQLSTANDIN_MARIADB, else the unix socket
//    /run/mysqld/mysqld.sock as root (unix_socket auth) on database PELVELIN. One MariaDB connection
//    per client connection.
//  - An RPC for `dbo.name` becomes `CALL name(...)` (a name past MariaDB's 64 characters is cut there): each procedure parameter p_x (from
//    information_schema.PARAMETERS) gets the RPC parameter @x, matched without regard to case; one the
//    caller didn't send is NULL; one the procedure lacks is an error, as on SQL Server. OUT/INOUT
//    parameters go through session variables and come back as RETURNVALUE with the name and the type
//    that the caller declared. sp_executesql runs its text with its @parameters bound.
//  - A SQL batch runs as it is. Result sets come back with MariaDB types mapped to the nearest SQL
//    Server ones: TINYINT(1)/BIT(1) -> bit, other integers up to INT -> int, BIGINT and INT UNSIGNED ->
//    bigint (honestly: a COUNT(*) is bigint, so a procedure CASTs it where the caller reads an int),
//    DECIMAL -> decimal, FLOAT/DOUBLE -> float, DATE/DATETIME/TIMESTAMP -> datetime (values before 1753,
//    which datetime can't hold, come back NULL), TIME -> time, strings -> nvarchar(n) or nvarchar(max),
//    blobs -> varbinary. The rows MariaDB reports affected go back in the final DONE/DONEPROC.
//  - A MariaDB error comes back as an ERROR token (class 16, MariaDB's number and message).
// Not supported: TLS, MARS, transactions (TM requests), sp_prepare/sp_execute, XML/UDT/TVP/sql_variant
// parameters, OUTPUT parameters of sp_executesql (their sent value is echoed back).
using System.Collections.Concurrent;
using System.Data.SqlTypes;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using MySqlConnector;

static class StandIn
{
    internal static string MariaDb;
    internal static Encoding Ansi;
    // procedure name -> its parameters (name, mode) in order; cached per name, case-insensitively
    internal static readonly ConcurrentDictionary<string, List<(string Name, string Mode)>> Procs = new(StringComparer.OrdinalIgnoreCase);

    static void Main(string[] args)
    {
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        Ansi = Encoding.GetEncoding(1252);
        int port = args.Length > 0 ? int.Parse(args[0]) : 1433;
        var cs = new MySqlConnectionStringBuilder(args.Length > 1 ? args[1]
            : Environment.GetEnvironmentVariable("SQLSTANDIN_MARIADB")
              ?? "Server=/run/mysqld/mysqld.sock;Protocol=Unix;User ID=root;Database=PELVELIN")
        { AllowUserVariables = true, GuidFormat = MySqlGuidFormat.None, ConvertZeroDateTime = true };
        MariaDb = cs.ConnectionString;
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Log($"SQL Server stand-in listening on 127.0.0.1:{port}, MariaDB {cs.Server} database {cs.Database}");
        while (true)
        {
            var client = listener.AcceptTcpClient();
            new Thread(() => new Session(client).Run()) { IsBackground = true }.Start();
        }
    }

    internal static void Log(string s) => Console.WriteLine($"{DateTime.Now:HH:mm:ss.fff} {s}");
}

/// <summary>An error to send back as a TDS ERROR token.</summary>
sealed class TdsError(int number, string message) : Exception(message)
{
    public int Number { get; } = number;
}

sealed class Param
{
    public string Name;   // as received, with '@' (empty for sp_executesql's first two)
    public bool Output;
    public TdsType Type;
    public object Value;  // DBNull.Value for NULL or "default"
}

/// <summary>One client connection: reads TDS messages, answers each one.</summary>
sealed class Session(TcpClient client)
{
    readonly NetworkStream net = client.GetStream();
    TdsWriter w;
    MySqlConnection db;

    public void Run()
    {
        w = new TdsWriter(net);
        try
        {
            while (ReadMessage(out byte type, out byte status, out byte[] msg))
            {
                if ((status & 0x08) != 0) ResetSession();
                switch (type)
                {
                    case 0x12: PreLogin(); break;
                    case 0x10: if (!Login()) return; break;
                    case 0x01: Batch(msg); break;
                    case 0x03: Rpc(msg); break;
                    case 0x06: w.Done(0xFD, 0x20, 0, 0); w.Flush(true); break; // ATTENTION -> DONE_ATTN
                    default:
                        w.Error(40000, 16, $"TDS request type 0x{type:X2} is not supported by the SQL Server stand-in", "");
                        w.Done(0xFD, 0x02, 0, 0); w.Flush(true); break;
                }
            }
        }
        catch (IOException) { }
        catch (Exception e) { StandIn.Log("session ended: " + e); }
        finally { db?.Dispose(); client.Close(); }
    }

    bool ReadMessage(out byte type, out byte status, out byte[] payload)
    {
        var ms = new MemoryStream();
        var hdr = new byte[8];
        type = status = 0; payload = null;
        for (bool first = true; ; first = false)
        {
            if (!ReadFull(hdr)) return false;
            if (first) { type = hdr[0]; status = hdr[1]; }
            var body = new byte[(hdr[2] << 8 | hdr[3]) - 8];
            if (!ReadFull(body)) return false;
            ms.Write(body);
            if ((hdr[1] & 0x01) != 0) break; // EOM
        }
        payload = ms.ToArray();
        return true;
    }

    bool ReadFull(byte[] buf)
    {
        for (int got = 0, n; got < buf.Length; got += n)
            if ((n = net.Read(buf, got, buf.Length - got)) == 0) return false;
        return true;
    }

    void PreLogin()
    {
        // VERSION (offset 11, 6 bytes) and ENCRYPTION (offset 17, 1 byte) = 0x02 NOT_SUP: no TLS at all
        w.Bytes([0x00, 0, 11, 0, 6, 0x01, 0, 17, 0, 1, 0xFF, 16, 0, 0x10, 0x7E, 0, 0, 0x02]);
        w.Flush(true);
    }

    bool Login()
    {
        try { db = new MySqlConnection(StandIn.MariaDb); db.Open(); }
        catch (Exception e)
        {
            StandIn.Log("login failed: " + e.Message);
            w.Error(18456, 14, "Login failed: the stand-in could not connect to MariaDB: " + e.Message, "");
            w.Done(0xFD, 0x02, 0, 0); w.Flush(true);
            return false;
        }
        w.Bytes([0xE3, 0x08, 0x00, 0x07, 0x05, 0x09, 0x04, 0xD0, 0x00, 0x34, 0x00]); // ENVCHANGE collation (required)
        const string prog = "SQL Server stand-in (MariaDB)";
        w.U8(0xAD); w.U16(1 + 4 + 1 + prog.Length * 2 + 4);                            // LOGINACK
        w.U8(1); w.Bytes([0x74, 0x00, 0x00, 0x04]); w.BVarChar(prog); w.Bytes([16, 0, 0x10, 0x7E]);
        w.Done(0xFD, 0, 0, 0);
        w.Flush(true);
        return true;
    }

    /// <summary>RESETCONNECTION (a pooled connection reused): reset the MariaDB session too.</summary>
    void ResetSession()
    {
        try { db?.ResetConnectionAsync().GetAwaiter().GetResult(); }
        catch (Exception) { db?.Dispose(); db = null; }
    }

    void EnsureDb()
    {
        if (db is { State: System.Data.ConnectionState.Open }) return;
        db?.Dispose();
        db = new MySqlConnection(StandIn.MariaDb);
        db.Open();
    }

    void Batch(byte[] msg)
    {
        var r = new TdsReader(msg);
        r.SkipAllHeaders();
        string sql = Encoding.Unicode.GetString(msg, r.Pos, msg.Length - r.Pos);
        try
        {
            EnsureDb();
            int ra = -1;
            if (!string.IsNullOrWhiteSpace(sql))
                using (var cmd = new MySqlCommand(sql, db)) ra = Run(cmd, 0xFD);
            w.Done(0xFD, ra >= 0 ? 0x10 : 0, 0xC3, Math.Max(ra, 0));
        }
        catch (Exception e) when (e is not IOException)
        {
            SendError(e, "", sql);
            w.Done(0xFD, 0x02, 0, 0);
        }
        w.Flush(true);
    }

    void Rpc(byte[] msg)
    {
        string name = "";
        try
        {
            var r = new TdsReader(msg);
            r.SkipAllHeaders();
            int n = r.U16(), procId = 0;
            if (n == 0xFFFF) procId = r.U16(); else name = r.Chars(n);
            r.U16(); // option flags
            var ps = new List<Param>();
            while (!r.End)
            {
                var p = new Param { Name = r.Chars(r.U8()) };
                byte status = r.U8();
                p.Output = (status & 0x01) != 0;
                p.Type = TdsType.Read(r);
                p.Value = p.Type.ReadValue(r);
                if ((status & 0x02) != 0) p.Value = DBNull.Value; // "default value": not sent
                ps.Add(p);
            }
            EnsureDb();
            if (procId == 10 || name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            { name = "sp_executesql"; ExecuteSql(ps); }
            else if (procId != 0) throw new TdsError(2812, $"RPC procedure id {procId} is not supported by the SQL Server stand-in");
            else CallProcedure(name, ps);
        }
        catch (Exception e) when (e is not IOException)
        {
            SendError(e, name, name);
            w.Done(0xFE, 0x02, 0xE0, 0);
        }
        w.Flush(true);
    }

    void SendError(Exception e, string proc, string what)
    {
        var (number, message) = e switch
        {
            MySqlException m => (m.Number, m.Message),
            TdsError t => (t.Number, t.Message),
            _ => (50000, e.GetType().Name + ": " + e.Message),
        };
        if (e is not MySqlException and not TdsError) StandIn.Log($"{what}: {e}");
        else StandIn.Log($"{what}: error {number}: {message}");
        w.Error(number, 16, message, proc);
    }

    void CallProcedure(string rpcName, List<Param> ps)
    {
        string proc = rpcName.Split('.')[^1].Trim('[', ']', '`', '"');
        if (proc.Length > 64) proc = proc[..64];       // MariaDB's names hold 64 characters at most
        var formal = ProcedureParameters(proc); // null: no such procedure, CALL lets MariaDB say so
        using var cmd = new MySqlCommand { Connection = db };
        var args = new List<string>();
        var sets = new List<string>();
        var outVars = new Dictionary<Param, string>();
        var used = new HashSet<Param>();
        for (int i = 0; formal != null && i < formal.Count; i++)
        {
            var (fname, mode) = formal[i];
            string bare = fname.StartsWith("p_", StringComparison.OrdinalIgnoreCase) ? fname[2..] : fname;
            var p = ps.Find(x => x.Name.TrimStart('@').Equals(bare, StringComparison.OrdinalIgnoreCase))
                 ?? ps.Find(x => x.Name.TrimStart('@').Equals(fname, StringComparison.OrdinalIgnoreCase));
            if (p != null) used.Add(p);
            cmd.Parameters.AddWithValue("@__p" + i, p?.Value ?? DBNull.Value);
            if (mode == "IN") { args.Add("@__p" + i); continue; }
            args.Add("@__o" + i);                       // OUT/INOUT: through a session variable
            sets.Add($"@__o{i} = @__p{i}");
            if (p is { Output: true }) outVars[p] = "@__o" + i;
        }
        var extra = formal == null ? null : ps.Find(x => !used.Contains(x));
        if (extra != null) throw new TdsError(8145, $"{extra.Name} is not a parameter for procedure {proc}.");
        cmd.CommandText = (sets.Count > 0 ? "SET " + string.Join(", ", sets) + "; " : "")
                        + $"CALL `{proc.Replace("`", "``")}`({string.Join(", ", args)})";
        int ra;
        try { ra = Run(cmd, 0xFF); }
        catch (MySqlException) { StandIn.Procs.TryRemove(proc, out _); throw; } // maybe redefined: look again next time
        var outValues = new Dictionary<Param, object>();
        if (outVars.Count > 0)
        {
            cmd.Parameters.Clear();
            cmd.CommandText = "SELECT " + string.Join(", ", outVars.Values);
            using var rd = cmd.ExecuteReader();
            rd.Read();
            int k = 0;
            foreach (var p in outVars.Keys) outValues[p] = rd.GetValue(k++);
        }
        Finish(ps, ra, p => outValues.TryGetValue(p, out var v) ? v : p.Value);
    }

    /// <summary>sp_executesql: the statement, the declarations, then the named parameters.</summary>
    void ExecuteSql(List<Param> ps)
    {
        if (ps.Count == 0) throw new TdsError(201, "Procedure 'sp_executesql' expects parameter '@statement', which was not supplied.");
        using var cmd = new MySqlCommand(TdsType.ToStr(ps[0].Value), db);
        foreach (var p in ps.Skip(2)) cmd.Parameters.AddWithValue(p.Name, p.Value);
        int ra = Run(cmd, 0xFF);
        Finish(ps, ra, p => p.Value);
    }

    /// <summary>RETURNSTATUS, a RETURNVALUE per OUTPUT parameter (name and type as the caller sent them), DONEPROC.</summary>
    void Finish(List<Param> ps, int rowsAffected, Func<Param, object> valueOf)
    {
        w.U8(0x79); w.U32(0);
        for (int i = 0; i < ps.Count; i++)
        {
            var p = ps[i];
            if (!p.Output) continue;
            object v = valueOf(p);
            var t = p.Type.ForValue(v);
            w.Atomic(() =>
            {
                w.U8(0xAC); w.U16(i); w.BVarChar(p.Name); w.U8(0x01); w.U32(0); w.U16(0);
                t.WriteInfo(w); t.WriteValue(w, v);
            });
        }
        w.Done(0xFE, rowsAffected >= 0 ? 0x10 : 0, 0xE0, Math.Max(rowsAffected, 0));
    }

    List<(string Name, string Mode)> ProcedureParameters(string proc)
    {
        if (StandIn.Procs.TryGetValue(proc, out var cached)) return cached;
        using var cmd = new MySqlCommand(
            "SELECT p.PARAMETER_NAME, p.PARAMETER_MODE FROM information_schema.ROUTINES r " +
            "LEFT JOIN information_schema.PARAMETERS p ON p.SPECIFIC_SCHEMA = r.ROUTINE_SCHEMA " +
            "AND p.SPECIFIC_NAME = r.SPECIFIC_NAME AND p.ROUTINE_TYPE = r.ROUTINE_TYPE " +
            "WHERE r.ROUTINE_SCHEMA = DATABASE() AND r.ROUTINE_NAME = @n AND r.ROUTINE_TYPE = 'PROCEDURE' " +
            "ORDER BY p.ORDINAL_POSITION", db);
        cmd.Parameters.AddWithValue("@n", proc);
        var list = new List<(string, string)>();
        bool found = false;
        using (var rd = cmd.ExecuteReader())
            while (rd.Read())
            {
                found = true;
                if (!rd.IsDBNull(0)) list.Add((rd.GetString(0), rd.GetString(1).ToUpperInvariant()));
            }
        return found ? StandIn.Procs[proc] = list : null;
    }

    /// <summary>Runs the command, sends each result set (COLMETADATA, ROWs, DONE or DONEINPROC with MORE),
    /// returns the rows MariaDB reports affected (-1 if none).</summary>
    int Run(MySqlCommand cmd, byte doneToken)
    {
        using var rd = cmd.ExecuteReader();
        do
        {
            if (rd.FieldCount == 0) continue;
            var cols = rd.GetColumnSchema();
            var types = cols.Select(c => TdsType.ForColumn((MySqlDbColumn)c)).ToArray();
            w.U8(0x81); w.U16(types.Length);
            for (int i = 0; i < types.Length; i++)
            {
                w.U32(0); w.U16(0x0001); // UserType, Flags = fNullable
                types[i].WriteInfo(w);
                w.BVarChar(cols[i].ColumnName);
            }
            long rows = 0;
            while (rd.Read())
            {
                w.Atomic(() =>
                {
                    w.U8(0xD1);
                    for (int i = 0; i < types.Length; i++) types[i].WriteValue(w, rd.IsDBNull(i) ? null : rd.GetValue(i));
                });
                rows++;
                if (w.Length > 32768) w.Flush(false);
            }
            w.Done(doneToken, 0x11, 0xC1, rows); // MORE | COUNT, curcmd SELECT (not counted as affected)
        } while (rd.NextResult());
        rd.Close();
        return rd.RecordsAffected;
    }
}

sealed class TdsReader(byte[] b)
{
    public int Pos;
    public bool End => Pos >= b.Length;
    public byte U8() => b[Pos++];
    public int U16() { int v = b[Pos] | b[Pos + 1] << 8; Pos += 2; return v; }
    public uint U32() { uint v = BitConverter.ToUInt32(b, Pos); Pos += 4; return v; }
    public ulong U64() { ulong v = BitConverter.ToUInt64(b, Pos); Pos += 8; return v; }
    public byte[] Bytes(int n) { var v = b[Pos..(Pos + n)]; Pos += n; return v; }
    public string Chars(int n) => Encoding.Unicode.GetString(Bytes(2 * n));
    public void SkipAllHeaders() { int total = (int)U32(); Pos += total - 4; }
}

/// <summary>Response buffer: tokens are written here and sent in packets of at most 4096 bytes.</summary>
sealed class TdsWriter(Stream net)
{
    const int MaxData = 4096 - 8;
    readonly MemoryStream ms = new();
    byte packetId = 1;

    public long Length => ms.Length;
    public void U8(int v) => ms.WriteByte((byte)v);
    public void U16(int v) { U8(v); U8(v >> 8); }
    public void U32(long v) { U16((int)v); U16((int)(v >> 16)); }
    public void U64(long v) { U32(v); U32(v >> 32); }
    public void Bytes(byte[] b) => ms.Write(b);
    public void BVarChar(string s) { if (s.Length > 255) s = s[..255]; U8(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public void Done(byte token, int status, int curcmd, long count) { U8(token); U16(status); U16(curcmd); U64(count); }

    public void Error(int number, int cls, string msg, string proc)
    {
        const string server = "standin";
        if (msg.Length > 4000) msg = msg[..4000];
        if (proc.Length > 128) proc = proc[..128];
        U8(0xAA); U16(4 + 1 + 1 + 2 + msg.Length * 2 + 1 + server.Length * 2 + 1 + proc.Length * 2 + 4);
        U32(number); U8(1); U8(cls);
        U16(msg.Length); Bytes(Encoding.Unicode.GetBytes(msg));
        BVarChar(server); BVarChar(proc); U32(1);
    }

    /// <summary>Writes a whole token or nothing (a value that fails to convert leaves no half token).</summary>
    public void Atomic(Action write)
    {
        long mark = ms.Length;
        try { write(); }
        catch { ms.SetLength(mark); throw; }
    }

    /// <summary>Sends the full packets buffered; with final, the rest too as the message's last packet.</summary>
    public void Flush(bool final)
    {
        var buf = ms.GetBuffer();
        int len = (int)ms.Length, pos = 0;
        for (; len - pos > MaxData; pos += MaxData) Packet(buf, pos, MaxData, 0x00);
        if (final) { Packet(buf, pos, len - pos, 0x01); pos = len; packetId = 1; }
        Buffer.BlockCopy(buf, pos, buf, 0, len - pos);
        ms.SetLength(len - pos);
        ms.Position = ms.Length;
    }

    void Packet(byte[] buf, int offset, int count, byte status)
    {
        int n = count + 8;
        net.Write([0x04, status, (byte)(n >> 8), (byte)n, 0, 0, packetId++, 0]);
        net.Write(buf, offset, count);
    }
}

/// <summary>A TDS TYPE_INFO, with its value reader and writer.</summary>
sealed class TdsType(byte id, int len, byte prec = 0, byte scale = 0)
{
    public byte Id = id;
    public int Len = len;     // max length (bytes); 0xFFFF on a var type = (max), sent as PLP
    public byte Prec = prec, Scale = scale;
    public bool Fixed;        // a fixed-length type (no length prefix on the value)

    static readonly byte[] Collation = [0x09, 0x04, 0xD0, 0x00, 0x34]; // SQL_Latin1_General_CP1_CI_AS
    static readonly DateTime Epoch1900 = new(1900, 1, 1), MinDateTime = new(1753, 1, 1);
    static readonly CultureInfo IC = CultureInfo.InvariantCulture;

    bool UShortLen => Id is 0xE7 or 0xEF or 0xA7 or 0xAF or 0xA5 or 0xAD;
    bool LongLen => Id is 0x22 or 0x23 or 0x63;
    bool HasCollation => Id is 0xE7 or 0xEF or 0xA7 or 0xAF or 0x23 or 0x63;
    bool IsPlp => Len == 0xFFFF && Id is 0xE7 or 0xA7 or 0xA5;
    bool Unicode => Id is 0xE7 or 0xEF or 0x63;
    bool AnsiText => Id is 0xA7 or 0xAF or 0x23;
    int TimeLen => Scale <= 2 ? 3 : Scale <= 4 ? 4 : 5;

    public static TdsType Read(TdsReader r)
    {
        byte id = r.U8();
        TdsType F(byte nid, int n) => new(nid, n) { Fixed = true };
        switch (id)
        {
            case 0x1F: return F(0x26, 0);                       // NULL
            case 0x30: return F(0x26, 1); case 0x34: return F(0x26, 2);
            case 0x38: return F(0x26, 4); case 0x7F: return F(0x26, 8);
            case 0x32: return F(0x68, 1);
            case 0x3B: return F(0x6D, 4); case 0x3E: return F(0x6D, 8);
            case 0x7A: return F(0x6E, 4); case 0x3C: return F(0x6E, 8);
            case 0x3A: return F(0x6F, 4); case 0x3D: return F(0x6F, 8);
            case 0x24: case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: return new(id, r.U8());
            case 0x6A: case 0x6C: return new(id, r.U8(), r.U8(), r.U8());
            case 0x28: return new(id, 3);
            case 0x29: case 0x2A: case 0x2B: return new(id, 0, 0, r.U8());
        }
        var t = new TdsType(id, 0);
        if (t.UShortLen) t.Len = r.U16();
        else if (t.LongLen) t.Len = (int)r.U32();
        else throw new TdsError(8016, $"Parameter type 0x{id:X2} is not supported by the SQL Server stand-in.");
        if (t.HasCollation) r.Bytes(5);
        return t;
    }

    public object ReadValue(TdsReader r)
    {
        byte[] b;
        if (Fixed) b = r.Bytes(Len);
        else if (IsPlp)
        {
            if (r.U64() == ulong.MaxValue) return DBNull.Value;
            var ms = new MemoryStream();
            for (uint n; (n = r.U32()) != 0;) ms.Write(r.Bytes((int)n));
            b = ms.ToArray();
        }
        else if (UShortLen) { int n = r.U16(); if (n == 0xFFFF) return DBNull.Value; b = r.Bytes(n); }
        else if (LongLen) { uint n = r.U32(); if (n == uint.MaxValue) return DBNull.Value; b = r.Bytes((int)n); }
        else { int n = r.U8(); if (n == 0) return DBNull.Value; b = r.Bytes(n); }
        if (Id == 0x26 && b.Length == 0) return DBNull.Value;
        switch (Id)
        {
            case 0x26: return b.Length switch { 1 => b[0], 2 => BitConverter.ToInt16(b), 4 => BitConverter.ToInt32(b), _ => (object)BitConverter.ToInt64(b) };
            case 0x68: return b[0] != 0;
            case 0x6D: return b.Length == 4 ? BitConverter.ToSingle(b) : BitConverter.ToDouble(b);
            case 0x6E: return (b.Length == 4 ? BitConverter.ToInt32(b) : (long)BitConverter.ToInt32(b) << 32 | BitConverter.ToUInt32(b, 4)) / 10000m;
            case 0x6F:
                return b.Length == 4
                    ? Epoch1900.AddDays(BitConverter.ToUInt16(b)).AddMinutes(BitConverter.ToUInt16(b, 2))
                    : Epoch1900.AddDays(BitConverter.ToInt32(b)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(b, 4) * 10 / 3.0));
            case 0x24: return new Guid(b).ToString();
            case 0x6A: case 0x6C:
                var bits = new int[4];
                for (int i = 0; i < (b.Length - 1) / 4; i++) bits[i] = BitConverter.ToInt32(b, 1 + 4 * i);
                return new SqlDecimal(Prec, Scale, b[0] == 1, bits).Value;
            case 0x28: return Date(b, 0);
            case 0x29: return TimeSpan.FromTicks(Time(b, 0, b.Length));
            case 0x2A: return Date(b, b.Length - 3) + TimeSpan.FromTicks(Time(b, 0, b.Length - 3));
            case 0x2B: // UTC date and time, then the offset in minutes: give the local time of that offset
                return Date(b, b.Length - 5) + TimeSpan.FromTicks(Time(b, 0, b.Length - 5)) + TimeSpan.FromMinutes(BitConverter.ToInt16(b, b.Length - 2));
        }
        return Unicode ? Encoding.Unicode.GetString(b) : AnsiText ? StandIn.Ansi.GetString(b) : b;
    }

    static DateTime Date(byte[] b, int o) => DateTime.MinValue.AddDays(b[o] | b[o + 1] << 8 | b[o + 2] << 16);

    long Time(byte[] b, int o, int n)
    {
        long v = 0;
        for (int i = 0; i < n; i++) v |= (long)b[o + i] << (8 * i);
        for (int s = Scale; s < 7; s++) v *= 10;
        return v;
    }

    /// <summary>The type of a MariaDB result column, as the nearest SQL Server type.</summary>
    public static TdsType ForColumn(MySqlDbColumn c)
    {
        int size = c.ColumnSize ?? -1;
        switch (c.ProviderType)
        {
            case MySqlDbType.Bool: return new(0x68, 1);
            case MySqlDbType.Bit: return size == 1 ? new(0x68, 1) : new(0x26, 8);
            case MySqlDbType.Byte: case MySqlDbType.UByte: case MySqlDbType.Int16: case MySqlDbType.UInt16:
            case MySqlDbType.Int24: case MySqlDbType.UInt24: case MySqlDbType.Int32: case MySqlDbType.Year:
            case MySqlDbType.Null:
                return new(0x26, 4);
            case MySqlDbType.UInt32: case MySqlDbType.Int64: case MySqlDbType.UInt64: return new(0x26, 8);
            case MySqlDbType.Decimal: case MySqlDbType.NewDecimal:
                byte scale = (byte)Math.Clamp(c.NumericScale ?? 0, 0, 38);
                return new(0x6A, 17, (byte)Math.Clamp(c.NumericPrecision ?? 38, Math.Max((int)scale, 1), 38), scale);
            case MySqlDbType.Float: case MySqlDbType.Double: return new(0x6D, 8);
            case MySqlDbType.DateTime: case MySqlDbType.Timestamp: case MySqlDbType.Date: case MySqlDbType.Newdate:
                return new(0x6F, 8);
            case MySqlDbType.Time: return new(0x29, 0, 0, 7);
            case MySqlDbType.Guid: return new(0x24, 16);
            case MySqlDbType.Binary: case MySqlDbType.VarBinary: case MySqlDbType.TinyBlob: case MySqlDbType.Blob:
            case MySqlDbType.MediumBlob: case MySqlDbType.LongBlob: case MySqlDbType.Geometry:
                return new(0xA5, size is > 0 and <= 8000 ? size : 0xFFFF);
            default: return new(0xE7, size is > 0 and <= 4000 ? size * 2 : 0xFFFF);
        }
    }

    /// <summary>The type to send a RETURNVALUE in: the declared one, widened where the value needs it.</summary>
    public TdsType ForValue(object v)
    {
        if (LongLen) return new((byte)(Id == 0x63 ? 0xE7 : Id == 0x23 ? 0xA7 : 0xA5), 0xFFFF); // no text/ntext/image outputs
        if (v is null or DBNull) return this;
        if (Id is 0x6A or 0x6C)
        {
            var scale = (byte)(decimal.GetBits(Convert.ToDecimal(v, IC))[3] >> 16 & 0xFF);
            return new(Id, 17, 38, Math.Max(scale, Scale));
        }
        if (UShortLen && !IsPlp)
        {
            int n = Data(v).Length;
            if (n > 8000) return new((byte)(Id is 0xEF ? 0xE7 : Id is 0xAF ? 0xA7 : Id is 0xAD ? 0xA5 : Id), 0xFFFF);
            if (n > Len) return new(Id, n);
        }
        return this;
    }

    public void WriteInfo(TdsWriter w)
    {
        w.U8(Id);
        switch (Id)
        {
            case 0x28: return;
            case 0x29: case 0x2A: case 0x2B: w.U8(Scale); return;
            case 0x6A: case 0x6C: w.U8(Len); w.U8(Prec); w.U8(Scale); return;
        }
        if (UShortLen) w.U16(Len); else if (LongLen) w.U32(Len); else w.U8(Len);
        if (HasCollation) w.Bytes(Collation);
    }

    public void WriteValue(TdsWriter w, object v)
    {
        if (v is DateTime dt0 && Id == 0x6F && dt0 < MinDateTime) v = null; // datetime can't hold it
        if (v is null or DBNull)
        {
            if (IsPlp) w.U64(-1); else if (UShortLen) w.U16(0xFFFF); else if (LongLen) w.U32(uint.MaxValue); else w.U8(0);
            return;
        }
        switch (Id)
        {
            case 0x26:
                long x = Convert.ToInt64(v is bool bb ? (bb ? 1 : 0) : v, IC);
                long lim = Len == 8 ? long.MaxValue : (1L << (Len * 8 - 1)) - 1;
                if (Len == 1 ? x is < 0 or > 255 : x < -lim - 1 || x > lim)
                    throw new TdsError(8115, $"Arithmetic overflow: {x} does not fit a {Len}-byte integer.");
                w.U8(Len);
                for (int i = 0; i < Len; i++) w.U8((int)(x >> (8 * i)));
                return;
            case 0x68: w.U8(1); w.U8(ToBool(v) ? 1 : 0); return;
            case 0x6D:
                w.U8(Len);
                w.Bytes(Len == 4 ? BitConverter.GetBytes(Convert.ToSingle(v, IC)) : BitConverter.GetBytes(Convert.ToDouble(v, IC)));
                return;
            case 0x6E:
                long m = (long)decimal.Round(Convert.ToDecimal(v, IC) * 10000m);
                w.U8(Len);
                if (Len == 4) w.U32(m); else { w.U32(m >> 32); w.U32(m); }
                return;
            case 0x6F:
                var d = ToDate(v);
                w.U8(Len);
                if (Len == 4) { w.U16((d.Date - Epoch1900).Days); w.U16((int)d.TimeOfDay.TotalMinutes); return; }
                int days = (d.Date - Epoch1900).Days;
                long t300 = (long)Math.Round(d.TimeOfDay.Ticks * 3 / 100000.0);
                if (t300 >= 300L * 86400) { days++; t300 = 0; }
                w.U32(days); w.U32(t300);
                return;
            case 0x6A: case 0x6C:
                var sd = SqlDecimal.ConvertToPrecScale(new SqlDecimal(Convert.ToDecimal(v, IC)), Prec == 0 ? 38 : Prec, Scale);
                w.U8(Len); w.U8(sd.IsPositive ? 1 : 0);
                for (int i = 0; i < (Len - 1) / 4; i++) w.U32((uint)sd.Data[i]);
                return;
            case 0x28: w.U8(3); Date3(w, ToDate(v)); return;
            case 0x29: w.U8(TimeLen); TimeN(w, v is TimeSpan ts ? ts : ToDate(v).TimeOfDay); return;
            case 0x2A: { var dd = ToDate(v); w.U8(TimeLen + 3); TimeN(w, dd.TimeOfDay); Date3(w, dd); return; }
            case 0x2B: { var dd = ToDate(v); w.U8(TimeLen + 5); TimeN(w, dd.TimeOfDay); Date3(w, dd); w.U16(0); return; }
            case 0x24:
                var g = v is Guid gg ? gg : v is byte[] { Length: 16 } gb ? new Guid(gb) : Guid.Parse(ToStr(v));
                w.U8(16); w.Bytes(g.ToByteArray());
                return;
        }
        var data = Data(v);
        if (IsPlp) { w.U64(data.Length); if (data.Length > 0) { w.U32(data.Length); w.Bytes(data); } w.U32(0); }
        else
        {
            if (data.Length > 8000) data = data[..8000];
            w.U16(data.Length); w.Bytes(data);
        }
    }

    byte[] Data(object v) => Unicode ? Encoding.Unicode.GetBytes(ToStr(v))
        : AnsiText ? StandIn.Ansi.GetBytes(ToStr(v))
        : v as byte[] ?? Encoding.UTF8.GetBytes(ToStr(v));

    void Date3(TdsWriter w, DateTime d) { int n = (d.Date - DateTime.MinValue).Days; w.U8(n); w.U8(n >> 8); w.U8(n >> 16); }

    void TimeN(TdsWriter w, TimeSpan t)
    {
        long v = t.Ticks;
        for (int s = Scale; s < 7; s++) v /= 10;
        for (int i = 0; i < TimeLen; i++) w.U8((int)(v >> (8 * i)));
    }

    static bool ToBool(object v) => v switch
    {
        bool b => b,
        string s => s.Trim() == "1" || s.Trim().Equals("true", StringComparison.OrdinalIgnoreCase),
        _ => Convert.ToDecimal(v, IC) != 0,
    };

    static DateTime ToDate(object v) => v switch
    {
        DateTime d => d,
        DateTimeOffset o => o.DateTime,
        DateOnly d => d.ToDateTime(TimeOnly.MinValue),
        MySqlDateTime m => m.GetDateTime(),
        byte[] b => DateTime.Parse(Encoding.UTF8.GetString(b), IC),
        _ => DateTime.Parse(ToStr(v), IC),
    };

    public static string ToStr(object v) => v switch
    {
        null or DBNull => null,
        string s => s,
        byte[] b => Encoding.UTF8.GetString(b),
        bool b => b ? "1" : "0",
        DateTime d => d.ToString(d.Ticks % TimeSpan.TicksPerSecond == 0 ? "yyyy-MM-dd HH:mm:ss" : "yyyy-MM-dd HH:mm:ss.ffffff", IC),
        IFormattable f => f.ToString(null, IC),
        _ => v.ToString(),
    };
}
