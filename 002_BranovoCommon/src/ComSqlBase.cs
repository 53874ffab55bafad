/*
 * Gives derived data classes static helpers that run plain-text SQL against the database named by
 * the ConnectionString app setting, each call on a new SqlConnection of its own. A method opens
 * the connection, passes it (or a transaction on it) to ComSqlHelper, and turns the result into an
 * int, a reader, a DataSet or an object. Most methods then dispose the connection in their finally
 * and call SqlConnection.ClearPool. A SqlException comes back as a plain Exception carrying only
 * its message, except in the DataSet methods, which return null on any failure. Calls share no
 * state apart from the connection string, which is read once.
 */
using System;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;

namespace Branovo.Common
{
	/// <summary>
	/// 执行数据的方法
	/// </summary>
	public abstract class ComSqlBase
	{
		/// <summary>
		/// This is read once when the type is first used and every method builds its connection
		/// from it, so a later change to the setting is not seen by this field.
		/// </summary>
		protected static string strConn = ConfigurationManager.AppSettings["ConnectionString"];
		protected static string strSQL;

		public ComSqlBase()
		{ }

		#region 执行无返回结果集的SQL命令


		/// <summary>
		/// 执行SQL，正确执行返回1，SQL错误时抛出异常
		/// </summary>
		protected static Int32 ExecuteNonQuerySql2Int(string strSQL)
		{
			// Each call gets its own connection, so no connection or transaction is shared between
			// calls.
			SqlConnection myConnection = new SqlConnection(strConn);
			try
			{
				// A newly constructed connection is closed, so this check always leads to Open.
				if (myConnection.State != ConnectionState.Open)
					myConnection.Open();
				ComSqlHelper.ExecuteNonQuery(myConnection, CommandType.Text, strSQL);

				// 1 means only that no exception occurred; the affected row count is not returned.
				return 1;
			}
			catch (SqlException e)
			{
				// Callers receive System.Exception with the SQL error message, not a SqlException,
				// so they cannot catch on the SQL type or error number. Exceptions that are not
				// SqlException pass through unchanged.
				throw new Exception(e.Message);
			}
			finally
			{
				// Dispose closes the connection before ClearPool empties the pool for this
				// connection string, so the next call opens a new physical connection instead of
				// reusing a pooled one.
				myConnection.Dispose();
				SqlConnection.ClearPool(myConnection);
			}
		}

		/// <summary>
		/// 执行SQL，正确执行返回1，SQL错误时抛出异常
		/// </summary>
		protected static Int32 ExecuteNonQuerySql2Int(string strSQL, params SqlParameter[] Param)
		{
			SqlConnection myConnection = new SqlConnection(strConn);
			try
			{
				if (myConnection.State != ConnectionState.Open)
					myConnection.Open();
				ComSqlHelper.ExecuteNonQuery(myConnection, CommandType.Text, strSQL, Param);

				return 1;
			}
			catch (SqlException e)
			{
				throw new Exception(e.Message);
			}
			finally
			{
				myConnection.Dispose();
				SqlConnection.ClearPool(myConnection);
			}
		}

		/// <summary>
		/// 执行SQL，无返回值
		/// </summary>
		protected static void ExecuteNonQuerySql(string strSQL)
		{
			// Takes the same steps as ExecuteNonQuerySql2Int but returns nothing; success is
			// simply the absence of an exception.
			SqlConnection myConnection = new SqlConnection(strConn);
			try
			{
				if (myConnection.State != ConnectionState.Open)
					myConnection.Open();
				ComSqlHelper.ExecuteNonQuery(myConnection, CommandType.Text, strSQL);
			}
			catch (SqlException e)
			{
				throw new Exception(e.Message);
			}
			finally
			{
				myConnection.Dispose();
				SqlConnection.ClearPool(myConnection);
			}
		}

		/// <summary>
		/// 执行SQL，无返回值
		/// </summary>
		protected static void ExecuteNonQuerySql(string strSQL, params SqlParameter[] Param)
		{
			SqlConnection myConnection = new SqlConnection(strConn);
			try
			{
				if (myConnection.State != ConnectionState.Open)
					myConnection.Open();
				ComSqlHelper.ExecuteNonQuery(myConnection, CommandType.Text, strSQL, Param);
			}
			catch (SqlException e)
			{
				throw new Exception(e.Message);
			}
			finally
			{
				myConnection.Dispose();
				SqlConnection.ClearPool(myConnection);
			}
		}

		#endregion

		#region 执行有返回结果集的SQL命令

		/// <summary>
		/// 执行SQL，有记录返回1，无记录返回0
		/// </summary>
		protected static Int32 ExecuteReaderSql2Int(string strSQL)
		{

			// Returns 1 when the query yields at least one row and 0 otherwise. Only the first
			// Read is done and its content is ignored; for example, a SELECT matching three rows
			// gives 1.
			SqlConnection myConnection = new SqlConnection(strConn);
			try
			{
				// This opens without the state check used elsewhere; a new connection is always
				// closed, so the effect is the same.
				myConnection.Open();
				SqlDataReader sdr = ComSqlHelper.ExecuteReader(myConnection, CommandType.Text, strSQL);
				if (sdr.Read())
				{
					// The reader is closed before returning, and the finally then disposes the
					// connection.
					sdr.Close();
					return 1;
				}

				sdr.Close();
				return 0;
			}
			catch (SqlException e)
			{
				throw new Exception(e.Message);
			}
			finally
			{
				myConnection.Dispose();
				SqlConnection.ClearPool(myConnection);
			}
		}

		/// <summary>
		/// 执行SQL，有记录返回1，无记录返回0
		/// </summary>
		protected static Int32 ExecuteReaderSql2Int(string strSQL, params SqlParameter[] Param)
		{

			SqlConnection myConnection = new SqlConnection(strConn);
			try
			{
				if (myConnection.State != ConnectionState.Open)
					myConnection.Open();
				SqlDataReader sdr = ComSqlHelper.ExecuteReader(myConnection, CommandType.Text, strSQL, Param);
				if (sdr.Read())
				{
					sdr.Close();
					return 1;
				}

				sdr.Close();
				return 0;
			}
			catch (SqlException e)
			{
				throw new Exception(e.Message);
			}
			finally
			{
				myConnection.Dispose();
				SqlConnection.ClearPool(myConnection);
			}
		}

		/// <summary>
		/// 执行SQL返回SqlDataReader
		/// </summary>
		protected static SqlDataReader ExecuteReaderSql(string strSQL)
		{
			// Unlike the other methods, this one leaves the connection open on success because the
			// returned SqlDataReader reads through it. The caller is responsible for closing the
			// reader, and this method does not dispose the connection on that path.
			SqlConnection myConnection = new SqlConnection(strConn);
			try
			{
				if (myConnection.State != ConnectionState.Open)
					myConnection.Open();
				SqlDataReader sdr = ComSqlHelper.ExecuteReader(myConnection, CommandType.Text, strSQL);

				return sdr;
			}
			catch (SqlException e)
			{
				// The connection is disposed here only on a SqlException, since no reader is
				// handed out in that case.
				myConnection.Dispose();
				throw new Exception(e.Message);
			}
			finally
			{
				// This runs on both paths, so on success the pool is cleared while the returned
				// reader's connection is still open.
				SqlConnection.ClearPool(myConnection);
			}
		}

		/// <summary>
		/// 执行SQL返回SqlDataReader
		/// </summary>
		protected static SqlDataReader ExecuteReaderSql(string strSQL, params SqlParameter[] Param)
		{
			SqlConnection myConnection = new SqlConnection(strConn);
			try
			{
				if (myConnection.State != ConnectionState.Open)
					myConnection.Open();
				SqlDataReader sdr = ComSqlHelper.ExecuteReader(myConnection, CommandType.Text, strSQL, Param);

				return sdr;
			}
			catch (SqlException e)
			{
				myConnection.Dispose();
				throw new Exception(e.Message);
			}
			finally
			{
				SqlConnection.ClearPool(myConnection);
			}
		}

		/// <summary>
		/// 执行SQL返回DataSet，出错返回null
		/// </summary>
		protected static DataSet ExecuteDataSetSql(string strSQL)
		{
			// Returns null on any failure, SQL or not, because the catch is untyped. Callers must
			// test for null and cannot see the error.
			SqlConnection myConnection = new SqlConnection(strConn);
			try
			{
				if (myConnection.State != ConnectionState.Open)
					myConnection.Open();
				DataSet ds = ComSqlHelper.ExecuteDataset(myConnection, CommandType.Text, strSQL);

				// To the caller, a null from ComSqlHelper cannot be told apart from a null
				// produced by the catch.
				if (object.Equals(ds, null))
					return null;
				else
					return ds;
			}
			catch
			{
				return null;
			}
			finally
			{
				myConnection.Dispose();
				SqlConnection.ClearPool(myConnection);
			}
		}

		/// <summary>
		/// 执行SQL返回DataSet，出错返回null
		/// </summary>
		protected static DataSet ExecuteDataSetSql(string strSQL, params SqlParameter[] Param)
		{
			SqlConnection myConnection = new SqlConnection(strConn);
			try
			{
				if (myConnection.State != ConnectionState.Open)
					myConnection.Open();
				DataSet ds = ComSqlHelper.ExecuteDataset(myConnection, CommandType.Text, strSQL, Param);

				if (object.Equals(ds, null))
					return null;
				else
					return ds;

			}
			catch
			{
				return null;
			}
			finally
			{
				myConnection.Dispose();
				SqlConnection.ClearPool(myConnection);
			}
		}

		/// <summary>
		/// 执行SQL返回第一行第一列并转换成Int32类型返回，结果为空返回0
		/// </summary>
		protected static Int32 ExecuteScalarSql2Int(string strSQL)
		{
			// The first column of the first row must be an SQL int (a boxed Int32). A bigint,
			// decimal or string value makes the unboxing cast throw InvalidCastException, which is
			// not wrapped. Example: SELECT COUNT(*) over 5 rows gives 5.
			SqlConnection myConnection = new SqlConnection(strConn);
			try
			{
				if (myConnection.State != ConnectionState.Open)
					myConnection.Open();
				object o = ComSqlHelper.ExecuteScalar(myConnection, CommandType.Text, strSQL);
				// No row yields null and a NULL column yields DBNull.Value. Both map to 0, so a 0
				// result cannot tell an empty result from a real zero.
				if (object.Equals(o, null) || o == DBNull.Value)
					return 0;
				return (Int32)o;
			}
			catch (SqlException e)
			{
				throw new Exception(e.Message);
			}
			finally
			{
				myConnection.Dispose();
				SqlConnection.ClearPool(myConnection);
			}
		}

		/// <summary>
		/// 执行SQL返回第一行第一列并转换成Int32类型返回，结果为空返回0
		/// </summary>
		protected static Int32 ExecuteScalarSql2Int(string strSQL, params SqlParameter[] Param)
		{
			SqlConnection myConnection = new SqlConnection(strConn);
			try
			{
				if (myConnection.State != ConnectionState.Open)
					myConnection.Open();
				object o = ComSqlHelper.ExecuteScalar(myConnection, CommandType.Text, strSQL, Param);
				if (object.Equals(o, null) || o == DBNull.Value)
					return 0;
				return (Int32)o;
			}
			catch (SqlException e)
			{
				throw new Exception(e.Message);
			}
			finally
			{
				myConnection.Dispose();
				SqlConnection.ClearPool(myConnection);
			}
		}
		/// <summary>
		/// 执行SQL返回第一行第一列不做转换类型返回
		/// </summary>
		protected static object ExecuteScalarSql(string strSQL)
		{
			SqlConnection myConnection = new SqlConnection(strConn);
			try
			{
				if (myConnection.State != ConnectionState.Open)
					myConnection.Open();
				// A NULL column comes back as DBNull.Value and no row comes back as null, so
				// callers must handle both.
				object o = ComSqlHelper.ExecuteScalar(myConnection, CommandType.Text, strSQL);
				if (object.Equals(o, null))
					return null;
				return o;
			}
			catch (SqlException e)
			{
				throw new Exception(e.Message);
			}
			finally
			{
				myConnection.Dispose();
				SqlConnection.ClearPool(myConnection);
			}
		}

		/// <summary>
		/// 执行SQL返回第一行第一列不做转换类型返回
		/// </summary>
		protected static object ExecuteScalarSql(string strSQL, params SqlParameter[] Param)
		{
			SqlConnection myConnection = new SqlConnection(strConn);
			try
			{
				if (myConnection.State != ConnectionState.Open)
					myConnection.Open();
				object o = ComSqlHelper.ExecuteScalar(myConnection, CommandType.Text, strSQL, Param);
				if (object.Equals(o, null))
					return null;
				return o;
			}
			catch (SqlException e)
			{
				throw new Exception(e.Message);
			}
			finally
			{
				myConnection.Dispose();
				SqlConnection.ClearPool(myConnection);
			}
		}
		#endregion

		#region 批量执行事务

		/// <summary>
		/// Runs all statements in array order inside one transaction: either all commit or, on a
		/// SqlException, all are rolled back. Returns 0 on success, unlike the 1 returned by
		/// ExecuteNonQuerySql2Int. An empty array commits an empty transaction and returns 0.
		/// </summary>
		protected static Int32 ExecuteTransSqls2Int(string[] strSQLs)
		{
			SqlConnection myConnection = new SqlConnection(strConn);

			try
			{
				// Opening sits outside the main try, so a connect failure throws before any
				// transaction exists.
				if (myConnection.State != ConnectionState.Open)
					myConnection.Open();
			}
			catch (SqlException e)
			{
				throw new Exception(e.Message);
			}

			// The transaction can begin only after Open. Each ExecuteNonQuery is given this
			// transaction, so every statement runs on this one connection.
			SqlTransaction myTrans = myConnection.BeginTransaction();

			try
			{
				foreach (string strSQL in strSQLs)
				{
					ComSqlHelper.ExecuteNonQuery(myTrans, CommandType.Text, strSQL);
				}

				myTrans.Commit();
				return 0;
			}
			catch (SqlException e)
			{
				// The rollback happens before the rethrow. An exception of another type skips
				// Rollback, leaving only the Dispose in the finally.
				myTrans.Rollback();
				throw new Exception(e.Message);
			}
			finally
			{
				myConnection.Dispose();
				SqlConnection.ClearPool(myConnection);
			}
		}


		#endregion

	}
}
