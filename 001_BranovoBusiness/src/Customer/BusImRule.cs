/*
 * Keeps the imeeting_users table in step with a customer record, using the customer number as the
 * username key. Each method first looks that username up through ExecuteReaderSql2Int and branches
 * on whether the result is exactly 1. Add and update then either rewrite the existing row or
 * insert a new one with a fixed domainid. Delete removes the row only when the lookup matched.
 * Each method returns the integer from ExecuteNonQuerySql2Int, or 0 when delete finds no match.
 */
using System.Data.SqlClient;
using Branovo.Common;
using Branovo.DataModel;

namespace Branovo.Business.Customer
{
    /// <summary>
    /// 类名：BusImRule
    /// 创建日期：2013-08-06
    /// 最后修改日期：2013-08-06
    /// 功能描述：实现即时通讯对数据库的操作
    /// </summary>
    public class BusImRule : ComSqlBase
    {
        /// <summary>
        /// 添加或更新即时通讯账户
        /// </summary>
        /// <param name="model">实体模型</param>
        /// <returns>返回值</returns>
        public static int ImUserAdd(DmCustomer model)
        {
           // Adds or updates login data. In both branches the stored password goes through
           // ComStringHelper.Encrypt, and only the password and nickname are written.
           string strSql = "";
           strSql="select username from imeeting_users where username=@nusername";
           SqlParameter[] _parameters = { 
                                   new SqlParameter("@nusername",model.CustomerNumber)
                                 };
           // Only a result of exactly 1 selects the update branch; any other value, such as 0 or a
           // count above 1, leads to an insert.
           int flag=ExecuteReaderSql2Int(strSql,_parameters);
           // An empty password is replaced on the passed model itself, so the caller sees the
           // default afterwards; a null password is not replaced, since the test compares only
           // with "".
           if (model.Password == "")
           {
               model.Password = ComStaticVariable.DefaultCustomerPassword;
           }
            if (flag==1)
           {
               string strSql1 = "";
               // Update branch: the username stays the key, and the password and nickname are
               // overwritten.
               strSql1 = "update  imeeting_users set [password]=@password,[nickname]=@nickname where [username]=@username";
               SqlParameter[] _parameters_Update = { 
                                   new SqlParameter("@username",model.CustomerNumber),
                                   new SqlParameter("@password",ComStringHelper.Encrypt(model.Password)),
                                   new SqlParameter("@nickname",model.CustomerName)
                                 };
               int rtInt2 = ExecuteNonQuerySql2Int(strSql1, _parameters_Update);
               return rtInt2;
           }
           else
           {
               string strSql1 = "";
               // Insert branch: writes the same three values, plus domainid fixed at 5 in the SQL
               // text.
               strSql1 = "insert into  imeeting_users([username],[password],[nickname],[domainid]) values(@username,@password,@nickname,5)";
               SqlParameter[] _parameters_Update = { 
                                   new SqlParameter("@username",model.CustomerNumber),
                                   new SqlParameter("@password",ComStringHelper.Encrypt(model.Password)),
                                   new SqlParameter("@nickname",model.CustomerName)
                                 };
               int rtInt2 = ExecuteNonQuerySql2Int(strSql1, _parameters_Update);
               return rtInt2;
           }
          
        }

        /// <summary>
        /// Uses the same lookup-then-update-or-insert pattern as ImUserAdd, but also writes mobile
        /// and State. It passes the model's password to the parameter as it stands and applies no
        /// empty-password default.
        /// </summary>
        public static int ImUserUpdate(DmCustomer model)
        {
            string strSql = "";
            strSql = "select username from imeeting_users where username=@nusername";
            SqlParameter[] _parameters = { 
                                   new SqlParameter("@nusername",model.CustomerNumber)
                                 };
            int flag = ExecuteReaderSql2Int(strSql, _parameters);
            // A result of exactly 1 updates password, nickname, mobile and State in place; any
            // other result inserts a row carrying the same fields.
            if (flag == 1)
            {
                string strSql1 = "";
                strSql1 = "update  imeeting_users set [password]=@password,[nickname]=@nickname,[mobile]=@mobile,[State]=@State where [username]=@username";
                SqlParameter[] _parameters_Update = { 
                                   new SqlParameter("@username",model.CustomerNumber),
                                   new SqlParameter("@password",model.Password),
                                   new SqlParameter("@nickname",model.CustomerName),
                                   new SqlParameter("@State",model.State),
                                   new SqlParameter("@mobile",model.PerMobile)
                                 };
                int rtInt2 = ExecuteNonQuerySql2Int(strSql1, _parameters_Update);
                return rtInt2;
            }
            else
            {
                string strSql1 = "";
                strSql1 = "insert into  imeeting_users([username],[password],[nickname],[domainid],[mobile],[State]) values(@username,@password,@nickname,5,@mobile,@State)";
                SqlParameter[] _parameters_Update = { 
                                   new SqlParameter("@username",model.CustomerNumber),
                                   new SqlParameter("@password",model.Password),
                                   new SqlParameter("@nickname",model.CustomerName),
                                   new SqlParameter("@State",model.State),
                                   new SqlParameter("@mobile",model.PerMobile)
                                 };
                int rtInt2 = ExecuteNonQuerySql2Int(strSql1, _parameters_Update);
                return rtInt2;
            }

        }

        /// <summary>
        /// Deletes the account whose username equals the customer number, but only after the lookup
        /// returns exactly 1.
        /// </summary>
        public static int ImUserDelete(DmCustomer model)
        {
            string strSql = "";
            strSql = "select username from imeeting_users where username=@nusername";
            SqlParameter[] _parameters = { 
                                   new SqlParameter("@nusername",model.CustomerNumber)
                                 };
            int flag = ExecuteReaderSql2Int(strSql, _parameters);
            if (flag == 1)
            {
                string strSql1 = "";
                strSql1 = "delete from imeeting_users where [username]=@username";
                SqlParameter[] _parameters_Delete = { 
                                   new SqlParameter("@username",model.CustomerNumber)
                                 };
                int rtInt2 = ExecuteNonQuerySql2Int(strSql1, _parameters_Delete);
                return rtInt2;
            }
            // Any lookup result other than 1 skips the delete and returns 0.
            return 0;

        }
    }
}
