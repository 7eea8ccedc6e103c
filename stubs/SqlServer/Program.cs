// Stand-in for SQL Server (none can be had here): listens on 127.0.0.1 for Mono's SqlClient,
// one thread per connection, each with its own SQLite connection to the database file.
//   dotnet SqlServer.dll <database file> <port> [sql files run when the file is new...]
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServer
{
    public static class Program
    {
        static string dbPath;

        public static int Main(string[] args)
        {
            if (args.Length < 2) { Console.Error.WriteLine("usage: SqlServer <database file> <port> [sql files...]"); return 2; }
            dbPath = Path.GetFullPath(args[0]);
            bool fresh = !File.Exists(dbPath);
            using (var s = new Session(dbPath))
            {
                Membership.CreateStore(s.Db);
                if (fresh)
                    foreach (var file in args.Skip(2))
                        foreach (var batch in Regex.Split(File.ReadAllText(file), @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                        {
                            if (batch.Trim() == "") continue;
                            string err = s.Batch(batch, new TdsWriter());
                            if (err != null) Console.Error.WriteLine(file + ": " + err + "\n  in: " + batch.Trim().Split('\n')[0]);
                        }
            }
            var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[1]));
            listener.Start();
            void Stop() { try { listener.Stop(); } catch (Exception) { } }
            using var term = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; Stop(); });
            using var intr = PosixSignalRegistration.Create(PosixSignal.SIGINT, c => { c.Cancel = true; Stop(); });
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + args[1] + " (" + dbPath + ")");
            try
            {
                while (true)
                {
                    var client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { } catch (ObjectDisposedException) { }
            return 0;
        }

        static void Serve(TcpClient client)
        {
            using var _ = client; client.NoDelay = true;
            var tds = new TdsStream(client.GetStream());
            using var s = new Session(dbPath);
            // Requests are read on their own thread so that an attention (cancel) can interrupt
            // the statement that is running.
            var queue = new BlockingCollection<(byte, byte, byte[])>();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var m = tds.ReadMessage(out byte t, out byte st);
                        if (t == 6) SQLitePCL.raw.sqlite3_interrupt(s.Db.Handle);
                        queue.Add((t, st, m));
                    }
                }
                catch (Exception) { queue.CompleteAdding(); }
            }) { IsBackground = true }.Start();
            try
            {
                foreach (var (type, status, msg) in queue.GetConsumingEnumerable())
                {
                    var w = new TdsWriter();
                    if ((status & 0x18) != 0) s.Reset();
                    switch (type)
                    {
                        case 0x12: tds.Send(4, PreLogin()); continue;
                        case 0x10: Login(msg, w); tds.Send(4, w.Ms.ToArray()); tds.PacketSize = Math.Clamp(BitConverter.ToInt32(msg, 8), 512, 32767); continue;
                        case 0x01: { var r = new TdsReader(msg); r.SkipAllHeaders(); s.Batch(Encoding.Unicode.GetString(msg, r.P, msg.Length - r.P), w); break; }
                        case 0x03: s.Rpc(new TdsReader(msg), w); break;
                        case 0x06: w.Done(0xFD, TdsWriter.Attn, 0, 0); break;
                        case 0x0E: Transaction(s, msg, w); break;
                        // Other request types get only error 50000 here. This includes bulk load
                        // data, which SQL Server takes as message type 7.
                        default: w.Error(50000, "unsupported request " + type); w.Done(0xFD, TdsWriter.ErrorBit, 0, 0); break;
                    }
                    tds.Send(4, w.Ms.ToArray());
                }
            }
            catch (Exception e) when (e is EndOfStreamException || e is IOException || e is SocketException) { }
            catch (Exception e) { Console.Error.WriteLine("connection failed: " + e); }
        }

        // VERSION, ENCRYPTION (not supported), INSTOPT, MARS (off).
        static byte[] PreLogin() => new byte[] {
            0x00, 0, 21, 0, 6, 0x01, 0, 27, 0, 1, 0x02, 0, 28, 0, 1, 0x04, 0, 29, 0, 1, 0xFF,
            11, 0, 0x0B, 0xB8, 0, 0, 2, 0, 0 };

        static void Login(byte[] msg, TdsWriter w)
        {
            // The credentials in the login record are never read, so every login is accepted,
            // where SQL Server checks them. A login naming no database is put in "blog" rather
            // than in the login's default database, and any name given is only echoed in the
            // ENVCHANGE while every connection uses the same database file.
            int off = BitConverter.ToUInt16(msg, 68), len = BitConverter.ToUInt16(msg, 70);
            string db = len > 0 ? Encoding.Unicode.GetString(msg, off, len * 2) : "blog";
            w.EnvChange(1, db, "master");
            w.Collations();
            w.EnvChange(2, "us_english", "");
            w.LoginAck();
            w.EnvChange(4, Math.Clamp(BitConverter.ToInt32(msg, 8), 512, 32767).ToString(), "4096");
            w.Done(0xFD, 0, 0, 0);
        }

        // Transaction manager requests: begin, commit, rollback (save points are ignored).
        static void Transaction(Session s, byte[] msg, TdsWriter w)
        {
            var r = new TdsReader(msg); r.SkipAllHeaders();
            int req = r.U16(); var desc = new byte[] { 1, 0, 0, 0, 0, 0, 0, 0 };
            string sql = req == 5 ? "BEGIN" : req == 7 ? "COMMIT" : req == 8 ? "ROLLBACK" : null;
            if (sql == "COMMIT" || sql == "ROLLBACK") { if (!s.InTransaction) sql = null; }
            if (sql != null) { using var c = s.Db.CreateCommand(); c.CommandText = sql; c.ExecuteNonQuery(); }
            if (req == 5) w.EnvChangeBin(8, desc, new byte[0]);
            if (req == 7) w.EnvChangeBin(9, new byte[0], desc);
            if (req == 8) w.EnvChangeBin(10, new byte[0], desc);
            w.Done(0xFD, 0, 0, 0);
        }
    }
}
