/*
 * Answers a SQL Server client over TDS on one TCP connection and runs each request against a
 * SQLite database. Run reads whole messages, dispatches them by packet type, and each handler
 * builds a token stream in a TokenWriter that Send splits into reply packets. LOGIN7 must come
 * before any batch or RPC, because Login opens the SQLite connection they use. T-SQL goes through
 * SqlTranslator, and result columns are typed from SQLite's declared types or from the values
 * themselves, not from a server catalog.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Mono.Data.Sqlite;

namespace Branovo.Stubs.SqlServer
{
	/// <summary>
	/// One client connection: the part of TDS 7.4 that Mono's SqlClient uses (PRELOGIN without TLS, LOGIN7,
	/// SQL batch, RPC sp_executesql, transaction manager requests, attention), each request run on this
	/// connection's own SQLite connection.
	/// </summary>
	internal sealed class TdsSession
	{
		private const byte PktBatch = 1, PktRpc = 3, PktReply = 4, PktAttention = 6, PktTm = 14, PktLogin = 16, PktPrelogin = 18;
		private const ushort DoneMore = 0x1, DoneError = 0x2, DoneInXact = 0x4, DoneCount = 0x10, DoneAttn = 0x20;
		private const byte TokColMeta = 0x81, TokRow = 0xD1, TokDone = 0xFD, TokDoneProc = 0xFE, TokDoneInProc = 0xFF,
			TokError = 0xAA, TokEnvChange = 0xE3, TokLoginAck = 0xAD, TokReturnStatus = 0x79;

		// SQL_Latin1_General_CP1_CI_AS
		private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
		private static readonly bool Trace = Environment.GetEnvironmentVariable("SQLSTANDIN_TRACE") == "1";
		private static int nSpidSeed = 50;
		private static long nTxSeed;

		private readonly TcpClient mClient;
		private readonly NetworkStream mStream;
		private readonly string mDbPath;
		private readonly int mSpid = Interlocked.Increment(ref nSpidSeed);
		private SqliteConnection mDb;
		private int mPacketSize = 4096;
		private byte[] mTxDescriptor;       // descriptor of the open transaction, null when none

		public TdsSession(TcpClient client, string dbPath)
		{
			mClient = client;
			mClient.NoDelay = true;
			mStream = client.GetStream();
			mDbPath = dbPath;
		}

		public void Run()
		{
			try
			{
				while (true)
				{
					byte type, status;
					byte[] msg = ReadMessage(out type, out status);
					if (msg == null) break;
					if (Trace)
						Console.WriteLine("[spid {0}] request type {1} status 0x{2:X2} length {3}", mSpid, type, status, msg.Length);
					if ((status & 0x08) != 0 && (status & 0x10) == 0)
						ResetConnection();
					switch (type)
					{
						case PktPrelogin: Prelogin(); break;
						case PktLogin: Login(msg); break;
						case PktBatch: Batch(msg); break;
						case PktRpc: Rpc(msg); break;
						case PktTm: TransactionManager(msg); break;
						case PktAttention:
							{
								TokenWriter w = new TokenWriter();
								w.Done(TokDone, DoneAttn, 0, 0);
								Send(w);
								break;
							}
						default:
							Console.WriteLine("[spid {0}] unsupported packet type {1}", mSpid, type);
							return;
					}
				}
			}
			catch (IOException) { }
			catch (SocketException) { }
			catch (Exception e) { Console.WriteLine("[spid {0}] {1}", mSpid, e); }
			finally
			{
				if (mDb != null) mDb.Dispose();
				mClient.Close();
			}
		}

		#region Packets

		private byte[] ReadExact(int n)
		{
			byte[] b = new byte[n];
			int off = 0;
			while (off < n)
			{
				int r = mStream.Read(b, off, n - off);
				if (r <= 0) return null;
				off += r;
			}
			return b;
		}

		/// <summary>Reads packets up to the one marked end-of-message; returns the joined payload.</summary>
		private byte[] ReadMessage(out byte type, out byte status)
		{
			type = 0; status = 0;
			MemoryStream ms = new MemoryStream();
			bool first = true;
			while (true)
			{
				byte[] h = ReadExact(8);
				if (h == null) return null;
				int len = (h[2] << 8) | h[3];
				byte[] body = ReadExact(len - 8);
				if (body == null) return null;
				if (first) { type = h[0]; status = h[1]; first = false; }
				ms.Write(body, 0, body.Length);
				if ((h[1] & 0x01) != 0) return ms.ToArray();
			}
		}

		private void Send(TokenWriter w) { Send(w.ToArray()); }

		private void Send(byte[] data)
		{
			int max = mPacketSize - 8, off = 0;
			byte id = 1;
			do
			{
				int n = Math.Min(max, data.Length - off);
				byte[] p = new byte[n + 8];
				p[0] = PktReply;
				p[1] = (byte)(off + n >= data.Length ? 1 : 0);
				p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8);
				p[4] = (byte)(mSpid >> 8); p[5] = (byte)mSpid;
				p[6] = id++;
				Buffer.BlockCopy(data, off, p, 8, n);
				mStream.Write(p, 0, p.Length);
				off += n;
			} while (off < data.Length);
			mStream.Flush();
		}

		#endregion

		#region Login

		private void Prelogin()
		{
			// VERSION 11.0.2100, ENCRYPTION = NOT_SUP (2), INSTOPT 0, MARS 0
			byte[][] opts = { new byte[] { 11, 0, 0x08, 0x34, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[] { 0 } };
			// Encryption is answered as not supported, so no TLS handshake follows, whereas SQL
			// Server can negotiate TLS at this step.
			byte[] ids = { 0, 1, 2, 4 };
			MemoryStream ms = new MemoryStream();
			int offset = ids.Length * 5 + 1;
			for (int i = 0; i < ids.Length; i++)
			{
				ms.WriteByte(ids[i]);
				ms.WriteByte((byte)(offset >> 8)); ms.WriteByte((byte)offset);
				ms.WriteByte(0); ms.WriteByte((byte)opts[i].Length);
				offset += opts[i].Length;
			}
			ms.WriteByte(0xFF);
			foreach (byte[] o in opts) ms.Write(o, 0, o.Length);
			Send(ms.ToArray());
		}

		private void Login(byte[] m)
		{
			int size = BitConverter.ToInt32(m, 8);
			// The user name is only logged and the password is never read, so every LOGIN7
			// succeeds; SQL Server rejects bad credentials with error 18456.
			string database = LoginString(m, 68);
			string user = LoginString(m, 40);
			if (string.IsNullOrEmpty(database)) database = "Branovo";

			TokenWriter w = new TokenWriter();
			w.EnvChange(1, database, "master");
			w.EnvChangeBytes(7, Collation, new byte[0]);

			// LOGINACK: interface SQL_TSQL, TDS 7.4, program name, version 11.0.2100
			byte[] name = Encoding.Unicode.GetBytes("Microsoft SQL Server");
			w.Byte(TokLoginAck);
			w.UShort(1 + 4 + 1 + name.Length + 4);
			w.Byte(1);
			w.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
			w.Byte((byte)(name.Length / 2)); w.Bytes(name);
			w.Bytes(new byte[] { 11, 0, 0x08, 0x34 });

			if (size >= 512 && size <= 32767) mPacketSize = size;
			w.EnvChange(4, mPacketSize.ToString(CultureInfo.InvariantCulture), "4096");
			w.Done(TokDone, 0, 0, 0);

			mDb = Program.OpenDatabase(mDbPath);
			Send(w);
			Console.WriteLine("[spid {0}] login {1} / {2}", mSpid, user, database);
		}

		private static string LoginString(byte[] m, int at)
		{
			int ib = BitConverter.ToUInt16(m, at), cch = BitConverter.ToUInt16(m, at + 2);
			return cch == 0 || ib + cch * 2 > m.Length ? "" : Encoding.Unicode.GetString(m, ib, cch * 2);
		}

		#endregion

		#region Requests

		/// <summary>Skips ALL_HEADERS (TDS 7.2+ puts it before batch, RPC and TM requests).</summary>
		private static int SkipAllHeaders(byte[] m)
		{
			if (m.Length < 4) return 0;
			int total = BitConverter.ToInt32(m, 0);
			return total >= 4 && total <= m.Length ? total : 0;
		}

		private void Batch(byte[] m)
		{
			int off = SkipAllHeaders(m);
			string sql = Encoding.Unicode.GetString(m, off, m.Length - off);
			if (Trace)
				Console.WriteLine("[spid {0}] batch: {1}", mSpid, sql);
			TokenWriter w = new TokenWriter();
			Execute(w, sql, new Dictionary<string, object>(), false);
			w.Done(TokDone, TxFlag(), 0, 0);
			Send(w);
		}

		private void Rpc(byte[] m)
		{
			TdsReader r = new TdsReader(m, SkipAllHeaders(m));
			ushort nameLen = r.UShort();
			string proc = nameLen == 0xFFFF ? "#" + r.UShort() : r.Chars(nameLen);
			r.UShort();   // option flags

			List<KeyValuePair<string, object>> args = new List<KeyValuePair<string, object>>();
			while (r.Pos < m.Length && m[r.Pos] != 0x80 && m[r.Pos] != 0xFF)
			{
				string pname = r.Chars(r.Byte());
				r.Byte();   // status flags
				args.Add(new KeyValuePair<string, object>(pname, r.TypedValue()));
			}

			if (Trace)
				Console.WriteLine("[spid {0}] rpc {1}: {2}", mSpid, proc, args.Count > 0 ? args[0].Value : "");
			TokenWriter w = new TokenWriter();
			// Only sp_executesql runs here, called by name or as procedure id 10. Any other
			// procedure gets error 2812, where SQL Server would run it.
			if ((proc == "#10" || proc.EndsWith("sp_executesql", StringComparison.OrdinalIgnoreCase)) && args.Count > 0)
			{
				Dictionary<string, object> prms = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
				for (int i = 2; i < args.Count; i++)
					prms[args[i].Key.ToLowerInvariant()] = args[i].Value;
				Execute(w, Convert.ToString(args[0].Value), prms, true);
			}
			else
				Error(w, 2812, "Could not find stored procedure '" + proc + "'.", proc);
			// The return status is always 0 and no OUTPUT parameter values are sent back; SQL
			// Server returns the procedure's real status and its output values.
			w.Byte(TokReturnStatus); w.Int(0);
			w.Done(TokDoneProc, TxFlag(), 0, 0);
			Send(w);
		}

		private void TransactionManager(byte[] m)
		{
			TdsReader r = new TdsReader(m, SkipAllHeaders(m));
			ushort request = r.UShort();
			if (Trace)
				Console.WriteLine("[spid {0}] TM request {1}", mSpid, request);
			TokenWriter w = new TokenWriter();
			try
			{
				switch (request)
				{
					case 5:     // TM_BEGIN_XACT
						BeginTx(w);
						break;
					case 7:     // TM_COMMIT_XACT
					case 8:     // TM_ROLLBACK_XACT
						{
							r.Chars(r.Byte());
							byte flags = r.Pos < m.Length ? r.Byte() : (byte)0;
							EndTx(w, request == 7);
							if ((flags & 1) != 0) BeginTx(w);
							break;
						}
					// A save request sets no savepoint here, where SQL Server would create one
					// that a later rollback could return to.
					case 9:     // TM_SAVE_XACT
						break;
					// Any other request gets error 8525, including distributed transaction
					// requests, which SQL Server can handle.
					default:
						Error(w, 8525, "Distributed transactions are not supported by this stand-in (TM request " + request + ").", "");
						break;
				}
			}
			catch (SqliteException e)
			{
				Error(w, 3902, e.Message, "");
			}
			w.Done(TokDone, TxFlag(), 0, 0);
			Send(w);
		}

		private void BeginTx(TokenWriter w)
		{
			// A second begin reuses the open transaction, so one commit ends everything. SQL
			// Server instead counts nested begins in @@TRANCOUNT, and only the outermost commit
			// ends the transaction.
			if (mTxDescriptor == null)
			{
				// BEGIN IMMEDIATE takes SQLite's write lock at once, so other sessions cannot
				// start writing until this transaction ends. SQL Server locks only the rows and
				// pages that are touched.
				Exec("BEGIN IMMEDIATE");
				mTxDescriptor = BitConverter.GetBytes(Interlocked.Increment(ref nTxSeed));
			}
			w.EnvChangeBytes(8, mTxDescriptor, new byte[0]);
		}

		private void EndTx(TokenWriter w, bool commit)
		{
			byte[] old = mTxDescriptor ?? new byte[8];
			if (mTxDescriptor != null)
			{
				mTxDescriptor = null;
				Exec(commit ? "COMMIT" : "ROLLBACK");
			}
			w.EnvChangeBytes((byte)(commit ? 9 : 10), new byte[0], old);
		}

		/// <summary>The reset-connection flag on a pooled connection's first packet: drop an open transaction.</summary>
		private void ResetConnection()
		{
			// Only an open transaction is dropped. SQL Server's connection reset also clears
			// session settings and temporary objects.
			if (mTxDescriptor != null && mDb != null)
			{
				mTxDescriptor = null;
				try { Exec("ROLLBACK"); } catch (SqliteException) { }
			}
		}

		private ushort TxFlag() { return mTxDescriptor != null ? DoneInXact : (ushort)0; }

		private void Exec(string sql)
		{
			using (SqliteCommand c = mDb.CreateCommand())
			{
				c.CommandText = sql;
				c.ExecuteNonQuery();
			}
		}

		#endregion

		#region Execution

		/// <summary>Runs each translated statement; writes results, counts (DONE/DONEINPROC with DONE_MORE) or the error.</summary>
		private void Execute(TokenWriter w, string tsql, Dictionary<string, object> prms, bool inProc)
		{
			byte doneTok = inProc ? TokDoneInProc : TokDone;
			List<SqlStatement> list;
			try { list = SqlTranslator.Translate(tsql); }
			catch (Exception e) { Error(w, 102, "Incorrect syntax: " + e.Message, tsql); return; }

			foreach (SqlStatement s in list)
			{
				if (s.Sql == null) continue;
				try
				{
					using (SqliteCommand c = mDb.CreateCommand())
					{
						c.CommandText = s.Sql;
						foreach (string p in s.Params)
						{
							object v;
							if (!prms.TryGetValue(p, out v))
								throw new TdsError(137, "Must declare the scalar variable \"" + p + "\".");
							c.Parameters.Add(new SqliteParameter(p, ToSqlite(v)));
						}
						using (SqliteDataReader rd = c.ExecuteReader())
						{
							if (rd.FieldCount > 0)
							{
								int rows = WriteResult(w, rd);
								w.Done(doneTok, (ushort)(DoneMore | DoneCount | TxFlag()), 0xC1, rows);
							}
							else
							{
								rd.Close();
								bool dml = s.Verb == "insert" || s.Verb == "update" || s.Verb == "delete";
								ushort cmd = s.Verb == "insert" ? (ushort)0xC3 : s.Verb == "delete" ? (ushort)0xC4 : s.Verb == "update" ? (ushort)0xC5 : (ushort)0;
								w.Done(doneTok, (ushort)(DoneMore | (dml ? DoneCount : 0) | TxFlag()), cmd, dml ? Math.Max(0, rd.RecordsAffected) : 0);
							}
						}
					}
				}
				catch (Exception e)
				{
					TdsError te = e as TdsError;
					int number = te != null ? te.Number : ErrorNumber(e.Message);
					string msg = e.Message.Replace("SQLite error\r\n", "").Replace("SQLite error\n", "").Trim();
					Console.WriteLine("[spid {0}] refused: {1}\n    T-SQL:  {2}\n    SQLite: {3}", mSpid, msg, tsql.Trim(), s.Sql);
					Error(w, number, msg, s.Sql);
					w.Done(doneTok, (ushort)(DoneError | DoneMore | TxFlag()), 0, 0);
					return;
				}
			}
		}

		private sealed class TdsError : Exception
		{
			public readonly int Number;
			public TdsError(int number, string message) : base(message) { Number = number; }
		}

		/// <summary>
		/// SQLite messages are matched to SQL Server error numbers by their text. Anything that
		/// does not match gets 50000, the number SQL Server uses for errors raised by users.
		/// </summary>
		private static int ErrorNumber(string msg)
		{
			if (msg.Contains("no such table")) return 208;
			if (msg.Contains("no such column")) return 207;
			if (msg.Contains("UNIQUE constraint")) return 2627;
			if (msg.Contains("NOT NULL constraint")) return 515;
			if (msg.Contains("syntax error")) return 102;
			return 50000;
		}

		private void Error(TokenWriter w, int number, string msg, string proc)
		{
			byte[] text = Encoding.Unicode.GetBytes(msg);
			byte[] server = Encoding.Unicode.GetBytes("SqlServerStandIn");
			w.Byte(TokError);
			w.UShort(4 + 1 + 1 + 2 + text.Length + 1 + server.Length + 1 + 4);
			w.Int(number);
			w.Byte(1);      // state
			w.Byte(16);     // class
			w.UShort(text.Length / 2); w.Bytes(text);
			w.Byte((byte)(server.Length / 2)); w.Bytes(server);
			w.Byte(0);      // proc name
			w.Int(1);       // line
		}

		/// <summary>Parameter values as SQLite stores them: dates as 'yyyy-MM-dd HH:mm:ss.fff', bit as 0/1.</summary>
		private static object ToSqlite(object v)
		{
			if (v == null) return DBNull.Value;
			if (v is DateTime) return SqlTranslator.FormatDate((DateTime)v);
			if (v is DateTimeOffset) return SqlTranslator.FormatDate(((DateTimeOffset)v).DateTime);
			if (v is bool) return (bool)v ? 1L : 0L;
			if (v is decimal) { decimal d = (decimal)v; return d == decimal.Truncate(d) && Math.Abs(d) < long.MaxValue ? (object)(long)d : (double)d; }
			if (v is Guid) return v.ToString().ToUpperInvariant();
			return v;
		}

		#endregion

		#region Result sets

		private enum ColType { Int, BigInt, Bit, DateTime, Float, NVarChar, VarBinary }

		/// <summary>
		/// Buffers the rows, types each column from its declared type (or from its values when it is computed),
		/// then writes COLMETADATA and ROW tokens. Returns the row count.
		/// </summary>
		private int WriteResult(TokenWriter w, SqliteDataReader rd)
		{
			int n = rd.FieldCount;
			string[] names = new string[n], decl = new string[n];
			for (int i = 0; i < n; i++)
			{
				names[i] = rd.GetName(i);
				decl[i] = (rd.GetDataTypeName(i) ?? "").ToLowerInvariant();
			}
			List<object[]> rows = new List<object[]>();
			while (rd.Read())
			{
				object[] row = new object[n];
				for (int i = 0; i < n; i++)
				{
					if (rd.IsDBNull(i)) { row[i] = null; continue; }
					try { row[i] = rd.GetValue(i); }
					catch (Exception) { row[i] = rd.GetString(i); }
					if (row[i] is DBNull) row[i] = null;
				}
				rows.Add(row);
			}

			ColType[] types = new ColType[n];
			for (int i = 0; i < n; i++)
			{
				types[i] = TypeOf(decl[i], rows, i);
				for (int j = 0; j < rows.Count; j++)
					rows[j][i] = Coerce(rows[j][i], ref types[i], rows, i);
			}

			w.Byte(TokColMeta);
			w.UShort(n);
			for (int i = 0; i < n; i++)
			{
				w.Int(0);           // user type
				// Every column is reported as nullable, even one SQLite declares NOT NULL.
				w.UShort(0x0009);   // nullable, updateable unknown
				switch (types[i])
				{
					case ColType.Int: w.Byte(0x26); w.Byte(4); break;
					case ColType.BigInt: w.Byte(0x26); w.Byte(8); break;
					case ColType.Bit: w.Byte(0x68); w.Byte(1); break;
					case ColType.DateTime: w.Byte(0x6F); w.Byte(8); break;
					case ColType.Float: w.Byte(0x6D); w.Byte(8); break;
					case ColType.VarBinary: w.Byte(0xA5); w.UShort(0xFFFF); break;
					default: w.Byte(0xE7); w.UShort(0xFFFF); w.Bytes(Collation); break;
				}
				w.BVarChar(names[i]);
			}
			foreach (object[] row in rows)
			{
				w.Byte(TokRow);
				for (int i = 0; i < n; i++)
				{
					object v = row[i];
					switch (types[i])
					{
						case ColType.Int:
							if (v == null) w.Byte(0); else { w.Byte(4); w.Int((int)(long)v); }
							break;
						case ColType.BigInt:
							if (v == null) w.Byte(0); else { w.Byte(8); w.Bytes(BitConverter.GetBytes((long)v)); }
							break;
						case ColType.Bit:
							if (v == null) w.Byte(0); else { w.Byte(1); w.Byte((byte)((bool)v ? 1 : 0)); }
							break;
						case ColType.Float:
							if (v == null) w.Byte(0); else { w.Byte(8); w.Bytes(BitConverter.GetBytes((double)v)); }
							break;
						case ColType.DateTime:
							if (v == null) w.Byte(0); else { w.Byte(8); w.DateTime((DateTime)v); }
							break;
						case ColType.VarBinary:
							w.Plp(v == null ? null : (byte[])v);
							break;
						default:
							w.Plp(v == null ? null : Encoding.Unicode.GetBytes((string)v));
							break;
					}
				}
			}
			return rows.Count;
		}

		private static ColType TypeOf(string decl, List<object[]> rows, int col)
		{
			if (decl.Contains("bigint")) return ColType.BigInt;
			if (decl.Contains("int")) return ColType.Int;
			if (decl.Contains("bit") || decl.Contains("bool")) return ColType.Bit;
			if (decl.Contains("date") || decl.Contains("time")) return ColType.DateTime;
			if (decl.Contains("float") || decl.Contains("real") || decl.Contains("double") || decl.Contains("dec") || decl.Contains("numeric") || decl.Contains("money")) return ColType.Float;
			if (decl.Contains("char") || decl.Contains("text") || decl.Contains("clob") || decl.Contains("xml") || decl.Contains("unique")) return ColType.NVarChar;
			if (decl.Contains("blob") || decl.Contains("binary") || decl.Contains("image")) return ColType.VarBinary;

			// Computed column: typed from its values; integers that fit in Int32 are int (count(*), last_insert_rowid(), max(int column))
			ColType t = ColType.NVarChar;
			bool any = false;
			foreach (object[] row in rows)
			{
				object v = row[col];
				if (v == null) continue;
				ColType vt = v is long || v is int || v is short || v is byte ? ColType.Int
					: v is double || v is float || v is decimal ? ColType.Float
					: v is bool ? ColType.Bit
					: v is DateTime ? ColType.DateTime
					: v is byte[] ? ColType.VarBinary : ColType.NVarChar;
				if (!any) { t = vt; any = true; }
				else if (t != vt)
				{
					if ((t == ColType.Int && vt == ColType.Float) || (t == ColType.Float && vt == ColType.Int)) t = ColType.Float;
					else return ColType.NVarChar;
				}
			}
			return t;
		}

		/// <summary>Converts one value to the column's type; a value that does not fit widens the column (int -> bigint -> text).</summary>
		private static object Coerce(object v, ref ColType t, List<object[]> rows, int col)
		{
			if (v == null) return null;
			// SQL Server reads '' as 0 in a number column and as 1900-01-01 in a datetime column
			if (v is string && ((string)v).Trim().Length == 0 && t != ColType.NVarChar && t != ColType.VarBinary)
				v = t == ColType.DateTime ? (object)new DateTime(1900, 1, 1) : 0L;
			switch (t)
			{
				case ColType.Int:
				case ColType.BigInt:
					{
						long l;
						if (v is bool) l = (bool)v ? 1 : 0;
						else if (v is string) { if (!long.TryParse((string)v, NumberStyles.Integer, CultureInfo.InvariantCulture, out l)) return Widen(ref t, rows, col, v); }
						else if (v is double || v is float || v is decimal)
						{
							double d = Convert.ToDouble(v);
							if (d != Math.Floor(d)) return Widen(ref t, rows, col, v);
							l = (long)d;
						}
						else if (v is DateTime || v is byte[]) return Widen(ref t, rows, col, v);
						else l = Convert.ToInt64(v);
						if (t == ColType.Int && (l < int.MinValue || l > int.MaxValue)) t = ColType.BigInt;
						return l;
					}
				case ColType.Bit:
					{
						if (v is bool) return v;
						string s = Convert.ToString(v, CultureInfo.InvariantCulture).Trim();
						if (s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase)) return true;
						if (s == "0" || s.Equals("false", StringComparison.OrdinalIgnoreCase)) return false;
						return Widen(ref t, rows, col, v);
					}
				case ColType.Float:
					{
						double d;
						if (v is string) { if (!double.TryParse((string)v, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return Widen(ref t, rows, col, v); return d; }
						if (v is DateTime || v is byte[]) return Widen(ref t, rows, col, v);
						return Convert.ToDouble(v);
					}
				case ColType.DateTime:
					{
						if (v is DateTime) return v;
						DateTime d;
						if (v is string && SqlTranslator.TryParseDate((string)v, out d)) return d;
						return Widen(ref t, rows, col, v);
					}
				case ColType.VarBinary:
					return v as byte[] ?? Encoding.UTF8.GetBytes(Convert.ToString(v, CultureInfo.InvariantCulture));
				default:
					return Text(v);
			}
		}

		/// <summary>A value that does not fit: the whole column becomes text (rows already done are turned back to text).</summary>
		private static object Widen(ref ColType t, List<object[]> rows, int col, object v)
		{
			t = ColType.NVarChar;
			foreach (object[] row in rows)
				if (row[col] != null) row[col] = Text(row[col]);
			return Text(v);
		}

		private static string Text(object v)
		{
			if (v is DateTime) return SqlTranslator.FormatDate((DateTime)v);
			if (v is bool) return (bool)v ? "1" : "0";
			if (v is byte[]) return Encoding.UTF8.GetString((byte[])v);
			return Convert.ToString(v, CultureInfo.InvariantCulture);
		}

		#endregion
	}

	/// <summary>Little-endian token stream writer.</summary>
	internal sealed class TokenWriter
	{
		private readonly MemoryStream mMs = new MemoryStream();

		public byte[] ToArray() { return mMs.ToArray(); }
		public void Byte(byte b) { mMs.WriteByte(b); }
		public void Bytes(byte[] b) { mMs.Write(b, 0, b.Length); }
		public void UShort(int v) { Byte((byte)v); Byte((byte)(v >> 8)); }
		public void Int(int v) { Bytes(BitConverter.GetBytes(v)); }
		public void BVarChar(string s) { byte[] b = Encoding.Unicode.GetBytes(s ?? ""); Byte((byte)(b.Length / 2)); Bytes(b); }

		public void Done(byte token, ushort status, ushort curCmd, long rows)
		{
			Byte(token); UShort(status); UShort(curCmd); Bytes(BitConverter.GetBytes(rows));
		}

		public void EnvChange(byte type, string newValue, string oldValue)
		{
			byte[] n = Encoding.Unicode.GetBytes(newValue), o = Encoding.Unicode.GetBytes(oldValue);
			Byte(0xE3); UShort(1 + 1 + n.Length + 1 + o.Length); Byte(type);
			Byte((byte)(n.Length / 2)); Bytes(n); Byte((byte)(o.Length / 2)); Bytes(o);
		}

		public void EnvChangeBytes(byte type, byte[] newValue, byte[] oldValue)
		{
			Byte(0xE3); UShort(1 + 1 + newValue.Length + 1 + oldValue.Length); Byte(type);
			Byte((byte)newValue.Length); Bytes(newValue); Byte((byte)oldValue.Length); Bytes(oldValue);
		}

		/// <summary>PLP value (nvarchar(max), varbinary(max)): total length, one chunk, terminator.</summary>
		public void Plp(byte[] data)
		{
			if (data == null) { Bytes(BitConverter.GetBytes(ulong.MaxValue)); return; }
			Bytes(BitConverter.GetBytes((long)data.Length));
			if (data.Length > 0) { Int(data.Length); Bytes(data); }
			Int(0);
		}

		/// <summary>datetime: days since 1900-01-01 and 1/300 seconds since midnight.</summary>
		public void DateTime(DateTime d)
		{
			// Dates before 1753-01-01 are moved to that day instead of being refused, since SQL
			// Server's datetime type cannot hold them.
			if (d < new System.DateTime(1753, 1, 1)) d = new System.DateTime(1753, 1, 1);
			int days = (int)(d.Date - new System.DateTime(1900, 1, 1)).TotalDays;
			long ticks = (long)Math.Round(d.TimeOfDay.Ticks / (TimeSpan.TicksPerMillisecond * 10 / 3.0));
			if (ticks >= 25920000) { days++; ticks = 0; }
			Int(days); Int((int)ticks);
		}
	}

	/// <summary>Reads RPC parameters (TYPE_INFO and value) from a request.</summary>
	internal sealed class TdsReader
	{
		private readonly byte[] mData;
		public int Pos;

		public TdsReader(byte[] data, int pos) { mData = data; Pos = pos; }

		public byte Byte() { return mData[Pos++]; }
		public ushort UShort() { ushort v = BitConverter.ToUInt16(mData, Pos); Pos += 2; return v; }
		public int Int() { int v = BitConverter.ToInt32(mData, Pos); Pos += 4; return v; }
		public byte[] Bytes(int n) { byte[] b = new byte[n]; Buffer.BlockCopy(mData, Pos, b, 0, n); Pos += n; return b; }
		public string Chars(int n) { string s = Encoding.Unicode.GetString(mData, Pos, n * 2); Pos += n * 2; return s; }

		/// <summary>TYPE_INFO then the value; null for SQL NULL.</summary>
		public object TypedValue()
		{
			byte type = Byte();
			switch (type)
			{
				case 0x1F: return null;                                         // NULL
				case 0x30: return (long)Byte();                                 // INT1
				case 0x32: return Byte() != 0;                                  // BIT
				case 0x34: return (long)BitConverter.ToInt16(Bytes(2), 0);      // INT2
				case 0x38: return (long)Int();                                  // INT4
				case 0x7F: return BitConverter.ToInt64(Bytes(8), 0);            // INT8
				case 0x3E: return BitConverter.ToDouble(Bytes(8), 0);           // FLT8
				case 0x3B: return (double)BitConverter.ToSingle(Bytes(4), 0);   // FLT4
				case 0x3D: return DateTime8(Bytes(8));                          // DATETIME
				case 0x26: case 0x68: case 0x6D: case 0x6F: case 0x6E: case 0x24:  // INTN BITN FLTN DATETIMN MONEYN GUID
					{
						Byte();
						int len = Byte();
						if (len == 0) return null;
						byte[] b = Bytes(len);
						if (type == 0x26) return len == 1 ? b[0] : len == 2 ? BitConverter.ToInt16(b, 0) : len == 4 ? BitConverter.ToInt32(b, 0) : BitConverter.ToInt64(b, 0);
						if (type == 0x68) return b[0] != 0;
						if (type == 0x6D) return len == 4 ? BitConverter.ToSingle(b, 0) : BitConverter.ToDouble(b, 0);
						if (type == 0x6F) return len == 4 ? new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(b, 0)).AddMinutes(BitConverter.ToUInt16(b, 2)) : DateTime8(b);
						if (type == 0x6E) return len == 4 ? BitConverter.ToInt32(b, 0) / 10000m : (((long)BitConverter.ToInt32(b, 0) << 32) | BitConverter.ToUInt32(b, 4)) / 10000m;
						return new Guid(b);
					}
				case 0x6A: case 0x6C:                                           // DECIMALN NUMERICN
					{
						Byte(); Byte(); int scale = Byte();
						int len = Byte();
						if (len == 0) return null;
						int sign = Byte();
						byte[] b = Bytes(len - 1);
						decimal v = 0;
						for (int i = b.Length - 1; i >= 0; i--) v = v * 256 + b[i];
						for (int i = 0; i < scale; i++) v /= 10;
						return sign == 0 ? -v : v;
					}
				case 0x28:                                                      // DATEN
					{
						int len = Byte();
						return len == 0 ? null : (object)Date3(Bytes(3));
					}
				case 0x29: case 0x2A: case 0x2B:                                // TIMEN DATETIME2N DATETIMEOFFSETN
					{
						int scale = Byte();
						int len = Byte();
						if (len == 0) return null;
						int tlen = scale <= 2 ? 3 : scale <= 4 ? 4 : 5;
						byte[] tb = Bytes(tlen);
						long units = 0;
						for (int i = tlen - 1; i >= 0; i--) units = units * 256 + tb[i];
						for (int i = scale; i < 7; i++) units *= 10;
						if (type == 0x29) return new DateTime(units).ToString("HH:mm:ss.fffffff", CultureInfo.InvariantCulture);
						DateTime d = Date3(Bytes(3)).AddTicks(units);
						if (type == 0x2B) { short offset = BitConverter.ToInt16(Bytes(2), 0); d = d.AddMinutes(offset); }
						return d;
					}
				case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD:   // NVARCHAR NCHAR VARCHAR CHAR VARBINARY BINARY
					{
						int max = UShort();
						bool chars = type != 0xA5 && type != 0xAD;
						if (chars) Bytes(5);   // collation
						byte[] b;
						if (max == 0xFFFF) b = Plp();
						else
						{
							int len = UShort();
							b = len == 0xFFFF ? null : Bytes(len);
						}
						if (b == null) return null;
						if (!chars) return b;
						return type == 0xE7 || type == 0xEF ? Encoding.Unicode.GetString(b) : Encoding.GetEncoding(28591).GetString(b);
					}
				case 0x63: case 0x23: case 0x22:                                // NTEXT TEXT IMAGE
					{
						Int();
						if (type != 0x22) Bytes(5);
						int len = Int();
						if (len == -1) return null;
						byte[] b = Bytes(len);
						return type == 0x63 ? Encoding.Unicode.GetString(b) : type == 0x23 ? Encoding.GetEncoding(28591).GetString(b) : (object)b;
					}
				default:
					// Parameter types not listed above, such as xml or sql_variant, throw here.
					// The exception is not caught in Rpc, so Run logs it and closes the whole
					// connection.
					throw new NotSupportedException("parameter type 0x" + type.ToString("X2"));
			}
		}

		private byte[] Plp()
		{
			ulong total = BitConverter.ToUInt64(mData, Pos);
			Pos += 8;
			if (total == ulong.MaxValue) return null;
			MemoryStream ms = new MemoryStream();
			while (true)
			{
				int chunk = Int();
				if (chunk == 0) break;
				ms.Write(mData, Pos, chunk);
				Pos += chunk;
			}
			return ms.ToArray();
		}

		private static DateTime DateTime8(byte[] b)
		{
			int days = BitConverter.ToInt32(b, 0);
			uint ticks = BitConverter.ToUInt32(b, 4);
			return new DateTime(1900, 1, 1).AddDays(days).AddTicks((long)Math.Round(ticks * (TimeSpan.TicksPerMillisecond * 10 / 3.0)));
		}

		private static DateTime Date3(byte[] b)
		{
			return new DateTime(1, 1, 1).AddDays(b[0] | (b[1] << 8) | (b[2] << 16));
		}
	}
}
