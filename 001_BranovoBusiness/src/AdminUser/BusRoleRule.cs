/*
 * Reads and changes rows of tbAdminUser, which the methods here treat as roles. The operations are
 * a filtered page listing, an insert after a name-uniqueness check, an update with or without a
 * new password, a state change and a delete. Every method is static, and each goes through the
 * ComSqlBase query helpers. The write methods return 1 for success and 0 otherwise, and RoleAdd
 * also returns 2 when the name is taken. A BusEventLogRule.WriteEvent entry is written only on
 * success. RoleForbid and RoleDelete share a SysSign filter, so neither one changes a row whose
 * SysSign is 1.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

using Branovo.Common;
using Branovo.DataModel;
using Branovo.Business.CommonRule;

namespace Branovo.Business.AdminUser
{
    public class BusRoleRule : ComSqlBase
    {
        #region 获取角色列表

        /// <summary>
        /// Returns one page of tbAdminUser rows ordered by Sort descending, then UserID, then
        /// UserName. Each row carries its RowNum and a TotalNum count of every row matching the
        /// same filter.
        /// </summary>
        public static DataSet GetRoleList(string queryString, int currentPage, int rowNumPerPage)
        {
            string nSql;
            // queryString is spliced verbatim into both the row query and the count subquery, so
            // it must be empty or a full clause starting with where. With currentPage 3 and
            // rowNumPerPage 20, the outer filter keeps RowNum 41 to 60. With currentPage 0 the
            // window is -20 to 0, so no rows come back and the method returns null.
            nSql = "select * from (select *, row_number() over(order by b.Sort desc,b.UserID,b.UserName) as RowNum,(select count(e.UserID) from tbAdminUser e " + queryString + ") as TotalNum from tbAdminUser b " + queryString+ ") as a where a.rowNum>" + (currentPage - 1) * rowNumPerPage + " and a.rownum<=" + currentPage * rowNumPerPage;
            DataSet nDataSet;
            nDataSet = ExecuteDataSetSql(nSql);
            // A null DataSet and an empty first table both come back as null, so callers see an
            // empty page and no result the same way.
            if (object.Equals(nDataSet, null) || nDataSet.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            return nDataSet;
        }
        #endregion

        #region 角色新增

        /// <summary>
        /// 角色新增
        /// </summary>
        /// <param name="nDmAdminUser"></param>
        /// <returns></returns>
        public static int RoleAdd(DmAdminUser nDmAdminUser)
        {
            // The parameter array below lists OrganID last while the column list has it fifth.
            // This works because SqlParameter values bind by name, not by position.
            string nSql = "insert into tbAdminUser(UserName,TrueName,Password,OrganName,OrganID,GroupOrUser,GroupID,AddUser,LoginTimes,Remark,Sort,SysSign,State,Addtime) values(@UserName,@TrueName,@Password,@OrganName,@OrganID,@GroupOrUser,@GroupID,@AddUser,@LoginTimes,@Remark,@Sort,@SysSign,@State,@Addtime)";
            // The password is stored only in the form ComStringHelper.Encrypt returns, which is
            // the same form RoleModify writes.
            SqlParameter[] nSqlParameter = new SqlParameter[14]{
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
                new SqlParameter("@OrganID",nDmAdminUser.OrganID)
            };
            //判断用户名是否重复
            string nSqlSelect = "select UserName from tbAdminUser where UserName=@UserNameSelect";
            // The duplicate check runs before the insert and matches the UserName exactly.
            SqlParameter[] nSqlParameterSelect = new SqlParameter[1]{
                new SqlParameter("@UserNameSelect",nDmAdminUser.UserName)			        
            };
            // A result of 0 is treated as "no row with this UserName". Anything else skips the
            // insert and returns 2.
            int nResult = ExecuteReaderSql2Int(nSqlSelect, nSqlParameterSelect);
            if (nResult == 0)
            {
                int nInsertResult = ExecuteNonQuerySql2Int(nSql, nSqlParameter);
                // Only exactly one affected row counts as success and logs TrueName. Any other
                // count returns 0 without a log entry.
                if (nInsertResult == 1)
                {
                    BusEventLogRule.WriteEvent("角色管理", "新增角色(" + nDmAdminUser.TrueName + ")成功");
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
        #endregion

        #region 角色修改

        /// <summary>
        /// 角色修改
        /// </summary>
        /// <param name="nDmAdminUser"></param>
        /// <returns></returns>
        public static int RoleModify(DmAdminUser nDmAdminUser)
        {
            string nSql = "";
            int nResult = 0;
            // A blank or whitespace-only Password means the stored password is kept, and this
            // branch leaves the Password column out. Password must not be null, because Trim is
            // called on it.
            if (nDmAdminUser.Password.Trim() == "")
            {
                nSql = "update tbAdminUser set UserName=@UserName,TrueName=@TrueName,GroupID=@GroupID,OrganName=@OrganName,OrganID=@OrganID,Remark=@Remark,Sort=@Sort where UserID=@UserID";
                SqlParameter[] nSqlParameter = new SqlParameter[8]{
                new SqlParameter("@UserName",nDmAdminUser.UserName),
                new SqlParameter("@TrueName",nDmAdminUser.TrueName),				       
                new SqlParameter("@GroupID",nDmAdminUser.GroupID),				        
                new SqlParameter("@OrganName",nDmAdminUser.OrganName),					        
                new SqlParameter("@Remark",nDmAdminUser.Remark),				        
                new SqlParameter("@Sort",nDmAdminUser.Sort),
                new SqlParameter("@UserID",nDmAdminUser.UserID),
                new SqlParameter("@OrganID",nDmAdminUser.OrganID)
                };
                nResult = ExecuteNonQuerySql2Int(nSql, nSqlParameter);
            }
            else
            {
                // A non-blank password is encrypted the same way as in RoleAdd and written along
                // with the other fields.
                nSql = "update tbAdminUser set UserName=@UserName,TrueName=@TrueName,GroupID=@GroupID,Password=@Password,OrganName=@OrganName,OrganID=@OrganID,Remark=@Remark,Sort=@Sort where UserID=@UserID";
                SqlParameter[] nSqlParameter = new SqlParameter[9]{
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
                nResult = ExecuteNonQuerySql2Int(nSql, nSqlParameter);
            }
            // Success is exactly one row updated for UserID. An unknown UserID gives 0 and writes
            // no log entry.
            if (nResult == 1)
            {
                BusEventLogRule.WriteEvent("角色管理", "修改角色(" + nDmAdminUser.TrueName + ")成功");
                return 1;
            }
            else
            {
                return 0;
            }
        }
        #endregion

        #region 角色禁用

        /// <summary>
        /// 角色禁用
        /// </summary>
        /// <param name="nDmAdminUser"></param>
        /// <returns></returns>
        public static int RoleForbid(DmAdminUser nDmAdminUser)
        {
            string nSql = "";
            int nResult = 0;
            // Writes whatever State the caller supplies, so the same call both disables and
            // re-enables, as the log text says. AddUser is overwritten with the caller's value.
            // Rows with SysSign 1 are left untouched, so they give a count of 0 and the method
            // returns 0.
            nSql = "update tbAdminUser set State=@State,AddUser=@AddUser where UserID=@UserID  and (SysSign<>1 or SysSign is null)";
            SqlParameter[] nSqlParameter = new SqlParameter[3]{
                new SqlParameter("@State",nDmAdminUser.State),
                 new SqlParameter("@AddUser",nDmAdminUser.AddUser),
                new SqlParameter("@UserID",nDmAdminUser.UserID)
                };
            nResult = ExecuteNonQuerySql2Int(nSql, nSqlParameter);
            if (nResult == 1)
            {
                BusEventLogRule.WriteEvent("角色管理", "禁止/启用(" + nDmAdminUser.TrueName + ")成功");
                return 1;
            }
            else
            {
                return 0;
            }
        }
        #endregion

        #region 角色删除

        /// <summary>
        /// 角色删除
        /// </summary>
        /// <param name="nDmAdminUser"></param>
        /// <returns></returns>
        public static int RoleDelete(DmAdminUser nDmAdminUser)
        {
            // The name used in the log comes from the caller's object, not from the deleted row.
            // It is captured here only for the log message.
            string nName = nDmAdminUser.UserName;
            // Rows with SysSign 1 are excluded, so deleting one returns 0, exactly like an unknown
            // UserID.
            string nSql = "delete from tbAdminUser where UserID=@UserID  and (SysSign<>1 or SysSign is null)";
            SqlParameter[] nSqlParameter = new SqlParameter[1]{
                new SqlParameter("@UserID",nDmAdminUser.UserID)
                };
            int nResult = ExecuteNonQuerySql2Int(nSql, nSqlParameter);
            if (nResult == 1)
            {
                BusEventLogRule.WriteEvent("角色管理", "删除角色(" + nName + ")成功");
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
