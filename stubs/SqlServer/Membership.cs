// Part of the SQL Server stand-in (no SQL Server can be had here): the ASP.NET membership store
// (aspnet_Applications, aspnet_Users, aspnet_Membership) kept in SQLite, and the stored procedures
// of ASP.NET's install script that Mono's SqlMembershipProvider calls, with the same parameters,
// result columns (in the order the provider reads them) and return codes.
using System.Data;
using System.Globalization;
using Microsoft.Data.Sqlite;

namespace SqlServer
{
    public static class Membership
    {
        const string Never = "1754-01-01 00:00:00.000";   // SQL Server's "no date" in these tables
        const string UserColumns = "m.Email, m.PasswordQuestion, m.Comment, m.IsApproved, m.CreateDate, m.LastLoginDate, " +
            "u.LastActivityDate, m.LastPasswordChangedDate, u.UserId, m.IsLockedOut, m.LastLockoutDate";
        const string UserTypes = "s s s b d d d d g b d";
        const string Joined = "aspnet_Applications a JOIN aspnet_Users u ON u.ApplicationId = a.ApplicationId " +
            "JOIN aspnet_Membership m ON m.UserId = u.UserId WHERE a.LoweredApplicationName = $app";

        public static void CreateStore(SqliteConnection db)
        {
            Exec(db, @"
CREATE TABLE IF NOT EXISTS aspnet_Applications (ApplicationId TEXT PRIMARY KEY, ApplicationName TEXT NOT NULL,
  LoweredApplicationName TEXT NOT NULL UNIQUE, Description TEXT);
CREATE TABLE IF NOT EXISTS aspnet_Users (UserId TEXT PRIMARY KEY, ApplicationId TEXT NOT NULL, UserName TEXT NOT NULL,
  LoweredUserName TEXT NOT NULL, MobileAlias TEXT, IsAnonymous INTEGER NOT NULL DEFAULT 0, LastActivityDate TEXT NOT NULL,
  UNIQUE (ApplicationId, LoweredUserName));
CREATE TABLE IF NOT EXISTS aspnet_Membership (UserId TEXT PRIMARY KEY, ApplicationId TEXT NOT NULL, Password TEXT NOT NULL,
  PasswordFormat INTEGER NOT NULL DEFAULT 0, PasswordSalt TEXT NOT NULL, MobilePIN TEXT, Email TEXT, LoweredEmail TEXT,
  PasswordQuestion TEXT, PasswordAnswer TEXT, IsApproved INTEGER NOT NULL, IsLockedOut INTEGER NOT NULL,
  CreateDate TEXT NOT NULL, LastLoginDate TEXT NOT NULL, LastPasswordChangedDate TEXT NOT NULL, LastLockoutDate TEXT NOT NULL,
  FailedPasswordAttemptCount INTEGER NOT NULL, FailedPasswordAttemptWindowStart TEXT NOT NULL,
  FailedPasswordAnswerAttemptCount INTEGER NOT NULL, FailedPasswordAnswerAttemptWindowStart TEXT NOT NULL, Comment TEXT);");
        }

        public static bool TryRun(SqliteConnection db, string name, ProcedureCall call)
        {
            name = name.Replace("[", "").Replace("]", "");
            if (name.StartsWith("dbo.", StringComparison.OrdinalIgnoreCase)) name = name.Substring(4);
            switch (name.ToLowerInvariant())
            {
                // Always reports the schema as compatible; the real procedure returns 1 unless
                // aspnet_SchemaVersions lists the requested feature and version.
                case "aspnet_checkschemaversion": call.ReturnValue = 0; return true;
                case "aspnet_membership_createuser": call.ReturnValue = CreateUser(db, call); return true;
                case "aspnet_membership_getuserbyname": call.ReturnValue = GetUserByName(db, call); return true;
                case "aspnet_membership_getallusers": call.ReturnValue = GetAllUsers(db, call); return true;
                case "aspnet_membership_getpasswordwithformat": call.ReturnValue = GetPasswordWithFormat(db, call); return true;
                case "aspnet_membership_updateuserinfo": call.ReturnValue = UpdateUserInfo(db, call); return true;
                case "aspnet_membership_updateuser": call.ReturnValue = UpdateUser(db, call); return true;
                case "aspnet_membership_setpassword": call.ReturnValue = SetPassword(db, call); return true;
                case "aspnet_users_deleteuser": call.ReturnValue = DeleteUser(db, call); return true;
                // Any other ASP.NET membership procedure, such as aspnet_Membership_UnlockUser or
                // aspnet_Membership_GetUserByEmail, is not known here, and CallProcedure then
                // reports it as a missing procedure.
                default: return false;
            }
        }

        // ---- procedures ----

        static int CreateUser(SqliteConnection db, ProcedureCall c)
        {
            c.Outputs["@UserId"] = Param(c, "@UserId") ?? DBNull.Value;
            string appName = Str(c, "@ApplicationName"), userName = Str(c, "@UserName"), email = Str(c, "@Email");
            // ASP.NET's procedure runs these steps inside a transaction. Here each insert commits
            // alone unless the caller already opened one, so an early return of 10 can leave a
            // newly inserted application row behind.
            string app = Scalar(db, "SELECT ApplicationId FROM aspnet_Applications WHERE LoweredApplicationName = $n", "$n", Low(appName));
            if (app == null)
            {
                app = Key(Guid.NewGuid());
                Exec(db, "INSERT INTO aspnet_Applications (ApplicationId, ApplicationName, LoweredApplicationName) VALUES ($id, $n, $l)",
                    "$id", app, "$n", appName, "$l", Low(appName));
            }
            string now = Date(c, "@CurrentTimeUtc") ?? Stamp(DateTime.UtcNow);   // CreateDate is the current time, as in ASP.NET
            string user = Scalar(db, "SELECT UserId FROM aspnet_Users WHERE ApplicationId = $a AND LoweredUserName = $n",
                "$a", app, "$n", Low(userName));
            if (user != null && Scalar(db, "SELECT UserId FROM aspnet_Membership WHERE UserId = $u", "$u", user) != null)
                return 6;   // duplicate user name
            if (Int(c, "@UniqueEmail") == 1 && Scalar(db, "SELECT UserId FROM aspnet_Membership WHERE ApplicationId = $a AND LoweredEmail = $e",
                    "$a", app, "$e", Low(email)) != null)
                return 7;   // duplicate e-mail
            if (user == null)
            {
                object key = Param(c, "@UserId");
                user = Key(key == null ? Guid.NewGuid() : ToGuid(key));
                if (Scalar(db, "SELECT UserId FROM aspnet_Users WHERE UserId = $u", "$u", user) != null)
                    return 10;   // duplicate provider user key
                Exec(db, "INSERT INTO aspnet_Users (UserId, ApplicationId, UserName, LoweredUserName, IsAnonymous, LastActivityDate) " +
                    "VALUES ($u, $a, $n, $l, 0, $d)", "$u", user, "$a", app, "$n", userName, "$l", Low(userName), "$d", now);
            }
            Exec(db, @"INSERT INTO aspnet_Membership (UserId, ApplicationId, Password, PasswordFormat, PasswordSalt, Email, LoweredEmail,
  PasswordQuestion, PasswordAnswer, IsApproved, IsLockedOut, CreateDate, LastLoginDate, LastPasswordChangedDate, LastLockoutDate,
  FailedPasswordAttemptCount, FailedPasswordAttemptWindowStart, FailedPasswordAnswerAttemptCount, FailedPasswordAnswerAttemptWindowStart)
  VALUES ($u, $a, $p, $f, $s, $e, $le, $q, $qa, $ok, 0, $d, $d, $d, $never, 0, $never, 0, $never)",
                "$u", user, "$a", app, "$p", Str(c, "@Password"), "$f", Int(c, "@PasswordFormat"), "$s", Str(c, "@PasswordSalt"),
                "$e", email, "$le", Low(email), "$q", Str(c, "@PasswordQuestion"), "$qa", Str(c, "@PasswordAnswer"),
                "$ok", Bool(c, "@IsApproved"), "$d", now, "$never", Never);
            c.Outputs["@UserId"] = Guid.Parse(user);
            return 0;
        }

        static int GetUserByName(SqliteConnection db, ProcedureCall c)
        {
            string user = FindUser(db, c);
            if (user != null && Bool(c, "@UpdateLastActivity"))
                Exec(db, "UPDATE aspnet_Users SET LastActivityDate = $d WHERE UserId = $u", "$u", user, "$d", Date(c, "@CurrentTimeUtc"));
            c.Results.Add(Query(db, "SELECT " + UserColumns + " FROM " + Joined + " AND u.UserId = $u",
                "Email PasswordQuestion Comment IsApproved CreateDate LastLoginDate LastActivityDate LastPasswordChangedDate UserId IsLockedOut LastLockoutDate",
                UserTypes, "$app", Low(Str(c, "@ApplicationName")), "$u", user));
            return user == null ? -1 : 0;
        }

        static int GetAllUsers(SqliteConnection db, ProcedureCall c)
        {
            long size = Int(c, "@PageSize"), offset = Int(c, "@PageIndex") * size;
            string app = Low(Str(c, "@ApplicationName"));
            c.Results.Add(Query(db, "SELECT u.UserName, " + UserColumns + " FROM " + Joined + " ORDER BY u.LoweredUserName LIMIT $size OFFSET $off",
                "UserName Email PasswordQuestion Comment IsApproved CreateDate LastLoginDate LastActivityDate LastPasswordChangedDate UserId IsLockedOut LastLockoutDate",
                "s " + UserTypes, "$app", app, "$size", size, "$off", offset));
            return int.Parse(Scalar(db, "SELECT COUNT(*) FROM " + Joined, "$app", app));   // the total number of users
        }

        static int GetPasswordWithFormat(SqliteConnection db, ProcedureCall c)
        {
            string user = FindUser(db, c);
            bool locked = user != null && Scalar(db, "SELECT IsLockedOut FROM aspnet_Membership WHERE UserId = $u", "$u", user) == "1";
            c.Results.Add(Query(db, "SELECT m.Password, m.PasswordFormat, m.PasswordSalt, m.FailedPasswordAttemptCount, m.FailedPasswordAnswerAttemptCount, " +
                "m.IsApproved, m.LastLoginDate, u.LastActivityDate FROM aspnet_Membership m JOIN aspnet_Users u ON u.UserId = m.UserId WHERE m.UserId = $u",
                "Password PasswordFormat PasswordSalt FailedPasswordAttemptCount FailedPasswordAnswerAttemptCount IsApproved LastLoginDate LastActivityDate",
                "s i s i i b d d", "$u", locked ? null : user));
            if (user == null) return 1;
            if (locked) return 99;
            if (Bool(c, "@UpdateLastLoginActivityDate") && Scalar(db, "SELECT IsApproved FROM aspnet_Membership WHERE UserId = $u", "$u", user) == "1")
            {
                string now = Date(c, "@CurrentTimeUtc");
                Exec(db, "UPDATE aspnet_Membership SET LastLoginDate = $d WHERE UserId = $u", "$u", user, "$d", now);
                Exec(db, "UPDATE aspnet_Users SET LastActivityDate = $d WHERE UserId = $u", "$u", user, "$d", now);
            }
            return 0;
        }

        // After a password check: counts failures (locking the user out at @MaxInvalidPasswordAttempts within
        // @PasswordAttemptWindow minutes), clears them on success, and records the login if asked.
        static int UpdateUserInfo(SqliteConnection db, ProcedureCall c)
        {
            string user = FindUser(db, c);
            if (user == null) return 1;
            var m = Query(db, "SELECT IsLockedOut, LastLockoutDate, FailedPasswordAttemptCount, FailedPasswordAttemptWindowStart, " +
                "FailedPasswordAnswerAttemptCount, FailedPasswordAnswerAttemptWindowStart FROM aspnet_Membership WHERE UserId = $u",
                "locked lockDate fails failStart answerFails answerStart", "b s i s i s", "$u", user).Rows[0];
            if ((bool)m["locked"]) return 0;
            DateTime now = ToDate(Param(c, "@CurrentTimeUtc")) ?? DateTime.UtcNow;
            if (!Bool(c, "@IsPasswordCorrect"))
            {
                bool inWindow = now <= ToDate(m["failStart"]).Value.AddMinutes(Int(c, "@PasswordAttemptWindow"));
                m["fails"] = inWindow ? (int)m["fails"] + 1 : 1;
                m["failStart"] = Stamp(now);
                if ((int)m["fails"] >= Int(c, "@MaxInvalidPasswordAttempts"))
                {
                    m["locked"] = true;
                    m["lockDate"] = Stamp(now);
                }
            }
            else if ((int)m["fails"] > 0 || (int)m["answerFails"] > 0)
            {
                m["fails"] = m["answerFails"] = 0;
                m["failStart"] = m["answerStart"] = m["lockDate"] = Never;
            }
            if (Bool(c, "@UpdateLastLoginActivityDate"))
            {
                Exec(db, "UPDATE aspnet_Users SET LastActivityDate = $d WHERE UserId = $u", "$u", user, "$d", Date(c, "@LastActivityDate"));
                Exec(db, "UPDATE aspnet_Membership SET LastLoginDate = $d WHERE UserId = $u", "$u", user, "$d", Date(c, "@LastLoginDate"));
            }
            Exec(db, "UPDATE aspnet_Membership SET IsLockedOut = $l, LastLockoutDate = $ld, FailedPasswordAttemptCount = $f, " +
                "FailedPasswordAttemptWindowStart = $fs, FailedPasswordAnswerAttemptCount = $af, FailedPasswordAnswerAttemptWindowStart = $as " +
                "WHERE UserId = $u", "$u", user, "$l", m["locked"], "$ld", m["lockDate"], "$f", m["fails"], "$fs", m["failStart"],
                "$af", m["answerFails"], "$as", m["answerStart"]);
            return 0;
        }

        static int UpdateUser(SqliteConnection db, ProcedureCall c)
        {
            string user = FindUser(db, c), email = Str(c, "@Email");
            if (user == null) return 1;
            if (Int(c, "@UniqueEmail") == 1 && Scalar(db, "SELECT UserId FROM aspnet_Membership WHERE ApplicationId = " +
                    "(SELECT ApplicationId FROM aspnet_Users WHERE UserId = $u) AND UserId <> $u AND LoweredEmail = $e",
                    "$u", user, "$e", Low(email)) != null)
                return 7;
            Exec(db, "UPDATE aspnet_Users SET LastActivityDate = $d WHERE UserId = $u", "$u", user, "$d", Date(c, "@LastActivityDate"));
            Exec(db, "UPDATE aspnet_Membership SET Email = $e, LoweredEmail = $le, Comment = $c, IsApproved = $ok, LastLoginDate = $d WHERE UserId = $u",
                "$u", user, "$e", email, "$le", Low(email), "$c", Str(c, "@Comment"), "$ok", Bool(c, "@IsApproved"), "$d", Date(c, "@LastLoginDate"));
            return 0;
        }

        static int SetPassword(SqliteConnection db, ProcedureCall c)
        {
            string user = FindUser(db, c);
            if (user == null) return 1;
            Exec(db, "UPDATE aspnet_Membership SET Password = $p, PasswordFormat = $f, PasswordSalt = $s, LastPasswordChangedDate = $d WHERE UserId = $u",
                "$u", user, "$p", Str(c, "@NewPassword"), "$f", Int(c, "@PasswordFormat"), "$s", Str(c, "@PasswordSalt"),
                "$d", Date(c, "@CurrentTimeUtc") ?? Stamp(DateTime.UtcNow));
            return 0;
        }

        // @TablesToDeleteFrom: 1 membership, 2 roles, 4 profile, 8 web parts; the user row goes with the
        // membership row once nothing else refers to it. @NumTablesDeletedFrom: tables rows were deleted from.
        static int DeleteUser(SqliteConnection db, ProcedureCall c)
        {
            c.Outputs["@NumTablesDeletedFrom"] = 0;
            string user = Scalar(db, "SELECT u.UserId FROM aspnet_Applications a JOIN aspnet_Users u ON u.ApplicationId = a.ApplicationId " +
                "WHERE a.LoweredApplicationName = $app AND u.LoweredUserName = $n", "$app", Low(Str(c, "@ApplicationName")), "$n", Low(Str(c, "@UserName")));
            if (user == null) return 0;
            int mask = Int(c, "@TablesToDeleteFrom"), deleted = 0;
            var tables = new[] { (1, "aspnet_Membership"), (2, "aspnet_UsersInRoles"), (4, "aspnet_Profile"), (8, "aspnet_PersonalizationPerUser") };
            bool referenced = false;
            foreach (var (bit, table) in tables)
            {
                if (Scalar(db, "SELECT name FROM sqlite_master WHERE type = 'table' AND name = $t COLLATE NOCASE", "$t", table) == null) continue;
                if ((mask & bit) != 0 && Exec(db, "DELETE FROM " + table + " WHERE UserId = $u", "$u", user) > 0) deleted++;
                referenced |= Scalar(db, "SELECT UserId FROM " + table + " WHERE UserId = $u", "$u", user) != null;
            }
            if ((mask & 1) != 0 && !referenced && Exec(db, "DELETE FROM aspnet_Users WHERE UserId = $u", "$u", user) > 0) deleted++;
            c.Outputs["@NumTablesDeletedFrom"] = deleted;
            return 0;
        }

        // ---- helpers ----

        // The UserId (stored text) of @UserName in @ApplicationName if it has a membership row, else null.
        static string FindUser(SqliteConnection db, ProcedureCall c) =>
            Scalar(db, "SELECT u.UserId FROM " + Joined + " AND u.LoweredUserName = $n",
                "$app", Low(Str(c, "@ApplicationName")), "$n", Low(Str(c, "@UserName")));

        static SqliteCommand Command(SqliteConnection db, string sql, object[] args)
        {
            var cmd = db.CreateCommand();
            cmd.CommandText = sql;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                object v = args[i + 1];
                if (v is bool b) v = b ? 1 : 0;
                else if (v is Guid g) v = Key(g);
                else if (v is DateTime d) v = Stamp(d);
                cmd.Parameters.AddWithValue((string)args[i], v ?? DBNull.Value);
            }
            return cmd;
        }

        static int Exec(SqliteConnection db, string sql, params object[] args)
        {
            using var cmd = Command(db, sql, args);
            return cmd.ExecuteNonQuery();
        }

        static string Scalar(SqliteConnection db, string sql, params object[] args)
        {
            using var cmd = Command(db, sql, args);
            object v = cmd.ExecuteScalar();
            return v == null || v is DBNull ? null : Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        // A result set with the given column names and types (s string, i int, b bool, d DateTime, g Guid).
        static DataTable Query(SqliteConnection db, string sql, string names, string types, params object[] args)
        {
            var table = new DataTable();
            string[] n = names.Split(' '), t = types.Split(' ');
            for (int i = 0; i < n.Length; i++)
                table.Columns.Add(n[i], t[i] switch { "i" => typeof(int), "b" => typeof(bool), "d" => typeof(DateTime), "g" => typeof(Guid), _ => typeof(string) });
            using var cmd = Command(db, sql, args);
            using var r = cmd.ExecuteReader();
            while (r.Read())
            {
                var row = table.NewRow();
                for (int i = 0; i < n.Length; i++)
                {
                    object v = r.GetValue(i);
                    row[i] = v is DBNull ? v : t[i] switch
                    {
                        "i" => Convert.ToInt32(v), "b" => Convert.ToInt64(v) != 0, "d" => ToDate(v).Value, "g" => ToGuid(v),
                        _ => Convert.ToString(v, CultureInfo.InvariantCulture)
                    };
                }
                table.Rows.Add(row);
            }
            return table;
        }

        static string Low(string s) => s?.ToLowerInvariant();
        static string Key(Guid g) => g.ToString("D").ToUpperInvariant();
        static string Stamp(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);

        static object Param(ProcedureCall c, string name) => c.Parameters.TryGetValue(name, out var v) && !(v is DBNull) ? v : null;
        static string Str(ProcedureCall c, string name) => Param(c, name) is object v ? Convert.ToString(v, CultureInfo.InvariantCulture) : null;
        static string Date(ProcedureCall c, string name) => ToDate(Param(c, name)) is DateTime d ? Stamp(d) : null;

        static int Int(ProcedureCall c, string name) => Param(c, name) switch
        {
            null => 0,
            bool b => b ? 1 : 0,
            object v => Convert.ToInt32(v, CultureInfo.InvariantCulture)
        };

        static bool Bool(ProcedureCall c, string name) => Param(c, name) switch
        {
            null => false,
            bool b => b,
            string s when bool.TryParse(s, out bool b) => b,
            object v => Convert.ToInt64(v, CultureInfo.InvariantCulture) != 0
        };

        static DateTime? ToDate(object v) => v switch
        {
            null or DBNull => null,
            DateTime d => d,
            DateTimeOffset o => o.UtcDateTime,
            _ => DateTime.Parse(Convert.ToString(v, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.None)
        };

        static Guid ToGuid(object v) => v switch
        {
            Guid g => g,
            byte[] b => new Guid(b),
            _ => Guid.Parse(Convert.ToString(v, CultureInfo.InvariantCulture))
        };
    }
}
