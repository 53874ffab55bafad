/*
 * Handles a repeat login after the session is lost. On the first GET it clears the session. If
 * type is "reLogin", it checks the user name from the query and the password from the form, and it
 * limits failed attempts per user name with a counter in Application. The result is written as one
 * plain status word: loginOverTimes, loginError, ok or loginUnknown. Any other type value is
 * echoed back HTML-encoded.
 */
using System;
using Branovo.Common;
using Branovo.DataModel;
using Branovo.Business.Login;

namespace Renrorel.UI.Manager.Utility
{
    public partial class reLogin : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Clears the session before any check, so an earlier login never carries over to
                // this request.
                Session.RemoveAll(); //退出就清空session缓存

                string nType = Request.QueryString["type"];
                if (nType == "reLogin") //判断从网页传递过来的操作类型
                {
                    UserReLogin(); //登录判断
                }
                else
                {
                    Response.Write(System.Web.HttpUtility.HtmlEncode(nType));
                }
            }
        }

        /// <summary>
        /// 后台用户登录判断
        /// </summary>
        private void UserReLogin()
        {
            Session.RemoveAll(); //退出就清空session缓存
            string nUserName = ComStringHelper.GetSafeString(Request.QueryString["userName"]);
            string nPassword = ComStringHelper.GetSafeString(Request.Form["password"]); //密码以 POST 提交，不放在网址中
            if (!string.IsNullOrEmpty(nUserName) && !string.IsNullOrEmpty(nPassword))
            {
                //登录错误次数按用户名记在服务器端（Application），与 Default 登录共用
                string nLoginTimesKey = "LoginTimes" + nUserName;
                // The counter is kept per user name in Application, so it is shared by every
                // session and survives logout.
                int nLoginTimes = ComStringHelper.IntParse(Application[nLoginTimesKey]);
                // At 3 or more, the request is refused before the password is checked; for
                // example, after three failures the fourth attempt gets loginOverTimes.
                if (nLoginTimes >= 3)//登录超过3次错误
                {
                    Response.Write("loginOverTimes");
                    Response.End();
                }
                DmAdminUser nDmAdminUser = new DmAdminUser();
                nDmAdminUser.UserName = nUserName;
                nDmAdminUser.Password = nPassword;
                BusLoginRule nBusLoginRule = new BusLoginRule();
                string nLoginInfo = nBusLoginRule.LoginValidate(nDmAdminUser);//登录验证信息

                //登录成功时或失败时 记录登录次数
                Application.Lock();
                // The counter is raised under the Application lock for every checked attempt,
                // successful or not, and a success resets it to 0 below.
                Application[nLoginTimesKey] = ComStringHelper.IntParse(Application[nLoginTimesKey]) + 1;
                Application.UnLock();
                if (nLoginInfo != "loginSuccess")
                {
                    Response.Write("loginError");
                    Response.End();
                }
                else
                {
                    //写入Cookie
                    Response.Cookies["UserNameCookie"].Value = nUserName;
                    // Session was emptied at the start of this method, so this line relies on the
                    // validation step having stored TrueNameSession again. If it is missing,
                    // ToString on null throws.
                    Response.Cookies["TrueNameSession"].Value = System.Web.HttpUtility.UrlEncode(Session["TrueNameSession"].ToString());

                    Response.Cookies["IsLoginCookie"].Value = "yes";
                    Application[nLoginTimesKey] = 0; //登录成功 登录次数统计设置为0
                    Response.Write("ok");
                    Response.End();
                }
            }
            else
            {
                Response.Write("loginUnknown");
                Response.End();
            }
        }
    }
}
