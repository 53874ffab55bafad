/*
 * Serves the customer side of tbCustomer and its detail table tbCustomerContent, joined on
 * CustomerID. It covers paged listing, loading one customer with details, account and email
 * uniqueness checks, activation by token, password reset, account-name recovery by email, login
 * and password change. All methods are static, use the ComSqlBase helpers, and return status
 * strings whose meaning differs per method. Password reset and account recovery send mail through
 * ComUtilityHelper.SendSMTPEMail before anything else happens. Login stores the loaded DmCustomer
 * and two flags in the ASP.NET session for later requests.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

using Branovo.Common;
using Branovo.DataModel;

namespace Branovo.Business.Customer
{
    public class BusCustomerUI : ComSqlBase
    {
        #region 获取客户列表，带条件

        /// <summary>
        /// 获取客户列表，带条件
        /// </summary>
        /// <param name="queryString"></param>
        /// <param name="currentPage"></param>
        /// <param name="rowNumPerPage"></param>
        /// <returns></returns>
        public static DataSet GetCustomerUIList(string queryString, int currentPage, int rowNumPerPage)
        {
            // queryString is inserted right after "inner join tbCustomerContent" in both the row
            // query and the count query, and it is followed by "and ... CustomerID = ...". It must
            // therefore begin with the join's on clause, for example "on tbCustomer.State=1". An
            // empty or where-style value produces invalid SQL, which ends in the catch below.
            string nSql = "";
            nSql = "select * from ";
            // Rows are numbered by Sort descending, then by CustomerID descending, so within equal
            // Sort the higher CustomerID comes first. Only four detail columns are carried along
            // with all tbCustomer columns.
            nSql = nSql + "(select tbCustomer.*,tbCustomerContent.PerSex,tbCustomerContent.PerCompany,tbCustomerContent.PerDuty,tbCustomerContent.District, row_number() over(order by tbCustomer.Sort desc,tbCustomer.CustomerID desc) as RowNum ";
            nSql = nSql + " from tbCustomer  inner join tbCustomerContent  " + queryString + " and tbCustomer.CustomerID=tbCustomerContent.CustomerID) as m";
            // The count subquery n has one row and is cross-joined with m. Every returned row
            // therefore carries the same Totalnum of all matching customers, not just those on the
            // page.
            nSql = nSql + ",(select COUNT(tbcustomer.customerID) as Totalnum from tbcustomer inner join tbCustomerContent " + queryString + " and tbcustomer.customerID=tbCustomerContent.CustomerID) as n";
            // For currentPage 2 and rowNumPerPage 10, this keeps RowNum 11 to 20.
            nSql = nSql + " where m.rowNum>" + (currentPage - 1) * rowNumPerPage + " and m.rownum<=" + currentPage * rowNumPerPage;

            DataSet nDataSet;
            try
            {
                nDataSet = ExecuteDataSetSql(nSql);
                if (object.Equals(nDataSet, null) || nDataSet.Tables[0].Rows.Count == 0)
                {
                    return null;
                }
                return nDataSet;
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion

        #region 获取单个会员数据

        /// <summary>
        /// 获取单个会员数据
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static DmCustomer GetCustomerUIItem(DmCustomer model)
        {
            // Fills the caller's model in place and returns that same object, so only CustomerID
            // must be set on input. If no tbCustomer row matches, the model comes back unchanged,
            // and callers must inspect its fields to tell whether anything loaded.
            string nSql = "select [CustomerID],[CustomerNumber],[CustomerAccount],[Password],[CustomerName],[CustomerPhoto],[CustomerType],[Organ],[ScienceClass],[TradeClass],[UserGroup],[IfOnline],[AccessSign],[LoginDateTime],[LoginTimes],[Sort],[State],[SysSign],[AddUser],[AddTime],[Remark] from tbCustomer " + " where CustomerID=@CustomerID";
            SqlParameter[] nParameter = new SqlParameter[1] 
            {new SqlParameter("@CustomerID",SqlDbType.Int,4)};
            // The parameter is typed as a 4-byte Int, and the value is assigned separately from
            // the model's CustomerID.
            nParameter[0].Value = model.CustomerID;
            SqlDataReader nSqlDataReader = ExecuteReaderSql(nSql, nParameter);
            // Only the first row is read, since CustomerID is the filter.
            if (nSqlDataReader.Read())
            {
                model.CustomerID = ComStringHelper.IntParse(nSqlDataReader["CustomerID"]);
                model.CustomerNumber = ComStringHelper.StringParse(nSqlDataReader["CustomerNumber"]);
                model.CustomerAccount = ComStringHelper.StringParse(nSqlDataReader["CustomerAccount"]);
                model.Password = ComStringHelper.StringParse(nSqlDataReader["Password"]);
                model.CustomerName = ComStringHelper.StringParse(nSqlDataReader["CustomerName"]);
                model.CustomerPhoto = ComStringHelper.StringParse(nSqlDataReader["CustomerPhoto"]);
                model.CustomerType = ComStringHelper.StringParse(nSqlDataReader["CustomerType"]);
                model.Organ = ComStringHelper.StringParse(nSqlDataReader["Organ"]);
                model.ScienceClass = ComStringHelper.StringParse(nSqlDataReader["ScienceClass"]);
                model.TradeClass = ComStringHelper.StringParse(nSqlDataReader["TradeClass"]);
                model.UserGroup = ComStringHelper.StringParse(nSqlDataReader["UserGroup"]);
                model.IfOnline = ComStringHelper.IntParse(nSqlDataReader["IfOnline"]);
                model.AccessSign = ComStringHelper.StringParse(nSqlDataReader["AccessSign"]);
                // LoginDateTime and AddTime go through DateTime.Parse on their string form. A
                // stored value that DateTime.Parse rejects makes this method throw a
                // FormatException.
                model.LoginDateTime = DateTime.Parse(ComStringHelper.StringParse(nSqlDataReader["LoginDateTime"]));
                model.LoginTimes = ComStringHelper.IntParse(nSqlDataReader["LoginTimes"]);
                model.Sort = ComStringHelper.IntParse(nSqlDataReader["Sort"]);
                model.State = ComStringHelper.IntParse(nSqlDataReader["State"]);
                model.SysSign = ComStringHelper.IntParse(nSqlDataReader["SysSign"]);
                model.AddUser = ComStringHelper.StringParse(nSqlDataReader["AddUser"]);
                model.AddTime = DateTime.Parse(ComStringHelper.StringParse(nSqlDataReader["AddTime"]));
                model.Remark = ComStringHelper.StringParse(nSqlDataReader["Remark"]);
                // The first reader is disposed before the detail query opens a second one, so this
                // method never holds two readers at once.
                nSqlDataReader.Dispose();
                //获取详细信息
                string nSqlContent = "select [CustomerID],[PerSex],[PerBirthday],[PerIdentifyNumber],[PerNation],[PerPoliticalStatus],[PerRegister],[PerRegisterNow],[PerMaritalStatus],[PerUniversity],[PerSpecialty],[PerEducation],[PerDuty],[PerProfessional],[PerMobile],[PerTel],[PerEmail],[PerIm],[PerCompany],[PerDistrict],[ComEntity],[ComEntityDuty],[ComEntityTel],[ComEntityEmail],[ComRegisterDate],[ComRegisterCapital],[ComPersons],[ComContact],[ComContactDuty],[ComContactTel],[ComContactEmail],[ComTel],[ComFax],[ComWeb],[ComType],[ComBussinessScope],[District],[Address],[Post],[Brief] from tbCustomerContent " + " where CustomerID=@CustomerID";
                SqlParameter[] nParameterContent = new SqlParameter[1] 
                {new SqlParameter("@CustomerID",SqlDbType.Int,4)};
                nParameterContent[0].Value = model.CustomerID;
                SqlDataReader nSqlDataReaderContent = ExecuteReaderSql(nSqlContent, nParameterContent);
                if (nSqlDataReaderContent.Read())
                {
                    model.PerSex = ComStringHelper.StringParse(nSqlDataReaderContent["PerSex"]);
                    model.PerBirthday = ComStringHelper.StringParse(nSqlDataReaderContent["PerBirthday"]);
                    model.PerIdentifyNumber = ComStringHelper.StringParse(nSqlDataReaderContent["PerIdentifyNumber"]);
                    model.PerNation = ComStringHelper.StringParse(nSqlDataReaderContent["PerNation"]);
                    model.PerPoliticalStatus = ComStringHelper.StringParse(nSqlDataReaderContent["PerPoliticalStatus"]);
                    model.PerRegister = ComStringHelper.StringParse(nSqlDataReaderContent["PerRegister"]);
                    model.PerRegisterNow = ComStringHelper.StringParse(nSqlDataReaderContent["PerRegisterNow"]);
                    model.PerMaritalStatus = ComStringHelper.StringParse(nSqlDataReaderContent["PerMaritalStatus"]);
                    model.PerUniversity = ComStringHelper.StringParse(nSqlDataReaderContent["PerUniversity"]);
                    model.PerSpecialty = ComStringHelper.StringParse(nSqlDataReaderContent["PerSpecialty"]);
                    model.PerEducation = ComStringHelper.StringParse(nSqlDataReaderContent["PerEducation"]);
                    model.PerDuty = ComStringHelper.StringParse(nSqlDataReaderContent["PerDuty"]);
                    model.PerProfessional = ComStringHelper.StringParse(nSqlDataReaderContent["PerProfessional"]);
                    model.PerMobile = ComStringHelper.StringParse(nSqlDataReaderContent["PerMobile"]);
                    model.PerTel = ComStringHelper.StringParse(nSqlDataReaderContent["PerTel"]);
                    model.PerEmail = ComStringHelper.StringParse(nSqlDataReaderContent["PerEmail"]);
                    model.PerIm = ComStringHelper.StringParse(nSqlDataReaderContent["PerIm"]);
                    model.PerCompany = ComStringHelper.StringParse(nSqlDataReaderContent["PerCompany"]);
                    model.ComEntity = ComStringHelper.StringParse(nSqlDataReaderContent["ComEntity"]);
                    model.ComEntityDuty = ComStringHelper.StringParse(nSqlDataReaderContent["ComEntityDuty"]);
                    model.ComEntityTel = ComStringHelper.StringParse(nSqlDataReaderContent["ComEntityTel"]);
                    model.ComEntityEmail = ComStringHelper.StringParse(nSqlDataReaderContent["ComEntityEmail"]);
                    model.ComRegisterDate = ComStringHelper.StringParse(nSqlDataReaderContent["ComRegisterDate"]);
                    model.ComRegisterCapital = ComStringHelper.StringParse(nSqlDataReaderContent["ComRegisterCapital"]);
                    model.ComPersons = ComStringHelper.StringParse(nSqlDataReaderContent["ComPersons"]);
                    model.ComContact = ComStringHelper.StringParse(nSqlDataReaderContent["ComContact"]);
                    model.ComContactDuty = ComStringHelper.StringParse(nSqlDataReaderContent["ComContactDuty"]);
                    model.ComContactTel = ComStringHelper.StringParse(nSqlDataReaderContent["ComContactTel"]);
                    model.ComContactEmail = ComStringHelper.StringParse(nSqlDataReaderContent["ComContactEmail"]);
                    model.ComTel = ComStringHelper.StringParse(nSqlDataReaderContent["ComTel"]);
                    model.ComFax = ComStringHelper.StringParse(nSqlDataReaderContent["ComFax"]);
                    model.ComWeb = ComStringHelper.StringParse(nSqlDataReaderContent["ComWeb"]);
                    model.ComType = ComStringHelper.StringParse(nSqlDataReaderContent["ComType"]);
                    model.ComBussinessScope = ComStringHelper.StringParse(nSqlDataReaderContent["ComBussinessScope"]);
                    model.District = ComStringHelper.StringParse(nSqlDataReaderContent["District"]);
                    model.Address = ComStringHelper.StringParse(nSqlDataReaderContent["Address"]);
                    model.Post = ComStringHelper.StringParse(nSqlDataReaderContent["Post"]);
                    model.Brief = ComStringHelper.StringParse(nSqlDataReaderContent["Brief"]);
                }
                nSqlDataReaderContent.Dispose();
            }
            else
            {
                // When there is no customer row, the reader is still disposed before the unchanged
                // model is returned.
                nSqlDataReader.Dispose();
            }
            return model;
        }
        #endregion

        #region 判断账户Email是否存在

        /// <summary>
        /// 判断账户Email是否存在
        /// </summary>
        /// <param name="model"></param>
        /// <param name="nType"></param>
        /// <returns></returns>
        public static string CheckIfRepert(DmCustomer model,string nType)
        {
            // nType "Account" checks CustomerAccount, and "Email" checks PerEmail. The result is
            // "1" when a match exists and "0" when the value is free. Any other nType returns "1",
            // so an unknown type is always reported as taken and never as available.
            string nSql = "";
            if (nType == "Account")
            {
                nSql = "select * from ";
                nSql = nSql + "(select top 1 tbCustomer.CustomerAccount,tbCustomerContent.PerEmail ";
                // Because of the inner join, only customers that also have a tbCustomerContent row
                // count as matches. top 1 stops at the first hit. A null account is searched as
                // the empty string.
                nSql = nSql + " from tbCustomer  inner join tbCustomerContent on tbCustomer.CustomerAccount=@CustomerAccount and tbCustomer.CustomerID=tbCustomerContent.CustomerID) as m";
                SqlParameter[] nParameter = new SqlParameter[1]
                {new SqlParameter("@CustomerAccount",model.CustomerAccount ?? "")};

                DataSet nDataSet = ExecuteDataSetSql(nSql, nParameter);
                if (object.Equals(nDataSet, null) || nDataSet.Tables[0].Rows.Count == 0)
                {
                    return "0";
                }
                else
                {
                    return "1";
                }
            }
            else if (nType == "Email")
            {
                nSql = "select * from ";
                nSql = nSql + "(select top 1 tbCustomer.CustomerAccount,tbCustomerContent.PerEmail ";
                // The email test uses the same join, so an email that exists only on a customer
                // without a detail row is reported as free.
                nSql = nSql + " from tbCustomer  inner join tbCustomerContent on tbCustomerContent.PerEmail=@PerEmail and tbCustomer.CustomerID=tbCustomerContent.CustomerID) as m";
                SqlParameter[] nParameter = new SqlParameter[1]
                {new SqlParameter("@PerEmail",model.PerEmail ?? "")};

                DataSet nDataSet = ExecuteDataSetSql(nSql, nParameter);
                if (object.Equals(nDataSet, null) || nDataSet.Tables[0].Rows.Count == 0)
                {
                    return "0";
                }
                else
                {
                    return "1";
                }
            }
            else
            {
                return "1";
            }
        }
        #endregion

        #region 激活账户

        /// <summary>
        /// 激活账户
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static string ActiveAccount(DmCustomer model)
        {
            // Activation succeeds only when CustomerAccount and the AccessSign token match the
            // same customer, and that customer has a detail row. Null inputs are searched as empty
            // strings.
            string nSql = "";
            nSql = "select * from ";
            nSql = nSql + "(select top 1 tbCustomer.CustomerID,tbCustomer.CustomerAccount,tbCustomer.AccessSign ";
            nSql = nSql + " from tbCustomer  inner join tbCustomerContent on tbCustomer.CustomerAccount=@CustomerAccount and tbCustomer.AccessSign=@AccessSign" + "  and tbCustomer.CustomerID=tbCustomerContent.CustomerID) as m";
            SqlParameter[] nParameter = new SqlParameter[2]
            {new SqlParameter("@CustomerAccount",model.CustomerAccount ?? ""),
                new SqlParameter("@AccessSign",model.AccessSign ?? "")};

            DataSet nDataSet;
            nDataSet = ExecuteDataSetSql(nSql, nParameter);
            if (object.Equals(nDataSet, null) || nDataSet.Tables[0].Rows.Count == 0)
            {
                return "0";
            }
            else
            {
                // CustomerID is taken from the matched row, not from the caller.
                string nCustomerID = nDataSet.Tables[0].Rows[0]["CustomerID"].ToString();
                string nUpdateSql = "update tbCustomer set AccessSign='' where CustomerID=" + nCustomerID;
                // AccessSign is cleared to an empty string, so repeating the call with the old
                // token returns "0". The update's row count is not checked, and "1" is returned
                // after it runs.
                ExecuteNonQuerySql(nUpdateSql);
                return "1";
            }
        }
        #endregion

        #region 重置密码

        /// <summary>
        /// 重置密码
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static string FindPassword(DmCustomer model)
        {
            // Requires the account and the email to belong to the same customer. Returns "0" on no
            // match, "2" when the mail helper does not report "1", and "1" after mailing and
            // updating.
            string nSql = "";
            nSql = "select * from ";
            nSql = nSql + "(select top 1 tbCustomer.CustomerAccount,tbCustomerContent.PerEmail ";
            nSql = nSql + " from tbCustomer  inner join tbCustomerContent on tbCustomer.CustomerAccount=@CustomerAccount and tbCustomerContent.PerEmail=@PerEmail" + "  and tbCustomer.CustomerID=tbCustomerContent.CustomerID) as m";
            SqlParameter[] nParameter = new SqlParameter[2]
            {new SqlParameter("@CustomerAccount",model.CustomerAccount ?? ""),
                new SqlParameter("@PerEmail",model.PerEmail ?? "")};

            DataSet nDataSet = ExecuteDataSetSql(nSql, nParameter);
            if (object.Equals(nDataSet, null) || nDataSet.Tables[0].Rows.Count == 0)
            {
                return "0";
            }
            else
            {
                //成功的话，发送新密码到邮箱
                string nNewPassword = ComStringHelper.RndCharsCode(8);
                string nEnPassword = ComStringHelper.Encrypt(nNewPassword);
                string nSmtpServer = "smtp.126.com";
                string nMailFrom = "service@portal.example";
                string nPassword = "<SMTP_PASSWORD>";
                string nMailTo = model.PerEmail;
                string nSubject = model.CustomerAccount + ",TimeStock重置密码！";
                string nBody = "尊敬的" + model.CustomerAccount + ":<br>";
                nBody = nBody + "系统已经为您重置登录密码为:" + nNewPassword + "<br>";
                nBody = nBody + "请您及时通过时光储蓄网址：<a href='http://www.portal.example' target='_blank'>www.portal.example</a>，登录后及时修改密码！<br><br>";
                nBody = nBody + "非常感谢您对我们的支持！<br>时光储蓄团队&nbsp;&nbsp;敬上<br>www.portal.example";
                string nIfResult = ComUtilityHelper.SendSMTPEMail(nSmtpServer, nMailFrom, nPassword, nMailTo, nSubject, nBody);
                // The database is changed only after a successful send, so a failed send leaves
                // the old password working. The update's affected-row count is ignored.
                if (nIfResult == "1")
                {
                    // The update is keyed on CustomerAccount alone; the lookup above has already
                    // tied the email to this account.
                    string nUpdateSql = "update tbCustomer set Password=@Password where CustomerAccount=@CustomerAccount";
                    SqlParameter[] nParameterUpdate = new SqlParameter[2]
                    {new SqlParameter("@Password",nEnPassword ?? ""),
                        new SqlParameter("@CustomerAccount",model.CustomerAccount ?? "")};
                    ExecuteNonQuerySql2Int(nUpdateSql, nParameterUpdate);
                    return "1";
                }
                else
                {
                    return "2";
                }
            }
        }
        #endregion

        #region 找回账户名

        /// <summary>
        /// 找回账户名
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static string FindAccount(DmCustomer model)
        {
            // Looks up by email alone and returns the same "0", "2" and "1" codes as FindPassword,
            // without changing any row. If several customers share an email, top 1 picks one with
            // no ORDER BY, so which account name is mailed is not fixed.
            string nSql = "";
            nSql = "select * from ";
            nSql = nSql + "(select top 1 tbCustomer.CustomerAccount,tbCustomerContent.PerEmail ";
            nSql = nSql + " from tbCustomer  inner join tbCustomerContent on  tbCustomerContent.PerEmail=@PerEmail" + "  and tbCustomer.CustomerID=tbCustomerContent.CustomerID) as m";
            SqlParameter[] nParameter = new SqlParameter[1]
            {new SqlParameter("@PerEmail",model.PerEmail ?? "")};

            DataSet nDataSet = ExecuteDataSetSql(nSql, nParameter);
            if (object.Equals(nDataSet, null) || nDataSet.Tables[0].Rows.Count == 0)
            {
                return "0";
            }
            else
            {
                //成功的话，发送账户名到邮箱
                string nSmtpServer = "smtp.126.com";
                string nMailFrom = "service@portal.example";
                string nPassword = "<SMTP_PASSWORD>";
                string nMailTo = model.PerEmail;
                // The account name comes from the matched row, because the caller supplies only
                // PerEmail.
                string nSubject = nDataSet.Tables[0].Rows[0]["CustomerAccount"] + "，TimeStock找回用户名！";
                string nBody = "尊敬的" + nDataSet.Tables[0].Rows[0]["CustomerAccount"] + ":<br>";
                nBody = nBody + "根据您注册的邮箱，系统找到您的用户名为:" + nDataSet.Tables[0].Rows[0]["CustomerAccount"] + "<br>";
                nBody = nBody + "请您通过时光储蓄网址：<a href='http://www.portal.example' target='_blank'>www.portal.example</a>&nbsp;登录！<br><br>";
                nBody = nBody + "非常感谢您对我们的支持！<br>时光储蓄团队&nbsp;&nbsp;敬上<br>www.portal.example";
                string nIfResult = ComUtilityHelper.SendSMTPEMail(nSmtpServer, nMailFrom, nPassword, nMailTo, nSubject, nBody);
                if (nIfResult == "1")
                {
                    return "1";
                }
                else
                {
                    return "2";
                }
            }
        }
        #endregion

        #region 客户登录
        /// <summary>
        /// 客户登录
        /// </summary>
        /// <param name="model"></param>
        /// <param name="nAccessSign"></param>
        /// <returns></returns>
        public static string CustomerUILogin(DmCustomer model,string nAccessSign)
        {
            // The typed password is saved first, because the loading below overwrites
            // model.Password with the stored value.
            string nPassword = model.Password;
            // One parameter is matched against either CustomerNumber or CustomerAccount, so either
            // identifier can be used to sign in.
            string nSql = "select top 1 [CustomerID],[CustomerNumber],[CustomerAccount],[Password],[CustomerName],[CustomerPhoto],[CustomerType],[Organ],[ScienceClass],[TradeClass],[UserGroup],[IfOnline],[AccessSign],[LoginDateTime],[LoginTimes],[Sort],[State],[SysSign],[AddUser],[AddTime],[Remark] from tbCustomer " + " where CustomerNumber=@CustomerNumber or CustomerAccount=@CustomerNumber";
            SqlParameter[] nParameter = new SqlParameter[1] 
            {new SqlParameter("@CustomerNumber",model.CustomerNumber)};
            SqlDataReader nSqlDataReader = ExecuteReaderSql(nSql, nParameter);
            if (nSqlDataReader.Read())
            {
                model.CustomerID = ComStringHelper.IntParse(nSqlDataReader["CustomerID"]);
                model.CustomerNumber = ComStringHelper.StringParse(nSqlDataReader["CustomerNumber"]);
                model.CustomerAccount = ComStringHelper.StringParse(nSqlDataReader["CustomerAccount"]);
                model.Password = ComStringHelper.StringParse(nSqlDataReader["Password"]);
                model.CustomerName = ComStringHelper.StringParse(nSqlDataReader["CustomerName"]);
                model.CustomerPhoto = ComStringHelper.StringParse(nSqlDataReader["CustomerPhoto"]);
                model.CustomerType = ComStringHelper.StringParse(nSqlDataReader["CustomerType"]);
                model.Organ = ComStringHelper.StringParse(nSqlDataReader["Organ"]);
                model.ScienceClass = ComStringHelper.StringParse(nSqlDataReader["ScienceClass"]);
                model.TradeClass = ComStringHelper.StringParse(nSqlDataReader["TradeClass"]);
                model.UserGroup = ComStringHelper.StringParse(nSqlDataReader["UserGroup"]);
                model.IfOnline = ComStringHelper.IntParse(nSqlDataReader["IfOnline"]);
                model.AccessSign = ComStringHelper.StringParse(nSqlDataReader["AccessSign"]);
                model.LoginDateTime = DateTime.Parse(ComStringHelper.StringParse(nSqlDataReader["LoginDateTime"]));
                model.LoginTimes = ComStringHelper.IntParse(nSqlDataReader["LoginTimes"]);
                model.Sort = ComStringHelper.IntParse(nSqlDataReader["Sort"]);
                model.State = ComStringHelper.IntParse(nSqlDataReader["State"]);
                model.SysSign = ComStringHelper.IntParse(nSqlDataReader["SysSign"]);
                model.AddUser = ComStringHelper.StringParse(nSqlDataReader["AddUser"]);
                model.AddTime = DateTime.Parse(ComStringHelper.StringParse(nSqlDataReader["AddTime"]));
                model.Remark = ComStringHelper.StringParse(nSqlDataReader["Remark"]);
                // The stored password and State are kept in locals before the reader is disposed.
                string nDbPassword = ComStringHelper.StringParse(nSqlDataReader["Password"]);
                int nState = model.State;
                nSqlDataReader.Dispose();
                
                // The typed password is encrypted and compared with the stored value, so stored
                // passwords must be in the form ComStringHelper.Encrypt produces. A wrong password
                // and an unknown login both return "0".
                if (ComStringHelper.CompareString(nDbPassword, ComStringHelper.Encrypt(nPassword)))
                {
                    // Only State 1 may log in. Any other state returns "2", even when the password
                    // is correct.
                    if (nState == 1)
                    {
                        // The login count and time are updated by the CustomerNumber of the loaded
                        // row. That value is set even when the user signed in with the account
                        // name.
                        string nSqlUpdate = "update tbCustomer set LoginTimes=LoginTimes+1,LoginDateTime=@LoginDateTime where CustomerNumber=@CustomerNumber";
                        SqlParameter[] nParameterUpdate = new SqlParameter[2]
                        {new SqlParameter("@LoginDateTime",System.DateTime.Now),
                            new SqlParameter("@CustomerNumber",model.CustomerNumber ?? "")};
                        ExecuteNonQuerySql2Int(nSqlUpdate, nParameterUpdate);
                        //登录成功
                        System.Web.HttpContext.Current.Session["CustomerAccount"] = model.CustomerAccount;
                        System.Web.HttpContext.Current.Session["CustomerEnter"] = "1";
                        System.Web.HttpContext.Current.Session["CustomerModelSession"] = model;

                        return "1";
                    }
                    else
                    {
                        //账户被禁止或没有权限
                        return "2";
                    }
                }
                else
                {
                    return "0";
                }
            }
            else
            {
                nSqlDataReader.Dispose();
                return "0";
            }
        }
        #endregion

        #region 客户修改密码

        /// <summary>
        /// 客户修改密码
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static string PasswordUpdateUI(DmCustomer model, string newPassword)
        {
            // Returns "4" when CustomerNumber and the given Password match no row, "1" when
            // exactly one row was updated, and "0" otherwise. model.Password is compared as given
            // and newPassword is written as given. Neither passes through ComStringHelper.Encrypt
            // here, so callers must supply values already in the stored form.
            DataSet nDataSet = new DataSet();
            string nSql = "select  top 1 CustomerNumber,Password from tbCustomer where CustomerNumber=@CustomerNumber and password=@password";
            SqlParameter[] nParameter = new SqlParameter[2] 
             {new SqlParameter("@CustomerNumber",model.CustomerNumber),
                 new SqlParameter("@password",model.Password)};
            nDataSet = ExecuteDataSetSql(nSql,nParameter);
            if(object.Equals(nDataSet,null) || nDataSet.Tables[0].Rows.Count==0)
            {
                return "4";
            }
            
            // The update is keyed on CustomerNumber only; the select above has already checked the
            // current password for that number.
            string nSqlUpdate = "update tbCustomer set Password=@Password where CustomerNumber=@CustomerNumber";
            SqlParameter[] nParameterUpdate = new SqlParameter[2] 
             {new SqlParameter("@CustomerNumber",model.CustomerNumber),
                 new SqlParameter("@Password",newPassword)};
            int nResult = ExecuteNonQuerySql2Int(nSqlUpdate, nParameterUpdate);
            if (nResult==1)
            {
                return "1";
            }
            else
            {
                return "0";
            }
        }
        #endregion
    }
}
