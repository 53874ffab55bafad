/*
 * Rebuilds the seed rows of the administration tables tbAdminUser, tbColumn and tbAuthorization by
 * sending fixed SQL batches through ComSqlBase.ExecuteNonQuerySql. InitSystemRuleDelete empties
 * all three tables. InitSystemRuleInsert then writes two accounts, a nine-entry column tree and a
 * full permission row for each account on each column. InitSystemRuleModifyWebmaster rewrites only
 * the account with ID 1 and its permissions. The inserts supply explicit key values, so running
 * the delete first leaves the tables holding exactly the seeded rows; without it, the inserts meet
 * whatever rows remain. Each step is its own batch, and no step undoes an earlier one when a later
 * one fails.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Branovo.Common;

namespace Branovo.Business
{
    /// <summary>
    /// Holds no state of its own; every method builds literal SQL text and hands it to static
    /// methods of ComSqlBase, even though the class also derives from it.
    /// </summary>
    public class BusInitSystemRule:ComSqlBase
    {
        public BusInitSystemRule()
        {

        }

        /// <summary>
        /// 初始化系统删除
        /// </summary>
        public void InitSystemRuleDelete()
        {
            // The three deletes run as separate batches in this order, so a failure in one leaves
            // the tables before it already emptied.
            try
            {
                //1, 删除表AdminUser数据
                string strSQL1 = "delete from tbAdminUser";
                ComSqlBase.ExecuteNonQuerySql(strSQL1);

                //2, 删除表Column数据
                string strSQL2 = "delete from tbColumn";
                ComSqlBase.ExecuteNonQuerySql(strSQL2);

                //3, 删除表Authorization数据
                string strSQL3 = "delete from tbAuthorization";
                ComSqlBase.ExecuteNonQuerySql(strSQL3);

            }
            catch (Exception ex)
            {
                // Rethrows the same exception object to the caller; nothing here rolls back the
                // batches that already ran.
                throw ex;
            }
        }

        /// <summary>
        /// 初始化系统插入
        /// </summary>
        public void InitSystemRuleInsert()
        {
            // Three batches run in order: accounts, then the column tree, then the permission
            // rows, whose UserId and ColumnID values refer to the IDs written by the first two
            // batches.
            try
            {
                //1,插入表AdminUser数据
                string strSQL1 = "set IDENTITY_INSERT tbAdminUser on";

                // SET IDENTITY_INSERT ON lets the batch write UserID explicitly instead of having
                // SQL Server generate it. DateTime.Now is turned into text with the current
                // culture, so the literal SQL Server must parse for LoginDateTime and AddTime
                // depends on that culture setting.
                strSQL1 = strSQL1 + ";insert into tbAdminUser(UserID,UserName,Password,GroupOrUser,GroupID,TrueName,AddUser,LoginDateTime,LoginTimes,SysSign,State,AddTime) values(1,'webmaster','E10ADC3949BA59ABBE56E057F20F883E',1,0,'系统管理员','webmaster','" + DateTime.Now + "',0,1,1,'" + DateTime.Now + "')";
                // Differs from the first account only in UserID, UserName, AddUser and a
                // GroupOrUser of 0 instead of 1.
                strSQL1 = strSQL1 + ";insert into tbAdminUser(UserID,UserName,Password,GroupOrUser,GroupID,TrueName,AddUser,LoginDateTime,LoginTimes,SysSign,State,AddTime) values(2,'groupMaster','E10ADC3949BA59ABBE56E057F20F883E',0,0,'系统管理员','groupMaster','" + DateTime.Now + "',0,1,1,'" + DateTime.Now + "')";

                // SQL Server allows IDENTITY_INSERT ON for only one table per session at a time,
                // so it is switched off here before the tbColumn batch switches it on for that
                // table.
                strSQL1 = strSQL1 + ";set IDENTITY_INSERT tbAdminUser off";

                ComSqlBase.ExecuteNonQuerySql(strSQL1);

                //2,插入表Column数据
                string strSQL2 = "set IDENTITY_INSERT tbColumn on";

                // ColumnID 1 is a top-level node (parent 0, layer 0, code Z8), and IDs 2 to 6 are
                // its children (parent 1, layer 1, codes Z801 to Z805); a child code is its parent
                // code plus a two-digit suffix, and ColumnLayer is the parent's layer plus one.
                strSQL2 = strSQL2 + ";insert into tbColumn(ColumnID,ColumnName,ColumnParentID,ColumnCode,ColumnLayer,ColumnSort,AdminUrl,ColumnGroup,AddTime,SysSign) values(1,'系统管理',0,'Z8',0,0,'',0,'" + DateTime.Now + "',1)";
                strSQL2 = strSQL2 + ";insert into tbColumn(ColumnID,ColumnName,ColumnParentID,ColumnCode,ColumnLayer,ColumnSort,AdminUrl,ColumnGroup,AddTime,SysSign) values(2,'栏目管理',1,'Z801',1,0,'../Column/columnList.aspx',0,'" + DateTime.Now + "',1)";
                strSQL2 = strSQL2 + ";insert into tbColumn(ColumnID,ColumnName,ColumnParentID,ColumnCode,ColumnLayer,ColumnSort,AdminUrl,ColumnGroup,AddTime,SysSign) values(3,'基础字典',1,'Z802',1,0,'../Dictionary/dictionaryList.aspx',0,'" + DateTime.Now + "',1)";
                strSQL2 = strSQL2 + ";insert into tbColumn(ColumnID,ColumnName,ColumnParentID,ColumnCode,ColumnLayer,ColumnSort,AdminUrl,ColumnGroup,AddTime,SysSign) values(4,'角色管理',1,'Z803',1,0,'../AdminUser/roleFrame.aspx',0,'" + DateTime.Now + "',1)";
                strSQL2 = strSQL2 + ";insert into tbColumn(ColumnID,ColumnName,ColumnParentID,ColumnCode,ColumnLayer,ColumnSort,AdminUrl,ColumnGroup,AddTime,SysSign) values(5,'用户管理',1,'Z804',1,0,'../AdminUser/userFrame.aspx',0,'" + DateTime.Now + "',1)";
                strSQL2 = strSQL2 + ";insert into tbColumn(ColumnID,ColumnName,ColumnParentID,ColumnCode,ColumnLayer,ColumnSort,AdminUrl,ColumnGroup,AddTime,SysSign) values(6,'日志管理',1,'Z805',1,0,'../AdminUser/logList.aspx',0,'" + DateTime.Now + "',1)";

                // A second top-level node, ID 11 with code Z6, owns IDs 12 and 13 (Z601, Z602);
                // sorting by ColumnCode, as the column list queries do, places this branch ahead
                // of the Z8 branch.
                strSQL2 = strSQL2 + ";insert into tbColumn(ColumnID,ColumnName,ColumnParentID,ColumnCode,ColumnLayer,ColumnSort,AdminUrl,ColumnGroup,AddTime,SysSign) values(11,'个人信息',0,'Z6',0,0,'',0,'" + DateTime.Now + "',1)";
                strSQL2 = strSQL2 + ";insert into tbColumn(ColumnID,ColumnName,ColumnParentID,ColumnCode,ColumnLayer,ColumnSort,AdminUrl,ColumnGroup,AddTime,SysSign) values(12,'密码修改',11,'Z601',1,0,'../AdminUser/passwordModify.aspx',0,'" + DateTime.Now + "',1)";
                strSQL2 = strSQL2 + ";insert into tbColumn(ColumnID,ColumnName,ColumnParentID,ColumnCode,ColumnLayer,ColumnSort,AdminUrl,ColumnGroup,AddTime,SysSign) values(13,'操作日志',11,'Z602',1,0,'../AdminUser/logAllList.aspx',0,'" + DateTime.Now + "',1)";

                strSQL2 = strSQL2 + ";set IDENTITY_INSERT tbColumn off";

                // After this batch tbColumn holds nine rows with SysSign 1, the value that
                // DeleteSubColumn in the column list code refuses to delete.
                ComSqlBase.ExecuteNonQuerySql(strSQL2);

                //3,插入表Authorization数据
                string strSQL3 = "";
                // One row per account and column, with all five permission flags set to 1: nine
                // columns times two accounts gives eighteen rows.
                strSQL3 = strSQL3 + " insert into tbAuthorization(UserId,ColumnID,CanRead,CanWrite,CanModify,CanDelete,CanCheck) values(1,1,1,1,1,1,1)";
                strSQL3 = strSQL3 + ";insert into tbAuthorization(UserId,ColumnID,CanRead,CanWrite,CanModify,CanDelete,CanCheck) values(1,2,1,1,1,1,1)";
                strSQL3 = strSQL3 + ";insert into tbAuthorization(UserId,ColumnID,CanRead,CanWrite,CanModify,CanDelete,CanCheck) values(1,3,1,1,1,1,1)";
                strSQL3 = strSQL3 + ";insert into tbAuthorization(UserId,ColumnID,CanRead,CanWrite,CanModify,CanDelete,CanCheck) values(1,4,1,1,1,1,1)";
                strSQL3 = strSQL3 + ";insert into tbAuthorization(UserId,ColumnID,CanRead,CanWrite,CanModify,CanDelete,CanCheck) values(1,5,1,1,1,1,1)";
                strSQL3 = strSQL3 + ";insert into tbAuthorization(UserId,ColumnID,CanRead,CanWrite,CanModify,CanDelete,CanCheck) values(1,6,1,1,1,1,1)";

                strSQL3 = strSQL3 + ";insert into tbAuthorization(UserId,ColumnID,CanRead,CanWrite,CanModify,CanDelete,CanCheck) values(1,11,1,1,1,1,1)";
                strSQL3 = strSQL3 + ";insert into tbAuthorization(UserId,ColumnID,CanRead,CanWrite,CanModify,CanDelete,CanCheck) values(1,12,1,1,1,1,1)";
                strSQL3 = strSQL3 + ";insert into tbAuthorization(UserId,ColumnID,CanRead,CanWrite,CanModify,CanDelete,CanCheck) values(1,13,1,1,1,1,1)";

                // Starts the rows for UserId 2, repeating the same nine ColumnID values used for
                // UserId 1.
                strSQL3 = strSQL3 + " insert into tbAuthorization(UserId,ColumnID,CanRead,CanWrite,CanModify,CanDelete,CanCheck) values(2,1,1,1,1,1,1)";
                strSQL3 = strSQL3 + ";insert into tbAuthorization(UserId,ColumnID,CanRead,CanWrite,CanModify,CanDelete,CanCheck) values(2,2,1,1,1,1,1)";
                strSQL3 = strSQL3 + ";insert into tbAuthorization(UserId,ColumnID,CanRead,CanWrite,CanModify,CanDelete,CanCheck) values(2,3,1,1,1,1,1)";
                strSQL3 = strSQL3 + ";insert into tbAuthorization(UserId,ColumnID,CanRead,CanWrite,CanModify,CanDelete,CanCheck) values(2,4,1,1,1,1,1)";
                strSQL3 = strSQL3 + ";insert into tbAuthorization(UserId,ColumnID,CanRead,CanWrite,CanModify,CanDelete,CanCheck) values(2,5,1,1,1,1,1)";
                strSQL3 = strSQL3 + ";insert into tbAuthorization(UserId,ColumnID,CanRead,CanWrite,CanModify,CanDelete,CanCheck) values(2,6,1,1,1,1,1)";

                strSQL3 = strSQL3 + ";insert into tbAuthorization(UserId,ColumnID,CanRead,CanWrite,CanModify,CanDelete,CanCheck) values(2,11,1,1,1,1,1)";
                strSQL3 = strSQL3 + ";insert into tbAuthorization(UserId,ColumnID,CanRead,CanWrite,CanModify,CanDelete,CanCheck) values(2,12,1,1,1,1,1)";
                strSQL3 = strSQL3 + ";insert into tbAuthorization(UserId,ColumnID,CanRead,CanWrite,CanModify,CanDelete,CanCheck) values(2,13,1,1,1,1,1)";
                ComSqlBase.ExecuteNonQuerySql(strSQL3);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 初始化系统修改Webmaster账户信息
        /// </summary>
        public void InitSystemRuleModifyWebmaster()
        {
            // Rewrites account 1 in two batches; rows for other accounts and the tbColumn tree are
            // left as they are.
            try
            {
                //1,修改表tbAdminUser数据
                string strSQL1 = "set IDENTITY_INSERT tbAdminUser on";

                // The old row is found by UserName rather than by ID, and it is removed before the
                // insert reuses UserId 1 under the same IDENTITY_INSERT setting.
                strSQL1 = strSQL1 + ";delete from tbAdminUser where UserName='webmaster'";
                // Same values as the first account in InitSystemRuleInsert except GroupId, which
                // is 1 here instead of 0; LoginTimes goes back to 0 and both timestamps are set to
                // the current time.
                strSQL1 = strSQL1 + ";insert into tbAdminUser(UserId,UserName,Password,GroupOrUser,GroupId,TrueName,AddUser,LoginDateTime,LoginTimes,SysSign,State,AddTime) values(1,'webmaster','E10ADC3949BA59ABBE56E057F20F883E',1,1,'系统管理员','webmaster','" + DateTime.Now + "',0,1,1,'" + DateTime.Now + "')";

                strSQL1 = strSQL1 + ";set IDENTITY_INSERT tbAdminUser off";
                ComSqlBase.ExecuteNonQuerySql(strSQL1);

                //2,修改表tbAuthorization数据
                string strSQL2 = "";

                // Clears every permission row of UserId 1 before re-adding the nine
                // full-permission rows for ColumnID 1 to 6 and 11 to 13, so any permission it held
                // on another column is dropped.
                strSQL2 = strSQL2 + " delete from tbAuthorization where userID=1";
                strSQL2 = strSQL2 + ";insert into tbAuthorization(UserId,ColumnID,CanRead,CanWrite,CanModify,CanDelete,CanCheck) values(1,1,1,1,1,1,1)";
                strSQL2 = strSQL2 + ";insert into tbAuthorization(UserId,ColumnID,CanRead,CanWrite,CanModify,CanDelete,CanCheck) values(1,2,1,1,1,1,1)";
                strSQL2 = strSQL2 + ";insert into tbAuthorization(UserId,ColumnID,CanRead,CanWrite,CanModify,CanDelete,CanCheck) values(1,3,1,1,1,1,1)";
                strSQL2 = strSQL2 + ";insert into tbAuthorization(UserId,ColumnID,CanRead,CanWrite,CanModify,CanDelete,CanCheck) values(1,4,1,1,1,1,1)";
                strSQL2 = strSQL2 + ";insert into tbAuthorization(UserId,ColumnID,CanRead,CanWrite,CanModify,CanDelete,CanCheck) values(1,5,1,1,1,1,1)";
                strSQL2 = strSQL2 + ";insert into tbAuthorization(UserId,ColumnID,CanRead,CanWrite,CanModify,CanDelete,CanCheck) values(1,6,1,1,1,1,1)";

                strSQL2 = strSQL2 + ";insert into tbAuthorization(UserId,ColumnID,CanRead,CanWrite,CanModify,CanDelete,CanCheck) values(1,11,1,1,1,1,1)";
                strSQL2 = strSQL2 + ";insert into tbAuthorization(UserId,ColumnID,CanRead,CanWrite,CanModify,CanDelete,CanCheck) values(1,12,1,1,1,1,1)";
                strSQL2 = strSQL2 + ";insert into tbAuthorization(UserId,ColumnID,CanRead,CanWrite,CanModify,CanDelete,CanCheck) values(1,13,1,1,1,1,1)";
                ComSqlBase.ExecuteNonQuerySql(strSQL2);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
