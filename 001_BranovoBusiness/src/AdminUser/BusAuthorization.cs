/*
 * Reads and writes admin users' per-column permissions in tbAuthorization and looks up accounts in
 * tbAdminUser, all through parameterized SQL run by ComSqlBase helpers. The read methods return
 * null rather than an empty DataSet when nothing matches, so callers test for null only.
 * Permission rows are added one column at a time by AuthorizationUpdate and removed all at once
 * per user by AuthorizationDelete. GetSubColumnPower also reads the session login name to decide
 * which column types are visible.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using Branovo.DataModel;
using Branovo.Common;

namespace Branovo.Business.AdminUser
{
	/// <summary>
	/// BusAuthorization 的摘要说明。
	/// </summary>
	public class BusAuthorization : ComSqlBase
	{			
		/// <summary>
		/// 得到授权用户
		/// </summary>
		/// <param name="nAdminUser"></param>
		/// <returns></returns>
		public static DataSet GetAuthorizationUser(DmAdminUser nAdminUser)
		{
            string sql = "select top 1 * from tbAdminUser where UserID=@UserID";
            SqlParameter[] parameters = { new SqlParameter("@UserID",nAdminUser.UserID)
                                   };

            DataSet  ds =ExecuteDataSetSql(sql, parameters);
			// A null DataSet and a first table with no rows both collapse to null, so callers see
			// a single "not found" value.
			if(object.Equals(ds,null) || ds.Tables[0].Rows.Count==0)
			{
				return null;
			}
			else
			{
				return ds;
			}
		}

		/// <summary>
		/// 是否管理员用户重复
		/// </summary>
		/// <param name="nAdminUser"></param>
		/// <returns></returns>
		public static int IfAuthorizationUserDouble(DmAdminUser nAdminUser)
		{
			// The UserID<>@UserID test keeps the account being edited from matching itself, so
			// only a different account with the same UserName is found.
			string sql="select UserID from tbAdminUser where (UserName=@UserName and UserID<>@UserID)";
            SqlParameter[] parameters = { new SqlParameter("@UserName",nAdminUser.UserName),
							   new SqlParameter("@UserID",nAdminUser.UserID)
                                   };
			int iResult=ExecuteScalarSql2Int(sql,parameters);
			return iResult;
		}

		/// <summary>
		/// 得到管理员用户列表
		/// </summary>
		/// <param name="nAdminUser"></param>
		/// <returns></returns>
		public static DataSet GetAuthorizationList(DmAdminUser nAdminUser)
		{
            string sql = "select * from tbAuthorization where UserID=@UserID";
            SqlParameter[] parameters = { new SqlParameter("@UserID",nAdminUser.UserID)
                                   };
            DataSet ds =ExecuteDataSetSql(sql, parameters);
			if(object.Equals(ds,null) || ds.Tables[0].Rows.Count==0)
			{
				return null;
			}
			else
			{
				return ds;
			}
		}			

		/// <summary>
		/// 得到其子分类权限
		/// </summary>
		/// <param name="nDmColumn"></param>
		/// <returns></returns>
		public static DataSet GetSubColumnPower(DmColumn nDmColumn)
		{
            string sql = "";
            SqlParameter[] parameters;
			// Convert.ToString turns a missing session entry into an empty string, so only a login
			// name equal to the AdminUser app setting takes the first branch and sees every column
			// type; everyone else has ColumnType 8 filtered out.
			if(Convert.ToString(HttpContext.Current.Session["UserNameSession"])==ConfigurationManager.AppSettings["AdminUser"])
			{
                // ColumnParentID <> ColumnID drops a column stored as its own parent: asking for
                // parent 5 returns its children but not column 5 itself when it has ColumnParentID
                // 5.
                sql="select *  FROM tbColumn where ColumnParentID <> ColumnID and ColumnParentID=@ColumnParentID order by ColumnSort,ColumnCode,ColumnId";
            }
			else
			{
                sql = "select *  FROM tbColumn where ColumnParentID <> ColumnID and ColumnType<>8 and ColumnParentID=@ColumnParentID order by ColumnSort,ColumnCode,ColumnId";
            }
            parameters = new SqlParameter[]{  
							new SqlParameter("@ColumnParentID",nDmColumn.ColumnParentID)};
			DataSet ds =ExecuteDataSetSql(sql, parameters);
			if(object.Equals(ds,null) || ds.Tables[0].Rows.Count==0)
			{
				return null;
			}
			else
			{
				return ds;
			}
		}

		/// <summary>
		/// 用户权限更新
		/// </summary>
		/// <param name="UserID"></param>
		/// <param name="ColumnID"></param>
		/// <param name="r"></param>
		/// <param name="w"></param>
		/// <param name="m"></param>
		/// <param name="d"></param>
		/// <param name="c"></param>
		/// <returns></returns>
		public static int AuthorizationUpdate(int UserID,int ColumnID,int r,int w,int m,int d,int c)
		{
            // Only inserts: a row already stored for the same UserID and ColumnID is neither
            // checked nor replaced here. Each of r, w, m, d and c fills one Can column, which
            // BusLoginRule.AuthorizationArray later copies into the session.
            string sql = "insert tbAuthorization(UserID,ColumnID,CanRead,CanWrite,CanModify,CanDelete,CanCheck) values(@UserID,@ColumnID,@r,@w,@m,@d,@c)";
            SqlParameter[] parameters = { 
							new SqlParameter("@UserID",UserID),
							new SqlParameter("@ColumnID",ColumnID),
							new SqlParameter("@r",r),
							new SqlParameter("@w",w),
							new SqlParameter("@m",m),
							new SqlParameter("@d",d),
							new SqlParameter("@c",c)};
			int iResult=ExecuteNonQuerySql2Int(sql,parameters);
			if(iResult == 1)
			{
				return 1;
			}
			else
				return 0;
		}		

		/// <summary>
		/// 删除授权用户
		/// </summary>
		/// <param name="nAdminUser"></param>
		/// <returns></returns>
		public static int AuthorizationDelete(DmAdminUser nAdminUser)
		{
            // Removes the user's permissions for all columns in one statement; the user's
            // tbAdminUser row stays.
            string sql = "delete from tbAuthorization where UserID=@UserID";
            SqlParameter[] parameters = { 
				                    new SqlParameter("@UserID",nAdminUser.UserID)
			                       };
			// Deletes every permission row of the user; ExecuteNonQuerySql2Int returns 1 whenever
			// the statement runs, however many rows it removed.
			int iResult=ExecuteNonQuerySql2Int(sql, parameters);
			if(iResult == 1)
			{
				return 1;
			}
			else
				return 0;
		}		
	}
}
