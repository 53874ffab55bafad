/*
 * Checks an administrator's current user name and password against tbAdminUser and, if they match,
 * replaces the stored password for that user name. The result is a status number, and a successful
 * change is logged.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using Branovo.Common;
using Branovo.DataModel;
using Branovo.Business.CommonRule;

namespace Branovo.Business.Login
{
    public class BusPasswordRule : ComSqlBase
    {
        #region 密码更新 UPDATE

        /// <summary>
        /// Returns 4 when no row matches both admin.UserName and admin.Password, 1 when the update
        /// changes exactly one row, and 0 otherwise. newPassword is stored exactly as passed, in
        /// the same form the old password was compared in.
        /// </summary>
        public int passwordUpdate(DmAdminUser admin, string newPassword)
        {
            DataSet dataSet = new DataSet();
            string strSql = "select  top 1 userID,userName,password,GroupOrUser,TrueName from tbAdminUser where username=@userName and password=@password";
            SqlParameter[] param = { 
                                   new SqlParameter("@userName",admin.UserName),
                                   new SqlParameter("@password",admin.Password)};   //select
            dataSet = ComSqlBase.ExecuteDataSetSql(strSql, param);

            if (object.Equals(dataSet, null) || dataSet.Tables[0].Rows.Count == 0)
            {
                return 4;  //原密码匹配错误
            }
            else
            {
                string usql = "update tbAdminUser set password=@password where username=@userName";
                SqlParameter[] adminParam = { 
                                            new SqlParameter("@userName",admin.UserName),
                                            new SqlParameter("@password",newPassword)}; //update
                // The update is keyed on the user name alone, so every row with that name gets the
                // new password; more than one changed row returns 0.
                int intResult = ComSqlBase.ExecuteNonQuerySql2Int(usql, adminParam);
                if (intResult == 1)
                {
                    BusEventLogRule.WriteEvent("密码更改", "密码更改成功");
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }
        #endregion
    }
}
