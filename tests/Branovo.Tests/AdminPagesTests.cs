/*
 * Drives the admin pages over HTTP as a browser would and checks each page's plain-text reply
 * codes and rendered HTML. It covers roles, rights, users, password change, the operation log,
 * columns and the dictionary. A webmaster Site session creates the data, and a fresh Site logs in
 * as the created user to see what that role allows. Names come from Site.Unique, so the tests can
 * share one database. The role, user and column helpers here are internal, so other test classes
 * can build the same setup.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Branovo.Tests
{
    /// <summary>
    /// 管理页面：密码修改、角色与权限、用户、操作日志，按浏览器的请求驱动
    /// </summary>
    public class AdminPagesTests
    {
        /// <summary>
        /// Builds the list page's query URL by appending type=query and one escaped field, e.g.
        /// Query(page, "txtUserName", "a&amp;b") gives page +
        /// "&amp;type=query&amp;txtUserName=a%26b".
        /// </summary>
        private static string Query(string nPage, string nField, string nValue)
        {
            return nPage + "&type=query&" + nField + "=" + Uri.EscapeDataString(nValue);
        }

        /// <summary>
        /// Takes capture group 1 of every match as an int, in page order; a pattern whose group is
        /// not numeric makes int.Parse throw.
        /// </summary>
        private static int[] Ids(string nHtml, string nPattern)
        {
            return Regex.Matches(nHtml, nPattern).Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).ToArray();
        }

        /// <summary>
        /// Adds the role, then queries the role list by that exact name and requires exactly one
        /// data-id row; Single throws on zero or several rows, which also fails the caller.
        /// </summary>
        private static int AddRole(Site nAdmin, string nName)
        {
            Assert.Equal("1", nAdmin.Post("AdminUser/roleList.aspx?ColumnCode=Z803&type=add", "txtUserName", nName, "txtTrueName", "角色" + nName,
                "txtOrganName", "", "txtOrganID", "0", "txtRemark", "", "txtSort", "0"));
            return Ids(nAdmin.Get(Query("AdminUser/roleList.aspx?ColumnCode=Z803", "txtUserName", nName)), "data-id=\"(\\d+)\"").Single();
        }

        /// <summary>
        /// Posts the whole role form plus one "chkAll" pair per rights value, so "*1","r" becomes
        /// chkAll=*1&amp;chkAll=r; with no values the post carries no chkAll at all, which
        /// RoleFrame_ShowsRightsFormThatAuthorizationUpdateSaves shows clears every checkbox.
        /// </summary>
        private static string SaveRights(Site nSite, int nRoleID, string nRoleName, params string[] nChkAll)
        {
            string[] nFields = { "UserID", nRoleID.ToString(), "UserName", nRoleName, "TrueName", "角色" + nRoleName, "Password", "", "GroupID", "0",
                "OrganName", "", "OrganID", "0", "Remark", "", "Sort", "0" };
            return nSite.Post("AdminUser/authorizationUpdate.aspx?ColumnCode=Z803", nFields.Concat(nChkAll.SelectMany(v => new[] { "chkAll", v })).ToArray());
        }

        /// <summary>角色（默认为系统管理、日志管理只读，个人信息、密码修改）中的新用户</summary>
        internal static void AddUserInRole(Site nAdmin, string nUserName, string nPassword, params string[] nChkAll)
        {
            // Each call gets its own role, so rights given to one user never leak into another
            // test's user.
            string nRoleName = Site.Unique("r");
            int nRoleID = AddRole(nAdmin, nRoleName);
            // With no rights passed, the default list is used: each "*N" entry is followed by the
            // letters that apply to it.
            Assert.Equal("1", SaveRights(nAdmin, nRoleID, nRoleName, nChkAll.Length > 0 ? nChkAll : new[] { "*1", "r", "*6", "r", "*11", "r", "*12", "r", "m" }));
            // txtGroupID ties the new user to the role just created, which is how the role's
            // rights reach the user at login.
            Assert.Equal("1", nAdmin.Post("AdminUser/userList.aspx?ColumnCode=Z804&type=add", "txtUserName", nUserName, "txtTrueName", "用户" + nUserName,
                "txtPassword", nPassword, "txtGroupID", nRoleID.ToString(), "txtOrganName", "", "txtOrganID", "0", "txtRemark", "", "txtSort", "0"));
        }

        /// <summary>
        /// Walks one role through add, duplicate add, modify, forbid, query and delete, checking
        /// the reply code of each post.
        /// </summary>
        [Fact]
        public void RoleList_AddsQueriesModifiesForbidsAndDeletes()
        {
            using (Site nAdmin = Site.Webmaster())
            {
                string nName = Site.Unique("role");
                int nID = AddRole(nAdmin, nName);
                // A second add with a name that already exists returns "2" instead of "1".
                Assert.Equal("2", nAdmin.Post("AdminUser/roleList.aspx?ColumnCode=Z803&type=add", "txtUserName", nName, "txtTrueName", "x"));
                Assert.Equal("1", nAdmin.Post("AdminUser/roleList.aspx?ColumnCode=Z803&type=modify", "txtUserID", nID.ToString(), "txtUserName", nName,
                    "txtTrueName", "改名" + nName, "txtPassword", "", "txtOrganName", "", "txtOrganID", "0", "txtRemark", "备注", "txtSort", "3"));
                // The forbid post sends txtState 1, and the query below then finds the row
                // rendered with data-state="0".
                Assert.Equal("1", nAdmin.Post("AdminUser/roleList.aspx?ColumnCode=Z803&type=forbid", "txtUserID", nID.ToString(), "txtTrueName", "x", "txtState", "1"));
                string nHtml = nAdmin.Get(Query("AdminUser/roleList.aspx?ColumnCode=Z803", "txtUserName", nName));
                Assert.Contains("改名" + nName, nHtml);
                Assert.Contains("data-state=\"0\"", nHtml);
                Assert.Equal("1", nAdmin.Post("AdminUser/roleList.aspx?ColumnCode=Z803&type=delete", "txtUserID", nID.ToString(), "txtUserName", nName));
                // After the delete, querying the same name shows the list's empty marker 暂无信息.
                Assert.Contains("暂无信息", nAdmin.Get(Query("AdminUser/roleList.aspx?ColumnCode=Z803", "txtUserName", nName)));
            }
        }

        /// <summary>
        /// The role frame renders the rights form, and authorizationUpdate.aspx saves it, so a
        /// reload must show exactly the saved checks.
        /// </summary>
        [Fact]
        public void RoleFrame_ShowsRightsFormThatAuthorizationUpdateSaves()
        {
            using (Site nAdmin = Site.Webmaster())
            {
                string nName = Site.Unique("role");
                int nID = AddRole(nAdmin, nName);
                string nUrl = "AdminUser/roleFrame.aspx?ColumnCode=Z803&UserID=" + nID;
                string nHtml = nAdmin.Get(nUrl);
                Assert.Contains("name=\"UserName\" value=\"" + nName + "\"", nHtml);
                Assert.Contains("value=\"*12\" />", nHtml);
                // Saving *1 r, *6 r and d checks three letter boxes (r, r, d), which is the count
                // of 3 asserted below.
                Assert.Equal("1", SaveRights(nAdmin, nID, nName, "*1", "r", "*6", "r", "d"));
                nHtml = nAdmin.Get(nUrl);
                Assert.Contains("value=\"*6\" checked", nHtml);
                Assert.Equal(3, Regex.Matches(nHtml, "value=\"[rwmdc]\" checked").Count);
                // Posting with no chkAll values leaves no checked box in the reloaded frame.
                Assert.Equal("1", SaveRights(nAdmin, nID, nName));
                Assert.DoesNotContain("\" checked", nAdmin.Get(nUrl));
            }
        }

        /// <summary>
        /// A user in a role that has only the default rights sees just those tree entries and gets
        /// "noRight" from pages and posts outside them.
        /// </summary>
        [Fact]
        public void RoleRights_ReachUserAtLogin_AndGateActions()
        {
            string nUserName = Site.Unique("u");
            // The admin session is disposed before the user logs in, so the two never share
            // cookies.
            using (Site nAdmin = Site.Webmaster())
                AddUserInRole(nAdmin, nUserName, "pw1");
            using (Site nUser = new Site())
            {
                Assert.Equal("ok", nUser.Login(nUserName, "pw1"));
                string nTree = nUser.Get("Utility/Cover.aspx");
                foreach (string nShown in new[] { "'系统管理'", "'日志管理'", "'个人信息'", "'密码修改'" })
                    Assert.Contains(nShown, nTree);
                foreach (string nHidden in new[] { "'角色管理'", "'用户管理'", "'栏目管理'", "'操作日志'" })
                    Assert.DoesNotContain(nHidden, nTree);
                // The user may open their own log list (row LogID0 present), but the all-users log
                // and its alldelete action reply "noRight".
                Assert.Contains("name=\"LogID0\"", nUser.Get("AdminUser/logList.aspx?ColumnCode=Z805"));
                Assert.Equal("noRight", nUser.Get("AdminUser/logAllList.aspx?ColumnCode=Z602"));
                Assert.Equal("noRight", nUser.Post("AdminUser/logList.aspx?ColumnCode=Z805&type=alldelete"));
                Assert.Equal("noRight", nUser.Get("AdminUser/roleList.aspx?ColumnCode=Z803"));
                Assert.Equal("noRight", nUser.Post("AdminUser/userList.aspx?ColumnCode=Z804&type=add", "txtUserName", Site.Unique("x"), "txtPassword", "1"));
                // Trying to rewrite user 1's rights through the same form must also be refused for
                // this role.
                Assert.Equal("noRight", SaveRights(nUser, 1, "webmaster"));
            }
        }

        [Fact]
        public void PasswordModify_ChecksOldPasswordAndLoginTakesTheNewOne()
        {
            string nUserName = Site.Unique("u");
            using (Site nAdmin = Site.Webmaster())
                AddUserInRole(nAdmin, nUserName, "old-1");
            using (Site nUser = new Site())
            {
                Assert.Equal("ok", nUser.Login(nUserName, "old-1"));
                // Posts old and new passwords as form fields to the modify action and returns the
                // page's reply code.
                Func<string, string, string> nModify = (o, n) => nUser.Post("AdminUser/passwordModify.aspx?ColumnCode=Z601&type=modify", "oldPassword", o, "newPassword", n);
                // 密码只从表单读取，放在网址中的不算
                Assert.Equal("9", nUser.Get("AdminUser/passwordModify.aspx?ColumnCode=Z601&type=modify&oldPassword=old-1&newPassword=new-0"));
                // A new password of a single space is rejected with "9".
                Assert.Equal("9", nModify("old-1", " "));
                // A wrong old password returns "4" and must not change anything, so the next call
                // still uses old-1.
                Assert.Equal("4", nModify("wrong", "new+2"));
                Assert.Equal("1", nModify("old-1", "new+2"));
                // Using new+2 as the old password proves the previous change was stored.
                Assert.Equal("1", nModify("new+2", "new+3"));
            }
            // A new, unauthenticated session proves that login now accepts the last password.
            using (Site nUser = new Site())
                Assert.Equal("ok", nUser.Login(nUserName, "new+3"));
        }

        /// <summary>
        /// Renames, forbids and deletes a user, checking after each step whether login still works
        /// in a fresh session.
        /// </summary>
        [Fact]
        public void UserList_AddsModifiesNameForbidsAndDeletes()
        {
            string nUserName = Site.Unique("u"), nNewName = nUserName + "n";
            using (Site nAdmin = Site.Webmaster())
            {
                AddUserInRole(nAdmin, nUserName, "pw1");
                Assert.Contains("userList.aspx", nAdmin.Get("AdminUser/userFrame.aspx?ColumnCode=Z804"));
                string nHtml = nAdmin.Get(Query("AdminUser/userList.aspx?ColumnCode=Z804", "txtUserName", nUserName));
                // The queried list has exactly one row; its data-id and data-groupid feed the
                // modify post so that the role is kept.
                int nID = Ids(nHtml, "data-id=\"(\\d+)\"").Single();
                string nGroupID = Regex.Match(nHtml, "data-groupid=\"(\\d+)\"").Groups[1].Value;
                Assert.Contains("<td>角色r", nHtml);
                // The role drop-down in the list must offer the user's group ID as an option.
                Assert.Contains("<option value=\"" + nGroupID + "\">", nHtml);
                Assert.Equal("1", nAdmin.Post("AdminUser/userList.aspx?ColumnCode=Z804&type=modify", "txtUserID", nID.ToString(), "txtUserName", nNewName,
                    "txtTrueName", "新名", "txtPassword", "", "txtGroupID", nGroupID, "txtOrganName", "", "txtOrganID", "0", "txtRemark", "", "txtSort", "0"));
                using (Site nUser = new Site())
                {
                    // After the rename, the old name fails to log in and the new name succeeds
                    // with the same password.
                    Assert.Equal("loginError", nUser.Login(nUserName, "pw1"));
                    Assert.Equal("ok", nUser.Login(nNewName, "pw1"));
                }
                // Once forbidden, the user can no longer log in even with the right name and
                // password.
                Assert.Equal("1", nAdmin.Post("AdminUser/userList.aspx?ColumnCode=Z804&type=forbid", "txtUserID", nID.ToString(), "txtTrueName", "新名", "txtState", "1"));
                using (Site nUser = new Site())
                    Assert.Equal("loginError", nUser.Login(nNewName, "pw1"));
                Assert.Equal("1", nAdmin.Post("AdminUser/userList.aspx?ColumnCode=Z804&type=delete", "txtUserID", nID.ToString(), "txtUserName", nNewName));
                Assert.Contains("暂无信息", nAdmin.Get(Query("AdminUser/userList.aspx?ColumnCode=Z804", "txtUserName", nNewName)));
                // 查询条件写进翻页链接时经过网址编码
                Assert.Contains("txtUserName=a%26b", nAdmin.Get(Query("AdminUser/userList.aspx?ColumnCode=Z804", "txtUserName", "a&b")));
            }
        }

        /// <summary>
        /// Makes two log rows with a unique keyword, then checks that a locked (forbidden) row
        /// survives both per-row delete and alldelete until it is unlocked.
        /// </summary>
        [Fact]
        public void LogList_LockedRowSurvivesDeleteAndClear()
        {
            string nMark = Site.Unique("log");
            // Each failed login under the unique name nMark leaves one log row that the keyword
            // query can find, two in all.
            for (int i = 0; i < 2; i++)
                using (Site nFailed = new Site())
                    Assert.Equal("loginError", nFailed.Login(nMark, "x"));
            using (Site nAdmin = Site.Webmaster())
            {
                string nList = Query("AdminUser/logList.aspx?ColumnCode=Z805", "txtKeywords", nMark);
                int[] nIds = Ids(nAdmin.Get(nList), "name=\"LogID\\d+\" value=\"(\\d+)\"");
                Assert.Equal(2, nIds.Length);
                string nAction = "AdminUser/logList.aspx?ColumnCode=Z805&RowNumPerPage=15&type=";
                // Rows are addressed by index: check{i}=1 selects the row and LogID{i} carries its
                // ID, so here only the first row is locked.
                Assert.Equal("1", nAdmin.Post(nAction + "forbid", "check0", "1", "LogID0", nIds[0].ToString()));
                Assert.Equal("1", nAdmin.Post(nAction + "delete", "check0", "1", "LogID0", nIds[0].ToString(), "check1", "1", "LogID1", nIds[1].ToString()));
                // The delete targeted both rows, yet only the locked one remains.
                Assert.Equal(new[] { nIds[0] }, Ids(nAdmin.Get(nList), "name=\"LogID\\d+\" value=\"(\\d+)\""));
                Assert.Contains("锁定", nAdmin.Get(nList));
                // alldelete sends no row fields and still leaves the locked row in place.
                Assert.Equal("1", nAdmin.Post(nAction + "alldelete"));
                Assert.Equal(new[] { nIds[0] }, Ids(nAdmin.Get(nList), "name=\"LogID\\d+\" value=\"(\\d+)\""));
                Assert.Equal("1", nAdmin.Post(nAction + "unforbid", "check0", "1", "LogID0", nIds[0].ToString()));
                Assert.Equal("1", nAdmin.Post(nAction + "delete", "check0", "1", "LogID0", nIds[0].ToString()));
                Assert.Contains("暂无信息", nAdmin.Get(nList));
            }
        }

        /// <summary>
        /// The all-users log opens under the personal information path and lists at least one row.
        /// </summary>
        [Fact]
        public void LogAllList_ListsTheLogUnderItsOwnSection()
        {
            using (Site nAdmin = Site.Webmaster())
            {
                string nHtml = nAdmin.Get("AdminUser/logAllList.aspx?ColumnCode=Z602&SendTime=1");
                Assert.Contains("个人信息 > 操作日志", nHtml);
                Assert.Contains("name=\"LogID0\"", nHtml);
            }
        }

        /// <summary>
        /// Column management list page; the add, modify, delete and query URLs all extend it.
        /// </summary>
        private const string ColumnList = "Column/columnList.aspx?ColumnCode=Z801";

        /// <summary>列表页新增表单中建议的代码</summary>
        private static string AddCode(string nHtml, string nField)
        {
            // When the field is missing, the failed match yields an empty string rather than
            // throwing.
            return Regex.Match(nHtml, "name=\"" + nField + "\" value=\"([^\"]*)\"").Groups[1].Value;
        }

        /// <summary>在栏目管理中新增顶级栏目，返回其 ID 与代码</summary>
        internal static int AddColumn(Site nAdmin, string nName, string nAdminUrl, out string nCode)
        {
            // The list page's add form suggests the next free column code, and the add reuses it
            // so the code cannot clash.
            nCode = AddCode(nAdmin.Get(ColumnList), "txtColumnCode");
            Assert.Equal("1", nAdmin.Post(ColumnList + "&type=add", "txtColumnName", nName, "txtColumnCode", nCode, "txtAdminUrl", nAdminUrl));
            // Searches by the unique name and reads the first row's ColumnID0; Single requires
            // exactly one hit.
            return Ids(nAdmin.Get(Query(ColumnList, "txtKeywords", nName)), "name=\"ColumnID0\" value=\"(\\d+)\"").Single();
        }

        /// <summary>
        /// Adds a top-level column and a child, checks the paths, links and child count, saves a
        /// row edit, then deletes.
        /// </summary>
        [Fact]
        public void ColumnList_AddsListsSavesAndDeletesSections()
        {
            using (Site nAdmin = Site.Webmaster())
            {
                string nName = Site.Unique("栏目"), nCode;
                int nID = AddColumn(nAdmin, nName, "../Info/infoList.aspx", out nCode);
                // Reusing a code that is already taken returns "2".
                Assert.Equal("2", nAdmin.Post(ColumnList + "&type=add", "txtColumnName", "x", "txtColumnCode", nCode, "txtAdminUrl", ""));

                string nSub = ColumnList + "&ColumnParentID=" + nID;
                // Under the new parent, the suggested code is the parent code plus "01" for the
                // first child.
                Assert.Equal(nCode + "01", AddCode(nAdmin.Get(nSub), "txtColumnCode"));
                Assert.Equal("1", nAdmin.Post(nSub + "&type=add", "txtColumnName", nName + "子", "txtColumnCode", nCode + "01", "txtAdminUrl", ""));
                string nHtml = nAdmin.Get(nSub);
                Assert.Contains("lblColumnPath\">" + nName + "<", nHtml);
                // The child list shows the parent's name as its path and links back to the top
                // level (ColumnParentID=0).
                Assert.Contains("ColumnParentID=0\">返回上级", nHtml);
                // The parent's row in the top-level list links to its children and shows the child
                // count, here 1.
                Assert.Contains("ColumnParentID=" + nID + "\">下级(1)", nAdmin.Get(Query(ColumnList, "txtKeywords", nName)));

                string nSubID = Ids(nHtml, "name=\"ColumnID0\" value=\"(\\d+)\"").Single().ToString();
                // Saves list row 0 in batch form; the ID given decides which column is changed,
                // while the other fields set its new values.
                Func<string, string, string> nSave = (id, name) => nAdmin.Post(nSub + "&RowNumPerPage=15&type=modify", "check0", "1", "ColumnID0", id,
                    "CurrentColumnParentID0", nID.ToString(), "ColumnName0", name, "ColumnCode0", nCode + "01", "ColumnType0", "0", "ColumnParentID0", nID.ToString(),
                    "UserUrl0", "", "AdminUrl0", "../Download/downList.aspx", "ColumnGroup0", "0", "ColumnSort0", "7");
                Assert.Equal("1", nSave(nSubID, nName + "改"));
                nHtml = nAdmin.Get(nSub);
                Assert.Contains("value=\"" + nName + "改\"", nHtml);
                Assert.Contains("value=\"../Download/downList.aspx\"", nHtml);
                // Saving under an ID that does not exist returns "9".
                Assert.Equal("9", nSave("999999", "x"));

                // Deleting the parent removes it from the keyword query, child included in the
                // same call.
                Assert.Equal("1", nAdmin.Post(ColumnList + "&RowNumPerPage=15&type=delete", "check0", "1", "ColumnID0", nID.ToString()));
                Assert.Contains("暂无信息", nAdmin.Get(Query(ColumnList, "txtKeywords", nName)));
                // Deleting ID 2 through the same batch form still returns "1", and the list page
                // keeps rendering its 系统管理 > 栏目管理 path.
                Assert.Equal("1", nAdmin.Post(ColumnList + "&RowNumPerPage=15&type=delete", "check0", "1", "ColumnID0", "2"));
                Assert.Contains("系统管理 > 栏目管理", nAdmin.Get(ColumnList));
            }
        }

        /// <summary>
        /// Gives a role read rights on a new column, then checks that the user's tree shows it and
        /// that the link page resolves to its admin URL with its code.
        /// </summary>
        [Fact]
        public void ColumnList_SectionOpensItsPageInTheTree_ForARoleGivenReadRights()
        {
            string nName = Site.Unique("客户"), nUserName = Site.Unique("u"), nCode;
            string nLink = "Utility/linkWay.aspx?action=CManager&nID=";
            using (Site nAdmin = Site.Webmaster())
            {
                int nID = AddColumn(nAdmin, nName, "../Customer/CustomerList.aspx?CustomerType=All", out nCode);
                nLink += nID;
                // The webmaster's tree entry for the column points at linkWay.aspx with the column
                // ID.
                Assert.Contains("'" + nName + "','../Utility/linkWay.aspx?nID=" + nID + "','Manager'", nAdmin.Get("Utility/Cover.aspx"));
                // The rights pair "*" + ID followed by "r" gives the role read rights on just this
                // column.
                AddUserInRole(nAdmin, nUserName, "pw1", "*" + nID, "r");
            }
            using (Site nUser = new Site())
            {
                Assert.Equal("ok", nUser.Login(nUserName, "pw1"));
                Assert.Contains("'" + nName + "'", nUser.Get("Utility/Cover.aspx"));
                string nUrl = "../Customer/CustomerList.aspx?CustomerType=All&ColumnCode=" + nCode + "&SendTime=";
                // linkWay appends the column's code and an empty SendTime to the stored admin URL.
                Assert.Contains(nUrl, nUser.Get(nLink));
                // Substring(3) drops the leading "../" so the URL resolves from the site root, and
                // "1" fills SendTime.
                Assert.Contains("lblNavigator\">" + nName + "<", nUser.Get(nUrl.Substring(3) + "1"));
            }
        }

        /// <summary>
        /// Adds a dictionary entry under parent 1 and checks that the customer input form offers
        /// it, then edits it in batch and deletes it.
        /// </summary>
        [Fact]
        public void DictionaryList_AddsACustomerTypeThatCustomerInputOffers_SavesAndDeletes()
        {
            using (Site nAdmin = Site.Webmaster())
            {
                string nList = "Dictionary/dictionaryList.aspx?ColumnCode=Z802&DicParentID=1";
                string nName = Site.Unique("类型"), nCode = AddCode(nAdmin.Get(nList), "txtDicCode");
                Assert.Equal("1", nAdmin.Post(nList + "&type=add", "txtDicName", nName, "txtDicCode", nCode, "txtDicSort", "0"));
                // A second add with the same code returns "2".
                Assert.Equal("2", nAdmin.Post(nList + "&type=add", "txtDicName", "x", "txtDicCode", nCode, "txtDicSort", "0"));
                Assert.Contains("<option value=\"" + nCode + "\">" + nName + "<", nAdmin.Get("Customer/customerInput.aspx?ColumnCode=C1"));

                string nHtml = nAdmin.Get(nList);
                // The list labels its path 会员类型, which is the parent the new type belongs under.
                Assert.Contains("lblDicPath\">会员类型<", nHtml);
                Assert.Contains("name=\"DicName2\" value=\"" + nName + "\"", nHtml);
                // The new entry is read from list row 2; the batch modify below still posts it as
                // row 0, with that ID selecting the record.
                string nID = Regex.Match(nHtml, "name=\"DicID2\" value=\"(\\d+)\"").Groups[1].Value;
                Assert.Equal("1", nAdmin.Post(nList + "&RowNumPerPage=15&type=modify", "check0", "1", "DicID0", nID, "CurrentDicParentID0", "1",
                    "DicName0", nName + "改", "DicCode0", nCode, "DicType0", "", "DicParentID0", "1", "DicParameter0", "", "DefaultValue0", "0", "DicGroup0", "0", "DicSort0", "0"));
                Assert.Contains("value=\"" + nName + "改\"", nAdmin.Get(nList));

                Assert.Equal("1", nAdmin.Post(nList + "&RowNumPerPage=15&type=delete", "check0", "1", "DicID0", nID));
                Assert.Contains("暂无信息", nAdmin.Get(Query("Dictionary/dictionaryList.aspx?ColumnCode=Z802", "txtKeywords", nName)));
            }
        }
    }
}
