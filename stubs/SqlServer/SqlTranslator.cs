using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace Branovo.Stubs.SqlServer
{
	/// <summary>
	/// One SQLite statement made from a T-SQL statement. Sql is null for statements that do nothing here
	/// (SET options, IDENTITY_INSERT, USE, PRINT).
	/// </summary>
	internal sealed class SqlStatement
	{
		public string Sql;
		public string Verb;                                   // first word: select, insert, update, delete, ...
		public List<string> Params = new List<string>();      // @names used, lower case
	}

	/// <summary>
	/// Translates T-SQL text into SQLite statements with a few token rewrites (no full parser):
	/// splits batches at ';' and where the next INSERT/UPDATE/DELETE/SELECT starts without one,
	/// TOP n -> LIMIT n, SCOPE_IDENTITY() -> last_insert_rowid(), getdate(), isnull(), left(),
	/// table hints, INSERT without INTO, DELETE without FROM, N'..', string '+', CREATE TABLE types
	/// (IDENTITY, COLLATE NOCASE on text columns, (max)), culture-formatted date literals.
	/// </summary>
	internal static class SqlTranslator
	{
		private struct Tok
		{
			public char K;      // w word, n number, s string, b [name], q "name", p @param, o operator/punctuation
			public string T;
			public Tok(char k, string t) { K = k; T = t; }
			public bool Is(string word) { return (K == 'w' || K == 'o') && string.Equals(T, word, StringComparison.OrdinalIgnoreCase); }
		}

		private static readonly HashSet<string> TableHints = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
		{ "nolock", "xlock", "rowlock", "updlock", "holdlock", "readpast", "tablock", "tablockx", "paglock", "readcommitted", "readuncommitted", "serializable", "repeatableread", "index", "noexpand" };

		private static readonly HashSet<string> TextTypes = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
		{ "char", "varchar", "nchar", "nvarchar", "text", "ntext", "sysname", "xml", "uniqueidentifier" };

		private const string NowExpr = "strftime('%Y-%m-%d %H:%M:%f','now','localtime')";

		#region Scripts and batches

		/// <summary>Splits a script file at lines holding only GO and translates each part.</summary>
		public static List<SqlStatement> TranslateScript(string script)
		{
			List<SqlStatement> nList = new List<SqlStatement>();
			foreach (string nPart in Regex.Split(script, @"^\s*GO\s*;?\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
				nList.AddRange(Translate(nPart));
			return nList;
		}

		/// <summary>Translates one T-SQL batch into SQLite statements.</summary>
		public static List<SqlStatement> Translate(string batch)
		{
			List<SqlStatement> nList = new List<SqlStatement>();
			foreach (List<Tok> nStmt in Split(Lex(batch)))
			{
				SqlStatement s = Rewrite(nStmt);
				if (s != null)
					nList.Add(s);
			}
			return nList;
		}

		#endregion

		#region Lexer

		private static List<Tok> Lex(string sql)
		{
			List<Tok> t = new List<Tok>();
			int i = 0, n = sql.Length;
			while (i < n)
			{
				char c = sql[i];
				if (char.IsWhiteSpace(c)) { i++; continue; }
				if (c == '-' && i + 1 < n && sql[i + 1] == '-') { while (i < n && sql[i] != '\n') i++; continue; }
				if (c == '/' && i + 1 < n && sql[i + 1] == '*') { int e = sql.IndexOf("*/", i + 2, StringComparison.Ordinal); i = e < 0 ? n : e + 2; continue; }
				int start = i;
				if ((c == 'N' || c == 'n') && i + 1 < n && sql[i + 1] == '\'') { i++; start = i; c = '\''; }
				if (c == '\'' || c == '[' || c == '"')
				{
					char close = c == '[' ? ']' : c;
					i++;
					while (i < n)
					{
						if (sql[i] == close) { if (i + 1 < n && sql[i + 1] == close) { i += 2; continue; } i++; break; }
						i++;
					}
					t.Add(new Tok(c == '\'' ? 's' : c == '[' ? 'b' : 'q', sql.Substring(start, i - start)));
					continue;
				}
				if (c == '@')
				{
					i++;
					while (i < n && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '@' || sql[i] == '#' || sql[i] == '$')) i++;
					t.Add(new Tok('p', sql.Substring(start, i - start)));
					continue;
				}
				if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(sql[i + 1])))
				{
					while (i < n && (char.IsDigit(sql[i]) || sql[i] == '.')) i++;
					if (i < n && (sql[i] == 'e' || sql[i] == 'E') && i + 1 < n && (char.IsDigit(sql[i + 1]) || sql[i + 1] == '-' || sql[i + 1] == '+'))
					{ i += 2; while (i < n && char.IsDigit(sql[i])) i++; }
					t.Add(new Tok('n', sql.Substring(start, i - start)));
					continue;
				}
				if (char.IsLetter(c) || c == '_' || c == '#')
				{
					while (i < n && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '#' || sql[i] == '$')) i++;
					t.Add(new Tok('w', sql.Substring(start, i - start)));
					continue;
				}
				if (i + 1 < n && Array.IndexOf(new[] { "<>", "<=", ">=", "!=", "!<", "!>", "||" }, sql.Substring(i, 2)) >= 0)
				{
					t.Add(new Tok('o', sql.Substring(i, 2)));
					i += 2;
					continue;
				}
				t.Add(new Tok('o', c.ToString()));
				i++;
			}
			return t;
		}

		#endregion

		#region Statement splitting

		/// <summary>
		/// Splits at top-level ';' and, inside DML, where a new INSERT/UPDATE/DELETE/SELECT/SET begins
		/// without one (T-SQL does not need the semicolon).
		/// </summary>
		private static List<List<Tok>> Split(List<Tok> toks)
		{
			List<List<Tok>> nList = new List<List<Tok>>();
			List<Tok> cur = new List<Tok>();
			int depth = 0;
			bool hasValues = false;
			foreach (Tok k in toks)
			{
				if (k.Is("(")) depth++;
				else if (k.Is(")")) depth--;
				if (depth == 0 && k.Is(";"))
				{
					if (cur.Count > 0) nList.Add(cur);
					cur = new List<Tok>(); hasValues = false;
					continue;
				}
				if (depth == 0 && cur.Count > 0 && k.K == 'w')
				{
					string first = cur[0].T.ToLowerInvariant();
					string w = k.T.ToLowerInvariant();
					bool dml = first == "insert" || first == "update" || first == "delete" || first == "select" || first == "set";
					bool split = false;
					if (dml && (w == "insert" || w == "update" || w == "delete"))
						split = true;
					else if (dml && w == "set")
						split = first != "update";
					else if (dml && w == "select")
					{
						Tok prev = cur[cur.Count - 1];
						bool setOp = prev.Is("union") || prev.Is("all") || prev.Is("except") || prev.Is("intersect");
						split = !setOp && (first != "insert" || hasValues);
					}
					if (split)
					{
						nList.Add(cur);
						cur = new List<Tok>(); hasValues = false;
					}
				}
				if (depth == 0 && k.Is("values")) hasValues = true;
				cur.Add(k);
			}
			if (cur.Count > 0) nList.Add(cur);
			return nList;
		}

		#endregion

		#region Rewriting

		private static SqlStatement Rewrite(List<Tok> t)
		{
			// SET followed by a word (SET NOCOUNT ON, SET IDENTITY_INSERT t ON) yields null Sql
			// and has no effect in this stub, unlike SQL Server; SET @var = ... is kept.
			string verb = t[0].K == 'w' ? t[0].T.ToLowerInvariant() : "";
			string second = t.Count > 1 ? t[1].T.ToLowerInvariant() : "";

			// Statements that mean nothing here
			if ((verb == "set" && t.Count > 1 && t[1].K == 'w') || verb == "use" || verb == "print" || verb == "go")
				return new SqlStatement { Verb = verb };
			if (verb == "begin" && (second == "tran" || second == "transaction"))
				return new SqlStatement { Sql = "BEGIN", Verb = "begin" };
			if ((verb == "commit" || verb == "rollback") && t.Count <= 3)
				return new SqlStatement { Sql = verb.ToUpperInvariant(), Verb = verb };
			// Only the DROP TABLE form is recognised; any other IF is passed to SQLite as written
			// and fails there, since SQLite has no IF statement, while SQL Server runs it.
			if (verb == "if")
			{
				// if exists(...) drop table x / if object_id('x') is not null drop table x
				for (int j = 0; j + 2 < t.Count; j++)
					if (t[j].Is("drop") && t[j + 1].Is("table"))
						return new SqlStatement { Sql = "DROP TABLE IF EXISTS " + t[j + 2].T, Verb = "drop" };
			}
			if (verb == "create" && second == "table")
				t = CreateTable(t);
			else if (verb == "create")
				t.RemoveAll(k => k.Is("clustered") || k.Is("nonclustered"));

			if (verb == "insert" && !(t.Count > 1 && t[1].Is("into")))
				t.Insert(1, new Tok('w', "into"));
			if (verb == "delete" && !(t.Count > 1 && t[1].Is("from")))
				t.Insert(1, new Tok('w', "from"));

			for (int i = 0; i < t.Count; i++)
			{
				Tok k = t[i];
				bool call = i + 1 < t.Count && t[i + 1].Is("(");
				string lw = k.K == 'w' ? k.T.ToLowerInvariant() : "";

				// A + becomes || only beside a string literal; column + column stays +, which
				// SQLite evaluates as numeric addition even on text, while SQL Server concatenates
				// two string columns.
				if (k.K == 's')
					t[i] = new Tok('s', DateLiteral(k.T));
				else if (k.K == 'p' && k.T.Equals("@@identity", StringComparison.OrdinalIgnoreCase))
					t[i] = new Tok('w', "last_insert_rowid()");
				else if (lw == "top" && i > 0 && (t[i - 1].Is("select") || t[i - 1].Is("distinct") || t[i - 1].Is("all")))
				{
					// TOP n / TOP (n) -> LIMIT n at the end of this SELECT (before the ')' closing a subquery)
					List<Tok> nCount = new List<Tok>();
					// Only the count after TOP moves to LIMIT; a following PERCENT or WITH TIES
					// stays in place and gets none of SQL Server's meaning.
					int j = i + 1;
					if (j < t.Count && t[j].Is("(")) { j++; while (j < t.Count && !t[j].Is(")")) nCount.Add(t[j++]); j++; }
					else if (j < t.Count) nCount.Add(t[j++]);
					t.RemoveRange(i, j - i);
					int depth = 0, e = i;
					for (; e < t.Count; e++)
					{
						if (t[e].Is("(")) depth++;
						else if (t[e].Is(")")) { if (depth == 0) break; depth--; }
					}
					t.Insert(e, new Tok('w', "LIMIT"));
					t.InsertRange(e + 1, nCount);
					i--;
				}
				else if ((lw == "scope_identity" || lw == "ident_current") && call)
				{
					// IDENT_CURRENT loses its table argument, so in this stub it gives this
					// connection's last inserted row in any table, unlike SQL Server's last
					// identity of the named table from any session.
					int j = Close(t, i + 1);
					t.RemoveRange(i, j - i + 1);
					t.Insert(i, new Tok('w', "last_insert_rowid()"));
				}
				else if ((lw == "getdate" || lw == "sysdatetime" || lw == "current_timestamp") && (call || lw == "current_timestamp"))
				{
					// All three become local time as text in the form yyyy-MM-dd HH:mm:ss.fff,
					// where SQL Server returns a datetime value.
					if (call) t.RemoveRange(i + 1, 2);
					t[i] = new Tok('w', NowExpr);
				}
				else if (lw == "isnull" && call)
					t[i] = new Tok('w', "ifnull");
				else if (lw == "left" && call)
					t[i] = new Tok('w', "tsql_left");
				else if (lw == "with" && call && i + 2 < t.Count && TableHints.Contains(t[i + 2].T))
				{
					// Hints such as NOLOCK or UPDLOCK are dropped with no replacement; SQLite
					// locks the whole database rather than rows or pages.
					t.RemoveRange(i, Close(t, i + 1) - i + 1);
					i--;
				}
				else if (lw == "collate" && i + 1 < t.Count)
					t[i + 1] = new Tok('w', "NOCASE");
				else if ((lw == "dbo" || k.T.Equals("[dbo]", StringComparison.OrdinalIgnoreCase)) && i + 1 < t.Count && t[i + 1].Is("."))
				{
					t.RemoveRange(i, 2);
					i--;
				}
				else if (k.Is("(") && i + 2 < t.Count && t[i + 1].Is("max") && t[i + 2].Is(")"))
				{
					t.RemoveRange(i, 3);
					i--;
				}
				else if (k.Is("+") && ((i > 0 && t[i - 1].K == 's') || (i + 1 < t.Count && t[i + 1].K == 's')))
					t[i] = new Tok('o', "||");
			}

			SqlStatement s = new SqlStatement { Verb = verb };
			StringBuilder sb = new StringBuilder();
			foreach (Tok k in t)
			{
				if (sb.Length > 0) sb.Append(' ');
				if (k.K == 'p')
				{
					string p = k.T.ToLowerInvariant();
					if (!s.Params.Contains(p)) s.Params.Add(p);
					sb.Append(p);
				}
				else sb.Append(k.T);
			}
			s.Sql = sb.ToString();
			return s;
		}

		/// <summary>Index of the ')' matching the '(' at open.</summary>
		private static int Close(List<Tok> t, int open)
		{
			int depth = 0;
			for (int i = open; i < t.Count; i++)
			{
				if (t[i].Is("(")) depth++;
				else if (t[i].Is(")") && --depth == 0) return i;
			}
			return t.Count - 1;
		}

		/// <summary>
		/// CREATE TABLE: IDENTITY column -> INTEGER PRIMARY KEY AUTOINCREMENT, text columns COLLATE NOCASE,
		/// CLUSTERED / WITH(...) / ON [PRIMARY] dropped.
		/// </summary>
		private static List<Tok> CreateTable(List<Tok> t)
		{
			int open = t.FindIndex(k => k.Is("("));
			if (open < 0) return t;
			int close = Close(t, open);

			// Column definitions, split at top-level commas
			List<List<Tok>> items = new List<List<Tok>>();
			List<Tok> cur = new List<Tok>();
			int depth = 0;
			for (int i = open + 1; i < close; i++)
			{
				if (t[i].Is("(")) depth++;
				else if (t[i].Is(")")) depth--;
				if (depth == 0 && t[i].Is(",")) { items.Add(cur); cur = new List<Tok>(); continue; }
				cur.Add(t[i]);
			}
			if (cur.Count > 0) items.Add(cur);

			bool hasIdentity = items.Exists(e => e.Exists(k => k.Is("identity")));
			List<Tok> r = t.GetRange(0, open + 1);
			bool firstItem = true;
			foreach (List<Tok> e0 in items)
			{
				List<Tok> e = new List<Tok>(e0);
				e.RemoveAll(k => k.Is("clustered") || k.Is("nonclustered"));
				for (int i = 0; i < e.Count; i++)
					if (e[i].Is("with") && i + 1 < e.Count && e[i + 1].Is("(")) { e.RemoveRange(i, Close(e, i + 1) - i + 1); i--; }
					else if (e[i].Is("on") && i + 1 < e.Count && (e[i + 1].Is("primary") || e[i + 1].T.Equals("[PRIMARY]", StringComparison.OrdinalIgnoreCase))) { e.RemoveRange(i, 2); i--; }
				if (e.Count == 0) continue;
				bool constraint = e[0].Is("constraint") || e[0].Is("primary") || e[0].Is("unique") || e[0].Is("foreign") || e[0].Is("check");
				if (constraint && hasIdentity && e.Exists(k => k.Is("primary")))
					continue;
				if (!constraint && e.Count > 1)
				{
					if (e[1].K == 'b') e[1] = new Tok('w', e[1].T.Trim('[', ']'));
					int idx = e.FindIndex(k => k.Is("identity"));
					if (idx >= 0)
					{
						int end = idx + 1 < e.Count && e[idx + 1].Is("(") ? Close(e, idx + 1) : idx;
						// IDENTITY(seed, increment) is removed with its arguments and the column
						// type becomes INTEGER, so numbering starts at 1 and steps by 1 whatever
						// seed SQL Server would use.
						e.RemoveRange(idx, end - idx + 1);
						int pk = e.FindIndex(k => k.Is("primary"));
						if (pk >= 0) e.RemoveRange(pk, 2);
						e.RemoveAll(k => k.Is("replication"));   // NOT FOR REPLICATION
						int end2 = 2;
						if (e.Count > 2 && e[2].Is("(")) end2 = Close(e, 2) + 1;
						e.RemoveRange(1, end2 - 1);
						e.InsertRange(1, new[] { new Tok('w', "INTEGER"), new Tok('w', "PRIMARY"), new Tok('w', "KEY"), new Tok('w', "AUTOINCREMENT") });
					}
					else if (TextTypes.Contains(e[1].T) && !e.Exists(k => k.Is("collate")))
					{
						int at = 2;
						if (e.Count > 2 && e[2].Is("(")) at = Close(e, 2) + 1;
						e.InsertRange(at, new[] { new Tok('w', "COLLATE"), new Tok('w', "NOCASE") });
					}
				}
				if (!firstItem) r.Add(new Tok('o', ","));
				r.AddRange(e);
				firstItem = false;
			}
			r.Add(new Tok('o', ")"));
			return r;
		}

		/// <summary>
		/// A literal written from DateTime.ToString() in the culture's format ('12/13/2026 12:06:13 PM',
		/// '2026/12/13 12:06:13') becomes 'yyyy-MM-dd HH:mm:ss.fff' so stored dates sort and read back.
		/// </summary>
		private static string DateLiteral(string lit)
		{
			string v = lit.Substring(1, lit.Length - 2);
			if (v.Length < 8 || v.Length > 40 || !Regex.IsMatch(v, @"^\d{1,4}/\d{1,2}/\d{1,4}( +\d{1,2}:\d{2}(:\d{2}(\.\d+)?)?( *[AaPp][Mm])?)?$"))
				return lit;
			DateTime d;
			if (!TryParseDate(v, out d)) return lit;
			return "'" + FormatDate(d) + "'";
		}

		#endregion

		#region Dates

		public static string FormatDate(DateTime d)
		{
			return d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
		}

		/// <summary>Reads a date stored as text in any of the forms that may reach the database.</summary>
		public static bool TryParseDate(string v, out DateTime d)
		{
			v = v.Trim();
			return DateTime.TryParseExact(v, new[] { "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm", "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss.FFFFFFF" },
					CultureInfo.InvariantCulture, DateTimeStyles.None, out d)
				|| DateTime.TryParse(v, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)
				|| DateTime.TryParse(v, CultureInfo.CurrentCulture, DateTimeStyles.None, out d);
		}

		#endregion

		#region SQLite functions

		public static void RegisterFunctions()
		{
			SqliteFunction.RegisterFunction(typeof(LenFunction));
			SqliteFunction.RegisterFunction(typeof(IsNumericFunction));
			SqliteFunction.RegisterFunction(typeof(LeftFunction));
		}

		private static string Str(object o) { return o == null || o is DBNull ? null : Convert.ToString(o, CultureInfo.InvariantCulture); }

		[SqliteFunction(Name = "LEN", Arguments = 1, FuncType = FunctionType.Scalar)]
		private sealed class LenFunction : SqliteFunction
		{
			public override object Invoke(object[] a) { string s = Str(a[0]); return s == null ? (object)null : (long)s.TrimEnd(' ').Length; }
		}

		[SqliteFunction(Name = "ISNUMERIC", Arguments = 1, FuncType = FunctionType.Scalar)]
		private sealed class IsNumericFunction : SqliteFunction
		{
			public override object Invoke(object[] a)
			{
				string s = Str(a[0]);
				double d;
				return s != null && s.Trim().Length > 0 && double.TryParse(s.Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out d) ? 1L : 0L;
			}
		}

		[SqliteFunction(Name = "TSQL_LEFT", Arguments = 2, FuncType = FunctionType.Scalar)]
		private sealed class LeftFunction : SqliteFunction
		{
			public override object Invoke(object[] a)
			{
				string s = Str(a[0]);
				if (s == null || a[1] == null || a[1] is DBNull) return null;
				// A negative length gives an empty string here, while SQL Server's LEFT raises an
				// error.
				int n = Math.Max(0, Convert.ToInt32(a[1]));
				return s.Substring(0, Math.Min(n, s.Length));
			}
		}

		#endregion
	}
}
