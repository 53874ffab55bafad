/*
 * Calls business-layer classes directly inside a simulated in-process web request, with the
 * webmaster name put in the session. Each call's result is checked through the project's own read
 * methods. Columns, dictionaries, organizations and community types are built as trees from codes
 * prefixed with the per-instance K, then moved and deleted. Other tests cover readers that leak
 * connections, customer activation and password mail read back from MAIL_LOG, IM accounts and
 * rights. Cleanup runs in finally blocks or through the deletes the assertions check.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.SessionState;
using System.Web.UI.HtmlControls;
using Branovo.Business;
using Branovo.Business.AdminUser;
using Branovo.Business.Column;
using Branovo.Business.Community;
using Branovo.Business.Customer;
using Branovo.Business.Dictionary;
using Branovo.Business.Download;
using Branovo.Business.Info;
using Branovo.Business.Login;
using Branovo.Business.Organization;
using Branovo.Common;
using Branovo.DataModel;
using Xunit;
using static Xunit.Assert;

namespace Branovo.Tests
{
    /// <summary>
    /// 没有页面调用的业务类：在进程内的 Web 请求中调用，用项目自己的读取方法核对
    /// </summary>
    public class BusinessCallsTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own prefix and one
        /// run's codes never collide.
        /// </summary>
        private readonly string K = "T" + DateTime.Now.Ticks.ToString("x").Substring(4); // 本次唯一的代码

        /// <summary>
        /// The session of the request started in the constructor; business calls read the current
        /// user from it.
        /// </summary>
        private static HttpSessionState Session => HttpContext.Current.Session;

        /// <summary>
        /// Runs before each test: it opens a fresh request and logs the session in as webmaster,
        /// which the rights checks rely on.
        /// </summary>
        public BusinessCallsTests()
        {
            WebRequest.Begin();
            Session["UserNameSession"] = "webmaster";
        }

        [Fact]
        public void InitSystem_DeleteInsertModify_LeavesSeed()
        {
            // Deletes and reseeds the system data, so the finally block must reseed even when an
            // assertion fails midway.
            BusInitSystemRule nRule = new BusInitSystemRule();
            try
            {
                nRule.InitSystemRuleDelete();
                // Right after the delete, the user list is null, which shows every admin user was
                // removed.
                Null(BusUserRule.GetUserList("", 1, 1));
                nRule.InitSystemRuleInsert();
                Equal("loginSuccess", AdminLogin());
                // After the modify step, users 1 and 2 each read 9 rights rows.
                nRule.InitSystemRuleModifyWebmaster();
                // webmaster 重新得到系统栏目的权限，groupMaster 的不变
                Equal(9, BusAuthorization.GetAuthorizationList(new DmAdminUser { UserID = 1 }).Tables[0].Rows.Count);
                Equal(9, BusAuthorization.GetAuthorizationList(new DmAdminUser { UserID = 2 }).Tables[0].Rows.Count);
                Equal("loginSuccess", AdminLogin());
            }
            finally
            {
                nRule.InitSystemRuleDelete();
                nRule.InitSystemRuleInsert();
            }
            // After the reseed, the column sub list with an empty filter again has 9 rows.
            Equal(9, BusColumnList.GetColumnSubList("").Tables[0].Rows.Count);
        }

        [Fact]
        public void Column_TopLevelCodeAfterA9IsB1()
        {
            // With a top-level code A9 present, the next suggested top-level code rolls over to
            // B1.
            Equal(1, BusColumnList.ColumnAdd(new DmColumn { ColumnName = "栏A9", ColumnCode = "A9" }));
            int nA9 = BusColumnRule.GetColumnIDByColumnCode("A9");
            try
            {
                Equal("B1", BusColumnRule.GetCurrentAddCode(0));
            }
            finally
            {
                BusColumnList.DeleteSubColumn(nA9, 0);
            }
        }

        /// <summary>
        /// Each reader gets an ID or code that matches no row, and the calls repeat three times, so
        /// a reader that left its connection open on the empty path would raise the
        /// established-connection count above its starting value.
        /// </summary>
        [Fact]
        public void Readers_NoRowFound_CloseTheirConnections()
        {
            // 本进程到测试数据库替身（App.config 的 14331 端口，十六进制 37FB）的已建立连接数
            Func<int> nOpen = () => File.ReadAllLines("/proc/net/tcp").Skip(1).Select(l => l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                .Count(f => f[2].EndsWith(":37FB") && f[3] == "01");
            int nBefore = nOpen();
            for (int i = 0; i < 3; i++)
            {
                BusColumnRule.GetParentColumnNameListByID(-1);
                BusColumnRule.GetParentColumnNameListByCode("-");
                BusInfoUI.GetInfoItem(new DmInfo { InfoID = -1 });
                BusInfoRule.GetInfoItem(new DmInfo { InfoID = -1 });
                BusDownRule.GetDownItem(new DmDownload { InfoID = -1 });
                BusCustomerUI.GetCustomerUIItem(new DmCustomer { CustomerID = -1 });
                // An unknown customer number logs in as "0".
                Equal("0", BusCustomerUI.CustomerUILogin(new DmCustomer { CustomerNumber = K, Password = "x" }, ""));
                BusCustomerRule.CustomerModifyList(new DmCustomer { CustomerID = -1 });
            }
            Equal(nBefore, nOpen());
        }

        [Fact]
        public void Column_TakenCode2_MovedSubtreeLayers_SystemStays()
        {
            // Builds K, with children K01 and K02 (K02 flagged with sys sign 1), and grandchild
            // K0101 under K01.
            int nP = AddColumn(K, 0);
            // Adding the same code again returns 2.
            Equal(2, BusColumnList.ColumnAdd(new DmColumn { ColumnCode = K }));
            int nA = AddColumn(K + "01", nP), nS = AddColumn(K + "02", nP, 1), nA1 = AddColumn(K + "0101", nA);
            // The next free child code is K03, since K01 and K02 are taken.
            Equal(K + "03", BusColumnRule.GetCurrentAddCode(nP));
            Equal("栏" + K + " > 栏" + K + "01 > 栏" + K + "0101", BusColumnRule.GetParentColumnNameListByID(nA1));
            DataRow nRow = BusColumnList.GetColumnList("where ColumnCode like '" + K + "%'", 1, 2).Tables[0].Rows[0];
            // The first row carries TotalNum 4 (every column whose code starts with K) and
            // SubColumnNum 2 (the children of K).
            Equal("4 2", nRow["TotalNum"] + " " + nRow["SubColumnNum"]);
            // Moves K01 under K02; its layer goes from 1 to 2, and its child K0101 follows, going
            // from 2 to 3.
            Equal(1, BusColumnList.ColumnModifyBatch(new DmColumn { ColumnID = nA, ColumnCode = K + "01", ColumnParentID = nS }, nP));
            Equal("2 3", Field("ColumnLayer", K + "01") + " " + Field("ColumnLayer", K + "0101"));
            Equal(1, BusColumnList.DeleteSubColumn(nP, 0));
            // Deleting under K removes K0101, so its ColumnID lookup is empty, while K02, added
            // with sys sign 1, keeps its ID.
            Equal(" " + nS, Field("ColumnID", K + "0101") + " " + BusColumnRule.GetColumnIDByColumnCode(K + "02"));
        }

        [Fact]
        public void Dictionary_AddMoveDelete_SelectAndNames()
        {
            // Multiplying by the add result keeps the ID only when the add returns 1; an add
            // returning 0 gives ID 0.
            Func<string, int, int> nAdd = (c, p) => BusDicRule.DicAdd(new DmDictionary { DicName = c, DicCode = c, DicParentID = p }) * BusDicRule.GetDicIDByDicCode(c);
            int nP = nAdd(K, 0), nA = nAdd(K + "01", nP), nB = nAdd(K + "0101", nA);
            // Moves K0101 directly under K, so its layer becomes 1 and K now has two children,
            // giving TotalNum 2.
            Equal(1, BusDicRule.DicModifyBatch(new DmDictionary { DicID = nB, DicParentID = nP, DicCode = K + "0101" }, nA));
            Equal("1", BusDicRule.GetDicFieldByOtherField("DicLayer", "DicID", nB.ToString()));
            Equal("2", BusDicRule.GetDicList("where DicParentID=" + nP, 1, 9).Tables[0].Rows[0]["TotalNum"].ToString());
            Equal(1, BusDicRule.DeleteSubDic(nP, 0));
            Null(BusDicRule.GetDicSubList("where DicCode like '" + K + "%'"));
            HtmlSelect nSelect = new HtmlSelect();
            // Fills the select from the D1 subtree; the checks that follow read seeded dictionary
            // entries.
            BusDicRule.GetDicSelectByCode(nSelect, "D1", "");
            Equal("个人", nSelect.Items.FindByValue("D101").Text);
            Equal("甘肃省>兰州市,信息技术", BusDicRule.GetNameListByCodeList("D20101,D301", "single", "2", ">"));
        }

        [Fact]
        public void Organization_AddListMoveDelete()
        {
            // Same pattern: an add result of 1 times the looked-up ID gives the ID.
            Func<string, int, int> nAdd = (c, p) => BusOrganRule.OrganAdd(new DmOrganization { OrganName = c, OrganCode = c, OrganParentID = p }) * BusOrganRule.GetOrganIDByOrganCode(c);
            int nP = nAdd(K, 0), nA = nAdd(K + "01", nP), nB = nAdd(K + "0101", nA);
            Equal("3", BusOrganRule.GetOrganList("where OrganCode like '" + K + "%'", 1, 9).Tables[0].Rows[0]["TotalNum"].ToString());
            // After the batch modify of K01, its child K0101 reads layer 1.
            Equal(1, BusOrganRule.OrganModifyBatch(new DmOrganization { OrganID = nA, OrganCode = K + "01" }, nP));
            Equal("1", BusOrganRule.GetOrganFieldByOtherField("OrganLayer", "OrganID", nB.ToString()));
            // Both deletes must return 1 for the product to equal 1.
            Equal(1, BusOrganRule.DeleteSubOrgan(nA, 0) * BusOrganRule.DeleteSubOrgan(nP, 0));
            Null(BusOrganRule.GetOrganSubList("where OrganCode like '" + K + "%'"));
        }

        [Fact]
        public void CommunityType_AddMoveDelete_CoverAndTree()
        {
            Func<string, int, int> nAdd = (c, p) => BusCommunityTypeRule.DicAdd(new DmCommunityType { DicName = c, DicCode = c, DicParentID = p }) * BusCommunityTypeRule.GetDicIDByDicCode(c);
            int nP = nAdd(K, 0), nA = nAdd(K + "01", nP), nB = nAdd(K + "0101", nA);
            // GetDicListCover takes the first row under K ordered by DicCode, which is K01.
            Equal(K + "01", BusCommunityTypeRule.GetDicListCover(1, "where DicParentID=" + nP, "DicCode").Tables[0].Rows[0]["DicName"]);
            // The tree script adds each child node to its parent's variable, named "a" plus the
            // ID.
            Contains("a" + nA + ".add(a" + nB + ");", new BusCommunityTypeUI().GetDisplayData(K));
            Contains("tree.add(a" + nP + ");", new BusCommunityTypeUI().SetDisplayData());
            Equal(1, BusCommunityTypeRule.DicModifyBatch(new DmCommunityType { DicID = nA, DicCode = K + "01" }, nP));
            Equal("1", BusCommunityTypeRule.GetDicFieldByOtherField("DicLayer", "DicID", nB));
            Equal(1, BusCommunityTypeRule.DeleteSubDic(nA, 0) * BusCommunityTypeRule.DeleteSubDic(nP, 0));
            Null(BusCommunityTypeRule.GetDicList("where DicCode like '" + K + "%'", 1, 9));
        }

        /// <summary>
        /// Names with an apostrophe and an ampersand must come out HTML-encoded inside the quoted
        /// tree item strings of both tree builders.
        /// </summary>
        [Fact]
        public void CommunityType_NamesWithQuotes_StayInsideTheTreeStrings()
        {
            Equal(1, BusCommunityTypeRule.DicAdd(new DmCommunityType { DicName = "O'Neil", DicCode = K, DicParentID = 0 }));
            int nP = BusCommunityTypeRule.GetDicIDByDicCode(K);
            Equal(1, BusCommunityTypeRule.DicAdd(new DmCommunityType { DicName = "A&B's", DicCode = K + "01", DicParentID = nP }));
            try
            {
                // 名称先按 HTML 编码（树把它写进页面），再按 JavaScript 字符串编码
                foreach (string nScript in new[] { new BusCommunityTypeUI().SetDisplayData(), new BusCommunityTypeUI().GetDisplayData(K) })
                {
                    Contains("new WebFXTreeItem('O&#39;Neil','", nScript);
                    Contains("new WebFXTreeItem('A&amp;B&#39;s','", nScript);
                }
            }
            finally
            {
                // Deletes the parent and its child so the fixed names do not stay behind for later
                // runs.
                BusCommunityTypeRule.DeleteSubDic(nP, 0);
            }
        }

        /// <summary>
        /// Walks one customer through a duplicate check, activation, password change and login,
        /// then a password mailed by FindPassword, and finally account recovery by mail.
        /// </summary>
        [Fact]
        public void CustomerUI_ActivateLoginPassword_MailedPasswordLogsIn()
        {
            string nAcc = "u" + K, nMail = K + "@mail.example";
            Func<string, string> nActive = a => BusCustomerUI.ActiveAccount(new DmCustomer { CustomerAccount = nAcc, AccessSign = a });
            Func<string, string> nLogin = p => BusCustomerUI.CustomerUILogin(new DmCustomer { CustomerNumber = nAcc, Password = p }, "");
            // The customer is added with access sign K, which the activation below must present.
            Equal(1, BusCustomerRule.CustomerAdd(new DmCustomer { CustomerNumber = K, CustomerAccount = nAcc, Password = "p1", State = 1, AccessSign = K, PerEmail = nMail }));
            DataRow nRow = BusCustomerUI.GetCustomerUIList("on tbCustomer.CustomerAccount='" + nAcc + "'", 1, 9).Tables[0].Rows[0];
            Equal(nMail, BusCustomerUI.GetCustomerUIItem(new DmCustomer { CustomerID = ComStringHelper.IntParse(nRow["CustomerID"]) }).PerEmail);
            // "10" means the email counts as a repeat ("1") and the unknown account "x" does not
            // ("0").
            Equal("10", BusCustomerUI.CheckIfRepert(new DmCustomer { PerEmail = nMail }, "Email") + BusCustomerUI.CheckIfRepert(new DmCustomer { CustomerAccount = "x" }, "Account"));
            // "010": a wrong sign fails, the right sign activates once, and a second activation
            // with the same sign returns 0.
            Equal("010", nActive("x") + nActive(K) + nActive(K));
            // Both old and new passwords are passed already encrypted.
            Equal("1", BusCustomerUI.PasswordUpdateUI(new DmCustomer { CustomerNumber = K, Password = ComStringHelper.Encrypt("p1") }, ComStringHelper.Encrypt("p2")));
            // "01" + account: p1 no longer works, p2 does, and the successful login sets
            // CustomerAccount in the session.
            Equal("01" + nAcc, nLogin("p1") + nLogin("p2") + Session["CustomerAccount"]);
            Equal("1", BusCustomerUI.FindPassword(new DmCustomer { CustomerAccount = nAcc, PerEmail = nMail }));
            // The mailed body holds the new password as eight word characters after 密码为: and
            // before a tag.
            string nNew = Regex.Match(ReadMail(nMail, "密码为:"), "密码为:(\\w{8})<").Groups[1].Value;
            // After FindPassword, p2 stops working and only the mailed password logs in.
            Equal("01", nLogin("p2") + nLogin(nNew));
            Equal("1", BusCustomerUI.FindAccount(new DmCustomer { PerEmail = nMail }));
            Contains("尊敬的" + nAcc + ":<br>根据您注册的邮箱，系统找到您的用户名为:" + nAcc + "<", ReadMail(nMail, "用户名为:"));
        }

        [Fact]
        public void ImAccounts_AddUpdateDelete()
        {
            // Reads one column of the IM user row whose username is K.
            Func<string, string> nIm = f => BusCustomerRule.GetImUserIDFieldByOtherField(f, "username", K);
            DmCustomer nModel = new DmCustomer { CustomerNumber = K, CustomerName = "李" };
            Equal(1, BusImRule.ImUserAdd(nModel));
            // With no password set, the add stores the encrypted default customer password, the
            // name as nickname and domain ID 5.
            Equal(ComStringHelper.Encrypt(ComStaticVariable.DefaultCustomerPassword) + "李5", nIm("password") + nIm("nickname") + nIm("domainid"));
            nModel.Password = "p9";
            // Adding the same number again returns 1 and replaces the stored password with
            // encrypted p9.
            Equal(1, BusImRule.ImUserAdd(nModel));
            Equal(ComStringHelper.Encrypt("p9"), nIm("password"));
            Equal(1, BusImRule.ImUserUpdate(new DmCustomer { CustomerNumber = K, Password = "x", CustomerName = "王", State = 1, PerMobile = "139" }));
            // The update stores "x" as the password just as given, along with the new nickname,
            // mobile and state.
            Equal("x王1391", nIm("password") + nIm("nickname") + nIm("mobile") + nIm("State"));
            Equal(1, BusImRule.ImUserDelete(nModel));
            // After the delete, the userid lookup is empty.
            Equal("", nIm("userid"));
        }

        [Fact]
        public void InfoUI_CoverListItemBatchModify_MenuAndSelect()
        {
            int nP = AddColumn(K, 0);
            string nCode = K + "01", nWhere = "where ColumnCode='" + nCode + "'";
            AddColumn(nCode, nP);
            // Two items in the child column: 甲 with default sort and 乙 with sort 2.
            Equal(1, BusInfoRule.InfoAdd(new DmInfo { InfoRndCode = K, ColumnCode = nCode, Title = "甲", InfoContent = "正文" }));
            Equal(1, BusInfoRule.InfoAdd(new DmInfo { InfoRndCode = K, ColumnCode = nCode, Title = "乙", InfoSort = 2 }));
            // Title of the first row when ordered by InfoSort descending.
            Func<object> nTop = () => BusInfoUI.GetInfoListCover(1, nWhere, "InfoSort desc").Tables[0].Rows[0]["Title"];
            Equal("乙", nTop());
            // Row 1 of the list is 甲 here; its TotalNum of 2 counts both items.
            DataRow nRow = BusInfoUI.GetInfoList(nWhere, 1, 9).Tables[0].Rows[1];
            DmInfo nItem = BusInfoUI.GetInfoItem(new DmInfo { InfoID = ComStringHelper.IntParse(nRow["InfoID"]) });
            Equal("甲正文2", nItem.Title + nItem.InfoContent + nRow["TotalNum"]);
            nItem.InfoSort = 9;
            Equal(1, BusInfoUI.InfoModifyList(nItem));
            // Raising 甲's sort to 9 moves it above 乙.
            Equal("甲", nTop());
            Equal("栏" + nCode, BusInfoUI.GetColumnMenuDS("where ColumnParentID=" + nP).Tables[0].Rows[0]["ColumnName"]);
            HtmlSelect nSelect = new HtmlSelect();
            BusInfoUI.GetInfoSelectByQuery(nSelect, " and ColumnParentID=" + nP, "");
            Equal("栏" + nCode, nSelect.Items.FindByValue(nCode).Text);
        }

        /// <summary>
        /// Grants a new user read-only rights on one child, then checks that the child count seen
        /// by GetSubColumnPower depends on the session user.
        /// </summary>
        [Fact]
        public void Authorization_RightsAndSubSections_AdminUserAlsoSeesType8()
        {
            Equal("webmaster", BusAuthorization.GetAuthorizationUser(new DmAdminUser { UserID = 1 }).Tables[0].Rows[0]["UserName"]);
            Equal(1, BusUserRule.UserAdd(new DmAdminUser { UserName = K, Password = "1", State = 1 }));
            // The lookup on a user name that exists returns that user's ID, which then serves as
            // nUser.
            int nUser = BusAuthorization.IfAuthorizationUserDouble(new DmAdminUser { UserName = K });
            int nP = AddColumn(K, 0), nA = AddColumn(K + "01", nP), nB = AddColumn(K + "02", nP);
            // Sets the second child's ColumnType to "8" while keeping it under the same parent.
            Equal(1, BusColumnList.ColumnModifyBatch(new DmColumn { ColumnID = nB, ColumnCode = K + "02", ColumnParentID = nP, ColumnType = "8" }, nP));
            // Read is set and write is not, as the rights row then shows ("TrueFalse").
            Equal(1, BusAuthorization.AuthorizationUpdate(nUser, nA, 1, 0, 1, 0, 0));
            DataRow nRight = BusAuthorization.GetAuthorizationList(new DmAdminUser { UserID = nUser }).Tables[0].Rows[0];
            Equal(nA + "TrueFalse", nRight["ColumnID"] + "" + ComStringHelper.BoolParse(nRight["CanRead"]) + ComStringHelper.BoolParse(nRight["CanWrite"]));
            Func<int> nSubs = () => BusAuthorization.GetSubColumnPower(new DmColumn { ColumnParentID = nP }).Tables[0].Rows.Count;
            // As webmaster, both children are returned.
            Equal(2, nSubs());
            Session["UserNameSession"] = K;
            // After switching the session to the new user, only one child is returned.
            Equal(1, nSubs());
            Equal(1, BusAuthorization.AuthorizationDelete(new DmAdminUser { UserID = nUser }));
            // With its rights deleted, the user's rights list is null.
            Null(BusAuthorization.GetAuthorizationList(new DmAdminUser { UserID = nUser }));
        }

        private static string AdminLogin()
        {
            return new BusLoginRule().LoginValidate(new DmAdminUser { UserName = "webmaster", Password = "123456" });
        }

        /// <summary>
        /// The layer is derived from the code's length past K, two characters per level: K gives 0,
        /// K01 gives 1, K0101 gives 2.
        /// </summary>
        private int AddColumn(string nCode, int nParentID, int nSysSign = 0)
        {
            Equal(1, BusColumnList.ColumnAdd(new DmColumn { ColumnName = "栏" + nCode, ColumnCode = nCode, ColumnParentID = nParentID, ColumnLayer = (nCode.Length - K.Length) / 2, SysSign = nSysSign }));
            return BusColumnRule.GetColumnIDByColumnCode(nCode);
        }

        /// <summary>
        /// Reads one column field of the column with this code; the tests get an empty string when
        /// no such column exists.
        /// </summary>
        private static string Field(string nField, string nCode)
        {
            return BusColumnRule.GetColumnFieldByOtherField(nField, "ColumnCode", nCode);
        }

        /// <summary>
        /// MAIL_LOG（smtpd DebuggingServer，每行印作 Python 的 b'...'）中发给 nTo、含 nMark 的最后一封邮件的正文，按传输编码解码
        /// </summary>
        private static string ReadMail(string nTo, string nMark)
        {
            // Polls up to 50 times, 200 ms apart, because the mail may arrive after the call
            // returns; messages are scanned newest first.
            for (int nTry = 0; nTry < 50; nTry++, Thread.Sleep(200))
                foreach (string nMail in File.ReadAllText(Environment.GetEnvironmentVariable("MAIL_LOG")).Split(new[] { "MESSAGE FOLLOWS" }, 0).Reverse())
                {
                    // Unescapes each b'...' line: \xHH becomes the character with that code and \X
                    // becomes X. It then joins the lines and splits headers from body at the first
                    // blank line.
                    string[] nPart = string.Join("\n", Regex.Matches(nMail, "^b(['\"])(.*)\\1$", RegexOptions.Multiline).Cast<Match>()
                        .Select(m => Regex.Replace(m.Groups[2].Value, @"\\(x..|.)", e => e.Length == 4 ? ((char)Convert.ToByte(e.Value.Substring(2), 16)).ToString() : e.Groups[1].Value)))
                        .Split(new[] { "\n\n" }, 2, 0);
                    // The "\nTo: " match needs a newline before it, so it never matches a To
                    // header on the first line.
                    if (nPart.Length < 2 || !nPart[0].Contains("\nTo: " + nTo)) continue;
                    string nCode = Regex.Match(nPart[0], "Transfer-Encoding: (\\S+)").Groups[1].Value, nBody = nPart[1];
                    if (nCode == "quoted-printable")
                        nBody = Regex.Replace(nBody.Replace("=\n", ""), "=([0-9A-F]{2})", m => ((char)Convert.ToByte(m.Groups[1].Value, 16)).ToString());
                    // Code page 28591 (ISO-8859-1) maps each character back to one byte, so the
                    // bytes, base64-decoded or not, can be read as UTF-8.
                    string nText = Encoding.UTF8.GetString(nCode == "base64" ? Convert.FromBase64String(nBody) : Encoding.GetEncoding(28591).GetBytes(nBody));
                    if (nText.Contains(nMark)) return nText;
                }
            throw new Xunit.Sdk.XunitException("no mail to " + nTo + " with " + nMark + " in MAIL_LOG");
        }
    }
}
