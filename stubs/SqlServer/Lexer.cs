// Stands in for SQL Server: a small TDS server that hands the work on to SQLite, written from the public
// MS-TDS specification and from the T-SQL this portal sends; it computes every answer, none is canned.
// This file: the T-SQL tokenizer and statement splitter.
using System.Text;

namespace SqlServerStandIn;

enum K { Word, QId, Var, Glob, Str, Num, Hex, Op }

sealed class Tok
{
    public K K; public string V; public bool N; public int Pos, End;
    public bool Is(string w) => (K == K.Word) && string.Equals(V, w, StringComparison.OrdinalIgnoreCase);
    public bool IsAny(params string[] ws) { foreach (var w in ws) if (Is(w)) return true; return false; }
    public bool Op(string o) => K == K.Op && V == o;
    public bool Ident => K == K.Word || K == K.QId;
    public override string ToString() => V;
}

static class Lexer
{
    static bool IdStart(char c) => char.IsLetter(c) || c == '_' || c == '#';
    static bool IdPart(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '#' || c == '$' || c == '@';

    public static List<Tok> Lex(string s)
    {
        var r = new List<Tok>();
        int i = 0, n = s.Length;
        while (i < n)
        {
            char c = s[i];
            if (char.IsWhiteSpace(c)) { i++; continue; }
            if (c == '-' && i + 1 < n && s[i + 1] == '-') { while (i < n && s[i] != '\n') i++; continue; }
            if (c == '/' && i + 1 < n && s[i + 1] == '*')
            {
                int depth = 0;
                // An unclosed block comment swallows the rest of the text here, whereas SQL Server
                // reports a missing end comment mark.
                while (i < n)
                {
                    if (s[i] == '/' && i + 1 < n && s[i + 1] == '*') { depth++; i += 2; }
                    else if (s[i] == '*' && i + 1 < n && s[i + 1] == '/') { depth--; i += 2; if (depth == 0) break; }
                    else i++;
                }
                continue;
            }
            int st = i;
            var t = new Tok { Pos = st };
            if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\''))
            {
                if (c != '\'') { t.N = true; i++; }
                i++;
                var sb = new StringBuilder();
                // An unclosed string runs to the end of the text here, whereas SQL Server rejects
                // the batch with an unclosed quotation mark error.
                while (i < n)
                {
                    if (s[i] == '\'') { if (i + 1 < n && s[i + 1] == '\'') { sb.Append('\''); i += 2; continue; } i++; break; }
                    sb.Append(s[i++]);
                }
                t.K = K.Str; t.V = sb.ToString();
            }
            else if (c == '[' || c == '"')
            {
                // Double quotes always delimit an identifier here, whereas SQL Server treats them
                // as string quotes when QUOTED_IDENTIFIER is OFF.
                char close = c == '[' ? ']' : '"';
                i++;
                var sb = new StringBuilder();
                while (i < n)
                {
                    if (s[i] == close) { if (i + 1 < n && s[i + 1] == close) { sb.Append(close); i += 2; continue; } i++; break; }
                    sb.Append(s[i++]);
                }
                t.K = K.QId; t.V = sb.ToString();
            }
            else if (c == '@')
            {
                bool glob = i + 1 < n && s[i + 1] == '@';
                i += glob ? 2 : 1;
                while (i < n && IdPart(s[i]) && s[i] != '@') i++;
                t.K = glob ? K.Glob : K.Var; t.V = s[(st + (glob ? 2 : 1))..i];
            }
            else if (c == '0' && i + 1 < n && (s[i + 1] == 'x' || s[i + 1] == 'X'))
            {
                i += 2;
                while (i < n && Uri.IsHexDigit(s[i])) i++;
                t.K = K.Hex; t.V = s[(st + 2)..i];
            }
            else if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(s[i + 1])))
            {
                while (i < n && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                if (i < n && (s[i] == 'e' || s[i] == 'E') && i + 1 < n && (char.IsDigit(s[i + 1]) || ((s[i + 1] == '-' || s[i + 1] == '+') && i + 2 < n && char.IsDigit(s[i + 2]))))
                {
                    i += 2;
                    while (i < n && char.IsDigit(s[i])) i++;
                }
                t.K = K.Num; t.V = s[st..i];
            }
            else if (IdStart(c))
            {
                while (i < n && IdPart(s[i])) i++;
                t.K = K.Word; t.V = s[st..i];
            }
            else
            {
                string two = i + 1 < n ? s.Substring(i, 2) : "";
                if (two is "<>" or "!=" or "<=" or ">=" or "!<" or "!>" or "||" or "+=" or "-=" or "*=" or "/=") { i += 2; t.V = two; }
                else { i++; t.V = c.ToString(); }
                t.K = K.Op;
            }
            t.End = i;
            r.Add(t);
        }
        return r;
    }

    static readonly HashSet<string> Starts = new(StringComparer.OrdinalIgnoreCase)
    {
        "select", "insert", "update", "delete", "create", "drop", "alter", "truncate", "exec", "execute", "use", "backup",
        "declare", "set", "if", "else", "begin", "end", "return", "print", "while", "break", "continue", "grant", "dbcc",
        "commit", "rollback", "raiserror", "restore", "deny", "revoke", "save"
    };

    public static bool IsStart(Tok t) => t.K == K.Word && Starts.Contains(t.V);

    /// <summary>Index one past the end of the simple statement starting at i (stops at ';' or at the next statement keyword).</summary>
    public static int StmtEnd(List<Tok> t, int i, int end)
    {
        string first = t[i].V.ToLowerInvariant();
        if (first == "execute") first = "exec";
        bool createBody = first is "create" or "alter" && i + 1 < end && t[i + 1].IsAny("view", "proc", "procedure", "function", "trigger");
        if (createBody) return end;
        int depth = 0, cases = 0;
        bool seenValues = false, seenSet = false, seenSelect = first == "select";
        for (int j = i + 1; j < end; j++)
        {
            var k = t[j];
            if (k.Op("(")) { depth++; continue; }
            if (k.Op(")")) { depth--; continue; }
            if (depth > 0) continue;
            if (k.Op(";")) return j;
            if (k.Is("case")) { cases++; continue; }
            if (k.Is("end") && cases > 0) { cases--; continue; }
            if (cases > 0) continue;
            if (k.Is("values")) seenValues = true;
            if (!IsStart(k)) continue;
            var prev = t[j - 1];
            if (k.Is("select"))
            {
                if (prev.IsAny("union", "all", "except", "intersect")) continue;
                if (first == "insert" && !seenValues && !seenSelect) { seenSelect = true; continue; }
                if (first == "declare" && prev.Op("=")) continue;
                return j;
            }
            if (k.Is("set"))
            {
                if (first == "update" && !seenSet) { seenSet = true; continue; }
                if (first == "alter") continue;
                return j;
            }
            if (first is "grant" or "deny" or "revoke" && !k.IsAny("grant", "deny", "revoke")) continue;
            if (k.Is("exec") && first == "insert" && !seenValues) continue;
            if (k.IsAny("delete", "update", "insert") && (prev.IsAny("on", "for", "after", "instead", "of") || prev.Op(","))) continue;
            return j;
        }
        return end;
    }
}
