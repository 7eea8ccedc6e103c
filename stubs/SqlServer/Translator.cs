// Stand-in for SQL Server (none can be had here): turns the T-SQL the blog uses into SQLite's
// dialect with a tokenizer and a few rewrites; string literals are never rewritten.
using System.Text;

namespace SqlServer
{
    public enum K { Ws, Str, Word, Quoted, Var, Num, Op }

    public class Tok
    {
        public K Kind; public string Text;
        public Tok(K k, string t) { Kind = k; Text = t; }
        public string U => Kind == K.Word ? Text.ToUpperInvariant() : Kind == K.Quoted ? Text.Substring(1, Text.Length - 2).ToUpperInvariant() : Text;
        public bool Is(string s) => (Kind == K.Word || Kind == K.Op) && string.Equals(Text, s, StringComparison.OrdinalIgnoreCase);
        public override string ToString() => Text;
    }

    public static class Translator
    {
        public static List<Tok> Lex(string s)
        {
            var r = new List<Tok>(); int i = 0;
            while (i < s.Length)
            {
                int st = i; char c = s[i];
                if (char.IsWhiteSpace(c)) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; r.Add(new Tok(K.Ws, s[st..i])); }
                else if (c == '-' && At(s, i + 1) == '-') { while (i < s.Length && s[i] != '\n') i++; r.Add(new Tok(K.Ws, " ")); }
                else if (c == '/' && At(s, i + 1) == '*') { int e = s.IndexOf("*/", i + 2); i = e < 0 ? s.Length : e + 2; r.Add(new Tok(K.Ws, " ")); }
                else if (c == '\'' || ((c == 'N' || c == 'n') && At(s, i + 1) == '\''))
                {
                    i = c == '\'' ? i + 1 : i + 2;
                    while (i < s.Length) { if (s[i] == '\'') { if (At(s, i + 1) == '\'') i += 2; else { i++; break; } } else i++; }
                    r.Add(new Tok(K.Str, s[st..i]));
                }
                else if (c == '[' || c == '"')
                {
                    char close = c == '[' ? ']' : '"'; i++;
                    while (i < s.Length) { if (s[i] == close) { if (At(s, i + 1) == close) i += 2; else { i++; break; } } else i++; }
                    r.Add(new Tok(K.Quoted, s[st..i]));
                }
                else if (c == '@') { i++; while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '@' || s[i] == '#' || s[i] == '$')) i++; r.Add(new Tok(K.Var, s[st..i])); }
                else if (char.IsDigit(c) || (c == '.' && char.IsDigit(At(s, i + 1))))
                {
                    if (c == '0' && (At(s, i + 1) == 'x' || At(s, i + 1) == 'X')) { i += 2; while (i < s.Length && Uri.IsHexDigit(s[i])) i++; }
                    else while (i < s.Length && (char.IsDigit(s[i]) || s[i] == '.' || ((s[i] == 'e' || s[i] == 'E') && char.IsDigit(At(s, i + 1))))) i++;
                    r.Add(new Tok(K.Num, s[st..i]));
                }
                else if (char.IsLetter(c) || c == '_' || c == '#')
                {
                    while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '#' || s[i] == '$')) i++;
                    r.Add(new Tok(K.Word, s[st..i]));
                }
                else
                {
                    string two = i + 1 < s.Length ? s.Substring(i, 2) : "";
                    i += two is "<>" or "<=" or ">=" or "!=" or "||" ? 2 : 1;
                    r.Add(new Tok(K.Op, s[st..i]));
                }
            }
            return r;
        }
        static char At(string s, int i) => i < s.Length ? s[i] : '\0';

        public static List<Tok> Sig(List<Tok> t) => t.Where(x => x.Kind != K.Ws).ToList();

        // Splits a batch into statements: at ';' and where a keyword starts a new statement.
        public static List<List<Tok>> Split(List<Tok> toks)
        {
            var res = new List<List<Tok>>(); var cur = new List<Tok>(); int depth = 0;
            Tok first = null, prev = null; bool hasValues = false, hasSelect = false;
            void Flush() { if (first != null) res.Add(cur); cur = new List<Tok>(); first = prev = null; hasValues = hasSelect = false; }
            foreach (var t in toks)
            {
                if (t.Kind == K.Ws) { cur.Add(t); continue; }
                if (t.Is(";") && depth == 0) { Flush(); continue; }
                if (depth == 0 && t.Kind == K.Word && first != null && Starts(t.U, prev.U, first.U, hasValues, hasSelect)) Flush();
                if (t.Is("(")) depth++;
                if (t.Is(")")) depth--;
                if (t.Is("VALUES")) hasValues = true;
                if (t.Is("SELECT") && (depth == 0 || first?.U != "WITH")) hasSelect = true;
                cur.Add(t); first ??= t; prev = t;
            }
            Flush();
            return res;
        }

        static bool Starts(string w, string prev, string first, bool hasValues, bool hasSelect)
        {
            switch (w)
            {
                case "INSERT": case "DECLARE": case "EXEC": case "EXECUTE": case "CREATE": case "RETURN": case "PRINT": case "TRUNCATE":
                case "BEGIN": case "COMMIT": case "ROLLBACK": return true;
                case "DROP": return first != "ALTER";
                case "DELETE": case "UPDATE": return prev != "ON" && prev != "FOR" && prev != "AFTER" && prev != ",";
                case "SELECT":
                    if (first == "WITH" && !hasSelect) return false;
                    if (prev is "UNION" or "ALL" or "EXCEPT" or "INTERSECT" or "AS" or "FOR" or "(") return false;
                    return !(first == "INSERT" && !hasValues && !hasSelect);
                case "SET": return first != "UPDATE" && prev != "DELETE" && prev != "UPDATE";
                default: return false;
            }
        }

        // Translates one statement; vars gets the variables it uses (lower case, with '@').
        public static string Translate(List<Tok> toks, HashSet<string> vars, Func<string, object> varValue)
        {
            if (toks.Count > 0 && Sig(toks) is var sg && sg.Count > 2 && sg[0].Is("CREATE") && sg[1].Is("TABLE")) toks = CreateTable(toks);
            var sb = new StringBuilder(); int depth = 0; var limits = new Dictionary<int, string>();
            var sig = Sig(toks);
            for (int j = 0; j < sig.Count; j++)
            {
                var t = sig[j]; var next = j + 1 < sig.Count ? sig[j + 1] : null; var prev = j > 0 ? sig[j - 1] : null;
                bool call = next != null && next.Is("(") && j + 2 < sig.Count && sig[j + 2].Is(")");
                string o = t.Text;
                switch (t.Kind)
                {
                    case K.Str: if (o[0] != '\'') o = o.Substring(1); break;
                    case K.Quoted:
                        if (t.U == "DBO" && next != null && next.Is(".")) { j++; continue; }
                        o = "\"" + o.Substring(1, o.Length - 2).Replace("]]", "]").Replace("\"", "\"\"") + "\""; break;
                    case K.Var:
                        // @@ERROR always becomes 0 here, whereas SQL Server gives the error number
                        // of the previous statement.
                        if (t.U.ToUpperInvariant() is "@@IDENTITY") o = "last_insert_rowid()";
                        else if (t.U.ToUpperInvariant() is "@@ROWCOUNT") o = "changes()";
                        else if (t.U.ToUpperInvariant() is "@@ERROR") o = "0";
                        else { o = o.ToLowerInvariant(); vars.Add(o); }
                        break;
                    case K.Num: if (o.StartsWith("0x", StringComparison.OrdinalIgnoreCase)) o = "X'" + o.Substring(2) + "'"; break;
                    case K.Op:
                        if (o == "(") depth++;
                        if (o == ")") { if (limits.Remove(depth, out var l)) sb.Append(" LIMIT " + l); depth--; }
                        // + becomes || only next to a string literal or a variable whose value is
                        // a string, so + between two text columns stays +, which SQLite evaluates
                        // as numeric addition, unlike SQL Server, which concatenates them.
                        if (o == "+" && (IsText(prev, varValue) || IsText(next, varValue))) o = "||";
                        break;
                    case K.Word:
                        switch (t.U)
                        {
                            case "DBO": if (next != null && next.Is(".")) { j++; continue; } break;
                            case "TOP":
                                if (next == null) break;
                                if (next.Kind == K.Num || next.Kind == K.Var) { limits[depth] = next.Kind == K.Var ? next.Text.ToLowerInvariant() : next.Text; if (next.Kind == K.Var) vars.Add(next.Text.ToLowerInvariant()); j++; }
                                else if (next.Is("("))
                                {
                                    int k = j + 2, d = 1; var inner = new List<Tok>();
                                    for (; k < sig.Count; k++) { if (sig[k].Is("(")) d++; if (sig[k].Is(")") && --d == 0) break; inner.Add(sig[k]); }
                                    limits[depth] = "(" + Translate(inner, vars, varValue) + ")"; j = k;
                                }
                                else break;
                                // PERCENT is skipped, so TOP 10 PERCENT becomes LIMIT 10 (ten
                                // rows), unlike SQL Server, which returns ten percent of the rows.
                                if (j + 1 < sig.Count && sig[j + 1].Is("PERCENT")) j++;
                                continue;
                            case "GETDATE": case "SYSDATETIME": case "GETUTCDATE": case "SYSUTCDATETIME":
                                if (!call) break;
                                o = t.U.Contains("UTC") ? "datetime('now')" : "datetime('now','localtime')";
                                if (prev != null && prev.Is("DEFAULT")) o = "(" + o + ")";
                                j += 2; break;
                            case "CURRENT_TIMESTAMP": o = prev != null && prev.Is("DEFAULT") ? "(datetime('now','localtime'))" : "datetime('now','localtime')"; break;
                            case "SCOPE_IDENTITY": if (call) { o = "last_insert_rowid()"; j += 2; } break;
                            case "ISNULL": if (next != null && next.Is("(")) o = "IFNULL"; break;
                            case "LEN": if (next != null && next.Is("(")) o = "LENGTH"; break;
                            case "MAX": if (prev != null && prev.Is("(") && next != null && next.Is(")")) o = "2147483647"; break;
                            case "CLUSTERED": case "NONCLUSTERED": continue;
                        }
                        break;
                }
                if (sb.Length > 0 && NeedsSpace(sb[^1], o[0])) sb.Append(' ');
                sb.Append(o);
            }
            if (limits.TryGetValue(0, out var top)) sb.Append(" LIMIT " + top);
            return sb.ToString();
        }

        static bool NeedsSpace(char a, char b) => !(a == '(' || b == ')' || b == ',' || b == '.' || a == '.' || b == '(' && (char.IsLetterOrDigit(a) || a == '_'));

        static bool IsText(Tok t, Func<string, object> varValue) =>
            t != null && (t.Kind == K.Str || (t.Kind == K.Var && varValue(t.Text) is string));

        // CREATE TABLE: an IDENTITY column becomes SQLite's INTEGER PRIMARY KEY AUTOINCREMENT and
        // a separate primary key on it is dropped; storage options (ON [PRIMARY], WITH (...)) go.
        static List<Tok> CreateTable(List<Tok> toks)
        {
            var sig = Sig(toks); int open = sig.FindIndex(t => t.Is("("));
            if (open < 0) return toks;
            var defs = new List<List<Tok>>(); var cur = new List<Tok>(); int d = 0, close = sig.Count;
            for (int i = open + 1; i < sig.Count; i++)
            {
                var t = sig[i];
                if (t.Is("(")) d++;
                if (t.Is(")") && d-- == 0) { close = i; break; }
                if (t.Is(",") && d == 0) { defs.Add(cur); cur = new List<Tok>(); continue; }
                cur.Add(t);
            }
            defs.Add(cur);
            bool identity = defs.Any(x => x.Any(t => t.Is("IDENTITY")));
            var res = sig.Take(open + 1).ToList(); bool firstDef = true;
            foreach (var def0 in defs)
            {
                var def = StripOptions(def0);
                if (def.Count == 0) continue;
                if (identity && (def[0].Is("CONSTRAINT") && def.Count > 2 && def[2].Is("PRIMARY") || def[0].Is("PRIMARY"))) continue;
                if (def.Any(t => t.Is("IDENTITY")))
                {
                    var nd = new List<Tok> { def[0] }; nd.AddRange(Lex(" INTEGER PRIMARY KEY AUTOINCREMENT"));
                    int k = 2; if (k < def.Count && def[k].Is("(")) { while (!def[k].Is(")")) k++; k++; }
                    for (; k < def.Count; k++)
                    {
                        // The seed and increment of IDENTITY(seed, step) are dropped, so the new
                        // column takes its numbers from SQLite's AUTOINCREMENT counter, unlike SQL
                        // Server, which starts at the given seed and moves by the given step.
                        if (def[k].Is("IDENTITY")) { if (k + 1 < def.Count && def[k + 1].Is("(")) while (!def[k].Is(")")) k++; continue; }
                        if (def[k].Is("PRIMARY") || def[k].Is("KEY")) continue;
                        nd.Add(def[k]);
                    }
                    def = nd;
                }
                if (!firstDef) res.Add(new Tok(K.Op, ","));
                res.AddRange(def); firstDef = false;
            }
            res.Add(new Tok(K.Op, ")"));
            return res;
        }

        static List<Tok> StripOptions(List<Tok> def)
        {
            var r = new List<Tok>();
            for (int i = 0; i < def.Count; i++)
            {
                if (def[i].Is("WITH") && i + 1 < def.Count && def[i + 1].Is("("))
                { int d = 0; for (i++; i < def.Count; i++) { if (def[i].Is("(")) d++; if (def[i].Is(")") && --d == 0) break; } continue; }
                if (def[i].Is("ON") && i + 1 < def.Count && def[i + 1].U == "PRIMARY") { i++; continue; }
                if (def[i].Is("ASC") || def[i].Is("DESC")) continue;
                r.Add(def[i]);
            }
            return r;
        }
    }
}
