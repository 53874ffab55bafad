/*
 * Runs single SqlCommands on a connection or transaction the caller already holds. Each public
 * method builds its command through PrepareCommand, executes it and clears its parameters before
 * returning. The connection is left as found, except that closing the reader from ExecuteReader
 * also closes it, and SqlDataAdapter.Fill opens and closes a connection it finds closed.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Branovo.Common
{
	/// <summary>
	/// SqlCommand 的执行方法，供 ComSqlBase 调用
	/// </summary>
	public sealed class ComSqlHelper
	{
		private ComSqlHelper()
		{ }

		/// <summary>
		/// 组装命令
		/// </summary>
		private static SqlCommand PrepareCommand(SqlConnection nConnection, SqlTransaction nTransaction, CommandType nCommandType, string nCommandText, SqlParameter[] nParams)
		{
			SqlCommand nCommand = new SqlCommand(nCommandText, nConnection, nTransaction);
			nCommand.CommandType = nCommandType;
			if (nParams != null)
			{
				foreach (SqlParameter nParam in nParams)
				{
					// A null Value would leave the parameter without a value, which SQL Server
					// reports as a parameter not supplied, so it is sent as NULL instead; this
					// changes the caller's SqlParameter object.
					if (nParam.Value == null)
						nParam.Value = DBNull.Value;
					nCommand.Parameters.Add(nParam);
				}
			}
			return nCommand;
		}

		/// <summary>
		/// 执行命令，返回受影响的行数
		/// </summary>
		public static int ExecuteNonQuery(SqlConnection nConnection, CommandType nCommandType, string nCommandText, params SqlParameter[] nParams)
		{
			using (SqlCommand nCommand = PrepareCommand(nConnection, null, nCommandType, nCommandText, nParams))
			{
				int nRows = nCommand.ExecuteNonQuery();
				// A SqlParameter can belong to only one command's collection, so clearing lets the
				// caller reuse the same array in another call.
				nCommand.Parameters.Clear();
				return nRows;
			}
		}

		/// <summary>
		/// 在事务中执行命令，返回受影响的行数
		/// </summary>
		public static int ExecuteNonQuery(SqlTransaction nTransaction, CommandType nCommandType, string nCommandText, params SqlParameter[] nParams)
		{
			// The transaction must still be active; its Connection is null after Commit or
			// Rollback.
			using (SqlCommand nCommand = PrepareCommand(nTransaction.Connection, nTransaction, nCommandType, nCommandText, nParams))
			{
				int nRows = nCommand.ExecuteNonQuery();
				nCommand.Parameters.Clear();
				return nRows;
			}
		}

		/// <summary>
		/// 执行命令，返回 SqlDataReader，关闭读取器时一并关闭连接
		/// </summary>
		public static SqlDataReader ExecuteReader(SqlConnection nConnection, CommandType nCommandType, string nCommandText, params SqlParameter[] nParams)
		{
			SqlCommand nCommand = PrepareCommand(nConnection, null, nCommandType, nCommandText, nParams);
			// The caller owns the reader and must close it; CloseConnection then closes
			// nConnection too.
			SqlDataReader nReader = nCommand.ExecuteReader(CommandBehavior.CloseConnection);
			nCommand.Parameters.Clear();
			return nReader;
		}

		/// <summary>
		/// 执行命令，返回填充好的 DataSet
		/// </summary>
		public static DataSet ExecuteDataset(SqlConnection nConnection, CommandType nCommandType, string nCommandText, params SqlParameter[] nParams)
		{
			using (SqlCommand nCommand = PrepareCommand(nConnection, null, nCommandType, nCommandText, nParams))
			using (SqlDataAdapter nAdapter = new SqlDataAdapter(nCommand))
			{
				DataSet nDs = new DataSet();
				nAdapter.Fill(nDs);
				nCommand.Parameters.Clear();
				return nDs;
			}
		}

		/// <summary>
		/// 执行命令，返回第一行第一列
		/// </summary>
		public static object ExecuteScalar(SqlConnection nConnection, CommandType nCommandType, string nCommandText, params SqlParameter[] nParams)
		{
			using (SqlCommand nCommand = PrepareCommand(nConnection, null, nCommandType, nCommandText, nParams))
			{
				object nValue = nCommand.ExecuteScalar();
				nCommand.Parameters.Clear();
				return nValue;
			}
		}
	}
}
