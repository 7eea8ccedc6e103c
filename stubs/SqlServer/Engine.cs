// Stand-in for SQL Server (none can be had here): runs T-SQL batches, sp_executesql and stored
// procedures against SQLite for one client connection and writes the replies as TDS tokens.
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServer
{
    public class SqlFailure : Exception { public SqlFailure(string m) : base(m) { } }

    // Variables of a batch or procedure body, with the RETURN value once given.
    public class Scope
    {
        public Dictionary<string, object> Vars = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        public int? Return;
    }

    public class Session : IDisposable
    {
        public SqliteConnection Db;
        TdsWriter w; bool inProc;
        (byte tok, int status, int cmd, long rows)? pending;

        public Session(string path)
        {
            Db = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString());
            Db.Open();
            Exec("PRAGMA busy_timeout=10000; PRAGMA journal_mode=WAL; CREATE TABLE IF NOT EXISTS __procedures (name TEXT PRIMARY KEY COLLATE NOCASE, params TEXT, body TEXT)");
            Db.CreateFunction("newid", () => Guid.NewGuid().ToString().ToUpperInvariant(), false);
        }

        public void Dispose() { Reset(); Db.Dispose(); }

        void Exec(string sql) { using var c = Db.CreateCommand(); c.CommandText = sql; c.ExecuteNonQuery(); }

        public bool InTransaction => SQLitePCL.raw.sqlite3_get_autocommit(Db.Handle) == 0;
        public void Reset() { if (InTransaction) Exec("ROLLBACK"); }

        // ---- requests ----

        // A SQL batch: DONE per statement, the last without the MORE bit. Returns the error, if any.
        public string Batch(string sql, TdsWriter writer)
        {
            w = writer; inProc = false; pending = null;
            // The first failing statement ends the whole batch here, whereas SQL Server goes on to
            // the next statement after most errors, such as a constraint violation.
            string err = Guard(() => RunBatch(sql, new Scope()));
            if (err != null) w.Done(0xFD, TdsWriter.ErrorBit, 0, 0);
            else Flush(false);
            return err;
        }

        // An RPC request: sp_executesql or a procedure by name, then return status, outputs, DONEPROC.
        public void Rpc(TdsReader r, TdsWriter writer)
        {
            w = writer; r.SkipAllHeaders();
            while (!r.End)
            {
                inProc = true; pending = null;
                // A procedure sent by number runs only when the number is 10, sp_executesql; any
                // other number becomes "?" and fails, where SQL Server also accepts the other
                // numbered procedures, such as sp_prepare and sp_execute.
                int nameLen = r.U16(); string name = nameLen == 0xFFFF ? (r.U16() == 10 ? "sp_executesql" : "?") : r.UStr(nameLen);
                r.U16();
                var ps = new List<RpcParam>();
                while (!r.End && r.B[r.P] != 0xFF && r.B[r.P] != 0x80)
                {
                    var p = new RpcParam { Name = r.UStr(r.U8()) }; p.Output = (r.U8() & 1) != 0;
                    (p.Type, p.Value) = r.TypedValue(); ps.Add(p);
                }
                if (!r.End) r.U8();
                var call = new ProcedureCall();
                string err = Guard(() =>
                {
                    if (name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
                    {
                        var scope = new Scope();
                        // The second argument, the parameter declarations, is skipped, so values
                        // keep the types they arrived with instead of being converted to the
                        // declared types as SQL Server does.
                        foreach (var p in ps.Skip(2)) scope.Vars[p.Name] = p.Value;
                        RunBatch((string)ps[0].Value, scope);
                        foreach (var p in ps.Skip(2)) if (p.Output) call.Outputs[p.Name] = scope.Vars[p.Name];
                    }
                    else
                    {
                        for (int i = 0; i < ps.Count; i++) call.Parameters[ps[i].Name == "" ? "@p" + i : ps[i].Name] = ps[i].Value;
                        CallProcedure(name, call);
                    }
                });
                if (err != null) { w.Done(0xFE, TdsWriter.ErrorBit, 0, 0); continue; }
                Flush(true);
                w.ReturnStatus(call.ReturnValue);
                for (int i = 0; i < ps.Count; i++)
                    if (ps[i].Output)
                    {
                        call.Outputs.TryGetValue(ps[i].Name, out var v);
                        var t = ps[i].Type;
                        if (!Conv(t.Type, v, out v)) { t = new TypeInfo(SqlType.NVarCharMax); Conv(t.Type, v, out v); }
                        if (t.Type == SqlType.NVarChar && v is string sv && sv.Length > 4000) t = new TypeInfo(SqlType.NVarCharMax);
                        if (t.Type == SqlType.VarBinary && v is byte[] bv && bv.Length > 8000) t = new TypeInfo(SqlType.VarBinaryMax);
                        w.ReturnValue(i, ps[i].Name, t, v);
                    }
                w.Done(0xFE, r.End ? 0 : TdsWriter.More, 0, 0);
            }
        }

        // Runs f; a failure becomes an ERROR token and its message is returned.
        string Guard(Action f)
        {
            try { f(); return null; }
            catch (Exception e)
            {
                Flush(true);
                string msg = e is SqliteException ? Regex.Replace(e.Message, @"^SQLite Error \d+: '(.*)'\.$", "$1", RegexOptions.Singleline) : e.Message;
                if (!(e is SqliteException || e is SqlFailure)) Console.Error.WriteLine(e);
                // Every SQLite error goes out as number 50000 with SQLite's own message, and only
                // two other numbers are used; SQL Server sends its own number and text for each
                // error.
                w.Error(e is SqliteException ? 50000 : e.Message.StartsWith("Could not find") ? 2812 : e.Message.StartsWith("Must declare") ? 137 : 50000, msg);
                return msg;
            }
        }

        void Done(int status, int cmd, long rows) { Flush(true); pending = (inProc ? (byte)0xFF : (byte)0xFD, status, cmd, rows); }
        void Flush(bool more)
        {
            if (pending is var (tok, st, cmd, rows)) w.Done(tok, st | (more ? TdsWriter.More : 0), cmd, rows);
            else if (!more) w.Done(0xFD, 0, 0, 0);
            pending = null;
        }

        // ---- statements ----

        void RunBatch(string sql, Scope scope)
        {
            var toks = Translator.Lex(sql); var sig = Translator.Sig(toks);
            if (sig.Count > 2 && (sig[0].Is("CREATE") || sig[0].Is("ALTER")) && (sig[1].Is("PROC") || sig[1].Is("PROCEDURE")))
            { CreateProcedure(toks); Done(0, 0, 0); return; }
            RunStatements(Translator.Split(toks), scope);
        }

        void RunStatements(List<List<Tok>> stmts, Scope scope)
        {
            foreach (var st in stmts)
            {
                // Statements are dispatched by their first words. SET options such as NOCOUNT,
                // PRINT and USE are passed over, so row counts are still sent and no message or
                // database change follows, unlike SQL Server. BEGIN TRAN maps to SQLite's BEGIN,
                // which fails inside an open transaction, where SQL Server would nest it.
                var s = Translator.Sig(st); string w0 = s[0].U, w1 = s.Count > 1 ? s[1].U : "";
                if (w0 == "SET" && s.Count > 1 && s[1].Kind == K.Var)
                {
                    int eq = s.FindIndex(t => t.Is("="));
                    scope.Vars[s[1].Text] = Eval(s.Skip(eq + 1).ToList(), scope);
                }
                else if (w0 is "SET" or "PRINT" or "USE") { }
                else if (w0 == "DECLARE") Declare(s, scope);
                else if (w0 is "EXEC" or "EXECUTE") Execute(s, scope);
                else if (w0 == "RETURN") { scope.Return = s.Count > 1 ? Convert.ToInt32(Eval(s.Skip(1).ToList(), scope)) : 0; return; }
                else if (w0 == "DROP" && w1 is "PROC" or "PROCEDURE")
                {
                    using var c = Db.CreateCommand(); c.CommandText = "DELETE FROM __procedures WHERE name = $n";
                    c.Parameters.AddWithValue("$n", Name(s.Skip(2).ToList(), out _)); c.ExecuteNonQuery(); Done(0, 0, 0);
                }
                else if (w0 == "BEGIN" && w1 is "TRAN" or "TRANSACTION" || w0 is "COMMIT" or "ROLLBACK")
                { Exec(w0 == "BEGIN" ? "BEGIN" : w0); Done(0, 0, 0); }
                else if (w0 == "SELECT" && s.Count > 2 && s[1].Kind == K.Var && s[2].Is("=")) SelectAssign(s, scope);
                else Query(st, scope);
            }
        }

        SqliteCommand Command(List<Tok> toks, Scope scope, string prefix = "")
        {
            var used = new HashSet<string>();
            var cmd = Db.CreateCommand();
            cmd.CommandText = prefix + Translator.Translate(toks, used, n => scope.Vars.TryGetValue(n, out var v) ? v : null);
            foreach (var v in used)
            {
                if (!scope.Vars.TryGetValue(v, out var val)) throw new SqlFailure("Must declare the scalar variable \"" + v + "\".");
                cmd.Parameters.AddWithValue(v, ToSqlite(val));
            }
            return cmd;
        }

        void Query(List<Tok> st, Scope scope)
        {
            using var cmd = Command(st, scope);
            using var rd = cmd.ExecuteReader();
            if (rd.FieldCount > 0) { Done(TdsWriter.Count, 0xC1, SendResult(rd)); return; }
            rd.Close();
            string w0 = Translator.Sig(st)[0].U;
            int code = w0 == "INSERT" ? 0xC3 : w0 == "DELETE" ? 0xC4 : w0 == "UPDATE" ? 0xC5 : 0;
            if (code != 0) Done(TdsWriter.Count, code, Math.Max(0, rd.RecordsAffected)); else Done(0, 0, 0);
        }

        object Eval(List<Tok> expr, Scope scope)
        {
            using var cmd = Command(expr, scope, "SELECT ");
            var v = cmd.ExecuteScalar();
            return v is DBNull ? null : v;
        }

        void Declare(List<Tok> s, Scope scope)
        {
            foreach (var part in SplitCommas(s.Skip(1).ToList()))
            {
                int eq = part.FindIndex(t => t.Is("="));
                scope.Vars[part[0].Text] = eq < 0 ? null : Eval(part.Skip(eq + 1).ToList(), scope);
            }
        }

        // SELECT @a = x, @b = y FROM ...: the last row's values go to the variables.
        void SelectAssign(List<Tok> s, Scope scope)
        {
            var names = new List<string>(); var q = new List<Tok> { s[0] }; int d = 0; bool item = true;
            for (int i = 1; i < s.Count; i++)
            {
                if (d == 0 && (s[i].Is("FROM") || s[i].Is("WHERE") || s[i].Is("ORDER") || s[i].Is("GROUP"))) { q.AddRange(s.Skip(i)); break; }
                if (item && s[i].Kind == K.Var && i + 1 < s.Count && s[i + 1].Is("=")) { names.Add(s[i].Text); i++; item = false; continue; }
                if (s[i].Is("(")) d++; if (s[i].Is(")")) d--;
                if (s[i].Is(",") && d == 0) item = true;
                q.Add(s[i]);
            }
            using var cmd = Command(q, scope);
            using var rd = cmd.ExecuteReader();
            while (rd.Read()) for (int i = 0; i < names.Count; i++) scope.Vars[names[i]] = rd.IsDBNull(i) ? null : rd.GetValue(i);
            Done(0, 0, 0);
        }

        static List<List<Tok>> SplitCommas(List<Tok> s)
        {
            var r = new List<List<Tok>> { new List<Tok>() }; int d = 0;
            foreach (var t in s)
            {
                if (t.Is("(")) d++; if (t.Is(")")) d--;
                if (t.Is(",") && d == 0) { r.Add(new List<Tok>()); continue; }
                r[^1].Add(t);
            }
            return r.Where(x => x.Count > 0).ToList();
        }

        static string Name(List<Tok> s, out int used)
        {
            used = 1; string n = s[0].Kind == K.Quoted ? s[0].Text[1..^1] : s[0].Text;
            // Only the last part of a dotted name is kept, so database and schema parts are
            // dropped rather than resolved as in SQL Server.
            while (used + 1 < s.Count && s[used].Is(".")) { n = s[used + 1].Kind == K.Quoted ? s[used + 1].Text[1..^1] : s[used + 1].Text; used += 2; }
            return n;
        }

        // ---- procedures ----

        void CreateProcedure(List<Tok> toks)
        {
            var sig = Translator.Sig(toks); string name = Name(sig.Skip(2).ToList(), out int n);
            int asIdx = -1, d = 0;
            for (int i = 2 + n; i < sig.Count; i++)
            {
                if (sig[i].Is("(")) d++; if (sig[i].Is(")")) d--;
                if (d == 0 && sig[i].Is("AS")) { asIdx = i; break; }
            }
            if (asIdx < 0) throw new SqlFailure("Incorrect syntax near '" + name + "'.");
            var head = sig.Skip(2 + n).Take(asIdx - 2 - n).ToList();
            if (head.Count > 1 && head[0].Is("(") && head[^1].Is(")")) head = head.Skip(1).SkipLast(1).ToList();
            var bodyToks = toks.Skip(toks.IndexOf(sig[asIdx]) + 1).ToList();
            var bs = Translator.Sig(bodyToks);
            if (bs.Count > 1 && bs[0].Is("BEGIN") && bs[^1].Is("END"))
                bodyToks = bodyToks.Skip(bodyToks.IndexOf(bs[0]) + 1).Take(bodyToks.IndexOf(bs[^1]) - bodyToks.IndexOf(bs[0]) - 1).ToList();
            using var c = Db.CreateCommand();
            // CREATE on an existing name replaces the procedure, and ALTER on a missing one
            // creates it; SQL Server rejects both with an error.
            c.CommandText = "INSERT OR REPLACE INTO __procedures (name, params, body) VALUES ($n, $p, $b)";
            c.Parameters.AddWithValue("$n", name); c.Parameters.AddWithValue("$p", string.Join(" ", head.Select(t => t.Text)));
            c.Parameters.AddWithValue("$b", string.Concat(bodyToks.Select(t => t.Text)));
            c.ExecuteNonQuery();
        }

        (List<(string name, List<Tok> def, bool output)> ps, string body)? FindProcedure(string name)
        {
            using var c = Db.CreateCommand(); c.CommandText = "SELECT params, body FROM __procedures WHERE name = $n";
            c.Parameters.AddWithValue("$n", name);
            using var rd = c.ExecuteReader();
            if (!rd.Read()) return null;
            var ps = new List<(string, List<Tok>, bool)>();
            foreach (var p in SplitCommas(Translator.Sig(Translator.Lex(rd.GetString(0)))))
            {
                int eq = p.FindIndex(t => t.Is("="));
                var def = eq < 0 ? null : p.Skip(eq + 1).TakeWhile(t => !t.Is("OUTPUT") && !t.Is("OUT") && !t.Is("READONLY")).ToList();
                ps.Add((p[0].Text, def, p.Any(t => t.Is("OUTPUT") || t.Is("OUT"))));
            }
            return (ps, rd.GetString(1));
        }

        // A procedure created here (its body runs with the parameters as variables) or a membership one.
        void CallProcedure(string name, ProcedureCall call)
        {
            name = name.Replace("[", "").Replace("]", "");
            if (name.StartsWith("dbo.", StringComparison.OrdinalIgnoreCase)) name = name.Substring(4);
            var proc = FindProcedure(name);
            if (proc is var (ps, body))
            {
                var scope = new Scope();
                // A parameter with neither a passed value nor a default becomes null, and passed
                // names the procedure does not declare are dropped; SQL Server rejects either call
                // with an error.
                foreach (var p in ps)
                    scope.Vars[p.name] = call.Parameters.TryGetValue(p.name, out var v) ? v : p.def == null ? null : Eval(p.def, scope);
                bool was = inProc; inProc = true;
                RunStatements(Translator.Split(Translator.Lex(body)), scope);
                inProc = was;
                foreach (var p in ps) if (p.output) call.Outputs[p.name] = scope.Vars[p.name];
                call.ReturnValue = scope.Return ?? 0;
                return;
            }
            if (!Membership.TryRun(Db, name, call)) throw new SqlFailure("Could not find stored procedure '" + name + "'.");
            foreach (var table in call.Results)
            {
                var cols = table.Columns.Cast<DataColumn>().ToList();
                var rows = table.Rows.Cast<DataRow>().Select(r => r.ItemArray.Select(x => x is DBNull ? null : x).ToArray()).ToList();
                var meta = new List<(string, TypeInfo)>();
                for (int i = 0; i < cols.Count; i++) meta.Add((cols[i].ColumnName, ColumnType(TypeName(cols[i].DataType), rows, i)));
                Send(meta, rows);
            }
        }

        static string TypeName(Type t) =>
            t == typeof(int) ? "INT" : t == typeof(long) ? "BIGINT" : t == typeof(short) ? "SMALLINT" : t == typeof(byte) ? "TINYINT" :
            t == typeof(bool) ? "BIT" : t == typeof(DateTime) ? "DATETIME" : t == typeof(Guid) ? "UNIQUEIDENTIFIER" :
            t == typeof(byte[]) ? "VARBINARY" : t == typeof(double) || t == typeof(float) ? "FLOAT" : t == typeof(decimal) ? "DECIMAL" : "NVARCHAR";

        // EXEC name args: positional values in the declared order, or @param = value; OUTPUT
        // arguments that are variables get the values back.
        void Execute(List<Tok> s, Scope scope)
        {
            int i = 1; string retVar = null;
            if (s.Count > 3 && s[1].Kind == K.Var && s[2].Is("=")) { retVar = s[1].Text; i = 3; }
            string name = Name(s.Skip(i).ToList(), out int n);
            var declared = FindProcedure(name)?.ps;
            var call = new ProcedureCall(); var back = new List<(string param, string var)>();
            var args = SplitCommas(s.Skip(i + n).ToList());
            for (int a = 0; a < args.Count; a++)
            {
                var arg = args[a]; bool output = arg[^1].Is("OUTPUT") || arg[^1].Is("OUT");
                if (output) arg = arg.SkipLast(1).ToList();
                string param = declared != null && a < declared.Count ? declared[a].name : arg[0].Kind == K.Var ? arg[0].Text : "@p" + a;
                if (arg.Count > 2 && arg[0].Kind == K.Var && arg[1].Is("=")) { param = arg[0].Text; arg = arg.Skip(2).ToList(); }
                if (arg.Count == 1 && arg[0].Is("DEFAULT")) continue;
                call.Parameters[param] = arg.Count == 1 && arg[0].Kind == K.Var && !arg[0].Text.StartsWith("@@")
                    ? (scope.Vars.TryGetValue(arg[0].Text, out var v) ? v : throw new SqlFailure("Must declare the scalar variable \"" + arg[0].Text + "\"."))
                    : Eval(arg, scope);
                if (output && arg.Count == 1 && arg[0].Kind == K.Var) back.Add((param, arg[0].Text));
            }
            CallProcedure(name, call);
            foreach (var (param, v) in back) if (call.Outputs.TryGetValue(param, out var o)) scope.Vars[v] = o is DBNull ? null : o;
            if (retVar != null) scope.Vars[retVar] = call.ReturnValue;
        }

        // ---- results ----

        long SendResult(SqliteDataReader rd)
        {
            var rows = new List<object[]>(); var decl = new string[rd.FieldCount];
            while (rd.Read())
            {
                var row = new object[rd.FieldCount];
                for (int i = 0; i < row.Length; i++)
                {
                    row[i] = rd.IsDBNull(i) ? null : rd.GetValue(i);
                    if (decl[i] == null && row[i] != null) decl[i] = rd.GetDataTypeName(i);
                }
                rows.Add(row);
            }
            var meta = new List<(string, TypeInfo)>();
            for (int i = 0; i < rd.FieldCount; i++)
            {
                if (decl[i] == null) try { decl[i] = rd.GetDataTypeName(i); } catch (Exception) { }
                string name = rd.GetName(i);   // an expression without an alias has no name, as in SQL Server
                // Any name outside this pattern, such as an alias containing a hyphen, is sent
                // empty, whereas SQL Server keeps every alias as written.
                meta.Add((Regex.IsMatch(name, @"^[\p{L}_][\p{L}\d_ #$]*$") ? name : "", ColumnType(decl[i], rows, i)));
            }
            Send(meta, rows);
            return rows.Count;
        }

        void Send(List<(string name, TypeInfo type)> meta, List<object[]> rows)
        {
            Flush(true);
            w.ColMetadata(meta);
            foreach (var r in rows) w.Row(meta, r);
        }

        // A column's SQL Server type from its declared type, or from its values; the values are
        // converted in place to what the type is written from.
        static TypeInfo ColumnType(string decl, List<object[]> rows, int i)
        {
            SqlType t = (decl ?? "").ToUpperInvariant() switch
            {
                "INT" => SqlType.Int, "SMALLINT" => SqlType.SmallInt, "TINYINT" => SqlType.TinyInt, "BIGINT" => SqlType.BigInt, "BIT" => SqlType.Bit,
                "NVARCHAR" or "VARCHAR" or "NCHAR" or "CHAR" or "SYSNAME" => SqlType.NVarChar, "NTEXT" or "XML" => SqlType.NText,
                "DATETIME" or "SMALLDATETIME" or "DATE" or "DATETIME2" or "DATETIMEOFFSET" => SqlType.DateTime,
                "UNIQUEIDENTIFIER" => SqlType.Guid, "FLOAT" or "REAL" or "DOUBLE" => SqlType.Float,
                "DECIMAL" or "NUMERIC" or "MONEY" or "SMALLMONEY" => SqlType.Decimal,
                "VARBINARY" or "BINARY" => SqlType.VarBinary, "IMAGE" => SqlType.Image, _ => SqlType.Null
            };
            var conv = new object[rows.Count];
            if (t != SqlType.Null && !rows.Select((r, k) => Conv(t, r[i], out conv[k])).All(ok => ok)) t = SqlType.Null;
            if (t == SqlType.Null)
            {
                var vals = rows.Select(r => r[i]).Where(v => v != null).ToList();
                // A column with no usable declared type and no non-null value goes out as INT,
                // whatever type SQL Server would give the expression.
                t = vals.Count == 0 ? SqlType.Int
                    : vals.All(v => v is string s && DateLike.IsMatch(s)) ? SqlType.DateTime
                    : vals.Any(v => v is string) ? SqlType.NVarChar
                    : vals.All(v => v is byte[]) ? SqlType.VarBinary
                    : vals.Any(v => v is double || v is float || v is decimal) ? SqlType.Float
                    : vals.All(v => v is long l && l >= int.MinValue && l <= int.MaxValue || v is int || v is short || v is byte) ? SqlType.Int
                    : vals.All(v => v is long || v is int) ? SqlType.BigInt : SqlType.NVarChar;
                for (int k = 0; k < rows.Count; k++) Conv(t, rows[k][i], out conv[k]);
            }
            for (int k = 0; k < rows.Count; k++) rows[k][i] = conv[k];
            if (t == SqlType.NVarChar && conv.Any(v => v is string s && s.Length > 4000) || t == SqlType.NText) t = SqlType.NText;
            if (t == SqlType.VarBinary && conv.Any(v => v is byte[] b && b.Length > 8000)) t = SqlType.Image;
            byte scale = 0;
            // The scale comes from the values, not a declaration: 1.5 and 2.125 give 3, a MONEY
            // column gets at least 4, and no column gets more than 10; SQL Server sends the
            // declared scale.
            if (t == SqlType.Decimal)
                scale = (byte)Math.Min(10, Math.Max((decl ?? "").ToUpperInvariant().Contains("MONEY") ? 4 : 0, conv.Where(v => v != null).Select(v => (decimal.GetBits((decimal)v)[3] >> 16) & 0xFF).DefaultIfEmpty(0).Max()));
            return new TypeInfo(t, scale);
        }

        static readonly Regex DateLike = new Regex(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d(\.\d+)?$");

        // Converts a stored value to what a SQL Server type is written from; false if it can't.
        public static bool Conv(SqlType t, object v, out object r)
        {
            r = null;
            if (v == null || v is DBNull) return true;
            var inv = CultureInfo.InvariantCulture;
            try
            {
                switch (t)
                {
                    case SqlType.TinyInt: case SqlType.SmallInt: case SqlType.Int: case SqlType.BigInt:
                        if (v is string || v is byte[] || v is double d0 && d0 != Math.Floor(d0)) return false;
                        long l = Convert.ToInt64(v, inv);
                        r = t == SqlType.BigInt ? l : t == SqlType.Int ? checked((int)l) : t == SqlType.SmallInt ? checked((short)l) : (object)checked((byte)l);
                        return true;
                    case SqlType.Bit:
                        if (v is string sb) { if (bool.TryParse(sb, out var b)) { r = b; return true; } if (sb == "0" || sb == "1") { r = sb == "1"; return true; } return false; }
                        r = Convert.ToDouble(v, inv) != 0; return true;
                    case SqlType.Float: case SqlType.Real: if (v is byte[]) return false; r = Convert.ToDouble(v, inv); return true;
                    case SqlType.Decimal: case SqlType.Money: if (v is byte[]) return false; r = Convert.ToDecimal(v, inv); return true;
                    case SqlType.DateTime: case SqlType.Date: case SqlType.DateTime2:
                        if (v is DateTime) { r = v; return true; }
                        if (v is string sd && DateTime.TryParse(sd, inv, DateTimeStyles.None, out var dt)) { r = dt; return true; }
                        return false;
                    case SqlType.Guid:
                        if (v is Guid) { r = v; return true; }
                        if (v is byte[] gb && gb.Length == 16) { r = new Guid(gb); return true; }
                        if (v is string sg && Guid.TryParse(sg, out var g)) { r = g; return true; }
                        return false;
                    case SqlType.VarBinary: case SqlType.VarBinaryMax: case SqlType.Image:
                        if (v is byte[]) { r = v; return true; }
                        return false;
                    default:
                        r = v is byte[] bs ? Convert.ToHexString(bs) : v is double dd ? dd.ToString("R", inv) : v is DateTime dv ? Stamp(dv) : v is bool bv ? (bv ? "1" : "0") : Convert.ToString(v, inv);
                        return true;
                }
            }
            catch (Exception e) when (e is OverflowException || e is FormatException || e is InvalidCastException) { return false; }
        }

        static string Stamp(DateTime d) => d.ToString(d.Millisecond == 0 ? "yyyy-MM-dd HH:mm:ss" : "yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);

        /// <summary>
        /// Decimals and floats are stored as doubles, so a decimal loses digits beyond double
        /// precision, where SQL Server keeps decimals exact.
        /// </summary>
        static object ToSqlite(object v) => v switch
        {
            null => DBNull.Value, bool b => b ? 1L : 0L, DateTime d => Stamp(d), Guid g => g.ToString().ToUpperInvariant(),
            decimal m => (double)m, float f => (double)f, byte or short or int => Convert.ToInt64(v), _ => v
        };
    }
}
