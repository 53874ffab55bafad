// SqlServer stand-in.
//
// The back office talks T-SQL to SQL Server through System.Data.SqlClient. No SQL Server can be had on the
// machines this project runs on, so this small program stands in for one: it listens on 127.0.0.1, speaks
// the part of TDS 7.4 that Mono's managed SqlClient uses (PRELOGIN without TLS, LOGIN7, SQL batches, RPC
// sp_executesql, transaction manager requests, attention) and hands each statement on to SQLite
// (Mono.Data.Sqlite over Debian's libsqlite3), after translating the project's T-SQL (SqlTranslator.cs).
//
// Usage: mono SqlServer.exe <port> <database file> [<sql script> ...]
// When the database file does not exist yet it is created and each script (schema, then data) is run
// through the same translation. Statements SQLite refuses are printed with their error.

using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Mono.Data.Sqlite;

namespace Branovo.Stubs.SqlServer
{
	internal static class Program
	{
		private static int Main(string[] args)
		{
			int port;
			if (args.Length < 2 || !int.TryParse(args[0], out port))
			{
				Console.Error.WriteLine("usage: mono SqlServer.exe <port> <database file> [<sql script> ...]");
				return 2;
			}
			string dbPath = Path.GetFullPath(args[1]);
			SqlTranslator.RegisterFunctions();

			if (!File.Exists(dbPath))
			{
				for (int i = 2; i < args.Length; i++)
					if (!File.Exists(args[i]))
					{
						Console.Error.WriteLine("script not found: " + args[i]);
						return 2;
					}
				// Built in a temporary file and renamed once the scripts have run, so a failed start leaves no half-made database
				Directory.CreateDirectory(Path.GetDirectoryName(dbPath));
				string tmpPath = dbPath + ".new";
				File.Delete(tmpPath);
				using (SqliteConnection db = OpenDatabase(tmpPath))
				{
					for (int i = 2; i < args.Length; i++)
						RunScript(db, args[i]);
					using (SqliteCommand c = db.CreateCommand())
					{
						c.CommandText = "PRAGMA journal_mode=WAL";
						c.ExecuteNonQuery();
					}
				}
				File.Move(tmpPath, dbPath);
			}

			TcpListener listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:{0}, database {1}", port, dbPath);
			while (true)
			{
				TcpClient client = listener.AcceptTcpClient();
				Thread t = new Thread(new TdsSession(client, dbPath).Run);
				t.IsBackground = true;
				t.Start();
			}
		}

		/// <summary>Opens the SQLite file; waits up to 30 s for another connection's write lock.</summary>
		public static SqliteConnection OpenDatabase(string path)
		{
			SqliteConnection db = new SqliteConnection("Data Source=" + path + ";Default Timeout=30");
			db.Open();
			using (SqliteCommand c = db.CreateCommand())
			{
				c.CommandText = "PRAGMA busy_timeout=30000";
				c.ExecuteNonQuery();
			}
			return db;
		}

		private static void RunScript(SqliteConnection db, string path)
		{
			int ok = 0, failed = 0;
			using (SqliteTransaction tx = db.BeginTransaction())
			{
				foreach (SqlStatement s in SqlTranslator.TranslateScript(File.ReadAllText(path, Encoding.UTF8)))
				{
					if (s.Sql == null) continue;
					try
					{
						using (SqliteCommand c = db.CreateCommand())
						{
							c.CommandText = s.Sql;
							c.ExecuteNonQuery();
						}
						ok++;
					}
					catch (SqliteException e)
					{
						failed++;
						Console.WriteLine("{0}: refused: {1}\n    SQLite: {2}", Path.GetFileName(path), e.Message.Replace(Environment.NewLine, " "), s.Sql);
					}
				}
				tx.Commit();
			}
			Console.WriteLine("{0}: {1} statements run, {2} refused", path, ok, failed);
		}
	}
}
