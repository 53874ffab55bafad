/*
 * Reads, pages, adds, edits, audits and deletes member records kept across two tables, tbCustomer
 * for account data and tbCustomerContent for profile data, which are joined on CustomerID. Every
 * write goes to the main table first and the profile table second, and each call runs its
 * statements separately. A successful add, edit, audit or delete writes a line to the event log.
 * The write methods return 1 for success, 0 for failure, and 2 where a duplicate or missing record
 * blocks the change. A few helpers look up single field values and work out the next free member
 * number.
 */
using System;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using Branovo.DataModel;
using Branovo.Common;
using Branovo.Business.CommonRule;
namespace Branovo.Business.Customer
{
    /// <summary>
    /// Stateless. Every member is static and runs SQL through the execution helpers it inherits
    /// from ComSqlBase.
    /// </summary>
    public class BusCustomerRule : ComSqlBase
    {
       
        #region 根据查询语言获取会员列表
        /// <summary>
        /// 根据查询语言获取会员列表
        /// </summary>
        /// <param name="queryString"></param>
        /// <param name="currentPage"></param>
        /// <param name="rowNumPerPage"></param>
        /// <returns></returns>
        public static DataSet GetCustomerList(string queryString, int currentPage, int rowNumPerPage)
        {
            // Builds one paged query. It returns a single page of joined member rows, and each row
            // also carries the total match count in the Totalnum column. It returns null when the
            // page is empty or when the query throws, so callers cannot tell "no rows" from
            // "error".
            string strSql = "";
            strSql = "select * from ";
            // Rows are numbered by Sort descending, then CustomerID descending. Members with the
            // same Sort value therefore keep a fixed order, newest id first.
            strSql = strSql + "(select tbCustomer.*,tbCustomerContent.PerSex,tbCustomerContent.PerCompany,tbCustomerContent.PerDuty,tbCustomerContent.District, row_number() over(order by tbCustomer.Sort desc,tbCustomer.CustomerID desc) as RowNum ";
            // queryString is placed directly after the joined table and is followed by " and
            // tbCustomer.CustomerID=...". It must therefore open the join condition itself, for
            // example "on <condition>", or the SQL will not parse.
            strSql = strSql + " from tbCustomer  inner join tbCustomerContent  " + queryString + " and tbCustomer.CustomerID=tbCustomerContent.CustomerID) as m";
            // The count subquery uses the same filter and is cross-joined to the page. Every
            // returned row repeats the same Totalnum, which lets the caller work out the page
            // count from any row.
            strSql = strSql + ",(select COUNT(tbcustomer.customerID) as Totalnum from tbcustomer inner join tbCustomerContent " + queryString + " and tbcustomer.customerID=tbCustomerContent.CustomerID) as n";
            // The page window is (currentPage-1)*size < RowNum <= currentPage*size. For
            // currentPage=3 and rowNumPerPage=10 that gives rows 11 to 30 excluded below 21, so
            // rows 21 to 30. currentPage=0 yields a window that no row numbers fall into.
            strSql = strSql + " where m.rowNum>" + (currentPage - 1) * rowNumPerPage + " and m.rownum<=" + currentPage * rowNumPerPage;
            try
            {
                DataSet myDataSet = ExecuteDataSetSql(strSql);
                // A DataSet with zero rows is turned into null here, so callers only need to check
                // for null.
                if (!System.Object.Equals(myDataSet, null) && myDataSet.Tables[0].Rows.Count != 0)
                {
                    return myDataSet;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {

                // Any SQL or conversion error is swallowed and reported the same way as an empty
                // page.
                return null;
            }
        }
        #endregion

        #region 根据Model读取单个会员数据
        /// <summary>
        /// 根据Model读取单个会员数据
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static DmCustomer GetCustomerItem(DmCustomer model)
        {
            // Fills the passed-in model in place, using model.CustomerID as the key, and returns
            // that same object. If no tbCustomer row matches, the model comes back untouched.
            string strSql = "select [CustomerID],[CustomerNumber],[CustomerAccount],[Password],[CustomerName],[CustomerPhoto],[CustomerType],[Organ],[ScienceClass],[TradeClass],[UserGroup],[IfOnline],[AccessSign],[LoginDateTime],[LoginTimes],[Sort],[State],[SysSign],[AddUser],[AddTime],[Remark] from tbCustomer " + " where CustomerID=@CustomerID";
            SqlParameter[] parameters ={
                        new SqlParameter("@CustomerID", SqlDbType.Int,4)};
            parameters[0].Value = model.CustomerID;
            // The reader opened here must be disposed on both branches below before the method
            // returns.
            SqlDataReader rdr = ExecuteReaderSql(strSql, parameters);
            // Only the first matching row is read. CustomerID is the key, so at most one is
            // expected.
            if (rdr.Read())
            {
                model.CustomerID = ComStringHelper.IntParse(rdr["CustomerID"]);
                model.CustomerNumber = ComStringHelper.StringParse(rdr["CustomerNumber"]);
                model.CustomerAccount = ComStringHelper.StringParse(rdr["CustomerAccount"]);
                model.Password = ComStringHelper.StringParse(rdr["Password"]);
                model.CustomerName = ComStringHelper.StringParse(rdr["CustomerName"]);
                model.CustomerPhoto = ComStringHelper.StringParse(rdr["CustomerPhoto"]);
                model.CustomerType = ComStringHelper.StringParse(rdr["CustomerType"]);
                model.Organ = ComStringHelper.StringParse(rdr["Organ"]);
                model.ScienceClass = ComStringHelper.StringParse(rdr["ScienceClass"]);
                model.TradeClass = ComStringHelper.StringParse(rdr["TradeClass"]);
                model.UserGroup = ComStringHelper.StringParse(rdr["UserGroup"]);
                model.IfOnline = ComStringHelper.IntParse(rdr["IfOnline"]);
                model.AccessSign = ComStringHelper.StringParse(rdr["AccessSign"]);
                model.LoginDateTime = DateTime.Parse(ComStringHelper.StringParse(rdr["LoginDateTime"]));
                model.LoginTimes = ComStringHelper.IntParse(rdr["LoginTimes"]);
                model.Sort = ComStringHelper.IntParse(rdr["Sort"]);
                model.State = ComStringHelper.IntParse(rdr["State"]);
                model.SysSign = ComStringHelper.IntParse(rdr["SysSign"]);
                model.AddUser = ComStringHelper.StringParse(rdr["AddUser"]);
                model.AddTime = DateTime.Parse(ComStringHelper.StringParse(rdr["AddTime"]));
                model.Remark = ComStringHelper.StringParse(rdr["Remark"]);
                // The first reader is disposed before the second query opens, so the two readers
                // are never open at the same time.
                rdr.Dispose();

                // Profile fields come from the side table. If that row is missing, the model keeps
                // only its main-table fields and the profile properties keep whatever they held
                // before.
                string strSql2 = "select [CustomerID],[PerSex],[PerBirthday],[PerIdentifyNumber],[PerNation],[PerPoliticalStatus],[PerRegister],[PerRegisterNow],[PerMaritalStatus],[PerUniversity],[PerSpecialty],[PerEducation],[PerDuty],[PerProfessional],[PerMobile],[PerTel],[PerEmail],[PerIm],[PerCompany],[PerDistrict],[ComEntity],[ComEntityDuty],[ComEntityTel],[ComEntityEmail],[ComRegisterDate],[ComRegisterCapital],[ComPersons],[ComContact],[ComContactDuty],[ComContactTel],[ComContactEmail],[ComTel],[ComFax],[ComWeb],[ComType],[ComBussinessScope],[District],[Address],[Post],[Brief] from tbCustomerContent " + " where CustomerID=@CustomerID";
                SqlParameter[] parameters2 ={
                        new SqlParameter("@CustomerID", SqlDbType.Int,4)};
                parameters2[0].Value = model.CustomerID;
                SqlDataReader rdr2 = ExecuteReaderSql(strSql2, parameters2);
                // A main row without a profile row is not an error here. The profile assignments
                // are simply skipped.
                if (rdr2.Read())
                {
                    model.PerSex = ComStringHelper.StringParse(rdr2["PerSex"]);
                    model.PerBirthday = ComStringHelper.StringParse(rdr2["PerBirthday"]);
                    model.PerIdentifyNumber = ComStringHelper.StringParse(rdr2["PerIdentifyNumber"]);
                    model.PerNation = ComStringHelper.StringParse(rdr2["PerNation"]);
                    model.PerPoliticalStatus = ComStringHelper.StringParse(rdr2["PerPoliticalStatus"]);
                    model.PerRegister = ComStringHelper.StringParse(rdr2["PerRegister"]);
                    model.PerRegisterNow = ComStringHelper.StringParse(rdr2["PerRegisterNow"]);
                    model.PerMaritalStatus = ComStringHelper.StringParse(rdr2["PerMaritalStatus"]);
                    model.PerUniversity = ComStringHelper.StringParse(rdr2["PerUniversity"]);
                    model.PerSpecialty = ComStringHelper.StringParse(rdr2["PerSpecialty"]);
                    model.PerEducation = ComStringHelper.StringParse(rdr2["PerEducation"]);
                    model.PerDuty = ComStringHelper.StringParse(rdr2["PerDuty"]);
                    model.PerProfessional = ComStringHelper.StringParse(rdr2["PerProfessional"]);
                    model.PerMobile = ComStringHelper.StringParse(rdr2["PerMobile"]);
                    model.PerTel = ComStringHelper.StringParse(rdr2["PerTel"]);
                    model.PerEmail = ComStringHelper.StringParse(rdr2["PerEmail"]);
                    model.PerIm = ComStringHelper.StringParse(rdr2["PerIm"]);
                    model.PerCompany = ComStringHelper.StringParse(rdr2["PerCompany"]);
                    model.ComEntity = ComStringHelper.StringParse(rdr2["ComEntity"]);
                    model.ComEntityDuty = ComStringHelper.StringParse(rdr2["ComEntityDuty"]);
                    model.ComEntityTel = ComStringHelper.StringParse(rdr2["ComEntityTel"]);
                    model.ComEntityEmail = ComStringHelper.StringParse(rdr2["ComEntityEmail"]);
                    model.ComRegisterDate = ComStringHelper.StringParse(rdr2["ComRegisterDate"]);
                    model.ComRegisterCapital = ComStringHelper.StringParse(rdr2["ComRegisterCapital"]);
                    model.ComPersons = ComStringHelper.StringParse(rdr2["ComPersons"]);
                    model.ComContact = ComStringHelper.StringParse(rdr2["ComContact"]);
                    model.ComContactDuty = ComStringHelper.StringParse(rdr2["ComContactDuty"]);
                    model.ComContactTel = ComStringHelper.StringParse(rdr2["ComContactTel"]);
                    model.ComContactEmail = ComStringHelper.StringParse(rdr2["ComContactEmail"]);
                    model.ComTel = ComStringHelper.StringParse(rdr2["ComTel"]);
                    model.ComFax = ComStringHelper.StringParse(rdr2["ComFax"]);
                    model.ComWeb = ComStringHelper.StringParse(rdr2["ComWeb"]);
                    model.ComType = ComStringHelper.StringParse(rdr2["ComType"]);
                    model.ComBussinessScope = ComStringHelper.StringParse(rdr2["ComBussinessScope"]);
                    model.District = ComStringHelper.StringParse(rdr2["District"]);
                    model.Address = ComStringHelper.StringParse(rdr2["Address"]);
                    model.Post = ComStringHelper.StringParse(rdr2["Post"]);
                    model.Brief = ComStringHelper.StringParse(rdr2["Brief"]);
                }
                rdr2.Dispose();
            }
            else
            {
                // Even when no row was found, the reader still has to be released.
                rdr.Dispose();
            }

            // The returned reference is the argument itself, not a new object.
            return model;
        }
        #endregion



        #region 根据DataModel向数据库中添加会员数据
        /// <summary>
        /// 根据DataModel向数据库中添加会员数据
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static int CustomerAdd(DmCustomer model)
        {
            // Inserts a member in two steps, main row then profile row. Returns 2 if the number or
            // account is already used, 0 if no identity came back, and 1 on success.
            string strSql = "";
            string strSql2 = "";
            strSql = "insert into tbCustomer([CustomerNumber],[CustomerAccount],[Password],[CustomerName],[CustomerPhoto],[CustomerType],[Organ],[ScienceClass],[TradeClass],[UserGroup],[IfOnline],[AccessSign],[LoginDateTime],[LoginTimes],[Sort],[State],[SysSign],[AddUser],[AddTime],[Remark]) "
                + " values(@CustomerNumber,@CustomerAccount,@Password,@CustomerName,@CustomerPhoto,@CustomerType,@Organ,@ScienceClass,@TradeClass,@UserGroup,@IfOnline,@AccessSign,@LoginDateTime,@LoginTimes,@Sort,@State,@SysSign,@AddUser,@AddTime,@Remark);";
            // The identity query is in the same batch as the insert, so SCOPE_IDENTITY returns the
            // id produced by this insert rather than one from another session.
            strSql += "SELECT SCOPE_IDENTITY() AS CustomerID";

            // The password is stored as the output of ComStringHelper.Encrypt, never as the raw
            // model value.
            SqlParameter[] parameters = {
                        new SqlParameter("@CustomerNumber",model.CustomerNumber),
                        new SqlParameter("@CustomerAccount",model.CustomerAccount),
                        new SqlParameter("@Password",ComStringHelper.Encrypt(model.Password)),
                        new SqlParameter("@CustomerName",model.CustomerName),
                        new SqlParameter("@CustomerPhoto",model.CustomerPhoto),
                        new SqlParameter("@CustomerType",model.CustomerType),
                        new SqlParameter("@Organ",model.Organ),
                        new SqlParameter("@ScienceClass",model.ScienceClass),
                        new SqlParameter("@TradeClass",model.TradeClass),
                        new SqlParameter("@UserGroup",model.UserGroup),
                        new SqlParameter("@IfOnline",model.IfOnline),
                        new SqlParameter("@AccessSign",model.AccessSign),
                        new SqlParameter("@LoginDateTime",model.LoginDateTime),
                        new SqlParameter("@LoginTimes",model.LoginTimes),
                        new SqlParameter("@Sort",model.Sort),
                        new SqlParameter("@State",model.State),
                        new SqlParameter("@SysSign",model.SysSign),
                        new SqlParameter("@AddUser",model.AddUser),
                        new SqlParameter("@AddTime",model.AddTime),
                        new SqlParameter("@Remark",model.Remark)};

            // A clash on either CustomerNumber or CustomerAccount blocks the insert. Both must be
            // unique across all members.
            strSql2 = "select CustomerNumber from tbCustomer where CustomerNumber=@nCustomerNumber or CustomerAccount=@nCustomerAccount ";

            SqlParameter[] parameters2 = {
                        new SqlParameter("@nCustomerNumber",model.CustomerNumber),
                        new SqlParameter("@nCustomerAccount",model.CustomerAccount)};

            // A non-zero result means some existing row matched, and the method returns 2 without
            // writing anything.
            int nNumberExists = ExecuteReaderSql2Int(strSql2, parameters2);
            if (nNumberExists == 0)
            {
                int nResult = 0;
                int tempCustomerID = 0;
                // Runs the insert and identity select together. A null scalar means no id was
                // produced, so the profile insert is skipped.
                object o = ExecuteScalarSql(strSql, parameters);
                if (!System.Object.ReferenceEquals(o, null))
                {
                    // The new id is parsed from the scalar's string form and links the profile row
                    // to the main row.
                    tempCustomerID = ComStringHelper.IntParse(o.ToString());

                    //副表
                    string strSql3 = "insert into tbCustomerContent([CustomerID],[PerSex],[PerBirthday],[PerIdentifyNumber],[PerNation],[PerPoliticalStatus],[PerRegister],[PerRegisterNow],[PerMaritalStatus],[PerUniversity],[PerSpecialty],[PerEducation],[PerDuty],[PerProfessional],[PerMobile],[PerTel],[PerEmail],[PerIm],[PerCompany],[PerDistrict],[ComEntity],[ComEntityDuty],[ComEntityTel],[ComEntityEmail],[ComRegisterDate],[ComRegisterCapital],[ComPersons],[ComContact],[ComContactDuty],[ComContactTel],[ComContactEmail],[ComTel],[ComFax],[ComWeb],[ComType],[ComBussinessScope],[District],[Address],[Post],[Brief]) "
                        + " values(@CustomerID,@PerSex,@PerBirthday,@PerIdentifyNumber,@PerNation,@PerPoliticalStatus,@PerRegister,@PerRegisterNow,@PerMaritalStatus,@PerUniversity,@PerSpecialty,@PerEducation,@PerDuty,@PerProfessional,@PerMobile,@PerTel,@PerEmail,@PerIm,@PerCompany,@PerDistrict,@ComEntity,@ComEntityDuty,@ComEntityTel,@ComEntityEmail,@ComRegisterDate,@ComRegisterCapital,@ComPersons,@ComContact,@ComContactDuty,@ComContactTel,@ComContactEmail,@ComTel,@ComFax,@ComWeb,@ComType,@ComBussinessScope,@District,@Address,@Post,@Brief)";

                    // The profile row uses the freshly generated id rather than model.CustomerID,
                    // which the main insert never set.
                    SqlParameter[] parameters3 = {
                        new SqlParameter("@CustomerID",tempCustomerID),
                        new SqlParameter("@PerSex",model.PerSex),
                        new SqlParameter("@PerBirthday",model.PerBirthday),
                        new SqlParameter("@PerIdentifyNumber",model.PerIdentifyNumber),
                        new SqlParameter("@PerNation",model.PerNation),
                        new SqlParameter("@PerPoliticalStatus",model.PerPoliticalStatus),
                        new SqlParameter("@PerRegister",model.PerRegister),
                        new SqlParameter("@PerRegisterNow",model.PerRegisterNow),
                        new SqlParameter("@PerMaritalStatus",model.PerMaritalStatus),
                        new SqlParameter("@PerUniversity",model.PerUniversity),
                        new SqlParameter("@PerSpecialty",model.PerSpecialty),
                        new SqlParameter("@PerEducation",model.PerEducation),
                        new SqlParameter("@PerDuty",model.PerDuty),
                        new SqlParameter("@PerProfessional",model.PerProfessional),
                        new SqlParameter("@PerMobile",model.PerMobile),
                        new SqlParameter("@PerTel",model.PerTel),
                        new SqlParameter("@PerEmail",model.PerEmail),
                        new SqlParameter("@PerIm",model.PerIm),
                        new SqlParameter("@PerCompany",model.PerCompany),
                        new SqlParameter("@PerDistrict",model.PerDistrict),
                        new SqlParameter("@ComEntity",model.ComEntity),
                        new SqlParameter("@ComEntityDuty",model.ComEntityDuty),
                        new SqlParameter("@ComEntityTel",model.ComEntityTel),
                        new SqlParameter("@ComEntityEmail",model.ComEntityEmail),
                        new SqlParameter("@ComRegisterDate",model.ComRegisterDate),
                        new SqlParameter("@ComRegisterCapital",model.ComRegisterCapital),
                        new SqlParameter("@ComPersons",model.ComPersons),
                        new SqlParameter("@ComContact",model.ComContact),
                        new SqlParameter("@ComContactDuty",model.ComContactDuty),
                        new SqlParameter("@ComContactTel",model.ComContactTel),
                        new SqlParameter("@ComContactEmail",model.ComContactEmail),
                        new SqlParameter("@ComTel",model.ComTel),
                        new SqlParameter("@ComFax",model.ComFax),
                        new SqlParameter("@ComWeb",model.ComWeb),
                        new SqlParameter("@ComType",model.ComType),
                        new SqlParameter("@ComBussinessScope",model.ComBussinessScope),
                        new SqlParameter("@District",model.District),
                        new SqlParameter("@Address",model.Address),
                        new SqlParameter("@Post",model.Post),
                        new SqlParameter("@Brief",model.Brief) };

                    // If this second insert throws, the exception reaches the caller, and the main
                    // row already inserted is not removed.
                    ExecuteNonQuerySql(strSql3, parameters3);
                    nResult = 1;
                }
                if (nResult == 1)
                {
                    // The event is logged only after both inserts have run.
                    BusEventLogRule.WriteEvent("会员管理", "新增会员(" + model.CustomerNumber + ")成功");
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                // 2 means duplicate number or account. The model is not changed.
                return 2;
            }
        }
        #endregion

        #region 根据DataModel修改数据库中的会员数据
        /// <summary>
        /// 根据DataModel修改数据库中的会员数据
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static int CustomerModify(DmCustomer model)
        {
            // Updates a member's main and profile rows. It returns 2 if the new number belongs to
            // another member or the CustomerID does not exist, 0 if an update throws, and 1 on
            // success. Only the number is checked for duplicates here, not the account.
            string strSql = "";
            string strSql2 = "";
            int nResult = 0;
            //判断用户名是否重复和原始的用户名是否存在
            strSql2 = "select CustomerNumber from tbCustomer where CustomerID<>@nCustomerID and CustomerNumber=@nCustomerNumber";
            // The duplicate check excludes the member's own row, so saving an unchanged number is
            // allowed.
            SqlParameter[] parameters2 ={
                        new SqlParameter("@nCustomerID",model.CustomerID),
                        new SqlParameter("@nCustomerNumber",model.CustomerNumber),};
            int nNumberExists = ExecuteReaderSql2Int(strSql2, parameters2);

            // This lookup confirms the member exists and captures the stored password. That value
            // is written back into the model when no new password is given.
            strSql2 = "select CustomerNumber,Password from tbCustomer where CustomerID=@nCustomerID";
            SqlParameter[] parameters3 ={
                        new SqlParameter("@nCustomerID",model.CustomerID)};
            int nCustomerExists = 0;
            string strPassword = "";
            SqlDataReader rdr = ExecuteReaderSql(strSql2, parameters3);
            // Both lookups sit outside the try block, so their exceptions reach the caller instead
            // of becoming a 0 result.
            if (rdr.Read())
            {
                nCustomerExists = 1;
                strPassword = rdr["Password"].ToString();
            }
            rdr.Close();

            //修改过程
            if (nNumberExists == 0 && nCustomerExists == 1)
            {
                // Only the two updates are covered by this try, and any failure in them yields 0.
                try
                {
                    // An empty model.Password means "keep the current password". That branch's SQL
                    // leaves the Password column out.
                    if (ComStringHelper.CompareString(model.Password, ""))
                    {
                        //不修改密码
                        strSql = "update tbCustomer set [CustomerNumber]=@CustomerNumber,[CustomerAccount]=@CustomerAccount,[CustomerName]=@CustomerName,[CustomerPhoto]=@CustomerPhoto,[CustomerType]=@CustomerType,[ScienceClass]=@ScienceClass,[TradeClass]=@TradeClass,[Organ]=@Organ where CustomerID=@CustomerID";
                    }
                    else
                    {
                        //修改密码
                        strSql = "update tbCustomer set [CustomerNumber]=@CustomerNumber,[CustomerAccount]=@CustomerAccount,[Password]=@Password,[CustomerName]=@CustomerName,[CustomerPhoto]=@CustomerPhoto,[CustomerType]=@CustomerType,[ScienceClass]=@ScienceClass,[TradeClass]=@TradeClass,[Organ]=@Organ where CustomerID=@CustomerID";
                        // On a password change, the encrypted form becomes the value copied back
                        // into the model below.
                        strPassword = ComStringHelper.Encrypt(model.Password);
                    }

                    // @Password is always supplied. When the keep-password statement is used, SQL
                    // Server ignores it because that statement does not reference it.
                    SqlParameter[] parameters ={
                        new SqlParameter("@CustomerNumber",model.CustomerNumber),
                        new SqlParameter("@CustomerAccount",model.CustomerAccount),
                        new SqlParameter("@Password",ComStringHelper.Encrypt(model.Password)),
                        new SqlParameter("@CustomerName",model.CustomerName),
                        new SqlParameter("@CustomerPhoto",model.CustomerPhoto),
                        new SqlParameter("@CustomerType",model.CustomerType),
                        new SqlParameter("@ScienceClass",model.ScienceClass),
                        new SqlParameter("@TradeClass",model.TradeClass),
                        new SqlParameter("@CustomerID",model.CustomerID),
                        new SqlParameter("@Organ",model.Organ)};

                    //执行主表修改
                    ExecuteNonQuerySql2Int(strSql, parameters);
                    // After the update, model.Password holds the encrypted password in both cases:
                    // the stored one if kept, the newly encrypted one if changed.
                    model.Password = strPassword;

                    //副表
                    string strSqlContent = "update tbCustomerContent set [PerSex]=@PerSex,[PerBirthday]=@PerBirthday,[PerIdentifyNumber]=@PerIdentifyNumber,[PerNation]=@PerNation,[PerPoliticalStatus]=@PerPoliticalStatus,[PerRegister]=@PerRegister,[PerRegisterNow]=@PerRegisterNow,[PerMaritalStatus]=@PerMaritalStatus,[PerUniversity]=@PerUniversity,[PerSpecialty]=@PerSpecialty,[PerEducation]=@PerEducation,[PerDuty]=@PerDuty,[PerProfessional]=@PerProfessional,[PerMobile]=@PerMobile,[PerTel]=@PerTel,[PerEmail]=@PerEmail,[PerIm]=@PerIm,[PerCompany]=@PerCompany,[PerDistrict]=@PerDistrict,[ComEntity]=@ComEntity,[ComEntityDuty]=@ComEntityDuty,[ComEntityTel]=@ComEntityTel,[ComEntityEmail]=@ComEntityEmail,[ComRegisterDate]=@ComRegisterDate,[ComRegisterCapital]=@ComRegisterCapital,[ComPersons]=@ComPersons,[ComContact]=@ComContact,[ComContactDuty]=@ComContactDuty,[ComContactTel]=@ComContactTel,[ComContactEmail]=@ComContactEmail,[ComTel]=@ComTel,[ComFax]=@ComFax,[ComWeb]=@ComWeb,[ComType]=@ComType,[ComBussinessScope]=@ComBussinessScope,[District]=@District,[Address]=@Address,[Post]=@Post,[Brief]=@Brief where CustomerID=@CustomerID";
                    SqlParameter[] parametersContent ={
                        new SqlParameter("@CustomerID",model.CustomerID),
                        new SqlParameter("@PerSex",model.PerSex),
                        new SqlParameter("@PerBirthday",model.PerBirthday),
                        new SqlParameter("@PerIdentifyNumber",model.PerIdentifyNumber),
                        new SqlParameter("@PerNation",model.PerNation),
                        new SqlParameter("@PerPoliticalStatus",model.PerPoliticalStatus),
                        new SqlParameter("@PerRegister",model.PerRegister),
                        new SqlParameter("@PerRegisterNow",model.PerRegisterNow),
                        new SqlParameter("@PerMaritalStatus",model.PerMaritalStatus),
                        new SqlParameter("@PerUniversity",model.PerUniversity),
                        new SqlParameter("@PerSpecialty",model.PerSpecialty),
                        new SqlParameter("@PerEducation",model.PerEducation),
                        new SqlParameter("@PerDuty",model.PerDuty),
                        new SqlParameter("@PerProfessional",model.PerProfessional),
                        new SqlParameter("@PerMobile",model.PerMobile),
                        new SqlParameter("@PerTel",model.PerTel),
                        new SqlParameter("@PerEmail",model.PerEmail),
                        new SqlParameter("@PerIm",model.PerIm),
                        new SqlParameter("@PerCompany",model.PerCompany),
                        new SqlParameter("@PerDistrict",model.PerDistrict),
                        new SqlParameter("@ComEntity",model.ComEntity),
                        new SqlParameter("@ComEntityDuty",model.ComEntityDuty),
                        new SqlParameter("@ComEntityTel",model.ComEntityTel),
                        new SqlParameter("@ComEntityEmail",model.ComEntityEmail),
                        new SqlParameter("@ComRegisterDate",model.ComRegisterDate),
                        new SqlParameter("@ComRegisterCapital",model.ComRegisterCapital),
                        new SqlParameter("@ComPersons",model.ComPersons),
                        new SqlParameter("@ComContact",model.ComContact),
                        new SqlParameter("@ComContactDuty",model.ComContactDuty),
                        new SqlParameter("@ComContactTel",model.ComContactTel),
                        new SqlParameter("@ComContactEmail",model.ComContactEmail),
                        new SqlParameter("@ComTel",model.ComTel),
                        new SqlParameter("@ComFax",model.ComFax),
                        new SqlParameter("@ComWeb",model.ComWeb),
                        new SqlParameter("@ComType",model.ComType),
                        new SqlParameter("@ComBussinessScope",model.ComBussinessScope),
                        new SqlParameter("@District",model.District),
                        new SqlParameter("@Address",model.Address),
                        new SqlParameter("@Post",model.Post),
                        new SqlParameter("@Brief",model.Brief)};
                    // The profile update matches on CustomerID. If no profile row exists, it
                    // changes nothing and the method still reports success.
                    ExecuteNonQuerySql(strSqlContent, parametersContent);//执行副表修改
                    nResult = 1;
                }
                catch
                {
                    // A failure here falls through to the final return of 0. No event is logged.
                    nResult = 0;
                }

            }
            else
            {
                // 2 covers both a duplicate number and a missing member. The caller cannot tell
                // which one happened.
                return 2;
            }
            if (nResult == 1)
            {
                BusEventLogRule.WriteEvent("会员管理", "修改会员(" + model.CustomerNumber + ")成功");
                return 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 审核用户数据，只用于修改用户状态信息
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static int CustomerModifyList(DmCustomer model)
        {
            // Changes only Sort and State, which the comment calls audit status. When AccessSign
            // is "1" it also clears the stored AccessSign. It then loads the member's mobile
            // number into model.PerMobile for the caller.
            string strSql = "";
            //执行主表修改
            if(model.AccessSign=="1")
            {
                // The AccessSign column is reset to an empty string only in this branch. The other
                // branch leaves it as it is.
                strSql = "update tbCustomer set [Sort]=@Sort,[State]=@State,[AccessSign]='' where CustomerID=@CustomerID";
            }
            else
            {
                strSql = "update tbCustomer set [Sort]=@Sort,[State]=@State where CustomerID=@CustomerID";
            }

            // Extra parameters are allowed, and SQL Server ignores any that the chosen statement
            // does not name.
            SqlParameter[] parameters ={
                        new SqlParameter("@CustomerID",model.CustomerID),
                        new SqlParameter("@Sort",model.Sort),
                        new SqlParameter("@State",model.State),
                        new SqlParameter("@AccessSign",model.AccessSign)};

            //执行表修改
            int resultInt = ExecuteNonQuerySql2Int(strSql, parameters);

            #region 获取当前账号手机号码
            // This lookup runs whatever the update's result was, so model.PerMobile is refreshed
            // even when 0 is returned.
            string strSql2 = "select top 1 * from tbCustomer where CustomerID=" + model.CustomerID;
            SqlDataReader rdr = ExecuteReaderSql(strSql2);

            if (rdr.Read())
            {
                string strSql3 = "select top 1 CustomerID,PerMobile from tbCustomerContent where CustomerID=" + model.CustomerID;
                SqlDataReader rdr2 = ExecuteReaderSql(strSql3);
                if (rdr2.Read())
                {
                    // PerMobile is only set when both the main row and the profile row exist.
                    // Otherwise it keeps its incoming value.
                    model.PerMobile = rdr2["PerMobile"].ToString();
                }
                rdr2.Close();
            }
            rdr.Close();
            #endregion
            // Success requires the update helper to return exactly 1. The log names the member by
            // CustomerName, which is taken from the model rather than the database.
            if (resultInt == 1)
            {
                BusEventLogRule.WriteEvent("会员管理", "修改用户(" + model.CustomerName + ")成功");

                return 1;
            }
            else
            {
                return 0;
            }
        }
        #endregion

        #region 根据DataModel删除数据库中的会员数据
        /// <summary>
        /// 根据DataModel删除数据库中的会员数据
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static int CustomerDelete(DmCustomer model)
        {
            // Deletes a member's main row and profile row in one batch, keyed by CustomerID. Rows
            // with SysSign equal to 1 are protected and never removed.
            string strSql = "";
            string tempStr = "";
            tempStr = model.CustomerNumber;
            strSql = "delete from tbCustomer " + " where CustomerID=@CustomerID;" + "delete from tbCustomerContent " + " where CustomerID=@CustomerID ";
            SqlParameter[] parameters ={
                        new SqlParameter("@CustomerID",model.CustomerID)};
            // The SysSign check reads the model passed in, not the database. The caller must
            // supply the member's real SysSign for the protection to work.
            if (model.SysSign != 1)
            {
                // Both deletes go out as one batch. The method reports success only when the
                // helper returns exactly 1.
                int result = ExecuteNonQuerySql2Int(strSql, parameters);
                if (result == 1)
                {
                    BusEventLogRule.WriteEvent("会员管理", "删除会员(" + tempStr + ")成功");

                    return 1;
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                // A protected member returns 0, the same code as a failed delete.
                return 0;
            }
        }
        #endregion


        #region 根据名称和编码获取imeeting中会展ID
        public static string GetImUserIDFieldByOtherField(string ReturnField, string OtherField, string OtherValue)
        {
            // Looks up one column of imeeting_users where OtherField equals OtherValue, and
            // returns the value as a string. Any exception becomes an empty string, the same
            // result as no match.
            string returnStr = "";
            try
            {
                // Single quotes in OtherValue are doubled, so a value like O'Neil becomes O''Neil
                // inside the literal. A null value is treated as empty. The two field names are
                // placed into the SQL as given.
                returnStr = BusCommonRule.GetValueByScalar(ReturnField, "imeeting_users", "where " + OtherField + "='" + (OtherValue ?? "").Replace("'", "''") + "'");
            }
            catch
            {
                returnStr = "";
            }
            return returnStr;
        }
        #endregion

        #region 根据名称和编码获取会员任何字段
        public static string GetCustomerFieldByOtherField(string ReturnField, string OtherField, string OtherValue)
        {
            string returnStr = "";
            try
            {
                // Same lookup against tbCustomer. ReturnField and OtherField go into the SQL
                // unchanged, while OtherValue is quoted with its single quotes doubled.
                returnStr = BusCommonRule.GetValueByScalar(ReturnField, "tbCustomer", "where " + OtherField + "='" + (OtherValue ?? "").Replace("'", "''") + "'");
            }
            catch
            {
                returnStr = "";
            }
            return returnStr;
        }
        #endregion

        #region 获取用户编码的最大值
        public static int GetCustomerMaxNumber()
        {
            // 100000000 is the lowest number ever returned. It is used when no qualifying number
            // exists, when the current maximum is below it, or when the query fails.
            int result = 100000000;
            try
            {
                // Only purely numeric CustomerNumber values below 200000000 are considered, so
                // numbers at or above that bound never affect the result.
                string strSql = "SELECT MAX(cast(CustomerNumber as bigint))  FROM [tbCustomer] where ISNUMERIC(CustomerNumber)=1 and cast(CustomerNumber as bigint)<200000000";
                int tempMaxNumber = ComStringHelper.IntParse(ExecuteScalarSql(strSql));
                // For example, if the largest qualifying number is 100000457, the result is
                // 100000458. If it is 99999999 or there is none, the result stays 100000000.
                if (tempMaxNumber >= result)
                {
                    result = tempMaxNumber + 1;
                }
            }
            catch
            {

            }
            // Errors are swallowed in the empty catch, so a failed query still yields the floor
            // value.
            return result;
        }
        #endregion
    }
}
