// Stand-in for SQL Server (none can be had here): the TDS 7.4 wire format as Mono's
// System.Data.SqlClient speaks it: packets, tokens and the SQL Server types of values.
using System.Net.Sockets;
using System.Text;

namespace SqlServer
{
    // The SQL Server types sent and received here; Long* are the text/ntext/image/(max) forms.
    public enum SqlType { Null, TinyInt, SmallInt, Int, BigInt, Bit, Float, Real, Decimal, Money, DateTime, Date, DateTime2, Guid, NVarChar, NVarCharMax, NText, VarBinary, VarBinaryMax, Image }

    public class TypeInfo
    {
        public SqlType Type; public byte Scale;
        public TypeInfo(SqlType t, byte scale = 0) { Type = t; Scale = scale; }
    }

    // A parameter of an RPC request: its name, whether it is OUTPUT, its type and .NET value.
    public class RpcParam
    {
        public string Name; public bool Output; public TypeInfo Type; public object Value;
    }

    public class TdsStream
    {
        readonly NetworkStream net;
        public int PacketSize = 4096;
        public TdsStream(NetworkStream s) { net = s; }

        void ReadFull(byte[] buf, int n)
        {
            for (int got = 0; got < n;)
            {
                int r = net.Read(buf, got, n - got);
                if (r <= 0) throw new EndOfStreamException();
                got += r;
            }
        }

        // One message, glued from its packets; status carries the first packet's status bits.
        public byte[] ReadMessage(out byte type, out byte status)
        {
            var ms = new MemoryStream(); var head = new byte[8]; type = 0; status = 0; bool first = true;
            while (true)
            {
                ReadFull(head, 8);
                int len = head[2] << 8 | head[3];
                var body = new byte[len - 8]; ReadFull(body, body.Length); ms.Write(body);
                if (first) { type = head[0]; status = head[1]; first = false; }
                if ((head[1] & 1) != 0) return ms.ToArray();
            }
        }

        public void Send(byte type, byte[] data)
        {
            int max = PacketSize - 8, off = 0; byte id = 1;
            do
            {
                int n = Math.Min(max, data.Length - off);
                var p = new byte[n + 8];
                p[0] = type; p[1] = (byte)(off + n >= data.Length ? 1 : 0);
                p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8); p[6] = id++;
                Array.Copy(data, off, p, 8, n); net.Write(p, 0, p.Length); off += n;
            } while (off < data.Length);
        }
    }

    // Reads the payload of a request.
    public class TdsReader
    {
        public byte[] B; public int P;
        public TdsReader(byte[] b, int p = 0) { B = b; P = p; }
        public bool End => P >= B.Length;
        public byte U8() => B[P++];
        public ushort U16() { P += 2; return BitConverter.ToUInt16(B, P - 2); }
        public int I32() { P += 4; return BitConverter.ToInt32(B, P - 4); }
        public uint U32() { P += 4; return BitConverter.ToUInt32(B, P - 4); }
        public ulong U64() { P += 8; return BitConverter.ToUInt64(B, P - 8); }
        public byte[] Bytes(int n) { var r = new byte[n]; Array.Copy(B, P, r, 0, n); P += n; return r; }
        public string UStr(int chars) { var s = Encoding.Unicode.GetString(B, P, chars * 2); P += chars * 2; return s; }
        public void SkipAllHeaders() { if (B.Length >= 4 && BitConverter.ToInt32(B, P) >= 4 && BitConverter.ToInt32(B, P) <= B.Length) P += BitConverter.ToInt32(B, P); }

        // TYPE_INFO then the value of one RPC parameter.
        public (TypeInfo, object) TypedValue()
        {
            byte t = U8();
            switch (t)
            {
                case 0x26: case 0x30: case 0x34: case 0x38: case 0x7F: // INTN and fixed ints
                {
                    int size = t == 0x26 ? U8() : t == 0x30 ? 1 : t == 0x34 ? 2 : t == 0x38 ? 4 : 8;
                    var ti = new TypeInfo(size == 1 ? SqlType.TinyInt : size == 2 ? SqlType.SmallInt : size == 4 ? SqlType.Int : SqlType.BigInt);
                    int len = t == 0x26 ? U8() : size;
                    object v = len == 0 ? null : len == 1 ? (object)U8() : len == 2 ? (short)U16() : len == 4 ? I32() : (long)U64();
                    return (ti, v);
                }
                case 0x68: case 0x32: { if (t == 0x68) U8(); int len = t == 0x68 ? U8() : 1; return (new TypeInfo(SqlType.Bit), len == 0 ? null : (object)(U8() != 0)); }
                case 0x6D: case 0x3E: case 0x3B:
                {
                    int size = t == 0x6D ? U8() : t == 0x3E ? 8 : 4; int len = t == 0x6D ? U8() : size;
                    object v = len == 0 ? null : len == 8 ? BitConverter.ToDouble(Bytes(8)) : (object)BitConverter.ToSingle(Bytes(4));
                    return (new TypeInfo(size == 8 ? SqlType.Float : SqlType.Real), v);
                }
                case 0x6A: case 0x6C: // DECIMALN, NUMERICN
                {
                    U8(); U8(); byte scale = U8(); int len = U8();
                    if (len == 0) return (new TypeInfo(SqlType.Decimal, scale), null);
                    bool pos = U8() == 1; var mag = Bytes(len - 1); Array.Resize(ref mag, 16);
                    var d = new decimal(BitConverter.ToInt32(mag, 0), BitConverter.ToInt32(mag, 4), BitConverter.ToInt32(mag, 8), !pos, scale);
                    return (new TypeInfo(SqlType.Decimal, scale), d);
                }
                case 0x6E: case 0x3C: case 0x7A:
                {
                    int size = t == 0x6E ? U8() : t == 0x3C ? 8 : 4; int len = t == 0x6E ? U8() : size;
                    decimal? v = null;
                    if (len == 8) { long hi = I32(); uint lo = U32(); v = ((hi << 32) | lo) / 10000m; }
                    else if (len == 4) v = I32() / 10000m;
                    return (new TypeInfo(SqlType.Money, 4), v);
                }
                case 0x6F: case 0x3D: case 0x3A: // DATETIMN, DATETIME, SMALLDATETIME
                {
                    if (t == 0x6F) U8(); int len = t == 0x6F ? U8() : t == 0x3D ? 8 : 4;
                    if (len == 0) return (new TypeInfo(SqlType.DateTime), null);
                    if (len == 4) { int days = U16(), mins = U16(); return (new TypeInfo(SqlType.DateTime), new DateTime(1900, 1, 1).AddDays(days).AddMinutes(mins)); }
                    int d = I32(); uint ticks = U32();
                    return (new TypeInfo(SqlType.DateTime), new DateTime(1900, 1, 1).AddDays(d).AddMilliseconds(Math.Round(ticks * 10 / 3.0)));
                }
                case 0x28: { int len = U8(); return (new TypeInfo(SqlType.Date), len == 0 ? null : (object)DateTime.MinValue.AddDays(Date3())); }
                case 0x2A: case 0x29: case 0x2B: // DATETIME2, TIME, DATETIMEOFFSET
                {
                    byte scale = U8(); int len = U8();
                    if (len == 0) return (new TypeInfo(t == 0x29 ? SqlType.NVarChar : SqlType.DateTime2), null);
                    int tlen = scale <= 2 ? 3 : scale <= 4 ? 4 : 5; var tb = Bytes(tlen); Array.Resize(ref tb, 8);
                    long ticks = BitConverter.ToInt64(tb); for (int i = scale; i < 7; i++) ticks *= 10;
                    // TIME comes back as a string typed nvarchar, and DATETIMEOFFSET comes back as
                    // a DateTime with its offset added in and then dropped. SQL Server keeps both
                    // as their own types.
                    if (t == 0x29) return (new TypeInfo(SqlType.NVarChar), new TimeSpan(ticks).ToString());
                    var dt = DateTime.MinValue.AddDays(Date3()).AddTicks(ticks);
                    if (t == 0x2B) { short off = (short)U16(); dt = dt.AddMinutes(off); }
                    return (new TypeInfo(SqlType.DateTime2), dt);
                }
                case 0x24: { U8(); int len = U8(); return (new TypeInfo(SqlType.Guid), len == 0 ? null : (object)new Guid(Bytes(16))); }
                case 0xE7: case 0xEF: case 0xA7: case 0xAF: // NVARCHAR, NCHAR, VARCHAR, CHAR
                {
                    int max = U16(); Bytes(5); bool uni = t == 0xE7 || t == 0xEF;
                    byte[] data = max == 0xFFFF ? Plp() : ShortLen();
                    string s = data == null ? null : uni ? Encoding.Unicode.GetString(data) : Encoding.Latin1.GetString(data);
                    return (new TypeInfo(max == 0xFFFF ? SqlType.NVarCharMax : SqlType.NVarChar), s);
                }
                case 0x63: case 0x23: // NTEXT, TEXT
                {
                    I32(); Bytes(5); int len = I32();
                    string s = len == -1 ? null : t == 0x63 ? Encoding.Unicode.GetString(Bytes(len)) : Encoding.Latin1.GetString(Bytes(len));
                    return (new TypeInfo(SqlType.NText), s);
                }
                case 0xA5: case 0xAD: // VARBINARY, BINARY
                {
                    int max = U16(); var data = max == 0xFFFF ? Plp() : ShortLen();
                    return (new TypeInfo(max == 0xFFFF ? SqlType.VarBinaryMax : SqlType.VarBinary), data);
                }
                case 0x22: { I32(); int len = I32(); return (new TypeInfo(SqlType.Image), len == -1 ? null : Bytes(len)); }
                case 0x1F: return (new TypeInfo(SqlType.Null), null);
                default: throw new NotSupportedException("parameter type 0x" + t.ToString("X2"));
            }
        }

        int Date3() { var b = Bytes(3); return b[0] | b[1] << 8 | b[2] << 16; }
        byte[] ShortLen() { int len = U16(); return len == 0xFFFF ? null : Bytes(len); }
        byte[] Plp()
        {
            ulong total = U64(); if (total == ulong.MaxValue) return null;
            var ms = new MemoryStream();
            for (uint n; (n = U32()) != 0;) ms.Write(Bytes((int)n));
            return ms.ToArray();
        }
    }

    // Builds the tokens of one reply.
    public class TdsWriter
    {
        public MemoryStream Ms = new MemoryStream();
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // SQL_Latin1_General_CP1_CI_AS
        public void U8(int v) => Ms.WriteByte((byte)v);
        public void U16(int v) { U8(v); U8(v >> 8); }
        public void I32(int v) => Ms.Write(BitConverter.GetBytes(v));
        public void I64(long v) => Ms.Write(BitConverter.GetBytes(v));
        public void Raw(byte[] b) => Ms.Write(b);
        public void BStr(string s) { U8(s.Length); Raw(Encoding.Unicode.GetBytes(s)); }
        public void UsStr(string s) { U16(s.Length); Raw(Encoding.Unicode.GetBytes(s)); }

        public void EnvChange(byte type, string nv, string ov)
        {
            var b = Encoding.Unicode.GetBytes(nv); var o = Encoding.Unicode.GetBytes(ov);
            U8(0xE3); U16(3 + b.Length + o.Length); U8(type); BStr(nv); BStr(ov);
        }
        public void EnvChangeBin(byte type, byte[] nv, byte[] ov)
        {
            U8(0xE3); U16(3 + nv.Length + ov.Length); U8(type); U8(nv.Length); Raw(nv); U8(ov.Length); Raw(ov);
        }
        public void LoginAck()
        {
            // The login acknowledgment carries a fixed program name and version rather than those
            // of a running server.
            string prog = "Microsoft SQL Server";
            U8(0xAD); U16(1 + 4 + 1 + prog.Length * 2 + 4); U8(1);
            Raw(new byte[] { 0x74, 0x00, 0x00, 0x04 }); BStr(prog); Raw(new byte[] { 11, 0, 0x0B, 0xB8 });
        }
        public void Collations() => EnvChangeBin(7, Collation, new byte[0]);

        public void Error(int number, string msg, byte cls = 16)
        {
            // The server name is fixed and the line number is always 1. SQL Server reports its own
            // name, the procedure and the line of the failing statement.
            string server = "blog", proc = "";
            U8(0xAA); U16(4 + 1 + 1 + 2 + msg.Length * 2 + 1 + server.Length * 2 + 1 + proc.Length * 2 + 4);
            I32(number); U8(1); U8(cls); UsStr(msg); BStr(server); BStr(proc); I32(1);
        }

        public const int More = 1, ErrorBit = 2, Count = 0x10, Attn = 0x20;
        public void Done(byte token, int status, int curCmd, long rows) { U8(token); U16(status); U16(curCmd); I64(rows); }
        public void ReturnStatus(int v) { U8(0x79); I32(v); }

        public void ReturnValue(int ordinal, string name, TypeInfo t, object v)
        {
            U8(0xAC); U16(ordinal); BStr(name); U8(1); I32(0); U16(1); TypeInfoOut(t, true); Value(t, v, true);
        }

        public void ColMetadata(IList<(string name, TypeInfo type)> cols)
        {
            U8(0x81); U16(cols.Count);
            foreach (var c in cols)
            {
                I32(0); U16(1); TypeInfoOut(c.type, false);
                // Text and image columns name their table as "t" rather than the table they come
                // from.
                if (c.type.Type == SqlType.NText || c.type.Type == SqlType.Image) { U8(1); UsStr("t"); }
                BStr(c.name);
            }
        }

        public void Row(IList<(string name, TypeInfo type)> cols, object[] vals)
        {
            U8(0xD1);
            for (int i = 0; i < cols.Count; i++) Value(cols[i].type, vals[i], false);
        }

        // The wire form of a type; for output parameters long types go as (max) since text can't.
        void TypeInfoOut(TypeInfo t, bool param)
        {
            switch (t.Type)
            {
                case SqlType.TinyInt: U8(0x26); U8(1); break;
                case SqlType.SmallInt: U8(0x26); U8(2); break;
                case SqlType.Int: U8(0x26); U8(4); break;
                case SqlType.BigInt: U8(0x26); U8(8); break;
                case SqlType.Bit: U8(0x68); U8(1); break;
                // Real values go out as 8-byte floats, so the client reads a double where SQL
                // Server sends a 4-byte real.
                case SqlType.Float: case SqlType.Real: U8(0x6D); U8(8); break;
                // Money goes out as decimal(38, scale), and every decimal goes out with precision
                // 38. SQL Server sends money as its own type and decimals with their declared
                // precision.
                case SqlType.Decimal: case SqlType.Money: U8(0x6A); U8(17); U8(38); U8(t.Scale); break;
                // Date and datetime2 go out as the 8-byte datetime, so the client gets a datetime
                // rounded to 1/300-second steps. SQL Server sends them as date and datetime2 with
                // their own precision.
                case SqlType.DateTime: case SqlType.Date: case SqlType.DateTime2: U8(0x6F); U8(8); break;
                case SqlType.Guid: U8(0x24); U8(16); break;
                // Every nvarchar column or parameter is described as 8000 bytes long, whatever
                // length it was declared with, unlike SQL Server, which sends the declared length.
                case SqlType.NVarChar: case SqlType.Null: U8(0xE7); U16(8000); Raw(Collation); break;
                case SqlType.NVarCharMax: U8(0xE7); U16(0xFFFF); Raw(Collation); break;
                case SqlType.NText: if (param) goto case SqlType.NVarCharMax; U8(0x63); I32(0x7FFFFFFE); Raw(Collation); break;
                case SqlType.VarBinary: U8(0xA5); U16(8000); break;
                case SqlType.VarBinaryMax: U8(0xA5); U16(0xFFFF); break;
                case SqlType.Image: if (param) goto case SqlType.VarBinaryMax; U8(0x22); I32(0x7FFFFFFF); break;
            }
        }

        static readonly byte[] TextPtr = new byte[24];
        void Value(TypeInfo t, object v, bool param)
        {
            if (v == null || v is DBNull)
            {
                switch (t.Type)
                {
                    case SqlType.NVarChar: case SqlType.VarBinary: case SqlType.Null: U16(0xFFFF); break;
                    case SqlType.NVarCharMax: case SqlType.VarBinaryMax: I64(-1); break;
                    case SqlType.NText: case SqlType.Image: if (param) I64(-1); else U8(0); break;
                    default: U8(0); break;
                }
                return;
            }
            switch (t.Type)
            {
                case SqlType.TinyInt: U8(1); U8(Convert.ToByte(v)); break;
                case SqlType.SmallInt: U8(2); U16(Convert.ToInt16(v)); break;
                case SqlType.Int: U8(4); I32(Convert.ToInt32(v)); break;
                case SqlType.BigInt: U8(8); I64(Convert.ToInt64(v)); break;
                case SqlType.Bit: U8(1); U8(Convert.ToBoolean(v) ? 1 : 0); break;
                case SqlType.Float: case SqlType.Real: U8(8); Raw(BitConverter.GetBytes(Convert.ToDouble(v))); break;
                case SqlType.Decimal: case SqlType.Money:
                {
                    decimal d = Math.Round(Convert.ToDecimal(v), t.Scale);
                    var m = System.Numerics.BigInteger.Abs(new System.Numerics.BigInteger(d * (decimal)Math.Pow(10, t.Scale))).ToByteArray();
                    Array.Resize(ref m, 16); U8(17); U8(d < 0 ? 0 : 1); Raw(m); break;
                }
                case SqlType.DateTime: case SqlType.Date: case SqlType.DateTime2:
                {
                    var dt = (DateTime)v; var span = dt - new DateTime(1900, 1, 1);
                    int days = (int)Math.Floor(span.TotalDays);
                    U8(8); I32(days); I32((int)Math.Round((span - TimeSpan.FromDays(days)).TotalMilliseconds * 0.3)); break;
                }
                case SqlType.Guid: U8(16); Raw(((Guid)v).ToByteArray()); break;
                case SqlType.NVarChar: case SqlType.Null: { var b = Encoding.Unicode.GetBytes(v.ToString()); U16(b.Length); Raw(b); break; }
                case SqlType.VarBinary: { var b = (byte[])v; U16(b.Length); Raw(b); break; }
                case SqlType.NVarCharMax: Plp(Encoding.Unicode.GetBytes(v.ToString())); break;
                case SqlType.VarBinaryMax: Plp((byte[])v); break;
                case SqlType.NText: case SqlType.Image:
                {
                    var b = v as byte[] ?? Encoding.Unicode.GetBytes(v.ToString());
                    if (param) { Plp(b); break; }
                    U8(16); Raw(TextPtr); I32(b.Length); Raw(b); break;
                }
            }
        }

        void Plp(byte[] b) { I64(b.Length); if (b.Length > 0) { I32(b.Length); Raw(b); } I32(0); }
    }
}
