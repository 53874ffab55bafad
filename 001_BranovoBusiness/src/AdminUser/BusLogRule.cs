/*
 * Reads and changes rows of the tbAdminLog table through static helpers inherited from ComSqlBase:
 * a paged list built from a caller-supplied filter, a state update, a single delete and a bulk
 * delete. Both deletes keep rows whose State is 1, so setting State to 1 through LogForbid
 * protects a row from removal. Each write reports its outcome to the caller as 1 or 0.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Branovo.Common;
using Branovo.DataModel;

namespace Branovo.Business.AdminUser 
{
    public class BusLogRule : Branovo.Common.ComSqlBase
    {
        #region 查询登录日志列表
        /// <summary>
        /// queryString is inserted as is into both the count subquery and the outer FROM, so it
        /// must be empty or a where clause. Rows are numbered newest LogID first; page 2 with 20
        /// rows per page keeps RowNum 21 through 40. Every row carries TotalNum for paging. Returns
        /// null, not an empty set, when no row falls on the page.
        /// </summary>
        public static System.Data.DataSet GetLogList(string queryString, int currentPage, int rowNumPerPage)
        {
            string strSQL;

            strSQL = @"select * from (select *, row_number() over(order by b.LogID desc) as RowNum,"
                           + "(select count(e.LogID) from tbAdminLog e " + queryString + ") as TotalNum from tbAdminLog b  WITH(XLOCK) " + queryString + ") as a where a.rowNum>" + ((currentPage - 1) * rowNumPerPage)
                                  + " and a.rownum<=" + (currentPage * rowNumPerPage);
            DataSet ds = null;
            ds = ComSqlBase.ExecuteDataSetSql(strSQL);
            if (object.Equals(ds, null) || ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            else
            {
                return ds;
            }
        }
        #endregion

        #region 修改登录日志状态
        public static int LogForbid(DmAdminLog nDmAdminLog)
        {
            string strSQL = "";
            int result = 0;

                strSQL = @"update tbAdminLog set State=@State where LogID=@LogID";

                SqlParameter[] parameters = {
					new SqlParameter("@State", nDmAdminLog.State),
					new SqlParameter("@LogID", nDmAdminLog.LogID)};

                // Reports 1 only when exactly one row changed; an unknown LogID gives 0.
                result = ComSqlBase.ExecuteNonQuerySql2Int(strSQL, parameters);

                if (result == 1)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
           }
        #endregion

        #region 删除登录日志
        public static int LogDelete(DmAdminLog nDmAdminLog)
        {
            // A protected row (State 1) affects no rows, so the caller gets 0 just as for an
            // unknown ID.
            string str  = "delete from tbAdminLog where State<>1 and LogID=@LogID";

            SqlParameter[] parameters = {
					new SqlParameter("@LogID", nDmAdminLog.LogID)};

            int result = ComSqlBase.ExecuteNonQuerySql2Int(str, parameters);

            if (result == 1)
            {
                return 1;
            }
            else
            {
                return 0;
            }            
        }
        #endregion

        #region  批量删除登录记录
        public static int LogAllDelete()
        {
            string str  = "delete from tbAdminLog where  State<>1";
            int result = ComSqlBase.ExecuteNonQuerySql2Int(str);

            // Any affected count other than one maps to 0, including a delete that removed several
            // rows.
            if (result == 1)
            {
                return 1;
            }
            else
            {
                return 0;
            }            
        }
        #endregion
    }
}
