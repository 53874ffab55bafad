/*
 * Calls the login, admin-user and customer business rules directly, with no page in between. Each
 * test first runs WebRequest.Begin so the rules have a request and session to work with. Login
 * results are compared as result-code strings, list pages through the RowNum and TotalNum columns,
 * and new rows are found again by a unique field.
 */
using System;
using System.Data;
using Branovo.Business.AdminUser;
using Branovo.Business.Customer;
using Branovo.Business.Login;
using Branovo.DataModel;
using Xunit;

namespace Branovo.Tests
{
    /// <summary>
    /// 经由数据库替身的业务规则：登录、row_number 分页、SCOPE_IDENTITY 取回新记录
    /// </summary>
    public class DatabaseTests
    {
        /// <summary>
        /// Starts a fresh request before each login so session values from an earlier call do not
        /// leak into the next check. Returns the rule's result code.
        /// </summary>
        private static string Login(string nUserName, string nPassword)
        {
            WebRequest.Begin();
            return new BusLoginRule().LoginValidate(new DmAdminUser { UserName = nUserName, Password = nPassword });
        }

        /// <summary>
        /// A successful login fills IsLoginSession with "yes", the true name, and the "6r" entry,
        /// which must read true through BoolParse.
        /// </summary>
        [Fact]
        public void LoginValidate_SeededWebmasterLogsInAndGetsSession()
        {
            Assert.Equal("loginSuccess", Login("webmaster", "123456"));
            Assert.Equal("yes", System.Web.HttpContext.Current.Session["IsLoginSession"]);
            Assert.Equal("系统管理员", System.Web.HttpContext.Current.Session["TrueNameSession"]);
            Assert.True(Branovo.Common.ComStringHelper.BoolParse(System.Web.HttpContext.Current.Session["6r"]));
        }

        /// <summary>
        /// A wrong password returns passwordError and leaves IsLoginSession unset, and an unknown
        /// name returns userNameError. The disabled account is added with State 1, its new UserID
        /// is read back by name, and UserForbid then sets State 0, after which even the right
        /// password returns loginForbid.
        /// </summary>
        [Fact]
        public void LoginValidate_RefusesWrongPasswordUnknownUserAndDisabledAccount()
        {
            Assert.Equal("passwordError", Login("webmaster", "654321"));
            Assert.Null(System.Web.HttpContext.Current.Session["IsLoginSession"]);
            Assert.Equal("userNameError", Login("nobody" + Guid.NewGuid().ToString("N"), "123456"));

            string nUserName = "off" + DateTime.Now.Ticks;
            DmAdminUser nUser = new DmAdminUser { UserName = nUserName, TrueName = "停用", Password = "pw", GroupOrUser = 1, GroupID = "0", State = 1 };
            Assert.Equal(1, BusUserRule.UserAdd(nUser));
            nUser.UserID = int.Parse(BusUserRule.GetAdminUserFieldByOtherField("UserID", "UserName", nUserName));
            nUser.State = 0;
            Assert.Equal(1, BusUserRule.UserForbid(nUser));
            Assert.Equal("loginForbid", Login(nUserName, "pw"));
        }

        /// <summary>
        /// With one row per page, pages 1 and 2 each hold a single row. The second page's RowNum is
        /// 2 and its user differs from the first, and TotalNum counts all rows rather than the
        /// page, so it is at least 2.
        /// </summary>
        [Fact]
        public void GetUserList_SecondPageHoldsTheNextRows()
        {
            WebRequest.Begin();
            DataSet nFirst = BusUserRule.GetUserList("", 1, 1);
            DataSet nSecond = BusUserRule.GetUserList("", 2, 1);
            Assert.Single(nFirst.Tables[0].Rows);
            Assert.Single(nSecond.Tables[0].Rows);
            Assert.Equal(2L, Convert.ToInt64(nSecond.Tables[0].Rows[0]["RowNum"]));
            Assert.NotEqual(nFirst.Tables[0].Rows[0]["UserID"], nSecond.Tables[0].Rows[0]["UserID"]);
            Assert.True(Convert.ToInt32(nSecond.Tables[0].Rows[0]["TotalNum"]) >= 2);
        }

        /// <summary>
        /// CustomerAdd returns only a count, so the new ID is looked up by the unique number before
        /// the full record is read back and compared.
        /// </summary>
        [Fact]
        public void CustomerAdd_ReadsBackTheNewRowThroughScopeIdentity()
        {
            WebRequest.Begin();
            string nNumber = "N" + DateTime.Now.Ticks;
            DmCustomer nCustomer = new DmCustomer { CustomerNumber = nNumber, CustomerAccount = nNumber, CustomerName = "张三", CustomerType = "D101", Password = "pw", PerSex = "男" };
            Assert.Equal(1, BusCustomerRule.CustomerAdd(nCustomer));
            int nCustomerID = int.Parse(BusCustomerRule.GetCustomerFieldByOtherField("CustomerID", "CustomerNumber", nNumber));

            DmCustomer nRead = BusCustomerRule.GetCustomerItem(new DmCustomer { CustomerID = nCustomerID });
            Assert.Equal(nNumber, nRead.CustomerNumber);
            Assert.Equal("张三", nRead.CustomerName);
            Assert.Equal("男", nRead.PerSex);
        }
    }
}
