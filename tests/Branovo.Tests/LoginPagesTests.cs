using System.IO;
using Xunit;

namespace Branovo.Tests
{
    /// <summary>
    /// 登录与导航页面，经由 HTTP
    /// </summary>
    public class LoginPagesTests
    {
        /// <summary>
        /// Pages answer with this script when no one is logged in, sending the top window back to
        /// the login page.
        /// </summary>
        private const string LoginRedirect = "window.top.location.href='/Default.aspx'";

        [Fact]
        public void Login_OkOpensMainFrameWithTheUsersName()
        {
            using (Site nSite = new Site())
            {
                // 未勾选“记住用户名”时表单不带 isRemember
                Assert.Equal("ok", nSite.Post("Default.aspx", "type", "login", "userName", "webmaster", "password", "123456", "validateCode", ""));
                Assert.Contains("系统管理员", nSite.Get("mainFrame.aspx"));
            }
        }

        [Fact]
        public void Login_AfterThreeFailuresAsksForTheImageCode()
        {
            // 错误次数按用户名记在服务器端：每次换一个没有 Cookie 的会话也照样累计
            string nName = Site.Unique("u");
            for (int i = 0; i < 3; i++)
                using (Site nFailed = new Site())
                    Assert.Equal("loginError", nFailed.Login(nName, "wrong"));
            using (Site nSite = new Site())
            {
                // The fourth attempt already needs an image code, even from a brand-new session.
                Assert.Equal("codeExpire", nSite.Login(nName, "wrong"));
                // reLogin also refuses once the failure limit is reached.
                Assert.Equal("loginOverTimes", nSite.Post("Utility/reLogin.aspx?type=reLogin&userName=" + nName, "password", "wrong"));

                // Fetching the image puts a code into this session. "----" is then posted as a
                // wrong code.
                nSite.Get("Utility/validateCode.aspx");
                Assert.Equal("image/png", nSite.Response.Content.Headers.ContentType.MediaType);
                Assert.Equal("errorCode", nSite.Login(nName, "wrong", "----"));
                // 一张验证码只能用一次
                Assert.Equal("codeExpire", nSite.Login(nName, "wrong", "----"));
                // Empty name and password get their own answer.
                Assert.Equal("loginUnknown", nSite.Login("", ""));
            }
        }

        [Fact]
        public void Cover_DrawsTheTreeWithLinksToLinkWay()
        {
            using (Site nSite = new Site())
            {
                Assert.Contains(LoginRedirect, nSite.Get("Utility/Cover.aspx"));
                nSite.Login("webmaster", "123456");
                string nHtml = nSite.Get("Utility/Cover.aspx");
                Assert.Contains("js/xtree.js", nHtml);
                Assert.Contains("new WebFXTreeItem('用户管理','../Utility/linkWay.aspx?nID=5','Manager');", nHtml);
                Assert.Contains("a1.add(a5);", nHtml);
                Assert.Contains("document.write(tree);", nHtml);
            }
        }

        [Fact]
        public void LinkWay_AnswersTheScriptThatOpensTheSection()
        {
            using (Site nSite = new Site())
            {
                nSite.Login("webmaster", "123456");
                string nHtml = nSite.Get("Utility/linkWay.aspx?nID=5&action=CManager");
                // The match stops before SendTime because its value changes with every request.
                Assert.Contains("window.top.addTabLinkWay('用户管理','../AdminUser/userFrame.aspx?ColumnCode=Z804&SendTime=", nHtml);
            }
        }

        [Fact]
        public void ExitLogin_EndsTheSessionAndReLoginStartsAnother()
        {
            using (Site nSite = new Site())
            {
                nSite.Login("webmaster", "123456");
                nSite.Get("Utility/exitLogin.aspx");
                // Redirects are not followed, so the Location header of exitLogin's answer can be
                // read.
                Assert.EndsWith("Default.aspx", nSite.Response.Headers.Location.OriginalString);
                Assert.Contains(LoginRedirect, nSite.Get("Utility/Cover.aspx"));

                // 密码只从表单读取，放在网址中的不算
                Assert.Equal("loginUnknown", nSite.Get("Utility/reLogin.aspx?type=reLogin&userName=webmaster&password=123456"));
                Assert.Equal("ok", nSite.Post("Utility/reLogin.aspx?type=reLogin&userName=webmaster", "password", "123456"));
                Assert.Contains("webmaster", nSite.Get("Utility/Cover.aspx"));
            }
        }

        [Fact]
        public void SiteMaster_LaysOutAContentPage()
        {
            // 没有页面使用母版页：测试时在网站根目录放一个临时内容页
            string nRoot = Path.GetFullPath(Path.Combine(typeof(Site).Assembly.Location, "../../../../../../004_RenrorelUIManager/src"));
            // A new GUID in the page name keeps a file left behind by an aborted run from clashing
            // with this one.
            string nPage = "masterProbe" + System.Guid.NewGuid().ToString("N") + ".aspx";
            File.WriteAllText(Path.Combine(nRoot, nPage), "<%@ Page Language=\"C#\" MasterPageFile=\"~/Renrorel/UI/SiteMaster.Master\" %>\n"
                + "<asp:Content ContentPlaceHolderID=\"MainContent\" runat=\"server\">内容页</asp:Content>");
            try
            {
                using (Site nSite = new Site())
                {
                    string nHtml = nSite.Get(nPage);
                    Assert.Contains("内容页", nHtml);
                    Assert.Contains("href=\"mainFrame.aspx\"", nHtml);
                    Assert.Contains("未登录", nHtml);
                    Assert.Contains("ScriptResource.axd", nHtml);
                }
            }
            finally
            {
                // Deleted in finally, so a failed assertion does not leave the probe page in the
                // site.
                File.Delete(Path.Combine(nRoot, nPage));
            }
        }
    }
}
