/*
 * Looks up one tbColumn row by ColumnID with a parameterized query and returns its codes, name and
 * user and admin URLs, or null when nothing matches.
 */
using System.Data;
using Branovo.Common;
using System.Data.SqlClient;

namespace Branovo.Business.Login
{
    public class BusLinkWayRule : Branovo.Common.ComSqlBase
    {
        public DataSet UrlDataset(int intID)
        {
            DataSet ds = new DataSet();
            string sql = "select ColumnID,ColumnCode,ColumnName,userUrl,adminUrl from tbColumn where columnID=@ColumnID";
            SqlParameter[] paras = new SqlParameter[]{
				new SqlParameter("@ColumnID", intID)
				};
            ds = ExecuteDataSetSql(sql, paras);
            if (ds != null && ds.Tables[0].Rows.Count > 0)
                return ds;
            else
                return null;
        }
    }
}
