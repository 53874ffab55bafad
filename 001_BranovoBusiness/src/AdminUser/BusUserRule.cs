/*
 * Manages admin user rows in tbAdminUser. It covers paged and filtered listing, a list of active
 * users, adding, editing, enabling or disabling and deleting users, and single-field lookups.
 * Every method is static and runs SQL through helpers inherited from ComSqlBase or through
 * BusCommonRule.GetValueByScalar, so no state is kept between calls. The write methods return 1
 * for success and 0 otherwise, though UserAdd also returns 2 for a name already in use, and each
 * success records an entry through BusEventLogRule.WriteEvent. Passwords pass through
 * ComStringHelper.Encrypt before they are stored.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Configuration;

using Branovo.Common;
using Branovo.DataModel;
using Branovo.Business.CommonRule;

namespace Branovo.Business.AdminUser
{
    /// <summary>
    /// 操作用户
    /// </summary>
    public class BusUserRule : ComSqlBase
    {
        /// <summary>
        /// 获取用户列表
        /// </summary>
        /// <param name="queryString">查询条件</param>
        /// <param name="currentPage">当前页码</param>
        /// <param name="rowNumPerPage">每页显示的行数</param>
        /// <returns></returns>
        public static DataSet GetUserList(string queryString, int currentPage, int rowNumPerPage)
        {
            string strSelectSql = "";

            // queryString is pasted into both the count subquery (alias e) and the main query
            // (alias b), so it must be empty or a where clause whose columns work unqualified for
            // both. Each row carries RowNum, taken from the Sort desc, UserID, UserName order, and
            // TotalNum, the filtered count for page totals. The window keeps RowNum in
            // ((currentPage-1)*rowNumPerPage, currentPage*rowNumPerPage], so page 3 with 10 rows
            // per page gives rows 21 to 30.
            strSelectSql = "select * from (select *, row_number() over(order by b.Sort desc,b.UserID,b.UserName) as RowNum," +
                            "(select count(e.UserID) from tbAdminUser e " + queryString + ") as TotalNum " +
                            "from tbAdminUser b " + queryString + ") as a " +
                            "where a.rowNum>" + (currentPage - 1) * rowNumPerPage + " and a.rownum<=" + currentPage * rowNumPerPage;

            DataSet ds = ExecuteDataSetSql(strSelectSql);
            // Callers get null both for a failed query and for an empty page, such as a page past
            // the last one; Tables[0] is read, so a non-null result must hold at least one table.
            if (ds == null || ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            else
            {
                return ds;
            }
        }

        /// <summary>
        /// 获取所有有效的用户列表
        /// </summary>
        /// <param name="state">数据状态</param>
        /// <returns></returns>
        public static DataSet GetRoleSelect(int state)
        {
            string strSelectSql = "";
            // Only rows with GroupOrUser=0 and State=1 are returned, ordered by Sort ascending,
            // unlike the descending Sort in GetUserList.
            strSelectSql = "select UserID,UserName,TrueName from tbAdminUser where GroupOrUser=0 and State=1 order by Sort,UserID,UserName";

            DataSet ds = ExecuteDataSetSql(strSelectSql);
            // As in GetUserList, no matching users yields null rather than an empty set.
            if (ds == null || ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            else
            {
                return ds;
            }
        }

        /// <summary>
        /// 新增用户
        /// </summary>
        /// <param name="nDmAdminUser"></param>
        /// <returns>0--失败 1--成功 2--用户名已存在</returns>
        public static int UserAdd(DmAdminUser nDmAdminUser)
        {
            string strInsertSql = "insert into tbAdminUser(UserName,TrueName,Password,OrganName,OrganID,GroupOrUser,GroupID,AddUser,LoginTimes,Remark,Sort,SysSign,State,Addtime)" +
                                  " values(@UserName,@TrueName,@Password,@OrganName,@OrganID,@GroupOrUser,@GroupID,@AddUser,@LoginTimes,@Remark,@Sort,@SysSign,@State,@Addtime)";
            // The password is encrypted here, so the caller passes it in plain form; the order of
            // the array doesn't matter because each parameter is bound by name.
            SqlParameter[] tmpCmdPara ={
                new SqlParameter("@UserName",nDmAdminUser.UserName),
				new SqlParameter("@TrueName",nDmAdminUser.TrueName),
				new SqlParameter("@Password",ComStringHelper.Encrypt(nDmAdminUser.Password)),
				new SqlParameter("@OrganName",nDmAdminUser.OrganName),			
				new SqlParameter("@GroupOrUser",nDmAdminUser.GroupOrUser),											
				new SqlParameter("@GroupID",nDmAdminUser.GroupID),
                new SqlParameter("@AddUser",nDmAdminUser.AddUser),
                new SqlParameter("@LoginTimes",nDmAdminUser.LoginTimes),
                new SqlParameter("@Remark",nDmAdminUser.Remark),
                new SqlParameter("@Sort",nDmAdminUser.Sort),
				new SqlParameter("@SysSign",nDmAdminUser.SysSign),
                new SqlParameter("@State",nDmAdminUser.State),
                new SqlParameter("@Addtime",nDmAdminUser.AddTime),
                new SqlParameter("@OrganID",nDmAdminUser.OrganID),
            };

            string strSelectSql = "select UserName from tbAdminUser where UserName=@UserNameSelect";
            SqlParameter[] tmpCmdPara1 ={
							       new SqlParameter("@UserNameSelect",nDmAdminUser.UserName)  
				};

            // A result of 0 is taken to mean no row has this UserName; anything else skips the
            // insert and returns 2.
            int re = ExecuteReaderSql2Int(strSelectSql, tmpCmdPara1);
            int iReturn = 0;
            if (re == 0)
            {
                // Success requires exactly one affected row, and the event log entry is written
                // only after the insert succeeds.
                iReturn = ExecuteNonQuerySql2Int(strInsertSql, tmpCmdPara);
                if (iReturn == 1)
                {
                    BusEventLogRule.WriteEvent("用户管理", "新增用户(" + nDmAdminUser.TrueName + ")成功");
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                return 2;
            }
        }

        /// <summary>
        /// 修改用户信息
        /// </summary>
        /// <param name="nDmAdminUser"></param>
        /// <returns>0--失败 1--成功</returns>
        public static int UserModify(DmAdminUser nDmAdminUser)
        {
            // The duplicate check leaves out the user's own UserID, so keeping an unchanged name
            // doesn't count as a clash.
            string strSelectSql = "select UserName from tbAdminUser where UserName=@UserNameSelect and UserID<>@nUserID";
            SqlParameter[] tmpCmdPara1 ={
							                 new SqlParameter("@UserNameSelect",nDmAdminUser.UserName),
							                 new SqlParameter("@nUserID",nDmAdminUser.UserID) 
				                        };

            int re = ExecuteReaderSql2Int(strSelectSql, tmpCmdPara1);
            string strUpdateSql = "";
            int iReturn = 0;
            // Updates run only when the name is free and the session value UserNameSession equals
            // the AdminUser app setting, which needs a live HttpContext with session state.
            // Otherwise iReturn is set to 2, which the final check turns into 0.
            if (re == 0 && Convert.ToString(HttpContext.Current.Session["UserNameSession"]) == ConfigurationManager.AppSettings["AdminUser"])
            {
                // A password that is blank after trimming leaves the stored password untouched,
                // because this branch uses an update without the Password column. Password must
                // not be null here, since Trim is called on it.
                if (nDmAdminUser.Password.Trim() == "")
                {
                    strUpdateSql = "update tbAdminUser set UserName=@UserName,TrueName=@TrueName,GroupID=@GroupID,OrganName=@OrganName,OrganID=@OrganID,Remark=@Remark,Sort=@Sort" +
                                  " where UserID=@UserID";
                    SqlParameter[] tmpCmdPara ={
					                new SqlParameter("@UserName",nDmAdminUser.UserName),
				                    new SqlParameter("@TrueName",nDmAdminUser.TrueName),
				                    new SqlParameter("@GroupID",nDmAdminUser.GroupID),
				                    new SqlParameter("@OrganName",nDmAdminUser.OrganName),
							        new SqlParameter("@Remark",nDmAdminUser.Remark),
							        new SqlParameter("@Sort",nDmAdminUser.Sort),
                                    new SqlParameter("@UserID",nDmAdminUser.UserID),  
                                    new SqlParameter("@OrganID",nDmAdminUser.OrganID)
				                };
                    iReturn = ExecuteNonQuerySql2Int(strUpdateSql, tmpCmdPara);
                }
                else
                {
                    strUpdateSql = "update tbAdminUser set UserName=@UserName,TrueName=@TrueName,GroupID=@GroupID,Password=@Password,OrganName=@OrganName,OrganID=@OrganID,Remark=@Remark,Sort=@Sort" +
                                      " where UserID=@UserID";
                    SqlParameter[] tmpCmdPara ={
					                new SqlParameter("@UserName",nDmAdminUser.UserName),
				                    new SqlParameter("@TrueName",nDmAdminUser.TrueName),
				                    new SqlParameter("@GroupID",nDmAdminUser.GroupID),
				                    new SqlParameter("@Password",ComStringHelper.Encrypt(nDmAdminUser.Password)),
				                    new SqlParameter("@OrganName",nDmAdminUser.OrganName),
							        new SqlParameter("@Remark",nDmAdminUser.Remark),
							        new SqlParameter("@Sort",nDmAdminUser.Sort),
                                    new SqlParameter("@UserID",nDmAdminUser.UserID),
                                    new SqlParameter("@OrganID",nDmAdminUser.OrganID)
				                    };

                    iReturn = ExecuteNonQuerySql2Int(strUpdateSql, tmpCmdPara);
                }
            }
            else
            {
                iReturn = 2;
            }
            // Failed updates and the rejected case (2) both return 0, so callers can't tell a
            // taken name or missing admin session from a failed write.
            if (iReturn == 1)
            {
                BusEventLogRule.WriteEvent("用户管理", "修改用户(" + nDmAdminUser.TrueName + ")成功");
                return 1;
            }
            else
            {
                return 0;
            }
        }
        
        /// <summary>
        /// 禁用用户
        /// </summary>
        /// <param name="nDmAdminUser"></param>
        /// <returns></returns>
        public static int UserForbid(DmAdminUser nDmAdminUser)
        {
            string strUpdateSql = "";
            int iReturn = 0;
            // The same update both disables and re-enables a user, depending on the State passed
            // in. Rows with SysSign=1 are left alone, so for them no row changes and 0 is
            // returned.
            strUpdateSql = "update tbAdminUser set State=@State,AddUser=@AddUser" +
                            " where UserID=@UserID  and (SysSign<>1 or SysSign is null)";

            SqlParameter[] tmpCmdPara ={
						       new SqlParameter("@State",nDmAdminUser.State),
                               new SqlParameter("@AddUser",nDmAdminUser.AddUser),
						       new SqlParameter("@UserID",nDmAdminUser.UserID)
						};

            iReturn = ExecuteNonQuerySql2Int(strUpdateSql, tmpCmdPara);
            if (iReturn == 1)
            {
                BusEventLogRule.WriteEvent("用户管理", "禁止/启用用户(" + nDmAdminUser.TrueName + ")成功");
                return 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 删除用户
        /// </summary>
        /// <param name="nDmAdminUser"></param>
        /// <returns></returns>
        public static int UserDelete(DmAdminUser nDmAdminUser)
        {
            // The name is read before the delete so the log entry can still name the removed user.
            string strUserName = nDmAdminUser.UserName;
            // As in UserForbid, users with SysSign=1 can't be deleted; the call then affects no
            // row and returns 0.
            string strDeleteSql = "delete from tbAdminUser where UserID=@UserID and (SysSign<>1 or SysSign is null)";
            SqlParameter[] tmpCmdPara ={
					new SqlParameter("@UserID",nDmAdminUser.UserID)
				};

            int iReturn = ExecuteNonQuerySql2Int(strDeleteSql, tmpCmdPara);
            if (iReturn == 1)
            {
                BusEventLogRule.WriteEvent("用户管理", "删除用户(" + strUserName + ")成功");
                return 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 根据用户UserID获取用户名称
        /// </summary>
        /// <param name="nDmAdminUser"></param>
        /// <returns></returns>
        public static string GetRoleName(DmAdminUser nDmAdminUser)
        {
            // Returns the TrueName column of the row whose UserID matches, with the UserID value
            // concatenated into the where clause text.
            string nAdminUserName = BusCommonRule.GetValueByScalar("TrueName", "tbAdminUser", "where UserID=" + nDmAdminUser.UserID);
            return nAdminUserName;
        }

        /// <summary>
        /// 通过其他条件获得某字段的值
        /// </summary>
        /// <param name="ReturnField">返回的字段</param>
        /// <param name="OtherField">条件字段</param>
        /// <param name="OtherValue">条件值</param>
        /// <returns></returns>
        public static string GetAdminUserFieldByOtherField(string ReturnField, string OtherField, string OtherValue)
        {
            string result = "";
            // OtherValue is wrapped in single quotes with any inner quotes doubled, and null is
            // treated as empty, so ab'c becomes 'ab''c'. ReturnField and OtherField go in unquoted
            // and must be column names of tbAdminUser.
            result = BusCommonRule.GetValueByScalar(ReturnField, "tbAdminUser", "where " + OtherField + "='" + (OtherValue ?? "").Replace("'", "''") + "'");
            return result;
        }
    }
}
